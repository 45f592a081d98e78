/*
 * Builds an Excel workbook with one worksheet per network device, each holding a profile block
 * from the device's scan record followed by an interface table that lists connected MAC addresses
 * and the hosts they map to. GenerateAssessmentExcelDocument sets the thread culture, calls Init
 * to build the shared cell formats, gathers the devices and a MAC lookup from the model, then
 * calls AddDevice once per device before applying page layout and saving. The formats and run
 * settings live in static fields, so Init has to run before AddDevice or AddProfileRowIfNotEmpty
 * write any rows.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.style;

#endregion

namespace NetworkAssessment
{
    public class ReportLayer23Excel
    {
        // colors
        public static Color profileBorderColor = Color.FromArgb(146, 205, 220);
        /// <summary>
        /// Fill for the shaded band of profile and interface rows, alternating with white.
        /// </summary>
        public static Color alternateColor = Color.FromArgb(218, 238, 243);
        /// <summary>
        /// Fill of the interface table's heading row, which Init pairs with white text.
        /// </summary>
        public static Color headerColor = Color.FromArgb(146, 205, 220);
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        public static Color fadedColor = Color.FromArgb(153, 153, 153);
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);

        static IReportStyle _reportStyle = null;

        public static bool _createTables;
        /// <summary>
        /// Copied from the model's RunDate on each generation; _createTables is likewise reset to
        /// false each time.
        /// </summary>
        public static DateTime _runDate;

        // data sheet
        public static CellFormat _formatProfile;
        /// <summary>
        /// Used by AddProfileRowIfNotEmpty for profile rows whose row number is even.
        /// </summary>
        public static CellFormat _formatProfileAlt;
        public static CellFormat _formatInterfaceHeading;
        public static CellFormat _formatInterface;
        public static CellFormat _formatInterfaceAlt;

        /// <summary>
        /// Rebuilds all five formats on every call, so each generated workbook starts from newly
        /// built format objects. Among them, the third BuildCellFormat argument is true only for
        /// the interface heading.
        /// </summary>
        public static void Init()
        {
            #region Data Sheet

            // Data formatting
            _formatProfile = ReportExcel.BuildCellFormat(Color.Black,
                Color.White, false,
                Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // Profile rows get thin top and bottom borders in profileBorderColor and no side
            // borders, so the block reads as horizontal ruled lines.
            _formatProfile.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            _formatProfile.Border.Left.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            _formatProfile.Border.Top.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;
            _formatProfile.Border.Bottom.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;
            _formatProfile.Border.Top.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(profileBorderColor);
            _formatProfile.Border.Bottom.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(profileBorderColor);

            _formatProfileAlt = ReportExcel.BuildCellFormat(Color.Black,
                alternateColor, false,
                Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatProfileAlt.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            _formatProfileAlt.Border.Left.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            _formatProfileAlt.Border.Top.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;
            _formatProfileAlt.Border.Bottom.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;
            _formatProfileAlt.Border.Top.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(profileBorderColor);
            _formatProfileAlt.Border.Bottom.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(profileBorderColor);

            _formatInterfaceHeading = ReportExcel.BuildCellFormat(Color.White, headerColor,
                true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            // Plain and shaded interface formats differ only in fill; neither sets borders here.
            _formatInterface = ReportExcel.BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            _formatInterfaceAlt = ReportExcel.BuildCellFormat(Color.Black, alternateColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            #endregion

        }

        /// <summary>
        /// Writes into an in-memory stream and returns its contents. If generation throws before
        /// saving, the catch in GenerateAssessmentExcelDocument leaves the stream empty and an
        /// empty array is returned.
        /// </summary>
        public static byte[] GenerateAssessmentExcelBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            var stream = new MemoryStream();
            GenerateAssessmentExcelDocument(reportStyle, stream, data);
            return stream.ToArray();
        }

        public static void GenerateAssessmentExcelDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // Saved so the caller's culture can be put back after formatting under the report's
            // culture.
            var orgCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                Init();
                _runDate = data.RunDate;
                _createTables = false;
                // A null or empty culture name falls back to en-US. A name CultureInfo rejects
                // throws, is swallowed by the catch below, and no workbook is saved.
                if (String.IsNullOrEmpty(data.Culture)) Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                var wb = new Independentsoft.Office.Spreadsheet.Workbook();
                var adDevices = data.GetNonAdDevices();
                var networkDevices = data.GetNetworkDevices(adDevices, true);
                // make the lookup table
                var macAddressMap = data.GetMacAddressMapping();

                foreach (var dev in networkDevices)
                {
                    AddDevice(wb, data, dev, macAddressMap);
                }

                // Runs only after every device sheet has been added to the workbook.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref wb, true);
                wb.Save(outStream);
            }
            catch { }
            Thread.CurrentThread.CurrentCulture = orgCulture;
        }

        /// <summary>
        /// Skips null or empty values and strips CR, LF and tab so each value stays on one line.
        /// Even rows use the shaded format, and row advances through ref. Example: row 2 is written
        /// shaded at row 2 and row becomes 3. A value made only of those characters becomes empty
        /// but is still written.
        /// </summary>
        private static void AddProfileRowIfNotEmpty(Independentsoft.Office.Spreadsheet.Worksheet sheet, ref int row, String tag, String val)
        {
            if (string.IsNullOrEmpty(val)) return;
            val = val.Replace("\r", String.Empty);
            val = val.Replace("\n", String.Empty);
            val = val.Replace("\t", String.Empty);
            CellFormat format = _formatProfile;
            if (row % 2 == 0) format = _formatProfileAlt;
            ReportExcel.AddToSheet(ref sheet, row++, new[] { tag, val, "", "", "", "" }, format);
        }
        public static void AddDevice(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data, NetworkDevice nd, Dictionary<string, MacAddressMap> macAddressMap)
        {
            // Sheet title comes from the device's IP and name. Row 1 always holds the management
            // IPs, and up to seven profile rows follow, one per non-empty field.
            var sheet = ReportExcel.CreateWorksheet(ReportLayer23Detailed.GetDeviceIpAndName(nd));
            var refRow = 1;
            var scan = nd.scanRecord;
            var ip = string.Join(", ", nd.ipList.ToArray());
            ReportExcel.AddToSheet(ref sheet, refRow++, new[] { "Management IP Address(es)", ip }, _formatProfile);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Description", scan.SysDescr);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Name", scan.SysName);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Location", scan.SysLocation);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Contact", scan.SysContact);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Services", scan.SysServices);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Up Time", scan.SysUpTime);
            AddProfileRowIfNotEmpty(sheet, ref refRow, "Object ID", scan.SysObjectId);
            // Merges B through F from row 1 up to and including refRow, the next free row.
            // Example: all seven fields present means rows 1 to 8 are written, refRow is 9, and
            // B1:F1 through B9:F9 are merged.
            for (int i = 1; i <= refRow; i++)
            {
                var cr2 = new Independentsoft.Office.Spreadsheet.MergedCell("B" + i.ToString() + ":F"+i.ToString());
                sheet.MergedCells.Add(cr2);
                
            }
            // Columns A to E are 30 wide and F is 50.
            ReportExcel.SetColumnWidths(ref sheet, new[] { 1, 2, 3, 4, 5, 6, }, new[] { 30, 30, 30, 30, 30, 50 });


            // Leaves one blank row between the profile block and the interface heading.
            refRow++;
            ReportExcel.AddToSheet(ref sheet, refRow++, new[] { "Interface Number", "Interface Type", "Physical Port", "Port MAC Address(es)", "Connected MAC Address(es)", "Associated IP Address/Hostname" }, _formatInterfaceHeading);
            // Banding follows the interface count rather than the row number, so all rows of one
            // port share a colour and the first interface is shaded.
            var intf = 0;
            // Without any MAC-to-port data, the table falls back to listing every named interface
            // with empty connection columns.
            if (scan.MibMacToPort.Count < 1)
            {
                foreach (var intM in scan.MibIndexToName)
                {
                    intf++;
                    var mibIndex = intM.Key;
                    var name = intM.Value;
                    var connectedMac = "";
                    var portMac = "";
                    var type = "";
                    // A lookup that throws leaves the field blank instead of dropping the row.
                    try { portMac = scan.MibIndexToPortMac[mibIndex]; } catch { }
                    try { type = data.GetMib2InterfaceType(scan.MibIndexToType[mibIndex]); } catch { }
                    CellFormat formatHere = _formatInterface;
                    if (intf % 2 == 1) formatHere = _formatInterfaceAlt;
                    ReportExcel.AddToSheet(ref sheet, refRow++, new[] { mibIndex, type, name, portMac, connectedMac, "" }, formatHere);
                }
            }
            else
            {
                // Each port yields one row per MAC learned on it, or a single row with blank
                // connection columns when none is.
                foreach (var intM in scan.MibPortToIndex)
                {
                    intf++;
                    var mibPort = intM.Key;
                    var mibIndex = intM.Value;
                    var name = "";
                    var portMac = "";
                    var type = "";
                    try { name = scan.MibIndexToName[mibIndex]; } catch { }
                    try { portMac = scan.MibIndexToPortMac[mibIndex]; } catch { }
                    try { type = data.GetMib2InterfaceType(scan.MibIndexToType[mibIndex]); } catch { }
                    try
                    {
                        // first print out the common interface info
                        var connectionsFound = 0;
                        // First sheet row of this port's block, used below to merge its repeated
                        // columns.
                        var consolidateTop = refRow;
                        // Scans the whole MAC table for every port, matching entries whose value
                        // equals this port.
                        foreach (var macM in scan.MibMacToPort)
                        {
                            if (macM.Value == mibPort)
                            {
                                // Normalises to the lookup's key form, for example
                                // aa:bb:cc:dd:ee:ff becomes AA-BB-CC-DD-EE-FF.
                                var mac = macM.Key.ToUpper().Replace(":", "-");
                                var id = "";
                                var connectedIp = "";
                                if (macAddressMap.ContainsKey(mac))
                                {
                                    id = macAddressMap[mac].hostname.Trim();
                                    connectedIp = macAddressMap[mac].ip.Trim();
                                }
                                // Filters the mapped address text down to IPv4 entries only.
                                connectedIp = ReportLayer23Detailed.GetOnlyIpV4Addresses(connectedIp);
                                string connectedDeviceDescription = connectedIp;
                                if (connectedDeviceDescription == "") connectedDeviceDescription = id;
                                else { if (id != "" && id != connectedIp) connectedDeviceDescription += " (" + id + ")"; }
                                CellFormat formatHere = _formatInterface;
                                if (intf % 2 == 1) formatHere = _formatInterfaceAlt;
                                ReportExcel.AddToSheet(ref sheet, refRow++, new[] { mibIndex, type, name, portMac, mac, connectedDeviceDescription }, formatHere);
                                connectionsFound++;
                            }
                        }
                        // if no connections found then print blank
                        if (connectionsFound == 0)
                        {
                            CellFormat formatHere = _formatInterface;
                            if (intf % 2 == 1) formatHere = _formatInterfaceAlt;
                            ReportExcel.AddToSheet(ref sheet, refRow++, new[] { mibIndex, type, name, portMac, "", "" }, formatHere);
                        }
                        // otherwise merge cells together so it looks cleaner
                        else if (connectionsFound > 1)
                        {
                            // Merges columns A to D down the block, leaving MAC and host per row.
                            // Example: consolidateTop 12 with 3 connections merges A12:A14 through
                            // D12:D14.
                            var cr2 = new Independentsoft.Office.Spreadsheet.MergedCell("A" + consolidateTop.ToString() + ":A" + (consolidateTop + connectionsFound - 1).ToString());
                            sheet.MergedCells.Add(cr2);
                            cr2 = new Independentsoft.Office.Spreadsheet.MergedCell("B" + consolidateTop.ToString() + ":B" + (consolidateTop + connectionsFound - 1).ToString());
                            sheet.MergedCells.Add(cr2);
                            cr2 = new Independentsoft.Office.Spreadsheet.MergedCell("C" + consolidateTop.ToString() + ":C" + (consolidateTop + connectionsFound - 1).ToString());
                            sheet.MergedCells.Add(cr2);
                            cr2 = new Independentsoft.Office.Spreadsheet.MergedCell("D" + consolidateTop.ToString() + ":D" + (consolidateTop + connectionsFound - 1).ToString());
                            sheet.MergedCells.Add(cr2);
                        }
                    }
                    catch { }
                }
            }
            // The sheet joins the workbook only here. An exception outside the per-port try
            // reaches the caller's catch, and nothing is saved.
            book.Sheets.Add(sheet);
        }
        [Flags]
        enum AceType : int
        {
            // Fields
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2
        }
        /// <summary>
        /// Each member is a distinct bit, so values combine with bitwise OR and are tested with
        /// AND.
        /// </summary>
        [Flags]
        enum Mask : uint
        {
            // Fields
            FileReadData = 1u,
            FileWriteData = 2u,
            FileAppendData = 4u,
            FileReadEA = 8u,
            FileWriteEA = 16u,
            FileExecute = 32u,
            FileDeleteChild = 64u,
            FileReadAttributes = 128u,
            FileWriteAttributes = 256u,
            Delete = 65536u,
            ReadControl = 131072u,
            WriteDac = 262144u,
            WriteOwner = 524288u,
            Synchronize = 1048576u,
            AccessSystemSecurity = 16777216u,
            MaximumAllowed = 33554432u,
            GenericAll = 268435456u,
            GenericExecute = 536870912u,
            GenericWrite = 1073741824u,
            GenericRead = 2147483648u
        }
        /// <summary>
        /// Also single-bit values, combinable in the same way.
        /// </summary>
        [Flags]
        enum AceFlags : int
        {
            // Fields
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16
        }
    }
}
