// Stand-in for the framework's System.Management (WMI), which does not work under Mono. It
// answers from the folder WINDOWS_HOSTS: a scope \\<host>\<namespace> is the folder
// WINDOWS_HOSTS/<host>/<namespace>, and the instances of a class are the objects of the file
// <Class>.txt in it. Only the members that the program calls are here.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using WindowsHosts;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }

    public enum AuthenticationLevel
    {
        PacketPrivacy = 6
    }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>"ntlmdomain:DOMAIN"; the domain of a user name that names none.</summary>
        public string Authority { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class EnumerationOptions
    {
        public bool Rewindable { get; set; }
        public bool ReturnImmediately { get; set; }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; set; }
    }

    public class ManagementScope
    {
        private readonly ConnectionOptions options;
        internal readonly string Host;
        internal readonly string NamespacePath;
        internal string Folder;

        public ManagementScope(string path) : this(path, null)
        {
        }

        /// <summary>
        /// A path with no leading host, such as root\cimv2, takes its first part as the host here,
        /// whereas System.Management reads it as a namespace on the local computer.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options)
        {
            this.options = options;
            string hostAndNamespace = path.TrimStart('\\');
            Host = hostAndNamespace.Substring(0, hostAndNamespace.IndexOf('\\'));
            NamespacePath = hostAndNamespace.Substring(hostAndNamespace.IndexOf('\\') + 1);
        }

        /// <summary>
        /// Fails as Windows does when the computer or the namespace is missing, or when the
        /// options carry a user name whose login is not accepted. No user name is the local caller.
        /// </summary>
        public void Connect()
        {
            string hostFolder = HostFolder.Host(Host);
            if (hostFolder == null)
            {
                throw new COMException("The RPC server is unavailable. (" + Host + ")");
            }
            // Impersonation, Authentication and EnablePrivileges are ignored, and a user name is
            // checked even for the local computer, where System.Management throws a
            // ManagementException for credentials on a local connection.
            if (options != null && !string.IsNullOrEmpty(options.Username))
            {
                string domain = (options.Authority ?? "").Replace("ntlmdomain:", "");
                string login = options.Username.Contains("\\") || domain == "" ? options.Username : domain + "\\" + options.Username;
                if (!HostFolder.Accepts(hostFolder, login, options.Password))
                {
                    throw new UnauthorizedAccessException("Access is denied. (" + login + ")");
                }
            }
            string folder = hostFolder;
            foreach (string part in NamespacePath.Split('\\'))
            {
                folder = HostFolder.Child(folder, part);
            }
            if (folder == null || !Directory.Exists(folder))
            {
                throw new InvalidOperationException("Invalid namespace " + NamespacePath);
            }
            Folder = folder;
        }
    }

    public class ManagementObjectSearcher
    {
        private static readonly Regex wql = new Regex(
            @"^\s*SELECT\s+(?<properties>.+?)\s+FROM\s+(?<class>\w+)(\s+WHERE\s+(?<property>\w+)\s*(?<op>=|LIKE)\s*'(?<value>(\\.|[^'\\])*)')?\s*$",
            RegexOptions.IgnoreCase);
        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(scope, query, null)
        {
        }

        /// <summary>
        /// The enumeration options are ignored.
        /// </summary>
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
        {
            this.scope = scope;
            this.query = query;
        }

        /// <summary>
        /// Runs SELECT &lt;properties or *&gt; FROM &lt;Class&gt; [WHERE &lt;Property&gt; = '&lt;v&gt;' |
        /// &lt;Property&gt; LIKE '%&lt;v&gt;%'], connecting first when the scope is not connected.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            if (scope.Folder == null)
            {
                scope.Connect();
            }
            Match parts = wql.Match(query.QueryString);
            // Queries outside this one pattern, and unknown classes, throw ArgumentException here,
            // whereas System.Management throws ManagementException.
            if (!parts.Success)
            {
                throw new ArgumentException("Invalid query " + query.QueryString);
            }
            string className = parts.Groups["class"].Value;
            string file = HostFolder.Child(scope.Folder, className + ".txt");
            if (file == null)
            {
                throw new ArgumentException("Invalid class " + className);
            }
            string[] selected = parts.Groups["properties"].Value.Split(',').Select(p => p.Trim()).Concat(new[] { "Domain", "Name" }).ToArray();
            string property = parts.Groups["property"].Value;
            string value = Regex.Replace(parts.Groups["value"].Value, @"\\(.)", "$1");
            // LIKE is only a substring test after trimming % from the ends; _ and [] count as
            // literal text here.
            bool like = parts.Groups["op"].Value.Equals("like", StringComparison.OrdinalIgnoreCase);
            List<ManagementObject> found = new List<ManagementObject>();
            foreach (Dictionary<string, string> instance in HostFolder.Objects(file))
            {
                string actual;
                if (property != "" && !(instance.TryGetValue(property, out actual) && (like
                    ? actual.IndexOf(value.Trim('%'), StringComparison.OrdinalIgnoreCase) >= 0
                    : string.Equals(actual, value, StringComparison.OrdinalIgnoreCase))))
                {
                    continue;
                }
                Dictionary<string, string> properties = selected.Contains("*")
                    ? instance
                    : instance.Where(p => selected.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                        .ToDictionary(p => p.Key, p => p.Value, StringComparer.OrdinalIgnoreCase);
                found.Add(new ManagementObject(@"\\" + scope.Host + @"\" + scope.NamespacePath + ":" + className, properties));
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly string classPath;
        private readonly Dictionary<string, string> properties;

        internal ManagementObject(string classPath, Dictionary<string, string> properties)
        {
            this.classPath = classPath;
            this.properties = properties;
        }

        /// <summary>The property's value, or null when the instance lacks it.</summary>
        public object this[string propertyName]
        {
            // Values are always strings here, whereas System.Management gives typed values such as
            // bool or UInt32 and throws ManagementException for a property the class lacks.
            get
            {
                string value;
                return properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }

        /// <summary>
        /// The instance's path, \\host\namespace:Class, with its keys Domain and Name where it has
        /// them, Name last: \\PC1\root\cimv2:Win32_UserAccount.Domain="PC1",Name="bob".
        /// </summary>
        public override string ToString()
        {
            string[] keys = new[] { "Domain", "Name" }.Where(properties.ContainsKey)
                .Select(key => key + "=\"" + properties[key].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"").ToArray();
            return classPath + (keys.Length > 0 ? "." + string.Join(",", keys) : "");
        }
    }
}
