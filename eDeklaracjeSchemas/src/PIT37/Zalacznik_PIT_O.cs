/*
 * Maps the PIT/O attachment of PIT-37 onto XmlSerializer; Deklaracja places it under Zalaczniki.
 * Both Podmiot types inherit the name, birth date and NIP or PESEL choice of
 * TIdentyfikatorOsobyFizycznej1 and add only a fixed rola attribute. The detailed positions mix
 * amounts that are always written, optional ones paired with P_nSpecified flags, and two repeating
 * groups, P_D and P_E, which appear as repeated elements with no wrapper.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT37
{
    /// <summary>
    /// The PIT/O attachment (variant 23) of PIT-37.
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
        /// <summary>
        /// rola starts with a fixed value and is written as an attribute beside the inherited
        /// identifier elements; Zalacznik_PIT_OPodmiot2 does the same with its own role.
        /// </summary>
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
        /// P_4 is written only while P_4Specified is true; the amounts from P_11 to P_28 carry no
        /// flag and are always written, 0 when unset.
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
        /// String positions such as P_29, P_38 and P_43 are left out of the XML while null.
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
        /// <summary>
        /// P_38A and P_38B can't be reached by AdapterCore.SetFieldValue, which builds its property
        /// name as "P_" plus a whole number, so their values and Specified flags have to be set
        /// directly.
        /// </summary>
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
        /// Each entry of P_D becomes one P_D element, in array order, and a null or empty array
        /// writes none; P_E works the same way.
        /// </summary>
        [XmlElement("P_D")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_D[] P_D { get; set; }
        [XmlElement("P_E")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_E[] P_E { get; set; }
    }

    /// <summary>
    /// A donation for a purpose abroad: the recipient, its country and the amounts.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_D
    {
        public string P_D1 { get; set; }
        public TKodKrajuWydania P_D3 { get; set; }
        /// <summary>
        /// P_D4 is always written, while P_D5 appears only with P_D5Specified true.
        /// </summary>
        public decimal P_D4 { get; set; }
        public decimal P_D5 { get; set; }
        [XmlIgnore]
        public bool P_D5Specified { get; set; }
    }

    /// <summary>
    /// A child of the child relief.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_E
    {
        /// <summary>
        /// Items lists the child's elements, each named by ItemsElementName at the same index, so
        /// the arrays must match in length. P_E1 to P_E3 need strings and P_E4 a DateTime, which is
        /// written as a date without its time.
        /// </summary>
        [XmlElement("P_E1", typeof(string))]
        [XmlElement("P_E2", typeof(string))]
        [XmlElement("P_E3", typeof(string))]
        [XmlElement("P_E4", typeof(DateTime), DataType = "date")]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName { get; set; }
        /// <summary>
        /// P_E5 to P_E9 have no flags, so every P_E writes them after its Items elements, 0 when
        /// unset.
        /// </summary>
        public sbyte P_E5 { get; set; }
        public sbyte P_E6 { get; set; }
        public decimal P_E7 { get; set; }
        public decimal P_E8 { get; set; }
        public sbyte P_E9 { get; set; }
    }

    /// <summary>
    /// Member names must match the element names on Items; the enum is kept out of the schema.
    /// </summary>
    [XmlType(Namespace = TNaglowek_PIT_O.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {
        P_E1,
        P_E2,
        P_E3,
        P_E4,
    }
}
