/*
 * Entry point: enables visual styles, creates an UpdateManager with the product version, then runs
 * MainForm until it closes.
 */
using System;
using System.Windows.Forms;
using EyeRIS.Settings;
using EyeRIS.Toolbar;

namespace EyeRIS
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            new UpdateManager(Application.ProductVersion);
            Application.Run(new MainForm());
        }
    }
}
