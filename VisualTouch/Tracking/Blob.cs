/*
 * Represents one detected blob: its bounding box, its pixel count, an integer centre derived from
 * the box and a separately set floating-point centre, plus ids, timestamps and motion history.
 * Session and blob ids come from static counters shared by every Blob and are assigned at most
 * once, unless a session id is passed in. merge is the frame-to-frame step: a new blob takes over
 * an old blob's session id and history, records the old centre, and derives a speed from the
 * distance and the millisecond gap between the two creation times.
 */
using System;
using System.Collections.Generic;

namespace VisualTouch.Tracking
{
    public class Blob
    {
        private short width;
        private short height;
        private short x;
        private short y;
        private short size;
        private short centerX;
        private short centerY;
        private double fcenterX;
        private double fcenterY;


        private short cx; // calibrated X-coordinate
        private short cy; // calibrated Y-coordinate      
        /// <summary>
        /// -1 marks an id not yet assigned; the static counters also start at -1, so the first id
        /// handed out is 0.
        /// </summary>
        private long s_id = -1; 
        private long b_id = -1;
        private List<double[]> history = new List<double[]>();
        public List<double[]> TransformHistory = new List<double[]>();
        private static long incB_Id = -1;
        private static long incS_Id = -1;

        public long BlobTime{get;set;}

        public long BlobTimeDelta { get; set; }

        public  IList<double> SpeedHistory { get; set; }

        public double Speed { get; set; }

        /// <summary>
        /// The integer centre uses integer division of the box size, so x 10 and width 5 give
        /// centerX 12. BlobTime is the creation time in milliseconds since the Unix epoch (UTC).
        /// The floating-point centre stays 0 until FCenterX/FCenterY are set, and all distances use
        /// only that centre.
        /// </summary>
        public Blob(short width, short height, short x, short y, short size)
        {
            this.width = width;
            this.height = height;
            this.x = x;
            this.y = y;
            this.size = size;
            centerX = (short) (x + (width/2));
            centerY = (short) (y + (height/2));
            DateTime refDate = new DateTime(1970, 1, 1);
            this.BlobTime = (long)(DateTime.UtcNow - refDate).TotalMilliseconds;
            SpeedHistory = new List<double>();
        }

        public float[] Center
        {
            get {
                float[] result = {centerX, centerY};
                return result;
            }
            set
            {
                // Arrays shorter than two entries are ignored, and values are truncated to short.
                if (value.Length > 1)
                {
                   this.centerX = (short)value[0];
                   this.centerY = (short)value[1];
                }  
            }
        }

        public double FCenterX
        {
            get
            {
                return fcenterX;
            }
            set
            {
                fcenterX = value;
            }
        }

        public double FCenterY
        {
            get
            {
                return fcenterY;
            }
            set
            {
                fcenterY = value;
            }
        }


        public double[] FCenter
        {
            get
            {
                double[] result = { this.FCenterX, this.FCenterY };
                return result;
            }
            set
            {
                if (value.Length > 1)
                {
                    this.FCenterX = value[0];
                    this.FCenterY = value[1];
                }
            }

        }


        
        public System.Drawing.PointF Position
        {
            get
            { 
                return new  System.Drawing.PointF(centerX,centerY); 
            }
        
        }


        public short[] getCenter()
        {
            short[] result = { centerX, centerY };
            return result;
        }

        public short getCenterX()
        {
            return centerX;
        }

        public short getCenterY()
        {
            return centerY;
        }


        public float getDistance(Blob b)
        {
            return this.getDistance(b.FCenterX,b.FCenterY);
        }

        public float getDistance(double x, double y) 
        {
            return (float)(Math.Sqrt(( FCenterX - x)*(FCenterX - x) + (FCenterY - y)* (FCenterY - y)));
        }

