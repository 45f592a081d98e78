/*
 * Builds Excel worksheets for an assessment workbook: OS install-age tables for servers and
 * workstations, a per-domain DNS A-record list, Windows services, non-domain devices, and lists of
 * SQL, web, time, Exchange, DHCP and Hyper-V servers. The Add…Section methods fetch server lists
 * grouped by domain. They write one sheet per named domain, then one sheet for the leftover
 * other/no-domain bucket, labelled through GetOtherOrNoDomainString. Each sheet writer follows the
 * same steps: write a header on row 1, write data rows that alternate between the plain and Alt
 * formats by row parity, set column widths, then add the sheet to the workbook. The formats,
 * category and helper methods are shared static members of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;

using NetworkAssessment.IL8N;
namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        /// <summary>
        /// Selects the domain's computers whose install date is non-empty and whose os, caption or
        /// registry version text contains "server". Rows are ordered by the installDate text, then
        /// by name without regard to case. No sheet is created when nothing matches, and the sheet
        /// is not added when no computer has a usable age.
        /// </summary>
        public static void ServerAging(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            var computers = data.GetComputers("domainId = " + domain.id + " AND installDate != '' AND (os like '%server%' OR caption like '%server%' OR osVersionFromRegistry like '%server%') order by installDate, name COLLATE NOCASE");
            if (data.HasLinuxDataTables())
            {
                // The dictionary returned by this call replaces the Windows query result, so Linux
                // servers are listed alongside the Windows ones.
                computers = NetworkLargeFullDetail2.AddLinuxServersToDictionaryAlphabeticallyOrdered(computers, data, domain);
            }

            // An empty list means no sheet at all for this domain, not a header-only sheet.
            if (computers.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S25", "Server Aging") + "-" + Utility.GetComputerShortName(domain.name));

            // AddAgingTable returns false when no computer yielded an age, and in that case the
            // worksheet is dropped.
            if (AddAgingTable(sheet, data, computers, data.runDate, reportStyle))
            {
                book.Sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Workstations are the complement of the server query, with one addition: each OS column
        /// must either not contain "server" or be null. In SQL, a NULL compared with NOT LIKE gives
        /// NULL rather than true, so without the "is null" checks, computers with a missing OS
        /// field would fall out of both lists.
        /// </summary>
        public static void WorkstationAging(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            var computers = data.GetComputers("domainId = " + domain.id + " AND installDate != '' AND ( (os not like '%server%' or os is null) AND (caption not like '%server%' or caption is null) AND (osVersionFromRegistry not like '%server%' or osVersionFromRegistry is null) ) order by installDate, name COLLATE NOCASE");
            if (data.HasLinuxDataTables())
            {
                // The SQL filter treats computers with no "server" text as workstations, so Linux
                // machines are removed here to keep them off the workstation sheet.
                computers = NetworkLargeFullDetail2.RemoveLinuxComputersFromComputerDomainList(computers, data, domain.id);
            }

            if (computers.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S27", "Workstation Aging") + "-" + Utility.GetComputerShortName(domain.name));

            if (AddAgingTable(sheet, data, computers, data.runDate, reportStyle))
            {
                book.Sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Works in two passes over the same dictionary. The first pass collects each computer's
        /// install age in months and computes the mean and standard deviation. The second pass
        /// writes one row per computer and colours it by how far its age sits above the mean.
        /// Example: with a mean of 20 and a deviation of 8, the thresholds are 28 and 36. An age of
        /// 25 stays plain, 30 is red, and 40 is red bold. Returns false, after writing only the
        /// header, when the first pass found no ages.
        /// </summary>
        public static bool AddAgingTable(Worksheet sheet, AssessmentData data, Dictionary<string, int> computers, DateTime runDate, IReportStyle reportStyle)
        {
            // Row 1 holds the header, so data rows start at 2.
            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S146", "Computer"),
                IL8NHelper._getstring(category, "S165", "Operating System"),
                IL8NHelper._getstring(category, "S168", "OS Install Date"),
                IL8NHelper._getstring(category, "S169", "Age (months)")
            }, _formatHeader);

            var max = GetMaxRows(computers.Count);
            List<double> list = new List<double>();
            double total = 0;
            double count = 0;
            foreach (var pair in computers)
            {
                DataTable info = new DataTable();
                // This pass needs only the install date, which is column index 1 of this select.
                data.db.GetDataTable("select name, installDate, os, osVersionFromRegistry, caption from computers where id = " + pair.Value, ref info);
                if (info.Rows.Count < 1)
                    continue;

                DataRow row = info.Rows[0];
                string installDate = SQLiteDatabase.GetStringFromDataRow(row, 1);

                int monthsOnMachine = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);
                // Negative ages are left out, so they never skew the mean or the deviation.
                if (monthsOnMachine < 0)
                    continue;

                list.Add(Convert.ToDouble(monthsOnMachine));
                total += monthsOnMachine;
                count++;
            }

            // The header is already on the sheet at this point, but the caller discards the sheet
            // when false is returned.
            if (list.Count < 1)
            {
                return false;
            }
            double stddev = Extend.StandardDeviation(list);

            // count equals list.Count here and is at least 1, so the division cannot be by zero.
            double ave = total / count;
            double level = ave + stddev;
            double level2 = ave + (stddev * 2);

            int computerCount = 0;
            // The second pass queries each computer again with select * so it can read the name
            // and all the OS fields used to choose the displayed OS.
            foreach (var pair in computers)
            {
                CellFormat useFormat = _formatLeft;
                DataTable info = new DataTable();
                data.db.GetDataTable("select * from computers where id = " + pair.Value, ref info);
                if (info.Rows.Count < 1)
                    continue;
                DataRow row = info.Rows[0];
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string installDate = SQLiteDatabase.GetStringFromDataRow(row, "installDate");
                string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
                string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
                string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                string osReleaseId = "";
                // Reading osReleaseId or displayVersion may throw. If it does, the value stays
                // empty and the row is still written with the remaining fields.
                try
                {
                    osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                }
                catch (Exception)
                {
                }
                string displayVersion = "";
                try
                {
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                }
                catch (Exception)
                {
                }
                // Combines the five OS fields into the single OS text shown in column 2.
                string computerOs = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);

                int monthsOnMachine = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);
                // Rows whose age is -1 are not written and do not advance computerCount, so the
                // row shading stays alternating.
                if (monthsOnMachine == -1)
                    continue;

                // The converted date is used only when conversion produced text. Otherwise the raw
                // install date is passed on to the style's date formatting.
                string installDate2 = AssessmentData.ConvertInstallDate(installDate);
                if (installDate2 != "")
                    installDate = installDate2;

                // computerCount counts written rows: odd rows use the Alt variants and even rows
                // use the Left variants. Example: the fourth written row (computerCount 3) with an
                // age of 40 against a level2 of 36 gets _formatAltRedBold. An even row below both
                // levels keeps _formatLeft.
                if (monthsOnMachine > level2)
                {
                    if ((computerCount % 2) == 1) useFormat = _formatAltRedBold;
                    else useFormat = _formatLeftRedBold;
                }
                else if (monthsOnMachine > level)
                {
                    if ((computerCount % 2) == 1) useFormat = _formatAltRed;
                    else useFormat = _formatLeftRed;
                }
                else if ((computerCount % 2) == 1) useFormat = _formatAlt;

                // All four cells of a row share one format, so the highlight spans the whole row.
                AddToSheet(ref sheet, rowCount++, new[]
                {
                    computerName, computerOs, reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(installDate, null), monthsOnMachine.ToString()
                },
                    new[] { useFormat, useFormat, useFormat, useFormat });

                computerCount++;
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1, 2, 3, 4
            },
                new[]
            {
                30, 30, 30, 30
            });

            // Returns true even if the second pass skipped every computer, leaving only the header
            // row.
            return true;
        }

        /// <summary>
        /// Lists the domain's DNS A records as IP and hostname. Rows are red when their IP equals
        /// the IP of the record just before or just after them. Sorting by IP first places equal
        /// IPs next to each other, so every record in a shared-IP group is flagged. The sheet is
        /// skipped when there are no records.
        /// </summary>
        public static void DomainDns(Workbook book, AssessmentData data, SqlDomain domain)
        {
            List<DnsRecord> records = data.GetDnsARecordsForDomain(domain.id);

            if (records.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S29", "Domain DNS") + "-" + Utility.GetComputerShortName(domain.name));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S11", "Hostname")
            }, _formatHeader);

            DnsRecordComparerByIp sort = new DnsRecordComparerByIp();
            // Sorting must come before the loop, because the duplicate test compares only adjacent
            // entries.
            records.Sort(sort);

            var max = GetMaxRows(records.Count);
            // Example: sorted IPs A, B, B, C give red on indexes 1 and 2. Index 1 is odd and gets
            // _formatAltRed; index 2 is even and gets _formatLeftRed. A and C keep the plain or
            // Alt shading.
            for (var count = 0; count < max; count++)
            {
                var rec = records[count];
                bool isDuplicate = false;
                if (count > 0) //see if this is a duplicate IP address display
                {
                    if (rec.Ip == records[count - 1].Ip)
                        isDuplicate = true;
                }
                // Bounded by max rather than records.Count, so a duplicate that falls just past
                // the last written row is not compared.
                if (count < max - 1) //see if this is a duplicate IP address display
                {
                    if (rec.Ip == records[count + 1].Ip)
                        isDuplicate = true;
                }

                CellFormat format = _formatLeft;
                if ((count % 2) == 1)
                {
                    if (isDuplicate)
                        format = _formatAltRed;
                    else
                        format = _formatAlt;
                }
                else if (isDuplicate)
                    format = _formatLeftRed;

                AddToSheet(ref sheet, rowCount++, new[]
                {
                    rec.Ip, rec.Hostname
                },
                    format);
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2
            },
            new[]
            {
                30, 30
            });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes every service of every computer in the domain, with computers in sorted name
        /// order. Disabled services are shown in faded formats. Output spills onto further sheets,
        /// each given a unique name of at most 31 characters, whenever a sheet reaches the
        /// worksheet row limit. The last sheet is added only if at least one service row was
        /// written.
        /// </summary>
        public static void WindowsServices(Workbook book, AssessmentData data, SqlDomain domain)
        {
            bool showWorkSheet = false;
            // 1,048,576 is the maximum number of rows in an .xlsx worksheet.
            const int maxRows = 1048576;
            List<string> wsNames = new List<string>();
            string realName = IL8NHelper._getstring(category, "S45", "Windows Services") + "-" + Utility.GetComputerShortName(domain.name);
            string tempSheetName = realName;
            // wsNames collects the names already used, so each overflow sheet gets a distinct
            // truncated name. Excel caps sheet names at 31 characters.
            string sheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(wsNames, tempSheetName, 31); //limited to 31 characters
            Worksheet sheet = CreateWorksheet(sheetName);

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S167", "Service Name"),
                IL8NHelper._getstring(category, "S174", "Display Name"),
                IL8NHelper._getstring(category, "S48", "Startup Type"),
                IL8NHelper._getstring(category, "S54", "Start Name")
            }, _formatHeader);

            // Maps computer name to id, sorted by name, which sets the order of computers on the
            // sheet.
            SortedDictionary<string, int> computersList = data.GetSortedComputers("domainId = " + domain.id);
            int count = 0;
            // Services for all computers are loaded once as an id-to-list map, so the loop does
            // lookups instead of one query per computer.
            var computerToServiceListFindDict = data.GetWindowsServicesByComputerId();

            foreach (var kvp in computersList)
            {
                var computerName = kvp.Key;
                var computerId = kvp.Value;

                // A computer with no service entry contributes no rows.
                if (!computerToServiceListFindDict.ContainsKey(computerId))
                    continue;

                List<WindowsService> services = computerToServiceListFindDict[computerId];

                foreach (WindowsService service in services)
                {
                    var format = _formatLeft;
                    // The post-increment tests parity on the value before counting, so the first
                    // data row (count 0) gets the non-Alt format.
                    if ((count++ % 2) == 1)
                    {
                        format = _formatAlt;
                        if (service.StartMode == "Disabled")
                            format = _formatAltFade;
                    }
                    else
                    {
                        if (service.StartMode == "Disabled")
                            format = _formatFade;
                    }

                    // rowCount exceeds the limit only after row 1,048,576 has been written.
                    // Example: the header plus 1,048,575 service rows leave rowCount at 1,048,577,
                    // so the next service goes to a new sheet. The full sheet gets its widths and
                    // is added before it is replaced.
                    if (rowCount > maxRows) //maximum rows reached on this sheet. Start new sheet.
                    {
                        SetColumnWidths(ref sheet, new[]
                        {
                            1, 2, 3, 4, 5
                        },
                        new[]
                        {
                            30, 30, 30, 30, 30
                        });
                        book.Sheets.Add(sheet);

                        wsNames.Add(sheetName);
                        sheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(wsNames, tempSheetName, 31); //limited to 31 characters

                        sheet = CreateWorksheet(sheetName);
                        // The new sheet starts again at row 1 for its own header, so its data
                        // resumes at row 2.
                        rowCount = 1;
                        count = 0; //reset for formatting of first row

                        AddToSheet(ref sheet, rowCount++, new[]
                        {
                            IL8NHelper._getstring(category, "S162", "Computer Name"),
                            IL8NHelper._getstring(category, "S167", "Service Name"),
                            IL8NHelper._getstring(category, "S174", "Display Name"),
                            IL8NHelper._getstring(category, "S48", "Startup Type"),
                            IL8NHelper._getstring(category, "S54", "Start Name")
                        }, _formatHeader);
                    }

                    AddToSheet(ref sheet, rowCount++, new[]
                    {
                        computerName, service.Name, service.DisplayName, service.StartMode, service.StartName
                    },
                    new[] { format, format, format, format, format });

                    // Set after any row is written. It matters only for the final sheet, because
                    // full sheets are always added during overflow.
                    showWorkSheet = true;
                }
            }

            SetColumnWidths(ref sheet, new[]
            {
                1,
                2,
                3,
                4,
                5
            },
            new[]
            {
                30, 30, 30, 30, 30
            });

            // A domain with no services would otherwise produce a header-only sheet, so that sheet
            // is not added.
            if (showWorkSheet)
            {
                book.Sheets.Add(sheet);
            }

        }

        /// <summary>
        /// Lists devices found by scanning that are not domain members, sorted by IP. Each row
        /// shows the IP, a hostname, its listening-port descriptions, the device type and any MAC
        /// addresses known for that IP. Output stops after max rows.
        /// </summary>
        public static void NonAdDevices(Workbook book, AssessmentData data)
        {
            List<SqlScanRecord> devices = data.GetNonDomainDevices(false);
            SqlScanRecordComparerByIp sortByIp = new SqlScanRecordComparerByIp();
            // Sorting happens before the empty check; sorting an empty list does nothing.
            devices.Sort(sortByIp);
            if (devices.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S33", "Non AD Devices"));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S184", "Listening Port(s)"),
                IL8NHelper._getstring(category, "S185", "Device Type"),
                IL8NHelper._getstring(category, "S454", "MAC Address")
            }, _formatHeader);

            var max = GetMaxRows(devices.Count);
            // Each mapping entry holds one MAC and a semicolon-separated list of IPs.
            Dictionary<string, MacAddressMap> macs = data.GetMacAddressMapping();

            Dictionary<string, string> dict = new Dictionary<string, string>();

            foreach (var item in macs)
                foreach (var ip in item.Value.ip.Split(';'))
                    if (dict.ContainsKey(ip))
                        dict[ip] += "," + item.Value.mac;
                    else
                        dict.Add(ip, item.Value.mac);
            int count = 0;
            foreach (SqlScanRecord rec in devices)
            {
                // count counts written rows, so the loop stops once max rows have been written.
                if (count >= max)
                    break;
                string hostname = "";
                // The hostname column stays blank when the scan's hostname is empty or only
                // repeats the IP. Any exception also leaves it blank.
                try
                {
                    if (!string.IsNullOrEmpty(rec.hostname) && rec.hostname != rec.ip)
                        hostname = rec.hostname;
                }
                catch
                {
                }
                string ports = string.Empty;
                // Port descriptions are joined with ", " in the order returned. If an exception
                // occurs partway through, the text built so far is kept.
                try
                {
                    List<Port> listeningPorts = data.GetListeningPortsForScanRecordId(rec.id);
                    foreach (Port port in listeningPorts)
                    {
                        string str = AssessmentData.GetPortDescription(port.Number);
                        if (ports == "")
                            ports = str;
                        else
                            ports += ", " + str;
                    }
                }
                catch
                {
                }


                var format = _formatLeft;
                // Parity is read before count advances, so the first device row uses _formatLeft.
                if ((count % 2) == 1)
                    format = _formatAlt;
                count++;

                string deviceType = AssessmentData.GetGlobalSystemType(data, rec);
                string deviceMacs = "";
                if (dict.ContainsKey(rec.ip))
                    deviceMacs = dict[rec.ip];

                AddToSheet(ref sheet, rowCount++, new[]
                {
                    rec.ip, hostname, ports, deviceType, deviceMacs
                },
                    format);
            }
            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2,
                3,
                4,
                5
            },
            new[]
            {
                30, 30, 30, 30, 30
            });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one SQL server sheet per named domain that has servers. Other/no-domain keys are
        /// skipped in the loop and written once at the end. Only the "No Domain" key is looked up
        /// here. That list is written without a count check, so an empty list still produces a
        /// header-only sheet.
        /// </summary>
        public static void AddSqlServersSection(Workbook book, AssessmentData data, int reportType)
        {
            SortedDictionary<string, List<SqlServer>> serverLists = data.GetSqlServers();

            foreach (var pair in serverLists)
            {
                string domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                List<SqlServer> list = pair.Value;
                if (list.Count > 0)
                    SqlServers(book, domainName, list);
            }

            if (!(serverLists.ContainsKey("No Domain")))
                return;

            // The sheet for the leftover bucket is titled with the other/no-domain label chosen by
            // reportType.
            SqlServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["No Domain"]);
        }

        /// <summary>
        /// Writes one row per SQL server instance in list order, with every entry written. The
        /// database count and the enabled-jobs count show "&lt;unknown&gt;" when blank.
        /// </summary>
        public static void SqlServers(Workbook book, string domainName, List<SqlServer> list)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S36", "MS SQL Servers") + "-" + Utility.GetComputerShortName(domainName));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S56", "MS SQL Server Name"),
                IL8NHelper._getstring(category, "S57", "Instance"),
                IL8NHelper._getstring(category, "S346", "Version"),
                "# " + IL8NHelper._getstring(category, "S249", "of Databases"),
                IL8NHelper._getstring(category, "S348", "Active SQL Agent Jobs?")
            }, _formatHeader);

            var max = GetMaxRows(list.Count);
            for (int count = 0; count < list.Count; count++)
            {
                SqlServer server = list[count];

                CellFormat format = _formatLeft;
                if ((count % 2) == 1)
                    format = _formatAlt;
                string c1 = server.Server;
                string c2 = server.Instance;
                string c3 = server.Version;
                string c4 = server.DatabaseCount;
                string c5 = server.EnabledJobsCount;
                // A blank count is displayed as "<unknown>" rather than left as an empty cell.
                c4 = AssessmentData.DefaultStringIfBlank(c4, "<unknown>");
                c5 = AssessmentData.DefaultStringIfBlank(c5, "<unknown>");

                AddToSheet(ref sheet, rowCount++, new[]
                {
                    c1, c2, c3, c4, c5
                },
                    format);
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2,
                3,
                4,
                5
            },
            new[]
            {
                30, 30, 30, 30, 30
            });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Same pattern as the SQL section: sheets for named domains first, then one for the "No
        /// Domain" bucket when that key is present.
        /// </summary>
        public static void AddWebServersSection(Workbook book, AssessmentData data, int reportType)
        {
            SortedDictionary<string, List<SqlWebServer>> serverLists = data.GetWebServers(true);

            foreach (var pair in serverLists)
            {
                string domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                List<SqlWebServer> list = pair.Value;
                if (list.Count > 0)
                    WebServers(book, domainName, list);
            }

            if (!(serverLists.ContainsKey("No Domain")))
                return;

            WebServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["No Domain"]);
        }

        /// <summary>
        /// Writes web servers sorted by IP, with the short, upper-cased hostname. The wider port
        /// and type columns (40) allow room for several ports.
        /// </summary>
        public static void WebServers(Workbook book, string domainName, List<SqlWebServer> list)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S38", "Web Servers") + "-" + Utility.GetComputerShortName(domainName));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S184", "Listening Port(s)"),
                IL8NHelper._getstring(category, "S247", "Server Type")
            }, _formatHeader);

            var max = GetMaxRows(list.Count);

            SqlWebServerComparerByIp sort = new SqlWebServerComparerByIp();
            // Sorts the caller's list in place, so the list held in the section's dictionary is
            // reordered too.
            list.Sort(sort);

            for (int count = 0; count < list.Count; count++)
            {
                SqlWebServer server = list[count];

                CellFormat format = _formatLeft;
                if ((count % 2) == 1)
                    format = _formatAlt;
                string c2 = Utility.GetComputerShortName(server.hostname).ToUpper();

                AddToSheet(ref sheet, rowCount++, new[]
                {
                    server.ip, c2, server.portStr, server.serverType
                },
                    format);
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2,
                3,
                4
            },
            new[]
            {
                30, 30, 40, 40
            });

            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// The rename flag is also passed to GetTimeServers. The leftover bucket is looked up as
        /// "Other" when the flag is set and as "No Domain" when it is not, and the lookup checks
        /// only the key that matches the flag.
        /// </summary>
        public static void AddTimeServersSection(Workbook book, AssessmentData data, int reportType)
        {
            SortedDictionary<string, List<TimeServer>> serverLists = data.GetTimeServers(GetRenameNoDomainToOther(reportType));

            foreach (var pair in serverLists)
            {
                string domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                List<TimeServer> list = pair.Value;
                if (list.Count > 0)
                    TimeServers(book, domainName, list);
            }

            // The flag is evaluated again at each use. Each evaluation must agree with the one
            // passed to GetTimeServers, or the lookup would use the wrong key.
            if (GetRenameNoDomainToOther(reportType))
            {
                if (serverLists.ContainsKey("Other"))
                {
                    TimeServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["Other"]);
                }
            }
            else
            {
                if (serverLists.ContainsKey("No Domain"))
                {
                    TimeServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["No Domain"]);
                }
            }
        }

        /// <summary>
        /// Writes time servers as their short, upper-cased name and IP, in list order.
        /// </summary>
        public static void TimeServers(Workbook book, string domainName, List<TimeServer> list)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S220", "Time Servers") + "-" + Utility.GetComputerShortName(domainName));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S221", "Time Server Name"),
                IL8NHelper._getstring(category, "S154", "IP Address")
            }, _formatHeader);

            var max = GetMaxRows(list.Count);
            for (int count = 0; count < list.Count; count++)
            {
                TimeServer server = list[count];

                CellFormat format = _formatLeft;
                if ((count % 2) == 1)
                    format = _formatAlt;
                string c1 = Utility.GetComputerShortName(server.Name).ToUpper();

                AddToSheet(ref sheet, rowCount++, new[]
                {
                    c1, server.Ipaddress
                },
                    format);
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2
            },
            new[]
            {
                30, 30
            });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Same key-selection pattern as the time servers: the rename flag decides whether the
        /// leftover bucket is read from "Other" or from "No Domain".
        /// </summary>
        public static void AddExchangeServersSection(Workbook book, AssessmentData data, int reportType)
        {
            SortedDictionary<string, List<ExchangeServer>> serverLists = data.GetExchangeServers(GetRenameNoDomainToOther(reportType));

            foreach (var pair in serverLists)
            {
                string domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                List<ExchangeServer> list = pair.Value;
                if (list.Count > 0)
                    ExchangeServers(book, domainName, list);
            }

            if (GetRenameNoDomainToOther(reportType))
            {
                if (serverLists.ContainsKey("Other"))
                {
                    ExchangeServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["Other"]);
                }
            }
            else
            {
                if (serverLists.ContainsKey("No Domain"))
                {
                    ExchangeServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["No Domain"]);
                }
            }
        }

        /// <summary>
        /// Writes Exchange servers as their short, upper-cased name plus a second column headed
        /// Type.
        /// </summary>
        public static void ExchangeServers(Workbook book, string domainName, List<ExchangeServer> list)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S42", "Exchange Servers") + "-" + Utility.GetComputerShortName(domainName));

            int rowCount = 1;

            AddToSheet(ref sheet, rowCount++, new[]
            {
                IL8NHelper._getstring(category, "S336", "Exchange Server Name"),
                IL8NHelper._getstring(category, "S278", "Type")
            }, _formatHeader);

            var max = GetMaxRows(list.Count);
            for (int count = 0; count < list.Count; count++)
            {
                ExchangeServer server = list[count];

                CellFormat format = _formatLeft;
                if ((count % 2) == 1)
                    format = _formatAlt;
                string c1 = Utility.GetComputerShortName(server.Name).ToUpper();

                // The Type column is filled from the server's Version property.
                AddToSheet(ref sheet, rowCount++, new[]
                {
                    c1, server.Version
                },
                    format);
            }

            //Writes the columns width.
            SetColumnWidths(ref sheet, new[]
            {
                1,
                2
            },
            new[]
            {
                30, 30
            });

            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// DHCP servers are not grouped by domain, so one sheet covers all of them.
        /// </summary>
        public static void AddDhcpServersSection(Workbook book, AssessmentData data)
        {
            List<Dhcp> serverLists = data.GetDhcpServers();

            DhcpServers(book, serverLists);
        }

        /// <summary>
        /// Always adds a sheet. When there are no servers, the sheet holds a single message row
        /// instead of the header and table.
        /// </summary>
        public static void DhcpServers(Workbook book, List<Dhcp> all)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S335", "DHCP Servers"));

            int rowCount = 1;

            if (all.Count == 0)
            {
                AddToSheet(ref sheet, rowCount, new[]
                {
                    IL8NHelper._getstring(category, "S335000", "No DHCP Servers detected.")
                }, _formatLeft);
            }
            else
            {
                AddToSheet(ref sheet, rowCount++, new[]
                {
                    IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S353", "Server Name"),
                    IL8NHelper._getstring(category, "S354", "Errors (last 24 hours)")
                }, _formatHeader);

                var max = GetMaxRows(all.Count);
                for (int count = 0; count < all.Count; count++)
                {
                    Dhcp server = all[count];

                    var format = _formatLeft;
                    if ((count % 2) == 1)
                        format = _formatAlt;

                    string errors = "";
                    // Each event becomes "date time id message", cleaned up and stripped of tabs.
                    // All of a server's events are joined with newlines into one cell, which is
                    // why column 3 is 150 wide.
                    foreach (Event evt in server.EventlogEntries)
                    {
                        string message = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                        message = OfficeApiUtil.CleanUpString(message);
                        message = message.Replace("\t", string.Empty);
                        if (errors == "") errors = message;
                        else errors = errors + Environment.NewLine + message;
                    }
                    if (server.EventlogEntries.Count < 1) errors = IL8NHelper._getstring(category, "S407", "<none>");
                    AddToSheet(ref sheet, rowCount++, new[]
                    {
                        server.Ip, server.Name, errors
                    },
                        format);
                }

                //Writes the columns width.
                SetColumnWidths(ref sheet, new[]
                {
                    1,
                    2,
                    3
                },
                new[]
                {
                    30,
                    30,
                    150
                });
            }

            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// Same pattern as the time and Exchange sections: a sheet per named domain with servers,
        /// then the leftover bucket read under the key that matches the rename flag.
        /// </summary>
        public static void AddHyperVServersSection(Workbook book, AssessmentData data, int reportType)
        {
            SortedDictionary<string, List<SqlHyperVServer>> serverLists = data.GetHyperVServers(GetRenameNoDomainToOther(reportType));
            foreach (var pair in serverLists)
            {
                string domainName = pair.Key;
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                    continue;
                List<SqlHyperVServer> list = pair.Value;
                if (list.Count > 0)
                    HyperVServers(book, domainName, list);
            }

            if (GetRenameNoDomainToOther(reportType))
            {
                if (serverLists.ContainsKey("Other"))
                {
                    HyperVServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["Other"]);
                }
            }
            else
            {
                if (serverLists.ContainsKey("No Domain"))
                {
                    HyperVServers(book, NetworkLargeFullDetail2.GetOtherOrNoDomainString(GetRenameNoDomainToOther(reportType)), serverLists["No Domain"]);
                }
            }
        }

    }
}
