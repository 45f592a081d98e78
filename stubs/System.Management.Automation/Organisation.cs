// Stand-in for the PowerShell host (System.Management.Automation): Exchange and Microsoft Online, answered from the
// organisation file. EXCHANGE_ORG_FILE names a JSON file:
//   { "Credentials": [ { "User": "CORP\\admin", "Password": "..." } ],
//     "Online": { "AppId": "...", "CertificateThumbprint": "...", "Organization": "contoso.onmicrosoft.com" },
//     "<Noun>": [ { "<Property>": value, ... }, ... ], ... }
// Get-<Noun> answers the objects listed under <Noun>, none when the file lacks it. -Identity (-Mailbox,
// -UserPrincipalName) picks those whose Identity, DistinguishedName, Guid, Name, Alias, PrimarySmtpAddress,
// UserPrincipalName or SamAccountName it names (with -Recurse also the folders below it); an identity that none has
// is not found. The data of one object is listed inside it under its noun (see Parts): a mailbox's "User",
// "MailboxStatistics", ..., a group's "DistributionGroupMember", a public folder's "PublicFolderStatistics", ...;
// Get-User and Get-CASMailbox show the mailbox's identity too. New-PSSession reaches the servers listed under
// "ExchangeServer" (by Name or Fqdn) with a listed user and password (with no credential, as the logged-on user when
// listed); Add-PSSnapin (Exchange 2007) loads on a listed server itself (its name or "localhost");
// Connect-ExchangeOnline and Connect-MsolService take only the "Online" application, certificate and organisation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Web.Script.Serialization;

namespace System.Management.Automation
{
    internal class Organisation
    {
        public const string Setting = "EXCHANGE_ORG_FILE";

        // Noun of an object's own data -> noun of the object it is listed in.
        static readonly string[,] Parts =
        {
            { "User", "Mailbox" }, { "CASMailbox", "Mailbox" }, { "MailboxStatistics", "Mailbox" }, { "MailboxFolderStatistics", "Mailbox" },
            { "MailboxPermission", "Mailbox" }, { "LogonStatistics", "Mailbox" }, { "ActiveSyncDeviceStatistics", "Mailbox" }, { "MsolUser", "Mailbox" },
            { "DistributionGroupMember", "DistributionGroup" }, { "PublicFolderStatistics", "PublicFolder" },
            { "PublicFolderItemStatistics", "PublicFolder" }, { "PublicFolderClientPermission", "PublicFolder" },
            { "PublicFolderAdministrativePermission", "PublicFolder" },
        };

        // Other views of the same directory object: they show its identity.
        static readonly string[] Views = { "User", "CASMailbox" };

        static readonly string[] IdentityProperties = { "Identity", "DistinguishedName", "Guid", "Name", "Alias", "PrimarySmtpAddress", "UserPrincipalName", "SamAccountName" };

        Dictionary<string, object> file;

        /// <summary>The organisation file; empty when EXCHANGE_ORG_FILE names none.</summary>
        static Organisation Load()
        {
            string path = Environment.GetEnvironmentVariable(Setting);
            Organisation org = new Organisation { file = new Dictionary<string, object>() };
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return org;
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            org.file = js.DeserializeObject(File.ReadAllText(path)) as Dictionary<string, object> ?? org.file;
            return org;
        }

        /// <summary>Runs a connection or Get- cmdlet in the runspace; null when it is none of them.</summary>
        public static List<object> Invoke(Call c, Runspace runspace)
        {
            string name = c.Name.ToLowerInvariant();
            Organisation org;
            switch (name)
            {
                case "add-pssnapin":
                    org = Load();
                    if (!string.Equals(c.Text("Name", 0), "Microsoft.Exchange.Management.PowerShell.Admin", StringComparison.OrdinalIgnoreCase)
                        || !(org.IsServer(Environment.MachineName) || org.IsServer("localhost")))
                        return c.Fail("The Windows PowerShell snap-in '" + c.Text("Name", 0) + "' is not installed on this computer.");
                    runspace.Exchange = org;
                    return new List<object>();
                case "new-pssession":
                    return NewSession(c);
                case "import-pssession":
                    Session session = c.Arg("Session", 0) as Session;
                    if (session == null) return c.Fail("Cannot validate argument on parameter 'Session'. The argument is null.");
                    runspace.Exchange = session.Organisation;
                    return new List<object>();
                case "connect-exchangeonline":
                case "connect-msolservice":
                    bool exo = name == "connect-exchangeonline";
                    org = Load();
                    string error = org.CheckApplication(c.Text(exo ? "AppId" : "ApplicationId"), c.Text("CertificateThumbprint"), c.Text(exo ? "Organization" : "TenantId"));
                    if (error != "") return c.Fail(error);
                    if (exo) runspace.Exchange = org;
                    else runspace.Msol = org;
                    return new List<object>();
            }
            if (!name.StartsWith("get-")) return null;
            string noun = c.Name.Substring(4);
            bool msol = noun.StartsWith("Msol", StringComparison.OrdinalIgnoreCase);
            org = msol ? runspace.Msol : runspace.Exchange;
            if (org == null) return msol ? c.Fail("You must call the Connect-MsolService cmdlet before calling any other cmdlets.") : null;
            return org.Get(noun, c);
        }

