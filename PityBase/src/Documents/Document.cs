using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Pit.Types;
using Pity.Base.Dialogs;
using Pity.Base.Events;
using Pity.Base.Types;

namespace Pity.Base.Documents
{
   /// <summary>
   /// A button laid beside a field of the document.
   /// </summary>
   public class DocumentButton
   {
      public string FieldName { get; set; }
      public string Caption { get; set; }
      public EventHandler<AddButtonEvent> Click { get; set; }
      public int Width { get; set; }
      public Image Image { get; set; }
      /// <summary>
      /// Whether the button works also while its field is read-only.
      /// </summary>
      public bool AlwaysEnabled { get; set; }
      public string Key { get; set; }
   }

   /// <summary>
   /// One form of a set (a main return or an attachment): its pages of fields, the computation
   /// that Validate runs over them, and the messages shown beside the fields. The field names are
   /// the position numbers of the form; this[ "n" ] reads and writes them as amounts.
   /// </summary>
   public abstract class Document
   {
      /// <summary>
      /// The 2018 limit of the payments into an individual retirement account (IKZE).
      /// </summary>
      protected const decimal IKZE_LIMIT = 5331.60M;

      protected string m_pdfName;
      protected DocType m_docType;
      protected List<Page> m_pages = new List<Page>();
      protected Documents m_documents;
      protected Document m_masterDocument;
      protected bool m_bPodatnik;
      protected SposobRozliczenia m_sposobRozliczenia = SposobRozliczenia.Indywidualnie;
      /// <summary>
      /// Asks the short taxpayer data for a shorter first-name field.
      /// </summary>
      protected bool short_podatnik_name;

      private readonly DocumentParameters m_parameters;
      private readonly Dictionary<string, KeyValuePair<WarningType, string>> m_messages = new Dictionary<string, KeyValuePair<WarningType, string>>();
      private readonly List<DocumentButton> m_buttons = new List<DocumentButton>();
      private readonly List<PageField> m_oppFields = new List<PageField>();

      protected Document( Documents docs, bool bPodatnik ) : this( docs, bPodatnik, null )
      {
      }

      protected Document( Documents docs, bool bPodatnik, DocumentParameters parameters )
      {
         m_documents = docs;
         m_bPodatnik = bPodatnik;
         m_parameters = parameters ?? new DocumentParameters();
         GuidDocument = Guid.NewGuid();
      }

      /// <summary>
      /// Raised at the end of every Validate, so that the views show the new values.
      /// </summary>
      public event EventHandler Validated;

      public string PdfName { get { return m_pdfName; } }

      public List<Page> Pages { get { return m_pages; } }

      public DocType DocType { get { return m_docType; } }

      /// <summary>
      /// For an attachment, whether it is the taxpayer's (and not the spouse's).
      /// </summary>
      public bool Podatnik { get { return m_bPodatnik; } }

      public Document MasterDocument { get { return m_masterDocument; } internal set { m_masterDocument = value; } }

      public Documents Documents { get { return m_documents; } }

      /// <summary>
      /// The document's identity, under which its amounts are kept in the fields they reach.
      /// </summary>
      public Guid GuidDocument { get; }

      public bool IsOpen { get; set; }

      public bool PrzedsiebiorstwoWSpadku { get { return m_parameters.PrzedsiebiorstwoWSpadku; } }

      public IReadOnlyList<DocumentButton> Buttons { get { return m_buttons; } }

      /// <summary>
      /// How the return is filed, from the ticked box of position 6 on the forms that have four
      /// such boxes; an attachment follows its main return.
      /// </summary>
      public SposobRozliczenia SposobRozliczenia
      {
         get
         {
            if ( m_masterDocument != null )
               return m_masterDocument.SposobRozliczenia;
            SposobRozliczenia sposob = SposobRozliczenia.Indywidualnie;
            if ( GetField( "6.4" ) != null )
            {
               for ( int i = 1; i <= 4; i++ )
               {
                  if ( ToBool( "6." + i ) )
                     sposob = (SposobRozliczenia)i;
               }
            }
            return sposob;
         }
      }

