using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using Utility;

namespace NetworkDetective
{
    /// <summary>
    /// The computers the network run collects: those of the Active Directory domains (read over
    /// LDAP, limited to the wanted domains and OUs) and the hosts found in the IP ranges. The
    /// computer threads take them one at a time (GetNextComputer).
    /// </summary>
    public static class Domains
    {
        private static readonly object queueLock = new object();
        private static Queue<ComputerWorker> queue = new Queue<ComputerWorker>();
        private static List<string> queued = new List<string>();
        private static int total = 0;
        private static int finished = 0;

        public static void Reset()
        {
            lock (queueLock)
            {
                queue = new Queue<ComputerWorker>();
                queued = new List<string>();
                total = 0;
                finished = 0;
            }
        }

        /// <summary>Queues a computer once (names compared without case); false when it was queued already.</summary>
        public static bool AddComputer(ComputerWorker computer)
        {
            lock (queueLock)
            {
                string key = computer.Name.ToLower();
                if (queued.Contains(key)) return false;
                queued.Add(key);
                queue.Enqueue(computer);
                total++;
                return true;
            }
        }

        public static int Count
        {
            get { lock (queueLock) { return total; } }
        }

        /// <summary>The next computer to collect, or null when none is left or the run is cancelled.</summary>
        public static void GetNextComputer(ref ComputerWorker computerWorker)
        {
            lock (queueLock)
            {
                computerWorker = (queue.Count > 0 && !DataCollection.cancelCollection) ? queue.Dequeue() : null;
            }
        }

        /// <summary>Counts one more computer as finished and reports the progress.</summary>
        public static void UpdateAdStatusBar()
        {
            int done, all;
            lock (queueLock)
            {
                finished++;
                done = finished;
                all = total;
            }
            DataCollection.StatusWrapper("AD:" + done + " of " + all + " computers finished.");
        }

        /// <summary>
        /// Reads the computer accounts of the domain (its domain controller, or the current domain)
        /// and queues each one in a wanted OU. A failure is logged and left in DataCollection.adError.
        /// </summary>
        public static void GetData()
        {
            try
            {
                string dc = DataCollection.adDc;
                string path = dc != "" ? "LDAP://" + dc : "LDAP://RootDSE";
                DataCollection.WriteToMainLog("AD: Reading computers (" + path + ")...", 0, true, true);
                DataCollection.StatusWrapper("AD:Reading computers...");
                using (DirectoryEntry rootDse = MyUtility.GetDirectoryEntry("LDAP://RootDSE", dc, DataCollection.credsUserFq, DataCollection.credsPwd))
                {
                    string defaultNc = rootDse.Properties["defaultNamingContext"].Value.ToString();
                    using (DirectoryEntry root = MyUtility.GetDirectoryEntry("LDAP://" + defaultNc, dc, DataCollection.credsUserFq, DataCollection.credsPwd))
                    using (DirectorySearcher searcher = new DirectorySearcher(root, "(objectCategory=computer)"))
                    {
                        int domainId = -1;
                        string domainName = defaultNc.ToLower().Replace("dc=", "").Replace(",", ".");
                        if (DataCollection.wantedDomains.Count == 0 || DataCollection.wantedDomains.Any(w => w.domainName.ToLower() == domainName))
                        {
                            try
                            {
                                domainId = WriteDomainObjects(root, rootDse, dc, defaultNc);
                            }
                            catch (Exception e)
                            {
                                DataCollection.WriteToMainLog("AD: " + defaultNc + ": " + e.Message, 0, true, true);
                            }
                        }
                        searcher.PageSize = 500;
                        searcher.PropertiesToLoad.AddRange(new string[] { "name", "dNSHostName", "operatingSystem", "distinguishedName", "lastLogonTimestamp" });
                        foreach (SearchResult sr in searcher.FindAll())
                        {
                            if (DataCollection.cancelCollection) break;
                            string dn = MyUtility.GetProperty(sr, "distinguishedName", "");
                            if (!WantedDn(defaultNc, dn)) continue;
                            string host = MyUtility.GetProperty(sr, "dNSHostName", "");
                            if (host == "") host = MyUtility.GetProperty(sr, "name", "");
                            ComputerWorker computer = new ComputerWorker(host);
                            computer.distinguishedName = dn;
                            computer.os = MyUtility.GetProperty(sr, "operatingSystem", "");
                            computer.lastLogonTimestamp = LdapDate(sr, "lastLogonTimestamp");
                            computer.domainId = domainId;
                            if (AddComputer(computer))
                            {
                                lock (DataCollection.adComputers)
                                {
                                    MyUtility.AddToUniqueList(DataCollection.adComputers, host);
                                    MyUtility.AddToUniqueList(DataCollection.adComputers, MyUtility.GetProperty(sr, "name", ""));
                                }
                            }
                        }
                    }
                }
                DataCollection.WriteToMainLog("AD: " + Count + " computers queued.", 0, true, true);
            }
            catch (Exception e)
            {
                DataCollection.adError = e.Message.Trim();
                DataCollection.StatusWrapper("AD:Failed: " + DataCollection.adError);
                DataCollection.WriteToMainLog("AD: " + e.Message, 0, true, true);
            }
            DataCollection.adComputersFinished = true;
        }

