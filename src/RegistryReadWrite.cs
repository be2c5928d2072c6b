using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace MelneVia
{
    /// <summary>
    /// Registry read/write class. 
    /// </summary>
    class RegistryReadWrite
    {

        Admin_Run_As runAsAdmin = new Admin_Run_As();
        /// <summary>
        /// This initiates the Registry localmachine
        /// </summary>
        public string getRegistryKey()
        {
            //Use this to return to caller
            string regValue = string.Empty;

            RegistryKey rk = null;
            //Force an explicit check for running on a 64bit OS
            //Just to make sure we're reading the right registry keys for the OS
            if (System.Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry32);
            }

            // A missing key or value throws NullReferenceException here and the method returns
            // string.Empty, not "Never".
            try
            {
                //Path to Registry key file in wow6432 for HKLM
                rk = rk.OpenSubKey(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server");

                //Return the value of the registry key (log save location)
                regValue = (rk.GetValue("MSP_LOG").ToString());
            }catch (NullReferenceException)
            {
                Console.Write("No key");
            }

            return regValue;
        }

        /// <summary>
        /// Write the default log location to the registry
        /// </summary>
        public void writeKey()
        {
            try
            {
                // Always stores the fixed default folder, replacing any location set through
                // updateWriteKey.
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node").CreateSubKey(@"PelreRenPro_MSP\MSP_Server",
                RegistryKeyPermissionCheck.ReadWriteSubTree)
                .SetValue("MSP_LOG", @"C:\HIPAA_IT_TOOL");
            } catch
            {
                // Any failure, such as lacking administrator rights, shows the prompt and then
                // ends the process.
                runAsAdmin.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Update registry with modified location
        /// </summary>
        public void updateWriteKey(string modifiedLogDirectory)
        {
            try
            {
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node").CreateSubKey(@"PelreRenPro_MSP\MSP_Server",
                RegistryKeyPermissionCheck.ReadWriteSubTree)
                .SetValue("MSP_LOG", modifiedLogDirectory);
            }catch
            {
                runAsAdmin.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Expects "HIVE\key\path!ValueName". For "HKLM\SOFTWARE\A!B", hive is "HKLM", value is
        /// "SOFTWARE\A" and outKey is "B". Returns "NO" for an unrecognised hive, string.Empty when
        /// the key or value is absent, otherwise the value's text.
        /// </summary>
        public string getRegistryKeyUSGCB(string usgcbRegKey)
        {
            Console.Write("KEY : " + usgcbRegKey);
            // The input must contain a backslash; without one IndexOf gives -1 and Substring
            // throws ArgumentOutOfRangeException.
            string hive = usgcbRegKey.Substring(0, usgcbRegKey.IndexOf("\\"));
            string keyPath = usgcbRegKey.Substring(usgcbRegKey.IndexOf("\\") + 1, (usgcbRegKey.Length - usgcbRegKey.IndexOf("\\") - 1));
            string outKey = "";
            string value = "";
            bool proceed = false;

            // Splits at the first "!"; without one the whole path is the key and outKey stays
            // empty.
            if (keyPath.IndexOf("!") > -1)
            {
                value = keyPath.Substring(0, keyPath.IndexOf("!"));
                outKey = keyPath.Substring(keyPath.IndexOf("!") + 1, keyPath.Length - keyPath.IndexOf("!") - 1);
            } else
            {
                value = keyPath;
            }

            Console.Write("Hive: '" + hive + "'\r\nKey: '" + value + "'\r\nValue: '" + outKey + "'");

            //Use this to return to caller
            string regValue = string.Empty;

            RegistryKey rk = null;
            //Force an explicit check for running on a 64bit OS
            //Just to make sure we're reading the right registry keys for the OS

            if (hive == "HKLM" || hive == "HKEY_LOCAL_MACHINE")
            {
                if (System.Environment.Is64BitOperatingSystem)
                {
                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        RegistryView.Registry64);
                }
                else
                {
                    rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        RegistryView.Registry32);
                }
                proceed = true;

            } else if (hive == "HKCU")
            {
                if (System.Environment.Is64BitOperatingSystem)
                {
                    rk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                        RegistryView.Registry64);
                }
                else
                {
                    rk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                        RegistryView.Registry32);
                }
                proceed = true;
            }

            // proceed is set only for HKLM, HKEY_LOCAL_MACHINE or HKCU, matched exactly and
            // case-sensitively; it also keeps rk from being used while null.
            if(proceed)
            {
                try
                {
                    //Open the requested registry key
                    rk = rk.OpenSubKey(@value);

                    //Return the requested value of the registry key
                    regValue = (rk.GetValue(outKey).ToString());
                    Console.Write("REGISTRY FOUND (" + value + "): \r\n       VALUE REQUESTED IS: " + outKey + " = " + regValue);

                } catch (NullReferenceException)
                {
                    // Only NullReferenceException is caught; other exceptions from OpenSubKey or
                    // GetValue reach the caller.
                    Console.Write("NO REGISTRY ON SYSTEM FOR:\r\n     " + outKey);
                }
                return regValue;
            } else
            {
                return "NO";
            }
            
        }
    }
}
