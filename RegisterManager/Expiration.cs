using System;
using System.Globalization;
using Microsoft.Win32;
using RegisterManager.Utils;

namespace RegisterManager
{
    /// <summary>
    /// The trial period: started by a demo key, it ends after TrialDays days
    /// </summary>
    public class Expiration
    {
        public const int TrialDays = 30;
        private const string START = "TS";
        private const string LAST = "TL";
        private const string DATEKEY = "Fk3dw9Sa1";
        internal static string RegDir = @"Software\ER\Prefs\Reg\tr";

        /// <summary>
        /// True when a trial period has been started on this machine
        /// </summary>
        public static bool IsExpiring()
        {
            return ReadDate(START) != null;
        }

        public static bool CheckDate(ref double days)
        {
            return CheckDate(ref days, true);
        }

        /// <summary>
        /// Gives the days left of the trial; false when it has ended, has not been started or the
        /// clock was set back before the last check. With update, the check is remembered.
        /// </summary>
        public static bool CheckDate(ref double days, bool update)
        {
            DateTime? start = ReadDate(START);
            DateTime? last = ReadDate(LAST);
            DateTime now = DateTime.Now;
            if (start == null)
            {
                days = -1;
                return false;
            }

            // Whole days left, rounded down: started 10.5 days ago gives floor(30 - 10.5) = 19.
            days = Math.Floor(TrialDays - (now - start.Value).TotalDays);
            // A clock earlier than the last remembered check ends the trial.
            if (last != null && now < last.Value)
            {
                days = 0;
            }
            // Only a running trial moves LAST forward, so an ended trial keeps its last date.
            if (update && days > 0)
            {
                WriteDate(LAST, now);
            }
            return days > 0;
        }

        /// <summary>
        /// Starts the trial period today
        /// </summary>
        public static void Start()
        {
            WriteDate(START, DateTime.Now);
            // LAST is set together with START so the clock check has a date from the first day.
            WriteDate(LAST, DateTime.Now);
        }

        private static DateTime? ReadDate(string name)
        {
            // CreateSubKey opens the key or creates it, so it is never missing here.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegDir))
            {
                string value = (string)key.GetValue(name, null);
                if (string.IsNullOrEmpty(value))
                    return null;
                // Dates are stored in round-trip "o" format and encoded; a value that does not
                // decode to that format throws.
                return DateTime.ParseExact(CEncryption.Decode(value, DATEKEY), "o", CultureInfo.InvariantCulture);
            }
        }

        private static void WriteDate(string name, DateTime date)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegDir))
            {
                key.SetValue(name, CEncryption.Encode(date.ToString("o", CultureInfo.InvariantCulture), DATEKEY));
            }
        }
    }
}