      /// <summary>
      /// Whether the return is filed jointly with the spouse.
      /// </summary>
      public bool IsRazem
      {
         get { return SposobRozliczenia == SposobRozliczenia.WspolnoMalzenskie || SposobRozliczenia == SposobRozliczenia.ROP; }
      }

      /// <summary>
      /// The code of the tax office chosen on the form; empty when none is.
      /// </summary>
      public string USKod
      {
         get
         {
            PageUSTextField us = GetTagField( "pit.us" ) as PageUSTextField;
            return us == null ? string.Empty : us.GetKodUrzedu();
         }
      }

      public bool IsKorekta()
      {
         return GetTagField( "pit.korekta" ) != null && ToBool( GetTagField( "pit.korekta" ).Name );
      }

      #region Building and computing

      /// <summary>
      /// Lays out the pages and fields of a new, empty form.
      /// </summary>
      public abstract void DocumentNew();

      public void Validate()
      {
         Validate( null, true );
      }

      /// <summary>
      /// Recomputes the form after field pf changed (null when no single field did). The
      /// overrides compute first and end here, which locks the spouse fields by the filing method,
      /// refreshes the warnings and tells the views.
      /// </summary>
      public virtual void Validate( PageField pf, bool validate_main = true )
      {
         m_sposobRozliczenia = SposobRozliczenia;
         SetEnableMalzonek();
         CheckPodatnikOrder();
         DisplayWarningMessages();
         Validated?.Invoke( this, EventArgs.Empty );
      }

      protected virtual void DisplayWarningMessages()
      {
      }

      /// <summary>
      /// Brings the amounts of the attachments into this main return.
      /// </summary>
      public virtual void UpdateFromChilds()
      {
      }

      /// <summary>
      /// Locks or unlocks the spouse fields by the filing method.
      /// </summary>
      public virtual void SetEnableMalzonek()
      {
      }

      public virtual void AddAttachmentValues()
      {
      }

      public virtual void RemoveAttachmentValues( Document d )
      {
      }

      /// <summary>
      /// The tax on the 2018 scale: 18% up to 85 528 zł and 32% above, less the tax-reducing amount,
      /// which falls from 1440 zł (up to 8000 zł) to 556,02 zł (13 000 to 85 528 zł) and to nothing
      /// at 127 000 zł. Below 8000 zł the result is negative.
      /// </summary>
      public static decimal CalcTax( decimal podstawa )
      {
         decimal kwotaZmniejszajaca;
         if ( podstawa <= 8000M )
            kwotaZmniejszajaca = 1440M;
         else if ( podstawa <= 13000M )
            kwotaZmniejszajaca = 1440M - 883.98M * ( podstawa - 8000M ) / 5000M;
         else if ( podstawa <= 85528M )
            kwotaZmniejszajaca = 556.02M;
         else if ( podstawa <= 127000M )
            kwotaZmniejszajaca = 556.02M - 556.02M * ( podstawa - 85528M ) / 41472M;
         else
            kwotaZmniejszajaca = 0M;
         decimal tax = podstawa <= 85528M ? podstawa * 0.18M : 15395.04M + ( podstawa - 85528M ) * 0.32M;
         return Math.Round( tax - kwotaZmniejszajaca, 2, MidpointRounding.AwayFromZero );
      }

      #endregion

      #region Fields and values

      public decimal this[ string name ]
      {
         get { return ToDecimal( name ); }
         set { GetField( name ).SetValue( value ); }
      }

      /// <summary>
      /// The field of that name on any page; null when there is none.
      /// </summary>
      public PageField GetField( string name )
      {
         foreach ( Page p in m_pages )
         {
            PageField f = p.GetField( name );
            if ( f != null )
               return f;
         }
         return null;
      }

      public PageField GetTagField( string tag )
      {
         foreach ( Page p in m_pages )
         {
            PageField f = p.GetTagField( tag );
            if ( f != null )
               return f;
         }
         return null;
      }

      public PageCalcField GetCalcField( string name )
      {
         return GetField( name ) as PageCalcField;
      }

      private object ValueOf( PageField f )
      {
         return f == null ? null : f.Value;
      }

      public decimal ToDecimal( string name )
      {
         return PageField.ToDecimal( ValueOf( GetField( name ) ) );
      }

