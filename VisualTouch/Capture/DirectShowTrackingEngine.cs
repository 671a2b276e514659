using DirectShowLib;
using log4net;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CNX.VideoDev;
using VisualTouch.Tracking;

namespace VisualTouch.Video
{
	/// <summary>
	/// Captures frames from a DirectShow device through a sample grabber and a null renderer, finds
	/// bright pixels and raises the base class events.
	/// </summary>
	public class DirectShowTrackingEngine : AbstractTrackingEngine, ISampleGrabberCB
	{
		// DirectShow fields
		private IFilterGraph2 m_FilterGraph = null;
		private IMediaControl m_mediaCtrl = null;
		private IMediaEvent m_MediaEvent = null;

		private int m_videoWidth = 0;
		private int m_videoHeight = 0;
		private int m_stride = 0;

		private DateTime Epoch = new DateTime(1970, 1, 1);

		private long blobTime = 0;
		private int FPSCounter = 0;
		private int _FPS = 0;
		
		// for reverse lookup of pixel coordinates
		private short[,] CoordMap;

		private int FormatIndex;
		private DsDevice Dev;

		[DllImport("Kernel32.dll", EntryPoint="RtlMoveMemory")]
		private static extern	void	CopyMemory( IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] uint Length );

		protected static readonly ILog log = LogManager.GetLogger(typeof(DirectShowTrackingEngine));
		
		public DirectShowTrackingEngine(VideoDevice vdev) : base(vdev)
		{
			Dev = (vdev.GetNativeDevice() as DsDevice);
			Init();
		}

		/// <summary>
		/// Sample callback, NOT USED.
		/// </summary>
		int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
		{
			Marshal.ReleaseComObject(pSample);
			return 0;
		}

		/// <summary>
		/// Buffer callback, COULD BE FROM FOREIGN THREAD.
		/// </summary>
		int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
		{
			OnNewImage(pBuffer);
			return 0;
		}

		private void Init()
		{
			int hr = 0;
			try
			{
				// Requests the base frame size at 16 bits per pixel, the two bytes per pixel of
				// YUY2 that ProcessNewImage reads.
				SetupGraph(Dev, VideoFormatWidth, VideoFormatHeight, 16);

				hr = m_mediaCtrl.Run();
				DsError.ThrowExceptionForHR(hr);

				// Maps a linear pixel index to x,y, so the per-frame loop needs no division.
				// Example: at width 640, index 1285 gives x 5, y 2.
				this.CoordMap = new short[PixelCount,2];
				for (int i=0; i<PixelCount; i++)
				{
					CoordMap[i,0] = (short)(i % VideoFormatWidth);
					CoordMap[i,1] = (short)(i / VideoFormatWidth);
				}
			}
			catch(Exception ex)
			{
				log.Debug(ex.Message);
				log.Debug(ex.StackTrace);
				// Any start failure is shown to the user, the graph is released and the process
				// exits with code 0.
				MessageBox.Show(LangSource.Get("CaptureStartingError"),LangSource.Get("Error"),
					MessageBoxButtons.OK, MessageBoxIcon.Error); 
				this.Dispose();
				
				// Terminate the process.
				Environment.Exit( 0 );
			}
		}

		public override void Dispose()
		{
			CloseInterfaces();
			base.Dispose();
		}

		/// <summary>
		/// Releases the graph if Dispose was never called. Nulled fields make a second
		/// CloseInterfaces skip what is already released.
		/// </summary>
		~DirectShowTrackingEngine()
		{
			Dispose();
		}

