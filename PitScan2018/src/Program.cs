/*
 * Starts the desktop application by registering and applying a custom DevExpress skin, switching
 * the UI thread to Polish culture with year-month-day short dates, loading settings and running
 * the main form's message loop. An exception that escapes this sequence is shown in an error
 * dialog instead of ending the process unhandled.
 */
using System;
using System.Windows.Forms;
using Pity.SzybkoPit;
using Pity.Base;
using DevExpress.UserSkins;
using DevExpress.Skins;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace PitScan2018
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            DevExpress.Skins.SkinManager.EnableFormSkins();
            Assembly skins = typeof(DevExpress.UserSkins.PitScanSkin).Assembly;
            // The skin assembly must be registered before the skin can be selected by name.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(skins);

            try
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("PitScanSkin");

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("pl-PL");
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                // Both cultures get the same zero-padded year-month-day short date pattern.
                Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(true);

                OppSettings.Load();

                MainForm mainForm = new MainForm();

                Application.Run(mainForm);

                // Runs only after the main form has closed and the message loop has returned.
                mainForm.StartUpdate();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Błąd plikacji", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
