/*
 * Writes section 2.4 of the evidence report: a heading, the requirement 4 guidance block, a table
 * of wireless networks taken from the post-survey, and a warning when the wireless key was not
 * changed. It then appends subsection 2.4.1 through Section4_2. Each SSID_COMPANY topic becomes
 * one table row. Its Response says whether the network is connected, its first two tags give the
 * security type and whether it is secured, and a matching SSID_CDE topic tagged with the SSID
 * gives CDE use. A connected network with open or WEP security, or an unchanged key, sets
 * hasIssues and clears areMitigated. CheckCompliance repeats the rendering on a throwaway document
 * to obtain just those flags.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_4
{
    class Section4
    {
        private static string category = "Section4";
        private static string Maincategory = "Evidence Report";
        public static void CheckCompliance(List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {
            bool hasIssues2 =false;
            bool areMitigated2 = true;
            AddReportSection(new WordDocument(), surveys, sa, na, ref hasIssues2, ref areMitigated2);
            hasIssues |= hasIssues2;
            // areMitigated is cleared only when this section reported an issue without mitigation,
            // and a section with no issues leaves it as it was.
            areMitigated &= (!hasIssues2 || areMitigated2);
        }
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {
            bool hasIssues = false, areMitigated = true;
            AddReportSection(doc, surveys, sa, na, ref hasIssues, ref areMitigated);
        }

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {
            #region 2.4 Title
            OfficeWordAPIUtil.AddBookmark("Section2.4", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.4 - Encrypt transmission of cardholder data across open, public networks"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            #endregion

            #region 2.4 Guidance
            List<Paragraph> reqGuide = new List<Paragraph>();
            Paragraph req = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "4"), IL8NHelper._getstring(category, "S3", "Encrypt transmission of cardholder data across open, public networks."), Maincategory);
            reqGuide.Add(req);
            reqGuide.Add(new Paragraph());
            Paragraph guide = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Sensitive information must be encrypted during transmission over networks that are easily accessed by malicious individuals. Misconfigured wireless networks and vulnerabilities in legacy encryption and authentication protocols continue to be targets of malicious individuals who exploit these vulnerabilities to gain privileged access to cardholder data environments."), Maincategory);
            reqGuide.Add(guide);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqGuide);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            #endregion 2.4 Guidance

            #region 4.1 Tables

            // Indexing with [0] requires at least one survey with the post-survey title in the
            // list.
            Survey.Model.Survey connectedWirelessSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_POSTQ)[0];
            //we should only have one "Connected wireless networks" question
            List<Topic> wl = SurveyHelper.GetTopicWithId(connectedWirelessSurvey, "SSID_COMPANY");
            
            //"Connected wireless networks" results table
            Table table1 = OfficeWordAPIUtil.BasicTable();

            // Five equal widths, one per column, shared by header and data cells so the columns
            // line up.
            int[] cellWidths = new int[] { 20, 20, 20, 20, 20 };

            Cell tl1c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "SSID"), HorizontalAlignmentType.Center, true, false, false, cellWidths[0], "center");
            Cell tl1c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Secured"), HorizontalAlignmentType.Center, true, false, false, cellWidths[1], "center");
            Cell tl1c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Security"), HorizontalAlignmentType.Center, true, false, false, cellWidths[2], "center");
            Cell tl1c4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Used in CDE"), HorizontalAlignmentType.Center, true, false, false, cellWidths[3], "center");
            Cell tl1c5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Risk Level"), HorizontalAlignmentType.Center, true, false, false, cellWidths[4], "center");

            Row tr1c1 = new Row();
            tr1c1.Add(tl1c1);
            tr1c1.Add(tl1c2);
            tr1c1.Add(tl1c3);
            tr1c1.Add(tl1c4);
            tr1c1.Add(tl1c5);
            OfficeWordAPIUtil.AddHeaderRowToTable(table1, tr1c1, 0);
            OfficeWordAPIUtil.RowAddMargin(tr1c1);

            // With no topics, a single cell spanning all five columns (GridSpan 5) states that no
            // networks were detected, instead of leaving the table with only its header row.
            if (wl.Count < 1)
            {
                Row emptyTableRow = new Row();
                Cell emptyTableCell = new Cell();

                emptyTableCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "No wireless networks detected"), HorizontalAlignmentType.Center, false, true, false));
                emptyTableCell.GridSpan=5;
                emptyTableRow.Add(emptyTableCell);
                table1.Add(emptyTableRow);
            }
            else
            {
                foreach (Topic t in wl)
                {
                    string SSID = t.Name;
                    string risk = IL8NHelper._getstring(category, "S12", "N/A");

                    // Tags are read by position, so each SSID_COMPANY topic must carry at least
                    // two: the security type first and the secured answer second.
                    string security = t.Tags[0];
                    string secured = t.Tags[1];
                    string connect = t.Response;
                    // Finds the CDE answer by the SSID tag. Every listed network needs at least
                    // one such topic, or the [0] index fails.
                    Topic tCDE = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(connectedWirelessSurvey, "SSID_CDE", SSID)[0];
                    string cde = tCDE.Response;
                    bool isConnected = false;
                    bool hasRisk = false;
                    // The comparison is case-insensitive, so "Yes" and "YES" both count as
                    // connected.
                    if (connect.ToLower() == "yes")
                    {
                        isConnected = true;
                        // The substring tests run in this order, so a security text containing
                        // "open" is rated High before WEP is checked. For example, "WEP" gives
                        // Medium and "WPA2-Personal" falls through to Low. Only High and Medium
                        // mark the row as a risk.
                        if (security.ToLower().IndexOf("open") >= 0)
                        {
                            risk = IL8NHelper._getstring(category, "S13", "High");
                            hasRisk = true;
                        }
                        else if (security.ToLower().IndexOf("wep") >= 0)
                        {
                            risk = IL8NHelper._getstring(category, "S14", "Medium");
                            hasRisk = true;
                        }
                        else
                        {
                            risk = IL8NHelper._getstring(category, "S15", "Low");
                        }
                    }
                    else
                    {
                        // A disconnected network is shown as not used in the CDE, whatever its
                        // SSID_CDE answer was, and with no risk level.
                        cde = "No";
                        risk = IL8NHelper._getstring(category, "S12", "N/A");
                    }
                    // Values other than yes or no, in any case, are printed unchanged.
                    if (secured.ToLower() == "yes")
                        secured = IL8NHelper._getstring(category, "S16", "Yes");
                    else if (secured.ToLower() == "no")
                        secured = IL8NHelper._getstring(category, "S17", "No");
                    if (cde.ToLower() == "yes")
                        cde = IL8NHelper._getstring(category, "S16", "Yes");
                    else if(cde.ToLower() == "no")
                        cde = IL8NHelper._getstring(category, "S17", "No");
                    Cell tl2c1 = OfficeWordAPIUtil.CreateCell(SSID, HorizontalAlignmentType.Center, false, false, false, cellWidths[0], "");
                    Cell tl2c2 = OfficeWordAPIUtil.CreateCell(secured, HorizontalAlignmentType.Center, false, false, false, cellWidths[1], "");
                    Cell tl2c3 = OfficeWordAPIUtil.CreateCell(security, HorizontalAlignmentType.Center, false, false, false, cellWidths[2], "");
                    Cell tl2c4 = OfficeWordAPIUtil.CreateCell(cde, HorizontalAlignmentType.Center, false, false, false, cellWidths[3], "");
                    Cell tl2c5 = OfficeWordAPIUtil.CreateCell(risk, HorizontalAlignmentType.Center, false, false, false, cellWidths[4], "");

                    Row tr2 = new Row();
                    tr2.Add(tl2c1);
                    tr2.Add(tl2c2);
                    tr2.Add(tl2c3);
                    tr2.Add(tl2c4);
                    tr2.Add(tl2c5);
                    OfficeWordAPIUtil.AddRowToTable(table1, tr2, 1);
                    // Connected networks are shown in bold. Among them, only High or Medium risk
                    // rows turn red and count as an unmitigated issue.
                    if (isConnected)
                    {
                        OfficeWordAPIUtil.SetRowTextBoldness(tr2, true);
                        if (hasRisk)
                        {
                            OfficeWordAPIUtil.ColorRowText(tr2, "red");
                            hasIssues = true;
                            areMitigated = false;
                        }
                    }
                }
            }
            // The table goes into the body only after all of its rows are built.
            doc.Body.Add(table1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            #endregion


            #region 4.1 Question
            // Requires a survey with the pre-survey title containing a WIFI_KEYS_CHANGED topic.
            // Only an answer of NO, in any case, adds the red warning, and any other answer adds
            // nothing.
            Survey.Model.Survey survey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
            Topic changed = SurveyHelper.GetTopicWithId(survey, "WIFI_KEYS_CHANGED")[0];
            if (changed.Response.ToUpper() == "NO")
            {
                Paragraph para1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "The wireless key has not been changed since the latest high risk employee termination."), HorizontalAlignmentType.Center, true, false, false);
                OfficeWordAPIUtil.SetParagraphTextColor(para1, "red");
                doc.Body.Add(para1);
                hasIssues = true;
                areMitigated = false;
            }
            #endregion 4.1 Question
           
            // Subsection 2.4.1 is written into the same document, after the table and the key
            // warning.
            Section4Sub.Section4_2.AddReportSection(doc, surveys, na);

        }
    }
}
