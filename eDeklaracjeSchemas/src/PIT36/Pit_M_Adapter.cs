/*
 * Builds a PIT-M attachment from one document. It fixes header variant 7, builds the subject from
 * fields 1, 3, 4 and 5 with the NIP/PESEL choice taken from IsNip, and copies every detail
 * position from 6 to 53 through SetFieldValue.
 */
using eDeklaracje.Schemas.PIT36;
using Pity;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_M_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_M GetZalacznik_PIT_M(Pity.Base.Documents.Document doc)
        {

            Zalacznik_PIT_M pit_m = new Zalacznik_PIT_M();
            pit_m.Naglowek = new TNaglowek_PIT_M();
            pit_m.Naglowek.KodFormularza = new TNaglowek_PIT_MKodFormularza();
            pit_m.Naglowek.WariantFormularza = 7;
            pit_m.Podmiot1 = new Zalacznik_PIT_MPodmiot1();
            PageNipPeselField NipPesel = (PageNipPeselField)doc.GetField("1");
            if (NipPesel.IsNip())
            {
                pit_m.Podmiot1.ItemElementName = ItemChoiceType1.NIP;
            }
            else
            {
                pit_m.Podmiot1.ItemElementName = ItemChoiceType1.PESEL;
            }

            // The identifier is taken exactly as stored. Dashes are not removed, unlike in the
            // PIT-D adapter.
            pit_m.Podmiot1.Item = NipPesel.Value.ToString();
            pit_m.Podmiot1.Nazwisko = doc.ToString("3");
            pit_m.Podmiot1.ImiePierwsze = doc.ToString("4");
            pit_m.Podmiot1.DataUrodzenia = doc.ToDateTime("5");
            pit_m.PozycjeSzczegolowe = new Zalacznik_PIT_MPozycjeSzczegolowe();


            // Each of the 48 positions from 6 to 53 is copied by its number, with no hand-coded
            // exceptions.
            for (int i = 6; i <= 53; i++)
            {
                SetFieldValue(doc, pit_m.PozycjeSzczegolowe, i, true);
            }

            return pit_m;
        }
    }
}
