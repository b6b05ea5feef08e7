/*
 * Models the two-page PIT-B attachment. DocumentNew lays out its numbered fields, and Validate
 * derives each partnership's share figures from the entered percentages and amounts. The first
 * PIT-B of a person then sums every PIT-B of that person into fields 52–55, copies those totals
 * into the taxpayer's or spouse's PIT-36 fields, and revalidates the master, PIT-36 and PIT-ZG
 * documents. DisplayWarningMessages asks for identification data in any section that holds a
 * value, and SetGusDane fills a section from a registry lookup before validating again. Field
 * names are the form's box numbers as strings, and the section ranges, derived fields and lookup
 * offsets all depend on that numbering.
 */
using System;
using Pit.Types;
using Pity.Base.Types;
using System.Drawing;

namespace Pity.Base.Documents
{
	public class PIT_B_Document : Document
	{
        /// <summary>
        /// bPodatnik selects the taxpayer (true) or the spouse (false); it decides whose PIT-B
        /// documents are summed and which PIT-36 field group receives the totals.
        /// </summary>
        public PIT_B_Document(Documents docs, bool bPodatnik) : base(docs, bPodatnik)
		{
			m_pdfName = "Pdf\\pit-B.pdf";
			m_docType = DocType.PIT_B;
		}

        /// <summary>
        /// Derived fields are recomputed before the totals so the summation reads fresh values of
        /// this document; propagation to other documents follows, and the checkbox checks and base
        /// validation come last.
        /// </summary>
        public override void Validate(PageField pf,bool validate_main = true)
		{
			// Percent fields hold whole percentages, so they are scaled by 0.01 before
			// multiplying.
			const decimal onePercent = 0.01m;
            // Fields 12 and 18 are the difference of the two amount columns in blocks 10–12 and
            // 16–18; they can be negative, which is why they are signed fields.
            this["12"] = this["10"] - this["11"];
            this["18"] = this["16"] - this["17"];
            // In each partnership block the share percent (20, 31, 42) is applied to the two
            // whole-partnership amounts; e.g. 20 = 25 and 24 = 8000 gives 25 = 25 × 0.01 × 8000 =
            // 2000.
            this["25"] = this["20"] * onePercent * this["24"];
            this["27"] = this["20"] * onePercent * this["26"];
            // The pairs 28/29, 39/40 and 50/51 are differences of the whole amounts and of the
            // share amounts, and can go below zero.
            this["28"] = this["24"] - this["26"];
            this["29"] = this["25"] - this["27"];
            this["36"] = this["31"] * onePercent * this["35"];
            this["38"] = this["31"] * onePercent * this["37"];
            this["39"] = this["35"] - this["37"];
            this["40"] = this["36"] - this["38"];
            this["47"] = this["42"] * onePercent * this["46"];
            this["49"] = this["42"] * onePercent * this["48"];
            this["50"] = this["46"] - this["48"];
            this["51"] = this["47"] - this["49"];

            // Only the first PIT-B of this person holds the totals; any other copy delegates to
            // it, so the sum is computed in one place.
            var pitBdoc = m_documents.GetFirstDocument(DocType.PIT_B, this.Podatnik);
            if (pitBdoc != null)
            {
                if (pitBdoc != this)
                {
                    // Validating the first document re-runs the summation, which now includes this
                    // document's freshly derived fields.
                    pitBdoc.Validate();
                }
                else
                {
                    var docs = m_documents.GetDocuments(DocType.PIT_B, Podatnik);

                    // Totals are reset before summing so repeated validation does not accumulate.
                    pitBdoc["52"] = 0m;
                    pitBdoc["53"] = 0m;
                    pitBdoc["54"] = 0m;
                    pitBdoc["55"] = 0m;

                    foreach (PIT_B_Document item in docs)
                    {
                        // Row 52 adds the first amount column of the two activity blocks and the
                        // share of the first whole amount in each partnership block; row 53 adds
                        // the matching second columns.
                        pitBdoc["52"] += item["10"] + item["16"] + item["25"] + item["36"] + item["47"];
                        pitBdoc["53"] += item["11"] + item["17"] + item["27"] + item["38"] + item["49"];

                        // 54 and 55 are recomputed on every iteration, so only the values after
                        // the last document remain; at most one is non-zero, e.g. 52 = 3000 and 53
                        // = 5000 give 54 = 0 and 55 = 2000, and equal totals leave both at zero.
                        if (pitBdoc["52"] > pitBdoc["53"])
                        {
                            pitBdoc["54"] = pitBdoc["52"] - pitBdoc["53"];
                        }
                        else
                        {
                            pitBdoc["54"] = 0m;
                        }

                        if (pitBdoc["52"] < pitBdoc["53"])
                        {
                            pitBdoc["55"] = pitBdoc["53"] - pitBdoc["52"];
                        }
                        else
                        {
                            pitBdoc["55"] = 0m;
                        }
                    }
                }
            }

            // The master first takes this document's changes through UpdateFromChilds, so its own
            // validation works on current data.
            if (m_masterDocument != null)
            {
                m_masterDocument.UpdateFromChilds();
                m_masterDocument.Validate();
            }

            // Looked up without the person flag, so the PIT-B totals of both taxpayer and spouse
            // reach the same PIT-36.
            var pit36 = m_documents.GetFirstDocument(DocType.PIT_36);
            if (pit36 != null)
            {
                // The four totals go into this person's group of PIT-36 fields: the taxpayer's
                // (59–62) or the spouse's (114–117). PIT-36 is revalidated afterwards so its own
                // derived values follow.
                string[] pola = Podatnik ? new[] { "59", "60", "61", "62" } : new[] { "114", "115", "116", "117" };
                // pitBdoc is the person's first PIT-B, so PIT-36 receives the summed totals rather
                // than this document's own fields.
                pit36[pola[0]] = pitBdoc["52"];
                pit36[pola[1]] = pitBdoc["53"];
                pit36[pola[2]] = pitBdoc["54"];
                pit36[pola[3]] = pitBdoc["55"];
                pit36.Validate();
            }

			// Field 3 is read-only in the layout, so its value is filled by this call rather than
			// by the user.
			SetFieldChildCount("3");

			// Every PIT-ZG child of the main document is revalidated after the PIT-B figures
			// change.
			foreach (Document item in m_documents.MainDocument.GetChildDocuments(DocType.PIT_ZG))
				item.Validate();

            // pf identifies the field just changed, so each pair is kept to a single tick.
            CheckBoxesOnlyOne(pf, new[] { "56.1", "56.2" });
            CheckBoxesOnlyOne(pf, new[] { "57.1", "57.2" });

			// Leaving both boxes of a pair unticked only raises a warning; validation goes on.
			if (ToBool("56.1") == false && ToBool("56.2") == false)
			{
				UpdateErrorMessage(WarningType.Warning, "56.1", "Zaznacz właściwy kwadrat w polu 56.");
			}

			if (ToBool("57.1") == false && ToBool("57.2") == false)
			{
				UpdateErrorMessage(WarningType.Warning, "57.1", "Zaznacz właściwy kwadrat w polu 57.");
			}

            // Base validation runs after all derived values and checkbox states are settled.
            base.Validate(pf);
		}

