using System.Drawing;
using System.Windows.Forms;
using Pity.Base.Documents;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// A dialog that works out the amount of one field; OK writes it into the field and the
   /// document recomputes.
   /// </summary>
   public abstract class PoleDialog : Form
   {
      protected readonly FlowLayoutPanel m_body = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding( 8 ) };

      protected PoleDialog( string title )
      {
         Text = title;
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         Size = new Size( 460, 360 );
         Button ok = new Button() { Text = "OK" };
         Button cancel = new Button() { Text = "Anuluj", DialogResult = DialogResult.Cancel };
         ok.Click += ( s, e ) => Zatwierdz();
         FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
         buttons.Controls.Add( cancel );
         buttons.Controls.Add( ok );
         Controls.Add( m_body );
         Controls.Add( buttons );
         AcceptButton = ok;
         CancelButton = cancel;
      }

      public string FieldName { get; set; }

      public Document Document { get; set; }

      /// <summary>
      /// The amount the dialog has worked out.
      /// </summary>
      public abstract decimal Kwota { get; }

      /// <summary>
      /// A line of the dialog: the label and the control beside it.
      /// </summary>
      protected void AddRow( string label, Control control )
      {
         FlowLayoutPanel row = new FlowLayoutPanel() { AutoSize = true, WrapContents = false };
         row.Controls.Add( new Label() { Text = label, Width = 280, TextAlign = System.Drawing.ContentAlignment.MiddleLeft } );
         row.Controls.Add( control );
         m_body.Controls.Add( row );
      }

      /// <summary>
      /// Writes the amount into the field, recomputes the document and closes with OK.
      /// </summary>
      public void Zatwierdz()
      {
         Document.GetField( FieldName ).Commit( Kwota );
         DialogResult = DialogResult.OK;
      }
   }
}
