// Stand-in for DirectShowLib, the .NET wrapper of Windows DirectShow (not served by any package
// registry, and DirectShow exists only on Windows). It holds just the types and members that
// DirectShowTrackingEngine names, so that VisualTouch compiles. Nothing here captures video:
// GenericTrackingEngine picks V4LTrackingEngine on Linux, where this build runs.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    /// <summary>
    /// Declares DirectShow types and members with nothing behind them: the interfaces have no
    /// implementations, the graph classes are empty and pin lookup throws.
    /// </summary>
    public enum PinDirection
    {
        Input,
        Output
    }

    public interface IPin
    {
    }

    public interface IBaseFilter
    {
    }

    public interface IMediaSample
    {
    }

    public interface IMediaEvent
    {
    }

    public interface IMediaControl
    {
        int Run();

        int Stop();
    }

    public interface IMediaFilter
    {
        int SetSyncSource(object clock);
    }

    public interface IFilterGraph2
    {
        int AddSourceFilterForMoniker(IMoniker moniker, object ctx, string name, out IBaseFilter filter);

        int AddFilter(IBaseFilter filter, string name);

        int Connect(IPin output, IPin input);
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double sampleTime, IMediaSample sample);

        int BufferCB(double sampleTime, IntPtr buffer, int bufferLen);
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType media);

        int GetConnectedMediaType(AMMediaType media);

        int SetCallback(ISampleGrabberCB callback, int whichMethod);
    }

    public interface IAMStreamConfig
    {
        int GetFormat(out AMMediaType media);

        int SetFormat(AMMediaType media);
    }

    /// <summary>
    /// Empty, unlike the library's COM class, so casting a new instance to IFilterGraph2 fails with
    /// InvalidCastException; SampleGrabber and NullRenderer behave the same way.
    /// </summary>
    public class FilterGraph
    {
    }

    public class SampleGrabber
    {
    }

    public class NullRenderer
    {
    }

    public class DsDevice
    {
        public IMoniker Mon { get; set; }

        public string Name { get; set; }
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public Guid formatType;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public BitmapInfoHeader BmiHeader;
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
    }

    public static class MediaSubType
    {
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00aa00389b71");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }
    }

    public static class DsFindPin
    {
        public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
        {
            // Always throws here, whereas the library returns the filter's pin of that direction
            // and index.
            throw new NotSupportedException("DirectShow is only available on Windows.");
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType media)
        {
            if (media != null && media.formatPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(media.formatPtr);
                media.formatPtr = IntPtr.Zero;
            }
        }
    }
}
