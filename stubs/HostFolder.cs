// Stand-in support, shared by the System.Management and System.DirectoryServices stand-ins: the
// folder that the environment variable WINDOWS_HOSTS names describes the Windows computers they
// pretend to reach, one folder a computer (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WindowsHosts
{
    internal static class HostFolder
    {
        /// <summary>
        /// The entry of folder whose name matches name, ignoring case; null when there is none.
        /// </summary>
        public static string Child(string folder, string name)
        {
            if (folder == null || !Directory.Exists(folder))
            {
                return null;
            }
            return Directory.EnumerateFileSystemEntries(folder)
                .FirstOrDefault(entry => string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The folder of a computer; ".", "localhost" and this machine's own name mean the folder
        /// "localhost". Null when the computer is not described.
        /// </summary>
        public static string Host(string host)
        {
            if (host == "." || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                host = "localhost";
            }
            return Child(Environment.GetEnvironmentVariable("WINDOWS_HOSTS"), host);
        }

        /// <summary>
        /// Whether the login (user or DOMAIN\user) and password are a line "login:password" of
        /// the computer's logins.txt. Logins compare without case, passwords exactly.
        /// </summary>
        public static bool Accepts(string hostFolder, string login, string password)
        {
            string logins = Child(hostFolder, "logins.txt");
            return logins != null && File.ReadAllLines(logins).Any(line =>
                line.IndexOf(':') > 0
                && string.Equals(line.Substring(0, line.IndexOf(':')), login, StringComparison.OrdinalIgnoreCase)
                && line.Substring(line.IndexOf(':') + 1) == password);
        }

        /// <summary>
        /// Reads a file of objects: "Property=Value" lines, a blank line between two objects,
        /// "#" starting a comment line. Property names compare without case.
        /// </summary>
        public static List<Dictionary<string, string>> Objects(string file)
        {
            List<Dictionary<string, string>> objects = new List<Dictionary<string, string>>();
            Dictionary<string, string> current = null;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0)
                {
                    current = null;
                }
                else if (!line.StartsWith("#") && line.IndexOf('=') > 0)
                {
                    if (current == null)
                    {
                        current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        objects.Add(current);
                    }
                    current[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return objects;
        }
    }
}
