/*
 * Holds the main calibration and tracking preferences as public fields with defaults. Save writes
 * the whole object to Main_Settings.xml in the calibration output folder through ObjectXMLWriter.
 * A failed write is logged at debug level and shown to the user as a localized warning instead of
 * being thrown.
 */
using System;
using Utils;
using Utils.Settings;
using Utils.Calibration;
using System.Windows.Forms;
using EyeRIS.Toolbar;

namespace EyeRIS.Settings.SaveFile
{
    /// <summary>
    /// Class in charge of data related to the Calibration
    /// </summary>
    public class MainSettings
    {
        public VisualTouch.Video.Format CurrentFormat;
        public string LastCalibration;
        public bool AutoProperties = true;
        public bool AutoCalibrate = true;
        /// <summary>
        /// Milliseconds: TrackAndClick compares it with the time since the previous touch began.
        /// </summary>
        public float DoubleClickDelay = 1000;
        public bool AutoStart=true;
        /// <summary>
        /// Pixels per axis: a second touch must land strictly closer than this in both X and Y to
        /// count as a double click.
        /// </summary>
        public int DoubleClickTolerance = 10;
        public VisualTouch.Video.InfraredSensitivity.Level InfraredRoomSensitivity = VisualTouch.Video.InfraredSensitivity.Level.Middle;
        public bool IsHybrid = true;
        public byte hPoints = 3, vPoints = 3;
        public bool IsSubstraction = true;      //default = true;
        public bool IsBlobSizeFilter = true;    //default = true;

        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainSettings));

        public MainSettings()
        { 
        }

        public void Save()
        {
            try
            {
                ObjectXMLWriter.write(this, MainForm.CalibOutputFolder + "/Main_Settings.xml", typeof(MainSettings));
            }
            catch (Exception e)
            {
                log.Debug(e.Message);
                log.Debug(e.StackTrace);
                MessageBox.Show(LangSource.Get("SavingCalibError"), LangSource.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
