/*
 * Builds a PIT-ZG attachment from one document. It fixes header variant 6 and builds the subject
 * from fields 1, 3, 4 and 5 with the NIP/PESEL choice from IsNip. GetCountryCode turns the country
 * field into a TKodKraju stored as P_7, and positions 8 to 29 are then copied through
 * SetFieldValue. A country that maps to no enum member stops the build with an exception, before
 * any numbered position is copied.
 */
using eDeklaracje.Schemas.PIT36;
using Pity;
using Pity.Base;
using Pity.Base.Documents;
using System;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_ZG_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_ZG GetZalacznik_PIT_ZG(Document doc)
        {
            Zalacznik_PIT_ZG zalacznikPIT_ZG = new Zalacznik_PIT_ZG();
            zalacznikPIT_ZG.Naglowek = new TNaglowek_PIT_ZG();
            zalacznikPIT_ZG.Naglowek.KodFormularza = new TNaglowek_PIT_ZGKodFormularza();
            zalacznikPIT_ZG.Naglowek.WariantFormularza = 6;

            zalacznikPIT_ZG.Podmiot1 = new TIdentyfikatorOsobyFizycznej1();
            zalacznikPIT_ZG.Podmiot1.Nazwisko = doc.ToString("3");
            zalacznikPIT_ZG.Podmiot1.ImiePierwsze = doc.ToString("4");
            zalacznikPIT_ZG.Podmiot1.DataUrodzenia = doc.ToDateTime("5");
            PageNipPeselField NipPesel = (PageNipPeselField)doc.GetField("1");
            if (NipPesel.IsNip())
            {
                zalacznikPIT_ZG.Podmiot1.ItemElementName = ItemChoiceType1.NIP;
            }
            else
            {
                zalacznikPIT_ZG.Podmiot1.ItemElementName = ItemChoiceType1.PESEL;
            }
            zalacznikPIT_ZG.Podmiot1.Item = NipPesel.Value.ToString();
            
            zalacznikPIT_ZG.PozycjeSzczegolowe = new Zalacznik_PIT_ZGPozycjeSzczegolowe();

            // Field "6" feeds position P_7, so the field key and the position number differ here.
            Nullable<TKodKraju> val = GetCountryCode(doc, "6");
            if (!val.HasValue)
            {
                throw new Exception("Błąd pobierania kodu kraju z PIT-ZG");
            }

            zalacznikPIT_ZG.PozycjeSzczegolowe.P_7 = val.Value;

            // Copies positions 8 through 29 by number.
            for (int i = 8; i <= 29; i++)
            {
                SetFieldValue(doc, zalacznikPIT_ZG.PozycjeSzczegolowe, i, true);
            }

            return zalacznikPIT_ZG;
        }

        /// <summary>
        /// Casts the field to PageCountryField and takes its GetCodeNumber text. It then compares
        /// that text with each TKodKraju member's name from ToString and returns the first match,
        /// or null when none matches.
        /// </summary>
        public static Nullable<TKodKraju> GetCountryCode(Document doc, string name)
        {
            string kodIso = "";
            PageCountryField cc = (PageCountryField)doc.GetField(name);
            if (cc != null)
            {
                kodIso = cc.GetCodeNumber();
            }
            foreach (object i in Enum.GetValues(typeof(TKodKraju)))
            {
                if (i.ToString() == kodIso)
                {
                    return (Nullable<TKodKraju>)i;
                }
            }
            return null;
        }
    }
}
