/*
 * Builds Word content for compliance and survey reports, using a modernized layout when the
 * relevant ReportModernizationEnabled flag is on. When the flag is off, each public method hands
 * the same arguments to its counterpart in ComplianceHelper, OfficeWordAPIUtil, CyberInsuranceUtil
 * or SurveyResults. The policy table method looks up localized labels for the module, writes a
 * block of rows for each policy key, and colours a row red when its setting fails a threshold for
 * that policy. The no-entries helper adds one placeholder row that spans the whole width of a
 * table holding only its header. The survey generators build a complete document into a stream:
 * they pick the page orientation from table widths, add a cover, and either save early with
 * placeholder text when there are no topics or go on to write a table of contents and the
 * categories.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using static Independentsoft.Office.OfficeDocument;
using CellWidthType = Independentsoft.Office.Word.Tables.Width;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Builds a three-column table (policy, setting, computers) from a map of policy name to
        /// setting rows, appends it to the document body and returns it. totalComputersSampled
        /// decides whether a row names its computers or shows the "All Sampled" label. With
        /// modernization off, the legacy builder's result is returned instead.
        /// </summary>
        public  static Table AddPolicyTableReportModernization(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, Survey.Model.Survey.InFormModule module)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Defaults are the HIPAA resource set and keys, so any module other than HIPAA or
                // GDPR is labelled with the HIPAA strings.
                string resxName = "Evidence of HIPAA Policy Compliance";
                string policy = "S85";
                string setting = "S86";
                string computers = "S83";
                string allsampled = "S87";

                // These localized policy names are what the highlight checks below compare
                // against. The comparison is exact string equality with the output of
                // ComplianceHelper.TranslationsPassword, so each label must match what that method
                // returns for the same module and resource.
                string EnforcePasswordHistory = IL8NHelper._getstring(resxName, "S88", "ENFORCE PASSWORD HISTORY");
                string MaximumPasswordAge = IL8NHelper._getstring(resxName, "S89", "MAXIMUM PASSWORD AGE");
                string MinimumPasswordLength = IL8NHelper._getstring(resxName, "S90", "MINIMUM PASSWORD LENGTH");
                string PasswordComplexity = IL8NHelper._getstring(resxName, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                string Enabled = IL8NHelper._getstring(resxName, "S92", "ENABLED");
                string Disabled = IL8NHelper._getstring(resxName, "S93", "DISABLED");
                string AccountLockoutDuration = IL8NHelper._getstring(resxName, "S94", "ACCOUNT LOCKOUT DURATION");
                string NotApplicable = IL8NHelper._getstring(resxName, "S95", "NOT APPLICABLE");
                string AccountLockoutThreshold = IL8NHelper._getstring(resxName, "S96", "ACCOUNT LOCKOUT THRESHOLD");
                string AccountLockoutCounter = IL8NHelper._getstring(resxName, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                string AuditObjectAccess = IL8NHelper._getstring(resxName, "S98", "AUDIT OBJECT ACCESS");
                string NoAuditing = IL8NHelper._getstring(resxName, "S99", "NO AUDITING");
                string LogonEvents = IL8NHelper._getstring(resxName, "S100", "AUDIT LOGON EVENTS");

                // The HIPAA branch reassigns the same values as the defaults. GDPR switches to its
                // own resource name and key numbers for every label.
                if (module == Survey.Model.Survey.InFormModule.HIPAA)
                {
                    resxName = "Evidence of HIPAA Policy Compliance";
                    policy = "S85";
                    setting = "S86";
                    computers = "S83";
                    allsampled = "S87";

                    EnforcePasswordHistory = IL8NHelper._getstring(resxName, "S88", "ENFORCE PASSWORD HISTORY");
                    MaximumPasswordAge = IL8NHelper._getstring(resxName, "S89", "MAXIMUM PASSWORD AGE");
                    MinimumPasswordLength = IL8NHelper._getstring(resxName, "S90", "MINIMUM PASSWORD LENGTH");
                    PasswordComplexity = IL8NHelper._getstring(resxName, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    Enabled = IL8NHelper._getstring(resxName, "S92", "ENABLED");
                    Disabled = IL8NHelper._getstring(resxName, "S93", "DISABLED");
                    AccountLockoutDuration = IL8NHelper._getstring(resxName, "S94", "ACCOUNT LOCKOUT DURATION");
                    NotApplicable = IL8NHelper._getstring(resxName, "S95", "NOT APPLICABLE");
                    AccountLockoutThreshold = IL8NHelper._getstring(resxName, "S96", "ACCOUNT LOCKOUT THRESHOLD");
                    AccountLockoutCounter = IL8NHelper._getstring(resxName, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    AuditObjectAccess = IL8NHelper._getstring(resxName, "S98", "AUDIT OBJECT ACCESS");
                    NoAuditing = IL8NHelper._getstring(resxName, "S99", "NO AUDITING");
                    LogonEvents = IL8NHelper._getstring(resxName, "S100", "AUDIT LOGON EVENTS");
                } else if (module == Survey.Model.Survey.InFormModule.GDPR)
                {
                    // The GDPR resource supplies the header keys, the "All Sampled" key and all
                    // policy and value names read later, so one module never mixes strings from
                    // the other.
                    resxName = "GDPR Evidence Of Compliance";
                    policy = "S320";
                    setting = "S321";
                    computers = "S275";
                    allsampled = "S322";

                    EnforcePasswordHistory = IL8NHelper._getstring(resxName, "S323", "ENFORCE PASSWORD HISTORY");
                    MaximumPasswordAge = IL8NHelper._getstring(resxName, "S324", "MAXIMUM PASSWORD AGE");
                    MinimumPasswordLength = IL8NHelper._getstring(resxName, "S325", "MINIMUM PASSWORD LENGTH");
                    PasswordComplexity = IL8NHelper._getstring(resxName, "S326", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    Enabled = IL8NHelper._getstring(resxName, "S327", "ENABLED");
                    Disabled = IL8NHelper._getstring(resxName, "S328", "DISABLED");
                    AccountLockoutDuration = IL8NHelper._getstring(resxName, "S329", "ACCOUNT LOCKOUT DURATION");
                    NotApplicable = IL8NHelper._getstring(resxName, "S330", "NOT APPLICABLE");
                    AccountLockoutThreshold = IL8NHelper._getstring(resxName, "S331", "ACCOUNT LOCKOUT THRESHOLD");
                    AccountLockoutCounter = IL8NHelper._getstring(resxName, "S332", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    AuditObjectAccess = IL8NHelper._getstring(resxName, "S333", "AUDIT OBJECT ACCESS");
                    NoAuditing = IL8NHelper._getstring(resxName, "S334", "NO AUDITING");
                    LogonEvents = IL8NHelper._getstring(resxName, "S335", "AUDIT LOGON EVENTS");
                }


                // Column widths are percentages of the table width, 30 + 40 + 30 = 100. The header
                // cells pass the same three numbers, so header and body columns line up.
                Table table = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] widths = { 30, 40, 30 };
                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(resxName, policy, "Policy"), HorizontalAlignmentType.Center, true, false, false, 30);
                c1.VerticalAlignment = VerticalAlignmentType.Center;
                Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(resxName, setting, "Setting"), HorizontalAlignmentType.Center, true, false, false, 40);
                c2.VerticalAlignment = VerticalAlignmentType.Center;
                Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(resxName, computers, "Computers"), HorizontalAlignmentType.Center, true, false, false, 30);
                c3.VerticalAlignment = VerticalAlignmentType.Center;
                Row headerRow = new Row();
                headerRow.Add(c1);
                headerRow.Add(c2);
                headerRow.Add(c3);
                // The header row is built and added before any data row, so it is the table's
                // first row.
                AddHeaderRowToTableReportModernization(table, headerRow, 0);
                int policyCount = 1;
                // Each key produces one row per entry in its list. The key's name appears only in
                // the first of those rows.
                foreach (string key in policies.Keys)
                {
                    List<PolicySettingRow> policySettingRows = policies[key];
                    for (int i = 0; i < policySettingRows.Count; i++)
                    {
                        PolicySettingRow policySetting = policySettingRows[i];
                        Row row = new Row();
                        Cell[] cells = new Cell[3];
                        for (int j = 0; j < cells.Length; j++)
                            cells[j] = new Cell();

                        if (i == 0)
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph(key.Trim(), HorizontalAlignmentType.Center, false, false, false));
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            cells[0].Add(para);
                            cells[1].Add(para);
                            cells[2].Add(para);
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }

                        // The setting text goes into column 1 on every row. On a continuation row
                        // it follows the empty paragraph added above.
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(policySetting.setting.Trim(), HorizontalAlignmentType.Center, false, false, false));
                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        // The check compares only the count of computers with the sampled total,
                        // not which computers are listed. Example: total 5 and a list of 2 names
                        // gives "name1, name2"; a list of 5 gives the localized "All Sampled"
                        // label.
                        string comp = IL8NHelper._getstring(resxName, allsampled, "All Sampled");
                        if (totalComputersSampled != policySetting.computerList.Count)
                            comp = string.Join(", ", policySetting.computerList.ToArray());
                        cells[2].Add(OfficeWordAPIUtil.CreateParagraph(comp.Trim(), HorizontalAlignmentType.Center, false, false, false));
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        for (int j = 0; j < cells.Length; j++)
                        {
                            // Each body cell gets the same percentage width as its header cell.
                            cells[j].Width = new CellWidthType(TableWidthUnit.Pct, widths[j]);
                            row.Add(cells[j]);
                        }

                        // The row is added to the table before the highlight checks. Those checks
                        // then change this same row object.
                        AddRowToTableReportModernization(table, row, 1);

                        

                        // Highlighting runs only for a non-empty setting. The key is uppercased
                        // and translated, then matched against the policy names in order, and only
                        // the first match applies. Numeric checks read the first space-separated
                        // token. If that token does not parse, the exception is swallowed and the
                        // row is not coloured on the number.
                        if (!String.IsNullOrEmpty(policySetting.setting)) {
                            if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == EnforcePasswordHistory)
                            {
                                // Password history is red when the leading number is below 6.
                                // Example: "5 passwords remembered" gives 5, so the row turns red;
                                // "24 ..." stays normal.
                                string[] tokens = policySetting.setting.Split(' ');
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                        int value = Convert.ToInt32(tokens[0]);
                                        if (value < 6)
                                        {
                                            OfficeWordAPIUtil.ColorRowText(row, "red");
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == MaximumPasswordAge)
                            {
                                // Maximum age is red when the number is above 90 or exactly 0.
                                // Example: "120 days" and "0" turn red, while "60 days" does not.
                                string[] tokens = policySetting.setting.Split(' ');
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                        int value = Convert.ToInt32(tokens[0]);
                                        if (value > 90 || value == 0)
                                        {
                                            OfficeWordAPIUtil.ColorRowText(row, "red");
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == MinimumPasswordLength)
                            {
                                // Minimum length is red below 8. Example: "7 characters" turns red
                                // and "8 characters" does not.
                                string[] tokens = policySetting.setting.Split(' ');
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                        int value = Convert.ToInt32(tokens[0]);
                                        if (value < 8)
                                        {
                                            OfficeWordAPIUtil.ColorRowText(row, "red");
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == PasswordComplexity)
                            {
                                // The setting is uppercased and translated. Any result other than
                                // the localized Enabled string, including an unknown word, turns
                                // the row red.
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) != Enabled)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == AccountLockoutDuration)
                            {
                                string[] tokens = policySetting.setting.Split(' ');
                                // value starts at 0 and stays 0 when the first token is not
                                // numeric. So a text setting always meets value < 30 and turns
                                // red. Example: "15 minutes" is red and "30 minutes" is not.
                                int value = 0;
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                        value = Convert.ToInt32(tokens[0]);
                                    }
                                    catch { }
                                }
                                // The "0" test translates the setting without uppercasing it,
                                // unlike the Disabled and Not Applicable tests.
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == Disabled || ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == NotApplicable
                                    || ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting) == "0" || value < 30)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == AccountLockoutCounter)
                            {
                                // Reset-counter uses the same rule as lockout duration. It is red
                                // for Disabled or Not Applicable text, a "0" setting, or a leading
                                // number below 30; a non-numeric token counts as 0.
                                string[] tokens = policySetting.setting.Split(' ');
                                int value = 0;
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                        value = Convert.ToInt32(tokens[0]);
                                    }
                                    catch { }
                                }
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == Disabled || ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == NotApplicable
                                    || ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting) == "0" || value < 30)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == AccountLockoutThreshold)
                            {
                                // For the lockout threshold no number is compared. Only a
                                // translated setting equal to Disabled or Not Applicable turns the
                                // row red.
                                string[] tokens = policySetting.setting.Split(' ');
                                if (tokens.Length > 0)
                                {
                                    try
                                    {
                                    }
                                    catch { }
                                }
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == Disabled || ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == NotApplicable)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == AuditObjectAccess)
                            {
                                // No Auditing makes the row both red and bold. Other audit values
                                // leave it unchanged.
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == NoAuditing)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                    OfficeWordAPIUtil.SetRowTextBoldness(row, true);
                                }
                            }
                            else if (ComplianceHelper.TranslationsPassword(module, resxName, key.ToUpper()) == LogonEvents)
                            {
                                // Logon-event auditing follows the same rule: No Auditing gives
                                // red, bold text.
                                if (ComplianceHelper.TranslationsPassword(module, resxName, policySetting.setting.ToUpper()) == NoAuditing)
                                {
                                    OfficeWordAPIUtil.ColorRowText(row, "red");
                                    OfficeWordAPIUtil.SetRowTextBoldness(row, true);
                                }
                            }
                        }
                    }
                    policyCount++;
                }

                // The text size is applied once to the whole table after every row is in place,
                // then the table is appended to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                return table;
            } else
            {
                // The legacy builder gets the same arguments, and its table is returned unchanged.
                return ComplianceHelper.AddPolicyTable(doc, policies, totalComputersSampled, module);
            }
        }

        /// <summary>
        /// Adds a "No entries." row only when the table holds exactly one entry, its header row.
        /// Calling it again on the same table adds nothing more, because the count is then 2.
        /// </summary>
        public static void GDPRAddRowToTableNoEntries(Table table, int tabletextsize = -1)
        {
            // Without a size the theme's table font size is used.
            if (tabletextsize < 0) tabletextsize = OfficeWordAPIUtil.DefaultTableFontSize;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The first entry of the table must exist and be a Row, otherwise the cast or the
                // index fails.
                Row tableRow1 = (Row)table.Content[0];

                int headerCellCount = 0;
                // Only Cell entries of the header are counted, and the count becomes the
                // placeholder's span. Example: a four-cell header gives a single cell spanning
                // four columns.
                foreach (object tableOrRow in tableRow1.Content)
                {
                    if (tableOrRow is Cell)
                        headerCellCount++;
                }

                if (table.Content.Count == 1)
                {
                    Cell c1 = new Cell();

                    string resxName = "GDPR Evidence Of Compliance";
                    // The message always comes from the GDPR resource set and is resized to
                    // tabletextsize before it goes into the cell.
                    Paragraph noEntriesParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(resxName, "S225", "No entries."), HorizontalAlignmentType.Center, false, true, false);
                    noEntriesParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(noEntriesParagraph, tabletextsize);
                    c1.Add(noEntriesParagraph);
                    c1.GridSpan = headerCellCount;

                    Row row = new Row();
                    row.Add(c1);

                    AddRowToTableReportModernization(table, row, 0);
                }
            } else
            {
                OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, tabletextsize);
            }
        }

        /// <summary>
        /// Writes a numbered topic heading, then adds a red explanation under it if the topic's
        /// response equals affirmText and an issue of the given type is detected. topicCount is
        /// passed by ref to the heading helper, so any update it makes is seen by the caller.
        /// </summary>
        public static void AddTopicToDocRedTextBelowIfBadWithHeadingNumberReportModernization(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, Openvas.OpenVasBuilder ovb, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, Survey.Model.Survey worksheet, string topicId, string affirmText, string errorText, string seeText, Issue.CyberInsuranceIssueType issueDetailIssueType, int categoryCount, ref int topicCount)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The heading is written on this path even when no topic with that id exists.
                OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, worksheet, topicId, categoryCount, ref topicCount, null, null, null);
                List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(worksheet, topicId);
                // Only the first topic returned for the id is examined.
                if (topics.Count > 0)
                {
                    Topic t = topics[0];
                    // Equals is an exact, case-sensitive comparison with affirmText. Any other
                    // response adds nothing under the heading.
                    if (t.Response.Equals(affirmText))
                    {
                        // A new detail carrying only the issue type is passed by ref, so HasIssue
                        // can fill it in or replace it.
                        CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        cyberInsuranceIssueDetail.IssueType = issueDetailIssueType;
                        if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ad, sa, surveys, ovb, networkIssues, securityIssues))
                        {
                            Paragraph errorReason = new Paragraph();
                            Run errorRun = OfficeWordAPIUtil.CreateRun(errorText, false, false, false);
                            errorRun.Color = new RunContentColor { Color = new Independentsoft.Office.Word.Color("red") };
                            errorReason.Add(errorRun);

                            // The reference text and a closing period, both red, are added only
                            // when seeText is non-empty. Otherwise the paragraph holds errorText
                            // alone.
                            if (!String.IsNullOrEmpty(seeText))
                            {
                                Run seeRun = OfficeWordAPIUtil.CreateRun(seeText, false, false, true);
                                seeRun.Color = new RunContentColor { Color = new Independentsoft.Office.Word.Color("red") };
                                Run periodRun = OfficeWordAPIUtil.CreateRun(".", false, false, false);
                                periodRun.Color = new RunContentColor { Color = new Independentsoft.Office.Word.Color("red") };
                                errorReason.Add(seeRun);
                                errorReason.Add(periodRun);
                            }

                            doc.Body.Add(errorReason);
                            // Two empty paragraphs follow the error text, and only when it was
                            // written.
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
            }
            else
            {
                CyberInsuranceUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumber(doc, surveys, ad, sa, ovb, networkIssues, securityIssues, worksheet, topicId, affirmText, errorText, seeText, issueDetailIssueType, categoryCount, ref topicCount);
            }
        }

        /// <summary>
        /// Overload without the CLCCW option, which passes false. It renders into a memory stream
        /// and returns its bytes. Because the generator catches its own exceptions, a failed render
        /// returns whatever was saved, possibly zero bytes.
        /// </summary>
        public static byte[] GenerateSurveyResultsCLDocumentBytesReportModernization(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            if (theme.ReportModernizationEnabled)
            {
                MemoryStream s = new MemoryStream();
                GenerateSurveyResultsCLDocumentReportModernization(theme, reportStyle, s, data, false);
                return s.ToArray();
            } else
            {
                return SurveyResults.GenerateSurveyResultsCLDocumentBytes(theme, reportStyle, data);
            }
        }

        /// <summary>
        /// Same as the overload above, but forCLCCW is passed through. With it set, topic names in
        /// data are cleared during generation.
        /// </summary>
        public static byte[] GenerateSurveyResultsCLDocumentBytesReportModernization(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data, bool forCLCCW)
        {
            if (theme.ReportModernizationEnabled)
            {
                MemoryStream s = new MemoryStream();
                GenerateSurveyResultsCLDocumentReportModernization(theme, reportStyle, s, data, forCLCCW);
                return s.ToArray();
            }
            else
            {
                return SurveyResults.GenerateSurveyResultsCLDocumentBytes(theme, reportStyle, data, forCLCCW);
            }
        }


        /// <summary>
        /// Builds the full survey results document and saves it to outStream. The steps run in
        /// order: page setup and styles, headers, an orientation scan, the cover, then either a
        /// placeholder page with an early save or the table of contents and categories.
        /// </summary>
        public static void GenerateSurveyResultsCLDocumentReportModernization(ReportTheme theme, IReportStyle reportStyle, Stream outStream, Survey.Model.Survey data, Boolean forCLCCW)
        {
            if (theme.ReportModernizationEnabled)
            {
                IReportStyle style = reportStyle;

                // This runs on data before anything in the document is built from it.
                data.PopulateCategoryTopicSectionNumbersIfNotFilled();

                // The thread culture is captured here and written back after the try/catch. That
                // restore runs when the try block finishes or an exception is caught.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                try
                {
                    OfficeWordAPIUtil officeWorkAPIUtil = new OfficeWordAPIUtil(theme);

                    ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                    WordDocument doc = new WordDocument();
                    PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                    Section section = new Section {PageMargins = pageMargins};
                    doc.Body.Section = section;
                    // Styles and the list style are set on the document before any content is
                    // added.
                    doc.StyleDefinitions = CreateStylesReportModernization();
                    OfficeWordAPIUtil.CreateListStyle(doc);

                    string moduleName = SurveyResults.GetModuleName(data.Module.ToString());
                    string moduleNameUpper = SurveyResults.GetModuleNameUpper(data.Module.ToString());
                    string reportName = SurveyResults.GetReportName(data.Name);
                    // The padding is set on the style before
                    // SetHeadersAndFootersReportModernization, which receives that same style
                    // object.
                    style.HeaderPadding = 81;
                    style.SetHeadersAndFootersReportModernization(doc, reportName, moduleNameUpper, style, theme);
                    style.ReportName = new List<string>
                        { moduleName, reportName };

                    int largestColumnSize = 0;
                    bool landscape = false;
                    if (data.Categories != null)
                        foreach (Category cat in data.Categories)
                            foreach (Topic topAns in cat.Topics)
                            {
                                // With forCLCCW set, every topic's Name is cleared on the caller's
                                // data object, in disabled categories and topics too, before any
                                // output is written.
                                if (forCLCCW)
                                {
                                    topAns.Name = "";
                                }
                                // The scan covers every category and topic regardless of Enabled.
                                // One table topic with more than 5 columns makes the whole
                                // document landscape. Example: 6 columns switches to landscape,
                                // and 5 keeps portrait.
                                if (topAns.Style == SurveyHelper.TopicStyle.Table)
                                    if (topAns.Table.Columns.Count > 5)
                                    {
                                        landscape = true;
                                        doc.Body.Section.PageSize = style.GetLandscapePageSize();
                                        if (topAns.Table.Columns.Count > largestColumnSize)
                                        {
                                            largestColumnSize = topAns.Table.Columns.Count;
                                        }
                                    }
                            }

                    // The final orientation is written both to the style, for later layout, and to
                    // the section page size.
                    if (landscape)
                    {
                        style.IsLandscape = true;
                        doc.Body.Section.PageSize = style.GetLandscapePageSize();
                    }
                    else
                    {
                        style.IsLandscape = false;
                        doc.Body.Section.PageSize = style.GetPortraitPageSize();
                    }

                    // The cover is added before the empty-data checks, so every placeholder
                    // document still has a cover page.
                    style.AddCoverTable(doc);
                    if (data.Categories != null)
                    {
                        // Counts only enabled topics inside enabled categories. This count drives
                        // the "Why is this report blank?" case.
                        int topicCount = 0;
                        foreach (Category cat in data.Categories)
                            if (cat.Enabled)
                                foreach (Topic topAns in cat.Topics)
                                    if (topAns.Enabled)
                                        topicCount += 1;


                        // No categories at all: a page break, five blank paragraphs and "No
                        // entries.", then the document is saved and the method returns.
                        if (data.Categories.Count == 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S54",
                                    "No entries."),
                                HorizontalAlignmentType.Center, false, false, false);
                            doc.Save(outStream);
                            return;
                        }

                        // Counts every topic regardless of Enabled. Zero means categories exist
                        // but none has topics. Example: two categories with empty topic lists give
                        // "No entries.".
                        int filledTopics = 0;
                        if (data.Categories != null)
                            foreach (Category cat in data.Categories)
                                foreach (Topic topAns in cat.Topics)
                                    filledTopics += 1;

                        if (filledTopics == 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S54",
                                    "No entries."),
                                HorizontalAlignmentType.Center, false, false, false);
                            doc.Save(outStream);
                            return;
                        }

                        // Topics exist but none is enabled, for instance all categories are
                        // disabled. The page explains why the report is blank, then the document
                        // is saved and returned early.
                        if (topicCount < 1)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S50",
                                    "Why is this report blank?"),
                                HorizontalAlignmentType.Center, true, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S51",
                                    "The report was generated before any responses were entered."),
                                HorizontalAlignmentType.Center, false, false, false);
                            doc.Save(outStream);
                            return;
                        }

                        // With filled topics, the table of contents goes on a new page under a
                        // Heading 1 title and is followed by the categories. Otherwise the same
                        // blank-report explanation is written, but without an early save, so
                        // execution goes on to the end-of-document step.
                        if (SurveyResults.GetFilledTopicsCount(data) > 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S1", "Table of Contents"), "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            SurveyResultsTableOfContentsReportModernization(doc, data);
                            DisplayCLCategoriesReportModernization(doc, data);
                        } else
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S50",
                                    "Why is this report blank?"),
                                HorizontalAlignmentType.Center, true, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(SurveyResults.categoryResx, "S51",
                                    "The report was generated before any responses were entered."),
                                HorizontalAlignmentType.Center, false, false, false);
                        }
                    }

                    // Only paths that reach the end of the try block run this step before saving.
                    // The early exits above save without it.
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                    doc.Save(outStream);
                }
                catch (Exception e)
                {
                    // Exceptions are printed to the console and swallowed. The caller gets no
                    // error, and outStream holds whatever was written before the failure, possibly
                    // nothing.
                    Console.WriteLine(e.ToString());
                }

                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            } else
            {
                // With modernization off on the theme, the legacy generator writes to the same
                // stream with the same arguments.
                SurveyResults.GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, data, forCLCCW);
            }
        }
    }
}
