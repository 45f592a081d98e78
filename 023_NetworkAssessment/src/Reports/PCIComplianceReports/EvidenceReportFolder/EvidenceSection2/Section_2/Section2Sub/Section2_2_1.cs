/*
 * Writes the PCI DSS 2.2.1 evidence, one primary function per server, into a Word document.
 * AddReportSection takes server rows from the server function identification worksheet survey. It
 * also takes topics with id CCW_2_2_1 from the compensating controls worksheet and keys them by
 * the computer id in each topic's first tag. Each server topic becomes a table row. When that
 * server's id has a compensating control topic, an empty response turns the function text red and
 * counts as a duplicate function, while a filled response adds a superscript asterisk. Those two
 * outcomes decide the footnote, the final summary paragraph and the caller's hasIssues and
 * areMitigated flags.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    class Section2_2_1
    {
        /// <summary>
        /// Category key for every IL8NHelper._getstring call in this class.
        /// </summary>
        private static string category = "Section2_2_1";
        /// <summary>
        /// Category label passed to the requirement and guidance paragraph builders.
        /// </summary>
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// surveys must contain a survey with the server function worksheet title, because element
        /// [0] of the title match list is taken below.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // The bookmark comes before the heading so that it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("Section2.2.1.1", doc);
            //add section heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2.1.1 - Implement only one primary function per server"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // create bordered text box with requirement and guidance pulled from the survey
            List<Paragraph> pciTextBox = new List<Paragraph>();
            Paragraph requirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.2.1"), IL8NHelper._getstring(category, "S3", "Implement only one primary function per server to prevent functions that require different security levels from co-existing on the same server. (For example, web servers, database servers, and DNS should be implemented on separate servers.)"), Maincategory);
            Paragraph guidanceParagraph = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "If server functions that need different security levels are located on the same server, the security level of the functions with higher security needs would be reduced due to the presence of the lower-security functions. Additionally, the server functions with a lower security level may introduce security weaknesses to other functions on the same server. By considering the security needs of different server functions as part of the system configuration standards and related processes, organizations can ensure that functions requiring different security levels don't co-exist on the same server."), Maincategory);

            pciTextBox.Add(requirementParagraph);
            pciTextBox.Add(new Paragraph());
            pciTextBox.Add(guidanceParagraph);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, pciTextBox);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //all other parsing
            Paragraph p = new Paragraph();
            // The intro sentence is built from three runs so that only the word RED is coloured
            // red; the closing period is a separate run and is not localized.
            Run r = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S5", "The following table lists all identified servers in the Cardholder Data Environment (CDE) along with their identified functions. The table lists all physical and virtual servers per requirements 2.2.1a (physical) and 2.2.1b (virtual). If a server is configured to perform more than one function, it is highlighted in "));
            p.Add(r);
            Run re = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S13", "RED"), false, false, false, "red");
            p.Add(re);
            Run r2 = OfficeWordAPIUtil.CreateRun(".");
            p.Add(r2);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey serverFunctionIdWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET)[0];
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 25, 25, 25, 25 }; //pct
            // Header cells use the same widths array as the data rows, so the columns align.
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "IP Address"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Server Name"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Server Details"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Server Function"), HorizontalAlignmentType.LEFT, true, false, false, columnWidths[3]);

            Row row1 = new Row();
            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);
            row1.Add(cell4);
            Row headerRow = OfficeWordAPIUtil.AddHeaderRowToTable(table, row1);
            OfficeWordAPIUtil.RowAddMargin(row1);
            OfficeWordAPIUtil.CreateRowWithAligment(row1,"center");

            // duplicateFunction becomes true only for a server whose compensating control response
            // is empty, and usedCompensatingControl only when that response is filled. Both start
            // false, so with no such matches the compliant summary is written and no footnote
            // appears.
            bool duplicateFunction = false;
            bool usedCompensatingControl = false;

            var compensatingControlsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            var compensatingControlTopicMap = new Dictionary<int, Topic>();
            // The null check lets the section run without a compensating controls worksheet. The
            // map then stays empty and no row is marked.
            if (compensatingControlsSurvey != null)
            {
                foreach (Topic topic in SurveyHelper.GetTopicWithId(compensatingControlsSurvey, "CCW_2_2_1"))
                {
                    if (topic.Tags.Count > 0)
                    {
                        try
                        {
                            // The first tag is parsed as the computer id; for example, tag "12"
                            // gives key 12. A tag that doesn't convert is logged and its topic
                            // skipped. If two topics share an id, the first one is kept.
                            var id = Convert.ToInt32(topic.Tags[0]);
                            if (!compensatingControlTopicMap.ContainsKey(id))
                            {
                                compensatingControlTopicMap.Add(id, topic);
                            }
                        }
                        catch (Exception ex)
                        {

                            ReportLogger.Log($"Error adding computer: {ex}");
                        }
                    }
                }
            }

            // Each category gets its own heading, but rows from every category go into the single
            // table created above. That table is appended only after the loop, so all the headings
            // come before it.
            foreach (Category c in serverFunctionIdWorksheetSurvey.Categories)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.Name,"Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (Topic t in c.Topics)
                {
                    // Only topics with at least four tags become rows. The tags are read by
                    // position as computer id, server name, IP and details. The id is converted
                    // before the row is added, so a bad id leaves no partial row.
                    if (t.Tags.Count > 3)
                    {
                        try
                        {
                            int computerId = Convert.ToInt32(t.Tags[0]);
                            string serverName = t.Tags[1];
                            string ip = t.Tags[2];
                            string serverDetails = t.Tags[3];

                            Cell cell1_1 = OfficeWordAPIUtil.CreateCell(ip, HorizontalAlignmentType.LEFT, false, false, false, columnWidths[0]);
                            Cell cell2_2 = OfficeWordAPIUtil.CreateCell(serverName, HorizontalAlignmentType.LEFT, false, false, false, columnWidths[1]);
                            Cell cell3_3 = OfficeWordAPIUtil.CreateCell(serverDetails, HorizontalAlignmentType.LEFT, false, false, false, columnWidths[2]);
                            Cell cell4_4 = OfficeWordAPIUtil.CreateCell(t.Response, HorizontalAlignmentType.LEFT, false, false, false, columnWidths[3]);

                            Row row1_1 = new Row();
                            row1_1.Add(cell1_1);
                            row1_1.Add(cell2_2);
                            row1_1.Add(cell3_3);
                            row1_1.Add(cell4_4);
                            OfficeWordAPIUtil.AddRowToTable(table, row1_1, 1);

                            //multi text in a cell stores spaces, so remove and apply agianst the work around way of doing it this way 
                            try
                            {
                                // The function cell was created from the whole response. Here it
                                // is emptied and refilled with one paragraph per
                                // Environment.NewLine-separated part, so each function sits on its
                                // own line; a line break that differs from Environment.NewLine is
                                // not split.
                                Cell cell44test = (Cell)(row1_1.Content[3]);
                                cell44test.Content.Clear();
                                string[] formparts = t.Response.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                foreach (string part in formparts)
                                {
                                    Paragraph cell4Paragraph = OfficeWordAPIUtil.CreateParagraph(part, HorizontalAlignmentType.LEFT);
                                    cell44test.Content.Add(cell4Paragraph);
                                }
                            }
                            catch (Exception ex3)
                            {
                            }


                            // A server with no entry in the map keeps plain text and changes
                            // neither flag.
                            if (compensatingControlTopicMap.ContainsKey(computerId))
                            {
                                Topic compensatingControlTopic = compensatingControlTopicMap[computerId];
                                // An empty or null compensating control response leaves the
                                // multi-function server unmitigated: the function text turns red
                                // and the failure summary will be chosen.
                                if (String.IsNullOrEmpty(compensatingControlTopic.Response))
                                {
                                    duplicateFunction = true;
                                    OfficeWordAPIUtil.ColorCellText(cell4_4, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                                else
                                {
                                    try
                                    {

                                        // A filled response means the server is covered by a
                                        // compensating control. The function cell is rebuilt with
                                        // a superscript asterisk after each line, pointing at the
                                        // footnote written after the table.
                                        usedCompensatingControl = true;

                                        Run r1 = OfficeWordAPIUtil.CreateRun("*");
                                        r1.VerticalAlignment = VerticalAlignment.Superscript;


                                        Cell cell44qlkjljl = (Cell)(row1_1.Content[3]);
                                        cell44qlkjljl.Content.Clear();
                                        string[] formparts = t.Response.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                        foreach (string part in formparts)
                                        {
                                            Paragraph cell44Paragraph = new Paragraph();
                                            Run cell4Run = OfficeWordAPIUtil.CreateRun(part);
                                            cell44Paragraph.Add(cell4Run);
                                            cell44Paragraph.Add(r1);

                                            cell44qlkjljl.Content.Add(cell44Paragraph);


                                        }

                                    }
                                    catch (Exception ex3)
                                    {
                                    }


                                    // hasIssues is still set to true, while areMitigated keeps
                                    // whatever value it had.
                                    hasIssues = true;
                                    areMitigated = areMitigated;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the error and continues with the next topic. An exception
                            // thrown after AddRowToTable leaves that row in the table.
                            ReportLogger.Log($"Error adding table: {ex}");
                        }
                    }
                }
            }

            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The footnote is written once, below the table, if any row received an asterisk.
            if (usedCompensatingControl)
            {
                
              OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "* See Compensating Control Worksheet "), HorizontalAlignmentType.LEFT);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            }

            // Example: three servers, one of them with an empty compensating control response, set
            // duplicateFunction and produce the red paragraph. If that response were filled
            // instead, the compliant sentence is written along with the footnote.
            if (!duplicateFunction)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "All servers identified in the Cardholder Data Environment are configured to perform one primary function."), HorizontalAlignmentType.LEFT, true);
            }
            else
            {
                Paragraph issuesParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "One or more servers are configured to serve more than one function (role) within the Cardholder Data Environment. If a server's configuration within the Cardholder Data Environment is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.LEFT, true, true);
                OfficeWordAPIUtil.SetParagraphTextColor(issuesParagraph, "red");
                doc.Body.Add(issuesParagraph);
                // These flags are also set here, so they match the red summary.
                hasIssues = true;
                areMitigated = false;
            }
        }
    }
}
