using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Pity.Base;
using Pity.Base.Documents;

namespace Pity
{
   /// <summary>
   /// An amount in złoty and grosze, not negative when typed; an empty field holds 0.
   /// </summary>
   public class PageCurrencyField : PageField
   {
      public PageCurrencyField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
         m_value = 0m;
      }

      protected virtual int Decimals { get { return 2; } }

      protected virtual bool AllowNegative { get { return false; } }

      protected virtual string Format { get { return "N" + Decimals; } }

      protected override StringAlignment Alignment { get { return StringAlignment.Far; } }

      /// <summary>
      /// Keeps the amount with exactly Decimals places, as the declaration writes it.
      /// </summary>
      public override void SetValue( object value )
      {
         m_value = Math.Round( ToDecimal( value ), Decimals, MidpointRounding.AwayFromZero ) + new decimal( 0, 0, 0, false, (byte)Decimals );
      }

      public override bool IsEmpty()
      {
         return ToDecimal( Value ) == 0m;
      }

      public override string Text
      {
         get { return IsEmpty() ? string.Empty : ToDecimal( Value ).ToString( Format, CultureInfo.CurrentCulture ); }
      }

      protected override string EditText
      {
         get { return IsEmpty() ? string.Empty : ToDecimal( Value ).ToString( "F" + Decimals, CultureInfo.CurrentCulture ); }
      }

      protected virtual string RangeError { get { return AllowNegative ? null : "Kwota nie może być ujemna."; } }

      protected virtual bool InRange( decimal value )
      {
         return AllowNegative || value >= 0;
      }

      protected override object ParseText( string text )
      {
         if ( text.Length == 0 )
            return 0m;
         decimal value;
         if ( !decimal.TryParse( NumberText( text ), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value ) )
            throw new Exception( "Nieprawidłowa liczba." );
         if ( Math.Round( value, Decimals ) != value )
            throw new Exception( Decimals == 0 ? "Należy wpisać liczbę całkowitą." : "Kwota może mieć najwyżej " + Decimals + " miejsca po przecinku." );
         if ( !InRange( value ) )
            throw new Exception( RangeError );
         return value;
      }
   }

   /// <summary>
   /// An amount that may be negative, such as a difference.
   /// </summary>
   public class PageSignedCurrencyField : PageCurrencyField
   {
      public PageSignedCurrencyField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override bool AllowNegative { get { return true; } }
   }

   /// <summary>
   /// An amount in whole złoty (a tax base or a tax); set amounts are rounded to whole złoty.
   /// </summary>
   public class PageShortCurrencyField : PageCurrencyField
   {
      public PageShortCurrencyField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override int Decimals { get { return 0; } }
   }

   /// <summary>
   /// A share in percent, from 0 to 100.
   /// </summary>
   public class PagePercentField : PageCurrencyField
   {
      public PagePercentField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override string RangeError { get { return "Udział należy podać w procentach, od 0 do 100."; } }

      protected override bool InRange( decimal value )
      {
         return value >= 0 && value <= 100;
      }
   }

   /// <summary>
   /// A whole number, such as a count of attachments.
   /// </summary>
   public class PageNumberField : PageCurrencyField
   {
      public PageNumberField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override int Decimals { get { return 0; } }

      protected override string Format { get { return "F0"; } }

      protected override StringAlignment Alignment { get { return StringAlignment.Center; } }
   }

   public class PageNumberRightField : PageNumberField
   {
      public PageNumberRightField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override StringAlignment Alignment { get { return StringAlignment.Far; } }
   }

   /// <summary>
   /// An amount made of the field's own amount and the amounts that attachments bring to it, each
   /// kept under the attachment's GuidDocument and its source field, so that several attachments
   /// add up and each can be taken out again.
   /// </summary>
   public class PageCalcField : PageCurrencyField
   {
      private class CalcValue
      {
         public Guid Id;
         public string Src;
         public decimal Value;
      }

      private readonly List<CalcValue> m_calcValues = new List<CalcValue>();

      public PageCalcField( Document doc, RectangleF r, Page page, string name, string opis ) : base( doc, r, page )
      {
         Name = name;
         Opis = opis;
      }

      public string Opis { get; }

      /// <summary>
      /// The field's own amount, without what the attachments bring.
      /// </summary>
      public decimal OwnValue { get { return ToDecimal( m_value ); } }

      public override object Value { get { return OwnValue + m_calcValues.Sum( c => c.Value ); } }

      protected override string EditText
      {
         get { return OwnValue == 0 ? string.Empty : OwnValue.ToString( "F2", CultureInfo.CurrentCulture ); }
      }

      private CalcValue Find( Guid id, string src )
      {
         return m_calcValues.FirstOrDefault( c => c.Id == id && c.Src == src );
      }

      public override void AddCalcValue( Guid id, string src, string label, bool editable )
      {
         if ( Find( id, src ) == null )
            m_calcValues.Add( new CalcValue() { Id = id, Src = src } );
      }

      public override void SetCalcValue( decimal value, Guid id, string src )
      {
         CalcValue c = Find( id, src );
         if ( c == null )
            m_calcValues.Add( c = new CalcValue() { Id = id, Src = src } );
         c.Value = value;
      }

      public override void RemoveCalcValue( Guid id, string src )
      {
         m_calcValues.RemoveAll( c => c.Id == id && c.Src == src );
      }
   }
}