        /// <summary>
        /// Writes the domain (domains: names, password policy, linked policies), its users, groups, OUs and
        /// containers (ous, with the users, computers and groups each holds) and group policies (groupPolicies)
        /// into the run's database, each row with the domain's id, which it returns.
        /// </summary>
        public static int WriteDomainObjects(DirectoryEntry root, DirectoryEntry rootDse, string dc, string defaultNc)
        {
            SearchResult domain = FindAll(root, "(objectClass=domainDNS)", SearchScope.Base)[0];
            string shortName = "";
            using (DirectoryEntry config = MyUtility.GetDirectoryEntry("LDAP://" + rootDse.Properties["configurationNamingContext"].Value, dc, DataCollection.credsUserFq, DataCollection.credsPwd))
            {
                foreach (SearchResult cr in FindAll(config, "(&(objectClass=crossRef)(nCName=" + defaultNc + "))", SearchScope.Subtree))
                    shortName = MyUtility.GetProperty(cr, "nETBIOSName", "");
            }
            Dictionary<string, string> row = new Dictionary<string, string>();
            row["name"] = defaultNc.ToLower().Replace("dc=", "").Replace(",", ".");
            row["shortName"] = shortName;
            row["isWorkgroup"] = "False";
            row["distinguishedName"] = defaultNc;
            row["gplink"] = MyUtility.GetProperty(domain, "gPLink", "");
            long maxPwdAge = ToLong(MyUtility.GetProperty(domain, "maxPwdAge", ""));
            row["maxPwdAge"] = maxPwdAge < 0 && maxPwdAge != long.MinValue ? TimeSpan.FromTicks(-maxPwdAge).ToString() : "";
            foreach (string name in new string[] { "minPwdLength", "pwdHistoryLength", "lockoutThreshold" })
                row[name.ToLower()] = MyUtility.GetProperty(domain, name, "");
            int domainId = Insert("domains", row, -1);

            List<SearchResult> users = FindAll(root, "(&(objectClass=user)(!(objectClass=computer)))", SearchScope.Subtree);
            List<SearchResult> groups = FindAll(root, "(objectClass=group)", SearchScope.Subtree);
            // The names of the users, computers and groups, by distinguished name; each OU's and container's
            // objects of a kind, by the class each object is last named as.
            Dictionary<string, string> names = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, int>> held = new Dictionary<string, Dictionary<string, int>>();
            foreach (SearchResult sr in FindAll(root, "(objectClass=*)", SearchScope.Subtree))
            {
                string parent = MyUtility.GetStringAfter(MyUtility.GetProperty(sr, "distinguishedName", ""), ",").ToLower();
                List<string> classes = Values(sr, "objectClass");
                string kind = classes.LastOrDefault() ?? "";
                if (!held.ContainsKey(parent)) held[parent] = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                held[parent][kind] = (held[parent].ContainsKey(kind) ? held[parent][kind] : 0) + 1;
                if (!classes.Any(c => new string[] { "user", "group", "computer" }.Contains(c.ToLower()))) continue;
                string display = MyUtility.GetProperty(sr, "displayName", "");
                names[MyUtility.GetProperty(sr, "distinguishedName", "").ToLower()] = display != "" ? display : MyUtility.GetProperty(sr, "name", "");
            }

            foreach (SearchResult sr in users)
            {
                long flags = ToLong(MyUtility.GetProperty(sr, "userAccountControl", ""));
                long expires = ToLong(MyUtility.GetProperty(sr, "accountExpires", ""));
                row = new Dictionary<string, string>();
                row["name"] = MyUtility.GetProperty(sr, "sAMAccountName", "");
                row["displayname"] = names[MyUtility.GetProperty(sr, "distinguishedName", "").ToLower()];
                row["firstName"] = MyUtility.GetProperty(sr, "givenName", "");
                row["lastName"] = MyUtility.GetProperty(sr, "sn", "");
                foreach (string name in new string[] { "title", "company", "department", "description", "distinguishedName", "userPrincipalName" })
                    row[name] = MyUtility.GetProperty(sr, name, "");
                row["access"] = (flags & 2) != 0 ? "disabled" : "enabled";
                row["userAccountControl"] = flags.ToString();
                row["lastLogon"] = LdapDate(sr, "lastLogon");
                row["lastLogonTimestamp"] = LdapDate(sr, "lastLogonTimestamp");
                row["pwdlastset"] = LdapDate(sr, "pwdLastSet");
                row["pwdexpires"] = (flags & 0x10000) != 0 ? "false" : "true";
                row["accountExpires"] = LdapDate(sr, "accountExpires");
                row["accountExpired"] = (expires > 0 && expires != long.MaxValue && DateTime.FromFileTimeUtc(expires) < DateTime.UtcNow).ToString();
                row["memberof"] = String.Join(",", Values(sr, "memberOf").Select(g => MyUtility.GetStringBefore(g, ",").Substring(3)).ToArray());
                row["objectSid"] = Sid(sr);
                row["whenCreated"] = LdapDate(sr, "whenCreated");
                Insert("users", row, domainId);
            }

            foreach (SearchResult sr in groups)
            {
                long type = ToLong(MyUtility.GetProperty(sr, "groupType", ""));
                List<string> members = Values(sr, "member").Select(m => names.ContainsKey(m.ToLower()) ? names[m.ToLower()] : MyUtility.GetStringBefore(m, ",").Substring(3)).ToList();
                row = new Dictionary<string, string>();
                row["name"] = MyUtility.GetProperty(sr, "name", "");
                row["ou"] = OuPath(MyUtility.GetStringAfter(MyUtility.GetProperty(sr, "distinguishedName", ""), ","));
                row["type"] = ((type & 0x80000000) != 0 ? "Security" : "Distribution") + ((type & 4) != 0 ? " - Domain Local" : (type & 8) != 0 ? " - Universal" : " - Global");
                row["members"] = String.Join(",", members.ToArray());
                row["membersRaw"] = String.Join("|", members.ToArray());
                row["distinguishedName"] = MyUtility.GetProperty(sr, "distinguishedName", "");
                row["description"] = MyUtility.GetProperty(sr, "description", "");
                row["mail"] = MyUtility.GetProperty(sr, "mail", "");
                row["objectSid"] = Sid(sr);
                Insert("groups", row, domainId);
            }

            string[,] counts = { { "numUser", "user" }, { "numComputer", "computer" }, { "numGroup", "group" }, { "numContact", "contact" },
                { "numInetOrgPerson", "inetOrgPerson" }, { "numMsExchDynamicDistributionList", "msExchDynamicDistributionList" },
                { "numMsmqQueueAlias", "msMQ-Custom-Recipient" }, { "numPrinter", "printQueue" }, { "numSharedFolder", "volume" } };
            foreach (SearchResult sr in FindAll(root, "(|(objectClass=organizationalUnit)(objectClass=builtinDomain)(&(objectClass=container)(!(objectClass=groupPolicyContainer))))", SearchScope.Subtree))
            {
                string dn = MyUtility.GetProperty(sr, "distinguishedName", "");
                row = new Dictionary<string, string>();
                row["name"] = MyUtility.GetProperty(sr, "name", "");
                row["distinguishedname"] = dn;
                row["gplink"] = MyUtility.GetProperty(sr, "gPLink", "");
                row["isOU"] = Values(sr, "objectClass").Any(c => c.ToLower() == "organizationalunit").ToString();
                row["showinadvancedviewonly"] = (MyUtility.GetProperty(sr, "showInAdvancedViewOnly", "").ToLower() == "true").ToString();
                for (int i = 0; i < counts.GetLength(0); i++)
                    row[counts[i, 0]] = (held.ContainsKey(dn.ToLower()) && held[dn.ToLower()].ContainsKey(counts[i, 1]) ? held[dn.ToLower()][counts[i, 1]] : 0).ToString();
                Insert("ous", row, domainId);
            }

            foreach (SearchResult sr in FindAll(root, "(objectClass=groupPolicyContainer)", SearchScope.Subtree))
            {
                row = new Dictionary<string, string>();
                row["displayName"] = MyUtility.GetProperty(sr, "displayName", "");
                row["guid"] = MyUtility.GetProperty(sr, "name", "");
                row["distinguishedname"] = MyUtility.GetProperty(sr, "distinguishedName", "");
                row["whenCreated"] = LdapDate(sr, "whenCreated");
                row["whenChanged"] = LdapDate(sr, "whenChanged");
                row["flags"] = MyUtility.GetProperty(sr, "flags", "");
                row["versionNumber"] = MyUtility.GetProperty(sr, "versionNumber", "");
                row["gPCFileSysPath"] = MyUtility.GetProperty(sr, "gPCFileSysPath", "");
                Insert("groupPolicies", row, domainId);
            }
            DataCollection.WriteToMainLog("AD: " + defaultNc + ": " + users.Count + " users, " + groups.Count + " groups written.", 0, true, true);
            return domainId;
        }

