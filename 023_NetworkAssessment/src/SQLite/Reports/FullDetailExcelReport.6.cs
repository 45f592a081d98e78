/*
 * Builds the Hyper-V, MacOS database, printer, share and major-application worksheets of the
 * full-detail Excel workbook. Each "Add...Section" method fetches grouped data from
 * AssessmentData, walks the groups by domain and calls a per-domain sheet builder. The sheet
 * builders share one pattern: create a worksheet, write header rows, sort the list, add data rows
 * with alternating formats, set column widths and append the sheet to the book. The "No Domain" or
 * "Other" group is held back and written after the named domains. The shared formats, row writers
 * and GetMaxRows helpers belong to other parts of the class.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Ionic.Zip;
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Data;
using Independentsoft.Office.Spreadsheet.Drawing;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Independentsoft.Office.Spreadsheet.Drawing.Charts;
using NetworkAssessment.Reports;
using Mask = NetworkAssessment.Reports.SecurityAssessmentReports.SecuritySharePermissionReport2.Mask;

// ReSharper disable StringCompareToIsCultureSpecific

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        #region Hyper-V

        /// <summary>
        /// Writes one sheet listing each Hyper-V host with one row per guest. The host name sits in
        /// column A, merged down across all of that host's guest rows. A host with no guest rows
        /// produces no rows at all, because rows are only emitted inside the guest loop.
        /// </summary>
        public static void HyperVServers(Workbook book, string domainName, List<SQLite.Data.SqlHyperVServer> list)
        {
            // The sheet name is the localized title joined to the short form of the domain name,
            // so each domain gets its own sheet.
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S46", "Hyper-V Servers") + "-" + Utility.GetComputerShortName(domainName));
            
            int i = 1;
            // The two header rows form a grouped header: "Host" spans both rows in column A, and
            // the guest title spans columns B to F above the five guest column captions.
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S357", "Host"), IL8N.IL8NHelper._getstring(category, "S358", "Hyper-V Guest Information"), }, _formatHeader);

            AddToSheet(ref sheet, i++, new[] { "", IL8N.IL8NHelper._getstring(category, "S359", "Name"), IL8N.IL8NHelper._getstring(category, "S360", "State"), IL8N.IL8NHelper._getstring(category, "S165", "Operating System"), IL8N.IL8NHelper._getstring(category, "S361", "Notes"), IL8N.IL8NHelper._getstring(category, "S163", "IP Address(es)") }, _formatHeader);
            // A1:A2 merges the "Host" caption down over both header rows, and B1:F1 merges the
            // guest group title across the five guest columns.
            MergedCell mergedCell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("B1:F1");
            sheet.MergedCells.Add(mergedCell);
            //let's sort it
            Data.SqlHyperVServerComparer comparer = new Data.SqlHyperVServerComparer();
            // The list is sorted in place with the Hyper-V comparer, so the caller's list order
            // changes too.
            list.Sort(comparer);


            // The outer loop runs to the count returned by GetMaxRows(list.Count) and indexes list
            // directly with that count.
            int maxLines = GetMaxRows(list.Count);

            //create row for each computer
            for (int computerCntr = 0; computerCntr < maxLines; computerCntr++)
            {
                //we know record is valid
                SQLite.Data.SqlHyperVServer h = list[computerCntr];

                //what is end count
                
                int hyperVGuestCount = h.hypervGuestRows.Count;

                // startI records the first sheet row used by this host, so the column-A merge can
                // start there once the last guest row is known.
                int startI = i;
                //now produce the lines
                for (int hyperVGuestCntr = 0; hyperVGuestCntr < h.hypervGuestRows.Count; hyperVGuestCntr++)
                {
                    DataRow row = h.hypervGuestRows[hyperVGuestCntr];
                    // Each guest field is read by column name from the guest DataRow through the
                    // SQLite helper.
                    String guestElementName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "elementName");
                    String guestOS = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "guestOperatingSystem");
                    String notes = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "notes");
                    String enabledState = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "enabledState");
                    String ipAddresses = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
                    // The raw enabledState value is converted to display text by
                    // AssessmentData.HyperVGetStateString before it is written.
                    String stateString = Data.AssessmentData.HyperVGetStateString(enabledState);
                    CellFormat fmt = _formatLeft;
                    // Alternate shading is picked by host index and not by sheet row, so every
                    // guest row of one host shares the same band.
                    if (computerCntr % 2 == 1) fmt = _formatAlt;
                    //first line only has host name
                    String firstCol = "";
                    // Only the first guest row carries text in column A. Later rows leave it
                    // blank, and the merge covers them.
                    if (hyperVGuestCntr == 0)
                    {
                        firstCol = h.name;
                        if (h.os != "")
                        {
                            // When the host OS is known it is added on a second line in
                            // parentheses, e.g. "HV01" with OS "Windows Server" gives
                            // "HV01\n(Windows Server)".
                            firstCol += "\n(" + h.os + ")";
                        }
                    }
                    //last line needs to merge
                    if (hyperVGuestCntr == (hyperVGuestCount - 1))
                    {
                        //merged cell
                        mergedCell = new MergedCell("A" + startI + ":A" + i);
                        // The merge is added on the last guest row, while i still equals that row.
                        // Example: startI = 3 with three guests gives rows 3, 4 and 5, and the
                        // merge A3:A5. A host with a single guest gets the one-cell range A3:A3.
                        sheet.MergedCells.Add(mergedCell);
                    }
                    // A null ipAddresses value is written as an empty string. The other fields go
                    // in as returned by GetStringFromDataRow.
                    AddToSheet(ref sheet, i, new[] { firstCol, guestElementName, stateString, guestOS, notes, ipAddresses ?? ""}, fmt);
                    if (hyperVGuestCntr == 0)
                    {
                        //set first column align
                        Cell firstCell = sheet.Rows[i - 1].Cells[0];
                        // The first-row cell is fetched through Rows[i - 1] after AddToSheet,
                        // which means the sheet's row collection is zero-based while i is the
                        // one-based Excel row. Its vertical alignment is set to Top so the host
                        // name sits at the top of the merged block.
                        firstCell.Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                    }
                    i++;
                }
            }

            // Column indexes 1 to 6 map one-to-one to the widths in the second array.
            SetColumnWidths(ref sheet,
                  new[] { 1, 2, 3, 4, 5,6 },
                  new[] { 40, 25, 15, 40, 70,70 }
                );

            // The sheet appears in the workbook only after it has been fully built.
            book.Sheets.Add(sheet);
        }
        #endregion
        #region MacOS
       

        /// <summary>
        /// Writes one MacOS database sheet for each named domain, in key order. Other and No Domain
        /// keys are skipped in the loop, and the "No Domain" group is written last.
        /// </summary>
        public static void AddMacOsDatabaseServersSection(Workbook book, SQLite.Data.AssessmentData data,int reportType)
        {
            var byDomain = data.GetMacDatabasesByDomain();

            // OrderBy sorts the domain keys with the default string comparer, so sheet order
            // follows the domain names alphabetically.
            foreach (var kvp in byDomain.OrderBy(kvp => kvp.Key))
            {
                //take the reports by domain
                string domainName = kvp.Key;
                //not domain?
                if (SQLite.Data.AssessmentData.IsOtherOrNoDomainKey(domainName))
                {
                    // Keys that IsOtherOrNoDomainKey flags are skipped here. Only the literal "No
                    // Domain" key is handled after the loop.
                    continue;
                }
                // A domain with an empty list gets no sheet.
                List<macos.MacDatabase> list = kvp.Value;
                if (list.Count > 0)
                {
                    //output server list
                    MacOsDatabaseServers(book, domainName, list);
                }
            }
            // The No Domain group is written whenever the key exists, even if its list is empty.
            // Its sheet name comes from GetOtherOrNoDomainString, which takes the rename flag
            // derived from reportType.
            if (byDomain.ContainsKey("No Domain"))
            {
                MacOsDatabaseServers(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), byDomain["No Domain"]);
            }
        }
        /// <summary>
        /// Writes one row per MacOS database, with IP address, upper-cased short server name,
        /// database name and version.
        /// </summary>
        public static void MacOsDatabaseServers(Workbook book, string domainName, List<macos.MacDatabase> list)
        {
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S671", "MacOS Databases") + "-" + Utility.GetComputerShortName(domainName));
            
            int i = 1;
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S154", "IP Address"), IL8N.IL8NHelper._getstring(category, "S353", "Server Name"), IL8N.IL8NHelper._getstring(category, "S672", "Database Name"), IL8N.IL8NHelper._getstring(category, "S518", "Version") }, _formatHeader);

            // The loop below runs over the full list.Count and does not use this maxLines value.
            int maxLines = GetMaxRows(list.Count);
            //sort
            macos.MacDatabaseIpComparer comparer = new macos.MacDatabaseIpComparer();
            // The list is sorted in place by IP with MacDatabaseIpComparer before the rows are
            // written.
            list.Sort(comparer);
            for (int compCntr = 0; compCntr < list.Count; compCntr++)
            {
                macos.MacDatabase r = list[compCntr];
                CellFormat fmt = _formatLeft;
                // Odd list positions get the alternate format, giving banded rows starting with
                // the plain format.
                if (compCntr % 2 == 1) fmt = _formatAlt;
                // The computer name is reduced to its short form and upper-cased, so the same host
                // always shows the same way whatever case was stored.
                string shortName = Utility.GetComputerShortName(r.ComputerName).ToUpper();
                AddToSheet(ref sheet, i++, new[]{r.IpAddress, shortName, r.Name, r.Version}, fmt);
            }
            SetColumnWidths(ref sheet,
                 new[] { 1, 2, 3, 4},
                 new[] { 30, 30 , 40, 40 }
               );
            book.Sheets.Add(sheet);
        }
        #endregion

        #region Printers
        

        
        /// <summary>
        /// Writes three groups of printer sheets: one per domain from the printer data, a single
        /// SNMP-discovered printer sheet, and one sheet per domain of shared printers with their
        /// permissions.
        /// </summary>
        public static void AddPrinterSection(Workbook book, SQLite.Data.AssessmentData data, int reportType)
        {
            // Any exception stops the rest of this section and is written to the console, but
            // sheets already added to the book stay there.
            try
            {
                // Both dictionaries are SortedDictionary, so the domain sheets come out in key
                // order. Both receive the same rename flag for the no-domain group.
                SortedDictionary<string, List<SQLite.Data.SqlPrinter>> myPrinters = data.GetPrinters(GetRenameNoDomainToOther(reportType));
                SortedDictionary<string, List<SQLite.Data.SqlShare>> sharePrinters = data.GetSharedPrinters(GetRenameNoDomainToOther(reportType));

                foreach (var kvp in myPrinters)
                {
                    string domainName = kvp.Key;
                    List<SQLite.Data.SqlPrinter> list = kvp.Value;
                    if (list.Count > 0)
                    {
                        // The SNMP group is skipped here and written once after the loop, so it
                        // always follows the domain printer sheets.
                        if (domainName == "Networked (from SNMP)") //IL8N-void
                        {
                            continue;
                        }
                        // The domain key is converted to a section name that may use the domain
                        // short name, and that name becomes part of the sheet name.
                        string sectionName = GetSectionNameFromDomainShortName(data, domainName, GetRenameNoDomainToOther(reportType));
                        
                        Printers(book, sectionName, list);
                    }
                }

                if (myPrinters.ContainsKey("Networked (from SNMP)")) //IL8N-void
                {
                    // The SNMP sheet gets a localized title, while the dictionary lookup uses the
                    // fixed key, because the data layer stores it under that literal string.
                    NetworkedPrinters(book, IL8N.IL8NHelper._getstring(category, "S364", "Networked (from SNMP)"), myPrinters["Networked (from SNMP)"]);
                }

                // Shared printers are written last, one sheet per domain key whose list has
                // entries.
                foreach (var kvp in sharePrinters)
                {
                    string domainName = kvp.Key;
                    List<SQLite.Data.SqlShare> list = kvp.Value;
                    if (list.Count > 0)
                    {
                        SharedPrinters(book, domainName, list);
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Replaces the leading domain name in a section key with the domain short name, keeping
        /// the text after the space. Keys starting with "No Domain (" or "Other (", and keys with
        /// no "(", are returned unchanged.
        /// </summary>
        public static string GetSectionNameFromDomainShortName(SQLite.Data.AssessmentData data, string domain, bool renameNoDomainToOther)
        {
            string newSectionName = domain;
            // Any exception in the helpers is swallowed and the key is returned as it came in.
            try
            {
                //if not No Domain or Other then replace
                if (!domain.StartsWith("No Domain (") && !domain.StartsWith("Other (") && domain.Contains("("))
                {
                    //is there shortname we can substitute?
                    string name = Utility.GetStringBefore(domain, " ").Trim();
                    // If the helpers split at the space, "corp.local (12)" gives name "corp.local"
                    // and after "(12)". A short name of "CORP" then yields "CORP (12)".
                    string after = Utility.GetStringAfter(domain, " ").Trim();
                    // An empty short name keeps the original key, so domains with no known short
                    // name still get a usable section name.
                    string shortDomain = data.GetDomainShortName(name, renameNoDomainToOther);
                    {
                        if (shortDomain != "")
                        {
                            newSectionName = shortDomain + " " + after;
                        }
                    }
                }

            }
            catch { }
            return newSectionName;
        }
        /// <summary>
        /// have to put (from Shares) in name because if there's a domain that matches up with the comnet discovered printer, then the hyperlink reference fails
        /// </summary>
        /// <param name="domainName"></param>
        /// <returns></returns>
        public static string GetDomainNameAddFromShares(string domainName)
        {
            // The suffix is added only once. A name already containing " (from Shares)" is
            // returned unchanged, and a null or empty name is returned as is.
            string returnVal = domainName;
            //add tag on there if there's somethign there
            if (!String.IsNullOrEmpty(returnVal) && !returnVal.Contains(" (from Shares)"))
            {
                returnVal += " (from Shares)";
            }
            return returnVal;
        }
        /// <summary>
        /// sharedPrinters
        /// </summary>
        /// <param name="book"></param>
        /// <param name="domainName">name of the section, typically the domain name</param>
        /// <param name="list"></param>
        public static void SharedPrinters(Workbook book, string domainName, List<SQLite.Data.SqlShare> list)
        {
            // The sheet name goes through GetDomainNameAddFromShares, so it carries the " (from
            // Shares)" suffix and stays distinct from the domain printer sheet of the same domain.
            String sheetName = GetDomainNameAddFromShares(IL8N.IL8NHelper._getstring(category, "S47", "Printers") + "-" + Utility.GetComputerShortName(domainName));
            Worksheet sheet = CreateWorksheet(sheetName);
            
            int i = 1;
            // The header merges make "Shared Printer" (A1:A2) and "User/Group" (B1:B2) span both
            // header rows, and "Share Permissions" span C1:E1 above its three permission columns.
            MergedCell mergedCell = new MergedCell("C1:E1");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("B1:B2");
            sheet.MergedCells.Add(mergedCell);
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S371", "Shared Printer"), IL8N.IL8NHelper._getstring(category, "S372", "User/Group"), IL8N.IL8NHelper._getstring(category, "S373", "Share Permissions"), }, _formatHeader);
            AddToSheet(ref sheet, i++, new[] { "", "", IL8N.IL8NHelper._getstring(category, "S374", "Full Control"), IL8N.IL8NHelper._getstring(category, "S375", "Change"), IL8N.IL8NHelper._getstring(category, "S376", "Read"), }, _formatHeader);
            // The loop runs to the GetMaxRows count and indexes list directly with that count.
            int maxLines = GetMaxRows(list.Count);
            //create a line for each computer
            for (int compCntr = 0; compCntr < maxLines; compCntr++)
            {
                SQLite.Data.SqlShare share = list[compCntr];
                CellFormat fmt = _formatLeft;
                String shareName = share.name;
                // The share path is added on a new line in parentheses. The combined text is used
                // only for a share with no trustees.
                if (share.path != "") shareName += System.Environment.NewLine + "(" + share.path + ")";
                // Shading is chosen per share, so all trustee rows of one share share the same
                // band.
                if (compCntr % 2 == 1) fmt = _formatAlt;
                // A share with no trustees still gets one row with blank user and permission
                // cells.
                if (share.trusteeList.Count == 0)
                {
                    AddToSheet(ref sheet, i++, new[] { shareName, "", "", "", "" }, fmt);
                }
                else
                {
                    // Column A is merged across all trustee rows of the share. Example: i = 3 with
                    // four trustees gives "A3:A6", and a single trustee gives the one-cell range
                    // "A3:A3".
                    string ov = "A" + i + ":A" + (i + share.trusteeList.Count - 1);
                    mergedCell = new MergedCell(ov);
                    sheet.MergedCells.Add(mergedCell);
                    for (int trusteeCntr = 0; trusteeCntr < share.trusteeList.Count; trusteeCntr++)
                    {
                        Trustee trustee = share.trusteeList[trusteeCntr];
                        //look for permission

                        uint mask = 0;
                        // If AccessMask does not parse, TryParse leaves mask at 0, so no
                        // permission names are matched beyond what Enum.Format gives for 0.
                        UInt32.TryParse(trustee.AccessMask, out mask);

                        // Enum.Format with "g" turns the mask into the Mask member names. Spaces
                        // are stripped and the string split on commas, so each entry is one flag
                        // name.
                        string flags = Enum.Format(typeof(Mask), mask, "g");
                        string[] split = flags.Replace(" ", string.Empty).Split(',');
                        List<string> flagSplit = new List<string>(split);
                        // Each trustee row has five cells. All start empty with the share's row
                        // format, and the permission cells are then given their own formats.
                        String[] printerPipeData = new string[5];
                        CellFormat[] printerPrintFormat = new CellFormat[5];
                        {
                            for (int i2 = 0; i2 < 5; i2++)
                            {
                                printerPipeData[i2] = "";
                                printerPrintFormat[i2] = fmt;
                            }
                        }
                        // Only the first trustee row writes the share name, since the merged A
                        // range shows just its top cell.
                        if (trusteeCntr == 0)
                            printerPipeData[0] = share.name;
                        printerPipeData[1] = trustee.Name;
                        // Full Control is tested by the formatted flag list having exactly 14
                        // names, not by a single flag. Any other count reports "n/a".
                        if (flagSplit.Count == 14)
                        {
                            //full control
                            if (trustee.AceType == "0")
                                printerPipeData[2] = "true";
                            else
                                printerPipeData[2] = "false";
                        }
                        else
                        {
                            // When the permission is absent the cell is "n/a", which
                            // SetYesNoNaFormat later blanks and greys.
                            printerPipeData[2] = "n/a";
                        }

                        // AceType "0" marks the entry as granting the permission ("true"). Any
                        // other AceType reports it as "false". The same rule is used for all three
                        // permission columns.
                        if (flagSplit.Contains("FileWriteData"))
                        {
                            if (trustee.AceType == "0")
                                printerPipeData[3] = "true";
                            else
                                printerPipeData[3] = "false";
                        }
                        else
                        {
                            // Change is shown only when FileWriteData is among the names, and Read
                            // only when FileReadData is.
                            printerPipeData[3] = "n/a";
                        }
                        if (flagSplit.Contains("FileReadData"))
                        {
                            if (trustee.AceType == "0")
                                printerPipeData[4] = "true";
                            else
                                printerPipeData[4] = "false";
                        }
                        else
                        {
                            printerPipeData[4] = "n/a";
                        }

                        //now be sure to set color
                        printerPrintFormat[2] = SetYesNoNaFormat(ref printerPipeData[2], compCntr, false);
                        // SetYesNoNaFormat replaces each "true"/"false"/"n/a" text with a glyph or
                        // blank through the ref argument and returns the matching coloured format.
                        // Shading parity follows compCntr.
                        printerPrintFormat[3] = SetYesNoNaFormat(ref printerPipeData[3], compCntr, false);
                        printerPrintFormat[4] = SetYesNoNaFormat(ref printerPipeData[4], compCntr, false);

                        AddToSheet(ref sheet, i++,
                           printerPipeData,
                           printerPrintFormat
                           );

                    }

                }
            }

            // Columns A and B are wide for the share names and trustee names, and the three
            // permission columns are narrow.
            SetColumnWidths(ref sheet,
                  new[] { 1, 2, 3, 4, 5 },
                  new[] { 60, 60, 15, 15, 15 }
                );



            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one row per printer for a domain, sorted by IP, showing IP, name, the server it
        /// was accessed from, location and comment.
        /// </summary>
        public static void Printers(Workbook book, string domainName, List<SQLite.Data.SqlPrinter> list)
        {
            //sort
            SQLite.Data.SqlPrinterComparerByIp comparer = new SQLite.Data.SqlPrinterComparerByIp();
            // The caller's list is sorted in place by IP before any row is written.
            list.Sort(comparer);

            // The sheet name uses domainName as given, without shortening. The caller passes a
            // section name that may already hold a short name.
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S47", "Printers") + "-" + domainName);
            
            int i = 1;
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S154", "IP Address"), IL8N.IL8NHelper._getstring(category, "S365", "Printer Name"), IL8N.IL8NHelper._getstring(category, "S362", "Printer Server"), IL8N.IL8NHelper._getstring(category, "S369", "Location"), IL8N.IL8NHelper._getstring(category, "S370", "Comment") }, _formatHeader);
          
            // The loop runs to the GetMaxRows count and indexes list directly.
            int maxLines = GetMaxRows(list.Count);
            //create a line for each computer
            for (int compCntr = 0; compCntr < maxLines; compCntr++)
            {
                //we know record is valid
                SQLite.Data.SqlPrinter p = list[compCntr];
                CellFormat fmt = _formatLeft;
                if (compCntr % 2 == 1) fmt = _formatAlt;
                string ip = "";
                // A null IP is written as an empty string. Other fields are passed through
                // unchanged.
                if (!String.IsNullOrEmpty(p.ip)) ip = p.ip;
                AddToSheet(ref sheet, i++, new[] { ip, p.Name, p.accessedFrom, p.location, p.comment }, fmt);
            }
            SetColumnWidths(ref sheet,
                  new[] { 1, 2, 3, 4, 5},
                  new[] {  30, 30, 30, 30, 30}
                );


            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes the SNMP-discovered printer sheet, sorted by IP, with hostname, description and
        /// any printer alerts. Rows with alerts are shaded red.
        /// </summary>
        public static void NetworkedPrinters(Workbook book, string domainName, List<SQLite.Data.SqlPrinter> list)
        {
            //sort
            SQLite.Data.SqlPrinterComparerByIp comparer = new SQLite.Data.SqlPrinterComparerByIp();
            list.Sort(comparer);

            // The sheet name uses the short form of the title passed in by AddPrinterSection.
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S47", "Printers") + "-" + Utility.GetComputerShortName(domainName));
            
            int i = 1;
          
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S154", "IP Address"), IL8N.IL8NHelper._getstring(category, "S365", "Printer Name"), IL8N.IL8NHelper._getstring(category, "S11", "Hostname"), IL8N.IL8NHelper._getstring(category, "S3", "Description"), IL8N.IL8NHelper._getstring(category, "S366", "Alerts") }, _formatHeader);
       

            int maxLines = GetMaxRows(list.Count);
            //create a line for each computer
            for (int compCntr = 0; compCntr < maxLines; compCntr++)
            {
                //we know record is valid
                SQLite.Data.SqlPrinter p = list[compCntr];
                string alerts = "";
                // A null or empty alert list leaves alerts as "". Otherwise the alerts are joined
                // with "\n", e.g. two alerts "Low toner" and "Paper jam" become "Low toner\nPaper
                // jam".
                if (p.alerts!=null && p.alerts.Count > 0)
                {
                    alerts = p.alerts[0];
                    for (int k = 1; k < p.alerts.Count; k++) alerts += "\n" + p.alerts[k];
                }
                string ip = "";
                if (!String.IsNullOrEmpty(p.ip)) ip = p.ip;
                //check for alert
                CellFormat fmt = _formatLeft;
                // A non-empty alert text switches the row to the red format pair, keeping the
                // odd/even banding. Rows without alerts use the normal pair.
                if (alerts != "")
                {
                    if (compCntr % 2 == 1) fmt = _formatAltRed;
                    else fmt = _formatLeftRed;
                }
                else
                {
                    if (compCntr % 2 == 1) fmt = _formatAlt;
                }
                AddToSheet(ref sheet, i++, new[] { ip, p.Name, p.hostname, p.description, alerts }, fmt);
            }

            SetColumnWidths(ref sheet,
                  new[] { 1, 2, 3, 4, 5},
                  new[] { 30, 30 , 30, 30, 30 }
                );
            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Turns a "true", "false" or "n/a" text (any case) into a display value and returns the
        /// matching format. Even row numbers get the plain variant and odd ones the Alt variant,
        /// and withThickRight picks the thick-border variant.
        /// </summary>
        public static CellFormat SetYesNoNaFormat(ref string val,int row,bool withThickRight)
        {
            CellFormat fmt = _formatLeft;
            // "n/a" becomes an empty cell in the gray format with font size 10.
            if (val.ToLower() == "n/a")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) fmt = _formatWingdingsGrayThick;
                    else fmt = _formatWingdingsGray;
                }
                else
                {
                    if (withThickRight) fmt = _formatWingdingsAltGrayThick;
                    else fmt = _formatWingdingsAltGray;
                }
                val = "";
                // The font size is set on the format object returned from the shared format
                // fields, not on a new one.
                fmt.Font.Size = 10;
            }
            else if (val.ToLower() == "true")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) fmt = _formatWingdingsGreenThick;
                    else fmt = _formatWingdingsGreen;
                }
                else
                {
                    if (withThickRight) fmt = _formatWingdingsAltGreenThick;
                    else fmt = _formatWingdingsAltGreen;
                }
                // "true" is replaced by a single glyph character in the green format, sized 14 and
                // bold.
                val = "\uF0FC";
                fmt.Font.Size = 14;
                fmt.Font.Bold = true;
            }
            else if (val.ToLower() == "false")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight) fmt = _formatWingdingsRedThick;
                    else fmt = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight) fmt = _formatWingdingsAltRedThick;
                    else fmt = _formatWingdingsAltRed;
                }
                // "false" is replaced by a different glyph character in the red format, with the
                // same size and bold setting.
                val = "\uF0FB";
                fmt.Font.Size = 14;
                fmt.Font.Bold = true;

            }
            else
            {
                // Any other text keeps its value but gets the red format. The font settings are
                // left as they are.
                if (row % 2 == 0)
                {
                    if (withThickRight) fmt = _formatWingdingsRedThick;
                    else fmt = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight) fmt = _formatWingdingsAltRedThick;
                    else fmt = _formatWingdingsAltRed;
                }
            }
            return fmt;
        }
       #endregion
        #region Shares

        

        

        /// <summary>
        /// Writes one network share sheet per named domain, with names upper-cased, then a final
        /// sheet for the "No Domain" group.
        /// </summary>
        public static void AddNetworkSharesSection(Workbook book, SQLite.Data.AssessmentData data, int reportType)
        {
            // SortedDictionary gives domain order. The true argument is passed straight to
            // GetNetworkShares.
            SortedDictionary<string, List<SQLite.Data.SqlComputer>> shares = data.GetNetworkShares(true);
            foreach (var kvp in shares)
            {
                string domainName = kvp.Key;
                // Other and No Domain keys are skipped in the loop. The literal "No Domain" key is
                // written after it.
                if (SQLite.Data.AssessmentData.IsOtherOrNoDomainKey(domainName)) continue;
                List<SQLite.Data.SqlComputer> list = kvp.Value;
                if (list.Count > 0)
                {
                    NetworkShares(book, domainName.ToUpper(), list);
                }
            }
            if (shares.ContainsKey("No Domain"))
            {
                // The No Domain group gets its sheet name from GetOtherOrNoDomainString, which
                // takes the rename flag derived from reportType.
                NetworkShares(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), shares["No Domain"]);
            }
        }
        /// <summary>
        /// Writes one row per computer, with its name and all of its share names stacked in one
        /// cell.
        /// </summary>
        public static void NetworkShares(Workbook book, string domainName, List<SQLite.Data.SqlComputer> list)
        {
            //sort by computer
            Data.SqlComputerComparer comparer = new Data.SqlComputerComparer();
            // The computer list is sorted in place with SqlComputerComparer before any row is
            // written.
            list.Sort(comparer);
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S49", "Network Shares") + "-" + Utility.GetComputerShortName(domainName));
            
            int i = 1;
           
            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S377", "Hosted By"),  IL8N.IL8NHelper._getstring(category, "S378", "Share UNC") }, _formatHeader);
            int maxLines = GetMaxRows(list.Count);

            // counter caps the rows at maxLines. The loop stops as soon as it goes past that
            // limit.
            int counter = 0;
            //create a line for each computer
            for (int compCntr = 0; compCntr < list.Count; compCntr++)
            {
                counter++;
                if (counter > maxLines) break;
                //we know record is valid
                SQLite.Data.SqlComputer c = list[compCntr];
                CellFormat fmt = _formatLeft;
                if (compCntr % 2 == 1) fmt = _formatAlt;
                //make string of the shares
                string shares = "";
                foreach (var share in c.networkShares)
                {

                    // Share names are joined with Environment.NewLine, so a computer with shares
                    // "C$" and "Data" shows "C$" and "Data" on two lines. A computer with no
                    // shares gets an empty cell.
                    if (shares == "") shares = share.name;
                    else shares += System.Environment.NewLine + share.name;
                   
                }
                // The row is written at i and i is advanced. The alignment call below receives the
                // advanced value.
                AddToSheet(ref sheet, i++, new[]{ c.name, shares }, fmt);
                //set the vertical align
                SetCellVerticalAlignment(ref sheet, 1, i, 1, VerticalAlignment.Top);
            }

            SetColumnWidths(ref sheet,
                  new[] { 1, 2 },
                  new[] { 30, 40 }
                );


            book.Sheets.Add(sheet);
        }
        
        /// <summary>
        /// Writes MacOS share sheets per named domain in key order, upper-casing the names, then
        /// the "No Domain" group last.
        /// </summary>
        public static void AddMacOsSharesSection(Workbook book, SQLite.Data.AssessmentData data, int reportType)
        {
            var shares = data.GetMacShareDataByDomain();
            foreach (var kvp in shares.OrderBy(kvp=>kvp.Key))
            {
                string domainName = kvp.Key;
                //not domain?
                if (SQLite.Data.AssessmentData.IsOtherOrNoDomainKey(domainName))
                {
                    // Keys flagged by IsOtherOrNoDomainKey are skipped here. Only the literal "No
                    // Domain" key is written after the loop.
                    continue;
                }
                // Each value maps a computer name to the list of its share directories.
                Dictionary<String,List<string>> list = kvp.Value;
                if (list.Count > 0)
                {
                    //output server list
                    MacOsShares(book, domainName.ToUpper(), list);
                }
            }
            // As in the other sections, the No Domain group is written whenever the key exists,
            // under the name from GetOtherOrNoDomainString.
            if (shares.ContainsKey("No Domain"))
            {
                MacOsShares(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), shares["No Domain"]);
            }
        }
        /// <summary>
        /// Writes one row per computer with its share directories stacked in one cell, limited to
        /// the GetMaxRows count.
        /// </summary>
        public static void MacOsShares(Workbook book, string domainName, Dictionary<string,List<string>> list)
        {
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S673", "MacOS Shares") + "-" + Utility.GetComputerShortName(domainName));
            
            int i = 1;

            AddToSheet(ref sheet, i++, new[] { IL8N.IL8NHelper._getstring(category, "S377", "Hosted By"), IL8N.IL8NHelper._getstring(category, "S674", "Share Directory") }, _formatHeader);
            int maxLines = GetMaxRows(list.Count);

            int counter = 0;
            
            // Dictionary keys have no index, so a toggled flag gives the alternating shading
            // instead of an index parity test.
            bool useAlt = false;
            //create a line for each computer
            foreach (string computerName in list.Keys)
            {
                counter++;
                // counter stops the loop once the maxLines limit is passed. Rows follow the
                // dictionary's key enumeration order, since nothing sorts them.
                if (counter > maxLines) break;

                // string.Join gives one line per directory. An empty list yields an empty cell.
                string shares = string.Join(Environment.NewLine, list[computerName]);

                // The flag starts false, so the first row uses the plain format and the rows then
                // alternate.
                CellFormat fmt = useAlt ? _formatAlt : _formatLeft;
                useAlt = !useAlt;

                AddToSheet(ref sheet, i++, new[] { computerName, shares }, fmt);
                
                // The alignment helper receives i after it has been advanced by the AddToSheet
                // call.
                SetCellVerticalAlignment(ref sheet, 1, i, 1, VerticalAlignment.Top);
            }

            SetColumnWidths(ref sheet,
                  new[] { 1, 2 },
                  new[] { 30, 40 }
                );

            book.Sheets.Add(sheet);
        }
        #endregion

        #region Common Applications

        /// <summary>
        /// Writes major-application sheets grouped by OS (Linux, then Windows, then Mac OS). Each
        /// OS gets one sheet per domain with entries, then one for computers with no domain.
        /// </summary>
        public static void AddMajorAppsSection(Workbook book, SQLite.Data.AssessmentData data, int reportType)
        {
            // Any exception ends the whole section and is printed to the console, so later OS
            // groups are then not written.
            try
            {
                // The Linux part runs only when the Linux tables exist. Windows and Mac OS are
                // always attempted.
                if (data.HasLinuxDataTables())
                {
                    //linux and weird, we don't store the information in an easy way, so we need to do multiple domain iterations
                    foreach (SQLite.Data.SqlDomain d in data.domains)
                    {
                        // Each lookup is by domain id, and a domain with no applications gets no
                        // sheet.
                        Dictionary<String, global::NetworkAssessment.Application> l = data.GetLinuxOsMajorAppsForDomain(d.id);
                        if (l.Count > 0)
                        {
                            //output server list
                            MajorApplicationsForOS(book, d.name.ToUpper(), l, "Linux");
                        }
                    }

                    // The id -1 selects computers outside any domain. Their sheet uses the
                    // Other/No Domain name chosen by the report type.
                    Dictionary<String, global::NetworkAssessment.Application> linux = data.GetLinuxOsMajorAppsForDomain(-1);
                    if (linux.Count > 0)
                    {
                        MajorApplicationsForOS(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), linux, "Linux");
                    }
                }
                foreach (SQLite.Data.SqlDomain d in data.domains)
                {
                    //swindows only works the opposite way
                    Dictionary<String, global::NetworkAssessment.Application> l = data.GetWindowsMajorAppsForDomainAllComputers(d.id);
                    if (l.Count > 0)
                    {
                        //output server list
                        MajorApplicationsForOS(book, d.name.ToUpper(), l, "Windows");
                    }
                }
                // The same id -1 lookup is repeated for Windows, so each OS has its own no-domain
                // sheet.
                Dictionary<String, global::NetworkAssessment.Application> windows = data.GetWindowsMajorAppsForDomainAllComputers(-1);
                if (windows.Count > 0)
                {
                    MajorApplicationsForOS(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), windows, "Windows");
                }
                foreach (SQLite.Data.SqlDomain d in data.domains)
                {
                    // Mac OS follows the same per-domain, then -1, order as the two OS groups
                    // before it.
                    Dictionary<String, global::NetworkAssessment.Application> l = data.GetMacOsMajorAppsForDomainAllComputers(d.id);
                    if (l.Count > 0)
                    {
                        //output server list
                        MajorApplicationsForOS(book, d.name.ToUpper(), l, "Mac OS");
                    }
                }
                Dictionary<String, global::NetworkAssessment.Application> macos = data.GetMacOsMajorAppsForDomainAllComputers(-1);
                if (macos.Count > 0)
                {
                    MajorApplicationsForOS(book, global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), macos, "Mac OS");
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        }
        #endregion
    }
}
