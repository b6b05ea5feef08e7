/*
 * Builds the main declaration object tree from a filled-in Document and serializes it to bytes
 * with AdapterCore.GetBuffer. SerializeDocument fills the header, the taxpayer's identity and the
 * taxpayer's address. It then copies numbered positions, either in bulk through SetFieldValue or
 * one by one where a position is optional, part of an XML choice, or depends on another position.
 * When docCount is above 1, child documents become attachments through the static builders of the
 * PIT_B, PIT_ZG, PIT_Z, PIT_O and PIT_BR adapters. The static helpers in this class resolve the
 * tax office code, the person identifier and the residence address from tagged fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization.Advanced;
using Pity;
using Pity.Base.Documents;

namespace eDeklaracje.Schemas.PIT36S
{
	public class Pit_36S_Adapter : AdapterCore
	{
		/// <summary>
		/// A docCount above 1 enables attachments, and sign set to true leaves out the
		/// authorisation block built from kwota. The method throws when the tax office code cannot
		/// be resolved.
		/// </summary>
		public override byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign)
		{
			var deklaracja = new Deklaracja();
			deklaracja.Naglowek = new TNaglowek();
			deklaracja.Naglowek.CelZlozenia = new TNaglowekCelZlozenia();
			// The purpose code is 1 by default and is switched to 2 when the document is a
			// correction.
			deklaracja.Naglowek.CelZlozenia.Value = 1;
			if (doc.IsKorekta())
				deklaracja.Naglowek.CelZlozenia.Value = 2;
			deklaracja.Naglowek.KodFormularza = new TNaglowekKodFormularza();
			deklaracja.Naglowek.WariantFormularza = 26;
			deklaracja.Naglowek.Rok = doc.ToStringTag("Tax.Year");
			var usCode = GetUsCode(doc);
			// A null here means USKod matched no TKodUS value, so serialization stops with an
			// exception instead of writing a header without an office.
			if (usCode != null)
				deklaracja.Naglowek.KodUrzedu = (TKodUS)usCode;
			else
				throw new Exception("Błąd pobierania urzędu skarbowego.\nWybierz jeszcze raz urząd skarbowy i spróbuj ponownie.");

			if (!sign)
				deklaracja.DaneAutoryzujace = GetDaneAutoryzujace(doc, kwota);
			deklaracja.Podmiot1 = new DeklaracjaPodmiot1();
			deklaracja.Podmiot1.OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Podatnik", doc);
			deklaracja.Podmiot1.AdresZamieszkania = GetOsobaFizyczna1AdresZamieszkania("Podatnik", doc);

			deklaracja.PozycjeSzczegolowe = new PozycjeSzczegolowe();
			deklaracja.PozycjeSzczegolowe.P_6 = (sbyte)doc.SposobRozliczenia;

			// XmlSerializer does not write an element whose ...Specified flag is false. P_38 and
			// P_41B therefore appear, always with the value 1, only when their box is ticked.
			deklaracja.PozycjeSzczegolowe.P_38Specified = doc.ToBool("38");
			deklaracja.PozycjeSzczegolowe.P_38 = 1;
			deklaracja.PozycjeSzczegolowe.P_41BSpecified = doc.ToBool("41b");
			deklaracja.PozycjeSzczegolowe.P_41B = 1;
			string s = doc.ToString("42_3");
			if (!string.IsNullOrEmpty(s))
				deklaracja.PozycjeSzczegolowe.P_42_3 = s;			
			// Each bulk range stops before positions that need special handling, and those
			// positions are filled between the loops.
			for (int id = 43; id <= 160; ++id)
			{
				SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, id);
			}

			// Positions 161 and 162 are written together, and only when the amount in 162 is
			// positive.
			decimal a = doc.ToDecimal("162");
			if (a > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_161 = doc.ToString("161");
				deklaracja.PozycjeSzczegolowe.P_162 = a;
				deklaracja.PozycjeSzczegolowe.P_162Specified = true;
			}
			
			for (int id = 164; id <= 216; ++id)
			{
				SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, id);
			}

			// P_217 and P_218 form one XML choice. 217 is written by default, and a positive 218
			// replaces it: with 217 = 500 and 218 = 0 the output is P_217 500, and with 218 = 300
			// only P_218 300 is written.
			deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_217;
			deklaracja.PozycjeSzczegolowe.Item = doc.ToDecimal("217");
			if (doc.ToDecimal("218") > 0)
			{
				deklaracja.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_218;
				deklaracja.PozycjeSzczegolowe.Item = doc.ToDecimal("218");
			}

			for (int id = 219; id <= 337; ++id)
			{
				SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, id);
			}

			// This is the same choice pattern, but here 340 is the fallback and is written even
			// when it is zero.
			a = doc.ToDecimal("338");
			if (a > 0)
			{
				deklaracja.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_338;
				deklaracja.PozycjeSzczegolowe.Item1 = a;
			}
			else
			{
				deklaracja.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_340;
				deklaracja.PozycjeSzczegolowe.Item1 = doc.ToDecimal("340");
			}

			// These optional amounts are emitted only when they are positive, so zero or a
			// negative value leaves the element out.
			a = doc.ToDecimal("339");
			if (a > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_339 = a;
				deklaracja.PozycjeSzczegolowe.P_339Specified = true;
			}
			a = doc.ToDecimal("341");
			if (a > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_341 = a;
				deklaracja.PozycjeSzczegolowe.P_341Specified = true;
			}	
					
			for (int id = 342; id <= 413; ++id)
			{
				SetFieldValue(doc, deklaracja.PozycjeSzczegolowe, id);
			}

			a = doc.ToDecimal("414");
			if (a > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_414 = a;
				deklaracja.PozycjeSzczegolowe.P_414Specified = true;
			}
			
			// Spaces are stripped from 415, and positions 416 to 419 are considered only when 415
			// is non-empty. In that case 416 is always emitted, even as zero.
			s = doc.ToString("415");
			if (!string.IsNullOrEmpty(s))
			{
				deklaracja.PozycjeSzczegolowe.P_415 = s.Replace(" ", "");
				deklaracja.PozycjeSzczegolowe.P_416 = doc.ToDecimal("416");
				deklaracja.PozycjeSzczegolowe.P_416Specified = true;
				s = doc.ToString("417");
				if (!string.IsNullOrEmpty(s))
				{
					deklaracja.PozycjeSzczegolowe.P_417 = s;
				}
				if (doc.ToBool("418"))
				{
					deklaracja.PozycjeSzczegolowe.P_418 = 1;
					deklaracja.PozycjeSzczegolowe.P_418Specified = true;
				}
				s = doc.ToString("419");
				if (!string.IsNullOrEmpty(s))
				{
					deklaracja.PozycjeSzczegolowe.P_419 = s;
				}
			}

			// ToByte yields a signed byte here, and each of these positions is written only when
			// it is above zero. 420 and 429 go into string properties, and the others go into
			// numeric properties with Specified flags.
			sbyte b = doc.ToByte("420");
			if (b > 0)
				deklaracja.PozycjeSzczegolowe.P_420 = b.ToString();

			b = doc.ToByte("421");
			if (b > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_421 = b;
				deklaracja.PozycjeSzczegolowe.P_421Specified = true;
			}
			b = doc.ToByte("423");
			if (b > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_423 = b;
				deklaracja.PozycjeSzczegolowe.P_423Specified = true;
			}
			b = doc.ToByte("424");
			if (b > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_424 = b;
				deklaracja.PozycjeSzczegolowe.P_424Specified = true;
			}
			b = doc.ToByte("428");
			if (b > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_428 = b;
				deklaracja.PozycjeSzczegolowe.P_428Specified = true;
			}
			b = doc.ToByte("429");
			if (b > 0)
			{
				deklaracja.PozycjeSzczegolowe.P_429 = b.ToString();
			}

			deklaracja.Pouczenia = 1;
			// With a single document no Zalaczniki element is created at all.
			if (docCount > 1)
			{
				deklaracja.Zalaczniki = new DeklaracjaZalaczniki();

				// Every PIT_B child becomes one array entry. The array stays null when there are
				// no children, so no empty element is written; PIT_ZG follows the same pattern.
				List<Document> dl = doc.GetChildDocuments(Pit.Types.DocType.PIT_B);
				List<Zalacznik_PIT_B> list_B = new List<Zalacznik_PIT_B>();

				foreach (var document in dl)
				{
					Zalacznik_PIT_B zal = Pit_B_Adapter.GetZalacznik_PIT_B(document);
					list_B.Add(zal);
				}

				if (list_B.Count > 0)
					deklaracja.Zalaczniki.Zalacznik_PIT_B = list_B.ToArray();

				dl = doc.GetChildDocuments(Pit.Types.DocType.PIT_ZG);
				List<Zalacznik_PIT_ZG> list_ZG = new List<Zalacznik_PIT_ZG>();
				foreach (var document in dl)
				{
					Zalacznik_PIT_ZG zal = Pit_ZG_Adapter.GetZalacznik_PIT_ZG(document);
					list_ZG.Add(zal);
				}

				if (list_ZG.Count > 0)
					deklaracja.Zalaczniki.Zalacznik_PIT_ZG = list_ZG.ToArray();

				// Only the first PIT_Z child and the first PIT_BR child are used, because these
				// properties hold a single object. Any later children are still built, but they
				// are dropped.
				dl = doc.GetChildDocuments(Pit.Types.DocType.PIT_Z);
				List<Zalacznik_PIT_Z> list_Z = new List<Zalacznik_PIT_Z>();
				foreach (var document in dl)
				{
					Zalacznik_PIT_Z zal = Pit_Z_Adapter.GetZalacznik_PIT_Z(document);
					list_Z.Add(zal);
				}

				if (list_Z.Count > 0)
					deklaracja.Zalaczniki.Zalacznik_PIT_Z = list_Z[0];

				// The PIT_O children are passed as a whole list, because GetZalacznik_PIT_O reads
				// its header from the first one and sums amounts over all of them. The count check
				// stops it from indexing an empty list.
				dl = doc.GetChildDocuments(Pit.Types.DocType.PIT_O);
				if (dl.Count > 0)
				{
					deklaracja.Zalaczniki.Zalacznik_PIT_O = Pit_O_Adapter.GetZalacznik_PIT_O(dl);
				}

				dl = doc.GetChildDocuments(Pit.Types.DocType.PIT_BR);

				List<Zalacznik_PIT_BR> list_BR = new List<Zalacznik_PIT_BR>();
				foreach (var d in dl)
				{
					Zalacznik_PIT_BR zal = Pit_BR_Adapter.GetZalacznik_PIT_BR(d);
					list_BR.Add(zal);
				}
				if (list_BR.Count > 0)
					deklaracja.Zalaczniki.Zalacznik_PIT_BR = list_BR[0];
			}

			return AdapterCore.GetBuffer(deklaracja, typeof(Deklaracja));
		}

		/// <summary>
		/// A linear search over all TKodUS values compares each value's AdapterCore.ConvertToString
		/// form with the document's USKod, and returns null when none matches.
		/// </summary>
		public static TKodUS? GetUsCode(Document doc)
		{
			string s = doc.USKod;
			
			foreach (TKodUS code in Enum.GetValues(typeof(TKodUS)))
			{
				if (AdapterCore.ConvertToString(code) == s)
					return code;
			}

			return null;
		}

		/// <summary>
		/// rola selects which tagged fields are read, for example "Podatnik.Nip". Hyphens are
		/// removed from the NIP, so "123-456-32-18" becomes "1234563218".
		/// </summary>
		public static TIdentyfikatorOsobyFizycznej2 GetIdentyfikatorOsobyFizycznej1(string rola, Document doc)
		{
			// Only the exact string "Malzonek" selects field 2, and any other role uses field 1.
			bool isPodatnik = true;
			if (rola.Equals("Malzonek"))
				isPodatnik = false;

			TIdentyfikatorOsobyFizycznej2 id = new TIdentyfikatorOsobyFizycznej2();

			if (isPodatnik)
				_ = (PageNipPeselField)doc.GetField("1");
			else	
				_ = (PageNipPeselField)doc.GetField("2");

			id.NIP = doc.GetTagField(rola + ".Nip").Value.ToString().Replace("-", "");
			id.ImiePierwsze = doc.GetTagField(rola + ".Imie").Value.ToString();
			id.Nazwisko = doc.GetTagField(rola + ".Nazwisko").Value.ToString();
			id.DataUrodzenia = doc.ToDateTimeTag(rola + ".DataUrodzenia");

			return id;
		}

		/// <summary>
		/// The address shape depends on the country: the code "PL" yields a TAdresPolski with the
		/// administrative fields, and any other code yields a TAdresZagraniczny.
		/// </summary>
		public static TOsobaFizyczna2AdresZamieszkania GetOsobaFizyczna1AdresZamieszkania(string rola, Document doc)
		{
			TOsobaFizyczna2AdresZamieszkania adresZamieszkania = new TOsobaFizyczna2AdresZamieszkania();

			PageCountryField pgField = (PageCountryField)doc.GetTagField(rola + ".Country");
			string s = pgField.GetCodeNumber();
			if (!String.IsNullOrEmpty(s) && s == "PL")
			{
				TAdresPolski adp = new TAdresPolski();
				adp.Miejscowosc = doc.ToStringTag(rola + ".City");
				adp.Gmina = doc.ToStringTag(rola + ".Gmina");
				adp.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
				adp.NrDomu = doc.ToStringTag(rola + ".NrDomu");
				adp.Poczta = doc.ToStringTag(rola + ".Poczta");
				adp.Powiat = doc.ToStringTag(rola + ".Powiat");
				adp.Wojewodztwo = doc.ToStringTag(rola + ".Wojewodztwo");
				adp.KodKraju = TKodKraju.PL;
				// The flat number and the street are optional and are left unset when blank.
				s = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!String.IsNullOrEmpty(s))
				{
					adp.NrLokalu = s;
				}
				s = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!String.IsNullOrEmpty(s))
				{
					adp.Ulica = s;
				}
				adresZamieszkania.Item = adp;
			}
			else
			{
				TAdresZagraniczny adp = new TAdresZagraniczny();
				adp.Miejscowosc = doc.ToStringTag(rola + ".City");
				adp.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
				adp.NrDomu = doc.ToStringTag(rola + ".NrDomu");
				// GetCountryCode returns null when no TKodKraju name matches, and casting that
				// null to TKodKraju throws InvalidOperationException.
				var cd = GetCountryCode(doc, pgField);
				adp.KodKraju = (TKodKraju)cd;
				s = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
				if (!String.IsNullOrEmpty(s))
				{
					adp.NrLokalu = s;
				}
				s = doc.GetTagField(rola + ".Street").Value.ToString();
				if (!String.IsNullOrEmpty(s))
				{
					adp.Ulica = s;
				}
				adresZamieszkania.Item = adp;
			}

			return adresZamieszkania;
		}

		/// <summary>
		/// The field's code is matched exactly, and case-sensitively, against TKodKraju names, and
		/// a null field is searched as an empty string. The method returns null when nothing
		/// matches.
		/// </summary>
		public static TKodKraju? GetCountryCode(Document doc, PageCountryField f)
		{
			string s = "";
			if (f != null)
				s = f.GetCodeNumber();
			foreach (TKodKraju code in Enum.GetValues(typeof(TKodKraju)))
			{
				if (code.ToString() == s)
					return code;
			}

			return null;
		}
	}
}
