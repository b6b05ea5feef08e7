using System;

namespace PitDB.Model
{
   /// <summary>
   /// A set of documents sent to the tax office: the XML sent, the reference number the gateway
   /// gave it, the answer to the request for the UPO and the UPO itself.
   /// </summary>
   public class Zestawy
   {
      public virtual int Id { get; set; }

      public virtual string Nazwa { get; set; }

      /// <summary>
      /// The XML sent, declaration or signed document.
      /// </summary>
      public virtual string Edek { get; set; }

      public virtual DateTime? SendEdekDate { get; set; }

      /// <summary>
      /// Last year's income that authorised an unsigned declaration.
      /// </summary>
      public virtual decimal Kwotazestawu { get; set; }

      /// <summary>
      /// The reference number the gateway gave the set.
      /// </summary>
      public virtual string Refid { get; set; }

      /// <summary>
      /// The status code and its description of the last request for the UPO.
      /// </summary>
      public virtual string Resultcode { get; set; }

      public virtual string Resultdesc { get; set; }

      public virtual string Upo { get; set; }

      public virtual bool Czypobranoupo { get; set; }

      public virtual string Upodate { get; set; }

      /// <summary>
      /// 1 once the gateway has confirmed the set.
      /// </summary>
      public virtual int Status { get; set; }
   }
}
