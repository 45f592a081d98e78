/*
 * Decides whether one network issue type applies to an assessment and, if it does, fills the
 * caller's NetworkIssueDetail with a code id, localized texts, probability, score, severity,
 * optional NIST Cfr text and line items. HasIssue first exits for issue types mapped to an ignored
 * issue code id. It then collects the text of the previous detail's line items and runs one switch
 * case that queries AssessmentData. Each populating case adds its new line items first, then
 * re-adds old ones that no new item matches. The static DEBUG flag makes most cases populate even
 * when nothing is found, and the return value depends only on the final Score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkDetectiveHelper;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns true when issueDetail ends with a positive Score. A non-null specificComputer
        /// narrows the computer-by-computer cases to one machine. Either specificComputer or
        /// computerLevelOnly makes the domain-wide user, admin, OU, controller, DHCP and
        /// password-risk cases break without work. The anti-virus, anti-spyware, listening port and
        /// compromised credential cases read neither. savedServices reaches only the anti-virus and
        /// anti-spyware helpers. optionalSurveys is read only in the NIST anti-virus case, and
        /// forNIST otherwise only adds Cfr text. A positive Score already on the incoming detail
        /// also yields true when no case sets one.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail, AssessmentData data, Computer specificComputer, bool computerLevelOnly,
           IssueDetail oldIssueDetail, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, List<Survey.Model.Survey> optionalSurveys = null, bool forNIST = false)
        {
            // Ignored ids come from the report parameters. Checking them before anything else
            // means an ignored issue leaves issueDetail untouched and skips the score overrides at
            // the end.
            var ignoredIssueCodeIds = GetIgnoredIssueCodeIds(reportParameterCollection);
            // Every dictionary pair is scanned instead of looking up one key, because the
            // dictionary is keyed by issue code id and several ids can share the same
            // NetworkIssueType value. If any one of those ids is ignored, the whole issue type is
            // treated as ignored.
            foreach(var pair in NetworkIssueTypeByIssueCodeIdDictionary)
            {
                if(pair.Value.Equals(issueDetail.IssueType))
                {
                    var issueCodeId = pair.Key;
                    if(ignoredIssueCodeIds.Contains(issueCodeId))
                    {
                        // Returning false here means the Score test at the end never runs, even if
                        // the incoming detail already carried a score.
                        return false;
                    }
                }
            }
            // Holds the flattened text of the previous report's line items, one entry per Text
            // element. Every case's carry-over loop reads it. It stays empty when there is no old
            // detail, so the carry-over loops then add nothing.
            var oldIssueDetailAdditionalTextList = new List<string>(); ;
            if(oldIssueDetail != null)
            {
                foreach(var run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection contents = run.Content;
                    // Runs can hold content other than text, and only Text elements are kept. An
                    // item whose text is split over several Text elements therefore yields several
                    // entries rather than one joined string.
                    foreach(IRunContent runContent in contents)
                    {
                        if(runContent is Text)
                        {
                            Text content = (Text)runContent;
                            oldIssueDetailAdditionalTextList.Add(content.Value);

                        }
                    }
                }
            }

            // Make sure the folder for the log exists
            if(OUTPUT_LOG)
            {
                // GetDirectoryName strips the last path segment, so the folder created is the
                // parent of OUTPUT_LOG_DIRECTORY. CreateDirectory does nothing when the folder
                // already exists, so repeating this on every call has no further effect.
                Directory.CreateDirectory(Path.GetDirectoryName(OUTPUT_LOG_DIRECTORY));
            }

            // Each case follows the same frame: a start log line, the detection, filling of fields
            // when something was found, then the line-item and finish log lines. An issue type
            // with no case here leaves issueDetail exactly as it arrived.
            switch(issueDetail.IssueType)
            {
                // Runs in every mode. With specificComputer it tests only that machine; otherwise
                // it takes the list that AssessmentData builds for unsupported operating systems.
                case NetworkIssueType.UnsupportedOs:
                    {
                        LogIssueOutput("UnsupportedOs S " + DateTime.Now + "\n");
                        int total = 0;
                        var issueComputers = new List<Computer>();
                        if(specificComputer != null)
                        {
                            // Inclusion is judged against the assessment run date, while the
                            // support test uses the current clock. Re-running a report later can
                            // therefore flag an OS whose support ended after the scan. total
                            // becomes 1 only when both tests hold. issueComputers stays empty on
                            // this path because the specific computer is added directly further
                            // down.
                            if(specificComputer.Include(data.runDate) && Risks.IsOsUnsupported(specificComputer.osBestValue, DateTime.Now))
                            {
                                total = 1;
                            }
                        }
                        else
                        {
                            issueComputers = data.GetUnsupportedOsComputers();
                            total = issueComputers.Count;
                        }

                        // DEBUG lets the case fill every field even when total is 0, which
                        // produces a scored issue with no line items.
                        if(total > 0 || DEBUG)
                        {
                            // IssueCodeId must be set before Categories, because the category
                            // lookup just below reads it back from issueDetail.
                            issueDetail.IssueCodeId = "NetworkIssueType.UnsupportedOs";
                            // A Score above 0 set here is what makes HasIssue return true at the
                            // end, before the override step runs.
                            issueDetail.Probability = 98;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 95;
                            // Each text is looked up by a string key in the app category, with the
                            // English wording passed alongside the key.
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S55", "Unsupported Operating Systems");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S58", "Computers found using an operating system that is no longer supported. Unsupported operating systems no longer receive vital security patches and present an inherent risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S59", "Upgrade or replace computers with operating systems that are no longer supported.");
                            if(forNIST)
                            {

                                // Cfr is filled only for NIST reports. In other reports it keeps
                                // whatever value the incoming detail held.
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1693", "Outdated Operating Systems");
                            }
                            // Collects the comparison text for each new line item, so the
                            // carry-over loop can tell which old entries are already present.
                            var newIssueDetailNewLogicList = new List<string>(); ;
                            if(specificComputer == null)
                            {
                                // Sorting by Name puts the line items in alphabetical order of
                                // computer name. The single-computer path needs no sort.
                                IEnumerable<Computer> issueComputerEnumerable = issueComputers.OrderBy(c => c.Name);
                                foreach(var computer in issueComputerEnumerable)
                                {
                                    // The line item is written from the Computer object, while the
                                    // comparison list gets the GetExtraInformationWithOsVersion
                                    // text. That text form is what old entries are matched
                                    // against.
                                    AddExtraInformation(issueDetail, computer);
                                    newIssueDetailNewLogicList.Add(GetExtraInformationWithOsVersion(computer));
                                }
                            }
                            else
                            {
                                AddExtraInformation(issueDetail, specificComputer);
                                newIssueDetailNewLogicList.Add(GetExtraInformationWithOsVersion(specificComputer));
                            }
                            // Each old entry that IssueUtil.ContainsIssueDetailNewLogic finds no
                            // match for in the new list is re-added, with the third argument set
                            // to true. New items are added first, so carried entries always follow
                            // them. Example: new items A and B with old entries B and C give A, B,
                            // C, provided the method matches old B to new B.
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }



                        }
                        // Integer division by 3 turns the run count into an item count, treating
                        // each item as three runs. For example, 9 runs log 3, and 10 runs still
                        // log 3.
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("UnsupportedOs F " + DateTime.Now + "\n");
                        break;
                    }
                // This is a domain-wide user check, so it does nothing when a single computer is
                // targeted or only computer-level issues are wanted.
                case NetworkIssueType.UserNotLoggedIn30Days:
                    {
                        LogIssueOutput("UserNotLoggedIn30Days S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        int total = 0;
                        // The 30-day window counts back from the assessment run date, not from
                        // today, so re-running an old assessment selects the same users.
                        DateTime thirtyDaysAgo = data.runDate.AddDays(-30);
                        // Builds a year-month-day string with zero-padded month and day, so month
                        // 3 and day 5 become 03 and 05. The padding keeps the text in date order,
                        // which matters because the SQL below compares this text with the stored
                        // logon columns as strings.
                        string thirtyDaysAgoStr = string.Empty + thirtyDaysAgo.Year + "-" + thirtyDaysAgo.Month.ToString().PadLeft(2, '0') + "-" + thirtyDaysAgo.Day.ToString().PadLeft(2, '0');
                        // Selects users whose id is not among those with either logon column after
                        // the cutoff or with access set to disabled. A user with no logon values
                        // never enters the inner set, because comparing NULL with the cutoff is
                        // never true, so that user is reported.
                        string where = "id not in ( select id from  users where lastLogon > '" + thirtyDaysAgoStr + "' or lastLogonTimestamp > '" + thirtyDaysAgoStr + "' or access='disabled')";
                        string innerQuery = "select * from users where " + where;
                        var results = new System.Data.DataTable();
                        // GetDataTable fills the DataTable passed by reference, and total takes
                        // its raw row count.
                        data.db.GetDataTable(innerQuery, ref results);
                        total = results.Rows.Count;

                        if(total > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.UserNotLoggedIn30Days";
                            issueDetail.Probability = 10;
                            issueDetail.Score = 13;
                            issueDetail.Severity = 15;
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S60", "User has not logged on to domain in 30 days");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S61", "Users have not logged on to domain in 30 days.")
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S62", "A user that has not logged in for an extended period of time could be a former employee or vendor.");
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S63", "Disable or remove user accounts for users that have not logged on to active directory in 30 days.");
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1694", "Access Control (Inactive User)");
                            }

                            var newIssueDetailNewLogicList = new List<string>();
                            // Each remaining row becomes a 'name / displayname' line item. The
                            // same text goes into the comparison list, so old entries in that form
                            // are recognized.
                            foreach(System.Data.DataRow row in results.Rows)
                            {
                                string user = SQLiteDatabase.GetStringFromDataRow(row, "name");
                                string displayname = SQLiteDatabase.GetStringFromDataRow(row, "displayname");
                                // Accounts that NdHelper.IsSystemUser flags, judged here from the
                                // name only, are left out of the line items and subtracted from
                                // total.
                                if(NdHelper.IsSystemUser(user, string.Empty))
                                {
                                    total--;
                                    continue;
                                }
                                AddExtraInformation(issueDetail, user + " / " + displayname);
                                newIssueDetailNewLogicList.Add(user + " / " + displayname);
                            }

                            // Carry-over sits inside the found branch. When no inactive user is
                            // found in this run, old entries are not brought back either, and the
                            // same holds in every case below.
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("UserNotLoggedIn30Days F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.PasswordExpiration:
                    {
                        LogIssueOutput("PasswordExpiration S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // The returned accounts are projected to 'UserName / DisplayName' strings.
                        // These strings serve both as line items and as comparison text.
                        var results = Util.Issues.General.GetAdAccountsWithNoPasswordExpiration(data, true).Select(u => u.UserName + " / " + u.DisplayName).ToList();

                        if(results.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.PasswordExpiration";
                            issueDetail.Probability = 30;
                            issueDetail.Score = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S64", "User password set to never expire");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S65", "User accounts with passwords set to never expire present a risk of")
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S66", "use by unauthorized users. They are more easily compromised than passwords that are")
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S67", "routinely changed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S68", "Investigate all accounts with passwords set to never expire and configure them to expire regularly.");
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1695", "Password Policy");
                            }

                            var newIssueDetailNewLogicList = new List<string>();
                            foreach(string detail in results)
                            {
                                AddExtraInformation(issueDetail, detail);
                                newIssueDetailNewLogicList.Add(detail);
                            }

                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("PasswordExpiration F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.TooManyDomainAdmins:
                    {
                        LogIssueOutput("TooManyDomainAdmins S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // The three numeric arguments are passed to General.TooManyDomainAdmins as
                        // they stand. The result is a list of line-item strings, and an empty list
                        // means no issue.
                        var results = Util.Issues.General.TooManyDomainAdmins(data, 10, 30, 1);
                        // Unlike the neighbouring cases, DEBUG is not part of this condition, so
                        // debug runs still leave this issue unpopulated when the list is empty.
                        if(results.Count > 0)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.TooManyDomainAdmins";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S69", "Significantly high number of Domain Administrators");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S70", "Evaluate the need to have more than 30% of users in the Domain Administrator group and limit administrative access to the minimum necessary.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S71", "More than 30% of the users are in the Domain Administrator group and have unfettered access to files and system resources.")
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S72", "Compromised Domain Administrator accounts pose a higher threat than typical users and may lead to a breach.");
                            // Scores are set after the texts here. Only IssueCodeId has to come
                            // before Categories, so the order of the other assignments makes no
                            // difference.
                            issueDetail.Probability = 60;
                            issueDetail.Score = 35;
                            issueDetail.Severity = 15;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1696", "Least-Privilege Policy");
                            }

                            var newIssueDetailNewLogicList = new List<string>();
                            foreach(string detail in results)
                            {
                                AddExtraInformation(issueDetail, detail);
                                newIssueDetailNewLogicList.Add(detail);
                            }
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("TooManyDomainAdmins F " + DateTime.Now + "\n");
                        break;
                    }
                // Checks every computer with a positive id and reads neither specificComputer nor
                // computerLevelOnly, so a single-computer call still reports network-wide results.
                // The detection runs inside try, so a failure is logged instead of ending
                // HasIssue.
                case NetworkIssueType.AntiVirusNotInstalled:
                    {
                        LogIssueOutput("AntiVirusNotInstalled S " + DateTime.Now + "\n");
                        try
                        {
                            // GetComputerIds takes a SQL where fragment, and 'id > 0' selects all
                            // computers with a positive id.
                            var computerIds = data.GetComputerIds("id > 0");
                            var issueComputerIds = new List<int>();
                            // The helper returns the line-item texts and fills issueComputerIds,
                            // passed by reference, with the ids of affected computers.
                            var results = Util.Issues.General.AntiVirusNotInstalled(data, computerIds, savedServices, ref issueComputerIds);


                            //////
                            // Special for NIST, need to look at survey to mark off some computers
                            ////
                            if(forNIST && optionalSurveys != null)
                            {
                                // Only for NIST reports that came with surveys: the first survey
                                // with the worksheet title is fetched and handed to NistIssueUtil
                                // together with results. This happens before results is counted,
                                // so whatever that step does to the list decides whether the issue
                                // is raised.
                                var workbook = SurveyHelper.GetFirstSurveyWithTitle(optionalSurveys, "NIST Antivirus Verification Worksheet");
                                NistIssueUtil.GetComputersWithoutAntivirusFromWorksheet(results, workbook);
                            }

                            // The count decision, the line items and the comparison texts all come
                            // from the same results list.
                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiVirusNotInstalled";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S73", "Anti-virus not installed");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S74", "To prevent both security and productivity issues, we strongly recommend ensuring that anti-virus is deployed to all possible endpoints.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S415", "Anti-virus software was not detected on some computers. Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 94;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                // Assignment replaces any existing ComputerIds list with the ids
                                // from this check. issueComputerIds is not passed to the NIST
                                // worksheet step, which receives only results.
                                issueDetail.ComputerIds = issueComputerIds;

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            // Any exception is logged and swallowed. Fields set before the failure
                            // stay set, so a Score assigned before the throw still makes HasIssue
                            // return true.
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiVirusNotInstalled F " + DateTime.Now + "\n");
                        break;
                    }
                // Follows the same flow as the not-installed case without the NIST worksheet step.
                // ComputerIds is again replaced outright.
                case NetworkIssueType.AntiVirusNotEnabled:
                    {
                        LogIssueOutput("AntiVirusNotEnabled S " + DateTime.Now + "\n");
                        try
                        {
                            var computerIds = data.GetComputerIds("id > 0");
                            var issueComputerIds = new List<int>();
                            var results = Util.Issues.General.AntiVirusNotEnabled(data, computerIds, savedServices, ref issueComputerIds);

                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiVirusNotEnabled";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S76", "Anti-virus not turned on");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S77", "Determine if anti-virus is enabled properly.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S78", "We were unable to determine if anti-virus software is enabled and running on some computers.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 92;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                // The ids reported by AntiVirusNotEnabled become the whole
                                // ComputerIds list, dropping any ids the detail held before.
                                issueDetail.ComputerIds = issueComputerIds;

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiVirusNotEnabled F " + DateTime.Now + "\n");
                        break;
                    }
                // Starts from the ids selected by UpToDateEndpointGetComputerIdsQuery instead of
                // 'id > 0', so only that subset is tested for out-of-date definitions.
                case NetworkIssueType.AntiVirusNotUpToDate:
                    {
                        LogIssueOutput("AntiVirusNotUpToDate S " + DateTime.Now + "\n");
                        try
                        {
                            var computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                            var issueComputerIds = new List<int>();
                            var results = Util.Issues.General.AntiVirusNotUpToDate(data, computerIds, savedServices, ref issueComputerIds);

                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiVirusNotUpToDate";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S79", "Anti-virus not up to date");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S80", "Ensure anti-virus definitions are up to date on specified computers.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S81", "Up to date anti-virus definitions are required to properly prevent the spread of malicious software. Some anti-virus definitions were found to not be up to date.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 90;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                issueDetail.ComputerIds = issueComputerIds;

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }

                            }
                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiVirusNotUpToDate F " + DateTime.Now + "\n");
                        break;
                    }
                // Here the helper returns the affected Computer objects rather than ids, so their
                // ids are merged into ComputerIds afterwards instead of replacing the list.
                case NetworkIssueType.AntiSpywareNotInstalled:
                    {
                        LogIssueOutput("AntiSpywareNotInstalled S " + DateTime.Now + "\n");
                        try
                        {
                            var computerIds = data.GetComputerIds("id > 0");
                            var issueComputerIds = new List<Computer>();
                            var results = Util.Issues.General.AntiSpywareNotInstalled(data, computerIds, savedServices, ref issueComputerIds);

                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiSpywareNotInstalled";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S82", "Anti-spyware not installed");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S83", "Assure that anti-spyware is deployed to all possible endpoints in order to prevent both security and productivity issues.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S75", "Anti-spyware software was not detected on some computers. Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 94;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                // Ids are merged into the existing list, and ones already present
                                // are skipped, so ids already on the detail survive. ComputerIds
                                // must already be a list, because a null list throws here and ends
                                // in the catch below.
                                foreach(var computer in issueComputerIds)
                                {
                                    if(!issueDetail.ComputerIds.Contains(computer.Id))
                                    {
                                        issueDetail.ComputerIds.Add(computer.Id);
                                    }
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiSpywareNotInstalled F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.AntiSpywareNotUpToDate:
                    {
                        LogIssueOutput("AntiSpywareNotUpToDate S " + DateTime.Now + "\n");
                        try
                        {
                            // As in the anti-virus up-to-date case, only computers picked by
                            // UpToDateEndpointGetComputerIdsQuery are considered.
                            var computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                            var issueComputerIds = new List<Computer>();
                            var results = Util.Issues.General.AntiSpywareNotUpToDate(data, computerIds, savedServices, ref issueComputerIds);

                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiSpywareNotUpToDate";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S84", "Anti-spyware not up to date");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S85", "Ensure anti-spyware definitions are up to date on specified computers.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S86", "Up to date anti-spyware definitions are required to properly prevent the spread of malicious software. Some anti-spyware definitions were found to not be up to date.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 90;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                // Uses the same merge as the not-installed anti-spyware case:
                                // Contains keeps each id once even if two anti-spyware checks
                                // report the same computer on this detail.
                                foreach(var computer in issueComputerIds)
                                {
                                    if(!issueDetail.ComputerIds.Contains(computer.Id))
                                    {
                                        issueDetail.ComputerIds.Add(computer.Id);
                                    }
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiSpywareNotUpToDate F " + DateTime.Now + "\n");
                        break;
                    }
                // Follows the same flow as the not-installed anti-spyware case, starting from all
                // ids above 0.
                case NetworkIssueType.AntiSpywareNotEnabled:
                    {
                        LogIssueOutput("AntiSpywareNotEnabled S " + DateTime.Now + "\n");
                        try
                        {
                            var computerIds = data.GetComputerIds("id > 0");
                            var issueComputerIds = new List<Computer>();
                            var results = Util.Issues.General.AntiSpywareNotEnabled(data, computerIds, savedServices, ref issueComputerIds);

                            if(results.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AntiSpywareNotEnabled";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S87", "Anti-spyware not turned on");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S88", "Determine if anti-spyware is enabled properly.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S89", "We were unable to determine if anti-spyware software is enabled and running on some computers.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 92;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var detail in results)
                                {
                                    AddExtraInformation(issueDetail, detail);
                                    newIssueDetailNewLogicList.Add(detail);
                                }
                                foreach(var computer in issueComputerIds)
                                {
                                    if(!issueDetail.ComputerIds.Contains(computer.Id))
                                    {
                                        issueDetail.ComputerIds.Add(computer.Id);
                                    }
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AntiSpywareNotEnabled F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.FewSecurityPatches:
                    {
                        LogIssueOutput("FewSecurityPatches S " + DateTime.Now + "\n");
                        try
                        {
                            // The Few and Lots cases pass ranges that meet at 3. How
                            // GetComputersIdsMissingCriticalPatches treats its bounds decides
                            // whether a computer missing exactly 3 patches lands in this case, the
                            // other, or both.
                            var patchComputers = data.GetComputersIdsMissingCriticalPatches(0, 3);
                            var issuePatchComputerIds = new List<int>();
                            var issuePatchComputers = new List<Computer>();
                            // Narrows the returned ids to the targeted computer when there is one,
                            // skips repeats, and drops computers excluded for the run date. Only
                            // Base details are loaded, which is enough for the Include test and
                            // for the name-sorted line items.
                            foreach(var patchComputerId in patchComputers)
                            {
                                if(specificComputer != null && patchComputerId != specificComputer.Id)
                                {
                                    continue;
                                }
                                // Repeated ids are skipped, so each computer is loaded and listed
                                // only once.
                                if(issuePatchComputerIds.Contains(patchComputerId))
                                {
                                    continue;
                                }
                                Computer currentComputer = data.GetComputerDetails(patchComputerId, AssessmentData.ComputerParts.Base);
                                if(!currentComputer.Include(data.runDate))
                                {
                                    continue;
                                }
                                issuePatchComputerIds.Add(patchComputerId);
                                issuePatchComputers.Add(currentComputer);
                            }
                            // The count after filtering decides the issue. When every id was
                            // excluded by run date or by specificComputer, nothing is raised.
                            if(issuePatchComputerIds.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.FewSecurityPatches";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S413", "Few Security patches missing on computers.");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S558", "Address patching on computers missing 1-3 security patches.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S92", "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.");
                                issueDetail.Probability = 90;
                                issueDetail.Score = 75;
                                issueDetail.Severity = 70;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1698", "Flaw Remediation");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                IEnumerable<Computer> issuePatchComputerEnumerable = issuePatchComputers.OrderBy(c => c.Name);
                                foreach(var patchComputer in issuePatchComputerEnumerable)
                                {
                                    AddExtraInformation(issueDetail, patchComputer);
                                    // The comparison text here is the variant without OS version,
                                    // so old entries are matched in that form.
                                    newIssueDetailNewLogicList.Add(GetExtraInformationNoOsVersion(patchComputer));
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("FewSecurityPatches F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.LotsSecurityPatches:
                    {
                        LogIssueOutput("LotsSecurityPatches S " + DateTime.Now + "\n");
                        try
                        {
                            // An upper bound of int.MaxValue leaves the high end open. The
                            // filtering below matches the Few case step for step.
                            var patchComputers = data.GetComputersIdsMissingCriticalPatches(3, int.MaxValue);
                            var issuePatchComputerIds = new List<int>();
                            var issuePatchComputers = new List<Computer>();
                            foreach(var patchComputerId in patchComputers)
                            {
                                if(specificComputer != null && patchComputerId != specificComputer.Id)
                                {
                                    continue;
                                }
                                if(issuePatchComputerIds.Contains(patchComputerId))
                                {
                                    continue;
                                }

                                Computer currentComputer = data.GetComputerDetails(patchComputerId, AssessmentData.ComputerParts.Base);
                                if(!currentComputer.Include(data.runDate))
                                {
                                    continue;
                                }
                                issuePatchComputerIds.Add(patchComputerId);
                                issuePatchComputers.Add(currentComputer);
                            }

                            if(issuePatchComputerIds.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.LotsSecurityPatches";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S93", "Excessive security patches missing on computers");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S563", "Address patching on computers missing 4+ security patches.");
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S94", "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Excessive is defined as missing four or more patches.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 90;
                                issueDetail.Severity = 99;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1698", "Flaw Remediation");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                IEnumerable<Computer> issuePatchComputerEnumerable = issuePatchComputers.OrderBy(c => c.Name);
                                foreach(var patchComputer in issuePatchComputerEnumerable)
                                {
                                    AddExtraInformation(issueDetail, patchComputer);
                                    newIssueDetailNewLogicList.Add(GetExtraInformationNoOsVersion(patchComputer));
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("LotsSecurityPatches F " + DateTime.Now + "\n");
                        break;
                    }
                // Counts domain computers with enabled access whose best last login is missing or
                // more than 30 days before the run date. Every computer with a positive id is
                // loaded, narrowed to specificComputer when one is given. computerLevelOnly is not
                // read, and unlike the patch cases there is no Include test.
                case NetworkIssueType.ComputerNotLoggedIn30Days:
                    {
                        LogIssueOutput("ComputerNotLoggedIn30Days S " + DateTime.Now + "\n");
                        try
                        {
                            var computerIds = data.GetComputerIds("id > 0");
                            var issueComputers = new List<Computer>();
                            var total = 0;
                            foreach(var computerId in computerIds)
                            {
                                if(specificComputer != null && computerId != specificComputer.Id)
                                {
                                    continue;
                                }
                                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                // Computers without a positive DomainId are skipped and never
                                // counted.
                                if(computer.DomainId <= 0)
                                {
                                    continue;
                                }
                                // Only computers with enabled access are judged; the rest are out
                                // of scope for this issue.
                                if(!computer.HasEnabledAccess)
                                {
                                    continue;
                                }
                                try
                                {
                                    // A computer with no recorded login counts as inactive.
                                    if(string.IsNullOrEmpty(computer.BestLastLogin))
                                    {
                                        total++;
                                        issueComputers.Add(computer);
                                    }
                                    else
                                    {
                                        // Adds 30 days to the last login and compares the result
                                        // with the run date. A login 31 days before the run lands
                                        // one day before it and counts, while exactly 30 days
                                        // lands on the same moment and does not. An unparsable
                                        // value throws, is logged by the inner catch, and skips
                                        // only that computer.
                                        if(DateTime.Parse(computer.BestLastLogin).AddDays(30) < data.runDate)
                                        {
                                            total++;
                                            issueComputers.Add(computer);
                                        }
                                    }
                                }
                                catch(Exception e)
                                {
                                    ReportLogger.Log("Error determining issue: " + e);
                                }
                            }
                            // total and issueComputers grow together, so either could decide here.
                            // Line items keep the order from GetComputerIds, with no sort.
                            if(total > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.ComputerNotLoggedIn30Days";
                                // The title, recommendation and issue texts for this case come
                                // from helper methods rather than inline lookups.
                                issueDetail.Title = GetTitleComputerNotLoggedIn30Days();
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = GetRecommendationComputerNotLoggedIn30Days();
                                issueDetail.Issue = GetIssueComputerNotLoggedIn30Days();
                                issueDetail.Probability = 15;
                                issueDetail.Score = 15;
                                issueDetail.Severity = 15;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1699", "Access Control (Inactive Computer)");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var computer in issueComputers)
                                {
                                    AddExtraInformation(issueDetail, computer);
                                    newIssueDetailNewLogicList.Add(GetExtraInformationNoOsVersion(computer));
                                }
                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("ComputerNotLoggedIn30Days F " + DateTime.Now + "\n");
                        break;
                    }
                // A domain-level count check with no line items and no carry-over, so the logged
                // item count reflects only runs the detail already had.
                case NetworkIssueType.TooFewOU:
                    {
                        LogIssueOutput("TooFewOU S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        int total = data.GetDomainComputersTotal();
                        int unpopulatedOus = data.GetPopulatedOuCount();
                        // && binds tighter than ||, so this reads (total > 20 && unpopulatedOus <
                        // 5) || DEBUG. With 25 domain computers and 3 counted OUs the issue is
                        // raised; with 20 computers it never is; with 25 computers and 5 OUs it is
                        // not.
                        if(total > 20 && unpopulatedOus < 5 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.TooFewOU";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S98", "Too Few Organization Units");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S99", "Evaluate the need to add additional Organization Units.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S100", "Fewer than 5 Organization Units were found which is indicator that the computer and user permission management may not be in line with best practices for a network of this size.");
                            issueDetail.Probability = 8;
                            issueDetail.Score = 8;
                            issueDetail.Severity = 8;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1700", "Delegation Management");
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("TooFewOU F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.TooFewDC:
                    {
                        LogIssueOutput("TooFewDC S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // Only a count of exactly 1 raises the issue. Both 0 controllers and 2 or
                        // more leave it unraised.
                        int count = data.GetControllersCount();
                        if(count == 1 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.TooFewDC";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S101", "Lack of redundant domain controller");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S102", "Evaluate the risk, cost, and benefits of implementing a redundant Domain Controller.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S103", "Only one domain controller was found on the network. There is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.");
                            issueDetail.Probability = 90;
                            issueDetail.Score = 85;
                            issueDetail.Severity = 85;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1701", "Fault Tolerance and Recovery");
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("TooFewDC F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.NotPopulatedOU:
                    {
                        LogIssueOutput("NotPopulatedOU S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // The unpopulated OU list drives both the count test and the line items.
                        // The line items are not sorted.
                        var unpopulatedOUs = data.GetUnpopulatedOus();
                        if(unpopulatedOUs.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.NotPopulatedOU";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S104", "Un-populated organization units");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S105", "Remove or populate empty organizational units.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S106", "Empty organizational units (OU) were found in Active Directory. They may not be needed and can lead to misconfiguration.");
                            issueDetail.Probability = 10;
                            issueDetail.Score = 10;
                            issueDetail.Severity = 10;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1700", "Delegation Management");
                            }
                            var newIssueDetailNewLogicList = new List<string>();
                            foreach(var ou in unpopulatedOUs)
                            {
                                // Each OU becomes a 'Name / distinguishedname' line item, and the
                                // same text is used for comparison.
                                AddExtraInformation(issueDetail, ou.Name + " / " + ou.distinguishedname);
                                newIssueDetailNewLogicList.Add(ou.Name + " / " + ou.distinguishedname);
                            }

                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("NotPopulatedOU F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.OfflineDC:
                    {
                        LogIssueOutput("OfflineDC S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // Collects controller ids with status 'offline' across all domains. The
                        // Contains check keeps a controller listed under more than one domain from
                        // appearing twice.
                        List<string> offlineDc = new List<string>();
                        var domains = data.GetDomains();
                        foreach(var domain in domains)
                        {
                            // For one domain, GetDomainControllers maps controller ids, which are
                            // later used directly as line-item text, to a status string.
                            var dc = data.GetDomainControllers(domain.id);
                            foreach(var computerId in dc.Keys)
                            {
                                var status = dc[computerId];
                                // The status test is an exact, case-sensitive string match, so
                                // only the lowercase value 'offline' counts.
                                if(status == "offline")
                                {
                                    if(!offlineDc.Contains(computerId))
                                    {
                                        offlineDc.Add(computerId);
                                    }

                                }

                            }
                        }
                        if(offlineDc.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.OfflineDC";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S107", "Offline Domain Controller");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S108", "Investigate all offline Domain Controllers and determine if they need to be properly un-joined from the domain or if they should be brought back online.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S109", "One or more offline Domain Controller were found. This could either be an indication of an error caused by an improperly de-commissioned Domain Controller or a fail-over condition that should be remediated.");
                            issueDetail.Probability = 88;
                            issueDetail.Score = 88;
                            issueDetail.Severity = 88;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1702", "Identification and Authentication");
                            }

                            var newIssueDetailNewLogicList = new List<string>();
                            // Controller ids are listed in the order they were found, with no
                            // sort.
                            foreach(var detail in offlineDc)
                            {
                                AddExtraInformation(issueDetail, detail);
                                newIssueDetailNewLogicList.Add(detail);
                            }
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("OfflineDC F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.MBSAPwdPotentialRisk:
                    {
                        LogIssueOutput("MBSAPwdPotentialRisk S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // Returns one line-item string per account at risk. The case is
                        // domain-wide, so it is skipped for a targeted computer.
                        var computerAccountsWithRisk = data.GetComputerAccountsWithPotentialPasswordRisk();
                        if(computerAccountsWithRisk.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.MBSAPwdPotentialRisk";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S110", "Potential password strength risks");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S111", "We recommend placing adequate password strength requirements in place and remediating the immediate password issues on the identified systems.");
                            // The count is spliced into the issue sentence with a singular or
                            // plural noun: 1 gives 'account' and 3 gives 'accounts', so the
                            // sentence reads 'Local account passwords on 3 accounts were found
                            // ...'. No Cfr is set for this case, even in NIST reports.
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S112", "Local account passwords on")
                                + " " +
                                computerAccountsWithRisk.Count()
                                + " " +
                                (computerAccountsWithRisk.Count() > 1
                                    ? IL8NHelper._getstring(IL8NHelper.category.app, "S859", "accounts")
                                    : IL8NHelper._getstring(IL8NHelper.category.app, "S858", "account"))
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S113", "were found to be potentially weak. Inadequate or weak passwords on local accounts can allow a hacker to compromise the system. It can also lead to the spread of malicious software that can cause business and productivity affecting issues.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            var newIssueDetailNewLogicList = new List<string>();
                            foreach(string detail in computerAccountsWithRisk)
                            {
                                AddExtraInformation(issueDetail, detail);
                                newIssueDetailNewLogicList.Add(detail);
                            }
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("MBSAPwdPotentialRisk F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.MBSAPwdSevereRisk:
                    {
                        LogIssueOutput("MBSAPwdSevereRisk S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }

                        // Follows the same flow as the potential-risk case, using the severe-risk
                        // list. All three scores are 100, and no Cfr is set.
                        var computerAccountsWithRisk = data.GetComputerAccountsWithSeverePasswordRisk();
                        if(computerAccountsWithRisk.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.MBSAPwdSevereRisk";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S114", "Severe Password Strength Risks");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S111", "We recommend placing adequate password strength requirements in place and remediate the immediate password issues on the identified systems.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S112", "Local account passwords on")
                                + " " +
                                computerAccountsWithRisk.Count()
                                + " " +
                                IL8NHelper._getstring(IL8NHelper.category.app, "S115", "were found to have severe risks. There is a potential that these local accounts can allow a hacker to compromise the system. It can also lead to the spread of malicious software that can cause business and productivity affecting issues.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                            var newIssueDetailNewLogicList = new List<string>();
                            foreach(string detail in computerAccountsWithRisk)
                            {
                                AddExtraInformation(issueDetail, detail);
                                newIssueDetailNewLogicList.Add(detail);
                            }
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("MBSAPwdSevereRisk F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.InsecureListeningPorts:
                    {
                        LogIssueOutput("InsecureListeningPorts S " + DateTime.Now + "\n");
                        try
                        {
                            // GetAllListeningPorts groups scan records, and only the grouped lists
                            // are walked. Each record's host name, IP and listening ports are
                            // passed to General.AddInsecureListeningPortDetailsIfAny, which may
                            // append lines to lineItems.
                            var allListeningPorts = data.GetAllListeningPorts();
                            var lineItems = new List<string>();
                            foreach(var scanRecords in allListeningPorts.Values)
                            {
                                foreach(var scanRecord in scanRecords)
                                {
                                    General.AddInsecureListeningPortDetailsIfAny(lineItems, scanRecord.hostname, scanRecord.Ip, scanRecord.listeningPorts);
                                }
                            }

                            // SetDetailsComputerLocalTcpPortsForDomainsAndNoDomain receives the
                            // same list after the scan records are processed, so anything it adds
                            // is counted and listed too.
                            data.SetDetailsComputerLocalTcpPortsForDomainsAndNoDomain(lineItems);


                            if(lineItems.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.InsecureListeningPorts";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S343", "Insecure listening ports");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                // Issue is appended to rather than assigned, so any text the
                                // incoming detail held stays in front of it. Recommendation starts
                                // fresh with an assignment and then grows through three appends.
                                issueDetail.Issue += IL8NHelper._getstring(IL8NHelper.category.app, "S314", "Computers are using potentially insecure protocols.") + " ";
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S400", "There may be a legitimate business need, but these risks should be assessed individually") + ". ";
                                issueDetail.Recommendation += IL8NHelper._getstring(IL8NHelper.category.app, "S401", "Certain protocols are inherently insecure");
                                issueDetail.Recommendation += " " + IL8NHelper._getstring(IL8NHelper.category.app, "S402", "since they often lack encryption. Inside the network, their use should be minimized as much as possible to prevent the spread of malicious software. Of course, there can be reasons these services are needed and other means to protect systems which listen on those ports") + ". ";
                                issueDetail.Recommendation += IL8NHelper._getstring(IL8NHelper.category.app, "S403", "We recommend reviewing the programs listening on the network to ensure their necessity and security. See Listening Ports sheets in Excel Export for details") + ". ";
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1703", "Network Port Security");
                                }
                                issueDetail.Probability = 10;
                                issueDetail.Score = 10;
                                issueDetail.Severity = 10;
                                var newIssueDetailNewLogicList = new List<string>();
                                // Line items are sorted with the default string comparer before
                                // being added, so lines from both sources interleave
                                // alphabetically.
                                IEnumerable<string> listenEnumerable = lineItems.OrderBy(line => line);
                                foreach(var scanRecord in listenEnumerable)
                                {
                                    AddExtraInformation(issueDetail, scanRecord);
                                    newIssueDetailNewLogicList.Add(scanRecord);
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }


                        }
                        catch(Exception e)
                        {
                            // Unlike the other cases, the exception is logged without the error
                            // prefix.
                            ReportLogger.Log(e);
                        }

                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("InsecureListeningPorts F " + DateTime.Now + "\n");
                        break;
                    }
                // Reads neither computerLevelOnly nor, in the network-wide branch, any login date:
                // without a specific computer, the list from GetComputersWithOsExtendedSupport is
                // used as is. For a single computer, this case applies its own tests: recent
                // login, an OS in extended support by today's date, and inclusion for the run
                // date.
                case NetworkIssueType.OSExtendedSupport:
                    {
                        LogIssueOutput("OSExtendedSupport S " + DateTime.Now + "\n");
                        var issueComputers = new List<Computer>();
                        int total = 0;
                        if(specificComputer == null)
                        {
                            issueComputers.AddRange(data.GetComputersWithOsExtendedSupport());
                            total = issueComputers.Count;
                        }
                        else
                        {
                            // Starts true and is cleared when the last login is missing or older
                            // than 30 days before the run date. A parse failure is swallowed and
                            // leaves the flag true, so an unreadable login date does not exclude
                            // the computer.
                            bool goosd = true;
                            try
                            {
                                if(string.IsNullOrEmpty(specificComputer.BestLastLogin))
                                {
                                    goosd = false;
                                }
                                else
                                {
                                    if(DateTime.Parse(specificComputer.BestLastLogin).AddDays(30) < data.runDate)
                                    {
                                        goosd = false;
                                    }
                                }
                            }
                            catch(Exception)
                            {
                            }
                            // The login flag is tested first, so the OS and inclusion tests run
                            // only for recently active computers.
                            if(goosd && Risks.IsOsInExtendedSupport(specificComputer.osBestValue, DateTime.Now) && specificComputer.Include(data.runDate))
                            {
                                issueComputers.Add(specificComputer);
                                total = 1;
                            }
                        }
                        if(total > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.OSExtendedSupport";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S116", "Operating system in Extended Support");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S117", "Upgrade computers that have operating systems in Extended Support before end of life.");
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S118", "Computers are using an operating system that is in Extended Support. Extended Support is a warning period before an operating system is no longer supported by the manufacturer and will no longer receive support or patches.");
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1693", "Outdated Operating Systems");
                            }
                            var newIssueDetailNewLogicList = new List<string>();
                            // issueComputers is not sorted here. It keeps the order of the data
                            // method, or holds just the single computer.
                            foreach(var computer in issueComputers)
                            {
                                AddExtraInformation(issueDetail, computer);
                                // As in the unsupported OS case, the comparison text includes the
                                // OS version.
                                newIssueDetailNewLogicList.Add(GetExtraInformationWithOsVersion(computer));
                            }
                            foreach(var detail in oldIssueDetailAdditionalTextList)
                            {
                                if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                {
                                    AddExtraInformation(issueDetail, detail, true);
                                }
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("OSExtendedSupport F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.DHCPErrors:
                    {
                        LogIssueOutput("DHCPErrors S " + DateTime.Now + "\n");
                        if(specificComputer != null || computerLevelOnly)
                        {
                            break;
                        }
                        // Only the total count of DHCP errors is read. The issue has no line
                        // items, and old line items are not carried over.
                        int total = data.GetDhcpErrorCount();
                        if(total > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NetworkIssueType.DHCPErrors";
                            issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S119", "DHCP Errors");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S120", "We recommend reviewing the DHCP server logs and remediating any underlying issues") + ".";
                            issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S121", "DHCP errors were found in the Windows Event log and may be an indicator of potential DHCP issues. DHCP is responsible for assigning IP addresses on a network and errors may indicate conflicts or other potential issues. Errors from the DHCP server may prevent computers from successfully joining the network or may be an indicator of a more severe underlying issue.");
                            issueDetail.Probability = 40;
                            issueDetail.Score = 45;
                            issueDetail.Severity = 60;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1704", "DHCP Security");
                            }
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("DHCPErrors F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.DiskSpace:
                    {
                        LogIssueOutput("DiskSpace S " + DateTime.Now + "\n");
                        try
                        {
                            var issueComputerDrives = new List<string>();
                            // Iterates over computer ids above 0. Each computer is loaded with its
                            // Disks, MacOSMountPoints and Base parts, which are requested for the
                            // two drive helpers below.
                            var disks = data.GetComputerIds("id > 0");

                            foreach(var diskId in disks)
                            {
                                if(specificComputer != null && diskId != specificComputer.Id)
                                {
                                    continue;
                                }
                                AssessmentData.ComputerParts wantedParts = AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.MacOSMountPoints
                                    | AssessmentData.ComputerParts.Base;
                                Computer computer = data.GetComputerDetails(diskId, wantedParts);
                                // Computers excluded for the run date are skipped before their
                                // drives are inspected.
                                if(!computer.Include(data.runDate))
                                {
                                    continue;
                                }

                                // Both helpers receive the shared list and may append drive
                                // strings to it, so one computer can contribute several lines.
                                computer.DisksCMMCLevel2IssueTypeDiskSpaceAddedAffectedComputerNamesDrivesAvailableSpace(issueComputerDrives);
                                computer.LinuxMountPointsCMMCLevel2IssueTypeDiskSpaceAddedAffectedComputerNamesDrivesAvailableSpace(issueComputerDrives);
                            }

                            if(issueComputerDrives.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.DiskSpace";
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S122", "Potential disk space issue");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S123", "Free or add additional disk space for the specified drives.");
                                // The leading number is the count of collected drive lines, with
                                // 'computer' used only when exactly one line was found. For
                                // example, 3 lines read '3 computers were found with significantly
                                // low free disk space.'
                                issueDetail.Issue = string.Empty + issueComputerDrives.Count + (issueComputerDrives.Count == 1 ? " " + IL8NHelper._getstring(IL8NHelper.category.app, "S56", "computer") : " " + IL8NHelper._getstring(IL8NHelper.category.app, "S57", "computers")) + " " + IL8NHelper._getstring(IL8NHelper.category.app, "S124", "were found with significantly low free disk space.");
                                issueDetail.Probability = 50;
                                issueDetail.Score = 68;
                                issueDetail.Severity = 80;
                                if(forNIST)
                                {
                                    issueDetail.Cfr = IL8NHelper._getstring(IL8NHelper.category.app, "S1697", "Malicious Code Protection");
                                }
                                var newIssueDetailNewLogicList = new List<string>();
                                // Drive lines are sorted as plain text before being added as line
                                // items.
                                IEnumerable<string> sortedDrives = issueComputerDrives.OrderBy(line => line);
                                foreach(var driveString in sortedDrives)
                                {
                                    AddExtraInformation(issueDetail, driveString);
                                    newIssueDetailNewLogicList.Add(driveString);
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("DiskSpace F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.UnsupportedOffice:
                    {
                        LogIssueOutput("UnsupportedOffice S " + DateTime.Now + "\n");
                        try
                        {
                            var issueComputerNames = new List<string>();
                            var issueComputerIds = new List<int>();
                            // Without a specific computer, every computer included for the run
                            // date is checked, with null as the third argument. With a specific
                            // computer, it is checked only if included for the run date, and it is
                            // passed both as the one-item list and as the third argument.
                            if(specificComputer == null)
                            {
                                var includedComputers = data.GetComputersIncludedByRunDatePartsBase();
                                // issueComputerIds is filled by reference alongside the returned
                                // line texts.
                                issueComputerNames = data.GetUnsupportedOfficeIssueLineItems(ref issueComputerIds, includedComputers, null);
                            }
                            else
                            {
                                if(specificComputer.Include(data.runDate))
                                {
                                    List<Computer> computers = new List<Computer>();
                                    computers.Add(specificComputer);
                                    issueComputerNames = data.GetUnsupportedOfficeIssueLineItems(ref issueComputerIds, computers, specificComputer);
                                }
                            }

                            if(issueComputerNames.Count > 0 || DEBUG)
                            {
                                // No Cfr is set in this case, even for NIST reports.
                                issueDetail.IssueCodeId = "NetworkIssueType.UnsupportedOffice";
                                issueDetail.Probability = 98;
                                issueDetail.Score = 97;
                                issueDetail.Severity = 95;
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S1409", "Unsupported Microsoft Office Version");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S1410", "Computers found using a version of Microsoft Office that is no longer supported. Unsupported software no longer receives vital security patches and present an inherent risk.");
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S1411", "Upgrade Microsoft Office versions that are no longer supported.");
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var issueComputerName in issueComputerNames)
                                {
                                    AddExtraInformation(issueDetail, issueComputerName);
                                    newIssueDetailNewLogicList.Add(issueComputerName);
                                }
                                // Ids are appended without a duplicate check, and only when
                                // ComputerIds already exists. When ComputerIds is null, these ids
                                // are not recorded on the detail.
                                foreach(var issueComputerId in issueComputerIds)
                                {
                                    if(issueDetail.ComputerIds != null)
                                    {
                                        issueDetail.ComputerIds.Add(issueComputerId);
                                    }
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("UnsupportedOffice F " + DateTime.Now + "\n");
                        break;
                    }
                case NetworkIssueType.AccountCredentialsPotentiallyCompromised:
                    {
                        LogIssueOutput("AccountCredentialsPotentiallyCompromised S " + DateTime.Now + "\n");
                        try
                        {
                            var issueUserNames = new List<string>();
                            // Compromised-user lines are read only when HasDwidOrIdAgentTable
                            // reports true. Otherwise the list stays empty and the issue is raised
                            // only under DEBUG.
                            if(data.HasDwidOrIdAgentTable())
                            {
                                issueUserNames = data.GetDarkWebCompromisedUserLines();
                            }

                            if(issueUserNames.Count > 0 || DEBUG)
                            {
                                issueDetail.IssueCodeId = "NetworkIssueType.AccountCredentialsPotentiallyCompromised";
                                // Like the Office case, this one reads neither specificComputer
                                // nor computerLevelOnly and sets no Cfr.
                                issueDetail.Probability = 65;
                                issueDetail.Score = 85;
                                issueDetail.Severity = 85;
                                issueDetail.Title = IL8NHelper._getstring(IL8NHelper.category.app, "S1721", "Account Credentials Potentially Compromised");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Issue = IL8NHelper._getstring(IL8NHelper.category.app, "S1722", "Credentials for the listed users have been found on the Dark Web. The accounts may be at risk since their passwords have not been changed since the latest discovered compromise.");
                                issueDetail.Recommendation = IL8NHelper._getstring(IL8NHelper.category.app, "S1723", "Have users with compromised credentials found since the last password change reset their password. User, password last set date, and latest compromise date are listed below.");
                                var newIssueDetailNewLogicList = new List<string>();
                                foreach(var issueUserName in issueUserNames)
                                {
                                    AddExtraInformation(issueDetail, issueUserName);
                                    newIssueDetailNewLogicList.Add(issueUserName);
                                }

                                foreach(var detail in oldIssueDetailAdditionalTextList)
                                {
                                    if(!IssueUtil.ContainsIssueDetailNewLogic(newIssueDetailNewLogicList, detail))
                                    {
                                        AddExtraInformation(issueDetail, detail, true);
                                    }
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            ReportLogger.Log("Error determining issue: " + e);
                        }
                        LogIssueOutput("Line Items: " + issueDetail.AdditionalInformationRuns.Count / 3 + "\n");
                        LogIssueOutput("AccountCredentialsPotentiallyCompromised F " + DateTime.Now + "\n");
                        break;
                    }
            }

            // The result is decided by Score alone, whichever case set it.
            bool result = false;
            if(issueDetail.Score > 0)
            {
                result = true;
                // Overrides from the report parameters are applied only to issues that scored.
                // Because result is already true, an override that lowers Score does not change
                // the return value.
                OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
            }
            return result;
        }
    }
}
