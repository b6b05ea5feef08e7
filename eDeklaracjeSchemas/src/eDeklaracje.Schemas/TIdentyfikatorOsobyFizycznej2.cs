using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas
{
	[GeneratedCode("System.Xml", "4.7.3056.0")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/DefinicjeTypy/")]
	public class TIdentyfikatorOsobyFizycznej2
	{
		private string nIPField;

		private string imiePierwszeField;

		private string nazwiskoField;

		private DateTime dataUrodzeniaField;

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
		public string ImiePierwsze
		{
			get
			{
				return this.imiePierwszeField;
			}
			set
			{
				this.imiePierwszeField = value;
			}
		}

		[XmlElement(DataType = "token")]
		public string Nazwisko
		{
			get
			{
				return this.nazwiskoField;
			}
			set
			{
				this.nazwiskoField = value;
			}
		}

		[XmlElement(DataType = "date")]
		public DateTime DataUrodzenia
		{
			get
			{
				return this.dataUrodzeniaField;
			}
			set
			{
				this.dataUrodzeniaField = value;
			}
		}
	}
}
