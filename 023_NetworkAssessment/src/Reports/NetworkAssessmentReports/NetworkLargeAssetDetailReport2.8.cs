/*
 * Builds the hardware and network parts of a per-computer asset detail Word report: system memory,
 * disk space utilization, and Windows IP configuration. Each section method fills a title and
 * intro text from the custom report template, falling back to localized strings from IL8NHelper.
 * It writes a Heading 3 and then builds its tables in memory with ReportModernUtil helpers before
 * appending them to doc.Body. Every method writes at the current end of the document, so the
 * caller's call order sets the order of sections. The disk section writes its chart and then calls
 * AddVolumesTable and AddPhysicalDrivesTable in that order.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Util;

using NetworkAssessment.Util.CustomReports;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel.Design.Serialization;
using static NetworkAssessment.Utility;
using NetworkAssessment.Reports.Util;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.CustomUI;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Writes the memory heading and a four-column table with bank, serial, speed and size
        /// columns. The table has one row per memory bank, an optional summary row for free virtual
        /// slots, and a total row. The table reaches the document only when computer.Ram is not
        /// "0".
        /// </summary>
        public static void AddSystemMemorySection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionTitleText = "";
            // sectionTitle and sectionTitleText start empty and are filled by ref. The "System
            // Memory" key selects the template entry, and the localized string is the fallback
            // title.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionTitleText, "System Memory",
                IL8NHelper._getstring(category, "S166", "System Memory"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);

            // The table lives only in memory until doc.Body.Add near the end, so rows can be added
            // in any order before it is placed.
            Independentsoft.Office.Word.Tables.Table memoryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
     
            // The widths match by index the four headings, every four-paragraph bank row, and the
            // four cells of the total row.
            int[] memoryColumnWidths = new int[] { 50, 10, 10, 10 };
            Paragraph[] memoryColumnHeadings = new Paragraph[4];
            memoryColumnHeadings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S204", "Memory"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            memoryColumnHeadings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S212", "Serial #"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            memoryColumnHeadings[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Speed"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            memoryColumnHeadings[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S214", "Size"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(memoryColumnHeadings, memoryColumnWidths, "", memoryTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Ram is compared as text, so only exactly "0" takes this branch. The table and header
            // row built above are then dropped without being added to doc.
            if (computer.Ram == "0")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, italic: true);
            }
            else
            {
                // check for virtual memory
                bool isVM = false;
                // This is a case-insensitive substring test. For example, a MakeModel of "Virtual
                // Machine" lowercases to "virtual machine" and sets isVM.
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVM = true;
                }

                // exclude virutal memory slots
                int vmcount = 0;

                // Each bank produces one table row unless it is a free slot on a virtual machine.
                foreach (MemoryBank mb in computer.MemoryBanks)
                {
                    List<string> memorydetails = new List<string>();

                    string size = string.Empty;
                    string speed = string.Empty;
                    string serial = string.Empty;

                    // An empty field leaves its cell blank. For example, a Size of "4096 Mb" is
                    // shown as "4096 MB", and a Speed of "2400" becomes "2400 MHz".
                    if (mb.Size != "")
                    {
                        memorydetails.Add(mb.Size.Replace("Mb", "MB"));
                        size = mb.Size.Replace("Mb", "MB");
                    }

                    if (mb.Speed != "")
                    {
                        memorydetails.Add(mb.Speed + " MHz");
                        speed = mb.Speed + " MHz";
                    }

                    if (mb.SerialNumber != "")
                    {
                        memorydetails.Add("serial number " + mb.SerialNumber);
                        serial = mb.SerialNumber;
                    }

                    // Boolean.Parse accepts only "True" or "False", in any case and with
                    // surrounding whitespace ignored. Any other value throws FormatException and
                    // ends the whole section.
                    Boolean available = Boolean.Parse(mb.Available);

                    // On a virtual machine, free slots are counted here instead of listed, and the
                    // count is reported in one row after the loop. In-use banks on a virtual
                    // machine, and all banks on other machines, are still listed.
                    if (available && isVM)
                    {
                        vmcount++;
                        // do not show virtual memory slots available
                        continue;
                    }

                    Paragraph[] memoryRow = new Paragraph[4];                    
                    // Available is parsed again to pick the status label, giving text such as
                    // "Memory Bank: DIMM0 (In Use)". The paragraph is then indented one level.
                    Paragraph bank = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Bank:") + " " + mb.Name + " (" + (Boolean.Parse(mb.Available) ? IL8NHelper._getstring(category, "S23", "Available") : IL8NHelper._getstring(category, "S121", "In Use")) + ")");
                    OfficeWordAPIUtil.ParagraphIndentation(bank, 1);
                    memoryRow[0] = bank;                    

                    memoryRow[1] = OfficeWordAPIUtil.CreateParagraph(serial);
                    memoryRow[2] = OfficeWordAPIUtil.CreateParagraph(speed);
                    memoryRow[3] = OfficeWordAPIUtil.CreateParagraph(size);


                    ReportModernUtil.CreateRowReportModernization(memoryRow, memoryColumnWidths, memoryTable, "", 1);
                }

                // show virtual memory slot summary
                if (isVM && vmcount > 0)
                {
                    // The singular and plural branches differ in the number text, in the fallback
                    // wording for key S216, and in indentation; only the singular row is indented.
                    // For example, a vmcount of 3 gives "Additional 3 virtual memory slots".
                    if (vmcount == 1)
                    {
                        string vmstr = IL8NHelper._getstring(category, "S215", "Additional") + " 1 " + IL8NHelper._getstring(category, "S216", "virtual memory slot");

                        Paragraph[] memoryVMRow = new Paragraph[4];
                        Paragraph bankVM = OfficeWordAPIUtil.CreateParagraph(vmstr, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true);
                        OfficeWordAPIUtil.ParagraphIndentation(bankVM, 1);
                        memoryVMRow[0] = bankVM;
                        memoryVMRow[1] = OfficeWordAPIUtil.CreateParagraph("");
                        memoryVMRow[2] = OfficeWordAPIUtil.CreateParagraph("");
                        memoryVMRow[3] = OfficeWordAPIUtil.CreateParagraph("");
                        ReportModernUtil.CreateRowReportModernization(memoryVMRow, memoryColumnWidths, memoryTable, "", 1);
                    }
                    else
                    {
                        string vmstr = IL8NHelper._getstring(category, "S215", "Additional") + " " + vmcount.ToString() + " " + IL8NHelper._getstring(category, "S216", "virtual memory slots");

                        Paragraph[] memoryVMRow = new Paragraph[4];
                        memoryVMRow[0] = OfficeWordAPIUtil.CreateParagraph(vmstr, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true);
                        memoryVMRow[1] = OfficeWordAPIUtil.CreateParagraph("");
                        memoryVMRow[2] = OfficeWordAPIUtil.CreateParagraph("");
                        memoryVMRow[3] = OfficeWordAPIUtil.CreateParagraph("");
                        ReportModernUtil.CreateRowReportModernization(memoryVMRow, memoryColumnWidths, memoryTable, "", 1);
                    }
                }

                // total available memory row
                var column1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S217", "Total Memory"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, memoryColumnWidths[0]);
                var column2 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, memoryColumnWidths[1]);
                var column3 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, memoryColumnWidths[2]);
                var column4 = OfficeWordAPIUtil.CreateCell(computer.Ram + " MB", Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, memoryColumnWidths[3]);
                // The total row is built from cells with explicit widths and added through
                // AddTotalRowToTable instead of CreateRowReportModernization. Its figure comes
                // from computer.Ram, not from summing bank sizes, so a Ram of "8192" shows "8192
                // MB" right-aligned whichever banks were listed.
                var row = new Independentsoft.Office.Word.Tables.Row();
                row.Add(column1);
                row.Add(column2);
                row.Add(column3);
                row.Add(column4);
                OfficeWordAPIUtil.AddTotalRowToTable(memoryTable, row);
                // Text sizing runs once every row, including the total, is in the table, just
                // before the table is inserted.
                OfficeWordAPIUtil.TableTextSize(memoryTable);
                doc.Body.Add(memoryTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Writes the disk heading and, when the computer has disks, a usage chart followed by the
        /// volumes and physical drives tables. With no disks it writes "None Detected" instead.
        /// Both paths end with two empty paragraphs.
        /// </summary>
        public static void AddDiskSpaceUtilizationSection(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionTitleText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionTitleText, "Disk Space Utilization",
                IL8NHelper._getstring(category, "S18", "Disk Space Utilization"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);

            // With no disks, neither the chart nor either table is written, even when
            // computer.PhysicalDisks has entries.
            if (computer.Disks.Count > 0)
            {
                ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true);
              
                // The chart quality picks the chart. Legacy inserts BarChart at its own size.
                // Standard2D and Transparent3D both use BarChartBigger and differ only in the
                // false or true argument. Any other quality adds no chart, but the tables still
                // follow.
                if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Image barChart = ChartsAndGraphs.BarChart(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", extraChartSettingsReportModernization);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    // The image is disposed only after its paragraph has been added to the body.
                    barChart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Image barChart = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    // The chart is scaled to width 640 and to a third of its pixel height. For
                    // example, an image 1200 pixels high is placed at height 400.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, (barChart.Height / 3), Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    barChart.Dispose();
                }
                else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Image barChart = ChartsAndGraphs.BarChartBigger(computer.Disks, IL8NHelper._getstring(category, "S90", "Percent Used"), "", true, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, (barChart.Height / 3), Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    barChart.Dispose();
                }
                
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Volumes come before physical drives, and each table writes its own Heading 4.
                AddVolumesTable(doc, computer, data, isHipaa, pcm);
                AddPhysicalDrivesTable(doc, computer, data, pcm);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, italic: true);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Builds an eight-column table with one row per Disk and colours red the rows with under
        /// 5% free space, unless isHipaa is set. The "Volumes" heading is written only after the
        /// table is filled, and the table follows it.
        /// </summary>
        public static void AddVolumesTable(WordDocument doc, Computer computer, AssessmentData data, bool isHipaa, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table VolumesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
           
            int[] volumesColumnWidths = new int[] { 8, 15, 13, 11, 10, 10, 11, 12 };
            Paragraph[] volumesColumnHeadings = new Paragraph[8];
            volumesColumnHeadings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Drive"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            volumesColumnHeadings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S169", "Volume Label"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            volumesColumnHeadings[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S170", "Filesystem"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            volumesColumnHeadings[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Capacity"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
            volumesColumnHeadings[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Used"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
            volumesColumnHeadings[5] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S22", "Used"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
            volumesColumnHeadings[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Available"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
            volumesColumnHeadings[7] = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S24", "Available"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
            ReportModernUtil.CreateHeaderRowReportModernization(volumesColumnHeadings, volumesColumnWidths, "center", VolumesTable, false, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // rowsOfConcern holds data-row numbers counted from 1 in the order rows were added.
            // They are gathered during the loop and coloured only after all rows exist.
            List<int> rowsOfConcern = new List<int>();
            int rows = 0;

            foreach (Disk disk in computer.Disks)
            {
                rows++;

                // Avail and Total are parsed with Double.Parse under the current culture, which
                // throws on empty or non-numeric text. The Capacity and Available columns show the
                // raw strings, while Used and both percentages use the parsed values.
                double avail = Double.Parse(disk.Avail);
                double total = Double.Parse(disk.Total);

                string volumeName = disk.VolumeName;
                // A substituted drive adds its target, lowercased, to the label. For example, an
                // empty label with SubstPath "C:\Data" becomes "(on drive c:\data)", and the label
                // "Work" becomes "Work (on drive c:\data)".
                if (disk.SubstPath != "")
                {
                    if (volumeName == "")
                    {
                        volumeName = "(on drive " + disk.SubstPath.ToLower() + ")";
                    }
                    else
                    {
                        volumeName = volumeName + " (on drive " + disk.SubstPath.ToLower() + ")";
                    }
                }

                Paragraph[] volumeRow = new Paragraph[8];
                volumeRow[0] = OfficeWordAPIUtil.CreateParagraph(disk.Drive);
                volumeRow[1] = OfficeWordAPIUtil.CreateParagraph(volumeName);
                volumeRow[2] = OfficeWordAPIUtil.CreateParagraph(disk.Filesystem);
                volumeRow[3] = OfficeWordAPIUtil.CreateParagraph(disk.Total + " " + IL8NHelper._getstring(category, "S25", "GB"), Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                // For Total "250" and Avail "10", this gives Used "240.00 GB", % Used "96.00%" and
                // % Available "4.00%".
                volumeRow[4] = OfficeWordAPIUtil.CreateParagraph(((total - avail).ToString("0.00") + " " + IL8NHelper._getstring(category, "S25", "GB")), Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                volumeRow[5] = OfficeWordAPIUtil.CreateParagraph(((1 - (avail / total)) * 100).ToString("0.00") + "%", Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                volumeRow[6] = OfficeWordAPIUtil.CreateParagraph(disk.Avail + IL8NHelper._getstring(category, "S25", "GB"), Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                volumeRow[7] = OfficeWordAPIUtil.CreateParagraph(((avail / total) * 100).ToString("0.00") + "%", Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                ReportModernUtil.CreateRowReportModernization(volumeRow, volumesColumnWidths, VolumesTable, "1", 1);

                // 10 / 250 = 0.04 is below 0.05, so that row is flagged. A disk with exactly 5%
                // free, such as 12.5 of 250, is not flagged.
                if ((avail / total) < 0.05)
                {
                    rowsOfConcern.Add(rows);
                }
            }


            // HIPAA reports list the same rows but skip the red highlighting.
            if (!isHipaa)
            {
                foreach (int rowNum in rowsOfConcern)
                {
                    SetRowColor(VolumesTable, rowNum, "red");
                }
            }

            // The heading is inserted before the table even though the table was built first, so
            // it appears above the table in the document.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S171", "Volumes"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(VolumesTable);
            doc.Body.Add(VolumesTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Builds a five-column table with one row per PhysicalDisk, showing model, serial number,
        /// type and size as stored strings. The volumes column joins the disk's volumes. An empty
        /// PhysicalDisks list still writes the heading and a header-only table.
        /// </summary>
        public static void AddPhysicalDrivesTable(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table physicalDriveTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
           
            // The third column's width comes from tableFontSize instead of a literal value.
            int[] physicalDriveColumnWidths = new int[] { 36, 21, tableFontSize, 10, 15 };
            Paragraph[] physicalDriveColumnHeadings = new Paragraph[5];
            physicalDriveColumnHeadings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S157", "Model"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            physicalDriveColumnHeadings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S158", "Serial Number"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            physicalDriveColumnHeadings[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S172", "Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            physicalDriveColumnHeadings[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "Size"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            physicalDriveColumnHeadings[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S171", "Volumes"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(physicalDriveColumnHeadings, physicalDriveColumnWidths, "", physicalDriveTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (PhysicalDisk physicalDrive in computer.PhysicalDisks)
            {
                Paragraph[] physicalDriveColumnRow = new Paragraph[5];
                physicalDriveColumnRow[0] = OfficeWordAPIUtil.CreateParagraph(physicalDrive.model);
                physicalDriveColumnRow[1] = OfficeWordAPIUtil.CreateParagraph(physicalDrive.serialNumber);
                physicalDriveColumnRow[2] = OfficeWordAPIUtil.CreateParagraph(physicalDrive.type);
                physicalDriveColumnRow[3] = OfficeWordAPIUtil.CreateParagraph(physicalDrive.size);
                // Volumes are joined with a comma and a space, so ["C:", "D:"] becomes "C:, D:".
                physicalDriveColumnRow[4] = OfficeWordAPIUtil.CreateParagraph(string.Join(", ", physicalDrive.volumes.ToArray()));
                ReportModernUtil.CreateRowReportModernization(physicalDriveColumnRow, physicalDriveColumnWidths, physicalDriveTable, "1", 1);
            }
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S173", "Physical Drives"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.TableTextSize(physicalDriveTable);
            doc.Body.Add(physicalDriveTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Writes the IP configuration heading, then one two-column label/value table for each NIC
        /// that has IP addresses. Each table's rows go through AddRowIfNotEmpty. The tables are
        /// appended back to back, and "None Detected" is written when no NIC qualified.
        /// </summary>
        public static void AddWindowsIpConfigurationSection(WordDocument doc, Computer computer, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionTitleText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionTitleText, "Windows IP Configuration",
                IL8NHelper._getstring(category, "S174", "Windows IP Configuration"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);


            var nicFound = false;

            // NICs whose IpAddresses is empty are skipped entirely. nicFound is set only by NICs
            // that produce a table.
            foreach (Nic nic in computer.Nics)
            {
                if (nic.IpAddresses == "")
                {
                    continue;
                }
                
                nicFound = true;

                Independentsoft.Office.Word.Tables.Table ipTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                

                int[] nicColumnWidths = new int[] { 40, 60 };
                // The header joins the adapter type text, the fixed word "adapter" and
                // NetConnectionId. For example, type text "Ethernet" with id "Ethernet 2" gives
                // "Ethernet adapter Ethernet 2:".
                string header = AssessmentData.GetNetworkAdapterType(nic.AdapterTypeId);
                header = header + " adapter " + nic.NetConnectionId + ":";
                Paragraph[] nicColumnHeadings = new Paragraph[2];
                nicColumnHeadings[0] = OfficeWordAPIUtil.CreateParagraph(header, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true);
                nicColumnHeadings[1] = OfficeWordAPIUtil.CreateParagraph("");
                ReportModernUtil.CreateHeaderRowReportModernization(nicColumnHeadings, nicColumnWidths, "", ipTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


                string name = nic.Caption;
                // A caption that starts with "[" is replaced by the text GetStringAfter returns
                // after "]", trimmed.
                if (name.StartsWith("["))
                {
                    name = GetStringAfter(name, "]").Trim();
                }


                // The same dhcpEnabled value feeds the "DHCP Enabled" row and the exact "Yes"
                // comparison that gates the lease rows below.
                string dhcpEnabled = AssessmentData.GetYesOrNo(nic.DhcpEnabled);

                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S218", "Connection-specific DNS Suffix"), nic.DnsDomain, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S219", "Description"), name, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S220", "Physical Address"), nic.MacAddress, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S221", "DHCP Enabled"), dhcpEnabled, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S222", "IP Addresses"), nic.IpAddresses, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S223", "Subnet Mask"), nic.Netmask, nicColumnWidths);
                
                // The Subnet Mask row was already added from nic.Netmask before this call. Any
                // value GetNetMaskAndCIDR writes back into netmask is therefore not shown, and
                // only cidr from the call reaches the table.
                string cidr = "";
                string netmask = nic.Netmask;
                AssessmentData.GetNetMaskAndCIDR(nic.IpAddresses, ref netmask, ref cidr);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S296", "CIDR"), cidr, nicColumnWidths);

                if (dhcpEnabled == "Yes")
                {
                    AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S224", "DHCP Server"), nic.DhcpServer, nicColumnWidths);
                    // Lease times pass through GetDhcpDateTime and are then formatted by
                    // reportStyle as date and time without seconds.
                    AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S225", "Lease Obtained"), reportStyle.GetDateFormattedWithTimeNoSeconds(GetDhcpDateTime(nic.DhcpLeaseObtained)), nicColumnWidths);
                    AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S226", "Lease Expires"), reportStyle.GetDateFormattedWithTimeNoSeconds(GetDhcpDateTime(nic.DhcpLeaseExpires)), nicColumnWidths);
                }
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S227", "Default Gateway"), nic.Gateway, nicColumnWidths);
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S228", "DNS Servers"), nic.DnsServerSearchOrder, nicColumnWidths);
                // The raw Speed value is converted by GetNicSpeed before display, and the row is
                // skipped when the result is empty.
                AddRowIfNotEmpty(ipTable, IL8NHelper._getstring(category, "S229", "Connection Speed"), GetNicSpeed(nic.Speed), nicColumnWidths);

                OfficeWordAPIUtil.TableTextSize(ipTable);
                // Each NIC table is added directly after the previous one, with no spacing
                // paragraph between them.
                doc.Body.Add(ipTable);
            }

            // An empty paragraph precedes the "None Detected" text, which appears only when every
            // NIC lacked IP addresses or the list was empty.
            if (!nicFound)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, italic: true);
            }


            // Both paths end the section with two empty paragraphs before the next section starts.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

    }
}
