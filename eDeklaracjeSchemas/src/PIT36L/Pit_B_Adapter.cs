/*
 * Builds the PIT/B attachment from a Pity document. It takes position 3 as text, copies five row
 * groups through SetFieldValue, and reads four amounts (52–55) and two paired checkbox choices.
 * Each group is copied only when doc.IsAllEntered holds for its leading positions. A row whose
 * leading positions are not all entered is therefore left out, even if its later positions hold
 * values.
 */
namespace eDeklaracje.Schemas.PIT36L
{
    public class Pit_B_Adapter : AdapterCore
    {
        public static Zalacznik_PIT_B GetZalacznik_PIT_B(Pity.Base.Documents.Document doc)
        {
            Zalacznik_PIT_B res = new Zalacznik_PIT_B();

            res.Naglowek = new TNaglowek_PIT_B();
            res.Naglowek.KodFormularza = new TNaglowek_PIT_BKodFormularza();
            res.Naglowek.WariantFormularza = 16;

            res.PozycjeSzczegolowe = new Zalacznik_PIT_BPozycjeSzczegolowe();
            // Field 3 is read through a cast to Pity.Field and its Value. If the document has no
            // field 3, this line throws instead of yielding empty text.
            res.PozycjeSzczegolowe.P_3 = ((Pity.Field)doc.GetField("3")).Value.ToString();

            // Example: positions 7–12 are copied only if IsAllEntered(7, 9) holds, so the check
            // covers just the first three. The later groups check five of eleven positions, for
            // example 19–23 for the range 19–29.
            if (doc.IsAllEntered(7, 9))
            {
                for (int i=7;i<=12;i++)
                {
                    SetFieldValue(doc, res.PozycjeSzczegolowe, i, false);
                }
            }



            if (doc.IsAllEntered(13, 15))
            {
                for (int i = 13; i <= 18; i++)
                {
                    SetFieldValue(doc, res.PozycjeSzczegolowe, i, false);
                }
            }


            if (doc.IsAllEntered(19, 23))
            {
                for (int i = 19; i <= 29; i++)
                {
                    SetFieldValue(doc, res.PozycjeSzczegolowe, i, false);
                }
            }

            if (doc.IsAllEntered(30, 34))
            {
                for (int i = 30; i <= 40; i++)
                {
                    SetFieldValue(doc, res.PozycjeSzczegolowe, i, false);
                }

            }

            if (doc.IsAllEntered(41, 45))
            {
                for (int i = 41; i <= 51; i++)
                {
                    SetFieldValue(doc, res.PozycjeSzczegolowe, i, false);
                }
            }


            // These four amounts are assigned whatever was entered, unlike the guarded row groups
            // above.
            res.PozycjeSzczegolowe.P_52 = doc.ToDecimal("52");

            res.PozycjeSzczegolowe.P_53 = doc.ToDecimal("53");
            res.PozycjeSzczegolowe.P_54 = doc.ToDecimal("54");
            res.PozycjeSzczegolowe.P_55 = doc.ToDecimal("55");

       
                // In both choices, .1 takes precedence over .2. With neither box ticked, the value
                // keeps its default.
                if (doc.ToBool("56.1"))
                {
                    res.PozycjeSzczegolowe.P_56 = 1;
                }
                else if (doc.ToBool("56.2"))
                {
                    res.PozycjeSzczegolowe.P_56 = 2;
                }
            
 
                if (doc.ToBool("57.1"))
                {
                    res.PozycjeSzczegolowe.P_57 = 1;
                }
                else if (doc.ToBool("57.2"))
                {
                    res.PozycjeSzczegolowe.P_57 = 2;
                }
         
            return res;
        }
    }
}
