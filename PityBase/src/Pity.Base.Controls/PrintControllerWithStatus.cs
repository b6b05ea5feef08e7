using System.Drawing;
using System.Drawing.Printing;

namespace Pity.Base.Controls
{
   /// <summary>
   /// Prints to the printer and shows the progress of the printing in the wait window.
   /// </summary>
   public class PrintControllerWithStatus : StandardPrintController
   {
      private int m_page;

      public override void OnStartPrint( PrintDocument document, PrintEventArgs e )
      {
         base.OnStartPrint( document, e );
         m_page = 0;
         WaitCursor.ShowWaitForm( "Drukowanie", document.DocumentName );
      }

      public override Graphics OnStartPage( PrintDocument document, PrintPageEventArgs e )
      {
         WaitCursor.UpdateWaitForm( string.Format( "{0}: strona {1}", document.DocumentName, ++m_page ) );
         return base.OnStartPage( document, e );
      }

      public override void OnEndPrint( PrintDocument document, PrintEventArgs e )
      {
         WaitCursor.CloseWaitForm();
         base.OnEndPrint( document, e );
      }
   }
}
