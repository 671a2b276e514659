/*
 * Registers the program to start at user logon by writing a value named by AppName under the
 * current user's Run registry key, and can read or remove that value. IsAutoStart and SetAutoStart
 * act only when OSHelper reports Windows, while GetAutoStartPath reads the key on any OS. Each
 * method opens the key anew, and write or delete failures are shown as localized warnings through
 * LangSource.
 */
namespace AutoStarter
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using VisualTouch.Helper;

    #endregion

    public class AutoStartManager
    {
        #region Fields and Constants

        private readonly string AppName = "EyeRIS";

        private readonly string RunRegDir = @"Software\Microsoft\Windows\CurrentVersion\Run";

        #endregion

        #region Constructors and Destructors

        public AutoStartManager()
        {
        }

        #endregion

        #region Public Methods and Operators

        public bool IsAutoStart()
        {
            if (OSHelper.GetCurrentOS() == OS.Windows)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(this.RunRegDir, true);
                // Only the presence of the value counts; the stored path is not compared with this
                // install.
                if (key.GetValue(this.AppName) == null)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        public string GetAutoStartPath()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(this.RunRegDir, true);
            // A missing key and a missing value both give null, which Program treats as no entry.
            object value = key == null ? null : key.GetValue(this.AppName);
            return value == null ? null : value.ToString();
        }

        public void SetAutoStart(bool isAutoStart)
        {
            if (OSHelper.GetCurrentOS() == OS.Windows)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(this.RunRegDir, true);

                if (isAutoStart)
                {
                    try
                    {
                        // Stores the full path of AutoStarter.exe in the startup folder, so logon
                        // runs this launcher rather than the main program.
                        key.SetValue(this.AppName, Application.StartupPath + "\\AutoStarter.exe");
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(
                            LangSource.Get("AutoStartConfigError"),
                            LangSource.Get("Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    try
                    {
                        // Passing false makes an already absent value a no-op rather than an
                        // error.
                        key.DeleteValue(this.AppName, false);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(
                            LangSource.Get("AutoStartRemoveError"),
                            LangSource.Get("Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
            }
        }

        #endregion
    }
}
