/*
 * XmlSerializer classes that write and read the PIT-28 declaration as XML. Deklaracja is the root,
 * and each class's properties become child elements in the order they are declared. Where one
 * value may appear under alternative element names, XmlChoiceIdentifier pairs it with an enum that
 * picks the name. Optional value-type elements are written only when their matching Specified flag
 * is true. Value types without such a flag are always written, as 0 when unset.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
    /// <summary>
    /// The PIT-28 declaration (variant 21) as the e-Deklaracje XML.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    [XmlRoot(Namespace = Deklaracja.WZOR, IsNullable = false)]
    public class Deklaracja
    {
        /// <summary>
        /// The namespace of the declaration's own types. The person identifier and the signature
        /// data use AdapterCore namespaces instead.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/wzor/2018/12/19/6467/";

        /// <summary>
        /// XmlSerializer writes these elements in this order, so reordering the properties reorders
        /// the output.
        /// </summary>
        public TNaglowek Naglowek { get; set; }
        public DeklaracjaPodmiot1 Podmiot1 { get; set; }
        public PozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
        /// <summary>
        /// A decimal with no Specified flag, so it is always written, as 0 when never set.
        /// </summary>
        public decimal Pouczenia { get; set; }
        public DeklaracjaZalaczniki Zalaczniki { get; set; }
        /// <summary>
        /// The signature data goes into the AdapterCore.PODPIS namespace, not WZOR.
        /// </summary>
        [XmlElement(Namespace = AdapterCore.PODPIS)]
        public DaneAutoryzujace DaneAutoryzujace { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public enum TKodFormularza
    {
        [XmlEnum("PIT-28")] PIT28,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekCelZlozenia
    {
        /// <summary>
        /// Defaults to "P_6". DataType only tells the serializer the XML type; the property stays a
        /// string.
        /// </summary>
        [XmlAttribute(DataType = "positiveInteger")]
        public string poz { get; set; } = "P_6";
        /// <summary>
        /// Value becomes the element's text content.
        /// </summary>
        [XmlText]
        public sbyte Value { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot1
    {
        public TIdentyfikatorOsobyFizycznej1 OsobaFizyczna { get; set; }
        public TOsobaFizyczna1AdresZamieszkania AdresZamieszkania { get; set; }
        /// <summary>
        /// Defaults to "Podatnik", so a new object writes this attribute without further setting.
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    /// <summary>
    /// A person named by NIP or PESEL.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TIdentyfikatorOsobyFizycznej1
    {
        /// <summary>
        /// Item is written as NIP or PESEL according to ItemElementName. NIP is the enum's first
        /// member, so a PESEL stored here without setting ItemElementName goes out under the NIP
        /// name.
        /// </summary>
        [XmlElement("NIP", typeof(string))]
        [XmlElement("PESEL", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
        [XmlElement(DataType = "token")]
        public string ImiePierwsze { get; set; }
        [XmlElement(DataType = "token")]
        public string Nazwisko { get; set; }
        /// <summary>
        /// The date data type writes only the date part, as yyyy-MM-dd, and drops the time.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime DataUrodzenia { get; set; }
    }

    /// <summary>
    /// IncludeInSchema false keeps this enum out of generated schemas. It only names the choice, so
    /// its member names must match the XmlElement names on Item.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        NIP,
        PESEL,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class PozycjeSzczegolowe
    {
        /// <summary>
        /// P_20 through P_119 have no Specified flags, so every one is written on each save, as 0
        /// when unset.
        /// </summary>
        public decimal P_20 { get; set; }
        public decimal P_21 { get; set; }
        public decimal P_22 { get; set; }
        public decimal P_23 { get; set; }
        public decimal P_24 { get; set; }
        public decimal P_25 { get; set; }
        public decimal P_26 { get; set; }
        public decimal P_27 { get; set; }
        public decimal P_28 { get; set; }
        public decimal P_29 { get; set; }
        public decimal P_30 { get; set; }
        public decimal P_31 { get; set; }
        public decimal P_32 { get; set; }
        public decimal P_33 { get; set; }
        public decimal P_34 { get; set; }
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
        public decimal P_114 { get; set; }
        public decimal P_115 { get; set; }
        public decimal P_116 { get; set; }
        public decimal P_117 { get; set; }
        public decimal P_118 { get; set; }
        public decimal P_119 { get; set; }
        /// <summary>
        /// P_UDZ is written only when P_UDZSpecified is true; otherwise the element is left out
        /// whatever its value.
        /// </summary>
        public decimal P_UDZ { get; set; }
        [XmlIgnore]
        public bool P_UDZSpecified { get; set; }
        /// <summary>
        /// String positions are left out of the XML when null.
        /// </summary>
        public string P_120 { get; set; }
        public string P_121 { get; set; }
        /// <summary>
        /// Unlike P_140, P_142 and P_144, this sbyte has no Specified flag, so it is always
        /// written.
        /// </summary>
        public sbyte P_122 { get; set; }
        public decimal P_123 { get; set; }
        /// <summary>
        /// Follows the person identifier's choice scheme: ItemElementName picks P_124 or P_125, and
        /// defaults to P_124.
        /// </summary>
        [XmlElement("P_124", typeof(string))]
        [XmlElement("P_125", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
        public decimal P_126 { get; set; }
        public decimal P_127 { get; set; }
        public decimal P_128 { get; set; }
        public decimal P_129 { get; set; }
        public decimal P_130 { get; set; }
        public decimal P_131 { get; set; }
        public decimal P_132 { get; set; }
        public decimal P_133 { get; set; }
        public decimal P_134 { get; set; }
        public decimal P_135 { get; set; }
        public decimal P_136 { get; set; }
        public decimal P_137 { get; set; }
        public decimal P_138 { get; set; }
        public string P_139 { get; set; }
        public decimal P_140 { get; set; }
        [XmlIgnore]
        public bool P_140Specified { get; set; }
        public string P_141 { get; set; }
        public sbyte P_142 { get; set; }
        [XmlIgnore]
        public bool P_142Specified { get; set; }
        public string P_143 { get; set; }
        public sbyte P_144 { get; set; }
        [XmlIgnore]
        public bool P_144Specified { get; set; }
        /// <summary>
        /// Each entry of Items is written under the name at the same index of ItemsElementName, so
        /// the two arrays must have the same length and stay in step. A P_151 entry must be a
        /// string and the others sbyte, as the declared types require.
        /// </summary>
        [XmlElement("P_145", typeof(sbyte))]
        [XmlElement("P_146", typeof(sbyte))]
        [XmlElement("P_149", typeof(sbyte))]
        [XmlElement("P_150", typeof(sbyte))]
        [XmlElement("P_151", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <summary>
        /// XmlIgnore keeps this array out of the XML; it only names the Items entries.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
        /// <summary>
        /// Elements follow property order, so P_147 and P_148 are written after every Items entry,
        /// including any P_149 or P_150.
        /// </summary>
        public sbyte P_147 { get; set; }
        [XmlIgnore]
        public bool P_147Specified { get; set; }
        public string P_148 { get; set; }
        public sbyte P_153 { get; set; }
        [XmlIgnore]
        public bool P_153Specified { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        P_124,
        P_125,
    }

    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        P_145,
        P_146,
        P_149,
        P_150,
        P_151,
    }

    /// <summary>
    /// Each attachment is written in its own namespace and left out when null.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaZalaczniki
    {
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
        public Zalacznik_PIT_D Zalacznik_PIT_D { get; set; }
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
        public Zalacznik_PIT2K Zalacznik_PIT2K { get; set; }
        [XmlElement(Namespace = TNaglowek_PIT_O.WZOR)]
        public Zalacznik_PIT_O Zalacznik_PIT_O { get; set; }
        [XmlElement(Namespace = TNaglowek_PIT28_A.WZOR)]
        public Zalacznik_PIT28_A Zalacznik_PIT28_A { get; set; }
        /// <summary>
        /// An array, written as one Zalacznik_PIT28_B element per entry, in array order.
        /// </summary>
        [XmlElement(Namespace = TNaglowek_PIT28_B.WZOR)]
        public Zalacznik_PIT28_B[] Zalacznik_PIT28_B { get; set; }
    }
}
