/*
 * Models a PIT-O attachment. DocumentNew lays out four pages of numbered fields and sets which are
 * locked or editable. Validate clamps reliefs, adds the taxpayer (odd) and spouse (even) columns
 * into totals 32, 33, 46 and 47, and caps those totals with limits read from the master return. It
 * then writes the totals into the master and revalidates it, while DisplayWarningMessages
 * cross-checks the donation blocks D and the child blocks E. Several checks read the first PIT-O
 * in the collection rather than this instance, so attachments share its children count (field 38).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pity.Base.Dialogs;
using Pity.Base.Events;
using System.Drawing;
using Pit.Types;
using System.Linq;

namespace Pity.Base.Documents
{
    public class PIT_O_Document : Document
    {
        /// <summary>
        /// Held as a double, unlike the decimal amounts used elsewhere, so it must be converted
        /// before being mixed with field values.
        /// </summary>
        public const double ULGA_PRORODZINNA = 1112.04;

        /// <summary>
        /// Taxpayer donation positions only; for example 100 in 11, 50 in 13 and 20 in 17 give 170.
        /// </summary>
        public decimal SumaDarowiznyPodatnik => this["11"] + this["13"] + this["15"] + this["17"];
        /// <summary>
        /// Spouse counterpart of the property above, built from the even positions.
        /// </summary>
        public decimal SumaDarowiznyMalzonek => this["12"] + this["14"] + this["16"] + this["18"];

        /// <summary>
        /// bPodatnik goes straight to the base; only the PDF template and document type are set
        /// here, and the fields themselves are created later by DocumentNew.
        /// </summary>
        public PIT_O_Document(Documents docs, bool bPodatnik) : base(docs, bPodatnik)
        {
            m_pdfName = @"Pdf\pit-O.pdf";
            m_docType = DocType.PIT_O;
        }


        protected override void DisplayWarningMessages()
        {
            base.DisplayWarningMessages();

            var childdoc = m_documents.GetFirstDocument(DocType.PIT_O);

            // These warnings are cleared before the checks run, so they disappear as soon as the
            // data is corrected.
            UpdateErrorMessage(WarningType.None, "38", "");
            UpdateErrorMessage(WarningType.None, "D1.4", "");
            UpdateErrorMessage(WarningType.None, "D1.5", "");


            // With no PIT-O in the collection, only the cleared state above remains.
            if (childdoc != null)
            {
                // The test assumes six children per form: with 13 in field 38 and GetChildCount()
                // returning 2, 13 > 12 raises the warning.
                var cn = GetChildCount();
                var pitChildNo = Convert.ToInt32(childdoc.GetField("38").Value);
                if (pitChildNo > cn * 6)
                {
                    UpdateErrorMessage(WarningType.Warning, "38", "Dodaj kolejny PIT-O");
                }

                decimal sumaWiersz4L = 0;
                decimal sumaWiersz5L = 0;
                // Blocks D1–D5 of every PIT-O child of the master are added up, so donations
                // spread over several attachments are counted together.
                foreach (var pitO in MasterDocument.GetChildDocuments(DocType.PIT_O))
                {
                    for (var i = 1; i <= 5; i++)
                    {
                        sumaWiersz4L += pitO[$"D{i}.4"];
                        sumaWiersz5L += pitO[$"D{i}.5"];
                    }
                }

                // The D-block totals from all attachments are compared with this form's own
                // positions 11+13+15+17, and any difference is flagged.
                if (SumaDarowiznyPodatnik != sumaWiersz4L)
                {
                    UpdateErrorMessage(WarningType.Warning, "D1.4",
                        "Suma kwot z pozycji 4 blokach D musi być równa sumie pozycji 11, 13, 15 i 17 - skoryguj kwoty lub dodaj/usuń załączniki PIT-O");
                }

                if (SumaDarowiznyMalzonek != sumaWiersz5L)
                {
                    UpdateErrorMessage(WarningType.Warning, "D1.5",
                        "Suma kwot z pozycji 5 blokach D musi być równa sumie pozycji 12, 14, 16 i 18 - skoryguj kwoty lub dodaj/usuń załączniki PIT-O");
                }

                // Converts the global children count into the number of children that belong to
                // this form: with 8 in field 38 and this being the second form, currentChildNo is
                // 1 and 8 − 6 = 2 slots are checked.
                pitChildNo = Convert.ToInt32(childdoc.GetField("38").Value);
                var currentChildNo = GetChildNumber() - 1;
                pitChildNo -= currentChildNo * 6;

                // Math.Min keeps the loop within the six slots; when the result is zero or
                // negative, this form has no children and nothing is checked.
                for (var i = 1; i <= Math.Min(pitChildNo, 6); i++)
                {
                    var field = $"E{i}.1";
                    UpdateErrorMessage(WarningType.None, field, "");
                    // A PESEL alone is enough; without it, the next three fields (E.2, E.3 and
                    // E.4) must all be filled.
                    if (GetField(field).IsEmpty())
                    {
                        if (GetField($"E{i}.2").IsEmpty() || GetField($"E{i}.3").IsEmpty() || GetField($"E{i}.4").IsEmpty())
                        {
                            UpdateErrorMessage(WarningType.Warning, field,
                                "Proszę wpisać PESEL albo imię i nazwisko i datę urodzenia dziecka");
                        }
                    }
                }

                UpdateErrorMessage(WarningType.None, "29", "");
                // Position 29 is required once 30 or 31 holds an amount; all three are read from
                // the first PIT-O.
                if (childdoc.ToDecimal("30") > 0 || childdoc.ToDecimal("31") > 0)
                {
                    if (childdoc.GetField("29").IsEmpty())
                        UpdateErrorMessage(WarningType.Warning, "29", "Wypełnij pole 29");
                }

                // This loop runs over every child counted on the first form and reads months from
                // that form; children past the sixth always get the warning, because
                // ZaznaczoneMiesiaceOpieki returns false for them.
                var noChildren = Convert.ToInt32(childdoc.GetField("38").Value);
                for (var i = 0; i < noChildren; i++)
                {
                    UpdateErrorMessage(WarningType.None, $"E{(i + 1)}.7", "");
                    if (!ZaznaczoneMiesiaceOpieki(i + 1, childdoc))
                    {
                        UpdateErrorMessage(WarningType.Warning, $"E{(i + 1)}.7",
                            "Wpisz liczbę miesiący za które przysługuje ulga");
                    }
                }

            }
        }

        /// <summary>
        /// Returns true when the taxpayer and spouse values of slot dziecko add up to more than
        /// zero; for example 0 and 12 give true. Slots above six give false without reading any
        /// field.
        /// </summary>
        private bool ZaznaczoneMiesiaceOpieki(int dziecko, Document pitO)
        {
            if (dziecko > 6)
                return false;

            var selectedCount = Convert.ToInt32(pitO.GetField(string.Format("E{0}.7", dziecko)).Value);
            var selectedCount2 = Convert.ToInt32(pitO.GetField(string.Format("E{0}.8", dziecko)).Value);

            return selectedCount + selectedCount2 > 0;
        }

        public void EnableDaneDziecka()
        {
            var d = this;

            // Unlike DisplayWarningMessages, this reads field 38 of this form, not of the first
            // PIT-O.
            var currentCount = Convert.ToInt32(d.GetField("38").Value);

            // Above six, a notice is shown and the six slots of this form are opened.
            if (currentCount > 6)
            {
                UpdateErrorMessage(WarningType.Info, "38", "Na jednym formularzu PIT-O  możesz umieścić max 6 dzieci");
                currentCount = 6;
            }

            // The taxpayer call sets all eight fields of the slot, including E.6 and E.8. The
            // spouse call then overrides those two, so this order decides their final state.
            for (var i = 0; i < currentCount; i++)
            {
                EnableDaneDzieckaPodatnik(true, Field.FieldAttribute.Normal, i + 1);
                if (m_documents.MainDocument.IsRazem)
                {
                    EnableDaneDzieckaMalzonek(true, Field.FieldAttribute.Normal, i + 1);
                }
                else
                {
                    EnableDaneDzieckaMalzonek(false, Field.FieldAttribute.ReadOnly, i + 1);
                }
            }

            // Slots after the count are locked and cleared; with a count of 0, all six slots are.
            for (var i = currentCount + 1; i <= 6; i++)
            {
                EnableDaneDzieckaPodatnik(false, Field.FieldAttribute.ReadOnly, i);
                EnableDaneDzieckaMalzonek(false, Field.FieldAttribute.ReadOnly, i);
            }
        }

        /// <summary>
        /// i is the 1-based slot number; when disabling, each of E{i}.1 to E{i}.8 is also reset to
        /// an empty string.
        /// </summary>
        private void EnableDaneDzieckaPodatnik(bool enable, Field.FieldAttribute att, int i)
        {
            PageField pf = null;
            for (var j = 1; j <= 8; j++)
            {
                pf = GetField($"E{i}.{j}");
                pf.Attribute = att;
                if (!enable)
                {
                    pf.SetValue("");
                }
            }
        }

        /// <summary>
        /// Touches only E{i}.6 and E{i}.8; when disabling, the first is reset to false and the
        /// second to 0.
        /// </summary>
        private void EnableDaneDzieckaMalzonek(bool enable, Field.FieldAttribute att, int i)
        {
            PageField pf = null;
            pf = GetField($"E{i}.6");
            pf.Attribute = att;
            if (!enable)
            {
                pf.SetValue(false);
            }
            pf = GetField($"E{i}.8");
            pf.Attribute = att;
            if (!enable)
            {
                pf.SetValue(0M);
            }
        }

        public override void Validate(PageField pf, bool validate_main = true)
        {

            var f = this;

            // The child slot states and the PIT-28 locks are reapplied from the current field
            // values on every validation.
            EnableDaneDziecka();

            DisableIfMasterPit28();

            // Anything over 760 is clamped with a notice; for example 900 becomes 760.
            if (f["23"] > 760.0m)
            {
                UpdateErrorMessage(WarningType.Info, "23", "Ograniczono kwotę do kwoty limitu. Limit w roku 2019 wynosi 760 PLN");
                f["23"] = 760.0m;
            }

            if (f["24"] > 760.0m)
            {
                UpdateErrorMessage(WarningType.Info, "24", "Ograniczono kwotę do kwoty limitu.");
                f["24"] = 760.0m;
            }

            // The first PIT-O is revalidated first when it is another instance, because its totals
            // are the ones copied into the master below.
            var pitO = m_documents.GetFirstDocument(DocType.PIT_O);
            if (pitO != null && pitO != this)
            {
                pitO.Validate(null, true);
            }

            // IKZE
            if (f["27"] > IKZE_LIMIT)
            {
                UpdateErrorMessage(WarningType.Info, "27", "Ograniczono kwotę do kwoty limitu.");
                f["27"] = IKZE_LIMIT;
            }

            if (f["28"] > IKZE_LIMIT)
            {
                UpdateErrorMessage(WarningType.Info, "28", "Ograniczono kwotę do kwoty limitu.");
                f["28"] = IKZE_LIMIT;
            }

            /**
             * DARY
             */
            CalculateSum(f, out decimal sum32, out decimal sum33, out decimal sum46, out decimal sum47, out decimal sum46and47);

            // Sprawdzam w masterze
            var maxValue = 0.0m;
            if (m_masterDocument != null)
            {
                // Each branch compares a total with a cap computed from master positions. When the
                // total is over the cap, CheckSum gets the total, the cap and the positions that
                // make it up, and CalculateSum runs again so the next comparison uses the current
                // values.
                switch (m_masterDocument.DocType)
                {
                    case DocType.PIT_36:

                        maxValue = m_masterDocument["169"];
                        if (sum32 > maxValue)
                        {
                            CheckSum(sum32, maxValue, new string[] { "11", "13", "15", "17", "19", "21", "23", "25", "27", "30" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        // Worked cap: 206 = 10 000 and 207 = 4 000 give 6 000 for position 46. The
                        // joint check below also subtracts 208, so 1 000 there leaves 5 000 for
                        // 46+47.
                        maxValue = m_masterDocument["206"] - m_masterDocument["207"];
                        if (sum46 > maxValue)
                        {
                            CheckSum(sum46, maxValue, new string[] { "34", "36", "39", "41", "44" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["170"];
                        if (sum33 > maxValue)
                        {
                            CheckSum(sum33, maxValue, new string[] { "12", "14", "16", "18", "20", "22", "24", "26", "28", "31" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["206"] - m_masterDocument["207"] - m_masterDocument["208"];
                        if (sum46and47 > maxValue)
                        {
                            CheckSum(sum46and47, maxValue, new string[] { "34", "36", "39", "41", "44", "35", "37", "40", "42", "45" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        break;

                    case DocType.PIT_37:

                        // PIT-37 caps: taxpayer 64−97, spouse 95−98, section 46 is 105+106−107,
                        // and the joint cap additionally subtracts 108.
                        maxValue = m_masterDocument["64"] - m_masterDocument["97"];
                        if (sum32 > maxValue)
                        {
                            CheckSum(sum32, maxValue, new string[] { "11", "13", "15", "17", "19", "21", "23", "25", "27", "30" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["105"] + m_masterDocument["106"] - m_masterDocument["107"];
                        if (sum46 > maxValue)
                        {
                            CheckSum(sum46, maxValue, new string[] { "34", "36", "39", "41", "44" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["95"] - m_masterDocument["98"];
                        if (sum33 > maxValue)
                        {
                            CheckSum(sum33, maxValue, new string[] { "12", "14", "16", "18", "20", "22", "24", "26", "28", "31" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["105"] + m_masterDocument["106"] - m_masterDocument["107"] - m_masterDocument["108"];
                        if (sum46and47 > maxValue)
                        {
                            CheckSum(sum46and47, maxValue, new string[] { "34", "36", "39", "41", "44", "35", "37", "40", "42", "45" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        break;
                    // For PIT-28 only the taxpayer groups are capped and carried over.
                    case DocType.PIT28:
                        // For example, 47 = 30 000 and 56 = 5 000 minus 73 = 2 000 and 74 = 1 000
                        // give a cap of 32 000.
                        maxValue = m_masterDocument["47"] + m_masterDocument["56"] - m_masterDocument["73"] - m_masterDocument["74"];
                        if (sum32 > maxValue)
                        {
                            CheckSum(sum32, maxValue, new string[] { "11", "13", "15", "17", "19", "21", "23", "25", "27", "30" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        maxValue = m_masterDocument["113"] - m_masterDocument["114"];
                        if (sum46 > maxValue)
                        {
                            CheckSum(sum46, maxValue, new string[] { "34", "36", "39", "41", "44" });
                            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
                        }

                        break;
                }

            }

            // Recomputed once more, so the written totals are correct whether or not any cap
            // branch ran, including when there is no master.
            CalculateSum(f, out sum32, out sum33, out sum46, out sum47, out sum46and47);
            f["32"] = sum32;
            f["33"] = sum33;
            f["46"] = sum46;
            f["47"] = sum47;

            // Totals are copied from the first PIT-O rather than from f, so validating a later
            // attachment still sends the first form's totals to the master, which is then
            // revalidated.
            Document masterDoc = null;
            if (m_masterDocument != null)
            {
                masterDoc = m_masterDocument;
                switch (m_masterDocument.DocType)
                {
                    case DocType.PIT_36:
                        masterDoc["171"] = pitO["32"];
                        masterDoc["172"] = pitO["33"];
                        masterDoc["211"] = pitO["46"];
                        masterDoc["212"] = pitO["47"];
                        break;
                    case DocType.PIT28:
                        masterDoc["76"] = pitO["32"];
                        masterDoc["116"] = pitO["46"];
                        break;
                    case DocType.PIT_37:
                        masterDoc["99"] = pitO["32"];
                        masterDoc["100"] = pitO["33"];
                        masterDoc["109"] = pitO["46"];
                        masterDoc["110"] = pitO["47"];
                        break;
                }

                masterDoc.Validate(null, true);
            }

            // A D block with an amount in position 4 or 5 needs its recipient text (.1) and
            // country (.2) filled.
            for (var i = 1; i <= 5; i++)
            {
                UpdateErrorMessage(WarningType.None, $"D{i}.1", "");
                UpdateErrorMessage(WarningType.None, $"D{i}.2", "");
                if (f.ToDecimal($"D{i}.4") > 0 || f.ToDecimal($"D{i}.5") > 0)
                {
                    if (f.GetField($"D{i}.1").IsEmpty())
                        UpdateErrorMessage(WarningType.Warning, $"D{i}.1", "Wpisz dane obdarowanego");
                    if (f.GetField($"D{i}.2").IsEmpty())
                        UpdateErrorMessage(WarningType.Warning, $"D{i}.2", "Wpisz dane obdarowanego");
                }
            }

            SetChildNumber("4");

            // The base validation runs last, after this form's totals and the master have been
            // updated.
            base.Validate(pf, true);
        }

        /// <summary>
        /// Adds up the donation and relief positions by column: sum32 is the taxpayer column, sum33
        /// the spouse column, and sum46/sum47 the second section. For example, 300 in 46 and 200 in
        /// 47 give sum46and47 = 500.
        /// </summary>
        private static void CalculateSum(Document f, out decimal sum32, out decimal sum33, out decimal sum46, out decimal sum47, out decimal sum46and47)
        {
            sum32 = f["11"] + f["13"] + f["15"] + f["17"] + f["19"] + f["21"] + f["23"] + f["25"] + f["27"] + f["30"];
            sum33 = f["12"] + f["14"] + f["16"] + f["18"] + f["20"] + f["22"] + f["24"] + f["26"] + f["28"] + f["31"];
            sum46 = f["34"] + f["36"] + f["39"] + f["41"] + f["44"];
            sum47 = f["35"] + f["37"] + f["40"] + f["42"] + f["45"];
            sum46and47 = sum46 + sum47;
        }

        /// <summary>
        /// Builds the eight fields of one child slot named prefix+1 to prefix+8 (for example E1.1
        /// to E1.8): a PESEL, text, text and date in two rows, then two short currency fields and
        /// two currency fields. The last pair, .7 and .8, is what ZaznaczoneMiesiaceOpieki and the
        /// SumOdliczenieDzieci methods read.
        /// </summary>
        private void AddDzieckoData(Page p, string prefix, int x, int y)
        {
            var lineSpacing = 46;
            var fi = 1; // field index
            var x1 = x; //leftX
            var x2 = x + 550; // rightX
            var w = 430;

            p.AddPeselField($"{prefix}{fi++}", new Rectangle(x1, y, w, 28), false).SetValue("");
            p.AddTextField($"{prefix}{fi++}", new Rectangle(x2, y, w, 28)).SetValue("");

            y += lineSpacing;
            p.AddTextField($"{prefix}{fi++}", new Rectangle(x1, y, w, 28)).SetValue("");
            p.AddDateField($"{prefix}{fi++}", new Rectangle(x2, y, w, 28)).SetValue("");

            y += 81;
            x1 = x + 570;
            x2 = x + 800;
            w = 100;
            p.AddShortCurrencyField($"{prefix}{fi++}", new Rectangle(x1, y, w, 28));
            p.AddShortCurrencyField($"{prefix}{fi++}", new Rectangle(x2, y, w, 28));

            y += 49;
            x1 = x + 530;
            x2 = x + 770;
            w = 230;
            p.AddCurrencyField(String.Format($"{prefix}{fi++}"), new Rectangle(x1, y, w, 28)).Flaga = Field.Flag.Normal;
            p.AddCurrencyField(String.Format($"{prefix}{fi++}"), new Rectangle(x2, y, w, 28)).Flaga = Field.Flag.Normal;
        }

        /// <summary>
        /// Fields 25 and 38 are locked only when the master is a PIT-28.
        /// </summary>
        private void DisableIfMasterPit28()
        {
            if (m_masterDocument?.DocType == DocType.PIT28)
            {
                var arr = new string[] { "25", "38" };
                SetReadOnlyFieldAttribute(arr);
            }
        }

        /// <summary>
        /// The spouse columns, the spouse amount of every D block and the range 8–10 become
        /// editable only for a joint return (IsRazem).
        /// </summary>
        private void EnableMalzonek()
        {
            Field.FieldAttribute att;
            if (m_documents.MainDocument.IsRazem)
                att = Field.FieldAttribute.Normal;
            else
                att = Field.FieldAttribute.ReadOnly;
            var arr = new string[] { "2", "18", "20", "22", "24", "26", "28", "31", "35", "37", "40", "42", "45", "D1.5", "D2.5", "D3.5", "D4.5", "D5.5" };

            SetFieldAttribute(arr, att);
            SetFieldAttribute(8, 10, att);
        }

        public override void DocumentNew()
        {
            int fi = 0; //page index
            float x1 = 727;
            float x2 = 920;
            float w = 170;
            float y = 47;
            int ni = 32;
            y = 94;

            Page p = new Page(this, fi++);
            // The Tag values bind these identifiers to the taxpayer and spouse data.
            p.AddNipPeselField("1", new Rectangle(145, (int)y, 329, 26)).Tag = "Podatnik.Nip";
            p.AddNipPeselField("2", new Rectangle(673, (int)y, 330, 26)).Tag = "Malzonek.Nip";

            y = 250;
            p.AddYearField("3", new Rectangle(500, (int)y, 120, 19)).Attribute = Field.FieldAttribute.ReadOnly;
            p.AddNumberRightField("4", new Rectangle(1020, (int)y, 55, 26)).Attribute = Field.FieldAttribute.ReadOnly;

            // ni is passed by ref, so AddShortPodatnikData advances it and the numbering below
            // continues from where those blocks stop.
            ni = 5;
            AddShortPodatnikData(p, "Podatnik", ref ni, 108, 452);
            AddShortPodatnikData(p, "Malzonek", ref ni, 108, 538);

            y = 732;
            // Each row adds a taxpayer field at x1 and a spouse field at x2, so consecutive
            // numbers alternate between the columns, matching the odd/even groups summed in
            // CalculateSum.
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            // This row is nudged up 3 units to fit the template.
            y = y + 47 - 3;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47;
            // The text field takes a number of its own before the currency pair on the same row.
            p.AddTextField($"{ni++}", new RectangleF(290, y, 415, 60));
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y = y + 47 * 2;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            m_pages.Add(p);


            p = new Page(this, fi++);

            y = 341;
            // On page two the columns sit 4 units further left.
            x1 = x1 - 4;
            x2 = x2 - 4;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y += 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y += 47;
            // The number field takes the number before this row's pair, and the spouse field of
            // the pair is read-only.
            p.AddNumberRightField($"{ni++}", new Rectangle(577, (int)y, 60, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26)).Attribute = Field.FieldAttribute.ReadOnly;

            y += 47;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y += 47;
            p.AddTextField($"{ni++}", new RectangleF(282, y, 415, 60));
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));

            y += 47 * 2;
            p.AddCurrencyField($"{ni++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{ni++}", new RectangleF(x2, y, w, 26));


            y = 812;
            // Donation blocks D1–D3 are spaced 220 apart; D4–D5 and the child slots follow on the
            // next pages.
            AddObdarowanyData(p, "D1.", 106, (int)y);

            y += 220;
            AddObdarowanyData(p, "D2.", 106, (int)y);

            y += 220;
            AddObdarowanyData(p, "D3.", 106, (int)y);

            m_pages.Add(p);


            p = new Page(this, fi++);


            y = 136;
            AddObdarowanyData(p, "D4.", 109, (int)y);

            y += 221;
            AddObdarowanyData(p, "D5.", 109, (int)y);

            y += 268;
            AddDzieckoData(p, "E1.", 90, (int)y);

            y += 257;
            AddDzieckoData(p, "E2.", 90, (int)y);

            y += 257;
            AddDzieckoData(p, "E3.", 90, (int)y);

            m_pages.Add(p);


            p = new Page(this, fi++);


            y = 124;
            AddDzieckoData(p, "E4.", 90, (int)y);

            y += 257;
            AddDzieckoData(p, "E5.", 90, (int)y);

            y += 257;
            AddDzieckoData(p, "E6.", 90, (int)y);

            m_pages.Add(p);

            // The donation positions filled through the dialog, and the computed totals, cannot be
            // typed into.
            string[] field_arr = new string[] { "11", "12", "13", "14", "15", "16", "32", "33", "46", "47" };
            SetReadOnlyFieldAttribute(field_arr);

            if (m_documents.MainDocument.DocType == DocType.PIT28)
            {
                string[] ar = new string[] { "38", "39" };
                SetReadOnlyFieldAttribute(ar);
            }

            // The two lists are handed to AddingSumator; when the main document's Podatnik flag is
            // false, the spouse list is also appended to the first list.
            var arr1 = new List<string>() { "17", "19", "21", "23", "25", "27", "30", "34", "36", "41", "44" };
            var arr2 = new List<string>() { "18", "20", "22", "24", "26", "28", "31", "35", "37", "42", "45" };

            AddDarowiznyCalc(new string[] { "11", "13", "15" });
            AddDzieciCalc(new string[] { "38", "39" });

            if (!m_documents.MainDocument.Podatnik)
            {
                AddDarowiznyCalc(new string[] { "12", "14", "16" });
                AddDzieciCalc(new string[] { "40" });

                arr1.AddRange(arr2);
            }

            AddingSumator(arr1, arr2);
            // These run last because they look up fields by name, which all exist only after the
            // pages above are built.
            EnableMalzonek();
            EnableDaneDziecka();
        }

        /// <summary>
        /// No children-relief calculator is added when the main return is a PIT-28.
        /// </summary>
        private void AddDzieciCalc(string[] fields)
        {
            if (m_documents.MainDocument.DocType == DocType.PIT28)
                return;

            foreach (var f in fields)
                AddButton(f, "Oblicz ulgę na dzieci", ButtonUlgaDzieci_Click, 130, null, true, "dzieci_calc");
        }

        /// <summary>
        /// The dialog's income comes from the master. For PIT-36 it is 169 + 170, for PIT-37 it is
        /// (64 + 95) - (97 + 98), and for any other type it is zero. The form is revalidated only
        /// when the dialog returns OK.
        /// </summary>
        private void ButtonUlgaDzieci_Click(object sender, AddButtonEvent e)
        {
            PitODzieci dlg = new PitODzieci(this, m_documents);
            var md = m_documents.MainDocument;
            decimal d = 0;
            switch (md.DocType)
            {
                case DocType.PIT_36:
                    d = md.SumFields(new int[] { 169, 170 });
                    break;
                case DocType.PIT_37:
                    d = md.SumFields(new int[] { 64, 95 }) - md.SumFields(new int[] { 97, 98 });
                    break;
            }
            dlg.Dochod = d;
            dlg.SetData();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Validate(null, true);
            }
        }

        /// <summary>
        /// Builds one donation recipient block: a text field as .1 and a country field as .2. Index
        /// 3 is skipped, so the two amounts get .4 and .5, the positions that
        /// DisplayWarningMessages sums and Validate checks.
        /// </summary>
        private void AddObdarowanyData(Page p, string prefix, int x, int y)
        {
            var fi = 1; //field index

            p.AddTextField($"{prefix}{fi++}", new Rectangle(x, y, 980, 28)).SetValue("");

            y = y + 45;
            p.AddCountryField($"{prefix}{fi++}", new Rectangle(x, y, 600, 28)).SetValue("");
            fi++;

            float x1 = 719;
            float x2 = 915;
            float w = 170;

            y = y + 84;
            p.AddCurrencyField($"{prefix}{fi++}", new RectangleF(x1, y, w, 26));
            p.AddCurrencyField($"{prefix}{fi++}", new RectangleF(x2, y, w, 26));
        }

        /// <summary>
        /// Every button routes to ButtonDarowizny_Click, which tells the fields apart by e.FieldNr.
        /// </summary>
        private void AddDarowiznyCalc(string[] fields)
        {
            foreach (var f in fields)
            {
                AddButton(f, "Rozlicz darowiznę", ButtonDarowizny_Click, 120, null, true, "darowizny_calc");
            }
        }

        /// <summary>
        /// Fields 12, 14 and 16 open the dialog for the spouse, and any other field opens it for
        /// the taxpayer. DochodKwota is 6% of the matching income position; for example, 50 000 in
        /// position 64 gives 3 000. For a PIT-28 spouse it is not set.
        /// </summary>
        private void ButtonDarowizny_Click(object sender, AddButtonEvent e)
        {
            var form = new DarowiznyPitO();

            var maindok = m_documents.MainDocument;

            form.MasterDok = maindok;

            var arr = new string[] { "12", "14", "16" };
            bool isPodatnik = true;
            // A click on any field outside 12, 14 and 16 is treated as the taxpayer's.
            if (arr.Count(x => x == e.FieldNr) > 0)
                isPodatnik = false;

            switch (maindok.DocType)
            {
                case DocType.PIT_37:
                    if (isPodatnik)
                        form.DochodKwota = 0.06M * m_documents.MainDocument.ToDecimal("64");
                    else
                        form.DochodKwota = 0.06M * m_documents.MainDocument.ToDecimal("95");
                    break;
                case DocType.PIT_36:
                    if (isPodatnik)
                        form.DochodKwota = 0.06M * m_documents.MainDocument.ToDecimal("96");
                    else
                        form.DochodKwota = 0.06M * m_documents.MainDocument.ToDecimal("151");
                    break;
                case DocType.PIT28:
                    if (isPodatnik)
                        form.DochodKwota = 0.06M * (m_documents.MainDocument.ToDecimal("47") + m_documents.MainDocument.ToDecimal("56"));
                    break;
            }

            if (isPodatnik)
            {
                form.DarOrganizacje = this.ToDecimal("11");
                form.DarReligie = this.ToDecimal("13");
                form.DarKrwiodawstwo = this.ToDecimal("15");
                // Only the category that was clicked stays editable in the dialog; for example a
                // click on 13 leaves Religie open and locks the other two.
                switch (e.FieldNr)
                {
                    case "11":
                        form.EditReligie = false;
                        form.EditKrwiodawstwo = false;
                        break;
                    case "13":
                        form.EditOrganizacje = false;
                        form.EditKrwiodawstwo = false;
                        break;
                    case "15":
                        form.EditOrganizacje = false;
                        form.EditReligie = false;
                        break;
                }
            }
            else
            {
                form.DarOrganizacje = this.ToDecimal("12");
                form.DarReligie = this.ToDecimal("14");
                form.DarKrwiodawstwo = this.ToDecimal("16");
                switch (e.FieldNr)
                {
                    case "12":
                        form.EditReligie = false;
                        form.EditKrwiodawstwo = false;
                        break;
                    case "14":
                        form.EditOrganizacje = false;
                        form.EditKrwiodawstwo = false;
                        break;
                    case "16":
                        form.EditOrganizacje = false;
                        form.EditReligie = false;
                        break;
                }
            }

            // On OK, all three categories are written back, not only the one that was edited, and the
            // form recomputes.
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (isPodatnik)
                {
                    GetField("11").SetValue(form.DarOrganizacje);
                    GetField("13").SetValue(form.DarReligie);
                    GetField("15").SetValue(form.DarKrwiodawstwo);
                }
                else
                {
                    GetField("12").SetValue(form.DarOrganizacje);
                    GetField("14").SetValue(form.DarReligie);
                    GetField("16").SetValue(form.DarKrwiodawstwo);
                }
                Validate(null, true);
            }
        }

        /// <summary>
        /// Fields 19 and 20 open the rehabilitation dialog on their calc field; its result is not
        /// checked and no validation runs here, while all other fields use the base behaviour.
        /// </summary>
        public override void ButtonSumatorClick(string field_name)
        {
            if (field_name == "19" || field_name == "20")
            {
                var calc = GetCalcField(field_name);
                var f = new OdliczeniaRehabilitacyjneDialog(calc);
                f.FieldName = field_name;
                f.Document = this;
                f.ShowDialog();
            }
            else
            {
                base.ButtonSumatorClick(field_name);
            }
        }

        /// <summary>
        /// Adds E1.7 to E6.7 of this form only, not of other attachments.
        /// </summary>
        public decimal SumOdliczenieDzieciPodatnik()
        {
            decimal sum = 0;
            for (var i = 1; i <= 6; i++)
            {
                sum += ToDecimal($"E{i}.7");
            }
            return sum;
        }

        public decimal SumOdliczenieDzieciMalzonek()
        {
            decimal sum = 0;
            for (var i = 1; i <= 6; i++)
            {
                sum += ToDecimal($"E{i}.8");
            }
            return sum;
        }

        /// <summary>
        /// Uses the same positions as SumaDarowiznyPodatnik and SumaDarowiznyMalzonek but reads
        /// them through ToDecimal instead of the indexer.
        /// </summary>
        public decimal SumaDarowizn(bool podatnik)
        {
            var arr = default(String[]);
            if (podatnik)
                arr = new string[] { "11", "13", "15", "17" };
            else
                arr = new string[] { "12", "14", "16", "18" };

            decimal sum = 0;
            foreach (var fname in arr)
            {
                sum += ToDecimal(fname);
            }

            return sum;
        }

    }
}
