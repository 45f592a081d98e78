/*
 * Builds sections of a per-computer asset detail Word report: a TCP listening-ports table read
 * from the assessment SQLite database, and macOS sections for system software, hardware, power-on
 * self-test, firewall, memory banks and disk space. Each section method follows the same sequence.
 * It appends its heading, creates a table with OfficeWordAPIUtil.BasicTable and adds a header row
 * before any data rows. It then fills the rows, calls TableTextSize and finally adds the table to
 * doc.Body. Because everything is appended to the document body, the order in which a caller
 * invokes these methods is the order the sections appear. The macOS methods read their values from
 * computer.macComputer, and the disk section picks its chart type from the shared _reportStyle.
 */
using System;
using System.Data;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;   
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

using System.Collections.Generic;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Unlike the macOS sections, this method writes no heading of its own, so any heading must
        /// already be in the document before it is called.
        /// </summary>
        public static void AddLocalListeningPortsTable(WordDocument doc, Computer computer, AssessmentData data){
            DataTable portList = new DataTable();
            // Only TCP rows for this computer are selected, sorted by port, and the result is
            // filled into portList through the ref argument. Because of the protocol filter, every
            // row read below carries protocol "tcp".
            data.db.GetDataTable("select * from listeningPortsLocal where protocol = 'tcp' and computerId = " + computer.Id + " order by port", ref portList);

            // When no rows come back, no table is built; a single centered "Unable to collect
            // remotely" paragraph is written instead.
            if (portList.Rows.Count > 0) { 
                var table = OfficeWordAPIUtil.BasicTable();
                // There are five column widths, one per header cell and one per data cell, in the
                // same order as both.
                var widths = new int[]{ 10, 10, 20, 30, 30};
                var headerRow = new Paragraph[]{
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S186", "Port"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S187", "IP Address"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S188", "Process Name"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S189", "Description"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S190", "User"), HorizontalAlignmentType.Center, true, false, false)
                };
                // The header row is added first so that the data rows created in the loop follow
                // it.
                OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

                // Each database row becomes one table row; its raw column values are reshaped for
                // display before the cells are built.
                foreach (DataRow r in portList.Rows){
                    string port = SqliteHelper.GetStringFromDataRow(r, "port");
                    string protocol = SqliteHelper.GetStringFromDataRow(r, "protocol");
                    string address = SqliteHelper.GetStringFromDataRow(r, "address");
                    string process = SqliteHelper.GetStringFromDataRow(r, "fileName");
                    string username = SqliteHelper.GetStringFromDataRow(r, "username");
                    string domain = SqliteHelper.GetStringFromDataRow(r, "domain");
                    string description = SqliteHelper.GetStringFromDataRow(r, "fileDescription");

                    // The domain is prefixed only when both parts are present. For example, domain
                    // "CORP" and user "admin" become "CORP\admin"; a domain with an empty user
                    // name is dropped.
                    if (domain != "" && username != "") {
                        username = domain + "\\" + username;
                    }

                    // Port and protocol are merged into one cell. For example, port "445" with
                    // protocol "tcp" is shown as "445/TCP".
                    if (protocol != "" && port != "") {
                        port = port + "/" + protocol.ToUpper();
                    }

                    if (address == "0.0.0.0" || address == "*") {
                        address = "Any";
                    }

                    // Only the file name after the last backslash is kept. For example,
                    // "C:\Windows\System32\svchost.exe" becomes "svchost.exe"; a name with no
                    // backslash is left as it is.
                    if (process.Contains("\\"))
                    {
                        int index = process.LastIndexOf("\\");
                        process = process.Substring(index + 1);
                    }

                    // The cell order must match the header order and the widths array, otherwise
                    // values land under the wrong column.
                    var row = new Paragraph[]{
                        OfficeWordAPIUtil.CreateParagraph(port, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(address, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(process, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(description, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(username, HorizontalAlignmentType.Center, false, false, false)
                    };
                    OfficeWordAPIUtil.CreateRow(row, widths, table, 1);
                }

                // Text sizing is applied once, after all rows exist, so it can cover the header
                // and every data row.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            } else {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S191", "Unable to collect remotely"), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        /// <summary>
        /// Unlike the other macOS sections, which use "Heading 3", this one uses "Heading 4". It
        /// shares the same table layout: a 30/70 label/value table with an empty second header
        /// cell.
        /// </summary>
        public static void AddMacOsSystemProfileSection(WordDocument doc, Computer computer){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S192", "System Software Profile"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new int[] { 30, 70 };
            var headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S192", "System Software Profile"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

            // macComputer and its software member are dereferenced without checks, so the caller
            // must supply a computer that has macOS data loaded.
            MacComputer mac = computer.macComputer;

            // Each row pairs a localized label, with an English fallback, with the matching string
            // from mac.software. Every pair is handed to AddRowIfNotEmpty.
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S237", "System Version"), mac.software.systemVersion, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S238", "Kernel Version"), mac.software.kernelVersion, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S239", "Boot Volume"), mac.software.bootVolume, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S240", "Boot Mode"), mac.software.bootMode, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S241", "Secure Virtual Memory"), mac.software.secureVirtualMemory, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S242", "64-bit Kernel and Extensions"), mac.software.sixtyFourBitKernelAndExtensions, widths);
            
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// This builds the same two-column label/value layout as the software profile, filled from
        /// mac.hardware.
        /// </summary>
        public static void AddMacOsHardwareProfileSection(WordDocument doc, Computer computer){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S193", "Hardware Profile"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new int[] { 30, 70 };
            var headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S193", "Hardware Profile"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

            MacComputer mac = computer.macComputer;

            // The thirteen hardware fields are passed to AddRowIfNotEmpty in the order they should
            // appear in the table.
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S243", "Model Name"), mac.hardware.modelName, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S244", "Model Identifier"), mac.hardware.modelIdentifier, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S245", "Processor Name"), mac.hardware.processorName, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S246", "Processor Speed"), mac.hardware.processorSpeed, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S247", "Number Of Processors"), mac.hardware.numberOfProcessors, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S248", "Total Number Of Cores"), mac.hardware.totalNumberOfCores, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S249", "L2 Cache"), mac.hardware.l2Cach, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S250", "Memory"), mac.hardware.memory, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S251", "Bus Speed"), mac.hardware.busSpeed, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S252", "Boot ROM Version"), mac.hardware.bootROMVersion, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S253", "SMC Version (system)"), mac.hardware.smcVersion, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S254", "Serial Number (system)"), mac.hardware.serialNumber, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S255", "Hardware UUID"), mac.hardware.hardwareUUID, widths);
            
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// The header cell here is created with the bold flag false, while the other macOS header
        /// cells pass true.
        /// </summary>
        public static void AddMacOsSelfTestSection(WordDocument doc, Computer computer){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S194", "Power On Self-Test"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new int[] { 30, 70 };
            var headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S194", "Power On Self-Test"), HorizontalAlignmentType.Center, false, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

            MacComputer mac = computer.macComputer;

            // Both values come from mac.diagnostics: the time of the last self-test run and its
            // outcome.
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S256", "Last Run"), mac.diagnostics.lastRun, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S257", "Result"), mac.diagnostics.result, widths);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// The heading uses string key S195 and the header cell uses S258, and both default to
        /// "Firewall Settings".
        /// </summary>
        public static void AddMacOsFirewallSection(WordDocument doc, Computer computer){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S195", "Firewall Settings"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new int[] { 30, 70 };
            var headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S258", "Firewall Settings"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

            MacComputer mac = computer.macComputer;

            // The three rows come from mac.firewall: mode, logging and stealth mode.
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S259", "Mode"), mac.firewall.mode, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S260", "Firewall Logging"), mac.firewall.firewallLogging, widths);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S261", "Stealth Mode"), mac.firewall.stealthMode, widths);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        public static void AddMacOsSystemMemorySection(WordDocument doc, Computer computer){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S166", "System Memory"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var table = OfficeWordAPIUtil.BasicTable();
            // The widths are reversed compared with the other macOS tables: the wide first column
            // holds the memory bank description.
            var widths = new int[] { 70, 30 };
            var headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S204", "Memory"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false)
            };
            // The header row is added before the RAM check, but on the "0" branch the table is
            // never added to the document, so the header is discarded.
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", table);

            // This is an exact string comparison. Only a Ram value of "0" produces the "None
            // Detected" paragraph; any other value, including an empty one, goes on to build the
            // table.
            if(computer.Ram=="0"){
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }else{
                MacComputer mac = computer.macComputer;

                // The total is printed from computer.Ram with " MB" appended. For example, "8192"
                // is shown as "8192 MB".
                AddRowIfNotEmpty(table, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S217", "Total Memory"), computer.Ram + " MB", widths);

                // Each memory bank yields one row. Its second cell joins whichever of size/type,
                // speed and serial number are non-empty.
                foreach(MacMemoryBank mb in mac.memoryBankList){
                    List<string> memoryContents = new List<string>();
                    // The size is converted only when it contains "gb" in any case and its first
                    // space-separated token parses as an int. For example, "8 GB" becomes "8192
                    // MB". Values like "8GB" or "1.5 GB" fail the parse and stay as they are. A
                    // parsed value of 0 is left unchanged, and any exception in the conversion is
                    // swallowed by the empty catch.
                    if(mb.size != ""){
                        string size = mb.size;
                        try{
                            // Attempt to convert GB to MB
                            if(size.ToLower().Contains("gb")){
                                string[] strings = size.Split(new char[] {' '});
                                int gb = 0;
                                if(Int32.TryParse(strings[0], out gb)){
                                    if(gb != 0){
                                        gb = gb * 1024;
                                        size = gb + " MB";
                                    }
                                }
                            }
                        }catch{}

                        // "Mb" is normalized to "MB", and the type is appended when present. For
                        // example, "512 Mb" with type "DDR4" gives "512 MB DDR4".
                        if(mb.type != ""){
                            memoryContents.Add((size).Replace("Mb", "MB") + " " + mb.type);
                        }else{
                            memoryContents.Add((size).Replace("Mb", "MB"));
                        }
                    }
                    if(mb.speed != ""){
                        memoryContents.Add(mb.speed);
                    }
                    if(mb.serialNumber != ""){
                        memoryContents.Add(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S262", "serial number") + " " + mb.serialNumber);
                    }

                    // The first cell reads "Memory Bank: <name> (Available)" or "(In Use)",
                    // depending on mb.available. The second cell is the joined list, such as "8192
                    // MB DDR4, 2400 MHz, serial number X", or empty when no field was set.
                    var memoryHeader = new Paragraph[]{
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S120", "Memory Bank:") + " " +
                            mb.name + " (" + (mb.available?IL8NHelper._getstring(NetworkAssetDetailReport.category, "S23", "Available"):IL8NHelper._getstring(NetworkAssetDetailReport.category, "S121", "In Use")) + ")",
                            HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(string.Join(", ", memoryContents), HorizontalAlignmentType.Center, false, false, false)
                    };
                    // The bank label is indented one level so it sits visually under the Memory
                    // header.
                    OfficeWordAPIUtil.ParagraphIndentation(memoryHeader[0], 1);
                    // This CreateRow overload takes a string as its last argument, whereas the
                    // other tables in this class pass the integer 1.
                    OfficeWordAPIUtil.CreateRow(memoryHeader, widths, table, "");
                }
   
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        public static void AddMacOsDiskSpaceUtilizationSection(WordDocument doc, Computer computer, bool isHipaa){
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S18", "Disk Space Utilization"), "Heading 3");

            // This records filesystem names already written, so that only the first disk with a
            // given Filesystem value gets a table row.
            List<string> foundFilesystems = new List<string>();

            // If there are no disks, neither a chart nor a table is produced, only a "None
            // Detected" paragraph.
            if (computer.Disks.Count > 0){
                // The chart type follows the report style's chart quality. For a quality other
                // than these three, no chart is drawn and only the table follows.
                if(_reportStyle.GetChartQuality()==IReportStyle.ChartQuality.Legacy){
                    // Graphical View
                    var chartImage = ChartsAndGraphs.BarChart(computer.Disks, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S90", "Percent Used"), "", (ExtraChartSettingsReportModernization)null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chartImage, HorizontalAlignmentType.Left));
                    // The image is disposed only after its paragraph has been built and added to
                    // the body.
                    chartImage.Dispose();
                }else if(_reportStyle.GetChartQuality()==IReportStyle.ChartQuality.Standard2D){
                    // Graphical View
                    var chartImage = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S90", "Percent Used"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), (ExtraChartSettingsReportModernization)null);
                    // The larger chart is scaled to a width of 640 and a third of its rendered
                    // height. The Transparent3D branch differs only in passing true to
                    // BarChartBigger.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartImage, 640, chartImage.Height/3, HorizontalAlignmentType.Left));
                    chartImage.Dispose();
                }else if(_reportStyle.GetChartQuality()==IReportStyle.ChartQuality.Transparent3D){
                    // Graphical View
                    var chartImage = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S90", "Percent Used"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), (ExtraChartSettingsReportModernization)null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartImage, 640, chartImage.Height/3, HorizontalAlignmentType.Left));
                    chartImage.Dispose();
                }

                // Table View

                var fileSystemSpaceTable = OfficeWordAPIUtil.BasicTable();
                // There are seven widths, one per header column in the order below.
                var widths = new int[] { 17, 22, 10, 10, 10, 10, 11};
                var headerRow = new Paragraph[]{
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S196", "Mounted On"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S170", "Filesystem"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S20", "Capacity"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S21", "Used"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(NetworkAssetDetailReport.category, "S22", "Used"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkAssetDetailReport.category, "S23", "Available"), HorizontalAlignmentType.Center, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(NetworkAssetDetailReport.category, "S24", "Available"), HorizontalAlignmentType.Center, false, false, false)
                };
                OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", fileSystemSpaceTable);

                // This collects the row positions of low-space disks. The counter starts at 0 and
                // is incremented before each written row, so the first data row gets position 1,
                // the one right after the header row.
                List<int> lowSpaceRowIndex = new List<int>();
                int lowSpaceRowIndexCounter = 0;

                foreach (Disk vol in computer.Disks){
                    // Duplicate filesystems are skipped before the counter is incremented, so
                    // skipped disks do not shift the positions recorded for later rows.
                    if (foundFilesystems.Contains(vol.Filesystem)) {
                        continue;
                    } else {
                        foundFilesystems.Add(vol.Filesystem);
                    }
                    lowSpaceRowIndexCounter += 1;
                    // Double.Parse throws on text that is not numeric. With Total "500" and Avail
                    // "20", the row shows 480.00 GB used, 96.00% used and 4.00% available. With a
                    // total of "0", the floating-point division yields Infinity or NaN rather than
                    // an exception.
                    var avail = Double.Parse(vol.Avail);
                    var total = Double.Parse(vol.Total);
                    var row = new Paragraph[]{
                        OfficeWordAPIUtil.CreateParagraph(vol.Drive, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(vol.Filesystem, HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(vol.Total + " "+ IL8NHelper._getstring(NetworkAssetDetailReport.category, "S25", "GB"), HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph((string.Format("{0:0.00}",(total-avail)) + " "+ IL8NHelper._getstring(NetworkAssetDetailReport.category, "S25", "GB")), HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph((string.Format( "{0:0.00}", (1-(avail/total))*100)) + "%", HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(vol.Avail + IL8NHelper._getstring(NetworkAssetDetailReport.category, "S25", "GB"),HorizontalAlignmentType.Center, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph((string.Format("{0:0.00}", ((avail/total)*100))) + "%", HorizontalAlignmentType.Center, false, false, false)
                    };
                    // The cells are created in the same seven-column order as the header. The used
                    // values are computed as total minus available, and the percentages as
                    // avail/total, formatted to two decimals.
                    OfficeWordAPIUtil.CreateRow(row, widths, fileSystemSpaceTable, 1);
                    // A disk is flagged when less than 5% of its capacity is available. In the
                    // example above, 20/500 = 0.04, so that row is recorded.
                    if((avail/total)<.05){
                        lowSpaceRowIndex.Add(lowSpaceRowIndexCounter);
                    }
                }

                // For HIPAA reports the low-space rows are still listed but are not colored red.
                if(!isHipaa){
                    foreach(int rowIndex in lowSpaceRowIndex){
                        SetRowColor(fileSystemSpaceTable, rowIndex, "red");
                    }
                }
                // The table was built earlier, but it is added only after a blank line and the
                // "Mount Points" heading, so in the document it appears below the chart and that
                // heading.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S197", "Mount Points"), "Heading 4");
                doc.Body.Add(fileSystemSpaceTable);
            }else{
                // This else branch belongs to the disk count check above.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(NetworkAssetDetailReport.category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
        }
    }
}
