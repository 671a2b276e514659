/*
 * Pairs a source quad with a destination quad and derives the perspective transform between them,
 * plus a hit area for testing whether a point lies in the source quad. Copies of the constructor's
 * polygons are kept, so CalcOriginalPT can return to the original mapping after SrcPol and DstPol
 * change. Neither PT nor HitArea is serialized. Deserialization therefore rebuilds the transform,
 * and rebuilds the hit area only when the stored size is not -1.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using VisualTouch.Video;

namespace Utils.Calibration
{
    [Serializable]
    public class CalibPolygon : ISerializable
    {
        public SimplePolygon OriginalSrcPol { get; set; }
        public SimplePolygon OriginalDstPol { get; set; }
        public SimplePolygon SrcPol { get; set; }
        public SimplePolygon DstPol { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        private PerspectiveTransform _PT;
        public PerspectiveTransform PT
        {
            get
            {
                // Computed on first read when nothing has set it yet.
                if (_PT == null)
                {
                    CalcPT();
                }
                return _PT;
            }
            set
            {
                _PT = value;
            }
        }
        public PointF[] HitArea { get; set; }

        public CalibPolygon(SimplePolygon src, SimplePolygon dst) :
            this(src, dst, -1, -1) { }

        public CalibPolygon(SimplePolygon src, SimplePolygon dst, int videoW, int videoH)
        {
            OriginalSrcPol = src.Copy();
            OriginalDstPol = dst.Copy();
            SrcPol = src;
            DstPol = dst;

            CalcHitArea();
            CalcPT();



            // With -1 the properties keep their default of 0, so an instance built by the
            // two-argument constructor serializes a size of 0, and deserialization still rebuilds
            // its hit area.
            if (videoW != -1 && videoH != -1)
            {
                VideoWidth = videoW;
                VideoHeight = videoH;
            }
        }
        public CalibPolygon(SerializationInfo info, StreamingContext ctxt)
        {
            this.SrcPol = (SimplePolygon)info.GetValue("SrcPol", typeof(SimplePolygon));
            this.DstPol = (SimplePolygon)info.GetValue("DstPol", typeof(SimplePolygon));
            this.OriginalSrcPol = (SimplePolygon)info.GetValue("OriginalSrcPol", typeof(SimplePolygon));
            this.OriginalDstPol = (SimplePolygon)info.GetValue("OriginalDstPol", typeof(SimplePolygon));
            this.VideoWidth = (int)info.GetValue("VideoWidth", typeof(int));
            this.VideoHeight = (int)info.GetValue("VideoHeight", typeof(int));

            CalcPT();
            if (this.VideoWidth != -1 && this.VideoHeight != -1)
            {
                CalcHitArea();
            }
        }

        public void CalcHitArea()
        {
            SimplePolygon sorted = GetSortedPolygon(SrcPol);
            // The sorted polygon's P1, P2, P4, P3 run top-left, top-right, bottom-right,
            // bottom-left around the perimeter; its stored order (top-left, top-right,
            // bottom-left, bottom-right) would trace a crossed shape.
            this.HitArea = new PointF[] { sorted.P1, sorted.P2, sorted.P4, sorted.P3 };
        }

        public bool Contains(PointF p)
        {
            // Any exception thrown by the containment test counts as outside.
            try
            {
                return VisualTouch.Video.TrackingHelper.PointInPolygon(p, HitArea);
            }
            catch (Exception)
            {

            }
            return false;
        }

        public void CalcHitArr()
        {

        }
        private PerspectiveTransform CalcNewOriginalPT()
        {
            double[] s = new double[] { OriginalSrcPol.P1.X, OriginalSrcPol.P1.Y, OriginalSrcPol.P2.X, OriginalSrcPol.P2.Y, OriginalSrcPol.P3.X, OriginalSrcPol.P3.Y, OriginalSrcPol.P4.X, OriginalSrcPol.P4.Y };
            double[] d = new double[] { OriginalDstPol.P1.X, OriginalDstPol.P1.Y, OriginalDstPol.P2.X, OriginalDstPol.P2.Y, OriginalDstPol.P3.X, OriginalDstPol.P3.Y, OriginalDstPol.P4.X, OriginalDstPol.P4.Y };
            return PerspectiveTransform.getQuadToQuad(s[0], s[1], s[2], s[3], s[4], s[5], s[6], s[7], d[0], d[1], d[2], d[3], d[4], d[5], d[6], d[7]);
        }
        private PerspectiveTransform CalcNewPT()
        {
            double[] s = new double[] { SrcPol.P1.X, SrcPol.P1.Y, SrcPol.P2.X, SrcPol.P2.Y, SrcPol.P3.X, SrcPol.P3.Y, SrcPol.P4.X, SrcPol.P4.Y };
            double[] d = new double[] { DstPol.P1.X, DstPol.P1.Y, DstPol.P2.X, DstPol.P2.Y, DstPol.P3.X, DstPol.P3.Y, DstPol.P4.X, DstPol.P4.Y };
            return PerspectiveTransform.getQuadToQuad(s[0], s[1], s[2], s[3], s[4], s[5], s[6], s[7], d[0], d[1], d[2], d[3], d[4], d[5], d[6], d[7]);
        }

        public void CalcPT()
        {
            PT = CalcNewPT();
        }
        /// <summary>
        /// Replaces PT with the mapping between the original polygons while leaving SrcPol, DstPol
        /// and HitArea as they are.
        /// </summary>
        public void CalcOriginalPT()
        {
            PT = CalcNewOriginalPT();
        }

        public void RemoveOffset(SimplePolygon originalDestPolygon)
        {
            // Finds the source quad that maps onto originalDestPolygon and makes that pair
            // current. Swapping first makes CalcNewPT build the inverse, destination-to-source
            // transform, which must happen before SrcPol is overwritten.
            SimplePolygon swap = DstPol;
            DstPol = SrcPol;
            SrcPol = swap;
            PerspectiveTransform inverse = CalcNewPT();
            SrcPol = new SimplePolygon(inverse.Transform(originalDestPolygon.P1), inverse.Transform(originalDestPolygon.P2), inverse.Transform(originalDestPolygon.P3), inverse.Transform(originalDestPolygon.P4));
            DstPol = originalDestPolygon;
            CalcHitArea();
            CalcPT();
        }

        public double[] Remap(double[] d)
        {
            // Maps a coordinate array through PT, computing PT first if it is still unset.
            return PT.transform(d, null);
        }

        #region ISerializable Members

        /// <summary>
        /// HitArea and PT are not written, because the deserialization constructor rebuilds them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SrcPol", this.SrcPol);
            info.AddValue("DstPol", this.DstPol);
            info.AddValue("OriginalSrcPol", this.OriginalSrcPol);
            info.AddValue("OriginalDstPol", this.OriginalDstPol);
            info.AddValue("VideoWidth", this.VideoWidth);
            info.AddValue("VideoHeight", this.VideoHeight);
        }

        #endregion

        /// <summary>
        /// Moves each corner away from the centroid by factor, in place. For corners
        /// (0,0),(10,0),(10,10),(0,10) the centroid is (5,5), and factor 1.2 gives
        /// (-1,-1),(11,-1),(11,11),(-1,11). A factor below 1 shrinks the area, and the next
        /// CalcHitArea discards the change.
        /// </summary>
        public void ExtendHitArea(float factor)
        {
            PointF one = HitArea[0];
            PointF two = HitArea[1];
            PointF three = HitArea[2];
            PointF four = HitArea[3];


            PointF middle = new PointF((one.X + two.X + three.X + four.X) / 4, (one.Y + two.Y + three.Y + four.Y) / 4);


            PointF OrigToOne = new PointF(one.X - middle.X, one.Y - middle.Y);
            PointF OrigToTwo = new PointF(two.X - middle.X, two.Y - middle.Y);
            PointF OrigToThree = new PointF(three.X - middle.X, three.Y - middle.Y);
            PointF OrigToFour = new PointF(four.X - middle.X, four.Y - middle.Y);

            one = new PointF(middle.X + factor * OrigToOne.X, middle.Y + factor * OrigToOne.Y);
            two = new PointF(middle.X + factor * OrigToTwo.X, middle.Y + factor * OrigToTwo.Y);
            three = new PointF(middle.X + factor * OrigToThree.X, middle.Y + factor * OrigToThree.Y);
            four = new PointF(middle.X + factor * OrigToFour.X, middle.Y + factor * OrigToFour.Y);

            HitArea[0] = one;
            HitArea[1] = two;
            HitArea[2] = three;
            HitArea[3] = four;
        }

        /// <summary>
        /// Treats P1..P4 as top-left, top-right, bottom-left and bottom-right. If P1 lies right of
        /// P2, left and right are exchanged; if the resulting top-left lies below bottom-left, top
        /// and bottom are exchanged. For example, (10,0),(0,0),(10,10),(0,10) becomes
        /// (0,0),(10,0),(0,10),(10,10). It corrects mirrored or flipped quads, not arbitrary
        /// orderings.
        /// </summary>
        public static SimplePolygon GetSortedPolygon(SimplePolygon pol)
        {
            PointF topLeft = pol.P1;
            PointF topRight = pol.P2;
            PointF bottomLeft = pol.P3;
            PointF bottomRight = pol.P4;
            if (topLeft.X > topRight.X)
            {
                PointF swap = topLeft;
                topLeft = topRight;
                topRight = swap;
                swap = bottomLeft;
                bottomLeft = bottomRight;
                bottomRight = swap;
            }
            if (topLeft.Y > bottomLeft.Y)
            {
                PointF swap = topLeft;
                topLeft = bottomLeft;
                bottomLeft = swap;
                swap = topRight;
                topRight = bottomRight;
                bottomRight = swap;
            }
            return new SimplePolygon(topLeft, topRight, bottomLeft, bottomRight);
        }
    }
}
