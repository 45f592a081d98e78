/*
 * Builds one three-column Word table (policy, setting, computers) from a map of policy names to
 * the settings observed on sampled machines, with labels looked up per compliance module. Each
 * policy gets one row per entry in its list, and the policy-name cell is vertically merged across
 * that group. The computers column shows either the all-sampled label or the machines that
 * reported the setting. After each row is built, its policy name is matched against known
 * password, lockout and audit policies, and the row text is colored red when the setting falls
 * outside fixed thresholds. The finished table has its text sized, is appended to the document
 * body and is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using Word = Independentsoft.Office.Word;
using System.Drawing;
using NetworkAssessment.Reports.Util;
using System.Xml.Serialization;

using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;
using System.Data.Common;
using System.Data.SQLite;
using IL8N = NetworkAssessment.IL8N.IL8NHelper;


namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        #region initializaion


        #endregion

        #region HIPAA Policy Tables
        /// <summary>
        /// Adds the table to doc's body before returning it, so the caller receives a table that is
        /// already part of the document. totalComputersSampled is compared with each row's computer
        /// count to decide whether to list machine names.
        /// </summary>
        public static Table AddPolicyTable(WordDocument doc, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<PolicySettingRow>> policies, int totalComputersSampled, Survey.Model.Survey.InFormModule module)
        {
            // These initial lookups use the HIPAA section and string ids, so they stay in effect
            // for any module the switch below does not name.
            string reportIl8n = "Evidence of HIPAA Policy Compliance";
            string _policyLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S85", "Policy");
            string _settingLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S86", "Setting");
            string _computersLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S83", "Computers");
            string _allSampleLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S87", "All Sampled");
            string ENFORCE_PASSWORD_HISTORY = IL8N.IL8NHelper._getstring(reportIl8n, "S88", "ENFORCE PASSWORD HISTORY");
            string MAXIMUM_PASSWORD_AGE = IL8N.IL8NHelper._getstring(reportIl8n, "S89", "MAXIMUM PASSWORD AGE");
            string MINIMUM_PASSWORD_LENGTH = IL8N.IL8NHelper._getstring(reportIl8n, "S90", "MINIMUM PASSWORD LENGTH");
            string PASSWORD_MUST_MEET_COMPLEXITY_REQUIREMENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
            string ENABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S92", "ENABLED");
            string DISABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S93", "DISABLED");
            string ACCOUNT_LOCKOUT_DURATION = IL8N.IL8NHelper._getstring(reportIl8n, "S94", "ACCOUNT LOCKOUT DURATION");
            string NOT_APPLICABLE_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S95", "NOT APPLICABLE");
            string ACCOUNT_LOCKOUT_THRESHOLD = IL8N.IL8NHelper._getstring(reportIl8n, "S96", "ACCOUNT LOCKOUT THRESHOLD");
            string RESET_ACCOUNT_LOCKOUT_COUNTER_AFTER = IL8N.IL8NHelper._getstring(reportIl8n, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
            string AUDIT_OBJECT_ACCESS = IL8N.IL8NHelper._getstring(reportIl8n, "S98", "AUDIT OBJECT ACCESS");
            string NO_AUDITING = IL8N.IL8NHelper._getstring(reportIl8n, "S99", "NO AUDITING");
            string AUDIT_LOGON_EVENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S100", "AUDIT LOGON EVENTS");

            // HIPAA and GDPR keep their strings under different report sections and ids, so every
            // label is fetched again for the chosen module. The English fallback text is identical
            // in both branches.
            switch (module)
            {
                case Survey.Model.Survey.InFormModule.HIPAA:
                    reportIl8n = "Evidence of HIPAA Policy Compliance";
                    _policyLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S85", "Policy");
                    _settingLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S86", "Setting");
                    _computersLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S83", "Computers");
                    _allSampleLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S87", "All Sampled");
                    ENFORCE_PASSWORD_HISTORY = IL8N.IL8NHelper._getstring(reportIl8n, "S88", "ENFORCE PASSWORD HISTORY");
                    MAXIMUM_PASSWORD_AGE = IL8N.IL8NHelper._getstring(reportIl8n, "S89", "MAXIMUM PASSWORD AGE");
                    MINIMUM_PASSWORD_LENGTH = IL8N.IL8NHelper._getstring(reportIl8n, "S90", "MINIMUM PASSWORD LENGTH");
                    PASSWORD_MUST_MEET_COMPLEXITY_REQUIREMENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    ENABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S92", "ENABLED");
                    DISABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S93", "DISABLED");
                    ACCOUNT_LOCKOUT_DURATION = IL8N.IL8NHelper._getstring(reportIl8n, "S94", "ACCOUNT LOCKOUT DURATION");
                    NOT_APPLICABLE_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S95", "NOT APPLICABLE");
                    ACCOUNT_LOCKOUT_THRESHOLD = IL8N.IL8NHelper._getstring(reportIl8n, "S96", "ACCOUNT LOCKOUT THRESHOLD");
                    RESET_ACCOUNT_LOCKOUT_COUNTER_AFTER = IL8N.IL8NHelper._getstring(reportIl8n, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    AUDIT_OBJECT_ACCESS = IL8N.IL8NHelper._getstring(reportIl8n, "S98", "AUDIT OBJECT ACCESS");
                    NO_AUDITING = IL8N.IL8NHelper._getstring(reportIl8n, "S99", "NO AUDITING");
                    AUDIT_LOGON_EVENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S100", "AUDIT LOGON EVENTS");
                    break;
                // The GDPR ids differ from the HIPAA ids, for example S320 instead of S85 for the
                // policy label, so both sets must be kept in step when labels change.
                case Survey.Model.Survey.InFormModule.GDPR:
                    reportIl8n = "GDPR Evidence Of Compliance";
                    _policyLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S320", "Policy");
                    _settingLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S321", "Setting");
                    _computersLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S275", "Computers");
                    _allSampleLabel = IL8N.IL8NHelper._getstring(reportIl8n, "S322", "All Sampled");
                    ENFORCE_PASSWORD_HISTORY = IL8N.IL8NHelper._getstring(reportIl8n, "S323", "ENFORCE PASSWORD HISTORY");
                    MAXIMUM_PASSWORD_AGE = IL8N.IL8NHelper._getstring(reportIl8n, "S324", "MAXIMUM PASSWORD AGE");
                    MINIMUM_PASSWORD_LENGTH = IL8N.IL8NHelper._getstring(reportIl8n, "S325", "MINIMUM PASSWORD LENGTH");
                    PASSWORD_MUST_MEET_COMPLEXITY_REQUIREMENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S326", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    ENABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S327", "ENABLED");
                    DISABLED_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S328", "DISABLED");
                    ACCOUNT_LOCKOUT_DURATION = IL8N.IL8NHelper._getstring(reportIl8n, "S329", "ACCOUNT LOCKOUT DURATION");
                    NOT_APPLICABLE_LABEL = IL8N.IL8NHelper._getstring(reportIl8n, "S330", "NOT APPLICABLE");
                    ACCOUNT_LOCKOUT_THRESHOLD = IL8N.IL8NHelper._getstring(reportIl8n, "S331", "ACCOUNT LOCKOUT THRESHOLD");
                    RESET_ACCOUNT_LOCKOUT_COUNTER_AFTER = IL8N.IL8NHelper._getstring(reportIl8n, "S332", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    AUDIT_OBJECT_ACCESS = IL8N.IL8NHelper._getstring(reportIl8n, "S333", "AUDIT OBJECT ACCESS");
                    NO_AUDITING = IL8N.IL8NHelper._getstring(reportIl8n, "S334", "NO AUDITING");
                    AUDIT_LOGON_EVENTS = IL8N.IL8NHelper._getstring(reportIl8n, "S335", "AUDIT LOGON EVENTS");
                    break;
            }
            Table t = Reports.Util.OfficeWordAPIUtil.BasicTable();

            // CreateTable header row
            int[] widths = new int[3] { 30, 40, 30 };
            // These values are applied below as TableWidthUnit.Pct, so they are percentages of the
            // table width and add up to 100.
            int policyWidth = widths[0];
            int settingWidth = widths[1];
            int computersWidth = widths[2];

            // Header cells are centered and bold, and they use the same column widths as the data
            // cells so the columns line up.
            Cell policyHeader =
                Reports.Util.OfficeWordAPIUtil.CreateCell(_policyLabel, HorizontalAlignmentType.Center,
                    true, false, false, policyWidth, "");
            Cell settingHeader =
                Reports.Util.OfficeWordAPIUtil.CreateCell(_settingLabel, HorizontalAlignmentType.Center,
                    true, false, false, settingWidth, "");
            Cell computersHeader =
                Reports.Util.OfficeWordAPIUtil.CreateCell(_computersLabel, HorizontalAlignmentType.Center,
                    true, false, false, computersWidth, "");
            policyHeader.VerticalAlignment = VerticalAlignmentType.Center;
            settingHeader.VerticalAlignment = VerticalAlignmentType.Center;
            computersHeader.VerticalAlignment = VerticalAlignmentType.Center;

            Row headerRow = new Row();
            headerRow.Add(policyHeader);
            headerRow.Add(settingHeader);
            headerRow.Add(computersHeader);

            // The header goes in at index 0, and data rows are passed to AddRowToTable with 1.
            Reports.Util.OfficeWordAPIUtil.AddHeaderRowToTable(t, headerRow, 0);

            // rowIndex counts policy groups, not rows, because it only increases after a policy's
            // inner loop. Every row of one policy therefore shares the same shading: the first
            // policy (rowIndex 1) is unshaded, the second is shaded, and so on.
            int rowIndex = 1;
            // Rows appear in the order the dictionary enumerates its keys.
            foreach (string policyName in policies.Keys)
            {
                // The inner loop writes one table row for each setting recorded under this policy.
                List<PolicySettingRow> details = policies[policyName];
                // each set has the same policy name
                for (int i = 0; i < details.Count; i++)
                {
                    PolicySettingRow detail = details[i];
                    Row r = new Row();
                    Cell[] cells = new Cell[3];
                    for (int j = 0; j < cells.Length; j++) cells[j] = new Cell();

                    if (i == 0) // Print policy name only in first setting of the list
                    {
                        cells[0].Add(Reports.Util.OfficeWordAPIUtil.CreateParagraph(policyName.Trim(),
                            HorizontalAlignmentType.Center, false, false, false));
                        // Restart opens a vertical merge, so the policy name cell becomes the top
                        // of a span that later rows of the same policy continue.
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        // In later rows of a group, an empty paragraph gives each cell content
                        // before the merge flags are set.
                        Paragraph p = Reports.Util.OfficeWordAPIUtil.CreateParagraph("",
                            HorizontalAlignmentType.Center, false, false, false);
                        cells[0].Add(p);
                        cells[1].Add(p);
                        cells[2].Add(p);

                        // Continue joins cell 0 to the policy name above it. For cells 1 and 2 the
                        // flag is overwritten with Restart once their text is added below, so only
                        // the policy column spans the group. For example, a policy with three
                        // settings shows one merged name cell beside three separate setting and
                        // computer cells.
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                    // The trimmed setting text is what is displayed; the coloring checks below
                    // work on the untrimmed value.
                    cells[1].Add(Reports.Util.OfficeWordAPIUtil.CreateParagraph(detail.setting.Trim(),
                        HorizontalAlignmentType.Center, false, false, false));
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    // The check compares counts only. For example, with 10 computers sampled and a
                    // list of 3, the cell reads "A, B, C", while a list of 10 shows the
                    // all-sampled label instead.
                    string computers = _allSampleLabel;
                    if (totalComputersSampled != detail.computerList.Count)
                        computers = string.Join(", ", detail.computerList.ToArray());
                    cells[2].Add(Reports.Util.OfficeWordAPIUtil.CreateParagraph(computers.Trim(),
                        HorizontalAlignmentType.Center, false, false, false));
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    // Add the row.
                    Reports.Util.OfficeWordAPIUtil.AddRowToTable(t, r, 1);
                    // Each cell gets its percentage width from widths and is appended to r in
                    // column order: policy, setting, computers.
                    for (int j = 0; j < cells.Length; j++)
                    {
                        cells[j].Width = new Independentsoft.Office.Word.Tables.Width(
                            TableWidthUnit.Pct, widths[j]);
                        r.Add(cells[j]);
                        // shade alternate rows
                        if ((rowIndex % 2) == 0)
                        {
                            // Shading applies to every cell of a row whose policy group index is
                            // even.
                            Reports.Util.OfficeWordAPIUtil.SetCellShade(cells[j], _colorAlternateRowColor);
                        }
                        // Sets a single right border on the policy column, which separates the
                        // merged name cell from the setting column.
                        cells[0].RightBorder = new RightBorder(StandardBorderStyle.Single);
                    }
                    // An empty setting skips every threshold check, so such rows keep their
                    // default text color.
                    if (!string.IsNullOrEmpty(detail.setting))
                    {
                        // Each branch passes the upper-cased policy name through
                        // TranslationsPassword and compares the result with the module's label.
                        // The first match decides the rule, and a policy that matches no branch
                        // gets no coloring at all.
                        if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == ENFORCE_PASSWORD_HISTORY) // "ENFORCE PASSWORD HISTORY"
                        {
                            // Only the leading space-separated token is parsed, for example "24
                            // passwords remembered" gives 24. A non-numeric leading token makes
                            // Convert.ToInt32 throw, and the empty catch leaves the row's color
                            // unchanged.
                            string[] b = detail.setting.Split(' ');
                            if (b.Length > 0)
                            {
                                try
                                {
                                    int x = Convert.ToInt32(b[0]);
                                    // Fewer than 6 remembered passwords turns the row red.
                                    // Compliant rows get "" passed to ColorRowText instead.
                                    if (x < 6)
                                    {
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                                    }
                                    else
                                    {
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == MAXIMUM_PASSWORD_AGE)
                        {
                            // This branch uses the same leading-number parsing as the password
                            // history check.
                            string[] b = detail.setting.Split(' ');
                            if (b.Length > 0)
                            {
                                try
                                {
                                    int x = Convert.ToInt32(b[0]);
                                    // Both very long and unlimited ages are flagged: "120 days" is
                                    // red because it is over 90, "0" is red as the unlimited case,
                                    // and "42 days" stays uncolored.
                                    if ((x > 90) || (x == 0))
                                    {
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                                    }
                                    else
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                                }
                                catch { }
                            }
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == MINIMUM_PASSWORD_LENGTH)
                        {
                            // This branch also parses only the leading number of the setting.
                            string[] b = detail.setting.Split(' ');
                            if (b.Length > 0)
                            {
                                try
                                {
                                    int x = Convert.ToInt32(b[0]);
                                    // A minimum length below 8 is flagged, so "6 characters" is
                                    // red and "8 characters" is not.
                                    if (x < 8)
                                    {
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                                    }
                                    else
                                        Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                                }
                                catch { }
                            }
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == PASSWORD_MUST_MEET_COMPLEXITY_REQUIREMENTS)
                        {
                            // Any setting whose translated, upper-cased form is not the enabled
                            // label is flagged, including text the comparison does not recognize.
                            if (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) != ENABLED_LABEL)
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == ACCOUNT_LOCKOUT_DURATION)
                        {
                            string[] b = detail.setting.Split(' ');
                            // value starts at 0 and keeps it when parsing fails, so any
                            // non-numeric setting also meets value < 30 and turns red.
                            int value = 0;
                            if (b.Length > 0)
                            {
                                try
                                {
                                    value = Convert.ToInt32(b[0]);
                                }
                                catch { }
                            }
                            // Any one of four conditions flags the row: the disabled label, the
                            // not-applicable label, a raw "0", or fewer than 30. For example, "15
                            // minutes" is red, "30 minutes" is not, and "Disabled" is red on both
                            // the label and the value test.
                            if ((TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == DISABLED_LABEL) ||
                                (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == NOT_APPLICABLE_LABEL) ||
                                TranslationsPassword(module, reportIl8n, detail.setting) == "0" || value < 30)
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == RESET_ACCOUNT_LOCKOUT_COUNTER_AFTER)
                        {
                            // The reset counter uses exactly the same parsing and red rule as the
                            // lockout duration above.
                            string[] b = detail.setting.Split(' ');
                            int value = 0;
                            if (b.Length > 0)
                            {
                                try
                                {
                                    value = Convert.ToInt32(b[0]);
                                }
                                catch { }
                            }
                            if ((TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == DISABLED_LABEL) ||
                                (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == NOT_APPLICABLE_LABEL) ||
                                TranslationsPassword(module, reportIl8n, detail.setting) == "0" || value < 30)
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == ACCOUNT_LOCKOUT_THRESHOLD)
                        {
                            // Only the disabled and not-applicable labels are flagged here. A
                            // numeric threshold of any size never turns the row red in this
                            // branch.
                            if ((TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == DISABLED_LABEL) ||
                                (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == NOT_APPLICABLE_LABEL))
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == AUDIT_OBJECT_ACCESS)
                        {
                            // A "no auditing" setting makes the row red and bold. The two audit
                            // branches are the only places where the row is made bold.
                            if (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == NO_AUDITING)
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                                Reports.Util.OfficeWordAPIUtil.SetRowTextBoldness(r, true);
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                        else if (TranslationsPassword(module, reportIl8n, policyName.ToUpper()) == AUDIT_LOGON_EVENTS)
                        {
                            // Logon event auditing follows the same rule as object access
                            // auditing.
                            if (TranslationsPassword(module, reportIl8n, detail.setting.ToUpper()) == NO_AUDITING)
                            {
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "red");
                                Reports.Util.OfficeWordAPIUtil.SetRowTextBoldness(r, true);
                            }
                            else
                                Reports.Util.OfficeWordAPIUtil.ColorRowText(r, "");
                        }
                    }
                }
                // The group index advances once per policy, which is what makes shading alternate
                // by policy rather than by row.
                rowIndex++;
            }
            // Text size is applied after every row exists, so both the header and the data rows
            // are covered.
            Reports.Util.OfficeWordAPIUtil.TableTextSize(t);
            // The table is appended at the end of the body, after anything already there.
            doc.Body.Add(t);
            return t;
        }
        #endregion
    }

}
