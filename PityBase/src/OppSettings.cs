using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Pity.Base
{
   /// <summary>
   /// One public-benefit organisation (OPP) that the program proposes for the 1% of the tax.
   /// </summary>
   public class OppItem
   {
      [XmlAttribute]
      public string KRS { get; set; }

      [XmlAttribute]
      public string Nazwa { get; set; }

      /// <summary>
      /// How much more often than the others the organisation is drawn.
      /// </summary>
      [XmlAttribute]
      public int Waga { get; set; }
   }

   /// <summary>
   /// The detailed aim (cel szczegółowy) offered in the OPP block.
   /// </summary>
   public class OppTarget
   {
      [XmlElement( "CelSzczegolowy" )]
      public string[] CelSzczegolowy { get; set; } = new string[ 0 ];

      /// <summary>
      /// Whether the user may type an aim of his own or only pick one from the list.
      /// </summary>
      [XmlAttribute]
      public bool Editable { get; set; }
   }

   public class ProOpp
   {
      [XmlElement( "Opp" )]
      public List<OppItem> Items { get; set; } = new List<OppItem>();
   }

   [XmlRoot( "OppSettings" )]
   public class OppData
   {
      public string Manufacturer { get; set; } = string.Empty;

      public OppTarget Target { get; set; } = new OppTarget();

      public ProOpp ProOpp { get; set; } = new ProOpp();
   }

   /// <summary>
   /// The OPP settings file (Opp.xml) that ships beside the program.
   /// </summary>
   public static class OppSettings
   {
      public const string FILE_NAME = "Opp.xml";

      public static OppData OppData { get; private set; } = new OppData();

      public static void Load()
      {
         using ( FileStream fs = File.OpenRead( Path.Combine( Variables.APP_PATH, FILE_NAME ) ) )
         {
            OppData = (OppData)new XmlSerializer( typeof( OppData ) ).Deserialize( fs );
         }
      }

      public static ProOpp GetProOpp()
      {
         return OppData.ProOpp;
      }
   }
}
