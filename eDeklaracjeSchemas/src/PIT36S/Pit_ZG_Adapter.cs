/*
 * Builds one PIT_ZG attachment from a Document. The country from field 6 goes into P_7, and
 * positions 8 to 29 are then copied through SetFieldValue.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization.Advanced;
using Pity.Base.Documents;
using Pity;

namespace eDeklaracje.Schemas.PIT36S
{
    public class Pit_ZG_Adapter : AdapterCore
	{
		public static Zalacznik_PIT_ZG GetZalacznik_PIT_ZG(Document doc)
		{
			Zalacznik_PIT_ZG zal = new Zalacznik_PIT_ZG();
			zal.Naglowek = new TNaglowek_PIT_ZG();
			zal.Naglowek.KodFormularza = new TNaglowek_PIT_ZGKodFormularza();
			zal.Naglowek.WariantFormularza = 6;
			zal.PozycjeSzczegolowe = new Zalacznik_PIT_ZGPozycjeSzczegolowe();

			// Unlike the PIT_BR lookup, no default country is used here, so an unmatched code
			// stops serialization with an exception.
			var kc = GetCountryCode(doc, "6");
			if (kc == null)
				throw new Exception("Błąd pobierania kodu kraju z PIT-ZG");
			zal.PozycjeSzczegolowe.P_7 = (TKodKraju)kc;

			for (int id = 8; id <= 29; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}
			return zal;
		}

		/// <summary>
		/// The field's code is compared exactly, and case-sensitively, with TKodKraju names. A
		/// missing field is searched as an empty string, and no match returns null.
		/// </summary>
		public static TKodKraju? GetCountryCode(Document doc, string name)
		{
			string s = "";
			var pgField = (PageCountryField)doc.GetField(name);
			if (pgField != null)
			{
				s = pgField.GetCodeNumber();
			}
			foreach (TKodKraju code in Enum.GetValues(typeof(TKodKraju)))
			{
				if (code.ToString() == s)
					return code;
			}

			return null;
		}
	}
}
