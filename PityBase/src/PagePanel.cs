/*
 * Shows one form page as a PDF page view and overlays its fields: it paints them, outlines the
 * field under the mouse and starts field editing on click. Field rectangles are mapped to the
 * screen through ScaleRect with m_scaleFactor, which Initialize computes from the width. SetPage
 * and then Initialize must therefore run before mouse or paint events reach the panel. Hover
 * outlines are drawn straight onto a Graphics taken from the window handle, with the outlined
 * field's index kept on the Page. A non-editable panel paints no fields and starts no edits, and a
 * panel whose parent is named m_panelPreview forwards click positions to that DocumentPanel.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using Pity.Base;
using Pity.Base.Controls;
using Pity.Base.Documents;
using Pity.Base.Forms;
using O2S.Components.PDFView4NET;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pity.Base
{
   public class PagePanel : PDFPageView
   {


      /// <summary>
      /// Stays 1 until Initialize computes it; every field rectangle in this class is mapped
      /// through ScaleRect with this value.
      /// </summary>
      public float ScaleFactor { get { return m_scaleFactor; } }

      public bool IsScrollable { get; set; }

      public Page Page { get { return m_page; } }

      /// <summary>
      /// Controls whose Tag is a bool get the tag cleared, and those whose Tag's type is exactly
      /// PageField have that edit cancelled. Tooltips are then removed and child controls detached.
      /// These steps run whether or not disposing is true, while the Graphics, tooltip and error
      /// provider are disposed only when it is.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         foreach ( Control ctrl in Controls )
         {
            if ( ctrl.Tag != null )
            {
               if ( ctrl.Tag is bool )
               {
                  ctrl.Tag = null;
               }
               else if ( ctrl.Tag.GetType() == typeof(PageField) )
               {
                  ((PageField)ctrl.Tag).CancelEdit();
               }
            }
         }

         m_toolTip.RemoveAll();
         Controls.Clear();
         if ( disposing )
         {
            if ( m_graphics != null )
               m_graphics.Dispose();
            m_toolTip.Dispose();
            m_error.Dispose();
         }
         base.Dispose( disposing );
      }





      private float m_scaleFactor = 1;

      private Page m_page;

      /// <summary>
      /// Created from the window handle in Initialize and used by OnMouseMove to draw outlines
      /// outside OnPaint; anything drawn with it disappears when that area is next repainted.
      /// </summary>
      private Graphics m_graphics;

      public DXErrorProvider m_error;
      public ToolTip m_toolTip;

      /// <summary>
      /// Oznacza czy panel w którym wyświetlana jest strona ma edytować pola czy są one tylko do odczytu
      /// </summary>
      private bool m_bEditablePanel;






      /// <summary>
      /// Prostokąt obszaru pomniejszonego na stronie źródłowej
      /// </summary>
      private Rectangle m_zoomRectangle;

      /// <summary>
      /// Must be called before Initialize, which returns without doing anything while no page is
      /// set.
      /// </summary>
      public void SetPage( Page p )
      {
         m_page = p;
      }






      public void InitZoom()
      {
         ZoomMode = PDFZoomMode.FitWidth;
      }

      /// <summary>
      /// Konstruktor tworzy prostokąt wyświetlania PDFa
      /// </summary>
      /// <param name="bEditable">Czy panel ma mieć możliwość edycji</param>
      public PagePanel( bool bEditable , PDFDocument pdf_document )
      {
         this.Document = pdf_document;
         // This property is static, so it turns off the cross-thread check for every control in
         // the process, not only this panel.
         Control.CheckForIllegalCrossThreadCalls = false;
         m_bEditablePanel = bEditable;
         m_error = new DXErrorProvider();
         m_toolTip = new ToolTip();
         m_toolTip.ShowAlways = true;
         m_toolTip.ToolTipIcon = ToolTipIcon.Error;
         m_toolTip.ToolTipTitle = "Błąd:";
         AutoSize = false;
         BorderStyle = BorderStyle.FixedSingle;
         AutoScroll = false;
      }

      /// <summary>
      /// The getter reports true whatever was last set; the setter still passes the value to the
      /// base class.
      /// </summary>
      protected override bool DoubleBuffered
      {
         get
         {
            return true;
         }
         set
         {
            base.DoubleBuffered = value;
         }
      }

      protected override void OnSizeChanged( EventArgs e )
      {
         base.OnSizeChanged( e );
      }

      protected override void Select( bool directed , bool forward )
      {
         base.Select( directed , forward );
      }

      /// <summary>
      /// Returns early without a page. Height follows width: a width of 580 gives (int)(580 *
      /// 1.415) = 820, and the scale factor becomes 1152 / (580 - 4) = 2.0. In an editable panel,
      /// each field currently being edited has its control moved and resized to its rectangle under
      /// the new scale, so open editors follow a resize.
      /// </summary>
      public void Initialize()
      {
         if ( m_page == null )
            return;

         WorkMode = UserInteractiveWorkMode.Paning;

         SmoothingMode = SmoothingMode.HighSpeed;

         PageNumber = m_page.PageNumber;

         Height = (int) ( Width * 1.415 );
         AutoScroll = true;


         m_scaleFactor = 1152f / ( Width - 4 );
         // Any earlier Graphics is disposed before a new one replaces it, so repeated Initialize
         // calls leave no old one undisposed; reading Handle creates the window handle if it does
         // not exist yet.
         if ( m_graphics != null )
         {
            m_graphics.Dispose();
            m_graphics = null;
         }
         m_graphics = Graphics.FromHwnd( this.Handle );

         if ( m_bEditablePanel )
         {
            for ( int i = 0; i < m_page.GetFieldCount(); i++ )
            {
               if ( m_page.GetField( i ).InEditState )
               {
                  Rectangle rect = m_page.GetField( i ).ScaleRect( m_scaleFactor );

                  m_page.GetField( i ).EditControl.Location = rect.Location;
                  m_page.GetField( i ).EditControl.Width = rect.Width;
                  m_page.GetField( i ).EditControl.Height = rect.Height;
               }
            }
         }
         Invalidate();
      }

      public void SetZoomRectangle( Rectangle r )
      {
         m_zoomRectangle = r;
         Invalidate();
      }

      /// <summary>
      /// Scans fields in list order and stops at the first whose scaled rectangle contains the
      /// pointer. When none does, i ends equal to the field count, which never matches a stored
      /// index. Example: with five fields, an outline on field 2 and the pointer over no field, i
      /// is 5, so field 2's area is invalidated and LastRectIndex is reset to -1.
      /// </summary>
      protected override void OnMouseMove( MouseEventArgs e )
      {
         base.OnMouseMove( e );

         Rectangle rect = Rectangle.Empty;

         bool bActivebox = false;
         bool bIfEdit = false;
         PageField oField = null;
         //Sprawdzenie czy wskaźnik znajduje sie nad polem
         int i = 0;
         for ( i = 0; i < m_page.GetFieldCount(); i++ )
         {
            oField = m_page.GetField( i );
            rect = oField.ScaleRect( m_scaleFactor );
            bActivebox = rect.Contains( e.Location );
            //W przypadku wybrania pola sprawdzamy czy jest edytowane
            if ( bActivebox )
            {
               bIfEdit = m_page.GetField( i ).InEditState;

               break;
            }
         }

         if ( m_page.LastRectIndex > -1 && m_page.LastRectIndex != i )
         {
            Rectangle inner = m_page.GetField( m_page.LastRectIndex ).ScaleRect( m_scaleFactor );
            // The outline lies on the rectangle's edges, so the repainted area is grown one pixel
            // each way to cover it.
            inner.Inflate( 1 , 1 );
            Invalidate( inner );
            m_page.LastRectIndex = -1;
         }

         // Only a field that was hit, is not being edited, is not already outlined and has
         // ShowRect gets an outline; the index check keeps moves inside one field from redrawing
         // it. Read-only fields are outlined in gray, others in red.
         if ( bActivebox && !bIfEdit && m_page.LastRectIndex != i && oField.ShowRect )
         {
            if ( ( oField.Attribute & Field.FieldAttribute.ReadOnly )
               == Field.FieldAttribute.ReadOnly )
            {
               using ( Pen pen = new Pen( Color.Gray, 1 ) )
                  m_graphics.DrawRectangle( pen, rect );
            }
            else
            {
               using ( Pen pen = new Pen( Color.Red, 1f ) )
                  m_graphics.DrawRectangle( pen, rect );
            }

            m_page.LastRectIndex = i;
         }
      }

      /// <summary>
      /// Focus goes to the parent first. FindEditField searches all pages for the field currently
      /// being edited, and that field is passed to EditField as the one to commit, together with
      /// the index of the field under the pointer or -1. Exceptions from this part are caught and
      /// dropped, so the preview forwarding and the base handler still run.
      /// </summary>
      protected override void OnMouseClick( MouseEventArgs e )
      {
         Parent.Focus();

         try
         {
            PageField last_active_field = null;


            int page_index;
            int field_index;
            //Sprawdzenie czy jest edytowalne pole
            Document doc = m_page.Document;

            if ( doc.FindEditField( out page_index , out field_index ) )
            {
               last_active_field = doc.Pages[ page_index ].GetField( field_index );

            }



            //Sprawdzenie czy pod pozycją myszy jest dowolne pole
            field_index = FindField( e );
            //Edycja pola kiedy nie znajdzie żadnego pola, w oszczędności jest działanie poprawne
            EditField( field_index, last_active_field );
         }
         catch
         {
         }

         try
         {
            if ( Parent.Name == "m_panelPreview" )
            {
               DocumentPanel parent = (DocumentPanel)Parent;
               // The click height as a fraction of the client height: a click at y = 300 in a
               // panel 1200 pixels high gives 0.25, which is passed along with the page number.
               float click_ratio = (float) e.Y / ClientSize.Height;

               parent.FireDocumentThumbClick( click_ratio , m_page.PageNumber );
            }
         }
         catch
         {
         }

         base.OnMouseClick( e );
      }

      /// <summary>
      /// A null or empty message clears the provider error and removes every tooltip of this panel,
      /// not only the one for ctrl. Otherwise the message shows for 5000 ms at the control's Right
      /// and Bottom, placed relative to this panel.
      /// </summary>
      public void SetError( Control ctrl , string message )
      {
         Point pos = new Point( ctrl.Right , ctrl.Bottom );

         m_error.SetError( ctrl , message );
         if ( String.IsNullOrEmpty( message ) )
         {
            m_toolTip.RemoveAll();
            return;
         }

         m_toolTip.Show( message , this , pos , 5000 );
      }

      /// <summary>
      /// Commits the previously edited field and clears its error, then starts editing the field at
      /// iField; -1 only commits. A check box is toggled at once when enabled and committed in the
      /// same call, so one click changes it. On failure the message is shown on lastField, which
      /// for a check box is by then the toggled field, and the exception is rethrown to the caller.
      /// </summary>
      public void EditField( int iField , PageField lastField )
      {
         try
         {
            if ( lastField != null )
            {
               lastField.UpdateField();
               SetError( lastField.EditControl , "" );
            }

            if ( iField != -1 )
            {
               //Odnalezienie pola pod pozycją myszy
               PageField field = m_page.GetField( iField );
               //Zainicjowanie edycji pola
               field.EditField( m_scaleFactor );

               if ( field.GetType() == typeof( PageCheckedField ) )
               {
                  CheckBox chk = (CheckBox)field.EditControl;

                  if ( chk.Enabled )
                  {
                     // Value must hold a boxed bool here, or the cast throws.
                     chk.Checked = !(bool)field.Value;
                  }
                  lastField = field;
                  lastField.UpdateField();
                  SetError( lastField.EditControl , "" );
               }
            }

         }
         catch ( Exception e )
         {
            if ( lastField != null )
               SetError( lastField.EditControl , e.Message );

            throw;
         }
      }

      /// <summary>
      /// Returns the index of the first field, in list order, whose scaled rectangle grown by one
      /// pixel contains the click, or -1 when none does. On a non-editable panel a hit still yields
      /// -1, so clicks there never start editing.
      /// </summary>
      internal int FindField( MouseEventArgs e )
      {
         int i = -1;
         //Sprawdzenie czy wskaźnik znajduje sie nad polem
         for ( int j = 0; j < m_page.GetFieldCount(); j++ )
         {
            Rectangle rect = m_page.GetField( j ).ScaleRect( m_scaleFactor );
            //odrobinę zwiększam prostokąt
            rect.Inflate( 1 , 1 );
            if ( rect.Contains( e.Location ) )
            {
               //Możliwa edycja w rzeczywistości
               if ( !m_bEditablePanel )
                  break;

               i = j;

               break;
            }
         }
         return i;
      }

      protected override void OnPaint( PaintEventArgs e )
      {
         base.OnPaint( e );

         using ( Pen pen = new Pen( Color.White , 10 ) )
            e.Graphics.DrawRectangle( pen , ClientRectangle );

         // Fields in edit state are skipped because their edit control is shown in their place; a
         // non-editable panel draws no fields over the page.
         if ( m_bEditablePanel )
         {
            for ( int j = 0; j < m_page.GetFieldCount(); j++ )
            {
               //Dla pól w edycji nie rysujemy
               if ( !m_page.GetField( j ).InEditState )
               {

                  m_page.GetField( j ).Draw( e.Graphics , m_scaleFactor );
               }
            }
         }

         if ( m_bEditablePanel )
         {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Far;
            // The Manufacturer text is centred horizontally, with its bottom 10 pixels above the
            // lower edge of the client area.
            using ( Font font = new Font( "Arial" , 12 , GraphicsUnit.Pixel ) )
               e.Graphics.DrawString( OppSettings.OppData.Manufacturer ,
                  font , Brushes.Black , ClientRectangle.Width / 2 , ClientRectangle.Height - 10 , format );
            format.Dispose();
         }

         // An empty zoom rectangle, the default, draws nothing; SetZoomRectangle changes it and
         // repaints.
         if ( !m_zoomRectangle.IsEmpty )
         {
            using ( Pen pen = new Pen( Color.Red , 2 ) )
               e.Graphics.DrawRectangle( pen , m_zoomRectangle );
         }
      }

      

      #region Component Designer generated code
      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // PagePanel
         // 
         this.AutoScroll = false;
         this.Name = "PagePanel";
         this.ResumeLayout(false);

      }

      #endregion
   }
}
