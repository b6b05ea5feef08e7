/*
 * Builds one PIT/B attachment from a child Document, for use in the PIT-36 attachments. It sets
 * header variant 16 and the person from fields 1, 4, 5 and 6. Grouped position ranges are copied
 * only when their leading fields are all entered. It then sets four decimal totals and two radio
 * choices.
 */
namespace eDeklaracje.Schemas.PIT36 {
    using Pity;
    using Pity.Base.Documents;

    public class Pit_B_Adapter : AdapterCore {
        public static Zalacznik_PIT_B GetZalacznik_PIT_B(Document doc) {
            Zalacznik_PIT_B e = new Zalacznik_PIT_B();
            e.Naglowek = new TNaglowek_PIT_B();
            e.Podmiot1 = GetPodmiot(doc);

            e.Naglowek.KodFormularza = new TNaglowek_PIT_BKodFormularza();
            e.Naglowek.WariantFormularza = 16;
            e.PozycjeSzczegolowe = new Zalacznik_PIT_BPozycjeSzczegolowe();
            // P_3 takes the raw field value's ToString, with no empty check.
            e.PozycjeSzczegolowe.P_3 = doc.GetField("3").Value.ToString();
            // Each row range is copied only when IsAllEntered holds for its leading fields. For
            // example, 7–9 entered copies 7 through 12, and if not, the whole row stays unset.
            // These calls pass false to SetFieldValue, where the PIT-36 and PIT/BR ranges pass
            // true.
            if (doc.IsAllEntered(7, 9)) {
                for (int i = 7; i <= 12; i++) {
                    AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, false);
                }
            }

            if (doc.IsAllEntered(13, 15)) {
                for (int i = 13; i <= 18; i++) {
                    AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, false);
                }
            }

            if (doc.IsAllEntered(19, 23)) {
                for (int i = 19; i <= 29; i++) {
                    AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, false);
                }
            }

            if (doc.IsAllEntered(30, 34)) {
                for (int i = 30; i <= 40; i++) {
                    AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, false);
                }
            }

            if (doc.IsAllEntered(41, 45)) {
                for (int i = 41; i <= 51; i++) {
                    AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, false);
                }
            }

            // Totals 52–55 are always written as decimals, zero included.
            e.PozycjeSzczegolowe.P_52 = doc.ToDecimal("52");
            e.PozycjeSzczegolowe.P_53 = doc.ToDecimal("53");

            e.PozycjeSzczegolowe.P_54 = doc.ToDecimal("54");
            e.PozycjeSzczegolowe.P_55 = doc.ToDecimal("55");

            // Radio pairs 56 and 57: option .1 gives 1, option .2 gives 2, and with neither
            // checked the default is kept.
            if (doc.ToBool("56.1")) {
                e.PozycjeSzczegolowe.P_56 = 1;
            } else if (doc.ToBool("56.2")) {
                e.PozycjeSzczegolowe.P_56 = 2;
            }

            if (doc.ToBool("57.1")) {
                e.PozycjeSzczegolowe.P_57 = 1;
            } else if (doc.ToBool("57.2")) {
                e.PozycjeSzczegolowe.P_57 = 2;
            }

            return e;
        }

        /// <summary>
        /// Identity comes from fields 1, 4, 5 and 6 of this form.
        /// </summary>
        private static TIdentyfikatorOsobyFizycznej2 GetPodmiot(Document doc)
        {
            TIdentyfikatorOsobyFizycznej2 i = new TIdentyfikatorOsobyFizycznej2();
            i.NIP = doc.ToString("1");
            i.Nazwisko = doc.ToString("4");
            i.ImiePierwsze = doc.ToString("5");
            i.DataUrodzenia = doc.ToDateTime("6");
            return i;
        }

    }
}
