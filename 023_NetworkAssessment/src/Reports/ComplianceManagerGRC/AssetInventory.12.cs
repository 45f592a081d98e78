/*
 * Builds per-domain worksheets of macOS and Linux local accounts and groups, plus Azure AD
 * organization and domain sheets, for the asset inventory workbook. The four local-account methods
 * share one pattern. Each fetches rows for a domain and returns without adding a sheet when there
 * are none. Otherwise it writes a localized header row, groups rows by computer id in ascending
 * order, writes each computer's rows with an empty column A, puts the computer name in the block's
 * first row and merges column A across the block. Alternating formats shade whole computer blocks
 * rather than single rows. The two cloud methods write cells directly through the worksheet
 * indexer, which takes column then row, and fill them from helper methods that populate lists or
 * dictionaries passed by reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.macos;
using NetworkAssessment.linux;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        /// <summary>
        /// Writes the macOS accounts sheet for one domain, one row per local account. Date columns
        /// are formatted through reportStyle, and each account's group list is looked up
        /// separately.
        /// </summary>
        private static void MacAccounts(
            Independentsoft.Office.Spreadsheet.Workbook book,
            SQLite.Data.AssessmentData data,
            SQLite.Data.SqlDomain domain,
            style.IReportStyle reportStyle)
        {
            // The sheet name is the localized title, a hyphen and the domain's short name. The
            // sheet only reaches the workbook at the end, so the early return below leaves the
            // book unchanged.
            var sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S678", "MacOS Accounts") + "-" + Utility.GetComputerShortName(domain.name));
            var currentRow = 1;
            var accounts = data.GetMacUsersForDomain(domain.id);

            // No accounts means no sheet at all, not an empty sheet with just headers.
            if (!accounts.Any()) return;

            var values = new[]
            {
                    IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
                    IL8N.IL8NHelper._getstring(category, "S443", "Account Name"),
                    IL8N.IL8NHelper._getstring(category, "S16", "Disabled"),
                    IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S676", "Shell Path"),
                    IL8N.IL8NHelper._getstring(category, "S176", "Password Last Set"),
                    IL8N.IL8NHelper._getstring(category, "S450", "Last Logon"),
                    IL8N.IL8NHelper._getstring(category, "S677", "UID"),
                IL8N.IL8NHelper._getstring(category, "S449", "Groups")
            };
            // Row 1 holds the nine headers; currentRow is 2 afterwards, where data starts.
            AddToSheet(ref sheet, currentRow++, values, _formatHeader);
            // Grouping by ComputerId and ordering by key keeps every computer's accounts
            // contiguous, which the column A merge below depends on.
            var groupedAccounts = accounts.GroupBy(acc => acc.ComputerId);
            bool alt = false;
            foreach (var group in groupedAccounts.OrderBy(g => g.Key))
            {
                // First row of this computer's block; the name is written here and the merge
                // starts here.
                var computerStart = currentRow;
                var computerName = data.GetComputerName(group.Key);
                // The format flips per computer, not per account, so all rows of one computer
                // share a shade and neighbouring computers differ.
                var fontFormat = alt ? _formatAlt : _formatLeft;
                alt = !alt;
                foreach (var account in group)
                {
                    // null is passed as the second argument to the report style's formatter, which
                    // formats the date with time and converts its time zone.
                    var passwordLastSetTime = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(account.PasswordLastSetTime, null);
                    var lastLogin = account.LastLogin;
                    // An empty or missing last login is shown as the localized "<never>" text.
                    if (string.IsNullOrEmpty(lastLogin))
                    {
                        lastLogin = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
                    }
                    // One query per account. Group display names are joined with ", ", giving an
                    // empty string when the user has no groups.
                    var groups = string.Join(", ", data.GetMacGroupsForUser(account.UserName, account.ComputerId).Select(g => g.GroupRealName));
                    // The column header is "Disabled", so the Enabled flag is inverted before
                    // becoming "True" or "False".
                    var disabled = (!account.Enabled).ToString();


                    // Column A stays blank here; the computer name is filled in once for the whole
                    // block after the inner loop.
                    var accountValues = new[]
                    {
                            "", // Computer name placeholder
                            account.UserName,
                            disabled,
                            account.RealName,
                            account.ShellPath,
                            passwordLastSetTime,
                            lastLogin,
                            account.UID.ToString(),
                        groups
                    };
                    AddToSheet(ref sheet, currentRow++, accountValues, fontFormat);
                }
                // Writes the computer name into column A of the block's first row, using the same
                // format as its accounts.
                AddToSheet(ref sheet, computerStart, new[] { computerName }, fontFormat);

                // currentRow is one past the block's last row, so a computer with three accounts
                // starting at row 2 merges "A2:A4". A one-account block becomes a single-cell
                // range such as "A5:A5".
                var merge = new MergedCell("A" + computerStart + ":A" + (currentRow - 1));
                sheet.MergedCells.Add(merge);
            }

            // Widths map one to one onto the nine columns; the first is widest because it holds
            // computer names.
            SetColumnWidths(
                ref sheet,
                new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 },
                new int[] { 40, 25, 15, 25, 25, 25, 25, 15, 30 }
            );

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes the macOS groups sheet for one domain with the same per-computer block layout as
        /// MacAccounts. Members come from each group row, with no extra lookup.
        /// </summary>
        private static void MacGroups(
            Independentsoft.Office.Spreadsheet.Workbook book,
            SQLite.Data.AssessmentData data,
            SQLite.Data.SqlDomain domain)
        {
            var sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S679", "MacOS Groups") + "-" + Utility.GetComputerShortName(domain.name));
            var currentRow = 1;
            var groups = data.GetMacGroupsForDomain(domain.id);

            // No sheet is added when the domain has no macOS groups.
            if (!groups.Any()) return;

            var values = new[]
            {
                    IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
                    IL8N.IL8NHelper._getstring(category, "S44", "Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S680", "GroupID"),
                IL8N.IL8NHelper._getstring(category, "S43", "Members")
            };
            AddToSheet(ref sheet, currentRow++, values, _formatHeader);
            // Grouped by computer id in ascending order so each computer's groups form one
            // contiguous block for the column A merge.
            var groupedGroups = groups.GroupBy(ug => ug.ComputerId);
            bool alt = false;
            foreach (var group in groupedGroups.OrderBy(g => g.Key))
            {
                var computerStart = currentRow;
                var computerName = data.GetComputerName(group.Key);
                var fontFormat = alt ? _formatAlt : _formatLeft;
                alt = !alt;
                foreach (var grp in group)
                {
                    // Members are joined with ", " into one cell; unlike in LinuxGroups, this text
                    // is not cut to a length limit.
                    var grpValues = new[]
                    {
                            "", // Computer name placeholder
                            grp.GroupName,
                            grp.GroupRealName,
                            grp.GroupId.ToString(),
                            string.Join(", ", grp.Members)
                        };
                    AddToSheet(ref sheet, currentRow++, grpValues, fontFormat);
                }
                AddToSheet(ref sheet, computerStart, new[] { computerName }, fontFormat);

                // Merges column A from the block's first row to its last; currentRow has already
                // moved past the last group row.
                var merge = new MergedCell("A" + computerStart + ":A" + (currentRow - 1));
                sheet.MergedCells.Add(merge);
            }

            SetColumnWidths(
                ref sheet,
                new int[] { 1, 2, 3, 4, 5 },
                new int[] { 40, 25, 25, 15, 40 }
            );

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes the Linux accounts sheet for one domain. Unlike the macOS sheet, it builds
        /// StringOrInt cells so the three password-age day counts go in as numbers, and it passes
        /// both a text and an integer format for each block.
        /// </summary>
        public static void LinuxAccounts(
                       Independentsoft.Office.Spreadsheet.Workbook book,
                       SQLite.Data.AssessmentData data,
                       SQLite.Data.SqlDomain domain)
        {
            var sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S688005", "Linux Accounts") + "-" + Utility.GetComputerShortName(domain.name));
            var currentRow = 1;
            var accounts = data.GetLinuxUsersForDomain(domain.id);

            // No sheet is added when the domain has no Linux users.
            if (!accounts.Any()) return;


            var values = new[]
            {
                    IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
                    IL8N.IL8NHelper._getstring(category, "S443", "Account Name"),
                    IL8N.IL8NHelper._getstring(category, "S13", "Enabled"),
                    IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S176", "Password Last Set"),
                    IL8N.IL8NHelper._getstring(category, "S688000", "Account Expires"),
                    IL8N.IL8NHelper._getstring(category, "S688001", "Min Days Between Password Change"),
                    IL8N.IL8NHelper._getstring(category, "S688002", "Max Days Between Password Change"),
                    IL8N.IL8NHelper._getstring(category, "S688003", "Number of Days Before Password Change Warning"),
                    IL8N.IL8NHelper._getstring(category, "S450", "Last Logon"),
                    IL8N.IL8NHelper._getstring(category, "S688004", "GECOS"),
                IL8N.IL8NHelper._getstring(category, "S449", "Groups")
            };
            AddToSheet(ref sheet, currentRow++, values, _formatHeader);
            var groupedAccounts = accounts.GroupBy(acc => acc.ComputerId);
            bool alt = false;
            foreach (var group in groupedAccounts.OrderBy(g => g.Key))
            {
                var computerStart = currentRow;
                var computerName = data.GetComputerName(group.Key);
                var fontFormat = alt ? _formatAlt : _formatLeft;
                // The integer format alternates in step with the text format so numeric cells
                // share their block's shading.
                var formatInt = alt ? _intFormatAlt : _intFormatLeft;
                alt = !alt;
                foreach (var account in group)
                {
                    // Dates are shown as stored text; empty values and the literal "never" become
                    // the localized "<never>".
                    var passwordLastSetTime = GetTranslatedNeverString(account.PasswordLastSetDate);
                    var accountExpires = GetTranslatedNeverString(account.AccountExpires);
                    var lastLogin = GetTranslatedNeverString(account.LastLogin);

                    // Group names for this user on this computer, joined with ", "; this is one
                    // query per account.
                    var groups = string.Join(", ", data.GetLinuxGroupsForUser(account.UserName, account.ComputerId).Select(g => g.GroupName));
                    // Shown as is under the "Enabled" header, unlike the macOS sheet, which
                    // inverts the flag for its "Disabled" column.
                    var strEnabled = account.Enabled.ToString();


                    // The day counts use the constructor that takes an empty string, an int and a
                    // flag, so these three columns carry integers rather than text.
                    var accountValues = new[]
                    {
                            new global::NetworkAssessment.Util.StringOrInt(""), // Computer name placeholder
                            new global::NetworkAssessment.Util.StringOrInt(account.UserName),
                            new global::NetworkAssessment.Util.StringOrInt(strEnabled),
                            new global::NetworkAssessment.Util.StringOrInt(account.DisplayName),
                            new global::NetworkAssessment.Util.StringOrInt(passwordLastSetTime),
                            new global::NetworkAssessment.Util.StringOrInt(accountExpires),
                            new global::NetworkAssessment.Util.StringOrInt("", account.MinDaysBetweenPasswordChange, false),
                            new global::NetworkAssessment.Util.StringOrInt("", account.MaxDaysBetweenPasswordChange, false),
                            new global::NetworkAssessment.Util.StringOrInt("", account.NumDaysWarningBeforePasswordChange, false),
                            new global::NetworkAssessment.Util.StringOrInt(lastLogin),
                            new global::NetworkAssessment.Util.StringOrInt(account.Gecos),
                        new global::NetworkAssessment.Util.StringOrInt(groups)
                    };
                    // This AddToSheet is the StringOrInt version, which receives the text format,
                    // the integer format and _formatWingdings. The plain overload is still used
                    // below for the computer name.
                    global::NetworkAssessment.Util.StringOrInt.AddToSheet(ref sheet, currentRow++, accountValues, fontFormat, formatInt, _formatWingdings);
                }
                AddToSheet(ref sheet, computerStart, new[] { computerName }, fontFormat);

                // Same block merge as the other sheets; for example, five accounts in rows 2 to 6
                // give "A2:A6".
                var merge = new MergedCell("A" + computerStart + ":A" + (currentRow - 1));
                sheet.MergedCells.Add(merge);
            }

            // Twelve widths for the twelve header columns.
            SetColumnWidths(
                ref sheet,
                new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
                new int[] { 40, 15, 15, 15, 15, 15, 25, 25, 25, 20, 15, 40 }
            );

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes the Linux groups sheet for one domain: computer, group name, numeric group id and
        /// member list, in per-computer merged blocks.
        /// </summary>
        public static void LinuxGroups(
                        Independentsoft.Office.Spreadsheet.Workbook book,
                        SQLite.Data.AssessmentData data,
                        SQLite.Data.SqlDomain domain)
        {
            var sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S688006", "Linux Groups") + "-" + Utility.GetComputerShortName(domain.name));
            var currentRow = 1;
            var groups = data.GetLinuxGroupsForDomain(domain.id);

            // No sheet is added when the domain has no Linux groups.
            if (!groups.Any()) return;

            var values = new[]
            {
                    IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
                    IL8N.IL8NHelper._getstring(category, "S44", "Group Name"),
                    IL8N.IL8NHelper._getstring(category, "S688007", "Group ID"),
                IL8N.IL8NHelper._getstring(category, "S43", "Members")
            };
            AddToSheet(ref sheet, currentRow++, values, _formatHeader);
            var groupedGroups = groups.GroupBy(ug => ug.ComputerId);
            bool alt = false;
            foreach (var group in groupedGroups.OrderBy(g => g.Key))
            {
                var computerStart = currentRow;
                var computerName = data.GetComputerName(group.Key);
                var fontFormat = alt ? _formatAlt : _formatLeft;
                var formatInt = alt ? _intFormatAlt : _intFormatLeft;
                alt = !alt;
                foreach (var grp in group)
                {
                    // A group can have very many members, so the joined list is cut to 32,767
                    // characters, the most text an Excel cell holds.
                    var members = string.Join(", ", grp.Members);
                    members = OfficeApiXlsUtil.TruncateTo32767Chars(members);
                    // The group id goes in as an integer through the StringOrInt constructor so it
                    // can take the integer format.
                    var grpValues = new[]
                    {
                            new global::NetworkAssessment.Util.StringOrInt(""), // Computer name placeholder
                            new global::NetworkAssessment.Util.StringOrInt(grp.GroupName),
                            new global::NetworkAssessment.Util.StringOrInt("", grp.Gid, false),
                        new global::NetworkAssessment.Util.StringOrInt(members)
                    };
                    global::NetworkAssessment.Util.StringOrInt.AddToSheet(ref sheet, currentRow++, grpValues, fontFormat, formatInt, _formatWingdings);
                }
                AddToSheet(ref sheet, computerStart, new[] { computerName }, fontFormat);

                // Column A of each computer's block is merged from its first group row to its
                // last.
                var merge = new MergedCell("A" + computerStart + ":A" + (currentRow - 1));
                sheet.MergedCells.Add(merge);
            }

            // The members column is set very wide because it holds the long joined member lists.
            SetColumnWidths(
                ref sheet,
                new int[] { 1, 2, 3, 4 },
                new int[] { 40, 25, 15, 185 }
            );

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Maps null, empty or exactly "never" (case-sensitive) to the localized "&lt;never&gt;"
        /// text. Any other string is returned unchanged; for example, "Never" passes through as is.
        /// </summary>
        public static string GetTranslatedNeverString(string dateString)
        {
            string str = dateString;
            if (string.IsNullOrEmpty(str) || (str.Equals("never")))
            {
                str = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
            }
            return str;
        }

        /// <summary>
        /// Builds the Azure AD organization sheet: a subheader, narrative text, a two-column table
        /// of organization properties and a list of technical notification recipients.
        /// </summary>
        private static void CloudOrganization(
            Independentsoft.Office.Spreadsheet.Workbook book, SQLite.Data.CloudData cloudData)
        {
            // This local category hides the class-level field, so the string lookups below use the
            // Azure AD export category. The sheet name explicitly uses AssetInventory.category
            // instead.
            var category = "Azure AD Assessment Excel Export";

            var fontHeaderTable = new Independentsoft.Office.Spreadsheet.Font();
            fontHeaderTable.Size = 18;
            fontHeaderTable.Bold = true;
            Independentsoft.Office.Spreadsheet.Styles.CellFormat formatHeaderTable = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            formatHeaderTable.Font = fontHeaderTable;
            formatHeaderTable.ApplyFont = true;
            Independentsoft.Office.Spreadsheet.Styles.Border borderHeaderTable = new Independentsoft.Office.Spreadsheet.Styles.Border();
            borderHeaderTable.Color = new BorderColor();
            borderHeaderTable.Style = BorderStyle.Thin;
            formatHeaderTable.Border = new CellBorder();

            // Subheader style, bold at 14 points, used for the "Organization" and notification
            // headings.
            var fontSubheaderTable = new Independentsoft.Office.Spreadsheet.Font();
            fontSubheaderTable.Size = 14;
            fontSubheaderTable.Bold = true;
            Independentsoft.Office.Spreadsheet.Styles.CellFormat formatSubheaderTable = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            formatSubheaderTable.Font = fontSubheaderTable;
            formatSubheaderTable.ApplyFont = true;

            Worksheet organizationSheet = new Worksheet();
            organizationSheet.Name = IL8N.IL8NHelper._getstring(AssetInventory.category, "S462", "Azure AD Organization");

            // Rows are 1-based, and the indexer takes the column first, so [1, currentRow] is
            // column A.
            int currentRow = 1;

            // Write Header
            organizationSheet[1, currentRow] =
new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S6", "Organization"));
            organizationSheet[1, currentRow].Format = formatSubheaderTable;

            // Leaves one blank row after the heading; the narrative helper then moves currentRow
            // past whatever it writes.
            currentRow += 2;

            MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.AddOrganizationNarrativeTextToSheetAndIncrementCurrentRow(organizationSheet, ref currentRow);

            List<KeyValuePair<string, string>> orgAlridex = new List<KeyValuePair<string, string>>();
            // The helper fills this with ordered key/value pairs; the keys double as fallback
            // labels below.
            MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref orgAlridex);

            // Tracks the longest key and the longest value, used to size columns A and B.
            int[] colWidths = new int[2];

            var colIdx = 0;

            Independentsoft.Office.Spreadsheet.Column newColumn;
            if (orgAlridex.Count > 0 && orgAlridex != null)
            {
                // Labels are looked up by consecutive string ids starting at "S10", so the third
                // pair uses "S12", with its key as the fallback text.
                int stringNumber = 10;
                foreach (var kv in orgAlridex)
                {
                    organizationSheet[1, currentRow] =
                        new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S" + stringNumber.ToString(), kv.Key));
                    // The width uses the key's length, not the length of the localized label
                    // written to the cell.
                    if (kv.Key.Length > colWidths[0]) colWidths[0] = kv.Key.Length;
                    organizationSheet[2, currentRow] =
                        new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                    if (kv.Value.Length > colWidths[1]) colWidths[1] = kv.Value.Length;

                    currentRow++;
                    stringNumber++;
                }

                foreach (int i in colWidths)
                {
                    newColumn = new Column();
                    newColumn.FirstColumn = colIdx + 1;
                    newColumn.LastColumn = colIdx + 1;
                    // Width is the longest length, plus a quarter of it rounded up, plus 5; for
                    // example, 20 characters gives 20 + 5 + 5 = 30.
                    newColumn.Width = i + Math.Ceiling(i / 4.0) + 5;
                    organizationSheet.Columns.Add(newColumn);

                    colIdx++;
                }
            }
            else
            {
                // With no organization data, a single notice in the missing-content font takes the
                // table's place and no column widths are set.
                organizationSheet[1, currentRow] =
new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S108", "Overview Organization Table is not available"));
                organizationSheet[1, currentRow].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                organizationSheet[1, currentRow].Format.Font = _fontMissingContent;
            }
            // One blank row separates the table, or the notice, from the notifications heading.
            currentRow += 2;

            organizationSheet[1, currentRow] =
            new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S110", "Technical Notifications sent to:"));
            organizationSheet[1, currentRow].Format = formatSubheaderTable;
            currentRow++;

            List<string> notifications = new List<string>();

            MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(cloudData, ref notifications);

            // One recipient per row in column A; an empty list leaves just the heading.
            foreach (var notification in notifications)
            {
                organizationSheet[1, currentRow++] =
                    new Independentsoft.Office.Spreadsheet.Cell(notification);
            }

            book.Sheets.Add(organizationSheet);
        }

        /// <summary>
        /// Builds the Azure AD domains sheet: eight header columns, rows filled from seven helper
        /// dictionaries, an autofilter, wrapping for very long cells and capped column widths.
        /// </summary>
        public static void CloudDomains(Independentsoft.Office.Spreadsheet.Workbook book, SQLite.Data.CloudData cloudData)
        {
            // Hides the class-level category field, so string lookups here use the Azure AD export
            // category, while the sheet name uses AssetInventory.category.
            var category = "Azure AD Assessment Excel Export";

            Worksheet domainsSheet = new Worksheet();
            domainsSheet.Name = IL8N.IL8NHelper._getstring(AssetInventory.category, "S463", "Azure AD Domains");

            int currentRow = 1;
            int colCount = 8;

            // Header row 1, columns A to H.
            domainsSheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S17", "Domain"));
            domainsSheet[1, 1].Format = _formatHeader;
            domainsSheet[2, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S18", "Parent Domain"));
            domainsSheet[2, 1].Format = _formatHeader;
            domainsSheet[3, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S19", "Authentication Type"));
            domainsSheet[3, 1].Format = _formatHeader;
            domainsSheet[4, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S20", "Is Admin Managed"));
            domainsSheet[4, 1].Format = _formatHeader;
            domainsSheet[5, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S21", "Is Default"));
            domainsSheet[5, 1].Format = _formatHeader;
            domainsSheet[6, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S22", "Is Initial"));
            domainsSheet[6, 1].Format = _formatHeader;
            domainsSheet[7, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S23", "Is Root"));
            domainsSheet[7, 1].Format = _formatHeader;
            domainsSheet[8, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S24", "Is Verified"));
            domainsSheet[8, 1].Format = _formatHeader;

            // Each column width starts at its header text length, so short data never narrows a
            // column below its heading.
            int[] colWidths = new int[colCount];

            // Seven dictionaries, one per data column after the domain column. The loop below
            // creates them and reads all eight header lengths.
            Dictionary<string, string>[] alridex = new Dictionary<string, string>[7];
            for (int i = 1; i <= colCount; i++)
            {
                colWidths[i - 1] = (domainsSheet[i, 1]).Value.Length;

                if (i <= 7)
                {
                    alridex[i - 1] = new Dictionary<string, string>();
                }
            }

            // The helper fills the seven dictionaries; each key is written in column A and each
            // dictionary's value goes in its own column.
            MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.PopulateDomainsTableData(cloudData, ref alridex[0], ref alridex[1], ref alridex[2], ref alridex[3], ref alridex[4], ref alridex[5], ref alridex[6]);

            // Re-sorts dictionaries 3 and 4 by key into new dictionaries. If this throws, the
            // dictionaries keep the contents the helper gave them.
            try
            {
                alridex[3] = alridex[3].OrderBy(x => x.Key).ToDictionary(t => t.Key, t => t.Value);
                alridex[4] = alridex[4].OrderBy(x => x.Key).ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception)
            {

            }

            bool domainsTablesAvailable = true;

            // The table counts as unavailable only when all seven dictionaries are empty.
            if (alridex[0].Count == 0 && alridex[1].Count == 0 && alridex[2].Count == 0 && alridex[3].Count == 0 && alridex[4].Count == 0 && alridex[5].Count == 0 && alridex[6].Count == 0)
            {
                domainsTablesAvailable = false;
            }

            if (domainsTablesAvailable)
            {
                // rowIdx is the column being written: it starts at 2 (column B), moves one column
                // per dictionary and ends at 9 after seven.
                int rowIdx = 2;
                Dictionary<string, int> processedKeysAndRowIdxs = new Dictionary<string, int>();
                int rowIdxIfAlreadyProcessed = 0;

                for (int i = 0; i < colCount - 1; i++)
                {
                    // Each dictionary restarts at row 2 and places its entries by enumeration
                    // position, one per row.
                    currentRow = 2;
                    foreach (var kv in alridex[i])
                    {
                        if (processedKeysAndRowIdxs.TryGetValue(kv.Key, out rowIdxIfAlreadyProcessed))
                        {
                            if (i == 0)
                            {
                                domainsSheet[1, rowIdxIfAlreadyProcessed] =
                                    new Independentsoft.Office.Spreadsheet.Cell(kv.Key);
                                if (domainsSheet[1, rowIdxIfAlreadyProcessed].Value.Length > colWidths[i]) colWidths[i] = domainsSheet[1, rowIdxIfAlreadyProcessed].Value.Length;
                            }

                            domainsSheet[rowIdx, rowIdxIfAlreadyProcessed] =
                    new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            if (domainsSheet[rowIdx, rowIdxIfAlreadyProcessed].Value.Length > colWidths[i]) colWidths[i] = domainsSheet[rowIdx, rowIdxIfAlreadyProcessed].Value.Length;

                        }
                        else
                        {
                            // Only the first dictionary writes the key into column A; later
                            // dictionaries write just their value.
                            if (i == 0)
                            {
                                domainsSheet[1, currentRow] =
                                    new Independentsoft.Office.Spreadsheet.Cell(kv.Key);
                                if (domainsSheet[1, currentRow].Value.Length > colWidths[i]) colWidths[i] = domainsSheet[1, currentRow].Value.Length;
                            }

                            domainsSheet[rowIdx, currentRow] =
                    new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            if (domainsSheet[rowIdx, currentRow].Value.Length > colWidths[i]) colWidths[i] = domainsSheet[rowIdx, currentRow].Value.Length;
                        }

                        if (domainsSheet[rowIdx, currentRow] == null)
                        {
                            domainsSheet[rowIdx, currentRow] = new Cell();
                        }

                        // Shading alternates per row here: even rows get _formatAlt and odd rows
                        // _formatLeft, so row 2 is shaded.
                        if (i == 0)
                        {
                            if (currentRow % 2 == 0)
                            {
                                domainsSheet[1, currentRow].Format = _formatAlt;
                            }
                            else
                                domainsSheet[1, currentRow].Format = _formatLeft;
                        }

                        if (currentRow % 2 == 0)
                        {
                            domainsSheet[rowIdx, currentRow].Format = _formatAlt;
                        }
                        else
                            domainsSheet[rowIdx, currentRow].Format = _formatLeft;

                        currentRow++;
                    }
                    rowIdx++;
                }

                // currentRow ends one past the last row of the last dictionary; for example, three
                // domains in rows 2 to 4 give "A1:H5".
                domainsSheet.AutoFilter = new AutoFilter("A1:H" + currentRow.ToString());

                Independentsoft.Office.Spreadsheet.Column newColumn;

                // Text longer than this turns on wrapping, and the same value caps the column
                // width below.
                double maxColWidth = 105;

                int maxHeightForRow = 1;

                // Walks data rows 2 to currentRow - 1 and columns 1 to rowIdx - 1, which is A to H
                // after the loop above.
                for (int i = 2; i < currentRow; i++)
                {
                    // Reset per row, so a cell gets wrapping only when it is longer than 105
                    // characters and longer than any cell already wrapped to its left in that row.
                    maxHeightForRow = 0;
                    for (int j = 1; j < rowIdx; j++)
                    {
                        if (domainsSheet[j, i].Value.Length > maxColWidth
                            && domainsSheet[j, i].Value.Length > maxHeightForRow)
                        {
                            domainsSheet[j, i].Format.ApplyAlignment = true;
                            domainsSheet[j, i].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.
                                CellAlignment();
                            domainsSheet[j, i].Format.Alignment.WrapText = true;
                            maxHeightForRow = domainsSheet[j, i].Value.Length;
                        }
                    }
                }

                // rowIdx is reused as a zero-based column counter for the widths.
                rowIdx = 0;
                foreach (var i in colWidths)
                {
                    newColumn = new Column();
                    newColumn.FirstColumn = rowIdx + 1;
                    newColumn.LastColumn = rowIdx + 1;
                    // Each width is the longest text plus 7, capped at 105; for example, 30 gives
                    // 37 and 150 gives 105.
                    if (i > maxColWidth)
                    {
                        newColumn.Width = maxColWidth;
                    }
                    else
                    {
                        newColumn.Width = i + 7;
                    }
                    domainsSheet.Columns.Add(newColumn);

                    rowIdx++;
                }
            }
            else
            {
                // A new worksheet replaces the one holding the headers, so the unavailable case
                // shows only the notice in cell A1.
                domainsSheet = new Worksheet();
                domainsSheet.Name = IL8N.IL8NHelper._getstring(AssetInventory.category, "S463", "Azure AD Domains");
                domainsSheet[1, 1] =
new Independentsoft.Office.Spreadsheet.Cell(IL8N.IL8NHelper._getstring(category, "S16", "Domains") + IL8N.IL8NHelper._getstring(category, "S103", " Table is not available."));
                domainsSheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                domainsSheet[1, 1].Format.Font = _fontMissingContent;
            }

            // The sheet is added in both cases, unlike the local account sheets, which are skipped
            // when empty.
            book.Sheets.Add(domainsSheet);
        }
    }
}
