/*
 * Gates the program on a per-machine registration kept under a current-user registry key, where
 * the stored value must equal the encoded CPU ID. The constructor reads that value and, on a
 * mismatch, shows RegisterForm and sends the entered key with contact and hardware details to a
 * web server through CheckKey. If the server accepts the key, it writes the encoded CPU ID and
 * organization back and creates a backup file. IsRegistered repeats the same comparison without
 * any dialog, falling back to the backup file. Both paths share the subkey, the entry names and
 * the encoding keys, so a change to one must be matched in the other.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using RegisterManager.Utils;
using AutoStarter;


namespace RegisterManager
{
    public class Register
    {
        /// <summary>
        /// Encoding key for the CPU ID; the constructor, IsRegistered and CheckKey must use the
        /// same value for stored entries to match.
        /// </summary>
        public static String LOCALCPUKEY = "agjd2fef22";
        public static String LOCALORGAKEY = "Sejfa23Dgg2";
        public static string CONTACTENTRY = "C";
        public static string ENTRY = "SET";
        public static string KEY = "<REGISTRATION_SERVICE_KEY>";
        private static string DELIMITER = "lmmlccg789";
        /// <summary>
        /// Opened and closed inside the constructor only; IsRegistered opens its own local key.
        /// </summary>
        private RegistryKey masterKey;
        string version;
        private string url = "http://www.registration-vendor.example/EyeRIS_reg/EyeRIS_reg3.php";

        public bool Successful{get;set;}
        
        public bool IsCancelled { get; set; }

        public Contact RegisteredContact { get; set; }

        /// <summary>
        /// Defaults: end the process on failure, not test mode, enable autostart.
        /// </summary>
        public Register(string version)
            : this(version, true, false, true)
        { }

        /// <summary>
        /// Registration
        /// </summary>
        /// <param name="version">Version</param>
        /// <param name="exitOnFailure">exit app on failure</param>
        /// <param name="isTest">Is Test</param>
        public Register(string version, bool exitOnFailure, bool isTest, bool setAutostart)
        {
            
            this.version = version;
            try
            {
                // CreateSubKey opens the key or creates it when absent, so a first run sees no
                // entry and the default "0".
                masterKey = Registry.CurrentUser.CreateSubKey(@"Software\ER\Prefs\Reg\yk");
                string CheckString = (string)masterKey.GetValue(ENTRY, "0");

                // A missing entry reads as "0". Any other value that differs from the current
                // encoded CPU ID, as when the registry is carried to another machine, also forces
                // registration.
                if (CheckString == "0" || !CheckString.Equals(CEncryption.Encode(CPUID, LOCALCPUKEY)))
                {
                    RegisterForm regForm = new RegisterForm(isTest);
                    regForm.ShowDialog();

                    RegisteredContact = regForm.RegisteredContact;

                    // A null or "0" key from the dialog means no key was given; the process ends,
                    // or IsCancelled is set with Successful left false.
                    if (regForm.WWKEY == null || regForm.WWKEY == "0")
                    {
                        if (exitOnFailure)
                        {
                            System.Environment.Exit(0);
                        }
                        else
                        {
                            IsCancelled = true;
                            return;
                        }
                    }

                    // Shown without blocking while CheckKey waits on the web reply, and disposed
                    // once the outcome is handled.
                    StatusForm status = new StatusForm();
                    status.SetText(LangSource.Get("Registering"));
                    status.Show();

                    //check key with webserver
                    string registerKey = regForm.WWKEY;

                    if (CheckKey(registerKey, RegisteredContact))
                    {
                        Successful = true;
                        if (setAutostart)
                            new AutoStartManager().SetAutoStart(true);

                        //write to registry
                        masterKey.SetValue(ENTRY, CEncryption.Encode(CPUID, LOCALCPUKEY));

                        // Stored encoded so IsRegistered can decode it with the same key.
                        masterKey.SetValue(CONTACTENTRY, CEncryption.Encode(RegisteredContact.Orga, LOCALORGAKEY));
                        BackupRegisterFile.CreateFile();
                    }
                    else
                    {
                        Successful = false;
                        MessageBox.Show(null, LangSource.Get("InvalidKeyError"),
                            LangSource.Get("RegFailed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Opens the vendor website in the default browser after a rejected key.
                        System.Diagnostics.Process.Start("http://www.registration-vendor.example");
                        if (exitOnFailure)
                        {
                            System.Environment.Exit(0);
                        }
                    }
                    status.Dispose();
                }
                masterKey.Close();

            }
            catch (Exception ex)
            {
                // Any exception, including one from the dialog or the web call, lands here; with
                // exitOnFailure false the constructor returns with Successful false.
                MessageBox.Show(null, LangSource.Get("RuntimeError") + ex.Message,
                    LangSource.Get("RegFailed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (exitOnFailure)
                {
                    System.Environment.Exit(0);
                }
            }
        }


        /// <summary>
        /// Registrierung überprüfen
        /// </summary>
        /// <returns>true, wenn registriert</returns>
        public static bool IsRegistered()
        {
            string org = string.Empty;
            return IsRegistered(out org);
        }

        /// <summary>
        /// Registrierung überprüfen
        /// </summary>
        /// <returns>true, wenn registriert</returns>
        public static bool IsRegistered(out string organization)
        {
            // Set before the try so the out parameter has a value on every path.
            organization = string.Empty;
            try
            {
                RegistryKey masterKey = Registry.CurrentUser.CreateSubKey(@"Software\ER\Prefs\Reg\yk");
                String cpuRegCheck = (string)masterKey.GetValue(ENTRY, "0");
                String contact = (string)masterKey.GetValue(CONTACTENTRY, string.Empty);
                if (!string.IsNullOrEmpty(contact))
                {
                    // Decoded before the CPU check, so a caller can receive an organization while
                    // the result is false.
                    organization = CEncryption.Decode(contact, LOCALORGAKEY );
                }

                if (cpuRegCheck == "0" || !cpuRegCheck.Equals(CEncryption.Encode(CPUID, LOCALCPUKEY)))
                {
                    // When the registry entry is missing or stale, a valid backup file alone
                    // counts as registered.
                    if (BackupRegisterFile.ExistsValidFile())
                        return true;

                    return false;
                }
                else
                {
                    // Re-creates the backup file when the registry entry is valid but the file is
                    // gone, keeping the two in step.
                    if (!System.IO.File.Exists(BackupRegisterFile.RegPath))
                        BackupRegisterFile.CreateFile();

                    return true;
                }
 
            }
            catch (Exception ex)
            {
                MessageBox.Show(null, LangSource.Get("RuntimeError") + ex.Message,
                    LangSource.Get("StartingFailed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any failure here ends the process; the return below is required by C# because
                // Exit is not known to end the method.
                System.Environment.Exit(0);
                return false; ;
            }
        }

        /// <summary>
        /// Registrierungsschlüssel prüfen
        /// </summary>
        /// <returns>true, wenn erfolgreich</returns>
        public bool CheckKey(string WWKEY, Contact contact)
        {
            // Keys of 10 characters or fewer are rejected without a network call; WWKEY must not
            // be null.
            if (WWKEY.Length > 10)
            {

                // A key equal to the locally computed encoded CPU ID is accepted offline, with no
                // server round trip.
                if (CEncryption.Encode(CPUID, LOCALCPUKEY).Equals(WWKEY))
                    return true;

                // Sends one encoded parameter "v" that joins a fixed marker, CPU ID, key, version,
                // contact fields, disk ID and first MAC address with DELIMITER.
                string htmlpage = WebHelper.getHTML(url,
                    "v=" + CEncryption.Encode("RegWW1124yy" +
                    DELIMITER + CPUID +
                    DELIMITER + WWKEY +
                    DELIMITER + version +
                    DELIMITER + contact.ToParamString(DELIMITER) +
                    DELIMITER + InformationHelper.GetSystemHDDID() +
                    DELIMITER + InformationHelper.GetFirstMAC(), KEY));



                // An empty or null reply, as after a failed connection, ends the process
                // regardless of exitOnFailure.
                if (string.IsNullOrEmpty(htmlpage))
                {
                    System.Environment.Exit(0);
                }

                char[] delimiter = { ';' };
                // Only the first non-empty ';'-separated field of the reply is checked, and it
                // must contain a fixed encoded token.
                string[] splitstr = htmlpage.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

                if (splitstr.Length > 0 && splitstr[0].Contains(CEncryption.Encode("OK19LLDeerDsdf23", "<REGISTRATION_RESPONSE_KEY>")))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }



        /// <summary>
        /// Zählt Buchstaben in Strings
        /// </summary>
        /// <param name="str"></param>
        /// <returns>counter</returns>
        public int CountChars(string str)
        {
            // Counts characters that int.Parse rejects, i.e. those that are not digits; for
            // example "a1b2" gives 2 and "" gives 0.
            int counter = 0;
            for (int i = 0; i < str.Length; i++)
            {
                try
                {
                    int myNum;
                    myNum = int.Parse(str[i].ToString());
                }
                catch
                {
                    counter++;
                }
            }
            return counter;
        }


        /// <summary>
        /// CPU ID des Rechners
        /// </summary>
        public static string CPUID
        {
            // Read again on every access, so each comparison queries the hardware anew.
            get { return InformationHelper.GetFirstCPUID(); }
        }
    }
}
