/*
 * Learns the pen's blob size while IsRealTimeSampling is set, then watches the tracking frames.
 * Engine_FilteredBlobs sends each frame either to Sample or to the disturbance counter. Sample
 * records sizes per session ID and overall until SampleCount is reached, then fixes Min and Max
 * around the mean and ends sampling. Once Min is set, DisturbanceMax consecutive frames that carry
 * blobs raise DisturbanceDetected for the first blob. MPCalibrationForm switches sampling on and
 * off.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VisualTouch.Tracking;

namespace Utils.Calibration
{
    public delegate void DisturbanceDetectedEventHandler(object sender, DisturbanceDetectedEventArgs args);

    public partial class BlobSizeFilter
    {
        /// <summary>
        /// While sampling, collects the sizes of the tracked blobs until SampleCount and sets Min/Max
        /// around their mean; after that, counts the frames whose blobs break those bounds and reports
        /// a disturbance when DisturbanceMax of them come in a row.
        /// </summary>
        private void Engine_FilteredBlobs(object sender, TrackingEventArgs args)
        {
            if (IsRealTimeSampling)
            {
                Sample(Engine.Blobs);
                return;
            }

            // A Min of -1 means sampling has not finished; that case or an empty frame resets the
            // run, so only consecutive frames with blobs are counted.
            if (_Min == -1 || args.Blobs == null || args.Blobs.Count == 0)
            {
                DisturbanceCounter = 0;
                return;
            }

            // Example: with DisturbanceMax 5, the fifth consecutive frame with blobs raises the
            // event and counting restarts from 0.
            if (++DisturbanceCounter >= DisturbanceMax)
            {
                DisturbanceCounter = 0;
                Blob b = args.Blobs.get(0);
                // The handler is copied to a local before the null check, so it cannot become null
                // between the check and the call.
                DisturbanceDetectedEventHandler handler = _DisturbanceDetected;
                if (handler != null)
                {
                    handler(this, new DisturbanceDetectedEventArgs(
                        "A light spot of " + b.getSize() + " pixels keeps breaking the pen's size (" + Min + " to " + Max + ").",
                        new Point(b.getX(), b.getY()), b.getWidth(), b.getHeight()));
                }
            }
        }

        private void Sample(BlobList blobs)
        {
            // Iterates over a ToArray copy, so changes to the engine's list during the loop do not
            // affect this pass.
            foreach (Blob b in blobs.getBlobs().ToArray())
            {
                IList<int> sizes;
                if (!BlobSizeDic.TryGetValue(b.getSessionID(), out sizes))
                {
                    sizes = new List<int>();
                    BlobSizeDic[b.getSessionID()] = sizes;
                }
                sizes.Add(b.getSize());
                Samples.Add(b.getSize());
            }

            if (Samples.Count >= SampleCount)
            {
                // Example: samples averaging 100 pixels, with MaxUnderRatio 0.5 and MaxOverRatio
                // 2, give Min 50 and Max 200; the int casts truncate.
                double mean = Samples.Average();
                Min = (int)(mean * MaxUnderRatio);
                Max = (int)(mean * MaxOverRatio);
                IsRealTimeSampling = false;
            }
        }
    }
}
