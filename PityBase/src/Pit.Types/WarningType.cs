namespace Pit.Types
{
   /// <summary>
   /// The weight of a message shown beside a field. None clears the message.
   /// </summary>
   public enum WarningType
   {
      None,
      Info,
      Warning,
      Error,
   }

   /// <summary>
   /// How the return is filed (position 6 of PIT-37 and PIT-36).
   /// </summary>
   public enum SposobRozliczenia
   {
      Indywidualnie = 1,
      /// <summary>
      /// Jointly with the spouse.
      /// </summary>
      WspolnoMalzenskie = 2,
      /// <summary>
      /// Jointly with the late spouse, on the widow's or widower's request.
      /// </summary>
      ROP = 3,
      /// <summary>
      /// As a single parent.
      /// </summary>
      SamotnieWychowujacy = 4,
   }
}
