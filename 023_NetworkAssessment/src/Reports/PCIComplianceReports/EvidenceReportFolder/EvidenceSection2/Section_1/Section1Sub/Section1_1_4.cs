using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    public class Section1_1_4
    {
		static string category = "Section1_1_4";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.1.1.1", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.1.1 - Requirements for firewall at each Internet connections and between DMZ and internal network zone"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph met1p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.1.4"), IL8NHelper._getstring(category, "S3", "Requirements for a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone."),Maincategory);
            // The empty paragraphs act as spacers between the requirement, test and guidance
            // entries inside the bordered block.
            Paragraph met2p = new Paragraph();
            Paragraph met3p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S4", "1.1.4.a"), IL8NHelper._getstring(category, "S5", "Examine the firewall configuration standards and verify that they include requirements for a firewall at each Internet connection and between any DMZ and the internal network zone."),Maincategory);
            Paragraph met4p = new Paragraph();
            Paragraph met5p = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S6", "PCI DSS Guidance: Using a firewall on every Internet connection coming into (and out of) the network, and between any DMZ and the internal network, allows the organization to monitor and control access and minimizes the chances of a malicious individual obtaining access to the internal network via an unprotected connection."),Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { met1p, met2p, met3p, met4p, met5p });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The worksheet survey is looked up once by title and used again for the part b
            // control at CCW_1_1_4b.
            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            bool isMitigated = false;
            string compensatingControls = string.Empty;
            // Only the first matching topic is used, because the loop breaks after one pass
            // whatever the response. If that response is empty, isMitigated stays false and the
            // part counts as unmitigated.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(survey, "CCW_1_1_4"))
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    isMitigated = true;
                    compensatingControls = topic.Response;
                }

                break; //only support 1 for now
            }

            Survey.Model.Survey pre_survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            // Each matching FW_REQ topic writes its own paragraph. ToUpper makes the match
            // case-insensitive, so "no" and "No" both count as NO.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(pre_survey, "FW_REQ"))
            {
                if (topic.Response.ToUpper() == "NO")
                {
                    // With a compensating control, the lead sentence is followed by the worksheet
                    // response, written word for word.
                    if (isMitigated)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks.  However, the following compensating controls are in place:"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, compensatingControls, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                    }
                    else
                    {
                        // Without one, the remediation notice is built separately so it can be
                        // coloured red before it is added to doc.Body.
                        Paragraph unmetp = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks. Further action should be taken to ensure the situation is remediated."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, true); 
                        OfficeWordAPIUtil.SetParagraphTextColor(unmetp, "red");
                        doc.Body.Add(unmetp);
                    }

                    // Example: areMitigated enters as true and the answer is NO with no control,
                    // so hasIssues becomes true and areMitigated becomes false. A later NO that
                    // does have controls cannot set it back to true.
                    hasIssues = true;
                    areMitigated = areMitigated && isMitigated;
                }
                else if (topic.Response.ToUpper() == "YES")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "The required firewall(s) is/are implemented at each Internet connection as required to secure the Cardholder Data Environment."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph met6p = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S10", "1.1.4.b"), IL8NHelper._getstring(category, "S11", "Verify that the current network diagram is consistent with the firewall configuration standards."),Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { met6p });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Reset so that the part a control text and state cannot carry over into part b.
            isMitigated = false;
            compensatingControls = string.Empty;
            foreach (Topic topic in SurveyHelper.GetTopicWithId(survey, "CCW_1_1_4b"))
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    isMitigated = true;
                    compensatingControls = topic.Response;
                }

                break; //only support 1 for now
            }

            Survey.Model.Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            // Part b repeats the part a logic, but reads FW_REQUIRED from the verification survey.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(verifySurvey, "FW_REQUIRED"))
            {
                if (topic.Response.ToUpper() == "NO")
                {
                    if (isMitigated)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "The current network diagram is not consistent with the firewall configuration standards.  However, the following compensating controls are in place:"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, compensatingControls, Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
                    }
                    else
                    {
                        Paragraph unmetp = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "The current network diagram is not consistent with the firewall configuration standards. Further action should be taken to ensure the situation is remediated."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, true);
                        OfficeWordAPIUtil.SetParagraphTextColor(unmetp, "red");
                        doc.Body.Add(unmetp);
                    }

                    hasIssues = true;
                    areMitigated = areMitigated && isMitigated;
                }
                else if (topic.Response.ToUpper() == "YES")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The required network diagram document is consistent with the firewall configuration standards."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
                }
            }
        }
	
    }
}
