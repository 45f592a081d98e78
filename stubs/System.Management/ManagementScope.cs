// Stand-in for WMI (System.Management): scopes, paths, options and queries. A scope connects to a host and
// namespace of the host-description file (see HostFile.cs); other hosts are unreachable.
using System;
using System.Collections.Generic;

namespace System.Management
{
    public enum ImpersonationLevel { Default = 0, Anonymous = 1, Identify = 2, Impersonate = 3, Delegate = 4 }

    public enum AuthenticationLevel { Unchanged = -1, Default = 0, None = 1, Connect = 2, Call = 3, Packet = 4, PacketIntegrity = 5, PacketPrivacy = 6 }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public ImpersonationLevel Impersonation { get; set; } = ImpersonationLevel.Impersonate;
        public AuthenticationLevel Authentication { get; set; } = AuthenticationLevel.Unchanged;
        public bool EnablePrivileges { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
    }

    public class EnumerationOptions
    {
        public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
        public int BlockSize { get; set; } = 1;
        public bool Rewindable { get; set; } = true;
    }

    public class ObjectGetOptions { }

    public class InvokeMethodOptions { }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }
        public string QueryString { get; private set; }
    }

    /// <summary>\\server\namespace:Class.Key=value, any part optional.</summary>
    public class ManagementPath
    {
        string path = "";

        public ManagementPath() : this("") { }
        public ManagementPath(string path) { Path = path; }

        public string Path
        {
            get { return path; }
            set
            {
                path = value ?? "";
                string rest = path;
                Server = "";
                NamespacePath = "";
                RelativePath = "";
                if (rest.StartsWith("\\\\") || rest.StartsWith("//"))
                {
                    rest = rest.Substring(2).Replace('/', '\\');
                    int slash = rest.IndexOf('\\');
                    Server = slash < 0 ? rest : rest.Substring(0, slash);
                    rest = slash < 0 ? "" : rest.Substring(slash + 1);
                    NamespacePath = rest;
                }
                int colon = rest.IndexOf(':');
                if (colon >= 0)
                {
                    NamespacePath = rest.Substring(0, colon);
                    RelativePath = rest.Substring(colon + 1);
                }
                else if (Server == "" && rest.IndexOf('\\') < 0) RelativePath = rest;
                else NamespacePath = rest;
            }
        }

        public string Server { get; private set; }
        public string NamespacePath { get; private set; }
        public string RelativePath { get; private set; }

        public string ClassName
        {
            get
            {
                int end = RelativePath.IndexOfAny(new char[] { '.', '=' });
                return end < 0 ? RelativePath : RelativePath.Substring(0, end);
            }
        }

        public override string ToString() { return Path; }
    }

    public class ManagementScope
    {
        Dictionary<string, object> classes;

        public ManagementScope() : this(new ManagementPath(), null) { }
        public ManagementScope(string path) : this(new ManagementPath(path), null) { }
        public ManagementScope(string path, ConnectionOptions options) : this(new ManagementPath(path), options) { }

        public ManagementScope(ManagementPath path, ConnectionOptions options)
        {
            Path = path ?? new ManagementPath();
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }

        internal string Server { get { return Path.Server == "" ? "." : Path.Server; } }
        internal string Namespace { get { return Path.NamespacePath == "" ? "root\\cimv2" : Path.NamespacePath; } }

        public void Connect()
        {
            if (HostFile.IsLocal(Server) && !string.IsNullOrEmpty(Options.Username))
                throw new ManagementException("User credentials cannot be used for local connections ");
            classes = HostFile.GetNamespace(Server, Namespace);
        }

        internal Dictionary<string, object> Classes
        {
            get
            {
                if (classes == null) Connect();
                return classes;
            }
        }
    }
}
