using System;
using System.IO;
using Microsoft.Win32;
using System.Management;

namespace MelneVia
{
    class usgcb_verification
    {
        private RegistryReadWrite regReadWrite = new RegistryReadWrite();

        /// <summary>
        /// Reads the tab-separated baseline file found under the install path held in the registry.
        /// Lines with fewer than fourteen columns, or whose seventh column is "(Not Applicable)",
        /// are skipped. For every other line, the fourteenth column is passed on as a registry path.
        /// </summary>
        public void verifyUSGCB()
        {
            using (System.IO.StreamReader usgcbTxtFile = new System.IO.StreamReader(regReadWrite.getRegistryKey() + "\\Settings\\msp_USGCB.txt"))
            {
                while (!usgcbTxtFile.EndOfStream)
                {
                    String[] strLineArray = usgcbTxtFile.ReadLine().Split('\t');
                    if (strLineArray.Length > 13 && strLineArray[6] != "(Not Applicable)")
                    {
                        String regPath = strLineArray[13];
                        regReadWrite.getRegistryKeyUSGCB(regPath);
                    }
                }
            }
        }
    }
}
