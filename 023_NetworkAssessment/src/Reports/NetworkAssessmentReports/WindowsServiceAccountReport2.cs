/*
 * Builds a landscape Word report that groups Windows services by the non-system account they run
 * under, arranged by domain, with a table of contents and one table per account listing computer,
 * service name and enabled and running marks. GenerateDocument sets the thread culture, page
 * layout, headers and cover, then collects services keyed by their StartName through
 * GetUserServices. GetDomains and GetUsers split those keys into domain groups and user names, and
 * TableOfContent and DetailSection both walk that domain list, building the bookmark names that
 * the contents links point to from the localized "Domain" string plus a counter and from domain
 * plus user name. GetServiceAccountUsersForDataExplorer and AddActiveInactiveServiceAccountUsers
 * reuse the same start-name parsing to match service accounts against domain user records and sort
 * them into active and inactive lists. The static _reportStyle field is set at the start of each
 * GenerateDocument call and read by the layout steps that follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Every member is static, so the only state kept between calls is the _reportStyle field.
    /// </summary>
    public class WindowsServiceAccountReport2
    {
        /// <summary>
        /// Assigned from data.reportStyle on each GenerateDocument run and then used for
        /// orientation, page size, headers, footers and the cover table; being static, one value is
        /// shared by every caller of this class.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Category key passed to IL8NHelper._getstring together with an S-numbered id and an
        /// English fallback for each localized string in the report.
        /// </summary>
        private static string category = "Windows Service Report";

        /// <summary>
        /// Pseudo-domain used for start names that have no domain part, a "." prefix or a leading
        /// backslash; GetDomains moves it to the end of the domain list, and display code replaces
        /// it with NetworkLargeFullDetail2.GetOtherString().
        /// </summary>
        public const string NO_DOMAIN_UPPER = "NO_DOMAIN";

        /// <summary>
        /// Renders into a memory stream and returns its bytes; because GenerateDocument logs and
        /// swallows exceptions, a failed run returns whatever was written before the failure, which
        /// is an empty array if the save was never reached.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        // The culture here is to match the sort properties
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data)
        {
            // The caller's culture is captured so it can be put back at the end of the method,
            // after both the success path and the logged-failure path.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            // The run date is applied to both the passed style and the data's own style, because
            // the data's style is the one stored in _reportStyle and used for the rest of the
            // layout.
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);

            // This is a good starting point for any of the network assessment reports
            // That uses landscape orientation
            _reportStyle = data.reportStyle;

            try
            {
                // Later string sorting and case conversion run under the thread culture, so it is
                // switched to data.culture, or to en-US when none is set.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); 
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture); 

                // Must be set before GetLandscapePageSize and the header setup below so the
                // landscape layout is used throughout.
                _reportStyle.IsLandscape = true;

                _reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // The section carries the margins and landscape page size for the whole body, so
                // it is attached before any content is added.
                WordDocument doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;

                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

                // Style definitions are installed first because the list style, the "Heading 1"
                // paragraphs and the tables added later refer to them.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // S1 and S2 fill the header and footer text; the passed reportStyle and theme are
                // handed through alongside the data's style.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S1", "Windows Service Accounts"), 
                    IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"), reportStyle, theme);

                // The two entries are the localized product line and report title; they are set
                // before AddCoverTable is called.
                _reportStyle.ReportName = new List<string>()
                {
                    IL8NHelper._getstring(category, "S3", "Network Assessment"),
                    IL8NHelper._getstring(category, "S1", "Windows Service Accounts")
                };
                _reportStyle.AddCoverTable(doc);

                // Keeps the cover on its own page before the contents or the empty-result notice.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Passing false and 0 places no domain restriction on the service query, so
                // services from every domain are grouped by their exact StartName string.
                Dictionary<string, List<Service>> userServiceDictionary = GetUserServices(data, false, 0);
                List<string> usersAll = GetUserServicesUserStartNames(data, false, 0);

                // The dictionary is empty when every service runs under an empty or system start
                // name; then only a centered notice, pushed down by five blank paragraphs, follows
                // the cover.
                if (userServiceDictionary.Count > 0)
                {
                    // The contents must be written before the detail section so the links sit at
                    // the top and the bookmarks they target come later in the body.
                    TableOfContent(doc, userServiceDictionary, data);
                    DetailSection(doc, userServiceDictionary, data);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(
                        doc,
                        IL8NHelper._getstring(
                            category,
                            "S10",
                            "No Windows Service Accounts Detected."),
                        HorizontalAlignmentType.Center,
                        true,
                        false,
                        false);
                }

                // CleanDoc runs on the finished document just before it is saved to the caller's
                // stream.
                OfficeApiUtil.CleanDoc(doc);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller sees only a missing or
                // incomplete output stream.
                ReportLogger.Log(e);
            }
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Returns false for null or empty names and for names whose lowercase form starts with
        /// "localsystem", "nt authority" or "nt service"; every other name counts as a user
        /// account. Example: "NT AUTHORITY\NetworkService" gives false, "LocalSystem" gives false,
        /// "CORP\svc_sql" gives true. The test is a prefix match, so any name beginning with one of
        /// the three strings is excluded.
        /// </summary>
        private static bool IsUserAccount(string accountName)
        {
            bool IsUserAccount = true;

            if (String.IsNullOrEmpty(accountName))
            {
                return false;
            }

            string accountNameLower = accountName.ToLower();
            List<string> SystemAContainsommands = new List<string>() 
                {"localsystem", "nt authority", "nt service"};
            foreach (string systemAContainsCommand in SystemAContainsommands)
            {
                if (accountNameLower.StartsWith(systemAContainsCommand))
                {
                    IsUserAccount = false; 
                }
            }
            return IsUserAccount;
        }

        /// <summary>
        /// Groups services by their StartName string exactly as stored, so "CORP\svc" and
        /// "corp\svc" become separate keys; services with empty or system start names are dropped
        /// by IsUserAccount. The list order within each key follows the order returned by
        /// data.GetServices.
        /// </summary>
        public static Dictionary<string, List<Service>> GetUserServices(AssessmentData data, bool forThisDomainOnly, int forThisDomainId)
        {
            Dictionary<string, List<Service>> userServicesDictionary = new Dictionary<string, List<Service>>();

            List<Service> allServices = data.GetServices(forThisDomainOnly, forThisDomainId);
            foreach (Service service in allServices)
            {
                if (IsUserAccount(service.StartName))
                {
                    if (!userServicesDictionary.ContainsKey(service.StartName))
                    {
                        userServicesDictionary.Add(service.StartName, new List<Service>());
                    }
                    userServicesDictionary[service.StartName].Add(service);
                }
            }
            return userServicesDictionary;
        }

        /// <summary>
        /// Same grouping as GetUserServices but without the IsUserAccount filter, so the caller is
        /// expected to pass start names that are already filtered, as
        /// AddActiveInactiveServiceAccountUsers does with the output of
        /// GetUserServicesUserStartNames.
        /// </summary>
        public static Dictionary<string, List<Service>> GetUserServicesForStartNames(AssessmentData data, 
            bool forThisDomainOnly, int forThisDomainId, List<string> startNames)
        {
            Dictionary<string, List<Service>> userServicesDictionary = new Dictionary<string, List<Service>>();

            List<Service> allServices = data.GetServicesForStartNames(forThisDomainOnly, forThisDomainId, startNames);
            foreach (Service service in allServices)
            {
                if (!userServicesDictionary.ContainsKey(service.StartName))
                {
                    userServicesDictionary.Add(service.StartName, new List<Service>());
                }
                userServicesDictionary[service.StartName].Add(service);
              
            }
            return userServicesDictionary;
        }
        
        public static List<User> GetServiceAccountUsersForDataExplorer(AssessmentData data, SqlDomain domain, bool forServiceAccounts)
        {
            List<string> usersAll = GetUserServicesUserStartNames(data, false, 0);
            List<string> users = GetUsersNoUpper(usersAll, domain.Name);

            // Dictionary of <Domain\User, User name w/o domain>
            SortedDictionary<string, string> userAndDomainDictionary = GetUsersDictNoUpper(usersAll, domain.Name);
            // Dictionary of <DomainShortName\User, User name w/o domain>
            SortedDictionary<string, string> userAndShortDomainDictionary = GetUsersDictNoUpper(usersAll, domain.ShortName);
            // Dictionary of <UserName, UserName w/o domain>
            SortedDictionary<string, string> userDictionary = GetUsersDictNoUpper(usersAll, NO_DOMAIN_UPPER);
            // The short-name and no-domain keys are merged into the full-name dictionary in
            // uppercase, so "CORP\svc_sql" is stored as "CORP\SVC_SQL"; a key already present
            // keeps its first value.
            foreach (KeyValuePair<string, string> entry in userAndShortDomainDictionary)
            {
                if (!userAndDomainDictionary.ContainsKey(entry.Key.ToUpper()))
                    userAndDomainDictionary.Add(entry.Key.ToUpper(), entry.Value);
            }
            foreach (KeyValuePair<string, string> entry in userDictionary)
            {
                if (!userAndDomainDictionary.ContainsKey(entry.Key.ToUpper()))
                    userAndDomainDictionary.Add(entry.Key.ToUpper(), entry.Value);
            }

            Dictionary<string, List<Service>> userServiceDictionary = GetUserServices(data, false, 0);

            List<User> activeUsers = new List<User>();
            List<User> inactiveUsers = new List<User>();
            List<User> allUsers = new List<User>();
            foreach (KeyValuePair<string, string> entry in userAndDomainDictionary)
            {
                string userName = entry.Value;
                // The lookup uses only the bare user name from the dictionary value, with case
                // ignored, within this one domain.
                User user = data.GetUserByDomainAndUserNameIgnoreCase(domain.id, userName);
                if (user != null)
                {
                    user.IsServiceAccount = forServiceAccounts;
                    // Determine if user should be active or not
                    string lastLogin = user.LastLogin;
                    string lastLoginTimestamp = user.LastLoginTimestamp;
                    // PwdLastSet and LastLogin are rewritten in place as display strings, so the
                    // User objects returned by the data layer are modified.
                    user.PwdLastSet = AssessmentData.GetDateStringOrNever(user.PwdLastSet);
                    string toShowStr = "";
                    // GetBestDateTime chooses between the two login values and also returns the
                    // chosen one as text in toShowStr, which is then formatted or turned into the
                    // never marker.
                    DateTime toShow = AssessmentData.GetBestDateTime(lastLogin, lastLoginTimestamp, ref toShowStr);
                    user.LastLogin = AssessmentData.GetDateStringOrNever(toShowStr);
                    // Users who never logged in are always classed inactive and their Enabled
                    // field is overwritten with "disabled".
                    if (Utility.IsNeverDateString(user.LastLogin))
                    {
                        // Never logged in
                        if (!inactiveUsers.Contains(user))
                        {
                            user.Enabled = "disabled";
                            inactiveUsers.Add(user);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A run date before the year 2000 is treated as unset and replaced
                            // with the current time; this writes back to data.runDate and affects
                            // later callers.
                            if (data.runDate.Year < 2000)
                                data.runDate = DateTime.Now;
                            // Inactive means the run date is more than 30 days after the last
                            // login, or the account is already disabled. Example: a run date of
                            // day 100 and a last login on day 65 gives 100 > 95, so the user is
                            // inactive; a last login on day 75 gives 100 > 105 false, so the user
                            // is active if enabled.
                            if (data.runDate > toShow.AddDays(30) || user.Enabled.ToUpper() == "DISABLED")
                            {
                                if (!inactiveUsers.Contains(user))
                                {
                                    user.Enabled = "disabled";
                                    inactiveUsers.Add(user);
                                }
                            }
                            else
                            {
                                if (!activeUsers.Contains(user))
                                {
                                    activeUsers.Add(user);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            if (!inactiveUsers.Contains(user))
                            {
                                user.Enabled = "disabled";
                                inactiveUsers.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    // User doesn't exist in AD

                    // Get StartName for User
                    string matchingStartName = "";
                    // For accounts not found in the directory, the first start name whose
                    // uppercase form contains the uppercase user name is used; "SVC" would
                    // therefore match "CORP\SVC_SQL" if that name comes first in usersAll.
                    foreach (string startName in usersAll)
                    {
                        if (startName.ToUpper().Contains(userName.ToUpper()))
                        {
                            matchingStartName = startName;
                            break;
                        }
                    }

                    if (!userServiceDictionary.ContainsKey(matchingStartName))
                    {
                        break;
                    }
                    // A placeholder user is built from the merged key, so its UserName keeps the
                    // uppercased domain prefix such as "CORP\SVC_SQL", and DomainId -9999 marks it
                    // as not coming from the directory.
                    User serviceUser = new User();
                    serviceUser.UserName = entry.Key;
                    serviceUser.DisplayName = "N/A";
                    serviceUser.DomainId = -9999;
                    int enabledCount = 0;
                    // The placeholder counts as enabled when at least one of its services has a
                    // start mode other than "disabled"; it has no login data, so enabled alone
                    // decides active or inactive.
                    foreach (Service service in userServiceDictionary[matchingStartName])
                    {
                        if (service.StartMode.ToLower() == "disabled")
                        {
                            // Don't count
                        }
                        else
                        {
                            enabledCount++;
                        }
                    }
                    if (enabledCount > 0)
                    {
                        serviceUser.Enabled = "enabled";
                    }
                    else
                    {
                        serviceUser.Enabled = "disabled";
                    }
                    serviceUser.PwdLastSet = "N/A";
                    serviceUser.PwdExpires = "N/A";
                    serviceUser.LastLogin = "N/A";
                    if (serviceUser.Enabled.Equals("enabled"))
                    {
                        activeUsers.Add(serviceUser);
                    }
                    else
                    {
                        inactiveUsers.Add(serviceUser);

                    }
                }       
            }

            // Strips "Name\" and then "ShortName\" prefixes, compared case-insensitively, so
            // "CORP\SVC_SQL" becomes "SVC_SQL"; names starting with ".\" keep that prefix.
            foreach (User user in activeUsers)
            {
                if (user.UserName.ToLower().StartsWith(domain.Name.ToLower() + "\\"))
                {
                    user.UserName = user.UserName.Substring(domain.Name.Length + 1);
                }

                if (user.UserName.ToLower().StartsWith(domain.ShortName.ToLower() + "\\"))
                {
                    user.UserName = user.UserName.Substring(domain.ShortName.Length + 1);
                }
            }
            foreach (User user in inactiveUsers)
            {
                if (user.UserName.ToLower().StartsWith(domain.Name.ToLower() + "\\"))
                {
                    user.UserName = user.UserName.Substring(domain.Name.Length + 1);
                }

                if (user.UserName.ToLower().StartsWith(domain.ShortName.ToLower() + "\\"))
                {
                    user.UserName = user.UserName.Substring(domain.ShortName.Length + 1);
                }
            }
            // Names ending in "$", the Windows convention for computer accounts, are removed from
            // both lists after prefix stripping.
            activeUsers.RemoveAll(x => x.UserName.EndsWith("$"));
            inactiveUsers.RemoveAll(x => x.UserName.EndsWith("$"));

            // The result lists active users before inactive users, each group in the order the
            // sorted dictionary produced them, with no further sort.
            allUsers.AddRange(activeUsers);
            allUsers.AddRange(inactiveUsers);

            return allUsers;
        }
        
        // accounts shows only service accounts
        public static void AddActiveInactiveServiceAccountUsers(AssessmentData data, SqlDomain domain, 
            ref List<User> activeUsers, ref List<User> inactiveUsers, bool forServiceAccounts, bool forThisDomainOnly)
        {
            // The forThisDomainOnly flag and domain.id pass down to the start-name query and to
            // the service grouping below, so both draw on the same set of services.
            List<string> usersAll = GetUserServicesUserStartNames(data, forThisDomainOnly, domain.id);
            List<string> users = GetUsersNoUpper(usersAll, domain.Name);

            // Dictionary of <Domain\User, User name w/o domain>
            SortedDictionary<string, string> userAndDomainDictionary = GetUsersDictNoUpper(usersAll, domain.Name);
            // Dictionary of <DomainShortName\User, User name w/o domain>
            SortedDictionary<string, string> userAndShortDomainDictionary = GetUsersDictNoUpper(usersAll, domain.ShortName);
            // Dictionary of <UserName, UserName w/o domain>
            SortedDictionary<string, string> userDictionary = GetUsersDictNoUpper(usersAll, NO_DOMAIN_UPPER);
            foreach (KeyValuePair<string, string> entry in userAndShortDomainDictionary)
            {
                if (!userAndDomainDictionary.ContainsKey(entry.Key.ToUpper()))
                    userAndDomainDictionary.Add(entry.Key.ToUpper(), entry.Value);
            }
            foreach (KeyValuePair<string, string> entry in userDictionary)
            {
                if (!userAndDomainDictionary.ContainsKey(entry.Key.ToUpper()))
                    userAndDomainDictionary.Add(entry.Key.ToUpper(), entry.Value);
            }

            List<string> userFoundInAD = new List<string>();
            List<string> userNotFoundInAD = new List<string>();

            Dictionary<string, List<Service>> userServiceDictionary = GetUserServicesForStartNames(data, 
                forThisDomainOnly, domain.id, usersAll);

            // All domain users are fetched once into a dictionary instead of querying per account;
            // the lookup below uppercases the name, so only entries stored under uppercase keys
            // are found.
            Dictionary<string, User> allUsersDictionary = data.GetDomainUsersByUserNameDict(domain.id);

            foreach (KeyValuePair<string, string> entry in userAndDomainDictionary)
            {
                string userName = entry.Value;
                User user = allUsersDictionary.ContainsKey(userName.ToUpper()) ? allUsersDictionary[userName.ToUpper()] : null;
                if (user != null)
                {
                    // The name is recorded in one of the two tracking lists before classification,
                    // found or not found.
                    userFoundInAD.Add(userName);

                    user.IsServiceAccount = forServiceAccounts;
                    // Determine if user should be active or not
                    string lastLogin = user.LastLogin;
                    string lastLoginTimestamp = user.LastLoginTimestamp;
                    user.PwdLastSet = AssessmentData.GetDateStringOrNever(user.PwdLastSet);
                    string toShowStr = "";
                    DateTime toShow = AssessmentData.GetBestDateTime(lastLogin, lastLoginTimestamp, ref toShowStr);
                    user.LastLogin = AssessmentData.GetDateStringOrNever(toShowStr);
                    if (Utility.IsNeverDateString(user.LastLogin))
                    {
                        // Never logged in
                        if (!inactiveUsers.Contains(user))
                        {
                            user.Enabled = "disabled";
                            inactiveUsers.Add(user);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A run date before 2000 is replaced with the current time and written
                            // back to data.runDate, as in the data explorer variant.
                            if (data.runDate.Year < 2000)
                                data.runDate = DateTime.Now;
                            // Same 30-day rule as above: later than 30 days after the best login
                            // date, or already disabled, means inactive.
                            if (data.runDate > toShow.AddDays(30) || user.Enabled.ToUpper() == "DISABLED")
                            {
                                if (!inactiveUsers.Contains(user))
                                {
                                    user.Enabled = "disabled";
                                    inactiveUsers.Add(user);
                                }
                            }
                            else
                            {
                                if (!activeUsers.Contains(user))
                                {
                                    activeUsers.Add(user);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            if (!inactiveUsers.Contains(user))
                            {
                                user.Enabled = "disabled";
                                inactiveUsers.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    userNotFoundInAD.Add(userName);

                    // User doesn't exist in AD

                    // Get StartName for User
                    string matchingStartName = "";
                    foreach (string startName in usersAll)
                    {
                        if (startName.ToUpper().Contains(userName.ToUpper()))
                        {
                            matchingStartName = startName;
                            break;
                        }
                    }

                    if (!userServiceDictionary.ContainsKey(matchingStartName))
                    {
                        break; // This should always exist
                    }
                    User serviceUser = new User();
                    serviceUser.UserName = entry.Key;
                    serviceUser.DisplayName = "N/A";
                    // DomainId -9999 marks the placeholder so the prefixing loops below leave its
                    // name, which already carries the key's domain part, unchanged.
                    serviceUser.DomainId = -9999;
                    int enabledCount = 0;
                    foreach (Service service in userServiceDictionary[matchingStartName])
                    {
                        if (service.StartMode.ToLower() == "disabled")
                        {
                            // Don't count
                        }
                        else
                        {
                            enabledCount++;
                        }
                    }
                    if (enabledCount > 0)
                    {
                        serviceUser.Enabled = "enabled";
                    }
                    else
                    {
                        serviceUser.Enabled = "disabled";
                    }
                    serviceUser.PwdLastSet = "N/A";
                    serviceUser.PwdExpires = "N/A";
                    serviceUser.LastLogin = "N/A";
                    if (serviceUser.Enabled.Equals("enabled"))
                    {
                        activeUsers.Add(serviceUser);
                    }
                    else
                    {
                        inactiveUsers.Add(serviceUser);

                    }

                }
            }

            // Each directory user in the active list is prefixed with its domain name from
            // GetDomainNameCached, so "svc_sql" becomes that domain's name plus "\svc_sql".
            foreach (User user in activeUsers)
            {
                if (user.DomainId == -9999)
                {
                    // Local adminstrator/SYSTEM?
                    continue;
                }
                else
                {
                    user.UserName =
                        data.GetDomainNameCached(user.DomainId.ToString(), true) + "\\" + user.UserName;
                }
            }
            // Same domain prefixing for the inactive list; placeholders are skipped for the same
            // reason.
            foreach (User user in inactiveUsers)
            {
                if (user.DomainId == -9999)
                {
                    // Local adminstrator/SYSTEM?
                    continue;
                }
                else
                {
                    user.UserName =
                        data.GetDomainNameCached(user.DomainId.ToString(), true) + "\\" + user.UserName;
                }
            }
            // Computer accounts ending in "$" are removed after prefixing, since the "$" is still
            // the last character.
            activeUsers.RemoveAll(x => x.UserName.EndsWith("$"));
            inactiveUsers.RemoveAll(x => x.UserName.EndsWith("$"));

            // OrderBy builds new lists, and because both parameters are passed by ref the caller's
            // variables are updated to these sorted lists.
            activeUsers = activeUsers.OrderBy(x => x.UserName).ToList();
            inactiveUsers = inactiveUsers.OrderBy(x => x.UserName).ToList();
        }


        /// <summary>
        /// Start names come from the data layer for the given domain scope and are then reduced to
        /// non-system accounts with IsUserAccount.
        /// </summary>
        public static List<string> GetUserServicesUserStartNames(AssessmentData data, bool forThisDomainOnly, int forThisDomainId)
        {
            List<string> usersAll = data.GetServiceStartNames(forThisDomainOnly, forThisDomainId);
            usersAll = usersAll.Where(s => IsUserAccount(s)).ToList();
            return usersAll;
        } 

        public static List<string> GetDomains(List<string> users)
        {
            List<string> domains = new List<string>();

            foreach (string user in users)
            {
                int index = user.IndexOf("\\");
                // A backslash at index 0, as in "\svc", is treated the same as having no
                // backslash.
                if (index <= 0)  // index <= 0 then no domain
                {
                    string userToLower = user;
                    if (userToLower.Contains("@"))
                    {
                        int atIndex = userToLower.IndexOf("@");
                        userToLower = userToLower.Substring(atIndex + 1).ToUpper();
                        if (!domains.Contains(userToLower))
                        {
                            domains.Add(userToLower);
                        }
                    }
                    else if (!domains.Contains(NO_DOMAIN_UPPER))
                    {
                        domains.Add(NO_DOMAIN_UPPER); // Must add to end
                    }
                }
                else
                {
                    // Get domain
                    string sDomain = user;
                    if (index > -1)
                    {
                        sDomain = user.Substring(0, index).ToUpper();
                    }
                    // A "." prefix is the local-machine form and joins the no-domain group.
                    if (string.IsNullOrEmpty(sDomain) || sDomain == ".")
                    {
                        if (!domains.Contains(NO_DOMAIN_UPPER))
                        {
                            domains.Add(NO_DOMAIN_UPPER); // Must add to end
                        }
                    }
                    else
                    {
                        if (!domains.Contains(sDomain))
                        {
                            domains.Add(sDomain);
                        }
                    }
                }
            }
            // After the culture-dependent sort, NO_DOMAIN is removed and appended again, which
            // puts it last whatever its sort position.
            domains.Sort();
            if (domains.Contains(NO_DOMAIN_UPPER))
            {
                domains.Remove(NO_DOMAIN_UPPER);
                domains.Add(NO_DOMAIN_UPPER);
            }
            return domains;
        }

        public static List<string> GetUsers(List<string> users, string domain)
        {
            List<string> usersForDomain = new List<string>();

            foreach (string user in users)
            {
                int index = user.IndexOf("\\");
                // Bare names without "@" belong only to NO_DOMAIN; with any other domain they fall
                // through to the UPN branch and are skipped there.
                if (index < 0 && domain == NO_DOMAIN_UPPER)
                {
                    if (!user.Contains("@"))
                    {
                        usersForDomain.Add(user.ToUpper());
                    }
                }
                else if (user.StartsWith(".\\") && domain == NO_DOMAIN_UPPER)
                {
                    usersForDomain.Add(user.Substring(2).ToUpper());
                }
                else
                {
                    // A lone backslash has no user part and is dropped for the no-domain group.
                    if (user == "\\" && domain == NO_DOMAIN_UPPER)
                    {
                        continue;
                    }
                    else
                    {
                        // Get domain
                        string sDomain = user;
                        if (index > -1)
                        {
                            sDomain = user.Substring(0, index).ToUpper();

                            // The domain part is compared in uppercase, so "corp\svc" and
                            // "CORP\svc" both match domain "CORP".
                            if (sDomain == domain.ToUpper())
                            {
                                string userName = user.Substring(index + 1).ToUpper();

                                if (!usersForDomain.Contains(userName))
                                {
                                    usersForDomain.Add(userName);
                                }
                            }
                        }
                        else
                        {
                            // UPN users
                            if (sDomain.Contains("@"))
                            {
                                // sDomain still holds the whole start name here, so the "@" index
                                // applies to user as well; the part before it is the name and the
                                // part after it is compared to the domain.
                                int atIndex = sDomain.IndexOf("@");
                                string userName = sDomain.Substring(0, atIndex);
                                string upDomain = user.Substring(atIndex + 1).ToUpper();
                                if (upDomain == domain.ToUpper())
                                {
                                    if (!usersForDomain.Contains(userName))
                                    {
                                        usersForDomain.Add(userName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            usersForDomain.Sort();
            return usersForDomain;
        }


        public static SortedDictionary<string, string> GetUsersDictNoUpper(List<string> users, string domain)
        {
            SortedDictionary<string, string> usersForDomain = new SortedDictionary<string, string>();

            foreach (string user in users)
            {
                int index = user.IndexOf("\\");
                if (index < 0 && domain == NO_DOMAIN_UPPER)
                {
                    if (!user.Contains("@"))
                    {
                        // These two branches use SortedDictionary.Add without a key check, and Add
                        // throws when the key exists, so "svc" and ".\svc" must not both appear in
                        // the input.
                        usersForDomain.Add(@".\" + user, user);
                    }
                }
                else if (user.StartsWith(@".\") && domain == NO_DOMAIN_UPPER)
                {
                    usersForDomain.Add(@".\" + user.Substring(2), user.Substring(2));
                }
                else
                {
                    if (user == "\\" && domain == NO_DOMAIN_UPPER)
                    {
                        continue;
                    }
                    else
                    {
                        // Get domain
                        string sDomain = user;
                        if (index > -1)
                        {
                            sDomain = user.Substring(0, index).ToUpper();

                            if (sDomain == domain.ToUpper())
                            {
                                string userName = user.Substring(index + 1);

                                // Repeated start names for the same user are skipped instead of
                                // added twice.
                                if (!usersForDomain.ContainsKey(domain + @"\" + userName))
                                {
                                    usersForDomain.Add(domain + @"\" + userName, userName);
                                }
                            }
                        }
                        else
                        {
                            // UPN users
                            if (user.Contains("@"))
                            {
                                // The "@" index from sDomain, which here equals user, splits the
                                // UPN into user name and domain; the domain is uppercased before
                                // comparing and in the key.
                                int atIndex = sDomain.IndexOf("@");
                                sDomain = user.Substring(atIndex + 1).ToUpper();
                                if (sDomain == domain.ToUpper())
                                {
                                    string userName = user.Substring(0, atIndex);

                                    if (!usersForDomain.ContainsKey(sDomain + @"\" + userName))
                                    {
                                        usersForDomain.Add(sDomain + @"\" + userName, userName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return usersForDomain;
        }

        /// <summary>
        /// Same domain matching as GetUsers, but every name keeps its original case; the result is
        /// sorted under the current culture.
        /// </summary>
        public static List<string> GetUsersNoUpper(List<string> users, string domain)
        {
            List<string> usersForDomain = new List<string>();

            foreach (string user in users)
            {
                int index = user.IndexOf("\\");
                if (index < 0 && domain == NO_DOMAIN_UPPER)
                {
                    if (!user.Contains("@"))
                    {
                        usersForDomain.Add(user);
                    }
                }
                else if (user.StartsWith(@".\") && domain == NO_DOMAIN_UPPER)
                {
                    usersForDomain.Add(user.Substring(2));
                }
                else
                {
                    if (user == "\\" && domain == NO_DOMAIN_UPPER)
                    {
                        continue;
                    }
                    else
                    {
                        // Get domain
                        string sDomain = user;
                        if (index > -1)
                        {
                            sDomain = user.Substring(0, index).ToUpper();

                            if (sDomain == domain.ToUpper())
                            {
                                string userName = user.Substring(index + 1);

                                // Duplicates are skipped only in the domain and UPN branches; the
                                // no-domain branches add every name as given.
                                if (!usersForDomain.Contains(userName))
                                {
                                    usersForDomain.Add(userName);
                                }
                            }
                        }
                        else
                        {
                            // UPN user
                            if (user.Contains("@"))
                            {
                                int atIndex = sDomain.IndexOf("@");
                                sDomain = user.Substring(atIndex + 1).ToUpper();
                                if (sDomain == domain.ToUpper())
                                {
                                    string userName = user.Substring(0, atIndex);

                                    if (!usersForDomain.Contains(userName))
                                    {
                                        usersForDomain.Add(userName);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            usersForDomain.Sort();
            return usersForDomain;
        }

        /// <summary>
        /// Collects all services whose start name matches the given user in the given domain,
        /// case-insensitively. For a real domain the key must equal "DOMAIN\USER" or "USER@DOMAIN".
        /// Example: user "SVC" and domain "CORP" match the keys "CORP\svc" and "svc@corp".
        /// </summary>
        public static List<Service> GetUserServices(string user, string domain, 
            Dictionary<string, List<Service>> userServiceDictionary)
        {
            List<Service> userService = new List<Service>();

            string userName = (domain + '\\' + user).ToUpper();
            string upnUserName = (user + "@" + domain).ToUpper();
            foreach (string startName in userServiceDictionary.Keys)
            {
                // NO_DOMAIN never appears literally in a start name, so this domain is matched by
                // the user part alone.
                if (domain != NO_DOMAIN_UPPER)
                {
                    if (startName.ToUpper() == userName || startName.ToUpper() == upnUserName)
                    {
                        userService.AddRange(userServiceDictionary[startName]);
                    }
                }
                else
                {
                    int index = startName.IndexOf("\\");
                    // A bare key without a backslash must equal the user name exactly, ignoring
                    // case.
                    if ((index < 0 && startName.ToUpper() == user.ToUpper()) || index < 0 && user.ToUpper() == upnUserName.ToUpper())
                    {
                        userService.AddRange(userServiceDictionary[startName]);
                    }
                    else if (index >= 0)
                    {
                        // Get domain
                        string otherUser = startName.Substring(index + 1);
                        if (otherUser.ToUpper() == user.ToUpper())
                        {
                            userService.AddRange(userServiceDictionary[startName]);
                        }
                    }
                }
            }
            return userService;
        }

        /// <summary>
        /// Writes the contents heading, then one link per domain that has users and one per user
        /// under it. The domain counter only advances for domains that are written, so the first
        /// listed domain is 1 even if an earlier one was skipped.
        /// </summary>
        public static void TableOfContent(WordDocument doc, Dictionary<string, List<Service>> userServiceDictionary, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            int count = 1;

            List<string> domains = GetDomains(userServiceDictionary.Keys.ToList());
            foreach (string domain in domains)
            {
                // NO_DOMAIN is shown as the localized "other" text while the raw domain stays in
                // use for bookmark names.
                string _sDisplayDomain = domain;
                if (domain == NO_DOMAIN_UPPER)
                {
                    _sDisplayDomain = NetworkLargeFullDetail2.GetOtherString();
                }
                List<string> users = GetUsers(userServiceDictionary.Keys.ToList(), domain);

                if (users.Count == 0) continue;

                if (OfficeWordAPIUtil.ReportModernizationEnabled )
                {
                    // Each entry pairs the bookmark name, domain plus user such as "CORPSVC", with
                    // its label such as "1.2 svc"; UserDetailSection builds the same bookmark
                    // name.
                    List<KeyValuePair<string, string>> toBook = new List<KeyValuePair<string, string>>();
                    int j = 1;
                    foreach (string user in users)
                    {
                        toBook.Add(new KeyValuePair<string, string>(domain + user, count.ToString() + "." + j.ToString() + " " + user.ToLower()));
                        j++;
                    }

                    // Workgroup names get a "Workgroup: " label, other names "Domain: " through
                    // GetDomainColonDomainNameOrOther; both link to the bookmark "Domain" plus the
                    // counter.
                    if (!data.IsThisStringAWorkGroup(_sDisplayDomain))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), GetDomainColonDomainNameOrOther(_sDisplayDomain), count, doc, toBook);
                    }
                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), IL8NHelper._getstring(category, "S11", "Workgroup") + ": " + _sDisplayDomain, count, doc, toBook);
                    }
                }
                else
                {
                    TableOfContentForDomainNonModernized(doc, data, _sDisplayDomain, count, users, domain);
                }
                count++;


            }
        }

        /// <summary>
        /// Non-modernized contents for one domain: a domain link labeled "1 - Domain: CORP"
        /// followed by tab-indented user links labeled "1.1 - svc", "1.2 - web" and so on.
        /// </summary>
        public static void TableOfContentForDomainNonModernized(WordDocument doc, AssessmentData data, string _sDisplayDomain, 
            int count, List<string> users, string domain)
        {
            if (!data.IsThisStringAWorkGroup(_sDisplayDomain))
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(
                    IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), GetDomainColonDomainNameOrOther(_sDisplayDomain), count.ToString() + " - ", doc);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(
                    IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), IL8NHelper._getstring(category, "S11", "Workgroup") + ": " + _sDisplayDomain, count.ToString() + " - ", doc);
            }
            int j = 1;
            foreach (string user in users)
            {
                // The bookmark name domain plus user must match the one added in UserDetailSection
                // for the link to resolve.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(
                     domain + user, user.ToLower(), "\t" + count.ToString() + "." + j.ToString() + " - ", doc);
                j++;
            }
        }

        /// <summary>
        /// Writes one detail block per domain that still has users after names ending in "$" are
        /// dropped, each starting on a new page. The counter advances for every domain from
        /// GetDomains, including ones skipped here.
        /// </summary>
        private static void DetailSection(WordDocument doc, Dictionary<string, List<Service>> userServiceDictionary, AssessmentData data)
        {
            int count = 1;
            List<string> domains = GetDomains(userServiceDictionary.Keys.ToList());
            foreach (string domain in domains)
            {
                List<string> users = GetUsers(userServiceDictionary.Keys.ToList(), domain);
                users.RemoveAll(x => x.EndsWith("$"));
                if (users.Count > 0)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    DomainDetailSection(doc, domain, count, userServiceDictionary, data);
                }
                count++;
            }       
        }

        /// <summary>
        /// Adds the numbered domain heading, places the "Domain" plus counter bookmark after it for
        /// the contents link to target, then writes one block per user.
        /// </summary>
        public static void DomainDetailSection(WordDocument doc, string domain, int count, 
            Dictionary<string, List<Service>> userServiceDictionary, AssessmentData data)
        {
            string _sDisplayDomain = domain;
            #region Domain Name
            if (domain == NO_DOMAIN_UPPER)
            {
                _sDisplayDomain = NetworkLargeFullDetail2.GetOtherString();
            }
            if (!data.IsThisStringAWorkGroup(_sDisplayDomain))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + GetDomainColonDomainNameOrOther(_sDisplayDomain), "Heading 1");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + IL8NHelper._getstring(category, "S11", "Workgroup") + ": " + _sDisplayDomain, "Heading 1");
            }
            OfficeWordAPIUtil.AddBookmark(
                    IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), doc,
                null, null);
            #endregion
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<string> users = GetUsers(userServiceDictionary.Keys.ToList(), domain);
            // Computer accounts ending in "$" are dropped here too, and j numbers only the
            // remaining users.
            users.RemoveAll(x => x.EndsWith("$"));

            int j = 1;
            foreach (string user in users)
            {
                UserDetailSection(doc, user, domain, count, j, userServiceDictionary, data);
                j++;
            }

        }

        /// <summary>
        /// Writes one user's heading such as "1.2 - CORP\svc", places the domain plus user
        /// bookmark, then a four-column table of computer, service, enabled and running with one
        /// row per service.
        /// </summary>
        public static void UserDetailSection(WordDocument doc, string user, string domain, int count, int userCount, 
            Dictionary<string, List<Service>> userServiceDictionary, AssessmentData data)
        {
            string _sDisplayDomain = domain;

            #region User Name
            if (domain == NO_DOMAIN_UPPER)
            {
                _sDisplayDomain = NetworkLargeFullDetail2.GetOtherString();
            }
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + userCount + " - " + _sDisplayDomain + "\\" + user.ToLower(), "Heading 1");
            
            #endregion
            OfficeWordAPIUtil.AddBookmark(
                    domain + user, doc,
                null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The services come from GetUserServices, so for NO_DOMAIN they include every start
            // name whose user part equals this user.
            List<Service> services = GetUserServices(user, domain, userServiceDictionary);

            // Column widths in table units for the four columns, passed to both the header row and
            // each data row.
            int[] widths = { 25, 35, 20, 20 };

            // Create table for NDA
            Table table = ReportModernUtil.BasicTableReportModernization(
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            Paragraph[] paragraphs = new Paragraph[4];
           
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S6", "Computer"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S7", "Windows Service"), 
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S8", "Enabled"), 
                HorizontalAlignmentType.Left, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S9", "Running"), 
                HorizontalAlignmentType.Left, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, widths, "Left", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (Service service in services)
            {
                try
                {
                    // Only the base computer details are loaded, and only the name is used.
                    Computer computer = data.GetComputerDetails(service.ComputerId, AssessmentData.ComputerParts.Base);
                    string computerName = computer.Name;
                    
                    Paragraph[] paragraphs2 = new Paragraph[4];
                    paragraphs2[0] = OfficeWordAPIUtil.CreateParagraph(computerName,
                        HorizontalAlignmentType.Center, false, false, false);
                    paragraphs2[1] = OfficeWordAPIUtil.CreateParagraph(service.DisplayName, 
                        HorizontalAlignmentType.Center, false, false, false);
                    // Any start mode other than "disabled" shows a check mark; only the exact text
                    // "disabled", ignoring case, leaves the cell empty.
                    if (service.StartMode.ToLower() == "disabled")
                    {
                        paragraphs2[2] = OfficeWordAPIUtil.CreateParagraph("",
                        HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        paragraphs2[2] = OfficeWordAPIUtil.GetMark(true);
                    }
                    // Started is compared as text, so only "false", ignoring case, leaves the
                    // running cell empty and every other value shows a mark.
                    if (service.Started.ToLower() == "false")
                    {
                        paragraphs2[3] = OfficeWordAPIUtil.CreateParagraph("",
                        HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        paragraphs2[3] = OfficeWordAPIUtil.GetMark(true);
                    }

                    ReportModernUtil.CreateRowReportModernization(
                        paragraphs2, widths, table, "", 1);
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e);
                }
            }
            // Columns 2 and 3, the enabled and running marks, are colored green once all rows
            // exist.
            OfficeWordAPIUtil.SetColumnTextColor(table, 2, OfficeWordAPIUtil.CheckMarkGreen);
            OfficeWordAPIUtil.SetColumnTextColor(table, 3, OfficeWordAPIUtil.CheckMarkGreen);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Adds the localized "Domain: " prefix to any name except the localized "other" text,
        /// which is returned unchanged.
        /// </summary>
        public static string GetDomainColonDomainNameOrOther(string _sDisplayDomain)
        {
            if (!_sDisplayDomain.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                return IL8NHelper._getstring(category, "S5", "Domain") + ": " + _sDisplayDomain;
            }
            return _sDisplayDomain;
        }
    }
}
