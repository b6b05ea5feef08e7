using System.Drawing.Printing;
using System.Windows.Forms;

namespace Pity.Base.Controls
{
   /// <summary>
   /// Prints to the printer and shows the progress of the printing in a small window.
   /// </summary>
   public class PrintControllerWithStatus : PrintControllerWithStatusDialog
   {
      public PrintControllerWithStatus() : base( new StandardPrintController(), "Drukowanie" )
      {
      }
   }
}
