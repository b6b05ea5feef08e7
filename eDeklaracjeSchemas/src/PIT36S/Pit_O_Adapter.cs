/*
 * Builds the single PIT_O attachment from every PIT_O child document of a declaration. The first
 * document supplies the header, the person data and the per-form positions. Amounts 38 to 40 are
 * summed over all documents, and D and E rows are gathered from each document in turn. The spouse
 * block is added only when the master document reports IsRazem.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization.Advanced;
using Pity;
using Pity.Base.Documents;
using System.Collections.Generic;

namespace eDeklaracje.Schemas.PIT36S
{
    public class Pit_O_Adapter : AdapterCore
	{
		/// <summary>
		/// list must hold at least one document. Each document must also be a PIT_O_Document, or
		/// the cast in the summing loop throws InvalidCastException.
		/// </summary>
		public static Zalacznik_PIT_O GetZalacznik_PIT_O(List<Document> list)
		{
			Document doc = list[0];
			
			Zalacznik_PIT_O zal = new Zalacznik_PIT_O();
			zal.Naglowek = new TNaglowek_PIT_O();
			zal.Naglowek.WariantFormularza = 23;
			zal.Naglowek.KodFormularza = new TNaglowek_PIT_OKodFormularza();

			zal.Podmiot1 = new Zalacznik_PIT_OPodmiot1();
			zal.Podmiot1.DataUrodzenia = GetDate(doc.GetField("7").Value);
			zal.Podmiot1.ImiePierwsze = doc.GetField("6").Value.ToString();
			zal.Podmiot1.Nazwisko = doc.GetField("5").Value.ToString();
			zal.Podmiot1.Item = doc.GetField("1").Value.ToString();
			// Field 1 can hold either identifier, and IsNip decides whether the choice element is
			// written as NIP or as PESEL.
			if (((PageNipPeselField)doc.GetField("1")).IsNip())
			{
				zal.Podmiot1.ItemElementName = ItemChoiceType2.NIP;
			}
			else
			{
				zal.Podmiot1.ItemElementName = ItemChoiceType2.PESEL;
			}

			if (doc.MasterDocument.IsRazem)
			{
				zal.Podmiot2 = new Zalacznik_PIT_OPodmiot2();
				zal.Podmiot2.DataUrodzenia = GetDate(doc.GetField("10").Value);
				zal.Podmiot2.ImiePierwsze = doc.GetField("9").Value.ToString();
				zal.Podmiot2.Nazwisko = doc.GetField("8").Value.ToString();
				zal.Podmiot2.Item = doc.GetField("2").Value.ToString();
				if (((PageNipPeselField)doc.GetField("2")).IsNip())
				{
					zal.Podmiot2.ItemElementName = ItemChoiceType2.NIP;
				}
				else
				{
					zal.Podmiot2.ItemElementName = ItemChoiceType2.PESEL;
				}
			}
			
			zal.PozycjeSzczegolowe = new Zalacznik_PIT_OPozycjeSzczegolowe();
			for (int id = 11; id <= 28; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}
			// Positions 30 and 31 are tied to 29: they are written, even as zero, only when 29 has
			// text. Position 43 gates 44 and 45 in the same way.
			string s = doc.GetField("29").Value.ToString();
			if (!String.IsNullOrEmpty(s))
			{
				zal.PozycjeSzczegolowe.P_29 = s;
				zal.PozycjeSzczegolowe.P_30 = doc.ToDecimal("30");
				zal.PozycjeSzczegolowe.P_30Specified = true;

				zal.PozycjeSzczegolowe.P_31 = doc.ToDecimal("31");
				zal.PozycjeSzczegolowe.P_31Specified = true;
			}
			for (int id = 32; id <= 37; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}

			// These are totals across all documents. For example, taxpayer child deductions of
			// 1800 and 1300 sum to 3100, which is capped to 2700 below.
			decimal p38 = 0, s38a = 0, s38b = 0, s39 = 0, s40 = 0;
			foreach (Document d in list)
			{
				p38 += d.ToDecimal("38");
				s38a += ((PIT_O_Document)d).SumOdliczenieDzieciPodatnik();
				s38b += ((PIT_O_Document)d).SumOdliczenieDzieciMalzonek();
				s39 += d.ToDecimal("39");
				s40 += d.ToDecimal("40");
			}
			// The whole group 38 to 40 is written only when the summed 38 is positive, and 38A and
			// 38B are each limited to 2700.
			if (p38 > 0)
			{
				zal.PozycjeSzczegolowe.P_38 = p38.ToString();
				if (s38a <= 2700)
					zal.PozycjeSzczegolowe.P_38A = s38a;
				else
					zal.PozycjeSzczegolowe.P_38A = 2700;
				zal.PozycjeSzczegolowe.P_38ASpecified = true;
				if (s38b <= 2700)
					zal.PozycjeSzczegolowe.P_38B = s38b;
				else
					zal.PozycjeSzczegolowe.P_38B = 2700;
				zal.PozycjeSzczegolowe.P_38BSpecified = true;
				zal.PozycjeSzczegolowe.P_39 = s39;
				zal.PozycjeSzczegolowe.P_39Specified = true;
				zal.PozycjeSzczegolowe.P_40 = s40;
				zal.PozycjeSzczegolowe.P_40Specified = true;
			}
			for (int id = 41; id <= 42; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}
			s = doc.GetField("43").Value.ToString();
			if (!String.IsNullOrEmpty(s))
			{
				zal.PozycjeSzczegolowe.P_43 = s;
				zal.PozycjeSzczegolowe.P_44 = doc.ToDecimal("44");
				zal.PozycjeSzczegolowe.P_44Specified = true;

				zal.PozycjeSzczegolowe.P_45 = doc.ToDecimal("45");
				zal.PozycjeSzczegolowe.P_45Specified = true;
			}
			for (int id = 46; id <= 47; ++id)
			{
				SetFieldValue(doc, zal.PozycjeSzczegolowe, id);
			}
			// P_4 is always written as 1.
			zal.PozycjeSzczegolowe.P_4 = 1;
			zal.PozycjeSzczegolowe.P_4Specified = true;


			List<Zalacznik_PIT_OPozycjeSzczegoloweP_D> lstD = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_D>();
			List<Zalacznik_PIT_OPozycjeSzczegoloweP_E> lstE = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_E>();
			// Each document can add up to five D rows, taken when its D{n}.1 field is entered.
			// Rows from all documents end up in one array, which is reassigned after each
			// document, so the last assignment holds them all.
			foreach (Document d in list)
			{
				for (int id = 1; id <= 5; ++id)
				{
					if (d.IsAllEntered(string.Format("D{0}.1", id)))
					{
						Zalacznik_PIT_OPozycjeSzczegoloweP_D item = new Zalacznik_PIT_OPozycjeSzczegoloweP_D();
						item.P_D1 = d.GetField(string.Format("D{0}.1", id)).Value.ToString();
						item.P_D3 = TKodKraju.PL;
						item.P_D4 = d.ToDecimal(string.Format("D{0}.4", id));
						// p38 is reused here as a temporary for D{n}.5, because its summed total
						// was already written above. D5 is optional and is kept only when
						// positive, while D3 is always PL.
						p38 = d.ToDecimal(string.Format("D{0}.5", id));
						if (p38 > 0)
						{
							item.P_D5 = p38;
							item.P_D5Specified = true;
						}

						lstD.Add(item);
					}
				}
				if (lstD.Count > 0)
					zal.PozycjeSzczegolowe.P_D = lstD.ToArray();
			}
			
			foreach (Document d in list)
			{
				for (int id = 1; id <= 6; ++id)
				{
					var fid = string.Format("E{0}.1", id);
					var p1 = d.GetField(fid).Value.ToString();
					fid = string.Format("E{0}.2", id);
					s = d.GetField(fid).Value.ToString();
					fid = string.Format("E{0}.3", id);
					var p3 = d.GetField(fid).Value.ToString();
					fid = string.Format("E{0}.4", id);
					var p4 = GetDate(d.GetField(fid).Value);
					// An E row is taken when E{n}.1 has text. It is also taken when E{n}.2 and
					// E{n}.3 both have text and the date from GetDate is not DateTime.MinValue.
					if (!String.IsNullOrEmpty(p1) || (!String.IsNullOrEmpty(s) && !String.IsNullOrEmpty(p3) && p4 != DateTime.MinValue))
					{
						Zalacznik_PIT_OPozycjeSzczegoloweP_E item = new Zalacznik_PIT_OPozycjeSzczegoloweP_E();
						// Items and ItemsElementName are parallel arrays for one XML choice
						// sequence, so entry i of one names the element that holds entry i of the
						// other. They must grow in step, either as E1 alone or as E2, E3 and E4 in
						// that order.
						var oe = new List<ItemsChoiceType1>();
						var os = new List<object>();
						if (!String.IsNullOrEmpty(p1))
						{
							oe.Add(ItemsChoiceType1.P_E1);
							os.Add(p1);
						}
						else
						{
							oe.Add(ItemsChoiceType1.P_E2);
							os.Add(s);

							oe.Add(ItemsChoiceType1.P_E3);
							os.Add(p3);

							if (p4 == DateTime.MinValue)
							{
								throw new Exception("Błąd konwersji daty urodzenia dziecka nr [" + id.ToString() + "]");
							}
							oe.Add(ItemsChoiceType1.P_E4);
							os.Add(p4);
						}
						item.Items = os.ToArray();
						item.ItemsElementName = oe.ToArray();
						item.P_E5 = d.ToByte(string.Format("E{0}.5", id));
						item.P_E6 = d.ToByte(string.Format("E{0}.6", id));
						item.P_E7 = d.ToDecimal(string.Format("E{0}.7", id));
						item.P_E8 = d.ToDecimal(string.Format("E{0}.8", id));

						item.P_E9 = 1;

						lstE.Add(item);
					}
				}
				if (lstE.Count > 0)
					zal.PozycjeSzczegolowe.P_E = lstE.ToArray();
			}

			return zal;
		}
	}
}
