// Stand-in for the framework's System.DirectoryServices, whose WinNT provider does not work under
// Mono. WinNT://<computer> answers from WINDOWS_HOSTS/<computer>/winnt.txt: its users
// (Class=User) and groups (Class=Group, Members=name,name), one object each, numbers read as int.
// Only the members that the program calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WindowsHosts;

namespace System.DirectoryServices
{
    public enum AuthenticationTypes
    {
        Secure = 1
    }

    public class DirectoryEntry : IDisposable
    {
        private readonly string computer;
        private readonly string username;
        private readonly string password;
        private readonly Dictionary<string, string> entry;
        private List<DirectoryEntry> children;

        public DirectoryEntry(string path) : this(path, (string)null, (string)null)
        {
        }

        public DirectoryEntry(string path, string username, string password) : this(path, username, password, AuthenticationTypes.Secure)
        {
        }

        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
        {
            computer = path.Substring("WinNT://".Length).Trim('/');
            this.username = username;
            this.password = password;
            entry = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Class", "Computer" }, { "Name", computer } };
        }

        /// <summary>A member of a group, as Invoke("Members") hands it on.</summary>
        public DirectoryEntry(object adsObject)
        {
            // Only a DirectoryEntry from this stub's Invoke is accepted, and any other object
            // throws InvalidCastException, whereas the real constructor wraps a native ADSI
            // object.
            DirectoryEntry member = (DirectoryEntry)adsObject;
            computer = member.computer;
            entry = member.entry;
            children = member.children;
        }

        private DirectoryEntry(string computer, Dictionary<string, string> entry, List<DirectoryEntry> children)
        {
            this.computer = computer;
            this.entry = entry;
            this.children = children;
        }

        /// <summary>An entry read from the hosts folder holds no connection, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        public string Name
        {
            get { return entry["Name"]; }
        }

        public string SchemaClassName
        {
            get { return entry["Class"]; }
        }

        public PropertyCollection Properties
        {
            get { return new PropertyCollection(entry); }
        }

        /// <summary>
        /// The computer's users and groups. The first use fails when the computer is not described,
        /// or when a user name was given whose login and password are not accepted.
        /// </summary>
        public DirectoryEntries Children
        {
            get
            {
                if (children == null)
                {
                    string hostFolder = HostFolder.Host(computer);
                    string file = HostFolder.Child(hostFolder, "winnt.txt");
                    if (file == null)
                    {
                        throw new COMException("The network path was not found. (" + computer + ")");
                    }
                    if (username != null && !HostFolder.Accepts(hostFolder, username, password))
                    {
                        throw new UnauthorizedAccessException("Access is denied. (" + username + ")");
                    }
                    children = new List<DirectoryEntry>();
                    foreach (Dictionary<string, string> child in HostFolder.Objects(file))
                    {
                        children.Add(new DirectoryEntry(computer, child, children));
                    }
                }
                return new DirectoryEntries(children);
            }
        }

        /// <summary>Invoke("Members", null) on a group gives its members.</summary>
        public object Invoke(string methodName, params object[] args)
        {
            // Every other method throws NotSupportedException here, whereas the real Invoke
            // forwards any ADSI method; Members gives a list of DirectoryEntry rather than a COM
            // collection, and a name not among the computer's entries still gives a bare User
            // entry.
            if (methodName != "Members" || SchemaClassName != "Group")
            {
                throw new NotSupportedException(methodName);
            }
            string members;
            entry.TryGetValue("Members", out members);
            return (members ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(member =>
                children.FirstOrDefault(user => string.Equals(user.Name, member.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? new DirectoryEntry(computer, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Class", "User" }, { "Name", member.Trim() } }, children))
                .ToList();
        }
    }

    public class DirectoryEntries : IEnumerable
    {
        private readonly List<DirectoryEntry> entries;

        internal DirectoryEntries(List<DirectoryEntry> entries)
        {
            this.entries = entries;
        }

        public DirectoryEntry Find(string name, string schemaClassName)
        {
            DirectoryEntry found = entries.FirstOrDefault(entry => string.Equals(entry.Name, name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(entry.SchemaClassName, schemaClassName, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new COMException("The group name could not be found. (" + name + ")");
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return entries.GetEnumerator();
        }
    }

    public class PropertyCollection
    {
        private readonly Dictionary<string, string> entry;

        internal PropertyCollection(Dictionary<string, string> entry)
        {
            this.entry = entry;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                string value;
                int number;
                entry.TryGetValue(propertyName, out value);
                return new PropertyValueCollection(value != null && int.TryParse(value, out number) ? (object)number : value);
            }
        }
    }

    public class PropertyValueCollection
    {
        internal PropertyValueCollection(object value)
        {
            Value = value;
        }

        /// <summary>The property's value, or null when the entry lacks it.</summary>
        public object Value { get; private set; }
    }
}
