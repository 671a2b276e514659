/*
 * A dialog with four track bars for the camera and tracking settings. The constructor takes the
 * exposure, brightness and contrast ranges from the device's MIN and MAX values, while the
 * threshold bar is fixed at 0..100 by the designer. The caller first sets the properties, which
 * are clamped into range, and then calls InitHandlers. Only after that does moving a bar write the
 * value to the device or the engine. Values set before InitHandlers therefore never reach the
 * device. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using CNX.VideoDev;
using VisualTouch.Tracking;

namespace EyeRIS.Settings
{
    /// <summary>
    /// Custom camera settings: exposure, brightness, contrast and the tracking threshold, applied to
    /// the device and the engine while they are moved
    /// </summary>
    public class EBCTSettings : Form
    {
        private VideoDevice dev;
        private AbstractTrackingEngine engine;

        private System.ComponentModel.IContainer components;
        private Label exposureLabel;
        private Label brightnessLabel;
        private Label contrastLabel;
        private Label thresholdLabel;
        private TrackBar exposureBar;
        private TrackBar brightnessBar;
        private TrackBar contrastBar;
        private TrackBar thresholdBar;
        private Button okBtn;

        public EBCTSettings(VideoDevice dev, AbstractTrackingEngine engine)
        {
            this.dev = dev;
            this.engine = engine;
            InitializeComponent();
            // Ranges must be set before any value is assigned, because Clamp reads the bar's
            // Minimum and Maximum.
            SetRange(exposureBar, CNX.VideoDev.Enums.PropertyValue.Exposure);
            SetRange(brightnessBar, CNX.VideoDev.Enums.PropertyValue.Brightness);
            SetRange(contrastBar, CNX.VideoDev.Enums.PropertyValue.Contrast);
        }

        private void SetRange(TrackBar bar, CNX.VideoDev.Enums.PropertyValue property)
        {
            bar.Minimum = dev.GetPropertyValue(property, CNX.VideoDev.Enums.PropertyType.MIN);
            bar.Maximum = dev.GetPropertyValue(property, CNX.VideoDev.Enums.PropertyType.MAX);
            // Aims for about 20 ticks but never fewer than 1 apart, e.g. 0..255 gives 12, and
            // -11..-2 gives 9/20 = 0, raised to 1.
            bar.TickFrequency = Math.Max(1, (bar.Maximum - bar.Minimum) / 20);
        }

        public int Exposure
        {
            get { return exposureBar.Value; }
            // Clamping keeps TrackBar.Value from throwing on an out-of-range value.
            set { exposureBar.Value = Clamp(exposureBar, value); }
        }

        public int Brightness
        {
            get { return brightnessBar.Value; }
            set { brightnessBar.Value = Clamp(brightnessBar, value); }
        }

        public int Contrast
        {
            get { return contrastBar.Value; }
            set { contrastBar.Value = Clamp(contrastBar, value); }
        }

        public int Threshold
        {
            get { return thresholdBar.Value; }
            set { thresholdBar.Value = Clamp(thresholdBar, value); }
        }

        /// <summary>
        /// Applies each value to the device and the engine as it is moved (call it after setting the values)
        /// </summary>
        public void InitHandlers()
        {
            // Each handler reads its property back, so the device receives the bar's in-range
            // value as an absolute setting.
            exposureBar.ValueChanged += (s, e) => dev.SetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Exposure, Exposure, CNX.VideoDev.ValueType.Absolute);
            brightnessBar.ValueChanged += (s, e) => dev.SetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Brightness, Brightness, CNX.VideoDev.ValueType.Absolute);
            contrastBar.ValueChanged += (s, e) => dev.SetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Contrast, Contrast, CNX.VideoDev.ValueType.Absolute);
            // Maps the bar's 0..100 to the engine's fractional threshold, e.g. 35 becomes 0.35.
            thresholdBar.ValueChanged += (s, e) => engine.Threshold = Threshold / 100f;
        }

        private static int Clamp(TrackBar bar, int value)
        {
            // For a bar of 0..100, 150 becomes 100 and -5 becomes 0.
            return Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.exposureLabel = new System.Windows.Forms.Label();
            this.brightnessLabel = new System.Windows.Forms.Label();
            this.contrastLabel = new System.Windows.Forms.Label();
            this.thresholdLabel = new System.Windows.Forms.Label();
            this.exposureBar = new System.Windows.Forms.TrackBar();
            this.brightnessBar = new System.Windows.Forms.TrackBar();
            this.contrastBar = new System.Windows.Forms.TrackBar();
            this.thresholdBar = new System.Windows.Forms.TrackBar();
            this.okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels
            // 
            this.exposureLabel.Location = new System.Drawing.Point(12, 15);
            this.exposureLabel.Name = "exposureLabel";
            this.exposureLabel.Size = new System.Drawing.Size(80, 20);
            this.exposureLabel.Text = "Exposure:";
            this.brightnessLabel.Location = new System.Drawing.Point(12, 60);
            this.brightnessLabel.Name = "brightnessLabel";
            this.brightnessLabel.Size = new System.Drawing.Size(80, 20);
            this.brightnessLabel.Text = "Brightness:";
            this.contrastLabel.Location = new System.Drawing.Point(12, 105);
            this.contrastLabel.Name = "contrastLabel";
            this.contrastLabel.Size = new System.Drawing.Size(80, 20);
            this.contrastLabel.Text = "Contrast:";
            this.thresholdLabel.Location = new System.Drawing.Point(12, 150);
            this.thresholdLabel.Name = "thresholdLabel";
            this.thresholdLabel.Size = new System.Drawing.Size(80, 20);
            this.thresholdLabel.Text = "Threshold:";
            // 
            // track bars
            // 
            this.exposureBar.Location = new System.Drawing.Point(95, 10);
            this.exposureBar.Name = "exposureBar";
            this.exposureBar.Size = new System.Drawing.Size(250, 45);
            this.brightnessBar.Location = new System.Drawing.Point(95, 55);
            this.brightnessBar.Name = "brightnessBar";
            this.brightnessBar.Size = new System.Drawing.Size(250, 45);
            this.contrastBar.Location = new System.Drawing.Point(95, 100);
            this.contrastBar.Name = "contrastBar";
            this.contrastBar.Size = new System.Drawing.Size(250, 45);
            this.thresholdBar.Location = new System.Drawing.Point(95, 145);
            this.thresholdBar.Maximum = 100;
            this.thresholdBar.Name = "thresholdBar";
            this.thresholdBar.Size = new System.Drawing.Size(250, 45);
            this.thresholdBar.TickFrequency = 5;
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(270, 195);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // EBCTSettings
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 230);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.exposureLabel, this.brightnessLabel, this.contrastLabel, this.thresholdLabel,
            this.exposureBar, this.brightnessBar, this.contrastBar, this.thresholdBar, this.okBtn});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EBCTSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Custom camera settings";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
