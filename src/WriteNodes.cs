/*
 * Appends a node line to Settings\MSP_Nodes.cfg under the folder read from the registry, unless
 * the file already contains compareNode, and returns whether it wrote.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MelneVia
{
    class WriteNodes
    {
        /// <summary>
        /// compareNode is matched as a substring of the whole file, and an empty compareNode
        /// matches at 0, so nothing is written. A missing file reads as empty, and the append-mode
        /// writer then creates it.
        /// </summary>
        public Boolean writeNodes(string nodeWrite, string compareNode)
        {
            RegistryReadWrite regData = new RegistryReadWrite();

            // Get Path
            string thePath = regData.getRegistryKey();
            string wholeFile = "";

            try
            {
                wholeFile = File.ReadAllText(thePath + @"\Settings\MSP_Nodes.cfg");
            }
            catch
            {
                Console.Write("No config file found yet...");
            }

            using (StreamWriter sw2 = new StreamWriter(thePath + @"\Settings\MSP_Nodes.cfg", true))
            {
                if (wholeFile.IndexOf(compareNode) > -1)
                {
                    System.Console.Write("Ignore - Found Instance");
                    return false;
                }
                else
                {
                    // Update file
                    sw2.WriteLine(nodeWrite);
                    return true;
                }
            }
        }
    }
}
