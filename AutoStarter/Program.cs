/*
 * Starts EyeRIS.exe from the folder recorded in the auto-start registry value, does nothing when
 * no value exists, and ignores any launch failure.
 */
namespace AutoStarter
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.IO;

    #endregion

    internal class Program
    {
        #region Methods

        private static void Main(string[] args)
        {
            var p = new ProcessStartInfo();
            var manager = new AutoStartManager();
            string path = manager.GetAutoStartPath();
            if (path != null)
            {
                var dirs = path.Split('\\');
                // Drops the last segment, e.g. C:\App\AutoStarter.exe becomes C:\App, so the
                // relative file name below is found in that folder.
                string dir = string.Join(@"\", dirs, 0, dirs.Length - 1);
                Directory.SetCurrentDirectory(dir);
                p.FileName = "EyeRIS.exe";
                try
                {
                    Process.Start(p);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
