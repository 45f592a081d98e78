/*
 * Builds the server and workstation summary sections of a backup needs-analysis Word report, and
 * decides whether an appliance recommendation can be shown. ServerSummary and WorkstationSummary
 * each write a heading and intro text, split computer ids into critical and other lists, load the
 * excluded-drive list once, and render one table per list. The lists come from the
 * critical-systems survey answers, or, in quick mode, from the active computers found by the scan.
 * SummaryTableWorkstation writes one row per disk and ends with a totals row that leaves excluded
 * volumes out. ShowRecommendation scales used disk space by a growth factor taken from survey
 * answers and asks ObveniaUtil for a model.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Obvenia;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Appends one 11-column table for the given computer ids. Each disk gets its own row, and
        /// the computer's details appear only on its first disk row. computerIds can be empty, in
        /// which case only the header and a zero totals row are written. excludedDrives holds
        /// "computerId|drive" keys, such as "42|C:". Matching disks are still listed, but in gray
        /// with their partition, size and used cells struck through. They are not counted in the
        /// totals.
        /// </summary>
        private static void SummaryTableWorkstation(WordDocument doc, AssessmentData ad, List<int> computerIds, List<string> excludedDrives)
        {
            //build table
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Column widths for the 11 columns in header order; they add up to 100. The first
            // eight (16+12+7+6+10+9+8+9 = 77) are the span that the totals row merges into its
            // first cell.
            int[] tableWidths = { 16, 12, 7, 6, 10, 9, 8, 9, 9, 7, 7 };
            // Header order must match the dataRow indexes filled below: name, IP,
            // physical/virtual, age, OS, memory, CPU count, CPU speed, partition, total space,
            // used space. Several headers join two localized fragments with a space.
            Paragraph[] headerRow = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Computer Name"),
                     HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S93", "IP Address"),
                    HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Phys/") + " " + IL8NHelper._getstring(category, "S106", "Virt"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S96", "Age") + " " + IL8NHelper._getstring(category, "S104", "(mo.)"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S97", "OS"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S98", "Memory") + " " + IL8NHelper._getstring(category, "S109", "(GB)"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S99", "CPU Count"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "CPU") + " " + IL8NHelper._getstring(category, "S100", "Speed") + " " + IL8NHelper._getstring(category, "S105", "(GHz)"),
                     HorizontalAlignmentType.Center),
                 OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Partition"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S102", "Total") + " " + IL8NHelper._getstring(category, "S107", "Space") + " " + IL8NHelper._getstring(category, "S109", "(GB)"),
                     HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S102", "Total") + " " + IL8NHelper._getstring(category, "S108", "Used") + " " + IL8NHelper._getstring(category, "S109", "(GB)"),
                     HorizontalAlignmentType.Center)
            };
            // One buffer is reused for every disk row, and each slot gets a new paragraph before
            // the row is built from it.
            Paragraph[] dataRow = new Paragraph[11];
            Row categoryRow = ReportModernUtil.CreateHeaderRowReportModernization(headerRow, tableWidths, "", t, true);


            // Running totals cover only disks whose key is not in excludedDrives. Total space adds
            // the raw disk.Total, while used space adds the already rounded per-disk used value.
            decimal totalDiskSpace = 0;
            decimal totalDiskSpaceUsed = 0;
            int activeCount = 0;
            // Set once any listed disk is excluded. Later this adds an asterisk to every total and
            // a footnote under the table.
            bool hasExcludedDisk = false;


            // A failure anywhere in a computer's outer try, such as loading its details, skips the
            // rest of that computer with no log entry. Any disk rows already written for it stay
            // in the table.
            foreach (int computerId in computerIds)
            {
                //get computer
                try
                {
                    // Only the disk, CPU and base parts are requested, because those are all the
                    // columns below read.
                    Computer c = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Disks |
                                                                   AssessmentData.ComputerParts.Cpus |
                                                                   AssessmentData.ComputerParts.Base);
                    //get role
                    string role = String.Empty;
                    // The role is the first role's name, with "Active Directory" shortened to
                    // "AD". The loop breaks after one item, and no roles leaves it empty.
                    List<Feature> roles = ad.GetRolesForComputerId(computerId);
                    foreach (Feature r in roles)
                    {
                        role = r.Name;
                        role = role.Replace("Active Directory", "AD");
                        break;
                    }

                    //build operating system install date in months
                    int instalMonths = c.GetOsInstallAgeInMonths(ad.runDate);

                    //extract CPU speed if we can
                    string cpuSpeed = string.Empty;

                    // CPU speed is left blank unless CPU records exist and the processor name has
                    // an '@' after its first character. For example, "Xeon CPU E5-2620 @ 2.00GHz"
                    // is cut to "@ 2.00GHz" and then becomes "2.00GHz".
                    if (c.Cpus != null && c.Cpus.Count() > 0)
                    {
                        if (c.ProcessorName != null && c.ProcessorName.IndexOf('@') > 0)
                        {
                            cpuSpeed = c.ProcessorName.Substring(c.ProcessorName.IndexOf('@')).Trim();
                            cpuSpeed = cpuSpeed.Replace("@", "").Trim();

                            // The unit test ignores case. When a GHz unit is present, only the
                            // exact spellings "GHz" and "GHZ" are removed, so "2.00GHz" becomes
                            // "2.00".
                            if (cpuSpeed.ToUpper().Contains("GHZ"))
                            {
                                cpuSpeed = cpuSpeed.Replace("GHz", "");
                                cpuSpeed = cpuSpeed.Replace("GHZ", "");
                            }
                            else
                            {
                                // With no GHz unit, the value is treated as a number divided by
                                // 1024 and shown with no decimals, so "2400" gives 2.34 and is
                                // shown as "2". If the text is not a number, the stripped text is
                                // kept as it is.
                                try
                                {
                                    cpuSpeed = cpuSpeed.Replace("GHz", "");
                                    cpuSpeed = cpuSpeed.Replace("GHZ", "");
                                    decimal tmpSpeed = Convert.ToDecimal(cpuSpeed) / 1024;
                                    cpuSpeed = String.Format("{0:n0}", tmpSpeed);
                                }
                                catch (Exception)
                                {
                                    //just ignore this
                                }
                            }
                        }
                    }


                    //flag to indicate first disk (so we can write other data just once)
                    bool first = true;

                    //loop through drives 
                    foreach (Disk disk in c.Disks)
                    {
                        // Builds the key used to match excludedDrives. Computer 42, drive "C:"
                        // gives "42|C:".
                        string diskid = computerId.ToString() + "|" + disk.Drive;
                        try
                        {
                            // Size and used space are rounded to whole numbers. Used is total
                            // minus available, so a total of 100.4 and available of 40.6 gives
                            // "60". A bad value throws here, and the catch below logs it and skips
                            // this disk's row.
                            string diskSpace = Math.Round(Convert.ToDecimal(disk.Total), 0).ToString() ?? "";
                            string diskSpaceUsed = Math.Round(Convert.ToDecimal(disk.Total) - Convert.ToDecimal(disk.Avail), 0).ToString() ?? "";

                            string diskRam = "";
                            try
                            {
                                // Memory is divided by 1024 and shown with no decimals, so a Ram
                                // of 8192 shows "8". It is worked out per disk but only written on
                                // the first row, and a conversion failure leaves the cell blank.
                                decimal tmpRam = Convert.ToDecimal(c.Ram) / 1024;
                                if (tmpRam != Math.Round(tmpRam, 0))
                                {
                                    tmpRam = Math.Round(tmpRam, 2);
                                }

                                diskRam = String.Format("{0:n0}", tmpRam);
                            }
                            catch (Exception)
                            {
                                //just ignore
                            }


                            // The exclusion check is done again further down for coloring. Here it
                            // only decides whether this disk adds to the running space totals.
                            if (!excludedDrives.Contains(diskid))
                            {
                                totalDiskSpace += Convert.ToDecimal(disk.Total);
                                totalDiskSpaceUsed += Convert.ToDecimal(diskSpaceUsed);
                            }


                            //get only first ip address if multiple addresses found
                            string primaryIp = string.Empty;
                            List<string> otherIpAddresses = new List<string>();

                            try
                            {
                                if (!string.IsNullOrEmpty(c.IpAddresses))
                                {
                                    // The address list is comma-separated. Entries that contain
                                    // ':' are treated as IPv6 and skipped. The first IPv4 entry
                                    // becomes the primary address, and any later IPv4 entries are
                                    // collected as others.
                                    string[] ips = c.IpAddresses.Split(',');

                                    for (int i = 0; i < ips.Length; i++)
                                    {
                                        string ip = ips[i];

                                        // skip IPv6
                                        if (ip.Contains(":"))
                                            continue;

                                        // First) IPv4 address = primary
                                        if (i == 0 || string.IsNullOrEmpty(primaryIp))
                                        {
                                            primaryIp = ip;
                                        }
                                        else
                                        {
                                            // Remaining) Other IPv4 addresses
                                            otherIpAddresses.Add(ip);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //just ignore
                            }

                            //write data to table
                            if (first)
                            {
                                // The first disk row carries all the computer columns. Later rows
                                // for the same computer repeat only the partition and space cells,
                                // so each computer reads as a single block.
                                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(c.Name,
                                    HorizontalAlignmentType.Left);
                                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(primaryIp,
                                    HorizontalAlignmentType.Center);
                                // A computer counts as virtual when its make/model text contains
                                // "VIRTUAL" in any case. Anything else is labeled physical.
                                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(c.MakeModel.ToUpper().Contains("VIRTUAL") ? IL8NHelper._getstring(category, "S164", "Virtual") : IL8NHelper._getstring(category, "S165", "Physical"),
                                    HorizontalAlignmentType.Center);
                                dataRow[3] = OfficeWordAPIUtil.CreateParagraph(role,
                                    HorizontalAlignmentType.Center);
                                dataRow[3] = OfficeWordAPIUtil.CreateParagraph(instalMonths.ToString() ?? "",
                                    HorizontalAlignmentType.Center);
                                dataRow[4] = OfficeWordAPIUtil.CreateParagraph(c.osBestValue,
                                    HorizontalAlignmentType.Center);
                                dataRow[5] = OfficeWordAPIUtil.CreateParagraph(diskRam,
                                    HorizontalAlignmentType.Center);
                                dataRow[6] = OfficeWordAPIUtil.CreateParagraph(c.CpuCount,
                                    HorizontalAlignmentType.Center);
                                dataRow[7] = OfficeWordAPIUtil.CreateParagraph(cpuSpeed,
                                    HorizontalAlignmentType.Center);
                                dataRow[8] = OfficeWordAPIUtil.CreateParagraph(disk.Drive,
                                    HorizontalAlignmentType.Center);
                                dataRow[9] = OfficeWordAPIUtil.CreateParagraph(diskSpace,
                                    HorizontalAlignmentType.Center);
                                dataRow[10] = OfficeWordAPIUtil.CreateParagraph(diskSpaceUsed,
                                    HorizontalAlignmentType.Center);
                            }
                            else
                            {
                                // Continuation row: the computer columns are blanked so that only
                                // this disk's partition, size and used values show.
                                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Left);
                                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[3] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[4] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[5] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[6] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[7] = OfficeWordAPIUtil.CreateParagraph(string.Empty,
                                    HorizontalAlignmentType.Center);
                                dataRow[8] = OfficeWordAPIUtil.CreateParagraph(disk.Drive,
                                    HorizontalAlignmentType.Center);
                                dataRow[9] = OfficeWordAPIUtil.CreateParagraph(diskSpace,
                                    HorizontalAlignmentType.Center);
                                dataRow[10] = OfficeWordAPIUtil.CreateParagraph(diskSpaceUsed,
                                    HorizontalAlignmentType.Center);
                            }
                            // The row is built from the paragraphs filled in above. The extra IP
                            // addresses and the exclusion styling are applied to it afterward.
                            Row row = ReportModernUtil.CreateRowReportModernization(dataRow, tableWidths, t, "",
                                1);

                            // Extra IPv4 addresses are stacked as more paragraphs in the IP cell,
                            // on the computer's first row only.
                            if (first)
                            {
                                foreach (string other in otherIpAddresses)
                                {
                                    OfficeWordAPIUtil.AddParagraphToCellAtIndex(row, 1,
                                        OfficeWordAPIUtil.CreateParagraph(other, HorizontalAlignmentType.Center));
                                }
                            }
                            // Black is set first so that the gray applied just below for excluded
                            // disks replaces it.
                            OfficeWordAPIUtil.SetRowTextColor(row, "black");

                            // An excluded disk row is grayed, and the runs of the paragraphs built
                            // for its partition, total and used cells get a single strikethrough.
                            if (excludedDrives.Contains(diskid))
                            {
                                hasExcludedDisk = true;
                                OfficeApiUtil.SetRowTextColor(row, System.Drawing.Color.Gray);
                                foreach (Run run in dataRow[8].Content.OfType<Run>())
                                {
                                    run.SingleStrikethrough = ExtendedBoolean.True;
                                }

                                foreach (Run run in dataRow[9].Content.OfType<Run>())
                                {
                                    run.SingleStrikethrough = ExtendedBoolean.True;
                                }

                                foreach (Run run in dataRow[10].Content.OfType<Run>())
                                {
                                    run.SingleStrikethrough = ExtendedBoolean.True;
                                }
                            }
                            else
                            {
                                // activeCount counts disk rows that are not excluded, which are
                                // the partitions shown in the totals row. It is reached only if
                                // this disk's processing did not throw.
                                activeCount++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one disk is logged and only that row is dropped. The
                            // next line still clears the first-row flag, so the computer details
                            // will not show on a later disk.
                            ReportLogger.Log(ex);
                        }

                        //reset flag
                        first = false;
                    }
                }
                catch (Exception)
                {
                    //just ignore
                }
            }

            
            // Totals are formatted as whole numbers. For example, 512.6 GB total is shown as
            // "513".
            string strActiveCount = activeCount.ToString() ?? "";
            string strTotalDiskSpace = Math.Round(totalDiskSpace, 0).ToString() ?? "";
            string strTotalDiskSpaceUsed = Math.Round(totalDiskSpaceUsed, 0).ToString() ?? "";

            // The asterisks point to the footnote that is added after the table when any disk is
            // excluded.
            if (hasExcludedDisk)
            {
                strActiveCount += "*";
                strTotalDiskSpace += "*";
                strTotalDiskSpaceUsed += "*";
            }


            //summary data
            Paragraph[] totalDataRow =
            {
                OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(strActiveCount, HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(strTotalDiskSpace, HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(strTotalDiskSpaceUsed, HorizontalAlignmentType.Center, true)
            };
            // The totals row has four cells with widths 77/9/7/7, which line up with the 8 merged
            // leading columns and then the partition, total and used columns. Unit labels are
            // added below each number as second paragraphs.
            Row summaryRow = ReportModernUtil.CreateRowReportModernization(totalDataRow, new[] { 77, 9, 7, 7 }, t, "", 1);
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(summaryRow, 1, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S114", "Partitions"), HorizontalAlignmentType.Center, true));
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(summaryRow, 2, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S115", "GB"), HorizontalAlignmentType.Center, true));
            OfficeWordAPIUtil.AddParagraphToCellAtIndex(summaryRow, 3, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S115", "GB"), HorizontalAlignmentType.Center, true));
            // The first cell's grid span is widened to 8 so that it covers the computer columns.
            // Without this, the row would take up fewer grid columns than the 11 in the header.
            if (summaryRow.Content[0] is Independentsoft.Office.Word.Tables.Cell cellZeroThree)
            {
                cellZeroThree.GridSpan = 8; // Covers all 8 columns
            }
            OfficeWordAPIUtil.SetRowTextColor(summaryRow, "black");

            OfficeWordAPIUtil.SetTableFontSize(t, 16);

            //add table to document
            doc.Body.Add(t);

            // The footnote is written after the table and only when a disk was excluded, which
            // matches the asterisks added to the totals.
            if (hasExcludedDisk)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var globalNote = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S115", "Some volumes excluded."),
                    HorizontalAlignmentType.Left);
                globalNote = OfficeWordAPIUtil.ChangeParagraphFontSize(globalNote, 16);
                doc.Body.Add(globalNote);
            }

        }


        #region "   [ Server Summary ]  "

        /// <summary>
        /// Writes the numbered server section under a page break: intro text, then a
        /// critical-server table and an other-server table, both drawn by SummaryTable. num is the
        /// section number shown in the heading.
        /// </summary>
        private static void ServerSummary(WordDocument doc, AssessmentData ad, List<global::NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, int num)
        {
            OfficeWordAPIUtil.AddPageBreakH1(doc, num + " - " + IL8NHelper._getstring(category, "S15", "Server Summary"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S90", "Only active servers are listed.  These are servers which were on at the time of the scan or have reported to Active Directory within the past 30 days."),
                HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S91", "Critical Servers"),
                HorizontalAlignmentType.Left, true);

            // The survey is looked up before the isQuick check but is only read in the non-quick
            // branch.
            var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);
            List<int> criticalIds = new List<int>();
            List<int> otherIds = new List<int>();

            // In quick mode, every active computer whose OS text contains "SERVER" is treated as
            // critical, so the other-servers list stays empty. Computers with no OS value are left
            // out.
            if (isQuick)
            {
                //build based on computers discovered at the customer's location
                List<Computer> computers = ad.GetActiveComputers(0);
                foreach (Computer c in computers)
                {
                    if (c.osBestValue != null && c.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        criticalIds.Add(c.Id);
                    }
                }
            }
            else
            {
                // Each SERVER_COMPUTER topic links to a computer through its first tag, which is
                // parsed as an int id. A "YES" response, in any case, puts the id in the critical
                // list and any other response puts it in the other list. Topics with no tags are
                // ignored.
                var computerTopics = SurveyHelper.GetTopicWithId(survey, "SERVER_COMPUTER");
                foreach (Topic t in computerTopics)
                {
                    if (t.Response.ToUpper() == "YES" && t.Tags.Count > 0)
                    {
                        try
                        {
                            int cid = Convert.ToInt32(t.Tags[0]);
                            if (!criticalIds.Contains(cid))
                            {
                                criticalIds.Add(cid);
                            }
                        }
                        catch (Exception)
                        {
                            //just ignore
                        }
                    }
                    else if (t.Response.ToUpper() != "YES" && t.Tags.Count > 0)
                    {
                        // The same id is never added twice to one list, and tags that are not
                        // numbers are skipped without notice.
                        try
                        {
                            int cid = Convert.ToInt32(t.Tags[0]);
                            if (!otherIds.Contains(cid))
                            {
                                otherIds.Add(cid);
                            }
                        }
                        catch (Exception)
                        {
                            //just ignore
                        }
                    }
                }
            }

            // The excluded-drive list is loaded once and passed to both tables, so the critical
            // and other tables use the same exclusions.
            List<string> excludedDrives = DiskSpaceCalculator.GetExcludedDrives(surveys, isQuick);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The false argument is passed to both server tables.
            SummaryTable(doc, ad, criticalIds, excludedDrives, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S110", "Other Servers"),
                HorizontalAlignmentType.Left, true);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            SummaryTable(doc, ad, otherIds, excludedDrives, false);
        }
        #endregion

        #region "   [ Workstation Summary ]  "

        /// <summary>
        /// Writes the numbered workstation section under a plain Heading 1, with no page break. It
        /// follows the same critical/other split as ServerSummary, but uses WORKSTATION_COMPUTER
        /// topics and the workstation table.
        /// </summary>
        private static void WorkstationSummary(WordDocument doc, AssessmentData ad, List<global::NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S16", "Workstation Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S111", "Only active workstations are listed.  These are workstations which were on at the time of the scan or have reported to Active Directory within the past 30 days."),
                HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S112", "Critical Workstations"),
                HorizontalAlignmentType.Left, true);

            var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);
            List<int> criticalIds = new List<int>();
            List<int> otherIds = new List<int>();

            // In quick mode this is the reverse of the server case: every active computer whose OS
            // text does not contain "SERVER" goes to the other list, and the critical list stays
            // empty.
            if (isQuick)
            {
                //build based on computers discovered at the customer's location
                List<Computer> computers = ad.GetActiveComputers(0);
                foreach (Computer c in computers)
                {
                    if (c.osBestValue != null && !c.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        otherIds.Add(c.Id);
                    }
                }
            }
            else
            {
                // The topic's first tag is parsed as the computer id. A "YES" response makes it
                // critical and any other response puts it under other workstations. Duplicate ids
                // and tags that are not numbers are skipped.
                var computerTopics = SurveyHelper.GetTopicWithId(survey, "WORKSTATION_COMPUTER");
                foreach (Topic t in computerTopics)
                {
                    if (t.Response.ToUpper() == "YES" && t.Tags.Count > 0)
                    {
                        try
                        {
                            int cid = Convert.ToInt32(t.Tags[0]);
                            if (!criticalIds.Contains(cid))
                            {
                                criticalIds.Add(cid);
                            }
                        }
                        catch (Exception)
                        {
                            //just ignore
                        }
                    }
                    else if (t.Response.ToUpper() != "YES" && t.Tags.Count > 0)
                    {
                        try
                        {
                            int cid = Convert.ToInt32(t.Tags[0]);
                            if (!otherIds.Contains(cid))
                            {
                                otherIds.Add(cid);
                            }
                        }
                        catch (Exception)
                        {
                            //just ignore
                        }
                    }
                }
            }

            // The excluded-drive list is shared by both workstation tables.
            List<string> excludedDrives = DiskSpaceCalculator.GetExcludedDrives(surveys, isQuick);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // SummaryTableWorkstation is called once per list, and each call builds its own totals
            // row.
            SummaryTableWorkstation(doc, ad, criticalIds, excludedDrives);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S113", "Other Workstations"),
                HorizontalAlignmentType.Left, true);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            SummaryTableWorkstation(doc, ad, otherIds, excludedDrives);
        }
        #endregion

        /// <summary>
        /// Returns false only when the suggested-model path is chosen and no usable model is found
        /// for either the overall or the critical planned space. Any other preference, or an
        /// exception along the way, leaves the default of true.
        /// </summary>
        public static bool ShowRecommendation(List<global::NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc)
        {
            bool showRecommendation = true;
            bool obveniaOffSiteOnly = false;

            // The answers are read from two surveys: growth and virtualization come from the needs
            // survey, and the backup preference comes from the selection survey.
            var survey_needs = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            var survey_selection = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BACKUPSELECTION);
            string backupPreference = SurveyHelper.GetSelectedChoiceForTopicWithId(survey_selection, "PREFERENCE");
            string businessGrowth = SurveyHelper.GetSelectedChoiceForTopicWithId(survey_needs, "BUSINESS GROWTH");

            #region "Check if OffSite only"
            // Only non-quick runs read the virtualization preference. Quick runs always ask for a
            // model as if offsite-only were false.
            if (!isQuick)
            {
                string virtualizationPreference = SurveyHelper.GetSelectedChoiceForTopicWithId(survey_needs, "VIRTUALIZATION_PREFERENCE");
                if (virtualizationPreference == "Offsite Only")
                {
                    obveniaOffSiteOnly = true;
                }
            }
            #endregion

            #region "Use suggested model"
            // Only the "Use suggested model" choice runs the sizing check. Every other preference
            // returns true without looking at disk space.
            if (backupPreference == "Use suggested model")
            {
                try
                {
                    // Maps the exact growth answer text to a multiplier. Text that does not match
                    // any option keeps the default of 1, the same as "Stable".
                    decimal growthMultiplier = 1;
                    if (businessGrowth == "Stable (no significant infrastructure growth)")
                    {
                        growthMultiplier = 1;
                    }
                    else if (businessGrowth == "Minor (+10%)")
                    {
                        growthMultiplier = 1.10m;
                    }
                    else if (businessGrowth == "Steady (+25%)")
                    {
                        growthMultiplier = 1.25m;
                    }
                    else if (businessGrowth == "Significant (+50%)")
                    {
                        growthMultiplier = 1.50m;
                    }
                    else if (businessGrowth == "Major (+75%)")
                    {
                        growthMultiplier = 1.75m;
                    }
                    else if (businessGrowth == "Doubling (+100%)")
                    {
                        growthMultiplier = 2.00m;
                    }
                    else if (businessGrowth == "Tripling or more (+200%)")
                    {
                        growthMultiplier = 3.00m;
                    }

                    decimal avgUsedDiskSpace = dsc.TotalUsedDiskSpace;
                    decimal critUsedDiskSpace = dsc.CriticalTotalUsedDiskSpace;

                    // Planned space is current used space times the multiplier. For example, 500
                    // GB with "Steady (+25%)" gives 625 GB. The same factor is applied to the
                    // critical-only figure.
                    decimal avgPlannedSpace = dsc.TotalUsedDiskSpace * growthMultiplier;
                    decimal critPlannedSpace = dsc.CriticalTotalUsedDiskSpace * growthMultiplier;

                    // A model is looked up twice: once for all used space and once for
                    // critical-only used space. Each lookup gets both the current and the planned
                    // amount.
                    string recAvgModel = ObveniaUtil.GetRecommendedModel(obveniaOffSiteOnly, avgUsedDiskSpace, avgPlannedSpace);
                    string recCritModel = ObveniaUtil.GetRecommendedModel(obveniaOffSiteOnly, critUsedDiskSpace, critPlannedSpace);

                    // A blank result for either lookup hides the recommendation.
                    if (string.IsNullOrEmpty(recAvgModel) || string.IsNullOrEmpty(recCritModel))
                    {
                        showRecommendation = false;
                    }

                    //uh oh -- we need more disk space than the top-level VLT
                    if (recAvgModel == NO_OBVENIA_SOLUTION || recCritModel == NO_OBVENIA_SOLUTION)
                    {
                        // Either lookup returning the NO_OBVENIA_SOLUTION marker also hides the
                        // recommendation.
                        showRecommendation = false;
                    }
                }
                catch (Exception)
                {
                    //just ignore
                }
            #endregion
            }

            // Stays true when the preference was not the suggested model, or when the sizing block
            // threw before either check set it to false.
            return showRecommendation;
        }

    }
}
