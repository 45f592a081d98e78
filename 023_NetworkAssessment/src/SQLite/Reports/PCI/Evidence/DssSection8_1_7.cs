/*
 * Writes the PCI DSS 8.1.7 section on lockout duration into a Word document. AddReportSection adds
 * a bookmark, a heading and a bordered requirement block, then calls AccountLockoutPolicyTable.
 * That method takes the account lockout duration rows from the assessment data and checks the
 * compensating controls survey for topic CCW_8_1_7. It then adds a styled policy table, plus a
 * footnote when a compensating answer exists.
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
    class DssSection8_1_7
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Appends the table straight to the document body, so anything added after this call lands
        /// below it.
        /// </summary>
        static public void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetAccountLockoutPolicyRows();

            Dictionary<string, List<PolicySettingRow>> returnValue = new Dictionary<string, List<PolicySettingRow>>();

            // When the lockout duration setting was not collected, no table and no footnote are
            // written, and the section ends with the requirement block.
            if (passwordPolicyRows.ContainsKey("Account lockout duration"))
            {
                returnValue.Add("Account lockout duration", passwordPolicyRows["Account lockout duration"]);

                var compensatingControlSurvey = surveys.GetFirstSurveyWithTitle(PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> compensatedTopics = new List<string>();
                // Set when a CCW_8_1_7 topic with an empty response comes before the loop breaks.
                // For example, responses [empty, "Yes"] leave hasCCW true and add the setting name
                // to compensatedTopics.
                bool hasCCW = false;
                if (compensatingControlSurvey != null)
                {
                    //8.1.7
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_1_7"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Account lockout duration");
                            break;
                        }
                        else
                        {
                            hasCCW = true;
                        }
                    }
                }

                var table = ReportSecurityPolicy.AddPolicyTable(doc, returnValue, data.ComputerList.Count, compensatedTopics, hasCCW);
                PciEvidence.ApplyBlueTableStyle(table);

                // The footnote follows the table only when a non-empty worksheet response added a
                // topic name.
                if (compensatedTopics.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left, _defaultFontName, 22);
                }
            }
        }

        static public void AddReportSection(WordDocument doc, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            
            OfficeApiUtil.AddBookmark("Section2.8.1.5", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.1.5 User ID lockout duration", "Heading41", PciEvidence._defaultFontName);

            var rPara = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1.7", "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.", _defaultFontName, 22);

            //Build the text block first.  Start with the description of the Requirement as its technical term.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { rPara });
            OfficeApiUtil.AddEmptyParagraph(doc);
            AccountLockoutPolicyTable(doc, sa, surveys);
            OfficeApiUtil.AddEmptyParagraph(doc);
        }
    }
}
