/*
 * Event data carrying a message, a position, and a width and height, all supplied to the
 * constructor and replaceable through public setters.
 */
using System;
using System.Drawing;

namespace Utils.Calibration
{
    public class DisturbanceDetectedEventArgs : EventArgs
    {

        public DisturbanceDetectedEventArgs(string message, Point pos, int width, int height)
        {
            Message = message;
            Position = pos;
            Width = width;
            Height = height;
        }

        public string Message { get; set; }
        public Point Position { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
