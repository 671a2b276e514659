/*
 * Covers utility jobs around the tracking engine: XML round-trips of settings and video formats,
 * and the ambient-light check in DisturbanceChecker. It also covers the LiveFeedPositioning form,
 * which turns a dragged rectangle into an exclusion mask, and BlobSizeFilter, which learns pen
 * spot sizes. Spots come from the shared Camera pen file and dialogs are answered through Dialogs.
 * Each test therefore empties the pen file and resets the engine's mask or size limits when it
 * ends. The disturbance test gets a camera-to-screen transform from CalibrationTests.Calibrate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CNX.VideoDev;
using Utils.Calibration;
using Utils.Settings;
using VisualTouch.Tracking;
using VisualTouch.Tracking.SaveFile;
using VisualTouch.Video;
using Xunit;

namespace Tests
{
    public class UtilsJobsTests
    {
        [Fact]
        public void SettingsFilesComeBackAsTheyWereWritten()
        {
            string file = Path.GetTempFileName();
            // Each field gets a value other than its default, which shows that the reader fills it
            // from the file.
            var settings = new TrackingEngineSettings { Threshold = 0.42f, MinBlobSize = 7, Exposure = 3 };
            ObjectXMLWriter.write(settings, file, typeof(TrackingEngineSettings));
            var read = (TrackingEngineSettings)ObjectXMLReader.read(file, typeof(TrackingEngineSettings));
            Assert.Equal(0.42f, read.Threshold);
            Assert.Equal(7, read.MinBlobSize);
            Assert.Equal(3, read.Exposure);

            ObjectXMLWriter.write(new Format(640, 480, 30, 16), file, typeof(Format));
            // Format is compared with its own Equals, so all four constructor values have to
            // survive the round-trip.
            Assert.True(new Format(640, 480, 30, 16).Equals((Format)ObjectXMLReader.read(file, typeof(Format))));
            File.Delete(file);

            // The file has been deleted at this point, so reading it has to throw instead of
            // returning an object.
            Assert.ThrowsAny<Exception>(() => ObjectXMLReader.read(file, typeof(Format)));
        }

        [Fact]
        public void AmbientLightCheckPassesInTheDarkAndWarnsOfASpot()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            VideoDevice dev = Camera.Device;
            Camera.Pen();
            // With no spot in the frame the check passes and no dialog is answered.
            Assert.True(new DisturbanceChecker(engine, dev, true, InfraredSensitivity.Level.Middle).run());

            Camera.Pen("320 240");
            using (var dialogs = new Dialogs("Ignore"))
            {
                var checker = new DisturbanceChecker(engine, dev, true, InfraredSensitivity.Level.Middle);
                InfraredSensitivity.Level level = InfraredSensitivity.Level.Middle;
                // Answered with Ignore, the check still passes. It records that the warning was
                // ignored and raises the level from Middle to High through the ref argument.
                Assert.True(checker.run(ref level));
                Assert.True(checker.Ignored);
                Assert.Equal(InfraredSensitivity.Level.High, level);
                Assert.StartsWith("Light disturbance: Ambient light disturbance detected!", Assert.Single(dialogs.Seen));
            }
            // After the check, the camera's current exposure is expected to be 8.
            Assert.Equal(8, dev.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, CNX.VideoDev.Enums.PropertyType.Current));

            // a retry keeps the calibration's transform: the spot now lies off the screen
            IList<PointF> screen, camera;
            MPBlobTransform transform = CalibrationTests.Calibrate(out screen, out camera);
            Camera.Pen("320 240");
            using (var dialogs = new Dialogs("Retry"))
            {
                // At the first dialog the spot moves to (5, 240); at any later one the frame is
                // emptied. Only one dialog is expected, so the retry after moving the spot already
                // passes.
                dialogs.Fill = f => Camera.Pen(dialogs.Seen.Count == 1 ? "5 240" : "");
                InfraredSensitivity.Level level = InfraredSensitivity.Level.Middle;
                Assert.True(new DisturbanceChecker(engine, dev, true, InfraredSensitivity.Level.Middle).run(ref level, transform));
                Assert.Single(dialogs.Seen);
            }
            Camera.Pen();

            // a camera that gives no frames fails the check
            var silent = new V4LTrackingEngine(new VideoDevice(DeviceExplorer.CameraName, Camera.PenFile + ".missing"));
            try
            {
                Assert.False(new DisturbanceChecker(silent, dev, false, InfraredSensitivity.Level.Middle).run());
            }
            finally
            {
                // This engine was created by the test, unlike the shared Camera.Engine, so the
                // test stops and disposes it itself.
                silent.Stop();
                silent.Dispose();
            }
        }

        /// <summary>
        /// Records whether the form painted and whether any invalidation came from another thread.
        /// It also replays a mouse drag given in frame coordinates.
        /// </summary>
        private class Positioning : LiveFeedPositioning
        {
            public bool Painted;
            /// <summary>
            /// The flag is only ever set, never cleared, so a single invalidation off the form's
            /// thread fails the test.
            /// </summary>
            public bool InvalidatedOffUIThread;

            public Positioning(AbstractTrackingEngine engine) : base(engine) { }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Painted = true;
            }

            protected override void OnInvalidated(InvalidateEventArgs e)
            {
                // Mono's Windows Forms is not thread-safe: the capture thread must not repaint the form
                InvalidatedOffUIThread |= InvokeRequired;
                base.OnInvalidated(e);
            }

            public void Drag(int x0, int y0, int x1, int y1)
            {
                Rectangle work = Screen.PrimaryScreen.WorkingArea;
                // The offsets place the 640 by 480 feed in the middle of the working area, 30
                // pixels higher, and at least 40 from the top. On a 1280 by 1024 area, ox = 640 -
                // 320 = 320 and oy = 512 - 270 = 242.
                int ox = work.Width / 2 - 320, oy = Math.Max(40, work.Height / 2 - 240 - 30);
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, ox + x0, oy + y0, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, ox + x1, oy + y1, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, ox + x1, oy + y1, 0));
            }
        }

        [Fact]
        public void LiveFeedPositioningExcludesWhatLiesOutsideTheDrawnRectangle()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            Camera.Pen("200 150");
            using (var positioning = new Positioning(engine))
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                Button okBtn = (Button)positioning.Controls.Find("okBtn", true)[0];
                bool okBtnPainted = false;
                okBtn.Paint += (s, e) => okBtnPainted = true;
                int ticks = 0;
                // driven from the form's own modal loop, as the program shows it
                timer.Tick += (s, e) =>
                {
                    // while frames keep coming, the panels must paint too
                    if (!(positioning.Painted && okBtnPainted) && ++ticks < 100)
                        return;
                    // The drag and click run only once. They wait until both the form and its OK
                    // button have painted, or until 100 ticks of 100 ms (about ten seconds) have
                    // passed.
                    timer.Stop();
                    positioning.Drag(100, 100, 300, 250);
                    // Clicking OK ends ShowDialog, so the assertions below run after the form has
                    // closed.
                    okBtn.PerformClick();
                };
                timer.Start();
                positioning.ShowDialog();
                Assert.True(okBtnPainted);
                Assert.False(positioning.HasCancelled);
                Assert.False(positioning.InvalidatedOffUIThread);

                // closed, it no longer takes the camera's frames
                var frames = (Delegate)typeof(AbstractTrackingEngine).GetField("UnfilteredData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
                // UnfilteredData is a private event field read through reflection. A null value
                // means it has no handlers; otherwise no handler may have the closed form as its
                // target.
                Assert.DoesNotContain(positioning, frames == null ? new object[0] : frames.GetInvocationList().Select(d => d.Target));
            }
            try
            {
                // The drag covered frame (100, 100) to (300, 250). Pixels (50, 50) and (400, 150)
                // lie outside it and are masked, while the spot at (200, 150) lies inside and
                // stays unmasked.
                Assert.Equal(1, engine.SubstractionPoints[50 * 640 + 50]);
                Assert.Equal(1, engine.SubstractionPoints[150 * 640 + 400]);
                Assert.Equal(0, engine.SubstractionPoints[150 * 640 + 200]);
            }
            finally
            {
                engine.SubstractionPoints = null;
                Camera.Pen();
            }
        }

        [Fact]
        public void BlobSizeFilterLearnsThePenAndReportsLargerSpots()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            Camera.Pen("100 100", "200 100", "300 100", "400 100", "500 100");
            var filter = new BlobSizeFilter(Camera.Device, engine, false);
            try
            {
                // Sampling goes on in the background, so the test checks every 100 ms, up to 50
                // times (about five seconds), until sampling stops.
                for (int i = 0; i < 50 && filter.IsRealTimeSampling; i++)
                    Thread.Sleep(100);
                Assert.False(filter.IsRealTimeSampling);
                // The learned limits have to bracket the size of the five equal spots, and the
                // upper limit has to be passed on to the engine as MaxBlobSize.
                Assert.InRange(filter.Min, 5, 20);
                Assert.InRange(filter.Max, 30, 60);
                Assert.Equal(filter.Max, engine.MaxBlobSize);

                var detected = new ManualResetEvent(false);
                filter.DisturbanceDetected += (s, a) => detected.Set();
                Camera.Pen("100 100");
                // A single ordinary spot may raise no disturbance within 1.5 seconds.
                Assert.False(detected.WaitOne(1500));
                // two spots side by side make one spot too large for a pen
                Camera.Pen("100 100", "104 100");
                Assert.True(detected.WaitOne(5000));
            }
            finally
            {
                // The filter changed the shared engine's size limits, so they are set back to 5
                // and 2000 for the other tests.
                engine.MinBlobSize = 5;
                engine.MaxBlobSize = 2000;
                Camera.Pen();
            }
        }
    }
}
