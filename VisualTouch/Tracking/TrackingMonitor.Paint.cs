/*
 * Handles clicks on the camera view and paints it. With Advanced checked, a click selects a nearby
 * exclusion point or adds a new one. Painting works in coordinates shifted by ViewOffset. It draws
 * a black background, the cached mask image, the current image's white pixels, each blob's box and
 * session ID, the additional points, and the exclusion points joined into a closed outline. The
 * mask bitmap is rebuilt only when the engine returns a different array.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VisualTouch.Tracking
{
    public partial class TrackingMonitor
    {
        /// <summary>
        /// Left and top margin of the 320x240 camera view
        /// </summary>
        private const int ViewOffset = 12;

        /// <summary>
        /// Radius around an exclusion point within which a click picks it
        /// </summary>
        private const int PickRadius = 6;

        /// <summary>
        /// The array MaskImage was built from, compared by reference.
        /// </summary>
        private byte[] PaintedMask;
        private Bitmap MaskImage;

        /// <summary>
        /// With Advanced: picks the exclusion point under the mouse, else adds one
        /// </summary>
        void TrackingMonitor_MouseDown(object sender, MouseEventArgs e)
        {
            if (!AdvancedBox.Checked)
                return;

            // Mouse coordinates are shifted into view coordinates, matching the TranslateTransform
            // in OnPaint.
            Point p = new Point(e.Location.X - ViewOffset, e.Location.Y - ViewOffset);
            for (int i = 0; i < SubsPoints.Count; i++)
            {
                // The pick area is a square, and the first match in list order wins. For example,
                // a point at (50,50) is picked by view clicks from (44,44) to (56,56).
                if (System.Math.Abs(SubsPoints[i].X - p.X) <= PickRadius && System.Math.Abs(SubsPoints[i].Y - p.Y) <= PickRadius)
                {
                    SelectedPointIndex = i;
                    return;
                }
            }

            // New points are added only inside the scaled view.
            if (p.X >= 0 && p.Y >= 0 && p.X < ScaleWidth && p.Y < ScaleHeight)
            {
                SubsPoints.Add(p);
                Invalidate();
            }
        }

        /// <summary>
        /// Paints the camera view: raw image, subtraction mask, blobs and exclusion points
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TranslateTransform(ViewOffset, ViewOffset);
            g.FillRectangle(Brushes.Black, 0, 0, ScaleWidth, ScaleHeight);

            byte[] mask = engine.SubstractionPoints;
            if (mask != PaintedMask)
            {
                PaintedMask = mask;
                if (MaskImage != null)
                    MaskImage.Dispose();
                MaskImage = CreateMaskImage(mask);
            }
            if (MaskImage != null)
                g.DrawImage(MaskImage, 0, 0, ScaleWidth, ScaleHeight);

            byte[] image = ImageBitmap;
            if (image != null)
            {
                // The loop is bounded by both TotalPixels and the array length, so a short image
                // is never read past its end.
                for (int i = 0; i < TotalPixels && i < image.Length; i++)
                {
                    if (image[i] == 1)
                        g.FillRectangle(Brushes.White, ScaleX(CoordMap[i, 0]), ScaleY(CoordMap[i, 1]), 1, 1);
                }
            }

            if (blobs != null)
            {
                // Works on a copy of the blob list.
                foreach (Blob b in blobs.getBlobs().ToArray())
                {
                    float x = ScaleX(b.getX()), y = ScaleY(b.getY());
                    g.DrawRectangle(blobPen, x, y, ScaleX(b.getWidth()) + 1, ScaleY(b.getHeight()) + 1);
                    g.DrawString(b.getSessionID().ToString(), Font, blobIdBrush, x + ScaleX(b.getWidth()) + 2, y);
                }
            }

            foreach (PointF p in AdditionalPoints)
                g.FillEllipse(AdditionalPointBrush, p.X - 2, p.Y - 2, 4, 4);

            for (int i = 0; i < SubsPoints.Count; i++)
            {
                Point p = SubsPoints[i];
                if (i > 0)
                    g.DrawLine(pointPen, SubsPoints[i - 1], p);
                g.FillEllipse(i == SelectedPointIndex ? SelectionBrush : SubsPointBrush, p.X - 3, p.Y - 3, 6, 6);
            }
            // The closing edge is drawn only for three or more points, so two points show a single
            // segment.
            if (SubsPoints.Count > 2)
                g.DrawLine(pointPen, SubsPoints[SubsPoints.Count - 1], SubsPoints[0]);
        }

        /// <summary>
        /// The subtracted (ignored) camera pixels, scaled to the view
        /// </summary>
        private Bitmap CreateMaskImage(byte[] mask)
        {
            Bitmap bmp = new Bitmap(ScaleWidth, ScaleHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                for (int y = 0; y < ScaleHeight; y++)
                {
                    // Nearest-neighbour sampling with integer division. For video of 640x480 and a
                    // view of 320x240, view row 10 reads source row 20 (offset 12800), and view x
                    // 5 reads source index 12810.
                    int row = (y * engine.VideoFormatHeight / ScaleHeight) * engine.VideoFormatWidth;
                    for (int x = 0; x < ScaleWidth; x++)
                    {
                        if (mask[row + x * engine.VideoFormatWidth / ScaleWidth] == 1)
                            g.FillRectangle(MaskBrush, x, y, 1, 1);
                    }
                }
            }
            return bmp;
        }
    }
}
