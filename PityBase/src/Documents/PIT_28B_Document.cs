using Pit.Types;
using System.Drawing;

namespace Pity.Base.Documents
{
    /// <summary>
    /// Attachment PIT/28B to PIT-28, one for each partnership: amounts 6 to 76, of which 36 to 64
    /// are a second block. PIT-28 reads 65 to 70 into its 27 to 32 and adds 71 to 76 onto its
    /// 49 to 52, 54 and 55; like PIT/28A, it computes the PIT-28 again.
    /// </summary>
    public class PIT_28B_Document : PIT_28A_Document
    {
        public PIT_28B_Document(Documents docs, bool bPodatnik)
            : base(docs, bPodatnik)
        {
            m_pdfName = @"Pdf\pit-28b.pdf";
            m_docType = DocType.PIT28B;
        }

        /// <summary>
        /// Tworzenie PIT/28B: three columns of 24 positions from 6.
        /// </summary>
        public override void DocumentNew()
        {
            Page page = new Page(this, 0);
            for (int i = 6; i <= 76; i++)
            {
                page.AddCurrencyField(i.ToString(), new Rectangle(100 + (i - 6) / 24 * 340, 200 + (i - 6) % 24 * 47, 300, 26));
            }
            m_pages.Add(page);
        }
    }
}
