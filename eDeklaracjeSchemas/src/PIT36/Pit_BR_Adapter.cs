/*
 * Builds one PIT/BR attachment from a child Document, for use in the PIT-36 attachments. It sets
 * header variant 3, reads the person from fields 1, 6, 7 and 8, and maps two-option radio groups
 * to the values 1 or 2. Numbered ranges are copied through SetFieldValue. When field 61 is
 * checked, up to three foreign entries are collected. KodKraju turns a country field into
 * TKodKraju and falls back to PL.
 */
namespace eDeklaracje.Schemas.PIT36 {
    using Pity;
    using Pity.Base.Documents;
    using System;
    using System.Collections.Generic;

    public class Pit_BR_Adapter : AdapterCore {

        /// <summary>
        /// Returns a new attachment object and does not change the document.
        /// </summary>
        public static Zalacznik_PIT_BR GetZalacznik_PIT_BR(Document doc) {
            Zalacznik_PIT_BR e = new Zalacznik_PIT_BR();
            e.Naglowek = new TNaglowek_PIT_BR();
            e.Naglowek.KodFormularza = new TNaglowek_PIT_BRKodFormularza();
            e.Naglowek.WariantFormularza = 3;
            e.Podmiot1 = GetPodmiot(doc);
            e.PozycjeSzczegolowe = new Zalacznik_PIT_BRPozycjeSzczegolowe();

            // P_09 P_10 P_11 P_12
            if (doc.ToBool("9.1")) {
                // Dates P_10 and P_11 and choice P_12 are written only under option 9.1. Under
                // 9.2, only P_9=2 is set. If both 12.1 and 12.2 are checked, 12.2 is checked later
                // and overwrites the value with 2.
                e.PozycjeSzczegolowe.P_9 = 1;
                e.PozycjeSzczegolowe.P_10 = doc.ToDateTime("10");
                e.PozycjeSzczegolowe.P_10Specified = true;
                e.PozycjeSzczegolowe.P_11 = doc.ToDateTime("11");
                e.PozycjeSzczegolowe.P_11Specified = true;
                if (doc.ToBool("12.1")) {
                    e.PozycjeSzczegolowe.P_12 = 1;
                    e.PozycjeSzczegolowe.P_12Specified = true;
                }
                if (doc.ToBool("12.2")) {
                    e.PozycjeSzczegolowe.P_12 = 2;
                    e.PozycjeSzczegolowe.P_12Specified = true;
                }
            } else if (doc.ToBool("9.2")) {
                e.PozycjeSzczegolowe.P_9 = 2;
            }

            // Positions 13 through 51 are copied by index through SetFieldValue.
            for (int i = 13; i <= 51; i++) {
                AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, true);
            }

            // P_52 and P_53 are assigned unconditionally, even when the fields are empty.
            e.PozycjeSzczegolowe.P_52 = doc.ToString("52");
            e.PozycjeSzczegolowe.P_53 = doc.ToString("53");

            // P_54
            if (doc.ToBool("54.1")) {
                // Radio pairs 54, 59 and 60: the first checked option wins. If neither is checked,
                // the property keeps its default.
                e.PozycjeSzczegolowe.P_54 = 1;
            } else  if (doc.ToBool("54.2")) {
                e.PozycjeSzczegolowe.P_54 = 2;
            }

            for (int i = 55; i <= 58; i++) {
                AdapterCore.SetFieldValue(doc, e.PozycjeSzczegolowe, i, true);
            }

            // P_59
            if (doc.ToBool("59.1")) {
                e.PozycjeSzczegolowe.P_59 = 1;
            }
            else if (doc.ToBool("59.2")) {
                e.PozycjeSzczegolowe.P_59 = 2;
            }

            // P_60
            if (doc.ToBool("60.1")) {
                e.PozycjeSzczegolowe.P_60 = 1;
            } else if (doc.ToBool("60.2")) {
                e.PozycjeSzczegolowe.P_60 = 2;
            }

            // P_61
            if (doc.ToBool("61")) {
                e.PozycjeSzczegolowe.P_61 = 1;
                e.PozycjeSzczegolowe.P_61Specified = true;

                // Up to three foreign entries F1 to F3 are read; an entry is skipped when its
                // field 63 is empty, and the remaining fields come from the same F entry.
                List< Zalacznik_PIT_BRPozycjeSzczegoloweP_F> serii = new List<Zalacznik_PIT_BRPozycjeSzczegoloweP_F>();
                for (int i = 1; i <= 3; i++) {
                    string str = doc.ToString($"F{i}.63");
                    if (!String.IsNullOrEmpty(str)) {

                        var serie = new Zalacznik_PIT_BRPozycjeSzczegoloweP_F();
                        serie.P_F63 = str;

                        // The country lookup never fails here, because KodKraju returns PL for a
                        // missing field or an unknown code.
                        serie.P_F64A = KodKraju($"F{i}.64", doc);
                        serie.P_F65 = doc.ToString($"F{i}.65");
                        serie.P_F66 = doc.ToString($"F{i}.66");
                        serie.P_F67 = doc.ToString($"F{i}.67");
                        serie.P_F68 = doc.ToString($"F{i}.68");
                        serie.P_F69 = doc.ToString($"F{i}.69");
                        serie.P_F70 = doc.ToString($"F{i}.70");
                        serie.P_F71 = doc.ToString($"F{i}.71");
                        serie.P_F72 = doc.ToString($"F{i}.72");
                        serie.P_F73 = doc.ToString($"F{i}.73");

                        serii.Add(serie);
                    }
                }

                // P_F stays null when all three entries have an empty field 63.
                if (serii.Count > 0) {
                    e.PozycjeSzczegolowe.P_F = serii.ToArray();
                }
            }

            // P_62
            if (doc.ToBool("62")) {
                e.PozycjeSzczegolowe.P_62 = 1;
                e.PozycjeSzczegolowe.P_62Specified = true;
            }

            return e;
        }

        /// <summary>
        /// A missing field gives PL. Otherwise the code is matched against enum member names
        /// ignoring case, so "de" matches DE. If nothing matches, PL is returned.
        /// </summary>
        public static TKodKraju KodKraju(string field_nr, Document doc) {
            PageCountryField f = (PageCountryField)doc.GetField(field_nr);
            if (f == null) {
                return TKodKraju.PL;
            }

            string code_nr = f.GetCodeNumber();
            foreach (var item in Enum.GetValues(typeof(TKodKraju))) {
                if (item.ToString().ToUpper() == code_nr.ToUpper()) {
                    return (TKodKraju)item;
                }
            }

            return TKodKraju.PL;
        }

        /// <summary>
        /// Identity comes from fields 1, 6, 7 and 8 of this form, a different numbering from the
        /// PIT/B attachment.
        /// </summary>
        private static TIdentyfikatorOsobyFizycznej2 GetPodmiot(Document doc)
        {
            TIdentyfikatorOsobyFizycznej2 i = new TIdentyfikatorOsobyFizycznej2();
            i.NIP = doc.ToString("1");
            i.Nazwisko = doc.ToString("6");
            i.ImiePierwsze = doc.ToString("7");
            i.DataUrodzenia = doc.ToDateTime("8");
            return i;
        }

    }
}
