// Stand-in for CNX.VideoDev, the camera library of EyeRIS (a device library that no package
// registry serves). It offers only the members that EyeRIS calls. There is one camera: its name
// contains "Vimicro", and its Path is the "pen file" named by the environment variable
// EYERIS_CAMERA. The camera is plugged in while that file exists; the stand-in capture library
// (stubs/libcapture) draws a bright spot for each "x y" line of that file in every frame.
// The camera's properties are kept per device and clamped to a range.
using System;
using System.Collections.Generic;
using System.IO;

namespace CNX.VideoDev
{
    public enum ValueType
    {
        Absolute
    }

    public static class Enums
    {
        public enum PropertyValue
        {
            ExposureMode,
            Exposure,
            Brightness,
            Backlight,
            Contrast,
            Highlight,
            Gamma
        }

        public enum PropertyType
        {
            Current,
            MIN,
            MAX
        }
    }

    public class DeviceExplorer
    {
        public const string CameraName = "Vimicro USB Camera (stand-in)";

        public VideoDevice[] EnumerateAllDevices()
        {
            string path = Environment.GetEnvironmentVariable("EYERIS_CAMERA");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new VideoDevice[0];
            }
            return new VideoDevice[] { new VideoDevice(CameraName, path) };
        }

        public VideoDevice GetByNameContains(string name)
        {
            foreach (VideoDevice dev in EnumerateAllDevices())
            {
                if (dev.Name.Contains(name))
                {
                    return dev;
                }
            }
            return null;
        }
    }

    public class VideoDevice
    {
        public const int MinValue = -1000;
        public const int MaxValue = 1000;

        private static readonly Dictionary<string, Dictionary<Enums.PropertyValue, int>> Properties =
            new Dictionary<string, Dictionary<Enums.PropertyValue, int>>();

        public VideoDevice(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        /// <summary>The DirectShow device on Windows; this stand-in has none.</summary>
        public object GetNativeDevice()
        {
            return null;
        }

        public int GetPropertyValue(Enums.PropertyValue property, Enums.PropertyType type)
        {
            return GetPropertyValue(property, type, ValueType.Absolute);
        }

        public int GetPropertyValue(Enums.PropertyValue property, Enums.PropertyType type, ValueType valueType)
        {
            if (type == Enums.PropertyType.MIN)
            {
                return MinValue;
            }
            if (type == Enums.PropertyType.MAX)
            {
                return MaxValue;
            }
            lock (Properties)
            {
                int value;
                return Values.TryGetValue(property, out value) ? value : 0;
            }
        }

        public void SetPropertyValue(Enums.PropertyValue property, int value)
        {
            SetPropertyValue(property, value, ValueType.Absolute);
        }

        public void SetPropertyValue(Enums.PropertyValue property, int value, ValueType valueType)
        {
            lock (Properties)
            {
                Values[property] = Math.Max(MinValue, Math.Min(MaxValue, value));
            }
        }

        private Dictionary<Enums.PropertyValue, int> Values
        {
            get
            {
                Dictionary<Enums.PropertyValue, int> values;
                if (!Properties.TryGetValue(Path, out values))
                {
                    values = new Dictionary<Enums.PropertyValue, int>();
                    Properties[Path] = values;
                }
                return values;
            }
        }
    }
}
