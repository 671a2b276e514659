using System;
using System.Drawing;

namespace Utils.Calibration
{
    /// <summary>
    /// A projective mapping of the plane (3x3 matrix), made from four point pairs
    /// </summary>
    [Serializable]
    public class PerspectiveTransform
    {
        private readonly double[,] M;

        private PerspectiveTransform(double[,] m)
        {
            M = m;
        }

        /// <summary>
        /// The mapping of the unit square's corners (0,0), (1,0), (1,1), (0,1) onto the four points
        /// </summary>
        private static PerspectiveTransform getSquareToQuad(double x0, double y0, double x1, double y1,
            double x2, double y2, double x3, double y3)
        {
            // dx3 and dy3 are zero for a parallelogram. Then g and h stay 0 and the mapping is
            // affine.
            double dx1 = x1 - x2, dx2 = x3 - x2, dx3 = x0 - x1 + x2 - x3;
            double dy1 = y1 - y2, dy2 = y3 - y2, dy3 = y0 - y1 + y2 - y3;
            double det = dx1 * dy2 - dx2 * dy1;
            double g = 0, h = 0;
            // det is zero when points 1, 2 and 3 lie on one line. g and h then stay 0.
            if (det != 0)
            {
                g = (dx3 * dy2 - dx2 * dy3) / det;
                h = (dx1 * dy3 - dx3 * dy1) / det;
            }
            // Check: the unit square's own corners give g = h = 0 and the identity matrix.
            return new PerspectiveTransform(new double[,]
            {
                { x1 - x0 + g * x1, x3 - x0 + h * x3, x0 },
                { y1 - y0 + g * y1, y3 - y0 + h * y3, y0 },
                { g, h, 1 }
            });
        }

        /// <summary>
        /// The mapping of the quad (x0,y0)..(x3,y3) onto the quad (x0p,y0p)..(x3p,y3p), point by point
        /// </summary>
        public static PerspectiveTransform getQuadToQuad(double x0, double y0, double x1, double y1,
            double x2, double y2, double x3, double y3,
            double x0p, double y0p, double x1p, double y1p,
            double x2p, double y2p, double x3p, double y3p)
        {
            // The adjoint undoes the first quad's mapping. Corner i of the first quad reaches the
            // square, then corner i of the second quad.
            PerspectiveTransform toSquare = getSquareToQuad(x0, y0, x1, y1, x2, y2, x3, y3).Adjoint();
            PerspectiveTransform toQuad = getSquareToQuad(x0p, y0p, x1p, y1p, x2p, y2p, x3p, y3p);
            // The order matters: toSquare is applied first.
            return toQuad.Concatenate(toSquare);
        }

        /// <summary>
        /// The adjoint matrix: the inverse, up to a factor that a projective mapping ignores
        /// </summary>
        private PerspectiveTransform Adjoint()
        {
            double[,] a = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    // The cyclic indices give each cofactor with its sign already built in. a[r,
                    // c] holds the cofactor of M[c, r], so the result is transposed as the adjoint
                    // requires.
                    int r1 = (c + 1) % 3, r2 = (c + 2) % 3, c1 = (r + 1) % 3, c2 = (r + 2) % 3;
                    a[r, c] = M[r1, c1] * M[r2, c2] - M[r1, c2] * M[r2, c1];
                }
            }
            return new PerspectiveTransform(a);
        }

        /// <summary>
        /// This mapping after the given one
        /// </summary>
        private PerspectiveTransform Concatenate(PerspectiveTransform first)
        {
            double[,] p = new double[3, 3];
            // Plain product M times first.M. Applied to a point, first acts before this mapping.
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    for (int k = 0; k < 3; k++)
                        p[r, c] += M[r, k] * first.M[k, c];
            return new PerspectiveTransform(p);
        }

        /// <summary>
        /// Maps the point src (x, y); the result is written into dst when it is given
        /// </summary>
        public double[] transform(double[] src, double[] dst)
        {
            // w is the homogeneous coordinate. Where it is 0, the double division yields infinity
            // or NaN.
            double w = M[2, 0] * src[0] + M[2, 1] * src[1] + M[2, 2];
            double x = (M[0, 0] * src[0] + M[0, 1] * src[1] + M[0, 2]) / w;
            double y = (M[1, 0] * src[0] + M[1, 1] * src[1] + M[1, 2]) / w;
            // A given dst must hold at least two values.
            if (dst == null)
                dst = new double[2];
            dst[0] = x;
            dst[1] = y;
            return dst;
        }

        public PointF Transform(PointF p)
        {
            double[] d = transform(new double[] { p.X, p.Y }, null);
            return new PointF((float)d[0], (float)d[1]);
        }
    }
}
