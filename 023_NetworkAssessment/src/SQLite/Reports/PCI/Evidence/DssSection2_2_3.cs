/*
 * Adds the PCI DSS 2.2.3 evidence section to a Word document: a bookmark, a heading, the
 * requirement in a bordered block and an intro paragraph, followed by a table of insecure
 * protocols when a survey with the verify title is present. Table rows come from the topics of
 * every category with id "c_insecureproto1". Each topic's tags point to a scan record that
 * supplies the server IP and host name, and the topic's response supplies the security features.
 * Consecutive rows for the same IP inside one category leave the server columns blank, so a
 * server's protocols read as one group. The table gets the blue style and is appended last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Section 2.2.1.3: Implement additional security features for any required services,
    /// protocols, or daemons that are considered to be insecure.
    /// </summary>
    public static class DssSection2_2_3
    {
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.2.1.3", doc);

            OfficeApiUtil.AddParagraph(doc, "2.2.1.3 Implement additional security features for any required services, protocols, or daemons that are considered to be insecure", "Heading41", PciEvidence._defaultFontName);
            List<Paragraph> lstPCiRequirementText = new List<Paragraph>();
            lstPCiRequirementText.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.2.3", "Implement additional security features for any required services, protocols, or daemons that are considered to be insecure.", PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, lstPCiRequirementText);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc, "Some protocols have been flagged as inherently insecure. The following lists those protocols along with additional security features.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);

            NetworkAssessment.Survey.Model.Survey verifyqSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            // Without the verify survey, the heading, requirement and intro paragraph stay in the
            // document, but no table follows them.
            if (verifyqSurvey == null)
            {
                return;
            }

            Table tblInsecureProto = new Table(Independentsoft.Office.Word.StandardBorderStyle.Plain4_Accent1);
            tblInsecureProto.Width = new Width(TableWidthUnit.Pct, 100);
            tblInsecureProto.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            tblInsecureProto.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            tblInsecureProto.Layout = TableLayout.Autofit;
            // Column widths for the four header and data columns; they add up to 100, matching the
            // table's 100 percent width.
            int[] widths = { 20, 25, 20, 35 };
            Row hdrRow = OfficeApiUtil.AddRowToTable(tblInsecureProto, new string[] { "IP Address", "Server Name", "Listening Protocols", "Security Features" }, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false, widths);
            // Marks the header row to repeat at the top of each page when the table breaks across
            // pages.
            OfficeApiUtil.AddTableHeadingRowRepeat(hdrRow);

            List<NetworkAssessment.Survey.Model.Category> insecureProtos = SurveyHelper.GetCategoryWithId(verifyqSurvey, "c_insecureproto1");
            foreach (NetworkAssessment.Survey.Model.Category c1 in insecureProtos)
            {
                // Holds the IP of the previous row, so it resets for each category and grouping
                // never crosses category boundaries.
                string ipaddress = string.Empty;
                foreach (Topic t in c1.Topics)
                {
                    // Topics need at least three tags: [0] the scan record id, [1] the protocol
                    // and [2] the service name. Any other topic adds no row.
                    if (t.Tags != null && t.Tags.Count > 2)
                    {
                        bool hasSecureResponse = false;
                        string answerVerifyQid = t.Tags[0];

                        SqlScanRecord scan = ad.GetScanRecordById(answerVerifyQid);
                        string protocol = t.Tags[1];
                        string serviceName = t.Tags[2];

                        string securityFeatures = "No additional security features";
                        // A null, empty or "No" response (checked in any letter case) keeps the
                        // default text and leaves hasSecureResponse false. For example, "no"
                        // becomes "NO" and counts as no features.
                        if (!string.IsNullOrEmpty(t.Response) && t.Response.ToUpper() != "NO")
                        {
                            securityFeatures = t.Response;
                            hasSecureResponse = true;
                        }

                        string serverIp = scan.ip;
                        string serverName = scan.hostname;
                        // When two topics in a row resolve to the same IP, the second row leaves
                        // IP and name blank, so the server appears only on its first row.
                        if (scan.ip == ipaddress)
                        {
                            serverIp = string.Empty;
                            serverName = string.Empty;
                        }

                        // The protocol tag is shown with "/tcp" appended, so a tag of "23" appears
                        // as "23/tcp".
                        Row nRow = OfficeApiUtil.AddRowToTable(tblInsecureProto, new string[] { serverIp, serverName, protocol + "/tcp", securityFeatures }, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false, widths);
                        if (!hasSecureResponse)
                        {
                            // Column index 3 is "Security Features"; a row with no stated features
                            // has that cell coloured red.
                            OfficeApiUtil.SetCellTextColor(nRow, 3, System.Drawing.Color.Red);
                        }

                        // Updated after the row is added, so the comparison above always looks at
                        // the previous row's IP.
                        ipaddress = scan.ip;
                    }
                }
            }

            PciEvidence.ApplyBlueTableStyle(tblInsecureProto);
            doc.Body.Add(tblInsecureProto);
        }
    }
}
