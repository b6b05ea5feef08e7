/*
 * Maps a Document's numbered fields, tags and child documents onto an XmlSerializer-ready
 * Deklaracja and returns it as bytes. SerializeDocument fills the header first, then the taxpayer,
 * then the detail positions in ascending number order, then optional authorization data and
 * attachments, and finally hands the tree to GetBuffer. The static helpers look up the tax office
 * code and build the person identifier. A missing office code stops serialization with an
 * exception before any positions are read.
 */
using Pit;
using Pit.Types;
using Pity.Base;
using Pity.Base.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT36L
{
    public class Pit_36L_Adapter : AdapterCore
    {
        /// <summary>
        /// docCount only decides whether attachments are gathered. sign controls whether
        /// DaneAutoryzujace is filled, and kwota is passed on only for that.
        /// </summary>
        public override byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign)
        {
            Deklaracja deklaracja = new Deklaracja();

            deklaracja.Naglowek = new TNaglowek();
            // CelZlozenia is 1 by default and becomes 2 when the document reports itself as a
            // correction.
            deklaracja.Naglowek.CelZlozenia = new TNaglowekCelZlozenia { Value = 1 };
            if (doc.IsKorekta())
                deklaracja.Naglowek.CelZlozenia.Value = 2;

            deklaracja.Naglowek.KodFormularza = new TNaglowekKodFormularza();
            deklaracja.Naglowek.WariantFormularza = 15;
            // GetUsCode returns null when no TKodUS value matches the document's office string,
            // and the throw below turns that into a user-facing error.
            var uskod = GetUsCode(doc);
            if (uskod.HasValue)
                deklaracja.Naglowek.KodUrzedu = uskod.Value;
            else throw new Exception("Błąd pobierania urzędu skarbowego.\nWybierz jeszcze raz urząd skarbowy i spróbuj ponownie.");
            deklaracja.Naglowek.Rok = doc.GetField("4").Value.ToString();

            deklaracja.Podmiot1 = new DeklaracjaPodmiot1
            {
                OsobaFizyczna = GetIdentyfikatorOsobyFizycznej2("Podatnik", doc)
            };

            deklaracja.PozycjeSzczegolowe = new PozycjeSzczegolowe();
            // XmlSerializer writes an optional value element only when its matching ...Specified
            // flag is true, so each flag must be set together with its value or the element is
            // dropped.
            if (doc.ToBool("10"))
            {
                deklaracja.PozycjeSzczegolowe.P_10 = 1;
                deklaracja.PozycjeSzczegolowe.P_10Specified = true;
            }
            if (doc.ToBool("11"))
            {
                deklaracja.PozycjeSzczegolowe.P_11 = 1;
                deklaracja.PozycjeSzczegolowe.P_11Specified = true;

                var p12_1 = doc.ToString("12.1");
                if (!string.IsNullOrEmpty(p12_1))
                    deklaracja.PozycjeSzczegolowe.P_12_1 = p12_1;
            }
            if (doc.ToBool("11a"))
            {
                deklaracja.PozycjeSzczegolowe.P_11A = 1;
                deklaracja.PozycjeSzczegolowe.P_11ASpecified = true;
            }
            // Plain ranges of positions are copied one number at a time through SetFieldValue; the
            // positions handled by hand in between fall outside these ranges.
            for (int i = 13; i <= 22; ++i)
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, i, true);
            if (doc.ToDecimal("23") > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_23 = doc.ToDecimal("23");
                deklaracja.PozycjeSzczegolowe.P_23Specified = true;
            }
            // Position 24 is written only when amount 25 is positive.
            var p25 = doc.ToDecimal("25");
            if (p25 > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_24 = doc.ToString("24");
                deklaracja.PozycjeSzczegolowe.P_25 = p25;
                deklaracja.PozycjeSzczegolowe.P_25Specified = true;
            }
            for (int i = 26; i <= 53; ++i)
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, i, true);
            var p54 = doc.ToDecimal("54");
            var p55 = doc.ToDecimal("55");
            // Item and ItemElementName form an XmlSerializer choice in which the element name
            // decides which tag the value is written under. If both 54 and 55 are positive, 55 is
            // assigned later and wins; for example 54=100 and 55=30 emit P_55 with 30. If neither
            // is positive, the choice is left unset.
            if (p54 > 0)
            {
                deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_54;
                deklaracja.PozycjeSzczegolowe.Item = p54;
            }
            if (p55 > 0)
            {
                deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_55;
                deklaracja.PozycjeSzczegolowe.Item = p55;
            }
            for (int i = 56; i <= 113; ++i)
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, i, true);
            // The 54/55 variables are reused for 114 and 115. Unlike 54/55, P_114 is always
            // emitted, even when zero, unless 115 is positive and replaces it.
            p54 = doc.ToDecimal("114");
            p55 = doc.ToDecimal("115");
            deklaracja.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_114;
            deklaracja.PozycjeSzczegolowe.Item1 = p54;
            if (p55 > 0)
            {
                deklaracja.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_115;
                deklaracja.PozycjeSzczegolowe.Item1 = p55;
            }
            for (int i = 116; i <= 139; ++i)
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, i, true);
            var p140 = doc.ToDecimal("140");
            if (p140 > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_140 = p140;
                deklaracja.PozycjeSzczegolowe.P_140Specified = true;
            }
            var str = doc.ToString("141");
            // Positions 142 to 145 are read only when text position 141 is non-empty. 142 is then
            // always flagged as specified, even at zero.
            if (!string.IsNullOrEmpty(str))
            {
                deklaracja.PozycjeSzczegolowe.P_141 = str;
                deklaracja.PozycjeSzczegolowe.P_142 = doc.ToDecimal("142");
                deklaracja.PozycjeSzczegolowe.P_142Specified = true;
                str = doc.ToString("143");
                if (!string.IsNullOrEmpty(str))
                    deklaracja.PozycjeSzczegolowe.P_143 = str;
                if (doc.ToBool("144"))
                {
                    deklaracja.PozycjeSzczegolowe.P_144 = 1;
                    deklaracja.PozycjeSzczegolowe.P_144Specified = true;
                }

                str = doc.ToString("145");
                if (!string.IsNullOrEmpty(str))
                    deklaracja.PozycjeSzczegolowe.P_145 = str;
            }
            deklaracja.PozycjeSzczegolowe.P_146 = doc.ToString("146");
            var n = doc.ToByte("147");
            if (n > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_147 = n;
                deklaracja.PozycjeSzczegolowe.P_147Specified = true;
            }
            n = doc.ToByte("148");
            // Position 148 is stored as text, so a byte 7 becomes "7".
            if (n > 0)
                deklaracja.PozycjeSzczegolowe.P_148 = n.ToString();
            n = doc.ToByte("149");
            if (n > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_149 = n;
                deklaracja.PozycjeSzczegolowe.P_149Specified = true;
            }
            n = doc.ToByte("150");
            if (n > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_150 = n;
                deklaracja.PozycjeSzczegolowe.P_150Specified = true;
            }
            n = doc.ToByte("153");
            // Any positive value in 153 is normalised to 1.
            if (n > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_153 = 1;
                deklaracja.PozycjeSzczegolowe.P_153Specified = true;
            }

            deklaracja.Pouczenia = 1;

            if (!sign)
                deklaracja.DaneAutoryzujace = GetDaneAutoryzujace(doc, kwota);

            // With a single document there are no attachments, so Zalaczniki stays null and is
            // omitted from the XML.
            if (docCount > 1)
            {
                deklaracja.Zalaczniki = new DeklaracjaZalaczniki();

                var docs = doc.GetChildDocuments(Pit.Types.DocType.PIT_ZG);
                var list = new List<Zalacznik_PIT_ZG>();
                foreach (var d in docs)
                {
                    var obj = Pit_ZG_Adapter.GetZalacznik_PIT_ZG(d);
                    list.Add(obj);
                }
                // The arrays are assigned only when non-empty, which keeps empty attachment
                // elements out of the output.
                if (list.Count > 0)
                    deklaracja.Zalaczniki.Zalacznik_PIT_ZG = list.ToArray();

                docs = doc.GetChildDocuments(Pit.Types.DocType.PIT_B);
                var faceBList = new List<Zalacznik_PIT_B>();
                foreach (var d in docs)
                {
                    var faceB = Pit_B_Adapter.GetZalacznik_PIT_B(d);
                    faceBList.Add(faceB);
                }
                if (faceBList.Count > 0)
                    deklaracja.Zalaczniki.Zalacznik_PIT_B = faceBList.ToArray();


                // As with PIT_BR and PIT_DS below, only the first child of this type is mapped,
                // and only when at least one exists.
                docs = doc.GetChildDocuments(Pit.Types.DocType.PIT_Z);
                foreach (var d in docs)
                {
                    var pitZ = Pit_Z_Adapter.GetZalacznik_PIT_Z(docs[0]);
                    deklaracja.Zalaczniki.Zalacznik_PIT_Z = pitZ;
                }

                docs = doc.GetChildDocuments(Pit.Types.DocType.PIT_BR);
                if (docs.Count > 0)
                {
                    var pitBR = Pit_BR_Adapter.GetZalacznik_PIT_BR(docs[0]);
                    deklaracja.Zalaczniki.Zalacznik_PIT_BR = pitBR;
                }

                docs = doc.GetChildDocuments(Pit.Types.DocType.PIT_DS);
                if (docs.Count > 0)
                {
                    var pitBR = Pit_DS_Adapter.GetZalacznik_PIT_DS(docs[0]);
                    deklaracja.Zalaczniki.Zalacznik_PIT_DS = pitBR;
                }
            }

            // The finished tree is passed to GetBuffer together with its root type, and that
            // buffer is the method's result.
            return GetBuffer(deklaracja, typeof(Deklaracja));
        }

        /// <summary>
        /// Does a linear scan over every TKodUS value, comparing ConvertToString of each with
        /// doc.USKod, and returns the first exact match. The result is null if nothing matches,
        /// including when USKod is null.
        /// </summary>
        public static TKodUS? GetUsCode(Document doc)
        {
            var sUSCode = doc.USKod;
            foreach (TKodUS us in Enum.GetValues(typeof(TKodUS)))
            {
                if (ConvertToString(us) == sUSCode)
                    return us;
            }
            return null;
        }

        public static TIdentyfikatorOsobyFizycznej2 GetIdentyfikatorOsobyFizycznej2(string rola, Document doc)
        {
            // Tag names are built from the role prefix, so "Podatnik" reads "Podatnik.Nip",
            // "Podatnik.Imie" and so on. Hyphens are stripped from the NIP, so "123-456-78-90"
            // becomes "1234567890".
            return new TIdentyfikatorOsobyFizycznej2()
            {
                NIP = doc.ToStringTag(rola + ".Nip").Replace("-", ""), // "Podatnik.Nip"
                ImiePierwsze = doc.ToStringTag(rola + ".Imie"),
                Nazwisko = doc.ToStringTag(rola + ".Nazwisko"),
                DataUrodzenia = doc.ToDateTimeTag(rola + ".DataUrodzenia")
            };
        }
    }
}
