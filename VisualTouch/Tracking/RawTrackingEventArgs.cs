/*
 * Event data holding one frame as a byte array, one byte per pixel.
 */
namespace VisualTouch.Tracking
{
  using System;

  public class RawTrackingEventArgs : EventArgs
  {
    public RawTrackingEventArgs()
    {
      //nothing to implement
    }

    public byte[] Bitmap
    {
      get;
      set;
    }
  }
}
