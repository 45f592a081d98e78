/*
 * Sorts computers into groups by how fully they audit one audit-policy category and writes those
 * groups as rows of a Word table. GetComputerListsAuditControls uses GetComputersMatchingScore
 * three times to split a per-computer score map into name-sorted "Not Enabled", "Partially
 * Enabled" and "Fully Enabled" lists. AddAuditPolicyCategoryRowsToTable takes those three lists
 * and writes one row for the not-enabled group, one row per partial count and one row for the
 * fully-enabled group. Only the first row written shows the category label, and the rows after it
 * continue a vertical merge of the category column. HasAuditControlsIssue is separate: it reads
 * the domain list and the security-exception survey.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using NetworkDetectiveHelper;
using NetworkAssessment.IL8N;
using AuditComputerCategoryScoreAndCount = NetworkAssessment.SecurityAssessment.AuditComputerCategoryScoreAndCount;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>Columns of a row of the audit-controls table.</summary>
        private enum enumCellType { category, kvpResult, kvpItems }

        /// <summary>
        /// Consults the security-exception survey only when the assessment data lists no domains,
        /// and the flag it returns starts as true.
        /// </summary>
        public static bool HasAuditControlsIssue(AssessmentData ad, Survey.Model.Survey securityExceptionSurvey)
        {
            bool hasAuditControlsIssue = true;
            List<SqlDomain> deviceDomainLst = ad.GetDomains();
            if (deviceDomainLst.Count == 0)
            {
                string auditingExceptionAnswer = string.Empty;
                // When several topics share this id, the loop keeps the last topic's response.
                // With no topic, the answer stays empty.
                List<Survey.Model.Topic> auditingExceptions2 = SurveyHelper.GetTopicWithId(securityExceptionSurvey, "SE_371");
                foreach (var auditingExceptionTopic in auditingExceptions2)
                {
                    auditingExceptionAnswer = auditingExceptionTopic.Response;
                }

                if (string.IsNullOrEmpty(auditingExceptionAnswer))
                {
                    hasAuditControlsIssue = true;
                }
            }

            return hasAuditControlsIssue;
        }

        /// <summary>
        /// Walks every computer's inner map and collects the entry for categoryKey whose Score
        /// equals the given text. The result follows the outer dictionary's enumeration order and
        /// is not sorted here.
        /// </summary>
        private static List<AuditComputerCategoryScoreAndCount> GetComputersMatchingScore(Dictionary<string, Dictionary<string, AuditComputerCategoryScoreAndCount>> computerNameAndKvps, string categoryKey, string noAuditPartialFull)
        {
            List<AuditComputerCategoryScoreAndCount> matchingScores = new List<AuditComputerCategoryScoreAndCount>();

            foreach (var kvp in computerNameAndKvps)
            {
                // The Dictionary indexer throws KeyNotFoundException unless every computer's inner
                // map holds categoryKey. Equals on strings is an exact, case-sensitive match.
                if (kvp.Value[categoryKey].Score.Equals(noAuditPartialFull))
                {
                    matchingScores.Add(kvp.Value[categoryKey]);
                }
            }

            return matchingScores;
        }
        
        // Fills the noAudit, Partial, and Success lists (passed as refs) and sorts each by computer name
        public static void GetComputerListsAuditControls(Dictionary<string, Dictionary<string, AuditComputerCategoryScoreAndCount>> computerNameAndKvps, 
            string categoryKey,
            ref List<AuditComputerCategoryScoreAndCount> noAuditings,
            ref List<AuditComputerCategoryScoreAndCount> partials,
            ref List<AuditComputerCategoryScoreAndCount> successes)
        {
            // These must match the stored Score text exactly, so they are not localized, unlike
            // the display strings used when writing rows. A computer whose score is any other text
            // ends up in none of the three lists.
            string noAuditing = "Not Enabled";
            string partial = "Partially Enabled";
            string success = "Fully Enabled";
            
            // Whatever lists the caller passed in are discarded and replaced by new ones.
            noAuditings = GetComputersMatchingScore(computerNameAndKvps, categoryKey, noAuditing);
            partials = GetComputersMatchingScore(computerNameAndKvps, categoryKey, partial);
            successes = GetComputersMatchingScore(computerNameAndKvps, categoryKey, success);
            
            // OrderBy is a stable sort by ComputerName. The name order carries through into the
            // comma-joined cells written later, including each partial group.
            noAuditings = noAuditings.OrderBy(o => o.ComputerName).ToList();
            partials = partials.OrderBy(o => o.ComputerName).ToList();
            successes = successes.OrderBy(o => o.ComputerName).ToList();
        }
        
        private static void AddAuditPolicyCategoryRowsToTable(Table table, string categoryKey, List<AuditComputerCategoryScoreAndCount> noAuditings, 
            List<AuditComputerCategoryScoreAndCount> partials, List<AuditComputerCategoryScoreAndCount> successes, ref Color rowColor)
        {
            // Localized display text with English fallbacks. S459 is the separator inside the "n
            // of N" labels of the partial rows.
            string noAuditingString = IL8NHelper._getstring(_category, "S454", "Not Enabled");
            string partialString = IL8NHelper._getstring(_category, "S455", "Partially Enabled");
            string successString = IL8NHelper._getstring(_category, "S456", "Fully Enabled");
            string ofString = IL8NHelper._getstring(_category, "S459", " of ");

            int rowCount = 0;
            // category holds the label only until the first row is written. After that it is
            // blanked, so later rows leave the category column empty and merge into the row above.
            string category = categoryKey;
            if (noAuditings.Count > 0)
            {
                List<string> computerNameList = new List<string>();
                foreach (var computer in noAuditings)
                {
                    computerNameList.Add(computer.ComputerName);
                }

                string computerNameValues = string.Join(", ", computerNameList.ToArray());

                int categoryTotalAuditsNeeded = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                Cell categoryCell = OfficeWordAPIUtil.CreateCell(category, HorizontalAlignmentType.Left, false, false, false, 30, "");
                Cell noAuditingCell = OfficeWordAPIUtil.CreateCell(noAuditingString, HorizontalAlignmentType.Left, false, false, false, 25, "");
                Cell computerCell = OfficeWordAPIUtil.CreateCell(computerNameValues, HorizontalAlignmentType.Left, false, false, false, 45, "");

                Row row = new Row();
                row.Add(categoryCell);
                row.Add(noAuditingCell);
                row.Add(computerCell);

                // Only in the not-enabled row, and only for these two category names, all three
                // columns are set to red bold text. Column indexes come from enumCellType: 0, 1
                // and 2.
                if (categoryKey.Equals("Audit logon events") || categoryKey.Equals("Audit object access"))
                {
                    OfficeWordAPIUtil.SetCellTextColor(row, (int)enumCellType.category, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(row, (int)enumCellType.category, true);

                    OfficeWordAPIUtil.SetCellTextColor(row, (int)enumCellType.kvpResult, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(row, (int)enumCellType.kvpResult, true);

                    OfficeWordAPIUtil.SetCellTextColor(row, (int)enumCellType.kvpItems, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(row, (int)enumCellType.kvpItems, true);
                }

                // Restart opens the vertical merge of the category column. The partial and success
                // rows that follow set Continue so the label spans them.
                categoryCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, true);

                rowCount++;
                category = "";
            }

            if (partials.Count > 0)
            {
                // Group the partially enabled computers by how many of the category's subcategories they audit.
                //  Ex: DC1 has 8 subcategories out of 9. Then instead of listing DC1 8 times (one for each category) we can group it.
                Dictionary<string, List<string>> partialResultCountDictionary = new Dictionary<string, List<string>>();
                int totalCategorySubcategories = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                // Seeds one empty group per possible count. For example, a category with 9
                // subcategories gets the keys "Partially Enabled (1 of 9)" through "Partially
                // Enabled (9 of 9)".
                for (int i = 1; i <= totalCategorySubcategories; i++)
                {
                    List<string> computerNameList = new List<string>();
                    string key = partialString + " (" + i + ofString + totalCategorySubcategories + ")";
                    partialResultCountDictionary.Add(key, computerNameList);
                }

                foreach (var partialObject in partials)
                {
                    string computerName = partialObject.ComputerName;
                    // A computer auditing 8 of 9 subcategories gets the key "Partially Enabled (8
                    // of 9)". A count outside 1..N, such as 0, matches no seeded key, so a new
                    // group is added for it.
                    string kvpItemKey = partialString + " (" + partialObject.HowManyHaveAuditing + ofString + totalCategorySubcategories + ")";
                    if (partialResultCountDictionary.ContainsKey(kvpItemKey))
                    {
                        partialResultCountDictionary[kvpItemKey].Add(computerName);
                    }
                    else
                    {
                        List<string> cNames = new List<string>();
                        cNames.Add(computerName);
                        partialResultCountDictionary.Add(kvpItemKey, cNames);
                    }
                }

                foreach (KeyValuePair<string, List<string>> item in partialResultCountDictionary)
                {
                    // Seeded counts that no computer reached produce no row.
                    if (item.Value.Count == 0)
                    {
                        continue;
                    }

                    string computerNameValues = string.Join(", ", item.Value.ToArray());
                    string partialResult = item.Key;

                    // category still holds the label here only when there was no not-enabled row.
                    // That first row keeps its label and gets no merge setting, because the check
                    // below applies only to rows after it.
                    Cell categoryCell = OfficeWordAPIUtil.CreateCell(category, HorizontalAlignmentType.Left, false, false, false, 30, "");
                    Cell partialCell = OfficeWordAPIUtil.CreateCell(partialResult, HorizontalAlignmentType.Left, false, false, false, 25, "");
                    Cell computerCell = OfficeWordAPIUtil.CreateCell(computerNameValues, HorizontalAlignmentType.Left, false, false, false, 45, "");

                    Row row = new Row();
                    row.Add(categoryCell);
                    row.Add(partialCell);
                    row.Add(computerCell);

                    // A blank label means an earlier row already shows the category, so this cell
                    // joins that row's vertical merge.
                    if (category == "") categoryCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                    rowCount++;
                    category = "";
                }
            }

            if (successes.Count > 0)
            {
                List<string> computerNameList = new List<string>();
                foreach (var computer in successes)
                {
                    computerNameList.Add(computer.ComputerName);
                }

                // All fully-enabled computers share a single row, listed in name order and
                // separated by commas. The same label and merge handling as the partial rows
                // decides the category cell.
                string computerNameValues = string.Join(", ", computerNameList.ToArray());

                int totalAudits = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                Cell categoryCell = OfficeWordAPIUtil.CreateCell(category, HorizontalAlignmentType.Left, false, false, false, 30, "");
                Cell successCell = OfficeWordAPIUtil.CreateCell(successString, HorizontalAlignmentType.Left, false, false, false, 25, "");
                Cell computerCell = OfficeWordAPIUtil.CreateCell(computerNameValues, HorizontalAlignmentType.Left, false, false, false, 45, "");

                Row row = new Row();
                row.Add(categoryCell);
                row.Add(successCell);
                row.Add(computerCell);

                if (category == "") categoryCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                rowCount++;
                category = "";
            }
        }
    }
}
