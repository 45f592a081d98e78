/*
 * Writes the communication security section of a UK GDPR evidence-of-compliance Word report by
 * appending content to doc.Body in call order, so the order of calls is the section's layout. The
 * section opens with a bookmarked heading and a network controls subsection that lists machines
 * found outside Active Directory. If the outbound-communication check yields resolved items, a
 * compensating-control block with a footnote follows. Unless the assessment is a workgroup, a
 * segregation subsection adds an OU table for each domain. A page break closes the section.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.UKGDPR {
    public partial class UKGDPREvidenceOfCompliance2 {
        /// <summary>
        /// The sa, surveys, reportStyle, scan list and savedServices arguments are only passed
        /// through to the outbound-communication check; isWorkGroup decides whether subsection 16.2
        /// is written.
        /// </summary>
        public static void CommunicationSecurity(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, NetworkAssessment.style.IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices, bool isWorkGroup) {
            // The bookmark is added before the heading so it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("CommunicationSecurity", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "16 - " + IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("NetworkControls", doc, null, null);
            AddLightBlueTitle(doc, "16.1 - " + IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"));

            // Each label is looked up by key, with the English text passed alongside it.
            List<string> issues = new List<string>() { IL8NHelper._getstring(category, "S178", "ISO 27001 (13.1.1f):  Network Controls") };
            doc.Body.Add(CreateBorderParagraph(issues));

            AddPara(doc, IL8NHelper._getstring(category, "S179", "Systems on the network should be authenticated. The use of a domain environment allows authentication of computers through the Domain Controllers. The following systems were found outside the Active Directory domain and should be reviewed for authorisation."));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S180", "This section contains a listing of all devices which were not joined to a domain or workgroup."));

            //NonActiveDirectoryServers table
            ComplianceHelper.AddNonActiveDirectoryServersTable(ref doc, ad, Survey.Model.Survey.InFormModule.GDPR);


            //Outbound Communication Allowed
            ISO27001IssueDetail detail = new ISO27001IssueDetail();
            // IssueType is set before the check runs, and detail is passed by ref so the check can
            // update it.
            detail.IssueType = Issue.ISO27001IssueDetailType.ISO27001OutboundCommunicationAllowed;
            // Both lists start empty and are handed to the check; both are then passed to
            // MakeCCWResolvedList, which builds the per-item resolved data.
            List<string> issuesDetailKeyResolved = new List<string>();
            List<string> issuesDetailKeyUnResolved = new List<string>();



            bool isFound = isISO27001IssueMitigated("ISO27001OutboundCommunicationAllowed", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, issuesDetailKeyResolved, issuesDetailKeyUnResolved);

            List<CCWResolved> data = MakeCCWResolvedList(issuesDetailKeyResolved, issuesDetailKeyUnResolved, surveys, "ISO27001OutboundCommunicationAllowed", false);
            // The compensating-control block is written only when GDPR_Resovled accepts the list;
            // otherwise the section moves straight on.
            bool isResolved = GDPRCCWHelper.GDPR_Resovled(data);
            if (isResolved) {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach (CCWResolved item in data) {
                    // Only entries flagged resolved get a line, even when the block as a whole is
                    // shown.
                    if (item.resolved) {
                        // Each resolved entry becomes one centred paragraph: the issue text plus a
                        // colon as a bold run, then the mitigation as a plain run, both coloured
                        // black.
                        Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "black");
                        Run runHead = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true, false, false);
                        runHead.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run runMessage = OfficeWordAPIUtil.CreateRun(item.mitigation, false, false, false);
                        runMessage.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p1.Add(runHead);
                        p1.Add(runMessage);
                        doc.Body.Add(p1);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The footnote is numbered 1 and names the outbound-communication issue the block
                // refers to.
                doc.Body.Add(CCWFootNote(1, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S448", "Outbound Communication Allowed To Unknown Source")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // When isWorkGroup is true, all of 16.2 is skipped, including its bookmark, so nothing
            // can link to SegregationInNetworks.
            if (!isWorkGroup) {
                //13.1.3 - Segregation in networks
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                OfficeWordAPIUtil.AddBookmark("SegregationInNetworks", doc, null, null);
                AddLightBlueTitle(doc, "16.2 - " + IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"));

                List<string> issues2 = new List<string>() { IL8NHelper._getstring(category, "S182", "ISO 27001 (13.1.3):  Segregation in networks") };
                doc.Body.Add(CreateBorderParagraph(issues2));

                AddPara(doc, IL8NHelper._getstring(category, "S183", "Organisational Units (OU) are used to divide users and computers into segment groups for purposes of applying access rights and security rules. The following is a list of the OU structure of the domains in our network along with a count and types of objects found in each."));

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //OUList table
                List<SqlDomain> domains = ad.GetDomains();
                foreach (SqlDomain domain in domains) {
                    // The per-domain IsWorkgroup flag only chooses the heading label; workgroup
                    // entries still get an OU table below.
                    if (!domain.IsWorkgroup) {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + domain.Name, "Heading 4");
                    }
                    else {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + domain.Name, "Heading 4");
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The OU table is written right after its heading, between two single empty
                    // paragraphs, so each domain's block is spaced the same way.
                    ComplianceHelper.AddOuList(doc, ad, domain, Survey.Model.Survey.InFormModule.GDPR);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }

            // The page break is added in both paths, so the next section always starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
