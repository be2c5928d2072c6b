/*
 * Writes one line per call to a debug log file and swallows every failure, so logging never
 * interrupts the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;


namespace MelneVia
{
    /// <summary>
    /// Appends timestamped lines to PelreRenPro_Debuglog.txt in the folder read from the registry
    /// on each call.
    /// </summary>
    class WriteToDebug
    {
        public void writeToDebug(string textToWrite)
        {
            try
            {
                RegistryReadWrite regData = new RegistryReadWrite();
                string thePath = regData.getRegistryKey();
                using (StreamWriter sw2 = new StreamWriter(thePath + @"\PelreRenPro_Debuglog.txt", true))
                {
                    DateTime myDateTime = DateTime.Now;
                    // The month is padded to two digits but the day is not, followed by a 24-hour
                    // time with milliseconds; two tabs separate the stamp from the text.
                    string dateFormat = "MM/d/yyyy @ HH:mm:ss.fff";
                    sw2.WriteLine(myDateTime.ToString(dateFormat) + "\t\t" + textToWrite);
                }
            }
            catch
            {
                Console.WriteLine("Log unavailable, moving on...");
            }
        }
    }
}