      public decimal ToDecimal( object value )
      {
         return PageField.ToDecimal( value );
      }

      public bool ToBool( string name )
      {
         object v = ValueOf( GetField( name ) );
         return v is bool && (bool)v;
      }

      public string ToString( string name )
      {
         PageField f = GetField( name );
         return f == null ? string.Empty : f.Text;
      }

      public sbyte ToByte( string name )
      {
         return Convert.ToSByte( ToDecimal( name ) );
      }

      public DateTime ToDateTime( string name )
      {
         return GetDate( ToString( name ) );
      }

      public string ToStringTag( string tag )
      {
         PageField f = GetTagField( tag );
         return f == null ? string.Empty : f.Text;
      }

      public DateTime ToDateTimeTag( string tag )
      {
         return GetDate( ToStringTag( tag ) );
      }

      /// <summary>
      /// A date from yyyy-MM-dd text; DateTime.MinValue for empty or other text.
      /// </summary>
      public static DateTime GetDate( object value )
      {
         DateTime d;
         if ( value is DateTime )
            return (DateTime)value;
         return DateTime.TryParseExact( Convert.ToString( value ), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d )
            ? d : DateTime.MinValue;
      }

      public decimal SumFields( int[] names )
      {
         return names.Sum( n => ToDecimal( n.ToString() ) );
      }

      private IEnumerable<PageField> Range( int from, int to )
      {
         for ( int i = from; i <= to; i++ )
         {
            PageField f = GetField( i.ToString() );
            if ( f != null )
               yield return f;
         }
      }

      public bool IsAllEntered( int from, int to )
      {
         return Range( from, to ).All( f => !f.IsEmpty() );
      }

      public bool IsAllEntered( params string[] names )
      {
         return names.All( n => GetField( n ) != null && !GetField( n ).IsEmpty() );
      }

      public bool IsAllEmpty( int from, int to )
      {
         return Range( from, to ).All( f => f.IsEmpty() );
      }

      /// <summary>
      /// The field being edited, on any page, as its page and field index.
      /// </summary>
      public bool FindEditField( out int page, out int field )
      {
         for ( page = 0; page < m_pages.Count; page++ )
         {
            for ( field = 0; field < m_pages[ page ].GetFieldCount(); field++ )
            {
               if ( m_pages[ page ].GetField( field ).InEditState )
                  return true;
            }
         }
         page = field = -1;
         return false;
      }

      #endregion

      #region Attributes

      public void SetFieldAttribute( int from, int to, Field.FieldAttribute attribute )
      {
         foreach ( PageField f in Range( from, to ) )
            f.Attribute = attribute;
      }

      public void SetFieldAttribute( string[] names, Field.FieldAttribute attribute )
      {
         foreach ( string n in names )
         {
            PageField f = GetField( n );
            if ( f != null )
               f.Attribute = attribute;
         }
      }

      public void SetReadOnlyFieldAttribute( string[] names )
      {
         SetFieldAttribute( names, Field.FieldAttribute.ReadOnly );
      }

      /// <summary>
      /// Marks the fields that the document computes, so the user does not type them.
      /// </summary>
      public void SetCalculateFields( string[] names )
      {
         SetReadOnlyFieldAttribute( names );
      }

      /// <summary>
      /// Keeps the taxpayer and the spouse apart on a form that holds both: from now on Validate
      /// refuses a spouse identifier that repeats the taxpayer's.
      /// </summary>
      public void PreventChangePodatnikOrder()
      {
         m_preventChangePodatnikOrder = true;
      }

      private bool m_preventChangePodatnikOrder;

      private void CheckPodatnikOrder()
      {
         PageField malzonek = GetTagField( "Malzonek.Nip" );
         if ( !m_preventChangePodatnikOrder || malzonek == null )
            return;
         if ( !malzonek.IsEmpty() && malzonek.Text == ToStringTag( "Podatnik.Nip" ) )
            UpdateErrorMessage( WarningType.Error, malzonek.Name, "Identyfikator małżonka nie może być taki sam jak podatnika." );
      }