		/// <summary>
		/// Each block clears old messages on its identification fields, then re-adds them only when
		/// some field of the block, amounts included, is filled; e.g. an amount in 10 with 7 empty
		/// gives a warning on 7.
		/// </summary>
		protected override void DisplayWarningMessages()
		{
			base.DisplayWarningMessages();
			// The cleared range covers the fields this block can warn on, while the emptiness test
			// spans the whole block 7–12.
			ClearErrorMessage(7, 9);
			if (!IsAllEmpty(7, 12))
			{
				if (GetField("7").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "7", "Wpisz rodzaj działalności");
				}
				if (GetField("8").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "8", "Wpisz REGON");
				}
				if (GetField("9").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "9", "Wpisz miejsce prowadzenia działalności");
				}
			}
			ClearErrorMessage(13, 15);
			if (!IsAllEmpty(13, 18))
			{
				if (GetField("13").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "13", "Wpisz rodzaj działalności");
				}
				if (GetField("14").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "14", "Wpisz REGON");
				}
				if (GetField("15").IsEmpty())
				{
					UpdateErrorMessage(WarningType.Warning, "15", "Wpisz miejsce prowadzenia działalności");
				}
			}
			ClearErrorMessage(19, 23);
            if (!IsAllEmpty(19, 29))
            {
                if (GetField("19").IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, "19", "Wpisz nazwę spółki");
                }
                if (GetField("20").IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, "20", "Wpisz wysokość udziałów");
                }
                if (GetField("21").IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, "21", "Wpisz NIP spółki");
                }
                if (GetField("22").IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, "22", "Wpisz REGON");
                }
                if (GetField("23").IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, "23", "Wpisz miejsce prowadzenia działalności");
                }
            }

			// The partnership blocks 30–34 and 41–45 follow the same pattern as 19–23: name,
			// share, NIP, REGON and place.
			ClearErrorMessage(30, 34);
            if (!IsAllEmpty(30, 40))
            {
                PageField f = GetField("30");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz nazwę spółki");
                }

                f = GetField("31");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz wysokość udziałów");
                }

                f = GetField("32");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz NIP spółki");
                }

                f = GetField("33");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz REGON");
                }

                f = GetField("34");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz miejsce prowadzenia działalności");
                }
            }
			ClearErrorMessage(41, 45);
            if (!IsAllEmpty(41, 51))
            {
                PageField f = GetField("41");

                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz nazwę spółki");
                }

                f = GetField("42");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz wysokość udziałów");
                }

                f = GetField("43");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz NIP spółki");
                }

                f = GetField("44");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz REGON");
                }

                f = GetField("45");
                if (f.IsEmpty())
                {
                    UpdateErrorMessage(WarningType.Warning, f.Name, "Wpisz miejsce prowadzenia działalności");
                }
            }

            // jezeli wszystkie sa puste to zglaszamy komunikat
            if (this.IsAllEmpty(7,51))
            {
                // Reported at Info level, so an entirely empty attachment is flagged without a
                // warning.
                UpdateErrorMessage(WarningType.Info, "7", "Nie wypełniono żadnych danych – zweryfikuj zasadność złożenia załącznika PIT-B");
            }
        }

        /// <summary>
        /// Builds both pages; coordinates are positions on the PDF page, and the field names must
        /// stay in step with Validate, the warning ranges and SetGusDane.
        /// </summary>
        public override void DocumentNew()
        {
            int p = 0;
            var f = default(PageField);

            // AddShortPodatnikDataNew takes kName by ref and starts numbering at 4; the fields
            // after it are named explicitly from 7, and the counter is set to 19 before its next
            // use.
            var kName = 4;
            var e = new Page(this, p++);

            f = e.AddNipField("1", new Rectangle(183, 90, 301, 26));
            f = e.AddYearField("2", new Rectangle(560, 229, 124, 26));
            f.Attribute = Field.FieldAttribute.ReadOnly;
            f = e.AddNumberRightField("3", new Rectangle(1012, 276, 60, 26));
			f.Attribute = Field.FieldAttribute.ReadOnly;
            AddShortPodatnikDataNew(e, ref kName, 108, 415, 380, 270, 235);
            // Sekcja: Wspolnik spolki niebedacej podatnikiem
            // (A) Dzialalnosc gospodarcza
            var y = 602;
			f = e.AddTextField("7", new Rectangle(106, y, 500, 26));
			f = e.AddRegonField("8", new Rectangle(673, y, 414, 26));
			f.Attribute |= Field.FieldAttribute.NotRequired;
            y += 47;
            f = e.AddTextField("9", new Rectangle(106, y, 990,26));
            // (B) Udzial w dochodzie (stracie)
            y = 742;
			f = e.AddCurrencyField("10", new Rectangle(103, y, 320, 26));
			f = e.AddCurrencyField("11", new Rectangle(439, y, 320, 26));
			f = e.AddSignedCurrencyField("12", new Rectangle(773, y, 320, 26));
            // Sekcja: Wspolnik spolki niebedacej podatnikiem
            // (A) Dzialalnosc gospodarcza
            y = 880;
			f = e.AddTextField("13", new Rectangle(106, y, 500, 26));
            f = e.AddRegonField("14", new Rectangle(675, y, 407, 26));
			f.Attribute |= Field.FieldAttribute.NotRequired;
            y += 47;
            f = e.AddTextField("15", new Rectangle(106, y, 990, 26));
            // (B) Udzial w dochodzie (stracie)
            y = 1021;
			f = e.AddCurrencyField("16", new Rectangle(106, y, 320, 26));
			f = e.AddCurrencyField("17", new Rectangle(443, y, 320, 26));
			f = e.AddSignedCurrencyField("18", new Rectangle(774, y, 320, 26));
            y += 188;
            // Numbering restarts at 19 for the three partnership blocks; each C1 call uses 5 names
            // and each C2 call 6, giving 19–23, 24–29, 30–34, 35–40, 41–45 and 46–51.
            kName = 19;
			AddC1Section(f, e, ref kName, y);
            y += 275;
			AddC2Section(f, e, ref kName, y);

            m_pages.Add(e);
			
			// Strona 2
			e = new Page(this, p++);
            // Page 2 holds the second and third partnership blocks, then the totals 52–55 and the
            // two checkbox pairs.
            y = 184;
			// Sekcja: Wspolnik spolki niebedacej podatnikiem
			AddC1Section(f, e, ref kName, y);
            y += 276;
			// (C2) Udzial w dochodzie (stracie)
			AddC2Section(f, e, ref kName, y);

            y += 144;
			// Sekcja: Wspolnik spolki niebedacej podatnikiem
			AddC1Section(f, e, ref kName, y);
            y += 278;
			// (C2) Udzial w dochodzie (stracie)
			AddC2Section(f, e, ref kName, y);
            y += 200;

			f = e.AddCurrencyField("52", new Rectangle(106, y, 200, 26));
			f = e.AddCurrencyField("53", new Rectangle(345, y, 200, 26));
			f = e.AddCurrencyField("54", new Rectangle(580, y, 230, 26));
			f = e.AddCurrencyField("55", new Rectangle(840, y, 230, 26));

            y += 154;
			f = e.AddCheckedField("56.1", new Rectangle(245, y, 15, 15));
			f = e.AddCheckedField("56.2", new Rectangle(384, y, 15, 15));
			f = e.AddCheckedField("57.1", new Rectangle(735, y, 15, 15));
			f = e.AddCheckedField("57.2", new Rectangle(887, y, 15, 15));

            m_pages.Add(e);
		    // These are the fields Validate assigns; marking them read-only leaves their values to
		    // the calculation.
		    string[] fields =
		    {
		        // section 1
		        "12",
                "18",
                // section 2
                "25",
                "27",
                "28",
                "29",
                // section 3
                "36",
                "38",
                "39",
                "40",
                // section 4
                "47",
                "49",
                "50",
                "51",
                // section 5
                "52",
                "53",
                "54",
                "55"
		    };
            this.SetReadOnlyFieldAttribute(fields);

			SetNipTag();
		    // Fields that get a registry lookup button; SetGusDane maps each one back to the first
		    // field of its block.
		    this.AddPobierzGusButton(new[]
		    {
                // dzialalnosc gosp.
                "7",
                // c1 1
                "13",
                "19",
                "21",
                "22",
                // c1 2
                "30",
                "32",
                "33",
                // c1 3
                "41",
                "43",
                "44"
            });
        }
        
        /// <summary>
        /// Adds a block's five identification fields from kName onward and leaves kName advanced by
        /// 5; y is the row of the name field, and the later rows are offset from it.
        /// </summary>
        private void AddC1Section(PageField f, Page p, ref int kName, int y)
        {
            f = p.AddTextField((kName++).ToString(), new Rectangle(104, y, 650, 26),140);
            f = p.AddPercentField((kName++).ToString(), new Rectangle(769, y, 290, 26));
            y += 45;
            f = p.AddNipField((kName++).ToString(), new Rectangle(289, y, 300, 26));
            f.Attribute |= Field.FieldAttribute.NotRequired;
            f = p.AddRegonField((kName++).ToString(), new Rectangle(690, y, 380, 26));
			f.Attribute |= Field.FieldAttribute.NotRequired;
			y += 47;
            f = p.AddTextField((kName++).ToString(), new Rectangle(103, y, 990, 26),230);
        }

        /// <summary>
        /// Adds six amount fields in one row and advances kName by 6; the last two are signed
        /// because Validate fills them with differences.
        /// </summary>
        private void AddC2Section(PageField f, Page p, ref int kName, int y)
        {
			f = p.AddCurrencyField((kName++).ToString(), new Rectangle(101, y, 150, 26));
			f = p.AddCurrencyField((kName++).ToString(), new Rectangle(266, y, 150, 26));
			f = p.AddCurrencyField((kName++).ToString(), new Rectangle(431, y, 150, 26));
			f = p.AddCurrencyField((kName++).ToString(), new Rectangle(597, y, 150, 26));
			f = p.AddSignedCurrencyField((kName++).ToString(), new Rectangle(767, y, 150, 26));
			f = p.AddSignedCurrencyField((kName++).ToString(), new Rectangle(935, y, 150, 26));
        }

		
		/// <summary>
		/// Handles a lookup result for the button on field; a missing entity shows a message and
		/// changes nothing.
		/// </summary>
		protected override void SetGusDane(string field,GusRegon.PodmiotPelne dane_podmiotu,GusRegon.PodmiotPkd pkd)
		{
			if (dane_podmiotu == null)
			{
				CommonDialogs.MessageBoxInfo("Brak danych podmiotu");
				return;
			}

			int fNo = Convert.ToInt16(field);


			// NIP and REGON buttons of a partnership block are mapped to the block's name field:
			// 21 → 19, 32 → 30, 43 → 41 and 22 → 19, 33 → 30, 44 → 41.
			if (field == "21" || field == "32" || field == "43")
			{
				field = (Convert.ToInt32(field) - 2).ToString();
			}

			if (field == "22" || field == "33" || field == "44")
			{
				field = (Convert.ToInt32(field) - 3).ToString();
			}

			// fNo is taken again after remapping so the offsets below count from the block's first
			// field.
			fNo = Convert.ToInt16(field);

			// Activity blocks: the PKD name goes into the activity field only when present, the
			// REGON into the next field and the address into the one after.
			if (field == "7" || field == "13")
			{
				if (pkd != null)
				{
					GetField(fNo.ToString()).SetValue(pkd.Nazwa);
				}
				GetField((fNo + 1).ToString()).SetValue(dane_podmiotu.Regon);
				GetField((fNo + 2).ToString()).SetValue(GetPodmioAdres(dane_podmiotu));
			}
			else if (field == "19" || field == "30" || field == "41")
			{
				// Partnership blocks skip offset 1, the share percent, which the lookup does not
				// fill; e.g. a button on 33 fills 30, 32, 33 and 34.
				GetField(fNo.ToString()).SetValue(dane_podmiotu.Nazwa);

				GetField((fNo + 2).ToString()).SetValue(dane_podmiotu.NIP);
				GetField((fNo + 3).ToString()).SetValue(dane_podmiotu.Regon);
				GetField((fNo + 4).ToString()).SetValue(GetPodmioAdres(dane_podmiotu));
			}

			// Validates again so derived values and warnings reflect the newly filled fields.
			Validate();
		}


		/// <summary>
		/// Joins street, house number, apartment number, postal code and post office with single
		/// spaces, skipping null or empty parts; a null entity yields an empty string.
		/// </summary>
		private string GetPodmioAdres(GusRegon.PodmiotPelne podmiot)
		{
			if (podmiot == null)
				return string.Empty;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if (!string.IsNullOrEmpty(podmiot.Ulica))
			{
				sb.Append(podmiot.Ulica + " ");
			}
			if (!string.IsNullOrEmpty(podmiot.NrDomu))
			{
				sb.Append(podmiot.NrDomu + " ");
			}
			if (!string.IsNullOrEmpty(podmiot.NrLokalu))
			{
				sb.Append(podmiot.NrLokalu + " ");
			}
			if (!string.IsNullOrEmpty(podmiot.KodPocztowyKreska))
			{
				sb.Append(podmiot.KodPocztowyKreska + " ");
			}

			if (!string.IsNullOrEmpty(podmiot.Poczta))
			{
				sb.Append(podmiot.Poczta);
			}

			// Trim drops the trailing space left when the post office is missing.
			return sb.ToString().Trim();
		}

	}
}
