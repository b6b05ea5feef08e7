/*
 * Lists the offices of Slowniki.Dane.UrzedySkarbowe, each line being the code, two spaces and the
 * name, and refills the list on every change of the search box. OK or a double click closes with
 * OK, and Urzad reads or sets the selection by the name part of the line.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Pity.Base.Dialogs
{
   /// <summary>
   /// Picks the tax office from the shipped list, filtered by a typed part of its name or code.
   /// </summary>
   public class UrzedySkarboweDialog : Form
   {
      private readonly TextBox m_szukaj = new TextBox() { Dock = DockStyle.Top };
      private readonly ListBox m_lista = new ListBox() { Dock = DockStyle.Fill };

      public UrzedySkarboweDialog()
      {
         Text = "Urzędy skarbowe";
         Size = new Size( 520, 420 );
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
         Controls.Add( m_lista );
         Controls.Add( m_szukaj );
         Controls.Add( ok );
         AcceptButton = ok;
         m_szukaj.TextChanged += ( s, e ) => Filtruj();
         m_lista.DoubleClick += ( s, e ) => { DialogResult = DialogResult.OK; };
         Filtruj();
      }

      private void Filtruj()
      {
         // The name may contain the upper-cased text anywhere, but the code must start with it; an
         // empty box matches every office.
         string szukaj = m_szukaj.Text.Trim().ToUpper();
         m_lista.Items.Clear();
         m_lista.Items.AddRange( Slowniki.Dane.UrzedySkarbowe
            .Where( p => p.Nazwa.Contains( szukaj ) || p.Kod.StartsWith( szukaj ) )
            .Select( p => (object)( p.Kod + "  " + p.Nazwa ) ).ToArray() );
      }

      /// <summary>
      /// The name of the chosen office.
      /// </summary>
      public string Urzad
      {
         get
         {
            string wybrany = m_lista.SelectedItem as string;
            // The name is taken from the first space on and trimmed, so a line of code, two spaces
            // and NAME gives NAME.
            return wybrany == null ? string.Empty : wybrany.Substring( wybrany.IndexOf( ' ' ) ).Trim();
         }
         set
         {
            Pozycja p = Slowniki.Znajdz( Slowniki.Dane.UrzedySkarbowe, value );
            m_lista.SelectedIndex = p == null ? -1 : m_lista.FindStringExact( p.Kod + "  " + p.Nazwa );
         }
      }
   }
}
