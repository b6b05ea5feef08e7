using System;

namespace Pit.Types
{
   /// <summary>
   /// The types that describe a form field.
   /// </summary>
   public class Field
   {
      [Flags]
      public enum FieldAttribute
      {
         Normal = 0,
         ReadOnly = 1,
         /// <summary>
         /// The field may stay empty.
         /// </summary>
         NotRequired = 2,
      }

      /// <summary>
      /// What a text field holds.
      /// </summary>
      public enum Kategoria
      {
         Brak,
         Imie,
         Nazwisko,
      }

      public enum Flag
      {
         Normal,
      }
   }
}