        static List<object> NewSession(Call c)
        {
            Uri uri;
            string host = Uri.TryCreate(c.Text("ConnectionUri") ?? "", UriKind.Absolute, out uri) ? uri.Host : c.Text("ComputerName", 0) ?? "";
            string failed = "Connecting to remote server " + host + " failed with the following error message : ";
            Organisation org = Load();
            if (!org.IsServer(host))
                return c.Fail(failed + "WinRM cannot process the request. The following error occurred while using Kerberos authentication: Cannot find the computer " +
                    host + ". Verify that the computer exists on the network and that the name provided is spelled correctly. For more information, see the about_Remote_Troubleshooting Help topic.");
            PSCredential cred = c.Arg("Credential") as PSCredential;
            bool accepted = cred == null ? org.Accepts(Environment.UserDomainName + "\\" + Environment.UserName, null)
                : org.Accepts(cred.UserName, cred.GetNetworkCredential().Password);
            if (!accepted) return c.Fail(failed + "Access is denied. For more information, see the about_Remote_Troubleshooting Help topic.");
            return new List<object> { new Session { Organisation = org, ComputerName = host } };
        }

        /// <summary>A session that New-PSSession opened, for Import-PSSession.</summary>
        class Session
        {
            public Organisation Organisation;
            public string ComputerName;

            public override string ToString() { return "[PSSession]" + ComputerName; }
        }

        bool IsServer(string host)
        {
            foreach (Dictionary<string, object> server in Objects("ExchangeServer"))
                if (Same(Text(Find(server, "Name")), host) || Same(Text(Find(server, "Fqdn")), host)) return true;
            return false;
        }

        /// <summary>Whether the user is listed with this password; a null password (Kerberos) is not checked.</summary>
        bool Accepts(string user, string password)
        {
            foreach (Dictionary<string, object> login in Objects("Credentials"))
                if (Same(Text(Find(login, "User")), user) && (password == null || Text(Find(login, "Password")) == password)) return true;
            return false;
        }

        /// <summary>"" when the application, certificate and organisation are those of "Online", else the reason.</summary>
        string CheckApplication(string appId, string thumbprint, string organization)
        {
            Dictionary<string, object> online = Find(file, "Online") as Dictionary<string, object>;
            if (online == null || !Same(Text(Find(online, "AppId")), appId) || !Same(Text(Find(online, "Organization")), organization))
                return "Application with identifier '" + appId + "' was not found in the directory '" + organization + "'.";
            if (!Same(Text(Find(online, "CertificateThumbprint")), thumbprint))
                return "No certificate found for the given CertificateThumbprint " + thumbprint + ".";
            return "";
        }

        List<object> Get(string noun, Call c)
        {
            if (Same(noun, "Credentials") || Same(noun, "Online")) return null;
            string identity = c.Text("Identity", 0) ?? c.Text("Mailbox") ?? c.Text("UserPrincipalName");
            string parent = null;
            for (int i = 0; i < Parts.GetLength(0); i++)
                if (Same(Parts[i, 0], noun)) parent = Parts[i, 1];
            bool recurse = parent == null && Script.IsTrue(c.Arg("Recurse"));
            List<Dictionary<string, object>> found = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> o in Objects(parent ?? noun))
                if (identity == null || Matches(o, identity, recurse)) found.Add(o);
            if (identity != null && found.Count == 0)
                return c.Fail("Couldn't find object \"" + identity + "\". Please make sure that it was spelled correctly or specify a different object.");

            bool view = Array.Exists(Views, v => Same(v, noun));
            List<object> result = new List<object>();
            foreach (Dictionary<string, object> o in found)
            {
                if (parent == null)
                {
                    result.Add(ToObject(o, noun, null));
                    continue;
                }
                object part = Find(o, noun) ?? (view ? new Dictionary<string, object>() : null);
                foreach (object p in part as object[] ?? new object[] { part })
                    if (p is Dictionary<string, object>) result.Add(ToObject((Dictionary<string, object>)p, noun, view ? o : null));
            }
            return result;
        }

        /// <summary>The objects listed under a noun (a single object counts as one).</summary>
        List<Dictionary<string, object>> Objects(string noun)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            object v = Find(file, noun);
            foreach (object o in v as object[] ?? new object[] { v })
                if (o is Dictionary<string, object>) list.Add((Dictionary<string, object>)o);
            return list;
        }

        static bool Matches(Dictionary<string, object> o, string identity, bool recurse)
        {
            foreach (string p in IdentityProperties)
            {
                string v = Text(Find(o, p));
                if (v == null) continue;
                if (Same(v, identity)) return true;
                if (recurse && p == "Identity" && v.StartsWith(identity.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>An object as the cmdlet of its noun returns it: without the data listed inside it, with its owner's identity for a view.</summary>
        static PSObject ToObject(Dictionary<string, object> o, string noun, Dictionary<string, object> owner)
        {
            PSObject result = new PSObject();
            if (owner != null)
                foreach (string p in IdentityProperties)
                    if (Find(owner, p) != null) result.Add(p, ToValue(Find(owner, p)));
            if (owner != null && Find(owner, "DisplayName") != null) result.Add("DisplayName", ToValue(Find(owner, "DisplayName")));
            foreach (KeyValuePair<string, object> e in o)
            {
                bool part = false;
                for (int i = 0; i < Parts.GetLength(0); i++)
                    part |= Same(Parts[i, 0], e.Key) && Same(Parts[i, 1], noun);
                if (!part) result.Add(e.Key, ToValue(e.Value));
            }
            return result;
        }

        static object ToValue(object v)
        {
            if (v is Dictionary<string, object>) return ToObject((Dictionary<string, object>)v, "", null);
            object[] list = v as object[];
            if (list == null) return v;
            object[] items = new object[list.Length];
            for (int i = 0; i < list.Length; i++) items[i] = ToValue(list[i]);
            return items;
        }

        static object Find(Dictionary<string, object> d, string key)
        {
            foreach (KeyValuePair<string, object> e in d)
                if (Same(e.Key, key)) return e.Value;
            return null;
        }

        static string Text(object v) { return v == null ? null : v.ToString(); }

        static bool Same(string a, string b) { return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
    }
}
