/*
 * Adds the evidence-report subsection for requirement 10.6.1.b: a bookmarked heading, a bordered
 * block listing what must be reviewed daily, and then a finding built from the pre-scan
 * questionnaire surveys. The finding depends on whether any such survey answered the log-review
 * question with yes. If none did, a warning and an urgent action are written and the caller's
 * issue flags are updated; otherwise a compliance statement and the review method are written.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10.Section10Sub
{

    class Section10_6_1_b
    {
        private static string category = "Section10_6_1_b";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// hasIssues and areMitigated are written only when logs were not reviewed, and are then
        /// set to true and false; when logs were reviewed both keep whatever the caller passed in,
        /// so the caller can combine results from several sections.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.10.2.1", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.10.2.1 - Daily review of security events including logs of system components, critical system components, and servers that perform security functions"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph requirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "10.6.1.b"),
                IL8NHelper._getstring(category, "S3", "Review the following at least daily:"),Maincategory);

            // Empty paragraph used as a blank line between the requirement and the bulleted items
            // in the bordered block.
            Paragraph par4 = new Paragraph();
            Paragraph par5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "* All security events"), HorizontalAlignmentType.Left);
            Paragraph par6 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "* Logs of all system components that store, process, or transmit CHD and/or SAD, or that could impact the security of CHD and/or SAD"), HorizontalAlignmentType.Left);
            Paragraph par7 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "* Logs of all critical system components"), HorizontalAlignmentType.Left);
            Paragraph par8 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "* Logs of all servers and system components that perform security functions (for example, firewalls, intrusion-detection systems/intrusion-prevention systems (IDS/IPS), authentication servers, e-commerce redirection servers, etc.)."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { requirementParagraph, par4, par5, par6, par7, par8 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // 10.6.1.b
            bool logsReviewed = false;
            string reviewMethod = string.Empty;
            string reviewMethodNote = string.Empty;
            // Only surveys whose title matches the pre-scan questionnaire title are read; others
            // are ignored.
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ))
            {
                foreach (var topic in SurveyHelper.GetTopicWithId(survey, "LOG_REVIEWED"))
                {
                    // Comparison is case-insensitive through ToUpper, so Yes, yes and YES all
                    // count. The break leaves only this inner loop: the method lookup below still
                    // runs for the same survey, and later surveys are still scanned, but
                    // logsReviewed can never go back to false.
                    if (topic.Response.ToUpper() == "YES")
                    {
                        logsReviewed = true;
                        break;
                    }
                }
                // Takes the first method topic in each survey; if more than one pre-scan survey
                // has one, the last survey scanned decides the reported method.
                foreach (var topic in SurveyHelper.GetTopicWithId(survey, "LOG_REVIEW_METHOD"))
                {
                    reviewMethod = topic.Response;
                    reviewMethodNote = topic.Note;
                    break;
                }
            }

            if (!logsReviewed)
            {
                Paragraph prgen1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", 
                    "Due to a lapse in performing the periodic evaluation mandated by this requirement, the Cardholder Data Environment may potentially be exposed to unknown security threats."),
                    HorizontalAlignmentType.Left,
                    bold: true,
                    underline: true,
                    color: "red");
                doc.Body.Add(prgen1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Paragraph prgen2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", 
                    "Urgent action should be undertaken to perform a review security logs and enact a procedure for on-going log review either through manual or automated means."),
                    HorizontalAlignmentType.Left,
                    bold: true,
                    underline: true);
                doc.Body.Add(prgen2);

                hasIssues = true;
                areMitigated = false;
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", 
                    "Logs are reviewed in compliance with this standard."), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // An answer of OTHER in any case prints the free-text note under its own heading;
                // any other answer, including an empty string when no method topic was found, is
                // printed after the label in a single paragraph.
                if (reviewMethod.ToUpper() == "OTHER")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "Logs are reviewed through the methodology described below:"), HorizontalAlignmentType.Left, true, false, false);
                    OfficeWordAPIUtil.AddParagraph(doc, reviewMethodNote, HorizontalAlignmentType.Left);
                }
                else
                {
                    Run runrvm1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Method used to review logs:"), true, false, false);
                    Run runrvm2 = OfficeWordAPIUtil.CreateRun(reviewMethod);
                    Paragraph prrvm = new Paragraph();
                    prrvm.Add(runrvm1);
                    prrvm.Add(runrvm2);
                    doc.Body.Add(prrvm);
                }
            }
        }
    }
}
