/*
 * Classifies the running platform by the name of Environment.OSVersion.Platform. A name containing
 * Win gives OS.Windows, one containing Unix gives OS.Linux, and anything else gives OS.Unknown.
 */
using System;
using System.Linq;

namespace VisualTouch.Helper
{
    public class OSHelper
    {
        public OSHelper()
        {
            //nothing to implement
        }

        public static OS GetCurrentOS()
        {
            OperatingSystem Os = Environment.OSVersion;
            if (Os.Platform.ToString().Contains("Win"))
            {
                return OS.Windows;
            }
            if (Os.Platform.ToString().Contains("Unix"))
            {
                return OS.Linux;
            }
            return OS.Unknown;
        }
    }
}
