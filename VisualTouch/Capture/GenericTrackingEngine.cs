/*
 * Builds the OS-specific tracking engine once and caches it statically; later GetEngine calls
 * return that instance and ignore the device passed.
 */
using CNX.VideoDev;
using System;
using VisualTouch.Helper;
using VisualTouch.Video;
using VisualTouch.Tracking;

namespace VisualTouch.Tracking
{
	public class GenericTrackingEngine
	{
		private static AbstractTrackingEngine Engine;

		public GenericTrackingEngine()
		{
		}

		public static AbstractTrackingEngine GetEngine(VideoDevice dev)
		{
			if (Engine==null)
			{
				OS os = OSHelper.GetCurrentOS();
				if (os==OS.Linux)
				{
					Engine = new V4LTrackingEngine(dev);
				}
				else if (os==OS.Windows)
				{
					Engine = new DirectShowTrackingEngine(dev);
				}
				else if (os==OS.Unknown)
				{
					// OSX matches no branch, so it gets null rather than this exception.
					throw new NotSupportedException("This operating system is not supported!");
				}
			}
			return Engine;
		}

		

	}
}
