/*
 * Builds HIPAA evidence-of-compliance sections in a Word document: password management with its
 * password and lockout policy tables, administrative access control with its screen lock table,
 * and the audit policy rows for one category of an audit table. Each section method appends to the
 * document body in order: a bookmark, a heading, a bordered block citing the regulation, then
 * tables and notes. Security exception records in ccwIssue are matched by issue code, either to
 * mark table rows or names as excepted or to add a "See Security Exception Worksheet" note.
 * AddAuditPolicyCategoryRowsToTable shares a row colour with its caller by ref, so colours
 * alternate from one category to the next.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Survey.Model.Survey;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes section 4.6 in order: heading and citation, the password policy table with a
        /// consistency row, the lockout policy table with its own consistency row, the list of
        /// accounts whose passwords never expire grouped by computer, and the local account
        /// password analysis when that data exists.
        /// </summary>
        private static void PasswordManagement(WordDocument doc, AssessmentData ad, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, SecurityAssessment sa)
        {
            // The bookmark is added before the heading so it lands at the start of the section.
            OfficeWordAPIUtil.AddBookmark("Users6", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S200", "4.6 - Password Management"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph mainP = new Paragraph();
            // The section reference is a bold run and the description is a plain run in the same
            // paragraph, so both sit inside one bordered block.
            Run sectionR = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S201", "§164.308(a)(5)(ii)(d): "), true);
            Run contextR = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S202", "Password Management - Procedures for creating, changing, and safeguarding passwords."));
            mainP.Add(sectionR);
            mainP.Add(contextR);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { mainP });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S203", "Proper password management is vital for ensuring the security of the network. Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."),  HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
 
            // The consistency values are percentages that are compared with 100 further down; both
            // keys are read here, before either table is built.
            var consistencyList = sa.GetPolicyConsistency();

            var passwordconsistency =consistencyList["Password Policy"];
            var lockoutconsistency =consistencyList["Account Lockout Policy"];
            var passwordRows = sa.GetPasswordPolicyRows();

            // Builds the password policy table and appends it to the document; the returned table
            // is then changed in place, so rows altered or inserted later still appear in the
            // output.
            var passwordTable = ComplianceHelper.AddPolicyTable(doc, passwordRows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
 
            // Collects the mitigated strings for each of the four password issue codes, so that
            // matching rows in the table can be marked as covered by an exception.
            var MitigatedPasswordHistorySixPasswordsStrings =   HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordHistorySixPasswords");
            var MitigatedsPasswordLengthStrings =HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordLength");
            var MitigatedsPasswordAgeStrings =      HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordAge");
            var MitigatedsPasswordComplexityNotEnabledStrings =    HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordComplexityNotEnabled");


            // The flag is passed by ref to all four row calls below, so any of them can set it.
            // Afterwards it decides whether the exception note follows the password table.
            var cwwPasswordHistoryAdded = false;

            // Scans every row of the table, including its first row, and identifies a setting by
            // the text of its first cell.
            foreach (Row passwordRow in passwordTable.Content)
            {
                // The casts require the first cell to start with a paragraph whose first element
                // is a run; any other layout throws InvalidCastException here.
                var cell0 = (Cell)passwordRow.Content[0];
                var firstParagraphInCell = (Paragraph)cell0.Content[0];
                var firstRunInCell = (Run)firstParagraphInCell.Content[0];

                // A run may hold several content elements; only the Text elements carry the
                // setting name that is compared.
                foreach (var x in firstRunInCell.GetContentElements())
                {
                    if (x is Independentsoft.Office.Word.Text)
                    {
                        Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)x;
                        var t = text.Value;
                        // Each call receives the same row text and its own setting name and
                        // mitigated strings; 2 is passed as a column index for every setting.
                        EvidenceOfCompliance2.AlterPasswordManagementRow(t, "Enforce password history", MitigatedPasswordHistorySixPasswordsStrings, passwordRow, 2, ref cwwPasswordHistoryAdded );
                        EvidenceOfCompliance2.AlterPasswordManagementRow(t, "Maximum password age", MitigatedsPasswordAgeStrings, passwordRow, 2, ref cwwPasswordHistoryAdded );
                        EvidenceOfCompliance2.AlterPasswordManagementRow(t, "Minimum password length", MitigatedsPasswordLengthStrings, passwordRow, 2, ref cwwPasswordHistoryAdded );
                        EvidenceOfCompliance2.AlterPasswordManagementRow(t, "Password must meet complexity requirements", MitigatedsPasswordComplexityNotEnabledStrings, passwordRow, 2, ref cwwPasswordHistoryAdded );

                    }
                }
            }

            // Example: a consistency of 80 across 25 sampled computers gives "Only 80% consistent
            // ( based on 25 computers sampled)". A value of 100 or more keeps "Consistent".
            var passwordPolicyHeader = "Consistent";
            if (passwordconsistency < 100)
            {
                passwordPolicyHeader = "Only " + passwordconsistency + "% consistent ( based on " + sa.ComputerList.Count + " computers sampled)";
            }

            // The label, value and blank cells are set to widths of 30, 40 and 30, and the right
            // border separates the label from the value.
            var passwordCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S204", "Password Policy Consistency"),  HorizontalAlignmentType.Justify, false, false, false, 30);
            passwordCell.RightBorder = new RightBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);

            var passwordCell1 = OfficeWordAPIUtil.CreateCell(passwordPolicyHeader,  HorizontalAlignmentType.Justify, false, false, false, 40);
            var passwordCell2 = OfficeWordAPIUtil.CreateCell(" ",  HorizontalAlignmentType.Justify, false, false, false, 30);
            var passwordRow1 = new Row();
            passwordRow1.Add(passwordCell);
            passwordRow1.Add(passwordCell1);
            passwordRow1.Add(passwordCell2);
            OfficeWordAPIUtil.ColorCellText(passwordCell, "tabletext");
            OfficeWordAPIUtil.ColorCellText(passwordCell1, "tabletext");
            // Inserting at index 1 puts the consistency row directly after the table's first row,
            // above the policy rows.
            passwordTable.Content.Insert(1, passwordRow1);

            // The whole row is turned red only when consistency is below 100; otherwise it keeps
            // the table text colour set above.
            if (passwordconsistency < 100)
            {
                OfficeWordAPIUtil.ColorRowText(passwordRow1, "red");
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The note is written only when exception records were supplied and one of the row
            // calls set the flag.
            if (ccwIssue != null)
            {
                if (cwwPasswordHistoryAdded)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justify, false, false, false, "ccw");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                }
            }

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S205", "Proper account lockout policy settings will prevent both interactive and automated attempts to compromise passwords."),  HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The lockout table follows the same steps as the password table, but its rows are not
            // checked against exceptions.
            var alprows = sa.GetAccountLockoutPolicyRows();
            var accountLockTable = ComplianceHelper.AddPolicyTable(doc, alprows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);

            var lockoutPolicyHeader = "Consistent";
            if (lockoutconsistency < 100)
            {
                lockoutPolicyHeader = "Only " + lockoutconsistency + "% consistent ( based on " + sa.ComputerList.Count + " computers sampled)";
            }
            var lockoutCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S206", "Account Lockout Policy Consistency"),  HorizontalAlignmentType.Justify, false, false, false, 30);
            lockoutCell.RightBorder = new RightBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);

            var lockoutCell1 = OfficeWordAPIUtil.CreateCell(lockoutPolicyHeader,  HorizontalAlignmentType.Justify, false, false, false, 40);
            var lockoutCell2 = OfficeWordAPIUtil.CreateCell(" ",  HorizontalAlignmentType.Justify, false, false, false, 30);
            var lockoutRow1 = new Row();
            lockoutRow1.Add(lockoutCell);
            lockoutRow1.Add(lockoutCell1);
            lockoutRow1.Add(lockoutCell2);
            OfficeWordAPIUtil.ColorCellText(lockoutCell, "tabletext");
            OfficeWordAPIUtil.ColorCellText(lockoutCell1, "tabletext");
            accountLockTable.Content.Insert(1, lockoutRow1);

            if (lockoutconsistency < 100)
            {
                OfficeWordAPIUtil.ColorRowText(lockoutRow1, "red");
            }

            // The next block lists accounts whose passwords never expire, using the
            // "PasswordExpiration" exception record.
            var cwwPasswordExpirationdAdded = false;


            // Starts as the default value and is replaced only when a matching record exists in
            // ccwIssue.
            HIPAAIssueUtil.HIPAACCW hipaaccw = default(HIPAAIssueUtil.HIPAACCW);


            // The mitigated strings decide the trailing exception note, and the combined list of
            // all strings decides whether the account list is written at all.
            var blanketHipaaccw = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "PasswordExpiration");
            var itemHipaaccw = HIPAAIssueUtil.GetUnmitigatedStrings(ccwIssue, "PasswordExpiration");
            var originalHipaaccw = HIPAAIssueUtil.GetAllStrings(ccwIssue, "PasswordExpiration");

            if (ccwIssue != null)
            {
                // The null check comes first because Exists and Find are called on ccwIssue
                // itself.
                cwwPasswordExpirationdAdded = ccwIssue.Exists(x => x.issueCodeId == "PasswordExpiration");
            }
            if (cwwPasswordExpirationdAdded)
            {
                hipaaccw = ccwIssue.Find(x => x.issueCodeId == "PasswordExpiration");
            }


            if (originalHipaaccw.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S207", "Except for service accounts, all passwords for users that can potentially log in should be set to expire on a regular basis. The following users have passwords that are set to never expire:"),  HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Maps each computer name to the account entries found on it, so each computer
                // gets one heading and one line of names.
                var groupedItemsDictionary = new Dictionary<string, List<string>>();
                foreach (var item in hipaaccw.subItems)
                {
                    // Splitting on CR, LF and colon turns a sub-item such as "Computer:
                    // PC1\r\nUser: bob" into "Computer", " PC1", "", "User" and " bob", so index 1
                    // gives the computer and index 4 the account once trimmed. A sub-item with
                    // fewer than five parts throws ArgumentOutOfRangeException.
                    var computerInfoArray = new List<string>(item.subItem.Split('\r', '\n', ':'));
                    var computerName = computerInfoArray[1].Trim();
                    var userData = computerInfoArray[4].Trim();

                    if (!groupedItemsDictionary.ContainsKey(computerName))
                    {
                        groupedItemsDictionary.Add(computerName, new List<string>());
                    }

                    // An account is marked with " *" when its own entry has mitigation text or the
                    // record has blanket text. The marker later decides its colour.
                    if (item.mitigatesText != null || hipaaccw.blanketText != null)
                        groupedItemsDictionary[computerName].Add(userData + " *");
                    else
                        groupedItemsDictionary[computerName].Add(userData);
                }
                // Joins each computer's entries with ", " and then splits them again, so each name
                // becomes its own coloured run.
                foreach (var key in groupedItemsDictionary.Keys)
                {
                    var builder = new System.Text.StringBuilder();
                    var groupedItems = groupedItemsDictionary[key];
                    foreach (var item in groupedItems)
                    {
                        builder.Append(item).Append(", ");
                    }

                    // The check keeps an empty list from reducing the length below zero.
                    if (builder.Length > 0)
                    {
                        builder.Length -= 2;
                        // remove last 2 chars
                    }

                    // The computer name becomes a Heading 3 above its list of accounts.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, key, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    var builderString = builder.ToString();

                    var textList = builderString.Split(new[] { ", " }, StringSplitOptions.None);
                    var tempPara = new Paragraph();

                    foreach (var text in textList)
                    {
                        var tempRun = new Run(text);
                        // Entries marked with "*" get the exception colour and all other entries
                        // are red, so accounts without an exception stand out.
                        if (text.Contains("*"))
                        {
                            tempRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        }
                        else
                        {
                            tempRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
                        }

                        tempPara.Add(tempRun);
                        // A comma run is added after every entry whose text differs from the last
                        // entry, so no trailing comma follows the list.
                        if (!text.Equals(textList[textList.Length - 1]))
                        {
                            var tempComma = new Run(", ");
                            tempPara.Add(tempComma);
                        }
                    }

                    // The paragraph is added straight to the body because its runs are coloured
                    // one by one.
                    doc.Body.Add(tempPara);
                }
            }

            // The note appears when any never-expire entry has been mitigated, which explains the
            // asterisks above.
            if (blanketHipaaccw.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"),  HorizontalAlignmentType.Justify, false, false, false, "ccw");
            }

            // The password strength table is added when the MBSA password check ran or when it has
            // stored values.
            if (ad.WasMBSAPasswordsRun() || ad.MBSAPasswordsHasValues())
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S208", "Local Account Password Analysis"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S209", "This section contains the password strength analysis to determine risk. Systems with security risks are highlighted in red."),  HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddMsbaRangesTable(doc, ad);
            }
        }

        /// <summary>
        /// Writes section 4.7: heading, the access control citation split over three runs so that
        /// each section reference can be formatted separately, the screen lockout table from
        /// ComplianceHelper, and an exception note when either screen lockout issue has been
        /// mitigated.
        /// </summary>
        private static void AdministrativeAccessControl(WordDocument doc, SecurityAssessment sa, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Users7", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S210", "4.7 - Administrative Access Control"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph mainP = new Paragraph();
            Run sectionR = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S211", "§164.312(a)(1): "), true);
            Run contextR = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S212", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in "));
            Run contextR2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S213", "§164.308(a)(4)."));
            mainP.Add(sectionR);
            mainP.Add(contextR);
            mainP.Add(contextR2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { mainP });

            // Unlike the policy tables, this helper returns the table and the method adds it to
            // the body itself.
            Table logoutTable = ComplianceHelper.LockoutTimeTable(doc, sa, Survey.Model.Survey.InFormModule.HIPAA, ccwIssue);
            doc.Body.Add(logoutTable);

            bool mitigatedScreenLock = false;
            bool mitigatedScreenTimeout = false;

            // Both flags stay false when there are no exception records, so the note is then left
            // out.
            if (ccwIssue != null)
            {
                mitigatedScreenLock = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTurnedOff").Count > 0;
                mitigatedScreenTimeout = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "ScreenLockoutTooLong").Count > 0;
            }

            if (mitigatedScreenLock || mitigatedScreenTimeout)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justify, false, false, false, "ccw");
            }
        }

        /// <summary>
        /// Appends the rows for one audit category in the order not enabled, partially enabled and
        /// fully enabled, listing the computers in each group. The category name appears only in
        /// the first row written. When at least one row was added, rowColor is switched to the
        /// other table colour so the next category is shaded differently.
        /// </summary>
        private static void AddAuditPolicyCategoryRowsToTable(Table table, string categoryKey, List<SecurityAssessment.AuditComputerCategoryScoreAndCount> noAuditings, List<SecurityAssessment.AuditComputerCategoryScoreAndCount> partials, List<SecurityAssessment.AuditComputerCategoryScoreAndCount> successes, ref Color rowColor)
        {
            // The status labels and the " of " separator are localised strings, so the partial row
            // keys built from them are localised too.
            var notEnabled = IL8NHelper._getstring(_category, "S454", "Not Enabled");
            var partiallyEnabled = IL8NHelper._getstring(_category, "S455", "Partially Enabled");
            var fullyEnabled = IL8NHelper._getstring(_category, "S456", "Fully Enabled");
            var of = IL8NHelper._getstring(_category, "S459", " of ");

            // count records whether any row was written; it decides the colour switch at the end.
            int count = 0;
            string cName = categoryKey;
            // All computers without auditing for the category share one row, with their names
            // joined by ", ".
            if (noAuditings.Count > 0)
            {
                var namesList = new List<string>();
                foreach (var n in noAuditings)
                {
                    namesList.Add(n.ComputerName);
                }
                var namesString = string.Join(", ", namesList.ToArray());

                int subCategoryCount = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                var cell1 = OfficeWordAPIUtil.CreateCell(cName, HorizontalAlignmentType.Justify, false, false, false, 30);
                var cell2 = OfficeWordAPIUtil.CreateCell(notEnabled, HorizontalAlignmentType.Justify, false, false, false, 25);
                var cell3 = OfficeWordAPIUtil.CreateCell(namesString, HorizontalAlignmentType.Justify, false, false, false, 45);

                var tRow = new Row();
                tRow.Add(cell1);
                tRow.Add(cell2);
                tRow.Add(cell3);

                // The not-enabled rows for logon events and object access are made red and bold in
                // all three cells. Other categories keep their normal text.
                if (categoryKey.Equals("Audit logon events") || categoryKey.Equals("Audit object access"))
                {
                    OfficeWordAPIUtil.SetCellTextColor(tRow, 0, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(tRow, 0, true);
                    OfficeWordAPIUtil.SetCellTextColor(tRow, 1, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(tRow, 1, true);
                    OfficeWordAPIUtil.SetCellTextColor(tRow, 2, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(tRow, 2, true);
                }

                // Only the first group uses this bordered variant; partial and full rows use
                // AddRowToTable with the same column setting.
                OfficeWordAPIUtil.AddRowToTableBottomGrayWhiteBorderExceptForFirstCol(table, tRow, rowBorderThisColumnOnwards: 1, rowColor);

                count++;
                // Clearing the name leaves the first cell blank in later rows of this category.
                cName = "";
            }

            if (partials.Count > 0)
            {
                // Groups the partially enabled computers by how many subcategories they audit, one
                // row per distinct count.
                var noDuplicatesScoreDict = new Dictionary<string, List<string>>();

                int subCategoryCount = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                // One key is created in advance for each count from 1 to the number of
                // subcategories, and keys left empty are skipped below. Example: with 9
                // subcategories the keys are "Partially Enabled (1 of 9)" up to "(9 of 9)".
                for (int i = 1; i <= subCategoryCount; i++)
                {
                    var a = new List<string>();
                    var key = partiallyEnabled + " (" + i + of + subCategoryCount + ")";
                    noDuplicatesScoreDict.Add(key, a);
                }

                foreach (var score in partials)
                {
                    var name = score.ComputerName;
                    // A computer auditing 3 of 9 subcategories lands under "Partially Enabled (3
                    // of 9)". A count outside 1 to 9 gets a new key added after the others.
                    var key = partiallyEnabled + " (" + score.HowManyHaveAuditing + of + subCategoryCount + ")";
                    if (noDuplicatesScoreDict.ContainsKey(key))
                    {
                        noDuplicatesScoreDict[key].Add(name);
                    }
                    else
                    {
                        var newList = new List<string>();
                        newList.Add(name);
                        noDuplicatesScoreDict.Add(key, newList);
                    }
                }

                foreach (var scoreKV in noDuplicatesScoreDict)
                {
                    // Keys created in advance with no computers produce no row.
                    if (scoreKV.Value.Count == 0)
                    {
                        continue;
                    }

                    var partialC2 = scoreKV.Key;
                    var namesList = new List<string>();
                    foreach (var n in scoreKV.Value)
                    {
                        namesList.Add(n);
                    }
                    var namesString = string.Join(", ", namesList.ToArray());

                    var cell1 = OfficeWordAPIUtil.CreateCell(cName, HorizontalAlignmentType.Justify, false, false, false, 30);
                    var cell2 = OfficeWordAPIUtil.CreateCell(partialC2, HorizontalAlignmentType.Justify, false, false, false, 25);
                    var cell3 = OfficeWordAPIUtil.CreateCell(namesString, HorizontalAlignmentType.Justify, false, false, false, 45);

                    var tRow = new Row();
                    tRow.Add(cell1);
                    tRow.Add(cell2);
                    tRow.Add(cell3);

                    OfficeWordAPIUtil.AddRowToTable(table, tRow, rowBorderThisColumnOnwards: 1, rowColor);

                    count++;
                    cName = "";
                }
            }

            // Fully enabled computers share a single row, in the same way as the not-enabled
            // group.
            if (successes.Count > 0)
            {
                var namesList = new List<string>();
                foreach (var n in successes)
                {
                    namesList.Add(n.ComputerName);
                }
                var namesString = string.Join(", ", namesList.ToArray());

                int subCategoryCount = SecurityAssessment.GetCategorySubcategoriesCount(categoryKey);
                var cell1 = OfficeWordAPIUtil.CreateCell(cName, HorizontalAlignmentType.Justify, false, false, false, 30);
                var cell2 = OfficeWordAPIUtil.CreateCell(fullyEnabled, HorizontalAlignmentType.Justify, false, false, false, 25);
                var cell3 = OfficeWordAPIUtil.CreateCell(namesString, HorizontalAlignmentType.Justify, false, false, false, 45);

                var tRow = new Row();
                tRow.Add(cell1);
                tRow.Add(cell2);
                tRow.Add(cell3);

                OfficeWordAPIUtil.AddRowToTable(table, tRow, rowBorderThisColumnOnwards: 1, rowColor);

                count++;
                cName = "";
            }

            // Leaves the colour unchanged when the category produced no rows. A colour that
            // matches neither table colour is also left as it is.
            if (count > 0)
            {
                if (rowColor == OfficeWordAPIUtil.TableRowColor)
                {
                    rowColor = OfficeWordAPIUtil.TableAtlRowColor;
                }
                else if (rowColor == OfficeWordAPIUtil.TableAtlRowColor)
                {
                    rowColor = OfficeWordAPIUtil.TableRowColor;
                }
            }
        }
    }
}
