using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Utils.Calibration
{
    /// <summary>
    /// The grid of a multi-point calibration
    /// </summary>
    public class MultiPointCalibration
    {
        /// <summary>
        /// The h x v calibration points on the primary screen, inset by offset, row by row
        /// </summary>
        public static IList<PointF> CalcVertices(byte h, byte v, int offset)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // h and v must be at least 2, else the step divides by zero. Example: width 1920,
            // offset 60, h 4 gives a step of 600 and x values 60, 660, 1260 and 1860.
            float stepX = (float)(screen.Width - 2 * offset) / (h - 1);
            float stepY = (float)(screen.Height - 2 * offset) / (v - 1);
            IList<PointF> points = new List<PointF>(h * v);
            for (int row = 0; row < v; row++)
                for (int col = 0; col < h; col++)
                    points.Add(new PointF(offset + col * stepX, offset + row * stepY));
            return points;
        }

        /// <summary>
        /// The cells between the points of a grid h points wide, row by row
        /// </summary>
        public static IList<SimplePolygon> CalcCalibAreas(IList<PointF> points, byte h)
        {
            // A partial last row is dropped, since v is rounded down.
            int v = points.Count / h;
            IList<SimplePolygon> areas = new List<SimplePolygon>();
            for (int row = 0; row < v - 1; row++)
            {
                for (int col = 0; col < h - 1; col++)
                {
                    int i = row * h + col;
                    // Corners go in SimplePolygon order. With h 3, the cell at row 0, column 1
                    // uses points 1, 2, 4 and 5.
                    areas.Add(new SimplePolygon(points[i], points[i + 1], points[i + h], points[i + h + 1]));
                }
            }
            return areas;
        }
    }
}
