/*
 * Dispatches on the command in args[0] after a shared setup that writes a header, stores a folder
 * for 'location' or when none is stored, prints the last scan time and checks the license. For
 * 'scan', scanNode runs on a BackgroundWorker behind ScanningForm, and ScanResults opens only when
 * scanNode returned true. scanNode writes the node's XML into the stored folder, hands an
 * encrypted line to WriteNodes and records the scan time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MelneVia
{
    /// <summary>
    /// Console start: Security.exe [command] [arguments].
    /// </summary>
    static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // With no arguments the command is empty, so the setup still runs and the default case
            // prints the usage.
            string command = args.Length > 0 ? args[0] : "";
            RegistryReadWrite regReadWrite = new RegistryReadWrite();

            new Global_Class().writeHeader();
            if (command == "location")
            {
                // Needs the folder as args[1]; without it the indexing throws before the registry
                // is touched.
                regReadWrite.updateWriteKey(args[1]);
            }
            // Runs after updateWriteKey, so a folder just given with 'location' is what this check
            // reads.
            if (regReadWrite.getRegistryKey() == "")
            {
                regReadWrite.writeKey();
            }
            new WorkWithRegistry().verifyKeysExist();
            Console.WriteLine("Last scan: " + new ReadWriteLastScan().getLastScan());
            string license = new Authenticate_License().isValidLicense("main");
            string installFolder = regReadWrite.getRegistryKey();

            switch (command)
            {
                case "location":
                    break;
                case "results":
                    // Needs args[1] to args[3]: the IP, host name and MAC.
                    Application.Run(new ScanResults(args[1], args[2], installFolder, args[3]));
                    break;
                case "reports":
                    WorkWithRegistry registry = new WorkWithRegistry();
                    new Report_BuildCompliance().generateComplicaneReport("");
                    new Report_BuildManagementPlan().generateManagementPlan(registry.readRegistryKeyValues("MSP_IMG_REPORT"), registry.readRegistryKeyValues("MSP_SECURITY_OFFICER"));
                    // Any license answer other than the string "false" counts as licensed here.
                    new Report_Assets().create_asset_report(license != "false");
                    break;
                case "scan":
                    ScanningForm splash = new ScanningForm();
                    // The splash runs the message loop on this thread. The worker starts from
                    // Shown, so the form is visible first, and RunWorkerCompleted comes back on
                    // this thread, where closing the splash ends Application.Run. If scanNode
                    // throws, reading e.Result in the completed handler throws instead.
                    BackgroundWorker scanWorker = new BackgroundWorker();
                    bool scanned = false;
                    scanWorker.DoWork += (o, e) => e.Result = scanNode(args, installFolder);
                    scanWorker.RunWorkerCompleted += (o, e) => { scanned = (bool)e.Result; splash.Close(); };
                    splash.Shown += (o, e) => scanWorker.RunWorkerAsync();
                    Application.Run(splash);
                    if (scanned)
                    {
                        Application.Run(new ScanResults(args[1], args[2], installFolder, args[3]));
                    }
                    break;
                case "local":
                    Global_Class gbl = new Global_Class();
                    WMI_Local_Processes localWmi = new WMI_Local_Processes();
                    gbl.printConsole(localWmi.returnComputerSystem());
                    gbl.printConsole(localWmi.returnLocalProcesses());
                    gbl.printConsole(new WMI_WinNt().WinNt_Password_Info_Local());
                    break;
                case "usgcb":
                    new usgcb_verification().verifyUSGCB();
                    break;
                default:
                    Console.WriteLine("Commands: location <folder> | results <ip> <hostName> <mac> | reports | scan <ip> <hostName> <mac> <deviceType> <ephi|none> <adminUser> <adminDomain> <adminPassword> | local | usgcb");
                    break;
            }
        }

        /// <summary>
        /// Scans a node over WMI and WinNT into its system file, records it in MSP_Nodes.cfg and
        /// stores the scan time. False when no login reaches the node.
        /// </summary>
        private static bool scanNode(string[] args, string installFolder)
        {
            // Needs nine arguments, args[0] to args[8]; fewer make this indexing throw.
            string ip = args[1], hostName = args[2], mac = args[3], deviceType = args[4], ephi = args[5];
            string adminUser = args[6], adminDomain = args[7], adminPassword = args[8];
            WMI_Processes wmi = new WMI_Processes();
            string loginType = wmi.validateWMIConnection(ip, hostName, adminUser, adminDomain, adminPassword);
            // validateWMIConnection marks an unreachable node with the string "Failed"; any other
            // value is the login type passed to every query.
            if (loginType == "Failed")
            {
                Console.WriteLine("The node " + ip + " (" + hostName + ") could not be reached.");
                return false;
            }
            // Binds the node's address and credentials, so each query names only the WMI class,
            // the XML element name (passed twice) and the properties.
            Func<string, string, string[], string> wmiBlock = (wmiClass, xmlName, properties) =>
                wmi.returnWMI_InfoRemoteMethod(wmiClass, xmlName, properties, ip, hostName, loginType, xmlName, adminUser, adminDomain, adminPassword);
            string computerSystem = wmiBlock("Win32_ComputerSystem", "ComputerSystem", new[] { "Domain", "DNSHostName", "PartOfDomain", "UserName" });
            // Only this exact CDATA text counts as True; any other form, or a missing element,
            // gives "False" to the WinNT password query.
            string partOfDomain = computerSystem.Contains("<PartOfDomain><![CDATA[True]]></PartOfDomain>") ? "True" : "False";
            string systemXml = "<PelreRenAgent>\r\n" + computerSystem
                + wmiBlock("Win32_UserAccount", "UserAccounts", new[] { "Name", "PasswordExpires", "PasswordRequired", "Lockout", "LocalAccount", "Domain", "FullName", "Disabled" })
                + wmiBlock("Win32_Process", "Processes", new[] { "ProcessId", "CommandLine" })
                + wmiBlock("Win32_LogicalDisk", "LogicalDisks", new[] { "Caption", "VolumeName", "FileSystem", "Size", "FreeSpace" })
                + wmiBlock("Win32_NetworkAdapter", "NetworkAdapters", new[] { "MACAddress", "AdapterType", "Name", "PhysicalAdapter" })
                + wmiBlock("Win32_Product", "InstalledApps", new[] { "Name", "IdentifyingNumber", "InstallDate" })
                + new HotFix_Compare().HotFix_Score_Remote(ip, adminUser, adminPassword)
                + new WMI_WinNt().WinNt_Password_Info_Remote(hostName, adminDomain, adminPassword, adminUser, partOfDomain)
                + "</PelreRenAgent>\r\n";
            // One file per MAC; File.WriteAllText replaces the file from an earlier scan of the
            // same MAC.
            File.WriteAllText(installFolder + "\\PelreRenPro_Remote_System_" + mac + "_.xml", systemXml);

            EncryptDecrypt crypt = new EncryptDecrypt();
            // Fields are joined by single spaces, so the host name, domain, ephi value, user and
            // device type are Base64-encrypted and hold no spaces, while the IP and MAC stay
            // plain. The admin password is not written.
            new WriteNodes().writeNodes(ip + " " + crypt.Encrypt(hostName) + " " + mac + " " + crypt.Encrypt(adminDomain) + " "
                + crypt.Encrypt(ephi) + " " + crypt.Encrypt(adminUser) + " " + crypt.Encrypt(deviceType), mac);
            // In this custom format "/" becomes the current culture's date separator; HH is a
            // 24-hour clock, and DateTime.Now is local time.
            new ReadWriteLastScan().writeLastScan(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            return true;
        }
    }
}
