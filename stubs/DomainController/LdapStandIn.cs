// Stand-in for an Active Directory domain controller (outside server): an LDAP v3 server on 127.0.0.1 that answers
// simple binds and searches (and password changes) from the domain its file describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DomainController
{
    public class LdapStandIn : IDisposable
    {
        const int BindResponse = 0x61, SearchEntry = 0x64, SearchDone = 0x65, ModifyResponse = 0x67;
        const int Success = 0, OperationsError = 1, SizeLimitExceeded = 4, NoSuchObject = 32, InvalidCredentials = 49,
            InsufficientAccess = 50, UnwillingToPerform = 53;

        public readonly DirectoryData Directory;
        readonly TcpListener listener;

        /// <summary>Serves the directory on 127.0.0.1 at the port (0: a free one; see Port).</summary>
        public LdapStandIn(DirectoryData directory, int port = 0)
        {
            Directory = directory;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread t = new Thread(Accept) { IsBackground = true };
            t.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The address the programs take as their domain controller: 127.0.0.1:port.</summary>
        public string Address { get { return "127.0.0.1:" + Port; } }

        readonly List<TcpClient> clients = new List<TcpClient>();

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
                foreach (TcpClient c in clients)
                {
                    try { c.Client.Shutdown(SocketShutdown.Both); } catch (SocketException) { } catch (ObjectDisposedException) { }
                    c.Close();
                }
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                lock (clients) clients.Add(client);
                Thread t = new Thread(() => Serve(client)) { IsBackground = true };
                t.Start();
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream s = client.GetStream())
            {
                Entry bound = null;
                try
                {
                    Ber msg;
                    while ((msg = Ber.Read(s)) != null)
                    {
                        long id = msg[0].Int;
                        Ber op = msg[1];
                        List<Ber> replies = new List<Ber>();
                        switch (op.Tag)
                        {
                            case 0x60: replies.Add(Bind(op, ref bound)); break;
                            case 0x63: replies.AddRange(Search(op, bound)); break;
                            case 0x66: replies.Add(Modify(op, bound)); break;
                            case 0x42: return;
                            case 0x50: break;
                            default: replies.Add(Result(op.Number == 23 ? 0x78 : 0x60 | (op.Number + 1), UnwillingToPerform, "", "")); break;
                        }
                        // A response goes out in one write: Mono's LDAP client fails when it is closed while a message is half read.
                        MemoryStream response = new MemoryStream();
                        foreach (Ber r in replies)
                        {
                            byte[] b = Ber.Seq(0x30, Ber.Integer(0x02, id), r).Encode();
                            response.Write(b, 0, b.Length);
                        }
                        s.Write(response.GetBuffer(), 0, (int)response.Length);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
            lock (clients) clients.Remove(client);
        }

        static Ber Result(int tag, int code, string matchedDn, string message)
        {
            return Ber.Seq(tag, Ber.Integer(0x0a, code), Ber.Str(0x04, matchedDn), Ber.Str(0x04, message));
        }

        // Simple binds only; an empty password is an anonymous bind, which may read the root DSE alone.
        Ber Bind(Ber op, ref Entry bound)
        {
            bound = null;
            string name = op[1].Text;
            Ber auth = op[2];
            if (auth.Tag != 0x80) return Result(BindResponse, 7, "", "00002027: LdapErr: only simple binds are served");
            string password = auth.Text;
            if (password == "") return Result(BindResponse, Success, "", "");
            Entry account = Directory.FindAccount(name);
            string reason = Directory.CheckPassword(account, password);
            if (reason != "")
                return Result(BindResponse, InvalidCredentials, "", "80090308: LdapErr: DSID-0C09044E, comment: AcceptSecurityContext error, data " + reason + ", v4563");
            bound = account;
            return Result(BindResponse, Success, "", "");
        }

        List<Ber> Search(Ber op, Entry bound)
        {
            List<Ber> replies = new List<Ber>();
            string baseDn = op[0].Text;
            int scope = (int)op[1].Int;
            long sizeLimit = op[3].Int;
            bool typesOnly = op[5].Int != 0;
            Ber filter = op[6];
            List<string> wanted = op[7].Items.Select(a => a.Text).ToList();

            bool rootDse = baseDn.Trim() == "" || baseDn.Trim().Equals("rootDSE", StringComparison.OrdinalIgnoreCase);
            if (rootDse && (scope == 0 || baseDn.Trim() != ""))
            {
                Entry r = Directory.RootDse();
                if (Matches(filter, r)) replies.Add(EntryMessage(r, wanted, typesOnly));
                replies.Add(Result(SearchDone, Success, "", ""));
                return replies;
            }
            if (bound == null)
            {
                replies.Add(Result(SearchDone, OperationsError, "", "000004DC: LdapErr: DSID-0C090A5C, comment: In order to perform this operation a successful bind must be completed on the connection., data 0, v4563"));
                return replies;
            }
            Entry baseEntry = null;
            if (!rootDse)
            {
                baseEntry = Directory.Find(baseDn);
                if (baseEntry == null)
                {
                    replies.Add(Result(SearchDone, NoSuchObject, Directory.Domain.Dn, "0000208D: NameErr: DSID-0310028D, problem 2001 (NO_OBJECT), data 0, best match of:\n\t'" + Directory.Domain.Dn + "'"));
                    return replies;
                }
            }
            int sent = 0;
            foreach (Entry e in Directory.InScope(baseEntry, scope))
            {
                if (!Matches(filter, e)) continue;
                if (sizeLimit > 0 && sent >= sizeLimit)
                {
                    replies.Add(Result(SearchDone, SizeLimitExceeded, "", ""));
                    return replies;
                }
                replies.Add(EntryMessage(e, wanted, typesOnly));
                sent++;
            }
            replies.Add(Result(SearchDone, Success, "", ""));
            return replies;
        }

        /// <summary>The attributes asked for (none or "*": all), by their names in the file; the password never.</summary>
        static Ber EntryMessage(Entry e, List<string> wanted, bool typesOnly)
        {
            bool all = wanted.Count == 0 || wanted.Contains("*");
            Ber attrs = Ber.Seq(0x30);
            foreach (var a in e.Attributes)
            {
                if (a.Key.Equals("unicodePwd", StringComparison.OrdinalIgnoreCase)) continue;
                if (!all && !wanted.Any(w => w.Equals(a.Key, StringComparison.OrdinalIgnoreCase))) continue;
                Ber vals = Ber.Seq(0x31);
                if (!typesOnly) foreach (byte[] v in a.Value) vals.Items.Add(Ber.Bytes(0x04, v));
                attrs.Items.Add(Ber.Seq(0x30, Ber.Str(0x04, a.Key), vals));
            }
            return Ber.Seq(SearchEntry, Ber.Str(0x04, e.Dn), attrs);
        }

        // Password changes, as Active Directory takes them: unicodePwd replaced (a reset), or deleted with the old
        // value and added with the new (a change by the user); the value is the password in quotes, UTF-16LE.
        Ber Modify(Ber op, Entry bound)
        {
            if (bound == null) return Result(ModifyResponse, OperationsError, "", "000004DC: LdapErr: a successful bind must be completed on the connection");
            Entry target = Directory.Find(op[0].Text);
            if (target == null) return Result(ModifyResponse, NoSuchObject, Directory.Domain.Dn, "0000208D: NameErr: NO_OBJECT");
            string oldPwd = null, newPwd = null;
            foreach (Ber change in op[1].Items)
            {
                long operation = change[0].Int;
                string attr = change[1][0].Text;
                if (!attr.Equals("unicodePwd", StringComparison.OrdinalIgnoreCase))
                    return Result(ModifyResponse, UnwillingToPerform, "", "00002035: SvcErr: only password changes are served");
                string value = change[1][1].Items.Count > 0 ? Encoding.Unicode.GetString(change[1][1][0].Value).Trim('"') : "";
                if (operation == 1) oldPwd = value;
                else newPwd = value;
            }
            if (newPwd == null) return Result(ModifyResponse, UnwillingToPerform, "", "0000052D: SvcErr: no new password");
            if (oldPwd != null ? Directory.CheckPassword(target, oldPwd) != "" : !IsAdmin(bound))
                return Result(ModifyResponse, oldPwd != null ? 19 : InsufficientAccess, "", "00000056: AtrErr: the old password is wrong or the account may not reset passwords");
            Directory.SetPassword(target, newPwd);
            return Result(ModifyResponse, Success, "", "");
        }

        // A reset is for members of the domain's Administrators, Domain Admins or Account Operators groups.
        bool IsAdmin(Entry account)
        {
            foreach (byte[] g in account.Get("memberOf") ?? new List<byte[]>())
            {
                string cn = Encoding.UTF8.GetString(g).Split(',')[0].ToLowerInvariant();
                if (cn == "cn=administrators" || cn == "cn=domain admins" || cn == "cn=account operators") return true;
            }
            return false;
        }

        /// <summary>RFC 4511 filters (and, or, not, presence, equality, substrings), with Active Directory's objectCategory short names.</summary>
        public static bool Matches(Ber f, Entry e)
        {
            switch (f.Tag)
            {
                case 0xa0: return f.Items.All(i => Matches(i, e));
                case 0xa1: return f.Items.Any(i => Matches(i, e));
                case 0xa2: return !Matches(f[0], e);
                case 0x87: return f.Text.Equals("objectClass", StringComparison.OrdinalIgnoreCase) || e.Get(f.Text) != null;
                case 0xa3: return Values(e, f[0].Text).Any(v => Equal(f[0].Text, v, f[1].Value));
                case 0xa4: return Values(e, f[0].Text).Any(v => Substrings(Encoding.UTF8.GetString(v).ToLowerInvariant(), f[1]));
            }
            return false;
        }

        static List<byte[]> Values(Entry e, string attr)
        {
            return e.Get(attr) ?? new List<byte[]>();
        }

        static bool Equal(string attr, byte[] stored, byte[] asserted)
        {
            if (stored.SequenceEqual(asserted)) return true;
            string s = Encoding.UTF8.GetString(stored), a = Encoding.UTF8.GetString(asserted);
            // (objectCategory=computer) names the category by its class's short name, as Active Directory allows.
            if (attr.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) && !a.Contains("=")) s = DirectoryData.RdnValue(s);
            return s.Contains("=") && a.Contains("=") ? DirectoryData.Normalize(s) == DirectoryData.Normalize(a) : string.Equals(s, a, StringComparison.OrdinalIgnoreCase);
        }

        static bool Substrings(string value, Ber parts)
        {
            int at = 0;
            foreach (Ber p in parts.Items)
            {
                string part = p.Text.ToLowerInvariant();
                if (p.Tag == 0x80) { if (!value.StartsWith(part)) return false; at = part.Length; }
                else if (p.Tag == 0x81) { int i = value.IndexOf(part, at, StringComparison.Ordinal); if (i < 0) return false; at = i + part.Length; }
                else if (p.Tag == 0x82) { if (value.Length - part.Length < at || !value.EndsWith(part)) return false; }
            }
            return true;
        }
    }
}
