using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
	[GeneratedCode("System.Xml", "4.7.3056.0")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/ORDZU/")]
	public class TNaglowek_ORDZUKodFormularza
	{
		private string kodSystemowyField;

		private string wersjaSchemyField;

		private TKodFormularza_ZU valueField;

		public TNaglowek_ORDZUKodFormularza()
		{
			this.kodSystemowyField = "ORD-ZU (3)";
			this.wersjaSchemyField = "2-0E";
		}

		[XmlAttribute]
		public string kodSystemowy
		{
			get
			{
				return this.kodSystemowyField;
			}
			set
			{
				this.kodSystemowyField = value;
			}
		}

		[XmlAttribute]
		public string wersjaSchemy
		{
			get
			{
				return this.wersjaSchemyField;
			}
			set
			{
				this.wersjaSchemyField = value;
			}
		}

		[XmlText]
		public TKodFormularza_ZU Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
	}
}
