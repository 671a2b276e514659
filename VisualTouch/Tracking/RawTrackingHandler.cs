/*
 * Handler signature for events carrying RawTrackingEventArgs with a sender.
 */
namespace VisualTouch.Tracking
{
	public delegate void RawTrackingHandler (object sender, RawTrackingEventArgs args);
}
