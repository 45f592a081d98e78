/*
 * Builds the password management and administrative access control sections of a HIPAA
 * evidence-of-compliance Word report, and decides whether each of those areas has an issue.
 * HasPasswordManagementIssue combines threshold checks on policy rows from HasPolicyIssue, the
 * policy consistency percentages and the MBSA password output for each range. PasswordManagement
 * writes the heading, the regulatory text, two policy tables each topped with a consistency row,
 * the never-expire users grouped by tenant, and optionally the MBSA ranges table. It uses
 * AlterPasswordManagementRow and its helpers to mark policy rows that security exception entries
 * mitigate, using "ccw" coloring and asterisks. HasAdministrativeAccessControlIssue sorts
 * computers into screen saver timeout buckets, and AdministrativeAccessControl writes the lockout
 * table plus a footnote when a screen lockout issue is mitigated.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Returns true if any non-empty setting under a recognized policy name fails its
        /// threshold; names are compared case-insensitively through ToUpper, and unrecognized names
        /// are ignored. Numeric policies use the first space-separated token of the setting, so "5
        /// passwords" gives 5, which is below 6 and counts as an issue. An empty dictionary returns
        /// false.
        /// </summary>
        private static bool HasPolicyIssue(Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            bool hasIssue = false;
            foreach (string policyName in policies.Keys)
            {
                List<PolicySettingRow> policyRowList = policies[policyName];
                for (int i = 0; i < policyRowList.Count; i++)
                {
                    PolicySettingRow policyRow = policyRowList[i];
                    // Null or empty settings are skipped and never count as an issue.
                    if (!String.IsNullOrEmpty(policyRow.setting))
                    {
                        if (policyName.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // The setting is split on spaces, and only the leading number is used.
                            string[] commaSplit = policyRow.setting.Split(' ');
                            if (commaSplit.Length > 0)
                            {
                                try
                                {
                                    // A non-numeric first token makes Convert.ToInt32 throw; the
                                    // empty catch swallows it, so such a value leaves hasIssue
                                    // unchanged.
                                    int enforcePasswordHistory = Convert.ToInt32(commaSplit[0]);
                                    if (enforcePasswordHistory < 6)
                                    {
                                        hasIssue = true;
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (policyName.ToUpper() == "MAXIMUM PASSWORD AGE")
                        {
                            string[] commaSplit = policyRow.setting.Split(' ');
                            if (commaSplit.Length > 0)
                            {
                                try
                                {
                                    int maximumPasswordAge = Convert.ToInt32(commaSplit[0]);
                                    // For example, "42 days" passes and "91 days" fails; exactly
                                    // 90 still passes because the test is strictly greater than.
                                    if (maximumPasswordAge > 90)
                                    {
                                        hasIssue = true;
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (policyName.ToUpper() == "MINIMUM PASSWORD LENGTH")
                        {
                            string[] commaSplit = policyRow.setting.Split(' ');
                            if (commaSplit.Length > 0)
                            {
                                try
                                {
                                    int minimumPasswordLength = Convert.ToInt32(commaSplit[0]);
                                    // "8 characters" passes and "7 characters" fails.
                                    if (minimumPasswordLength < 8)
                                    {
                                        hasIssue = true;
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (policyName.ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                        {
                            // Any value other than "Enabled", ignoring case, is an issue.
                            if (policyRow.setting.ToUpper() != "ENABLED")
                            {
                                hasIssue = true;
                            }
                        }
                        else if (policyName.ToUpper() == "ACCOUNT LOCKOUT DURATION" ||
                                 policyName.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD" ||
                                 policyName.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER")
                        {
                            // These three lockout policies are flagged only for the two listed
                            // words; any numeric value such as "30 minutes" passes, whatever its
                            // size.
                            if (policyRow.setting.ToUpper() == "DISABLED" ||
                                policyRow.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                hasIssue = true;
                            }
                        }
                        else if (policyName.ToUpper() == "AUDIT OBJECT ACCESS")
                        {
                            // Audit settings count as an issue only when auditing is absent, so
                            // values naming success or failure auditing pass.
                            if (policyRow.setting.ToUpper() == "NO AUDITING" || policyRow.setting.ToUpper() == "NOT ENABLED")
                            {
                                hasIssue = true;
                            }
                        }
                        else if (policyName.ToUpper() == "AUDIT LOGON EVENTS")
                        {
                            if (policyRow.setting.ToUpper() == "NO AUDITING" || policyRow.setting.ToUpper() == "NOT ENABLED")
                            {
                                hasIssue = true;
                            }
                        }
                    }
                }
            }
            // hasIssue is only ever set to true, so a single failing row is enough for the whole
            // result.
            return hasIssue;
        }
        /// <summary>
        /// Reports a password management issue when any policy threshold fails, when either
        /// consistency figure is below 100, when an MBSA assessment mentions SEVERE or POTENTIAL,
        /// or when the first account summary in an MBSA result lacks "Disabled". The consistency
        /// dictionary is read through its indexer, so the keys "Password Policy" and "Account
        /// Lockout Policy" must be present or a KeyNotFoundException is thrown.
        /// </summary>
        public static bool HasPasswordManagementIssue(AssessmentData data, SecurityAssessment sa, Survey.Model.Survey securityExceptionSurvey)
        {
            bool hasIssue = false;
            Dictionary<string, int> consistency = sa.GetPolicyConsistency();
            int passwordPolicyConsistency = consistency["Password Policy"];
            int accountLockoutPolicyConsistency = consistency["Account Lockout Policy"];
            Dictionary<string, List<PolicySettingRow>> passwordPolicies = sa.GetPasswordPolicyRows();
            Dictionary<string, List<PolicySettingRow>> accountLockoutPolicies = sa.GetAccountLockoutPolicyRows();
            int totalComputersSampled = sa.ComputerList.Count;
            if (HasPolicyIssue(passwordPolicies, totalComputersSampled))
            { 
                hasIssue = true; 
            }
            if(HasPolicyIssue(accountLockoutPolicies, totalComputersSampled))
            {
                hasIssue = true;
            }
            // Consistency is a percentage, and only 100 means that all sampled computers agree.
            if (passwordPolicyConsistency < 100)
            {
                hasIssue = true;
            }
            if (accountLockoutPolicyConsistency < 100)
            {
                hasIssue = true;
            }
            List<string> ranges = data.GetMbsaRanges();
            foreach (string range in ranges)
            {
                List<Msba> pwOutputForThisRange = data.GetMbsaPasswordOutputForRange(range);
                foreach (Msba pwOutput in pwOutputForThisRange)
                {
                    List<string> outputStrings = new List<string>();
                    // Builds one summary per account from its non-empty fields, skipping "-"
                    // placeholders. An account with WeakPassword "W", LockedOut "-" and Disabled
                    // "D" yields "user - W, D", while an account whose fields are all empty or "-"
                    // yields no entry.
                    foreach (MbsaAccount account in pwOutput.Admin.AccountList)
                    {
                        StringBuilder sb = new StringBuilder();
                        if (!String.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                        {
                            sb.Append(account.WeakPassword).Append(", ");
                        }
                        if (!String.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                        {
                            sb.Append(account.LockedOut).Append(", ");
                        }
                        if (!String.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                        {
                            sb.Append(account.Disabled).Append(", ");
                        }
                        if (sb.Length > 0)
                        {
                            // Drops the trailing ", " left by the last Append.
                            sb.Length -= 2;
                            outputStrings.Add(account.User + " - " + sb);
                        }
                    }

                    // Case-insensitive substring tests, so any assessment text containing either
                    // word sets the flag.
                    if (pwOutput.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        hasIssue = true;
                    }
                    else if (pwOutput.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    { 
                        hasIssue = true;
                    }

                    // The break runs after the first iteration, so only the first account summary
                    // is examined. That check is case-sensitive: "x - W, Disabled" is not flagged,
                    // but "x - W" is.
                    foreach (string outputString in outputStrings)
                    {
                        if (!outputString.Contains("Disabled"))
                            hasIssue = true;
                        break;
                    }
                }
            }

            return hasIssue;
        }
/// <summary>
/// Writes section 4.6 in a fixed order: bookmark and heading, bordered regulatory text, the
/// password policy table with mitigation marks and a consistency row, an optional footnote, then
/// the lockout table with its consistency row. After that it writes the users whose passwords never
/// expire, grouped by tenant, a second footnote, and the MBSA analysis when MBSA password data
/// exists.
/// </summary>
private static void PasswordManagement(WordDocument doc, AssessmentData ad, List<HIPAACCW> ccwIssue, SecurityAssessment sa)
{
    OfficeWordAPIUtil.AddBookmark("Users6", doc, null, null);
    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S200", "4.6 - Password Management"), "Heading 2");
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
    // Keep the regulatory text
    Paragraph reg_text = new Paragraph();
    Run preg_text = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S201", "§164.308(a)(5)(ii)(d): "), true, false, false);
    Run preg_label = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S202", "Password Management - Procedures for creating, changing, and safeguarding passwords."), false, false, false);
    reg_text.Add(preg_text);
    reg_text.Add(preg_label);
    ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { reg_text });
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S203", "Proper password management is vital for ensuring the security of the network. Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."),
                                   HorizontalAlignmentType.Left, false, false, false);
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

    // These are the same consistency lookups HasPasswordManagementIssue performs, so both expect
    // the same two keys.
    Dictionary<string, int> consistency = sa.GetPolicyConsistency();
    int passwordPolicyConsistency = consistency["Password Policy"];
    int lockoutPolicyConsistency = consistency["Account Lockout Policy"];

    Dictionary<string, List<PolicySettingRow>> passwordPolicies = sa.GetPasswordPolicyRows();
    // The rows of the returned table are edited in place below.
    Table passwordPolicyTable = ComplianceHelper.AddPolicyTableReportModernization(doc, passwordPolicies, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);

    // Each issue code's mitigated strings belong to one policy row label and are paired with it in
    // the loop below.
    List<string> mitigatedEnforcePasswordHistory = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordHistorySixPasswords");
    List<string> mitigatedMinimumLength = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordLength");
    List<string> mitigatedMaximumPasswordAge = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordAge");
    List<string> mitigatedEnablePasswordComplexity = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordComplexityNotEnabled");

    bool passwordAtLeastOneMitigated = false;
    // Each row is assumed to hold a Cell, Paragraph and Run at index 0; any other structure makes
    // the casts throw. The four calls act only when the text exactly matches their label, case
    // included, so at most one of them changes a given row. Column 2 holds the comma-separated
    // items that get recolored.
    foreach (Row tableRow in passwordPolicyTable.Content)
    {
        Cell firstCell = (Cell)tableRow.Content[0];
        Paragraph firstCellParagraph = (Paragraph)firstCell.Content[0];
        Run firstCellRun = (Run)firstCellParagraph.Content[0];
        foreach (var runContent in firstCellRun.GetContentElements())
        {
            if (runContent is Text)
            {
                Text textElement = (Text)runContent;
                string cellText = textElement.Value;
                AlterPasswordManagementRow(cellText, "Enforce password history", mitigatedEnforcePasswordHistory, tableRow, 2, ref passwordAtLeastOneMitigated);
                AlterPasswordManagementRow(cellText, "Maximum password age", mitigatedMaximumPasswordAge, tableRow, 2, ref passwordAtLeastOneMitigated);
                AlterPasswordManagementRow(cellText, "Minimum password length", mitigatedMinimumLength, tableRow, 2, ref passwordAtLeastOneMitigated);
                AlterPasswordManagementRow(cellText, "Password must meet complexity requirements", mitigatedEnablePasswordComplexity, tableRow, 2, ref passwordAtLeastOneMitigated);                
            }
        }
    }
    
    string passwordPolicyConsistencyString = "Consistent";
    if (passwordPolicyConsistency < 100)
    {
        // For example, 75 with 8 sampled computers gives "Only 75% consistent ( based on 8
        // computers sampled)".
        passwordPolicyConsistencyString = "Only " + passwordPolicyConsistency + "% consistent ( based on " + sa.ComputerList.Count + " computers sampled)";
    }
    Cell cell0peday = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S204", "Password Policy Consistency") + ":", HorizontalAlignmentType.Left, 
        false, false, false, 30, "");
    Cell cell1peday = OfficeWordAPIUtil.CreateCell(passwordPolicyConsistencyString, HorizontalAlignmentType.Left, false, false, false, 40, "");
    Cell cell2peday = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30, "");
    Row rowpeday = new Row();
    rowpeday.Add(cell0peday);
    rowpeday.Add(cell1peday);
    rowpeday.Add(cell2peday);
    OfficeWordAPIUtil.ColorCellText(cell0peday, "tabletext");
    OfficeWordAPIUtil.ColorCellText(cell1peday, "tabletext");
    // The row is inserted at index 0, and only after the mitigation loop, so the loop never
    // processes the consistency row and the row appears at the top of the table.
    passwordPolicyTable.Content.Insert(0, rowpeday);
    if (passwordPolicyConsistency < 100)
    {
        OfficeWordAPIUtil.ColorRowText(rowpeday, "red");
    }
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

    // The footnote appears only when exception data was supplied and at least one policy row was
    // actually marked.
    if (ccwIssue != null)
    {
        if(passwordAtLeastOneMitigated)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }
    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S205", "Proper account lockout policy settings will prevent both interactive and automated attempts to compromise passwords."), 
        HorizontalAlignmentType.Left, false, false, false);
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

    Dictionary<string, List<PolicySettingRow>> accountLockoutPolicies = sa.GetAccountLockoutPolicyRows();
    Table accountLockoutPolicyTable = ComplianceHelper.AddPolicyTableReportModernization(doc, accountLockoutPolicies, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
    string accountLockoutPolicyConsistencyString = "Consistent";
    if (lockoutPolicyConsistency < 100)
    {
        accountLockoutPolicyConsistencyString = "Only " + lockoutPolicyConsistency + "% consistent ( based on " + sa.ComputerList.Count + " computers sampled)";
    }

    // Unlike the password policy row, this label gets no trailing colon.
    Cell cell0plpday = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S206", "Account Lockout Policy Consistency"), HorizontalAlignmentType.Left, false, 
        false, false, 30, "");
    Cell cell1plpday = OfficeWordAPIUtil.CreateCell(accountLockoutPolicyConsistencyString, HorizontalAlignmentType.Left, false, false, false, 40, "");
    Cell cell2plpday = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30, "");
    Row rowplpday = new Row();
    rowplpday.Add(cell0plpday);
    rowplpday.Add(cell1plpday);
    rowplpday.Add(cell2plpday);
    OfficeWordAPIUtil.ColorCellText(cell0plpday, "tabletext");
    OfficeWordAPIUtil.ColorCellText(cell1plpday, "tabletext");
    accountLockoutPolicyTable.Content.Insert(0, rowplpday);
    if (lockoutPolicyConsistency < 100)
    {
        OfficeWordAPIUtil.ColorRowText(rowplpday, "red");
    }

    bool passwordExpirationMitigated = false;
    HIPAACCW passwordExpirationIssue = default(HIPAACCW);
    List<string> passwordExpirationMitigatedItems = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordExpiration");
    List<string> passwordExpirationAllItems = HIPAAIssueUtil.GetAllStrings(ccwIssue, "PasswordExpiration");

    if (ccwIssue != null)
    {
        // Exists is true whenever an entry with this issue code is present, whether or not it
        // carries mitigating text.
        passwordExpirationMitigated = ccwIssue.Exists(x => x.issueCodeId == "PasswordExpiration");
    }

    if (passwordExpirationMitigated)
    {
        passwordExpirationIssue = ccwIssue.Find(x => x.issueCodeId == "PasswordExpiration");
    }

    // The loop below reads subItems from the entry found above.
    if (passwordExpirationAllItems.Count > 0)
    {

        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S207", "Except for service accounts, all passwords for users that can potentially log in should be set to expire on a regular basis. The following users have passwords that are set to never expire:"), 
            HorizontalAlignmentType.Left, false, false, false); OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        Dictionary<string, List<string>> usersByTenants = new Dictionary<string, List<string>>();
        foreach (var item in passwordExpirationIssue.subItems)
        {
            // Splitting on CR, LF and ':' makes fixed positions hold the values. For a subItem
            // shaped like "a: T\r\nb: U" the pieces are "a", " T", "", "b" and " U", which gives
            // tenant T and user U. Text with fewer than five pieces makes the index throw.
            var strings = item.subItem.Split(new char[] { '\r', '\n', ':' }).ToList();
            var tenantString = strings[1].Trim();
            var userString = strings[4].Trim();

            if (!usersByTenants.ContainsKey(tenantString))
            {
                usersByTenants.Add(tenantString, new List<string>());
            }
            // A user is starred when either the sub-item itself or the whole issue has mitigating
            // text.
            if (item.mitigatesText != null || passwordExpirationIssue.blanketText != null)
                usersByTenants[tenantString].Add(userString + " *");
            else
                usersByTenants[tenantString].Add(userString);
        }

        foreach (string tenantString in usersByTenants.Keys)
        {
            StringBuilder sb = new StringBuilder();
            List<string> userList = usersByTenants[tenantString];
            foreach (string user in userList)
            {
                sb.Append(user).Append(", ");
            }
            if (sb.Length > 0)
            {
                // Removes the final ", " separator; an empty user list leaves the builder
                // untouched.
                sb.Length -= 2;
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, tenantString, "Heading 3"); OfficeWordAPIUtil.AddEmptyParagraph(doc);
            string badUsersString = sb.ToString();
            // Splitting the joined string back on ", " recovers the individual users so each one
            // can get its own colored run.
            var badItems = badUsersString.Split(new string[] { ", " }, StringSplitOptions.None);

            Paragraph usersParagraph = new Paragraph();
            foreach (var badItem in badItems)
            {
                Run run = new Run(badItem);
                // Starred users get the exception color and the rest red, matching the legend in
                // the footnote below.
                if (badItem.Contains("*"))
                {
                    run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                }
                else
                {
                    run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
                }
                usersParagraph.Add(run);

                // A comma run goes between items but not after the one equal to the last item.
                if (badItem != badItems[badItems.Length - 1])
                {
                    Run commaRun = new Run(", ");
                    usersParagraph.Add(commaRun);
                }
            }

            doc.Body.Add(usersParagraph);
        }
    }
    // This footnote is independent of the earlier one and depends only on mitigated password
    // expiration items.
    if (passwordExpirationMitigatedItems.Count > 0)
    {
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
    }

    // The MBSA heading and ranges table are added when MBSA password checks were run or returned
    // values.
    if (ad.WasMBSAPasswordsRun() || ad.MBSAPasswordsHasValues())
    {
        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S208", "Local Account Password Analysis"),"Heading 3");
        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S209", "This section contains the password strength analysis to determine risk. Systems with security risks are highlighted in red."), 
            HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

        AddMsbaRangesTable(doc, ad);
    }
}
/// <summary>
/// Acts only when cellText exactly equals the policy label and at least one mitigated string
/// exists. It then replaces column 0 with a bold label plus a superscript asterisk, recolors the
/// entries in the output column, and sets the flag. The ref flag is only ever set to true, never
/// reset, so one caller variable gathers results across all rows and calls.
/// </summary>
public static void AlterPasswordManagementRow(string cellText, string policyColumnZeroText, List<string> mitigatedStrings, Row row, int outputColumnIndex,
    ref bool atLeastOneMitigated)
{
    if (cellText == policyColumnZeroText)
    {
        if (mitigatedStrings.Count > 0)
        {
            BoldAndAddAsteriskToThisTextAndPutIntoCellIndex(row, 0, cellText);

            // Rows too short to have the output column still get the asterisk label and set the
            // flag.
            if (row.Content.Count > outputColumnIndex)
            {
                string[] badItems = null;
                ReplaceMitigatedEntriesTextColorInCommaSeparatedCellIndexAndSetBadItems(row, outputColumnIndex, mitigatedStrings, ref badItems);
                ChangeRowAndBadItemsCellTextColors(badItems, mitigatedStrings, row, outputColumnIndex);
            }
            atLeastOneMitigated = true;
        }
    }
}
/// <summary>
/// Replaces the whole cell rather than editing it, so any earlier formatting in that cell is lost;
/// the label run comes first and the asterisk run follows it.
/// </summary>
public static void BoldAndAddAsteriskToThisTextAndPutIntoCellIndex(Row row, int cellIndex, string cellText)
{
    Run srun = OfficeWordAPIUtil.CreateRun("* ", true, false, false);
    srun.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
    srun.VerticalAlignment = VerticalAlignment.Superscript;
    Paragraph p = new Paragraph();
    Run trun = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
    trun.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
    p.Add(trun);
    p.Add(srun);
    Cell newAccountsCell = new Cell();
    newAccountsCell.Add(p);
    row.Content[cellIndex] = newAccountsCell;
}
/// <summary>
/// Splits the cell text on ", ", rebuilds it as one paragraph in a new cell, and hands the split
/// items back through badItems. An item that exactly matches a mitigated string gets "*" appended
/// and the exception color, and every other item is red. With mitigated ["B"] and text "A, B", the
/// runs are red "A", ", ", and exception-colored "B*".
/// </summary>
public static void ReplaceMitigatedEntriesTextColorInCommaSeparatedCellIndexAndSetBadItems(Row row, int cellIndex, List<string> mitigatedStrings, ref string[] badItems)
{
    // When the index is out of range, nothing changes and badItems keeps the value passed in,
    // which is null from AlterPasswordManagementRow.
    if (row.Content.Count > cellIndex)
    {
        Cell dateCell = (Cell)row.Content[cellIndex];
        string badItemsString = OfficeWordAPIUtil.TextFromCell(dateCell);
        badItems = badItemsString.Split(new string[] { ", " }, StringSplitOptions.None);
        Paragraph usersParagraph = new Paragraph();
        foreach (var badItem in badItems)
        {
            if(mitigatedStrings.Contains(badItem))
            {
                Run mitigatedRun = new Run(badItem + "*");
                mitigatedRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                mitigatedRun.FontSize = 18;
                usersParagraph.Add(mitigatedRun);
            }
            else
            {
                Run notMitigatedRun = new Run(badItem);
                notMitigatedRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
                notMitigatedRun.FontSize = 18;
                usersParagraph.Add(notMitigatedRun);
            }

            if (badItem != badItems[badItems.Length - 1])
            {
                Run commaRun = new Run(", ");
                commaRun.FontSize = 18;
                usersParagraph.Add(commaRun);
            }
        }
        Cell newAccountsCell = new Cell();
        newAccountsCell.Add(usersParagraph);
        row.Content[cellIndex] = newAccountsCell;
    }
}
/// <summary>
/// When the mitigated count is at least the item count, every cell in the row is colored as an
/// exception. This is a count comparison only: 2 mitigated strings against 2 items recolors the row
/// even if they name different entries. The first cell gets the exception color whenever anything
/// is mitigated.
/// </summary>
public static void ChangeRowAndBadItemsCellTextColors(string[] badItems, List<string> mitigatedItems, Row row, int badItemsColumnIndex)
{
    if(badItems != null)
    {
        if (mitigatedItems.Count >= badItems.Length)
        {
            foreach (Cell cell in row.Content)
            {
                OfficeWordAPIUtil.SetCellTextColor(cell, "ccw");
            }
        }
    }
    if (mitigatedItems.Count > 0)
    {
        OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
    }
    // The red branch applies only with no mitigated items; AlterPasswordManagementRow calls this
    // only with a non-empty list, so that branch does not run from there.
    if (badItems != null)
    {
        if (badItems.Length > 0)
        {
            if (mitigatedItems.Count == 0)
            {
                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[badItemsColumnIndex], "red");
            }
        }
    }
}
/// <summary>
/// Sorts computers by screen saver timeout. A secure timeout up to 300 goes to key 5, up to 600 to
/// key 10, up to 900 to key 15 and above that to key 16, while insecure or non-positive timeouts go
/// to 99. An issue exists when bucket 16 or 99 is non-empty, so 1200 is an issue, 900 is not, and
/// an empty computer list returns false.
/// </summary>
public static bool HasAdministrativeAccessControlIssue(SecurityAssessment sa)
{
    bool has_issue = false;
    // All five keys are added up front so the indexers below never miss; only buckets 16 and 99
    // affect the result, so the sorted order does not change it.
    SortedDictionary<int, List<string>> timeOutScores = new SortedDictionary<int, List<string>>();
    timeOutScores.Add(99, new List<string>());
    timeOutScores.Add(5, new List<string>());
    timeOutScores.Add(10, new List<string>());
    timeOutScores.Add(15, new List<string>());
    timeOutScores.Add(16, new List<string>());
    foreach (ComputerSecurityAssessment ca in sa.ComputerList)
    {
        if (ca.isScreenSaverSecure && ca.screenSaverTimeout > 0)
        {
            if (ca.screenSaverTimeout <= 300)
            {
                timeOutScores[5].Add(ca.computerName);
            }
            else if (ca.screenSaverTimeout <= 600)
            {
                timeOutScores[10].Add(ca.computerName);
            }
            else if (ca.screenSaverTimeout <= 900)
            {
                timeOutScores[15].Add(ca.computerName);
            }
            else
            {
                timeOutScores[16].Add(ca.computerName);
            }
        }
        else
        {
            // A secure screen saver with a zero timeout also lands here and counts as an issue.
            timeOutScores[99].Add(ca.computerName);
        }
    }

    // Scope all computers
    foreach (int ivalue in timeOutScores.Keys)
    {
        List<string> computers = timeOutScores[ivalue];
        if (ivalue == 16)
        {
            if (computers.Count > 0)
            {
                has_issue = true;
            }
        }
        else if (ivalue == 99)
        {
            if (computers.Count > 0)
            {
                has_issue = true;
            }
        }
    }
    return has_issue;
}
/// <summary>
/// Writes section 4.7: bookmark, heading, bordered regulatory text and the lockout time table,
/// followed by a footnote when either screen lockout issue code has mitigated entries. The table is
/// added to the body explicitly after the helper builds it.
/// </summary>
private static void AdministrativeAccessControl(WordDocument doc, SecurityAssessment sa, List<HIPAACCW> ccwIssue)
{
    OfficeWordAPIUtil.AddBookmark("Users7", doc, null, null);
    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S210", "4.7 - Administrative Access Control"), "Heading 2");
    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
    // Keep the regulatory text
    Paragraph reg_text = new Paragraph();
    Run preg_text = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S211", "§164.312(a)(1): "), true, false, false);
    Run preg_label = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S212", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in "), false, false, false);
    Run preg_text1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S213", "§164.308(a)(4)."), false, false, false);
    reg_text.Add(preg_text);
    reg_text.Add(preg_label);
    reg_text.Add(preg_text1);
    ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { reg_text });

    Table ScreenLockoutTable = ComplianceHelper.LockoutTimeTableReportModernization(doc, sa, Survey.Model.Survey.InFormModule.HIPAA, ccwIssue);
    doc.Body.Add(ScreenLockoutTable);

    bool mitigatedScreenLockoutTurnedOff = false;
    bool mitigatedScreenLockoutTooLong = false;
    // GetMitigatedStrings is called through the static import of HIPAAIssueUtil; the null check
    // keeps both flags false when no exception data exists.
    if (ccwIssue != null)
    {
        mitigatedScreenLockoutTurnedOff = GetMitigatedStrings(ccwIssue, "ScreenLockoutTurnedOff").Count > 0;
        mitigatedScreenLockoutTooLong = GetMitigatedStrings(ccwIssue, "ScreenLockoutTooLong").Count > 0;
    }

    if (mitigatedScreenLockoutTurnedOff || mitigatedScreenLockoutTooLong)
    {
        OfficeWordAPIUtil.AddEmptyParagraph(doc);
        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
    }
}
}

}
