/*
 * Writes the evidence-report section for requirement 2.2.3: a bookmark, a heading, a bordered
 * requirement block and an explanation, then a table of insecure listening ports with the security
 * features recorded for each one. Rows come from topics in the categories with id c_insecureproto1
 * of the first survey titled PciConstants.TITLE_VERIFYQ. Each topic is joined to a scan record in
 * ad by the computer id in its first tag. A row with no recorded features gets red text in its
 * features cell, sets hasIssues to true and sets areMitigated to false, and the caller sees these
 * changes through ref.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;

    class Section2_2_3
    {
        private static string category = "Section2_2_3";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Returns after the explanation paragraph when the survey is missing, so no table is
        /// written. Otherwise the table is always added, even when no topic qualifies and it holds
        /// only the header.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.2.1.3", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.2.1.3 - Implement additional security features for any required services, protocols, or daemons that are considered to be insecure"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> blockParagraphs = new List<Paragraph>(); // add in the requirement paragraphs
            blockParagraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.2.3"),
                IL8NHelper._getstring(category, "S3", "Implement additional security features for any required services, protocols, or daemons that are considered to be insecure."), Maincategory));

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, blockParagraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Some protocols have been flagged as inherently insecure. The following lists those protocols along with additional security features."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            if (survey == null)
            {
                return;
            }
            Table inputTable = OfficeWordAPIUtil.BasicTable();

            // The widths add up to 100, and the widest share goes to the security-features text.
            int[] colWidthArr = new int[4] { 20, 25, 20, 35 };

            Cell header1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "IP Address"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[0], "center");
            Cell header2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Server Name"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[1], "center");
            Cell header3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Listening Protocols"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[2], "center");
            Cell header4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Security Features"), HorizontalAlignmentType.Center, true, false, false, colWidthArr[3], "center");

            Row headingRow = new Row();
            headingRow.Add(header1);
            headingRow.Add(header2);
            headingRow.Add(header3);
            headingRow.Add(header4);

            OfficeWordAPIUtil.AddHeaderRowToTable(inputTable, headingRow);
            OfficeWordAPIUtil.RowAddMargin(headingRow);

            List<Category> categoryList = SurveyHelper.GetCategoryWithId(survey, "c_insecureproto1");

            foreach (Category cat in categoryList)
            {
                // Reset for each category, so the blanking of a repeated IP and hostname below
                // works only among one category's topics.
                string previousIP = string.Empty;
                foreach (Topic topic in cat.Topics)
                {
                    // At least three tags are needed for the computer id, port and protocol reads
                    // below.
                    if (topic.Tags != null && topic.Tags.Count > 2)
                    {
                        bool populatedSecurityFeatures = false;
                        string computerId = topic.Tags[0];
                        SqlScanRecord scan = ad.GetScanRecordById(computerId);
                        if (scan == null)
                        {
                            // A topic whose computer id has no scan record produces no row and
                            // leaves previousIP unchanged.
                            continue;
                        }
                        string port = topic.Tags[1];
                        string protocol = topic.Tags[2];
                        string responseText = IL8NHelper._getstring(category, "S9", "No additional security features");
                        // An empty response, or NO in any casing, keeps the default text and
                        // leaves the row flagged. Any other text counts as recorded security
                        // features.
                        if (!string.IsNullOrEmpty(topic.Response) && topic.Response.ToUpper() != "NO")
                        {
                            responseText = topic.Response;
                            populatedSecurityFeatures = true;
                        }

                        string ip = scan.ip;
                        string hostname = scan.hostname;
                        // Example: three consecutive topics on the same host show the IP and
                        // hostname only on the first row and leave those cells blank on the next
                        // two. A topic for another host in between makes the next row show them
                        // again.
                        if (scan.ip == previousIP)
                        {
                            ip = string.Empty;
                            hostname = string.Empty;
                        }

                        Cell a = OfficeWordAPIUtil.CreateCell(ip, HorizontalAlignmentType.Center, false, false, false, colWidthArr[0], "");
                        Cell b = OfficeWordAPIUtil.CreateCell(hostname, HorizontalAlignmentType.Center, false, false, false, colWidthArr[1], "");
                        // Every port is shown with the suffix /tcp.
                        Cell c = OfficeWordAPIUtil.CreateCell(port + "/tcp", HorizontalAlignmentType.Center, false, false, false, colWidthArr[2], "");
                        Cell d = OfficeWordAPIUtil.CreateCell(responseText, HorizontalAlignmentType.Center, false, false, false, colWidthArr[3], "");

                        Row curRow = new Row();
                        curRow.Add(a);
                        curRow.Add(b);
                        curRow.Add(c);
                        curRow.Add(d);

                        OfficeWordAPIUtil.AddRowToTable(inputTable, curRow);
                        // Only the features cell is coloured red, not the whole row.
                        if (!populatedSecurityFeatures)
                        {
                            OfficeWordAPIUtil.ColorCellText(d, "red");
                            hasIssues = true;
                            areMitigated = false;
                        }
                        // Updated from the scan record even when the cells were blanked, so the
                        // next comparison is still made against the real address.
                        previousIP = scan.ip;
                    }
                }
            }
            doc.Body.Add(inputTable);
        }
    }
}
