/*
 * Writes subsection 2.1.2 for PCI DSS requirement 1.2. It adds a bookmark, a heading and a
 * bordered block holding the requirement, its guidance and an explanatory note. It reads no survey
 * answers and reports no compliance flags, so the content is the same for every assessment.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    /// <summary>
    /// The class has no access modifier, so it is internal and can be called only from within this
    /// assembly, as Section1 does.
    /// </summary>
    class Section1_2
    {
        static string category = "Section1_2";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys)
		{
			// The bookmark is added first so that it sits at the heading that follows.
			OfficeWordAPIUtil.AddBookmark("Section2.1.2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.2 - Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<Paragraph> reqs = new List<Paragraph>();
			Paragraph met1p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.2"), IL8NHelper._getstring(category, "S3", "Build firewall and router configurations that restrict connections between untrusted networks and any system components in the cardholder data environment."), Maincategory);
			// The empty paragraphs space the requirement, guidance and note apart within the
			// bordered block.
			Paragraph met2p = new Paragraph();
			Paragraph met3p = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "PCI DSS Guidance: It is essential to install network protection between the internal, trusted network and any untrusted network that is external and/or out of the entity's ability to control or manage. Failure to implement this measure correctly results in the entity being vulnerable to unauthorized access by malicious individuals or software. For firewall functionality to be effective, it must be properly configured to control and/or limit traffic into and out of the entity's network."), Maincategory);
			Paragraph met4p = new Paragraph();
			// The note is built with CreateParagraph instead of the requirement or guidance
			// helpers, so it does not take their formatting.
			Paragraph met5p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Instruction: Note: An \"untrusted network\" is any network that is external to the networks belonging to the entity under review, and/or which is out of the entity's ability to control or manage."), HorizontalAlignmentType.Justify, false, false);

			reqs.Add(met1p);
			reqs.Add(met2p);
			reqs.Add(met3p);
			reqs.Add(met4p);
			reqs.Add(met5p);

			OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqs);
		} 
    }
}
