/*
 * Builds the four pages of input fields laid over the "Pdf\pit-37.pdf" form and recomputes its
 * derived amounts each time a field is validated. DocumentNew places each field by absolute page
 * coordinates and names most of them from a running counter, so names follow the form's item
 * numbers; it then locks computed totals and registers the sum buttons. Validate enforces checkbox
 * rules, caps entered amounts, fills the Podatnik and Malzonek income tables, the tax base and the
 * tax from Document.CalcTax, and pulls totals from attached PIT_O documents before calling the
 * base class. EnableMalzonek locks or unlocks the Malzonek fields.
 */
using Pit.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace Pity.Base.Documents
{
    public class PIT_37_Document : Document
    {
        /// <summary>
        /// Only records which PDF and document type this form uses; all fields are created later by
        /// DocumentNew.
        /// </summary>
        public PIT_37_Document(Documents docs, bool bPodatnik, DocumentParameters parameters) : base(docs, bPodatnik, parameters)
        {
            m_pdfName = "Pdf\\pit-37.pdf";
            m_docType = DocType.PIT_37;
        }
        protected override void DisplayWarningMessages()
        {
            base.DisplayWarningMessages();
        }
        /// <summary>
        /// Fields are created page by page and each finished page is appended to m_pages. Each Add
        /// call returns the new field in pf, so an attribute set after a pair of calls applies only
        /// to the second field of the pair.
        /// </summary>
        public override void DocumentNew()
        {
            int no = 0;

            // x1 is the width of a half-row currency field. y1 starts as a spacing passed to
            // AddPodatnikData2 and is reassigned to 50 on page 2, where it becomes the row step.
            float x1 = 180, y1 = 46.2f;
            // Running field-number counter. It is reset before each income table, and AddTable and
            // every id++ advance it, so the string names match the item numbers noted in the
            // comments.
            int id = 1;
            // Current row's vertical position, moved down by fixed offsets; e.g. 582 for row 6,
            // then 642 for row 7 and 796 for row 9.
            float y = 582;
            PageField pf;
            // Pages are numbered from 0 by no++, so this is page index 0.
            Page p = new Page(this, no++);
            // page no 1 (strona 1)

            // 1. NIP
            pf = p.AddNipPeselField("1", new Rectangle(94 * 2, 86, 162 * 2, 26));
            pf.Tag = "Podatnik.Nip";

            // 2. NIP malzonka
            pf = p.AddNipPeselField("2", new Rectangle(94 * 2, 132, 162 * 2, 26));
            pf.Tag = "Malzonek.Nip";

            // Nr referencyjny
            pf = p.AddNrRefField("3", new Rectangle(656, 110, 205, 26));

            // Rocznik
            pf = p.AddYearField("5", new Rectangle(622, 542 / 2, 115, 26));
            pf.Tag = "Tax.Year";
            // Read-only, so the year cannot be typed over in the form.
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 6.1 - 6.4               
            pf = p.AddCheckedField("6.1", new RectangleF(96, y, 15, 15));
            pf = p.AddCheckedField("6.2", new RectangleF(283, y, 15, 15));
            pf = p.AddCheckedField("6.3", new RectangleF(632, y, 15, 15));
            pf = p.AddCheckedField("6.4", new RectangleF(875, y, 15, 15));

            y += 60;
            // 7
            pf = p.AddCheckedField("7", new Rectangle(96, (int)y, 15, 15));

            // 8 - Malzonek
            pf = p.AddCheckedField("8", new Rectangle(632, (int)y, 15, 15));

            y += 154;
            //9            
            pf = p.AddUSTextField("9", new Rectangle(109, (int)y, 985, 26));

            y += 56;
            // 10 - Cel zlozenia
            pf = p.AddCheckedField("10.1", new RectangleF(413, y, 15, 15));
            pf.Tag = "pit.zlozenie";

            pf = p.AddCheckedField("10.2", new RectangleF(632, y, 15, 15));
            pf.Tag = "pit.korekta";

            y += 168;

            // 11 - 21 Dane podatnika
            AddPodatnikData2(p, "Podatnik", 11, 106, (int)y, y1 + 3, 0);

            // 23 - 34 Dane malzonka
            y += 244;
            // Starts at y = 1264. Fields 23 to 34 are the range that EnableMalzonek locks and
            // unlocks.
            AddPodatnikData2(p, "Malzonek", 23, 106, (int)y, y1 + 3, 0);

            m_pages.Add(p);

            //
            //
            // page no 2 (strona 2)
            p = new Page(this, no++);

            // 35 - 65 - Przychody
            y = 275;
            id = 35;
            // AddTable places 31 fields, one for each non-negative cell of its offset grid, so
            // this table gets names 35 to 65 and id leaves as 66.
            AddTable(p, ref id, y);

            // 66 - 96 - Przychody malzonka
            y = 802;
            id = 66;
            // The same grid shifted down 527 units gives names 66 to 96, leaving id at 97 for the
            // items below.
            AddTable(p, ref id, y);


            // 97, 98            
            y = 1293;
            float x44 = 722; // prawa
            float x45 = 917; // lewa
            // Full-width fields run from the left edge of x44 to the right edge of the x45 field:
            // 917 + 180 - 722 = 375.
            float x = x45 + x1 - x44;

            // Items 97 and 98 form a pair; the second one, 98, is the Malzonek side that
            // EnableMalzonek toggles.
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 99, 100            
            y1 = 50;
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 101            
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 102            
            y += y1;
            // Left editable here, but it is in sum_names below, so it ends up read-only and
            // Validate computes it.
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            // 103           
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            m_pages.Add(p);

            p = new Page(this, no++);
            // page no 3 (strona 3)
            //
            y = 151;
            // Page 3 fields are 5 units narrower, so the full width becomes 370.
            x -= 5;

            // 104            
            pf = p.AddShortCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 105            
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 106            
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            // 107, 108
            y += 97;
            // Moves the right column to 912 to match the narrower page 3 layout.
            x45 -= 5;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 109, 110            
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 111
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 112            
            y += y1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            // 113            
            y += 94;
            pf = p.AddShortCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 114
            y += y1 + 8;
            pf = p.AddShortCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            pf.Attribute = Field.FieldAttribute.ReadOnly;
            // Item 114 is the positive part of 113 minus 65 and 96, as computed in Validate.
            pf.Tag = "pit.tax";

            // 115    
            y += y1 + 12;
            pf = p.AddShortCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));
            // Item 115 is the positive part of 65 and 96 minus 113, as computed in Validate.
            pf.Tag = "pit.nadplata";
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 116, 117
            y += 113;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));

            // 118, 119
            y += y1 + 33;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));

            // 120
            y += y1 + 10;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            // 121
            y += y1 - 1;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            // 122
            y += 110;
            // Item 122 spans almost the full page width instead of the right-hand columns.
            x44 = 100;
            x = 980;
            pf = p.AddCurrencyField(string.Format("{0}", id++), new RectangleF(x44, y, x, 26));

            y += 149;

            // 123 - 127            
            x = 210 - 105;
            // id, y and x are passed by ref, so the counter comes back past the fields this call
            // creates, and page 4 numbering continues from it (128 per the comment below).
            AddOppTable(p, pf, ref id, ref y, ref x, 150, 75, 11, -4, 810, 830, 980, 165);
            m_pages.Add(p);


            p = new Page(this, no++);
            // page no 4 (strona 4)
            //
            // 128 - 131
            x44 = 150; // lewa
            x45 = 400; // lewa
            float x46 = 650; // prawa
            float x47 = 880; // prawa
            // Restores the half-field width, since x and x44 were changed for item 122 on page 3.
            x1 = 180;
            y = 220;

            // Items 128 to 131 are all in sum_names, so none of them can be edited by the user.
            pf = p.AddNumberField(string.Format("{0}", id++), new RectangleF(x44, y, x1, 26));
            pf = p.AddNumberField(string.Format("{0}", id++), new RectangleF(x45, y, x1, 26));
            pf = p.AddNumberField(string.Format("{0}", id++), new RectangleF(x46, y, x1, 26));
            pf = p.AddNumberField(string.Format("{0}", id++), new RectangleF(x47, y, x1, 26));

            y += 71;
            // Validate keeps at most one of 132.1 and 132.2, and at most one of 133.1 to 133.3,
            // checked. It clears all of 133 when neither 132 box is checked.
            pf = p.AddCheckedField("132.1", new RectangleF(245, y, 15, 15));
            pf = p.AddCheckedField("132.2", new RectangleF(390, y, 15, 15));

            pf = p.AddCheckedField("133.1", new RectangleF(692, y, 15, 15));
            pf = p.AddCheckedField("133.2", new RectangleF(811, y, 15, 15));
            pf = p.AddCheckedField("133.3", new RectangleF(927, y, 15, 15));

            y += y1 + 7;
            x44 -= 20;
            // Validate makes 134 editable only while 132.2 is checked and reports an error if it
            // is left empty then.
            pf = p.AddTextField("134", new RectangleF(x44, y, 980, 26));

            // 135.1

            y += 243;
            pf = p.AddCheckedField("135.1", new RectangleF(461, y, 15, 15));
            pf = p.AddCheckedField("135.2", new RectangleF(632, y, 15, 15));

            // 136           
            y += 42;
            pf = p.AddTextField("136", new RectangleF(100, y, 920, 26));


            // 137 Kraj
            y += 47;
            // Turns off field validation for the country field; Validate still reads its text to
            // decide whether 138.2 is required.
            pf = p.AddCountryField("137", new RectangleF(100, y, 500, 26));
            pf.ValidateField = false;

            // 138.1 - Numer konta bankowego
            y += 49;
            // Validate checks a non-empty value with Validators.ValidateBankAccount, and the
            // placeholder shows the expected layout.
            pf = p.AddTextField("138.1", new RectangleF(220, y, 400, 26));
            pf.Placeholder = "Format numeru [Kod kraju][Nr konta], np.: PL12345678912345678912345632";

            // 138.2 - Kod SWIFT
            pf = p.AddTextField("138.2", new RectangleF(890, y, 200, 26));
            // Stays read-only unless 137 holds a country other than "polska", in which case
            // Validate unlocks it and requires a value.
            pf.Attribute = Field.FieldAttribute.ReadOnly;

            // 139.1
            y += 101;
            pf = p.AddCheckedField("139.1", new RectangleF(461, y, 15, 15));
            pf = p.AddCheckedField("139.2", new RectangleF(632, y, 15, 15));

            m_pages.Add(p);

            // Most of these are totals or results that Validate writes (62–65, 93–96, 102,
            // 104–105, 109–111, 113–115, 120–121), so the user must not edit them.
            string[] sum_names = new string[] { "62", "63", "64", "65", "93", "94", "95", "96", "99", "100", "102",
                                        "104", "105", "109", "110", "111", "112", "113", "114", "115", "120", "121",
                                        "128", "129", "130", "131" };
            SetReadOnlyFieldAttribute(sum_names);

            PreventChangePodatnikOrder();

            // Podatnik-side fields given to AddingSumator. Each pairs by position with nameo
            // below, where the table items are offset by 31 (35↔66, 61↔92), followed by 97↔98,
            // 107↔108 and 116↔117.
            List<string> named = new List<string>() {
                "35",
                "36",
                "39",
                "40",
                "41",
                "42",
                "44",
                "45",
                "46",
                "49",
                "50",
                "51",
                "54",
                "55",
                "56",
                "57",
                "58",
                "61",
                "97",
                "107",
                "116"};
            List<string> nameo = new List<string>() {
                "66",
                "67",
                "70",
                "71",
                "72",
                "73",
                "75",
                "76",
                "77",
                "80",
                "81",
                "82",
                "85",
                "86",
                "87",
                "88",
                "89",
                "92",
                "98",
                "108",
                "117"};
            AddingSumator(named, nameo);
            // Attaches the button to field 9 created on page 1.
            AddUrzedySkarboweButton("9");

        }
        /// <summary>
        /// Items 36 and 67 (first-row costs in each income table) open a modal
        /// KosztyUzyskaniaDialog bound to this document; any other field name goes to the base
        /// handler.
        /// </summary>
        public override void ButtonSumatorClick(string field_name)
        {
            if (field_name == "36" || field_name == "67")
                (new Pity.Base.Dialogs.KosztyUzyskaniaDialog() { FieldName = field_name, Document = this }).ShowDialog();
            else
                base.ButtonSumatorClick(field_name);
        }

        /// <summary>
        /// Fills one income table from a 5-column grid. Each y2 entry is a row offset from y, and
        /// -1 means no field in that cell. Cells are numbered row by row from kName, which is
        /// passed by ref so the caller's counter continues. With kName = 35: row 0 gives 35–39, row
        /// 1 gives 40 and 41, and row 2 gives 42 in column 0, 43 in column 2 and 44 in column 4.
        /// </summary>
        private void AddTable(Page p, ref int kName, float y)
        {
            PageField pf;
            int i, j;
            float y1 = y;
            float[] x = { 336, 490, 641, 794, 948 };
            float[,] y2 = {{  0,   0,  58,  58,  58},
                           { 66,  66,  -1,  -1,  -1},
                           {132,  -1, 132,  -1, 132},
                           {180, 180, 180, 180, 180},
                           {229, 229, 278, 278, 278},
                           {282, 282,  -1,  -1,  -1},
                           {346, 346, 346, 346, 346 },
                           {395, 395, 395,  -1, 395}};

            for (i = 0; i < 8; i++)
            {
                for (j = 0; j < 5; j++)
                {
                    y1 = y + y2[i, j];
                    // Skipped cells do not consume a number, because kName only advances inside
                    // this branch.
                    if (y2[i, j] >= 0)
                    {
                        // Column 4 uses the short currency field.
                        if (j == 4)
                        {
                            pf = p.AddShortCurrencyField(kName.ToString(), new RectangleF(x[j], y1, 142, 26));
                        }
                        else
                        {
                            pf = p.AddCurrencyField(kName.ToString(), new RectangleF(x[j], y1, 142, 26));
                        }
                        // Columns 2 and 3 hold values that Validate computes (e.g. 37, 38, 43).
                        // Row 7 is the totals row (62–65 or 93–96), so all of its cells are
                        // read-only.
                        if (j == 2 || j == 3 || i == 7)
                        {
                            pf.Attribute = Field.FieldAttribute.ReadOnly;
                        }
                        kName++;
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes the whole form on every validation, in dependency order: caps, table sums,
        /// deductions, tax base, tax, credits, and finally the page 4 checks. pf is the field being
        /// validated and is passed to the checkbox rules.
        /// </summary>
        public override void Validate(PageField pf, bool validate_main)
        {
            Document doc = this;
            List<Document> oppDocs = m_documents.GetDocuments(DocType.PIT_O);
            CheckBoxesOnlyOne(pf, new string[] { "6.1", "6.2", "6.3", "6.4" });
            CheckBoxesOnlyOne(pf, new string[] { "10.1", "10.2" });
            // Checkbox 8 sits in the Malzonek column, so it is cleared whenever neither 6.2 nor
            // 6.3 is checked.
            if ((bool)GetField("6.2").Value == false && (bool)GetField("6.3").Value == false)
            {
                GetField("8").SetValue(false);
            }
            // Unlocks the Malzonek fields exactly when 6.2 or 6.3 is checked.
            EnableMalzonek((bool)GetField("6.2").Value || (bool)GetField("6.3").Value);
            // Caps 41, 56, 72 and 87 at 42764 before the sums below read them.
            if (ToDecimal(GetField("41").Value) > 42764M)
            {
                UpdateErrorMessage(WarningType.Info, "41", "Ograniczono kwotę.");
                doc["41"] = 42764.00M;
            }
            if (ToDecimal(GetField("56").Value) > 42764M)
            {
                UpdateErrorMessage(WarningType.Info, "56", "Ograniczono kwotę.");
                doc["56"] = 42764.00M;
            }
            if (ToDecimal(GetField("72").Value) > 42764M)
            {
                UpdateErrorMessage(WarningType.Info, "72", "Ograniczono kwotę.");
                doc["72"] = 42764.00M;
            }
            if (ToDecimal(GetField("87").Value) > 42764M)
            {
                UpdateErrorMessage(WarningType.Info, "87", "Ograniczono kwotę.");
                doc["87"] = 42764.00M;
            }
            // Items 37 and 38 are the two signs of the same difference for rows 0 and 1 together.
            // E.g. 35 = 1000, 40 = 500, 36 = 300, 41 = 200 gives 37 = 1000 and 38 = -1000.
            doc["37"] = doc["35"] + doc["40"] - (doc["36"] + doc["41"]);
            doc["38"] = doc["36"] + doc["41"] - (doc["35"] + doc["40"]);
            doc["43"] = doc["42"];
            doc["47"] = doc["45"] - doc["46"];
            doc["48"] = doc["46"] - doc["45"];
            doc["52"] = doc["50"] + doc["55"] - (doc["51"] + doc["56"]);
            doc["53"] = doc["51"] + doc["56"] - (doc["50"] + doc["55"]);
            doc["59"] = doc["57"] - doc["58"];
            doc["60"] = doc["58"] - doc["57"];
            // Item 62 sums the revenue column and 63 the cost column. Item 64 sums the income
            // results 37, 43, 47, 52 and 59, and 65 sums column 4 (39, 44, 49, 54, 61).
            doc["62"] = doc["35"] + doc["40"] + doc["42"] + doc["45"] + doc["50"] + doc["55"] + doc["57"];
            doc["63"] = doc["36"] + doc["41"] + doc["46"] + doc["51"] + doc["56"] + doc["58"];
            doc["64"] = doc["37"] + doc["43"] + doc["47"] + doc["52"] + doc["59"];
            doc["65"] = doc["39"] + doc["44"] + doc["49"] + doc["54"] + doc["61"];
            // malzonek            
            doc["68"] = doc["66"] + doc["71"] - (doc["67"] + doc["72"]);
            doc["69"] = doc["67"] + doc["72"] - (doc["66"] + doc["71"]);
            doc["74"] = doc["73"];
            doc["78"] = doc["76"] - doc["77"];
            doc["79"] = doc["77"] - doc["76"];
            doc["83"] = doc["81"] + doc["86"] - (doc["82"] + doc["87"]);
            doc["84"] = doc["82"] + doc["87"] - (doc["81"] + doc["86"]);
            doc["90"] = doc["88"] - doc["89"];
            doc["91"] = doc["89"] - doc["88"];
            doc["93"] = doc["66"] + doc["71"] + doc["73"] + doc["76"] + doc["81"] + doc["86"] + doc["88"];
            doc["94"] = doc["67"] + doc["72"] + doc["77"] + doc["82"] + doc["87"] + doc["89"];
            doc["95"] = doc["68"] + doc["74"] + doc["78"] + doc["83"] + doc["90"];
            doc["96"] = doc["70"] + doc["75"] + doc["80"] + doc["85"] + doc["92"];
            // Deductions are capped one after another against what remains. Item 97 ≤ 64, then 99
            // ≤ 64 − 97, and the same for 98 and 100 against 95; then 101 ≤ what is left of 64 +
            // 95. E.g. 64 = 10000 and 97 = 12000 gives 97 = 10000, which then caps 99 at 0.
            if (doc["97"] > doc["64"])
            {
                UpdateErrorMessage(WarningType.Info, "97", "Ograniczono kwotę.");
                doc["97"] = doc["64"];
            }
            if (doc["98"] > doc["95"])
            {
                UpdateErrorMessage(WarningType.Info, "98", "Ograniczono kwotę.");
                doc["98"] = doc["95"];
            }
            if (doc["99"] > doc["64"] - doc["97"])
            {
                UpdateErrorMessage(WarningType.Info, "99", "Ograniczono kwotę.");
                doc["99"] = doc["64"] - doc["97"];
            }
            if (doc["100"] > doc["95"] - doc["98"])
            {
                UpdateErrorMessage(WarningType.Info, "100", "Ograniczono kwotę.");
                doc["100"] = doc["95"] - doc["98"];
            }
            if (doc["101"] > (doc["64"] + doc["95"]) - doc["97"] - doc["98"] - doc["99"] - doc["100"])
            {
                UpdateErrorMessage(WarningType.Info, "101", "Ograniczono kwotę.");
                doc["101"] = (doc["64"] + doc["95"]) - doc["97"] - doc["98"] - doc["99"] - doc["100"];
            }
            // E.g. 64 = 10000, 95 = 0, 97 = 1000, 99 = 500, 101 = 200, with 98 and 100 at 0, gives
            // 102 = 8300.
            doc["102"] = doc["64"] + doc["95"] - doc["97"] - doc["98"] - doc["99"] - doc["100"] - doc["101"];
            // Capped without a message, unlike the caps above.
            if (doc["103"] > doc["102"])
            {
                doc["103"] = doc["102"];
            }
            // Without 6.1 the base is halved, the tax is computed on the half and then doubled.
            // E.g. 102 − 103 = 100000 gives 104 = 50000 and 105 = 2 × CalcTax(50000).
            if (ToBool("6.1"))
            {
                doc["104"] = doc["102"] - doc["103"];
            }
            else
            {
                doc["104"] = (doc["102"] - doc["103"]) / 2.0M;
            }
            decimal tax;
            tax = Document.CalcTax(doc["104"]);
            if (ToBool("6.1"))
            {
                doc["105"] = tax;
            }
            else
            {
                doc["105"] = tax * 2;
            }
            // Keeps the tax from going negative whatever CalcTax returns.
            if (doc["105"] < 0)
                doc["105"] = 0;
            // Items 107 and 108 together may not exceed 105 + 106, and 107 keeps priority. E.g.
            // 105 + 106 = 5000, 107 = 3000, 108 = 4000 gives 108 = 2000; if 107 alone were 6000,
            // it would become 5000 and 108 would become 0.
            if (doc["107"] + doc["108"] > doc["105"] + doc["106"])
            {
                if (doc["107"] > doc["105"] + doc["106"])
                {
                    doc["107"] = doc["105"] + doc["106"];
                    doc["108"] = 0;
                    UpdateErrorMessage(WarningType.Info, "107", "Ograniczono kwotę.");
                    UpdateErrorMessage(WarningType.Info, "108", "Ograniczono kwotę.");
                }
                else
                {
                    doc["108"] = doc["105"] + doc["106"] - doc["107"];
                    UpdateErrorMessage(WarningType.Info, "108", "Ograniczono kwotę.");
                }
            }
            // Reset before summing, since += would otherwise add the PIT_O amounts again on every
            // validation.
            doc["109"] = 0.0M;
            doc["110"] = 0.0M;
            // Items 109 and 110 are taken from fields 46 and 47 of every attached PIT_O document.
            // Any earlier input in these fields is overwritten.
            foreach (PIT_O_Document doco in m_documents.GetDocuments(DocType.PIT_O))
            {
                doc["109"] += doco["46"];
                doc["110"] += doco["47"];
            }
            // Remaining tax after 107 and 108. Items 109 and 110 are capped against it the same
            // way as 107 and 108, with 109 keeping priority, but with warnings instead of info
            // messages.
            decimal amount_l = doc["105"] + doc["106"] - doc["107"] - doc["108"];
            if (doc["109"] + doc["110"] > (amount_l))
            {
                UpdateErrorMessage(WarningType.Warning, "109", "Suma kwot 109 i 110 przekracza kwotę 105 + 106 - 107 - 108.");
                UpdateErrorMessage(WarningType.Warning, "110", "Suma kwot 109 i 110 przekracza kwotę 105 + 106 - 107 - 108.");
                if (doc["109"] > (amount_l))
                {
                    doc["109"] = amount_l;
                    doc["110"] = 0.0M;
                }
                else
                {
                    doc["110"] = amount_l - doc["109"];
                }
            }
            doc["111"] = doc["105"] + doc["106"] - doc["107"] - doc["108"] - doc["109"] - doc["110"];
            if (doc["112"] > doc["111"])
            {
                doc["112"] = doc["111"];
            }
            // Items 112 and 113 split 111, so 113 never drops below 0 when 111 is non-negative.
            doc["113"] = doc["111"] - doc["112"];

            // Items 114 and 115 are the positive parts of the same difference, so at most one is
            // non-zero. E.g. 113 = 3000 and 65 + 96 = 1000 gives 114 = 2000 and 115 = 0.
            doc["114"] = doc["113"] - doc["65"] - doc["96"] > 0 ? doc["113"] - doc["65"] - doc["96"] : 0.0M;
            doc["115"] = doc["65"] + doc["96"] - doc["113"] > 0 ? doc["65"] + doc["96"] - doc["113"] : 0.0M;
            decimal sum_118 = 0;
            decimal sum_119 = 0;
            decimal sum_124 = 0;
            decimal sum_125 = 0;
            // Field 38 of each PIT_O document is summed as an integer through Convert.ToInt32.
            int sum_38 = 0;
            foreach (PIT_O_Document dooce in oppDocs)
            {
                sum_118 += dooce.SumOdliczenieDzieciPodatnik();
                sum_119 += dooce.SumOdliczenieDzieciMalzonek();
                sum_124 += dooce.ToDecimal("39");
                sum_125 += dooce.ToDecimal("40");
                sum_38 += Convert.ToInt32(dooce.GetField("38").Value);
            }
            // Runs only with at least one PIT_O document whose field 38 values sum above zero.
            // Otherwise 116 to 120 keep whatever values they already hold.
            if ((oppDocs.Count > 0) && (sum_38 > 0))
            {
                // Raises 116 to at least 97 + 107 when that sum is positive; 117 is handled the
                // same way with 98 + 108.
                if ((doc["97"] + doc["107"] > 0) && (doc["116"] < doc["97"] + doc["107"]))
                {
                    doc["116"] = doc["97"] + doc["107"];
                }
                // Items 118 and 119 are the children deductions reported by the PIT_O documents,
                // minus their fields 39 and 40.
                doc["118"] = sum_118 - sum_124;
                if ((doc["98"] + doc["108"] > 0) && (doc["117"] < doc["98"] + doc["108"]))
                {
                    doc["117"] = doc["98"] + doc["108"];
                }
                doc["119"] = sum_119 - sum_125;
                doc["120"] = doc["118"] + doc["119"];
                // Item 120 may not exceed the combined limits 116 + 117.
                if (doc["120"] > doc["116"] + doc["117"])
                {
                    doc["120"] = doc["116"] + doc["117"];
                }
            }
            // Item 121 is recomputed on every pass, even when the PIT_O block above is skipped.
            doc["121"] = doc["115"] + doc["120"];
            // 124

            // OPP            
            doc["124"] = SetOPPValue(doc["113"]);

            // 128, // 130, 131.
            SetFieldChildCount(DocType.PIT_O, "128");
            SetFieldChildCount(DocType.PIT_39, "130");
            SetFieldChildCount(DocType.PIT_40, "131");

            // 132
            CheckBoxesOneOrNothing(pf, new string[] { "132.1", "132.2" });

            // 133
            CheckBoxesOneOrNothing(pf, new string[] { "133.1", "133.2", "133.3" });

            // Runs after the one-or-nothing rules, so a 133 box cannot stay checked when neither
            // 132 box is.
            if (ToBool("132.2") == false && ToBool("132.1") == false)
            {
                GetField("133.1").SetValue(false);
                GetField("133.2").SetValue(false);
                GetField("133.3").SetValue(false);
            }

            // 134
            GetField("134").Attribute = ToBool("132.2") ? Field.FieldAttribute.Normal : Field.FieldAttribute.ReadOnly;
            // Item 134 is required only while 132.2 is checked; at other times the line above
            // keeps it read-only.
            if (ToBool("132.2") && string.IsNullOrEmpty(ToString("134")))
            {
                UpdateErrorMessage(WarningType.Error, "134", "Należy wypełnić pozycje 134");
            }
            // Wyplata za granica
            string country = ToString("137");
            // ToLower makes the "polska" comparison case-insensitive. An empty country, or
            // "polska", leaves 138.2 read-only and the SWIFT code is not required.
            if ((string.IsNullOrEmpty(country) == false) && (country.ToLower() != "polska"))
            {
                GetField("138.2").Attribute = Field.FieldAttribute.Normal;
                if (ToString("138.2") == string.Empty)
                    UpdateErrorMessage(WarningType.Error, "138.2", "Należy wpisać kod SWIFT");
            }
            else
            {
                GetField("138.2").Attribute = Field.FieldAttribute.ReadOnly;
            }
            // The variable is reused to hold the bank account number from 138.1; an empty value is
            // not checked.
            country = ToString("138.1");
            if (string.IsNullOrEmpty(country) == false)
            {
                if (Pity.Base.Classes.Validators.ValidateBankAccount(country) == false)
                {
                    UpdateErrorMessage(WarningType.Error, "138.1", "Nieprawidłowy numer konta bankowego. Format numeru [Kod kraju][Nr konta], np.: PL12345678912345678912345632");
                }
                else
                {
                    // A valid number sets field 138.1 to WarningType.None with empty text.
                    UpdateErrorMessage(WarningType.None, "138.1", "");
                }
            }

            ValidateOpp();

            CheckBoxesOneOrNothing(pf, new string[] { "135.1", "135.2" });
            CheckBoxesOneOrNothing(pf, new string[] { "139.1", "139.2" });

            // Passes true to the base class regardless of validate_main.
            base.Validate(pf, true);
        }
        /// <summary>
        /// Runs the base logic first, then sets the lock state from m_sposobRozliczenia. Validate
        /// also calls EnableMalzonek based on 6.2 and 6.3, so whichever of the two runs last
        /// decides the state.
        /// </summary>
        public override void SetEnableMalzonek()
        {
            base.SetEnableMalzonek();
            // Spouse fields are unlocked for the joint settlement methods and locked otherwise.
            if ((m_sposobRozliczenia == SposobRozliczenia.WspolnoMalzenskie) || (m_sposobRozliczenia == SposobRozliczenia.ROP))
            {
                EnableMalzonek(true);
            }
            else
            {
                EnableMalzonek(false);
            }
        }
        /// <summary>
        /// Applies one attribute to fields 23–34, field 2, the Malzonek table 66–96 and the listed
        /// Malzonek amounts. The last call must stay last: it forces the computed Malzonek fields
        /// back to read-only, so enabling never unlocks a calculated value such as 93 or 100.
        /// </summary>
        private void EnableMalzonek(bool enable)
        {
            Field.FieldAttribute fa = (enable) ? Field.FieldAttribute.Normal : Field.FieldAttribute.ReadOnly;
            SetFieldAttribute(23, 34, fa);
            string[] names = { "2", "98", "100", "108", "110", "117", "119" };
            SetFieldAttribute(names, fa);
            SetFieldAttribute(66, 96, fa);
            SetFieldAttribute(new string[] { "68", "69", "74", "78", "79", "83", "84", "90", "91", "93", "94", "95", "96", "100", "110" }, Field.FieldAttribute.ReadOnly);
        }
    }
}
