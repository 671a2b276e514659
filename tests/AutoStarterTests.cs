/*
 * Checks that AutoStarter starts EyeRIS.exe in the folder named by the current user's Run value,
 * and starts nothing when that value is missing. The test compiles a tiny EyeRIS.exe that writes
 * its working directory to a file named started. It then runs AutoStarter under mono without the
 * value and with it, and looks for that file each time.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class AutoStarterTests
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private static void RunAutoStarter()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(AutoStarterTests).Assembly.Location), "AutoStarter.exe");
            using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
            {
                // Waits at most 30 seconds and does not check the exit code.
                p.WaitForExit(30000);
            }
        }

        [Fact]
        public void AutoStarterStartsEyeRISInTheFolderOfItsRunValue()
        {
            // The process ID keeps the folder unique to this run.
            string folder = Path.Combine(Path.GetTempPath(), "eyeris-autostart-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            string marker = Path.Combine(folder, "started");
            // an EyeRIS.exe that notes the folder it was started in
            var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(folder, "EyeRIS.exe") };
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { System.IO.File.WriteAllText(\"started\", System.IO.Directory.GetCurrentDirectory()); } }");
            Assert.Empty(built.Errors);

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                // The false argument means a missing value raises no error, and any leftover value
                // is cleared.
                key.DeleteValue("EyeRIS", false);
                key.Flush();
            }
            RunAutoStarter();
            // Gives a wrongly started EyeRIS time to write its marker before its absence is
            // checked.
            Thread.Sleep(1000);
            Assert.False(File.Exists(marker));

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    // as AutoStartManager.SetAutoStart writes it
                    key.SetValue("EyeRIS", folder + "\\AutoStarter.exe");
                    key.Flush();
                }
                RunAutoStarter();
                // Polls for up to 10 seconds (100 times 100 ms). The extra 200 ms lets the write
                // finish before the file is read.
                for (int i = 0; i < 100 && !File.Exists(marker); i++)
                    Thread.Sleep(100);
                Thread.Sleep(200);
                // The marker holds the child's working directory, so equality shows it started in
                // this folder.
                Assert.Equal(folder, File.ReadAllText(marker));
            }
            finally
            {
                // Runs even when an assertion fails, so neither the Run value nor the folder is
                // left behind.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    key.DeleteValue("EyeRIS", false);
                }
                Directory.Delete(folder, true);
            }
        }
    }
}
