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
    class Section8_2_4
    {
        /// <summary>
        /// Key group for the S1 to S5 lookups in this class.
        /// </summary>
        private static string category = "Section8_2_4";

        private static string Maincategory = "Evidence Report";

        public static void PasswordExpirationPolicyTable(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> rowsForTable = new Dictionary<string, List<PolicySettingRow>>();

            // If the assessment has no "Maximum password age" setting, this section ends after the
            // bordered block, with no table and no footnote.
            if (passwordPolicyRows.ContainsKey("Maximum password age"))
            {
                rowsForTable.Add("Maximum password age", passwordPolicyRows["Maximum password age"]);
                
                // Only the first worksheet survey is consulted. Without one, boldRows stays empty
                // and no footnote follows the table.
                var compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> boldRows = new List<string>();
                if (compensatingControlWorksheet != null)
                {
                    // The first topic with id CCW_8_2_4 that has a non-empty response adds the
                    // setting name once, and the break then ends the search.
                    foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_2_4"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            boldRows.Add("Maximum password age");
                            break;
                        }
                    }
                }

                // The computer count is passed along with the single row and boldRows. The
                // returned table is not used afterwards.
                Table passwordPolicyTable = SecurityPolicyReport.AddPolicyTable(doc, rowsForTable, data.ComputerList.Count, boldRows);
                if (boldRows.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.2.2",doc);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "2.8.2.2 Password expiration policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Independentsoft.Office.Word.Paragraph requirementText = OfficeWordAPIUtil.GetPCiDssRequirementParagraph
                (" " + IL8NHelper._getstring(category, "S3", "8.2.4"), IL8NHelper._getstring(category, "S4", "Change user passwords/passphrases at least every 90 days."), Maincategory);

            Independentsoft.Office.Word.Paragraph nullParagraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Paragraph text1 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph
                (IL8NHelper._getstring(category, "S5", "Passwords/phrases that are valid for a long time without a change provide malicious individuals with more time to work on breaking the password/phrase."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { requirementText, nullParagraph, text1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The table follows the bordered block after one blank paragraph.
            PasswordExpirationPolicyTable(doc, surveys, sa);
        }
    }
}
