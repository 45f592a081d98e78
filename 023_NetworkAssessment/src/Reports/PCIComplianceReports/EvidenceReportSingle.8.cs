/*
 * Builds the Word tables for the password, multi-factor access and audit-policy evidence sections
 * of a PCI report, and holds shared static colors, images and summary values. The three
 * password-policy methods take named rows from data.GetPasswordPolicyRows(). They check the
 * compensating controls worksheet survey for non-empty answers under matching topic ids and hand
 * the result to SecurityPolicyReport.AddPolicyTable, adding a footnote when any policy has such an
 * answer. AddAccessTable turns remote-access answers from a user identification worksheet into a
 * three-column table and reports a password-only user through its ref flags. The two
 * AddPolicyTable methods here draw policy settings with a merged policy-name column and return
 * whether any setting was flagged red.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.PCIComplianceReports;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Color = Independentsoft.Office.Word.Color;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Bitmap = System.Drawing.Bitmap;
using Topic = NetworkAssessment.Survey.Model.Topic;
using System.ServiceModel;
using Independentsoft.Office.Word.Drawing;
using MindFusion.Diagramming;
using System.Windows.Forms;
using MindFusion.Gauges;
using MindFusion.Diagramming.Export;
using Image = Independentsoft.Office.Word.Drawing.Image;

#endregion

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {

        private static string categorySingle = "Evidence Report";


        /// <summary>
        /// Static and created empty, so every caller shares one dictionary and entries added
        /// anywhere stay for the life of the process.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();

        /// <summary>
        /// AddAccessTable declares a local named id that hides this field inside that method.
        /// </summary>
        public static int id = 1; // our counter

        // Colors
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// These are Word document colors because of the Color alias above, unlike the
        /// System.Drawing colors in the PCI region below.
        /// </summary>
        public static Color _black = new Color(System.Drawing.Color.Black);
        /// <summary>
        /// Built from a color name string rather than from RGB values like its neighbours.
        /// </summary>
        public static Color hyperLinkColor = new Color("Blue");
        public static Color _disabled = new Color(System.Drawing.Color.FromArgb(153, 153, 153));

        // Images
        public static Bitmap imageSc = Resources.seccenter;
        /// <summary>
        /// Both bitmaps come from the project resources and are read when the class is first
        /// initialized.
        /// </summary>
        public static Bitmap imageSv = Resources.wservices2;

        // Report control parameters Can be overridden to change document formatting

        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Public and mutable, so a change made by any caller applies to every report built
        /// afterwards in the process.
        /// </summary>
        public static int _spacesBetweenSections = 3;

        #region 1. Update Variables For Summary Tab Calculations

        // [5.3] 
        public static double _pwdPolicyPct = -1;
        /// <summary>
        /// The percentage starts at -1 and the count at 0; being static, values set while building
        /// one report stay until something resets them.
        /// </summary>
        public static int _pwdPolicyCount = 0;

        // [5.4]
        public static bool _endpointSecurityMissingAll = false;
        /// <summary>
        /// These endpoint-security flags and the count below are static too, so they carry over
        /// between reports in the same process.
        /// </summary>
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        #endregion 
        
        #region PCI Specific Config Strings

        /// <summary>
        /// These are System.Drawing colors, not the Word Color alias used above, so they fit APIs
        /// that take System.Drawing.Color.
        /// </summary>
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);



        #endregion

        #region 8.2.3 a letter creator for compensating controls

        /// <summary>
        /// Draws the table only when all three required policy names are present, and marks any of
        /// them that has a compensating control answer. Each worksheet topic id maps to exactly one
        /// policy name.
        /// </summary>
        public static void PasswordStrengthAndComplexityPolicyTable(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {

            // Section key for the localized footnote text.
            string subSectionName = "Section8_2_3";

            Dictionary<string, List<PolicySettingRow>> allPasswordPolicies = data.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> passwordPolicies = new Dictionary<string, List<PolicySettingRow>>();
            // If any one of the three names is missing, nothing at all is added to the document,
            // neither the table nor the footnote.
            if (allPasswordPolicies.ContainsKey("Minimum password length") && allPasswordPolicies.ContainsKey("Password must meet complexity requirements") && allPasswordPolicies.ContainsKey("Store passwords using reversible encryption"))
            {
                // Only these three policies are passed on, whatever other policies the rows
                // contain.
                passwordPolicies.Add("Minimum password length", allPasswordPolicies["Minimum password length"]);
                passwordPolicies.Add("Password must meet complexity requirements", allPasswordPolicies["Password must meet complexity requirements"]);
                passwordPolicies.Add("Store passwords using reversible encryption", allPasswordPolicies["Store passwords using reversible encryption"]);

                // check the completion of the CCW
                global::NetworkAssessment.Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                // Collects the policy names with an answered compensating control. It stays empty
                // when there is no worksheet, so the table is then drawn with no marked rows and
                // no footnote.
                List<string> restrictTerms = new List<string>();
                if (ccw != null)
                {
                    // minimum password length
                    List<global::NetworkAssessment.Survey.Model.Topic> restrictions = SurveyHelper.GetTopicWithId(ccw, "CCW_8_2_3");
                    // One non-empty response is enough, and the break keeps the same name from
                    // being added twice.
                    foreach (Topic topic in restrictions)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            restrictTerms.Add("Minimum password length");
                            break;
                        }
                    }
                    // password complexity
                    restrictions = SurveyHelper.GetTopicWithId(ccw, "CCW_8_2_3_b");
                    // Same scan for the complexity topic CCW_8_2_3_b.
                    foreach (Topic topic in restrictions)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            restrictTerms.Add("Password must meet complexity requirements");
                            break;
                        }
                    }
                    // reversible encryption
                    restrictions = SurveyHelper.GetTopicWithId(ccw, "CCW_8_2_3_c");
                    // Same scan for the reversible-encryption topic CCW_8_2_3_c.
                    foreach (Topic topic in restrictions)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            restrictTerms.Add("Store passwords using reversible encryption");
                            break;
                        }
                    }
                }

                // create the table
                Table table = SecurityPolicyReport.AddPolicyTable(doc, passwordPolicies, data.ComputerList.Count, restrictTerms);

                // The footnote appears only when at least one name was collected. For example, if
                // only CCW_8_2_3_b has a response, restrictTerms holds the complexity name, the
                // count is 1, and the footnote is written under the table.
                if (restrictTerms.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // An empty paragraph above keeps the footnote apart from the table; the text
                    // is looked up under this section's key S1.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(subSectionName, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }
        #endregion
        
        #region 8.2.4 a letter creator for compensating controls

        /// <summary>
        /// Like the 8.2.3 table but for the single "Maximum password age" policy. Worksheet topic
        /// CCW_8_2_4 decides whether the footnote is added.
        /// </summary>
        public static void PasswordExpirationPolicyTable(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {

            string subSectionName = "Section8_2_4";

            Dictionary<string, List<PolicySettingRow>> allPasswordPolicies = data.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> passwordPolicies = new Dictionary<string, List<PolicySettingRow>>();
            // When this key is absent from the policy rows, the method adds nothing.
            if (allPasswordPolicies.ContainsKey("Maximum password age"))
            {
                passwordPolicies.Add("Maximum password age", allPasswordPolicies["Maximum password age"]);
                // check the completion of the CCW
                global::NetworkAssessment.Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> restrictTerms = new List<string>();
                if (ccw != null)
                {
                    // Any non-empty response under CCW_8_2_4 records the policy name once and
                    // stops the scan.
                    List<global::NetworkAssessment.Survey.Model.Topic> restrictions = SurveyHelper.GetTopicWithId(ccw, "CCW_8_2_4");
                    foreach (Topic topic in restrictions)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            restrictTerms.Add("Maximum password age");
                            break;
                        }
                    }
                }

                // create the table
                Table table = SecurityPolicyReport.AddPolicyTable(doc, passwordPolicies, data.ComputerList.Count);
                
                // Footnote only when the worksheet answered CCW_8_2_4.
                if (restrictTerms.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(subSectionName, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }
        #endregion
        
        #region 8.2.5 a letter creator for compensating controls

        /// <summary>
        /// Like the 8.2.4 table but for "Enforce password history". It also passes an
        /// endPointSecurityPresent flag to SecurityPolicyReport.AddPolicyTable.
        /// </summary>
        public static void PasswordHistoryPolicyTable(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {

            string subSectionName = "Section8_2_5";
            // Stays false unless the loop below sees an empty response before finding a non-empty
            // one.
            bool endPointSecurityPresent = false;

            Dictionary<string, List<PolicySettingRow>> allPasswordPolicies = data.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> passwordPolicies = new Dictionary<string, List<PolicySettingRow>>();
            if (allPasswordPolicies.ContainsKey("Enforce password history"))
            {
                passwordPolicies.Add("Enforce password history", allPasswordPolicies["Enforce password history"]);
                // check the completion of the CCW
                global::NetworkAssessment.Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> restrictTerms = new List<string>();
                if (ccw != null)
                {
                    // Topics under CCW_8_2_5 decide both the marked term and the flag.
                    List<global::NetworkAssessment.Survey.Model.Topic> restrictions = SurveyHelper.GetTopicWithId(ccw, "CCW_8_2_5");
                    foreach (Topic topic in restrictions)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            restrictTerms.Add("Enforce password history");
                            break;
                        }
                        // Reached only for topics whose response is empty. For responses [empty,
                        // "x"], the first pass sets the flag true and the second adds the term and
                        // breaks, so both are set. For ["x"] alone, the term is added and the flag
                        // stays false.
                        endPointSecurityPresent = true;
                    }
                }

                // create the table
                Table table = SecurityPolicyReport.AddPolicyTable(doc, passwordPolicies, data.ComputerList.Count, restrictTerms, endPointSecurityPresent);

                // Footnote only when the history policy was recorded from the worksheet.
                if (restrictTerms.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(subSectionName, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }
            }
        }
        #endregion
        
        #region 8.3 Two Factor Authentication Access Table

        //organize the data for a table which shows user, access to, and two-factor method
        public static void AddAccessTable(WordDocument doc, AssessmentData ad, List<int> userIds, global::NetworkAssessment.Survey.Model.Survey userIdentificationWorksheet, ref bool hasIssues, ref bool areMitigated)
        {
            // add the table
            string subSectionName = "Section8_3";
            // Rows come only from REMOTE_ACCESS topics (or follow-ups) answered YES whose second
            // tag is a user id in userIds. hasIssues and areMitigated are only ever set when a row
            // shows no multi-factor method, so otherwise the caller's values are kept.
            Table table = OfficeWordAPIUtil.BasicTable();

            // Only the first three entries are read, one per column, and those three sum to 100.
            int[] widths = new int[] { 34, 33, 33, 33 };

            //set the col width
            Cell cellCredential = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S1", "User"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            Cell cellSystemAccessed = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S2", "System Components Accessed"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
            Cell cellLocation = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S3", "Multi-Factor Authentication Method"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");

            // The header labels are User, System Components Accessed and Multi-Factor
            // Authentication Method, in that order.
            Row headerRow = new Row();
            headerRow.Add(cellCredential);
            headerRow.Add(cellSystemAccessed);
            headerRow.Add(cellLocation);

            // The margin is applied to the header row after it has been added to the table.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);
            OfficeWordAPIUtil.RowAddMargin(headerRow);

            //add rows
            foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(userIdentificationWorksheet, "REMOTE_ACCESS"))
            {
                // The YES match ignores case, and at least two tags are needed because the user id
                // is read from Tags[1].
                if (topic.Response != null && topic.Response.ToUpper() == "YES" && topic.Tags != null && topic.Tags.Count > 1)
                {
                    // Any failure for one topic is logged in the catch below and the loop moves on
                    // to the next topic. Such failures include a non-numeric tag, missing
                    // follow-up topics or a null response.
                    try
                    {
                        int id = Convert.ToInt32(topic.Tags[1]);
                        // Users whose id is not in userIds are skipped without a row or a log
                        // entry.
                        if (userIds.Contains(id))
                        {
                            //user is identifiable by windows ad lookup
                            User user = ad.GetUserById(id);
                            string domainName = ad.GetDomainNameForUserId(id);

                            //skip NT AUTHORITY\SYSTEM
                            if (NdHelper.IsSystemUser(user.UserName, domainName))
                            {
                                // System accounts get no row, even when they were answered YES.
                                continue;
                            }

                            // Expects the first choice to have at least two follow-up topics;
                            // fewer throws and is caught below.
                            Topic type = topic.Choices[0].FollowUpTopics[0];
                            Topic otpDetail = topic.Choices[0].FollowUpTopics[1];

                            //when "Other" is chosen from the dropdown, print "Other: " + Note
                            String multiFactorMethod = otpDetail.Response;
                            // A null response here throws on ToUpper and is caught, so that user
                            // gets no row.
                            String accessTo = type.Response;
                            // Matching ignores case. "other" with note "token app" becomes "Other:
                            // token app", "Password Only" becomes "<None>", and any other answer
                            // is shown unchanged.
                            if (accessTo.ToUpper() == "OTHER") accessTo = "Other: " + type.Note;
                            else if (accessTo.ToUpper() == "PASSWORD ONLY") accessTo = "<None>";

                            //create cells
                            Cell cellUserId = OfficeWordAPIUtil.CreateCell(domainName + "\\" + user.UserName, HorizontalAlignmentType.Left, false, false, false, widths[0]);
                            // The second column gets the second follow-up's response, and the
                            // third gets the first follow-up's rewritten response.
                            Cell cellMethod = OfficeWordAPIUtil.CreateCell(multiFactorMethod, HorizontalAlignmentType.Left, false, false, false, widths[1]);
                            Cell cellAccessTo = OfficeWordAPIUtil.CreateCell(accessTo, HorizontalAlignmentType.Left, false, false, false, widths[2]);

                            //create a row
                            Row row = new Row();
                            row.Add(cellUserId);
                            row.Add(cellMethod);
                            row.Add(cellAccessTo);

                            // The row is added before the check below, so a flagged row still
                            // appears and is only recoloured.
                            OfficeWordAPIUtil.AddRowToTable(table, row);

                            if (accessTo.ToUpper() == "<NONE>")
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                hasIssues = true;
                                areMitigated = false;
                            }
                        }
                    }
                    catch (Exception gex)
                    {
                        // The error goes to the report log and that topic's row is left out.
                        ReportLogger.Log("Error adding rows: " + gex);
                    }
                }
            }

            // The table is added even when no topic produced a row, leaving just the header.
            doc.Body.Add(table);
        }

        #endregion


        /// <summary>
        /// Builds a policy, setting and computers table from the given dictionary and returns true
        /// when any setting reads "No auditing" or "Not enabled". Each policy takes one row per
        /// PolicySettingRow.
        /// </summary>
        public static Boolean AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            string subSectionName = "Section10_2_2";
            Boolean issue = false;

            // add the table
            Table table = OfficeWordAPIUtil.BasicTable();

            // Column widths in percent, summing to 100.
            int[] widths = new int[] { 30, 40, 30 };

            Cell policyColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S12", "Policy"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            Cell settingColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S13", "Setting"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
            Cell computersColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S14", "Computers"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");
            
            Row headerRow = new Row();
            headerRow.Add(policyColumn);
            headerRow.Add(settingColumn);
            headerRow.Add(computersColumn);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);
            OfficeWordAPIUtil.RowAddMargin(headerRow);
            
            int counter = 1;// for the header row
            // Rows follow the order in which the dictionary enumerates its keys.
            foreach (string keyname in policies.Keys)
            {
                List<PolicySettingRow> items = policies[keyname];
                counter++;

                for (int index = 0; index < items.Count; index++)
                {
                    PolicySettingRow item = items[index];

                    Row r = new Row();
                    Cell[] columns = new Cell[3];
                    for (int i = 0; i < columns.Length; i++) columns[i] = new Cell();
                    
                    // Only a policy's first row holds its name and starts a vertical merge; later
                    // rows continue it, so Word shows one name cell spanning them all. For
                    // example, three settings give a single name cell three rows tall.
                    if (index == 0)
                    {
                        columns[0].Add(OfficeWordAPIUtil.CreateParagraph(keyname, HorizontalAlignmentType.Left));
                        columns[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        // A blank paragraph still goes into the continued cell so that the cell
                        // has content.
                        columns[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left));
                        columns[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // Setting and computer cells restart their own merge on every row, so they are
                    // never joined.
                    columns[1].Add(OfficeWordAPIUtil.CreateParagraph(item.setting, HorizontalAlignmentType.Left));
                    columns[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    string listGPOs = IL8NHelper._getstring(subSectionName, "S15", "All Sampled");
                    // Only the count is compared. With 10 sampled and a list of "A", "B", "C", the
                    // cell shows "A, B, C"; with a list of 10, it shows the localized "All
                    // Sampled" no matter which computers are in it.
                    if (totalComputersSampled != item.computerList.Count) listGPOs = string.Join(", ", item.computerList.ToArray());
                    columns[2].Add(OfficeWordAPIUtil.CreateParagraph(listGPOs, HorizontalAlignmentType.Left));
                    columns[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < columns.Length; i++)
                    {
                        // Each cell's width is set in percent from the widths array before the
                        // cell is added to the row.
                        columns[i].Width = new global::Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, widths[i]);
                        r.Add(columns[i]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(table, r);

                    // The check ignores case. A matching row is coloured red and makes the method
                    // return true.
                    if (item.setting.ToUpper() == "NO AUDITING" || item.setting.ToUpper() == "NOT ENABLED")
                    {
                        OfficeWordAPIUtil.ColorRowText(r, "red");
                        issue = true;
                    }
                }

            }

            // The style is applied once after every row exists, and only then is the table added
            // to the body.
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true);
            doc.Body.Add(table);
            return issue;
        }

        /// <summary>
        /// Same layout as AddPolicyTable, but it keeps only the five audit policies listed below
        /// and skips every other key.
        /// </summary>
        public static Boolean AddPolicyTable10_2_5(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            string subSectionName = "Section10_2_5";
            Boolean issue = false;

            // add the table
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] widths = new int[] { 30, 40, 30 };

            Cell policyColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S12", "Policy"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            Cell settingColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S13", "Setting"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
            Cell computersColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(subSectionName, "S14", "Computers"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");

            Row headerRow = new Row();
            headerRow.Add(policyColumn);
            headerRow.Add(settingColumn);
            headerRow.Add(computersColumn);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);
            OfficeWordAPIUtil.RowAddMargin(headerRow);

            // The key is upper-cased before the lookup, so each entry, including any localized
            // one, must be upper case to match.
            List<string> specificAudits = new List<string>()
            {
                IL8NHelper._getstring(subSectionName, "S15", "AUDIT ACCOUNT LOGON EVENTS"),
                IL8NHelper._getstring(subSectionName, "S16", "AUDIT ACCOUNT MANAGEMENT"),
                IL8NHelper._getstring(subSectionName, "S17", "AUDIT DIRECTORY SERVICE ACCESS"),
                IL8NHelper._getstring(subSectionName, "S18", "AUDIT POLICY CHANGE"),
                IL8NHelper._getstring(subSectionName, "S19", "AUDIT PRIVILEGE USE"),
            };
            
            int counter = 1;// for the header row
            foreach (string keyname in policies.Keys)
            {
                // Policies outside the list produce no rows and cannot set the return flag.
                if (!specificAudits.Contains(keyname.ToUpper())) continue;

                List<PolicySettingRow> items = policies[keyname];
                counter++;

                for (int index = 0; index < items.Count; index++)
                {
                    PolicySettingRow item = items[index];

                    Row r = new Row();
                    Cell[] columns = new Cell[3];
                    for (int i = 0; i < columns.Length; i++) columns[i] = new Cell();

                    // Same merge pattern: the first row carries the policy name and later rows
                    // continue its cell.
                    if (index == 0)
                    {
                        columns[0].Add(OfficeWordAPIUtil.CreateParagraph(keyname, HorizontalAlignmentType.Left));
                        columns[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        columns[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left));
                        columns[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    columns[1].Add(OfficeWordAPIUtil.CreateParagraph(item.setting, HorizontalAlignmentType.Left));
                    columns[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    // This table writes the literal "All Sampled" rather than a localized string,
                    // and again compares counts only.
                    string listGPOs = "All Sampled";
                    if (totalComputersSampled != item.computerList.Count) listGPOs = string.Join(", ", item.computerList.ToArray());
                    columns[2].Add(OfficeWordAPIUtil.CreateParagraph(listGPOs, HorizontalAlignmentType.Left));
                    columns[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < columns.Length; i++)
                    {
                        columns[i].Width = new global::Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, widths[i]);
                        r.Add(columns[i]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(table, r);

                    // Flags the same two settings as AddPolicyTable, ignoring case.
                    if (item.setting.ToUpper() == "NO AUDITING" || item.setting.ToUpper() == "NOT ENABLED")
                    {
                        OfficeWordAPIUtil.ColorRowText(r, "red");
                        issue = true;
                    }
                }

            }

            // Styled after all rows are added, then appended even when every key was filtered out.
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true);
            doc.Body.Add(table);
            return issue;
        }
    }
}
