/*
 * Builds one PIT_BR attachment object from a Document for the main adapter's attachment step.
 * Radio-style pairs such as "54.1"/"54.2" are mapped to 1 or 2, and ranges of positions go through
 * SetFieldValue. Up to three F rows are read when box 61 is ticked. KodKraju turns a country field
 * into a TKodKraju and falls back to PL.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization.Advanced;
using Pity.Base.Documents;
using Pity;

namespace eDeklaracje.Schemas.PIT36S
{
	public class Pit_BR_Adapter : AdapterCore
	{
		public static Zalacznik_PIT_BR GetZalacznik_PIT_BR(Document doc)
		{
			Zalacznik_PIT_BR zal = new Zalacznik_PIT_BR();
			zal.Naglowek = new TNaglowek_PIT_BR();
			zal.Naglowek.KodFormularza = new TNaglowek_PIT_BRKodFormularza();
			zal.Naglowek.WariantFormularza = 3;

			zal.PozycjeSzczegolowe = new Zalacznik_PIT_BRPozycjeSzczegolowe();
			// Dates 10 and 11 and choice 12 belong only to the 9.1 branch. 9.2 sets just P_9 = 2,
			// and with neither box ticked P_9 keeps its default.
			if (doc.ToBool("9.1"))
			{
				zal.PozycjeSzczegolowe.P_9 = 1;

				zal.PozycjeSzczegolowe.P_10 = doc.ToDateTime("10");
				zal.PozycjeSzczegolowe.P_10Specified = true;

				zal.PozycjeSzczegolowe.P_11 = doc.ToDateTime("11");
				zal.PozycjeSzczegolowe.P_11Specified = true;

				if (doc.ToBool("12.1"))
				{
					zal.PozycjeSzczegolowe.P_12 = 1;
					zal.PozycjeSzczegolowe.P_12Specified = true;
				}
				// This check runs after 12.1, so when both boxes are ticked P_12 ends as 2.
				if (doc.ToBool("12.2"))
				{
					zal.PozycjeSzczegolowe.P_12 = 2;
					zal.PozycjeSzczegolowe.P_12Specified = true;
				}
			}
			else if (doc.ToBool("9.2")) 
			{
				zal.PozycjeSzczegolowe.P_9 = 2;
			}

			for (int id = 13; id <= 51; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}
			zal.PozycjeSzczegolowe.P_52 = doc.ToString("52");
			zal.PozycjeSzczegolowe.P_53 = doc.ToString("53");

			// Here "x.1" wins, because it is tested first and "x.2" is tested only in the else
			// branch. Positions 59 and 60 follow the same rule.
			if (doc.ToBool("54.1"))
				zal.PozycjeSzczegolowe.P_54 = 1;
			else if (doc.ToBool("54.2"))
				zal.PozycjeSzczegolowe.P_54 = 2;

			for (int id = 55; id <= 58; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}

			if (doc.ToBool("59.1"))
				zal.PozycjeSzczegolowe.P_59 = 1;
			else if (doc.ToBool("59.2"))
				zal.PozycjeSzczegolowe.P_59 = 2;

			if (doc.ToBool("60.1"))
				zal.PozycjeSzczegolowe.P_60 = 1;
			else if (doc.ToBool("60.2"))
				zal.PozycjeSzczegolowe.P_60 = 2;

			if (doc.ToBool("61"))
			{
				zal.PozycjeSzczegolowe.P_61 = 1;
				zal.PozycjeSzczegolowe.P_61Specified = true;

				List<Zalacznik_PIT_BRPozycjeSzczegoloweP_F> list = new List<Zalacznik_PIT_BRPozycjeSzczegoloweP_F>();
				// A row is added only when its F{i}.63 field is non-empty, so filling rows 1 and 3
				// gives a two-entry array. With no rows, P_F stays null.
				for (int i = 1; i <= 3; ++i)
				{
					string s = doc.ToString(string.Format("F{0}.63", i));
					if (!String.IsNullOrEmpty(s))
					{
						Zalacznik_PIT_BRPozycjeSzczegoloweP_F item = new Zalacznik_PIT_BRPozycjeSzczegoloweP_F();
						item.P_F63 = s;
						item.P_F64A = KodKraju(string.Format("F{0}.64", i), doc);
						// The row's name, country and address come from the F-prefixed fields of
						// the same index.
						item.P_F65 = doc.ToString(string.Format("F{0}.65", i));
						item.P_F66 = doc.ToString(string.Format("F{0}.66", i));
						item.P_F67 = doc.ToString(string.Format("F{0}.67", i));
						item.P_F68 = doc.ToString(string.Format("F{0}.68", i));
						item.P_F69 = doc.ToString(string.Format("F{0}.69", i));
						item.P_F70 = doc.ToString(string.Format("F{0}.70", i));
						item.P_F71 = doc.ToString(string.Format("F{0}.71", i));
						item.P_F72 = doc.ToString(string.Format("F{0}.72", i));
						item.P_F73 = doc.ToString(string.Format("F{0}.73", i));

						list.Add(item);
					}
				}

				if (list.Count > 0)
					zal.PozycjeSzczegolowe.P_F = list.ToArray();
			}

			if (doc.ToBool("62"))
			{
				zal.PozycjeSzczegolowe.P_62 = 1;
				zal.PozycjeSzczegolowe.P_62Specified = true;
			}

			return zal;
		}

		/// <summary>
		/// The field's code is matched case-insensitively against TKodKraju names. Both a missing
		/// field and an unmatched code give PL rather than an error.
		/// </summary>
		public static TKodKraju KodKraju(string field_nr, Document doc)
		{
			PageCountryField field = (PageCountryField)doc.GetField(field_nr);

			if (field == null)
				return TKodKraju.PL;

			string s = field.GetCodeNumber();

			foreach (TKodKraju code in Enum.GetValues(typeof(TKodKraju)))
			{
				if (code.ToString().ToUpper() == s.ToUpper())
					return code;
			}

			return TKodKraju.PL;
		}
		
	}
}
