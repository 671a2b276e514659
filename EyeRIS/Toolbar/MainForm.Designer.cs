namespace EyeRIS.Toolbar
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using Utils;
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Utils.Settings;
    using EyeRIS.Settings.SaveFile;
    using VisualTouch.Helper;
    using RegisterManager;
    using AutoStarter;
    using Utils.WinAPI;

    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.calibrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scratchPadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.keysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mouseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.trackingMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkAmbientLightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rememberDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blobSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importcalibitem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableMultitouchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.keyboardStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mouseStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // TrayIcon
            // 
            this.TrayIcon.BalloonTipTitle = "EyeRIS";
            this.TrayIcon.Icon = new Icon(Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico"));
            this.TrayIcon.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calibrateToolStripMenuItem,
            this.scratchPadToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripMenuItem11,
            this.exitToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 236);
            // 
            // calibrateToolStripMenuItem
            // 
            this.calibrateToolStripMenuItem.CheckOnClick = true;
            this.calibrateToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.Calibration1;
            this.calibrateToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.calibrateToolStripMenuItem.Name = "calibrateToolStripMenuItem";
            this.calibrateToolStripMenuItem.Size = new System.Drawing.Size(160, 30);
            this.calibrateToolStripMenuItem.Text = "Calibrate";
            this.calibrateToolStripMenuItem.Click += new System.EventHandler(this.calibrationToolStripMenuItem_Click);
            // 
            // scratchPadToolStripMenuItem
            // 
            this.scratchPadToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.SP321;
            this.scratchPadToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.scratchPadToolStripMenuItem.Name = "scratchPadToolStripMenuItem";
            this.scratchPadToolStripMenuItem.Size = new System.Drawing.Size(160, 30);
            this.scratchPadToolStripMenuItem.Text = "IntelliSpace";
            this.scratchPadToolStripMenuItem.Click += new System.EventHandler(this.drawToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AutoToolTip = true;
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem10});
            this.toolStripMenuItem1.Image = global::EyeRIS.Properties.Resources.Settings1;
            this.toolStripMenuItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(160, 30);
            this.toolStripMenuItem1.Text = "Settings";
            this.toolStripMenuItem1.ToolTipText = "Settings";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem2.Text = "Settings";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem3.Text = "Tracking Monitor";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.trackingMonitorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem5.Text = "Check Ambient Light";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.checkAmbientLightToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Checked = true;
            this.toolStripMenuItem6.CheckOnClick = true;
            this.toolStripMenuItem6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem6.Text = "Remember Device";
            this.toolStripMenuItem6.Visible = false;
            this.toolStripMenuItem6.Click += new System.EventHandler(this.rememberDeviceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem7.Text = "Blob Settings";
            this.toolStripMenuItem7.Visible = false;
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem8.Text = "Import Calibration...";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.importcalibitem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.CheckOnClick = true;
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem9.Text = "Enable Multitouch (Flash)";
            this.toolStripMenuItem9.Visible = false;
            this.toolStripMenuItem9.Click += new System.EventHandler(this.enableMultitouchToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Checked = true;
            this.toolStripMenuItem10.CheckOnClick = true;
            this.toolStripMenuItem10.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem10.Enabled = false;
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(209, 22);
            this.toolStripMenuItem10.Text = "Enable Cursor";
            this.toolStripMenuItem10.Visible = false;
            this.toolStripMenuItem10.Click += new System.EventHandler(this.enableCursorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.AutoToolTip = true;
            this.toolStripMenuItem11.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem12,
            this.toolStripMenuItem13});
            this.toolStripMenuItem11.Image = global::EyeRIS.Properties.Resources.Help1;
            this.toolStripMenuItem11.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(160, 30);
            this.toolStripMenuItem11.Text = "About";
            this.toolStripMenuItem11.ToolTipText = "Help";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(119, 22);
            this.toolStripMenuItem12.Text = "About";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(119, 22);
            this.toolStripMenuItem13.Text = "Register!";
            this.toolStripMenuItem13.Visible = false;
            this.toolStripMenuItem13.Click += new System.EventHandler(this.registerToolStripMenuItem1_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(160, 30);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // calibrationToolStripMenuItem
            // 
            this.calibrationToolStripMenuItem.AutoToolTip = true;
            this.calibrationToolStripMenuItem.CheckOnClick = true;
            this.calibrationToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.Calibration;
            this.calibrationToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.calibrationToolStripMenuItem.Name = "calibrationToolStripMenuItem";
            this.calibrationToolStripMenuItem.Size = new System.Drawing.Size(44, 57);
            this.calibrationToolStripMenuItem.ToolTipText = "Calibrate/Reset Calibration";
            this.calibrationToolStripMenuItem.Click += new System.EventHandler(this.calibrationToolStripMenuItem_Click);
            // 
            // drawToolStripMenuItem
            // 
            this.drawToolStripMenuItem.AutoToolTip = true;
            this.drawToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.SP32;
            this.drawToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.drawToolStripMenuItem.Name = "drawToolStripMenuItem";
            this.drawToolStripMenuItem.Size = new System.Drawing.Size(44, 57);
            this.drawToolStripMenuItem.ToolTipText = "Open IWB Suite";
            this.drawToolStripMenuItem.Click += new System.EventHandler(this.drawToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.AutoToolTip = true;
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem1,
            this.trackingMonitorToolStripMenuItem,
            this.checkAmbientLightToolStripMenuItem,
            this.importcalibitem,
            this.enableMultitouchToolStripMenuItem});
            this.settingsToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.Settings;
            this.settingsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(44, 57);
            this.settingsToolStripMenuItem.ToolTipText = "Settings";
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(209, 22);
            this.settingsToolStripMenuItem1.Text = "Settings";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // trackingMonitorToolStripMenuItem
            // 
            this.trackingMonitorToolStripMenuItem.Name = "trackingMonitorToolStripMenuItem";
            this.trackingMonitorToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.trackingMonitorToolStripMenuItem.Text = "Tracking Monitor";
            this.trackingMonitorToolStripMenuItem.Click += new System.EventHandler(this.trackingMonitorToolStripMenuItem_Click);
            // 
            // checkAmbientLightToolStripMenuItem
            // 
            this.checkAmbientLightToolStripMenuItem.Name = "checkAmbientLightToolStripMenuItem";
            this.checkAmbientLightToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.checkAmbientLightToolStripMenuItem.Text = "Check Ambient Light";
            this.checkAmbientLightToolStripMenuItem.Click += new System.EventHandler(this.checkAmbientLightToolStripMenuItem_Click);
            // 
            // rememberDeviceToolStripMenuItem
            // 
            this.rememberDeviceToolStripMenuItem.Checked = true;
            this.rememberDeviceToolStripMenuItem.CheckOnClick = true;
            this.rememberDeviceToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rememberDeviceToolStripMenuItem.Name = "rememberDeviceToolStripMenuItem";
            this.rememberDeviceToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.rememberDeviceToolStripMenuItem.Text = "Remember Device";
            this.rememberDeviceToolStripMenuItem.Visible = false;
            this.rememberDeviceToolStripMenuItem.Click += new System.EventHandler(this.rememberDeviceToolStripMenuItem_Click);
            // 
            // blobSettingsToolStripMenuItem
            // 
            this.blobSettingsToolStripMenuItem.Name = "blobSettingsToolStripMenuItem";
            this.blobSettingsToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.blobSettingsToolStripMenuItem.Text = "Blob Settings";
            this.blobSettingsToolStripMenuItem.Visible = false;
            this.blobSettingsToolStripMenuItem.Click += new System.EventHandler(this.blobSettingsToolStripMenuItem_Click);
            // 
            // importcalibitem
            // 
            this.importcalibitem.Name = "importcalibitem";
            this.importcalibitem.Size = new System.Drawing.Size(209, 22);
            this.importcalibitem.Text = "Import Calibration...";
            this.importcalibitem.Click += new System.EventHandler(this.importcalibitem_Click);
            // 
            // enableMultitouchToolStripMenuItem
            // 
            this.enableMultitouchToolStripMenuItem.CheckOnClick = true;
            this.enableMultitouchToolStripMenuItem.Name = "enableMultitouchToolStripMenuItem";
            this.enableMultitouchToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.enableMultitouchToolStripMenuItem.Text = "Enable Multitouch (Flash)";
            this.enableMultitouchToolStripMenuItem.Visible = false;
            this.enableMultitouchToolStripMenuItem.Click += new System.EventHandler(this.enableMultitouchToolStripMenuItem_Click);
            // 
            // enableCursorToolStripMenuItem
            // 
            this.enableCursorToolStripMenuItem.Checked = true;
            this.enableCursorToolStripMenuItem.CheckOnClick = true;
            this.enableCursorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableCursorToolStripMenuItem.Enabled = false;
            this.enableCursorToolStripMenuItem.Name = "enableCursorToolStripMenuItem";
            this.enableCursorToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.enableCursorToolStripMenuItem.Text = "Enable Cursor";
            this.enableCursorToolStripMenuItem.Visible = false;
            this.enableCursorToolStripMenuItem.Click += new System.EventHandler(this.enableCursorToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.AutoToolTip = true;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.registerToolStripMenuItem1});
            this.helpToolStripMenuItem.Image = global::EyeRIS.Properties.Resources.Help;
            this.helpToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 57);
            this.helpToolStripMenuItem.ToolTipText = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // registerToolStripMenuItem1
            // 
            this.registerToolStripMenuItem1.Name = "registerToolStripMenuItem1";
            this.registerToolStripMenuItem1.Size = new System.Drawing.Size(119, 22);
            this.registerToolStripMenuItem1.Text = "Register!";
            this.registerToolStripMenuItem1.Visible = false;
            this.registerToolStripMenuItem1.Click += new System.EventHandler(this.registerToolStripMenuItem1_Click);
            // 
            // menu
            // 
            this.menu.AutoSize = false;
            this.menu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calibrationToolStripMenuItem,
            this.drawToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.MaximumSize = new System.Drawing.Size(0, 300);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(244, 61);
            this.menu.TabIndex = 2;
            this.menu.Text = "menuStrip1";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(37, 57);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(244, 61);
            this.Controls.Add(this.menu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = new Icon(Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico"));
            this.MainMenuStrip = this.menu;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EyeRIS";
            this.contextMenuStrip1.ResumeLayout(false);
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private void LoadProgs(object sender, DoWorkEventArgs eArg)
        {
            try
            {
                Console.WriteLine(Screen.PrimaryScreen.Bounds.Width + " " + Screen.PrimaryScreen.Bounds.Height);
                    LoadLang();
                Win7 = OSInfo.Instance.IsWin7;


                this.Cursor = Cursors.WaitCursor;

                if (OnlineRegistration)
                {
                    if (!RegisterManager.Register.IsRegistered())
                    {
                        bool trail = true;
                        string release = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        var reg = new RegisterManager.Register(release, false, trail, true);
                        if (!reg.Successful)
                        {
                            double days = -1;

                            if (!Expiration.IsExpiring() || !Expiration.CheckDate(ref days))
                            {
                                var kf = new DemoKeyInsertForm();
                                kf.ShowDialog();
                            }
                            else
                            {
                                Expiration.CheckDate(ref days, false);
                                MessageBox.Show(LangSource.Get("Expiration") + days,
                                                LangSource.Get("ExpirationTitle"), MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
                            }


                            MessageBox.Show(LangSource.Get("Expiration") + days, LangSource.Get("ExpirationTitle"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

                LoadMainSettings();
                StartEngine();

                LoadEngineSettings();
                Thread.Sleep(2000);
                this.Cursor = Cursors.Default;
                if (Settings.AutoProperties)
                {
                    LoadDeviceProperties();
                    Thread.Sleep(300);
                }
                Settings.IsBlobSizeFilter = false;
                
                if (Settings.AutoCalibrate)
                {
                    LoadCalibration();
                }
                rememberDeviceToolStripMenuItem.Checked = AutoDevice;
                toolStripMenuItem6.Checked = AutoDevice;

                Disposed += DisposeEngine;
            }
            catch (Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
            }


            try
            {
                if (Settings.AutoStart)
                {
                    AutoStartManager manager = new AutoStartManager();
                    manager.SetAutoStart(true);
                }
            }  catch(Exception x)
            {
                log.Debug(x.Message);
                log.Debug(x.StackTrace);
            }
        }

        private void Worker_Finished(object sender, RunWorkerCompletedEventArgs e)
        {
        
            CloseSplash();
        }

        private NotifyIcon TrayIcon;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem calibrateToolStripMenuItem;
        private ToolStripMenuItem scratchPadToolStripMenuItem;
        private ToolStripMenuItem keysToolStripMenuItem;
        private ToolStripMenuItem mouseToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem exitToolStripMenuItem1;
        private ToolStripMenuItem calibrationToolStripMenuItem;
        private ToolStripMenuItem drawToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem1;
        private ToolStripMenuItem trackingMonitorToolStripMenuItem;
        private ToolStripMenuItem devicePropertiesToolStripMenuItem;
        private ToolStripMenuItem checkAmbientLightToolStripMenuItem;
        private ToolStripMenuItem rememberDeviceToolStripMenuItem;
        private ToolStripMenuItem blobSettingsToolStripMenuItem;
        private ToolStripMenuItem importcalibitem;
        private ToolStripMenuItem enableMultitouchToolStripMenuItem;
        private ToolStripMenuItem enableCursorToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem registerToolStripMenuItem1;
        private ToolStripMenuItem keyboardStripMenuItem;
        private ToolStripMenuItem mouseStripMenuItem;
        private MenuStrip menu;
        private ToolStripMenuItem exitToolStripMenuItem;
    }
}
