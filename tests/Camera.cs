using System;
using System.IO;
using System.Linq;
using System.Threading;
using CNX.VideoDev;
using VisualTouch.Tracking;
using VisualTouch.Video;

namespace Tests
{
    /// <summary>
    /// The stand-in camera of the whole test run: its pen file, and the one engine that
    /// GenericTrackingEngine makes for it (as MainForm.StartEngine does).
    /// </summary>
    public static class Camera
    {
        /// <summary>
        /// The process id keeps two test runs from sharing one pen file.
        /// </summary>
        public static readonly string PenFile = Path.Combine(Path.GetTempPath(), "eyeris-tests-pen-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt");

        static Camera()
        {
            // Runs before any member is used, so the camera finds an empty pen file (no pen) and
            // the variable before the first device is enumerated.
            File.WriteAllText(PenFile, "");
            Environment.SetEnvironmentVariable("EYERIS_CAMERA", PenFile);
        }

        public static VideoDevice Device
        {
            // A fresh enumeration on each call; the first device is taken.
            get { return new DeviceExplorer().EnumerateAllDevices()[0]; }
        }

        /// <summary>The engine, with the threshold of the Medium level as EyeRIS loads it.</summary>
        public static AbstractTrackingEngine Engine
        {
            get
            {
                AbstractTrackingEngine engine = GenericTrackingEngine.GetEngine(Device);
                // The level value is a percentage; engine thresholds here are fractions such as
                // 0.8.
                engine.Threshold = InfraredSensitivity.GetValues(InfraredSensitivity.Level.Middle)[7] / 100f;
                return engine;
            }
        }

        /// <summary>Writes the pen file ("x y" per line) and waits for frames that show it.</summary>
        public static void Pen(params string[] points)
        {
            File.WriteAllText(PenFile, string.Join("\n", points));
            Thread.Sleep(300);
        }

        /// <summary>The blobs of the next frame.</summary>
        public static Blob[] NextBlobs(AbstractTrackingEngine engine)
        {
            Blob[] result = null;
            var got = new ManualResetEvent(false);
            TrackingHandler handler = (s, a) => { result = a.Blobs.getBlobs().ToArray(); got.Set(); };
            engine.NewBlobs += handler;
            // Returns null if no frame arrives within 5 s.
            got.WaitOne(5000);
            engine.NewBlobs -= handler;
            return result;
        }
    }
}
