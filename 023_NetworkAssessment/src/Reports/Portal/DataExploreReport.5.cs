/*
 * Builds the per-computer and per-user sections of the data-explore dashboard by copying rows from
 * AssessmentData queries into DataExplore view objects. The computer helpers turn shares,
 * printers, applications, listening ports and logon events into lists. GetSharesByComputer keeps a
 * lazily built cache of shares grouped by computer id in the _sharesByComputerId field.
 * DisplayUsers and DisplayLocalAccounts walk every domain returned by GetDomainsOrNoDomain and
 * write their results to the Dashboard's Users and LocalAccounts properties. DisplayUsers loads
 * the logon dictionaries, shares and groups before its user loop, passes them to UserOverview,
 * UserLoginHistory and the group and share helpers for each user, and times each step for debug
 * logging.
 */
using Independentsoft.Office.OleObject;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Data.SqlClient;
using System.Linq;
using Utility;
using NetworkAssessment.Reports.Portal.DataExplore;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {
        /// <summary>
        /// Returns the shares of one computer from a cache built on the first call. Only the first
        /// call's data fills the cache, and later calls reuse it whatever data they pass. Cached
        /// lists are returned as the same instances, so a caller that changes one changes the
        /// cache. An unknown id gets a new empty list that is not stored.
        /// </summary>
        public List<Share> GetSharesByComputer(AssessmentData data, int computerid)
        {
            if (_sharesByComputerId == null)
            {
                _sharesByComputerId = new Dictionary<int, List<Share>>();
                // Groups every share by ComputerId, so each key's list keeps the shares in the
                // order GetShares returned them.
                _sharesByComputerId = data.GetShares()
                    .GroupBy(share => share.ComputerId)
                    .ToDictionary(g => g.Key, g => g.ToList());
            }

            // Example: if computers 3 and 7 have shares, a call for 5 takes the else branch and
            // returns an empty list instead of throwing.
            if (_sharesByComputerId.ContainsKey(computerid))
            {
                return _sharesByComputerId[computerid];
            }
            else
            {
                return new List<Share>();
            }
        }

        /// <summary>
        /// Maps each cached share of the computer to a SharePermissions entry with copied trustee
        /// and folder-security lists. A computer with no shares gives a Shares object whose
        /// PermissionsForShare is an empty list, not null.
        /// </summary>
        private DataExplore.Shares SetComputerShares(Computer computer, AssessmentData data)
        {
            var shares = new DataExplore.Shares();
            var sharesPerm = new List<DataExplore.SharePermissions>();
            var computershares = GetSharesByComputer(data, computer.Id);
            foreach (var share in computershares)
            {
                var sharePerm = new DataExplore.SharePermissions { };
                var trustees = new List<DataExplore.TrusteeList>();
                var folderSec = new List<DataExplore.FolderSecurity>();

                sharePerm.ShareName = share.Name;
                sharePerm.SharePath = share.Path;
                sharePerm.ShareType = share.Type;
                // Trustees are copied into new DataExplore objects field by field, so the view
                // does not hold the source share's trustee objects.
                foreach (var trustee in share.TrusteeList)
                {
                    var temp = new DataExplore.TrusteeList();
                    temp.AccessMask = trustee.AccessMask;
                    temp.Name = trustee.Name;
                    trustees.Add(temp);
                }

                foreach (var folder in share.FolderSecurityList)
                {
                    var temp = new DataExplore.FolderSecurity();
                    temp.Identity = folder.Identity;
                    temp.Rights = folder.Rights;
                    // Rights held as a bare number are shown as special rights. Example: "12"
                    // becomes "Special (12)", while named rights text is kept as it is.
                    if (Utility.IsInteger(temp.Rights))
                    {
                        temp.Rights = $"Special ({temp.Rights})";
                    }
                    temp.Type = folder.Type;
                    folderSec.Add(temp);
                }

                // Both lists are attached after the loops, so every share gets a list even when it
                // has no trustees or folder entries.
                sharePerm.FolderSecurityList = folderSec;
                sharePerm.TrusteeList = trustees;
                sharesPerm.Add(sharePerm);
            }

            shares.PermissionsForShare = sharesPerm;

            return shares;
        }

        /// <summary>
        /// Builds the printer section from two sources: printers of the computer grouped by a
        /// string key from GetPrinters(computer.Id, false), and the shared printers from
        /// GetSharedPrinters, which are mapped like file shares.
        /// </summary>
        private static DataExplore.ConnectedPrinters SetComputerConnectedPrinters(Computer computer, AssessmentData data)
        {
            var connectedprinters = new DataExplore.ConnectedPrinters();
            var printerdetails = new List<DataExplore.PrinterDetails>();
            var sharepermissions = new List<DataExplore.SharePermissions>();
            SortedDictionary<string, List<SqlPrinter>> unsharedPrintersByCONNECTION = data.GetPrinters(computer.Id, false);
            // Each grouped list becomes one PrinterDetails. Location, name, hostname and comment
            // are overwritten by every entry, so the last entry in the list wins.
            foreach (List<SqlPrinter> printer in unsharedPrintersByCONNECTION.Values)
            {

                var printerDetail = new DataExplore.PrinterDetails { };
                foreach (SqlPrinter p in printer)
                {
                    if (!string.IsNullOrEmpty(p.ip))
                    {
                        printerDetail.IPAddress = p.ip;
                    }
                    printerDetail.Location = p.location;
                    printerDetail.PrinterName = p.Name;
                    printerDetail.AccessedFrom = p.hostname;
                    printerDetail.Comment = p.comment;
                }
                printerdetails.Add(printerDetail);
            }

            var sharedReports = data.GetSharedPrinters(computer);
            foreach (var shared in sharedReports)
            {
                var sharePerm = new DataExplore.SharePermissions { };
                var trustees = new List<DataExplore.TrusteeList>();
                var folderSec = new List<DataExplore.FolderSecurity>();

                sharePerm.ShareName = shared.Name;
                sharePerm.SharePath = shared.Path;
                sharePerm.ShareType = shared.Type;
                foreach (var trustee in shared.TrusteeList)
                {
                    var temp = new DataExplore.TrusteeList();
                    temp.AccessMask = trustee.AccessMask;
                    temp.Name = trustee.Name;
                    trustees.Add(temp);
                }

                // Unlike SetComputerShares, folder rights are copied here without the numeric
                // "Special (...)" rewrite.
                foreach (var folder in shared.FolderSecurityList)
                {
                    var temp = new DataExplore.FolderSecurity();
                    temp.Identity = folder.Identity;
                    temp.Rights = folder.Rights;
                    temp.Type = folder.Type;
                    folderSec.Add(temp);
                }

                sharePerm.FolderSecurityList = folderSec;
                sharePerm.TrusteeList = trustees;
                sharepermissions.Add(sharePerm);
            }

            connectedprinters.Printers = printerdetails;
            connectedprinters.SharedPrinters = sharepermissions;
            return connectedprinters;
        }

        /// <summary>
        /// Collects the computer's major applications from the Windows, Linux and macOS queries
        /// into one list of name and version pairs.
        /// </summary>
        private static DataExplore.ComputerApplication SetComputerComputerApplication(Computer computer, AssessmentData data)
        {
            var computerapp = new DataExplore.ComputerApplication();
            var computerapps = new List<DataExplore.ComputerApplications>();
            // The Linux and macOS results are appended with AddRange to the list the Windows query
            // returned, so the output keeps Windows apps first, then Linux, then macOS.
            var apps = data.GetWindowsMajorAppsForComputer(computer.Id, false);
            apps.AddRange(data.GetLinuxOSMajorAppsForComputer(computer.Id));
            apps.AddRange(data.GetMacOsMajorAppsForComputer(computer.Id));

            foreach (var app in apps)
            {
                // Apps for which NetworkAssessmentModel.FilterApp returns true are left out of the
                // report.
                if (NetworkAssessmentModel.FilterApp(app))
                    continue;

                var temp = new DataExplore.ComputerApplications { };

                temp.ApplicationName = app.Name;
                temp.Version = app.Version;
                computerapps.Add(temp);
            }

            computerapp.App = computerapps;
            return computerapp;
        }

        /// <summary>
        /// Turns the computer's scan record into labelled entries for a fixed set of well-known
        /// ports. When there is no scan record, every check fails and Ports is an empty list.
        /// </summary>
        private static DataExplore.ComputerListeningPorts SetComputerComputerListeningPorts(Computer computer, AssessmentData data)
        {
            var listeningports = new DataExplore.ComputerListeningPorts();
            var scanrecord = data.GetScanRecordForComputerId(computer.Id.ToString() ?? "");
            var ports = new List<String>();
            // Each check tests listeningPorts for one port number as text. Labels are added in
            // this check order, from port 21 up to 39720, not in the order the scan recorded them.
            if (scanrecord != null && scanrecord.listeningPorts.Contains("21"))
            {
                ports.Add("FTP (21/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("22"))
            {
                ports.Add("SSH (22/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("23"))
            {
                ports.Add("Telnet (23/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("25"))
            {
                ports.Add("SMTP (25/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("53"))
            {
                ports.Add("DNS (53/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("67"))
            {
                ports.Add("DHCP (67/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("80"))
            {
                ports.Add("HTTP (80/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("110"))
            {
                ports.Add("POP (110/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("115"))
            {
                ports.Add("SFTP (115/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("143"))
            {
                ports.Add("IMAP (143/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("443"))
            {
                ports.Add("HTTPS (443/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("1433"))
            {
                ports.Add("SQLServer (1433/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("1521"))
            {
                ports.Add("Oracle (1521/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("3306"))
            {
                ports.Add("MySQL (3306/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("3389"))
            {
                ports.Add("RDP (3389/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("5900"))
            {
                ports.Add("VNC (5900/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("8080"))
            {
                ports.Add("HTTP (8080/TCP)");
            }
            if (scanrecord != null && scanrecord.listeningPorts.Contains("39720"))
            {
                ports.Add("LimeWire (39720/TCP)");
            }


            // Ports not in this fixed set are never shown, even when they are listening.
            listeningports.Ports = ports;
            return listeningports;
        }


        /// <summary>
        /// Loads the computer's console, remote and network logon events through ref lists, then
        /// converts each list into per-user rows. The didTimeout flag filled by the query is not
        /// read.
        /// </summary>
        private static DataExplore.ComputerUsers SetComputerUsers(Computer computer, AssessmentData data)
        {
            var users = new DataExplore.ComputerUsers();

            List<LogonEvent> consoleLogonEvents = new List<LogonEvent>();
            List<LogonEvent> remoteLogonEvents = new List<LogonEvent>();
            List<LogonEvent> networkLogonEvents = new List<LogonEvent>();
            bool didTimeout = false;

            data.GetLogonEventsForComputer(false, computer.Id, false, ref consoleLogonEvents, ref remoteLogonEvents, ref networkLogonEvents, ref didTimeout);

            // The console events become InteractiveLogon, so the dashboard's name differs from the
            // local variable's name.
            users.NetworkLogon = LogonEvent(networkLogonEvents, data);
            users.InteractiveLogon = LogonEvent(consoleLogonEvents, data);
            users.RemoteLogon = LogonEvent(remoteLogonEvents, data);

            return users;
        }
        /// <summary>
        /// Aggregates logon events into one row per user using
        /// AssessmentData.GetRowsForLogonEvents, then outputs the rows in the reverse of
        /// HistoryReportRowComparerBySuccessCount order, with the counts as strings.
        /// </summary>
        private static List<DataExplore.LogonUser> LogonEvent(List<LogonEvent> events, AssessmentData data)
        {
            SortedDictionary<string, HistoryReportRow> rows = AssessmentData.GetRowsForLogonEvents(events, data);
            Dictionary<string, int> logonSuccess = new Dictionary<string, int>();
            Dictionary<string, int> logonFail = new Dictionary<string, int>();
            List<DataExplore.LogonUser> logonUsers = new List<DataExplore.LogonUser>();
            List<HistoryReportRow> rowlist = rows.Values.ToList();
            HistoryReportRowComparerBySuccessCount comparer = new HistoryReportRowComparerBySuccessCount();
            // Sort followed by Reverse flips the comparer's order. For example, ascending success
            // counts become descending ones, so the busiest users come first.
            rowlist.Sort(comparer);
            rowlist.Reverse();
            foreach (HistoryReportRow row in rowlist)
            {
                var logonuser = new DataExplore.LogonUser();
                string username = "N/A";
                // Rows with a null or empty Username are shown as "N/A" rather than blank.
                if (!string.IsNullOrEmpty(row.Username))
                {
                    username = row.Username;
                }
                logonuser.UserName = username;
                logonuser.Success24 = row.SuccessfulLogins24Hours.ToString();
                logonuser.Success7 = row.SuccessfulLogins7Days.ToString();
                // The 30-day columns are filled from the Overall counters, for both successes and
                // failures.
                logonuser.Success30 = row.OverallSuccessfulLogins.ToString();
                logonuser.Failed24 = row.FailedLogins24Hours.ToString();
                logonuser.Failed7 = row.FailedLogins7Days.ToString();
                logonuser.Failed30 = row.OverallFailedLogins.ToString();

                logonUsers.Add(logonuser);

            }
            return logonUsers;
        }
        /// <summary>
        /// This function takes the string s as a parameter and return the string without extra spaces
        /// a string like "   Hello    World  " will get parsed as "Hello World "
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static string RemoveExtraSpaces(string s)
        {
            //Split the string using whitespace or tab as separator
            var temp = s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Only space and tab are separators, so newlines and other whitespace stay inside the
            // words. Empty or blank input gives an empty string, and any input with a word ends
            // with one trailing space.
            var result = string.Empty;

            // Each word is added with string concatenation, so a new string is allocated per word.
            foreach (var item in temp)
                //For each splitted string add it to result + add a space after that
                result += item + " ";

            //return the result
            return result;
        }

        /// <summary>
        /// Fills explore.Users with one UserDomain per domain, each holding every domain user with
        /// an Active flag and a UserDetail built from overview, logon history, groups and shares.
        /// Null data returns early and leaves explore unchanged.
        /// </summary>
        private void DisplayUsers(AssessmentData data, DataExplore.Dashboard explore)
        {
            if (data == null)
            {
                return;
            }

            List<SqlDomain> domains = GetDomainsOrNoDomain(data);
            List<DataExplore.UserDomain> userDomains = new List<DataExplore.UserDomain>();

            // Tick accumulators for each per-user step. They are summed across all domains and
            // logged at the end as total seconds per step.
            long newUser = 0;
            long totalActive = 0;
            long totalOverview = 0;
            long overviewDomain = 0;
            long totalLogin = 0;
            long totalGroups = 0;
            long totalShares = 0;
            long totalUserDetail = 0;

            // The three logon dictionaries are built once before the domain loop and shared by
            // every user of every domain, so UserLoginHistory only looks up entries in them.
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsInteractiveDict =
              UserBehaviorAnalysisReport2.GetDomainUserLogonsInteractiveDict(data);

            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsNetworkDict =
              UserBehaviorAnalysisReport2.GetDomainUserLogonsNetworkDict(data);

            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsRemoteDict =
              UserBehaviorAnalysisReport2.GetDomainUserLogonsRemoteDict(data);

            foreach (SqlDomain domain in domains)
            {
                DateTime assessmentDate = data.runDate;
                // A run date before the year 2000 is treated as unset, and the current time
                // becomes the reference for the 30-day activity test.
                if (assessmentDate.Year < 2000)
                {
                    assessmentDate = DateTime.Now;
                }

                var userDomain = new DataExplore.UserDomain { };
                List<User> allUsersOfDomain = data.GetUsersForDomain(domain.id);
                List<DataExplore.User> users = new List<DataExplore.User>();

                userDomain.DomainName = domain.Name;

                List<Share> shares = data.GetSharesForDomain(domain.id);
                // This dictionary covers every user id, not just this domain's. UserOverview
                // indexes it by user.Id, so a missing id throws.
                Dictionary<int, Dictionary<string, string>> userIdToExtraUserDataDict =
                  data.GetUserIdsAndExtraUserDataDict();

                Dictionary<string, List<Group>> userNameToGroups = GetGroupsByUserDisplayName(data, domain.id);

                // Shares are indexed once per domain against its users and their groups, so each
                // user's shares are looked up in the index instead of scanning every share again.
                IndexedShares indexedShares = GetTrusteeNameToDomainShares(shares, allUsersOfDomain, userNameToGroups);

                int userCount = 0;
                // userCount restarts at zero for each domain, while numUsers is this domain's user
                // count used in the progress message.
                int numUsers = allUsersOfDomain.Count;
                foreach (User user in allUsersOfDomain)
                {
                    long startTicks = DateTime.Now.Ticks;
                    var userDetails = new DataExplore.User { };
                    userDetails.DisplayName = user.DisplayName;
                    userDetails.Domain = domain.Name;
                    userDetails.First = user.FirstName;
                    userDetails.Last = user.LastName;
                    userDetails.LastLogin = user.LastLogin;
                    userDetails.Enabled = user.Enabled;
                    userDetails.Name = user.UserName;

                    long endNew = DateTime.Now.Ticks;
                    string tempDate = "";
                    // GetBestDateTime picks the logon time from LastLogin and LastLoginTimestamp.
                    // The tempDate text it fills through ref is not used afterwards.
                    DateTime lastLogon = AssessmentData.GetBestDateTime(user.LastLogin, user.LastLoginTimestamp,
                      ref tempDate);
                    // A user is active when the last logon is at most 30 days before the
                    // assessment date. Example: a logon 31 days earlier plus 30 days is still
                    // before the assessment date, so the result is "No". At exactly 30 days the
                    // two are equal, > fails, and the result is "Yes".
                    if (assessmentDate > lastLogon.AddDays(30))
                    {
                        userDetails.Active = "No";
                    }
                    else
                        userDetails.Active = "Yes";

                    long endActive = DateTime.Now.Ticks;

                    // Get more detailed about a single user
                    var userDetail = new DataExplore.UserDetail { };
                    userDetail.Overview = UserOverview(user, data, userIdToExtraUserDataDict);

                    long endOverview = DateTime.Now.Ticks;
                    // The domain name is set after UserOverview returns, because that method does
                    // not receive the domain.
                    userDetail.Overview.Domain = domain.Name;

                    long endOverviewDomain = DateTime.Now.Ticks;
                    userDetail.LoginHistory = UserLoginHistory(data, user, domainUserLogonsInteractiveDict,
                      domainUserLogonsNetworkDict, domainUserLogonsRemoteDict);

                    long endLogin = DateTime.Now.Ticks;
                    userDetail.Groups = UserGroups(user, userNameToGroups);

                    long endGroups = DateTime.Now.Ticks;
                    userDetail.Shares = GetUserSharesFromIndexedDomainShares(user, userDetail, indexedShares);

                    long endShares = DateTime.Now.Ticks;
                    userDetails.UserDetail = userDetail;

                    users.Add(userDetails);

                    long endUserDetail = DateTime.Now.Ticks;

                    // Each difference is in DateTime ticks of 100 nanoseconds. The span labelled
                    // "GetBestDateTime" in the final log also includes setting Active.
                    newUser += endNew - startTicks;
                    totalActive += endActive - endNew;
                    totalOverview += endOverview - endActive;
                    overviewDomain += endOverviewDomain - endOverview;
                    totalLogin += endLogin - endOverviewDomain;
                    totalGroups += endGroups - endLogin;
                    totalShares += endShares - endGroups;
                    totalUserDetail += endUserDetail - endShares;

                    userCount++;
                    // Every 1000th user of a domain logs progress as the mean milliseconds per
                    // user. The mean is the sum of all tick accumulators divided by this domain's
                    // userCount.
                    if (userCount % 1000 == 0)
                    {
                        DebugLog(string.Format("Filled users {0}/{1} mean time per user: {2}", userCount, numUsers,
                          (new TimeSpan(newUser + totalActive + totalOverview + overviewDomain + totalLogin +
                              totalGroups + totalShares + totalUserDetail)).TotalMilliseconds / userCount));
                    }
                }

                userDomain.DomainUsers = users;
                userDomains.Add(userDomain);
            }

            explore.Users = userDomains;

            // TimeSpan(long) takes ticks, so these turn the accumulated ticks into spans whose
            // TotalSeconds are logged.
            TimeSpan newUserTime = new TimeSpan(newUser);
            TimeSpan bestdate = new TimeSpan(totalActive);
            TimeSpan overview = new TimeSpan(totalOverview);
            TimeSpan overviewDomainTime = new TimeSpan(overviewDomain);
            TimeSpan loginTime = new TimeSpan(totalLogin);
            TimeSpan totalGroupTime = new TimeSpan(totalGroups);
            TimeSpan sharesTime = new TimeSpan(totalShares);
            TimeSpan userDetailTime = new TimeSpan(totalUserDetail);
            DebugLog("DisplayUsers new User total seconds: " + newUserTime.TotalSeconds.ToString());
            DebugLog("DisplayUsers GetBestDateTime total seconds: " + bestdate.TotalSeconds.ToString());
            DebugLog("DisplayUsers UserOverview total seconds: " + overview.TotalSeconds.ToString());
            DebugLog("DisplayUsers Overview.Domain total seconds: " + overviewDomainTime.TotalSeconds.ToString());
            DebugLog("DisplayUsers UserLoginHistory total seconds: " + loginTime.TotalSeconds.ToString());
            DebugLog("DisplayUsers UserGroups total seconds: " + totalGroupTime.TotalSeconds.ToString());
            DebugLog("DisplayUsers UserShares total seconds: " + sharesTime.TotalSeconds.ToString());
            DebugLog("DisplayUsers user.UserDetail total seconds: " + userDetailTime.TotalSeconds.ToString());
        }

        /// <summary>
        /// Lists every domain's local accounts, taken with their computers, into
        /// explore.LocalAccounts as DataExplore.User entries without detail. Null data returns
        /// early and leaves explore unchanged.
        /// </summary>
        public static void DisplayLocalAccounts(AssessmentData data, DataExplore.Dashboard explore)
        {
            if (data == null)
            {
                return;
            }

            List<SqlDomain> domains = GetDomainsOrNoDomain(data);
            List<DataExplore.UserDomain> userDomains = new List<DataExplore.UserDomain>();

            foreach (SqlDomain domain in domains)
            {
                DateTime assessmentDate = data.runDate;
                if (assessmentDate.Year < 2000)
                {
                    assessmentDate = DateTime.Now;
                }

                var userDomain = new DataExplore.UserDomain { };
                List<DataExplore.User> users = new List<DataExplore.User>();

                userDomain.DomainName = domain.Name;

                List<LocalAccount> allAccountsOfDomain =
                    data.GetLocalAccountsForDomainWithComputers(domain.id);

                foreach (LocalAccount account in allAccountsOfDomain)
                {
                    var user = new DataExplore.User { };

                    // For local accounts the computer name goes into Domain and the account's
                    // group text into DisplayName, since the dashboard reuses the domain-user
                    // shape.
                    user.Domain = account.ComputerName;
                    user.Name = account.Name;
                    user.DisplayName = account.Groups;
                    user.First = "";
                    user.Last = "";
                    // The "o" round-trip format with the invariant culture gives an ISO 8601
                    // timestamp that does not depend on the machine's locale.
                    user.LastLogin = account.LastLogon.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
                    user.Enabled = account.Disabled ? "No" : "Yes";
                    user.Active = "No";

                    DateTime lastLogon = account.LastLogon;
                    // The same 30-day rule as DisplayUsers, applied to the account's LastLogon
                    // directly. The "No" set just above is always replaced here.
                    if (assessmentDate > lastLogon.AddDays(30))
                    {
                        user.Active = "No";
                    }
                    else
                        user.Active = "Yes";

                    // Local accounts carry no UserDetail, so the dashboard gets null for it.
                    user.UserDetail = null;

                    users.Add(user);
                }

                userDomain.DomainUsers = users;
                userDomains.Add(userDomain);
            }

            explore.LocalAccounts = userDomains;
        }

        /// <summary>
        /// Copies the user's name, distinguished name, login and password fields into an Overview,
        /// then fills Access and PasswordExpiresDate from the user's extra data.
        /// </summary>
        private static DataExplore.Overview UserOverview(User user, AssessmentData data,
          Dictionary<int, Dictionary<string, string>> userIdsAndExtraUserDataDict)
        {
            var overview = new DataExplore.Overview { };
            overview.DistinguishedName = user.distinguishedname;
            overview.LastLogin = user.LastLogin;
            overview.LastLoginTimestamp = user.LastLoginTimestamp;
            overview.Name = user.DisplayName;
            overview.PasswordExpires = user.PwdExpires;
            overview.PasswordLastSet = user.PwdLastSet;

            // The indexer throws KeyNotFoundException when user.Id has no entry, so the dictionary
            // must hold every user passed in.
            Dictionary<string, string> extraUserData = userIdsAndExtraUserDataDict[user.Id];
            // With no extra data both fields are set to empty strings. With extra data lacking the
            // matching keys, they are not set by this method.
            if (extraUserData.Count == 0)
            {
                overview.PasswordExpiresDate = "";
                overview.Access = "";
            }
            else
                foreach (var key in extraUserData)
                {
                    // Keys are matched by substring, so any key containing "access" or
                    // "pwdExpiresStr" counts. When several keys match, the last one in the
                    // enumeration order wins.
                    if (key.Key.Contains("access"))
                    {
                        overview.Access = key.Value.ToString();
                    }

                    if (key.Key.Contains("pwdExpiresStr"))
                    {
                        overview.PasswordExpiresDate = key.Value.ToString();
                    }
                }
            return overview;
        }

        /// <summary>
        /// Builds the user's logon history by looking up interactive, network and remote rows with
        /// GetLogonsForUserInDomainByTypeNew. The call is the same each time except for the
        /// dictionary passed, and the lookup uses the user's domain id and user name.
        /// </summary>
        private static DataExplore.LoginHistory UserLoginHistory(AssessmentData data, User user,
          Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsInteractiveDict,
          Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsNetworkDict,
          Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsRemoteDict)
        {
            var loginHistory = new DataExplore.LoginHistory { };

            SortedDictionary<string, LogonReportRow> interactiveLogonRowByComputer =
              UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, user.DomainId, user.UserName,
                  domainUserLogonsInteractiveDict);

            loginHistory.InteractiveLogon = UserLogonEvents(interactiveLogonRowByComputer);

            SortedDictionary<string, LogonReportRow> networkLogonRowByComputer =
              UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, user.DomainId, user.UserName,
                  domainUserLogonsNetworkDict);

            loginHistory.NetworkLogon = UserLogonEvents(networkLogonRowByComputer);

            SortedDictionary<string, LogonReportRow> remoteLogonRowByComputer =
              UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, user.DomainId, user.UserName,
                  domainUserLogonsRemoteDict);

            loginHistory.RemoteLogon = UserLogonEvents(remoteLogonRowByComputer);

            return loginHistory;
        }

        /// <summary>
        /// Converts per-computer logon rows into LogonComputer entries, one per key. Because the
        /// input is a SortedDictionary, the output follows its key order.
        /// </summary>
        private static List<DataExplore.LogonComputer> UserLogonEvents(
          SortedDictionary<string, LogonReportRow> logEvent)
        {
            var logonComputers = new List<DataExplore.LogonComputer>();
            foreach (var logon in logEvent)
            {
                //loop logon events to get the total
                var Logon = new DataExplore.LogonComputer { };

                var Row = logon.Value;

                // The dictionary key is used as the computer name. The value row supplies the
                // 24-hour, 7-day and overall counters, with the overall counts going into the
                // 30-day fields.
                Logon.ComputerName = logon.Key;
                Logon.Failed7 = Row.FailedLogins7Days.ToString();
                Logon.Failed24 = Row.FailedLogins24Hours.ToString();
                Logon.Failed30 = Row.OverallFailedLogins.ToString();
                Logon.Success24 = Row.SuccessfulLogins24Hours.ToString();
                Logon.Success7 = Row.SuccessfulLogins7Days.ToString();
                Logon.Success30 = Row.OverallSuccessfulLogins.ToString();

                logonComputers.Add(Logon);
            }

            return logonComputers;
        }

    }
}
