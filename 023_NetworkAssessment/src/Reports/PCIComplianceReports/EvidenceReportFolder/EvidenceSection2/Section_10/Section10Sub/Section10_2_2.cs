/*
 * Writes one section of a Word evidence report on logging actions taken with root or
 * administrative privileges. The section holds a bookmark and heading, a bordered requirement and
 * guidance block, a table of sampled computers and a table of audit policy settings.
 * AddReportSection runs these steps in the order they appear in the report and calls
 * AddPolicyTable for the settings table. AddPolicyTable returns whether any setting is unaudited.
 * That result, and whether a compensating controls answer exists, decide the closing paragraph and
 * update the caller's hasIssues and areMitigated flags.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using Table = Independentsoft.Office.Word.Tables.Table;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Row = Independentsoft.Office.Word.Tables.Row;
using VerticallyMergedCell = Independentsoft.Office.Word.Tables.VerticallyMergedCell;
using MergeCellType = Independentsoft.Office.Word.Tables.MergeCellType;
namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10.Section10Sub
{

    class Section10_2_2
    {
        /// <summary>
        /// Every IL8NHelper._getstring lookup in this class pairs this group name with a key from
        /// S1 to S15 and an English text.
        /// </summary>
        private static string category = "Section10_2_2";
        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// hasIssues and areMitigated carry across sections through ref. This method can only
        /// switch hasIssues to true and areMitigated to false. For example, areMitigated turns
        /// false whenever no compensating controls answer is found, even if no audit issue was
        /// found.
        /// </summary>
        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {

            OfficeWordAPIUtil.AddBookmark("Section2.10.1.1", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.10.1.1 - Generate audit trail of all actions taken by any individual with root or administrative privileges"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);



            //Create Note Area
            Paragraph pValidationCriteria = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "10.2.2"), IL8NHelper._getstring(category, "S3", "All actions taken by any individual with root or administrative privileges."), Maincategory);
            // Left empty on purpose, so the bordered block has a blank line between the
            // requirement text and the guidance text.
            Paragraph pGuidanceTitle = new Paragraph();

            Paragraph pGuidanceContent = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Accounts with increased privileges, such as the \"administrator\" or \"root\" account, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organization is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pValidationCriteria, pGuidanceTitle, pGuidanceContent });



            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Sampled Systems"), HorizontalAlignmentType.Center, true);
            Table tableComputers = OfficeWordAPIUtil.BasicTable();
            int widthIndex = 0;
            // Column widths add up to 100. widthIndex walks them from left to right and is reset
            // for each row, so every row lines up with the header.
            int[] widthArray = { 34, 33, 33 };
            //Create Table Headers
            Cell thComputerIp = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "IP Address"), HorizontalAlignmentType.Center, true, false, false, widthArray[widthIndex], "center"); widthIndex++;
            Cell thComputerName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, widthArray[widthIndex], "center"); widthIndex++;
            Cell thComputerOS = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Operating System"), HorizontalAlignmentType.Center, true, false, false, widthArray[widthIndex], "center"); widthIndex++;

            Row thComputersRow = new Row();
            thComputersRow.Add(thComputerIp);
            thComputersRow.Add(thComputerName);
            thComputersRow.Add(thComputerOS);

            OfficeWordAPIUtil.AddHeaderRowToTable(tableComputers, thComputersRow, 0);
            OfficeWordAPIUtil.RowAddMargin(thComputersRow);
            // Adds one row per sampled computer in list order. If the list is empty, the table
            // holds only the header row.
            foreach (var computer in sa.ComputerList)
            {
                widthIndex = 0;
                Cell cIP = OfficeWordAPIUtil.CreateCell(computer.ipAddresses, HorizontalAlignmentType.Center, false, false, false, widthArray[widthIndex], ""); widthIndex++;
                Cell cComputerName = OfficeWordAPIUtil.CreateCell(computer.computerName, HorizontalAlignmentType.Center, false, false, false, widthArray[widthIndex], ""); widthIndex++;
                Cell cOS = OfficeWordAPIUtil.CreateCell(computer.os, HorizontalAlignmentType.Center, false, false, false, widthArray[widthIndex], ""); widthIndex++;

                Row computerRow = new Row();
                computerRow.Add(cIP);
                computerRow.Add(cComputerName);
                computerRow.Add(cOS);

                OfficeWordAPIUtil.AddRowToTable(tableComputers, computerRow, 1);
            }
            doc.Body.Add(tableComputers);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);



            //AUDIT Policies
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "The following are the current Windows auditing configuration:"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Groups the sampled audit settings as policy name to rows, one row for each distinct
            // setting seen.
            var settingOccurences = sa.GetAuditPolicyRows();
            // The sample size is passed in so the table can print "All Sampled" when a setting
            // covers every computer.
            bool auditPolicyConfigurationsIssue = AddPolicyTable(doc, settingOccurences, sa.ComputerList.Count);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The worksheet only gates the search. The topic lookup below runs over all surveys,
            // not just this one.
            Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            bool ccasPresent = false;
            string compensatingControlsText = string.Empty;
            if (ccw != null)
            {
                // The first topic with a non-empty response supplies the compensating controls
                // text, and any later ones are ignored.
                foreach (var topic in SurveyHelper.GetTopicWithId(surveys, "CCW_10_2_2"))
                {
                    if (!string.IsNullOrEmpty(topic.Response))
                    {
                        ccasPresent = true;
                        compensatingControlsText = topic.Response;
                        break;
                    }
                }
            }

            // An issue without compensating controls gives a red warning. An issue with them gives
            // a note followed by the answer text. With no issue, no closing paragraph is written.
            if (auditPolicyConfigurationsIssue && !ccasPresent)
            {
                Paragraph resultTextRed = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "The auditing configurations in RED above should be reviewed and activated to log Success/Failure events are required under this PCI DSS requirement and to remain in compliance with established policy and procedure."), HorizontalAlignmentType.Center, true, false, false, "red");
                doc.Body.Add(resultTextRed);
            }
            else if (auditPolicyConfigurationsIssue & ccasPresent)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "The auditing configurations in RED above should be reviewed and activated to log administrative events. However, the following compensating controls are in place:"), HorizontalAlignmentType.Center, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, compensatingControlsText);
            }

            // OR keeps an issue found by an earlier section.
            hasIssues = hasIssues || auditPolicyConfigurationsIssue;
            // AND keeps any earlier unmitigated section from being masked.
            areMitigated = areMitigated && ccasPresent;
        }





        /// <summary>
        /// Builds a Policy/Setting/Computers table with one row per setting. Within each policy
        /// group, the Policy cell is merged down its rows. Returns true if any row's setting reads
        /// "No Auditing" or "Not Enabled" in any letter case. An empty dictionary gives a
        /// header-only table and false.
        /// </summary>
        public static bool AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            bool issueFound = false;
            Table table = OfficeWordAPIUtil.BasicTable();
            int[] widthArray = { 30, 40, 30 };
            Cell cellPolicy = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Policy"), HorizontalAlignmentType.Center, true, false, false, widthArray[0], "center");
            Cell cellDetailed = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Setting"), HorizontalAlignmentType.Center, true, false, false, widthArray[1], "center");
            Cell cellCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Computers"), HorizontalAlignmentType.Center, true, false, false, widthArray[2], "center");
            Row headerRow = new Row();
            headerRow.Add(cellPolicy);
            headerRow.Add(cellDetailed);
            headerRow.Add(cellCount);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            OfficeWordAPIUtil.RowAddMargin(headerRow);

            foreach (var policySetting in policies.Keys)
            {
                List<PolicySettingRow> settings = policies[policySetting];


                // The index is needed because the first row of each group differs from the rest.
                for (int i = 0; i < settings.Count; i++)
                {
                    var ps = settings[i];
                    Row crow = new Row();
                    Cell[] cellsArray = new Cell[3];
                    for (int cellsCounter = 0; cellsCounter < cellsArray.Length; cellsCounter++)
                        cellsArray[cellsCounter] = new Cell();

                    //Policy Cell
                    if (i == 0)
                    {
                        cellsArray[0].Add(OfficeWordAPIUtil.CreateParagraph(policySetting, HorizontalAlignmentType.Center));
                        cellsArray[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        // Later rows continue the merge. The single space keeps each cell holding
                        // a paragraph, while the visible text comes from the restarting cell.
                        cellsArray[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                        cellsArray[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    //Detailed Info
                    cellsArray[1].Add(OfficeWordAPIUtil.CreateParagraph(ps.setting, HorizontalAlignmentType.Center));
                    // The setting and computer cells restart on every row, so they never merge
                    // with the row above.
                    cellsArray[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    //Computer count
                    string cText = IL8NHelper._getstring(category, "S15", "All Sampled");
                    // Only counts are compared. With 5 computers sampled and a setting seen on all
                    // 5, the cell reads "All Sampled". With 3 of them, it lists the names, for
                    // example "PC1, PC2, PC3".
                    if (totalComputersSampled != ps.computerList.Count)
                        cText = string.Join(", ", ps.computerList.ToArray());
                    cellsArray[2].Add(OfficeWordAPIUtil.CreateParagraph(cText, HorizontalAlignmentType.Center));
                    cellsArray[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


                    for (int cellsCounter = 0; cellsCounter < cellsArray.Length; cellsCounter++)
                    {
                        // These cells are built with new Cell() rather than CreateCell, so width
                        // is set here as a percent of the table, taken from widthArray.
                        cellsArray[cellsCounter].Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, widthArray[cellsCounter]);
                        crow.Add(cellsArray[cellsCounter]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(table, crow, 1);



                    // The check uses ToUpper, so "No Auditing" becomes "NO AUDITING" and matches.
                    // The row is colored after it is added to the table, and a single match is
                    // enough to report an issue.
                    if (ps.setting.ToUpper() == "NO AUDITING" || ps.setting.ToUpper() == "NOT ENABLED")
                    {
                        OfficeWordAPIUtil.ColorRowText(crow, "red");
                        issueFound = true;
                    }
                }//End of for loop

            }

            // Styling is applied only after all rows exist, just before the table is added to the
            // body.
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true);
            doc.Body.Add(table);
            return issueFound;
        }

    }
}
