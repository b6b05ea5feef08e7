/*
 * Lays out and computes a four-page PIT-28 form whose fields are addressed by string ids.
 * DocumentNew creates the pages and numbers most fields with a running counter, so the ids it
 * hands out are the ones UpdateFromChilds and Validate read and write. UpdateFromChilds copies and
 * sums values from attached PIT28A and PIT28B documents into input fields between 20 and 55.
 * Validate then derives totals, shares, deductions and taxes from those inputs in a fixed order
 * before calling the base validation. The methods pass data to each other through the document's
 * field values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Pit.Types;

namespace Pity.Base.Documents
{
	/// <summary>
	/// Form-specific layout and arithmetic on top of Document; the base class supplies field access
	/// through the string indexer, child lookup, messages and page storage.
	/// </summary>
	public class PIT_28_Document : Document
	{
		/// <summary>
		/// Sets the PDF template path and the document type that the base class works with.
		/// </summary>
		public PIT_28_Document(Documents docs, bool bPodatnik, DocumentParameters parameters) : base(docs, bPodatnik, parameters)
		{
			// Relative path of the template the fields are placed over; the coordinates in
			// DocumentNew are positions on this template.
			m_pdfName = @"Pdf\pit-28.pdf";
			m_docType = DocType.PIT28;
		}

		/// <summary>
		/// Adds no messages of its own and only defers to the base class.
		/// </summary>
		protected override void DisplayWarningMessages()
		{
			base.DisplayWarningMessages();
		}

		/// <summary>
		/// Pulls attachment data into this form after the base update. Fields 48 to 55 are running
		/// totals, so they are zeroed first and then summed over every PIT28A and PIT28B child. The
		/// other copied fields are plain assignments, so with several children of one type the last
		/// child's values remain.
		/// </summary>
		public override void UpdateFromChilds()
		{
			base.UpdateFromChilds();
			// Resetting these eight fields before the loops keeps repeated calls from adding the
			// same child amounts twice.
			this["48"] = 0;
			this["49"] = 0;
			this["50"] = 0;
			this["51"] = 0;
			this["52"] = 0;
			this["53"] = 0;
			this["54"] = 0;
			this["55"] = 0;
            // Maps PIT28A fields 8 to 16 onto this form's fields 20 to 25, 34, 35 and 37, and adds
            // PIT28A fields 17 to 24 into fields 48 to 55. For example, two PIT28A children with
            // field 17 of 100 and 250 leave field 48 at 350.
            List<Document> childs = GetChildDocuments(DocType.PIT28A);
            foreach (Document doc in childs)
            {
				this["20"] = doc["8"];
				this["21"] = doc["9"];
				this["22"] = doc["10"];
				this["23"] = doc["11"];
				this["24"] = doc["12"];
				this["25"] = doc["13"];
				this["34"] = doc["14"];
				this["35"] = doc["15"];
				this["37"] = doc["16"];
				this["48"] = this["48"] + doc["17"];
				this["49"] = this["49"] + doc["18"];
				this["50"] = this["50"] + doc["19"];
				this["51"] = this["51"] + doc["20"];
				this["52"] = this["52"] + doc["21"];
				this["53"] = this["53"] + doc["22"];
				this["54"] = this["54"] + doc["23"];
				this["55"] = this["55"] + doc["24"];
			}

			// PIT28B fields 65 to 70 go to fields 27 to 32, and its fields 71 to 76 add into 49 to
			// 52, 54 and 55; fields 48 and 53 get nothing from PIT28B.
			childs = GetChildDocuments(DocType.PIT28B);
			foreach (Document doc2 in childs)
			{
				this["27"] = doc2["65"];
				this["28"] = doc2["66"];
				this["29"] = doc2["67"];
				this["30"] = doc2["68"];
				this["31"] = doc2["69"];
				this["32"] = doc2["70"];
				this["49"] = this["49"] + doc2["71"];
				this["50"] = this["50"] + doc2["72"];
				this["51"] = this["51"] + doc2["73"];
				this["52"] = this["52"] + doc2["74"];
				this["54"] = this["54"] + doc2["75"];
				this["55"] = this["55"] + doc2["76"];
			}

			// childs now holds the PIT28B list, so the warning appears only when at least one
			// PIT28B is attached and field 1 holds something other than a NIP. The
			// null-conditional comparison is false for a null list.
			if (childs?.Count > 0)
			{
				if (!(GetField("1") as PageNipPeselField).IsEmpty() &&
					!(GetField("1") as PageNipPeselField).IsNip())
					UpdateErrorMessage(WarningType.Warning, "1", "Wypełniając załącznik PIT-28b należy podać NIP");
			}

		}

		/// <summary>
		/// Recomputes every derived field from the current inputs. The steps run top to bottom
		/// because later fields read earlier results: row totals, then revenue shares, then capped
		/// deductions, then per-rate bases and taxes, then payment fields. pf is the field that
		/// triggered the run and is passed to the checkbox helpers.
		/// </summary>
		public override void Validate(PageField pf, bool validate_main = true)
		{
			Document doc = this;

			// Fields 6.1 and 6.2 are the checkboxes tagged pit.zlozenie and pit.korekta in
			// DocumentNew.
			CheckBoxesOnlyOne(pf, "6.1", "6.2");

			// Fields 26, 33 and 36 total the first three input rows; fields 40 to 46 add matching
			// columns across the rows. For example, 20 = 100 and 27 = 50 give 40 = 150, while 42
			// also takes in field 34.
			doc["26"] = doc["20"] + doc["21"] + doc["22"] + doc["23"] + doc["24"] + doc["25"];
			doc["33"] = doc["27"] + doc["28"] + doc["29"] + doc["30"] + doc["31"] + doc["32"];
			doc["36"] = doc["34"] + doc["35"];
			doc["38"] = doc["37"];
			doc["39"] = doc["37"];
			doc["40"] = doc["20"] + doc["27"];
			doc["41"] = doc["21"] + doc["28"];
			doc["42"] = doc["22"] + doc["29"] + doc["34"];
			doc["43"] = doc["23"] + doc["30"];
			doc["44"] = doc["35"];
			doc["45"] = doc["24"] + doc["31"];
			doc["46"] = doc["25"] + doc["32"];
			// Field 47 totals the per-column sums 39 to 46, and field 56 totals the eight amounts
			// 48 to 55 summed from the attachments.
			doc["47"] = doc["39"] + doc["40"] + doc["41"] + doc["42"] + doc["43"] + doc["44"] + doc["45"] + doc["46"];
			doc["56"] = doc["48"] + doc["49"] + doc["50"] + doc["51"] + doc["52"] + doc["53"] + doc["54"] + doc["55"];
			// Sum of both revenue groups; it is the divisor for all sixteen shares and the cap for
			// deductions further down.
			decimal totalRevenue = doc["47"] + doc["56"];
			if (totalRevenue > 0)
			{
				// Each share is the revenue's percentage of all revenue, totalRevenue = field 47 +
				// field 56. For example, field 39 = 3000 and field 48 = 1000 give totalRevenue =
				// 4000, field 57 = 75 and field 65 = 25. When totalRevenue is zero the shares keep
				// their earlier values, so there is no division by zero.
				doc["57"] = doc["39"] * 100M / totalRevenue;
				doc["58"] = doc["40"] * 100M / totalRevenue;
				doc["59"] = doc["41"] * 100M / totalRevenue;
				doc["60"] = doc["42"] * 100M / totalRevenue;
				doc["61"] = doc["43"] * 100M / totalRevenue;
				doc["62"] = doc["44"] * 100M / totalRevenue;
				doc["63"] = doc["45"] * 100M / totalRevenue;
				doc["64"] = doc["46"] * 100M / totalRevenue;
				doc["65"] = doc["48"] * 100M / totalRevenue;
				doc["66"] = doc["49"] * 100M / totalRevenue;
				doc["67"] = doc["50"] * 100M / totalRevenue;
				doc["68"] = doc["51"] * 100M / totalRevenue;
				doc["69"] = doc["52"] * 100M / totalRevenue;
				doc["70"] = doc["53"] * 100M / totalRevenue;
				doc["71"] = doc["54"] * 100M / totalRevenue;
				doc["72"] = doc["55"] * 100M / totalRevenue;
			}
			// Sums the sixteen stored shares 57 to 72 as the fields now hold them. When every
			// share is zero the sum is 0, the correction loop finds no positive share and nothing
			// changes.
			decimal shareSum = 0M;
			for (int fieldID = 57; fieldID <= 72; fieldID++)
			{
				shareSum += this.ToDecimal(this.GetField(fieldID.ToString()).Value);
			}
			if (shareSum != 100M)
			{
				// The whole difference goes onto the first positive share. With 99.99,
				// shareExcess = -0.01 and the first 33.33 becomes 33.34. Zero shares are skipped,
				// so no revenue type that has no revenue gets a share.
				decimal shareExcess = shareSum - 100M;
				for (int fieldID = 57; fieldID <= 72; fieldID++)
				{
					decimal share = this.ToDecimal(this.GetField(fieldID.ToString()).Value);
					if (share > 0)
					{
						// Writes through GetField rather than the indexer; the loop stops after
						// the first positive share, so only one field absorbs the rounding
						// difference.
						GetField(fieldID.ToString()).SetValue(share - shareExcess);
						break;
					}
				}
			}
			// The deductions in fields 73, 74 and 76 are only capped when their sum exceeds total
			// revenue. Each of 73 and 74 is then capped on its own at totalRevenue, not together.
			if (doc["73"] + doc["74"] + doc["76"] > totalRevenue)
			{
				// Field 74 is capped before 73; field 76 is never reduced here.
				if (doc["74"] > totalRevenue)
				{
					doc["74"] = totalRevenue;
				}
				if (doc["73"] > totalRevenue)
				{
					doc["73"] = totalRevenue;
				}
			}
			// Field 75 may not exceed field 74 after 74's own cap; the Info message tells the user
			// the entry was lowered.
			if (doc["75"] > doc["74"])
			{
				UpdateErrorMessage(WarningType.Info, "75", "Ograniczono kwotę.");
				doc["75"] = doc["74"];
			}
			// The base after deductions is total revenue minus fields 73, 74 and 76. It can go
			// negative when 76 pushes the sum past totalRevenue.
			doc["77"] = doc["47"] + doc["56"] - (doc["73"] + doc["74"] + doc["76"]);
			// Field 78 is limited to the base in 77 and field 80 to what remains in 79, so neither
			// can make 79 negative on its own; only 78 raises a message.
			if (doc["78"] > doc["77"])
			{
				UpdateErrorMessage(WarningType.Info, "78", "Ograniczono kwotę.");
				doc["78"] = doc["77"];
			}
			doc["79"] = doc["77"] - doc["78"];
			if (doc["80"] > doc["79"])
			{
				doc["80"] = doc["79"];
			}
			// Field 81 totals the deductions 73, 74, 76, 78 and 80; field 75 is not part of it.
			doc["81"] = doc["73"] + doc["74"] + doc["76"] + doc["78"] + doc["80"];
			// Each revenue type's portion of the deductions is field 81 times its share (0.01 turns
			// a percentage into a fraction), capped at that revenue. For example, 81 = 400 and 57 = 75 give 300. The cap is field 39.
			doc["82"] = doc["81"] * 0.01M * doc["57"];
			if (doc["82"] > doc["39"])
			{
				doc["82"] = doc["39"];
			}
			// Fields 83 to 89 repeat the pattern of field 82, pairing shares 58 to 64 with
			// revenues 40 to 46. Because of the caps, each of 91 to 98 below is never negative.
			doc["83"] = doc["81"] * 0.01M * doc["58"];
			if (doc["83"] > doc["40"])
			{
				doc["83"] = doc["40"];
			}
			doc["84"] = doc["81"] * 0.01M * doc["59"];
			if (doc["84"] > doc["41"])
			{
				doc["84"] = doc["41"];
			}
			doc["85"] = doc["81"] * 0.01M * doc["60"];
			if (doc["85"] > doc["42"])
			{
				doc["85"] = doc["42"];
			}
			doc["86"] = doc["81"] * 0.01M * doc["61"];
			if (doc["86"] > doc["43"])
			{
				doc["86"] = doc["43"];
			}
			doc["87"] = doc["81"] * 0.01M * doc["62"];
			if (doc["87"] > doc["44"])
			{
				doc["87"] = doc["44"];
			}
			doc["88"] = doc["81"] * 0.01M * doc["63"];
			if (doc["88"] > doc["45"])
			{
				doc["88"] = doc["45"];
			}
			doc["89"] = doc["81"] * 0.01M * doc["64"];
			if (doc["89"] > doc["46"])
			{
				doc["89"] = doc["46"];
			}
			// Portions of field 81 for the attachment amounts 48 to 55, using shares 65 to 72.
			// These are not capped, and field 90 shows their total before rounding.
			decimal amount48 = doc["65"] * 0.01M * doc["81"];
			decimal amount49 = doc["66"] * 0.01M * doc["81"];
			decimal amount50 = doc["67"] * 0.01M * doc["81"];
			decimal amount51 = doc["68"] * 0.01M * doc["81"];
			decimal amount52 = doc["69"] * 0.01M * doc["81"];
			decimal amount53 = doc["70"] * 0.01M * doc["81"];
			decimal amount54 = doc["71"] * 0.01M * doc["81"];
			decimal amount55 = doc["72"] * 0.01M * doc["81"];
			doc["90"] = amount48 + amount49 + amount50 + amount51 + amount52 + amount53 + amount54 + amount55;
			// Remaining revenue per column after its portion of deductions, kept with decimals.
			doc["91"] = doc["39"] - doc["82"];
			doc["92"] = doc["40"] - doc["83"];
			doc["93"] = doc["41"] - doc["84"];
			doc["94"] = doc["42"] - doc["85"];
			doc["95"] = doc["43"] - doc["86"];
			doc["96"] = doc["44"] - doc["87"];
			doc["97"] = doc["45"] - doc["88"];
			doc["98"] = doc["46"] - doc["89"];
			// Each remaining attachment amount is rounded to a whole number by Convert.ToInt32,
			// which rounds to nearest with ties to even: 749.5 gives 750 and 750.5 also gives 750.
			// Values outside the Int32 range throw OverflowException.
			amount48 = doc["48"] - amount48;
			amount48 = Convert.ToInt32(amount48);
			amount49 = doc["49"] - amount49;
			amount49 = Convert.ToInt32(amount49);
			amount50 = doc["50"] - amount50;
			amount50 = Convert.ToInt32(amount50);
			amount51 = doc["51"] - amount51;
			amount51 = Convert.ToInt32(amount51);
			amount52 = doc["52"] - amount52;
			amount52 = Convert.ToInt32(amount52);
			amount53 = doc["53"] - amount53;
			amount53 = Convert.ToInt32(amount53);
			amount54 = doc["54"] - amount54;
			amount54 = Convert.ToInt32(amount54);
			amount55 = doc["55"] - amount55;
			amount55 = Convert.ToInt32(amount55);
			// Field 99 sums the rounded remainders, and field 100 adds it to the unrounded column
			// remainders 91 to 98.
			doc["99"] = amount48 + amount49 + amount50 + amount51 + amount52 + amount53 + amount54 + amount55;
			doc["100"] = doc["91"] + doc["92"] + doc["93"] + doc["94"] + doc["95"] + doc["96"] + doc["97"] + doc["98"] + doc["99"];
			// Each column remainder is multiplied by its own fixed rate, from 0.02 for field 91 up
			// to 0.2 for field 98. For example, field 91 = 1000 gives field 101 = 20.
			doc["101"] = doc["91"] * 0.02M;
			doc["102"] = doc["92"] * 0.03M;
			doc["103"] = doc["93"] * 0.055M;
			doc["104"] = doc["94"] * 0.085M;
			doc["105"] = doc["95"] * 0.1M;
			doc["106"] = doc["96"] * 0.125M;
			doc["107"] = doc["97"] * 0.17M;
			doc["108"] = doc["98"] * 0.2M;
			// Field 109 is an entered amount added to the eight computed taxes; field 113 then
			// adds 111 and subtracts 112.
			doc["110"] = doc["101"] + doc["102"] + doc["103"] + doc["104"] + doc["105"] + doc["106"] + doc["107"] + doc["108"] + doc["109"];
			doc["113"] = doc["110"] + doc["111"] - doc["112"];
			// Caps run in sequence: 114 is limited to 113, 115 to the capped 114, and 116 to what
			// is left of 113 after 114. Each reduction posts an Info message on the field it
			// changed.
			if (doc["114"] > doc["113"])
			{
				UpdateErrorMessage(WarningType.Info, "114", "Ograniczono kwotę.");
				doc["114"] = doc["113"];
			}
			if (doc["115"] > doc["114"])
			{
				UpdateErrorMessage(WarningType.Info, "115", "Ograniczono kwotę.");
				doc["115"] = doc["114"];
			}
			if (doc["116"] > doc["113"] - doc["114"])
			{
				UpdateErrorMessage(WarningType.Info, "116", "Ograniczono kwotę.");
				doc["116"] = doc["113"] - doc["114"];
			}
			// Field 118 is lowered to 117 without a message, so field 119 does not go below zero
			// through 118.
			doc["117"] = doc["113"] - doc["114"] - doc["116"];
			if (doc["118"] > doc["117"])
			{
				doc["118"] = doc["117"];
			}
			doc["119"] = doc["117"] - doc["118"];
			// DocumentNew pre-checks 122.3, so a new form starts with that option set.
			CheckBoxesOnlyOne(pf, "122.1", "122.2", "122.3");

			// Fields 124 and 125 keep only the positive side of the same difference, so at most
			// one is above zero. For example, 119 = 500, 121 = 0 and 123 = 200 give 124 = 300 and
			// 125 = 0; with 123 = 700 they give 0 and 200.
			doc["124"] = doc["119"] + doc["121"] - doc["123"];
			if (doc["124"] < 0)
			{
				doc["124"] = 0;
			}
			doc["125"] = doc["123"] - doc["119"] - doc["121"];
			if (doc["125"] < 0)
			{
				doc["125"] = 0;
			}
			// Field 126 above zero with no tax and no amounts in 121 or 123 is reported as an
			// Error on field 126.
			if (doc["119"] == 0 && doc["121"] == 0 && doc["123"] == 0 && doc["126"] > 0)
			{
				UpdateErrorMessage(WarningType.Error, "126", "Jeśli w polu 126 wartość jest większa od 0 to pole 124 lub 125 powinno być uzupełnione");
			}
			// Field 137 totals the eleven fields 126 to 136 on page four.
			doc["137"] = doc["126"] + doc["127"] + doc["128"] + doc["129"] + doc["130"] + doc["131"] + doc["132"] + doc["133"] + doc["134"] + doc["135"] + doc["136"];

			// The value for field 140 is derived from the final amount in 119, so it must follow
			// the steps that set 119; ValidateOpp runs right after it.
			doc["140"] = this.SetOPPValue(doc["119"]);
			this.ValidateOpp();
            CheckBoxesOneOrNothing(pf, "149.1", "149.2");

            CheckBoxesOneOrNothing(pf, "150.1", "150.2", "150.3");

			// Stores the number of attached documents of each type in fields 144 to 148, the
			// read-only number fields at the bottom of page four.
			SetFieldChildCount(DocType.PIT_O, "144");
			SetFieldChildCount(DocType.OPPKO, "145");
			SetFieldChildCount(DocType.PIT28A, "146");
			SetFieldChildCount(DocType.PIT28A, "147");
			SetFieldChildCount(DocType.PIT28B, "148");

			// The base validation runs last, after every field on this form has been recomputed.
			base.Validate(pf);
		}

        /// <summary>
        /// Builds the four pages, placing each field by its rectangle on the PDF template. Most ids
        /// come from the running counter pID, so the order of the Add calls decides the field
        /// numbers that UpdateFromChilds and Validate use. Moving, adding or removing a call shifts
        /// every later id.
        /// </summary>
        public override void DocumentNew()
        {
            // Page index, incremented as each page is created.
            int n = 0;
            float rowStep = 46.6F;
            float wKwota2 = 88;
            float wKwotaPelna = 140;
            float wPercent = 70;
            float wKwota = 88;

            float row = 528;

            PageField pf;
            Page page = new Page(this, n++);

            // 1
            pf = page.AddNipPeselField("1", new RectangleF(201, 90, 330, 26));
            pf.Tag = "Podatnik.Nip";
            // 2
            pf = page.AddNrRefField("2", new RectangleF(650, 90, 220, 26));
            // 3.
			if (PrzedsiebiorstwoWSpadku)
            {
				page.AddLineField("pit28s", new RectangleF(70, 135, 90, 26));
            }
            else
            {
                page.AddLineField("pit28", new RectangleF(165, 135, 100, 26));
            }
            // 4
            pf = page.AddYearField("4", new RectangleF(880, 218, 118, 26));
            // The tax year field is tagged Tax.Year and made read-only, so the user cannot edit it
            // here.
            pf.Tag = "Tax.Year";
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            // 5
            pf = page.AddUSTextField("5", new RectangleF(102, 471, 550, 26));
            // 6.1,6.2
            pf = page.AddCheckedField("6.1", new RectangleF(735, 476, 15, 15));
            pf.Tag = "pit.zlozenie";
            pf = page.AddCheckedField("6.2", new RectangleF(909, 476, 15, 15));
            pf.Tag = "pit.korekta";

            AddPodatnikData2018(page, "Podatnik", 7, 106, 595, 46.6F, 460, 200);

            // Numbering of the amount grid starts at 20, matching the first field UpdateFromChilds
            // fills from PIT28A.
            int pID = 20;
            row = 890;
            rowStep = 68;

            float col1 = 197;
            float col2 = 293;
            float col3 = 387;
            float col4 = 482;
            float col5 = 577;
            float col6 = 672;
            float col7 = 765;
            float col8 = 861;
            float col9 = 958;

            // First row: fields 20 to 25 in columns 2 to 5, 7 and 8 (column 6 is skipped), then
            // the wider total field 26 in column 9.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col7, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col8, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += rowStep;

            // Second row repeats the layout as fields 27 to 33, the PIT28B copies and their total.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col7, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col8, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += 68;

            // Fields 34, 35 and total 36; the following row holds 37 and 38, and the step adds 30
            // for the gap on the template.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col6, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += rowStep + 30;

            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col1, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += rowStep;

            // Fields 39 to 46 across all eight columns plus total 47 in column 9; the next row
            // does the same as 48 to 55 and total 56.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col1, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col6, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col7, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col8, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += rowStep;

            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col1, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col6, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col7, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col8, row, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col9, row, wKwotaPelna, 26));
            row += rowStep + 30;

            // Two rows of percentage fields, 57 to 64 and then 65 to 72, the shares Validate
            // computes.
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col1, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col2, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col3, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col4, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col5, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col6, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col7, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col8, row, wPercent, 26));
            row += rowStep + 27;

            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col1, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col2, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col3, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col4, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col5, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col6, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col7, row, wPercent, 26));
            pf = page.AddPercentField(string.Format("{0}", pID++), new RectangleF(col8, row, wPercent, 26));

            m_pages.Add(page);

            // Page two continues the counter at 73, with one right-hand column of amounts.
            page = new Page(this, n++);

            float rowA = 171;

            rowStep = 44.6F;

            float col = 856;
            float cWidth = 245;

            // Fields 73 to 77, a larger gap of 74, then 78 to 80 and, after a further gap, field
            // 81.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += 74;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep + 29;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));

            // rowStep becomes 46.6 for the nine fields 82 to 90.
            rowStep += 2;

            rowA += 97;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, cWidth, 26));

            // Fields 91 to 99 are short currency fields six units narrower than the column above.
            rowA += 98;
            rowStep = 44.6f;
            wKwota2 = cWidth - 6;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));

            m_pages.Add(page);

            // Page three starts with field 100; col is moved two units right for this page.
            page = new Page(this, n++);

            rowA = 86;
            col += 2;

            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            wKwota2 = 120f;
            rowA += 168;
            // Fields 101 to 108 sit in one row at fixed x positions, one per tax rate.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(100, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(227, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(352, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(478, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(604, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(730, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(857, rowA, wKwota2, 26));
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(982, rowA, wKwota2, 26));
            wKwota2 = 243f;
            rowStep = 46.6F;
            rowA += rowStep;
            // Fields 109 to 113, then after a gap of 93 fields 114 to 118.
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));

            rowA += 93;

            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));

            rowA = 861;
            // Field 119, then year field 120, which is marked NotRequired, and field 121 on the
            // same row.
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep;
            pf = page.AddYearField(string.Format("{0}", pID++), new RectangleF(706, rowA, 118, 26));
            pf.Attribute = PageField.FieldAttribute.NotRequired;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));

            rowA = 1009;

            pf = page.AddCheckedField("122.1", new RectangleF(227, rowA, 15, 15));
            pf = page.AddCheckedField("122.2", new RectangleF(551, rowA, 15, 15));
            pf = page.AddCheckedField("122.3", new RectangleF(900, rowA, 15, 15));
            // pf still refers to 122.3 here, so that option starts checked.
            pf.SetValue(true);
            rowA = 1109;
            // pID is set to 123 so the fields that follow line up with the numbers used in
            // Validate.
            pID = 123;
            // Fields 123, 124 and 125; 124 is tagged pit.tax and 125 pit.nadplata.
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            rowA += rowStep - 3;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            pf.Tag = "pit.tax";
            rowA += rowStep - 2;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota2, 26));
            pf.Tag = "pit.nadplata";

            m_pages.Add(page);

            // Page four: fields 126 to 131 in one row, 132 to 136 in the next, then 137 and 138 in
            // the right column.
            page = new Page(this, n++);

            rowA = 254;

            col1 = 268;
            col2 = 407;
            col3 = 546;
            col4 = 686;
            col5 = 825;
            col6 = 964;

            wKwota = 115;

            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col1, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col6, rowA, wKwota, 26));

            rowA += 72;

            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col1, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col2, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col3, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col4, rowA, wKwota, 26));
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col5, rowA, wKwota, 26));

            rowA += rowStep;

            wKwota = 250;
            col = 830;

            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota, 26));
            rowA += rowStep;
            pf = page.AddShortCurrencyField(string.Format("{0}", pID++), new RectangleF(col, rowA, wKwota, 26));


            col = 104;
            row = 548;

            // pID, row and col are passed by reference, so the fields after the table continue
            // from whatever values AddOppTable leaves in them.
            AddOppTable(page, pf, ref pID, ref row, ref col, 148, 46, 8, 0, 810, 830, 980, 165);
            

            rowA = 857;
            wKwota = 65;

            // Validate writes child counts into fields 144 to 148, so these five read-only fields
            // get those ids only when pID is 144 at this point.
            pf = page.AddNumberField(string.Format("{0}", pID++), new RectangleF(105, rowA, wKwota, 26));
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            pf = page.AddNumberField(string.Format("{0}", pID++), new RectangleF(190, rowA, wKwota, 26));
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            pf = page.AddNumberField(string.Format("{0}", pID++), new RectangleF(280, rowA, wKwota, 26));
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            pf = page.AddNumberField(string.Format("{0}", pID++), new RectangleF(385, rowA, wKwota, 26));
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            pf = page.AddNumberField(string.Format("{0}", pID++), new RectangleF(495, rowA, wKwota, 26));
            pf.Attribute = PageField.FieldAttribute.ReadOnly;
            rowA += 8;
            // The checkbox groups 149 and 150 and the fields 151 to 153 have fixed ids that do not
            // depend on pID.
            pf = page.AddCheckedField("149.1", new RectangleF(719, rowA, 15, 15));
            pf = page.AddCheckedField("149.2", new RectangleF(859, rowA, 15, 15));
            rowA += 72;
            pf = page.AddCheckedField("150.1", new RectangleF(136, rowA, 15, 15));
            pf = page.AddCheckedField("150.2", new RectangleF(241, rowA, 15, 15));
            pf = page.AddCheckedField("150.3", new RectangleF(345, rowA, 15, 15));
            rowA -= 15;
            pf = page.AddTextField("151", new RectangleF(474, rowA, 590, 40));
            rowA += 58;
            pf = page.AddNumberField("152", new RectangleF(105, rowA, 960, 26));

            rowA += 90;

            pf = page.AddCheckedField("153", new RectangleF(570, rowA, 15, 15));

            m_pages.Add(page);

            // Fields 20 to 72, 82 to 98 and 101 to 108 are all written by UpdateFromChilds or
            // Validate, so direct edits are blocked.
            SetFieldAttribute(20, 72, PageField.FieldAttribute.ReadOnly);
            SetFieldAttribute(82, 98, PageField.FieldAttribute.ReadOnly);
            SetFieldAttribute(101, 108, PageField.FieldAttribute.ReadOnly);

            // Further read-only fields named one by one, since they do not form contiguous ranges.
            string[] fieldIDs = { "76", "77", "78", "79", "80", "81", "100", "110", "113", "116", "118", "119", "124", "125", "137" };

            SetReadOnlyFieldAttribute(fieldIDs);

            List<string> tagSum = new List<string>();
            List<string> tagSq = new List<string>();

            AddingSumator(tagSum, tagSq);

            // Attaches the tax-office picker to field 5, the text field placed on page one.
            AddUrzedySkarboweButton("5");

            // In the PrzedsiebiorstwoWSpadku case the checkboxes 149 and 150 and fields 151 and
            // 153 also become read-only.
            if (PrzedsiebiorstwoWSpadku)
            {
                fieldIDs = new string[] { "149.1", "149.2", "150.1", "150.2", "150.3", "151", "153" };
                SetFieldAttribute(fieldIDs, PageField.FieldAttribute.ReadOnly);
            }
        }
    }
}
