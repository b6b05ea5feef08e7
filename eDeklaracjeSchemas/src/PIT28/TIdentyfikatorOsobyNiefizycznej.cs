using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
	[GeneratedCode("System.Xml", "4.7.3056.0")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/DefinicjeTypy/")]
	public class TIdentyfikatorOsobyNiefizycznej
	{
		private string nIPField;

		private string pelnaNazwaField;

		private string rEGONField;

		public string NIP
		{
			get
			{
				return this.nIPField;
			}
			set
			{
				this.nIPField = value;
			}
		}

		[XmlElement(DataType = "token")]
		public string PelnaNazwa
		{
			get
			{
				return this.pelnaNazwaField;
			}
			set
			{
				this.pelnaNazwaField = value;
			}
		}

		public string REGON
		{
			get
			{
				return this.rEGONField;
			}
			set
			{
				this.rEGONField = value;
			}
		}
	}
}
