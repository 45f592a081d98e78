/*
 * Writes subsection 2.8.2 on user-authentication management and uses survey answers to decide
 * whether systems without authentication exist. After a bordered requirement block listing the
 * three authentication factors, it takes the first survey titled PciConstants.TITLE_PRESQ and
 * reads its NOAUTH, SMARTCARDS and BIOMETRIC topics. A YES to NOAUTH adds a red warning and
 * optional red notes, and marks the shared flags as an unmitigated issue. YES answers for smart
 * cards or biometrics add a list of those extra methods. The 8.2.3, 8.2.4 and 8.2.5 builders then
 * follow; they get the document but not the flags.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_2Sub;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub
{
    class Section8_2
    {
        private static string category = "Section8_2";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Adds Section 8.2 to the Evidence of Compliance Report. This section covers the Ensuring proper user-authentication management
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, ref bool hasIssues, ref bool areMitigated)
        {
            // Set bookmark to this section. All 'subsections' of this section have this section as their parent.
            OfficeWordAPIUtil.AddBookmark("Section2.8.2", doc);

            //Add Content Here
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.8.2 Ensuring proper user-authentication management"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Paragraph paragraph_quote = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "8.2"), IL8NHelper._getstring(category, "S3", "In addition to assigning a unique ID, ensure proper user-authentication management for non-consumer users and administrators on all system components by employing at least one of the following methods to authenticate all users:"), Maincategory);
            // Spacer between the requirement quote and the factor list inside the border.
            Paragraph paragraph_blank = new Paragraph();

            // The bullet mark is part of the localized text, not list formatting, so each factor
            // is a plain left-aligned paragraph.
            Paragraph paragraph_quote1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "* Something you know, such as a password or passphrase."), HorizontalAlignmentType.Left);
            Paragraph paragraph_quote2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "* Something you have, such as a token device or smart card."), HorizontalAlignmentType.Left);
            Paragraph paragraph_quote3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "* Something you are, such as a biometric."), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() {
                paragraph_quote,
                paragraph_blank,
                paragraph_quote1,
                paragraph_quote2,
                paragraph_quote3
            });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Only the first matching survey is used, and any later surveys with the same title
            // are ignored. If none match, presqData stays null and is passed to the topic lookups
            // as it is.
            NetworkAssessment.Survey.Model.Survey presqData = null;

            foreach (var survey in Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.PCI.PciConstants.TITLE_PRESQ))
            {
                presqData = survey;
                break;
            }

            // Each flag starts at the favorable answer, so a missing topic counts as
            // authentication being required and as no extra methods.
            bool useNoAuthentication = false;
            string noAuthenticationNotes = string.Empty;
            bool embedsSmartcards = false;
            bool embedsBioMetric = false;

            // The first NOAUTH topic that answers YES wins, and only its note is printed; notes on
            // later YES topics are not shown.
            foreach(var topic in Survey.Util.SurveyHelper.GetTopicWithId(presqData, "NOAUTH"))
            {
                // Upper-casing makes the test case-insensitive, so "yes", "Yes" and "YES" all
                // match; any other answer, such as "Y", does not.
                if(topic.Response.ToUpper() == "YES")
                {
                    useNoAuthentication = true;
                    noAuthenticationNotes = topic.Note;
                    break;
                }
            }

            // This loop and the biometric loop only record whether any YES exists, so the break
            // just ends the scan early.
            foreach (var topic in Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(presqData, "SMARTCARDS"))
            {
                if (topic.Response.ToUpper() == "YES")
                {
                    embedsSmartcards = true;
                    break;
                }
            }

            foreach (var topic in Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(presqData, "BIOMETRIC"))
            {
                if (topic.Response.ToUpper() == "YES")
                {
                    embedsBioMetric = true;
                    break;
                }
            }

            // The warning is made with CreateParagraph and added to doc.Body so that it can carry
            // the red colour.
            if (useNoAuthentication)
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S7", "Some systems are present that do not require authentication.  These system, even if not part of the Cardholder Data Environment, may pose a risk."),
                    HorizontalAlignmentType.Left, true, false, false, "red");

                doc.Body.Add(paragraph);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Null or empty notes skip the Notes block and its spacer, but the warning and the
                // flag changes still happen.
                if (!string.IsNullOrEmpty(noAuthenticationNotes))
                {
                    Run note_run = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S8", "Notes:"), true, false, false, "red");
                    Run note_text_run = OfficeWordAPIUtil.CreateRunColor(noAuthenticationNotes, false, false, false, "red");

                    Paragraph paragraph_note = new Independentsoft.Office.Word.Paragraph();
                    paragraph_note.Add(note_run);
                    paragraph_note.Add(note_text_run);

                    doc.Body.Add(paragraph_note);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // These are assigned, not combined, so section 8 is marked as having an
                // unmitigated issue whatever earlier subsections reported.
                // Section8.CheckCompliance then clears the caller's areMitigated.
                hasIssues = true;
                areMitigated = false;
            }

            // The intro sentence is written only when at least one extra method is present, so it
            // is never left with an empty list after it.
            if (embedsSmartcards || embedsBioMetric)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Along with standard Windows Authentication, we employ:"), HorizontalAlignmentType.Left);

                if (embedsSmartcards)
                {
                    // Level 0 puts both entries at the top list level.
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S10", "Smart Cards"), 0);
                }

                if (embedsBioMetric)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S11", "Biometric Authentication"), 0);
                }
            }

            // These subsections get surveys and sa but no flags, so nothing they write changes
            // hasIssues or areMitigated.
            Section8_2_3.AddReportSection(doc, surveys, sa);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Section8_2_4.AddReportSection(doc, surveys, sa);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Section8_2_5.AddReportSection(doc, surveys, sa);
        }
    }
}
