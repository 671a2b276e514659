/*
 * XORs each UTF-8 byte of the text with the key's bytes, cycling through the key, and writes the
 * result as lowercase hex; Decode reverses this with the same key.
 */
using System;
using System.Text;

namespace RegisterManager.Utils
{
    /// <summary>
    /// Reversible encoding of a text with a key (XOR with the key, written as hex)
    /// </summary>
    public class CEncryption
    {
        public static string Encode(string text, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] k = Encoding.UTF8.GetBytes(key);
            StringBuilder sb = new StringBuilder(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                // Example: byte 0x41 with key byte 0x03 gives 0x42, written "42"; every input byte
                // yields exactly two hex characters.
                sb.Append(((byte)(data[i] ^ k[i % k.Length])).ToString("x2"));
            }
            return sb.ToString();
        }

        public static string Decode(string text, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key);
            // Two hex characters make one byte; an odd trailing character is dropped by the
            // integer division.
            byte[] data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)(Convert.ToByte(text.Substring(2 * i, 2), 16) ^ k[i % k.Length]);
            }
            return Encoding.UTF8.GetString(data);
        }
    }
}
