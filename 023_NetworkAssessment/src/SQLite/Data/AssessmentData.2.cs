/*
 * Reads assessment data from the SQLite database for reports: the domain list, dark-web lookup
 * lists and matches, table-presence checks, row counts and SQL filter fragments. Domain rows come
 * from the domains table and are de-duplicated in place by DeDupeDomains, with variants that cache
 * the list, drop blank names or append a synthetic id -1 entry for computers with no domain.
 * Dark-web work runs in stages: presence probes decide whether to go on, users are gathered per
 * domain, candidate emails are built from each user's dotted domain suffixes and compared with
 * dark-web records, and the newest compromise date is weighed against when the password was last
 * set. Several probes and loaders store their answer in instance fields on the first call and
 * never reset them here, so later calls see that first answer. Query errors and exceptions are
 * mostly swallowed and become false, zero or empty results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.style;
using static NetworkAssessment.Util.DarkWebNA;
using NetworkAssessment.Util;
using NetworkAssessment.Reports;
using NetworkDetectiveHelper;


namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns true as soon as any row's updatesOutput contains the English heading "Security
        /// Updates Scan Results". The Contains test is case-sensitive, so output in another
        /// language or with different casing gives false, as does an empty result, because the
        /// error string from the query is not checked.
        /// </summary>
        public bool WasMBSAUpdatesRunInEnglish()
        {
            bool r = false;
            DataTable dt = new DataTable();

            db.GetDataTable("select updatesOutput from mbsas", ref dt);

            foreach (DataRow row in dt.Rows)
            {
                string updatesOutputFileString = SQLiteDatabase.GetStringFromDataRow(row, 0);
                if (updatesOutputFileString.Contains("Security Updates Scan Results"))
                {
                    r = true;
                    break;
                }
            }

            return r;
        }

        /// <summary>
        /// Static lookup that turns a long domain name into its short name by comparing lowercased
        /// strings against each domain's Name. The loop does not stop on a match and later
        /// comparisons use the replaced value, so the last match wins and a short name that equals
        /// another entry's Name is replaced again. Input that matches no Name comes back unchanged.
        /// </summary>
        public static string ReplaceDomainNameWithShortName(string longOrShortDomainName, List<SqlDomain> domains)
        {
            string r = longOrShortDomainName;

            foreach (SqlDomain domain in domains)
            {
                if (r.ToLower().Equals(domain.Name.ToLower()))
                {
                    r = domain.ShortName;
                }
            }

            return r;
        }

        /// <summary>
        /// True when at least one de-duplicated domain row is not flagged as a workgroup; no rows,
        /// or only workgroups, give false. Each call queries the database through GetDomains rather
        /// than using the cached list.
        /// </summary>
        public bool IsActiveDirectory()
        {
            bool r = false;

            List<SqlDomain> domainsLoc = GetDomains();

            foreach (SqlDomain domain in domainsLoc)
            {
                if (!domain.IsWorkgroup)
                {
                    r = true;
                }
            }

            return r;
        }

        /// <summary>
        /// If string given can be domain.Name or domain.ShortName, determine if workgroup or not.
        /// </summary>
        public bool IsThisStringAWorkGroup(string domainNameString)
        {
            // Both Name and ShortName are compared, ignoring case under the current culture. A
            // workgroup match sets the result and later non-workgroup matches do not clear it, so
            // any workgroup match wins; a string matching nothing returns false.
            bool result = false;

            List<SqlDomain> domainsLoc = GetDomains();

            foreach (SqlDomain domain in domainsLoc)
            {
                if ((domain.Name.Equals(domainNameString, StringComparison.CurrentCultureIgnoreCase)) ||
                    (domain.ShortName.Equals(domainNameString, StringComparison.CurrentCultureIgnoreCase)))
                {
                    if (domain.IsWorkgroup)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Reads every domains row ordered by name, mapping the first four columns by position and
        /// isWorkgroup by name, so the SELECT's column order must match the indexes used below. The
        /// returned error string is not examined. Duplicates are stripped in place by
        /// DeDupeDomains, and each call builds and returns a new list.
        /// </summary>
        public List<SqlDomain> GetDomains()
        {
            List<SqlDomain> result = new List<SqlDomain>();

            var dt = new DataTable();

            var err = db.GetDataTable("SELECT id, name, maxPwdAge, shortName, isWorkgroup from domains order by name;", ref dt);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                SqlDomain sqlDomain = new SqlDomain();
                sqlDomain.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlDomain.name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlDomain.maxPwdAge = SQLiteDatabase.GetTimeSpanFromDataRow(row, 2);
                sqlDomain.ShortName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlDomain.IsWorkgroup = SQLiteDatabase.GetBoolFromDataRow(row, "isWorkgroup");

                result.Add(sqlDomain);
            }

            DeDupeDomains(result);

            return result;
        }


        /// <summary>
        /// Same load as GetDomains, but the list is kept in domainsCache after the first call and
        /// that same object is returned on every later call. Callers that modify it change what
        /// later callers see, and domain rows written after the first call are not picked up here.
        /// </summary>
        public List<SqlDomain> GetDomainsCached()
        {
            if (domainsCache != null)
            {
                return domainsCache;
            }

            domainsCache = new List<SqlDomain>();

            var dt = new DataTable();

            var err = db.GetDataTable("SELECT id, name, maxPwdAge, shortName, isWorkgroup from domains order by name;", ref dt);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                SqlDomain sqlDomain = new SqlDomain();
                sqlDomain.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlDomain.name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlDomain.maxPwdAge = SQLiteDatabase.GetTimeSpanFromDataRow(row, 2);
                sqlDomain.ShortName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlDomain.IsWorkgroup = SQLiteDatabase.GetBoolFromDataRow(row, "isWorkgroup");

                domainsCache.Add(sqlDomain);
            }

            DeDupeDomains(domainsCache);

            return domainsCache;
        }

        public List<SqlDomain> GetDomainsWithNameOrShortNameFilled()
        {
            List<SqlDomain> result = new List<SqlDomain>();

            var dt = new DataTable();

            // Keeps rows where either name or shortName is a non-empty string; under SQL NULL
            // rules a NULL column fails its own <> '' test, so a row needs at least one value that
            // is neither NULL nor empty.
            var err = db.GetDataTable("SELECT id, name, maxPwdAge, shortName, isWorkgroup from domains where name <> '' OR shortName <> '' order by name", ref dt);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                SqlDomain sqlDomain = new SqlDomain();
                sqlDomain.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlDomain.name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlDomain.maxPwdAge = SQLiteDatabase.GetTimeSpanFromDataRow(row, 2);
                sqlDomain.ShortName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlDomain.IsWorkgroup = SQLiteDatabase.GetBoolFromDataRow(row, "isWorkgroup");

                result.Add(sqlDomain);
            }

            DeDupeDomains(result);

            return result;
        }

        /// <summary>
        /// <para>Get the domains, and if there are any computers that are not labeled with a particular domain,
        /// then create a new domain called "No Domain", or 'Other' and add it onto the list of domains
        /// to be returned.</para>
        /// </summary>
        /// <param name="renameNoDomainToOther">If true, the domain returned will be called 'Other', otherwise the 
        /// domain returned will be called 'No Domain'.</param>
        /// <returns>Returns the list of domains if all endpoints have a domain... Returns the list of domains
        /// with a 'No Domain' or 'Other' domain appened to the end if some endpoints do not.</returns>
        public List<SqlDomain> GetDomainsAddOtherWorkgroupIfNegativeComputers(bool renameNoDomainToOther)
        {
            List<SqlDomain> result = new List<SqlDomain>();

            var dt = new DataTable();

            var err = db.GetDataTable("SELECT id, name, maxPwdAge, shortName, isWorkgroup from domains order by name;", ref dt);

            foreach (System.Data.DataRow row in dt.Rows)
            {
                SqlDomain sqlDomain = new SqlDomain();
                sqlDomain.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlDomain.name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlDomain.maxPwdAge = SQLiteDatabase.GetTimeSpanFromDataRow(row, 2);
                sqlDomain.ShortName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlDomain.IsWorkgroup = SQLiteDatabase.GetBoolFromDataRow(row, "isWorkgroup");

                result.Add(sqlDomain);
            }

            DeDupeDomains(result);

            // Label for the synthetic domain: NO_DOMAIN_KEY by default, OTHER_KEY when
            // renameNoDomainToOther is set.
            string substitute = NO_DOMAIN_KEY;
            if (renameNoDomainToOther)
            {
                substitute = OTHER_KEY;
            }

        // The synthetic entry uses id -1, the same value the domainId = -1 where clauses below use
        // for computers without a domain. It is appended after DeDupeDomains, so it is never
        // removed as a duplicate and always sits last, outside the name ordering; its maxPwdAge
        // keeps whatever default SqlDomain gives it.
        if (HasDomainIdNegativeWorkgroupComputers())
        {
            SqlDomain otherWorkgroup = new SqlDomain();
            otherWorkgroup.id = -1;
            otherWorkgroup.IsWorkgroup = true;
            otherWorkgroup.Name = substitute;
            otherWorkgroup.ShortName = substitute;

            result.Add(otherWorkgroup);
        }

        return result;
    }

    /// <summary>
    /// Use for certain reports where only need to check if some domainId = -1 computers exist.
    /// Saves time and does not matter if domain is actually a workgroup
    /// </summary>
    public List<SqlDomain> GetDomainsAddOtherWorkgroupIfNegativeComputersSkipLocalDomainWorkgroupCheck(bool renameNoDomainToOther)
    {
        List<SqlDomain> result = new List<SqlDomain>();

        var dt = new DataTable();

        var err = db.GetDataTable("SELECT id, name, maxPwdAge, shortName, isWorkgroup from domains order by name;", ref dt);

        foreach (System.Data.DataRow row in dt.Rows)
            {
                SqlDomain sqlDomain = new SqlDomain();
                sqlDomain.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlDomain.name = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlDomain.maxPwdAge = SQLiteDatabase.GetTimeSpanFromDataRow(row, 2);
                sqlDomain.ShortName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlDomain.IsWorkgroup = SQLiteDatabase.GetBoolFromDataRow(row, "isWorkgroup");

                result.Add(sqlDomain);
            }

        DeDupeDomains(result);

        string substitute = NO_DOMAIN_KEY;
        if (renameNoDomainToOther)
            {
                substitute = OTHER_KEY;
            }

        // Any computers row with domainId -1 triggers the extra entry, so the workgroup check that
        // the method above leaves to HasDomainIdNegativeWorkgroupComputers is not made.
        Dictionary<string, int> computersNegativeDomainId = GetComputers("domainId = -1");

        if (computersNegativeDomainId.Count > 0)
            {
                // Unlike the method above, IsWorkgroup is not set, so this entry carries
                // SqlDomain's default for that member.
                SqlDomain otherWorkgroup = new SqlDomain();
                otherWorkgroup.id = -1;
                otherWorkgroup.Name = substitute;
                otherWorkgroup.ShortName = substitute;

                result.Add(otherWorkgroup);
            }

        return result;
    }
    public string[] GetDomainsToCheckDwid()
        {
        List<string> domainsToCheck = new List<string>();
        AddInternalDomainsToCheckDwidList(ref domainsToCheck);
        AddExternalDomainsToCheckDwidList(ref domainsToCheck);
        domainsToCheck.Sort();
        DomainsToCheckDwidListAppendStartingAtSymbol(ref domainsToCheck);

        string[] domainsToCheckArray = domainsToCheck.ToArray();
        return domainsToCheckArray;
        }

    /// <summary>
    /// Same as GetDomainsToCheckDwid with the internal domains left out, so only externalDomains
    /// values come back, each with a leading "@".
    /// </summary>
    public string[] GetExternalDomainsToCheckDwid()
        {
        List<string> domainsToCheck = new List<string>();
        AddExternalDomainsToCheckDwidList(ref domainsToCheck);
        domainsToCheck.Sort();
        DomainsToCheckDwidListAppendStartingAtSymbol(ref domainsToCheck);

        string[] domainsToCheckArray = domainsToCheck.ToArray();
        return domainsToCheckArray;
    }

    /// <summary>
    /// <para>Get all domains for this assessment, and add each domain together with its parent domains
    /// onto the given list as a form of string to be checked for darkweb data.</para>
    /// </summary>
    public List<string> AddInternalDomainsToCheckDwidList(ref List<string> domainsToCheckList)
    {
        List<SqlDomain> domains = GetDomains();

        foreach (SqlDomain domain in domains)
        {
            // A domain whose processing throws, such as one with a null Name, is skipped and the
            // remaining domains are still added.
            try
            {
                // Each name is lowercased and then trimmed from the left one label at a time,
                // adding every form that still holds a dot, once. For "a.corp.b" the list gains
                // "a.corp.b" and "corp.b"; "b" has no dot and ends the loop, and a single-label
                // name adds nothing.
                string dmn = domain.Name.ToLower();
                while (dmn.Contains("."))
                {
                    if (!domainsToCheckList.Contains(dmn))
                    {
                        domainsToCheckList.Add(dmn);
                    }

                    dmn = dmn.Substring(dmn.IndexOf('.') + 1);
                }

            }
            catch (Exception) { }
        }

        // Returns the same list object it was given, after adding to it.
        return domainsToCheckList;

    }

    /// <summary>
    /// Adds each distinct externalDomains value as stored, without lowercasing. DISTINCT and the
    /// Contains check are both case-sensitive, so values differing only in case, among themselves
    /// or against the lowercased internal names, are all kept; the NOCASE ordering has no effect
    /// once callers sort the list.
    /// </summary>
    public List<string> AddExternalDomainsToCheckDwidList(ref List<string> domainsToCheckList)
    {
        DataTable dt = new DataTable();

        db.GetDataTable($"select distinct domain from externalDomains order by domain COLLATE NOCASE", ref dt);

        foreach (DataRow row in dt.Rows)
        {
            var domain = SQLiteDatabase.GetStringFromDataRow(row, "domain");
            if (!domainsToCheckList.Contains(domain))
            {
                domainsToCheckList.Add(domain);
            }
        }

        return domainsToCheckList;
    }

    /// <summary>
    /// <para>Mutates the list provided to have an
    /// @ as the first character of the string if it does not exist.</para>
    /// </summary>
    public static void DomainsToCheckDwidListAppendStartingAtSymbol(ref List<string> domainsToCheckList)
        {
        for (var i = 0; i < domainsToCheckList.Count; i++)
            {
            // Entries already starting with "@" are left alone, so running this twice does not
            // double the prefix; an empty list stays empty.
            if (!domainsToCheckList[i].StartsWith("@"))
                {
                domainsToCheckList[i] = "@" + domainsToCheckList[i];
                }
            }
        }
/// <summary>
/// Probes the computers table by selecting at most one id and remembers the answer in
/// cacheHasComputersTable as "y" or "n". Only an empty error string counts as success, so an
/// existing but empty table still gives true, while any other error string or an exception caches
/// "n". Nothing here clears the cache, so later changes to the table are not seen by this method.
/// </summary>
public bool HasComputersTable()
        {
        if (string.IsNullOrEmpty(cacheHasComputersTable))
            {
            DataTable dt = new DataTable();
            try
                {
                string err = db.GetDataTable("select id from computers limit 1", ref dt);
                if (err == "")
                {
                    cacheHasComputersTable = "y";
                    return true;
                }
                }
            catch (Exception) { }

            cacheHasComputersTable = "n";
            return false;
        }
        else
            {
            // Any cached value other than "y" reads as false.
            if (cacheHasComputersTable.Equals("y"))
                {
                return true;
            }
            return false;
            }
    }

    /// <summary>
    /// Same probe-and-cache pattern as HasComputersTable, applied to the darkwebid table with its
    /// own cacheHasDwidTable field.
    /// </summary>
    public bool HasDwidTable()
        {
        if (string.IsNullOrEmpty(cacheHasDwidTable))
            {
            DataTable dt = new DataTable();
            try
                {
                string err = db.GetDataTable("select id from darkwebid limit 1", ref dt);
                if (err == "")
                {
                    cacheHasDwidTable = "y";
                    return true;
                }
                }
            catch (Exception) { }

            cacheHasDwidTable = "n";
            return false;
        }
        else
            {
            if (cacheHasDwidTable.Equals("y"))
                {
                return true;
            }
            return false;
            }
    }

    public bool HasDwidOrIdAgentTable()
        {

        // Both checks are evaluated into locals before being combined, so each call runs both,
        // filling every cache they use, even when the first is already true.
        bool cacheHasDwidTableLocal = HasDwidTable();

        bool cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTableLocal = HasDarkWebForTelbevanNoSubscriptionCollectionDetailsTableOrHasDarkWebForTelbevanTableNonErrorValues();

        bool result = cacheHasDwidTableLocal || cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTableLocal;

        return result;
    }

    /// <summary>
    /// Same probe-and-cache pattern against the no-subscription collection details table, whose
    /// name is a fixed string interpolated into the SQL.
    /// </summary>
    public bool HasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable()
        {
        if (string.IsNullOrEmpty(cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable))
            {
            DataTable dt = new DataTable();
            try
                {
                string tn = "darkWebForTelbevanNoSubscriptionCollectionDetails";
                string err = db.GetDataTable($"select id from {tn} limit 1", ref dt);
                if (err == "")
                {
                    cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable = "y";
                    return true;
                }
                }
            catch (Exception) { }

            cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable = "n";
            return false;
            }
        else
            {
            if (cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable.Equals("y"))
                {
                return true;
            }
            return false;
            }
    }

    /// <summary>
    /// Unlike the table probes, success needs an idAgent row whose results does not begin with
    /// "ERROR:", and the error string is ignored; the answer is cached in a nullable bool where
    /// null means not yet checked. NULL results fail the NOT LIKE test and SQLite's LIKE ignores
    /// ASCII case, so a table holding only NULL or error results, in any casing, caches false.
    /// </summary>
    public bool HasDarkWebForTelbevanTableNonErrorValues()
        {
        if (!cacheHasDarkWebForTelbevanTableNonErrorValues.HasValue)
            {
            DataTable dt = new DataTable();
            try
                {
                string tn = "idAgent";
                string err = db.GetDataTable($"select results from {tn} where results not like 'ERROR:%' limit 1", ref dt);
                if (dt.Rows.Count > 0)
                {
                    cacheHasDarkWebForTelbevanTableNonErrorValues = true;
                    return true;
                }
                }
            catch (Exception) { }

            cacheHasDarkWebForTelbevanTableNonErrorValues = false;
            return false;
            }
        else
            {
            return cacheHasDarkWebForTelbevanTableNonErrorValues.Value;
            }
    }

    /// <summary>
    /// True when the details table can be queried or idAgent holds a non-error result; both checks
    /// run on every call, so both caches are filled.
    /// </summary>
    public bool HasDarkWebForTelbevanNoSubscriptionCollectionDetailsTableOrHasDarkWebForTelbevanTableNonErrorValues()
        {
        bool result = false;

        bool tableExists = HasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable();
        bool rowsExist = HasDarkWebForTelbevanTableNonErrorValues();
        result = tableExists || rowsExist;

        return result;
    }

    /// <summary>
    /// Same probe-and-cache pattern again, for its own table and its own string cache field.
    /// </summary>
    public bool HasObveniaUnifiedContinuityTable()
        {
        if (string.IsNullOrEmpty(cacheHasObveniaUnifiedContinuityTable))
            {
            DataTable dt = new DataTable();
            try
                {
                string err = db.GetDataTable("select id from obveniaUnifiedContinuity limit 1", ref dt);
                if (err == "")
                {
                    cacheHasObveniaUnifiedContinuityTable = "y";
                    return true;
                }
                }
            catch (Exception) { }

            cacheHasObveniaUnifiedContinuityTable = "n";
            return false;
            }
        else
            {
            if (cacheHasObveniaUnifiedContinuityTable.Equals("y"))
                {
                return true;
            }
            return false;
            }
    }

    /// <summary>
    /// Not cached: each call queries idAgent and returns true if any results value begins with
    /// "ERROR:". A thrown exception is swallowed and gives false, so false alone does not show that
    /// a scan ran without errors.
    /// </summary>
    public bool DwidScanErrored()
        {
        DataTable dt = new DataTable();
        try
            {
            string err = db.GetDataTable("select results from idAgent where results like 'ERROR:%'", ref dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            }
        catch (Exception) { }
        return false;
    }

    /// <summary>
    /// Loads every darkwebid row into DarkWebOutput objects on the first call and stores the list
    /// in DarkWebOutputs; later calls return that stored list. The fourth constructor argument is
    /// always the literal "N/A". A row that cannot be read is skipped, and if the whole query
    /// throws, the empty list is still stored, so later calls keep returning it without querying
    /// again.
    /// </summary>
    public List<DarkWebOutput> GetDarkWebOutputs()
        {
        List<DarkWebOutput> darkWebOutputs = new List<DarkWebOutput>();
        if (DarkWebOutputs == null)
            {
            DataTable dt = new DataTable();
            try
                {
                string err = db.GetDataTable("select * from darkwebid", ref dt);
                foreach (DataRow row in dt.Rows)
                    {
                    try
                        {
                        string email = SQLiteDatabase.GetStringFromDataRow(row, "Email");
                        string emailDomain = SQLiteDatabase.GetStringFromDataRow(row, "EmailDomain");
                        string password = SQLiteDatabase.GetStringFromDataRow(row, "Password");
                        string compromiseDate = SQLiteDatabase.GetStringFromDataRow(row, "CompromiseDate");
                        string source = SQLiteDatabase.GetStringFromDataRow(row, "Source");
                        string fromObject = SQLiteDatabase.GetStringFromDataRow(row, "FromObject");

                        DarkWebOutput dwo = new DarkWebOutput(email, emailDomain, password, "N/A", compromiseDate, source, fromObject);

                        darkWebOutputs.Add(dwo);
                        }
                    catch (Exception) { }
                    }
                }
            catch (Exception) { }

            DarkWebOutputs = darkWebOutputs;
            }
        else
            {
            return DarkWebOutputs;
            }

        return darkWebOutputs;
    }

    /// <summary>
    /// Builds sorted, de-duplicated lines "name / MMM-dd-yyyy / MMM-dd-yyyy" for users whose
    /// password was last set before the newest dark-web compromise matched to them. Nothing is read
    /// unless HasDwidOrIdAgentTable is true; otherwise an empty list comes back.
    /// </summary>
    public List<string> GetDarkWebCompromisedUserLines()
        {
        List<string> results = new List<string>();

        bool hasDWID = HasDwidOrIdAgentTable();
        if (hasDWID)
            {
            List<DarkWebOutput> allDarkWebOutputs = GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(this);

            // Users are gathered from every domain twice, first with the userType flag false and
            // then true, each pass filling two lists through GetSortedUsersForDomain and then
            // AddActiveInactiveServiceAccountUsers, so GetDomains queries the domains table twice.
            // If an account ends up listed more than once, the Contains check before adding a line
            // keeps only one line.
            List<User> users = new List<User>();
            foreach (SqlDomain domain in GetDomains())
                {
                bool userTypeTrue = false;
                List<User> users1 = new List<User>();
                List<User> users2 = new List<User>();

                GetSortedUsersForDomain(domain.id, ref users1, ref users2, runDate, userTypeTrue);

                global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(this, domain, ref users1, ref users2, userTypeTrue, false);

                users.AddRange(users1);
                users.AddRange(users2);
                }

            foreach (SqlDomain domain in GetDomains())
                {
                bool userTypeTrue = true;
                List<User> users1 = new List<User>();
                List<User> users2 = new List<User>();

                GetSortedUsersForDomain(domain.id, ref users1, ref users2, runDate, userTypeTrue);

                global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(this, domain, ref users1, ref users2, userTypeTrue, false);

                users.AddRange(users1);
                users.AddRange(users2);
                }


            // Both keyed by the full UserName: the first holds the report-formatted text of the
            // newest compromise date found, the second the parsed DateTime used for comparison and
            // for the output line.
            Dictionary<string, string> usernameFormatedDates = new Dictionary<string, string>();
            Dictionary<string, DateTime> usernameFormatedDatesDateTimes = new Dictionary<string, DateTime>();
            
            foreach (User user in users)
                {
                string domain = "";
                string name = "";
                // UserName is split on the backslash into a domain prefix and an account name.
                // With no backslash the domain stays empty, and a single-label prefix without a
                // dot also yields no candidate emails, so such users never match any record.
                if (user.UserName.Contains("\\"))
                    {
                    string[] split = user.UserName.Split('\\');
                    if (split.Length > 0)
                        {domain = split[0];}
                    if (split.Length > 1)
                        {name = split[1];}
                    }
                else
                    {
                    name = user.UserName;
                    }

                
                foreach (DarkWebOutput writer in allDarkWebOutputs)
                    {
                    List<string> recombinedEmails = GetDarkWebRecombinedEmails(name, domain);
                    if (recombinedEmails.Contains(writer.Email.ToLower()))
                        {
                        // When the user already has a date, the record replaces it only if its
                        // parsed date is strictly later, so the newest compromise wins; a record
                        // whose date fails to parse is ignored.
                        if (usernameFormatedDatesDateTimes.ContainsKey(user.UserName))
                            {
                            try
                                {
                                DateTime writerDT = DateTime.Parse(writer.CompromiseDate);

                                if (writerDT > usernameFormatedDatesDateTimes[user.UserName])
                                    {
                                    try
                                        {
                                        usernameFormatedDates[user.UserName] = reportStyle.GetDateFormattedWithTime(writer.CompromiseDate);
                                        usernameFormatedDatesDateTimes[user.UserName] = DateTime.Parse(writer.CompromiseDate);

                                        }
                                    catch (Exception) { }
                                    }
                                }
                            catch (Exception) { }
                            }
                        else
                            {
                            // First match for this user fills both dictionaries; if formatting or
                            // parsing throws, the remaining writes in this block are skipped.
                            try
                                {
                                usernameFormatedDates[user.UserName] = reportStyle.GetDateFormattedWithTime(writer.CompromiseDate);
                                usernameFormatedDatesDateTimes[user.UserName] = DateTime.Parse(writer.CompromiseDate);

                                }
                            catch (Exception) { }
                            }
                        }
                    }
                }

            foreach (User user in users)
                {
                if (hasDWID)
                    {
                    if (usernameFormatedDates.Count > 0)
                        {
                        if (usernameFormatedDates.ContainsKey(user.UserName))
                            {


                            // An unparseable PwdLastSet falls back to the current time, which is
                            // later than any past compromise date, so such a user produces no
                            // line.
                            DateTime pwdLastSet = DateTime.Now;
                            try
                                {
                                pwdLastSet = DateTime.Parse(user.PwdLastSet);
                                }
                            catch (System.Exception)
                                {
                                }

                            DateTime compromiseDate = usernameFormatedDatesDateTimes[user.UserName];
                            // Only a password set strictly before the newest compromise produces a
                            // line; one set at or after that moment does not.
                            if (pwdLastSet < compromiseDate)
                                {
                                string name = user.UserName;
                                // The account part after the last backslash is used when it is
                                // non-empty; otherwise the full UserName is kept.
                                string nameToReturn = name;

                                if (name.Contains("\\"))
                                    {
                                    string[] names = name.Split('\\');

                                    if (names.Length > 1)
                                        {
                                        string last = names[names.Length - 1];
                                        if (!string.IsNullOrEmpty(last))
                                            {
                                            nameToReturn = last;
                                            }
                                        }

                                    }

                                // MMM gives the month abbreviation of the current culture, so the
                                // text depends on machine settings; the final Sort orders lines by
                                // this text, which puts the account name first.
                                string line = nameToReturn + " / " + pwdLastSet.ToString("MMM-dd-yyyy") + " / " + compromiseDate.ToString("MMM-dd-yyyy");

                                if (!results.Contains(line))
                                    {
                                    results.Add(line);
                                    }
                                }
                            }

                        }

                    }

                }

            }

        results.Sort();
        return results;
    }

    /// <summary>
    /// <para>Returns list of compromised users and list of addressed users.  Users in either list
    /// are identified by their compromised email address.</para>
    /// </summary>
    public void GetDarkWebCompromisedUsersAndAddressedUsers(ref List<string> compromisedUsers, ref List<string> addressedUsers)
        {
        // Shares the gathering and matching steps of GetDarkWebCompromisedUserLines but reports
        // each user by the matching record's email instead of a formatted line. Entries are
        // appended to the caller's lists: existing items stay, count as duplicates for the
        // Contains checks and take part in the final sort. Without the dark-web tables the lists
        // are only sorted.
        bool hasDWID = HasDwidOrIdAgentTable();
        if (hasDWID)
            {
            List<DarkWebOutput> allDarkWebOutputs = GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(this);

            List<User> users = new List<User>();
            foreach (SqlDomain domain in GetDomains())
                {
                bool userTypeTrue = false;
                List<User> users1 = new List<User>();
                List<User> users2 = new List<User>();

                GetSortedUsersForDomain(domain.id, ref users1, ref users2, runDate, userTypeTrue);

                global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(this, domain, ref users1, ref users2, userTypeTrue, false);

                users.AddRange(users1);
                users.AddRange(users2);
                }

            foreach (SqlDomain domain in GetDomains())
                {
                bool userTypeTrue = true;
                List<User> users1 = new List<User>();
                List<User> users2 = new List<User>();

                GetSortedUsersForDomain(domain.id, ref users1, ref users2, runDate, userTypeTrue);

                global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(this, domain, ref users1, ref users2, userTypeTrue, false);

                users.AddRange(users1);
                users.AddRange(users2);
                }

            Dictionary<string, string> usernameFormatedDates = new Dictionary<string, string>();
            Dictionary<string, DateTime> usernameFormatedDatesDateTimes = new Dictionary<string, DateTime>();
            // Maps UserName followed by the compromise date in "u" format (yyyy-MM-dd HH:mm:ssZ)
            // to the email of the record that gave that date, so the lookups below can recover the
            // email for the date held in usernameFormatedDatesDateTimes.
            Dictionary<string, string> usernameCompromisedEmails = new Dictionary<string, string>();


            foreach (User user in users)
                {
                string domain = "";
                string name = "";
                if (user.UserName.Contains("\\"))
                    {
                    string[] split = user.UserName.Split('\\');
                    if (split.Length > 0)
                        {
                        domain = split[0];
                        }
                    if (split.Length > 1)
                        {
                        name = split[1];
                        }
                    }
                else
                    {
                    name = user.UserName;
                    }


                foreach (DarkWebOutput writer in allDarkWebOutputs)
                    {
                    List<string> recombinedEmails = GetDarkWebRecombinedEmails(name, domain);
                    if (recombinedEmails.Contains(writer.Email.ToLower()))
                        {
                        if (usernameFormatedDatesDateTimes.ContainsKey(user.UserName))
                            {
                            try
                                {
                                DateTime writerDT = DateTime.Parse(writer.CompromiseDate);

                                if (writerDT > usernameFormatedDatesDateTimes[user.UserName])
                                    {
                                    try
                                        {
                                        usernameFormatedDates[user.UserName] = reportStyle.GetDateFormattedWithTime(writer.CompromiseDate);
                                        usernameFormatedDatesDateTimes[user.UserName] = DateTime.Parse(writer.CompromiseDate);
                                        DateTime compromiseDate = usernameFormatedDatesDateTimes[user.UserName];
                                        String compromiseDateStringPlusUserName = compromiseDate.ToString("u");
                                        // Keys built from earlier dates are not removed; only the
                                        // key built from the newest date is read later.
                                        usernameCompromisedEmails[user.UserName + compromiseDateStringPlusUserName] = writer.Email;

                                        }
                                    catch (Exception) { }
                                    }
                                }
                            catch (Exception) { }
                            }
                        else
                            {
                            try
                                {
                                usernameFormatedDates[user.UserName] = reportStyle.GetDateFormattedWithTime(writer.CompromiseDate);
                                usernameFormatedDatesDateTimes[user.UserName] = DateTime.Parse(writer.CompromiseDate);
                                DateTime compromiseDate = usernameFormatedDatesDateTimes[user.UserName];
                                String compromiseDateStringPlusUserName = compromiseDate.ToString("u");
                                usernameCompromisedEmails[user.UserName + compromiseDateStringPlusUserName] = writer.Email;

                                }
                            catch (Exception) { }
                            }
                        }
                    }
                }
            

            foreach (User user in users)
                {
                if (hasDWID)
                    {
                    if (usernameFormatedDates.Count > 0)
                        {
                        if (usernameFormatedDates.ContainsKey(user.UserName))
                            {
                            DateTime pwdLastSet = DateTime.Now;
                            try
                                {
                                pwdLastSet = DateTime.Parse(user.PwdLastSet);
                                }
                            catch (System.Exception)
                                {
                                }

                            DateTime compromiseDate = usernameFormatedDatesDateTimes[user.UserName];
                            // A password set before the newest compromise puts that record's email
                            // in compromisedUsers; otherwise it goes to addressedUsers. A user
                            // with records on two dates is judged only against the later one.
                            if (pwdLastSet < compromiseDate)
                                {
                                string name = user.UserName;
                                string nameToReturn = name;

                                if (name.Contains("\\"))
                                    {
                                    string[] names = name.Split('\\');

                                    if (names.Length > 1)
                                        {
                                        string last = names[names.Length - 1];
                                        if (!string.IsNullOrEmpty(last))
                                            {
                                            nameToReturn = last;
                                            }
                                        }

                                    }
                                String compromiseDateStringAndUserName = compromiseDate.ToString("u");
                                // The key is rebuilt from the same DateTime and format used when
                                // storing, so it finds the entry written for the newest date.
                                string identifier = usernameCompromisedEmails[user.UserName + compromiseDateStringAndUserName];

                                if (!compromisedUsers.Contains(identifier))
                                    {
                                    compromisedUsers.Add(identifier);
                                    }

                                }
                            else
                                {
                                string compromiseDateStringPlusUserName = compromiseDate.ToString("u");
                                string identifier = usernameCompromisedEmails[user.UserName + compromiseDateStringPlusUserName];
                                if (!addressedUsers.Contains(identifier))
                                    {
                                    addressedUsers.Add(identifier);
                                    }
                                }
                            }

                        }

                    }

                }

            }

        // Sorting covers whatever the caller had already put in the lists as well as the new
        // entries.
        compromisedUsers.Sort();
        addressedUsers.Sort();
    }

    public static List<string> GetDarkWebRecombinedEmails(string userName, string userDomain)
        {
        List<string> retVal = new List<string>();

        List<string> recombinations = new List<string>();
        try
            {
            string dmn = userDomain.ToLower();
            while (dmn.Contains("."))
                {
                if (!recombinations.Contains(dmn))
                    {
                    recombinations.Add(dmn);
                    }


                dmn = dmn.Substring(dmn.IndexOf('.') + 1);
                }
            }
        catch (Exception) { }

        for (var i = 0; i < recombinations.Count; i++)
            {
            // A suffix that already starts with "@" is left unchanged, so the joined address never
            // gets two.
            if (!recombinations[i].StartsWith("@"))
                {
                recombinations[i] = "@" + recombinations[i];
                }
            }

        foreach (string recombination in recombinations)
            {
                retVal.Add(userName.ToLower() + recombination);
            }
        return retVal;
    }

    /// <summary>
    /// count(*) returns one row, so the loop leaves rowCount at that count, and 0 stays if no row
    /// comes back. The filter counts rows whose FromObject contains the letter C; SQLite's LIKE
    /// ignores ASCII case, so a lowercase c counts too.
    /// </summary>
    public int GetDarkWebCompromiseRowCount()
        {
        int rowCount = 0;

        DataTable dt = new DataTable();
        db.GetDataTable($"select count (*) FROM darkwebid WHERE FromObject like '%C%'", ref dt);

        foreach (DataRow row in dt.Rows)
            {
            rowCount = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

        return rowCount;
    }

    /// <summary>
    /// Same as the count above for FromObject values containing L, in either case.
    /// </summary>
    public int GetDarkWebLivesearchRowCount()
        {
        int rowCount = 0;

        DataTable dt = new DataTable();
        db.GetDataTable($"select count (*) FROM darkwebid WHERE FromObject like '%L%'", ref dt);

        foreach (DataRow row in dt.Rows)
            {
            rowCount = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

        return rowCount;
    }

    /// <summary>
    /// Counts every darkwebid row, returning 0 when the query yields no row.
    /// </summary>
    public int GetDarkWebIdTableRowCount()
        {
        int rowCount = 0;

        DataTable dt = new DataTable();
        db.GetDataTable($"select count (*) FROM darkwebid", ref dt);

        foreach (DataRow row in dt.Rows)
            {
            rowCount = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

        return rowCount;
    }

    /// <summary>
    /// True only when no rows fall under the C filter and at least 100 fall under the L filter:
    /// counts 0 and 100 give true, 0 and 99 give false, 1 and 500 give false. Each call runs both
    /// count queries.
    /// </summary>
    public bool HasDarkWebZeroCompromiseObjectHasHundredLivesearchObjectRows()
        {
        int compromisedRowCount = GetDarkWebCompromiseRowCount();
        int livesearchRowCount = GetDarkWebLivesearchRowCount();

        if (compromisedRowCount == 0 && !(livesearchRowCount < 100))
            {
            return true;
            }

        return false;
    }


    /// <summary>
    /// Counts list entries for which domain.Equals returns true; this uses SqlDomain's own Equals
    /// rather than the field-by-field DomainEquals below, so the result depends on how SqlDomain
    /// defines equality.
    /// </summary>
    public int GetDomainMatches(List<SqlDomain> domains, SqlDomain domain)
        {
        int matches = 0;

        foreach (SqlDomain domain2 in domains)
            {
            if (domain.Equals(domain2))
                {
                matches++;
                }

            }

        return matches;
    }

    /// <summary>
    /// Compares name, maxPwdAge, ShortName and IsWorkgroup while ignoring id, so two rows with
    /// different ids but the same values count as equal. The string comparisons are ordinal and
    /// case-sensitive.
    /// </summary>
    public bool DomainEquals(SqlDomain a, SqlDomain b)
        {
        bool match = true;
        if (!a.name.Equals(b.name))
            {
            match = false;
            }
        if (!a.maxPwdAge.Equals(b.maxPwdAge))
            {
            match = false;
            }
        if (!a.ShortName.Equals(b.ShortName))
            {
            match = false;
            }
        if (!a.IsWorkgroup.Equals(b.IsWorkgroup))
            {
            match = false;
            }

        return match;
    }

    /// <summary>
    /// Changes the list in place and returns nothing. The first pass collects every entry equal
    /// under DomainEquals to more than one entry, itself included, meaning at least one other copy
    /// exists. The second pass removes such an entry while GetDomainMatches still counts more than
    /// one; that count and List.Remove both use SqlDomain.Equals, so how many copies go depends on
    /// that definition.
    /// </summary>
    public void DeDupeDomains(List<SqlDomain> domains)
        {
        List<SqlDomain> notToRemoves = new List<SqlDomain>();

        foreach (SqlDomain domain in domains)
            {
            int charNum = 0;

            foreach (SqlDomain domain2 in domains)
                {
                if (DomainEquals(domain, domain2))
                    {
                    charNum++;
                    }

                }

            if (charNum > 1)
                {
                // Contains also relies on SqlDomain.Equals.
                if (!notToRemoves.Contains(domain))
                    {
                    notToRemoves.Add(domain);
                    }
                }
            }

        foreach (SqlDomain notToRemove in notToRemoves)
            {
            while (GetDomainMatches(domains, notToRemove) > 1)
                {
                domains.Remove(notToRemove);
                }
            }
    }

    /// <summary>
    /// Returns a fragment that begins with " AND ", for appending after an existing WHERE condition
    /// on rows with name and domainId columns; with no prefixes and no matching domains it is
    /// empty. For each system-user prefix P it excludes names starting with P and names containing
    /// a backslash followed by P, comparing against UPPER(name), with the LIKE text built by
    /// GetLikeStatementEscapeUnderscores.
    /// </summary>
    public string GetUsersFilteredWhereClause()
        {
        List<SqlDomain> domains = GetDomains();
        List<int> domainsToFilter = new List<int>();

        foreach (SqlDomain domain in domains)
            {
            // Domains whose name NdHelper.IsSystemUser accepts with an empty user name get their
            // id excluded below, adding one "and domainId != id" term each.
            if (NdHelper.IsSystemUser("", domain.Name))
                {
                domainsToFilter.Add(domain.id);
                }
            }

        string filterClause = "";
        foreach (string systemUserPrefix in NdHelper.SYSTEM_USER_PREFIXES)
            {
            filterClause += " AND UPPER(name) NOT " + SQLiteDatabase.GetLikeStatementEscapeUnderscores(systemUserPrefix + "%");
            filterClause += " AND UPPER(name) NOT " + SQLiteDatabase.GetLikeStatementEscapeUnderscores(@"%\" + systemUserPrefix + "%");
            }


        if (domainsToFilter.Count > 0)
            {
            foreach (int i in domainsToFilter)
                {
                filterClause += " and domainId != " + i;
                }
            }

        return filterClause;
    }

    public static bool AtLeastOneAboveZero(List<int> ints)
        {
        foreach (int i in ints)
            {
            // Returns at the first positive value; an empty list, or one of only zeros and
            // negatives, gives false.
            if (i > 0)
                {
                return true;
                }
            }

        return false;
    }


    /// <summary>
    /// Counts computers rows that have a domain, meaning domainId is not -1, and turns any negative
    /// count into 0.
    /// </summary>
    public int GetDomainComputersTotal()
        {
        int total = 0;
        db.GetCountFromTable("computers", GetWhereClauseDomainIdNOTEQUALSNegativeOne(), ref total);
        total = total > 0 ? total : 0;
        return total;
    }

    public static string GetWhereClauseDomainIdNOTEQUALSNegativeOne()
        {
        // -1 is the domainId of computers with no domain, the same id given to the synthetic
        // domain entry above.
        return "domainId != -1";
        }

    public static string GetWhereClauseDomainIdEqualsNegativeOne()
        {
        // Counterpart that selects those computers, the same condition as the literal passed to
        // GetComputers above.
        return "domainId = -1";
        }

    /// <summary>
    /// Builds the summary object once from this instance and keeps it in CacheNewSummaryInfo; later
    /// calls return that same object without rebuilding it.
    /// </summary>
    public NewSummaryInformation GetNewSummaryInformation()
    {
        if (CacheNewSummaryInfo == null)
        {
            CacheNewSummaryInfo = new NewSummaryInformation(this);
        }
        return CacheNewSummaryInfo;
    }
}
}
