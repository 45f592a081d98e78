/*
 * Writes the PCI DSS 5.1.1 evidence section into a Word document: a bookmark and heading, a
 * bordered requirement block, a capability table built from the antivirus capability worksheet,
 * and a closing paragraph. AddReportSection builds a ten-column table with one row per worksheet
 * category. It calls GetCellForTopic for each survey-backed cell, and that helper turns a topic's
 * answer into a checkmark or an X. Any X flips the hadX flag, which is shared across all rows.
 * After the table is added, that flag and the first non-empty compensating-control answer together
 * choose which of three closing texts is written.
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

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection5_1_1
    {
        /// <summary>
        /// Everything is appended to doc.Body in the order written here, so this section lands
        /// after whatever the body already holds.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.5.1.1", doc);

            OfficeApiUtil.AddParagraph(doc, "2.5.1.1 Ensure that anti-virus programs can detect, remove and protect against all types of malicious software", "Heading41", PciEvidence._defaultFontName);

            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("5.1.1", "Ensure that anti-virus programs are capable of detecting, removing, and protecting against all known types of malicious software.", PciEvidence._defaultFontName, 22);
            paragraphs.Add(p);
            OfficeApiUtil.AddBorderedTextBlock(doc, paragraphs);

            OfficeApiUtil.AddEmptyParagraph(doc);

            // Takes the first survey carrying the capability worksheet title; the index is
            // unguarded, so at least one such survey must be in the list before this call.
            Survey.Model.Survey antivirusCapability = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];


            HorizontalAlignmentType defaultAlign = HorizontalAlignmentType.Center;
            Table tbl = new Table(StandardBorderStyle.Single);
            tbl.Width = new Width(TableWidthUnit.Percent, 100);
            tbl.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            tbl.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            // Fixed layout makes the per-cell percentage widths below govern the columns instead
            // of sizing them by content.
            tbl.Layout = TableLayout.Fixed;

            Row header1Row = new Row();
            Cell name1Cell = new Cell();
            // The spans must agree with the second header row: 1 + 6 + 3 = 10 grid columns, one
            // per sub-header cell (program, six malware types, three capabilities).
            Cell supportCell = new Cell() { GridSpan = 6 };
            Cell capabilityCell = new Cell() { GridSpan = 3 };
            int headerFontSize = 20;
            int subHeaderFontSize = 18;
            int cellFontSize = 18;

            name1Cell.Add(OfficeApiUtil.CreateParagraph("Program Name", defaultAlign, PciEvidence._defaultFontName, headerFontSize, true, false));
            supportCell.Add(OfficeApiUtil.CreateParagraph("Malware Detection and Removal Support", defaultAlign, PciEvidence._defaultFontName, headerFontSize, true, false));
            capabilityCell.Add(OfficeApiUtil.CreateParagraph("Capabilities", defaultAlign, PciEvidence._defaultFontName, headerFontSize, true, false));
            // The name cell and the group ending at Worms get AddTableCellBorder here; the same
            // two column positions get it again in the second header row and in every product row.
            OfficeApiUtil.AddTableCellBorder(name1Cell, 1, 1, 1);
            OfficeApiUtil.AddTableCellBorder(supportCell, 1, 1, 1);

            header1Row.Add(name1Cell);
            header1Row.Add(supportCell);
            header1Row.Add(capabilityCell);

            Row header2Row = new Row();
            // Widths add to 100 percent: 19 for the program column plus nine columns at 9 each (19
            // + 81).
            Cell programCell = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None), Width = new Width(TableWidthUnit.Percent, 19) };
            Cell adwareCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell rootkitsCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell spyCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell trojansCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell virusesCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell wormsCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell detectionCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell removalCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };
            Cell rtCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 9) };

            // This blank sub-header under Program Name keeps the second row at ten cells, so it
            // lines up with the spans above.
            programCell.Add(OfficeApiUtil.CreateParagraph("", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            adwareCell.Add(OfficeApiUtil.CreateParagraph("Adware", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            rootkitsCell.Add(OfficeApiUtil.CreateParagraph("Rootkits", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            spyCell.Add(OfficeApiUtil.CreateParagraph("Spyware", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            trojansCell.Add(OfficeApiUtil.CreateParagraph("Trojans", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            virusesCell.Add(OfficeApiUtil.CreateParagraph("Viruses", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            wormsCell.Add(OfficeApiUtil.CreateParagraph("Worms", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            detectionCell.Add(OfficeApiUtil.CreateParagraph("Detection", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            removalCell.Add(OfficeApiUtil.CreateParagraph("Removal", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            rtCell.Add(OfficeApiUtil.CreateParagraph("Real-Time Protection", defaultAlign, PciEvidence._defaultFontName, subHeaderFontSize, true, false));
            OfficeApiUtil.AddTableCellBorder(programCell, 1, 1, 1);
            OfficeApiUtil.AddTableCellBorder(wormsCell, 1, 1, 1);

            header2Row.Add(programCell);
            header2Row.Add(adwareCell);
            header2Row.Add(rootkitsCell);
            header2Row.Add(spyCell);
            header2Row.Add(trojansCell);
            header2Row.Add(virusesCell);
            header2Row.Add(wormsCell);
            header2Row.Add(detectionCell);
            header2Row.Add(removalCell);
            header2Row.Add(rtCell);

            OfficeApiUtil.AddTableHeadingRowRepeat(header1Row);
            OfficeApiUtil.AddTableHeadingRowRepeat(header2Row);

            tbl.Add(header1Row);
            tbl.Add(header2Row);

            // Shared by every row and every GetCellForTopic call, and only ever set to true, so a
            // single X in any category decides the closing text below.
            bool hadX = false;
            // One row per worksheet category; with no categories the table holds only its two
            // header rows and hadX stays false.
            foreach (Category category in antivirusCapability.Categories)
            {
                Row productRow = new Row();
                // The trailing 19 matches the 19 percent given to the program header cell.
                Cell nameCell = OfficeApiUtil.CreateCell(category.Name, defaultAlign, PciEvidence._defaultFontName, cellFontSize, true, false, 19);
                productRow.Add(nameCell);

                // Cell order must follow the sub-header order: the six malware types, then
                // detection, removal and real-time protection.
                productRow.Add(GetCellForTopic(category, "Adware", ref hadX));
                productRow.Add(GetCellForTopic(category, "Rootkits", ref hadX));
                productRow.Add(GetCellForTopic(category, "Spyware", ref hadX));
                productRow.Add(GetCellForTopic(category, "Trojans", ref hadX));
                productRow.Add(GetCellForTopic(category, "Viruses", ref hadX));
                Cell wCell = GetCellForTopic(category, "Worms", ref hadX);
                productRow.Add(wCell);
                // The detection column is not read from the survey: it always gets a checkmark and
                // never sets hadX.
                productRow.Add(OfficeApiUtil.CreateCellWithCheckmark(28, true, "DarkGreen"));
                productRow.Add(GetCellForTopic(category, "Removal", ref hadX));
                productRow.Add(GetCellForTopic(category, "Real-timeProtection", ref hadX));

                tbl.Add(productRow);
                // Borders are added after the cells are placed in the row, on the same name and
                // Worms columns bordered in both header rows.
                OfficeApiUtil.AddTableCellBorder(nameCell, 1, 1, 1);
                OfficeApiUtil.AddTableCellBorder(wCell, 1, 1, 1);
            }
           
            // The 2 passed here equals the number of header rows added above.
            PciEvidence.ApplyBlueTableStyle(tbl, 2);

            doc.Body.Add(tbl);

            OfficeApiUtil.AddEmptyParagraph(doc);

            bool hasRemediation = false;
            string remediationText = string.Empty;
            // A null result is handled by the check below and simply leaves hasRemediation false.
            Survey.Model.Survey ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (ccwSurvey != null)
            {
                List<Topic> ccwTopics = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_5_1_1");
                // Only the first CCW_5_1_1 topic with a non-empty response is used; later answers
                // are ignored once the loop breaks.
                foreach (Topic val in ccwTopics)
                {
                    if (!string.IsNullOrEmpty(val.Response))
                    {
                        hasRemediation = true;
                        remediationText = $"{val.Response}";
                        break;
                    }
                }
            }

            // Three outcomes: any X without remediation gives the red warning; any X with
            // remediation gives the explanation followed by the worksheet text; no X gives the
            // compliance statement, and any remediation text is then not shown.
            if (hadX)
            {
                if (!hasRemediation)
                {
                    // no compensating control worksheet
                    OfficeApiUtil.AddParagraph(doc, "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary.  Immediate attention is required.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
                }
                else
                {
                    // has compensating control worksheet
                    OfficeApiUtil.AddParagraph(doc, "One or more anti-virus programs indentified within the Cardholder Data Environment do not meet the minimum standards of protection necessary. However, the following compensating controls are in place:", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false);
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    OfficeApiUtil.AddParagraph(doc, remediationText, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                }
            }
            else
            {
                // no Xs
                OfficeApiUtil.AddParagraph(doc, "Upon inspection of the system components, it has been determined that all anti-virus programs implemented meet the necessary requirements.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
            }
        }
        /// <summary>
        /// Looks up the first topic with topicId in the category and compares its response,
        /// upper-cased, to YES. For example, yes gives a green checkmark, while No or an empty
        /// response gives a red X and sets hadX. A missing topic or a null response throws inside
        /// the try, is swallowed, and yields an empty Cell without touching hadX.
        /// </summary>
        public static Cell GetCellForTopic(Category c, string topicId, ref bool hadX)
        {
            try
            {
                Topic t = SurveyHelper.GetTopicWithId(c, topicId)[0];

                if (t.Response.ToUpper() == "YES")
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
            // Reached only when the lookup or comparison threw; the blank cell still fills its
            // column, so the row keeps ten cells.
            return new Cell();
        }
    }
    
}
