/*
 * Builds one PIT_B attachment object from a Document. Positions are copied in blocks, each one
 * only when its leading positions are all entered. After the blocks, amounts 52 to 55 and the two
 * 1/2 choices 56 and 57 are set.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization.Advanced;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36S
{
	public class Pit_B_Adapter : AdapterCore
	{
		public static Zalacznik_PIT_B GetZalacznik_PIT_B(Document doc)
		{
			Zalacznik_PIT_B zal = new Zalacznik_PIT_B();
			zal.Naglowek = new TNaglowek_PIT_B();
			zal.Naglowek.KodFormularza = new TNaglowek_PIT_BKodFormularza();
			zal.Naglowek.WariantFormularza = 16;

			zal.PozycjeSzczegolowe = new Zalacznik_PIT_BPozycjeSzczegolowe();
			zal.PozycjeSzczegolowe.P_3 = doc.GetField("3").Value.ToString();

			// The guard covers only the first positions of each block: positions 19 to 23 must all
			// be entered for 19 to 29 to be copied, and otherwise the whole block is skipped.
			if (doc.IsAllEntered(7, 9))
			{
				for (int id = 7; id <= 12; ++id)
				{
					SetFieldValue(doc, zal.PozycjeSzczegolowe, id, false);
				}
			}
			if (doc.IsAllEntered(13, 15))
			{
				for (int id = 13; id <= 18; ++id)
				{
					SetFieldValue(doc, zal.PozycjeSzczegolowe, id, false);
				}
			}

			if (doc.IsAllEntered(19, 23))
			{
				for (int id = 19; id <= 29; ++id)
				{
					SetFieldValue(doc, zal.PozycjeSzczegolowe, id, false);
				}
			}
			if (doc.IsAllEntered(30, 34))
			{
				for (int id = 30; id <= 40; ++id)
				{
					SetFieldValue(doc, zal.PozycjeSzczegolowe, id, false);
				}
			}
			if (doc.IsAllEntered(41, 45))
			{
				for (int id = 41; id <= 51; ++id)
				{
					SetFieldValue(doc, zal.PozycjeSzczegolowe, id, false);
				}
			}
			// These four amounts are always written, zero included.
			zal.PozycjeSzczegolowe.P_52 = doc.ToDecimal("52");
			zal.PozycjeSzczegolowe.P_53 = doc.ToDecimal("53");
			zal.PozycjeSzczegolowe.P_54 = doc.ToDecimal("54");
			zal.PozycjeSzczegolowe.P_55 = doc.ToDecimal("55");


			// "56.1" takes precedence over "56.2", and with neither set P_56 keeps its default.
			// Position 57 works the same way.
			if (doc.ToBool("56.1"))
				zal.PozycjeSzczegolowe.P_56 = 1;
			else if (doc.ToBool("56.2"))
				zal.PozycjeSzczegolowe.P_56 = 2;

			if (doc.ToBool("57.1"))
				zal.PozycjeSzczegolowe.P_57 = 1;
			else if (doc.ToBool("57.2"))
				zal.PozycjeSzczegolowe.P_57 = 2;

			return zal;
		}
	}
}
