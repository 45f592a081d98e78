/*
 * Builds a Word table of the users in one domain that differ between an older and a newer
 * assessment, and appends it to the report document. The two user lists are run through
 * NetworkAssessmentDiffer first, and three passes then read each User's DiffStatus: deleted users
 * from the old list, added users from the new list, and changed users as a new row followed by an
 * old row. Each row colours its last-login cell red and bolds it when the login is more than 30
 * days before the run date, or when the login text cannot be parsed. If no pass added a row, the
 * table gets a no-change row and loses its header before it is sized and handed to the page chunk
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word;
using Utility;
using Utility.Profiling;
using NetworkAssessment.style;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Adds the user change table for the domain pair. assessmentDoc is passed by ref so that
        /// AddTableMultiOrSingleCountingColumns can work on the caller's document, and pcm is only
        /// passed through to that final call.
        /// </summary>
        public static void AddUsersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, IReportStyle reportStyle, PageChunkManager pcm)
        {
            // Marks the start of the method for the profiler, with a matching "End" trace as the
            // last statement.
            Profiler.Trace("Start");
            var userTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Gives five equal widths, one per column, each passed to its header cell. The order
            // of the widths follows the order of cellArray.
            int[] columnWidthArray = new int[] { 20, 20, 20, 20, 20 };
            Independentsoft.Office.Word.Tables.Cell[] cellArray = new Independentsoft.Office.Word.Tables.Cell[5];
            // Header labels come from IL8NHelper by key, with the English text as the fallback
            // argument; all header cells pass true in the first flag position, unlike the data
            // cells.
            cellArray[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false, columnWidthArray[0]);
            cellArray[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S63", "User"), HorizontalAlignmentType.Center, true, false, false, columnWidthArray[1]);
            cellArray[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S64", "Display Name"), HorizontalAlignmentType.Center, true, false, false, columnWidthArray[2]);
            cellArray[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S46", "Enabled"), HorizontalAlignmentType.Center, true, false, false, columnWidthArray[3]);
            cellArray[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Last Login"), HorizontalAlignmentType.Center, true, false, false, columnWidthArray[4]);
            Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();
            headerRow.Add(cellArray[0]);
            headerRow.Add(cellArray[1]);
            headerRow.Add(cellArray[2]);
            headerRow.Add(cellArray[3]);
            headerRow.Add(cellArray[4]);
            // Inserts the header at row index 0; the no-change branch near the end removes
            // Content[0] on the assumption that this row is still first.
            ReportModernUtil.AddHeaderRowToTableReportModernization(userTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            // Set by any of the three passes that emits a row. It decides between the no-change
            // layout and the shaded-status layout at the end.
            bool didAddRow = false;

            List<User> oldUsers = oldData.GetUsersForDomain(oldDomain.id);
            List<User> newUsers = newData.GetUsersForDomain(newDomain.id);
            // ApplyDifference takes ref object parameters, so the lists are boxed into object
            // variables. The loops read oldUsers and newUsers directly, so they see any change
            // made to these list objects, but not a replacement of the object variables
            // themselves.
            object oldUsersObject = oldUsers;
            object newUsersObject = newUsers;
            // Must run before the loops, since every pass selects users by the DiffStatus they
            // carry after this call.
            NetworkAssessmentDiffer.ApplyDifference(ref oldUsersObject, ref newUsersObject);

            // First pass: only users in the old list with status Deleted produce a row, each with
            // "Deleted" in the status column.
            for (int i = 0; i < oldUsers.Count; i++)
            {
                User user = oldUsers[i];
                if (user.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // "disabled" is used as a paragraph style for the name, display name and
                    // enabled cells of disabled users; any other Enabled value gives an empty
                    // style.
                    string color = (user.Enabled == "disabled") ? "disabled" : "";
                    // colorClone begins equal to color but is only used for the last-login cell,
                    // so the red marking below never changes the other cells of the row.
                    string colorClone = color.Clone() as string;
                    bool setColorFromBlank = false;
                    string lastLoginDateTruncated = string.Empty;
                    // DateTime.Parse throws on null or unparseable text; the catch turns that into
                    // a red, bold login cell while lastLoginDateTruncated stays empty.
                    try
                    {
                        DateTime temp = DateTime.Parse(user.LastLogin);
                        // Parsed dates in 1980 or earlier are left as an empty string, with the
                        // colour unchanged, so they reach ReplaceBlankDateStringWithNever just
                        // like a login that was never recorded.
                        if (temp.Year > 1980)
                        {
                            lastLoginDateTruncated = user.LastLogin;
                            DateTime runDate = oldData.runDate;
                            // A run date earlier than 2000 is replaced by the current time before
                            // the 30-day comparison.
                            if (runDate.Year < 2000)
                            {
                                runDate = DateTime.Now;
                            }
                            // Example: a login 45 days before the run date gives runDate later
                            // than login plus 30 days, so the cell turns red and bold; a login 10
                            // days before does not.
                            if (runDate > temp.AddDays(30))
                            {
                                colorClone = "Red";
                                setColorFromBlank = true;
                            }
                            else { setColorFromBlank = false; }
                        }
                    }
                    catch (Exception)
                    {
                        colorClone = "Red";
                        setColorFromBlank = true;
                    }
                    
                    // Builds five empty cells and attaches the row to the table first; the cells
                    // are filled afterwards through the array, which still refers to the same cell
                    // objects.
                    Independentsoft.Office.Word.Tables.Row userRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cellArrayDeleted = new Independentsoft.Office.Word.Tables.Cell[5];
                    cellArrayDeleted[0] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayDeleted[1] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayDeleted[2] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayDeleted[3] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayDeleted[4] = new Independentsoft.Office.Word.Tables.Cell();
                    userRow.Add(cellArrayDeleted[0]);
                    userRow.Add(cellArrayDeleted[1]);
                    userRow.Add(cellArrayDeleted[2]);
                    userRow.Add(cellArrayDeleted[3]);
                    userRow.Add(cellArrayDeleted[4]);
                    ReportModernUtil.AddRowToTableReportModernization(userTable, userRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // The status cell always uses the "tabletext" style, whatever the user's
                    // enabled state.
                    cellArrayDeleted[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cellArrayDeleted[1].Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayDeleted[2].Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayDeleted[3].Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, false, false, false, color));
                    // lastLoginDateTruncated is passed by ref, so this call can rewrite the empty
                    // string produced by the parse step before it is formatted.
                    ReplaceBlankDateStringWithNever(ref lastLoginDateTruncated);
                    // isEnabled is true whenever the Enabled text is anything other than
                    // "enabled", including "disabled" and any unexpected value, and that is the
                    // value SetColorAndBoldingIfNever receives.
                    var isEnabled = user.Enabled != "enabled";
                    // Can overwrite both the bold flag and the colour through ref after the 30-day
                    // test. The fourth argument is false here and for the old row of a changed
                    // pair, and true only for the new row of a changed pair.
                    SetColorAndBoldingIfNever(lastLoginDateTruncated, isEnabled, user.DiffStatus, false, ref setColorFromBlank, ref colorClone);
                    // setColorFromBlank is passed in the same flag position that the header cells
                    // set to true, and colorClone is the style, so the red and bold marking
                    // reaches only this cell.
                    cellArrayDeleted[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginDateTruncated), HorizontalAlignmentType.Center, setColorFromBlank, false, false, colorClone));
                    // Any deleted user is enough to keep the header and use the shaded-status
                    // layout.
                    didAddRow = true;
                }
            }

            // Second pass: only users in the new list with status Added, timed against the new
            // assessment's run date.
            for (int i = 0; i < newUsers.Count; i++)
            {
                User user = newUsers[i];
                if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string color = (user.Enabled == "disabled") ? "disabled" : "";
                    string colorClone = color.Clone() as string;
                    bool setColorFromBlank = false;
                    string lastLoginDateTruncated = string.Empty;
                    try
                    {
                        // Same parse, 1980 cutoff and 30-day rule as the deleted pass. Here
                        // setColorFromBlank simply keeps its initial false when the login is
                        // recent.
                        DateTime temp = DateTime.Parse(user.LastLogin);
                        if (temp.Year > 1980)
                        {
                            lastLoginDateTruncated = user.LastLogin;
                            DateTime runDate = newData.runDate;
                            if (runDate.Year < 2000)
                            {
                                runDate = DateTime.Now;
                            }
                            if (runDate > temp.AddDays(30))
                            {
                                colorClone = "Red";
                                setColorFromBlank = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        colorClone = "Red";
                        setColorFromBlank = true;
                    }

                    Independentsoft.Office.Word.Tables.Row userRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cellArrayAdded = new Independentsoft.Office.Word.Tables.Cell[5];
                    cellArrayAdded[0] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayAdded[1] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayAdded[2] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayAdded[3] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayAdded[4] = new Independentsoft.Office.Word.Tables.Cell();
                    userRow.Add(cellArrayAdded[0]);
                    userRow.Add(cellArrayAdded[1]);
                    userRow.Add(cellArrayAdded[2]);
                    userRow.Add(cellArrayAdded[3]);
                    userRow.Add(cellArrayAdded[4]);
                    ReportModernUtil.AddRowToTableReportModernization(userTable, userRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // Labels the row "Added"; the remaining cells are built exactly as in the
                    // deleted pass, but from the new user.
                    cellArrayAdded[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cellArrayAdded[1].Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayAdded[2].Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayAdded[3].Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, false, false, false, color));
                    ReplaceBlankDateStringWithNever(ref lastLoginDateTruncated);
                    var isEnabled = user.Enabled != "enabled";
                    SetColorAndBoldingIfNever(lastLoginDateTruncated, isEnabled, user.DiffStatus, false, ref setColorFromBlank, ref colorClone);
                    cellArrayAdded[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginDateTruncated), HorizontalAlignmentType.Center, setColorFromBlank, false, false, colorClone));
                    didAddRow = true;
                }
            }

            // Third pass: each changed user from the new list produces two rows, the new values
            // followed by the old values.
            for (int i = 0; i < newUsers.Count; i++)
            {
                User user = newUsers[i];
                User oldUser = null;
                // IndexOf matches with User's Equals, which is reference equality unless User
                // overrides it. When no match is found, oldUser stays null.
                if (oldUsers.IndexOf(user) >= 0)
                {
                    oldUser = oldUsers[oldUsers.IndexOf(user)];
                }
                // The Changed branch reads oldUser's fields, so it depends on IndexOf having found
                // a matching old user for every user with this status.
                if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    string color = (user.Enabled == "disabled") ? "disabled" : "";
                    // The old row takes its style from the old Enabled value, so a user who
                    // switched between enabled and disabled shows a different style in each row of
                    // the pair.
                    string oldColor = (oldUser.Enabled == "disabled") ? "disabled" : "";

                    string colorClone = color.Clone() as string;
                    bool setColorFromBlank = false;
                    string lastLoginDateTruncated = string.Empty;
                    try
                    {
                        // The new user's login is checked against newData.runDate with the same
                        // 1980 cutoff and 30-day rule.
                        DateTime temp = DateTime.Parse(user.LastLogin);
                        if (temp.Year > 1980)
                        {
                            lastLoginDateTruncated = user.LastLogin;
                            DateTime runDate = newData.runDate;
                            if (runDate.Year < 2000)
                            {
                                runDate = DateTime.Now;
                            }
                            if (runDate > temp.AddDays(30))
                            {
                                colorClone = "Red";
                                setColorFromBlank = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        colorClone = "Red";
                        setColorFromBlank = true;
                    }
                    // The old user's login gets its own colour, flag and string, checked against
                    // oldData.runDate, so each row of the pair is judged by the run date of its
                    // own assessment.
                    string oldColorClone = oldColor.Clone() as string;
                    bool setOldColorFromBlank = false;
                    string oldLastLoginDateTruncated = string.Empty;
                    try
                    {
                        DateTime temp = DateTime.Parse(oldUser.LastLogin);
                        if (temp.Year > 1980)
                        {
                            oldLastLoginDateTruncated = oldUser.LastLogin;
                            DateTime runDate = oldData.runDate;
                            if (runDate.Year < 2000)
                            {
                                runDate = DateTime.Now;
                            }
                            if (runDate > temp.AddDays(30))
                            {
                                oldColorClone = "Red";
                                setOldColorFromBlank = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        oldColorClone = "Red";
                        setOldColorFromBlank = true;
                    }


                    // The new row is added to the table before the old one, so every pair reads
                    // "Changed-New" then "Changed-Old".
                    Independentsoft.Office.Word.Tables.Row userRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cellArrayChanged = new Independentsoft.Office.Word.Tables.Cell[5];
                    cellArrayChanged[0] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayChanged[1] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayChanged[2] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayChanged[3] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayChanged[4] = new Independentsoft.Office.Word.Tables.Cell();
                    userRow.Add(cellArrayChanged[0]);
                    userRow.Add(cellArrayChanged[1]);
                    userRow.Add(cellArrayChanged[2]);
                    userRow.Add(cellArrayChanged[3]);
                    userRow.Add(cellArrayChanged[4]);
                    ReportModernUtil.AddRowToTableReportModernization(userTable, userRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    cellArrayChanged[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cellArrayChanged[1].Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayChanged[2].Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, color));
                    cellArrayChanged[3].Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, false, false, false, color));
                    ReplaceBlankDateStringWithNever(ref lastLoginDateTruncated);
                    var isEnabled = user.Enabled != "enabled";
                    // The only call that passes true in the fourth argument, which sets the new
                    // row of a changed pair apart from every other row.
                    SetColorAndBoldingIfNever(lastLoginDateTruncated, isEnabled, user.DiffStatus, true, ref setColorFromBlank, ref colorClone);
                    cellArrayChanged[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastLoginDateTruncated), HorizontalAlignmentType.Center, setColorFromBlank, false, false, colorClone));

                    // Second row of the pair, built in the same way from oldUser and the old-side
                    // colour and date values.
                    Independentsoft.Office.Word.Tables.Row oldUserRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cellArrayOldChanged = new Independentsoft.Office.Word.Tables.Cell[5];
                    cellArrayOldChanged[0] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayOldChanged[1] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayOldChanged[2] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayOldChanged[3] = new Independentsoft.Office.Word.Tables.Cell();
                    cellArrayOldChanged[4] = new Independentsoft.Office.Word.Tables.Cell();
                    oldUserRow.Add(cellArrayOldChanged[0]);
                    oldUserRow.Add(cellArrayOldChanged[1]);
                    oldUserRow.Add(cellArrayOldChanged[2]);
                    oldUserRow.Add(cellArrayOldChanged[3]);
                    oldUserRow.Add(cellArrayOldChanged[4]);
                    ReportModernUtil.AddRowToTableReportModernization(userTable, oldUserRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    cellArrayOldChanged[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cellArrayOldChanged[1].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.UserName, HorizontalAlignmentType.Center, false, false, false, oldColor));
                    cellArrayOldChanged[2].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.DisplayName, HorizontalAlignmentType.Center, false, false, false, oldColor));
                    cellArrayOldChanged[3].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.Enabled, HorizontalAlignmentType.Center, false, false, false, oldColor));
                    ReplaceBlankDateStringWithNever(ref oldLastLoginDateTruncated);
                    var isOldEnabled = oldUser.Enabled != "enabled";
                    // Passes oldUser's own DiffStatus rather than the new user's.
                    SetColorAndBoldingIfNever(oldLastLoginDateTruncated, isOldEnabled, oldUser.DiffStatus, false, ref setOldColorFromBlank, ref oldColorClone);
                    cellArrayOldChanged[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(oldLastLoginDateTruncated), HorizontalAlignmentType.Center, setOldColorFromBlank, false, false, oldColorClone));

                    didAddRow = true;
                }
            }
            // No deleted, added or changed users: a no-change row spanning the five columns is
            // added instead.
            if (!didAddRow)
            {
                AddNoChangeRow(userTable, 5);
                // Row 0 is still the header at this point, and it is recoloured before it is
                // removed on the next line.
                OfficeWordAPIUtil.SetRowColor(userTable, 0, "white", "tableColor");
                // Removing index 0 drops the header, so an unchanged domain shows no column
                // headings.
                userTable.Content.RemoveAt(0);//remove header row
            }
            else
            {
                // When rows exist, every row except the header gets a light gray background in
                // column 0, the change status column.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(userTable, 0, System.Drawing.Color.LightGray);
            }

            // Text size is set after all rows, including the no-change row, are in place, so it
            // covers every cell.
            OfficeWordAPIUtil.TableTextSize(userTable);
            // Hands the finished table to the page chunk manager, which places it in
            // assessmentDoc.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, userTable);
            Profiler.Trace("End");
        }
    }
}