		private void SetupGraph(DsDevice dev, int iWidth, int iHeight, short iBPP)
		{
			int hr;
			ISampleGrabber sampGrabber = null;
			IBaseFilter videoCapFlt = null;
			IBaseFilter sampGrabFlt = null;
			IBaseFilter nullRenderFlt = null;

			m_FilterGraph = new FilterGraph() as IFilterGraph2;
			m_mediaCtrl = m_FilterGraph as IMediaControl;
			m_MediaEvent = m_FilterGraph as IMediaEvent;

			IMediaFilter mediaFilt = m_FilterGraph as IMediaFilter;
			try
			{
				// Add the video device
				hr = m_FilterGraph.AddSourceFilterForMoniker(dev.Mon, null, dev.Name, out videoCapFlt);
				DsError.ThrowExceptionForHR(hr);

				sampGrabber = new SampleGrabber() as ISampleGrabber;
				sampGrabFlt = sampGrabber as IBaseFilter;
				ConfigureSampleGrabber(sampGrabber);

				hr = m_FilterGraph.AddFilter(sampGrabFlt, "Ds.NET Grabber");
				DsError.ThrowExceptionForHR(hr);

				IPin camOut = DsFindPin.ByDirection(videoCapFlt, PinDirection.Output, 0);
				IPin sampGrabIn = DsFindPin.ByDirection(sampGrabFlt, PinDirection.Input, 0);

				// Zero for all three keeps the camera's current format.
				if ((iHeight + iWidth + iBPP) > 0)
				{
					SetConfigParms(camOut, iWidth, iHeight, iBPP);
				}

				// Connecting after SetConfigParms makes the chosen format apply to this
				// connection.
				hr = m_FilterGraph.Connect(camOut, sampGrabIn);
				DsError.ThrowExceptionForHR(hr);

				// Create the null renderer filter
				nullRenderFlt = new NullRenderer() as IBaseFilter;
				
				hr = m_FilterGraph.AddFilter(nullRenderFlt, "Null renderer");
				DsError.ThrowExceptionForHR(hr);

				// The pin variables are reused for the grabber output and the renderer input.
				camOut = DsFindPin.ByDirection(sampGrabFlt, PinDirection.Output, 0);
				sampGrabIn = DsFindPin.ByDirection(nullRenderFlt, PinDirection.Input, 0);
								
				hr = m_FilterGraph.Connect(camOut, sampGrabIn);
				DsError.ThrowExceptionForHR(hr);

				// Remove the reference clock, so our frame delivery is not limited by the clock
				hr = mediaFilt.SetSyncSource(null);
				DsError.ThrowExceptionForHR(hr);

				// All done, save it for later
				SaveSizeInfo(sampGrabber);
			}
			catch
			{
				throw;
			}
			finally
			{
				// Only the local references are released, in every case; the graph keeps its own
				// references to the added filters.
				if(videoCapFlt != null)
				{
					Marshal.ReleaseComObject(videoCapFlt);
					videoCapFlt = null;
				}

				if(sampGrabber != null)
				{
					Marshal.ReleaseComObject(sampGrabber);
					sampGrabber = null;
				}

				if(nullRenderFlt != null)
				{
					Marshal.ReleaseComObject(nullRenderFlt);
					nullRenderFlt = null;
				}
			}
		}

		private void SetConfigParms(IPin pin, int iWidth, int iHeight, short iBPP)
		{
			int hr;
			AMMediaType media;
			VideoInfoHeader v;

			// Get the IAMStreamConfig object
			IAMStreamConfig videoStreamConfig = (pin as IAMStreamConfig);

			// Get the current format info
			hr = videoStreamConfig.GetFormat(out media);
			DsError.ThrowExceptionForHR(hr);
			
			try
			{
				// The formatPtr member points to different structures depending on 
				// what formatType is.  In this case, formatPtr points to a 
				// VideoInfoHeader structure.  To access this structure, we can use
				// the Marshal.PtrToStructure method, and pass in the pointer and the type
				// of structure we are expecting.  The method will return an object that
				// we can cast into the correct type
				v = new VideoInfoHeader();
				Marshal.PtrToStructure(media.formatPtr, v);

				// Change the various settings we want to.  The details of what these
				// settings mean is in the MSDN documentation
				if (iWidth > 0) v.BmiHeader.Width = iWidth;
				// A zero or negative argument leaves the camera's value unchanged.
				if (iHeight > 0) v.BmiHeader.Height = iHeight;
				if (iBPP > 0) v.BmiHeader.BitCount = iBPP;

				// Copy the data back into unmanaged memory
				Marshal.StructureToPtr( v, media.formatPtr, false );

				// Pass it down
				hr = videoStreamConfig.SetFormat(media);
				DsError.ThrowExceptionForHR(hr);
			}
			catch
			{
				throw;
			}
			finally
			{
				// The media type from GetFormat is freed even when SetFormat fails.
				DsUtils.FreeAMMediaType(media);
				media = null;
			}
		}

