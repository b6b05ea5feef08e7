/*
 * A modal dialog for sending a set. It collects the name, the test or production gateway, whether
 * to sign with a qualified signature, and the previous year's income. The OK and Cancel buttons
 * carry DialogResult, so either one closes the dialog. The caller reads the four properties
 * afterwards, while the dialog is still undisposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Pity.Base;

namespace Pity.SzybkoPit
{
   /// <summary>
   /// Asks how to send the set: its name, the test or the production gateway, signed or
   /// authorised by last year's income.
   /// </summary>
   public class WyslijDialog : Form
   {
      private readonly TextBox m_nazwa = new TextBox() { Width = 260 };
      /// <summary>
      /// The test gateway is chosen by default. Both radio buttons sit in the same panel, so
      /// ticking one clears the other.
      /// </summary>
      private readonly RadioButton m_testowa = new RadioButton() { Text = "bramka testowa", Checked = true, AutoSize = true };
      private readonly RadioButton m_produkcyjna = new RadioButton() { Text = "bramka produkcyjna", AutoSize = true };
      private readonly CheckBox m_podpis = new CheckBox() { Text = "podpis kwalifikowany", AutoSize = true };
      private readonly TextBox m_kwota = new TextBox() { Width = 140 };

      public WyslijDialog( string nazwa )
      {
         Text = "Wysyłanie zestawu";
         Size = new Size( 440, 300 );
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         m_nazwa.Text = nazwa;
         FlowLayoutPanel body = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding( 8 ) };
         body.Controls.Add( new Label() { Text = "Nazwa zestawu:", AutoSize = true } );
         body.Controls.Add( m_nazwa );
         body.Controls.Add( m_testowa );
         body.Controls.Add( m_produkcyjna );
         body.Controls.Add( m_podpis );
         body.Controls.Add( new Label() { Text = "Przychód za rok poprzedni:", AutoSize = true } );
         body.Controls.Add( m_kwota );
         // The income box is locked while signing is ticked. Kwota still parses its text either
         // way, and the caller passes both values on.
         m_podpis.CheckedChanged += ( s, e ) => m_kwota.Enabled = !m_podpis.Checked;
         Button ok = new Button() { Text = "Wyślij", DialogResult = DialogResult.OK };
         Button cancel = new Button() { Text = "Anuluj", DialogResult = DialogResult.Cancel };
         // RightToLeft puts the first-added Cancel at the right edge, with Wyślij to its left.
         FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
         buttons.Controls.Add( cancel );
         buttons.Controls.Add( ok );
         // The bottom panel is added last, so it docks first and the body fills the space above
         // it.
         Controls.Add( body );
         Controls.Add( buttons );
         // Enter presses Wyślij and Esc presses Anuluj.
         AcceptButton = ok;
         CancelButton = cancel;
      }

      /// <summary>
      /// Trimmed, so a name of spaces comes back empty.
      /// </summary>
      public string Nazwa { get { return m_nazwa.Text.Trim(); } }

      public bool Testowa { get { return m_testowa.Checked; } }

      public bool Podpis { get { return m_podpis.Checked; } }

      public decimal Kwota { get { return PageField.ToDecimal( m_kwota.Text ); } }
   }
}
