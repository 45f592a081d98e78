/*
 * Writes the 1.1.4 firewall section in two parts, each a bordered requirement block followed by
 * findings. Part a reads the FW_REQ answer from the first pre-questionnaire survey, and part b
 * reads the FW_REQUIRED answer from the first verification survey. A NO answer prints either the
 * matching compensating controls worksheet response or a red remediation line, a YES prints a
 * confirmation, and any other answer prints nothing. Each part reads its own worksheet topic,
 * CCW_1_1_4 or CCW_1_1_4b, through shared variables that are reset between the parts.
 */
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    using Independentsoft.Office.Word;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System.Collections.Generic;

    /// <summary>
    /// 1.1.4.a, 1.1.4.b
    /// </summary>
    public class DssSection1_1_4
    {
        // Static class only
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Adds the 1.1.4 report section to the PCI Word doc
        /// </summary>
        /// <param name="doc">The PCI Word doc</param>
        /// <param name="surveys">The associated PCI Surveys</param>
        static public void AddReportSection(WordDocument doc, List<Survey> surveys)
        {
            // Add Header
            OfficeApiUtil.AddBookmark("Section2.1.1.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1.1.1 Requirements for firewall at each Internet connections and between DMZ and internal network zone", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Paragraph section1_1_4 = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.4", "Requirements for a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone.",
                DssSection1_1_4._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            // Blank paragraphs separate the requirement, the sub-requirement and the guidance
            // inside one bordered block.
            Paragraph dummyEmpty1 = new Paragraph();

            Paragraph section1_1_4a = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.4.a", "Examine the firewall configuration standards and verify that they include requirements for a firewall at each Internet " +
                "connection and between any DMZ and the internal network zone.",
                DssSection1_1_4._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            Paragraph dummyEmpty2 = new Paragraph();

            Paragraph guidance1_1_4a = OfficeApiUtil.GetPCiDssGuidanceParagraph("PCI DSS Guidance: Using a firewall on every Internet connection coming into (and out of) the network, and between " +
                "any DMZ and the internal network, allows the organization to monitor and control access and minimizes the chances of a " +
                "malicious individual obtaining access to the internal network via an unprotected connection.",
                DssSection1_1_4._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { section1_1_4, dummyEmpty1, section1_1_4a, dummyEmpty2, guidance1_1_4a });

            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            // Looked up once and reused for the worksheet topics of both parts.
            Survey ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

            bool foundCcw = false;
            string ccwResponse = string.Empty;
            // Only the first CCW_1_1_4 topic is considered, because the loop breaks after it
            // either way; an empty response there leaves foundCcw false even if later topics have
            // text.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_1_1_4"))
            {
                if (!string.IsNullOrEmpty(topic.Response)) 
                {
                    foundCcw = true;
                    ccwResponse = topic.Response;
                }
                break;
            }

            Survey presqSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);

            // add the pci summary
            foreach (Topic topic in SurveyHelper.GetTopicWithId(presqSurvey, "FW_REQ"))
            {
                // The comparison is case-insensitive via ToUpper. Each FW_REQ topic adds its own
                // paragraph, and answers other than yes or no add none.
                if (topic.Response.ToUpper() == "NO")
                {
                    if (foundCcw)
                    {
                        // With a worksheet entry the finding is not passed the red colour, and the
                        // entry text follows as its own paragraph after a blank line.
                        OfficeApiUtil.AddParagraph(doc, "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks.  " +
                            "However, the following compensating controls are in place:", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc);
                        OfficeApiUtil.AddParagraph(doc, ccwResponse, HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                    }
                    else
                    {
                        // Without a worksheet entry, the finding is written with the red colour
                        // argument and a remediation sentence.
                        OfficeApiUtil.AddParagraph(doc, "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks. " +
                            "Further action should be taken to ensure the situation is remediated.", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true, new Color("red"));
                    }
                }
                else if (topic.Response.ToUpper() == "YES")
                {
                    OfficeApiUtil.AddParagraph(doc, "The required firewall(s) is/are implemented at each Internet connection as required to secure the Cardholder Data Environment.", 
                        HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
                }
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //add part b
            Paragraph section1_1_4b = OfficeApiUtil.GetPCiDssRequirementParagraph("1.1.4.b", "Verify that the current network diagram is consistent with the firewall configuration standards.",
                DssSection1_1_4._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);

            // Part b's requirement gets its own bordered block, apart from the part a block above.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { section1_1_4b });

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Reset so that part a's worksheet answer cannot appear under part b.
            foundCcw = false;
            ccwResponse = string.Empty;
            // Same first-topic-only rule as part a, applied to CCW_1_1_4b.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_1_1_4b"))
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    foundCcw = true;
                    ccwResponse = topic.Response;
                }
                break;
            }

            // pci survey
            Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);

            // add the pci summary
            foreach (Topic topic in SurveyHelper.GetTopicWithId(verifySurvey, "FW_REQUIRED"))
            {
                // Part b's answers come from the verification survey's FW_REQUIRED topics and get
                // the same NO/YES handling as part a, with part b's own worksheet text.
                if (topic.Response.ToUpper() == "NO")
                {
                    if (foundCcw)
                    {
                        OfficeApiUtil.AddParagraph(doc, "The current network diagram is not consistent with the firewall configuration standards.  However, the following compensating controls are in place:", 
                            HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);

                        OfficeApiUtil.AddEmptyParagraph(doc);
                        OfficeApiUtil.AddParagraph(doc, ccwResponse, HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                    }
                    else
                    {
                        OfficeApiUtil.AddParagraph(doc, "The current network diagram is not consistent with the firewall configuration standards. Further action should be taken to " +
                            "ensure the situation is remediated.", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true, new Color("red"));
                    }
                }
                else if (topic.Response.ToUpper() == "YES")
                {
                    OfficeApiUtil.AddParagraph(doc, "The required network diagram document is consistent with the firewall configuration standards.",
                        HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
                }
            } 
        }
    }
}
