/*
 * Maps the PIT-36 declaration onto XML: the root with its header, persons, rows, two plain decimal
 * elements, authorisation data and attachments, plus the PIT/DS and PIT/O attachment types and the
 * choice enums the serializer uses to pick element names. WZOR, the root's constant, is the
 * namespace of the root and of its header and person types. Each attachment and each
 * DeklaracjaZalaczniki entry names its own namespace, and the authorisation data sits in
 * AdapterCore.PODPIS. Preset attribute values supply the fixed form codes, so callers set only the
 * variable parts. Optional elements are switched by Specified flags or null references, and
 * alternative element names by choice enums set next to their values.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT36
{
    /// <summary>
    /// The PIT-36 declaration (variant 26) as the e-Deklaracje XML.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    [XmlRoot(Namespace = Deklaracja.WZOR, IsNullable = false)]
    public class Deklaracja
    {
        /// <summary>
        /// Being const, WZOR can appear in attribute arguments; the root, header, code, person and
        /// several enum types all use it, so they move together when it changes.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/wzor/2018/12/12/6398/";

        public TNaglowek Naglowek { get; set; }
        public DeklaracjaPodmiot1 Podmiot1 { get; set; }
        public DeklaracjaPodmiot2 Podmiot2 { get; set; }
        public PozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
        /// <summary>
        /// Pouczenia and Oswiadczenie are plain decimals with no Specified flag, so both elements
        /// are always written, as 0 when not set.
        /// </summary>
        public decimal Pouczenia { get; set; }
        public decimal Oswiadczenie { get; set; }
        public DeklaracjaZalaczniki Zalaczniki { get; set; }
        /// <summary>
        /// Only this element is placed in AdapterCore.PODPIS; the rest of the root stays in WZOR.
        /// </summary>
        [XmlElement(Namespace = AdapterCore.PODPIS)]
        public DaneAutoryzujace DaneAutoryzujace { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public class TNaglowek
    {
        public TNaglowekKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
        public TNaglowekCelZlozenia CelZlozenia { get; set; }
        /// <summary>
        /// Typed gYear in the schema but held as a string, so the caller supplies the year text
        /// itself.
        /// </summary>
        [XmlElement(DataType = "gYear")]
        public string Rok { get; set; }
        public TKodUS KodUrzedu { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekKodFormularza
    {
        /// <summary>
        /// With all four attributes preset, new TNaglowekKodFormularza() already carries the PIT-36
        /// code and only Value is left to set.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT-36 (26)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute(DataType = "token")]
        public string rodzajZobowiazania { get; set; } = "Z";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        /// <summary>
        /// Value is written as element text through XmlEnum; its single member is 0, so even an
        /// unset Value writes the PIT-36 text.
        /// </summary>
        [XmlText]
        public TKodFormularza Value { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public enum TKodFormularza
    {
        [XmlEnum("PIT-36")] PIT36,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekCelZlozenia
    {
        /// <summary>
        /// poz goes out as an attribute with its preset. The sbyte Value goes out as the element
        /// text, and having no Specified flag it is always written.
        /// </summary>
        [XmlAttribute(DataType = "positiveInteger")]
        public string poz { get; set; } = "P_10";
        [XmlText]
        public sbyte Value { get; set; }
    }

    /// <summary>
    /// Unlike the attachment persons, which inherit the identity type, the declaration's persons
    /// hold it in a child element OsobaFizyczna beside an address element.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot1
    {
        public TIdentyfikatorOsobyFizycznej1 OsobaFizyczna { get; set; }
        public TOsobaFizyczna1AdresZamieszkania AdresZamieszkania { get; set; }
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot2
    {
        public TIdentyfikatorOsobyFizycznej1 OsobaFizyczna { get; set; }
        /// <summary>
        /// The spouse's address uses the derived address type, which adds no members, so its
        /// content matches the taxpayer's but is typed in AdapterCore.ETD.
        /// </summary>
        public TOsobaFizyczna1AdresZamieszkania1 AdresZamieszkania { get; set; }
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    /// <summary>
    /// The address of the spouse.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TOsobaFizyczna1AdresZamieszkania1 : TOsobaFizyczna1AdresZamieszkania
    {
    }

    /// <summary>
    /// IncludeInSchema = false keeps these enums out of generated schemas. They only serve
    /// XmlChoiceIdentifier, which writes the selected member's name as the element name, so member
    /// names must equal the element names.
    /// </summary>
    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        P_217,
        P_218,
    }

    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum Item1ChoiceType
    {
        P_338,
        P_340,
    }

    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        P_425,
        P_426,
        P_433,
        P_434,
        P_435,
    }

    /// <summary>
    /// This enum sits in the PIT/DS namespace because it picks P_27 or P_28 for
    /// PozycjeSzczegolowe1.Item below. PIT-36L converts it by member name into its own
    /// ItemChoiceType1, so renaming a member breaks that conversion.
    /// </summary>
    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/", IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        P_27,
        P_28,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaZalaczniki
    {
        /// <summary>
        /// Each array writes one element per item, with no wrapper, in its attachment's namespace.
        /// Null arrays and null single attachments write nothing, so only filled attachments
        /// appear.
        /// </summary>
        [XmlElement("Zalacznik_PIT_B", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITB36/")]
        public Zalacznik_PIT_B[] Zalacznik_PIT_B { get; set; }
        [XmlElement("Zalacznik_PIT_ZG", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZG36/")]
        public Zalacznik_PIT_ZG[] Zalacznik_PIT_ZG { get; set; }
        [XmlElement("Zalacznik_PIT_Z", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
        public Zalacznik_PIT_Z[] Zalacznik_PIT_Z { get; set; }
        [XmlElement("Zalacznik_PIT_M", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITM/")]
        public Zalacznik_PIT_M[] Zalacznik_PIT_M { get; set; }
        [XmlElement("Zalacznik_PIT_BR", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITBR36/")]
        public Zalacznik_PIT_BR[] Zalacznik_PIT_BR { get; set; }
        [XmlElement("Zalacznik_PIT_DS", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
        public Zalacznik_PIT_DS[] Zalacznik_PIT_DS { get; set; }
        /// <summary>
        /// PIT/D, PIT-2K and PIT/O are single objects, so at most one of each is attached.
        /// </summary>
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
        public Zalacznik_PIT_D Zalacznik_PIT_D { get; set; }
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
        public Zalacznik_PIT2K Zalacznik_PIT2K { get; set; }
        [XmlElement(Namespace = TNaglowek_PIT_O.WZOR)]
        public Zalacznik_PIT_O Zalacznik_PIT_O { get; set; }
    }

    /// <summary>
    /// PIT/DS (variant 3): the relief of the special sections of agricultural production.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class Zalacznik_PIT_DS
    {
        public TNaglowek_PIT_DS Naglowek { get; set; }
        /// <summary>
        /// Podmiot1 is the identity type itself, so unlike the other attachments no rola attribute
        /// is written for this person.
        /// </summary>
        public TIdentyfikatorOsobyFizycznej2 Podmiot1 { get; set; }
        public PozycjeSzczegolowe1 PozycjeSzczegolowe { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class PozycjeSzczegolowe1
    {
        [XmlElement("P_B")]
        public PozycjeSzczegoloweP_B[] P_B { get; set; }
        [XmlElement("P_C")]
        public PozycjeSzczegoloweP_C[] P_C { get; set; }
        public decimal P_25 { get; set; }
        public decimal P_26 { get; set; }
        /// <summary>
        /// Item is written under the name held in ItemElementName: with ItemElementName = P_28 and
        /// Item = 12.50, a P_28 element holding 12.50 is written. The enum's default member is
        /// P_27, so leaving the name unset writes P_27.
        /// </summary>
        [XmlElement("P_27", typeof(decimal))]
        [XmlElement("P_28", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
        /// <summary>
        /// No Specified flags, so P_29 and P_30 are always written, 0 by default.
        /// </summary>
        public sbyte P_29 { get; set; }
        public sbyte P_30 { get; set; }
    }

    /// <summary>
    /// The PIT/O attachment (variant 23): the deductions and the child relief.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_O
    {
        public TNaglowek_PIT_O Naglowek { get; set; }
        public Zalacznik_PIT_OPodmiot1 Podmiot1 { get; set; }
        public Zalacznik_PIT_OPodmiot2 Podmiot2 { get; set; }
        public Zalacznik_PIT_OPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPodmiot1 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPodmiot2 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegolowe
    {
        /// <summary>
        /// Nine positions have Specified flags: P_4, P_30, P_31, P_38A, P_38B, P_39, P_40, P_44 and
        /// P_45. Each is written only while its flag is true, and every other decimal is always
        /// written, 0 when unset.
        /// </summary>
        public sbyte P_4 { get; set; }
        [XmlIgnore]
        public bool P_4Specified { get; set; }
        public decimal P_11 { get; set; }
        public decimal P_12 { get; set; }
        public decimal P_13 { get; set; }
        public decimal P_14 { get; set; }
        public decimal P_15 { get; set; }
        public decimal P_16 { get; set; }
        public decimal P_17 { get; set; }
        public decimal P_18 { get; set; }
        public decimal P_19 { get; set; }
        public decimal P_20 { get; set; }
        public decimal P_21 { get; set; }
        public decimal P_22 { get; set; }
        public decimal P_23 { get; set; }
        public decimal P_24 { get; set; }
        public decimal P_25 { get; set; }
        public decimal P_26 { get; set; }
        public decimal P_27 { get; set; }
        public decimal P_28 { get; set; }
        /// <summary>
        /// P_29, P_38 and P_43 are strings and are omitted while null.
        /// </summary>
        public string P_29 { get; set; }
        public decimal P_30 { get; set; }
        [XmlIgnore]
        public bool P_30Specified { get; set; }
        public decimal P_31 { get; set; }
        [XmlIgnore]
        public bool P_31Specified { get; set; }
        public decimal P_32 { get; set; }
        public decimal P_33 { get; set; }
        public decimal P_34 { get; set; }
        public decimal P_35 { get; set; }
        public decimal P_36 { get; set; }
        public decimal P_37 { get; set; }
        public string P_38 { get; set; }
        public decimal P_38A { get; set; }
        [XmlIgnore]
        public bool P_38ASpecified { get; set; }
        public decimal P_38B { get; set; }
        [XmlIgnore]
        public bool P_38BSpecified { get; set; }
        public decimal P_39 { get; set; }
        [XmlIgnore]
        public bool P_39Specified { get; set; }
        public decimal P_40 { get; set; }
        [XmlIgnore]
        public bool P_40Specified { get; set; }
        public decimal P_41 { get; set; }
        public decimal P_42 { get; set; }
        public string P_43 { get; set; }
        public decimal P_44 { get; set; }
        [XmlIgnore]
        public bool P_44Specified { get; set; }
        public decimal P_45 { get; set; }
        [XmlIgnore]
        public bool P_45Specified { get; set; }
        public decimal P_46 { get; set; }
        public decimal P_47 { get; set; }
        /// <summary>
        /// P_D and P_E rows repeat directly inside the rows element, with no wrapper; null arrays
        /// write none.
        /// </summary>
        [XmlElement("P_D")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_D[] P_D { get; set; }
        [XmlElement("P_E")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_E[] P_E { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_D
    {
        public string P_D1 { get; set; }
        public TKodKraju P_D3 { get; set; }
        public decimal P_D4 { get; set; }
        /// <summary>
        /// Only P_D5 is optional within a row; P_D4 is always written, and P_D1 only when non-null.
        /// </summary>
        public decimal P_D5 { get; set; }
        [XmlIgnore]
        public bool P_D5Specified { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_E
    {
        /// <summary>
        /// Each Items entry is written under the name at the same index of ItemsElementName. For
        /// example, Items = { "abc", someDate } with names { P_E1, P_E4 } writes a P_E1 element
        /// holding abc and a P_E4 element holding only the date part. P_E4 entries must be DateTime
        /// and the others strings.
        /// </summary>
        [XmlElement("P_E1", typeof(string))]
        [XmlElement("P_E2", typeof(string))]
        [XmlElement("P_E3", typeof(string))]
        [XmlElement("P_E4", typeof(DateTime), DataType = "date")]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName { get; set; }
        /// <summary>
        /// P_E5 to P_E9 have no Specified flags, so each row always writes all five.
        /// </summary>
        public sbyte P_E5 { get; set; }
        public sbyte P_E6 { get; set; }
        public decimal P_E7 { get; set; }
        public decimal P_E8 { get; set; }
        public sbyte P_E9 { get; set; }
    }

    [XmlType(Namespace = TNaglowek_PIT_O.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType2
    {
        P_E1,
        P_E2,
        P_E3,
        P_E4,
    }
}
