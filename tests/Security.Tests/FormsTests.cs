/*
 * Builds the ScanResults and ScanningForm windows directly and checks what their grids and
 * controls show. The first two tests place port and system files, named after the node's MAC, in a
 * fresh install folder, then read the grids by control name through Grid and Row. Grid row counts
 * leave out the trailing new-row placeholder a DataGridView can hold.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelneVia;
using Xunit;

namespace Security.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Searches the whole control tree for the name; indexing [0] throws when nothing matches,
        /// so a renamed grid fails the test here.
        /// </summary>
        private static DataGridView Grid(Form form, string name)
        {
            return (DataGridView)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Casts every cell value to string, so a cell holding any other type throws
        /// InvalidCastException.
        /// </summary>
        private static string[] Row(DataGridView grid, int row)
        {
            return grid.Rows[row].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
        }

        [Fact]
        public void ResultsShowThePortsAndSystemFilesOfTheNode()
        {
            string folder = TestSupport.NewInstallFolder();
            // The file names carry the MAC given to ScanResults, AA-BB, followed by an underscore.
            // The UDP line has four fields and no state column.
            File.WriteAllLines(Path.Combine(folder, "PelreRenPro_Remote_Port_AA-BB_.txt"), new[] {
                "  TCP    0.0.0.0:135    0.0.0.0:0    LISTENING    884",
                "  TCP    10.0.0.5:49702    20.1.1.1:443    ESTABLISHED    2212",
                "  UDP    0.0.0.0:500    *:*    3020" });
            File.WriteAllText(Path.Combine(folder, "PelreRenPro_Remote_System_AA-BB_.xml"),
                "<PelreRenAgent><UserAccounts>" +
                "<l_UserAccounts><Name>anna</Name><PasswordExpires>True</PasswordExpires><PasswordRequired>True</PasswordRequired><Lockout>False</Lockout><LocalAccount>True</LocalAccount><Domain>PC1</Domain><FullName>Anna</FullName><Disabled>False</Disabled><LastLogin>03/15/2026 08:00:00</LastLogin></l_UserAccounts>" +
                "<l_UserAccounts><Name>bob</Name><PasswordExpires>False</PasswordExpires><PasswordRequired>True</PasswordRequired><Lockout>False</Lockout><LocalAccount>True</LocalAccount><Domain>PC1</Domain><FullName>Bob</FullName><Disabled>False</Disabled></l_UserAccounts>" +
                "</UserAccounts><Processes>" +
                "<l_Processes><ProcessId>4</ProcessId><CommandLine>NA</CommandLine></l_Processes>" +
                "<l_Processes><ProcessId>3344</ProcessId><CommandLine>C:\\Windows\\Explorer.EXE</CommandLine></l_Processes>" +
                "</Processes><InstalledApps>" +
                "<l_InstalledApps><Name>Reader</Name><IdentifyingNumber>{1}</IdentifyingNumber><InstallDate>20190315</InstallDate></l_InstalledApps>" +
                "<l_InstalledApps><Name>Viewer</Name><IdentifyingNumber>{2}</IdentifyingNumber><InstallDate>2019</InstallDate></l_InstalledApps>" +
                "</InstalledApps></PelreRenAgent>");

            // The arguments are address, node name, install folder and MAC. The constructor fills
            // the grids from the files, so the form is never shown.
            ScanResults results = new ScanResults("10.0.0.5", "pc1", folder, "AA-BB");

            DataGridView ports = Grid(results, "dg_scan_ports");
            Assert.Equal(new[] { "TCP", "0.0.0.0:135", "0.0.0.0:0", "LISTENING", "884" }, Row(ports, 0));
            // The UDP line gets the state OPENED, and the ESTABLISHED TCP line is expected to be
            // left out, which leaves two rows.
            Assert.Equal(new[] { "UDP", "0.0.0.0:500", "*:*", "OPENED", "3020" }, Row(ports, 1));
            Assert.Equal(2, ports.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            DataGridView users = Grid(results, "dg_scan_users");
            Assert.Equal("03/15/2026 08:00:00", users.Rows[0].Cells[8].Value);
            // bob has no LastLogin element, so column 8 shows N/A.
            Assert.Equal("N/A", users.Rows[1].Cells[8].Value);
            DataGridView processes = Grid(results, "dg_scan_processes");
            // Process 4, whose command line is NA, is expected to be dropped.
            Assert.Equal(new[] { "3344", "C:\\Windows\\Explorer.EXE" }, Row(processes, 0));
            Assert.Equal(1, processes.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            DataGridView apps = Grid(results, "dg_scan_result_installed_apps");
            // An eight-digit yyyyMMdd InstallDate is shown as MM/dd/yyyy, while a four-digit value
            // is kept as written.
            Assert.Equal("03/15/2019", apps.Rows[0].Cells[2].Value);
            Assert.Equal("2019", apps.Rows[1].Cells[2].Value);
        }

        [Fact]
        public void ResultsWithoutAPortFileShowThePlaceholderRow()
        {
            string folder = TestSupport.NewInstallFolder();

            ScanResults results = new ScanResults("10.0.0.6", "pc2", folder, "CC-DD");

            Assert.Equal("Could not retrieve port settings", Grid(results, "dg_scan_ports").Rows[0].Cells[0].Value);
        }

        [Fact]
        public void ScanningFormOpensWithItsProgressBar()
        {
            ScanningForm splash = new ScanningForm();

            splash.Show();

            ProgressBar progress = (ProgressBar)splash.Controls.Find("progressBar1", true)[0];
            Assert.True(progress.Visible);
            Assert.True(splash.timer_load.Enabled);
            splash.Close();
        }
    }
}
