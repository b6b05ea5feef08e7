using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Pit.Types;
using Pity.Base;
using Pity.Base.Documents;
using Pity.Base.Forms;

namespace Pity.SzybkoPit
{
   /// <summary>
   /// The program's main window: the menu of the sets and the document being filled in.
   /// </summary>
   public class MainForm : Form
   {
      /// <summary>
      /// The updater program that stands beside the exe.
      /// </summary>
      public const string UPDATER = "PitUpdate.exe";

      private readonly MenuStrip m_menu = new MenuStrip();
      private readonly Panel m_content = new Panel() { Dock = DockStyle.Fill };

      public MainForm()
      {
         Text = string.Format( "PitScan {0} - rozliczenia PIT za rok {0}", Variables.ROK_PODATKOWY );
         Width = 1100;
         Height = 800;
         StartPosition = FormStartPosition.CenterScreen;
         ToolStripMenuItem zestaw = new ToolStripMenuItem( "Zestaw" );
         zestaw.DropDownItems.Add( "Nowy PIT-37", null, ( s, e ) => NowyZestaw( DocType.PIT_37 ) );
         m_menu.Items.Add( zestaw );
         Controls.Add( m_content );
         Controls.Add( m_menu );
         MainMenuStrip = m_menu;
      }

      /// <summary>
      /// The set being filled in.
      /// </summary>
      public Documents Zestaw { get; private set; }

      public DocumentPanel DocumentPanel { get; private set; }

      /// <summary>
      /// Starts a new set of the main form and shows it.
      /// </summary>
      public Documents NowyZestaw( DocType type, DocumentParameters parameters = null )
      {
         Zestaw = new Documents( type, parameters );
         PokazDokument( Zestaw.MainDocument );
         return Zestaw;
      }

      public void PokazDokument( Document doc )
      {
         DocumentPanel old = DocumentPanel;
         DocumentPanel = new DocumentPanel( doc ) { Dock = DockStyle.Fill };
         m_content.Controls.Add( DocumentPanel );
         if ( old != null )
         {
            m_content.Controls.Remove( old );
            old.Dispose();
         }
      }

      /// <summary>
      /// Starts the updater when there is one beside the exe; returns whether it was started.
      /// </summary>
      public bool StartUpdate()
      {
         string updater = Path.Combine( Variables.APP_PATH, UPDATER );
         if ( !File.Exists( updater ) )
            return false;
         Process.Start( new ProcessStartInfo( updater ) { UseShellExecute = false, WorkingDirectory = Variables.APP_PATH } );
         return true;
      }
   }
}
