/*
 * Builds the evidence section for requirement 1.3.4, bookmarked as 2.1.2.3. It writes a
 * requirement block, then the outbound summary table, the system leakage, system controls and user
 * controls sections from the assessment data. It needs the compensating-control survey, whose
 * SYSLEAK, SYSMGMT and WEB topics are split by whether they carry a response. The user-controls
 * table and the FW1-EXPLICITOUT answers across all verification surveys then choose the closing
 * statement and decide how the caller's hasIssues and areMitigated flags change. One
 * OutBoundSecurityReportVariables instance is created and passed to each OutBoundSecurityReport
 * and ComplianceHelper call here.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word.Tables;


namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    class Section1_3_5
    {
        /// <summary>
        /// Key group passed to IL8NHelper._getstring with an entry key for each localized string in
        /// this section.
        /// </summary>
        private static string category = "Section1_3_5";
        private static string Maincategory = "Evidence Report";
        public static void AddReportSection(WordDocument doc, 
            List<Survey.Model.Survey> surveys, SecurityAssessment data, IReportStyle _reportStyle, 
            ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.1.2.3", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.2.3 - Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> innerSectionParagraphs = new List<Paragraph>();
            Paragraph req = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.3.4"), IL8NHelper._getstring(category, "S3", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet."), Maincategory);

            innerSectionParagraphs.Add(req);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, innerSectionParagraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Without the compensating-control survey, the section stops after the requirement
            // block and leaves both flags unchanged.
            Survey.Model.Survey surveyCompensatingControl = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (surveyCompensatingControl == null)
            {
                return;
            }

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Connection tests from inside the CDE were performed to unknown destination IP addresses to ensure proper firewall settings."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Runs on data before any of the calls below that take data, so the summary and
            // section output is based on this survey.
            data.BuildSummaryInfo(surveyCompensatingControl);
            OutBoundSecurityReport.OutBoundSecurityReportVariables outReportVariableCache = new OutBoundSecurityReport.OutBoundSecurityReportVariables();
            OutBoundSecurityReport.AddSummaryTable(doc, data, IL8NHelper._getstring(category, "S5", "This section is designed to point out issues that were detected while performing the PCI assessment.  The tests perform checks for outbound vulnerabilities.  This includes issues found in the areas of system leakage, system control, and user control."), outReportVariableCache);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Topic> systemLeakageOutboundIssues = new List<Topic>();
            List<Topic> systemControlOutboundIssues = new List<Topic>();
            List<Topic> webServerOutboundIssues = new List<Topic>();
            List<Topic> systemLeakageCompensatingIssues = new List<Topic>();
            List<Topic> systemControlCompensatingIssues = new List<Topic>();
            List<Topic> webControlCompensatingIssues = new List<Topic>();

            // For each of the three topic groups, a topic with a non-empty response goes to the
            // matching *OutboundIssues list, and an empty one goes to the matching
            // *CompensatingIssues list.
            List<Topic> topics = SurveyHelper.GetTopicWithId(surveyCompensatingControl, "CCW_1_3_5_SYSLEAK");
            foreach (var topic in topics)
            {
                bool hasResponse = !string.IsNullOrEmpty(topic.Response);
                if (hasResponse)
                {
                    systemLeakageOutboundIssues.Add(topic);
                }
                else
                {
                    systemLeakageCompensatingIssues.Add(topic);
                }
            }

            topics = SurveyHelper.GetTopicWithId(surveyCompensatingControl, "CCW_1_3_5_SYSMGMT");
            foreach (var topic in topics)
            {
                bool hasResponse = !string.IsNullOrEmpty(topic.Response);
                if (hasResponse)
                {
                    systemControlOutboundIssues.Add(topic);
                }
                else
                {
                    systemControlCompensatingIssues.Add(topic);
                }
            }

            topics = SurveyHelper.GetTopicWithId(surveyCompensatingControl, "CCW_1_3_5_WEB");
            foreach (var topic in topics)
            {
                bool hasResponse = !string.IsNullOrEmpty(topic.Response);
                if (hasResponse)
                {
                    webServerOutboundIssues.Add(topic);
                }
                else
                {
                    webControlCompensatingIssues.Add(topic);
                }
            }

          
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Outbound Issues
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "System Protocol Leakage"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OutBoundSecurityReport.AddSystemLeakageSection(doc, data, outReportVariableCache);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "System Controls"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OutBoundSecurityReport.AddSystemControlsSection(doc, data, outReportVariableCache);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //User Control

            Table userControlTable = ComplianceHelper.AddUserControlsSection(doc, data, _reportStyle, Survey.Model.Survey.InFormModule.PCI, outReportVariableCache);
            // The user-controls table is appended right after the system controls section.
            doc.Body.Add(userControlTable);

            // True when the user-controls table holds more than one content item, that is,
            // anything beyond its first element.
            bool hasUsers = (userControlTable.Content.Count > 1) ? true : false;
            // Starts true and is set to false as soon as any FW1-EXPLICITOUT topic in any
            // verification survey answers "NO", case-insensitively. The break leaves only the
            // inner loop, but nothing sets the value back to true. With no verification surveys it
            // stays true.
            bool hasOutboundIssues = true;
            var verify = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            foreach (Survey.Model.Survey surv in verify)
            {
                foreach (Topic top in SurveyHelper.GetTopicWithId(surv, "FW1-EXPLICITOUT"))
                {
                    if (top.Response.ToUpper() == "NO")
                    {
                        hasOutboundIssues = false; break;
                    }
                }
            }

            // Only two combinations write a closing statement: users with a "NO" answer, or no
            // users with no "NO" answer. The other two combinations write nothing more and leave
            // both flags unchanged.
            if (hasUsers && (hasOutboundIssues == false))
            {
                // With no responses in any of the three groups, the red warning is written,
                // hasIssues is set, and areMitigated keeps its incoming value.
                if (systemControlOutboundIssues.Count == 0 &&
                    systemLeakageOutboundIssues.Count == 0 &&
                    webServerOutboundIssues.Count == 0)
                {
                    Paragraph textParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "One or more system component configurations have been identified as permitting unauthorized outbound traffic from the cardholder data environment to the Internet. Further action should be taken to ensure the situation is remediated. "), HorizontalAlignmentType.Center, true, true, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(textParagraph, "red");
                    doc.Body.Add(textParagraph);
                    hasIssues = true;
                    areMitigated = areMitigated;
                }
                else
                {

                    // Example: users are present, one FW1-EXPLICITOUT is "NO", and a SYSLEAK topic
                    // has the response "proxy filtering". Then "proxy filtering" is listed under
                    // this paragraph, hasIssues becomes true and areMitigated becomes false.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "One or more system component configurations have been identified as permitting unauthorized outbound traffic from the cardholder data environment to the Internet.  However, the following compensating controls are in place: "), HorizontalAlignmentType.Center, true, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    List<Topic> compensatingTopics = new List<Topic>();

                    // Responses are listed in the order web, system leakage, system control.
                    compensatingTopics.AddRange(webServerOutboundIssues);
                    compensatingTopics.AddRange(systemLeakageOutboundIssues);
                    compensatingTopics.AddRange(systemControlOutboundIssues);


                    foreach (Topic topic in compensatingTopics)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, topic.Response, 0);

                    }

                    hasIssues = true;
                    areMitigated = false;
                }
            }
            else if (!hasUsers && hasOutboundIssues)
            {
                // Reached only when the user-controls table has no rows beyond its first and no
                // verification answer was "NO"; the flags are left untouched.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Any outbound traffic from the cardholder data environment of the Internet is explicitly authorized in compliance with the relevant policies and procedures."), HorizontalAlignmentType.Center, true, false, false);
            }
        }
    }
}
