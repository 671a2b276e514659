/*
 * Maps a camera point through the calibration cell that contains it, or through the cell whose
 * hit-area centre lies nearest.
 */
using System.Drawing;

namespace Utils.Calibration
{
    public partial class MPBlobTransform
    {
        /// <summary>
        /// Remaps a camera point by the calibration cell that contains it, else by the nearest cell
        /// </summary>
        public double[] TransformDouble(double[] p)
        {
            PointF point = new PointF((float)p[0], (float)p[1]);
            CalibPolygon nearest = null;
            double nearestDistance = double.MaxValue;
            foreach (CalibPolygon area in Areas)
            {
                // The first containing cell in the order of Areas wins.
                if (area.Contains(point))
                    return area.Remap(p);

                PointF[] hit = area.HitArea;
                // The centre is the mean of the four hit-area corners. Squared distances are
                // enough for ranking.
                double cx = (hit[0].X + hit[1].X + hit[2].X + hit[3].X) / 4.0 - p[0];
                double cy = (hit[0].Y + hit[1].Y + hit[2].Y + hit[3].Y) / 4.0 - p[1];
                if (cx * cx + cy * cy < nearestDistance)
                {
                    nearestDistance = cx * cx + cy * cy;
                    nearest = area;
                }
            }
            // When Areas is empty, the point comes back unchanged.
            return nearest != null ? nearest.Remap(p) : new double[] { p[0], p[1] };
        }
    }
}