        /// <summary>
        /// The value is computed in double but passed through float, so the result carries only
        /// single precision.
        /// </summary>
        public static double getDistance(double x1, double y1, double x2, double y2)
        {
            return (float)(Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)));
        }







        public List<double[]> History
        {
            get
            {
                return history;
            }
        }

        public long getSessionID()
        {
            return s_id;
        }

        public long getBlobID()
        {
            return b_id;
        }

        public short getWidth()
        {
            return width;
        }

        public short getHeight()
        {
            return height;
        }

        public short getX()
        {
            return x;
        }

        public short getY()
        {
            return y;
        }

        /// <summary>
        /// Gives the centre as a fraction of the frame size; for example, centerX 160 in a 320-wide
        /// frame gives 0.5.
        /// </summary>
        public float getRatioX(short videoWidth)
        {
            return (float)centerX / videoWidth;
        }

        public float getRatioY(short videoHeight)
        {
            return (float)centerY / videoHeight;
        }

        public float[] getRatioPoint(short videoWidth, short videoHeight)
        {
            float[] rpoint = { this.getRatioX(videoWidth), this.getRatioY(videoHeight) };
            return rpoint;
        }

  

        public short getSize()
        {
            return size;
        }

        public long getBlobTime()
        {
            return BlobTime;
        }

        public void setWidth(short width)
        {
            this.width = width;
        }

        public void setHeight(short height)
        {
            this.height = height;
        }

        public void setCenterX(short x)
        {
            this.centerX = x;
        }

        public void setCenterY(short y)
        {
            this.centerY = y;
        }

        public void setCenterPoint(short[] p)
        {
            this.centerX = p[0];
            this.centerY = p[1];
        }

        public void setSize(short size)
        {
            this.size = size;
        }

        public void setBlobID()
        {
            if (this.b_id == -1) // blobID not set yet
            {
                incB_Id += 1;
                this.b_id = incB_Id;
            }
        }

        /// <summary>
        /// Draws the next session id only while none is set, then makes sure a blob id exists as
        /// well. The overload below overwrites the session id unconditionally.
        /// </summary>
        public void setSessionID()
        {
            if (this.s_id == -1) // sessionID not set
            {
                incS_Id += 1;
                this.s_id = incS_Id;
            }
            this.setBlobID();
        }

        public void setSessionID(long s_id)
        {
            this.s_id = s_id;
            this.setBlobID();
        }

        public void setBlobTime(long t)
        {
            this.BlobTime = t;

        }

    


        public void setCalibratedPoint(short[] p)
        {
            if (p != null)
            {
                this.cx = p[0];
                this.cy = p[1];
            }
        }

        public short[] getCalibratedPoint()
        {
            short[] cp = { this.cx, this.cy };
            return cp;
        }

        /// <summary>
        /// Trimming runs before the append, so with max 5 and 6 stored points the oldest is dropped
        /// and the new one appended, leaving 6. Max 0 empties the history and adds nothing. The
        /// array is stored by reference.
        /// </summary>
        public void addToHistory(double[] p, byte max)
        {

            // trim to a maximum history
            try
            {
                if (history.Count >= max)
                {
                    history.RemoveRange(0, history.Count - max);
                }
                // keeping blob history
                if (max > 0)
                {
                    history.Add(p);
                }
            }
            catch (Exception ex0)
            {
                System.Diagnostics.Debug.Print("Blob history error: " + ex0.Message + ", " + ex0.StackTrace);
            }
        
        }

        public void addToHistory(Blob b, byte max)
        {
            this.addToHistory(b.FCenter, max);
        }


        // merge two blobs

        public void merge(Blob b, byte maxHistory)
        {
            // The new blob inherits b's session id but keeps or draws its own blob id, because
            // setBlobID assigns only once.
            this.setSessionID(b.getSessionID());
            BlobTimeDelta = BlobTime - b.BlobTime;
           
            // b's history moves into this blob and b's list is then emptied, so an old blob can
            // hand on its trail only once.
            for(short i = 0;i<b.History.Count;i++)
            {
                this.history.Add(b.History[i]);
            }

            b.clearHistory();

            // A point and a speed are recorded only when the centre moved more than one pixel or
            // the size, width or height changed by more than one.
            if ((this.getDistance(b) > 1) || (Math.Round((double)Math.Abs(this.getSize() - b.getSize())) > 1) || (Math.Round((double)Math.Abs(this.getWidth() - b.getWidth())) > 1) || (Math.Round((double)Math.Abs(this.getHeight() - b.getHeight())) > 1))
            {

                addToHistory(b, maxHistory);

                // Speed is in pixels per millisecond; 10 px over a 20 ms gap gives 0.5. Blobs
                // created in the same millisecond give an infinite or NaN speed.
                this.Speed = getDistance(FCenterX,FCenterY,b.FCenterX,b.FCenterY) / BlobTimeDelta ;

                SpeedHistory.Add(Speed); 
       
            }

        }

        void clearHistory()
        {
            history.Clear();

        }

        /// <summary>
        /// The copy gets a fresh BlobTime and a centre recomputed from x, y and the box. It shares
        /// the history and speed lists with the original instead of copying them. The
        /// floating-point and calibrated centres, TransformHistory and BlobTimeDelta are not
        /// carried over.
        /// </summary>
        public Blob Copy()
        {
            return new Blob(this.width, this.height, this.x, this.y, this.size)
            {
                s_id = this.s_id,
                b_id = this.b_id,
                history = this.history,
                Speed = this.Speed,
                SpeedHistory = this.SpeedHistory
            };
        }
       
    }
}
