using System;
using System.IO;
using System.Linq;
using System.Reflection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs xunit's console runner in this process (no app domain), so that the forms under test
    /// find EyeRIS' icon in the entry assembly, as they do in EyeRIS.exe.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// the forms under test are created on this thread, and Windows Forms expects a
        /// single-threaded apartment
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly runner = Assembly.LoadFrom(Path.Combine(dir, "xunit.console.exe"));
            string[] runnerArgs = new[] { typeof(Program).Assembly.Location, "-noappdomain" }.Concat(args).ToArray();
            int result = (int)runner.EntryPoint.Invoke(null, new object[] { runnerArgs });
            // the tracking engines' threads would keep the process alive
            Environment.Exit(result);
            // never reached, since Environment.Exit ends the process, but Main must still return
            // an int
            return result;
        }
    }
}
