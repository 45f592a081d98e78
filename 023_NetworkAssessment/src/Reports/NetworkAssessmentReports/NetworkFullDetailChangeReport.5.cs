/*
 * Builds the users part of a change report that compares two assessment snapshots of a domain and
 * appends it to a Word document as a five-column table. Users are loaded from the old and the new
 * snapshot and run through NetworkAssessmentDiffer, and the DiffStatus left on each User decides
 * its row or rows. Deleted users come from the old list and Added users from the new list. Each
 * Changed user gets two rows, a Changed-New row followed by a Changed-Old row. The last-login cell
 * turns red and bold when that login is more than 30 days before the snapshot's run date, or when
 * its text cannot be parsed. If no row is written, a single no-change row replaces the header, and
 * the finished table is passed on together with the page chunk manager.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using System.Security.Cryptography.X509Certificates;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// assessmentDoc is passed by ref because it is handed on by ref to
        /// AddTableMultiOrSingleCountingColumns at the end. The old and new pairs must match: each
        /// domain's id is looked up in its own snapshot's data.
        /// </summary>
        public static void AddUsersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, IReportStyle reportStyle, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            // Five equal widths are used only for the header cells. The data cells below are
            // created without a width.
            int[] columnWidths = { 20, 20, 20, 20, 20 };
            // Each label is looked up by a key in the report's category, with an English text
            // given alongside it. All five header cells are created with the same flag pattern.
            Cell[] AllTitleCells = new Cell[5] {
                OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(NetworkFullDetailChangeReport.category,"S58","Change Status"), HorizontalAlignmentType.Left, true,false,false,(int)columnWidths[0]),
                OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(NetworkFullDetailChangeReport.category,"S63","User"),                 HorizontalAlignmentType.Left, true,false,false,(int)columnWidths[1]),
                OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(NetworkFullDetailChangeReport.category,"S64","Display Name"),         HorizontalAlignmentType.Left, true,false,false,(int)columnWidths[2]),
                OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(NetworkFullDetailChangeReport.category,"S46","Enabled"),               HorizontalAlignmentType.Left, true,false,false,(int)columnWidths[3]),
                OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(NetworkFullDetailChangeReport.category,"S62","Last Login"),            HorizontalAlignmentType.Left, true,false,false,(int)columnWidths[4]),
            };

            Row headerRow = new Row();
            headerRow.Add(AllTitleCells[0]);
            headerRow.Add(AllTitleCells[1]);
            headerRow.Add(AllTitleCells[2]);
            headerRow.Add(AllTitleCells[3]);
            headerRow.Add(AllTitleCells[4]);
            // The header goes in before any data row, so it sits at row 0. The no-change branch at
            // the end depends on this when it removes item 0.
            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, headerRow);
            // This flag becomes false as soon as any Deleted, Added or Changed row is written, and
            // it decides how the table is finished.
            bool noChanges = true;

            // Each snapshot is queried with its own domain id, so the two domains do not have to
            // share an id.
            List<User> oldUsers = oldData.GetUsersForDomain(oldDomain.id);
            List<User> newUsers = newData.GetUsersForDomain(newDomain.id);

            // The lists are stored as object because ApplyDifference takes its arguments as ref
            // object.
            object oldObject = oldUsers;
            object newObject = newUsers;

            // The loops below read DiffStatus from oldUsers and newUsers, not from oldObject and
            // newObject. They therefore rely on the differ setting the status on these same User
            // instances.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);

            //back fill all with the DiffStatus Deleted
            for (int i = 0; i < oldUsers.Count; i++)
            {
                User user = oldUsers[i];
                // Only the old list is scanned for Deleted entries, since a deleted user has no
                // counterpart in the new list.
                if (user.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    //Old User (deleted)
                    string enableFormattingColorString = user.Enabled == "disabled" ? "disabled" : "";
                    // The last-login colour starts out the same as the row colour: "disabled" when
                    // Enabled is exactly "disabled", and empty otherwise.
                    string lastLoginColorString = enableFormattingColorString;
                    bool issueRedBoldFormatting = false;
                    // This stays empty unless the login parses to a year after 1980.
                    string passwordLastLoginString = string.Empty;
                    try
                    {
                        // DateTime.Parse throws on null or unreadable text, and the catch below
                        // then marks the cell red and bold, even though the date string stays
                        // empty.
                        DateTime lastLoginDate = DateTime.Parse(user.LastLogin);
                        // A parsed date in or before 1980 is not shown as a login. The string
                        // stays empty and no red marking is set here.
                        if (lastLoginDate.Year > 1980)
                        {
                            passwordLastLoginString = user.LastLogin;

                            // The deleted user is measured against the old snapshot's run date,
                            // because that is when the user was last seen.
                            DateTime ldt = oldData.runDate;
                            // A run date before 2000, such as an unset DateTime, falls back to the
                            // current time so that the 30-day test still has a reference point.
                            if (ldt.Year < 2000)
                            {
                                ldt = DateTime.Now;
                            }

                            // Example: with a run date 45 days after the last login, 45 is more
                            // than 30, so the cell is red. At exactly 30 days the dates are equal,
                            // the comparison is false, and no red marking is set.
                            if (ldt > lastLoginDate.AddDays(30))
                            {
                                lastLoginColorString = "Red";
                                issueRedBoldFormatting = true;
                            }
                            else
                            {
                                issueRedBoldFormatting = false;
                            }
                        }
                    }
                    catch (System.Exception) { lastLoginColorString = "Red"; issueRedBoldFormatting = true; }

                    // The row is added to the table before its cells hold any paragraphs. This
                    // works because the row keeps these same cell objects, which are filled
                    // afterwards.
                    Independentsoft.Office.Word.Tables.Row tableRow = new Row();
                    Cell[] cellArray = new Cell[5] {
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell()
                    };

                    for (int c = 0; c < 5; c++) { tableRow.Add(cellArray[c]); }
                    OfficeWordAPIUtil.AddRowToTable(assessmentTable, tableRow);

                    // The status column uses the "tabletext" style, while the other columns use
                    // the enabled-based colour string.
                    cellArray[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkFullDetailChangeReport.category, "S47", "Deleted"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cellArray[1].Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[2].Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[3].Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    // The date string is passed by ref, so what is formatted below may differ from
                    // what the parse step stored.
                    ReplaceBlankDateStringWithNever(ref passwordLastLoginString);

                    // This is true for any value other than exactly "enabled", including
                    // "disabled", an empty string or null.
                    bool removeFormattings = user.Enabled != "enabled";

                    // This helper can overwrite both the bold flag and the colour worked out
                    // above. The fourth argument is false for Deleted, Added and Changed-Old rows
                    // and true only for the Changed-New row.
                    SetColorAndBoldingIfNever(passwordLastLoginString, removeFormattings, user.DiffStatus, false, ref issueRedBoldFormatting, ref lastLoginColorString);

                    // The bold flag chosen above is the bold argument here, and the colour string
                    // is the style.
                    cellArray[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(passwordLastLoginString), HorizontalAlignmentType.Left, issueRedBoldFormatting, false, false, lastLoginColorString));
                    noChanges = false;
                }
            }

            //Add all with the DiffStatus Added
            for (int i = 0; i < newUsers.Count; i++)
            {
                User user = newUsers[i];
                // Only Added users from the new list are shown here. Their age check uses the new
                // snapshot's run date.
                if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string enableFormattingColorString = user.Enabled == "disabled" ? "disabled" : "";
                    string lastLoginColorString = enableFormattingColorString;
                    bool issueRedBoldFormatting = false;
                    string passwordLastLoginString = string.Empty;
                    try
                    {
                        DateTime lastLoginDate = DateTime.Parse(user.LastLogin);
                        if (lastLoginDate.Year > 1980)
                        {
                            passwordLastLoginString = user.LastLogin;

                            DateTime ldt = newData.runDate;
                            if (ldt.Year < 2000)
                            {
                                ldt = DateTime.Now;
                            }

                            // There is no else branch here. The flag is already false from its
                            // start value, so nothing is lost.
                            if (ldt > lastLoginDate.AddDays(30))
                            {
                                lastLoginColorString = "Red";
                                issueRedBoldFormatting = true;
                            }
                        }
                    }
                    catch (System.Exception) { lastLoginColorString = "Red"; issueRedBoldFormatting = true; }

                    Independentsoft.Office.Word.Tables.Row tableRow = new Row();
                    Cell[] cellArray = new Cell[5] {
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell()
                    };

                    for (int c = 0; c < 5; c++) { tableRow.Add(cellArray[c]); }
                    OfficeWordAPIUtil.AddRowToTable(assessmentTable, tableRow);

                    cellArray[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkFullDetailChangeReport.category, "S48", "Added"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cellArray[1].Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[2].Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[3].Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    ReplaceBlankDateStringWithNever(ref passwordLastLoginString);

                    bool removeFormattings = user.Enabled != "enabled";
                    SetColorAndBoldingIfNever(passwordLastLoginString, removeFormattings, user.DiffStatus, false, ref issueRedBoldFormatting, ref lastLoginColorString);

                    cellArray[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(passwordLastLoginString), HorizontalAlignmentType.Left, issueRedBoldFormatting, false, false, lastLoginColorString));
                    noChanges = false;
                }
            }

            //Add all from old facts with the Diffstatus change
            for (int i = 0; i < newUsers.Count; i++)
            {
                User newUser = newUsers[i];
                User oldUser = null;
                // IndexOf matches through User's Equals and finds the old instance paired with
                // this new one. If there is no match, oldUser stays null.
                if (oldUsers.IndexOf(newUser) >= 0)
                {
                    oldUser = oldUsers[oldUsers.IndexOf(newUser)];
                }
                // The Changed branch reads oldUser's fields, so it relies on every Changed entry
                // in newUsers having a match in oldUsers.
                if (newUser.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    string enableFormattingColorString = newUser.Enabled == "disabled" ? "disabled" : "";
                    string lastLoginColorString = enableFormattingColorString;
                    bool issueRedBoldFormatting = false;
                    string passwordLastLoginString = string.Empty;
                    try
                    {
                        DateTime lastLoginDate = DateTime.Parse(newUser.LastLogin);
                        if (lastLoginDate.Year > 1980)
                        {
                            passwordLastLoginString = newUser.LastLogin;

                            // The new side of a changed user is aged against the new snapshot's
                            // run date.
                            DateTime ldt = newData.runDate;
                            if (ldt.Year < 2000)
                            {
                                ldt = DateTime.Now;
                            }

                            if (ldt > lastLoginDate.AddDays(30))
                            {
                                lastLoginColorString = "Red";
                                issueRedBoldFormatting = true;
                            }
                        }
                    }
                    catch (System.Exception) { lastLoginColorString = "Red"; issueRedBoldFormatting = true; }

                    // The old side is worked out separately with its own colour, its own bold flag
                    // and the old run date, so the two rows can be styled differently.
                    string oldEnableFormattingColorString = oldUser.Enabled == "disabled" ? "disabled" : "";
                    string oldLastLoginColorString = oldEnableFormattingColorString;
                    bool ErrorHappened = false;
                    string passwordLastLoginStringOLD = string.Empty;
                    try
                    {
                        DateTime lastLoginDate = DateTime.Parse(oldUser.LastLogin);
                        if (lastLoginDate.Year > 1980)
                        {
                            passwordLastLoginStringOLD = oldUser.LastLogin;

                            DateTime ldt = oldData.runDate;
                            if (ldt.Year < 2000)
                            {
                                ldt = DateTime.Now;
                            }

                            if (ldt > lastLoginDate.AddDays(30))
                            {
                                oldLastLoginColorString = "Red";
                                ErrorHappened = true;
                            }
                        }
                    }
                    catch (System.Exception) { oldLastLoginColorString = "Red"; ErrorHappened = true; }

                    // The new row is added to the table first, so Changed-New always appears
                    // directly above its Changed-Old row.
                    Independentsoft.Office.Word.Tables.Row tableRow = new Row();
                    Cell[] cellArray = new Cell[5] {
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell()
                    };

                    for (int c = 0; c < 5; c++) { tableRow.Add(cellArray[c]); }
                    OfficeWordAPIUtil.AddRowToTable(assessmentTable, tableRow);

                    cellArray[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkFullDetailChangeReport.category, "S49", "Changed-New"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cellArray[1].Add(OfficeWordAPIUtil.CreateParagraph(newUser.UserName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[2].Add(OfficeWordAPIUtil.CreateParagraph(newUser.DisplayName, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    cellArray[3].Add(OfficeWordAPIUtil.CreateParagraph(newUser.Enabled, HorizontalAlignmentType.Left, false, false, false, enableFormattingColorString));
                    ReplaceBlankDateStringWithNever(ref passwordLastLoginString);
                    bool removeFormattings = newUser.Enabled != "enabled";
                    // This is the only call that passes true, and it marks the row as the
                    // Changed-New half of a pair.
                    SetColorAndBoldingIfNever(passwordLastLoginString, removeFormattings, newUser.DiffStatus, true, ref issueRedBoldFormatting, ref lastLoginColorString);

                    cellArray[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(passwordLastLoginString), HorizontalAlignmentType.Left, issueRedBoldFormatting, false, false, lastLoginColorString));


                    // The old row goes into the table right after the new row and uses the same
                    // add-first, fill-later pattern.
                    Independentsoft.Office.Word.Tables.Row OldtableRow = new Row();
                    Cell[] OldcellArray = new Cell[5] {
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell(),
                    new Independentsoft.Office.Word.Tables.Cell(),new Independentsoft.Office.Word.Tables.Cell()
                    };
                    for (int c = 0; c < 5; c++) { OldtableRow.Add(OldcellArray[c]); }
                    OfficeWordAPIUtil.AddRowToTable(assessmentTable, OldtableRow);


                    OldcellArray[0].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkFullDetailChangeReport.category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    OldcellArray[1].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.UserName, HorizontalAlignmentType.Left, false, false, false, oldEnableFormattingColorString));
                    OldcellArray[2].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.DisplayName, HorizontalAlignmentType.Left, false, false, false, oldEnableFormattingColorString));
                    OldcellArray[3].Add(OfficeWordAPIUtil.CreateParagraph(oldUser.Enabled, HorizontalAlignmentType.Left, false, false, false, oldEnableFormattingColorString));
                    ReplaceBlankDateStringWithNever(ref passwordLastLoginStringOLD);
                    bool removeFormattingsOld = oldUser.Enabled != "enabled";
                    // oldUser.DiffStatus is whatever the differ set on the old instance, so it
                    // need not equal the new user's Changed status.
                    SetColorAndBoldingIfNever(passwordLastLoginStringOLD, removeFormattingsOld, oldUser.DiffStatus, false, ref ErrorHappened, ref oldLastLoginColorString);

                    OldcellArray[4].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(passwordLastLoginStringOLD), HorizontalAlignmentType.Left, ErrorHappened, false, false, oldLastLoginColorString));

                    noChanges = false;
                }
            }

            // If no user was written, the table holds only the header at this point.
            if (noChanges)
            {
                // Five is the column count, matching the header above.
                AddNoChangeRow(assessmentTable, 5);
                OfficeWordAPIUtil.SetRowColor(assessmentTable, 0, "white", "tableColor");
                assessmentTable.Content.RemoveAt(0);//get rid of the header since we are going to a multi-page chunker
            }
            else
            {
                // The status column is shaded light gray in every non-header row, which sets the
                // change labels apart from the user data.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(assessmentTable, 0, System.Drawing.Color.LightGray);                                    
            }
            
            // The text size is applied after all rows exist, so it covers the header, the data
            // rows and the no-change row alike.
            OfficeWordAPIUtil.TableTextSize(assessmentTable);  
            
            // Placement of the table is left to this helper, together with the page chunk manager
            // that the caller passed in.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, assessmentTable);
        }
    }
}
