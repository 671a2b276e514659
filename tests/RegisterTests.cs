/*
 * Checks the registration library on a machine that starts unregistered. The Register constructor
 * runs its dialogs, which the Dialogs helper answers with the given buttons while collecting what
 * they showed in Seen. The static checks read a backup file and a registry trial timestamp. Two
 * tests plant these and remove them in finally blocks, so later tests again find a machine with no
 * registration.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using RegisterManager;
using RegisterManager.Utils;
using Xunit;

namespace Tests
{
    public class RegisterTests
    {
        [Fact]
        public void ANeverRegisteredMachineIsNotRegistered()
        {
            Assert.False(Register.IsRegistered());
        }

        [Fact]
        public void CancellingTheRegistrationLeavesItCancelled()
        {
            using (var dialogs = new Dialogs("Cancel"))
            {
                var register = new Register("6.0", false, false, false);
                Assert.True(register.IsCancelled);
                Assert.False(register.Successful);
                Assert.Equal("EyeRIS Registration: ", Assert.Single(dialogs.Seen));
            }
        }

        [Fact]
        public void AShortKeyIsRefusedAsInvalid()
        {
            using (var dialogs = new Dialogs("Register", "OK"))
            {
                // Fill runs for each form that is shown, and only the registration form gets the
                // ten-character key. The answers Register and then OK submit that key and close
                // the failure message that follows.
                dialogs.Fill = f =>
                {
                    if (f is RegisterForm)
                        f.Controls.Find("keyBox", true)[0].Text = "0123456789";
                };
                var register = new Register("6.0", false, false, false);
                Assert.False(register.Successful);
                Assert.False(register.IsCancelled);
                Assert.Contains("Registration failed: The registration key is invalid.", dialogs.Seen);
            }
            Assert.False(Register.IsRegistered());
        }

        [Fact]
        public void EncodingIsUndoneByDecoding()
        {
            // Encoding the same text twice with the same key gives the same output. The non-ASCII
            // character checks that decoding also restores characters beyond ASCII.
            string encoded = CEncryption.Encode("Solvenex GmbH; ä", "Sejfa23Dgg2");
            Assert.NotEqual("Solvenex GmbH; ä", encoded);
            Assert.Equal(encoded, CEncryption.Encode("Solvenex GmbH; ä", "Sejfa23Dgg2"));
            Assert.Equal("Solvenex GmbH; ä", CEncryption.Decode(encoded, "Sejfa23Dgg2"));
        }

        [Fact]
        public void ABackupFileOfAnotherMachineIsNotValid()
        {
            Assert.False(BackupRegisterFile.ExistsValidFile());
            Directory.CreateDirectory(Path.GetDirectoryName(BackupRegisterFile.RegPath));
            // The content is properly encoded but does not match this machine, so the machine
            // check, not the decoding, has to reject it.
            File.WriteAllText(BackupRegisterFile.RegPath, CEncryption.Encode("another machine", "bRf72Kq0s"));
            try
            {
                Assert.False(BackupRegisterFile.ExistsValidFile());
                Assert.False(Register.IsRegistered());
            }
            finally
            {
                File.Delete(BackupRegisterFile.RegPath);
            }
        }

        [Fact]
        public void ATrialWhoseTimeHasPassedHasExpired()
        {
            Assert.False(Expiration.IsExpiring());
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ER\Prefs\Reg\tr"))
            {
                // A timestamp 31 days in the past, written in the round-trip "o" format and
                // encoded, makes the trial look expired. CheckDate then returns false and sets the
                // remaining days to zero or below.
                key.SetValue("TS", CEncryption.Encode(DateTime.Now.AddDays(-31).ToString("o", CultureInfo.InvariantCulture), "Fk3dw9Sa1"));
            }
            try
            {
                double days = -1;
                Assert.True(Expiration.IsExpiring());
                Assert.False(Expiration.CheckDate(ref days));
                Assert.True(days <= 0);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\ER\Prefs\Reg\tr");
            }
        }
    }
}
