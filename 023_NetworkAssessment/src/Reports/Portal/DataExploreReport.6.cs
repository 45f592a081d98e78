/*
 * Turns collected assessment data into rows for a data-exploration report.
 * GetTrusteeNameToDomainShares turns each domain share's share-level ACEs and folder security
 * entries into ShareWithACL records. It indexes them by lowercase trustee name and keeps a
 * separate list for shares reached through everyone or authenticated users.
 * GetUserSharesFromIndexedDomainShares then reads that index for one user and their groups and
 * resolves effective folder rights into UserShares rows. GetGroupsByUserDisplayName builds a
 * display-name-to-groups map of the kind UserGroups reads, and the remaining methods flatten SQL
 * Server, Exchange and application inventories into row lists, returning empty lists when no data
 * is given.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {
        public partial class IndexedShares
        {
        }
        /// <summary>
        /// Works per share in two passes: share ACEs become lowercase per-trustee allow and deny
        /// lists of Mask flag names, then folder security entries are grouped by identity, and
        /// shares with no usable folder entries are dropped. A trustee with non-empty effective
        /// share rights (own, group, everyone and authenticated-users allows minus the matching
        /// denies) gets a ShareWithACL. It is filed under "\\name" when its unqualified name is a
        /// known user or group, in the everyone list when it is everyone or authenticated users and
        /// folder security also grants them, and otherwise under its full lowercase name.
        /// </summary>
        public IndexedShares GetTrusteeNameToDomainShares(List<Share> domainShares, List<User> users, Dictionary<string, List<Group>> groupsByUserDN)
        {
            // Lowercased so the unqualified part of DOMAIN\\name identities, also lowercased, can
            // be matched; an empty users list or group map means no name counts as known.
            var userNamesFilter = new HashSet<string>(users.Select(u => u.UserName.ToLower()));
            var groupNamesFilter = new HashSet<string>(groupsByUserDN.SelectMany(g => g.Value).Select(g => g.Name.ToLower()));

            // Case-insensitive so lookups with differently cased names, as in
            // GetUserSharesFromIndexedDomainShares, still hit the lowercase keys written here.
            var shares = new Dictionary<string, List<ShareWithACL>>(StringComparer.OrdinalIgnoreCase);
            var everyOneShares = new List<ShareWithACL>();
            foreach (Share s in domainShares)
            {
                // Keyed by lowercase trustee name with the default comparer; a trustee name
                // repeated in TrusteeList gets fresh lists at each occurrence, so only its last
                // ACE remains.
                var domainTrusteeAllowances = new Dictionary<string, List<string>>();
                var domainTrusteeDenies = new Dictionary<string, List<string>>();
                foreach (Trustee t in s.TrusteeList)
                {
                    var trusteeName = t.Name.ToLower();
                    domainTrusteeAllowances[trusteeName] = new List<string>();
                    domainTrusteeDenies[trusteeName] = new List<string>();
                    // An unparsable AccessMask leaves masks at 0. Enum.Format with "g" yields
                    // comma-separated Mask flag names such as "FileReadData, FileWriteData", which
                    // are stripped of spaces and split into single names.
                    uint.TryParse(t.AccessMask, out var masks);
                    var trusteeRights = Enum.Format(typeof(Mask), masks, "g");
                    var detailPermissions = trusteeRights.Replace(" ", string.Empty).Split(',').ToList();
                    // AceType "0" counts as an allow entry; any other value, including an empty
                    // one, counts as deny. Names already in a trustee's list are not added twice.
                    if (t.AceType == "0")
                    {
                        foreach (var detailPermission in detailPermissions)
                        {
                            if (!domainTrusteeAllowances[trusteeName].Contains(detailPermission))
                                domainTrusteeAllowances[trusteeName].Add(detailPermission);
                        }
                    }
                    else
                    {
                        foreach (var detailPermission in detailPermissions)
                        {
                            if (!domainTrusteeDenies[trusteeName].Contains(detailPermission))
                                domainTrusteeDenies[trusteeName].Add(detailPermission);
                        }
                    }
                }

                //folder security -> to produce sharewithfolderacl
                var allowListByFolderIdentity = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                var disallowListByFolderIdentity = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                var specialByFolderIdentity = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                bool hasEveryOneSecurity = false;
                // Each folder entry becomes an allow list, a deny list or a numeric special value,
                // stored under its identity; a later entry for the same key replaces an earlier
                // one rather than merging with it.
                foreach (FolderSecurity fs in s.FolderSecurityList)
                {
                    var detailAllowedForFolder = new List<string>();
                    var detailDeniedForFolder = new List<string>();
                    var specialDetailsForFolder = "";
                    string rights = fs.Rights;
                    int masks = 0;
                    // A purely numeric Rights string is kept verbatim as a special value instead
                    // of being split into names, e.g. "-1", which the per-user pass later shows as
                    // FullControl.
                    if (int.TryParse(rights, out masks))
                    {
                        specialDetailsForFolder = rights;
                    }
                    else
                    {
                        var aceTypeRights = fs.Rights.Replace(" ", string.Empty).Split(',');
                        foreach (var detail in aceTypeRights)
                        {
                            if (string.IsNullOrWhiteSpace(detail))
                            {
                                continue;
                            }

                            // Type must equal "Allow" exactly; any other type, in any casing,
                            // counts as deny.
                            if (fs.Type == "Allow")
                            {
                                if (!detailAllowedForFolder.Contains(detail))
                                    detailAllowedForFolder.Add(detail);
                            }
                            else
                            {
                                if (!detailDeniedForFolder.Contains(detail))
                                    detailDeniedForFolder.Add(detail);
                            }
                        }
                    }
                    // Entries that yield nothing, such as Rights made only of commas and spaces,
                    // are ignored and register no identity.
                    if (!detailAllowedForFolder.Any() && !detailDeniedForFolder.Any() && specialDetailsForFolder == "")
                        continue;
                    var identityNameLower = fs.Identity.ToLower();
                    bool wasHandledLocalGroupMembership = false;
                    // For identities like "corp\\alice", only the text after the last backslash is
                    // compared with the known user and group names, and matches are stored under
                    // "\\alice" so per-user lookups need no domain.
                    if (identityNameLower.Contains("\\"))
                    {
                        //Handle qualified names like [DOMAIN\user] by their unqualified part, matched against known users and groups.
                        var unqualified = identityNameLower.Substring(identityNameLower.LastIndexOf("\\") + 1);
                        if (userNamesFilter.Contains(unqualified) || groupNamesFilter.Contains(unqualified))
                        {
                            wasHandledLocalGroupMembership = true;
                            if (detailAllowedForFolder.Any())
                            {
                                allowListByFolderIdentity["\\" + unqualified] = detailAllowedForFolder;
                            }
                            if (detailDeniedForFolder.Any())
                            {
                                disallowListByFolderIdentity["\\" + unqualified] = detailDeniedForFolder;
                            }
                            if (specialDetailsForFolder != "")
                            {
                                specialByFolderIdentity["\\" + unqualified] = specialDetailsForFolder;
                            }
                        }
                    }
                    // Unmatched identities, including unqualified ones such as "everyone", keep
                    // their full lowercase name as the key.
                    if (!wasHandledLocalGroupMembership)
                    {
                        if (detailAllowedForFolder.Any())
                        {
                            // Only allow or special entries for everyone or authenticated users
                            // set this flag; a deny-only entry for them does not.
                            hasEveryOneSecurity |= identityNameLower == "everyone" || identityNameLower == "nt authority\\authenticated users";
                            allowListByFolderIdentity[identityNameLower] = detailAllowedForFolder;
                        }
                        if (detailDeniedForFolder.Any())
                        {
                            disallowListByFolderIdentity[identityNameLower] = detailDeniedForFolder;
                        }
                        if (specialDetailsForFolder != "")
                        {
                            hasEveryOneSecurity |= identityNameLower == "everyone" || identityNameLower == "nt authority\\authenticated users";
                            specialByFolderIdentity[identityNameLower] = specialDetailsForFolder;
                        }
                    }
                }
                // A share whose folder security produced no entries is left out of every index,
                // whatever its share-level ACEs grant.
                if (!disallowListByFolderIdentity.Any() && !allowListByFolderIdentity.Any() && !specialByFolderIdentity.Any())
                    continue;
                foreach (Trustee t in s.TrusteeList)
                {
                    var trusteeName = t.Name.ToLower();
                    // Copies, so that merging group and well-known rights below does not change
                    // the per-trustee lists that later trustees read.
                    var domainTrusteeAllowancesFiltered = new List<string>(domainTrusteeAllowances[trusteeName]);
                    var domainTrusteeDeniesFiltered = new List<string>(domainTrusteeDenies[trusteeName]);
                    // Authenticated users is excluded although it contains a backslash, because
                    // its rights are merged for every trustee by the loop below.
                    if (trusteeName != "nt authority\\authenticated users" && trusteeName.Contains("\\"))
                    {
                        var unqualified = trusteeName.Substring(trusteeName.LastIndexOf("\\") + 1);
                        // The unqualified trustee name is looked up as a key of groupsByUserDN,
                        // and each listed group's share ACEs, found under the group's name, are
                        // merged in.
                        if (groupsByUserDN.ContainsKey(unqualified))
                        {
                            foreach (var group in groupsByUserDN[unqualified])
                            {

                                if (domainTrusteeAllowances.ContainsKey(group.Name))
                                {
                                    domainTrusteeAllowancesFiltered.AddRange(domainTrusteeAllowances[group.Name]);
                                }
                                if (domainTrusteeDenies.ContainsKey(group.Name))
                                {
                                    domainTrusteeDeniesFiltered.AddRange(domainTrusteeDenies[group.Name]);
                                }
                            }
                        }
                    }
                    // Share-level rights of everyone and authenticated users apply to each
                    // trustee, so they are merged in for all.
                    foreach (var membershipName in new string[] { "nt authority\\authenticated users", "everyone" })
                    {
                        if (domainTrusteeAllowances.ContainsKey(membershipName))
                        {
                            domainTrusteeAllowancesFiltered.AddRange(domainTrusteeAllowances[membershipName]);
                        }
                        if (domainTrusteeDenies.ContainsKey(membershipName))
                        {
                            domainTrusteeDeniesFiltered.AddRange(domainTrusteeDenies[membershipName]);
                        }
                    }
                    // Effective share rights are allows minus denies; e.g. allows {FileReadData,
                    // FileWriteData} with deny {FileWriteData} leave {FileReadData}. A trustee
                    // left with nothing is not indexed.
                    var finalRights = new HashSet<string>(domainTrusteeAllowancesFiltered.Except(domainTrusteeDeniesFiltered));
                    if (!finalRights.Any())
                        continue;
                    // All ShareWithACL records of one share refer to the same folder dictionaries
                    // and differ only in FinalRights.
                    var sharePath = new ShareWithACL { Share = s, FinalRights = new HashSet<string>(domainTrusteeAllowancesFiltered.Except(domainTrusteeDeniesFiltered)), 
                        allowListByFolderIdentity = allowListByFolderIdentity, disallowListByFolderIdentity = disallowListByFolderIdentity, specialByFolderIdentity = specialByFolderIdentity };
                    bool wasHandledLocalGroupMembershipOfUser = false;
                    // Same unqualified-name test as for folder identities, so a known user or
                    // group is filed under the same "\\name" key used in the folder dictionaries.
                    if (trusteeName != "nt authority\\authenticated users" && trusteeName.Contains("\\"))
                    {
                        var unqualified = trusteeName.Substring(trusteeName.LastIndexOf("\\") + 1);
                        if (userNamesFilter.Contains(unqualified) || groupNamesFilter.Contains(unqualified))
                        {
                            wasHandledLocalGroupMembershipOfUser = true;
                            if (!shares.ContainsKey("\\" + unqualified))
                            {
                                shares["\\" + unqualified] = new List<ShareWithACL>();
                            }
                            shares["\\" + unqualified].Add(sharePath);
                        }
                    }
                    if (!wasHandledLocalGroupMembershipOfUser)
                    {
                        // Everyone and authenticated users go to the shared list only when folder
                        // security also grants them something; otherwise they are indexed by name
                        // like any other trustee.
                        if ((trusteeName == "everyone" || trusteeName == "nt authority\\authenticated users") && hasEveryOneSecurity)
                        {
                            everyOneShares.Add(sharePath);
                        }
                        else
                        {
                            if (!shares.ContainsKey(trusteeName))
                            {
                                shares[trusteeName] = new List<ShareWithACL>();
                            }
                            shares[trusteeName].Add(sharePath);
                        }
                    }
                }
            }
            var indexedShares = new IndexedShares { everyOneShares = everyOneShares, trusteeNameToDomainShares = shares };
            return indexedShares;
        }

        internal List<DataExplore.UserShares> GetUserSharesFromIndexedDomainShares(User user, DataExplore.UserDetail detail, IndexedShares indexedShares)
        {
            var shareInfo = new List<DataExplore.UserShares>();

            var userShares = new List<ShareWithACL>();
            // Names under which folder security may list this user; group keys are added in the
            // loop below.
            var searchedNames = new HashSet<string>(new string[] { "\\" + user.UserName.ToLower(), "everyone", "nt authority\\authenticated users"});

            // The index is case-insensitive, so the unlowered name in the check and the lowered
            // one in the read find the same entry.
            if (indexedShares.trusteeNameToDomainShares.ContainsKey("\\" + user.UserName))
            {
                userShares.AddRange(indexedShares.trusteeNameToDomainShares["\\" + user.UserName.ToLower()]);
            }
            // Tracks paths already taken so a share reached through several groups, or through the
            // user and a group, appears once; the first route found is kept.
            var paths = new HashSet<string>(userShares.Select(s => s.Share.Path));
            foreach (var group in detail.Groups.Select(g => g.GroupName.ToLower()))
            {
                searchedNames.Add("\\" + group);
                if (indexedShares.trusteeNameToDomainShares.ContainsKey("\\" + group))
                {
                    var groupShares = indexedShares.trusteeNameToDomainShares["\\" + group].Where(s => !paths.Contains(s.Share.Path)).ToList();
                    paths.UnionWith(groupShares.Select(s => s.Share.Path));
                    userShares.AddRange(groupShares);
                }
            }
            // Keeps only shares whose folder security allows or specially grants one of the
            // searched names; a share whose folder entries only deny these names, or name other
            // identities, is dropped.
            userShares = userShares.Where(s => s.allowListByFolderIdentity.Keys.Intersect(searchedNames).Any() || 
                                               s.specialByFolderIdentity.Keys.Intersect(searchedNames).Any()).ToList();
            // paths still holds paths of shares dropped by the filter above, so an everyone share
            // with such a path is not added either.
            userShares.AddRange(indexedShares.everyOneShares.Where(s => !paths.Contains(s.Share.Path)).ToList());

            foreach (var share in userShares)
            {
                var userShare = new DataExplore.UserShares();
                // Folder allows of the user, each of their groups and the two well-known
                // identities are unioned; e.g. user {ReadData} and group {WriteData} give
                // {ReadData, WriteData}.
                var allowListedFolderRights = new HashSet<string>(share.allowListByFolderIdentity.ContainsKey("\\" + user.UserName.ToLower()) ? share.allowListByFolderIdentity["\\" + user.UserName.ToLower()] : new List<string>());
                foreach (var group in detail.Groups.Select(g => g.GroupName.ToLower()))
                {
                    if (share.allowListByFolderIdentity.ContainsKey("\\" + group))
                    {
                        allowListedFolderRights.UnionWith(share.allowListByFolderIdentity["\\" + group]);
                    }
                }
                if (share.allowListByFolderIdentity.ContainsKey("everyone"))
                {
                    allowListedFolderRights.UnionWith(share.allowListByFolderIdentity["everyone"]);
                }
                if (share.allowListByFolderIdentity.ContainsKey("nt authority\\authenticated users"))
                {
                    allowListedFolderRights.UnionWith(share.allowListByFolderIdentity["nt authority\\authenticated users"]);
                }
                // Denies are gathered from the same identities and later subtracted from the
                // allows, so a deny for any of them removes the right.
                var disallowListedFolderRights = new HashSet<string>(share.disallowListByFolderIdentity.ContainsKey("\\" + user.UserName.ToLower()) ? share.disallowListByFolderIdentity["\\" + user.UserName.ToLower()] : new List<string>());
                foreach (var group in detail.Groups.Select(g => g.GroupName.ToLower()))
                {
                    if (share.disallowListByFolderIdentity.ContainsKey("\\" + group))
                    {
                        disallowListedFolderRights.UnionWith(share.disallowListByFolderIdentity["\\" + group]);
                    }
                }
                if (share.disallowListByFolderIdentity.ContainsKey("everyone"))
                {
                    disallowListedFolderRights.UnionWith(share.disallowListByFolderIdentity["everyone"]);
                }
                if (share.disallowListByFolderIdentity.ContainsKey("nt authority\\authenticated users"))
                {
                    disallowListedFolderRights.UnionWith(share.disallowListByFolderIdentity["nt authority\\authenticated users"]);
                }
                // Special values are not combined: the user's own value wins, then the first group
                // in detail.Groups order that has one, then everyone, then authenticated users.
                var specialAccessValue = share.specialByFolderIdentity.ContainsKey("\\" + user.UserName.ToLower()) ? share.specialByFolderIdentity["\\" + user.UserName.ToLower()] : "";
                if (specialAccessValue == "")
                {
                    foreach (var group in detail.Groups.Select(g => g.GroupName.ToLower()))
                    {
                        if (specialAccessValue != "")
                        {
                            break;
                        }
                        if (share.specialByFolderIdentity.ContainsKey("\\" + group))
                        {
                            specialAccessValue = share.specialByFolderIdentity["\\" + group];
                        }
                    }
                }
                if (specialAccessValue == "")
                {
                    if (share.specialByFolderIdentity.ContainsKey("everyone"))
                    {
                        specialAccessValue = share.specialByFolderIdentity["everyone"];
                    }
                }
                if (specialAccessValue == "")
                {
                    if (share.specialByFolderIdentity.ContainsKey("nt authority\\authenticated users"))
                    {
                        specialAccessValue = share.specialByFolderIdentity["nt authority\\authenticated users"];
                    }
                }
                // Named rights take precedence and the special value is shown only when none
                // remain: "-1" becomes FullControl and any other number e.g. "Special (5)". With
                // neither, the share is left out.
                var rightsFinal = new HashSet<string>(allowListedFolderRights.Except(disallowListedFolderRights));
                if (!rightsFinal.Any())
                {
                    if (specialAccessValue == "")
                        continue;
                    if (specialAccessValue == "-1")
                        rightsFinal.Add("FullControl");
                    else
                        rightsFinal.Add("Special (" + specialAccessValue + ")");
                }
                var allTogether = string.Join(", ", rightsFinal.ToArray());
                var shareType = share.Share.Type;
                var fullControl = "N";
                // These three columns come from share-level FinalRights, not folder rights.
                // FullControl needs exactly 14 distinct rights; every column ends up "Yes" or
                // empty.
                if (share.FinalRights.Count == 14) fullControl = "Yes"; else fullControl = "";
                var change = "N";
                if (share.FinalRights.Contains("FileWriteData")) change = "Yes"; else change = "";
                var read = "N";
                if (share.FinalRights.Contains("FileReadData")) read = "Yes"; else read = "";

                userShare.Share = share.Share.Path;
                userShare.ShareType = shareType;
                userShare.FullControl = fullControl;
                userShare.Change = change;
                userShare.Read = read;
                userShare.FileSystemPermissions = allTogether;
                shareInfo.Add(userShare);
            }

            return shareInfo;
        }

        /// <summary>
        /// Flattens each group's members into (display name, group) pairs and groups them by
        /// display name, so a group appears under each of its members' display names. Any exception
        /// while loading or building, such as a null display name reaching ToDictionary, is logged
        /// and yields an empty map, making every user look group-less.
        /// </summary>
        private Dictionary<string, List<Group>> GetGroupsByUserDisplayName(AssessmentData data, int domainId)
        {
            Dictionary<string, List<Group>> groupsByDisplayNameDictionary;
            try
            {
                var allGroups = data.GetAllGroupsWithMembersForDomain(domainId);
                groupsByDisplayNameDictionary = allGroups.SelectMany(gr => gr.Members.Select(u => new { u.DisplayName, gr })).GroupBy(x => x.DisplayName).ToDictionary(g => g.Key, g => g.Select(x => x.gr).ToList());
            }
            catch (System.Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log(e);
                groupsByDisplayNameDictionary = new Dictionary<string, List<Group>>();
            }
            return groupsByDisplayNameDictionary;
        }

        /// <summary>
        /// Copies name, OU and type of each group listed for the user's display name; a display
        /// name absent from the map gives an empty list, and users sharing a display name receive
        /// the same groups.
        /// </summary>
        private static List<DataExplore.Group> UserGroups(User user, Dictionary<string, List<Group>> groupsByDisplayName)
        {
            var userGroups = new List<DataExplore.Group>();
            var daGroups = groupsByDisplayName.ContainsKey(user.DisplayName) ? groupsByDisplayName[user.DisplayName] : new List<Group>();
            foreach (Group dag in daGroups)
            {
                DataExplore.Group group = new DataExplore.Group();
                group.GroupName = dag.Name;
                group.OU = dag.Ou;
                group.Type = dag.Type;
                userGroups.Add(group);
            }

            return userGroups;
        }

        /// <summary>
        /// One row per SQL Server entry, labelled with its dictionary key as the domain, in the key
        /// order of the sorted dictionary; null data gives an empty list.
        /// </summary>
        private static List<DataExplore.Database> DisplayDatabase(AssessmentData data)
        {
            var allSqlServers = new SortedDictionary<string, List<SqlServer>>();
            var databas = new List<DataExplore.Database>();
            if (data == null)
            {
                return databas;
            }

            allSqlServers = data.GetSqlServers();
            foreach (var sqlServers in allSqlServers)
            {
                var databases = sqlServers.Value;
                if (databases.Count > 0)
                {
                    foreach (var db in databases)
                    {
                        DataExplore.Database database = new DataExplore.Database();
                        database.Domain = sqlServers.Key;
                        database.Server = db.Server;
                        database.Instance = db.Instance;
                        database.Version = db.Version;
                        database.DatabaseCount = db.DatabaseCount;
                        database.EnabledJobsCount = db.EnabledJobsCount;

                        databas.Add(database);
                    }
                }
            }
            return databas;
        }

        /// <summary>
        /// One row per Exchange server, with the key it is grouped under as its domain; null data
        /// gives an empty list.
        /// </summary>
        private static List<DataExplore.Exchange> DisplayExchange(AssessmentData data)
        {
            var exch = new List<DataExplore.Exchange>();
            if (data == null)
            {
                return exch;
            }

            var allExchangeServers = data.GetExchangeServers(true);
            string domain = "No Domain";
            foreach (var servers in allExchangeServers)
            {
                domain = servers.Key;
                var exchangeServers = servers.Value;
                if (exchangeServers.Count > 0)
                {
                    foreach (var ex in exchangeServers)
                    {
                        DataExplore.Exchange exchange = new DataExplore.Exchange();
                        exchange.Name = ex.Name;
                        exchange.Version = ex.Version;
                        exchange.Domain = domain;
                        exch.Add(exchange);
                    }
                }
            }
            return exch;
        }

        /// <summary>
        /// One row per major application per domain, for the platform chosen by os; null data gives
        /// an empty list.
        /// </summary>
        public static List<DataExplore.Applications> DisplayApplications(AssessmentData data, string os = "windows")
        {
            var application = new List<DataExplore.Applications>();
            if (data == null)
            {
                return application;
            }

            // Each row's Domain uses the domain's Name, while the application lookup uses its id.
            var allDomains = GetDomainsOrNoDomain(data);
            foreach (var domain in allDomains)
            {
                Dictionary<string, Application> applications = new Dictionary<string, Application>();
                // os is matched case-insensitively; "linux" and "macos" pick those lists, and any
                // other value, including a misspelling, falls back to Windows.
                switch (os.ToLower())
                {
                    case "linux":
                        applications = data.GetLinuxOsMajorAppsForDomain(domain.id);
                        break;
                    case "macos":
                        applications = data.GetMacOsMajorAppsForDomain(domain.id);
                        break;
                    default:
                        applications = data.GetWindowsMajorAppsForDomain(domain.id);
                        break;
                }
                if (applications.Count > 0)
                {
                    foreach (var app in applications.Values)
                    {
                        DataExplore.Applications apps = new DataExplore.Applications();
                        apps.Name = app.Name;
                        apps.Version = app.Version;
                        // Computers holds the application's count as text.
                        apps.Computers = app.count.ToString();
                        apps.Domain = domain.Name;
                        application.Add(apps);
                    }
                }
            }
            return application;
        }
    }
}
