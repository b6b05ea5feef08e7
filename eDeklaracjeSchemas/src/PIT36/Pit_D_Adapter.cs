/*
 * Builds a PIT-D attachment from one document. It fills a header, a first subject, and a second
 * subject only when the master document has IsRazem set. Detail positions come in three stretches:
 * 10 to 16 and 27 to 35 are copied by number through SetFieldValue, and 17 to 26 are set by hand
 * in between. For each subject, PageNipPeselField.IsNip decides whether the identifier is emitted
 * as NIP or PESEL, and dashes are stripped from the identifier.
 */
using eDeklaracje.Schemas.PIT36;
using Pity;
using Pity.Base;
using Pity.Base.Documents;
using System;

namespace eDeklaracje.Schemas.PIT36
{
    public class Pit_D_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_D GetZalacznik_PIT_D(Document doc)
        {

            Zalacznik_PIT_D zalacznikPIT_D = new Zalacznik_PIT_D();
            zalacznikPIT_D.Naglowek = new TNaglowek_PIT_D();
            zalacznikPIT_D.Naglowek.KodFormularza = new TNaglowek_PIT_DKodFormularza();
            // The form variant is fixed at 27.
            zalacznikPIT_D.Naglowek.WariantFormularza = 27;

            zalacznikPIT_D.PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe();

            Zalacznik_PIT_DPodmiot1 podmiot1 = new Zalacznik_PIT_DPodmiot1();
            podmiot1.ImiePierwsze = doc.GetField("5").Value.ToString();
            podmiot1.Nazwisko = doc.GetField("4").Value.ToString();
            // The first subject's birth date is parsed from the field's text. The spouse's date
            // below passes the raw field Value to GetDate instead.
            podmiot1.DataUrodzenia = GetDate(doc.ToString("6"));
            // IsNip only chooses the element name. The same cleaned string goes into Item in
            // either case.
            if (((PageNipPeselField)doc.GetField("1")).IsNip())
            {
                podmiot1.ItemElementName = ItemChoiceType1.NIP;
            }
            else
            {
                podmiot1.ItemElementName = ItemChoiceType1.PESEL;
            }
            // Dashes are removed from the identifier, so "123-456-78-90" becomes "1234567890".
            podmiot1.Item = doc.GetField("1").Value.ToString().Replace("-", "");
            zalacznikPIT_D.Podmiot1 = podmiot1;

            // When IsRazem is false, Podmiot2 stays null and fields 2 and 7 to 9 are never read.
            if (doc.MasterDocument.IsRazem)
            {
                Zalacznik_PIT_DPodmiot2 podmiot2 = new Zalacznik_PIT_DPodmiot2();
                podmiot2.ImiePierwsze = doc.GetField("8").Value.ToString();
                podmiot2.Nazwisko = doc.GetField("7").Value.ToString();
                podmiot2.DataUrodzenia = GetDate(doc.GetField("9").Value);
                if (((PageNipPeselField)doc.GetField("2")).IsNip())
                {
                    podmiot2.ItemElementName = ItemChoiceType1.NIP;
                }
                else
                {
                    podmiot2.ItemElementName = ItemChoiceType1.PESEL;
                }
                podmiot2.Item = doc.GetField("2").Value.ToString().Replace("-", "");
                zalacznikPIT_D.Podmiot2 = podmiot2;
            }

            // The detail positions are filled on this instance, which replaces the one assigned
            // earlier before anything was written to it.
            zalacznikPIT_D.PozycjeSzczegolowe = new Zalacznik_PIT_DPozycjeSzczegolowe();

            // Copies positions 10 through 16 one at a time by their number.
            for (int i = 10; i <= 16; i++)
            {
                SetFieldValue(doc, zalacznikPIT_D.PozycjeSzczegolowe, i, true);
            }

            string str = doc.ToString("17");
            // Positions 18 to 26 are written only when text position 17 is filled. If it is empty,
            // all of their Specified flags stay false and they are omitted.
            if (!string.IsNullOrEmpty(str))
            {
                zalacznikPIT_D.PozycjeSzczegolowe.P_17 = str;

                decimal d = doc.ToDecimal("18");
                // Position 18 is emitted only when it is positive.
                if (d > 0)
                {
                    zalacznikPIT_D.PozycjeSzczegolowe.P_18 = d; ;
                    zalacznikPIT_D.PozycjeSzczegolowe.P_18Specified = true;
                }

                d = doc.ToDecimal("20");
                // Position 19 depends on 20: both are emitted only when 20 is positive, and 19 is
                // then sent even if it is zero. For example, 20 = 0 and 19 = 500 emits neither.
                if (d > 0)
                {
                    zalacznikPIT_D.PozycjeSzczegolowe.P_20 = d;
                    zalacznikPIT_D.PozycjeSzczegolowe.P_20Specified = true;
                    zalacznikPIT_D.PozycjeSzczegolowe.P_19 = doc.ToDecimal("19");
                    zalacznikPIT_D.PozycjeSzczegolowe.P_19Specified = true;
                }
                // Once position 17 is present, positions 21 to 26 are always emitted, zeros
                // included.
                zalacznikPIT_D.PozycjeSzczegolowe.P_21 = doc.ToDecimal("21");
                zalacznikPIT_D.PozycjeSzczegolowe.P_21Specified = true;
                zalacznikPIT_D.PozycjeSzczegolowe.P_22 = doc.ToDecimal("22");
                zalacznikPIT_D.PozycjeSzczegolowe.P_22Specified = true;
                zalacznikPIT_D.PozycjeSzczegolowe.P_23 = doc.ToDecimal("23");
                zalacznikPIT_D.PozycjeSzczegolowe.P_23Specified = true;
                zalacznikPIT_D.PozycjeSzczegolowe.P_24 = doc.ToDecimal("24");
                zalacznikPIT_D.PozycjeSzczegolowe.P_24Specified = true;
                zalacznikPIT_D.PozycjeSzczegolowe.P_25 = doc.ToDecimal("25");
                zalacznikPIT_D.PozycjeSzczegolowe.P_25Specified = true;
                zalacznikPIT_D.PozycjeSzczegolowe.P_26 = doc.ToDecimal("26");
                zalacznikPIT_D.PozycjeSzczegolowe.P_26Specified = true;
            }


            // Copies the remaining positions 27 through 35 by number.
            for (int i = 27; i <= 35; i++)
            {
                SetFieldValue(doc, zalacznikPIT_D.PozycjeSzczegolowe, i, true);
            }
            return zalacznikPIT_D;
        }
    }
}
