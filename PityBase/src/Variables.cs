using System;

namespace Pity.Base
{
   /// <summary>
   /// Values the whole program shares.
   /// </summary>
   public static class Variables
   {
      /// <summary>
      /// The folder of the program, which holds its data files (Hlp, Pdf, the settings).
      /// </summary>
      public static string APP_PATH = AppDomain.CurrentDomain.BaseDirectory;

      /// <summary>
      /// The tax year the forms are for.
      /// </summary>
      public const int ROK_PODATKOWY = 2018;
   }
}
