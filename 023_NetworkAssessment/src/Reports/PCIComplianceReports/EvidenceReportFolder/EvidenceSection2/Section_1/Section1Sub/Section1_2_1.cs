/*
 * Builds the evidence section for requirement 1.2.1 in a Word document: a bookmark and heading, a
 * bordered block of requirement, testing and guidance text, then findings drawn from two surveys.
 * Firewall topics in the verification survey are split by whether their response is "NO". Each
 * "NO" firewall is listed in red. Each other firewall gets a table row showing its explicit
 * inbound and outbound deny answers. A deny answer of "NO" is looked up by firewall tag in the
 * compensating-control survey: a non-empty compensating response marks the cell with a superscript
 * asterisk and a footnote, otherwise the cell text turns red. The caller's hasIssues and
 * areMitigated flags are passed by ref; this method can only set hasIssues to true and can only
 * clear areMitigated.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;

using NetworkAssessment.IL8N;
using System.Linq;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    class Section1_2_1
    {
        /// <summary>
        /// Key group passed to IL8NHelper._getstring together with an entry key such as "S1" for
        /// every localized string in this section.
        /// </summary>
        private static string category = "Section1_2_1";
        private static string Maincategory = "Evidence Report";
        public static void AddReportSection(WordDocument doc,
                 List<Survey.Model.Survey> surveys,
                ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.1.2.1", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.2.1 - Restrict inbound and outbound to that which is necessary for the cardholder data environment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // These paragraphs are drawn together inside one bordered block; the empty Paragraph
            // objects between them serve as blank-line spacers.
            List<Paragraph> innerSectionParagraphs = new List<Paragraph>();
            Paragraph req = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.2.1"), IL8NHelper._getstring(category, "S3", "Restrict inbound and outbound traffic to that which is necessary for the cardholder data environment, and specifically deny all other traffic."), Maincategory);
            Paragraph testingInstruction1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S4", "1.2.1.a"), IL8NHelper._getstring(category, "S5", "Examine firewall and router configuration standards to verify that they identify inbound and outbound traffic necessary for the cardholder data environment."), Maincategory);
            Paragraph testingInstruction2 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S6", "1.2.1.b"), IL8NHelper._getstring(category, "S7", "Examine firewall and router configurations to verify that inbound and outbound traffic is limited to that which is necessary for the cardholder data environment."), Maincategory);
            Paragraph guidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S8", "This requirement is intended to prevent malicious individuals from accessing the entity's network via unauthorized IP addresses or from using services, protocols, or ports in an unauthorized manner (for example, to send data they've obtained from within your network out to an untrusted server.) Implementing a rule that denies all inbound and outbound traffic that is not specifically needed helps to prevent inadvertent holes that would allow unintended and potentially harmful traffic in or out."), Maincategory);

            innerSectionParagraphs.Add(req);
            innerSectionParagraphs.Add(new Paragraph());
            innerSectionParagraphs.Add(testingInstruction1);
            innerSectionParagraphs.Add(new Paragraph());
            innerSectionParagraphs.Add(testingInstruction2);
            innerSectionParagraphs.Add(new Paragraph());
            innerSectionParagraphs.Add(guidance);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, innerSectionParagraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Our company employs standards and practices that ensure only necessary traffic inbound and outbound is allowed to the cardholder data environment (CDE)."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both surveys are required; if either is missing, the section ends after the
            // introductory text and leaves hasIssues and areMitigated as the caller passed them.
            Survey.Model.Survey surveyVerifyPace = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            Survey.Model.Survey surveyCompensatingControl = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (surveyVerifyPace == null || surveyCompensatingControl == null)
            {
                return;
            }

            // Each CDEFWCFG topic stands for one firewall, identified by its first tag. ToUpper
            // makes the check case-insensitive, so "no" and "No" also land in noSet. Any other
            // response, including an empty one, goes to yesSet.
            List<Topic> verifyTopics = SurveyHelper.GetTopicWithId(surveyVerifyPace, "CDEFWCFG");

            List<string> noSet = new List<string>();
            List<string> yesSet = new List<string>();

            foreach (var surveyTopic in verifyTopics)
            {
                if (surveyTopic.Response.ToUpper() == "NO")
                {
                    noSet.Add(surveyTopic.Tags[0]);
                }
                else
                {
                    yesSet.Add(surveyTopic.Tags[0]);
                }
            }

            // A firewall whose configuration could not be examined has no compensating lookup, so
            // areMitigated is cleared outright whatever it was before.
            if (noSet.Count > 0)
            {
                hasIssues = true;
                areMitigated = false;

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "We were unable to examine the firewall configurations of the following devices:"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (string fw in noSet)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, fw, 0, true, "red");
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (yesSet.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "The following firewall configurations were examined for outbound and inbound deny rules:"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The three column widths add up to 100 and are reused below for the data cells,
                // so header and body columns line up.
                Table configTable = OfficeWordAPIUtil.BasicTable();
                int[] innerTableColumnWidths = { 34, 33, 33 };

                Cell firewallTopicCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Firewall"), HorizontalAlignmentType.Center, true, false, false, innerTableColumnWidths[0]);
                Cell denyInTopicCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Explicit Deny Inbound Rule"), HorizontalAlignmentType.Center, true, false, false, innerTableColumnWidths[1]);
                Cell denyOutTopicCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Explicit Deny Outbound Rule"), HorizontalAlignmentType.Center, true, false, false, innerTableColumnWidths[2]);

                Row headerRow = new Row();
                headerRow.Add(firewallTopicCell);
                headerRow.Add(denyInTopicCell);
                headerRow.Add(denyOutTopicCell);

                var headRow = OfficeWordAPIUtil.AddHeaderRowToTable(configTable, headerRow, 0);
                OfficeWordAPIUtil.RowAddMargin(headRow);

                // Both dictionaries are keyed by firewall tag. CCW_1_2_1_b topics feed the inbound
                // map and CCW_1_2_1_a topics feed the outbound map. Topics without tags are
                // skipped, and for a repeated tag only the first topic is kept.
                Dictionary<string, Topic> compensatingInputs = new Dictionary<string, Topic>();
                Dictionary<string, Topic> compensatingOutputs = new Dictionary<string, Topic>();
                List<Topic> compensatingsList = SurveyHelper.GetTopicOrFollowupTopicWithId(surveyCompensatingControl, "CCW_1_2_1_b");
                foreach (var comp in compensatingsList)
                {
                    if (comp.Tags != null && comp.Tags.Count > 0)
                    {
                        string fwIP = comp.Tags[0];
                        if (!compensatingInputs.ContainsKey(fwIP))
                        {
                            compensatingInputs.Add(fwIP, comp);
                        }
                    }
                }
                compensatingsList = SurveyHelper.GetTopicOrFollowupTopicWithId(surveyCompensatingControl, "CCW_1_2_1_a");
                foreach (var comp in compensatingsList)
                {
                    if (comp.Tags != null && comp.Tags.Count > 0)
                    {
                        string fwIP = comp.Tags[0];
                        if (!compensatingOutputs.ContainsKey(fwIP))
                        {
                            compensatingOutputs.Add(fwIP, comp);
                        }
                    }
                }

                // Records whether any asterisk was placed, so the footnote line is written once,
                // after the table.
                bool subtextNeeded = false;
                // Walks verifyTopics again with the same not-"NO" test that filled yesSet. Topics
                // with an empty tag are skipped, so a yesSet made up only of empty tags yields a
                // table with just the header row.
                foreach (var surveyTopic in verifyTopics)
                {
                    if (surveyTopic.Response.ToUpper() != "NO")
                    {
                        string fwIP = surveyTopic.Tags[0];
                        if (fwIP == "")
                            continue;
                        // The DENYIN and DENYOUT follow-up topics are matched on the same firewall
                        // tag. Only the first match's response is shown in the row.
                        List<Topic> inboundDenyTopics = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(surveyVerifyPace, "CDEFWCFG-DENYIN", fwIP);
                        List<Topic> outboundDenyTopics = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(surveyVerifyPace, "CDEFWCFG-DENYOUT", fwIP);

                        string inDeny = inboundDenyTopics[0].Response;
                        string outDeny = outboundDenyTopics[0].Response;

                        Cell firewallCell = OfficeWordAPIUtil.CreateCell(fwIP, HorizontalAlignmentType.Center, false, false, false, innerTableColumnWidths[0]);
                        Cell innerCell = OfficeWordAPIUtil.CreateCell(inDeny, HorizontalAlignmentType.Center, false, false, false, innerTableColumnWidths[1]);
                        Cell outerCell = OfficeWordAPIUtil.CreateCell(outDeny, HorizontalAlignmentType.Center, false, false, false, innerTableColumnWidths[2]);

                        // Cells are added in the order firewall, inbound, outbound. The asterisk
                        // code below relies on this order when it reads row.Content[1] and
                        // row.Content[2].
                        Row row = new Row();
                        row.Add(firewallCell);
                        row.Add(innerCell);
                        row.Add(outerCell);
                        OfficeWordAPIUtil.AddRowToTable(configTable, row, 2);

                        // Example: inDeny "No" with a compensating inbound topic for this tag
                        // whose response is "ACL upstream" gives an asterisk, and areMitigated
                        // keeps its value. The same case with an empty response turns the cell red
                        // and sets areMitigated to false. hasIssues becomes true either way.
                        if (inDeny.ToUpper() == "NO")
                        {
                            bool inCompFound = false;
                            if (compensatingInputs.ContainsKey(fwIP))
                            {
                                Topic inTop = compensatingInputs[fwIP];
                                if (!string.IsNullOrEmpty(inTop.Response))
                                {
                                    inCompFound = true;
                                }
                            }

                            if (inCompFound)
                            {
                                subtextNeeded = true;
                                try
                                {
                                    // row.Content[1] is innerCell. The asterisk is added as a
                                    // superscript run to the cell's first paragraph; if that
                                    // fails, the error is logged and the report carries on without
                                    // the mark.
                                    Cell firewallCellXXX = (Cell)row.Content[1];
                                    Paragraph firewallCellContentsXXX = (Paragraph)firewallCellXXX.Content[0];
                                    Run runXXX = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                    runXXX.VerticalAlignment = VerticalAlignment.Superscript;
                                    firewallCellContentsXXX.Add(runXXX);
                                }
                                catch (Exception ex)
                                {
                                    ReportLogger.Log("Error adding text: " + ex.ToString());
                                }

                            }
                            else
                            {
                                OfficeWordAPIUtil.ColorCellText(innerCell, "red");
                            }

                            hasIssues = true;
                            // An AND, so one unmitigated deny finding keeps areMitigated false for
                            // all later firewalls.
                            areMitigated = areMitigated && inCompFound;
                        }

                        if (outDeny.ToUpper() == "NO")
                        {
                            bool outCompFound = false;
                            if (compensatingOutputs.ContainsKey(fwIP))
                            {
                                Topic outTop = compensatingOutputs[fwIP];
                                if (!string.IsNullOrEmpty(outTop.Response))
                                {
                                    outCompFound = true;
                                }
                            }

                            if (outCompFound)
                            {
                                subtextNeeded = true;
                                try
                                {
                                    // Same marking as inbound, but on row.Content[2], the outbound
                                    // cell; here an exception is swallowed without logging.
                                    Cell firewallCellXXX = (Cell)row.Content[2];
                                    Paragraph firewallCellContentsXXX = (Paragraph)firewallCellXXX.Content[0];
                                    Run runXXX = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                    runXXX.VerticalAlignment = VerticalAlignment.Superscript;

                                    firewallCellContentsXXX.Add(runXXX);
                                }
                                catch (Exception) { }
                            }
                            else
                            {
                                OfficeWordAPIUtil.ColorCellText(outerCell, "red");
                            }

                            hasIssues = true;
                            areMitigated = areMitigated && outCompFound;

                        }
                    }
                }


                // The table is appended only after every row is built, so it follows the
                // "examined" paragraph, and the footnote follows the table.
                doc.Body.Add(configTable);

                if (subtextNeeded)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "* See Compensating Control Worksheet"));
                }
            }
        }
    }
}
