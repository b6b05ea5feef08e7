/*
 * Turns a filled-in PIT-28 form Document into serialized declaration bytes. SerializeDocument
 * builds a Deklaracja in a fixed order. First comes the header with form variant, filing purpose
 * and tax office. Next are the taxpayer identity and home address, built by the static helpers
 * below, and then the detailed positions and optional authorization data. When more than one
 * document is counted, it adds attachments produced by the PIT-D, PIT-2K, PIT-O, PIT28A and PIT28B
 * adapters from the child documents. GetUsCode and GetKodKraju map stored codes onto schema enums
 * by scanning every enum member.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Pit.Types;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT28
{
    public class Pit_28_Adapter : AdapterCore
    {
        /// <summary>
        /// docCount decides whether attachments are added (only above 1). kwota is handed only to
        /// GetDaneAutoryzujace, and sign set to true leaves DaneAutoryzujace out. The method throws
        /// before reading any position when the document's tax office code matches no TKodUS
        /// member.
        /// </summary>
        public override byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign)
        {
            Deklaracja deklaracja = new Deklaracja
            {
                Naglowek = new TNaglowek()
            };
            deklaracja.Naglowek.WariantFormularza = 21;
            deklaracja.Naglowek.KodFormularza = new TNaglowekKodFormularza();
            // CelZlozenia starts at 1 and becomes 2 when IsKorekta reports a correction.
            deklaracja.Naglowek.CelZlozenia = new TNaglowekCelZlozenia
            {
                Value = 1
            };
            if (doc.IsKorekta())
            {
                deklaracja.Naglowek.CelZlozenia.Value = 2;
            }
            // A null result means doc.USKod matched no TKodUS member. The exception stops
            // serialization here, so no partial declaration is produced, and its message asks the
            // user to pick the tax office again.
            TKodUS? kodUs = GetUsCode(doc, "5");
            if (kodUs.HasValue)
            {
                deklaracja.Naglowek.KodUrzedu = kodUs.Value;
            }
            else
            {
                throw new Exception("Błąd pobierania urzędu skarbowego.\nWybierz jeszcze raz urząd skarbowy i spróbuj ponownie.");
            }
            // Rok is the text of position 4, written as an XML gYear according to the attribute on
            // TNaglowek.Rok.
            deklaracja.Naglowek.Rok = doc.ToString("4");
            deklaracja.Podmiot1 = new DeklaracjaPodmiot1
            {
                OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Podatnik", doc),
                AdresZamieszkania = GetOsobaFizyczna1AdresZamieszkania("Podatnik", doc)
            };
            deklaracja.PozycjeSzczegolowe = new PozycjeSzczegolowe();
            // Positions 20 to 119 inclusive, 100 calls in all, are passed one by one to the shared
            // SetFieldValue helper with PozycjeSzczegolowe as the target.
            for (int i = 20; i <= 119; i++)
            {
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, i, true);
            }
            // The share is fixed at 100. The Specified flag must be set, or the XML serializer
            // leaves the value out.
            deklaracja.PozycjeSzczegolowe.P_UDZ = 100.0m;
            deklaracja.PozycjeSzczegolowe.P_UDZSpecified = true;
            // P_121 is filled only together with a non-empty P_120, so an empty 120 leaves both
            // unset.
            string text = doc.ToString("120");
            if (!string.IsNullOrEmpty(text))
            {
                deklaracja.PozycjeSzczegolowe.P_120 = text;
                deklaracja.PozycjeSzczegolowe.P_121 = doc.ToString("121");
            }
            // The boxes 122.1 to 122.3 are tested in order and the first ticked one decides:
            // ticking 122.1 and 122.3 gives 1. With none ticked, P_122 keeps its default.
            if (doc.ToBool("122.1"))
            {
                deklaracja.PozycjeSzczegolowe.P_122 = 1;
            }
            else if (doc.ToBool("122.2"))
            {
                deklaracja.PozycjeSzczegolowe.P_122 = 2;
            }
            else if (doc.ToBool("122.3"))
            {
                deklaracja.PozycjeSzczegolowe.P_122 = 3;
            }
            SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, 123, true);
            decimal kwota124 = doc.ToDecimal("124");
            decimal kwota125 = doc.ToDecimal("125");
            // When 122.1 is ticked, no Item is written at all. Otherwise a positive 125 wins over
            // 124: with 124 = 500 and 125 = 0 the element is P_124, and with 125 = 80 it is P_125
            // "80". InvariantCulture keeps a dot as the decimal separator whatever the machine
            // culture is.
            if (!doc.ToBool("122.1"))
            {
                if (kwota125 > 0m)
                {
                    deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType1.P_125;
                    deklaracja.PozycjeSzczegolowe.Item = kwota125.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType1.P_124;
                    deklaracja.PozycjeSzczegolowe.Item = kwota124.ToString(CultureInfo.InvariantCulture);
                }
            }
            // Positions 126 to 138 go through SetFieldValue like the 20 to 119 block.
            for (int j = 126; j <= 138; j++)
            {
                SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, j, true);
            }
            // Positions 140 to 143 are considered only when 139 has text. P_140 is then always
            // written, even as zero, while 141 and 143 need text and 142 needs a ticked box.
            text = doc.ToString("139");
            if (!string.IsNullOrEmpty(text))
            {
                deklaracja.PozycjeSzczegolowe.P_139 = text;
                deklaracja.PozycjeSzczegolowe.P_140 = doc.ToDecimal("140");
                deklaracja.PozycjeSzczegolowe.P_140Specified = true;
                text = doc.ToString("141");
                if (!string.IsNullOrEmpty(text))
                {
                    deklaracja.PozycjeSzczegolowe.P_141 = text;
                }
                if (doc.ToBool("142"))
                {
                    deklaracja.PozycjeSzczegolowe.P_142 = 1;
                    deklaracja.PozycjeSzczegolowe.P_142Specified = true;
                }
                text = doc.ToString("143");
                if (!string.IsNullOrEmpty(text))
                {
                    deklaracja.PozycjeSzczegolowe.P_143 = text;
                }
            }
            // Field 144 is read raw and converted with Convert.ToSByte, which throws on text that
            // is not a number or does not fit in -128..127. Any positive value is written as 1, so
            // 3 becomes 1, and zero or a negative value leaves P_144 out.
            sbyte b = Convert.ToSByte(doc.GetField("144").Value);
            if (b > 0)
            {
                b = 1;
                deklaracja.PozycjeSzczegolowe.P_144 = b;
                deklaracja.PozycjeSzczegolowe.P_144Specified = true;
            }
            // itemsElementName and items are parallel lists, and each pair of Adds at one index
            // names a choice element and its value. Their order here (145, 146, 149, 150, 151) is
            // the element order in the output. 149 and 150 can add several entries when several
            // boxes are ticked: 149.1 and 149.2 both ticked give two P_149 entries, 1 and 2.
            List<ItemsChoiceType> itemsElementName = new List<ItemsChoiceType>();
            List<object> items = new List<object>();
            b = doc.ToByte("145");
            if (b > 0)
            {
                itemsElementName.Add(ItemsChoiceType.P_145);
                items.Add(b);
            }
            b = doc.ToByte("146");
            if (b > 0)
            {
                itemsElementName.Add(ItemsChoiceType.P_146);
                items.Add(b);
            }
            if (doc.ToBool("149.1"))
            {
                itemsElementName.Add(ItemsChoiceType.P_149);
                items.Add((sbyte)1);
            }
            if (doc.ToBool("149.2"))
            {
                itemsElementName.Add(ItemsChoiceType.P_149);
                items.Add((sbyte)2);
            }
            if (doc.ToBool("150.1"))
            {
                itemsElementName.Add(ItemsChoiceType.P_150);
                items.Add((sbyte)1);
            }
            if (doc.ToBool("150.2"))
            {
                itemsElementName.Add(ItemsChoiceType.P_150);
                items.Add((sbyte)2);
            }
            if (doc.ToBool("150.3"))
            {
                itemsElementName.Add(ItemsChoiceType.P_150);
                items.Add((sbyte)3);
            }
            text = doc.ToString("151");
            if (!string.IsNullOrEmpty(text))
            {
                itemsElementName.Add(ItemsChoiceType.P_151);
                items.Add(text);
            }
            // The choice arrays are assigned only when something was added, so an empty itemsElementName
            // produces no elements rather than empty arrays.
            if (items.Count > 0)
            {
                deklaracja.PozycjeSzczegolowe.ItemsElementName = itemsElementName.ToArray();
                deklaracja.PozycjeSzczegolowe.Items = items.ToArray();
            }
            // 147 and 148 sit outside the choice lists. P_148 is stored as text, so a value of 5
            // becomes "5".
            b = doc.ToByte("147");
            if (b > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_147 = b;
                deklaracja.PozycjeSzczegolowe.P_147Specified = true;
            }
            b = doc.ToByte("148");
            if (b > 0)
            {
                deklaracja.PozycjeSzczegolowe.P_148 = b.ToString();
            }
            if (doc.ToBool("153"))
            {
                deklaracja.PozycjeSzczegolowe.P_153 = 1;
                deklaracja.PozycjeSzczegolowe.P_153Specified = true;
            }
            deklaracja.Pouczenia = 1;
            // Authorization data is added only when sign is false, and kwota reaches the output
            // only through this call.
            if (!sign)
            {
                deklaracja.DaneAutoryzujace = GetDaneAutoryzujace(doc, kwota);
            }
            // PIT-D, PIT-2K and PIT28A use only the first child of their type and ignore the rest.
            // Every PIT28B child becomes its own array entry, and a type with no children leaves
            // its attachment unset.
            if (docCount > 1)
            {
                deklaracja.Zalaczniki = new DeklaracjaZalaczniki();
                List<Document> childDocuments = doc.GetChildDocuments(DocType.PIT_D);
                if (childDocuments.Count > 0)
                {
                    deklaracja.Zalaczniki.Zalacznik_PIT_D = Pit_D_Adapter.GetZalacznik_PIT_D(childDocuments[0]);
                }
                childDocuments = doc.GetChildDocuments(DocType.PIT_2K);
                if (childDocuments.Count > 0)
                {
                    deklaracja.Zalaczniki.Zalacznik_PIT2K = Pit_2K_Adapter.GetZalacznik_PIT_2K(childDocuments[0]);
                }
                childDocuments = doc.GetChildDocuments(DocType.PIT_O);
                if (childDocuments.Count > 0)
                {
                    // PIT-O receives the whole itemsElementName because its itemsElementName of deductions is collected
                    // from every child document.
                    deklaracja.Zalaczniki.Zalacznik_PIT_O = Pit_O_Adapter.GetZalacznik_PIT_O(childDocuments);
                }
                childDocuments = doc.GetChildDocuments(DocType.PIT28A);
                if (childDocuments.Count > 0)
                {
                    deklaracja.Zalaczniki.Zalacznik_PIT28_A = Pit_28a_Adapter.GetZalacznik_PIT28_A(childDocuments[0]);
                }
                childDocuments = doc.GetChildDocuments(DocType.PIT28B);
                List<Zalacznik_PIT28_B> zalacznikiPIT28_B = new List<Zalacznik_PIT28_B>();
                foreach (Document item in childDocuments)
                {
                    zalacznikiPIT28_B.Add(Pit_28b_Adapter.GetZalacznik_PIT28_B(item));
                }
                if (zalacznikiPIT28_B.Count > 0)
                {
                    deklaracja.Zalaczniki.Zalacznik_PIT28_B = zalacznikiPIT28_B.ToArray();
                }
            }
            // GetBuffer turns the finished object graph into the returned byte array, using
            // Deklaracja as the serialization type.
            return GetBuffer(deklaracja, typeof(Deklaracja));
        }

        /// <summary>
        /// Scans every TKodUS member and returns the first whose ConvertToString text equals
        /// doc.USKod exactly. When nothing matches, including a null code, the result is null.
        /// </summary>
        public static TKodUS? GetUsCode(Document doc, string name)
        {
            string text = doc.USKod;
            foreach (TKodUS tKodUS in Enum.GetValues(typeof(TKodUS)))
            {
                if (ConvertToString(tKodUS) == text)
                {
                    return tKodUS;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the exact string "Malzonek" selects field 2 for the NIP/PESEL check, and any other
        /// rola uses field 1. The cast throws InvalidCastException when the field has another type.
        /// The identifier comes from the tag rola + ".Nip" with dashes removed, so "123-456-78-90"
        /// becomes "1234567890".
        /// </summary>
        public static TIdentyfikatorOsobyFizycznej1 GetIdentyfikatorOsobyFizycznej1(string rola, Document doc)
        {
            bool podatnik = true;
            if (rola.Equals("Malzonek"))
            {
                podatnik = false;
            }
            TIdentyfikatorOsobyFizycznej1 tIdentyfikatorOsobyFizycznej = new TIdentyfikatorOsobyFizycznej1();
            PageNipPeselField pageNipPeselField = null;
            if (podatnik)
            {
                pageNipPeselField = (PageNipPeselField)doc.GetField("1");
            }
            else
            {
                pageNipPeselField = (PageNipPeselField)doc.GetField("2");
            }
            if (pageNipPeselField.IsNip())
            {
                tIdentyfikatorOsobyFizycznej.ItemElementName = ItemChoiceType.NIP;
            }
            else
            {
                tIdentyfikatorOsobyFizycznej.ItemElementName = ItemChoiceType.PESEL;
            }
            tIdentyfikatorOsobyFizycznej.Item = doc.GetTagField(rola + ".Nip").Value.ToString().Replace("-", "");
            tIdentyfikatorOsobyFizycznej.ImiePierwsze = doc.GetTagField(rola + ".Imie").Value.ToString();
            tIdentyfikatorOsobyFizycznej.Nazwisko = doc.GetTagField(rola + ".Nazwisko").Value.ToString();
            tIdentyfikatorOsobyFizycznej.DataUrodzenia = GetDate(doc.ToStringTag(rola + ".DataUrodzenia"));
            return tIdentyfikatorOsobyFizycznej;
        }

        /// <summary>
        /// Only a country code of exactly "PL" produces a TAdresPolski with Gmina, Powiat,
        /// Wojewodztwo and Poczta. Any other code, including an empty one, produces a
        /// TAdresZagraniczny whose KodKraju is read from field "10" whatever rola is. In both
        /// branches NrLokalu and Ulica are set only when non-empty, so a missing value leaves the
        /// property null.
        /// </summary>
        public static TOsobaFizyczna1AdresZamieszkania GetOsobaFizyczna1AdresZamieszkania(string rola, Document doc)
        {
            TOsobaFizyczna1AdresZamieszkania tOsobaFizyczna1AdresZamieszkania = new TOsobaFizyczna1AdresZamieszkania();
            string text = ((PageCountryField)doc.GetTagField(rola + ".Country")).GetCodeNumber();
            string value;
            if (!string.IsNullOrEmpty(text) && text == "PL")
            {
                TAdresPolski tAdresPolski = new TAdresPolski
                {
                    Miejscowosc = doc.ToStringTag(rola + ".City"),
                    Gmina = doc.ToStringTag(rola + ".Gmina"),
                    KodPocztowy = doc.ToStringTag(rola + ".PostCode"),
                    NrDomu = doc.ToStringTag(rola + ".NrDomu"),
                    Poczta = doc.ToStringTag(rola + ".Poczta"),
                    Powiat = doc.ToStringTag(rola + ".Powiat"),
                    Wojewodztwo = doc.ToStringTag(rola + ".Wojewodztwo")
                };
                value = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    tAdresPolski.NrLokalu = value;
                }
                value = doc.GetTagField(rola + ".Street").Value.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    tAdresPolski.Ulica = value;
                }
                tOsobaFizyczna1AdresZamieszkania.Item = tAdresPolski;
            }
            else
            {
                TAdresZagraniczny tAdresZagraniczny = new TAdresZagraniczny
                {
                    Miejscowosc = doc.ToStringTag(rola + ".City"),
                    KodPocztowy = doc.ToStringTag(rola + ".PostCode"),
                    NrDomu = doc.ToStringTag(rola + ".NrDomu"),
                    KodKraju = GetKodKraju(doc, "10")
                };
                value = doc.ToStringTag(rola + ".NrLokalu");
                if (!string.IsNullOrEmpty(value))
                {
                    tAdresZagraniczny.NrLokalu = value;
                }
                value = doc.ToStringTag(rola + ".Street");
                if (!string.IsNullOrEmpty(value))
                {
                    tAdresZagraniczny.Ulica = value;
                }
                tOsobaFizyczna1AdresZamieszkania.Item = tAdresZagraniczny;
            }
            return tOsobaFizyczna1AdresZamieszkania;
        }

        /// <summary>
        /// Returns the TKodKraju member whose enum name equals the code from field name. An absent
        /// field, or a code matching no member name, falls back to PL.
        /// </summary>
        private static TKodKraju GetKodKraju(Document doc, string name)
        {
            string kod = "";
            PageCountryField pageCountryField = (PageCountryField)doc.GetField(name);
            if (pageCountryField != null)
            {
                kod = pageCountryField.GetCodeNumber();
            }
            foreach (TKodKraju kodKraju in Enum.GetValues(typeof(TKodKraju)))
            {
                if (kodKraju.ToString() == kod)
                {
                    return kodKraju;
                }
            }
            return TKodKraju.PL;
        }
    }
}
