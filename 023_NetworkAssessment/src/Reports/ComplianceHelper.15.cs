/*
 * Builds localized pieces of compliance reports in a Word document. The main piece is a
 * policy-settings table whose rows turn red when a password, lockout or audit setting falls
 * outside fixed limits. The others are the "no entries" row for an empty table and small helpers
 * for row limits, plural suffixes and translated labels. Every label comes from an
 * IL8NHelper._getstring lookup keyed by a resource category and a string id chosen from the survey
 * module, with English text passed alongside, and HIPAA and GDPR use different ids for the same
 * words. AddPolicyTableReportModernization relies on TranslationsPassword to turn upper-cased
 * English policy names and values into the same localized strings it fetched, so its comparisons
 * hold in either language. Tables built here hold a header row first, which CheckForEmptyTable
 * counts on, while Translations and GetModule map category names such as Entertainment or Web Mail
 * for the SA, GDPR and PCI modules.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Color = System.Drawing.Color;
using Independentsoft.Office.Word.Tables;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        public static Dictionary<string, string> urlCommonNames  = new Dictionary<string, string>();
        public static Dictionary<string, string> urlCategories = new Dictionary<string, string>();
        /// <summary>
        /// Light grey, RGB 242/242/242, held as a static value shared by every caller of this
        /// class.
        /// </summary>
        public static Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(242, 242, 242);


        /// <summary>
        /// Appends a three-column table (policy, setting, computers) to the end of the document
        /// body and also returns it. There is one header row, then one row per PolicySettingRow,
        /// grouped under each policy key. A row is coloured red, and for the audit policies also
        /// made bold, when its setting breaks the limits checked below. The table is already added
        /// to doc, so a caller must not add it again, though it may still pass the returned table
        /// to CheckForEmptyTable.
        /// </summary>
        public static Table AddPolicyTableReportModernization(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, Survey.Model.Survey.InFormModule module)
        {
            // The HIPAA strings are the starting values, so any module other than GDPR (SA, PCI,
            // NA and so on) ends up with the HIPAA labels and category.
            string category = "Evidence of HIPAA Policy Compliance";
            string S85 = IL8NHelper._getstring(category, "S85", "Policy");
            string S86 = IL8NHelper._getstring(category, "S86", "Setting");
            string S83 = IL8NHelper._getstring(category, "S83", "Computers");
            string S87 = IL8NHelper._getstring(category, "S87", "All Sampled");
            string S88 = IL8NHelper._getstring(category, "S88", "ENFORCE PASSWORD HISTORY");
            string S89 = IL8NHelper._getstring(category, "S89", "MAXIMUM PASSWORD AGE");
            string S90 = IL8NHelper._getstring(category, "S90", "MINIMUM PASSWORD LENGTH");
            string S91 = IL8NHelper._getstring(category, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
            string S92 = IL8NHelper._getstring(category, "S92", "ENABLED");
            string S93 = IL8NHelper._getstring(category, "S93", "DISABLED");
            string S94 = IL8NHelper._getstring(category, "S94", "ACCOUNT LOCKOUT DURATION");
            string S95 = IL8NHelper._getstring(category, "S95", "NOT APPLICABLE");
            string S96 = IL8NHelper._getstring(category, "S96", "ACCOUNT LOCKOUT THRESHOLD");
            string S97 = IL8NHelper._getstring(category, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
            string S98 = IL8NHelper._getstring(category, "S98", "AUDIT OBJECT ACCESS");
            string S99 = IL8NHelper._getstring(category, "S99", "NO AUDITING");
            string S100 = IL8NHelper._getstring(category, "S100", "AUDIT LOGON EVENTS");
            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                category = "Evidence of HIPAA Policy Compliance";
                S85 = IL8NHelper._getstring(category, "S85", "Policy");
                S86 = IL8NHelper._getstring(category, "S86", "Setting");
                S83 = IL8NHelper._getstring(category, "S83", "Computers");
                S87 = IL8NHelper._getstring(category, "S87", "All Sampled");
                S88 = IL8NHelper._getstring(category, "S88", "ENFORCE PASSWORD HISTORY");
                S89 = IL8NHelper._getstring(category, "S89", "MAXIMUM PASSWORD AGE");
                S90 = IL8NHelper._getstring(category, "S90", "MINIMUM PASSWORD LENGTH");
                S91 = IL8NHelper._getstring(category, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                S92 = IL8NHelper._getstring(category, "S92", "ENABLED");
                S93 = IL8NHelper._getstring(category, "S93", "DISABLED");
                S94 = IL8NHelper._getstring(category, "S94", "ACCOUNT LOCKOUT DURATION");
                S95 = IL8NHelper._getstring(category, "S95", "NOT APPLICABLE");
                S96 = IL8NHelper._getstring(category, "S96", "ACCOUNT LOCKOUT THRESHOLD");
                S97 = IL8NHelper._getstring(category, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                S98 = IL8NHelper._getstring(category, "S98", "AUDIT OBJECT ACCESS");
                S99 = IL8NHelper._getstring(category, "S99", "NO AUDITING");
                S100 = IL8NHelper._getstring(category, "S100", "AUDIT LOGON EVENTS");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR stores the same words under its own ids (S320 to S335, plus S275 for the
                // computers heading). The category string set here is also what
                // TranslationsPassword receives later, so both sides of each comparison come from
                // the same resource group.
                category = "GDPR Evidence Of Compliance";
                S85 = IL8NHelper._getstring(category, "S320", "Policy");
                S86 = IL8NHelper._getstring(category, "S321", "Setting");
                S83 = IL8NHelper._getstring(category, "S275", "Computers");
                S87 = IL8NHelper._getstring(category, "S322", "All Sampled");
                S88 = IL8NHelper._getstring(category, "S323", "ENFORCE PASSWORD HISTORY");
                S89 = IL8NHelper._getstring(category, "S324", "MAXIMUM PASSWORD AGE");
                S90 = IL8NHelper._getstring(category, "S325", "MINIMUM PASSWORD LENGTH");
                S91 = IL8NHelper._getstring(category, "S326", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                S92 = IL8NHelper._getstring(category, "S327", "ENABLED");
                S93 = IL8NHelper._getstring(category, "S328", "DISABLED");
                S94 = IL8NHelper._getstring(category, "S329", "ACCOUNT LOCKOUT DURATION");
                S95 = IL8NHelper._getstring(category, "S330", "NOT APPLICABLE");
                S96 = IL8NHelper._getstring(category, "S331", "ACCOUNT LOCKOUT THRESHOLD");
                S97 = IL8NHelper._getstring(category, "S332", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                S98 = IL8NHelper._getstring(category, "S333", "AUDIT OBJECT ACCESS");
                S99 = IL8NHelper._getstring(category, "S334", "NO AUDITING");
                S100 = IL8NHelper._getstring(category, "S335", "AUDIT LOGON EVENTS");
            }

            Table table = ReportModernUtil.BasicTableReportModernization();

            // Header cells are created with the localized column titles; the last numeric argument
            // is 30, 40 and 30 for the three columns.
            Cell cell1 = OfficeWordAPIUtil.CreateCell(S85, HorizontalAlignmentType.Center, true, false, false, 30);
            cell1.VerticalAlignment = VerticalAlignmentType.Center;

            Cell cell2 = OfficeWordAPIUtil.CreateCell(S86, HorizontalAlignmentType.Center, true, false, false, 40);
            cell2.VerticalAlignment = VerticalAlignmentType.Center;

            Cell cell3 = OfficeWordAPIUtil.CreateCell(S83, HorizontalAlignmentType.Center, true, false, false, 30);
            cell3.VerticalAlignment = VerticalAlignmentType.Center;

            Row rw = new Row();
            rw.Add(cell1);
            rw.Add(cell2);
            rw.Add(cell3);

            // The header goes in before any data row, so a table with no policies has exactly one
            // row, which is the condition CheckForEmptyTable tests.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, rw);

            // Each key is a policy name and its list holds one entry per distinct setting value
            // found for that policy; rows follow the dictionary's key order and then list order.
            foreach (string key in policies.Keys)
            {
                List<PolicySettingRow> list = policies[key];

                for (int j = 0; j < list.Count; j++)
                {
                    PolicySettingRow psr = list[j];

                    Row row = new Row();

                    Cell[] cells = new Cell[3];
                    for (int k = 0; k < cells.Length; k++) cells[k] = new Cell();

                    // Only the first setting of a policy shows the policy name. For example, a key
                    // with settings "8 characters" and "6 characters" yields two rows, the second
                    // with an empty policy cell.
                    if (j == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(key.Trim(), HorizontalAlignmentType.Center, false));
                    }
                    else
                    {
                        // Continuation rows put this empty paragraph in all three cells, so the
                        // setting and computers cells of those rows start with a blank paragraph
                        // before the text added below.
                        Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
                        cells[0].Add(p);
                        cells[1].Add(p);
                        cells[2].Add(p);
                    }

                    // The setting is trimmed without a null check, so every PolicySettingRow needs
                    // a non-null setting string or this throws before the colouring checks are
                    // reached.
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(psr.setting.Trim(), HorizontalAlignmentType.Center, false));

                    // The computers column reads "All Sampled" only when the row's computer count
                    // equals totalComputersSampled. For example, with 5 sampled and a list of PC1,
                    // PC2 and PC3 it shows "PC1, PC2, PC3", and with 5 of 5 it shows the localized
                    // "All Sampled".
                    string computers = S87;
                    if (totalComputersSampled != psr.computerList.Count)
                        computers = String.Join(", ", psr.computerList.ToArray());

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(computers.Trim(), HorizontalAlignmentType.Center, false));

                    for (int k = 0; k < cells.Length; k++)
                    {
                        row.Add(cells[k]);
                    }

                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1);

                    // Colouring is decided from the raw setting text; an empty setting leaves the
                    // row uncoloured whatever the policy is.
                    if (!String.IsNullOrEmpty(psr.setting))
                    {
                        // The key is upper-cased and passed through TranslationsPassword. An
                        // English key such as "Enforce password history" becomes the module's
                        // localized label and can match S88, while a key that is not one of those
                        // English labels is compared unchanged in upper case.
                        if (TranslationsPassword(module, category, key.ToUpper()) == S88)
                        {
                            // Only the first space-separated token is read as a number. With "5
                            // passwords remembered" v is 5, which is below 6, so the row turns
                            // red; a non-numeric first token makes Convert.ToInt32 throw, the
                            // catch swallows it and the row stays uncoloured.
                            string[] parts = psr.setting.Split(' ');
                            if (parts.Length > 0)
                            {
                                try
                                {
                                    int v = Convert.ToInt32(parts[0]);
                                    if (v < 6)
                                    {
                                        OfficeWordAPIUtil.ColorRowText(row, "red");
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S89)
                        {
                            string[] parts = psr.setting.Split(' ');
                            if (parts.Length > 0)
                            {
                                try
                                {
                                    int v = Convert.ToInt32(parts[0]);
                                    // Red when the age is 0 or above 90. For example, "0 days" and
                                    // "120 days" are flagged, while "42 days" is not.
                                    if (v > 90 || v == 0)
                                    {
                                        OfficeWordAPIUtil.ColorRowText(row, "red");
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S90)
                        {
                            string[] parts = psr.setting.Split(' ');
                            if (parts.Length > 0)
                            {
                                try
                                {
                                    int v = Convert.ToInt32(parts[0]);
                                    // Red below 8. For example, "7 characters" is flagged and "8
                                    // characters" is not; an unparsable value is left uncoloured.
                                    if (v < 8)
                                    {
                                        OfficeWordAPIUtil.ColorRowText(row, "red");
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S91)
                        {
                            // Anything whose upper-cased setting does not translate to the
                            // localized ENABLED is flagged, so "Disabled" and any unexpected text
                            // both turn the row red.
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) != S92)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S94)
                        {
                            // If the first token is not an integer, minutes stays 0, and 0 < 30
                            // already makes the condition true. In effect every setting whose
                            // first token is not an integer of at least 30 is red. For example,
                            // "15 minutes" and "Not Applicable" are flagged, while "30 minutes" is
                            // not.
                            string[] parts = psr.setting.Split(' ');
                            int minutes = 0;
                            if (parts.Length > 0)
                            {
                                try
                                {
                                    minutes = Convert.ToInt32(parts[0]);
                                }
                                catch
                                { }
                            }
                            // The "0" comparison passes the setting without upper-casing; since
                            // "0" is not one of TranslationsPassword's cases, it is compared as
                            // written.
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) == S93 ||
                                TranslationsPassword(module, category, psr.setting.ToUpper()) == S95 ||
                                TranslationsPassword(module, category, psr.setting) == "0" || minutes < 30)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S97)
                        {
                            // Uses the same rule as the lockout duration: a first token of 30 or
                            // more is the only way to avoid red. For example, "10 minutes" is
                            // flagged and "30 minutes" is not.
                            string[] parts = psr.setting.Split(' ');
                            int minutes = 0;
                            if (parts.Length > 0)
                            {
                                try
                                {
                                    minutes = Convert.ToInt32(parts[0]);
                                }
                                catch
                                { }
                            }
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) == S93 ||
                                TranslationsPassword(module, category, psr.setting.ToUpper()) == S95 ||
                                TranslationsPassword(module, category, psr.setting) == "0" || minutes < 30)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S96)
                        {
                            // The threshold is flagged only when its value is Disabled or Not
                            // Applicable; numeric thresholds are never coloured here.
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) == S93 ||
                                TranslationsPassword(module, category, psr.setting.ToUpper()) == S95)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S98)
                        {
                            // Object-access auditing set to "No Auditing" gets both red and bold
                            // text; other values such as success or failure auditing leave the row
                            // unchanged.
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) == S99)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                OfficeWordAPIUtil.SetRowTextBoldness(row, true);
                            }
                        }
                        else if (TranslationsPassword(module, category, key.ToUpper()) == S100)
                        {
                            // Logon-event auditing uses the same rule as object access: "No
                            // Auditing" turns the row red and bold.
                            if (TranslationsPassword(module, category, psr.setting.ToUpper()) == S99)
                            {
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                OfficeWordAPIUtil.SetRowTextBoldness(row, true);
                            }
                        }
                    }
                }
            }

            // The generic table style is applied only when report modernization is off; the modern
            // layout keeps the look set up by ReportModernUtil.
            if (!OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 1);
            }
            // The text size is set after all rows exist, so it reaches the header and every data
            // row.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            return table;
        }

        /// <summary>
        /// Maps an exact English label to the localized string for HIPAA (ids S88 to S100) or GDPR
        /// (ids S323 to S335) within the given category. Matching is case-sensitive, so callers
        /// upper-case first. For any other module, or any text outside the thirteen labels, the
        /// input comes back unchanged. For example, ("ENABLED", GDPR) returns the S327 string,
        /// while ("7 DAYS", HIPAA) returns "7 DAYS".
        /// </summary>
        public static string TranslationsPassword(Survey.Model.Survey.InFormModule module, string category, string text)
        {
            switch (text)
            {
                case "ENFORCE PASSWORD HISTORY":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S88", "ENFORCE PASSWORD HISTORY");

                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S323", "ENFORCE PASSWORD HISTORY");
                    }
                    break;
                case "MAXIMUM PASSWORD AGE":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S89", "MAXIMUM PASSWORD AGE");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S324", "MAXIMUM PASSWORD AGE");
                    }
                    break;
                case "MINIMUM PASSWORD LENGTH":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S90", "MINIMUM PASSWORD LENGTH");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S325", "MINIMUM PASSWORD LENGTH");
                    }
                    break;
                case "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S91", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S326", "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS");
                    }
                    break;
                case "ENABLED":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S92", "ENABLED");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S327", "ENABLED");
                    }
                    break;
                case "DISABLED":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S93", "DISABLED");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S328", "DISABLED");
                    }
                    break;
                case "ACCOUNT LOCKOUT DURATION":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S94", "ACCOUNT LOCKOUT DURATION");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S329", "ACCOUNT LOCKOUT DURATION");
                    }
                    break;
                case "NOT APPLICABLE":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S95", "NOT APPLICABLE");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S330", "NOT APPLICABLE");
                    }
                    break;
                case "ACCOUNT LOCKOUT THRESHOLD":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S96", "ACCOUNT LOCKOUT THRESHOLD");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S331", "ACCOUNT LOCKOUT THRESHOLD");
                    }
                    break;
                case "RESET ACCOUNT LOCKOUT COUNTER AFTER":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S97", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S332", "RESET ACCOUNT LOCKOUT COUNTER AFTER");
                    }
                    break;
                case "AUDIT OBJECT ACCESS":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S98", "AUDIT OBJECT ACCESS");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S333", "AUDIT OBJECT ACCESS");
                    }
                    break;
                case "NO AUDITING":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S99", "NO AUDITING");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S334", "NO AUDITING");
                    }
                    break;
                case "AUDIT LOGON EVENTS":
                    if (module == Survey.Model.Survey.InFormModule.HIPAA)
                    {
                        text = IL8NHelper._getstring(category, "S100", "AUDIT LOGON EVENTS");
                    }
                    else if (module == Survey.Model.Survey.InFormModule.GDPR)
                    {
                        text = IL8NHelper._getstring(category, "S335", "AUDIT LOGON EVENTS");
                    }
                    break;
            }
            return text;
        }

        /// <summary>
        /// Adds a localized "No entries detected." row when the table holds exactly one row, that
        /// is, only the header written by the builders here. A table with data rows, or with no
        /// rows at all, is left as it is. The HIPAA text (S79) is used unless the module is GDPR,
        /// which uses S252.
        /// </summary>
        public static void CheckForEmptyTable(Table table, Survey.Model.Survey.InFormModule module)
        {
            string category = "Evidence of HIPAA Policy Compliance";
            string S79 = IL8NHelper._getstring(category, "S79", "No entries detected.");
            if (module == Survey.Model.Survey.InFormModule.HIPAA)
            {
                category = "Evidence of HIPAA Policy Compliance";
                S79 = IL8NHelper._getstring(category, "S79", "No entries detected.");

            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                category = "GDPR Evidence Of Compliance";
                S79 = IL8NHelper._getstring(category, "S252", "No entries detected.");
            }
            if (table.Content.Count == 1)
            {
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table,OfficeWordAPIUtil.DefaultTableFontSize, S79);
            }
        }


        /// <summary>
        /// Uses a default limit of 2 rows when only a summary is wanted.
        /// </summary>
        public static int GetMaxRows(bool onlySummary, int rowCount)
        {
            return GetMaxRows(onlySummary, rowCount, 2);
        }
        public static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            // If user requested summary, return at most defaultCount rows, else the full row count
            int v = rowCount;
            // For example, with onlySummary true and a limit of 2, 10 rows become 2 and 1 row
            // stays 1; with onlySummary false, 10 stays 10. A negative rowCount is returned as is.
            if (onlySummary)
                v = (rowCount >= defaultCount) ? defaultCount : rowCount;

            return v;
        }
        /// <summary>
        /// Returns the localized plural suffix for a count: an empty string for exactly 1, and the
        /// suffix for every other value including 0 and negatives, giving "0 computers" but "1
        /// computer". GDPR reads id S248; every other module, not only the default NA, uses the
        /// "Full Detail Report" id S110.
        /// </summary>
        public static string HasS(int count, Survey.Model.Survey.InFormModule module = Survey.Model.Survey.InFormModule.NA)
        {
            string category = "Full Detail Report";
            string sColumnText = IL8NHelper._getstring(category, "S110", "s");
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                category = "Full Detail Report";
                sColumnText = IL8NHelper._getstring(category, "S110", "s");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                category = "GDPR Evidence Of Compliance";
                sColumnText = IL8NHelper._getstring(category, "S248", "s");
            }
            string S = sColumnText;
            if (count == 1)
            {
                S = "";
            }

            return S;
        }

        /// <summary>
        /// Builds a new dictionary keyed by localized names for six known categories and keeps each
        /// value. Keys outside those six are dropped. Modules other than SA, GDPR and PCI add
        /// nothing, so the result is empty. Because the result is a SortedDictionary, entries are
        /// ordered by their translated names rather than the English ones. If two categories
        /// translated to the same text, Add would throw ArgumentException.
        /// </summary>
        public static SortedDictionary<string, double> Translations(SortedDictionary<string, double> dataSet, Survey.Model.Survey.InFormModule module)
        {

            // The resource category comes from GetModule, and the string ids below (S63 to S68 for
            // SA, S278 to S283 for GDPR, S18 to S23 for PCI) must exist in that category.
            string category = GetModule(module);
            SortedDictionary<string, double> catList = new SortedDictionary<string, double>();
            foreach (var item in dataSet)
            {
                switch (item.Key)
                {
                    case "Entertainment":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S63", "Entertainment"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S278", "Entertainment"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S18", "Entertainment"), item.Value);
                        }

                        break;
                    case "Pornography":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S64", "Pornography"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S279", "Pornography"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S19", "Pornography"), item.Value);
                        }

                        break;
                    case "Shareware":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S65", "Shareware"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S280", "Shareware"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S20", "Shareware"), item.Value);
                        }

                        break;
                    case "Social Media":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S66", "Social Media"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S281", "Social Media"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S21", "Social Media"), item.Value);
                        }
                        break;
                    case "Warez":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S67", "Warez"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S282", "Warez"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S22", "Warez"), item.Value);
                        }

                        break;
                    case "Web Mail":
                        if (module == Survey.Model.Survey.InFormModule.SA)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S68", "Web Mail"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.GDPR)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S283", "Web Mail"), item.Value);
                        }
                        else if (module == Survey.Model.Survey.InFormModule.PCI)
                        {
                            catList.Add(IL8NHelper._getstring(category, "S23", "Web Mail"), item.Value);
                        }
                        break;
                    default:
                        break;
                }  
            }
            return catList;
        }

        /// <summary>
        /// Returns the resource category that Translations uses for SA, GDPR and PCI; every other
        /// module gets an empty string, for which Translations never performs a lookup.
        /// </summary>
        public static string  GetModule(Survey.Model.Survey.InFormModule module)
        {
            string category = "";

            if (module == Survey.Model.Survey.InFormModule.SA)
            {
                category = "InternalVulnerabilitiesDetail";
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                category = "GDPR Evidence Of Compliance";
            }
            else if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                category = "Section1_3_5";
            }

            return category;
        }
    }
}
