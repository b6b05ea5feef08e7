// Stand-in for the program updater, the outside program that MainForm.StartUpdate starts after
// the main window closes. It looks for no update: it only notes that it ran, in PitUpdate.log in
// the user's temp folder, and ends.
using System;
using System.IO;

namespace PitUpdate
{
    static class Program
    {
        static void Main()
        {
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "PitUpdate.log"),
                DateTime.Now.ToString("s") + " brak aktualizacji" + Environment.NewLine);
        }
    }
}
