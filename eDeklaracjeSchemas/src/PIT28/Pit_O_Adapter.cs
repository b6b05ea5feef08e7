/*
 * Builds one PIT-O attachment from all PIT-O child documents. The first document supplies the
 * header (variant 23), the identity and the summary positions, while the D rows are gathered from
 * every document. The list must not be empty, since list[0] is read first, and the PIT-28 adapter
 * calls this only when at least one child exists.
 */
using System.Collections.Generic;
using Pit.Types;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT28
{
	public class Pit_O_Adapter : AdapterCore
    {
		public static Zalacznik_PIT_O GetZalacznik_PIT_O(List<Document> list)
		{
			Document doc = list[0];
			Zalacznik_PIT_O zalacznik_PIT_O = new Zalacznik_PIT_O();
			zalacznik_PIT_O.Naglowek = new TNaglowek_PIT_O();
			zalacznik_PIT_O.Naglowek.KodFormularza = new TNaglowek_PIT_OKodFormularza();
			zalacznik_PIT_O.Naglowek.WariantFormularza = 23;
			zalacznik_PIT_O.Podmiot1 = new Zalacznik_PIT_OPodmiot1
			{
				DataUrodzenia = GetDate(doc.ToString("7")),
				ImiePierwsze = doc.ToString("6"),
				Nazwisko = doc.ToString("5"),
				Item = doc.ToString("1").Replace("-", "")
			};
			if (((PageNipPeselField)doc.GetField("1")).IsNip())
			{
				zalacznik_PIT_O.Podmiot1.ItemElementName = ItemChoiceType.NIP;
			}
			else
			{
				zalacznik_PIT_O.Podmiot1.ItemElementName = ItemChoiceType.PESEL;
			}
			zalacznik_PIT_O.PozycjeSzczegolowe = new Zalacznik_PIT_OPozycjeSzczegolowe();
			// Steps by 2, so positions 11, 13, and so on up to 27 are copied, nine in total. The
			// later loop likewise covers 32, 34 and 36.
			for (int i = 11; i <= 28; i += 2)
			{
				SetFieldValue(doc, zalacznik_PIT_O.PozycjeSzczegolowe, i, true);
			}
			// P_30 is written only with a non-empty P_29, and P_44 follows the same rule with
			// P_43.
			string text = doc.ToString("29");
			if (!string.IsNullOrEmpty(text))
			{
				zalacznik_PIT_O.PozycjeSzczegolowe.P_29 = text;
				zalacznik_PIT_O.PozycjeSzczegolowe.P_30 = doc.ToDecimal("30");
				zalacznik_PIT_O.PozycjeSzczegolowe.P_30Specified = true;
			}
			for (int j = 32; j <= 37; j += 2)
			{
				SetFieldValue(doc, zalacznik_PIT_O.PozycjeSzczegolowe, j, true);
			}
			decimal kwota41 = doc.ToDecimal("41");
			if (kwota41 > 0m)
			{
				zalacznik_PIT_O.PozycjeSzczegolowe.P_41 = kwota41;
				zalacznik_PIT_O.PozycjeSzczegolowe.P_41Specified = true;
			}
			text = doc.ToString("43");
			if (!string.IsNullOrEmpty(text))
			{
				zalacznik_PIT_O.PozycjeSzczegolowe.P_43 = text;
				zalacznik_PIT_O.PozycjeSzczegolowe.P_44 = doc.ToDecimal("44");
				zalacznik_PIT_O.PozycjeSzczegolowe.P_44Specified = true;
			}
			zalacznik_PIT_O.PozycjeSzczegolowe.P_46 = doc.ToDecimal("46");
			zalacznik_PIT_O.PozycjeSzczegolowe.P_4 = 1;
			zalacznik_PIT_O.PozycjeSzczegolowe.P_4Specified = true;
			// Each document contributes up to five rows, D1 to D5, and a row is kept only when
			// IsAllEntered accepts both D{k}.1 and D{k}.4. Rows follow document order and then row
			// order, so two documents with rows 1 and 3 filled give four entries. The country is
			// always PL, and P_D4 is set only for a positive amount.
			List<Zalacznik_PIT_OPozycjeSzczegoloweP_D> pozycjeD = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_D>();
			foreach (Document item in list)
			{
				for (int k = 1; k <= 5; k++)
				{
					if (!item.IsAllEntered(string.Format("D{0}.1", k), string.Format("D{0}.4", k)))
					{
						continue;
					}
					Zalacznik_PIT_OPozycjeSzczegoloweP_D pozycjaD = new Zalacznik_PIT_OPozycjeSzczegoloweP_D
					{
						P_D1 = item.GetField(string.Format("D{0}.1", k)).Value.ToString(),
						P_D3 = TKodKraju.PL
					};
					decimal kwotaD4 = item.ToDecimal(string.Format("D{0}.4", k));
					if (kwotaD4 > 0m)
					{
						pozycjaD.P_D4 = kwotaD4;
					}
					pozycjeD.Add(pozycjaD);
				}
			}
			if (pozycjeD.Count > 0)
			{
				zalacznik_PIT_O.PozycjeSzczegolowe.P_D = pozycjeD.ToArray();
			}
			return zalacznik_PIT_O;
        }
	}
}
