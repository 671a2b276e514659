/*
 * Runs Linux capture through a native library: the constructor opens, initialises and starts the
 * device, builds a pixel-to-coordinate map, then starts a grabbing thread. That thread polls
 * read_frame, copies each frame, publishes it unfiltered and runs blob detection, until Dispose
 * clears Alive; the thread then stops and closes the device.
 */
using CNX.VideoDev;
using System;
using System.Threading;
using VisualTouch.Helper;
using System.Runtime.InteropServices;
using VisualTouch.Tracking;

namespace VisualTouch.Video
{		
	/// <summary>
	/// Wrapper for the V4L capture library.
	/// </summary>
	public class V4LTrackingEngine : AbstractTrackingEngine, IDisposable
	{
		[DllImport("libcapture")]
		public extern static IntPtr open_device(string name);

		[DllImport("libcapture")]
		public extern static void init_device(IntPtr conf);

		[DllImport("libcapture")]
		public extern static void start_capturing(IntPtr conf);

		[DllImport("libcapture")]
		public extern static IntPtr close_device(IntPtr conf);

		[DllImport("libcapture")]
		public extern static void uninit_device(IntPtr conf);

		[DllImport("libcapture")]
		public extern static void stop_capturing(IntPtr conf);

		[DllImport("libcapture")]
		public extern static IntPtr read_frame(IntPtr conf);

		private bool Alive = true;
		private short[,] CoordMap;
		private IntPtr Config;

		public V4LTrackingEngine(VideoDevice dev) : base(dev)
		{		
			this.Config = open_device(dev.Path);
			init_device( this.Config);															
			start_capturing( this.Config);		

			// Index i maps to (i % width, i / width); e.g. width 640 and i 1283 give (3, 2).
			this.CoordMap = new short[PixelCount,2];
			for (int i=0; i<PixelCount; i++)
			{
				CoordMap[i,0] = (short)(i % VideoFormatWidth);
				CoordMap[i,1] = (short)(i / VideoFormatWidth);
			}

			Thread t = new Thread(new ThreadStart(delegate
			{
					while (Alive)
					{
						byte[] grayscale = new byte[PixelCount*2];
						IntPtr res = read_frame(this.Config);
						if (res!=IntPtr.Zero) 
						{
							Marshal.Copy(res, grayscale, 0, PixelCount*2);
							OnUnfilteredData(grayscale);
							ProcessNewImage(grayscale);
							// The pause follows each delivered frame only; a null frame loops
							// straight back to read_frame.
							Thread.Sleep(20);
						}
					}
					stop_capturing(Config);
					uninit_device(Config);
					close_device(Config);
			}
			));
			t.Name = "Grabbing Thread";
			t.Start();
		}

		internal override void ProcessNewImage(object imgdata)
		{
			byte[] rawData = new byte[this.PixelCount];

			byte[] grayscale = (byte[])imgdata;
			BlobLineCollection lines = new BlobLineCollection(MinBlobSize,MaxBlobSize,Settings.MaxBlobSizeRatio,TotalBlobs);

			BlobTracker blob = new BlobTracker(lines, this.Blobs);

			// Each pixel spans two bytes and only the first is thresholded, so count steps by 2.
			int count = 0;
			for (int i=0; i<PixelCount; i++)
			{

			
				try{
				if (grayscale[count]>Threshold255 && SubstractionPoints[i]==0)
				{
					if (IsRawDataRequested) {rawData[i]=1;	}
					blob.AddBlobPixel(CoordMap[i,0],CoordMap[i,1]);
				}
				count+=2;
				}catch (Exception) {}
			
			}
		
			BlobList filtered = blob.FinishTracking(MaxHistoryPoints);
			
			base.OnNewBlob(Blobs);
			base.OnFilteredBlob(filtered);
			// Raw data is published only when requested, unlike the unfiltered frame sent from the
			// grabbing thread.
			if (IsRawDataRequested)
			{
				base.OnRawData(rawData);
			}
		}
		

		public override void Dispose()
		{
			// Only signals the loop; device shutdown happens on the grabbing thread after its
			// current iteration.
			this.Alive = false;
			base.Dispose();
		}
	}
}
