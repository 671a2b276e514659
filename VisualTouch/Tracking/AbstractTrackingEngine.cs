/*
 * Base for camera-driven blob tracking. It holds the frame size, the settings and the blob list,
 * and gives subclasses protected On* methods that raise the raw-image and blob events;
 * TrackingMonitor and other listeners subscribe to those events. The constructor starts two
 * foreground threads. One polls the device list every two seconds and raises DeviceDisconnected or
 * DeviceReconnected; the other only sleeps. The polling loop runs while IsChecking is set and the
 * sleeping loop while isAlive is set, and both Stop and Dispose clear both flags. The threshold is
 * kept twice: as a 0..1 float in the settings and as a 0..255 byte for subclasses.
 */
using System;
using CNX.VideoDev;
using VisualTouch.Tracking.SaveFile;

namespace VisualTouch.Tracking
{
    /// <summary>
    /// Subclasses implement ProcessNewImage and report their results through OnNewBlob,
    /// OnFilteredBlob, OnRawData and OnUnfilteredData.
    /// </summary>
    public abstract class AbstractTrackingEngine : INewBlobsNotifier, IDisposable
    {
        /// <summary>
        /// Assigned here without passing through the Settings setter, so Threshold255 stays 0 until
        /// Settings or Threshold is assigned.
        /// </summary>
        private TrackingEngineSettings _Settings = new TrackingEngineSettings();

        /// <summary>
        /// Frame size in pixels, set once by the constructor; PixelCount and the subtraction mask
        /// are sized from it.
        /// </summary>
        protected short _VideoFormatWidth, _VideoFormatHeight;

        private BlobList _Blobs;

        /// <summary>
        /// Camera this engine reads; its Name is the text the device poll searches for.
        /// </summary>
        public VideoDevice Dev;

        /// <summary>
        /// The window most recently created by SetTrackingMonitorVisible(true).
        /// </summary>
        private TrackingMonitor trackingMonitor;

        private System.Threading.Thread monitorStarter;

        /// <summary>
        /// Width times height, e.g. 640 x 480 = 307200.
        /// </summary>
        protected int PixelCount;
        
        /// <summary>
        /// Entry point for each camera frame; each subclass decides what imgdata holds.
        /// </summary>
        internal abstract void ProcessNewImage(object imgdata);

        private DeviceExplorer Explorer;


        public LensCorrection Correction
        {
            get;
            set;
        }

        /// <summary>
        /// Threshold scaled to a byte, e.g. 0.8 * 255 = 204; only the Settings and Threshold
        /// setters update it.
        /// </summary>
        protected byte Threshold255;

#region Device Checker
        /// <summary>
        /// True after a poll found the device missing, so the next poll that finds it again raises
        /// DeviceReconnected once.
        /// </summary>
        private bool IsDisconnected = false;
        /// <summary>
        /// Keeps KeepAlive looping; Stop and Dispose clear it.
        /// </summary>
        private bool isAlive = true;
        /// <summary>
        /// Keeps CheckDevice looping; Stop and Dispose clear it, but CheckDevice sets it again
        /// after its own Dispose call.
        /// </summary>
        private bool IsChecking = true;


        private byte[] _SubstractionPoints;

        /// <summary>
        /// Per-pixel mask of VideoFormatWidth * VideoFormatHeight bytes, allocated zero-filled on
        /// first read. Assigning null makes the next read allocate a fresh zeroed mask, which is
        /// how the monitor's Clear Substraction button resets it.
        /// </summary>
        public byte[] SubstractionPoints
        {
            get
            {
                if (_SubstractionPoints == null)
                {
                    _SubstractionPoints = new byte[VideoFormatWidth * VideoFormatHeight];
                }

                return _SubstractionPoints;
            }
            set
            {
                _SubstractionPoints = value;
            }
        }

