using System;
using System.IO;
using System.Net;
using System.Text;

namespace RegisterManager.Utils
{
    /// <summary>
    /// Sends one form-encoded POST and reads the whole response as text. Any exception from
    /// creating, sending or reading becomes an empty string, so callers cannot tell a failed
    /// request from an empty reply.
    /// </summary>
    public class WebHelper
    {
        /// <summary>
        /// Posts the form data to the url and returns the answer; empty when that fails
        /// </summary>
        public static string getHTML(string url, string postData)
        {
            try
            {
                // The body is encoded as ASCII, so any non-ASCII character in postData is sent as
                // '?'.
                byte[] data = Encoding.ASCII.GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                // The 15-second limit covers getting the request stream and the response.
                request.Timeout = 15000;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
