/*
 * Writes the report subsection for requirement 6.4 under the bookmark "Section2.6.3". It adds a
 * bordered block with requirement 6.4, sub-requirement 6.4.5 and four bullet lines, then one
 * answer statement taken from the survey data. The answer comes from the first PATCH_BESTPRACTICE
 * topic, and only when a survey titled PRESQ exists. "YES" yields a confirming statement. Any
 * other response is an issue, printed in red, or marked with an asterisk when the
 * compensating-controls worksheet answers CCW_6_4_5. The issue and its mitigation are folded into
 * the caller's flags.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6.Section6Sub
{
    class Section6_4
    {
        static string category = "Section6_4";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.6.3", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.6.3 - Patch Installation Procedure"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "6.4"), IL8NHelper._getstring(category, "S3", "Follow change control processes and procedures for all changes to system components."), Maincategory);
            Paragraph blankParagraph = new Paragraph();
            // The 6.4.5 text goes through the requirement builder too, so its number is styled
            // like the 6.4 line above it.
            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S4", "6.4.5"), IL8NHelper._getstring(category, "S5", " Change control procedures for the implementation of security patches and software modifications must include the following:"), Maincategory);
            Paragraph bullet1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "* Documentation of impact."), HorizontalAlignmentType.Left);
            Paragraph bullet2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "* Documented change approval by authorized parties."), HorizontalAlignmentType.Left);
            Paragraph bullet3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "* Functionality testing to verify that the change does not adversely impact the security of the system."), HorizontalAlignmentType.Left);
            Paragraph bullet4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "* Back-out procedures."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { pciRule, blankParagraph, pciGuidance, bullet1, bullet2, bullet3, bullet4 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Without a pre-survey the subsection ends after the requirement block and the flags
            // are left untouched.
            Survey.Model.Survey pciPreSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            if (pciPreSurvey != null)
            {
                // The topic is searched across all surveys, not just the pre-survey; the
                // pre-survey only gates whether the lookup happens.
                List<Topic> patchTopics = SurveyHelper.GetTopicWithId(surveys, "PATCH_BESTPRACTICE");
                // Because of the break at the end of the body, only the first matching topic is
                // judged; an empty list adds nothing and changes no flag.
                foreach (Topic topic in patchTopics)
                {
                    // The comparison ignores case, so "yes" and "Yes" pass. A null, empty or "No"
                    // response falls through to the issue branch.
                    if (topic.Response != null && topic.Response.ToUpper() == "YES")
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "We follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components."), HorizontalAlignmentType.Left, true);
                    }
                    else
                    {
                        // Becomes true only if at least one worksheet topic has a non-empty
                        // response.
                        bool isMitigated = false;
                        Survey.Model.Survey cwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                        // Follow-up topics are included, so an answer given in a follow-up also
                        // counts as a compensating control.
                        List<Topic> compensatingControlTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(cwSurvey, "CCW_6_4_5");

                        foreach (Topic cwTopic in compensatingControlTopic)
                        {
                            // Any non-empty text counts, including whitespace only; the content
                            // itself is not checked.
                            if (!String.IsNullOrEmpty(cwTopic.Response))
                            {
                                isMitigated = true;
                                break;
                            }
                        }

                        if (!isMitigated)
                        {
                            Paragraph paragpatch1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Review of our patch installation policy is required to ensure we follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components."), HorizontalAlignmentType.Left, true, true, false, "red");
                            doc.Body.Add(paragpatch1);
                        }
                        else
                        {
                            // The asterisk links this paragraph to the "See Compensating Controls
                            // Worksheet" note added below, and "ccw" replaces "red" as the color
                            // argument.
                            Paragraph paragpatch2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Review of our patch installation policy is required to ensure we follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components.") + " *", HorizontalAlignmentType.Left, true, true, false, "ccw");
                            doc.Body.Add(paragpatch2);
                        }
                        // Every non-YES answer counts as an issue, mitigated or not.
                        hasIssues = true;
                        // A mitigated issue leaves areMitigated as it was, while an unmitigated
                        // one forces it to false for the rest of the report.
                        areMitigated &= isMitigated;
                        if (isMitigated)
                        {
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "* See Compensating Controls Worksheet"), HorizontalAlignmentType.Left);
                        }

                    }
                    break;
                }
            }
        }
    }
}
