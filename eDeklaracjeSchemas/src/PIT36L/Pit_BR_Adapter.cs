/*
 * Builds the PIT/BR attachment object from a filled Pity document by reading each position by its
 * field key and writing it into the header and detail sections. Paired checkbox keys such as
 * "9.1"/"9.2" become one numeric code, 1 or 2. Number ranges 13–51 and 55–58 go through the
 * inherited SetFieldValue, and up to three entity rows are gathered into P_F. Dates and some codes
 * are written together with their Specified flags, so an option left unticked stays unflagged.
 * KodKraju turns the country field of those rows into a TKodKraju value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace eDeklaracje.Schemas.PIT36L
{
    public class Pit_BR_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_BR GetZalacznik_PIT_BR(Pity.Base.Documents.Document doc)
        {
            Zalacznik_PIT_BR res = new Zalacznik_PIT_BR();

            res.Naglowek = new TNaglowek_PIT_BR();
            res.Naglowek.KodFormularza = new TNaglowek_PIT_BRKodFormularza();
            res.Naglowek.WariantFormularza = 3;

            res.PozycjeSzczegolowe = new Zalacznik_PIT_BRPozycjeSzczegolowe();

            // Dates 10 and 11 and the choice 12 are filled only when 9.1 is ticked. If both 9.1
            // and 9.2 are ticked, 9.1 takes priority and P_9 is 1.
            if (doc.ToBool("9.1"))
            {
                res.PozycjeSzczegolowe.P_9 = 1;

                res.PozycjeSzczegolowe.P_10 = doc.ToDateTime("10");
                res.PozycjeSzczegolowe.P_10Specified = true;

                res.PozycjeSzczegolowe.P_11 = doc.ToDateTime("11");
                res.PozycjeSzczegolowe.P_11Specified = true;

                if (doc.ToBool("12.1"))
                {
                    res.PozycjeSzczegolowe.P_12 = 1;
                    res.PozycjeSzczegolowe.P_12Specified = true;
                }
                // This is not an else-if. With both 12.1 and 12.2 ticked, P_12 first becomes 1 and
                // is then overwritten with 2.
                if (doc.ToBool("12.2"))
                {
                    res.PozycjeSzczegolowe.P_12 = 2;
                    res.PozycjeSzczegolowe.P_12Specified = true;
                }
            }
            else if (doc.ToBool("9.2"))
            {
                res.PozycjeSzczegolowe.P_9 = 2;
            }

            // Positions 13 through 51 are each passed by number to the inherited SetFieldValue.
            for (int i=13;i<=51;i++)
            {
                SetFieldValue(doc, res.PozycjeSzczegolowe, i, true);
            }

            res.PozycjeSzczegolowe.P_52 = doc.ToString("52");

            res.PozycjeSzczegolowe.P_53 = doc.ToString("53");

            // As with P_9, the .1 box wins over .2. If neither box is ticked, P_54 keeps its
            // default value.
            if (doc.ToBool("54.1"))
            {
                res.PozycjeSzczegolowe.P_54 = 1;
            }
            else if (doc.ToBool("54.2"))
            {
                res.PozycjeSzczegolowe.P_54 = 2;
            }

            for (int i = 55; i <= 58; i++)
            {
                SetFieldValue(doc, res.PozycjeSzczegolowe, i, true);
            }

            // P_59 and P_60 follow the same pattern: .1 takes precedence, and with neither box
            // ticked the value is left at its default.
            if (doc.ToBool("59.1"))
            {
                res.PozycjeSzczegolowe.P_59 = 1;
            }
            else if (doc.ToBool("59.2"))
            {
                res.PozycjeSzczegolowe.P_59 = 2;
            }

            if (doc.ToBool("60.1"))
            {
                res.PozycjeSzczegolowe.P_60 = 1;
            }
            else if (doc.ToBool("60.2"))
            {
                res.PozycjeSzczegolowe.P_60 = 2;
            }

            // Entity rows are read only when 61 is ticked. Otherwise P_F and P_61 are never
            // touched.
            if (doc.ToBool("61"))
            {
                res.PozycjeSzczegolowe.P_61 = 1;
                res.PozycjeSzczegolowe.P_61Specified = true;

                var lista = new List<Zalacznik_PIT_BRPozycjeSzczegoloweP_F>();
                // At most three entities are read. A row whose name field F{i}.63 is empty is
                // skipped entirely, even if its address is filled.
                for (int i = 1; i <= 3; i++)
                {
                    string nazwa = doc.ToString(String.Format("F{0}.63", i));
                    if (!String.IsNullOrEmpty(nazwa))
                    {
                        var p = new Zalacznik_PIT_BRPozycjeSzczegoloweP_F();
                        p.P_F63 = nazwa;
                        // The country and the address come from the F-prefixed fields of the same
                        // index.
                        p.P_F64A = KodKraju(String.Format("F{0}.64", i), doc);
                        p.P_F65 = doc.ToString(String.Format("F{0}.65", i));
                        p.P_F66 = doc.ToString(String.Format("F{0}.66", i));
                        p.P_F67 = doc.ToString(String.Format("F{0}.67", i));
                        p.P_F68 = doc.ToString(String.Format("F{0}.68", i));
                        p.P_F69 = doc.ToString(String.Format("F{0}.69", i));
                        p.P_F70 = doc.ToString(String.Format("F{0}.70", i));
                        p.P_F71 = doc.ToString(String.Format("F{0}.71", i));
                        p.P_F72 = doc.ToString(String.Format("F{0}.72", i));
                        p.P_F73 = doc.ToString(String.Format("F{0}.73", i));

                        lista.Add(p);
                    }
                }

                // P_F is assigned only when at least one named row was found. Ticking 61 with all
                // three names blank still sets P_61 to 1 but leaves P_F unassigned.
                if (lista.Count > 0)
                    res.PozycjeSzczegolowe.P_F = lista.ToArray();
            }
            // P_62 and its Specified flag are set only when 62 is ticked. Otherwise both keep
            // their defaults.
            if (doc.ToBool("62"))
            {
                res.PozycjeSzczegolowe.P_62 = 1;
                res.PozycjeSzczegolowe.P_62Specified = true;
            }

            return res;
        }

        /// <summary>
        /// Resolves a country field to TKodKraju by comparing its code with every enum member name,
        /// ignoring case, so a code "de" matches a member named DE. A missing field, or a code that
        /// matches no member, falls back to PL. The field must be a Pity.PageCountryField or null,
        /// because the cast throws for any other type.
        /// </summary>
        public static TKodKraju KodKraju(string field_nr, Pity.Base.Documents.Document doc)
        {
            var kraj = ((Pity.PageCountryField)doc.GetField(field_nr));

            if (kraj == null)
                return TKodKraju.PL;

            String kraj_nr = kraj.GetCodeNumber();

            foreach (object tk in Enum.GetValues(typeof(TKodKraju)))
            {
                if (tk.ToString().ToUpper() == kraj_nr.ToUpper())
                    return (TKodKraju)tk;
            }

            return TKodKraju.PL;
        }
    }
}
