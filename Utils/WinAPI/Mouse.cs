/*
 * Moves the cursor and presses or releases the left and right buttons, through user32 on Windows
 * and through XTest fake events elsewhere. All callers share one instance. Every call locks that
 * instance, so calls from several threads do not interleave, and the X display is opened on first
 * use and then reused.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using VisualTouch.Helper;

namespace Utils.WinAPI
{
    /// <summary>
    /// Moves the system's mouse cursor and presses its buttons: user32 on Windows, the X server's
    /// XTEST extension on Linux
    /// </summary>
    public class Mouse
    {
        #region Windows
        /// <summary>
        /// Flags for mouse_event; each call sends one press or release.
        /// </summary>
        private const int MOUSEEVENTF_LEFTDOWN = 0x02;
        private const int MOUSEEVENTF_LEFTUP = 0x04;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const int MOUSEEVENTF_RIGHTUP = 0x10;

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(int flags, int dx, int dy, int data, IntPtr extraInfo);
        #endregion

        #region Linux
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);
        #endregion

        private static readonly Mouse _Instance = new Mouse();

        /// <summary>
        /// The system is checked once, when the single instance is built.
        /// </summary>
        private readonly bool IsWindows = OSHelper.GetCurrentOS() == OS.Windows;
        private IntPtr Display;

        private Mouse()
        {
        }

        public static Mouse Instance
        {
            get { return _Instance; }
        }

        public void Move(Point p)
        {
            lock (this)
            {
                if (IsWindows)
                {
                    SetCursorPos(p.X, p.Y);
                }
                else if (Open())
                {
                    XTestFakeMotionEvent(Display, -1, p.X, p.Y, 0);
                    // XFlush sends the queued fake event now instead of leaving it buffered.
                    XFlush(Display);
                }
            }
        }

        public void LeftDown()
        {
            // X numbers the left button 1 and the right button 3.
            Button(MOUSEEVENTF_LEFTDOWN, 1, true);
        }

        public void LeftUp()
        {
            Button(MOUSEEVENTF_LEFTUP, 1, false);
        }

        public void RightDown()
        {
            Button(MOUSEEVENTF_RIGHTDOWN, 3, true);
        }

        public void RightUp()
        {
            Button(MOUSEEVENTF_RIGHTUP, 3, false);
        }

        private void Button(int windowsFlag, uint xButton, bool press)
        {
            lock (this)
            {
                if (IsWindows)
                {
                    // Zero dx and dy, so the button acts at the cursor's current position.
                    mouse_event(windowsFlag, 0, 0, 0, IntPtr.Zero);
                }
                else if (Open())
                {
                    XTestFakeButtonEvent(Display, xButton, press, 0);
                    XFlush(Display);
                }
            }
        }

        private bool Open()
        {
            // If the display can't be opened, the event is dropped and the next call tries again.
            if (Display == IntPtr.Zero)
                Display = XOpenDisplay(null);
            return Display != IntPtr.Zero;
        }
    }
}
