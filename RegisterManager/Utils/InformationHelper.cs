/*
 * Reads hardware and installation identifiers that other code combines into a machine fingerprint.
 * On Windows the processor and system-volume values come from WMI through Query; elsewhere they
 * come from /proc/cpuinfo and /etc/machine-id. The WMI and MAC lookups return an empty string
 * rather than null when nothing is found.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using VisualTouch.Helper;

namespace RegisterManager.Utils
{
    /// <summary>
    /// Identifies this machine (processor, system disk, network card)
    /// </summary>
    public class InformationHelper
    {
        /// <summary>
        /// Off Windows, TakeWhile stops at the first blank line of /proc/cpuinfo, which ends the
        /// first processor's block; the values of the matching lines are joined with spaces, and
        /// the "model" prefix also matches "model name".
        /// </summary>
        public static string GetFirstCPUID()
        {
            if (OSHelper.GetCurrentOS() == OS.Windows)
                return Query("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");

            // vendor, family, model and stepping of the first processor
            return string.Join(" ", File.ReadAllLines("/proc/cpuinfo")
                .TakeWhile(l => l.Trim().Length > 0)
                .Where(l => l.StartsWith("vendor_id") || l.StartsWith("cpu family") || l.StartsWith("model") || l.StartsWith("stepping"))
                .Select(l => l.Substring(l.IndexOf(':') + 1).Trim()));
        }

        public static string GetSystemHDDID()
        {
            // A WMI DeviceID is a drive letter and colon, so the system directory's root, such as
            // "C:\", is trimmed to "C:" before it goes into the query.
            if (OSHelper.GetCurrentOS() == OS.Windows)
                return Query("SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE DeviceID='" + Path.GetPathRoot(Environment.SystemDirectory).TrimEnd('\\') + "'", "VolumeSerialNumber");

            // the id of the system's installation
            return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
        }

        public static string GetFirstMAC()
        {
            // Takes the first non-loopback interface with a non-empty hardware address, in the
            // order the platform lists them; ToString gives the bytes as hex without separators.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }

        private static string Query(string query, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                // Returns the first object whose property is non-null; if there is none, control
                // falls through to the empty string.
                foreach (ManagementObject o in searcher.Get())
                {
                    object value = o[property];
                    if (value != null)
                        return value.ToString().Trim();
                }
            }
            return string.Empty;
        }
    }
}
