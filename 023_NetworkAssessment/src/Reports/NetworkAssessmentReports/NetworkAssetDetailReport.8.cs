/*
 * Builds the memory, disk and IP-configuration sections of a per-computer Word report. Each public
 * section method writes a heading, builds a table with the OfficeWordAPIUtil helpers and appends
 * it to doc.Body, so content appears in the order the methods are called. Labels come from
 * IL8NHelper lookups keyed by the class's shared category, with English fallbacks.
 * AddDiskSpaceUtilizationSection picks a chart style from the shared _reportStyle and then calls
 * AddVolumesTable and AddPhysicalDrivesTable. The IP section formats raw adapter values through
 * GetDhcpDateTime and GetNicSpeed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Writes a four-column table of memory banks (name, serial, speed, size) followed by a
        /// total row. When Ram is "0" only a "None Detected" line is written and the table is never
        /// added to the document. On virtual machines, available banks get no row of their own and
        /// are summarised in one extra row.
        /// </summary>
        public static void AddSystemMemorySection(WordDocument doc, Computer computer)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S166", "System Memory"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            var table = OfficeWordAPIUtil.BasicTable();
            // One width per header paragraph, in the same order; the bank-name column gets the
            // largest share.
            var widths = new[] { 50, 10, 10, 10 };
            var paragraphsHeaderRow = new Paragraph[4];

            paragraphsHeaderRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S212", "Serial #"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Speed"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S214", "Size"),
                HorizontalAlignmentType.Left, true, false, false);

            // The header row goes in before the Ram check, so on the "0" path this table is built
            // and then dropped.
            OfficeWordAPIUtil.CreateHeaderRow(paragraphsHeaderRow, widths, "", table);

            // An exact string comparison: "0" takes this branch, while an empty string or "0.0"
            // goes on to list the banks.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    align: HorizontalAlignmentType.Left, italic: true);
            }
            else
            {
                bool isVirtual = false;
                // The match ignores case through ToLower, so any make/model string containing
                // "Virtual" or "VIRTUAL" marks the machine as virtual.
                if (computer.MakeModel.ToLower().Contains("virtual"))
                    // hide the virtual RAM entries
                    isVirtual = true;
                int virtualRamBankCount = 0;

                foreach (var mem in computer.MemoryBanks)
                {
                    var memStr = new List<string>();
                    var size = string.Empty;
                    var speed = string.Empty;
                    var serialNumber = string.Empty;

                    // Each field is filled only when non-empty; otherwise its cell text stays
                    // string.Empty and the row still has four cells. Only the exact "Mb" is
                    // rewritten, so "512 Mb" becomes "512 MB" but "512 mb" is unchanged.
                    if (mem.Size != "")
                    {
                        memStr.Add(mem.Size.Replace("Mb", "MB"));
                        size = mem.Size.Replace("Mb", "MB");
                    }

                    if (mem.Speed != "")
                    {
                        memStr.Add(mem.Speed + " MHz");
                        speed = mem.Speed + " MHz";
                    }

                    if (mem.SerialNumber != "")
                    {
                        memStr.Add("serial number " + mem.SerialNumber);
                        serialNumber = mem.SerialNumber;
                    }
                    // bool.Parse accepts only "True" or "False" (any case, surrounding whitespace
                    // allowed); any other value, including an empty string, throws and ends the
                    // whole section.
                    var availableMemory = bool.Parse(mem.Available);

                    // On a virtual machine, available banks are only counted. In-use banks, and
                    // every bank on a physical machine, get a full row.
                    if (availableMemory && isVirtual) 
                    {
                        virtualRamBankCount++;

                    }
                    else
                    {
                        
                        var rparas = new Paragraph[4];
                        // With a bank named DIMM0 that is not available, the cell reads "Memory
                        // Bank: DIMM0 (In Use)". Available is parsed a second time here rather
                        // than reusing availableMemory.
                        var nameFinal = IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + mem.Name + " (" + (bool.Parse(mem.Available) ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")";
                        var nameParagraph = OfficeWordAPIUtil.CreateParagraph(
                            nameFinal, HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.ParagraphIndentation(nameParagraph, 1);
                        rparas[0] = nameParagraph;
                        rparas[1] = OfficeWordAPIUtil.CreateParagraph(serialNumber,
                            HorizontalAlignmentType.Left);
                        rparas[2] = OfficeWordAPIUtil.CreateParagraph(speed,
                            HorizontalAlignmentType.Left);
                        rparas[3] = OfficeWordAPIUtil.CreateParagraph(size,
                            HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.CreateRow(rparas, widths, table, "");
                    }
                }

		       
                // The summary row appears only when hidden banks were counted. A count of 1 gives
                // "Additional 1 virtual memory slot", a count of 3 gives "Additional 3 virtual
                // memory slots". Both branches look up key S216, so a translation for that key
                // replaces both fallback wordings.
                if (isVirtual && virtualRamBankCount> 0)
                {
                    if(virtualRamBankCount==1)
                    {
                        var rparas = new Paragraph[4];
                        var virtualText = IL8NHelper._getstring(category, "S215", "Additional") + " 1 " +
                                          IL8NHelper._getstring(category, "S216", "virtual memory slot");
                        var nameParagraph = OfficeWordAPIUtil.CreateParagraph(
                            virtualText, HorizontalAlignmentType.Left, false,true);
                        OfficeWordAPIUtil.ParagraphIndentation(nameParagraph, 1);
                        rparas[0] = nameParagraph;
                        rparas[1] = OfficeWordAPIUtil.CreateParagraph("",
                            HorizontalAlignmentType.Left);
                        rparas[2] = OfficeWordAPIUtil.CreateParagraph("",
                            HorizontalAlignmentType.Left);
                        rparas[3] = OfficeWordAPIUtil.CreateParagraph("",
                            HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.CreateRow(rparas, widths, table, "");
                    }
                    else
                    {
                        var rparas = new Paragraph[4];
                        var virtualText = IL8NHelper._getstring(category, "S215", "Additional") + " " + virtualRamBankCount  + " "+
                                          IL8NHelper._getstring(category, "S216", "virtual memory slots");
                        rparas[0] = OfficeWordAPIUtil.CreateParagraph(
                            virtualText, HorizontalAlignmentType.Left, false,true);
                        
                        rparas[1] = OfficeWordAPIUtil.CreateParagraph(
                            "", HorizontalAlignmentType.Left);
                        rparas[2] = OfficeWordAPIUtil.CreateParagraph(
                            "", HorizontalAlignmentType.Left);
                        rparas[3] = OfficeWordAPIUtil.CreateParagraph(
                            "", HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.CreateRow(rparas, widths, table, "");
                    }
                   
                }

                //Add Total row
                var totalCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S217", "Total Memory"),
                    HorizontalAlignmentType.Left, true, false, false, widths[0]);

                var totalCell2 = OfficeWordAPIUtil.CreateCell("",
                    HorizontalAlignmentType.Left, true, false, false, widths[1]);
                var totalCell3 = OfficeWordAPIUtil.CreateCell("",
                    HorizontalAlignmentType.Left, true, false, false, widths[2]);

                // The total is computer.Ram with " MB" appended, not a sum of the listed sizes.
                // For example, Ram "8192" shows "8192 MB", even when hidden virtual banks or empty
                // size cells mean the rows do not add up to it.
                var totalCell4 = OfficeWordAPIUtil.CreateCell(
                    computer.Ram + " MB",
                    HorizontalAlignmentType.Right, true, false, false, widths[3]);
                var rowTotal = new Row();
                rowTotal.Add(totalCell1);
                rowTotal.Add(totalCell2);
                rowTotal.Add(totalCell3);
                rowTotal.Add(totalCell4);
                
                // The total row goes in after every bank and summary row, so it is always the last
                // row.
                OfficeWordAPIUtil.AddTotalRowToTable(table, rowTotal);

                // Text sizing runs once all rows, including the total, are in the table, and
                // before the table is appended.
                OfficeWordAPIUtil.TableTextSize(table);
                //add table
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }


        /// <summary>
        /// Writes the disk heading, then, when the computer has disks, a percent-used bar chart
        /// followed by the volumes and physical-drive tables. The chart style comes from
        /// _reportStyle.GetChartQuality(). If it matches none of the three handled values, no chart
        /// is drawn but both tables are still written. With no disks only "None Detected" is
        /// written. Both paths end with two empty paragraphs.
        /// </summary>
        public static void AddDiskSpaceUtilizationSection(WordDocument doc, Computer computer, AssessmentData data,
            bool isHipaa)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S18", "Disk Space Utilization"),
                "Heading 4");
            if (computer.Disks.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The Legacy chart is placed at its own size. The image is disposed only after
                    // GetParagraphFromImage has read it.
                    var image = ChartsAndGraphs.BarChart(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Center));
                    image.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    var image = ChartsAndGraphs.BarChartBigger(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"),
                        "",
                        false,
                        new ChartSettings( _reportStyle.GetAlphaValue())
                    );
                    // The bigger chart is scaled to width 640 and a third of its own height, using
                    // integer division: a height of 900 gives 300, and a height of 1000 gives 333.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height/3, HorizontalAlignmentType.Center));
                    image.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // Transparent3D differs from Standard2D only in passing true as the fourth
                    // argument; both use the same alpha setting.
                    var image = ChartsAndGraphs.BarChartBigger(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"),
                        "",
                        true,
                        new ChartSettings(_reportStyle.GetAlphaValue())
                    );

                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height/3, HorizontalAlignmentType.Center));
                    image.Dispose();
                }


                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Each table method adds its own heading, so Volumes always comes before Physical
                // Drives.
                AddVolumesTable(doc, computer, data, isHipaa);

                AddPhysicalDrivesTable(doc, computer, data);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    align: HorizontalAlignmentType.Left, italic: true);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc,2);
        }


        /// <summary>
        /// Lists each volume with capacity, used and available space and their percentages. Rows
        /// with under 5% free are coloured red unless isHipaa is true. The heading is written after
        /// the rows are built but before the table is appended, so it appears above the table.
        /// </summary>
        public static void AddVolumesTable(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa)
        {
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new[] { 7, 22, 11, 10, 10, 10, 10, 10 };

            Paragraph[] paragraphsHeaderRow = new Paragraph[8];

            paragraphsHeaderRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Drive"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[1] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S169", "Volume Label"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[2] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S170", "Filesystem"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[3] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S20", "Capacity"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphsHeaderRow[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Used"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphsHeaderRow[5] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S22", "Used"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphsHeaderRow[6] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S23", "Available"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphsHeaderRow[7] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S24", "Available"),
                HorizontalAlignmentType.Center, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphsHeaderRow, widths, "center", table);
            var rowIdx = 0;
            var rowsToHightlight = new List<int>();
            foreach (var disk in computer.Disks)
            {
                // rowIdx is incremented before the row is added, so the first disk gets 1, leaving
                // 0 for the header row added above.
                rowIdx++;
                // Both values are parsed with the current culture, and non-numeric text throws.
                // Because the division is in double, a Total of 0 does not throw: the percentages
                // become non-finite values, and the under-5% check is false for them.
                var avail = double.Parse(disk.Avail);
                var total = double.Parse(disk.Total);
                var volumeLabel = disk.VolumeName;
                // A subst path is lower-cased and appended to the label. Label "Data" with
                // SubstPath "D:" gives "Data (on drive d:)"; an empty label gives just "(on drive
                // d:)".
                if (disk.SubstPath != "")
                {
                    if (volumeLabel == "")
                        volumeLabel = "(on drive " + disk.SubstPath.ToLower() + ")";
                    else
                        volumeLabel = volumeLabel + " (on drive " + disk.SubstPath.ToLower() + ")";
                }

                var rparas = new Paragraph[8];


                rparas[0] = OfficeWordAPIUtil.CreateParagraph(disk.Drive,
                    HorizontalAlignmentType.Left);
                rparas[1] = OfficeWordAPIUtil.CreateParagraph(
                    volumeLabel,
                    HorizontalAlignmentType.Left);
                rparas[2] = OfficeWordAPIUtil.CreateParagraph(
                    disk.Filesystem,
                    HorizontalAlignmentType.Left);
                // Worked case with Total "500" and Avail "20": capacity shows "500 GB", used shows
                // "480.00 GB", % used "96.00%", available "20GB" (no space before the unit), and %
                // available "4.00%". Since 0.04 < 0.05, this row is queued for red.
                rparas[3] = OfficeWordAPIUtil.CreateParagraph(
                    disk.Total + " " + IL8NHelper._getstring(category, "S25", "GB"),
                    HorizontalAlignmentType.Center);
                rparas[4] = OfficeWordAPIUtil.CreateParagraph(
                    string.Format("{0:0.00} " + IL8NHelper._getstring(category, "S25", "GB"), (total - avail)),
                    HorizontalAlignmentType.Center);
                rparas[5] = OfficeWordAPIUtil.CreateParagraph(
                    string.Format("{0:0.00}", (1 - (avail / total)) * 100) + "%",
                    HorizontalAlignmentType.Center);
                rparas[6] = OfficeWordAPIUtil.CreateParagraph(disk.Avail + IL8NHelper._getstring(category, "S25", "GB"),
                    HorizontalAlignmentType.Center);
                rparas[7] = OfficeWordAPIUtil.CreateParagraph(string.Format("{0:0.00}", (avail / total) * 100) + "%",
                    HorizontalAlignmentType.Center);

                OfficeWordAPIUtil.CreateRow(rparas, widths, table, 1);
                if (avail / total < 0.05)
                {
                    rowsToHightlight.Add(rowIdx);
                }
            }

            // In HIPAA mode low-space rows are still listed, just not coloured.
            if (isHipaa == false)
            {
                foreach (var ctr in rowsToHightlight)
                {
                    SetRowColor(table, ctr, "red");
                }
            }
            
            // The heading is added here, after the loop but before doc.Body.Add(table), so it sits
            // above the table in the document.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S171", "Volumes"),
                "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// One row per physical disk, with the size shown as stored and no unit appended. If the
        /// computer has no physical disks, a header-only table is still written under its heading.
        /// </summary>
        public static void AddPhysicalDrivesTable(WordDocument doc, Computer computer, AssessmentData data)
        {
            var table = OfficeWordAPIUtil.BasicTable();
            var widths = new[] { 36, 21, 18, 10, 15 };

            Paragraph[] paragraphsHeaderRow = new Paragraph[5];

            paragraphsHeaderRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S157", "Model"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[1] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S158", "Serial Number"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S172", "Type"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "Size"),
                HorizontalAlignmentType.Left, true, false, false);
            paragraphsHeaderRow[4] = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S171", "Volumes"),
                HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphsHeaderRow, widths, "", table);


            foreach (var pdisk in computer.PhysicalDisks)
            {
                var rparas = new Paragraph[5];

                rparas[0] = OfficeWordAPIUtil.CreateParagraph(
                    pdisk.model,
                    HorizontalAlignmentType.Left);
                rparas[1] = OfficeWordAPIUtil.CreateParagraph(
                    pdisk.serialNumber,
                    HorizontalAlignmentType.Left);
                rparas[2] = OfficeWordAPIUtil.CreateParagraph(
                    pdisk.type,
                    HorizontalAlignmentType.Left);
                rparas[3] = OfficeWordAPIUtil.CreateParagraph(
                    pdisk.size,
                    HorizontalAlignmentType.Left);
                // Volumes are joined with ", ", so ["C:", "D:"] becomes "C:, D:", and an empty
                // list gives an empty cell.
                rparas[4] = OfficeWordAPIUtil.CreateParagraph(
                    string.Join(", ", pdisk.volumes.ToArray()),
                    HorizontalAlignmentType.Left);

                OfficeWordAPIUtil.CreateRow(rparas, widths, table, 1);
            }
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S173", "Physical Drives"),
                "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Adds a three-cell row (blank first cell, tag, value) only when val is neither null nor
        /// empty; otherwise the table is left unchanged.
        /// </summary>
        private static void AddRowIfNotEmptyWith3Cells(Table table,  string tag, string val, HorizontalAlignmentType[] horizontalAlignmentTypes,
            string[] fontName, int[] fontSize, bool[] bold,
            bool[] italic, int[] pctWidth,  ShadingPattern shadingPattern)
        {
            if (string.IsNullOrEmpty(val))
                return;
            
            OfficeApiUtil.AddRowToTable(table, new string[]{"", tag, val }, horizontalAlignmentTypes,
                fontName, fontSize, bold, italic, pctWidth);
        }

        /// <summary>
        /// Writes one two-column table per adapter that has IP addresses, titled with the adapter
        /// type and connection id. printedOne records whether any table was written, so "None
        /// Detected" appears only when every adapter was skipped. Lease dates are formatted with
        /// the reportStyle argument rather than the class's _reportStyle.
        /// </summary>
        public static void AddWindowsIpConfigurationSection(WordDocument doc, Computer computer, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S174", "Windows IP Configuration"),
                "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            bool printedOne = false;
            foreach (var nic in computer.Nics)
            {
                // Only an exact empty string is skipped.
                if (nic.IpAddresses == "")
                    continue;
                printedOne = true;
                var table = OfficeWordAPIUtil.BasicTable();
                var widths = new[] { 40, 60 };
                var adapterText = AssessmentData.GetNetworkAdapterType(nic.AdapterTypeId);
                // Builds a title such as "Ethernet adapter Local Area Connection:", where the
                // first word comes from GetNetworkAdapterType; the word " adapter " is not looked
                // up through IL8NHelper.
                adapterText = adapterText + " adapter " + nic.NetConnectionId + ":";

                var rparas = new Paragraph[2];
                rparas[0] = OfficeWordAPIUtil.CreateParagraph(adapterText,
                    HorizontalAlignmentType.Left, false, true);
             
                rparas[1] = OfficeWordAPIUtil.CreateParagraph(
                    "",
                    HorizontalAlignmentType.Left);
                
                // The title goes into the table's header row, with an empty second cell.
                OfficeWordAPIUtil.CreateHeaderRow(rparas, widths, "", table);

                var nicCaption = nic.Caption;
                // A caption starting with a bracketed prefix, as in "[00000007] Ethernet
                // Controller", is reduced to the trimmed text after "]".
                if (nicCaption.StartsWith("["))
                {
                    nicCaption = Utility.GetStringAfter(nicCaption, "]").Trim();
                }



                // Lease rows are added only when this converted value equals exactly "Yes".
                var dhcpEnabled = AssessmentData.GetYesOrNo(nic.DhcpEnabled);

                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S218", "Connection-specific DNS Suffix"), nic.DnsDomain, widths);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S219", "Description"), nicCaption, widths);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S220", "Physical Address"), nic.MacAddress, widths);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S221", "DHCP Enabled"), dhcpEnabled, widths);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S222", "IP Addresses"), nic.IpAddresses, widths);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S223", "Subnet Mask"), nic.Netmask, widths);

                // CIDR
                string cidr = "";
                string subnetMask = nic.Netmask;
                // subnetMask is a local copy passed by ref. Only cidr is used afterwards, because
                // the Subnet Mask row has already been written from nic.Netmask.
                AssessmentData.GetNetMaskAndCIDR(nic.IpAddresses, ref subnetMask, ref cidr);
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S296", "CIDR"), cidr, widths);
                

                if (dhcpEnabled == "Yes")
                {

                    AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S224", "DHCP Server"), nic.DhcpServer, widths);
                    // Each raw lease value is first converted by GetDhcpDateTime and then
                    // formatted by the report style.
                    AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S225", "Lease Obtained"), reportStyle.GetDateFormattedWithTimeNoSeconds(GetDhcpDateTime(nic.DhcpLeaseObtained)), widths);
                    AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S226", "Lease Expires"), reportStyle.GetDateFormattedWithTimeNoSeconds(GetDhcpDateTime(nic.DhcpLeaseExpires)), widths);
                }
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S227", "Default Gateway"), nic.Gateway, widths);

                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S228", "DNS Servers"), nic.DnsServerSearchOrder, widths);
                // The raw speed goes through GetNicSpeed, so an unparseable value is passed
                // through unchanged.
                AddRowIfNotEmpty(table,IL8NHelper._getstring(category, "S229", "Connection Speed"), GetNicSpeed(nic.Speed), widths);

                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }

            // Reached with printedOne false only when no adapter had a non-empty IpAddresses
            // value.
            if (!printedOne)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    align: HorizontalAlignmentType.Left, italic: true);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Turns a DHCP timestamp of the form yyyyMMddHHmmss, optionally followed by "." and more
        /// text, into a DateTime string. Everything from the first "." on is dropped before an
        /// exact parse in the current thread culture. If parsing fails the method returns val,
        /// already shortened at the ".", rather than the untouched input. A null val throws inside
        /// the try, is caught, and null is returned.
        /// </summary>
        private static string GetDhcpDateTime(string val)
        {
            try
            {
                try
                {
                    if (val.Contains("."))
                    {
                        val = Utility.GetStringBefore(val, ".");
                    }
                    var provider = CultureInfo.CurrentCulture;
                    var format = new[] { "yyyyMMddHHmmss" };
                    var date = DateTime.ParseExact(val, format, System.Threading.Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                    // Concatenating with "" uses the DateTime's default ToString in the current
                    // culture, so the text handed to the report style depends on that culture.
                    return date + "";
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }
            return val;
        }

        /// <summary>
        /// Converts a bits-per-second string into readable text. At 1,000,000,000 and above the
        /// result is in Gbps, rounded to two decimals: "2500000000" gives "2.5 Gbps". Positive
        /// smaller values are in whole Mbps: "100000000" gives "100 Mbps". Math.Round rounds
        /// midpoints to even, so 2.5 Mbps shows as "2 Mbps". A value that does not parse, or is
        /// zero or negative, is returned unchanged.
        /// </summary>
        public static string GetNicSpeed(string val)
        {
            long spd = 0;
            // TryParse leaves spd at 0 on failure, which sends text like "" or "unknown" to the
            // pass-through branch.
            long.TryParse(val, out spd);
            if (spd >= 1000000000)
            {
                var gbps = (spd / 1000000000.0);
                gbps = Math.Round(gbps, 2);
                return gbps + " Gbps";
            }
            else
            {
                if (spd > 0)
                {
                    var mbps = (spd / 1000000.0);
                    mbps = Math.Round(mbps, 0);
                    return mbps + " Mbps";
                }
                else
                    return val;
            }
        }
    }
}