      /// <summary>
      /// Tags field 1 as the identifier of the person the attachment belongs to.
      /// </summary>
      public void SetNipTag()
      {
         GetField( "1" ).Tag = Podatnik ? "Podatnik.Nip" : "Malzonek.Nip";
      }

      #endregion

      #region Messages

      /// <summary>
      /// Sets the message shown beside the field; an empty message takes it away.
      /// </summary>
      public void UpdateErrorMessage( WarningType type, string field, string msg )
      {
         if ( string.IsNullOrEmpty( msg ) || type == WarningType.None )
            m_messages.Remove( field );
         else
            m_messages[ field ] = new KeyValuePair<WarningType, string>( type, msg );
      }

      public void RemoveErrorMessage( string field )
      {
         m_messages.Remove( field );
      }

      public void ClearErrorMessage( params string[] fields )
      {
         foreach ( string f in fields )
            m_messages.Remove( f );
      }

      public void ClearErrorMessage( int from, int to )
      {
         for ( int i = from; i <= to; i++ )
            m_messages.Remove( i.ToString() );
      }

      public WarningType GetMessageType( string field )
      {
         KeyValuePair<WarningType, string> m;
         return field != null && m_messages.TryGetValue( field, out m ) ? m.Key : WarningType.None;
      }

      public string GetMessage( string field )
      {
         KeyValuePair<WarningType, string> m;
         return field != null && m_messages.TryGetValue( field, out m ) ? m.Value : null;
      }

      /// <summary>
      /// The messages of the document as field, weight and text.
      /// </summary>
      public IEnumerable<Tuple<string, WarningType, string>> Messages
      {
         get { return m_messages.Select( m => Tuple.Create( m.Key, m.Value.Key, m.Value.Value ) ); }
      }

      #endregion

      #region Check-box groups

      private List<PageField> Group( string[] names )
      {
         return names.Select( GetField ).Where( f => f != null ).ToList();
      }

      /// <summary>
      /// Ticking a box of the group unticks the others; when the boxes come ticked from elsewhere,
      /// the first stays. With clickedSelected, unticking the only ticked box ticks it again.
      /// </summary>
      private void OneTicked( PageField pf, string[] names, bool clickedStays )
      {
         List<PageField> group = Group( names );
         if ( pf != null && group.Contains( pf ) )
         {
            if ( (bool)pf.Value )
               group.Where( f => f != pf ).ToList().ForEach( f => f.SetValue( false ) );
            else if ( clickedStays && group.All( f => !(bool)f.Value ) )
               pf.SetValue( true );
         }
         else
         {
            group.Where( f => (bool)f.Value ).Skip( 1 ).ToList().ForEach( f => f.SetValue( false ) );
         }
      }

      /// <summary>
      /// At most one box of the group is ticked, and the ticked one cannot be unticked by a click.
      /// </summary>
      public void CheckBoxesOnlyOne( PageField pf, params string[] names )
      {
         OneTicked( pf, names, true );
      }

      /// <summary>
      /// At most one box of the group is ticked; all may be clear.
      /// </summary>
      public void CheckBoxesOneOrNothing( PageField pf, params string[] names )
      {
         OneTicked( pf, names, false );
      }

      /// <summary>
      /// Any boxes of the group may be ticked, but unticking the last ticked one ticks it again.
      /// </summary>
      public void CheckBoxesOneOrMore( PageField pf, params string[] names )
      {
         List<PageField> group = Group( names );
         if ( pf != null && group.Contains( pf ) && group.All( f => !(bool)f.Value ) )
            pf.SetValue( true );
      }

      /// <summary>
      /// Lowers the fields, last first, until their sum is no more than the limit.
      /// </summary>
      public void CheckSum( decimal sum, decimal limit, string[] fields )
      {
         decimal excess = sum - Math.Max( limit, 0M );
         for ( int i = fields.Length - 1; i >= 0 && excess > 0; i-- )
         {
            decimal v = this[ fields[ i ] ];
            if ( v <= 0 )
               continue;
            decimal cut = Math.Min( v, excess );
            this[ fields[ i ] ] = v - cut;
            excess -= cut;
            UpdateErrorMessage( WarningType.Info, fields[ i ], "Ograniczono kwotę." );
         }
      }

