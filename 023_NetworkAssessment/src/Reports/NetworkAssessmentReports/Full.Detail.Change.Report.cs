/*
 * Builds the local-account section of a change report by comparing two assessments and writing the
 * differences as a Word table. The old and new account lists each combine Windows local accounts
 * with macOS users converted to the same account type, and then go through the shared differ.
 * Three passes over the lists then write Deleted rows, Added rows, and a Changed-New/Changed-Old
 * row pair for each changed account. The two helpers after the main method must run in order on
 * each last-login cell: a blank date first becomes NEVER_STRING, and then that value decides the
 * cell's colour and bold.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// Appends the table to assessmentDoc through pcm. If the differ found no additions,
        /// deletions or changes, it adds a single no-change row without a header instead. A
        /// footnote follows when any last-login value came from macOS data.
        /// </summary>
        public static void AddLocalAccountsTable(ref WordDocument assessmentDoc, global::NetworkAssessment.SQLite.Data.AssessmentData newData, global::NetworkAssessment.SQLite.Data.AssessmentData oldData, global::NetworkAssessment.style.IReportStyle reportStyle, global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            global::Independentsoft.Office.Word.Tables.Table table = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();

            // The five widths sum to 100 and are matched by index to the five header cells.
            int[] columnWidth = new int[] { 15, 25, 25, 15, 20 };

            global::Independentsoft.Office.Word.Tables.Cell[] labelCell = new Cell[5];
            labelCell[0] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S58", "Change Status"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[0], "");
            labelCell[1] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S215", "Local Account"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[1], "");
            labelCell[2] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S64", "Display Name"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[2], "");
            labelCell[3] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Enabled"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[3], "");
            labelCell[4] = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S62", "Last Login"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[4], "");

            global::Independentsoft.Office.Word.Tables.Row labelRow = new global::Independentsoft.Office.Word.Tables.Row();
            labelRow.Add(labelCell[0]);
            labelRow.Add(labelCell[1]);
            labelRow.Add(labelCell[2]);
            labelRow.Add(labelCell[3]);
            labelRow.Add(labelCell[4]);
            // The header is inserted at row index 0, and that index is removed again further down
            // when nothing changed.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHeaderRowToTable(table, labelRow, 0);

            // Set by every pass that writes a row; it chooses between the no-change layout and the
            // normal one.
            bool tableUpdated = false;
            // Set whenever a last-login value is taken from macOS data and marked with an
            // asterisk; it controls the footnote at the end.
            bool anyMacLastLoginDatesUsed = false;

            // Without macOS tables the list is empty, so the lookups and conversion below find
            // nothing.
            List<global::NetworkAssessment.macos.MacUser> oldMacUsers = oldData.HasMacDataTables() ? oldData.GetMacUsers(-1) : new List<global::NetworkAssessment.macos.MacUser>();
            List<global::NetworkAssessment.macos.MacUser> newMacUsers = newData.HasMacDataTables() ? newData.GetMacUsers(-1) : new List<global::NetworkAssessment.macos.MacUser>();

            List<LocalAccount> oldLocalAccounts = oldData.GetLocalAccounts();
            List<LocalAccount> newLocalAccounts = newData.GetLocalAccounts();

            // The converted macOS users join the same list as the Windows accounts, so both kinds
            // are diffed and shown in one table.
            oldLocalAccounts.AddRange(global::NetworkAssessment.macos.MacUserDataAdapter.ToLocalAccountCollection(oldMacUsers, oldData));
            newLocalAccounts.AddRange(global::NetworkAssessment.macos.MacUserDataAdapter.ToLocalAccountCollection(newMacUsers, newData));

            object oldLocalAccountsObject = oldLocalAccounts;
            object newLocalAccountsObject = newLocalAccounts;
            // The lists are passed as object references. The loops below iterate the original list
            // variables and read each element's DiffStatus.
            NetworkAssessmentDiffer.ApplyDifference(ref oldLocalAccountsObject, ref newLocalAccountsObject);

            // First pass: only old-list accounts marked Deleted produce rows, so deleted rows come
            // before added and changed rows.
            for (int i = 0; i < oldLocalAccounts.Count; i++)
            {
                LocalAccount user = oldLocalAccounts[i];
                if (user.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Base style for the name, display-name and enabled cells: "disabled" for
                    // disabled accounts, otherwise no named style.
                    string usersColorString = user.Disabled ? "disabled" : "";
                    // Separate style for the last-login cell. It starts equal to the base style
                    // and is the only one the date checks overwrite.
                    string usersStringColorString = usersColorString.Clone() as string;
                    bool bold = false;
                    string lastLoginString = string.Empty;

                    try
                    {
                        // A logon year of 1980 or earlier counts as no recorded logon, and the
                        // macOS fallback in the else branch is tried instead.
                        if (user.LastLogon.Year > 1980)
                        {
                            lastLoginString = user.LastLogon.ToString();
                            DateTime dateToCompareAgainst = oldData.runDate;
                            // A run date before 2000 is replaced by the current clock. With a run
                            // date near the minimum, no logon could be more than 30 days before
                            // it, so nothing would turn red.
                            if (oldData.runDate.Year < 2000) { dateToCompareAgainst = DateTime.Now; }

                            // The comparison is strict. A logon exactly 30 days before the
                            // comparison date stays plain, while one 31 days before turns red and
                            // bold.
                            if (dateToCompareAgainst > user.LastLogon.AddDays(30))
                            {
                                usersStringColorString = "Red";
                                bold = true;
                            }
                            else
                            {
                                bold = false;
                            }
                        }
                        else
                        {
                            // The first macOS user whose UserName equals the account name supplies
                            // the fallback text. If no user matches, or the match has no
                            // LastLogin, the string stays empty.
                            MacUser macUser = oldMacUsers.FirstOrDefault(u => u.UserName == user.Name);
                            if (macUser != null)
                            {
                                if (!string.IsNullOrEmpty(macUser.LastLogin))
                                {
                                    // The asterisk ties this value to the footnote written after
                                    // the table.
                                    lastLoginString = macUser.LastLogin + "*";
                                    anyMacLastLoginDatesUsed = true;
                                }
                            }
                        }
                    }
                    catch(Exception)
                    {
                       // Any exception while reading the date marks the cell red and bold. If the
                       // string is still empty, it becomes NEVER_STRING below, and
                       // SetColorAndBoldingIfNever may override this styling.
                       usersStringColorString = "Red";
                       bold = true;
                    }

                    // The cells are attached to the row and the row is added to the table before
                    // the cells receive their paragraphs.
                    Row deletedUser = new Row();
                    Cell statusCell = new Cell();
                    Cell localUserName = new Cell();
                    Cell displayName = new Cell();
                    Cell accountEnabled = new Cell();
                    Cell lastLogin = new Cell();

                    deletedUser.Add(statusCell);
                    deletedUser.Add(localUserName);
                    deletedUser.Add(displayName);
                    deletedUser.Add(accountEnabled);
                    deletedUser.Add(lastLogin);

                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, deletedUser, 1);
                    // The status cell always uses the "tabletext" style, whatever the account's
                    // state.
                    statusCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S47", "Deleted"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    // The name column text comes from GetLocalAccountColumnString rather than
                    // directly from a single account field.
                    localUserName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(user), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    displayName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.FullName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    accountEnabled.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.Disabled ? "disabled" : "enabled", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    // This must run before the styling call, because SetColorAndBoldingIfNever
                    // acts only when the string equals NEVER_STRING. For example, an enabled
                    // deleted account with no logon gets NEVER_STRING and then red bold.
                    ReplaceBlankDateStringWithNever(ref lastLoginString);
                    SetColorAndBoldingIfNever(lastLoginString, user.Disabled, user.DiffStatus, changedNew: false, ref bold, ref usersStringColorString);
                    // The date text, which may be NEVER_STRING or a macOS value with an asterisk,
                    // goes through reportStyle before being written, using the bold flag and
                    // last-login style worked out above.
                    lastLogin.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginString), Independentsoft.Office.Word.HorizontalAlignmentType.Center, bold, false, false, usersStringColorString));
                    tableUpdated = true;
                }
            }

            // Second pass: mirrors the deleted pass for new-list accounts marked Added. It
            // compares against newData's run date and looks up newMacUsers.
            for (int i = 0; i < newLocalAccounts.Count; i++)
            {
                LocalAccount user = newLocalAccounts[i];
                if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string usersColorString = user.Disabled ? "disabled" : "";
                    string usersStringColorString = usersColorString.Clone() as string;
                    bool bold = false;
                    string lastLoginString = string.Empty;
                    try
                    {
                        if (user.LastLogon.Year > 1980)
                        {
                            lastLoginString = user.LastLogon.ToString();
                            DateTime dateToCompareAgainst = newData.runDate;
                            // Same rule as for the old data: a run date before 2000 falls back to
                            // the current clock.
                            if (newData.runDate.Year < 2000) { dateToCompareAgainst = DateTime.Now; }

                            if (dateToCompareAgainst > user.LastLogon.AddDays(30))
                            {
                                usersStringColorString = "Red";
                                bold = true;
                            }
                        }
                        else
                        {
                            // The fallback looks only at the new assessment's macOS users, since
                            // an added account exists only in the new data.
                            MacUser macUser = newMacUsers.FirstOrDefault(u => u.UserName == user.Name);
                            if (macUser != null)
                            {
                                if (!string.IsNullOrEmpty(macUser.LastLogin))
                                {
                                    lastLoginString = macUser.LastLogin + "*";
                                    anyMacLastLoginDatesUsed = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Same failure styling as the deleted pass; it can be overridden when the
                        // date string ends up as NEVER_STRING.
                        usersStringColorString = "Red";
                        bold = true;
                    }

                    Row addedUser = new Row();
                    Cell statusCell = new Cell();
                    Cell localUserName = new Cell();
                    Cell displayName = new Cell();
                    Cell accountEnabled = new Cell();
                    Cell lastLogin = new Cell();

                    addedUser.Add(statusCell);
                    addedUser.Add(localUserName);
                    addedUser.Add(displayName);
                    addedUser.Add(accountEnabled);
                    addedUser.Add(lastLogin);

                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, addedUser, 1);
                    statusCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Added"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    localUserName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(user), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    displayName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.FullName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    accountEnabled.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.Disabled ? "disabled" : "enabled", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, usersColorString));
                    ReplaceBlankDateStringWithNever(ref lastLoginString);
                    // changedNew does not affect Added rows; only the Changed branches in the
                    // helper read it.
                    SetColorAndBoldingIfNever(lastLoginString, user.Disabled, user.DiffStatus, changedNew: false, ref bold, ref usersStringColorString);
                    lastLogin.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginString), Independentsoft.Office.Word.HorizontalAlignmentType.Center, bold, false, false, usersStringColorString));
                    tableUpdated = true;
                }
            }

            // Third pass: every account marked Changed writes two rows, first its new values and
            // then its old values, so each pair stays together in the table.
            for (int i = 0; i < newLocalAccounts.Count; i++)
            {
                LocalAccount user = newLocalAccounts[i];
                LocalAccount oldUser = null;
                // The old counterpart is found with IndexOf, so pairing depends on LocalAccount's
                // equality. The lookup runs for every account, but oldUser is used only in the
                // Changed branch.
                if (oldLocalAccounts.IndexOf(user) >= 0)
                {
                    oldUser = oldLocalAccounts[oldLocalAccounts.IndexOf(user)];
                }

                // The Changed branch reads oldUser's fields directly, so it expects each Changed
                // account to have an equal entry in the old list.
                if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    string newUsersColorString = user.Disabled ? "disabled" : "";
                    // The old row's base style comes from the old account's own Disabled flag. A
                    // pair can therefore show one row styled "disabled" and the other not when the
                    // account was enabled or disabled between runs.
                    string oldUsersColorString = oldUser.Disabled ? "disabled" : "";
                    string newUsersStringColorString = newUsersColorString.Clone() as string;
                    bool newDateBold = false;
                    string lastLoginNewString = string.Empty;
                    try
                    {
                        // The new-side date is checked against newData's run date, with the same
                        // 1980, 2000 and 30-day rules as the earlier passes.
                        if (user.LastLogon.Year > 1980)
                        {
                            lastLoginNewString = user.LastLogon.ToString();
                            DateTime dateToCompareAgainst = newData.runDate;
                            if (newData.runDate.Year < 2000) { dateToCompareAgainst = DateTime.Now; }

                            if (dateToCompareAgainst > user.LastLogon.AddDays(30))
                            {
                                newUsersStringColorString = "Red";
                                newDateBold = true;
                            }
                        }
                        else
                        {
                            // The new-side macOS fallback searches newMacUsers by the account's
                            // name.
                            MacUser macUser = newMacUsers.FirstOrDefault(u => u.UserName == user.Name);
                            if (macUser != null)
                            {
                                if (!string.IsNullOrEmpty(macUser.LastLogin))
                                {
                                    lastLoginNewString = macUser.LastLogin + "*";
                                    anyMacLastLoginDatesUsed = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        newUsersStringColorString = "Red";
                        newDateBold = true;
                    }

                    // The old-side date is worked out separately, with its own style and bold
                    // flag, so each row of the pair is styled on its own.
                    string oldUsersStringColorString = oldUsersColorString.Clone() as string;
                    bool oldDateBold = false;
                    string lastLoginOldString = string.Empty;
                    try
                    {
                        // The old-side check uses oldUser's logon and oldData's run date. An old
                        // logon can be stale while the new one is recent, or the other way round.
                        if (oldUser.LastLogon.Year > 1980)
                        {
                            lastLoginOldString = oldUser.LastLogon.ToString();
                            DateTime dateToCompareAgainst = oldData.runDate;
                            if (oldData.runDate.Year < 2000) { dateToCompareAgainst = DateTime.Now; }

                            if (dateToCompareAgainst > oldUser.LastLogon.AddDays(30))
                            {
                                oldUsersStringColorString = "Red";
                                oldDateBold = true;
                            }
                        }
                        else
                        {
                            // The old-side macOS lookup searches oldMacUsers with the new
                            // account's name.
                            MacUser macUser = oldMacUsers.FirstOrDefault(u => u.UserName == user.Name);
                            if (macUser != null)
                            {
                                if (!string.IsNullOrEmpty(macUser.LastLogin))
                                {
                                    lastLoginOldString = macUser.LastLogin + "*";
                                    anyMacLastLoginDatesUsed = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A failure on the old side only affects the old row's last-login cell.
                        oldUsersStringColorString = "Red";
                        oldDateBold = true;
                    }

                    Row changedUserNew = new Row();
                    Cell statusCell = new Cell();
                    Cell localUserName = new Cell();
                    Cell displayName = new Cell();
                    Cell accountEnabled = new Cell();
                    Cell lastLogin = new Cell();

                    changedUserNew.Add(statusCell);
                    changedUserNew.Add(localUserName);
                    changedUserNew.Add(displayName);
                    changedUserNew.Add(accountEnabled);
                    changedUserNew.Add(lastLogin);
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, changedUserNew, 1);

                    statusCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Changed-New"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    localUserName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(user), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, newUsersColorString));
                    displayName.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.FullName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, newUsersColorString));
                    accountEnabled.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(user.Disabled ? "disabled" : "enabled", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, newUsersColorString));
                    ReplaceBlankDateStringWithNever(ref lastLoginNewString);
                    // changedNew is true here, so an enabled account with no new logon shows
                    // NEVER_STRING in red bold.
                    SetColorAndBoldingIfNever(lastLoginNewString, user.Disabled, user.DiffStatus, changedNew: true, ref newDateBold, ref newUsersStringColorString);
                    lastLogin.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginNewString), Independentsoft.Office.Word.HorizontalAlignmentType.Center, newDateBold, false, false, newUsersStringColorString));

                    // The old row is added to the table directly after its new row, keeping the
                    // pair together.
                    Row changedUserOld = new Row();
                    Cell statusCellOld = new Cell();
                    Cell localUserNameOld = new Cell();
                    Cell displayNameOld = new Cell();
                    Cell accountEnabledOld = new Cell();
                    Cell lastLoginOld = new Cell();

                    changedUserOld.Add(statusCellOld);
                    changedUserOld.Add(localUserNameOld);
                    changedUserOld.Add(displayNameOld);
                    changedUserOld.Add(accountEnabledOld);
                    changedUserOld.Add(lastLoginOld);
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, changedUserOld, 1);

                    statusCellOld.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    localUserNameOld.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(GetLocalAccountColumnString(oldUser), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, oldUsersColorString));
                    displayNameOld.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(oldUser.FullName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, oldUsersColorString));
                    accountEnabledOld.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(oldUser.Disabled ? "disabled" : "enabled", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, oldUsersColorString));
                    ReplaceBlankDateStringWithNever(ref lastLoginOldString);
                    // This passes oldUser's DiffStatus, so which helper branch applies to the old
                    // row depends on how the differ marked the old element. With Changed and
                    // changedNew false, NEVER_STRING is shown in "disabled" style without bold.
                    SetColorAndBoldingIfNever(lastLoginOldString, oldUser.Disabled, oldUser.DiffStatus, changedNew: false, ref oldDateBold, ref oldUsersStringColorString);
                    lastLoginOld.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginOldString), Independentsoft.Office.Word.HorizontalAlignmentType.Center, oldDateBold, false, false, oldUsersStringColorString));
                    tableUpdated = true;
                }
            }

            if (!tableUpdated)
            {
                // The 5 matches the table's column count.
                AddNoChangeRow(table, 5);

                // If the no change row was added we want it white, and we want to remove 
                // the header row.
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tableColor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // With changes present, the status column of every data row gets a light gray
                // background; the header row keeps its own styling.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }

            // Text sizing is applied to the finished table before it is placed in the document.
            OfficeWordAPIUtil.TableTextSize(table);
            // The table is placed through pcm after all rows and colours are final. Later changes
            // to the table would not be covered by this step.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // NOTE: NESTED CONDITION
            if (tableUpdated)
            {
                // The footnote is written only when the table actually has rows and at least one
                // asterisked macOS date went into them.
                if(anyMacLastLoginDatesUsed)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S513", "* macOS data collection does not collect year data for Last Login"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                }
            }
        }

        /// <summary>
        /// Changes only a null or empty string. Any other value, including a macOS date with an
        /// asterisk, is left as it is.
        /// </summary>
        public static void ReplaceBlankDateStringWithNever(ref string dateString)
        {
            if(string.IsNullOrEmpty(dateString))
            {
                dateString = NEVER_STRING;
            }
        }

        /// <summary>
        /// Overrides the last-login style and bold flag only when dateString equals NEVER_STRING.
        /// Any other date keeps the styling from the 30-day check. Statuses other than Added,
        /// Deleted and Changed leave both values unchanged.
        /// </summary>
        public static void SetColorAndBoldingIfNever(string dateString, 
            bool userDisabled, 
            Diffable.DiffStatusOptions diffStatus, 
            bool changedNew, 
            ref bool isBold, 
            ref string colorString)
        {
            // A blank string returns early. Callers run ReplaceBlankDateStringWithNever first so
            // that a blank logon reaches the NEVER_STRING check below.
            if(string.IsNullOrEmpty(dateString)){ return; }

            if(dateString.Equals(NEVER_STRING))
            { 
                // Enabled account with no logon: Added and Deleted rows, and the new row of a
                // Changed pair, become red and bold. The old row of a pair becomes "disabled" and
                // not bold.
                if(!userDisabled)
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
                        if (changedNew) // otherwise it's the old record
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

                // Disabled account with no logon: Added and Deleted rows become red but not bold.
                // Both rows of a Changed pair become "disabled" and not bold, whatever changedNew
                // says.
                if(userDisabled)
                {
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

                    // Both branches set the same values, so changedNew has no effect for disabled
                    // accounts.
                    if (diffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        if (changedNew) // otherwise it's the old record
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
    }
}
