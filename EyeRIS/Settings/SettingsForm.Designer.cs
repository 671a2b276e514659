namespace EyeRIS.Settings
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.ResetCalibrationBtn = new System.Windows.Forms.Button();
            this.irSensBar = new System.Windows.Forms.TrackBar();
            this.irSensBorder = new System.Windows.Forms.GroupBox();
            this.videoBorder = new System.Windows.Forms.GroupBox();
            this.loadPropBtn = new System.Windows.Forms.Button();
            this.loadPropCheck = new System.Windows.Forms.CheckBox();
            this.propBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.doubleClickDelayUpDown = new System.Windows.Forms.NumericUpDown();
            this.formatBox = new System.Windows.Forms.ComboBox();
            this.calibBorder = new System.Windows.Forms.GroupBox();
            this.ManageCalBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.VerticalCalibPointsUpDown = new System.Windows.Forms.NumericUpDown();
            this.HorizontalCalibPointsUpDown = new System.Windows.Forms.NumericUpDown();
            this.CalibPointsLabel = new System.Windows.Forms.Label();
            this.loadCalibCheck = new System.Windows.Forms.CheckBox();
            this.buttonBorder = new System.Windows.Forms.GroupBox();
            this.resetBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.SmoothingGroupBox = new System.Windows.Forms.GroupBox();
            this.smoothingOff = new System.Windows.Forms.RadioButton();
            this.smoothingOn = new System.Windows.Forms.RadioButton();
            this.AutoStartCheck = new System.Windows.Forms.CheckBox();
            this.irSensBorder2 = new System.Windows.Forms.GroupBox();
            this.mediumradio = new System.Windows.Forms.RadioButton();
            this.customBtn = new System.Windows.Forms.RadioButton();
            this.highsensradio = new System.Windows.Forms.RadioButton();
            this.lowsensradio = new System.Windows.Forms.RadioButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.hybridmodebox = new System.Windows.Forms.GroupBox();
            this.hybridoff = new System.Windows.Forms.RadioButton();
            this.hybridon = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.irSensBar)).BeginInit();
            this.irSensBorder.SuspendLayout();
            this.videoBorder.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.doubleClickDelayUpDown)).BeginInit();
            this.calibBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalCalibPointsUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalCalibPointsUpDown)).BeginInit();
            this.buttonBorder.SuspendLayout();
            this.SmoothingGroupBox.SuspendLayout();
            this.irSensBorder2.SuspendLayout();
            this.hybridmodebox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ResetCalibrationBtn
            // 
            this.ResetCalibrationBtn.Location = new System.Drawing.Point(7, 73);
            this.ResetCalibrationBtn.Name = "ResetCalibrationBtn";
            this.ResetCalibrationBtn.Size = new System.Drawing.Size(274, 23);
            this.ResetCalibrationBtn.TabIndex = 7;
            this.ResetCalibrationBtn.Text = "Reset current calibration";
            this.ResetCalibrationBtn.UseVisualStyleBackColor = true;
            this.ResetCalibrationBtn.Click += new System.EventHandler(this.ResetCalibrationBtn_Click);
            // 
            // irSensBar
            // 
            this.irSensBar.Location = new System.Drawing.Point(6, 19);
            this.irSensBar.Maximum = 100;
            this.irSensBar.Name = "irSensBar";
            this.irSensBar.Size = new System.Drawing.Size(274, 45);
            this.irSensBar.TabIndex = 0;
            this.irSensBar.TickFrequency = 10;
            this.irSensBar.Scroll += new System.EventHandler(this.irSensBar_Scroll);
            // 
            // irSensBorder
            // 
            this.irSensBorder.Controls.Add(this.irSensBar);
            this.irSensBorder.Location = new System.Drawing.Point(306, 72);
            this.irSensBorder.Name = "irSensBorder";
            this.irSensBorder.Size = new System.Drawing.Size(286, 72);
            this.irSensBorder.TabIndex = 1;
            this.irSensBorder.TabStop = false;
            this.irSensBorder.Text = "Infrared Sensitivity";
            this.irSensBorder.Visible = false;
            // 
            // videoBorder
            // 
            this.videoBorder.Controls.Add(this.loadPropBtn);
            this.videoBorder.Controls.Add(this.loadPropCheck);
            this.videoBorder.Controls.Add(this.propBtn);
            this.videoBorder.Controls.Add(this.groupBox1);
            this.videoBorder.Controls.Add(this.formatBox);
            this.videoBorder.Location = new System.Drawing.Point(306, 237);
            this.videoBorder.Name = "videoBorder";
            this.videoBorder.Size = new System.Drawing.Size(286, 110);
            this.videoBorder.TabIndex = 2;
            this.videoBorder.TabStop = false;
            this.videoBorder.Text = "Video";
            this.videoBorder.Visible = false;
            // 
            // loadPropBtn
            // 
            this.loadPropBtn.Location = new System.Drawing.Point(205, 76);
            this.loadPropBtn.Name = "loadPropBtn";
            this.loadPropBtn.Size = new System.Drawing.Size(75, 23);
            this.loadPropBtn.TabIndex = 3;
            this.loadPropBtn.Text = "Load now";
            this.loadPropBtn.UseVisualStyleBackColor = true;
            this.loadPropBtn.Visible = false;
            this.loadPropBtn.Click += new System.EventHandler(this.loadPropBtn_Click);
            // 
            // loadPropCheck
            // 
            this.loadPropCheck.AutoSize = true;
            this.loadPropCheck.Checked = true;
            this.loadPropCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.loadPropCheck.Location = new System.Drawing.Point(6, 80);
            this.loadPropCheck.Name = "loadPropCheck";
            this.loadPropCheck.Size = new System.Drawing.Size(149, 17);
            this.loadPropCheck.TabIndex = 2;
            this.loadPropCheck.Text = "Load properties on startup";
            this.loadPropCheck.UseVisualStyleBackColor = true;
            this.loadPropCheck.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.doubleClickDelayUpDown);
            this.groupBox1.Location = new System.Drawing.Point(22, 63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(287, 47);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Double Click Delay";
            this.groupBox1.Visible = false;
            // 
            // doubleClickDelayUpDown
            // 
            this.doubleClickDelayUpDown.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.doubleClickDelayUpDown.Location = new System.Drawing.Point(83, 19);
            this.doubleClickDelayUpDown.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.doubleClickDelayUpDown.Name = "doubleClickDelayUpDown";
            this.doubleClickDelayUpDown.Size = new System.Drawing.Size(120, 20);
            this.doubleClickDelayUpDown.TabIndex = 0;
            this.doubleClickDelayUpDown.ValueChanged += new System.EventHandler(this.doubleClickDelayUpDown_ValueChanged);
            // 
            // formatBox
            // 
            this.formatBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatBox.FormattingEnabled = true;
            this.formatBox.Location = new System.Drawing.Point(6, 19);
            this.formatBox.Name = "formatBox";
            this.formatBox.Size = new System.Drawing.Size(274, 21);
            this.formatBox.TabIndex = 0;
            // 
            // calibBorder
            // 
            this.calibBorder.Controls.Add(this.ManageCalBtn);
            this.calibBorder.Controls.Add(this.ResetCalibrationBtn);
            this.calibBorder.Controls.Add(this.label2);
            this.calibBorder.Controls.Add(this.VerticalCalibPointsUpDown);
            this.calibBorder.Controls.Add(this.HorizontalCalibPointsUpDown);
            this.calibBorder.Controls.Add(this.CalibPointsLabel);
            this.calibBorder.Controls.Add(this.loadCalibCheck);
            this.calibBorder.Location = new System.Drawing.Point(11, 12);
            this.calibBorder.Name = "calibBorder";
            this.calibBorder.Size = new System.Drawing.Size(287, 136);
            this.calibBorder.TabIndex = 3;
            this.calibBorder.TabStop = false;
            this.calibBorder.Text = "Calibration";
            // 
            // ManageCalBtn
            // 
            this.ManageCalBtn.Location = new System.Drawing.Point(7, 44);
            this.ManageCalBtn.Name = "ManageCalBtn";
            this.ManageCalBtn.Size = new System.Drawing.Size(274, 23);
            this.ManageCalBtn.TabIndex = 8;
            this.ManageCalBtn.Text = "Manage saved calibrations";
            this.ManageCalBtn.UseVisualStyleBackColor = true;
            this.ManageCalBtn.Click += new System.EventHandler(this.ManageCalBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(108, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "x";
            // 
            // VerticalCalibPointsUpDown
            // 
            this.VerticalCalibPointsUpDown.Location = new System.Drawing.Point(126, 106);
            this.VerticalCalibPointsUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.VerticalCalibPointsUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.VerticalCalibPointsUpDown.Name = "VerticalCalibPointsUpDown";
            this.VerticalCalibPointsUpDown.Size = new System.Drawing.Size(46, 20);
            this.VerticalCalibPointsUpDown.TabIndex = 5;
            this.VerticalCalibPointsUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // HorizontalCalibPointsUpDown
            // 
            this.HorizontalCalibPointsUpDown.Location = new System.Drawing.Point(56, 106);
            this.HorizontalCalibPointsUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.HorizontalCalibPointsUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.HorizontalCalibPointsUpDown.Name = "HorizontalCalibPointsUpDown";
            this.HorizontalCalibPointsUpDown.Size = new System.Drawing.Size(46, 20);
            this.HorizontalCalibPointsUpDown.TabIndex = 4;
            this.HorizontalCalibPointsUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // CalibPointsLabel
            // 
            this.CalibPointsLabel.AutoSize = true;
            this.CalibPointsLabel.Location = new System.Drawing.Point(11, 108);
            this.CalibPointsLabel.Name = "CalibPointsLabel";
            this.CalibPointsLabel.Size = new System.Drawing.Size(39, 13);
            this.CalibPointsLabel.TabIndex = 3;
            this.CalibPointsLabel.Text = "Points:";
            // 
            // loadCalibCheck
            // 
            this.loadCalibCheck.AutoSize = true;
            this.loadCalibCheck.Location = new System.Drawing.Point(7, 20);
            this.loadCalibCheck.Name = "loadCalibCheck";
            this.loadCalibCheck.Size = new System.Drawing.Size(152, 17);
            this.loadCalibCheck.TabIndex = 0;
            this.loadCalibCheck.Text = "Load Calibration on startup";
            this.loadCalibCheck.UseVisualStyleBackColor = true;
            // 
            // buttonBorder
            // 
            this.buttonBorder.Controls.Add(this.resetBtn);
            this.buttonBorder.Controls.Add(this.cancelBtn);
            this.buttonBorder.Controls.Add(this.okBtn);
            this.buttonBorder.Location = new System.Drawing.Point(-8, 273);
            this.buttonBorder.Name = "buttonBorder";
            this.buttonBorder.Size = new System.Drawing.Size(325, 47);
            this.buttonBorder.TabIndex = 4;
            this.buttonBorder.TabStop = false;
            // 
            // resetBtn
            // 
            this.resetBtn.Location = new System.Drawing.Point(200, 13);
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new System.Drawing.Size(85, 23);
            this.resetBtn.TabIndex = 2;
            this.resetBtn.Text = "Reset";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(119, 13);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(38, 13);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // SmoothingGroupBox
            // 
            this.SmoothingGroupBox.Controls.Add(this.smoothingOff);
            this.SmoothingGroupBox.Controls.Add(this.smoothingOn);
            this.SmoothingGroupBox.Location = new System.Drawing.Point(12, -28);
            this.SmoothingGroupBox.Name = "SmoothingGroupBox";
            this.SmoothingGroupBox.Size = new System.Drawing.Size(99, 45);
            this.SmoothingGroupBox.TabIndex = 6;
            this.SmoothingGroupBox.TabStop = false;
            this.SmoothingGroupBox.Text = "Smoothing";
            this.SmoothingGroupBox.Visible = false;
            // 
            // smoothingOff
            // 
            this.smoothingOff.AutoSize = true;
            this.smoothingOff.Location = new System.Drawing.Point(53, 19);
            this.smoothingOff.Name = "smoothingOff";
            this.smoothingOff.Size = new System.Drawing.Size(39, 17);
            this.smoothingOff.TabIndex = 1;
            this.smoothingOff.TabStop = true;
            this.smoothingOff.Text = "Off";
            this.smoothingOff.UseVisualStyleBackColor = true;
            this.smoothingOff.CheckedChanged += new System.EventHandler(this.smoothingOff_CheckedChanged);
            // 
            // smoothingOn
            // 
            this.smoothingOn.AutoSize = true;
            this.smoothingOn.Location = new System.Drawing.Point(8, 19);
            this.smoothingOn.Name = "smoothingOn";
            this.smoothingOn.Size = new System.Drawing.Size(39, 17);
            this.smoothingOn.TabIndex = 0;
            this.smoothingOn.TabStop = true;
            this.smoothingOn.Text = "On";
            this.smoothingOn.UseVisualStyleBackColor = true;
            this.smoothingOn.CheckedChanged += new System.EventHandler(this.smoothingOn_CheckedChanged);
            // 
            // AutoStartCheck
            // 
            this.AutoStartCheck.AutoSize = true;
            this.AutoStartCheck.Location = new System.Drawing.Point(11, 258);
            this.AutoStartCheck.Name = "AutoStartCheck";
            this.AutoStartCheck.Size = new System.Drawing.Size(131, 17);
            this.AutoStartCheck.TabIndex = 7;
            this.AutoStartCheck.Text = "Run on system startup";
            this.AutoStartCheck.UseVisualStyleBackColor = true;
            // 
            // irSensBorder2
            // 
            this.irSensBorder2.Controls.Add(this.mediumradio);
            this.irSensBorder2.Controls.Add(this.customBtn);
            this.irSensBorder2.Controls.Add(this.highsensradio);
            this.irSensBorder2.Controls.Add(this.lowsensradio);
            this.irSensBorder2.Location = new System.Drawing.Point(11, 154);
            this.irSensBorder2.Name = "irSensBorder2";
            this.irSensBorder2.Size = new System.Drawing.Size(285, 47);
            this.irSensBorder2.TabIndex = 8;
            this.irSensBorder2.TabStop = false;
            this.irSensBorder2.Text = "EyeRIS Sensitivity";
            // 
            // mediumradio
            // 
            this.mediumradio.AutoSize = true;
            this.mediumradio.Location = new System.Drawing.Point(58, 19);
            this.mediumradio.Name = "mediumradio";
            this.mediumradio.Size = new System.Drawing.Size(62, 17);
            this.mediumradio.TabIndex = 3;
            this.mediumradio.TabStop = true;
            this.mediumradio.Text = "Medium";
            this.mediumradio.UseVisualStyleBackColor = true;
            // 
            // customBtn
            // 
            this.customBtn.AutoSize = true;
            this.customBtn.Location = new System.Drawing.Point(179, 19);
            this.customBtn.Name = "customBtn";
            this.customBtn.Size = new System.Drawing.Size(69, 17);
            this.customBtn.TabIndex = 2;
            this.customBtn.TabStop = true;
            this.customBtn.Text = "Custom...";
            this.customBtn.UseVisualStyleBackColor = true;
            // 
            // highsensradio
            // 
            this.highsensradio.AutoSize = true;
            this.highsensradio.Location = new System.Drawing.Point(126, 19);
            this.highsensradio.Name = "highsensradio";
            this.highsensradio.Size = new System.Drawing.Size(47, 17);
            this.highsensradio.TabIndex = 1;
            this.highsensradio.TabStop = true;
            this.highsensradio.Text = "High";
            this.highsensradio.UseVisualStyleBackColor = true;
            this.highsensradio.Click += new System.EventHandler(this.highsensradio_Clicked);
            // 
            // lowsensradio
            // 
            this.lowsensradio.AutoSize = true;
            this.lowsensradio.Location = new System.Drawing.Point(7, 19);
            this.lowsensradio.Name = "lowsensradio";
            this.lowsensradio.Size = new System.Drawing.Size(45, 17);
            this.lowsensradio.TabIndex = 0;
            this.lowsensradio.TabStop = true;
            this.lowsensradio.Text = "Low";
            this.lowsensradio.UseVisualStyleBackColor = true;
            this.lowsensradio.Click += new System.EventHandler(this.lowsensradio_Clicked);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(13, 278);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(76, 20);
            this.textBox1.TabIndex = 9;
            this.textBox1.Text = "0";
            this.textBox1.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(95, 277);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(75, 20);
            this.textBox2.TabIndex = 10;
            this.textBox2.Text = "0";
            this.textBox2.Visible = false;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(176, 277);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(77, 20);
            this.textBox3.TabIndex = 13;
            this.textBox3.Text = "0";
            this.textBox3.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 306);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Param D";
            this.label8.Visible = false;
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(12, 325);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(77, 20);
            this.textBox4.TabIndex = 15;
            this.textBox4.Text = "0";
            this.textBox4.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(95, 306);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "Param E";
            this.label9.Visible = false;
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(95, 325);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(77, 20);
            this.textBox5.TabIndex = 17;
            this.textBox5.Text = "0";
            this.textBox5.Visible = false;
            // 
            // hybridmodebox
            // 
            this.hybridmodebox.Controls.Add(this.hybridoff);
            this.hybridmodebox.Controls.Add(this.hybridon);
            this.hybridmodebox.Location = new System.Drawing.Point(11, 207);
            this.hybridmodebox.Name = "hybridmodebox";
            this.hybridmodebox.Size = new System.Drawing.Size(181, 44);
            this.hybridmodebox.TabIndex = 19;
            this.hybridmodebox.TabStop = false;
            this.hybridmodebox.Text = "Single-/Multi-Touch Hybridmode";
            // 
            // hybridoff
            // 
            this.hybridoff.AutoSize = true;
            this.hybridoff.Location = new System.Drawing.Point(53, 18);
            this.hybridoff.Name = "hybridoff";
            this.hybridoff.Size = new System.Drawing.Size(39, 17);
            this.hybridoff.TabIndex = 1;
            this.hybridoff.TabStop = true;
            this.hybridoff.Text = "Off";
            this.hybridoff.UseVisualStyleBackColor = true;
            // 
            // hybridon
            // 
            this.hybridon.AutoSize = true;
            this.hybridon.Location = new System.Drawing.Point(8, 18);
            this.hybridon.Name = "hybridon";
            this.hybridon.Size = new System.Drawing.Size(39, 17);
            this.hybridon.TabIndex = 0;
            this.hybridon.TabStop = true;
            this.hybridon.Text = "On";
            this.hybridon.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(310, 316);
            this.Controls.Add(this.hybridmodebox);
            this.Controls.Add(this.buttonBorder);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.irSensBorder2);
            this.Controls.Add(this.AutoStartCheck);
            this.Controls.Add(this.SmoothingGroupBox);
            this.Controls.Add(this.videoBorder);
            this.Controls.Add(this.calibBorder);
            this.Controls.Add(this.irSensBorder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.irSensBar)).EndInit();
            this.irSensBorder.ResumeLayout(false);
            this.irSensBorder.PerformLayout();
            this.videoBorder.ResumeLayout(false);
            this.videoBorder.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.doubleClickDelayUpDown)).EndInit();
            this.calibBorder.ResumeLayout(false);
            this.calibBorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VerticalCalibPointsUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HorizontalCalibPointsUpDown)).EndInit();
            this.buttonBorder.ResumeLayout(false);
            this.SmoothingGroupBox.ResumeLayout(false);
            this.SmoothingGroupBox.PerformLayout();
            this.irSensBorder2.ResumeLayout(false);
            this.irSensBorder2.PerformLayout();
            this.hybridmodebox.ResumeLayout(false);
            this.hybridmodebox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TrackBar irSensBar;
        private System.Windows.Forms.GroupBox irSensBorder;
        private System.Windows.Forms.GroupBox videoBorder;
        private System.Windows.Forms.Button propBtn;
        private System.Windows.Forms.ComboBox formatBox;
        private System.Windows.Forms.GroupBox calibBorder;
        private System.Windows.Forms.CheckBox loadPropCheck;
        private System.Windows.Forms.CheckBox loadCalibCheck;
        private System.Windows.Forms.Button loadPropBtn;
        private System.Windows.Forms.GroupBox buttonBorder;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox SmoothingGroupBox;
        private System.Windows.Forms.NumericUpDown doubleClickDelayUpDown;
        private System.Windows.Forms.CheckBox AutoStartCheck;
        private System.Windows.Forms.GroupBox irSensBorder2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.RadioButton highsensradio;
        private System.Windows.Forms.RadioButton lowsensradio;
        private System.Windows.Forms.RadioButton smoothingOff;
        private System.Windows.Forms.RadioButton smoothingOn;
        private System.Windows.Forms.GroupBox hybridmodebox;
        private System.Windows.Forms.RadioButton hybridoff;
        private System.Windows.Forms.RadioButton hybridon;
        private System.Windows.Forms.RadioButton customBtn;
        private System.Windows.Forms.RadioButton mediumradio;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown VerticalCalibPointsUpDown;
        private System.Windows.Forms.NumericUpDown HorizontalCalibPointsUpDown;
        private System.Windows.Forms.Label CalibPointsLabel;
        private System.Windows.Forms.Button ResetCalibrationBtn;
        private System.Windows.Forms.Button ManageCalBtn;
    }
}
