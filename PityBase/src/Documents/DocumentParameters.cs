namespace Pity.Base.Documents
{
   /// <summary>
   /// What the choice of a new set passes to its main form.
   /// </summary>
   public class DocumentParameters
   {
      /// <summary>
      /// The return is filed for an enterprise in succession (PIT-36S, PIT-36LS, PIT-28S).
      /// </summary>
      public bool PrzedsiebiorstwoWSpadku { get; set; }
   }
}
