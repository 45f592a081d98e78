/*
 * Writes subsection 2.6.1 of the PCI evidence report. It adds a bordered block with requirement
 * 6.1, its guidance and three italic explanatory paragraphs, then a finding taken from the
 * pre-assessment survey. The finding depends on the TRUSTWORTHY_SOURCES answer: a yes lists each
 * line of the TRUSTWORTHY_SOURCES_LIST answer as a bullet, and any other answer prints a red
 * warning. When no survey has the pre-assessment title, or that survey has no such topic, only the
 * requirement block is written.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection6_1
    {
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.6.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.6.1 Establish process to identify security vulnerabilities using reputable outside sources", "Heading31", PciEvidence._defaultFontName);

            List<Paragraph> paragraphs = new List<Paragraph>();

            Paragraph requirementSample = OfficeApiUtil.GetPCiDssRequirementParagraph("6.1", "Establish a process to identify security vulnerabilities, using reputable outside sources for security vulnerability information, and assign a risk ranking (for example, as \"high,\" \"medium,\" or \"low\") to newly discovered security vulnerabilities.", PciEvidence._defaultFontName);
            paragraphs.Add(requirementSample); paragraphs.Add(new Paragraph());

            Paragraph guidanceParagraph = OfficeApiUtil.GetPCiDssGuidanceParagraph("The intent of this requirement is that organizations keep up to date with new vulnerabilities that may impact their environment.", PciEvidence._defaultFontName);
            paragraphs.Add(guidanceParagraph);

            // The explanatory paragraphs are justified, italic and not bold, and they go into the
            // same bordered box after the guidance.
            Paragraph paragraph = OfficeApiUtil.GetParagraph("Sources for vulnerability information should be trustworthy and often include vendor websites, industry news groups, mailing list, or RSS feeds. Once an organization identifies a vulnerability that could affect their environment, the risk that the vulnerability poses must be evaluated and ranked.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: false, italics: true);
            paragraphs.Add(paragraph);
            paragraph = OfficeApiUtil.GetParagraph("The organization must therefore have a method in place to evaluate vulnerabilities on an ongoing basis and assign risk rankings to those vulnerabilities. This is not achieved by an ASV scan or internal vulnerability scan, rather this requires a process to actively monitor industry sources for vulnerability information.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: false, italics: true);
            paragraphs.Add(paragraph);
            paragraph = OfficeApiUtil.GetParagraph("Classifying the risks (for example, as \"high,\" \"medium,\" or \"low\") allows organizations to identify, prioritize, and address the highest risk items more quickly and reduce the likelihood that vulnerabilities posing the greatest risk will be exploited.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: false, italics: true);
            paragraphs.Add(paragraph);

            OfficeApiUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeApiUtil.AddEmptyParagraph(doc);

            
            // Only the first survey with the pre-assessment title is consulted; any others with
            // the same title are ignored.
            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            if (survey != null)
            {
                List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "TRUSTWORTHY_SOURCES");
                foreach (Topic t in topics)
                {
                    // The response is upper-cased before comparing, so "yes", "Yes" and "YES" all
                    // count as yes. Any other answer, including an empty one, takes the warning
                    // branch.
                    if (t.Response.ToUpper() == "YES")
                    {
                        // The sources list comes from the first topic or follow-up topic with that
                        // id, whichever TRUSTWORTHY_SOURCES topic matched.
                        Topic responseTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "TRUSTWORTHY_SOURCES_LIST")[0];
                        OfficeApiUtil.AddParagraph(doc, "We subscribe to the following trustworthy sources:", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true);
                        // Each newline-separated line becomes one bullet. Trimming drops the
                        // carriage return left by Windows line endings, so "A\r\nB" gives bullets
                        // "A" and "B". A blank line still produces a bullet with empty text.
                        foreach (string line in responseTopic.Response.Split('\n'))
                        {
                            string l = line.Trim();
                            PciEvidence.AddListParagraph(l, 1, false, "Black", doc);
                        }
                    }
                    else
                    {
                        OfficeApiUtil.AddParagraph(doc, "A program is currently not in place to keep up-to-date with the latest vulnerabilities.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, color: OfficeApiUtil.redRunColor);
                        OfficeApiUtil.AddParagraph(doc, "Urgent action should be undertaken to remediate this issue.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, italics: true, color: OfficeApiUtil.redRunColor);
                    }
                    // The break means only the first TRUSTWORTHY_SOURCES topic decides the
                    // finding, so duplicate topics never add a second finding.
                    break;
                }
            }
        }
    }
}
