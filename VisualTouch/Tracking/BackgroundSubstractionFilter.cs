/*
 * Builds a per-pixel exclusion mask for the tracking engine, one byte per pixel in row-major
 * order, with 1 marking an excluded pixel. StartSubstraction clears the mask, attaches
 * Engine_RawData to the engine's RawData event and blocks the caller for SamplingDuration while a
 * LoadingBar is shown. Each frame received meanwhile ORs its 1-pixels, grown by one pixel in every
 * direction, into SubstractionBitmap. Once IsFinished is set, the next frame publishes the mask to
 * Engine.SubstractionPoints and detaches the handler. SubstractCalibration and AddToSubstraction
 * instead mask everything outside a polygon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

using System.Threading;
namespace VisualTouch.Tracking
{
    public class BackgroundSubstractionFilter
    {
        private AbstractTrackingEngine Engine;
        private System.Windows.Forms.Timer SubstractionTimer;
        
        private bool IsFinished;
        private IList<byte[]> BitmapBuffer; 
        
        private VisualLibrary.Tracking.LoadingBar Loading;
        private int SamplingDuration;
        private byte[] SubstractionBitmap;

        public BackgroundSubstractionFilter(AbstractTrackingEngine engine)
        {
            SamplingDuration = 4000;
            BitmapBuffer = new List<byte[]>();
            Engine = engine;
            SubstractionTimer = new System.Windows.Forms.Timer();
            SubstractionTimer.Tick += new EventHandler(SubstractionTimer_Tick);
            SubstractionBitmap = new Byte[Engine.VideoFormatHeight * Engine.VideoFormatWidth];
           
        }


        private void SubstractionTimer_Tick(object sender, EventArgs e)
        {  
                // Each tick attaches the handler again, so while the timer runs it can be
                // subscribed several times and called several times per frame; each removal in
                // Engine_RawData detaches only one subscription.
                Engine.RawData+=new RawTrackingHandler(Engine_RawData);    
        }

        private void Engine_RawData(object sender, RawTrackingEventArgs args)
        {
            {
                if (args.Bitmap != null)
                {
                    byte[] bmp = args.Bitmap.Clone() as byte[];
                    int dilateSize = 2;

                    for (int i = 0; i < bmp.Length; i++)
                    {
                        if (bmp[i] == 1)
                        {
                            SubstractionBitmap[i] = 1;
                            // Near the top or bottom edge a neighbour index falls outside the
                            // array; the exception is swallowed, and neighbours after the failing
                            // write stay unmarked for that pixel.
                            try
                            {
                                // With dilateSize 2, only j = 1 runs and s is 0 or 1, so pixel i
                                // marks its 3×3 block: for width 320 and i = 1000 that is 679–681,
                                // 999, 1001 and 1319–1321. At a row edge, the ±1 neighbours land
                                // on the adjacent row.
                                for (int j = 1; j < dilateSize; j++)
                                {
                                    for (int s = 0; s < dilateSize; s++)
                                    {
                                        SubstractionBitmap[(i + Engine.VideoFormatWidth * j) - s] = 1;
                                        SubstractionBitmap[(i + Engine.VideoFormatWidth * j) + s] = 1;
                                        SubstractionBitmap[(i - Engine.VideoFormatWidth * j) - s] = 1;
                                        SubstractionBitmap[(i - Engine.VideoFormatWidth * j) + s] = 1;
                                    }
                                    SubstractionBitmap[i - j] = 1;
                                    SubstractionBitmap[i + j] = 1;
                                }
                                
                            }
                            catch (Exception)
                            {
                            }

                        }
                    
                    }

                    // This check runs after the frame is accumulated, so the frame arriving after
                    // sampling ends still contributes before the mask is published.
                    if(IsFinished){
                        Engine.SubstractionPoints = SubstractionBitmap;
                        Engine.RawData -= new RawTrackingHandler(Engine_RawData);

                    }
                }
            }

        }
       
        /// <summary>
        /// Blocks the calling thread for SamplingDuration (4000 ms) before setting IsFinished. A
        /// positive timeintervall also starts the timer that re-attaches the handler on each tick.
        /// </summary>
        public void StartSubstraction(int timeintervall)
        {

            Loading = new VisualLibrary.Tracking.LoadingBar();
            Loading.Show();
            IsFinished = false;
            SubstractionBitmap = new Byte[Engine.VideoFormatHeight * Engine.VideoFormatWidth];
            Engine.SubstractionPoints = null;
            Engine.RawData+=new RawTrackingHandler(Engine_RawData);    
            if (timeintervall > 0)
            {
                SubstractionTimer.Interval = timeintervall;
                SubstractionTimer.Start();
            
            }
           
            Thread.Sleep(SamplingDuration);
            IsFinished = true;
            Loading.Close();
        }

        public void StopSubstraction()
        {
            SubstractionTimer.Stop();
            if (Loading != null)
            {
                Loading.Close();
            }
        }

        /// <summary>
        /// src holds x,y pairs for at most four corners. More than eight values overflow the
        /// four-point array, and fewer leave the remaining corners at (0,0). Coordinates are
        /// truncated to whole pixels.
        /// </summary>
        public void SubstractCalibration(double[] src)
        {
            StopSubstraction();
            IsFinished = true;
            PointF[] srcPointF = new PointF[4];     
            for (int j = 0; j + 1 < src.Length; j += 2)
            {
                
                srcPointF[j / 2] = new PointF((int)src[j], (int)src[j + 1]);
            }
           
            byte[] bmp = ConvertPolygonToInvertedBitmap(srcPointF, Engine.VideoFormatWidth, Engine.VideoFormatHeight);
           Engine.SubstractionPoints = bmp;

        }

        /// <summary>
        /// ORs the outside-of-polygon pixels into the published mask, so Engine.SubstractionPoints
        /// must be non-null and hold width × height entries.
        /// </summary>
        public void AddToSubstraction(PointF[] polygon)
        {
            byte[] bmp = ConvertPolygonToInvertedBitmap(polygon, Engine.VideoFormatWidth, Engine.VideoFormatHeight);
            if (bmp != null)
                for (long i=0; i<bmp.Length;i++)
                {
                    if(bmp[i]==1)
                        Engine.SubstractionPoints[i]=1;
                
                }
        }

        /// <summary>
        /// Pixel (x, y) lands at index y × width + x; for example, x 2 and y 1 with width 4 give
        /// index 6. Each pixel is set to 1 when TrackingHelper.PointInPolygon reports it is not
        /// inside.
        /// </summary>
        public static byte[] ConvertPolygonToInvertedBitmap(PointF[] polygon, int width, int height)
        {
            byte[] bmp = new byte[width * height];
           
            int inc=0;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    
                    if (!VisualTouch.Video.TrackingHelper.PointInPolygon(new PointF(j, i), polygon))
                    {
                        bmp[inc] = 1;
                    }

                    inc++;


                } 
            
            } 
            return bmp;
        
        }
    }
}
