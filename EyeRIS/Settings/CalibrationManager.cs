/*
 * A dialog that lists the .calib files in MainForm.CalibOutputFolder, sorted by path and shown
 * without their extension. Load or a double-click passes the selected file's full path to
 * SettingsForm.LoadCalibration and closes the dialog. Close or Escape closes it without loading
 * anything.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EyeRIS.Toolbar;

namespace EyeRIS.Settings
{
    /// <summary>
    /// Lists the saved calibrations and loads the chosen one
    /// </summary>
    public class CalibrationManager : Form
    {
        private SettingsForm settingsForm;
        private string[] files;

        private System.ComponentModel.IContainer components;
        private ListBox calibList;
        private Button loadBtn;
        private Button closeBtn;

        public CalibrationManager(SettingsForm settingsForm)
        {
            this.settingsForm = settingsForm;
            InitializeComponent();
            // Files and list items are built in the same order, so a list index maps straight into
            // files; a missing folder gives an empty list with nothing selected.
            files = Directory.Exists(MainForm.CalibOutputFolder)
                ? Directory.GetFiles(MainForm.CalibOutputFolder, "*.calib").OrderBy(f => f).ToArray()
                : new string[0];
            calibList.Items.AddRange(files.Select(f => (object)Path.GetFileNameWithoutExtension(f)).ToArray());
            if (files.Length > 0)
                calibList.SelectedIndex = 0;
        }

        private void loadBtn_Click(object sender, EventArgs e)
        {
            // Guards the case with no selection, such as an empty list.
            if (calibList.SelectedIndex < 0)
                return;
            settingsForm.LoadCalibration(files[calibList.SelectedIndex]);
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
            this.calibList = new System.Windows.Forms.ListBox();
            this.loadBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // calibList
            // 
            this.calibList.Location = new System.Drawing.Point(12, 12);
            this.calibList.Name = "calibList";
            this.calibList.Size = new System.Drawing.Size(240, 121);
            this.calibList.TabIndex = 0;
            this.calibList.DoubleClick += new System.EventHandler(this.loadBtn_Click);
            // 
            // loadBtn
            // 
            this.loadBtn.Location = new System.Drawing.Point(96, 141);
            this.loadBtn.Name = "loadBtn";
            this.loadBtn.Size = new System.Drawing.Size(75, 23);
            this.loadBtn.TabIndex = 1;
            this.loadBtn.Text = "Load";
            this.loadBtn.UseVisualStyleBackColor = true;
            this.loadBtn.Click += new System.EventHandler(this.loadBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(177, 141);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 2;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += (s, e) => Close();
            // 
            // CalibrationManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new System.Drawing.Size(264, 176);
            this.Controls.Add(this.calibList);
            this.Controls.Add(this.loadBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Saved calibrations";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
