/*
 * Adds per-computer sections to a Word document built with the Independentsoft Office library:
 * disk space use for macOS and Linux hosts, one table per macOS network adapter, and the memory
 * banks of a Linux host. Each method starts the same way. It resolves a title and description
 * against the custom report template, then writes the title as Heading 3, a blank paragraph and
 * the description. It then appends either a chart and table or a "None Detected" line. The two
 * disk methods share the same things: chart selection by report style, the seven-column table
 * layout, and red coloring of rows with under 5% free space unless the report is HIPAA. The
 * methods only append to doc, so the caller's call order decides where each section appears.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Writes the macOS disk section from computer.Disks, keeping only the first disk for each
        /// Filesystem value; it emits a chart, then a "Mount Points" Heading 4, then the table.
        /// </summary>
        public static void AddMacOsDiskSpaceUtilizationSection(WordDocument doc, Computer computer, bool isHipaa,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionDescription = "";
            // sectionTitle and sectionDescription are filled through ref; "Disk Space Utilization"
            // is the template key and the localized string is the default title.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionDescription, "Disk Space Utilization",
                IL8NHelper._getstring(category, "S18", "Disk Space Utilization"));

            // Title, spacer and description are written before the disk count is checked, so the
            // heading appears even when no disk was found.
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionDescription);

            // Holds every Filesystem value already written, so a later disk repeating one is
            // skipped in the loop below.
            List<string> l_fileSystemList = new List<string>();
            if (computer.Disks.Count > 0)
            {
                ///Chart the Data 
                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality()
                    == IReportStyle.ChartQuality.Legacy)
                {
                    // Legacy style draws the basic bar chart at its own size; a chart quality
                    // matching none of the three branches adds no chart, only the table.
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChart(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(img_barchart,
                        HorizontalAlignmentType.Center));
                    // Each branch disposes its own bitmap once the paragraph holding it has been
                    // added to the body.
                    img_barchart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality()
                    == IReportStyle.ChartQuality.Standard2D)
                {
                    // Standard2D and Transparent3D both call BarChartBigger with the report
                    // style's alpha value and differ only in the bool passed, false here and true
                    // in the next branch.
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChartBigger(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", false,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);
                    // The bigger chart is placed at width 640 and a third of its pixel height; for
                    // example, an image 900 pixels high is given a height of 300.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img_barchart, 640,
                        img_barchart.Height / 3, HorizontalAlignmentType.Center));
                    img_barchart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality()
                    == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChartBigger(computer.Disks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", true,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img_barchart, 640,
                        img_barchart.Height / 3, HorizontalAlignmentType.Center));
                    img_barchart.Dispose();
                }

                // Create Table
                Table diskTable = OfficeWordAPIUtil.BasicTable();

                // Seven widths, one per header cell; they sum to 90 and are reused for every data
                // row, so adding a column means adding a width here and a cell in both paragraph
                // arrays.
                int[] widths = new int[] { 17, 22, 10, 10, 10, 10, 11 };
                Paragraph[] paragraphs = new Paragraph[7];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S196", "Mounted On"),
                    HorizontalAlignmentType.Left);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S170", "Filesystem"),
                    HorizontalAlignmentType.Left);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S20", "Capacity"),
                    HorizontalAlignmentType.Left);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S21", "Used"),
                    HorizontalAlignmentType.Left);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(
                    "% " + IL8NHelper._getstring(category, "S22", "Used"),
                    HorizontalAlignmentType.Left);
                paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S23", "Available"),
                    HorizontalAlignmentType.Left);
                paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(
                    "% " + IL8NHelper._getstring(category, "S24", "Available"),
                    HorizontalAlignmentType.Left);

                // The header row goes into the table before any data row.
                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", diskTable);

                // Collects the row numbers of disks with under 5% free; coloring waits until every
                // row exists.
                List<int> redRows = new List<int>();
                int i = 0;
                foreach (Disk d in computer.Disks)
                {
                    // Duplicates are rejected before i is incremented, so skipped disks take no
                    // number and each entry in redRows matches a row that was actually written,
                    // the first data row being 1.
                    if (l_fileSystemList.Contains(d.Filesystem))
                    {
                        continue; //skip duplicate entries
                    }
                    l_fileSystemList.Add(d.Filesystem);
                    i++;

                    // Avail and Total arrive as strings and are read with double.Parse under the
                    // current culture; the labels below treat both as GB.
                    double avail = double.Parse(d.Avail);
                    double total = double.Parse(d.Total);

                    paragraphs = new Paragraph[7];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(d.Drive, HorizontalAlignmentType.Left);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(d.Filesystem,
                        HorizontalAlignmentType.Left);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(d.Total + " "
                        + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left);
                    // Capacity shows the Total string as given, while Used is derived as total -
                    // avail; for example, Total "500" and Avail "20" give "480.00 GB" used.
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00} "
                        + IL8NHelper._getstring(category, "S25", "GB"), (total - avail)),
                        HorizontalAlignmentType.Left);
                    // Percent used is 1 - avail/total; in the same example this is 1 - 0.04 =
                    // 0.96, shown as "96.00%", and the last column shows "4.00%".
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}",
                        (1 - (avail / total)) * 100) + "%", HorizontalAlignmentType.Left);
                    paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(d.Avail
                        + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left);
                    paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}",
                        (avail / total) * 100) + "%", HorizontalAlignmentType.Left);

                    OfficeWordAPIUtil.CreateRow(paragraphs, widths, diskTable, 1);

                    // Free ratio below 0.05 marks the row: 20/500 = 0.04 is recorded, while 30/500
                    // = 0.06 is not.
                    if ((avail / total) < .05)
                    {
                        redRows.Add(i);
                    }
                }

                // In HIPAA reports the low-space rows are still collected but left uncolored.
                if (!isHipaa)
                {
                    foreach (int index in redRows)
                    {
                        SetRowColor(diskTable, index, "red");
                    }
                }

                // The subheading is written after the chart and before the table, so the chart
                // sits above the "Mount Points" heading.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S197", "Mount Points")
                    , "Heading 4");

                // The finished table, colors included, is added to the body only now.
                doc.Body.Add(diskTable);
            }
            else
            {
                // With no disks, only this line follows the section text; no chart, subheading or
                // table is added.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Writes a separate two-column table for each entry of computer.macComputer.networkList;
        /// each table is headed "Adapter &lt;bsdDeviceName&gt;:" over an empty second cell,
        /// followed by rows for physical address, type, IPv4 addresses, subnet masks and CIDR.
        /// </summary>
        public static void AddMacOsNICsSection(WordDocument doc, Computer computer, IReportStyle reportStyle,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionDescription = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionDescription, "MacOs NICs",
                IL8NHelper._getstring(category, "S310", "NICs"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionDescription);

            // Set inside the loop, so it stays false only when the list has no entries.
            bool foundNIC = false;
            foreach (MacNetwork nic in computer.macComputer.networkList)
            {
                foundNIC = true;

                Table table = OfficeWordAPIUtil.BasicTable();

                int[] widths = new int[] { 40, 60 };
                // The "Adapter" label is fixed English text, unlike the localized row labels
                // below.
                string firstRow = "Adapter " + nic.bsdDeviceName + ":";
                Paragraph[] paragraphs = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(firstRow, HorizontalAlignmentType.Left, false, true, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                    };
                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S220", "Physical Address")
                    , nic.ethernetMacAddress, widths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S172", "Type"), nic.type, widths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S222", "IP Addresses"),
                    nic.ipV4Addresses, widths);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S223", "Subnet Mask"),
                    nic.ipV4SubnetMasks, widths);

                //Calculate and add CIDR notation number.
                string CIDRnumber = "";
                // The mask is passed to GetNetMaskAndCIDR through a local copy, so anything
                // written back by ref replaces only this local string; nic.ipV4SubnetMasks and the
                // Subnet Mask row above keep the original.
                string netmask = nic.ipV4SubnetMasks;
                // Computes the prefix from the addresses and mask into CIDRnumber, which starts as
                // an empty string before the call.
                AssessmentData.GetNetMaskAndCIDR(nic.ipV4Addresses, ref netmask, ref CIDRnumber);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S296", "CIDR"), CIDRnumber, widths);

                // Text size is applied after all rows exist, so it covers the whole adapter table.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                // This spacer follows each adapter table, so consecutive tables are separated.
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }

            // An empty adapter list leaves only the heading, a blank paragraph and "None
            // Detected".
            if (!foundNIC)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Lists a Linux host's memory: a total row from computer.Ram in MB, then one row per
        /// memory bank with its size and speed. On machines whose MakeModel contains "virtual",
        /// banks flagged available are not listed one by one but counted into one summary row.
        /// </summary>
        public static void AddLinuxSystemMemorySection(WordDocument doc, Computer computer,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionDescription = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionDescription, "System Memory",
                IL8NHelper._getstring(category, "S166", "System Memory"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionDescription);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = new int[] { 70, 30 };
            // Header row: the localized "Memory" label over an empty second cell, sized by the
            // 70/30 widths.
            Paragraph[] paragraphs = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"),
                    HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                };
            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", table);
            // Ram is compared as the string "0"; in that case "None Detected" is written as a
            // paragraph and the table, holding only its header row, is not added to the document.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                LinuxComputer linuxComputer = computer.linuxComputer;
                // computer.Ram is shown as given with " MB" appended, for example "16384 MB".
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S217", "Total Memory"), computer.Ram
                    + " MB", widths);
                bool isVirtualMachine = false;
                // The check lowercases MakeModel first, so "Virtual Machine" or "VIRTUAL" both
                // count as a virtual machine.
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVirtualMachine = true;
                }
                // Counts banks whose available flag is true, but only on a virtual machine; on
                // other machines it stays 0 and no summary row is written.
                int unavailableCount = 0;
                foreach (LinuxMemoryBank memBank in linuxComputer.memoryBanks)
                {
                    // Size and speed are gathered here and joined with ", " into the second cell;
                    // empty fields are left out, so a bank with neither gets an empty cell.
                    var content = new List<string>();
                    if (memBank.size != "")
                    {
                        var size = memBank.size;
                        try
                        {
                            // Sizes given in GB are turned into MB so banks read in one unit: "8
                            // GB" splits to "8", becomes 8192 and is shown as "8192 MB". A value
                            // that is not a whole number, such as "1.5 GB", or a zero keeps its
                            // original text.
                            if (size.ToLower().Contains("gb"))
                            {
                                var split = size.Split(' ');
                                var num = 0;
                                if (int.TryParse(split[0], out num))
                                {
                                    if (num != 0)
                                    {
                                        num *= 1024;
                                        size = num.ToString() + " MB";
                                    }
                                }
                            }
                        }
                        catch
                        {
                            //doesnt matter, not important
                        }
                        // Normalizes the "Mb" spelling in both converted and untouched sizes, so
                        // "4096 Mb" becomes "4096 MB".
                        content.Add(size.Replace("Mb", "MB"));
                    }
                    if (memBank.speed != "")
                    {
                        content.Add(memBank.speed);
                    }
                    // On a virtual machine, a bank flagged available only adds to the count. On
                    // other machines, every bank gets its own row labeled Available or In Use
                    // after its name.
                    if (memBank.available && (isVirtualMachine))
                    {
                        unavailableCount++;
                    }
                    else
                    {
                        paragraphs = new Paragraph[] {
                            OfficeWordAPIUtil.CreateParagraph(
                                IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + memBank.name + " ("
                                + (memBank.available ? IL8NHelper._getstring(category, "S23", "Available") :
                                IL8NHelper._getstring(category, "S121", "In Use"))
                                    + ")", HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph(string.Join(", ", content),
                                HorizontalAlignmentType.Left)
                        };
                        // Indents the label cell one level relative to the header text.
                        OfficeWordAPIUtil.ParagraphIndentation(paragraphs[0], 1);
                        OfficeWordAPIUtil.CreateRow(paragraphs, widths, table, "", 1);
                    }
                }
                // The summary row is written after all banks, so it is the table's last row; its
                // wording depends on the count, with 3 giving "3 Memory Banks Available".
                if (isVirtualMachine && (unavailableCount > 0))
                {
                    // Exactly one bank uses the singular key, giving "1 Memory Bank Available".
                    if (unavailableCount == 1)
                    {
                        paragraphs = new Paragraph[] {
                            OfficeWordAPIUtil.CreateParagraph("1 "
                            + IL8NHelper._getstring(category, "S167", "Memory Bank") + " "
                                + IL8NHelper._getstring(category, "S23", "Available"),
                                HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                        };
                        OfficeWordAPIUtil.CreateRow(paragraphs, widths, table, "", 1);
                    }
                    else
                    {
                        paragraphs = new Paragraph[] {
                            OfficeWordAPIUtil.CreateParagraph(unavailableCount + " "
                            + IL8NHelper._getstring(category, "S168", "Memory Banks") + " "
                                + IL8NHelper._getstring(category, "S23", "Available"),
                                HorizontalAlignmentType.Left),
                            OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                        };
                        OfficeWordAPIUtil.CreateRow(paragraphs, widths, table, "", 1);
                    }
                }
                // Text size is applied once every bank and summary row is in place.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Produces the same chart, subheading and seven-column table as the macOS disk section.
        /// The disk list comes from the Linux mount points when the assessment has Linux data
        /// tables. No duplicate filtering is done here, so every entry gets its own row.
        /// </summary>
        public static void AddLinuxDiskSpaceUtilizationSection(WordDocument doc, Computer computer,
            AssessmentData data, bool isHipaa,
            PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionDescription = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionDescription, "Disk Space Utilization",
                IL8NHelper._getstring(category, "S18", "Disk Space Utilization"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionDescription);

            // Starts from computer.Disks and is replaced by mount points adapted to Disk objects
            // when Linux tables exist; the rest of the method sees only Disk values either way.
            List<Disk> listOfDisks = computer.Disks;
            if (data.HasLinuxDataTables())
            {
                listOfDisks = LinuxMountPointToDiskAdapter.MountPointsAsDisks(computer.linuxComputer.mountPoints);
            }
            // The emptiness check runs on whichever list was chosen, so an empty mount point list
            // gives "None Detected" even when computer.Disks has entries.
            if (listOfDisks.Count > 0)
            {
                ///Chart the Data 
                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // Chart selection follows the same three report-style branches as the macOS
                    // section, drawn from the chosen list.
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChart(listOfDisks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(img_barchart,
                        HorizontalAlignmentType.Center));
                    img_barchart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChartBigger(listOfDisks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", false,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img_barchart, 640,
                        img_barchart.Height / 3, HorizontalAlignmentType.Center));
                    img_barchart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Image img_barchart = ChartsAndGraphs.BarChartBigger(listOfDisks,
                        IL8NHelper._getstring(category, "S90", "Percent Used"), "", true,
                        new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(img_barchart, 640,
                        img_barchart.Height / 3, HorizontalAlignmentType.Center));
                    img_barchart.Dispose();
                }

                // Create Table
                Table diskTable = OfficeWordAPIUtil.BasicTable();

                // Same seven widths as the macOS table, summing to 90 and shared by header and
                // data rows.
                int[] widths = new int[] { 17, 22, 10, 10, 10, 10, 11 };
                Paragraph[] paragraphs = new Paragraph[7];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S196", "Mounted On"),
                    HorizontalAlignmentType.Left);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S170", "Filesystem"),
                    HorizontalAlignmentType.Left);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S20", "Capacity"),
                    HorizontalAlignmentType.Left);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S21", "Used"),
                    HorizontalAlignmentType.Left);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(
                    "% " + IL8NHelper._getstring(category, "S22", "Used"),
                    HorizontalAlignmentType.Left);
                paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S23", "Available"),
                    HorizontalAlignmentType.Left);
                paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(
                    "% " + IL8NHelper._getstring(category, "S24", "Available"),
                    HorizontalAlignmentType.Left);

                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, widths, "", diskTable);

                List<int> redRows = new List<int>();
                int i = 0;
                foreach (Disk d in listOfDisks)
                {
                    // i is incremented for every entry, since nothing is skipped here, so row
                    // numbers run 1, 2, 3 in list order.
                    i++;

                    // Both values are parsed from strings under the current culture and treated as
                    // GB by the labels.
                    double avail = double.Parse(d.Avail);
                    double total = double.Parse(d.Total);

                    paragraphs = new Paragraph[7];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(d.Drive, HorizontalAlignmentType.Left);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(d.Filesystem,
                        HorizontalAlignmentType.Left);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(d.Total + " "
                        + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left);
                    // Used is total - avail, formatted to two decimals; Total "100" and Avail "3"
                    // give "97.00 GB".
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00} "
                        + IL8NHelper._getstring(category, "S25", "GB"), (total - avail)),
                        HorizontalAlignmentType.Left);
                    // Percent used and percent available come from the same ratio; 3/100 gives
                    // "97.00%" and "3.00%".
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}",
                        (1 - (avail / total)) * 100) + "%", HorizontalAlignmentType.Left);
                    paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(d.Avail
                        + IL8NHelper._getstring(category, "S25", "GB"), HorizontalAlignmentType.Left);
                    paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0:0.00}",
                        (avail / total) * 100) + "%", HorizontalAlignmentType.Left);

                    // This CreateRow overload takes an extra string argument, unlike the call in
                    // the macOS section.
                    OfficeWordAPIUtil.CreateRow(paragraphs, widths, diskTable, "", 1);

                    // Same 5% rule: the example ratio 0.03 is below 0.05, so that row is recorded
                    // for red coloring.
                    if ((avail / total) < .05)
                    {
                        redRows.Add(i);
                    }
                }

                // HIPAA reports leave every row uncolored.
                if (!isHipaa)
                {
                    foreach (int index in redRows)
                    {
                        SetRowColor(diskTable, index, "red");
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S197", "Mount Points")
                    , "Heading 4");
                // An extra empty paragraph separates the "Mount Points" heading from the table,
                // which the macOS section does not add.
                OfficeWordAPIUtil.AddEmptyPara(doc);

                doc.Body.Add(diskTable);
            }
            else
            {
                // With an empty list, only this line follows the section text.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }
    }
}
