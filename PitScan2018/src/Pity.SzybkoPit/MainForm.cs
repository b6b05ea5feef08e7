/*
 * Holds the one set being filled in and keeps three views of it in step: the menus, the list of
 * its documents and a panel showing one of them. Starting a set rebuilds the attachment menu from
 * the main form's type. Adding an attachment, a removal that goes ahead, and picking a document
 * from the list all end in PokazDokument, which swaps the panel and rebuilds the list. The
 * e-Deklaracje menu asks for the sending options, sends through EdeklaracjeSender and opens the
 * list of sent sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eDeklaracje.Form;
using Pit.Types;
using Pity.Base;
using Pity.Base.Documents;
using Pity.Base.Forms;

namespace Pity.SzybkoPit
{
   /// <summary>
   /// The program's main window: the menu of the sets, the documents of the set being filled in and
   /// the one of them shown.
   /// </summary>
   public class MainForm : Form
   {
      /// <summary>
      /// The updater program that stands beside the exe.
      /// </summary>
      public const string UPDATER = "PitUpdate.exe";

      /// <summary>
      /// The attachments each main form reads.
      /// </summary>
      private static readonly Dictionary<DocType, DocType[]> ZALACZNIKI = new Dictionary<DocType, DocType[]>()
      {
         { DocType.PIT_37, new[] { DocType.PIT_O, DocType.PIT_2K } },
         { DocType.PIT_36, new[] { DocType.PIT_O, DocType.PIT_B, DocType.PIT_BR, DocType.PIT_2K } },
         { DocType.PIT_36L, new[] { DocType.PIT_B, DocType.PIT_BR } },
         { DocType.PIT28, new[] { DocType.PIT_O, DocType.PIT_2K, DocType.PIT28A, DocType.PIT28B } },
      };

      /// <summary>
      /// The main forms whose code reads the spouse's attachments.
      /// </summary>
      private static readonly DocType[] MALZONEK = { DocType.PIT_37, DocType.PIT_36 };

      /// <summary>
      /// Display names for every type used as a key or value in ZALACZNIKI; a type missing here
      /// makes the menus and Nazwa throw KeyNotFoundException.
      /// </summary>
      private static readonly Dictionary<DocType, string> NAZWY = new Dictionary<DocType, string>()
      {
         { DocType.PIT_37, "PIT-37" }, { DocType.PIT_36, "PIT-36" }, { DocType.PIT_36L, "PIT-36L" }, { DocType.PIT28, "PIT-28" },
         { DocType.PIT_O, "PIT/O" }, { DocType.PIT_B, "PIT/B" }, { DocType.PIT_BR, "PIT/BR" }, { DocType.PIT_2K, "PIT-2K" },
         { DocType.PIT28A, "PIT/28A" }, { DocType.PIT28B, "PIT/28B" },
      };

      private readonly MenuStrip m_menu = new MenuStrip();
      private readonly ToolStripMenuItem m_zalaczniki = new ToolStripMenuItem( "Załączniki" ) { Enabled = false };
      private readonly ToolStripMenuItem m_wyslij = new ToolStripMenuItem( "Wyślij zestaw..." ) { Enabled = false };
      private readonly ListBox m_dokumenty = new ListBox() { Dock = DockStyle.Left, Width = 170 };
      private readonly Panel m_content = new Panel() { Dock = DockStyle.Fill };

      public MainForm()
      {
         // Both placeholders are the same tax year.
         Text = string.Format( "PitScan {0} - rozliczenia PIT za rok {0}", Variables.ROK_PODATKOWY );
         Width = 1100;
         Height = 800;
         StartPosition = FormStartPosition.CenterScreen;

         ToolStripMenuItem zestaw = new ToolStripMenuItem( "Zestaw" );
         foreach ( DocType typ in ZALACZNIKI.Keys )
         {
            DocType t = typ;
            // Each entry's handler captures its own type t, so a click starts the form it names.
            zestaw.DropDownItems.Add( "Nowy " + NAZWY[ t ], null, ( s, e ) => NowyZestaw( t ) );
            // PIT-37 gets no inherited-enterprise variant, so the four main forms give seven menu
            // entries.
            if ( t != DocType.PIT_37 )
               zestaw.DropDownItems.Add( "Nowy " + NAZWY[ t ] + "S (przedsiębiorstwo w spadku)", null,
                  ( s, e ) => NowyZestaw( t, new DocumentParameters() { PrzedsiebiorstwoWSpadku = true } ) );
         }
         m_menu.Items.Add( zestaw );
         m_menu.Items.Add( m_zalaczniki );
         ToolStripMenuItem edeklaracje = new ToolStripMenuItem( "e-Deklaracje" );
         m_wyslij.Click += ( s, e ) =>
         {
            // ?? binds more loosely than +, so the whole "name of the main form plus the current
            // time as yyyy-MM-dd HH.mm" is the fallback. It is used only when the set has no
            // stored name yet.
            using ( WyslijDialog dlg = new WyslijDialog( Zestaw.Zestaw.Nazwa ?? Nazwa( Zestaw.MainDocument ) + " " + DateTime.Now.ToString( "yyyy-MM-dd HH.mm" ) ) )
            {
               // Only OK sends; the result of Wyslij is not used here.
               if ( dlg.ShowDialog( this ) == DialogResult.OK )
                  Wyslij( dlg.Testowa, dlg.Podpis, dlg.Kwota, dlg.Nazwa );
            }
         };
         edeklaracje.DropDownItems.Add( m_wyslij );
         edeklaracje.DropDownItems.Add( "Wysłane zestawy...", null, ( s, e ) =>
         {
            using ( ZestawyForm form = new ZestawyForm() )
               form.ShowDialog( this );
         } );
         m_menu.Items.Add( edeklaracje );
         m_dokumenty.SelectedIndexChanged += ( s, e ) =>
         {
            // Guards against two cases. Clearing the list leaves no selection (-1). PokazDokument
            // setting SelectedIndex to the document already shown would otherwise build a second
            // panel for it.
            if ( m_dokumenty.SelectedIndex >= 0 && DocumentPanel.Document != Zestaw.DocItems[ m_dokumenty.SelectedIndex ] )
               PokazDokument( Zestaw.DocItems[ m_dokumenty.SelectedIndex ] );
         };
         // WinForms docks controls from the last added backwards: the menu takes the top, the list
         // the left, and the content fills the rest. Changing this order changes the layout.
         Controls.Add( m_content );
         Controls.Add( m_dokumenty );
         Controls.Add( m_menu );
         MainMenuStrip = m_menu;
      }

      /// <summary>
      /// The set being filled in.
      /// </summary>
      public Documents Zestaw { get; private set; }

      /// <summary>
      /// The panel now shown; null until the first set is started.
      /// </summary>
      public DocumentPanel DocumentPanel { get; private set; }

      /// <summary>
      /// Starts a new set of the main form and shows it.
      /// </summary>
      public Documents NowyZestaw( DocType type, DocumentParameters parameters = null )
      {
         // The new set replaces the old one, and its attachment menu is rebuilt from scratch.
         Zestaw = new Documents( type, parameters );
         m_zalaczniki.DropDownItems.Clear();
         m_zalaczniki.Enabled = true;
         m_wyslij.Enabled = true;
         // Only the four main forms of ZALACZNIKI reach here from the menu; any other type would
         // throw.
         foreach ( DocType typ in ZALACZNIKI[ type ] )
         {
            DocType t = typ;
            m_zalaczniki.DropDownItems.Add( "Dodaj " + NAZWY[ t ] + " podatnika", null, ( s, e ) => DodajZalacznik( t, true ) );
            // Spouse entries exist only for PIT-37 and PIT-36. For PIT-37 this gives four add
            // entries (PIT/O and PIT-2K, taxpayer and spouse) plus the removal entry.
            if ( MALZONEK.Contains( type ) )
               m_zalaczniki.DropDownItems.Add( "Dodaj " + NAZWY[ t ] + " małżonka", null, ( s, e ) => DodajZalacznik( t, false ) );
         }
         // The lambda reads DocumentPanel at click time, so it removes whatever document is shown
         // then.
         m_zalaczniki.DropDownItems.Add( "Usuń pokazany załącznik", null, ( s, e ) => UsunZalacznik( DocumentPanel.Document ) );
         PokazDokument( Zestaw.MainDocument );
         return Zestaw;
      }

      /// <summary>
      /// Sends the set under its name to the test or the production gateway, signed or with last
      /// year's income (kwota), fetches its UPO and saves it; returns whether it went.
      /// </summary>
      public bool Wyslij( bool test, bool podpis, decimal kwota, string nazwa )
      {
         // The name is stored before sending, so the set keeps it even when the send fails.
         Zestaw.Zestaw.Nazwa = nazwa;
         using ( EdeklaracjeSender sender = new EdeklaracjeSender( test ) )
         {
            // On failure the method returns without any message of its own.
            if ( !sender.SendDocument( Zestaw, kwota, podpis ) )
               return false;
         }
         // Shows the reference number and status as they stand on the set's record after the send.
         CommonDialogs.MessageBoxInfo( string.Format( "Zestaw wysłany.\nNumer referencyjny: {0}\nStatus: {1} {2}",
            Zestaw.Zestaw.Refid, Zestaw.Zestaw.Resultcode, Zestaw.Zestaw.Resultdesc ) );
         return true;
      }

      /// <summary>
      /// Adds an attachment for the taxpayer (podatnik true) or the spouse, and shows it at once.
      /// </summary>
      public Document DodajZalacznik( DocType type, bool podatnik )
      {
         Document doc = Zestaw.AddDocument( type, podatnik );
         PokazDokument( doc );
         return doc;
      }

      public void UsunZalacznik( Document doc )
      {
         // The main return cannot be removed; the call does nothing for it.
         if ( doc == Zestaw.MainDocument )
            return;
         Zestaw.RemoveDocument( doc );
         PokazDokument( Zestaw.MainDocument );
      }

      public static string Nazwa( Document doc )
      {
         // Example: a main PIT-36 of an inherited enterprise gives "PIT-36S".
         string nazwa = NAZWY[ doc.DocType ] + ( doc.PrzedsiebiorstwoWSpadku ? "S" : "" );
         if ( doc.MasterDocument == null )
            return nazwa;
         // Example: the second spouse PIT/O under a main return gives "PIT/O nr 2 (małżonek)",
         // numbered from 1 among attachments of its type.
         return string.Format( "{0} nr {1} ({2})", nazwa, doc.GetChildNumber(), doc.Podatnik ? "podatnik" : "małżonek" );
      }

      /// <summary>
      /// Shows the document of the set in the document panel.
      /// </summary>
      public void PokazDokument( Document doc )
      {
         DocumentPanel old = DocumentPanel;
         DocumentPanel = new DocumentPanel( doc ) { Dock = DockStyle.Fill };
         m_content.Controls.Add( DocumentPanel );
         if ( old != null )
         {
            m_content.Controls.Remove( old );
            // The old panel is taken out and disposed, so panels do not pile up in m_content.
            old.Dispose();
         }
         // Rebuilt every time because adding or removing an attachment renumbers the names. The
         // Select needs the object cast for AddRange.
         m_dokumenty.Items.Clear();
         m_dokumenty.Items.AddRange( Zestaw.DocItems.Select( d => (object)Nazwa( d ) ).ToArray() );
         // This raises SelectedIndexChanged, but its handler finds doc already shown and does
         // nothing. A doc not in the set gives -1, which leaves the list unselected.
         m_dokumenty.SelectedIndex = Zestaw.DocItems.IndexOf( doc );
      }

      /// <summary>
      /// Starts the updater when there is one beside the exe; returns whether it was started.
      /// </summary>
      public bool StartUpdate()
      {
         string updater = Path.Combine( Variables.APP_PATH, UPDATER );
         if ( !File.Exists( updater ) )
            return false;
         // Starts the updater from the program's folder without waiting for it; true means only
         // that it was started.
         Process.Start( new ProcessStartInfo( updater ) { UseShellExecute = false, WorkingDirectory = Variables.APP_PATH } );
         return true;
      }
   }
}
