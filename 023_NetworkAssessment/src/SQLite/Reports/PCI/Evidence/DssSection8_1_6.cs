/*
 * Writes the PCI DSS 8.1.6 account-lockout evidence section. AddReportSection adds the bookmark,
 * the heading and the bordered requirement text, then calls AccountLockoutPolicyTable. That method
 * cuts the lockout policy rows down to the "Account lockout threshold" setting and shows a zero
 * threshold as "Disabled". It then checks the compensating controls worksheet for answered
 * "CCW_8_1_6" topics and passes the result to ReportSecurityPolicy.AddPolicyTable. A footnote is
 * added when any key is marked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Ported;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    class DssSection8_1_6
    {
        public static string _defaultFontName = "Calibri";

        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            // The returned dictionary is modified in place below.
            Dictionary<string, List<PolicySettingRow>> table = data.GetAccountLockoutPolicyRows();
            try
            {
                var key = "Account lockout threshold";
                if (table.ContainsKey(key))
                {
                    var current = table[key];
                    foreach (var row in current) {
                        // Only a value starting with "0 " is rewritten. A setting such as "10 ..."
                        // does not match, because it does not begin with "0". A null setting
                        // throws, and the empty catch then stops the rewrite for the remaining
                        // rows.
                        if (row.setting.StartsWith("0 "))
                            row.setting = "Disabled";
                    }
                }
            } catch
            {

            }


            // Only the threshold entry is copied. When that key is absent, no table and no
            // footnote are written.
            Dictionary<string, List<PolicySettingRow>> reducedTable = new Dictionary<string, List<PolicySettingRow>>();
            if ( table.ContainsKey("Account lockout threshold") )
            {
                reducedTable.Add("Account lockout threshold", table["Account lockout threshold"]);

                Survey.Model.Survey ccSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                List<string> keys = new List<string>();
                bool hasTopic = false;
                if (ccSurvey != null)
                {
                    // The loop stops at the first answered topic and adds the key, which marks it
                    // for a footnote. hasTopic becomes true only if an unanswered topic comes
                    // before it. For example, if the first topic is answered, hasTopic stays
                    // false; if an empty one comes first, both are set.
                    if ( SurveyHelper.GetTopicWithId(ccSurvey, "CCW_8_1_6" ).Count > 0)
                    {
                        foreach ( var topic in SurveyHelper.GetTopicWithId(ccSurvey, "CCW_8_1_6"))
                        { 
                            if (!string.IsNullOrEmpty(topic.Response ))
                            {
                                keys.Add("Account lockout threshold");
                                break;
                            }
                            hasTopic = true;
                        }
                    }
                }

                // The computer count and both marks are passed on; AddPolicyTable lays out the
                // table.
                var t = ReportSecurityPolicy.AddPolicyTable(doc, reducedTable, data.ComputerList.Count, keys, hasTopic);
                PciEvidence.ApplyBlueTableStyle(t);
                // The footnote is written only when an answered compensating-control topic was
                // found.
                if (keys.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22f, false, false);
                }
            }

            
        }

        /// <summary>
        /// Writes the bookmark, the heading and the bordered requirement paragraph, then the
        /// lockout table, and ends with an empty paragraph for spacing.
        /// </summary>
        public static void AddReportSection(WordDocument doc, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.8.1.4", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.1.4\tRepeated login access attempts", "Heading41", PciEvidence._defaultFontName);

            var req8_1_6 = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1.6", "Limit repeated access attempts by locking out the user ID after not more than six attempts.", _defaultFontName, 22);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { req8_1_6 });
            OfficeApiUtil.AddEmptyParagraph(doc);

            AccountLockoutPolicyTable(doc, sa, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
        }
    }
}