      #endregion

      #region Attachments

      /// <summary>
      /// The attachments of that type under this main return, in the order they were added.
      /// </summary>
      public List<Document> GetChildDocuments( DocType type )
      {
         return m_documents.DocItems.Where( d => d.m_masterDocument == this && d.DocType == type ).ToList();
      }

      public int GetChildCount( DocType type )
      {
         return GetChildDocuments( type ).Count;
      }

      /// <summary>
      /// How many attachments of this one's type its main return has.
      /// </summary>
      public int GetChildCount()
      {
         return m_masterDocument == null ? 0 : m_masterDocument.GetChildCount( m_docType );
      }

      /// <summary>
      /// This attachment's number among those of its type, from 1.
      /// </summary>
      public int GetChildNumber()
      {
         return m_masterDocument == null ? 0 : m_masterDocument.GetChildDocuments( m_docType ).IndexOf( this ) + 1;
      }

      public void SetChildNumber( string field )
      {
         GetField( field ).SetValue( GetChildNumber() );
      }

      /// <summary>
      /// Writes how many attachments of that type the return has.
      /// </summary>
      public void SetFieldChildCount( DocType type, string field )
      {
         GetField( field ).SetValue( GetChildCount( type ) );
      }

      public void SetFieldChildCount( string field )
      {
         GetField( field ).SetValue( GetChildCount() );
      }

      #endregion

      #region OPP

      /// <summary>
      /// Lays out the block of the 1% of the tax for a public-benefit organisation (OPP), numbered
      /// from id: the KRS number (a proposed organisation), the amount, the detailed aim, the
      /// consent box and the contact data. id and y move past the block.
      /// </summary>
      protected void AddOppTable( Page p, PageField last, ref int id, ref float y, ref float x, int w, int step, int gap,
                                  int yFix, int x2, int xBox, int xTax, int w2 )
      {
         float width = x2 + w2 - x;
         PageField krs = p.AddKRSTextField( ( id++ ).ToString(), new RectangleF( x, y, w, 26 ) );
         if ( OppSettings.GetProOpp().Items.Count > 0 )
            krs.SetValue( RandomizeOpp.GetKrs().KRS );
         PageField kwota = p.AddCurrencyField( ( id++ ).ToString(), new RectangleF( x2, y + yFix, w2, 26 ) );
         kwota.Attribute = Field.FieldAttribute.ReadOnly;
         y += step + gap;
         PageField cel = p.AddOppField( ( id++ ).ToString(), new RectangleF( x, y, width, 26 ) );
         y += step + gap;
         PageField zgoda = p.AddCheckedField( ( id++ ).ToString(), new RectangleF( xBox, y, 15, 15 ) );
         y += step + gap;
         PageField kontakt = p.AddTextField( ( id++ ).ToString(), new RectangleF( x, y, width, 26 ) );
         y += step;
         m_oppFields.Clear();
         m_oppFields.AddRange( new[] { krs, kwota, cel, zgoda, kontakt } );
      }

      /// <summary>
      /// The amount for the OPP: 1% of the tax, rounded down to full tens of grosze, when an
      /// organisation is named; otherwise 0.
      /// </summary>
      public decimal SetOPPValue( decimal tax )
      {
         if ( m_oppFields.Count == 0 || m_oppFields[ 0 ].IsEmpty() || tax <= 0 )
            return 0M;
         return Math.Floor( tax * 0.1M ) / 10M;
      }

      /// <summary>
      /// Checks the OPP block: the detailed aim needs an organisation; a proposed organisation is
      /// named beside its KRS number.
      /// </summary>
      public void ValidateOpp()
      {
         if ( m_oppFields.Count == 0 )
            return;
         PageField krs = m_oppFields[ 0 ];
         PageField cel = m_oppFields[ 2 ];
         ClearErrorMessage( krs.Name, cel.Name );
         if ( krs.IsEmpty() )
         {
            if ( !cel.IsEmpty() )
               UpdateErrorMessage( WarningType.Warning, cel.Name, "Cel szczegółowy można podać tylko razem z numerem KRS." );
            return;
         }
         OppItem opp = RandomizeOpp.GetKrs( krs.Text );
         if ( opp != null )
            UpdateErrorMessage( WarningType.Info, krs.Name, opp.Nazwa );
      }

