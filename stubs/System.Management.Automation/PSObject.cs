// Stand-in for the PowerShell host (System.Management.Automation): objects as a pipeline hands them out, with their
// properties by name, and credentials.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Security;

namespace System.Management.Automation
{
    /// <summary>The base object of an object built from properties alone (an Exchange object, a Select-Object row).</summary>
    public class PSCustomObject
    {
        internal PSCustomObject() { }
    }

    public class PSPropertyInfo
    {
        internal PSPropertyInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSPropertyInfo
    {
        List<T> members = new List<T>();

        /// <summary>The member of that name, compared without case; null when there is none.</summary>
        public T this[string name]
        {
            get
            {
                foreach (T m in members)
                    if (string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)) return m;
                return null;
            }
        }

        internal void Add(T member)
        {
            members.RemoveAll(m => string.Equals(m.Name, member.Name, StringComparison.OrdinalIgnoreCase));
            members.Add(member);
        }

        public IEnumerator<T> GetEnumerator() { return members.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return members.GetEnumerator(); }
    }

    public class PSObject
    {
        PSMemberInfoCollection<PSPropertyInfo> properties = new PSMemberInfoCollection<PSPropertyInfo>();

        public PSObject(object obj) { BaseObject = obj; }

        internal PSObject() : this(new PSCustomObject()) { }

        public object BaseObject { get; private set; }
        public PSMemberInfoCollection<PSPropertyInfo> Properties { get { return properties; } }

        internal void Add(string name, object value) { properties.Add(new PSPropertyInfo(name, value)); }

        /// <summary>A custom object as @{Name=value; ...}, anything else as its base object.</summary>
        public override string ToString()
        {
            if (!(BaseObject is PSCustomObject)) return BaseObject.ToString();
            List<string> items = new List<string>();
            foreach (PSPropertyInfo p in properties) items.Add(p.Name + "=" + p.Value);
            return "@{" + string.Join("; ", items.ToArray()) + "}";
        }
    }

    public sealed class PSCredential
    {
        public PSCredential(string userName, SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }
        public SecureString Password { get; private set; }

        public NetworkCredential GetNetworkCredential() { return new NetworkCredential(UserName, Password); }
    }
}
