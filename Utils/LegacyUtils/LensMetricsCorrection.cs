/*
 * Corrects radial lens distortion by moving a point toward or away from the frame center. The
 * amount comes from a lookup table indexed by the point's normalized distance from the center.
 * Init must run first, because while Metrics is null Correct returns the point unchanged.
 * VideoWidth and VideoHeight set the center and the normalizing radius, and Factor scales every
 * table value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VisualTouch.Helper;

namespace Utils.Calibration
{
    public class LensMetricsCorrection
    {
        /// <summary>
        /// Correction table. Entry i applies at normalized radius i/(Count-1). It is null until
        /// Init runs and needs at least one entry once set.
        /// </summary>
        public IList<double> Metrics;
        public int VideoHeight = 480;
        public int VideoWidth = 640;
        /// <summary>
        /// Multiplies the table value. A value of 1.0 applies the table as is, and 0 turns the
        /// correction off. MetricsCorrectionFactorChanger changes this value in steps of 0.01.
        /// </summary>
        public double Factor = 1.0;

        public LensMetricsCorrection()
        {

        }

        /// <summary>
        /// Replaces Metrics with a 51-entry table, so Correct steps through it in radius increments
        /// of 1/50.
        /// </summary>
        public void Init()
        {
            IList<double> l1 = new List<double>();
            l1.Add(0);
            l1.Add(0.0001259522);
            l1.Add(0.0005030717);
            l1.Add(0.0011290499);
            l1.Add(0.0019999894);
            l1.Add(0.0031103042);
            l1.Add(0.0044525899);
            l1.Add(0.0060174605);
            l1.Add(0.0077933526);
            l1.Add(0.0097662995);
            l1.Add(0.0119196831);
            l1.Add(0.0142339663);
            l1.Add(0.0166864187);
            l1.Add(0.0192508453);
            l1.Add(0.021897334);
            l1.Add(0.0245920391);
            l1.Add(0.0272970227);
            l1.Add(0.0299701751);
            l1.Add(0.0325652384);
            l1.Add(0.0350319558);
            l1.Add(0.0373163648);
            l1.Add(0.0393612445);
            l1.Add(0.0411067209);
            l1.Add(0.0424910166);
            l1.Add(0.0434513189);
            l1.Add(0.0439247235);
            l1.Add(0.0438491969);
            l1.Add(0.0431644898);
            l1.Add(0.041812928);
            l1.Add(0.0397400107);
            l1.Add(0.0368947546);
            l1.Add(0.0332297387);
            l1.Add(0.0287008277);
            l1.Add(0.0232665749);
            l1.Add(0.0168873314);
            l1.Add(0.0095241081);
            l1.Add(0.0011372609);
            l1.Add(-0.0083149185);
            l1.Add(-0.0188776039);
            l1.Add(-0.0306007133);
            l1.Add(-0.0435399285);
            l1.Add(-0.0577572935);
            l1.Add(-0.0733212056);
            l1.Add(-0.0903055779);
            l1.Add(-0.1087879321);
            l1.Add(-0.1288461605);
            l1.Add(-0.1505536825);
            l1.Add(-0.1739726538);
            l1.Add(-0.1991446363);
            l1.Add(-0.2260773019);
            l1.Add(-0.2547232314);

            Metrics = l1;
        }

        public PointF Correct(PointF p)
        {
            if (Metrics != null)
            {
                // Integer halves of the frame size. For 640x480 the center is (320, 240).
                Vector v_center = new Vector(VideoWidth / 2, VideoHeight / 2);
                Vector pV = new Vector(p.X - v_center.X, p.Y - v_center.Y);

                // A point on a frame corner gives d = 1.0. Points beyond the corner distance are
                // clamped so they still use the last table entry.
                double d = pV.Length / v_center.Length;
                if (d > 1.0)
                    d = 1.0;

                // Linear interpolation between neighbouring entries. With 51 entries, d = 0.61
                // gives 0.61 * 50 = 30.5, so first = 30, second = 31, ratio = 0.5, and M is the
                // average of entries 30 and 31.
                int first = (int)Math.Floor(d * (Metrics.Count - 1));
                int second = first + 1;

                double ratio = d * (Metrics.Count - 1) - first;

                double f1 = Metrics[first];
                double f2 = 0;

                double M = f1;

                // At d = 1.0, first is 50 and second is 51, which equals Count. M then stays the
                // last entry and no interpolation is done.
                if (second < Metrics.Count)
                {
                    f1 = Metrics[first] * (1 - ratio);
                    f2 = Metrics[second] * ratio;
                    M = f1 + f2;
                }

                // Scales the offset from the center by 1 - M*Factor. A positive product pulls the
                // point inward; for example, 0.04 shrinks the offset to 96%. A negative product
                // pushes it outward.
                Vector v = Vector.Multiply(1 - (M*Factor), pV);
                return new PointF((float)(v_center.X + v.X), (float)(v_center.Y + v.Y));
            }
            return p;
        }
    }
}