      #endregion

      #region Personal data

      private void AddNameFields( Page p, string prefix, ref int n, float x, float y, float w1, float w2, float w3 )
      {
         p.AddTextField( ( n++ ).ToString(), new RectangleF( x, y, w1, 26 ), 81, Field.Kategoria.Nazwisko ).Tag = prefix + ".Nazwisko";
         p.AddTextField( ( n++ ).ToString(), new RectangleF( x + w1 + 10, y, w2, 26 ), short_podatnik_name ? 30 : 60, Field.Kategoria.Imie ).Tag = prefix + ".Imie";
         p.AddDateField( ( n++ ).ToString(), new RectangleF( x + w1 + w2 + 20, y, w3, 26 ) ).Tag = prefix + ".DataUrodzenia";
      }

      /// <summary>
      /// An address from field n, named namePrefix + n and tagged by the person (tagPrefix), with
      /// the post town when poczta is set.
      /// </summary>
      private void AddAdres( Page p, string tagPrefix, ref int n, float x, float y, float step, bool poczta, string namePrefix = "" )
      {
         int next = n;
         Func<string> name = () => namePrefix + next++;
         Func<string, string> tag = t => string.IsNullOrEmpty( tagPrefix ) ? null : tagPrefix + t;
         p.AddCountryField( name(), new RectangleF( x, y, 300, 26 ) ).Tag = tag( ".Country" );
         p.AddWojewodztwo2Field( name(), new RectangleF( x + 310, y, 330, 26 ) ).Tag = tag( ".Wojewodztwo" );
         p.AddTextField( name(), new RectangleF( x + 650, y, 330, 26 ) ).Tag = tag( ".Powiat" );
         y += step;
         p.AddTextField( name(), new RectangleF( x, y, 300, 26 ) ).Tag = tag( ".Gmina" );
         p.AddTextField( name(), new RectangleF( x + 310, y, 450, 26 ) ).Tag = tag( ".Street" );
         p.AddTextField( name(), new RectangleF( x + 770, y, 100, 26 ) ).Tag = tag( ".NrDomu" );
         p.AddTextField( name(), new RectangleF( x + 880, y, 100, 26 ) ).Tag = tag( ".NrLokalu" );
         y += step;
         p.AddTextField( name(), new RectangleF( x, y, 450, 26 ) ).Tag = tag( ".City" );
         p.AddKodPocztowyField( name(), new RectangleF( x + 460, y, 150, 26 ) ).Tag = tag( ".PostCode" );
         if ( poczta )
            p.AddTextField( name(), new RectangleF( x + 620, y, 360, 26 ) ).Tag = tag( ".Poczta" );
         n = next;
      }

      /// <summary>
      /// The person's name, first name and birth date, and address without the post town: 12
      /// fields from first.
      /// </summary>
      protected void AddPodatnikData2( Page p, string prefix, int first, int x, int y, float step, int xShift )
      {
         AddNameFields( p, prefix, ref first, x, y, 430, 330, 200 );
         AddAdres( p, prefix, ref first, x + xShift, y + step * 1.5f, step, false );
      }

      /// <summary>
      /// The same with the post town: 13 fields from first.
      /// </summary>
      protected void AddPodatnikDataNew( Page p, string prefix, int first, int x, int y, float step, int xShift )
      {
         AddNameFields( p, prefix, ref first, x, y, 430, 330, 200 );
         AddAdres( p, prefix, ref first, x + xShift, y + step * 1.5f, step, true );
      }

      protected void AddPodatnikData2018( Page p, string prefix, int first, int x, int y, float step, int w1, int w2 )
      {
         AddNameFields( p, prefix, ref first, x, y, w1, w2, 200 );
         AddAdres( p, prefix, ref first, x, y + step * 1.5f, step, true );
      }

      /// <summary>
      /// The person's name, first name and birth date: 3 fields from n, which moves past them.
      /// </summary>
      protected void AddShortPodatnikData( Page p, string prefix, ref int n, int x, int y )
      {
         AddNameFields( p, prefix, ref n, x, y, 400, 330, 200 );
      }

