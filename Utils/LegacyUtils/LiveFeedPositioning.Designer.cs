namespace Utils.Calibration
{
    partial class LiveFeedPositioning
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label noticeLabel1;
        private System.Windows.Forms.Label noticeLabel2;
        private System.Windows.Forms.Panel InfoPanel;
        private System.Windows.Forms.Panel Rect1;
        private System.Windows.Forms.Panel Rect4;
        private System.Windows.Forms.Panel Rect2;
        private System.Windows.Forms.Panel Rect3;
        private System.Windows.Forms.TrackBar BrightnessSlider;
        private System.Windows.Forms.Panel BrightnessPanel;
        private System.Windows.Forms.Label BrightnessLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.okBtn = new System.Windows.Forms.Button();
            this.noticeLabel1 = new System.Windows.Forms.Label();
            this.noticeLabel2 = new System.Windows.Forms.Label();
            this.InfoPanel = new System.Windows.Forms.Panel();
            this.Rect1 = new System.Windows.Forms.Panel();
            this.Rect4 = new System.Windows.Forms.Panel();
            this.Rect2 = new System.Windows.Forms.Panel();
            this.Rect3 = new System.Windows.Forms.Panel();
            this.BrightnessSlider = new System.Windows.Forms.TrackBar();
            this.BrightnessPanel = new System.Windows.Forms.Panel();
            this.BrightnessLabel = new System.Windows.Forms.Label();
            this.InfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessSlider)).BeginInit();
            this.BrightnessPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okBtn.Location = new System.Drawing.Point(3, 0);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(91, 57);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "Proceed with calibration";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // noticeLabel1
            // 
            this.noticeLabel1.AutoSize = true;
            this.noticeLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noticeLabel1.Location = new System.Drawing.Point(100, 6);
            this.noticeLabel1.Name = "noticeLabel1";
            this.noticeLabel1.Size = new System.Drawing.Size(594, 15);
            this.noticeLabel1.TabIndex = 1;
            this.noticeLabel1.Text = "1. Position the tracking device, so that the board or projection is within the boundaries of the following image:";
            // 
            // noticeLabel2
            // 
            this.noticeLabel2.AutoSize = true;
            this.noticeLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noticeLabel2.Location = new System.Drawing.Point(100, 32);
            this.noticeLabel2.Name = "noticeLabel2";
            this.noticeLabel2.Size = new System.Drawing.Size(400, 15);
            this.noticeLabel2.TabIndex = 2;
            this.noticeLabel2.Text = "2. Draw a rectangle over the board with your mouse on the below image:";
            // 
            // InfoPanel
            // 
            this.InfoPanel.Controls.Add(this.okBtn);
            this.InfoPanel.Controls.Add(this.noticeLabel2);
            this.InfoPanel.Controls.Add(this.noticeLabel1);
            this.InfoPanel.Location = new System.Drawing.Point(3, 137);
            this.InfoPanel.Name = "InfoPanel";
            this.InfoPanel.Size = new System.Drawing.Size(809, 70);
            this.InfoPanel.TabIndex = 3;
            // 
            // Rect1
            // 
            this.Rect1.BackColor = System.Drawing.Color.Black;
            this.Rect1.Location = new System.Drawing.Point(0, 0);
            this.Rect1.Name = "Rect1";
            this.Rect1.Size = new System.Drawing.Size(140, 140);
            this.Rect1.TabIndex = 4;
            // 
            // Rect4
            // 
            this.Rect4.BackColor = System.Drawing.Color.Black;
            this.Rect4.Location = new System.Drawing.Point(0, 278);
            this.Rect4.Name = "Rect4";
            this.Rect4.Size = new System.Drawing.Size(140, 140);
            this.Rect4.TabIndex = 5;
            // 
            // Rect2
            // 
            this.Rect2.BackColor = System.Drawing.Color.Black;
            this.Rect2.Location = new System.Drawing.Point(546, 0);
            this.Rect2.Name = "Rect2";
            this.Rect2.Size = new System.Drawing.Size(140, 140);
            this.Rect2.TabIndex = 6;
            // 
            // Rect3
            // 
            this.Rect3.BackColor = System.Drawing.Color.Black;
            this.Rect3.Location = new System.Drawing.Point(546, 278);
            this.Rect3.Name = "Rect3";
            this.Rect3.Size = new System.Drawing.Size(140, 140);
            this.Rect3.TabIndex = 7;
            // 
            // BrightnessSlider
            // 
            this.BrightnessSlider.Location = new System.Drawing.Point(69, 0);
            this.BrightnessSlider.Maximum = 100;
            this.BrightnessSlider.Minimum = 1;
            this.BrightnessSlider.Name = "BrightnessSlider";
            this.BrightnessSlider.Size = new System.Drawing.Size(236, 45);
            this.BrightnessSlider.TabIndex = 8;
            this.BrightnessSlider.Value = 1;
            this.BrightnessSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UpdateBrightness);
            // 
            // BrightnessPanel
            // 
            this.BrightnessPanel.Controls.Add(this.BrightnessLabel);
            this.BrightnessPanel.Controls.Add(this.BrightnessSlider);
            this.BrightnessPanel.Location = new System.Drawing.Point(179, 12);
            this.BrightnessPanel.Name = "BrightnessPanel";
            this.BrightnessPanel.Size = new System.Drawing.Size(324, 48);
            this.BrightnessPanel.TabIndex = 9;
            // 
            // BrightnessLabel
            // 
            this.BrightnessLabel.AutoSize = true;
            this.BrightnessLabel.Location = new System.Drawing.Point(4, 11);
            this.BrightnessLabel.Name = "BrightnessLabel";
            this.BrightnessLabel.Size = new System.Drawing.Size(59, 13);
            this.BrightnessLabel.TabIndex = 9;
            this.BrightnessLabel.Text = "Brightness:";
            // 
            // LiveFeedPositioning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.BrightnessPanel);
            this.Controls.Add(this.InfoPanel);
            this.Controls.Add(this.Rect3);
            this.Controls.Add(this.Rect2);
            this.Controls.Add(this.Rect4);
            this.Controls.Add(this.Rect1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LiveFeedPositioning";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Positioning";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.InfoPanel.ResumeLayout(false);
            this.InfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessSlider)).EndInit();
            this.BrightnessPanel.ResumeLayout(false);
            this.BrightnessPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
