/*
 * Runs EyeRIS's main form against the pen-file camera. The Toolbar fixture builds one MainForm for
 * the whole class and points its calibration folder at a per-process temp folder. It then pumps UI
 * events until the background worker is done and the engine exists, and records the starting
 * exposure. Field and Call reach private members by reflection. Because all tests share that form,
 * each test that changes Settings ends by assigning a fresh MainSettings. The tests cover settings
 * files, the settings dialog, calibration import, choice and loading, tray hiding, the TUIO
 * server, device properties per level and the disturbance check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CNX.VideoDev;
using EyeRIS.Settings;
using EyeRIS.Settings.SaveFile;
using EyeRIS.Toolbar;
using Utils.Calibration;
using Utils.Settings;
using VisualTouch.Tracking.SaveFile;
using VisualTouch.Video;
using Xunit;

namespace Tests
{
    /// <summary>EyeRIS' main form, started as Program.Main starts it, with its files in a folder of its own.</summary>
    public class Toolbar : IDisposable
    {
        public readonly MainForm Main;
        public readonly int StartExposure;

        public Toolbar()
        {
            // The process id keeps concurrent test runs from sharing a folder.
            MainForm.CalibOutputFolder = Path.Combine(Path.GetTempPath(), "eyeris-tests-calibs-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(MainForm.CalibOutputFolder);
            // An empty pen file, so the engine starts on frames without a pen.
            Camera.Pen();
            Main = new MainForm();
            Main.Show();
            var worker = (System.ComponentModel.BackgroundWorker)Field("worker");
            // Up to 200 rounds of 50 ms, about 10 s; if that time passes, the constructor goes on
            // without failing.
            for (int i = 0; i < 200 && (worker.IsBusy || Main.Engine == null); i++)
                CursorTests.Pump(50);
            // Read after startup, so it holds the exposure the start applied, which the first test
            // expects to be the Medium level's 3.
            StartExposure = Main.CurrentDevice.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, CNX.VideoDev.Enums.PropertyType.Current);
        }

        public object Field(string name)
        {
            // An unknown name makes GetField return null, and the call then throws.
            return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
        }

        public object Call(string name, params object[] args)
        {
            // The overload is chosen by the arguments' runtime types, so no argument may be null.
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null,
                Array.ConvertAll(args, a => a.GetType()), null).Invoke(Main, args);
        }

        public void Dispose()
        {
            // Leaves the engine at the 0.8 threshold that the Medium level gives.
            Main.Engine.Threshold = 0.8f;
            // as Exit does, without ending the test run; Mono's finalizer would fail on it later
            ((NotifyIcon)Field("TrayIcon")).Dispose();
            // Removes the folder together with every calibration and settings file the tests wrote
            // into it.
            Directory.Delete(MainForm.CalibOutputFolder, true);
        }
    }

    public class MainFormTests : IClassFixture<Toolbar>
    {
        private readonly Toolbar Toolbar;
        private MainForm Main { get { return Toolbar.Main; } }

        public MainFormTests(Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        [Fact]
        public void StartingLoadsTheTextsSettingsAndCamera()
        {
            // Camera.Engine asks GenericTrackingEngine for the device's engine again and must get
            // the form's instance; reading it also sets the threshold to the Medium level's 0.8.
            Assert.Same(Camera.Engine, Main.Engine);
            Assert.Equal(DeviceExplorer.CameraName, Main.CurrentDevice.Name);
            Assert.Equal("Check Ambient Light", ((ToolStripMenuItem)Toolbar.Field("toolStripMenuItem5")).Text);
            Assert.Equal("Device Properties", ((ToolStripMenuItem)Toolbar.Field("devicePropertiesToolStripMenuItem")).Text);
            // the Medium level's camera values
            Assert.Equal(3, Toolbar.StartExposure);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAgain()
        {
            Main.Settings.DoubleClickDelay = 640;
            Main.Settings.hPoints = 4;
            Main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.High;
            Main.Settings.Save();
            // A fresh MainSettings followed by LoadMainSettings shows that the values came back
            // from what Save stored, not from memory.
            Main.Settings = new MainSettings();
            Main.LoadMainSettings();
            Assert.Equal(640, Main.Settings.DoubleClickDelay);
            Assert.Equal(4, Main.Settings.hPoints);
            Assert.Equal(InfraredSensitivity.Level.High, Main.Settings.InfraredRoomSensitivity);
            Main.Settings = new MainSettings();
        }

        /// <summary>
        /// Finds the control by name at any depth; it must be a Button or a RadioButton.
        /// </summary>
        private static void Click(SettingsForm form, string name)
        {
            var c = form.Controls.Find(name, true)[0];
            if (c is Button)
                ((Button)c).PerformClick();
            else
                ((RadioButton)c).PerformClick();
        }

        [Fact]
        public void SettingsDialogAppliesLevelsAndWritesItsFilesOnOkOnly()
        {
            // 0.8 is a known starting value, for checking that Cancel restores it.
            Main.Engine.Threshold = 0.8f;
            using (var form = new SettingsForm(Main, Main.Engine))
            {
                form.Show();
                Click(form, "lowsensradio");
                // Choosing Low applies its 0.99 threshold at once, before OK or Cancel.
                Assert.Equal(0.99f, Main.Engine.Threshold, 3);
                Click(form, "cancelBtn");
            }
            Assert.Equal(0.8f, Main.Engine.Threshold, 3);
            // Cancel writes no tracking settings file.
            Assert.False(File.Exists(MainForm.CalibOutputFolder + "/Tracking_Settings.xml"));

            using (var form = new SettingsForm(Main, Main.Engine))
            {
                form.Show();
                Click(form, "highsensradio");
                Click(form, "okBtn");
            }
            Assert.Equal(InfraredSensitivity.Level.High, Main.Settings.InfraredRoomSensitivity);
            // OK applies High's exposure of 8 to the camera and writes both settings files into
            // the calibration folder.
            Assert.Equal(8, Main.CurrentDevice.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, CNX.VideoDev.Enums.PropertyType.Current));
            var tracking = (TrackingEngineSettings)ObjectXMLReader.read(MainForm.CalibOutputFolder + "/Tracking_Settings.xml", typeof(TrackingEngineSettings));
            Assert.Equal(0.8f, tracking.Threshold);
            var saved = (MainSettings)ObjectXMLReader.read(MainForm.CalibOutputFolder + "/Main_Settings.xml", typeof(MainSettings));
            Assert.Equal(InfraredSensitivity.Level.High, saved.InfraredRoomSensitivity);
            Main.Settings = new MainSettings();
        }

        [Fact]
        public void ImportCopiesTheChosenCalibrationIntoTheFolder()
        {
            // A fresh name, so the first import meets no existing file.
            string source = Path.Combine(Path.GetTempPath(), "imported-" + Guid.NewGuid().ToString("N") + ".calib");
            File.WriteAllText(source, "calibration");
            using (var dialogs = new Dialogs("Open", "OK"))
            {
                // The Open dialog gets the file name typed in before Open is clicked; other
                // dialogs, such as the warning, are answered with OK.
                dialogs.Fill = f =>
                {
                    if (f.Text == "Open")
                        FileNameBox(f).Text = source;
                };
                ChooseCalibrationForm.ImportCalibration(MainForm.CalibOutputFolder);
                Assert.Equal("calibration", File.ReadAllText(Path.Combine(MainForm.CalibOutputFolder, Path.GetFileName(source))));

                // a calibration of that name is there already
                ChooseCalibrationForm.ImportCalibration(MainForm.CalibOutputFolder);
                Assert.Contains("Warning: The calibration could not be imported.", dialogs.Seen);
            }

            // the only calibration of a folder can be chosen; a missing folder has none
            string folder = Path.Combine(MainForm.CalibOutputFolder, "choose");
            Directory.CreateDirectory(folder);
            File.Copy(source, Path.Combine(folder, "board.calib"));
            // With one calibration in the folder, the form's path is that file; for a missing
            // folder, PathToCalibrationFile stays null.
            using (var choose = new ChooseCalibrationForm(folder))
                Assert.Equal(Path.Combine(folder, "board.calib"), choose.PathToCalibrationFile);
            using (var choose = new ChooseCalibrationForm(Path.Combine(folder, "missing")))
                Assert.Null(choose.PathToCalibrationFile);
            Directory.Delete(folder, true);
            File.Delete(source);
        }

        private static Control FileNameBox(Control parent)
        {
            // Searches depth-first; comparing the exact type leaves out subclasses of ComboBox.
            foreach (Control c in parent.Controls)
            {
                // Mono's file dialog: the file name is the one plain editable combo box
                if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                    return c;
                Control inner = FileNameBox(c);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        [Fact]
        public void ASavedCalibrationIsLoadedAndDrivesTheCursor()
        {
            IList<System.Drawing.PointF> screen, camera;
            string file = Path.Combine(MainForm.CalibOutputFolder, "board.calib");
            ObjectWriter.write(CalibrationTests.Calibrate(out screen, out camera), file);
            try
            {
                // Loading makes EyeRIS active, with the 640-wide camera frame of Calibrate's
                // cells.
                Main.LoadCalibration(file);
                Assert.True(Main.IsActive);
                Assert.Equal(640, Main.CurrentBlobTransform.VideoWidth);
                // outside the calibrated board the camera is masked
                Assert.Equal(1, Main.Engine.SubstractionPoints[0]);

                // The centre target's camera point moves the real cursor to within 8 pixels of the
                // centre target.
                Camera.Pen((int)camera[4].X + " " + (int)camera[4].Y);
                Assert.InRange(Cursor.Position.X, screen[4].X - 8, screen[4].X + 8);
                Assert.InRange(Cursor.Position.Y, screen[4].Y - 8, screen[4].Y + 8);

                // the cursor option off and on again: the pen drives the cursor again
                var cursorItem = (ToolStripMenuItem)Toolbar.Field("enableCursorToolStripMenuItem");
                cursorItem.PerformClick();
                Assert.False(cursorItem.Checked);
                cursorItem.PerformClick();
                Camera.Pen((int)camera[0].X + " " + (int)camera[0].Y);
                Assert.InRange(Cursor.Position.X, screen[0].X - 8, screen[0].X + 8);
                Assert.InRange(Cursor.Position.Y, screen[0].Y - 8, screen[0].Y + 8);
            }
            finally
            {
                Camera.Pen();
                // Resetting in finally leaves the shared form uncalibrated for the other tests.
                Main.ResetCalibration();
            }
            Assert.False(Main.IsActive);
        }

        [Fact]
        public void ClosingHidesTheToolbarInTheTrayAndADoubleClickBringsItBack()
        {
            // Closing only hides the form into the tray: it stays undisposed and leaves the
            // taskbar.
            Main.Close();
            CursorTests.Pump(200);
            Assert.False(Main.IsDisposed);
            Assert.False(Main.ShowInTaskbar);

            // The tray handler is private, so it is invoked by reflection with the form as sender.
            Toolbar.Call("TrayIcon_DoubleClick", Main, EventArgs.Empty);
            Assert.Equal(FormWindowState.Normal, Main.WindowState);
            Assert.True(Main.ShowInTaskbar);
        }

        [Fact]
        public void TheMultitouchServerSendsThePenAsTuioCursors()
        {
            IList<System.Drawing.PointF> screen, camera;
            MPBlobTransform transform = CalibrationTests.Calibrate(out screen, out camera);
            // The client listens on loopback at FlashServer.Port, where the assertions expect the
            // server's bundles; with the 3 s timeout, Receive throws if none arrive.
            using (var client = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, Interop.TUIO.FlashServer.Port)))
            {
                client.Client.ReceiveTimeout = 3000;
                var server = new Interop.TUIO.FlashServer(Main.Engine, transform);
                Camera.Pen((int)camera[4].X + " " + (int)camera[4].Y);
                var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                // the frames before the pen's have no cursor
                string bundle = "";
                // Up to 30 packets are read and decoded as ASCII, until one holds a set message.
                for (int i = 0; i < 30 && !bundle.Contains("set"); i++)
                    bundle = System.Text.Encoding.ASCII.GetString(client.Receive(ref from));
                // The server is stopped and the pen lifted before the checks.
                server.KillServer();
                Camera.Pen();
                Assert.StartsWith("#bundle", bundle);
                Assert.Contains("/tuio/2Dcur", bundle);
                Assert.Contains("set", bundle);
                Assert.Contains("fseq", bundle);
            }
        }

        [Fact]
        public void AMissingCalibrationLeavesEyeRISUncalibrated()
        {
            Main.LoadCalibration(Path.Combine(MainForm.CalibOutputFolder, "missing.calib"));
            Assert.Null(Main.CurrentBlobTransform);
            Assert.False(Main.IsActive);
        }

        [Fact]
        public void DevicePropertiesComeFromTheLevelOrFromTheCustomSettings()
        {
            // Low gives a threshold of 0.99 and an exposure of 2 from its table.
            Main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Low;
            Main.LoadDeviceProperties();
            Assert.Equal(0.99f, Main.Engine.Threshold, 3);
            Assert.Equal(2, Main.CurrentDevice.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, CNX.VideoDev.Enums.PropertyType.Current));

            // Custom takes the camera values from the engine's own settings instead of the table.
            Main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Custom;
            Main.Engine.Settings.Exposure = -5;
            Main.Engine.Settings.Brightness = 42;
            Main.LoadDeviceProperties();
            Assert.Equal(-5, Main.CurrentDevice.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, CNX.VideoDev.Enums.PropertyType.Current));
            Assert.Equal(42, Main.CurrentDevice.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Brightness, CNX.VideoDev.Enums.PropertyType.Current));
            // Fresh engine and main settings, so later tests see neither the custom values nor the
            // level.
            Main.Engine.Settings = new TrackingEngineSettings();
            Main.Settings = new MainSettings();
        }

        [Fact]
        public void AnIgnoredDisturbancePassesTheCheckAtTheLevelItReached()
        {
            Main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Middle;
            // A pen in the middle of the frame, for the check to find as a disturbance.
            Camera.Pen("320 240");
            using (new Dialogs("Ignore"))
            {
                var args = new object[] { false, true };
                // CheckDisturbance takes a bool by reference, so its type is given with
                // MakeByRefType, and the new value is read back from args[0].
                var check = typeof(MainForm).GetMethod("CheckDisturbance", BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(bool).MakeByRefType(), typeof(bool) }, null);
                // The Ignore button accepts the disturbance; the check then passes and sets the
                // first argument to true.
                Assert.True((bool)check.Invoke(Main, args));
                Assert.True((bool)args[0]);
            }
            Camera.Pen();
            // The check leaves the level at High, the one it reached with the pen in view.
            Assert.Equal(InfraredSensitivity.Level.High, Main.Settings.InfraredRoomSensitivity);
            Main.Settings = new MainSettings();
        }
    }
}
