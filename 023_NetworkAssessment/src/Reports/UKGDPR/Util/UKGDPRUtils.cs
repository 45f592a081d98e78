/*
 * Builds the UK GDPR and ISO 27001 issue lists, and supplies the helper checks that decide which
 * computers, accounts, ports, survey rows and scan findings count as failures. The two
 * GetIssueDetails methods try every value of their issue-type enum. Each new detail goes to
 * Issue.HasIssue along with any matching detail from a previous list, and the ones it confirms are
 * kept, then mitigated from the compensating worksheet and sorted. The other static methods each
 * read one source: AssessmentData scan tables, SecurityAssessment policy and port data,
 * assessor-filled Survey tables, or OpenVAS scan lists. They return lists or pass/fail flags. The
 * only shared state is a static ISO 27001 snapshot blacklist, which nothing here modifies.
 */
namespace NetworkAssessment.Reports.UKGDPR.Util
{
    using NetworkAssessment.Openvas.OpenVas7;
    using NetworkAssessment.Reports.GDPR;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.style;
    using NetworkAssessment.Survey.Builders.GDPR;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using NetworkAssessment.Util;
    using NLog;
    using MindFusion.Charting;
    using MindFusion.Charting.WinForms;
    using MindFusion.Common;
    using NetworkDetectiveHelper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;

    /// <summary>
    /// Helper checks used to build the UK GDPR and ISO 27001 issue lists.
    /// </summary>
    public class UKGDPRUtils
{
        /// <summary>
        /// ISO 27001 issue types that IsSnapshotBlacklisted reports as blacklisted for the snapshot
        /// report. Membership is tested with List.Contains, so entry order does not matter and a
        /// repeated entry changes nothing. Inside this class, editing the list changes only what
        /// IsSnapshotBlacklisted returns; GetIssueDetailsISO27001 does not read it.
        /// </summary>
        static List<Issue.ISO27001IssueDetailType> brivolorSnapshotReportISO27001IssueBlacklist = new List<Issue.ISO27001IssueDetailType> { Issue.ISO27001IssueDetailType.ISO27001PolicyLastReview,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001ContacrAuthorities,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001SpecialInterestGroups,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001ProjectManagement,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001MDM,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001Teleworking,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001BackgroundCheck,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001InadequateTerm,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackSecurityTranining,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackOffBoarding,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001UnauthorizedAsset,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001UnownedAsset,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackLabelingProcess,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackBestPractices,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001UnauthorizedUser,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackBestPracticesSourceCode,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001Cryptographic,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001WalkThrought,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackOperatingProcedures,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackIncidentManagement,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LaskContinuityPlan,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001InformationProcessingFacilities,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001MissingPortJustification,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001SecurityFeaturesNotDocumented,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001FormerEmployeeWithEnabledAccount,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001VendorNotInUse,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001FormerVendorWithEnabledAccount,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001PotentialFormerVendorWithEnabledAccount,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001ThirdPartyManagementResponsibilitiesNotDefined,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001ThirdPartySecurityProceduresNotDefined,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001LackOfBackupPolicy,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001MissingProvisionDeprovisionProcedure,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001SecuringApplications,
                                                                                                                    Issue.ISO27001IssueDetailType.ISO27001PotentialTerminatedUsers };



