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
    class Section8_2_5
    {
        /// <summary>
        /// Key group for the S1 to S5 lookups in this class.
        /// </summary>
        private static string category = "Section8_2_5";

        private static string Maincategory = "Evidence Report";

        public static void PasswordHistoryPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> rowsForTable = new Dictionary<string, List<PolicySettingRow>>();

            // If the assessment has no "Enforce password history" setting, nothing follows the
            // bordered block.
            if (passwordPolicyRows.ContainsKey("Enforce password history"))
            {
                rowsForTable.Add("Enforce password history", passwordPolicyRows["Enforce password history"]);
                
                var compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> boldRows = new List<string>();
                // Passed as the extra AddPolicyTable argument. It is set to true for each topic
                // with an empty response that is reached before the loop stops. Example topic
                // responses and results: [blank, "yes"] gives the flag true and the row listed.
                // ["yes"] gives false and the row listed. [blank, blank] gives true and no row. No
                // topics or no worksheet gives false.
                bool zeroPasswordHistory = false;
                if (compensatingControlWorksheet != null)
                {
                    // Stops at the first topic with a non-empty response, so the setting name is
                    // added at most once. Topics after it are not examined.
                    foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_2_5"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            boldRows.Add("Enforce password history");
                            break;
                        } 
                        zeroPasswordHistory = true;
                    }
                }

                // This call differs from the other password sections only in the added
                // zeroPasswordHistory argument. The returned table is not used afterwards.
                Table passwordPolicyTable = SecurityPolicyReport.AddPolicyTable(doc, rowsForTable, data.ComputerList.Count, boldRows, zeroPasswordHistory);
                // The footnote appears only when the worksheet answered this setting.
                if (boldRows.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.2.3",doc);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "2.8.2.3 New password/phrase requirements"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Independentsoft.Office.Word.Paragraph requirementText = OfficeWordAPIUtil.GetPCiDssRequirementParagraph
                (" " + IL8NHelper._getstring(category, "S3", "8.2.5"), IL8NHelper._getstring(category, "S4", "Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used."), Maincategory);

            Independentsoft.Office.Word.Paragraph nullParagraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Paragraph text1 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph
                (IL8NHelper._getstring(category, "S5", "If password history isn't maintained, the effectiveness of changing passwords is reduced, as previous passwords can be reused over and over. Requiring that passwords cannot be reused for a period of time reduces the likelihood that passwords that have been guessed or brute-forced will be used in the future."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { requirementText, nullParagraph, text1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The table follows the bordered block after one blank paragraph.
            PasswordHistoryPolicyTable(doc, surveys, sa);
        }
    }
}
