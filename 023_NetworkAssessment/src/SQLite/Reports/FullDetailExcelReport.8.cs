/*
 * Builds report worksheets for macOS accounts and groups on each domain, and for cloud directory
 * organization, domains, supported services and on-premise sync. Each method creates a worksheet
 * and writes a localized header through IL8NHelper._getstring, which takes a resource category, a
 * string ID and fallback text. It then fills rows from AssessmentData or from CloudData through
 * MicrosoftCloudReportHelperNA populate calls, applies alternating row formats, sizes the columns
 * and appends the sheet to the workbook. The macOS methods add no sheet when a domain has no rows,
 * while the cloud methods replace an empty table with a single "not available" message cell.
 */
#pragma warning disable SYSLIB1045

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Column = Independentsoft.Office.Spreadsheet.Column;
using Row = Independentsoft.Office.Spreadsheet.Row;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.VisualBasic;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        /// <summary>
        /// Writes one sheet per domain with one row per macOS account, grouped by computer so that
        /// the computer name appears once per block in a merged column A cell.
        /// </summary>
        private static void MacOsAccounts(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            // The sheet name joins the localized title and the domain's short computer name with a
            // dash. The sheet is created before the emptiness check, but it is only added to the
            // book at the end.
            var sheet = CreateWorksheet(IL8NHelper._getstring(category, "S678", "MacOS Accounts") + "-" + Utility.GetComputerShortName(domain.name));

            var curRow = 1;

            var macUsers = data.GetMacUsersForDomain(domain.id);

            // With no accounts, the method returns before book.Sheets.Add, so the workbook gets no
            // sheet for this domain.
            if (macUsers.Count == 0)
                return;

            // The header goes in row 1, and the post-increment leaves curRow at 2 for the first
            // data row.
            AddToSheet(ref sheet, curRow++, new[]
            {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S443", "Account Name"),
                IL8NHelper._getstring(category, "S16", "Disabled"),
                IL8NHelper._getstring(category, "S174", "Display Name"),
                IL8NHelper._getstring(category, "S676", "Shell Path"),
                IL8NHelper._getstring(category, "S176", "Password Last Set"),
                IL8NHelper._getstring(category, "S450", "Last Logon"),
                IL8NHelper._getstring(category, "S677", "UID"),
                IL8NHelper._getstring(category, "S449", "Groups")
            }, _formatHeader);

            // groupRange records the first sheet row of each computer's block, which the merge
            // loop below needs.
            var groupRange = new List<int>();
            // Starting at -1 makes the first account open a new block, unless its ComputerId is
            // itself -1.
            var computerId = -1;
            // shade flips once per computer, not once per row. The first computer's rows therefore
            // use _formatLeft, the second's use _formatAlt, and so on.
            var shade = true;

            // Sorting by ComputerId keeps each computer's accounts in consecutive rows, so every
            // block is one contiguous range for merging. ThenBy orders accounts by name within a
            // block.
            foreach (var macUser in macUsers.OrderBy(u => u.ComputerId).ThenBy(u => u.UserName))
            {
                // Only the first row of a block carries the computer name. The other rows get an
                // empty string and are covered by the merged cell.
                var computerName = "";
                if (macUser.ComputerId != computerId)
                {
                    computerName = data.GetComputerName(macUser.ComputerId);
                    computerId = macUser.ComputerId;
                    shade = !shade;
                    groupRange.Add(curRow);
                }

                // The password-last-set time is converted and formatted by the report style, so
                // the time zone shown depends on that style.
                var pwdLastSetTime = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(macUser.PasswordLastSetTime);

                var lastLogin = macUser.LastLogin;

                // A null or empty last login is shown as the localized "<never>" text.
                if (string.IsNullOrEmpty(lastLogin))
                {
                    lastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                }

                // Each account makes its own group lookup by user name and computer, and the group
                // display names are joined with ", ".
                var groups = string.Join(", ", data.GetMacGroupsForUser(macUser.UserName, macUser.ComputerId)
                    .Select(g => g.GroupRealName));

                var style = shade ? _formatAlt : _formatLeft;
                // The Disabled column holds the negation of Enabled, written through bool.ToString
                // as "True" or "False".
                AddToSheet(ref sheet, curRow, new[]
                {
                    computerName,
                    macUser.UserName,
                    (!macUser.Enabled).ToString(),
                    macUser.RealName,
                    macUser.ShellPath,
                    pwdLastSetTime,
                    lastLogin,
                    macUser.UID.ToString(),
                    groups
                }, style);
                ++curRow;
            }

            // Each block spans column A from its start row to the row before the next block. The
            // last block ends at curRow - 1, the final data row. For example, groupRange [2, 5]
            // with curRow 8 gives A2:A4 and A5:A7, and a one-account block merges a single cell
            // such as A5:A5.
            for (var i = 0; i < groupRange.Count; i++)
            {
                var firstRow = groupRange[i];
                var lastRow = i == groupRange.Count - 1 ? curRow - 1 : (groupRange[i + 1] - 1);
                var mergedRange = new MergedCell("A" + firstRow + ":A" + lastRow);
                sheet.MergedCells.Add(mergedRange);
            }

            // Widths are given per column in order, starting at column 1 (Computer Name, width 40)
            // and ending at column 9 (Groups, width 30).
            SetColumnWidths(ref sheet, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new[] { 40, 25, 15, 25, 25, 25, 25, 15, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Same layout as MacOsAccounts, with one row per macOS group and the groups grouped by
        /// computer under a merged computer-name cell.
        /// </summary>
        private static void MacOsGroups(Workbook book, AssessmentData data, SqlDomain domain)
        {
            // As in the account sheet, the sheet is created first but is added to the book only if
            // groups exist.
            var sheet = CreateWorksheet(IL8NHelper._getstring(category, "S679", "MacOS Groups") + "-" + Utility.GetComputerShortName(domain.name));

            var curRow = 1;
            var macGroups = data.GetMacGroupsForDomain(domain.id);

            // An empty group list means the workbook gets no group sheet for this domain.
            if (macGroups.Count == 0)
                return;

            AddToSheet(ref sheet, curRow++, new[]
            {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S44", "Group Name"),
                IL8NHelper._getstring(category, "S174", "Display Name"),
                IL8NHelper._getstring(category, "S680", "GroupID"),
                IL8NHelper._getstring(category, "S43", "Members")
            }, _formatHeader);

            var groupRange = new List<int>();
            var computerId = -1;
            var shade = true;

            // Sorting by ComputerId and then GroupName keeps each computer's groups contiguous,
            // which the merge ranges rely on.
            foreach (var macGroup in macGroups.OrderBy(g => g.ComputerId).ThenBy(g => g.GroupName))
            {
                var computerName = "";
                // A new computer sets its name on this row, flips the shading and records the
                // block start in groupRange.
                if (macGroup.ComputerId != computerId)
                {
                    computerName = data.GetComputerName(macGroup.ComputerId);
                    computerId = macGroup.ComputerId;
                    shade = !shade;
                    groupRange.Add(curRow);
                }

                var style = shade ? _formatAlt : _formatLeft;
                // Members are joined with ", " into one cell, and GroupId is written as text.
                AddToSheet(ref sheet, curRow, new[]
                {
                    computerName,
                    macGroup.GroupName,
                    macGroup.GroupRealName,
                    macGroup.GroupId.ToString(),
                    string.Join(", ", macGroup.Members)
                }, style);
                ++curRow;
            }

            for (var i = 0; i < groupRange.Count; i++)
            {
                var firstRow = groupRange[i];
                // For the last block the end row is curRow - 1. For the others it is one row above
                // the next block's start, the same arithmetic as the account sheet.
                var lastRow = i == groupRange.Count - 1 ? curRow - 1 : (groupRange[i + 1] - 1);
                var mergedRange = new MergedCell("A" + firstRow + ":A" + lastRow);
                sheet.MergedCells.Add(mergedRange);
            }

            SetColumnWidths(ref sheet, new[] { 1, 2, 3, 4, 5 }, new[] { 40, 25, 25, 15, 40 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Builds the organization overview sheet from top to bottom: a heading, the narrative
        /// text, a key/value table of organization facts and a list of technical-notification
        /// recipients. curRow advances through each section.
        /// </summary>
        private static void CloudOrganization(Workbook book, CloudData cloudData)
        {
            string stringResourceCategory = "Azure AD Assessment Excel Export";

            var titleFont = new Font() { Size = 18, Bold = true };
            var titleCellFormat = new CellFormat() { Font = titleFont, ApplyFont = true
                , Border = new CellBorder()
            };
            var border1 = new Border();
            border1.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor();
            border1.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            var headerFont = new Font() { Size = 14, Bold = true };
			var headerCellFormat = new CellFormat() { Font = headerFont, ApplyFont = true };

			// The sheet name is looked up under the shared category, while the cell texts use the
			// Azure AD export category.
			Worksheet orgOverviewSheet = new Worksheet();
			orgOverviewSheet.Name = IL8NHelper._getstring(category, "S462", "Azure AD Organization");

			var curRow = 1;

			// The worksheet indexer takes the column first and the row second, so [1, curRow] is
			// column A.
			orgOverviewSheet[1, curRow] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S6", "Organization"));
			orgOverviewSheet[1, curRow].Format = headerCellFormat;
			// Skipping two rows leaves a blank row between the heading and the narrative.
			curRow += 2;

			// The helper writes the narrative rows and advances curRow by reference, so the table
			// starts below the narrative.
			MicrosoftCloudReportHelperNA.AddOrganizationNarrativeTextToSheetAndIncrementCurrentRow(orgOverviewSheet, ref curRow);

            // Organization Overview Sheet
            List<KeyValuePair<string, string>> orgInfoKeyValues = new List<KeyValuePair<string, string>>();
            // The helper fills the list with ordered label/value pairs for the table.
            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref orgInfoKeyValues);

            // Index 0 tracks the longest key and index 1 the longest value. Both are used to size
            // columns A and B.
            var maxCellLengths = new int[2] {0, 0};
            int col = 0;
			// Only a non-empty list produces the table and its column widths. Otherwise a
			// missing-content message is written.
			if (orgInfoKeyValues.Count > 0 && orgInfoKeyValues != null)
			{
				// Labels are looked up as "S10", "S11" and so on in list order, with the pair's
				// key as the fallback. The populate helper's order must therefore match those
				// resource IDs.
				int stringId = 10;
				foreach (var item in orgInfoKeyValues)
				{
                    orgOverviewSheet[1,curRow] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S" + stringId, item.Key));
                    if (item.Key.Length > maxCellLengths[0]) maxCellLengths[0] = item.Key.Length;
                    orgOverviewSheet[2,curRow] = new Cell(item.Value);
					if (item.Value.Length > maxCellLengths[1]) maxCellLengths[1] = item.Value.Length;

					curRow += 1;
					stringId += 1;
				}
                foreach (int stringSize in maxCellLengths)
                {
                    var colCell = new Column();
                    colCell.FirstColumn = col + 1;
                    colCell.LastColumn = col + 1;
                    // The width is the length plus a quarter of it rounded up, plus 5. For
                    // example, a longest value of 20 characters gives 20 + 5 + 5 = 30.
                    colCell.Width = stringSize + System.Math.Ceiling((double)stringSize / 4) + 5;
                    orgOverviewSheet.Columns.Add(colCell);
                    col++;
                }
            }
			else
			{
				// The missing-content font sets this message apart from normal table text.
				orgOverviewSheet[1, curRow] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S108", "Overview Organization Table is not available"));
				orgOverviewSheet[1, curRow].Format = new CellFormat();
				orgOverviewSheet[1, curRow].Format.Font = _fontMissingContent;
			}

			// Two rows of spacing come before the notifications heading, whether or not the table
			// was written.
			curRow += 2;

			orgOverviewSheet[1, curRow] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S110", "Technical Notifications sent to:"));
			orgOverviewSheet[1, curRow].Format = headerCellFormat;
			curRow += 1;
			List<string> technicalNotificationUsersOverview = new List<string>();
			// Each recipient returned by the helper gets its own row in column A. An empty list
			// leaves only the heading.
			MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(cloudData, ref technicalNotificationUsersOverview);

			foreach (var tn in technicalNotificationUsersOverview)
			{
				orgOverviewSheet[1, curRow++] = new Cell(tn);
			}

			// The sheet is added even when the table was unavailable.
			book.Sheets.Add(orgOverviewSheet);
		}
		/// <summary>
		/// Builds a domains table with eight columns: the domain name in column A and seven
		/// attribute columns, each filled from its own dictionary keyed by domain.
		/// </summary>
		public static void CloudDomains(Workbook book, CloudData cloudData)
		{
			string stringResourceCategory = "Azure AD Assessment Excel Export";

			Worksheet domainsSheet = new Worksheet();
			domainsSheet.Name = IL8NHelper._getstring(category, "S463", "Azure AD Domains");

			var curRow = 1;
			var numColumns = 8;
			// Row 1 holds the eight localized headers in columns A to H.
			domainsSheet[1, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S17", "Domain"));
			domainsSheet[1, 1].Format = _formatHeader;

			domainsSheet[2, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S18", "Parent Domain"));
			domainsSheet[2, 1].Format = _formatHeader;

			domainsSheet[3, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S19", "Authentication Type"));
			domainsSheet[3, 1].Format = _formatHeader;

			domainsSheet[4, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S20", "Is Admin Managed"));
			domainsSheet[4, 1].Format = _formatHeader;

			domainsSheet[5, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S21", "Is Default"));
			domainsSheet[5, 1].Format = _formatHeader;

			domainsSheet[6, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S22", "Is Initial"));
			domainsSheet[6, 1].Format = _formatHeader;

			domainsSheet[7, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S23", "Is Root"));
			domainsSheet[7, 1].Format = _formatHeader;

			domainsSheet[8, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S24", "Is Verified"));
			domainsSheet[8, 1].Format = _formatHeader;

			// The column widths start from the header lengths, so no column is narrower than its
			// header plus the padding.
			int[] maxCellLengths = new int[numColumns];
			for (int i = 1; i <= numColumns; i++)
			{
				maxCellLengths[i - 1] = domainsSheet[i, curRow].Value.Length;
			}

			// There are seven dictionaries. keyValues[j] fills sheet column j + 2, and the keys of
			// keyValues[0] also supply column A.
			Dictionary<string, string>[] keyValues = new Dictionary<string, string>[numColumns - 1];

			// The guard on i > 7 means exactly seven dictionaries are created, one for each slot
			// in keyValues.
			for (int i = 1; i <= numColumns; i++)
			{
				if (i > 7) continue;
				keyValues[i - 1] = new Dictionary<string, string>();
			}

			// Domains Sheet
			MicrosoftCloudReportHelperNA.PopulateDomainsTableData(cloudData,
				ref keyValues[0],
				ref keyValues[1],
				ref keyValues[2],
				ref keyValues[3],
				ref keyValues[4],
				ref keyValues[5],
				ref keyValues[6]);
			// Dictionaries 3 and 4 are rebuilt ordered by key. Any exception during the rebuild is
			// swallowed, which leaves them as they were populated.
			try
			{
				var sortedMFAResults = keyValues[3].OrderBy(x => x.Key);
				keyValues[3] = sortedMFAResults.ToDictionary(t => t.Key, t => t.Value);

				sortedMFAResults = keyValues[4].OrderBy(x => x.Key);
				keyValues[4] = sortedMFAResults.ToDictionary(t => t.Key, t => t.Value);
			}
			catch (System.Exception) { }

			// flag becomes false only when all seven dictionaries are empty. In that case the
			// sheet is replaced by a message.
			var flag = true;
			if (keyValues[0].Count == 0 && keyValues[1].Count == 0 && keyValues[2].Count == 0 &&
				keyValues[3].Count == 0 && keyValues[4].Count == 0 && keyValues[5].Count == 0 &&
				keyValues[6].Count == 0)
			{
				flag = false;
			}
			if (flag)
			{
				// l is the sheet column being filled, starting at 2 (column B) for keyValues[0].
				int l = 2;
				Dictionary<string, int> commonFK = new Dictionary<string, int>();
				int index = 0;
				// For each dictionary, curRow restarts at 2, so the n-th entry of every dictionary
				// lands on row n + 1. Rows line up across columns only if all seven dictionaries
				// enumerate the domains in the same order.
				for (int j = 0; j < numColumns - 1; j++)
				{
					curRow = 2;
					foreach (KeyValuePair<string, string> entry in keyValues[j])
					{
						if (commonFK.TryGetValue(entry.Key, out index))
						{
							if (j == 0)
							{
								domainsSheet[1, index] = new Cell(entry.Key);
								if (domainsSheet[1, index].Value.Length > maxCellLengths[j])
									maxCellLengths[j] = domainsSheet[1, index].Value.Length;
							}

							domainsSheet[l, index] = new Cell(entry.Value);
							if (domainsSheet[l, index].Value.Length > maxCellLengths[j])
								maxCellLengths[j] = domainsSheet[l, index].Value.Length;
						}
						else
						{
							// For the first dictionary, the key (the domain) also goes in column A
							// of the same row, and its length updates that column's width.
							if (j == 0)
							{
								domainsSheet[1, curRow] = new Cell(entry.Key);
								if (domainsSheet[1, curRow].Value.Length > maxCellLengths[j])
									maxCellLengths[j] = domainsSheet[1, curRow].Value.Length;
							}

							domainsSheet[l, curRow] = new Cell(entry.Value);
							if (domainsSheet[l, curRow].Value.Length > maxCellLengths[j])
								maxCellLengths[j] = domainsSheet[l, curRow].Value.Length;
						}

						// This makes sure a cell exists at the current position before a format is
						// assigned to it.
						if (domainsSheet[l, curRow] == null)
						{
							domainsSheet[l, curRow] = new Cell();
						}

						// Shading follows row parity: even rows get _formatAlt and odd rows get
						// _formatLeft. For example, row 2 is shaded and row 3 is not. Column A is
						// styled only during the first dictionary's pass.
						if (j == 0)
						{
							if ((curRow % 2) == 0)
							{
								domainsSheet[1, curRow].Format = _formatAlt;
							}
							else
								domainsSheet[1, curRow].Format = _formatLeft;
						}
						if ((curRow % 2) == 0)
						{
							domainsSheet[l, curRow].Format = _formatAlt;
						}
						else
							domainsSheet[l, curRow].Format = _formatLeft;
						curRow += 1;
					}
					l++;
				}

				// After the last dictionary, curRow is one past its final row, and the filter
				// range spans A1 to column H of that row.
				domainsSheet.AutoFilter = new AutoFilter("A1:H" + curRow.ToString());

				// 105 is both the length above which a cell wraps and the maximum column width.
				double maxValue = 105;
				// A cell longer than 105 characters gets wrap text only if it is also longer than
				// every cell already wrapped earlier in the same row.
				for (int x = 2; x < curRow; x++) //Rows
				{
					int rCellSize = 0;
					for (int c = 1; c < l; c++)//Columns
					{
						if (domainsSheet[c, x].Value.Length > maxValue)
						{
							if (domainsSheet[c, x].Value.Length > rCellSize)
							{
								domainsSheet[c, x].Format.ApplyAlignment = true;
								domainsSheet[c, x].Format.Alignment = new CellAlignment();
								domainsSheet[c, x].Format.Alignment.WrapText = true;

								rCellSize = domainsSheet[c, x].Value.Length;
							}
						}
					}
				}


				// Each width is the longest length plus 7, capped at 105. For example, 20 gives 27
				// and 130 gives 105.
				l = 0;
				foreach (int item in maxCellLengths)
				{
					Column col = new Column();
					col.FirstColumn = l + 1;
					col.LastColumn = l + 1;
					if (item > maxValue)
					{
						col.Width = maxValue;
					}
					else
						col.Width = item + 7;
					domainsSheet.Columns.Add(col);
					l++;
				}
			}
			else
			{
				// A fresh worksheet replaces the header-only one, so the sheet holds just the "not
				// available" message.
				domainsSheet = new Worksheet();
				domainsSheet.Name = IL8NHelper._getstring(category, "S463", "Azure AD Domains");
				domainsSheet[1, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S16", "Domains")
					+ IL8NHelper._getstring(stringResourceCategory, "S103", " Table is not available."));
				domainsSheet[1, 1].Format = new CellFormat();
				domainsSheet[1, 1].Format.Font = _fontMissingContent;
			}

			// The book receives either the table or the message sheet, never both.
			book.Sheets.Add(domainsSheet);
		}

        /// <summary>
        /// Builds a two-column sheet that lists each domain with its supported services. The
        /// services are joined one per line in a single cell, and each row's height is scaled to
        /// that line count.
        /// </summary>
        public static void CloudSupportedServices(Workbook book, CloudData cloudData)
        {
            string stringResourceCategory = "Azure AD Assessment Excel Export";

            Worksheet supportedServicesTableSheet = new Worksheet();
            supportedServicesTableSheet.Name = IL8NHelper._getstring(category, "S464", "Azure AD Supported Services");

            // Row 1 holds the Domain and Supported Services headers. Their lengths seed the column
            // widths in the loop below.
            supportedServicesTableSheet[1, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S17", "Domain"));
            supportedServicesTableSheet[2, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S25", "Supported Services"));

            // The helper fills this dictionary, which maps each domain to its list of services.
            Dictionary<string, List<string>> supportedServicesDict = new Dictionary<string, List<string>>();
            int numOfColumns = 2;
            var maxCellLengths = new int[numOfColumns];
            for (int x = 1; x <= numOfColumns; x++)
            {
                maxCellLengths[x - 1] = supportedServicesTableSheet[x, 1].Value.Length;
                supportedServicesTableSheet[x, 1].Format = _formatHeader;
            }

            var maxValue = 105;
            MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref supportedServicesDict);
            if (supportedServicesDict.Count != 0)
            {
                int col = 1, row = 2;
                // There is one slot per sheet row, indexed by row - 1. Slot 0 is the header and is
                // set to one line. Each service adds one line to its row's slot.
                int[] maxRowCellHeights = new int[supportedServicesDict.Count + 1];
                maxRowCellHeights[0] = 1;
                foreach (KeyValuePair<string, List<string>> entry in supportedServicesDict)
                {
                    col = 1;
                    string supportedServices = "";
                    List<string> test = new List<string>();
                    // The domain goes in column A, shaded by row parity in the same way as the
                    // other tables.
                    supportedServicesTableSheet[col, row] = new Cell(entry.Key);
                    if (supportedServicesTableSheet[col, row].Value.Length > maxCellLengths[col - 1])
                        maxCellLengths[col - 1] = supportedServicesTableSheet[col, row].Value.Length;
                    if ((row % 2) == 0)
                    {
                        supportedServicesTableSheet[col, row].Format = _formatAlt;
                    }
                    else
                        supportedServicesTableSheet[col, row].Format = _formatLeft;
                    col++;
                    if (supportedServicesDict.TryGetValue(entry.Key, out test))
                    {

                        // Services are added in list order to one string. Each service adds one
                        // line to the row height and may widen column B.
                        foreach (string sp in entry.Value)
                        {
                            supportedServices += sp;
                            // A newline separates services, and none is appended after an entry
                            // equal to the list's last item.
                            if (!sp.Equals(entry.Value.Last()))
                            {
                                supportedServices += Environment.NewLine;
                            }
                            maxRowCellHeights[row - 1]++;
                            // Column B's width is measured from single service lines plus 1, not
                            // from the joined multi-line text.
                            if (sp.Length > maxCellLengths[col - 1])
                                maxCellLengths[col - 1] = sp.Length + 1;

                        }
                        // The joined text is stored as inline rich text in column B.
                        Cell body = new Cell();
                        body.RichTextInline = new RichTextInline() { Text = new Text(supportedServices, true) };
                        supportedServicesTableSheet[col, row] = body;
                    }
                    if ((row % 2) == 0)
                    {
                        supportedServicesTableSheet[col, row].Format = _formatAlt;
                    }
                    else
                        supportedServicesTableSheet[col, row].Format = _formatLeft;
                    row += 1;
                }

                for (int x = 2; x < row; x++) //Rows
                {
                    int rCellSize = 0;
                    for (int c = 1; c < col; c++)//Columns
                    {
                        if (supportedServicesTableSheet[c, x] == null)
                            supportedServicesTableSheet[c, x] = new Cell("");
                        if (supportedServicesTableSheet[c, x].Value.Length > maxValue)
                        {
                            if (supportedServicesTableSheet[c, x].Value.Length > rCellSize)
                            {
                                supportedServicesTableSheet[c, x].Format.ApplyAlignment = true;
                                supportedServicesTableSheet[c, x].Format.Alignment = new CellAlignment();
                                supportedServicesTableSheet[c, x].Format.Alignment.WrapText = true;
                                supportedServicesTableSheet[c, x].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                                rCellSize = supportedServicesTableSheet[c, x].Value.Length;
                            }
                        }
                    }
                }
                // Widths use the same rule as the domains sheet: length plus 7, capped at 105.
                col = 0;
                foreach (int item in maxCellLengths)
                {
                    Column tableCol = new Column();
                    tableCol.FirstColumn = col + 1;
                    tableCol.LastColumn = col + 1;
                    if (item > maxValue)
                    {
                        tableCol.Width = maxValue;
                    }
                    else
                        tableCol.Width = item + 7;
                    supportedServicesTableSheet.Columns.Add(tableCol);
                    col++;
                }

                // The n-th entry of Rows gets maxRowCellHeights[n] * 15. The header row therefore
                // gets 15, and a domain with three services gets 45.
                row = 0;
                foreach (Row r in supportedServicesTableSheet.Rows)
                {
                    r.Height = maxRowCellHeights[row] * 15;
                    r.HasCustomHeight = true;
                    row++;
                }

                // row ends as the number of rows enumerated. For example, three domains give four
                // rows and the filter A1:B4.
                supportedServicesTableSheet.AutoFilter = new AutoFilter("A1:B" + row.ToString());
            }
            else
            {
                // An empty dictionary discards the header sheet and writes only the "not
                // available" message.
                supportedServicesTableSheet = new Worksheet();
                supportedServicesTableSheet.Name = IL8NHelper._getstring(category, "S464", "Azure AD Supported Services");
                supportedServicesTableSheet[1, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S25", "Supported Services")
                    + IL8NHelper._getstring(stringResourceCategory, "S103", " Table is not available."));
                supportedServicesTableSheet[1, 1].Format = new CellFormat();
                supportedServicesTableSheet[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(supportedServicesTableSheet);
        }

        /// <summary>
        /// Builds a two-column property/value table of on-premise sync settings. Empty values get
        /// readable placeholders, and all other values are shown as dates formatted by the report
        /// style.
        /// </summary>
        public static void CloudOnPremiseSync(Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            string stringResourceCategory = "Azure AD Assessment Excel Export";

            Worksheet onPremSyncTableSheet = new Worksheet();
            onPremSyncTableSheet.Name = IL8NHelper._getstring(category, "S465", "Azure AD On Premise Sync");
            // The helper writes the header cells in row 1, which the width loop below reads.
            MicrosoftCloudReportHelperNA.SetOnPremiseSyncSheetPropertySettingCells(onPremSyncTableSheet, _formatHeader);
            int numOfColumns = 2;
            int[] maxCellLengths = new int[numOfColumns];
            // The widths of columns A and B start from the header text lengths the helper wrote.
            for (int x = 1; x <= numOfColumns; x++)
            {
                maxCellLengths[x - 1] = onPremSyncTableSheet[x, 1].Value.Length;
            }

            // The helper fills this dictionary with setting names as keys and raw values.
            Dictionary<string, string> onPremSyncKeyValues = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(cloudData, ref onPremSyncKeyValues);

            var maxValue = 105;
            // Only a non-empty dictionary builds the table. Otherwise the sheet is replaced by a
            // message.
            if (onPremSyncKeyValues.Count != 0)
            {
                int row = 2, col = 1;
                foreach (KeyValuePair<string, string> entry in onPremSyncKeyValues)
                {
                    // col resets to 1 for each entry: the key goes in column A, and col then
                    // advances to 2 for the value.
                    col = 1;
                    //Key
                    onPremSyncTableSheet[col, row] = new Cell(entry.Key);
                    if (onPremSyncTableSheet[col, row].Value.Length > maxCellLengths[0])
                        maxCellLengths[0] = onPremSyncTableSheet[col, row].Value.Length;
                    col++;
                    //Value
                    if (string.IsNullOrEmpty(entry.Value))
                    {
                        // An empty value for the sync-enabled key shows "On-Premise Never Synced",
                        // and an empty value for the last-synced key shows "<never>". Non-empty
                        // values go through the report style's date formatter with time-zone
                        // conversion.
                        if (entry.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                        {
                            onPremSyncTableSheet[col, row] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S111", "On-Premise Never Synced"));
                        }
                        if (entry.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                        {
                            onPremSyncTableSheet[col, row] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S112", "<never>"));
                        }
                    }
                    else
                        onPremSyncTableSheet[col, row] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(entry.Value));
                    // Column B's width tracks the longest value shown, which is the formatted or
                    // placeholder text rather than the raw value.
                    if (onPremSyncTableSheet[col, row].Value.Length > maxCellLengths[1])
                        maxCellLengths[1] = onPremSyncTableSheet[col, row].Value.Length;

                    row += 1;
                }

                // col is 2 here, so both columns of every data row get parity shading. Cells over
                // 105 characters get wrap text.
                for (int x = 2; x < row; x++) //Rows
                {
                    int rCellSize = 0;
                    for (int c = 1; c <= col; c++)//Columns
                    {
                        if (onPremSyncTableSheet[c, x] == null)
                            onPremSyncTableSheet[c, x] = new Cell("");
                        // Even rows get _formatAlt and odd rows get _formatLeft, matching the
                        // other tables in this class.
                        if (x % 2 == 0)
                        {
                            onPremSyncTableSheet[c, x].Format = _formatAlt;
                        }
                        else
                        {
                            onPremSyncTableSheet[c, x].Format = _formatLeft;
                        }
                        if (onPremSyncTableSheet[c, x].Value.Length > maxValue)
                        {
                            if (onPremSyncTableSheet[c, x].Value.Length > rCellSize)
                            {
                                onPremSyncTableSheet[c, x].Format.ApplyAlignment = true;
                                onPremSyncTableSheet[c, x].Format.Alignment = new CellAlignment();
                                onPremSyncTableSheet[c, x].Format.Alignment.WrapText = true;
                                rCellSize = onPremSyncTableSheet[c, x].Value.Length;
                            }
                        }
                    }
                }

                // Widths are the longest length plus 7, capped at 105.
                col = 0;
                foreach (int item in maxCellLengths)
                {
                    Column cCol = new Column();
                    cCol.FirstColumn = col + 1;
                    cCol.LastColumn = col + 1;
                    if (item > maxValue)
                    {
                        cCol.Width = maxValue;
                    }
                    else
                        cCol.Width = item + 7;
                    onPremSyncTableSheet.Columns.Add(cCol);
                    col++;
                }

                // row is one past the last data row, so the filter range reaches that row in
                // columns A and B.
                onPremSyncTableSheet.AutoFilter = new AutoFilter("A1:B" + row.ToString());
            }
            else
            {
                // A fresh worksheet replaces the one holding the helper's header, so only the
                // message remains.
                onPremSyncTableSheet = new Worksheet();
                onPremSyncTableSheet.Name = IL8NHelper._getstring(category, "S465", "Azure AD On Premise Sync");
                onPremSyncTableSheet[1, 1] = new Cell(IL8NHelper._getstring(stringResourceCategory, "S27", "On Premise Sync")
                    + IL8NHelper._getstring(stringResourceCategory, "S103", " Table is not available."));
                onPremSyncTableSheet[1, 1].Format = new CellFormat();
                onPremSyncTableSheet[1, 1].Format.Font = _fontMissingContent;
            }
            // The book receives either the sync table or the message sheet.
            book.Sheets.Add(onPremSyncTableSheet);
        }

    }
}
