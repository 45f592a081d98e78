/*
 * Builds the Linux-host and network-device sections of an asset detail report in a Word document,
 * using the Computer/LinuxComputer model and the SQLite scanRecords table. Each method appends
 * headings, paragraphs and tables to doc.Body as it runs, so the order of calls sets the order of
 * content in the report. AddDevicesTableNew drives the device part: it reads non-AD scan records,
 * sorts them by IP, and for each one writes a numbered heading and an IP table, then calls the
 * profile, ports and interfaces sections. Labels come from IL8NHelper under the class's static
 * category, and the disk chart style comes from _reportStyle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Writes a "System Memory" heading and a two-column table (70/30 widths): a total-memory
        /// row, one row per memory bank, and on virtual machines a single summary row counting the
        /// available banks.
        /// </summary>
        public static void AddLinuxSystemMemorySection(WordDocument doc, Computer computer)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S166", "System Memory"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Table table = OfficeWordAPIUtil.BasicTable();
            int[] columnSizes = new int[] { 70, 30 };
            {
                Paragraph[] headerParagraphs = new Paragraph[2];
                headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"), HorizontalAlignmentType.Left, true, false, false);
                headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                // The header row is created before the Ram check, so the table already has it even
                // when the "None Detected" branch runs.
                OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, columnSizes, "", table);
            }

            // A Ram value of "0" means no memory data. Only the italic "None Detected" paragraph
            // is written here, and the table is not added to the body.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                LinuxComputer linuxComputer = computer.linuxComputer;
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S217", "Total Memory"), computer.Ram + " MB", columnSizes);
                bool isVirtualMachine = false;
                // A machine counts as virtual when MakeModel contains "virtual" in any letter
                // case. This decides below whether available banks are listed one by one or only
                // counted.
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVirtualMachine = true;
                }
                int availableBanks = 0;
                foreach (LinuxMemoryBank bank in linuxComputer.memoryBanks)
                {
                    // Collects the size and speed texts of this bank. They are joined into the
                    // second column, so a bank with neither gets an empty cell.
                    List<string> bankList = new List<string>();
                    if (bank.size != "")
                    {
                        string size = bank.size;

                        try
                        {
                            // Sizes given in GB are converted to MB so that all banks use one
                            // unit. "4 GB" splits on the space to "4", which becomes 4096 and then
                            // "4096 MB". "4GB" without a space fails TryParse and stays as it is,
                            // and a parsed 0 is also left unchanged.
                            if (size.ToLower().Contains("gb"))
                            {
                                string[] Values = size.Split(' ');
                                int GBValue = 0;
                                if (int.TryParse(Values[0],out GBValue))
                                {
                                    if (GBValue != 0)
                                    {
                                        GBValue = GBValue * 1024;
                                        size = GBValue + " MB";
                                    }
                                }
                            }
                        }
                        catch { }

                        // Only the exact casing "Mb" is normalized, so "512 Mb" becomes "512 MB".
                        bankList.Add(size.Replace("Mb", "MB"));
                    }

                    if (bank.speed != "")
                    {
                        bankList.Add(bank.speed);
                    }

                    // On a virtual machine an available bank is only counted and gets no row.
                    // In-use banks, and every bank on a physical machine, get their own row.
                    if (bank.available && isVirtualMachine)
                    {
                        availableBanks++;
                    }
                    else
                    {
                        Paragraph[] RowParagraph = new Paragraph[2];
                        // The first cell reads, for example, "Memory Bank: DIMM0 (In Use)", with
                        // the status taken from bank.available. The cell is indented one level
                        // under the total-memory row.
                        Paragraph firstParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + bank.name + " (" + (bank.available ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")", HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.ParagraphIndentation(firstParagraph, 1);
                        RowParagraph[0] = firstParagraph;
                        // Size and speed are joined with ", ", giving for example "4096 MB, 2400
                        // MHz".
                        RowParagraph[1] = OfficeWordAPIUtil.CreateParagraph(string.Join(", ", bankList.ToArray()), HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.CreateRow(RowParagraph, columnSizes, table, "");
                    }
                }

                // The summary row appears only on virtual machines that had at least one available
                // bank. One bank uses the singular label ("1 Memory Bank Available"); three use
                // the plural one ("3 Memory Banks Available").
                if (isVirtualMachine && availableBanks > 0)
                {
                    if (availableBanks == 1)
                    {
                        Paragraph[] RowParagraph = new Paragraph[2];
                        RowParagraph[0] = OfficeWordAPIUtil.CreateParagraph("1 " + IL8NHelper._getstring(category, "S167", "Memory Bank") + " " + IL8NHelper._getstring(category, "S23", "Available"), HorizontalAlignmentType.Left, false, false, false);
                        RowParagraph[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.CreateRow(RowParagraph, columnSizes, table, "");
                    }
                    else
                    {
                        Paragraph[] RowParagraph = new Paragraph[2];
                        RowParagraph[0] = OfficeWordAPIUtil.CreateParagraph(availableBanks + " " + IL8NHelper._getstring(category, "S168", "Memory Banks") + " " + IL8NHelper._getstring(category, "S23", "Available"), HorizontalAlignmentType.Left, false, false, false);
                        RowParagraph[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.CreateRow(RowParagraph, columnSizes, table, "");
                    }
                }

                // Text size is applied after all rows exist, so it covers every row before the
                // table goes into the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Writes a "Disk Space Utilization" heading, a bar chart of percent used drawn in the
        /// configured chart quality, and a seven-column "Mount Points" table with one row per disk.
        /// Nearly full disks are shaded red unless isHipaa is true.
        /// </summary>
        public static void AddLinuxDiskSpaceUtilizationSection(WordDocument doc, Computer computer, bool isHipaa)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S18", "Disk Space Utilization"), "Heading 3");
            // With no disks, no chart or table is written; only "None Detected" appears.
            if (computer.Disks.Count > 0)
            {
                // The three chart branches differ in the chart call and in the boolean passed to
                // BarChartBigger. A chart quality that matches none of them produces no chart, but
                // the table below is still written.
                if(_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
                {
                    Image image = ChartsAndGraphs.BarChart(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Center));
                    // The image is disposed once its paragraph has been added to the body.
                    image.Dispose();
                }
                else if(_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
                {
                    Image image = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                    // The larger chart image is placed at width 640 and one third of its own pixel
                    // height.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                    image.Dispose();
                }
                else if(_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Image image = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                    image.Dispose();
                }

                //add numberical charting
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] columnSizes = { 17, 22, 10, 10, 10, 10, 11 };
                {
                    Paragraph[] headerParagraphs = new Paragraph[7];
                    headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S196", "Mounted On"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S170", "Filesystem"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Capacity"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Used"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[4] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S22", "Used"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Available"), HorizontalAlignmentType.Left, false, false, false);
                    headerParagraphs[6] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S24", "Available"), HorizontalAlignmentType.Left, false, false, false);

                    OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, columnSizes, "", table);
                }
                // Now create data rows
                List<int> lowRows = new List<int>();
                // counter is incremented before use, so the first disk is recorded as row 1, with
                // the header row created ahead of it.
                int counter = 0;
                foreach (Disk disk in computer.Disks)
                {
                    counter++;

                    // Avail and Total are parsed as numbers, and all used and percentage figures
                    // are derived from them. A value that is not numeric throws here and stops the
                    // section.
                    double avail = double.Parse(disk.Avail);
                    double total = double.Parse(disk.Total);
                    Paragraph[] RowParagraphs = new Paragraph[7];
                    RowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(disk.Drive, HorizontalAlignmentType.Left, false, false, false);
                    RowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(disk.Filesystem, HorizontalAlignmentType.Left, false, false, false);
                    RowParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(disk.Total + " " + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left, false, false, false);
                    // Used is total minus avail with two decimals. Total "100" and Avail "3" give
                    // "97.00 GB", "97.00%" used and "3.00%" available.
                    RowParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00} " + IL8NHelper._getstring(category, "S25", "GB"), (total - avail)), HorizontalAlignmentType.Left, false, false, false);
                    RowParagraphs[4] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}", (1 - (avail / total)) * 100) + "%", HorizontalAlignmentType.Left, false, false, false);
                    RowParagraphs[5] = OfficeWordAPIUtil.CreateParagraph(disk.Avail + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left, false, false, false);
                    RowParagraphs[6] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}", (avail / total) * 100) + "%", HorizontalAlignmentType.Left, false, false, false);

                    // A disk with less than 5% free is marked for highlighting. In the example
                    // above 3/100 = 0.03 is below 0.05, so that row's number is recorded.
                    if (avail / total < 0.05)
                    {
                        lowRows.Add(counter);
                    }

                    OfficeWordAPIUtil.CreateRow(RowParagraphs, columnSizes, table, "");
                }
                // Rows are coloured only after every row exists, using the row numbers collected
                // above. In HIPAA mode the table keeps no colour.
                if (isHipaa == false)
                {
                    foreach (int row in lowRows)
                    {
                        SetRowColor(table, row, "red");
                    }
                }
                // The "Mount Points" subheading is placed after the chart and directly before the
                // table it titles.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S197", "Mount Points"), "Heading 4");
                doc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Writes a "Firewall Settings" heading and a 30/70 table with name, version and enabled
        /// rows for each firewall. All firewalls share the one table.
        /// </summary>
        public static void AddLinuxFirewallSection(WordDocument doc, Computer computer)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S195", "Firewall Settings"), "Heading 3");
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnSizes = new int[] { 30, 70 };
            {
                Paragraph[] headerParagraphs = new Paragraph[2];
                headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S263", "Firewall"), HorizontalAlignmentType.Left, false, false, false);
                headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                // The table is added to the body even when there are no firewalls, in which case
                // it holds only this header row.
                OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, columnSizes, "", table);
            }

            LinuxComputer linuxComputer = computer.linuxComputer;
            foreach (LinuxFirewall firewall in linuxComputer.firewalls)
            {
                // Enabled shows "Yes" only when the stored text equals "true" in any casing. Every
                // other value shows "No", and these two words are not passed through IL8NHelper.
                string enabled = "No";
                if (firewall.enabled.ToLower() == "true")
                {
                    enabled = "Yes";
                }

                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S264", "Name"), firewall.name, columnSizes);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S265", "Version"), firewall.version, columnSizes);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S232", "Enabled"), enabled, columnSizes);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        
        /// <summary>
        /// Writes one numbered subsection per scan record with nonAd = 'True', ordered by IP. Each
        /// subsection holds an IP table followed by the system profile, ports and network interface
        /// sections.
        /// </summary>
        public static void AddDevicesTableNew(WordDocument doc, AssessmentData data, int sectionNumber)
        {
            DataTable table = new DataTable();
            // Only id, ip, hostname and sysDescr are loaded here. The full record for each device
            // is fetched again inside the loop.
            data.db.GetDataTable("select id, ip, hostname, sysDescr from scanRecords where nonAd = 'True'", ref table);

            List<SqlScanRecord> systems = new List<SqlScanRecord>();
            
            foreach (DataRow row in table.Rows)
            {
                SqlScanRecord sr = new SqlScanRecord();
                sr.id = SQLiteDatabase.GetIntFromDataRow(row,"id");
                sr.ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                sr.hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                sr.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, "sysDescr");
                systems.Add(sr);
            }

            // The rows have already been copied into SqlScanRecord objects, so the DataTable is no
            // longer needed.
            table.Clear();

            SqlScanRecordComparerByIp sc = new SqlScanRecordComparerByIp();
            // Sorting with the IP comparer decides the subsection numbering, since scounter
            // follows list order.
            systems.Sort(sc);

            int scounter = 1;
            foreach(SqlScanRecord sr in systems)
            {
                string systemName = sr.hostname;
                // A page break goes before every device except the first, so each device starts on
                // its own page.
                if (scounter != 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                // The heading combines the caller's section number with the running counter, so
                // the third device in section 5 is titled "5.3 - " followed by its hostname.
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber + "." + scounter + " - " + systemName, "Heading 3");


                // Only the IPv4 addresses from the stored ip value are shown in the table.
                string IPV4IP = AssessmentData.GetOnlyIpV4Addresses(sr.ip);
                Table iptable = OfficeWordAPIUtil.BasicTable();
                int[] ipcolumnSizes = { 50, 50 };
                // The device type shown is sysDescr cut with Utility.GetStringBefore, first at a
                // comma and then at an opening parenthesis.
                string systemtype = sr.sysDescr;
                if (systemtype.Contains(","))
                {
                    systemtype = Utility.GetStringBefore(systemtype, ",");
                }
                if (systemtype.Contains("("))
                {
                    systemtype = Utility.GetStringBefore(systemtype, "(");
                }

                {
                    Paragraph[] RowParagraph = new Paragraph[2];
                    RowParagraph[0] = OfficeWordAPIUtil.CreateParagraph(systemtype, HorizontalAlignmentType.Left, false, false, false);
                    RowParagraph[1] = OfficeWordAPIUtil.CreateParagraph(IPV4IP, HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.CreateRow(RowParagraph, ipcolumnSizes, iptable, "");
                }


                OfficeWordAPIUtil.TableTextSize(iptable);
                doc.Body.Add(iptable);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The id is turned into a string for the lookup. The full record is used by the
                // ports and interfaces sections, while the profile section gets the lightweight
                // record because it runs its own query on sr.id.
                SqlScanRecord detailedSr = data.GetScanRecordById(sr.id + "");
                AddNetworkDeviceSystemProfileSection(doc, data, sr);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The ports section is called with null as its second argument.
                AddPortsSection(doc, null, data, detailedSr);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                AdNetworkInterfacesSection(doc, data, detailedSr);

                scounter++;
            }
        }

        /// <summary>
        /// Writes a "System Profile" heading and a 40/60 table of the device's name, IP, contact,
        /// uptime, object ID, description, location, services and web server type, read from its
        /// scanRecords row.
        /// </summary>
        public static void AddNetworkDeviceSystemProfileSection(WordDocument doc, AssessmentData data, SqlScanRecord sr)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S17", "System Profile"), "Heading 3");
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnSizes = new int[] { 40, 60 };
            {

                Paragraph[] headerParagraphs = new Paragraph[2];
                headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S205", "Profile"), HorizontalAlignmentType.Left, false, false, false);
                headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, columnSizes, "", table);
            }

            try
            {
                DataTable dbtable = new DataTable();
                // The record id is concatenated into the SQL text. Only the first returned row is
                // used.
                data.db.GetDataTable("select sysDescr, sysObjectId, sysServices, sysLocation, sysName, sysContact, sysUpTime, webServerType from scanRecords where id = " + sr.id, ref dbtable);
                if (dbtable.Rows.Count > 0)
                {
                    string sysDescr = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysDescr");
                    string sysObjectId = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysObjectId");
                    string sysUpTime = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysUpTime");
                    string sysContact = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysContact");
                    string sysName = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysName");
                    string sysLocation = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysLocation");
                    string webServerType = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "webServerType");
                    string services = SQLiteDatabase.GetStringFromDataRow(dbtable.Rows[0], "sysServices");

                    // A sysServices value of "0" is turned into an empty string before the
                    // Services row is added.
                    if (services == "0")
                    {
                        services = "";
                    }

                    //do computer name check
                    if (sysName == "")
                    {
                        sysName = sr.hostname;
                    }

                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S264", "Name"), sysName, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S266", "IP Address"), sr.ip, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S267", "Contact"), sysContact, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S268", "Up Time"), sysUpTime, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S269", "Object ID"), sysObjectId, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S270", "Description"), sysDescr, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S271", "Location"), sysLocation, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S272", "Services"), services, columnSizes);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S273", "Web Server Type"), webServerType, columnSizes);
                }

                // With no matching row the table still goes into the body, holding only its
                // header.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            catch
            {
            }
        }
    }
}
