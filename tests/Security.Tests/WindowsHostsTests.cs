/*
 * Drives the scan, local and WMI/WinNT code against Windows computers described as files in a
 * hosts folder. Each host has a logins.txt of user:password lines, WMI class files of key=value
 * records separated by blank lines, and a winnt.txt of users and groups. Block and
 * StandardUserThen build the shared calls and the expected XML, which uses CRLF line ends and tab
 * indentation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelneVia;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The scan and local commands and the WMI and WinNT rules they rest on, on Windows computers
    /// described for the stand-ins: PC1 (workgroup, antivirus, BitLocker volumes), PC2 (no
    /// SecurityCenter2) and localhost (this computer).
    /// </summary>
    public class WindowsHostsTests
    {
        /// <summary>
        /// Folder prefix for PC1's root/cimv2 namespace; each WMI class has its own file under it.
        /// </summary>
        private const string Cimv2 = "PC1/root/cimv2/";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own hosts folder and
        /// WINDOWS_HOSTS value.
        /// </summary>
        public WindowsHostsTests()
        {
            // PC1's winnt.txt lists five users. Administrator, whose UserFlags is 66051 against
            // 66049 for the rest, and svc$ are expected to be left out of the password settings,
            // leaving three.
            TestSupport.NewHostsFolder(
                "PC1/logins.txt", "PC1\\admin:pw1\nclerk:pw2\n",
                Cimv2 + "Win32_ComputerSystem.txt", "Domain=WORKGROUP\nDNSHostName=PC1\nPartOfDomain=False\nUserName=PC1\\admin\n",
                Cimv2 + "Win32_UserAccount.txt", "Domain=PC1\nName=admin\nFullName=Admin\nDisabled=False\nPasswordExpires=True\nPasswordRequired=True\nLockout=False\nLocalAccount=True\n\n"
                    + "Domain=PC1\nName=clerk\nFullName=Clerk\nDisabled=False\nPasswordExpires=False\nPasswordRequired=True\nLockout=False\nLocalAccount=True\n",
                Cimv2 + "Win32_NetworkLoginProfile.txt", "Name=PC1\\admin\nLastLogon=20261201083000.000000-300\n\nName=PC1\\clerk\n",
                Cimv2 + "Win32_Process.txt", "ProcessId=4\nName=System\n\nProcessId=3344\nName=explorer.exe\nCommandLine=C:\\Windows\\Explorer.EXE\n",
                Cimv2 + "Win32_LogicalDisk.txt", "Caption=C:\nVolumeName=System\nFileSystem=NTFS\nSize=100\nFreeSpace=50\n\nCaption=D:\nVolumeName=Data\nFileSystem=NTFS\nSize=200\nFreeSpace=150\n",
                Cimv2 + "Win32_NetworkAdapter.txt", "MACAddress=00:15:5D:01:02:03\nAdapterType=Ethernet 802.3\nName=Intel Ethernet\nPhysicalAdapter=True\n",
                Cimv2 + "Win32_Product.txt", "Name=Practice Manager\nIdentifyingNumber={6A1F}\nInstallDate=20250114\n",
                Cimv2 + "Security/MicrosoftVolumeEncryption/Win32_EncryptableVolume.txt", "DriveLetter=C:\nConversionStatus=1\n",
                "PC1/root/SecurityCenter2/AntiVirusProduct.txt", "displayName=Windows Defender\ninstanceGuid={D68D}\npathToSignedProductExe=windowsdefender://\nproductState=397568\n",
                "PC1/winnt.txt", "Class=User\nName=Administrator\nUserFlags=66051\n\n"
                    + "Class=User\nName=adm\nUserFlags=66049\nminPasswordLength=8\nmaxPasswordAge=3628800\nminPasswordAge=86400\npasswordHistoryLength=5\nMaxBadPasswordsAllowed=5\n\n"
                    + "Class=User\nName=admin\nUserFlags=66049\nminPasswordLength=8\nmaxPasswordAge=3628800\nminPasswordAge=86400\npasswordHistoryLength=5\nMaxBadPasswordsAllowed=5\n\n"
                    + "Class=User\nName=svc$\nUserFlags=66049\nminPasswordLength=0\nmaxPasswordAge=0\nminPasswordAge=0\npasswordHistoryLength=0\nMaxBadPasswordsAllowed=0\n\n"
                    + "Class=User\nName=clerk\nUserFlags=66049\nminPasswordLength=8\nmaxPasswordAge=3628800\nminPasswordAge=86400\npasswordHistoryLength=5\nMaxBadPasswordsAllowed=5\n\n"
                    + "Class=Group\nName=Administrators\nMembers=Administrator,admin\n",
                "PC2/logins.txt", "PC2\\admin:pw1\n",
                "PC2/root/cimv2/Win32_ComputerSystem.txt", "Domain=WORKGROUP\nDNSHostName=PC2\nPartOfDomain=False\n",
                "localhost/root/cimv2/Win32_ComputerSystem.txt", "Domain=WORKGROUP\nDNSHostName=THISPC\nPartOfDomain=False\nUserName=THISPC\\owner\n",
                "localhost/root/cimv2/Win32_Process.txt", "ProcessId=5120\nName=explorer.exe\nCommandLine=C:\\Windows\\Explorer.EXE\n",
                "localhost/winnt.txt", "Class=User\nName=own\nUserFlags=66049\nminPasswordLength=8\nmaxPasswordAge=0\nminPasswordAge=0\npasswordHistoryLength=0\nMaxBadPasswordsAllowed=0\n\n"
                    + "Class=User\nName=owner\nUserFlags=66049\nminPasswordLength=8\nmaxPasswordAge=0\nminPasswordAge=0\npasswordHistoryLength=0\nMaxBadPasswordsAllowed=0\n\n"
                    + "Class=Group\nName=Administrators\nMembers=owner\n");
        }

        private static string Block(string wmiClass, string xmlName, string host, params string[] properties)
        {
            // Uses the host as both address and computer name, together with PC1's admin/pw1 login
            // and the AddComputerName label.
            return new WMI_Processes().returnWMI_InfoRemoteMethod(wmiClass, xmlName, properties, host, host, "AddComputerName", xmlName, "admin", "WORKGROUP", "pw1");
        }

        /// <summary>
        /// The end of a Standard User's password settings entry and the start of name's.
        /// </summary>
        private static string StandardUserThen(string name)
        {
            // The expected XML between two password-settings entries: the earlier entry ends as a
            // Standard User, and the next begins with name.
            return "<UserIsAdministrator><![CDATA[Standard User]]></UserIsAdministrator>\r\n\t\t</l_userAccountPasswordSettings>\r\n\t\t<l_userAccountPasswordSettings>\r\n\t\t\t<userName><![CDATA[" + name + "]]>";
        }

        [Fact]
        public void ScanCommandWritesTheSystemFileTheNodeAndTheLastScanThenShowsTheResults()
        {
            string folder = TestSupport.NewInstallFolder();
            int userRows = -1;

            // After scan come address, name, MAC, node type, ePHI flag, user, domain and password.
            TestSupport.WithFormsClosed(() => { Program.Main(new[] { "scan", "PC1", "PC1", "AA-11", "Workstation", "ephi", "admin", "WORKGROUP", "pw1" }); return 0; },
                form =>
                {
                    if (form is ScanResults) userRows = ((DataGridView)form.Controls.Find("dg_scan_users", true)[0]).Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
                    // The splash form is left for the program to close. Every other form is closed
                    // once the user grid has been counted.
                    return !(form is ScanningForm);
                });

            XmlDocument system = new XmlDocument();
            system.Load(Path.Combine(folder, "PelreRenPro_Remote_System_AA-11_.xml"));
            Assert.Equal("PC1", system.SelectSingleNode("/PelreRenAgent/ComputerSystem/l_ComputerSystem/DNSHostName").InnerText);
            Assert.Equal(2, system.SelectNodes("/PelreRenAgent/UserAccounts/l_UserAccounts").Count);
            // Three entries: the five winnt users less Administrator and svc$.
            Assert.Equal(3, system.SelectNodes("/PelreRenAgent/userAccountPasswordSettings/l_userAccountPasswordSettings").Count);
            Assert.Equal(2, userRows);
            string[] node = File.ReadAllLines(Path.Combine(folder, "Settings", "MSP_Nodes.cfg")).Single().Split(' ');
            EncryptDecrypt crypt = new EncryptDecrypt();
            // The stored order differs from the command's: the domain comes before the ePHI flag,
            // and the node type moves to the end. Only the address and MAC are stored unencrypted.
            Assert.Equal(new[] { "PC1", "PC1", "AA-11", "WORKGROUP", "ephi", "admin", "Workstation" },
                node.Select((field, i) => i == 0 || i == 2 ? field : crypt.Decrypt(field)).ToArray());
            // The last scan is written as MM/dd/yyyy HH:mm:ss in local time, so it must fall
            // within the last five minutes.
            DateTime scanned = DateTime.ParseExact(new ReadWriteLastScan().getLastScan(), "MM/dd/yyyy HH:mm:ss", null);
            Assert.InRange(scanned, DateTime.Now.AddMinutes(-5), DateTime.Now);
        }

        [Fact]
        public void ScanOfANodeThatNoLoginReachesWritesNothing()
        {
            string folder = TestSupport.NewInstallFolder();

            // The password wrong matches no line of PC1's logins.txt.
            TestSupport.WithFormsClosed(() => { Program.Main(new[] { "scan", "PC1", "PC1", "AA-12", "Workstation", "none", "admin", "WORKGROUP", "wrong" }); return 0; },
                form => !(form is ScanningForm));

            Assert.False(File.Exists(Path.Combine(folder, "PelreRenPro_Remote_System_AA-12_.xml")));
            Assert.False(File.Exists(Path.Combine(folder, "Settings", "MSP_Nodes.cfg")));
        }

        [Fact]
        public void LocalCommandPrintsThisComputersSystemProcessesAndAccounts()
        {
            TestSupport.NewInstallFolder();

            string output = TestSupport.ConsoleOutput(() => TestSupport.WithFormsClosed(() => { Program.Main(new[] { "local" }); return 0; }));

            // The computer system fields are joined with |, and the last field is N/A for this
            // computer.
            Assert.Contains("WORKGROUP|THISPC|False|THISPC\\owner|N/A", output);
            Assert.Contains("5120|C:\\Windows\\Explorer.EXE", output);
            // own, which is not in Administrators, is reported as a Standard User just before
            // owner.
            Assert.Contains(StandardUserThen("owner"), output);
        }

        [Fact]
        public void ProcessListsWithoutACommandLineAreEmpty()
        {
            string hosts = Environment.GetEnvironmentVariable("WINDOWS_HOSTS");
            // Both files now hold one process with no CommandLine, which gives an empty list both
            // locally and remotely.
            File.WriteAllText(Path.Combine(hosts, "localhost/root/cimv2/Win32_Process.txt"), "ProcessId=4\nName=System\n");
            File.WriteAllText(Path.Combine(hosts, Cimv2 + "Win32_Process.txt"), "ProcessId=4\nName=System\n");
            WMI_Local_Processes processes = new WMI_Local_Processes();

            Assert.Equal("", processes.returnLocalProcesses());
            Assert.Equal("", processes.returnRemoteProcesses("clerk", "pw2", "", "PC1"));
        }

        [Fact]
        public void ConnectionLabelNamesTheLoginThatWorked()
        {
            WMI_Processes wmi = new WMI_Processes();

            // The label follows how each login is written in PC1/logins.txt. admin, listed with
            // the computer name, gives AddComputerName; clerk, listed alone, gives
            // RemoveDomainName; a wrong password gives Failed.
            Assert.Equal("AddComputerName", wmi.validateWMIConnection("PC1", "PC1", "admin", "WORKGROUP", "pw1"));
            Assert.Equal("RemoveDomainName", wmi.validateWMIConnection("PC1", "PC1", "clerk", "WORKGROUP", "pw2"));
            Assert.Equal("Failed", wmi.validateWMIConnection("PC1", "PC1", "admin", "WORKGROUP", "wrong"));
            // A combined label is still accepted when querying.
            Assert.Contains("<Name><![CDATA[admin]]></Name>", wmi.returnWMI_InfoRemoteMethod("Win32_UserAccount", "UserAccounts", new[] { "Name" }, "PC1", "PC1", "AddComputerNameRemoveDomain", "UserAccounts", "admin", "WORKGROUP", "pw1"));
        }

        [Fact]
        public void UnreachableHostGivesTheFailureText()
        {
            // PC9 has no folder, so the block holds only the failure text between its tags.
            Assert.Equal("\t<UserAccounts>Failure To Connect\t</UserAccounts>\r\n", Block("Win32_UserAccount", "UserAccounts", "PC9", "Name"));
        }

        [Fact]
        public void AccountsGetTheirLastLoginAndDisksTheirEncryptionStatus()
        {
            string users = Block("Win32_UserAccount", "UserAccounts", "PC1", "Name");
            string disks = Block("Win32_LogicalDisk", "LogicalDisks", "PC1", "Caption");

            // LastLogon in WMI datetime form becomes MM/dd/yyyy HH:mm:ss. clerk's profile has no
            // LastLogon and gets an empty element.
            Assert.Contains("<Name><![CDATA[admin]]></Name>\r\n\t\t\t<LastLogin>12/01/2026 08:30:00</LastLogin>", users);
            Assert.Contains("<Name><![CDATA[clerk]]></Name>\r\n\t\t\t<LastLogin></LastLogin>", users);
            // C: has an encryptable-volume record with ConversionStatus 1, shown as Fully
            // Encrypted. D: has no record and stays empty.
            Assert.Contains("<Caption><![CDATA[C:]]></Caption>\r\n\t\t\t<EncyptStatus>Fully Encrypted</EncyptStatus>", disks);
            Assert.Contains("<Caption><![CDATA[D:]]></Caption>\r\n\t\t\t<EncyptStatus></EncyptStatus>", disks);
        }

        [Fact]
        public void AntiVirusStateIsHexAndFallsBackWithoutSecurityCenter()
        {
            // productState 397568 is written in hexadecimal: 6×65536 + 4096 + 256 = 0x61100.
            Assert.Contains("<productState>61100</productState>", Block("Win32_ComputerSystem", "ComputerSystem", "PC1", "Domain"));
            // PC2 has no SecurityCenter2 files, so the fallback display name is written instead.
            Assert.Contains("<displayName><![CDATA[Microsoft Windows Server]]></displayName>", Block("Win32_ComputerSystem", "ComputerSystem", "PC2", "Domain"));
        }

        [Fact]
        public void PasswordSettingsLeaveOutDisabledAndDollarAccountsAndMarkAdministrators()
        {
            string settings = new WMI_WinNt().WinNt_Password_Info_Remote("PC1", "WORKGROUP", "pw1", "admin", "False");

            // adm, a Standard User, comes just before admin.
            Assert.Contains(StandardUserThen("admin"), settings);
            Assert.Contains("<userName><![CDATA[clerk]]></userName>", settings);
            // Administrator and the dollar-named svc$ must both be absent.
            Assert.DoesNotContain("Administrator]]></userName>", settings);
            Assert.DoesNotContain("svc$", settings);
            // admin is marked Administrator, since the Administrators group lists it, and clerk
            // follows it.
            Assert.Contains("<MaxBadPasswordsAllowed><![CDATA[5]]></MaxBadPasswordsAllowed>\r\n\t\t\t<UserIsAdministrator><![CDATA[Administrator]]></UserIsAdministrator>\r\n\t\t</l_userAccountPasswordSettings>\r\n\t\t<l_userAccountPasswordSettings>\r\n\t\t\t<userName><![CDATA[clerk]]>", settings);
            // clerk, the last entry, is a Standard User, and the block then closes with its outer
            // tag.
            Assert.EndsWith("<UserIsAdministrator><![CDATA[Standard User]]></UserIsAdministrator>\r\n\t\t</l_userAccountPasswordSettings>\r\n\t</userAccountPasswordSettings>\r\n", settings);
        }

        [Fact]
        public void AdministratorsAreReadOnTheSecondTryWithTheComputerName()
        {
            // Only PC1 has a hosts folder, so the list comes from PC1's Administrators members,
            // each written as "| name;".
            Assert.Equal("| Administrator;| admin;", new WMI_WinNt().WinNt_Is_Administrator_Remote("PC1.office.lan", "WORKGROUP", "pw1", "admin", "True"));
        }
    }
}
