/*
 * Describes a video mode by width, height, frame rate and bit depth, with get and set methods
 * alongside the public fields.
 */
using System;

namespace VisualTouch.Video
{
    public class Format
    {
        public short width;
        public short height;
        public byte fps;
        public short bits;
        /// <summary>
        /// Width and height as an array. Only the four-argument constructor fills it; setWidth and
        /// setHeight leave it as it is.
        /// </summary>
        private int[] dim;

        public Format( short width, short height, byte fps, short bits)
        {
            this.width = width;
            this.height = height;
            this.fps = fps;
            this.bits = bits;
            dim = new int[2];
            dim[0] = width;
            dim[1] = height;
        }

        /// <summary>
        /// Leaves every number zero and dim null.
        /// </summary>
        public Format() {}

        /// <summary>
        /// Compares width, height, fps and bits and ignores dim. A null argument throws when
        /// format.width is read.
        /// </summary>
        public bool Equals(Format format)
        {
            if (width.Equals(format.width) && height.Equals(format.height) && fps.Equals(format.fps) && bits.Equals(format.bits))
                return true;

            return false;
        }

        public String toString()
        {
            return width + "x" + height + " @" + fps + " FPS " + bits + " bit";
        }

        public short getWidth()
        {
            return width;
        }
        public short getHeight()
        {
            return height;
        }
        public byte getFps()
        {
            return fps;
        }

        public short getBits()
        {
            return bits;
        }

        /// <summary>
        /// Returns the stored array itself, so changes made by the caller alter this Format.
        /// </summary>
        public int[] getDim()
        {
            return dim;
        }

        public void setWidth(short width)
        {
            this.width = width;
        }

        public void setHeight(short height)
        {
            this.height = height;
        }

        public void setFps(byte fps)
        {
            this.fps = fps;
        }

        public void setBits(short bits)
        {
            this.bits = bits;
        }

        public void setDim(int[] dim)
        {
            this.dim = dim;
        }
    }
}
