/*
 * Builds two Word tables for a computer's asset detail report: one of patch-scan issues and one of
 * product license keys. Each public method creates a modernized table, adds a localized header
 * row, appends one row per item, applies table text sizing, then appends the table to the document
 * body and returns it. When there is nothing to show, a centered placeholder paragraph is written
 * instead. A private helper recolors every text run in one row of a finished table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using RichTextBox = System.Windows.Forms.RichTextBox;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {

        /// <summary>
        /// When msba is null the document gets only the "N/A" paragraph, yet the empty header-only
        /// table is still returned to the caller without being added to the body.
        /// </summary>
        public static Table AddPatchStatusTable(WordDocument assessmentDoc, Msba msba, bool isHipaa, PageChunkManager pcm)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // One width per header column, in the same order as the three header paragraphs; the
            // three values sum to 100.
            int[] columnWidths = { 50, 25, 25 };
            Paragraph[] headerRow = new Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Issue"), HorizontalAlignmentType.Center, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Score"), HorizontalAlignmentType.Center, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S93", "Assessment"), HorizontalAlignmentType.Center, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, columnWidths, "", table);
            if (msba != null)
            {
                foreach (MbsaIssue issue in msba.IssueList)
                {
                    // Issues with no score produce no row at all.
                    if (issue.Score == null)
                        continue;
                    // The lowercase test means both "Critical" and "Non-Critical" scores take this
                    // styled branch; any other score goes to the plain row below.
                    if (issue.Score.ToLower().IndexOf("critical") >= 0)
                    {
                        // This check is case-sensitive on the original text. For example,
                        // "Critical" gives false and "non-critical" gives true, while
                        // "Non-Critical" enters this branch through the lowercase test above but
                        // still gives false here.
                        bool isNonCritical = issue.Score.IndexOf("non-critical") >= 0;
                        Row issueRow = new Row();
                        Cell issueCell = new Cell();
                        Cell scoreCell = new Cell();
                        Cell assessmentCell = new Cell();
                        issueRow.Add(issueCell);
                        issueRow.Add(scoreCell);
                        issueRow.Add(assessmentCell);

                        // The row is placed in the table while its cells are still empty; the
                        // three paragraphs are put into those same cell objects at the end of this
                        // branch.
                        ReportModernUtil.AddRowToTableReportModernization(table, issueRow);

                        // All three runs get the same flag: set for critical issues, cleared for
                        // non-critical ones.
                        Run runIssue = OfficeWordAPIUtil.CreateRun(issue.Issue, !isNonCritical, false);
                        // Red text is applied only outside HIPAA reports; HIPAA output keeps the
                        // default run color.
                        if(!isHipaa)
                        {
                            runIssue.Color = new RunContentColor(new Color("Red"));
                        }

                        Paragraph paraIssue = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                        paraIssue.Add(runIssue);

                        Run runScore = OfficeWordAPIUtil.CreateRun(issue.Score, !isNonCritical, false);
                        if(!isHipaa)
                        {
                            runScore.Color = new RunContentColor(new Color("Red"));
                        }

                        Paragraph paraScore = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                        paraScore.Add(runScore);

                        Run runResult = OfficeWordAPIUtil.CreateRun(issue.Result, !isNonCritical, false);
                        if(!isHipaa)
                        {
                            runResult.Color = new RunContentColor(new Color("Red"));
                        }

                        Paragraph paraResult = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                        paraResult.Add(runResult);
                        issueCell.Add(paraIssue);
                        scoreCell.Add(paraScore);
                        assessmentCell.Add(paraResult);
                    }
                    else
                    {
                        // Scores without "critical" are written as ordinary centered text with no
                        // extra run styling.
                        Paragraph[] row = new Paragraph[3];
                        row[0] = OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center);
                        row[1] = OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center);
                        row[2] = OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center);

                        ReportModernUtil.CreateRowReportModernization(row, columnWidths, table, "1");
                    }
                }

                // Called after the loop so the sizing covers the header and every issue row.
                OfficeWordAPIUtil.TableTextSize(table);
                
                assessmentDoc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S94", "N/A"), HorizontalAlignmentType.Center, false, true);
            }
            return table;
        }

        /// <summary>
        /// Index 0 is the header row, so data rows start at 1. The cast fails if that table element
        /// is not a Row. Null cells or paragraphs are skipped, but each paragraph element is cast
        /// to Run.
        /// </summary>
        private static void SetRowColor(Table table, int rowIndex, String colorText)
        {
            // The color name is converted once and shared by every run in the row.
            Color color = OfficeWordAPIUtil.SetColor(colorText);
            
            Row row = (Row)table.Content[rowIndex];
            foreach (Cell cell in row.Content)
            {
                if (cell == null || cell.Content == null)
                    continue;
                foreach (Paragraph para in cell.Content)
                {
                    if (para == null || para.Content == null)
                        continue;
                    foreach (Run run in para.Content)
                    {
                        run.Color = new RunContentColor(color);
                    }
                }
            }
        }

        public static Table AddLicenseKeysTable(WordDocument assessmentDoc, Computer computer, AssessmentData data, PageChunkManager pcm)
        {
            // Keys are loaded before the WMI check, so the query runs even when the scan failed.
            List<ProductSerialKey> keys = data.GetProductSerialKeysForComputer(computer.dbId);
            // A failed WMI scan takes priority over an empty key list; both paths return null, so
            // callers must handle a null table.
            if (!computer.WmiWorks)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S161", "Unable to scan"), HorizontalAlignmentType.Center, false, true);
                return null;
            }
            else if (keys.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true);
                return null;
            }
            
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] columnWidths = { 50, 50 };
            Paragraph[] headerRow = new Paragraph[2];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Application Name"), HorizontalAlignmentType.Center, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S160", "License Key"), HorizontalAlignmentType.Center, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, columnWidths, "", table);
            int rowIndex = 1; // rows index starts at 1 since 0 is the header
            foreach (ProductSerialKey key in keys)
            {
                // Example: serial "ABC" with key "XYZ" gives "ABC (XYZ)"; with an empty key only
                // "ABC" is shown.
                string license = key.serial;
                if (key.key != "")
                    license += " (" + key.key + ")";
                // Publisher and product are joined as "Publisher - Product", even when either part
                // is empty.
                String appName = key.publisher + " - " + key.productName;

                Paragraph[] row = new Paragraph[2];
                row[0] = OfficeWordAPIUtil.CreateParagraph(appName, HorizontalAlignmentType.Center);
                row[1] = OfficeWordAPIUtil.CreateParagraph(license, HorizontalAlignmentType.Center);
                
                ReportModernUtil.CreateRowReportModernization(row, columnWidths, table, "");

                rowIndex++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            
            assessmentDoc.Body.Add(table);
            // The returned table is the same instance just added to the body.
            return table;
        }
    }
}
