/*
 * Builds the server or workstation summary table for the needs-analysis Word report and appends it
 * to the document body. For each computer id it loads the base, CPU and disk details plus its
 * roles, then writes one row per disk. Computer-level columns are filled only on that computer's
 * first disk row, and later disk rows leave them blank. Disk totals and a partition counter
 * accumulate across all computers, skipping drives listed as excluded. The totals end up in a
 * closing summary row, followed by an asterisk footnote when any drive was excluded.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.BdrAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper lookup in this class, so each label resolves to
        /// a localized string or falls back to the English default given beside it.
        /// </summary>
        private static string category = "BdrNeedsAnalysisReport2";

        /// <summary>
        /// Appends the summary table to doc, with one row per disk of each listed computer. Entries
        /// in excludedDrives use the form "computerId|drive", matching diskKey below. When
        /// isWorkstation is true, the Server Role column is collapsed.
        /// </summary>
        private static void SummaryTable(WordDocument doc, AssessmentData ad, List<int> computerIds, List<string> excludedDrives, bool isWorkstation)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Twelve widths, one per column in header order; the summary row below reuses these
            // same indexes.
            int[] columnWidth = { 12, 11, 6, 12, 6, 8, 8, 7, 7, 9, 7, 7 };
            if (isWorkstation)
            {
                // Workstation layout gives the Server Role column (index 3) a width of 0 and moves
                // that space mainly to the name column, so the role cell becomes invisible.
                columnWidth = new int[] { 17, 10, 7, 0, 6, 10, 9, 9, 9, 9, 7, 7 };
            }

            // Header cells are built in the same index order as the data cells in rpData, which is
            // what keeps columns aligned.
            Paragraph[] parArray = new Paragraph[12];

            parArray[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Computer Name"), HorizontalAlignmentType.Left, false, false, false);
            parArray[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S93", "IP Address"), HorizontalAlignmentType.Center, false, false, false);
            parArray[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Phys/") + " " + IL8NHelper._getstring(category, "S106", "Virt"), HorizontalAlignmentType.Center, false, false, false);
            // The header text is blanked for workstations as well, matching the zero-width column.
            parArray[3] = OfficeWordAPIUtil.CreateParagraph(isWorkstation ? "" : IL8NHelper._getstring(category, "S95", "Server Role"), HorizontalAlignmentType.Center, false, false, false);
            parArray[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S96", "Age") + " " + IL8NHelper._getstring(category, "S104","(mo.)"), HorizontalAlignmentType.Center, false, false, false);
            parArray[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S97", "OS"), HorizontalAlignmentType.Center, false, false, false);
            parArray[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S98","Memory") + " " + IL8NHelper._getstring(category, "S109", "(GB)"), HorizontalAlignmentType.Center, false, false, false);
            parArray[7] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S99", "CPU Count"), HorizontalAlignmentType.Center, false, false, false);
            parArray[8] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "CPU") + " " + IL8NHelper._getstring(category, "S100", "Speed") + " " + IL8NHelper._getstring(category, "S105", "(GHz)"), HorizontalAlignmentType.Center, false, false, false);
            parArray[9] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Partition"), HorizontalAlignmentType.Center, false, false, false);
            parArray[10] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S102","Total") + " " + IL8NHelper._getstring(category, "S107", "Space") + " " + IL8NHelper._getstring(category, "S109", "(GB)"), HorizontalAlignmentType.Center, false, false, false);
            parArray[11] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S102", "Total") + " " + IL8NHelper._getstring(category,"S108", "Used") + " " + IL8NHelper._getstring(category,"S109", "(GB)"), HorizontalAlignmentType.Center, false, false, false);

            // Reused for every data row; each slot is reassigned before each
            // CreateRowReportModernization call, so no content leaks between rows.
            Paragraph[] rpData = new Paragraph[12];
            Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(parArray, columnWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Running sums over non-excluded disks only; they feed the summary row.
            decimal totalDiskTotal = 0;
            decimal totalDiskUsed = 0;
            // Counts non-excluded disk rows (partitions), not computers.
            int counter = 0;
            // Set once any excluded drive is drawn; it adds the asterisks and the footnote.
            bool excluded = false;
            foreach (int computerId in computerIds)
            {
                // A failure while loading or formatting one computer is swallowed here, so that
                // computer's remaining rows are dropped and the loop moves on.
                try
                {
                    Computer c = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Cpus | AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.Base);
                    string serverRole = string.Empty;
                    List<Feature> features = ad.GetRolesForComputerId(computerId);

                    // Only the first role goes into the shared row text, with "Active Directory"
                    // shortened to "AD"; further roles are stacked into the same cell after the
                    // row is created.
                    foreach (Feature f in features)
                    {
                        serverRole = f.Name;
                        serverRole = serverRole.Replace("Active Directory", "AD");
                        break;
                    }

                    int age = c.GetOsInstallAgeInMonths(ad.runDate);

                    string cpuSpeed = String.Empty;
                    // CPU speed is taken from the text after '@' in the processor name, and only
                    // when CPU records exist. Example: "CPU X @ 2.10GHz" becomes "@ 2.10GHz", then
                    // "2.10GHz", and finally "2.10".
                    if (c.Cpus != null && c.Cpus.Count() > 0)
                    {
                        // IndexOf('@') > 0 also rejects a name that starts with '@', which leaves
                        // the speed blank.
                        if (c.ProcessorName != null && c.ProcessorName.IndexOf('@') > 0)
                        {
                            cpuSpeed = c.ProcessorName.Substring(c.ProcessorName.IndexOf('@')).Trim();
                            cpuSpeed = cpuSpeed.Replace("@", "").Trim();

                            if (cpuSpeed.ToUpper().Contains("GHZ"))
                            {
                                cpuSpeed = cpuSpeed.Replace("GHz", "");
                                cpuSpeed = cpuSpeed.Replace("GHZ", "");
                            }
                            else
                            {
                                // When there is no GHz suffix, the value is parsed as a number and
                                // divided by 1024, then formatted with no decimals. Example:
                                // "2400" / 1024 = 2.34375, which gives "2". If parsing fails, the
                                // catch keeps the stripped text as it is.
                                try
                                {
                                    cpuSpeed = cpuSpeed.Replace("GHz", "");
                                    cpuSpeed = cpuSpeed.Replace("GHZ", "");
                                    decimal tmp = Convert.ToDecimal(cpuSpeed) / 1024;
                                    cpuSpeed = $"{tmp:n0}";
                                }
                                catch (Exception) { }
                            }
                        }
                    }

                    // Marks the first disk of this computer; only that row carries the name, IP,
                    // role, OS, memory and CPU cells.
                    bool firstRow = true;
                    foreach (Disk d in c.Disks)
                    {
                        // Key format that must match the entries in excludedDrives.
                        string diskKey = computerId + "|" + d.Drive;
                        // A failure on one disk is logged and only that disk's row is lost;
                        // firstRow is still cleared afterwards, so later disks of the same
                        // computer show blank computer columns.
                        try
                        {
                            string totalStr = Math.Round(Convert.ToDecimal(d.Total), 0).ToString() ?? "";
                            // Used space is Total minus Avail, rounded to whole units. Example:
                            // Total 99.6 and Avail 40.2 give 59.4, shown as "59".
                            string usedStr = Math.Round(Convert.ToDecimal(d.Total) - Convert.ToDecimal(d.Avail), 0).ToString() ?? "";

                            string memory = "";

                            try
                            {
                                // RAM is divided by 1024 and shown with no decimals. Example:
                                // 16384 gives "16", and 12000 gives 11.71875, which prints as
                                // "12". A parse failure leaves the cell empty.
                                decimal tmpRam = Convert.ToDecimal(c.Ram) / 1024;
                                if (tmpRam != Math.Round(tmpRam, 0))
                                    tmpRam = Math.Round(tmpRam, 2);

                                memory = $"{tmpRam:n0}";
                            }
                            catch (Exception) { }

                            // Excluded drives are still drawn, but they add nothing to the totals.
                            // The total adds the unrounded d.Total, while the used sum adds the
                            // already-rounded usedStr value.
                            if (!excludedDrives.Contains(diskKey))
                            {
                                totalDiskTotal += Convert.ToDecimal(d.Total);
                                totalDiskUsed += Convert.ToDecimal(usedStr);
                            }

                            string ipAddress = string.Empty;
                            List<string> ips = new List<string>();
                            // The comma-separated address list is split without trimming. Entries
                            // containing a colon are dropped, the first remaining entry becomes
                            // the main address, and later ones go to ips to be stacked in the same
                            // cell.
                            try
                            {
                                if (!string.IsNullOrEmpty(c.IpAddresses))
                                {
                                    string[] iplist = c.IpAddresses.Split(',');
                                    for (int i = 0; i < iplist.Length; i++)
                                    {
                                        string ip = iplist[i];
                                        if (ip.Contains(":"))
                                        { 
                                        }
                                        else if (i == 0 || string.IsNullOrEmpty(ipAddress))
                                        {
                                            ipAddress = ip;
                                        }
                                        else
                                        {
                                            ips.Add(ip);
                                        }
                                    }
                                }
                            }
                            catch (Exception) { }

                            if (firstRow)
                            {
                                // The Phys/Virt cell shows Virtual when the make/model text
                                // contains "VIRTUAL" in any letter case, and Physical otherwise.
                                rpData[0] = OfficeWordAPIUtil.CreateParagraph(c.Name, HorizontalAlignmentType.Left, false, false, false);
                                rpData[1] = OfficeWordAPIUtil.CreateParagraph(ipAddress, HorizontalAlignmentType.Center, false, false, false);
                                rpData[2] = OfficeWordAPIUtil.CreateParagraph(c.MakeModel.ToUpper().Contains("VIRTUAL") ? IL8NHelper._getstring(category, "S164", "Virtual") : IL8NHelper._getstring(category, "S165", "Physical"), HorizontalAlignmentType.Center, false, false, false);
                                rpData[3] = OfficeWordAPIUtil.CreateParagraph(serverRole, HorizontalAlignmentType.Center, false, false, false);
                                rpData[4] = OfficeWordAPIUtil.CreateParagraph(age.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                                rpData[5] = OfficeWordAPIUtil.CreateParagraph(c.osBestValue, HorizontalAlignmentType.Center, false, false, false);
                                rpData[6] = OfficeWordAPIUtil.CreateParagraph(memory, HorizontalAlignmentType.Center, false, false, false);
                                rpData[7] = OfficeWordAPIUtil.CreateParagraph(c.CpuCount, HorizontalAlignmentType.Center, false, false, false);
                                rpData[8] = OfficeWordAPIUtil.CreateParagraph(cpuSpeed, HorizontalAlignmentType.Center, false, false, false);
                                rpData[9] = OfficeWordAPIUtil.CreateParagraph(d.Drive, HorizontalAlignmentType.Center, false, false, false);
                                rpData[10] = OfficeWordAPIUtil.CreateParagraph(totalStr, HorizontalAlignmentType.Center, false, false, false);
                                rpData[11] = OfficeWordAPIUtil.CreateParagraph(usedStr, HorizontalAlignmentType.Center, false, false, false);
                            }
                            else
                            {
                                // Rows after a computer's first disk repeat only the partition,
                                // total and used columns, which visually groups disks under their
                                // computer.
                                rpData[0] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Left, false, false, false);
                                rpData[1] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[2] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[3] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[4] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[5] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[6] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[7] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[8] = OfficeWordAPIUtil.CreateParagraph(String.Empty, HorizontalAlignmentType.Center, false, false, false);
                                rpData[9] = OfficeWordAPIUtil.CreateParagraph(d.Drive, HorizontalAlignmentType.Center, false, false, false);
                                rpData[10] = OfficeWordAPIUtil.CreateParagraph(totalStr, HorizontalAlignmentType.Center, false, false, false);
                                rpData[11] = OfficeWordAPIUtil.CreateParagraph(usedStr, HorizontalAlignmentType.Center, false, false, false);
                            }

                            Row rp = ReportModernUtil.CreateRowReportModernization(rpData, columnWidth, table, "", 1);
                            if (firstRow)
                            {
                                // Starting at index 1 skips the role already placed in the cell;
                                // the rest are added unshortened below it in cell 3.
                                for (int i = 0; i < features.Count(); i++)
                                {
                                    if (i > 0)
                                    {
                                        Feature f = features.ElementAt(i);
                                        OfficeWordAPIUtil.AddParagraphToCellAtIndex(rp, 3, OfficeWordAPIUtil.CreateParagraph(f.Name, HorizontalAlignmentType.Center, false, false, false));
                                    }
                                }

                                // The extra addresses are stacked under the main one in cell 1,
                                // and only on the first row.
                                foreach (string ip in ips)
                                {
                                    OfficeWordAPIUtil.AddParagraphToCellAtIndex(rp, 1, OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                            // Black is applied first to every row; an excluded row is then
                            // recolored gray, overriding it.
                            OfficeWordAPIUtil.SetRowTextColor(rp, "black");

                            // An excluded drive stays in the table with gray text but is not
                            // counted. The three disk cells have strikethrough explicitly set off.
                            if (excludedDrives.Contains(diskKey))
                            {
                                excluded = true;
                                OfficeApiUtil.SetRowTextColor(rp, System.Drawing.Color.Gray);
                                foreach (Run r in rpData[9].Content.OfType<Run>())
                                    r.SingleStrikethrough = ExtendedBoolean.False;

                                foreach (Run r in rpData[10].Content.OfType<Run>())
                                    r.SingleStrikethrough = ExtendedBoolean.False;

                                foreach (Run r in rpData[11].Content.OfType<Run>())
                                    r.SingleStrikethrough = ExtendedBoolean.False;
                            }
                            else
                            {
                                counter++;
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log(ex);
                        }

                        firstRow = false;
                    }
                }
                catch (Exception) { }
            }

            //Summary Row
            string counterStr, totalDiskTotalStr, totalDiskUsedStr;
            // The asterisk on the counts and sums points to the footnote written after the table.
            counterStr = counter.ToString() ?? "";
            totalDiskTotalStr = Math.Round(totalDiskTotal, 0).ToString() ?? "";
            totalDiskUsedStr = Math.Round(totalDiskUsed, 0).ToString() ?? "";
            if (excluded)
            {
                counterStr += "*";
                totalDiskTotalStr += "*";
                totalDiskUsedStr += "*";
            }
            // The summary row has four cells: a blank label cell followed by the partition count,
            // total space and used space.
            Paragraph[] rpData2 = new Paragraph[4];
            rpData2[0] = OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, true, false, false);
            rpData2[1] = OfficeWordAPIUtil.CreateParagraph(counterStr, HorizontalAlignmentType.Center, true, false, false);
            rpData2[2] = OfficeWordAPIUtil.CreateParagraph(totalDiskTotalStr, HorizontalAlignmentType.Center, true, false, false);
            rpData2[3] = OfficeWordAPIUtil.CreateParagraph(totalDiskUsedStr, HorizontalAlignmentType.Center, true, false, false);

            // The first width is the sum of the first nine column widths, so the last three cells
            // line up under the Partition, Total Space and Total Used columns.
            Row rp2 = ReportModernUtil.CreateRowReportModernization(rpData2, new int[] { columnWidth[0]+columnWidth[1]+columnWidth[2]+columnWidth[3]+columnWidth[4]+columnWidth[5]+columnWidth[6]+columnWidth[7]+columnWidth[8], columnWidth[9], columnWidth[10], columnWidth[11] }, table, "", 1);
            // A unit label is stacked under each summary value, in cells 1 to 3.
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(rp2, 1, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S114", "Partitions"), HorizontalAlignmentType.Center, true, false, false));
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(rp2, 2, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S115", "GB"), HorizontalAlignmentType.Center, true, false, false));
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(rp2, 3, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S115", "GB"), HorizontalAlignmentType.Center, true, false, false));
            // Spanning nine grid columns makes the blank first cell cover the same grid as header
            // columns 0 to 8; without it, the remaining cells would shift left.
            if (rp2.Content[0] is Cell cell) cell.GridSpan = 9;
            OfficeWordAPIUtil.SetRowTextColor(rp2, "black");
 
            // Font size is applied to the whole table after every row exists, so it covers the
            // header, data and summary rows.
            OfficeWordAPIUtil.SetTableFontSize(table, 16);

            doc.Body.Add(table);

            // The footnote paragraph explaining the asterisks is written after the table, and only
            // when a drive was excluded.
            if (excluded)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph paragraph = CreateParagraph("* " + IL8NHelper._getstring(category, "S115", "Some volumes excluded."), HorizontalAlignmentType.Left, false, false, false);
                paragraph = ChangeParagraphFontSize(paragraph, 16);
                doc.Body.Add(paragraph);
            }
        }
    }
}
