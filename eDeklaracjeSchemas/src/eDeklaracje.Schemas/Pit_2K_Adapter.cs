using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas
{
    /// <summary>
    /// The PIT-2K attachment (variant 8) of PIT-37 and PIT-36; the spouse is added for a joint
    /// filing of the master document.
    /// </summary>
    public class Pit_2K_Adapter : AdapterCore
    {
        public static Zalacznik_PIT2K GetZalacznik_PIT_2K(Document doc)
        {
            Zalacznik_PIT2K zalacznik = new Zalacznik_PIT2K()
            {
                Naglowek = new TNaglowek_PIT2K() { WariantFormularza = 8, KodFormularza = new TNaglowek_PIT2KKodFormularza() },
                Podmiot1 = new Zalacznik_PIT2KPodmiot1(),
                PozycjeSzczegolowe = new Zalacznik_PIT2KPozycjeSzczegolowe(),
            };
            SetOsoba(zalacznik.Podmiot1, doc, "Podatnik.Nip", "3");
            if (doc.MasterDocument.IsRazem)
            {
                zalacznik.Podmiot2 = new Zalacznik_PIT2KPodmiot2();
                SetOsoba(zalacznik.Podmiot2, doc, "Malzonek.Nip", "6");
            }
            for (sbyte i = 1; i <= 4; i++)
            {
                if (doc.ToBool("9." + i))
                {
                    zalacznik.PozycjeSzczegolowe.P_9 = i;
                    break;
                }
            }
            for (int i = 10; i <= 15; i++)
                SetFieldValue(doc, zalacznik.PozycjeSzczegolowe, i, true);
            return zalacznik;
        }

        /// <summary>
        /// The person's identifier from the tagged field and the name, first name and birth date
        /// from the three fields from nazwisko.
        /// </summary>
        private static void SetOsoba(TIdentyfikatorOsobyFizycznej1 osoba, Document doc, string tag, string nazwisko)
        {
            PageNipPeselField id = (PageNipPeselField)doc.GetTagField(tag);
            osoba.ItemElementName = id.IsNip() ? ItemChoiceType1.NIP : ItemChoiceType1.PESEL;
            osoba.Item = id.Text;
            int n = int.Parse(nazwisko);
            osoba.Nazwisko = doc.ToString(nazwisko);
            osoba.ImiePierwsze = doc.ToString((n + 1).ToString());
            osoba.DataUrodzenia = GetDate(doc.ToString((n + 2).ToString()));
        }
    }
}