        static List<SearchResult> FindAll(DirectoryEntry root, string filter, SearchScope scope)
        {
            using (DirectorySearcher searcher = new DirectorySearcher(root, filter))
            {
                searcher.SearchScope = scope;
                searcher.PageSize = 500;
                return searcher.FindAll().Cast<SearchResult>().ToList();
            }
        }

        static int Insert(string table, Dictionary<string, string> row, int domainId)
        {
            int key = -1;
            DataCollection.ndfSql.FieldsToDatabase(table, row, domainId >= 0 ? "domainId" : "", domainId, ref key);
            return key;
        }

        static List<string> Values(SearchResult sr, string name)
        {
            List<string> values = new List<string>();
            if (sr.Properties.Contains(name)) foreach (object o in sr.Properties[name]) values.Add(o.ToString());
            return values;
        }

        static long ToLong(string value)
        {
            long n;
            return long.TryParse(value, out n) ? n : 0;
        }

        /// <summary>An LDAP date as local time text: generalized time (whenCreated) or 100-ns intervals since 1601 (pwdLastSet); "" for none or never.</summary>
        public static string LdapDate(SearchResult sr, string name)
        {
            if (!sr.Properties.Contains(name) || sr.Properties[name].Count == 0) return "";
            object value = sr.Properties[name][0];
            if (value is DateTime) return ((DateTime)value).ToLocalTime().ToString();
            string text = value.ToString();
            DateTime date;
            if (text.EndsWith("Z") && DateTime.TryParseExact(text.Substring(0, Math.Min(14, text.Length)), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal, out date)) return date.ToString();
            long fileTime = ToLong(text);
            return fileTime <= 0 || fileTime == long.MaxValue ? "" : DateTime.FromFileTime(fileTime).ToString();
        }

