namespace Pit.Types
{
   /// <summary>
   /// The kinds of documents in a set: the main forms and their attachments.
   /// </summary>
   public enum DocType
   {
      PIT_37,
      PIT_36,
      PIT_36L,
      PIT28,
      PIT_2K,
      PIT_B,
      PIT_BR,
      PIT_O,
      PIT_39,
      PIT_40,
      PIT28A,
      PIT28B,
      OPPKO,
      PIT_Z,
      PIT_ZG,
      PIT_NP,
      PIT_NM,
      PIT_D,
      PIT_P,
      PIT_K,
      PIT_8AR,
      PIT_8C,
      PIT_M,
      PIT_DS,
      ZRK_29_M,
      KZD_44,
      PIT_BZS_ZP,
   }
}
