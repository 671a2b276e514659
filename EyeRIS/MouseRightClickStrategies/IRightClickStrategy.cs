using System.Drawing;

namespace EyeRIS.MouseRightClickStrategies
{
    /// <summary>
    /// Decides when a touch of the pen is a right click
    /// </summary>
    public interface IRightClickStrategy
    {
        /// <summary>
        /// Implementations set this once a touch qualifies as a right click.
        /// </summary>
        bool IsRightClick { get; set; }

        /// <summary>
        /// The pen touches (true) at pos, or lifts (false)
        /// </summary>
        void Tip(bool down, Point pos);

        /// <summary>
        /// The pen is at pos
        /// </summary>
        void Refresh(Point pos);
    }
}
