/*
 * Lays out, calculates and checks a four-page tax form that also takes totals from attached child
 * documents. DocumentNew creates the fields in order, with a running counter naming most items, so
 * a field's name depends on how many fields were created before it. UpdateFromChilds fills items
 * 13 to 16 and 42 from PIT_B and KZD_44 attachments. Validate then recomputes the chained totals
 * top-down, caps user amounts against earlier results, and records the attachment counts.
 * DisplayWarningMessages adds advisory messages only, clearing each one before re-checking it.
 */
using Pit.Types;
using Pity.Base.Events;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Pity.Base.Documents
{
    // Definiuje pit-36L
    public class PIT_36L_Document : Document
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="docs">Wszystkie dokumenty</param>
        /// <param name="bPodatnik">Czy dokument ma własne wartości</param>
        public PIT_36L_Document(Documents docs, bool bPodatnik, DocumentParameters parameters)
            : base(docs, bPodatnik, parameters)
        {
            m_pdfName = @"Pdf\pit-36l.pdf";
            m_docType = DocType.PIT_36L;
            // The short_podatnik_name flag is set here, before DocumentNew runs.
            short_podatnik_name = true;
        }

        /// <summary>
        /// Wyświetla komunikaty ostrzegawcze
        /// </summary>
        protected override void DisplayWarningMessages()
        {
            base.DisplayWarningMessages();

            PageField pf = null;

            // sprawdz czy rok zostal wypelniony jezeli zaznaczone ze fundusz istnieje wiecej niz 2 lata
            UpdateErrorMessage(WarningType.None, "12.1", "");
            // The value is cast straight to bool, which relies on item 11 being a checkbox (it is
            // created with AddCheckedField). Item 11b below relies on the same thing.
            if ((bool)GetField("11").Value)
            {
                pf = GetField("12.1");
                if (pf.IsEmpty()) UpdateErrorMessage(WarningType.Info, pf.Name, "Podaj rok lub nie zaznaczaj kwadratu w pozycji 11");
            }

            // sprawdz czy rok zostal wypelniony jezeli zaznaczone ze przedsiebiorstwo istnieje wiecej niz 2 lata
            UpdateErrorMessage(WarningType.None, "12.2", "");
            if ((bool)GetField("11b").Value)
            {
                pf = GetField("12.2");
                if (pf.IsEmpty()) UpdateErrorMessage(WarningType.Info, pf.Name, "Podaj rok lub nie zaznaczaj kwadratu w pozycji 11b");
            }

            // poz 24 jesli wypelniona poz 25 musi byc tez 24
            pf = GetField("25");
            UpdateErrorMessage(WarningType.None, "24", "");
            if (!pf.IsEmpty())
            {
                pf = GetField("24");
                
                if (pf.IsEmpty()) UpdateErrorMessage(WarningType.Info, pf.Name, "Należy wymienić źródla strat z lat ubiegłych");
            }

            // sprawdz czy poz 1 jest NIP-em
            if (!GetField("1").IsEmpty())
            {
                // Item 1 is created by AddNipField in DocumentNew, which the cast to PageNipField
                // depends on. The check only runs when the item is not empty.
                PageNipField pfPodatnik = (PageNipField) GetField("1");
                if (!pfPodatnik.CheckNip((string)pfPodatnik.Value)) UpdateErrorMessage(WarningType.Info, pfPodatnik.Name, "Wypełniając PIT-36L należy podać numer NIP.");
            }

            // sprawdz czy na zapłatę
            UpdateErrorMessage(WarningType.None, "108", "");
            // A payable amount of exactly 0 raises a Warning-level message, not an Info-level one.
            if (ToDecimal("108") == 0) UpdateErrorMessage(WarningType.Warning, "108", "Upewnij się czy wprowadzona przez ciebie kwota jest prawidłowa.");
        }

        /// <summary>
        /// Update pit
        /// </summary>
        public override void UpdateFromChilds()
        {
            // The base update runs first, and then items 13 to 16 are zeroed. Zeroing them means
            // that calling this again rebuilds the sums instead of adding to earlier totals.
            base.UpdateFromChilds();

            this["13"] = 0m;
            this["14"] = 0m;
            this["15"] = 0m;
            this["16"] = 0m;
            foreach (Document doc in GetChildDocuments(DocType.PIT_B))
            {
                // Each PIT/B attachment supplies its items 52 to 55 to items 13 to 16 on this
                // form.
                this["13"] = this["13"] + doc["52"];
                this["14"] = this["14"] + doc["53"];
                this["15"] = this["15"] + doc["54"];
                this["16"] = this["16"] + doc["55"];
            }

            decimal doc40 = 0m;
            decimal doc31 = 0m;
            // KZD_44 attachments add their item 30 to item 13 on top of the PIT/B sums. They also
            // build two running totals (doc40 from item 30, doc31 from item 31) for the item 42
            // calculation below.
            foreach (Document doc in GetChildDocuments(DocType.KZD_44))
            {
                this["13"] = this["13"] + doc["30"];
                doc40 = doc40 + doc["30"];
                doc31 = doc31 + doc["31"];
            }

            // obliczamy 42
            decimal l42 = 0m;
            // Item 15 is worked out again from 13 and 14 after both loops, so the summed value
            // from PIT/B item 54 is replaced.
            this["15"] = this["13"] - this["14"];
            // The check on item 31 guards the division against zero. Worked example: item 40 =
            // 1000, doc40 = 500 and item 31 = 2000 give 250. With doc31 = 300, item 42 becomes
            // Math.Min(250, 300) = 250. If the guard fails, l42 stays 0, so item 42 becomes 0
            // unless doc31 is negative.
            if (this["15"] + this["20"] > 0 && this["31"] != 0)
            {
                l42 = this["40"] * doc40 / this["31"];
            }

            this["42"] = Math.Min(l42, doc31);
        }

        /// <summary>
        /// Walidacja strony
        /// </summary>
        public override void Validate(PageField pf, bool validate_main = true)
        {
            Document doc = this;

            // Exactly one of the two boxes 6.1 and 6.2 is expected, and the check goes through
            // CheckBoxesOnlyOne.
            CheckBoxesOnlyOne(pf, "6.1", "6.2");

            // strona1 - gora
            doc["15"] = doc["13"] - doc["14"];
            doc["20"] = doc["18"] - doc["19"];
            doc["16"] = doc["14"] - doc["13"];
            doc["21"] = doc["19"] - doc["18"];
            // strona 2
            decimal sum = doc["25"] + doc["27"];
            string[] fields = new string[] { "25", "27" };
            decimal sum2 = doc["15"] + doc["20"];
            // CheckSum is called only when items 25 plus 27 exceed 15 plus 20. When they are equal
            // or lower, nothing is reported.
            if (sum > sum2) CheckSum(sum, sum2, fields);
            if (doc["28"] > doc["27"])
            {
                doc["28"] = doc["27"];
                UpdateErrorMessage(WarningType.Warning, "28", "Ograniczono kwotę.");
            }
            // oblicz poz 29
            if (doc["29"] > doc["15"] + doc["20"] - doc["25"] - doc["27"])
            {
                doc["29"] = doc["15"] + doc["20"] - doc["25"] - doc["27"];
                UpdateErrorMessage(WarningType.Warning, "29", "Ograniczono kwotę.");
            }
            if (doc["29"] > IKZE_LIMIT)
            {
                doc["29"] = IKZE_LIMIT;
                UpdateErrorMessage(WarningType.Warning, "29", "Ograniczono kwotę.");
            }
            // oblicz poz31
            doc["31"] = doc["15"] + doc["20"] - doc["23"] - doc["25"] - doc["26"] - doc["27"] - doc["29"] - doc["30"];
            // Oblicz poz 32
            if (GetChildCount(DocType.PIT_BR) > 0)
            {
                Document d = GetChildDocuments(DocType.PIT_BR)[0];
                doc["32"] = d.ToDecimal("43");
            }
            // ogranicz poz 33
            if (doc["33"] > doc["31"])
            {
                doc["33"] = doc["31"];
                UpdateErrorMessage(WarningType.Warning, "33", "Ograniczono kwotę.");
            }
            // oblicz poz 41
            doc["41"] = doc["31"] - doc["33"] + doc["36"];
            // oblicz poz 42
            doc["42"] = doc["41"];
            // oblicz poz 43
            doc["43"] = doc["42"] * 0.19m;
            // oblicz poz 46
            doc["46"] = doc["43"] + doc["44"] - doc["45"];
            // Oblicz poz 48
            sum = doc["47"] + doc["49"];
            fields = new string[] { "47", "49" };
            sum2 = doc["46"];
            if (sum > sum2) CheckSum(sum, sum2, fields);
            if (doc["48"] > doc["47"])
            {
                doc["48"] = doc["47"];
                UpdateErrorMessage(WarningType.Warning, "48", "Ograniczono kwotę.");
            }
            // oblicz poz 51 52
            doc["51"] = doc["46"] - doc["47"] - doc["49"] - doc["50"];
            // oblicz poz 52
            doc["52"] = doc["51"];
            // oblicz poz 53
            doc["53"] = doc["17"] + doc["22"];
            // oblicz polz 54 55
            doc["54"] = doc["52"] - doc["53"];
            // Items 54 and 55 use the same pattern as 15 and 16: one is the negation of the other.
            doc["55"] = doc["53"] - doc["52"];
            // Oblicz poz 86 
            doc["86"] = doc["56"] + doc["57"] + doc["58"] + doc["59"] + doc["60"] + doc["61"] + doc["80"] + doc["81"] + doc["82"] + doc["83"] + doc["84"] + doc["85"];

            doc["93"] = doc["62"] + doc["63"] + doc["64"] + doc["65"] + doc["66"] + doc["67"] + doc["87"] + doc["88"] + doc["89"] + doc["90"] + doc["91"] + doc["92"];

            doc["100"] = doc["68"] + doc["69"] + doc["70"] + doc["71"] + doc["72"] + doc["73"] + doc["94"] + doc["95"] + doc["96"] + doc["97"] + doc["98"] + doc["99"];

            doc["107"] = doc["74"] + doc["75"] + doc["76"] + doc["77"] + doc["78"] + doc["79"] + doc["101"] + doc["102"] + doc["103"] + doc["104"] + doc["105"] + doc["106"];

            doc["108"] = doc["100"] + doc["107"];
            // Item 109 depends on item 93 and item 52, so it has to come after both the row totals
            // and the calculation of item 52.
            doc["109"] = doc["93"] - doc["52"];
            if (doc["112"] > doc["111"])
            {
                UpdateErrorMessage(WarningType.Warning, "112", "Ograniczono kwotę.");
                doc["112"] = doc["111"];
            }
            doc["113"] = doc["111"] - doc["112"];

            // Items 114 and 115 are exact negations of each other. For example, 52 = 500, 108 =
            // 300 and 109, 110, 113 = 0 give 114 = 200 and 115 = -200.
            doc["114"] = doc["52"] + doc["109"] + doc["110"] + doc["113"] - doc["108"];
            doc["115"] = doc["108"] - doc["52"] - doc["109"] - doc["110"] - doc["113"];

            // 142
            doc["142"] = SetOPPValue(doc["52"]);
            ValidateOpp();

            // Załaczniki
            SetFieldChildCount(DocType.PIT_B, "146");
            SetFieldChildCount(DocType.ZRK_29_M, "147");
            SetFieldChildCount(DocType.KZD_44, "148");
            SetFieldChildCount(DocType.PIT_BR, "149");
            SetFieldChildCount(DocType.PIT_BZS_ZP, "150");

            // This is the last call, so the base validation sees every value computed above. Only
            // pf is passed, so validate_main takes its default value.
            base.Validate(pf);
        }

        /// <summary>
        /// Tworzenie PIT-36L
        /// </summary>
        public override void DocumentNew()
        {
            int nPage = 0;      // numer strony
            int nLeft = 94;
            // nField starts at 7 and is passed by ref to AddShortPodatnikData2018, which may move
            // it on. It is reset to 13 before the amount grid, so the names 13 onwards do not
            // depend on that call.
            int nField = 7;
            float kWidth = 130, height = 46.6f;
            float nTop = 90;

            // STRONA 1
            Page page = new Page(this, nPage++);

            // Dane podatnika
            PageField pf = page.AddNipField("1", new Rectangle(190, (int)nTop, 305, 26));
            pf.Tag = "Podatnik.Nip";
            pf = page.AddNrRefField("2", new Rectangle(680, (int)nTop, 220, 26));

            if(PrzedsiebiorstwoWSpadku)
            {
                page.AddLineField("pit36ls", new Rectangle(70, 138, 95, 26));
            }
            else
            {
                page.AddLineField("pit36l", new Rectangle(180, 138, 110, 26));
            }

            nTop += 155;
            pf = page.AddYearField("4", new Rectangle(575, (int)nTop, 118, 26));
            pf.Tag = "Tax.Year";
            nTop += 234;
            // Here pf still refers to item 4 (Tax.Year), so item 4 becomes read-only, not item 5.
            // The nTop change just above it has no effect on this.
            pf.Attribute = Field.FieldAttribute.ReadOnly;
            pf = page.AddUSTextField("5", new Rectangle(97, (int)nTop, 465, 26));
            nTop += 2;

            pf = page.AddCheckedField("6.1", new RectangleF(663, nTop, 15, 15));
            pf.Tag = "pit.zlozenie";
            pf = page.AddCheckedField("6.2", new RectangleF(859, nTop, 15, 15));
            pf.Tag = "pit.korekta";

            nTop += 103;
            AddShortPodatnikData2018(page, "Podatnik", ref nField, nLeft, (int)nTop, 310, 310, 250);
            nTop += 89;

            int f10_x = 129;
            pf = page.AddCheckedField("10", new Rectangle(f10_x, (int)nTop, 15, 15));
            nTop += 25;
            pf = page.AddCheckedField("11", new Rectangle(f10_x, (int)nTop, 15, 15));
            nTop += 45;
            pf = page.AddCheckedField("11a", new Rectangle(f10_x, (int)nTop, 15, 15));
            nTop += 25;
            pf = page.AddCheckedField("11b", new Rectangle(f10_x, (int)nTop, 15, 15));
            nTop += 65;
            // The year boxes are paired with the checkboxes: 12.1 belongs to 11 and 12.2 to 11b.
            // DisplayWarningMessages relies on these pairs.
            pf = page.AddYearField("12.1", new Rectangle(315, (int)nTop, 118, 26));    // rok 11
            pf = page.AddYearField("12.2", new Rectangle(633, (int)nTop, 118, 26));    // rok 11b
            nTop += 178;

            nField = 13;
            float f_x = 284, f_x7 = 441, f_x8 = 609, f_x9 = 774, f_x10 = 942;
            // Two rows of five columns give items 13–17 at y = 1011 and items 18–22 at y = 1055.8,
            // because the step is 46.6 - 1.8.
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));

            nTop += height - 1.8f;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));
            nTop += 161;

            kWidth = 230;
            f_x = 855;
            height = 48;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            // Item 24 is a text field on the same row as currency item 25. This is the only text
            // field in the numbered run.
            pf = page.AddTextField(nField++.ToString(), new RectangleF(120, nTop, 630, 26));
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));

            // Page 1 ends with item 30. nField (31), f_x (855) and kWidth (230) carry over, so
            // page 2 continues in the same column with the next names.
            m_pages.Add(page);

            // STRONA 2
            page = new Page(this, nPage++);
            height = 49;
            nTop = 86;

            // Page 2 creates items 31 to 55, one per row. Items 42, 45 and 52 are the short
            // currency fields.
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += 118;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height + 20;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += 105;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height - 2;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += 105;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += 107;
            height = 47;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            m_pages.Add(page);

            // STRONA 3
            page = new Page(this, nPage++);
            // kStep is only used further down, to space the six columns of the lower grid.
            float kStep = 145;
            height = 48;
            nTop = 168;

            // The first four rows add six fields each and the last four add seven. Changing this
            // pattern renumbers items 56–107, which Validate adds up by name.
            AddJSectionRow(page, ref nField, nTop);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop);
            nTop += height + 21;
            AddJSectionRow(page, ref nField, nTop, true);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop, true);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop, true);
            nTop += height;
            AddJSectionRow(page, ref nField, nTop, true);
            height--;
            nTop += 106;
            // Items 108 to 115 follow the grid. Item 114 is tagged pit.tax and item 115
            // pit.nadplata, and Validate computes both.
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            nTop += height + 2;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf.Tag = "pit.tax";
            nTop += height + 2;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf.Tag = "pit.nadplata";
            nTop += 146;

            // The column x positions work out to 273, 418, 553, 698, 826 and 971. Two of the steps
            // are shortened, by 10 and by 17.
            f_x = 273;
            f_x7 = f_x + kStep;
            f_x8 = f_x7 + kStep - 10;
            f_x9 = f_x8 + kStep;
            f_x10 = f_x9 + kStep - 17;
            float f_x_last = f_x10 + kStep;
            kWidth = 115;
            height = 67;
            // Four rows of six short fields create items 116 to 139, and item 140 below is one
            // wide field.
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x_last, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x_last, nTop, kWidth, 26));
            nTop += 121;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x_last, nTop, kWidth, 26));
            nTop += height;
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x7, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x8, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x9, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x10, nTop, kWidth, 26));
            pf = page.AddShortCurrencyField(nField++.ToString(), new RectangleF(f_x_last, nTop, kWidth, 26));
            nTop += 105;
            pf = page.AddCurrencyField(nField++.ToString(), new RectangleF(f_x, nTop, 800, 26));
            m_pages.Add(page);

            // STRONA 4
            page = new Page(this, nPage++);
            float y_fix = -3;
            int kWidth_opp = 138, f_x11 = 810, f_x_box_7 = 780, f_x_tax = 940;
            nTop = 165;

            f_x = 100;
            // nField, nTop and f_x are passed by ref, so the lines after this call start from
            // wherever it leaves them. f_x is then reset to 115.
            AddOppTable(page, pf, ref nField, ref nTop, ref f_x, kWidth_opp, 47, 0, (int)y_fix,
                                                                                                f_x11, f_x_box_7, f_x_tax, 165);
            nTop += 110;
            f_x = 115;
            float f_x2 = 225, f_x3 = 345, f_x4 = 470, f_x5 = 590;
            kWidth = 82;
            // These five number fields take their names from nField after the table. Validate
            // writes attachment counts into items 146 to 150, so any change that shifts this
            // counter moves those counts onto other fields.
            pf = page.AddNumberField(nField++.ToString(), new RectangleF(f_x, nTop, kWidth, 26));
            pf = page.AddNumberField(nField++.ToString(), new RectangleF(f_x2, nTop, kWidth, 26));
            pf = page.AddNumberField(nField++.ToString(), new RectangleF(f_x3, nTop, kWidth, 26));
            pf = page.AddNumberField(nField++.ToString(), new RectangleF(f_x4, nTop, kWidth, 26));
            pf = page.AddNumberField(nField++.ToString(), new RectangleF(f_x5, nTop, kWidth, 26));

            nTop += 130;
            // Item 153 has a fixed name rather than one from nField.
            pf = page.AddCheckedField("153", new RectangleF(570, nTop, 15, 15));
            
            m_pages.Add(page);

            // define readonly fields
            SetFieldAttribute(13, 16, Field.FieldAttribute.ReadOnly);

            // Each item in this list is assigned by Validate, so user input in them would be
            // overwritten anyway.
            string[] fields = new string[] { "20", "21", "31", "32", "41", "42", "43", "46", "51", "52", "53", "54", "55", "86", "93", "100", "107", "108", "109", "113", "114", "115" };
            SetReadOnlyFieldAttribute(fields);

            // sumator
            List<string> parent = new List<string> { "17", "25", "27", "28", "29", "47", "48" };
            List<string> childs = new List<string>();
            AddingSumator(parent, childs);

            // AddButton
            AddUrzedySkarboweButton("5");

            // define JG fields
            if (PrzedsiebiorstwoWSpadku)
            {
                fields = new string[] { "11", "11a", "12.1", "153" };
            }
            else
            {
                fields = new string[] { "11b", "12.2" };
            }

            SetFieldAttribute(fields, Field.FieldAttribute.ReadOnly);
        }

        /// <summary>
        /// Dodaj rzad pol dla pozycji J7-J10
        /// </summary>
        /// <param name="p">Strona</param>
        /// <param name="kName">Klucz</param>
        /// <param name="y">Pozycja y</param>
        private void AddJSectionRow(Page p, ref int kName, float y, bool with_x7 = false)
        {
            // The columns start at x = 200 and step 130 to 850. The optional seventh field sits at
            // x = 980.
            int x_width = 120, x2 = 200, x3 = 330, x4 = 460, x5 = 590, x6 = 720, x7 = 850, x_box_9 = 980;
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x2, y, x_width, 26));
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x3, y, x_width, 26));
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x4, y, x_width, 26));
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x5, y, x_width, 26));
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x6, y, x_width, 26));
            p.AddCurrencyField(kName++.ToString(), new RectangleF(x7, y, x_width, 26));
            // kName moves on by 6, or by 7 when with_x7 is true. The caller's next row or field
            // continues from that value.
            if (with_x7) p.AddCurrencyField(kName++.ToString(), new RectangleF(x_box_9, y, x_width, 26));
        }

        /// <summary>
        /// Obliczanie sumy do poz17
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddZalaczki_Click(object sender, AddButtonEvent e)
        {
            DevExpress.XtraEditors.SimpleButton simpleButton = (DevExpress.XtraEditors.SimpleButton)sender;
            decimal sum = 0m;
            // The loop bounds are inclusive, so twelve items, 83 through 94, are added up.
            // ToDecimal returns each item's amount, and the total is written into item 17.
            for (int i = 83; i <= 94; i++)
            {
                sum += ToDecimal(i.ToString());
            }
            GetField("17").SetValue(sum);

        }

    }
}
