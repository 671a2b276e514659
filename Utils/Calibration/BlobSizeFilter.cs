/*
 * Keeps blob-size filter state for one tracking engine and video device. The constructor hooks
 * Engine_FilteredBlobs onto the engine's FilteredBlobs event and sets the engine's blob-size
 * limits directly to 5 and 2000. After that, the Min and Max properties store their own value and
 * push it to the engine. When evaluate is false, real-time sampling is switched on at
 * construction.
 */
using System;
using System.Collections.Generic;
using VisualTouch.Tracking;
using CNX.VideoDev;

namespace Utils.Calibration
{
    public partial class BlobSizeFilter
    {
        AbstractTrackingEngine Engine;
        public bool IsRealTimeSampling { get; set; }

        int SampleCount;

        int PerfectSize;
        VideoDevice Device;

        IList<int> Samples;

        int DisturbanceCounter;

        int DisturbanceMax = 20;

        /// <summary>
        /// Both stay -1 after construction, because the constructor writes the engine's limits
        /// without going through Min and Max.
        /// </summary>
        int _Min = -1;
        int _Max = -1;

        public int Min
        {
            get
            {
                return _Min;
            }
            set
            {
                _Min = value;
                // The stored value always changes, but the engine is only updated when one is
                // attached.
                if (Engine != null)
                {
                    Engine.MinBlobSize = _Min;
                }
            }
        }
        public int Max
        {
            get
            {
                return _Max;
            }
            set
            {
                _Max = value;
                if (Engine != null)
                {
                    Engine.MaxBlobSize = _Max;
                }
            }
        }

        IDictionary<long, IList<int>> BlobSizeDic;

        public bool Evaluate;
        public BlobSizeFilter(VideoDevice dev, AbstractTrackingEngine engine, bool evaluate)
        {
            this.Evaluate = evaluate;
            if (!Evaluate)
            {
                IsRealTimeSampling = true;
            }
            BlobSizeDic = new Dictionary<long, IList<int>>();

            SampleCount = 150;
            PerfectSize = 130;
            Samples = new List<int>();

            this.Device = dev;
            Engine = engine;
            Engine.FilteredBlobs += new TrackingHandler(Engine_FilteredBlobs);

            Engine.MinBlobSize = 5;
            Engine.MaxBlobSize = 2000;
        }

        float MaxOverRatio = 1.6f;
        float MaxUnderRatio = 0.45f;

        float InitialMaxOverlap = 1.2f;
        float InitialMinOverlap = 0.8f;

        DisturbanceDetectedEventHandler _DisturbanceDetected;

        public event DisturbanceDetectedEventHandler DisturbanceDetected
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscribers
            // cannot overwrite each other's Combine or Remove result.
            [System.Runtime.CompilerServices.MethodImplAttribute(
            System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _DisturbanceDetected = (DisturbanceDetectedEventHandler)Delegate.Combine(_DisturbanceDetected, value);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(
            System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing the last handler leaves the field null.
                _DisturbanceDetected = (DisturbanceDetectedEventHandler)Delegate.Remove(_DisturbanceDetected, value);

            }
        }
    }
}
