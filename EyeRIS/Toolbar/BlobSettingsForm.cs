/*
 * A dialog that edits the engine's MinBlobSize and MaxBlobSize. It reads both values when it is
 * built and writes them back only when OK is clicked, so closing the dialog any other way leaves
 * the engine unchanged.
 */
using System;
using System.Windows.Forms;
using VisualTouch.Tracking;

namespace EyeRIS.Toolbar
{
    /// <summary>
    /// The engine's blob size bounds
    /// </summary>
    public class BlobSettingsForm : Form
    {
        private AbstractTrackingEngine engine;

        private System.ComponentModel.IContainer components;
        private Label minLabel;
        private Label maxLabel;
        private NumericUpDown minUpDown;
        private NumericUpDown maxUpDown;
        private Button okBtn;

        public BlobSettingsForm(AbstractTrackingEngine engine)
        {
            this.engine = engine;
            InitializeComponent();
            // The engine values must lie in the designer's range of 0..100000, because
            // NumericUpDown.Value rejects anything outside its range.
            minUpDown.Value = engine.MinBlobSize;
            maxUpDown.Value = engine.MaxBlobSize;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Both values are written only here, so the engine keeps its old bounds while the user
            // edits.
            engine.MinBlobSize = (int)minUpDown.Value;
            engine.MaxBlobSize = (int)maxUpDown.Value;
            Close();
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
            this.minLabel = new System.Windows.Forms.Label();
            this.maxLabel = new System.Windows.Forms.Label();
            this.minUpDown = new System.Windows.Forms.NumericUpDown();
            this.maxUpDown = new System.Windows.Forms.NumericUpDown();
            this.okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels
            // 
            this.minLabel.Location = new System.Drawing.Point(12, 14);
            this.minLabel.Name = "minLabel";
            this.minLabel.Size = new System.Drawing.Size(100, 20);
            this.minLabel.Text = "Min blob size:";
            this.maxLabel.Location = new System.Drawing.Point(12, 40);
            this.maxLabel.Name = "maxLabel";
            this.maxLabel.Size = new System.Drawing.Size(100, 20);
            this.maxLabel.Text = "Max blob size:";
            // 
            // up-downs
            // 
            this.minUpDown.Location = new System.Drawing.Point(118, 12);
            this.minUpDown.Maximum = 100000;
            this.minUpDown.Name = "minUpDown";
            this.minUpDown.Size = new System.Drawing.Size(80, 20);
            this.maxUpDown.Location = new System.Drawing.Point(118, 38);
            this.maxUpDown.Maximum = 100000;
            this.maxUpDown.Name = "maxUpDown";
            this.maxUpDown.Size = new System.Drawing.Size(80, 20);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(123, 68);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // BlobSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(210, 103);
            this.Controls.Add(this.minLabel);
            this.Controls.Add(this.maxLabel);
            this.Controls.Add(this.minUpDown);
            this.Controls.Add(this.maxUpDown);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BlobSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Blob Settings";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
