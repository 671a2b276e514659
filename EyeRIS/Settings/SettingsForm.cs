/*
 * Edits the tracking engine's and the main form's settings in a modal dialog. The constructor
 * copies the current values into the controls and keeps the threshold, double-click delay and
 * history-point count so that Cancel can put them back. Several handlers change the running engine
 * at once: the sensitivity radios, the smoothing radios, the trackbar and the delay box. OK copies
 * every control into main.Settings and engine.Settings, writes the engine settings to
 * Tracking_Settings.xml in the calibration folder, saves the main settings and updates autostart.
 * Either button then disposes the form.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Windows.Forms;

using VisualTouch.Tracking;
using VisualTouch.Video;
using VisualTouch.Tracking.SaveFile;
using Utils.Settings;
using EyeRIS.Toolbar;
using System.IO;

namespace EyeRIS.Settings
{
    public partial class SettingsForm : Form
    {
        #region Instances
        /// <summary>
        /// Shared with the main form; handlers write to its Threshold, Settings and Dev while the
        /// dialog is open.
        /// </summary>
        AbstractTrackingEngine engine;
        /// <summary>
        /// Engine threshold when the dialog opened, restored by Cancel.
        /// </summary>
        float irStart;
        float doubleDelayStart;
        /// <summary>
        /// History-point count when the dialog opened, restored by Cancel.
        /// </summary>
        byte smoothPointsStart;
        MainForm main;
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SettingsForm));
        #endregion

        #region Construction
        /// <summary>
        /// Controls must exist before LoadLang and the value copies below, so InitializeComponent
        /// runs first.
        /// </summary>
        public SettingsForm(MainForm main, AbstractTrackingEngine engine)
        {
            this.engine = engine;
            this.main = main;
            InitializeComponent();
            LoadLang();
            loadCalibCheck.Checked = main.Settings.AutoCalibrate;
            loadPropCheck.Checked = main.Settings.AutoProperties;

            // Setting Checked raises smoothingOn_CheckedChanged, which writes 1 into
            // MaxHistoryPoints, so any positive count (for example 3) is already 1 when
            // smoothPointsStart is captured below.
            if (engine.Settings.MaxHistoryPoints > 0)
            {
                smoothingOff.Checked = false;
                smoothingOn.Checked = true;
            }
            else
            {
                smoothingOff.Checked = true;
                smoothingOn.Checked = false;
            }
            
            // Raises doubleClickDelayUpDown_ValueChanged, which writes the same value back into
            // main.Settings. A delay above 5000 would throw here, because the control's maximum is
            // 5000.
            doubleClickDelayUpDown.Value = (decimal)main.Settings.DoubleClickDelay;
            irStart = engine.Threshold;
            doubleDelayStart = main.Settings.DoubleClickDelay;
            smoothPointsStart = engine.Settings.MaxHistoryPoints;

            // Any level other than Low, High or Middle selects the Custom radio.
            InfraredSensitivity.Level level = main.Settings.InfraredRoomSensitivity;
            if (level == InfraredSensitivity.Level.Low)
            {
                lowsensradio.Checked = true;
            }
            else if (level == InfraredSensitivity.Level.High)
            {
                highsensradio.Checked = true;
            }
            else if (level == InfraredSensitivity.Level.Middle)
            {
                mediumradio.Checked = true;
            }
            else
            {
                customBtn.Checked = true;
            }

            // While the main form is active the sensitivity presets are locked;
            // ResetCalibrationBtn_Click unlocks them again.
            if (main.IsActive)
            {
                highsensradio.Enabled = false;
                lowsensradio.Enabled = false;
                mediumradio.Enabled = false;
                customBtn.Enabled = false;
            }

            // Autostart is handled only on Windows, and any exception is swallowed so the dialog
            // still opens. If the stored setting says autostart, it is registered again here.
            try
            {
                if (VisualTouch.Helper.OSHelper.GetCurrentOS() == VisualTouch.Helper.OS.Windows)
                {
                    AutoStarter.AutoStartManager mng = new AutoStarter.AutoStartManager();
                    if (mng.IsAutoStart())
                    {
                        AutoStartCheck.CheckState = CheckState.Checked;
                    }

                    if (main.Settings.AutoStart)
                    {
                        AutoStartCheck.Checked = true;
                        mng.SetAutoStart(true);
                    }
                }
                else
                {
                    AutoStartCheck.Enabled = false;
                }
            }
            catch
            {
            }

            // Off Windows 7 the hybrid group is disabled, but its radios still show main.IsHybrid.
            if (!Utils.OSInfo.Instance.IsWin7)
            {
                this.hybridmodebox.Enabled = false;
            }
            if (main.IsHybrid) this.hybridon.Checked = true;
            else this.hybridoff.Checked = true;

            // These handle Click rather than CheckedChanged, so the Checked assignments above do
            // not run them.
            this.customBtn.Click += new EventHandler(customBtn_Click);
            this.mediumradio.Click += new EventHandler(mediumradio_Click);

            // NumericUpDown throws if the stored point counts fall outside its range of 2 to 10.
            HorizontalCalibPointsUpDown.Value = main.Settings.hPoints;
            VerticalCalibPointsUpDown.Value = main.Settings.vPoints;
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Opens the EBCT dialog modally, filled from the device's current values: index 0 is
        /// exposure, 1 brightness and 3 contrast. The threshold goes in as an integer percentage,
        /// for example 0.85 becomes 85 and comes back as 0.85. Only engine.Settings receives the
        /// results, not the live engine.Threshold, and they are copied however the dialog was
        /// closed.
        /// </summary>
        private void customBtn_Click(object sender, EventArgs e)
        {
            if (customBtn.Checked)
            {
                EBCTSettings sett = new EBCTSettings(engine.Dev, engine);
                int[] sensSettings = InfraredSensitivity.GetValues(engine.Dev);
                sett.Brightness = sensSettings[1];
                sett.Contrast = sensSettings[3];
                sett.Exposure = sensSettings[0];
                sett.Threshold = (int)(engine.Threshold * 100);
                sett.InitHandlers();
                sett.ShowDialog();

                engine.Settings.Brightness = sett.Brightness;
                engine.Settings.Contrast = sett.Contrast;
                engine.Settings.Exposure = sett.Exposure;
                engine.Settings.Threshold = sett.Threshold / 100f;
            }
        }

        /// <summary>
        /// Inverted mapping: a slider value of 80 gives a threshold of 1 - 0.8 = 0.2.
        /// </summary>
        private void irSensBar_Scroll(object sender, EventArgs e)
        {
            engine.Threshold = 1f - (irSensBar.Value / 100f);
        }

        /// <summary>
        /// Re-applies the device values of the saved sensitivity level, which undoes any preset
        /// chosen live in this dialog. Brightness, contrast and exposure set through the Custom
        /// dialog are not restored.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            engine.Threshold = irStart;
            int[] sens = InfraredSensitivity.GetValues(main.Settings.InfraredRoomSensitivity);
            InfraredSensitivity.SetValues(engine.Dev, sens);
            main.Settings.DoubleClickDelay = doubleDelayStart;
            engine.Settings.MaxHistoryPoints = smoothPointsStart;
            Dispose();
        }

        /// <summary>
        /// Changes controls and the live threshold only; nothing is saved until OK. Setting Value
        /// does not raise Scroll, so the threshold that takes effect is the explicit 0.9. The
        /// smoothing and delay assignments do raise their handlers, which write 0 into the engine
        /// and main settings.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            irSensBar.Value = 80;
            engine.Threshold = 0.9f;
            smoothingOff.Checked = true;
            smoothingOn.Checked = false;
            loadCalibCheck.Checked = true;
            loadPropCheck.Checked = true;
            doubleClickDelayUpDown.Value = 0;
            AutoStartCheck.Checked = true;
        }

        /// <summary>
        /// Order matters: the sensitivity level is decided before the preset values are applied,
        /// and engine.Settings is complete before it is written to XML.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            if (hybridon.Checked)
            {
                main.IsHybrid = true;
            }
            else
            {
                main.IsHybrid = false;
            }

            main.Settings.DoubleClickDelay = (float)doubleClickDelayUpDown.Value;
            if (smoothingOn.Checked)
            {
                engine.Settings.MaxHistoryPoints = 1;
            }
            else
            {
                engine.Settings.MaxHistoryPoints = 0;
            }
            main.Settings.AutoCalibrate = loadCalibCheck.Checked;
            main.Settings.AutoProperties = loadPropCheck.Checked;
            main.Settings.AutoStart = AutoStartCheck.Checked;
            if (lowsensradio.Checked) main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Low;
            else if (highsensradio.Checked) main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.High;
            else if (mediumradio.Checked) main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Middle;
            else main.Settings.InfraredRoomSensitivity = InfraredSensitivity.Level.Custom;
            // Presets take the threshold from index 7 as a percentage, for example 85 gives 0.85,
            // and set both the saved and the live threshold. Custom keeps whatever the Custom
            // dialog stored.
            if (main.Settings.InfraredRoomSensitivity != InfraredSensitivity.Level.Custom)
            {
                int[] sens = InfraredSensitivity.GetValues(main.Settings.InfraredRoomSensitivity);
                engine.Settings.Threshold = (float)sens[7] / 100;
                engine.Threshold = (float)sens[7] / 100;
                InfraredSensitivity.SetValues(engine.Dev, sens);
            }
            // The byte cast cannot overflow, because the controls are limited to 2 to 10.
            main.Settings.hPoints = (byte)HorizontalCalibPointsUpDown.Value;
            main.Settings.vPoints = (byte)VerticalCalibPointsUpDown.Value;
            // If the XML write fails, a warning is shown but the main settings are still saved and
            // the dialog still closes.
            try
            {
                if (!Directory.Exists(MainForm.CalibOutputFolder))
                {
                    Directory.CreateDirectory(MainForm.CalibOutputFolder);
                }
                ObjectXMLWriter.write(engine.Settings, MainForm.CalibOutputFolder + "/Tracking_Settings.xml", typeof(TrackingEngineSettings));

            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
                MessageBox.Show(LangSource.Get("SavingCalibError"), LangSource.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Console.WriteLine(x.Message);
                Console.WriteLine(x.StackTrace);
            }
            main.Settings.Save();
            // Errors from the autostart manager are ignored, so the dialog still closes.
            try
            {
                AutoStarter.AutoStartManager mng = new AutoStarter.AutoStartManager();
                mng.SetAutoStart(AutoStartCheck.Checked);
            }
            catch
            {
            }
            Dispose();
        }

        private void loadCalibBtn_Click(object sender, EventArgs e)
        {
            main.LoadCalibration();
        }

        private delegate void ShowProps();

        private delegate void StopEngine();

        private void loadPropBtn_Click(object sender, EventArgs e)
        {
            main.LoadDeviceProperties();
        }

        /// <summary>
        /// Applied live so that the delay takes effect before OK; Cancel restores doubleDelayStart.
        /// </summary>
        private void doubleClickDelayUpDown_ValueChanged(object sender, EventArgs e)
        {
            main.Settings.DoubleClickDelay = (float)doubleClickDelayUpDown.Value;
        }
        
        private void ImportBtn_Click(object sender, EventArgs e)
        {
            ChooseCalibrationForm.ImportCalibration(MainForm.CalibOutputFolder);
        }

        /// <summary>
        /// Click fires even on a radio that is already checked; the Checked test only returns early
        /// when it is not checked. The threshold is updated only when the preset array has an index
        /// 7, but SetValues receives the array whatever its length.
        /// </summary>
        private void lowsensradio_Clicked(object sender, EventArgs e)
        {
            if (!lowsensradio.Checked) return;
            int[] sens = InfraredSensitivity.GetValues(InfraredSensitivity.Level.Low);
            if (sens != null && sens.Length > 7)
            {
                engine.Threshold = (float)sens[7] / 100;
            }
            InfraredSensitivity.SetValues(engine.Dev, sens);
        }

        private void highsensradio_Clicked(object sender, EventArgs e)
        {
            if (!highsensradio.Checked) return;
            int[] sens = InfraredSensitivity.GetValues(InfraredSensitivity.Level.High);
            if(sens != null && sens.Length > 7)
            {
                engine.Threshold = (float)sens[7] / 100;
            }
            InfraredSensitivity.SetValues(engine.Dev, sens);
        }

        private void mediumradio_Click(object sender, EventArgs e)
        {
            if (!mediumradio.Checked) return;
            int[] sens = InfraredSensitivity.GetValues(InfraredSensitivity.Level.Middle);
            if (sens != null && sens.Length > 7)
            {
                engine.Threshold = (float)sens[7] / 100;
            }
            InfraredSensitivity.SetValues(engine.Dev, sens);
        }

        /// <summary>
        /// CheckedChanged also fires on the radio being unchecked, so only the newly checked one
        /// writes the count.
        /// </summary>
        private void smoothingOn_CheckedChanged(object sender, EventArgs e)
        {
            if (smoothingOn.Checked)
            {
                engine.Settings.MaxHistoryPoints = 1;
            }
        }

        private void smoothingOff_CheckedChanged(object sender, EventArgs e)
        {
            if (smoothingOff.Checked)
            {
                engine.Settings.MaxHistoryPoints = 0;
            }
        }

        /// <summary>
        /// Replaces the designer texts with localized strings and must run after
        /// InitializeComponent.
        /// </summary>
        private void LoadLang()
        {
            this.SmoothingGroupBox.Text = LangSource.Get("SetSmoothing");
            this.smoothingOn.Text = LangSource.Get("SetOn");
            this.smoothingOff.Text = LangSource.Get("SetOff");

            this.hybridmodebox.Text = LangSource.Get("SetSTMTHybrid");
            this.hybridon.Text = LangSource.Get("SetOn");
            this.hybridoff.Text = LangSource.Get("SetOff");

            this.irSensBorder2.Text = LangSource.Get("SetInfraSens");
            this.lowsensradio.Text = LangSource.Get("SetLow");
            this.highsensradio.Text = LangSource.Get("SetHigh");
            this.customBtn.Text = LangSource.Get("SetCustom");

            this.calibBorder.Text = LangSource.Get("SetCalib");
            this.loadCalibCheck.Text = LangSource.Get("SetLoadCalib");

            this.AutoStartCheck.Text = LangSource.Get("SetRunStartup");

            this.okBtn.Text = LangSource.Get("SetOk");
            this.cancelBtn.Text = LangSource.Get("SetCancel");
            this.resetBtn.Text = LangSource.Get("SetReset");

            this.CalibPointsLabel.Text = LangSource.Get("CalibPointsLabel");

            this.ResetCalibrationBtn.Text = LangSource.Get("ResetCalibrationText");
            this.ManageCalBtn.Text = LangSource.Get("ManageSavedCal");
            this.Text = LangSource.Get("SettingsTitle");
        }

        /// <summary>
        /// Lifts the lock on the sensitivity presets that the constructor sets while the main form
        /// is active.
        /// </summary>
        private void ResetCalibrationBtn_Click(object sender, EventArgs e)
        {
            main.ResetCalibration();
            highsensradio.Enabled = true;
            lowsensradio.Enabled = true;
            mediumradio.Enabled = true;
            customBtn.Enabled = true;
        }

        /// <summary>
        /// At most one manager window stays open; opening another first closes the previous one.
        /// </summary>
        private CalibrationManager CalMgt = null;
        private void ManageCalBtn_Click(object sender, EventArgs e)
        {
            if (CalMgt != null)
            {
                CalMgt.Close();
            }
            CalMgt = new CalibrationManager(this);
            CalMgt.Show(this);

        }

        /// <summary>
        /// Loads the file, records it as LastCalibration and saves the main settings at once,
        /// whether or not the dialog later ends with OK or Cancel.
        /// </summary>
        public void LoadCalibration(string file)
        {
            main.LoadCalibration(file);
            main.Settings.LastCalibration = file;
            main.Settings.Save();
        }


        #endregion
    }
}