        private System.Threading.Thread DeviceChecker;
        /// <summary>
        /// Polls every two seconds while IsChecking holds. While the device stays missing,
        /// DeviceDisconnected is raised and Dispose runs on every poll, not just the first. The
        /// first poll that finds the device again raises DeviceReconnected once.
        /// </summary>
        private void CheckDevice()
        {
            while (IsChecking)
            {
                if (Explorer.GetByNameContains(Dev.Name) == null)
                {
                    // Handlers run synchronously on this checker thread, not on the UI thread.
                    OnDeviceDisconnected();
                    IsDisconnected = true;
                    // Dispose clears IsChecking and isAlive. The next statement sets IsChecking
                    // back so polling continues, while isAlive stays false and KeepAlive ends.
                    this.Dispose();
                    // Resume disconnect state
                    IsChecking = true;
                }
                else
                {
                    if (IsDisconnected)
                    {
                        OnDeviceReconnected();
                        IsDisconnected = false;
                    }
                }
                System.Threading.Thread.Sleep(2000);
            }
        }
        /// <summary>
        /// Ends both loops after their current sleep, which lasts up to two and five seconds, and
        /// closes the monitor window.
        /// </summary>
        public virtual void Stop()
        {
            isAlive = false;
            IsChecking = false;
            this.SetTrackingMonitorVisible(false);
        }
#endregion
        /// <summary>
        /// Defaults to a 640 x 480 frame.
        /// </summary>
        public AbstractTrackingEngine(VideoDevice dev)
            : this(640, 480, dev)
        {
            
        }
        
        /// <summary>
        /// The size fields must be set before PixelCount is computed and before anything reads
        /// SubstractionPoints. The blob list takes TotalBlobs from the default settings, 100. Both
        /// threads are foreground threads, so the process keeps running until Stop or Dispose ends
        /// them.
        /// </summary>
        public AbstractTrackingEngine(short videowidth, short videoheight, VideoDevice dev)
        {
            Dev = dev;

            _VideoFormatHeight = videoheight;
            _VideoFormatWidth = videowidth;
            
            Blobs = new BlobList(this.Settings.TotalBlobs);

            PixelCount = VideoFormatHeight * VideoFormatWidth;

            Explorer = new DeviceExplorer();

            if (DeviceChecker == null)
            {
                DeviceChecker = new System.Threading.Thread(CheckDevice);
                DeviceChecker.Start();
            }

            // KeepAlive only sleeps until isAlive is cleared; as a foreground thread it keeps the
            // process alive in the meantime.
            System.Threading.Thread keepAliveThread = new System.Threading.Thread(KeepAlive);
            keepAliveThread.Start();
        }

        #region Eventhandlers
        /// <summary>
        /// NewBlobs and FilteredBlobs each receive a fresh TrackingEventArgs per call of OnNewBlob
        /// or OnFilteredBlob.
        /// </summary>
        public event TrackingHandler NewBlobs;

        public event TrackingHandler FilteredBlobs;

        /// <summary>
        /// Subscribing to RawData is what makes IsRawDataRequested true.
        /// </summary>
        public event RawTrackingHandler RawData;

        public event RawTrackingHandler UnfilteredData;

        /// <summary>
        /// Raised from the device-checker thread on every poll that finds the device missing.
        /// </summary>
        public event EventHandler DeviceDisconnected;

        protected virtual void OnDeviceDisconnected()
        {
            if (DeviceDisconnected != null)
            {
                DeviceDisconnected(this, EventArgs.Empty);
            }
        }

        public event EventHandler DeviceReconnected;

        protected virtual void OnDeviceReconnected()
        {
            if (DeviceReconnected != null)
            {
                DeviceReconnected(this, EventArgs.Empty);
            }
        }
#endregion


