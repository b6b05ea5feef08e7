/*
 * Text fields of the form that differ in how typed text is limited, checked and stored.
 * PageTextField only caps the length of its TextBox. PageCheckedTextField passes the typed,
 * already trimmed text to Check, which returns the value to keep or null, and null becomes an
 * exception carrying ErrorText. Each subclass supplies Check and ErrorText. The list fields
 * replace the TextBox with a ComboBox filled from Slowniki.Dane, keep the matching entry's name,
 * and read its code back through Kod.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Pity.Base;
using Pity.Base.Classes;
using Pity.Base.Documents;

namespace Pity
{
   /// <summary>
   /// Free text of at most MaxLength characters.
   /// </summary>
   public class PageTextField : PageField
   {
      /// <summary>
      /// Kategoria.Brak is the category when the caller gives none.
      /// </summary>
      public PageTextField( Document doc, RectangleF r, Page page, int maxLen )
         : this( doc, r, page, maxLen, Kategoria.Brak )
      {
      }

      public PageTextField( Document doc, RectangleF r, Page page, int maxLen, Kategoria kategoria )
         : base( doc, r, page )
      {
         MaxLength = maxLen;
         Kategoria = kategoria;
      }

      public int MaxLength { get; }

      public Kategoria Kategoria { get; }

      protected override Control CreateEditControl()
      {
         Control c = base.CreateEditControl();
         // A maxLen of 0 or less leaves the TextBox without a limit. The cast relies on
         // PageField.CreateEditControl returning a TextBox, and PageListField overrides this
         // method without calling it.
         if ( MaxLength > 0 )
            ( (TextBox)c ).MaxLength = MaxLength;
         return c;
      }
   }

   /// <summary>
   /// A text field whose input must pass a check; an empty value always passes.
   /// </summary>
   public abstract class PageCheckedTextField : PageTextField
   {
      protected PageCheckedTextField( Document doc, RectangleF r, Page page, int maxLen )
         : base( doc, r, page, maxLen )
      {
      }

      /// <summary>
      /// The value to keep for the typed text, or null when the text is refused.
      /// </summary>
      protected abstract string Check( string text );

      protected abstract string ErrorText { get; }

      /// <summary>
      /// Runs only while ValidateField is true; with it off, the trimmed text is kept unchecked. An
      /// empty field skips Check, so clearing a field is accepted. A throw leaves the field in its
      /// edit state, because UpdateField reads the control before it hides it.
      /// </summary>
      protected override object ParseText( string text )
      {
         if ( text.Length == 0 )
            return text;
         // Check may return a value other than the text, and Commit stores the returned value
         // rather than the typed text.
         string value = Check( text );
         if ( value == null )
            throw new Exception( ErrorText );
         return value;
      }
   }

   public class PageNrRefField : PageTextField
   {
      public PageNrRefField( Document doc, RectangleF r, Page page, int maxLen ) : base( doc, r, page, maxLen )
      {
      }
   }

   public class PagePrzelewField : PageTextField
   {
      /// <summary>
      /// The limit grows with the rectangle's width and the cast truncates: a width of 245 gives
      /// 19.99984, so at most 19 characters.
      /// </summary>
      public PagePrzelewField( Document doc, RectangleF r, Page page ) : base( doc, r, page, (int)( r.Width * 0.081632f ) )
      {
      }
   }

   /// <summary>
   /// The number of a special section of agricultural production.
   /// </summary>
   public class PageDzialySPRField : PageTextField
   {
      public PageDzialySPRField( Document doc, RectangleF r, Page page ) : base( doc, r, page, 10 )
      {
      }
   }

   public class PageKodPocztowyField : PageCheckedTextField
   {
      /// <summary>
      /// Six characters admit both the hyphenated and the plain five-digit form.
      /// </summary>
      public PageKodPocztowyField( Document doc, RectangleF r, Page page ) : base( doc, r, page, 6 )
      {
      }

      protected override string ErrorText { get { return "Kod pocztowy należy wpisać w postaci NN-NNN."; } }

      protected override string Check( string text )
      {
         // The hyphen is optional when typed but always stored: "12345" becomes "12-345".
         Match m = Regex.Match( text, @"^(\d{2})-?(\d{3})$" );
         return m.Success ? m.Groups[ 1 ].Value + "-" + m.Groups[ 2 ].Value : null;
      }
   }

   public class PageYearField : PageCheckedTextField
   {
      private readonly bool m_validate;

      public PageYearField( Document doc, RectangleF r, Page page ) : this( doc, r, page, true )
      {
      }

      /// <summary>
      /// With validate false, any text that fits the four-character limit is taken.
      /// </summary>
      public PageYearField( Document doc, RectangleF r, Page page, bool validate ) : base( doc, r, page, 4 )
      {
         m_validate = validate;
      }

      protected override string ErrorText { get { return "Rok należy wpisać czterema cyframi."; } }

      protected override string Check( string text )
      {
         // Only years 1900 to 2099 pass, so "1899" and "2100" are refused.
         return !m_validate || Regex.IsMatch( text, @"^(19|20)\d{2}$" ) ? text : null;
      }
   }

   /// <summary>
   /// A date, kept as yyyy-MM-dd; dd.MM.yyyy and dd-MM-yyyy are taken too.
   /// </summary>
   public class PageDate2Field : PageCheckedTextField
   {
      /// <summary>
      /// Ten characters fit all three accepted formats.
      /// </summary>
      public PageDate2Field( Document doc, RectangleF r, Page page ) : base( doc, r, page, 10 )
      {
      }

      protected override string ErrorText { get { return "Datę należy wpisać w postaci RRRR-MM-DD."; } }

      protected override string Check( string text )
      {
         DateTime d;
         // TryParseExact also refuses days that do not exist, such as 31.02.2018. "05.03.2018" is
         // stored as "2018-03-05".
         return DateTime.TryParseExact( text, new[] { "yyyy-MM-dd", "dd.MM.yyyy", "dd-MM-yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d )
            ? d.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ) : null;
      }
   }

   public class PagePeselField : PageCheckedTextField
   {
      private readonly bool m_validate;

      /// <summary>
      /// With validate false the PESEL goes unchecked, but the stored value still passes through
      /// Validators.Digits.
      /// </summary>
      public PagePeselField( Document doc, RectangleF r, Page page, bool validate ) : base( doc, r, page, 11 )
      {
         m_validate = validate;
      }

      protected override string ErrorText { get { return "Nieprawidłowy numer PESEL."; } }

      protected override string Check( string text )
      {
         return !m_validate || Validators.ValidatePesel( text ) ? Validators.Digits( text ) : null;
      }
   }

   public class PageRegonField : PageCheckedTextField
   {
      public PageRegonField( Document doc, RectangleF r, Page page ) : base( doc, r, page, 17 )
      {
      }

      protected override string ErrorText { get { return "Nieprawidłowy numer REGON."; } }

      protected override string Check( string text )
      {
         // The stored value is what Validators.Digits makes of the text, not the text as typed.
         return Validators.ValidateRegon( text ) ? Validators.Digits( text ) : null;
      }
   }

   /// <summary>
   /// The taxpayer's identifier: a NIP or a PESEL, kept as its digits.
   /// </summary>
   public class PageNipPeselField : PageCheckedTextField
   {
      public PageNipPeselField( Document doc, RectangleF r, Page page ) : base( doc, r, page, 13 )
      {
      }

      protected override string ErrorText { get { return "Nieprawidłowy numer NIP lub PESEL."; } }

      protected override string Check( string text )
      {
         // Either check passing is enough, and which one passed is not recorded. IsNip tells the
         // two apart later by length.
         return Validators.ValidateNip( text ) || Validators.ValidatePesel( text ) ? Validators.Digits( text ) : null;
      }

      /// <summary>
      /// A ten-digit identifier is a NIP, an eleven-digit one a PESEL.
      /// </summary>
      public bool IsNip()
      {
         // Any other length, including an empty field, gives false, so false alone does not mean
         // the field holds a valid PESEL.
         return Validators.Digits( Text ).Length == 10;
      }
   }

   public class PageNipField : PageNipPeselField
   {
      public PageNipField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override string ErrorText { get { return "Nieprawidłowy numer NIP."; } }

      protected override string Check( string text )
      {
         // Narrows the base check, so a valid PESEL on its own is refused here.
         return CheckNip( text ) ? Validators.Digits( text ) : null;
      }

      public bool CheckNip( string nip )
      {
         return Validators.ValidateNip( nip );
      }
   }

   /// <summary>
   /// The 10-digit number of an organisation in the National Court Register.
   /// </summary>
   public class PageKRSTextField : PageCheckedTextField
   {
      /// <summary>
      /// maxLen comes from the caller and must be at least 10 for any non-empty input to pass
      /// Check.
      /// </summary>
      public PageKRSTextField( Document doc, RectangleF r, Page page, int maxLen ) : base( doc, r, page, maxLen )
      {
      }

      protected override string ErrorText { get { return "Numer KRS składa się z 10 cyfr."; } }

      protected override string Check( string text )
      {
         // Exactly ten digits, with no spaces or hyphens; the text is kept as typed.
         return Regex.IsMatch( text, @"^\d{10}$" ) ? text : null;
      }
   }

   /// <summary>
   /// A text field picked from a shipped list; typed text must name an entry of the list (or give
   /// its code) and is kept as the entry's name.
   /// </summary>
   public abstract class PageListField : PageCheckedTextField
   {
      /// <summary>
      /// A maxLen of 0 sets no limit, and the edit control here is a ComboBox anyway.
      /// </summary>
      protected PageListField( Document doc, RectangleF r, Page page ) : base( doc, r, page, 0 )
      {
      }

      /// <summary>
      /// Check and Kod read this on every call. The first access to Slowniki.Dane reads
      /// Slowniki.xml from the program folder.
      /// </summary>
      protected abstract System.Collections.Generic.List<Pozycja> Lista { get; }

      protected override Control CreateEditControl()
      {
         // DropDown style lets the user type as well as pick, but typed text must still match an
         // entry in Check.
         ComboBox combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDown };
         combo.Items.AddRange( Lista.Select( p => (object)p.Nazwa ).ToArray() );
         return combo;
      }

      protected override string Check( string text )
      {
         // Znajdz trims the text and matches a name or a code, ignoring case, so typing an entry's
         // code stores that entry's name.
         Pozycja p = Slowniki.Znajdz( Lista, text );
         return p == null ? null : p.Nazwa;
      }

      /// <summary>
      /// The code of the entry the field names; empty when it names none.
      /// </summary>
      protected string Kod
      {
         get
         {
            // Only the name is stored, so the code is looked up again from the shown text on each
            // read.
            Pozycja p = Slowniki.Znajdz( Lista, Text );
            return p == null ? string.Empty : p.Kod;
         }
      }
   }

   /// <summary>
   /// The tax office the return goes to.
   /// </summary>
   public class PageUSTextField : PageListField
   {
      public PageUSTextField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override System.Collections.Generic.List<Pozycja> Lista { get { return Slowniki.Dane.UrzedySkarbowe; } }

      protected override string ErrorText { get { return "Wybierz urząd skarbowy z listy."; } }

      public string GetKodUrzedu()
      {
         return Kod;
      }
   }

   public class PageCountryField : PageListField
   {
      public PageCountryField( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override System.Collections.Generic.List<Pozycja> Lista { get { return Slowniki.Dane.Kraje; } }

      protected override string ErrorText { get { return "Wybierz kraj z listy."; } }

      /// <summary>
      /// The ISO code of the country.
      /// </summary>
      public string GetCodeNumber()
      {
         // Returns whatever code the list entry holds, or empty when the field names no listed
         // country.
         return Kod;
      }
   }

   public class PageWojewodztwo2Field : PageListField
   {
      public PageWojewodztwo2Field( Document doc, RectangleF r, Page page ) : base( doc, r, page )
      {
      }

      protected override System.Collections.Generic.List<Pozycja> Lista { get { return Slowniki.Dane.Wojewodztwa; } }

      protected override string ErrorText { get { return "Wybierz województwo z listy."; } }
   }
}
