using System;
using System.Drawing;
using Utils;

namespace EyeRIS.MouseRightClickStrategies
{
    /// <summary>
    /// Holding the pen still (within Tolerance pixels) for HoldTime milliseconds turns the touch into
    /// a right click; moving further starts the time again
    /// </summary>
    public class HoldStrategy : IRightClickStrategy
    {
        public double HoldTime = 1000;
        public int Tolerance = 10;

        private bool IsDown;
        private Point HoldPos;
        private double HoldStart;

        public bool IsRightClick { get; set; }

        public void Tip(bool down, Point pos)
        {
            IsDown = down;
            HoldPos = pos;
            // Every touch or lift moves the anchor and restarts the timer.
            HoldStart = Milliseconds.Current;
        }

        public void Refresh(Point pos)
        {
            if (!IsDown)
                return;

            // Leaving the Tolerance square on either axis re-anchors here and restarts the wait,
            // e.g. 11 px away with Tolerance 10.
            if (Math.Abs(pos.X - HoldPos.X) > Tolerance || Math.Abs(pos.Y - HoldPos.Y) > Tolerance)
            {
                HoldPos = pos;
                HoldStart = Milliseconds.Current;
            }
            else if (Milliseconds.Current - HoldStart >= HoldTime)
            {
                // Only ever set to true in this class. It stays set while the pen is held.
                IsRightClick = true;
            }
        }
    }
}
