/*
 * Prints or previews a set's official receipt (UPO) as a one-page form. GetPrintData parses the
 * receipt XML stored on the set into string fields. Document_PrintPage then draws those fields at
 * fixed positions over an image of a PDF template. Print and PodgladUpo both call GetPrintData
 * first and stop with a message if it throws. Only then do they wire the page handler and open a
 * print or preview dialog.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using O2S.Components.PDFRender4NET;
using Pity.Base;
using Pity.Base.Dialogs;
using Pity.Base.Controls;
using PitDB.Model;

namespace eDeklaracje.Form
{
    public class PrintUpo
    {
        PrintDocument document = null;
        private readonly Zestawy zestaw = null;
        /// <summary>
        /// These fields are filled by GetPrintData and drawn by Document_PrintPage; they stay empty
        /// strings until GetPrintData finds a Potwierdzenie node.
        /// </summary>
        readonly string NazwaPodmiotu = String.Empty;
        string NumerReferencyjny = String.Empty;
        string SkrotDokumentu = String.Empty;
        string SkrotZlozonejStruktury = String.Empty;
        string NazwaStrukturyLogicznej = String.Empty;
        string DataWplyniecia = String.Empty;
        string UrzadSkarbowy = String.Empty;
        string StempelCzasu = String.Empty;
        string Nip1 = String.Empty;
        string Nip2 = String.Empty;

        public PrintUpo(Zestawy zestaw)
        {
            this.zestaw = zestaw;
        }

        #region Drukowanie

        public void Print()
        {
            try
            {
                GetPrintData();
            }
            catch(Exception ex)
            {
                CommonDialogs.MessageBoxInfo(ex.Message);
                return;
            }
            WaitCursor.Show();
            document = new PrintDocument();
            document.PrintController = new PrintControllerWithStatus();
            document.DocumentName = "Potwierdzenie UPO";
            document.PrintPage += new PrintPageEventHandler(Document_PrintPage);
            PrintDialog pdialog = new PrintDialog();
            pdialog.Document = document;
            // The page is printed only when the user confirms the dialog; cancelling leaves the
            // built document unused.
            if (pdialog.ShowDialog() == DialogResult.OK)
                pdialog.Document.Print();
        }

        public void PodgladUpo()
        {
            try
            {
                GetPrintData();
            }
            catch (Exception ex)
            {
                CommonDialogs.MessageBoxInfo(ex.Message);
                return;
            }
            WaitCursor.Show();
            document = new PrintDocument();
            document.PrintController = new PrintControllerWithStatus();
            document.DocumentName = "Potwierdzenie UPO";
            document.PrintPage += new PrintPageEventHandler(Document_PrintPage);
            MyPrintPreviewDialog dlg = new MyPrintPreviewDialog();
            dlg.Text = "Podgląd UPO";
            dlg.Document = document;
            dlg.ShowDialog();
        }

        private void GetPrintData()
        {
            // With no set the method returns without error, so the fields stay empty and the page
            // shows only the template.
            if (zestaw == null)
                return;

            WaitCursor.Show();

            // A set without a UPO raises an exception that Print and PodgladUpo show as a message
            // before opening any dialog.
            if (String.IsNullOrEmpty(zestaw.Upo))
                throw new Exception("Nie ma UPO dla tej deklaracji");

            XmlDocument xml_doc = new XmlDocument();
            xml_doc.LoadXml(zestaw.Upo);
            XmlNodeList potwierdzenia = xml_doc.GetElementsByTagName("Potwierdzenie");
            // With several Potwierdzenie nodes, each one overwrites the fields and the last one
            // wins. A missing required child makes the indexer return null, so InnerText throws,
            // and the callers report that in the same way.
            foreach (XmlNode potw_node in potwierdzenia)
            {
                NumerReferencyjny = potw_node["NumerReferencyjny"].InnerText;
                SkrotDokumentu = potw_node["SkrotDokumentu"].InnerText;
                SkrotZlozonejStruktury = potw_node["SkrotZlozonejStruktury"].InnerText;
                NazwaStrukturyLogicznej = potw_node["NazwaStrukturyLogicznej"].InnerText;
                DataWplyniecia = potw_node["DataWplyniecia"].InnerText;
                UrzadSkarbowy = potw_node["KodUrzedu"].InnerText;
                StempelCzasu = potw_node["StempelCzasu"].InnerText;
                if (potw_node["NIP1"] != null)
                    Nip1 = "NIP   " + potw_node["NIP1"].InnerText;
                // PESEL is checked after NIP, so when both are present the PESEL line replaces the
                // NIP line, and likewise for the second person.
                if (potw_node["PESEL1"] != null)
                    Nip1 = "PESEL   " + potw_node["PESEL1"].InnerText;
                if (potw_node["NIP2"] != null)
                    Nip2 = "NIP   " + potw_node["NIP2"].InnerText;
                if (potw_node["PESEL2"] != null)
                    Nip2 = "PESEL   " + potw_node["PESEL2"].InnerText;
            }
        }

        #endregion Drukowanie

        #region Obsługa drukowania

        void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The template is opened and rendered again on every page event; HasMorePages is never
            // set, so the job is a single page.
            PDFFile file = PDFFile.Open(Path.Combine(Variables.APP_PATH, "pdf", "upo.pdf"));
            file.SerialNumber = "YOUR-PDFRENDER4NET-SERIAL";
            Image image = file.GetPageImage(0, 100f * 2);
            Font font_upo = new Font("Arial", 12, GraphicsUnit.Pixel);

            e.Graphics.DrawImage(image, new Point(0, 0));
            // Coordinates written as n/2 use integer division, so 180/2 is 90 and 1487/2 is 743,
            // dropping the half; the others are given directly.
            e.Graphics.DrawString(NumerReferencyjny, font_upo, Brushes.Black, new PointF(180 / 2, 588 / 2));
            e.Graphics.DrawString(DataWplyniecia, font_upo, Brushes.Black, new PointF(870 / 2, 588 / 2));
            e.Graphics.DrawString(SkrotDokumentu, font_upo, Brushes.Black, new PointF(180 / 2, 329));
            e.Graphics.DrawString(SkrotZlozonejStruktury, font_upo, Brushes.Black, new PointF(180 / 2, 367));
            e.Graphics.DrawString(NazwaStrukturyLogicznej, font_upo, Brushes.Black, new PointF(180 / 2, 810 / 2));            
            e.Graphics.DrawString(Nip1, font_upo, Brushes.Black, new PointF(180 / 2, 884 / 2));
            e.Graphics.DrawString(Nip2, font_upo, Brushes.Black, new PointF(850 / 2, 884 / 2));
            e.Graphics.DrawString(UrzadSkarbowy, font_upo, Brushes.Black, new PointF(180 / 2, 960 / 2));
            e.Graphics.DrawString(StempelCzasu, font_upo, Brushes.Black, new PointF(180 / 2, 516));
            // This stamp is the moment of printing, not a value taken from the receipt.
            e.Graphics.DrawString(DateTime.Now.ToString(), font_upo, Brushes.Black, new PointF(237, 1487 / 2));
            font_upo.Dispose();
            image.Dispose();
        }

        #endregion Obsługa drukowania
    }
}
