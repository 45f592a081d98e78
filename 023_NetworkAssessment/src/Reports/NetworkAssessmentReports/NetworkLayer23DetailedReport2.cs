/*
 * Builds a landscape Word report that pairs each switch or router found in the scan records with
 * its system profile and a port table listing interfaces, the MAC addresses seen on them and the
 * IPs and hostnames mapped to those MACs. GenerateDocument sets the thread culture and prepares
 * the report style, then adds the cover, a table of contents of bookmark links and an about
 * section, and calls AddDevice for each device. AddDevice in turn adds a profile table and a port
 * table. When no such device is found, it writes a fallback page with two tables built from the
 * scanRecords database table: hosts that answered SNMP and hosts that did not. The report style
 * and the alternate row colour sit in static fields that each GenerateDocument call overwrites.
 * The finished document is saved to a caller's stream or returned as bytes.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using Color = Independentsoft.Office.Word.Color;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class NetworkLayer23DetailedReport2
    {
        /// <summary>
        /// Category key passed with every IL8NHelper._getstring lookup in this class; each lookup
        /// also carries its own id and an English default.
        /// </summary>
        private static string category = "Layer23 Detailed Report";

        public static XNamespace ns =
            "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(218, 238, 243);

        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;

        public static bool withHyperLinks = true;

        public static string _defaultFontName = "Calibri";
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));

        public static Color _black = new Color(System.Drawing.Color.Black);

        public static Color hyperLinkColor = new Color("Blue");

        public static Bitmap imageSc = Resources.seccenter;

        public static Bitmap imageSv = Resources.wservices2;

        public static int tableFontSize = 20;
        /// <summary>
        /// Set from the AssessmentData at the start of each GenerateDocument call and changed
        /// there, so it holds the style of the most recent run.
        /// </summary>
        private static style.IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory stream and returns its whole contents. GenerateDocument
        /// catches its own exceptions, so a failure before the document is saved gives back
        /// whatever reached the stream, which can be an empty array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data)
        {
            var outStream = new MemoryStream();
            GenerateDocument(theme, data, outStream);

            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the full report to outStream. The steps run in order: culture and style setup,
        /// cover, table of contents, about section, then one section per device. Every heading,
        /// label and bookmark for the devices is numbered from the same counter in the same order,
        /// so the table-of-contents entries and the device sections stay paired. The caller's
        /// thread culture is put back on the normal path, the early return path and the exception
        /// path.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream)
        {
            // Kept so the culture switched below can be restored before returning; the culture
            // affects formatting done on this thread while the report is built.
            var prevCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;

            // Changes the caller's style object itself: this report is always landscape with a
            // header padding of 179, and the same values go to the page size chosen below.
            _reportStyle.IsLandscape = true;
            _reportStyle.HeaderPadding = 179;
            
            try
            {
                // An empty or null culture name falls back to en-US. Any other name is handed to
                // CultureInfo, which throws on names it does not know, and that exception ends in
                // the catch below.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                _reportStyle.SetRunDateAd(data);
                data.reportStyle.SetRunDateAd(data);

                var _oauo = new OfficeWordAPIUtil(theme);
                var _cag = new ChartsAndGraphs(theme);

                //word output variables
                var doc = new WordDocument();
                // Overwrites the static default with the style's colour, so later calls in this
                // class see the colour from the current style.
                alternateRowColor = _reportStyle.GetAlternateRowColor();
                var pgMargins = OfficeWordAPIUtil.Margins;

                var section1 = new Section();
                section1.PageMargins = pgMargins;
                section1.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = section1;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Header and footer text come from localized strings S1 and S2; the same S1 title
                // is reused as the second line of the report name below.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S1", "Layer 2/3 Detail Report"),
                    IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"), _reportStyle, theme);

                // Assigned before AddCoverTable is called, so the cover is built after these two
                // title lines are set on the style.
                _reportStyle.ReportName = new List<string>()
                {
                    IL8NHelper._getstring(category, "S46", "Network Assessment"),
                    IL8NHelper._getstring(category, "S1", "Layer 2/3 Detail Report")
                };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Fills data.scanRecords, which the next line reads to pick the devices that get
                // sections.
                data.LoadAllScanRecords();

                var expectedSwitchesOrRouters = AssessmentData.GetSwitchesAndRouters(data.scanRecords);
                // With no switch or router there is nothing to tabulate, so the document gets the
                // SNMP reachability page in place of the table of contents and device sections.
                if (expectedSwitchesOrRouters.Count < 1)
                {
                    UnableToGenerateLayer23Tables(doc, data);

                    // This return happens inside the try block, so the culture restore at the end
                    // of the method does not run on this path and is done here instead.
                    doc.Save(outStream);
                    Thread.CurrentThread.CurrentCulture = prevCulture;
                    return;
                }

                // Loaded once and passed to every port table. AddPortsTable looks it up by
                // connected MAC address in upper case with hyphens.
                var macAddressMap2 = data.GetMacAddressMapping2();
                var bookmarks = new List<KeyValuePair<string, string>>();

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Running device number for table-of-contents entries; reset to 1 before the
                // device sections so both loops give the same number to the same device.
                var q = 1;

                // Two table-of-contents layouts. The modern one collects every device link into a
                // list and passes it with the level-2 "Device Details" entry. The older one writes
                // each link on its own with a "2.n - " prefix and an extra argument of 1.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AboutThisReport", IL8NHelper._getstring(category, "S5", "About this Report"), 1, doc);

                    foreach (var nd in expectedSwitchesOrRouters)
                    {
                        // For the third device, for example, this adds the pair ("Device3", "2.3 -
                        // " followed by the device's IP and name text). "Device3" is the bookmark
                        // name set before that device's section further down.
                        bookmarks.Add(new KeyValuePair<string, string>("Device" + q, "2." + q + " - " + AssessmentData.GetDeviceIpAndName(nd)));
                        q++;
                    }

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DeviceList", IL8NHelper._getstring(category, "S6", "Device Details"), 2, doc, bookmarks);
                }
                else //old way
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("AboutThisReport", IL8NHelper._getstring(category, "S5", "About this Report"), "1 - ", doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DeviceList", IL8NHelper._getstring(category, "S6", "Device Details"), "2 - ", doc);
                    foreach (var nd in expectedSwitchesOrRouters)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Device" + q, AssessmentData.GetDeviceIpAndName(nd), "2." + q + " - ", doc, 1);
                        q++;
                    }
                }

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Target of the "AboutThisReport" link added above. The name comes from localized
                // string S9, whose default is that same text.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S9", "AboutThisReport"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "About this Report"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S7", "This report details the physical connectivity of the network.  This report relates discovered network devices with their physical ports and what is connected to them."), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Target of the "DeviceList" link; like the one above, its name comes from a
                // localized string (S8) whose default equals the link target.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "DeviceList"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S6", "Device Details"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Restarts numbering so device n gets bookmark "Device" + n and section "2.n",
                // matching the table-of-contents entries built from the same list in the same
                // order.
                q = 1;
                foreach (var nd in expectedSwitchesOrRouters)
                {
                    // Each device after the first starts on a new page; the first follows the
                    // section heading directly.
                    if (q != 1) OfficeWordAPIUtil.AddPageBreak(doc);
                    // The text comes from localized string S10 (default "Device") followed by q,
                    // giving names such as "Device1" and "Device2" that match the link targets
                    // above.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "Device") + q, doc);
                    AddDevice(doc, data, nd, macAddressMap2, "2." + q);
                    q++;
                }

                doc.Save(outStream);
            }
            catch (Exception ex)

            {
                // Any exception from the build is written to the console and not rethrown.
                // Execution then continues to the culture restore below, and doc.Save is skipped
                // when the failure happened before it.
                Console.WriteLine(ex.ToString());
            }

            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Writes one device section: a level-2 heading numbered with the given section prefix (for
        /// example "2.4 - " plus IP and name), the profile table, then the port table.
        /// </summary>
        private static void AddDevice(WordDocument doc, AssessmentData data, NetworkDevice nd, Dictionary<string, MacAddressMap2> macAddressMap2, string section)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, section + " - " + AssessmentData.GetDeviceIpAndName(nd), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddProfileTable(doc, nd);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddPortsTable(doc, data, nd, macAddressMap2);
        }

        /// <summary>
        /// Adds a two-column label/value row unless val is null or empty. c is incremented only
        /// when a row is actually added, so row indexes stay consecutive. For example, if the
        /// management row took index 0, Description is empty and Name is present, Name gets index
        /// 1.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, string tag, string val, int[] pctWidth, ref int c)
        {
            if (string.IsNullOrEmpty(val)) return;

            var cell0 = OfficeWordAPIUtil.CreateCell(tag, HorizontalAlignmentType.Left, false, false, false, pctWidth[0]);
            var cell1 = OfficeWordAPIUtil.CreateCell(val, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
            var row = new Row();
            row.Add(cell0);
            row.Add(cell1);

            // c++ passes the current index and then increments the caller's counter through the
            // ref parameter.
            ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, c++);
        }

        /// <summary>
        /// Builds a two-column table for a device: a management IP row that is always present, then
        /// one row for each SNMP system field that has a value.
        /// </summary>
        private static void AddProfileTable(WordDocument doc, NetworkDevice nd)
        {
            var scanRecord = nd.scanRecord;

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            var pctWidth = new[] { 30, 70 };
            var c = 0; //<-- row index for NAT/ReportModernUtil

            // The management IP row is added directly rather than through AddRowIfNotEmpty, so it
            // appears even when nd.ipList is empty and the joined string is "".
            var ipList = string.Join(", ", nd.ipList.ToArray());
            // The literal widths 30 and 70 are the same as pctWidth, which the rows below use.
            var cell0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Management IP Address(es)"), HorizontalAlignmentType.Left, false, false, false, 30);
            var cell1 = OfficeWordAPIUtil.CreateCell(ipList, HorizontalAlignmentType.Left, false, false, false, 70);
            var row = new Row();
            row.Add(cell0);
            row.Add(cell1);
            ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, c++);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S12", "Description"), scanRecord.SysDescr, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S13", "Name"), scanRecord.SysName, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S14", "Location"), scanRecord.SysLocation, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S15", "Contact"), scanRecord.SysContact, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S16", "Services"), scanRecord.SysServices, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S17", "Up Time"), scanRecord.SysUpTime, pctWidth, ref c);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S18", "Object ID"), scanRecord.SysObjectId, pctWidth, ref c);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the six-column port table for one device. If the device reported no MAC-to-port
        /// entries, it lists every named interface once. Otherwise it adds one row for each MAC
        /// learned on each port and merges the port's own cells down across that port's rows.
        /// </summary>
        private static void AddPortsTable(WordDocument doc, AssessmentData data, NetworkDevice nd,
            Dictionary<string, MacAddressMap2> macAddressMap2)
        {
            var scanRecord = nd.scanRecord;

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Column widths for interface number, type, physical port name, port MAC, connected
            // MAC and the associated IPs/hostnames.
            var pctWidth = new[] { 10, 12, 12, 15, 15, 28 };

            var cell00 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Interface Number"), HorizontalAlignmentType.Left, false, false, false,
                pctWidth[0]);
            var cell01 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Interface Type"), HorizontalAlignmentType.Left, false, false, false,
                pctWidth[1]);
            var cell02 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Physical Port"), HorizontalAlignmentType.Left, false, false, false,
                pctWidth[2]);
            var cell03 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Port MAC Address"), HorizontalAlignmentType.Left, false, false,
                false, pctWidth[3]);
            var cell04 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Connected MAC Address(es)"), HorizontalAlignmentType.Left, false, false,
                false, pctWidth[4]);
            var cell05 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Associated IP Address/Hostname"), HorizontalAlignmentType.Left, false,
                false,
                false, pctWidth[5]);

            var header = new Row();
            header.Add(cell00);
            header.Add(cell01);
            header.Add(cell02);
            header.Add(cell03);
            header.Add(cell04);
            header.Add(cell05);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, header, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null);

            var c = 0;

            // Runs before the branch below, which reads only the scan record's Mib* and LagToPort
            // collections.
            data.GetAllMibValuesForDevice(scanRecord);
            // Interface-only layout: there is no MAC data to show, so the connected-MAC and IP
            // columns are left blank.
            if (scanRecord.MibMacToPort.Count < 1)
            {
                foreach (var entry in scanRecord.MibIndexToName)
                {
                    // Counts interfaces, but the rows in this branch pass -1 as their row index,
                    // not c.
                    c++;
                    var deviceIndex = entry.Key;
                    var deviceName = entry.Value;
                    var hostName = "";
                    var associatedIpHost = "";
                    var portType = "";
                    try
                    {
                        // Despite the variable name, this holds the interface's port MAC and fills
                        // the "Port MAC Address" column. When the lookup throws, for example
                        // because the index has no entry, the cell stays empty.
                        associatedIpHost = scanRecord.MibIndexToPortMac[deviceIndex];
                    }
                    catch
                    {
                    }
                    ;

                    try
                    {
                        // Turns the raw interface type value into its MIB-2 type name. If the
                        // index has no type entry or the conversion throws, the type cell is left
                        // blank.
                        portType = AssessmentData.GetMib2InterfaceType(scanRecord.MibIndexToType[deviceIndex]);
                    }
                    catch
                    {
                    }
                    ;

                    var cellA0 = OfficeWordAPIUtil.CreateCell(deviceIndex, HorizontalAlignmentType.Left, false, false, false, pctWidth[0]);
                    var cellA1 = OfficeWordAPIUtil.CreateCell(portType, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
                    var cellB0 = OfficeWordAPIUtil.CreateCell(deviceName, HorizontalAlignmentType.Left, false, false, false, pctWidth[2]);

                    var cellC0 = OfficeWordAPIUtil.CreateCell(associatedIpHost, HorizontalAlignmentType.Left, false, false, false, pctWidth[3]);
                    var cellD0 = OfficeWordAPIUtil.CreateCell(hostName, HorizontalAlignmentType.Left, false, false, false, pctWidth[4]);
                    var cellE0 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, pctWidth[5]);

                    var row = new Row();
                    row.Add(cellA0);
                    row.Add(cellA1);
                    row.Add(cellB0);
                    row.Add(cellC0);
                    row.Add(cellD0);
                    row.Add(cellE0);

                    ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1);
                }
            }
            else
            {
                // MibPortToIndex maps a port key to an interface index. Each port's details are
                // found through that index, and its MACs are found by matching the port key
                // against MibMacToPort values.
                foreach (var entry in scanRecord.MibPortToIndex)
                {
                    c++;
                    var port = entry.Key;
                    var deviceIndex = entry.Value;
                    var deviceName = "";
                    var associatedIpHost = "";
                    var portType = "";
                    try
                    {
                        // Each of these lookups is wrapped separately, so a missing name, MAC or
                        // type blanks only that one field and the rest of the row is still
                        // written.
                        deviceName = scanRecord.MibIndexToName[deviceIndex];
                    }
                    catch
                    {
                    }
                    ;

                    try
                    {
                        associatedIpHost = scanRecord.MibIndexToPortMac[deviceIndex];
                    }
                    catch
                    {
                    }
                    ;

                    try
                    {
                        portType = AssessmentData.GetMib2InterfaceType(scanRecord.MibIndexToType[deviceIndex]);
                    }
                    catch
                    {
                    }
                    ;

                    // Example: an interface named "Po1" whose LagToPort entry lists 5 and 6 is
                    // shown as "Po1 (5, 6)". This match depends on GetMib2InterfaceType returning
                    // exactly "ieee8023adLag".
                    if (portType == "ieee8023adLag") //for LAG, show the ports so you know what is inside the trunk
                    {
                        try
                        {
                            if (scanRecord.LagToPort.ContainsKey(deviceIndex))
                            {
                                deviceName = deviceName + " (" + string.Join(", ", scanRecord.LagToPort[deviceIndex].ToArray()) + ")";
                            }
                        }
                        catch
                        {
                        }
                        ;
                    }

                    // Any exception inside this loop ends the rows for the current port only. Rows
                    // already added stay, and the outer loop moves on to the next port.
                    try
                    {
                        //add a row for each macaddress that found this port
                        var pnum = 0;
                        // Every entry in MibMacToPort is scanned for each port, and only MACs
                        // whose port value equals this port produce rows. A port with no learned
                        // MAC produces no row at all, so in this branch it does not appear in the
                        // table.
                        foreach (var mtop in scanRecord.MibMacToPort)
                        {
                            if (mtop.Value == port)
                            {
                                var rowX = new Row();
                                var cells = new Cell[6];
                                // Six empty cells are created and attached to the row first, then
                                // filled in place, so columns 0–3 and columns 4–5 can be filled by
                                // different branches.
                                for (var i = 0; i < cells.Length; i++) cells[i] = new Cell();

                                for (var z = 0; z < cells.Length; z++)
                                {
                                    rowX.Add(cells[z]);
                                }

                                // Only the first MAC row for a port carries the interface number,
                                // type, name and port MAC. For a port with three MACs the table
                                // gets one full row and two rows whose first four cells continue a
                                // vertical merge, so those details show once, spanning all three
                                // rows.
                                if (pnum == 0)
                                {
                                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(deviceIndex, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                        false, false, false));
                                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(portType, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                        false, false, false));
                                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(deviceName, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                        false, false, false));
                                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(associatedIpHost, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                        false, false, false));
                                }
                                else
                                {
                                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false,
                                        false));
                                    // Continue merges this cell into the cell above it. The empty
                                    // paragraph added first gives the cell the content a table
                                    // cell needs.
                                    cells[0].VerticallyMergedCell =
                                        new Independentsoft.Office.Word.Tables.VerticallyMergedCell(
                                            Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                                    cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);

                                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                                    cells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);

                                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                                    cells[3].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                                }

                                // Normalizes the MAC, for example "aa:bb:cc:00:11:22" becomes
                                // "AA-BB-CC-00-11-22". This form is both the displayed value and
                                // the key used to look up macAddressMap2.
                                var connectedMacAddress = mtop.Key.ToUpper().Replace(":", "-");

                                cells[4].Add(OfficeWordAPIUtil.CreateParagraph(connectedMacAddress, Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                    false, false, false));
                                // Restart begins a new merge region in every row, so the
                                // connected-MAC and IP columns are never joined to the row above,
                                // even though the port columns are.
                                cells[4].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);


                                var connectedMacIpList =
                                    new List<string>(); //some are DNS entries, some are IP entries
                                // MACs with no entry in the map get an empty IP/hostname cell.
                                if (macAddressMap2.ContainsKey(connectedMacAddress))
                                {
                                    foreach (var ipMap in macAddressMap2[connectedMacAddress].ipToHostname)
                                    {
                                        var ho = ipMap.Key;
                                        if (ipMap.Value != "")
                                        {
                                            ho = ho + " (" + ipMap.Value + ")";
                                        }

                                        connectedMacIpList.Add(ho);
                                    }
                                }

                                // Several addresses for one MAC are joined with ", " into the
                                // single cell.
                                var connectedMacAddressIpList = string.Join(", ", connectedMacIpList.ToArray());

                                cells[5].Add(OfficeWordAPIUtil.CreateParagraph(connectedMacAddressIpList,
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                                cells[5].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                                // Unlike the other rows in this method, this call passes 1 as its
                                // second argument and gives no row index argument.
                                ReportModernUtil.AddRowToTableReportModernization(table, rowX, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                                // Counts rows written for this port, so only the first one (pnum
                                // 0) carries the port details.
                                pnum++;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // Applied after all rows are added, so the text size and table style reach the header
            // and every data row.
            OfficeWordAPIUtil.TableTextSize(table, 18);
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Lists every scan record whose snmpWorked column holds the text 'True', with IP,
        /// hostname, system description and object ID. When num is not empty it is placed directly
        /// in front of the heading text, so it must include its own separator.
        /// </summary>
        public static void AddDiscoveredWithSnmpTable(WordDocument doc, AssessmentData data, string num = "")
        {
            if (num != "") OfficeWordAPIUtil.AddParagraphStyle(doc, num + IL8NHelper._getstring(category, "S27", "Accessible via SNMP"), "Heading 3");
            else OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S27", "Accessible via SNMP"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var dt3 = new DataTable();
            // The result is filled into dt3 through the ref argument. The filter compares stored
            // text, so the match depends on the exact spelling and case of 'True'.
            data.db.GetDataTable(
                "select ip, hostname, sysDescr, sysObjectId from scanRecords where snmpWorked = 'True'",
                ref dt3);
            if (dt3.Rows.Count < 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S28", "<none>"), HorizontalAlignmentType.Left, false, true);
            }
            else
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // Four column widths that add up to 100, in the same order as the header
                // paragraphs and the row paragraphs.
                var pctWidth = new[] { 15, 25, 35, 25 };

                var para = new Paragraph[4];
                para[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
                para[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Hostname"), HorizontalAlignmentType.Left, true, false, false);
                para[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "System Description"), HorizontalAlignmentType.Left, true, false, false);
                para[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "System Object ID"), HorizontalAlignmentType.Left, true, false, false);

                ReportModernUtil.CreateHeaderRowReportModernization(para, pctWidth, "", table, true, false,
                    OfficeWordAPIUtil.ReportModernizationTableType, null);

                foreach (DataRow row in dt3.Rows)
                {
                    // GetStringFromDataRow reads each column by name, so the names must match the
                    // aliases in the select above.
                    var ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                    var hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                    var sysDescr = SQLiteDatabase.GetStringFromDataRow(row, "sysDescr");
                    var sysObjectId = SQLiteDatabase.GetStringFromDataRow(row, "sysObjectId");

                    var para2 = new Paragraph[4];
                    para2[0] = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left, false, false, false);
                    para2[1] = OfficeWordAPIUtil.CreateParagraph(hostname, HorizontalAlignmentType.Left, false, false, false);
                    para2[2] = OfficeWordAPIUtil.CreateParagraph(sysDescr, HorizontalAlignmentType.Left, false, false, false);
                    para2[3] = OfficeWordAPIUtil.CreateParagraph(sysObjectId, HorizontalAlignmentType.Left, false, false, false);

                    ReportModernUtil.CreateRowReportModernization(para2, pctWidth, table);
                }
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Lists the scan records whose snmpWorked column holds 'False', showing only IP and
        /// hostname. Rows whose value is neither 'True' nor 'False' appear in neither this table
        /// nor the SNMP table.
        /// </summary>
        public static void AddDiscoveredWithoutTable(WordDocument doc, AssessmentData data, string num = "")
        {
	        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            if (num != "") OfficeWordAPIUtil.AddParagraphStyle(doc, num + IL8NHelper._getstring(category, "S33", "Not Accessible via SNMP"), "Heading 3");
            else OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S33", "Not Accessible via SNMP"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var dt3 = new DataTable();
            // The query also selects sysDescr and sysObjectId, but only ip and hostname are placed
            // in this table.
            data.db.GetDataTable(
                "select ip, hostname, sysDescr, sysObjectId from scanRecords where snmpWorked = 'False'",
                ref dt3);
            if (dt3.Rows.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S28", "<none>"), HorizontalAlignmentType.Left, false, true);
            }
            else
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // Two column widths that add up to 100: IP address, then hostname.
                var pctWidth = new[] { 30, 70 };

                var para = new Paragraph[2];
                para[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
                para[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Hostname"), HorizontalAlignmentType.Left, true, false, false);

                ReportModernUtil.CreateHeaderRowReportModernization(para, pctWidth, "", table, true, false,
                    OfficeWordAPIUtil.ReportModernizationTableType, null);

                foreach (DataRow row in dt3.Rows)
                {
                    var ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                    var hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");

                    var para2 = new Paragraph[2];
                    para2[0] = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left, false, false, false);
                    para2[1] = OfficeWordAPIUtil.CreateParagraph(hostname, HorizontalAlignmentType.Left, false, false, false);

                    ReportModernUtil.CreateRowReportModernization(para2, pctWidth, table);
                }
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Fallback content used when no switch or router is found: a level-1 heading, an
        /// explanation of the SNMP requirement, then the reachable and unreachable host tables.
        /// </summary>
        public static void UnableToGenerateLayer23Tables(WordDocument doc, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Unable to generate Layer 2/3 details."), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S34", "No switches or routers were accessible via SNMP. This report requires detection of at least one Layer 2/3 device (i.e., a router or a switch). Please verify that the SNMP Read Community is valid for the device. " +
                "The SNMP community string can be checked using any MIB browser. The tables below show systems that were able to be accessed via SNMP and those that were not able to be accessed. " +
                "Not all computers need to be accessible via SNMP, but all primary network devices should be to get the best complete picture."), HorizontalAlignmentType.Left, false, false);

            // Both tables are added with the default empty num, so their headings carry no section
            // number, because this page has no numbered table of contents.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddDiscoveredWithSnmpTable(doc, data);
            AddDiscoveredWithoutTable(doc, data);
        }
    }
}
