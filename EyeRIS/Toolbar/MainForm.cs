/*
 * Runs the toolbar window of an infrared tracking app, from device discovery through calibration
 * to cursor control. The constructor builds the menus, shows a splash screen and starts a
 * BackgroundWorker whose LoadProgs loads the language, main settings, engine, engine settings,
 * device properties and the last calibration. Calibrating, or loading a saved calibration, fills
 * CurrentBlobTransform, and SetActive(true) then builds a TrackAndClick from Engine, that
 * transform and Settings. SetActive(false) tears the tracker and the multitouch server down again.
 * Settings and calibrations are kept as files under CalibOutputFolder, and every method after
 * StartEngine assumes Engine is set.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoStarter;
using CNX.VideoDev;
using EyeRIS.MouseRightClickStrategies;
using EyeRIS.Settings;
using EyeRIS.Settings.SaveFile;
using EyeRIS.Toolbar;
using Interop.TUIO;
using log4net;
using RegisterManager;
using Utils.Calibration;
using Utils.Settings;
using Utils.WinAPI;
using VisualTouch.Helper;
using VisualTouch.Tracking;
using VisualTouch.Video;
using EyeRIS.Properties;
using File = System.IO.File;

#endregion

namespace EyeRIS.Toolbar
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared logger: every catch block in this class writes the message and the stack trace at
        /// debug level and then carries on.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(typeof (MainForm));

        /// <summary>
        /// Folder for calibration files and for Main_Settings.xml and Tracking_Settings.xml, built
        /// once from the per-user local application data folder plus "/calibs"; the calibration
        /// save path creates it when it is missing.
        /// </summary>
        public static string CalibOutputFolder =
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/calibs";


        /// <summary>
        /// While false, LoadProgs skips the whole registration and expiration check and goes
        /// straight to loading settings.
        /// </summary>
        public static bool OnlineRegistration = false;

        private AbstractTrackingEngine _Engine;
        private Transform _CurrentBlobTransform;
        private bool _AutoDevice;
        /// <summary>
        /// Default settings that stay in use until LoadMainSettings replaces the whole object with
        /// one read from Main_Settings.xml; if that file is missing or unreadable, these defaults
        /// remain.
        /// </summary>
        private EyeRIS.Settings.SaveFile.MainSettings _Settings = new EyeRIS.Settings.SaveFile.MainSettings();

        private VideoDevice _CurrentDevice;
        /// <summary>
        /// Non-null only while a multitouch server is running; the multitouch handler and
        /// SetActive(false) both kill it and reset it to null.
        /// </summary>
        private FlashServer flosc;
        private ClickAndTouch clickandtouch;
        /// <summary>
        /// The single settings window; a new one is created only when this is null, hidden or
        /// disposed.
        /// </summary>
        private SettingsForm SetForm;
        /// <summary>
        /// While true, closing the window hides it to the tray instead of closing it.
        /// </summary>
        private bool hasTray = true;
        private bool Win7 = false;
        /// <summary>
        /// Recreated on each calibration when the blob size setting is on; its disturbance handler
        /// is detached before it is replaced.
        /// </summary>
        private BlobSizeFilter BlobSizeF;
        /// <summary>
        /// Keeps balloon tips from stacking: it is set when a disconnect or disturbance balloon is
        /// shown and cleared when a balloon is closed or clicked.
        /// </summary>
        private bool IsBalloonOpen = false;
        /// <summary>
        /// The cursor driver; at most one exists, and any previous instance is disposed before a
        /// new one is made.
        /// </summary>
        private TrackAndClick trackAndClick;
        private BackgroundWorker worker;

        /// <summary>
        /// Created at field initialization so the constructor can show it at once; CloseSplash
        /// disposes it.
        /// </summary>
        private SplashScreenFrom Splash = new SplashScreenFrom();
        /// <summary>
        /// True between SetActive(true) and SetActive(false); the IsHybrid setter checks it to
        /// decide whether to restart tracking.
        /// </summary>
        public bool IsActive = false;
             
        public MainForm()
        {
            // Must run first, because the lines below attach handlers to TrayIcon and
            // contextMenuStrip1, which it creates.
            InitializeComponent();
            // TopMost keeps the splash screen above the main form while LoadProgs runs.
            Splash.Show();
            Splash.TopMost = true;
            // Right-clicking the tray icon opens the context menu, which mirrors the toolbar
            // commands.
            TrayIcon.ContextMenuStrip = contextMenuStrip1;
            TrayIcon.BalloonTipClosed += TrayIcon_BalloonTipClosed;
            // Clicking a balloon clears IsBalloonOpen just as closing it does, so the next
            // disturbance or disconnect balloon can be shown.
            TrayIcon.BalloonTipClicked += TrayIcon_BalloonTipClosed;
            TrayIcon.DoubleClick += TrayIcon_DoubleClick;
            // Turns the window's close button into hide-to-tray while hasTray is true.
            this.FormClosing += MainForm_FormClosing;

            // LoadProgs does all startup loading on a background thread, so this constructor
            // returns while devices and settings are still loading; Worker_Finished closes the
            // splash screen afterwards.
            worker = new BackgroundWorker();
            worker.DoWork += LoadProgs;
            worker.RunWorkerAsync();
            worker.WorkerSupportsCancellation = true;
            worker.RunWorkerCompleted += Worker_Finished;
        }

        /// <summary>
        /// The splash screen is closed both from the worker path through StartEngine and from
        /// Worker_Finished, so Invoke marshals the close onto the thread that owns the splash and
        /// waits until it finishes.
        /// </summary>
        private void CloseSplash()
        {
            Splash.Invoke(new MethodInvoker(() =>
            {
            Splash.Close();
            Splash.Hide();
            Splash.Dispose();
            }));
        }

        private void TrayIcon_DoubleClick(object sender, EventArgs e)
        {
            // Restores the window that MainForm_FormClosing minimized and removed from the
            // taskbar.
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels the close, minimizes the window and drops it from the taskbar. The balloon
            // appears only when the window was still in the taskbar, so it shows once per hide
            // rather than on every close attempt.
            if(hasTray)
            {
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
                if(this.ShowInTaskbar)
                    TrayIcon.ShowBalloonTip(3000, LangSource.Get("EyeRISTray"), LangSource.Get("StartTray"), ToolTipIcon.Info);
                
                this.ShowInTaskbar = false;
            }
        }

        private void TrayIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            IsBalloonOpen = false;
        }

        private void TrayIcon_Click(object sender, EventArgs e)
        {
            ShowInTaskbar = true;
            TrayIcon.Visible = false;
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Sets the calibration state
        /// </summary>
        /// <param name="b">State</param>
        public void SetCalibrated(bool b)
        {
            // Only true has an effect: it switches the toolbar and tray calibration icons to the
            // calibrated images. Passing false changes nothing.
            if (b)
            {
                calibrationToolStripMenuItem.Image = Resources.Calibration_Ok;
                calibrateToolStripMenuItem.Image = Resources.Calibration_Ok1;
                mouseStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the tracking engine
        /// </summary>
        public void DisposeEngine(object sender, EventArgs e)
        {
            // Attached to Disposed at the end of LoadProgs, so the engine is stopped when the form
            // is disposed.
            Engine.Stop();
        }

        /// <summary>
        /// Starts the tracking
        /// </summary>
        public void StartEngine()
        {
            // Lists all capture devices and uses the first one whose name contains a fixed
            // substring; the match is case-sensitive.
            var explorer = new DeviceExplorer();
            var devs = explorer.EnumerateAllDevices();

            // Forced to true on every start; LoadProgs later copies it into both remember-device
            // checkboxes.
            AutoDevice = true;

            if (devs.Length > 0)
            {
                foreach (var vd in devs)
                {
                    if (vd.Name.Contains("Vimicro"))
                    {
                        CurrentDevice = vd;
                        break;
                    }
                }

                // When no device name matched, or when the device list is empty (the else branch),
                // the splash screen is closed, an error box is shown and the process ends with
                // exit code 0.
                if (CurrentDevice == null)
                {
                    // The splash screen is closed first because it is TopMost and would otherwise
                    // stay above the error box.
                    CloseSplash();
                    MessageBox.Show(null, LangSource.Get("NoEyeRIS"), LangSource.Get("NoEyeRISCap"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    Environment.Exit(0);
                }

                // Detaches this form's handlers from any previous engine before replacing it, so
                // the old engine no longer raises events here.
                if (Engine != null)
                {
                    Engine.DeviceDisconnected -= Engine_DeviceDisconnected;
                    Engine.DeviceReconnected -= Engine_DeviceReconnected;
                }

                Engine = GenericTrackingEngine.GetEngine(CurrentDevice);
                Engine.DeviceDisconnected += Engine_DeviceDisconnected;
                Engine.DeviceReconnected += Engine_DeviceReconnected;
            }
            else
            {
                Console.WriteLine("No Capture Device found!");
                CloseSplash();
                MessageBox.Show(null, LangSource.Get("NoEyeRIS"), LangSource.Get("NoEyeRISCap"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Close();
                Environment.Exit(0);
            }
        }

        void Engine_DeviceReconnected(object sender, EventArgs e)
        {
            
        }

        void Engine_DeviceDisconnected(object sender, EventArgs e)
        {
            // Engine events may arrive on a non-UI thread; BeginInvoke re-posts the call to the
            // form's thread and returns at once, without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(Engine_DeviceDisconnected), sender, e);
                return;
            }
            // Shows the disconnect warning only when no balloon is already open; closing or
            // clicking the balloon clears the flag again.
            if(!IsBalloonOpen)
            {
                IsBalloonOpen = true;
                TrayIcon.ShowBalloonTip(3000, LangSource.Get("DisconnectedTitle"), LangSource.Get("DisconnectedText"), ToolTipIcon.Warning);
            }
        }

        /// <summary>
        /// Loads the default calibration
        /// </summary>
        public void LoadCalibration()
        {
            // An empty path makes the overload below use Settings.LastCalibration.
            LoadCalibration(string.Empty);
        }

        /// <summary>
        /// Loads a calibration file (empty: the last calibration) and starts the cursor
        /// </summary>
        public void LoadCalibration(string file)
        {
            // Reads the serialized Transform, gives it the engine's current video width and
            // height, stores it, applies background subtraction when that setting is on, and then
            // marks the form calibrated and starts tracking. Any failure, such as a missing file
            // or a file holding another type, is only logged. If the failure comes after the
            // assignment, CurrentBlobTransform stays set while tracking stays off.
            try
            {
                if (string.IsNullOrEmpty(file))
                    file = Settings.LastCalibration;

                // The direct cast throws if the file holds a different type; the catch below
                // handles it.
                var transform = (Transform) ObjectReader.read(file);
                transform.VideoWidth = Engine.VideoFormatWidth;
                transform.VideoHeight = Engine.VideoFormatHeight;
                CurrentBlobTransform = transform;

                if (Settings.IsSubstraction)
                {
                    var srcpoints = CurrentBlobTransform.CreateSrcPointsWithOffset(1.35f);
                    if (srcpoints != null)
                        new BackgroundSubstractionFilter(Engine).SubstractCalibration(srcpoints);
                }

                SetCalibrated(true);
                SetActive(true);
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
            }
        }

        /// <summary>
        /// Loads the Engine Settings
        /// </summary>
        public void LoadEngineSettings()
        {
            try
            {
                // Reads the saved engine settings; the "as" cast yields null for a wrong type, in
                // which case the engine keeps its current settings.
                var engSets =
                    ObjectXMLReader.read(CalibOutputFolder + "/Tracking_Settings.xml",
                        typeof (VisualTouch.Tracking.SaveFile.TrackingEngineSettings)) as
                        VisualTouch.Tracking.SaveFile.TrackingEngineSettings;
                // Engine is used here, so this must run after StartEngine, as LoadProgs calls it.
                if (engSets != null) Engine.Settings = engSets;
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
            }
        }


        /// <summary>
        /// Loads the device properties
        /// </summary>
        public void LoadDeviceProperties()
        {
            try
            {
                // In Custom mode the VeryHigh preset array is the starting point, and entries 0,
                // 1, 3 and 7 are overwritten with the engine's saved exposure, brightness,
                // contrast and threshold; the other entries keep their preset values.
                if (Settings.InfraredRoomSensitivity == InfraredSensitivity.Level.Custom)
                {
                    var vals = InfraredSensitivity.GetValues(InfraredSensitivity.Level.VeryHigh);
                    vals[0] = Engine.Settings.Exposure;
                    vals[1] = Engine.Settings.Brightness;
                    vals[3] = Engine.Settings.Contrast;
                    vals[7] = (short) Engine.Settings.Threshold;

                    InfraredSensitivity.SetValues(CurrentDevice, vals);
                }
                else
                {
                    // For a preset level, entry 7 also sets the engine threshold as a fraction: a
                    // stored 40 gives 40/100f = 0.4. The length check guards only that read, and
                    // SetValues still receives the array.
                    var vals = InfraredSensitivity.GetValues(Settings.InfraredRoomSensitivity);
                    if (vals != null && vals.Length > 7)
                        Engine.Threshold = vals[7]/100f;
                    InfraredSensitivity.SetValues(CurrentDevice, vals);
                }
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
                // A failure here shows a warning but does not stop startup, because LoadProgs
                // calls the later loading steps anyway.
                MessageBox.Show(LangSource.Get("LoadingVideoSettingsError"), LangSource.Get("Warning"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Loads the MainSettings
        /// </summary>
        public void LoadMainSettings()
        {
            try
            {
                // Same pattern as LoadEngineSettings: Settings is replaced as a whole only when
                // the file parses as MainSettings.
                var sets =
                    ObjectXMLReader.read(CalibOutputFolder + "/Main_Settings.xml",
                        typeof (MainSettings)) as MainSettings;
                if (sets != null) Settings = sets;
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
            }
        }

        public bool AutoDevice
        {
            get { return _AutoDevice; }
            set { _AutoDevice = value; }
        }


        public VideoDevice CurrentDevice
        {
            get { return _CurrentDevice; }
            set { _CurrentDevice = value; }
        }
        /// <summary>
        /// Reads and writes through Settings, so the value follows whichever settings object is
        /// current, including one swapped in by LoadMainSettings.
        /// </summary>
        public VisualTouch.Video.Format CurrentFormat
        {
            get { return Settings.CurrentFormat; }
            set { Settings.CurrentFormat = value; }
        }
        public Transform CurrentBlobTransform
        {
            get { return _CurrentBlobTransform; }
            set { _CurrentBlobTransform = value; }
        }
        public AbstractTrackingEngine Engine
        {
            get { return _Engine; }
            set { _Engine = value; }
        }
        public MainSettings Settings
        {
            get { return _Settings; }
            set { _Settings = value; }
        }

        public bool IsHybrid
        {
            get { return Settings.IsHybrid; }
            // Stores the new mode and, when tracking is active, restarts it so the new
            // TrackAndClick is built from the updated Settings.
            set
            {
                Settings.IsHybrid = value;
                if(IsActive)
                {
                    SetActive(false);
                    SetActive(true);
                }
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new AboutForm().Show();
        }

        private void trackingMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Engine.SetTrackingMonitorVisible(true);
        }

        private void blobSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new BlobSettingsForm(Engine).Show();
        }

        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The null check comes first, so the other two checks never run on a null reference.
            // Failures while creating the form are written only to the console.
            if ((SetForm == null) || (!SetForm.Visible) || (SetForm.IsDisposed))
            {
                try
                {
                    // The settings form receives this form and the current engine.
                    SetForm = new SettingsForm(this, Engine);
                    SetForm.Show();
                }
                catch (Exception a)
                {
                    Console.WriteLine(a.Message);
                }
            }
        }

        private void rememberDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies the checkbox state into AutoDevice and then writes the whole current Settings
            // object to Main_Settings.xml; a failed write only warns.
            if (rememberDeviceToolStripMenuItem.Checked)
            {
                AutoDevice = true;
            }
            else
            {
                AutoDevice = false;
            }

            try
            {
                ObjectXMLWriter.write(Settings, CalibOutputFolder + "/Main_Settings.xml", typeof (MainSettings));
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
                MessageBox.Show(null, LangSource.Get("SavingCalibError"), LangSource.Get("Warning"), MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Switches tracking on or off and keeps the cursor and multitouch menu items in step with
        /// it.
        /// </summary>
        private void SetActive(bool active)
        {
            if (active)
            {
                enableCursorToolStripMenuItem.Enabled = true;
                enableMultitouchToolStripMenuItem.Enabled = true;

                // Any existing tracker is disposed before the new one is made, so only one
                // TrackAndClick runs at a time; it uses the hold strategy for right clicks.
                if (trackAndClick != null)
                    trackAndClick.Dispose();
                trackAndClick = new TrackAndClick(Engine, CurrentBlobTransform, Settings, new HoldStrategy());
                trackAndClick.Start();
                enableCursorToolStripMenuItem.CheckState = CheckState.Checked;              
                IsActive = true;
            }
            else
            {
                enableCursorToolStripMenuItem.Enabled = false;
                enableMultitouchToolStripMenuItem.Enabled = false;

                if (trackAndClick != null)
                {
                    trackAndClick.Dispose();
                    trackAndClick = null;
                }
                if (clickandtouch != null)
                {
                    clickandtouch.Stop();
                }
                // flosc is reset to null and the checkbox cleared only when KillServer succeeds;
                // if it throws, the reference stays and a warning is shown, but IsActive is still
                // cleared below.
                if (flosc != null)
                {
                    try
                    {
                        flosc.KillServer();
                        flosc = null;
                        enableMultitouchToolStripMenuItem.CheckState = CheckState.Unchecked;
                    }
                    catch (Exception x)
                    {
                        log.Debug(x.Message);
                        log.Debug(x.StackTrace);
                        MessageBox.Show(LangSource.Get("QuittingFloscError"), LangSource.Get("Warning"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                IsActive = false;
            }
        }

        /// <summary>
        /// Runs a full recalibration: it clears the old calibration, offers positioning help,
        /// checks for disturbance, runs the multipoint calibration dialog, checks again, then
        /// starts tracking and offers to save the result. Any step that fails or is cancelled
        /// returns with tracking left off.
        /// </summary>
        private void calibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CurrentBlobTransform = null;
            Engine.SubstractionPoints = null;
            bool ignored = false;

            var result = MessageBox.Show(LangSource.Get("YouNeedCalibrationHelp"), LangSource.Get("HelpTitle"),
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question);

            // Tracking is stopped before any dialog opens, so no TrackAndClick runs during
            // positioning or calibration.
            SetActive(false);

            if (result == DialogResult.Yes)
            {
                LiveFeedPositioning lfp = new LiveFeedPositioning(Engine);
                lfp.ShowDialog();
                // Cancelling the positioning dialog abandons calibration with tracking left off.
                if (lfp.HasCancelled)
                    return;
            }
             
            // The first check lets the user ignore a disturbance, and ignored reports whether they
            // did; a false result skips the whole calibration.
            if (CheckDisturbance(ref ignored, true))
            {                                
                BackgroundSubstractionFilter filter = new BackgroundSubstractionFilter(Engine);
                // Subtraction is started here only when the setting is on and the user chose to
                // ignore a disturbance.
                if (Settings.IsSubstraction && ignored)
                    filter.StartSubstraction(0);

                try
                {
                    if (CurrentBlobTransform != null)
                        CurrentBlobTransform.Dispose();

                    // Detaches the old filter's event before the filter may be replaced, so a
                    // stale filter no longer raises balloons.
                    if (BlobSizeF != null)
                    {
                        BlobSizeF.DisturbanceDetected -= BlobSizeF_DisturbanceDetected;
                    }

                    if (Settings.IsBlobSizeFilter)
                    {
                        BlobSizeF = new BlobSizeFilter(CurrentDevice, Engine, false);
                        if (BlobSizeF != null)
                            BlobSizeF.DisturbanceDetected += BlobSizeF_DisturbanceDetected;
                    }
                    
                    // The grid comes from Settings.hPoints by Settings.vPoints; ShowDialog blocks
                    // until the calibration form closes, and only then is MPTransform read.
                    MPCalibrationForm mpCalibration = new MPCalibrationForm(Settings.hPoints,Settings.vPoints,60, Engine, BlobSizeF);
                    mpCalibration.ShowDialog();
                    CurrentBlobTransform = mpCalibration.MPTransform;
                              
                               
                    // A null MPTransform means calibration did not produce a result: nothing is
                    // applied or saved, and tracking stays off.
                    if (CurrentBlobTransform != null)
                    {
                        mpCalibration.Dispose();
                        CurrentBlobTransform.VideoWidth = Engine.VideoFormatWidth;
                        CurrentBlobTransform.VideoHeight = Engine.VideoFormatHeight;

                        if (Settings.IsSubstraction)
                        {
                            var srcpoints = CurrentBlobTransform.CreateSrcPointsWithOffset(1.35f);
                            if (srcpoints != null)
                                filter.SubstractCalibration(srcpoints);
                        }

                        Thread.Sleep(100);


                        // The second check does not allow ignoring. On failure the subtraction
                        // points are cleared and the handler returns without starting tracking,
                        // although CurrentBlobTransform is kept.
                        if (!CheckDisturbance(ref ignored, false))
                        {
                            Engine.SubstractionPoints = null;
                            return;
                        }
                   
                        calibrationToolStripMenuItem.Image = Resources.Calibration_Ok;
                        calibrateToolStripMenuItem.Image = Resources.Calibration_Ok1;

                        SetActive(true);

                        // Any open settings window is disposed after a successful calibration.
                        if(SetForm != null && !SetForm.IsDisposed)
                        {
                            SetForm.Dispose();
                        }

                        try
                        {
                            if (CurrentBlobTransform != null)
                            {
                                InputBox input = new InputBox();
                                input.ShowDialog();
                                // Cancel or an empty name skips saving: the calibration stays
                                // active for this session, but LastCalibration does not change.
                                // For example, the name "room1" is saved as CalibOutputFolder +
                                // "/room1.calib".
                                if (input.DialogResult != DialogResult.Cancel && 
                                    !string.IsNullOrEmpty(input.InputText))
                                {
                                    if (!Directory.Exists(CalibOutputFolder))
                                        Directory.CreateDirectory(CalibOutputFolder);

                                    var filename = CalibOutputFolder + "/" + input.InputText + ".calib";
                                    ObjectWriter.write(CurrentBlobTransform, filename);
                                    // Recording and saving the path lets LoadCalibration pick up
                                    // this calibration at the next start when AutoCalibrate is
                                    // set.
                                    Settings.LastCalibration = filename;
                                    Settings.Save();
                                }
                            }
                        }
                        catch (Exception x)
                        {
                            log.Debug(x.Message);
                            log.Debug(x.StackTrace);
                            MessageBox.Show(null, LangSource.Get("SavingCalibError"), LangSource.Get("Warning"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                    }

                    if (CurrentBlobTransform != null)
                        calibrateToolStripMenuItem.Image = Resources.Calibration_Ok1;
                    
                }
                catch (Exception x)
                {
                    log.Debug(x.Message);
                    log.Debug(x.StackTrace);
                    MessageBox.Show(null, LangSource.Get("CalibrationError"), LangSource.Get("Warning"), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        void BlobSizeF_DisturbanceDetected(object sender, DisturbanceDetectedEventArgs args)
        {
            // Shows the filter's message for 5000 ms, guarded by the same IsBalloonOpen flag as
            // the disconnect balloon.
            if (!IsBalloonOpen)
            {
                TrayIcon.ShowBalloonTip(5000, "Disturbance detected!", args.Message, ToolTipIcon.Warning);
                IsBalloonOpen = true;
            }
        }
          
        private void checkAmbientLightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The result is discarded, but the check can still change
            // Settings.InfraredRoomSensitivity when the level is not Custom.
            CheckDisturbance();
        }

        private void registerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Runs registration with this product's version; only on success is the menu item
            // hidden and the window title reset.
            Register r = new Register(Application.ProductVersion, false, false, true);
            if(r.Successful)
            {
                registerToolStripMenuItem1.Visible = false;
                Text = "EyeRIS";
            }
        }

        private void drawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo wbsuite = new ProcessStartInfo();

            // The current directory is saved so it can be restored after the launch.
            var dir = Directory.GetCurrentDirectory();

            wbsuite.FileName = "IntelliSpace.exe";
           
            try
            {
                // The external program is started with the process working directory switched into
                // its subfolder, so it inherits that folder; both the folder and the file name are
                // relative to the current directory.
                Directory.SetCurrentDirectory("IntelliSpace");
                Process.Start(wbsuite);
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
                MessageBox.Show(LangSource.Get("StartingSPError"), LangSource.Get("Error"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            // Runs after the try/catch, so the previous directory is restored whether or not the
            // launch succeeded.
            Directory.SetCurrentDirectory(dir);
        }

        private void enableCursorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checking the item creates and starts a tracker if none exists; unchecking it
            // disposes the tracker and moves the pointer to screen point (0, 0).
            if (enableCursorToolStripMenuItem.Checked)
            {
                if (trackAndClick == null)
                {
                    trackAndClick = new TrackAndClick(Engine, CurrentBlobTransform, Settings, new HoldStrategy());
                    trackAndClick.Start();
                }
            }
            else
            {
                if (trackAndClick != null)
                {
                    trackAndClick.Dispose();
                    trackAndClick = null;
                    Mouse.Instance.Move(new System.Drawing.Point(0, 0));
                }
            }
        }

        private void enableMultitouchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reads the checked state from the item that raised the click, whichever menu it sits
            // in, and starts or kills the server to match.
            if ((sender as ToolStripMenuItem).Checked)
            {
                if (flosc == null)
                {
                    flosc = new FlashServer(Engine, CurrentBlobTransform);
                }
            }
            else
            {
                if (flosc != null)
                {
                    flosc.KillServer();
                    flosc = null;
                }
            }
        }

        private void importcalibitem_Click(object sender, EventArgs e)
        {
            // The import is delegated, and the calibration folder is passed as its destination.
            ChooseCalibrationForm.ImportCalibration(CalibOutputFolder);
        }

        /// <summary>
        /// Runs the check without the blob transform.
        /// </summary>
        private bool CheckDisturbance(ref bool ignored, bool ignoreEnabled)
        {
            return CheckDisturbance(ref ignored, ignoreEnabled, false);
        }

        /// <summary>
        /// Builds a checker for the current device and sensitivity level. It runs against the blob
        /// transform only when asked to and when one exists. It may adjust the level through ref,
        /// and only a non-Custom level is written back to Settings, so Custom mode is never
        /// replaced. The checker's Ignored flag is copied out for the caller.
        /// </summary>
        private bool CheckDisturbance(ref bool ignored, bool ignoreEnabled, bool useBlobTransform)
        {
            bool findOptimal = true;
            if (Settings.InfraredRoomSensitivity == InfraredSensitivity.Level.Custom)
            {
                findOptimal = false;
            }

            DisturbanceChecker checker = new DisturbanceChecker(Engine, CurrentDevice, findOptimal, Settings.InfraredRoomSensitivity);
            checker.IgnoreEnabled = ignoreEnabled;
            InfraredSensitivity.Level level = Settings.InfraredRoomSensitivity;
            bool result = false;
            if(useBlobTransform && CurrentBlobTransform != null)
            {                
                result = checker.run(ref level, CurrentBlobTransform);
            }
            else
            {
                result = checker.run(ref level);
            }
            if (findOptimal)
                Settings.InfraredRoomSensitivity = level;

            ignored = checker.Ignored;
            return result;
        }

        /// <summary>
        /// Used by the ambient light menu item: ignoring is allowed and the ignored flag is
        /// discarded.
        /// </summary>
        private bool CheckDisturbance()
        {
            bool ignored = false;
            return CheckDisturbance(ref ignored, true);
        }

        /// <summary>
        /// Each toolbar item and its tray twin receive the same localized string, looked up by key,
        /// so both menus show identical text.
        /// </summary>
        private void LoadLang()
        {
            settingsToolStripMenuItem1.Text = LangSource.Get("TBSettings");
            toolStripMenuItem2.Text = LangSource.Get("TBSettings");

            trackingMonitorToolStripMenuItem.Text = LangSource.Get("TBTrackingMon");
            toolStripMenuItem3.Text = LangSource.Get("TBTrackingMon");

            devicePropertiesToolStripMenuItem.Text = LangSource.Get("TBDevProp");
            toolStripMenuItem4.Text = LangSource.Get("TBDevProp");

            checkAmbientLightToolStripMenuItem.Text = LangSource.Get("TBCheckAmbL");
            toolStripMenuItem5.Text = LangSource.Get("TBCheckAmbL");

            rememberDeviceToolStripMenuItem.Text = LangSource.Get("TBRemDev");
            toolStripMenuItem6.Text = LangSource.Get("TBRemDev");

            blobSettingsToolStripMenuItem.Text = LangSource.Get("TBBlobSet");
            toolStripMenuItem7.Text = LangSource.Get("TBBlobSet");
            
            importcalibitem.Text = LangSource.Get("TBImpCal");
            toolStripMenuItem8.Text = LangSource.Get("TBImpCal");

            enableMultitouchToolStripMenuItem.Text = LangSource.Get("TBEnableMT");
            toolStripMenuItem9.Text = LangSource.Get("TBEnableMT");

            enableCursorToolStripMenuItem.Text = LangSource.Get("TBEnableCursor");
            toolStripMenuItem10.Text = LangSource.Get("TBEnableCursor");

            calibrateToolStripMenuItem.Text = LangSource.Get("CCalibrate");
            scratchPadToolStripMenuItem.Text = LangSource.Get("CScratchPad");
            toolStripMenuItem1.Text = LangSource.Get("CSettings");
            toolStripMenuItem11.Text = LangSource.Get("CAbout");
            keysToolStripMenuItem.Text = LangSource.Get("CKeys");
            mouseToolStripMenuItem.Text = LangSource.Get("CMouse");
            exitToolStripMenuItem.Text = LangSource.Get("CExit");

            aboutToolStripMenuItem.Text = LangSource.Get("TBAbout");
            registerToolStripMenuItem1.Text = LangSource.Get("TBRegister");
        }

        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The engine is shut down only if StartEngine created one.
            if(Engine != null)
            {
                SetActive(false);
                Engine.Stop();
                Engine.Dispose();
            }

            // Hiding and disposing the tray icon removes it from the notification area before the
            // process ends.
            TrayIcon.Visible = false;
            TrayIcon.Icon = null;
            TrayIcon.Dispose();

            // Environment.Exit ends the process even though MainForm_FormClosing cancels ordinary
            // closes while hasTray is true.
            Application.Exit();
            Environment.Exit(0);
        }

        private void LoadOptiBar()
        {
                      
        }

        /// <summary>
        /// Reverts to the uncalibrated state: the toolbar icon is reset, the transform is dropped,
        /// tracking is stopped and the engine's subtraction points are cleared.
        /// </summary>
        public void ResetCalibration()
        {
            calibrationToolStripMenuItem.Image = Resources.Calibration;
            CurrentBlobTransform = null;
            SetActive(false);
            mouseStripMenuItem.Enabled = false;
            Engine.SubstractionPoints = null;
        }  
    }
}
