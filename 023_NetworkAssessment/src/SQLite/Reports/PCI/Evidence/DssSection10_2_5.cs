/*
 * Writes the Word report section for requirement 10.2.5. It adds a bookmark, a heading and a
 * bordered requirement/guidance block, then a table of every sampled computer, then a table of
 * audit policy settings limited to five audit categories. AddReportSection sets the order of
 * output and calls AddPolicyTable. AddPolicyTable appends the policy table and returns whether any
 * shown setting reads "No Auditing" or "Not Enabled". That flag, together with the first non-empty
 * compensating-controls response found in the surveys, decides which closing paragraph, if any, is
 * written. Everything is appended to doc.Body in call order, so the order of calls is the layout
 * of the section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using LumenWorks.Framework.IO.Csv;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using Table   = Independentsoft.Office.Word.Tables.Table;
using Cell    = Independentsoft.Office.Word.Tables.Cell;
using Row     = Independentsoft.Office.Word.Tables.Row;
using Width   = Independentsoft.Office.Word.Tables.Width;
using Value   = Independentsoft.Office.Word.Tables.Value;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;

using Independentsoft.Office;
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection10_2_5
    {
        #region Public Members

        /// <summary>
        /// Font used for text written by this class; the section heading uses
        /// PciEvidence._defaultFontName instead. Being public static and mutable, a change here
        /// affects every later call.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Grey fill that AddPolicyTable applies to row index 0, the header row of the policy
        /// table.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217); // D9D9D9
        /// <summary>
        /// Pale yellow shading that AddPolicyTable applies to the cells of every row of a policy
        /// group whose group counter is even.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);

        // Add Report Section
        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            
            OfficeApiUtil.AddBookmark("Section2.10.1.3", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.1.3 Generate audit trails of the use of and changes to identification and authentication mechanisms", "Heading41", PciEvidence._defaultFontName);
           
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            var p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.2.5", "Use of and changes to identification and authentication mechanisms- including but not limited to creation of new accounts and elevation of privileges- and all changes, additions, or deletions to accounts with root or administrative privileges.", _defaultFontName);
            // Empty paragraph that puts a blank line between the requirement text and the guidance
            // text inside the bordered block.
            var p2 = new Paragraph();
            var p3 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Without knowing who was logged on at the time of an incident, it is impossible to identify the accounts that may have been used. Additionally, malicious users may attempt to manipulate the authentication controls with the intent of bypassing them or impersonating a valid account.", _defaultFontName);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, p2, p3 });

            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            OfficeApiUtil.AddParagraph(doc, "Sampled Systems", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);

            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
            table.Width = new Width(TableWidthUnit.Percent, 100);

            // Percent widths that sum to 100, matching the 100 percent table width set above.
            int[] colWidthsMemberList = { 34, 33, 33 };
            // The header row goes in first, then one row per computer in list order; an empty
            // ComputerList leaves a table with only the header row.
            OfficeApiUtil.AddRowToTable(table, new string[] { "IP Addresses", "Computer Name", "Operating System" }, HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, colWidthsMemberList);
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                OfficeApiUtil.AddRowToTable(table, new string[] { csa.ipAddresses, csa.computerName, csa.os }, HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, colWidthsMemberList);
            }
            PciEvidence.ApplyBlueTableStyle(table);
            doc.Body.Add(table);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            
            OfficeApiUtil.AddParagraph(doc, "The following are the current Windows auditing configuration:", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);



            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // Audit rows grouped by policy name; each key maps to the rows for that policy's
            // different settings.
            Dictionary<string, List<PolicySettingRow>> policies = sa.GetAuditPolicyRows();
            
            
            // The computer count lets AddPolicyTable print "All Sampled" when a setting was seen
            // on as many computers as were sampled.
            bool resultsFound = AddPolicyTable(doc, policies, sa.ComputerList.Count);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Compensating controls are looked up only if a worksheet survey exists, but the topic
            // search then runs over all surveys, not only that one.
            var cWorkbookSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            var foundCompensatingControlsMitigation = false;
            var compensatingControlsMitigation = string.Empty;
            if (cWorkbookSurvey != null)
            {
                var compensatingControls = SurveyHelper.GetTopicWithId(surveys, "CCW_10_2_5");
                // The first topic with a non-empty response wins and the loop stops; later
                // responses are ignored.
                foreach (var topic in compensatingControls)
                {
                    if (!string.IsNullOrEmpty(topic.Response))
                    {
                        foundCompensatingControlsMitigation = true;
                        compensatingControlsMitigation = topic.Response;
                        break;
                    }
                }
            }

            // Three outcomes: findings with no compensating control give a red warning; findings
            // with a control give a warning followed by the control text; no findings add nothing
            // more, whatever the surveys hold.
            if (resultsFound && !foundCompensatingControlsMitigation)
            {
                OfficeApiUtil.AddParagraph(doc, "The auditing configurations in RED above should be reviewed and activated to log Success/Failure events are required under this PCI DSS requirement and to remain in compliance with established policy and procedure.", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, new Independentsoft.Office.Word.Color("red"));
            }
            else if (resultsFound & foundCompensatingControlsMitigation)
            {
                OfficeApiUtil.AddParagraph(doc, "The auditing configurations in RED above should be reviewed and activated to log Success/Failure events. However, the following compensating controls are in place:", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, compensatingControlsMitigation, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            }
        }

        /// <summary>
        /// Builds a fixed-layout three-column table (Policy, Setting, Computers) from the rows
        /// whose policy name, upper-cased, is one of five audit categories, and appends it to doc.
        /// Each policy's rows share one vertically merged Policy cell. Rows whose setting reads NO
        /// AUDITING or NOT ENABLED, in any case, are coloured red and make the method return true.
        /// </summary>
        public static bool AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            bool resultsFound = false;
            Table tableEvidence = new Table(StandardBorderStyle.SingleLine);
            tableEvidence.Layout = TableLayout.Fixed;
            int[] colWidthsMemberList = { 30, 40, 30 };
            // The header row is kept as a variable so its Header flag can be set to false, which
            // stops Word treating it as a heading row that repeats.
            Row row = OfficeApiUtil.AddRowToTable(tableEvidence, new string[] { "Policy", "Setting", "Computers" }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, colWidthsMemberList);
            tableEvidence.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            tableEvidence.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            tableEvidence.Width = new Width(TableWidthUnit.Percent, 100);
            row.Header = ExtendedBoolean.False;
            // Shading is found by row index 0, so this must run after the header row is added and
            // before any data row.
            OfficeApiUtil.SetRowColor(tableEvidence, 0, _colorHeaderRowColor);

            // Keys are matched after upper-casing, so the dictionary may use any case; keys not on
            // this list add no rows and do not move the shading counter.
            List<string> includedPolicies = new List<string>();
            includedPolicies.Add("AUDIT ACCOUNT LOGON EVENTS");
            includedPolicies.Add("AUDIT ACCOUNT MANAGEMENT");
            includedPolicies.Add("AUDIT DIRECTORY SERVICE ACCESS");
            includedPolicies.Add("AUDIT POLICY CHANGE");
            includedPolicies.Add("AUDIT PRIVILEGE USE");
            int fontSizeDefault = 22;
            // Starts at 1 to count the header row and grows once per included policy, not once per
            // row. Shading therefore alternates by policy group: the first included policy makes
            // it 2 (shaded), the second 3 (unshaded), and so on.
            int totalRowsEntered = 1;
            foreach (string name in policies.Keys)
            {
                
                if (!includedPolicies.Contains(name.ToUpper()))
                    continue;

                var policyRows = policies[name];
                totalRowsEntered += 1;

                // An included policy with an empty row list adds no rows but still advances
                // totalRowsEntered.
                for (int i = 0; i < policyRows.Count; i++)
                {
                    int fontSizeToUse = fontSizeDefault;


                    var row1 = policyRows[i];

                    Row row2 = new Row();
                    Cell[] cell = new Cell[3];
                    for (int j = 0; j < cell.Length; j++)
                        cell[j] = new Cell();

                    // The first row of a policy restarts a vertical merge and holds the name;
                    // later rows inherit it, so the name spans the whole group and their " "
                    // placeholders are merged away.
                    if (i == 0)
                    {
                        cell[0].Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Left, _defaultFontName, fontSizeToUse));
                        cell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cell[0].Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Left, _defaultFontName, fontSizeToUse));
                        cell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Inherit);
                    }

                    cell[1].Add(OfficeApiUtil.CreateParagraph(row1.setting, HorizontalAlignmentType.Left, _defaultFontName, fontSizeToUse));
                    // The Setting and Computers cells each restart their own merge, so every row
                    // keeps separate cells there.
                    cell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    


                    // Example: with 4 computers sampled, a setting seen on all 4 shows "All
                    // Sampled"; seen on 2, it shows those two names joined by ", ". Only the
                    // counts are compared.
                    string computersSampled = "All Sampled";

                    if (totalComputersSampled != row1.computerList.Count)
                        computersSampled = string.Join(", ", row1.computerList.ToArray());

                    cell[2].Add(OfficeApiUtil.CreateParagraph(computersSampled + "", HorizontalAlignmentType.Left, _defaultFontName, fontSizeToUse));
                    cell[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int j = 0; j < cell.Length; j++)
                    {
                        cell[j].Width = new Width(TableWidthUnit.Percent, colWidthsMemberList[j]);
                        row2.Add(cell[j]);
                        // Because totalRowsEntered changes only per policy, every row of one group
                        // gets the same shading.
                        if (totalRowsEntered % 2 == 0)
                        {
                            OfficeApiUtil.SetCellShade(cell[j], _colorAlternateRowColor);

                        }
                    }
                    tableEvidence.Add(row2);

                    // The match is exact after upper-casing, so any other wording or extra spaces
                    // are neither coloured nor counted as a finding.
                    string set1 = row1.setting.ToUpper();
                    if ((set1 == "NO AUDITING") | (set1 == "NOT ENABLED"))
                    {
                        OfficeApiUtil.SetRowTextColor(row2, "red");
                        
                        resultsFound = true;
                    }
                }
            }
            // The style is applied only after all rows exist, so it covers the whole table.
            PciEvidence.ApplyBlueTableStyle(tableEvidence);
            doc.Body.Add(tableEvidence);
            return resultsFound;
        }

        #endregion Public Members
    }
}
