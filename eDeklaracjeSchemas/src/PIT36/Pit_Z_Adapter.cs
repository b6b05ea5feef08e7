/*
 * Builds a PIT-Z attachment from one document. It fixes header variant 7 and builds the subject
 * with GetPodmiot. Positions 6 to 26 and 29 to 35 are copied through SetFieldValue. Positions 27
 * and 28 are set by hand: 28 is emitted, zero included, only when the text of 27 is non-empty.
 */
using eDeklaracje.Schemas.PIT36;
using Pity;
using Pity.Base;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_Z_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_Z GetZalacznik_PIT_Z(Document doc)
        {

            Zalacznik_PIT_Z zgpit = new Zalacznik_PIT_Z();
            zgpit.Naglowek = new TNaglowek_PIT_Z();
            zgpit.Naglowek.KodFormularza = new TNaglowek_PIT_ZKodFormularza();
            zgpit.Naglowek.WariantFormularza = 7;
            zgpit.Podmiot1 = GetPodmiot(doc);

            zgpit.PozycjeSzczegolowe = new Zalacznik_PIT_ZPozycjeSzczegolowe();

            for (int i = 6; i <= 26; i++)
            {
                SetFieldValue(doc, zgpit.PozycjeSzczegolowe, i, true);
            }

            string str = doc.ToString("27");
            // When position 27 is empty, both P_27 and P_28 are omitted.
            if (!string.IsNullOrEmpty(str))
            {
                zgpit.PozycjeSzczegolowe.P_27 = str;
                zgpit.PozycjeSzczegolowe.P_28 = doc.ToDecimal("28");
                zgpit.PozycjeSzczegolowe.P_28Specified = true;
            }

            for (int i = 29; i <= 35; i++)
            {
                SetFieldValue(doc, zgpit.PozycjeSzczegolowe, i, true);
            }

            return zgpit;
        }
        /// <summary>
        /// The subject is built from fields 1, 3, 4 and 5. The identifier always goes to NIP, with
        /// no NIP/PESEL choice, unlike the PIT-M and PIT-ZG adapters.
        /// </summary>
        private static TIdentyfikatorOsobyFizycznej2 GetPodmiot(Document doc)
        {
            return new TIdentyfikatorOsobyFizycznej2()
            {
                NIP = doc.ToString("1"),
                Nazwisko = doc.ToString("3"),
                ImiePierwsze = doc.ToString("4"),
                DataUrodzenia = doc.ToDateTime("5")
            };
        }
    }
}
