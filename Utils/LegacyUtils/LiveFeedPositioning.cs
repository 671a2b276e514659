/*
 * Shows the live camera feed centered on screen so the user can line the board up with it and mark
 * it. The first mouse drag draws an axis-aligned rectangle; after that, each of the four corner
 * handles can be dragged on its own. The OK button passes the four corners to
 * BackgroundSubstractionFilter.SubstractCalibration. The constructor saves the device's
 * sensitivity values and switches to a brighter setting; both OK and closing restore the saved
 * values. Frames arrive through Engine.UnfilteredData, and repaints are throttled with
 * IsRepaintPending, which Application.Idle clears. Mouse positions are turned into image
 * coordinates by subtracting offsetx and offsety, which the first paint computes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VisualTouch.Tracking;
using VisualTouch.Video;
using CNX.VideoDev;

namespace Utils.Calibration
{
    /// <summary>
    /// This class helps the user to position him
    /// self or the projector screen correctly.
    /// </summary>
    public partial class LiveFeedPositioning : Form
    {
        #region Variables
        private AbstractTrackingEngine Engine;
        /// <summary>
        /// Latest frame buffer. OnPaint reads every second byte as one pixel's intensity, so it
        /// expects two bytes per pixel.
        /// </summary>
        private byte[] bitmap;

        /// <summary>
        /// Running extremes of the even bytes, recomputed on every paint and reset afterwards.
        /// </summary>
        private byte min = 255;
        private byte max = 0;

        /// <summary>
        /// Fixed 640x480 render target. Its size also drives the on-screen layout in OnPaint.
        /// </summary>
        private Bitmap bit = new Bitmap(640, 480);
        /// <summary>
        /// After the first full render this refers to the same object as bit. It is redrawn
        /// unchanged while the mouse is held down, so the image is not rebuilt during a drag.
        /// </summary>
        private Bitmap bufferedbitmap;

        /// <summary>
        /// Square 10x10 handles centered on the polygon corners, hit-tested in image coordinates.
        /// Index a belongs to Points[a].
        /// </summary>
        private Rectangle[] Rects = new Rectangle[4];
        /// <summary>
        /// Polygon vertices in image coordinates. Before any corner is dragged the order is
        /// top-left, top-right, bottom-right, bottom-left. This is also the order in which
        /// okBtn_Click flattens them.
        /// </summary>
        private Point[] Points = new Point[4];

        /// <summary>
        /// Only its Width (10) is used, to center handles on corners. MouseDown also updates its X
        /// and Y.
        /// </summary>
        private Rectangle RectBuffer = new Rectangle(0, 0, 10, 10);
        /// <summary>
        /// Index of the handle being dragged, or -1 when there is none.
        /// </summary>
        private int CurrentRectIndex = -1;

        /// <summary>
        /// Precomputed x and y for each linear pixel index, so the render loop needs no division.
        /// </summary>
        private int[,] CoordMap;
        private int TotalPixels;

        /// <summary>
        /// Anchor of the first drag. start and end are the normalized top-left and bottom-right
        /// corners derived from it.
        /// </summary>
        private Point firstStart;
        private Point start;
        private Point end;

        /// <summary>
        /// IsDown tracks the mouse button. IsDefined becomes true after the first drag and is never
        /// reset, which switches the mouse from drawing to handle editing.
        /// </summary>
        private bool IsDown;
        private bool IsDefined;

        /// <summary>
        /// Zero until the first paint. OnPaint treats offsetx == 0 as "layout not yet computed".
        /// </summary>
        private int offsetx;
        private int offsety;

        /// <summary>
        /// Device ranges, read once in the constructor and used to map the brightness slider.
        /// </summary>
        private int MinBrightness;
        private int MaxBrightness;
        private int MinGamma;
        private int MaxGamma;

        private Rectangle ViewRect;

        /// <summary>
        /// Stays true unless the OK button closes the form.
        /// </summary>
        public bool HasCancelled = true;

        /// <summary>
        /// Device sensitivity values read before this form changes them, and written back on OK and
        /// on close.
        /// </summary>
        private int[] BackupVals;

        /// <summary>
        /// Set when a repaint is queued. While it is set, newly arriving frames only replace the
        /// buffer.
        /// </summary>
        private bool IsRepaintPending;
        #endregion

        #region Constructor
        public LiveFeedPositioning(AbstractTrackingEngine engine)
        {
            // Must run first, because the constructor then writes to the slider and labels it
            // creates.
            InitializeComponent();

            Engine = engine;

            MinGamma = Engine.Dev.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Gamma, CNX.VideoDev.Enums.PropertyType.MIN);
            MaxGamma = Engine.Dev.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Gamma, CNX.VideoDev.Enums.PropertyType.MAX);

            MinBrightness = Engine.Dev.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Brightness, CNX.VideoDev.Enums.PropertyType.MIN);
            MaxBrightness = Engine.Dev.GetPropertyValue(CNX.VideoDev.Enums.PropertyValue.Brightness, CNX.VideoDev.Enums.PropertyType.MAX);

            Rectangle r = new Rectangle(0, 0, 10, 10);
            Rects[0] = r;
            Rects[1] = r;
            Rects[2] = r;
            Rects[3] = r;

            this.FormClosed += new FormClosedEventHandler(LiveFeedPositioning_FormClosed);

            // Read before SetValues below, so the user's own settings are what gets restored.
            BackupVals = InfraredSensitivity.GetValues(Engine.Dev);

            // Overrides index 1 with a brightness value and index 2 with a gamma value. These are
            // the same indices UpdateBrightness sets. With a range of 0..255 the brightness
            // becomes (0 + 255) * 0.8 = 204.
            int[] Values = InfraredSensitivity.GetValues(InfraredSensitivity.Level.HighBrightness);
            Values[1] = (int)((MinBrightness + MaxBrightness)*(0.8d));
            Values[2] = (int)((MinGamma+MaxGamma) * (0.8d));
            InfraredSensitivity.SetValues(Engine.Dev, Values, true);

            // Setting Value in code does not call UpdateBrightness, because that handler is wired
            // only to the slider's MouseUp.
            this.BrightnessSlider.Value = 80;

            this.MouseDown += new MouseEventHandler(LiveFeedPositioning_MouseDown);
            this.MouseUp += new MouseEventHandler(LiveFeedPositioning_MouseUp);
            this.MouseMove += new MouseEventHandler(LiveFeedPositioning_MouseMove);

            this.DoubleBuffered = true;

            //Initialize Text
            this.noticeLabel1.Text = LangSource.Get("CalibrationHelperNotice1");
            this.noticeLabel2.Text = LangSource.Get("CalibrationHelperNotice2");
            this.okBtn.Text = LangSource.Get("CalibrationHelperOkBtn");
            this.BrightnessLabel.Text = LangSource.Get("Brightness");

            //Init Bitmap
            TotalPixels = engine.VideoFormatHeight * engine.VideoFormatWidth;
            // Example: with width 640, index 1285 maps to x = 5, y = 2.
            CoordMap = new int[TotalPixels, 2];
            for (int a = 0; a < TotalPixels; a++)
            {
                CoordMap[a, 0] = a % engine.VideoFormatWidth;
                CoordMap[a, 1] = a / engine.VideoFormatWidth;
            }

            // Subscribed last, so CoordMap and TotalPixels are ready before the first frame can
            // trigger a paint.
            Engine.UnfilteredData += new RawTrackingHandler(Engine_UnfilteredData);
            Application.Idle += new EventHandler(Application_Idle);

        }

        #endregion

        private void Application_Idle(object sender, EventArgs e)
        {
            // Lets the next incoming frame queue another repaint.
            IsRepaintPending = false;
        }

        private void LiveFeedPositioning_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate still removes the earlier subscription, because delegates compare
            // equal by target and method.
            Engine.UnfilteredData -= new RawTrackingHandler(Engine_UnfilteredData);
            Application.Idle -= new EventHandler(Application_Idle);
            InfraredSensitivity.SetValues(Engine.Dev, BackupVals);
        }

        private void LiveFeedPositioning_MouseMove(object sender, MouseEventArgs e)
        {
            // All mouse work uses image coordinates, matching the TranslateTransform in OnPaint.
            Point p = new Point(e.X - offsetx, e.Y - offsety);
            if(this.IsDown && !IsDefined)
            {
                //First branch, if moved right
                int x = p.X - firstStart.X;
                int y = p.Y - firstStart.Y;

                //Default orientation
                this.end = p;
                this.start = firstStart;

                // Normalizes the drag so start is top-left whatever the direction. Example: anchor
                // (100,100) and cursor (60,150) give start (60,100), end (100,150), and Points
                // (60,100), (100,100), (100,150), (60,150).
                if (x < 0)
                {
                    //Other direction
                    end.X = firstStart.X;
                    end.Y = p.Y;

                    start.X = p.X;
                    start.Y = firstStart.Y;
                }

                if (y < 0)
                {
                    //same x, other y
                    end.Y = firstStart.Y;
                    start.Y = p.Y;
                }

                this.Points[0] = start;
                this.Points[1] = new Point(end.X, start.Y);
                this.Points[2] = end;
                this.Points[3] = new Point(start.X, end.Y);
            }

            // Editing phase: the cursor shows a hand over any handle.
            if (this.IsDefined)
            {
                bool contains = false;
                for (int a = 0; a < Rects.Length; a++)
                    if (Rects[a].Contains(p))
                    {
                        contains = true;
                        break;
                    }

                if (contains)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;

                // Moves only the grabbed handle and its own vertex, so the shape can become any
                // quadrilateral.
                if (this.IsDown && CurrentRectIndex != -1)
                {
                    Rects[CurrentRectIndex].X = p.X - RectBuffer.Width / 2;
                    // Width is used for Y as well; this matches only because the handles are
                    // square.
                    Rects[CurrentRectIndex].Y = p.Y - RectBuffer.Width / 2;
                    Points[CurrentRectIndex].X = p.X;
                    Points[CurrentRectIndex].Y = p.Y;
                }
            }
        }

        private void LiveFeedPositioning_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the first drag: places the four handles on the rectangle corners in the same
            // order as Points and switches to editing.
            if (this.IsDown && !IsDefined)
            {
                this.IsDefined = true;
                this.Rects[0].X = start.X - RectBuffer.Width / 2;
                this.Rects[0].Y = start.Y - RectBuffer.Width / 2;
                this.Rects[1].X = end.X - RectBuffer.Width / 2;
                this.Rects[1].Y = start.Y - RectBuffer.Width / 2;
                this.Rects[2].X = end.X - RectBuffer.Width / 2;
                this.Rects[2].Y = end.Y - RectBuffer.Width / 2;
                this.Rects[3].X = start.X - RectBuffer.Width / 2;
                this.Rects[3].Y = end.Y - RectBuffer.Width / 2;

                Points[0] = start;
                Points[1] = new Point(end.X, start.Y);
                Points[2] = end;
                Points[3] = new Point(start.X, end.Y);
            }

            this.IsDown = false;

            // Releasing the button always drops the grabbed handle.
            this.CurrentRectIndex = -1;
        }

        private void LiveFeedPositioning_MouseDown(object sender, MouseEventArgs e)
        {
            // Once the rectangle exists, a click no longer starts a new one; it only tries to grab
            // a handle.
            if (!this.IsDefined)
            {
                this.start = new Point(e.X-offsetx, e.Y-offsety);
                this.firstStart = start;
            }

            this.RectBuffer.X = e.X - offsetx;
            this.RectBuffer.Y = e.Y - offsety;

            this.IsDown = true;

            // Where handles overlap, the lowest index wins because the loop stops at the first
            // hit.
            for(int a = 0; a < this.Rects.Length; a++)
                if (this.Rects[a].Contains(new Point(e.X - offsetx, e.Y - offsety)))
                {
                    CurrentRectIndex = a;
                    break;
                }
        }

        private void Engine_UnfilteredData(object sender, RawTrackingEventArgs args)
        {
            // Only the newest frame is kept; frames replaced before a repaint are never drawn.
            this.bitmap = args.Bitmap;

            //Repaint on the UI thread, once it is idle again: frames that come meanwhile
            //are skipped, else the form is always invalid and Mono never paints its panels
            if (this.IsHandleCreated && !IsRepaintPending)
            {
                IsRepaintPending = true;
                this.BeginInvoke(new MethodInvoker(this.Invalidate));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            // Example: a 1920x1040 working area gives offsetx = 960 - 320 = 640 and offsety = 520
            // - 240 - 30 = 250. offsety never goes below 40.
            if (offsetx == 0)
            {
                //Load screen center
                Rectangle work = Screen.PrimaryScreen.WorkingArea;

                offsetx = work.Width / 2 - bit.Width / 2;
                offsety = work.Height / 2 - bit.Height / 2 - 30;

                if (offsety < 40)
                    offsety = 40;

                ViewRect = new Rectangle(offsetx, offsety, bit.Width, bit.Height);

                // Puts the info panel 20 pixels below the image, centers the brightness panel
                // horizontally, and moves three black squares to the working area's other corners.
                this.InfoPanel.Location = new Point(work.Width / 2 - InfoPanel.Width / 2, this.offsety + bit.Height + 20);
                this.BrightnessPanel.Location = new Point(work.Width / 2 - BrightnessPanel.Width / 2, this.BrightnessPanel.Location.Y);
                this.Rect2.Location = new Point(work.Width - Rect2.Width, 0);
                this.Rect3.Location = new Point(work.Width - Rect3.Width, work.Height - Rect3.Height);
                this.Rect4.Location = new Point(0, work.Height - Rect4.Height);
            }

            g.TranslateTransform(offsetx, offsety);

            if (bitmap != null)
            {
                for (int a = 0; a < bitmap.Length; a += 2)
                {
                    if (bitmap[a] < min)
                        min = bitmap[a];
                    if (bitmap[a] > max)
                        max = bitmap[a];
                }

                // Rebuilds the 640x480 image pixel by pixel only while the button is up. Intensity
                // goes to green, with red and blue fixed at 30.
                if (!IsDown)
                {
                    int c = 0;
                    for (int a = 0; a < TotalPixels; a++)
                    {
                        bit.SetPixel(CoordMap[a, 0], CoordMap[a, 1], Color.FromArgb(30, bitmap[c], 30));

                        c += 2;
                    }

                    g.DrawImage(bit, new Point(0, 0));
                    bufferedbitmap = bit;
                }
                else
                    if (bufferedbitmap != null)
                        g.DrawImage(bufferedbitmap, new Point(0, 0));

                min = 255;
                max = 0;

                // Translucent blue fill and border for the drawn or edited polygon.
                if (this.IsDown || IsDefined)
                {
                    using (Brush fill = new SolidBrush(Color.FromArgb(44, 20, 20, 255)))
                    using (Pen border = new Pen(Color.FromArgb(100, 20, 20, 255), 3))
                    {
                        g.FillPolygon(fill, this.Points);
                        g.DrawPolygon(border, this.Points);
                    }
                }
            }

            if (this.IsDefined)
            {
                // All handles are red; the grabbed one is drawn again in yellow on top.
                Brush brush = Brushes.Red;
                foreach (Rectangle r in this.Rects)
                    g.FillRectangle(brush, r);
                if (CurrentRectIndex != -1)
                    g.FillRectangle(Brushes.Yellow, Rects[CurrentRectIndex]);
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Without a defined rectangle no calibration is sent, yet HasCancelled still becomes
            // false.
            if (this.IsDefined)
            {
                BackgroundSubstractionFilter filter = new BackgroundSubstractionFilter(Engine);
                // Corners are passed as x,y pairs in image coordinates, in Points order.
                filter.SubstractCalibration(new double[] {Points[0].X, Points[0].Y,
                Points[1].X,Points[1].Y,
                Points[2].X,Points[2].Y,
                Points[3].X,Points[3].Y});
            }

            // Closing afterwards restores the values a second time through FormClosed.
            InfraredSensitivity.SetValues(Engine.Dev, BackupVals);

            HasCancelled = false;
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps the slider value linearly onto the device ranges. Example: a range of 0..255 with
        /// the slider at 50 gives 0 + (int)127.5 = 127.
        /// </summary>
        private void UpdateBrightness(object sender, EventArgs e)
        {
            int[] Values = InfraredSensitivity.GetValues(InfraredSensitivity.Level.HighBrightness);
            Values[1] = MinBrightness + (int)(Math.Abs(MaxBrightness - MinBrightness) * (BrightnessSlider.Value / 100.0d));
            Values[2] = MinGamma + (int)(Math.Abs(MaxGamma - MinGamma) * (BrightnessSlider.Value / 100.0d));
            InfraredSensitivity.SetValues(Engine.Dev, Values, true);
        }
    }
}
