/*
 * Writes evidence-report section 2.6.1 into a Word document. It adds a bookmark and heading, then
 * a bordered block that holds the requirement, guidance and explanation paragraphs. It then looks
 * up the first survey with the PRESQ title and reads its TRUSTWORTHY_SOURCES answer. A "yes" lists
 * the sources from the TRUSTWORTHY_SOURCES_LIST answer; any other answer writes red warning text
 * and sets the caller's issue flags. All text goes through IL8NHelper, with the English strings as
 * defaults, and the order of the calls sets the order of content in the document.
 */
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6.Section6Sub
{
    class Section6_1
    {
        /// <summary>
        /// Lookup group for localized keys S1 to S10 used in this section.
        /// </summary>
        private static string category = "Section6_1";
        /// <summary>
        /// Passed to the requirement and guidance paragraph builders along with their text.
        /// </summary>
        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// The ref flags change only when the trustworthy-sources answer is not "yes"; otherwise
        /// they keep whatever values the caller passed in.
        /// </summary>
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("Section2.6.1", doc);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S1", "2.6.1 - Establish process to identify security vulnerabilities using reputable outside sources"), "Heading 3");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // These paragraphs are only built here, not appended to the body, and are written
            // together as one bordered block further down.
            List<Independentsoft.Office.Word.Paragraph> elements = new List<Independentsoft.Office.Word.Paragraph>();

            Independentsoft.Office.Word.Paragraph parag = Reports.Util.OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8N.IL8NHelper._getstring(category, "S2", "6.1"), IL8N.IL8NHelper._getstring(category, "S3", "Establish a process to identify security vulnerabilities, using reputable outside sources for security vulnerability information, and assign a risk ranking (for example, as \"high,\" \"medium,\" or \"low\") to newly discovered security vulnerabilities."), Maincategory);
            elements.Add(parag);

            // Blank paragraph that separates the requirement from the guidance inside the bordered
            // block.
            elements.Add(new Independentsoft.Office.Word.Paragraph());

            Independentsoft.Office.Word.Paragraph guidanceParag = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8N.IL8NHelper._getstring(category, "S4", "The intent of this requirement is that organizations keep up to date with new vulnerabilities that may impact their environment."), Maincategory);
            elements.Add(guidanceParag);

            Independentsoft.Office.Word.Paragraph finding = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S5", "Sources for vulnerability information should be trustworthy and often include vendor websites, industry news groups, mailing list, or RSS feeds. Once an organization identifies a vulnerability that could affect their environment, the risk that the vulnerability poses must be evaluated and ranked."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            elements.Add(finding);

            Independentsoft.Office.Word.Paragraph finding1 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "The organization must therefore have a method in place to evaluate vulnerabilities on an ongoing basis and assign risk rankings to those vulnerabilities. This is not achieved by an ASV scan or internal vulnerability scan, rather this requires a process to actively monitor industry sources for vulnerability information."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            elements.Add(finding1);

            Independentsoft.Office.Word.Paragraph finding2 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S7", "Classifying the risks (for example, as \"high,\" \"medium,\" or \"low\") allows organizations to identify, prioritize, and address the highest risk items more quickly and reduce the likelihood that vulnerabilities posing the greatest risk will be exploited."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            elements.Add(finding2);

            // Appends the requirement, the blank line, the guidance and the three explanation
            // paragraphs inside one border, in that order.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, elements);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // If no PRESQ survey is found, the section ends after the bordered block and the flags
            // stay untouched.
            NetworkAssessment.Survey.Model.Survey presqSurvey = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_PRESQ);
            if (presqSurvey != null)
            {
                // Together with the break at the end of the body, only the first topic with this
                // id is evaluated.
                foreach (Survey.Model.Topic topic in Survey.Util.SurveyHelper.GetTopicWithId(presqSurvey, "TRUSTWORTHY_SOURCES"))
                {
                    // The upper-case comparison accepts "yes", "Yes" or "YES"; every other answer,
                    // including an empty one, takes the warning branch.
                    if (topic.Response.ToUpper() == "YES")
                    {
                        // The source list is read from the first matching topic or follow-up
                        // topic.
                        Survey.Model.Topic listTopic = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(presqSurvey, "TRUSTWORTHY_SOURCES_LIST")[0];
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S8", "We subscribe to the following trustworthy sources:"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Each line of the free-text answer becomes one bullet. For example,
                        // "Vendor site\r\nNews feed" splits into "Vendor site\r" and "News feed",
                        // and Trim removes the trailing \r. A blank line yields an empty bullet.
                        string[] sources = listTopic.Response.Split('\n');
                        foreach (string source in sources)
                        {
                            string sourceNew = source.Trim();
                            OfficeWordAPIUtil.AddListParagraph(doc, sourceNew, 1, false, "black", false, false, false);
                        }
                    }
                    else
                    {
                        // Both warning paragraphs go straight into the body, outside the bordered
                        // block, rendered in red.
                        Independentsoft.Office.Word.Paragraph escapeParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "A program is currently not in place to keep up-to-date with the latest vulnerabilities."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "red");
                        Independentsoft.Office.Word.Paragraph actionParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S10", "Urgent action should be undertaken to remediate this issue."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, false, "red");

                        doc.Body.Add(escapeParagraph);
                        doc.Body.Add(actionParagraph);

                        // Reports to the caller that the section has an unmitigated issue.
                        hasIssues = true;
                        areMitigated = false;
                    }
                    break;
                }
            }
        }
    }
}
