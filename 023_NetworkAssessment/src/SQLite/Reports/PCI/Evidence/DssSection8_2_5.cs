/*
 * Writes PCI DSS section 8.2.5 on password history. AddReportSection adds the bookmark, the
 * heading and a bordered block with the requirement and guidance, then calls
 * PasswordHistoryPolicyTable. That method selects the Enforce password history rows, checks the
 * compensating controls survey topic CCW_8_2_5, and renders a styled policy table. It follows the
 * same pattern as the 8.1.7 lockout table, including the hasCCW flag handed to the table builder.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Ported;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    class DssSection8_2_5
    {
        public static string _defaultFontName = "Calibri";

        static public void PasswordHistoryPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();

            Dictionary<string, List<PolicySettingRow>> returnValue = new Dictionary<string, List<PolicySettingRow>>();

            // If the Enforce password history setting was not collected, nothing further is
            // written for this section.
            if (passwordPolicyRows.ContainsKey("Enforce password history"))
            {
                returnValue.Add("Enforce password history", passwordPolicyRows["Enforce password history"]);


                var compensatingControlSurvey = surveys.GetFirstSurveyWithTitle(PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> compensatedTopics = new List<string>();
                // Becomes true when a CCW_8_2_5 topic with an empty response is seen before the
                // loop breaks. It stays false with no worksheet survey or no such topics. For
                // example, responses [empty, empty] give hasCCW true and no compensated topic.
                bool hasCCW = false;
                if (compensatingControlSurvey != null)
                {

                    //8.2.5
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_2_5"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Enforce password history");
                            break;
                        }
                        else
                        {
                            hasCCW = true;
                        }
                    }
                }
                // The table builder receives both the compensated names and hasCCW, in the same
                // form as the 8.1.7 lockout table.
                var table = ReportSecurityPolicy.AddPolicyTable(doc, returnValue, data.ComputerList.Count, compensatedTopics, hasCCW);
                PciEvidence.ApplyBlueTableStyle(table);

                // The footnote depends only on the name list, not on hasCCW, so empty worksheet
                // responses alone add no footnote.
                if (compensatedTopics.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left, _defaultFontName, 22);
                }
            }
        }

        static public void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.8.2.3", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.2.3 New password/phrase requirements", "Heading41", PciEvidence._defaultFontName);

            var rPara = OfficeApiUtil.GetPCiDssRequirementParagraph("8.2.5", "Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used.", _defaultFontName, 22);

            // A blank spacer paragraph between the requirement and the guidance inside the
            // bordered block.
            Paragraph emptyPara = new Paragraph();

            var gPara = OfficeApiUtil.GetPCiDssGuidanceParagraph("If password history isn't maintained, the effectiveness of changing passwords is reduced, as previous passwords can be reused over and over. Requiring that passwords cannot be reused for a period of time reduces the likelihood that passwords that have been guessed or brute-forced will be used in the future.", PciEvidence._defaultFontName, 22);


            //Build the text block first.  Start with the description of the Requirement as its technical term.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { rPara, emptyPara, gPara });
            OfficeApiUtil.AddEmptyParagraph(doc);
            PasswordHistoryPolicyTable(doc, surveys, sa);
        }        
    }
}
