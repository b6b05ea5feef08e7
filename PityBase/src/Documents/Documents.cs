using System;
using System.Collections.Generic;
using System.Linq;
using Pit.Types;
using PitDB.Model;

namespace Pity.Base.Documents
{
   /// <summary>
   /// A set of documents: a main return and its attachments, main document first.
   /// </summary>
   public class Documents
   {
      public Documents( DocType mainType, DocumentParameters parameters = null )
      {
         AddDocument( mainType, true, parameters );
      }

      public List<Document> DocItems { get; } = new List<Document>();

      public Document MainDocument { get { return DocItems.FirstOrDefault(); } }

      /// <summary>
      /// The set as it is kept in the database once sent.
      /// </summary>
      public Zestawy Zestaw { get; set; } = new Zestawy();

      /// <summary>
      /// Creates a new document of the type: the main return, or an attachment of the main
      /// return for the taxpayer (podatnik) or the spouse, lays out its pages and computes the set.
      /// </summary>
      public Document AddDocument( DocType type, bool podatnik = true, DocumentParameters parameters = null )
      {
         Document doc = CreateDocument( type, podatnik, parameters );
         doc.MasterDocument = MainDocument;
         doc.DocumentNew();
         DocItems.Add( doc );
         if ( doc != MainDocument )
         {
            MainDocument.AddAttachmentValues();
            doc.Validate();
         }
         Recompute();
         return doc;
      }

      private Document CreateDocument( DocType type, bool podatnik, DocumentParameters parameters )
      {
         switch ( type )
         {
            case DocType.PIT_37:
               return new PIT_37_Document( this, podatnik, parameters );
            case DocType.PIT_36:
               return new PIT_36_Document( this, podatnik, parameters );
            case DocType.PIT_36L:
               return new PIT_36L_Document( this, podatnik, parameters );
            case DocType.PIT28:
               return new PIT_28_Document( this, podatnik, parameters );
            case DocType.PIT_O:
               return new PIT_O_Document( this, podatnik );
            case DocType.PIT_B:
               return new PIT_B_Document( this, podatnik );
            case DocType.PIT_BR:
               return new PIT_BR_Document( this, podatnik );
            case DocType.PIT_2K:
               return new PIT_2K_Document( this, podatnik );
            case DocType.PIT28A:
               return new PIT_28A_Document( this, podatnik );
            case DocType.PIT28B:
               return new PIT_28B_Document( this, podatnik );
            default:
               throw new NotSupportedException( "Nieobsługiwany rodzaj dokumentu: " + type );
         }
      }

      /// <summary>
      /// Takes the attachment out of the set. Its amounts are zeroed and computed once more
      /// first, so that nothing it brought stays in the main return.
      /// </summary>
      public void RemoveDocument( Document doc )
      {
         if ( doc == MainDocument )
            throw new InvalidOperationException( "Nie można usunąć głównego dokumentu zestawu." );
         foreach ( PageField f in doc.Pages.SelectMany( p => p.Fields ).OfType<PageCurrencyField>() )
            f.SetValue( 0M );
         doc.Validate();
         MainDocument.RemoveAttachmentValues( doc );
         DocItems.Remove( doc );
         foreach ( Document d in DocItems.Where( d => d != MainDocument ).ToList() )
            d.Validate();
         Recompute();
      }

      private void Recompute()
      {
         MainDocument.UpdateFromChilds();
         MainDocument.Validate();
      }

      public List<Document> GetDocuments( DocType type )
      {
         return DocItems.Where( d => d.DocType == type ).ToList();
      }

      public List<Document> GetDocuments( DocType type, bool podatnik )
      {
         return DocItems.Where( d => d.DocType == type && d.Podatnik == podatnik ).ToList();
      }

      public Document GetFirstDocument( DocType type )
      {
         return GetDocuments( type ).FirstOrDefault();
      }

      public Document GetFirstDocument( DocType type, bool podatnik )
      {
         return GetDocuments( type, podatnik ).FirstOrDefault();
      }
   }
}
