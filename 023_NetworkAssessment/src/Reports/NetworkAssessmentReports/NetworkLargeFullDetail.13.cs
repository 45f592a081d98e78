/*
 * Builds one five-column row of a Word table for a single scanned computer and fills it from the
 * computer record, the assessment database and a list of product keys. The first four cells hold
 * the name, OS, processor and memory. The fifth cell collects a long series of labelled sections
 * in a fixed order, and each section is written only when its source data is present. A local flag
 * records whether any of the flag-setting sections wrote to that cell; if none did, an empty
 * paragraph is appended at the end. Any exception is caught and printed to the console, so a
 * failure partway through leaves the row holding only what had been added up to that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// Appends one detail row for a computer to the given table. computerName goes in the first
        /// cell rather than a field of computer. productSerialList supplies the extra license keys,
        /// and data is queried for listening ports and endpoint security products. savedServices is
        /// passed on unchanged to the endpoint-software query. reportStyle formats dates and log
        /// lines in the computer's time zone. The method returns nothing and reports failure only
        /// through the console, so the caller cannot tell whether the row was fully populated.
        /// </summary>
        public static void AddDetailedComputerTableRow(string computerName,
            Computer computer,
            List<ProductSerialKey> productSerialList,
            Independentsoft.Office.Word.Tables.Table table,
            SQLite.Data.AssessmentData data,
            int row,
            string[] savedServices,
            style.IReportStyle reportStyle)
        {
            // Everything is wrapped in one catch-all block. An exception in any section, such as a
            // null string property being trimmed, stops all later sections for this computer. The
            // row stays in the table with whatever it already held, and the caller keeps running.
            try
            {
                // Column widths are given as percentages of the table width. They sum to 11 + 14 +
                // 10 + 6 + 59 = 100, and the last column is the widest because it holds all the
                // detail sections. If you change one value, change another so the total stays at
                // 100.
                int[] cellWidthBasedOnPercentOfTotal = {
                    11,
                    14,
                    10,
                    6,
                    59};
                // Each of the five cells is built the same way: a percent width taken from the
                // array by index, plus FitText set to true. The index order matches the later
                // assignments of name, OS, processor, memory and details.
                var cell1 = new Independentsoft.Office.Word.Tables.Cell
                {
                    Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidthBasedOnPercentOfTotal[0]),
                    FitText = Independentsoft.Office.ExtendedBoolean.True,
                };
                var cell2 = new Independentsoft.Office.Word.Tables.Cell
                {
                    Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidthBasedOnPercentOfTotal[1]),
                    FitText = Independentsoft.Office.ExtendedBoolean.True,
                };
                var cell3 = new Independentsoft.Office.Word.Tables.Cell
                {
                    Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidthBasedOnPercentOfTotal[2]),
                    FitText = Independentsoft.Office.ExtendedBoolean.True,
                };
                var cell4 = new Independentsoft.Office.Word.Tables.Cell
                {
                    Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidthBasedOnPercentOfTotal[3]),
                    FitText = Independentsoft.Office.ExtendedBoolean.True,
                };
                var cell5 = new Independentsoft.Office.Word.Tables.Cell
                {
                    Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, cellWidthBasedOnPercentOfTotal[4]),
                    FitText = Independentsoft.Office.ExtendedBoolean.True,
                };
                // The row is built from the five cells in left-to-right order. It is handed to the
                // table before any paragraphs exist, and the cells are filled afterwards through
                // the cell1 to cell5 variables.
                var oRow = new Independentsoft.Office.Word.Tables.Row(new[] { cell1, cell2, cell3, cell4, cell5 });

                // The row is added to the table at this point, ahead of all content. Because of
                // this ordering, an exception thrown later still leaves a row in the table, partly
                // filled or empty.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, oRow, 1);

                // The first column shows the computerName argument, not a property of the computer
                // object. Like the other summary cells, it uses the "tabletext" style with centred
                // alignment.
                var companyParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computerName,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    false,
                    false,
                    false,
                    "tabletext");

                // The OS column takes osBestValue directly and does not check it for emptiness
                // first.
                var osParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.osBestValue,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    false,
                    false,
                    false,
                    "tabletext");

                // The processor text starts as Cpu and is replaced by ProcessorName whenever
                // ProcessorName is neither null nor empty. For example, a non-empty ProcessorName
                // always wins, and Cpu is shown only as a fallback.
                var cpu = computer.Cpu;
                if (!string.IsNullOrEmpty(computer.ProcessorName))
                    cpu = computer.ProcessorName;

                var cpuParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(cpu,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    false,
                    false,
                    false,
                    "tabletext");

                // The memory text stays empty when Ram is exactly "0" or exactly "", so an unknown
                // size shows as a blank cell instead of "0 MB".
                string ram = "";
                if (computer.Ram != "0" && computer.Ram != "")
                {
                    ram = computer.Ram;
                    // The " MB" unit is appended only when the trimmed value has content. For
                    // example, "4096" becomes "4096 MB", while a whitespace-only Ram passes the
                    // earlier check but is shown as-is with no unit.
                    if (ram.Trim().Length > 0)
                        ram += " MB";
                }

                var memoryParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(ram,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    false,
                    false,
                    false,
                    "tabletext");

                // Each summary paragraph goes into its own column cell. The cells were already
                // attached to the row, so they are filled in place.
                cell1.Add(companyParagraph);
                cell2.Add(osParagraph);
                cell3.Add(cpuParagraph);
                cell4.Add(memoryParagraph);

                // This flag is set by most of the fifth-column sections and checked at the very
                // end. When no section that sets it has written anything, an empty paragraph is
                // added so the cell still contains a paragraph, which a Word table cell needs.
                bool somethingAdded = false;
                // Text sections are treated as absent when they trim to empty, so whitespace-only
                // values produce no heading. The system event log comes first, with a bold label
                // followed by lines formatted by the shared helper.
                if (computer.SystemEventLog.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S281", "Last 5 System Error Msgs") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    // The raw log text and the computer's time zone are passed to
                    // NetworkLargeFullDetail2, which adds the individual log lines to the fifth
                    // cell after the heading just written.
                    NetworkLargeFullDetail2.AddComputerSummaryLogLinesToCell(computer.SystemEventLog,
                        computer.TimeZone,
                        reportStyle,
                        cell5);

                    somethingAdded = true;
                }

                // The application event log uses the same heading-then-helper pattern as the
                // system log, with its own label.
                if (computer.ApplicationEventLog.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S282", "Last 5 Application Error Msgs") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    NetworkLargeFullDetail2.AddComputerSummaryLogLinesToCell(computer.ApplicationEventLog,
                        computer.TimeZone,
                        reportStyle,
                        cell5);

                    somethingAdded = true;
                }

                // Scheduled tasks reuse the log-line helper with the same time zone, so they are
                // rendered the same way as the event log entries.
                if (computer.ScheduledTasks.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S283", "Scheduled Tasks") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    NetworkLargeFullDetail2.AddComputerSummaryLogLinesToCell(computer.ScheduledTasks,
                        computer.TimeZone,
                        reportStyle,
                        cell5);

                    somethingAdded = true;
                }

                // IpAddresses is split on commas, and each address is queried in turn. The loop
                // stops at the first address that returns at least one listening port, so later
                // addresses are never queried. An empty IpAddresses still yields a single empty
                // string, and that string is passed to the query.
                var ipAddresses = computer.IpAddresses.Split(',');
                // The list is initialised empty so the later Count check works even before any
                // query result is assigned. After the loop it holds either the first non-empty
                // result or the result from the last address tried.
                var ports = new List<Port>();
                foreach (var ipAddress in ipAddresses)
                {
                    ports = data.GetListeningPortsForComputerByIp(ipAddress);
                    if (ports.Count > 0)
                    {
                        break;
                    }
                }

                // The "Remote Listening Ports" heading is written whenever any port was found, and
                // the flag is set even if every port turns out to have an empty description.
                if (ports.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S59", "Remote Listening Ports") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var port in ports)
                    {
                        // Each port starts with a default-coloured run, and insecure ports swap it
                        // for a red one. Whichever run remains is the one that receives the
                        // description text.
                        var run = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor("",
                            false,
                            false,
                            false,
                            "");

                        if (port.IsInsecure())
                            run = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor("",
                                false,
                                false,
                                false,
                                "red");

                        // A port whose description is empty produces no paragraph at all. Such
                        // ports are silently left out of the list under the heading.
                        if (port.GetDescription() != string.Empty)
                        {
                            var text = port.GetDescription();
                            run.AddText(text);
                            var myPara = new Independentsoft.Office.Word.Paragraph();
                            myPara.Add(run);

                            cell5.Add(myPara);
                        }
                    }
                    somethingAdded = true;
                }

                // Disk lines follow, one per entry in Disks. Avail and Total are parsed as doubles
                // for the colour test, but the text shows the original strings.
                if (computer.Disks.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S284", "Disk Capacity") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var disk in computer.Disks)
                    {
                        var avail = Convert.ToDouble(disk.Avail);
                        var total = Convert.ToDouble(disk.Total);
                        var percent = 100f - (avail / total) * 100f;
                        // A line reads drive, total GB, free GB, then the used share computed by
                        // Utility.GetPercentString from used (total minus free) over total. For
                        // example, Total "100" and Avail "3" give 97 used out of 100.
                        var text = disk.Drive + "   " + disk.Total + " GB, " + disk.Avail + " " + IL8NHelper._getstring("Full Detail Report", "S286", "GB free") + ", " + Utility.GetPercentString(total - avail, total) + " " + IL8NHelper._getstring("Full Detail Report", "S339", "used");
                        var run = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor("",
                            false,
                            false,
                            false,
                            "black");

                        // A disk is shown in red only when both limits are met: under 5 GB free
                        // and under 5 percent free. For example, 3 GB free of 100 (3 percent) is
                        // red. 3 GB free of 50 (6 percent) stays black, and so does 8 GB free of
                        // 200 (4 percent).
                        if (avail < 5 && avail / total < 0.05)
                        {
                            run = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor("",
                                false,
                                false,
                                false,
                                "red");
                        }

                        // The text goes into whichever run was chosen. Each disk gets its own
                        // paragraph in the fifth cell.
                        run.AddText(text);
                        var myPara = new Independentsoft.Office.Word.Paragraph();
                        myPara.Add(run);
                        cell5.Add(myPara);
                    }

                    somethingAdded = true;
                }

                // Service tag, CPU count, core count and Windows key each follow the same pattern:
                // a bold label, then the raw value as a plain paragraph. They are written only
                // when the trimmed value is non-empty.
                if (computer.ServiceTag.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S287", "Service Tag") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.ServiceTag,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext");

                    cell5.Add(obj);

                    somethingAdded = true;
                }

                if (computer.CpuCount.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S288", "CPU Count") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.CpuCount,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext");

                    cell5.Add(obj);

                    somethingAdded = true;
                }

                if (computer.CpuCoreCount.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S289", "CPU Core Count") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.CpuCoreCount,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext");

                    cell5.Add(obj);

                    somethingAdded = true;
                }

                // The Windows key is printed exactly as stored on the computer record, with no
                // masking.
                if (computer.WindowsKey.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S290", "Windows Key") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.WindowsKey,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext");

                    cell5.Add(obj);

                    somethingAdded = true;
                }

                // Extra license keys come from the caller's list rather than the computer object.
                // The heading appears once, followed by one line per entry.
                if (productSerialList.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S456", "Other License Keys") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var productSerial in productSerialList)
                    {
                        // Each line is the product name, a tab, then the serial. A non-empty key
                        // is appended in parentheses. For example, name "X", serial "S" and key
                        // "K" give "X<tab>S (K)", and an empty key leaves just "X<tab>S".
                        var txt = productSerial.productName + "\t" + productSerial.serial;

                        if (productSerial.key != "")
                            txt += " (" + productSerial.key + ")";

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(txt,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);
                    }

                    somethingAdded = true;
                }

                // Make and model is shown as written. The same string is also checked in the
                // memory-bank section to decide whether the machine is virtual.
                if (computer.MakeModel.Trim().Length > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S291", "Make and Model") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.MakeModel,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext");

                    cell5.Add(obj);

                    somethingAdded = true;
                }

                // Memory banks are listed one per line. On a machine whose make/model contains
                // "virtual" (case-insensitive, via ToLower), free banks are counted instead and
                // summarised once after the loop.
                if (computer.MemoryBanks.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S292", "Memory Banks") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    var isVirtual = false;
                    if (computer.MakeModel.ToLower().Contains("virtual"))
                    {
                        isVirtual = true;
                    }

                    // This count holds the free banks skipped on a virtual machine. It stays zero
                    // on physical machines, because the skip branch needs isVirtual to be true.
                    int virtualTotal = 0;
                    foreach (var memoryBank in computer.MemoryBanks)
                    {
                        // The per-bank try/catch means a bank that fails, for example because
                        // Available cannot be converted to a boolean, is skipped on its own. The
                        // remaining banks are still listed.
                        try
                        {
                            var avail = Convert.ToBoolean(memoryBank.Available);
                            // On a virtual machine, a free bank is counted and not printed, so a
                            // VM with many empty slots does not get one "<slot available>" line
                            // per slot.
                            if (avail && isVirtual)
                            {
                                virtualTotal++;
                                continue;
                            }

                            string text = string.Empty;
                            // A free bank on a physical machine shows the localised "<slot
                            // available>" text. An occupied bank shows "Name :
                            // Form-Detail-Size-Speed MHz".
                            if (avail)
                            {
                                text = IL8NHelper._getstring("Full Detail Report", "S293", "<slot available>");
                            }
                            else
                            {
                                text = memoryBank.Name + " : " +
                                       memoryBank.Form + "-" +
                                       memoryBank.Detail + "-" +
                                       memoryBank.Size + "-" + memoryBank.Speed + " MHz";
                            }

                            var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                false,
                                false,
                                false,
                                "tabletext");

                            cell5.Add(slot);

                        }
                        catch
                        {
                        }
                    }
                    // The summary appears only for virtual machines that had at least one skipped
                    // free bank. A count of 1 uses the singular form, and any larger count uses
                    // the plural. For example, 3 skipped banks give "Additional 3 virtual memory
                    // slots".
                    if (isVirtual && virtualTotal > 0)
                    {
                        string memSlots = "";
                        if (virtualTotal == 1)
                        {
                            memSlots = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " 1 " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slot");
                        }
                        else
                        {
                            memSlots = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " " + virtualTotal.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slots");
                        }

                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(
                            memSlots,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            true,
                            false,
                            "tabletext"));
                    }
                }

                // Individual CPU entries are listed as "Name : Tag-Cores" under a single heading,
                // one paragraph per entry.
                if (computer.Cpus.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S294", "CPUs") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var cpuItem in computer.Cpus)
                    {
                        var text = cpuItem.Name + " : " +
                                   cpuItem.Tag + "-" +
                                   cpuItem.Cores;

                        var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(slot);
                    }
                }


                // System slots are listed as "Name : Slot-Usage-Status" under a single heading.
                if (computer.SystemSlots.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S295", "System Slots") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var systemSlot in computer.SystemSlots)
                    {
                        var text = systemSlot.Name + " : " +
                                   systemSlot.Slot + "-" +
                                   systemSlot.Usage + "-" +
                                   systemSlot.Status;

                        var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(slot);
                    }
                }

                // Windows NIC entries are listed as "MacAddress :
                // IpAddresses-ServiceName-Caption", one per adapter. The addresses come from each
                // NIC, not from the computer-level IpAddresses used for the port query.
                if (computer.Nics.Count > 0)
                {
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S296", "NICs") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    foreach (var nic in computer.Nics)
                    {
                        var text = nic.MacAddress + " : " +
                                   nic.IpAddresses + "-" +
                                   nic.ServiceName + "-" +
                                   nic.Caption;

                        var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(slot);
                    }
                }

                // The OS block runs only when Os is set. Inside it, each property gets a bold
                // label and its value, and is skipped when it trims to empty.
                if (computer.Os != null)
                {
                    if (computer.Os.Dep.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S297", "DEP") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.Dep,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.Manufacturer.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S298", "OS Manufacturer") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.Manufacturer,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.OsVersion.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S299", "OS Version") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.OsVersion,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.Caption.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S300", "OS Caption") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.Caption,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.OsArchitecture.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S448", "OS Architecture") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.OsArchitecture,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.VirtualMemory.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S301", "OS Virtual Memory") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.VirtualMemory,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.SystemDir.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S302", "OS System Directory") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.SystemDir,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.WindowsDir.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S303", "OS Windows Directory") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.WindowsDir,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    // The install date is the only OS value that is reformatted before display. It
                    // goes through reportStyle together with the computer's time zone instead of
                    // being printed raw.
                    if (computer.Os.InstallDate.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S168", "OS Install Date") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj =
                            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(computer.Os.InstallDate, computer.TimeZone),
                                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                false,
                                false,
                                false,
                                "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }

                    if (computer.Os.PaeEnabled.Trim().Length > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S449", "PAE Enabled") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        var obj = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computer.Os.PaeEnabled,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            false,
                            false,
                            false,
                            "tabletext");

                        cell5.Add(obj);

                        somethingAdded = true;
                    }
                }

                // These four lists start empty and are filled by reference by the
                // endpoint-software query. allServices is filled as well, but this method reads
                // only the first three.
                var antivirusList = new List<SecurityCenter>();
                var antispywareList = new List<SecurityCenter>();
                var firewallSolutionsList = new List<SecurityCenter>();
                var allServices = new List<SecurityCenter>();

                data.GetEndpointSoftware(computer.Id,
                    ref antivirusList,
                    ref antispywareList,
                    ref firewallSolutionsList,
                    ref allServices,
                    savedServices);

                // Each list is reduced to one display string by GetSecurityProductDetails. The
                // text "N/A" is the value the next check treats as "nothing to report".
                var avActive = GetSecurityProductDetails(antivirusList);
                var asActive = GetSecurityProductDetails(antispywareList);
                var fwActive = GetSecurityProductDetails(firewallSolutionsList);

                // The three security lines are written together or not at all. They appear when at
                // least one of the three results differs from "N/A", and any of the three that is
                // "N/A" is still printed as-is.
                if (avActive != "N/A" || asActive != "N/A" || fwActive != "N/A")
                {
                    AddComputerDetailItem(cell5, IL8NHelper._getstring("Full Detail Report", "S306", "Active Anti-virus") + ": ", avActive);
                    AddComputerDetailItem(cell5, IL8NHelper._getstring("Full Detail Report", "S307", "Active Anti-spyware") + ": ", asActive);
                    AddComputerDetailItem(cell5, IL8NHelper._getstring("Full Detail Report", "S308", "Active Firewall") + ": ", fwActive);
                }

                // Mac-specific details are printed only when macComputer is set. They are grouped
                // under hardware, software, power-on self-test and firewall subheadings. Each
                // field is indented with three spaces and written even when its value is empty.
                if (computer.macComputer != null)
                {
                    var mac = computer.macComputer;

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S309", "Mac OS Specific") + ":",
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        true,
                        true,
                        false,
                        "tabletext"));

                    // Subheadings inside the Mac block use a different flag pattern from the main
                    // section headings, so they are not styled like a top-level label.
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S310", "Hardware Overview"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        true,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S311", "Model Name") + ": " + mac.hardware.modelName,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S312", "Model Identifier") + ": " + mac.hardware.modelIdentifier,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S313", "Processor Name") + ": " + mac.hardware.processorName,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S450", "Processor Speed") + ": " + mac.hardware.processorSpeed,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S314", "Number Of Processors") + ": " + mac.hardware.numberOfProcessors,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S451", "Total Number Of Cores") + ": " + mac.hardware.totalNumberOfCores,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S315", "L2 Cache") + ": " + mac.hardware.l2Cach,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S316", "Memory") + ": " + mac.hardware.memory,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S317", "Bus Speed") + ": " + mac.hardware.busSpeed,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S318", "Boot ROM Version") + ": " + mac.hardware.bootROMVersion,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S319", "SMC Version (system)") + ": " + mac.hardware.smcVersion,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S320", "Serial Number (system)") + ": " + mac.hardware.serialNumber,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S321", "Hardware UUID") + ": " + mac.hardware.hardwareUUID,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));


                    // The software overview fields come from mac.software, in the same indented
                    // label-and-value form as the hardware fields.
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S322", "Software Overview"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        true,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S323", "System Version") + ": " + mac.software.systemVersion,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S324", "Kernel Version") + ": " + mac.software.kernelVersion,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S325", "Boot Volume") + ": " + mac.software.bootVolume,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S326", "Boot Mode") + ": " + mac.software.bootMode,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S327", "Secure Virtual Memory") + ": " + mac.software.secureVirtualMemory,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S328", "64-bit Kernel and Extensions") + ": " + mac.software.sixtyFourBitKernelAndExtensions,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    // The power-on self-test results come from mac.diagnostics and show the last
                    // run and its result.
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S329", "Power On Self-Test"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        true,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S330", "Last Run") + ": " + mac.diagnostics.lastRun,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S331", "Result") + ": " + mac.diagnostics.result,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    // The firewall settings come from mac.firewall. This block ends the Mac
                    // section and does not change the somethingAdded flag.
                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S332", "Firewall Settings"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        true,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S333", "Mode") + ": " + mac.firewall.mode,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S334", "Firewall Logging") + ": " + mac.firewall.firewallLogging,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));

                    cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("   " + IL8NHelper._getstring("Full Detail Report", "S335", "Stealth Mode") + ": " + mac.firewall.stealthMode,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                        false,
                        false,
                        false,
                        "tabletext"));
                }

                // The Linux block is independent of the Mac block. A computer carrying both
                // records would get both sections, in the order Mac then Linux.
                if (computer.linuxComputer != null)
                {
                    var linux = computer.linuxComputer;

                    if (linux.memoryBanks.Count > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S292", "Memory Banks") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false,
                            "tabletext"));

                        // The Linux memory banks repeat the Windows memory-bank logic, including
                        // the "virtual" test on the computer-level MakeModel. Here available is
                        // read directly as a boolean instead of being converted.
                        var isVirtual = false;
                        if (computer.MakeModel.ToLower().Contains("virtual"))
                        {
                            isVirtual = true;
                        }

                        int virtualTotal = 0;
                        foreach (var memoryBank in linux.memoryBanks)
                        {
                            try
                            {
                                if (memoryBank.available && isVirtual)
                                {
                                    virtualTotal++;
                                    continue;
                                }

                                string text = string.Empty;
                                if (memoryBank.available)
                                {
                                    text = IL8NHelper._getstring("Full Detail Report", "S293", "<slot available>");
                                }
                                else
                                {
                                    // An occupied Linux bank is shown as just "name : size",
                                    // because the Linux record provides fewer fields than the
                                    // Windows memory bank.
                                    text = memoryBank.name + " : " + memoryBank.size;
                                }

                                var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                    false,
                                    false,
                                    false,
                                    "tabletext");

                                cell5.Add(slot);
                            }
                            catch
                            {
                            }
                        }
                        if (isVirtual && virtualTotal > 0)
                        {
                            string memSlots = "";
                            if (virtualTotal == 1)
                            {
                                memSlots = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " 1 " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slot");
                            }
                            else
                            {
                                memSlots = IL8NHelper._getstring("Full Detail Report", "S476", "Additional") + " " + virtualTotal.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S477", "virtual memory slots");
                            }

                            cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(
                                memSlots,
                                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                false,
                                true,
                                false,
                                "tabletext"));
                        }
                    }

                    // Linux NICs are listed as "mac : ip/netmask-name" under a single heading.
                    if (linux.nics.Count > 0)
                    {
                        cell5.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S296", "NICs") + ":",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                            true,
                            true,
                            false));

                        foreach (var nic in linux.nics)
                        {
                            // The interface named "lo" (the Linux loopback device) is skipped, so
                            // only real network interfaces are listed.
                            if (nic.name == "lo")
                                continue;

                            var text = nic.macAddress + " : " +
                                       nic.ip + "/" + nic.netmask + "-" +
                                       nic.name;

                            var slot = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(text,
                                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                false,
                                false,
                                false,
                                "tabletext");

                            cell5.Add(slot);
                        }
                    }

                    // fwActive is reset here, replacing any value from the earlier security
                    // summary. Each firewall whose enabled text equals "true" in any letter case
                    // overwrites it, so when several are enabled, only the last one in the list is
                    // shown.
                    fwActive = "";
                    foreach (var fw in linux.firewalls)
                    {
                        if (fw.enabled.ToLower() == "true")
                        {
                            fwActive = fw.name + " " + fw.version;
                        }
                    }

                    // The Linux firewall line is added only when an enabled firewall was found. It
                    // can therefore appear in addition to the "Active Firewall" line written by
                    // the earlier security summary.
                    if (fwActive != "")
                    {
                        AddComputerDetailItem(cell5, IL8NHelper._getstring("Full Detail Report", "S308", "Active Firewall") + ": ", fwActive);
                    }
                }

                // This is the final check on the flag. If no section that sets the flag wrote
                // anything, an empty paragraph is added so the fifth cell is never left without a
                // paragraph.
                if (!somethingAdded)
                    cell5.Add(new Independentsoft.Office.Word.Paragraph());
            }
            catch (Exception e)
            {
                // Failures are only written to the console, not rethrown, so the report keeps
                // building with this row as it stood when the exception occurred.
                Console.WriteLine(e.ToString());
            }
        }
    }
}
