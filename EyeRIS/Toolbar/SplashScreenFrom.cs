/*
 * A borderless splash form that only shows an embedded picture. The picture box sits at (-56,
 * -51), so the 590x394 client area crops its top and left edges.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EyeRIS.Toolbar
{
    public class SplashScreenFrom : Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;

        public SplashScreenFrom()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreenFrom));
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new System.Drawing.Point(-56, -51);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(647, 447);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // SplashScreenFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(590, 394);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashScreenFrom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SplashScreenFrom";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = false;
        }
    }
}
