/*
 * Maps the PIT-37 declaration onto XmlSerializer, so that a tree of these objects serializes to
 * the e-Deklaracje XML of the form and can be read back. Deklaracja is the root. It holds the
 * header, the taxpayer and spouse parts, the detailed positions, the attachments and the
 * authorisation data, each built from the types below or from shared types of the schemas
 * namespace. XmlSerializer writes elements in the order the properties are declared, so that order
 * carries the schema's sequence and must not be shuffled. Optional value-type positions are paired
 * with a P_nSpecified flag, and choice elements pair an Item or Items member with an enum that
 * names the element written.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT37
{
    /// <summary>
    /// The PIT-37 declaration (variant 25) as the e-Deklaracje XML.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    [XmlRoot(Namespace = Deklaracja.WZOR, IsNullable = false)]
    public class Deklaracja
    {
        /// <summary>
        /// Namespace of this form's schema; every form type here is placed in it through XmlType
        /// and XmlRoot, so changing it moves the whole declaration.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/wzor/2018/12/12/6399/";

        public TNaglowek Naglowek { get; set; }
        public DeklaracjaPodmiot1 Podmiot1 { get; set; }
        /// <summary>
        /// Reference parts such as Podmiot2 or Zalaczniki that are left null produce no element at
        /// all.
        /// </summary>
        public DeklaracjaPodmiot2 Podmiot2 { get; set; }
        public PozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
        /// <summary>
        /// Pouczenia and Oswiadczenie are decimals with no Specified flag, so both are always
        /// written, as 0 when never set.
        /// </summary>
        public decimal Pouczenia { get; set; }
        public decimal Oswiadczenie { get; set; }
        public DeklaracjaZalaczniki Zalaczniki { get; set; }
        /// <summary>
        /// Written in the signature namespace rather than WZOR; AdapterCore.GetDaneAutoryzujace
        /// builds this value, and when it is null the element is omitted.
        /// </summary>
        [XmlElement(Namespace = AdapterCore.PODPIS)]
        public DaneAutoryzujace DaneAutoryzujace { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public class TNaglowek
    {
        public TNaglowekKodFormularza KodFormularza { get; set; }
        /// <summary>
        /// WariantFormularza is an sbyte with no flag, so it is always written, 0 when never set.
        /// </summary>
        public sbyte WariantFormularza { get; set; }
        public TNaglowekCelZlozenia CelZlozenia { get; set; }
        /// <summary>
        /// Rok is a string typed as gYear, and it is written as it stands, so it has to hold a bare
        /// year in that form.
        /// </summary>
        [XmlElement(DataType = "gYear")]
        public string Rok { get; set; }
        /// <summary>
        /// KodUrzedu is written as the XmlEnum code of the chosen TKodUS member; an unset value
        /// holds the first member and writes its code.
        /// </summary>
        public TKodUS KodUrzedu { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekKodFormularza
    {
        /// <summary>
        /// The attributes start with the form's fixed values, so a new instance already carries
        /// them. Value has a single member, which is also its default, so the element text is
        /// always PIT-37.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT-37 (25)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute(DataType = "token")]
        public string rodzajZobowiazania { get; set; } = "Z";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public TKodFormularza Value { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public enum TKodFormularza
    {
        [XmlEnum("PIT-37")] PIT37,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekCelZlozenia
    {
        [XmlAttribute(DataType = "positiveInteger")]
        public string poz { get; set; } = "P_10";
        /// <summary>
        /// Value becomes the text of CelZlozenia; with no flag it is always written, 0 when unset.
        /// </summary>
        [XmlText]
        public sbyte Value { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot1
    {
        public TIdentyfikatorOsobyFizycznej1 OsobaFizyczna { get; set; }
        public TOsobaFizyczna3AdresZamieszkania AdresZamieszkania { get; set; }
        /// <summary>
        /// rola starts with this part's fixed role, so callers need not set it; DeklaracjaPodmiot2
        /// does the same with its own role.
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot2
    {
        public TIdentyfikatorOsobyFizycznej1 OsobaFizyczna { get; set; }
        public TOsobaFizyczna1AdresZamieszkania AdresZamieszkania { get; set; }
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    /// <summary>
    /// The address of the taxpayer, in Poland or abroad.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TOsobaFizyczna3AdresZamieszkania
    {
        /// <summary>
        /// The element name follows the runtime type of Item: a TAdresPolski1 is written as
        /// AdresPol and a TAdresZagraniczny as AdresZagr. Any other type makes serialization fail,
        /// and null writes no address element.
        /// </summary>
        [XmlElement("AdresPol", typeof(TAdresPolski1))]
        [XmlElement("AdresZagr", typeof(TAdresZagraniczny))]
        public object Item { get; set; }
        [XmlAttribute]
        public string rodzajAdresu { get; set; } = "RAD";
    }

    /// <summary>
    /// The address of the spouse.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TOsobaFizyczna1AdresZamieszkania : TOsobaFizyczna3AdresZamieszkania
    {
    }

    /// <summary>
    /// Unlike the shared TAdresPolski, this address has no KodKraju and no Poczta; string members
    /// left null are omitted.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TAdresPolski1
    {
        public string Wojewodztwo { get; set; }
        public string Powiat { get; set; }
        public string Gmina { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string Miejscowosc { get; set; }
        public string KodPocztowy { get; set; }
    }

    /// <summary>
    /// Code in the PIT37 namespace resolves to this TAdresZagraniczny rather than to the shared
    /// one, and this one takes its country from TKodKrajuWydania.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TAdresZagraniczny
    {
        public TKodKrajuWydania KodKraju { get; set; }
        public string KodPocztowy { get; set; }
        public string Miejscowosc { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
    }

    /// <summary>
    /// AdapterCore.SetFieldValue fills members named P_ plus a number by reflection from the
    /// document field of that number, and sets P_nSpecified where one exists. A renamed member is
    /// silently skipped, because a missing property makes SetFieldValue return without a value.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class PozycjeSzczegolowe
    {
        public sbyte P_6 { get; set; }
        /// <summary>
        /// P_7 and P_8 are written only while their Specified flags are true, so setting just the
        /// value leaves them out of the XML.
        /// </summary>
        public sbyte P_7 { get; set; }
        [XmlIgnore]
        public bool P_7Specified { get; set; }
        public sbyte P_8 { get; set; }
        [XmlIgnore]
        public bool P_8Specified { get; set; }
        /// <summary>
        /// The amounts P_35 to P_113 have no Specified flag, so all of them are written, 0 for any
        /// never set.
        /// </summary>
        public decimal P_35 { get; set; }
        public decimal P_36 { get; set; }
        public decimal P_37 { get; set; }
        public decimal P_38 { get; set; }
        public decimal P_39 { get; set; }
        public decimal P_40 { get; set; }
        public decimal P_41 { get; set; }
        public decimal P_42 { get; set; }
        public decimal P_43 { get; set; }
        public decimal P_44 { get; set; }
        public decimal P_45 { get; set; }
        public decimal P_46 { get; set; }
        public decimal P_47 { get; set; }
        public decimal P_48 { get; set; }
        public decimal P_49 { get; set; }
        public decimal P_50 { get; set; }
        public decimal P_51 { get; set; }
        public decimal P_52 { get; set; }
        public decimal P_53 { get; set; }
        public decimal P_54 { get; set; }
        public decimal P_55 { get; set; }
        public decimal P_56 { get; set; }
        public decimal P_57 { get; set; }
        public decimal P_58 { get; set; }
        public decimal P_59 { get; set; }
        public decimal P_60 { get; set; }
        public decimal P_61 { get; set; }
        public decimal P_62 { get; set; }
        public decimal P_63 { get; set; }
        public decimal P_64 { get; set; }
        public decimal P_65 { get; set; }
        public decimal P_66 { get; set; }
        public decimal P_67 { get; set; }
        public decimal P_68 { get; set; }
        public decimal P_69 { get; set; }
        public decimal P_70 { get; set; }
        public decimal P_71 { get; set; }
        public decimal P_72 { get; set; }
        public decimal P_73 { get; set; }
        public decimal P_74 { get; set; }
        public decimal P_75 { get; set; }
        public decimal P_76 { get; set; }
        public decimal P_77 { get; set; }
        public decimal P_78 { get; set; }
        public decimal P_79 { get; set; }
        public decimal P_80 { get; set; }
        public decimal P_81 { get; set; }
        public decimal P_82 { get; set; }
        public decimal P_83 { get; set; }
        public decimal P_84 { get; set; }
        public decimal P_85 { get; set; }
        public decimal P_86 { get; set; }
        public decimal P_87 { get; set; }
        public decimal P_88 { get; set; }
        public decimal P_89 { get; set; }
        public decimal P_90 { get; set; }
        public decimal P_91 { get; set; }
        public decimal P_92 { get; set; }
        public decimal P_93 { get; set; }
        public decimal P_94 { get; set; }
        public decimal P_95 { get; set; }
        public decimal P_96 { get; set; }
        public decimal P_97 { get; set; }
        public decimal P_98 { get; set; }
        public decimal P_99 { get; set; }
        public decimal P_100 { get; set; }
        public decimal P_101 { get; set; }
        public decimal P_102 { get; set; }
        public decimal P_103 { get; set; }
        public decimal P_104 { get; set; }
        public decimal P_105 { get; set; }
        public decimal P_106 { get; set; }
        public decimal P_107 { get; set; }
        public decimal P_108 { get; set; }
        public decimal P_109 { get; set; }
        public decimal P_110 { get; set; }
        public decimal P_111 { get; set; }
        public decimal P_112 { get; set; }
        public decimal P_113 { get; set; }
        /// <summary>
        /// Exactly one of P_114 or P_115 is written, chosen by ItemElementName. That enum starts at
        /// P_114, so an Item set without a choice comes out as P_114, and a null Item writes
        /// neither. SetFieldValue finds no property with either name, so neither is filled by
        /// number.
        /// </summary>
        [XmlElement("P_114", typeof(string))]
        [XmlElement("P_115", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
        public decimal P_116 { get; set; }
        [XmlIgnore]
        public bool P_116Specified { get; set; }
        public decimal P_117 { get; set; }
        [XmlIgnore]
        public bool P_117Specified { get; set; }
        public decimal P_118 { get; set; }
        [XmlIgnore]
        public bool P_118Specified { get; set; }
        public decimal P_119 { get; set; }
        [XmlIgnore]
        public bool P_119Specified { get; set; }
        public decimal P_120 { get; set; }
        public decimal P_121 { get; set; }
        public decimal P_122 { get; set; }
        [XmlIgnore]
        public bool P_122Specified { get; set; }
        public string P_123 { get; set; }
        public decimal P_124 { get; set; }
        [XmlIgnore]
        public bool P_124Specified { get; set; }
        public string P_125 { get; set; }
        public sbyte P_126 { get; set; }
        [XmlIgnore]
        public bool P_126Specified { get; set; }
        public string P_127 { get; set; }
        public sbyte P_128 { get; set; }
        [XmlIgnore]
        public bool P_128Specified { get; set; }
        /// <summary>
        /// Items is written as a run of elements named by ItemsElementName at the same index, so
        /// both arrays need the same length and each entry the element's type: sbyte for P_130 to
        /// P_133, string for P_134. For example, Items { (sbyte)1, "x" } with names { P_131, P_134
        /// } gives P_131 holding 1, then P_134 holding x.
        /// </summary>
        [XmlElement("P_130", typeof(sbyte))]
        [XmlElement("P_131", typeof(sbyte))]
        [XmlElement("P_132", typeof(sbyte))]
        [XmlElement("P_133", typeof(sbyte))]
        [XmlElement("P_134", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
        /// <summary>
        /// Names with a suffix, such as P_135_1 or P_137A, can't be formed as "P_" plus a whole
        /// number, so SetFieldValue never reaches them.
        /// </summary>
        public sbyte P_135_1 { get; set; }
        [XmlIgnore]
        public bool P_135_1Specified { get; set; }
        public sbyte P_135_2 { get; set; }
        [XmlIgnore]
        public bool P_135_2Specified { get; set; }
        public string P_136 { get; set; }
        /// <summary>
        /// P_137A is written as the country code only while P_137ASpecified is true.
        /// </summary>
        public TKodKrajuWydania P_137A { get; set; }
        [XmlIgnore]
        public bool P_137ASpecified { get; set; }
        public string P_138_1 { get; set; }
        public string P_138_2 { get; set; }
        public sbyte P_139_1 { get; set; }
        [XmlIgnore]
        public bool P_139_1Specified { get; set; }
        public sbyte P_139_2 { get; set; }
        [XmlIgnore]
        public bool P_139_2Specified { get; set; }
    }

    /// <summary>
    /// Choice enums are kept out of the schema; their member names must match the element names
    /// listed on Item and Items.
    /// </summary>
    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        P_114,
        P_115,
    }

    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        P_130,
        P_131,
        P_132,
        P_133,
        P_134,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaZalaczniki
    {
        /// <summary>
        /// Each attachment is written in its own schema namespace, and one left null is not
        /// written.
        /// </summary>
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
        public Zalacznik_PIT_D Zalacznik_PIT_D { get; set; }
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
        public Zalacznik_PIT2K Zalacznik_PIT2K { get; set; }
        /// <summary>
        /// PIT/O takes its namespace from TNaglowek_PIT_O.WZOR, the same constant its own types
        /// use.
        /// </summary>
        [XmlElement(Namespace = TNaglowek_PIT_O.WZOR)]
        public Zalacznik_PIT_O Zalacznik_PIT_O { get; set; }
    }
}
