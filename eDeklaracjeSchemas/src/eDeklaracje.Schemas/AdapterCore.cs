using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Pit.Types;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas
{
    /// <summary>
    /// Turns a set of documents into the e-Deklaracje XML of its main form. Each form has its own
    /// adapter; the attachment adapters only build their part of the declaration.
    /// </summary>
    public class AdapterCore
    {
        public const string ETD = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/DefinicjeTypy/";
        public const string PODPIS = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";

        /// <summary>
        /// The adapter of the main document's form; PIT-36 of an enterprise in succession is
        /// PIT-36S.
        /// </summary>
        public static AdapterCore Construct(Document mainDocument)
        {
            switch (mainDocument.DocType)
            {
                case DocType.PIT_37:
                    return new PIT37.Pit_37_Adapter();
                case DocType.PIT28:
                    return new PIT28.Pit_28_Adapter();
                case DocType.PIT_36:
                    return mainDocument.PrzedsiebiorstwoWSpadku ? (AdapterCore)new PIT36S.Pit_36S_Adapter() : new PIT36.Pit_36_Adapter();
                case DocType.PIT_36L:
                    return new PIT36L.Pit_36L_Adapter();
                default:
                    throw new NotSupportedException("Brak deklaracji elektronicznej dla dokumentu " + mainDocument.DocType);
            }
        }

        /// <summary>
        /// The UTF-8 XML of the declaration of doc, the main document of a set of docCount
        /// documents. Unless sign, the declaration carries the authorisation data with last year's
        /// income kwota.
        /// </summary>
        public virtual byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign)
        {
            throw new NotSupportedException("Załącznik jest częścią deklaracji, nie jest wysyłany osobno.");
        }

        /// <summary>
        /// Copies field n into the property P_n of target (and sets P_nSpecified) as text, amount,
        /// tick (1) or date; an empty field is skipped when onlyFilled.
        /// </summary>
        public static void SetFieldValue(Document doc, object target, int n, bool onlyFilled = true)
        {
            PropertyInfo property = target.GetType().GetProperty("P_" + n);
            PageField field = doc.GetField(n.ToString());
            if (property == null || field == null || (onlyFilled && field.IsEmpty()))
                return;
            object value;
            if (property.PropertyType == typeof(decimal))
                value = doc.ToDecimal(field.Name);
            else if (property.PropertyType == typeof(sbyte))
                value = doc.ToByte(field.Name);
            else if (property.PropertyType == typeof(DateTime))
                value = GetDate(field.Value);
            else if (field.Value is decimal)
                value = ((decimal)field.Value).ToString(CultureInfo.InvariantCulture);
            else
                value = field.Text;
            property.SetValue(target, value);
            PropertyInfo specified = target.GetType().GetProperty("P_" + n + "Specified");
            if (specified != null)
                specified.SetValue(target, true);
        }

        /// <summary>
        /// A date from yyyy-MM-dd text; DateTime.MinValue for anything else.
        /// </summary>
        public static DateTime GetDate(object value)
        {
            return Document.GetDate(value);
        }

        /// <summary>
        /// The object as UTF-8 XML.
        /// </summary>
        public static byte[] GetBuffer(object o, Type type)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, new XmlWriterSettings() { Encoding = new UTF8Encoding(false), Indent = true }))
                    new XmlSerializer(type).Serialize(writer, o);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The data that authorise an unsigned declaration: the taxpayer's identifier, name and
        /// birth date, and the income of the year before (kwota).
        /// </summary>
        public static DaneAutoryzujace GetDaneAutoryzujace(Document doc, decimal kwota)
        {
            PageNipPeselField id = (PageNipPeselField)doc.GetTagField("Podatnik.Nip");
            return new DaneAutoryzujace()
            {
                ItemElementName = id.IsNip() ? DaneAutoryzujaceIdentyfikator.NIP : DaneAutoryzujaceIdentyfikator.PESEL,
                Item = id.Text,
                ImiePierwsze = doc.ToStringTag("Podatnik.Imie"),
                Nazwisko = doc.ToStringTag("Podatnik.Nazwisko"),
                DataUrodzenia = doc.ToDateTimeTag("Podatnik.DataUrodzenia"),
                Kwota = kwota,
            };
        }

        /// <summary>
        /// The name the value has in the XML.
        /// </summary>
        public static string ConvertToString(Enum e)
        {
            XmlEnumAttribute name = (XmlEnumAttribute)Attribute.GetCustomAttribute(e.GetType().GetField(e.ToString()), typeof(XmlEnumAttribute));
            return name == null ? e.ToString() : name.Name;
        }
    }

    [XmlType(Namespace = AdapterCore.PODPIS)]
    public class DaneAutoryzujace
    {
        [XmlElement("NIP", typeof(string))]
        [XmlElement("PESEL", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public DaneAutoryzujaceIdentyfikator ItemElementName { get; set; }

        public string ImiePierwsze { get; set; }

        public string Nazwisko { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime DataUrodzenia { get; set; }

        public decimal Kwota { get; set; }
    }

    [XmlType(Namespace = AdapterCore.PODPIS, IncludeInSchema = false)]
    public enum DaneAutoryzujaceIdentyfikator
    {
        NIP,
        PESEL,
    }
}
