/*
 * Turns a filled-in PIT-37 Document into serialized bytes of the Deklaracja schema object.
 * SerializeDocument builds the header and the taxpayer, and for a joint return (IsRazem) also the
 * spouse as Podmiot2. It then copies numbered form fields into PozycjeSzczegolowe, in bulk through
 * SetFieldValue or one by one where a field is optional, a choice element or a flag. The static
 * helpers read tagged fields under a role prefix such as "Podatnik" or "Malzonek". When docCount
 * is above one, PIT-D, PIT-2K and PIT-O child documents are converted by their own adapters and
 * attached before GetBuffer serializes the whole tree.
 */
using Pit.Types;
using Pity;
using Pity.Base.Documents;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace eDeklaracje.Schemas.PIT37
{
	public class Pit_37_Adapter : AdapterCore
	{

		/// <summary>
		/// A docCount above one turns on attachment processing, and sign set to true leaves
		/// DaneAutoryzujace unset. Throws when no tax office code can be matched.
		/// </summary>
		public override byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign)
		{
			Deklaracja schema = new Deklaracja()
			{
				Naglowek = new TNaglowek(),
			};

			// CelZlozenia starts at 1 and is switched to 2 when the document is a correction.
			schema.Naglowek.CelZlozenia = new TNaglowekCelZlozenia() { Value = 1 };

			if (doc.IsKorekta())
				schema.Naglowek.CelZlozenia.Value = 2;

			schema.Naglowek.WariantFormularza = 25;

			// GetUsCode returns null when neither USKod nor the pit.us field matches a TKodUS
			// value, so serialization stops with a user-facing message instead of writing a header
			// without an office code.
			var kod = GetUsCode(doc);
			if (kod != null)
				schema.Naglowek.KodUrzedu = kod.Value;
			else
				throw new Exception("Błąd pobierania urzędu skarbowego.\nWybierz jeszcze raz urząd skarbowy i spróbuj ponownie.");

			schema.Naglowek.Rok = doc.GetTagField("Tax.Year").Value.ToString();
			schema.Naglowek.KodFormularza = new TNaglowekKodFormularza() { Value = TKodFormularza.PIT37 };

			schema.Podmiot1 = new DeklaracjaPodmiot1()
			{
				OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Podatnik", doc),
				AdresZamieszkania = GetOsobaFizycznaAdresZamieszkania("Podatnik", doc),
			};

			// P_6 is the numeric value of SposobRozliczenia cast to sbyte.
			schema.PozycjeSzczegolowe = new PozycjeSzczegolowe()
			{
				P_6 = (sbyte)doc.SposobRozliczenia,
			};

			// Fields 7 and 8 are cast straight to bool, so their values must be boxed booleans.
			// P_7 and P_8 and their Specified flags are set only when the value is true.
			if ((bool)doc.GetField("7").Value)
			{
				schema.PozycjeSzczegolowe.P_7 = 1;
				schema.PozycjeSzczegolowe.P_7Specified = true;
			}

			if ((bool)doc.GetField("8").Value)
			{
				schema.PozycjeSzczegolowe.P_8 = 1;
				schema.PozycjeSzczegolowe.P_8Specified = true;
			}

			if (doc.IsRazem)
			{
				DeklaracjaPodmiot2 oFiz2 = new DeklaracjaPodmiot2()
				{
					OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Malzonek", doc),
					AdresZamieszkania = GetOsobaFizycznaAdresZamieszkania2("Malzonek", doc),
				};

				schema.Podmiot2 = oFiz2;
			}

			// Fields 35 through 113 are copied in one pass by SetFieldValue, keyed on the field
			// number. The fields after 113 each need their own rule and are handled below.
			for (int i = 35; i <= 113; i++)
				SetFieldValue(doc, schema.PozycjeSzczegolowe, i, true);

			decimal decVal, decVal1;
			string strVal;
			sbyte byteVal;

			// P_114 and P_115 share one choice slot (Item with ItemElementName). P_114 is written
			// first and is replaced whenever field 115 is positive, so 114 = 300 and 115 = 50
			// yields only P_115 = "50". Both values are stored as invariant-culture strings, so
			// the decimal separator is a dot.
			decVal = doc.ToDecimal("114");
			decVal1 = doc.ToDecimal("115");
			schema.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_114;
			schema.PozycjeSzczegolowe.Item = decVal.ToString(CultureInfo.InvariantCulture);
			if (decVal1 > 0)
			{
				schema.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_115;
				schema.PozycjeSzczegolowe.Item = decVal1.ToString(CultureInfo.InvariantCulture);
			}

			// Fields 116 to 119 and 122 are optional and are marked Specified only when positive;
			// zero or negative values leave them out.
			decVal = doc.ToDecimal("116");
			if (decVal > 0)
			{
				schema.PozycjeSzczegolowe.P_116 = decVal;
				schema.PozycjeSzczegolowe.P_116Specified = true;
			}

			decVal = doc.ToDecimal("117");
			if (decVal > 0)
			{
				schema.PozycjeSzczegolowe.P_117 = decVal;
				schema.PozycjeSzczegolowe.P_117Specified = true;
			}

			decVal = doc.ToDecimal("118");
			if (decVal > 0)
			{
				schema.PozycjeSzczegolowe.P_118 = decVal;
				schema.PozycjeSzczegolowe.P_118Specified = true;
			}

			decVal = doc.ToDecimal("119");
			if (decVal > 0)
			{
				schema.PozycjeSzczegolowe.P_119 = decVal;
				schema.PozycjeSzczegolowe.P_119Specified = true;
			}

			// P_120 and P_121 are written unconditionally, even when zero.
			schema.PozycjeSzczegolowe.P_120 = doc.ToDecimal("120");
			schema.PozycjeSzczegolowe.P_121 = doc.ToDecimal("121");

			decVal = doc.ToDecimal("122");
			if (decVal > 0)
			{
				schema.PozycjeSzczegolowe.P_122 = decVal;
				schema.PozycjeSzczegolowe.P_122Specified = true;
			}

			// Field 123 gates its group. Once 123 has text, P_124 is always specified, while 125,
			// 126 and 127 each stay optional. When 123 is empty, none of 124 to 127 is written.
			strVal = doc.ToString("123");
			if (!string.IsNullOrEmpty(strVal))
			{
				schema.PozycjeSzczegolowe.P_123 = strVal;
				schema.PozycjeSzczegolowe.P_124 = doc.ToDecimal("124");
				schema.PozycjeSzczegolowe.P_124Specified = true;

				strVal = doc.ToString("125");
				if (!string.IsNullOrEmpty(strVal))
					schema.PozycjeSzczegolowe.P_125 = strVal;

				if (doc.ToBool("126"))
				{
					schema.PozycjeSzczegolowe.P_126 = 1;
					schema.PozycjeSzczegolowe.P_126Specified = true;
				}

				strVal = doc.ToString("127");
				if (!string.IsNullOrEmpty(strVal))
					schema.PozycjeSzczegolowe.P_127 = strVal;
			}

			// Any positive value in field 128 is normalised to 1.
			byteVal = doc.ToByte("128");
			if (byteVal > 0)
			{
				schema.PozycjeSzczegolowe.P_128 = 1;
				schema.PozycjeSzczegolowe.P_128Specified = true;
			}

			// P_130 to P_134 go into the parallel Items and ItemsElementName arrays. Each Add to
			// one list is paired with an Add to the other, so index i of the names describes index
			// i of the values, and the order of the blocks below fixes the element order.
			List<ItemsChoiceType> pSchemaItemsElementNames = new List<ItemsChoiceType>();
			List<object> pSchemaItems = new List<object>();

			byteVal = doc.ToByte("130");
			if (byteVal > 0)
			{
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_130);
				pSchemaItems.Add(byteVal);
			}

			byteVal = doc.ToByte("131");
			if (byteVal > 0)
			{
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_131);
				pSchemaItems.Add(byteVal);
			}

			// The 132.x and 133.x checkboxes are exclusive choices encoded as 1, 2 or 3. The first
			// ticked box wins, so with 132.1 and 132.2 both ticked the value is 1; with none
			// ticked nothing is added.
			if (doc.ToBool("132.1"))
			{
				byteVal = 1;
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_132);
				pSchemaItems.Add(byteVal);
			}
			else if (doc.ToBool("132.2"))
			{
				byteVal = 2;
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_132);
				pSchemaItems.Add(byteVal);
			}

			if (doc.ToBool("133.1"))
			{
				byteVal = 1;
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_133);
				pSchemaItems.Add(byteVal);
			}
			else if (doc.ToBool("133.2"))
			{
				byteVal = 2;
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_133);
				pSchemaItems.Add(byteVal);
			}
			else if (doc.ToBool("133.3"))
			{
				byteVal = 3;
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_133);
				pSchemaItems.Add(byteVal);
			}

			strVal = doc.ToString("134");
			if (!string.IsNullOrEmpty(strVal))
			{
				pSchemaItemsElementNames.Add(ItemsChoiceType.P_134);
				pSchemaItems.Add(strVal);
			}

			// The arrays are assigned only when at least one item was collected, so an empty
			// choice group stays null.
			if (pSchemaItems.Count > 0)
			{
				schema.PozycjeSzczegolowe.ItemsElementName = pSchemaItemsElementNames.ToArray();
				schema.PozycjeSzczegolowe.Items = pSchemaItems.ToArray();
			}

			if (doc.ToBool("135.1"))
			{
				schema.PozycjeSzczegolowe.P_135_1 = 1;
				schema.PozycjeSzczegolowe.P_135_1Specified = true;
			}

			if (doc.ToBool("135.2"))
			{
				schema.PozycjeSzczegolowe.P_135_2 = 1;
				schema.PozycjeSzczegolowe.P_135_2Specified = true;
			}

			strVal = doc.GetField("136").Value.ToString();
			if (!string.IsNullOrEmpty(strVal))
				schema.PozycjeSzczegolowe.P_136 = strVal;

			strVal = doc.GetField("137").Value.ToString();
			// A country left empty, or entered as POLSKA in any letter case, leaves P_137A unset.
			// Any other name is mapped by GetKodKraju, which falls back to PL when no code
			// matches.
			if (!string.IsNullOrEmpty(strVal) && strVal.ToUpper() != "POLSKA")
			{
				schema.PozycjeSzczegolowe.P_137A = GetKodKraju(doc, "137");
				schema.PozycjeSzczegolowe.P_137ASpecified = true;
			}

			strVal = doc.GetField("138.1").Value.ToString();
			if (!string.IsNullOrEmpty(strVal))
				schema.PozycjeSzczegolowe.P_138_1 = strVal;

			strVal = doc.GetField("138.2").Value.ToString();
			if (!string.IsNullOrEmpty(strVal))
				schema.PozycjeSzczegolowe.P_138_2 = strVal;

			if (doc.ToBool("139.1"))
			{
				schema.PozycjeSzczegolowe.P_139_1 = 1;
				schema.PozycjeSzczegolowe.P_139_1Specified = true;
			}

			if (doc.ToBool("139.2"))
			{
				schema.PozycjeSzczegolowe.P_139_2 = 1;
				schema.PozycjeSzczegolowe.P_139_2Specified = true;
			}

			schema.Pouczenia = 1;
			schema.Oswiadczenie = 1;

			if (!sign)
				schema.DaneAutoryzujace = GetDaneAutoryzujace(doc, kwota);

			// Only the first PIT-D and the first PIT-2K child are attached, while all PIT-O
			// children are passed together so their amounts can be summed.
			if (docCount > 1)
			{
				schema.Zalaczniki = new DeklaracjaZalaczniki();
				var childDocs = doc.GetChildDocuments(DocType.PIT_D);
				if (childDocs.Count > 0)
				{
					var pitDschema = Pit_D_Adapter.GetZalacznik_PIT_D(childDocs[0]);
					schema.Zalaczniki.Zalacznik_PIT_D = pitDschema;
				}

				childDocs = doc.GetChildDocuments(DocType.PIT_2K);
				if (childDocs.Count > 0)
				{
					var pit2Kschema = Pit_2K_Adapter.GetZalacznik_PIT_2K(childDocs[0]);
					schema.Zalaczniki.Zalacznik_PIT2K = pit2Kschema;
				}

				childDocs = doc.GetChildDocuments(DocType.PIT_O);
				if (childDocs.Count > 0)
				{
					schema.Zalaczniki.Zalacznik_PIT_O = Pit_O_Adapter.GetZalacznik_PIT_O(childDocs);
				}
			}

			return GetBuffer(schema, typeof(Deklaracja));
		}

		/// <summary>
		/// The pit.us tag field is consulted only when USKod is blank after trimming. The resulting
		/// text is compared with ConvertToString of each TKodUS value, and null is returned if none
		/// matches.
		/// </summary>
		public static TKodUS? GetUsCode(Document doc)
		{
			string kod = doc.USKod.Trim();
			if (string.IsNullOrEmpty(kod))
			{
				PageUSTextField pusf = (PageUSTextField)doc.GetTagField("pit.us");
				if (pusf != null)
					kod = pusf.GetKodUrzedu();
			}

			foreach (TKodUS kodUS in Enum.GetValues(typeof(TKodUS)))
			{
				if (ConvertToString(kodUS) == kod)
					return kodUS;
			}
			return null;
		}

		/// <summary>
		/// rola is the tag prefix, so "Malzonek" reads Malzonek.Nip, Malzonek.Imie and so on. IsNip
		/// on the same field decides whether Item is tagged NIP or PESEL, and dashes are stripped,
		/// so "12-34" becomes "1234".
		/// </summary>
		public static TIdentyfikatorOsobyFizycznej1 GetIdentyfikatorOsobyFizycznej1(string rola, Document doc)
		{
			TIdentyfikatorOsobyFizycznej1 oFiz = new TIdentyfikatorOsobyFizycznej1();
			if (((PageNipPeselField)doc.GetTagField(rola + ".Nip")).IsNip())
			{
				oFiz.ItemElementName = ItemChoiceType1.NIP;
			}
			else
			{
				oFiz.ItemElementName = ItemChoiceType1.PESEL;
			}
			oFiz.Item = doc.GetTagField(rola + ".Nip").Value.ToString().Replace("-", "");
			oFiz.ImiePierwsze = doc.GetTagField(rola + ".Imie").Value.ToString();
			oFiz.Nazwisko = doc.GetTagField(rola + ".Nazwisko").Value.ToString();
			oFiz.DataUrodzenia = GetDate(doc.GetTagField(rola + ".DataUrodzenia").Value);
			return oFiz;
		}

		/// <summary>
		/// Builds a Polish address only when the country field's code is exactly "PL", and a
		/// foreign address otherwise. In the Polish branch Gmina, Powiat and Wojewodztwo are always
		/// set, while NrLokalu and Ulica are set only if non-empty. The foreign branch takes its
		/// country code from GetKodKraju.
		/// </summary>
		public static TOsobaFizyczna3AdresZamieszkania GetOsobaFizycznaAdresZamieszkania(string rola, Document doc)
		{
			TOsobaFizyczna3AdresZamieszkania adres = new TOsobaFizyczna3AdresZamieszkania();

			string country = ((PageCountryField)doc.GetTagField(rola + ".Country")).GetCodeNumber();
			if (!string.IsNullOrEmpty(country) && country == "PL")
			{
				TAdresPolski1 AdresPolski1 = new TAdresPolski1()
				{
					Miejscowosc = doc.GetTagField(rola + ".City").Value.ToString(),
					Gmina = doc.GetTagField(rola + ".Gmina").Value.ToString(),
					KodPocztowy = doc.GetTagField(rola + ".PostCode").Value.ToString(),
					NrDomu = doc.GetTagField(rola + ".NrDomu").Value.ToString(),
				};

				string val = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresPolski1.NrLokalu = val;

				AdresPolski1.Powiat = doc.GetTagField(rola + ".Powiat").Value.ToString();

				val = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresPolski1.Ulica = val;

				AdresPolski1.Wojewodztwo = doc.GetTagField(rola + ".Wojewodztwo").Value.ToString();
				adres.Item = AdresPolski1;
			}
			else
			{
				TAdresZagraniczny AdresZagraniczny = new TAdresZagraniczny()
				{
					Miejscowosc = doc.GetTagField(rola + ".City").Value.ToString(),
					KodPocztowy = doc.GetTagField(rola + ".PostCode").Value.ToString(),
					NrDomu = doc.GetTagField(rola + ".NrDomu").Value.ToString(),
				};

				string val = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresZagraniczny.NrLokalu = val;

				val = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresZagraniczny.Ulica = val;

				AdresZagraniczny.KodKraju = GetKodKraju(doc, rola + ".Country");

				adres.Item = AdresZagraniczny;
			}

			return adres;
		}

		/// <summary>
		/// Same reads and branching as GetOsobaFizycznaAdresZamieszkania; only the returned type
		/// differs, TOsobaFizyczna1AdresZamieszkania, which is the type Podmiot2 takes.
		/// </summary>
		public static TOsobaFizyczna1AdresZamieszkania GetOsobaFizycznaAdresZamieszkania2(string rola, Document doc)
		{
			TOsobaFizyczna1AdresZamieszkania adres = new TOsobaFizyczna1AdresZamieszkania();

			string country = ((PageCountryField)doc.GetTagField(rola + ".Country")).GetCodeNumber();
			if (!string.IsNullOrEmpty(country) && country == "PL")
			{
				TAdresPolski1 AdresPolski1 = new TAdresPolski1()
				{
					Miejscowosc = doc.GetTagField(rola + ".City").Value.ToString(),
					Gmina = doc.GetTagField(rola + ".Gmina").Value.ToString(),
					KodPocztowy = doc.GetTagField(rola + ".PostCode").Value.ToString(),
					NrDomu = doc.GetTagField(rola + ".NrDomu").Value.ToString(),
				};

				string val = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresPolski1.NrLokalu = val;

				AdresPolski1.Powiat = doc.GetTagField(rola + ".Powiat").Value.ToString();

				val = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresPolski1.Ulica = val;

				AdresPolski1.Wojewodztwo = doc.GetTagField(rola + ".Wojewodztwo").Value.ToString();
				adres.Item = AdresPolski1;
			}
			else
			{
				TAdresZagraniczny AdresZagraniczny = new TAdresZagraniczny()
				{
					Miejscowosc = doc.GetTagField(rola + ".City").Value.ToString(),
					KodPocztowy = doc.GetTagField(rola + ".PostCode").Value.ToString(),
					NrDomu = doc.GetTagField(rola + ".NrDomu").Value.ToString(),
				};

				string val = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresZagraniczny.NrLokalu = val;

				val = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!string.IsNullOrEmpty(val))
					AdresZagraniczny.Ulica = val;

				AdresZagraniczny.KodKraju = GetKodKraju(doc, rola + ".Country");

				adres.Item = AdresZagraniczny;
			}

			return adres;
		}

		/// <summary>
		/// Looks the field up by tag first and by field number second, then compares its code text
		/// with each enum member name. A missing field or an unmatched code yields PL.
		/// </summary>
		private static TKodKrajuWydania GetKodKraju(Document doc, string name)
		{
			string txt = "";
			PageCountryField pcf = (PageCountryField)(doc.GetTagField(name) ?? doc.GetField(name));
			if (pcf != null)
				txt = pcf.GetCodeNumber();
			foreach (object o in Enum.GetValues(typeof(TKodKrajuWydania)))
			{
				if (o.ToString() == txt)
					return (TKodKrajuWydania)o;
			}
			return TKodKrajuWydania.PL;
		}
	}
}