        /// <summary>
        /// Passing true builds and shows a new TrackingMonitor on every call; an
        /// InvalidOperationException from that shows a localized error box instead. Passing false
        /// closes and disposes the current window and ignores any exception from doing so.
        /// </summary>
        public virtual void SetTrackingMonitorVisible(bool b)
        {
            if (b)
            {
                try
                {
                    trackingMonitor = new TrackingMonitor(this);
                    trackingMonitor.Show();
                }catch(InvalidOperationException e)
                {
                    System.Windows.Forms.MessageBox.Show(LangSource.Get("TrackingMonInitError")+e.Message, LangSource.Get("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            else
            {
                if (trackingMonitor != null)
                {
                    try
                    {
                        trackingMonitor.Close();
                        trackingMonitor.Dispose();
                    }
                    catch (Exception)
                    {
                        // No need to do something
                    }
                }
            }
        }

        private void ShowMonitor()
        {
            System.Windows.Forms.Application.Run(trackingMonitor = new TrackingMonitor(this));
        }

        /// <summary>
        /// The tracking settings
        /// </summary>
        public TrackingEngineSettings Settings
        {
            get
            {
                return _Settings;
            }
            // Replacing the whole object also changes what every wrapper property below reads and
            // writes.
            set
            {
                _Settings = value;
                Threshold255 = (byte) (value.Threshold * 255f);
            }
        }

        /// <summary>
        /// The detected blobs
        /// </summary>
        public virtual BlobList Blobs
        {
            get
            {
                return _Blobs;
            }
            set
            {
                _Blobs = value;
            }
        }
        /// <summary>
        /// The adjusted threshold (between 0 and 1)
        /// </summary>
        public virtual float Threshold
        {
            get
            {
                return Settings.Threshold;
            }
            set
            {
                // Both copies are updated here; writing Settings.Threshold directly leaves
                // Threshold255 unchanged.
                Settings.Threshold = value;
                Threshold255 = (byte) (value * 255f);
            }
        }

        /// <summary>
        /// Changes only the setting; Blobs is not rebuilt and keeps the value it was created with.
        /// </summary>
        public virtual int TotalBlobs
        {
            get
            {
                return Settings.TotalBlobs;
            }
            set
            {
                Settings.TotalBlobs = value;
            }

        }
        public virtual int MaxBlobSize
        {
            get
            {
                return Settings.MaxBlobSize;
            }
            set
            {
                Settings.MaxBlobSize = value;
            }

        }
        public virtual int MinBlobSize
        {
            get
            {
                return Settings.MinBlobSize;
            }
            set
            {
                Settings.MinBlobSize = value;
            }
        }
        public virtual float MaxSizeFactor
        {
            get
            {
                return Settings.MaxSizeFactor;
            }
            set
            {
                Settings.MaxSizeFactor = value;
            }
        }
        public virtual byte MaxHistoryPoints
        {
            get
            {
                return Settings.MaxHistoryPoints;
            }
            set
            {
                Settings.MaxHistoryPoints = value;
            }
        }
        /// <summary>
        /// Gets the camera's videoformat width
        /// </summary>
        public virtual short VideoFormatWidth
        {
            get
            {
                return _VideoFormatWidth;
            }
        }
        /// <summary>
        /// Gets the camera's videoformat height
        /// </summary>
        public virtual short VideoFormatHeight
        {
            get
            {
                return _VideoFormatHeight;
            }
        }
        /// <summary>
        /// On new blobs (event)
        /// </summary>
        /// <param name="blobs">The raw blobs</param>
        protected virtual void OnNewBlob(BlobList blobs)
        {
            if(NewBlobs != null)
            {
                NewBlobs(this, new TrackingEventArgs() {Blobs = blobs});
            }
        }
        /// <summary>
        /// On filtered blobs (event)
        /// </summary>
        /// <param name="blobs">The resulting filtered blobs</param>
        protected virtual void OnFilteredBlob(BlobList blobs)
        {
            if(FilteredBlobs != null)
            {
                FilteredBlobs(this, new TrackingEventArgs() {Blobs = blobs});
            }
        }
        /// <summary>
        /// On set of raw image data
        /// </summary>
        /// <param name="bitmap">The data (Format: byte {0 = lowest ... 255 = brightest} []) of width * height</param>
        protected virtual void OnRawData(byte[] bitmap)
        {
            if(RawData != null)
            {
                RawData(this, new RawTrackingEventArgs() {Bitmap = bitmap});
            }
        }
        /// <summary>
        /// On new unfiltered image data
        /// </summary>
        /// <param name="bitmap"></param>
        protected virtual void OnUnfilteredData(byte[] bitmap)
        {
            if(UnfilteredData != null)
            {
                UnfilteredData(this, new RawTrackingEventArgs() {Bitmap = bitmap});
            }
        }

        /// <summary>
        /// True if the tracking engine has subscribed to data handler
        /// </summary>
        internal virtual bool IsRawDataRequested
        {
            get
            {
                if (RawData == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Does no work; it sleeps in five-second steps until isAlive is false.
        /// </summary>
        private void KeepAlive()
        {
            while (isAlive)
            {
                System.Threading.Thread.Sleep(5000);
            }
        }

#region IDisposable Members

        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source,
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] uint Length);
        

        /// <summary>
        /// Only clears the two loop flags; the threads end after their current sleep, and nothing
        /// else is released here.
        /// </summary>
        public virtual void Dispose()
        {
            IsChecking = false;
            isAlive = false;
        }

#endregion

    }
}
