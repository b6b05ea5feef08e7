/*
 * Builds and checks one tax form document whose fields are keyed by position strings such as "13"
 * or "F1.63", over a PDF template. DocumentNew creates four pages of fields at fixed template
 * coordinates. Validate later reads and writes those same keys through the indexer, ToBool and
 * GetField, so it relies on the fields DocumentNew created. Validate checks paired checkboxes and
 * required entries, and derives totals from the entered amounts. It caps some of those amounts and
 * takes one value from the first PIT_B document of the same Podatnik. It then toggles section F,
 * refreshes and validates the master document if there is one, and finishes with base.Validate.
 */
using Pit.Types;
using System.Collections.Generic;
using System.Drawing;

namespace Pity.Base.Documents {
	public class PIT_BR_Document : Document {
		/// <summary>
		/// Sets the template path and document type that the base class uses; bPodatnik goes to the
		/// base and surfaces later as Podatnik, which selects the NIP tag and which PIT_B documents
		/// are searched.
		/// </summary>
		public PIT_BR_Document(Documents docs, bool bPodatnik) : base(docs, bPodatnik) {
            m_pdfName = "Pdf\\pit-br.pdf";
            m_docType = Pit.Types.DocType.PIT_BR;
        }

		/// <summary>
		/// Runs top to bottom on each validation: checkbox rules first, then the derived amounts in
		/// dependency order (31/32, caps on 33/34, then 37, 38, 39, 42, 43), then text and choice
		/// checks, section F and the master document. pf is the field being edited and is handed to
		/// each CheckBoxesOnlyOne call.
		/// </summary>
		public override void Validate(PageField pf, bool validate_main) {
            var d = this;

            // Applied before 9.1/9.2 are read, so the checks below see the pair after
            // CheckBoxesOnlyOne has acted on the edited field.
            CheckBoxesOnlyOne(pf, new string[] { "9.1", "9.2" });
            // Neither box ticked raises an error on 9.1; ticking either one removes it.
            if (!ToBool("9.1") && !ToBool("9.2")) {
                UpdateErrorMessage(Pit.Types.WarningType.Error, "9.1", "Nalezy wybrać jedną z opcji.");
            } else {
                RemoveErrorMessage("9.1");
            }

            // Only when 9.1 is ticked are dates 10 and 11 required and the 12.1/12.2 pair editable
            // and mandatory. Otherwise the pair is locked and set to false, so a tick left from
            // earlier cannot stay on the form.
            if (ToBool("9.1")) {
                if (GetField("10").IsEmpty()) {
                    UpdateErrorMessage(Pit.Types.WarningType.Error, "10", "Nalezy wpisać datę.");
                }
                if (GetField("11").IsEmpty()) {
                    UpdateErrorMessage(Pit.Types.WarningType.Error, "11", "Nalezy wpisać datę.");
                }

                GetField("12.1").Attribute = Field.FieldAttribute.Normal;
                GetField("12.2").Attribute = Field.FieldAttribute.Normal;
                CheckBoxesOnlyOne(pf, new string[] { "12.1", "12.2" });
                if (!ToBool("12.1") && !ToBool("12.2")) {
                    UpdateErrorMessage(Pit.Types.WarningType.Error, "12.1", "Nalezy wybrać jedną z opcji.");
                }
            } else {
                GetField("12.1").Attribute = Field.FieldAttribute.ReadOnly;
                GetField("12.1").SetValue(false);
                GetField("12.2").Attribute = Field.FieldAttribute.ReadOnly;
                GetField("12.2").SetValue(false);
            }

            // Odd positions 13 to 29 total into 31 and even positions 14 to 30 into 32; for
            // example 13=100, 15=50 and the rest 0 give 31=150.
            d["31"] = d["13"] + d["15"] + d["17"] + d["19"] + d["21"] + d["23"] + d["25"] + d["27"] + d["29"];
            d["32"] = d["14"] + d["16"] + d["18"] + d["20"] + d["22"] + d["24"] + d["26"] + d["28"] + d["30"];

            // 33 is capped at half of 32 and overwritten when larger: with 32=1000 and 33=700, 33
            // becomes 500; 33=400 is kept.
            if (d["33"] > (0.5M * d["32"])) {
                d["33"] = 0.5M * d["32"];
            }

            // The cap for 34 is the even-position total without 26, so it can be lower than 32:
            // with 14=300, 26=200 and the rest 0, ksz is 300 while 32 is 500.
            decimal ksz = d["14"] + d["16"] + d["18"] + d["20"] + d["22"] + d["24"] + d["28"] + d["30"];
            if (d["34"] > ksz) {
                d["34"] = ksz;
            }

            // These run after the caps, so 37 and everything built on it use the capped 33 and 34;
            // 38 mirrors 31, and 42 adds 40 and 41 to 38 and 39.
            d["37"] = d["33"] + d["34"] + d["35"] + d["36"];
            d["38"] = d["31"];
            d["39"] = d["32"] + d["37"];
            d["42"] = d["38"] + d["39"] + d["40"] + d["41"];

            // Only the first PIT_B document for the same Podatnik is used; with none, 43 keeps
            // whatever it held before. Otherwise 43 is the smaller of 42 and that document's 54:
            // 42=300 with 54=200 gives 43=200 plus an info note, while 42=150 gives 43=150 with no
            // note.
            List<Document> bdocs = m_documents.GetDocuments(Pit.Types.DocType.PIT_B, Podatnik);
            if (bdocs.Count > 0) {
                decimal donation = bdocs[0].ToDecimal("54");
                if (d["42"] > donation) {
                    d["43"] = donation;
                    UpdateErrorMessage(WarningType.Info, "43", "Przeniesiono z PIT-B poz 54.");
                } else {
                    d["43"] = d["42"];
                }
            }

            // Missing entries in 52 and 53 raise warnings, not errors.
            if (GetField("52").IsEmpty()) {
                UpdateErrorMessage(Pit.Types.WarningType.Warning, "52", "Wpisz nazwę spółki.");
            }
            if (GetField("53").IsEmpty()) {
                UpdateErrorMessage(Pit.Types.WarningType.Warning, "53", "Wpisz NIP spółki.");
            }

            // 54.1/54.2 only warns when neither box is ticked; unlike the other pairs,
            // CheckBoxesOnlyOne is not called for it here.
            if (!ToBool("54.1") && !ToBool("54.2")) {
                UpdateErrorMessage(Pit.Types.WarningType.Warning, "54.1", "Wybierz jedną z opcji.");
            }
            // 55 to 58 together may not exceed 37 plus 41; for example 37=500 and 41=100 allow at
            // most 600, and 601 puts an error on 55.
            decimal sum = d["55"] + d["56"] + d["57"] + d["58"];
            if (sum > d["37"] + d["41"]) {
                UpdateErrorMessage(Pit.Types.WarningType.Error, "55", "Kwota odliczeń z poz. 55-58 nie może przekraczać sumy kwot z poz. 37 i 41.");
            }

            CheckBoxesOnlyOne(pf, new string[] { "59.1", "59.2" });
            CheckBoxesOnlyOne(pf, new string[] { "60.1", "60.2" });
            if (!ToBool("59.1") && !ToBool("59.2")) {
                UpdateErrorMessage(Pit.Types.WarningType.Warning, "59.1", "Wybierz jedną z opcji.");
            }
            if (!ToBool("60.1") && !ToBool("60.2")) {
                UpdateErrorMessage(Pit.Types.WarningType.Warning, "60.1", "Wybierz jedną z opcji.");
            }

            // The fields must be set to Normal before IsAllDEmpty runs, because it counts only
            // Normal fields and would always report empty while they are read-only. The emptiness
            // error lives on F1.63 and is cleared when 61 is unticked, as the section is locked
            // again.
            if (ToBool("61")) {
                //dodatkowe pozycje
                SetFieldSectionF(Field.FieldAttribute.Normal);
                if (IsAllDEmpty()) {
                    UpdateErrorMessage(Pit.Types.WarningType.Error, "F1.63", "Nie wypełniono żadnej pozycji.");
                } else {
                    RemoveErrorMessage("F1.63");
                }
            } else {
                RemoveErrorMessage("F1.63");
                SetFieldSectionF(Field.FieldAttribute.ReadOnly);
            }

            // The master is refreshed and validated after this document's amounts are final, so it
            // reads the updated values; it gets a null field because no field of its own was
            // edited.
            if (m_masterDocument != null) {
                m_masterDocument.UpdateFromChilds();
                m_masterDocument.Validate(null, true);
            }

            // Gives the key of field 5, which DocumentNew creates read-only, before the base
            // validation runs with true.
            SetChildNumber("5");
            base.Validate(pf, true);
        }

