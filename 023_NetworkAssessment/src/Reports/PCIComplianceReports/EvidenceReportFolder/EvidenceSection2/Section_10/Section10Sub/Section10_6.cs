/*
 * Adds the evidence-report subsection for requirement 10.6: a bookmarked level-3 heading followed
 * by a bordered block that quotes the requirement, a note about log tools and the guidance text.
 * It only renders fixed, localised text; the assessment data and security assessment arguments are
 * accepted but not read here.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_10.Section10Sub
{
    class Section10_6
    {
        private static string category = "Section10_6";
        /// <summary>
        /// Passed to the requirement and guidance paragraph builders, separate from the per-section
        /// category used for this file's own strings.
        /// </summary>
        private static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, AssessmentData ad, global::NetworkAssessment.SecurityAssessment sa)
        {
            // The bookmark name follows the heading number 2.10.2 rather than the requirement
            // number 10.6.
            OfficeWordAPIUtil.AddBookmark("Section2.10.2", doc, null, null);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.10.2 - Review logs and security events for all system components"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph requirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "10.6"),
            IL8NHelper._getstring(category, "S3", "Review logs and security events for all system components to identify anomalies or suspicious activity."),Maincategory);

            // Holds no runs, so inside the bordered block it serves as a blank line between the
            // requirement and the note.
            Paragraph par3 = new Paragraph();
            Paragraph par4 = new Paragraph();
            // The label is created with the first flag set and the note text without it, so the
            // two runs in one paragraph differ in style.
            Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S4", "Note:")+" ", true, false, false);
            Run run6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S5", 
                "Log harvesting, parsing, and alerting tools may be used to meet this Requirement."), false, false, false);
            par4.Add(run5);
            par4.Add(run6);

            Paragraph requirementGuidanceParagraph = new Paragraph();
            Paragraph requirementGuidanceParagraphText = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S6", 
                "Many breaches occur over days or months before being detected. Checking logs daily minimizes the amount of time and exposure of a potential breach. " +
                "Regular log reviews by personnel or automated means can identify and proactively address unauthorized access to the cardholder data environment. " +
                "The log review process does not have to be manual. The use of log harvesting, parsing, and alerting tools can help facilitate the " +
                "process by identifying log events that need to be reviewed."), Maincategory);
            // The order of this list is the order of paragraphs in the block; the empty guidance
            // paragraph gives a gap before the guidance text.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { requirementParagraph, par3, par4, requirementGuidanceParagraph, requirementGuidanceParagraphText });

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }
    }
}
