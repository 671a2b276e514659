/*
 * Blank form that nudges a shared LensMetricsCorrection's Factor with the arrow keys. The change
 * takes effect on that object's next Correct call.
 */
using System.Windows.Forms;

namespace Utils.Calibration
{
    public partial class MetricsCorrectionFactorChanger : Form
    {
        private LensMetricsCorrection Corr;
        public MetricsCorrectionFactorChanger(LensMetricsCorrection corr)
        {
            InitializeComponent();
            this.Corr = corr;
            this.KeyDown += new KeyEventHandler(MetricsCorrectionFactorChanger_KeyDown);
        }

        /// <summary>
        /// Each Up or Down press changes Factor by 0.01 with no bounds, so five Up presses from 1.0
        /// give about 1.05. Holding a key repeats the step.
        /// </summary>
        private void MetricsCorrectionFactorChanger_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
                Corr.Factor -= 0.01d;
            else if (e.KeyCode == Keys.Up)
                Corr.Factor += 0.01d;
        }
    }
}
