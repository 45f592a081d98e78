/*
 * Builds the tables and footnotes for a PCI evidence report inside a Word document, using the
 * Independentsoft Word API. The three password methods each read the password policy rows from the
 * assessment data and keep only the policies for one requirement. Each then checks the
 * compensating controls worksheet survey for answered topics and passes the rows to
 * SecurityPolicyReport2.AddPolicyTable, adding a footnote when an answer was found. AddAccessTable
 * lists users marked for remote access in a user identification worksheet. AddPolicyTable and
 * AddPolicyTable10_2_5 draw policy/setting/computer tables whose red rows mark missing auditing.
 * The methods write straight into doc as they run, so the order of calls sets the order of content
 * in the report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Properties;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Survey.Builders.PCI;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        private static string categorySingle = "Evidence Report";
        /// <summary>
        /// Starts empty and, being static, is one map shared by every caller in the process.
        /// </summary>
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

        /// <summary>
        /// Word text colours: a dark gray (89,89,89), black, a named blue for links and a lighter
        /// gray (153,153,153).
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89,89,89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(Color.FromArgb(153,153,153));

        /// <summary>
        /// Loaded from the project resources once, when the class is first used, and shared by all
        /// callers.
        /// </summary>
        public static Bitmap imageSc = Resources.seccenter;
        public static Bitmap imageSv = Resources.wservices2;

        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;
        /// <summary>
        /// Static counters and flags, so they keep their values across calls within one process;
        /// _pwdPolicyPct starts at -1 rather than 0.
        /// </summary>
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;

        /// <summary>
        /// RGB colours kept as System.Drawing values, unlike the Word colour fields above.
        /// </summary>
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);


        /// <summary>
        /// Writes the requirement 8.2.3 table covering minimum length, complexity and reversible
        /// encryption, plus an optional footnote.
        /// </summary>
        public static void PasswordStrengthAndComplexityPolicyTable(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            string key = "Section8_2_3";

            // check policies for Minimum password length, Password must meet complexity requirements, and Store passwords using reversible encryption
            Dictionary<string, List<PolicySettingRow>> policies = data.GetPasswordPolicyRows();

            // create a new dictionary with just those policies
            Dictionary<string, List<PolicySettingRow>> policiesToReport = new Dictionary<string, List<PolicySettingRow>>();

            // All three policies must be present in the policy rows; if any one key is missing,
            // neither the table nor the footnote is written.
            if(policies.ContainsKey("Minimum password length") && policies.ContainsKey("Password must meet complexity requirements") && policies.ContainsKey("Store passwords using reversible encryption"))
            {
                policiesToReport.Add("Minimum password length", policies["Minimum password length"]);
                policiesToReport.Add("Password must meet complexity requirements", policies["Password must meet complexity requirements"]);
                policiesToReport.Add("Store passwords using reversible encryption", policies["Store passwords using reversible encryption"]);

                // check Compensating Controls Worksheet
                Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                // add issues for policies that are in the survey
                List<string> issuesFound = new List<string>();

                // With no worksheet survey, issuesFound stays empty, so the table is drawn with
                // nothing flagged and no footnote follows.
                if(survey != null)
                {
                    // minimum password length
                    List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_2_3");
                    // A policy counts as covered by the worksheet when any topic with its id has a
                    // non-empty response. The break stops at the first answer, so each policy name
                    // is added at most once.
                    foreach (Topic topic in topics)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            issuesFound.Add("Minimum password length");
                            break;
                        }
                    }

                    // password complexity requirements
                    topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_2_3_b");
                    // Same first-non-empty-response rule, applied to the complexity topic id.
                    foreach (Topic topic in topics)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            issuesFound.Add("Password must meet complexity requirements");
                            break;
                        }
                    }

                    // passwords with reversible encryption
                    topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_2_3_c");
                    // Same rule again, for the reversible-encryption topic id.
                    foreach (Topic topic in topics)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            issuesFound.Add("Store passwords using reversible encryption");
                            break;
                        }
                    }
                }

                // generate table
                Independentsoft.Office.Word.Tables.Table passTable = SecurityPolicyReport2.AddPolicyTable(doc, policiesToReport, data.ComputerList.Count, issuesFound);

                // add footnote
                if (issuesFound.Count > 0)
                {
                    // The empty paragraph separates the footnote from the table. The text comes
                    // from localisation key Section8_2_3/S1, with the English text as the
                    // fallback.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(key, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }

            }
        }

        /// <summary>
        /// Writes the requirement 8.2.4 table for Maximum password age. The table call here takes
        /// no issue list, so worksheet answers only decide whether the footnote appears.
        /// </summary>
        public static void PasswordExpirationPolicyTable(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            string key = "Section8_2_4";

            // check policy for Maximum password age
            Dictionary<string, List<PolicySettingRow>> policies = data.GetPasswordPolicyRows();

            // create a new dictionary with just those policies
            Dictionary<string, List<PolicySettingRow>> policiesToReport = new Dictionary<string, List<PolicySettingRow>>();

            // When the policy is absent from the rows, nothing at all is written for this section.
            if (policies.ContainsKey("Maximum password age"))
            {
                policiesToReport.Add("Maximum password age", policies["Maximum password age"]);

                // check Compensating Controls Worksheet
                Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                // add issues for policies that are in the survey
                List<string> issuesFound = new List<string>();

                if (survey != null)
                {
                    // maximum password age
                    List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_2_4");
                    // Any non-empty response under CCW_8_2_4 records one issue and stops the loop.
                    foreach (Topic topic in topics)
                    {
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            issuesFound.Add("Maximum password age");
                            break;
                        }
                    }

                }

                // generate table
                Independentsoft.Office.Word.Tables.Table passTable = SecurityPolicyReport2.AddPolicyTable(doc, policiesToReport, data.ComputerList.Count);

                // add footnote
                if (issuesFound.Count > 0)
                {
                    // Footnote text is looked up under key Section8_2_4, so it can be translated
                    // separately from the other sections.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(key, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }

            }
        }

        /// <summary>
        /// Writes the requirement 8.2.5 table for Enforce password history. It passes both the
        /// issue list and a worksheet-response flag to the shared table builder.
        /// </summary>
        public static void PasswordHistoryPolicyTable(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment data)
        {
            string key = "Section8_2_5";

            // check policy for Enforce password history
            Dictionary<string, List<PolicySettingRow>> policies = data.GetPasswordPolicyRows();

            // create a new dictionary with just those policies
            Dictionary<string, List<PolicySettingRow>> policiesToReport = new Dictionary<string, List<PolicySettingRow>>();

            if (policies.ContainsKey("Enforce password history"))
            {
                policiesToReport.Add("Enforce password history", policies["Enforce password history"]);

                // check Compensating Controls Worksheet
                Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                // add issues for policies that are in the survey
                List<string> issuesFound = new List<string>();
                // Stays false when there is no worksheet survey or no CCW_8_2_5 topic.
                bool isWorksheetResponse = false;

                if (survey != null)
                {
                    // password history
                    List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_2_5");
                    foreach (Topic topic in topics)
                    {
                        // A non-empty response adds one entry to issuesFound and ends the loop;
                        // that entry is what makes the footnote appear.
                        if (!String.IsNullOrEmpty(topic.Response))
                        {
                            issuesFound.Add("Maximum password age");
                            break;
                        }
                        // Reached only for topics whose response is empty. For example, responses
                        // ["", "yes"] set the flag and then record an issue, while ["yes"] records
                        // the issue but leaves the flag false.
                        isWorksheetResponse = true;
                    }

                }

                // generate table
                Independentsoft.Office.Word.Tables.Table passTable = SecurityPolicyReport2.AddPolicyTable(doc, policiesToReport, data.ComputerList.Count, issuesFound, isWorksheetResponse);

                // add footnote
                if (issuesFound.Count > 0)
                {
                    // Footnote is shown only when a worksheet answer was found, using key
                    // Section8_2_5.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(key, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                }

            }
        }

        /// <summary>
        /// Writes the requirement 8.3 table of users with remote access and their second-factor
        /// method. The ref flags are only moved one way here: hasIssues to true and areMitigated to
        /// false. The caller must therefore initialise them, and results from several calls
        /// accumulate.
        /// </summary>
        public static void AddAccessTable(Independentsoft.Office.Word.WordDocument doc, AssessmentData ad, List<int> userIds, Survey.Model.Survey userIdentificationWorksheet, ref bool hasIssues, ref bool areMitigated)
        {
            string key = "Section8_3";
            // The table type comes from a shared OfficeWordAPIUtil setting, so this table matches
            // the layout of the other modernised tables.
            Table accessTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // add header row
            int[] accessCellWidth = { 34, 33, 33, 33 };
            // Header cells take their widths from accessCellWidth by column index; only the first
            // three entries are used, since the table has three columns.
            Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S1", "User"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[0], "center");
            Cell ClientCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S2", "System Components Accessed"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[1], "center");
            Cell calendarCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S3", "Multi-Factor Authentication Method"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[2], "center");

            Row tableRow = new Row();
            tableRow.Add(nameCell);
            tableRow.Add(ClientCell);
            tableRow.Add(calendarCell);
            // Header goes in at row index 0; data rows below are added with index 1.
            ReportModernUtil.AddHeaderRowToTableReportModernization(accessTable, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // get topics with id REMOTE_ACCESS to list users with remote access
            // also list method of authentication
            List<Topic> remoteAccessTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(userIdentificationWorksheet, "REMOTE_ACCESS");
            // Each qualifying topic produces at most one table row.
            foreach (Topic topic in remoteAccessTopics)
            {
                // Only topics answered yes (compared case-insensitively through ToUpper) and
                // carrying at least two tags are considered. Everything else is skipped without a
                // row or a log entry.
                if (topic.Response != null && topic.Response.ToUpper() == "YES" && topic.Tags != null && topic.Tags.Count > 1)
                {
                    // Any exception in the body is logged, and only the current topic is skipped;
                    // the loop carries on. Such exceptions include a non-numeric user id tag,
                    // missing follow-up topics or a failing lookup. Failures before the row is
                    // added leave no row for that user.
                    try
                    {
                        // tags[0] is the name of the user, tags[1] is user id
                        int userId = Convert.ToInt32(topic.Tags[1]);

                        // Users whose id is not in userIds get no row, even when the worksheet
                        // says they have remote access.
                        if (userIds.Contains(userId))
                        {
                            // get user from the database
                            User user = ad.GetUserById(userId);

                            // get domain name
                            string domain = ad.GetDomainNameForUserId(userId);

                            // skip system users
                            if (NdHelper.IsSystemUser(user.UserName, domain))
                            {
                                // System accounts are dropped before any row is built, so they can
                                // never set the issue flags.
                                continue;
                            }

                            // get the system for remote access followup topic and method followup topic
                            Topic systems = topic.Choices[0].FollowUpTopics[0];
                            Topic method = topic.Choices[0].FollowUpTopics[1];

                            string sytemRes = method.Response;
                            string methodRes = systems.Response;

                            // The mapping rules: "Other" in any case becomes "Other: " plus that
                            // follow-up's note, and "Password only" becomes "<None>". Any other
                            // answer is shown as given. For example, "Password Only" becomes
                            // "<None>", and that row then turns red.
                            if(methodRes.ToUpper() == "OTHER")
                            {
                                methodRes = "Other: " + systems.Note;
                            }
                            else if(methodRes.ToUpper() == "PASSWORD ONLY")
                            {
                                methodRes = "<None>";
                            }

                            Cell nameValueCell = OfficeWordAPIUtil.CreateCell(domain + "\\" + user.UserName, HorizontalAlignmentType.Left, false, false, false, accessCellWidth[0], "");
                            Cell ClientValueCell = OfficeWordAPIUtil.CreateCell(sytemRes, HorizontalAlignmentType.Left, false, false, false, accessCellWidth[1], "");
                            Cell calendarValueCell = OfficeWordAPIUtil.CreateCell(methodRes, HorizontalAlignmentType.Left, false, false, false, accessCellWidth[2], "");

                            Row tableValueRow = new Row();
                            tableValueRow.Add(nameValueCell);
                            tableValueRow.Add(ClientValueCell);
                            tableValueRow.Add(calendarValueCell);
                            // The row is coloured after it has been added to the table.
                            ReportModernUtil.AddRowToTableReportModernization(accessTable, tableValueRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                            // not compliant if the user has remote access but no MFA
                            if (methodRes.ToUpper() == "<NONE>")
                            {
                                // Applies to any row whose third-column text is <None> in any
                                // case, which includes every "Password only" answer.
                                OfficeWordAPIUtil.ColorRowText(tableValueRow, "red");
                                hasIssues = true;
                                areMitigated = false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding rows: " + e);
                    }
                }
            }

            // Added even when no user qualified, which leaves a header-only table.
            doc.Body.Add(accessTable);
        }

        /// <summary>
        /// Draws one block of rows per policy, with one row per setting. It returns true when any
        /// setting reads NO AUDITING or NOT ENABLED, compared case-insensitively. An empty
        /// dictionary gives a header-only table and false.
        /// </summary>
        public static bool AddPolicyTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            // key for internationalization
            string key = "Section10_2_2";

            bool auditingError = false;

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // add header
            int[] accessCellWidth = { 30, 40, 30 };
            Cell policyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S12", "Policy"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[0], "center");
            Cell settingCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S13", "Setting"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[1], "center");
            Cell computerCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S14", "Computers"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[2], "center");

            Row tableRow = new Row();
            tableRow.Add(policyCell);
            tableRow.Add(settingCell);
            tableRow.Add(computerCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int columnIndex = 1;

            foreach (string policyName in policies.Keys)
            {
                List<PolicySettingRow> policySettings = policies[policyName];

                columnIndex++;

                // A policy whose list is empty adds no rows, and its name does not appear.
                for (int c = 0; c < policySettings.Count; c++)
                {
                    // append a single policy row for each computer
                    PolicySettingRow psr = policySettings[c];    // policy setting

                    // create and add data row
                    Row dataRow = new Row();
                    Cell[] cells = new Cell[3];
                    for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

                    // policy name
                    if (c == 0)
                    {
                        // The first row of a policy starts a vertical merge in the name column,
                        // and later rows continue it. A policy with three settings therefore shows
                        // its name once, in a cell spanning three rows.
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(policyName, HorizontalAlignmentType.Left));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // setting
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(psr.setting, HorizontalAlignmentType.Left));
                    // Setting and computer cells each start their own merge, so they never join
                    // the cells of neighbouring rows.
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    // computer list
                    String computerValue = IL8NHelper._getstring(key, "S15", "All Sampled");

                    // The label is used only when this setting's computer count equals the total
                    // sampled. For example, with 10 sampled and 3 computers listed, the cell shows
                    // "A, B, C" instead.
                    if (totalComputersSampled != psr.computerList.Count)
                        computerValue = String.Join(", ", psr.computerList.ToArray());

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(computerValue, HorizontalAlignmentType.Left));
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int c1 = 0; c1 < cells.Length; c1++)
                    {
                        // Widths are percentages of the table width; 30, 40 and 30 add up to 100.
                        cells[c1].Width = new Width(TableWidthUnit.Pct, accessCellWidth[c1]);
                        dataRow.Add(cells[c1]);
                    }
                    ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    // style not enabled cells as red
                    if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                    {
                        // Red text marks the row, and the true return value tells the caller that
                        // auditing is missing somewhere.
                        OfficeWordAPIUtil.ColorRowText(dataRow, "red");
                        auditingError = true;
                    }
                }

            }

            // The style arguments differ between the modernised layout and the standard one; the
            // choice follows the shared OfficeWordAPIUtil flag.
            if (OfficeWordAPIUtil.ReportModernizationEnabled == true)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);
            }
            else
            {
                // apply standard format
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            }

            // The table is appended only after styling, at the current end of the body.
            doc.Body.Add(table);

            return auditingError;
        }

        /// <summary>
        /// Builds the same three-column layout as AddPolicyTable, limited to five audit policies,
        /// and returns the same missing-auditing flag.
        /// </summary>
        public static bool AddPolicyTable10_2_5(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            // key for internationalization
            string key = "Section10_2_5";

            bool auditingError = false;

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // add header
            int[] accessCellWidth = { 30, 40, 30 };
            Cell policyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S12", "Policy"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[0], "center");
            Cell settingCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S13", "Setting"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[1], "center");
            Cell computerCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(key, "S14", "Computers"), HorizontalAlignmentType.Left, true, false, false, accessCellWidth[2], "center");

            Row tableRow = new Row();
            tableRow.Add(policyCell);
            tableRow.Add(settingCell);
            tableRow.Add(computerCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // the policies we want to report
            List<string> policyNames = new List<string>()
            {
                IL8NHelper._getstring(key, "S15", "AUDIT ACCOUNT LOGON EVENTS"),
                IL8NHelper._getstring(key, "S16", "AUDIT ACCOUNT MANAGEMENT"),
                IL8NHelper._getstring(key, "S17", "AUDIT DIRECTORY SERVICE ACCESS"),
                IL8NHelper._getstring(key, "S18", "AUDIT POLICY CHANGE"),
                IL8NHelper._getstring(key, "S19", "AUDIT PRIVILEGE USE")
            };

            int columnIndex = 1;

            foreach (string policyName in policies.Keys)
            {
                // Policies outside the list are skipped entirely, and the original spelling of a
                // kept policy name is what appears in the table.
                if (!policyNames.Contains(policyName.ToUpper())) continue;

                List<PolicySettingRow> policySettings = policies[policyName];

                columnIndex++;

                for (int c = 0; c < policySettings.Count; c++)
                {
                    // append a single policy row for each computer
                    PolicySettingRow psr = policySettings[c];    // policy setting

                    // create and add data row
                    Row dataRow = new Row();
                    Cell[] cells = new Cell[3];
                    for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

                    // policy name
                    if (c == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(policyName, HorizontalAlignmentType.Left));
                        // Same vertical merge as in AddPolicyTable: the name appears once and
                        // spans all of that policy's setting rows.
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // setting
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(psr.setting, HorizontalAlignmentType.Left));
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    // computer list
                    String computerValue = "All Sampled";

                    // Unlike in AddPolicyTable, this label is not looked up through IL8NHelper. It
                    // shows only when the row's computer count equals totalComputersSampled;
                    // otherwise the names are joined with commas.
                    if (totalComputersSampled != psr.computerList.Count)
                        computerValue = String.Join(", ", psr.computerList.ToArray());

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(computerValue, HorizontalAlignmentType.Left));
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int c1 = 0; c1 < cells.Length; c1++)
                    {
                        cells[c1].Width = new Width(TableWidthUnit.Pct, accessCellWidth[c1]);
                        dataRow.Add(cells[c1]);
                    }
                    ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    // style not enabled cells as red
                    if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                    {
                        // Any matching setting makes the method return true, however many other
                        // rows are fine.
                        OfficeWordAPIUtil.ColorRowText(dataRow, "red");
                        auditingError = true;
                    }
                }
            }

            // Same style choice as AddPolicyTable, so both audit tables look alike in either mode.
            if (OfficeWordAPIUtil.ReportModernizationEnabled == true)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);
            }
            else
            {
                // apply standard format
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            }

            // Appended last, after the rows and the styling are in place.
            doc.Body.Add(table);

            return auditingError;
        }
    }
}
