using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT28
{
	[GeneratedCode("System.Xml", "4.7.3056.0")]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(TypeName = "TNaglowek_ORD-ZU", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/08/24/eD/ORDZU/")]
	public class TNaglowek_ORDZU
	{
		private TNaglowek_ORDZUKodFormularza kodFormularzaField;

		private sbyte wariantFormularzaField;

		public TNaglowek_ORDZUKodFormularza KodFormularza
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
	}
}
