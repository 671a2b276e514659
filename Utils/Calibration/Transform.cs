/*
 * Declares what a calibration offers: mapping blobs and points to screen coordinates, setting its
 * source points in three forms, the video size it works in, and the accepted range of blob sizes.
 */
using System.Drawing;
using VisualTouch.Tracking;

namespace Utils.Calibration
{
    /// <summary>
    /// A calibration: transforms camera points into screen points
    /// </summary>
    public interface Transform
    {
        double[] TransformBlob(Blob blob);

        PointF TransformPoint(PointF p);

        void setTransform(double[] src);

        void setTransform(double[] src, double[] dest);

        void setTransform(double[] src, int offsetX, int offsetY);

        void Dispose();

        short VideoWidth { get; set; }

        short VideoHeight { get; set; }

        bool IsAvailable();

        double[] SrcPoints { get; set; }

        double[] CreateSrcPointsWithOffset(float factor);

        int MinBlobSize { get; set; }

        int MaxBlobSize { get; set; }
    }
}
