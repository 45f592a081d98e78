using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_1Sub
{
    class Section8_1_7
    {
        static string category = "Section8_1_7";
        static string Maincategory = "Evidence Report";
        /// <summary>
        /// Nothing is written when the lockout rows have no duration entry. Otherwise the
        /// dictionary given to the table holds that key alone.
        /// </summary>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<Survey.Model.Survey> surveys)
        {
            Dictionary<string, List<PolicySettingRow>> accountLockoutPolicySettings = data.GetAccountLockoutPolicyRows();
            Dictionary<string, List<PolicySettingRow>> filteredList = new Dictionary<string, List<PolicySettingRow>>();
            if (accountLockoutPolicySettings.ContainsKey("Account lockout duration"))
            {
                filteredList.Add("Account lockout duration", accountLockoutPolicySettings["Account lockout duration"]);
                Survey.Model.Survey compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> evidenceItemGrid = new List<string>();
                bool atLeastOneResponseIsNull = false;
                if (compensatingControlWorksheet != null)
                {
                    // The scan stops at the first answered topic and adds the setting name. Empty
                    // responses before it set the flag. With no worksheet, nothing is marked and
                    // no footnote follows.
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_1_7"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            evidenceItemGrid.Add("Account lockout duration");
                            break;
                        }
                        else
                            atLeastOneResponseIsNull = true;
                    }
                }
                // The table is built from the filtered rows, the computer count, the names to mark
                // and the flag, then styled before the optional footnote.
                Table table = SecurityPolicyReport.AddPolicyTable(doc, filteredList, data.ComputerList.Count, evidenceItemGrid, atLeastOneResponseIsNull);
                OfficeWordAPIUtil.ApplyTableStyle(table, 1);
                if (evidenceItemGrid.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.center);
                }

            }

        }

        public static void AddReportSection(WordDocument doc, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.1.5", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "2.8.1.5 - User ID lockout duration"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciDSS1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S3", "8.1.7"), IL8NHelper._getstring(category, "S4", "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciDSS1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AccountLockoutPolicyTable(doc, sa, surveys);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }
}