        /// <summary>
        /// Creates the four pages in order, each added to m_pages once filled. base_y moves down
        /// the page with spacings fitted to the template, and poz produces numeric keys; poz is
        /// reset before each numbered run because the helper methods take it by ref and may advance
        /// it.
        /// </summary>
        public override void DocumentNew() {
            int currPage = 0;
			float x = 370;
			float height = 46.6f;
            int poz = 6;

            float base_y = 89;
            PageField f;
            Page I = new Page(this, currPage++);

            // The NIP field's tag follows Podatnik, so the same form class serves both people.
            f = I.AddNipField("1", new RectangleF(183, base_y, 301, 26));
            if (Podatnik) {
                f.Tag = "Podatnik.Nip";
            } else {
                f.Tag = "Malzonek.Nip";
            }
            base_y += 182;
            
			f = I.AddYearField("4", new RectangleF(524, base_y, 124, 26));
			f.Attribute = Field.FieldAttribute.ReadOnly;

			f = I.AddNumberRightField("5", new RectangleF(900, base_y, 60, 26));
            f.Attribute = Field.FieldAttribute.ReadOnly;
            
            base_y += 232;
            // poz goes by ref and starts at 6 for this helper; it is overwritten with 13 further
            // down, so the amount keys do not depend on how far the helper advanced it.
            AddShortPodatnikDataNew(I, ref poz, 106, (int)base_y, 313, 313,313);
            
            base_y += 70;
            f = I.AddCheckedField("9.1", new RectangleF(504, base_y, 15, 15));
            f = I.AddCheckedField("9.2", new RectangleF(644, base_y, 15, 15));
            
            base_y += 40;
            f = I.AddDateField("10", new RectangleF(505,base_y, 285, 26));
            f = I.AddDateField("11", new RectangleF(810, base_y, 285, 26));
            
            base_y += 70;
            f = I.AddCheckedField("12.1", new RectangleF(504, base_y, 15, 15));
            f = I.AddCheckedField("12.2", new RectangleF(644, base_y, 15, 15));
            
            // Ten rows of two amounts: the left column (x1) takes the odd keys 13 to 29 and the
            // right column (x2) the even keys 14 to 32. The last row is therefore 31/32, the
            // totals that Validate fills in.
            base_y += 228;
            height = 47;
            poz = 13;

            float x1 = 726;
            float x2 = 920;
            float width = 170;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, width, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y,width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, width, 26));
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x2, base_y, 170, 26));
            
            m_pages.Add(I);
            // The second page continues poz at 33 and creates keys 33 to 51, reusing x (370) as
            // the field width; the uneven gaps follow the template.
            I = new Page(this, currPage++);
            base_y = 225;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height + 8;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height + 20;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height + 34;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += 97;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height + 10;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height + 19;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += 225;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += 93; 

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            base_y += height;

            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));
            
            m_pages.Add(I);


            // Page three gives key 52 a text field and 53 a NIP field, then resets poz to 55
            // because 54 exists only as the 54.1/54.2 checkboxes.
            I = new Page(this, currPage++);
            base_y = 256;
            x1 = 100;

            f = I.AddTextField(string.Format("{0}",poz++), new RectangleF(x1, base_y, 930, 26));
            
            base_y += height;
            f = I.AddNipField(string.Format("{0}", poz++), new RectangleF(x1, base_y, 400, 26));

            base_y += height + 3;
            f = I.AddCheckedField("54.1", new RectangleF(497, base_y, 15, 15));
            f = I.AddCheckedField("54.2", new RectangleF(595, base_y, 15, 15));
            x1 = 723;
            poz = 55;
            base_y += 152; 
            
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));

            base_y += height + 46; 
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));

            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));

            base_y += height;
            f = I.AddCurrencyField(string.Format("{0}", poz++), new RectangleF(x1, base_y, x, 26));

            base_y += 127;
            f = I.AddCheckedField("59.1", new RectangleF(247, base_y, 15, 15));
            f = I.AddCheckedField("59.2", new RectangleF(387, base_y, 15, 15));
            f = I.AddCheckedField("60.1", new RectangleF(750, base_y, 15, 15));
            f = I.AddCheckedField("60.2", new RectangleF(889, base_y, 15, 15));
            base_y += 90;

            // 61 and 62 are single checkboxes; 61 is the one Validate uses to unlock section F.
            poz = 61;
            f = I.AddCheckedField(string.Format("{0}", poz++), new RectangleF(407, base_y, 15, 15));
            f = I.AddCheckedField(string.Format("{0}", poz++), new RectangleF(617, base_y, 15, 15));

            base_y += 183;

            // SetFieldSectionF and IsAllDEmpty look up F{1..3}.63 to F{1..3}.73, so each prefix
            // needs the text field 63 plus keys 64 to 73 from its address table.
            f = I.AddTextField("F1.63", new RectangleF(105, base_y, 985, 26));            
            base_y += 92;
            poz = 64;
            AddAdresTable(I, "", ref poz, 102, (int)base_y, 46, 450, "F1.");

            m_pages.Add(I);

            I = new Page(this, currPage++);
            base_y = 181;
            f = I.AddTextField("F2.63", new RectangleF(105, base_y, 985, 26));
            base_y += 93;
            // poz is set back to 64 before every table because the previous call advanced it; the
            // prefix alone keeps the three blocks' keys apart.
            poz = 64;
            AddAdresTable(I, "", ref poz, 102, (int)base_y, 46, 400, "F2.");
            base_y += 235;

            f = I.AddTextField("F3.63", new RectangleF(105, base_y, 985, 26));
            base_y += 93;
            poz = 64;
            AddAdresTable(I, "", ref poz, 102, (int)base_y, 46, 400, "F3.");

            m_pages.Add(I);

            // The values Validate computes are made read-only, and section F starts locked to
            // match an unticked 61.
            string[] field_names = { "31", "32", "37", "38", "39", "42", "43" };
            SetReadOnlyFieldAttribute(field_names);
            SetFieldSectionF(Field.FieldAttribute.ReadOnly);            
        }

        /// <summary>
        /// Sets one attribute on all 33 section F fields: 3 blocks times keys 63 to 73.
        /// </summary>
        private void SetFieldSectionF(Field.FieldAttribute attr) {
            for (int i = 1; i <= 3; ++i) {
                for (int j = 63; j <= 73; ++j) {
                    GetField(string.Format("F{0}.{1}", i, j)).Attribute = attr;
                }
            }
        }

        /// <summary>
        /// A field of section F counts only when its attribute is Normal, so locked fields never
        /// make the section non-empty. If nothing is checked, the result is true.
        /// </summary>
        private bool IsAllDEmpty() {
            bool empty = true;
            for (int i = 1; i <= 3; ++i) {
                for (int j = 63; j <= 73; ++j) {
                    PageField pf = GetField(string.Format("F{0}.{1}", i, j));
                    if (pf.Attribute == Pit.Types.Field.FieldAttribute.Normal) {
                        // A field counts as filled when its value's string form is non-empty; the
                        // &= keeps the result false once any Normal field is filled.
                        empty &= (string.IsNullOrEmpty(pf.Value.ToString()));
                    }
                }
            }
            return empty;
        }
    }
}
