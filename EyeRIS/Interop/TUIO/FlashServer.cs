/*
 * Streams the tracking engine's blobs as TUIO cursors over UDP to port 3333 on this machine. The
 * constructor subscribes to NewBlobs, and from then on each frame is turned into one OSC bundle.
 * The bundle holds an alive message with every session ID, then one set message per blob, then an
 * fseq message. KillServer unsubscribes and closes the socket, and must be called to stop sending.
 * Send errors are swallowed, so frames are simply lost while nothing is listening.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Utils.Calibration;
using VisualTouch.Tracking;

namespace Interop.TUIO
{
    /// <summary>
    /// Multitouch for Flash: while alive, sends the calibrated blobs as TUIO cursors
    /// (/tuio/2Dcur, OSC over UDP) to a TUIO client on this machine
    /// </summary>
    public class FlashServer
    {
        public const int Port = 3333;

        private AbstractTrackingEngine Engine;
        private Transform Trans;
        private UdpClient Client;
        private int FrameSeq;

        public FlashServer(AbstractTrackingEngine engine, Transform transform)
        {
            Engine = engine;
            Trans = transform;
            Client = new UdpClient();
            // On UDP, Connect only fixes the default target so Send can omit the address; no
            // handshake happens, so construction succeeds with no listener.
            Client.Connect("127.0.0.1", Port);
            Engine.NewBlobs += Engine_NewBlobs;
        }

        public void KillServer()
        {
            Engine.NewBlobs -= Engine_NewBlobs;
            Client.Close();
        }

        private void Engine_NewBlobs(object sender, TrackingEventArgs args)
        {
            Blob[] blobs = args.Blobs.getBlobs().ToArray();
            float width = Screen.PrimaryScreen.Bounds.Width, height = Screen.PrimaryScreen.Bounds.Height;
            List<byte[]> messages = new List<byte[]>();
            // In TUIO the alive list names the cursors still present, so a blob that drops out of
            // this list ends its cursor on the receiving side.
            messages.Add(Message("/tuio/2Dcur", new object[] { "alive" }.Concat(blobs.Select(b => (object)(int)b.getSessionID())).ToArray()));
            foreach (Blob b in blobs)
            {
                double[] pos = Trans.TransformBlob(b);
                // The position is normalized to 0..1 by the primary screen's pixel size, e.g.
                // (960, 540) on 1920x1080 gives 0.5, 0.5; the three zeros are X and Y velocity and
                // motion acceleration.
                messages.Add(Message("/tuio/2Dcur", "set", (int)b.getSessionID(), (float)(pos[0] / width), (float)(pos[1] / height), 0f, 0f, 0f));
            }
            // Post-increment, so the first bundle carries frame 0.
            messages.Add(Message("/tuio/2Dcur", "fseq", FrameSeq++));

            byte[] bundle = Bundle(messages);
            try
            {
                Client.Send(bundle, bundle.Length);
            }
            catch (Exception)
            {
                // no client listening
            }
        }

        #region OSC
        private static byte[] Bundle(IList<byte[]> messages)
        {
            MemoryStream s = new MemoryStream();
            WriteString(s, "#bundle");
            // An OSC time tag of 1 means the bundle applies immediately.
            WriteBytes(s, new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 });
            foreach (byte[] m in messages)
            {
                // Each element is prefixed with its byte length as a big-endian int32.
                WriteInt(s, m.Length);
                WriteBytes(s, m);
            }
            return s.ToArray();
        }

        private static byte[] Message(string address, params object[] args)
        {
            MemoryStream s = new MemoryStream();
            WriteString(s, address);
            // Builds the type tag string from the argument types, e.g. ("set", 3, 0.5f) gives
            // ",sif".
            WriteString(s, "," + new string(args.Select(a => a is int ? 'i' : a is float ? 'f' : 's').ToArray()));
            foreach (object a in args)
            {
                if (a is int)
                    WriteInt(s, (int)a);
                else if (a is float)
                    WriteInt(s, BitConverter.ToInt32(BitConverter.GetBytes((float)a), 0));
                else
                    WriteString(s, (string)a);
            }
            return s.ToArray();
        }

        private static void WriteString(MemoryStream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            WriteBytes(s, b);
            // Pads to a multiple of 4 with at least one zero byte, which also ends the string:
            // "#bundle" (7 bytes) gets 1 zero, and a 4-byte string gets 4.
            WriteBytes(s, new byte[4 - b.Length % 4]);
        }

        private static void WriteInt(MemoryStream s, int value)
        {
            // Big-endian order, e.g. 258 is written as 00 00 01 02.
            WriteBytes(s, new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        private static void WriteBytes(MemoryStream s, byte[] b)
        {
            s.Write(b, 0, b.Length);
        }
        #endregion
    }
}
