/*
 * Checks how the pen becomes pointer input: the calibration form recording the pen on each target,
 * TrackAndClick moving and clicking a RecordingButton from the camera's blobs, the button states'
 * rules for repeated presses, and HoldStrategy's hold-to-right-click timing. The camera tests
 * steer the pen with Camera.Pen, which rewrites the pen file and waits 300 ms. They read what
 * happened from the button's log with Take.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using EyeRIS;
using EyeRIS.MouseRightClickStrategies;
using EyeRIS.Settings.SaveFile;
using Utils.Calibration;
using Utils.Mouse.MouseButtonStates;
using VisualTouch.Tracking;
using Xunit;

namespace Tests
{
    /// <summary>A primary button that notes what it is asked to do.</summary>
    public class RecordingButton : LeftPrimaryMouseButton
    {
        /// <summary>
        /// Press, Release and SecondaryClick append under the same lock that Take holds while
        /// joining and clearing, so no entry is lost between the two.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        public Point Position;

        public override void Press() { lock (Log) Log.Add("press"); }
        public override void Release() { lock (Log) Log.Add("release"); }
        public override void SecondaryClick() { lock (Log) Log.Add("right"); }
        public override void Move(Point p) { Position = p; }

        /// <summary>
        /// Returns the entries since the last Take, separated by spaces, or an empty string if
        /// there are none.
        /// </summary>
        public string Take()
        {
            lock (Log)
            {
                string s = string.Join(" ", Log);
                Log.Clear();
                return s;
            }
        }
    }

    public class CursorTests
    {
        [Fact]
        public void CalibrationFormRecordsThePenOnEachTarget()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            IList<PointF> screen, camera;
            CalibrationTests.Calibrate(out screen, out camera);
            Camera.Pen();
            using (var form = new MPCalibrationForm(3, 3, 60, engine, null))
            {
                form.Show();
                // Each target in turn sees the pen, then no pen, with UI events pumped in between
                // so the form handles each frame.
                foreach (PointF p in camera)
                {
                    Camera.Pen(((int)p.X) + " " + ((int)p.Y));
                    Pump(300);
                    Camera.Pen();
                    Pump(300);
                }
                Assert.NotNull(form.MPTransform);
                // Nine targets in rows of 3 make 4 cells.
                Assert.Equal(4, form.MPTransform.Areas.Count);
                Assert.Equal(640, form.MPTransform.VideoWidth);
                for (int i = 0; i < screen.Count; i++)
                {
                    // Camera points are truncated, as the pen file held them; 8 pixels of slack
                    // allow for that.
                    PointF mapped = form.MPTransform.TransformPoint(new PointF((int)camera[i].X, (int)camera[i].Y));
                    Assert.InRange(mapped.X, screen[i].X - 8, screen[i].X + 8);
                    Assert.InRange(mapped.Y, screen[i].Y - 8, screen[i].Y + 8);
                }
            }

            using (var form = new MPCalibrationForm(3, 3, 60, engine, null))
            {
                form.Show();
                Pump(100);
                // OnKeyDown is not public, so Escape is delivered by reflection; cancelling leaves
                // no transform and hides the form.
                form.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
                Pump(100);
                Assert.Null(form.MPTransform);
                Assert.False(form.Visible);
            }
        }

        /// <summary>
        /// Runs ms/20 rounds of DoEvents, each followed by a 20 ms sleep: 300 gives 15 rounds, and
        /// anything under 20 gives none.
        /// </summary>
        public static void Pump(int ms)
        {
            for (int i = 0; i < ms / 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void ThePenDrivesThePointerAndItsButtons()
        {
            AbstractTrackingEngine engine = Camera.Engine;
            IList<PointF> screen, camera;
            MPBlobTransform transform = CalibrationTests.Calibrate(out screen, out camera);
            var button = new RecordingButton();
            var track = new TrackAndClick(engine, transform, new MainSettings(), new HoldStrategy());
            // Routes the button states to the recording button, so its log shows each click.
            track.StatesHelper = new MouseButtonStatesHelper(button);
            track.Start();
            try
            {
                // Halfway between the top-left and centre targets, inside the first cell.
                PointF between = new PointF((camera[0].X + camera[4].X) / 2, (camera[0].Y + camera[4].Y) / 2);
                string pen = (int)between.X + " " + (int)between.Y;
                // The same truncated point run through the transform gives the expected position,
                // checked within 2 pixels.
                Point expected = Point.Round(transform.TransformPoint(new PointF((int)between.X, (int)between.Y)));

                Camera.Pen(pen);
                Assert.InRange(button.Position.X, expected.X - 2, expected.X + 2);
                Assert.InRange(button.Position.Y, expected.Y - 2, expected.Y + 2);
                Camera.Pen();
                Assert.Equal("press release", button.Take());

                // a second quick touch at the same place: a double click
                Camera.Pen(pen);
                Camera.Pen();
                Assert.Equal("press release press release", button.Take());

                // held still: a right click when the pen lifts
                Thread.Sleep(1100);
                Camera.Pen(pen);
                Thread.Sleep(1200);
                Camera.Pen();
                Assert.Equal("press release right", button.Take());
            }
            finally
            {
                track.Dispose();
                Camera.Pen();
            }

            // the real pointer follows too
            Utils.WinAPI.Mouse.Instance.Move(new Point(321, 123));
            Thread.Sleep(100);
            Assert.Equal(new Point(321, 123), Cursor.Position);
        }

        [Fact]
        public void AHeldButtonIsNotPressedAgainAndIsLetGoBeforeAnotherClick()
        {
            var button = new RecordingButton();
            var states = new MouseButtonStatesHelper(button);
            // A second press of a held button logs nothing.
            states.State.PressPrimary();
            states.State.PressPrimary();
            Assert.Equal("press", button.Take());
            // A secondary click lets the held button go first, so the next release finds it up and
            // logs nothing.
            states.State.InitiateSecondaryClick();
            Assert.Equal("release right", button.Take());
            states.State.ReleasePrimary();
            Assert.Equal("", button.Take());
            states.State.PressPrimary();
            states.State.InitiateDoubleClick();
            states.State.ReleasePrimary();
            // One press, a double click and one release make three press/release pairs in all.
            Assert.Equal("press release press release press release", button.Take());
        }

        [Fact]
        public void HoldingStillLongEnoughMakesARightClickAndMovingStartsAgain()
        {
            var hold = new HoldStrategy { HoldTime = 300, Tolerance = 10 };
            hold.Refresh(new Point(100, 100));
            Assert.False(hold.IsRightClick);

            hold.Tip(true, new Point(100, 100));
            Thread.Sleep(200);
            hold.Refresh(new Point(108, 95));
            Assert.False(hold.IsRightClick);
            // The move to (120,100), 20 away, restarts the timing: (108,95) and (121,101) stay
            // within 10, and the right click is set only once 350 ms have passed there, beyond the
            // 300 ms hold.
            hold.Refresh(new Point(120, 100));
            Thread.Sleep(200);
            hold.Refresh(new Point(121, 101));
            Assert.False(hold.IsRightClick);
            Thread.Sleep(150);
            hold.Refresh(new Point(121, 101));
            Assert.True(hold.IsRightClick);
        }
    }
}
