/*
 * Evaluates report issues from two sources. CMMC details are filled from a survey worksheet. Their
 * scoring fields are set only when a topic answer marks a risk (for the level-3 supplement, also a
 * follow-up answer) or when the DEBUG flag is on. Title, issue and recommendation text are set
 * whenever the method gets past its guards. The isL1/L2/L3 checks run the matching HasIssueLevel
 * method with modified logic, then the compensating-worksheet step, and decide from both whether a
 * mitigated control should be listed. HasIssue dispatches on a Microsoft Cloud issue type, reads
 * the assessment's SQLite tables, sends Secure Score controls through
 * SetMicrosoftCloudControlIssue, and finally reports an issue from the detail's score.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Independentsoft.Office.Word;

using NetworkAssessment.Util;

using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using MindFusion.Diagramming;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

using NetworkAssessment.Reports.Util;

using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using ComplianceMonitor.Core;
using Image = System.Drawing.Image;
using NetworkDetectiveHelper;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Fills issueDetail for a CMMC topic that may have been answered as planned. Nothing is
        /// touched when worksheet is null. Otherwise the ids and texts are written, and the scoring
        /// fields are written only when a risk is found or DEBUG is on.
        /// </summary>
        public static void CmmcDetailSetRiskIfPlannedNoCCW(ref CmmcIssueDetail issueDetail, String _sIssueId, Survey.Model.Survey worksheet, String topicOrFollowupTopicId, int probability, int score, int severity, String title, String issue, String recommendation, String cfr, List<String> mitigatedItemsDetails, bool dontMitigate)
        {
            // Becomes true only when the issue id names the planned case and the topic's answer
            // matches the planned string.
            bool isRisk = false;
            if (worksheet == null)
            {

            }
            else
            {
                // Any exception is logged and swallowed, so fields already assigned before the
                // throw stay set and the rest keep their prior values.
                try
                {
                    // The ids are written before the topic lookup, so they are present even when
                    // the lookup finds nothing.
                    issueDetail.IssueCodeId = _sIssueId;
                    issueDetail.RelevantTopicId = topicOrFollowupTopicId;

                    //Logic for finding answer to L3 cmmc, my-0014-0001
                    List<Topic> topicOrFollowupTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicOrFollowupTopicId);
                    // Only the first topic returned for the id is checked. An empty or null result
                    // leaves isRisk false.
                    if (topicOrFollowupTopic != null)
                    {
                        if (topicOrFollowupTopic.Count > 0)
                        {
                            var topic = topicOrFollowupTopic[0];

                            //my-0014-0001 need topic below to trigger an issue
                            if (_sIssueId.Contains("NoCCWResponseIsPlanned"))
                            {
                                // The comparison ignores case by upper-casing both sides. A null
                                // Response throws here, so the exception is logged and the title,
                                // issue and recommendation are not written.
                                if (topic.Response.ToUpper().Equals(GetCMMCPlannedString().ToUpper()))
                                {
                                    issueDetail.Planned = true;
                                    isRisk = true;
                                }
                            }
                        }
                    }

                    // Without a risk, probability, score and severity keep whatever values the
                    // detail already held, unless DEBUG forces them in.
                    if (isRisk || DEBUG)
                    {
                        issueDetail.Probability = probability;
                        issueDetail.Score = score;
                        issueDetail.Severity = severity;
                    }

                    issueDetail.Title = title;
                    issueDetail.Issue = issue;

                    // For the planned case, the user's comment is appended to the recommendation.
                    // If that comment is empty, Recommendation is left unchanged rather than set
                    // to the plain text.
                    if (_sIssueId.Contains("NoCCWResponseIsPlanned"))
                    {
                        // The comment is read from a follow-up topic named by appending ".B" to
                        // the topic id, e.g. topic "T" reads the response of "T.B".
                        String userComment = topicOrFollowupTopicId + ".B";
                        String followupResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(worksheet, userComment);
                        if (!String.IsNullOrEmpty(followupResponse))
                        {
                            // The follow-up text is joined with no separator, so any spacing must
                            // already be in recommendation or the response.
                            issueDetail.Recommendation = recommendation + followupResponse;
                        }
                    }
                    else
                    {
                        issueDetail.Recommendation = recommendation;
                    }

                    
                    issueDetail.Cfr = cfr;
                }
                catch (Exception ex)
                {
                    // Logging is the only handling, and the caller gets no signal that the detail
                    // may be partly filled.
                    ReportLogger.Log(ex);
                }
            }
        }

        /// <summary>
        /// Level-3 supplement check. A risk is raised only when the topic is answered yes and its
        /// ".D" follow-up equals badFollowupAnswer. No field is written unless worksheet is
        /// non-null and maxlevel is exactly 3.
        /// </summary>
        public static void CmmcDetailSetSupplementRiskIfYesAnswerBadFollowupLevel3(int maxlevel, ref CmmcIssueDetail issueDetail, String _sIssueId, Survey.Model.Survey worksheet, String topicOrFollowupTopicId, String badFollowupAnswer, int probability, int score, int severity, String title, String issue, String recommendation, String cfr, List<String> mitigatedItemsDetails, bool dontMitigate)
        {
            //-------------------------don't do anything if CCW is null-----------------------------
            bool isRisk = false;
            if (worksheet == null)
            {

            }
            else
            {
                // The level guard sits inside the non-null branch, so a null worksheet and a level
                // other than 3 both leave issueDetail untouched.
                if (maxlevel != 3)
                {
                    return;
                }
                try
                {
                    issueDetail.IssueCodeId = _sIssueId;
                    issueDetail.RelevantTopicId = topicOrFollowupTopicId;


                    // Only raise risk for CCRA L3 CMMC my-0007-0003 if my-0007-0001 is yes AND my0007-0004(followup level 3) is yes
                    List<Topic> topicOrFollowupTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicOrFollowupTopicId);
                    if (topicOrFollowupTopic != null)
                    {
                        if (topicOrFollowupTopic.Count > 0)
                        {
                            var topic = topicOrFollowupTopic[0];

                            //swm-0019-0001 need topic below to trigger an issue
                            if (_sIssueId.Contains("ResponseIsYes"))
                            {
                                // The yes test ignores case and applies only when the issue id
                                // contains "ResponseIsYes". Any other id never raises the risk.
                                if (topic.Response.ToUpper().Equals(GetCMMCYesString().ToUpper()))
                                {
                                    // E.g. topic "T" reads the follow-up answer from "T.D".
                                    String userComment = topicOrFollowupTopicId + ".D";
                                    String followupResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(worksheet, userComment);
                                    if (!String.IsNullOrEmpty(followupResponse))
                                    {
                                        // Unlike the yes test, this match is exact and
                                        // case-sensitive. An empty follow-up never counts as the
                                        // bad answer.
                                        if (followupResponse.Equals(badFollowupAnswer))
                                        {
                                            isRisk = true;
                                        }
                                    }                                    
                                }
                            }
                        }
                    }

                    // Scores are written only for a risk or under DEBUG. Otherwise earlier values
                    // remain.
                    if (isRisk || DEBUG)
                    {
                        issueDetail.Probability = probability;
                        issueDetail.Score = score;
                        issueDetail.Severity = severity;
                    }

                    issueDetail.Title = title;
                    issueDetail.Issue = issue;


                    // Unlike the planned variant, the recommendation is always the plain text,
                    // with no follow-up appended.
                    issueDetail.Recommendation = recommendation;
                    issueDetail.Cfr = cfr;
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }
            }
        }





        /// <summary>
        /// Returns true only when HasIssueLevel1 finds the issue and the compensating-worksheet
        /// step then clears the flag it was given. That combination is what marks a mitigated
        /// control. An empty issue id returns false without running any check.
        /// </summary>
        public static bool isL1CmmcIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet, ref CmmcIssueDetail cid, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails, string[] savedServices = null, CmmcIssueDetail oldIssueDetail = null)
        {
            bool shouldAddMitigatedControl = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {

                //Level 1 
                bool hasIssueLevel1 = HasIssueLevel1(ref cid, ad, sa, wifiScans, surveys, ovb, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, savedServices, oldIssueDetail, hasModifiedLogic: true);

                // The flag starts as the detection result. SetIssueDetectedAndMitigatedEntries
                // receives it by ref and may change it, and only the after-value is compared
                // below.
                bool isIssueMitigated = hasIssueLevel1;

                SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref isIssueMitigated, mitigatedItemsDetails);

                //Check if there is a mitigated control
                if (hasIssueLevel1)
                {
                    // Trace: detected true and still true after the call gives false (issue
                    // stands). Detected true and then false gives true. Detected false never gives
                    // true.
                    if (!isIssueMitigated)
                    {
                        shouldAddMitigatedControl = true;
                    }
                }
            }

            return shouldAddMitigatedControl;
        }

        /// <summary>
        /// Same flow as the level-1 check, but it runs HasIssueLevel2 and has no saved-services
        /// argument.
        /// </summary>
        public static bool isL2CmmcIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet, ref CmmcIssueDetail cid, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails, CmmcIssueDetail oldIssueDetail = null)
        {
            bool shouldAddMitigatedControl = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {

                //Level 2 
                bool hasIssueLevel2 = HasIssueLevel2(ref cid, ad, sa, wifiScans, surveys, ovb, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, hasModifiedLogic: true);

                bool isIssueMitigated = hasIssueLevel2;
                // A false detection result is passed in as well, but it cannot lead to a true
                // return whatever the call does to it.
                SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref isIssueMitigated, mitigatedItemsDetails);


                //Check if there is a mitigated control
                if (hasIssueLevel2)
                {
                    if (!isIssueMitigated)
                    {
                        shouldAddMitigatedControl = true;
                    }
                }
            }

            return shouldAddMitigatedControl;
        }

        /// <summary>
        /// Same flow as the level-1 check, using HasIssueLevel3. It returns true only for a
        /// detected issue whose flag the compensating step cleared.
        /// </summary>
        public static bool isL3CmmcIssueMitigated(String _sIssueId, Survey.Model.Survey compensatingWorksheet, ref CmmcIssueDetail cid, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails, CmmcIssueDetail oldIssueDetail = null)
        {
            bool shouldAddMitigatedControl = false;
            if (!String.IsNullOrEmpty(_sIssueId))
            {

                //Level 3 
                bool hasIssueLevel3 = HasIssueLevel3(ref cid, ad, sa, wifiScans, surveys, ovb, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, hasModifiedLogic: true);

                // Starts from the level-3 detection result so the compensating step can turn it
                // off.
                bool isIssueMitigated = hasIssueLevel3;
                SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref isIssueMitigated, mitigatedItemsDetails);

                //Check if there is a mitigated control
                if (hasIssueLevel3)
                {
                    if (!isIssueMitigated)
                    {
                        shouldAddMitigatedControl = true;
                    }
                }
            }

            return shouldAddMitigatedControl;
        }

        /// <summary>
        /// Tells the caller to skip a cloud issue whose source data was not collected. Both MFA
        /// types need the MFA user id list, and inactive accounts need sign-in activity. Every
        /// other type returns false.
        /// </summary>
        public static bool ShouldSkipIssue(MicrosoftCloudIssueDetail hid, CloudData data)
        {

            if (hid.IssueType == MicrosoftCloudIssueType.AdminMFAV2 ||
                    hid.IssueType == MicrosoftCloudIssueType.MFARegistrationV2)
            {
                // A null list, not an empty one, is what marks the MFA data as missing.
                if (MicrosoftCloudReportHelperNA.GetMFAUserIds(data) == null)
                {
                    return true;
                }
            }
            else if (hid.IssueType == MicrosoftCloudIssueType.InactiveAccounts)
            {
                // Without last sign-in data, inactive accounts cannot be judged, so the issue is
                // skipped rather than reported.
                if (!MicrosoftCloudReportHelperNA.HasLastSignInActivityData(data))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Raises the issue of one Secure Score control of the control-name table when the newest
        /// control-score snapshot scores it 0. The title comes from that table; the issue text and
        /// recommendation from the control's profile, or from its description.
        /// </summary>
        private static void SetMicrosoftCloudControlIssue(string controlName, ref MicrosoftCloudIssueDetail issueDetail, CloudData data,
            Survey.Model.Survey compensatingWorksheet, List<String> mitigatedItemsDetails, bool dontMitigate)
        {
            // Exceptions, including a control name missing from the name table, are logged and
            // leave issueDetail as it was.
            try
            {
                // The issue code id is the control name prefixed with the enum type name, e.g.
                // "ManyAdmins" gives "MicrosoftCloudIssueType.ManyAdmins", which is then used for
                // mitigation lookup and categories.
                string issueCodeId = "MicrosoftCloudIssueType." + controlName;
                DataTable controlScores = new DataTable();
                // Only rows of the snapshot with the largest parentid are read. The left join
                // keeps a failing control even when it has no profile, in which case remediation
                // comes back empty.
                data.db.GetDataTable(@"select c.description as description, sscp.remediation as remediation from controlscores c
                             left join SecureScoreControlProfile sscp on sscp.id = c.ControlName
                             where c.controlname = @controlName and c.Score = 0 and c.parentid = (select distinct parentid from controlscores order by parentid desc limit 1)",
                    ref controlScores, new System.Data.SQLite.SQLiteParameter("@controlName", controlName));
                // One failing row is enough to raise the issue.
                bool hasIssue = controlScores.Rows.Count > 0;

                // The compensating worksheet may clear the flag through the ref parameter, which
                // then suppresses the issue unless DEBUG is on.
                SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, issueCodeId, ref hasIssue, mitigatedItemsDetails, dontMitigate);

                if (hasIssue || DEBUG)
                {
                    // Under DEBUG with no rows, description and remediation fall back to empty
                    // strings instead of reading a missing row.
                    string description = controlScores.Rows.Count > 0 ? SQLiteDatabase.GetStringFromDataRow(controlScores.Rows[0], "description") : "";
                    string remediation = controlScores.Rows.Count > 0 ? SQLiteDatabase.GetStringFromDataRow(controlScores.Rows[0], "remediation") : "";
                    issueDetail.IssueCodeId = issueCodeId;
                    issueDetail.Probability = 90;
                    issueDetail.Score = 90;
                    issueDetail.Severity = 90;
                    // The indexer throws when controlName is not a key, which the catch turns into
                    // a logged no-op.
                    issueDetail.Title = GetMICROSOFT_CLOUD_CONTROL_NAMES_AND_OUTPUT_NAMES()[controlName];
                    issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                    issueDetail.Issue = MicrosoftCloudReportHelperNA.StripHtmlFromControlScoresDescriptions(description);
                    // A profile's remediation, stripped of HTML, is preferred. Without one, a
                    // recommendation is built from the control name and the already-stripped issue
                    // text.
                    issueDetail.Recommendation = string.IsNullOrEmpty(remediation)
                        ? MicrosoftCloudReportHelperNA.FixControlScoreRecommendations(controlName, issueDetail.Issue)
                        : MicrosoftCloudReportHelperNA.StripHtmlFromControlScoresDescriptions(remediation);
                }
            }
            catch (Exception ex)
            {
                // A failure leaves any fields set before the throw in place.
                ReportLogger.Log(ex);
            }
        }

        /// <summary>Property names, as the on-premises sync table shows them, of the tenant's sync flag and last sync time.</summary>
        public static string GetMicrosoftCloudOnPremiseSyncEnabledString()
        {
            return "On-Premises Sync Enabled";
        }

        public static string GetMicrosoftCloudOnPremiseSyncLastSyncedString()
        {
            return "On-Premises Last Sync Date/Time";
        }

        /// <summary>Pieces of the issue text of a Secure Score control that has no profile: "Unimplemented Microsoft control: X may not be in place; see the recommendation."</summary>
        public static string GetMicrosoftCloudUnimplementedMicrosoftControlColonString()
        {
            return "Unimplemented Microsoft control: ";
        }

        /// <summary>
        /// Shorter form of the unimplemented-control prefix.
        /// </summary>
        public static string GetMicrosoftCloudUnimplementedMicrosoftControlColonShortString()
        {
            return "Unimplemented control: ";
        }

        public static string GetMicrosoftCloudMayNotString()
        {
            return " may not be in place";
        }

        public static string GetMicrosoftCloudSeeRecommendationsString()
        {
            return "; see the recommendation.";
        }

        /// <summary>Tail of an Azure AD control's issue text naming the objects it was found on; empty when none is given.</summary>
        public static string GetMicrosoftCloudRecommendationStringAzureAD(string controlName, string userName, string groupName, string applicationName)
        {
            // Null and empty names are dropped, and the remaining ones keep the order user, group,
            // application.
            var names = new[] { userName, groupName, applicationName }.Where(n => !string.IsNullOrEmpty(n)).ToList();
            // E.g. control "C", user "u", group null, application "a" gives " (C: u, a)". The
            // leading space lets it be appended directly to other text.
            return names.Count == 0 ? "" : " (" + controlName + ": " + string.Join(", ", names) + ")";
        }

        /// <summary>Drops the characters that XML, and so the Word document, cannot hold.</summary>
        public static string ReplaceIllegalChars(string text)
        {
            // Null or empty input is returned unchanged without calling the cleaner.
            return string.IsNullOrEmpty(text) ? text : OfficeApiUtil.CleanInvalidXmlChars(text);
        }

        /// <summary>
        /// Evaluates one Microsoft Cloud issue type into issueDetail and returns whether the detail
        /// ends with a positive score. An ignored type returns false before any data is read.
        /// Per-case exceptions are logged, so a failing check simply leaves the detail as it was.
        /// </summary>
        public static bool HasIssue(ReportParameterCollection reportParameterCollection, ref MicrosoftCloudIssueDetail issueDetail, CloudData data, List<Survey.Model.Survey> surveys, List<String> badItemsDetailsWithoutMitigated, List<String> mitigatedItemsDetails, MicrosoftCloudIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            // Ignored codes come from the report parameters, and any code mapped to this issue
            // type suppresses it.
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            //Check if this is an ignored issue type
            foreach (var pair in MicrosoftCloudIssueTypeByIssueCodeIdDictionary)
            {
                // Several codes may map to the same type. Any one of them being ignored is enough
                // to return false.
                if (pair.Value.Equals(issueDetail.IssueType))
                {
                    string issueCodeId = pair.Key;
                    if (ignoredIssueCodeIds.Contains(issueCodeId))
                    {
                        return false;
                    }
                }
            }

            // Dates in the sync checks are parsed with the culture the data was collected under,
            // falling back to the current thread's culture when data is null.
            CultureInfo culture;
            if (data != null)
            {
                culture = CultureInfo.CreateSpecificCulture(data.culture);

            }
            else
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }

            List<String> extraInformationChecker = new List<String>();

            // Text of the previous report's additional-information runs is collected so earlier
            // entries that are no longer found can be carried forward below.
            if (oldIssueDetail != null)
            {
                foreach(Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection rcc = run.Content;
                    foreach(IRunContent irc in rcc)
                    {
                        // Only Text content is kept; other run content is skipped.
                        if (irc is Text)
                        {
                            Text text = (Text)irc;
                            extraInformationChecker.Add(text.Value);
                        }
                    }
                }
            }

            // Null when no survey has this title. The mitigation step then receives null.
            Survey.Model.Survey compensatingWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, "MS Cloud Compensating Control Worksheet").FirstOrDefault();



            // Replacing a null list here affects only this method. Entries added to it are not
            // seen by the caller.
            if (badItemsDetailsWithoutMitigated == null)
            {
                badItemsDetailsWithoutMitigated = new List<String>();
            }

            if (mitigatedItemsDetails == null)
            {
                mitigatedItemsDetails = new List<String>();
            }

            // Unknown types that are neither listed nor in the control-name table fall through to
            // default and leave the detail unchanged.
            switch (issueDetail.IssueType)
            {
                case MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days:
                    {
                        try
                        {
                            // Tenant-wide check: the issue is raised when sync is enabled and the
                            // last sync is at least 15 days before the run date, or cannot be
                            // read.
                            string issueCodeId = "MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days";
                            bool hasIssue = false;
                            Dictionary<String, String> onPremiseSyncTable = new Dictionary<string, string>();
                            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(data, ref onPremiseSyncTable);

                            string onPremiseSyncEnabledKey = GetMicrosoftCloudOnPremiseSyncEnabledString();
                            string onPremiseLastSyncedKey = GetMicrosoftCloudOnPremiseSyncLastSyncedString();
                            string onPremiseSyncEnabled = "";
                            string onPremiseLastSynced = "";
                            // A missing enabled entry leaves the value empty, which never matches
                            // yes, so no issue is raised.
                            if (onPremiseSyncTable.ContainsKey(onPremiseSyncEnabledKey))
                            {
                                onPremiseSyncEnabled = onPremiseSyncTable[onPremiseSyncEnabledKey];
                            }

                            // The yes comparison ignores case by lower-casing both sides.
                            if (onPremiseSyncEnabled.ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                            {
                                if (onPremiseSyncTable.ContainsKey(onPremiseLastSyncedKey))
                                {
                                    onPremiseLastSynced = onPremiseSyncTable[onPremiseLastSyncedKey];
                                }

                                try
                                {
                                    // A missing last-sync entry leaves an empty string, which
                                    // fails to parse and lands in the catch.
                                    DateTime onPremiseLastSyncedTime = DateTime.Parse(onPremiseLastSynced, culture);



                                    // The boundary counts: a last sync exactly 15 days before
                                    // runDate raises the issue, 14 days and 23 hours does not.
                                    if (data.runDate >= onPremiseLastSyncedTime.AddDays(15))
                                    {
                                        hasIssue = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An unparsable or missing sync time is treated as an issue
                                    // rather than skipped.
                                    hasIssue = true;
                                }
                            }

                            // Mitigation is applied after detection, so a compensating entry can
                            // clear the flag before the detail is filled.
                            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, issueCodeId,ref hasIssue, mitigatedItemsDetails, dontMitigate);
                            

                            // Fixed 90 scoring. Under DEBUG the detail is filled even when no
                            // issue was found.
                            if (hasIssue || DEBUG)
                            {
                                issueDetail.IssueCodeId = issueCodeId;
                           
                                issueDetail.Probability = 90;
                                issueDetail.Score = 90;
                                issueDetail.Severity = 90;
                                issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S1351", "On Premise Sync has not occurred in 15 days"); ;
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S1352", "On Premise Sync has been configured for the organization and is enabled; however, the time since the last sync is greater than 15 days. This may indicate an issue with the on-premise sync.");
                                issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S1353", "Investigate and remediate issues with On Premise Sync.");
                            }
                        }
                        catch(Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }

                        break;
                    }

                // Per-group check: each group with sync enabled whose last sync is at least 15
                // days old, or unreadable, is listed by "domain\account" name.
                case MicrosoftCloudIssueType.EnabledGroupNotSyncing:
                    {
                        try
                        {
                            string issueCodeId = "MicrosoftCloudIssueType.EnabledGroupNotSyncing";
                            List<String> issueDetected = new List<string>();
                            bool hasIssue = false;

                            DataTable onPremiseGroups = new DataTable();
                            // The returned query string is not used further; the rows land in
                            // onPremiseGroups.
                            string query = data.db.GetDataTable($"select * from _group where OnPremisesDomainName!=\" \"", ref onPremiseGroups);
                            foreach (DataRow row in onPremiseGroups.Rows)
                            {
                                try
                                {
                                    // Row-level exceptions are swallowed by the empty catch, so
                                    // one bad row only drops that group.
                                    string onPremisesDomainName = SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesDomainName");
                                    string onPremisesSamAccountName = SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesSamAccountName");

                                    //check if syncing is enabled
                                    string onPremisesSyncEnabled = SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesSyncEnabled");
                                    string onPremisesLastSyncDateTime = SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesLastSyncDateTime");

                                    // Groups whose sync flag is not yes are ignored however old
                                    // their last sync is.
                                    if (onPremisesSyncEnabled.ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                                    {
                                        // E.g. domain "D" and account "G" give "D\G", the entry
                                        // shown in the additional information.
                                        string groupName = onPremisesDomainName + "\\" + onPremisesSamAccountName;
                                        try
                                        {
                                            DateTime onPremisesLastSyncDateTimeDateTime = DateTime.Parse(onPremisesLastSyncDateTime, culture);
                                            // Same inclusive 15-day rule as the tenant check.
                                            if (data.runDate >= onPremisesLastSyncDateTimeDateTime.AddDays(15))
                                            {
                                                hasIssue = true;
                                                // Duplicate names are added only once.
                                                if (!issueDetected.Contains(groupName))
                                                {
                                                    issueDetected.Add(groupName);
                                                }
                                            }


                                        }
                                        catch (Exception ex)
                                        {
                                            // An unreadable sync time marks the group as stale.
                                            hasIssue = true;
                                            if (!issueDetected.Contains(groupName))
                                            {
                                                issueDetected.Add(groupName);
                                            }
                                        }
                                    }
                                }
                                catch(Exception ex)
                                {
                                }
                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, issueCodeId, ref hasIssue, mitigatedItemsDetails, dontMitigate);
                            if (hasIssue || DEBUG)
                            {
                                issueDetail.IssueCodeId = issueCodeId;

                                issueDetail.Probability = 75;
                                issueDetail.Score = 75;
                                issueDetail.Severity = 75;
                                issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S1354", "Enabled Group Not Syncing");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S1355", "On premise group has not synced in the last 15 days. This may be an indication of an issue with on premise sync or with the particular group's sync configuration.");
                                issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S1356", "Investigate and remediate issues with the on premise groups not syncing.");

                                // Current findings are sorted and added first. Earlier entries are
                                // appended afterwards with the true argument only when
                                // ContainsIssueDetailNewLogic finds no match among the current
                                // ones.
                                issueDetected.Sort();
                                List<String> issueDetectedCheckerNested = new List<String>();
                                foreach (String issue in issueDetected)
                                {
                                    AddExtraInformation(issueDetail, issue);
                                    issueDetectedCheckerNested.Add(issue);
                                }

                                foreach(String issue in extraInformationChecker)
                                {
                                    //adding old good items
                                    if (!NetworkAssessment.Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(issueDetectedCheckerNested, issue))
                                    {
                                        AddExtraInformation(issueDetail, issue, true);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }
                        break;
                    }

                case MicrosoftCloudIssueType.UnverifiedDomain:
                    {
                        try
                        {
                            String issueCodeId = "MicrosoftCloudIssueType.UnverifiedDomain";
                            bool hasIssue = false;
                            List<String> issueDetected = new List<string>();
                            DataTable table = new DataTable();
                            // A NULL isverified is not selected, because the comparison with NULL
                            // yields NULL in SQL.
                            String domainQuery = data.db.GetDataTable("select * from domain where LOWER(isverified) != 'true'", ref table);
                            foreach (DataRow row in table.Rows)
                            {
                                try
                                {
                                    // The domain id is the entry listed. Any row read that throws
                                    // is skipped silently.
                                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                                    hasIssue = true;

                                    string individualViolationString = id;
                                    // Duplicates are added once, then sorted below before being
                                    // written.
                                    if (!issueDetected.Contains(individualViolationString))
                                    {
                                        issueDetected.Add(individualViolationString);
                                    }
                                }
                                catch (Exception ex)
                                {

                                }

                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, issueCodeId, ref hasIssue, mitigatedItemsDetails, dontMitigate);
                            if (hasIssue || DEBUG)
                            {
                                issueDetail.IssueCodeId = issueCodeId;

                                // Fixed 85 scoring for any unverified domain, whatever the count.
                                issueDetail.Probability = 85;
                                issueDetail.Score = 85;
                                issueDetail.Severity = 85;
                                issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S1357", "Unverified custom domain in Microsoft Cloud"); 
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S1358", "One or more custom domains are unverified. You will not be able to use the custom domains until they are properly verified.");
                                issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S1359", "Verify the custom domains to enable their use with your Microsoft Cloud applications.");

                                issueDetected.Sort();
                                List<String> issueDetectedCheckerNested = new List<String>();
                                foreach (String issue in issueDetected)
                                {
                                    AddExtraInformation(issueDetail, issue);
                                    issueDetectedCheckerNested.Add(issue);
                                }

                                foreach (String issue in extraInformationChecker)
                                {
                                    //adding old good items
                                    if (!NetworkAssessment.Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(issueDetectedCheckerNested, issue))
                                    {
                                        AddExtraInformation(issueDetail, issue, true);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }

                        break;
                    }

                case MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels:
                    {
                        try
                        {
                            string issueCodeId = "MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels";
                            bool hasIssue = false;
                            List<String> issueDetected = new List<string>();
                            DataTable table = new DataTable();
                            // The query returns distinct, non-blank display names of Teams whose
                            // guest settings allow creating, updating or deleting channels,
                            // already ordered by name.
                            String guestSettingsQuery = data.db.GetDataTable(@"select distinct value from additionaldata where parentid in (select distinct parentid from GuestSettings where (LOWER(AllowCreateUpdateChannels) = 'true' or LOWER(AllowDeleteChannels) = 'true')) and ((LOWER(name) = 'displayname')) and TRIM(Value) <> '' and Value is not null order by Value", ref table);
                            foreach (DataRow row in table.Rows)
                            {
                                try
                                {
                                    // Each returned name raises the issue on its own.
                                    string displayName = SQLiteDatabase.GetStringFromDataRow(row, "Value");
                                    hasIssue = true;

                                    string individualViolationString = displayName;
                                    if (!issueDetected.Contains(individualViolationString))
                                    {
                                        issueDetected.Add(individualViolationString);
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, issueCodeId, ref hasIssue, mitigatedItemsDetails, dontMitigate);
                            if (hasIssue || DEBUG)
                            {
                                issueDetail.IssueCodeId = issueCodeId;

                                // Lowest fixed scoring among these checks.
                                issueDetail.Probability = 25;
                                issueDetail.Score = 25;
                                issueDetail.Severity = 25;
                                issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S1360", "Teams guests allowed to create and remove channels");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S1361", "Team settings allows guests to create and remove channels. This could cause loss of data as guests add and remove channels.");
                                issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S1362", "Verify if guest creation and removal of channels is desired on the specified Teams. When not necessary, disable the ability of Team guests to create and remove channels to avoid potential data loss and channel proliferation.");

                                issueDetected.Sort();
                                List<String> issueDetectedCheckerNested = new List<String>();
                                foreach (String issue in issueDetected)
                                {
                                    AddExtraInformation(issueDetail, issue);
                                    issueDetectedCheckerNested.Add(issue);
                                }

                                foreach (String issue in extraInformationChecker)
                                {
                                    //adding old good items
                                    if (!NetworkAssessment.Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(issueDetectedCheckerNested, issue))
                                    {
                                        AddExtraInformation(issueDetail, issue, true);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }

                        break;
                    }

                // The explicit Secure Score cases each pass their control name to the shared
                // handler; default covers further controls by enum name.
                case MicrosoftCloudIssueType.AdminMFAV2:
                    {
                        SetMicrosoftCloudControlIssue("AdminMFAV2", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.BlockLegacyAuthentication:
                    {
                        SetMicrosoftCloudControlIssue("BlockLegacyAuthentication", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.CustomerLockBoxEnabled:
                    {
                        SetMicrosoftCloudControlIssue("CustomerLockBoxEnabled", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.DLPEnabled:
                    {
                        SetMicrosoftCloudControlIssue("DLPEnabled", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.IRMDocs:
                    {
                        SetMicrosoftCloudControlIssue("IRMDocs", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                // This runs only when the caller has not skipped the type; ShouldSkipIssue checks
                // the sign-in data first.
                case MicrosoftCloudIssueType.InactiveAccounts:
                    {
                        SetMicrosoftCloudControlIssue("InactiveAccounts", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.IntegratedApps:
                    {
                        SetMicrosoftCloudControlIssue("IntegratedApps", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.MFARegistrationV2:
                    {
                        SetMicrosoftCloudControlIssue("MFARegistrationV2", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.ManyAdmins:
                    {
                        SetMicrosoftCloudControlIssue("ManyAdmins", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.OneAdmin:
                    {
                        SetMicrosoftCloudControlIssue("OneAdmin", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.PWAgePolicyNew:
                    {
                        SetMicrosoftCloudControlIssue("PWAgePolicyNew", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.PasswordHashSync:
                    {
                        SetMicrosoftCloudControlIssue("PasswordHashSync", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.RoleOverlap:
                    {
                        SetMicrosoftCloudControlIssue("RoleOverlap", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.SelfServicePasswordReset:
                    {
                        SetMicrosoftCloudControlIssue("SelfServicePasswordReset", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.SigninRiskPolicy:
                    {
                        SetMicrosoftCloudControlIssue("SigninRiskPolicy", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.TLSDeprecation:
                    {
                        SetMicrosoftCloudControlIssue("TLSDeprecation", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.UserRiskPolicy:
                    {
                        SetMicrosoftCloudControlIssue("UserRiskPolicy", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.AATP_AuditPolicyMA:
                    {
                        SetMicrosoftCloudControlIssue("AATP_AuditPolicyMA", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.AATP_HoneyToken:
                    {
                        SetMicrosoftCloudControlIssue("AATP_HoneyToken", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.AATP_Sensor:
                    {
                        SetMicrosoftCloudControlIssue("AATP_Sensor", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.AATP_Vpn:
                    {
                        SetMicrosoftCloudControlIssue("AATP_Vpn", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }

                case MicrosoftCloudIssueType.AATP_Wdatp:
                    {
                        SetMicrosoftCloudControlIssue("AATP_Wdatp", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }
                case MicrosoftCloudIssueType.meeting_restrictanonymousjoin_v1:
                    {
                        SetMicrosoftCloudControlIssue("meeting_restrictanonymousjoin_v1", ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }


                // Fallback for other Secure Score controls: the enum member's name is used as the
                // control name, but only when the name table has it, so unknown types change
                // nothing.
                default:
                    {
                        // GetName returns null for a value with no named member, which the check
                        // below guards against.
                        var key = Enum.GetName(typeof(MicrosoftCloudIssueType), issueDetail.IssueType);

                        if (key != null && GetMICROSOFT_CLOUD_CONTROL_NAMES_AND_OUTPUT_NAMES().ContainsKey(key))
                            SetMicrosoftCloudControlIssue(key, ref issueDetail, data, compensatingWorksheet, mitigatedItemsDetails, dontMitigate);
                        break;
                    }
            }



            // The result rests on the score alone, so a score the detail already held on entry
            // also counts as an issue.
            bool hasIssueNA = false;

            if (issueDetail.Score > 0)
            {
                hasIssueNA = true;
                // Overrides from the report parameters are applied only to reported issues.
                OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
            }

            // The value was decided before the override ran, so it reflects the score as computed,
            // not as overridden.
            return hasIssueNA;
        }




    }
}
