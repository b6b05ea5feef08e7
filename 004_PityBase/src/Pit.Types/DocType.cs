namespace Pit.Types
{
   /// <summary>
   /// The kinds of documents in a set: the main forms and their attachments. Where the files name
   /// one form in several ways, the names are one value, so that what one file sets another reads.
   /// </summary>
   public enum DocType
   {
      PIT_37,
      PIT_36,
      PIT_36L,
      PIT28,
      PIT_2K,
      PIT_B,
      PitB = PIT_B,
      /// <summary>
      /// PIT-36L reads the PIT/B totals (52 to 55) under this name.
      /// </summary>
      ZRK_28 = PIT_B,
      PIT_BR,
      PitBR = PIT_BR,
      /// <summary>
      /// PIT-36L reads the PIT/BR relief (43) under this name.
      /// </summary>
      PIT_BZP = PIT_BR,
      PIT_O,
      Pit_O = PIT_O,
      PITO = PIT_O,
      PitO = PIT_O,
      PIT_39,
      PIT_40,
      PIT28A,
      PIT_28A = PIT28A,
      /// <summary>
      /// PIT-28 reads the PIT/28A revenue (8 to 24) under this name.
      /// </summary>
      PIT28ABINFO = PIT28A,
      PIT28B,
      PIT_28B = PIT28B,
      OPPKO,
      PIT_Z,
      PitZ = PIT_Z,
      PIT_ZG,
      PitZG = PIT_ZG,
      PIT_ZG_B = PIT_ZG,
      PIT_NP,
      PIT_NM,
      PIT_D,
      PIT_P,
      PIT_K,
      PIT_8AR,
      PIT_8C,
      PIT_M,
      PIT_DS,
      DS = PIT_DS,
      ZRK_29_M,
      KZD_44,
      PIT_BZS_ZP,
   }
}
