using System;
using System.Windows.Forms;

namespace Ardio
{
    static class Program
    {
        /// <summary>
        /// Runs the main window, then saves the prefs that it has set.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new frmArdio());
            Settings.SaveSettings();
        }
    }
}
