using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Pit.Types;
using Pity.Base;
using Pity.Base.Documents;

namespace Pity
{
   /// <summary>
   /// A named value of a form.
   /// </summary>
   public class Field : Pit.Types.Field
   {
      protected object m_value = string.Empty;

      public string Name { get; set; }

      public string Tag { get; set; }

      public FieldAttribute Attribute { get; set; }

      public virtual object Value { get { return m_value; } }
   }

   /// <summary>
   /// A field laid over a form page: it draws its value in its rectangle and edits it in a control
   /// opened over that rectangle. The rectangle is in page coordinates, about 1152 wide.
   /// </summary>
   public class PageField : Field
   {
      protected readonly Document m_document;
      protected readonly Page m_page;
      protected RectangleF m_rect;
      protected PagePanel m_panel;
      protected Control m_editControl;
      private bool m_inEdit;
      private bool m_keysHooked;

      public PageField( Document doc, RectangleF r, Page page )
      {
         m_document = doc;
         m_rect = r;
         m_page = page;
      }

      public bool InEditState { get { return m_inEdit; } }

      /// <summary>
      /// The control of the last edit; it is kept after the edit ends.
      /// </summary>
      public Control EditControl { get { return m_editControl; } }

      public bool ShowRect { get; set; } = true;

      /// <summary>
      /// Whether typed input is checked before it is taken.
      /// </summary>
      public bool ValidateField { get; set; } = true;

      /// <summary>
      /// Drawn in gray while the field is empty.
      /// </summary>
      public string Placeholder { get; set; }

      public Flag Flaga { get; set; }

      public RectangleF Rect { get { return m_rect; } }

      public bool IsReadOnly { get { return ( Attribute & FieldAttribute.ReadOnly ) == FieldAttribute.ReadOnly; } }

      public virtual void SetValue( object value )
      {
         m_value = value == null ? string.Empty : Convert.ToString( value, CultureInfo.CurrentCulture );
      }

      public virtual bool IsEmpty()
      {
         return string.IsNullOrEmpty( Convert.ToString( Value ) );
      }

      /// <summary>
      /// The value as drawn on the page.
      /// </summary>
      public virtual string Text { get { return Convert.ToString( Value, CultureInfo.CurrentCulture ); } }

      /// <summary>
      /// The value as put into the edit control.
      /// </summary>
      protected virtual string EditText { get { return Text; } }

      /// <summary>
      /// Turns typed text into the value, or throws with the message shown beside the field.
      /// </summary>
      protected virtual object ParseText( string text )
      {
         return text;
      }

      protected virtual StringAlignment Alignment { get { return StringAlignment.Near; } }

      public Rectangle ScaleRect( float scale )
      {
         return new Rectangle( (int)( m_rect.X / scale ), (int)( m_rect.Y / scale ),
                               (int)( m_rect.Width / scale ), (int)( m_rect.Height / scale ) );
      }

