/*
 * Answers read-only questions against the assessment SQLite database: listening ports, counts and
 * lists of domain users and local accounts, reused or generic local account names, computers with
 * failed or missing patch history, and resolved group membership. Most methods build SQL text,
 * fill a DataTable through `db` and map each row into a Port, User, LocalAccount, Group or string.
 * The lookups by SID, display name and user name go through QueryDatabase with SQLiteParameter
 * values, and some first ask _databaseHelper to index the filtered columns. Shared state is
 * `runDate`, which anchors the thirty-day windows, and GetUsersFilteredWhereClause, whose text is
 * glued straight after another condition. Date checks on patch history and local logons parse
 * stored text with the culture saved in computers.cdfCulture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Web;
using NetworkAssessment;
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;


namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData: IDisposable
    {
        public List<Port> GetListeningPortsForComputerByIps(string[] ip)
        {
            List<Port> ports = new List<Port>();
            
            string ipList = string.Join(",", ip.Select(s => "'" + (s ?? "").Replace("'", "''") + "'"));
            string id = "";
            // The lookup is only a presence test. The test below treats an empty id as "no scan
            // record for these IPs", and the port query that follows still covers every matching
            // record, not only the one whose id was read.
            db.GetStringFromDatabase("scanRecords", "id", "ip in (" + ipList + ")", ref id);

            if (id != "")
            {
                DataTable dt = new DataTable();
                // distinct merges a port that several matching scan records report into a single
                // entry. Each Port gets the value as text, read by column position 0.
                string query = db.GetDataTable("select distinct port from listeningPorts " +
                                               "                            inner join scanRecords on scanRecords.id = listeningPorts.scanRecordId " +
                                               "                            where scanRecords.ip in (" + ipList + ")", ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    Port p = new Port();
                    p.Number = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    ports.Add(p);
                }
            }

            return ports;
        }

        public List<Port> GetListeningPortsForScanRecordId(int scanRecordId)
        {
            List<Port> ports = new List<Port>();
            DataTable dt = new DataTable();
            // There is no distinct here, so duplicate rows for the same scan record produce
            // duplicate Port objects.
            string query = db.GetDataTable("select port from listeningPorts where scanRecordId = " + scanRecordId.ToString(), ref dt);

            foreach (DataRow row in dt.Rows)
            {
                Port p = new Port();
                p.Number = SQLiteDatabase.GetStringFromDataRow(row, 0);
                ports.Add(p);
            }

            return ports;
        }

        public int GetEnabledUsersCount()
        {
            int count = 0;
            // The filter text from GetUsersFilteredWhereClause is appended directly after the
            // access test, so whatever it returns has to read as a continuation of that condition.
            string query = db.GetCountFromTable("users", "access = 'enabled'" + GetUsersFilteredWhereClause(), ref count);
            return count;
        }

        public int GetEnabledUsersWithinThirtyDaysCount()
        {
            int count = 0;
            // The window is measured back from runDate, not from the current clock. For example, a
            // runDate of 31 March 12:00 gives a cutoff of 1 March 12:00.
            DateTime thirtyDaysAgo = runDate.Subtract(new TimeSpan(30, 0, 0, 0));
            // A user counts if either logon column is on or after the cutoff. SQLite compares
            // these values as text, so they order by date only as far as the stored values share
            // the format that SQLiteDateTime produces.
            string query = db.GetCountFromTable("users", "access = 'enabled' AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) +"')" + GetUsersFilteredWhereClause(), ref count);
            return count;
        }

        public int GetDisabledUsersCount()
        {
            int count = 0;
            // In SQL, != against a NULL access value yields NULL, so rows with no access value
            // fall into neither the enabled count nor this one.
            string query = db.GetCountFromTable("users", "access != 'enabled'" + GetUsersFilteredWhereClause(), ref count);
            return count;
        }

        public int GetDisabledUsersWithinThirtyDaysCount()
        {
            int count = 0;
            DateTime thirtyDaysAgo = runDate.Subtract(new TimeSpan(30, 0, 0, 0));
            // Uses the same thirty-day cutoff and the same two-column test as the enabled variant,
            // with the access test reversed.
            string query = db.GetCountFromTable("users", "access != 'enabled' AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "')", ref count);
            return count;
        }
        
        public List<LocalAccount> GetEnabledLocalAccountsForDomain(int domainId)
        {
            List<LocalAccount> localAccounts = new List<LocalAccount>();

            DataTable dt = new DataTable();
            // Disabled holds text, so the filter compares against the string 'False'. Each
            // LocalAccount receives this instance so it can query the database itself.
            string query = db.GetDataTable("select a.* from localAccounts as a join computers as b on ( a.computerId = b.id) where Disabled = 'False' and b.domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                LocalAccount localAccount = new LocalAccount(row, this);
                localAccounts.Add(localAccount);
            }

            return localAccounts;
        }

        public int GetEnabledLocalAccountsCount()
        {
            int count = 0;
            // Uses the same text comparison on Disabled as the domain query, plus the shared users
            // filter.
            string query = db.GetCountFromTable("localaccounts", "Disabled = 'False'" + GetUsersFilteredWhereClause(), ref count);
            return count;
        }

        public int GetLocalAccountsWithLoginInThirtyDaysCount(string whereClause)
        {
              // Unlike the users counts, the date test runs in memory because lastLogon text is
              // parsed per row with the culture of the computer it came from.
              int count = 0;
            DateTime thirtyDaysAgo = runDate.Subtract(new TimeSpan(30, 0, 0, 0));

            // Caches one CultureInfo per computer for this call, so accounts on the same machine
            // cause only one cdfCulture lookup.
            Dictionary<int, CultureInfo> computerIdToCdfCulture = new Dictionary<int, CultureInfo>();

            DataTable dt = new DataTable();
            // whereClause is inserted verbatim after WHERE. Both callers pass a Disabled test plus
            // GetUsersFilteredWhereClause.
            string query = "SELECT lastLogon, computerId FROM localaccounts WHERE " + whereClause;
            db.GetDataTable(query, ref dt);


            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    string lastLogonDateEnglish = SQLiteDatabase.GetStringFromDataRow(row, 0);
                
                    int computerId = SQLiteDatabase.GetIntFromDataRow(row, 1);

                    CultureInfo culture;
                    if (computerIdToCdfCulture.ContainsKey(computerId))
                    {
                      culture = computerIdToCdfCulture[computerId];
                    }
                    else
                    {
                        // If no computer row matches, GetCdfCultureForComputerId returns "", and
                        // new CultureInfo("") is the invariant culture. An unknown culture name
                        // throws, which is caught below.
                        culture = new CultureInfo(GetCdfCultureForComputerId(computerId.ToString()));
                        computerIdToCdfCulture[computerId] = culture;
                    }
                 
                    DateTime lastLogon;
                    // If parsing fails, TryParse leaves lastLogon at DateTime.MinValue. That is
                    // earlier than any cutoff, so accounts with blank or unreadable dates are not
                    // counted.
                    DateTime.TryParse(lastLogonDateEnglish, culture, DateTimeStyles.None, out lastLogon);

                    if (lastLogon >= thirtyDaysAgo)
                    {
                        count++;
                    }
                }
                catch (Exception e)
                {
                    // A failing row is logged and skipped, and counting continues with the next
                    // account.
                    ReportLogger.Log(e);
                }
            }
            return count;
        }



        public int GetEnabledLocalAccountsWithinThirtyDaysCount()
        {
            // Counts enabled local accounts whose parsed lastLogon falls within thirty days of
            // runDate.
            return GetLocalAccountsWithLoginInThirtyDaysCount("Disabled = 'False'" + GetUsersFilteredWhereClause());
        }

        public int GetDisabledLocalAccountsCount()
        {
            int count = 0;
            string query = db.GetCountFromTable("localaccounts", "Disabled = 'True'" + GetUsersFilteredWhereClause(), ref count);
            return count;
        }

        public int GetDisabledLocalAccountsWithinThirtyDaysCount()
        {
            // Same count as above for accounts whose Disabled text is 'True'.
            return GetLocalAccountsWithLoginInThirtyDaysCount("Disabled = 'True'" + GetUsersFilteredWhereClause());
        }

        public List<User> GetUsersForDomain(int domainId)
        {
            List<User> users = new List<User>();

            DataTable dt = new DataTable();
            // The domain id and the shared users filter both go into SQL. System users are then
            // dropped in code after each row is mapped.
            string query = db.GetDataTable("select * from users where domainID = " + domainId.ToString() + GetUsersFilteredWhereClause(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                User user = new User(row);


                // Some user names like _adhealthagent have weird 
                // chars we need to get rid off.
                if (NdHelper.IsSystemUser( user.UserName, string.Empty))
                {
                    continue;
                }
                users.Add(user);
            }

            return users;
        }

        public List<User> GetEnabledUsersForDomain(int domainId)
        {
            List<User> users = new List<User>();

            DataTable dt = new DataTable();
            // Only the domain and access filters apply here. Rows are still passed through the
            // system-user check below.
            string query = db.GetDataTable("select * from users where domainID = " + domainId.ToString() + " and access='enabled' ", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                User user = new User(row);

                // Some user names like _adhealthagent have weird 
                // chars we need to get rid off.
                if (NdHelper.IsSystemUser( user.UserName, string.Empty))
                {
                    continue;
                }

                users.Add(user);
            }

            return users;
        }

        public List<User> GetEnabledUsersForDomainWhereLastLogonOrLastLogonTimeStampNotEmpty(int domainId)
        {
            List<User> users = new List<User>();

            DataTable dt = new DataTable();
            // trim() of a NULL column yields NULL, so a user is returned only if at least one of
            // the two logon columns holds non-blank text.
            string query = db.GetDataTable("select * from users where domainID = " + domainId.ToString() + " and access='enabled' and (trim(lastlogon) != '' or trim(lastlogontimestamp) != '')" , ref dt);
            foreach (DataRow row in dt.Rows)
            {
                User user = new User(row);

                // Some user names like _adhealthagent have weird 
                // chars we need to get rid off.
                if (NdHelper.IsSystemUser( user.UserName, string.Empty))
                {
                    continue;
                }

                users.Add(user);
            }

            return users;
        }

        public User GetUserByDomainAndDisplayName(int domainId, string displayName)
        {
            // The index is requested on every call, so this depends on the helper skipping an
            // index that already exists.
            _databaseHelper.CreateIndexIfNotExists("users", new[] { "displayname", "domainID" });
            User user = null;

            DataTable dt = new DataTable();
            // A null displayName is sent as "" and therefore matches only blank display names.
            string query = QueryDatabase.GetDataTable("select * from users where domainID = @domainId and displayname = @displayName", ref dt,
                new SQLiteParameter("@domainId", domainId), new SQLiteParameter("@displayName", displayName ?? ""));
            // When several rows match, each one overwrites the previous one, so the last row wins.
            // With no match the method returns null.
            foreach (DataRow row in dt.Rows)
            {
                user = new User(row);
            }

            return user;
        }

        public User GetUserByDomainAndUserName(int domainId, string userName)
        {
            User user = null;

            DataTable dt = new DataTable();
            // An exact, case-sensitive match on name. As with the other single-user lookups, the
            // last matching row wins and no match gives null.
            string query = QueryDatabase.GetDataTable("select * from users where domainID = @domainId and name = @userName", ref dt,
                new SQLiteParameter("@domainId", domainId), new SQLiteParameter("@userName", userName ?? ""));
            foreach (DataRow row in dt.Rows)
            {
                user = new User(row);
            }

            return user;
        }
        
        public User GetUserByDomainAndUserNameIgnoreCase(int domainId, string userName)
        {
            User user = null;

            DataTable dt = new DataTable();
            // Both sides are upper-cased, so "jsmith" matches a stored "JSmith". userName must be
            // non-null because ToUpper is called on it directly. SQLite's upper() folds only ASCII
            // letters.
            string query = QueryDatabase.GetDataTable("select * from users where domainID = @domainId and upper(name) = @userName", ref dt,
                new SQLiteParameter("@domainId", domainId), new SQLiteParameter("@userName", userName.ToUpper()));
            foreach (DataRow row in dt.Rows)
            {
                user = new User(row);
            }

            return user;
        }

        public Dictionary<string, User> GetDomainUsersByUserNameDict(int domainId)
        {
            // Keys are compared with OrdinalIgnoreCase, so "Admin" and "admin" share one entry.
            Dictionary<string, User> usersByUsername = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);

            DataTable dt = new DataTable();
            string query = db.GetDataTable("select * from users where domainID = " + domainId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                User user = new User(row);
                // The first row wins for a given key, unlike the single-user lookups where the
                // last row wins. No system-user filtering happens here.
                if (!usersByUsername.ContainsKey(user.UserName))
                {
                    usersByUsername[user.UserName] = user;
                }
            }

            return usersByUsername;
        }

        public User GetUserById(int userId)
        {
            User user = null;

            DataTable dt = new DataTable();
            // Returns null if no user has this id.
            string query = db.GetDataTable("select * from users where id = " + userId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                user = new User(row);
            }

            return user;
        }

        public User GetUserBySid(string sid)
        {
            // Indexes objectSid before the lookup. A null sid is sent as "", and the last matching
            // row wins.
            _databaseHelper.CreateIndexIfNotExists("users", new[] { "objectSid" });
            User user = null;

            DataTable dt = new DataTable();
            string query = QueryDatabase.GetDataTable("select * from users where objectSid = @sid", ref dt,
                new SQLiteParameter("@sid", sid ?? ""));
            foreach (DataRow row in dt.Rows)
            {
                user = new User(row);
            }

            return user;
        }

        public Group GetGroupBySid(string sid)
        {
            // Same pattern as GetUserBySid, applied to the groups table.
            _databaseHelper.CreateIndexIfNotExists("groups", new[] { "objectSid" });
            Group group = null;

            DataTable dt = new DataTable();
            string query = QueryDatabase.GetDataTable("select * from groups where objectSid = @sid", ref dt,
                new SQLiteParameter("@sid", sid ?? ""));
            foreach (DataRow row in dt.Rows)
            {
                group = new Group(row);
            }

            return group;
        }

        public int GetUserIdFromLogonEventId(int logonEventId)
        {
            int userId = -1;
            DataTable dt = new DataTable();
            // Finds the user whose name equals the event's accountName, in a domain whose full
            // name or short name equals the event's accountDomain. For example, an event with
            // accountDomain "CORP" matches a domain whose shortName is "CORP". SQLite's default =
            // comparison is case-sensitive.
            string query = db.GetDataTable("select a.id " +
                    " from users as a join domains as b on (  a.domainId = b.id) " +
                    "join logonEvents as c on ( a.name = c.accountName  and ( c.accountDomain = b.name " +
                    " or c.accountDomain = b.shortName)  ) where c.id  = " + logonEventId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                // Stays -1 when nothing joins. If several users join, the last id read wins.
                userId = SQLiteDatabase.GetIntFromDataRow(row, "id");
            }
            return userId;
        }

        public List<LocalAccount> GetLocalAccounts()
        {
            List<LocalAccount> localAccounts = new List<LocalAccount>();
         
            try
            {
                DataTable dt = new DataTable();
                // The computerName alias is added next to every localAccounts column so each
                // LocalAccount can carry its machine name.
                string query = db.GetDataTable(
                    "select a.*, b.name as 'computerName' from localAccounts as a join computers as b on ( a.computerId = b.id)", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    LocalAccount localAccount = new LocalAccount(row, this);

                    // Some user names like _adhealthagent have weird 
                    // chars we need to get rid off.
                    if (NdHelper.IsSystemUser( localAccount.Name, string.Empty))
                    {
                        continue;
                    }

                    localAccounts.Add(localAccount);
                }
            }
            catch (Exception)
            {
                // On any failure, the accounts collected so far are returned instead of throwing.
                return localAccounts;
            }

            return localAccounts;
        }

        public LocalAccount GetLocalAccountById(int localAccountId)
        {
            LocalAccount la = null;

            DataTable dt = new DataTable();
            // Returns null when the id is unknown, and the last row wins if there are several.
            string query = db.GetDataTable("select * from localAccounts where id = " + localAccountId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                la = new LocalAccount(row, this);
            }

            return la;
        }

        // Returns local account name and computer name in pairs
        public List<KeyValuePair<string, string>> GetReusedLocalAccounts()
        {
            List<KeyValuePair<string, string>> resultList = new List<KeyValuePair<string, string>>();

            DataTable dt = new DataTable();
            // The fragments below are concatenated with no spaces, so each join point depends on a
            // parenthesis standing between words. Keep that in mind when editing any fragment.
            string selectClause = "select distinct name, computerid, computerName from (select * from";
            string joinClause =
                "( select a.*, b.name as 'computerName' from localAccounts as a join computers as b on ( a.computerId = b.id) )";
            // Removes the listed built-in names before reuse is checked. IN uses SQLite's default
            // case-sensitive comparison, so only names spelled exactly like these lower-case
            // strings are removed.
            string whereClause = "where name not in ('admin', 'administrator', 'defaultaccount', 'guest', 'wdagutilityaccount', 'user', 'defaultuser0') )";
            string havingClause = "where name in";
            string havingSubSelectStart = "(select name from ";
            // Counts rows per name across the whole localaccounts table. A name recorded on two
            // machines has countName 2 and is treated as reused.
            string havingSubSelect = "(select name, COUNT(name) as countName from localaccounts group by name) ";
            string havingSubSelectEnd = "where countName > 1)";
            string orderByClause = "order by name, computername";
            // For example, with "backup" on PC1 and PC2 and "scan" only on PC3, the result is
            // (backup, PC1) and (backup, PC2).
            string fullQuery = selectClause + joinClause + whereClause + havingClause + havingSubSelectStart + havingSubSelect + havingSubSelectEnd + orderByClause;
            string query = db.GetDataTable(fullQuery, ref dt);
            
            foreach (DataRow row in dt.Rows)
            {
                string localAccountName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                KeyValuePair<string,string> kvp = new KeyValuePair<string, string>(localAccountName, computerName);
                resultList.Add(kvp);
            }

            return resultList;
        }

        public List<KeyValuePair<string, string>> GetGenericLocalAccountsAccountDisabledFalse()
        {
            List<KeyValuePair<string, string>> resultList = new List<KeyValuePair<string, string>>();
            DataTable dt = new DataTable();
            string selectClause = "select distinct name, computerid, computerName from (select * from";
            string joinClause =
                "( select a.*, b.name as 'computerName' from localAccounts as a join computers as b on ( a.computerId = b.id) )";
            // Keeps only the listed generic names whose accountDisabled column holds the text
            // 'False'. The same no-space concatenation rule as in GetReusedLocalAccounts applies.
            string whereClause = "where name in ('administrator', 'defaultaccount', 'guest', 'defaultuser0') and accountDisabled = 'False')";
            string orderByClause = "order by name, computername";
            string fullQuery = selectClause + joinClause + whereClause + orderByClause;
            string query = db.GetDataTable(fullQuery, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                string localAccountName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                KeyValuePair<string,string> kvp = new KeyValuePair<string, string>(localAccountName, computerName);
                resultList.Add(kvp);
            }

            return resultList;
        }

        public static List<string> GetUniqueComputerStringsFromListKvps(List<KeyValuePair<string, string>> accountAndComputerKvpList)
        {
            List<string> uniqueComputerStrings = new List<string>();
            // An empty list simply yields an empty result. A null list throws when Count is read.
            if (accountAndComputerKvpList.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in accountAndComputerKvpList)
                {
                    // Deduplicates on the computer name (the pair's Value) with case-sensitive
                    // Contains. For example, pairs (backup, PC2), (admin2, PC1), (backup, PC1)
                    // become [PC1, PC2] after the sort.
                    if (!uniqueComputerStrings.Contains(kvp.Value))
                    {
                        uniqueComputerStrings.Add(kvp.Value);
                    }
                }
            }

            uniqueComputerStrings.Sort();
            return uniqueComputerStrings;
        }

        public List<string> GetMaliciousFileDownloadedComputerNames()
        {
            List<string> resultList = new List<string>();

            DataTable dt = new DataTable();
            string selectClause = "select distinct computerName from";
            string joinClause =
                "(select a.*, b.name as 'computerName' from maliciousDownloads as a join computers ";
            string joinClause2 = "as b on ( a.computerId = b.id)";
            // SQLite's LIKE ignores ASCII case, so a result starting with "failed" also matches.
            // distinct keeps one entry per computer name.
            string whereClause = "where result like 'FAILED%')";
            string orderByClause = "order by computerName";
            string fullQuery = selectClause + joinClause + joinClause2 + whereClause + orderByClause;
            string query = db.GetDataTable(fullQuery, ref dt);

            foreach (DataRow row in dt.Rows)
            {
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                resultList.Add(computerName);
            }

            return resultList;
        }

        public List<string> GetRecentPatchesFailedIn90DaysComputerNames(DateTime latestRunDate)
        {
            List<string> resultList = new List<string>();
            DataTable dt = new DataTable();
            string selectClause = "select distinct computerName, installDate, computerCulture from";
            string joinClause =
                "(select a.*, b.name as 'computerName', b.cdfCulture as 'computerCulture' from windowsUpdatesHistory as a join computers as b on ( a.computerId = b.id)";
            // Selects only history rows whose resultCode contains orcFailed. The date test is done
            // in code below because installDate is text in each computer's culture.
            string whereClause = "where resultCode like '%orcFailed%')";
            string orderByClause = "order by computerName";
            string fullQuery = selectClause + joinClause + whereClause + orderByClause;

            string query = db.GetDataTable(fullQuery, ref dt);
            // For example, a latestRunDate of 1 June gives a cutoff of 3 March.
            DateTime ninetyDaysAgo = latestRunDate - new TimeSpan(90, 0, 0, 0);
            foreach (DataRow row in dt.Rows)
            {
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                string installDate = SQLiteDatabase.GetStringFromDataRow(row, "installDate");
                string computerCulture = SQLiteDatabase.GetStringFromDataRow(row, "computerCulture");

                try
                {
                    // A computer already in the list is not parsed again. Once any of its failed
                    // entries dates before the cutoff, it is added a single time.
                    if (!resultList.Contains(computerName))
                    {
                        CultureInfo culture = new CultureInfo(computerCulture);


                        // An unknown culture or unparsable date throws and is silently ignored for
                        // that row. Later rows for the same computer can still add it.
                        DateTime installDateTime = DateTime.Parse(installDate, culture);
                        if (installDateTime < ninetyDaysAgo)
                        {
                            resultList.Add(computerName);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return resultList;
        }

       public List<string> GetComputersNamesPatchedSince(DateTime cutoffDate)
        {
            HashSet<string> computerNameSet = new HashSet<string>();
            try
            {
                // Query to fetch latest successful patch installs
                string baseQuery = "SELECT p.installDate, c.name, c.cdfCulture FROM windowsUpdatesHistory p " +
                                   "JOIN computers c ON c.id = p.computerId WHERE p.resultCode LIKE '%orcSucceeded%' " +
                                   "ORDER BY c.name"; 
                
                DataTable dt = new DataTable();
                db.GetDataTable(baseQuery, ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    string installDate = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string computer = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string culture = SQLiteDatabase.GetStringFromDataRow(row, 2);

                    // A computer is added once any of its successful installs parses strictly
                    // after cutoffDate, and after that its remaining rows are skipped.
                    if (!computerNameSet.Contains(computer))
                    {
                        DateTime installDateTime = DateTime.MinValue;
                        if (!string.IsNullOrEmpty(culture))
                        {
                            // A blank cdfCulture falls back to DateTime.Parse with the current
                            // thread culture.
                            installDateTime = DateTime.Parse(installDate, new CultureInfo(culture));
                        }
                        else
                        {
                            installDateTime = DateTime.Parse(installDate);
                        }

                        if (installDateTime > cutoffDate)
                        {
                            computerNameSet.Add(computer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The whole loop sits inside one try, so the first unparsable date stops
                // processing and only the names collected before it are returned.
                ReportLogger.Log(e);
            }

            // The order comes from the HashSet, not from the query's ORDER BY.
            return computerNameSet.ToList();
        }

        public HashSet<int> GetComputerIdsWithWindowsUpdateInfo()
        {
            HashSet<int> computerIds = new HashSet<int>();
            
            // Query to fetch all computer IDs from various sources
            string baseQuery = "SELECT DISTINCT computerId FROM windowsUpdatesInstalled " +
                               "UNION SELECT DISTINCT computerId FROM windowsUpdatesHistory " +
                               "UNION SELECT DISTINCT computerId FROM windowsUpdatesConfiguration";
            
            DataTable dt = new DataTable();
            db.GetDataTable(baseQuery, ref dt);

            foreach (DataRow row in dt.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                computerIds.Add(id);
            }

            return computerIds;
        }
        
        public List<string> GetComputersNamesNotPatchedSince(DateTime cutoffDate)
        {
            List<string> resultList = new List<string>();

            try
            {
                // First, fetch all computer names in the patched list
                List<string> patchedComputerNames = GetComputersNamesPatchedSince(cutoffDate);

                // Then, build a comma-separated string of these names for the SQL query
                string patchedComputerNamesStr = string.Join(", ", patchedComputerNames.Select(s => "'" + (s ?? "").Replace("'", "''") + "'"));

                // Fetch computer IDs from windowsUpdatesInstalled, windowsUpdatesHistory and windowsUpdatesConfiguration
                HashSet<int> relevantComputerIds = GetComputerIdsWithWindowsUpdateInfo();
                // Convert the list of computer IDs into a comma-separated string
                string relevantComputerIdsStr = string.Join(", ", relevantComputerIds);

                // Now, build the final query
                string query = $"SELECT name FROM computers WHERE name NOT IN ({patchedComputerNamesStr}) AND id IN ({relevantComputerIdsStr}) ORDER BY name";

                DataTable dt = new DataTable();
                db.GetDataTable(query, ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    string computerName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    resultList.Add(computerName);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the names read so far are returned, which may be none.
                ReportLogger.Log(e);
            }

            return resultList;
        }

        public string GetCdfCultureForComputerId(string computerId)
        {
            string result = "";
            DataTable dt = new DataTable();
            // The id is bound as text. SQLite applies numeric affinity when the bound value is
            // compared with the id column.
            string query = QueryDatabase.GetDataTable("select " +
                "cdfCulture  from computers where id = @computerId", ref dt,
                new SQLiteParameter("@computerId", computerId ?? ""));
            foreach (DataRow row in dt.Rows)
            {
                result = SQLiteDatabase.GetStringFromDataRow(row, "cdfCulture");
            }

            // Returns "" when no computer row matches, and the last row wins if there are several.
            return result;
        }

        public List<LocalAccount> GetLocalAccountsForDomain(int domainId)
        {
            List<LocalAccount> localAccounts = new List<LocalAccount>();

            DataTable dt = new DataTable();
            // Unlike GetLocalAccounts, this returns system users as well and adds no computerName
            // column.
            string query = db.GetDataTable("select a.* from localAccounts as a join computers as b on ( a.computerId = b.id) where b.domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                LocalAccount localAccount = new LocalAccount(row, this);
                localAccounts.Add(localAccount);
            }

            return localAccounts;
        }

        /// <summary>
        /// The default -1 is compared literally, so omitting the argument returns accounts on
        /// computers stored with domainId -1.
        /// </summary>
        public List<LocalAccount> GetLocalAccountsForDomainWithComputers(int domainId = -1)
        {
            List<LocalAccount> localAccounts = new List<LocalAccount>();
            DataTable dt = new DataTable();
            // computerName and computerIp come first, then every localAccounts column, so each
            // LocalAccount receives its machine's name and IP text.
            string query = db.GetDataTable("SELECT " +
                                           "  c.name AS 'computerName', c.ipAddresses AS 'computerIp', la.* " +
                                           "FROM localAccounts AS 'la' " +
                                           "JOIN computers AS 'c' ON (c.id = la.computerId) " +
                                           "where c.domainId = " + domainId.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                LocalAccount localAccount = new LocalAccount(row, this);
                localAccounts.Add(localAccount);
            }

            return localAccounts;
        }

        public List<Group> GetGroupsForDomain(int domainId)
        {
            List<Group> groups = new List<Group>();

            DataTable dt = new DataTable();
            bool hasDistinguishedNameColumn = false;

            // Reads at most one row, only to learn from the returned columns which member column
            // layout this database has.
            db.GetDataTable("select * from groups where domainID = " + domainId.ToString() + " limit 1", ref dt);
            if (dt.Columns.Contains("distinguishedname"))
            {
                hasDistinguishedNameColumn = true;
            }

            if (hasDistinguishedNameColumn)
            {
                // membersRaw holds members separated by '|'. The other branch reads the older
                // members column, which is split on ','.
                string query = db.GetDataTable("select id, domainId, name, membersRaw from groups where domainID = " + domainId.ToString(), ref dt);

                // Member lookups are cached for the whole call, and null results are cached too. A
                // member named "svc backup" in three groups costs one user query, and a miss is
                // not retried.
                Dictionary<string, User> userCache = new Dictionary<string, User>();
                                
                foreach (DataRow row in dt.Rows)
                {
                    Group group = new Group(row);
                    string gmRaw = SQLiteDatabase.GetStringFromDataRow(row, "membersRaw");
                    List<string> displayNames = new List<string>();
                    List<string> assumedUsernames = new List<string>();
                    foreach (string member in gmRaw.Split('|'))
                    {
                        // Skips the empty pieces that Split returns for doubled, leading or
                        // trailing separators.
                        if (member == "")
                        {
                            continue;
                        }

                        string cacheKey = domainId.ToString() + "|" + member;
                        if (!userCache.ContainsKey(cacheKey))
                        {
                            userCache.Add(cacheKey, GetUserByDomainAndDisplayName(domainId, member));
                        }
                        User u = userCache[cacheKey];
                        if (u != null)
                        {
                            group.Members.Add(u);
                        }
                        // Each unresolved member is tried in a fixed order: group name, then
                        // computer name, then SID, then the OtherNames list. The first match
                        // decides which collection gets it.
                        if (u == null)
                        {
                            // Check if we can find the group
                            db.GetDataTable("select * from groups where domainId = " + domainId.ToString() + " and name like '" + member.Replace("'", "''") + "'", ref dt);
                            if (dt.Rows.Count > 0)
                            {
                                group.GroupNames.Add(member);
                            }
                            else
                            {
                                // Check if we can find the computer
                                db.GetDataTable("select * from computers where domainId = " + domainId.ToString() + " and name like '" + member.Replace("'", "''") + "'", ref dt);
                                if (dt.Rows.Count > 0)
                                {
                                    group.ComputerNames.Add(member);
                                }
                                else
                                {
                                    // Check SID
                                    bool isSid = false;
                                    try
                                    {
                                        // The SecurityIdentifier constructor throws
                                        // ArgumentException for text that is not a SID string.
                                        // That exception is the only one caught here.
                                        SecurityIdentifier sid = new SecurityIdentifier(member);
                                        isSid = true;
                                    }
                                    catch (ArgumentException)
                                    {
                                        // Not a sid
                                    }

                                    // Members that match the names inside the negated group are
                                    // dropped instead of being stored in OtherNames, compared
                                    // through EqualsIgnoreCase.
                                    if (isSid)
                                    {
                                        group.SIDs.Add(member);
                                    }
                                    else if (!(EqualsIgnoreCase(member, "NETWORK SERVICE") ||
                                               EqualsIgnoreCase(member, "INTERACTIVE") ||
                                               EqualsIgnoreCase(
                                                   member, "Authenticated Users") ||
                                               EqualsIgnoreCase(member, "krbtgt") ||
                                               EqualsIgnoreCase(member, "ENTERPRISE DOMAIN CONTROLLERS") ||
                                               EqualsIgnoreCase(member, "SERVICE") ||
                                               EqualsIgnoreCase(member, "SYSTEM") ||
                                               EqualsIgnoreCase(
                                                   member, "Power Users") ||
                                               EqualsIgnoreCase(
                                                   member, "Pre-Windows 2000 Compatible Access") ||
                                               EqualsIgnoreCase(member, "DnsUpdateProxy") ||
                                               EqualsIgnoreCase(member, "Anonymous Logon") ||
                                               EqualsIgnoreCase(member, "Batch") ||
                                               EqualsIgnoreCase(member, "Creator Group") ||
                                               EqualsIgnoreCase(member, "Creator Owner") ||
                                               EqualsIgnoreCase(member, "Dialup") ||
                                               EqualsIgnoreCase(member, "Everyone") ||
                                               EqualsIgnoreCase(member, "Network") ||
                                               EqualsIgnoreCase(member, "Proxy") ||
                                               EqualsIgnoreCase(member, "Restricted") ||
                                               EqualsIgnoreCase(member, "Self")) ||
                                              EqualsIgnoreCase(member, "Terminal Server User"))
                                        group.OtherNames.Add(member);
                                }
                            }
                        }
                    }
                    // The group is added even if none of its members resolved.
                    groups.Add(group);
                }
               
                return groups;
            }
            else
            {
                // Fallback on old flow if we don't have DistinguishedName

                string query = db.GetDataTable("select id, domainId, name, members from groups where domainID = " + domainId.ToString(), ref dt);

               
                Dictionary<string, User> userCache = new Dictionary<string, User>();

                foreach (DataRow row in dt.Rows)
                {
                    // This branch repeats the same resolution steps as the one above, but for the
                    // comma-separated members column.
                    Group group = new Group(row);
                    string gMembers = SQLiteDatabase.GetStringFromDataRow(row, "members");
                    List<string> displayNames = new List<string>();
                    List<string> assumedUsernames = new List<string>();

                    // Splitting on ',' means a display name that itself contains a comma is split
                    // into separate pieces.
                    foreach (string member in gMembers.Split(','))
                    {
                        if (member == "")
                        {
                            continue;
                        }

                        string cacheKey = domainId.ToString() + "|" + member;
                        if (!userCache.ContainsKey(cacheKey))
                        {
                            userCache.Add(cacheKey, GetUserByDomainAndDisplayName(domainId, member));
                        }
                        User u = userCache[cacheKey];
                        if (u != null)
                        {
                            group.Members.Add(u);
                        }

                        // Uses the same fallback order as the membersRaw branch: group, computer,
                        // SID, then OtherNames.
                        if (u == null)
                        {
                            // Check if we can find the group
                            db.GetDataTable("select * from groups where domainId = " + domainId.ToString() + " and name like '" + member.Replace("'", "''") + "'", ref dt);
                            if (dt.Rows.Count > 0)
                            {
                                group.GroupNames.Add(member);
                            }
                            else
                            {
                                // Check if we can find the computer
                                db.GetDataTable("select * from computers where domainId = " + domainId.ToString() + " and name like '" + member.Replace("'", "''") + "'", ref dt);
                                if (dt.Rows.Count > 0)
                                {
                                    group.ComputerNames.Add(member);
                                }
                                else
                                {
                                    // Check SID
                                    bool isSid = false;
                                    try
                                    {
                                        SecurityIdentifier sid = new SecurityIdentifier(member);
                                        isSid = true;
                                    }
                                    catch (ArgumentException)
                                    {
                                        // Not a sid
                                    }

                                    if (isSid)
                                    {
                                        group.SIDs.Add(member);
                                    }
                                    else if (!(EqualsIgnoreCase(member, "NETWORK SERVICE") ||
                                               EqualsIgnoreCase(member, "INTERACTIVE") ||
                                               EqualsIgnoreCase(
                                                   member, "Authenticated Users") ||
                                               EqualsIgnoreCase(member, "krbtgt") ||
                                               EqualsIgnoreCase(member, "ENTERPRISE DOMAIN CONTROLLERS") ||
                                               EqualsIgnoreCase(member, "SERVICE") ||
                                               EqualsIgnoreCase(member, "SYSTEM") ||
                                               EqualsIgnoreCase(
                                                   member, "Power Users") ||
                                               EqualsIgnoreCase(
                                                   member, "Pre-Windows 2000 Compatible Access") ||
                                               EqualsIgnoreCase(member, "DnsUpdateProxy") ||
                                               EqualsIgnoreCase(member, "Anonymous Logon") ||
                                               EqualsIgnoreCase(member, "Batch") ||
                                               EqualsIgnoreCase(member, "Creator Group") ||
                                               EqualsIgnoreCase(member, "Creator Owner") ||
                                               EqualsIgnoreCase(member, "Dialup") ||
                                               EqualsIgnoreCase(member, "Everyone") ||
                                               EqualsIgnoreCase(member, "Network") ||
                                               EqualsIgnoreCase(member, "Proxy") ||
                                               EqualsIgnoreCase(member, "Restricted") ||
                                               EqualsIgnoreCase(member, "Self")) ||
                                              EqualsIgnoreCase(member, "Terminal Server User"))
                                        group.OtherNames.Add(member);
                                }
                            }
                        }
                    }
                    groups.Add(group);
                }

                return groups;
            }
        }

        public bool EqualsIgnoreCase(string a, string b)
        {
            // Lower-cases both strings with the current culture before comparing them. A null
            // argument throws.
            return a.ToLower().Equals(b.ToLower());
        }

        public List<Group> GetGroupsForDomainForRiskReport(int domainId)
        {
            List<Group> groups = new List<Group>();

            DataTable dt = new DataTable();
            // Assumes both the members and membersRaw columns exist, and has no fallback for older
            // databases.
            string query = db.GetDataTable("select id,domainId, name, ou,type,members, membersRaw from groups where domainID = " + domainId.ToString(), ref dt);

            // Reads all users of the domain once, keyed case-insensitively by user name, so member
            // resolution needs no further queries.
            Dictionary<string, User> usersByUserName = GetDomainUsersByUserNameDict(domainId);
            
            foreach (DataRow row in dt.Rows)
            {
                Group group = new Group(row);
                string gmRaw = SQLiteDatabase.GetStringFromDataRow(row, "membersRaw");
                List<string> displayNames = new List<string>();
                List<string> assumedUsernames = new List<string>();
                
                foreach (string member in gmRaw.Split('|'))
                {
                    if (member == "")
                    {
                        continue;
                    }

                    // Members are matched by user name here, not by display name as in
                    // GetGroupsForDomain.
                    if (!usersByUserName.TryGetValue(member, out User u))
                    {
                        // An unmatched member becomes a placeholder User with only DisplayName
                        // set. For example, a "Print Operators" entry with no user record still
                        // appears among the group's Members.
                        u = new User();
                        u.DisplayName = member;
                    }
                    group.Members.Add(u);

                }
                groups.Add(group);
            }

            return groups;
        }

      

    }
}
