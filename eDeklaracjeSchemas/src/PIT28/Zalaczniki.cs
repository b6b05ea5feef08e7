/*
 * Describes, for XML serialization, the PIT/D, PIT-2K and PIT/O attachments of PIT-28, the PIT/28A
 * and PIT/28B headers and the PIT/28B rows, and builds the PIT/28A attachment from a Document.
 * Each serializable class is bound through XmlType to its attachment's namespace. The header
 * classes expose that namespace as a WZOR constant, and their sibling types reuse it so they all
 * write into the same namespace. Persons reuse a shared identity base class and add only a rola
 * attribute with a preset value. The adapter first creates the header with its preset form code
 * and an empty rows object, then fills the rows one position at a time through the inherited
 * SetFieldValue.
 */
using System;
using System.Xml.Serialization;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT28
{
    /// <summary>
    /// PIT/D of PIT-28, with the persons named as PIT-28 names them.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
    public class Zalacznik_PIT_D
    {
        /// <summary>
        /// Each child is written as an element named after its property, and a child left null is
        /// omitted, so both persons and the rows must be set for them to appear.
        /// </summary>
        public TNaglowek_PIT_D Naglowek { get; set; }
        public Zalacznik_PIT_DPodmiot1 Podmiot1 { get; set; }
        public Zalacznik_PIT_DPodmiot2 Podmiot2 { get; set; }
        public Zalacznik_PIT_DPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    /// <summary>
    /// The two persons differ only in the preset rola; their identity elements come from the shared
    /// base class, and the attribute is written on the same element.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
    public class Zalacznik_PIT_DPodmiot1 : TIdentyfikatorOsobyFizycznej1
    {
        /// <summary>
        /// The preset means every new instance writes rola with this value; reading XML that has
        /// the attribute overwrites it, and XML without it keeps the preset.
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
    public class Zalacznik_PIT_DPodmiot2 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    /// <summary>
    /// PIT-2K of PIT-28.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
    public class Zalacznik_PIT2K
    {
        public TNaglowek_PIT2K Naglowek { get; set; }
        public Zalacznik_PIT2KPodmiot1 Podmiot1 { get; set; }
        public Zalacznik_PIT2KPodmiot2 Podmiot2 { get; set; }
        public Zalacznik_PIT2KPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
        public Zalacznik_PIT2KPouczenie Pouczenie { get; set; }
    }

    /// <summary>
    /// The PIT-2K persons repeat the PIT/D pattern under the PIT-2K namespace, so they are distinct
    /// types even though their members match.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
    public class Zalacznik_PIT2KPodmiot1 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
    public class Zalacznik_PIT2KPodmiot2 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    /// <summary>
    /// PIT/O of PIT-28: the deductions from the revenue and from the lump-sum tax.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_O
    {
        /// <summary>
        /// Unlike PIT/D and PIT-2K here, this attachment carries one person only, the taxpayer.
        /// </summary>
        public TNaglowek_PIT_O Naglowek { get; set; }
        public Zalacznik_PIT_OPodmiot1 Podmiot1 { get; set; }
        public Zalacznik_PIT_OPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    /// <summary>
    /// The namespace comes from the PIT/O header's constant, so header and body stay in one
    /// namespace if it changes.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPodmiot1 : TIdentyfikatorOsobyFizycznej1
    {
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegolowe
    {
        /// <summary>
        /// The serializer pairs P_4 with the bool named P_4Specified. P_4 is written only while the
        /// flag is true, and reading sets the flag when the element is present, so assigning P_4
        /// without setting the flag leaves it out of the XML.
        /// </summary>
        public sbyte P_4 { get; set; }
        [XmlIgnore]
        public bool P_4Specified { get; set; }
        /// <summary>
        /// Decimals with no Specified partner are always written, as 0 when never assigned, so
        /// every such position appears even on an empty form.
        /// </summary>
        public decimal P_11 { get; set; }
        public decimal P_13 { get; set; }
        public decimal P_15 { get; set; }
        public decimal P_17 { get; set; }
        public decimal P_19 { get; set; }
        public decimal P_21 { get; set; }
        public decimal P_23 { get; set; }
        public decimal P_25 { get; set; }
        public decimal P_27 { get; set; }
        /// <summary>
        /// String positions such as P_29 and P_43 are omitted while null.
        /// </summary>
        public string P_29 { get; set; }
        public decimal P_30 { get; set; }
        [XmlIgnore]
        public bool P_30Specified { get; set; }
        public decimal P_32 { get; set; }
        public decimal P_34 { get; set; }
        public decimal P_36 { get; set; }
        public decimal P_41 { get; set; }
        [XmlIgnore]
        public bool P_41Specified { get; set; }
        public string P_43 { get; set; }
        public decimal P_44 { get; set; }
        [XmlIgnore]
        public bool P_44Specified { get; set; }
        public decimal P_46 { get; set; }
        /// <summary>
        /// XmlElement on the array writes one P_D element per item straight inside the rows, with
        /// no wrapping element; a null or empty array writes none.
        /// </summary>
        [XmlElement("P_D")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_D[] P_D { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_D
    {
        public string P_D1 { get; set; }
        public TKodKraju P_D3 { get; set; }
        public decimal P_D4 { get; set; }
    }

    /// <summary>
    /// TypeName gives the XML type a hyphenated name that a C# identifier cannot hold.
    /// </summary>
    [XmlType(TypeName = "TNaglowek_PIT-28A", Namespace = TNaglowek_PIT28_A.WZOR)]
    public class TNaglowek_PIT28_A
    {
        /// <summary>
        /// Being const, WZOR can be used inside attribute arguments, which is how this header and
        /// its KodFormularza share one namespace.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/12/17/eD/PIT28A/";

        public TNaglowek_PIT28_AKodFormularza KodFormularza { get; set; }
        /// <summary>
        /// Always written. The adapter below sets it to 15 independently of the preset kodSystemowy
        /// text, so changing one does not change the other.
        /// </summary>
        public sbyte WariantFormularza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT28_A.WZOR)]
    public class TNaglowek_PIT28_AKodFormularza
    {
        /// <summary>
        /// All three values are preset, so a bare new instance already carries the full form code;
        /// the adapter relies on that and assigns none of them.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/28A (15)";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public string Value { get; set; } = "PIT/28A";
    }

    [XmlType(TypeName = "TNaglowek_PIT-28B", Namespace = TNaglowek_PIT28_B.WZOR)]
    public class TNaglowek_PIT28_B
    {
        public const string WZOR = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/12/17/eD/PIT28B/";

        public TNaglowek_PIT28_BKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
    }

    /// <summary>
    /// Mirrors the PIT/28A code type under the PIT/28B namespace, with the same kind of presets.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT28_B.WZOR)]
    public class TNaglowek_PIT28_BKodFormularza
    {
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/28B (15)";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public string Value { get; set; } = "PIT/28B";
    }

    /// <summary>
    /// P_6 through P_76 are 71 decimals with no Specified flags, so all of them are written on
    /// every serialization, 0 for each position not filled.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT28_B.WZOR)]
    public class Zalacznik_PIT28_BPozycjeSzczegolowe
    {
        public decimal P_6 { get; set; }
        public decimal P_7 { get; set; }
        public decimal P_8 { get; set; }
        public decimal P_9 { get; set; }
        public decimal P_10 { get; set; }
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
    }

    /// <summary>
    /// The PIT/28A attachment: positions 6 to 24 copied one by one.
    /// </summary>
    public class Pit_28a_Adapter : AdapterCore
    {
        public static Zalacznik_PIT28_A GetZalacznik_PIT28_A(Document doc)
        {
            // The rows object must exist before the loop, since each SetFieldValue call writes
            // into it; the header gets a fresh code object holding only its presets, plus variant
            // 15.
            Zalacznik_PIT28_A zalacznik = new Zalacznik_PIT28_A()
            {
                Naglowek = new TNaglowek_PIT28_A() { KodFormularza = new TNaglowek_PIT28_AKodFormularza(), WariantFormularza = 15 },
                PozycjeSzczegolowe = new Zalacznik_PIT28_APozycjeSzczegolowe(),
            };
            // The bound is inclusive, so i runs 6, 7, … 24 for 19 calls, each with the same
            // document, the same rows object, the position number and true.
            for (int i = 6; i <= 24; i++)
                SetFieldValue(doc, zalacznik.PozycjeSzczegolowe, i, true);
            // Only Naglowek and PozycjeSzczegolowe are assigned here; any other member keeps what
            // the class itself gives it.
            return zalacznik;
        }
    }
}
