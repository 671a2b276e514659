/*
 * A splash window drawn as a layered window from its background image, so per-pixel transparency
 * shows. The CreateParams override marks the window as layered. UpdateFormDisplay then pushes the
 * image to the screen with UpdateLayeredWindow on Load and on every paint, replacing normal
 * WinForms drawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EyeRIS.Toolbar
{
    public class Splash : Form
    {
        private System.ComponentModel.IContainer components;

        public Splash()
        {
            InitializeComponent();
        }

        #region Overrides

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds the layered extended-style bit, which UpdateLayeredWindow requires.
                cp.ExStyle |= 0x00080000;
                return cp;
            }
        }

        #endregion

        #region Public methods

        public void UpdateFormDisplay(System.Drawing.Image backgroundImage)
        {
            IntPtr screenDC = API.GetDC(IntPtr.Zero);
            IntPtr memDC = API.CreateCompatibleDC(screenDC);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;

            try
            {
                Bitmap maskedImage = new Bitmap(backgroundImage);
                // The background colour passed is ARGB 0, fully transparent black.
                hBitmap = maskedImage.GetHbitmap(Color.FromArgb(0));
                oldBitmap = API.SelectObject(memDC, hBitmap);

                Size newSize = maskedImage.Size;
                Point sourceLocation = new Point(0, 0);
                // The window keeps its current Left and Top; its drawn size follows the image, not
                // ClientSize.
                Point newLocation = new Point(Left, Top);

                API.BLENDFUNCTION blend = new API.BLENDFUNCTION();
                blend.BlendOp = API.AC_SRC_OVER;
                blend.BlendFlags = 0;
                // Constant alpha 255 leaves the image's per-pixel alpha as the only source of
                // transparency.
                blend.SourceConstantAlpha = 255;
                blend.AlphaFormat = API.AC_SRC_ALPHA;

                API.UpdateLayeredWindow(Handle, screenDC, ref newLocation, ref newSize, memDC,
                   ref sourceLocation, 0, ref blend, API.ULW_ALPHA);

                // Cleanup order: reselect the old bitmap before deleting the HBITMAP, because a
                // bitmap selected into a DC cannot be deleted, then delete the memory DC last.
                maskedImage.Dispose();
                API.ReleaseDC(IntPtr.Zero, screenDC);
                if (hBitmap != IntPtr.Zero)
                {
                    API.SelectObject(memDC, oldBitmap);
                    API.DeleteObject(hBitmap);
                }
                API.DeleteDC(memDC);
            }
            catch (Exception)
            {


            }

        }

        #endregion

        private void Splash_Load(object sender, EventArgs e)
        {
            UpdateFormDisplay(this.BackgroundImage);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so Paint event handlers do not run for this form.
            UpdateFormDisplay(this.BackgroundImage);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.SuspendLayout();
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.ClientSize = new System.Drawing.Size(651, 447);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EyeRIS Splash";
            this.TopMost = true;
            this.Load += new EventHandler(this.Splash_Load);
            this.ResumeLayout(false);
        }

    }
}
