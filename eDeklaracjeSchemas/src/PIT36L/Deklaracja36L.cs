/*
 * Maps parts of the PIT-36L declaration onto XML: the header with its preset form code, the
 * taxpayer, the rows with their optional and alternative positions, and the choice enums. It also
 * holds an adapter that derives the PIT-36L PIT/DS attachment from the PIT-36 one. Every
 * serializable type here is in the declaration's literal namespace except ItemChoiceType1 and
 * Zalacznik_SPR_MT, which use their attachments' namespaces. Optional rows are switched by
 * Specified flags and null strings, and two pairs of alternative rows by choice enums. The adapter
 * runs the PIT-36 adapter first and copies its header and rows into the PIT-36L types, converting
 * the choice enum by member name.
 */
using System;
using System.Xml.Serialization;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36L
{
    /// <summary>
    /// The namespace is written as a literal on each type, with no shared constant, so changing it
    /// means editing every type that carries it.
    /// </summary>
    [XmlType(Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public class TNaglowek
    {
        public TNaglowekKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
        public TNaglowekCelZlozenia CelZlozenia { get; set; }
        [XmlElement(DataType = "gYear")]
        public string Rok { get; set; }
        public TKodUS KodUrzedu { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public class TNaglowekKodFormularza
    {
        /// <summary>
        /// All four attributes are preset to the PIT-36L code, and Value's single enum member is 0,
        /// so a bare new instance writes the complete code.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT-36L (15)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute(DataType = "token")]
        public string rodzajZobowiazania { get; set; } = "Z";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public TKodFormularza Value { get; set; }
    }

    [XmlType(Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public enum TKodFormularza
    {
        [XmlEnum("PIT-36L")] PIT36L,
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public class TNaglowekCelZlozenia
    {
        /// <summary>
        /// poz goes out with its preset, and the sbyte Value is always written as the element text.
        /// </summary>
        [XmlAttribute(DataType = "positiveInteger")]
        public string poz { get; set; } = "P_6";
        [XmlText]
        public sbyte Value { get; set; }
    }

    /// <summary>
    /// This taxpayer has no address element, only the identity child and the preset rola attribute.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public class DeklaracjaPodmiot1
    {
        public TIdentyfikatorOsobyFizycznej2 OsobaFizyczna { get; set; }
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    /// <summary>
    /// Twelve positions have Specified flags: P_10, P_11, P_11A, P_23, P_25, P_140, P_142, P_144,
    /// P_147, P_149, P_150 and P_153. Each is written only while its flag is true, so a value set
    /// without its flag is dropped.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/")]
    public class PozycjeSzczegolowe
    {
        public sbyte P_10 { get; set; }
        [XmlIgnore]
        public bool P_10Specified { get; set; }
        public sbyte P_11 { get; set; }
        [XmlIgnore]
        public bool P_11Specified { get; set; }
        public sbyte P_11A { get; set; }
        [XmlIgnore]
        public bool P_11ASpecified { get; set; }
        /// <summary>
        /// String positions P_12_1, P_24, P_141, P_143, P_145, P_146 and P_148 are omitted while
        /// null.
        /// </summary>
        public string P_12_1 { get; set; }
        /// <summary>
        /// Decimals without a flag are always written, 0 when unset, so all of them appear on every
        /// serialization.
        /// </summary>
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
        [XmlIgnore]
        public bool P_23Specified { get; set; }
        public string P_24 { get; set; }
        public decimal P_25 { get; set; }
        [XmlIgnore]
        public bool P_25Specified { get; set; }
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
        /// <summary>
        /// Item is written as P_54 or P_55 according to ItemElementName; that enum defaults to
        /// P_54, so an unset name writes P_54.
        /// </summary>
        [XmlElement("P_54", typeof(decimal))]
        [XmlElement("P_55", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        /// <summary>
        /// Set together with Item; reading fills it from whichever of the two elements was found.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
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
        /// Same choice pattern for the second pair: with Item1ElementName = P_115 and Item1 = 300,
        /// a P_115 element holding 300 is written and no P_114.
        /// </summary>
        [XmlElement("P_114", typeof(decimal))]
        [XmlElement("P_115", typeof(decimal))]
        [XmlChoiceIdentifier("Item1ElementName")]
        public decimal Item1 { get; set; }
        [XmlIgnore]
        public Item1ChoiceType Item1ElementName { get; set; }
        public decimal P_116 { get; set; }
        public decimal P_117 { get; set; }
        public decimal P_118 { get; set; }
        public decimal P_119 { get; set; }
        public decimal P_120 { get; set; }
        public decimal P_121 { get; set; }
        public decimal P_122 { get; set; }
        public decimal P_123 { get; set; }
        public decimal P_124 { get; set; }
        public decimal P_125 { get; set; }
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
        public decimal P_139 { get; set; }
        public decimal P_140 { get; set; }
        [XmlIgnore]
        public bool P_140Specified { get; set; }
        public string P_141 { get; set; }
        public decimal P_142 { get; set; }
        [XmlIgnore]
        public bool P_142Specified { get; set; }
        public string P_143 { get; set; }
        /// <summary>
        /// sbyte positions with flags, like P_144, behave as the flagged decimals do and are
        /// omitted unless the flag is true.
        /// </summary>
        public sbyte P_144 { get; set; }
        [XmlIgnore]
        public bool P_144Specified { get; set; }
        public string P_145 { get; set; }
        public string P_146 { get; set; }
        public sbyte P_147 { get; set; }
        [XmlIgnore]
        public bool P_147Specified { get; set; }
        public string P_148 { get; set; }
        public sbyte P_149 { get; set; }
        [XmlIgnore]
        public bool P_149Specified { get; set; }
        public sbyte P_150 { get; set; }
        [XmlIgnore]
        public bool P_150Specified { get; set; }
        public sbyte P_153 { get; set; }
        [XmlIgnore]
        public bool P_153Specified { get; set; }
    }

    /// <summary>
    /// Member names must equal the element names, because XmlChoiceIdentifier writes the selected
    /// member's name as the element.
    /// </summary>
    [XmlType(Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        P_54,
        P_55,
    }

    [XmlType(Namespace = "http://crd.gov.pl/wzor/2018/12/10/6351/", IncludeInSchema = false)]
    public enum Item1ChoiceType
    {
        P_114,
        P_115,
    }

    /// <summary>
    /// Target of the adapter's conversion. Enum.Parse looks up the PIT-36 member name here, so
    /// these names must stay P_27 and P_28 as in PIT36.ItemChoiceType2; a name missing here makes
    /// Enum.Parse throw ArgumentException.
    /// </summary>
    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36L/", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        P_27,
        P_28,
    }

    /// <summary>
    /// The SPR/MT attachment, which the program does not fill.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/SPRMT/")]
    public class Zalacznik_SPR_MT
    {
    }

    /// <summary>
    /// PIT/DS of PIT-36L: the rows of PIT-36's PIT/DS, without the person.
    /// </summary>
    public class Pit_DS_Adapter : AdapterCore
    {
        /// <summary>
        /// Needs the PIT-36 adapter to return an attachment whose PozycjeSzczegolowe is not null,
        /// because p is dereferenced without a check and a NullReferenceException follows
        /// otherwise.
        /// </summary>
        public static Zalacznik_PIT_DS GetZalacznik_PIT_DS(Document doc)
        {
            // All figures are computed once by the PIT-36 adapter, so both declarations' PIT/DS
            // rows come from the same document and the same logic.
            PIT36.Zalacznik_PIT_DS ds = PIT36.Pit_DS_Adapter.GetZalacznik_PIT_DS(doc);
            PIT36.PozycjeSzczegolowe1 p = ds.PozycjeSzczegolowe;
            // The P_B and P_C arrays are assigned, not copied, so the result shares them with ds,
            // and changes to their items show in both. The choice enum crosses types by name:
            // ItemChoiceType2.P_28 becomes the text P_28 and parses to ItemChoiceType1.P_28,
            // keeping Item under the same element name.
            return new Zalacznik_PIT_DS()
            {
                Naglowek = ds.Naglowek,
                PozycjeSzczegolowe = new PozycjeSzczegolowe1()
                {
                    P_B = p.P_B,
                    P_C = p.P_C,
                    P_25 = p.P_25,
                    P_26 = p.P_26,
                    Item = p.Item,
                    ItemElementName = (ItemChoiceType1)Enum.Parse(typeof(ItemChoiceType1), p.ItemElementName.ToString()),
                    P_29 = p.P_29,
                    P_30 = p.P_30,
                },
            };
        }
    }
}
