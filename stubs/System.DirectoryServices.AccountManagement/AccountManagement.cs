// Stand-in for System.DirectoryServices.AccountManagement, a Windows library that Mono lacks: the domain context and
// user principal that 005's usertask calls (sign-in checks, finding a user, password reset and change), over LDAP to
// the domain controller the context names ("host" or "host:port"), through Mono's Novell.Directory.Ldap.
using System.Text;
using Novell.Directory.Ldap;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Domain = 1 }

    public enum ContextOptions { Negotiate = 1 }

    public class PrincipalContext : IDisposable
    {
        readonly string name, userName, password;

        public PrincipalContext(ContextType contextType, string name, string container) : this(contextType, name, container, ContextOptions.Negotiate, null, null) { }
        public PrincipalContext(ContextType contextType, string name, string userName, string password) : this(contextType, name, null, ContextOptions.Negotiate, userName, password) { }

        public PrincipalContext(ContextType contextType, string name, string container, ContextOptions options, string userName, string password)
        {
            if (contextType != ContextType.Domain) throw new NotSupportedException("Only domain contexts are served.");
            this.name = name ?? "";
            this.userName = userName;
            this.password = password;
        }

        public bool ValidateCredentials(string userName, string password) { return ValidateCredentials(userName, password, ContextOptions.Negotiate); }

        public bool ValidateCredentials(string userName, string password, ContextOptions options)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password)) return false;
            try
            {
                Connect(userName, password).Disconnect();
                return true;
            }
            catch (LdapException e)
            {
                if (e.ResultCode == LdapException.INVALID_CREDENTIALS) return false;
                throw new PrincipalServerDownException(e.Message);
            }
        }

        internal LdapConnection Connect() { return Connect(userName, password); }

        internal LdapConnection Connect(string user, string pwd)
        {
            LdapConnection conn = new LdapConnection();
            int colon = name.LastIndexOf(':');
            conn.Connect(colon > 0 ? name.Substring(0, colon) : name, colon > 0 ? int.Parse(name.Substring(colon + 1)) : 389);
            try { conn.Bind(user, pwd); }
            catch { conn.Disconnect(); throw; }
            return conn;
        }

        public void Dispose() { }
    }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message) { }
    }

    public class UserPrincipal : IDisposable
    {
        readonly PrincipalContext context;

        public string DistinguishedName { get; private set; }

        UserPrincipal(PrincipalContext context, LdapEntry entry)
        {
            this.context = context;
            DistinguishedName = entry.DN;
        }

        /// <summary>The user named by its account name (with or without DOMAIN\), principal name or distinguished name; null when none.</summary>
        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            string id = identityValue.Contains("\\") ? identityValue.Substring(identityValue.IndexOf('\\') + 1) : identityValue;
            StringBuilder escaped = new StringBuilder();
            foreach (char c in id) escaped.Append("*()\\".IndexOf(c) >= 0 ? "\\" + ((int)c).ToString("x2") : c.ToString());
            string e = escaped.ToString();
            LdapConnection conn = context.Connect();
            try
            {
                string baseDn = conn.Read("", new string[] { "defaultNamingContext" }).getAttribute("defaultNamingContext").StringValue;
                LdapSearchResults results = conn.Search(baseDn, LdapConnection.SCOPE_SUB,
                    "(&(objectClass=user)(|(sAMAccountName=" + e + ")(userPrincipalName=" + e + ")(distinguishedName=" + e + ")))", null, false);
                UserPrincipal found = results.hasMore() ? new UserPrincipal(context, results.next()) : null;
                while (results.hasMore()) results.next(); // read to the end before disconnecting, which Novell's reader needs
                return found;
            }
            finally { conn.Disconnect(); }
        }

        // Active Directory takes a password as unicodePwd: the password in quotes, UTF-16LE.
        static LdapAttribute Password(string pwd)
        {
            byte[] bytes = Encoding.Unicode.GetBytes("\"" + pwd + "\"");
            sbyte[] value = new sbyte[bytes.Length];
            Buffer.BlockCopy(bytes, 0, value, 0, bytes.Length);
            return new LdapAttribute("unicodePwd", value);
        }

        /// <summary>Resets the password (the context's account must be allowed to); it takes effect at once.</summary>
        public void SetPassword(string newPassword)
        {
            Modify(new LdapModification(LdapModification.REPLACE, Password(newPassword)));
        }

        /// <summary>Changes the password from the old one; it takes effect at once.</summary>
        public void ChangePassword(string oldPassword, string newPassword)
        {
            Modify(new LdapModification(LdapModification.DELETE, Password(oldPassword)), new LdapModification(LdapModification.ADD, Password(newPassword)));
        }

        void Modify(params LdapModification[] mods)
        {
            LdapConnection conn = context.Connect();
            try { conn.Modify(DistinguishedName, mods); }
            catch (LdapException e) { throw new PasswordException(e.Message + (e.LdapErrorMessage != null ? " " + e.LdapErrorMessage : "")); }
            finally { conn.Disconnect(); }
        }

        /// <summary>Password changes are made when asked; there is nothing more to save.</summary>
        public void Save() { }

        public void Dispose() { }
    }

    public class PasswordException : Exception
    {
        public PasswordException(string message) : base(message) { }
    }
}
