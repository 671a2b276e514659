/*
 * Carries the blob list delivered by the NewBlobs and FilteredBlobs events.
 */
using System;

namespace VisualTouch.Tracking
{
    public class TrackingEventArgs : EventArgs
    {

        public BlobList Blobs
        {
            get;
            set;
        }
    }
}
