/*
 * Writes the PCI DSS 5.2 evidence section: a heading, a bordered requirement list, a fixed policy
 * statement, and then per-group tables of antivirus status built from the verification
 * questionnaire. AddReportSection walks the PeriodicScans- topics of each category named Antivirus
 * Verification and reads six positional tags from each. It starts a new heading and table whenever
 * the group tag changes, and adds one row per topic. Each status cell comes from GetCellForTopic,
 * which maps yes or true answers to checkmarks and everything else to red Xs. A table is written
 * to the document only when the next group begins or the category's topics run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Ionic.Zlib;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection5_2
    {
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na)
        {
            OfficeApiUtil.AddBookmark("Section2.5.2", doc);

            OfficeApiUtil.AddParagraph(doc, "2.5.2 Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required", "Heading41", PciEvidence._defaultFontName);

            List<Paragraph> newRequirements = new List<Paragraph>();
            newRequirements.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("5.2", "Ensure that all anti-virus mechanisms are maintained as follows:", PciEvidence._defaultFontName, 22));
            newRequirements.Add(OfficeApiUtil.GetParagraph("* Are kept current.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
            newRequirements.Add(OfficeApiUtil.GetParagraph("* Perform periodic scans.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
            newRequirements.Add(OfficeApiUtil.GetParagraph("* Generate audit logs which are retained per PCI DSS Requirement 10.7.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));

            OfficeApiUtil.AddBorderedTextBlock(doc, newRequirements);

            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, "Policies and Procedures (5.2a)", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false, true) ;
            OfficeApiUtil.AddParagraph(doc, "Our policies and procedures specify that all anti-virus software and definitions required for use within the cardholder data environment are to be maintained and kept \"up-to-date\" in compliance with this security policy and requirement.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, "Automatic Updates and Periodic Scans (5.2b)", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false, true);

            // Indexes the first verification survey with no guard, so one must exist in the list.
            Survey.Model.Survey avSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ)[0];

            foreach (Category category in avSurvey.Categories)
            {
                // Only categories with this exact, case-sensitive name are used; if several share
                // it, each gets its own run of headings and tables.
                if (category.Name != "Antivirus Verification") { continue; }

                // Per-category state: the pending table plus the last group and server seen, all
                // reset for each matching category.
                Table newScanSetupsTbl = null;
                string activeServer = "";
                HorizontalAlignmentType defaultAlign = HorizontalAlignmentType.Justified;
                bool hadX = false;
                string groupName = "";

                foreach (Topic t in category.Topics)
                {
                    // DefinitionsUpdated- topics fail this test and are read only through the
                    // lookup further down.
                    if (!t.Id.StartsWith("PeriodicScans-"))
                    {
                        continue;
                    }

                    // Each PeriodicScans- topic must carry at least six tags in this fixed order;
                    // fewer makes an index throw that is not caught here.
                    string machineName = t.Tags[0];
                    string avIdShort = t.Tags[1];
                    string avGroup = t.Tags[2];
                    string groupDateLastScanTopicid = t.Tags[3];
                    string groupDateLastScanTopicText = t.Tags[4];
                    string groupName1 = t.Tags[5];

                    // Groups are detected by change rather than collected, so topics of one group
                    // must be consecutive. For example, a Tags[5] sequence of A, A, B, A yields
                    // three headings and three tables (A, B, A).
                    if (groupName1 != groupName)
                    {
                        // The finished table is flushed before the new group's heading is written,
                        // so each table sits directly under its own heading.
                        if (newScanSetupsTbl != null)
                        {
                            doc.Body.Add(newScanSetupsTbl);
                            PciEvidence.ApplyBlueTableStyle(newScanSetupsTbl, 2);

                            OfficeApiUtil.AddEmptyParagraph(doc);
                        }
                        groupName = groupName1;

                        OfficeApiUtil.AddParagraph(doc, groupName, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 24, false, true, new Independentsoft.Office.Word.Color("555555"));
                        OfficeApiUtil.AddEmptyParagraph(doc);

                        newScanSetupsTbl = new Table(StandardBorderStyle.Single);
                        newScanSetupsTbl.Width = new Width(TableWidthUnit.Percent, 100);
                        newScanSetupsTbl.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
                        newScanSetupsTbl.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
                        newScanSetupsTbl.Layout = TableLayout.Fixed;

                        Row avServerRow = new Row();
                        Cell avServerNameCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart) };
                        // 1 + GridSpan 4 = 5 grid columns, matching the five cells of the details
                        // row, whose widths add to 30 + 28 + 7 + 15 + 20 = 100 percent.
                        Cell avProductCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), GridSpan = 4};
                        avServerNameCell.Add(OfficeApiUtil.CreateParagraph("Computer Name", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false));
                        avProductCell.Add(OfficeApiUtil.CreateParagraph("Antivirus", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false));
                        OfficeApiUtil.AddTableCellBorder(avServerNameCell, 1, 1, 1);
                        avServerRow.Add(avServerNameCell);
                        avServerRow.Add(avProductCell);

                        Row avServerDetailsRow = new Row();
                        Cell cpuNameCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None), Width = new Width(TableWidthUnit.Percent, 30) };
                        Cell avNameCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 28) };
                        Cell avEnabledCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 7) };
                        Cell avDefCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 15) };
                        Cell avScanScheduled = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart), Width = new Width(TableWidthUnit.Percent, 20) };
                        cpuNameCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                        avNameCell.Add(OfficeApiUtil.CreateParagraph("Name", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                        avEnabledCell.Add(OfficeApiUtil.CreateParagraph("On", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                        avDefCell.Add(OfficeApiUtil.CreateParagraph("Definitions Current", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                        avScanScheduled.Add(OfficeApiUtil.CreateParagraph("Periodic Scan Enabled", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false));
                        OfficeApiUtil.AddTableCellBorder(cpuNameCell, 1, 1, 1);
                        avServerDetailsRow.Add(cpuNameCell);
                        avServerDetailsRow.Add(avNameCell);
                        avServerDetailsRow.Add(avEnabledCell);
                        avServerDetailsRow.Add(avDefCell);
                        avServerDetailsRow.Add(avScanScheduled);

                        OfficeApiUtil.AddTableHeadingRowRepeat(avServerRow);
                        OfficeApiUtil.AddTableHeadingRowRepeat(avServerDetailsRow);

                        newScanSetupsTbl.Add(avServerRow);
                        newScanSetupsTbl.Add(avServerDetailsRow);
                    }

                    // The companion topic's id is built from two tags; for example, tags PC1 and
                    // AV1 give DefinitionsUpdated-PC1-AV1. It must exist in the same category,
                    // because the [0] index is not guarded.
                    Topic hasDefinitionsUpdated = SurveyHelper.GetTopicWithId(category, "DefinitionsUpdated-" + machineName + "-" + avIdShort)[0];

                    Row r = new Row();
                 

                    Cell serverCell = null;
                    // Tags[2] is printed only on the first of consecutive rows sharing that value,
                    // and that cell is marked Restart; the rows after it get an empty cell marked
                    // None, so the value is not repeated.
                    if (avGroup != activeServer)
                    {
                        activeServer = avGroup;
                        serverCell = OfficeApiUtil.CreateCell(avGroup, defaultAlign, PciEvidence._defaultFontName, 18, true, false, 30);
                        serverCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        serverCell = new Cell();
                        OfficeApiUtil.AddEmptyParagraph(serverCell);
                        serverCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                    }
                    // The row's five cells come, in order, from Tags[2], Tags[3] as plain text,
                    // Tags[4], this topic's response and the DefinitionsUpdated topic's response.
                    r.Add(serverCell);
                    r.Add(OfficeApiUtil.CreateCell(groupDateLastScanTopicid, defaultAlign, PciEvidence._defaultFontName, 18, true, false, 28));
                    r.Add(GetCellForTopic(groupDateLastScanTopicText, ref hadX));
                    Cell defCell = GetCellForTopic(t.Response, ref hadX);
                    r.Add(defCell);
                    r.Add(GetCellForTopic(hasDefinitionsUpdated.Response, ref hadX));

                    newScanSetupsTbl.Add(r);
                    // The border is added after the row is built, on the same first column
                    // bordered in the header rows.
                    OfficeApiUtil.AddTableCellBorder(serverCell, 1, 1, 1);
                }

                // Writes the last group's table, which the change test above never flushes;
                // without this the final group would get a heading but no table.
                if (newScanSetupsTbl != null)
                {
                    doc.Body.Add(newScanSetupsTbl);
                    PciEvidence.ApplyBlueTableStyle(newScanSetupsTbl, 2);
                }

            }
        }
        /// <summary>
        /// The comparison ignores case: yes or true (for example True) gives a green checkmark, and
        /// anything else (for example false or an empty string) gives a red X and sets hadX. A null
        /// value throws at ToUpper, is swallowed, and returns an empty Cell with hadX unchanged.
        /// </summary>
        public static Cell GetCellForTopic(string val, ref bool hadX)
        {
            try
            {
                if (val.ToUpper() == "YES" || val.ToUpper() == "TRUE")
                {
                    return OfficeApiUtil.CreateCellWithCheckmark(22, true, "DarkGreen");
                }
                else
                {
                    hadX = true;
                    return OfficeApiUtil.CreateCellWithX(28, true, "Red");
                }
            }
            catch { }
            // Reached only after an exception; the blank cell still fills its column, so the row
            // keeps five cells.
            return new Cell();
        }
        
    }
    
}
