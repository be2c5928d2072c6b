/*
 * Keeps the application's settings as string values in one HKLM key. verifyKeysExist probes for
 * MSP_IMG_REPORT and, if it or the key is absent, writes the full default set; it then calls
 * verifyPdfKey, which makes sure an encrypted MSP_PDF value is present. readRegistryKeyValues
 * returns one value, or an empty string when it is missing. setRegistryKeys writes one value.
 * Whenever a write fails, the run-as-admin dialog is shown and the process is killed, so writers
 * never return an error.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

//Registry Handling
using Microsoft.Win32;
using Environment = System.Environment;
using MelneVia;

namespace MelneVia
{
    /// <summary>
    /// Reads and writes the PelreRenPro_MSP\MSP_Server settings under HKLM. Writing needs
    /// administrator rights.
    /// </summary>
    class WorkWithRegistry
    {
        /// <summary>
        /// Shown right before the process is killed when a write under HKLM fails.
        /// </summary>
        private Admin_Run_As runAsAdmin = new Admin_Run_As();

        /// <summary>
        /// Makes sure MSP_PDF holds a value longer than five characters. If it does not, a newly
        /// generated value, passed through ed.Encrypt, is written through setRegistryKeys.
        /// </summary>
        public void verifyPdfKey()
        {
            EncryptDecrypt ed = new EncryptDecrypt();
            RegistryKey regKey = null;
            Boolean verify = false;
            if (Environment.Is64BitOperatingSystem)
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            string checkString = string.Empty;
            try
            {
                // Reads open the OS's own view with an explicit Wow6432Node path, and writes name
                // that same path, so the two meet on 32-bit and 64-bit Windows.
                regKey = regKey.OpenSubKey(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server");
                // A missing key or value makes the chained calls hit null and throw
                // NullReferenceException. A value of exactly five characters is read but fails the
                // test below, so "abcde" is replaced while "abcdef" is kept.
                checkString = regKey.GetValue("MSP_PDF").ToString().Length >= 5 ? regKey.GetValue("MSP_PDF").ToString() : "";
                if (checkString.Length > 5)
                {
                    verify = true;
                }
            }
            catch (NullReferenceException)
            {
                // Here verify is still false, so a missing key gets one new value written here and
                // a second one below; the later value is the one stored.
                setRegistryKeys("MSP_PDF", ed.Encrypt(RandomPassword.Generate(8, 10)));
            }
            if (!verify)
            {
                setRegistryKeys("MSP_PDF", ed.Encrypt(RandomPassword.Generate(8, 10)));
            }

        }

        /// <summary>
        /// A missing MSP_IMG_REPORT, or a missing key, is treated as a first run and every default
        /// is written. If MSP_IMG_REPORT exists, all other values are left untouched, even when
        /// some of them are missing.
        /// </summary>
        public void verifyKeysExist()
        {

            RegistryKey regKey = null;
            if (Environment.Is64BitOperatingSystem)
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            try
            {
                regKey = regKey.OpenSubKey(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server");
                string vKeyOnlyOne = regKey.GetValue("MSP_IMG_REPORT").ToString();
            }
            catch (NullReferenceException)
            {
                // Create Registry if not found and add the missing value
                try {
                    // The default values are created through LocalMachine's default view with the
                    // Wow6432Node path written out. Each SetValue goes through CreateSubKey again,
                    // which returns the existing key after the first call.
                    RegistryKey PelreRenKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_NAME", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_SECURITY_OFFICER", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_ADDRESS", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_CITY", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_STATE", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_ZIP", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_PHONE", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_OFFICE_EMAIL", "");

                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_LAST_SCORE", "0");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("LAST_COMPLIANCE", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("LAST_COMPLIANCE", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("LAST_MGMT", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("LAST_SUPPORTING", "0");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_IMG_REPORT", "MSP_1.png");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MSP_LOGO_IMG", "PelreRen_logo.png");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MPS_AUTH", "");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("MPS_FIRST_RUN", "0");
                    PelreRenKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue("AUTH_LINK", "");
                }
                catch
                {
                    // SHOWS as admin
                    runAsAdmin.ShowDialog();
                    // Without rights to create the key, the user is shown the run-as-admin dialog,
                    // and the process is killed once that call returns.
                    Process.GetCurrentProcess().Kill();
                }

            }

            // Verify PDF key
            verifyPdfKey();
        }

        /// <summary>
        /// Returns the named value as a string. When the key or value does not exist, the resulting
        /// NullReferenceException is caught and an empty string is returned.
        /// </summary>
        public string readRegistryKeyValues(string regName)
        {
            // UPDATE for 64 bit bug fix
            string readValue = string.Empty;
            RegistryKey regKey = null;
            if (Environment.Is64BitOperatingSystem)
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            try
            {
                regKey = regKey.OpenSubKey(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server");
                readValue = regKey.GetValue(regName).ToString();
                if (readValue != null)
                    return readValue;
            }
            catch (NullReferenceException)
            {
                readValue = "";
            }

            return readValue;
        }
        /// <summary>
        /// Creates the key path if needed and writes one string value. Any failure shows the
        /// run-as-admin dialog and ends the process, so a call that returns has written the value.
        /// </summary>
        public void setRegistryKeys(string regName, string regValue)
        {
            try
            {
                RegistryKey checkKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node");
                checkKey.CreateSubKey(@"PelreRenPro_MSP\MSP_Server", RegistryKeyPermissionCheck.ReadWriteSubTree).SetValue(regName, regValue);
            }
            catch
            {
                runAsAdmin.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
