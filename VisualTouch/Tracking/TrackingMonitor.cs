/*
 * A fixed-size, topmost window that shows what a tracking engine sees. It subscribes to the
 * engine's RawData and NewBlobs events, keeps the latest bitmap and blob list, and repaints
 * whenever a new blob list arrives. Coordinates exist in two spaces, video pixels of the engine's
 * frame and a 320 x 240 view; ScaleX, ScaleY and ExcludeBtn_Click convert between them. Polygon
 * points edited with the mouse are turned by Exclude Outer into the engine's SubstractionPoints.
 * Disposing the form unsubscribes it from the engine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VisualTouch.Tracking
{
    public partial class TrackingMonitor : Form
    {
        /// <summary>
        /// Source of frames and blobs; its frame size is read for every coordinate conversion.
        /// </summary>
        private AbstractTrackingEngine engine;

        /// <summary>
        /// Latest list from NewBlobs, replaced whole on each event.
        /// </summary>
        private BlobList blobs;

        private Pen blobPen = new Pen(Color.Red);
        private SolidBrush blobIdBrush = new SolidBrush(Color.Yellow);
        private Pen pointPen = new Pen(Color.GreenYellow);
        private SolidBrush AdditionalPointBrush = new SolidBrush(Color.Green);
        private Brush MaskBrush = new SolidBrush(Color.FromArgb(180, Color.Orange));
        private Brush SubsPointBrush = new SolidBrush(Color.Orange);
        private Brush SelectionBrush = new SolidBrush(Color.Red);

        /// <summary>
        /// Size of the view area, half of a 640 x 480 frame in each direction.
        /// </summary>
        private int ScaleWidth = 320;
        private int ScaleHeight = 240;

        /// <summary>
        /// Latest RawData bitmap; storing it does not trigger a repaint.
        /// </summary>
        private byte[] ImageBitmap;

        private int TotalPixels;

        /// <summary>
        /// Lookup from pixel index to x at [i, 0] and y at [i, 1], filled once in the constructor.
        /// </summary>
        private int[,] CoordMap;

        /// <summary>
        /// Polygon corners in view coordinates, edited by the mouse handlers and consumed by
        /// Exclude Outer.
        /// </summary>
        private IList<Point> SubsPoints;
        /// <summary>
        /// Extra markers, already scaled into view coordinates by AddAdditionalPoint.
        /// </summary>
        private System.Collections.Generic.List<PointF> AdditionalPoints;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label dimLabel;
        private System.Windows.Forms.Label DimInfo;
        private System.Windows.Forms.Label FPSLabel;
        private System.Windows.Forms.Label FPSInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ClearBtn;
        private System.Windows.Forms.Button ExcludeBtn;
        private System.Windows.Forms.Button ClearSubBtn;
        private System.Windows.Forms.CheckBox AdvancedBox;

        /// <summary>
        /// Trackingmonitor constructor, initializes GUI as well
        /// </summary>
        /// <param name="engine">The engine of the monitor to be initialized</param>
        public TrackingMonitor(AbstractTrackingEngine engine)
        {
            this.engine = engine;
            this.AdditionalPoints = new System.Collections.Generic.List<PointF>();

            // Listen to all actions
            engine.RawData += new RawTrackingHandler(engine_RawData);
            // Both subscriptions are removed again in TrackingMonitor_Disposed.
            engine.NewBlobs += new TrackingHandler(engine_NewBlob);

            InitializeComponent();

            // GUI for Video Dimensions
            DimInfo.Text = engine.VideoFormatWidth + " x " + engine.VideoFormatHeight;

            Disposed += new EventHandler(TrackingMonitor_Disposed);

            // E.g. a 640 x 480 frame gives 307200 entries.
            TotalPixels = engine.VideoFormatHeight * engine.VideoFormatWidth;
            CoordMap = new int[TotalPixels, 2];

            // Create 2 dim coord map from total count (for visual randering)
            for (int i = 0; i < TotalPixels; i++)
            {
                // Row-major index: with width 640, i = 1285 gives x = 5, y = 2.
                CoordMap[i, 0] = i % engine.VideoFormatWidth;
                CoordMap[i, 1] = i / engine.VideoFormatWidth;
            }

            // Mouse listener
            MouseDown += new MouseEventHandler(TrackingMonitor_MouseDown);
            MouseUp += new MouseEventHandler(TrackingMonitor_MouseUp);
            MouseMove += new MouseEventHandler(TrackingMonitor_MouseMove);

            SubsPoints = new List<Point>();
        }
        /// <summary>
        /// Converts a video-pixel point to view coordinates, truncating to whole pixels; e.g. (320,
        /// 240) in a 640 x 480 frame becomes (160, 120).
        /// </summary>
        public void AddAdditionalPoint(PointF p)
        {
            this.AdditionalPoints.Add(new Point((int)this.ScaleX((int)p.X), (int)ScaleY((int)p.Y)));
        }

        /// <summary>
        /// While a point is selected, moves it to the cursor position minus ViewOffset.
        /// </summary>
        void TrackingMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            if (SelectedPointIndex != -1)
                SubsPoints[SelectedPointIndex] = new Point(e.Location.X - ViewOffset, e.Location.Y - ViewOffset);
        }

        /// <summary>
        /// Releasing a dragged point outside the view drops it: x or y below 5, x above ScaleWidth
        /// + 17 = 337, or y above ScaleHeight + 17 = 257. In every case the selection ends.
        /// </summary>
        void TrackingMonitor_MouseUp(object sender, MouseEventArgs e)
        {
            // Guards against -1 and against an index that is past the end of a list cleared during
            // the drag.
            if ((SubsPoints.Count > SelectedPointIndex) && SelectedPointIndex >= 0)
            {
                // Exceed monitor bounds
                if (e.Location.X < 5 || e.Location.Y < 5 || e.Location.X > ScaleWidth + 17 || e.Location.Y > ScaleHeight+17)
                {
                    SubsPoints.RemoveAt(SelectedPointIndex);
                }
            }

            SelectedPointIndex = -1;
        }

        /// <summary>
        /// Runs on the thread that raises NewBlobs; it only stores the list and requests a repaint.
        /// </summary>
        void engine_NewBlob(object sender, TrackingEventArgs args)
        {
            blobs = args.Blobs;
            Invalidate();
        }

        void engine_RawData(object sender, RawTrackingEventArgs args)
        {
            ImageBitmap = args.Bitmap;
        }

        protected void TrackingMonitor_Disposed(object sender, EventArgs e)
        {
            engine.RawData -= engine_RawData;
            engine.NewBlobs -= engine_NewBlob;
        }

        /// <summary>
        /// Video x to view x: with width 640, x = 320 gives 160.
        /// </summary>
        private float ScaleX(int input)
        {
            return ((float)input / engine.VideoFormatWidth) * ScaleWidth;
        }

        private float ScaleY(int input)
        {
            return ((float)input / engine.VideoFormatHeight) * ScaleHeight;
        }

        /// <summary>
        /// -1 means no point is being dragged.
        /// </summary>
        private int SelectedPointIndex = -1;
        
        /// <summary>
        /// Does nothing with fewer than three points. Each view point is scaled back to video
        /// pixels, e.g. (160, 120) becomes (320, 240) for a 640 x 480 frame, before
        /// BackgroundSubstractionFilter builds the mask. The points are then cleared.
        /// </summary>
        private void ExcludeBtn_Click(object sender, EventArgs e)
        {
            if (SubsPoints.Count > 2)
            {
                PointF[] points = new System.Drawing.PointF[SubsPoints.Count];

                for (int i = 0; i < SubsPoints.Count; i++)
                {
                    points[i] = new PointF(((float)SubsPoints[i].X / ScaleWidth) * engine.VideoFormatWidth, ((float)SubsPoints[i].Y / ScaleHeight) * engine.VideoFormatHeight);
                }
                engine.SubstractionPoints = BackgroundSubstractionFilter.ConvertPolygonToInvertedBitmap(points, engine.VideoFormatWidth, engine.VideoFormatHeight);
                SubsPoints.Clear();
            }
        }

        private void ClearBtn_Click(object sender, EventArgs e)
        {
            SubsPoints.Clear();
        }

        private void ClearSubBtn_Click(object sender, EventArgs e)
        {
            // The engine allocates a fresh zeroed mask on the next read.
            engine.SubstractionPoints = null;
        }

        /// <summary>
        /// The three mask buttons are visible only while Advanced is checked.
        /// </summary>
        private void AdvancedBox_CheckedChanged(object sender, EventArgs e)
        {
            if (AdvancedBox.Checked == true)
            {
                ExcludeBtn.Visible = true;
                ClearBtn.Visible = true;
                ClearSubBtn.Visible = true;
            }
            else
            {
                ExcludeBtn.Visible = false;
                ClearBtn.Visible = false;
                ClearSubBtn.Visible = false;
            }
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The window icon is read from a resource stream of the entry assembly, so construction
        /// fails if that resource is absent.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingMonitor));
            this.dimLabel = new System.Windows.Forms.Label();
            this.DimInfo = new System.Windows.Forms.Label();
            this.FPSLabel = new System.Windows.Forms.Label();
            this.FPSInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ClearSubBtn = new System.Windows.Forms.Button();
            this.ExcludeBtn = new System.Windows.Forms.Button();
            this.ClearBtn = new System.Windows.Forms.Button();
            this.AdvancedBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // dimLabel
            //
            this.dimLabel.AutoSize = true;
            this.dimLabel.Location = new System.Drawing.Point(6, 16);
            this.dimLabel.Name = "dimLabel";
            this.dimLabel.Size = new System.Drawing.Size(59, 13);
            this.dimLabel.TabIndex = 1;
            this.dimLabel.Text = "Dimension:";
            //
            // DimInfo
            //
            this.DimInfo.AutoSize = true;
            this.DimInfo.Location = new System.Drawing.Point(68, 16);
            this.DimInfo.Name = "DimInfo";
            this.DimInfo.Size = new System.Drawing.Size(24, 13);
            this.DimInfo.TabIndex = 2;
            this.DimInfo.Text = "0x0";
            //
            // FPSLabel
            //
            this.FPSLabel.AutoSize = true;
            this.FPSLabel.Location = new System.Drawing.Point(196, 16);
            this.FPSLabel.Name = "FPSLabel";
            this.FPSLabel.Size = new System.Drawing.Size(30, 13);
            this.FPSLabel.TabIndex = 3;
            this.FPSLabel.Text = "FPS:";
            this.FPSLabel.Visible = false;
            //
            // FPSInfo
            //
            this.FPSInfo.AutoSize = true;
            this.FPSInfo.Location = new System.Drawing.Point(232, 16);
            this.FPSInfo.Name = "FPSInfo";
            this.FPSInfo.Size = new System.Drawing.Size(13, 13);
            this.FPSInfo.TabIndex = 4;
            this.FPSInfo.Text = "0";
            this.FPSInfo.Visible = false;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.AdvancedBox);
            this.groupBox1.Controls.Add(this.ClearSubBtn);
            this.groupBox1.Controls.Add(this.ExcludeBtn);
            this.groupBox1.Controls.Add(this.ClearBtn);
            this.groupBox1.Controls.Add(this.dimLabel);
            this.groupBox1.Controls.Add(this.FPSInfo);
            this.groupBox1.Controls.Add(this.DimInfo);
            this.groupBox1.Controls.Add(this.FPSLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 257);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 69);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Details";
            //
            // ClearSubBtn
            //
            this.ClearSubBtn.Location = new System.Drawing.Point(151, 40);
            this.ClearSubBtn.Name = "ClearSubBtn";
            this.ClearSubBtn.Size = new System.Drawing.Size(104, 23);
            this.ClearSubBtn.TabIndex = 7;
            this.ClearSubBtn.Text = "Clear Substraction";
            this.ClearSubBtn.UseVisualStyleBackColor = true;
            this.ClearSubBtn.Visible = false;
            this.ClearSubBtn.Click += new System.EventHandler(this.ClearSubBtn_Click);
            //
            // ExcludeBtn
            //
            this.ExcludeBtn.Location = new System.Drawing.Point(151, 11);
            this.ExcludeBtn.Name = "ExcludeBtn";
            this.ExcludeBtn.Size = new System.Drawing.Size(85, 23);
            this.ExcludeBtn.TabIndex = 6;
            this.ExcludeBtn.Text = "Exclude Outer";
            this.ExcludeBtn.UseVisualStyleBackColor = true;
            this.ExcludeBtn.Visible = false;
            this.ExcludeBtn.Click += new System.EventHandler(this.ExcludeBtn_Click);
            //
            // ClearBtn
            //
            this.ClearBtn.Location = new System.Drawing.Point(242, 11);
            this.ClearBtn.Name = "ClearBtn";
            this.ClearBtn.Size = new System.Drawing.Size(74, 23);
            this.ClearBtn.TabIndex = 5;
            this.ClearBtn.Text = "Clear Points";
            this.ClearBtn.UseVisualStyleBackColor = true;
            this.ClearBtn.Visible = false;
            this.ClearBtn.Click += new System.EventHandler(this.ClearBtn_Click);
            //
            // AdvancedBox
            //
            this.AdvancedBox.AutoSize = true;
            this.AdvancedBox.Location = new System.Drawing.Point(9, 45);
            this.AdvancedBox.Name = "AdvancedBox";
            this.AdvancedBox.Size = new System.Drawing.Size(75, 17);
            this.AdvancedBox.TabIndex = 8;
            this.AdvancedBox.Text = "Advanced";
            this.AdvancedBox.UseVisualStyleBackColor = true;
            this.AdvancedBox.CheckedChanged += new System.EventHandler(this.AdvancedBox_CheckedChanged);
            //
            // TrackingMonitor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 336);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = new Icon(System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream("EyeRIS.Resources.Solvenex.ico"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrackingMonitor";
            this.Text = "Tracking Monitor";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

         private delegate void ShowProperties();
    }
}
