using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Pity.Base;
using Pity.Base.Controls;
using Pity.Base.Documents;

namespace Pity
{
   /// <summary>
   /// A box to tick; its value is a bool.
   /// </summary>
   public class PageCheckedField : PageField
   {
      public PageCheckedField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
         m_value = false;
      }

      public override void SetValue( object value )
      {
         if ( value is bool )
            m_value = value;
         else if ( value is string )
            m_value = (string)value == "1" || string.Equals( (string)value, bool.TrueString, StringComparison.OrdinalIgnoreCase );
         else
            m_value = ToDecimal( value ) != 0m;
      }

      public override bool IsEmpty()
      {
         return !(bool)Value;
      }

      public override string Text { get { return (bool)Value ? "X" : string.Empty; } }

      protected override StringAlignment Alignment { get { return StringAlignment.Center; } }

      /// <summary>
      /// The box opens even when read-only, but then it cannot be ticked.
      /// </summary>
      public override void EditField( float scale )
      {
         OpenEditControl( scale );
         m_editControl.Enabled = !IsReadOnly;
      }

      protected override Control CreateEditControl()
      {
         return new CheckBox();
      }

      protected override void LoadEditControl()
      {
         ( (CheckBox)m_editControl ).Checked = (bool)Value;
      }

      protected override object ReadEditControl()
      {
         return ( (CheckBox)m_editControl ).Checked;
      }
   }

   /// <summary>
   /// A line struck through a part of the page, such as the form name that does not apply; it
   /// holds no value and cannot be edited.
   /// </summary>
   public class PageLineField : PageField
   {
      public PageLineField( RectangleF r ) : base( null, r, null )
      {
         ShowRect = false;
         Attribute = FieldAttribute.ReadOnly;
      }

      public override void Draw( Graphics g, float scale )
      {
         Rectangle r = ScaleRect( scale );
         int y = r.Top + r.Height / 2;
         g.DrawLine( Pens.Black, r.Left, y, r.Right, y );
      }
   }

   /// <summary>
   /// The detailed aim of the 1% of the tax, typed or picked from a list.
   /// </summary>
   public class PageOppField : PageField
   {
      public enum OppAttribute
      {
         /// <summary>
         /// The user may type an aim of his own.
         /// </summary>
         Editable,
         /// <summary>
         /// The user only picks from the list.
         /// </summary>
         List,
      }

      public PageOppField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
         m_editControl = CreateEditControl();
      }

      protected ComboBoxEx Combo { get { return (ComboBoxEx)m_editControl; } }

      protected override Control CreateEditControl()
      {
         return m_editControl ?? new ComboBoxEx();
      }

      public void SetOppAttribute( OppAttribute attribute )
      {
         Combo.DropDownStyle = attribute == OppAttribute.List ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
      }

      /// <summary>
      /// The list to pick from; null leaves it empty.
      /// </summary>
      public void SetDataSource( object datasource, string displaymember, string valuemember )
      {
         Combo.Items.Clear();
         Combo.DisplayMember = displaymember;
         Combo.ValueMember = valuemember;
         if ( datasource is IEnumerable )
            Combo.Items.AddRange( ( (IEnumerable)datasource ).Cast<object>().ToArray() );
      }

      protected override void LoadEditControl()
      {
         if ( Combo.DropDownStyle == ComboBoxStyle.DropDownList )
            Combo.SelectedIndex = Combo.FindStringExact( Text );
         else
            Combo.Text = Text;
      }
   }

   /// <summary>
   /// An OPP field whose value is the value member of the entry picked from its list.
   /// </summary>
   public class PageComboOppField : PageOppField
   {
      public PageComboOppField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override object ReadEditControl()
      {
         object item = Combo.SelectedItem;
         if ( item == null || string.IsNullOrEmpty( Combo.ValueMember ) )
            return Combo.Text.Trim();
         return Convert.ToString( item.GetType().GetProperty( Combo.ValueMember ).GetValue( item ) );
      }
   }
}
