using System;
using System.Drawing;
using VisualTouch.Tracking;
using System.Runtime.Serialization;
using System.Windows.Forms;
using VisualTouch.Video;

namespace Utils.Calibration
{
    /**
     * This class is the base for the calibration-transformation. You can set 
     * the required paramters such as video-width(height) or the area to be calibrated.
     * After having setup an area and called setTransform() you can basically assume
     * that this class knows about the calibration and can transform blobs and points
     * of of the camera's coordinate-system into the modified screen-coords system.
     * */
    [Serializable]
    public class BlobTransform : ISerializable
    {
        /**
         * The perspective transform object created.
         */
        public PerspectiveTransform pt;
        private int offsetX, offsetY;
        private bool _IsAvailable;

        /// <summary>
        /// Lookup table indexed [cameraX, cameraY, axis], filled for every camera pixel so that
        /// transforming a point is two array reads instead of a perspective calculation.
        /// </summary>
        private short[, ,] CoordMap;

        private double[] _SrcPoints;

        private Notifier Notifier = ResolutionChangeNotifier.Instance;


        /**
         * Constructs a new transform object. after construction one should setup the three required parameters:
         * video-width, video-height, min/max blob-size. It is recommended to do this with the constructor.
         */
        public BlobTransform(short videow, short videoh, short minblob, short maxblob)
        {

            this.MinBlobSize = minblob;
            this.MaxBlobSize = maxblob;
            VideoWidth = videow;
            VideoHeight = videoh;
        }

        /// <summary>
        /// Loads from serialized data.
        /// </summary>
        public BlobTransform(SerializationInfo info, StreamingContext ctxt)
        {
            this.Notifier = ResolutionChangeNotifier.Instance;
            this.SrcPoints = (double[])info.GetValue("SrcPoints", typeof(double[]));
            this._IsAvailable = (bool)info.GetValue("Available", typeof(bool));
            this.VideoWidth = (short)info.GetValue("Width", typeof(short));
            this.VideoHeight = (short)info.GetValue("Height", typeof(short));
            this.offsetX = (int)info.GetValue("OffsetX", typeof(int));
            this.offsetY = (int)info.GetValue("OffsetY", typeof(int));
            // This second call is the one that builds CoordMap. The call made through the
            // SrcPoints setter above ran before width, height and offsets were restored, so it
            // skipped the map and used zero offsets.
            setTransform(SrcPoints);

        }

        public int MinBlobSize { get; set; }
        public int MaxBlobSize { get; set; }
        public short VideoWidth { get; set; }
        public short VideoHeight { get; set; }

        public double[] SrcPoints
        {
            get
            {
                return _SrcPoints;
            }
            set
            {
                // Arrays of any other length are ignored and the previous points are kept; a null
                // value throws.
                if (value.Length == 8)
                {
                    setTransform(value);
                }
            }
        }
        /// <summary>
        /// Builds the inverse (screen to camera) transform and maps the full screen corners back
        /// into camera space. The result is a source quad that covers the whole screen as if no
        /// offset were set. With offsets of 0 it matches SrcPoints.
        /// </summary>
        public double[] SrcPointsWithOffset
        {
            get
            {
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                double[] dest = new double[] { offsetX, offsetY, screen.Width - offsetX, offsetY, screen.Width - offsetX, screen.Height - offsetY, offsetX, screen.Height - offsetY };
                PerspectiveTransform screenToCamera = PerspectiveTransform.getQuadToQuad(dest[0], dest[1], dest[2], dest[3], dest[4], dest[5], dest[6], dest[7],
                SrcPoints[0], SrcPoints[1], SrcPoints[2], SrcPoints[3], SrcPoints[4], SrcPoints[5], SrcPoints[6], SrcPoints[7]);
                double[] ret = new double[8];
                // A new double[2] is the origin (0,0), the top-left screen corner.
                double[] p1 = screenToCamera.transform(new double[2], null);
                double[] p2 = screenToCamera.transform(new double[] { screen.Width, 0 }, null);
                double[] p3 = screenToCamera.transform(new double[] { screen.Width, screen.Height }, null);
                double[] p4 = screenToCamera.transform(new double[] { 0, screen.Height }, null);

                ret[0] = p1[0];
                ret[1] = p1[1];
                ret[2] = p2[0];
                ret[3] = p2[1];
                ret[4] = p3[0];
                ret[5] = p3[1];
                ret[6] = p4[0];
                ret[7] = p4[1];

                return ret;
            }
        }


        /**
         * This method sets the required transformation area. It needs four points representing
         * a quad with the points top_left, top_right, bottom_right, bottom_left.
         * This method uses the bounds of the primary screen, reduced by the offset,
         * for the destination-points.
         * If you want specific destination points use the method below instead.
         * */

        public void setTransform(double[] src)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // Destination corners in the order TL, TR, BR, BL. For a 1920x1080 screen with offset
            // (10,20): (10,20), (1910,20), (1910,1060), (10,1060).
            double[] dest = new double[] { offsetX, offsetY, screen.Width - offsetX, offsetY, screen.Width - offsetX, screen.Height - offsetY, offsetX, screen.Height - offsetY };
            setTransform(src, dest);
        }

