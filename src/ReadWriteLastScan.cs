using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace MelneVia
{
    /// <summary>
    /// This code is purely for automatically writing the date and time that the last scan was performed.
    /// This enables automatic updating to the Dashboard page (read from this reg key) to display
    /// the date the tool was last ran by that computer. This is an administrator feature that enables
    /// upon startup prompt to check date last ran, as well as the auto-running service.
    /// </summary>
    class ReadWriteLastScan
    {
        Admin_Run_As runAsAdmin = new Admin_Run_As();

        /// <summary>
        /// This initiates the Registry localmachine getter
        /// </summary>
        public string getLastScan()
        {
            //Use this to return to caller
            string lastScan = string.Empty;

            RegistryKey rk = null;
            //Force an explicit check for running on a 64bit OS
            //Just to make sure we're reading the right registry keys for the OS
            if (System.Environment.Is64BitOperatingSystem)
            {
                // Choosing the view from the OS rather than the process keeps a 32-bit build
                // reading the 64-bit registry on 64-bit Windows.
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry32);
            }


            // OpenSubKey returns null for a missing key and GetValue returns null for a missing
            // value; either makes the next call throw NullReferenceException, which ends as
            // "Never".
            try
            {
                //Path to Registry key file in wow6432 for HKLM
                rk = rk.OpenSubKey(@"SOFTWARE\Wow6432Node\PelreRenPro_MSP\MSP_Server");

                //Return the value of the registry key (last scan date)
                lastScan = (rk.GetValue("MSP_LAST_SCAN").ToString());

                if (lastScan == null)
                {
                    return ("Never");
                } else
                {
                    return lastScan;
                }
            }catch (NullReferenceException)
            {
                Console.Write("Never");
                

                lastScan = "Never";
            }

            return lastScan;
        }

        /// <summary>
        /// This writes the date and time of the last scan to the registry.
        /// </summary>
        public void writeLastScan(string lastTimeScanned)
        {
            try
            {
                // CreateSubKey opens the key when it already exists, so each scan overwrites the
                // previous value. Writing under HKLM needs administrator rights.
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node").CreateSubKey(@"PelreRenPro_MSP\MSP_Server",
                RegistryKeyPermissionCheck.ReadWriteSubTree)
                .SetValue("MSP_LAST_SCAN", lastTimeScanned);
            }
            catch
            {
                // ShowDialog blocks until the prompt closes; the process is then killed, so the
                // caller never resumes after a failed write.
                runAsAdmin.ShowDialog();
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