      /// <summary>
      /// Draws the frame of the field, coloured by the weight of its message, and its value.
      /// </summary>
      public virtual void Draw( Graphics g, float scale )
      {
         Rectangle r = ScaleRect( scale );
         if ( ShowRect )
         {
            WarningType w = m_document == null ? WarningType.None : m_document.GetMessageType( Name );
            Color c = w == WarningType.Error ? Color.Red : w == WarningType.Warning ? Color.Orange
                    : w == WarningType.Info ? Color.RoyalBlue : IsReadOnly ? Color.Gainsboro : Color.LightSteelBlue;
            using ( Pen pen = new Pen( c, w == WarningType.None ? 1f : 2f ) )
               g.DrawRectangle( pen, r );
         }
         bool placeholder = IsEmpty() && !string.IsNullOrEmpty( Placeholder );
         string text = placeholder ? Placeholder : Text;
         if ( string.IsNullOrEmpty( text ) )
            return;
         using ( Font font = new Font( "Arial", Math.Max( 6f, Math.Min( r.Height, 40 / scale ) * 0.6f ), GraphicsUnit.Pixel ) )
         using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) { Alignment = Alignment, LineAlignment = StringAlignment.Center } )
            g.DrawString( text, font, placeholder ? Brushes.Gray : Brushes.Black, r, format );
      }

      protected virtual Control CreateEditControl()
      {
         return new TextBox() { BorderStyle = BorderStyle.FixedSingle };
      }

      protected virtual void LoadEditControl()
      {
         m_editControl.Text = EditText;
      }

      protected virtual object ReadEditControl()
      {
         string text = m_editControl.Text.Trim();
         return ValidateField ? ParseText( text ) : text;
      }

      /// <summary>
      /// Opens the edit control over the field; a read-only field is not opened.
      /// </summary>
      public virtual void EditField( float scale )
      {
         if ( IsReadOnly )
            return;
         OpenEditControl( scale );
      }

      protected void OpenEditControl( float scale )
      {
         if ( m_editControl == null )
            m_editControl = CreateEditControl();
         if ( !m_keysHooked )
         {
            m_editControl.KeyDown += EditControl_KeyDown;
            m_keysHooked = true;
         }
         LoadEditControl();
         Rectangle r = ScaleRect( scale );
         m_editControl.Font = new Font( "Arial", Math.Max( 7f, r.Height * 0.6f ), GraphicsUnit.Pixel );
         m_editControl.Bounds = r;
         if ( m_panel != null && m_editControl.Parent != m_panel )
            m_panel.Controls.Add( m_editControl );
         m_editControl.Visible = true;
         m_editControl.Focus();
         m_inEdit = true;
      }

      private void EditControl_KeyDown( object sender, KeyEventArgs e )
      {
         if ( e.KeyCode == Keys.Escape )
         {
            CancelEdit();
         }
         else if ( e.KeyCode == Keys.Enter )
         {
            e.SuppressKeyPress = true;
            try
            {
               if ( m_panel != null )
                  m_panel.EditField( -1, this );
               else
                  UpdateField();
            }
            catch
            {
               // The panel has already shown the message beside the field.
            }
         }
      }

      /// <summary>
      /// Takes the typed value, or throws when it is refused; the document then recomputes.
      /// </summary>
      public void UpdateField()
      {
         if ( !m_inEdit )
            return;
         object value = ReadEditControl();
         m_inEdit = false;
         m_editControl.Visible = false;
         Commit( value );
         if ( m_panel != null )
            m_panel.Invalidate();
      }

      /// <summary>
      /// Takes the value as if it were typed: the field's message goes and the document recomputes.
      /// </summary>
      public void Commit( object value )
      {
         SetValue( value );
         if ( m_document != null )
         {
            m_document.RemoveErrorMessage( Name );
            m_document.UpdateFromChilds();
            m_document.Validate( this, true );
         }
      }

      public void CancelEdit()
      {
         m_inEdit = false;
         if ( m_editControl != null )
            m_editControl.Visible = false;
         if ( m_panel != null )
            m_panel.Invalidate();
      }

      public void SetFieldPanel( PagePanel panel )
      {
         m_panel = panel;
      }

      /// <summary>
      /// Sets the amount that document id brings to this field from its field src.
      /// </summary>
      public virtual void SetCalcValue( decimal value, Guid id, string src )
      {
         throw new InvalidOperationException( "Pole " + Name + " nie przyjmuje kwot z załączników." );
      }

      public virtual void AddCalcValue( Guid id, string src, string label, bool editable )
      {
         throw new InvalidOperationException( "Pole " + Name + " nie przyjmuje kwot z załączników." );
      }

      public virtual void RemoveCalcValue( Guid id, string src )
      {
         throw new InvalidOperationException( "Pole " + Name + " nie przyjmuje kwot z załączników." );
      }

      /// <summary>
      /// An amount from any value: a number, a bool (1 or 0) or text with a comma or a dot;
      /// anything else is 0.
      /// </summary>
      public static decimal ToDecimal( object value )
      {
         if ( value == null )
            return 0m;
         if ( value is bool )
            return (bool)value ? 1m : 0m;
         if ( value is string )
         {
            decimal d;
            return decimal.TryParse( NumberText( (string)value ), NumberStyles.Number, CultureInfo.InvariantCulture, out d ) ? d : 0m;
         }
         if ( value is IConvertible )
            return Convert.ToDecimal( value, CultureInfo.InvariantCulture );
         return 0m;
      }

      /// <summary>
      /// Typed number text without the spaces between its digits, with a dot for the decimal comma.
      /// </summary>
      protected static string NumberText( string text )
      {
         return text.Replace( " ", "" ).Replace( "\u00a0", "" ).Replace( ',', '.' );
      }
   }
}
