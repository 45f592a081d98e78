/*
 * Builds worksheets for a spreadsheet asset report from assessment data. GetSecurityGroupMembers
 * turns a group's members into cell text, and DriveDetails writes one row per Windows disk and
 * Linux mount point. Computers writes a per-domain inventory sheet and queues a last-login pie
 * chart in the shared computerCharts collection, while ServerAging and WorkstationAging hand
 * filtered computer lists to AddAgingTable. Each sheet is filled through shared helpers such as
 * AddToSheet and SetColumnWidths with a 1-based row counter that increases after every write.
 * Sheets are then appended to the Workbook passed in, and labels come from IL8NHelper with English
 * fallback text.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Drawing;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        /// <summary>
        /// Sorts a group's members into enabled, disabled and other lists by their Access value,
        /// then returns cell lines such as "Enabled: a, b" and " Disabled: c". A header such as
        /// "Admins (corp/IT/Admins) 3 Total: 2 Enabled, 1 Disabled" is written to val. Members with
        /// an empty display name are skipped. Collection stops near 32000 characters so the joined
        /// text stays under the 32767-character cell limit named in the notice line.
        /// </summary>
        public static List<string> GetSecurityGroupMembers(AssessmentData data, SqlDomain domain, CachedGroupWithData cg, out string val)
        {

            List<string> securityGroupMembers = new List<string>();
            List<string> enabled = new List<string>();
            List<string> disabled = new List<string>();
            List<string> other = new List<string>();

            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers start " + cg.name);
            // Running budget for the cell text: each collected name adds its length plus 2 for the
            // ", " separator. For example, "Ann" and "Bob" bring it to 10.
            int totalDisplayedLength = 0;
            foreach (MemberWithData m in cg.memberWithDataList)
            {
                string sam = m.DisplayName;
                if (sam == "")
                {
                    continue;
                }

                string res = sam;
                if (res.Contains("'"))
                {
                    res = sam.Replace("'", "''");
                }
                string access = m.Access;
                // The comparison ignores case through ToLower. Any value other than "enabled" or
                // "disabled", including an empty one, puts the member in the other list.
                if (access.ToLower() == "disabled")
                    disabled.Add(sam);
                else if (access.ToLower() == "enabled")
                    enabled.Add(sam);
                else
                    other.Add(sam);
                totalDisplayedLength += sam.Length + 2;

                // The member that pushes the budget past 32000 has already been added before the
                // break, so the lists can run over by one name.
                if (totalDisplayedLength > 32000)
                {
                    break;
                }
            }
            // Sorting happens only after collection. When the budget cuts the loop short, the kept
            // members are the first ones enumerated, not the alphabetically first.
            enabled.Sort();
            disabled.Sort();
            other.Sort();
            LogExcelExport(DateTime.Now.ToString() + " GetSecurityGroupMembers end " + cg.name);

            val = cg.name + " (" + domain.name + "/" + cg.ou + "/" + cg.name + ")";
            int totalCount = enabled.Count + disabled.Count + other.Count;
            string memAryEnd = totalCount.ToString() + " " + IL8NHelper._getstring(category, "S123", "Total") + ": " + enabled.Count.ToString() + " " + IL8NHelper._getstring(category, "S13", "Enabled") + ", " + disabled.Count.ToString() + " " + IL8NHelper._getstring(category, "S16", "Disabled");
            // Once the budget was exceeded, the counts cover only the collected members, so the
            // label switches from Total to Displayed.
            if (totalDisplayedLength > 32000)
            {
                memAryEnd = (totalCount) + " " + IL8NHelper._getstring(category, "S567", "Displayed") + ": " + enabled.Count.ToString() + " " + IL8NHelper._getstring(category, "S13", "Enabled") + ", " + disabled.Count.ToString() + " " + IL8NHelper._getstring(category, "S16", "Disabled");
            }
            // The unknown-status count is appended only when at least one member had an
            // unrecognised Access value.
            if (other.Count > 0)
            {
                memAryEnd = memAryEnd + ", " + other.Count.ToString() + " " + IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)");
            }
            val = val + " " + memAryEnd;

            string enabledPreamble = IL8NHelper._getstring(category, "S13", "Enabled") + ": ";
            string disabledPreamble = IL8NHelper._getstring(category, "S16", "Disabled") + ": ";
            string otherPreamble = IL8NHelper._getstring(category, "S430", "Status Unknown (due to OU filtering)") + ": ";
            string enabledToDisplay = string.Join(", ", enabled.ToArray());
            string disabledToDisplay = string.Join(", ", disabled.ToArray());
            string otherToDisplay = string.Join(", ", other.ToArray());

            // Second guard on the joined text. If the three strings together pass 32000, each gets
            // a share of 32000 in proportion to its own length.
            long totalDisplayLength = enabledToDisplay.Length + disabledToDisplay.Length + otherToDisplay.Length;
            if (totalDisplayLength > 32000)
            {
                // Each share is that list's fraction of the combined length. For example, 24000
                // enabled and 12000 disabled characters give 2/3 and 1/3.
                decimal enabledPct = (decimal)enabledToDisplay.Length / totalDisplayLength;
                decimal disabledPct = (decimal)disabledToDisplay.Length / totalDisplayLength;
                decimal otherPct = (decimal)otherToDisplay.Length / totalDisplayLength;
                enabledPct = (decimal)enabledToDisplay.Length / totalDisplayLength;
                disabledPct = (decimal)disabledToDisplay.Length / totalDisplayLength;
                otherPct = (decimal)otherToDisplay.Length / totalDisplayLength;

                // The cast drops the fraction. Continuing the example, enabled gets 21333
                // characters and disabled gets 10666.
                int enabledMaxLength = (int)(new decimal(32000) * enabledPct);
                int disabledMaxLength = (int)(new decimal(32000) * disabledPct);
                int otherMaxLength = (int)(new decimal(32000) * otherPct);
                if (enabledToDisplay.Length > enabledMaxLength)
                {
                    if (enabled.Count > 0)
                    {
                        int truncatedLength = enabledToDisplay.Length - enabledMaxLength;
                        int truncationSizeFromEnabled = enabled[enabled.Count - 1].Length;
                        // Text is cut only when the excess is longer than the list's last name. In
                        // the example, enabled is 2667 characters over, so it is cut to 21333
                        // characters plus "...". An excess of 5 against a 10-character last name
                        // leaves the text whole.
                        if (truncatedLength > truncationSizeFromEnabled)
                        {
                            enabledToDisplay = enabledToDisplay.Substring(0, enabledMaxLength) + "...";
                        }
                    }
                }
                if (disabledToDisplay.Length > disabledMaxLength)
                {
                    if (disabled.Count > 0)
                    {
                        int truncatedLength = disabledToDisplay.Length - disabledMaxLength;
                        int truncationSizeFromDisabled = disabled[disabled.Count - 1].Length;
                        if (truncatedLength > truncationSizeFromDisabled)
                        {
                            disabledToDisplay = disabledToDisplay.Substring(0, disabledMaxLength) + "...";
                        }
                    }
                }
                if (otherToDisplay.Length > otherMaxLength)
                {
                    if (other.Count > 0)
                    {
                        int truncatedLength = otherToDisplay.Length - otherMaxLength;
                        int truncationSizeFromOther = other[other.Count - 1].Length;
                        if (truncatedLength > truncationSizeFromOther)
                        {
                            otherToDisplay = otherToDisplay.Substring(0, otherMaxLength) + "...";
                        }
                    }
                }
            }
            // Only non-empty lists produce a line. The disabled and unknown lines are prefixed
            // with a space.
            if (enabled.Count > 0)
                securityGroupMembers.Add(enabledPreamble + enabledToDisplay);
            bool hit31kOrLess = false;
            if (disabled.Count > 0 && !hit31kOrLess)
            {
                securityGroupMembers.Add(" " + disabledPreamble + disabledToDisplay);
            }
            if (other.Count > 0 && !hit31kOrLess)
            {
                securityGroupMembers.Add(" " + otherPreamble + otherToDisplay);
            }
            // The notice is added only when the collection loop stopped early on the 32000 budget.
            if (totalDisplayedLength > 32000)
            {
                securityGroupMembers.Add(" " + IL8NHelper._getstring(category, "S568", "(Cell can only display 32767 characters. Only first results processed are shown.)"));
            }
            return securityGroupMembers;
        }

        /// <summary>
        /// Builds the Drive Detail sheet. A header row comes first. Then, for each domain, its
        /// computers are taken in Id order, and each writes its Windows disk rows followed by its
        /// Linux mount-point rows. Computers fetched with domain id -1 follow, labelled "None".
        /// When no data row was written, a one-cell "No drives detected." sheet is added instead.
        /// </summary>
        public static void DriveDetails(Workbook book, AssessmentData data)
        {
            Worksheet wrksht = CreateWorksheet(IL8NHelper._getstring(category, "S408", "Drive Detail"));
            CellFormat format = _formatLeft;
            // Both row helpers take this counter by ref and advance it, so rows from every
            // computer follow each other without gaps.
            int row = 1;
            AddToSheet(ref wrksht, row++, new string[] { IL8NHelper._getstring(category, "S7", "Domain"), IL8NHelper._getstring(category, "S146", "Computer"), IL8NHelper._getstring(driveCategory, "S19", "Drive"), IL8NHelper._getstring(driveCategory, "S157", "Model"), IL8NHelper._getstring(driveCategory, "S158", "Serial Number"), IL8NHelper._getstring(driveCategory, "S20", "Capacity") + " (GB)", IL8NHelper._getstring(driveCategory, "S21", "Used") + " (GB)", "% " + IL8NHelper._getstring(driveCategory, "S21", "Used"), IL8NHelper._getstring(driveCategory, "S23", "Available") + " (GB)", "% " + IL8NHelper._getstring(driveCategory, "S23", "Available") }, _formatHeader);

            foreach (SqlDomain domain in data.GetDomains())
            {
                SortedDictionary<String, Computer> sd_computers = data.GetSortedComputersDataForDomainWithCache(domain.id);
                // The dictionary is keyed by string, but rows are written in computer Id order.
                foreach (Computer computer in sd_computers.Values.OrderBy(c => c.Id))
                {
                    AddToSheetWindowsComputerDriveDetails(computer, ref wrksht, ref row, domain.name, format, data);
                    AddToSheetLinuxComputerDriveDetails(computer, ref wrksht, ref row, domain.name, format);
                }

            }

            foreach (Computer computer in data.GetComputerDetailsByDomain(-1))
            {
                AddToSheetWindowsComputerDriveDetails(computer, ref wrksht, ref row, "None", format, data);
                AddToSheetLinuxComputerDriveDetails(computer, ref wrksht, ref row, "None", format);
            }
            // Ten widths, one for each of the ten header columns.
            SetColumnWidths(ref wrksht, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 30, 30, 30, 40, 45, 18, 18, 18, 18, 18 });
            // After the header, row is 2. Anything above that means at least one disk or mount
            // point was written.
            if (row > 2) book.Sheets.Add(wrksht);
            else
            {
                Worksheet wrksht2 = CreateWorksheet(IL8NHelper._getstring(category, "S408", "Drive Detail"));
                AddToSheet(ref wrksht2, 1, new string[] { IL8NHelper._getstring(category, "S335001", "No drives detected.") }, _formatLeft);
                SetColumnWidths(ref wrksht2, new int[] { 1 }, new int[] { 41 });
                book.Sheets.Add(wrksht2);
            }
        }

        /// <summary>
        /// Writes one row per Disk of the computer. Model and serial number come from the first
        /// physical-disk row matched by the trimmed drive letter, and stay empty when the lookup
        /// returns null or no rows. Avail and Total are parsed with Double.Parse, so non-numeric
        /// text throws. Percentages are stored as fractions and shown through the percent format:
        /// Total "100" and Avail "25" give used 75, % used 0.75 and % available 0.25.
        /// </summary>
        public static void AddToSheetWindowsComputerDriveDetails(Computer computer, ref Worksheet sheet, ref int row, string domainName, CellFormat format, AssessmentData data)
        {
            foreach (Disk disk in computer.Disks)
            {
                string modelTable = "";
                string serialNumberTable = "";
                string model = string.Empty;
                string serialNumber = string.Empty;

                // The using block disposes the DataTable once model and serial have been read.
                // modelTable and serialNumberTable are filled by the call but not used here.
                using (System.Data.DataTable dt = data.GetPhysicalDiskRowFromDriveLetter(computer.Id, disk.Drive.Trim(), ref modelTable, ref serialNumberTable))
                {
                    if (dt != null)
                    {
                        foreach (System.Data.DataRow dataRow in dt.Rows)
                        {
                            model = SQLiteDatabase.GetStringFromDataRow(dataRow, "model");
                            serialNumber = SQLiteDatabase.GetStringFromDataRow(dataRow, "serialNumber");
                            // Only the first matching physical-disk row is used.
                            break;
                        }
                    }
                }

                double availGB = Double.Parse(disk.Avail);
                double totalGB = Double.Parse(disk.Total);
                double usedGB = totalGB - availGB;
                // A total and available of 0 give 0/0, which is NaN. ReturnNumberIfDoubleIsNaN
                // turns that into 0 and rounds other values to four places.
                double percentUsed = 1.0d - (availGB / totalGB);
                percentUsed = ReturnNumberIfDoubleIsNaN(percentUsed);
                double percentAvail = (availGB / totalGB);
                percentAvail = ReturnNumberIfDoubleIsNaN(percentAvail);

                // Text columns pass the string with flag true. Numeric columns pass an empty
                // string, the double value and flag false, so they stay numbers for the cell
                // formats.
                StringOrDouble[] rowValues = new StringOrDouble[] {
                        new StringOrDouble( domainName, 0, true),
                        new StringOrDouble( computer.Name, 0, true),
                        new StringOrDouble( disk.Drive.Trim(), 0, true),
                        new StringOrDouble( model, 0, true),
                        new StringOrDouble( serialNumber, 0, true),
                        new StringOrDouble( "", totalGB, false),
                        new StringOrDouble( "", usedGB, false),
                        new StringOrDouble( "", percentUsed, false),
                        new StringOrDouble( "", availGB, false),
                        new StringOrDouble( "", percentAvail, false)
                    };

                // One format per value, in the same order as rowValues. The GB columns use two
                // decimals, and the two percentage columns use the percent format.
                CellFormat[] formats = {
                        format,                         // Domain
                        format,                         // Computer
                        format,                         // Drive
                        format,                         // Model
                        format,                         // Serial Number
                        _decimal2PlacesFormatLeft,      // Capacity (GB)
                        _decimal2PlacesFormatLeft,      // Used (GB)
                        _decimal2PlacesPercentFormatLeft, // % Used
                        _decimal2PlacesFormatLeft,      // Available
                        _decimal2PlacesPercentFormatLeft  // % Available
                    };

                // The post-increment advances the caller's row through the ref parameter.
                StringOrDouble.AddToSheet(ref sheet, row++, rowValues, formats, _formatWingdings);
            }
        }
        /// <summary>
        /// Writes one row per Linux mount point, putting the trimmed mountedOn path in the Drive
        /// column and leaving Model and Serial Number empty. Nothing is written when the computer,
        /// its linuxComputer or the mountPoints list is null. For example, availGb "30" and totalGb
        /// "120" give used 90, % used 0.75 and % available 0.25.
        /// </summary>
        public static void AddToSheetLinuxComputerDriveDetails(Computer computer, ref Worksheet sheet, ref int row, string domainName, CellFormat format)
        {
            if (computer != null && computer.linuxComputer != null && computer.linuxComputer.mountPoints != null)
            {
                foreach (LinuxMountPoint lmp in computer.linuxComputer.mountPoints)
                {
                    // No model or serial number available for Linux computers
                    string model = "";
                    string serialNumber = "";

                    // Use invariant culture to ensure proper number parsing regardless of locale
                    double availGB;
                    // The parse is first tried with the current culture and retried with the
                    // invariant culture only when that fails. If both fail, TryParse leaves the
                    // out value at 0.
                    if (!Double.TryParse(lmp.availGb, out availGB))
                    {
                        Double.TryParse(lmp.availGb, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out availGB);
                    }

                    double totalGB;
                    if (!Double.TryParse(lmp.totalGb, out totalGB))
                    {
                        Double.TryParse(lmp.totalGb, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out totalGB);
                    }

                    // Used space is derived as total minus available. No used-space value is read
                    // from the mount point.
                    double usedGB = totalGB - availGB;
                    double percentUsed = 1.0d - (availGB / totalGB);
                    // Round to 4 decimal places for accurate percentage display
                    // This maintains precision while avoiding floating-point display issues
                    percentUsed = Math.Round(percentUsed, 4);
                    double percentAvail = (availGB / totalGB);
                    percentAvail = Math.Round(percentAvail, 4);

                    StringOrDouble[] rowValues = new StringOrDouble[] {
                            new StringOrDouble( domainName, 0, true),
                            new StringOrDouble( computer.Name, 0, true),
                            new StringOrDouble( lmp.mountedOn.Trim(), 0, true),
                            new StringOrDouble( model, 0, true),
                            new StringOrDouble( serialNumber, 0, true),
                            new StringOrDouble( "", totalGB, false),
                            new StringOrDouble( "", usedGB, false),
                            new StringOrDouble( "", percentUsed, false),
                            new StringOrDouble( "", availGB, false),
                            new StringOrDouble( "", percentAvail, false)
                        };

                    CellFormat[] formats = {
                            format,                         // Domain
                            format,                         // Computer
                            format,                         // Drive
                            format,                         // Model
                            format,                         // Serial Number
                            _decimal2PlacesFormatLeft,      // Capacity (GB)
                            _decimal2PlacesFormatLeft,      // Used (GB)
                            _decimal2PlacesPercentFormatLeft, // % Used
                            _decimal2PlacesFormatLeft,      // Available
                            _decimal2PlacesPercentFormatLeft  // % Available
                        };

                    StringOrDouble.AddToSheet(ref sheet, row++, rowValues, formats, _formatWingdings);
                }
            }
        }


        /// <summary>
        /// Converts NaN to 0 and rounds any other value to four decimal places with Math.Round's
        /// default midpoint rule. For example, 0.123456 becomes 0.1235.
        /// </summary>
        public static double ReturnNumberIfDoubleIsNaN(double value)
        {
            if (Double.IsNaN(value))
            {
                return 0.0;
            }
            else
            {
                return Math.Round(value, 4);
            }
        }

        #region Computers
        /// <summary>
        /// Chooses the sheet-name suffix. ENDPOINTS_TITLE is used when
        /// DomainsTableIsEmptyAndAssessmentDataNotNull is true, otherwise the domain name. Either
        /// is passed through Utility.GetComputerShortName.
        /// </summary>
        static string IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(AssessmentData data, SqlDomain domain)
        {
            string title = "";
            if (DomainsTableIsEmptyAndAssessmentDataNotNull(data))
            {
                title = Utility.GetComputerShortName(ENDPOINTS_TITLE);
            }
            else
            {
                title = Utility.GetComputerShortName(domain.name);
            }
            return title;
        }
        /// <summary>
        /// Writes a per-domain computer inventory sheet and returns without adding anything when
        /// the domain has no computers. The column layout depends on whether the computers table
        /// has "access" and "description" columns. Each row gets MAC addresses, DNS entries,
        /// netmask, CIDR and a formatted last login. Logins are counted into within-30-days,
        /// over-30-days and never buckets for a pie chart.
        /// </summary>
        public static void Computers(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            SortedDictionary<String, Computer> sd_computers = data.GetSortedComputersDataForDomainWithCache(domain.id);
            if (sd_computers.Count == 0)
            {
                return;
            }
            Worksheet wrksht = CreateWorksheet(IL8NHelper._getstring(category, "S9", "Computers") + "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            // True when the "access" column is absent. In that case both the Enabled header and
            // the Access value are left out of every row.
            bool hitRMMAccessInfo = false;
            List<string> colNames = data.db.GetColumnNamesForTable("computers");
            if (!colNames.Contains("access"))
            {
                hitRMMAccessInfo = true;
            }

            int row = 1;
            bool descriptionExists = false;
            if (colNames.Contains("description"))
            {
                descriptionExists = true;
            }

            // Four header layouts, 11, 10, 10 or 9 columns. The row writers further down must keep
            // the same column order for each layout, with Last Login as the only cell formatted by
            // d1.
            if (!hitRMMAccessInfo)
            {
                if (descriptionExists)
                {
                    AddToSheet(ref wrksht, row++, new string[]{ IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S460", "Netmask"), IL8NHelper._getstring(category, "S461", "CIDR"), IL8NHelper._getstring(category, "S164", "DNS Entry"),
                    IL8NHelper._getstring(category, "S13", "Enabled"), IL8NHelper._getstring(category, "S165", "Operating System"),
                    IL8NHelper._getstring(category, "S166", "Last Login"), IL8NHelper._getstring(category, "S161", "Service Tag"), IL8NHelper._getstring(category, "S3", "Description"), IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
                else
                {
                    AddToSheet(ref wrksht, row++, new string[]{ IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S460", "Netmask"), IL8NHelper._getstring(category, "S461", "CIDR"), IL8NHelper._getstring(category, "S164", "DNS Entry"),
                    IL8NHelper._getstring(category, "S13", "Enabled"), IL8NHelper._getstring(category, "S165", "Operating System"),
                    IL8NHelper._getstring(category, "S166", "Last Login"), IL8NHelper._getstring(category, "S161", "Service Tag"), IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
            }
            else
            {
                if (descriptionExists)
                {
                    AddToSheet(ref wrksht, row++, new string[]{ IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S460", "Netmask"), IL8NHelper._getstring(category, "S461", "CIDR"), IL8NHelper._getstring(category, "S164", "DNS Entry"),
                    IL8NHelper._getstring(category, "S165", "Operating System"),
                    IL8NHelper._getstring(category, "S166", "Last Login"), IL8NHelper._getstring(category, "S161", "Service Tag"), IL8NHelper._getstring(category, "S3", "Description"), IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
                else
                {
                    AddToSheet(ref wrksht, row++, new string[]{ IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S460", "Netmask"), IL8NHelper._getstring(category, "S461", "CIDR"), IL8NHelper._getstring(category, "S164", "DNS Entry"),
                    IL8NHelper._getstring(category, "S165", "Operating System"),
                    IL8NHelper._getstring(category, "S166", "Last Login"), IL8NHelper._getstring(category, "S161", "Service Tag"), IL8NHelper._getstring(category, "S454", "MAC Address") }, _formatHeader);
                }
            }
            // Rows stop once computersAnalyzed exceeds MAX_ROWS, so at most MAX_ROWS + 1 computers
            // are written.
            int MAX_ROWS = GetMaxRows(sd_computers.Count);
            int recent = 0;
            int toosoon = 0;
            int expired = 0;
            int computersAnalyzed = 0;
            Dictionary<string, MacAddressMap> macTable = data.GetMacAddressMapping();

            Dictionary<string, string> hostnameMacDict = new Dictionary<string, string>();
            Dictionary<string, string> ipMacDict = new Dictionary<string, string>();

            // Build map of hostnames to mac addresses
            foreach (KeyValuePair<string, MacAddressMap> kvp in macTable)
            {
                // A hostname seen in several mapping entries collects all of their MACs
                // comma-joined. For example, two entries for "pc1" with MACs "aa" and "bb" give
                // "aa,bb".
                if (hostnameMacDict.ContainsKey(kvp.Value.hostname))
                    hostnameMacDict[kvp.Value.hostname] = hostnameMacDict[kvp.Value.hostname] + "," + kvp.Value.mac;
                else
                    hostnameMacDict[kvp.Value.hostname] = kvp.Value.mac;
                // Build map of ips to mac addresses
                foreach (string ip in kvp.Value.ip.Split(';'))
                    if (ipMacDict.ContainsKey(ip))
                        ipMacDict[ip] = ipMacDict[ip] + "," + kvp.Value.mac;
                    else
                        ipMacDict[ip] = kvp.Value.mac;
            }

            Dictionary<int, string> netmasks, cidrs;
            // Both dictionaries are keyed by computer Id. A computer missing from either gets an
            // empty cell.
            data.GetNetMaskAndCIDRByComputerId(out netmasks, out cidrs);


            foreach (KeyValuePair<String, Computer> c in sd_computers)
            {
                if (computersAnalyzed > MAX_ROWS)
                {
                    break;
                }
                Computer comp = c.Value;

                string macAdresses = comp.MacAddress;
                // A hostname match replaces the computer's own MacAddress even when that value is
                // non-empty.
                if (hostnameMacDict.ContainsKey(comp.Name)) macAdresses = hostnameMacDict[comp.Name];
                if (macAdresses.Length == 0 && comp.IpAddresses.Length > 0)
                    foreach (String ip in comp.IpAddresses.Split(','))
                        if (ipMacDict.ContainsKey(ip))
                        {
                            macAdresses = macAdresses + ipMacDict[ip] + ",";
                        }
                if (macAdresses.EndsWith(",")) macAdresses = macAdresses.Substring(0, macAdresses.Length - 1);

                bool enabled = true;
                // Only an Access value of "disabled", in any case, marks the computer disabled.
                // Anything else counts as enabled.
                if (comp.Access.ToLower() == "disabled")
                {
                    enabled = false;
                }
                // The DNS entries returned here are joined with ", " for the DNS Entry column.
                List<string> macs = data.GetAllDnsEntries(comp.IpAddresses, comp.DnsEntries);
                string csvMac = String.Join(", ", macs.ToArray());

                string lastlogin = "";

                // GetBestDateTime fills lastlogin by ref and returns the DateTime used for the
                // 30-day test. The string is then reformatted by the report style. An empty result
                // means no login was found.
                DateTime dateTime = AssessmentData.GetBestDateTime(comp.LastLogin, comp.LastLoginTimestamp, ref lastlogin);
                lastlogin = reportStyle.GetDateFormattedWithTime(lastlogin);

                string nm = netmasks.ContainsKey(comp.Id) ? netmasks[comp.Id] : "";
                string cidr = cidrs.ContainsKey(comp.Id) ? cidrs[comp.Id] : "";

                System.Drawing.Color vis = System.Drawing.Color.Black;
                System.Drawing.Color back = System.Drawing.Color.White;
                System.Drawing.Color forever = System.Drawing.Color.Black;
                CellFormat d0 = _formatLeft;
                CellFormat d1 = _formatLeft;
                bool redFlagComp = false;
                // An empty login counts as Never and red-flags the row. Otherwise a login more
                // than 30 days before the run date is red-flagged as Over 30 Days: 31 days before
                // is flagged, while exactly 30 days counts as recent.
                if (lastlogin == "")
                {
                    expired++;
                    redFlagComp = true;
                    lastlogin = IL8NHelper._getstring(category, "S178", "<never>");
                }
                else
                {
                    try
                    {
                        DateTime myRunDate = data.runDate;
                        // A run date before the year 2000 is treated as unset, and the current
                        // time is used instead.
                        if (myRunDate.Year < 2000)
                        {
                            myRunDate = DateTime.Now;
                        }

                        if (myRunDate > dateTime.AddDays(30))
                        {
                            redFlagComp = true;
                            toosoon++;
                        }
                        else recent++;
                    }
                    catch (Exception)
                    {
                        expired++;
                        redFlagComp = true;
                    }
                }

                // Odd-numbered data rows use the alternate formats for banding. A disabled
                // computer fades the whole row. An enabled, red-flagged computer gets red bold
                // only in the Last Login cell (d1).
                if (computersAnalyzed % 2 == 1)
                {
                    d0 = _formatAlt;
                    if (!enabled)
                    {
                        d1 = _formatAltFade;
                        d0 = _formatAltFade;
                    }
                    else if (redFlagComp)
                        d1 = _formatAltRedBold;
                    else
                        d1 = _formatAlt;
                }
                else
                {
                    if (!enabled)
                    {
                        d1 = _formatFade;
                        d0 = _formatFade;
                    }
                    else if (redFlagComp)
                        d1 = _formatLeftRedBold;
                }
                if (descriptionExists)
                {
                    if (hitRMMAccessInfo)
                    {
                        // No-access layout: Last Login is the seventh value, so d1 sits at index
                        // 6.
                        AddToSheet(ref wrksht, row++, new string[] { comp.Name, comp.IpAddresses, nm, cidr, csvMac,
                    comp.osBestValue, lastlogin, comp.ServiceTag, comp.Description, macAdresses },
                            new CellFormat[] { d0, d0, d0, d0, d0, d0, d1, d0, d0, d0 });
                    }
                    else
                    {
                        // With the Access column present, Last Login moves to index 7, and the
                        // formats array gains one element.
                        AddToSheet(ref wrksht, row++, new string[] { comp.Name, comp.IpAddresses, nm, cidr, csvMac,
                    comp.Access,
                    comp.osBestValue, lastlogin, comp.ServiceTag, comp.Description, macAdresses },
                            new CellFormat[] { d0, d0, d0, d0, d0, d0, d0, d1, d0, d0, d0 });
                    }
                }
                else
                {
                    if (hitRMMAccessInfo)
                    {
                        AddToSheet(ref wrksht, row++, new string[] { comp.Name, comp.IpAddresses, nm, cidr, csvMac,
                    comp.osBestValue, lastlogin, comp.ServiceTag, macAdresses },
                            new CellFormat[] { d0, d0, d0, d0, d0, d0, d1, d0, d0 });
                    }
                    else
                    {
                        AddToSheet(ref wrksht, row++, new string[] { comp.Name, comp.IpAddresses, nm, cidr, csvMac,
                    comp.Access,
                     comp.osBestValue, lastlogin, comp.ServiceTag, macAdresses },
                            new CellFormat[] { d0, d0, d0, d0, d0, d0, d0, d1, d0, d0 });
                    }
                }
                computersAnalyzed++;
            }
            SetColumnWidths(ref wrksht, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new int[] { 30, 30, 30, 30, 30, 30, 30, 30, 30 });
            if ((recent + toosoon + expired) > 1) //pie charts need at least two slices
            {
                // The chart is not placed on this sheet. It is collected in computerCharts, with
                // the slices Within 30 Days, Over 30 Days and Never in that order.
                TwoCellAnchor cg = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S5", "Computers Last Login") + " - " + Utility.GetComputerShortName(domain.name), new string[] { IL8NHelper._getstring(category, "S39", "Within 30 Days"), IL8NHelper._getstring(category, "S40", "Over 30 Days"), IL8NHelper._getstring(category, "S41", "Never") }, new double[] { recent, toosoon, expired });
                computerCharts.Add(cg);
            }

            book.Sheets.Add(wrksht);
        }
        #endregion

        #region Aging
        /// <summary>
        /// Selects the domain's computers that have an install date and whose os, caption or
        /// registry OS version contains "server". They are ordered by install date, then
        /// case-insensitively by name. Linux servers are added and inactive computers removed. No
        /// sheet is created when nothing remains, and it is added only when AddAgingTable returns
        /// true.
        /// </summary>
        public static void ServerAging(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            var ht = data.GetComputers("domainId = " + domain.id.ToString() + " AND installDate != '' AND (os like '%server%' OR caption like '%server%' OR osVersionFromRegistry like '%server%') order by installDate, name COLLATE NOCASE");
            ht = NetworkLargeFullDetail2.AddLinuxServersToDictionaryAlphabeticallyOrdered(ht, data, domain);
            NetworkLargeFullDetail2.RemoveInactiveComputersFromComputerNameIdDict(ht, data);
            if (ht.Count < 1) return;

            Worksheet wrksht = CreateWorksheet(IL8NHelper._getstring(category, "S25", "Server Aging") + "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            if (AddAgingTable(wrksht, data, ht, data.runDate, reportStyle))
            {
                book.Sheets.Add(wrksht);
            }
        }
        /// <summary>
        /// The counterpart of ServerAging. It keeps computers with an install date where none of
        /// the three OS fields contains "server". The "is null" tests are needed because NULL NOT
        /// LIKE yields NULL in SQL and would drop those rows. Linux computers are removed here,
        /// whereas the server sheet adds Linux servers.
        /// </summary>
        public static void WorkstationAging(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            var ht = data.GetComputers("domainId = " + domain.id.ToString() + @" AND installDate != '' AND ( (os not like '%server%' or os is null) AND (caption not like '%server%' or caption is null) AND (osVersionFromRegistry not like '%server%' or osVersionFromRegistry is null) ) order by installDate, name COLLATE NOCASE");
            NetworkLargeFullDetail2.RemoveLinuxComputersFromComputerDomainList(ht, data, domain.id);
            NetworkLargeFullDetail2.RemoveInactiveComputersFromComputerNameIdDict(ht, data);
            if (ht.Count < 1) return;

            Worksheet wrksht = CreateWorksheet(IL8NHelper._getstring(category, "S27", "Workstation Aging") + "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            if (AddAgingTable(wrksht, data, ht, data.runDate, reportStyle))
            {
                book.Sheets.Add(wrksht);
            }
        }
        #endregion
    }
}
