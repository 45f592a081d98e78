/*
 * Appends report sections to a Word document: domain user or service-account tables, an older
 * four-column user table, non-AD servers, internet latency and traceroute, external domain WHOIS
 * and MX records, and DNS records. Most methods follow one pattern: create a grid table, add a
 * heading row that repeats on each page and is shaded, add data rows with alternating shading,
 * then add the table to the document body. In summary mode the data row count comes from
 * GetMaxRows with the summary flag and the item count. A closing paragraph then reports the total
 * minus the rows shown. Colour marks risk: stale logins and passwords that are expired or close to
 * expiry are red, duplicate DNS addresses are red, and disabled accounts are light grey.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Independentsoft.Office.Word.Graphic;
using System.Linq;
using static NetworkAssessment.OfficeApiUtil;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
#pragma warning disable CS0169, CS0414, CS1998

        // Export Users to Word doc
        public static void AddUsersTable(WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data, bool forServiceAccounts)
        {
            // Number of data rows to write, taken from either the service-account list or the user
            // list depending on forServiceAccounts; zero or less switches to the "none found"
            // message at the end.
            int userRowCount = 0;

            // GetMaxRows receives the summary flag and the full count, so in summary mode it may
            // return fewer rows than the list holds; the shortfall is reported after the table.
            if (forServiceAccounts) userRowCount = GetMaxRows(onlySummary, domain.ServiceAccounts.Count);
            else userRowCount = GetMaxRows(onlySummary, domain.Users.Count);

            // Only build a table when at least one row will be written; otherwise fall through to
            // the localized "No Users/Service Accounts were found." paragraph.
            if (userRowCount > 0) {

                // Create table
                Table usersTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
                // username,displayname,enabled,lastlogin
                int[] colWidths = new int[] { 18, 18, 10, 18, 18,18 };
                // The header column order here (username, display name, enabled, password last
                // set, password expires, last login) must match the order of the paragraph array
                // passed to AddRowToTable for each data row; the six widths sum to 100.
                Row tableRow = AddRowToTable(usersTable, new string[] { IL8NHelper._getstring(category, "S173", "Username"),
                    IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8NHelper._getstring(category, "S175", "Enabled"),
                    IL8NHelper._getstring(category, "S176", "Password Last Set"),
                    IL8NHelper._getstring(category, "S177", "Password Expires"),
                    IL8NHelper._getstring(category, "S166", "Last Login")},
                HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, colWidths);
                // Fixed 50-twip left and right cell padding, used the same way in every table
                // built here.
                usersTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
                usersTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);

                // Repeat heading row on top of each page
                AddTableHeadingRowRepeat(tableRow);
                // Row index 0 is the header row, so data rows start at index 1 when shading is
                // applied later.
                SetRowColor(usersTable, 0, _colorHeaderRowColor);

                // Set when the domain's maximum password age is a negative TimeSpan; the Password
                // Expires column then shows "<never>" for every user who has expiry on, even if a
                // fine-grained setting below matched.
                bool maxpwdage_notset = false;
                
                // Decides the sign by the leading minus in TimeSpan.ToString(), which only appears
                // for negative spans.
                if (domain.MaxPwdAge.ToString().StartsWith("-")) maxpwdage_notset = true;


                // Index i reads from the same list chosen above, so userRowCount must not exceed
                // that list's count.
                for (int i = 0; i < userRowCount; i++) {
                    // Populate users table
                    User user = null;
                    if (forServiceAccounts) user = domain.ServiceAccounts[i];
                    else user = domain.Users[i];

                    // Disabled accounts (Enabled exactly equal to "disabled") are drawn in a
                    // lighter grey (153,153,153) and never get the red or bold warnings; other
                    // accounts use a darker grey (89,89,89).
                    Independentsoft.Office.Word.Color fontColor;
                    if (user.Enabled == "disabled") {
                        fontColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                    } else {
                        fontColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    }


                    // Cells are built in a different order than they are placed in the row; the
                    // row array at the end puts them back into header order.
                    Paragraph userNameField = CreateParagraph(user.UserName, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    Paragraph displayNameField = CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    Paragraph enabledField = CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    Paragraph lastLoginField = new Paragraph();
                    Paragraph passwordLastSetField = CreateParagraph(user.PwdLastSet, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    Paragraph passwordExpiresField = new Paragraph();


                    // lastLoginColor and bold start from the row's normal style and are later
                    // reused for the Password Expires cell, so both cells share these two
                    // variables.
                    Independentsoft.Office.Word.Color lastLoginColor = fontColor;
                    bool bold = false;
                    // A last login is stale when the run date is more than 30 days after it; for
                    // example a login on day 0 and a run on day 31 gives red bold text, while a
                    // run on day 30 does not.
                    try {
                        DateTime lastLogon = user.GetBestLastLogin();

                        DateTime rptrunDate = data.RunDate;
                        // A run date before the year 2000 is treated as unset, and the current
                        // time is used instead; the same rule is repeated for password expiry.
                        if (rptrunDate.Year < 2000) rptrunDate = DateTime.Now;

                        if (rptrunDate > lastLogon.AddDays(30)) {
                            lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                            bold = true;
                        }
                    }
                    catch (Exception) {
                        // If GetBestLastLogin throws, the login is treated like a stale one and
                        // shown red and bold.
                        lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                        bold = true;
                    }

                    // Disabled users keep the plain grey style even when their login is stale;
                    // only enabled users get the warning colour and weight.
                    if (user.Enabled == "disabled") {
                        lastLoginField = CreateParagraph(user.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    }
                    else {
                        lastLoginField = CreateParagraph(user.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, lastLoginColor);
                    }

                    // Expiry is computed only when PwdExpires holds "true" in any letter case;
                    // null or any other value gives a plain "<never>" cell.
                    if (user.PwdExpires != null && user.PwdExpires.ToLower() == "true") {
  
                        string pwdExpStr = "";
                        DateTime pwdExp = default(DateTime);

                        // Starts from the domain-wide maximum password age; a matching
                        // fine-grained setting below replaces it.
                        TimeSpan ts = domain.MaxPwdAge;


                        // Takes the first password setting whose appliesTo contains the user's
                        // distinguished name; any parse or lookup failure leaves the domain value
                        // in place.
                        try {
                            // we need to determine if a fine-grained password setting for the user
                            // exists and if so, use that value.  we'll put that value into an object
                            // called ts that we can compare below just like the one we got from the domain
                            foreach (PasswordSetting setting in domain.passwordSettings) {
                                if (setting.appliesTo.Contains(user.distinguishedname)) {
                                    // maximumpasswordage is read as a tick count and negated, so a
                                    // stored value of -864000000000 (minus one day in ticks) gives
                                    // a span of plus one day that is added to PwdLastSet.
                                    long theAge = long.Parse(setting.maximumpasswordage);
                                    ts = new TimeSpan(theAge);
                                    ts = -ts;
                                    break;
                                }
                            }
                        }
                        catch { /* don't worry if this fails */ }

                        // A negative domain maximum age means no expiry date is computed; the cell
                        // reads "<never>" in red.
                        if (maxpwdage_notset) {
                            pwdExpStr = IL8NHelper._getstring(category, "S178", "<never>");
                            lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                        }
                        else {
                            try {

                                // Expiry is the parsed PwdLastSet plus the chosen span; if
                                // PwdLastSet cannot be parsed the catch below shows "<never>" in
                                // red.
                                pwdExp = System.DateTime.Parse(user.PwdLastSet).Add(ts);

                                DateTime rptrunDate = data.RunDate;
                                if (rptrunDate.Year < 2000) rptrunDate = DateTime.Now;

                                // TimeSpan.Days truncates toward zero, so an expiry 36 hours in
                                // the past gives -1 (red, bold), but one 12 hours in the past
                                // gives 0 and lands in the under-7-days branch (red, not bold).
                                if ((pwdExp.Subtract(rptrunDate).Days) < 0) {
                                    lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                                    bold = true;
                                }
                                else if ((pwdExp.Subtract(rptrunDate).Days) < 7) {
                                    // Expires within the next week: red, while bold keeps whatever
                                    // the last-login check set.
                                    lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                                }
                                else {
                                    // More than a week left resets the colour to the row's normal
                                    // grey, but bold still holds the value from the last-login
                                    // check.
                                    lastLoginColor = fontColor;
                                }
                          
                                // Uses DateTime.ToString() with the current culture's default
                                // format.
                                pwdExpStr = pwdExp.ToString();
                            }
                            catch (Exception) {
                                pwdExpStr = IL8NHelper._getstring(category, "S178", "<never>");
                                lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                            }
                        }

                        // As with last login, disabled users get the plain style regardless of the
                        // expiry result.
                        if (user.Enabled == "disabled") {
                            passwordExpiresField = CreateParagraph(pwdExpStr ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                        }
                        else {
                            passwordExpiresField = CreateParagraph(pwdExpStr ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, bold, false, lastLoginColor);
                        }
                    }
                    else {
                        passwordExpiresField = CreateParagraph(IL8NHelper._getstring(category, "S178", "<never>"),
                            HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, fontColor);
                    }
                    
                    // Paragraph order here matches the header: last login moves to the end, after
                    // the two password columns.
                    Row row3 = AddRowToTable(usersTable, new Paragraph[] { userNameField, displayNameField, enabledField, passwordLastSetField, passwordExpiresField, lastLoginField },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                        _defaultFontName, 22, false, false, colWidths);


                    // Odd i gives table row i+1 because the header occupies row 0, so the second,
                    // fourth and later data rows get the pale yellow (255,255,220) shading.
                    if ((i % 2) == 1) {
                        SetRowColor(usersTable, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));
                    }
                }

                
                // The table is added to the body before the summary note so the note appears below
                // it.
                assessmentDoc.Body.Add(usersTable);

                if (onlySummary) {
                    // Items left out of the summary: the full list count minus the rows written,
                    // e.g. 120 users with 25 rows shown gives 95.
                    int zu = ((forServiceAccounts ? domain.ServiceAccounts.Count : domain.Users.Count) - userRowCount);
                    string stype = IL8NHelper._getstring(category, "S135", "User");
                    if (forServiceAccounts) stype = IL8NHelper._getstring(category, "S121", "Service Account");

                    // The sentence is built from the count, a localized "additional", the singular
                    // type name with HasS(zu) appended, and a localized "with Full Report."
                    // closing.
                    OfficeApiUtil.AddParagraph(assessmentDoc, zu.ToString() + " " + IL8NHelper._getstring(category, "S137", "additional") + 
                        " " + stype + HasS(zu) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), 
                        HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                }
            }
            else {

                // Plural labels are used only in the "none found" message.
                string stypePlural = IL8NHelper._getstring(category, "S17", "Users");
                if (forServiceAccounts) stypePlural = IL8NHelper._getstring(category, "S19", "Service Accounts");

                // Print Message
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S11", "No") + " " + stypePlural + " " + 
                    IL8NHelper._getstring(category, "S117", "were found."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }

        }

        // OLD
        public static void AddUsersTableOld(WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data)
        {
            // Create table
            Table usersTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
            // Four equal columns with no password columns; this table has no header row shading.
            int[] colWidths = new int[] { 25, 25, 25, 25 };
            Row tableRow = AddRowToTable(usersTable, new string[] { IL8NHelper._getstring(category, "S173", "Username"),
                IL8NHelper._getstring(category, "S174", "Display Name"),
                IL8NHelper._getstring(category, "S175", "Enabled"),
                IL8NHelper._getstring(category, "S166", "Last Login")},
        HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, colWidths);
            usersTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
            usersTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);

            // Repeat heading row on top of each page
            AddTableHeadingRowRepeat(tableRow);

            // The row count is computed after the header is in place and always comes from the
            // user list.
            int userRowCount = GetMaxRows(onlySummary, domain.Users.Count);
            for (int i = 0; i < userRowCount; i++)
            {
                // Populate users table
                User user = domain.Users[i];

                // Same grey scheme as the newer table: lighter for disabled, darker otherwise.
                Independentsoft.Office.Word.Color fontColor;
                if (user.Enabled == "disabled")
                {
                    fontColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
                }
                else
                {
                    fontColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
                }
                // Cells here use size 20 rather than the 22 used in the newer table.
                Paragraph userNameField = CreateParagraph(user.UserName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, fontColor);
                Paragraph displayNameField = CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, fontColor);
                Paragraph enabledField = CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, fontColor);
                Paragraph lastLoginField = new Paragraph();

                // Starts from a clone of the row colour so later reassignment does not share the
                // same colour object.
                Independentsoft.Office.Word.Color lastLoginColor = fontColor.Clone();
                bool bold = false;
                try
                {
                    // LastLogin is parsed directly as text; a parse failure lands in the catch and
                    // marks the cell red and bold.
                    DateTime lastLogon = DateTime.Parse(user.LastLogin);
                    DateTime rptrunDate = data.RunDate;
                    if (rptrunDate.Year < 2000) rptrunDate = DateTime.Now;

                    // Same 30-day rule as the newer table.
                    if (rptrunDate > lastLogon.AddDays(30))
                    {
                        lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                        bold = true;
                    }
                }
                catch (Exception)
                {
                    lastLoginColor = new Independentsoft.Office.Word.Color("Red");
                    bold = true;
                }
                // Unlike the newer table, disabled users also get the red or bold warning here.
                lastLoginField = CreateParagraph(user.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 20, bold, false, lastLoginColor);

                // The alignment array has six entries while only four paragraphs are passed.
                Row row3 = AddRowToTable(usersTable, new Paragraph[] { userNameField, displayNameField, enabledField, lastLoginField },
                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, colWidths);

                if ((i % 2) == 1)
                {
                    // Shading is applied to table row i, counting the header as row 0.
                    SetRowColor(usersTable, i, System.Drawing.Color.FromArgb(255, 255, 220));
                }
            }
            assessmentDoc.Body.Add(usersTable);

            if (onlySummary)
            {
                // Count of users left out of the summary: total users minus rows written.
                int rem = (domain.Users.Count - userRowCount);
                OfficeApiUtil.AddParagraph(assessmentDoc, rem.ToString() + " " + IL8NHelper._getstring(category, "S179", "additional User") + HasS(rem) + 
                    " " + IL8NHelper._getstring(category, "S157","with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        // Export Non-AD Servers to Word doc.
        public static void AddNonActiveDirectoryServersTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            // Create Table
            Table nonActiveDirectoryServersTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
            // Four columns: IP, name, listening ports and device type; the widths sum to 100.
            int[] colWidths = new int[] { 14, 25, 25, 36 };
            Row row1 = AddRowToTable(nonActiveDirectoryServersTable, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"), 
                IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S184", "Listening Port(s)"), 
                IL8NHelper._getstring(category, "S185", "Device Type") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
            nonActiveDirectoryServersTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
            nonActiveDirectoryServersTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
            // The table is set to span the full page width.
            nonActiveDirectoryServersTable.Width = new Width(TableWidthUnit.Pct, 100);

            // Repeat heading row on top of each page
            AddTableHeadingRowRepeat(row1);
            SetRowColor(nonActiveDirectoryServersTable, 0, _colorHeaderRowColor);
            // Populate Non-AD Servers table.
            List<ScanRecord> xdevices = networkAssessment.GetNonAdDevices();
            // The row limit is based on the full list returned by GetNonAdDevices, before the
            // NonAd filter below is applied.
            int maxDeviceCount = GetMaxRows(onlySummary, xdevices.Count);
            // 1-based count of data rows written; it also serves as the table row index because
            // the header is row 0.
            int maxDeviceCountIndex = 1;
            foreach (ScanRecord record in xdevices)
            {
                // Records whose NonAd text is exactly "False" are skipped and do not use up a row
                // or change the index.
                if (record.NonAd == "False") continue;
                // Stop once the written-row count would exceed the limit, e.g. a limit of 10 stops
                // before the eleventh written row.
                if (maxDeviceCountIndex > maxDeviceCount)
                {
                    break;
                }

               
                // The name column stays blank when the hostname is empty or simply repeats the IP
                // address.
                string devName = "";
                try
                {
                    if (!string.IsNullOrEmpty(record.Hostname) && record.Hostname != record.Ip)
                        devName = record.Hostname;
                }
                catch { }


                string listeningPortsCell = string.Empty;
                // Protocol values below 2 use GetListeningStatus; 2 and above use
                // GetPortListeningStatus for the ports cell.
                if (networkAssessment.Protocol < 2)
                {
                    listeningPortsCell = record.GetListeningStatus();
                }
                else
                {
                    listeningPortsCell = record.GetPortListeningStatus();
                }

                // Device type text comes from the model's classification of the record.
                string distype = networkAssessment.GetGlobalSystemType(record);


                Row row3 = AddRowToTable(nonActiveDirectoryServersTable, new string[] { record.Ip, devName, listeningPortsCell, distype },
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
                // Even counts shade the second, fourth and later data rows, which match table rows
                // 2, 4 and so on.
                if ((maxDeviceCountIndex % 2) == 0)
                {
                    SetRowColor(nonActiveDirectoryServersTable, maxDeviceCountIndex, System.Drawing.Color.FromArgb(255, 255, 220));
                }
                maxDeviceCountIndex++;
            }

            // After all rows exist, the first column (IP address) is given a fixed width of 1800
            // via SetColumnWidthPoints.
            SetColumnWidthPoints(nonActiveDirectoryServersTable, 0, 1800);

            // Add table to report
            assessmentDoc.Body.Add(nonActiveDirectoryServersTable);

            if (onlySummary)
            {
                // The remaining count uses GetNonAdServerCount, not the filtered list size, minus
                // the row limit.
                int remainingDevices = networkAssessment.GetNonAdServerCount() - maxDeviceCount;
                OfficeApiUtil.AddParagraph(assessmentDoc, remainingDevices.ToString() + " " + IL8NHelper._getstring(category, "S186",
                    "additional Non-AD Server") + HasS(remainingDevices) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        // Export Internet Information to Word doc.
        public static void AddInternetTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            // A single-column table whose one data cell holds the whole latency and traceroute
            // text; onlySummary is not consulted.
            Table internetTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
            int[] colWidths = new int[] { 100 };
            // The heading row is built from a one-element label array with width 100.
            Row row1 = AddRowToTable(internetTable, new string[] { IL8NHelper._getstring(category, "S61", "Internet Access") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
            internetTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
            internetTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
            // Full page width, as in the other tables.
            internetTable.Width = new Width(TableWidthUnit.Pct, 100);

            // Repeat heading row on top of each page
           
            AddTableHeadingRowRepeat(row1);
            // Only the heading row is shaded; there is one data row and no alternating shading.
            SetRowColor(internetTable, 0, _colorHeaderRowColor);

            // Populate internet table.
            InternetAccess internetAccess = networkAssessment.InternetAccess;

            // One cell collects every paragraph, so all content sits in the single data row added
            // at the end.
            Cell current = new Cell();
            current.Add(CreateParagraph(IL8NHelper._getstring(category, "S187", "Latency Tests") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
            // Latency lines show the model's millisecond values for the two sites, indented with
            // six spaces.
            current.Add(CreateParagraph("      "  + IL8NHelper._getstring(category, "S188", "Retrieval time for Google.com") + ": " + internetAccess.MsToGoogle + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            current.Add(CreateParagraph("      "  + IL8NHelper._getstring(category, "S190", "Retrieval time for Yahoo.com") + ": " + internetAccess.MsToYahoo + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            // Two empty paragraphs separate the latency block from the traceroute heading.
            OfficeApiUtil.AddEmptyParagraph(current);
            OfficeApiUtil.AddEmptyParagraph(current);
            // Traceroute heading in bold, like the latency heading above it.
            current.Add(CreateParagraph(IL8NHelper._getstring(category, "S191", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));

            // Each Run from GetRuns goes into its own paragraph, so each appears on its own line
            // inside the cell.
            foreach (Run value in GetRuns(internetAccess.TracerouteToGoogle))
            {
                Paragraph wrappedRun = new Paragraph();
                wrappedRun.Add(value);
                current.Add(wrappedRun);
            }
            // The row is built by hand, not with AddRowToTable, so it holds exactly this one
            // multi-paragraph cell.
            Row tableRow = new Row();
            tableRow.Add(current);
            internetTable.Add(tableRow);

            // Add table to report
            assessmentDoc.Body.Add(internetTable);
        }

        
        // Export External Domains to Word doc.
        public static void AddExternalDomainsTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment)
        {
            // With no external domains nothing is written, not even a heading or message.
            if (networkAssessment.ExternalDomains.Count < 1)
            {
                return;
            }
            // Tracks the first pass so the blank separator paragraph goes only between domains,
            // never before the first.
            bool firstDomain = true;
            foreach (ExternalDomain externalDomain in networkAssessment.ExternalDomains)
            {
                // We will add a paragraph break after each domain except the first domain.
                if (!firstDomain)
                {
                    // An empty paragraph acts as the spacer between one domain's tables and the
                    // next domain's title.
                    OfficeApiUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                }
                firstDomain = false;

                // Add the external domain name as a title.
                OfficeApiUtil.AddParagraph(assessmentDoc, externalDomain.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, true, false);

                // Add a table for Whois.
                Table whoisTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
                // colWidths and row1 are reused later for the MX table of the same domain.
                int[] colWidths = new int[] { 100 };
                Row row1 = AddRowToTable(whoisTable, new string[] { IL8NHelper._getstring(category, "S192", "WHOIS Record") },
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
                whoisTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
                whoisTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
                whoisTable.Width = new Width(TableWidthUnit.Pct, 100);

                // Repeat heading row on top of each page
                AddTableHeadingRowRepeat(row1);
                // Header shading for the WHOIS table, row 0.
                SetRowColor(whoisTable, 0, _colorHeaderRowColor);
                string whois = externalDomain.Whois;
                // Summary mode keeps only the first 300 characters of the WHOIS text, before
                // boilerplate removal, so markers past that point are not found.
                if (onlySummary && whois != null && whois.Length > 300)
                {
                    whois = whois.Substring(0, 300);
                }

                // strip boilerplate
                string cleanedWhois = string.Empty;
                if (whois != null) {

                    // Both markers are searched with ordinal-sensitive IndexOf; -1 means not
                    // found.
                    int tou = whois.IndexOf("TERMS OF USE:");
                    int regis = whois.IndexOf("Registrant:");

                    cleanedWhois = whois;
                    // Removal only happens when both markers are found after position 0: e.g.
                    // "TERMS OF USE:" at 500 and "Registrant:" at 900 keeps characters 0 to 499,
                    // then everything from 900 to the end.
                    if (tou > 0 && regis > 0) {
                        cleanedWhois = whois.Substring(0, tou) + whois.Substring(regis);
                    }
                }

                // A null WHOIS leaves cleanedWhois empty, and that empty text is still passed to
                // GetRuns.
                Cell currentCell = new Cell();
                foreach (Run currentCellText in GetRuns(cleanedWhois))
                {
                    Paragraph wrappedRun = new Paragraph();
                    wrappedRun.Add(currentCellText);
                    currentCell.Add(wrappedRun);
                }
                Row whoisRow = new Row();
                whoisRow.Add(currentCell);
                whoisTable.Add(whoisRow);

                // Add table to report
                assessmentDoc.Body.Add(whoisTable);
                // An empty paragraph follows the WHOIS table, before any summary note and before
                // the MX table.
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
                if (onlySummary)
                {
                    // In summary mode a fixed note is shown instead of a count, since WHOIS was
                    // trimmed by characters, not rows.
                    OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S193", "Complete information available with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
                }

                // Add a table for MxRecords.
                Table mxRecordsTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
                // Two equal columns: "host(preference)" and TTL.
                colWidths = new int[] { 50, 50 };
                row1 = AddRowToTable(mxRecordsTable, new string[] { IL8NHelper._getstring(category, "S194", "MXMailServer(Preference)"), "TTL" },
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
                mxRecordsTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
                mxRecordsTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
                mxRecordsTable.Width = new Width(TableWidthUnit.Pct, 100);

                // Repeat heading row on top of each page
                AddTableHeadingRowRepeat(row1);
                SetRowColor(mxRecordsTable, 0, _colorHeaderRowColor);
                // Row count for MX records is computed per domain from that domain's record list.
                int maxRows = GetMaxRows(onlySummary, externalDomain.MxRecords.Count);
                for (int i = 0; i < maxRows; i++)
                {
                    DnsRecord xmrec = externalDomain.MxRecords[i];
                    // Host and preference are joined as "host(pref)", e.g. a record with
                    // preference 10 reads "mail.example(10)".
                    row1 = AddRowToTable(mxRecordsTable, new string[] { xmrec.Hostname + "(" + xmrec.Preference + ")", xmrec.Ttl },
                        HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, colWidths);
                    // Odd i shades table row i+1, skipping the header at row 0.
                    if ((i % 2) == 1)
                    {
                        SetRowColor(mxRecordsTable, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));
                    }
                }
                // Add table to report
                assessmentDoc.Body.Add(mxRecordsTable);

                if (onlySummary)
                {
                    // MX records left out of the summary: the domain's MX count minus the rows
                    // written.
                    int remaining = (externalDomain.MxRecords.Count - maxRows);
                    OfficeApiUtil.AddParagraph(assessmentDoc, remaining.ToString() + " " + IL8NHelper._getstring(category, "S196", "additional MX Record")
                        + HasS(remaining) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName,
                        20, false, true);
                }
            }
        }

        // Export DNS to Word doc.
        public static void AddDnsTable(WordDocument assessmentDoc, bool onlySummary, Domain domain)
        {
            Table dnsTable = new Table(StandardBorderStyle.Grid1Light_Accent1);
            // Two columns: a narrow IP column and a wide hostname column; autofit layout is set
            // below.
            int[] colWidths = new int[] { 22, 78 };
            Row dnsTableHeadingsRow = AddRowToTable(dnsTable, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S197", "Hostname") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colWidths);
            dnsTable.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
            dnsTable.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
            dnsTable.Width = new Width(TableWidthUnit.Pct, 100);
            dnsTable.Layout = TableLayout.Autofit;

            // Repeat heading row on top of each page
            AddTableHeadingRowRepeat(dnsTableHeadingsRow);
            SetRowColor(dnsTable, 0, _colorHeaderRowColor);

            DnsRecordComparerByIp dnsComparer = new DnsRecordComparerByIp();
            // List.Sort reorders domain.DnsRecords in place, so records sharing an IP sit next to
            // each other and the caller's list stays sorted afterwards.
            domain.DnsRecords.Sort(dnsComparer);
            int maxDnsCount = GetMaxRows(onlySummary, domain.DnsRecords.Count);
            // lastIp starts empty so the first record only matches on its next neighbour.
            string lastIp = "";
            // 1-based data row counter, used as the table row index for shading because the header
            // is row 0.
            int outcountr = 1;
            for (int i = 0; i < maxDnsCount; i++)
            {
                DnsRecord record = domain.DnsRecords[i];
                string nextIp = "";
                // On the last record the index is past the end; the exception is swallowed and
                // nextIp stays empty. The next record is read even when it lies beyond the summary
                // limit.
                try { nextIp = domain.DnsRecords[i + 1].Ip; } catch { }

                Paragraph ipCell = new Paragraph();
                Paragraph hostnameCell = new Paragraph();
                // A record is red when its IP equals the previous or the next record's IP, so with
                // IPs A, A, B both A rows are red and B is normal; red rows also use size 20
                // instead of 22.
                if (record.Ip == lastIp || record.Ip == nextIp)
                {
                    ipCell = CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red"));
                    hostnameCell = CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red"));
                }
                else
                {
                    ipCell = CreateParagraph(record.Ip, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                    hostnameCell = CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                }
                // Each row gets two explicit paragraphs, so the size 22 passed here does not
                // replace the smaller red text.
                AddRowToTable(dnsTable, new Paragraph[] { ipCell, hostnameCell }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, colWidths);

                // Even counts shade the second, fourth and later data rows.
                if ((outcountr % 2) == 0)
                {
                    SetRowColor(dnsTable, (outcountr), System.Drawing.Color.FromArgb(255, 255, 220));
                }
                outcountr++;
                // Remember this IP so the next record can tell if it shares it.
                lastIp = record.Ip;
            }

            // Fixes the IP column (index 0) to 2880 via SetColumnWidthPoints once all rows exist.
            SetColumnWidthPoints(dnsTable, 0, 2880);

            // Add table to report
            assessmentDoc.Body.Add(dnsTable);

            if (onlySummary)
            {
                // DNS records left out of the summary: the total minus the rows written.
                int remaining = (domain.DnsRecords.Count - maxDnsCount);
                OfficeApiUtil.AddParagraph(assessmentDoc, remaining.ToString() + " " + IL8NHelper._getstring(category, "S198", "additional DNS Record") + HasS(remaining) + " " +
                    IL8NHelper._getstring(category, "S157","with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }
        }
}
