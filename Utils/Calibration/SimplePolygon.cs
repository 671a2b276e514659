/*
 * Holds the four corners of one calibration cell as settable points. Because PointF is a struct,
 * the polygon that Copy returns can have its corners replaced without touching the original.
 */
using System;
using System.Drawing;

namespace Utils.Calibration
{
    /// <summary>
    /// A quad: P1 top-left, P2 top-right, P3 bottom-left, P4 bottom-right
    /// </summary>
    [Serializable]
    public class SimplePolygon
    {
        public PointF P1 { get; set; }
        public PointF P2 { get; set; }
        public PointF P3 { get; set; }
        public PointF P4 { get; set; }

        public SimplePolygon(PointF p1, PointF p2, PointF p3, PointF p4)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            P4 = p4;
        }

        public SimplePolygon Copy()
        {
            return new SimplePolygon(P1, P2, P3, P4);
        }
    }
}
