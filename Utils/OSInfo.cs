using System;

namespace Utils
{
    /// <summary>
    /// Information about the operating system
    /// </summary>
    public class OSInfo
    {
        private static readonly OSInfo _Instance = new OSInfo();

        private OSInfo()
        {
        }

        public static OSInfo Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// True on Windows 7 (NT 6.1) or newer, which bring the touch input of the hybrid mode
        /// </summary>
        public bool IsWin7
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Version 6.1 is Windows 7; later NT versions compare greater and pass too.
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
            }
        }
    }
}
