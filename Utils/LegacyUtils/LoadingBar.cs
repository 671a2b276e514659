/*
 * Small topmost progress window whose caption is swapped for localized text after the controls are
 * built. Progress reads and writes the bar's value directly.
 */
using System;
using System.Windows.Forms;
using VisualTouch.Tracking;
using VisualTouch.Video;

namespace Utils.Calibration
{
    public partial class LoadingBar : Form
    {
        public LoadingBar()
        {
            InitializeComponent();
            LoadLang();
        }


        /// <summary>
        /// The bar keeps the default 0..100 range. WinForms throws ArgumentOutOfRangeException for
        /// values outside it.
        /// </summary>
        public int Progress
        {
            get
            {
                return this.progressBar1.Value; 
            }

            set
            {
                this.progressBar1.Value = value;
            }
        }

        private void LoadLang()
        {
            this.Text = LangSource.Get("LightDistCheckCaption");
        }
    }
}
