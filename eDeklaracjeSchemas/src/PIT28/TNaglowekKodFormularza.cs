using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
    [GeneratedCode("System.Xml", "4.7.3056.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/wzor/2018/12/19/6467/")]
    public class TNaglowekKodFormularza
	{
		private string kodSystemowyField;

		private string kodPodatkuField;

		private string rodzajZobowiazaniaField;

		private string wersjaSchemyField;

		private TKodFormularza valueField;

		public TNaglowekKodFormularza()
		{
			kodSystemowyField = "PIT-28 (21)";
			kodPodatkuField = "PPE";
			rodzajZobowiazaniaField = "Z";
			wersjaSchemyField = "1-0E";
		}

		[XmlAttribute]
		public string kodSystemowy
		{
			get
			{
				return kodSystemowyField;
			}
			set
			{
				kodSystemowyField = value;
			}
		}

		[XmlAttribute]
		public string kodPodatku
		{
			get
			{
				return kodPodatkuField;
			}
			set
			{
				kodPodatkuField = value;
			}
		}

		[XmlAttribute(DataType = "token")]
		public string rodzajZobowiazania
		{
			get
			{
				return rodzajZobowiazaniaField;
			}
			set
			{
				rodzajZobowiazaniaField = value;
			}
		}

		[XmlAttribute]
		public string wersjaSchemy
		{
			get
			{
				return wersjaSchemyField;
			}
			set
			{
				wersjaSchemyField = value;
			}
		}

		[XmlText]
		public TKodFormularza Value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
			}
		}
	}
}
