/*
 * Writes subsection 2.4.1 of the evidence report: a heading, the requirement 4.2 guidance block,
 * an employee-training result from the pre-survey, and a PAN scan result from the assessment
 * database. Red text is produced, hasIssues set and areMitigated cleared in two cases. The first
 * is a NO_PAN_OVERMSG answer other than checked. The second is PAN files found while the
 * compensating control worksheet has blank CCW_3_2 answers. The overload without flags starts them
 * at false and true and drops them after the call.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_4.Section4Sub
{
    class Section4_2
    {
        private static string category = "Section4_2";
        private static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na)
        {
            bool hasIssues = false, areMitigated = true;
            AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
        }

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {

            OfficeWordAPIUtil.AddBookmark("Section2.4.1", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.4.1 Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            List<Paragraph> reqGuide = new List<Paragraph>();
            Paragraph req = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "4.2"), IL8NHelper._getstring(category, "S3", "Never send unprotected PANs by end-user messaging technologies (for example, e-mail, instant messaging, SMS, chat, etc.)."), Maincategory);
            reqGuide.Add(req);
            reqGuide.Add(new Paragraph());
            Paragraph guide = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "E-mail, instant messaging, and chat can be easily intercepted by packet-sniffing during delivery across internal and public networks. Do not utilize these messaging tools to send PAN unless they are configured to provide strong encryption."), Maincategory);
            reqGuide.Add(guide);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqGuide);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Employee Training"), HorizontalAlignmentType.Center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Requires at least one pre-survey containing a NO_PAN_OVERMSG topic. Only a response
            // of CHECKED, in any case, counts as trained.
            Survey.Model.Survey preSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
            Topic messaging = SurveyHelper.GetTopicWithId(preSurvey, "NO_PAN_OVERMSG")[0];
            if (messaging.Response.ToUpper() == "CHECKED")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Employees have been trained not to send unprotected PANs using end-user messaging technologies."), HorizontalAlignmentType.Center, true, false, false);
            }
            else
            {
                // The red sentence is built from three runs, and the middle run differs from the
                // other two only in CreateRunColor's fourth argument.
                Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S7", "Employees have not been trained "), true, true, false, "red");
                Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S8", "not"), true, true, true, "red");
                Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S9", " to send unprotected PANs using end-user messaging technologies"), true, true, false, "red");
                Paragraph para1 = new Paragraph();
                para1.Add(run1);
                para1.Add(run2);
                para1.Add(run3);
                doc.Body.Add(para1);
                hasIssues = true;
                areMitigated = false;
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "PAN Scan"), HorizontalAlignmentType.Center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int fileCount = 0;
            // Counts rows in panFiles with an empty filter. The result arrives through the ref
            // parameter, so it stays 0 if the call does not assign it.
            na.db.GetCountFromTable("panFiles", "", ref fileCount);

            int entriesCount = 0;
            na.db.GetCountFromTable("panEntries", "", ref entriesCount);

            // With no PAN files, nothing is written under the PAN Scan heading and the flags are
            // left unchanged.
            if (fileCount > 0)
            {
                int blankResponses = 0;
                // The worksheet may be absent. When it is null, the loop is skipped and
                // blankResponses stays 0.
                Survey.Model.Survey ccSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                if (ccSurvey != null)
                {
                    foreach (Topic t in SurveyHelper.GetTopicWithId(ccSurvey, "CCW_3_2"))
                    {
                        // Null and empty responses both count as blank. For example, three CCW_3_2
                        // topics with one empty answer give blankResponses 1.
                        if (t.Response == null || t.Response == "") blankResponses++;
                    }
                }

                // Any blank worksheet answer produces the red five-run paragraph, sets hasIssues
                // and clears areMitigated.
                if (blankResponses > 0)
                {
                    Paragraph para1 = new Paragraph();
                    // The runs alternate, so the two document names (runs 2 and 4) differ from the
                    // surrounding text in CreateRunColor's fourth argument.
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S11", "A routine PAN scan as part of this assessment found Primary Account Numbers in the checked file systems. See the "), true, true, false, "red");
                    Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S12", "Compensating Control Worksheet"), true, true, true, "red");
                    Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S13", " and "), true, true, false, "red");
                    Run run4 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S14", "PCI Management Plan"), true, true, true, "red");
                    Run run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S15", " for compensating controls and required remediation actions."), true, true, false, "red");
                    para1.Add(run1);
                    para1.Add(run2);
                    para1.Add(run3);
                    para1.Add(run4);
                    para1.Add(run5);
                    doc.Body.Add(para1);
                    hasIssues = true;
                    areMitigated = false;
                }
                else
                {
                    // Reached when PAN files exist but the worksheet is absent or has no blank
                    // CCW_3_2 answer.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "A routine PAN scan as part of this assessment did not find any Primary Account Numbers in the checked file systems. "), HorizontalAlignmentType.Center, true, true, false);
                }
            }
        }
    }
}
