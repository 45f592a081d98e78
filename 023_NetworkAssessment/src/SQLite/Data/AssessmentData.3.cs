/*
 * Computes the headline counts for an assessment from the scan database reached through db, and
 * provides OS-name, date, port and domain-lookup helpers that the summary and reports share.
 * GetSummaryInformation runs most of the count queries and adds the per-platform totals, which
 * come from separate Windows, Mac and Linux methods summed by a combining method. It stores the
 * result in CacheSummaryInformation, which later calls return. OS names for a computer are
 * resolved by reading several computers columns and passing them to NdHelper.GetBestComputerOs.
 * Date helpers treat unparsable values or years before 2000 as "never". Many methods swallow
 * exceptions and return partial results or defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;
using Autofac;
using NetworkAssessment.SQLite.Data;
using Utility;
using System.Globalization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Net.Mail;
using MindFusion.Diagramming;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Builds the summary on the first call and returns the cached object after that. Each
        /// count goes into its own SummaryInformation field, mostly through db.GetCountFromTable
        /// with a ref target. "Older than 30 days" figures are derived by subtraction rather than
        /// queried.
        /// </summary>
        public SummaryInformation GetSummaryInformation()
        {
            // Once CacheSummaryInformation is set, nothing here rebuilds it, so later data changes
            // are not reflected in what this returns.
            if (CacheSummaryInformation != null)
            {
                return CacheSummaryInformation;
            } else
            {
                SummaryInformation info = new SummaryInformation();

                try
                {
                    // The cutoff is measured back from runDate rather than from the current clock,
                    // so the 30-day figures stay relative to when the assessment ran.
                    DateTime thirtyDaysAgo = runDate.Subtract(new TimeSpan(30, 0, 0, 0));

                    db.GetCountFromTable("domainControllers", "", ref info.domainControllers);
                    db.GetCountFromTable("ous", "isOU = 'True'", ref info.organizationalUnits);

                    // GetUsersFilteredWhereClause is appended with no separator, so its text has
                    // to carry its own leading connector for the SQL to stay valid.
                    db.GetCountFromTable("users", "access = 'enabled'" + GetUsersFilteredWhereClause(), ref info.usersEnabled);
                    db.GetCountFromTable("users", "access = 'disabled'" + GetUsersFilteredWhereClause(), ref info.usersDisabled);

                    // A user counts as recent if either lastLogon or lastLogonTimestamp is on or
                    // after the cutoff. Both are compared with the SQLiteDateTime text of the
                    // cutoff, so the comparison works on the stored text format.
                    db.GetCountFromTable("users", "access = 'enabled' AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "')" + GetUsersFilteredWhereClause(), ref info.usersEnabledLoginWithinLast30Days);
                    db.GetCountFromTable("users", "access = 'disabled' AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "')" + GetUsersFilteredWhereClause(), ref info.usersDisabledLoginWithinLast30Days);
                    // Older is total minus recent, so it includes accounts that never logged on.
                    // For example, 120 enabled users with 90 recent gives 30 older.
                    info.usersEnabledLoginOlderThanLast30Days = info.usersEnabled - info.usersEnabledLoginWithinLast30Days;
                    info.usersDisabledLoginOlderThanLast30Days = info.usersDisabled - info.usersDisabledLoginWithinLast30Days;

                    db.GetCountFromTable("localaccounts", "Disabled = 'False'" + GetUsersFilteredWhereClause(), ref info.localAccountsEnabled);
                    db.GetCountFromTable("localaccounts", "Disabled = 'True'" + GetUsersFilteredWhereClause(), ref info.localAccountsDisabled);
                    // The recent counts for local accounts come from dedicated methods rather than
                    // a date filter here. The older figures are again derived by subtraction.
                    info.localAccountsEnabledLoginWithinLast30Days = GetEnabledLocalAccountsWithinThirtyDaysCount();
                    info.localAccountsDisabledLoginWithinLast30Days = GetDisabledLocalAccountsWithinThirtyDaysCount();
                    info.localAccountsEnabledLoginOlderThanLast30Days = info.localAccountsEnabled - info.localAccountsEnabledLoginWithinLast30Days;
                    info.localAccountsDisabledLoginOlderThanLast30Days = info.localAccountsDisabled - info.localAccountsDisabledLoginWithinLast30Days;

                    db.GetCountFromTable("groups", "", ref info.groupsTotal);
                    // In SQL, a NULL members value makes members != '' evaluate to NULL, so such
                    // groups are left out along with groups whose members text is empty.
                    db.GetCountFromTable("groups", "members != ''", ref info.groupsWithUsers);

                    // The total comes from GetDomainComputersTotal, while the recent count uses
                    // the domainId-not-minus-one clause, and older is their difference.
                    info.computersTotal = GetDomainComputersTotal();
                    db.GetCountFromTable("computers", GetWhereClauseDomainIdNOTEQUALSNegativeOne() + " AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "')", ref info.computersLoginWithinLast30Days);
                    info.computersLoginOlderThanLast30Days = info.computersTotal - info.computersLoginWithinLast30Days;
                    // The per-OS breakdown applies the same Include(runDate) filter per computer
                    // inside GetOsAndCountFromAllDomains. The non-AD breakdown below passes true
                    // to select the other set of computers.
                    info.osCounts = GetOsAndCountFromAllDomains();

                    // Non-AD computers are those matched by the domainId-equals-minus-one clause.
                    // Elsewhere in this class, -1 is the domain id used for computers outside any
                    // domain.
                    db.GetCountFromTable("computers", GetWhereClauseDomainIdEqualsNegativeOne(), ref info.nonAdComputersTotal);
                    db.GetCountFromTable("computers", GetWhereClauseDomainIdEqualsNegativeOne() + " AND (lastLogon >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "' OR lastLogonTimestamp >= '" + SQLiteDatabase.SQLiteDateTime(thirtyDaysAgo) + "')", ref info.nonAdComputersLoginWithinLast30Days);
                    info.nonAdComputersLoginOlderThanLast30Days = info.nonAdComputersTotal - info.nonAdComputersLoginWithinLast30Days;
                    info.nonAdOsCounts = GetOsAndCountFromAllDomains(true);

                    db.GetCountFromTable("mxRecords", "", ref info.mxRecords);
                    // GetSqlServers groups instances by domain and merges two source tables, so
                    // the total is the sum of every domain list's size.
                    SortedDictionary<string, List<SqlServer>> sqlServers = GetSqlServers();
                    foreach (KeyValuePair<string, List<SqlServer>> kvp in sqlServers)
                    {
                        info.msSqlServers += kvp.Value.Count;
                    }
                    db.GetCountFromTable("exchangeServers", "", ref info.exchangeServers);
                    // This counts scanRecords flagged nonAd, which is a different table and figure
                    // from nonAdComputersTotal above.
                    db.GetCountFromTable("scanRecords", "nonAd = 'True'", ref info.nonAdSystems);
                    info.printers = GetPrinterCount();
                    info.networkShares = GetWinMacLinuxSharesCount();
                    info.installedApps = GetWinMacLinuxInstalledAppsCount();
                    info.webServers = GetCountWinMacLinuxWebServers();

                    // A row counts once if its passwordOutput contains either marker. SQLite's
                    // LIKE ignores ASCII case by default.
                    db.GetCountFromTable("mbsas", "passwordOutput like '%SEVERE%' OR passwordOutput like '%POTENTIAL%'", ref info.securityRisks);
                    // This total combines the listeningPorts and listeningPortsLocal tables only.
                    info.listeningPortRisks = GetCountRisksFromListeningPortsMacServersListeningPortsLocal();

                } catch {
                }
                // This line is reached even when the try block threw part-way, so a partly filled
                // object is cached and returned from then on.
                CacheSummaryInformation = info;
                return info;
            }
        }
        
        /// <summary>
        /// Counts rows, not computers, so a host listening on two of these ports adds two. Ports
        /// are compared as text.
        /// </summary>
        public int GetCountRisksFromListeningPorts()
        {
            int count = 0;
            db.GetCountFromTable("listeningPorts", "port = '21' OR port = '23' OR port = '5900' OR port ='39720'", ref count);
            return count;
        }

        /// <summary>
        /// In macServers, the ports column holds a comma-separated list. For each port, four
        /// patterns match it as the whole value, the first entry, a middle entry or the last entry,
        /// so 21 matches "22,21,80" but not "210". SQLite's || operator joins the pattern pieces
        /// before LIKE runs.
        /// </summary>
        public int GetCountRisksFromMacServers()
        {
            int count = 0;

            string ports21 = "ports = '21' OR ports LIKE '21' || ',%' OR ports LIKE '%,' || '21' || ',%' OR ports LIKE '%,' || '21'";
            string ports23 = " OR ports = '23' OR ports LIKE '23' || ',%' OR ports LIKE '%,' || '23' || ',%' OR ports LIKE '%,' || '23'";
            string ports5900 = " OR ports = '5900' OR ports LIKE '5900' || ',%' OR ports LIKE '%,' || '5900' || ',%' OR ports LIKE '%,' || '5900'";
            string ports39720 = " OR ports = '39720' OR ports LIKE '39720' || ',%' OR ports LIKE '%,' || '39720' || ',%' OR ports LIKE '%,' || '39720'";

            // Only the first fragment lacks a leading " OR ", so the fragments must stay in this
            // order for the clause to be valid.
            String searchText = ports21 + ports23 + ports5900 + ports39720;

            db.GetCountFromTable("macServers", searchText, ref count);
            return count;
        }

        /// <summary>
        /// Same four risky ports as GetCountRisksFromListeningPorts, counted per row in the local
        /// listening-port table.
        /// </summary>
        public int GetCountRisksFromListeningPortsLocal()
        {
            int count = 0;
            db.GetCountFromTable("listeningPortsLocal", "port = '21' OR port = '23' OR port = '5900' OR port ='39720'", ref count);
            return count;
        }

        /// <summary>
        /// The sum counts the same host once in each table it appears in.
        /// </summary>
        public int GetCountRisksFromListeningPortsMacServersListeningPortsLocal()
        {
            int listeningPortsRisks = GetCountRisksFromListeningPorts();
            int listeningPortsLocalRisks = GetCountRisksFromListeningPortsLocal();

            return listeningPortsRisks + listeningPortsLocalRisks;
        }

        /// <summary>
        /// A distinct count of scanRecordId means a host listening on both 80 and 443 adds one, not
        /// two.
        /// </summary>
        public int GetCountWebServersFromListeningPorts()
        {
            int count = 0;
            db.GetDistinctCountFromTable("listeningPorts", "scanRecordId", "port = '80' OR port = '443' OR port = '8080'", ref count);
            return count;
        }

        /// <summary>
        /// count(*) yields a single row, and the loop reads its first column. If no row comes back,
        /// count stays 0.
        /// </summary>
        public int GetCountMacWebServers()
        {
            int count = 0;
            DataTable resultTable = new DataTable();
            db.GetDataTable("select count(*) from macWebServers", ref resultTable);
            foreach (DataRow row in resultTable.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }
            return count;
        }

        public int GetCountLinuxWebServersFromListeningPortsLocal()
        {
            int count = 0;
            DataTable resultTable = new DataTable();
            // Joins local listening ports to computers, restricts to the Linux computer filter
            // built by NetworkLargeFullDetail2, and counts distinct computerId values with port
            // 80, 443 or 8080. The port test is parenthesised so its ORs stay inside the AND.
            db.GetDataTable("select count(*) from (select distinct computerId from listeningportslocal as l join computers as c on (l.computerId = c.id) where " + global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList() + " and (port = '80' OR port = '443' OR port = '8080'))", ref resultTable);
            foreach (DataRow row in resultTable.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }
            return count;
        }

        /// <summary>
        /// The three sources are added without de-duplication, so a host present in more than one
        /// source is counted in each.
        /// </summary>
        public int GetCountWinMacLinuxWebServers()
        {
            int webServersWindows = GetCountWebServersFromListeningPorts();
            int webServersMac = GetCountMacWebServers();
            int webServersLinux = GetCountLinuxWebServersFromListeningPortsLocal();
            return webServersWindows + webServersMac + webServersLinux;
        }

        /// <summary>
        /// Applies the culture field to the calling thread only. The ParseExact calls below use
        /// Thread.CurrentThread.CurrentCulture, so they depend on this having run on the same
        /// thread.
        /// </summary>
        public void SetCulture()
        {
            if (!string.IsNullOrEmpty(culture))
            {
                try
                {
                    // An unknown culture name makes the CultureInfo constructor throw. The catch
                    // leaves the thread's existing culture in place.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                } catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only shares whose computerId still exists in computers are loaded, and shares for which
        /// Share.IsHiddenAdminShare returns true are excluded from the count.
        /// </summary>
        public int GetSharesCount()
        {
            DataTable resultTable = new DataTable();
            db.GetDataTable("select id, name, type, path from shares where computerId in (select id from computers)", ref resultTable);

            List<Share> ownersShares = new List<Share>();
            foreach (DataRow row in resultTable.Rows)
            {
                Share share = new Share(row);
                ownersShares.Add(share);
            }

            int visibleShares = ownersShares.Where((share) => !share.IsHiddenAdminShare()).Count();

            return visibleShares;
        }

        /// <summary>
        /// Counts every row in macSharePoints, returning 0 when no row comes back.
        /// </summary>
        public int GetMacSharesCount()
        {
            int count = 0;
            DataTable resultTable = new DataTable();
            db.GetDataTable("select count(*) from macSharePoints", ref resultTable);
            foreach (DataRow row in resultTable.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }
            return count;
        }

        public int GetLinuxSharesCount()
        {
            int count = 0;
            DataTable resultTable = new DataTable();
            // Counting distinct (computerId, directory) pairs makes repeated rows for the same
            // directory on the same computer count once.
            db.GetDataTable("select count(*) from (select distinct computerId, directory from linuxNetworkShares)", ref resultTable);
            foreach (DataRow row in resultTable.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

            return count;
        }

        /// <summary>
        /// The Windows, Mac and Linux share counts are added as they are, so GetSummaryInformation
        /// gets one combined figure.
        /// </summary>
        public int GetWinMacLinuxSharesCount()
        {
            int windows = GetSharesCount();
            int mac = GetMacSharesCount();
            int linux = GetLinuxSharesCount();

            return windows + mac + linux;
        }

        /// <summary>
        /// Counts active computers per osBestValue after dropping those that fail Include(runDate).
        /// The argument is passed straight through to GetActiveComputers. For example, two active
        /// "Windows 10" machines and one "Windows 11" give {"Windows 10": 2, "Windows 11": 1},
        /// ordered by key.
        /// </summary>
        public SortedDictionary<string, int> GetOsAndCountFromActiveComputers(int all0NonAdOnly1DomainOnly2 = 0)
        {
            SortedDictionary<string, int> osNamesAndCounter = new SortedDictionary<string, int>();
            List<Computer> activeComputers = GetActiveComputers(all0NonAdOnly1DomainOnly2);
            foreach (Computer computer in activeComputers)
            {
                if (!computer.Include(runDate)) continue;
                string os = computer.osBestValue;
                if (!osNamesAndCounter.ContainsKey(os)) osNamesAndCounter.Add(os, 0);
                osNamesAndCounter[os]++;
            }
            return osNamesAndCounter;
        }

        /// <summary>
        /// Reads raw computers rows and resolves each OS name through GetBestComputerOs, instead of
        /// using a stored best value. Any exception ends the loop, and the counts gathered so far
        /// are returned.
        /// </summary>
        public SortedDictionary<string, int> GetOsAndCountFromAllDomains(bool forNonAd = false)
        {
            SortedDictionary<string, int> osNamesAndCounter = new SortedDictionary<string, int>();
            try
            {
                DataTable results = new DataTable();
                string sql = db.GetDataTable("SELECT * from computers where " + GetWhereClauseDomainIdNOTEQUALSNegativeOne(), ref results);
                // For the non-AD breakdown, the query is issued again with the
                // domainId-equals-minus-one clause into the same results table.
                if (forNonAd)
                {
                    sql = db.GetDataTable("SELECT * from computers where " + GetWhereClauseDomainIdEqualsNegativeOne(), ref results);
                }

                foreach (DataRow row in results.Rows)
                {
                    int computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                    string operatingSystems = SQLiteDatabase.GetStringFromDataRow(row, "os");
                    string osFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
                    string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                    string osReleaseId = "";
                    // Each optional column is read in its own try block. If reading it throws, the
                    // value stays empty and the row is still counted.
                    try
                    {
                        osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                    }
                    catch (Exception) { }
                    var displayVersion = "";
                    try
                    {
                        displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                    }
                    catch (Exception) { }

                    // A details lookup per row is needed so Include(runDate) can decide whether
                    // this computer belongs in the counts.
                    Computer computer = GetComputerDetails(computerId, ComputerParts.Base);
                    if (!computer.Include(runDate)) continue;
                    string os = GetBestComputerOs(operatingSystems, osFromRegistry, caption, osReleaseId, displayVersion);
                    if (!osNamesAndCounter.ContainsKey(os)) osNamesAndCounter.Add(os, 0);
                    osNamesAndCounter[os]++;
                }
            }
            catch
            {
            }
            return osNamesAndCounter;
        }

        /// <summary>
        /// Loads the computers row with the given id and resolves its OS name. With no matching
        /// row, all five inputs stay empty. With several rows, the last one read wins.
        /// </summary>
        public static string GetBestComputerOs(AssessmentData data, int computerId)
        {
            DataTable results = new DataTable();
            string sql = "select * from computers where id = '" + computerId.ToString() + "'";
            data.db.GetDataTable(sql, ref results);

            string operatingSystems = "";
            string osFromRegistry = "";
            string caption = "";
            string osReleaseId = "";
            string displayVersion = "";

            foreach (DataRow row in results.Rows)
            {
                operatingSystems = SQLiteDatabase.GetStringFromDataRow(row, "os");
                osFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
                caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                try
                {
                    osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                }
                catch (Exception) { }

                try
                {
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                }
                catch (Exception) { }
            }

            return GetBestComputerOs(operatingSystems, osFromRegistry, caption, osReleaseId, displayVersion);
        }

        /// <summary>
        /// Thin pass-through so callers in this class resolve OS names through NdHelper in one
        /// place.
        /// </summary>
        public static string GetBestComputerOs(string operatingSystems, string osFromRegistry, string osCaption, string osReleaseId, string displayVersion)
        {
            string bestOs = "";
            bestOs = NdHelper.GetBestComputerOs(operatingSystems, osFromRegistry, osCaption, osReleaseId, displayVersion);

            return bestOs;
        }


        /// <summary>
        /// Three-input variant that leaves out the release id and display version, also delegating
        /// to NdHelper.
        /// </summary>
        public static string GetBestComputerOsOldFormat(string operatingSystems, string osFromRegistry, string osCaption)
        {
            string bestOs = "";
            bestOs = NdHelper.GetBestComputerOsOldFormat(operatingSystems, osFromRegistry, osCaption);
            return bestOs;
        }

        

        /// <summary>
        /// Sums the size of each domain's Windows app dictionary, then adds the dictionary for
        /// domain -1, which holds the non-domain computers. An app found in two domains counts once
        /// per domain. An exception stops the loop and returns the partial sum.
        /// </summary>
        public int GetInstalledAppsCount()
        {
            int count = 0;
            try
            {
                foreach (SqlDomain domain in domains)
                {
                    Dictionary<string, Application> apps = GetWindowsMajorAppsForDomain(domain.id);
                    count += apps.Count;
                }

                Dictionary<string, Application> appsForNonDomainComputers = GetWindowsMajorAppsForDomain(-1);
                count += appsForNonDomainComputers.Count;
            }
            catch { }
            return count;
        }

        /// <summary>
        /// Same per-domain-plus-minus-one summation as GetInstalledAppsCount, using the macOS app
        /// lists.
        /// </summary>
        public int GetMacInstalledAppsCount()
        {
            int count = 0;
            try
            {
                foreach (SqlDomain domain in domains)
                {
                    Dictionary<string, Application> apps = GetMacOsMajorAppsForDomain(domain.id);
                    count += apps.Count;
                }

                Dictionary<string, Application> appsForNonDomainComputers = GetMacOsMajorAppsForDomain(-1);
                count += appsForNonDomainComputers.Count;
            } catch {
            }
            return count;
        }

        /// <summary>
        /// Same per-domain-plus-minus-one summation, using the Linux app lists.
        /// </summary>
        public int GetLinuxInstalledAppsCount()
        {
            int count = 0;
            try
            {
                foreach (SqlDomain domain in domains)
                {
                    Dictionary<string, Application> apps = GetLinuxOsMajorAppsForDomain(domain.id);
                    count += apps.Count;
                }

                Dictionary<string, Application> appsForNonDomainComputers = GetLinuxOsMajorAppsForDomain(-1);
                count += appsForNonDomainComputers.Count;
            } catch
            {
            }
            return count;
        }

        public int GetWinMacLinuxInstalledAppsCount()
        {
            return GetInstalledAppsCount() + GetMacInstalledAppsCount() + GetLinuxInstalledAppsCount();
        }
        
        /// <summary>
        /// Maps domain controller name to status, ordered by name. A repeated name makes
        /// Dictionary.Add throw. The catch then returns only the entries added before it.
        /// </summary>
        public Dictionary<string, string> GetDomainControllers(int domainId)
        {
            Dictionary<string, string> dcAndStatus = new Dictionary<string, string>();
            try
            {
                DataTable results = new DataTable();
                db.GetDataTable("select name, status from domainControllers where domainId = " + domainId.ToString() + " order by name", ref results);
                foreach (DataRow row in results.Rows)
                {
                    string name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string status = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    dcAndStatus.Add(name, status);
                }
            }
            catch
            {
            }
            return dcAndStatus;
        }

        /// <summary>
        /// Rows come back ordered by role. A failure while reading returns the roles built so far.
        /// </summary>
        public List<FsmoRole> GetFsmoRolesForDomain(int domainId)
        {
            List<FsmoRole> roles = new List<FsmoRole>();
            try
            {
                DataTable results = new DataTable();
                db.GetDataTable("select role, server from fsmoRoles where domainId = " + domainId.ToString() + " order by role", ref results);
                foreach (DataRow row in results.Rows)
                {
                    FsmoRole role = new FsmoRole(row);
                    roles.Add(role);
                }
            }
            catch
            {
            }
            return roles;
        }

        /// <summary>
        /// A failed TryParse leaves parsedDate at year 1, so null or unparsable input returns
        /// "&lt;never&gt;". A null input never reaches Contains because the year test
        /// short-circuits first. A parsable date from 2000 on is returned as the original text,
        /// unformatted.
        /// </summary>
        public static string GetDateStringWithFixes(string dateStr)
        {
            try
            {
                DateTime parsedDate = new DateTime();
                DateTime.TryParse(dateStr, out parsedDate);
                if (parsedDate.Year < 2000 || dateStr.Contains("0001")) return "<never>";
            }
            catch
            {
                return "";
            }
            return dateStr;
        }

        /// <summary>
        /// All four conditions must hold. LastLogin is compared with the localized "never" text
        /// from IL8NHelper, so the comparison follows the current translation of that string.
        /// </summary>
        public static bool UserHasLastLoginOtherThanNever(User user)
        {
            return user != null && !string.IsNullOrWhiteSpace(user.LastLogin) && !user.LastLogin.Equals(global::NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S178", "<never>")) && !string.IsNullOrWhiteSpace(user.LastLoginTimestamp);
        }

        /// <summary>
        /// Unparsable text or a year before 2000 becomes Utility.GetNeverDateString(). Any other
        /// value is returned exactly as given, not reformatted.
        /// </summary>
        public static string GetDateStringOrNever(string dateStr)
        {
            // SQLite stores the dates as yyyy-MM-dd HH:mm:ss, and DateTime.TryParse will parse that fine in any culture
            DateTime parsedDate;
            if (!DateTime.TryParse(dateStr, out parsedDate) || parsedDate.Year < 2000)
            {
                return Utility.GetNeverDateString();
            }
            else return dateStr;
        }

        //determines which date is more recent (usually for which logon attempt was more recent)
        public static DateTime GetBestDateTime(string str1, string str2, ref string bestString)
        {
            // With both inputs empty, bestString is cleared and the default DateTime, year 1, is
            // returned.
            if(String.IsNullOrEmpty(str1) && String.IsNullOrEmpty(str2))
            {
                bestString = "";
                return new DateTime();
            }

            DateTime date1 = new DateTime();
            DateTime date2 = new DateTime();
            DateTime.TryParse(str1, out date1);
            DateTime.TryParse(str2, out date2);

            // Pre-2000 or unparsable values are normalised to the default DateTime, so they lose
            // to any real date.
            if (date1.Year < 2000) date1 = new DateTime();
            if (date2.Year < 2000) date2 = new DateTime();

            // The comparison is strict, so ties go to str2. When both values are unusable, str2 is
            // returned as bestString even if it is not a date. For example, a 2012 timestamp
            // against an empty str2 returns str1.
            if (date1 > date2)
            {
                bestString = str1;
                return date1;
            }
            else
            {
                bestString = str2;
                return date2;
            }
        }

        /// <summary>
        /// Columns are read by position 0, 1 and 2 from SELECT *, so the result depends on the
        /// table's column order. Any failure returns the settings built so far.
        /// </summary>
        public List<SqlPasswordSetting> GetPasswordSettings(int domainId)
        {
            List<SqlPasswordSetting> results = new List<SqlPasswordSetting>();
            try
            {
                DataTable dataTable = new DataTable();
                string query = this.db.GetDataTable("SELECT * from passwordSettings where domainId = " + domainId.ToString(), ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    SqlPasswordSetting setting = new SqlPasswordSetting();
                    setting.distinguishedname = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    setting.maximumpasswordage = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string flattenedAppliesTo = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    // appliesTo is stored as a ';'-joined string. Splitting an empty value yields
                    // one empty entry, which is added. Repeated names are added once.
                    foreach (string toRecord in flattenedAppliesTo.Split(';'))
                    {
                        if (!setting.appliesTo.Contains(toRecord)) setting.appliesTo.Add(toRecord);
                    }
                    results.Add(setting);
                }
            }
            catch
            {
            }
            return results;
        }

        /// <summary>
        /// Gets the months since last OS reinstall
        /// </summary>
        /// <param name="installDateStr">OS install date represented as a string</param>
        /// <param name="runDate">scan date*</param>
        /// <returns></returns>
        public static int GetOsInstallAgeInMonths(string installDateStr, DateTime runDate)
        {
            // -1 signals that the text could not be parsed. Null input throws on Split and lands
            // in the catch.
            int ageInMonths = -1;
            // If the part before the first '.' is empty, no parse happens, and the age is measured
            // from the current time instead of returning -1.
            DateTime installDate = DateTime.Now;
            try
            {
                // Text after the first '.', such as fractional seconds and an offset, is dropped
                // before parsing with either exact format.
                string[] splits = installDateStr.Split('.');
                IFormatProvider culture = CultureInfo.CurrentCulture;
                var formats = new[] { "yyyyMMddHHmmss", "yyyy-MM-ddTHH:mm:ss" }; // 2016-08-10T14:38:26-04:00
                if (splits.Length != 0 && !string.IsNullOrEmpty(splits[0]))
                {
                    installDate = DateTime.ParseExact(splits[0], formats, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                }
            }
            catch (Exception)
            {
                return ageInMonths;
            }
            // The difference is in calendar months and ignores the day. For example, an install in
            // month 11 of 2019 with a run in month 2 of 2020 gives (2020*12+2) - (2019*12+11) =
            // 24242 - 24239 = 3.
            ageInMonths = ((runDate.Year * 12) + runDate.Month) - ((installDate.Year * 12) + installDate.Month);
            return ageInMonths;
        }

        /// <summary>
        /// Parses the part before the first '.' as yyyyMMddHHmmss and re-renders it with
        /// DateTime.ToString(), in the current culture's format. Null, empty or unparsable input
        /// returns "".
        /// </summary>
        public static string ConvertInstallDate(string installDate)
        {
            try
            {
                string[] splits = installDate.Split('.');
                IFormatProvider culture = CultureInfo.CurrentCulture;
                var formats = new[] { "yyyyMMddHHmmss" };
                if (splits.Length != 0 && !string.IsNullOrEmpty(splits[0]))
                {
                    return DateTime.ParseExact(splits[0], formats, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces).ToString();
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Same parsing as ConvertInstallDate, but returns the DateTime itself. DateTime.MinValue
        /// marks empty or unparsable input.
        /// </summary>
        public static DateTime ConvertLastBootDate(string datestring)
        {
            try
            {
                string[] q = datestring.Split('.');
                IFormatProvider culture = CultureInfo.CurrentCulture;
                var formats = new[] { "yyyyMMddHHmmss" };
                if (q.Length != 0 && !string.IsNullOrEmpty(q[0]))
                {
                    DateTime date = DateTime.ParseExact(q[0], formats, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                    return date;
                }
            }
            catch
            {
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Matches the exact text, so values such as "021" or " 21" get no label. Unknown ports
        /// return string.Empty.
        /// </summary>
        public static string GetPortDescription(string number)
        {
            string descr = string.Empty;
            if (number == "21") //ftp
            {
                descr = "FTP (21/TCP)";
            }
            else if (number == "22") //ssh
            {
                descr = "SSH (22/TCP)";
            }
            else if (number == "23") //telnet
            {
                descr = "Telnet (23/TCP)";
            }
            else if (number == "25") //smtp
            {
                descr = "SMTP (25/TCP)";
            }
            else if (number == "53") //dns
            {
                descr = "DNS (53/TCP)";
            }
            else if (number == "67") //dhcp
            {
                descr = "DHCP (67/TCP)";
            }
            else if (number == "80") //http
            {
                descr = "HTTP (80/TCP)";
            }
            else if (number == "8080") //http
            {
                descr = "HTTP (8080/TCP)";
            }
            else if (number == "443") //https
            {
                descr = "HTTPS (443/TCP)";
            }
            else if (number == "110") //pop
            {
                descr = "POP (110/TCP)";
            }
            else if (number == "115") //sftp
            {
                descr = "SFTP (115/TCP)";
            }
            else if (number == "143") //imap
            {
                descr = "IMAP (143/TCP)";
            }
            else if (number == "1433") //sql server
            {
                descr = "SQLServer (1433/TCP)";
            }
            else if (number == "1521") //oracle
            {
                descr = "Oracle (1521/TCP)";
            }
            else if (number == "3306") //mysql
            {
                descr = "MySQL (3306/TCP)";
            }
            else if (number == "3389") //rdp
            {
                descr = "RDP (3389/TCP)";
            }
            else if (number == "5900") //vnc
            {
                descr = "VNC (5900/TCP)";
            }
            else if (number == "39720") //limewire
            {
                descr = "LimeWire (39720/TCP)";
            }
            return descr;
        }

        /// <summary>
        /// Picks a system type in this order: the record's sysDescr, then the OS of the first
        /// computers row linked by scanRecordId, then sysObjectId, then webServerType. A query
        /// failure falls through to the later fallbacks.
        /// </summary>
        public static string GetGlobalSystemType(AssessmentData data, SqlScanRecord scanRecord)
        {
            if (!string.IsNullOrEmpty(scanRecord.sysDescr)) return scanRecord.sysDescr;
            try
            {
                // Checking to see if there's an associated 'Computers' record
                DataTable results = new DataTable();
                data.db.GetDataTable("select *  from computers where scanRecordId = " + scanRecord.id.ToString(), ref results);
                if (results.Rows.Count > 0)
                {
                    string operatingSystems = SQLiteDatabase.GetStringFromDataRow(results.Rows[0], "os");
                    string osFromRegistry = SQLiteDatabase.GetStringFromDataRow(results.Rows[0], "osVersionFromRegistry");
                    string osCaption = SQLiteDatabase.GetStringFromDataRow(results.Rows[0], "caption");
                    string osReleaseId = "";
                    try
                    {
                        osReleaseId = SQLiteDatabase.GetStringFromDataRow(results.Rows[0], "osReleaseId");
                    }
                    catch (Exception) { }
                    var displayVersion = "";
                    try
                    {
                        displayVersion = SQLiteDatabase.GetStringFromDataRow(results.Rows[0], "displayVersion");
                    }
                    catch (Exception) { }
                    return GetBestComputerOs(operatingSystems, osFromRegistry, osCaption, osReleaseId, displayVersion);
                }
            }
            catch
            {
            }
            if (!string.IsNullOrEmpty(scanRecord.sysObjectId)) return scanRecord.sysObjectId;
            return scanRecord.webServerType;
        }

        /// <summary>
        /// With an empty ip, the IP search is skipped and only the name search runs.
        /// </summary>
        public string GetComputersDomain(string server)
        {
            return GetComputersDomain(server, "");
        }

        /// <summary>
        /// Tries an IP match first and a name or DNS match second. Either search stops at the first
        /// domain whose id text equals the found domainId. If neither yields a real domain,
        /// NO_DOMAIN_KEY is returned.
        /// </summary>
        public string GetComputersDomain(string server, string ip)
        {
            // See if there's a computer in a domain with that IP
            if (!string.IsNullOrEmpty(ip))
            {
                string domainId = "";
                // The four LIKE patterns match the address as the whole ipAddresses list or as its
                // first, middle or last comma-separated entry.
                string ipWildcard = GetIpWildcardInBetween(ip);
                db.GetStringFromDatabase("computers", "domainId", "ipAddresses like '" + ipWildcard + "' OR ipAddresses like '%," + ipWildcard + "' OR ipAddresses like '" + ipWildcard + ",%' OR ipAddresses like '%," + ipWildcard + ",%'", ref domainId);
                // An empty result or "-1" means no domain computer matched, so control falls
                // through to the name search.
                if (domainId != "" && domainId != "-1")
                {
                    foreach (SqlDomain domain in domains)
                    {
                        if ((domain.id.ToString() ?? "") == domainId) return domain.name;
                    }
                }
            }
            // See if there's a computer in a domain with that name
            if (!string.IsNullOrEmpty(server))
            {
                string domainId = "";
                // Doubling single quotes keeps the name valid inside the quoted SQL literals.
                string serverEscaped = server.Replace("'", "''");
                // The name can match the name column, or any whole entry of the comma-separated
                // dnsEntries list. SQLite's LIKE makes both comparisons ignore ASCII case.
                db.GetStringFromDatabase("computers", "domainId", "name like '" + serverEscaped + "' OR dnsEntries like '" + serverEscaped + "' OR dnsEntries like '%," + serverEscaped + "' OR dnsEntries like '" + serverEscaped + ",%' OR dnsEntries like '%," + serverEscaped + ",%'", ref domainId);
                if (domainId != "" && domainId != "-1")
                {
                    foreach (SqlDomain domain in domains)
                    {
                        if ((domain.id.ToString() ?? "") == domainId) return domain.name;
                    }
                }
            }
            return NO_DOMAIN_KEY;
        }

        // finds the computer name by using the IP address to search the database
        public string GetComputersNameByIp(string ip)
        {
            // name stays empty when no computer lists the address.
            string name = "";
            string ipWildcard = GetIpWildcardInBetween(ip);
            db.GetStringFromDatabase("computers", "name", "ipAddresses like '" + ipWildcard + "' OR ipAddresses like '%," + ipWildcard + "' OR ipAddresses like '" + ipWildcard + ",%' OR ipAddresses like '%," + ipWildcard + ",%'", ref name);
            return name;
        }

        /// <summary>
        /// Finds the computerIds point to the IP address
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<int> GetComputerIdsByIp(string ip)
        {
            string ipWildcard = GetIpWildcardInBetween(ip);
            // Uses the same whole-entry IP patterns as GetComputersDomain, so one address can
            // return several computer ids.
            List<int> computerIds = GetComputerIds("ipAddresses like '" + ipWildcard + "' OR ipAddresses like '%," + ipWildcard + "' OR ipAddresses like '" + ipWildcard + ",%' OR ipAddresses like '%," + ipWildcard + ",%'");
            return computerIds;
        }

        public string GetComputerOsByIp(string ip)
        {
            DataTable resultTable = new DataTable();
            string ipWildcard = GetIpWildcardInBetween(ip);
            db.GetDataTable("select * from computers where ipAddresses like '" + ipWildcard + "' OR ipAddresses like '%," + ipWildcard + "' OR ipAddresses like '" + ipWildcard + ",%' OR ipAddresses like '%," + ipWildcard + ",%'", ref resultTable);
            // Only the first matching row is used when several computers list the address. No
            // match returns "".
            if (resultTable.Rows.Count < 1) return "";
            string operatingSystems = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "os");
            string osFromRegistry = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "osVersionFromRegistry");
            string osCaption = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "caption");
            string osReleaseId = "";
            try
            {
                osReleaseId = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "osReleaseId");
            }
            catch (Exception) { }
            var displayVersion = "";
            try
            {
                displayVersion = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "displayVersion");
            }
            catch (Exception) { }
            return GetBestComputerOs(operatingSystems, osFromRegistry, osCaption, osReleaseId, displayVersion);
        }

        public string GetComputerOsById(string computerId)
        {
            DataTable resultTable = new DataTable();
            db.GetDataTable("select * from computers where id = " + computerId, ref resultTable);
            // No matching row returns "". Otherwise the OS is resolved the same way as in
            // GetComputerOsByIp.
            if (resultTable.Rows.Count < 1) return "";
            string operatingSystems = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "os");
            string osFromRegistry = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "osVersionFromRegistry");
            string osCaption = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "caption");
            string osReleaseId = "";
            try
            {
                osReleaseId = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "osReleaseId");
            }
            catch (Exception) { }

            var displayVersion = "";
            try
            {
                displayVersion = SQLiteDatabase.GetStringFromDataRow(resultTable.Rows[0], "displayVersion");
            }
            catch (Exception) { }
            return GetBestComputerOs(operatingSystems, osFromRegistry, osCaption, osReleaseId, displayVersion);
        }

        /// <summary>
        /// Returns SQL Server instances grouped by domain name. The first pass loads sqlServers
        /// rows, and the second adds local instances from localSqlServerInstances unless an entry
        /// with the same server and instance already exists in that domain.
        /// </summary>
        public SortedDictionary<string, List<SqlServer>> GetSqlServers()
        {
            DataTable results = new DataTable();
            db.GetDataTable("select id, server, instance, version, isClustered, databaseCount, enabledJobsCount from sqlServers order by server", ref results);
            SortedDictionary<string, List<SqlServer>> domainsAndSqlServers = new SortedDictionary<string, List<SqlServer>>();
            foreach (DataRow row in results.Rows)
            {
                SqlServer sqlServer = new SqlServer(row);
                string domain = GetComputersDomain(sqlServer.Server);
                if (!domainsAndSqlServers.ContainsKey(domain))
                {
                    List<SqlServer> newList = new List<SqlServer>();
                    domainsAndSqlServers.Add(domain, newList);
                }
                domainsAndSqlServers[domain].Add(sqlServer);
            }

            results.Rows.Clear();
            db.GetDataTable("select b.name, a.* from localSqlServerInstances as a join computers as b on (a.computerId = b.id) order by name", ref results);
            foreach (DataRow row in results.Rows)
            {
                // Server and instance are uppercased before the duplicate check, which compares
                // with exact string equality.
                string server = SQLiteDatabase.GetStringFromDataRow(row, "name").ToUpper();
                string instance = SQLiteDatabase.GetStringFromDataRow(row, "instance").ToUpper();
                string domain = GetComputersDomain(server);
                if (!domainsAndSqlServers.ContainsKey(domain))
                {
                    List<SqlServer> newList = new List<SqlServer>();
                    domainsAndSqlServers.Add(domain, newList);
                }
                bool foundInst = false;
                foreach (SqlServer existingServer in domainsAndSqlServers[domain])
                {
                    if (server == existingServer.Server && instance == existingServer.Instance)
                    {
                        foundInst = true; break;
                    }
                }
                if (!foundInst)
                {
                    SqlServer sqlServer = new SqlServer();
                    sqlServer.Server = server; sqlServer.Instance = instance; sqlServer.Version = SQLiteDatabase.GetStringFromDataRow(row, "version").ToUpper(); sqlServer.IsClustered = "False";
                    // When connectionFailed is TRUE, the job and database counts are not read from
                    // the enabledJobsCount and databaseCount columns. Clustering is always
                    // recorded as "False" for local instances.
                    if (SQLiteDatabase.GetStringFromDataRow(row, "connectionFailed").ToUpper() == "TRUE") { sqlServer.EnabledJobsCount = SQLiteDatabase.GetStringFromDataRow(row, ""); sqlServer.DatabaseCount = SQLiteDatabase.GetStringFromDataRow(row, ""); } else { sqlServer.EnabledJobsCount = SQLiteDatabase.GetStringFromDataRow(row, "enabledJobsCount"); sqlServer.DatabaseCount = SQLiteDatabase.GetStringFromDataRow(row, "databaseCount"); }
                    domainsAndSqlServers[domain].Add(sqlServer);
                }
            }

            // Keys come out ordered by domain name, and each domain's list is put in
            // SqlServerComparer order before returning.
            SqlServerComparer comparer = new SqlServerComparer();
            foreach (KeyValuePair<string, List<SqlServer>> kvp in domainsAndSqlServers)
            {
                kvp.Value.Sort(comparer);
            }
            return domainsAndSqlServers; // key = Domain, value = List<SqlServer>
        }

        /// <summary>
        /// Copies the dictionary with the NO_DOMAIN_KEY entry moved to OTHER_KEY, keeping the same
        /// list objects. If the input already holds OTHER_KEY as well, the second Add throws
        /// ArgumentException.
        /// </summary>
        public static SortedDictionary<string, List<SqlServer>> GetSqlServersDictAfterRenamingNoDomainKeysToOtherKey(SortedDictionary<string, List<SqlServer>> input)
        {
            SortedDictionary<string, List<SqlServer>> output = new SortedDictionary<string, List<SqlServer>>();
            foreach (KeyValuePair<string, List<SqlServer>> kvp in input)
            {
                var key = kvp.Key;
                if (key == NO_DOMAIN_KEY)
                {
                    key = OTHER_KEY;
                }
                output.Add(key, kvp.Value);
            }
            return output;
        }

        /// <summary>
        /// Only null or empty values are replaced. Whitespace-only text is returned unchanged.
        /// </summary>
        public static string DefaultStringIfBlank(string val, string defaultVal)
        {
            if (string.IsNullOrEmpty(val)) return defaultVal;
            return val;
        }
    }
}
