/*
 * Holds a multipoint calibration as a list of CalibPolygon areas and maps blob centers and points
 * through TransformDouble. It registers with the shared ResolutionChangeNotifier; each Update call
 * reassigns every area's DstPol from a freshly computed grid and calls CalcPT on it. Dispose and
 * setting UseResolutionNotifier to false detach it. State persists through ISerializable under
 * fixed keys, and the deserialization constructor must read the same keys and types that
 * GetObjectData writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VisualTouch.Tracking;
using Utils.Calibration;

namespace Utils.Calibration
{
    [Serializable]
    public partial class MPBlobTransform : IDisposable, Transform, INotificationListener, System.Runtime.Serialization.ISerializable
    {
        private Notifier Notifier = ResolutionChangeNotifier.Instance;
        private bool _UseResolutionNotifier = true;

        /// <summary>
        /// The order is significant. Update pairs Areas[i] with the i-th computed polygon.
        /// CreateSrcPointsWithOffset assumes row-major rows of HPoints - 1 areas.
        /// </summary>
        public IList<CalibPolygon> Areas;

        /// <summary>
        /// Set to true by AddArea or restored from serialized data. No shown code sets it back to
        /// false.
        /// </summary>
        private bool _IsAvailable = false;

        public byte HPoints, VPoints;

        /// <summary>
        /// Attaches at once, so a resolution change can call Update before any area is added; the
        /// loop then does nothing.
        /// </summary>
        public MPBlobTransform(byte hPoints, byte vPoints, int minblob, int maxblob)
        {
            MaxBlobSize = maxblob;
            MinBlobSize = minblob;

            Areas = new List<CalibPolygon>();

            this.HPoints = hPoints;
            this.VPoints = vPoints;

            //Calibration has been changed to dependent on videoresolution
            Notifier.Attach(this);
        }

        /// <summary>
        /// Keys and types mirror GetObjectData. Width and Height must be read as Int16 because the
        /// properties are Int16.
        /// </summary>
        public MPBlobTransform(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            Notifier = ResolutionChangeNotifier.Instance;
            _UseResolutionNotifier = true;

            _IsAvailable = (bool)info.GetValue("Available", typeof(bool));
            VideoWidth = (Int16)info.GetValue("Width", typeof(Int16));
            VideoHeight = (Int16)info.GetValue("Height", typeof(Int16));
            Areas = (IList<CalibPolygon>)info.GetValue("Areas", typeof(IList<CalibPolygon>));
            HPoints = (byte)info.GetValue("HPoints", typeof(byte));
            VPoints = (byte)info.GetValue("VPoints", typeof(byte));
            MinBlobSize = (int)info.GetValue("MinBlobSize", typeof(int));
            MaxBlobSize = (int)info.GetValue("MaxBlobSize", typeof(int));

            //Calibration has been changed to dependent on videoresolution
            Notifier.Attach(this);
        }

        public bool UseResolutionNotifier
        {
            get
            {
                // The getter has a side effect: it re-attaches the listener if it is enabled but
                // was detached, for example by Dispose.
                if(_UseResolutionNotifier && !Notifier.IsAttached(this))
                    Notifier.Attach(this);

                return _UseResolutionNotifier;
            }
            set
            {
                // Setting false detaches immediately. Setting true only re-attaches on the next
                // read of this property.
                _UseResolutionNotifier = value;
                if(!value)
                    Notifier.Detach(this);
            }
        }

        public int MinBlobSize { set; get; }

        public int MaxBlobSize { set; get; }

        public Int16 VideoWidth { get; set; }
        public Int16 VideoHeight { get; set; }

        /// <summary>
        /// Adds an area to the MultiPoint area calibration
        /// </summary>
        public void AddArea(CalibPolygon area)
        {
            // Duplicates are not checked. The first area added marks the transform available.
            Areas.Add(area);
            _IsAvailable = true;
        }

        public void Update(Notifier args)
        {
            //Recalculate Calibration
            IList<PointF> list = MultiPointCalibration.CalcVertices(HPoints, VPoints, 0);

            IList<SimplePolygon> srcAreas = MultiPointCalibration.CalcCalibAreas(list, HPoints);

            for (int i = 0; i < Areas.Count; i++)
            {
                Areas[i].DstPol = srcAreas[i];
                Areas[i].CalcPT();
            }
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Writes the flag through IsAvailable(), under the key the deserialization constructor
            // reads.
            info.AddValue("Available", IsAvailable());
            info.AddValue("Width", VideoWidth);
            info.AddValue("Height", VideoHeight);
            info.AddValue("Areas", Areas);
            info.AddValue("HPoints", HPoints);
            info.AddValue("VPoints", VPoints);
            info.AddValue("MinBlobSize", MinBlobSize);
            info.AddValue("MaxBlobSize", MaxBlobSize);
        }

        public double[] TransformBlob(Blob blob)
        {
            // Only the blob's FCenter is used.
            return TransformDouble(blob.FCenter);
        }

        public void setTransform(double[] src)
        {
        }

        public void setTransform(double[] src, double[] dest)
        {
        }

        public void setTransform(double[] src, int offsetX, int offsetY)
        {
        }

        public void Dispose()
        {
            // Detaches from the shared notifier. Reading UseResolutionNotifier afterwards would
            // attach it again.
            Notifier.Detach(this);
        }

        public double[] SrcPoints
        {
            set
            {
            }

            get
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the outer corners of the grid: P1 of the first area, P2 of the last area in the
        /// first row (index HPoints - 2), P3 of the first area in the last row, and P4 of the last
        /// area. These are scaled about their centroid by factor. For example, factor 1.1 moves a
        /// corner at (0,0) with centroid (50,50) to (-5,-5). The result is meaningful only with
        /// HPoints of at least 2; when HPoints is 0 or there are too few areas, it returns null.
        /// </summary>
        public double[] CreateSrcPointsWithOffset(float factor)
        {
            double[] Values = new double[8];
            if (Areas.Count >= HPoints - 1)
                if (HPoints > 0)
                {
                    PointF P1 = Areas[0].SrcPol.P1;
                    PointF P2 = Areas[HPoints - 2].SrcPol.P2;
                    PointF P3 = Areas[Areas.Count - (HPoints - 1)].SrcPol.P3;
                    PointF P4 = Areas[Areas.Count - 1].SrcPol.P4;

                    //Zentrieren

                    PointF c = new PointF((P1.X + P2.X + P3.X + P4.X) / 4, (P1.Y + P2.Y + P3.Y + P4.Y) / 4);

                    PointF v1 = new PointF(P1.X - c.X, P1.Y - c.Y);
                    PointF v2 = new PointF(P2.X - c.X, P2.Y - c.Y);
                    PointF v3 = new PointF(P3.X - c.X, P3.Y - c.Y);
                    PointF v4 = new PointF(P4.X - c.X, P4.Y - c.Y);

                    P1 = new PointF(c.X + factor * v1.X, c.Y + factor * v1.Y);
                    P2 = new PointF(c.X + factor * v2.X, c.Y + factor * v2.Y);
                    P3 = new PointF(c.X + factor * v3.X, c.Y + factor * v3.Y);
                    P4 = new PointF(c.X + factor * v4.X, c.Y + factor * v4.Y);

                    // After sorting, the output order is P1, P2, P4, P3, so the last two sorted
                    // corners trade places in the array.
                    SimplePolygon sp = CalibPolygon.GetSortedPolygon(new SimplePolygon(P1, P2, P3, P4));

                    Values[0] = sp.P1.X;
                    Values[1] = sp.P1.Y;
                    Values[2] = sp.P2.X;
                    Values[3] = sp.P2.Y;
                    Values[4] = sp.P4.X;
                    Values[5] = sp.P4.Y;
                    Values[6] = sp.P3.X;
                    Values[7] = sp.P3.Y;

                    return Values;
                }
            return null;
        }

        public string GetID()
        {
            // Always returns the same identifier, whatever the calibration state.
            return "0";
        }

        public bool IsAvailable()
        {
            return _IsAvailable;
        }

        public PointF TransformPoint(PointF p)
        {
            // Packs the point as a two-element array; the result is narrowed back to float.
            double[] P = TransformDouble(new double[] { p.X, p.Y });
            return new PointF((float)P[0], (float)P[1]);
        }
    }
}