        /// <summary>
        /// This function will get the UKG_GDPR formatted IssueDetaills for the passed in data.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsUKGDPR(AssessmentData ad, SecurityAssessment sa, List<global::NetworkAssessment.Survey.Model.Survey> surveys, String[] savedServices, List<IssueDetail> oldIssueList, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, bool forBrivolorSnapshotReport = false)
        {
            // Holds only the details that HasIssue confirmed, so it is empty when no issue type
            // applies.
            List<IssueDetail> newIssueList = new List<IssueDetail>();
            Dictionary<string, string>MitigationReasonList = new Dictionary<string, string>();

            //
            // Figure out which UKGDPR Issues were already in the list.
            //
            Dictionary<Issue.UKGDPRIssueDetailType, UKGDPRIssueDetail> oldIssues = new Dictionary<Issue.UKGDPRIssueDetailType, UKGDPRIssueDetail>();
            // A null previous list means there is no saved data to carry over; every issue type is
            // then evaluated with the shorter HasIssue call below.
            if (oldIssueList != null)
            {
                foreach (IssueDetail issueDetail in oldIssueList)
                {
                    // A previous list can hold details of other kinds; only UK GDPR details are
                    // indexed for reuse in this pass.
                    if (!(issueDetail is UKGDPRIssueDetail)) continue; // skip remedy since it is old stuff

                    UKGDPRIssueDetail info = (UKGDPRIssueDetail)issueDetail;

                    // If the previous list holds the same issue type twice, the first one wins and
                    // later ones are ignored, so Add never meets a duplicate key.
                    if (!oldIssues.ContainsKey(info.IssueType))
                    {
                        oldIssues.Add(info.IssueType, info);
                    }
                }
            }

            // Every enum value is tried, so a newly added UKGDPRIssueDetailType becomes a
            // candidate here with no further change; whether it is reported depends only on what
            // Issue.HasIssue returns for it.
            foreach (Issue.UKGDPRIssueDetailType issueType in Enum.GetValues(typeof(Issue.UKGDPRIssueDetailType)))
            {
                //
                // Create a new issue.
                //
                UKGDPRIssueDetail issue = new UKGDPRIssueDetail();
                // IssueType is the only field set before the lookup and the HasIssue call, and the
                // old-issue dictionary is keyed by it.
                issue.IssueType = issueType;

                //
                // If we have a mitigation reason for this issue - put it in
                //
                if (MitigationReasonList.ContainsKey(issue.IssueType.ToString()))
                {
                    issue.MitigationReason = MitigationReasonList[issue.IssueType.ToString()];
                }


                //
                // Is it on the old list? If so it holds the saved remedy info
                //
                UKGDPRIssueDetail oldIssue = null;
                if (oldIssues.ContainsKey(issue.IssueType))
                {
                    oldIssue = oldIssues[issue.IssueType];
                }

                // The two calls differ only in whether the saved detail is passed. The new detail
                // goes by ref, so HasIssue may fill it in or swap it for another instance before
                // it is added to the result. Both calls pass null for the same two positional
                // arguments.
                if (oldIssue != null)
                {
                    if (Issue.HasIssue(ref issue, sa, ad, surveys, null, null, savedServices, reportStyle, externalScanList, internalScanList, oldIssue, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                        newIssueList.Add(issue);
                }
                else
                {
                    if (Issue.HasIssue(ref issue, sa, ad, surveys, null, null, savedServices, reportStyle, externalScanList, internalScanList, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                        newIssueList.Add(issue);
                }
            }
            //
            // Compensatingworksheet Check
            //
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref newIssueList, GdprConstants.TITLE_COMPENSATINGWORKSHEET);

            // The compensating-worksheet step has just run on the unsorted list. An ascending sort
            // with IssueDetailComparer followed by Reverse gives the comparer's descending order.
            // List.Sort is not stable, so details that compare equal may come out in either order.
            newIssueList.Sort(new IssueDetailComparer());
            newIssueList.Reverse();
            return newIssueList;
        }



        /// <summary>
        /// Follows the same steps as GetIssueDetailsUKGDPR, using ISO27001IssueDetailType and
        /// ISO27001IssueDetail. In the shown code, the only difference in the calls is an extra
        /// positional true passed to HasIssue when a saved detail exists.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsISO27001(AssessmentData ad, SecurityAssessment sa, List<global::NetworkAssessment.Survey.Model.Survey> surveys, String[] savedServices, List<IssueDetail> oldIssueList, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, bool forBrivolorSnapshotReport = false)
        {
            List<IssueDetail> newIssueList = new List<IssueDetail>();
            Dictionary<string, string> MitigationReasonList = new Dictionary<string, string>();

            //
            // Figure out which ISO27001 Issues were already in the list.
            //
            Dictionary<Issue.ISO27001IssueDetailType, ISO27001IssueDetail> oldIssues = new Dictionary<Issue.ISO27001IssueDetailType, ISO27001IssueDetail>();
            // Null means no saved data; every ISO 27001 type then takes the shorter HasIssue call.
            if (oldIssueList != null)
            {
                foreach (IssueDetail issueDetail in oldIssueList)
                {
                    if (!(issueDetail is ISO27001IssueDetail)) continue; // skip remedy since it is old stuff

                    ISO27001IssueDetail info = (ISO27001IssueDetail)issueDetail;

                    // With duplicate issue types in the previous list, the first occurrence is
                    // kept and the rest are ignored.
                    if (!oldIssues.ContainsKey(info.IssueType))
                    {
                        oldIssues.Add(info.IssueType, info);
                    }
                }
            }

            // Every ISO 27001 type is evaluated here, including those on the snapshot blacklist.
            // This method never calls IsSnapshotBlacklisted; it only forwards the snapshot flag to
            // HasIssue.
            foreach (Issue.ISO27001IssueDetailType issueType in Enum.GetValues(typeof(Issue.ISO27001IssueDetailType)))
            {
                //
                // Create a new issue.
                //
                ISO27001IssueDetail issue = new ISO27001IssueDetail();
                issue.IssueType = issueType;

                //
                // If we have a mitigation reason for this issue - put it in
                //
                if (MitigationReasonList.ContainsKey(issue.IssueType.ToString()))
                {
                    issue.MitigationReason = MitigationReasonList[issue.IssueType.ToString()];
                }


                //
                // Is it on the old list? If so it holds the saved remedy info
                //
                ISO27001IssueDetail oldIssue = null;
                if (oldIssues.ContainsKey(issue.IssueType))
                {
                    oldIssue = oldIssues[issue.IssueType];
                }

                if (oldIssue != null)
                {
                    // In this call the snapshot flag follows the extra true positionally rather
                    // than by name, so the argument order must match HasIssue's parameter list.
                    if (Issue.HasIssue(ref issue, sa, ad, surveys, null, null, savedServices, reportStyle, externalScanList, internalScanList, oldIssue, true, forBrivolorSnapshotReport))
                        newIssueList.Add(issue);
                }
                else
                {
                    if (Issue.HasIssue(ref issue, sa, ad, surveys, null, null, savedServices, reportStyle, externalScanList, internalScanList, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                        newIssueList.Add(issue);
                }
            }

            //
            // Compensatingworksheet Check
            //
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref newIssueList, GdprConstants.TITLE_COMPENSATINGWORKSHEET);

            // Sorted ascending and then reversed, as in the UK GDPR variant, giving the comparer's
            // descending order.
            newIssueList.Sort(new IssueDetailComparer());
            newIssueList.Reverse();
            return newIssueList;
        }

        /// <summary>
        /// Tells whether the collection ran without a domain by checking the stored collector
        /// arguments for the text NoDomain.
        /// </summary>
        public static bool IsWorkGroup(AssessmentData assessmentScanData)
        {
            try
            {
                bool isWorkGroup = false;
                DataTable audit = new DataTable();
                // Reads every collectionDetails row whose property is args. Any failure while
                // querying or reading rows goes to the catch below and yields false.
                assessmentScanData.db.GetDataTable("select value from collectionDetails where property='args' ", ref audit);
                foreach (DataRow row in audit.Rows)
                {
                    string prop = SQLiteDatabase.GetStringFromDataRow(row, "value");
                        // Each row overwrites the flag, so with several args rows the answer comes
                        // from the last one read; with no rows it stays false. Contains is
                        // case-sensitive, so only the exact spelling NoDomain matches.
                        isWorkGroup = prop.Contains("NoDomain");
                }
                return isWorkGroup;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns the first category of an asset-inventory survey into GDPRAsset records, one per
        /// table row across all topics of that category.
        /// </summary>
        public static List<GDPRAsset> OutputAssetTable(NetworkAssessment.Survey.Model.Survey AssetInv)
        {
            List<GDPRAsset> ls = new List<GDPRAsset>();
            // The category is looked up by its own id and the first match taken. The survey must
            // therefore have at least one category and the lookup must return at least one result,
            // otherwise an index exception reaches the caller.
            var category = SurveyHelper.GetCategoryWithId(AssetInv, AssetInv.Categories[0].Id)[0];
            foreach (var topic in category.Topics)//subCategory
            {
                var rows = topic.Table.Rows;
                foreach (var cell in rows)
                {
                    // Columns are read by fixed position, 0 through 10. A null cell becomes an
                    // empty string, and a row with fewer than eleven cells throws out of this
                    // method.
                    GDPRAsset obj = new GDPRAsset();
                    obj.DeviceName = (cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                    obj.DeviceType = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                    obj.Ip = (cell.Cells[2].Value == null ? "" : cell.Cells[2].Value.ToString());
                    obj.OperatingSystem = (cell.Cells[3].Value == null ? "" : cell.Cells[3].Value.ToString());
                    obj.Description = (cell.Cells[4].Value == null ? "" : cell.Cells[4].Value.ToString());
                    obj.Owner = (cell.Cells[5].Value == null ? "" : cell.Cells[5].Value.ToString());
                    obj.AcceptableUse = (cell.Cells[6].Value == null ? "" : cell.Cells[6].Value.ToString());
                    obj.Environment = (cell.Cells[7].Value == null ? "" : cell.Cells[7].Value.ToString());
                    obj.Backup = (cell.Cells[8].Value == null ? "" : cell.Cells[8].Value.ToString());
                    obj.DeviceClassification = (cell.Cells[9].Value == null ? "" : cell.Cells[9].Value.ToString());
                    obj.SensitiveClassification = (cell.Cells[10].Value == null ? "" : cell.Cells[10].Value.ToString());
                    ls.Add(obj);
                }
            }
            return ls;
        }

        /// <summary>
        /// Turns the first category of a user-review survey into UserAccess records. The
        /// account-type and former-user checks later in this class all read the survey through this
        /// method.
        /// </summary>
        public static List<UserAccess> OutputUserAccessTable(NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<UserAccess> ls = new List<UserAccess>();
            List<Category> categotyList = UserReview.Categories;
            // An empty category list gives an empty result instead of an exception, unlike
            // OutputAssetTable.
            if (categotyList.Count > 0)
            {
                foreach (var topic in categotyList[0].Topics)
                {
                    var rows = topic.Table.Rows;
                    foreach (var cell in rows)
                    {
                        UserAccess access = new UserAccess();
                        access.UserName = (cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                        access.DisplayName = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                        access.IsPrivileged = (cell.Cells[2].Value == null ? "" : cell.Cells[2].Value.ToString());
                        access.LastLogin = (cell.Cells[3].Value == null ? "" : cell.Cells[3].Value.ToString());
                        access.AccountType = (cell.Cells[4].Value == null ? "" : cell.Cells[4].Value.ToString());
                        // The authorised answer is read from cell 6 for CMMC surveys and from cell
                        // 5 otherwise; cells 0 to 4 are read the same way in both cases.
                        if (UserReview.Module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.CMMC)
                        {
                            access.Authorised = (cell.Cells[6].Value == null ? "" : cell.Cells[6].Value.ToString());
                        }
                        else
                        {
                            access.Authorised = (cell.Cells[5].Value == null ? "" : cell.Cells[5].Value.ToString());
                        }
                        // The domain name comes from an underscore-separated segment of the topic
                        // id, not from the row. For the id in the comment, Split gives SUR,
                        // UKGDPR, USER, T1, D0, T2, D0, so index 3 is T1 and index 5 is T2. An id
                        // with too few segments throws ArgumentOutOfRangeException.
                        List<String> Split_Id = topic.Id.Split('_').ToList();//Id :"SUR_UKGDPR_USER_T1_D0_T2_D0"
                        if(UserReview.Module == global::NetworkAssessment.Survey.Model.Survey.InFormModule.CMMC)
                        {
                            access.DomainName = Split_Id[5];
                        }
                        else
                        {
                            access.DomainName = Split_Id[3];
                        }                        
                        ls.Add(access);
                    }
                }
            }
            return ls;
        }

        /// <summary>
        /// Builds a lookup from the walkthrough survey's first category. The key is the answer in
        /// cell 1 and the value is the item text in cell 0, so callers look items up by answer.
        /// </summary>
        public static Dictionary<string, string> Walkthrough_Checklist(NetworkAssessment.Survey.Model.Survey SiteWalkthrough)
        {
            Dictionary<string, string> Walkthrough_Checklist = new Dictionary<string, string>();
            var category = SurveyHelper.GetCategoryWithId(SiteWalkthrough, SiteWalkthrough.Categories[0].Id)[0];
            foreach (var topic in category.Topics)//Subcategory
            {
                var rows = topic.Table.Rows;
                foreach (var cell in rows)
                {
                    string key = (cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                    string answer = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                    // Dictionary.Add throws ArgumentException on a repeated key, so two rows with
                    // the same answer text, including two empty answers, end the method with that
                    // exception.
                    Walkthrough_Checklist.Add(answer, key);  
                }
            }
            return Walkthrough_Checklist;
        }

        /// <summary>
        /// Lists computers whose Account lockout threshold is 0 or above 6. For each computer the
        /// lockout policy rows are loaded by section name, and the leading number of each threshold
        /// setting is parsed and grouped by value.
        /// </summary>
        public static List<string> GDPR_PCI_PasswordLockout(SecurityAssessment securityScanData)
        {
            Dictionary<string, List<PolicySettingRow>> lockoutPolicy = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> list = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment computer in securityScanData.ComputerList)
            {
                // lockoutPolicy is declared outside the loop and handed to GetPolicySettingRows by
                // ref for each computer; the section is read right after each call, paired with
                // that computer's name.
                securityScanData.GetPolicySettingRows(computer.computerName, computer.accountLockoutPolicy, ref lockoutPolicy);
                string section = "Account lockout threshold";
                if (lockoutPolicy.ContainsKey(section))//Account Lockout Threshold
                {
                    List<PolicySettingRow> settings = lockoutPolicy[section];
                    foreach (PolicySettingRow setting in settings)
                    {
                        try
                        {
                            // Only the first space-separated token is parsed. A setting of 5
                            // invalid logon attempts gives 5 and passes; 10 gives 10 and is
                            // flagged. A non-numeric first token makes Convert.ToInt32 throw
                            // FormatException, which is logged, and that row is skipped.
                            string[] items = setting.setting.Split(' ');
                            if (items.Length > 0)
                            {
                                int length = Convert.ToInt32(items[0]);
                                // A threshold of 0 means accounts are never locked out, so it is
                                // flagged along with anything above six attempts.
                                if (length == 0 || length > 6)
                                {
                                    if (!list.ContainsKey(length))
                                    {
                                        list.Add(length, new List<string>());
                                    }
                                    // Names are not de-duplicated here, so a computer with several
                                    // threshold rows of the same value can appear more than once.
                                    list[length].Add(computer.computerName);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                }
            }
            List<string> finalList = new List<string>();
            // The buckets are joined in the dictionary's enumeration order, so computers with the
            // same value stay together, but no numeric ordering is applied.
            foreach (int number in list.Keys)
            {
                finalList.AddRange(list[number]);
            }
            return finalList;
        }

        /// <summary>
        /// Lists computers whose Account lockout duration is 0 or over 30. Disabled and Not
        /// Applicable, in any case, are counted as 0.
        /// </summary>
        public static List<string> GDPR_PCI_PasswordLockoutDuration(SecurityAssessment securityScanData)
        {
            Dictionary<string, List<PolicySettingRow>> lockoutPolicy = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> list = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment computer in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(computer.computerName, computer.accountLockoutPolicy, ref lockoutPolicy);

                string section = "Account lockout duration";
                if (lockoutPolicy.ContainsKey(section))//Account lockout duration
                {
                    List<PolicySettingRow> settings = lockoutPolicy[section];

                    foreach (PolicySettingRow setting in settings)
                    {
                        try
                        {
                            // Starts at -1, which fails the test below. The keyword match
                            // upper-cases the setting, so disabled and DISABLED are treated alike.
                            int length = -1;
                            if (setting.setting.ToUpper() == "DISABLED" || setting.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                length = 0;
                            }
                            else
                            {
                                string[] items = setting.setting.Split(' ');
                                if (items.Length > 0)
                                {
                                    length = Convert.ToInt32(items[0]);
                                }
                            }
                            // Example: 15 minutes parses to 15 and passes; 60 minutes gives 60 and
                            // is flagged; Disabled becomes 0 and is flagged. Text whose first
                            // token is not a number throws, is logged, and does not flag the
                            // computer.
                            if (length == 0 || length > 30)
                            {
                                if (!list.ContainsKey(length))
                                {
                                    list.Add(length, new List<string>());
                                }
                                // Each computer is added once per value bucket, even if it has
                                // several duration rows with that value.
                                if (!list[length].Contains(computer.computerName))
                                {
                                    list[length].Add(computer.computerName);
                                }
                            }

                        }
                        catch (System.Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                }
            }
            List<string> finalList = new List<string>();
            foreach (int number in list.Keys)
            {
                finalList.AddRange(list[number]);
            }
            return finalList;
        }

        public static List<string> GDPR_PCI_RequiredAuthentication()
        {
            List<string> finalList = new List<string>();
            return finalList;
        }

        /// <summary>
        /// Lists computers whose Maximum password age is 0 or over 90. Disabled and Not Applicable
        /// are counted as 0.
        /// </summary>
        public static List<string> GDPR_PCI_PasswordChangePolicy(SecurityAssessment securityScanData)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicy = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> list = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment computer in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(computer.computerName, computer.passwordPolicy, ref passwordPolicy);

                string section = "Maximum password age";
                if (passwordPolicy.ContainsKey(section))//Maximum password age
                {
                    List<PolicySettingRow> settings = passwordPolicy[section];

                    foreach (PolicySettingRow setting in settings)
                    {
                        try
                        {
                            // The default here is 0, which already counts as failing, unlike the
                            // -1 used by the duration check.
                            int length = 0;
                            if (setting.setting.ToUpper() == "DISABLED" || setting.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                length = 0;
                            }
                            else
                            {
                                string[] items = setting.setting.Split(' ');
                                if (items.Length > 0)
                                {
                                    length = Convert.ToInt32(items[0]);
                                }
                            }
                            // Example: 42 days passes, 180 days is flagged, and 0, meaning
                            // passwords never expire, is flagged. Names are not de-duplicated
                            // within a bucket.
                            if (length == 0 || length > 90)
                            {
                                if (!list.ContainsKey(length))
                                {
                                    list.Add(length, new List<string>());
                                }
                                list[length].Add(computer.computerName);
                            }

                        }
                        catch (System.Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                }
            }
            List<string> finalList = new List<string>();
            foreach (int number in list.Keys)
            {
                finalList.AddRange(list[number]);
            }
            return finalList;
        }

        /// <summary>
        /// Lists computers that remember fewer than four previous passwords. Disabled, Not
        /// Applicable and Not Defined are counted as 0.
        /// </summary>
        public static List<string> GDPR_PCI_PasswordRepeatPolicy(SecurityAssessment securityScanData)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicy = new Dictionary<string, List<PolicySettingRow>>();
            Dictionary<int, List<string>> list = new Dictionary<int, List<string>>();
            foreach (ComputerSecurityAssessment computer in securityScanData.ComputerList)
            {
                securityScanData.GetPolicySettingRows(computer.computerName, computer.passwordPolicy, ref passwordPolicy);
                string section = "Enforce password history";
                if (passwordPolicy.ContainsKey(section))//Enforce password history
                {
                    List<PolicySettingRow> settings = passwordPolicy[section];
                    foreach (PolicySettingRow setting in settings)
                    {
                        try
                        {
                            int length = 0;
                            if (setting.setting.ToUpper() == "DISABLED" || setting.setting.ToUpper() == "NOT APPLICABLE" || setting.setting.ToUpper() == "NOT DEFINED")
                            {
                                length = 0;
                            }
                            else
                            {
                                string[] items = setting.setting.Split(' ');
                                if (items.Length > 0)
                                {
                                    length = Convert.ToInt32(items[0]);
                                }
                            }
                            // The test amounts to fewer than four. Example: 24 passwords
                            // remembered passes, 3 is flagged, and Not Defined becomes 0 and is
                            // flagged.
                            if (length == 0 || length < 4)
                            {
                                if (!list.ContainsKey(length))
                                {
                                    list.Add(length, new List<string>());
                                }
                                list[length].Add(computer.computerName);
                            }

                        }
                        catch (System.Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                    }
                }
            }
            List<string> finalList = new List<string>();
            foreach (int number in list.Keys)
            {
                finalList.AddRange(list[number]);
            }
            return finalList;
        }

        /// <summary>
        /// Lists included computers that report at least one antivirus product but none with
        /// IsEnabled equal to True.
        /// </summary>
        public static List<Computer> GDPR_PCI_AntiVirusNotEnabled(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                // The service-based detection list is built once before the per-computer loop, as
                // every endpoint-software check in this class does before calling
                // GetEndpointSoftware.
                assessmentScanData.BuildDetectByServiceList(savedServices);
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0");
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    // Computers that Include rejects for the run date are left out of every
                    // endpoint-software check in this class.
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                    bool wmiWorks = false;
                    string wmiWorksValue = "";
                    // wmiWorks is read as text and compared to true after lower-casing, so True
                    // and TRUE both count and any other value leaves it false.
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    // A computer with no antivirus and working WMI is skipped here;
                    // AntiVirusNotInstalled reports that case. A computer with no antivirus and
                    // failed WMI is not flagged either, because the block below needs at least one
                    // product.
                    if (avList.Count == 0 & wmiWorks)
                    {
                        continue;
                    }

                    if (avList.Count > 0)
                    {
                        bool isEnabled = false;
                        // One enabled product is enough: with two products where one reports True,
                        // the computer passes. The comparison is exact and case-sensitive against
                        // True.
                        foreach (SecurityCenter av in avList)
                        {
                            if (av.IsEnabled == "True")
                            {
                                isEnabled = true;
                            }
                        }
                        if (!isEnabled)
                        {
                            computerList.Add(comp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The try wraps the whole loop, so an exception on one computer stops the scan and
                // returns only the computers collected up to that point.
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Has the same shape as the enabled check, but only for non-server computers, and it tests
        /// UpToDate, where N/A also counts as current.
        /// </summary>
        public static List<Computer> GDPR_PCI_AntiVirusNotUpToDate(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);
                //load all the non-server computers
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))");
                // The ids come from a filter that drops any computer whose os,
                // osVersionFromRegistry or caption contains both win and server. SQLite LIKE
                // ignores ASCII case, so Windows Server in any casing is excluded, and a null
                // column does not match.
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                    bool wmiWorks = false;
                    string wmiWorksValue = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    if (avList.Count == 0 & wmiWorks)
                    {
                        continue;
                    }

                    if (avList.Count > 0)
                    {
                        bool isUpToDate = false;
                        foreach (SecurityCenter av in avList)
                        {
                            // Any one product reporting True or N/A lets the computer pass; the
                            // comparison is exact and case-sensitive.
                            if (av.UpToDate == "True" || av.UpToDate == "N/A")
                            {
                                isUpToDate = true;
                            }
                        }
                        if (!isUpToDate)
                        {
                            computerList.Add(comp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other endpoint checks, one exception ends the whole loop; the list
                // built so far is returned.
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Lists included computers where WMI worked but no antivirus product was found. A computer
        /// whose WMI failed is never listed, because its empty product list is not counted as a
        /// finding.
        /// </summary>
        public static List<Computer> AntiVirusNotInstalled(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0");
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                    bool wmiWorks = false;
                    string wmiWorksValue = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    if (avList.Count == 0 & wmiWorks)
                    {
                        computerList.Add(comp);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Lists included computers that either have no antispyware product while WMI worked, or
        /// have products of which none reports IsEnabled as True.
        /// </summary>
        public static List<Computer> GDPR_PCI_AntiSpywareNotEnabled(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0");
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                    bool wmiWorks = false;
                    string wmiWorksValue = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    // Unlike the antivirus enabled check, a missing product is flagged here too.
                    // The two conditions exclude each other on the list count, so each computer is
                    // added at most once.
                    if (aspyList.Count == 0 & wmiWorks)
                    {
                        computerList.Add(comp);
                    }
                    if (aspyList.Count > 0)
                    {
                        bool isEnabled = false;
                        foreach (SecurityCenter av in aspyList)
                        {
                            if (av.IsEnabled == "True")
                            {
                                isEnabled = true;
                            }
                        }
                        if (!isEnabled)
                        {
                            computerList.Add(comp);
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Lists non-server computers whose antispyware products all report an UpToDate value other
        /// than True or N/A. Computers with no product are skipped whatever their WMI state,
        /// through the continue or the count test.
        /// </summary>
        public static List<Computer> GDPR_PCI_AntiSpywareNoteUpToDate(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);
                //load all the non-server computers
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))");
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                    bool wmiWorks = false;
                    string wmiWorksValue = "";
                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    if (aspyList.Count == 0 & wmiWorks)
                    {
                        continue;
                    }

                    if (aspyList.Count > 0)
                    {
                        bool isUpToDate = false;
                        foreach (SecurityCenter av in aspyList)
                        {
                            if (av.UpToDate == "True" || av.UpToDate == "N/A")
                            {
                                isUpToDate = true;
                            }
                        }
                        if (!isUpToDate)
                        {
                            computerList.Add(comp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Collects the computers tied to any IP whose patch results include a failed check that is
        /// not marked non-critical.
        /// </summary>
        public static List<Computer> GDPR_PCI_SecurityPatches(AssessmentData assessmentScanData)
        {
            List<Msba> list = assessmentScanData.GetMbsaUpdatesOutput();
            List<Msba> list2 = assessmentScanData.GetMbsaPatchSummaryFromWindowsUpdates();//Patches
            // Results from both sources are merged before the scan, so an IP with a qualifying
            // failure in either source is reported; ipList keeps each IP once.
            list.AddRange(list2);
            List<string> ipList = new List<string>();
            foreach (Msba mbsa in list)
            {
                if (mbsa.IssueList.Count < 1) continue;
                if (ipList.Contains(mbsa.Ip)) continue;
                for (int i = 0; i < mbsa.IssueList.Count; i++)
                {
                    MbsaIssue mIssue = mbsa.IssueList[i];

                    // A null Score is skipped rather than treated as a failure.
                    if (mIssue.Score == null) continue;//prefast

                    // IndexOf here is case-sensitive. Example: a score containing Failed with no
                    // non-critical text adds the IP, Failed (non-critical) does not, and a passing
                    // score does not.
                    if (mIssue.Score.IndexOf("Failed") >= 0)
                    {
                        if (mIssue.Score.IndexOf("non-critical") < 0)
                        {
                            if (!ipList.Contains(mbsa.Ip))
                            {
                                ipList.Add(mbsa.Ip);
                            }
                        }
                    }
                }
            }
            List<int> computerIdList = new List<int>();
            foreach (string ip in ipList)
            {
                // One IP can map to several computer ids, and all of them are passed to
                // GetComputersDetails. Unlike the endpoint checks, this method does not filter
                // with Include.
                computerIdList.AddRange(assessmentScanData.GetComputerIdsByIp(ip));
            }
            List<Computer> computerList = assessmentScanData.GetComputersDetails(computerIdList, AssessmentData.ComputerParts.Base);
            return computerList;
        }

        /// <summary>
        /// Maps keys of the form port / PROTOCOL to a readable protocol name. The key spelling,
        /// including the spaces around the slash, must match the strings the port checks below use,
        /// because they look names up with the dictionary indexer.
        /// </summary>
        public static Dictionary<string, string> GetProtocolCommonNames()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("21 / TCP", "FTP");//data 20, control 21   https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=3      https://whatismyipaddress.com/port-21
            dict.Add("25 / TCP", "SMTP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=6  Simple Mail Transfer https://whatismyipaddress.com/port-25 
            dict.Add("53 / TCP", "DNS");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=8  https://whatismyipaddress.com/port-53
            dict.Add("69 / UDP", "Trivial File Transfer Protocol (TFTP)");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=16 https://whatismyipaddress.com/port-69
            dict.Add("80 / TCP", "HTTP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=17 https://whatismyipaddress.com/port-80
            dict.Add("123 / TCP", "NTP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=18 https://whatismyipaddress.com/port-123
            dict.Add("135 / TCP", "MS RPC");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=21 https://whatismyipaddress.com/port-135
            dict.Add("135 / UDP", "MS RPC");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=21 https://whatismyipaddress.com/port-135
            dict.Add("137 / TCP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=22 https://whatismyipaddress.com/port-137
            dict.Add("137 / UDP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=22 https://whatismyipaddress.com/port-137
            dict.Add("138 / TCP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=22 https://whatismyipaddress.com/port-138
            dict.Add("138 / UDP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=22 https://whatismyipaddress.com/port-138
            dict.Add("139 / TCP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=23 https://whatismyipaddress.com/port-139
            dict.Add("139 / UDP", "NetBIOS/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=23 https://whatismyipaddress.com/port-139
            dict.Add("161 / UDP", "Simple Network Management Protocol (SNMP)");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=25 https://whatismyipaddress.com/port-161
            dict.Add("162 / UDP", "Simple Network Management Protocol (SNMP)");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=25 https://whatismyipaddress.com/port-162
            dict.Add("443 / TCP", "HTTPS");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=31 http://whatismyipaddress.com/port-443
            dict.Add("445 / TCP", "SMB/IP");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=32 http://whatismyipaddress.com/port-445
            dict.Add("514 / UDP", "Syslog");//https://www.iana.org/assignments/service-names-port-numbers/service-names-port-numbers.xhtml?&page=39 http://whatismyipaddress.com/port-514
            dict.Add("6660 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6661 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6662 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6663 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6664 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6665 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6666 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6667 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6668 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6669 / TCP", "Internet Relay Chat (IRC)");
            return dict;
        }

        /// <summary>
        /// Reports protocol labels, not computers: each listed port that at least one computer
        /// listens on adds one entry, such as MS RPC (135 / TCP). A port with no listeners adds
        /// nothing.
        /// </summary>
        public static List<string> GDPR_PCI_OutboundCommunicationAllowed(SecurityAssessment securityScanData)
        {
            List<string> finalList = new List<string>();
            Dictionary<string, string> protocols = GetProtocolCommonNames();
            List<string> outboundBlackList = new List<string>();
            // https://comparitech.com/net-admin/pci-firewall-guide/   For full list : https://www.iana.org/assignments/port-numbers
            outboundBlackList.Add("135 / TCP");//Remote Procedure Call
            outboundBlackList.Add("135 / UDP");//Remote Procedure Call
            outboundBlackList.Add("137 / TCP");//NetBIOS
            outboundBlackList.Add("137 / UDP");//NetBIOS
            outboundBlackList.Add("138 / TCP");//NetBIOS
            outboundBlackList.Add("138 / UDP");//NetBIOS
            outboundBlackList.Add("139 / TCP");//NetBIOS
            outboundBlackList.Add("139 / UDP");//NetBIOS
            outboundBlackList.Add("445 / TCP");//Windows RPC
            outboundBlackList.Add("6660 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6661 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6662 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6663 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6664 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6665 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6666 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6667 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6668 / TCP");//Internet Relay Chat (IRC)
            outboundBlackList.Add("6669 / TCP");//Internet Relay Chat (IRC)

            // Every port in this list has a name in GetProtocolCommonNames. A port added here
            // without a matching name would raise KeyNotFoundException, be logged, and be left out
            // of the result.
            foreach (string black in outboundBlackList)
            {
                // The port text is passed to GetComputersWithListeningPort in the same port /
                // PROTOCOL form used as the dictionary key.
                List<ComputerSecurityAssessment> compList = securityScanData.GetComputersWithListeningPort(black);
                if (compList.Count > 0)
                {
                    string commonName = "";
                    try
                    {
                        commonName = protocols[black];
                        finalList.Add(commonName + " (" + black + ")");
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                }
            }
            return finalList;
        }

        /// <summary>
        /// Follows the same procedure as the outbound check for the TFTP, SNMP and Syslog ports; a
        /// hit on 69 / UDP produces Trivial File Transfer Protocol (TFTP) (69 / UDP).
        /// </summary>
        public static List<string> GDPR_PCI_SystemControlledProtocols(SecurityAssessment securityScanData)
        {
            List<string> finalList = new List<string>();
            Dictionary<string, string> protocols = GetProtocolCommonNames();
            List<string> outboundBlackList = new List<string>();
            // https://comparitech.com/net-admin/pci-firewall-guide/   For full list : https://www.iana.org/assignments/port-numbers
            outboundBlackList.Add("69 / UDP");//TFTP
            outboundBlackList.Add("161 / UDP");//SNMP
            outboundBlackList.Add("162 / UDP");//SNMP
            outboundBlackList.Add("514 / UDP");//Syslog

            // All four ports here are keys in GetProtocolCommonNames; an unknown port would be
            // logged and omitted.
            foreach (string black in outboundBlackList)
            {
                List<ComputerSecurityAssessment> compList = securityScanData.GetComputersWithListeningPort(black);
                if (compList.Count > 0)
                {
                    string commonName = "";
                    try
                    {
                        commonName = protocols[black];
                        finalList.Add(commonName + " (" + black + ")");
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                }
            }
            return finalList;
        }

        /// <summary>
        /// Returns every tested URL that connected, or an empty list with the error logged if the
        /// lookup throws.
        /// </summary>
        public static List<Url> GDPR_PCI_UnrestrictedWebAccess(SecurityAssessment securityScanData)
        {
            List<Url> finalList = new List<Url>();
            try
            {
                finalList = securityScanData.GetAllUrlsTestedThatConnected();
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }
            return finalList;
        }

        /// <summary>
        /// Fails if any row in any audit category is set to No auditing or Not enabled, in any
        /// case. Rows from every category returned by GetAuditPolicyRows are checked, and an empty
        /// set of audit rows passes.
        /// </summary>
        public static bool GDPR_PCI_AdministrativeAccountAuditing(SecurityAssessment securityScanData)
        {
            bool testPass = true;
            List<string> policyKeyList = new List<string> { "AUDIT ACCOUNT LOGON EVENTS",
                                                            "AUDIT ACCOUNT MANAGEMENT",
                                                            "AUDIT DIRECTORY SERVICE ACCESS",
                                                            "AUDIT POLICY CHANGE",
                                                            "AUDIT PRIVILEGE USE" };
            Dictionary<string, List<PolicySettingRow>> auditRows = securityScanData.GetAuditPolicyRows();
            foreach (string auditName in auditRows.Keys)
            {
                List<PolicySettingRow> settingRows = auditRows[auditName];
                for (int i = 0; i < settingRows.Count; i++)
                {
                    PolicySettingRow row = settingRows[i];
                    if (row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED")
                    {
                        testPass = false;
                    }
                }
            }
            return testPass;
        }

        public static List<LogonEvent> GDPR_PCI_ExcessiveLoginFailures(AssessmentData assessmentScanData)
        {
            List<int> computerIds = assessmentScanData.GetComputerIds("id > 0");
            List<LogonEvent> logonFailList = new List<LogonEvent>();
            foreach (int id in computerIds)
            {
                List<LogonEvent> auditLogons = new List<LogonEvent>();
                List<LogonEvent> auditFailureLogons = new List<LogonEvent>();
                List<LogonEvent> auditSuccessLogons = new List<LogonEvent>();
                Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                bool hasLocalLogon = false;
                assessmentScanData.GetLogonEventsForComputer(false, id, true, ref auditLogons, ref auditSuccessLogons, ref auditFailureLogons, ref hasLocalLogon);
                List<LogonEvent> display = new List<LogonEvent>();
                if (auditLogons.Count > 0)
                {
                    logonFailList.AddRange(auditLogons);
                }
                if (auditSuccessLogons.Count > 0)
                {
                    logonFailList.AddRange(auditSuccessLogons);
                }
            }
            return logonFailList;
        }

        /// <summary>
        /// Like the administrative auditing check, but a disabled row fails the test only when its
        /// category name, upper-cased, is one of the five listed names. For example, a No auditing
        /// row under Audit object access is ignored.
        /// </summary>
        public static bool GDPR_PCI_AccountChangeAuditing(SecurityAssessment securityScanData)
        {
            bool testPass = true;
            List<string> policyKeyList = new List<string> { "AUDIT ACCOUNT LOGON EVENTS",
                                                            "AUDIT ACCOUNT MANAGEMENT",
                                                            "AUDIT DIRECTORY SERVICE ACCESS",
                                                            "AUDIT POLICY CHANGE",
                                                            "AUDIT PRIVILEGE USE" };
            Dictionary<string, List<PolicySettingRow>> auditRows = securityScanData.GetAuditPolicyRows();
            foreach (string auditName in auditRows.Keys)
            {
                List<PolicySettingRow> settingRows = auditRows[auditName];
                for (int i = 0; i < settingRows.Count; i++)
                {
                    PolicySettingRow row = settingRows[i];
                    if (row.setting.ToUpper() == "NO AUDITING" || row.setting.ToUpper() == "NOT ENABLED")
                    {
                        if (policyKeyList.Contains(auditName.ToUpper()))
                        {
                            testPass = false;
                        }
                    }
                }
            }
            return testPass;
        }

        /// <summary>
        /// Returns the external-port rows whose Justification is empty or only whitespace; a null
        /// cell was already turned into an empty string by GetExternalPort.
        /// </summary>
        public static List<ExternalPortClass> GDPR_PCI_MissingPortJustificationDisplay(global::NetworkAssessment.Survey.Model.Survey ExternalPort)
        {
            List<ExternalPortClass> finalList = new List<ExternalPortClass>();
            List<ExternalPortClass> exList = GetExternalPort(ExternalPort);
            foreach (var port in exList)
            {
                if (string.IsNullOrWhiteSpace(port.Justification))
                {
                    finalList.Add(port);
                }
            }
            return finalList;
        }

        /// <summary>
        /// Flattens an external-port survey into ExternalPortClass rows. Each category's name
        /// becomes the Ip of every row under its topics, and Documented is derived from an optional
        /// fourth cell plus the topic's attachments.
        /// </summary>
        public static List<ExternalPortClass> GetExternalPort(global::NetworkAssessment.Survey.Model.Survey ExternalPort)
        {
            List<ExternalPortClass> exList = new List<ExternalPortClass>();
            var category = ExternalPort.Categories;
            {
                foreach (var subcategory in category)// Sub category : Endpoints
                {
                    var topicList = subcategory.Topics;
                    foreach (var topic in topicList)//Topic
                    {
                        var rows = topic.Table.Rows;
                        foreach (var cell in rows)
                        {
                            ExternalPortClass obj = new ExternalPortClass();
                            // The IP comes from the category name, not from any cell, so all rows
                            // under one category share it.
                            obj.Ip = subcategory.Name;
                            obj.PortNumber = (cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                            obj.Justification = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                            obj.ProtocolSecure = (cell.Cells[2].Value == null ? "" : cell.Cells[2].Value.ToString());
                            string isDocument = "";
                            try
                            {
                                // Any exception while reading the fourth cell is swallowed and
                                // leaves isDocument empty, so a three-cell row falls through to
                                // the attachment rule.
                                if (cell.Cells.Count > 2)
                                {
                                    isDocument = (cell.Cells[3].Value == null ? "" : cell.Cells[3].Value.ToString());
                                }
                            }
                            catch (Exception) { }

                            // Documented is Yes when the cell says Yes, or when it says anything
                            // other than No and the topic has attachments. Example: an empty cell
                            // with one attachment gives Yes, No with attachments gives No, and
                            // empty with none gives No. Matching is case-sensitive.
                            bool condition1 = isDocument.Equals("Yes");
                            bool condition2 = !isDocument.Equals("No") && (topic.Attachments.Count > 0);//Cell is empty and Attachments>0 we think Document is Yes.

                            if (condition1 | condition2) obj.Documented = "Yes";
                            else obj.Documented = "No";

                            exList.Add(obj);
                        }

                    }
                }
            }
            return exList;
        }

        /// <summary>
        /// Returns the rows whose derived Documented value is not Yes; a row without a recorded
        /// answer and without attachments therefore appears here.
        /// </summary>
        public static List<ExternalPortClass> GDPR_PCI_SecurityFeaturesNotDocumented(global::NetworkAssessment.Survey.Model.Survey ExternalPort)
        {
            List<ExternalPortClass> finalList = new List<ExternalPortClass>();
            List<ExternalPortClass> exList = GetExternalPort(ExternalPort);
            foreach (var port in exList)
            {
                if (!(port.Documented == "Yes"))//yes is pass and isn't shown on the report
                {
                    finalList.Add(port);
                }
            }
            return finalList;
        }

        public static List<string> GDPR_PCI_PotentialGenericAccounts(AssessmentData assessmentScanData, bool isWorkGroup)
        {
            List<string> finalList = new List<string>();
            List<SqlDomain> domainList = assessmentScanData.GetDomains();//All domains
            foreach (SqlDomain domain in domainList)
            {
                List<User> userList = assessmentScanData.GetEnabledUsersForDomain(domain.id);
                if (userList.Count > 0)
                {
                    foreach (User user in userList)
                    {
                        if (IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName))
                        {
                            // The domain part is the domain's Name property, joined to the user
                            // name with a backslash.
                            finalList.Add(domain.Name + @"\" + user.UserName);
                        }
                    }
                }
            }
            // Local accounts are checked only when the caller passes isWorkGroup, usually from
            // IsWorkGroup; domain users are checked in both cases.
            if (isWorkGroup)//LocalAccount
            {
                List<LocalAccount> localAccountList = assessmentScanData.GetLocalAccountsForDomainWithComputers();//Enabled or disabled
                foreach (LocalAccount user in localAccountList)
                {
                    if (IsGeneric(user.Name, user.FullName, user.FirstName, user.LastName))
                    {
                        finalList.Add(user.ComputerName + @"\" + user.Name);
                    }
                }
            }
            return finalList;
        }

        /// <summary>
        /// Judges whether an account looks shared. Name and display name are both required.
        /// Administrator or Admin in any case, or a display name that is one word or repeats its
        /// first word, marks the account generic. When both first and last names are present, that
        /// verdict stands only if the two are equal.
        /// </summary>
        private static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool generic = false;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(displayName))
            {
                return generic;//If a value is empty, we cannot determin whether it is generic.
            }

            if (name.ToUpper() == "ADMINISTRATOR")
            {
                generic = true;
            }
            else if (name.ToUpper() == "ADMIN")
            {
                generic = true;
            }
            else
            {
                // Example: a display name of Reception splits into one word and is generic, Test
                // Test repeats its first word and is generic, and Jane Doe is not. Splitting on
                // single spaces means a double space gives an empty second token.
                string[] displayNameList = displayName.Split(' ');
                if (displayNameList.Length < 2)
                {
                    generic = true;
                }
                else if (displayNameList[0] == displayNameList[1])
                {
                    generic = true;
                }
            }
            // This step can only clear a generic verdict, never create one. Example: name Admin
            // with first and last names John and Smith ends as not generic; with both set to
            // Scanner it stays generic; with either one empty the earlier verdict stands.
            if (generic && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))//Only generic==true, check whether FirstName == LastName
            {
                if (firstName == lastName)//Only can make sure user is generic.
                {
                    generic = true;
                }
                else
                {
                    generic = false;
                }
            }
            return generic;
        }

        /// <summary>
        /// Lists survey rows whose account type is Former User in any case, written as
        /// UserName\DisplayName.
        /// </summary>
        public static List<string> GDPR_PCI_FormerEmployeeWithEnabledAccount(global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<string> finalList = new List<string>();
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            foreach (UserAccess access in accessList)
            {
                if (access.AccountType.ToUpper() == "FORMER USER")
                    finalList.Add(access.UserName + @"\" + access.DisplayName);
            }
            return finalList;
        }

        /// <summary>
        /// Flags enabled, non-system domain users whose best last login is more than 30 days before
        /// the run date. When the scan found no domains, it does the same for survey rows under No
        /// Domain that are not already marked as former accounts.
        /// </summary>
        public static List<string> GDPR_PCI_PotentialFormerEmployeeWithEnabledAccount(IReportStyle reportStyle, global::NetworkAssessment.Survey.Model.Survey UserReview, AssessmentData assessmentScanData)
        {
            List<string> finalList = new List<string>();
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            {
                List<SqlDomain> domainList = assessmentScanData.GetDomains();
                foreach (SqlDomain domain in domainList)//Get local user. Only compare to interview
                {
                    // The domain name is passed with each user name to NdHelper.IsSystemUser, and
                    // a true result skips that user.
                    string name = domain.name;

                    List<User> userList = assessmentScanData.GetEnabledUsersForDomain(domain.id);
                    foreach (User user in userList)
                    {
                        bool testPass = false;
                        if (NdHelper.IsSystemUser(user.UserName, name))
                        {
                            continue;
                        }
                        // The comparison is exact, so only the lower-case value enabled counts.
                        if (user.Enabled == "enabled")
                        {
                            bool lastLogin = false;
                            string lastLoginTime = "<None>";
                            try
                            {
                                // Example: a best last login 45 days before runDate, plus 30 days,
                                // is still 15 days earlier, so the user is flagged; a login 10
                                // days before is not. If GetBestLastLogin throws, the user is
                                // flagged as well.
                                if (user.GetBestLastLogin().AddDays(30) < assessmentScanData.runDate)
                                {
                                    lastLogin = true;
                                }
                                lastLoginTime = user.GetBestLastLogin().ToString(reportStyle.DateFormat + " h:mm:ss tt");
                            }
                            catch (System.Exception)
                            {
                                lastLogin = true;
                            }
                            if (lastLogin)
                            {
                                try
                                {
                                    // The date uses the report style's date format plus a 12-hour
                                    // time. If the login lookup or the formatting throws,
                                    // <Unknown> is written instead.
                                    finalList.Add("Name: " + user.DisplayName + Environment.NewLine + "Last Login: " + user.GetBestLastLogin().ToString(reportStyle.DateFormat + " h:mm:ss tt"));
                                }
                                catch (System.Exception)
                                {
                                    finalList.Add("Name: " + user.DisplayName + Environment.NewLine + "Last Login: <Unknown>");
                                }
                            }
                        }
                    }
                }
            }
            // The survey fallback runs only when the scan data has no domains; when domains exist,
            // survey rows are never read in this step.
            if (assessmentScanData.domains.Count == 0)
            {
                List<UserAccess> accessList2 = new List<UserAccess>();
                foreach (UserAccess access in accessList)// Remove system default users need to remove
                {
                    if (NdHelper.IsSystemUser(access.UserName, ""))
                    {
                        continue;
                    }
                    // The account-type comparison is exact and case-sensitive, unlike the
                    // upper-cased matches in the single-type former checks.
                    if (access.AccountType != "Former User" && access.AccountType != "Former Third Party")//To avoid repeating
                    {
                        accessList2.Add(access);
                    }
                }

                // Only rows whose domain segment, taken from the topic id by
                // OutputUserAccessTable, equals No Domain are checked.
                var data = accessList2.Where(x => x.DomainName == "No Domain").ToList();


                foreach (UserAccess access in data)
                {
                    bool testPass = false;
                    string lastLoginTime = "<None>";

                    DateTime lastLogin;
                    // Parsing tries en-US first and then the current culture. If both fail,
                    // lastLogin is DateTime.MinValue, which plus 30 days is still before any real
                    // run date, so an unreadable or empty last login is flagged and printed as
                    // that minimum date.
                    if (!DateTime.TryParse(access.LastLogin, new CultureInfo("en-US"), DateTimeStyles.None, out lastLogin))
                        DateTime.TryParse(access.LastLogin, out lastLogin);
                    try
                    {
                        if (lastLogin.AddDays(30) < assessmentScanData.runDate)
                        {
                            testPass = true;
                        }
                        lastLoginTime = lastLogin.ToString();//To string not Long-time
                    }
                    catch (System.Exception)
                    {
                        testPass = true;
                    }
                    if (testPass)
                    {
                        try
                        {
                            finalList.Add("Name: " + access.DisplayName + Environment.NewLine + "Last Login: " + lastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt"));
                        }
                        catch (System.Exception)
                        {
                            finalList.Add("Name: " + access.DisplayName + Environment.NewLine + "Last Login: <Unknown>");
                        }
                    }
                }
            }
            return finalList;
        }

        public static bool GDPR_PCI_InteractiveLoginByFormerEmployeeOrVendor(global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            bool testPass = true;
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            return testPass;
        }

        /// <summary>
        /// Lists survey rows whose account type is Current Third Party in any case, written as
        /// UserName/DisplayName.
        /// </summary>
        public static List<string> GDPR_PCI_VendorNotInUse(global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<string> finalList = new List<string>();
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            foreach (UserAccess access in accessList)
            {
                if (access.AccountType.ToUpper() == "CURRENT THIRD PARTY")
                    finalList.Add(access.UserName + @"/" + access.DisplayName);
            }
            return finalList;
        }

        /// <summary>
        /// The output puts a forward slash between user and display name;
        /// GDPR_PCI_PotentialFormerVendorWithEnabledAccount compares domain users against exactly
        /// this format.
        /// </summary>
        public static List<string> GDPR_PCI_FormerVendorWithEnabledAccount(global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<string> finalList = new List<string>();
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            foreach (UserAccess access in accessList)
            {
                if (access.AccountType.ToUpper() == "FORMER THIRD PARTY")
                    finalList.Add(access.UserName + @"/" + access.DisplayName);
            }
            return finalList;
        }

        /// <summary>
        /// Cross-checks survey-declared former vendors against enabled domain users. It flags those
        /// whose best last login is more than 30 days before the run date, or cannot be read.
        /// </summary>
        public static List<string> GDPR_PCI_PotentialFormerVendorWithEnabledAccount(AssessmentData assessmentScanData, global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<string> accountList = GDPR_PCI_FormerVendorWithEnabledAccount(UserReview);
            List<string> finalList = new List<string>();
            List<SqlDomain> domainList = assessmentScanData.GetDomains();
            foreach (SqlDomain domain in domainList)//Get local user. Only compare to interview
            {
                string name = domain.name;
                List<User> userList = assessmentScanData.GetEnabledUsersForDomain(domain.id);
                foreach (User user in userList)
                {
                    string full = user.UserName + "/" + user.DisplayName;
                    // The match is exact and case-sensitive on UserName/DisplayName, so a display
                    // name that differs between the survey and the directory makes the user drop
                    // out.
                    if (!accountList.Contains(full)) continue;
                    if (user.Enabled == "enabled")
                    {
                        bool lastLogin = false;
                        string lastLoginTime = "<None>";
                        try
                        {
                            // The same 30-day rule as the former-employee check: a login 45 days
                            // before runDate is flagged, and a GetBestLastLogin exception also
                            // flags the user.
                            if (user.GetBestLastLogin().AddDays(30) < assessmentScanData.runDate)
                            {
                                lastLogin = true;
                            }
                            lastLoginTime = user.GetBestLastLogin().ToLongDateString();
                        }
                        catch (System.Exception)
                        {
                            lastLogin = true;
                        }
                        if (lastLogin)
                        {
                            finalList.Add(name + "\\" + user.UserName);
                        }
                    }
                }
            }
            return finalList;
        }

        /// <summary>
        /// Lists computers that have a screensaver turned on but not secured; a computer with no
        /// screensaver is not listed.
        /// </summary>
        public static List<string> GDPR_HIPAA_ScreenLockoutTurnedOff(SecurityAssessment securityScanData)
        {
            List<string> finalList = new List<string>();
            foreach (ComputerSecurityAssessment computer in securityScanData.ComputerList)
            {
                if (computer.screensaver)
                {
                    if (!computer.isScreenSaverSecure)
                    {
                        finalList.Add(computer.computerName);
                    }
                }
            }
            return finalList;
        }

        public static List<User> UsersPasswordNever(AssessmentData assessmentScanData)
        {
            List<User> userList = new List<User>();
            try
            {
                // Matches pwdexpires stored as FALSE or False, and access exactly enabled. SQLite
                // = compares text case-sensitively by default, so other spellings are not matched.
                string select = @"select * from users where ( pwdexpires = 'FALSE' or pwdexpires = 'False') and access='enabled' ";
                DataTable users = new DataTable();
                assessmentScanData.db.GetDataTable(select, ref users);
                foreach (DataRow row in users.Rows)
                {
                    User user = new User(row);
                    if (NdHelper.IsSystemUser(user.UserName, "")) continue;//To remove system default users. So eliminate the interference
                    userList.Add(user);
                }
            }
            catch (System.Exception ex)
            {
                // On failure the error is logged and the users gathered so far are returned.
                ReportLogger.Log("Error: " + ex?.ToString());
            }
            return userList;
        }

        /// <summary>
        /// Builds one line per OpenVAS NVT with high findings on the external scans, in the form
        /// Name / CVSS / IP. Scans whose totalIssuesHigh is zero are skipped without looking at
        /// their NVTs.
        /// </summary>
        public static List<String> ExternalVulCritical(List<OpenVas7Scan> externalScansList)
        {
            List<String> tempVulList = new List<String>();
            //User case priority is 1 critical/2 high/3 medium, but lib the case priority is 0 critical/1 high/2 medium.
            String issuesHigh = "";
            foreach (OpenVas7Scan ts in externalScansList)
            {
                if (ts.totalIssuesHigh > 0)//totalIssueshigh != critical
                {
                    foreach (OpenVas7Nvt nvt in ts.nvtList)
                    {
                        // Example: an NVT with issuesHigh 2 and highestCvss 9.8 gives Name: its
                        // name / CVSS: 9.8 / IP: the scan's IP. The same NVT on two scans gives
                        // two lines, and no de-duplication is done.
                        if (nvt.issuesHigh > 0)//nvt.issueshigh  high
                            tempVulList.Add("Name: " + nvt.nvtName +
                                 " / CVSS: " + nvt.highestCvss.ToString()
                                 + " / IP: " + ts.ip
                                );
                    }

                }
            }
            return tempVulList;
        }

        /// <summary>
        /// Same as ExternalVulCritical, but it uses the scan-level and per-NVT medium counts.
        /// </summary>
        public static List<String> ExternalVulMedium(List<OpenVas7Scan> externalScansList)
        {
            List<String> tempVulList = new List<String>();
            String issuesMedium = "";
            foreach (OpenVas7Scan ts in externalScansList)
            {
                if (ts.totalIssuesMedium > 0)
                {
                    foreach (OpenVas7Nvt nvt in ts.nvtList)
                    {
                        if (nvt.issuesMedium > 0)
                            tempVulList.Add("Name: " + nvt.nvtName +
                                " / CVSS: " + nvt.highestCvss.ToString()
                                + " / IP: " + ts.ip
                                );
                    }

                }
            }
            return tempVulList;
        }

        /// <summary>
        /// Unlike the external variant, every scan's NVT list is walked without first checking the
        /// scan-level total; the line format is the same.
        /// </summary>
        public static List<String> InternalVulCritical(List<OpenVas7Scan> internalScanList)
        {
            List<String> tempVulList = new List<String>();
            String issuesHigh = "";

            foreach (OpenVas7Scan ts in internalScanList)
            {
                foreach (OpenVas7Nvt nvt in ts.nvtList)
                {
                    if (nvt.issuesHigh > 0)
                        tempVulList.Add("Name: " + nvt.nvtName +
                               " / CVSS: " + nvt.highestCvss.ToString()
                               + " / IP: " + ts.ip
                              );
                }

            }
            return tempVulList;
        }

        /// <summary>
        /// The medium counterpart of InternalVulCritical; again there is no scan-level total check.
        /// </summary>
        public static List<String> InternalVulMedium(List<OpenVas7Scan> internalScanList)
        {
            List<String> tempVulList = new List<String>();
            String issuesMedium = "";

            foreach (OpenVas7Scan ts in internalScanList)
            {
                foreach (OpenVas7Nvt nvt in ts.nvtList)
                {
                    if (nvt.issuesMedium > 0)
                        tempVulList.Add("Name: " + nvt.nvtName +
                            " / CVSS: " + nvt.highestCvss.ToString()
                             + " / IP: " + ts.ip
                            );
                }

            }
            return tempVulList;
        }

        /// <summary>
        /// Returns the question text in cell 0 for rows in topics A13.3.2 and A13.2.2 whose cell 1
        /// answer is exactly No.
        /// </summary>
        public static List<string> InfoTransferMRIssueCheck(NetworkAssessment.Survey.Model.Survey ISO27001ComplianceQuestionnaire)
        {
            // A.13.2.2 Agreements on Information Transfer
            // Are information ransfer rules, procedures, or agreements established for all types of file transport (email, FTP, instant
            // messaging, text, etc.)?
            // A 13.3.2 Electronic Messaging
            // Are electronic messaging communications considered business or private, or does it vary based on authorized
            // business function? 
            //
            var category = SurveyHelper.GetCategoryWithId(ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];

            List<String> infoTransferList = new List<string>();

            foreach (var topic in category.Topics)
            {
                // The single & on two bools evaluates both sides but acts as a logical and, so
                // every topic other than the two named ids is skipped.
                if ((topic.Id != "A13.3.2")& (topic.Id != "A13.2.2")) { continue; }

                var rows = topic.Table.Rows;

                foreach (var cell in rows)
                {
                    // Only an exact No counts; an empty cell, lower-case no or any other text
                    // leaves the row out.
                    String devMgmt = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                    if (devMgmt.Equals("No"))
                    {
                        InfoTransfer obj = new InfoTransfer();

                        infoTransferList.Add(cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                    }
                }
            }

            return infoTransferList;
        }

        /// <summary>
        /// Selects the same topics as InfoTransferMRIssueCheck but tests cell 2 instead of cell 1.
        /// </summary>
        public static List<string> InfoTransferPIssueCheck(NetworkAssessment.Survey.Model.Survey ISO27001ComplianceQuestionnaire)
        {
            // A.13.2.2 Agreements on Information Transfer
            // Are information ransfer rules, procedures, or agreements established for all types of file transport (email, FTP, instant
            // messaging, text, etc.)?
            // A 13.3.2 Electronic Messaging
            // Are electronic messaging communications considered business or private, or does it vary based on authorized
            // business function? 
            //
            var category = SurveyHelper.GetCategoryWithId(ISO27001ComplianceQuestionnaire, "ISO27001_A13")[0];

            List<String> infoTransferList = new List<string>();

            foreach (var topic in category.Topics)
            {
                if ((topic.Id != "A13.3.2") & (topic.Id != "A13.2.2")) { continue; }

                var rows = topic.Table.Rows;

                foreach (var cell in rows)
                {
                    String sysMgmt = (cell.Cells[2].Value == null ? "" : cell.Cells[2].Value.ToString());
                    // Exact, case-sensitive comparison with No; a null cell has already become an
                    // empty string and is not reported.
                    if (sysMgmt.Equals("No"))
                    {
                        InfoTransfer obj = new InfoTransfer();

                        infoTransferList.Add(cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                    }
                }
            }

            return infoTransferList;
        }

        /// <summary>
        /// Lists included computers with no backup product, whatever their WMI state, or whose
        /// backup products all report an IsEnabled value other than True or N/A.
        /// </summary>
        public static List<Computer> GDPR_PCI_EndPointBackUp(string[] savedServices, AssessmentData assessmentScanData)
        {
            List<Computer> computerList = new List<Computer>();
            try
            {
                assessmentScanData.BuildDetectByServiceList(savedServices);
                List<int> computerIds = assessmentScanData.GetComputerIds("id > 0");
                foreach (int id in computerIds)
                {
                    Computer comp = assessmentScanData.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!comp.Include(assessmentScanData.runDate)) continue;
                   
                    bool wmiWorks = false;
                    string wmiWorksValue = "";

                    assessmentScanData.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorksValue);
                    if (wmiWorksValue.ToLower() == "true")
                    {
                        wmiWorks = true;
                    }
                    List<SecurityCenter> avList = new List<SecurityCenter>();
                    List<SecurityCenter> aspyList = new List<SecurityCenter>();
                    List<SecurityCenter> fwList = new List<SecurityCenter>();
                    List<SecurityCenter> buList = new List<SecurityCenter>();
                    assessmentScanData.GetEndpointSoftware(id, ref avList, ref aspyList, ref fwList, ref buList, savedServices);
                    // Unlike the antivirus checks, wmiWorks is not consulted here, so an empty
                    // product list is flagged even when WMI did not work.
                    if (buList.Count == 0)
                    {
                        computerList.Add(comp);
                    }

                    if (buList.Count > 0)
                    {
                        bool isEnabled = false;
                        foreach (SecurityCenter av in buList)
                        {
                            // One product reporting True or N/A is enough for the computer to
                            // pass.
                            if (av.IsEnabled == "True" || av.IsEnabled == "N/A")
                            {
                                isEnabled = true;
                            }
                        }
                        if (!isEnabled)
                        {
                            computerList.Add(comp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }
            return computerList;
        }

        /// <summary>
        /// Reads the first topic of the ISO27001_A14 category and returns the application rows
        /// whose authentication answer is anything but Yes in any case, including an empty cell.
        /// </summary>
        public static List<SecuringApps> SecuringAppList(global::NetworkAssessment.Survey.Model.Survey ISO27001ComplianceQuestionnaire)
        {
            List<SecuringApps> lsFinal = new List<SecuringApps>();
            List<SecuringApps> ls = new List<SecuringApps>();
            // The lookup's first result and that category's first topic are taken directly, so a
            // missing category or topic throws to the caller.
            var category = SurveyHelper.GetCategoryWithId(ISO27001ComplianceQuestionnaire, "ISO27001_A14")[0]; //"ISO27001"
            var topic = category.Topics[0];
            var rows = topic.Table.Rows;
            foreach (var cell in rows)
            {
                SecuringApps obj = new SecuringApps();
                obj.URL = (cell.Cells[0].Value == null ? "" : cell.Cells[0].Value.ToString());
                obj.Protocol = (cell.Cells[1].Value == null ? "" : cell.Cells[1].Value.ToString());
                obj.IsAuthenticated = (cell.Cells[2].Value == null ? "" : cell.Cells[2].Value.ToString());
                ls.Add(obj);
            }
            foreach (var p in ls)
            {
                // A null cell was already turned into an empty string, so ToUpper never runs on
                // null, and rows with no answer are reported.
                if (p.IsAuthenticated.ToUpper() != "YES")
                {
                    lsFinal.Add(p);
                }
            }
            return lsFinal;
        }

        /// <summary>
        /// Selects survey rows whose account type is exactly Former User or Former Third Party.
        /// List.Contains compares case-sensitively, unlike the upper-cased matches in the
        /// single-type former checks.
        /// </summary>
        public static List<UserAccess> GDPR_PotentialTerminatedUsers(global::NetworkAssessment.Survey.Model.Survey UserReview)
        {
            List<UserAccess> results = new List<UserAccess>();
            List<string> terminatedTypes = new List<string> { "Former User", "Former Third Party" };
            List<UserAccess> accessList = OutputUserAccessTable(UserReview);
            foreach (UserAccess access in accessList)
            {
                if (terminatedTypes.Contains(access.AccountType))
                    results.Add(access);
            }

            return results;
        }

        /// <summary>
        /// True when the issue type is in the static ISO 27001 snapshot list, found by a linear
        /// search over its fixed entries.
        /// </summary>
        public static bool IsSnapshotBlacklisted(Issue.ISO27001IssueDetailType issueType)
        {
            return brivolorSnapshotReportISO27001IssueBlacklist.Contains(issueType);
        }

    }
}
