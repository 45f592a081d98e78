/*
 * Builds the computer and user change tables of a Word report that compares two assessment runs of
 * one domain. Each method loads the matching lists from the old and new AssessmentData and passes
 * both to NetworkAssessmentDiffer.ApplyDifference. It then reads each element's DiffStatus and
 * writes rows in a fixed order: Deleted rows from the old list, Added rows from the new list, then
 * a Changed-New row followed by its Changed-Old row. Last-login cells turn red when the login is
 * more than 30 days before the run date or cannot be parsed. If no row qualifies, a single
 * no-change row is added, and the finished table is appended to the document body.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Appends a six-column computer change table to assessmentDoc. Rows come only from
        /// elements whose DiffStatus is Deleted (old list), Added or Changed (new list), so
        /// computers with any other status produce no row. A Changed computer adds two rows: its
        /// new values first, then the values of the equal entry in the old list.
        /// </summary>
        public static void AddComputersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            // add the table            
            Table table = new Table(StandardBorderStyle.AllHorizontalBorder);
            // One width per column, passed to the header row and to every data row so the six
            // cells line up; its length must match the six header strings and the six paragraphs
            // of each row.
            int[] colWidths = new int[] { 16, 17, 16, 16, 16, 16 };
            // Each header label is looked up by key through IL8NHelper, with an English text
            // passed alongside the key; the returned Row is kept for the heading call below.
            Row firstRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S55", "IP Address(es)"), IL8NHelper._getstring(category, "S60", "DNS Entries"), IL8NHelper._getstring(category, "S61", "Operating Systems"), IL8NHelper._getstring(category, "S62", "Last Login") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
            // Dxa is twentieths of a point in Word table units, so 50 gives each cell 2.5 points
            // of inner padding on the left and on the right.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            AddTableHeadingRowRepeat(firstRow);
            // color the header row
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // go through each computer and fill the table
            List<Computer> oldComputers = oldData.GetComputerDetailsByDomain(oldDomain.id);
            // Each list is fetched by its own run's domain id, so the old and new domain records
            // need not share an id.
            List<Computer> newComputers = newData.GetComputerDetailsByDomain(newDomain.id);
            // Every computer's Nics is replaced with a new empty list on both sides before the
            // diff, so whatever NIC data came with the details is dropped and both sides reach the
            // comparison with empty lists.
            foreach (Computer c in oldComputers)
            {
                c.Nics = new List<Nic>();
            }
            foreach (Computer c in newComputers)
            {
                c.Nics = new List<Nic>();
            }
            // ApplyDifference takes ref object arguments, so the lists are boxed into object
            // locals; the loops below keep using oldComputers and newComputers, which point at the
            // same List instances the call received.
            object oldComp = oldComputers;
            object newComp = newComputers;
            // After this call the loops read each element's DiffStatus to pick its table section;
            // this method itself only filters the lists by that status and never removes elements.
            NetworkAssessmentDiffer.ApplyDifference(ref oldComp, ref newComp);
            // Set by each branch that writes a data row; at the end it decides between the
            // no-change row and the yellow status column.
            bool hasChangedRow = false;
            // first add deleted ones
            for (int i = 0; i < oldComputers.Count; i++)
            {
                Computer oc = oldComputers[i];
                // Deleted computers exist only in the old run, so this pass reads oldComputers.
                if (oc.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Defaults are black and not expired; every path through the try block below
                    // overwrites both, so a cell's style depends only on that outcome.
                    bool isExpired = false;
                    var rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        // DateTime.Parse reads LastLogin with the current culture; a null, empty
                        // or unparseable value throws and reaches the catch, which marks the cell
                        // expired.
                        DateTime lDate = DateTime.Parse(oc.LastLogin);
                        // Even for a deleted computer, the reference date comes from the new run.
                        DateTime rDate = newData.runDate;
                        // A run date with a year before 2000 is treated as unset and replaced by
                        // the current time; every expiry check in this file uses the same
                        // fallback.
                        if (rDate.Year < 2000)
                        {
                            rDate = DateTime.Now;
                        }

                        // Only a gap of strictly more than 30 days counts. With a last login on 1
                        // March, a run date of 31 March at the same time of day leaves the cell
                        // black, while 1 April turns it red.
                        if (rDate > lDate.AddDays(30))
                        {
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                            isExpired = true;
                        }
                        else
                        {
                            isExpired = false;
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                        }
                    }
                    catch (Exception)
                    {
                        // A parse failure is shown the same way as an old login: red and expired.
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }
                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(oc.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(oc.IpAddresses, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(oc.DnsEntries, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(oc.OperatingSystems, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // Only this deleted-computer cell shows GetBestLastLogonLocalized(); the other
                    // sections print LastLogin as stored. In every section the expiry flag and
                    // color come from LastLogin and style this one cell.
                    Paragraph p6 = OfficeApiUtil.CreateParagraph(oc.GetBestLastLogonLocalized(), HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    // The status column is left-aligned and the rest centered; the paragraph and
                    // alignment arrays must each hold six entries in column order.
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5, p6 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // then add new ones
            for (int i = 0; i < newComputers.Count; i++)
            {
                Computer nc = newComputers[i];
                // Added computers exist only in the new run, so this pass reads newComputers;
                // within each section rows follow list order.
                if (nc.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    bool isExpired = false;
                    Independentsoft.Office.Word.Color rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        // Same expiry rule as the deleted section: parse LastLogin, compare it
                        // with the new run's date (with the pre-2000 fallback), and mark it red
                        // and expired past 30 days or when parsing fails.
                        DateTime lDate = DateTime.Parse(nc.LastLogin);
                        DateTime rDate = newData.runDate;
                        if (rDate.Year < 2000)
                        {
                            rDate = DateTime.Now;
                        }

                        if (rDate > lDate.AddDays(30))
                        {
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                            isExpired = true;
                        }
                        else
                        {
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                            isExpired = false;
                        }
                    }
                    catch (Exception)
                    {
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }
                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(nc.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(nc.IpAddresses, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(nc.DnsEntries, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(nc.OperatingSystems, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // The raw LastLogin string is printed, so a value that failed to parse still
                    // appears as written, only in red.
                    Paragraph p6 = OfficeApiUtil.CreateParagraph(nc.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5, p6 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // now changed ones
            for (int i = 0; i < newComputers.Count; i++)
            {
                Computer nc = newComputers[i];
                // This pass runs after the added pass over the same list, so all Added rows come
                // before all Changed pairs, whatever the list order.
                if (nc.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is found with List.IndexOf, which uses Computer's
                    // Equals; a Changed element is expected to have an equal entry in
                    // oldComputers, and the first such entry is used.
                    Computer oldComputer = oldComputers[oldComputers.IndexOf(nc)];

                    bool isExpired = false;
                    bool oldIsExpired = false;
                    Independentsoft.Office.Word.Color rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                    Independentsoft.Office.Word.Color oldRowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        // The new row's expiry is measured against the new run's date, and the old
                        // row below uses the old run's date, so each half of the pair is judged
                        // against its own run.
                        DateTime lDate = DateTime.Parse(nc.LastLogin);
                        DateTime rDate = newData.runDate;
                        if (rDate.Year < 2000)
                        {
                            rDate = DateTime.Now;
                        }

                        if (rDate > lDate.AddDays(30))
                        {
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                            isExpired = true;
                        }
                        else
                        {
                            rowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                            isExpired = false;
                        }
                    }
                    catch (Exception)
                    {
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }
                    // Runs separately from the first try, so a parse failure on one side marks
                    // only that side red.
                    try
                    {
                        DateTime lDate = DateTime.Parse(oldComputer.LastLogin);
                        // The old row's reference is the old run's date, with the same pre-2000
                        // fallback to the current time.
                        DateTime rDate = oldData.runDate;
                        if (rDate.Year < 2000)
                        {
                            rDate = DateTime.Now;
                        }

                        if (rDate > lDate.AddDays(30))
                        {
                            oldRowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                            oldIsExpired = true;
                        }
                        else
                        {
                            oldRowTextRedColor = new Independentsoft.Office.Word.Color("Black");
                            oldIsExpired = false;
                        }
                    }
                    catch (Exception)
                    {
                        oldRowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        oldIsExpired = true;
                    }
                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(nc.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(nc.IpAddresses, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(nc.DnsEntries, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(nc.OperatingSystems, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // Changed rows print LastLogin as stored, with the styling worked out from the
                    // new run above.
                    Paragraph p6 = OfficeApiUtil.CreateParagraph(nc.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5, p6 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    // old
                    p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    // The Changed-Old row reuses p1 through p6 and is added right after the
                    // Changed-New row, so each pair stays together in the table.
                    p2 = OfficeApiUtil.CreateParagraph(oldComputer.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    p3 = OfficeApiUtil.CreateParagraph(oldComputer.IpAddresses, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    p4 = OfficeApiUtil.CreateParagraph(oldComputer.DnsEntries, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    p5 = OfficeApiUtil.CreateParagraph(oldComputer.OperatingSystems, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    p6 = OfficeApiUtil.CreateParagraph(oldComputer.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, oldIsExpired, false, oldRowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5, p6 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // On the changed path the header color is applied again after the yellow fill of
            // column 0, so the header row's first cell ends with the header color whichever rows
            // SetColumnColor paints.
            if (!hasChangedRow)
            {
                // With no qualifying rows, the table holds only its header and this no-change row,
                // built for the six columns passed here.
                AddNoChangeRow(table, 6);
            }
            else
            {
                // fill the first column with yellow cells
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                // color the header row
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            // The table joins the body only after all rows and colors are set, after whatever the
            // caller has already appended.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Appends a five-column user change table in the same Deleted, Added,
        /// Changed-New/Changed-Old order as the computer table. User rows also take a gray text
        /// tone from the enabled state. Last-login dates in 1980 or earlier print blank and are
        /// never flagged as expired.
        /// </summary>
        public static void AddUsersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            // add the table            
            Table table = new Table(StandardBorderStyle.AllHorizontalBorder);
            // Five equal widths, one for each header label and for each paragraph of every row.
            int[] colWidths = new int[] { 20, 20, 20, 20, 20 };
            Row firstRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S63", "User"), IL8NHelper._getstring(category, "S64", "Display Name"), IL8NHelper._getstring(category, "S46", "Enabled"), IL8NHelper._getstring(category, "S62", "Last Login") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            AddTableHeadingRowRepeat(firstRow);
            // color the header row
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // make sure table fits when inside landscape page (it will otherwise keep the width it has when in portrait mode)
            table.Width = new Width(TableWidthUnit.Pct, 100);

            // go through each user and fill the table
            bool hasChangedRow = false;
            // Users are fetched by each run's own domain id; unlike the computer table, no field
            // is cleared before the diff.
            List<User> oldUsers = oldData.GetUsersForDomain(oldDomain.id);
            List<User> newUsers = newData.GetUsersForDomain(newDomain.id);
            object oldUserList = oldUsers;
            object newUserList = newUsers;
            // The same ref object call as in the computer table; the DiffStatus values read below
            // are on the elements of oldUsers and newUsers.
            NetworkAssessmentDiffer.ApplyDifference(ref oldUserList, ref newUserList);
            // first add deleted ones
            for (int i = 0; i < oldUsers.Count; i++)
            {
                User u = oldUsers[i];
                if (u.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Independentsoft.Office.Word.Color rowTextGrayishColor;
                    // The comparison is exact and case-sensitive: only the string "disabled" gets
                    // the lighter gray (153,153,153), and any other value, null included, gets the
                    // darker gray (89,89,89).
                    if (u.Enabled == "disabled")
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    }
                    else
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    }
                    // Clone gives the last-login cell its own Color instance that starts at the
                    // row's gray; it is replaced by red only when the login is judged expired.
                    Independentsoft.Office.Word.Color rowTextRedColor = rowTextGrayishColor.Clone();
                    bool isExpired = false;
                    // Stays empty unless the date parses to a year after 1980, so early dates
                    // print as a blank cell.
                    string lastLogin = string.Empty;
                    try
                    {
                        DateTime lDate = DateTime.Parse(u.LastLogin);
                        // Example: a LastLogin that parses to a date in 1970 fails this test, so
                        // the cell stays blank and gray and isExpired stays false, however far
                        // away the run date is.
                        if (lDate.Year > 1980)
                        {
                            lastLogin = u.LastLogin;
                            // Deleted users are measured against the old run's date, while deleted
                            // computers use the new run's date.
                            DateTime rDate = oldData.runDate;
                            if (rDate.Year < 2000)
                            {
                                rDate = DateTime.Now;
                            }

                            if (rDate > lDate.AddDays(30))
                            {
                                rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                                isExpired = true;
                            }
                            else
                            {
                                isExpired = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An unparseable value is flagged red and expired, but lastLogin stays
                        // empty, so the cell is blank.
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }

                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(u.UserName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(u.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    // Only the last-login cell carries the expiry flag and red color; the user
                    // name, display name and enabled cells always use the gray chosen above.
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // then add new ones
            for (int i = 0; i < newUsers.Count; i++)
            {
                User u = newUsers[i];
                // Added users come from the new list and are checked against the new run's date;
                // within 30 days, isExpired and the color keep their initial values.
                if (u.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Independentsoft.Office.Word.Color rowTextGrayishColor;
                    if (u.Enabled == "disabled")
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    }
                    else
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    }
                    Independentsoft.Office.Word.Color rowTextRedColor = rowTextGrayishColor.Clone();
                    bool isExpired = false;
                    string lastLogin = string.Empty;
                    try
                    {
                        DateTime lDate = DateTime.Parse(u.LastLogin);
                        if (lDate.Year > 1980)
                        {
                            lastLogin = u.LastLogin;
                            // Added users compare against the new run's date, with the same
                            // pre-2000 fallback to the current time.
                            DateTime rDate = newData.runDate;
                            if (rDate.Year < 2000)
                            {
                                rDate = DateTime.Now;
                            }

                            if (rDate > lDate.AddDays(30))
                            {
                                rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                                isExpired = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }
                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(u.UserName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(u.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // now changed ones
            for (int i = 0; i < newUsers.Count; i++)
            {
                // The old counterpart is looked up for every new user before the status check, by
                // searching oldUsers with User's Equals.
                User u = newUsers[i];
                User oldUser = null;
                // IndexOf is called once to test for a match and once to index; when no equal
                // entry exists, oldUser stays null.
                if (oldUsers.IndexOf(u) >= 0)
                {
                    oldUser = oldUsers[oldUsers.IndexOf(u)];
                }
                if (u.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    Independentsoft.Office.Word.Color rowTextGrayishColor;
                    if (u.Enabled == "disabled")
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    }
                    else
                    {
                        rowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    }
                    // The old row takes its gray from the old user's enabled state, so a user
                    // whose enabled state changed shows a different gray in each row of the pair.
                    Independentsoft.Office.Word.Color oldRowTextGrayishColor;
                    if (oldUser.Enabled == "disabled")
                    {
                        oldRowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    }
                    else
                    {
                        oldRowTextGrayishColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    }
                    Independentsoft.Office.Word.Color rowTextRedColor = rowTextGrayishColor.Clone();
                    bool isExpired = false;
                    string lastLogin = string.Empty;
                    try
                    {
                        DateTime lDate = DateTime.Parse(u.LastLogin);
                        if (lDate.Year > 1980)
                        {
                            lastLogin = u.LastLogin;
                            DateTime rDate = newData.runDate;
                            if (rDate.Year < 2000)
                            {
                                rDate = DateTime.Now;
                            }

                            if (rDate > lDate.AddDays(30))
                            {
                                rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                                isExpired = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        rowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        isExpired = true;
                    }
                    // add the row to the table
                    Paragraph p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    Paragraph p2 = OfficeApiUtil.CreateParagraph(u.UserName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p3 = OfficeApiUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p4 = OfficeApiUtil.CreateParagraph(u.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowTextGrayishColor);
                    Paragraph p5 = OfficeApiUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, isExpired, false, rowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    // old
                    Independentsoft.Office.Word.Color oldRowTextRedColor = oldRowTextGrayishColor.Clone();
                    // The old row's expiry is worked out separately, against the old run's date,
                    // after the new row has been added.
                    bool oldIsExpired = false;
                    string oldLastLogin = string.Empty;
                    try
                    {
                        // Same rules as for the new row: a year of 1980 or earlier gives a blank,
                        // unflagged cell, and a parse failure gives a blank red cell.
                        DateTime lDate = DateTime.Parse(oldUser.LastLogin);
                        if (lDate.Year > 1980)
                        {
                            oldLastLogin = oldUser.LastLogin;
                            DateTime rDate = oldData.runDate;
                            if (rDate.Year < 2000)
                            {
                                rDate = DateTime.Now;
                            }

                            if (rDate > lDate.AddDays(30))
                            {
                                oldRowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                                oldIsExpired = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        oldRowTextRedColor = new Independentsoft.Office.Word.Color("Red");
                        oldIsExpired = true;
                    }
                    // Changed-Old follows Changed-New directly and reuses the paragraph variables,
                    // keeping each pair together.
                    p1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    p2 = OfficeApiUtil.CreateParagraph(oldUser.UserName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, oldRowTextGrayishColor);
                    p3 = OfficeApiUtil.CreateParagraph(oldUser.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, oldRowTextGrayishColor);
                    p4 = OfficeApiUtil.CreateParagraph(oldUser.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, oldRowTextGrayishColor);
                    p5 = OfficeApiUtil.CreateParagraph(oldLastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, oldIsExpired, false, oldRowTextRedColor);
                    OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2, p3, p4, p5 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, Independentsoft.Office.Word.ShadingPattern.None);
                    hasChangedRow = true;
                }
            }
            // Ends like the computer table: either a five-column no-change row, or the yellow
            // status column followed by a header recolor.
            if (!hasChangedRow)
            {
                AddNoChangeRow(table, 5);
            }
            else
            {
                // fill the first column with yellow cells
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                // color the header row
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            // Appended once the rows are complete, so its place in the body follows the order in
            // which the caller invokes the two table methods.
            assessmentDoc.Body.Add(table);
        }
    }
}
