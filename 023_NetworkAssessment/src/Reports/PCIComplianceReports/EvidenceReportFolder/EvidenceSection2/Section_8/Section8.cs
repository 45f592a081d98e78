/*
 * Builds section 2.8 of the evidence report, on identifying and authenticating access to system
 * components, and reports whether any problems were found. The ref-flag overload writes the
 * bookmark, the heading and a bordered block of requirement, guidance and note text. It then
 * passes the same document and flags to the 8.1, 8.2, 8.3 and 8.5 builders in that order, with an
 * empty paragraph between them. The overload without flags starts them at no issues and mitigated
 * and drops the result. CheckCompliance renders into a fresh document only to collect the flags
 * and fold them into the caller's values.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8
{
    class Section8
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, with the
        /// keys S1 to S6.
        /// </summary>
        private static string category = "Section8";
        /// <summary>
        /// Passed as the last argument to the requirement and guidance paragraph builders.
        /// </summary>
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// Works out section 8 compliance without visible output: it renders into a new
        /// WordDocument with the default style and throws the document away, so only the flags are
        /// kept.
        /// </summary>
        public static void CheckCompliance(List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, ref bool hasIssues, ref bool areMitigated)
        {
            // Starts at the neutral values, no issues and mitigated, so only a subsection that
            // finds a problem changes them.
            bool tempHasIssues = false;
            bool tempAreMitigated = true;

            AddReportSection(new WordDocument(), surveys, ad, sa, new DefaultIndependentSoftStyle(), ref tempHasIssues, ref tempAreMitigated);

            // Issues add up: once any section reports one, the caller's flag stays true.
            hasIssues = hasIssues || tempHasIssues;
            // A section with no issues leaves areMitigated unchanged, and a section with issues
            // can only clear it. Example: the caller has true, and the section returns issues true
            // and mitigated false, which gives false. If the section returns issues false, the
            // result stays true whatever tempAreMitigated holds.
            areMitigated = areMitigated && (!tempHasIssues || tempAreMitigated);
        }

        /// <summary>
        /// Adds Section 8 to the Evidence of Compliance Report. This section covers the Requirement:
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, IReportStyle reportStyle)
        {
            // These local flags let this overload be used for output alone; their final values are
            // dropped.
            bool hasIssues = false;
            bool areMitigated = true;

            AddReportSection(doc, surveys, ad, sa, reportStyle, ref hasIssues, ref areMitigated);
        }

        /// <summary>
        /// Adds Section 8 to the Evidence of Compliance Report. This section covers the Requirement:
        /// </summary>
        /// <param name="doc">the doc to be added to</param>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            // Set bookmark to this section. All 'subsections' of this section have this section as their parent.
            OfficeWordAPIUtil.AddBookmark("Section2.8", doc);

            //Add Content Here
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.8 - Access to Cardholder Data Environment (CDE) system components"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);//add blank parra

            Paragraph paragraph_quote = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "8"), IL8NHelper._getstring(category, "S3", "Identify and authenticate access to system components"), Maincategory);
            // Empty paragraph used as a spacer inside the border, between the requirement quote
            // and the guidance.
            Paragraph paragraph_quote2 = new Paragraph();

            Paragraph paragraph_guidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Assigning a unique identification (ID) to each person with access ensures that each individual is uniquely accountable for their actions. When such accountability is in place, actions taken on critical data and systems are performed by, and can be traced to, known and authorized users and processes. The effectiveness of a password is largely determined by the design and implementation of the authentication system- particularly, how frequently password attempts can be made by an attacker, and the security methods to protect user passwords at the point of entry, during transmission, and while in storage."), Maincategory);
            Paragraph paragraph_guidance2 = new Paragraph();

            // The label and the body text are built as separate runs with different formatting
            // flags and joined into one paragraph below.
            Run note_run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S5", "Note:") + " ", true, false, false);
            Run note_text_run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S6", " These requirements are applicable for all accounts, including point-of-sale accounts, with administrative capabilities and all accounts used to view or access cardholder data or to access systems with cardholder data. This includes accounts used by vendors and other third parties (for example, for support or maintenance). These requirements do not apply to accounts used by consumers (e.g., cardholders). However, Requirements 8.1.1, 8.2, 8.5, 8.2.3 through 8.2.5, and 8.1.6 through 8.1.8 are not intended to apply to user accounts within a point-of-sale payment application that only have access to one card number at a time in order to facilitate a single transaction (such as cashier accounts)."), false, false, false);

            Paragraph paragraph_note = new Independentsoft.Office.Word.Paragraph();
            paragraph_note.Add(note_run);
            paragraph_note.Add(note_text_run);

            // The order of this list is the order in which the paragraphs appear inside the
            // border.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() {
                paragraph_quote,
                paragraph_quote2,
                paragraph_guidance,
                paragraph_guidance2,
                paragraph_note
            });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The subsections share doc, hasIssues and areMitigated by reference. Each one appends
            // after the one before and can change the flags the caller sees.
            Section8_1.AddReportSection(doc, surveys, ad, sa, reportStyle, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_2.AddReportSection(doc, surveys, ad, sa, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Section8_3.AddReportSection(doc, surveys, ad, sa, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The 8.5 builder receives neither sa nor reportStyle.
            Section8_5.AddReportSection(doc, surveys, ad, ref hasIssues, ref areMitigated);
        }
    }
}
