/*
 * Lets a source raise NewBlobs events carrying TrackingEventArgs to subscribers.
 */
namespace VisualTouch.Tracking
{
	public delegate void TrackingHandler (object sender, TrackingEventArgs args);
	
	public interface INewBlobsNotifier
	{		
		event TrackingHandler NewBlobs;
	}
}
