using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using O2S.Components.PDFView4NET;
using Pity.Base.Documents;
using Pity.Base.Events;

namespace Pity.Base.Forms
{
   /// <summary>
   /// Shows one document: its pages in editable panels, their thumbnails in the container named
   /// m_panelPreview (a click there jumps to that place of the page), the buttons laid beside the
   /// fields, the document's messages and the help of the field clicked last.
   /// </summary>
   public class DocumentPanel : UserControl
   {
      private const int PREVIEW_WIDTH = 150;

      private readonly Document m_document;
      private readonly PDFDocument m_pdf = new PDFDocument();
      private readonly DocumentPanel m_panelPreview;
      private readonly Panel m_panelPages = new Panel() { Dock = DockStyle.Fill, AutoScroll = true };
      private readonly ListBox m_messages = new ListBox() { Dock = DockStyle.Bottom, Height = 80 };
      private readonly Label m_help = new Label() { Dock = DockStyle.Bottom, Height = 48, BorderStyle = BorderStyle.FixedSingle };
      private readonly List<PagePanel> m_panels = new List<PagePanel>();
      private readonly Dictionary<SimpleButton, PageField> m_buttons = new Dictionary<SimpleButton, PageField>();

      /// <summary>
      /// Raised by a click on a thumbnail: the page and the height of the click as a fraction.
      /// </summary>
      public event Action<int, float> DocumentThumbClick;

      public DocumentPanel( Document document )
      {
         m_document = document;
         m_pdf.Load( Path.Combine( Variables.APP_PATH, document.PdfName ) );
         m_panelPreview = new DocumentPanel( document, m_pdf ) { Name = "m_panelPreview", Dock = DockStyle.Left, Width = PREVIEW_WIDTH };
         m_panelPreview.DocumentThumbClick += ShowPage;
         Controls.Add( m_panelPages );
         Controls.Add( m_panelPreview );
         Controls.Add( m_help );
         Controls.Add( m_messages );
         foreach ( Page page in document.Pages )
         {
            PagePanel panel = new PagePanel( true, m_pdf );
            panel.SetPage( page );
            page.SetPagePanel( panel );
            panel.MouseClick += Page_MouseClick;
            m_panels.Add( panel );
            m_panelPages.Controls.Add( panel );
            foreach ( DocumentButton b in document.Buttons.Where( b => page.GetField( b.FieldName ) != null ) )
               AddButton( panel, b, page.GetField( b.FieldName ) );
         }
         m_panelPages.Resize += ( s, e ) => LayoutPages();
         document.Validated += Document_Validated;
         LayoutPages();
         Document_Validated( null, EventArgs.Empty );
      }

      /// <summary>
      /// The thumbnails of the pages.
      /// </summary>
      private DocumentPanel( Document document, PDFDocument pdf )
      {
         m_document = document;
         AutoScroll = true;
         foreach ( Page page in document.Pages )
         {
            PagePanel panel = new PagePanel( false, pdf );
            panel.SetPage( page );
            page.SetPagePanelPreview( panel );
            m_panels.Add( panel );
            Controls.Add( panel );
         }
         Resize += ( s, e ) => LayoutPages();
         LayoutPages();
      }

      public Document Document { get { return m_document; } }

      /// <summary>
      /// The help shown for the field clicked last.
      /// </summary>
      public string HelpText { get { return m_help.Text; } }

      public void FireDocumentThumbClick( float ratio, int pageNumber )
      {
         DocumentThumbClick?.Invoke( pageNumber, ratio );
      }

      /// <summary>
      /// Scrolls the pages so that this place of the page is at the top.
      /// </summary>
      public void ShowPage( int pageNumber, float ratio )
      {
         PagePanel panel = m_panels.FirstOrDefault( p => p.Page.PageNumber == pageNumber );
         if ( panel != null )
            m_panelPages.AutoScrollPosition = new Point( 0, panel.Top - m_panelPages.AutoScrollPosition.Y + (int)( ratio * panel.Height ) );
      }

      /// <summary>
      /// What holds the page panels: the pages' panel, or the thumbnails' panel itself.
      /// </summary>
      private ScrollableControl Strony { get { return m_panelPreview == null ? (ScrollableControl)this : m_panelPages; } }

