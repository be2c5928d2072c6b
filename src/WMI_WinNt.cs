using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;

// Registry
using Microsoft.Win32;
using Environment = System.Environment;
using MelneVia;


namespace MelneVia
{
    class WMI_WinNt
    {
        private WriteToDebug writeDebug = new WriteToDebug();
        /// <summary>
        /// The UserFlags bit that marks an account as disabled; users with this bit set are left
        /// out of both reports.
        /// </summary>
        private const int UF_ACCOUNTDISABLE = 0x0002;

        /// <summary>
        /// computerName is the machine to read and, for workgroup hosts, also the account's domain;
        /// domainUser is the domain used otherwise. Any error after the opening tag, such as a
        /// failed login or a null property, is logged and swallowed. The caller still gets the
        /// closing wrapper tag, containing only the users written before the error.
        /// </summary>
        public string WinNt_Password_Info_Remote(string computerName, string domainUser, string pass, string userName, string PartOfDomain)
        {
            writeDebug.writeToDebug("Entered into the WMI_WinNt sub routine (WinNt_Password_Info_Remote).");
            string returnXML = "";
            string thePathString = "";

            writeDebug.writeToDebug("(WinNt_Password_Info_Remote) - Attempting to execute 'Remote Admin Lookup'.");

            // EXECUTE Administrator Query
            string Administrators = WinNt_Is_Administrator_Remote(computerName, domainUser, pass, userName, PartOfDomain);

            returnXML = "\t<userAccountPasswordSettings>\r\n";
            try
            {
                // PartOfDomain is compared with the exact text "False"; any other value, including
                // "false", takes the domain branch. For example, computerName PC1 and user admin
                // give "PC1\admin".
                if (PartOfDomain == "False")
                {
                    // we just use the computerName as a domain
                    thePathString = computerName + "\\" + userName;
                }
                else
                {
                    thePathString = domainUser + "\\" + userName;
                }

                // DirectoryEntry binds lazily, so bad credentials or an unreachable host show up
                // when Children is first enumerated and land in the catch.
                DirectoryEntry computer = new DirectoryEntry(@"WinNT://" + computerName, thePathString, pass, AuthenticationTypes.Secure);
                foreach (DirectoryEntry child in computer.Children)
                {
                    // Only objects of schema class User with the disable bit clear pass. For
                    // example, UserFlags 0x0202 has 0x0002 set and is skipped, while 0x0200 is
                    // kept.
                    if (child.SchemaClassName == "User" && (((int)child.Properties["UserFlags"].Value & UF_ACCOUNTDISABLE) != UF_ACCOUNTDISABLE))
                    {
                        // A "$" anywhere in the name skips the account, not only a trailing one.
                        if (child.Properties["Name"].Value.ToString().IndexOf("$") < 0)
                        {
                            returnXML += "\t\t<l_userAccountPasswordSettings>\r\n";
                            returnXML = returnXML + "\t\t\t<userName><![CDATA[" + child.Properties["Name"].Value.ToString() + "]]></userName>\r\n";
                            // Each policy value is read from the user object and converted with
                            // ToString. A null property throws, which ends the whole listing
                            // through the catch.
                            returnXML = returnXML + "\t\t\t<MinPasswordLength><![CDATA[" + child.Properties["minPasswordLength"].Value.ToString() + "]]></MinPasswordLength>\r\n";
                            returnXML = returnXML + "\t\t\t<MaxPasswordAge><![CDATA[" + child.Properties["maxPasswordAge"].Value.ToString() + "]]></MaxPasswordAge>\r\n";
                            returnXML = returnXML + "\t\t\t<MinPasswordAge><![CDATA[" + child.Properties["minPasswordAge"].Value.ToString() + "]]></MinPasswordAge>\r\n";
                            returnXML = returnXML + "\t\t\t<PasswordHistoryLength><![CDATA[" + child.Properties["passwordHistoryLength"].Value.ToString() + "]]></PasswordHistoryLength>\r\n";
                            returnXML = returnXML + "\t\t\t<MaxBadPasswordsAllowed><![CDATA[" + child.Properties["MaxBadPasswordsAllowed"].Value.ToString() + "]]></MaxBadPasswordsAllowed>\r\n";
                            // Administrators is formatted as "| name;| name;", so a whole
                            // "| name;" entry means the user is a member.
                            if (Administrators.IndexOf("| " + child.Properties["Name"].Value.ToString() + ";") >= 0)
                            {
                                returnXML += "\t\t\t<UserIsAdministrator><![CDATA[Administrator]]></UserIsAdministrator>\r\n";
                            }
                            else
                            {
                                returnXML += "\t\t\t<UserIsAdministrator><![CDATA[Standard User]]></UserIsAdministrator>\r\n";
                            }

                            returnXML += "\t\t</l_userAccountPasswordSettings>\r\n";
                        }
                    }
                }
            }

            catch
            {
                writeDebug.writeToDebug("Could not execute - error (WinNt_Password_Info_Remote).");
            }
            returnXML += "\t</userAccountPasswordSettings>\r\n";
            writeDebug.writeToDebug("Completed into the WMI_WinNt sub routine (WinNt_Password_Info_Remote).");
            return returnXML;
        }
        /// <summary>
        /// Produces the same report as the remote variant, for the machine this process runs on,
        /// using the process's own credentials. It has no try, so any error, including one from the
        /// admin lookup, propagates to the caller.
        /// </summary>
        public string WinNt_Password_Info_Local()
        {
            writeDebug.writeToDebug("Entered into the WMI_WinNt sub routine (WinNt_Password_Info_Local).");
            string returnXML = "";
            // First we verify ISADMIN
            string Administrators = WinNt_Is_Administrator_Local();

            DirectoryEntry computer = new DirectoryEntry("WinNT://" + Environment.MachineName);
            returnXML = "\t<userAccountPasswordSettings>\r\n";
            foreach (DirectoryEntry child in computer.Children)
            {
                if (child.SchemaClassName == "User" && (((int)child.Properties["UserFlags"].Value & UF_ACCOUNTDISABLE) != UF_ACCOUNTDISABLE))
                {
                    if (child.Properties["Name"].Value.ToString().IndexOf("$") < 0)
                    {
                        returnXML += "\t\t<l_userAccountPasswordSettings>\r\n";
                        returnXML = returnXML + "\t\t\t<userName><![CDATA[" + child.Properties["Name"].Value.ToString() + "]]></userName>\r\n";
                        returnXML = returnXML + "\t\t\t<MinPasswordLength><![CDATA[" + child.Properties["minPasswordLength"].Value.ToString() + "]]></MinPasswordLength>\r\n";
                        returnXML = returnXML + "\t\t\t<MaxPasswordAge><![CDATA[" + child.Properties["maxPasswordAge"].Value.ToString() + "]]></MaxPasswordAge>\r\n";
                        returnXML = returnXML + "\t\t\t<MinPasswordAge><![CDATA[" + child.Properties["minPasswordAge"].Value.ToString() + "]]></MinPasswordAge>\r\n";
                        returnXML = returnXML + "\t\t\t<PasswordHistoryLength><![CDATA[" + child.Properties["passwordHistoryLength"].Value.ToString() + "]]></PasswordHistoryLength>\r\n";
                        returnXML = returnXML + "\t\t\t<MaxBadPasswordsAllowed><![CDATA[" + child.Properties["MaxBadPasswordsAllowed"].Value.ToString() + "]]></MaxBadPasswordsAllowed>\r\n";
                        // The leading "| " and trailing ";" stop a short name from matching inside
                        // a longer one; for example, "adm" does not match "| admin;".
                        if (Administrators.IndexOf("| " + child.Properties["Name"].Value.ToString() + ";") >= 0)
                        {
                            returnXML += "\t\t\t<UserIsAdministrator><![CDATA[Administrator]]></UserIsAdministrator>\r\n";
                        }
                        else
                        {
                            returnXML += "\t\t\t<UserIsAdministrator><![CDATA[Standard User]]></UserIsAdministrator>\r\n";
                        }

                        returnXML += "\t\t</l_userAccountPasswordSettings>\r\n";
                    }
                }
            }
            returnXML += "\t</userAccountPasswordSettings>\r\n";
            writeDebug.writeToDebug("Completed into the WMI_WinNt sub routine (WinNt_Password_Info_Local).");
            return returnXML;
        }
        /// <summary>
        /// Builds the "| name;" string from the members of the local Administrators group. Find
        /// throws if no group has that name, and nothing here catches the exception.
        /// </summary>
        public string WinNt_Is_Administrator_Local()
        {
            writeDebug.writeToDebug("Entered into the WMI_WinNt sub routine (WinNt_Is_Administrator_Local).");
            string Administrators = "";
            DirectoryEntry machine = new DirectoryEntry("WinNT://" + Environment.MachineName  );
            
            foreach (object member in (System.Collections.IEnumerable)machine.Children.Find("Administrators", "group").Invoke("Members", (object[])null))
            {
                // Each member is wrapped in a DirectoryEntry only to read its Name, so members are
                // later matched by name alone.
                DirectoryEntry User = new DirectoryEntry(member);
                Administrators = Administrators + "| " + User.Name + ";";
            }
            writeDebug.writeToDebug("Completed into the WMI_WinNt sub routine (WinNt_Is_Administrator_Local).");
            return Administrators;
        }
        /// <summary>
        /// Returns the "| name;" string for a remote machine, or an empty string when both attempts
        /// fail. Failures are only logged.
        /// </summary>
        public string WinNt_Is_Administrator_Remote(string computerName, string domainUser, string pass, string userName, string PartOfDomain)
        {
            writeDebug.writeToDebug("Entered into the WMI_WinNt sub routine (WinNt_Is_Administrator_Remote) (Part of Domain = " + PartOfDomain + ".");
            string Administrators = "";
            string thePathString = "";

            writeDebug.writeToDebug("(WinNt_Is_Administrator_Remote) - Attempting to execute 'Remote Admin Lookup' inside loop.");

            bool runSecond = true;

            // First Try like works for local hosts
            try
            {
                // A host name with a dot after its first character is cut to its first label, and
                // the shorter name is used for the login path and for both binds. For example,
                // "pc1.corp.local" becomes "pc1".
                if(computerName.IndexOf(".") > 0) {
                    computerName = computerName.Substring(0, computerName.IndexOf("."));
                }

                if (PartOfDomain == "False")
                {
                    // we just use the computerName as a domain
                    thePathString = computerName + "\\" + userName;
                }
                else
                {
                    thePathString = domainUser + "\\" + userName;
                }

                writeDebug.writeToDebug("(WinNt_Is_Administrator_Remote) - 1st Attempt, using: " + thePathString);
                using (DirectoryEntry machineEntry = new DirectoryEntry(@"WinNT://" + computerName, thePathString, pass))
                {
                    foreach (object member in (System.Collections.IEnumerable)machineEntry.Children.Find("Administrators", "group").Invoke("Members", (object[])null))
                    {
                        DirectoryEntry User = new DirectoryEntry(member);
                        Administrators = Administrators + "| " + User.Name + ";";
                    }
                }
                // runSecond is cleared only after the whole first attempt has finished, so a throw
                // anywhere above, even partway through the member list, starts the second attempt.
                runSecond = false;
            }
            catch
            {
                writeDebug.writeToDebug("(WinNt_Is_Administrator_Remote) - Failed on Remote Admin Lookup");
            }

            // Second try like works for remote hosts that are in a domain (setup for 3rd party)
            if (runSecond == true)
            {
                try
                {
                    // The second attempt chooses the path from domainUser instead of PartOfDomain:
                    // "WORKGROUP" in any letter case uses the computer name, and anything else
                    // uses the domain. For example, PartOfDomain "True" with domainUser
                    // "workgroup" first tried "workgroup\admin" and now tries "pc1\admin".
                    if (domainUser.ToUpper() == "WORKGROUP")
                    {
                        thePathString = computerName + "\\" + userName;
                    }
                    else
                    {
                        thePathString = domainUser + "\\" + userName;
                    }

                    writeDebug.writeToDebug("(WinNt_Is_Administrator_Remote) - Failed on 1st Attempt, using: " + thePathString);
                    using (DirectoryEntry machineEntry = new DirectoryEntry(@"WinNT://" + computerName, thePathString, pass))
                    {
                        foreach (object member in (System.Collections.IEnumerable)machineEntry.Children.Find("Administrators", "group").Invoke("Members", (object[])null))
                        {
                            DirectoryEntry User = new DirectoryEntry(member);
                            Administrators = Administrators + "| " + User.Name + ";";
                        }
                    }
                }
                catch
                {
                    writeDebug.writeToDebug("(WinNt_Is_Administrator_Remote) - Failed on Remote Admin Lookup - 2nd Try");
                }
            }
            writeDebug.writeToDebug("Completed into the WMI_WinNt sub routine (WinNt_Is_Administrator_Remote).");
            return Administrators;
        }

    }
}
