/*
 * Builds a one-page form, checks it, and issues advisory warnings about its year items.
 * DocumentNew places the fields by pixel position on the page and then locks or unlocks the spouse
 * fields, depending on the m_bPodatnik flag passed to the constructor. Validate requires the
 * checkbox group 9.1–9.4 before handing off to the base validation. DisplayWarningMessages clears
 * and then re-checks the three year items on every pass.
 */
using Pit.Types;
using System;
using System.Drawing;

namespace Pity.Base.Documents
{
    public class PIT_2K_Document : Document
    {
        public PIT_2K_Document(Documents docs, bool bPodatnik)
            : base(docs, bPodatnik)
        {
            m_pdfName = @"Pdf\pit-2k.pdf";
            m_docType = DocType.PIT_2K;
        }

        /// <summary>
        /// Walidacja strony
        /// </summary>
        public override void Validate(PageField pf, bool validate_main = true)
        {
            // Checkboxes 9.1 to 9.4 go to CheckBoxesOneOrMore as one group, and this group check
            // runs before the base validation.
            CheckBoxesOneOrMore(pf, "9.1", "9.2", "9.3", "9.4");
            base.Validate(pf, validate_main);
        }

        /// <summary>
        /// Tworzenie PIT-2K
        /// </summary>
        public override void DocumentNew()
        {
            int nPage = 0;
            // Each section moves nTop down by a fixed step, so rows sit at 438, 531, 635, 665,
            // 717, 767, 860, 953, 1001 and 1049. Inserting a row means shifting every later step.
            int nTop = 438;         // górny margines pierwszej pozycji

            Page page = new Page(this, nPage++);
            // Dane podatnika
            page.AddNipPeselField("1", new Rectangle(140, 92, 325, 26)).Tag = "Podatnik.Nip";
            page.AddNipPeselField("2", new Rectangle(641, 92, 325, 26)).Tag = "Malzonek.Nip"; 
            page.AddTextField("3", new Rectangle(106, nTop, 385, 28), 81, Field.Kategoria.Nazwisko).Tag = "Podatnik.Nazwisko";
            page.AddTextField("4", new Rectangle(512, nTop, 305, 28), 30, Field.Kategoria.Imie).Tag = "Podatnik.Imie";
            page.AddDateField("5", new Rectangle(840, nTop, 238, 28)).Tag = "Podatnik.DataUrodzenia";
            nTop += 93;
            page.AddTextField("6", new Rectangle(106, nTop, 385, 28), 81, Field.Kategoria.Nazwisko).Tag = "Malzonek.Nazwisko";
            page.AddTextField("7", new Rectangle(512, nTop, 305, 28), 30, Field.Kategoria.Imie).Tag = "Malzonek.Imie";
            page.AddDateField("8", new Rectangle(840, nTop, 238, 28)).Tag = "Malzonek.DataUrodzenia";
            nTop += 104;
            // Box 9.1 starts ticked, so a new form already meets the one-or-more rule that
            // Validate applies to 9.1–9.4.
            page.AddCheckedField("9.1", new Rectangle(77, nTop, 15, 15)).SetValue(true);
            nTop += 30;
            page.AddCheckedField("9.2", new Rectangle(77, nTop, 15, 15));
            nTop += 52;
            page.AddCheckedField("9.3", new Rectangle(77, nTop, 15, 15));
            nTop += 50;
            page.AddCheckedField("9.4", new Rectangle(77, nTop, 15, 15));
            nTop += 93;
            page.AddCurrencyField("10", new Rectangle(492, nTop, 270, 26));
            nTop += 93;
            page.AddCurrencyField("11", new Rectangle(199, nTop, 270, 26));
            nTop += 48;
            // The |= operator keeps the field's existing attributes and adds NotRequired. Only
            // items 12 and 13 get it; item 14 stays required.
            page.AddYearField("12", new Rectangle(603, nTop, 124, 26)).Attribute |= Field.FieldAttribute.NotRequired;
            page.AddYearField("13", new Rectangle(930, nTop, 124, 26)).Attribute |= Field.FieldAttribute.NotRequired;
            nTop += 48;
            page.AddYearField("14", new Rectangle(466, nTop, 124, 26));
            page.AddCurrencyField("15", new Rectangle(762, nTop, 245, 26));
            
            m_pages.Add(page);

            // This call comes after the page has been added to m_pages, when fields 2 and 6 to 8
            // already exist.
            EnableMalzonek();
        }

        /// <summary>
        /// Enable malzonek data
        /// </summary>
        private void EnableMalzonek()
        {
            Field.FieldAttribute attrib;

            // When the flag is true, the spouse identifier (2) and the spouse name and birth-date
            // fields (6 to 8) become read-only. Otherwise they are set to Normal.
            if (m_bPodatnik)
            {
                attrib = Field.FieldAttribute.ReadOnly;
            }
            else
            {
                attrib = Field.FieldAttribute.Normal;
            }
            SetFieldAttribute(new string[] { "2" }, attrib);
            SetFieldAttribute(6, 8, attrib);
        }

        /// <summary>
        /// Wyświetla dodatkowe komunikaty
        /// </summary>
        protected override void DisplayWarningMessages()
        {
            base.DisplayWarningMessages();

            PageField pf = null;

            // Stale messages are cleared first, so a warning from an earlier pass disappears once
            // the user fixes the year.
            ClearErrorMessage("12", "13", "14");

            // pozycja 12
            pf = GetField("12");
            // An empty item still gets the Info "Podaj rok" message, even though items 12 and 13
            // were made NotRequired.
            if (!string.IsNullOrEmpty(pf.Value.ToString()))
            {
                // Convert.ToInt32 parses a text value, so any text that is not a whole number
                // throws here rather than producing a warning.
                int year = Convert.ToInt32(pf.Value);

                if (year < 1990) UpdateErrorMessage(WarningType.Info, pf.Name, "Rok nie może być mniejszy niż 1990");
            }
            else
            {
                UpdateErrorMessage(WarningType.Info, pf.Name, "Podaj rok");
            }

            // pozycja 13
            pf = GetField("13");
            if (!string.IsNullOrEmpty(pf.Value.ToString()))
            {
                int year = Convert.ToInt32(pf.Value);

                if (year < 2002) UpdateErrorMessage(WarningType.Info, pf.Name, "Rok nie może być mniejszy niż 2002");
            }
            else
            {
                UpdateErrorMessage(WarningType.Info, pf.Name, "Podaj rok");
            }

            // pozycja 14
            pf = GetField("14");
            if (!string.IsNullOrEmpty(pf.Value.ToString()))
            {
                int year = Convert.ToInt32(pf.Value);

                // Both bounds are inclusive: 2002 and 2006 pass, while 2001 or 2007 produce the
                // Info message.
                if (year < 2002 || year > 2006) UpdateErrorMessage(WarningType.Info, pf.Name, "Rok musi się zawierać w przedziale 2002-2006");
            }
            else
            {
                UpdateErrorMessage(WarningType.Info, pf.Name, "Podaj rok");
            }
        }
    }
}
