/*
 * Writes section 16, Communication Security, of a GDPR evidence-of-compliance report into a Word
 * document. Every helper appends to the end of the document body, so the order of the calls sets
 * the order of the output. First comes subsection 16.1, Network Controls: explanatory text and a
 * table, built from the assessment data, of devices outside Active Directory. Next is an optional
 * Compensating Control block for the outbound-communication issue, taken from the survey helper's
 * compensating entries. Then comes 16.2, Segregation in Networks, with per-domain OU listings,
 * unless the survey is a workgroup. A page break closes the section.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Survey.Model.Survey;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        public static void CommunicationSecurity(WordDocument doc, GDPRSurveyHelper surveyHelper, AssessmentData s3dbData)
        {
            // The bookmark is appended before the heading, so in body order it sits at the very
            // start of the section.
            OfficeWordAPIUtil.AddBookmark("CommunicationSecurity", doc, null, null);
            // The section number is joined outside the localized lookup, so only the title text is
            // translated; the third argument is the fallback text for the key.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "16 - " + IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("NetworkControls", doc, null, null);
            AddLightBlueTitle(doc, "16.1 - " + IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"));
            // This is a one-item list because CreateBorderParagraph takes a list of lines to put
            // inside one bordered paragraph.
            List<String> sell = new List<String> { IL8NHelper._getstring(category, "S178", "ISO 27001 (13.1.1f):  Network Controls") };
            doc.Body.Add(CreateBorderParagraph(sell));
            AddPara(doc, IL8NHelper._getstring(category, "S179", "Systems on the network should be authenticated. The use of a domain environment allows authentication of computers through the Domain Controllers. The following systems were found outside the Active Directory domain and should be reviewed for authorisation."));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S180", "This section contains a listing of all devices which were not joined to a domain or workgroup."));
            // The device table is appended after the two explanatory paragraphs above it.
            ComplianceHelper.AddNonActiveDirectoryServersTable(ref doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR);

                    // These are the compensating-control entries for this issue title. The whole
                    // block is written only when GDPR_Resovled returns true for this list.
                    List<CCWResolved> issue_1 = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "OUTBOUND COMMUNICATION ALLOWED TO UNKNOWN SOURCE");
                    bool resolv_1 = GDPRCCWHelper.GDPR_Resovled(issue_1);
                    if (resolv_1)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (var d in issue_1)
                        {
                            // Even when the block is shown, entries not marked resolved are
                            // skipped, so only resolved mitigations are listed.
                            if (d.resolved)
                            {
                                // Each resolved entry becomes one paragraph of two runs: the issue
                                // text followed by ": ", then the mitigation text. Both runs are
                                // set to black explicitly.
                                Paragraph paraMitigation = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                                var run1 = OfficeWordAPIUtil.CreateRun((d.issueText + ": "), true, false, false);
                                run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                                var run2 = OfficeWordAPIUtil.CreateRun((d.mitigation), false, false, false);
                                run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                                paraMitigation.Add(run1);
                                paraMitigation.Add(run2);

                                doc.Body.Add(paraMitigation);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Footnote number 1 ties this compensating-control block to its issue
                        // title.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S448", "Outbound Communication Allowed To Unknown Source")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
            // For a workgroup survey, all of 16.2 is left out, but the page break below still
            // runs.
            if (!surveyHelper.isWorkGroup)
            {
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                OfficeWordAPIUtil.AddBookmark("SegregationInNetworks", doc, null, null);
                AddLightBlueTitle(doc, "16.2 - " + IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"));
                List<String> sell1 = new List<String> { IL8NHelper._getstring(category, "S182", "ISO 27001 (13.1.3):  Segregation in networks") };
                doc.Body.Add(CreateBorderParagraph(sell1));
                AddPara(doc, IL8NHelper._getstring(category, "S183", "Organisational Units (OU) are used to divide users and computers into segment groups for purposes of applying access rights and security rules. The following is a list of the OU structure of the domains in our network along with a count and types of objects found in each."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                List<SqlDomain> domains = s3dbData.GetDomains();
                foreach (SqlDomain domain in domains)
                {
                    // Even when the survey is not a workgroup, individual domain records can be
                    // workgroups. Each one gets a matching "Domain" or "Workgroup" heading before
                    // its OU list.
                    if (!domain.IsWorkgroup)
                    {

                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + domain.Name, "Heading 4");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + domain.Name, "Heading 4");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    ComplianceHelper.AddOuList(doc, s3dbData, domain, Survey.Model.Survey.InFormModule.GDPR);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
            // The closing page break makes the next section start on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