        static string Sid(SearchResult sr)
        {
            if (!sr.Properties.Contains("objectSid") || !(sr.Properties["objectSid"][0] is byte[])) return "";
            return new System.Security.Principal.SecurityIdentifier((byte[])sr.Properties["objectSid"][0], 0).ToString();
        }

        /// <summary>"OU=East,OU=Sales,DC=corp" as the path Sales/East; "" for the domain itself.</summary>
        static string OuPath(string dn)
        {
            List<string> parts = dn.Split(',').Where(p => !p.Trim().ToLower().StartsWith("dc=")).Select(p => MyUtility.GetStringAfter(p, "=")).ToList();
            parts.Reverse();
            return String.Join("/", parts.ToArray());
        }

        /// <summary>
        /// True when no domain is asked for, or the entry's domain is wanted and its OU is one of
        /// the wanted OUs (or none is listed). OUs are compared as the end of the entry's
        /// distinguished name, without case.
        /// </summary>
        public static bool WantedDn(string namingContext, string dn)
        {
            if (DataCollection.wantedDomains.Count == 0) return true;
            string domainName = namingContext.ToLower().Replace("dc=", "").Replace(",", ".");
            foreach (WantedDomain wanted in DataCollection.wantedDomains)
            {
                if (wanted.domainName.ToLower() != domainName) continue;
                if (wanted.ouList.Count == 0) return true;
                foreach (string ou in wanted.ouList)
                {
                    if (dn.ToLower().EndsWith(ou.ToLower())) return true;
                }
            }
            return false;
        }
    }
}
