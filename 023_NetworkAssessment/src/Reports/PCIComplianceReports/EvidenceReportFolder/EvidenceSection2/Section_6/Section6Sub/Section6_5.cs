/*
 * Writes the report subsection for requirement 6.5 under the bookmark "Section2.6.4": a bordered
 * block with the requirement and two guidance bullets, then statements built from the pre-survey
 * answers. The answers to DEV_DOWE, DEV_TRAINED and DEV_OUTSOURCE each become a flag that is true
 * only for "YES", in any letter case. The first two flags pick exactly one of three outcomes: a
 * plain "we do not develop" statement, a trained statement with a list of vulnerabilities, or the
 * same content in red recorded as an unmitigated issue. The third flag, on its own, adds a list of
 * third parties read from DEV_THIRDPARTIES. Nothing follows the block when no PRESQ survey exists.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6.Section6Sub
{
    class Section6_5
    {
        static string category = "Section6_5";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.6.4", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.6.4 - Address common code vulnerabilities"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "6.5"), IL8NHelper._getstring(category, "S3", "Address common coding vulnerabilities in software-development processes as follows:"), Maincategory);
            Paragraph blankParagraph = new Paragraph();
            Paragraph pciGuidance1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "* Train developers at least annually in up-to-date secure coding techniques, including how to avoid common coding vulnerabilities."), HorizontalAlignmentType.Left);
            Paragraph pciGuidance2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "* Develop applications based on secure coding guidelines."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { pciRule, blankParagraph, pciGuidance1, pciGuidance2 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey pciPreSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            // Without a pre-survey the method stops after the requirement block and leaves
            // hasIssues and areMitigated unchanged.
            if (pciPreSurvey != null)
            {
                // The three choices are strings and may be null; the flags below treat null the
                // same as any answer other than YES.
                var doWeDeveloper = SurveyHelper.GetSelectedChoiceForTopicWithId(pciPreSurvey, "DEV_DOWE");
                var doWeTrained = SurveyHelper.GetSelectedChoiceForTopicWithId(pciPreSurvey, "DEV_TRAINED");
                var DoTheyOutsource = SurveyHelper.GetSelectedChoiceForTopicWithId(pciPreSurvey, "DEV_OUTSOURCE");
                // For example, "Yes" and "YES" give true, while null, "No" and "" give false.
                var doWeDeveloperFlag = doWeDeveloper != null && doWeDeveloper.ToUpper() == "YES" ? true : false;
                var lessTrainedFlagYes = doWeTrained != null && doWeTrained.ToUpper() == "YES" ? true : false;
                // veryTrainedFlagYes holds the DEV_OUTSOURCE answer and controls only the
                // third-party list at the end.
                var veryTrainedFlagYes = DoTheyOutsource != null && DoTheyOutsource.ToUpper() == "YES" ? true : false;
                // Stays empty when no DEV_THIRDPARTIES topic exists or its response is null; the
                // whitespace check in the loop then prints nothing.
                String thirdPartyName = String.Empty;
                // Only the first topic's response is read because of the break below, even when
                // that response is null.
                List<Topic> thirdpartyPIITopics = SurveyHelper.GetTopicOrFollowupTopicWithId(pciPreSurvey, "DEV_THIRDPARTIES");
                foreach (Topic topic in thirdpartyPIITopics)
                {
                    if (topic.Response != null)
                    {
                        thirdPartyName = topic.Response;
                    }
                    break;
                }
                // This branch and the next two are selected by doWeDeveloperFlag and
                // lessTrainedFlagYes, and their conditions exclude one another, so exactly one of
                // them writes output.
                if (!doWeDeveloperFlag)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Our organization does not develop applications involving cardholder data."), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                // A "YES" to DEV_TRAINED only matters when the organization develops; otherwise
                // the branch above applies.
                if (doWeDeveloperFlag && lessTrainedFlagYes)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Our organization does develop applications involving cardholder data. Our developers are trained in developing applications based on secure coding guidelines to protect applications from, at a minimum, the following vulnerabilities"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S8", "Injection flaws, particularly SQL injection. Also consider OS Command Injection, LDAP and XPath injection flaws as well as other injection flaws as referenced in PCI Requirement 6.5.1"));
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S9", "Buffer overflow as referenced in PCI Requirement 6.5.2"));
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S10", " Cross-site scripting (XSS)as referenced in PCI Requirement 6.5.7"));
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S11", "Improper access control as referenced in PCI Requirement 6.5.8"));
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S12", "Cross-site request forgery as referenced in PCI Requirement 6.5.9"));
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S13", "Broken authentication and session management as referenced in PCI Requirement 6.5.10Our organization does develop applications involving cardholder data. Our developers are trained in developing applications based on secure coding guidelines to protect applications from, at a minimum, the following vulnerabilities"));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                // Developing without training is the only case in this subsection that changes the
                // flags.
                if (doWeDeveloperFlag && !lessTrainedFlagYes)
                {
                    Paragraph paragpatch1 = new Paragraph();
                    // The sentence is split into three red runs so that "have not received" gets
                    // one formatting flag that differs from the surrounding text.
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S14", "Our organization does develop applications involving cardholder data. Our developers "), true, true, false, "red");
                    Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S15", "have not received"), true, true, true, "red");
                    Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S16", " training in developing applications based on secure coding guidelines to protect applications from, at a minimum, the following vulnerabilities"), true, true, false, "red");
                    paragpatch1.Add(run1);
                    paragpatch1.Add(run2);
                    paragpatch1.Add(run3);
                    doc.Body.Add(paragpatch1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The list repeats the trained case's entries with the color argument named,
                    // so the whole untrained block is red.
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S17", "Injection flaws, particularly SQL injection. Also consider OS Command Injection, LDAP and XPath injection flaws as well as other injection flaws as referenced in PCI Requirement 6.5.1"), color: "red");
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S18", "Buffer overflow as referenced in PCI Requirement 6.5.2"), color: "red");
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S19", " Cross-site scripting (XSS)as referenced in PCI Requirement 6.5.7"), color: "red");
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S20", "Improper access control as referenced in PCI Requirement 6.5.8"), color: "red");
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S21", "Cross-site request forgery as referenced in PCI Requirement 6.5.9"), color: "red");
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S22", "Broken authentication and session management as referenced in PCI Requirement 6.5.10Our organization does develop applications involving cardholder data. Our developers are trained in developing applications based on secure coding guidelines to protect applications from, at a minimum, the following vulnerabilities"), color: "red");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // No compensating-control lookup is done here, so this issue is always
                    // recorded as unmitigated.
                    hasIssues = true;
                    // Assigned outright rather than ANDed, which has the same result because false
                    // can only stay false.
                    areMitigated = false;
                }
                // Independent of the development branches, so the outsourcing list can follow any
                // of them.
                if (veryTrainedFlagYes)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Development of applications related to cardholder data is performed by the following third parties:"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Each line of the free-text response becomes one list entry. For example,
                    // "A\r\n\r\nB" on Windows splits into "A", "" and "B", and the blank entry is
                    // skipped. A response whose line endings differ from Environment.NewLine stays
                    // as one entry.
                    foreach (string responses in thirdPartyName.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
                    {
                        if (!String.IsNullOrWhiteSpace(responses))
                        {
                            OfficeWordAPIUtil.AddListParagraph(doc, responses);
                        }
                    }
                }
            }
        }
    }
}
