// Stand-in for an Active Directory domain controller (outside server): the directory it serves, read from an LDIF
// file that describes one domain, with the ways Active Directory names, binds and matches its objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

namespace DomainController
{
    /// <summary>A directory object: its name and its attributes (names as the file writes them, values as bytes).</summary>
    public class Entry
    {
        public string Dn;
        public string Key;
        public List<KeyValuePair<string, List<byte[]>>> Attributes = new List<KeyValuePair<string, List<byte[]>>>();

        public List<byte[]> Get(string name)
        {
            foreach (var a in Attributes)
                if (string.Equals(a.Key, name, StringComparison.OrdinalIgnoreCase)) return a.Value;
            return null;
        }

        public string First(string name)
        {
            List<byte[]> v = Get(name);
            return v == null || v.Count == 0 ? null : Encoding.UTF8.GetString(v[0]);
        }

        public void Add(string name, byte[] value)
        {
            List<byte[]> v = Get(name);
            if (v == null) Attributes.Add(new KeyValuePair<string, List<byte[]>>(name, v = new List<byte[]>()));
            v.Add(value);
        }

        public void Remove(string name)
        {
            Attributes.RemoveAll(a => string.Equals(a.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsA(string objectClass)
        {
            List<byte[]> v = Get("objectClass");
            return v != null && v.Any(b => string.Equals(Encoding.UTF8.GetString(b), objectClass, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// The domain's objects. The file is LDIF (entries of "attribute: value" lines, "attribute:: base64" for raw bytes,
    /// a blank line between entries). Written in readable form and kept as Active Directory holds them: objectSid as
    /// "S-1-5-..." (a binary SID), objectGUID and msExchMailboxGuid as GUIDs (binary), the logon and password
    /// times (lastLogon, lastLogonTimestamp, pwdLastSet, accountExpires, badPasswordTime) as dates
    /// (100-ns intervals since 1601) and whenCreated/whenChanged as dates (generalized time). unicodePwd holds the
    /// password a simple bind must give; it is never returned. Every object gets distinguishedName, name and an
    /// objectGUID if the file leaves them out, and memberOf from the groups' member values.
    /// </summary>
    public class DirectoryData
    {
        static readonly string[] SidAttributes = { "objectSid" };
        static readonly string[] GuidAttributes = { "objectGUID", "msExchMailboxGuid" };
        static readonly string[] FileTimeAttributes = { "lastLogon", "lastLogonTimestamp", "pwdLastSet", "accountExpires", "badPasswordTime" };
        static readonly string[] GeneralizedTimeAttributes = { "whenCreated", "whenChanged" };

        public List<Entry> Entries = new List<Entry>();
        public Entry Domain;
        public string DnsName = "";
        public string NetbiosName = "";
        readonly object writeLock = new object();
        List<string> ncKeys;

        public DirectoryData(string ldifFile) : this(File.ReadAllLines(ldifFile)) { }

        public DirectoryData(IEnumerable<string> ldif)
        {
            Entry entry = null;
            foreach (string line in Unfold(ldif))
            {
                if (line.Trim() == "") { entry = null; continue; }
                if (line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                if (colon < 0) throw new FormatException("LDIF line without ':': " + line);
                string name = line.Substring(0, colon).Trim();
                bool base64 = colon + 1 < line.Length && line[colon + 1] == ':';
                string text = line.Substring(colon + (base64 ? 2 : 1)).Trim();
                if (entry == null)
                {
                    if (!name.Equals("dn", StringComparison.OrdinalIgnoreCase)) throw new FormatException("An entry must start with dn: " + line);
                    entry = new Entry { Dn = base64 ? Encoding.UTF8.GetString(Convert.FromBase64String(text)) : text };
                    entry.Key = Normalize(entry.Dn);
                    Entries.Add(entry);
                    continue;
                }
                entry.Add(name, base64 ? Convert.FromBase64String(text) : ToStored(name, text));
            }
            foreach (Entry e in Entries)
            {
                if (e.Get("distinguishedName") == null) e.Add("distinguishedName", Encoding.UTF8.GetBytes(e.Dn));
                if (e.Get("name") == null) e.Add("name", Encoding.UTF8.GetBytes(RdnValue(e.Dn)));
                if (e.Get("objectGUID") == null) e.Add("objectGUID", MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(e.Key)));
            }
            foreach (Entry g in Entries)
            {
                foreach (byte[] m in g.Get("member") ?? new List<byte[]>())
                {
                    Entry member = Find(Encoding.UTF8.GetString(m));
                    if (member != null) member.Add("memberOf", Encoding.UTF8.GetBytes(g.Dn));
                }
            }
            Domain = Entries.FirstOrDefault(e => e.IsA("domainDNS"));
            if (Domain == null) throw new FormatException("The file holds no domain object (objectClass: domainDNS).");
            DnsName = string.Join(".", Domain.Dn.Split(',').Select(p => RdnValue(p)));
            Entry crossRef = Entries.FirstOrDefault(e => e.Get("nETBIOSName") != null && Normalize(e.First("nCName") ?? "") == Domain.Key);
            NetbiosName = crossRef != null ? crossRef.First("nETBIOSName") : DnsName.Split('.')[0].ToUpper();
        }

        static IEnumerable<string> Unfold(IEnumerable<string> lines)
        {
            string current = null;
            foreach (string l in lines)
            {
                if (l.StartsWith(" ") && current != null) { current += l.Substring(1); continue; }
                if (current != null) yield return current;
                current = l;
            }
            if (current != null) yield return current;
        }

        static byte[] ToStored(string name, string text)
        {
            if (Is(name, SidAttributes) && text.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
            {
                SecurityIdentifier sid = new SecurityIdentifier(text);
                byte[] b = new byte[sid.BinaryLength];
                sid.GetBinaryForm(b, 0);
                return b;
            }
            if (Is(name, GuidAttributes)) return new Guid(text).ToByteArray();
            if (Is(name, FileTimeAttributes) && !Regex.IsMatch(text, "^-?[0-9]+$"))
                return Encoding.UTF8.GetBytes(ParseDate(text).ToFileTimeUtc().ToString(CultureInfo.InvariantCulture));
            if (Is(name, GeneralizedTimeAttributes) && !Regex.IsMatch(text, "^[0-9]{14}"))
                return Encoding.UTF8.GetBytes(ParseDate(text).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".0Z");
            return Encoding.UTF8.GetBytes(text);
        }

        static DateTime ParseDate(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        static bool Is(string name, string[] names)
        {
            return names.Any(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A distinguished name compared as the directory compares it: without case or spaces around ',' and '='.</summary>
        public static string Normalize(string dn)
        {
            return Regex.Replace(dn.Trim(), @"\s*([,=])\s*", "$1").ToLowerInvariant();
        }

        internal static string RdnValue(string dn)
        {
            string rdn = dn.Split(',')[0];
            return rdn.Substring(rdn.IndexOf('=') + 1).Trim();
        }

        /// <summary>The object a base name points at: a distinguished name, or Active Directory's &lt;GUID=...&gt; form.</summary>
        public Entry Find(string dn)
        {
            Match m = Regex.Match(dn.Trim(), "^<GUID=([^>]*)>$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                byte[] wanted;
                try { wanted = ToStored("objectGUID", m.Groups[1].Value); }
                catch (FormatException) { return null; }
                return Entries.FirstOrDefault(e => (e.Get("objectGUID") ?? new List<byte[]>()).Any(v => v.SequenceEqual(wanted)));
            }
            string key = Normalize(dn);
            return Entries.FirstOrDefault(e => e.Key == key);
        }

        /// <summary>
        /// The objects in scope (0 base, 1 one level, 2 subtree) below base, within base's naming context (the domain,
        /// configuration and schema partitions are searched apart); an empty base holds every object.
        /// </summary>
        public List<Entry> InScope(Entry baseEntry, int scope)
        {
            if (scope == 0) return new List<Entry> { baseEntry };
            int depth = baseEntry == null ? 0 : Depth(baseEntry.Key);
            return Entries.Where(e => (baseEntry == null || ((e.Key == baseEntry.Key || e.Key.EndsWith("," + baseEntry.Key))
                && NamingContext(e.Key) == NamingContext(baseEntry.Key))) && (scope == 2 || Depth(e.Key) == depth + 1)).ToList();
        }

        string NamingContext(string key)
        {
            if (ncKeys == null)
            {
                Entry r = RootDse();
                ncKeys = new[] { "schemaNamingContext", "configurationNamingContext", "defaultNamingContext" }.Select(n => Normalize(r.First(n))).ToList();
            }
            return ncKeys.FirstOrDefault(nc => key == nc || key.EndsWith("," + nc)) ?? "";
        }

        static int Depth(string key)
        {
            return key == "" ? 0 : Regex.Split(key, @"(?<!\\),").Length;
        }

        /// <summary>
        /// The account a simple bind names: a distinguished name, DOMAIN\user (NetBIOS or DNS domain name),
        /// user@domain (userPrincipalName or sAMAccountName at the DNS domain name), or a bare sAMAccountName (the
        /// domain is then this one, as Windows' Negotiate sign-in assumes).
        /// </summary>
        public Entry FindAccount(string name)
        {
            name = name.Trim();
            string account = name;
            if (name.Contains("\\"))
            {
                string domain = name.Substring(0, name.IndexOf('\\'));
                if (!domain.Equals(NetbiosName, StringComparison.OrdinalIgnoreCase) && !domain.Equals(DnsName, StringComparison.OrdinalIgnoreCase)) return null;
                account = name.Substring(name.IndexOf('\\') + 1);
            }
            else if (name.Contains("@"))
            {
                Entry byUpn = Entries.FirstOrDefault(e => string.Equals(e.First("userPrincipalName"), name, StringComparison.OrdinalIgnoreCase));
                if (byUpn != null) return byUpn;
                string domain = name.Substring(name.LastIndexOf('@') + 1);
                if (!domain.Equals(DnsName, StringComparison.OrdinalIgnoreCase) && !domain.Equals(NetbiosName, StringComparison.OrdinalIgnoreCase)) return null;
                account = name.Substring(0, name.LastIndexOf('@'));
            }
            else if (name.Contains("="))
                return Find(name);
            return Entries.FirstOrDefault(e => string.Equals(e.First("sAMAccountName"), account, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>"" when the account may sign in with the password, else Active Directory's reason code (52e, 533).</summary>
        public string CheckPassword(Entry account, string password)
        {
            if (account == null || account.First("unicodePwd") == null || account.First("unicodePwd") != password) return "52e";
            long flags;
            if (long.TryParse(account.First("userAccountControl"), out flags) && (flags & 2) != 0) return "533";
            return "";
        }

        public void SetPassword(Entry account, string password)
        {
            lock (writeLock)
            {
                account.Remove("unicodePwd");
                account.Add("unicodePwd", Encoding.UTF8.GetBytes(password));
                account.Remove("pwdLastSet");
                account.Add("pwdLastSet", Encoding.UTF8.GetBytes(DateTime.UtcNow.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>The root DSE: the naming contexts, taken from the domain's objects.</summary>
        public Entry RootDse()
        {
            Entry r = new Entry { Dn = "", Key = "" };
            Entry config = Entries.FirstOrDefault(e => e.Key.StartsWith("cn=configuration,"));
            Entry schema = Entries.FirstOrDefault(e => e.Key.StartsWith("cn=schema,cn=configuration,"));
            string configNc = config != null ? config.Dn : "CN=Configuration," + Domain.Dn;
            string schemaNc = schema != null ? schema.Dn : "CN=Schema," + configNc;
            Action<string, string> add = (n, v) => r.Add(n, Encoding.UTF8.GetBytes(v));
            add("defaultNamingContext", Domain.Dn);
            add("configurationNamingContext", configNc);
            add("schemaNamingContext", schemaNc);
            return r;
        }
    }
}
