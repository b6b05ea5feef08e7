/*
 * Converts a PIT-D child document into the Zalacznik_PIT_D attachment that the PIT-37 adapter
 * places under Zalaczniki. The taxpayer comes from fields 1 and 4 to 6. The spouse comes from
 * fields 2 and 7 to 9, and only when the master document is a joint return. Positions 10 to 16 and
 * 27 to 35 are bulk-copied through SetFieldValue around a hand-coded block for 17 to 26.
 */
using System;
using Pity.Base.Documents;
using Pity;
using Pit.Types;

namespace eDeklaracje.Schemas.PIT37
{
	public class Pit_D_Adapter : AdapterCore
	{
		/// <summary>
		/// Field numbers here are local to the PIT-D form. doc.MasterDocument must be set, because
		/// its IsRazem decides whether Podmiot2 is written.
		/// </summary>
		public static Zalacznik_PIT_D GetZalacznik_PIT_D(Document doc)
		{
			Zalacznik_PIT_D schema = new Zalacznik_PIT_D()
			{
				Naglowek = new TNaglowek_PIT_D()
				{
					KodFormularza = new TNaglowek_PIT_DKodFormularza(),
					WariantFormularza = 27,
				},
				PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe()
			};

			// Podmiot #1
			Zalacznik_PIT_DPodmiot1 Podmiot1 = new Zalacznik_PIT_DPodmiot1()
			{
				ImiePierwsze = doc.GetField("5").Value.ToString(),
				Nazwisko = doc.GetField("4").Value.ToString(),
				DataUrodzenia = AdapterCore.GetDate(doc.ToString("6")),
			};

			if (((PageNipPeselField)doc.GetField("1")).IsNip())
			{
				Podmiot1.ItemElementName = ItemChoiceType1.NIP;
			}
			else
			{
				Podmiot1.ItemElementName = ItemChoiceType1.PESEL;
			}

			// Dashes are stripped, so the identifier is written as digits only.
			Podmiot1.Item = doc.GetField("1").Value.ToString().Replace("-", "");
			schema.Podmiot1 = Podmiot1;

			if (doc.MasterDocument.IsRazem)
			{
				Zalacznik_PIT_DPodmiot2 Podmiot2 = new Zalacznik_PIT_DPodmiot2()
				{
					ImiePierwsze = doc.GetField("8").Value.ToString(),
					Nazwisko = doc.GetField("7").Value.ToString(),
					DataUrodzenia = AdapterCore.GetDate(doc.GetField("9").Value),
				};
				if (((PageNipPeselField)doc.GetField("2")).IsNip())
				{
					Podmiot2.ItemElementName = ItemChoiceType1.NIP;
				}
				else
				{
					Podmiot2.ItemElementName = ItemChoiceType1.PESEL;
				}

				Podmiot2.Item = doc.GetField("2").Value.ToString().Replace("-", "");
				schema.Podmiot2 = Podmiot2;
			}

			schema.PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe();
			for (int i = 10; i <= 16; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			// Field 17 gates positions 18 to 26, so with 17 empty none of them is written. P_18
			// and P_20 appear only when positive, and P_19 only alongside a positive P_20. P_21 to
			// P_26 are always specified, even at zero.
			string strVal = doc.ToString("17");
			if (!string.IsNullOrEmpty(strVal))
			{
				schema.PozycjeSzczegolowe.P_17 = strVal;

				decimal decVal = doc.ToDecimal("18");
				if (decVal > 0)
				{
					schema.PozycjeSzczegolowe.P_18 = decVal;
					schema.PozycjeSzczegolowe.P_18Specified = true;
				}

				decVal = doc.ToDecimal("20");
				if (decVal > 0)
				{
					schema.PozycjeSzczegolowe.P_20 = decVal;
					schema.PozycjeSzczegolowe.P_20Specified = true;
					schema.PozycjeSzczegolowe.P_19 = doc.ToDecimal("19");
					schema.PozycjeSzczegolowe.P_19Specified = true;
				}

				schema.PozycjeSzczegolowe.P_21 = doc.ToDecimal("21");
				schema.PozycjeSzczegolowe.P_21Specified = true;

				schema.PozycjeSzczegolowe.P_22 = doc.ToDecimal("22");
				schema.PozycjeSzczegolowe.P_22Specified = true;

				schema.PozycjeSzczegolowe.P_23 = doc.ToDecimal("23");
				schema.PozycjeSzczegolowe.P_23Specified = true;

				schema.PozycjeSzczegolowe.P_24 = doc.ToDecimal("24");
				schema.PozycjeSzczegolowe.P_24Specified = true;

				schema.PozycjeSzczegolowe.P_25 = doc.ToDecimal("25");
				schema.PozycjeSzczegolowe.P_25Specified = true;

				schema.PozycjeSzczegolowe.P_26 = doc.ToDecimal("26");
				schema.PozycjeSzczegolowe.P_26Specified = true;
			}

			for (int i = 27; i <= 35; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			return schema;
		}

	}
}
