/*
 * Loads the OPP settings and checks their content, then shows the main window, closes it as soon
 * as it appears, and expects the updater to write its log. The assembly attribute makes xUnit run
 * every test serially, because the tests share static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Pity.Base;
using Pity.SzybkoPit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void OppSettingsLoadReadsTheShippedFile()
        {
            OppSettings.Load();

            Assert.False(string.IsNullOrEmpty(OppSettings.OppData.Manufacturer));
            Assert.NotEmpty(OppSettings.OppData.Target.CelSzczegolowy);
            Assert.All(OppSettings.GetProOpp().Items, o => Assert.Matches("^[0-9]{10}$", o.KRS));
        }

        [Fact]
        public void MainWindowOpensAndClosingStartsTheUpdater()
        {
            string log = Path.Combine(Path.GetTempPath(), "PitUpdate.log");
            // Deleting the log first means the later check can only pass on a log written by this
            // run.
            File.Delete(log);
            OppSettings.Load();
            var form = new MainForm();
            form.Shown += (s, e) => form.BeginInvoke(new Action(form.Close));
            Application.Run(form);

            Assert.Contains("2018", form.Text);
            Assert.True(form.StartUpdate());
            // Waits up to 100 × 100 ms.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(log));
        }
    }
}
