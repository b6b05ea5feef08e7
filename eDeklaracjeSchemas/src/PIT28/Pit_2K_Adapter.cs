/*
 * Maps a PIT-2K child document onto its attachment object with header variant 8. The taxpayer
 * comes from positions 3 to 5, and a second person from positions 6 to 8 is added when the master
 * document's IsRazem is true. Detailed positions 9 to 15 follow. The PIT-28 adapter calls this
 * with the first PIT-2K child only.
 */
using Pit.Types;
using Pity;

namespace eDeklaracje.Schemas.PIT28
{
	public class Pit_2K_Adapter : AdapterCore
    {
		public static Zalacznik_PIT2K GetZalacznik_PIT_2K(Pity.Base.Documents.Document doc)
		{
			Zalacznik_PIT2K zalacznik_PIT2K = new Zalacznik_PIT2K();
			zalacznik_PIT2K.Naglowek = new TNaglowek_PIT2K();
			zalacznik_PIT2K.Naglowek.WariantFormularza = 8;
			zalacznik_PIT2K.Naglowek.KodFormularza = new TNaglowek_PIT2KKodFormularza();
			zalacznik_PIT2K.Podmiot1 = new Zalacznik_PIT2KPodmiot1
			{
				DataUrodzenia = GetDate(doc.ToString("5")),
				ImiePierwsze = doc.ToString("4"),
				Nazwisko = doc.ToString("3")
			};
			// The identifier kind comes from the tag field's IsNip. Its value is written as
			// stored, without the dash removal done in the other adapters.
			PageNipPeselField pageNipPeselField = (PageNipPeselField)doc.GetTagField("Podatnik.Nip");
			if (pageNipPeselField.IsNip())
			{
				zalacznik_PIT2K.Podmiot1.ItemElementName = ItemChoiceType.NIP;
			}
			else
			{
				zalacznik_PIT2K.Podmiot1.ItemElementName = ItemChoiceType.PESEL;
			}
			zalacznik_PIT2K.Podmiot1.Item = pageNipPeselField.Value.ToString();
			if (doc.MasterDocument.IsRazem)
			{
				zalacznik_PIT2K.Podmiot2 = new Zalacznik_PIT2KPodmiot2
				{
					DataUrodzenia = GetDate(doc.ToString("8")),
					ImiePierwsze = doc.ToString("7"),
					Nazwisko = doc.ToString("6")
				};
				PageNipPeselField pageNipPeselField2 = (PageNipPeselField)doc.GetTagField("Malzonek.Nip");
				if (pageNipPeselField2.IsNip())
				{
					zalacznik_PIT2K.Podmiot2.ItemElementName = ItemChoiceType.NIP;
				}
				else
				{
					zalacznik_PIT2K.Podmiot2.ItemElementName = ItemChoiceType.PESEL;
				}
				zalacznik_PIT2K.Podmiot2.Item = pageNipPeselField2.Value.ToString();
			}
			zalacznik_PIT2K.PozycjeSzczegolowe = new Zalacznik_PIT2KPozycjeSzczegolowe();
			// The first ticked box of 9.1 to 9.4 decides P_9, and with none ticked P_9 keeps its
			// default.
			if (doc.ToBool("9.1"))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_9 = 1;
			}
			else if (doc.ToBool("9.2"))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_9 = 2;
			}
			else if (doc.ToBool("9.3"))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_9 = 3;
			}
			else if (doc.ToBool("9.4"))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_9 = 4;
			}
			zalacznik_PIT2K.PozycjeSzczegolowe.P_10 = doc.ToDecimal("10");
			zalacznik_PIT2K.PozycjeSzczegolowe.P_11 = doc.ToDecimal("11");
			// P_12 and P_13 are set only when non-empty, while P_14 is assigned even when empty,
			// and P_10, P_11 and P_15 are always set.
			string text = doc.ToString("12");
			if (!string.IsNullOrEmpty(text))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_12 = text;
			}
			text = doc.ToString("13");
			if (!string.IsNullOrEmpty(text))
			{
				zalacznik_PIT2K.PozycjeSzczegolowe.P_13 = text;
			}
			text = doc.ToString("14");
			zalacznik_PIT2K.PozycjeSzczegolowe.P_14 = text;
			zalacznik_PIT2K.PozycjeSzczegolowe.P_15 = doc.ToDecimal("15");
			return zalacznik_PIT2K;
		}
    }
}
