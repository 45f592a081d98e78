/*
 * Writes report section 2.1 (the PCI DSS firewall requirement) into a Word document and then has
 * the Section1Sub classes add their subsections in a fixed order, with page breaks or empty
 * paragraphs between them. Two flags are passed by ref through every subsection that judges
 * compliance: hasIssues is set when an answer shows a gap, and areMitigated is cleared when a gap
 * has no compensating control. CheckCompliance runs the same rendering only to collect those
 * flags. The other AddReportSection overload renders without reporting any flags.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1
{
    public class Section1
    {
        /// <summary>
        /// Key group passed to IL8NHelper._getstring with each string id; the third argument there
        /// is the text used by default.
        /// </summary>
        static string category = "Section1";
        static string Maincategory = "Evidence Report";
    
	    /// <summary>
	    /// Renders into a new WordDocument that is dropped afterwards, so only the flags come out.
	    /// They are merged into the caller's flags. Example: hasIssue true and isMitigated false
	    /// makes areMitigated false. If hasIssue stays false, areMitigated is left unchanged
	    /// whatever isMitigated ends up as.
	    /// </summary>
	    public static void CheckCompliance(List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, ref bool hasIssues, ref bool areMitigated)
		{
			bool hasIssue = false;
			// Starts true because the subsections only AND their own results into it; starting
			// false would report every section as unmitigated.
			bool isMitigated = true;
			WordDocument doc = new WordDocument();
			AddReportSection(doc, surveys, sa, na, new DefaultIndependentSoftStyle(), ref hasIssue, ref isMitigated);
			hasIssues = hasIssues || hasIssue;
			areMitigated = areMitigated && ( ! hasIssue || isMitigated);
	    }

	    /// <summary>
        /// Generate and add section 2.1 to the given document.
        /// </summary>        
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, IReportStyle _reportStyle)
        {		
			// These are the same neutral starting values as in CheckCompliance, and their final
			// values are thrown away.
			bool dummy1 = false;
			bool dummy2 = true;
			AddReportSection(doc, surveys, sa, na, _reportStyle, ref dummy1, ref dummy2);
        }
		
		public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, IReportStyle _reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.1", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1 - Install and maintain firewall to protect cardholder data"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<Paragraph> reqs = new List<Paragraph>();
            Paragraph defaults = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.0"), IL8NHelper._getstring(category, "S3", "Install and maintain a firewall configuration to protect cardholder data."),Maincategory);

            reqs.Add(defaults);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqs);
            // The call order here is the order in the document. The subsection classes write
            // straight into doc, so reordering these calls reorders the report.
            Section1Sub.Section1_1_4.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddPageBreak(doc);
            Section1Sub.Section1_1_6.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddPageBreak(doc);
            // Section1_2 takes no flags: it writes only a heading and requirement text and judges
            // nothing.
            Section1Sub.Section1_2.AddReportSection(doc, surveys);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section1Sub.Section1_2_1.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section1Sub.Section1_3_5.AddReportSection(doc, surveys, sa, _reportStyle, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section1Sub.Section1_3_6.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Section1Sub.Section1_3_8.AddReportSection(doc, surveys, na, ref hasIssues, ref areMitigated);
        }
    }
}
