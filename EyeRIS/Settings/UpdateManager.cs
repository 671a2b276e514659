/*
 * Checks a remote server for a newer version on a background thread. The constructor opens or
 * creates a per-user registry key and starts run. run reads or creates a numeric installation id,
 * then check sends the current version, that id and a failed-request counter as one encoded query
 * parameter. getHTML resets the counter after a successful request and increments it after a
 * failure, so the next check reports how many requests failed in between. If the reply names
 * another version, the user is asked whether to open the download address the reply gives.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace EyeRIS.Settings
{
    class UpdateManager
    {
        private const string WWC = "WWC";
        private const string WWID = "WWID";
        private const string KEY = "<ENCODE_KEY>";
        private const string DELIMITER = "lmmlccg789";

        /// <summary>
        /// Shared by run, check and getHTML on the worker thread; run closes it only after check
        /// has returned.
        /// </summary>
        private RegistryKey masterKey;
        string oldversion;
        string url = "https://updates.example/checkUpdate.php";

        /// <summary>
        /// Starts a thread to 
        /// Fetch the WWc key from the registry (if exists)
        /// If on the registry the key doesn't exists then create id
        /// Checks if there is an update
        /// </summary>
        public UpdateManager(string oldversion)
        {
            try
            {
                if (masterKey == null)
                    this.masterKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\WW\Prefs");
            }
            catch (Exception) 
            {
            }
            this.oldversion = oldversion;
            
            Thread thread = new Thread(new ThreadStart(this.run));
            thread.Start();
        }

        public void run()
        {
            try
            {
                // GetValue returns the default 0 when the value is missing, and 0 means that no id
                // has been stored yet.
                int wwid = (int)masterKey.GetValue(WWID, 0);
                if (wwid == 0) //Not found, create a random one
                {
                    wwid = createWWID();
                    masterKey.SetValue(WWID, wwid);
                }

                check(wwid);
                masterKey.Close();
            }
            catch (Exception) { }
        }

        public void check(int id)
        {
            int wwc = (int)masterKey.GetValue(WWC, 0);

            // The three fields are joined with DELIMITER before encoding, so the whole string
            // turns into one underscore-separated list of numbers.
            string response = getHTML(this.url + "?v=" + encode(this.oldversion + DELIMITER + id + DELIMITER + wwc, KEY));
            string[] split = new string[] { ";" };
            // RemoveEmptyEntries drops empty fields, so an empty reply yields no parts and no
            // prompt. A failed request also yields no prompt, because getHTML returns "OK".
            string[] parts = response.Split(split, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 0 && !parts[0].Equals("OK"))
            {
                DialogResult result = MessageBox.Show(null, "Version " + parts[0] + " is available! Do you want to download it?", "Update!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    if (parts.Length > 1)
                    {
                        Uri downloadUri;
                        // Only an absolute https address is opened; any other second field is
                        // silently ignored.
                        if (Uri.TryCreate(parts[1], UriKind.Absolute, out downloadUri) &&
                            downloadUri.Scheme == Uri.UriSchemeHttps)
                            Process.Start(downloadUri.AbsoluteUri);
                    }

            }

        }

        //Generates a random id
        public int createWWID()
        {
            // The id is the milliseconds since 1970 times a random fraction in [0,1), divided by
            // 10000. For example, 2,000,000,000 ms times 0.25 gives 50,000. A result of 0 is
            // stored, and run reads it as missing next time, so a new id is made then.
            DateTime startTime= new DateTime(1970, 1, 1);
            long ticks = (long)(DateTime.UtcNow -startTime).TotalMilliseconds;

            Random rand = new Random();
            double random = rand.NextDouble();
            return (int)((ticks * random) / 10000);
        }

        public string getHTML(string urlToRead){
 	        try 
            {
                StringBuilder sb = new StringBuilder();
                byte[] buf = new byte[8192];
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlToRead);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream resStream = response.GetResponseStream(); 
                int count = 0; 
                do  
                {
                    count = resStream.Read(buf, 0, buf.Length); 
                    if (count != 0)  
                    { 
                        // Each chunk of up to 8192 bytes is decoded as ASCII and appended.
                        sb.Append(System.Text.Encoding.ASCII.GetString(buf, 0, count)); 
                    } 
                    
                }
                while (count > 0);
                // A complete read resets the failure counter to 0.
                masterKey.SetValue(WWC, 0); 
                return sb.ToString(); 

            }catch(Exception){
                // On any failure the counter goes up by one and "OK" is returned, so check treats
                // the failure like having no update.
                int wwc = (int)masterKey.GetValue(WWC, 0); 
                masterKey.SetValue(WWC, ++wwc); 
            }
            return "OK";
        } 

        
        /// <summary>
        /// Multiplies each ASCII byte of text by the sum of the key's bytes and joins the products
        /// with underscores. For example, with a byte sum of 200, "AB" (65, 66) becomes
        /// "13000_13200". Empty text gives an empty string.
        /// </summary>
        public static string encode(string text, string key) {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] value = encoding.GetBytes(text);
            byte[] k = encoding.GetBytes(key);
            int multiply = 0;
            for (int i = 0; i < k.Length; i++) {
                multiply += k[i];
            }
            string encoded = string.Empty;
            if (value.Length > 0) {
                encoded+=value[0] * multiply;
                for (int i = 1; i < value.Length; i++) {
                    encoded = encoded + "_" + value[i] * multiply;
                }
                
                 
            }
            
            return encoded;

        }
    }
}
