/*
 * Writes the report section for PCI DSS requirement 2.2.1 (one primary function per server) into a
 * Word document. It first adds a bookmark, a heading, a bordered requirement and guidance block,
 * and an intro sentence. It then builds a four-column table from the server function worksheet
 * survey, with one row per topic that has at least four tags. Compensating control topics, keyed
 * by the number in their first tag, decide how each row is marked. An entry with an empty response
 * turns the function cell red and flags the section, while an entry with a response adds an
 * asterisk to each function line. Two flags gathered during the loop choose the footnote and the
 * closing paragraph.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Holds no state; its single static method writes content into the document in the order it
    /// runs.
    /// </summary>
    public static class DssSection2_2_1
    {
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.2.1.1", doc);
            OfficeApiUtil.
            AddParagraph(doc, "2.2.1.1 Implement only one primary function per server", "Heading41", PciEvidence._defaultFontName);

            List<Independentsoft.Office.Word.Paragraph> borderedTextParagraphs = new List<Independentsoft.Office.Word.Paragraph>();
            Independentsoft.Office.Word.Paragraph borderedRequirementParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.1", "Implement only one primary function per server to prevent functions that require different security levels from co-existing on the same server. (For example, web servers, database servers, and DNS should be implemented on separate servers.)", PciEvidence._defaultFontName, 22);
            Independentsoft.Office.Word.Paragraph borderedGuide1Paragraph = OfficeApiUtil.GetPCiDssGuidanceParagraph("If server functions that need different security levels are located on the same server, the security level of the functions with higher security needs would be reduced due to the presence of the lower-security functions. Additionally, the server functions with a lower security level may introduce security weaknesses to other functions on the same server. By considering the security needs of different server functions as part of the system configuration standards and related processes, organizations can ensure that functions requiring different security levels don't co-exist on the same server.", PciEvidence._defaultFontName, 22);
            borderedTextParagraphs.Add(borderedRequirementParagraph);
            borderedTextParagraphs.Add(new Independentsoft.Office.Word.Paragraph());
            borderedTextParagraphs.Add(borderedGuide1Paragraph);
            OfficeApiUtil.AddBorderedTextBlock(doc, borderedTextParagraphs);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The intro is built from three runs so that only the word RED takes the red color.
            Independentsoft.Office.Word.Paragraph tablePreParagraph = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run preRun1 = OfficeApiUtil.CreateRun("The following table lists all identified servers in the Cardholder Data Environment (CDE) along with their identified functions. The table lists all physical and virtual servers per requirements 2.2.1a (physical) and 2.2.1b (virtual). If a server is configured to perform more than one function, it is highlighted in ", PciEvidence._defaultFontName, 22, false, false);
            tablePreParagraph.Add(preRun1);
            Independentsoft.Office.Word.Run preRun2 = OfficeApiUtil.CreateRun("RED", PciEvidence._defaultFontName, 22, false, false, false, OfficeApiUtil.redRunColor);
            tablePreParagraph.Add(preRun2);
            Independentsoft.Office.Word.Run preRun3 = OfficeApiUtil.CreateRun(".", PciEvidence._defaultFontName, 22, false, false);
            tablePreParagraph.Add(preRun3);
            doc.Body.Add(tablePreParagraph);

            OfficeApiUtil.AddEmptyParagraph(doc);
            // Takes the first survey with the server function worksheet title. The code expects at
            // least one such survey, because indexing an empty result throws before any table is
            // written.
            Survey.Model.Survey ss = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET)[0];

            Table table = new Table(StandardBorderStyle.BlackSolid);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.Layout = TableLayout.Fixed;
            int[] cellWidths = { 25, 25, 25, 25 };
            Row firstRow = OfficeApiUtil.AddRowToTable(table, new string[] { "IP Address", "Server Name", "Server Details", "Server Function" }, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false, cellWidths);
            OfficeApiUtil.AddTableHeadingRowRepeat(firstRow);

            HorizontalAlignmentType[] cellAligns = new HorizontalAlignmentType[] { HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified };
            string[] rowFonts = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
            int[] fontSizes = new int[] { 22, 22, 22, 22 };
            bool[] boldFont = new bool[] { true, false, false, false };
            bool[] italicFont = new bool[] { false, false, false, false };

            // Check to see if there is any servers with too many functioning running on it.
            bool invalidFunctionUsage = false;
            // Set when at least one row gets an asterisk; this flag alone decides whether the
            // footnote pointing to the Compensating Control Worksheet is written.
            bool hasCompensatingControls = false;
            
            // Unlike the worksheet lookup above, a missing compensating controls survey is
            // allowed. The dictionary then stays empty, and no row is colored or marked.
            Survey.Model.Survey compensatingSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            Dictionary<int, Topic> compensatingControlDictionary = new Dictionary<int, Topic>();
            if (compensatingSurvey != null)
            {
                // Only topics with the id CCW_2_2_1 are read, and their first tag holds the server
                // counter used as the key.
                foreach (Topic ccTopic in SurveyHelper.GetTopicWithId(compensatingSurvey, "CCW_2_2_1"))
                {
                    if (ccTopic.Tags.Count > 0)
                    {
                        try
                        {
                            // A first tag that is not a number throws here, and that topic is
                            // skipped. When counters repeat, the first topic wins; for example,
                            // two topics both tagged "4" keep only the earlier one under key 4.
                            int cnt = Convert.ToInt32(ccTopic.Tags[0]);
                            if (!compensatingControlDictionary.ContainsKey(cnt))
                            {
                                compensatingControlDictionary.Add(cnt, ccTopic);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            // Each category name is written to the document body as the loop runs, but the table
            // is added only after the loop, so all category names appear above the single table.
            foreach (Category others in ss.Categories)
            {
                OfficeApiUtil.
                AddParagraph(doc, others.Name, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
               
                foreach (Topic topic in others.Topics)
                {
                    // Topics need at least four tags, in the order counter, server name, IP
                    // address, description; topics with fewer tags are left out of the table.
                    if (topic.Tags.Count > 3)
                    {
                        try
                        {
                            // If the counter is not a number, the outer catch skips the whole
                            // topic before any row is added.
                            int counter = System.Convert.ToInt32(topic.Tags[0]);
                            string server = topic.Tags[1];
                            string ipAddress = topic.Tags[2];
                            string description = topic.Tags[3];

                            // The row's column order differs from the tag order: IP address comes
                            // first, then server, description and the function response.
                            Row serverFunctionRow = OfficeApiUtil.AddRowToTable(table, new string[] { ipAddress, server, description, topic.Response, }, new HorizontalAlignmentType[]{HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified, HorizontalAlignmentType.Justified }, PciEvidence._defaultFontName, 22, false, false, cellWidths);
                            OfficeApiUtil.SetCellTextBoldness(serverFunctionRow, 0, true);
                            try
                            {
                                // The function cell is rebuilt with one paragraph per line of the
                                // response, split on Environment.NewLine. Example: "Web" and "DNS"
                                // on two lines become two paragraphs in the cell.
                                Cell otherCell = (Cell)serverFunctionRow.Content[3];
                                otherCell.Content.Clear();
                                string[] lines = topic.Response.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);

                                foreach (string line in lines)
                                {
                                    Independentsoft.Office.Word.Paragraph newItemParagraph = OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                                    otherCell.Content.Add(newItemParagraph);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            // A server with no compensating control entry is never colored and
                            // never sets invalidFunctionUsage, whatever its response holds.
                            if (compensatingControlDictionary.ContainsKey(counter))
                            {
                                Topic compensatingControlTopic = compensatingControlDictionary[counter];
                                // A null or empty response on the compensating entry turns the
                                // function cell red and switches the closing paragraph to the red
                                // warning.
                                if (String.IsNullOrEmpty(compensatingControlTopic.Response))
                                {
                                    invalidFunctionUsage = true;
                                    OfficeApiUtil.SetCellTextColor(serverFunctionRow, 3, System.Drawing.Color.Red);
                                }
                                else
                                {
                                    try
                                    { 
                                        hasCompensatingControls = true;
                                        // One superscript asterisk run is created, and the
                                        // function cell is rebuilt again from the response so that
                                        // this run follows each of its lines.
                                        Independentsoft.Office.Word.Run compensatingControlMark = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22, false, false);
                                        compensatingControlMark.VerticalAlignment = VerticalAlignment.Superscript;
                                        Cell otherCell = (Cell)serverFunctionRow.Content[3];
                                        otherCell.Content.Clear();
                                        string[] lines = topic.Response.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                                        foreach (string line in lines)
                                        {
                                            Independentsoft.Office.Word.Paragraph newItemParagraph = new Independentsoft.Office.Word.Paragraph();

                                            Independentsoft.Office.Word.Run linesRun = OfficeApiUtil.CreateRun(line, PciEvidence._defaultFontName, 22, false, false);
                                            newItemParagraph.Add(linesRun);
                                            newItemParagraph.Add(compensatingControlMark);

                                            otherCell.Content.Add(newItemParagraph);
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            // The table is styled and added only after all categories are read, and it keeps its
            // heading row even when no topic qualifies.
            PciEvidence.ApplyBlueTableStyle(table);
            doc.Body.Add(table);

            OfficeApiUtil.AddEmptyParagraph(doc);
            if (hasCompensatingControls)
            {
                OfficeApiUtil.
                AddParagraph(doc, "* See Compensating Control Worksheet ", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
            // The compliance paragraph is written whenever no cell was colored red, which includes
            // the case where no compensating entry exists at all.
            if (!invalidFunctionUsage)
            {
                OfficeApiUtil.
                AddParagraph(doc, "All servers identified in the Cardholder Data Environment are configured to perform one primary function.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "One or more servers are configured to serve more than one function (role) within the Cardholder Data Environment. If a server's configuration within the Cardholder Data Environment is deemed inappropriate, further action should be taken to ensure the situation is remediated.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
            }
        }

    } // END OF CLASS - 2_2_1
}
