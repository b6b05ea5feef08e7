using System;
using System.Windows.Forms;

namespace Pity.Base
{
   /// <summary>
   /// The program's message boxes.
   /// </summary>
   public static class CommonDialogs
   {
      /// <summary>
      /// Shows a message: its text, caption and icon. The program shows a message box; a test may
      /// put its own handler here to take the messages without a modal window.
      /// </summary>
      public static Action<string, string, MessageBoxIcon> Show = ( text, caption, icon ) =>
         MessageBox.Show( text, caption, MessageBoxButtons.OK, icon );

      public static void MessageBoxInfo( string text )
      {
         Show( text, "Informacja", MessageBoxIcon.Information );
      }

      public static void MessageBoxError( Exception ex )
      {
         MessageBoxError( "Błąd", ex );
      }

      public static void MessageBoxError( string title, Exception ex )
      {
         Show( ex.Message, title, MessageBoxIcon.Error );
      }
   }
}
