/*
 * Builds the printer, share, major-application, password-assessment and endpoint-security
 * worksheets of the asset inventory workbook. Each Add...Section method pulls grouped data from
 * AssessmentData and walks the groups, usually one per domain with the no-domain group handled
 * last. For each group it calls a writer that creates a worksheet and writes a localized header on
 * row 1. The writer then fills detail rows with alternating formats, sets column widths and
 * appends the sheet. Sheets therefore appear in the workbook in the order the writers are called.
 * SetYesNoNaFormat turns true/false/n/a text into Wingdings cells for the shared-printer
 * permission grid.
 */
using Independentsoft.Office.Spreadsheet.Styles;
using MindFusion.Charting.Diagramming;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using Independentsoft.Office.Spreadsheet;
using System.Linq;
using NetworkAssessment.IL8N;
using static MindFusion.Charting.Legend;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        /// <summary>
        /// Adds one sheet per domain of locally seen printers, then one sheet for printers found
        /// over SNMP, then one sheet per group of printer shares. Any exception is written to the
        /// console and stops the remaining sheets from being added; sheets already added stay in
        /// the workbook.
        /// </summary>
        public static void AddPrinterSection(Workbook book, AssessmentData data)
        {
            try {

                // Both dictionaries are sorted by key, so the per-domain sheets are added in key
                // order.
                SortedDictionary<string, List<SqlPrinter>> printersPerComputerDomain = data.GetPrinters(filterOutWindowsPrinters:false);

                // shares that follow a printer path
                SortedDictionary<string, List<SqlShare>> printerShares = data.GetSharedPrinters(filterOutWindowsPrinters: false);                

                foreach (KeyValuePair<string, List<SqlPrinter>> pair in printersPerComputerDomain)
                {
                    string sectionName = pair.Key;
                    List<SqlPrinter> printerList = pair.Value;

                    if (printerList.Count > 0)
                    {
                        // The SNMP group is matched by its literal key and skipped here, so its
                        // sheet, which uses a different column layout, is added after all
                        // per-domain printer sheets.
                        if (sectionName == "Networked (from SNMP)") continue;

                        // The raw key is passed through GetSectionNameFromDomainShortName before
                        // it becomes part of the sheet title.
                        sectionName = FullDetailExcelReport.GetSectionNameFromDomainShortName(data, sectionName, false);
                        Printers(book, sectionName, printerList);
                    }
                }

                if (printersPerComputerDomain.ContainsKey("Networked (from SNMP)"))
                {
                    // Only the displayed title is localized; the dictionary lookup below still
                    // uses the literal key.
                    string sectionName = IL8NHelper._getstring(category, "S364", "Networked (from SNMP)");
                    List<SqlPrinter> printerList = printersPerComputerDomain["Networked (from SNMP)"];
                    NetworkedPrinters(book, sectionName, printerList);
                }

                foreach (KeyValuePair<string, List<SqlShare>> pair in printerShares)
                {
                    string sectionName = pair.Key;
                    List<SqlShare> printerShareList = pair.Value;

                    // Groups with no shares produce no sheet.
                    if (printerShareList.Count > 0)
                    {
                        SharedPrinters(book, sectionName, printerShareList);
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Writes a permission grid for shared printers: one block of rows per share and one row
        /// per trustee, with Full Control, Change and Read shown as Wingdings cells. A share
        /// without trustees gets a single row with empty permission cells.
        /// </summary>
        public static void SharedPrinters(Workbook book, string domainName, List<SqlShare> list)
        {
            // The title is built from the localized Printers label and the short computer name,
            // then passed through GetDomainNameAddFromShares.
            string sectionTitle = FullDetailExcelReport.GetDomainNameAddFromShares(IL8NHelper._getstring(category, "S47", "Printers") + "-" + Utility.GetComputerShortName(domainName));
            Worksheet sheet = CreateWorksheet(sectionTitle);
            int row = 1;

            // The two header rows form a grouped header: Share Permissions spans C1:E1 above the
            // three permission columns, and the Shared Printer and User/Group captions each span
            // both header rows.
            MergedCell mergedCell = new MergedCell("C1:E1");
            sheet.MergedCells.Add(mergedCell);

            mergedCell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("B1:B2");
            sheet.MergedCells.Add(mergedCell);

            // populate header...
            AddToSheet(ref sheet, row++,
                new string[] {
				IL8NHelper._getstring(category, "S371", "Shared Printer"), IL8NHelper._getstring(category, "S372", "User/Group"), IL8NHelper._getstring(category, "S373", "Share Permissions")
                }, _formatHeader);
            AddToSheet(ref sheet, row++,
                new string[] {
                "", "",  IL8NHelper._getstring(category, "S374", "Full Control"), IL8NHelper._getstring(category, "S375", "Change"), IL8NHelper._getstring(category, "S376", "Read") },_formatHeader);

            // The loop indexes list directly, up to the value GetMaxRows returns for the list
            // size.
            int max = GetMaxRows(list.Count);
            for (int i = 0; i < max; i++)
            {
                SqlShare printerShare = list[i];

                CellFormat detailFormat = _formatLeft;
                string shareName = printerShare.name;
                // A non-empty path is shown in brackets on a second line under the name. This
                // combined text is only used for shares without trustees; trustee rows show the
                // bare name.
                if (printerShare.path != "") shareName = shareName + Environment.NewLine + "(" + printerShare.path + ")";
                // Alternation follows the share index, so all trustee rows of one share use the
                // same background.
                if (i % 2 == 1) detailFormat = _formatAlt;
                if (printerShare.trusteeList.Count == 0)
                {
                    AddToSheet(ref sheet, row++,
                         new string[]
                         { shareName, "", "", "", "" }
                        , detailFormat);
                }
                else
                {
                    // The name cell is merged down over all of the share's trustee rows. For
                    // example, a share starting at row 3 with three trustees merges "A3:A5", and
                    // only the first of those rows writes the name.
                    string mergeRange = "A" + row.ToString() + ":A" + (row + printerShare.trusteeList.Count - 1).ToString();
                    mergedCell = new MergedCell(mergeRange);
                    sheet.MergedCells.Add(mergedCell);
                    for (int x = 0; x < printerShare.trusteeList.Count; x++)
                    {
                        Trustee trustee = printerShare.trusteeList[x];
                        uint accessMask = 0;
                        // A mask that does not parse leaves accessMask at 0.
                        uint.TryParse(trustee.AccessMask, out accessMask);
                        // Enum.Format with "g" writes the names of the Mask flags set in the
                        // value, joined by ", ". Spaces are removed before splitting, so each
                        // entry is a bare flag name that Contains can match.
                        string mask = Enum.Format(typeof(Mask), accessMask, "g");
                        string[] perms = mask.Replace(" ", string.Empty).Split(',');
                        List<string> permsList = new List<string>(perms);
                        string[] vals = new string[5];
                        CellFormat[] formats = new CellFormat[5];
                        for (int t = 0; t < 5; t++)
                        {
                            vals[t] = "";
                            formats[t] = detailFormat;
                        }

                        if (x == 0) vals[0] = printerShare.name;
                        vals[1] = trustee.Name;
                        // Full Control is reported only when the formatted mask yields exactly 14
                        // flag names; otherwise the column is "n/a". For example, a mask formatted
                        // as "FileReadData, FileWriteData" gives two names, so Full Control is
                        // "n/a" while Change and Read are filled.
                        if (permsList.Count == 14)
                        {
                            // AceType "0" gives "true" and any other value gives "false"; the same
                            // rule is used for all three permission columns.
                            if (trustee.AceType == "0") vals[2] = "true";
                            else vals[2] = "false";
                        }
                        else
                        {
                            vals[2] = "n/a";
                        }
                        if (permsList.Contains("FileWriteData"))
                        {
                            if (trustee.AceType == "0") vals[3] = "true";
                            else vals[3] = "false";
                        }
                        else
                        {
                            vals[3] = "n/a";
                        }
                        if (permsList.Contains("FileReadData"))
                        {
                            if (trustee.AceType == "0") vals[4] = "true";
                            else vals[4] = "false";
                        }
                        else
                        {
                            vals[4] = "n/a";
                        }

                        // SetYesNoNaFormat replaces each text value with a glyph or an empty
                        // string and returns the matching format. The share index, not the sheet
                        // row, picks the background.
                        formats[2] = SetYesNoNaFormat(ref vals[2], i, false);
                        formats[3] = SetYesNoNaFormat(ref vals[3], i, false);
                        formats[4] = SetYesNoNaFormat(ref vals[4], i, false);

                        AddToSheet(ref sheet, row++,
                                vals,
                            formats);
                    }
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 60, 60, 15, 15, 15 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes one sheet of printers for a domain, sorted with SqlPrinterComparerByIp before
        /// rows are written. List.Sort reorders the caller's list in place.
        /// </summary>
        public static void Printers(Workbook book, string domainName, List<SqlPrinter> list)
        {
            SqlPrinterComparerByIp comparer = new SqlPrinterComparerByIp();
            list.Sort(comparer);
            // The domain name goes into the title as given, without GetComputerShortName.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S47", "Printers") + "-" + domainName);
            int row = 1;

            AddToSheet(ref sheet, row++,
                new string[] {
            IL8NHelper._getstring(category, "S154", "IP Address"), IL8NHelper._getstring(category, "S365", "Printer Name"), IL8NHelper._getstring(category, "S362", "Printer Server"), IL8NHelper._getstring(category, "S369", "Location") , IL8NHelper._getstring(category, "S370", "Comment")
                }, _formatHeader);

            int max = GetMaxRows(list.Count);
            for (int i = 0; i < max; i++)
            {
                SqlPrinter printer = list[i];

                CellFormat detailFormat = _formatLeft;
                if (i % 2 == 1) detailFormat = _formatAlt;

                string ip = "";
                // A null IP is written as an empty cell.
                if (!string.IsNullOrEmpty(printer.ip)) ip = printer.ip;

                AddToSheet(ref sheet, row++,
                    new string[]
                    { ip,
                 printer.Name,
                 printer.accessedFrom,
                 printer.location,
                 printer.comment
                    }, detailFormat);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5}, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes the SNMP-discovered printers with hostname, description and alerts columns; rows
        /// with any alert use red formats. The caller's list is sorted in place by IP comparer.
        /// </summary>
        public static void NetworkedPrinters(Workbook book, string domainName, List<SqlPrinter> list)
        {
            SqlPrinterComparerByIp comparer = new SqlPrinterComparerByIp();
            list.Sort(comparer);
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S47", "Printers") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;

            AddToSheet(ref sheet, row++,
                new string[] {
            IL8NHelper._getstring(category, "S154", "IP Address"), IL8NHelper._getstring(category, "S365", "Printer Name"), IL8NHelper._getstring(category, "S11", "Hostname"), IL8NHelper._getstring(category, "S3", "Description") , IL8NHelper._getstring(category, "S366", "Alerts")
                }, _formatHeader);

            int max = GetMaxRows(list.Count);
            for (int i = 0; i < max; i++)
            {
                SqlPrinter printer = list[i];
                string alerts = "";

                // Alerts are joined with "\n" into one multi-line cell, so ["Toner low","Door
                // open"] becomes "Toner low\nDoor open". A null or empty list leaves the cell
                // empty.
                if (printer.alerts != null && printer.alerts.Count > 0)
                {
                    alerts = printer.alerts[0];
                    for (int x = 1; x < printer.alerts.Count; x++) alerts = alerts + "\n" + printer.alerts[x];
                }

                string ip = "";
                if (!string.IsNullOrEmpty(printer.ip)) ip = printer.ip;

                CellFormat detailFormat = _formatLeft;
                // The red formats keep the same odd/even background split as rows without alerts.
                if (alerts != "")
                {
                    if (i % 2 == 1) detailFormat = _formatAltRed;
                    else detailFormat = _formatLeftRed;
                }
                else
                {
                    if (i % 2 == 1) detailFormat = _formatAlt;
                }

                AddToSheet(ref sheet, row++,
                    new string[]
                    { ip,
                 printer.Name,
                 printer.hostname,
                 printer.description,
                 alerts
                    }, detailFormat);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Maps a cell value to a Wingdings cell, comparing case-insensitively: "n/a" becomes an
        /// empty gray cell, "true" a green glyph and "false" a red glyph. Even rows use the plain
        /// formats and odd rows the Alt formats, and withThickRight picks the Thick variants. val
        /// is rewritten through ref, so callers must pass the array element they will write.
        /// </summary>
        public static CellFormat SetYesNoNaFormat(ref string val, int row, bool withThickRight)
        {
            CellFormat format = _formatLeft;
            if (val.ToLower() == "n/a")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) format = _formatWingdingsGrayThick;
                    else format = _formatWingdingsGray;
                }
                else
                {
                    if (withThickRight) format = _formatWingdingsAltGrayThick;
                    else format = _formatWingdingsAltGray;
                }
                // The font settings are applied to the selected format object itself, so they hold
                // for every cell that uses that format.
                val = "";
                format.Font.Size = 10;
            }
            else if (val.ToLower() == "true")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) format = _formatWingdingsGreenThick;
                    else format = _formatWingdingsGreen;
                }
                else
                {
                    if (withThickRight) format = _formatWingdingsAltGreenThick;
                    else format = _formatWingdingsAltGreen;
                }
                // The replacement character is displayed through the Wingdings format chosen
                // above.
                val = "\uF0FC";
                format.Font.Size = 14;
                format.Font.Bold = true;
            }
            else if (val.ToLower() == "false")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) format = _formatWingdingsRedThick;
                    else format = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight) format = _formatWingdingsAltRedThick;
                    else format = _formatWingdingsAltRed;
                }
                val = "\uF0FB";
                format.Font.Size = 14;
                format.Font.Bold = true;
            }
            else
            {
                // Any other value keeps its text unchanged and gets a red format, with no font
                // change.
                if (row % 2 == 0)
                {
                    if (withThickRight) format = _formatWingdingsRedThick;
                    else format = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight) format = _formatWingdingsAltRedThick;
                    else format = _formatWingdingsAltRed;
                }

            }
            return format;
        }
        /// <summary>
        /// Adds Windows network share sheets and MacOS share sheets per domain, each domain's
        /// Windows sheet directly followed by its Mac sheet. Both "No Domain" sheets are placed
        /// last.
        /// </summary>
        public static void AddNetworkSharesSection(Workbook book, AssessmentData data)
        {
            SortedDictionary<string, List<SqlComputer>> shares = data.GetNetworkShares(false);
            Dictionary<string, Dictionary<string, List<string>>> macSharesPerDomain = data.GetMacShareDataByDomain();

            // Make sure each host has an empty key
            foreach (string domain in macSharesPerDomain.Keys.Where((d) => !shares.ContainsKey(d)))
            {
                shares.Add(domain, new List<SqlComputer>());
            }

            foreach (KeyValuePair<string, List<SqlComputer>> pair in shares)
            {
                string domainName = pair.Key;
                // The literal key is compared before any localization, which is applied only to
                // the title at the bottom.
                if (domainName == "No Domain") continue; // we handle this one at the bottom.
                List<SqlComputer> list = pair.Value;

                if (list.Count > 0)
                {
                    // Domain names are upper-cased for the sheet titles.
                    NetworkShares(book, domainName.ToUpper(), list);
                }

                // mac sharepoints
                if (macSharesPerDomain.ContainsKey(domainName))
                {
                    MacSharepoints(book, domainName.ToUpper(), macSharesPerDomain[domainName]);
                }
            }

            if (shares.ContainsKey("No Domain"))
            {
                NetworkShares(book, IL8NHelper._getstring(category, "S170", "No Domain"), shares["No Domain"]);
            }

            if (macSharesPerDomain.ContainsKey("No Domain"))
            {
                MacSharepoints(book, IL8NHelper._getstring(category, "S170", "No Domain"), macSharesPerDomain["No Domain"]);
            }
        }
        /// <summary>
        /// Writes one NFS share sheet for a single domain, with one row per host and directory
        /// entry returned for the domain id. The worksheet is created before the data is read. When
        /// nothing is returned, the method exits before the sheet is added to the workbook.
        /// </summary>
        public static void AddLinuxNetworkSharesSection(Workbook book, AssessmentData data, SqlDomain domain)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S688008", "Linux NFS Shares") + "-" + Utility.GetComputerShortName(domain.name));
            int row = 1;

            var linuxhares = data.GetNetworkFileSystemShareLinuxByDomain(domain.id);
            if (!linuxhares.Any())
                return;

            string[] headers = new string[]
            {
                IL8NHelper._getstring(category, "S377", "Hosted By"),
                IL8NHelper._getstring(category, "S674", "Share Directory")
            };
            AddToSheet(ref sheet, row++, headers, _formatHeader);

            bool alt = false;

            foreach (var hostShare in linuxhares)
            {
                // Keep both A and B aligned to the same row
                int noted = row++;

                // Entries are read by position: element 1 is the host and element 2 the directory,
                // so every entry needs at least three elements.
                string host = hostShare[1];
                string directory = hostShare[2];

                // alt starts false, so the first data row uses _formatLeft and rows alternate from
                // there.
                CellFormat left = alt ? _formatAlt : _formatLeft;

                alt = !alt;

                AddToSheet(
                    ref sheet,
                    noted,
                    new string[] { host, directory },
                    left
                );
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 40, 40 });
            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes one sheet per domain listing each computer with its shares that are not hidden
        /// admin shares, in one multi-line cell. Computers with only hidden admin shares are
        /// skipped and do not count toward the GetMaxRows value. The sheet is added only when at
        /// least one computer was written, and the caller's list is sorted in place.
        /// </summary>
        public static void NetworkShares(Workbook book, string domainName, List<SqlComputer> list)
        {
            SqlComputerComparer comparer = new SqlComputerComparer();
            list.Sort(comparer);
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S49", "Network Shares") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;

            AddToSheet(ref sheet, row++,
                new string[] {
				IL8NHelper._getstring(category, "S377", "Hosted By"),IL8NHelper._getstring(category, "S378", "Share UNC") }, _formatHeader);

            int max = GetMaxRows(list.Count);
            int hostedCount = 0;

            for (int i = 0; i < list.Count; i++)
            {
                SqlComputer computer = list[i];

                // Where is lazy, so the filter runs again for Any and for Select.
                var shares = computer.networkShares.Where(share => !share.IsHiddenAdminShare());

                if (!shares.Any()) continue;

                hostedCount++;
                // hostedCount is incremented before the check, so writing stops once the number of
                // computers with visible shares exceeds max.
                if (hostedCount > max) break;

                CellFormat detailFormat = _formatLeft;
                // The background follows the sheet row, so the first data row, row 2, gets
                // _formatLeft.
                if (row % 2 == 1) detailFormat = _formatAlt;

                // Share names become separate lines of one cell, e.g. "Data" and "Public" on two
                // lines.
                string shareList = string.Join(Environment.NewLine, shares.Select(s => s.name));

                AddToSheet(ref sheet, row++,
                    new string[]
                    { computer.name,
                shareList,

                    }, detailFormat);

                SetCellVerticalAlignment(ref sheet, 1, row, 1, VerticalAlignment.Top);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 40});

            if (hostedCount > 0)
            {
                book.Sheets.Add(sheet);
            }
        }
        /// <summary>
        /// Writes one MacOS share sheet for a domain from a map of computer name to share
        /// directories, one row per computer in the dictionary's enumeration order. It stops once
        /// the count exceeds the GetMaxRows value. The sheet is added even when the map is empty,
        /// leaving only the header.
        /// </summary>
        public static void MacSharepoints(Workbook book, string domainName, Dictionary<string, List<string>> computerShares)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S687", "File Shares-MacOS") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;
            int max = GetMaxRows(computerShares.Count);
            int count = 0;

            string[] headers = new string[] {
                IL8NHelper._getstring(category, "S377", "Hosted By"), IL8NHelper._getstring(category, "S688", "Share Directory")
            };
 
            AddToSheet(ref sheet, row++, headers, _formatHeader);

            foreach (string computerName in computerShares.Keys)
            {
                count++;
                if (count > max)
                {
                    break;
                }

                // Build share list as multiple lines in one cell
                string shareList = string.Join(Environment.NewLine, computerShares[computerName]);

                string[] detailVals = new string[]
                {
                    computerName,
                    shareList
                };

                // The first data row is row 2, so it gets _formatLeft.
                CellFormat detailFormat = (row % 2 == 0) ? _formatLeft : _formatAlt;

                AddToSheet(ref sheet, row++, detailVals, detailFormat);

                // vertical top alignment helps with many lines
                SetCellVerticalAlignment(ref sheet, 1, row, 1, VerticalAlignment.Top);
            }

            // Columns: host + shares list
            SetColumnWidths(ref sheet, new int[] { 1, 2}, new int[] { 30, 40});

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Adds Major Apps sheets in three passes: Windows, then Mac OS, then Linux. Each pass
        /// writes one sheet per domain that has apps, then one for computers without a domain,
        /// queried with domain id -1. An exception from any query is written to the console and
        /// ends the remaining passes.
        /// </summary>
        public static void AddMajorAppsSection(Workbook book, AssessmentData data)
        {
            try {
                Dictionary<string, Application> apps;
                foreach (var domain in data.domains)
                {
                    apps = data.GetWindowsMajorAppsForDomainAllComputers(domain.id);
                    if (apps.Count > 0) {
                        MajorApplicationsForOS(book, domain.name.ToUpper(), apps, "Windows",data);
                    }
                }

                apps = data.GetWindowsMajorAppsForDomainAllComputers(-1);
                if (apps.Count > 0) {
                    MajorApplicationsForOS(book, "No Domain", apps, "Windows",data);
                }

                foreach (var domain in data.domains)
                {
                    apps = data.GetMacOsMajorAppsForDomainAllComputers(domain.id);
                    if (apps.Count > 0) {
                        MajorApplicationsForOS(book, domain.name.ToUpper(), apps, "Mac OS", data);
                    }
                }
                
                apps = data.GetMacOsMajorAppsForDomainAllComputers(-1); 
                if (apps.Count > 0) {
                    MajorApplicationsForOS(book, "No Domain", apps, "Mac OS",data);
                }

                foreach (var domain in data.domains)
                {
                    apps = data.GetLinuxOsMajorAppsForDomain(domain.id);
                    if (apps.Count > 0) {
                        MajorApplicationsForOS(book, domain.name.ToUpper(), apps, "Linux", data);
                    }
                }

                apps = data.GetLinuxOsMajorAppsForDomain(-1);
                if (apps.Count > 0) {
                    MajorApplicationsForOS(book, "No Domain", apps, "Linux", data);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Writes one sheet of applications for one domain and OS, with columns for name, version,
        /// number of computers (as a number) and the comma-separated computer list. When
        /// DomainsTableIsEmptyAndAssessmentDataNotNull is true, the title uses ENDPOINTS_TITLE
        /// instead of the domain name.
        /// </summary>
        public static void MajorApplicationsForOS(Workbook book, string domainName, 
            Dictionary<string, Application> appsForOs, string osType, AssessmentData data)
        {
            string hostname = domainName;
            if (DomainsTableIsEmptyAndAssessmentDataNotNull(data))
            {
                hostname = ENDPOINTS_TITLE;
            }

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S250", "Major Apps") + "-" + Utility.GetComputerShortName(hostname) + "-" + osType);
            int row = 1;
            AddToSheet(ref sheet, row++,
                new string[] {
				IL8NHelper._getstring(category, "S383", "Application Name"), IL8NHelper._getstring(category, "S346", "Version"),
                "# "+IL8NHelper._getstring(category, "S9", "Computers"),IL8NHelper._getstring(category, "S9", "Computers")}, _formatHeader);


            int count = 0;

            int max = GetMaxRows(appsForOs.Count);

            foreach (KeyValuePair<string, Application> pair in appsForOs)
            {
                Application app = pair.Value;
                count++;
                // count increments before the check, so at most max apps are written.
                if (count > max) break;

                CellFormat detailFormat = _formatLeft;
                CellFormat detailCountFormat = _formatRight;
                CellFormat intDetailCountFormat = _intFormatRight;
                CellFormat detailCommaFormat = _formatLeft;
                // count is 1 for the first app, so odd-numbered apps use the plain formats and
                // even ones the Alt formats.
                if (count % 2 == 0)
                {
                    detailFormat = _formatAlt;
                    detailCountFormat = _formatAltRight;
                    intDetailCountFormat = _intFormatAltRight;
                    detailCommaFormat = _formatAlt;
                }

                string computers = "";
                computers = string.Join(", ", app.computerList.ToArray());
                // The computer list is cut to 32,000 characters, below Excel's 32,767-character
                // cell limit. It is then trimmed back at the last comma in that text and ended
                // with "...".
                if (computers.Length > 32000)
                {
                    computers = computers.Substring(0, 32000);
                    int pos = computers.LastIndexOf(',');
                    computers = computers.Substring(0, pos - 1);
                    computers += "...";
                }

                // didn't want to mess with original functionality of adding to the sheet with row.
                string version = app.Version;
                // Commas in versions become dots, so "10,0,1" becomes "10.0.1".
                if(version.Contains(","))
                {
                    version=version.Replace(",", ".");
                }
                // Only the count column is numeric; the other columns are written as text.
                StringOrInt[] vals = new StringOrInt[]
                {
                    new StringOrInt(app.Name, 0, true),
                    new StringOrInt(version, 0, true),
                    new StringOrInt("", app.count, false),
                    new StringOrInt(computers, 0, true),
                };

                CellFormat[] formats = new CellFormat[]
                { 
                    detailFormat, detailCountFormat, intDetailCountFormat, detailCommaFormat
                };

                StringOrInt.AddToSheet(ref sheet, row++, vals, formats, _formatWingdings, 1);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 60, 20, 20, 80 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes the password strength sheet from MBSA results, range by range. It also builds the
        /// Good/Potential/Severe pie chart from totals over all results, including results that get
        /// no row because of the row limit.
        /// </summary>
        public static void MbsaAssessment(Workbook book, AssessmentData data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S53", "Password Strength Assessment"));
            int row = 1;
            AddToSheet(ref sheet, row++,
                new string[] {
				IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S386", "Assessment") }, _formatHeader);

            int good = 0;
            int severe = 0;
            int potential = 0;

            List<string> ranges = data.GetMbsaRanges();

            int count = 0;
            foreach (string range in ranges)
            {
                List<Msba> msbaOutputItems = data.GetMbsaPasswordOutputForRange(range);
                int issueCount = 0;
                int itemCount = 0;
                // itemCount and max restart for each range, while count runs across all ranges and
                // drives the row alternation.
                int max = GetMaxRows(msbaOutputItems.Count);

                foreach (Msba msbaAssessment in msbaOutputItems)
                {
                    List<string> strList = new List<string>();
                    foreach (MbsaAccount account in msbaAssessment.Admin.AccountList)
                    {
                        StringBuilder accountStrBuilder = new StringBuilder();
                        // Each account contributes its WeakPassword, LockedOut and Disabled values
                        // joined with ", ". Empty values and "-" are skipped.
                        if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                        {
                            accountStrBuilder.Append(account.WeakPassword).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                        {
                            accountStrBuilder.Append(account.LockedOut).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                        {
                            accountStrBuilder.Append(account.Disabled).Append(", ");
                        }

                        if (accountStrBuilder.Length > 0)
                        {
                            // Removes the trailing ", ", so values "Weak" and "Disabled" for Guest
                            // give "Guest - Weak, Disabled". An account with no values adds no
                            // line.
                            accountStrBuilder.Length = accountStrBuilder.Length - 2;
                            strList.Add(account.User + " - " + accountStrBuilder);
                        }
                    }

                    CellFormat detailFormat = _formatLeft;
                    if (count % 2 == 1) detailFormat = _formatAlt;

                    // Both checks are case-insensitive substring tests. SEVERE is tested first, so
                    // text containing both words counts only as severe.
                    if (msbaAssessment.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        if (count % 2 == 1) detailFormat = _formatAltRedBold;
                        else detailFormat = _formatLeftRedBold;
                        issueCount++;
                        severe++;
                    }
                    else if (msbaAssessment.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        if (count % 2 == 1) detailFormat = _formatAltRed;
                        else detailFormat = _formatLeftRed;
                        issueCount++;
                        potential++;
                    }
                    else good++;

                    // The totals are updated before this check, so items past the limit still
                    // count toward the chart but get no row.
                    if (itemCount > max)
                    {
                        continue;
                    }
                    itemCount++;

                    string assmt = msbaAssessment.Assessment;
                    // The assessment text is followed in the same cell by one line per account
                    // detail.
                    foreach (string str in strList) assmt = assmt + Environment.NewLine + str;

                    AddToSheet(ref sheet, row++,
                        new string[]
                        {
                                msbaAssessment.Computer,
                                msbaAssessment.Ip,assmt
                        }, detailFormat);

                    count++;
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });

            // The chart is stored in the static _mbsaChart field; this method does not place it on
            // the sheet.
            _mbsaChart = Graphics.AddPieChart3D("MBSA",
                new string[]
                {
                IL8NHelper._getstring(category, "S60", "Good"),
                IL8NHelper._getstring(category, "S276", "Potential"),
                IL8NHelper._getstring(category, "S277", "Severe"),
                },
                new double[] { good, potential, severe });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds endpoint security and backup sheets for each domain with computers, then one for
        /// computers without a domain. BuildDetectByServiceList runs first with savedServices,
        /// before any sheet is written.
        /// </summary>
        public static void AddEndpointSecurityAndBackupSection(Workbook book,  AssessmentData data, string[] savedServices)
        {
            data.BuildDetectByServiceList(savedServices);

            SortedDictionary<string, int> computers;
            foreach (var domain in data.domains)
            {
                // Domains with no computers get no sheet.
                computers = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);

                if (computers.Count > 0)
                {
                    LogExcelExport(DateTime.Now.ToString() + " start AddEndpointSecurityAndBackupSection domain: " + domain.name);
                    AddEndpointSecurityAndBackup(book, data, domain.name.ToUpper(), computers, savedServices);
                }
            }

            computers = data.GetSortedNoDomainComputers();
            if (computers.Count > 0)
            {
                LogExcelExport(DateTime.Now.ToString() + " start AddEndpointSecurityAndBackupSection No Domain");
                string hostname = IL8NHelper._getstring(category, "S170", "No Domain");

                // When DomainsTableIsEmptyAndAssessmentDataNotNull is true, the no-domain sheet is
                // titled ENDPOINTS_TITLE instead of the localized No Domain label.
                if (DomainsTableIsEmptyAndAssessmentDataNotNull(data))
                {
                    hostname = ENDPOINTS_TITLE;
                }

                AddEndpointSecurityAndBackup(book, data, hostname, computers, savedServices);
            }
        }


    }
}
