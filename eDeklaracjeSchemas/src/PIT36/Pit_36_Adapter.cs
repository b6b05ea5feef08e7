/*
 * Converts a tax Document into a PIT-36 Deklaracja object and serializes it to bytes.
 * SerializeDocument fills the header and looks up the tax office code, then fills the taxpayer
 * and, for a joint return, the spouse. It then copies the detailed positions: long numbered ranges
 * go through AdapterCore.SetFieldValue, and the positions between those ranges are set by hand
 * because they are optional, conditional or exclusive choices. When docCount is above 1, each
 * child document type is converted by its own adapter into an attachment. The static helpers turn
 * document fields into identity, address, tax office and country values.
 */
namespace eDeklaracje.Schemas.PIT36 {
    using Pity;
    using Pity.Base.Documents;
    using System;
    using System.Collections.Generic;

    public class Pit_36_Adapter : AdapterCore {
        /// <summary>
        /// Throws if the document's tax office code matches no TKodUS value. kwota is used only for
        /// the authorization data, which is added only when sign is false; docCount only controls
        /// whether attachments are read.
        /// </summary>
        public override byte[] SerializeDocument(Document doc, int docCount, decimal kwota, bool sign) {
            Deklaracja d = new Deklaracja();

            d.Naglowek = new TNaglowek();
            // CelZlozenia starts at 1 and is changed to 2 when the document is a correction
            // (IsKorekta).
            d.Naglowek.CelZlozenia = new TNaglowekCelZlozenia() { Value = 1 };
            if (doc.IsKorekta()) {
                d.Naglowek.CelZlozenia.Value = 2;
            }
            d.Naglowek.KodFormularza = new TNaglowekKodFormularza();
            d.Naglowek.WariantFormularza = 26;
            d.Naglowek.Rok = doc.ToStringTag("Tax.Year");

            // GetUsCode returns null when doc.USKod matches no enum value. The exception below
            // then stops serialization before any subject or position is built, and its message
            // asks the user to pick the tax office again.
            TKodUS? us = GetUsCode(doc);
            if (us != null) {
               d.Naglowek.KodUrzedu = us.Value;
            } else {
                throw new Exception("Błąd pobierania urzędu skarbowego.\nWybierz jeszcze raz urząd skarbowy i spróbuj ponownie.");
            }
            // With sign true, DaneAutoryzujace stays null and is not written.
            if (!sign) {
                d.DaneAutoryzujace = AdapterCore.GetDaneAutoryzujace(doc, kwota);
            }

            d.Podmiot1 = new DeklaracjaPodmiot1();
            d.Podmiot1.OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Podatnik", doc);
            d.Podmiot1.AdresZamieszkania = GetOsobaFizyczna1AdresZamieszkania("Podatnik", doc);

            d.PozycjeSzczegolowe = new PozycjeSzczegolowe();
            // The SposobRozliczenia enum is cast to int and then narrowed to sbyte, so P_6 holds
            // the enum's numeric value.
            d.PozycjeSzczegolowe.P_6 = (sbyte)(int)doc.SposobRozliczenia;
            // Optional flags: the value is set to 1 and its Specified flag to true only when the
            // box is checked; otherwise Specified stays false and the element is left out.
            if (doc.ToBool("7")) {
                d.PozycjeSzczegolowe.P_7 = 1;
                d.PozycjeSzczegolowe.P_7Specified = true;
            }
            if (doc.ToBool("8")) {
                d.PozycjeSzczegolowe.P_8 = 1;
                d.PozycjeSzczegolowe.P_8Specified = true;
            }

            // The spouse is added only for a joint return. It uses the "...2" address helper
            // because Podmiot2 expects the TOsobaFizyczna1AdresZamieszkania1 type, not the
            // taxpayer's address type.
            if (doc.IsRazem) {
                d.Podmiot2 = new DeklaracjaPodmiot2();
                d.Podmiot2.OsobaFizyczna = GetIdentyfikatorOsobyFizycznej1("Malzonek", doc);
                d.Podmiot2.AdresZamieszkania = GetOsobaFizyczna1AdresZamieszkania2("Malzonek", doc);
            }

            // P_37
            d.PozycjeSzczegolowe.P_37Specified = doc.ToBool("37");
            // The value is always 1; the checkbox only decides, through Specified, whether the
            // element appears. The same pattern holds for 37A through 41A, except P_40 and P_40A.
            d.PozycjeSzczegolowe.P_37 = 1;

            // P_37A
            d.PozycjeSzczegolowe.P_37ASpecified = doc.ToBool("37a");
            d.PozycjeSzczegolowe.P_37A = 1;

            // P_38
            d.PozycjeSzczegolowe.P_38Specified = doc.ToBool("38");
            d.PozycjeSzczegolowe.P_38 = 1;

            // P_38A
            d.PozycjeSzczegolowe.P_38ASpecified = doc.ToBool("38a");
            d.PozycjeSzczegolowe.P_38A = 1;

            // P_39
            d.PozycjeSzczegolowe.P_39Specified = doc.ToBool("39");
            d.PozycjeSzczegolowe.P_39 = 1;

            // P_39A
            d.PozycjeSzczegolowe.P_39ASpecified = doc.ToBool("39a");
            d.PozycjeSzczegolowe.P_39A = 1;

            // P_40
            d.PozycjeSzczegolowe.P_40Specified = doc.ToBool("40");
            // Unlike the neighbouring flags, P_40 and P_40A carry the field's numeric value from
            // ToByte rather than the constant 1.
            d.PozycjeSzczegolowe.P_40 = doc.ToByte("40");

            // P_40A
            d.PozycjeSzczegolowe.P_40ASpecified = doc.ToBool("40a");
            d.PozycjeSzczegolowe.P_40A = doc.ToByte("40a");

            // P_41
            d.PozycjeSzczegolowe.P_41Specified = doc.ToBool("41");
            d.PozycjeSzczegolowe.P_41 = 1;

            // P_41A
            d.PozycjeSzczegolowe.P_41ASpecified = doc.ToBool("41a");
            d.PozycjeSzczegolowe.P_41A = 1;

            // Empty strings leave P_42_1 and P_42_2 null, so those elements are not written.
            var str = doc.ToString("42_1");
            if (!string.IsNullOrEmpty(str)) {
                d.PozycjeSzczegolowe.P_42_1 = str;
            }
            str = doc.ToString("42_2");
            if (!string.IsNullOrEmpty(str)) {
                d.PozycjeSzczegolowe.P_42_2 = str;
            }

            // Positions 43 through 160 (118 indices) go to SetFieldValue with their number. The
            // gaps between the loops (161–163, 217–218, 338–341, 414 and later) are filled by hand
            // below.
            for (int i = 43; i <= 160; i++) {
                AdapterCore.SetFieldValue(doc, d.PozycjeSzczegolowe, i, true);
            }

            // P_162 and P_163 are each written only when positive. Each one also fills its own
            // text field (P_161_1 or P_161_2) from field "161". For example, 162=300 and 163=0
            // gives P_161_1 and P_162 only.
            decimal decValue = doc.ToDecimal("162");
            decimal decValue2 = doc.ToDecimal("163");
            if (decValue > 0) {
                d.PozycjeSzczegolowe.P_161_1 = doc.ToString("161");
                d.PozycjeSzczegolowe.P_162 = decValue;
                d.PozycjeSzczegolowe.P_162Specified = true;
            }
            if (decValue2 > 0) {
                d.PozycjeSzczegolowe.P_161_2 = doc.ToString("161");
                d.PozycjeSzczegolowe.P_163 = decValue2;
                d.PozycjeSzczegolowe.P_163Specified = true;
            }

            for (int i = 164; i <= 216; i++) {
                AdapterCore.SetFieldValue(doc, d.PozycjeSzczegolowe, i, true);
            }

            // Exclusive choice: P_217 is the default and is written even when zero. A positive
            // field 218 replaces it. For example, 217=500 with 218=0 gives P_217=500, while
            // 218=120 gives P_218=120 and P_217 is dropped.
            d.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_217;
            d.PozycjeSzczegolowe.Item = doc.ToDecimal("217");
            if (doc.ToDecimal("218") > 0) {
                d.PozycjeSzczegolowe.ItemElementName = ItemChoiceType.P_218;
                d.PozycjeSzczegolowe.Item = doc.ToDecimal("218");
            }

            for (int i = 219; i <= 337; i++) {
                AdapterCore.SetFieldValue(doc, d.PozycjeSzczegolowe, i, true);
            }

            // Second exclusive choice: P_338 when positive, otherwise P_340 with whatever field
            // 340 holds, zero included. Exactly one of the two is always set.
            decValue = doc.ToDecimal("338");
            if (decValue > 0) {
                d.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_338;
                d.PozycjeSzczegolowe.Item1 = decValue;
            } else {
                d.PozycjeSzczegolowe.Item1ElementName = Item1ChoiceType.P_340;
                d.PozycjeSzczegolowe.Item1 = doc.ToDecimal("340");
            }

            // P_339 and P_341 are optional and are written only when positive; zero or negative
            // values leave Specified false.
            decValue = doc.ToDecimal("339");
            if (decValue > 0) {
                d.PozycjeSzczegolowe.P_339 = decValue;
                d.PozycjeSzczegolowe.P_339Specified = true;
            }

            decValue = doc.ToDecimal("341");
            if (decValue > 0) {
                d.PozycjeSzczegolowe.P_341 = decValue;
                d.PozycjeSzczegolowe.P_341Specified = true;
            }

            // Positions 342 through 413 are copied by index, as in the earlier ranges.
            for (int i = 342; i <= 413; i++) {
                AdapterCore.SetFieldValue(doc, d.PozycjeSzczegolowe, i, true);
            }

            decValue = doc.ToDecimal("414");
            if (decValue > 0) {
                d.PozycjeSzczegolowe.P_414 = decValue;
                d.PozycjeSzczegolowe.P_414Specified = true;
            }

            // Positions 416–419 are filled only when field 415 has text. Spaces are stripped from
            // 415, so "12 3456" becomes "123456". P_416 is then always written, even when zero.
            str = doc.ToString("415");
            if (!string.IsNullOrEmpty(str)) {
                d.PozycjeSzczegolowe.P_415 = str.Replace(" ", "");
                d.PozycjeSzczegolowe.P_416 = doc.ToDecimal("416");
                d.PozycjeSzczegolowe.P_416Specified = true;

                str = doc.ToString("417");
                if (!string.IsNullOrEmpty(str)) {
                    d.PozycjeSzczegolowe.P_417 = str;
                }

                if (doc.ToBool("418")) {
                    d.PozycjeSzczegolowe.P_418 = 1;
                    d.PozycjeSzczegolowe.P_418Specified = true;
                }

                str = doc.ToString("419");
                if (!string.IsNullOrEmpty(str)) {
                    d.PozycjeSzczegolowe.P_419 = str;
                }
            }

            // ToByte yields an sbyte here, and fields that stay zero or below are not written.
            // P_420 (and P_429 below) are string elements, so the number is converted with
            // ToString, for example 3 becomes "3". The other counts keep the number and set
            // Specified.
            sbyte decCount = doc.ToByte("420");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_420 = decCount.ToString();
            }

