/*
 * Declares the classes and enums that XmlSerializer turns into the XML of the PIT-36 attachments
 * PIT/B, PIT/BR, PIT/ZG, PIT/Z and PIT/DS, each bound to its schema's namespace. An attachment
 * object holds a header (Naglowek), a person identifier (Podmiot1) and its detailed positions. The
 * header's KodFormularza gets its attributes and text from property initializers, while the caller
 * sets WariantFormularza. Optional value-type positions follow the serializer's Specified pattern:
 * such a position is written only when its companion flag is true, so a caller that fills one must
 * also set its flag.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas
{
    // The attachments of PIT-36, which PIT-36S has too.

    /// <summary>
    /// PIT/B (variant 16): the income from a business run alone or in partnerships.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITB36/")]
    public class Zalacznik_PIT_B
    {
        /// <summary>
        /// The serializer leaves a null member out of the XML, so the caller creates the header,
        /// the identifier and the positions before serializing.
        /// </summary>
        public TNaglowek_PIT_B Naglowek { get; set; }
        public TIdentyfikatorOsobyFizycznej2 Podmiot1 { get; set; }
        public Zalacznik_PIT_BPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    /// <summary>
    /// TypeName gives the XML type a hyphenated name, which a C# identifier cannot carry.
    /// </summary>
    [XmlType(TypeName = "TNaglowek_PIT-B", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITB36/")]
    public class TNaglowek_PIT_B
    {
        public TNaglowek_PIT_BKodFormularza KodFormularza { get; set; }
        /// <summary>
        /// Nothing ties this to the number inside kodSystemowy; the caller sets it, and left unset
        /// it is still written, as 0.
        /// </summary>
        public sbyte WariantFormularza { get; set; }
    }

    /// <summary>
    /// AnonymousType maps the class to an unnamed schema type nested in its element, so no type
    /// name is written for it.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITB36/")]
    public class TNaglowek_PIT_BKodFormularza
    {
        /// <summary>
        /// The XmlAttribute members become attributes of the KodFormularza element; their
        /// initializers give every new header its fixed code, tax and schema version, so a caller
        /// assigns none of them.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/B (16)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        /// <summary>
        /// XmlText makes this the element's text content, giving for example &lt;KodFormularza
        /// ...&gt;PIT/B&lt;/KodFormularza&gt;.
        /// </summary>
        [XmlText]
        public string Value { get; set; } = "PIT/B";
    }

    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITBR36/")]
    public enum TKodFormularza_PIT_BR
    {
        /// <summary>
        /// XmlEnum writes the member as the text "PIT/BR"; with one member only, an unset field of
        /// this type, value 0, still serializes as PIT/BR.
        /// </summary>
        [XmlEnum("PIT/BR")] PITBR,
    }

    /// <summary>
    /// PIT/BR (variant 3): the research and development relief.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITBR36/")]
    public class Zalacznik_PIT_BRPozycjeSzczegolowe
    {
        public sbyte P_9 { get; set; }
        /// <summary>
        /// DataType date writes only the calendar part, in yyyy-MM-dd form, so any time of day on
        /// the DateTime is dropped.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime P_10 { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; the serializer finds it by its name,
        /// P_10 plus Specified, and writes P_10 only when it is true. After deserialization it is
        /// true when the element was present.
        /// </summary>
        [XmlIgnore]
        public bool P_10Specified { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime P_11 { get; set; }
        [XmlIgnore]
        public bool P_11Specified { get; set; }
        /// <summary>
        /// P_12 follows the same flag rule, whereas P_9, which has no flag, is always written, as 0
        /// when unset.
        /// </summary>
        public sbyte P_12 { get; set; }
        [XmlIgnore]
        public bool P_12Specified { get; set; }
        /// <summary>
        /// Positions P_13 to P_51 have no flags, so each one is always written, an unset one as 0.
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
        /// <summary>
        /// A null string position is left out, since the serializer omits null references by
        /// default; an empty string still gives an empty element.
        /// </summary>
        public string P_52 { get; set; }
        public string P_53 { get; set; }
        /// <summary>
        /// Unlike P_59 to P_62 after it, P_54 has no flag and is always written.
        /// </summary>
        public sbyte P_54 { get; set; }
        public decimal P_55 { get; set; }
        public decimal P_56 { get; set; }
        public decimal P_57 { get; set; }
        public decimal P_58 { get; set; }
        public sbyte P_59 { get; set; }
        [XmlIgnore]
        public bool P_59Specified { get; set; }
        public sbyte P_60 { get; set; }
        [XmlIgnore]
        public bool P_60Specified { get; set; }
        public sbyte P_61 { get; set; }
        [XmlIgnore]
        public bool P_61Specified { get; set; }
        public sbyte P_62 { get; set; }
        [XmlIgnore]
        public bool P_62Specified { get; set; }
        /// <summary>
        /// XmlElement on an array writes each item as its own P_F element directly inside the
        /// positions, with no wrapping element; a null or empty array writes none.
        /// </summary>
        [XmlElement("P_F")]
        public Zalacznik_PIT_BRPozycjeSzczegoloweP_F[] P_F { get; set; }
    }

    /// <summary>
    /// An entity of section F of PIT/BR: its name and address.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITBR36/")]
    public class Zalacznik_PIT_BRPozycjeSzczegoloweP_F
    {
        /// <summary>
        /// Apart from P_F64A, every member here is a string and is left out while null.
        /// </summary>
        public string P_F63 { get; set; }
        public TKodKraju P_F64A { get; set; }
        public string P_F65 { get; set; }
        public string P_F66 { get; set; }
        public string P_F67 { get; set; }
        public string P_F68 { get; set; }
        public string P_F69 { get; set; }
        public string P_F70 { get; set; }
        public string P_F71 { get; set; }
        public string P_F72 { get; set; }
        public string P_F73 { get; set; }
    }

    /// <summary>
    /// PIT/ZG (variant 6): the income from abroad, one country a form.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZG36/")]
    public class Zalacznik_PIT_ZG
    {
        /// <summary>
        /// PIT/ZG uses TIdentyfikatorOsobyFizycznej1, the type the PIT-2K adapter fills with a NIP
        /// or PESEL, surname, first name and birth date; PIT/B and PIT/Z use
        /// TIdentyfikatorOsobyFizycznej2.
        /// </summary>
        public TNaglowek_PIT_ZG Naglowek { get; set; }
        public TIdentyfikatorOsobyFizycznej1 Podmiot1 { get; set; }
        public Zalacznik_PIT_ZGPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    [XmlType(TypeName = "TNaglowek_PIT-ZG", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZG36/")]
    public class TNaglowek_PIT_ZG
    {
        public TNaglowek_PIT_ZGKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZG36/")]
    public class TNaglowek_PIT_ZGKodFormularza
    {
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/ZG (6)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public string Value { get; set; } = "PIT/ZG";
    }

    /// <summary>
    /// PIT/Z (variant 7): the special sections of agricultural production.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
    public class Zalacznik_PIT_Z
    {
        public TNaglowek_PIT_Z Naglowek { get; set; }
        public TIdentyfikatorOsobyFizycznej2 Podmiot1 { get; set; }
        public Zalacznik_PIT_ZPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    [XmlType(TypeName = "TNaglowek_PIT-Z", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
    public class TNaglowek_PIT_Z
    {
        public TNaglowek_PIT_ZKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
    public class TNaglowek_PIT_ZKodFormularza
    {
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/Z (7)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public string Value { get; set; } = "PIT/Z";
    }

    /// <summary>
    /// Each property becomes one child element named after it, inside the PIT/Z positions.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
    public class Zalacznik_PIT_ZPozycjeSzczegolowe
    {
        /// <summary>
        /// P_6 to P_26 have no flags and are always written, an unset one as 0.
        /// </summary>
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
        /// <summary>
        /// gYear only types the element: the string is written unchanged, so keeping it in year
        /// form is up to the caller, and a null leaves the element out.
        /// </summary>
        [XmlElement(DataType = "gYear")]
        public string P_27 { get; set; }
        public decimal P_28 { get; set; }
        /// <summary>
        /// Among these decimals only P_28 is optional; it is written just when P_28Specified is
        /// true.
        /// </summary>
        [XmlIgnore]
        public bool P_28Specified { get; set; }
        public decimal P_29 { get; set; }
        public decimal P_30 { get; set; }
        public decimal P_31 { get; set; }
        public decimal P_32 { get; set; }
        public decimal P_33 { get; set; }
        public decimal P_34 { get; set; }
        public decimal P_35 { get; set; }
    }

    /// <summary>
    /// The PIT/DS header is built like the others, a KodFormularza with fixed defaults plus a
    /// variant that the caller sets.
    /// </summary>
    [XmlType(TypeName = "TNaglowek_PIT-DS", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class TNaglowek_PIT_DS
    {
        public TNaglowek_PIT_DSKodFormularza KodFormularza { get; set; }
        public sbyte WariantFormularza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class TNaglowek_PIT_DSKodFormularza
    {
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/DS (3)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public string Value { get; set; } = "PIT/DS";
    }

    /// <summary>
    /// A row of section B of PIT/DS.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class PozycjeSzczegoloweP_B
    {
        public string P_B7 { get; set; }
        public string P_B8 { get; set; }
        /// <summary>
        /// An unset TNrDzialu is Item1, because its first member has value 0, so such a row writes
        /// section "1" rather than leaving P_B9 out.
        /// </summary>
        public TNrDzialu P_B9 { get; set; }
        public string P_B10 { get; set; }
        public decimal P_B11 { get; set; }
        /// <summary>
        /// P_B11 and P_B12 are written only with their flags set, while P_B13 always is.
        /// </summary>
        [XmlIgnore]
        public bool P_B11Specified { get; set; }
        public decimal P_B12 { get; set; }
        [XmlIgnore]
        public bool P_B12Specified { get; set; }
        public decimal P_B13 { get; set; }
    }

    /// <summary>
    /// A row of section C of PIT/DS.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITDS36/")]
    public class PozycjeSzczegoloweP_C
    {
        public string P_C14 { get; set; }
        public string P_C15 { get; set; }
        public TNrDzialu P_C16 { get; set; }
        public string P_C17 { get; set; }
        /// <summary>
        /// P_C18 is always written; P_C19 to P_C22 depend on their flags, and P_C23 and P_C24 are
        /// always written again.
        /// </summary>
        public decimal P_C18 { get; set; }
        public decimal P_C19 { get; set; }
        [XmlIgnore]
        public bool P_C19Specified { get; set; }
        public decimal P_C20 { get; set; }
        [XmlIgnore]
        public bool P_C20Specified { get; set; }
        public decimal P_C21 { get; set; }
        [XmlIgnore]
        public bool P_C21Specified { get; set; }
        public decimal P_C22 { get; set; }
        [XmlIgnore]
        public bool P_C22Specified { get; set; }
        public decimal P_C23 { get; set; }
        public decimal P_C24 { get; set; }
    }

    /// <summary>
    /// The special sections of agricultural production, by number.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public enum TNrDzialu
    {
        /// <summary>
        /// Each member is written as its digit, for example Item4 as "4"; the numeric values run
        /// from 0 to 7, one less than the written number.
        /// </summary>
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3,
        [XmlEnum("4")] Item4,
        [XmlEnum("5")] Item5,
        [XmlEnum("6")] Item6,
        [XmlEnum("7")] Item7,
        [XmlEnum("8")] Item8,
    }

    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITMIT36S/")]
    public enum TKodFormularza_PIT_MIT
    {
        /// <summary>
        /// Like TKodFormularza_PIT_BR, this is a one-member enum whose only value, and so its
        /// default, is written as "PIT/MIT".
        /// </summary>
        [XmlEnum("PIT/MIT")] PITMIT,
    }

    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/SSERA/")]
    public enum TKodFormularza_RA
    {
        /// <summary>
        /// Again one member, written as "SSE-R/A", in a namespace of its own.
        /// </summary>
        [XmlEnum("SSE-R/A")] SSERA,
    }
}
