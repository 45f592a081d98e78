/*
 * Writes heading 2.3 and the bordered block with PCI DSS requirement 3 and its guidance into a
 * Word document. It then passes the same document and the two ref flags to Section3_2, which adds
 * the rest. All three entry points share one body. CheckCompliance runs it against a fresh
 * WordDocument only to get the flags, while the short AddReportSection overload writes into a real
 * document and discards them. No flag is set in this class, so any change to hasIssues or
 * areMitigated comes from the subsection call.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_3
{
    class Section3
    {
        /// <summary>
        /// Category under which the S1 to S4 strings are looked up through IL8NHelper.
        /// </summary>
        private static string category = "Section3";
        private static string Maincategory = "Evidence Report";
        public static void CheckCompliance(List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {
            bool hasIssues2 = false;
            bool areMitigated2 = true;
            // Rendering into a discarded document keeps this content out of any real report, so
            // only the flags come back.
            AddReportSection(new WordDocument(), surveys, sa, na, ref hasIssues2, ref areMitigated2);
            hasIssues |= hasIssues2;
            // Mitigation is lowered only when this section found issues it left unmitigated. For
            // example, hasIssues2 true with areMitigated2 false makes areMitigated false, while
            // hasIssues2 false leaves it unchanged.
            areMitigated &= (!hasIssues2 || areMitigated2);
        }
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
        {
            bool hasIssues = false, areMitigated = true;
            AddReportSection(doc, surveys, sa, na, ref hasIssues, ref areMitigated);
        }

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
        {

            #region 2.3
            OfficeWordAPIUtil.AddBookmark("Section2.3", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.3 - Protection of stored cardholder data"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        
            List<Paragraph> reqGuide = new List<Paragraph>();
            Paragraph req = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "3"), IL8NHelper._getstring(category, "S3", "Protect stored cardholder data"), Maincategory);
            Paragraph guide = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Protection methods such as encryption, truncation, masking, and hashing are critical components of cardholder data protection. If an intruder circumvents other security controls and gains access to encrypted data, without the proper cryptographic keys, the data is unreadable and unusable to that person. Other effective methods of protecting stored data should also be considered as potential risk mitigation opportunities. For example, methods for minimizing risk include not storing cardholder data unless absolutely necessary, truncating cardholder data if full PAN is not needed, and not sending unprotected PANs using end-user messaging technologies, such as e-mail and instant messaging. Please refer to the PCI DSS and PA-DSS Glossary of Terms, Abbreviations, and Acronyms for definitions of \"strong cryptography\" and other PCI DSS terms."), Maincategory);
            reqGuide.Add(req);
            // An empty paragraph separates the requirement from the guidance inside the bordered
            // block.
            reqGuide.Add(new Paragraph());
            reqGuide.Add(guide);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqGuide);
            #endregion 2.3

            // The flags are passed by ref so that the subsection's findings reach this method's
            // caller.
            Section3Sub.Section3_2.AddReportSection(doc, surveys, sa, na, ref hasIssues, ref areMitigated);
        }
    }
}
