/*
 * Builds the PIT/ZG attachment from a Pity document, taking a country code from field 6 and the
 * amounts 30 and 31. The country must resolve to a TKodKraju member. Otherwise building the
 * attachment fails with an exception rather than falling back to a default.
 */
using System;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36L
{
    public class Pit_ZG_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_ZG GetZalacznik_PIT_ZG(Document doc)
        {
            var pit_zg = new Zalacznik_PIT_ZG();

            pit_zg.Naglowek = new TNaglowek_PIT_ZG();
            pit_zg.Naglowek.KodFormularza = new TNaglowek_PIT_ZGKodFormularza();
            pit_zg.Naglowek.WariantFormularza = 6;

            pit_zg.PozycjeSzczegolowe = new Zalacznik_PIT_ZGPozycjeSzczegolowe();

            var country_code = GetCountryCode(doc, "6");
            // Unlike KodKraju in the PIT/BR adapter, there is no PL fallback here: a missing or
            // unrecognised country aborts the whole conversion.
            if (!country_code.HasValue) throw new Exception("Błąd pobierania kodu kraju z PIT-ZG");

            pit_zg.PozycjeSzczegolowe.P_7 = country_code.Value;

            pit_zg.PozycjeSzczegolowe.P_30 = doc.ToDecimal("30");
            pit_zg.PozycjeSzczegolowe.P_31 = doc.ToDecimal("31");
            return pit_zg;
        }

        /// <summary>
        /// Looks for the enum member whose name equals the field's code exactly, with
        /// case-sensitive comparison. Returns null when nothing matches. A missing field leaves the
        /// code empty, which matches no member name, so it also yields null.
        /// </summary>
        public static TKodKraju? GetCountryCode(Document doc, string name)
        {
            String country_nr = "";

            var country = ((Pity.PageCountryField)doc.GetField(name));
            if (country != null)
                country_nr = country.GetCodeNumber();

            foreach (object tk in Enum.GetValues(typeof(TKodKraju)))
            {
                if (tk.ToString() == country_nr)
                    return (TKodKraju)tk;
            }

            return null;
        }

    }
}
