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
    class Section8_1_6
    {
        static string category = "Section8_1_6";
        static string Maincategory = "Evidence Report";
        /// <summary>
        /// AddReportSection calls this after the requirement block. If the lockout rows have no
        /// threshold entry, nothing is written.
        /// </summary>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<Survey.Model.Survey> surveys)
        {
            Dictionary<string, List<PolicySettingRow>> accountLockoutPolicySettings = data.GetAccountLockoutPolicyRows();
            // The rewrite changes the PolicySettingRow objects themselves. Any exception, for
            // example from a null setting, stops it for the remaining rows and is swallowed, and
            // the table is still built.
            try
            {
                string temp = @"Account lockout threshold";
                if (accountLockoutPolicySettings.ContainsKey(temp))
                {
                    List<PolicySettingRow> psrList = accountLockoutPolicySettings[temp];
                    foreach (PolicySettingRow psr in psrList)
                    {
                        if (psr.setting.StartsWith(@"0 "))
                            psr.setting = "Disabled";
                    }
                }
            }
            catch (Exception) { }

            // The table gets a one-key dictionary so only the threshold appears. Other keys, such
            // as the duration used by Section8_1_7, are left out.
            Dictionary<string, List<PolicySettingRow>> filteredList = new Dictionary<string, List<PolicySettingRow>>();
            if (accountLockoutPolicySettings.ContainsKey("Account lockout threshold"))
            { 
                filteredList.Add("Account lockout threshold", accountLockoutPolicySettings["Account lockout threshold"]);
                Survey.Model.Survey compensatingControlWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> evidenceItemGrid = new List<string>();
                bool atLeastOneResponseIsNull = false;
                if (compensatingControlWorksheet != null)
                {
                    // The first topic with a non-empty response adds the setting name and ends the
                    // scan. Each empty response met before it sets atLeastOneResponseIsNull, so
                    // the flag can be true even when a later topic was answered. With no
                    // worksheet, the list stays empty and the flag stays false.
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(compensatingControlWorksheet, "CCW_8_1_6"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            evidenceItemGrid.Add("Account lockout threshold");
                            break;
                        }
                        else
                            atLeastOneResponseIsNull = true;
                    }
                }
                // The table gets the filtered rows, the number of computers in the assessment, the
                // names to mark and the flag.
                Table table = SecurityPolicyReport.AddPolicyTable(doc, filteredList, data.ComputerList.Count, evidenceItemGrid, atLeastOneResponseIsNull);
                OfficeWordAPIUtil.ApplyTableStyle(table, 1);
                // The footnote is added only when a compensating control answer was found.
                if (evidenceItemGrid.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.center);
                }
            }
        }


        public static void AddReportSection(WordDocument doc, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.1.4", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "2.8.1.4	- Repeated login access attempts"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciDSS1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S3", "8.1.6"), IL8NHelper._getstring(category, "S4", "Limit repeated access attempts by locking out the user ID after not more than six attempts."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciDSS1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AccountLockoutPolicyTable(doc, sa, surveys);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }
}
