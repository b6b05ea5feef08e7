/*
 * Builds one Zalacznik_PIT_O attachment from all PIT-O child documents of a PIT-37. The header,
 * persons and most numbered positions come from the first document in the list. Positions 38 to 40
 * are summed over every document, and the D and E row tables are gathered from each. Spouse data
 * is written only for a joint return of the master document. Every document in the list must be a
 * PIT_O_Document, because the child-deduction sums are read through that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pity.Base.Documents;
using Pity;
using Pit.Types;
using Pity.Base;

namespace eDeklaracje.Schemas.PIT37
{
	public class Pit_O_Adapter : AdapterCore
	{

		/// <summary>
		/// list[0] requires a non-empty list; the PIT-37 adapter calls this only after checking
		/// Count &gt; 0.
		/// </summary>
		public static Zalacznik_PIT_O GetZalacznik_PIT_O(List<Document> list)
		{
			Document doc = list[0];
			Zalacznik_PIT_O schema = new Zalacznik_PIT_O()
			{
				Naglowek = new TNaglowek_PIT_O()
				{
					WariantFormularza = 23,
					KodFormularza = new TNaglowek_PIT_OKodFormularza(),
				},

				Podmiot1 = new Zalacznik_PIT_OPodmiot1()
				{
					DataUrodzenia = GetDate(doc.GetField("7").Value),
					ImiePierwsze = doc.GetField("6").Value.ToString(),
					Nazwisko = doc.GetField("5").Value.ToString(),
					Item = doc.GetField("1").Value.ToString(),
				},
			};

			if (((PageNipPeselField)doc.GetField("1")).IsNip())
			{
				schema.Podmiot1.ItemElementName = ItemChoiceType1.NIP;
			}
			else
			{
				schema.Podmiot1.ItemElementName = ItemChoiceType1.PESEL;
			}

			if (doc.MasterDocument.IsRazem)
			{
				schema.Podmiot2 = new Zalacznik_PIT_OPodmiot2()
				{
					DataUrodzenia = GetDate(doc.GetField("10").Value),
					ImiePierwsze = doc.GetField("9").Value.ToString(),
					Nazwisko = doc.GetField("8").Value.ToString(),
					Item = doc.GetField("2").Value.ToString(),
				};
				if (((PageNipPeselField)doc.GetField("2")).IsNip())
				{
					schema.Podmiot2.ItemElementName = ItemChoiceType1.NIP;
				}
				else
				{
					schema.Podmiot2.ItemElementName = ItemChoiceType1.PESEL;
				}
			}

			schema.PozycjeSzczegolowe = new Zalacznik_PIT_OPozycjeSzczegolowe();
			for (int i = 11; i <= 28; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			// Field 29 gates 30 and 31, which are always specified once 29 has text.
			string strVal = doc.GetField("29").Value.ToString();
			if (!string.IsNullOrEmpty(strVal))
			{
				schema.PozycjeSzczegolowe.P_29 = strVal;
				schema.PozycjeSzczegolowe.P_30 = doc.ToDecimal("30");
				schema.PozycjeSzczegolowe.P_30Specified = true;
				schema.PozycjeSzczegolowe.P_31 = doc.ToDecimal("31");
				schema.PozycjeSzczegolowe.P_31Specified = true;
			}

			for (int i = 32; i <= 37; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			decimal decVal;

			decimal dP_38 = 0;
			decimal dP_38A = 0;
			decimal dP_38B = 0;
			decimal dP_39 = 0;
			decimal dP_40 = 0;

			// Totals are summed across all PIT-O documents, so two sheets with field 38 of 1000
			// and 500 give P_38 = "1500". The child-deduction totals come from PIT_O_Document
			// methods rather than from form fields.
			foreach (var d in list)
			{
				dP_38 += d.ToDecimal("38");
				dP_38A += ((PIT_O_Document)d).SumOdliczenieDzieciPodatnik();
				dP_38B += ((PIT_O_Document)d).SumOdliczenieDzieciMalzonek();
				dP_39 += d.ToDecimal("39");
				dP_40 += d.ToDecimal("40");
			}

			// The totals are written only when the summed field 38 is positive. P_38A and P_38B
			// are each capped at 2700, so a summed 3100 is written as 2700 while 1800 stays 1800.
			if (dP_38 > 0)
			{
				schema.PozycjeSzczegolowe.P_38 = dP_38.ToString();

				if (dP_38A <= 2700)
					schema.PozycjeSzczegolowe.P_38A = dP_38A;
				else
					schema.PozycjeSzczegolowe.P_38A = 2700;
				schema.PozycjeSzczegolowe.P_38ASpecified = true;

				if (dP_38B <= 2700)
					schema.PozycjeSzczegolowe.P_38B = dP_38B;
				else
					schema.PozycjeSzczegolowe.P_38B = 2700;
				schema.PozycjeSzczegolowe.P_38BSpecified = true;

				schema.PozycjeSzczegolowe.P_39 = dP_39;
				schema.PozycjeSzczegolowe.P_39Specified = true;

				schema.PozycjeSzczegolowe.P_40 = dP_40;
				schema.PozycjeSzczegolowe.P_40Specified = true;
			}

			for (int i = 41; i <= 42; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			// Field 43 gates 44 and 45 the same way field 29 gates 30 and 31.
			strVal = doc.GetField("43").Value.ToString();
			if (!string.IsNullOrEmpty(strVal))
			{
				schema.PozycjeSzczegolowe.P_43 = strVal;
				schema.PozycjeSzczegolowe.P_44 = doc.ToDecimal("44");
				schema.PozycjeSzczegolowe.P_44Specified = true;
				schema.PozycjeSzczegolowe.P_45 = doc.ToDecimal("45");
				schema.PozycjeSzczegolowe.P_45Specified = true;
			}

			for (int i = 46; i <= 47; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			// dodatkowe informacje o braku załączników w postaci danych podatnika
			schema.PozycjeSzczegolowe.P_4 = 1;
			schema.PozycjeSzczegolowe.P_4Specified = true;

			// D and E rows are collected across all documents in list order, with up to five D
			// rows and six E rows read from each document.
			List<Zalacznik_PIT_OPozycjeSzczegoloweP_D> pozycjaD = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_D>();
			List<Zalacznik_PIT_OPozycjeSzczegoloweP_E> pozycjaE = new List<Zalacznik_PIT_OPozycjeSzczegoloweP_E>();

			foreach (Document docz in list)
			{
				for (int i = 1; i <= 5; i++)
				{
					// A D row is included only when its recipient is entered. The country is always
					// set to PL, and the spouse's amount is taken from column .5.
					if (docz.IsAllEntered("D" + i.ToString() + ".1"))
					{
						Zalacznik_PIT_OPozycjeSzczegoloweP_D pD = new Zalacznik_PIT_OPozycjeSzczegoloweP_D()
						{
							P_D1 = docz.GetField("D" + i.ToString() + ".1").Value.ToString(),
							P_D3 = TKodKrajuWydania.PL,
						};
						pD.P_D4 = docz.ToDecimal("D" + i.ToString() + ".4");
						decVal = docz.ToDecimal("D" + i.ToString() + ".5");
						if (decVal > 0)
						{
							pD.P_D5 = decVal;
							pD.P_D5Specified = true;
						}
						pozycjaD.Add(pD);
					}
				}

				if (pozycjaD.Count > 0)
				{
					schema.PozycjeSzczegolowe.P_D = pozycjaD.ToArray();
				}

				// ------------------------------------------------------------------
				// -----        Załącznik 'PIT O' P.E obdarowane dzieci          ----
				// ------------------------------------------------------------------

				for (int i = 1; i <= 6; i++)
				{
					// Each E row reads four fields. A .4 value equal to DateTime.MinValue is
					// treated as no date.
					string pathField = "E" + i.ToString() + ".1";
					string e1_1 = docz.GetField(pathField).Value.ToString();
					pathField = "E" + i.ToString() + ".2";
					string e1_2 = docz.GetField(pathField).Value.ToString();
					pathField = "E" + i.ToString() + ".3";
					string e1_3 = docz.GetField(pathField).Value.ToString();
					pathField = "E" + i.ToString() + ".4";
					DateTime e1_4 = GetDate(docz.GetField(pathField).Value);
					// A row is kept when .1 has text, or when .2, .3 and the .4 date are all
					// present. Rows with .1 use the P_E1 choice. Otherwise P_E2, P_E3 and P_E4 are
					// added in that order, keeping names and values aligned by index.
					if (!string.IsNullOrEmpty(e1_1) || (!string.IsNullOrEmpty(e1_2) && !string.IsNullOrEmpty(e1_3) && e1_4 != DateTime.MinValue))
					{
						Zalacznik_PIT_OPozycjeSzczegoloweP_E pE = new Zalacznik_PIT_OPozycjeSzczegoloweP_E();
						List<ItemsChoiceType1> itemsChoiceTypes = new List<ItemsChoiceType1>();
						List<Object> items = new List<Object>();

						if (!string.IsNullOrEmpty(e1_1))
						{
							itemsChoiceTypes.Add(ItemsChoiceType1.P_E1);
							items.Add(e1_1);
						}
						else
						{
							itemsChoiceTypes.Add(ItemsChoiceType1.P_E2);
							items.Add(e1_2);
							itemsChoiceTypes.Add(ItemsChoiceType1.P_E3);
							items.Add(e1_3);
							if (e1_4 == DateTime.MinValue)
								throw new Exception("Błąd konwersji daty urodzenia dziecka nr [" + i.ToString() + "]");
							itemsChoiceTypes.Add(ItemsChoiceType1.P_E4);
							items.Add(e1_4);
						}

						pE.Items = items.ToArray();
						pE.ItemsElementName = itemsChoiceTypes.ToArray();

						// Columns .5 to .8 are copied for every kept row, and P_E9 is fixed at 1.
						pE.P_E5 = docz.ToByte("E" + i.ToString() + ".5");
						pE.P_E6 = docz.ToByte("E" + i.ToString() + ".6");
						pE.P_E7 = docz.ToDecimal("E" + i.ToString() + ".7");
						pE.P_E8 = docz.ToDecimal("E" + i.ToString() + ".8");
						pE.P_E9 = 1;

						pozycjaE.Add(pE);
					}
				}

				if (pozycjaE.Count > 0)
				{
					schema.PozycjeSzczegolowe.P_E = pozycjaE.ToArray();
				}
			}

			return schema;
		}
	}
}
