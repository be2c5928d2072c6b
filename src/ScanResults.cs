/*
 * Builds a read-only view of one host's scan results from two files in the log directory, each
 * named with the host's MAC: a whitespace-separated port listing and an XML system report. All
 * work happens in the constructor, which runs top to bottom: it defines each grid's columns in
 * code, then fills the ports grid from the text file. It then fills the users, processes, drives,
 * network adapters, hotfixes and installed-applications grids from the matching sections of the
 * XML report.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MelneVia
{
    public partial class ScanResults : Form
    {
        /// <summary>
        /// Holds the directory passed to the constructor; both result file paths are built from it.
        /// </summary>
        public string logDirectory = "";

        /// <summary>
        /// hostID only sets the header text. hostMac is spliced into both file names, so for
        /// hostMac "AA-BB" the port file is logDir + "\PelreRenPro_Remote_Port_AA-BB_.txt".
        /// </summary>
        public ScanResults(string ipID, string hostID, string logDir, string hostMac)
        {
            // Must run first, because the grids configured below are created here.
            InitializeComponent();

            logDirectory = logDir;

            // Setting ColumnCount creates the columns before they are named. Each row added below
            // must supply exactly these five cells, in this order.
            dg_scan_ports.ColumnCount = 5;
            dg_scan_ports.Columns[0].Name = "Protocol";
            dg_scan_ports.Columns[0].Width = 100;
            dg_scan_ports.Columns[1].Name = "Local Address";
            dg_scan_ports.Columns[1].Width = 150;
            dg_scan_ports.Columns[2].Name = "Foreign Address";
            dg_scan_ports.Columns[2].Width = 150;
            dg_scan_ports.Columns[3].Name = "State";
            dg_scan_ports.Columns[3].Width = 125;
            dg_scan_ports.Columns[4].Name = "PID";
            dg_scan_ports.Columns[4].Width = 80;

            if (File.Exists(logDirectory + "\\PelreRenPro_Remote_Port_" + hostMac + "_.txt"))
            {
                StreamReader portFile = new StreamReader(logDirectory + "\\PelreRenPro_Remote_Port_" + hostMac + "_.txt");
                while (portFile.EndOfStream == false)
                {
                    // An empty separator array makes Split break on any whitespace, and
                    // RemoveEmptyEntries drops the gaps. A header or blank line gives a field
                    // count other than 4 or 5 and adds no row.
                    string[] port_check = portFile.ReadLine().Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    if (port_check.Length == 4)
                    {
                        dg_scan_ports.Rows.Add(port_check[0], port_check[1], port_check[2], "OPENED", port_check[3]);
                    }
                    // Five-field lines are kept only when the state, compared case-insensitively,
                    // is LISTENING, so established or closing connections are left out.
                    if (port_check.Length == 5)
                    {
                        if (port_check[3].ToUpper() == "LISTENING")
                        {
                            // The string array is passed directly as the params object array, so
                            // each of its five fields becomes one cell.
                            dg_scan_ports.Rows.Add(port_check);
                        }
                    }
                }

                portFile.Close();
            }
            else
            {
                // A missing file gives a single explanatory row instead of an empty grid.
                dg_scan_ports.Rows.Add("Could not retrieve port settings", "", "", "", "");
            }

            // The pattern has no wildcards, so this finds the exact report file or nothing. With
            // no match the XML loops below never run, and those grids keep their columns with no
            // rows.
            string[] validPaths = Directory.GetFiles(logDirectory, "PelreRenPro_Remote_System_" + hostMac + "_.xml");

            string xmlText = "";
            string last_Login = "";

            // Replaces the designer's placeholder text with the host ID in upper case.
            lbl_scan_results.Text = "Scan Results for Node: " + hostID.ToUpper();

            // The column order here must match the order of userAttributes below, because rows are
            // filled by position.
            dg_scan_users.ColumnCount = 9;
            dg_scan_users.Columns[0].Name = "Username";
            dg_scan_users.Columns[1].Name = "Password Expires";
            dg_scan_users.Columns[1].Width = 110;
            dg_scan_users.Columns[2].Name = "Password Required";
            dg_scan_users.Columns[2].Width = 110;
            dg_scan_users.Columns[3].Name = "Locked?";
            dg_scan_users.Columns[4].Name = "Local Account";
            dg_scan_users.Columns[5].Name = "Domain";
            dg_scan_users.Columns[6].Name = "Full Name";
            dg_scan_users.Columns[7].Name = "Diabled";
            dg_scan_users.Columns[8].Name = "Last Login";
            dg_scan_users.Columns[8].Width = 200;
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The whole file is read into xmlText, which keeps the text of the last matching
                // path once this loop ends.
                xmlText = File.ReadAllText(validPath);
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/UserAccounts/l_UserAccounts"))
                {
                    // LastLogin is the only user element allowed to be absent; "N/A" is shown in
                    // its place.
                    if (currNode["LastLogin"] != null)
                    {
                        last_Login = currNode["LastLogin"].InnerText;
                    }
                    else
                    {
                        last_Login = "N/A";
                    }

                    // Every other element named here must exist on each user node. A missing one
                    // makes the indexer return null, and InnerText then throws out of the
                    // constructor.
                    string[] userAttributes = { currNode["Name"].InnerText, currNode["PasswordExpires"].InnerText, currNode["PasswordRequired"].InnerText, currNode["Lockout"].InnerText, currNode["LocalAccount"].InnerText, currNode["Domain"].InnerText, currNode["FullName"].InnerText, currNode["Disabled"].InnerText, last_Login };
                    dg_scan_users.Rows.Add(userAttributes);
                }
            }

            dg_scan_processes.ColumnCount = 2;
            dg_scan_processes.Columns[0].Name = "Processes ID";
            dg_scan_processes.Columns[0].Width = 120;
            dg_scan_processes.Columns[1].Name = "Process Location";
            dg_scan_processes.Columns[1].Width = 840;
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // This loop and the ones after it parse xmlText as left by the users loop, so that
                // loop must run first.
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/Processes/l_Processes"))
                {
                    // Processes whose CommandLine is "NA" (the scan's mark for no command line)
                    // are left out of the grid.
                    if (currNode["CommandLine"].InnerText != "NA")
                    {

                        // Cell 0 is the process ID and cell 1 the command line, matching the two
                        // columns set above.
                        string[] commandAttributes = { currNode["ProcessId"].InnerText, currNode["CommandLine"].InnerText };
                        dg_scan_processes.Rows.Add(commandAttributes);
                    }
                }
            }

            dg_scan_drives.ColumnCount = 6;
            dg_scan_drives.Columns[0].Name = "Drive";
            dg_scan_drives.Columns[1].Name = "Volume";
            dg_scan_drives.Columns[2].Name = "File System";
            dg_scan_drives.Columns[2].Width = 160;
            dg_scan_drives.Columns[3].Name = "Size";
            dg_scan_drives.Columns[3].Width = 150;
            dg_scan_drives.Columns[4].Name = "Free Space";
            dg_scan_drives.Columns[4].Width = 150;
            dg_scan_drives.Columns[5].Name = "Encryption Status";
            dg_scan_drives.Columns[5].Width = 175;
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/LogicalDisks/l_LogicalDisks"))
                {
                    // The six values are shown exactly as stored in the XML, with no unit
                    // conversion for Size or FreeSpace. The element names, EncyptStatus included,
                    // must match the report as written.
                    string[] diskAttributes = { currNode["Caption"].InnerText, currNode["VolumeName"].InnerText, currNode["FileSystem"].InnerText, currNode["Size"].InnerText, currNode["FreeSpace"].InnerText, currNode["EncyptStatus"].InnerText };
                    dg_scan_drives.Rows.Add(diskAttributes);
                }
            }

            dg_scan_network.ColumnCount = 4;
            dg_scan_network.Columns[0].Name = "MAC Address";
            dg_scan_network.Columns[0].Width = 200;
            dg_scan_network.Columns[1].Name = "Adapter Type";
            dg_scan_network.Columns[2].Name = "Adapter Name";
            dg_scan_network.Columns[2].Width = 325;
            dg_scan_network.Columns[3].Name = "Physical Adapter";
            dg_scan_network.Columns[3].Width = 175;
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/NetworkAdapters/l_NetworkAdapters"))
                {
                    // Cell 2 comes from the adapter's Name element and is shown under "Adapter
                    // Name".
                    string[] networkAttributes = { currNode["MACAddress"].InnerText, currNode["AdapterType"].InnerText, currNode["Name"].InnerText, currNode["PhysicalAdapter"].InnerText };
                    dg_scan_network.Rows.Add(networkAttributes);
                }
            }

            dg_scan_patches.ColumnCount = 4;
            dg_scan_patches.Columns[0].Name = "Released";
            dg_scan_patches.Columns[0].Width = 120;
            dg_scan_patches.Columns[1].Name = "Patch ID";
            dg_scan_patches.Columns[1].Width = 120;
            dg_scan_patches.Columns[2].Name = "Type";
            dg_scan_patches.Columns[2].Width = 120;
            dg_scan_patches.Columns[3].Name = "Description";
            dg_scan_patches.Columns[3].Width = 505;
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/HotFixInfo/l_HotFixInfo"))
                {
                    // Cells follow the column order Released, Patch ID, Type, Description, taken
                    // from ReleaseDate, KbId, KbType and KbInfo.
                    string[] patchAttributes = { currNode["ReleaseDate"].InnerText, currNode["KbId"].InnerText, currNode["KbType"].InnerText, currNode["KbInfo"].InnerText };
                    dg_scan_patches.Rows.Add(patchAttributes);
                }
            }

            dg_scan_result_installed_apps.ColumnCount = 3;
            dg_scan_result_installed_apps.Columns[0].Name = "Name";
            dg_scan_result_installed_apps.Columns[0].Width = 350;
            dg_scan_result_installed_apps.Columns[1].Name = "Identifying Version";
            dg_scan_result_installed_apps.Columns[1].Width = 315;
            dg_scan_result_installed_apps.Columns[2].Name = "InstallDate";
            dg_scan_result_installed_apps.Columns[2].Width = 150;

            string modInstallDate = "";
            foreach (string validPath in validPaths)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlText);

                // Parse the file and display each of the nodes.
                foreach (XmlNode currNode in xmlDoc.SelectNodes("/PelreRenAgent/InstalledApps/l_InstalledApps"))
                {
                    // An eight-character date is taken as yyyyMMdd and reordered to MM/dd/yyyy, so
                    // "20190315" becomes "03/15/2019". Any other length, empty included, is shown
                    // unchanged.
                    if (currNode["InstallDate"].InnerText.Length == 8)
                    {
                        modInstallDate = currNode["InstallDate"].InnerText.Substring(4, 2) + "/" + currNode["InstallDate"].InnerText.Substring(6, 2) + "/" + currNode["InstallDate"].InnerText.Substring(0, 4);
                    }
                    else
                    {
                        modInstallDate = currNode["InstallDate"].InnerText;
                    }
                    // The IdentifyingNumber element fills the "Identifying Version" column.
                    string[] appAttributes = { currNode["Name"].InnerText, currNode["IdentifyingNumber"].InnerText, modInstallDate };
                    dg_scan_result_installed_apps.Rows.Add(appAttributes);
                    modInstallDate = "";
                }
            }
        }
    }
}
