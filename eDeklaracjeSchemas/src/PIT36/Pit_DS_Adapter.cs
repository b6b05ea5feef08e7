/*
 * Builds a PIT-DS attachment object from one form document by reading its fields through string
 * keys. GetZalacznik_PIT_DS fills a header, a subject from GetPodmiot, up to three B rows and two
 * C rows, and then summary positions 25 to 30. A row is kept only when its first text field is
 * non-empty. GetNrDzialu turns a row's section text into a TNrDzialu member, and a row whose text
 * matches no member stops the whole build with an exception. Optional decimal columns are written
 * only when positive, by also setting the paired Specified flag.
 */
using Pity;
using Pity.Base;
using Pity.Base.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_DS_Adapter :AdapterCore
    {
        /// <summary>
        /// Builds the attachment in order: header, subject, B rows, C rows, then summary positions.
        /// The only validation is the section-number lookup in each kept row.
        /// </summary>
        public static Zalacznik_PIT_DS GetZalacznik_PIT_DS(Document doc)
        {

            Zalacznik_PIT_DS zalacznikPIT_DS = new Zalacznik_PIT_DS();
            zalacznikPIT_DS.Naglowek = new TNaglowek_PIT_DS();
            zalacznikPIT_DS.Naglowek.KodFormularza = new TNaglowek_PIT_DSKodFormularza();
            // The form variant is fixed at 3. KodFormularza is a fresh object that this method
            // sets nothing on.
            zalacznikPIT_DS.Naglowek.WariantFormularza = 3;
            zalacznikPIT_DS.Podmiot1 = GetPodmiot(doc);

            zalacznikPIT_DS.PozycjeSzczegolowe = new PozycjeSzczegolowe1();
            List<PozycjeSzczegoloweP_B> tabelkiB = new List<PozycjeSzczegoloweP_B>();
            // Reads keys "B1.7" to "B3.13". Rows whose B{i}.7 is empty are skipped without leaving
            // a gap, so if only rows 1 and 3 are filled the result is a two-element array.
            for (int i = 1; i <= 3; i++)
            {
                PozycjeSzczegoloweP_B tabelka = new PozycjeSzczegoloweP_B();

                string val = doc.ToString(string.Format("B{0}.7", i));
                if (!string.IsNullOrEmpty(val))
                {
                    tabelka.P_B7 = val;
                    tabelka.P_B8 = doc.ToString(string.Format("B{0}.8", i));

                    // A null result means the text of B{i}.9 matched no section value. The method
                    // throws instead of adding a row without a section.
                    Nullable<TNrDzialu> nrDzialu = GetNrDzialu(doc, string.Format("B{0}.9", i));
                    if (nrDzialu.HasValue)
                    {
                        tabelka.P_B9 = nrDzialu.Value;
                    }
                    else
                    {
                        throw new Exception("Błąd pobierania numeru działu PIT-DS");
                    }
                    tabelka.P_B10 = doc.ToString(string.Format("B{0}.10", i));

                    decimal d = doc.ToDecimal(string.Format("B{0}.11", i));
                    // Only strictly positive amounts are emitted. A value of zero or below leaves
                    // P_B11Specified false, so XmlSerializer omits the element.
                    if (d > 0)
                    {
                        tabelka.P_B11 = d;
                        tabelka.P_B11Specified = true;
                    }
                     d = doc.ToDecimal(string.Format("B{0}.12", i));
                    if (d > 0)
                    {
                        tabelka.P_B12 = d;
                        tabelka.P_B12Specified = true;
                    }
                    // Unlike columns 11 and 12, column 13 is always assigned, even when it is
                    // zero.
                    tabelka.P_B13 = doc.ToDecimal(string.Format("B{0}.13", i));
                  
                    tabelkiB.Add(tabelka);
                }

            }
            // When no row has data, P_B stays null rather than becoming an empty array.
            if (tabelkiB.Count > 0)
                zalacznikPIT_DS.PozycjeSzczegolowe.P_B = tabelkiB.ToArray();

            List<PozycjeSzczegoloweP_C> tabelkiC = new List<PozycjeSzczegoloweP_C>();

            // The bound is i < 3, so only rows C1 and C2 are read here, compared with three B rows
            // above.
            for (int i = 1; i < 3; i++)
            {
                PozycjeSzczegoloweP_C tabelka = new PozycjeSzczegoloweP_C();
                string val = doc.ToString(string.Format("C{0}.14", i));
                if (!string.IsNullOrEmpty(val))
                {
                    tabelka.P_C14 = val;
                    tabelka.P_C15 = doc.ToString(string.Format("C{0}.15", i));

                    Nullable<TNrDzialu> nrDzialu = GetNrDzialu(doc, string.Format("C{0}.16", i));
                    if (nrDzialu.HasValue)
                    {
                        tabelka.P_C16 = nrDzialu.Value;
                    }
                    else
                    {
                        throw new Exception("Błąd pobierania działu sekcja C PIT-DS");
                    }
                    tabelka.P_C17 = doc.ToString(string.Format("C{0}.17", i));

                    // Column 18 is always assigned. Columns 19 to 22 below follow the
                    // positive-only rule.
                    tabelka.P_C18 = doc.ToDecimal(string.Format("C{0}.18", i));

                    decimal d = doc.ToDecimal(string.Format("C{0}.19", i));
                    if (d > 0)
                    {
                        tabelka.P_C19 = d;
                        tabelka.P_C19Specified = true;
                    }

                    d = doc.ToDecimal(string.Format("C{0}.20", i));
                    if (d > 0)
                    {
                        tabelka.P_C20 = d;
                        tabelka.P_C20Specified = true;
                    }

                    d = doc.ToDecimal(string.Format("C{0}.21", i));
                    if (d > 0)
                    {
                        tabelka.P_C21 = d;
                        tabelka.P_C21Specified = true;
                    }

                    d = doc.ToDecimal(string.Format("C{0}.22", i));
                    if (d > 0)
                    {
                        tabelka.P_C22 = d;
                        tabelka.P_C22Specified = true;
                    }
                    // Columns 23 and 24 are always assigned, zero included.
                    tabelka.P_C23 = doc.ToDecimal(string.Format("C{0}.23", i));
                    tabelka.P_C24 = doc.ToDecimal(string.Format("C{0}.24", i));
                    tabelkiC.Add(tabelka);
                }
            }
            if (tabelkiC.Count > 0)
                zalacznikPIT_DS.PozycjeSzczegolowe.P_C = tabelkiC.ToArray();

            zalacznikPIT_DS.PozycjeSzczegolowe.P_25 = doc.ToDecimal("25");
            zalacznikPIT_DS.PozycjeSzczegolowe.P_26 = doc.ToDecimal("26");
            // Positions 27 and 28 form a choice, so Item holds one decimal and ItemElementName
            // says which one it is. P_27 wins when it is positive. Otherwise field 28 is used even
            // if it is zero: for example, 27 = 0 and 28 = 150 gives P_28 = 150.
            decimal P_27 = doc.ToDecimal("27");
            if (P_27 > 0)
            {
                zalacznikPIT_DS.PozycjeSzczegolowe.ItemElementName = ItemChoiceType2.P_27;
                zalacznikPIT_DS.PozycjeSzczegolowe.Item = P_27;
            }
            else
            {
                zalacznikPIT_DS.PozycjeSzczegolowe.ItemElementName = ItemChoiceType2.P_28;
                zalacznikPIT_DS.PozycjeSzczegolowe.Item = doc.ToDecimal("28");
            }

            // This checkbox pair is mapped to 1 or 2. If both boxes are ticked, 1 wins; if neither
            // is ticked, P_29 keeps its default.
            if (doc.ToBool("29.1"))
                zalacznikPIT_DS.PozycjeSzczegolowe.P_29 = 1;
            else if (doc.ToBool("29.2"))
                zalacznikPIT_DS.PozycjeSzczegolowe.P_29 = 2;
            

            // Uses the same rule as position 29: 30.1 gives 1, otherwise 30.2 gives 2, otherwise
            // the value is left unset.
            if (doc.ToBool("30.1"))
                zalacznikPIT_DS.PozycjeSzczegolowe.P_30 = 1;
            else if (doc.ToBool("30.2"))
                zalacznikPIT_DS.PozycjeSzczegolowe.P_30 = 2; 

            return zalacznikPIT_DS;
        }


        /// <summary>
        /// Reads the field's text and scans every TNrDzialu value in declaration order. It returns
        /// the first value whose ConvertToString form equals the text exactly, and null when none
        /// matches.
        /// </summary>
        public static Nullable<TNrDzialu> GetNrDzialu(Document doc, string field_name)
        {
            string text = doc.ToString(field_name);
            foreach (object dzialu in Enum.GetValues(typeof(TNrDzialu)))
            {
                if (ConvertToString((Enum)dzialu) == text)
                {
                    return (Nullable<TNrDzialu>)dzialu;
                }
            }
            return null;
        }

        /// <summary>
        /// The subject is built from fields 1, 4, 5 and 6 as NIP, surname, first name and birth
        /// date. NIP is taken as text, with no NIP/PESEL choice.
        /// </summary>
        private static TIdentyfikatorOsobyFizycznej2 GetPodmiot(Document doc)
        {
            return new TIdentyfikatorOsobyFizycznej2()
            {
                NIP = doc.ToString("1"),
                Nazwisko = doc.ToString("4"),
                ImiePierwsze = doc.ToString("5"),
                DataUrodzenia = doc.ToDateTime("6")
            };
        }
    }
}
