/*
 * Builds the PIT/Z attachment from a Pity document. Positions 6–26 and 29–35 are passed by number
 * to SetFieldValue, and the pair 27/28 is handled separately.
 */
using System;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36L
{
    public class Pit_Z_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_Z GetZalacznik_PIT_Z(Document doc)
        {
            var res = new Zalacznik_PIT_Z();

            res.Naglowek = new TNaglowek_PIT_Z();
            res.Naglowek.KodFormularza = new TNaglowek_PIT_ZKodFormularza();
            res.Naglowek.WariantFormularza = 7;

            res.PozycjeSzczegolowe = new Zalacznik_PIT_ZPozycjeSzczegolowe();

            for (int i = 6; i <= 26; i++)
            {
                SetFieldValue(doc, res.PozycjeSzczegolowe, i, true);
            }

            var p27 = doc.ToString("27");

            // Position 28 and its Specified flag are written only when text 27 is non-empty. An
            // amount entered in 28 without a 27 entry is dropped.
            if (!String.IsNullOrEmpty(p27))
            {
                res.PozycjeSzczegolowe.P_27 = p27;
                res.PozycjeSzczegolowe.P_28 = doc.ToDecimal("28");
                res.PozycjeSzczegolowe.P_28Specified = true;
            }


            for (int i = 29; i <= 35; i++)
            {
                SetFieldValue(doc, res.PozycjeSzczegolowe, i, true);
            }
            return res;
        }

    }
}
