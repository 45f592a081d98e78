/*
 * Writes PCI DSS section 8.2.4 on password expiration. AddReportSection adds the bookmark, the
 * heading and a bordered block with the requirement and its guidance, then calls
 * PasswordExpirationPolicyTable. That method renders the Maximum password age rows as a styled
 * table. It checks the compensating controls survey for topic CCW_8_2_4, and a non-empty answer
 * there adds a footnote under the table.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Ported;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    class DssSection8_2_4
    {
        public static string _defaultFontName = "Calibri";

        static public void PasswordExpirationPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {

            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();

            Dictionary<string, List<PolicySettingRow>> returnValue = new Dictionary<string, List<PolicySettingRow>>();

            // Without a collected Maximum password age setting, the section ends after the
            // requirement block with no table.
            if (passwordPolicyRows.ContainsKey("Maximum password age"))
            {
                returnValue.Add("Maximum password age", passwordPolicyRows["Maximum password age"]);


                var compensatingControlSurvey = surveys.GetFirstSurveyWithTitle(PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> compensatedTopics = new List<string>();
                // With no worksheet survey the list stays empty, which suppresses the footnote.
                // The loop stops at the first non-empty response, so the name is added at most
                // once.
                if (compensatingControlSurvey != null)
                {

                    //8.2.4
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_2_4"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Maximum password age");
                            break;
                        }
                    }
                }
                // This call passes only the rows and the computer count. The compensated topic
                // list here decides only whether the footnote below is written.
                var table = ReportSecurityPolicy.AddPolicyTable(doc, returnValue, data.ComputerList.Count);
                PciEvidence.ApplyBlueTableStyle(table);

                if (compensatedTopics.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left, _defaultFontName, 22);
                }
            }
        }

        static public void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.8.2.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.2.2 Password expiration policy", "Heading41", PciEvidence._defaultFontName);
            
            var rPara = OfficeApiUtil.GetPCiDssRequirementParagraph("8.2.4", "Change user passwords/passphrases at least every 90 days.", _defaultFontName, 22);

            // A blank spacer paragraph that separates the requirement text from the guidance
            // inside the bordered block.
            Paragraph emptyPara = new Paragraph();

            var gPara = OfficeApiUtil.GetPCiDssGuidanceParagraph("Passwords/phrases that are valid for a long time without a change provide malicious individuals with more time to work on breaking the password/phrase.", PciEvidence._defaultFontName, 22);


            //Build the text block first.  Start with the description of the Requirement as its technical term.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { rPara, emptyPara, gPara });
            OfficeApiUtil.AddEmptyParagraph(doc);
            // Runs after the blank paragraph that follows the bordered block, so any table sits
            // one line below it.
            PasswordExpirationPolicyTable(doc, surveys, sa);
        }        
    }
}
