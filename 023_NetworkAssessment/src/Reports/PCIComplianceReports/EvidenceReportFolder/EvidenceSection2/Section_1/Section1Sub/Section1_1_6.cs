using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    public class Section1_1_6
    {
		
		static string category = "Section1_1_6";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.1.1.2", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.1.2 - Business justification for use of all services, protocols and ports allowed"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The entries appear in the bordered block in the order they are added, with the empty
            // paragraphs spacing them apart.
            List<Paragraph> reqs = new List<Paragraph>();
            Paragraph met1p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.1.6"), IL8NHelper._getstring(category, "S3", "Documentation and business justification for use of all services, protocols, and ports allowed, including documentation of security features implemented for those protocols considered to be insecure."),Maincategory);
            Paragraph met2p = new Paragraph();
            Paragraph met3p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S4", "1.1.6.a"), IL8NHelper._getstring(category, "S5", "Verify that firewall and router configuration standards include a documented list of all services, protocols and ports, including business justification for each- for example, hypertext transfer protocol (HTTP) and Secure Sockets Layer (SSL), Secure Shell (SSH), and Virtual Private Network (VPN) protocols."),Maincategory);
            Paragraph met4p = new Paragraph();
            Paragraph met5p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S6", "1.1.6.b"), IL8NHelper._getstring(category, "S7", "Identify insecure services, protocols, and ports allowed; and verify that security features are documented for each service."),Maincategory);
            Paragraph met6p = new Paragraph();
            Paragraph met7p = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S8", "PCI DSS Guidance: Compromises often happen due to unused or insecure service and ports, since these often have known vulnerabilities and many organizations don't patch vulnerabilities for the services, protocols, and ports they don't use (even though the vulnerabilities are still present). By clearly defining and documenting the services, protocols, and ports that are necessary for business, organizations can ensure that all other services, protocols, and ports are disabled or removed. If insecure services, protocols, or ports are necessary for business, the risk posed by use of these protocols should be clearly understood and accepted by the organization, the use of the protocol should be justified, and the security features that allow these protocols to be used securely should be documented and implemented. If these insecure services, protocols, or ports are not necessary for business, they should be disabled or removed."),Maincategory);

            reqs.Add(met1p);
            reqs.Add(met2p);
            reqs.Add(met3p);
            reqs.Add(met4p);
            reqs.Add(met5p);
            reqs.Add(met6p);
            reqs.Add(met7p);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, reqs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // This introductory sentence has to be written before the helper call, because the
            // helper appends the port list directly after whatever is already in doc.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "The list of open ports discovered during an external scan of the network are documented below along with their business justification."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string title = PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET;
            // The flags go by ref, so whatever this helper finds is combined with the results of
            // the other subsections in Section1.
            ComplianceHelper.BusinessJustification(doc, surveys, title, Survey.Model.Survey.InFormModule.PCI, ref hasIssues, ref areMitigated, false);
        }
	
    }
}
