/*
 * Runs a full-screen multi-point calibration. It draws the target at index CameraPoints.Count and
 * averages the pen positions from the tracking engine while the pen is seen; when the pen
 * disappears, the average is stored as that target's camera point. Once every screen vertex has a
 * camera point, both grids are cut into matching polygons, each pair becomes a CalibPolygon in a
 * new MPBlobTransform, and the form closes. The engine handler is attached in the constructor and
 * detached on FormClosed. A BlobSizeFilter, if given, samples blob sizes while its Min is unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VisualTouch.Tracking;

namespace Utils.Calibration
{
    /// <summary>
    /// Multi-point calibration: shows the h x v targets one after the other, takes the pen's position
    /// on each while it touches the target and moves on when the pen lifts. At the end MPTransform
    /// maps each camera cell onto its screen cell; Escape cancels and leaves it null.
    /// </summary>
    public class MPCalibrationForm : Form
    {
        private byte HPoints, VPoints;
        private AbstractTrackingEngine Engine;
        private BlobSizeFilter Filter;

        private IList<PointF> ScreenPoints;
        /// <summary>
        /// Grows by one entry per finished target; its count is the index of the current target
        /// into ScreenPoints.
        /// </summary>
        private IList<PointF> CameraPoints = new List<PointF>();

        /// <summary>
        /// Running sums and count of pen centres for the current target, reset after each target is
        /// taken.
        /// </summary>
        private double SumX, SumY;
        private int SampleCount;

        private Pen TargetPen = new Pen(Color.White, 2);
        private Brush DoneBrush = new SolidBrush(Color.LimeGreen);

        private System.ComponentModel.IContainer components;
        private Label infoLabel;

        public MPBlobTransform MPTransform { get; private set; }

        public MPCalibrationForm(byte hPoints, byte vPoints, int offset, AbstractTrackingEngine engine, BlobSizeFilter filter)
        {
            InitializeComponent();
            HPoints = hPoints;
            VPoints = vPoints;
            Engine = engine;
            Filter = filter;
            // The targets are shown in the order of these vertices, and their count sets how many
            // touches are needed.
            ScreenPoints = MultiPointCalibration.CalcVertices(hPoints, vPoints, offset);

            Engine.NewBlobs += Engine_NewBlobs;
            // Detaching on close stops the engine from posting calls to a closed form.
            FormClosed += (s, e) => Engine.NewBlobs -= Engine_NewBlobs;
            KeyDown += MPCalibrationForm_KeyDown;
        }

        /// <summary>
        /// Comes from the capture thread: hands the pen's position to the form's thread
        /// </summary>
        private void Engine_NewBlobs(object sender, TrackingEventArgs args)
        {
            // Only the first blob is taken as the pen; a frame without blobs passes null, which
            // OnPen treats as the pen lifting.
            Blob pen = args.Blobs.Count > 0 ? args.Blobs.get(0) : null;
            double[] center = pen == null ? null : pen.FCenter;
            // BeginInvoke needs a created handle; the catch covers the form closing between this
            // check and the call.
            if (IsHandleCreated && !IsDisposed)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(() => OnPen(center)));
                }
                catch (InvalidOperationException)
                {
                    // closed meanwhile
                }
            }
        }

        private void OnPen(double[] center)
        {
            // Queued calls can still arrive after the last target, so they are ignored once the
            // transform exists or all points are taken.
            if (MPTransform != null || CameraPoints.Count >= ScreenPoints.Count)
                return;

            if (center != null)
            {
                SumX += center[0];
                SumY += center[1];
                SampleCount++;
                // Sampling is switched on only while the filter has no learned bounds, so a
                // finished sampling is not restarted.
                if (Filter != null && Filter.Min == -1)
                    Filter.IsRealTimeSampling = true;
                return;
            }

            // A null with no collected samples is an empty frame before the pen touches, not a
            // lift.
            if (SampleCount == 0)
                return;

            // the pen lifted from the current target
            if (Filter != null)
                Filter.IsRealTimeSampling = false;
            // Example: centres (10,20) and (12,22) give the camera point (11,21).
            CameraPoints.Add(new PointF((float)(SumX / SampleCount), (float)(SumY / SampleCount)));
            SumX = SumY = 0;
            SampleCount = 0;

            if (CameraPoints.Count == ScreenPoints.Count)
            {
                MPBlobTransform transform = new MPBlobTransform(HPoints, VPoints, Engine.MinBlobSize, Engine.MaxBlobSize);
                transform.VideoWidth = Engine.VideoFormatWidth;
                transform.VideoHeight = Engine.VideoFormatHeight;
                // Both point lists are cut the same way with HPoints, so src[i] and dst[i] cover
                // the same grid cell.
                IList<SimplePolygon> src = MultiPointCalibration.CalcCalibAreas(CameraPoints, HPoints);
                IList<SimplePolygon> dst = MultiPointCalibration.CalcCalibAreas(ScreenPoints, HPoints);
                for (int i = 0; i < src.Count; i++)
                    transform.AddArea(new CalibPolygon(src[i], dst[i], Engine.VideoFormatWidth, Engine.VideoFormatHeight));
                // Assigned only here, so MPTransform stays null when Escape closes the form first.
                MPTransform = transform;
                Close();
                return;
            }
            // Repaints, so the finished target becomes a green dot and the next crosshair appears.
            Invalidate();
        }

        private void MPCalibrationForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Green dots mark targets already taken; the crosshair below marks the current one.
            for (int i = 0; i < CameraPoints.Count; i++)
                g.FillEllipse(DoneBrush, ScreenPoints[i].X - 4, ScreenPoints[i].Y - 4, 8, 8);

            if (CameraPoints.Count < ScreenPoints.Count)
            {
                PointF p = ScreenPoints[CameraPoints.Count];
                g.DrawEllipse(TargetPen, p.X - 15, p.Y - 15, 30, 30);
                g.DrawLine(TargetPen, p.X - 25, p.Y, p.X + 25, p.Y);
                g.DrawLine(TargetPen, p.X, p.Y - 25, p.X, p.Y + 25);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The pen and brush belong to this form and are released with it.
            if (disposing)
            {
                TargetPen.Dispose();
                DoneBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.AutoSize = true;
            this.infoLabel.ForeColor = System.Drawing.Color.White;
            this.infoLabel.Location = new System.Drawing.Point(120, 120);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Text = "Touch each target with the pen, then lift it. Esc cancels.";
            // 
            // MPCalibrationForm
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.infoLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MPCalibrationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            this.Text = "Calibration";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
