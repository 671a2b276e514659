/*
 * Writes and checks a per-machine marker file under the local application data folder. CreateFile
 * stores Register.CPUID and the system disk id, concatenated and encoded. ExistsValidFile succeeds
 * only when the file's trimmed text equals that value recomputed now, so a file copied from
 * another machine does not match.
 */
using System;
using System.IO;

namespace RegisterManager.Utils
{
    /// <summary>
    /// A file that keeps the registration of this machine where the registry loses it
    /// </summary>
    public class BackupRegisterFile
    {
        private static string FILEKEY = "bRf72Kq0s";

        public static string RegPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EyeRIS", "reg.dat"); }
        }

        private static string MachineValue
        {
            get { return CEncryption.Encode(Register.CPUID + InformationHelper.GetSystemHDDID(), FILEKEY); }
        }

        public static void CreateFile()
        {
            // CreateDirectory does nothing when the folder exists, and WriteAllText replaces any
            // earlier content, so CreateFile can be repeated.
            Directory.CreateDirectory(Path.GetDirectoryName(RegPath));
            File.WriteAllText(RegPath, MachineValue);
        }

        public static bool ExistsValidFile()
        {
            return File.Exists(RegPath) && File.ReadAllText(RegPath).Trim() == MachineValue;
        }
    }
}
