using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;
using System;
using NetworkAssessment.IL8N;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_2Sub
{
    class Section8_2_3
    {
        /// <summary>
        /// Key group for the S1 to S8 lookups in this class.
        /// </summary>
        private static string category = "Section8_2_3";

        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// Needs all three policy settings to be present. When any one of them is missing, it
        /// writes nothing at all: no table, no footnote and no message.
        /// </summary>
        public static void PasswordStrengthAndComplexityPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();
            // Holds only the three selected settings, so AddPolicyTable receives these and none of
            // the other password policy rows.
            Dictionary<string, List<PolicySettingRow>> rowsForTable = new Dictionary<string, List<PolicySettingRow>>();

            if (passwordPolicyRows.ContainsKey("Minimum password length") &&
                passwordPolicyRows.ContainsKey("Password must meet complexity requirements") &&
                passwordPolicyRows.ContainsKey("Store passwords using reversible encryption"))
            {
                rowsForTable.Add("Minimum password length", passwordPolicyRows["Minimum password length"]);
                rowsForTable.Add("Password must meet complexity requirements", passwordPolicyRows["Password must meet complexity requirements"]);
                rowsForTable.Add("Store passwords using reversible encryption", passwordPolicyRows["Store passwords using reversible encryption"]);

                // Only the first worksheet survey is consulted. When there is none, boldRows stays
                // empty and the footnote is not added.
                var compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> boldRows = new List<string>();
                if (compensatingControlWorksheet != null)
                {
                    // Each worksheet topic id maps to one setting name. A single topic with a
                    // non-empty response is enough, and the break stops the search so that each
                    // name is added at most once.
                    foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_2_3"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            boldRows.Add("Minimum password length");
                            break;
                        }
                    }

                    foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_2_3_b"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            boldRows.Add("Password must meet complexity requirements");
                            break;
                        }
                    }

                    foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_2_3_c"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            boldRows.Add("Store passwords using reversible encryption");
                            break;
                        }
                    }
                }

                // The computer count is passed along with the rows and boldRows. The returned
                // table is not used further here.
                Table passwordPolicyTable = SecurityPolicyReport.AddPolicyTable(doc, rowsForTable, data.ComputerList.Count, boldRows);
                // The footnote is added only when at least one setting name was put into boldRows.
                if (boldRows.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.2.1",doc);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "2.8.2.1 Password strength and complexity"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Independentsoft.Office.Word.Paragraph requirementText = OfficeWordAPIUtil.GetPCiDssRequirementParagraph
                (" " + IL8NHelper._getstring(category, "S3", "8.2.3"), IL8NHelper._getstring(category, "S4", "Passwords/phrases must meet the following:"), Maincategory);

            // The two empty paragraphs separate the requirement line, the criteria and the
            // alternative wording inside the bordered block.
            Independentsoft.Office.Word.Paragraph nullParagraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Paragraph text1 = OfficeWordAPIUtil.CreateParagraph
                (IL8NHelper._getstring(category, "S5", "* Require a minimum length of at least seven characters."), HorizontalAlignmentType.Left);
            Independentsoft.Office.Word.Paragraph text2 = OfficeWordAPIUtil.CreateParagraph
                (IL8NHelper._getstring(category, "S6", "* Contain both numeric and alphabetic characters."), HorizontalAlignmentType.Left);

            Independentsoft.Office.Word.Paragraph nullParagraph2 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph text3 = OfficeWordAPIUtil.CreateParagraph
                (IL8NHelper._getstring(category, "S7", "Alternatively, the passwords/phrases must have complexity and strength at least equivalent to the parameters specified above."), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { requirementText, nullParagraph, text1, text2, nullParagraph2, text3 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph
                (doc, IL8NHelper._getstring(category, "S8", "Proper password management is vital for ensuring the security of the network.  Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The table is generated last, after the advice paragraph and one blank line.
            PasswordStrengthAndComplexityPolicyTable(doc, surveys, sa);
        }
    }
}
