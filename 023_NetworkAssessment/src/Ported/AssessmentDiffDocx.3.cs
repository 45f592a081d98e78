/*
 * Builds two change-report tables for a Word document that compare an old and a new domain
 * snapshot: one for computers and one for user accounts. Each method creates a table with a
 * colored header row, then appends rows in three passes: items marked Deleted in the old domain,
 * items marked Added in the new domain, and items marked Changed in the new domain. Each changed
 * item yields a new-values row followed by its old-values row. A last-login cell is shown in red
 * when the login is more than 30 days before the snapshot's run date or cannot be parsed as a
 * date. If no pass adds a row, a single no-change row is appended instead; otherwise the status
 * column is filled yellow, and in both cases the finished table goes to the end of the document
 * body.
 */
using System;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using WPar = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Appends the six-column computer comparison table to assessmentDoc. Rows come out in a
        /// fixed order: all deletions first, then additions, then changed pairs, each group
        /// following the order of the domain's Computers list. The DiffStatus values must already
        /// be set on the computers, since this method only reads them. A computer with any other
        /// status produces no row.
        /// </summary>
        public static void AddComputersTable(WordDocument assessmentDoc, Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
        {
            // Every row built below, header included, goes into this one table, which uses the
            // library's single 2-point border style.
            var computerTable = new Table(StandardBorderStyle.Single2Point);
            // One value per column, passed to every AddRowToTable call so that the header and data
            // rows share the same column layout. The six entries line up with the six header
            // captions and the six paragraphs built for each data row.
            int[] maxFieldCellWidth = { 16, 17, 16, 16, 16, 16 };
            // The header is the table's first row, index 0, which the color calls below target.
            // Each caption is looked up by key in category, and the third argument holds the
            // English caption.
            Row tableHeaderRow = OfficeApiUtil.AddRowToTable(computerTable, new string[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S55", "IP Address(es)"), IL8NHelper._getstring(category, "S60", "DNS Entries"), IL8NHelper._getstring(category, "S61", "Operating Systems"), IL8NHelper._getstring(category, "S62", "Last Login") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, maxFieldCellWidth, ShadingPattern.None);
            // Left and right inner cell padding of 50 points each, set for the whole table rather
            // than per cell.
            computerTable.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            computerTable.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(tableHeaderRow);
            OfficeApiUtil.SetRowColor(computerTable, 0, _colorHeaderRowColor);
            // Set to true by any pass that appends a data row. At the end it decides between the
            // no-change row and the yellow status column.
            bool addedModified = false;

            #region Deletes

            // Deleted computers exist only in the old snapshot, so this pass walks oldDomain
            // rather than newDomain.
            for (var i = 0; i < oldDomain.Computers.Count; i++)
            {
                var oldComputerData = oldDomain.Computers[i];
                if (oldComputerData.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // The flag and the color travel together and are passed to CreateParagraph
                    // only for the last-login cell. Both start at the not-stale values, black and
                    // false.
                    var lastLoginIsRed = false;
                    Independentsoft.Office.Word.Color myLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        // DateTime.Parse uses the current culture. A null, empty or unparseable
                        // LastLogin throws, and the catch below then marks the cell red.
                        var oldLastLogin = DateTime.Parse(oldComputerData.LastLogin);
                        // For deleted computers the reference date is taken from newData.RunDate.
                        var oldRunDate = newData.RunDate;
                        // A year below 2000 is treated as a run date that was never set, and the
                        // current time is used instead. For example, default(DateTime) has year 1.
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        // A login counts as stale only when the reference date is strictly more
                        // than 30 days after it. A login exactly 30 days before the run date gives
                        // equal values and stays black, while one 31 days before turns red.
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                            lastLoginIsRed = false;
                            myLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                        }
                    }
                    catch (Exception)
                    {
                        // A last login that cannot be parsed is shown exactly like a stale one,
                        // red with the flag set.
                        myLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    // The status label comes from key S47 and is centered, matching the first
                    // entry of the alignment array passed with the row.
                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    WPar paraComputerName = OfficeApiUtil.CreateParagraph(oldComputerData.Name, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraIpAddresses = OfficeApiUtil.CreateParagraph(oldComputerData.IpAddresses, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraDnsEntries = OfficeApiUtil.CreateParagraph(oldComputerData.DnsEntries, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraOss = OfficeApiUtil.CreateParagraph(oldComputerData.OperatingSystems, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    // Only the last-login cell receives the computed flag and color. The other
                    // cells pass false flags and no color argument.
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(oldComputerData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, myLastLoginForeColor);

                    // The paragraph array and the alignment array must both have six entries in
                    // column order, matching the header captions and maxFieldCellWidth.
                    OfficeApiUtil.AddRowToTable(
                        computerTable,
                        new WPar[] { paraDiffStatus, paraComputerName, paraIpAddresses, paraDnsEntries, paraOss, paraLastLogin },
                        new HorizontalAlignmentType[] {HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left},
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    addedModified = true;
                }
            }

            #endregion
    
            #region Adds

            // Added computers exist only in the new snapshot, so this pass walks newDomain.
            for (var i = 0; i < newDomain.Computers.Count; i++)
            {
                var newComputerData = newDomain.Computers[i];
                if (newComputerData.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var lastLoginIsRed = false;
                    Independentsoft.Office.Word.Color myLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        var oldLastLogin = DateTime.Parse(newComputerData.LastLogin);
                        // Added computers are judged against the new snapshot's run date, with the
                        // same before-2000 fallback to the current time.
                        var oldRunDate = newData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                            myLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                            lastLoginIsRed = false;
                        }
                    }
                    catch (Exception)
                    {
                        myLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    // The status label comes from key S48; otherwise each cell is built exactly
                    // like the deleted rows.
                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    WPar paraComputerName = OfficeApiUtil.CreateParagraph(newComputerData.Name, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraIpAddresses = OfficeApiUtil.CreateParagraph(newComputerData.IpAddresses, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraDnsEntries = OfficeApiUtil.CreateParagraph(newComputerData.DnsEntries, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraOss = OfficeApiUtil.CreateParagraph(newComputerData.OperatingSystems, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(newComputerData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, myLastLoginForeColor);

                    OfficeApiUtil.AddRowToTable(
                        computerTable,
                        new WPar[] { paraDiffStatus, paraComputerName, paraIpAddresses, paraDnsEntries, paraOss, paraLastLogin },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    addedModified = true;
                }
            }

            #endregion
      
            #region Modifieds

            // A third walk over newDomain picks out the Changed items. Each one produces two
            // consecutive rows, so the new and old values line up vertically.
            for (var i = 0; i < newDomain.Computers.Count; i++)
            {
                var newComputerData = newDomain.Computers[i];
                if (newComputerData.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // IndexOf matches by the element type's equality, not by position, so the old
                    // entry may sit at a different index in oldDomain than the new one does in
                    // newDomain.
                    var oldComputerData = oldDomain.Computers[ oldDomain.Computers.IndexOf(newComputerData) ];
                    // first row - new
                    var lastLoginIsRed = false;
                    Independentsoft.Office.Word.Color lastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        // Staleness for the new row is judged against newData.RunDate, with the
                        // before-2000 fallback.
                        var oldLastLogin = DateTime.Parse(newComputerData.LastLogin);
                        var oldRunDate = newData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            lastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                            lastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                            lastLoginIsRed = false;
                        }
                    }
                    catch (Exception)
                    {
                        lastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    // The old row is judged separately against oldData.RunDate, so the two rows of
                    // a pair can differ in color. Each login is compared with the run date of its
                    // own snapshot.
                    var oldlastLoginIsRed = false;
                    Independentsoft.Office.Word.Color oldMyLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                    try
                    {
                        var oldLastLogin = DateTime.Parse(oldComputerData.LastLogin);
                        var oldRunDate = oldData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            oldMyLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                            oldlastLoginIsRed = true;
                        }
                        else
                        {
                            // oldlastLoginIsRed keeps its initial false here, so only the color
                            // needs resetting.
                            oldMyLastLoginForeColor = new Independentsoft.Office.Word.Color("Black");
                        }
                    }
                    catch (Exception)
                    {
                        oldMyLastLoginForeColor = new Independentsoft.Office.Word.Color("Red");
                        oldlastLoginIsRed = true;
                    }

                    // The first row of the pair carries the new values, labeled by key S49.
                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    WPar paraComputerName = OfficeApiUtil.CreateParagraph(newComputerData.Name, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraIpAddresses = OfficeApiUtil.CreateParagraph(newComputerData.IpAddresses, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraDnsEntries = OfficeApiUtil.CreateParagraph(newComputerData.DnsEntries, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraOss = OfficeApiUtil.CreateParagraph(newComputerData.OperatingSystems, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(newComputerData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, lastLoginForeColor);

                    OfficeApiUtil.AddRowToTable(
                        computerTable,
                        new WPar[] { paraDiffStatus, paraComputerName, paraIpAddresses, paraDnsEntries, paraOss, paraLastLogin },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);

                    // second row - old
                    WPar paraDiffStatus1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // The second row reads every cell from oldComputerData and carries the old
                    // side's own last-login flag and color. Its status label uses key S50.
                    WPar paraComputerName1 = OfficeApiUtil.CreateParagraph(oldComputerData.Name, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraIpAddresses1 = OfficeApiUtil.CreateParagraph(oldComputerData.IpAddresses, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraDnsEntries1 = OfficeApiUtil.CreateParagraph(oldComputerData.DnsEntries, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraOss1 = OfficeApiUtil.CreateParagraph(oldComputerData.OperatingSystems, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
                    WPar paraLastLogin1 = OfficeApiUtil.CreateParagraph(oldComputerData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, oldlastLoginIsRed, false, oldMyLastLoginForeColor);

                    OfficeApiUtil.AddRowToTable(
                        computerTable,
                        new WPar[] { paraDiffStatus1, paraComputerName1, paraIpAddresses1, paraDnsEntries1, paraOss1, paraLastLogin1 },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    // Set once per changed pair; by this point both rows of the pair are already
                    // in the table.
                    addedModified = true;
                }
            }

            #endregion
      
            // With no data rows, AddNoChangeRow receives the column count, 6 here, and the status
            // column is left uncolored.
            if (!addedModified)
            {
                AddNoChangeRow(computerTable, 6);
            }
            else
            {
                // Column 0 holds the status labels and is filled yellow. The header color is
                // applied again afterwards so that, whatever the column fill did to row 0, the
                // header ends with _colorHeaderRowColor.
                OfficeApiUtil.SetColumnColor(computerTable, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(computerTable, 0, _colorHeaderRowColor);
            }
            // The table is appended after everything already in the body, so callers set its
            // position by the order of their calls.
            assessmentDoc.Body.Add(computerTable);
        }

        /// <summary>
        /// Appends the five-column user comparison table to assessmentDoc, using the same pass
        /// order and 30-day staleness rule as AddComputersTable. The name, display-name and enabled
        /// cells are also tinted by account state: a lighter gray when Enabled is exactly
        /// "disabled" and a darker gray otherwise. The last-login cell uses that same gray unless
        /// the login is stale or unparseable, in which case it is red.
        /// </summary>
        public static void AddUsersTable(WordDocument assessmentDoc, Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
        {
            var userTable = new Table(StandardBorderStyle.Single2Point);
            // Five equal values, one per column; the header and every data row pass this same
            // array.
            int[] maxFieldCellWidth = { 20, 20, 20, 20, 20 };
            Row tableHeaderRow = OfficeApiUtil.AddRowToTable(userTable, new string[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S63", "User"), IL8NHelper._getstring(category, "S64", "Display Name"), IL8NHelper._getstring(category, "S46", "Enabled"), IL8NHelper._getstring(category, "S62", "Last Login") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, maxFieldCellWidth, ShadingPattern.None);
            userTable.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            userTable.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(tableHeaderRow);
            OfficeApiUtil.SetRowColor(userTable, 0, _colorHeaderRowColor);
            // Unlike the computer table, this table's width is set to 100 percent of the available
            // width.
            userTable.Width = new Width(TableWidthUnit.Percent, 100);
            bool addedModified = false;

            #region Deletes

            // Deleted users exist only in the old snapshot, so this pass walks oldDomain, as the
            // deleted-computers pass does.
            for (var i = 0; i < oldDomain.Users.Count; i++)
            {
                var oldUserData = oldDomain.Users[i];
                if (oldUserData.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Independentsoft.Office.Word.Color myFontForeColor;
                    // The == comparison is ordinal and case-sensitive, so "Disabled" or "DISABLED"
                    // gets the darker gray used for enabled accounts. RGB 153,153,153 is the
                    // lighter gray and 89,89,89 the darker one.
                    if (oldUserData.Enabled == "disabled")
                        myFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    else
                        myFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    // originalForeColor keeps the account-state gray for the name, display-name
                    // and enabled cells. myFontForeColor may be replaced by red below and is used
                    // only for the last-login cell.
                    Independentsoft.Office.Word.Color originalForeColor = (Independentsoft.Office.Word.Color)myFontForeColor.Clone();
                    var lastLoginIsRed = false;
                    try
                    {
                        var oldLastLogin = DateTime.Parse(oldUserData.LastLogin);
                        // Deleted users are judged against oldData.RunDate, with the same
                        // before-2000 fallback to the current time.
                        var oldRunDate = oldData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                            // When the login is not stale, myFontForeColor keeps its gray, so the
                            // last-login cell matches the rest of the row.
                            lastLoginIsRed = false;
                        }
                    }
                    catch (Exception)
                    {
                        myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // The text cells pass originalForeColor, so a stale login turns only its own
                    // cell red and not the whole row.
                    WPar paraUserName = OfficeApiUtil.CreateParagraph(oldUserData.UserName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraDisplayName = OfficeApiUtil.CreateParagraph(oldUserData.DisplayName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraEnabled = OfficeApiUtil.CreateParagraph(oldUserData.Enabled, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(oldUserData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, myFontForeColor);

                    OfficeApiUtil.AddRowToTable(
                        userTable,
                        new WPar[] { paraDiffStatus, paraUserName, paraDisplayName, paraEnabled, paraLastLogin },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    addedModified = true;
                }
            }

            #endregion
     
            #region Adds

            // Added users exist only in the new snapshot, so this pass walks newDomain.
            for (var i = 0; i < newDomain.Users.Count; i++)
            {
                var newUserData = newDomain.Users[i];
                if (newUserData.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Independentsoft.Office.Word.Color myFontForeColor;
                    if (newUserData.Enabled == "disabled")
                        myFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    else
                        myFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    Independentsoft.Office.Word.Color originalForeColor = (Independentsoft.Office.Word.Color)myFontForeColor.Clone();
                    var lastLoginIsRed = false;
                    try
                    {
                        var oldLastLogin = DateTime.Parse(newUserData.LastLogin);
                        // Added users are judged against newData.RunDate.
                        var oldRunDate = newData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        // When the login is not stale, the empty else leaves the gray color and
                        // the false flag from initialization.
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                        }
                    }
                    catch (Exception)
                    {
                        myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    // The status label comes from key S48; the cells are colored the same way as
                    // in the deleted pass.
                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    WPar paraUserName = OfficeApiUtil.CreateParagraph(newUserData.UserName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraDisplayName = OfficeApiUtil.CreateParagraph(newUserData.DisplayName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraEnabled = OfficeApiUtil.CreateParagraph(newUserData.Enabled, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, originalForeColor);
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(newUserData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, myFontForeColor);

                    OfficeApiUtil.AddRowToTable(
                        userTable,
                        new WPar[] { paraDiffStatus, paraUserName, paraDisplayName, paraEnabled, paraLastLogin },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    addedModified = true;
                }
            }

            #endregion

            #region Modifieds

            // Changed users produce a new-values row followed immediately by an old-values row.
            for (var i = 0; i < newDomain.Users.Count; i++)
            {
                var newUserData = newDomain.Users[i];
                // The old counterpart is looked up for every new user, before the status check,
                // with IndexOf matching by the User type's equality. oldUserData stays null when
                // no equal user is in the old list.
                User oldUserData = null;
                if (oldDomain.Users.IndexOf(newUserData) >= 0)
                    oldUserData = oldDomain.Users[oldDomain.Users.IndexOf(newUserData)];
                
                if (newUserData.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    Independentsoft.Office.Word.Color nNewFontForeColor;
                    // Each side of the pair takes its gray from its own Enabled value, so a user
                    // who switched between enabled and disabled shows different grays in the two
                    // rows.
                    if (newUserData.Enabled == "disabled")
                        nNewFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    else
                        nNewFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    
                    Independentsoft.Office.Word.Color nOldFontForeColor;
                    if (oldUserData.Enabled == "disabled")
                        nOldFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    else
                        nOldFontForeColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));

                    // This is a working copy for the new row's last-login cell; nNewFontForeColor
                    // itself stays gray for that row's text cells.
                    Independentsoft.Office.Word.Color myFontForeColor = (Independentsoft.Office.Word.Color)nNewFontForeColor.Clone();
                    var lastLoginIsRed = false;
                    try
                    {
                        var oldLastLogin = DateTime.Parse(newUserData.LastLogin);
                        // The new row is judged against newData.RunDate, with the before-2000
                        // fallback.
                        var oldRunDate = newData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                            lastLoginIsRed = true;
                        }
                        else
                        {
                        }
                    }
                    catch (Exception)
                    {
                        myFontForeColor = new Independentsoft.Office.Word.Color("Red");
                        lastLoginIsRed = true;
                    }

                    // The same split applies to the old row: myOldFontForeColor may turn red while
                    // nOldFontForeColor stays gray. The old row's reference date is
                    // oldData.RunDate.
                    Independentsoft.Office.Word.Color myOldFontForeColor = (Independentsoft.Office.Word.Color)nOldFontForeColor.Clone();
                    var oldLastLoginIsRed = false;
                    try
                    {
                        var oldLastLogin = DateTime.Parse(oldUserData.LastLogin);
                        var oldRunDate = oldData.RunDate;
                        if (oldRunDate.Year < 2000)
                            oldRunDate = DateTime.Now;
                        if (oldRunDate > oldLastLogin.AddDays(30))
                        {
                            myOldFontForeColor = new Independentsoft.Office.Word.Color("Red");
                            oldLastLoginIsRed = true;
                        }
                        else
                        {
                        }
                    }
                    catch (Exception)
                    {
                        myOldFontForeColor = new Independentsoft.Office.Word.Color("Red");
                        oldLastLoginIsRed = true;
                    }

                    // first row - new
                    WPar paraDiffStatus = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // The new row's text cells use the new side's gray; only the last-login cell
                    // takes the possibly red color and the flag.
                    WPar paraUserName = OfficeApiUtil.CreateParagraph(newUserData.UserName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nNewFontForeColor);
                    WPar paraDisplayName = OfficeApiUtil.CreateParagraph(newUserData.DisplayName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nNewFontForeColor);
                    WPar paraEnabled = OfficeApiUtil.CreateParagraph(newUserData.Enabled, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nNewFontForeColor);
                    WPar paraLastLogin = OfficeApiUtil.CreateParagraph(newUserData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, lastLoginIsRed, false, myFontForeColor);
                    OfficeApiUtil.AddRowToTable(
                        userTable,
                        new WPar[] { paraDiffStatus, paraUserName, paraDisplayName, paraEnabled, paraLastLogin },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);

                    // second row - old
                    WPar paraDiffStatus1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false);
                    // Every cell of the old row reads from oldUserData, using the old side's gray
                    // and last-login result. Its status label uses key S50.
                    WPar paraUserName1 = OfficeApiUtil.CreateParagraph(oldUserData.UserName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nOldFontForeColor);
                    WPar paraDisplayName1 = OfficeApiUtil.CreateParagraph(oldUserData.DisplayName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nOldFontForeColor);
                    WPar paraEnabled1 = OfficeApiUtil.CreateParagraph(oldUserData.Enabled, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, nOldFontForeColor);
                    WPar paraLastLogin1 = OfficeApiUtil.CreateParagraph(oldUserData.LastLogin, HorizontalAlignmentType.Left, _defaultFontName, 20, oldLastLoginIsRed, false, myOldFontForeColor);
                    OfficeApiUtil.AddRowToTable(
                        userTable,
                        new WPar[] { paraDiffStatus1, paraUserName1, paraDisplayName1, paraEnabled1, paraLastLogin1 },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName,
                        20,
                        false,
                        false,
                        maxFieldCellWidth,
                        ShadingPattern.None);
                    // Set once per changed pair, after both of its rows have been added.
                    addedModified = true;
                }
            }

            #endregion
    
            // With no data rows, AddNoChangeRow receives the column count, 5 here.
            if (!addedModified)
            {
                AddNoChangeRow(userTable, 5);
            }
            else
            {
                // The table is finished as the computer table is: the status column is filled
                // yellow, then the header color is applied to row 0 again.
                OfficeApiUtil.SetColumnColor(userTable, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(userTable, 0, _colorHeaderRowColor);
            }
            // The table is appended to the end of the body, after anything added earlier.
            assessmentDoc.Body.Add(userTable);

        }
    }
}
