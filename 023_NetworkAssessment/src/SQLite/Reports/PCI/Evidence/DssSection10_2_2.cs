/*
 * Writes the 10.2.2 evidence section, which covers auditing of administrative actions. It lists
 * the sampled computers from the security assessment. It then builds a table of audit policy
 * settings, grouped by policy, and marks settings that read "No Auditing" or "Not Enabled" in red.
 * AddPolicyTable reports whether any such setting was found. AddReportSection combines that flag
 * with the first non-empty CCW_10_2_2 survey response. From the two it decides whether to add a
 * red warning, the compensating control text, or nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Utility;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Survey.Util;

using Independentsoft.Office;
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// 2.10.1.1 All actions taken by any individual with root or administrative privileges
    /// </summary>
    public class DssSection10_2_2
    {
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Light gray fill applied to the header row of the policy table.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Pale yellow fill applied to every other policy group in the policy table.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);

        /// <summary>
        /// Writes the heading, the requirement and guidance box, the sampled-systems table, the
        /// policy table, and then the conclusion text, in that order.
        /// </summary>
        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            // =============================================================================
            // Requirement 10.2.2
            // =============================================================================
            OfficeApiUtil.AddBookmark("Section2.10.1.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.1.1 Generate audit trail of all actions taken by any individual with root or administrative privileges", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.2.2", "All actions taken by any individual with root or administrative privileges.", _defaultFontName, 22);
            Paragraph para = new Paragraph();
            Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Accounts with increased privileges, such as the \"administrator\" or \"root\" account, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organization is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.", _defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, para, p2 });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //Sampled systems
            OfficeApiUtil.AddParagraph(doc, "Sampled Systems", HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);
            Table tbl = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.GridTableLight);
            tbl.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
            int[] widths = { 34, 33, 33 };
            OfficeApiUtil.AddRowToTable(tbl, new string[] { "IP Addresses", "Computer Name", "Operating System" }, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, widths);
            // One row per computer in sa.ComputerList, in list order. An empty list leaves only
            // the header row.
            foreach (ComputerSecurityAssessment computer in sa.ComputerList)
            {
                OfficeApiUtil.AddRowToTable(tbl, new string[] { computer.ipAddresses, computer.computerName, computer.os }, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, widths);
            }
            PciEvidence.ApplyBlueTableStyle(tbl);
            doc.Body.Add(tbl);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, "The following are the current Windows auditing configuration:", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            Dictionary<string, List<PolicySettingRow>> policies = sa.GetAuditPolicyRows();
            // The computer count is passed so that AddPolicyTable can print "All Sampled" when a
            // setting applies to every sampled computer.
            bool foundProblems = DssSection10_2_2.AddPolicyTable(doc, policies, sa.ComputerList.Count);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // =============================================================================
            // Compensating Control Worksheet
            // =============================================================================
            NetworkAssessment.Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            // The worksheet survey only gates the lookup. The topic search below runs over the
            // whole survey list, and the first topic with a non-empty response supplies the text.
            bool displayCompensatingControlText = false;
            string compensatingControlResponse = string.Empty;
            if (ccw != null)
            {
                List<Topic> topics = SurveyHelper.GetTopicWithId(surveys, "CCW_10_2_2");
                foreach (Topic topic in topics)
                {
                    if (String.IsNullOrEmpty(topic.Response) == false)
                    {
                        displayCompensatingControlText = true;
                        compensatingControlResponse = topic.Response;
                        break;
                    }
                }
            }

            // With problems and no compensating response, a red warning is added. With both, a
            // neutral notice is added followed by the response. When no problems are found,
            // nothing is added, whatever the worksheet says.
            if (foundProblems && displayCompensatingControlText == false)
            {
                OfficeApiUtil.AddParagraph(doc, "The auditing configurations in RED above should be reviewed and activated to log Success/Failure events are required under this PCI DSS requirement and to remain in compliance with established policy and procedure.", HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, new Independentsoft.Office.Word.Color("red"));
            }
            else if (foundProblems & displayCompensatingControlText)
            {
                OfficeApiUtil.AddParagraph(doc, "The auditing configurations in RED above should be reviewed and activated to log administrative events. However, the following compensating controls are in place:", HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, compensatingControlResponse, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            }
        }

        /// <summary>
        /// Builds the policy table and appends it to doc. It returns true if any row's setting is
        /// "NO AUDITING" or "NOT ENABLED", compared in upper case. An empty dictionary gives a
        /// header-only table and returns false.
        /// </summary>
        public static bool AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            bool containsNoAuditing = false;

            Independentsoft.Office.Word.Tables.Table tbl = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.GridTableLight);
            tbl.Layout = TableLayout.AutoFit;
            int[] widths = { 30, 40, 30 };
            Row r = OfficeApiUtil.AddRowToTable(tbl, new string[] { "Policy", "Setting", "Computers" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
            tbl.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pixel, 50);
            tbl.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pixel, 50);
            tbl.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
            // The first row is not flagged as a repeating header; it is only shaded gray in the
            // next step.
            r.Header = ExtendedBoolean.Off;
            OfficeApiUtil.SetRowColor(tbl, 0, DssSection10_2_2._colorHeaderRowColor);

            int fontSizeAsInt = 22;
            // Counts policy groups, not rows. It starts at 1 and is incremented once per policy,
            // so the first policy gives 2 (even, shaded), the second gives 3 (unshaded), and so
            // on. All rows of one policy share the same shading.
            int rowCountForColoring = 1;
            foreach (string policy in policies.Keys)
            {
                List<PolicySettingRow> settingRows = policies[policy];
                rowCountForColoring++;
                for (int x = 0; x < settingRows.Count; x++)
                {
                    PolicySettingRow psr = (PolicySettingRow)settingRows[x];

                    Row r1 = new Row();
                    Cell[] cells = new Cell[3];
                    for (int i = 0; i < cells.Length; i++) cells[i] = new Independentsoft.Office.Word.Tables.Cell();

                    // The first row of a policy holds its name and starts a vertical merge. Later
                    // rows hold a blank and continue the merge, so the policy name spans its whole
                    // group.
                    if (x == 0)
                    {
                        cells[0].Add(OfficeApiUtil.CreateParagraph(policy, HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cells[0].Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    cells[1].Add(OfficeApiUtil.CreateParagraph(psr.setting, HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false));
                    // The setting and computer cells restart a merge on every row, so each stands
                    // on its own.
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    string sampledComputers = "All Sampled";
                    // The comparison is by count only. For example, with 5 sampled computers and a
                    // computerList of [PC1, PC2], the cell reads "PC1, PC2"; with all 5 in the
                    // list it reads "All Sampled".
                    if (totalComputersSampled != psr.computerList.Count)
                    {
                        sampledComputers = String.Join(", ", psr.computerList.ToArray());
                    }
                    cells[2].Add(OfficeApiUtil.CreateParagraph(sampledComputers, HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false));
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int c = 0; c < cells.Length; c++)
                    {
                        cells[c].Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, widths[c]);
                        r1.Add(cells[c]);
                        if ((rowCountForColoring % 2) == 0)
                        {
                            OfficeApiUtil.SetCellShade(cells[c], _colorAlternateRowColor);
                        }
                    }
                    tbl.Add(r1);

                    // The match ignores case. A flagged row has its text turned red after it is
                    // added, and the method's return value becomes true.
                    if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                    {
                        OfficeApiUtil.SetRowTextColor(r1, "red");
                        containsNoAuditing = true;
                    }
                }
            }

            // The blue style is applied only after all rows, shading and text colours have been
            // set.
            PciEvidence.ApplyBlueTableStyle(tbl);

            doc.Body.Add(tbl);

            return containsNoAuditing;
        }
    }
}
