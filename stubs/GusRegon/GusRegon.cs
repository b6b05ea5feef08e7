// Stand-in for the GUS REGON service (the statistics office's registry of entities, a server):
// it answers from its own small registry file, GusRegon.xml beside the program, by NIP or REGON;
// an unknown number gives no entity.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Pity.Base.Types
{
    public class GusRegon
    {
        /// <summary>The entity's registry data.</summary>
        public class PodmiotPelne
        {
            public string Nazwa { get; set; }
            public string Regon { get; set; }
            public string NIP { get; set; }
            public string Ulica { get; set; }
            public string NrDomu { get; set; }
            public string NrLokalu { get; set; }
            public string KodPocztowyKreska { get; set; }
            public string Poczta { get; set; }
            internal XElement Wpis { get; set; }
        }

        /// <summary>The entity's main activity (PKD).</summary>
        public class PodmiotPkd
        {
            public string Kod { get; set; }
            public string Nazwa { get; set; }
        }

        public static string Plik = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "GusRegon.xml");

        /// <summary>The entity of the NIP (10 digits) or REGON (9 or 14 digits); null when none.</summary>
        public static PodmiotPelne Szukaj(string nipLubRegon)
        {
            string numer = Regex.Replace(nipLubRegon ?? "", @"[\s-]", "");
            string atrybut = numer.Length == 10 ? "Nip" : "Regon";
            XElement wpis = XDocument.Load(Plik).Root.Elements("Podmiot")
                .FirstOrDefault(p => numer.Length > 0 && (string)p.Attribute(atrybut) == numer);
            if (wpis == null)
                return null;
            return new PodmiotPelne()
            {
                Nazwa = (string)wpis.Attribute("Nazwa"),
                Regon = (string)wpis.Attribute("Regon"),
                NIP = (string)wpis.Attribute("Nip"),
                Ulica = (string)wpis.Attribute("Ulica"),
                NrDomu = (string)wpis.Attribute("NrDomu"),
                NrLokalu = (string)wpis.Attribute("NrLokalu"),
                KodPocztowyKreska = (string)wpis.Attribute("KodPocztowy"),
                Poczta = (string)wpis.Attribute("Poczta"),
                Wpis = wpis,
            };
        }

        public static PodmiotPkd PobierzPkd(PodmiotPelne podmiot)
        {
            if (podmiot == null || podmiot.Wpis.Attribute("Pkd") == null)
                return null;
            return new PodmiotPkd() { Kod = (string)podmiot.Wpis.Attribute("Pkd"), Nazwa = (string)podmiot.Wpis.Attribute("PkdNazwa") };
        }
    }
}
