/*
 * Builds the HIPAA security exception worksheet, a Survey whose categories hold free-form topics
 * asking the assessed site to justify each finding. Generate takes its content from
 * HIPAACompensatingControlWorksheet.Generate and only renames and positions the result. The
 * private builders below each turn one kind of finding into a Category. They draw on the
 * AssessmentData store, the SecurityAssessment policy results, Wi-Fi scans, and earlier worksheets
 * whose answers are read by topic id through SurveyHelper. Topic Tags carry the ids behind a
 * finding, usually a user, account or computer id first, sometimes followed by an account kind
 * such as USER or LOCAL.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using System.IO;
using System.Data;
namespace NetworkAssessment.Survey.Builders.Hipaa
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Stateless: every member is static and the only field is a constant, so the builders can be
    /// called in any order and keep nothing between calls.
    /// </summary>
    public static class SecurityExceptionWorksheetBuilder
    {
        /// <summary>
        /// Separator placed between a service name and a computer name in per-workstation topic
        /// names, giving for example '&lt;service&gt; on Workstation PC01 - Explanation of Use'.
        /// The surrounding spaces are part of the value.
        /// </summary>
        public const string ON_WORKSTATION = " on Workstation ";

        /// <summary>
        /// Turns logon history into one POTENTIALUSERS topic per user and computer pair. For each
        /// requested user id it takes the computer ids recorded for that user in
        /// logonEventDictionary (see GetLogonEventDictionary) and resolves each id to its name.
        /// Users with no entry produce nothing. Tags hold the user id and then the computer id,
        /// both as text.
        /// </summary>
        private static List<Topic> GetAccessTopics(Dictionary<int, List<int>> logonEventDictionary, List<int> userids, AssessmentData ad)
        {
            List<Topic> topics = new List<Topic>();
            foreach (int userid in userids)
            {
                // user.UserName is read below without a check, so each id in userids is expected
                // to resolve to a User.
                User user = ad.GetUserById(userid);
                string domain = ad.GetDomainNameForUserId(userid);
                List<int> computerids = new List<int>();
                // A user who never logged on to one of the filtered computers keeps the empty list
                // and adds no topics.
                if (logonEventDictionary.ContainsKey(userid))
                {
                    // The stored list holds one entry per logon event. A computer the user logged
                    // on to three times is therefore visited three times and yields three
                    // identical topics.
                    computerids = logonEventDictionary[userid];
                }
                foreach (int computerid in computerids)
                {
                    // GetComputers takes a SQL-style filter and returns computer names as keys. An
                    // id normally matches one name; no match yields no topic.
                    Dictionary<string, int> computerdictionary = ad.GetComputers("id = " + computerid);
                    foreach (string computerName in computerdictionary.Keys)
                    {
                        // The computer's domain is looked up by computer id, separately from the
                        // user's domain fetched above, so the two halves of the topic name can
                        // differ.
                        string computerDomain = ad.GetDomainNameForComputerId(computerid, false);
                        Topic topic = new Topic
                        {
                            Id = "POTENTIALUSERS",
                            Name = domain + "\\" + user.UserName + " accessing " + computerDomain + "\\" + computerName,
                            Instructions = "Enter reason the user access is not a security risk.",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { userid + "", computerid + "" }
                        };
                        topics.Add(topic);
                    }
                }
            }
            return topics;
        }

        /// <summary>
        /// Heuristic that flags an account as generic, meaning not tied to one person. A name of
        /// ADMINISTRATOR or ADMIN, in any case, is generic. Otherwise the display name is split on
        /// single spaces and is generic when it has one part ('Scanner') or when its first two
        /// parts are equal ('Front Front'). A flagged account is cleared again when both first and
        /// last name are present and differ. Returns false when name or display name is null or
        /// empty.
        /// </summary>
        private static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool isGeneric = false;

            // Accounts lacking a display name are never called generic here, even one named
            // Administrator.
            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(displayName)) return isGeneric;

            if (name.ToUpper() == "ADMINISTRATOR")
            {
                isGeneric = true;
            }
            else if (name.ToUpper() == "ADMIN")
            {
                isGeneric = true;
            }
            else
            {
                // Split keeps empty entries. 'Front  Desk' with two spaces gives ['Front', '',
                // 'Desk'], which has more than one part and different first two parts, so it is
                // not generic.
                string[] split = displayName.Split(new char[] { ' ' });
                if (split.Length < 2)
                {
                    isGeneric = true;
                }
                else if (split[0] == split[1])
                {
                    isGeneric = true;
                }
            }

            // double check for generic if enabled
            if (isGeneric && !String.IsNullOrEmpty(firstName) && !String.IsNullOrEmpty(lastName))
            {
                // The flag becomes the result of an ordinal, case-sensitive comparison.
                // 'Administrator' with first name 'Admin' and last name 'User' turns false, while
                // first and last name 'Reception' and 'Reception' keep it true.
                isGeneric = firstName == lastName;
            }

            return isGeneric;
        }

        /// <summary>
        /// Produces the security exception worksheet by passing all inputs to
        /// HIPAACompensatingControlWorksheet.Generate in that method's argument order. Only the
        /// Name and SortOrder of the returned Survey are changed, so its categories and topics are
        /// exactly those the callee built.
        /// </summary>
        public static Survey Generate(List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, string[] savedServices)
        {
            var userSurvey = new List<Survey>();
            var shareSurveys = new List<Survey>();
            var onsiteSurveys = new List<Survey>();

            Survey worksheet = HIPAACompensatingControlWorksheet.Generate(ad, sa, wifiScans, surveys, openVasBuilder, savedServices);
            // Overwriting the name makes the returned worksheet carry the security exception title
            // rather than whatever title the callee gave it.
            worksheet.Name = HipaaConstants.TITLE_SECURITYEXCEPTION;
            worksheet.SortOrder = 4005;
            return worksheet;
        }

        /// <summary>
        /// Adds a category only when it has at least one topic, so a survey never gains an empty
        /// category through this helper. No check is made for a category that is already present.
        /// </summary>
        private static void AddCategory(Survey survey, Category category)
        {
            if (category.Topics.Count > 0)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the 'Potential Generic Accounts' category (c1). It first reads the user
        /// identification worksheet's USERIDENTIFICATION topics, whose Tags[0] is an account id and
        /// Tags[2], when present, an account kind. Domain users are listed as GENERIC when
        /// IsGeneric flags them or the worksheet marked them Generic Account, unless the worksheet
        /// marked them Service Account. Local accounts marked Generic Account are listed separately
        /// with a LOCAL tag. Convert.ToInt32 on a non-numeric Tags[0] throws, and nothing here
        /// catches it.
        /// </summary>
        private static Category GetPotentialGenericAccounts(AssessmentData ad, Dictionary<int, List<int>> logonEventDictionary, Survey userIdentificationWorksheet, string[] savedServices)
        {
            Category category = new Category { Enabled = true, Name = "Potential Generic Accounts", Id = "c1" };

            List<int> serviceAccountIds = new List<int>();
            List<int> genericAccountIds = new List<int>();
            List<int> genericLocalAccountIds = new List<int>();
            // serviceAccountNames and genericAccountNames run parallel to the id lists: index i of
            // a name list holds the topic name recorded with the id at index i.
            List<string> serviceAccountNames = new List<string>();
            List<string> genericAccountNames = new List<string>();
            foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
            {
                if (t.Response == "Service Account" && t.Tags.Count > 0)
                {
                    int id = Convert.ToInt32(t.Tags[0]);
                    // Only the first topic seen for an id is recorded, so its name is the one
                    // compared later.
                    if (!serviceAccountIds.Contains(id))
                    {
                        serviceAccountIds.Add(id);
                        serviceAccountNames.Add(t.Name);
                    }
                }
                if (t.Response == "Generic Account" && t.Tags.Count > 0)
                {
                    int id = Convert.ToInt32(t.Tags[0]);

                    // per HIPAA-55 remove generic users from exceptions if they are marked as "Service Account" in the 'User Identification', or 'Lumension Profile' worksheet.
                    // per HIPAA-656 remove generic local users from exceptions if they are marked as "Service Accounts" in the Lumension Profile worksheet.
                    if (t.Tags.Count > 2)
                    {
                        // LOCAL ids skip the duplicate check and the name lists, so an id marked
                        // twice is added twice and listed twice below.
                        if (t.Tags[2] == "LOCAL")
                        {
                            genericLocalAccountIds.Add(id);
                            continue;
                        }
                    }

                    if (!genericAccountIds.Contains(id))
                    {
                        genericAccountIds.Add(id);
                        genericAccountNames.Add(t.Name);
                    }

                }
            }

            // find all enabled users
            // first collect all users from all domains.  
            // can't use computer domain, since a user can logon from outside their domain to any domain.
            // so we must collect enabled users in all domains

            foreach (SqlDomain domain in ad.GetDomains())
            {
                // Only enabled users are considered; disabled accounts never appear in this
                // category.
                List<User> users = ad.GetEnabledUsersForDomain(domain.id);

                if (users.Count > 0)
                {
                    foreach (User user in users)
                    {
                        // HIPAA-55 remove generic users from exceptions if they are marked as "Service Account" in the 'User Identification', or 'Lumension Profile' worksheet.
                        int serviceAccountFoundIndex = serviceAccountIds.IndexOf(user.Id);
                        // Both the id and the recorded topic name must match, the name by ordinal
                        // case-sensitive equality. A service-account topic whose name differs from
                        // user.UserName does not exclude the user.
                        if (serviceAccountFoundIndex >= 0 && serviceAccountNames[serviceAccountFoundIndex] == user.UserName)
                        {
                            continue;
                        }

                        // IndexOf returns -1 for an id not marked Generic Account, which the >= 0
                        // test below treats as unmarked.
                        int genericAccountFoundIndex = genericAccountIds.IndexOf(user.Id);
                        // Either test is enough. A worksheet mark counts only when its topic name
                        // also equals user.UserName.
                        if (IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName) ||
                             (genericAccountFoundIndex >= 0 && genericAccountNames[genericAccountFoundIndex] == user.UserName))
                        {
                            string userDomainId = domain.name + "\\" + user.UserName;
                            // Tags hold the user id and the kind USER, the same layout the LOCAL
                            // topics below use for local account ids.
                            Topic t = new Topic { Name = userDomainId, Id = "GENERIC", Instructions = "Enter reason the Generic account is not a security risk.", Checked = false, Style = SurveyHelper.TopicStyle.FreeForm, Tags = new List<string>() { user.Id + "", "USER" } };
                            category.Topics.Add(t);
                        }
                    }
                }
            }

            // HIPAA-656 remove local users from exceptions if they are marked as "Service Accounts" in the Lumension Profile worksheet.

            // find all enbled local accounts

            // HIPAA-783
            // ad.logonEvents contains local names for local users, not FQDN ie machinename\acctname
            // So we must map computerids to computer names so we can compare the output of ad.logonEvents and ad.GetLocalAccounts
            // the generic local accounts are not refined by what was logged on in the survey year.
            Dictionary<int, string> computerdictionary = ad.GetAllComputerNames();

            // Local generic accounts come only from worksheet marks: IsGeneric is not applied to
            // them, and they are not checked against service-account marks. The id-to-name map
            // above is fetched once for the whole loop, so each account's name can be prefixed
            // with its machine.
            foreach (int localAccountId in genericLocalAccountIds)
            {
                LocalAccount localAccount = ad.GetLocalAccountById(localAccountId);
                // An id with no matching local account is logged and skipped instead of failing
                // the category.
                if (localAccount == null)
                {
                    ReportLogger.Log("Error getting genric local account.  No account matching id: " + localAccountId);
                    continue;
                }

                // Example: account 'scan' on computer id 7, named PC07, becomes 'PC07\scan'. If id
                // 7 is not in the map, the bare 'scan' is used.
                string localAccountDomainName = computerdictionary.ContainsKey(localAccount.ComputerId) ? computerdictionary[localAccount.ComputerId] + "\\" + localAccount.Name : localAccount.Name;
                Topic t = new Topic { Name = localAccountDomainName, Id = "GENERIC", Instructions = "Enter reason the Generic account is not a security risk.", Checked = false, Style = SurveyHelper.TopicStyle.FreeForm, Tags = new List<string>() { localAccount.Id + "", "LOCAL" } };
                category.Topics.Add(t);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Potential ePHI Access' category (c2) from the POTENTIALUSERS topics that
        /// GetAccessTopics makes. Only users listed in userids get topics, and logonEventDictionary
        /// decides which computers appear for each of them.
        /// </summary>
        private static Category GetPotentialEphiAccessCategory(AssessmentData ad, List<string> computers, List<int> userids, Dictionary<int, List<int>> logonEventDictionary)
        {
            Category category = new Category { Enabled = true, Name = "Potential ePHI Access", Id = "c2" };

            // Build domain short name dictionary.  
            Dictionary<string, string> domainShortNameDictionary = new Dictionary<string, string>();
            foreach (var v in ad.GetDomains())
            {
                // Domains sharing a short name keep the first full name seen, so Add never meets a
                // duplicate key.
                if (!domainShortNameDictionary.ContainsKey(v.ShortName))
                {
                    domainShortNameDictionary.Add(v.ShortName, v.name);
                }
            }

            var topics = GetAccessTopics(logonEventDictionary, userids, ad);
            category.Topics.AddRange(topics);

            return category;
        }

        /// <summary>
        /// Builds a map from user id to the ids of computers that user logged on to, restricted to
        /// the given computers. Each entry is 'DOMAIN\NAME' or a bare 'NAME'. 'CORP\PC01' is
        /// queried with domain 'CORP' and name 'PC01'; 'PC02' is queried with domain ''. Events
        /// from every computer are pooled, then each event adds its computer id to its user's list,
        /// duplicates included.
        /// </summary>
        private static Dictionary<int, List<int>> GetLogonEventDictionary(AssessmentData ad, List<string> computers)
        {
            List<LogonEvent> filteredLogonEvents = new List<LogonEvent>();
            foreach (string computer in computers)
            {
                string[] split = computer.Split(new char[] { '\\' });
                string domain = "";
                string computerName = "";
                // Parts after the second are ignored, so 'A\B\C' is queried as domain 'A' and name
                // 'B'.
                if (split.Length > 1)
                {
                    domain = split[0];
                    computerName = split[1];
                }
                else if (split.Length == 1)
                {
                    computerName = split[0];
                }

                // A fresh list is used for each computer. Whatever GetLogonEventsForComputer
                // leaves in it is appended to the pooled list.
                List<LogonEvent> logonEvents = new List<LogonEvent>();
                ad.GetLogonEventsForComputer(domain, computerName, ref logonEvents);
                filteredLogonEvents.AddRange(logonEvents);
            }

            // create a dictionary of userid to a list computerids
            Dictionary<int, List<int>> logonEventDictionary = new Dictionary<int, List<int>>();
            foreach (LogonEvent logonEvent in filteredLogonEvents)
            {
                // Each event is resolved to its user by a separate lookup, so the number of
                // lookups equals the number of pooled events.
                int userId = ad.GetUserIdFromLogonEventId(logonEvent.Id);
                if (!logonEventDictionary.ContainsKey(userId))
                {
                    logonEventDictionary.Add(userId, new List<int>());
                }
                // No de-duplication: three logons by user 5 to computer 9 give the list [9, 9, 9].
                logonEventDictionary[userId].Add(logonEvent.ComputerId);
            }

            return logonEventDictionary;
        }

        /// <summary>
        /// Builds the 'Potential ePHI Share Access' category, which gets no Id. It needs at least
        /// one share worksheet and one user identification worksheet and uses only the first of
        /// each; otherwise it returns an empty category. Shares marked 'Has ePHI' are looked up in
        /// AssessmentData. Each share trustee whose name ends with one of the collected user names
        /// becomes an SE_1401 topic.
        /// </summary>
        private static Category GetPotentialEphiShareAccessCategory(AssessmentData ad, List<Survey> shareSurveys, List<Survey> userSurveys)
        {
            Category category = new Category { Enabled = true, Name = "Potential ePHI Share Access" };

            // verify there are ePHI shares
            if (shareSurveys.Count > 0 && userSurveys.Count > 0)
            {
                // get ephi share names
                Survey worksheet = shareSurveys[0];
                Survey userIdentificationWorksheet = userSurveys[0];
                List<string> ephiSharenames = new List<string>();
                // Share topics are matched by their exact selected choice 'Has ePHI', and the
                // topic name is used as the share name.
                foreach (Topic t in SurveyHelper.GetTopicWithId(worksheet, "SHARE"))
                {
                    if (t.GetSelectedChoice() == "Has ePHI")
                    {
                        ephiSharenames.Add(t.Name);
                    }
                }

                // get all users with ephi authorization or no ePHI authorization but share is on or servce accounts
                List<string> ephiAuthorizedUserNames = new List<string>();
                List<string> usersWithAccessToEphiCheck = new List<string>();
                // Groups are cached per domain id, so GetGroupsForDomain runs at most once per
                // domain however many users belong to it.
                Dictionary<int, List<Group>> groupsForDomain = new Dictionary<int, List<Group>>();
                foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    // The choice is upper-cased before the Contains test. Any choice text holding
                    // 'no ePHI' in any case qualifies, for example 'Employee - no ePHI
                    // authorization'.
                    if (t.GetSelectedChoice().ToUpper().Contains("NO EPHI"))
                    {
                        if (t.Tags.Count > 0)
                        {
                            // A bad tag, a missing user or a failing group query throws inside
                            // this block. The error is logged and only this topic is skipped.
                            try
                            {
                                int id = Convert.ToInt32(t.Tags[0]);

                                User user = ad.GetUserById(id);
                                ephiAuthorizedUserNames.Add(user.UserName);

                                // need to also check to see if the user is a member of a group that has access
                                List<Group> groups = new List<Group>();
                                if (groupsForDomain.ContainsKey(user.DomainId))
                                {
                                    groups = groupsForDomain[user.DomainId];
                                }
                                else
                                {
                                    groups = ad.GetGroupsForDomain(user.DomainId);
                                    groupsForDomain.Add(user.DomainId, groups);
                                }

                                foreach (Group group in groups)
                                {
                                    foreach (User member in group.Members)
                                    {
                                        if (member.Id == id)
                                        {
                                            // Group keys are 'OU\Name' with the OU part
                                            // upper-cased, and each key is stored once.
                                            string groupName = group.Ou.ToUpper() + "\\" + group.Name;
                                            if (!usersWithAccessToEphiCheck.Contains(groupName))
                                            {
                                                usersWithAccessToEphiCheck.Add(groupName);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ReportLogger.Log("Error adding category: " + ex);
                            }
                        }
                    }
                }

                // verify each ephi share does not allow user with ephi access
                foreach (string sharename in ephiSharenames)
                {
                    // Shares that are not found, or that have no trustee list, produce no topics.
                    Share share = ad.GetShareForSharename(sharename);
                    if (share != null && share.TrusteeList != null)
                    {
                        foreach (Trustee trustee in share.TrusteeList)
                        {
                            bool userWithAccessToEphi = false;
                            foreach (string name in ephiAuthorizedUserNames)
                            {
                                if (trustee.Name.EndsWith(name))
                                {
                                    userWithAccessToEphi = true;
                                    // The first matching name is enough, so each trustee yields at
                                    // most one topic per share.
                                    break;
                                }
                            }

                            if (userWithAccessToEphi)
                            {
                                Topic t = new Topic { Name = trustee.Name + " access to " + share.Name, Id = "SE_1401", Instructions = "Enter reason the user access to the share is not a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                                category.Topics.Add(t);
                            }
                        }
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Audit Controls' category (c4) from three independent checks. An empty
        /// domains table adds SE_371 for workgroup logging. An 'Audit Logon Events' row set to No
        /// Auditing or Not Enabled adds SE_372. A Password Policy consistency value other than 100
        /// adds SE_373. Each check adds at most one topic.
        /// </summary>
        private static Category GetAuditControlsCategory(AssessmentData ad, SecurityAssessment sa)
        {
            Category category = new Category { Enabled = true, Name = "Audit Controls", Id = "c4" };

            // PROD-1120 Add audit controls category

            // workgroup object level auditing not supported
            int workGroupCount = 0;
            // The count covers the whole domains table with no filter; zero rows is how a
            // workgroup environment is recognised here.
            ad.db.GetCountFromTable("domains", "", ref workGroupCount);
            if (workGroupCount == 0)
            {
                Topic topic = new Topic { Name = "Activity Logging in Workgroup Environment", Id = "SE_371", Instructions = "Audit controls are required even in a workgroup environment.  Please enter below the alternative method used to achieve activity logging.  Leave blank if no method is currently implemented.", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(topic);
            }

            // should account logon events be audited?
            // user level auditing is required

            if (category != null)
            {
                bool foundNoAuditing = false;
                // Rows are grouped by policy name. Only the 'Audit Logon Events' group, compared
                // upper-cased, can set the flag.
                Dictionary<string, List<PolicySettingRow>> rows = sa.GetAuditPolicyRows();
                foreach (string policyname in rows.Keys)
                {
                    List<PolicySettingRow> rowsForPolicy = rows[policyname];
                    foreach (PolicySettingRow row in rowsForPolicy)
                    {
                        if (policyname.ToUpper() == "AUDIT LOGON EVENTS")
                        {
                            // Setting text is compared upper-cased, so 'No auditing' and 'NO
                            // AUDITING' both count. Any other value, such as 'Success', leaves the
                            // flag unchanged.
                            if (row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED")
                            {
                                foundNoAuditing = true;
                                // This break leaves only the row loop. The check after that loop
                                // ends the policy loop too, so scanning stops at the first hit.
                                break;
                            }
                        }
                    }
                    if (foundNoAuditing)
                    {
                        break;
                    }
                }

                if (foundNoAuditing)
                {
                    Topic topic = new Topic { Name = "Alternative Activity Logging Method", Id = "SE_372", Instructions = "User level auditing is required. Please enter below the alternative method used to achieve activity logging. Leave blank if no method is currently implemented.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(topic);
                }

                // should password policy be same for all computers and users?
                Dictionary<string, int> consistency = sa.GetPolicyConsistency();
                // The indexer throws KeyNotFoundException if GetPolicyConsistency returns no
                // 'Password Policy' entry. Any value other than exactly 100, for example 80, adds
                // SE_373.
                int passwordConsistency = consistency["Password Policy"];
                if (passwordConsistency != 100)
                {
                    Topic topic = new Topic { Name = "Inconsistent Password Policy", Id = "SE_373", Instructions = "Explain why having inconsistent password policies in the environment is required for proper operation and does not present a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(topic);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the category of enabled accounts with no activity in the 30 days before the run
        /// date (c5), covering domain users and local accounts. Accounts the user identification
        /// worksheet already classified with one of six responses are skipped: domain users by
        /// their USER-tagged ids and local accounts by their LOCAL-tagged ids. Each remaining stale
        /// account becomes a FORMERUSERS topic. When the last-login date cannot be evaluated, the
        /// account is listed anyway.
        /// </summary>
        private static Category GetPotentialFormerEnabledUserCategory(AssessmentData ad, Survey userIdentificationWorksheet)
        {
            Category category = new Category { Enabled = true, Name = "Potential Former Employee and Former Vendors with Enabled Accounts", Id = "c5" };

            // Get valid service accounts
            List<int> serviceAccountIds = new List<int>();
            List<int> genericAccountIds = new List<int>();
            List<int> genericLocalAccountIds = new List<int>();

            // Get user choices for users, this list represents enabled users of all kinds, but not generic, local or service accounts
            foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
            {
                // Every classified topic must have at least three tags. Tags[0] and Tags[2] are
                // read without a count check, so a shorter list throws
                // ArgumentOutOfRangeException, which is not caught.
                if (t.Response == "Service Account" || t.Response == "Employee - ePHI authorization" ||
                    t.Response == "Employee - no ePHI authorization" || t.Response == "Vendor - ePHI authorization" ||
                    t.Response == "Vendor - no ePHI authorization" || t.Response == "Generic Account")
                {
                    int id = Convert.ToInt32(t.Tags[0]);
                    string accountType = t.Tags[2];
                    // Despite the list's name, serviceAccountIds collects every USER-tagged id
                    // with any of the six responses, employees and vendors included. NO DOMAIN ids
                    // go to genericAccountIds and LOCAL ids go to genericLocalAccountIds.
                    if (accountType == "USER" && !serviceAccountIds.Contains(id))
                    {
                        serviceAccountIds.Add(id);
                    }
                    else if (accountType == "NO DOMAIN" && !genericAccountIds.Contains(id))
                    {
                        genericAccountIds.Add(id);
                    }
                    else if (accountType == "LOCAL" && !genericLocalAccountIds.Contains(id))
                    {
                        genericLocalAccountIds.Add(id);
                    }
                }
            }

            // find all enabled users
            // first collect all users from all domains.  
            // can't use computer domain, since a user can logon from outside their domain to any domain.
            // so we must collect enabled users in all domains

            foreach (SqlDomain domain in ad.GetDomains())
            {
                string domainName = domain.name;
                List<User> users = ad.GetEnabledUsersForDomain(domain.id);
                // Domain users already classified on the worksheet are skipped, so only
                // unclassified enabled users can be listed.
                foreach (User user in users)
                {
                    // if user id is in service account list, skip
                    if (serviceAccountIds.Contains(user.Id))
                    {
                        continue;
                    }

                    // The Enabled text must equal 'enabled' exactly, in lower case. Other values
                    // skip the user even though it came from the enabled-users query.
                    if (user.Enabled == "enabled")
                    {
                        bool canAdd = false;
                        try
                        {
                            // Example: a best last login 45 days before ad.runDate, plus 30 days,
                            // still falls 15 days before it, so the user is listed. A login 20
                            // days before the run date is not listed.
                            if (user.GetBestLastLogin().AddDays(30) < ad.runDate)
                            {
                                canAdd = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception, for example from GetBestLastLogin or from AddDays
                            // overflowing near DateTime.MaxValue, adds the user instead of
                            // dropping it.
                            canAdd = true;
                        }
                        if (canAdd)
                        {
                            string userText = domainName + "\\" + user.UserName;
                            // Tags hold the user id, its Enabled text and the kind USER.
                            Topic t = new Topic
                            {
                                Name = userText,
                                Instructions = "This account was found to not have activity in the last 30 days.  Enter reason the user account has been inactive is not a security risk.",
                                Id = "FORMERUSERS",
                                Style = SurveyHelper.TopicStyle.FreeForm,
                                Tags = new List<string>() { user.Id + "", user.Enabled, "USER" }
                            };
                            category.Topics.Add(t);
                        }
                    }
                }
            }

            // get list of enabled local accounts
            // per HIPAA-252 add LastLogon to local accounts report, and use it in Potential Former Enabled User report
            // per HIPAA-252 after analysis, create new alg:  if something doesn't exist assume it is to be added unless we can find specifically why not
            List<LocalAccount> localaccounts = ad.GetLocalAccounts();
            foreach (LocalAccount localaccount in localaccounts)
            {
                // Only local accounts the worksheet marked with a LOCAL tag are skipped; domain
                // user marks do not affect local accounts.
                if (genericLocalAccountIds.Contains(localaccount.Id))
                {
                    continue;
                }

                if (!localaccount.Disabled)
                {
                    bool canAdd = false;
                    try
                    {
                        // The same 30-day rule as for domain users is applied to the local
                        // account's LastLogon; an exception again counts as stale.
                        if (localaccount.LastLogon.AddDays(30) < ad.runDate)
                        {
                            canAdd = true;
                        }
                    }
                    catch (Exception e)
                    {
                        canAdd = true;
                    }
                    if (canAdd)
                    {
                        // There is one computer lookup per stale account. An account whose
                        // ComputerId matches no computer produces no topic, and each matching name
                        // produces one 'COMPUTER\account' topic.
                        Dictionary<string, int> computerdictionary = ad.GetComputers("id = " + localaccount.ComputerId);

                        foreach (string computerName in computerdictionary.Keys)
                        {
                            string userText = computerName + "\\" + localaccount.Name;

                            // Inside this branch Disabled is false, so the second tag is always
                            // 'enabled'. The kind tag is LOCAL.
                            Topic t = new Topic
                            {
                                Name = userText,
                                Instructions = "This account was found to not have activity in the last 30 days.  Enter reason the user account has been inactive is not a security risk.",
                                Id = "FORMERUSERS",
                                Style = SurveyHelper.TopicStyle.FreeForm,
                                Tags = new List<string>() { localaccount.Id + "", localaccount.Disabled ? "disabled" : "enabled", "LOCAL" }
                            };
                            category.Topics.Add(t);
                        }


                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the category of enabled domain users whose password never expires (c6). Users the
        /// worksheet marked Service Account with kind USER are skipped. A user qualifies when
        /// PwdExpires reads FALSE in any case, and gets a NEVEREXPIRE topic named 'DOMAIN / user'.
        /// Its tag list starts with the domain id, then the user id.
        /// </summary>
        private static Category GetUserAccountsThatNeverExpireCategory(AssessmentData ad, Survey userIdentificationWorksheet)
        {
            Category category = new Category { Enabled = true, Name = "User Accounts with Passwords Set to Never Expire", Id = "c6" };

            // Get valid service accounts
            List<int> serviceAccountIds = new List<int>();
            foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
            {
                if (t.Response == "Service Account" && t.Tags.Count > 0)
                {
                    int id = Convert.ToInt32(t.Tags[0]);
                    // Tags.Count > 0 guards only Tags[0]; a Service Account topic with fewer than
                    // three tags throws here.
                    string accountType = t.Tags[2];
                    if (accountType == "USER")
                    {
                        if (!serviceAccountIds.Contains(id))
                        {
                            serviceAccountIds.Add(id);
                        }
                    }
                }
            }

            // find all enabled users
            // first collect all users from all domains.  
            // can't use computer domain, since a user can logon from outside their domain to any domain.
            // so we must collect enabled users in all domains

            foreach (SqlDomain domain in ad.GetDomains())
            {
                string domainName = domain.name;
                List<User> users = ad.GetEnabledUsersForDomain(domain.id);
                foreach (User user in users)
                {
                    // if user id is in service account list, skip
                    if (serviceAccountIds.Contains(user.Id))
                    {
                        continue;
                    }

                    // A null PwdExpires throws on ToUpper. Values such as 'True' or an empty
                    // string leave the user out.
                    if (user.PwdExpires.ToUpper() == "FALSE")
                    {
                        string userText = domainName + " / " + user.UserName;
                        Topic t = new Topic
                        {
                            Name = userText,
                            Instructions = "This account has password set to never expire.  Enter reason the user account is not a security risk.",
                            Id = "NEVEREXPIRE",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { domain.id + "", user.Id + "" }
                        };
                        category.Topics.Add(t);
                    }
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Data Center' category (c7). Answers are OR-combined over all onsite surveys:
        /// any survey answering YES to OSS_DC1000 sets colocation use, and any survey answering YES
        /// to OSS_DC1001 sets BAA coverage. A single SE_DC101 topic is added only when colocation
        /// is used and no survey reports a BAA. With one survey saying colocation YES and another
        /// saying BAA YES, no topic is added.
        /// </summary>
        private static Category GetDataCenterCategory(List<Survey> onsiteSurveys)
        {
            Category category = new Category { Enabled = true, Name = "Data Center", Id = "c7" };

            bool useColocationCenter = false;
            bool baaForColocationCenter = false;

            // ask for each one
            foreach (Survey v in onsiteSurveys)
            {
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_DC1000").ToUpper() == "YES")
                {
                    useColocationCenter = true;
                }

                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_DC1001").ToUpper() == "YES")
                {
                    baaForColocationCenter = true;
                }
            }

            if (useColocationCenter && !baaForColocationCenter)
            {
                Topic t = new Topic { Name = "Lack of Business Associate Agreement with Data Center", Id = "SE_DC101", Instructions = "Explain why a BAA is not needed for the Data Center or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Remote Access Cloud Services' category (c8). For each known remote-access
        /// service it finds computers whose applications or services match the lower-case search
        /// terms and adds one SE_RA100 topic per such computer. After all of those, it adds one
        /// SE_RA101 Business Associate Agreement topic per detected service. A service found on no
        /// computer adds nothing.
        /// </summary>
        private static Category GetRemoteAccessCloudServiceCategory(AssessmentData ad)
        {
            // Keys are the display names used in topic names and tags; values are the search terms
            // passed to GetComputerIdsWithApplicationOrService.
            Dictionary<string, List<string>> searchDictionary = new Dictionary<string, List<string>>();
            searchDictionary.Add("LogMeIn", new List<string>() { "logmein" });
            searchDictionary.Add("TeamViewer", new List<string>() { "teamviewer" });
            searchDictionary.Add("ScreenConnect", new List<string>() { "screenconnect" });
            searchDictionary.Add("Join.Me", new List<string>() { "join.me" });

            Category category = new Category { Enabled = true, Name = "Remote Access Cloud Services", Id = "c8" };
            List<string> detected_services = new List<string>();

            foreach (string key in searchDictionary.Keys)
            {
                List<int> computers = ad.GetComputerIdsWithApplicationOrService(searchDictionary[key]);
                if (computers.Count > 0)
                {
                    detected_services.Add(key);

                    foreach (int computerId in computers)
                    {
                        Dictionary<string, int> computerdictionary = ad.GetComputers("id=" + computerId);
                        // computerText keeps the last name returned. It stays empty when the id
                        // matches no computer, leaving a double space before ' - Explanation of
                        // Use' in the topic name.
                        string computerText = string.Empty;
                        foreach (string computerName in computerdictionary.Keys)
                        {
                            computerText = computerName;
                        }
                        // Tags hold the computer id and then the service key.
                        Topic t = new Topic
                        {
                            Name = key + ON_WORKSTATION + computerText + " - Explanation of Use",
                            Instructions = "Enter the purpose for using the service below.",
                            Id = "SE_RA100",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { computerId + "", key }
                        };
                        category.Topics.Add(t);
                    }
                }
            }

            // A second pass places all BAA topics after every per-computer topic, one per detected
            // service, in detection order.
            foreach (string key in detected_services)
            {
                Topic t = new Topic
                {
                    Name = key + " - Business Associate Agreement",
                    Instructions = "Enter YES if you have a BAA, NO otherwise. If a BAA is not required, enter NA.",
                    Id = "SE_RA101",
                    Style = SurveyHelper.TopicStyle.FreeForm,
                    Tags = new List<string>() { key }
                };
                category.Topics.Add(t);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Cloud-based Sync Folder Services' category (c9) with the same two-pass
        /// scheme as the remote access category: one SE_SF100 topic per computer where the service
        /// is found, then one SE_SF101 BAA topic per detected service. The search dictionary holds
        /// a single service, so at most one BAA topic is added.
        /// </summary>
        private static Category GetCloudBaseSyncFolderCategory(AssessmentData ad)
        {
            Category category = new Category { Enabled = true, Name = "Cloud-based Sync Folder Services", Id = "c9" };
            Dictionary<string, List<string>> searchDictionary = new Dictionary<string, List<string>>();
            searchDictionary.Add("DropBox", new List<string>() { "dropbox" });
            List<string> detected_services = new List<string>();

            foreach (string key in searchDictionary.Keys)
            {
                List<int> computers = ad.GetComputerIdsWithApplicationOrService(searchDictionary[key]);
                if (computers.Count > 0)
                {
                    detected_services.Add(key);
                    foreach (int computerId in computers)
                    {
                        Dictionary<string, int> computerdictionary = ad.GetComputers("id=" + computerId);
                        // As in the remote access category, an id with no matching computer leaves
                        // the computer name empty in the topic.
                        string computerText = string.Empty;
                        foreach (string computerName in computerdictionary.Keys)
                        {
                            computerText = computerName;
                        }
                        Topic t = new Topic
                        {
                            Name = key + ON_WORKSTATION + computerText + " - Explanation of Use",
                            Instructions = "Enter the purpose for using the service below.",
                            Id = "SE_SF100",
                            Style = SurveyHelper.TopicStyle.FreeForm,
                            Tags = new List<string>() { computerId + "", key }
                        };
                        category.Topics.Add(t);
                    }
                }
            }

            foreach (string key in detected_services)
            {
                Topic t = new Topic
                {
                    Name = key + " - Business Associate Agreement",
                    Instructions = "Enter YES if you have a BAA, NO otherwise. If a BAA is not required, enter NA.",
                    Id = "SE_SF101",
                    Style = SurveyHelper.TopicStyle.FreeForm,
                    Tags = new List<string>() { key }
                };
                category.Topics.Add(t);
            }


            return category;
        }


        /// <summary>
        /// Builds the 'External Firewall' category (c10). Unlike the data center check, each onsite
        /// survey answering YES to OSS_FW1000 adds its own SE_FW100 topic, so two such surveys give
        /// two identical 'Firewall Model' topics.
        /// </summary>
        private static Category GetExternalFirewallCategory(List<Survey> onsiteSurveys)
        {
            Category category = new Category { Enabled = true, Name = "External Firewall", Id = "c10" };

            // get unmanaged firewall state
            foreach (Survey v in onsiteSurveys)
            {
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_FW1000").ToUpper() == "YES")
                {
                    Topic t = new Topic { Name = "Firewall Model", Id = "SE_FW100", Instructions = "Enter the firewall brand and model numbers (one per line).", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Office Environment' category (c11): one SE_TP1003 topic for each onsite
        /// survey whose OSS_TP1003 answer, upper-cased, is YES.
        /// </summary>
        private static Category GetOfficeEnvironmentCategory(List<Survey> onsiteSurveys)
        {
            Category category = new Category { Enabled = true, Name = "Office Environment", Id = "c11" };

            foreach (Survey v in onsiteSurveys)
            {
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_TP1003").ToUpper() == "YES")
                {
                    Topic t = new Topic { Name = "Retired/Decommissioned/Failed Systems or Storage Devices", Id = "SE_TP1003", Instructions = "Enter reason the retired/decommissioned/failed systems or storage devices do not present a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Wireless' category (c12), evaluated separately for each onsite survey. A
        /// survey that reports a guest network (OSS_WIFI1000) that is also on the corporate network
        /// (OSS_WIFI1001) adds SE_WIFI1001. Every Wi-Fi scan is then searched for open or WEP
        /// networks, and one SE_WIFI1002 topic is added per distinct SSID. Because the scan search
        /// sits inside the survey loop, N onsite surveys repeat the SSID topics N times, and with
        /// no onsite surveys no scan is examined.
        /// </summary>
        private static Category GetWirelessCategory(List<Survey> onsiteSurveys, List<WifiScan> wifiScans)
        {
            Category category = new Category { Enabled = true, Name = "Wireless", Id = "c12" };

            foreach (Survey v in onsiteSurveys)
            {
                // The flags are reset for each survey, so the guest-network condition must hold
                // within a single survey.
                bool guestNetwork = false;
                bool guestNetworkOnCorpNetwork = false;

                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_WIFI1000").ToUpper() == "YES")
                {
                    guestNetwork = true;
                }
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_WIFI1001").ToUpper() == "YES")
                {
                    guestNetworkOnCorpNetwork = true;
                }

                if (guestNetwork & guestNetworkOnCorpNetwork)
                {
                    Topic t = new Topic { Name = "Guest Wireless on Same Network as ePHI", Id = "SE_WIFI1001", Instructions = "Enter reason having the guest wireless access on the same network as ePHI does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t);
                }

                List<string> foundSsids = new List<string>();
                foreach (WifiScan wifiScan in wifiScans)
                {
                    foreach (WifiInterface wifiNetwork in wifiScan.interfaceList)
                    {
                        foreach (WifiNetwork wifiNw in wifiNetwork.networkList)
                        {
                            // Matching is a lower-case substring test: 'Open' and 'WEP' qualify,
                            // while 'WPA2-Personal' does not.
                            if (wifiNw.encryptionType.ToLower().IndexOf("open") >= 0 || wifiNw.encryptionType.ToLower().IndexOf("wep") >= 0)
                            {
                                // The duplicate test uses the SSID as received, before the rename
                                // below.
                                if (foundSsids.Contains(wifiNw.ssid))
                                {
                                    continue;
                                }

                                // An empty or null SSID is rewritten to '<blank>' on the scan
                                // object itself, so the change is visible to anything reading
                                // wifiScans afterwards.
                                if (String.IsNullOrEmpty(wifiNw.ssid)) wifiNw.ssid = "<blank>";

                                foundSsids.Add(wifiNw.ssid);
                            }
                        }
                    }
                }

                foreach (string ssid in foundSsids)
                {
                    Topic t = new Topic { Name = "Insecure Wireless - " + ssid, Id = "SE_WIFI1002", Instructions = "Enter reason insecure wireless access through this SSID does not pose a security risk. Indicate if your staff is properly trained not to connect to this SSID.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t);
                }
            }
            return category;
        }

        /// <summary>
        /// Builds the 'Fax' category (c13), separately for each onsite survey. Sending counts as
        /// electronic when the OSS_FAX1000 choice contains 'ELECTRONIC FAX SERVICE' in any case,
        /// and it is covered when any of OSS_FAX1000BA_0 to OSS_FAX1000BA_4 is YES. Receiving uses
        /// the OSS_FAX1001 topics the same way. Each uncovered direction adds one topic: SE_FAX1000
        /// for sending and SE_FAX1001 for receiving.
        /// </summary>
        private static Category GetFaxCategory(List<Survey> onsiteSurveys)
        {
            Category category = new Category { Enabled = true, Name = "Fax", Id = "c13" };

            foreach (Survey v in onsiteSurveys)
            {
                bool usingEFaxSend = false;
                bool usingBAAForEFaxSend = false;
                bool usingEFaxReceive = false;
                bool usingBAAForEFaxReceive = false;


                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_FAX1000").ToUpper().Contains("ELECTRONIC FAX SERVICE"))
                {
                    usingEFaxSend = true;
                }

                // Five BAA answer slots, suffixes 0 through 4, are checked; one YES among them is
                // enough.
                for (int i = 0; i < 5; i++)
                {
                    if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_FAX1000BA_" + i).ToUpper() == "YES")
                    {
                        usingBAAForEFaxSend = true;
                    }
                }

                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_FAX1001").ToUpper().Contains("ELECTRONIC FAX SERVICE"))
                {
                    usingEFaxReceive = true;
                }

                for (int i = 0; i < 5; i++)
                {
                    if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_FAX1001BA_" + i).ToUpper() == "YES")
                    {
                        usingBAAForEFaxReceive = true;
                    }
                }


                if (usingEFaxSend && !usingBAAForEFaxSend)
                {
                    Topic t1 = new Topic { Name = "Lack of Business Associate Agreement with eFax Sending Service", Id = "SE_FAX1000", Instructions = "Explain why a BAA is not needed for the eFax Sending Service or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t1);
                }

                if (usingEFaxReceive && !usingBAAForEFaxReceive)
                {
                    Topic t2 = new Topic { Name = "Lack of Business Associate Agreement with eFax Receiving Service", Id = "SE_FAX1001", Instructions = "Explain why a BAA is not needed for the eFax Receiving Service or leave blank if no reason exists.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t2);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Endpoint Protection' category (c15) by checking anti-virus and anti-spyware
        /// on each included computer. Product data for all computers is fetched once up front and
        /// handed to GetEndpointSoftware per computer, which fills the enabled and updated lists.
        /// Each computer can get up to six SE_EPP1000 topics named 'domain / computer', and Tags[1]
        /// holds the finding text that tells them apart. When WMI did not work and no product was
        /// found, nothing is reported for that computer.
        /// </summary>
        private static Category GetEndpointProtectionCategory(AssessmentData ad, string[] savedServices)
        {
            var av_setting_dictionary = ad.GetSecurityCenterProducts();

            var service_av_settings_dictionary = ad.GetAllSecurityCenterServiceProducts();



            Category category = new Category { Enabled = true, Name = "Endpoint Protection", Id = "c15" };
            if (ad != null)
            {
                long start1 = DateTime.Now.Ticks;
                // The filter 'id > 0' selects every stored computer with a positive id.
                var computerIdList = ad.GetComputerIds("id > 0");
                long end1 = DateTime.Now.Ticks;
                TimeSpan getComputerIds = new TimeSpan(end1 - start1);

                foreach (int computerid in computerIdList)
                {
                    long start2 = DateTime.Now.Ticks;
                    Computer computer = ad.GetComputerDetails(computerid, AssessmentData.ComputerParts.Base);
                    long end2 = DateTime.Now.Ticks;


                    long start3 = DateTime.Now.Ticks;

                    // Computers that Include rejects for the run date are skipped before any
                    // product lookup.
                    if (!computer.Include(ad.runDate))
                    {
                        continue;
                    }
                    long end3 = DateTime.Now.Ticks;

                    string domain = computer.LocalDomain;
                    bool wmiWorks = computer.WmiWorks;
                    string computerName = computer.Name;

                    List<SecurityCenter> enabledSoftware = new List<SecurityCenter>();
                    List<SecurityCenter> enabledAntiSpyWare = new List<SecurityCenter>();
                    List<SecurityCenter> updatedSoftware = new List<SecurityCenter>();
                    List<SecurityCenter> updatedAntiSpyWareSoftware = new List<SecurityCenter>();

                    Dictionary<string, List<SecurityCenter>> software_dictionary;

                    long start4 = DateTime.Now.Ticks;

                    // A computer missing from the fetched product map gets a placeholder with keys
                    // s, v, f and b, each holding an empty list, instead of a missing entry.
                    if (av_setting_dictionary.ContainsKey(computerid))
                    {
                        software_dictionary = av_setting_dictionary[computerid];
                    }
                    else
                    {
                        software_dictionary = new Dictionary<string, List<SecurityCenter>>();
                        software_dictionary.Add("s", new List<SecurityCenter>());
                        software_dictionary.Add("v", new List<SecurityCenter>());
                        software_dictionary.Add("f", new List<SecurityCenter>());
                        software_dictionary.Add("b", new List<SecurityCenter>());

                    }

                    SortedDictionary<string, ServiceProduct> service_software_dictionary;

                    // A computer with no service product entry gets an empty sorted dictionary
                    // rather than null.
                    if (service_av_settings_dictionary.ContainsKey(computerid))
                    {
                        service_software_dictionary = service_av_settings_dictionary[computerid];
                    }
                    else
                    {
                        service_software_dictionary = new SortedDictionary<string, ServiceProduct>();
                    }

                    ad.GetEndpointSoftware(computerid, ref enabledSoftware, ref enabledAntiSpyWare, ref updatedSoftware, ref updatedAntiSpyWareSoftware, software_dictionary, service_software_dictionary, savedServices);

                    long end4 = DateTime.Now.Ticks;

                    // 'Not installed' needs both an empty enabled list and working WMI. With WMI
                    // failing and nothing found, neither branch runs.
                    if (enabledSoftware.Count == 0 & wmiWorks)
                    {
                        Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-virus is not installed on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                        t.Tags = new List<string>() { computerid + "", "Anti-virus is not installed." };
                        category.Topics.Add(t);
                    }
                    else if (enabledSoftware.Count > 0)
                    {
                        bool isEnabled = false;
                        bool isUpToDate = false;
                        foreach (SecurityCenter sc in enabledSoftware)
                        {
                            // One product reporting IsEnabled 'True', in exact case, marks the
                            // computer enabled. UpToDate 'True' or 'N/A' from any one product
                            // counts as up to date. Example: one product that is enabled but
                            // outdated plus another that is disabled but current gives no topics.
                            if (sc.IsEnabled == "True") isEnabled = true;
                            if (sc.UpToDate == "True" || sc.UpToDate == "N/A") isUpToDate = true;
                        }
                        if (!isEnabled)
                        {
                            Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-virus is not enabled on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                            t.Tags = new List<string>() { computerid + "", "Anti-virus is not enabled." };
                            category.Topics.Add(t);
                        }
                        if (!isUpToDate)
                        {
                            Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-virus is not up-to-date on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                            t.Tags = new List<string>() { computerid + "", "Anti-virus is not updated." };
                            category.Topics.Add(t);
                        }

                        long still_stuff = DateTime.Now.Ticks;

                        TimeSpan ts2 = new TimeSpan(end2 - start2);
                        TimeSpan ts3 = new TimeSpan(end3 - end2);
                        TimeSpan ts3a = new TimeSpan(start4 - start3);
                        TimeSpan ts4 = new TimeSpan(end4 - start4);
                        TimeSpan ts89 = new TimeSpan(still_stuff - end4);

                    }

                    // Anti-spyware is judged by the same rules on its own lists, so one computer
                    // can be reported for both kinds.
                    if (enabledAntiSpyWare.Count == 0 & wmiWorks)
                    {
                        Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-spyware is not installed on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                        t.Tags = new List<string>() { computerid + "", "Anti-spyware is not installed." };
                        category.Topics.Add(t);
                    }
                    else if (enabledAntiSpyWare.Count > 0)
                    {
                        bool isEnabled = false;
                        bool isUpToDate = false;
                        foreach (SecurityCenter sc in enabledAntiSpyWare)
                        {
                            if (sc.IsEnabled == "True") isEnabled = true;
                            if (sc.UpToDate == "True" || sc.UpToDate == "N/A") isUpToDate = true;
                        }
                        if (!isEnabled)
                        {
                            Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-spyware is not enabled on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                            t.Tags = new List<string>() { computerid + "", "Anti-spyware is not enabled." };
                            category.Topics.Add(t);
                        }
                        if (!isUpToDate)
                        {
                            Topic t = new Topic { Name = domain + " / " + computerName, Id = "SE_EPP1000", Instructions = "Anti-spyware is not up-to-date on this computer. Please explain why this does not pose a security risk.", Style = SurveyHelper.TopicStyle.FreeForm };
                            t.Tags = new List<string>() { computerid + "", "Anti-spyware is not updated." };
                            category.Topics.Add(t);
                        }
                    }


                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Miscellaneous' category (c16). For each onsite survey, free hosted email
        /// (OSS_EMAIL1000 YES) without a BAA (OSS_EMAIL1000BA not YES) adds one SE_MISC1 topic.
        /// </summary>
        private static Category GetMiscellaneousCategory(List<Survey> onsiteSurveys)
        {
            Category category = new Category { Enabled = true, Name = "Miscellaneous", Id = "c16" };

            foreach (Survey v in onsiteSurveys)
            {
                bool FreeHostedEmailExists = false;
                bool BAAForHostedEmailExists = false;

                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_EMAIL1000").ToUpper() == "YES")
                {
                    FreeHostedEmailExists = true;
                }
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(v, "OSS_EMAIL1000BA").ToUpper() == "YES")
                {
                    BAAForHostedEmailExists = true;
                }

                if (FreeHostedEmailExists && !BAAForHostedEmailExists)
                {
                    Topic t = new Topic { Name = "Use of Free Hosted Email", Id = "SE_MISC1", Instructions = "Explain why use of free hosted email does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm };
                    category.Topics.Add(t);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Group Policy Exceptions' category from each computer's password and account
        /// lockout policy rows; the category gets no Id and its Enabled stays at the default. The
        /// '...NotCorrect' flags start true, a bad setting on any computer clears them, and a
        /// cleared flag adds a topic. lockoutPolicyNotEnabled works the other way round and adds a
        /// topic when set. Password complexity is aggregated in reverse: one computer with it
        /// Enabled suppresses SE_GPE1, so an empty computer list adds SE_GPE1 and nothing else.
        /// </summary>
        private static Category GetGroupPolicyCategory(SecurityAssessment sa)
        {
            Category category = new Category { Name = "Group Policy Exceptions" };
            bool passwordHistoryNotCorrect = true;
            bool passwordComplexityNotCorrect = true;
            bool passwordLengthNotCorrect = true;
            bool passwordAgeNotCorrect = true;
            bool lockoutPolicyNotEnabled = false;
            bool foundComplexityRequired = false;

            // look through all computers and collect all password policy
            foreach (ComputerSecurityAssessment computerSecurityAssessment in sa.ComputerList)
            {
                // A fresh dictionary per computer collects both policies' rows through the two ref
                // calls, keyed by policy name.
                Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(computerSecurityAssessment.computerName, computerSecurityAssessment.passwordPolicy, ref rows);
                sa.GetPolicySettingRows(computerSecurityAssessment.computerName, computerSecurityAssessment.accountLockoutPolicy, ref rows);

                foreach (string policyname in rows.Keys)
                {
                    List<PolicySettingRow> rowsForPolicy = rows[policyname];
                    foreach (PolicySettingRow row in rowsForPolicy)
                    {
                        if (policyname.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // A 'NOT DEFINED' setting clears passwordHistoryNotCorrect, which adds
                            // SE_GPE2 ('Password History Not Enabled').
                            if (row.setting.ToUpper() == "NOT DEFINED")
                            {
                                passwordHistoryNotCorrect = false;
                                // This break leaves only the current policy's row loop; other
                                // policies and other computers are still scanned.
                                break;
                            }
                            else
                            {
                                // Numeric settings are read from their first space-separated word.
                                // A first word that is not a number, such as 'Disabled', throws,
                                // and the empty catch ignores the row.
                                string[] split = row.setting.Split(new char[] { ' ' });
                                if (split.Length > 0)
                                {
                                    try
                                    {
                                        int count = Convert.ToInt32(split[0]);
                                        // A history count below six, for example '5 passwords
                                        // remembered', clears passwordComplexityNotCorrect, which
                                        // adds SE_GPE3 titled 'Password History less than Six
                                        // Passwords'.
                                        if (count < 6)
                                        {
                                            passwordComplexityNotCorrect = false;
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (policyname.ToUpper() == "MINIMUM PASSWORD LENGTH")
                        {
                            string[] split = row.setting.Split(new char[] { ' ' });
                            if (split.Length > 0)
                            {
                                try
                                {
                                    int count = Convert.ToInt32(split[0]);
                                    // Example: '7 characters' is below eight and adds SE_GPE4,
                                    // while '8 characters' passes.
                                    if (count < 8)
                                    {
                                        passwordLengthNotCorrect = false;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (policyname.ToUpper() == "MAXIMUM PASSWORD AGE")
                        {
                            string[] split = row.setting.Split(new char[] { ' ' });
                            if (split.Length > 0)
                            {
                                try
                                {
                                    int count = Convert.ToInt32(split[0]);
                                    // A maximum age over 90 days, or 0, adds SE_GPE5: '180 days'
                                    // and '0' are flagged, while '42 days' passes.
                                    if (count > 90 || count == 0)
                                    {
                                        passwordAgeNotCorrect = false;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (policyname.ToUpper() == "ACCOUNT LOCKOUT DURATION" || policyname.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD" || policyname.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER")
                        {
                            // Any of the three lockout settings reading Disabled, Not Applicable
                            // or exactly '0' on any computer adds SE_GPE6.
                            if (row.setting.ToUpper() == "DISABLED" || row.setting.ToUpper() == "NOT APPLICABLE" || row.setting == "0")
                            {
                                lockoutPolicyNotEnabled = true;
                                break;
                            }
                        }
                        else if (policyname.ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                        {
                            // Only 'ENABLED', compared upper-cased, counts. 'Disabled' or 'Not
                            // Defined' on every computer adds SE_GPE1.
                            if (row.setting.ToUpper() == "ENABLED")
                            {
                                foundComplexityRequired = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (!foundComplexityRequired)
            {
                Topic t = new Topic { Id = "SE_GPE1", Instructions = "Explain if an alternative policy or means for ensuring complex passwords is employed.", Name = "Default Policy - Password Complexity Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }
            if (!passwordHistoryNotCorrect)
            {
                Topic t = new Topic { Id = "SE_GPE2", Instructions = "Explain if an alternative policy or means for ensuring password history requirement is employed.", Name = "Default Policy - Password History Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }
            if (!passwordComplexityNotCorrect)
            {
                Topic t = new Topic { Id = "SE_GPE3", Instructions = "Explain if an alternative policy or means for ensuring password history requirement is employed.", Name = "Default Policy - Password History less than Six Passwords", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }
            if (!passwordLengthNotCorrect)
            {
                Topic t = new Topic { Id = "SE_GPE4", Instructions = "Explain if an alternative policy or means for ensuring password length requirement is employed.", Name = "Default Policy - Password Length Too Short", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }
            if (!passwordAgeNotCorrect)
            {
                Topic t = new Topic { Id = "SE_GPE5", Instructions = "Explain if an alternative policy or means for ensuring password age requirement is employed.", Name = "Default Policy - Password Age Not Enforced", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }
            if (lockoutPolicyNotEnabled)
            {
                Topic t = new Topic { Id = "SE_GPE6", Instructions = "Explain if an alternative policy or means for ensuring account lockout requirement is employed.", Name = "Default Policy - Account Lockout Not Enabled", Style = SurveyHelper.TopicStyle.FreeForm };
                category.Topics.Add(t);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Potential Generic User Access to ePHI Share' category, which gets no Id.
        /// Generic users are enabled domain users that IsGeneric flags, minus worksheet service
        /// accounts and names containing ADMINISTRATOR. For each of them, the shares of the user's
        /// domain hosted on an ePHI computer are checked: the share ACL and then the folder ACL
        /// must each leave the user some allowed right after denials are removed. Every share
        /// passing both checks and having a Path becomes one POTENTIALGENERICWITHEPHI topic, tagged
        /// with the user id, share label and domain.
        /// </summary>
        private static Category GetPotentialGenericUserAccessToEphiShareCategory(AssessmentData data, Survey computerIdentificationWorksheet, Survey userIdentificationWorksheet)
        {
            Category category = new Category { Name = "Potential Generic User Access to ePHI Share" };

            // HIPAA-55 remove service accounts from exceptions
            // build domain list with all valid service accounts
            List<int> serviceAccountIds = new List<int>();
            foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
            {
                // Any Service Account topic with a tag excludes its id, whatever its Tags[2] kind.
                if (t.Response == "Service Account" && t.Tags.Count > 0)
                {
                    int id = Convert.ToInt32(t.Tags[0]);
                    if (!serviceAccountIds.Contains(id))
                    {
                        serviceAccountIds.Add(id);
                    }
                }
            }

            List<User> generaicUsers = new List<User>();
            foreach (SqlDomain domain in data.GetDomains())
            {
                List<User> users = data.GetEnabledUsersForDomain(domain.id);
                if (users.Count > 0)
                {
                    foreach (User user in users)
                    {
                        // to handle service account condition:
                        // if a user is in the 'service accounts' list, skip it
                        if (serviceAccountIds.Contains(user.Id)) continue;

                        // Only the IsGeneric heuristic is used here; worksheet Generic Account
                        // marks do not add users.
                        if (IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName))
                        {
                            generaicUsers.Add(user);
                        }
                    }
                }
            }

            List<string> computersWithEphi = new List<string>();
            // ePHI computers come from the non-tabular CI_1000 topics only, stored as upper-cased
            // names. A topic whose tag is not numeric or whose lookup throws is skipped.
            foreach (Topic t in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
            {
                if (t.Tags.Count == 0) continue;

                try
                {
                    if (t.GetSelectedChoice() != "Has ePHI") continue;
                    int id = Convert.ToInt32(t.Tags[0]);
                    Dictionary<string, int> computerDictionary = data.GetComputers(" id = " + id);
                    foreach (string computername in computerDictionary.Keys)
                    {
                        if (!computersWithEphi.Contains(computername.ToUpper()))
                        {
                            computersWithEphi.Add(computername.ToUpper());
                        }
                    }
                }
                catch (Exception e)
                {
                    // do nothing
                }
            }

            Dictionary<int, User> genericUsersWithEphi = new Dictionary<int, User>();
            Dictionary<int, List<string>> sharesWithEphiAccessForUser = new Dictionary<int, List<string>>();
            // Shares are cached per domain id, so each domain's share list is fetched once.
            Dictionary<int, List<Share>> sharesForDomain = new Dictionary<int, List<Share>>();
            foreach (User user in generaicUsers)
            {
                // The try covers the whole user. An exception on any share silently drops that
                // user's remaining shares, while shares already recorded stay.
                try
                {
                    // Names containing ADMINISTRATOR in any case are skipped, which also covers
                    // names such as 'LocalAdministrator'.
                    if (user.UserName.ToUpper().Contains("ADMINISTRATOR"))
                    {
                        continue;
                    }

                    if (!sharesForDomain.ContainsKey(user.DomainId))
                    {
                        sharesForDomain.Add(user.DomainId, data.GetSharesForDomain(user.DomainId));
                    }

                    List<Share> shares = sharesForDomain[user.DomainId];

                    foreach (Share s in shares)
                    {
                        string sharepath = s.Name;
                        // Removing every double backslash turns '\\PC01\Data' into 'PC01\Data'.
                        // Its first segment, 'PC01', is taken as the hosting computer and compared
                        // upper-cased with the ePHI list.
                        sharepath = sharepath.Replace("\\\\", "");
                        string[] split = sharepath.Split(new char[] { '\\' });
                        if (split.Length == 0) continue;
                        string sharecomputer = split[0];

                        // if computer is not in computersWithEphi list, skip this share
                        if (!computersWithEphi.Contains(sharecomputer.ToUpper())) continue;

                        List<string> allowedAccesses = new List<string>();
                        List<string> deniedAcesses = new List<string>();

                        #region get_permissions_from_share_acl
                        // A share ACE applies to the user when its lower-cased trustee name ends
                        // with '\' plus the user name, appears in the user's GroupList, or is
                        // Everyone or NT AUTHORITY\Authenticated Users.
                        foreach (Trustee trustee in s.TrusteeList)
                        {
                            bool appliesToUser = false;
                            string trusteeName = trustee.Name.ToLower();

                            if (trusteeName.EndsWith(@"\" + user.UserName))
                            {
                                appliesToUser = true;
                            }
                            else if (user.GroupList.Contains(trusteeName))
                            {
                                appliesToUser = true;
                            }
                            else if (trusteeName == "everyone" || trusteeName == @"nt authority\authenticated users")
                            {
                                appliesToUser = true;
                            }


                            if (appliesToUser)
                            {
                                uint intmask = 0;
                                // A mask that does not parse leaves intmask at 0. The value is
                                // rendered by Enum.Format with
                                // SecuritySharePermissionByUserReport.Mask and split into names on
                                // commas after spaces are removed.
                                uint.TryParse(trustee.AccessMask, out intmask);
                                string maskList = Enum.Format(typeof(SecuritySharePermissionByUserReport.Mask), intmask, "g");

                                List<string> masks = maskList.Replace(" ", string.Empty).Split(new char[] { ',' }).ToList<string>();
                                // AceType '0' is treated as an allow entry; any other value is
                                // treated as a deny entry.
                                if (trustee.AceType == "0")
                                {
                                    foreach (string mask in masks)
                                    {
                                        if (!allowedAccesses.Contains(mask)) allowedAccesses.Add(mask);
                                    }
                                }
                                else
                                {
                                    foreach (string mask in masks)
                                    {
                                        if (!deniedAcesses.Contains(mask)) deniedAcesses.Add(mask);
                                    }
                                }
                            }
                        }
                        #endregion

                        // get only real allow accesses by subtracting denied
                        List<string> realAllowAccesses = new List<string>(allowedAccesses);
                        // Denials remove rights by name: allowed [Read, Change] with denied
                        // [Change] leaves [Read]. If nothing remains, the share is skipped before
                        // the folder ACL is read.
                        foreach (string mask in deniedAcesses)
                        {
                            if (realAllowAccesses.Contains(mask)) realAllowAccesses.Remove(mask);
                        }

                        if (realAllowAccesses.Count < 1)
                        {
                            continue;
                        }

                        // this represents the access allowed at the share acl level
                        // Now we must bring in the ntfs folder permission ace values

                        #region get_permissions_from_folder_acl
                        List<string> allowedAccessesAtFolderAcl = new List<string>();
                        List<string> deniedAccessesAtFolderAcl = new List<string>();
                        string rawRightsInt = "";

                        #region permission check
                        // Folder entries use the same applicability test as share entries. A
                        // purely numeric Rights value is kept raw whatever its Allow or Deny type.
                        // Other values are split into right names and sorted by Type, where only
                        // exactly 'Allow' counts as allowed.
                        foreach (FolderSecurity rightsPermission in s.FolderSecurityList)
                        {
                            bool appliesToUser = false;
                            string trusteeName = rightsPermission.Identity.ToLower();

                            if (trusteeName.EndsWith(@"\" + user.UserName))
                            {
                                appliesToUser = true;
                            }
                            else if (user.GroupList.Contains(trusteeName))
                            {
                                appliesToUser = true;
                            }
                            else if (trusteeName == "everyone" || trusteeName == @"nt authority\authenticated users")
                            {
                                appliesToUser = true;
                            }


                            if (appliesToUser)
                            {
                                string rights = rightsPermission.Rights;
                                int x = 0;
                                bool success = Int32.TryParse(rights, out x);
                                if (success)
                                {
                                    // Only the first numeric rights value seen is kept; later ones
                                    // are ignored.
                                    if (rawRightsInt == "") rawRightsInt = rights;
                                }
                                else
                                {
                                    string[] masks1 = rights.Replace(" ", string.Empty).Split(',');
                                    foreach (string mask in masks1)
                                    {
                                        if (rightsPermission.Type == "Allow")
                                        {
                                            if (!allowedAccessesAtFolderAcl.Contains(mask)) allowedAccessesAtFolderAcl.Add(mask);
                                        }
                                        else
                                        {
                                            if (!deniedAccessesAtFolderAcl.Contains(mask)) deniedAccessesAtFolderAcl.Add(mask);
                                        }
                                    }
                                }


                            }
                        }

                        #endregion


                        // get only real allow accesses by subtracting denied
                        List<string> realAllowAccessesAtFolderAcl = new List<string>(allowedAccessesAtFolderAcl);
                        foreach (string mask in deniedAccessesAtFolderAcl)
                        {
                            if (realAllowAccessesAtFolderAcl.Contains(mask)) realAllowAccessesAtFolderAcl.Remove(mask);
                        }

                        // When no named right survives, the raw numeric value decides. With none
                        // the share is skipped, '-1' is reported as FullControl, and any other
                        // number, for example 1234, is reported as 'Special (1234)'.
                        if (realAllowAccessesAtFolderAcl.Count < 1)
                        {
                            if (rawRightsInt == "")
                            {
                                continue;
                            }
                            if (rawRightsInt == "-1") realAllowAccessesAtFolderAcl.Add("FullControl");
                            else realAllowAccessesAtFolderAcl.Add("Special (" + rawRightsInt + ")");
                        }
                        #endregion
                        // Now, realAllowAccesses contains the rights at the share acl + the rights at the nfts folder acl

                        string access = String.Join(", ", realAllowAccessesAtFolderAcl.ToArray());
                        // Shares with an empty Path are not recorded even when access was found.
                        if (s.Path != "")
                        {
                            int userid = user.Id;
                            if (!genericUsersWithEphi.ContainsKey(userid))
                            {
                                genericUsersWithEphi.Add(userid, user);
                            }

                            if (!sharesWithEphiAccessForUser.ContainsKey(userid))
                            {
                                sharesWithEphiAccessForUser.Add(userid, new List<string>());
                            }

                            // The label is the share Path. When the share has a positive
                            // ComputerId, ' on ' is appended, followed by the computer name, or by
                            // its IP addresses when the name is empty.
                            string sharelabel = s.Path;

                            // get the computer name
                            if (s.ComputerId > 0)
                            {
                                Computer computer = data.GetComputerDetails(s.ComputerId, AssessmentData.ComputerParts.Base);
                                if (!String.IsNullOrEmpty(computer.Name))
                                {
                                    sharelabel = sharelabel + " on " + computer.Name;
                                }
                                else if (!String.IsNullOrEmpty(computer.IpAddresses))
                                {
                                    sharelabel = sharelabel + " on " + computer.IpAddresses;
                                }
                            }

                            sharesWithEphiAccessForUser[userid].Add(sharelabel);
                        }
                    }
                }
                catch (Exception e)
                {
                    // do nothing
                }
            }

            // One topic is made per recorded share per user, and the domain name is looked up once
            // per user.
            foreach (int userid in sharesWithEphiAccessForUser.Keys)
            {
                User user = genericUsersWithEphi[userid];
                List<string> sharenames = sharesWithEphiAccessForUser[userid];
                string domain = data.GetDomainNameForUserId(userid);
                foreach (string sharename in sharenames)
                {
                    Topic generaicUserWithEphiAccessTopic = new Topic
                    {
                        Id = "POTENTIALGENERICWITHEPHI",
                        Name = domain + " / " + user.UserName + " access to " + sharename,
                        Instructions = "Enter reason generic user access to the share is not a security risk.",
                        Style = SurveyHelper.TopicStyle.FreeForm,
                        Tags = new List<string>() { user.Id + "", sharename, domain }
                    };
                    category.Topics.Add(generaicUserWithEphiAccessTopic);
                }
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Automatic screen lock not turned on' category (c17). Each assessed computer
        /// that has a screensaver which is not secure gets one SE_ScreenLockoutTurnedOff topic
        /// named 'computer / addresses / os'. Computers with no screensaver at all are not listed.
        /// An exception is logged, and the category is returned with the topics added before it.
        /// </summary>
        private static Category GetAutomaticScreenLockCategory(SecurityAssessment sa)
        {
            Category category = new Category { Enabled = true, Name = "Automatic screen lock not turned on", Id = "c17" };

            try
            {
                List<string> computersThatDoNotHaveSecureScreenSaver = new List<string>();
                List<ComputerSecurityAssessment> computers = new List<ComputerSecurityAssessment>();
                foreach (ComputerSecurityAssessment v in sa.ComputerList)
                {
                    if (v.screensaver)
                    {
                        if (!v.isScreenSaverSecure)
                        {
                            computersThatDoNotHaveSecureScreenSaver.Add(v.computerName);
                            computers.Add(v);
                        }
                    }
                }

                if (computers.Count > 0)
                {
                    foreach (ComputerSecurityAssessment v in computers)
                    {
                        string computername = v.computerName + " / " + v.ipAddresses + " / " + v.os;
                        Topic t = new Topic { Name = computername, Id = "SE_ScreenLockoutTurnedOff", Instructions = "Explain why automatic screen lock not turned on does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm };
                        category.Topics.Add(t);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Workstations with ePHI not backed up' category (c18). ePHI computers are
        /// read from the computer identification worksheet, from its table rows when the survey is
        /// tabular or from its CI_1000 topics otherwise, and each id is collected once. A computer
        /// is listed when GetEndpointSoftware reports no entries in updatedAntiSpyWareSoftware, or
        /// once for each entry there not reporting IsEnabled TRUE. Errors are logged and the topics
        /// built so far are returned.
        /// </summary>
        private static Category GetEphiNotBackedUpCategory(AssessmentData data, Survey computerIdentificationWorksheet, string[] savedServices)
        {
            bool isTabular = SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet);
            Category category = new Category { Enabled = true, Name = "Workstations with ePHI not backed up", Id = "c18" };

            try
            {
                bool allGood = true;
                List<int> computerIdsWithEphi = new List<int>();
                if (isTabular)
                {
                    foreach (Topic v in SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                    {
                        if (v.Table == null) continue;
                        if (v.Table.Rows == null) continue;
                        foreach (InformTableRow row in v.Table.Rows)
                        {
                            if (row.Cells == null) continue;
                            // In the tabular form, the ePHI choice sits in the sixth cell (index
                            // 5) and the computer id in the row's first tag; rows with five or
                            // fewer cells are ignored.
                            if (row.Cells.Count > 5)
                            {
                                // This read is outside the inner try, so a null cell value throws
                                // to the outer catch, which logs it and ends the whole category.
                                string choice = row.Cells[5].Value.ToString();
                                if (row.Tags.Count == 0) continue;

                                try
                                {
                                    // should be ePHI check value
                                    if (choice != "Has ePHI") continue;

                                    int id = Convert.ToInt32(row.Tags[0]);
                                    if (!computerIdsWithEphi.Contains(id))
                                    {
                                        computerIdsWithEphi.Add(id);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // do nothing
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (Topic t in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                    {
                        if (t.Tags.Count == 0) continue;

                        try
                        {
                            if (t.GetSelectedChoice() != "Has ePHI") continue;
                            int id = Convert.ToInt32(t.Tags[0]);
                            if (!computerIdsWithEphi.Contains(id))
                            {
                                computerIdsWithEphi.Add(id);
                            }
                        }
                        catch (Exception e)
                        {
                            // do nothing
                        }
                    }
                }

                List<Computer> computersWithEphiAndNotBackedUp = new List<Computer>();
                foreach (int computerId in computerIdsWithEphi)
                {
                    List<SecurityCenter> enabledSoftware = new List<SecurityCenter>();
                    List<SecurityCenter> enabledAntiSpyWare = new List<SecurityCenter>();
                    List<SecurityCenter> updatedSoftware = new List<SecurityCenter>();
                    List<SecurityCenter> updatedAntiSpyWareSoftware = new List<SecurityCenter>();

                    data.GetEndpointSoftware(computerId, ref enabledSoftware, ref enabledAntiSpyWare, ref updatedSoftware, ref updatedAntiSpyWareSoftware, savedServices);
                    if (updatedAntiSpyWareSoftware.Count == 0)
                    {
                        computersWithEphiAndNotBackedUp.Add(data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base));
                    }
                    else
                    {
                        // Each entry not enabled adds the computer again, so two such entries give
                        // two topics with the same computer name.
                        foreach (SecurityCenter sc in updatedAntiSpyWareSoftware)
                        {
                            if (sc.IsEnabled.ToUpper() != "TRUE")
                            {
                                // not enabled
                                computersWithEphiAndNotBackedUp.Add(data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base));
                            }
                        }
                    }
                }

                if (computersWithEphiAndNotBackedUp.Count > 0)
                {
                    List<string> distinctNames = new List<string>();
                    foreach (Computer computer in computersWithEphiAndNotBackedUp)
                    {
                        string computername = computer.Name;
                        Topic t = new Topic { Name = computername, Id = "SE_EphiNotBackedUp", Instructions = "Explain why ePHI not backed up does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm };
                        category.Topics.Add(t);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Significantly high number of Domain Administrators' category (c19). Admins
        /// are rows of the users table whose memberof text contains 'domain admin' or
        /// '=Administrators'. When more than 10 users exist and admins exceed 30 percent of them,
        /// every admin row becomes an SE_TooManyDomainAdmins topic named 'name / displayname'.
        /// Example: 12 users with 4 admins is 33.3 percent and lists all four; 3 admins is 25
        /// percent and lists none.
        /// </summary>
        private static Category GetTooManyDomainAdminsCategory(AssessmentData data)
        {
            Category category = new Category { Enabled = true, Name = "Significantly high number of Domain Administrators", Id = "c19" };

            // verify domain threshold...if high enough, raise flag
            try
            {
                int domainAdminCount = 0;
                int totalUserCount = 0;

                System.Data.DataTable dt = new System.Data.DataTable();
                // SQLite's LIKE ignores ASCII case by default, so 'Domain Admins' matches '%domain
                // admin%'. No enabled filter is applied to these rows.
                string selectall = "select * from users where memberof like '%domain admin%' or memberof like '%=Administrators%'";

                data.db.GetDataTable(selectall, ref dt);
                domainAdminCount = dt.Rows.Count;

                // The total counts every users row with id >= 0 and is the denominator of the
                // percentage below.
                data.db.GetCountFromTable("users", "id >= 0 ", ref totalUserCount);

                // Sites with ten or fewer users are never flagged, however many admins they have.
                if (totalUserCount > 10)
                {
                    try
                    {
                        if (totalUserCount > 0 && domainAdminCount > 0)
                        {
                            // Decimal division keeps the fraction; integer division would give 0
                            // for 4/12.
                            decimal percentage = (Convert.ToDecimal(domainAdminCount) / Convert.ToDecimal(totalUserCount)) * 100;
                            if (percentage > 30)
                            {
                                List<string> distinctNames = new List<string>();
                                foreach (DataRow r in dt.Rows)
                                {
                                    string name = SQLiteDatabase.GetStringFromDataRow(r, "name");
                                    string displayName = SQLiteDatabase.GetStringFromDataRow(r, "displayname");
                                    string nameText = name + " / " + displayName;
                                    Topic t = new Topic { Name = nameText, Id = "SE_TooManyDomainAdmins", Instructions = "Explain why this domain administrator does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm };
                                    category.Topics.Add(t);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error determining issue: " + ex);
            }

            return category;
        }

        /// <summary>
        /// Builds the 'Computer with ePHI does not have object level auditing on' category (c20).
        /// ePHI computer names are collected, upper-cased, from the tabular rows or the CI_1000
        /// topics. Assessed computers whose name is in that list have their audit policy rows
        /// parsed, and an 'Audit Object Access' row set to No Auditing or Not Enabled records the
        /// computer. Each recorded name is looked up again, and every matching computer gets one
        /// SE_EphiComputerWithoutObjectLogging topic named 'name / addresses / os'. Errors are
        /// logged and the category is returned as built.
        /// </summary>
        private static Category GetEphiComputerWithoutObjectLoggingCategory(Survey computerIdentificationWorksheet, AssessmentData data, SecurityAssessment sa)
        {
            bool isTabular = SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet);
            Category category = new Category { Enabled = true, Name = "Computer with ePHI does not have object level auditing on", Id = "c20" };

            try
            {
                List<string> computersWithEphi = new List<string>();
                if (isTabular)
                {
                    foreach (Topic v in SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                    {
                        if (v.Table == null) continue;
                        if (v.Table.Rows == null) continue;
                        foreach (InformTableRow row in v.Table.Rows)
                        {
                            if (row.Cells == null) continue;
                            if (row.Cells.Count > 5)
                            {
                                string choice = row.Cells[5].Value.ToString();
                                if (row.Tags.Count == 0) continue;

                                try
                                {
                                    // should be ePHI check value
                                    if (choice != "Has ePHI") continue;

                                    int id = Convert.ToInt32(row.Tags[0]);
                                    // Computer ids are resolved to names here because the
                                    // assessment list below is matched by name, not by id.
                                    Dictionary<string, int> computerDictionary = data.GetComputers(" id = " + id);
                                    foreach (string computername in computerDictionary.Keys)
                                    {
                                        if (!computersWithEphi.Contains(computername.ToUpper()))
                                        {
                                            computersWithEphi.Add(computername.ToUpper());
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // do nothing
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (Topic t in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                    {
                        if (t.Tags.Count == 0) continue;

                        try
                        {
                            if (t.GetSelectedChoice() != "Has ePHI") continue;
                            int id = Convert.ToInt32(t.Tags[0]);
                            Dictionary<string, int> computerDictionary = data.GetComputers(" id = " + id);
                            foreach (string computername in computerDictionary.Keys)
                            {
                                if (!computersWithEphi.Contains(computername.ToUpper()))
                                {
                                    computersWithEphi.Add(computername.ToUpper());
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // do nothing
                        }
                    }
                }

                bool allGood = true;
                List<string> computersWithoutObjectLogging = new List<string>();
                foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                {
                    // Matching is by upper-cased name, so 'pc01' in the assessment matches 'PC01'
                    // from the worksheet.
                    if (!computersWithEphi.Contains(csa.computerName.ToUpper()))
                    {
                        continue;
                    }
                    Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
                    if (csa != null)
                    {
                        // When raw auditpol output is present it is passed to the row parser;
                        // otherwise only the stored audit policy is parsed.
                        if (String.IsNullOrEmpty(csa.auditpolOutput))
                        {
                            sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows);
                        }
                        else
                        {
                            sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows, csa.auditpolOutput);
                        }
                    }

                    foreach (string policyname in rows.Keys)
                    {
                        List<PolicySettingRow> rowsForPolicy = rows[policyname];
                        foreach (PolicySettingRow row in rowsForPolicy)
                        {
                            if (policyname.ToUpper() == "AUDIT OBJECT ACCESS")
                            {
                                if (row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED")
                                {
                                    // Each computer name is recorded once, even if several rows
                                    // report no auditing.
                                    if (!computersWithoutObjectLogging.Contains(csa.computerName))
                                    {
                                        computersWithoutObjectLogging.Add(csa.computerName);
                                    }
                                    allGood = false;
                                }
                            }
                        }
                    }
                }

                if (!allGood)
                {

                    List<string> added = new List<string>();
                    foreach (string computerName in computersWithoutObjectLogging)
                    {
                        // Single quotes in the name are doubled so the name stays inside the SQL
                        // string literal: LAB'S-PC becomes 'LAB''S-PC'. A null name becomes an
                        // empty pattern.
                        Dictionary<string, int> computerDictionary = data.GetComputers(" name like '" + (computerName ?? "").Replace("'", "''") + "' ");
                        // A name matching several computers gives one topic for each of them.
                        foreach (int i in computerDictionary.Values)
                        {
                            Computer computer = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                            string computerText = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValueNoOsVersion;
                            Topic t = new Topic { Name = computerText, Id = "SE_EphiComputerWithoutObjectLogging", Instructions = "Explain why this computer with ePHI not having object level auditing on does not pose a security risk in this environment.", Style = SurveyHelper.TopicStyle.FreeForm };
                            category.Topics.Add(t);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }

            return category;
        }
    }
}
