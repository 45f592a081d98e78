/*
 * Decides whether a backup-and-disaster-recovery issue applies to an assessment and, when it does,
 * fills the passed detail with its code id, localized text, categories and scores, plus
 * per-machine additional information. The BDR HasIssue checks the report's ignore list, locates
 * three surveys by title and then runs one switch case per BdrIssueType, each reading survey
 * answers or collected computer data. Text lines from an earlier detail are carried in, so
 * machines no longer found can be appended alongside the new ones. The NetworkIssueDetail
 * overloads forward to broader overloads, and two helpers cover optional log output and parsing
 * keep/ignore override entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Common;
using NetworkAssessment.Util;

using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using System.IO;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System.Xml.Linq;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Survey.Builders.BDR;
using System.Linq.Expressions;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns true only when, after the matching case has run, issueDetail.Score is above
        /// zero. The ignore-list and survey checks come first and can return false before any case
        /// runs. The ref detail is filled in place, so a caller keeps what was written even when no
        /// issue is reported, for example a case that throws partway through filling it.
        /// </summary>
        public static bool HasIssue(ref BdrIssueDetail issueDetail,
            AssessmentData data,
            List<Survey.Model.Survey> surveys,
            BdrIssueDetail oldIssueDetail, bool isQuick,
            ReportParameterCollection reportParameterCollection)

        {
            // Stays false on every path where the surveys are missing, so the only way to return
            // true is the Score test after the switch.
            bool hasIssue = false;
            var ignoredIssueCodeIds = GetIgnoredIssueCodeIds(reportParameterCollection);
            // Several issue code ids can map to the same BdrIssueType, so the whole dictionary is
            // scanned. If any code id mapped to this detail's type is on the ignore list, the
            // method stops at once, with no survey lookup and no change to the detail.
            foreach (KeyValuePair<String, BdrIssueType> issueTypeByIssueCodeId in BdrIssueTypeByIssueCodeIdDictionary)
            {
                if (issueTypeByIssueCodeId.Value.Equals(issueDetail.IssueType))
                {
                    var issueCodeId = issueTypeByIssueCodeId.Key;
                    if (ignoredIssueCodeIds.Contains(issueCodeId))
                    {
                        return false;
                    }
                }
            }

            // Each lookup takes the first survey with the given title. A survey that is absent
            // stays null and is left to HasBdrIssueSurveys to judge.
            Survey.Model.Survey surveyBdr = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_CRITICALSYSTEMS);
            Survey.Model.Survey surveyExisting = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_EXISTINGBACKUP);
            Survey.Model.Survey surveyNeeds = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_BDRNEEDS);
            // The needs survey can be stored under either of two titles. The second title is tried
            // only when the first finds nothing.
            if (surveyNeeds == null)
            {
                surveyNeeds = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.BDR.BdrConstants.TITLE_UNITRENDSBDRNEEDS);
            }

            // When this check fails, no case runs at all, including AgedHardware, which reads only
            // computer data, so the detail is left exactly as it arrived.
            bool hasSurveyInfo = Reports.Consolidated.Util.ConsolidatedUtil.HasBdrIssueSurveys(surveyBdr, surveyExisting, surveyNeeds);

            if (!hasSurveyInfo)
            {
                hasIssue = false;
            }
            else
            {

                // Last Update Additional Information
                List<string> oldAdditionalInformation = new List<string>();
                // Collects the plain text of every Text element in the earlier detail's
                // additional-information runs, one entry per Text element, in run order. Other
                // Word content in a run is skipped. With no earlier detail the list stays empty,
                // and nothing old is carried over.
                if (oldIssueDetail != null)
                {
                    foreach (Independentsoft.Office.Word.Run run in oldIssueDetail.AdditionalInformationRuns)
                    {
                        var content = run.Content;
                        foreach (var c in content)
                        {
                            if (c is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text t = (Independentsoft.Office.Word.Text)c;
                                oldAdditionalInformation.Add(t.Value);
                            }
                        }
                    }
                }

                // Only the case matching the detail's type runs, and a type with no case leaves
                // the detail untouched. Each case wraps its work in its own try, so a failure is
                // logged and the method goes on to the Score test with whatever was written before
                // the throw.
                switch (issueDetail.IssueType)
                {
                    case BdrIssueType.CriticalServersNotBackedUp:
                        try
                        {
                            bool critServerIssue = false;

                            // Holds computer tag ids, each parsed from the first tag of a survey
                            // topic. A tag that is not a whole number makes Convert.ToInt32 throw,
                            // which ends the case in the catch below.
                            var tagids = new List<int>();

                            // In quick mode no topics are read, so the list stays empty and the
                            // detail is filled only when DEBUG is set.
                            if (isQuick)
                            {
                            }
                            else
                            {
                                // First gathers every server marked YES as critical in the
                                // critical-systems survey. The response is upper-cased, so "yes"
                                // or "Yes" also count. A topic with no tags is skipped.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyBdr, "SERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        if (topic.Tags.Count > 0)
                                        {
                                            tagids.Add(Convert.ToInt32(topic.Tags[0]));
                                        }
                                    }
                                }

                                // Then removes every server the existing-backup survey marks YES,
                                // leaving the critical servers without backup. Example: critical
                                // tags {12, 15} and backed-up tag {15} leave {12}. List.Remove
                                // drops only one copy, so a tag listed twice as critical and once
                                // as backed up stays in.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "SERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        if (topic.Tags.Count > 0)
                                        {
                                            var tag = Convert.ToInt32(topic.Tags[0]);
                                            if (tagids.Contains(tag))
                                            {
                                                tagids.Remove(tag);
                                            }
                                        }
                                    }
                                }
                            }

                            // Any critical server left over means the issue applies.
                            critServerIssue = tagids.Count > 0;

                            // DEBUG forces the detail to be filled even with an empty list, and in
                            // that case the loops below add nothing new.
                            if (critServerIssue || DEBUG)
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.CriticalServersNotBackedUp";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S31", "Critical servers not backed up");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S32", "Add all critical servers to the current backup set. Implement a backup disaster recovery system if one does not exist and ensure these systems are included in the backup set.");
                                issueDetail.Issue = IL8NHelper._getstring("BdrNeeds", "S33", "Servers identified as critical to the operation of your business are not being backed up.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;

                                // Each remaining server is looked up by tag id and added to the
                                // detail. Its text without the OS version is also kept so it can
                                // be compared with the earlier lines below.
                                List<string> newAdditionalInformation = new List<string>();
                                foreach (var tagid in tagids)
                                {
                                    var computer = data.GetComputerDetails(tagid, AssessmentData.ComputerParts.Base);
                                    AddExtraInformation(issueDetail, computer);
                                    newAdditionalInformation.Add(GetExtraInformationNoOsVersion(computer));
                                }

                                // An earlier line that matches none of the new lines under
                                // IssueUtil.ContainsIssueDetailNewLogic is appended again with the
                                // extra true flag. Earlier lines that do match are not added
                                // twice, since the machine was already added above.
                                foreach (string oldAdditionalInfo in oldAdditionalInformation)
                                {
                                    if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAdditionalInfo))
                                    {
                                        AddExtraInformation(issueDetail, oldAdditionalInfo, true);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    // Mirrors the critical-servers case with WORKSTATION_COMPUTER topics.
                    // Workstations critical in the critical-systems survey but marked YES in the
                    // existing-backup survey are removed, and whatever remains drives the issue,
                    // at scores of 95.
                    case BdrIssueType.CriticalWorkstationsNotBackedUp:
                        try
                        {
                            bool issue = false;
                            var tagids = new List<int>();

                            // Quick mode skips both survey passes, so only DEBUG can fill this
                            // detail.
                            if (isQuick)
                            {
                            }
                            else
                            {
                                // Topics answered YES with at least one tag add their first tag,
                                // parsed as an int, to the candidate list.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyBdr, "WORKSTATION_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        if (topic.Tags.Count > 0)
                                        {
                                            tagids.Add(Convert.ToInt32(topic.Tags[0]));
                                        }
                                    }
                                }

                                // A workstation marked YES in the existing-backup survey is taken
                                // out of the candidate list. A tag that is not a candidate is
                                // ignored.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "WORKSTATION_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        if (topic.Tags.Count > 0)
                                        {
                                            var tag = Convert.ToInt32(topic.Tags[0]);
                                            if (tagids.Contains(tag))
                                            {
                                                tagids.Remove(tag);
                                            }
                                        }
                                    }
                                }
                            }

                            issue = tagids.Count > 0;

                            if (issue || DEBUG)
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.CriticalWorkstationsNotBackedUp";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S121", "Critical workstations not backed up");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S122", "Add all critical workstations to the current backup set. Implement a backup disaster recovery system if one does not exist and ensure these systems are included in the backup set.");
                                issueDetail.Issue = IL8NHelper._getstring("BdrNeeds", "S123", "User workstations identified as critical to the operation of your business are not being backed up.");
                                issueDetail.Probability = 95;
                                issueDetail.Score = 95;
                                issueDetail.Severity = 95;

                                // Current workstation lines are gathered first so the earlier
                                // lines can be checked against them afterwards.
                                List<string> newAdditionalInformation = new List<string>();
                                foreach (var tagid in tagids)
                                {
                                    var computer = data.GetComputerDetails(tagid, AssessmentData.ComputerParts.Base);
                                    AddExtraInformation(issueDetail, computer);
                                    newAdditionalInformation.Add(GetExtraInformationNoOsVersion(computer));
                                }

                                foreach (string oldAdditionalInfo in oldAdditionalInformation)
                                {
                                    if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAdditionalInfo))
                                    {
                                        AddExtraInformation(issueDetail, oldAdditionalInfo, true);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    // Reads the upload speed as text of the form "<amount> <unit>" and converts it
                    // to megabits per second. The NDT server result is fetched but not read in
                    // this case.
                    case BdrIssueType.InsufficientUploadSpeed:
                        try
                        {
                            bool issue = true;
                            var serverNdtResults = data.GetNdtServer();

                            var str = data.uploadSpeed;

                            // Stays 0 when the text has no space, for example "10Mbps", or when
                            // the unit matches none of M, G or K. A value of 0 fails the range
                            // test below, so the detail is not filled.
                            decimal mbitsPerSecond = 0;
                            var splt = str.Split(' ');
                            if (splt.Length > 1)
                            {
                                string amt = splt[0];
                                string unit = splt[1];

                                // Convert.ToDecimal parses with the current culture, so the
                                // decimal separator it expects depends on the machine's settings.
                                // A value it cannot parse throws into the catch below.
                                decimal amount = Convert.ToDecimal(amt);
                                // kbit/s, Kbits/sec, kbits, kb/s, kb, Kb, kilobits, Kbps, kbps, KBits/sec, kilobits/sec, kbps, kb, kilobit, Kbit/sec, Kbits/sec, kbit, Kbps
                                if (unit.ToUpper().Contains("M"))
                                {
                                    mbitsPerSecond = amount; //Megabits
                                }
                                else if (unit.ToUpper().Contains("G"))
                                {
                                    mbitsPerSecond = amount * 1024; //Gigabits
                                }
                                else if (unit.ToUpper().Contains("K"))
                                {
                                    mbitsPerSecond = amount / 1024; //kilobits
                                }
                            }


                            // Only a parsed speed strictly between 0 and 1.5 clears the flag.
                            // Example: 0.5 clears it, while 1.5, 2048 or an unparsed 0 leave it
                            // set.
                            if (mbitsPerSecond > 0 && mbitsPerSecond < 1.5m)
                            {
                                issue = false;
                            }

                            // The detail is filled when the flag was cleared above, that is, for
                            // speeds in the range above 0 and below 1.5, at scores of 80.
                            if (!issue)
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.InsufficientUploadSpeed";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S124", "Insufficient network speed for offsite backup ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S125", "Increase the available bandwidth if possible. If that is not feasible, then reduce the backup frequency.");
                                issueDetail.Issue = IL8NHelper._getstring("BdrNeeds", "S126", "Network speed is below the minimum acceptable speed to perform offsite backup.");
                                issueDetail.Probability = 80;
                                issueDetail.Score = 80;
                                issueDetail.Severity = 80;
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }

                        break;
                    case BdrIssueType.SqlServerNotBackedUp:
                        try
                        {

                            // Holds the survey topics themselves rather than computer ids. Each
                            // topic's Name becomes its additional-information line below.
                            var computers = new List<Survey.Model.Topic>();

                            if (isQuick)
                            {
                            }
                            else
                            {
                                // Every SQL Server topic in the existing-backup survey answered
                                // NO, in any letter case, is counted as an instance outside the
                                // backup set. A null survey or response throws into the catch
                                // below.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "SQLSERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "NO")
                                    {
                                        computers.Add(topic);
                                    }
                                }
                            }

                            if (computers.Any())
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.SqlServerNotBackedUp";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S127", "SQL Server not backed up ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S128", "Include the specified SQL Server instance in the current backup set.");
                                // The count is placed before the localized sentence. Example: two
                                // NO topics give "2 SQL Server Instances are not included...".
                                issueDetail.Issue = "" + computers.Count().ToString() + " " + IL8NHelper._getstring("BdrNeeds", "S129", "SQL Server Instances are not included in the current backup set. Backing up SQL Server Databases ensure protection against loss of data.");
                                issueDetail.Probability = 75;
                                issueDetail.Score = 75;
                                issueDetail.Severity = 75;

                                // The new topics, the earlier text lines and a selector returning
                                // each topic's Name go to AddComparedAdditionalInformation, which
                                // gets the same inputs as the other survey-based cases.
                                AddComparedAdditionalInformation(computers, issueDetail, oldAdditionalInformation, (topic) => { return topic.Name; });
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.ExchangeNotBackedUp:
                        try
                        {
                            // Same shape as the SQL Server case, but with EXCHANGESERVER_COMPUTER
                            // topics and scores of 80.
                            var computers = new List<Survey.Model.Topic>();

                            if (isQuick)
                            {
                            }
                            else
                            {
                                // Exchange topics answered NO in the existing-backup survey are
                                // collected, and their count leads the issue text.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "EXCHANGESERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "NO")
                                    {
                                        computers.Add(topic);
                                    }
                                }
                            }

                            if (computers.Any())
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.ExchangeNotBackedUp";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S130", "On-Premises Exchange Server not backed up ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S131", "Include the specified Exchange Servers in the current backup set.");
                                issueDetail.Issue = "" + computers.Count.ToString() + " " + IL8NHelper._getstring("BdrNeeds", "S132", "On-Premises Exchange Servers are not included in the current backup set.");
                                issueDetail.Probability = 80;
                                issueDetail.Score = 80;
                                issueDetail.Severity = 80;

                                AddComparedAdditionalInformation(computers, issueDetail, oldAdditionalInformation, (topic) => { return topic.Name; });
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.SqlServerNotBackedUp30Days:
                        try
                        {

                            // Collects SQL Server topics answered YES whose first choice's first
                            // follow-up answer is exactly ">1 month ago". The comparison is
                            // case-sensitive and exact.
                            var computers = new List<Survey.Model.Topic>();
                            if (isQuick)
                            {
                            }
                            else
                            {
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "SQLSERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        // A topic with no choices, no follow-ups or a null
                                        // response throws here and is skipped silently. The rest
                                        // of the topics are still checked, and the outer catch is
                                        // not reached.
                                        try
                                        {
                                            string follow = topic.Choices[0].FollowUpTopics[0].Response;
                                            if (follow == ">1 month ago")
                                            {
                                                computers.Add(topic);
                                            }
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                            }

                            if (computers.Any())
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.SqlServerNotBackedUp30Days";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S133", "SQL Server not backed up successfully in 30 days ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S134", "Investigate the cause of backup failures and ensure the On-Premises Exchange Servers are properly backed up in a timely manner.");
                                // The count of stale instances leads the localized sentence, and
                                // the scores are set to 65.
                                issueDetail.Issue = "" + computers.Count().ToString() + " " + IL8NHelper._getstring("BdrNeeds", "S135", "SQL Server Instances have not been backed up successfully in over 30 days.");
                                issueDetail.Probability = 65;
                                issueDetail.Score = 65;
                                issueDetail.Severity = 65;

                                AddComparedAdditionalInformation(computers, issueDetail, oldAdditionalInformation, (topic) => { return topic.Name; });
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.ExchangeNotBackedUp30Days:
                        try
                        {
                            // Mirrors the SQL Server 30-day case for Exchange topics: answered
                            // YES, with the first follow-up of the first choice exactly ">1 month
                            // ago". The scores are set to 70.
                            var computers = new List<Survey.Model.Topic>();

                            if (isQuick)
                            {
                            }
                            else
                            {
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyExisting, "EXCHANGESERVER_COMPUTER"))
                                {
                                    if (topic.Response.ToUpper() == "YES")
                                    {
                                        try
                                        {
                                            // Any indexing or null failure here drops just this
                                            // topic from the count, without stopping the loop.
                                            string follow = topic.Choices[0].FollowUpTopics[0].Response;
                                            if (follow == ">1 month ago")
                                            {
                                                computers.Add(topic);
                                            }
                                        }
                                        catch (Exception ex) { }
                                    }
                                }
                            }

                            if (computers.Any())
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.ExchangeNotBackedUp30Days";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S136", "On-Premises Exchange Server not backed up successfully in 30 days ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S137", "Investigate the cause of backup failures and ensure the On-Premises Exchange Servers are properly backed up in a timely manner.");
                                issueDetail.Issue = "" + computers.Count.ToString() + " " + IL8NHelper._getstring("BdrNeeds", "S138", "On-Premises Exchange Servers have not been backed up successfully in over 30 days.");
                                issueDetail.Probability = 70;
                                issueDetail.Score = 70;
                                issueDetail.Severity = 70;

                                AddComparedAdditionalInformation(computers, issueDetail, oldAdditionalInformation, (topic) => { return topic.Name; });
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.AgedHardware:
                        try
                        {

                            // Uses collected computer data instead of surveys, so quick mode does
                            // not affect this case.
                            var computers = new List<Computer>();

                            List<Computer> allComputers = data.GetActiveComputers(0);
                            foreach (var computer in allComputers)
                            {
                                // Age is measured from the OS install date up to the assessment's
                                // run date. The test is strictly greater than 60, so 61 months
                                // counts and exactly 60 does not.
                                int ageInMonths = computer.GetOsInstallAgeInMonths(data.runDate);
                                if (ageInMonths > 60)
                                {
                                    computers.Add(computer);
                                }
                            }

                            if (computers.Any())
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.AgedHardware";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S139", "Significantly aged hardware ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S140", "Upgrade or replace computer with aged hardware to ensure the highest level of reliability.");
                                issueDetail.Issue = "" + computers.Count.ToString() + " " + IL8NHelper._getstring("BdrNeeds", "S141", "computers were found with significantly aged hardware. Older hardware typically has a higher risk of failure.");
                                issueDetail.Probability = 70;
                                issueDetail.Score = 70;
                                issueDetail.Severity = 70;

                                // Each aged computer is turned into its text without the OS
                                // version, the same form the critical-server cases use, before
                                // being compared with the earlier lines.
                                AddComparedAdditionalInformation(computers, issueDetail, oldAdditionalInformation, (c) => { return GetExtraInformationNoOsVersion(c); });
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.RecentBackupFailures:
                        try
                        {
                            // Becomes true when any BACKUP_FAILURES answer is something other than
                            // "Never Backed Up" or "None". Both are exact, case-sensitive matches,
                            // unlike the upper-cased YES/NO checks above.
                            bool issue = false;
                            if (isQuick)
                            {
                            }
                            else
                            {
                                // The needs survey here may be the one found under the fallback
                                // title. If neither title was found, a null survey reaches
                                // GetTopicWithId.
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyNeeds, "BACKUP_FAILURES"))
                                {
                                    if (topic.Response != "Never Backed Up" && topic.Response != "None")
                                    {
                                        issue = true;
                                    }
                                }
                            }

                            // No additional information is added for this issue, only the fixed
                            // text and scores of 90.
                            if (issue)
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.RecentBackupFailures";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S142", "Recent backup failures ");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S143", "Immediately correct or implement a reliable backup and recovery solution to ensure business and data continuity.");
                                issueDetail.Issue = IL8NHelper._getstring("BdrNeeds", "S144", "Indications of recent backup failures or errors with the backup have been found while reviewing the current systems backup logs.");
                                issueDetail.Probability = 90;
                                issueDetail.Score = 90;
                                issueDetail.Severity = 90;

                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                    case BdrIssueType.NoBackup:
                        try
                        {
                            // Becomes true when any LAST_BACKUP topic in the needs survey is
                            // answered exactly "Never". Other answers, or quick mode, leave it
                            // false.
                            bool issue = false;
                            if (isQuick)
                            {
                            }
                            else
                            {
                                foreach (var topic in Survey.Util.SurveyHelper.GetTopicWithId(surveyNeeds, "LAST_BACKUP"))
                                {
                                    if (topic.Response == "Never")
                                    {
                                        issue = true;
                                    }
                                }
                            }

                            // Like the backup-failure case, this fills only the fixed texts and
                            // sets all three scores to 100, with no per-machine lines.
                            if (issue)
                            {
                                issueDetail.IssueCodeId = "BdrIssueType.NoBackup";
                                issueDetail.Title = IL8NHelper._getstring("BdrNeeds", "S145", "No successful backup was ever successfully performed");
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                                issueDetail.Recommendation = IL8NHelper._getstring("BdrNeeds", "S146", "Immediately correct or implement a reliable backup and recovery solution to ensure business and data continuity.");
                                issueDetail.Issue = IL8NHelper._getstring("BdrNeeds", "S147", "No successful backup was ever successfully performed.");
                                issueDetail.Probability = 100;
                                issueDetail.Score = 100;
                                issueDetail.Severity = 100;
                            }
                        }
                        catch (Exception ex)
                        {
                            Util.ReportLogger.Log("Error determining issue: " + ex);
                        }
                        break;
                }

                // The result comes only from Score as it stands after the switch, whether a case
                // set it just now or it was already above zero when the detail came in.
                hasIssue = false;
                if (issueDetail.Score > 0)
                {
                    hasIssue = true;

                    // Report-level scoring overrides run only for details that count as issues,
                    // and only after the case has set its own scores, so any values they set are
                    // the ones kept.
                    OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
                }
            }

            return hasIssue;
        }

        /// <summary>
        /// Forwards to the overload that takes a specific computer and a computer-level flag,
        /// passing no computer and false. That overload in turn passes no earlier detail, so
        /// nothing is carried over from a previous report.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail,
            AssessmentData data,
            ReportParameterCollection reportParameterCollection,
            List<Survey.Model.Survey> optionalSurveys = null, bool forNIST = false, string[] savedServices = null)
        {
            return HasIssue(ref issueDetail, data, null, false, savedServices, reportParameterCollection, optionalSurveys, forNIST);
        }

        /// <summary>
        /// Forwards with no specific computer, keeping the given earlier detail so its additional
        /// information can be compared.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail,
            AssessmentData data,
            IssueDetail oldIssueDetail, string[] savedServices,
            ReportParameterCollection reportParameterCollection = null,
            List<Survey.Model.Survey> optionalSurveys = null, bool forNIST = false)
        {
            return HasIssue(ref issueDetail, data, null, oldIssueDetail, savedServices, reportParameterCollection, optionalSurveys, forNIST);
        }

        /// <summary>
        /// Checks one computer with no earlier detail, no optional surveys and forNIST false,
        /// handing the chosen defaults on to the full overload.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail,
            AssessmentData data,
            Computer specificComputer,
            ReportParameterCollection reportParameterCollection,
            string[] savedServices)
        {
            return HasIssue(ref issueDetail, data, specificComputer, false, null, savedServices, reportParameterCollection, null, false);
        }

        /// <summary>
        /// Passes the specific computer and the earlier detail on, with the computer-level flag set
        /// to false.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail,
            AssessmentData data,
            Computer specificComputer,
            IssueDetail oldIssueDetail, string[] savedServices,
            ReportParameterCollection reportParameterCollection,
            List<Survey.Model.Survey> optionalSurveys = null, bool forNIST = false)
        {
            return HasIssue(ref issueDetail, data, specificComputer, false, oldIssueDetail, savedServices, reportParameterCollection, optionalSurveys, forNIST);
        }

        /// <summary>
        /// Forwards to the full overload with no earlier detail, keeping the given computer,
        /// services, surveys and forNIST.
        /// </summary>
        public static bool HasIssue(ref NetworkIssueDetail issueDetail,
            AssessmentData data,
            Computer specificComputer,
            bool computerLevelOnly,
            string[] savedServices,
            ReportParameterCollection reportParameterCollection,
            List<Survey.Model.Survey> optionalSurveys = null, bool forNIST = false)
        {
            return HasIssue(ref issueDetail, data, specificComputer, false, null, savedServices, reportParameterCollection, optionalSurveys, forNIST);
        }

        /// <summary>
        /// Appends the text as given, with no newline added, to the path held in
        /// OUTPUT_LOG_DIRECTORY, but only when OUTPUT_LOG is set. Any failure while opening or
        /// writing is discarded, so logging never breaks the caller.
        /// </summary>
        public static void LogIssueOutput(string logtext)
        {
            if (OUTPUT_LOG)
            {
                try
                {
                    // StreamWriter with append true creates the file if it is missing and adds to
                    // its end otherwise. The using block closes the file after each call.
                    using (var sw = new System.IO.StreamWriter(OUTPUT_LOG_DIRECTORY, true))
                    {
                        sw.Write(logtext);
                    }
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Sorts override entries of the form "&lt;issue code id&gt;=&lt;value&gt;" into kept and
        /// ignored lists. Both ref lists are replaced with new empty lists first, so whatever the
        /// caller passed in is discarded.
        /// </summary>
        public static void GetIssueOverrideKeepIgnoreIssueCodeIds(ref List<string> keptIssueCodeIds, ref List<string> ignoredIssueCodeIds, List<string> loadedList)
        {
            keptIssueCodeIds = new List<string>();
            ignoredIssueCodeIds = new List<string>();

            // The values are compared with Equals, so matching is exact and case-sensitive against
            // the KEEP and IGNORE constants.
            string keep = KEEP;
            string ignore = IGNORE;

            // A null loadedList makes this foreach throw. Entries are read in order, and repeated
            // entries are added again.
            foreach (string overrideIssueString in loadedList)
            {
                // Null or empty entries are skipped without affecting the rest of the list.
                if (String.IsNullOrEmpty(overrideIssueString))
                {
                    continue;
                }

                // An entry with no '=' yields one part and is skipped. With more than one '=',
                // only the first two parts are read, so anything after the second '=' is dropped.
                string[] valueSplit = overrideIssueString.Split('=');
                if (valueSplit.Length > 1)
                {
                    string issueCodeId = valueSplit[0];
                    string value = valueSplit[1];

                    // Both checks run on every entry, but a value cannot equal both constants
                    // unless KEEP and IGNORE are the same. A value that matches neither puts the
                    // code id in neither list.
                    if (value.Equals(keep))
                    {
                        keptIssueCodeIds.Add(issueCodeId);
                    }

                    if (value.Equals(ignore))
                    {
                        ignoredIssueCodeIds.Add(issueCodeId);
                    }
                }
            }
        }
    }
}
