namespace VisualTouch.Tracking.SaveFile
{
    /// <summary>
    /// Plain public fields with defaults, so a new instance already holds values the tracker can
    /// use.
    /// </summary>
    public class TrackingEngineSettings
    {
        /// <summary>
        /// The maximum amount of blobs in a frame
        /// </summary>
        public int TotalBlobs = 100;
        public int MinBlobSize = 5;
        public int MaxBlobSize = 2000;

        /// <summary>
        /// Factor of inner marker regarding the outer marker
        /// </summary>
        public float MaxSizeFactor = .7f;

        /// <summary>
        /// The adjusted threshold
        /// </summary>
        public float Threshold = 0.8f;

        public int Brightness = -100;
        public int Contrast = 100;
        public int Exposure = -7;

        /// <summary>
        /// Stored as a byte, so at most 255 history points can be set.
        /// </summary>
        public byte MaxHistoryPoints = 1;
        public float MaxBlobSizeRatio = 2.5f;
    }
}
