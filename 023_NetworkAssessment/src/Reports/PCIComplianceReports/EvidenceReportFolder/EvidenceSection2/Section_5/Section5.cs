/*
 * Builds section 2.5 of the evidence report in a Word document and collects the compliance flags
 * of its subsections. AddReportSection writes a bookmark, a heading and a bordered block holding
 * the requirement and its guidance, then calls the 5.1, 5.2 and 5.3 builders in that order. Each
 * builder receives the same ref flags, so they accumulate across all three. CheckCompliance runs
 * that whole build only to get the flags and folds them into the caller's totals. The shorter
 * overload produces the report and drops the flags.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5
{
    class Section5
    {
        /// <summary>
        /// Key group passed to IL8NHelper._getstring along with a string id such as S1 and the
        /// English text for that id.
        /// </summary>
        static string category = "Section5";
        static string Maincategory = "Evidence Report";
        public static void CheckCompliance(List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, String[] savedServices, ref bool hasIssues, ref bool areMitigated)
        {
            // Locals start at "no issue, mitigated", so each subsection only has to record what it
            // finds.
            bool hasIssue = false, isMitigated = true;
            // A new, unsaved WordDocument is used, so the full section is rendered and then thrown
            // away; only the flags matter to this caller.
            Section5.AddReportSection(new WordDocument(), surveys, sa, na, savedServices, ref hasIssue, ref isMitigated);

            // Folding rather than assigning lets one caller gather results from several sections:
            // hasIssues can only be switched on here, never cleared.
            hasIssues |= hasIssue;
            // An unmitigated issue clears the caller's flag and nothing else does. For example,
            // hasIssue=false leaves areMitigated as it was, whatever isMitigated holds;
            // hasIssue=true and isMitigated=false make it false.
            areMitigated &= !hasIssue || isMitigated;
        }

        /// <summary>
        /// For callers that only want the rendered section; the flags are computed into locals and
        /// discarded.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, String[] savedServices)
        {
            bool hasIssues = false;
            bool areMitigated = true;

            AddReportSection(doc, surveys, sa, na, savedServices, ref hasIssues, ref areMitigated);
        }

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, String[] savedServices, ref bool hasIssues, ref bool areMitigated)

        {
            // The bookmark goes in before the heading, so anything that targets "Section2.5" lands
            // on the heading.
            OfficeWordAPIUtil.AddBookmark("Section2.5", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5 - Protection against Malicious Software"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5"), IL8NHelper._getstring(category, "S3", "Protect all systems against malware and regularly update anti-virus software or programs."), Maincategory);
            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "Malicious software, commonly referred to as \"malware\"-including viruses, worms, and Trojans- enters the network during many business-approved activities including employee e-mail and use of the Internet, mobile computers, and storage devices, resulting in the exploitation of system vulnerabilities. Anti-virus software must be used on all systems commonly affected by malware to protect systems from current and evolving malicious software threats. Additional anti-malware solutions may be considered as a supplement to the anti-virus software; however, such additional solutions do not replace the need for anti-virus software to be in place."), Maincategory);
            paragraphs.Add(pciRule);
            // The empty paragraph puts a gap between the requirement and the guidance inside the
            // same bordered block.
            paragraphs.Add(new Paragraph());
            paragraphs.Add(pciGuidance);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //5.1 - Deploy anti-virus software on all systems affected by malicious software
            Section5_1.AddReportSection(doc, surveys, na, savedServices, ref hasIssues, ref areMitigated);
            // The empty paragraphs between the subsection calls are the only spacing between 5.1,
            // 5.2 and 5.3.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //5.2 - Ensure that all anti-virus programs are capable of detecting, removing, and protecting against all known types of malicious software
            Section5_2.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            // Each subsection is given only the inputs it takes: 5.2 gets no savedServices, and
            // 5.3 gets only the surveys.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //5.3 - Ensure that anti-virus mechanisms are actively running and cannot be disabled or altered by users, unless specifically authorized by management on a case-by-case basis for a limited time period
            Section5_3.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
        }
    }
}
