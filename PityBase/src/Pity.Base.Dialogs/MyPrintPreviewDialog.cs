using System.Drawing;
using System.Windows.Forms;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// The print preview of the program: a large window that shows the whole page.
   /// </summary>
   public class MyPrintPreviewDialog : PrintPreviewDialog
   {
      public MyPrintPreviewDialog()
      {
         Size = new Size( 800, 1000 );
         StartPosition = FormStartPosition.CenterScreen;
         ShowIcon = false;
      }
   }
}
