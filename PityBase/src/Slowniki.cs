using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Pity.Base
{
   /// <summary>
   /// One entry of a list: its code and its name.
   /// </summary>
   public class Pozycja
   {
      [XmlAttribute]
      public string Kod { get; set; }

      [XmlAttribute]
      public string Nazwa { get; set; }

      public override string ToString()
      {
         return Nazwa;
      }
   }

   /// <summary>
   /// The lists that ship beside the program (Slowniki.xml): tax offices, countries and
   /// voivodeships.
   /// </summary>
   [XmlRoot( "Slowniki" )]
   public class Slowniki
   {
      [XmlArrayItem( "Pozycja" )]
      public List<Pozycja> UrzedySkarbowe { get; set; }

      [XmlArrayItem( "Pozycja" )]
      public List<Pozycja> Kraje { get; set; }

      [XmlArrayItem( "Pozycja" )]
      public List<Pozycja> Wojewodztwa { get; set; }

      private static readonly Lazy<Slowniki> m_slowniki = new Lazy<Slowniki>( () =>
      {
         using ( FileStream fs = File.OpenRead( Path.Combine( Variables.APP_PATH, "Slowniki.xml" ) ) )
            return (Slowniki)new XmlSerializer( typeof( Slowniki ) ).Deserialize( fs );
      } );

      public static Slowniki Dane { get { return m_slowniki.Value; } }

      /// <summary>
      /// The entry whose name or code is the text, in any letter case; null when there is none.
      /// </summary>
      public static Pozycja Znajdz( List<Pozycja> lista, string tekst )
      {
         tekst = ( tekst ?? string.Empty ).Trim();
         return lista.FirstOrDefault( p => string.Equals( p.Nazwa, tekst, StringComparison.CurrentCultureIgnoreCase )
                                        || string.Equals( p.Kod, tekst, StringComparison.OrdinalIgnoreCase ) );
      }
   }
}