      private void LayoutPages()
      {
         int width = Strony.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 8;
         if ( width < 100 )
            return;
         Point scroll = Strony.AutoScrollPosition;
         int top = 4;
         foreach ( PagePanel panel in m_panels )
         {
            panel.Location = new Point( 4 + scroll.X, top + scroll.Y );
            panel.Width = width;
            panel.Initialize();
            top += panel.Height + 8;
         }
         foreach ( IGrouping<Control, KeyValuePair<SimpleButton, PageField>> strona in m_buttons.GroupBy( b => b.Key.Parent ) )
         {
            PagePanel panel = (PagePanel)strona.Key;
            List<Rectangle> zajete = panel.Page.Fields.Select( f => f.ScaleRect( panel.ScaleFactor ) ).ToList();
            foreach ( KeyValuePair<SimpleButton, PageField> b in strona )
               PlaceButton( b.Key, b.Value, zajete );
         }
      }

      private void AddButton( PagePanel panel, DocumentButton info, PageField field )
      {
         SimpleButton button = new SimpleButton() { Text = info.Caption, Width = info.Width, Image = info.Image, Tag = info };
         button.Click += ( s, e ) =>
         {
            CommitEdit();
            info.Click( s, new AddButtonEvent( info.FieldName ) );
         };
         panel.Controls.Add( button );
         m_buttons.Add( button, field );
      }

      /// <summary>
      /// Beside the field on its right, or else on its left; where both cover what is taken on the
      /// page (zajete: its fields and the buttons placed before), further along the row to the right
      /// past them, or else to the left. Under 22 pixels a button shows no caption.
      /// </summary>
      private static void PlaceButton( SimpleButton button, PageField field, List<Rectangle> zajete )
      {
         PagePanel panel = (PagePanel)button.Parent;
         Rectangle r = field.ScaleRect( panel.ScaleFactor );
         bool wolne( Rectangle c ) => c.X >= 0 && c.Right < panel.ClientSize.Width && !zajete.Any( p => p.IntersectsWith( c ) );
         Rectangle b = new Rectangle( r.Right + 2, r.Top - 2, button.Width, Math.Max( r.Height + 4, 22 ) );
         Rectangle lewo = new Rectangle( r.Left - b.Width - 2, b.Y, b.Width, b.Height );
         if ( !wolne( b ) && wolne( lewo ) )
            b = lewo;
         while ( !wolne( b ) && b.Right < panel.ClientSize.Width )
            b.X = zajete.First( p => p.IntersectsWith( b ) ).Right + 2;
         if ( !wolne( b ) )
         {
            for ( b = lewo; !wolne( b ) && b.X >= 0; )
               b.X = zajete.First( p => p.IntersectsWith( b ) ).Left - b.Width - 2;
         }
         button.Bounds = b;
         zajete.Add( b );
      }

      /// <summary>
      /// Takes the value of the field being edited, if any.
      /// </summary>
      private void CommitEdit()
      {
         int page, field;
         if ( m_document.FindEditField( out page, out field ) )
         {
            try
            {
               m_document.Pages[ page ].PagePanel.EditField( -1, m_document.Pages[ page ].GetField( field ) );
            }
            catch
            {
               // The message is already shown beside the field.
            }
         }
      }

      private void Page_MouseClick( object sender, MouseEventArgs e )
      {
         PagePanel panel = (PagePanel)sender;
         int field = panel.FindField( e );
         if ( field != -1 )
            ShowHelp( panel.Page.GetField( field ) );
      }

      private void ShowHelp( PageField field )
      {
         string help = ProgramHelp.GetHelp( m_document.DocType, field.Name );
         string message = m_document.GetMessage( field.Name );
         m_help.Text = string.Format( "Poz. {0}: {1}{2}", field.Name, help, message == null ? "" : Environment.NewLine + message );
      }

      private static readonly string[] WAGI = { "", "Informacja", "Ostrzeżenie", "Błąd" };

      private void Document_Validated( object sender, EventArgs e )
      {
         foreach ( PagePanel panel in m_panels )
            panel.Invalidate();
         if ( m_panelPreview != null )
            m_panelPreview.Document_Validated( sender, e );
         foreach ( KeyValuePair<SimpleButton, PageField> b in m_buttons )
            b.Key.Enabled = ( (DocumentButton)b.Key.Tag ).AlwaysEnabled || !b.Value.IsReadOnly;
         m_messages.Items.Clear();
         m_messages.Items.AddRange( m_document.Messages
            .Select( m => (object)string.Format( "{0}: poz. {1} - {2}", WAGI[ (int)m.Item2 ], m.Item1, m.Item3 ) ).ToArray() );
      }
   }
}
