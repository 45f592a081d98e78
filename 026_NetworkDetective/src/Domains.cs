using System;
using System.Collections.Generic;
using System.DirectoryServices;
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
                    using (DirectoryEntry root = MyUtility.GetDirectoryEntry("LDAP://" + (dc != "" ? dc + "/" : "") + defaultNc, dc, DataCollection.credsUserFq, DataCollection.credsPwd))
                    using (DirectorySearcher searcher = new DirectorySearcher(root, "(objectCategory=computer)"))
                    {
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
                            computer.lastLogonTimestamp = MyUtility.GetProperty(sr, "lastLogonTimestamp", "");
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
