/*
 * Keeps the fields of one form page in an ordered list and builds them. Each Add method constructs
 * one PageField subclass over a rectangle in page coordinates, names it, sometimes presets its
 * value, tag or attribute, then appends it and returns it. A field's list position is the index
 * that PagePanel uses for hit testing, painting and the hover outline tracked in LastRectIndex.
 * SetPagePanel links only the fields present when it runs, so fields are added before the editing
 * panel is attached. The page also holds the editing and preview panels, the owning Document, its
 * page number and a cached page image.
 */
using Pity.Base.Controls;
using Pity.Base.Documents;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace Pity.Base
{

   public class Page
   {
      /// <summary>
      /// Editing panel stored by SetPagePanel; null until then, and GetPagePanel returns the same
      /// reference.
      /// </summary>
      public PagePanel PagePanel { get { return m_pagePanel; } }

      public PagePanel PagePanelPreview { get { return m_pagePanelPreview; } }

      public bool EmptyPage { get { return empty_page; } }

      /// <summary>
      /// Linear search in list order with an exact, case-sensitive comparison; when two fields
      /// share a name the one added first is returned, and null comes back when none matches.
      /// </summary>
      public PageField GetField( string name )
      {
         return m_fields.FirstOrDefault (new Func<PageField, bool> (q => q.Name == name));
      }

      /// <summary>
      /// Same search over Tag instead of Name; AddUSTextField is the one method here that sets a
      /// tag, so GetTagField("pit.us") returns the first such field or null.
      /// </summary>
      public PageField GetTagField( string tag )
      {
         return m_fields.FirstOrDefault( new Func< PageField, bool >( q => q.Tag == tag ) );
      }

      public int GetFieldCount()
      {
         return m_fields.Count;
      }

      /// <summary>
      /// The index follows insertion order; an index outside 0 to GetFieldCount() - 1 makes the
      /// list throw ArgumentOutOfRangeException.
      /// </summary>
      public PageField GetField( int i )
      {
         return m_fields[ i ] ;
      }

      public Document Document { get { return m_document; } }

      /// <summary>
      /// Returns the live list itself, so adding or removing through it shifts the indices that
      /// PagePanel and LastRectIndex rely on.
      /// </summary>
      public List<PageField> Fields { get { return m_fields; } }


      public int PageNumber { get { return m_pageNumber; } }

      /// <summary>
      /// Index of the field whose hover outline PagePanel.OnMouseMove has drawn, or -1 when there
      /// is none; the panel reads it to erase the old outline and writes it after drawing a new
      /// one.
      /// </summary>
      public int LastRectIndex { get { return m_iLastRect; } set { m_iLastRect = value; } }







      private List<PageField> m_fields = new List<PageField>();
      private int m_iLastRect = -1;
      private Document m_document;
      private PagePanel m_pagePanel;
      private PagePanel m_pagePanelPreview;
      private readonly int m_pageNumber;
      /// <summary>
      /// Set only by the three-argument constructor; pages built with the two-argument one report
      /// false.
      /// </summary>
      private readonly bool empty_page;



      //Obraz strony w postaci bitmapy. 
      //Jest wygodne przechowywać tu te dane
      private Image m_image;



      /// <summary>
      /// Konstruktor zwykłych stron formularza
      /// </summary>
      public Page( Document doc , int number )
      {
         m_pageNumber = number;
         m_document = doc;
      }

      /// <summary>
      /// Konstruktor stron pustych
      /// </summary>
      public Page( Document doc , int number, bool empty_page )
      {
         m_pageNumber = number;
         m_document = doc;
         this.empty_page = empty_page;
      }

      public string PdfName { get { return m_document.PdfName; } }

      public Image Image
      {
         get { return m_image; }
         set { m_image = value; }
      }

      /// <summary>
      /// Ustawia panel do edycji strony oraz łącza pola strony z odpowiednimi kontrolkami panelu
      /// </summary>
      public void SetPagePanel( PagePanel panel )
      {
         // The panel is stored before the loop, and each field already in the list is handed the
         // same panel; a field added after this call is not linked by it.
         m_pagePanel = panel;

         for ( int i = 0; i < m_fields.Count; i++ )
         {
            GetField( i ).SetFieldPanel( panel );
         }
      }

      /// <summary>
      /// Zwraca panel aktywny do edycji
      /// </summary>
      public PagePanel GetPagePanel()
      {
         return m_pagePanel;
      }

      /// <summary>
      /// Ustawia panel służący do wyświetlania
      /// </summary>
      public void SetPagePanelPreview( PagePanel panel )
      {
         // Unlike SetPagePanel, this does not pass the panel on to the fields.
         m_pagePanelPreview = panel;
      }

      /// <summary>
      /// Zwraca panel dokumentu używany do wyświetlania/podglądu
      /// </summary>
      public PagePanel GetPagePanelPreview()
      {
         return m_pagePanelPreview;
      }


      /// <summary>
      /// Dodaje nowe pole tekstowy na stronie
      /// parametr r - określa pozycję względem strony dokumentu (nie panku wyświetlacza)
      /// </summary>
      public PageField AddTextField( string name, RectangleF r )
      {
         // Maximum length comes from the rectangle width and is truncated by the int cast: a width
         // of 245 gives 245 * 0.081632 = 19.99984, which becomes 19.
         float size = r.Width * 0.081632f;
         PageTextField field = new PageTextField(m_document, r, this, (int)size);

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      /// <summary>
      /// Dodaje nowe pole tekstowy na stronie
      /// parametr r - określa pozycję względem strony dokumentu (nie panku wyświetlacza)
      /// </summary>
      public PageField AddTextField(string name, RectangleF r, Field.Kategoria kategoria)
      {
         // Same width-derived length as the two-argument overload, with the category passed on to
         // the field.
         float size = r.Width * 0.081632f;
         
         PageTextField field = new PageTextField(m_document, r, this, (int)size, kategoria);

         field.Name = name;
         m_fields.Add(field);

         return field;
      }

      public PageField AddKodPocztowyField(string name, RectangleF r)
      {
         PageKodPocztowyField field = new PageKodPocztowyField(m_document, r, this);

         field.Name = name;
         m_fields.Add(field);

         return field;
      }

      /// <summary>
      /// Here the caller supplies the length instead of having it derived from the width.
      /// </summary>
      public PageField AddTextField( string name , RectangleF r , int length )
      {
         PageTextField field = new PageTextField( m_document , r , this , length );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }
      public PageField AddTextField(string name, RectangleF r, int length, Field.Kategoria kategoria)
      {
         PageTextField field = new PageTextField(m_document, r, this, length, kategoria);

         field.Name = name;
         m_fields.Add(field);

         return field;
      }

      public PageField AddPrzelewField( string name , RectangleF r )
      {
         PagePrzelewField field = new PagePrzelewField( m_document , r , this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddYearField( string name , RectangleF r )
      {
         PageYearField field = new PageYearField( m_document , r , this );

         field.Name = name;
         // Only the names "2" to "5" are preset with ROK_PODATKOWY as text; the value is set
         // before the field is added, and any other name gets no value from this method.
         if ( name == "2" || name == "3" || name == "4" || name == "5")
         {
            field.SetValue( Variables.ROK_PODATKOWY.ToString() );
         }

         m_fields.Add( field );

         return field;
      }

      public PageField AddLineField( string name , RectangleF r )
      {
         // Unlike the other fields, this one is built from the rectangle alone, without the
         // document or page.
         PageLineField field = new PageLineField( r );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddYearFieldNoValid( string name , RectangleF r )
      {
         // Same field type as AddYearField, but with false as the extra argument and no preset
         // year, even for names "2" to "5".
         PageYearField field = new PageYearField( m_document , r , this , false );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddPeselField( string name, RectangleF r, bool validate )
      {
         PagePeselField field = new PagePeselField( m_document, r, this, validate );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddDateField( string name, RectangleF r )
      {
         PageDate2Field field = new PageDate2Field( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddRegonField( string name, RectangleF r )
      {
         PageRegonField field = new PageRegonField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddCurrencyField( string name, RectangleF r )
      {
         PageCurrencyField field = new PageCurrencyField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddPercentField( string name, RectangleF r )
      {
         PagePercentField field = new PagePercentField(m_document, r, this);

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddSignedCurrencyField( string name, RectangleF r )
      {
         PageSignedCurrencyField field = new PageSignedCurrencyField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddShortCurrencyField( string name, RectangleF r )
      {
         PageShortCurrencyField field = new PageShortCurrencyField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddNipField( string name, RectangleF r )
      {
         PageNipField field = new PageNipField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddNipPeselField(string name, RectangleF r)
      {
         PageNipPeselField field = new PageNipPeselField(m_document, r, this);

         field.Name = name;
         m_fields.Add(field);

         return field;
      }

      public PageField AddNumberField( string name, RectangleF r )
      {
         PageNumberField field = new PageNumberField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddNumberRightField( string name, RectangleF r )
      {
         PageNumberRightField field = new PageNumberRightField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddCheckedField( string name, RectangleF r )
      {
         PageCheckedField field = new PageCheckedField( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddUSTextField( string name, RectangleF r )
      {
         PageUSTextField field = new PageUSTextField( m_document, r, this );

         field.Name = name;
         // GetTagField matches on this tag.
         field.Tag = "pit.us";
         m_fields.Add( field );

         return field;
      }

      public PageField AddWojewodztwo2Field( string name, RectangleF r )
      {

         PageWojewodztwo2Field field = new PageWojewodztwo2Field( m_document, r, this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddCountryField( string name ,RectangleF r )
      {
         PageCountryField field = new PageCountryField( m_document , r , this );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddCalcField( string name , RectangleF r, string opis )
      {
         // The name goes both into the constructor, together with the description, and into Name
         // afterwards.
         PageCalcField field = new PageCalcField( m_document, r, this, name, opis );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }



      public PageField AddNrRefField( string name , RectangleF r )
      {
         // A fixed 35 is passed regardless of the rectangle, unlike the width-derived lengths
         // elsewhere.
         PageNrRefField field = new PageNrRefField( m_document , r , this , 35 );

         field.Name = name;
         m_fields.Add( field );

         return field;
      }

      public PageField AddOppField( string name, RectangleF r, Field.FieldAttribute attr)
      {
         // Builds a plain text field with the same width-derived length as AddTextField, then
         // applies the attribute and clears the value to an empty string before adding it.
         float size = r.Width * 0.081632f;
         PageField field = new PageTextField(m_document, r, this, (int)size);
         field.Attribute = attr;
         field.Name = name;
         field.SetValue("");
         m_fields.Add(field);

         return field;
      }

      public PageField AddDzialSPR(string name, RectangleF r)
      {
         PageDzialySPRField field = new PageDzialySPRField(m_document, r, this);

         field.Name = name;
         m_fields.Add(field);

         return field;

      }

      public PageField AddComboOppField( string name , RectangleF r , PageComboOppField.OppAttribute att, object datasource, string valuemember, string displaymember )
      {
         PageField field = null;

         PageComboOppField combo = new PageComboOppField( m_document , r , this );

         combo.Name = name;
         combo.SetOppAttribute(att);
         // SetDataSource receives the display member before the value member.
         combo.SetDataSource(datasource, displaymember, valuemember);

         field = combo;

         m_fields.Add(field);

         return field;
      }




      /// <summary>
      /// Chooses the field type from OppSettings: a combo when CelSzczegolowy has at least one
      /// entry and its first entry is not null or empty, otherwise a plain text field. Both
      /// branches cap the length at r.Width * 0.073, truncated, so a width of 200 gives 14.6 and
      /// then 14; this factor is smaller than the 0.081632 used by AddTextField.
      /// </summary>
      public PageField AddOppField(string name, RectangleF r)
      {
         PageField field = null;

         object cel = OppSettings.OppData.Target.CelSzczegolowy;
         if ((OppSettings.OppData.Target.CelSzczegolowy.Length > 0) && (!string.IsNullOrEmpty(OppSettings.OppData.Target.CelSzczegolowy[0])))
         {
            PageOppField opp = new PageOppField(m_document, r, this);

            opp.Name = name;
            // Target.Editable decides between free typing and picking from the list.
            if (OppSettings.OppData.Target.Editable)
            {
               opp.SetOppAttribute(PageOppField.OppAttribute.Editable);
            }
            else
            {
               opp.SetOppAttribute(PageOppField.OppAttribute.List);
            }

            // The whole CelSzczegolowy array becomes the data source, with empty member names.
            opp.SetDataSource(cel, "", "");
            // The MaxLength assignment below casts EditControl to ComboBoxEx, so it throws
            // InvalidCastException if the field's control is of any other type.
            float size = r.Width * 0.073f;
            ((ComboBoxEx)opp.EditControl).MaxLength = (int)size;
            field = opp;
         }
         else
         {
            float size = r.Width * 0.073f;
            // In the fallback the text field is only named; no data source or attribute is set.
            field = new PageTextField(m_document, r, this, (int)size);
            field.Name = name;
         }

         m_fields.Add(field);

         return field;
      }

      /// <summary>
      /// Always builds an editable combo, whatever OppSettings holds, with a null data source and
      /// the same 0.073 width-derived MaxLength as AddOppField.
      /// </summary>
      public PageField AddOppFieldPro(string name, RectangleF r)
      {
         PageOppField opp = new PageOppField(m_document, r, this);

         opp.Name = name;
         opp.SetOppAttribute(PageOppField.OppAttribute.Editable);

         object cel = null;

         opp.SetDataSource(cel, "", "");
         float size = r.Width * 0.073f;
         ((ComboBoxEx)opp.EditControl).MaxLength = (int)size;
         m_fields.Add(opp);

         return opp;
      }


      public PageField AddKRSTextField( string name , RectangleF r )
      {
         // Same length formula as AddTextField; the value is cleared to an empty string before the
         // field is added.
         float size = r.Width * 0.081632f;
         PageKRSTextField field = new PageKRSTextField(m_document, r, this, (int)size);

         field.Name = name;
         field.SetValue("");
         m_fields.Add( field );

         return field;
      }

   }
}
