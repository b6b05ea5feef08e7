/*
 * Lists the stored sets read from DBConnector; each row keeps its Zestawy record in Tag. Each
 * button acts on the selected row and does nothing when no row is selected. Fetching the UPO again
 * uses the gateway chosen by the check box, then reloads the list so the status and UPO date show
 * the new state. Printing and previewing hand the record to PrintUpo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using eDeklaracje.Form;
using PitDB;
using PitDB.Model;

namespace Pity.SzybkoPit
{
   /// <summary>
   /// The sets in the database with their status, reference number, answer of the gateway and
   /// UPO date; for the chosen one the UPO is fetched again, printed or previewed.
   /// </summary>
   public class ZestawyForm : Form
   {
      /// <summary>
      /// MultiSelect is off, so SelectedItems[0] is the one chosen row.
      /// </summary>
      private readonly ListView m_lista = new ListView() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
      private readonly CheckBox m_testowa = new CheckBox() { Text = "bramka testowa", Checked = true, AutoSize = true };

      public ZestawyForm()
      {
         Text = "Wysłane zestawy";
         Size = new Size( 900, 420 );
         StartPosition = FormStartPosition.CenterParent;
         foreach ( string kolumna in new[] { "Nazwa", "Status", "Numer referencyjny", "Wynik", "Data UPO" } )
            m_lista.Columns.Add( kolumna, kolumna == "Wynik" ? 300 : 140 );
         FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 40 };
         AddButton( buttons, "Pobierz UPO ponownie", z =>
         {
            // The gateway is read from the check box at click time, not when the form was built.
            using ( EdeklaracjeSender sender = new EdeklaracjeSender( m_testowa.Checked ) )
               sender.PobierzUPO( z );
            // Reloading clears the list, so the selection is lost.
            Wczytaj();
         } );
         // Added between the buttons, so the check box sits after the first one in the row.
         buttons.Controls.Add( m_testowa );
         AddButton( buttons, "Drukuj UPO", z => new PrintUpo( z ).Print() );
         AddButton( buttons, "Podgląd UPO", z => new PrintUpo( z ).PodgladUpo() );
         Controls.Add( m_lista );
         Controls.Add( buttons );
         Wczytaj();
      }

      private void AddButton( Control parent, string text, Action<Zestawy> action )
      {
         Button b = new Button() { Text = text, AutoSize = true };
         b.Click += ( s, e ) =>
         {
            if ( m_lista.SelectedItems.Count > 0 )
               action( (Zestawy)m_lista.SelectedItems[ 0 ].Tag );
         };
         parent.Controls.Add( b );
      }

      /// <summary>
      /// Reads the sets from the database.
      /// </summary>
      public void Wczytaj()
      {
         m_lista.Items.Clear();
         foreach ( Zestawy z in DBConnector.Zestawy() )
         {
            // Status 1 shows as confirmed, and any other value as unconfirmed. The cells follow
            // the column order set in the constructor.
            m_lista.Items.Add( new ListViewItem( new[] { z.Nazwa, z.Status == 1 ? "potwierdzony" : "niepotwierdzony", z.Refid,
               z.Resultcode + " " + z.Resultdesc, z.Upodate } ) { Tag = z } );
         }
      }

      public ListView Lista { get { return m_lista; } }
   }
}