		private void SaveSizeInfo(ISampleGrabber sampGrabber)
		{
			int hr;
			AMMediaType mediaType = new AMMediaType();

			// Get the media type from the SampleGrabber
			hr = sampGrabber.GetConnectedMediaType(mediaType);
			DsError.ThrowExceptionForHR(hr);

			// Only VideoInfo formats carry the header the size is read from.
			if( (mediaType.formatType != FormatType.VideoInfo) || (mediaType.formatPtr == IntPtr.Zero) )
			{
				throw new NotSupportedException("Unknown Grabber Media Format");
			}

			// Grab the size info
			VideoInfoHeader videoInfoHeader = (VideoInfoHeader) Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));
			m_videoWidth = videoInfoHeader.BmiHeader.Width;
			m_videoHeight = videoInfoHeader.BmiHeader.Height;
			// Assumes rows have no padding. Example: 640 wide at 16 bits gives 1280 bytes.
			m_stride = m_videoWidth * (videoInfoHeader.BmiHeader.BitCount / 8);

			DsUtils.FreeAMMediaType(mediaType);
			mediaType = null;
		}

		private void ConfigureSampleGrabber(ISampleGrabber sampGrabber)
		{
			AMMediaType media = new AMMediaType();
			int hr;

			media.majorType = MediaType.Video;
			// YUY2 stores luma in every even byte, and ProcessNewImage reads that byte as
			// brightness.
			media.subType = MediaSubType.YUY2;
			media.formatType = FormatType.VideoInfo;

			hr = sampGrabber.SetMediaType(media);
			DsError.ThrowExceptionForHR(hr);

			DsUtils.FreeAMMediaType(media);
			media = null;

			// Mode 1 selects BufferCB, which receives a pointer to the frame bytes; SampleCB only
			// releases its sample.
			hr = sampGrabber.SetCallback(this, 1);
			DsError.ThrowExceptionForHR(hr);
		}

		private void CloseInterfaces()
		{
			// Stop the graph
			try
			{
				if (m_mediaCtrl != null) 
				{
					// The Stop result is ignored; a failure here is only logged.
					int hr = m_mediaCtrl.Stop();
					m_mediaCtrl = null;
				}
			}
			catch(Exception e)
			{
				log.Debug(e.Message);
				log.Debug(e.StackTrace);
			}

			if( m_FilterGraph != null )
			{
				Marshal.ReleaseComObject(m_FilterGraph); m_FilterGraph = null;
			}
			GC.Collect();
		}

		public int getStride()
		{
			return m_stride;
		}


		public void OnNewImage(IntPtr pBuffer)
		{
			ProcessNewImage(pBuffer);
		}

		/// <summary>
		/// Runs on the capture thread. A pixel counts when its first byte exceeds Threshold255 and
		/// its SubstractionPoints entry is 0.
		/// </summary>
		internal override void ProcessNewImage(object imgdata)
		{
			try{
			byte[] rawData = new byte[this.PixelCount];
			// Holds the whole frame at two bytes per pixel, so the buffer at imgdata must provide
			// at least PixelCount * 2 bytes.
			byte[] grayscale = new byte[this.PixelCount*2];
			IntPtr ipData = (IntPtr) imgdata;

			Marshal.Copy(ipData, grayscale, 0, this.PixelCount*2);
			BlobLineCollection lines = new BlobLineCollection(MinBlobSize,MaxBlobSize,Settings.MaxBlobSizeRatio,TotalBlobs);

			BlobTracker blob = new BlobTracker(lines, this.Blobs);

			int count = 0;
			for (int i=0; i<PixelCount; i++)
			{
				if (grayscale[count]>Threshold255 && SubstractionPoints[i]==0)
				{
					// The mask is filled only while RawData has a subscriber, though it is always
					// allocated and raised.
					if (IsRawDataRequested) {rawData[i]=1;}
					blob.AddBlobPixel(CoordMap[i,0],CoordMap[i,1]);
				}
				count+=2;
			}
		
			//undistortion has a big impact on performance.
			//perform undistortion before adding blobs to stabilizer
			this.PerformUndistortion(blob.BufferedBlobs);

			BlobList filtered = blob.FinishTracking(MaxHistoryPoints);
			
			// Event order: raw blobs, raw mask, full frame, then filtered blobs.
			base.OnNewBlob(Blobs);
			base.OnRawData(rawData);
			base.OnUnfilteredData(grayscale);
			base.OnFilteredBlob(filtered);
			} 
			catch (AccessViolationException e) 
			{
				// Exceptions are logged and the frame is dropped, so none reach the capture
				// callback.
				log.Debug(e.Message);
				log.Debug(e.StackTrace);
			}
			catch (Exception e) 
			{
				log.Debug(e.Message);
				log.Debug(e.StackTrace);			
			}
		}

		private void PerformUndistortion(BlobList l)
		{
		}
	
		
	
	}
}
