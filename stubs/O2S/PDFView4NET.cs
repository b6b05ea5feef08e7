// Stand-in for the O2S PDF viewer (O2S.Components.PDFView4NET), a PDF renderer: it does not render
// the document; a page view draws a blank white page, so the program's own drawing over the page
// (its fields) is all that shows. Only the members the program calls.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace O2S.Components.PDFView4NET
{
    public enum PDFZoomMode
    {
        FitWidth,
    }

    public enum UserInteractiveWorkMode
    {
        Paning,
    }

    /// <summary>A PDF file opened for viewing; Load only checks that the file is there.</summary>
    public class PDFDocument
    {
        public string FilePath { get; private set; }

        public void Load(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Brak pliku PDF", path);
            FilePath = path;
        }
    }

    /// <summary>A scrollable view of one page of a PDF document.</summary>
    public class PDFPageView : Panel
    {
        public PDFDocument Document { get; set; }

        public PDFZoomMode ZoomMode { get; set; }

        public UserInteractiveWorkMode WorkMode { get; set; }

        public SmoothingMode SmoothingMode { get; set; }

        public int PageNumber { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            base.OnPaint(e);
        }
    }
}
