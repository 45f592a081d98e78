using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Util.Issues.HIPAA
{
    /// <summary>
    /// Static helpers only; each method builds its result from its arguments and AssessmentData
    /// queries, and keeps nothing between calls.
    /// </summary>
    public class HipaaGeneral
    {
        #region Hipaa users
        /// <summary>
        /// Returns the numeric ids (Tags[0]) of worksheet users whose type equals userType and
        /// whose Tags[2] equals userLevel; returns an empty list when nothing matches.
        /// </summary>
        public static List<int> GetUsersWithType(Survey.Model.Survey userIdentificationWorksheet, string userType, string userLevel)
        {
            List<int> ids = new List<int>();
            // A tabular worksheet keeps one user per table row; otherwise each user is a separate
            // USERIDENTIFICATION topic, so the two branches read the same facts from different
            // places.
            if(SurveyHelper.IsSurveyTabular(userIdentificationWorksheet))
            {
                foreach(var t in SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet,
                    SurveyHelper.TopicStyle.Table))
                {
                    // Tables without rows are skipped rather than treated as an error.
                    if(t.Table == null || t.Table.Rows == null) continue;
                    foreach(var row in t.Table.Rows)
                    {
                        // The type lives in the fifth cell, so rows with four or fewer cells
                        // cannot be classified and are ignored.
                        if(row.Cells == null || row.Cells.Count <= 4) continue;
                        string pUserType = row.Cells[4].Value.ToString();
                        // The cell text is uppercased before comparing, so userType must be passed
                        // in uppercase to match here; for example "Clinical" in the cell matches
                        // only userType "CLINICAL".
                        if(string.IsNullOrEmpty(pUserType) || pUserType.ToUpper() != userType) continue;
                        // Rows need at least three tags because Tags[2] holds the level and
                        // Tags[0] the id.
                        if(row.Tags.Count > 2)
                        {
                            if(row.Tags[2] == userLevel)
                            {
                                // Convert.ToInt32 is not guarded, so a non-numeric Tags[0] on a
                                // matching row throws out of the method.
                                int userId = Convert.ToInt32(row.Tags[0]);
                                ids.Add(userId);
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-tabular branch: each USERIDENTIFICATION topic stands for one user.
                foreach(Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    int userId = 0;
                    // Topics with no tags have no id and are skipped before any comparison.
                    if(t.Tags.Count > 0) userId = Convert.ToInt32(t.Tags[0]);
                    else continue;
                    // Unlike the tabular branch, the response is compared exactly, with no
                    // uppercasing.
                    if(t.Response == userType && t.Tags.Count > 0)
                    {
                        if(t.Tags.Count > 2)
                        {
                            if(t.Tags[2] == userLevel)
                            {
                                ids.Add(userId);
                            }
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Same selection rules as GetUsersWithType, but the result holds names instead of ids.
        /// </summary>
        public static List<string> GetUsersWithTypeUsername(Survey.Model.Survey userIdentificationWorksheet, string userType, string userLevel)
        {
            List<string> ids = new List<string>();
            // The tabular branch filters on the row but adds the enclosing table topic's name, so
            // several matching rows in one table add that same name several times.
            if(SurveyHelper.IsSurveyTabular(userIdentificationWorksheet))
            {
                foreach(var t in SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet,
                    SurveyHelper.TopicStyle.Table))
                {
                    if(t.Table == null || t.Table.Rows == null) continue;
                    foreach(var row in t.Table.Rows)
                    {
                        if(row.Cells == null || row.Cells.Count <= 4) continue;
                        string puserType = row.Cells[4].Value.ToString();
                        if(string.IsNullOrEmpty(puserType) || puserType.ToUpper() != userType) continue;
                        if(row.Tags.Count > 2)
                        {
                            if(row.Tags[2] == userLevel)
                            {
                                int userId = Convert.ToInt32(row.Tags[0]);
                                // The added name is the topic's, not a value from the row.
                                ids.Add(t.Name);
                            }
                        }
                    }
                }
            }
            else
            {
                // In the topic branch each user is its own topic, so t.Name is that user's entry.
                foreach(Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    int userId = 0;
                    if(t.Tags.Count > 0) userId = Convert.ToInt32(t.Tags[0]);
                    else continue;
                    if(t.Response == userType && t.Tags.Count > 0)
                    {
                        if(t.Tags.Count > 2)
                        {
                            if(t.Tags[2] == userLevel)
                            {
                                // The name is added once per matching topic, with no
                                // de-duplication.
                                ids.Add(t.Name);
                            }
                        }
                    }
                }
            }

            return ids;
        }

        // includes users that look like they are generic and users that have been set manually to generic
        public static List<string> GetGenericUsers(AssessmentData ad, List<int> usersSetToGeneric, List<int> usersToSkip)
        {
            // Labels have the form "DOMAIN \ username", with spaces around the backslash.
            List<string> genericLogonList = new List<string>();

            // Only enabled users of each domain are considered; disabled accounts never appear in
            // the result.
            foreach(SqlDomain domain in ad.GetDomains())
            {
                //Get all the active users so we only review active users
                List<User> activeUsers = ad.GetEnabledUsersForDomain(domain.id);
                if(activeUsers.Count > 0)
                {
                    // Order of checks matters: an id in usersToSkip is dropped even if it is also
                    // in usersSetToGeneric.
                    foreach(User u in activeUsers)
                    {
                        //If a user has been set to generic then HIPAA deems user as genric
                        if(usersToSkip.Contains(u.Id))
                        { //I.e.Do nothing 
                        }
                        else if(usersSetToGeneric.Contains(u.Id))
                        {
                            // A user set to generic by hand is listed without running the name
                            // heuristic.
                            genericLogonList.Add(domain.name + " \\ " + u.UserName);
                        }
                        else
                        {
                            // Generic accounts
                            if(General.IsGeneric(u.UserName, u.DisplayName, u.FirstName, u.LastName))
                                genericLogonList.Add(domain.name + " \\ " + u.UserName);
                        }
                    }
                }
            }

            return genericLogonList;
        }

        // gets a list of generic users and skips any they have manually identified
        public static List<User> GetGenericUsers(AssessmentData ad, List<int> usersToSkip)
        {
            // Returns User objects rather than labels, and has no hand-set generic list: only the
            // General.IsGeneric heuristic decides, minus the skipped ids.
            List<User> genericUsers = new List<User>();

            // Each domain is queried separately, so a user is tested once per domain that returns
            // it.
            foreach(SqlDomain domain in ad.GetDomains())
            {
                //Get all the active users so we only review active users
                List<User> activeUsers = ad.GetEnabledUsersForDomain(domain.id);
                if(activeUsers.Count > 0)
                {
                    foreach(User u in activeUsers)
                    {
                        // A skipped id is excluded even when the heuristic would call it generic.
                        if(usersToSkip.Contains(u.Id))
                        { //I.e.Do nothing 
                        }
                        else
                        {
                            // Generic accounts
                            if(General.IsGeneric(u.UserName, u.DisplayName, u.FirstName, u.LastName))
                                genericUsers.Add(u);
                        }
                    }
                }
            }

            return genericUsers;
        }

        /// <summary>
        /// Builds labels only for local account ids in usersSetToGeneric; the usersToSkip argument
        /// is not read here.
        /// </summary>
        public static List<string> GetGenericLocalAccounts(AssessmentData ad, List<int> usersSetToGeneric, List<int> usersToSkip)
        {
            List<string> genericLogonList = new List<string>();

            // computers maps computer id to computer name and is used only to prefix each account
            // label.
            var computers = ad.GetAllComputerNames();


            // Iterates the hand-set ids in the order given; duplicate ids produce duplicate
            // labels.
            foreach (var item in usersSetToGeneric)
            {
                // Ids with no matching local account are skipped.
                var account = ad.GetLocalAccountById(item);

                if (account == null)
                {
                    continue;
                }

                // Any exception while building one label drops just that account and continues
                // with the next.
                try
                {
                    // With a known computer the label is "COMPUTER \ account"; otherwise it is the
                    // bare account name.
                    var label = computers.ContainsKey(account.ComputerId) ? $"{computers[account.ComputerId]} \\ {account.Name}" : account.Name;
                    genericLogonList.Add(label);
                }
                catch
                {

                }
            }

            return genericLogonList;
        }


        #endregion HIPAA UsersONLY

        #region HIPAA Shares
        /// <summary>
        /// Returns the uppercased names of computers whose ePHI answer equals searchTerm, each name
        /// at most once.
        /// </summary>
        public static List<string> GetComputerWithePHIComputerName(Survey.Model.Survey computerIdentificationWorksheet, AssessmentData ad, string searchTerm)
        {
            List<string> compNames = new List<string>();
            //Get all the computer ids and names for computers that have ePHI
            if(SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet))
            {
                // Tabular form: one computer per row, with the ePHI answer in the sixth cell and
                // the computer id in Tags[0].
                foreach(var t in SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet,
                    SurveyHelper.TopicStyle.Table))
                {
                    if(t.Table == null || t.Table.Rows == null) continue;
                    foreach(var row in t.Table.Rows)
                    {
                        // Rows with five or fewer cells have no ePHI column and are skipped.
                        if(row.Cells == null || row.Cells.Count <= 5) continue;
                        // The answer is read before the tag check, so the
                        // Cells[5].Value.ToString() call happens for every row with enough cells.
                        string hasEphi = row.Cells[5].Value.ToString();
                        if(row.Tags.Count == 0) continue;
                        try
                        {
                            // Exact, case-sensitive match on the answer text; continue inside try
                            // still moves on to the next row.
                            if(hasEphi != searchTerm) continue;
                            // A non-numeric id throws here, and the catch below drops only that
                            // row.
                            int computerId = Convert.ToInt32(row.Tags[0]);
                            //Find computer names with id
                            var names = ad.GetComputers(" id = " + computerId);
                            // GetComputers with the " id = N" filter returns a dictionary keyed by
                            // computer name; names are uppercased so the later uppercase
                            // comparisons in GetComputerWithShares and
                            // ComputerWithoutAuditObjectAccess match.
                            foreach(string name in names.Keys)
                                if(!compNames.Contains(name.ToUpper())) compNames.Add(name.ToUpper());
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }
            else
            {
                // Non-tabular form: each CI_1000 topic is one computer, and its selected choice
                // holds the ePHI answer.
                foreach(Topic t in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                {
                    if(t.Tags.Count == 0) continue;
                    try
                    {
                        // GetSelectedChoice is inside the try, so any failure reading the choice
                        // skips just this topic.
                        if(t.GetSelectedChoice() != searchTerm) continue;
                        int computerId = Convert.ToInt32(t.Tags[0]);
                        //Find computer names with id
                        var names = ad.GetComputers(" id = " + computerId);
                        foreach(string name in names.Keys)
                            if(!compNames.Contains(name.ToUpper())) compNames.Add(name.ToUpper());
                    }
                    catch(Exception)
                    {
                    }
                }
            }
            return compNames;
        }

        /// <summary>
        /// Same selection as GetComputerWithePHIComputerName, but returns the ids.
        /// </summary>
        public static List<int> GetComputerWithePHIComputerId(Survey.Model.Survey computerIdentificationWorksheet, AssessmentData ad, string searchTerm)
        {
            List<int> compIDs = new List<int>();
            //Get all the computer ids and names for computers that have ePHI
            if(SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet))
            {
                foreach(var t in SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet,
                    SurveyHelper.TopicStyle.Table))
                {
                    if(t.Table == null || t.Table.Rows == null) continue;
                    foreach(var row in t.Table.Rows)
                    {
                        if(row.Cells == null || row.Cells.Count <= 5) continue;
                        string hasEphi = row.Cells[5].Value.ToString();
                        if(row.Tags.Count == 0) continue;
                        try
                        {
                            if(hasEphi != searchTerm) continue;
                            int computerId = Convert.ToInt32(row.Tags[0]);
                            //Find computer names with id
                            var names = ad.GetComputers(" id = " + computerId);
                            // An id is added only when the lookup returns at least one name, so
                            // ids with no stored computer are left out; the Contains check keeps
                            // each id once.
                            foreach(string name in names.Keys)
                                if(!compIDs.Contains(computerId)) compIDs.Add(computerId);
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }
            else
            {
                // Same CI_1000 topic walk as the name variant.
                foreach(Topic t in SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                {
                    if(t.Tags.Count == 0) continue;
                    try
                    {
                        if(t.GetSelectedChoice() != searchTerm) continue;
                        int computerId = Convert.ToInt32(t.Tags[0]);
                        //Find computer names with id
                        var names = ad.GetComputers(" id = " + computerId);
                        foreach(string name in names.Keys)
                            if(!compIDs.Contains(computerId)) compIDs.Add(computerId);
                    }
                    catch(Exception)
                    {
                    }
                }
            }
            return compIDs;
        }

        public static List<string> GetComputerWithShares(List<User> userLIst, List<string> computerList,
            AssessmentData ad)
        {
            // Define dictionaries for storing share paths and users
            Dictionary<int, List<string>> shareDict = new Dictionary<int, List<string>>();
            // Caches shares per domain id, so each domain's shares are fetched once however many
            // of its users are checked.
            Dictionary<int, List<Share>> accountShareDict = new Dictionary<int, List<Share>>();
            // userDict keeps the User object for each id that ends up with shares, for the output
            // loop.
            Dictionary<int, User> userDict = new Dictionary<int, User>();

            // Users are processed independently. An exception stops the rest of that user's
            // shares, but paths already recorded for that user are kept.
            foreach(User user in userLIst)
            {
                try
                {
                    // Any username containing "ADMINISTRATOR", in any case, is skipped entirely.
                    if(user.UserName.ToUpper().Contains("ADMINISTRATOR")) continue;

                    // Lazily fills the per-domain cache.
                    if(!accountShareDict.ContainsKey(user.DomainId)) accountShareDict.Add(user.DomainId, ad.GetSharesForDomain(user.DomainId));

                    var shares = accountShareDict[user.DomainId];
                    foreach(Share share in shares)
                    {
                        // Extracts the computer from the share name. Example: "\\PC01\Data" loses
                        // its leading "\\" to become "PC01\Data", then splitting on '\' yields
                        // "PC01".
                        string compName = share.Name;
                        compName = compName.Replace(@"\\", "");
                        var tmp = compName.Split('\\');
                        if(tmp.Length == 0) continue;
                        compName = tmp[0];

                        // Shares whose computer is not in the list are ignored.
                        if(!computerList.Contains(compName.ToUpper())) continue;

                        List<string> allowedList = new List<string>();
                        List<string> deniedList = new List<string>();

                        // check other trustees to see if we have any explicit permissions set
                        foreach(Trustee trustee in share.TrusteeList)
                        {
                            // A trustee applies to the user when its lowercased name ends with "\"
                            // plus the username, appears in the user's group list, or is Everyone
                            // or NT AUTHORITY\Authenticated Users.
                            bool included = false;
                            var trusteeName = trustee.Name.ToLower();
                            if(trusteeName.EndsWith(@"\" + user.UserName))
                            {
                                included = true;
                            }
                            else if(user.GroupList.Contains(trusteeName))
                            {
                                included = true;
                            }
                            // also check for everyone
                            else if(trusteeName == "everyone" || trusteeName == @"nt authority\authenticated users")
                            {
                                included = true;
                            }

                            if(included)
                            {
                                // An unparsable access mask leaves numMask at 0.
                                uint numMask = 0;
                                uint.TryParse(trustee.AccessMask, out numMask);
                                // Flags formatting turns the mask into comma-separated member
                                // names. Example: 3 becomes "FileReadData, FileWriteData", and
                                // after removing spaces and splitting, ["FileReadData",
                                // "FileWriteData"]. Bits with no named member make the whole value
                                // print as a number instead.
                                string folderSecurity = ((Mask)numMask).ToString("G");
                                List<string> joinType = folderSecurity.Replace(" ", string.Empty).Split(',').ToList();

                                // AceType arrives as text, so it is compared with "0"
                                // (AccessAllowed). Every other value, including Audit, goes to the
                                // denied list.
                                if(trustee.AceType == ((int)AceType.AccessAllowed).ToString())
                                {
                                    foreach(string t in joinType)
                                    {
                                        if(!allowedList.Contains(t))
                                            allowedList.Add(t);
                                    }
                                }
                                else
                                {
                                    // Each right name is kept once per list.
                                    foreach(string t in joinType)
                                    {
                                        if(!deniedList.Contains(t))
                                            deniedList.Add(t);
                                    }
                                }
                            }
                        }

                        // so we want access that is allowed but is not denied
                        // I.E. the final list of things the user has explicit access to
                        List<string> fullList = new List<string>(allowedList);

                        // Denied entries are removed from the allowed copy, so a right both
                        // allowed and denied counts as not granted. This share-level result only
                        // decides whether the share continues; it is not part of the output text.
                        foreach(string strdenied in deniedList)
                        {
                            if(fullList.Contains(strdenied)) fullList.Remove(strdenied);
                        }

                        // no issue if this gets to zero
                        if(fullList.Count < 1) continue;

                        // Folder-level permissions get the same allow-minus-deny treatment, using
                        // their own lists.
                        List<string> folderrAllowedList = new List<string>();
                        List<string> folderrDeniedList = new List<string>();
                        // Holds the first numeric Rights value seen for a matching identity; empty
                        // string means none was seen.
                        string folderSpecialPermissions = "";
                        // at this point check the share party for any per folder permissions
                        foreach(FolderSecurity fs in share.FolderSecurityList)
                        {
                            bool included = false;
                            var trusteeName = fs.Identity.ToLower();
                            if(trusteeName.EndsWith(@"\" + user.UserName))
                            {
                                included = true;
                            }
                            else if(user.GroupList.Contains(trusteeName))
                            {
                                included = true;
                            }
                            // also check for everyone
                            else if(trusteeName == "everyone" || trusteeName == @"nt authority\authenticated users")
                            {
                                included = true;
                            }

                            if(included)
                            {
                                // Rights is either a number or a comma-separated list of right
                                // names.
                                string fsStr = fs.Rights;

                                // if we dont parse just log a catch all access
                                int tempNum = 0;
                                // Numeric rights are not split into names; only the first one
                                // found is kept, and later numeric values are ignored.
                                if(int.TryParse(fsStr, out tempNum))
                                {
                                    if(folderSpecialPermissions == "") folderSpecialPermissions = fsStr;
                                }
                                else
                                {
                                    // Named rights are split the same way as the share mask names.
                                    List<string> joinType = fsStr.Replace(" ", string.Empty).Split(',').ToList();

                                    // The exact text "Allow" selects the allowed list; every other
                                    // type is treated as deny.
                                    if(fs.Type == "Allow")
                                    {
                                        foreach(string t in joinType)
                                        {
                                            if(!folderrAllowedList.Contains(t))
                                                folderrAllowedList.Add(t);
                                        }
                                    }
                                    else
                                    {
                                        foreach(string t in joinType)
                                        {
                                            if(!folderrDeniedList.Contains(t))
                                                folderrDeniedList.Add(t);
                                        }
                                    }
                                }
                            }
                        }

                        // so we want access that is allowed but is not denied
                        // I.E. the final list of things the user has explicit access to
                        List<string> folderFinalList = new List<string>(folderrAllowedList);

                        // As at share level, a denied right cancels the same allowed right.
                        foreach(string strdenied in folderrDeniedList)
                        {
                            if(folderFinalList.Contains(strdenied)) folderFinalList.Remove(strdenied);
                        }

                        // no issue if this gets to zero
                        if(folderFinalList.Count < 1)
                        {
                            // No named rights survive and no numeric value was seen, so there is
                            // no folder access and the share is skipped.
                            if(folderSpecialPermissions == "")
                            {
                                continue;
                            }
                            else if(folderSpecialPermissions == "-1")
                            {
                                // A numeric value of -1 is reported as FullControl.
                                folderFinalList.Add("FullControl");
                            }
                            else
                            {
                                // Any other numeric value is reported as "Special (n)"; for
                                // example, rights "1245631" become "Special (1245631)".
                                folderFinalList.Add("Special (" + folderSpecialPermissions + ")");
                            }
                        }

                        var joinList = string.Join(", ", folderFinalList.ToArray());
                        // Shares with an empty path are not recorded.
                        if(share.Path != "")
                        {
                            int userID = user.Id;
                            if(!userDict.ContainsKey(userID))
                            {
                                userDict.Add(userID, user);
                            }

                            // The user's entry is created before the path filter below, so a user
                            // whose only shares are filtered out still gets an empty list and
                            // produces no output lines.
                            if(!shareDict.ContainsKey(userID))
                            {
                                shareDict.Add(userID, new List<string>());
                            }

                            // Paths are compared lowercased against the two fixed paths, so case
                            // differences do not stop the skip.
                            string sharePath = share.Path;

                            //skip these items as they are annoying and exist for most computers
                            if(sharePath.ToLower() == @"c:\windows\system32\spool\drivers" || sharePath.ToLower() == @"c:\users")
                                continue;

                            // With a known computer id, the path gets " on NAME", or " on " plus
                            // the IP addresses when the name is empty.
                            if(share.ComputerId > 0)
                            {
                                //get the computer name

                                var computer = ad.GetComputerDetails(share.ComputerId, AssessmentData.ComputerParts.Base);

                                if(!String.IsNullOrEmpty(computer.Name))
                                {
                                    sharePath = $"{sharePath} on {computer.Name}";
                                }
                                else if(!String.IsNullOrEmpty(computer.IpAddresses))
                                {
                                    sharePath = $"{sharePath} on {computer.IpAddresses}";
                                }

                            }

                            // Paths are not de-duplicated, so the same path reached twice produces
                            // two lines.
                            shareDict[userID].Add(sharePath);
                        }
                    } //end loop on shares
                }
                catch
                {
                }
            } //end loop on user

            // Each recorded path becomes one output line.
            var workfix = new List<string>();

            // loop here and record the different potential options.
            foreach(int userID in shareDict.Keys)
            {
                // userDict and shareDict always gain the same keys together, so this lookup cannot
                // miss.
                User currentUser = userDict[userID];
                List<string> currentList = shareDict[userID];
                // The domain name comes from the user id rather than from the share's computer.
                string issueDomain = ad.GetDomainNameForUserId(userID);

                foreach(var item in currentList)
                {
                    string extraDesc = issueDomain + "\\" + currentUser.UserName + " access to " +
                                       item;
                    workfix.Add(extraDesc);
                }
            }

            return workfix;
        }

        #endregion Hipaa Shares


        #region auditevents
        /// <summary>
        /// Returns "name\ip\os" for each listed computer whose "Audit Object Access" policy has a
        /// "No Auditing" row. computerList must be uppercase, as GetComputerWithePHIComputerName
        /// produces.
        /// </summary>
        public static List<string> ComputerWithoutAuditObjectAccess(List<string> computerList, SecurityAssessment sa)
        {
            List<string> retval = new List<string>();
            //Loop over all computers that have ePHI
            foreach(ComputerSecurityAssessment c in sa.ComputerList)
            {
                // Computer names are uppercased before the membership test.
                if(!computerList.Contains(c.computerName.ToUpper())) continue; //Only interested in wks with ePHI

                // GetPolicySettingRows fills this dictionary, keyed by policy category, with that
                // category's rows.
                Dictionary<string, List<PolicySettingRow>> theDict =
                    new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(c.computerName, c.auditPolicy, ref theDict);
                foreach(string location in theDict.Keys)
                {
                    var policyList = theDict[location];
                    foreach(PolicySettingRow psr in policyList)
                    {
                        // Category and setting are both compared uppercased, so case in the stored
                        // text does not matter.
                        if(location.ToUpper() == "AUDIT OBJECT ACCESS")
                        {
                            if(psr.setting.ToUpper() == "NO AUDITING")
                            {
                                // IP addresses and OS are joined into the label as stored.
                                string workfix = c.computerName + @"\" +
                                                 c.ipAddresses + @"\" + c.os;
                                // Several matching rows on one computer produce a single entry.
                                if(!retval.Contains(workfix)) retval.Add(workfix);
                            }
                        }
                    }
                }
            }

            return retval;
        }
        #endregion


        #region HIPAA Cloud Usage

        /// <summary>
        /// Returns the names of share entries marked "Has ePHI" in the network share worksheet.
        /// </summary>
        public static List<string> GetEPHIShares(Survey.Model.Survey networkShareSurvey)
        {
            List<string> ephiShares = new List<string>();

            if(SurveyHelper.IsSurveyTabular(networkShareSurvey))
            {
                foreach(var t in SurveyHelper.GetTopicsWithStyle(networkShareSurvey,
                    SurveyHelper.TopicStyle.Table))
                {
                    if(t.Table == null || t.Table.Rows == null) continue;
                    foreach(var row in t.Table.Rows)
                    {
                        // In tabular form the ePHI answer is the third cell; rows with two or
                        // fewer cells are skipped.
                        if(row.Cells == null || row.Cells.Count <= 2) continue;
                        string hasEphi = row.Cells[2].Value.ToString();
                        if(!string.IsNullOrEmpty(hasEphi) && hasEphi == "Has ePHI")
                        {
                            // Adds the table topic's name once per matching row, so a table with
                            // several ePHI rows repeats that name.
                            ephiShares.Add(t.Name);
                        }
                    }
                }
            }
            else
            {
                // Non-tabular form: each SHARE topic's response holds the answer, compared
                // exactly.
                foreach(Topic t in SurveyHelper.GetTopicWithId(networkShareSurvey, "SHARE"))
                {
                    if(!string.IsNullOrEmpty(t.Response) && t.Response == "Has ePHI")
                    {
                        ephiShares.Add(t.Name);
                    }
                }
            }

            return ephiShares;
        }

        /// <summary>
        /// For each ePHI share, lists trustees whose name ends with any string in usersWithoutEphi,
        /// as "trustee access to share". Matching is a case-sensitive suffix test, so "DOM\jsmith"
        /// ends with "smith" as well as with "jsmith".
        /// </summary>
        public static List<string> ShareWithAccess(List<string> sharesWithEphi, List<string> usersWithoutEphi,
            AssessmentData ad)
        {
            List<string> retList = new List<string>();
            //For each share that contains ephi loop over all the trustees and find ones that are part of the users list
            foreach(string shareName in sharesWithEphi)
            {
                // Share names with no stored share or no trustee list are skipped.
                Share s = ad.GetShareForSharename(shareName);

                if(s != null && s.TrusteeList != null)
                {
                    //loop over all trustees
                    foreach(Trustee sht in s.TrusteeList)
                    {
                        //Check to see if a user has access to an ePHI share but should not have ePHI access
                        bool matched = false;
                        // Stops at the first matching user, so each trustee adds at most one line
                        // per share.
                        foreach(string u in usersWithoutEphi)
                        {
                            if(sht.Name.EndsWith(u))
                            {
                                //We found a match
                                matched = true;
                                break;
                            }
                        }

                        if(matched)
                        {
                            // The line uses the trustee and share names as stored.
                            string extraDesc = sht.Name + " access to " + s.Name;
                            retList.Add(extraDesc);
                        }
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Returns the display names of remote-access tools installed, as an application or
        /// service, on at least one computer; each display name is searched by its lowercase term.
        /// </summary>
        public static List<string> GetCloudServiceApps(AssessmentData ad)
        {
            List<string> appUsed = new List<string>();

            // Maps display name to search terms; adding an entry here extends the check.
            Dictionary<string, List<string>> checkDict = new Dictionary<string, List<string>>();
            checkDict.Add("LogMeIn", new List<string> { "logmein" });
            checkDict.Add("TeamViewer", new List<string> { "teamviewer" });
            checkDict.Add("ScreenConnect", new List<string> { "screenconnect" });
            checkDict.Add("Join.Me", new List<string> { "join.me" });


            foreach(string key in checkDict.Keys)
            {

                // A non-empty id list only means some computer has the tool; the ids are not kept.
                List<int> toFind = ad.GetComputerIdsWithApplicationOrService(checkDict[key]);
                if(toFind.Count > 0)
                {
                    appUsed.Add(key);
                }
            }
            return appUsed;
        }


        /// <summary>
        /// Same pattern as GetCloudServiceApps, with a single sync-folder entry.
        /// </summary>
        public static List<string> GetCloudSyncFolder(AssessmentData ad)
        {
            List<string> appUsed = new List<string>();

            Dictionary<string, List<string>> checkDict = new Dictionary<string, List<string>>();
            // The display key differs in case from its search term "dropbox".
            checkDict.Add("DropBox", new List<string> { "dropbox" });


            foreach(string key in checkDict.Keys)
            {

                List<int> toFind = ad.GetComputerIdsWithApplicationOrService(checkDict[key]);
                if(toFind.Count > 0)
                {
                    appUsed.Add(key);
                }
            }
            return appUsed;
        }

        /// <summary>
        /// Returns labels "App on Workstation NAME" for computers in findComputers that have one of
        /// the detected remote-access apps.
        /// </summary>
        public static List<string> GetComputersWithCloudServiceApp(AssessmentData ad, List<int> findComputers)
        {
            List<string> retval = new List<string>();

            // First narrows to apps found anywhere, so the per-app query below runs only for
            // those.
            List<string> cloudApps = GetCloudServiceApps(ad);

            // loop over the services, find the computers and check to see if they are in our list of computers
            foreach(var cloudApp in cloudApps)
            {
                // This second search passes the display name, such as "TeamViewer", not the
                // lowercase terms from GetCloudServiceApps.
                List<string> tempList = new List<string>();
                tempList.Add(cloudApp);

                List<int> toFind = ad.GetComputerIdsWithApplicationOrService(tempList);
                if(toFind.Count > 0)
                {
                    foreach(var computerID in toFind)
                    {
                        // Only computers in the caller's list (for example, the ePHI ids) are
                        // reported.
                        if(findComputers.Contains(computerID))
                        {
                            //get the name here
                            var names = ad.GetComputers("id=" + computerID.ToString());

                            // Stays empty when the id lookup returns no names.
                            string computerName = string.Empty;

                            // If the lookup returns several names, the last one enumerated is
                            // used.
                            foreach(var name in names.Keys)
                            {
                                computerName = name;
                            }

                            var finalLabel = $"{cloudApp} on Workstation {computerName}";

                            // Each app and computer pair is reported once.
                            if(!retval.Contains(finalLabel))
                            {
                                retval.Add(finalLabel);
                            }
                        }
                    }
                }
            }

            return retval;
        }


        /// <summary>
        /// Same as GetComputersWithCloudServiceApp, but for sync-folder apps.
        /// </summary>
        public static List<string> GetComputersWithSyncFoldersApp(AssessmentData ad, List<int> findComputers)
        {
            List<string> retval = new List<string>();

            // Only apps detected by GetCloudSyncFolder are searched again by display name.
            List<string> cloudApps = GetCloudSyncFolder(ad);

            // loop over the services, find the computers and check to see if they are in our list of computers
            foreach(var cloudApp in cloudApps)
            {
                List<string> tempList = new List<string>();
                tempList.Add(cloudApp);

                List<int> toFind = ad.GetComputerIdsWithApplicationOrService(tempList);
                if(toFind.Count > 0)
                {
                    foreach(var computerID in toFind)
                    {
                        if(findComputers.Contains(computerID))
                        {
                            //get the name here
                            var names = ad.GetComputers("id=" + computerID.ToString());

                            string computerName = string.Empty;

                            foreach(var name in names.Keys)
                            {
                                computerName = name;
                            }

                            var finalLabel = $"{cloudApp} on Workstation {computerName}";

                            // Labels are added without a Contains check, so a computer id returned
                            // twice produces a repeated label.
                            retval.Add(finalLabel);
                        }
                    }
                }
            }

            return retval;
        }


        public static List<string> GetPotentialUsers(Dictionary<int, List<int>> logonEventDictionary, List<int> userids, AssessmentData ad)
        {
            List<string> retVal = new List<string>();

            foreach(int userId in userids)
            {
                // The user object and domain name are looked up once per user and reused for every
                // workstation.
                User u = ad.GetUserById(userId);
                string userdomain = ad.GetDomainNameForUserId(userId);
                List<int> workstations = new List<int>();

                // Users with no recorded logons keep the empty list and contribute nothing.
                if(logonEventDictionary.ContainsKey(userId))
                {
                    workstations = logonEventDictionary[userId];
                }

                // The workstation list can repeat ids, one per logon event; the Contains check
                // below removes the repeated lines.
                foreach(int wid in workstations)
                {
                    // The dictionary key is the computer name for this id.
                    var computerInfo = ad.GetComputers("id = " + wid.ToString());
                    foreach(string cname in computerInfo.Keys)
                    {
                        // The domain is resolved per computer id, so the target's domain can
                        // differ from the user's.
                        var domarget = ad.GetDomainNameForComputerId(wid, false);
                        var workfix = userdomain + @"\" + u.UserName + " accessing " + domarget + @"\" + cname;
                        if(!retVal.Contains(workfix))
                        {
                            retVal.Add(workfix);
                        }
                    }
                }
            }

            return retVal;
        }



        #region LogonData
        /// <summary>
        /// Gathers logon events for each listed computer and groups them by user id. The value
        /// lists hold one computer id per event, so they can contain repeats.
        /// </summary>
        public static Dictionary<int, List<int>> GetLogonEventDictionary(AssessmentData ad, List<int> computers)
        {
            //Get all the logon events for the given computers
            List<LogonEvent> allevents = new List<LogonEvent>();

            foreach(var compid in computers)
            {
                // Loads the full computer details because the logon query is keyed by local domain
                // and name, not by id.
                var compInfo = ad.GetComputerDetails(compid, AssessmentData.ComputerParts.All);
                string domain = compInfo.LocalDomain;
                string computer = compInfo.Name;

                List<LogonEvent> logons = new List<LogonEvent>();

                // GetLogonEventsForComputer appends into the list passed by ref; a new list per
                // computer keeps one computer's results apart from the next.
                ad.GetLogonEventsForComputer(domain, computer, ref logons);

                allevents.AddRange(logons);
            }




            // Every event is collected before grouping, so the map covers all listed computers
            // together.
            var logonDictionary = new Dictionary<int, List<int>>();

            foreach(var logon in allevents)
            {
                // Each event is resolved to its user with a separate lookup.
                int userId = ad.GetUserIdFromLogonEventId(logon.Id);
                if(!logonDictionary.ContainsKey(userId))
                {
                    logonDictionary.Add(userId, new List<int>());
                }

                // The computer id comes from the event itself, not from the loop over computers.
                logonDictionary[userId].Add(logon.ComputerId);

            }

            return logonDictionary;
        }


        #endregion
        #endregion

        #region HELPER CLASS


        /// <summary>
        /// Inheritance bits of an access control entry, using the standard ACE flag values.
        /// </summary>
        [Flags()]
        enum AceFlags
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16
        }

        /// <summary>
        /// ACE type codes; only the value 0 (AccessAllowed) is tested, as a string, in
        /// GetComputerWithShares.
        /// </summary>
        [Flags()]
        enum AceType
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2
        }

        /// <summary>
        /// Access-mask bits whose names become the rights text through ToString("G"); uint is
        /// needed because GenericRead uses the top bit.
        /// </summary>
        [Flags()]
        enum Mask : uint
        {
            /// <summary>
            /// The values through 256 are the file-specific rights bits.
            /// </summary>
            FileReadData = 1,
            FileWriteData = 2,
            FileAppendData = 4,
            FileReadEA = 8,
            FileWriteEA = 16,
            FileExecute = 32,
            FileDeleteChild = 64,
            FileReadAttributes = 128,
            FileWriteAttributes = 256,
            /// <summary>
            /// Standard rights, starting at bit 16.
            /// </summary>
            Delete = 65536,
            ReadControl = 131072,
            WriteDac = 262144,
            WriteOwner = 524288,
            Synchronize = 1048576,
            AccessSystemSecurity = 16777216,
            MaximumAllowed = 33554432,
            /// <summary>
            /// Generic rights occupy the top four bits.
            /// </summary>
            GenericAll = 268435456,
            GenericExecute = 536870912,
            GenericWrite = 1073741824,
            /// <summary>
            /// 2147483648 is bit 31, which exceeds int and is the reason the enum is based on uint.
            /// </summary>
            GenericRead = 2147483648
        }

        #endregion
    }
}
