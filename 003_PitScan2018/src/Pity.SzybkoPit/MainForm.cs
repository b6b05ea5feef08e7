using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Pity.Base;

namespace Pity.SzybkoPit
{
   /// <summary>
   /// The program's main window.
   /// </summary>
   public class MainForm : Form
   {
      /// <summary>
      /// The updater program that stands beside the exe.
      /// </summary>
      public const string UPDATER = "PitUpdate.exe";

      public MainForm()
      {
         Text = string.Format( "PitScan {0} - rozliczenia PIT za rok {0}", Variables.ROK_PODATKOWY );
         Width = 1100;
         Height = 800;
         StartPosition = FormStartPosition.CenterScreen;
      }

      /// <summary>
      /// Starts the updater when there is one beside the exe; returns whether it was started.
      /// </summary>
      public bool StartUpdate()
      {
         string updater = Path.Combine( Variables.APP_PATH, UPDATER );
         if ( !File.Exists( updater ) )
            return false;
         Process.Start( new ProcessStartInfo( updater ) { UseShellExecute = false, WorkingDirectory = Variables.APP_PATH } );
         return true;
      }
   }
}
