/*
 * Sends filled PIT-37 sets through EdeklaracjeSender and EdekGate and checks what the database
 * keeps. The static constructor points DBConnector at a new database file in the temp folder, and
 * each test instance routes CommonDialogs.Show into messages, so the tests assert dialog texts
 * instead of showing them. Saved reads a set back from the database by its Id, so the asserts see
 * what was stored rather than the object in memory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using eDeklaracje.Form;
using Pity.Base;
using Pity.Base.Dialogs;
using Pity.Base.Documents;
using PitDB;
using PitDB.Model;
using Xunit;
using static Tests.Forms;

namespace Tests
{
    public class SendTests
    {
        /// <summary>
        /// Texts the code under test would have shown in a dialog; xUnit makes a new instance for
        /// each test, so the list starts empty in every test.
        /// </summary>
        readonly List<string> messages = new List<string>();

        static SendTests()
        {
            // A Guid file name gives the test run its own database file.
            DBConnector.PlikBazy = Path.Combine(Path.GetTempPath(), "PitScanTests", Guid.NewGuid() + ".db");
        }

        public SendTests()
        {
            CommonDialogs.Show = (text, caption, icon) => messages.Add(text);
        }

        static Zestawy Saved(Zestawy z)
        {
            // Reloads the stored row by Id; Single throws if the set was never saved.
            return DBConnector.Zestawy().Single(s => s.Id == z.Id);
        }

        [Fact]
        public void UnsignedSendToTheTestGatewayKeepsTheSetWithItsUpo()
        {
            Documents set = XmlTests.FilledPit37();
            set.Zestaw.Nazwa = "PIT-37 Kowalski";
            // The sender is built with true, the amount goes in as Kwotazestawu, and false sends
            // the set unsigned.
            Assert.True(new EdeklaracjeSender(true).SendDocument(set, 54321.10M, false));

            Zestawy z = Saved(set.Zestaw);
            Assert.Equal("PIT-37 Kowalski", z.Nazwa);
            // The reference number is 32 lowercase hex digits; status 1, code 200, the UPO flag
            // and today's date mark a confirmed set.
            Assert.Matches("^[0-9a-f]{32}$", z.Refid);
            Assert.Equal(1, z.Status);
            Assert.True(z.Czypobranoupo);
            Assert.Equal("200", z.Resultcode);
            Assert.Equal(DateTime.Today.ToShortDateString(), z.Upodate);
            Assert.Equal(54321.10M, z.Kwotazestawu);
            Assert.Contains("<DaneAutoryzujace", z.Edek);
            // The UPO holds one element whose fields echo the reference number, office code, PESEL
            // and schema name of the form sent.
            XElement potwierdzenie = XElement.Parse(z.Upo).Elements().Single();
            Assert.Equal(z.Refid, XmlTests.Value(potwierdzenie, "NumerReferencyjny"));
            Assert.Equal("1434", XmlTests.Value(potwierdzenie, "KodUrzedu"));
            Assert.Equal("44051401359", XmlTests.Value(potwierdzenie, "PESEL1"));
            Assert.Equal("PIT-37(25)_v1-0E.xsd", XmlTests.Value(potwierdzenie, "NazwaStrukturyLogicznej"));
        }

        [Fact]
        public void SignedSendGoesWithoutAuthorisationData()
        {
            Documents set = XmlTests.FilledPit37();
            set.Zestaw.Nazwa = "PIT-37 podpisany";
            Assert.True(new EdeklaracjeSender(false).SendDocument(set, 0M, true));

            Zestawy z = Saved(set.Zestaw);
            Assert.Equal(1, z.Status);
            // A signed send must carry the XML signature and no authorisation data.
            Assert.Contains("<Signature", z.Edek);
            Assert.DoesNotContain("DaneAutoryzujace", z.Edek);
        }

        [Fact]
        public void SetWhoseUpoCameIsNotSentAgain()
        {
            Documents set = XmlTests.FilledPit37();
            set.Zestaw.Nazwa = "PIT-37 dwa razy";
            Assert.True(new EdeklaracjeSender(true).SendDocument(set, 1000M, false));
            string refId = set.Zestaw.Refid;

            // A second send of the set whose UPO came is refused with a message, and the stored
            // reference number stays as it was.
            Assert.False(new EdeklaracjeSender(true).SendDocument(set, 1000M, false));
            Assert.Contains("Nie można ponownie wysłać zestawu", messages);
            Assert.Equal(refId, Saved(set.Zestaw).Refid);
        }

        [Fact]
        public void RefusedDocumentLeavesTheSetUnconfirmed()
        {
            var zestaw = new Zestawy() { Nazwa = "zły" };
            var gate = new EdekGate(true);
            // An unclosed root element is refused: no reference number, no UPO, status 0 and a
            // result code starting with 4.
            gate.WyslijDokument(Encoding.UTF8.GetBytes("<Deklaracja>"), false, zestaw);
            gate.PobierzUPO(zestaw);

            Assert.Null(zestaw.Refid);
            Assert.False(zestaw.Czypobranoupo);
            Assert.Equal(0, zestaw.Status);
            Assert.StartsWith("4", zestaw.Resultcode);

            var main = new EdekGate(false);
            // The gateway built with false throws on a signed send.
            Assert.Throws<Exception>(() => main.WyslijDokument(Encoding.UTF8.GetBytes("<Deklaracja/>"), true, zestaw));
        }

        [Fact]
        public void UpoIsFetchedAgainForASavedSet()
        {
            Documents set = XmlTests.FilledPit37();
            set.Zestaw.Nazwa = "PIT-37 ponownie";
            Assert.True(new EdeklaracjeSender(true).SendDocument(set, 1000M, false));
            Zestawy z = Saved(set.Zestaw);
            // The UPO is wiped on the reloaded copy only; PobierzUPO must fetch it again and store
            // it, and the stored UPO must contain the reference number.
            z.Upo = null;
            z.Czypobranoupo = false;

            new EdeklaracjeSender(true).PobierzUPO(z);
            Assert.True(Saved(z).Czypobranoupo);
            Assert.Contains(z.Refid, Saved(z).Upo);
        }

        [Fact]
        public void UpoPreviewPrintsTheFieldsOfTheUpo()
        {
            Documents set = XmlTests.FilledPit37();
            set.Zestaw.Nazwa = "PIT-37 wydruk";
            Assert.True(new EdeklaracjeSender(true).SendDocument(set, 1000M, false));
            Bitmap page = null;
            int shown = 0;
            // Once the preview dialog shows, the answer counts dark pixels on the screen preview,
            // prints page one into an image with a PreviewPrintController and closes the dialog.
            WhenShown<MyPrintPreviewDialog>(d =>
            {
                using (var shot = new Bitmap(d.PrintPreviewControl.Width, d.PrintPreviewControl.Height))
                {
                    d.PrintPreviewControl.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    shown = Dark(shot, new Rectangle(Point.Empty, shot.Size));
                }
                var preview = new PreviewPrintController();
                d.Document.PrintController = preview;
                d.Document.Print();
                page = (Bitmap)preview.GetPreviewPageInfo()[0].Image;
                d.Close();
            });
            new PrintUpo(Saved(set.Zestaw)).PodgladUpo();

            Assert.True(shown > 0, "podgląd");
            // Dark pixels must appear where the reference number and office code are printed, and
            // none in the last box checked.
            Assert.True(Dark(page, new Rectangle(90, 294, 200, 12)) > 0, "numer referencyjny");
            Assert.True(Dark(page, new Rectangle(90, 480, 40, 12)) > 0, "kod urzędu");
            Assert.Equal(0, Dark(page, new Rectangle(425, 442, 200, 12)));

            // A set without a UPO gives a message instead of a preview.
            new PrintUpo(new Zestawy()).PodgladUpo();
            Assert.Contains("Nie ma UPO dla tej deklaracji", messages);
        }

        static int Dark(Bitmap page, Rectangle r)
        {
            // Counts pixels darker than half brightness inside r; r must lie within the page, or
            // GetPixel throws.
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        n++;
            return n;
        }
    }
}
