using System;

namespace Pity.Base.Events
{
   /// <summary>
   /// The click of a button laid beside a field: the field's name.
   /// </summary>
   public class AddButtonEvent : EventArgs
   {
      public AddButtonEvent( string fieldNr )
      {
         FieldNr = fieldNr;
      }

      public string FieldNr { get; }
   }
}
