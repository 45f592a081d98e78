/*
 * Writes one evidence subsection into a Word document about permitting only established
 * connections into the network. It adds a bookmark, a heading and a bordered requirement block. If
 * both the verification survey and the compensating controls worksheet are present, it collects
 * each firewall or router component's stateful-inspection answer and shows them in a two-column
 * table. A closing paragraph then reports compliance, an uncompensated problem in red, or a
 * problem with the worksheet text quoted. The ref flags let the caller gather results across
 * sections: hasIssues is only ever set to true here, and areMitigated is only ever lowered.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using SG = NetworkAssessment.Survey.Util.SurveyHelper;
using PC = NetworkAssessment.Survey.Builders.PCI.PciConstants;
using NetworkAssessment.Survey.Model;
using OU = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{

    class Section1_3_6
    {
        static string category = "Section1_3_6";
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Writes the section into doc and may set hasIssues to true or areMitigated to false;
        /// neither flag is reset. The surveys list is searched by title, and ad is not read.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            OU.AddBookmark("Section2.1.2.4", doc);
            OU.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.2.4 - Permit only \"established\" connections into the network"), "Heading 2");
            OU.AddEmptyParagraph(doc);
            List<Paragraph> pl = new List<Paragraph>();
            var p1 = OU.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.3.5"), IL8NHelper._getstring(category, "S3", "Permit only \"established\" connections into the network."), Maincategory);
            pl.Add(p1);
            OU.AddBorderedTextBlock(doc, pl);
            OU.AddEmptyParagraph(doc);

            var verifySurvey = SG.GetFirstSurveyWithTitle(surveys, PC.TITLE_VERIFYQ);
            var cwSurvey = SG.GetFirstSurveyWithTitle(surveys, PC.TITLE_COMPENSATINGCONTROLSWORKSHEET);

            // Returning here leaves the heading and requirement block in the document but adds no
            // table or conclusion text.
            if (verifySurvey == null || cwSurvey == null)
            {
                return;
            }

            // the first worksheet answer decides whether compensating controls are in place
            bool hasCompensatingControl = false;
            string compensatingControlText = string.Empty;
            foreach (var ct in SG.GetTopicWithId(cwSurvey, "CCW_1_3_6"))
            {
                // A null or empty response counts as no compensating control. If the worksheet has
                // no CCW_1_3_6 topic, the flag stays false and the text stays empty.
                hasCompensatingControl = !string.IsNullOrEmpty(ct.Response);
                compensatingControlText = ct.Response;
                break;
            }

            List<Topic> configTopics = SG.GetTopicWithId(verifySurvey, "CDEFWCFG");
            Dictionary<string, string> statefulByComponent = new Dictionary<string, string>();
            foreach (var config in configTopics)
            {
                // Components answered anything but no, in any letter case, are looked up by their
                // first tag in the stateful follow-up topics.
                if (config.Response.ToUpper() != "NO")
                {
                    string componentName = config.Tags[0];
                    List<Topic> statefulTopics = SG.GetTopicOrFollowupTopicWithIdAndTag(verifySurvey, "CDEFWCFG-STATEFUL", componentName);
                    // The first answer per component name wins, so later duplicate tags are
                    // ignored.
                    if (!statefulByComponent.ContainsKey(componentName))
                    {
                        statefulByComponent.Add(componentName, statefulTopics[0].Response);
                    }
                }
            }

            if (statefulByComponent.Count > 0)
            {
                var t = OU.BasicTable();
                int[] widths = { 34, 33 };
                var c1 = OU.CreateCell(IL8NHelper._getstring(category, "S4", "System Component Name"), bold: true, width: widths[0]);
                var c2 = OU.CreateCell(IL8NHelper._getstring(category, "S5", "Stateful Inspection Activated?"), bold: true, width: widths[1]);
                var r1 = new Row();
                r1.Add(c1); r1.Add(c2);
                OU.AddHeaderRowToTable(t, r1);
                OU.RowAddMargin(r1);
                OU.CreateRowWithAligment(r1, "center");

                bool hasStatelessConfig = false;
                foreach (var entry in statefulByComponent)
                {
                    // A null stateful answer leaves the component out of the table and out of the
                    // stateless check.
                    if (entry.Value == null)
                    {
                        continue;
                    }
                    // For example, a component with the stateful answer "no" sets the flag, while
                    // "Yes" or any other text does not.
                    if (entry.Value.ToUpper() == "NO")
                    {
                        hasStatelessConfig = true;
                    }
                    var cc1 = OU.CreateCell(entry.Key, width: widths[0]);
                    var cc2 = OU.CreateCell(entry.Value, width: widths[1]);
                    var rr = new Row();
                    rr.Add(cc1); rr.Add(cc2);
                    OU.AddRowToTable(t, rr);
                }

                doc.Body.Add(t);
                OU.AddEmptyParagraph(doc);
                if (hasStatelessConfig)
                {
                    if (!hasCompensatingControl)
                    {
                        var warning = OU.CreateParagraph(IL8NHelper._getstring(category, "S6", "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic. Further action should be taken to ensure the situation is remediated."), bold: true, italic: true);
                        OU.SetParagraphTextColor(warning, "red");
                        doc.Body.Add(warning);
                    }
                    else
                    {
                        OU.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic.  However, the following compensating controls are in place:"), bold: true);
                        OU.AddEmptyParagraph(doc);
                        OU.AddParagraph(doc, compensatingControlText);
                    }
                    hasIssues = true;
                    // With no compensating control this lowers areMitigated; with one, it keeps
                    // whatever the caller passed in.
                    areMitigated = areMitigated && hasCompensatingControl;
                }
                else
                {
                    OU.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "In compliance with the relevant policies and procedures, all routers and firewalls are configured to ensure that only \"established\" connections are allowed into the Cardholder Data Environment network."), bold: true);
                }
            }
            else
            {
                // This branch is reached when every configuration answer was no or no topics
                // exist, so no table is written.
                OU.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "No configurations available."), italic: true);
            }
        }
    }
}
