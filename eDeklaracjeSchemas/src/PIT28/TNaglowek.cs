using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
    [GeneratedCode("System.Xml", "4.7.3056.0")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://crd.gov.pl/wzor/2018/12/19/6467/")]
    [XmlRoot(Namespace = "http://crd.gov.pl/wzor/2018/12/19/6467/", IsNullable = true)]
    public class TNaglowek
	{
		private TNaglowekKodFormularza kodFormularzaField;

		private sbyte wariantFormularzaField;

		private TNaglowekCelZlozenia celZlozeniaField;

		private string rokField;

		private TKodUS kodUrzeduField;

		public TNaglowekKodFormularza KodFormularza
		{
			get
			{
				return this.kodFormularzaField;
			}
			set
			{
				this.kodFormularzaField = value;
			}
		}

		public sbyte WariantFormularza
		{
			get
			{
				return this.wariantFormularzaField;
			}
			set
			{
				this.wariantFormularzaField = value;
			}
		}

		public TNaglowekCelZlozenia CelZlozenia
		{
			get
			{
				return this.celZlozeniaField;
			}
			set
			{
				this.celZlozeniaField = value;
			}
		}

		[XmlElement(DataType = "gYear")]
		public string Rok
		{
			get
			{
				return this.rokField;
			}
			set
			{
				this.rokField = value;
			}
		}

		public TKodUS KodUrzedu
		{
			get
			{
				return this.kodUrzeduField;
			}
			set
			{
				this.kodUrzeduField = value;
			}
		}
	}
}
