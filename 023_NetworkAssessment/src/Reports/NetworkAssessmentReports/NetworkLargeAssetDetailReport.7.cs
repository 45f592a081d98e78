/*
 * Renders the system memory, disk space, volume, physical drive and Windows IP configuration parts
 * of a large asset detail report into a Word document for a single computer. Each section method
 * first resolves its title and optional intro text through the custom report template, falling
 * back to a localized default, then writes a Heading 3 paragraph, a blank line and the intro text.
 * Content is built as tables through OfficeWordAPIUtil, and each table is appended to the document
 * body only after all its rows exist. The disk section shows a chart chosen by the report style's
 * chart quality and then calls the volumes and physical drives table methods in that order. When
 * there is nothing to show, a localized "None Detected" line takes the place of the table.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using System;
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.IL8N;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.style;
    using NetworkAssessment.Util;
    using NetworkAssessment.Util.CustomReports;
    using global::Utility;

    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Writes the memory section as a four-column table with one row per memory bank and a
        /// total row taken from computer.Ram.
        /// </summary>
        public static void AddSystemMemorySection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables )
        {
            string sectionTitle = ""; string sectionText = "";
            // The template is searched under the key "System Memory"; if it does not override the
            // title, the localized string is used, and the empty last argument is the default
            // intro text.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                        "System Memory", IL8NHelper._getstring("Asset Detail", "S166", "System Memory"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();
            // Relative widths for the bank description, serial, speed and size columns; the same
            // array is passed to every row so that the columns line up.
            int[] colWidths = { 50, 10, 10, 10 };
            Paragraph[] headers =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S204", "Memory"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S212", "Serial #"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S213", "Speed"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S214", "Size"), HorizontalAlignmentType.Left, true)
            };
            // The header row is created before the Ram check, so it exists even when the table is
            // later discarded.
            OfficeWordAPIUtil.CreateHeaderRow(headers, colWidths, "", table);

            // Ram is compared as the text "0". In that case only the "None Detected" paragraph is
            // written, and the table built above is never added to the document.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S12", "None Detected"), HorizontalAlignmentType.Left);
            }
            else
            {
                bool isVirtual = false;
                // Any make/model string containing "virtual" in any letter case marks the machine
                // as virtual, which changes how available banks are reported below.
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVirtual = true;
                }
                // Counts the banks that are both available and on a virtual machine; these banks
                // get no row of their own and are summed into one line after the loop.
                int memoryInUse = 0;

                foreach (MemoryBank bank in computer.MemoryBanks)
                {
                    System.Collections.Generic.List<string> details = new System.Collections.Generic.List<string>();

                    // The per-bank cell texts start empty, so a missing size, speed or serial
                    // leaves a blank cell instead of failing.
                    string colWidthSize = string.Empty;
                    string colWidthSpeed = string.Empty;
                    string colWidthSerialNumber = string.Empty;

                    if (bank.Size != "")
                    {
                        // Normalizes the unit suffix, for example "8192 Mb" becomes "8192 MB".
                        details.Add(bank.Size.Replace("Mb", "MB"));
                        colWidthSize = bank.Size.Replace("Mb", "MB");
                    }
                    if (bank.Speed != "")
                    {
                        // Speed is stored without a unit, so "2400" is shown as "2400 MHz".
                        details.Add(bank.Speed + " MHz");
                        colWidthSpeed = bank.Speed + " MHz";
                    }
                    if (bank.SerialNumber != "")
                    {
                        details.Add($"serial number {bank.SerialNumber}");
                        colWidthSerialNumber = bank.SerialNumber;
                    }

                    // bool.Parse accepts only "true" or "false" in any case, possibly with
                    // surrounding whitespace; any other Available value throws a FormatException
                    // and stops the whole section.
                    bool available = bool.Parse(bank.Available);

                    if (available && isVirtual)
                    {
                        // we don't need to show unnneeded info about virtual memory slots                    
                        memoryInUse++;
                    }
                    else
                    {
                        Paragraph[] memoryCols =
                        {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S120", "Memory Bank:") + " " + bank.Name + " (" + (bool.Parse(bank.Available) ? IL8NHelper._getstring("Asset Detail", "S23", "Available") : IL8NHelper._getstring("Asset Detail", "S121", "In Use")) + ")", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph(colWidthSerialNumber, HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph(colWidthSpeed, HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph(colWidthSize, HorizontalAlignmentType.Left)
                        };
                        // Indents the bank description one level so that bank rows sit visually
                        // under the Memory header.
                        OfficeWordAPIUtil.ParagraphIndentation(memoryCols[0], 1);
                        OfficeWordAPIUtil.CreateRow(memoryCols, colWidths, table, "", 1);
                    }
                }
                // Emits a single summary row instead of one row per available virtual bank; with
                // three such banks the text is "Additional 3 virtual memory slots".
                if (isVirtual && memoryInUse > 0)
                {
                    // Say how many virtual memory slots were used, say nothing about colums, since it's meaningless for HyperV
                    if (memoryInUse == 1)
                    {
                        // The count of 1 is written as a literal so that the text uses the
                        // singular form.
                        string line = $"{IL8NHelper._getstring("Asset Detail", "S215", "Additional")} 1 {IL8NHelper._getstring("Asset Detail", "S216", "virtual memory slot")}";
                        Paragraph[] memoryCols =
                        {
                            OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left, false, true),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                        };
                        OfficeWordAPIUtil.ParagraphIndentation(memoryCols[0], 1);
                        OfficeWordAPIUtil.CreateRow(memoryCols, colWidths, table, "", 1);
                    }
                    else
                    {
                        // Plural form with the actual count. Unlike the singular branch, this
                        // row's first cell is not indented.
                        string line = $"{IL8NHelper._getstring("Asset Detail", "S215", "Additional")} {memoryInUse.ToString()} {IL8NHelper._getstring("Asset Detail", "S216", "virtual memory slots")}";
                        Paragraph[] memoryCols =
                        {
                            OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left, false, true),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                        };
                        OfficeWordAPIUtil.CreateRow(memoryCols, colWidths, table, "", 1);
                    }
                }
                // add a total line
                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Asset Detail", "S217", "Total Memory"), HorizontalAlignmentType.Left, true, false, false, colWidths[0]);
                Cell c2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, colWidths[1]);
                Cell c3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, colWidths[2]);
                // Ram is assumed to be in megabytes and is right-aligned, for example "16384 MB".
                Cell c4 = OfficeWordAPIUtil.CreateCell(computer.Ram + " MB", HorizontalAlignmentType.Right, true, false, false, colWidths[3]);
                Row totalrow = new Row(); 
                totalrow.Add(c1); totalrow.Add(c2); totalrow.Add(c3); totalrow.Add(c4);
                // The total row is added to the table through its own helper rather than through
                // CreateRow, after all bank and summary rows.
                OfficeWordAPIUtil.AddTotalRowToTable(table, totalrow);
                // Text size is applied once all rows are present, so that it reaches the total row
                // as well.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }


        /// <summary>
        /// Writes the disk space section: a percent-used bar chart, the volumes table and the
        /// physical drives table, or "None Detected" when no volumes were collected.
        /// </summary>
        public static void AddDiskSpaceUtilizationSection(WordDocument doc, Computer computer,
            AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = ""; string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                        "Disk Space Utilization", IL8NHelper._getstring("Asset Detail", "S18", "Disk Space Utilization"), "");


            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The test uses computer.Disks only, so the physical drives table is written only when
            // at least one volume exists, whatever PhysicalDisks contains.
            if (computer.Disks.Count > 0)
            {
                // Selects the chart by the style's chart quality. If the value is none of Legacy,
                // Standard2D or Transparent3D, no chart is drawn, but both tables are still
                // written.
                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Image img = ChartsAndGraphs.BarChart(computer.Disks, IL8NHelper._getstring("Asset Detail", "S90", "Percent Used"), "");
                    // The image is turned into a centered paragraph and added before it is
                    // disposed; disposing it first would leave nothing to convert.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(img, HorizontalAlignmentType.Center));
                    img.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // The larger chart takes a flag that is false here for the 2D style, and the
                    // style's alpha value is passed through ChartSettings.
                    System.Drawing.Image img = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring("Asset Detail", "S90", "Percent Used"), "", false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()));
                    // Scaled to a width of 640 and a third of the rendered image height; for
                    // example, a 900-pixel-high image is placed at a height of 300.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img, 640, img.Height / 3, HorizontalAlignmentType.Center));
                    img.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // Same as the Standard2D branch except that the flag is true for the
                    // transparent 3D style.
                    System.Drawing.Image img = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring("Asset Detail", "S90", "Percent Used"), "", true, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img, 640, img.Height / 3, HorizontalAlignmentType.Center));
                    img.Dispose();
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The volumes table comes before the physical drives table; each method writes its
                // own Heading 4 and spacing.
                AddVolumesTable(doc, computer, data, isHipaa, pcm);
                AddPhysicalDrivesTable(doc, computer, data, pcm);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S12", "None Detected"), HorizontalAlignmentType.Left);
            }

            // Two blank paragraphs separate this section from the next, whichever branch ran.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Builds the eight-column volumes table, one row per entry in computer.Disks, and marks
        /// nearly full volumes in red unless isHipaa is set.
        /// </summary>
        public static void AddVolumesTable(WordDocument doc, Computer computer,
            AssessmentData data, bool isHipaa, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // Eight relative widths matching the eight header cells below, including the two
            // percentage columns.
            int[] colWidths = { 7, 22, 11, 10, 10, 10, 10, 10 };

            Paragraph[] headers =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S19", "Drive"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S169", "Volume Label"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S170", "Filesystem"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S20", "Capacity"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S21", "Used"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring("Asset Detail", "S22", "Used"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S23", "Available"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring("Asset Detail", "S24", "Available"), HorizontalAlignmentType.Center, true)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headers, colWidths, "center", table);

            // Collects the row numbers to color, because coloring is applied only after every row
            // has been created.
            System.Collections.Generic.List<int> highlightRows = new System.Collections.Generic.List<int>();

            int count = 0;
            foreach (Disk disk in computer.Disks)
            {
                // Incremented before use, so the first disk is recorded as 1, the second as 2, and
                // so on.
                count++;
                // Avail and Total are parsed with the current culture's number format; text that
                // is not a number throws and aborts the table.
                double avail = double.Parse(disk.Avail);
                double total = double.Parse(disk.Total);

                string volumeLabel = disk.VolumeName;
                // show a subst path
                if (disk.SubstPath != "")
                {
                    if (volumeLabel == "")
                    {
                        volumeLabel = $"(on drive {disk.SubstPath.ToLower()})";
                    }
                    else
                    {
                        volumeLabel = $"{volumeLabel} (on drive {disk.SubstPath.ToLower()})";
                    }
                }

                Paragraph[] cols =
                {
                    OfficeWordAPIUtil.CreateParagraph(disk.Drive, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(volumeLabel, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(disk.Filesystem, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(((disk.Total) + " " + IL8NHelper._getstring("Asset Detail", "S25", "GB")), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(String.Format(("{0:0.00} " + IL8NHelper._getstring("Asset Detail", "S25", "GB")), total - avail), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(Utility.GetPercentString(total - avail, total) as string, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph((disk.Avail) + IL8NHelper._getstring("Asset Detail", "S25", "GB"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(Utility.GetPercentString(avail, total) as string, HorizontalAlignmentType.Center)
                };
                OfficeWordAPIUtil.CreateRow(cols, colWidths, table, 1);

                // A volume is flagged when less than 5% is free: Avail 4 of 100 gives 0.04 and is
                // highlighted, while Avail 5 gives exactly 0.05 and is not. A Total of 0 yields
                // NaN or infinity, and neither compares as less than 0.05.
                if (avail / total < 0.05)
                {
                    highlightRows.Add(count);
                }
            }


            // When isHipaa is set, the free space check still runs but no row is colored.
            if (!isHipaa)
            {
                foreach (int rowToHighlight in highlightRows)
                {
                    SetRowColor(table, rowToHighlight, "red");
                }
            }

            // The heading is written to the document before the table, although the table was
            // built first, so the document shows the heading, a blank line and then the table.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Asset Detail", "S171", "Volumes"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Builds the five-column physical drives table, one row per entry in
        /// computer.PhysicalDisks, with each disk's volumes listed in the last column.
        /// </summary>
        public static void AddPhysicalDrivesTable(WordDocument doc, Computer computer,
            AssessmentData data, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // The third column's width is read from tableFontSize instead of a literal.
            int[] colWidths = { 36, 21, tableFontSize, 10, 15 };

            Paragraph[] headers =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S157", "Model"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S158", "Serial Number"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S172", "Type"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S123", "Size"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Asset Detail", "S171", "Volumes"), HorizontalAlignmentType.Left, true)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headers, colWidths, "", table);

            foreach (PhysicalDisk disk in computer.PhysicalDisks)
            {
                // Model, serial, type and size are shown as stored, with no unit added to size.
                Paragraph[] cols =
                {
                    OfficeWordAPIUtil.CreateParagraph(disk.model, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(disk.serialNumber, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(disk.type, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(disk.size, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(string.Join(", ", disk.volumes.ToArray()), HorizontalAlignmentType.Left)
                };
                OfficeWordAPIUtil.CreateRow(cols, colWidths, table, 1);
            }

            // As in the volumes table, the Heading 4 and a blank line are written before the table
            // is appended.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Asset Detail", "S173", "Physical Drives"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }


        /// <summary>
        /// Writes one two-column table per network adapter that has an IP address, with
        /// ipconfig-style label and value rows, or "None Detected" if no adapter qualifies.
        /// </summary>
        public static void AddWindowsIpConfigurationSection(WordDocument doc, Computer computer, 
            IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = ""; string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                        "Windows IP Configuration", IL8NHelper._getstring("Asset Detail", "S174", "Windows IP Configuration"), "");


            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            bool displayedAnAdapter = false;
            // Adapters are processed in the order of computer.Nics, and each one gets a separate
            // table added straight to the body.
            foreach (Nic nic in computer.Nics)
            {
                // skip adapters without an IP address
                if (nic.IpAddresses == "")
                {                    
                    continue;
                }
                // Set only after the empty-address check, so the flag records whether at least one
                // table was actually written.
                displayedAnAdapter = true;
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] colWidths = { 40, 60 };
                string adapterName = "";
                adapterName = AssessmentData.GetNetworkAdapterType(nic.AdapterTypeId);
                // The header reads "<adapter type> adapter <connection id>:", with the type name
                // looked up from the numeric AdapterTypeId.
                adapterName = $"{adapterName} adapter {nic.NetConnectionId}:";
                Paragraph[] header =
                {
                    OfficeWordAPIUtil.CreateParagraph(adapterName, HorizontalAlignmentType.Left, false, true),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                };
                OfficeWordAPIUtil.CreateHeaderRow(header, colWidths, "", table);

                string nicCaption = nic.Caption;
                // Captions that begin with "[" are passed to Utility.GetStringAfter with "]", and
                // the result is trimmed to form the Description value.
                if (nicCaption.StartsWith("["))
                {
                    nicCaption = Utility.GetStringAfter(nicCaption, "]").Trim();
                }

                // The DHCP flag is converted to a yes/no string once, and that string is used both
                // for the displayed row and for the branch below.
                string dhcpEnabled = AssessmentData.GetYesOrNo(nic.DhcpEnabled);
                // Each label and value goes through AddRowIfNotEmpty, so whether a blank value
                // produces a row is decided there.
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S218", "Connection-specific DNS Suffix"), nic.DnsDomain, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S219", "Description"), nicCaption, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S220", "Physical Address"), nic.MacAddress, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S221", "DHCP Enabled"), dhcpEnabled, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S222", "IP Addresses"), nic.IpAddresses, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S223", "Subnet Mask"), nic.Netmask, colWidths);
                string CIDR = "";
                string ipAddressColWidthNetMask = nic.Netmask;
                // Derives the CIDR text from the IP address string. The netmask is passed by
                // reference as a copy, so nic.Netmask and the Subnet Mask row already added stay
                // unchanged.
                AssessmentData.GetNetMaskAndCIDR(nic.IpAddresses, ref ipAddressColWidthNetMask, ref CIDR);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S296", "CIDR"), CIDR, colWidths);
                // The lease rows appear only when GetYesOrNo returned exactly "Yes"; any other
                // return text hides the DHCP server and both lease times.
                if (dhcpEnabled == "Yes")
                {
                    AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S224", "DHCP Server"), nic.DhcpServer, colWidths);
                    // Raw lease values are converted by GetDhcpDateTime and then formatted by the
                    // report style as date and time without seconds.
                    string leaseObtained = GetDhcpDateTime(nic.DhcpLeaseObtained);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S225", "Lease Obtained"), reportStyle.GetDateFormattedWithTimeNoSeconds(leaseObtained), colWidths);
                    string leaseExpires = GetDhcpDateTime(nic.DhcpLeaseExpires);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S226", "Lease Expires"), reportStyle.GetDateFormattedWithTimeNoSeconds(leaseExpires), colWidths);
                }

                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S227", "Default Gateway"), nic.Gateway, colWidths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S228", "DNS Servers"), nic.DnsServerSearchOrder, colWidths);
                // Speed goes through GetNicSpeed before display and is the last row of each
                // adapter table.
                AddRowIfNotEmpty(table, IL8NHelper._getstring("Asset Detail", "S229", "Connection Speed"), GetNicSpeed(nic.Speed), colWidths);
                // Text size is set after all rows are added and before the table is appended to
                // the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }

            // Reached when there are no adapters or all of them had an empty IpAddresses value; a
            // blank line is written first so that the message sits below the intro text.
            if (!displayedAnAdapter)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S12", "None Detected"), HorizontalAlignmentType.Left);
            }

            // Two blank paragraphs end the section in both cases, whether adapter tables or the
            // "None Detected" line were written.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }


    }
}
