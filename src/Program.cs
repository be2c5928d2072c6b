using System;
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
            string command = args.Length > 0 ? args[0] : "";
            RegistryReadWrite regReadWrite = new RegistryReadWrite();

            new Global_Class().writeHeader();
            if (command == "location")
            {
                regReadWrite.updateWriteKey(args[1]);
            }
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
                    Application.Run(new ScanResults(args[1], args[2], installFolder, args[3]));
                    break;
                case "reports":
                    WorkWithRegistry registry = new WorkWithRegistry();
                    new Report_BuildCompliance().generateComplicaneReport("");
                    new Report_BuildManagementPlan().generateManagementPlan(registry.readRegistryKeyValues("MSP_IMG_REPORT"), registry.readRegistryKeyValues("MSP_SECURITY_OFFICER"));
                    new Report_Assets().create_asset_report(license != "false");
                    break;
                case "usgcb":
                    new usgcb_verification().verifyUSGCB();
                    break;
                default:
                    Console.WriteLine("Commands: location <folder> | results <ip> <hostName> <mac> | reports | usgcb");
                    break;
            }
        }
    }
}
