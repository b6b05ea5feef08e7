/*
 * Declares XML types shared across forms: office and country codes, the person identifier and
 * address of the common definitions namespace, the single-value form-code enums of the
 * attachments, the PIT/O header and the PIT/M positions. Each type takes its schema namespace from
 * XmlType, and XmlEnum gives the XML text of members whose text is not a valid C# name. The PIT37
 * namespace declares its own TOsobaFizyczna1AdresZamieszkania and TAdresZagraniczny, and code
 * there uses those instead of these.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas
{
    /// <summary>
    /// The tax offices, by their codes; the same offices as the program's list (Slowniki.xml).
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public enum TKodUS
    {
        /// <summary>
        /// Each member is written as its XmlEnum code, without the Item prefix. An unset TKodUS
        /// holds the first member and so writes its code.
        /// </summary>
        [XmlEnum("0223")] Item0223,
        [XmlEnum("1008")] Item1008,
        [XmlEnum("1206")] Item1206,
        [XmlEnum("1434")] Item1434,
        [XmlEnum("1438")] Item1438,
        [XmlEnum("1471")] Item1471,
        [XmlEnum("2206")] Item2206,
        [XmlEnum("2408")] Item2408,
        [XmlEnum("3021")] Item3021,
        [XmlEnum("3207")] Item3207,
    }

    /// <summary>
    /// The countries, by their ISO codes; the same countries as the program's list.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public enum TKodKraju
    {
        /// <summary>
        /// Members are written under their own names, since no XmlEnum is given; an unset value
        /// holds PL, the first member.
        /// </summary>
        PL, CZ, DE, FR, GB, IE, NL, NO, SK, UA, US,
    }

    [XmlType(Namespace = AdapterCore.ETD)]
    public enum TKodKrajuWydania
    {
        /// <summary>
        /// Lists the same members in the same order as TKodKraju but is a separate XML type, so a
        /// value of one has to be converted to the other.
        /// </summary>
        PL, CZ, DE, FR, GB, IE, NL, NO, SK, UA, US,
    }

    /// <summary>
    /// A person named by NIP or PESEL.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TIdentyfikatorOsobyFizycznej1
    {
        /// <summary>
        /// The element is written as NIP or PESEL according to ItemElementName, whose default is
        /// its first member, NIP; a null Item writes neither.
        /// </summary>
        [XmlElement("NIP", typeof(string))]
        [XmlElement("PESEL", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }

        [XmlElement(DataType = "token")]
        public string ImiePierwsze { get; set; }

        [XmlElement(DataType = "token")]
        public string Nazwisko { get; set; }

        /// <summary>
        /// DataUrodzenia is written as a date only, so any time of day is dropped.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime DataUrodzenia { get; set; }
    }

    [XmlType(Namespace = AdapterCore.ETD, IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        /// <summary>
        /// Member names must match the element names listed on Item.
        /// </summary>
        NIP,
        PESEL,
    }

    /// <summary>
    /// The address of a person, in Poland or abroad.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TOsobaFizyczna1AdresZamieszkania
    {
        /// <summary>
        /// The runtime type of Item picks AdresPol for a TAdresPolski and AdresZagr for a
        /// TAdresZagraniczny. This shared version uses TAdresPolski, which unlike the PIT37 address
        /// has KodKraju and Poczta.
        /// </summary>
        [XmlElement("AdresPol", typeof(TAdresPolski))]
        [XmlElement("AdresZagr", typeof(TAdresZagraniczny))]
        public object Item { get; set; }
        [XmlAttribute]
        public string rodzajAdresu { get; set; } = "RAD";
    }

    [XmlType(Namespace = AdapterCore.ETD)]
    public class TAdresPolski
    {
        /// <summary>
        /// KodKraju has no flag and is always written, PL when never set; string members left null
        /// are omitted.
        /// </summary>
        public TKodKraju KodKraju { get; set; }
        public string Wojewodztwo { get; set; }
        public string Powiat { get; set; }
        public string Gmina { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string Miejscowosc { get; set; }
        public string KodPocztowy { get; set; }
        public string Poczta { get; set; }
    }

    [XmlType(Namespace = AdapterCore.ETD)]
    public class TAdresZagraniczny
    {
        public TKodKraju KodKraju { get; set; }
        public string KodPocztowy { get; set; }
        public string Miejscowosc { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
    }

    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITD/")]
    public enum TKodFormularza_PIT_D
    {
        [XmlEnum("PIT/D")] PITD,
    }

    /// <summary>
    /// TypeName gives the schema type its hyphenated name, which no C# identifier can hold. In each
    /// single-member form-code enum the member is also the default, so even an unset field writes
    /// the right code.
    /// </summary>
    [XmlType(TypeName = "TKodFormularza_PIT-2K", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
    public enum TKodFormularza_PIT2K
    {
        [XmlEnum("PIT-2K")] PIT2K,
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PIT2K/")]
    public class Zalacznik_PIT2KPouczenie
    {
        /// <summary>
        /// The decimal is the element's text content, so the element holds just the number.
        /// </summary>
        [XmlText]
        public decimal Value { get; set; }
    }

    [XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITM/")]
    public enum TKodFormularza_PIT_M
    {
        [XmlEnum("PIT/M")] PITM,
    }

    [XmlType(TypeName = "TKodFormularza_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/ORDZU/")]
    public enum TKodFormularza_ZU
    {
        [XmlEnum("ORD-ZU")] ORDZU,
    }

    /// <summary>
    /// The header of the PIT/O attachment, the same for every main form.
    /// </summary>
    [XmlType(TypeName = "TNaglowek_PIT-O", Namespace = TNaglowek_PIT_O.WZOR)]
    public class TNaglowek_PIT_O
    {
        /// <summary>
        /// Namespace of the PIT/O schema, reused by the PIT37 attachment types and by Zalaczniki to
        /// place the attachment.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITO/";

        public TNaglowek_PIT_OKodFormularza KodFormularza { get; set; }
        /// <summary>
        /// WariantFormularza has no flag, so it is always written, 0 unless set.
        /// </summary>
        public sbyte WariantFormularza { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class TNaglowek_PIT_OKodFormularza
    {
        /// <summary>
        /// The attributes start with fixed values, so a new KodFormularza is complete without
        /// setting them.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT/O (23)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        [XmlText]
        public TKodFormularza_PIT_O Value { get; set; }
    }

    [XmlType(TypeName = "TKodFormularza_PIT-O", Namespace = TNaglowek_PIT_O.WZOR)]
    public enum TKodFormularza_PIT_O
    {
        [XmlEnum("PIT/O")] PITO,
    }

    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITM/")]
    public class Zalacznik_PIT_MPozycjeSzczegolowe
    {
        /// <summary>
        /// The 48 amounts P_6 to P_53 have no Specified flags, so every one is written in this
        /// order, 0 when unset.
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
    }
}
