/*
 * Builds the list of issues for a Microsoft cloud assessment from two sources and returns it in
 * descending comparer order. First it walks every MicrosoftCloudIssueType value and lets
 * Issue.HasIssue decide each one, passing in a previously reported issue of the same type when
 * oldIssueList has one. Then it queries the database for zero-score controls in the newest
 * parentid batch, skipping controls already named by Issue's control-name dictionary, and turns
 * each row into an issue. Both sets are run through the compensating-control worksheet before
 * sorting, and InsertSpacesBeforeCaps builds readable titles for rows that lack lookup text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudIssueUtil
    {
        public static List<IssueDetail> GetIssueDetails(CloudData data, List<NetworkAssessment.Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, ReportParameterCollection reportParameterCollection = null)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            List<IssueDetail> blacklistedIssueList = new List<IssueDetail>();

            // For use with setting a custom MitigationReason in code
            Dictionary<string, string> issueTypeToMitigationReason = new Dictionary<string, string>();

            // Store old issue types in a dictionary using the IssueType enum that can be used later to obtain resolutions for the issues
            Dictionary<MicrosoftCloudIssueType, MicrosoftCloudIssueDetail> oldIssueTypeToOldIssueDictionary = new Dictionary<MicrosoftCloudIssueType, MicrosoftCloudIssueDetail>();
            // Only MicrosoftCloudIssueDetail entries are indexed, and for a repeated IssueType the
            // first one in oldIssueList is kept. A null list leaves the dictionary empty, so every
            // type takes the branch with no old issue.
            if (oldIssueList != null)
            {
                foreach (IssueDetail oldIssue in oldIssueList)
                {
                    if (!(oldIssue is MicrosoftCloudIssueDetail)) continue;  // skip legacy data issues because they might be termed as mitigated but still show up in the issue list, confusing the user!

                    MicrosoftCloudIssueDetail oldMicrosoftCloudIssue = (MicrosoftCloudIssueDetail)oldIssue;
                    if (!oldIssueTypeToOldIssueDictionary.ContainsKey(oldMicrosoftCloudIssue.IssueType))
                    {
                        oldIssueTypeToOldIssueDictionary.Add(oldMicrosoftCloudIssue.IssueType, oldMicrosoftCloudIssue);
                    }
                }
            }

            // report on fixed and unfixed issues
            foreach (MicrosoftCloudIssueType issueType in Enum.GetValues(typeof(MicrosoftCloudIssueType)))
            {
                MicrosoftCloudIssueDetail issueDetail = new MicrosoftCloudIssueDetail();
                issueDetail.IssueType = issueType;
                // Keys are enum names as text, so a custom reason must be stored under
                // issueType.ToString().
                if (issueTypeToMitigationReason.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = issueTypeToMitigationReason[issueDetail.IssueType.ToString()];
                }

                // Skipped types never reach HasIssue and cannot appear in the result.
                if (Issue.ShouldSkipIssue(issueDetail, data))
                {
                    continue;
                }

                MicrosoftCloudIssueDetail microsoftCloudIssueDetail = null;
                if (oldIssueTypeToOldIssueDictionary.ContainsKey(issueDetail.IssueType))
                {
                    microsoftCloudIssueDetail = oldIssueTypeToOldIssueDictionary[issueDetail.IssueType];
                }

                if (microsoftCloudIssueDetail != null)
                {
                    // issueDetail is passed by ref, so the object added is whatever HasIssue
                    // leaves in the variable, which may not be the one created above.
                    bool hasIssue1 = Issue.HasIssue(reportParameterCollection, ref issueDetail, data, surveys, null, null, microsoftCloudIssueDetail, true);
                    if (hasIssue1) issueList.Add(issueDetail);
                }
                else
                {
                    bool hasIssue2 = Issue.HasIssue(reportParameterCollection, ref issueDetail, data, surveys, null, null, null, true);
                    if (hasIssue2) issueList.Add(issueDetail);
                }
            }

            // ControlScores w/score=0
            Dictionary<string, string> controlNamesAndOutputNamesDict = Issue.GetMICROSOFT_CLOUD_CONTROL_NAMES_AND_OUTPUT_NAMES();
            List<string> excludedControlScoreNamesList = controlNamesAndOutputNamesDict.Keys.ToList<string>();
            // Single quotes are doubled so each name is a valid SQL literal: names A and O'B join
            // to A','O''B, which the query wraps as ('A','O''B').
            string joinedExcludeControlScores = string.Join("','", excludedControlScoreNamesList.Select(name => name.Replace("'", "''")).ToArray());

            // This is null when no survey has this title, and it is passed on as-is to the
            // detection step below.
            NetworkAssessment.Survey.Model.Survey survey = SurveyHelper.GetSurveysWithTitle(surveys, "MS Cloud Compensating Control Worksheet").FirstOrDefault();

            DataTable dataTableControlScoresWith0Score = new DataTable();

            // Only rows in the batch with the greatest parentid count, and the left join keeps
            // controls that have no SecureScoreControlProfile row.
            string sqlControlScoresWith0Score = @"select c.controlname as controlname,c.description as description,sscp.title as title,sscp.remediation as remediation  from controlscores c
                             left join SecureScoreControlProfile sscp on sscp.id=c.ControlName 
                             where c.controlname not in ('" + joinedExcludeControlScores + @"') and c.Score = 0 and c.parentid = (select distinct parentid from controlscores order by parentid desc limit 1) order by c.controlname";

            string errorString = data.db.GetDataTable(sqlControlScoresWith0Score, ref dataTableControlScoresWith0Score);

            foreach (DataRow dataRowControlScoresWith0Score in dataTableControlScoresWith0Score.Rows)
            {
                // A row that throws is dropped and the loop moves on to the next row.
                try
                {
                    string gcaControlName = SQLiteDatabase.GetStringFromDataRow(dataRowControlScoresWith0Score, "controlname");
                    string gcaControlDesc = SQLiteDatabase.GetStringFromDataRow(dataRowControlScoresWith0Score, "description");
                    string gcaControlTitle = SQLiteDatabase.GetStringFromDataRow(dataRowControlScoresWith0Score, "title");
                    string gcaControlRemediation = SQLiteDatabase.GetStringFromDataRow(dataRowControlScoresWith0Score, "remediation");
                    // If there is a non-blank gcaControlTitle and gcaControlRemediation, we will use those rather than using
                    //    generic overly-technical CSAPI data.
                    //
                    bool isGcaControlLookupDataValid = !String.IsNullOrEmpty(gcaControlTitle) && !String.IsNullOrEmpty(gcaControlRemediation);
                    // When both lookup fields are present, HTML is stripped from the remediation
                    // and the description. Otherwise only the description is passed through
                    // ReplaceIllegalChars.
                    if (isGcaControlLookupDataValid)
                    {
                        gcaControlRemediation = MicrosoftCloudReportHelperNA.StripHtmlFromControlScoresDescriptions(gcaControlRemediation);
                        gcaControlDesc = MicrosoftCloudReportHelperNA.StripHtmlFromControlScoresDescriptions(gcaControlDesc);
                    }
                    else
                    {
                        gcaControlDesc = Issue.ReplaceIllegalChars(gcaControlDesc);
                    }
                    // The name is cleaned in both cases because it feeds the issue code id and the
                    // title.
                    gcaControlName = Issue.ReplaceIllegalChars(gcaControlName);

                    MicrosoftCloudIssueDetail issue = new MicrosoftCloudIssueDetail();
                    string gcaIssueType = "MicrosoftCloudIssueType." + gcaControlName;
                    string gcaTitle = InsertSpacesBeforeCaps(gcaControlName);
                    issue.IssueCodeId = gcaIssueType;
                    // Every zero-score control issue gets the same fixed 90 for probability, score
                    // and severity.
                    issue.Probability = 90;
                    issue.Score = 90;
                    issue.Severity = 90;
                    issue.Title = isGcaControlLookupDataValid ? gcaControlTitle : gcaTitle;
                    // The fallback text is built from Issue's canned strings around the spaced
                    // title, so a control named MFAForAdmins shows as MFA For Admins.
                    issue.Issue = isGcaControlLookupDataValid ? gcaControlDesc : Issue.GetMicrosoftCloudUnimplementedMicrosoftControlColonString() + gcaTitle + Issue.GetMicrosoftCloudMayNotString() + Issue.GetMicrosoftCloudSeeRecommendationsString() + Issue.GetMicrosoftCloudRecommendationStringAzureAD(gcaControlName, null, null, null); ;
                    issue.Recommendation = isGcaControlLookupDataValid ? gcaControlRemediation : MicrosoftCloudReportHelperNA.FixControlScoreRecommendations(gcaControlName, gcaControlDesc);

                    bool detected = true;
                    // detected starts true and is passed by ref, so the survey answers for this
                    // code id may set it false and keep the issue out of the list.
                    Issue.SetIssueDetectedAndMitigatedEntries(survey, gcaIssueType, ref detected, new List<string>(), true);
                    if (detected)
                    {
                        issueList.Add(issue);
                    }
                }
                catch (Exception)
                {
                }
            }

            // This runs after both loops so worksheet mitigations apply to enum-based and
            // control-score issues alike.
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref issueList, "MS Cloud Compensating Control Worksheet");

            issueList.Sort(new IssueDetailComparer());
            // Reversing the ascending sort puts the list in descending comparer order.
            issueList.Reverse();

            return issueList;

        }

        /// <summary>
        /// Splits a CamelCase name into words with two regex passes and trims the result. Empty
        /// input gives an empty string, and null input makes Regex.Replace throw.
        /// </summary>
        public static string InsertSpacesBeforeCaps(string text)
        {
            // The first pass inserts a space before any capital that follows a character that is
            // neither a capital nor a space, so MFAForAdmins becomes MFAFor Admins.
            string result = Regex.Replace(text, @"([^A-Z ])([A-Z])", "$1 $2");
            // The second pass splits a run of capitals before its last capital when a non-capital
            // follows, so MFAFor Admins becomes MFA For Admins. A run at the very end, as in
            // EnableMFA, stays whole.
            result = Regex.Replace(result, @"([A-Z]+)([A-Z][^A-Z$])", "$1 $2").Trim();
            return result;
        }

    }
}
