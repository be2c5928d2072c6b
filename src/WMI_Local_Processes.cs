/*
 * Queries WMI's root\cimv2 namespace, either locally or on a remote host with supplied
 * credentials, and flattens the results into strings where "|" separates fields and a tab
 * separates entries. The process queries keep only processes whose CommandLine is non-null and
 * emit "ProcessId|CommandLine" for each one. The computer-system query emits five fields. Each
 * method builds and connects its own scope, so the methods share no state and can be called in any
 * order. An exception replaces the whole result with a fixed failure entry of the same shape.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace MelneVia
{
    public class WMI_Local_Processes : Form
    {
        public string returnLocalProcesses()
        {
            string allEntries = "";
            string processID = "";
            string commandLine = "";

            try
            {
                ManagementScope scope = new ManagementScope(@"\\localhost\root\cimv2");
                scope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Process");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                // Entries are appended in the order WMI returns them. For example, PID 4 running
                // "a.exe" and PID 8 running "b.exe -x" build "4|a.exe\t8|b.exe -x\t" before the
                // trailing tab is trimmed.
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj["CommandLine"] != null)
                    {
                        processID = queryObj["ProcessId"].ToString();
                        commandLine = queryObj["CommandLine"].ToString();
                        allEntries = allEntries + processID + "|" + commandLine + "\t";
                    }
                }
            }
            catch
            {
                // This assignment overwrites anything gathered before the exception, so callers
                // get either the full list or only the failure entry.
                allEntries = "Failed To Connect|Failed To Connect\t";
            }

            // Every entry ends with a tab, so dropping the last character leaves tabs only between
            // entries. No process with a command line leaves the list empty.
            if (allEntries.Length > 0)
                allEntries = allEntries.Remove(allEntries.Length - 1);
            return allEntries;
        }

        public string returnComputerSystem()
        {
            string allEntries = "";
            String domain = "";
            String dnsHostname = "";
            String partOfDomain = "";
            String userName = "";
            String powerOnPasswordStatus = "";

            try
            {
                ManagementScope scope = new ManagementScope(@"\\localhost\root\cimv2");
                scope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                // Each pass assigns allEntries rather than appending to it, so only the last
                // Win32_ComputerSystem instance returned ends up in the result.
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // Any null property becomes "N/A", so every entry always has exactly five
                    // fields in the same order.
                    if (queryObj["Domain"] != null)
                    {
                        domain = queryObj["Domain"].ToString();
                    }
                    else
                    {
                        domain = "N/A";
                    }
                    if (queryObj["DNSHostName"] != null)
                    {
                        dnsHostname = queryObj["DNSHostName"].ToString();
                    }
                    else
                    {
                        dnsHostname = "N/A";
                    }
                    if (queryObj["PartOfDomain"] != null)
                    {
                        partOfDomain = queryObj["PartOfDomain"].ToString();
                    }
                    else
                    {
                        partOfDomain = "N/A";
                    }
                    if (queryObj["UserName"] != null)
                    {
                        userName = queryObj["UserName"].ToString();
                    }
                    else
                    {
                        userName = "N/A";
                    }
                    if (queryObj["PowerOnPasswordStatus"] != null)
                    {
                        powerOnPasswordStatus = queryObj["PowerOnPasswordStatus"].ToString();
                    }
                    else
                    {
                        powerOnPasswordStatus = "N/A";
                    }
                    // Field order is Domain, DNSHostName, PartOfDomain, UserName,
                    // PowerOnPasswordStatus, and callers splitting on "|" depend on that order.
                    allEntries = domain + "|" + dnsHostname + "|" + partOfDomain
                                     + "|" + userName + "|" + powerOnPasswordStatus + "\t";
                }
            }
            catch
            {
                // The failure entry keeps the five-field shape, so a caller can split it the same
                // way as a real result.
                allEntries = "Failed|Failed|Failed|Failed|Failed\t";
            }

            // This drops the trailing tab that either the loop or the catch path appended.
            allEntries = allEntries.Remove(allEntries.Length - 1);
            return allEntries;
        }

        public string returnRemoteProcesses(String remoteUserName, String remotePassword, String remoteDomainName,
                                            String remoteHost)
        {
            string allEntries = "";
            string processID = "";
            string commandLine = "";

            // The connection options are built outside the try, so only the connect and the query
            // are covered by the catch below.
            ConnectionOptions connection = new ConnectionOptions();
            connection.Username = remoteUserName;
            connection.Password = remotePassword;
            // The "ntlmdomain:" prefix tells WMI to authenticate with NTLM against the given
            // domain, using the supplied user name and password.
            connection.Authority = "ntlmdomain:" + remoteDomainName;
            connection.Impersonation = ImpersonationLevel.Impersonate;
            // PacketPrivacy encrypts the WMI traffic, which covers the password exchange and the
            // returned command lines.
            connection.Authentication = AuthenticationLevel.PacketPrivacy;
            connection.EnablePrivileges = true;

            try
            {
                // The namespace path becomes "\\host\root\cimv2", the same namespace the local
                // methods use but on the remote machine.
                ManagementScope scope = new ManagementScope(@"\\" + remoteHost + "\\root\\cimv2", connection);
                scope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Process");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj["CommandLine"] != null)
                    {
                        processID = queryObj["ProcessId"].ToString();
                        commandLine = queryObj["CommandLine"].ToString();
                        allEntries = allEntries + processID + "|" + commandLine + "\t";
                    }
                }
            }
            catch
            {
                // A connection or query failure on the remote side gives the same two-field
                // failure entry as the local process query.
                allEntries = "Failed To Connect|Failed To Connect\t";
            }

            // This guard keeps Remove from getting a negative index when no remote process had a
            // command line.
            if (allEntries.Length > 0)
                allEntries = allEntries.Remove(allEntries.Length - 1);
            return allEntries;
        }
    }
}
