/*
 * Exercises the camera tracking engine on frames built from spots written as "x y" to a pen file,
 * in a 640 by 480 frame. Blobs are read with Camera.NextBlobs. The engine's SubstractionPoints
 * mask is indexed row by row as y * 640 + x, and it is set by the background filter, by a polygon
 * or by the TrackingMonitor form. All tests share one engine, so each restores the mask,
 * MinBlobSize and an empty pen file in finally. One test runs a separate program under mono to
 * check that disposing an engine lets that program end.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using VisualTouch.Tracking;
using VisualTouch.Video;
using Xunit;

namespace Tests
{
    public class TrackingTests
    {
        [Fact]
        public void PenSpotsInThePenFileBecomeBlobs()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            Assert.IsType<V4LTrackingEngine>(engine);

            Camera.Pen("200 150");
            Blob[] blobs = Camera.NextBlobs(engine);
            Assert.Single(blobs);
            // A spot written at (200, 150) has to come back centred within one pixel.
            Assert.InRange(blobs[0].FCenterX, 199, 201);
            Assert.InRange(blobs[0].FCenterY, 149, 151);

            Camera.Pen("200 150", "400 300");
            Assert.Equal(2, Camera.NextBlobs(engine).Length);

            // side by side, each spot keeps all its rows, the frame's last one too
            Camera.Pen("200 150", "300 150");
            blobs = Camera.NextBlobs(engine);
            Assert.Equal(2, blobs.Length);
            Assert.Equal(150, blobs[0].FCenterY, 3);
            Assert.Equal(150, blobs[1].FCenterY, 3);
            // Equal sizes show that the spot on the right lost no rows. A blob cut short at the
            // frame's end would also move its centre Y away from 150.
            Assert.Equal(blobs[0].getSize(), blobs[1].getSize());

            Camera.Pen();
            Assert.Empty(Camera.NextBlobs(engine));
        }

        [Fact]
        public void SampledSpotsAreSubtractedAndANewRunStartsAfresh()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            var filter = new BackgroundSubstractionFilter(engine);
            try
            {
                Camera.Pen("200 150");
                filter.StartSubstraction(0);
                // the mask is handed over with the raw data of a frame, after its blobs
                Camera.NextBlobs(engine);
                Camera.NextBlobs(engine);
                // Index 150 * 640 + 200 = 96200 is the pixel under the sampled spot. The pixel 300
                // * 640 + 400 = 192400 had no spot, so it stays unmasked.
                Assert.Equal(1, engine.SubstractionPoints[150 * 640 + 200]);
                Assert.Equal(0, engine.SubstractionPoints[300 * 640 + 400]);

                Camera.Pen("400 300");
                // A second run replaces the earlier mask instead of adding to it, which is why
                // (200, 150) goes back to 0 below.
                filter.StartSubstraction(0);
                Camera.NextBlobs(engine);
                Camera.NextBlobs(engine);
                Assert.Equal(1, engine.SubstractionPoints[300 * 640 + 400]);
                Assert.Equal(0, engine.SubstractionPoints[150 * 640 + 200]);
            }
            finally
            {
                engine.SubstractionPoints = null;
                Camera.Pen();
            }
        }

        [Fact]
        public void AnEngineDisposedWithoutStopLetsItsProgramEnd()
        {
            Camera.Pen();
            string dir = Path.GetDirectoryName(typeof(TrackingTests).Assembly.Location);
            // The process id in the name keeps concurrent test runs from overwriting each other's
            // executable.
            string exe = Path.Combine(dir, "dispose-" + Process.GetCurrentProcess().Id + ".exe");
            var options = new CompilerParameters(new[] { Path.Combine(dir, "VisualTouch.dll"), Path.Combine(dir, "CNX.VideoDev.dll") })
                { GenerateExecutable = true, OutputAssembly = exe };
            // The small program takes the first enumerated device, gets an engine for it and
            // disposes it without calling Stop. If the engine's threads kept running, the program
            // would not end.
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { VisualTouch.Tracking.GenericTrackingEngine.GetEngine(" +
                "new CNX.VideoDev.DeviceExplorer().EnumerateAllDevices()[0]).Dispose(); } }");
            Assert.Empty(built.Errors);
            try
            {
                using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
                {
                    // After 30 seconds the child is killed, so a hanging engine fails the test
                    // instead of blocking the run.
                    bool ended = p.WaitForExit(30000);
                    if (!ended)
                        p.Kill();
                    Assert.True(ended);
                    Assert.Equal(0, p.ExitCode);
                }
            }
            finally
            {
                File.Delete(exe);
            }
        }

        [Fact]
        public void SmallSpotsAndSubtractedPixelsAreIgnored()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            Camera.Pen("200 150");
            try
            {
                // At 100 the single spot is too small to count. The limit goes back to 5 so that
                // in the next step only the mask decides which spots are kept.
                engine.MinBlobSize = 100;
                Camera.Pen("200 150");
                Assert.Empty(Camera.NextBlobs(engine));
                engine.MinBlobSize = 5;

                // The inverted bitmap marks the pixels outside the square from 300 to 500 by 200
                // to 400. The spot at (200, 150) falls under the mask, so only the one at (400,
                // 300) is reported.
                engine.SubstractionPoints = BackgroundSubstractionFilter.ConvertPolygonToInvertedBitmap(
                    new[] { new PointF(300, 200), new PointF(500, 200), new PointF(500, 400), new PointF(300, 400) }, 640, 480);
                Camera.Pen("200 150", "400 300");
                Blob[] blobs = Camera.NextBlobs(engine);
                Assert.Single(blobs);
                Assert.InRange(blobs[0].FCenterX, 399, 401);
            }
            finally
            {
                engine.MinBlobSize = 5;
                engine.SubstractionPoints = null;
                Camera.Pen();
            }
        }

        /// <summary>
        /// Exposes the form's protected paint and mouse handlers, so a test can render the form
        /// into a bitmap and give it clicks and drags in view coordinates.
        /// </summary>
        private class Monitor : TrackingMonitor
        {
            public Monitor(AbstractTrackingEngine engine) : base(engine) { }

            public Bitmap Paint()
            {
                var bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                }
                return bmp;
            }

            public void Click(int x, int y)
            {
                // A click is a drag of zero length: press, move to the same point, release.
                Drag(x, y, x, y);
            }

            public void Drag(int x0, int y0, int x1, int y1)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            }

            public T Find<T>(string name) where T : Control
            {
                // Takes the first match anywhere below the form. A name with no match throws
                // instead of returning null.
                return (T)Controls.Find(name, true)[0];
            }
        }

        [Fact]
        public void TrackingMonitorPaintsThePenAndSetsTheExclusionMask()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            using (var monitor = new Monitor(engine))
            {
                monitor.Show();
                Camera.Pen("200 150");
                Camera.NextBlobs(engine);
                Camera.NextBlobs(engine);
                // The frame is drawn at half scale from the offset 12, so frame point (200, 150)
                // becomes view point (12 + 100, 12 + 75).
                Bitmap view = monitor.Paint();
                // the spot, scaled into the view at (12, 12)
                Assert.Equal(Color.White.ToArgb(), view.GetPixel(12 + 100, 12 + 75).ToArgb());
                // View point (22, 22) maps to frame pixel (20, 20), which is far from the spot, so
                // it stays black.
                Assert.Equal(Color.Black.ToArgb(), view.GetPixel(12 + 10, 12 + 10).ToArgb());

                monitor.Find<CheckBox>("AdvancedBox").Checked = true;
                // a point dragged out of the view is dropped, the first one too
                monitor.Click(12 + 150, 12 + 150);
                monitor.Drag(12 + 150, 12 + 150, 400, 12 + 150);
                // The four clicks give view corners (62, 62) to (262, 212). At twice the scale
                // these are frame corners (100, 100) to (500, 400).
                monitor.Click(12 + 50, 12 + 50);
                monitor.Click(12 + 250, 12 + 50);
                monitor.Click(12 + 250, 12 + 200);
                monitor.Click(12 + 50, 12 + 200);
                monitor.Find<Button>("ExcludeBtn").PerformClick();
                try
                {
                    // Frame pixel (10, 10) lies outside the drawn rectangle and is masked, while
                    // (200, 150) lies inside and is kept. The mask therefore covers what lies
                    // outside the polygon.
                    Assert.Equal(1, engine.SubstractionPoints[10 * 640 + 10]);
                    Assert.Equal(0, engine.SubstractionPoints[150 * 640 + 200]);
                    Color mask = monitor.Paint().GetPixel(12 + 10, 12 + 10);
                    // Once the mask is set, the masked area is painted in a colour other than the
                    // black background.
                    Assert.NotEqual(Color.Black.ToArgb(), mask.ToArgb());
                }
                finally
                {
                    engine.SubstractionPoints = null;
                    Camera.Pen();
                }
            }
        }
    }
}
