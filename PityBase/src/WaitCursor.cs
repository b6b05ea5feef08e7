using System.Drawing;
using System.Windows.Forms;

namespace Pity.Base
{
   /// <summary>
   /// Tells the user to wait: the wait cursor, or a small window with the progress of a long
   /// task that runs on the calling thread, repainted at each new message.
   /// </summary>
   public static class WaitCursor
   {
      private static Form m_form;
      private static Label m_label;

      /// <summary>
      /// The wait cursor, until the program next waits for input.
      /// </summary>
      public static void Show()
      {
         Cursor.Current = Cursors.WaitCursor;
      }

      public static void ShowWaitForm( string caption, string description )
      {
         CloseWaitForm();
         m_label = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = description };
         m_form = new Form()
         {
            Text = caption,
            Size = new Size( 360, 120 ),
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterScreen,
            ControlBox = false,
            ShowInTaskbar = false,
         };
         m_form.Controls.Add( m_label );
         m_form.Show();
         UpdateWaitForm( description );
      }

      public static void UpdateWaitForm( string description )
      {
         Show();
         if ( m_form == null )
            return;
         m_label.Text = description;
         m_form.Refresh();
      }

      /// <summary>
      /// Closes the window; does nothing when none is open.
      /// </summary>
      public static void CloseWaitForm()
      {
         if ( m_form == null )
            return;
         m_form.Close();
         m_form.Dispose();
         m_form = null;
         m_label = null;
      }
   }
}
