/*
 * Builds report data from the assessment SQLite database: domain groups with nested members
 * flattened into plain member lists, a map from MAC address to IPs and hostnames, cloud service
 * use per computer, computers reached through a network device's gateway, printer counts and
 * per-computer sensitive-data findings. Both group methods run one pipeline: read the raw member
 * strings, move entries that name other groups into groupList, then merge nested members through
 * the recursive ProcessGroupMembers. GetMacAddressMapping2 fills the macAddressMapping2 field
 * once, feeding each source through AddMacAddresses2 and GetAllHostnamesForIp. Most queries are
 * built as SQL text, with string values passed through EscapeSqlLiteral, and many steps swallow
 * exceptions and return partial results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Portal.DataExplore.DataDetails;
using NetworkAssessment.Reports.Portal;
using System.Text.RegularExpressions;
using ComplianceMonitor.Core.Models;
using NetworkAssessment.SQLite.Data.Helpers;
using NetworkAssessment.SQLite.Data.Interfaces;
using Autofac;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// AssessmentData contains the collection of database queries to bring back the underlying data for the website.
    /// </summary>
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns every group of the domain, each with memberList holding its flattened non-group
        /// members (nested groups included, distinct ignoring case) and groupList holding the names
        /// of directly contained groups, both sorted. It makes four passes over a SortedDictionary
        /// keyed by group id: load the rows, map names to ids, move group names from memberList to
        /// groupList, then expand nested groups.
        /// </summary>
        public List<CachedGroup> GetGroupsAndMembers(int domainId)
        {
            Boolean hasDescriptionField = false;

            DataTable t = new DataTable();
            // Reads a single row with select * only to learn whether the groups table has a
            // description column, so the next query can select that column or leave it out.
            db.GetDataTable("select * from groups where domainID = " + domainId.ToString() + " limit 1", ref t);
            if(t.Columns.Contains("description"))
            {
                hasDescriptionField = true;
            }


            if(hasDescriptionField)
            {
                db.GetDataTable("select id, name, ou, membersRaw, description from groups where domainID = " + domainId.ToString() + " order by id", ref t);
            }
            else
            {
                db.GetDataTable("select id, name, ou, membersRaw from groups where domainID = " + domainId.ToString() + " order by id", ref t);
            }

            // Keyed by id, so every later pass walks the groups in ascending id order.
            SortedDictionary<int, CachedGroup> groupCache = new SortedDictionary<int, CachedGroup>();

            foreach(DataRow r in t.Rows)
            {
                CachedGroup g = new CachedGroup();
                g.id = SQLiteDatabase.GetIntFromDataRow(r, "id");
                g.name = SQLiteDatabase.GetStringFromDataRow(r, "name");
                g.ou = SQLiteDatabase.GetStringFromDataRow(r, "ou");
				
                // hasDescription tells consumers whether description was read from the table or
                // never read at all.
                if (hasDescriptionField)
                {
                    g.description = SQLiteDatabase.GetStringFromDataRow(r, "description");
                    g.hasDescription = true;
                }

				// membersRaw is a '|'-separated list; for example "userA|krbtgt|Admins" yields the
				// entries userA and Admins, because the check below drops krbtgt in any letter
				// case.
				string rawMembers = SQLiteDatabase.GetStringFromDataRow(r, "membersRaw").Trim();
                // An empty membersRaw leaves memberList as CachedGroup constructed it.
                if(rawMembers != "")
                {
					//Also, makes sure no duplicates in member list
					HashSet<string> members = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
					// The set compares ordinally ignoring case, so "Admin" and "ADMIN" collapse
					// into one entry and the spelling seen first is kept.
					foreach (string m in rawMembers.Split(new char[] { '|' }))
					{
						//Skip krbtgt account
						if (m.ToLower() == "krbtgt")
						{
							continue;
						}

						// Names that NdHelper.IsSystemUser accepts, called with an empty second
						// argument, are also left out of the membership.
						if (NetworkDetectiveHelper.NdHelper.IsSystemUser(m, ""))
						{
							continue;
						}

						members.Add(m);
					}
                    // memberList is replaced by a new list in the set's order, which carries no
                    // meaning until the sort at the end.
                    g.memberList = members.ToList();
                }
                // Add throws if two rows share an id.
                groupCache.Add(g.id, g);
            }

            //Get the mapping for group name to id
            Dictionary<String, int> groupMapping = new Dictionary<string, int>();
            // When two groups share a name, the lowest id wins because the cache is walked in id
            // order. Keys compare case-sensitively, so a member entry counts as a nested group
            // only if it matches a group name exactly.
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                if (!groupMapping.ContainsKey(kvp.Value.name))
                {
                    groupMapping.Add(kvp.Value.name, kvp.Value.id);
                }
            }

            //We need to split out the user accounts and the groups. This code runs through the user account list - foreach on group - and checks that name against the 
            //group list and moves it from one to the other as appropriate
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                // Matches are collected and removed after the inner loop because removing items
                // from memberList while enumerating it would throw.
                List<String> processedItems = new List<string>();
                foreach (String memberName in kvp.Value.memberList)
                {
                    try
                    {
                        // Example: group A with members [userA, B], where B is a group name, ends
                        // with memberList [userA] and groupList [B].
                        if (groupMapping.ContainsKey(memberName))
                        {
                            kvp.Value.groupList.Add(memberName);
                            processedItems.Add(memberName);
                        }
                    }
                    catch
                    {
                    }
                }
                // List.Remove deletes only the first occurrence, which is enough once memberList
                // holds no exact duplicates.
                foreach (String memberName in processedItems)
                {
                    try
                    {
                        kvp.Value.memberList.Remove(memberName);
                    }
                    catch
                    {
                    }
                }
            }

            //Now, with all of that stuff in place, handle the nested groups. This code only brings back a tree-flattened list of users. 
            //In other words, it's an accurate list of all users in the group - it doesn't involve iterating through each of the nested other groups
            List<String> processedGroupList = new List<string>();
            // processedGroupList is shared by the whole recursion for one top-level group and
            // cleared after it, so each group starts with an empty visited list.
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                try
                {
                    foreach (String name in kvp.Value.groupList)
                    {
                        // Each direct child group is expanded in turn, and the members gained
                        // include those of deeper groups because ProcessGroupMembers recurses.
                        ProcessGroupMembers(groupCache, groupMapping, name, kvp.Value, processedGroupList);
                    }
                }
                catch
                {
                }
                // Both lists are sorted with the default string comparer only after expansion,
                // because each merge replaces memberList with an unsorted list.
                kvp.Value.groupList.Sort();
                kvp.Value.memberList.Sort();
                processedGroupList.Clear();
            }


            // The returned order comes from CachedGroupComparer, not from the id order of the
            // cache.
            List<CachedGroup> ret = new List<CachedGroup>();
            ret.AddRange(groupCache.Values);
            CachedGroupComparer comparer = new CachedGroupComparer();
            ret.Sort(comparer);
            return ret;
        }

        /// <summary>
        /// Runs the same pipeline as GetGroupsAndMembers, with three differences: it first makes
        /// sure an index on groups.name exists, its query leaves out the groups named Domain
        /// Computers and Domain Users, and it filters duplicate member entries with a
        /// case-sensitive List.Contains instead of a case-insensitive set.
        /// </summary>
        public List<CachedGroup> GetGroupsAndMembersTooManyAdminsIssue(int domainId)
        {
            _databaseHelper.CreateIndexIfNotExists("groups", new string[] { "name" });

            Boolean hasDescriptionField = false;

            DataTable t = new DataTable();
            db.GetDataTable("select * from groups where domainID = " + domainId.ToString() + " limit 1", ref t);
            if (t.Columns.Contains("description"))
            {
                hasDescriptionField = true;
            }


            if (hasDescriptionField)
            {
                // The two excluded groups never enter groupMapping, so a group that lists one of
                // them keeps that name as an ordinary member entry instead of inheriting its
                // members.
                db.GetDataTable("select id, name, ou, membersRaw, description from groups where domainID = " + domainId.ToString() + " and name not in ('Domain Computers', 'Domain Users') order by id", ref t);
            }
            else
            {
                db.GetDataTable("select id, name, ou, membersRaw from groups where domainID = " + domainId.ToString() + " and name not in ('Domain Computers', 'Domain Users') order by id", ref t);
            }

            SortedDictionary<int, CachedGroup> groupCache = new SortedDictionary<int, CachedGroup>();

            foreach (DataRow r in t.Rows)
            {
                CachedGroup g = new CachedGroup();
                g.id = SQLiteDatabase.GetIntFromDataRow(r, "id");
                g.name = SQLiteDatabase.GetStringFromDataRow(r, "name");
                g.ou = SQLiteDatabase.GetStringFromDataRow(r, "ou");

                if (hasDescriptionField)
                {
                    g.description = SQLiteDatabase.GetStringFromDataRow(r, "description");
                    g.hasDescription = true;
                }

                string rawMembers = SQLiteDatabase.GetStringFromDataRow(r, "membersRaw").Trim();
                if (rawMembers != "")
                {
                    foreach (string m in rawMembers.Split(new char[] { '|' }))
                    {
                        //Skip krbtgt account
                        if (m.ToLower() == "krbtgt")
                        {
                            continue;
                        }

                        if (NetworkDetectiveHelper.NdHelper.IsSystemUser(m, ""))
                        {
                            continue;
                        }

                        // List.Contains compares case-sensitively, so "Admin" and "admin" both
                        // stay at this stage.
                        if(!g.memberList.Contains(m))
                        {
                            g.memberList.Add(m);
                        }
                    }
                }
                groupCache.Add(g.id, g);
            }

            //Get the mapping for group name to id
            Dictionary<String, int> groupMapping = new Dictionary<string, int>();
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                if (!groupMapping.ContainsKey(kvp.Value.name))
                {
                    groupMapping.Add(kvp.Value.name, kvp.Value.id);
                }
            }

            // Same split as in GetGroupsAndMembers: any entry whose exact text is a group name
            // moves to groupList.
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                List<String> processedItems = new List<string>();
                foreach (String memberName in kvp.Value.memberList)
                {
                    try
                    {
                        if (groupMapping.ContainsKey(memberName))
                        {
                            kvp.Value.groupList.Add(memberName);
                            processedItems.Add(memberName);
                        }
                    }
                    catch
                    {
                    }
                }
                foreach (String memberName in processedItems)
                {
                    try
                    {
                        kvp.Value.memberList.Remove(memberName);
                    }
                    catch
                    {
                    }
                }
            }

            //Now, with all of that stuff in place, handle the nested groups. This code only brings back a tree-flattened list of users. 
            //In other words, it's an accurate list of all users in the group - it doesn't involve iterating through each of the nested other groups
            List<String> processedGroupList = new List<string>();
            // For a group with at least one nested group, the merge rebuilds memberList through a
            // case-insensitive set, so case variants among its direct members collapse as well.
            // Groups without nested groups keep those variants.
            foreach (KeyValuePair<int, CachedGroup> kvp in groupCache)
            {
                try
                {
                    foreach (String name in kvp.Value.groupList)
                    {
                        ProcessGroupMembers(groupCache, groupMapping, name, kvp.Value, processedGroupList);
                    }
                }
                catch
                {
                }
                kvp.Value.groupList.Sort();
                kvp.Value.memberList.Sort();
                processedGroupList.Clear();
            }


            List<CachedGroup> ret = new List<CachedGroup>();
            ret.AddRange(groupCache.Values);
            CachedGroupComparer comparer = new CachedGroupComparer();
            ret.Sort(comparer);
            return ret;
        }

        /// <summary>
        /// Merges the members of the group named groupName into cg, then recurses into that group's
        /// own nested groups, so cg ends up with every member reachable below it.
        /// processedGroupList stops cycles: if A contains B and B contains A, expanding A merges B,
        /// recurses into A once (adding nothing new), then finds B already visited and returns.
        /// </summary>
        private void ProcessGroupMembers(SortedDictionary<int, CachedGroup> sd, Dictionary<string, int> groupMapping, string groupName, CachedGroup cg, List<string> processedGroupList)
        {
            // Any exception is swallowed. The branch stops there, and members merged before the
            // failure stay in cg.
            try
            {
                int id = groupMapping[groupName];
                CachedGroup cg2 = sd[id];

                // The union goes through a case-insensitive set, so a member reached by several
                // paths appears once. cg.memberList is then replaced by a new unsorted list.
                HashSet<string> existingMembers = new HashSet<string>(cg.memberList, StringComparer.OrdinalIgnoreCase);
                existingMembers.UnionWith(cg2.memberList);
                cg.memberList = existingMembers.ToList();
                // The name is recorded before recursing, so any path that leads back to this group
                // is cut off.
                processedGroupList.Add(groupName);

                foreach (String name in cg2.groupList)
                {
                    if (!processedGroupList.Contains(name))
                    {
                        ProcessGroupMembers(sd, groupMapping, name, cg, processedGroupList);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds groups whose members column holds the user's display name as a comma-and-space
        /// separated entry. The three LIKE patterns match the name at the start ("Name,..."), at
        /// the end ("..., Name") or in the middle ("..., Name,..."), and SQLite LIKE ignores case
        /// for ASCII letters. Errors are written to the console and the list collected so far is
        /// returned, possibly empty.
        /// </summary>
        public List<Group> GetGroupNamesForUser(User user)
        {
            List<Group> groups = new List<Group>();
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable(string.Format("SELECT name, ou, type FROM groups WHERE domainID = {0} AND (members like '{1},%' OR members like '%, {1}' OR members like '%, {1},%') ORDER BY name", user.DomainId, EscapeSqlLiteral(user.DisplayName)), ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    groups.Add(new Group(row));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error getting group names for user");
                Console.WriteLine(ex);
            }
            return groups;
        }

        /// <summary>
        /// Loads the rows of the groups table ordered by name and splits each members column on
        /// commas into User objects that carry only a trimmed DisplayName.
        /// </summary>
        public List<Group> GetAllGroupsWithMembersForDomain(int domainId)
        {
            List<Group> groups = new List<Group>();
            DataTable dt = new DataTable();
            db.GetDataTable("SELECT name, ou, type, members FROM groups ORDER BY name", ref dt);

            foreach (DataRow row in dt.Rows)
            {
                var group = new Group(row);
                // Example: "userA, userB" becomes two Users, userA and userB, once Trim removes
                // the space left after the split.
                group.Members = SQLiteDatabase.GetStringFromDataRow(row, "members")
                    .Split(',')
                    .Select(displayName => new User()
                    {
                        DisplayName = displayName.Trim()
                    })
                    .ToList();
                groups.Add(group);
            }

            return groups;
        }

        /// <summary>
        /// Builds, once, a map from normalized MAC address to the IPv4 addresses seen for it, each
        /// IP paired with the hostnames known for it. Sources are read in a fixed order: NICs of
        /// known computers, then scanRecords, then mibIpToMac. An IP already recorded for a MAC
        /// keeps its first hostname lookup. Each source has its own try block, so a failing query
        /// skips only that source.
        /// </summary>
        public Dictionary<string, MacAddressMap2> GetMacAddressMapping2()
        {
            // The field acts as a cache: once it holds any entry, the stored map is returned
            // without reading the database again.
            if (macAddressMapping2.Count > 0)
                return macAddressMapping2;

            //Mac address mapping to IP - new mechanism
            List<string> domainList = new List<string>();
            try
            {
                //First, get all of the domains
                domainList = db.GetList("select name from domains");

                // Domain names are uppercased so that GetAllHostnamesForIp can skip DNS A records
                // whose hostname is a domain name.
                for (int i = 0; i < domainList.Count; i++)
                {
                    domainList[i] = domainList[i].ToUpper();
                }
            }
            catch { }

            //Get the hardware addresses along with names for named computers
            try
            {
                //First, the computers
                DataTable dt = new DataTable();

                // retrieve macAddresses from nics table
                db.GetDataTable("select a.ipAddresses, a.macAddress from nics as a join computers as b on (a.computerId = b.id) where macAddress <> '' and macAddress not like 'unknown'", ref dt);

                // The rows come from a join that keeps only NICs belonging to a computers row,
                // with empty MACs and those LIKE 'unknown' (ASCII case ignored) filtered out.
                // AddMacAddresses2 repeats that filter.
                foreach (DataRow dr in dt.Rows)
                {
                    string ipAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
                    string macAddress = SQLiteDatabase.GetStringFromDataRow(dr, "macAddress");
                    AddMacAddresses2(macAddress, ipAddresses, domainList);
                }
            }
            catch { }

            //Now, scanRecords
            try
            {
                DataTable dt = new DataTable();

                // The ip column goes through the same list handling in AddMacAddresses2 as
                // ipAddresses does above.
                db.GetDataTable("select ip, macAddress from scanRecords where macAddress <> ''", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string ipAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ip");
                    string macAddress = SQLiteDatabase.GetStringFromDataRow(dr, "macAddress");
                    AddMacAddresses2(macAddress, ipAddresses, domainList);
                }
            }
            catch { }

            //Now mibIpToMac
            try
            {
                DataTable dt = new DataTable();

                db.GetDataTable("select distinct mac from mibIpToMac", ref dt);

                foreach (DataRow dr in dt.Rows)
                {
                    string macAddress = SQLiteDatabase.GetStringFromDataRow(dr, "mac");

                    List<string> ips = new List<string>();
                    DataTable ipTable = new DataTable();
                    // For each distinct MAC a second query collects its distinct IPs.
                    db.GetDataTable("select distinct ip from mibIpToMac where mac = '" + EscapeSqlLiteral(macAddress) + "'", ref ipTable);
                    foreach (DataRow ipRow in ipTable.Rows)
                    {
                        string destinationIp = SQLiteDatabase.GetStringFromDataRow(ipRow, "ip");
                        ips.Add(destinationIp);
                    }

                    // The IPs are joined with commas, the separator AddMacAddresses2 splits on.
                    string ipList = string.Join(",", ips);

                    AddMacAddresses2(macAddress, ipList, domainList);
                }
            }
            catch { }

            //Now, sort the ipToHostname lists
            try
            {
                // Only maps with two or more IPs are reordered. Dictionary has no in-place sort,
                // so a new dictionary is filled with the keys in StringComparerByIp order and
                // replaces the old one.
                StringComparerByIp sc = new StringComparerByIp();
                foreach (KeyValuePair<string, MacAddressMap2> kvp in macAddressMapping2)
                {
                    if (kvp.Value.ipToHostname.Count > 1)
                    {
                        List<string> ips = kvp.Value.ipToHostname.Keys.ToList();
                        ips.Sort(sc);
                        Dictionary<string, string> replacement = new Dictionary<string, string>();
                        foreach (string ip in ips)
                        {
                            replacement.Add(ip, kvp.Value.ipToHostname[ip]);
                        }
                        kvp.Value.ipToHostname = replacement;
                    }
                }
            }
            catch { }

            return macAddressMapping2;
        }

        /// <summary>
        /// Adds one MAC and its IP list to macAddressMapping2. The MAC is uppercased and its colons
        /// become dashes, so "aa:bb:cc:dd:ee:ff" and "AA-BB-CC-DD-EE-FF" share one entry. The entry
        /// is created even when no usable address remains, which can leave ipToHostname empty.
        /// </summary>
        public void AddMacAddresses2(string mac, string ip, List<string> domainList)
        {
            if (mac == "" || mac.ToUpper() == "UNKNOWN")
                return;
            mac = mac.ToUpper().Replace(":", "-");
            if (!macAddressMapping2.ContainsKey(mac))
            {
                MacAddressMap2 ma = new MacAddressMap2();
                ma.mac = mac;
                macAddressMapping2.Add(ma.mac, ma);
            }

            //Right now, only IPv4 is supported in the reports (IPv6 not available). So, 
            //We'll remove IPv6 addresses from that list
            string ips = GetOnlyIpV4Addresses(ip.Replace(";", ",")).Replace(" ", "");
            // Semicolons become commas before GetOnlyIpV4Addresses runs, and spaces are stripped
            // from its result before the split on commas.
            if (ips != "")
            {
                foreach (string ip2 in ips.Split(new char[] { ',' }))
                {
                    // The first lookup for an IP under this MAC wins. Its hostnames are stored as
                    // one ", "-joined string, which is empty when none was found.
                    if (!macAddressMapping2[mac].ipToHostname.ContainsKey(ip2))
                    {
                        List<string> hostnames = GetAllHostnamesForIp(ip2, domainList);
                        macAddressMapping2[mac].ipToHostname.Add(ip2, string.Join(", ", hostnames.ToArray()));
                    }
                }
            }
        }

        /// <summary>
        /// Collects short, uppercased hostnames for one IP from three tables in order: computers,
        /// scanRecords and dnsArecords. A hostname equal to the IP text itself is skipped. One try
        /// block covers all three queries, so an exception keeps the names gathered so far and
        /// skips the remaining sources.
        /// </summary>
        public List<string> GetAllHostnamesForIp(string ip, List<string> domainList)
        {
            List<string> hostnames = new List<string>();
            //Get hostnames from computers, scanRecords and dnsArecords
            try
            {
                DataTable dt = new DataTable();
                // The four conditions match a comma-separated ipAddresses value that is the IP
                // alone, or that has it at the start, middle or end. The IP first passes through
                // GetIpWildcardInBetween.
                string sql = string.Format("select name from computers where ipAddresses = '{0}' or ipAddresses like '{0},%' or ipAddresses like '%,{0},%' or ipAddresses like '%,{0}'", EscapeSqlLiteral(GetIpWildcardInBetween(ip)));
                db.GetDataTable(sql, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    string hostname = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    if (hostname != ip)
                    {
                        AddToUniqueHostnameList(hostname, hostnames);
                    }
                }
                // Clear drops the previous rows before the table is reused for the next query.
                dt.Clear();
                sql = string.Format("select hostname from scanRecords where ip = '{0}'", EscapeSqlLiteral(ip));
                db.GetDataTable(sql, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    string hostname = SQLiteDatabase.GetStringFromDataRow(dr, "hostname");
                    if (hostname != ip)
                    {
                        AddToUniqueHostnameList(hostname, hostnames);
                    }
                }
                dt.Clear();
                sql = string.Format("select hostname from dnsArecords where ip = '{0}'", EscapeSqlLiteral(ip));
                db.GetDataTable(sql, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    string hostname = SQLiteDatabase.GetStringFromDataRow(dr, "hostname");
                    if (hostname != ip)
                    {
                        // A DNS hostname that, uppercased, equals a name in domainList is skipped.
                        if (domainList.Contains(hostname.ToUpper()))
                            continue;
                        AddToUniqueHostnameList(hostname, hostnames);
                    }
                }
            }
            catch { }
            return hostnames;
        }

        /// <summary>
        /// Uppercases and trims hn and ignores it if empty. Dotted names pass through
        /// Utility.GetStringBefore, and the result is added only if that final form is not already
        /// in the list, so entries that differ only in case or surrounding spaces become one.
        /// </summary>
        public static void AddToUniqueHostnameList(string hn, List<string> list)
        {
            hn = hn.ToUpper().Trim();
            if (hn == "")
            {
                return;
            }

            if (hn.Contains("."))
                hn = Utility.GetStringBefore(hn, ".");

            if (!list.Contains(hn))
            {
                list.Add(hn);
            }
        }

        /// <summary>
        /// Returns one CloudService per provider that has at least one computer, in a fixed order,
        /// leaving out providers with none. Five of the id lists start from computers with a
        /// matching installed application or service. Each cloudUrls row then adds its computer to
        /// the first list whose host text appears in its matchingRegex.
        /// </summary>
        public List<CloudService> GetCloudServices()
        {
            List<CloudService> ret = new List<CloudService>();
            List<int> googleDrive = GetComputerIdsWithApplicationOrService(new List<string>() { "Google Drive" });
            List<int> dropbox = GetComputerIdsWithApplicationOrService(new List<string>() { "Dropbox" });
            List<int> box = GetComputerIdsWithApplicationOrService(new List<string>() { "Box Sync" });
            List<int> onedrive = GetComputerIdsWithApplicationOrService(new List<string>() { "Microsoft OneDrive" });
            List<int> idrive = GetComputerIdsWithApplicationOrService(new List<string>() { "IDrive Version - 6.0" });

            List<int> salesForce = new List<int>();
            List<int> gmail = new List<int>();
            List<int> o365 = new List<int>();

            try
            {
                DataTable dt = new DataTable();
                string sql = "select id, computerId, matchingRegex from cloudUrls";
                db.GetDataTable(sql, ref dt);
                foreach(DataRow dr in dt.Rows)
                {
                    int computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                    string regex = SQLiteDatabase.GetStringFromDataRow(dr, "matchingRegex");
                    // The else-if chain puts each row into at most one list. A matchingRegex
                    // containing two of these host strings counts only for the one tested first.
                    if(regex.Contains("login.salesforce.com"))
                    {
                        salesForce.Add(computerId);
                    }
                    else if(regex.Contains("drive.google.com"))
                    {
                        googleDrive.Add(computerId);
                    }
                    else if(regex.Contains("mail.google.com"))
                    {
                        gmail.Add(computerId);
                    }
                    else if(regex.Contains("outlook.office.com") || regex.Contains("outlook.office365.com"))
                    {
                        o365.Add(computerId);
                    }
                    else if(regex.Contains("dropbox.com"))
                    {
                        dropbox.Add(computerId);
                    }
                    else if(regex.Contains("onedrive.live.com"))
                    {
                        onedrive.Add(computerId);
                    }
                    else if(regex.Contains("app.box.com"))
                    {
                        box.Add(computerId);
                    }
                    else if (regex.Contains("idrive.com"))
                    {
                        idrive.Add(computerId);
                    }
                }
                dt.Clear();
            }
            catch(Exception)
            {
            }
            // Each service gets full computer records at the Base level of detail from
            // GetComputersDetails.
            if(salesForce.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "Salesforce",
                    ServiceType = "CRM",
                };
                cs.Computers = GetComputersDetails(salesForce, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if(o365.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "Office 365",
                    ServiceType = "Email",
                };
                cs.Computers = GetComputersDetails(o365, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if(gmail.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "Google Apps (gmail)",
                    ServiceType = "Email",
                };
                cs.Computers = GetComputersDetails(gmail, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if (onedrive.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "OneDrive",
                    ServiceType = "Remote File Sync",
                };
                cs.Computers = GetComputersDetails(onedrive, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if (googleDrive.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "Google Drive",
                    ServiceType = "Remote File Sync",
                };
                cs.Computers = GetComputersDetails(googleDrive, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if (dropbox.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "DropBox",
                    ServiceType = "Remote File Sync",
                };
                cs.Computers = GetComputersDetails(dropbox, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            if (box.Count > 0)
            {
                CloudService cs = new CloudService()
                {
                    Name = "Box",
                    ServiceType = "Remote File Sync",
                };
                cs.Computers = GetComputersDetails(box, AssessmentData.ComputerParts.Base);
                ret.Add(cs);
            }
            return ret;
        }

        /// <summary>
        /// Calls GetComputerDetails once per id and keeps the input order, so repeated ids give
        /// repeated entries.
        /// </summary>
        public List<Computer> GetComputersDetails(List<int> computerIds, AssessmentData.ComputerParts parts)
        {
            List<Computer> ret = new List<Computer>();

            foreach (int id in computerIds)
            {
                Computer cm = GetComputerDetails(id, parts);
                ret.Add(cm);
            }

            return ret;
        }

        /// <summary>
        /// Returns the ids of NICs whose gateway is one of the device's IPs, leaving out NICs whose
        /// MAC appears in the device's MibMacToPort table. Ids are distinct across all the device's
        /// IPs and kept in first-seen order. An exception returns what was found so far.
        /// </summary>
        public List<int> GetGatewayConnectionNicIdsNotInDevicePortMapping(NetworkDevice networkDevice)
        {
            List<int> nicIds = new List<int>();
            // The MIB values for the device's scan record are loaded before the loop, which reads
            // scanRecord.MibMacToPort.
            try
            {
                //Get MAC to Port mapping for this device
                GetAllMibValuesForDevice(networkDevice.scanRecord);
                DataTable router = new DataTable();
                foreach (string ip in networkDevice.ipList)
                {
                    router.Clear();
                    string sql = "select id from nics where gateway = '" + EscapeSqlLiteral(ip) + "'";
                    if (networkDevice.scanRecord.MibMacToPort.Count > 0)
                    {
                        List<string> macs = networkDevice.scanRecord.MibMacToPort.Keys.ToList();
                        // Each key has its dashes replaced by colons and is uppercased before the
                        // comparison with nics.macAddress, so aa-bb-cc-dd-ee-ff is tested as
                        // AA:BB:CC:DD:EE:FF. The first key opens the NOT IN list and the loop
                        // appends the rest.
                        sql += " and macAddress not in ('" + EscapeSqlLiteral(macs[0].Replace("-", ":").ToUpper()) + "'";
                        for (int i = 1; i < networkDevice.scanRecord.MibMacToPort.Keys.Count; i++)
                        {
                            sql += ",'" + EscapeSqlLiteral(macs[i].Replace("-", ":").ToUpper()) + "'";
                        }
                        sql += ")";

                    }

                    // The Contains check keeps nicIds free of repeats when a NIC is returned for
                    // more than one device IP.
                    List<int> listOfNics = db.GetIntList(sql);
                    foreach (int nicId in listOfNics)
                    {
                        if (!nicIds.Contains(nicId))
                        {
                            nicIds.Add(nicId);
                        }
                    }
                }
            }
            catch { }
            return nicIds;
        }

        /// <summary>
        /// Groups the computers behind the device's gateway NICs by name, each with its best OS
        /// string and one GatewayConnectionComputerNic per distinct MAC. Returns an empty map when
        /// no NIC qualifies, and keys are kept sorted by name.
        /// </summary>
        public SortedDictionary<string, GatewayConnectionComputer> GetGatewayConnectionComputersForDevice(NetworkDevice networkDevice)
        {
            SortedDictionary<string, GatewayConnectionComputer> computerList = new SortedDictionary<string, GatewayConnectionComputer>();
            List<int> nicIds = GetGatewayConnectionNicIdsNotInDevicePortMapping(networkDevice);

            // With no qualifying NIC, no computer query runs.
            if (nicIds.Count < 1)
            {
                return computerList;
            }

            DataTable table = new DataTable();

            // sfHackNecessary becomes true only when the query that also selects osReleaseId
            // succeeds. If that query throws, the same query without the column runs instead.
            bool sfHackNecessary = false;
            try
            {
                //SF HACK x2, 2019-09-10
                string sql = "select a.id, upper(a.name) name, upper(a.rrComputerName) rrname, b.ipAddresses, b.macAddress, b.gateway, b.netmask, a.os, a.osVersionFromRegistry, a.caption, a.osReleaseId from computers as a join nics as b on (a.id = b.computerId) where b.id in (" + String.Join<int>(",", nicIds.ToArray()) + ") order by a.name COLLATE NOCASE ASC";
                db.GetDataTable(sql, ref table);
                sfHackNecessary = true;
            }
            catch(Exception)
            {
            }
            if(!sfHackNecessary)
            {
                string sql = "select a.id, upper(a.name) name, upper(a.rrComputerName) rrname, b.ipAddresses, b.macAddress, b.gateway, b.netmask, a.os, a.osVersionFromRegistry, a.caption from computers as a join nics as b on (a.id = b.computerId) where b.id in (" + String.Join<int>(",", nicIds.ToArray()) + ") order by a.name COLLATE NOCASE ASC";
                db.GetDataTable(sql, ref table);
            }

            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string rrName = SQLiteDatabase.GetStringFromDataRow(row, "rrname");
                string ips = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
                // MACs are kept in dash form here, the same form AddMacAddresses2 uses.
                string mac = SQLiteDatabase.GetStringFromDataRow(row, "macAddress").Replace(":", "-");
                string gateway = SQLiteDatabase.GetStringFromDataRow(row, "gateway");
                string netmasks = SQLiteDatabase.GetStringFromDataRow(row, "netmask");
                string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
                string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
				string osCaption = SQLiteDatabase.GetStringFromDataRow(row, "caption");

                //Split the ips and netmasks
                string[] ipList = ips.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] netmaskList = netmasks.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                List<string> parsedIps = new List<string>();
                List<string> parsedNetmasks = new List<string>();

                foreach (string ip in ipList)
                {
                    if (!ip.Contains(":"))
                    {
                        parsedIps.Add(ip);
                    }
                }
                foreach (string netmask in netmaskList)
                {
                    if (netmask.Contains("."))
                    {
                        parsedNetmasks.Add(netmask);
                    }
                }

                // When the computer's name is itself an IP address and rrname is not empty, rrname
                // becomes the key instead. The query returns both uppercased.
                if (Utility.IsValidIP(name) && rrName != "")
                    name = rrName;

                // The record and its OS are set only from the first row for a name. Later rows for
                // the same name only add NICs.
                if (!computerList.ContainsKey(name))
                {
                    computerList.Add(name, new GatewayConnectionComputer());
                    computerList[name].name = name;

					string osReleaseId = "";
					// osReleaseId is read inside a try block because the fallback query does not
					// select that column. displayVersion is read the same way, and a failed read
					// leaves the value empty.
					try
					{
						osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
					}
					catch (Exception)
					{
					}
					string displayVersionFomeRegistry = "";
					try
					{
						displayVersionFomeRegistry = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
					}
					catch(Exception)
					{
					}
					
                    computerList[name].os = GetBestComputerOs(os, osVersionFromRegistry, osCaption, osReleaseId, displayVersionFomeRegistry);
                }

                // A MAC already recorded for this computer is skipped, so a row repeating the same
                // NIC adds nothing.
                if (computerList[name].macList.Contains(mac))
                {
                    continue;
                }

                computerList[name].macList.Add(mac);
                GatewayConnectionComputerNic nic = new GatewayConnectionComputerNic();
                nic.gateway = gateway;
                nic.macAddress = mac;
                // Several addresses or masks are shown joined with ", ".
                nic.ips = String.Join(", ", parsedIps.ToArray());
                nic.netmasks = String.Join(", ", parsedNetmasks.ToArray());
                computerList[name].nics.Add(nic);
            }

            return computerList;
        }
        /// <summary>
        /// Maps a group policy flags value to text. The values behave as two bits: 1 marks user
        /// settings disabled, 2 computer settings disabled and 3 both, while any value outside 0 to
        /// 3 gives "Unknown".
        /// </summary>
        public string GetGroupPolicySettingFromFlags(int flags)
        {
            if (flags == 0)
            {
                return "Enabled";
            }
            else if (flags == 1)
            {
                return "User configuration settings disabled";
            }
            else if (flags == 2)
            {
                return "Computer configuration settings disabled";
            }
            else if (flags == 3)
            {
                return "All settings disabled";
            }
            else
            {
                return "Unknown";
            }
        }


        /// <summary>
        /// Counts printers by building the full printer details through
        /// DataExploreReport.GetPrintersDetails. It then adds the TotalPrinters of each WMI and
        /// SNMP domain entry and the number of shared printer entries.
        /// </summary>
        public int GetPrinterCount()
        {
            NetworkAssessment.Reports.Portal.DataExplore.DataDetails.Printers pd = NetworkAssessment.Reports.Portal.DataExploreReport.GetPrintersDetails(this);
            int count = 0;
            foreach(NetworkAssessment.Reports.Portal.DataExplore.DataDetails.DomainWMIPrinters p in pd.WMI)
            {
                count += p.TotalPrinters;
            }
            foreach (NetworkAssessment.Reports.Portal.DataExplore.DataDetails.DomainSNMPPrinters p in pd.SNMP)
            {
                count += p.TotalPrinters;
            }
            count += pd.Shared.Count;

            return count;
        }
        /// <summary>
        /// The join with panEntries keeps only PAN files that have at least one entry. Each
        /// computer id is returned once, in first-seen order.
        /// </summary>
        public List<int> GetComputerIdsWithPan()
        {
            List<int> computerIds = new List<int>();
            string sql = @"select a.computerId from panFiles a join panEntries b on (a.id = b.panFileId)";
            DataTable t = new DataTable();
            db.GetDataTable(sql, ref t);
            for (int i = 0; i < t.Rows.Count; i++)
            {
                DataRow r = t.Rows[i];
                int computerId = SQLiteDatabase.GetIntFromDataRow(r, "computerId");
                if (!computerIds.Contains(computerId))
                {
                    computerIds.Add(computerId);
                }
            }
            return computerIds;
        }
        /// <summary>
        /// Any piiFiles row counts, with no entry table joined. Ids are distinct and kept in
        /// first-seen order.
        /// </summary>
        public List<int> GetComputerIdsWithPii()
        {
            List<int> computerIds = new List<int>();
            string sql = @"select computerId from piiFiles";
            DataTable t = new DataTable();
            db.GetDataTable(sql, ref t);
            for (int i = 0; i < t.Rows.Count; i++)
            {
                DataRow r = t.Rows[i];
                int computerId = SQLiteDatabase.GetIntFromDataRow(r, "computerId");
                if (!computerIds.Contains(computerId))
                {
                    computerIds.Add(computerId);
                }
            }
            return computerIds;
        }
        /// <summary>
        /// Returns the findings for one computer nested as filename, then finding type, then the
        /// distinct values found. PII rows come first and are filtered and masked. PAN rows are
        /// then added under their card type, with the card number as the table holds it.
        /// </summary>
        public SortedDictionary<string, SortedDictionary<string, List<string>>> GetSensitiveDataForComputerId(int computerId)
        {
            SortedDictionary<string, SortedDictionary<string, List<string>>> ret = new SortedDictionary<string, SortedDictionary<string, List<string>>>();

            DataTable dt = new DataTable();
            string sql1 = "select * from piiFiles where computerId = " + computerId.ToString();
            string sql2 = "select a.computerId, a.filename, b.cardType, b.cardNumber from panFiles a join panEntries b on (a.id = b.panFileId) where a.computerId = " + computerId.ToString();
            db.GetDataTable(sql1, ref dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                int id = SQLiteDatabase.GetIntFromDataRow(r, "computerId");
                string filename = SQLiteDatabase.GetStringFromDataRow(r, "filename");
                string piiType = SQLiteDatabase.GetStringFromDataRow(r, "piiType");
                string pii = SQLiteDatabase.GetStringFromDataRow(r, "pii");
                // Files whose name contains "s3db" are left out of the PII results only; the PAN
                // pass below has no such filter.
                if (filename.Contains("s3db"))
                {
                    continue;
                }
                //DOB - only report on limited results
                if (piiType == "DOB")
                {
                    // A DOB is dropped when the date plus ten years is later than now, meaning
                    // dates within the last ten years or in the future. A value that
                    // DateTime.Parse rejects is kept unchanged.
                    try
                    {
                        DateTime dt2 = DateTime.Parse(pii);
                        if (dt2.AddYears(10) > DateTime.Now)
                        {
                            continue;
                        }
                    }
                    catch(Exception) { }
                }
                // An SSN keeps its first two and last two characters around a fixed mask, so
                // "111-22-3333" becomes "11*-**-**33". A value shorter than two characters makes
                // Substring throw and is kept as it is.
                if (piiType == "SSN")
                {
                    //Format properly
                    try
                    {
                        string first = pii.Substring(0, 2);
                        string last = pii.Substring(pii.Length - 2);
                        pii = first + "*-**-**" + last;
                    }
                    catch (Exception) { }
                }
                // The nested SortedDictionaries keep filenames and types in sorted order. The
                // Contains check keeps each value once per type within a file.
                if (!ret.ContainsKey(filename))
                {
                    ret.Add(filename, new SortedDictionary<string, List<string>>());
                }
                SortedDictionary<string, List<string>> x = ret[filename];
                if (!x.ContainsKey(piiType))
                {
                    x.Add(piiType, new List<string>());
                }
                if (!x[piiType].Contains(pii))
                {
                    x[piiType].Add(pii);
                }
            }

            dt.Clear();

            // dt is refilled with the PAN rows after the Clear above removed the PII rows.
            db.GetDataTable(sql2, ref dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                int id = SQLiteDatabase.GetIntFromDataRow(r, "computerId");
                string filename = SQLiteDatabase.GetStringFromDataRow(r, "filename");
                string cardType = SQLiteDatabase.GetStringFromDataRow(r, "cardType");
                string cardNumber = SQLiteDatabase.GetStringFromDataRow(r, "cardNumber");
                if (!ret.ContainsKey(filename))
                {
                    ret.Add(filename, new SortedDictionary<string, List<string>>());
                }
                SortedDictionary<string, List<string>> x = ret[filename];
                if (!x.ContainsKey(cardType))
                {
                    x.Add(cardType, new List<string>());
                }
                if (!x[cardType].Contains(cardNumber))
                {
                    x[cardType].Add(cardNumber);
                }
            }

            return ret;
        }


    }
}
