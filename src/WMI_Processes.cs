/*
 * Connects to a remote Windows host over WMI with administrator credentials and turns query
 * results into XML fragments. validateWMIConnection probes the host with up to four username and
 * authority layouts, calling validateWMIConnectionRetry once per layout until one connects. The
 * label it returns is meant to be passed back as loginType to returnWMI_InfoRemoteMethod, which
 * rebuilds the matching ConnectionOptions. returnWMI_InfoRemoteMethod then runs one SELECT against
 * root\cimv2 and writes one child element per returned object. For some classes it also adds
 * last-login, disk encryption or antivirus blocks. Progress and failures go to the debug log
 * through the shared WriteToDebug instance.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;
using MelneVia;
using Microsoft.Win32;
using Environment = System.Environment;

namespace MelneVia
{
    class WMI_Processes
    {
        /// <summary>
        /// Shared by every method of this class; each writeToDebug call appends one timestamped
        /// line to the debug log file, and a logging error never reaches the caller.
        /// </summary>
        private WriteToDebug writeDebug = new WriteToDebug();

        /// <summary>
        /// Tries four credential layouts in a fixed order and returns a label for the first that
        /// connects. returnWMI_InfoRemoteMethod builds the same layout from the label; "Default"
        /// gets the plain user with "ntlmdomain:" plus the domain.
        /// </summary>
        public string validateWMIConnection(string wmiHost, string wmiHostName, string adminUserName, string adminDomain, string adminPassword)
        {
            string returnStatus = "";
            // The first layout whose probe does not return exactly "Failed" wins, so a later
            // layout is tried only after every earlier one threw; for example, if "addCN"
            // connects, the three layouts after it are never attempted.
            if (validateWMIConnectionRetry(wmiHost, wmiHostName, "addCN", adminUserName, adminDomain, adminPassword) != "Failed")
            {
                returnStatus = "AddComputerName";
            }
            else if (validateWMIConnectionRetry(wmiHost, wmiHostName, "addDM", adminUserName, adminDomain, adminPassword) != "Failed")
            {
                returnStatus = "RemoveDomainName";
            }
            else if (validateWMIConnectionRetry(wmiHost, wmiHostName, "addComputerNameNoDomain", adminUserName, adminDomain, adminPassword) != "Failed")
            {
                returnStatus = "AddComputerNameRemoveDomain";
            }
            else if (validateWMIConnectionRetry(wmiHost, wmiHostName, "both", adminUserName, adminDomain, adminPassword) != "Failed")
            {
                returnStatus = "Default";
            }
            else
            {
                // Every probe threw, so the caller gets "Failed", the same sentinel
                // validateWMIConnectionRetry returns.
                returnStatus = "Failed";
            }
            return returnStatus;
        }
        /// <summary>
        /// Builds ConnectionOptions for the layout named by tryAttempt, connects to
        /// \\wmiHost\root\cimv2 and queries Win32_ComputerSystem to prove the login works. It
        /// returns "Failed" when any step throws; otherwise it returns the concatenated UserName
        /// text, which is empty when no objects come back. Callers only compare the result against
        /// "Failed". A tryAttempt outside the four names leaves Username and Authority at their
        /// ConnectionOptions defaults.
        /// </summary>
        public string validateWMIConnectionRetry(string wmiHost, string wmiHostName, string tryAttempt, string adminUserName, string adminDomain, string adminPassword)
        {
            string returnStatus = "";
            ConnectionOptions wmiConnection = new ConnectionOptions();
            // The layouts combine a user with or without a "host\" prefix and an authority with or
            // without the domain. For example, host PC1, user admin and domain CORP under "addCN"
            // give Username "PC1\admin" and Authority "ntlmdomain:CORP"; under "addDM" they give
            // "admin" and "ntlmdomain:".
            if (tryAttempt == "both")
            {
                wmiConnection.Username = adminUserName;
                wmiConnection.Authority = "ntlmdomain:" + adminDomain;
            }
            else if (tryAttempt == "addDM")
            {
                wmiConnection.Username = adminUserName;
                wmiConnection.Authority = "ntlmdomain:";
            }
            else if (tryAttempt == "addCN")
            {
                wmiConnection.Username = wmiHostName + "\\" + adminUserName;
                wmiConnection.Authority = "ntlmdomain:" + adminDomain;
            }
            else if (tryAttempt == "addComputerNameNoDomain")
            {
                wmiConnection.Username = wmiHostName + "\\" + adminUserName;
                wmiConnection.Authority = "ntlmdomain:";
            }
            wmiConnection.Password = adminPassword;
            // Impersonate, PacketPrivacy and enabled privileges match the settings
            // returnWMI_InfoRemoteMethod uses, so a layout that passes here was tested under the
            // same conditions as the later queries.
            wmiConnection.Impersonation = ImpersonationLevel.Impersonate;
            wmiConnection.Authentication = AuthenticationLevel.PacketPrivacy;
            wmiConnection.EnablePrivileges = true;
            try
            {
                ManagementScope setScope = new ManagementScope(@"\\" + wmiHost + @"\root\cimv2", wmiConnection);
                // Connect throws on rejected credentials or an unreachable host, and the catch
                // turns that into "Failed".
                setScope.Connect();
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
                ManagementObjectSearcher q = new ManagementObjectSearcher(setScope, query);
                // Because the query is run and its results are walked inside the try, a login that
                // connects but cannot read the class also ends in the catch.
                foreach (ManagementObject mo in q.Get())
                {
                    returnStatus = returnStatus + "UserName : {0}" + mo["UserName"] + "\r\n";
                }
            }
            catch (Exception e)
            {
                returnStatus = "Failed";
                // The reason goes to the console only, not to the debug log, and the exception is
                // not rethrown.
                Console.WriteLine("Failed: " + tryAttempt + "\r\n\r\nError: " + e.Message);
            }
            return returnStatus;
        }

        /// <summary>
        /// Returns an XML fragment for one WMI class: an element named xmlHandlerName that holds
        /// one l_&lt;xmlHandlerName&gt; child per object, with one sub-element per property in
        /// wmiArgs. loginType should be one of validateWMIConnection's labels. Any other value,
        /// including "Failed", keeps the plain user with "ntlmdomain:" plus the domain, which is
        /// the same layout as "Default".
        /// </summary>
        public string returnWMI_InfoRemoteMethod(string wmiSelectFrom, string xmlHandlerName, string[] wmiArgs, string wmiHost, string wmiHostName, string loginType, string textLabel, string adminUserName, string adminDomain, string adminPassword)
        {
            Global_Class gbl = new Global_Class();
            string returnXML = "";
            string selectUserName = adminUserName;
            string selectDomainName = "ntlmdomain:" + adminDomain;
            string applicationHotfix = ":";
            int applicationCounter = 0;

            // Two independent checks rebuild the probe's layout. For example,
            // "AddComputerNameRemoveDomain" with host PC1 and user admin matches both checks and
            // gives Username "PC1\admin" and Authority "ntlmdomain:".
            if (loginType == "AddComputerName" || loginType == "AddComputerNameRemoveDomain")
                selectUserName = wmiHostName + "\\" + adminUserName;
            if (loginType == "RemoveDomainName" || loginType == "AddComputerNameRemoveDomain")
            {
                selectDomainName = "ntlmdomain:";
            }
            ConnectionOptions wmiConnection = new ConnectionOptions();
            wmiConnection.Username = selectUserName;
            wmiConnection.Authority = selectDomainName;

            wmiConnection.Password = adminPassword;
            wmiConnection.Impersonation = ImpersonationLevel.Impersonate;
            wmiConnection.Authentication = AuthenticationLevel.PacketPrivacy;
            wmiConnection.EnablePrivileges = true;
            try
            {
                ManagementScope setScope = new ManagementScope(@"\\" + wmiHost + @"\root\cimv2", wmiConnection);
                setScope.Connect();
                // A forward-only, immediately returning enumeration streams results. Because the
                // collection is not rewindable, moc can be walked only once, and each branch below
                // walks it exactly once.
                EnumerationOptions enumerationOpts = new EnumerationOptions();
                enumerationOpts.Rewindable = false;
                enumerationOpts.ReturnImmediately = true;

                // wmiSelectFrom goes into the query unchanged, so it must be a single class name.
                // The comparisons below choose the extra processing by exact, case-sensitive
                // spelling; for example, "Win32_LogicalDisk" matches but "win32_logicaldisk" does
                // not.
                ObjectQuery query = new ObjectQuery("SELECT * FROM " + wmiSelectFrom);
                ManagementObjectSearcher q = new ManagementObjectSearcher(setScope, query, enumerationOpts);
                returnXML = returnXML + "\t<" + xmlHandlerName + ">\r\n";
                ManagementObjectCollection moc = q.Get();

                if (wmiSelectFrom == "Win32_QuickFixEngineering")
                {
                    ManagementScope setScopeOS = new ManagementScope(@"\\" + wmiHost + @"\root\cimv2", wmiConnection);
                    setScopeOS.Connect();
                    EnumerationOptions enumerationOptsOS = new EnumerationOptions();
                    enumerationOptsOS.Rewindable = false;
                    enumerationOptsOS.ReturnImmediately = true;
                    ObjectQuery queryOS = new ObjectQuery("SELECT Caption FROM Win32_OperatingSystem");
                    ManagementObjectSearcher qOS = new ManagementObjectSearcher(setScopeOS, queryOS, enumerationOptsOS);
                    foreach (ManagementObject moOS in qOS.Get())
                    {
                        moOS["Caption"].ToString();
                    }

                    ManagementScope setScopeOS_Type = new ManagementScope(@"\\" + wmiHost + @"\root\cimv2", wmiConnection);
                    setScopeOS_Type.Connect();
                    EnumerationOptions enumerationOptsOS_Type = new EnumerationOptions();
                    enumerationOptsOS_Type.Rewindable = false;
                    enumerationOptsOS_Type.ReturnImmediately = true;
                    ObjectQuery queryOS_Type = new ObjectQuery("SELECT SystemType FROM Win32_ComputerSystem");
                    ManagementObjectSearcher qOS_Type = new ManagementObjectSearcher(setScopeOS_Type, queryOS_Type, enumerationOptsOS_Type);
                    foreach (ManagementObject moOS_Type in qOS_Type.Get())
                    {
                        moOS_Type["SystemType"].ToString();
                    }
                    foreach (ManagementObject mo in moc)
                    {
                        foreach (string wmiArg in wmiArgs)
                        {
                            // Each value has any "KB" removed and is appended, followed by a
                            // colon, to a string that starts as ":". For example, KB123 then KB456
                            // give ":123:456:". A null property throws here, and the outer catch
                            // then returns the failure fragment.
                            applicationHotfix = applicationHotfix + mo[wmiArg].ToString().Replace("KB", "") + ":";
                            applicationCounter = applicationCounter + 1;
                        }
                    }
                }
                else
                {
                    // Every class other than hotfixes gets one l_ element per object. A null
                    // property is written as NA; any other value is wrapped in CDATA so its text
                    // is not parsed as markup.
                    foreach(ManagementObject mo in moc)
                    {
                        returnXML = returnXML + "\t\t<l_" + xmlHandlerName + ">\r\n";
                        foreach (string wmiArg in wmiArgs)
                        {
                            // Null Check
                            if (mo[wmiArg] != null)
                            {
                                returnXML = returnXML + "\t\t\t<" + wmiArg + "><![CDATA[" + mo[wmiArg] + "]]></" + wmiArg + ">\r\n";
                            }
                            else
                            {
                                returnXML = returnXML + "\t\t\t<" + wmiArg + ">NA</" + wmiArg + ">\r\n";
                            }
                            // This success line is logged once per property, not once per object.
                            writeDebug.writeToDebug("Remote WMI Connection successful for " + wmiHost + " for namespace " + wmiSelectFrom + "(" + wmiArg + ")");
                        }
                        // Process Last Login
                        if (wmiSelectFrom == "Win32_UserAccount")
                        {
                            // The user name is cut out of the object's path text, which ends with
                            // Name="value". The start skips the six characters of Name=" and the
                            // length drops the closing quote; for example, in X.Name="bob" (length
                            // 12, Name= at 2) the start is 8 and the length is 12-9=3, giving
                            // "bob". This assumes Name is the last key in the path.
                            int lenName = mo.ToString().Length;
                            int nameStart = mo.ToString().IndexOf("Name=");
                            string theUserName = mo.ToString().Substring(mo.ToString().IndexOf("Name=") + 6, (lenName - (nameStart + 7)));
                            ManagementScope lastLoginScope = new ManagementScope(@"\\localhost\root\cimv2");
                            lastLoginScope.Connect();
                            // Backslashes and single quotes in the name are escaped for the WQL
                            // string literal. The % wildcards match any profile whose Name
                            // contains the user name, so "bob" also matches a profile for "bobby".
                            ObjectQuery lastLoginQuery = new ObjectQuery("SELECT LastLogon FROM Win32_NetworkLoginProfile where Name like '%" + theUserName.Replace("\\", "\\\\").Replace("'", "\\'") + "%'");
                            ManagementObjectSearcher lastLoginQueryG = new ManagementObjectSearcher(setScope, lastLoginQuery);
                            ManagementObjectCollection moLastLogin = lastLoginQueryG.Get();
                            bool lastLoginNullCheck = true;
                            foreach (ManagementObject moLast in moLastLogin)
                            {
                                // Every matching profile adds its own LastLogin element, so a name
                                // that matches several profiles produces several elements.
                                string LastLogin = gbl.formatLastLoginDate(Convert.ToString(moLast["LastLogon"]));
                                returnXML = returnXML + "\t\t\t<LastLogin>" + LastLogin + "</LastLogin>\r\n";
                                lastLoginNullCheck = false;
                            }
                            // With no matching profile, an empty LastLogin element keeps each user
                            // record the same shape.
                            if (lastLoginNullCheck)
                            {
                                returnXML = returnXML + "\t\t\t<LastLogin></LastLogin>\r\n";
                            }
                        }
                        // If this is win32_logicaldisk we also check encryption status
                        if (wmiSelectFrom == "Win32_LogicalDisk")
                        {
                            string statusOut = "";
                            try
                            {
                                // This namespace is read on wmiHost with the same login. Drive
                                // letters are matched by the Caption value, e.g. "C:".
                                ManagementScope scopeEncrypt = new ManagementScope(@"\\" + wmiHost + @"\ROOT\CIMV2\Security\MicrosoftVolumeEncryption", wmiConnection);
                                ObjectQuery queryEncrypt = new ObjectQuery(@"SELECT * FROM Win32_EncryptableVolume where DriveLetter = '" + mo["Caption"] + @"'");
                                ManagementObjectSearcher qEncrypt = new ManagementObjectSearcher(scopeEncrypt, queryEncrypt);
                                foreach (ManagementObject moE in qEncrypt.Get())
                                {
                                    // ConversionStatus codes 0 to 5 map to fixed texts, and any
                                    // other code becomes "Unknown Status". If several volumes
                                    // match, the status of the last one is kept.
                                    if (moE["ConversionStatus"].ToString() == "0")
                                    {
                                        statusOut = "Not Encrypted";
                                    }
                                    else if (moE["ConversionStatus"].ToString() == "1")
                                    {
                                        statusOut = "Fully Encrypted";
                                    }
                                    else if (moE["ConversionStatus"].ToString() == "2")
                                    {
                                        statusOut = "Encryption In Progress";
                                    }
                                    else if (moE["ConversionStatus"].ToString() == "3")
                                    {
                                        statusOut = "Decryption In Progress";
                                    }
                                    else if (moE["ConversionStatus"].ToString() == "4")
                                    {
                                        statusOut = "Encryption Paused";
                                    }
                                    else if (moE["ConversionStatus"].ToString() == "5")
                                    {
                                        statusOut = "Decryption Paused";
                                    }
                                    else
                                    {
                                        statusOut = "Unknown Status";
                                    }
                                }

                            }
                            catch
                            {
                                // Any error while reaching or querying the encryption namespace is
                                // written as "Not Encrypted", the same text as status 0.
                                statusOut = "Not Encrypted";
                            }

                            // When no volume matches the drive letter, statusOut is still empty
                            // and the element is written with no text.
                            returnXML = returnXML + "\t\t\t<EncyptStatus>" + statusOut + "</EncyptStatus>\r\n";
                        }
                        // The antivirus block is added after the l_ element closes, so it sits
                        // beside the per-object elements inside the xmlHandlerName wrapper, once
                        // per Win32_ComputerSystem object.
                        returnXML = returnXML + "\t\t</l_" + xmlHandlerName + ">\r\n";
                        // Anti Virus
                        if (wmiSelectFrom == "Win32_ComputerSystem")
                        {
                            try
                            {

                                // Security Center data is read from the same host with the same
                                // connection options as the main query.
                                ManagementScope setScopeSVC = new ManagementScope(@"\\" + wmiHost + @"\root\SecurityCenter2", wmiConnection);
                                setScopeSVC.Connect();

                                ObjectQuery querySVC = new ObjectQuery("SELECT * FROM AntiVirusProduct");
                                ManagementObjectSearcher q1 = new ManagementObjectSearcher(setScopeSVC, querySVC);
                                returnXML = returnXML + "\t<AntiVirus>\r\n";
                                ManagementObjectCollection moc1 = q1.Get();
                                string[] antiVirusArgs = { "displayName", "instanceGuid", "pathToSignedProductExe", "productState" };

                                foreach (ManagementObject mo1 in moc1)
                                {
                                    returnXML = returnXML + "\t\t<l_AntiVirus>\r\n";
                                    foreach (string antiVirusArg in antiVirusArgs)
                                    {
                                        // Null Check
                                        if (mo1[antiVirusArg] != null)
                                        {
                                            // A productState of six or more characters is parsed
                                            // as a decimal unsigned number and written as
                                            // lowercase hex with at least two digits; for example,
                                            // "397568" becomes "61100". Shorter values are written
                                            // unchanged inside CDATA.
                                            if ((antiVirusArg == "productState") && (mo1[antiVirusArg].ToString().Length >= 6))
                                            {
                                                returnXML = returnXML + "\t\t\t<" + antiVirusArg + ">" + String.Format("{0:x2}", Convert.ToUInt32(mo1[antiVirusArg].ToString())) + "</" + antiVirusArg + ">\r\n";
                                            }
                                            else
                                            {
                                                returnXML = returnXML + "\t\t\t<" + antiVirusArg + "><![CDATA[" + mo1[antiVirusArg] + "]]></" + antiVirusArg + ">\r\n";
                                            }
                                        }
                                        else
                                        {
                                            returnXML = returnXML + "\t\t\t<" + antiVirusArg + ">NA</" + antiVirusArg + ">\r\n";
                                        }
                                    }
                                    returnXML = returnXML + "\t\t</l_AntiVirus>\r\n";
                                }
                                returnXML = returnXML + "\t</AntiVirus>\r\n";
                            }
                            catch
                            {
                                // Server OS don't do that
                                writeDebug.writeToDebug("Cannot connect to Anti Virus, is this local host a server?");
                                // Any failure in the Security Center lookup writes one fixed
                                // placeholder entry in place of the queried list, so this class
                                // always gets an AntiVirus element.
                                returnXML = returnXML + "\t<AntiVirus>\r\n";
                                returnXML = returnXML + "\t\t<l_AntiVirus>\r\n";
                                returnXML = returnXML + "\t\t<displayName><![CDATA[Microsoft Windows Server]]></displayName><instanceGuid><![CDATA[]]></instanceGuid><pathToSignedProductExe><![CDATA[]]></pathToSignedProductExe><productState>41000</productState>";
                                returnXML = returnXML + "\t\t</l_AntiVirus>\r\n";
                                returnXML = returnXML + "\t</AntiVirus>\r\n";
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any uncaught error replaces everything built so far with the failure text. The
                // closing tag below is still appended, so a failed host yields "\t<name>Failure To
                // Connect\t</name>\r\n".
                returnXML = "\t<" + xmlHandlerName + ">Failure To Connect";
                writeDebug.writeToDebug("Remote WMI Connection !!!FAILURE!!! for " + wmiHost + " for namespace " + wmiSelectFrom);
            }
            // The closing tag is added on both the success path and the failure path.
            returnXML = returnXML + "\t</" + xmlHandlerName + ">\r\n";
            return returnXML;
        }
    }
}
