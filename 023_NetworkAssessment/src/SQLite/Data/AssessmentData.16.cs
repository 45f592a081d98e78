/*
 * Reads macOS and Linux inventory from the SQLite assessment store and maps each result row onto
 * model objects for reports. The inventory covers groups, users, patches, share points, web
 * servers and local TCP listening ports. Most readers build a SQL string, fill a DataTable through
 * the shared db helper, and copy columns field by field. The string can be narrowed by a computer
 * ID, where -1 means every computer, or by a domain through a subquery on the computers table.
 * Patch statuses merge two queries, share data is nested by domain and computer, and listening
 * ports are streamed one computer at a time from rows ordered by computer ID. The per-user group
 * lookups and the all-domains port details are built on top of the other readers here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Abstractions;
using System.Data;

using NetworkAssessment.macos;
using NetworkAssessment.linux;
using NetworkAssessment.Reports;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns macOS groups for one computer or, with the default -1, for every computer. The
        /// comma-separated membershipList column becomes the Members list with each name trimmed,
        /// e.g. "admin, staff" gives ["admin", "staff"]. When the column is null or empty, Members
        /// is left at the MacGroup default.
        /// </summary>
        public List<MacGroup> GetMacGroups(int computerId = -1)
        {
            List<MacGroup> groups = new List<MacGroup>();
            string sql = "select * from macGroups";
            // -1 is the sentinel for no filter, so any other value, including 0 or another
            // negative ID, adds a where clause.
            if(computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacGroup group = new MacGroup();
                group.GroupName = SQLiteDatabase.GetStringFromDataRow(dr, "groupName");
                group.GroupRealName = SQLiteDatabase.GetStringFromDataRow(dr, "groupRealName");
                group.GroupId = SQLiteDatabase.GetIntFromDataRow(dr, "groupId");
                string members = SQLiteDatabase.GetStringFromDataRow(dr, "membershipList");
                if (!string.IsNullOrEmpty(members)) {
                    group.Members = members.Split(',').Select(s => s.Trim()).ToList();
                }
                group.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                groups.Add(group);
            }
            return groups;
        }
        /// <summary>
        /// Linux counterpart of GetMacGroups. It keeps the same -1 convention and member splitting,
        /// but reads the members and gid columns and also copies the row id.
        /// </summary>
        public List<LinuxGroup> GetLinuxGroups(int computerId = -1)
        {
            List<LinuxGroup> groups = new List<LinuxGroup>();
            string sql = "select * from linuxGroups";
            if (computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                LinuxGroup group = new LinuxGroup();
                group.GroupName = SQLiteDatabase.GetStringFromDataRow(dr, "groupName");
                group.Gid = SQLiteDatabase.GetIntFromDataRow(dr, "gid");
                string members = SQLiteDatabase.GetStringFromDataRow(dr, "members");
                if (!string.IsNullOrEmpty(members))
                {
                    group.Members = members.Split(',').Select(s => s.Trim()).ToList();
                }
                group.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                group.Id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                groups.Add(group);
            }
            return groups;
        }
        /// <summary>
        /// Same mapping as GetMacGroups, but scoped to computers whose domainId matches. The
        /// scoping uses an IN subquery on computers rather than a join, so each group row is
        /// returned at most once.
        /// </summary>
        public List<MacGroup> GetMacGroupsForDomain(int domainId)
        {
            List<MacGroup> groups = new List<MacGroup>();
            string sql = string.Format("select * from macGroups where computerId in (select id from computers where domainId = {0})", domainId);
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacGroup group = new MacGroup();
                group.GroupName = SQLiteDatabase.GetStringFromDataRow(dr, "groupName");
                group.GroupRealName = SQLiteDatabase.GetStringFromDataRow(dr, "groupRealName");
                group.GroupId = SQLiteDatabase.GetIntFromDataRow(dr, "groupId");
                string members = SQLiteDatabase.GetStringFromDataRow(dr, "membershipList");
                if (!string.IsNullOrEmpty(members))
                {
                    group.Members = members.Split(',').Select(s => s.Trim()).ToList();
                }
                group.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                groups.Add(group);
            }
            return groups;
        }
        /// <summary>
        /// Linux version of the domain-scoped group read; rows are mapped exactly as in
        /// GetLinuxGroups.
        /// </summary>
        public List<LinuxGroup> GetLinuxGroupsForDomain(int domainId)
        {
            List<LinuxGroup> groups = new List<LinuxGroup>();
            string sql = string.Format("select * from linuxGroups where computerId in (select id from computers where domainId = {0})", domainId);
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                LinuxGroup group = new LinuxGroup();
                group.GroupName = SQLiteDatabase.GetStringFromDataRow(dr, "groupName");
                group.Gid = SQLiteDatabase.GetIntFromDataRow(dr, "gid");
                string members = SQLiteDatabase.GetStringFromDataRow(dr, "members");
                if (!string.IsNullOrEmpty(members))
                {
                    group.Members = members.Split(',').Select(s => s.Trim()).ToList();
                }
                group.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                group.Id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                groups.Add(group);
            }
            return groups;
        }

        /// <summary>
        /// Returns macOS patch rows joined to their computer, so each patch also carries the
        /// computer's name and IP address string. The join is inner, so only patches whose
        /// computerId matches a computers row are returned.
        /// </summary>
        public List<MacPatch> GetMacPatches(int computerId = -1)
        {
            List<MacPatch> patches = new List<MacPatch>();
            // The reads below use column positions 0 to 5, so this list's order must stay in step
            // with them.
            var fieldList = "p.computerId, p.appName, p.version, p.recommend, c.Name, c.ipAddresses";
            string sql = "select " + fieldList + " from macPatches as p join computers as c on p.computerId = c.id";
            if (computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacPatch patch = new MacPatch();
                patch.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                patch.AppName = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                patch.Version = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                patch.Recommend = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                patch.ComputerName = SQLiteDatabase.GetStringFromDataRow(dr, 4);
                patch.ComputerIps = SQLiteDatabase.GetStringFromDataRow(dr, 5);
                patches.Add(patch);
            }
            return patches;
        }
        /// <summary>
        /// Passes the int into the nullable parameter, so a domain filter is always applied on this
        /// path.
        /// </summary>
        public List<MacPatchStatus> GetMacPatchStatusForDomain(int domainId)
        {
            return GetMacPatchStatuses(domainId);
        }
        /// <summary>
        /// Builds one status per macOS computer, for the whole store or for one domain. Computers
        /// with patch rows get a status built from their grouped patches. macOS computers with no
        /// patch rows get a status built from their name, IPs and cdfRun flag. The second query
        /// excludes every computer that appears in macPatches, so no computer gets two entries.
        /// </summary>
        public List<MacPatchStatus> GetMacPatchStatuses(int? domainId = null)
        {
            DataTable dt = new DataTable();
            var macPatchStatusList = new List<MacPatchStatus>();
            var patches = new List<MacPatch>();
            // c.id is read instead of p.computerId; the join makes them equal. The column list
            // again fixes the positions read below.
            var fieldList = "c.id, p.appName, p.version, p.recommend, c.Name, c.ipAddresses";
            string sql = "SELECT " + fieldList + " FROM macPatches p JOIN computers c ON p.computerId = c.id";
            if (domainId != null) {
                sql += " WHERE c.domainId = " + domainId;
            }
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var patch = new MacPatch();
                patch.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                patch.AppName = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                patch.Version = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                patch.Recommend = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                patch.ComputerName = SQLiteDatabase.GetStringFromDataRow(dr, 4);
                patch.ComputerIps = SQLiteDatabase.GetStringFromDataRow(dr, 5);

                patches.Add(patch);
            }
            // Groups patches by computer, e.g. three rows for computer 4 and one for computer 9
            // give two MacPatchStatus objects.
            macPatchStatusList.AddRange(
                patches.GroupBy(p => p.ComputerId).Select(g => new MacPatchStatus(g))
            );

            // Empties the first result's rows before the same table is reused for the second
            // query.
            dt.Clear();
            // Only computers whose caption contains macOS are considered, matched with LIKE, and
            // the domain filter is appended to the same condition.
            sql = "SELECT id, name, ipAddresses, cdfRun FROM computers WHERE caption LIKE '%macOS%' AND id NOT IN (SELECT DISTINCT computerId FROM macPatches)";
            if (domainId != null)
            {
                sql += " AND domainId = " + domainId;
            }
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                string computerName = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                string computerIps = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                // cdfRun is stored as text; any casing of "true" counts as true and every other
                // value as false.
                bool cdfRun = SQLiteDatabase.GetStringFromDataRow(dr, 3).ToUpper() == "TRUE";
                macPatchStatusList.Add(new MacPatchStatus(computerId, computerName, computerIps, cdfRun));
            }

            return macPatchStatusList;
        }
        /// <summary>
        /// Returns true as soon as macPatches has any row. Failing that, it returns true if a macOS
        /// computer has cdfRun stored as 'True'; otherwise it returns false.
        /// </summary>
        public bool HasMacPatchInfo()
        {
            int count = 0;
            db.GetCountFromTable("macPatches", "", ref count);
            if(count > 0)
            {
                return true;
            }
            count = 0;
            db.GetCountFromTable("computers", "caption LIKE '%macOS%' AND cdfRun = 'True'", ref count);
            if(count > 0)
            {
                return true;
            }
            return false;
        }
        public bool HasMacComputers()
        {
            int count = 0;
            db.GetCountFromTable("computers", "caption LIKE '%macOS%'", ref count);
            return count > 0;
        }
        /// <summary>
        /// Counts computers matched by a where condition built in the report code, so that code
        /// decides which computers count as Linux. Only the first row of the count result is read,
        /// and with no row the answer stays false.
        /// </summary>
        public bool HasLinuxComputers()
        {
            bool hasLinux = false;

            string sql = "select count(*) from computers where " + global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();

            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int num = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                hasLinux = num > 0;
                break;
            }
            return hasLinux;
        }
        /// <summary>
        /// Returns share-point directory strings for one computer or, with -1, for all. Directories
        /// from different computers go into one flat list without their computer.
        /// </summary>
        public List<string> GetMacSharePointDirectories(int computerId = -1)
        {
            List<string> sharePoints = new List<string>();
            string sql = "select * from macSharePoints";
            if(computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                string dir = SQLiteDatabase.GetStringFromDataRow(dr, "directory");
                sharePoints.Add(dir);
            }
            return sharePoints;
        }
        /// <summary>
        /// Builds a two-level map from domain name to computer name to the directories shared on
        /// that computer. E.g. rows ("/Shared", "mac1", "CORP") and ("/Public", "mac1", "corp")
        /// both land in mac1's list under a single domain key, because the outer map ignores case.
        /// The inner map uses the default comparer, so computer names that differ only in case stay
        /// separate.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> GetMacShareDataByDomain()
        {
            var masterShareMap = new Dictionary<string, Dictionary<string, List<string>>>(StringComparer.InvariantCultureIgnoreCase);
            // Any exception while querying or filling stops the work, and the map built up to that
            // point is returned, possibly empty.
            try
            {
                // The left join keeps share points whose computer has no matching domain. When
                // their domain name reads back null or empty, the check below files them under
                // NO_DOMAIN_KEY.
                string sql = "select s.directory, c.name, d.name from macSharePoints as s join computers as c on s.computerId = c.id left join domains as d on c.domainId = d.id";

                DataTable dt = new DataTable();
                db.GetDataTable(sql, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    string created_share_key = SQLiteDatabase.GetStringFromDataRow(dr, 0);
                    string created_share_by_computer_key = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                    string created_share_by_computer_domain = SQLiteDatabase.GetStringFromDataRow(dr, 2);

                    if (string.IsNullOrEmpty(created_share_by_computer_domain))
                    {
                        created_share_by_computer_domain = NO_DOMAIN_KEY;
                    }

                    Dictionary<string, List<string>> computersWhoCreatedTheShare = null;
                    if (masterShareMap.ContainsKey(created_share_by_computer_domain))
                    {
                        computersWhoCreatedTheShare = masterShareMap[created_share_by_computer_domain];
                    }
                    else
                    {
                        computersWhoCreatedTheShare = new Dictionary<string, List<string>>();
                        masterShareMap.Add(created_share_by_computer_domain, computersWhoCreatedTheShare);
                    }

                    List<string> sharesOnComputer = null;
                    if (computersWhoCreatedTheShare.ContainsKey(created_share_by_computer_key))
                    {
                        sharesOnComputer = computersWhoCreatedTheShare[created_share_by_computer_key];
                    }
                    else
                    {
                        sharesOnComputer = new List<string>();
                        computersWhoCreatedTheShare.Add(created_share_by_computer_key, sharesOnComputer);
                    }

                    sharesOnComputer.Add(created_share_key);
                }
            }
            catch (Exception) { }

            return masterShareMap;
        }

        /// <summary>
        /// Returns macOS users for one computer or, with -1, for all. enabled is stored as text:
        /// any casing of "true" gives true, and a null value gives false because the
        /// null-conditional call yields null.
        /// </summary>
        public List<MacUser> GetMacUsers(int computerId = -1)
        {
            List<MacUser> users = new List<MacUser>();
            string sql = "select * from macUsers";
            if (computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacUser user = new MacUser();
                user.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "userName");
                user.RealName = SQLiteDatabase.GetStringFromDataRow(dr, "realName");
                user.UID = SQLiteDatabase.GetIntFromDataRow(dr, "uID");
                user.Enabled = SQLiteDatabase.GetStringFromDataRow(dr, "enabled")?.ToLower() == "true";
                user.ShellPath = SQLiteDatabase.GetStringFromDataRow(dr, "shellPath");
                user.LastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogin");
                user.PasswordLastSetTime = SQLiteDatabase.GetStringFromDataRow(dr, "passwordLastSetTime");
                user.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                users.Add(user);
            }
            return users;
        }
        /// <summary>
        /// Linux counterpart of GetMacUsers. It copies the password and account date fields as
        /// stored strings and the day-count fields as integers, and reads enabled the same way.
        /// </summary>
        public List<LinuxUser> GetLinuxUsers(int computerId = -1)
        {
            List<LinuxUser> users = new List<LinuxUser>();
            string sql = "select * from linuxUsers";
            if (computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                LinuxUser user = new LinuxUser();
                user.UserID = SQLiteDatabase.GetIntFromDataRow(dr, "userID");
                user.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "userName");
                user.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayName");
                user.Enabled = SQLiteDatabase.GetStringFromDataRow(dr, "enabled")?.ToLower() == "true";
                user.PasswordLastSetDate = SQLiteDatabase.GetStringFromDataRow(dr, "passwordLastSetDate");
                user.PasswordExpires = SQLiteDatabase.GetStringFromDataRow(dr, "passwordExpires");
                user.AccountExpires = SQLiteDatabase.GetStringFromDataRow(dr, "accountExpires");
                user.MinDaysBetweenPasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "minDaysBetweenPasswordChange");
                user.MaxDaysBetweenPasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "maxDaysBetweenPasswordChange");
                user.NumDaysWarningBeforePasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "numDaysWarningBeforePasswordChange");
                user.LastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogin");
                user.Gecos = SQLiteDatabase.GetStringFromDataRow(dr, "gecos");
                user.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                user.Id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                users.Add(user);
            }
            return users;
        }
        /// <summary>
        /// Domain-scoped variant of GetMacUsers, selecting through a subquery on computers; rows
        /// are mapped the same way.
        /// </summary>
        public List<MacUser> GetMacUsersForDomain(int domainId)
        {
            List<MacUser> users = new List<MacUser>();
            string sql = string.Format("select * from macUsers where computerId in (select id from computers where domainId = {0})", domainId);
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacUser user = new MacUser();
                user.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "userName");
                user.RealName = SQLiteDatabase.GetStringFromDataRow(dr, "realName");
                user.UID = SQLiteDatabase.GetIntFromDataRow(dr, "uID");
                user.Enabled = SQLiteDatabase.GetStringFromDataRow(dr, "enabled")?.ToLower() == "true";
                user.ShellPath = SQLiteDatabase.GetStringFromDataRow(dr, "shellPath");
                user.LastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogin");
                user.PasswordLastSetTime = SQLiteDatabase.GetStringFromDataRow(dr, "passwordLastSetTime");
                user.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                users.Add(user);
            }
            return users;
        }
        /// <summary>
        /// Loads the computer's groups and keeps those whose member list contains the user name
        /// exactly. Members were trimmed on load, and List.Contains compares case-sensitively.
        /// Passing -1 as computerId searches groups on every computer.
        /// </summary>
        public List<MacGroup> GetMacGroupsForUser(string userName, int computerId)
        {
            List<MacGroup> groups = GetMacGroups(computerId);
            return groups.Where(g => g.Members.Contains(userName)).ToList();
        }
        /// <summary>
        /// Domain-scoped variant of GetLinuxUsers, selecting through a subquery on computers and
        /// mapping the same fields.
        /// </summary>
        public List<LinuxUser> GetLinuxUsersForDomain(int domainId)
        {
            List<LinuxUser> users = new List<LinuxUser>();
            string sql = string.Format("select * from linuxUsers where computerId in (select id from computers where domainId = {0})", domainId);
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                LinuxUser user = new LinuxUser();
                user.UserID = SQLiteDatabase.GetIntFromDataRow(dr, "userID");
                user.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "username");
                user.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayName");
                user.Enabled = SQLiteDatabase.GetStringFromDataRow(dr, "enabled")?.ToLower() == "true";
                user.PasswordLastSetDate = SQLiteDatabase.GetStringFromDataRow(dr, "passwordLastSetDate");
                user.PasswordExpires = SQLiteDatabase.GetStringFromDataRow(dr, "passwordExpires");
                user.AccountExpires = SQLiteDatabase.GetStringFromDataRow(dr, "accountExpires");
                user.MinDaysBetweenPasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "minDaysBetweenPasswordChange");
                user.MaxDaysBetweenPasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "maxDaysBetweenPasswordChange");
                user.NumDaysWarningBeforePasswordChange = SQLiteDatabase.GetIntFromDataRow(dr, "numDaysWarningBeforePasswordChange");
                user.LastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogin");
                user.Gecos = SQLiteDatabase.GetStringFromDataRow(dr, "gecos");
                user.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                user.Id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                users.Add(user);
            }
            return users;
        }
        /// <summary>
        /// Applies the same exact-match filter as GetMacGroupsForUser, over GetLinuxGroups.
        /// </summary>
        public List<LinuxGroup> GetLinuxGroupsForUser(string userName, int computerId)
        {
            List<LinuxGroup> groups = GetLinuxGroups(computerId);
            return groups.Where(g => g.Members.Contains(userName)).ToList();
        }
        /// <summary>
        /// Returns macOS web server entries for one computer or all. processRunning and serving are
        /// text flags read as true only for any casing of "true", and ports is kept as the stored
        /// string.
        /// </summary>
        public List<MacServer> GetMacWebServers(int computerId = -1)
        {
            List<MacServer> webServers = new List<MacServer>();
            string sql = "select * from macWebServers";
            if (computerId != -1)
            {
                sql += " where computerId = " + computerId.ToString();
            }
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacServer webServer = new MacServer();
                webServer.ServiceName = SQLiteDatabase.GetStringFromDataRow(dr, "serviceName");
                webServer.ProcessRunning = SQLiteDatabase.GetStringFromDataRow(dr, "processRunning")?.ToLower() == "true";
                webServer.Serving = SQLiteDatabase.GetStringFromDataRow(dr, "serving")?.ToLower() == "true";
                webServer.Version = SQLiteDatabase.GetStringFromDataRow(dr, "version");
                webServer.Ports = SQLiteDatabase.GetStringFromDataRow(dr, "ports");

                webServer.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                webServers.Add(webServer);
            }
            return webServers;
        }
        /// <summary>
        /// Domain-scoped variant of GetMacWebServers with the same mapping.
        /// </summary>
        public List<MacServer> GetMacWebServersForDomain(int domainId)
        {
            List<MacServer> webServers = new List<MacServer>();
            string sql = string.Format("select * from macWebServers where computerId in (select id from computers where domainId = {0})", domainId);
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                MacServer webServer = new MacServer();
                webServer.ServiceName = SQLiteDatabase.GetStringFromDataRow(dr, "serviceName");
                webServer.ProcessRunning = SQLiteDatabase.GetStringFromDataRow(dr, "processRunning")?.ToLower() == "true";
                webServer.Serving = SQLiteDatabase.GetStringFromDataRow(dr, "serving")?.ToLower() == "true";
                webServer.Version = SQLiteDatabase.GetStringFromDataRow(dr, "version");
                webServer.Ports = SQLiteDatabase.GetStringFromDataRow(dr, "ports");

                webServer.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                webServers.Add(webServer);
            }
            return webServers;
        }

        /// <summary>
        /// Streams one ComputerLocalListeningPorts per computer in the domain that has TCP
        /// listening-port rows. Because it uses yield, the query runs only when enumeration starts,
        /// and again on each new enumeration. Rows arrive sorted by computer ID, so each computer's
        /// ports are consecutive. E.g. rows (80, 1), (443, 1), (22, 2) yield computer 1 with [80,
        /// 443] and then computer 2 with [22].
        /// </summary>
        public IEnumerable<ComputerLocalListeningPorts> GetComputerLocalTcpPortsForDomain(int domainId)
        {
            // ORDER BY c.id is required: the grouping below compares each row's ID only with the
            // last one seen, so unsorted rows would split one computer into several results.
            string sql = string.Format("SELECT p.port, c.name, c.ipAddresses, c.id FROM listeningPortsLocal p JOIN COMPUTERS c ON c.id = p.computerId WHERE p.protocol = 'tcp' AND c.domainId = {0} ORDER BY c.id", domainId);

            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);

            if (dt.Rows.Count == 0) yield break;

            ComputerLocalListeningPorts computerRow = null;
            int currentComputer = -1;
            foreach (DataRow dr in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, 3);
                // A new computer ID closes the previous group, which is yielded before the new one
                // is started.
                if (computerId != currentComputer)
                {
                    if (computerRow != null)
                    {
                        yield return computerRow;
                    }
                    currentComputer = computerId;

                    string hostname = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                    string ip = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                    // Keeps only the first IPv4 address from the stored address list;
                    // FirstOrDefault gives null when there is none.
                    ip = GetOnlyIpV4AddressesAsList(ip).FirstOrDefault();
                    // A hostname identical to the chosen IP adds nothing, so it is blanked and
                    // only the address is reported.
                    if (hostname  == ip)
                    {
                        hostname = "";
                    }
                    computerRow = new ComputerLocalListeningPorts();
                    computerRow.ComputerId = computerId;
                    computerRow.Hostname = hostname;
                    computerRow.Ip = ip;
                    computerRow.Ports = new List<int>();
                }

                int port = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                // A port read back as -1 is not added, so a computer can be yielded with an empty
                // Ports list.
                if (port != -1)
                {
                    computerRow.Ports.Add(port);
                }
            }

            // The last computer has no following ID change to trigger its yield, so it is yielded
            // here after the loop.
            if (computerRow != null)
            {
                yield return computerRow;
            }
        }
        /// <summary>
        /// Runs the listening-port read for every domain from GetDomains plus one synthetic domain.
        /// The synthetic domain has id -1 and NO_DOMAIN_KEY as its name, so computers stored with
        /// domainId -1 are also covered. Each computer's hostname, IP and ports, converted to
        /// strings, go to the issue helper, which fills details in place.
        /// </summary>
        public void SetDetailsComputerLocalTcpPortsForDomainsAndNoDomain(List<string> details)
        {
            List<SqlDomain> domains = GetDomains();
            domains.Add(new SqlDomain() { Name = NO_DOMAIN_KEY, id = -1 });

            foreach (var domain in domains)
            {

                foreach (var port in GetComputerLocalTcpPortsForDomain(domain.id))
                {
                    NetworkAssessment.Util.Issues.General.AddInsecureListeningPortDetailsIfAny(details, port.Hostname, port.Ip, port.Ports.Select(p => p.ToString()));
                }
            }
        }
        public string GetFirstIpForComputer(int computerId)
        {
            string ips = "";

            db.GetStringFromDatabase("computers", "ipAddresses", "id = " + computerId.ToString(), ref ips);

            return ips.Split(',').FirstOrDefault()?.Trim();
        }
    }
}
