/*
 * Writes the PCI evidence subsection headed 2.6.3, covering requirements 6.4 and 6.4.5. It adds a
 * bordered block with the requirement text and four starred lines, then one bold statement on
 * change control. The statement comes from the PATCH_BESTPRACTICE answer: yes gives a compliance
 * statement, and anything else gives a red italic call for review. Nothing follows the block when
 * no survey has the pre-assessment title, or when no PATCH_BESTPRACTICE topic is found.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection6_4
    {
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.6.3", doc);
            OfficeApiUtil.AddParagraph(doc, "2.6.3 Patch Installation Procedure", "Heading31", PciEvidence._defaultFontName);

            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("6.4", @"Follow change control processes and procedures for all changes to system components.", PciEvidence._defaultFontName);
            Paragraph p2 = new Paragraph();
            Paragraph p3 = OfficeApiUtil.GetPCiDssRequirementParagraph("6.4.5", @" Change control procedures for the implementation of security patches and software modifications must include the following:", PciEvidence._defaultFontName);
            // These items are plain paragraphs that begin with "* ", not list paragraphs, so they
            // show as literal asterisks inside the box.
            Paragraph p4 = OfficeApiUtil.CreateParagraph("* Documentation of impact.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);
            Paragraph p5 = OfficeApiUtil.CreateParagraph("* Documented change approval by authorized parties.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);
            Paragraph p6 = OfficeApiUtil.CreateParagraph("* Functionality testing to verify that the change does not adversely impact the security of the system.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);
            Paragraph p7 = OfficeApiUtil.CreateParagraph("* Back-out procedures.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);

            // p2 is an empty paragraph that gives a blank line between requirement 6.4 and 6.4.5
            // in the box.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1, p2, p3, p4, p5, p6, p7 });
            OfficeApiUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);

            if (survey != null)
            {
                // The pre-assessment survey only gates this step; the topics are looked up across
                // all the surveys passed in.
                List<Topic> topics = SurveyHelper.GetTopicWithId(surveys, "PATCH_BESTPRACTICE");
                foreach (Topic t in topics)
                {
                    // A null answer, or any answer other than yes in any case, gives the review
                    // statement. Because of the break, only the first topic is considered.
                    if (t.Response != null && t.Response.ToUpper() == "YES")
                    {
                        OfficeApiUtil.AddParagraph(doc, "We follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true);
                    }
                    else
                    {
                        OfficeApiUtil.AddParagraph(doc, "Review of our patch installation policy is required to ensure we follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, italics: true, color: new Independentsoft.Office.Word.Color("red"));
                    }
                    break;
                }
            }
        }


    }
}
