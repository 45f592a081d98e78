/*
 * Writes the PCI DSS 2.5.2 anti-virus evidence section into a Word document. It adds a bookmark
 * and heading, the boxed requirement text and a fixed policy statement, then builds one table per
 * host from the verification survey's periodic-scan topics and ends with a verdict paragraph.
 * AddReportSection drives all of this and calls GetCellForTopic for each yes/no cell, which sets a
 * shared flag whenever a value is not affirmative. That flag, together with any response found in
 * the compensating controls worksheet, decides which verdict is written and how the caller's
 * hasIssues and areMitigated flags change.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Bookmarks;
using Independentsoft.Office.Word.Images;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub
{
    internal class Section5_2
    {
        /// <summary>
        /// Groups the S-numbered keys passed to IL8NHelper._getstring, each of which is given
        /// alongside its English text.
        /// </summary>
        static string category = "Section5_2";
        static string Maincategory = "Evidence Report";
        /// <summary>
        /// Appends content to doc strictly in call order, so the heading, requirement block, tables
        /// and verdict appear in the order of these statements. hasIssues and areMitigated are only
        /// changed when a non-affirmative anti-virus value is found; na is not read here.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.5.2", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5.2 - Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> requirementParagraphs = new List<Paragraph>();
            requirementParagraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5.2"), IL8NHelper._getstring(category, "S3", "Ensure that all anti-virus mechanisms are maintained as follows:"), Maincategory));
            requirementParagraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "* Are kept current."), HorizontalAlignmentType.Center, false, false, false));
            requirementParagraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "* Perform periodic scans."), HorizontalAlignmentType.Center, false, false, false));
            requirementParagraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "* Generate audit logs which are retained per PCI DSS Requirement 10.7."), HorizontalAlignmentType.Center, false, false, false));

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, requirementParagraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Policies and Procedures (5.2a)"), HorizontalAlignmentType.Center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "Our policies and procedures specify that all anti-virus software and definitions required for use within the cardholder data environment are to be maintained and kept \"up-to-date\" in compliance with this security policy and requirement."), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Automatic Updates and Periodic Scans (5.2b)"), HorizontalAlignmentType.Center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // At least one verification survey must be present, because only the first one is read
            // and indexing an empty result throws.
            var distinctSurveys = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ);

            Survey.Model.Survey verifyQSurvey = distinctSurveys[0];

            foreach (Category avCategory in verifyQSurvey.Categories)
            {
                // Only the "Antivirus Verification" category produces tables. A survey without it
                // writes no tables and no verdict.
                if (avCategory.Name != "Antivirus Verification")
                    continue;

                Table amTable = null;

                // Starts empty so that the first matching topic, whose host name differs from "",
                // opens the first table.
                string lastComputerName = "";
                HorizontalAlignmentType centerAlign = HorizontalAlignmentType.Center;

                // Set by any GetCellForTopic call in this category that sees a value other than
                // yes or true. It picks the verdict written after the tables.
                bool hasNoAMCaps = false;
                string lastDisplayedComputerName = "";

                foreach (Topic topic in avCategory.Topics)
                {
                    // Only PeriodicScans topics drive rows; the matching DefinitionsUpdated topic
                    // is looked up for each of them further down.
                    if (!topic.Id.StartsWith("PeriodicScans-"))
                        continue;

                    // Each PeriodicScans topic must carry at least six tags in this fixed order,
                    // or indexing throws.
                    string topicComputerName = topic.Tags[0];
                    string productTopicName = topic.Tags[1];
                    string displayedComputerName = topic.Tags[2];
                    string productName = topic.Tags[3];
                    string productEnabled = topic.Tags[4];
                    string hostName = topic.Tags[5];

                    // Rows are grouped by tag 5. Topics for one host must come one after another,
                    // otherwise the same host gets a second heading and table when it reappears.
                    if (hostName != lastComputerName)
                    {
                        // A host change flushes the finished table of the previous host into the
                        // document before the new heading is written.
                        if (amTable != null)
                        {
                            doc.Body.Add(amTable);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        lastComputerName = hostName;


                        OfficeWordAPIUtil.AddParagraphStyle(doc, lastComputerName, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // White single bottom border, attached to the "Antivirus" header cell once
                        // both header rows are built.
                        BottomBorder cr = new BottomBorder();
                        cr.Style = StandardBorderStyle.Single;
                        cr.Color = OfficeWordAPIUtil.WhiteTextColor;

                        amTable = OfficeWordAPIUtil.BasicTable();

                        Row amTableRowOne = new Row();

                        Cell amTableRowOneComputerName = new Cell()
                        { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start) };

                        // Spans four grid columns so that the first header row covers the same
                        // five columns as the second header row.
                        Cell amTableRowOneBlank = new Cell()
                        { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start), GridSpan = 4 };



                        amTableRowOneComputerName.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Computer Name"), centerAlign, true));
                        amTableRowOneComputerName.VerticalAlignment = VerticalAlignmentType.Top;

                        amTableRowOneBlank.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Antivirus"), HorizontalAlignmentType.Left, true));



                        amTableRowOne.Add(amTableRowOneComputerName);
                        amTableRowOne.Add(amTableRowOneBlank);

                        Row amTableRowTwo = new Row();

                        // Column widths are percentages of the table width: 30 + 28 + 7 + 15 + 20
                        // = 100.
                        Cell amTableRowTwoCompColumn = new Cell()
                        {
                            VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.NotMerged),
                            Width = new Width(TableWidthUnit.Pct, 30)
                        };

                        Cell amTableRowTwoProdColumn = new Cell()
                        {
                            VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start),
                            Width = new Width(TableWidthUnit.Pct, 28)
                        };

                        Cell amTableRowTwoDefColumn = new Cell()
                        {
                            VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start),
                            Width = new Width(TableWidthUnit.Pct, 7)
                        };

                        Cell amTableRowTwoPSEColumn = new Cell()
                        {
                            VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start),
                            Width = new Width(TableWidthUnit.Pct, 15)
                        };


                        Cell amTableRowTwoAmConfigColumn = new Cell()
                        {
                            VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start),
                            Width = new Width(TableWidthUnit.Pct, 20)
                        };


                        amTableRowTwoCompColumn.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false));
                        amTableRowTwoProdColumn.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Name"), HorizontalAlignmentType.Center, false));
                        amTableRowTwoDefColumn.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "On"), HorizontalAlignmentType.Left, false));
                        amTableRowTwoPSEColumn.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Definitions Current"), HorizontalAlignmentType.Left, false));
                        amTableRowTwoAmConfigColumn.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Periodic Scan Enabled"), HorizontalAlignmentType.Left, false));

                        amTableRowTwo.Add(amTableRowTwoCompColumn);
                        amTableRowTwo.Add(amTableRowTwoProdColumn);
                        amTableRowTwo.Add(amTableRowTwoDefColumn);
                        amTableRowTwo.Add(amTableRowTwoPSEColumn);
                        amTableRowTwo.Add(amTableRowTwoAmConfigColumn);

                        // Both rows are added as header rows, first the computer-name/anti-virus
                        // row and then the column-label row.
                        OfficeWordAPIUtil.AddHeaderRowToTable(amTable, amTableRowOne);

                        //Center all the checkboxes
                        OfficeWordAPIUtil.CreateRowWithAligment(amTableRowTwo, "center");

                        OfficeWordAPIUtil.AddHeaderRowToTable(amTable, amTableRowTwo);
                        // Margins are applied to both header rows after they have been added to
                        // the table.
                        OfficeWordAPIUtil.RowAddMargin(amTableRowOne);

                        OfficeWordAPIUtil.RowAddMargin(amTableRowTwo);




                        //Set the Border for the second column
                        amTableRowOneBlank.BottomBorder = cr;
                    }

                    // Finds the definitions topic whose id joins tags 0 and 1, e.g. tags "PC1" and
                    // "AV" give "DefinitionsUpdated-PC1-AV". The first match is used, so at least
                    // one must exist.
                    Topic defUpdatedTopic = SurveyHelper.GetTopicWithId(avCategory, "DefinitionsUpdated-" + topicComputerName + "-" + productTopicName)[0];

                    Row amTableRow = new Row();

                    Cell amTableBlankCol = new Cell();
                    Cell amTableProdCol = new Cell();
                    Cell amTableDefCol = new Cell();
                    Cell amTablePSECol = new Cell();
                    Cell amTableConfigCol = new Cell();
              
                    // The cells go into the row while still empty; the content added to these same
                    // cell objects below becomes part of the row.
                    amTableRow.Add(amTableBlankCol);
                    amTableRow.Add(amTableProdCol);
                    amTableRow.Add(amTableDefCol);
                    amTableRow.Add(amTablePSECol);
                    amTableRow.Add(amTableConfigCol);
                  

                    // The row is placed in the current host's table before its cells are filled.
                    OfficeWordAPIUtil.AddRowToTable(amTable, amTableRow, 1);

                    // The displayed computer name is written only on the first row of a run with
                    // the same name and starts a vertical merge there.
                    if (displayedComputerName != lastDisplayedComputerName)
                    {
                        lastDisplayedComputerName = displayedComputerName;
                        amTableBlankCol.Add(OfficeWordAPIUtil.CreateParagraph(displayedComputerName, centerAlign, true, false, false, "tabletext"));
                        amTableBlankCol.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    }
                    else
                    {
                        amTableBlankCol = new Cell();
                        amTableBlankCol.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false));
                        amTableBlankCol.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.NotMerged);
                    }
                    // Tag 3, the product name, goes in bold in the second column.
                    amTableProdCol.Add(OfficeWordAPIUtil.CreateParagraph(productName, centerAlign, true, false, false, "tabletext"));




                    // Each of the three calls adds a check or X mark to its cell and may set
                    // hasNoAMCaps; their return values are not used.
                    GetCellForTopic(productEnabled, ref hasNoAMCaps, amTableDefCol);
                    GetCellForTopic(topic.Response, ref hasNoAMCaps, amTablePSECol);
                    GetCellForTopic(defUpdatedTopic.Response, ref hasNoAMCaps, amTableConfigCol);
                }

                // Flushes the last host's table, which the host-change branch never reaches.
                doc.Body.Add(amTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                // Becomes true once the compensating controls worksheet holds a non-empty answer
                // for 5.2b, and compControl then keeps that text for the verdict.
                bool emass1Problem = false;
                string compControl = string.Empty;
                 
                Survey.Model.Survey compCon = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                if (compCon != null)
                {
                    // The first topic with a non-empty response wins; later ones are ignored
                    // because of the break.
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(compCon, "CCW_5_2b"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            emass1Problem = true;
                            compControl = topic.Response;
                            break;
                        }
                    }
                }

               

                // A failed check with compensating controls gives a neutral paragraph followed by
                // the control text; without them, a red warning.
                if (hasNoAMCaps)
                {
                    if (!emass1Problem)
                    {
                        Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary.  Immediate attention is required."), HorizontalAlignmentType.Center, true, true, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(p1, "red");

                        doc.Body.Add(p1);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary. However, the following compensating controls are in place:"), HorizontalAlignmentType.Center, true, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, compControl, HorizontalAlignmentType.Center, false, false, false);
                    }
                    hasIssues = true;
                    // areMitigated can only stay true or turn false here. For example, true coming
                    // in with no compensating control gives true & false = false, and later
                    // sections cannot restore it.
                    areMitigated &= emass1Problem;
                }
                else
                {
                    // When every value was affirmative, hasIssues and areMitigated are left as the
                    // caller passed them.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Upon inspection of the system components, it has been determined that all anti-virus programs implemented meet the necessary requirements."), HorizontalAlignmentType.Center, true, true, false);
                }
            }
        }

        /// <summary>
        /// Adds a check mark to cell for an affirmative value and an X mark otherwise, setting hadX
        /// only in the X case. It returns the same cell it was given.
        /// </summary>
        public static Cell GetCellForTopic(string val, ref bool hadX, Cell cell)
        {
            try
            {
                // The comparison ignores case: "Yes" and "true" become "YES" and "TRUE" and get a
                // check, while "No", "" or "Unknown" get an X and set hadX.
                if (val.ToUpper() == "YES" || val.ToUpper() == "TRUE")
                {
                    cell.Add(OfficeWordAPIUtil.Check_Mark());
                    return cell;
                }
                hadX = true;
                cell.Add(OfficeWordAPIUtil.X_Mark());
                return cell;
            }
            catch
            {

            }
            // Reached only when an exception is caught, e.g. when val is null and ToUpper throws.
            // In that case the passed cell gets no mark, hadX is unchanged, and a new empty cell
            // is returned.
            return new Cell();
        }
    }
}
