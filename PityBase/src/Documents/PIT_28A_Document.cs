using Pit.Types;
using System.Drawing;

namespace Pity.Base.Documents
{
    /// <summary>
    /// Attachment PIT/28A to PIT-28: the revenue of one activity at each rate. PIT-28 reads 8 to
    /// 16 into its 20 to 25, 34, 35 and 37 and sums 17 to 24 into its 48 to 55.
    /// </summary>
    public class PIT_28A_Document : Document
    {
        public PIT_28A_Document(Documents docs, bool bPodatnik)
            : base(docs, bPodatnik)
        {
            m_pdfName = @"Pdf\pit-28a.pdf";
            m_docType = DocType.PIT28A;
        }

        /// <summary>
        /// The amounts reach the PIT-28, which is computed again.
        /// </summary>
        public override void Validate(PageField pf, bool validate_main = true)
        {
            if (m_masterDocument != null)
            {
                m_masterDocument.UpdateFromChilds();
                m_masterDocument.Validate();
            }
            base.Validate(pf);
        }

        /// <summary>
        /// Tworzenie PIT/28A: 6 and 7 text, 8 to 16 in the left column and 17 to 24 in the right.
        /// </summary>
        public override void DocumentNew()
        {
            Page page = new Page(this, 0);
            page.AddTextField("6", new Rectangle(106, 300, 990, 26));
            page.AddTextField("7", new Rectangle(106, 360, 990, 26));
            for (int i = 8; i <= 24; i++)
            {
                int row = i <= 16 ? i - 8 : i - 17;
                page.AddCurrencyField(i.ToString(), new Rectangle(i <= 16 ? 300 : 800, 460 + row * 47, 250, 26));
            }
            m_pages.Add(page);
        }
    }
}