      /// <summary>
      /// The same for the person the attachment belongs to.
      /// </summary>
      protected void AddShortPodatnikDataNew( Page p, ref int n, int x, int y, int w1, int w2, int w3 )
      {
         AddNameFields( p, Podatnik ? "Podatnik" : "Malzonek", ref n, x, y, w1, w2, w3 );
      }

      protected void AddShortPodatnikData2018( Page p, string prefix, ref int n, int x, int y, int w1, int w2, int w3 )
      {
         AddNameFields( p, prefix, ref n, x, y, w1, w2, w3 );
      }

      /// <summary>
      /// An address of 10 fields named namePrefix + n: the country, then voivodeship, district,
      /// commune, street, house, flat, town, postal code and post town.
      /// </summary>
      protected void AddAdresTable( Page p, string prefix, ref int n, int x, int y, int step, int width, string namePrefix )
      {
         AddAdres( p, prefix, ref n, x, y, step, true, namePrefix );
      }

      #endregion

      #region Buttons

      /// <summary>
      /// Lays a button beside the field; a click calls handler with the field's name.
      /// </summary>
      public void AddButton( string field, string caption, EventHandler<AddButtonEvent> handler, int width, Image image, bool alwaysEnabled, string key )
      {
         m_buttons.Add( new DocumentButton() { FieldName = field, Caption = caption, Click = handler, Width = width, Image = image, AlwaysEnabled = alwaysEnabled, Key = key } );
      }

      /// <summary>
      /// A summing button (Σ) beside each field of both lists.
      /// </summary>
      public void AddingSumator( List<string> podatnik, List<string> malzonek )
      {
         foreach ( string f in podatnik.Concat( malzonek ) )
            AddButton( f, "Σ", ( s, e ) => ButtonSumatorClick( e.FieldNr ), 22, null, false, "sumator" );
      }

      /// <summary>
      /// A button beside each field that looks its block up in the GUS REGON registry, by the
      /// NIP or REGON typed in the field or in the fields after it, and hands the entity found (or
      /// none) to SetGusDane.
      /// </summary>
      public void AddPobierzGusButton( string[] fields )
      {
         foreach ( string f in fields )
            AddButton( f, "GUS", PobierzGus_Click, 40, null, false, "gus" );
      }

      private void PobierzGus_Click( object sender, AddButtonEvent e )
      {
         int first = int.Parse( e.FieldNr );
         PageField numer = Range( first, first + 4 )
            .FirstOrDefault( f => ( f is PageNipPeselField || f is PageRegonField ) && !f.IsEmpty() );
         GusRegon.PodmiotPelne podmiot = GusRegon.Szukaj( numer == null ? string.Empty : numer.Text );
         SetGusDane( e.FieldNr, podmiot, GusRegon.PobierzPkd( podmiot ) );
      }

      /// <summary>
      /// Fills the block of the button field with the entity found in the GUS REGON registry.
      /// </summary>
      protected virtual void SetGusDane( string field, GusRegon.PodmiotPelne dane_podmiotu, GusRegon.PodmiotPkd pkd )
      {
      }

      /// <summary>
      /// A button beside the tax-office field that opens the list of offices.
      /// </summary>
      public void AddUrzedySkarboweButton( string field )
      {
         AddButton( field, "...", UrzedySkarbowe_Click, 25, null, false, "urzedy_skarbowe" );
      }

      private void UrzedySkarbowe_Click( object sender, AddButtonEvent e )
      {
         using ( UrzedySkarboweDialog dlg = new UrzedySkarboweDialog() { Urzad = ToString( e.FieldNr ) } )
         {
            if ( dlg.ShowDialog() == DialogResult.OK && dlg.Urzad.Length > 0 )
            {
               GetField( e.FieldNr ).Commit( dlg.Urzad );
            }
         }
      }

      /// <summary>
      /// Opens the summing dialog for the field.
      /// </summary>
      public virtual void ButtonSumatorClick( string field_name )
      {
         using ( SumatorDialog dlg = new SumatorDialog() { FieldName = field_name, Document = this } )
            dlg.ShowDialog();
      }

      #endregion
   }
}
