/*
 * Builds filled returns, serializes them through AdapterCore to XML, and checks element values by
 * local name. FillTaxpayer, FilledPit37, Serialize and Value are shared helpers that Xml36Tests
 * also calls for PIT-36, PIT-36S and PIT-36L. Serialize decodes the bytes as UTF-8 and parses
 * them, so each test works on an XElement tree. Value matches only local names, so the tests can
 * ignore schema namespaces.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using eDeklaracje.Schemas;
using Pit.Types;
using Pity.Base;
using Pity.Base.Documents;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class XmlTests
    {
        /// <summary>
        /// Writes the taxpayer block at fields counted from first: surname at first, given name at
        /// first+1, and so on, skipping first+7 and first+9. The default 11 fills fields 11 to 22;
        /// PIT-28 passes 7 and fills 7 to 18. Field 1 always gets the PESEL.
        /// </summary>
        internal static void FillTaxpayer(Document doc, string first = "11")
        {
            int n = int.Parse(first);
            Type(doc, "1", "44051401359");
            Type(doc, n.ToString(), "KOWALSKI");
            Type(doc, (n + 1).ToString(), "JAN");
            Type(doc, (n + 2).ToString(), "1944-05-14");
            Type(doc, (n + 3).ToString(), "POLSKA");
            Type(doc, (n + 4).ToString(), "MAZOWIECKIE");
            Type(doc, (n + 5).ToString(), "WARSZAWA");
            Type(doc, (n + 6).ToString(), "WARSZAWA");
            Type(doc, (n + 8).ToString(), "1");
            Type(doc, (n + 10).ToString(), "WARSZAWA");
            Type(doc, (n + 11).ToString(), "00-950");
        }

        /// <summary>
        /// Builds a PIT-37 with office code 1434 in field 9, 60000 in field 35, and a PIT-O with
        /// 1000 in field 17. The serializer must carry that 1000 to P_99 of the return and to P_32
        /// of the attachment.
        /// </summary>
        internal static Documents FilledPit37()
        {
            Documents set = NewSet(DocType.PIT_37);
            Document pit = set.MainDocument;
            Tick(pit, "6.1");
            Tick(pit, "10.1");
            Type(pit, "9", "1434");
            FillTaxpayer(pit);
            Type(pit, "35", "60000");
            Type(pit, "36", "1335");
            Type(pit, "39", "5000");
            Document o = set.AddDocument(DocType.PIT_O);
            Type(o, "1", "44051401359");
            Type(o, "17", "1000");
            Type(o, "D1.1", "FUNDACJA");
            Type(o, "D1.4", "100");
            return set;
        }

        internal static XElement Serialize(Documents set, bool sign = false, decimal kwota = 0M)
        {
            AdapterCore adapter = AdapterCore.Construct(set.MainDocument);
            // The adapter built for the main document serializes starting from the first item. It
            // receives the item count, the amount for the authorisation data and whether the file
            // is signed.
            byte[] xml = adapter.SerializeDocument(set.DocItems[0], set.DocItems.Count, kwota, sign);
            return XElement.Parse(Encoding.UTF8.GetString(xml));
        }

        internal static string Value(XElement root, string name)
        {
            // First throws InvalidOperationException when no element matches, so a missing name
            // fails the test.
            return root.Descendants().First(e => e.Name.LocalName == name).Value;
        }

        [Fact]
        public void Pit37WithPitOSerializesItsValues()
        {
            XElement xml = Serialize(FilledPit37(), false, 54321.10M);

            Assert.Equal("Deklaracja", xml.Name.LocalName);
            XElement kod = xml.Descendants().First(e => e.Name.LocalName == "KodFormularza");
            Assert.Equal("PIT-37", kod.Value);
            Assert.Equal("PIT-37 (25)", (string)kod.Attribute("kodSystemowy"));
            Assert.Equal("25", Value(xml, "WariantFormularza"));
            Assert.Equal("1", Value(xml, "CelZlozenia"));
            Assert.Equal("1434", Value(xml, "KodUrzedu"));
            Assert.Equal("2018", Value(xml, "Rok"));
            Assert.Equal("44051401359", Value(xml, "PESEL"));
            Assert.Equal("JAN", Value(xml, "ImiePierwsze"));
            Assert.Equal("KOWALSKI", Value(xml, "Nazwisko"));
            Assert.Equal("00-950", Value(xml, "KodPocztowy"));
            // The tick 6.1 serializes as P_6 = 1. Amounts print with two decimals, while P_104 and
            // P_114 are expected as whole numbers.
            Assert.Equal("1", Value(xml, "P_6"));
            Assert.Equal("60000.00", Value(xml, "P_35"));
            Assert.Equal("57665", Value(xml, "P_104"));
            Assert.Equal("1000.00", Value(xml, "P_99"));
            Assert.Equal("4824", Value(xml, "P_114"));
            XElement pitO = xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT_O");
            Assert.Equal("1000.00", Value(pitO, "P_32"));
            Assert.Equal("FUNDACJA", Value(pitO, "P_D1"));
            // The amount passed to Serialize must appear as Kwota under DaneAutoryzujace.
            Assert.Equal("54321.10", Value(xml.Descendants().Single(e => e.Name.LocalName == "DaneAutoryzujace"), "Kwota"));
        }

        [Fact]
        public void SignedDeclarationHasNoAuthorisationData()
        {
            XElement xml = Serialize(FilledPit37(), true);
            Assert.DoesNotContain(xml.Descendants(), e => e.Name.LocalName == "DaneAutoryzujace");
        }

        [Fact]
        public void DeclarationWithoutTaxOfficeIsRefused()
        {
            Documents set = NewSet(DocType.PIT_37);
            // Assert.Throws requires the exact type Exception, not a subclass. A fresh set has no
            // office code, so serialization must fail with this message.
            var e = Assert.Throws<Exception>(() => Serialize(set));
            Assert.StartsWith("Błąd pobierania urzędu skarbowego.", e.Message);
        }

        [Fact]
        public void Pit28SerializesItsValuesAndOppChoices()
        {
            Documents set = NewSet(DocType.PIT28);
            Document pit = set.MainDocument;
            Type(pit, "5", "3021");
            Tick(pit, "6.1");
            FillTaxpayer(pit, "7");
            Type(pit, "111", "5000");
            Tick(pit, "149.2");
            Tick(pit, "150.3");
            set.AddDocument(DocType.PIT_2K);
            XElement xml = Serialize(set);

            XElement kod = xml.Descendants().First(e => e.Name.LocalName == "KodFormularza");
            Assert.Equal("PIT-28", kod.Value);
            Assert.Equal("PIT-28 (21)", (string)kod.Attribute("kodSystemowy"));
            Assert.Equal("3021", Value(xml, "KodUrzedu"));
            Assert.Equal("5000.00", Value(xml, "P_111"));
            Assert.Equal("5000", Value(xml, "P_124"));
            // A tick written as field.option serializes its option: 149.2 gives P_149 = 2, and
            // 150.3 gives P_150 = 3.
            Assert.Equal("2", Value(xml, "P_149"));
            Assert.Equal("3", Value(xml, "P_150"));
            // No fields were typed in the PIT-2K, yet P_9 of its attachment is expected to be 1.
            Assert.Equal("1", Value(xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT2K"), "P_9"));
        }

        [Fact]
        public void TaxOfficeCodesAreTheShippedOnes()
        {
            // Assert.Equal on sequences checks both count and order. The dictionary must therefore
            // list the same codes as the TKodUS values, in the order Enum.GetValues returns them.
            Assert.Equal(Slowniki.Dane.UrzedySkarbowe.Select(u => u.Kod),
                Enum.GetValues(typeof(TKodUS)).Cast<TKodUS>().Select(k => AdapterCore.ConvertToString(k)));
        }
    }
}

namespace Tests
{
    public class Xml36Tests
    {
        /// <summary>
        /// Builds a PIT-36 set with a PIT-B and a PIT-O, passing wSpadku to NewSet; true yields the
        /// PIT-36S form.
        /// </summary>
        static Documents Pit36(bool wSpadku)
        {
            Documents set = NewSet(DocType.PIT_36, wSpadku);
            Document pit = set.MainDocument;
            Tick(pit, "6.1");
            Tick(pit, "10.1");
            Type(pit, "9", "1206");
            XmlTests.FillTaxpayer(pit);
            // Field 23 lies past the block FillTaxpayer writes and is the only field holding
            // KRAKÓW, which the test expects as Poczta.
            Type(pit, "23", "KRAKÓW");
            Type(pit, "43", "100000");
            Type(pit, "44", "30000");
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "7", "HANDEL");
            Type(b, "8", "141234562");
            Type(b, "9", "WARSZAWA");
            Type(b, "10", "20000");
            Type(b, "11", "5000");
            Document o = set.AddDocument(DocType.PIT_O);
            Type(o, "1", "44051401359");
            Type(o, "34", "300");
            return set;
        }

        [Fact]
        public void Pit36WithPitBAndPitOSerializesItsValues()
        {
            XElement xml = XmlTests.Serialize(Pit36(false));

            XElement kod = xml.Descendants().First(e => e.Name.LocalName == "KodFormularza");
            Assert.Equal("PIT-36", kod.Value);
            Assert.Equal("PIT-36 (26)", (string)kod.Attribute("kodSystemowy"));
            Assert.Equal("1206", XmlTests.Value(xml, "KodUrzedu"));
            Assert.Equal("KOWALSKI", XmlTests.Value(xml, "Nazwisko"));
            Assert.Equal("KRAKÓW", XmlTests.Value(xml, "Poczta"));
            Assert.Equal("100000.00", XmlTests.Value(xml, "P_43"));
            // P_61 of 15000.00 equals field 10 minus field 11 of the PIT-B: 20000 − 5000.
            Assert.Equal("15000.00", XmlTests.Value(xml, "P_61"));
            Assert.Equal("300.00", XmlTests.Value(xml, "P_211"));
            XElement pitB = xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT_B");
            Assert.Equal("HANDEL", XmlTests.Value(pitB, "P_7"));
            Assert.Equal("20000.00", XmlTests.Value(pitB, "P_52"));
            XElement pitO = xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT_O");
            Assert.Equal("300.00", XmlTests.Value(pitO, "P_46"));
        }

        [Fact]
        public void Pit36SIsTheEnterpriseInSuccessionDeclaration()
        {
            XElement xml = XmlTests.Serialize(Pit36(true));

            Assert.Equal("PIT-36S", xml.Descendants().First(e => e.Name.LocalName == "KodFormularza").Value);
            Assert.Equal("100000.00", XmlTests.Value(xml, "P_43"));
            // Assert.Single with a filter requires exactly one PIT-B attachment.
            Assert.Single(xml.Descendants(), e => e.Name.LocalName == "Zalacznik_PIT_B");
        }

        [Fact]
        public void Pit36LWithPitBSerializesItsValues()
        {
            Documents set = NewSet(DocType.PIT_36L);
            Document pit = set.MainDocument;
            // PIT-36L takes the NIP in field 1, the office code in field 5 and the names from
            // field 7 on, filled without FillTaxpayer.
            Type(pit, "1", "5260250274");
            Type(pit, "5", "2206");
            Tick(pit, "6.1");
            Type(pit, "7", "NOWAK");
            Type(pit, "8", "ANNA");
            Type(pit, "9", "1980-01-31");
            Document b = set.AddDocument(DocType.PIT_B);
            Type(b, "10", "100000");
            Type(b, "11", "40000");
            XElement xml = XmlTests.Serialize(set);

            Assert.Equal("PIT-36L", xml.Descendants().First(e => e.Name.LocalName == "KodFormularza").Value);
            Assert.Equal("2206", XmlTests.Value(xml, "KodUrzedu"));
            Assert.Equal("5260250274", XmlTests.Value(xml, "NIP"));
            Assert.Equal("NOWAK", XmlTests.Value(xml, "Nazwisko"));
            Assert.Equal("100000.00", XmlTests.Value(xml, "P_13"));
            // P_31 and the PIT-B's P_54 are both 60000.00, which equals 100000 − 40000 from fields
            // 10 and 11.
            Assert.Equal("60000.00", XmlTests.Value(xml, "P_31"));
            XElement pitB = xml.Descendants().Single(e => e.Name.LocalName == "Zalacznik_PIT_B");
            Assert.Equal("60000.00", XmlTests.Value(pitB, "P_54"));
        }
    }
}
