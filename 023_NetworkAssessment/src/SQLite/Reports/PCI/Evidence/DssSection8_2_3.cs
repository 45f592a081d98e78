/*
 * Writes PCI DSS section 8.2.3 on password strength and complexity. AddReportSection adds the
 * bookmark and heading, then a bordered block with the requirement, its two criteria and the
 * alternative wording, then an explanatory paragraph. It then calls
 * PasswordStrengthAndComplexityPolicyTable. That method pulls three password policy settings from
 * the assessment and records which of them have an answer in the compensating controls worksheet.
 * It renders the three settings as one styled policy table with an optional footnote.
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
    class DssSection8_2_3
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Reads the full password policy row set and passes only a filtered subset on to the table
        /// builder.
        /// </summary>
        static public void PasswordStrengthAndComplexityPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();

            Dictionary<string, List<PolicySettingRow>> returnValue = new Dictionary<string, List<PolicySettingRow>>();

            // All three settings must be present. If any one is missing, no table and no footnote
            // are produced, even when the other two were collected.
            if (passwordPolicyRows.ContainsKey("Minimum password length") && 
                passwordPolicyRows.ContainsKey("Password must meet complexity requirements") &&
                passwordPolicyRows.ContainsKey("Store passwords using reversible encryption"))
            {
                // The rows are copied into a new dictionary under the same keys, so only these
                // three settings reach the table and not the rest of the password policy.
                returnValue.Add("Minimum password length", passwordPolicyRows["Minimum password length"]);
                returnValue.Add("Password must meet complexity requirements", passwordPolicyRows["Password must meet complexity requirements"]);
                returnValue.Add("Store passwords using reversible encryption", passwordPolicyRows["Store passwords using reversible encryption"]);

                var compensatingControlSurvey = surveys.GetFirstSurveyWithTitle(PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> compensatedTopics = new List<string>();
                // Each worksheet topic maps to one setting name: CCW_8_2_3 to minimum length,
                // CCW_8_2_3_b to complexity and CCW_8_2_3_c to reversible encryption. Each loop
                // stops at its first non-empty response, so each name is added at most once. For
                // example, answers only on _b and _c give a list of two names.
                if (compensatingControlSurvey != null)
                {
                    //8.2.3
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_2_3"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Minimum password length");
                            break;
                        }
                    }
                    //8.2.3 B
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_2_3_b"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Password must meet complexity requirements");
                            break;
                        }
                    }
                    //8.2.3 C
                    foreach (Topic x in compensatingControlSurvey.GetTopicWithId("CCW_8_2_3_c"))
                    {
                        if (!string.IsNullOrEmpty(x.Response))
                        {
                            compensatedTopics.Add("Store passwords using reversible encryption");
                            break;
                        }
                    }
                }
                // Unlike the 8.1.7 and 8.2.5 tables, this call passes no hasCCW flag, only the
                // compensated topic names.
                var table = ReportSecurityPolicy.AddPolicyTable(doc, returnValue, data.ComputerList.Count, compensatedTopics);
                PciEvidence.ApplyBlueTableStyle(table);

                // One footnote covers all compensated settings: it appears once whether one, two
                // or three names were added.
                if (compensatedTopics.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left, _defaultFontName, 22);
                }
            }
        }

        static public void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.8.2.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.2.1 Password strength and complexity", "Heading41", PciEvidence._defaultFontName);
            
            var rPara = OfficeApiUtil.GetPCiDssRequirementParagraph("8.2.3", "Passwords/phrases must meet the following:", _defaultFontName, 22);

            // Two empty paragraphs serve as spacers: this one after the requirement text, and
            // emptyPara2 before the alternative wording.
            Paragraph emptyPara = new Paragraph();

            var iPara1 = OfficeApiUtil.CreateParagraph("*  Require a minimum length of at least seven characters.", HorizontalAlignmentType.Left, _defaultFontName, 22);

            
            //Build the text block first.  Start with the description of the Requirement as its technical term.
            var iPara2 = OfficeApiUtil.CreateParagraph("*  Contain both numeric and alphabetic characters.", HorizontalAlignmentType.Left, _defaultFontName, 22);
            Paragraph emptyPara2 = new Paragraph();

            var rPara2 = OfficeApiUtil.CreateParagraph("Alternatively, the passwords/phrases must have complexity and strength at least equivalent to the parameters specified above.", HorizontalAlignmentType.Left, _defaultFontName, 22);


            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { rPara, emptyPara, iPara1, iPara2, emptyPara2, rPara2 });
            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, "Proper password management is vital for ensuring the security of the network.  Password complexity and expiration policy should be enabled and enforced by Group Policy when possible.", HorizontalAlignmentType.Left, _defaultFontName, 22);
            OfficeApiUtil.AddEmptyParagraph(doc);
            // The table goes after the explanatory paragraph and its blank line, so it sits below
            // the prose in the report.
            PasswordStrengthAndComplexityPolicyTable(doc, surveys, sa);

        }        
    }
}
