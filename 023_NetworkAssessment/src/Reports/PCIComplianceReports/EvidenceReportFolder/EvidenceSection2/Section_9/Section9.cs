/*
 * Writes section 2.9 on physical access to cardholder data and reports its compliance flags. The
 * ref-flag AddReportSection adds the bookmark, the heading and a bordered block of requirement and
 * guidance text. It then passes the document and flags to Section9_1, its only subsection.
 * CheckCompliance renders into a new document that it throws away, only to collect the flags and
 * merge them into the caller's. The overload without flags renders for output and drops them.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_9.Section9Sub;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_9
{
    class Section9
    {
        private static string category = "Section9";
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Unlike Section8.CheckCompliance, this takes only surveys, because the section 9 builders
        /// here need no assessment data, security assessment or style.
        /// </summary>
        public static void CheckCompliance(List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            // Neutral starting values, so only a reported problem changes them.
            bool tempHasIssues = false;
            bool tempAreMitigated = true;

            AddReportSection(new WordDocument(), surveys, ref tempHasIssues, ref tempAreMitigated);

            // OR keeps any issue already recorded by the caller.
            hasIssues = hasIssues || tempHasIssues;
            // Same merge as in section 8. When tempHasIssues is false, the caller's areMitigated
            // is unchanged. When it is true, the result becomes areMitigated && tempAreMitigated,
            // and Section9_1 sets tempAreMitigated to false whenever it reports an issue.
            areMitigated = areMitigated && (!tempHasIssues || tempAreMitigated);
        }

        /// <summary>
        /// Adds Section 9 to the Evidence of Compliance Report. This section covers the Requirement:
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            // These local flags are dropped once the section is written.
            bool hasIssues = false;
            bool areMitigated = true;

            AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
        }

        /// <summary>
        /// Adds Section 9 to the Evidence of Compliance Report. This section covers the Requirement:
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            // Set bookmark to this section. All 'subsections' of this section have this section as their parent.
            OfficeWordAPIUtil.AddBookmark("Section2.9", doc);

            //Add Content Here
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.9 - Controlling physical access to cardholder data"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);//add blank parra

            Paragraph paragraph_quote = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "9"), IL8NHelper._getstring(category, "S3", "Restrict physical access to cardholder data"), Maincategory);
            // Spacer inside the border between the requirement quote and the guidance.
            Paragraph paragraph_quote2 = new Paragraph();

            Paragraph paragraph_guidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Any physical access to data or systems that house cardholder data provides the opportunity for individuals to access devices or data and to remove systems or hardcopies, and should be appropriately restricted. For the purposes of Requirement 9, \"onsite personnel\" refers to full-time and part-time employees, temporary employees, contractors and consultants who are physically present on the entity's premises. A \"visitor\" refers to a vendor, guest of any onsite personnel, service workers, or anyone who needs to enter the facility for a short duration, usually not more than one day. \"Media\" refers to all paper and electronic media containing cardholder data."), Maincategory);
            
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() {
                paragraph_quote,
                paragraph_quote2,
                paragraph_guidance
            });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The flags go by reference, so the badge check in 9.1 alone decides the outcome of
            // the whole section.
            Section9_1.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
        }
    }
}