        /**
         * This method sets the required transformation area. It needs four points representing
         * a quad with the points top_left, top_right, bottom_right, bottom_left. You can
         * specify the four points of the destination which will be used for the calculation
         * of the transformal matrix. If you want to use the screen bounds for the 
         * destination points use the method above instead.
         * 
         * */
        public void setTransform(double[] src, double[] dest)
        {
            // The caller's array is kept by reference, so later changes to it show up in SrcPoints
            // but not in pt or CoordMap until setTransform runs again.
            _SrcPoints = src;
            pt = PerspectiveTransform.getQuadToQuad(SrcPoints[0], SrcPoints[1], SrcPoints[2], SrcPoints[3], SrcPoints[4], SrcPoints[5], SrcPoints[6], SrcPoints[7],
                    dest[0], dest[1], dest[2], dest[3], dest[4], dest[5], dest[6], dest[7]);
            _IsAvailable = true;
            // Rebuilt on every call at a cost of VideoWidth*VideoHeight transforms, which is
            // 307200 for a 640x480 frame.
            CalcCoordMap();
        }

        /**
        * This method sets the offset and then the required transformation area. It needs four points representing
        * a quad with the points top_left, top_right, bottom_right, bottom_left. The bounds
        * of the primary screen, reduced by the offset, are used for the destination points.
        * 
        * */
        public void setTransform(double[] src, int offsetX, int offsetY)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            setTransform(src);
            _IsAvailable = true;
        }

        /**
         * Performs the calculations on the coordinates of the blob.
         * Returns the new double[2] array (x,y)
         * 
         * */

        public double[] TransformBlob(Blob blob)
        {
            // Output coordinates are whole pixels, because they come from the short-valued
            // CoordMap.
            if (pt != null && blob != null)
            {
                double[] pos = new double[2];
                short[] transformed = TransformPoint(blob.FCenter);
                pos[0] = (transformed[0]);
                pos[1] = (transformed[1]);
                return pos;
            }
            return null;
        }

        public PointF TransformPoint(PointF p)
        {
            double[] pos = new double[] { p.X, p.Y };
            short[] transformed = TransformPoint(pos);
            return new PointF(transformed[0], transformed[1]);
        }
        /// <summary>
        /// Input coordinates are truncated to short before the lookup. A point outside the map,
        /// such as x = -1.5 or x &gt;= VideoWidth, makes the lookup throw, and the result is then
        /// (-1,-1). Returns null if the map is not built or the array does not hold exactly two
        /// values.
        /// </summary>
        public short[] TransformPoint(double[] point)
        {
            if (CoordMap != null && point.Length == 2)
            {
                float[] result = new float[] { -1, -1 };
                try
                {
                    result[0] = CoordMap[(short)point[0], (short)point[1], 0];
                    result[1] = CoordMap[(short)point[0], (short)point[1], 1];
                }
                catch (Exception)
                {

                }
                return new short[] { ((short)result[0]), ((short)result[1]) };
            }
            return null;
        }

        /**
         * Sets an additional offset.
         * */
        public void setOffset(int offsetX, int offsetY)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        /**
         * Returns the offset
         * */
        public int[] getOffset()
        {
            return new int[] { offsetX, offsetY };
        }

        /*
         * This method returns true when a call to setTransform() has been made.
         * useful for checking.
         */

        public bool IsAvailable()
        {
            return _IsAvailable;
        }




        /// <summary>
        /// Keys must match those read by the deserializing constructor. MinBlobSize and MaxBlobSize
        /// are not written, so they are 0 after loading.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SrcPoints", SrcPoints);
            info.AddValue("Available", IsAvailable());
            info.AddValue("Width", VideoWidth);
            info.AddValue("Height", VideoHeight);
            info.AddValue("OffsetX", offsetX);
            info.AddValue("OffsetY", offsetY);
        }

        /// <summary>
        /// Skipped while the size is zero, for example during deserialization before width and
        /// height are restored. Screen coordinates are truncated to short.
        /// </summary>
        private void CalcCoordMap()
        {
            if (VideoHeight > 0 && VideoWidth > 0 && pt != null)
            {
                CoordMap = new short[VideoWidth, VideoHeight, 2];
                for (int i = 0; i < VideoWidth; i++)
                {
                    for (int j = 0; j < VideoHeight; j++)
                    {
                        PointF pf = pt.Transform(new PointF(i, j));
                        CoordMap[i, j, 0] = ((short)pf.X);
                        CoordMap[i, j, 1] = ((short)pf.Y);
                    }
                }
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// After a resolution change, the transform is recomputed against the new primary screen
        /// bounds, keeping the current offset.
        /// </summary>
        public void Update(Notifier args)
        {
            if (args is ResolutionChangeNotifier)
            {
                setTransform(SrcPoints);
            }
        }
    }
}
