/*
 * Builds one table of a Word change report that compares local accounts between an older and a
 * newer assessment. macOS users are turned into local accounts and merged into each side's list.
 * Both lists are passed through NetworkAssessmentDiffer, and each account's DiffStatus is then
 * read to emit Deleted rows, then Added rows, then a Changed-New/Changed-Old pair for each changed
 * account. The last-login cell is coloured and bolded in two steps: first from the date's age,
 * then by SetColorAndBoldingIfNever once blank dates have become NEVER_STRING. The finished table
 * goes into the document through the page chunk manager, followed by a footnote when any shown
 * date came from macOS data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Themes;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NLog;
using Utility;
using Utility.Profiling;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Appends the local-account change table to assessmentDoc. newData and oldData are the two
        /// assessments being compared. reportStyle formats the last-login dates, and pcm is handed
        /// to the call that places the table into the document. The document is passed by ref only
        /// so it can be forwarded by ref to AddTableMultiOrSingleCountingColumns.
        /// </summary>
        public static void AddLocalAccountsTable(ref WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData, IReportStyle reportStyle, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // The table is created empty here; the header row and one row per reported account are
            // added to it below.
            Table table = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Widths for the five columns in order: status, account, display name, enabled, last
            // login. They add up to 100, and each one is passed to CreateCell for the matching
            // header cell.
            int[] columnWidths = new int[5]
            {
        15,
        25,
        25,
        15,
        20
            };
            // Header captions come from IL8NHelper under the "Assessment Diff Docx" section by
            // key, with the English text as the third argument. The header cells are created bold
            // and centred.
            Cell[] headerCells = new Cell[5]
            {
        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Assessment Diff Docx", "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false, columnWidths[0]),
        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Assessment Diff Docx", "S215", "Local Account"), HorizontalAlignmentType.Center, true, false, false, columnWidths[1]),
        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Assessment Diff Docx", "S64", "Display Name"), HorizontalAlignmentType.Center, true, false, false, columnWidths[2]),
        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Assessment Diff Docx", "S46", "Enabled"), HorizontalAlignmentType.Center, true, false, false, columnWidths[3]),
        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Assessment Diff Docx", "S62", "Last Login"), HorizontalAlignmentType.Center, true, false, false, columnWidths[4])
            };
            Row headerRow = new global::Independentsoft.Office.Word.Tables.Row();
            headerRow.Add(headerCells[0]);
            headerRow.Add(headerCells[1]);
            headerRow.Add(headerCells[2]);
            headerRow.Add(headerCells[3]);
            headerRow.Add(headerCells[4]);
            // The header row is inserted at position 0. Every data row below is added with
            // position argument 1.
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            // anyChanges decides between real rows and the no-change row at the end.
            // usedMacLoginDate decides whether the asterisk footnote is written after the table.
            bool anyChanges = false;
            bool usedMacLoginDate = false;
            // When an assessment has no macOS tables, an empty list is used. The AddRange calls
            // below then add nothing, and the macOS lookups in the loops find no match.
            List<MacUser> oldMacUsers = (oldData.HasMacDataTables() ? oldData.GetMacUsers(-1) : new List<MacUser>());
            List<MacUser> newMacUsers = (newData.HasMacDataTables() ? newData.GetMacUsers(-1) : new List<MacUser>());
            List<LocalAccount> oldAccounts = oldData.GetLocalAccounts();
            List<LocalAccount> newAccounts = newData.GetLocalAccounts();
            // After these two calls, each list holds that assessment's local accounts followed by
            // its macOS users converted to LocalAccount. The diff therefore treats both kinds of
            // account alike.
            oldAccounts.AddRange(MacUserDataAdapter.ToLocalAccountCollection(oldMacUsers, oldData));
            newAccounts.AddRange(MacUserDataAdapter.ToLocalAccountCollection(newMacUsers, newData));
            // ApplyDifference takes its arguments as ref object, so the lists are passed through
            // object variables. The loops below read DiffStatus from the items of oldAccounts and
            // newAccounts after this call.
            object oldDiffList = oldAccounts;
            object newDiffList = newAccounts;
            NetworkAssessmentDiffer.ApplyDifference(ref oldDiffList, ref newDiffList);
            // First pass: only old-side accounts whose status is Deleted produce a row, so all
            // deleted rows come before any added or changed rows.
            for (int i = 0; i < oldAccounts.Count; i++)
            {
                LocalAccount deletedAccount = oldAccounts[i];
                if (deletedAccount.DiffStatus != Diffable.DiffStatusOptions.Deleted)
                {
                    continue;
                }
                // A disabled account gets the "disabled" style on its text cells. The last-login
                // colour starts from the same value and may be overridden below.
                string textStyle = (deletedAccount.Disabled ? "disabled" : "");
                string colorString = textStyle.Clone() as string;
                bool isBold = false;
                string lastLoginString = string.Empty;
                try
                {
                    DateTime lastLogon = deletedAccount.LastLogon;
                    // A LastLogon in 1980 or earlier is treated as no Windows-side date; for
                    // example, a default DateTime has year 1. Such accounts fall through to the
                    // macOS last-login lookup instead.
                    if (lastLogon.Year > 1980)
                    {
                        lastLoginString = deletedAccount.LastLogon.ToString();
                        DateTime runDate = oldData.runDate;
                        // If the assessment's run date is before 2000, it is taken as unset and
                        // the current time is used for the age check instead.
                        if (runDate.Year < 2000)
                        {
                            runDate = DateTime.Now;
                        }
                        // The login is flagged when it is more than 30 days older than the run
                        // date. For example, a last logon of 1 March with a run date of 15 April
                        // is 45 days old, so the cell becomes red and bold. A run date of 20 March
                        // is only 19 days later, so the cell keeps its colour.
                        if (runDate > lastLogon.AddDays(30.0))
                        {
                            colorString = "Red";
                            isBold = true;
                        }
                        else
                        {
                            isBold = false;
                        }
                    }
                    else
                    {
                        // The macOS user is matched on UserName equal to the account Name. Its
                        // LastLogin text is used as-is with a trailing "*", and that marker ties
                        // the cell to the footnote added after the table.
                        MacUser macUser = oldMacUsers.FirstOrDefault((MacUser u) => u.UserName == deletedAccount.Name);
                        if (macUser != null && !string.IsNullOrEmpty(macUser.LastLogin))
                        {
                            lastLoginString = macUser.LastLogin + "*";
                            usedMacLoginDate = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception while reading or comparing the date leaves lastLoginString as
                    // it was and marks the cell red and bold. When the string was still empty, it
                    // becomes NEVER_STRING below.
                    colorString = "Red";
                    isBold = true;
                }
                // Cells are attached to the row, and the row to the table, before any paragraph is
                // put into the cells. The cells are filled afterwards through the same references.
                Row row = new Row();
                Cell statusCell = new Cell();
                Cell accountCell = new Cell();
                Cell nameCell = new Cell();
                Cell enabledCell = new Cell();
                Cell lastLoginCell = new Cell();
                row.Add(statusCell);
                row.Add(accountCell);
                row.Add(nameCell);
                row.Add(enabledCell);
                row.Add(lastLoginCell);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                // The status cell always uses the "tabletext" style, whatever the account's
                // enabled state. The other text cells use textStyle.
                statusCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Assessment Diff Docx", "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                accountCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(deletedAccount), HorizontalAlignmentType.Center, false, false, false, textStyle));
                nameCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(deletedAccount.FullName, HorizontalAlignmentType.Center, false, false, false, textStyle));
                enabledCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(deletedAccount.Disabled ? "disabled" : "enabled", HorizontalAlignmentType.Center, false, false, false, textStyle));
                // The replacement must run before SetColorAndBoldingIfNever, which only acts when
                // the string equals NEVER_STRING. Without it, an account with no date at all would
                // never get the Never colouring.
                ReplaceBlankDateStringWithNever(ref lastLoginString);
                SetColorAndBoldingIfNever(lastLoginString, deletedAccount.Disabled, deletedAccount.DiffStatus, changedNew: false, ref isBold, ref colorString);
                // The date string is passed through reportStyle.GetDateFormattedWithTime after the
                // Never replacement, so it may receive NEVER_STRING or an asterisked macOS value
                // as well as a DateTime string.
                lastLoginCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginString), HorizontalAlignmentType.Center, isBold, false, false, colorString));
                anyChanges = true;
            }
            // Second pass: new-side accounts with status Added, handled the same way as deleted
            // rows but against newData's run date and the new macOS users.
            for (int j = 0; j < newAccounts.Count; j++)
            {
                LocalAccount addedAccount = newAccounts[j];
                if (addedAccount.DiffStatus != Diffable.DiffStatusOptions.Added)
                {
                    continue;
                }
                string textStyle = (addedAccount.Disabled ? "disabled" : "");
                string colorString = textStyle.Clone() as string;
                bool isBold = false;
                string lastLoginString = string.Empty;
                try
                {
                    DateTime lastLogon = addedAccount.LastLogon;
                    if (lastLogon.Year > 1980)
                    {
                        lastLoginString = addedAccount.LastLogon.ToString();
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000)
                        {
                            runDate = DateTime.Now;
                        }
                        if (runDate > lastLogon.AddDays(30.0))
                        {
                            colorString = "Red";
                            isBold = true;
                        }
                    }
                    else
                    {
                        MacUser macUser = newMacUsers.FirstOrDefault((MacUser u) => u.UserName == addedAccount.Name);
                        if (macUser != null && !string.IsNullOrEmpty(macUser.LastLogin))
                        {
                            lastLoginString = macUser.LastLogin + "*";
                            usedMacLoginDate = true;
                        }
                    }
                }
                catch (Exception)
                {
                    colorString = "Red";
                    isBold = true;
                }
                Row row = new Row();
                Cell statusCell = new Cell();
                Cell accountCell = new Cell();
                Cell nameCell = new Cell();
                Cell enabledCell = new Cell();
                Cell lastLoginCell = new Cell();
                row.Add(statusCell);
                row.Add(accountCell);
                row.Add(nameCell);
                row.Add(enabledCell);
                row.Add(lastLoginCell);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                statusCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Assessment Diff Docx", "S48", "Added"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                accountCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(addedAccount), HorizontalAlignmentType.Center, false, false, false, textStyle));
                nameCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(addedAccount.FullName, HorizontalAlignmentType.Center, false, false, false, textStyle));
                enabledCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(addedAccount.Disabled ? "disabled" : "enabled", HorizontalAlignmentType.Center, false, false, false, textStyle));
                ReplaceBlankDateStringWithNever(ref lastLoginString);
                SetColorAndBoldingIfNever(lastLoginString, addedAccount.Disabled, addedAccount.DiffStatus, changedNew: false, ref isBold, ref colorString);
                lastLoginCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginString), HorizontalAlignmentType.Center, isBold, false, false, colorString));
                anyChanges = true;
            }
            // Third pass: each Changed account produces two rows, the new state followed by the
            // old state. The old state comes from the matching entry in oldAccounts.
            for (int k = 0; k < newAccounts.Count; k++)
            {
                LocalAccount newAccount = newAccounts[k];
                LocalAccount oldAccount = null;
                // The match uses IndexOf, so it depends on LocalAccount's equality to pair a new
                // account with its old counterpart.
                if (oldAccounts.IndexOf(newAccount) >= 0)
                {
                    oldAccount = oldAccounts[oldAccounts.IndexOf(newAccount)];
                }
                // The status test comes after the lookup, so unchanged, added and deleted accounts
                // still pay for the IndexOf search but produce no rows.
                if (newAccount.DiffStatus != Diffable.DiffStatusOptions.Changed)
                {
                    continue;
                }
                string newTextStyle = (newAccount.Disabled ? "disabled" : "");
                // Each side keeps its own style. An account that was enabled before and disabled
                // now therefore shows greyed text only on the Changed-New row.
                string oldTextStyle = (oldAccount.Disabled ? "disabled" : "");
                string newColorString = newTextStyle.Clone() as string;
                bool newIsBold = false;
                string newLastLoginString = string.Empty;
                try
                {
                    DateTime newLastLogon = newAccount.LastLogon;
                    if (newLastLogon.Year > 1980)
                    {
                        newLastLoginString = newAccount.LastLogon.ToString();
                        DateTime newRunDate = newData.runDate;
                        if (newRunDate.Year < 2000)
                        {
                            newRunDate = DateTime.Now;
                        }
                        if (newRunDate > newLastLogon.AddDays(30.0))
                        {
                            newColorString = "Red";
                            newIsBold = true;
                        }
                    }
                    else
                    {
                        MacUser newMacUser = newMacUsers.FirstOrDefault((MacUser u) => u.UserName == newAccount.Name);
                        if (newMacUser != null && !string.IsNullOrEmpty(newMacUser.LastLogin))
                        {
                            newLastLoginString = newMacUser.LastLogin + "*";
                            usedMacLoginDate = true;
                        }
                    }
                }
                catch (Exception)
                {
                    newColorString = "Red";
                    newIsBold = true;
                }
                // The old side repeats the new side's date logic against oldData's run date, so
                // the 30-day flag on each row reflects the assessment it came from.
                string oldColorString = oldTextStyle.Clone() as string;
                bool oldIsBold = false;
                string oldLastLoginString = string.Empty;
                try
                {
                    DateTime oldLastLogon = oldAccount.LastLogon;
                    if (oldLastLogon.Year > 1980)
                    {
                        oldLastLoginString = oldAccount.LastLogon.ToString();
                        DateTime oldRunDate = oldData.runDate;
                        if (oldRunDate.Year < 2000)
                        {
                            oldRunDate = DateTime.Now;
                        }
                        if (oldRunDate > oldLastLogon.AddDays(30.0))
                        {
                            oldColorString = "Red";
                            oldIsBold = true;
                        }
                    }
                    else
                    {
                        // The old macOS user is looked up by newAccount.Name, the name of the
                        // new-side account that IndexOf paired with oldAccount.
                        MacUser oldMacUser = oldMacUsers.FirstOrDefault((MacUser u) => u.UserName == newAccount.Name);
                        if (oldMacUser != null && !string.IsNullOrEmpty(oldMacUser.LastLogin))
                        {
                            oldLastLoginString = oldMacUser.LastLogin + "*";
                            usedMacLoginDate = true;
                        }
                    }
                }
                catch (Exception)
                {
                    oldColorString = "Red";
                    oldIsBold = true;
                }
                // The new-state row is added to the table before the old-state row, so each
                // Changed-New line sits directly above its Changed-Old line.
                Row newRow = new Row();
                Cell newStatusCell = new Cell();
                Cell newAccountCell = new Cell();
                Cell newNameCell = new Cell();
                Cell newEnabledCell = new Cell();
                Cell newLastLoginCell = new Cell();
                newRow.Add(newStatusCell);
                newRow.Add(newAccountCell);
                newRow.Add(newNameCell);
                newRow.Add(newEnabledCell);
                newRow.Add(newLastLoginCell);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, newRow, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                newStatusCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Assessment Diff Docx", "S49", "Changed-New"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                newAccountCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(newAccount), HorizontalAlignmentType.Center, false, false, false, newTextStyle));
                newNameCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(newAccount.FullName, HorizontalAlignmentType.Center, false, false, false, newTextStyle));
                newEnabledCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(newAccount.Disabled ? "disabled" : "enabled", HorizontalAlignmentType.Center, false, false, false, newTextStyle));
                ReplaceBlankDateStringWithNever(ref newLastLoginString);
                // changedNew true lets an enabled account with a Never date be flagged red and
                // bold on this row.
                SetColorAndBoldingIfNever(newLastLoginString, newAccount.Disabled, newAccount.DiffStatus, changedNew: true, ref newIsBold, ref newColorString);
                newLastLoginCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(newLastLoginString), HorizontalAlignmentType.Center, newIsBold, false, false, newColorString));
                Row oldRow = new Row();
                Cell oldStatusCell = new Cell();
                Cell oldAccountCell = new Cell();
                Cell oldNameCell = new Cell();
                Cell oldEnabledCell = new Cell();
                Cell oldLastLoginCell = new Cell();
                oldRow.Add(oldStatusCell);
                oldRow.Add(oldAccountCell);
                oldRow.Add(oldNameCell);
                oldRow.Add(oldEnabledCell);
                oldRow.Add(oldLastLoginCell);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, oldRow, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                oldStatusCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Assessment Diff Docx", "S50", "Changed-Old"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                oldAccountCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(oldAccount), HorizontalAlignmentType.Center, false, false, false, oldTextStyle));
                oldNameCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(oldAccount.FullName, HorizontalAlignmentType.Center, false, false, false, oldTextStyle));
                oldEnabledCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(oldAccount.Disabled ? "disabled" : "enabled", HorizontalAlignmentType.Center, false, false, false, oldTextStyle));
                ReplaceBlankDateStringWithNever(ref oldLastLoginString);
                // With changedNew false, the same Never case on the old row becomes "disabled" and
                // not bold, so only the current state stands out.
                SetColorAndBoldingIfNever(oldLastLoginString, oldAccount.Disabled, oldAccount.DiffStatus, changedNew: false, ref oldIsBold, ref oldColorString);
                oldLastLoginCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(oldLastLoginString), HorizontalAlignmentType.Center, oldIsBold, false, false, oldColorString));
                anyChanges = true;
            }
            // With no rows emitted, a placeholder spanning the five columns is added, row 0 is
            // recoloured, and the table's first content entry is removed.
            if (!anyChanges)
            {
                AddNoChangeRow(table, 5);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tableColor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // With changes present, the non-header cells of the status column are shaded light
                // grey.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            // The table is added to the document only after its content and colours are final.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            // The footnote appears only when at least one emitted row showed an asterisked macOS
            // login date.
            if (anyChanges && usedMacLoginDate)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Assessment Diff Docx", "S513", "* macOS data collection does not collect year data for Last Login"), HorizontalAlignmentType.Center, false, true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Turns a null or empty date string into NEVER_STRING and leaves any other value
        /// untouched. This is the only path by which SetColorAndBoldingIfNever gets a value it acts
        /// on.
        /// </summary>
        public static void ReplaceBlankDateStringWithNever(ref string dateString)
        {
            if (string.IsNullOrEmpty(dateString))
            {
                dateString = NEVER_STRING;
            }
        }

        /// <summary>
        /// Overrides a last-login cell's colour and bolding when its date is NEVER_STRING. The
        /// result depends on whether the account is disabled, on its diff status, and, for Changed,
        /// on whether this is the new row. Other statuses and dates leave the ref values as they
        /// came in.
        /// </summary>
        public static void SetColorAndBoldingIfNever(string dateString, bool userDisabled, Diffable.DiffStatusOptions diffStatus, bool changedNew, ref bool isBold, ref string colorString)
        {
            // Any real date or asterisked macOS value returns here, keeping the colour and bolding
            // from the 30-day check.
            if (string.IsNullOrEmpty(dateString) || !dateString.Equals(NEVER_STRING))
            {
                return;
            }
            // Enabled accounts with no login: added and deleted accounts are red and bold, and so
            // is the new row of a changed account. The old row is shown as "disabled" and not
            // bold.
            if (!userDisabled)
            {
                if (diffStatus == Diffable.DiffStatusOptions.Added)
                {
                    colorString = "Red";
                    isBold = true;
                }
                if (diffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    colorString = "Red";
                    isBold = true;
                }
                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    if (changedNew)
                    {
                        colorString = "Red";
                        isBold = true;
                    }
                    else
                    {
                        colorString = "disabled";
                        isBold = false;
                    }
                }
            }
            // Disabled accounts stop at this return only when enabled, so each call applies
            // exactly one of the two blocks.
            if (!userDisabled)
            {
                return;
            }
            // Disabled accounts with no login are shown red but not bold when added or deleted.
            // This is weaker than the enabled case.
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                colorString = "Red";
                isBold = false;
            }
            if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                colorString = "Red";
                isBold = false;
            }
            // For a disabled changed account, both the new and the old row get "disabled" and not
            // bold, so neither row is highlighted.
            if (diffStatus == Diffable.DiffStatusOptions.Changed)
            {
                if (changedNew)
                {
                    colorString = "disabled";
                    isBold = false;
                }
                else
                {
                    colorString = "disabled";
                    isBold = false;
                }
            }
        }
    }
}
