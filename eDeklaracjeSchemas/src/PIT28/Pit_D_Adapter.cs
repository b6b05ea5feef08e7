/*
 * Builds the PIT-D attachment from one child document with header variant 27. The taxpayer
 * identity comes from fields 1 and 4 to 6. A second person from fields 2 and 7 to 9 is added when
 * the master document's IsRazem is true. Positions 10 to 16 and 27 to 35 go through SetFieldValue,
 * while 17 to 26 are filled by hand because they depend on position 17.
 */
using Pit.Types;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT28
{
	public class Pit_D_Adapter : AdapterCore
	{
		public static Zalacznik_PIT_D GetZalacznik_PIT_D(Document doc)
        {
			Zalacznik_PIT_D zalacznik_PIT_D =
				new Zalacznik_PIT_D
				{
					Naglowek = new TNaglowek_PIT_D
					{
						KodFormularza = new TNaglowek_PIT_DKodFormularza(),
						WariantFormularza = 27
					}
					,
					PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe()
				};
			Zalacznik_PIT_DPodmiot1 zalacznik_PIT_DPodmiot = new Zalacznik_PIT_DPodmiot1
			{
				ImiePierwsze = doc.GetField("5").Value.ToString(),
				Nazwisko = doc.GetField("4").Value.ToString(),
				DataUrodzenia = GetDate(doc.ToString("6"))
			};
			// Field 1 supplies both the NIP/PESEL element name and the value, with dashes
			// stripped.
			if (((PageNipPeselField)doc.GetField("1")).IsNip())
			{
				zalacznik_PIT_DPodmiot.ItemElementName = ItemChoiceType.NIP;
			}
			else
			{
				zalacznik_PIT_DPodmiot.ItemElementName = ItemChoiceType.PESEL;
			}
			zalacznik_PIT_DPodmiot.Item = doc.GetField("1").Value.ToString().Replace("-", "");
			zalacznik_PIT_D.Podmiot1 = zalacznik_PIT_DPodmiot;
			if (doc.MasterDocument.IsRazem)
			{
				Zalacznik_PIT_DPodmiot2 zalacznik_PIT_DPodmiot2 = new Zalacznik_PIT_DPodmiot2
				{
					ImiePierwsze = doc.GetField("8").Value.ToString(),
					Nazwisko = doc.GetField("7").Value.ToString(),
					DataUrodzenia = GetDate(doc.GetField("9").Value)
				};
				// The second person follows the same rule using field 2.
				if (((PageNipPeselField)doc.GetField("2")).IsNip())
				{
					zalacznik_PIT_DPodmiot2.ItemElementName = ItemChoiceType.NIP;
				}
				else
				{
					zalacznik_PIT_DPodmiot2.ItemElementName = ItemChoiceType.PESEL;
				}
				zalacznik_PIT_DPodmiot2.Item = doc.GetField("2").Value.ToString().Replace("-", "");
				zalacznik_PIT_D.Podmiot2 = zalacznik_PIT_DPodmiot2;
			}
			zalacznik_PIT_D.PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe();
			for (int i = 10; i <= 16; i++)
			{
				SetFieldValue(doc, zalacznik_PIT_D.PozycjeSzczegolowe, i, true);
			}
			// The 18 to 26 block is written only when 17 has text. P_18 needs a positive amount,
			// and P_19 is written only when P_20 is positive, so 19 = 40 with 20 = 0 is dropped.
			// P_21 to P_26 are flagged Specified and therefore written even when zero.
			string text = doc.ToString("17");
			if (!string.IsNullOrEmpty(text))
			{
				zalacznik_PIT_D.PozycjeSzczegolowe.P_17 = text;
				decimal kwota = doc.ToDecimal("18");
				if (kwota > 0m)
				{
					zalacznik_PIT_D.PozycjeSzczegolowe.P_18 = kwota;
					zalacznik_PIT_D.PozycjeSzczegolowe.P_18Specified = true;
				}
				kwota = doc.ToDecimal("20");
				if (kwota > 0m)
				{
					zalacznik_PIT_D.PozycjeSzczegolowe.P_20 = kwota;
					zalacznik_PIT_D.PozycjeSzczegolowe.P_20Specified = true;
					zalacznik_PIT_D.PozycjeSzczegolowe.P_19 = doc.ToDecimal("19");
					zalacznik_PIT_D.PozycjeSzczegolowe.P_19Specified = true;
				}
				zalacznik_PIT_D.PozycjeSzczegolowe.P_21 = doc.ToDecimal("21");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_21Specified = true;
				zalacznik_PIT_D.PozycjeSzczegolowe.P_22 = doc.ToDecimal("22");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_22Specified = true;
				zalacznik_PIT_D.PozycjeSzczegolowe.P_23 = doc.ToDecimal("23");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_23Specified = true;
				zalacznik_PIT_D.PozycjeSzczegolowe.P_24 = doc.ToDecimal("24");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_24Specified = true;
				zalacznik_PIT_D.PozycjeSzczegolowe.P_25 = doc.ToDecimal("25");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_25Specified = true;
				zalacznik_PIT_D.PozycjeSzczegolowe.P_26 = doc.ToDecimal("26");
				zalacznik_PIT_D.PozycjeSzczegolowe.P_26Specified = true;
			}
			for (int j = 27; j <= 35; j++)
			{
				SetFieldValue(doc, zalacznik_PIT_D.PozycjeSzczegolowe, j, true);
			}
			return zalacznik_PIT_D;
        }
	}
}
