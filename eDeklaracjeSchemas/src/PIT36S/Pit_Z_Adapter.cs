/*
 * Builds a Zalacznik_PIT_Z from a Document, with header variant 7 and detail positions 6 to 35
 * taken by number.
 */
namespace eDeklaracje.Schemas.PIT36S
{
    using System;
    using System.CodeDom.Compiler;
    using Pity.Base.Documents;

    public class Pit_Z_Adapter : AdapterCore
    {

		/// <summary>
		/// Wypełnienie strony Załącznika PIT/Z
		/// </summary>
        public static Zalacznik_PIT_Z GetZalacznik_PIT_Z(Document doc)
        {
            var xml = new Zalacznik_PIT_Z { Naglowek = new TNaglowek_PIT_Z { KodFormularza = new TNaglowek_PIT_ZKodFormularza() } };
            xml.Naglowek.WariantFormularza = 7;
            xml.PozycjeSzczegolowe = new Zalacznik_PIT_ZPozycjeSzczegolowe();

			// Positions 6 to 26 go one by one through SetFieldValue; 27 and 28 are set by hand
			// below.
			for(int i=6;i<=26;++i){
				SetFieldValue(doc, xml.PozycjeSzczegolowe, i, true);
			}

			string val27 = doc.ToString("27");
			// P_28 is read and flagged as specified only when field 27 has text, so an empty 27
			// leaves both unset.
			if(!String.IsNullOrEmpty(val27)){
				xml.PozycjeSzczegolowe.P_27 = val27;
				xml.PozycjeSzczegolowe.P_28 = doc.ToDecimal("28");
				xml.PozycjeSzczegolowe.P_28Specified = true;
			}
 
			for(int i=29;i<=35;++i){
				SetFieldValue(doc, xml.PozycjeSzczegolowe, i, true);
			}

            return xml;
        }

    }


}
