/*
 * Platforms that OSHelper.GetCurrentOS can report, used to pick capture code.
 */
namespace VisualTouch.Helper
{
	public enum OS
	{
		Windows,
		Linux,
		OSX,
		Unknown
	};
	
}
