/*
 * Applies camera image settings from an array of seven or more entries, reads them back, and
 * supplies preset arrays for sensitivity levels. Slots line up across these methods: 0 exposure, 1
 * brightness, 2 backlight, 3 contrast, 5 highlight, 6 gamma; slot 4 is never sent to or read from
 * the device, and presets add an eighth slot 7 that neither device method uses.
 */
using System;
using VisualTouch.Helper;
using System.Windows.Forms;
using log4net;
using CNX.VideoDev;

namespace VisualTouch.Video
{
	public class InfraredSensitivity
	{
		public InfraredSensitivity()
		{
		}

		public static void SetValues(VideoDevice dev, int[] vals, bool autoexposure)
		{
			// Arrays shorter than seven are ignored silently, so nothing is written to the device.
			if (vals.Length>=7)
			{
                // Exposure mode codes differ per platform: auto is 3 on Linux and 1 on Windows,
                // manual is 1 and 0; on other systems expMode stays 0.
                int expMode = 0;
                OS os = OSHelper.GetCurrentOS();

                if (autoexposure)
                {
                    if (os == OS.Linux)
                        expMode = 3;
                    else if (os == OS.Windows)
                        expMode = 1;
                }
                else
                {
                    if (os == OS.Linux)
                        expMode = 1;
                    else if (os == OS.Windows)
                        expMode = 0;
                }

                dev.SetPropertyValue(Enums.PropertyValue.ExposureMode, expMode);
                // The manual exposure value is written only when auto exposure is off, after the
                // mode is set.
                if (!autoexposure)
                {
                    dev.SetPropertyValue(Enums.PropertyValue.Exposure, vals[0], CNX.VideoDev.ValueType.Absolute);
                }
				
                dev.SetPropertyValue(Enums.PropertyValue.Brightness, vals[1], CNX.VideoDev.ValueType.Absolute);
				dev.SetPropertyValue(Enums.PropertyValue.Backlight, vals[2], CNX.VideoDev.ValueType.Absolute);
				dev.SetPropertyValue(Enums.PropertyValue.Contrast, vals[3], CNX.VideoDev.ValueType.Absolute);
				dev.SetPropertyValue(Enums.PropertyValue.Highlight, vals[5], CNX.VideoDev.ValueType.Absolute);
				dev.SetPropertyValue(Enums.PropertyValue.Gamma, vals[6], CNX.VideoDev.ValueType.Absolute);
			}
		}
	
		public static int[] GetValues(VideoDevice dev)
		{
			// Slot 4 is left 0, matching SetValues, which never writes it.
			int[] vals = new int[7];
			vals[0] = dev.GetPropertyValue(Enums.PropertyValue.Exposure, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			vals[1] = dev.GetPropertyValue(Enums.PropertyValue.Brightness, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			vals[2] = dev.GetPropertyValue(Enums.PropertyValue.Backlight, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			vals[3] = dev.GetPropertyValue(Enums.PropertyValue.Contrast, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			vals[5] = dev.GetPropertyValue(Enums.PropertyValue.Highlight, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			vals[6] = dev.GetPropertyValue(Enums.PropertyValue.Gamma, Enums.PropertyType.Current, CNX.VideoDev.ValueType.Absolute);
			return vals;
		}

		public static void SetValues(VideoDevice dev, int[] vals)
		{
			// Defaults to manual exposure, so vals[0] is always applied.
			SetValues(dev, vals, false);
		}

		public static int[] GetValues(Level sens)
		{
			// Eight slots; Custom or any unlisted level matches no case and returns all zeros.
			int[] vals = new int[8];
			switch(sens)
			{
				case Level.Low:
					vals[0] = 2;
					vals[1] = 0;
					vals[2] = 0;
					vals[3] = 1000;
					vals[4] = 0;
					vals[5] = 0;
					vals[6] = 0;
					vals[7] = 99;
				break;

				case Level.Middle:
					vals[0] = 3;
					vals[1] = 0;
					vals[2] = 0;
					vals[3] = 1000;
					vals[4] = 0;
					vals[5] = 0;
					vals[6] = 0;
					vals[7] = 80;
				break;

				case Level.High:
					vals[0] = 8;
					vals[1] = 0;
					vals[2] = 0;
					vals[3] = 1000;
					vals[4] = 0;
					vals[5] = 0;
					vals[6] = 0;
					vals[7] = 80;
				break;

				case Level.HighBrightness:
					vals[0] = 100;
					vals[1] = 100;
					vals[2] = 100;
					vals[3] = 100;
					vals[4] = 0;
					vals[5] = 0;
					vals[6] = 0;
					vals[7] = 80;
					break;

                case Level.VeryHigh:
					vals[0] = -4;
					vals[1] = 0;
					vals[2] = 150;
					vals[3] = 100;
					vals[4] = -100;
					vals[5] = -100;
					vals[6] = -100;
					vals[7] = 20;
				break;
			}

			return vals;
		}

		/// <summary>
		/// Backed by int with explicit values starting at 1, so default(Level) 0 names no member
		/// and GetValues returns zeros for it.
		/// </summary>
		public enum Level : int {Low = 1, Middle = 2, High = 3, VeryHigh=4, Custom=5, HighBrightness=6};
	}
}
