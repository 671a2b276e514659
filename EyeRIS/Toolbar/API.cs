/*
 * P/Invoke declarations for drawing a window with per-pixel alpha. The usual sequence is to get a
 * screen DC, create a compatible memory DC and select a bitmap into it. Both DCs then go to
 * UpdateLayeredWindow with a BLENDFUNCTION, after which the old object is selected back, the
 * objects are deleted and the DC is released.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace EyeRIS.Toolbar
{
    /// <summary>
    /// The Win32 calls that draw the layered Splash window
    /// </summary>
    public class API
    {
        public const byte AC_SRC_OVER = 0x00;
        /// <summary>
        /// AC_SRC_ALPHA tells the blend that the source bitmap carries its own premultiplied
        /// per-pixel alpha.
        /// </summary>
        public const byte AC_SRC_ALPHA = 0x01;
        /// <summary>
        /// ULW_ALPHA makes UpdateLayeredWindow use the BLENDFUNCTION rather than a color key.
        /// </summary>
        public const int ULW_ALPHA = 0x02;

        /// <summary>
        /// Four single bytes with Pack = 1 match the 4-byte Win32 BLENDFUNCTION, which is passed by
        /// reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize,
            IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
