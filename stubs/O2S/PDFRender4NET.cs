// Stand-in for the O2S PDF renderer (O2S.Components.PDFRender4NET), a renderer: it does not
// render the PDF; a page image is a blank white A4 page at the asked resolution.
using System.Drawing;
using System.IO;

namespace O2S.Components.PDFRender4NET
{
    public class PDFFile
    {
        public string SerialNumber { get; set; }

        /// <summary>Opens the file; it must exist.</summary>
        public static PDFFile Open(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Brak pliku PDF", path);
            return new PDFFile();
        }

        /// <summary>A blank white A4 page (8.27 x 11.69 inches) at dpi dots an inch.</summary>
        public Image GetPageImage(int pageIndex, float dpi)
        {
            Bitmap page = new Bitmap((int)(8.27f * dpi), (int)(11.69f * dpi));
            page.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(page))
                g.Clear(Color.White);
            return page;
        }
    }
}
