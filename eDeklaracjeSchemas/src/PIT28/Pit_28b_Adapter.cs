/*
 * Builds a Zalacznik_PIT28_B attachment from one child document, with the fixed header variant 15.
 * The detailed positions are handed to SetFieldValue in three ranges.
 */
using Pit.Types;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT28
{
	public class Pit_28b_Adapter : AdapterCore
    {
		public static Zalacznik_PIT28_B GetZalacznik_PIT28_B(Document doc)
        {
			Zalacznik_PIT28_B zalacznik_PIT28_B = new Zalacznik_PIT28_B();
			zalacznik_PIT28_B.Naglowek = new TNaglowek_PIT28_B();
			zalacznik_PIT28_B.Naglowek.KodFormularza = new TNaglowek_PIT28_BKodFormularza();
			zalacznik_PIT28_B.Naglowek.WariantFormularza = 15;
			zalacznik_PIT28_B.PozycjeSzczegolowe = new Zalacznik_PIT28_BPozycjeSzczegolowe();
			for (int i = 6; i <= 35; i++)
			{
				SetFieldValue(doc, zalacznik_PIT28_B.PozycjeSzczegolowe, i, true);
			}
			// Positions 36 to 64 are copied only when position 36 has text; otherwise the whole
			// block stays unset, while 6 to 35 and 65 to 76 are always processed.
			if (!string.IsNullOrEmpty(doc.ToString("36")))
			{
				for (int j = 36; j <= 64; j++)
				{
					SetFieldValue(doc, zalacznik_PIT28_B.PozycjeSzczegolowe, j, true);
				}
			}
			for (int k = 65; k <= 76; k++)
			{
				SetFieldValue(doc, zalacznik_PIT28_B.PozycjeSzczegolowe, k, true);
			}
			return zalacznik_PIT28_B;
		}
    }
}