            decCount = doc.ToByte("421");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_421 = decCount;
                d.PozycjeSzczegolowe.P_421Specified = true;
            }

            decCount = doc.ToByte("422");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_422 = decCount;
                d.PozycjeSzczegolowe.P_422Specified = true;
            }

            decCount = doc.ToByte("423");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_423 = decCount;
                d.PozycjeSzczegolowe.P_423Specified = true;
            }

            decCount = doc.ToByte("424");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_424 = decCount;
                d.PozycjeSzczegolowe.P_424Specified = true;
            }

            // Items and ItemsElementName are parallel arrays: elems[k] names the element that
            // holds items[k]. Every entry must therefore be added to both lists together and in
            // the same order. P_425 takes precedence, and P_426 is read only when 425 is not
            // positive.
            decCount = doc.ToByte("425");
            var elems = new List<ItemsChoiceType>();
            var items = new List<object>();
            if (decCount > 0) {
                elems.Add(ItemsChoiceType.P_425);
                items.Add(decCount);
            } else {
                decCount = doc.ToByte("426");
                if (decCount > 0) {
                    elems.Add(ItemsChoiceType.P_426);
                    items.Add(decCount);
                }
            }

            // Radio groups 433 and 434: the first checked option wins, and its option number is
            // stored, boxed as sbyte to match the other numeric items. If nothing is checked, no
            // entry is added.
            if (doc.ToBool("433.1")) {
                elems.Add(ItemsChoiceType.P_433);
                items.Add((sbyte)1);
            } else if (doc.ToBool("433.2")) {
                elems.Add(ItemsChoiceType.P_433);
                items.Add((sbyte)2);
            }

            if (doc.ToBool("434.1")) {
                elems.Add(ItemsChoiceType.P_434);
                items.Add((sbyte)1);
            } else if (doc.ToBool("434.2")) {
                elems.Add(ItemsChoiceType.P_434);
                items.Add((sbyte)2);
            } else if (doc.ToBool("434.3")) {
                elems.Add(ItemsChoiceType.P_434);
                items.Add((sbyte)3);
            }

            // P_435 is added as a string item only when non-empty.
            str = doc.ToString("435");
            if (!string.IsNullOrEmpty(str)) {
                elems.Add(ItemsChoiceType.P_435);
                items.Add(str);
            }

            // Both arrays are assigned only when there is at least one entry; otherwise they stay
            // null and the choice group is left out.
            if (items.Count > 0) {
                d.PozycjeSzczegolowe.ItemsElementName = elems.ToArray();
                d.PozycjeSzczegolowe.Items = items.ToArray();
            }

            decCount = doc.ToByte("427");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_427 = decCount;
                d.PozycjeSzczegolowe.P_427Specified = true;
            }

            decCount = doc.ToByte("428");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_428 = decCount;
                d.PozycjeSzczegolowe.P_428Specified = true;
            }

            decCount = doc.ToByte("429");
            if (decCount > 0) {
                d.PozycjeSzczegolowe.P_429 = decCount.ToString();
            }

            // Checkboxes 436.1 and 436.2 are independent, so both can be set.
            if (doc.ToBool("436.1")) {
                d.PozycjeSzczegolowe.P_436_1 = 1;
                d.PozycjeSzczegolowe.P_436_1Specified = true;
            }

            if (doc.ToBool("436.2")) {
                d.PozycjeSzczegolowe.P_436_2 = 1;
                d.PozycjeSzczegolowe.P_436_2Specified = true;
            }

            // Pouczenia and Oswiadczenie are always set to 1, whatever the document holds.
            d.Pouczenia = 1;
            d.Oswiadczenie = 1;

            // Attachments are collected only when docCount is above 1; otherwise Zalaczniki stays
            // null.
            if (docCount > 1) {
                d.Zalaczniki = new DeklaracjaZalaczniki();

                // Repeatable attachment types: each child document of the type is converted by its
                // adapter. The array is assigned only when non-empty, so a type with no children
                // stays null. PIT_ZG, PIT_Z, PIT_M, PIT_BR and PIT_DS follow the same pattern.
                var childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_B);
                var list_B = new List<Zalacznik_PIT_B>();
                foreach (var child in childs) {
                    var item = Pit_B_Adapter.GetZalacznik_PIT_B(child);
                    list_B.Add(item);
                }
                if (list_B.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_B = list_B.ToArray();
                }

                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_ZG);
                var list_ZG = new List<Zalacznik_PIT_ZG>();
                foreach (var child in childs) {
                    var item = Pit_ZG_Adapter.GetZalacznik_PIT_ZG(child);
                    list_ZG.Add(item);
                }
                if (list_ZG.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_ZG = list_ZG.ToArray();
                }

                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_Z);
                var list_Z = new List<Zalacznik_PIT_Z>();
                foreach (var child in childs) {
                    var item = Pit_Z_Adapter.GetZalacznik_PIT_Z(child);
                    list_Z.Add(item);
                }
                if (list_Z.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_Z = list_Z.ToArray();
                }


                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_M);
                var list_M = new List<Zalacznik_PIT_M>();
                foreach (var child in childs) {
                    var item = Pit_M_Adapter.GetZalacznik_PIT_M(child);
                    list_M.Add(item);
                }
                if (list_M.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_M = list_M.ToArray();
                }

                // PIT_D and PIT_2K are single attachments: only the first child is converted, and
                // any further children of that type are ignored.
                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_D);
                if (childs.Count > 0) {
                    var item = Pit_D_Adapter.GetZalacznik_PIT_D(childs[0]);
                    d.Zalaczniki.Zalacznik_PIT_D = item;
                }

                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_2K);
                if (childs.Count > 0) {
                    var item = Pit_2K_Adapter.GetZalacznik_PIT_2K(childs[0]);
                    d.Zalaczniki.Zalacznik_PIT2K = item;
                }

                // PIT_O is built from the whole child list in one call instead of one attachment
                // per child.
                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_O);
                if (childs.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_O = Pit_O_Adapter.GetZalacznik_PIT_O(childs);
                }

                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_BR);
                var list_BR = new List<Zalacznik_PIT_BR>();
                foreach (var child in childs) {
                    var item = Pit_BR_Adapter.GetZalacznik_PIT_BR(child);
                    list_BR.Add(item);
                }
                if (list_BR.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_BR = list_BR.ToArray();
                }

                childs = doc.GetChildDocuments(Pit.Types.DocType.PIT_DS);
                var list_DS = new List<Zalacznik_PIT_DS>();
                foreach (var child in childs) {
                    var item = Pit_DS_Adapter.GetZalacznik_PIT_DS(child);
                    list_DS.Add(item);
                }
                if (list_DS.Count > 0) {
                    d.Zalaczniki.Zalacznik_PIT_DS = list_DS.ToArray();
                }
            }

            // The completed object is serialized as a Deklaracja by AdapterCore.GetBuffer, and
            // those bytes are returned.
            return AdapterCore.GetBuffer(d, typeof(Deklaracja));
        }

        /// <summary>
        /// Scans every TKodUS value in declaration order, compares AdapterCore.ConvertToString of
        /// each with doc.USKod, and returns the first match. Returns null when none matches.
        /// </summary>
        public static TKodUS? GetUsCode(Document doc)
        {
            String code = doc.USKod;
            foreach (var item in Enum.GetValues(typeof(TKodUS))) {
                if (AdapterCore.ConvertToString((Enum)item) == code) {
                    return (TKodUS)item;
                }
            }

            return null;
        }

        /// <summary>
        /// Role "Malzonek" reads the NIP/PESEL field "2", and any other role reads field "1". That
        /// field decides whether the identifier is tagged NIP or PESEL, while the identifier itself
        /// comes from tag rola+".Nip" with dashes removed, so "123-456-78-90" becomes "1234567890".
        /// The role string also prefixes the name and birth-date tags.
        /// </summary>
        public static TIdentyfikatorOsobyFizycznej1 GetIdentyfikatorOsobyFizycznej1(String rola, Document doc) {
            TIdentyfikatorOsobyFizycznej1 id = new TIdentyfikatorOsobyFizycznej1();
            bool isPodatnik = true;
            if (rola.Equals("Malzonek")) {
                isPodatnik = false;
            }

            Pity.PageNipPeselField pnp = null;
            if (isPodatnik) {
                pnp = (Pity.PageNipPeselField)doc.GetField("1");
            } else {
                pnp = (Pity.PageNipPeselField)doc.GetField("2");
            }

            if (pnp.IsNip()) {
                id.ItemElementName = ItemChoiceType1.NIP;
            } else {
                id.ItemElementName = ItemChoiceType1.PESEL;
            }

            id.Item = doc.GetTagField(rola + ".Nip").Value.ToString().Replace("-", "");
            id.ImiePierwsze = doc.GetTagField(rola + ".Imie").Value.ToString();
            id.Nazwisko = doc.GetTagField(rola + ".Nazwisko").Value.ToString();
            id.DataUrodzenia = doc.ToDateTimeTag(rola + ".DataUrodzenia");

            return id;
        }

        /// <summary>
        /// A country code of exactly "PL" builds a TAdresPolski with the Polish administrative
        /// fields and KodKraju fixed to PL. Any other code, including an empty one, builds a
        /// TAdresZagraniczny whose country comes from GetCountryCode. NrLokalu and Ulica are
        /// assigned only when non-empty, so blank values are left out.
        /// </summary>
        public static TOsobaFizyczna1AdresZamieszkania GetOsobaFizyczna1AdresZamieszkania(String rola, Document doc) {
            TOsobaFizyczna1AdresZamieszkania adr = new TOsobaFizyczna1AdresZamieszkania();

            var country = (Pity.PageCountryField)doc.GetTagField(rola + ".Country");

            string countryCode = country.GetCodeNumber();
            if (!String.IsNullOrEmpty(countryCode) && countryCode == "PL") {
                TAdresPolski pol = new TAdresPolski();

                pol.Miejscowosc = doc.ToStringTag(rola + ".City");
                pol.Gmina = doc.ToStringTag(rola + ".Gmina");
                pol.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
                pol.NrDomu = doc.ToStringTag(rola + ".NrDomu");
                pol.Poczta = doc.ToStringTag(rola + ".Poczta");
                pol.Powiat = doc.ToStringTag(rola + ".Powiat");
                pol.Wojewodztwo = doc.ToStringTag(rola + ".Wojewodztwo");
                pol.KodKraju = TKodKraju.PL;

                string str = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    pol.NrLokalu = str;
                }
                str = doc.GetTagField(rola + ".Street").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    pol.Ulica = str;
                }
                adr.Item = pol;
            } else {
                TAdresZagraniczny zag = new TAdresZagraniczny();

                zag.Miejscowosc = doc.ToStringTag(rola + ".City");
                zag.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
                zag.NrDomu = doc.ToStringTag(rola + ".NrDomu");

                // The country is found by the enum member's name, compared exactly with the
                // field's code; see GetCountryCode.
                TKodKraju? kod_kraju = GetCountryCode(doc, country);
                zag.KodKraju = kod_kraju.Value;

                string str = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    zag.NrLokalu = str;
                }
                str = doc.GetTagField(rola + ".Street").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    zag.Ulica = str;
                }
                adr.Item = zag;
            }

            return adr;
        }

        /// <summary>
        /// Same branching and field rules as GetOsobaFizyczna1AdresZamieszkania, but it returns
        /// TOsobaFizyczna1AdresZamieszkania1, the address type used for Podmiot2.
        /// </summary>
        public static TOsobaFizyczna1AdresZamieszkania1 GetOsobaFizyczna1AdresZamieszkania2(String rola, Document doc) {
            TOsobaFizyczna1AdresZamieszkania1 adr = new TOsobaFizyczna1AdresZamieszkania1();

            var country = (Pity.PageCountryField)doc.GetTagField(rola + ".Country");

            string countryCode = country.GetCodeNumber();
            if (!String.IsNullOrEmpty(countryCode) && countryCode == "PL") {
                TAdresPolski pol = new TAdresPolski();

                pol.Miejscowosc = doc.ToStringTag(rola + ".City");
                pol.Gmina = doc.ToStringTag(rola + ".Gmina");
                pol.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
                pol.NrDomu = doc.ToStringTag(rola + ".NrDomu");
                pol.Wojewodztwo = doc.ToStringTag(rola + ".Wojewodztwo");
                pol.Poczta = doc.ToStringTag(rola + ".Poczta");
                pol.Powiat = doc.ToStringTag(rola + ".Powiat");
                pol.KodKraju = TKodKraju.PL;

                string str = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    pol.NrLokalu = str;
                }
                str = doc.GetTagField(rola + ".Street").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    pol.Ulica = str;
                }
                adr.Item = pol;
            } else {
                TAdresZagraniczny zag = new TAdresZagraniczny();

                zag.Miejscowosc =  doc.ToStringTag(rola + ".City");
                zag.KodPocztowy = doc.ToStringTag(rola + ".PostCode");
                zag.NrDomu = doc.ToStringTag(rola + ".NrDomu");


                TKodKraju? kod_kraju = GetCountryCode(doc, country);
                zag.KodKraju = kod_kraju.Value;

                string str = doc.GetTagField(rola + ".NrLokalu").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    zag.NrLokalu = str;
                }
                str = doc.GetTagField(rola + ".Street").Value.ToString();
                if (!String.IsNullOrEmpty(str)) {
                    zag.Ulica = str;
                }
                adr.Item = zag;
            }

            return adr;
        }

        /// <summary>
        /// A null field is treated as the code "". The code is compared case-sensitively with each
        /// TKodKraju member name, and the first match is returned, or null when none matches.
        /// Unlike Pit_BR_Adapter.KodKraju, there is no fallback to PL.
        /// </summary>
        public static TKodKraju? GetCountryCode(Document doc, Pity.PageCountryField f) {
            string code_nr = f != null ? f.GetCodeNumber() : "";
            foreach (var item in Enum.GetValues(typeof(TKodKraju))) {
                if (item.ToString() == code_nr) {
                    return (TKodKraju)item;
                }
            }

            return null;
        }
    }
}
