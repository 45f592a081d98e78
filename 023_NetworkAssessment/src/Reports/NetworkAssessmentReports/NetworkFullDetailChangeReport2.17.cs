/*
 * Builds one Word table that compares a current assessment with an older one, computer by
 * computer, and keeps only the machines where something differs. For each domain of the current
 * assessment, the method finds the equal domain and computer in the old assessment through list
 * equality. It then fills five cells: a domain-qualified name, O/S, CPU and RAM columns that show
 * Current/Previous pairs on change, and an Analysis cell that gathers scheduled tasks, listening
 * ports, disks, hardware lists, keys and OS details. Computers without a domain get a second,
 * near-identical pass under domain id -1. A per-row addRow flag decides whether each finished row
 * enters the table, and the table reaches the document only when it holds rows beyond the header.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Formatting;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Writes the detailed server change table into assessmentDoc, with networkAssessment as
        /// the current data and oldNetworkAssessment as the baseline. Domains, computers and
        /// listening ports are fetched from each assessment separately. DiffStatus values on ports,
        /// disks, memory banks, CPUs, system slots and NICs are only read here, never set, so they
        /// must already be filled when this runs. pcm is used only at the very end, when the
        /// finished table is placed into the document.
        /// </summary>
        public static void AddDetailedServerTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            // Paired with the "End" trace at the bottom. The method has no early return between
            // them, so both traces fire unless an exception escapes from one of the many lookups
            // or conversions in between.
            Profiler.Trace("Start");

            // The table is created with the modernization table type, and that same type is passed
            // to the header and row helpers later. The -1 arguments are repeated unchanged in
            // those calls, so all parts of the table get the same settings.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Relative spans for Computer Name, O/S, CPU, RAM and Analysis, in that order. They
            // total 100, and the Analysis column gets the largest share (50) because it collects
            // most of the text. Keep this array and headerarray at the same length if a column is
            // added or removed.
            int[] spanarray = new int[] { 20, 10, 10, 10, 50 };
            Paragraph[] headerarray = new Paragraph[5];
            // Header labels are mixed. Computer Name (S59) and Analysis (S106) are looked up
            // through IL8NHelper with the class's category, while "O/S", "CPU" and "RAM" are fixed
            // text and stay the same in every language.
            headerarray[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"),
                HorizontalAlignmentType.Center, true, false, false);
            headerarray[1] = OfficeWordAPIUtil.CreateParagraph("O/S", HorizontalAlignmentType.Center, true, false, false);
            headerarray[2] = OfficeWordAPIUtil.CreateParagraph("CPU", HorizontalAlignmentType.Center, true, false, false);
            headerarray[3] = OfficeWordAPIUtil.CreateParagraph("RAM", HorizontalAlignmentType.Center, true, false, false);
            headerarray[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "Analysis"),
                HorizontalAlignmentType.Center, true, false, false);
            // The header row is attached to the table here, before any data row. The final
            // table.Content.Count > 1 test relies on this: a single element means only the header
            // is present.
            ReportModernUtil.CreateHeaderRowReportModernization(headerarray, spanarray, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            // Both domain lists are fetched once per call. Old domains are matched to current ones
            // later with List.IndexOf, which uses SqlDomain's equality, so a domain that exists
            // only in the old assessment is never visited by this loop.
            List<SqlDomain> domains = networkAssessment.GetDomains();
            List<SqlDomain> oldDomains = oldNetworkAssessment.GetDomains();
            List<Computer> compList;
            List<Computer> oldCompList;
            SqlDomain oldDomain;
            Computer oldComp;
            // Outer pass over current domains. Each domain contributes zero or more rows, and rows
            // appear grouped by domain in the order GetDomains returns them.
            foreach (SqlDomain domain in domains)
            {
                // Both matches are reset for each domain, so neither an old domain nor an old
                // computer from the previous iteration can carry over into a domain that has no
                // counterpart.
                oldDomain = null;
                oldComp = null;
                // IndexOf runs twice, once to test and once to fetch. If the equal domain sits at
                // index 2, oldDomain becomes oldDomains[2]. A domain with no equal entry leaves
                // oldDomain null, which later forces every computer in it to be unmatched.
                if (oldDomains.IndexOf(domain) >= 0)
                {
                    oldDomain = oldDomains[oldDomains.IndexOf(domain)];
                }

                // Computers come from the values of the cached per-domain collection keyed by
                // domain.id, and are copied into a List so they can be sorted and searched with
                // IndexOf.
                compList = networkAssessment.GetSortedComputersDataForDomainWithCache(domain.id).Values.ToList<Computer>();
                // Starts as an empty list so the IndexOf search below always has something to
                // search, even when the domain had no old counterpart.
                oldCompList = new List<Computer>();
                if (oldDomain != null)
                {
                    // Old computers are loaded with oldDomain.id rather than domain.id, so the
                    // lookup follows the old assessment's own identifier for the matched domain.
                    oldCompList = oldNetworkAssessment.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList<Computer>();
                }
                // Sort uses Computer's default comparer and fixes the row order within each
                // domain. The sort happens after loading, so the order the cache returns does not
                // matter.
                compList.Sort();
                for (int i = 0; i < compList.Count; i++)
                {
                    // comp is the current-side computer for this row. Every value in the row comes
                    // from it, and the old side is only used for comparison.
                    Computer comp = compList[i];
                    // Computers are paired through IndexOf, so matching depends on Computer's
                    // equality. The oldDomain check keeps computers in an unmatched domain from
                    // pairing. With no match, oldComp is null: most blocks below then show only
                    // current values or nothing, and only Added entries can keep the row.
                    if (oldDomain != null && (oldCompList.IndexOf(comp) >= 0))
                    {
                        oldComp = oldCompList[oldCompList.IndexOf(comp)];
                    }
                    else
                    {
                        oldComp = null;
                    }
                    // The row is fully built before it is decided whether to keep it. addRow
                    // starts false, and any block that finds a changed value or an Added, Deleted
                    // or Changed entry sets it to true.
                    Row row = new Row();
                    bool addRow = false;
                    Cell compCell = new Cell();
                    // Name cell joins the domain and computer names with a backslash. For example,
                    // domain "CORP" and computer "WS01" give "CORP\WS01".
                    compCell.Add(OfficeWordAPIUtil.CreateParagraph(domain.Name + "\\" + comp.Name, HorizontalAlignmentType.Center, false, false, false));
                    Cell osCell = new Cell();
                    // The O/S column compares osBestValue. If a matched computer's value went from
                    // A to B, the cell holds "Current: B" and then "Previous: A" as separate
                    // paragraphs. In every other case, including an unmatched computer, the cell
                    // holds a single space.
                    string curBestOS = comp.OperatingSystems;
                    string prevBestOS = string.Empty;
                    if(oldComp != null && oldComp.osBestValue != comp.osBestValue)
                    {
                        curBestOS = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.osBestValue;
                        prevBestOS = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.osBestValue;
                        addRow = true;
                    }
                    else
                    {
                        curBestOS = " ";
                    }
                    // The first paragraph is always written so the cell is never empty. The second
                    // is added only when prevBestOS was filled, which happens only in the changed
                    // case.
                    osCell.Add(OfficeWordAPIUtil.CreateParagraph(curBestOS, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevBestOS))
                        osCell.Add(OfficeWordAPIUtil.CreateParagraph(prevBestOS, HorizontalAlignmentType.Center, false, false, false));
                    Cell cpuCell = new Cell();
                    // The loop overwrites cpu on each pass, so only the last CPU's Name is kept. A
                    // machine with CPUs "X" and "Y" is compared as "Y", and a machine with no CPUs
                    // compares as an empty string.
                    string cpu = string.Empty;
                    foreach (Cpu cp in comp.Cpus)
                    {
                        cpu = cp.Name;
                    }
                    string curCPU = cpu;
                    string prevCPU = string.Empty;
                    // Without an old computer, curCPU keeps the raw current name, so unmatched
                    // machines show their CPU. Matched, unchanged machines show a single space
                    // instead. Only an actual difference sets addRow.
                    if (oldComp != null)
                    {
                        string oldCPU = string.Empty;
                        foreach (Cpu cp in oldComp.Cpus)
                        {
                            oldCPU = cp.Name;
                        }
                        // Plain string inequality in C# is ordinal and case-sensitive, so "Intel
                        // X" against "intel X" counts as a change and keeps the row.
                        if (cpu != oldCPU)
                        {
                            curCPU = IL8NHelper._getstring(category, "S107", "Current") + ": " + cpu;
                            prevCPU = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldCPU;
                            addRow = true;
                        }
                        else
                        {
                            curCPU = " ";
                        }
                    }
                    // As in the O/S cell, the current line is always written and the previous line
                    // follows as a separate paragraph only when it was filled.
                    cpuCell.Add(OfficeWordAPIUtil.CreateParagraph(curCPU, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevCPU))
                        cpuCell.Add(OfficeWordAPIUtil.CreateParagraph(prevCPU, HorizontalAlignmentType.Center, false, false, false));

                    Cell ramCell = new Cell();

                    // " MB" is appended only to a non-blank value, before the comparison. "8192"
                    // becomes "8192 MB", while "" stays "". Both sides get the same suffix, so the
                    // suffix alone can never create a difference.
                    string curRAM = comp.Ram;
                    if (curRAM.Trim().Length > 0)
                    {
                        curRAM += " MB";
                    }
                    string curRAMOut = curRAM;
                    string prevRAM = string.Empty;
                    // With no old computer, curRAMOut keeps the current value with its suffix, so
                    // unmatched machines show their RAM while matched, unchanged ones show a
                    // single space.
                    if (oldComp != null)
                    {
                        string oldRAM = oldComp.Ram;
                        if (oldRAM.Trim().Length > 0)
                        {
                            oldRAM += " MB";
                        }

                        // When RAM differs, the Previous line is built only if the old value is
                        // non-empty. RAM that appeared since the last scan shows just "Current:
                        // ...", and that is still enough to keep the row.
                        if (curRAM != oldRAM)
                        {
                            curRAMOut = IL8NHelper._getstring(category, "S107", "Current") + ": " + curRAM;
                            if (!string.IsNullOrEmpty(oldRAM))
                                prevRAM = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldRAM;
                            addRow = true;
                        }
                        else
                        {
                            curRAMOut = " ";
                        }
                    }
                    ramCell.Add(OfficeWordAPIUtil.CreateParagraph(curRAMOut, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevRAM))
                        ramCell.Add(OfficeWordAPIUtil.CreateParagraph(prevRAM, HorizontalAlignmentType.Center, false, false, false));

                    // The Analysis cell collects every other section in a fixed order. hasAnalysis
                    // records that at least one section ran, even one that wrote nothing visible;
                    // the fill step near the end uses it together with the cell's element count.
                    Cell analysisCell = new Cell();
                    bool hasAnalysis = false;
                    // Scheduled tasks are considered only when the current text is non-blank. The
                    // comparison trims both sides, so a difference only in leading or trailing
                    // whitespace does not count as a change.
                    if (comp.ScheduledTasks.Trim().Length > 0)
                    {
                        string curST = comp.ScheduledTasks;
                        string prevST = string.Empty;
                        if (oldComp != null)
                        {
                            if (comp.ScheduledTasks.Trim() != oldComp.ScheduledTasks.Trim())
                            {
                                curST =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.ScheduledTasks;
                                if (!string.IsNullOrEmpty(oldComp.ScheduledTasks))
                                    prevST =  IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.ScheduledTasks;
                                addRow = true;
                            }
                            else
                            {
                                curST = " ";
                            }
                        }
                        // The bold heading is added whenever this block runs. When the text is
                        // unchanged, curST is a single space, so the cell gets the heading
                        // followed by a blank line.
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S109", "Scheduled Tasks") + ":", HorizontalAlignmentType.Center, true, true, false));
                        // Text is split on "\n" and "\r\n" into one paragraph per line, so
                        // "a\r\nb" gives "a" and "b". StringSplitOptions.None keeps empty pieces,
                        // so a trailing newline adds an empty paragraph. The Current prefix lands
                        // only on the first line.
                        string[] lines = curST.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string line in lines)
                        {
                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                        }
                        // Previous lines follow all current lines in the same cell under the same
                        // heading, prefixed only on their first line with the S108 label.
                        if (!string.IsNullOrEmpty(prevST))
                        {
                            string[] prevlines = prevST.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string line in prevlines)
                            {
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                        hasAnalysis = true;
                    }

                    string[] ipAddresses = comp.IpAddresses.Split(new char[] { ',' });
                    // First pass only decides whether any current address has listening ports,
                    // stopping at the first non-empty list. Ports that exist only in the old
                    // assessment never open this section.
                    bool hasPorts = false;
                    foreach (string ipAddress in ipAddresses)
                    {
                        List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                        if (ports != null && ports.Count > 0)
                        {
                            hasPorts = true;
                            break;
                        }
                    }
                    if (hasPorts)
                    {
                        // hadPort is declared once per computer, outside the address loop. It
                        // records whether any address processed so far produced an Added or
                        // Deleted entry.
                        bool hadPort = false;
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Listening Ports") + ":", HorizontalAlignmentType.Center, true, true, false));
                        foreach (string ipAddress in ipAddresses)
                        {
                            // Each address is queried in both assessments. An address whose
                            // current list is null gets no paragraph at all, even if the old
                            // assessment still lists ports for it.
                            List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            List<Port> oldPorts = oldNetworkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            // Collects the runs of a single paragraph, one paragraph per address.
                            List<Run> runs = new List<Run>();
                            if (ports != null)
                            {
                                foreach (Port port in ports)
                                {
                                    // Insecure ports are drawn in red and all others in black. The
                                    // same rule applies to the deleted ports below, where
                                    // IsInsecure is asked of the old port.
                                    string color = "Black";
                                    if (port.IsInsecure())
                                    {
                                        color = "Red";
                                    }
                                    // Ports with an empty description are skipped whatever their
                                    // DiffStatus, so they never add text or set addRow.
                                    if (port.GetDescription() != string.Empty)
                                    {
                                        string portVal = port.GetDescription();
                                        // Only current ports marked Added are listed, and
                                        // unchanged ports are left out. The " [Added] " marker is
                                        // fixed text, while the Deleted marker below is looked up
                                        // with key S47.
                                        if (port.DiffStatus == Port.DiffStatusOptions.Added)
                                        {
                                            addRow = true;
                                            portVal += " [Added] ";
                                            // Every entry after the first gets a leading comma.
                                            // With port "80" added and "23" deleted, the runs read
                                            // "80 [Added] " then ", 23 [Deleted] ". runs.Count
                                            // also counts the extra runs from a multi-line
                                            // description.
                                            if (runs.Count > 0)
                                                portVal = ", " + portVal;
                                            // A description containing line breaks is split into
                                            // several runs in the same paragraph, so the breaks
                                            // themselves are dropped from the output.
                                            string[] portLines = portVal.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                            foreach (string line in portLines)
                                            {
                                                Run newRun = OfficeWordAPIUtil.CreateRunColor(line, false, false, false, color);
                                                runs.Add(newRun);
                                            }
                                            hadPort = true;
                                        }
                                    }
                                }
                                if (oldPorts != null)
                                {
                                    // Deleted ports are read from the old assessment's list for
                                    // the same address, because they no longer exist in the
                                    // current one.
                                    foreach (Port port in oldPorts)
                                    {
                                        string color = "Black";
                                        if (port.IsInsecure())
                                        {
                                            color = "Red";
                                        }
                                        if (port.GetDescription() != string.Empty)
                                        {
                                            string portVal = port.GetDescription();
                                            if (port.DiffStatus == Port.DiffStatusOptions.Deleted)
                                            {
                                                addRow = true;
                                                portVal += " [" + IL8NHelper._getstring(category, "S47", "Deleted") + "] ";
                                                if (runs.Count > 0)
                                                    portVal = ", " + portVal;
                                                string[] portLines = portVal.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                                foreach (string line in portLines)
                                                {
                                                    Run newRun = OfficeWordAPIUtil.CreateRunColor(line, false, false, false, color);
                                                    runs.Add(newRun);
                                                }
                                                hadPort = true;
                                            }
                                        }
                                    }
                                }
                                // The S51 "No Change" run is added only while no address of this
                                // computer has produced an entry yet. After the first address with
                                // a change, later addresses without changes get a paragraph with
                                // no runs.
                                if (!hadPort)
                                {
                                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "No Change"), false, false, false));
                                }

                                // Each address in this branch adds exactly one paragraph to the
                                // Analysis cell, built from the collected runs in order.
                                Paragraph para = new Paragraph();
                                foreach (Run r in runs)
                                {
                                    para.Add(r);
                                }
                                analysisCell.Add(para);
                            }
                        }
                        // The ports section ends with a one-space paragraph as a gap. It sets
                        // hasAnalysis but not addRow, so a computer whose ports have no Added or
                        // Deleted entries does not keep the row through this section.
                        hasAnalysis = true;
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    // The disk section requires at least one current disk, so a machine that lost
                    // all its disks shows no Deleted lines here. Deleted disks come first from the
                    // old computer, then Added and Changed disks from the current one. hasDisk
                    // limits the heading to one per cell.
                    if (comp.Disks.Count > 0)
                    {
                        bool hasDisk = false;
                        if (oldComp != null)
                        {
                            foreach (Disk oldDisk in oldComp.Disks)
                            {
                                if (oldDisk.DiffStatus == Disk.DiffStatusOptions.Deleted)
                                {
                                    if (!hasDisk)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hasDisk = true;
                                    }
                                    addRow = true;
                                    // Used percentage is 100 minus the free share. For example,
                                    // Avail 30 and Total 120 give 100 - 25 = 75% used.
                                    double val1 = Convert.ToDouble(oldDisk.Avail);
                                    double val2 = Convert.ToDouble(oldDisk.Total);
                                    double val3 = 100.0 - ((val1 / val2) * 100.0);
                                    // The line reads "[Deleted] <drive> <total> GB / <avail> GB
                                    // free / <pct>% used", with the percentage rounded to two
                                    // decimal places by Math.Round.
                                    string toAdd = "[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDisk.Drive + " " + oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() +
                                              "% " + IL8NHelper._getstring(category, "S112", "used");
                                    // Red needs both less than 5 free and less than 5% free. Avail
                                    // 3 of Total 100 (3%) is red. Avail 4 of Total 50 (8%) is not.
                                    // Avail 10 of Total 500 (2%) is not either, because 10 is not
                                    // below 5.
                                    if ((val1 < 5) && (val1 / val2) < (double).05)
                                    {
                                        // For red output, an empty centered paragraph is created
                                        // and the colored run is appended to it, so red lines keep
                                        // the same alignment as plain lines.
                                        Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                        Run banner = OfficeWordAPIUtil.CreateRunColor(toAdd, false, false, false, "Red");
                                        par.Add(banner);
                                        analysisCell.Add(par);
                                    }
                                    else
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(toAdd, HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    hasAnalysis = true;
                                }
                            }
                        }
                        // Added disks come only from the current computer, so they are listed and
                        // keep the row even for machines with no old match.
                        foreach (Disk disk in comp.Disks)
                        {
                            if (disk.DiffStatus == Disk.DiffStatusOptions.Added)
                            {
                                if (!hasDisk)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hasDisk = true;
                                }
                                addRow = true;
                                double val1 = Convert.ToDouble(disk.Avail);
                                double val2 = Convert.ToDouble(disk.Total);
                                double val3 = 100.0 - ((val1 / val2) * 100.0);
                                string toAdd = "[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + disk.Drive + " " + disk.Total + " GB / " + disk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() +
                                            "% " + IL8NHelper._getstring(category, "S112", "used");
                                if ((val1 < 5) && (val1 / val2) < (double).05)
                                {
                                    Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner = OfficeWordAPIUtil.CreateRunColor(toAdd, false, false, false, "Red");
                                    par.Add(banner);
                                    analysisCell.Add(par);
                                }
                                else
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(toAdd, HorizontalAlignmentType.Center, false, false, false));
                                }
                                hasAnalysis = true;
                            }
                        }
                        // Changed disks are listed last. Each one produces a Changed-Current line
                        // followed directly by a Changed-Previous line.
                        foreach (Disk disk in comp.Disks)
                        {
                            if (disk.DiffStatus == Disk.DiffStatusOptions.Changed) 
                            {
                                if (!hasDisk)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hasDisk = true;
                                }
                                addRow = true;
                                // The previous disk is taken from the old computer's list by
                                // equality with the current disk, so the pairing depends on how
                                // Disk defines equality.
                                Disk oldDisk = oldComp.Disks[oldComp.Disks.IndexOf(disk)];
                                double val1 = Convert.ToDouble(disk.Avail);
                                double val2 = Convert.ToDouble(disk.Total);
                                double val3 = 100.0 - ((val1 / val2) * 100.0);
                                // oldVal1 is the old used percentage, computed the same way. For
                                // example, old Avail 50 of Total 200 gives 75.
                                double oldVal1 = 100.0 - ((Convert.ToDouble(oldDisk.Avail) / Convert.ToDouble(oldDisk.Total)) * 100.0);
                                string current = "[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + disk.Drive + " " + disk.Total + " GB / " + disk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() +
                                                 "% " + IL8NHelper._getstring(category, "S112", "used");
                                string previous = "[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + oldDisk.Drive + " " + oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(oldVal1, 2).ToString() +
                                                  "% " + IL8NHelper._getstring(category, "S112", "used");
                                // The red test uses only the current values. When it passes, both
                                // the current and the previous line are drawn in red.
                                if ((val1 < 5) && (val1 / val2) < (double).05)
                                {
                                    Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner = OfficeWordAPIUtil.CreateRunColor(current, false, false, false, "Red");
                                    par.Add(banner);
                                    analysisCell.Add(par);
                                    Paragraph par2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner2 = OfficeWordAPIUtil.CreateRunColor(previous, false, false, false, "Red");
                                    par2.Add(banner2);
                                    analysisCell.Add(par2);
                                }
                                else
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(current, HorizontalAlignmentType.Center, false, false, false));
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(previous, HorizontalAlignmentType.Center, false, false, false));
                                }
                                hasAnalysis = true;
                            }
                        }
                    }
                    // Pattern shared with CPU count, core count, Windows key and make/model. With
                    // no old computer, the value is shown plainly. If it is unchanged, curST
                    // becomes a space and nothing is written. If it changed, "Current: X" and,
                    // when the old value is non-empty, ", Previous: Y" form one paragraph.
                    if (comp.ServiceTag.Trim().Length > 0)
                    {
                        string curST = comp.ServiceTag;
                        string prevST = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.ServiceTag.Trim() != comp.ServiceTag.Trim())
                            {
                                curST =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.ServiceTag;
                                // The Previous text starts with ", " because it shares a paragraph
                                // with the current value. The O/S, CPU and RAM columns instead put
                                // it in a separate paragraph.
                                if(!string.IsNullOrEmpty(oldComp.ServiceTag))
                                    prevST = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.ServiceTag;
                                addRow = true;
                            }
                            else
                            {
                                curST = " ";
                            }
                        }
                        // The label run is bold with the same flag pair as the section headings.
                        // The value runs are plain, and run3 is built even when it will not be
                        // used.
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S115", "Service Tag") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curST, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevST, false, false, false);
                        // A paragraph gets three runs when a previous value exists, two runs when
                        // only a non-blank current value exists, and no paragraph at all when the
                        // current value is a single space.
                        if (!string.IsNullOrEmpty(prevST))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curST.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        // hasAnalysis turns true even when nothing was written here. The
                        // element-count check near the end covers a cell left empty this way.
                        hasAnalysis = true;
                    }
                    // CPU count is compared as trimmed text, not as a number, so "4" and "04"
                    // count as a change and keep the row.
                    if (comp.CpuCount.Trim().Length > 0)
                    {
                        string curCpu = comp.CpuCount;
                        string prevCpu = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.CpuCount.Trim() != comp.CpuCount.Trim())
                            {
                                curCpu =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.CpuCount;
                                if(!string.IsNullOrEmpty(oldComp.CpuCount))
                                    prevCpu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.CpuCount;
                                addRow = true;
                            }
                            else
                            {
                                curCpu = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "CPU Count") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curCpu, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevCpu, false, false, false);
                        if (!string.IsNullOrEmpty(prevCpu))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curCpu.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // Core count reuses the names curCpu and prevCpu inside its own block scope,
                    // so these values are separate from the CPU count block above.
                    if (comp.CpuCoreCount.Trim().Length > 0)
                    {
                        string curCpu = comp.CpuCoreCount;
                        string prevCpu = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.CpuCoreCount.Trim() != comp.CpuCoreCount.Trim())
                            {
                                curCpu =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.CpuCoreCount;
                                if(!string.IsNullOrEmpty(oldComp.CpuCoreCount))
                                    prevCpu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.CpuCoreCount;
                                addRow = true;
                            }
                            else
                            {
                                curCpu = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "CPU Core Count") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curCpu, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevCpu, false, false, false);
                        if (!string.IsNullOrEmpty(prevCpu))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curCpu.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // The Windows key is shown in full and compared as trimmed text. An unmatched
                    // computer shows its current key with the bold label.
                    if (comp.WindowsKey.Trim().Length > 0)
                    {
                        string curWinKey = comp.WindowsKey;
                        string prevWinKey = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.WindowsKey.Trim() != comp.WindowsKey.Trim())
                            {
                                curWinKey =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.WindowsKey;
                                if(!string.IsNullOrEmpty(oldComp.WindowsKey))
                                    prevWinKey = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.WindowsKey;
                                addRow = true;
                            }
                            else
                            {
                                curWinKey = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S118", "Windows Key") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curWinKey, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevWinKey, false, false, false);
                        if (!string.IsNullOrEmpty(prevWinKey))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curWinKey.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // Make and model follows the same pattern. A value that changed from empty
                    // shows only the Current text, because the Previous part needs a non-empty old
                    // value.
                    if (comp.MakeModel.Trim().Length > 0)
                    {
                        string curModel = comp.MakeModel;
                        string prevModel = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.MakeModel.Trim() != comp.MakeModel.Trim())
                            {
                                curModel =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.MakeModel;
                                if(!string.IsNullOrEmpty(oldComp.MakeModel))
                                    prevModel = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.MakeModel;
                                addRow = true;
                            }
                            else
                            {
                                curModel = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S119", "Make and Model") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curModel, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevModel, false, false, false);
                        if (!string.IsNullOrEmpty(prevModel))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curModel.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // The memory-bank section needs at least one current bank. Deleted banks come
                    // from the old computer, then Added and Changed banks from the current one,
                    // all under a single heading controlled by hadDetail.
                    if (comp.MemoryBanks.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (MemoryBank oldDetail in oldComp.MemoryBanks)
                            {
                                if (oldDetail.DiffStatus == MemoryBank.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    // addRow is set before the try block, so a bank whose
                                    // conversion fails still keeps the row even if its own line is
                                    // never written.
                                    addRow = true;
                                    try
                                    {
                                        // Available goes through Convert.ToBoolean. A true value
                                        // shows the S121 slot-available text instead of bank
                                        // details. Otherwise the line is "[Deleted] name :
                                        // form-detail-size-speed MHz".
                                        bool available = Convert.ToBoolean(oldDetail.Available);
                                        if (available)
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                        else
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Form + "-" + oldDetail.Detail + "-" + oldDetail.Size + "-" + oldDetail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    catch (Exception e)
                                    {
                                        // Deleted banks log a conversion failure through
                                        // ReportLogger and continue. The Added and Changed loops
                                        // below catch the same failure without logging.
                                        ReportLogger.Log("Error adding column: " + e);
                                    }
                                   
                                }
                            }
                        }
                        foreach (MemoryBank detail in comp.MemoryBanks)
                        {
                            // Added banks are read from the current computer only, so they appear
                            // for unmatched machines too.
                            if (detail.DiffStatus == MemoryBank.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                try
                                {
                                    // Same conversion for an added bank. An exception here skips
                                    // only this bank's line, and the heading and addRow stay in
                                    // place.
                                    bool available = Convert.ToBoolean(detail.Available);
                                    if (available)
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S122", "[Added] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                    else
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Form + "-" + detail.Detail + "-" + detail.Size + "-" + detail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                }
                                catch (Exception ex)
                                {
                                    //Don't really care, it means were trying to show available when there isn't one listed so were done checking it.
                                }
                                
                            }
                        }
                        foreach (MemoryBank detail in comp.MemoryBanks)
                        {
                            if (detail.DiffStatus == MemoryBank.DiffStatusOptions.Changed)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                // The previous bank is looked up by equality only when an old
                                // computer exists. If no equal bank is found, oldDetail stays null
                                // and only the current line is written.
                                MemoryBank oldDetail = null;
                                if (oldComp != null)
                                {
                                    if (oldComp.MemoryBanks.IndexOf(detail) >= 0)
                                    {
                                        oldDetail = oldComp.MemoryBanks[oldComp.MemoryBanks.IndexOf(detail)];
                                    }
                                }
                                try
                                {
                                    // The current slot's availability decides which current line
                                    // is written. The previous line converts oldDetail.Available
                                    // separately, showing the fixed "<slot available>" text or the
                                    // old bank's details. If that second conversion throws, the
                                    // catch is reached after the current line was already added.
                                    bool available = Convert.ToBoolean(detail.Available);
                                    if (available)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                        if (oldDetail != null)
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    else
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + detail.Name + " : " + detail.Form + "-" + detail.Detail + "-" + detail.Size + "-" + detail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                        if (oldDetail != null)
                                        {
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + (Convert.ToBoolean(oldDetail.Available) ? "<slot available>" : oldDetail.Name + " : " + oldDetail.Form + "-" + oldDetail.Detail + "-" + oldDetail.Size + "-" + oldDetail.Speed + " MHz"), HorizontalAlignmentType.Center, false, false, false));
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    //Don't really care, it means were trying to show available when there isn't one listed so were done checking it.
                                }

                            }
                        }
                    }
                    // The CPU details list only Deleted and Added entries, each as name, tag and
                    // core count, under the fixed "CPUs:" heading. A CPU with status Changed
                    // produces no line in this section.
                    if (comp.Cpus.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (Cpu oldDetail in oldComp.Cpus)
                            {
                                // Deleted CPUs are taken from the old computer's list, because
                                // they are no longer present on the current one.
                                if (oldDetail.DiffStatus == Cpu.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Tag + "-" + oldDetail.Cores, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (Cpu detail in comp.Cpus)
                        {
                            if (detail.DiffStatus == Cpu.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Tag + "-" + detail.Cores, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }
                    // System slots use the same Deleted-then-Added pattern with name, slot, usage
                    // and status. hadDetail is a fresh variable in each section, so each section
                    // gets its own heading.
                    if (comp.SystemSlots.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (SystemSlot oldDetail in oldComp.SystemSlots)
                            {
                                if (oldDetail.DiffStatus == SystemSlot.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Slot + "-" + oldDetail.Usage + "-" + oldDetail.Status, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (SystemSlot detail in comp.SystemSlots)
                        {
                            if (detail.DiffStatus == SystemSlot.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Slot + "-" + detail.Usage + "-" + detail.Status, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }
                    // NICs are reported by MAC address, IP addresses, service name and caption.
                    // Again, only Added and Deleted statuses are shown, under the fixed "NICs:"
                    // heading.
                    if (comp.Nics.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (Nic oldDetail in oldComp.Nics)
                            {
                                if (oldDetail.DiffStatus == Nic.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.MacAddress + " : " + oldDetail.IpAddresses + "-" + oldDetail.ServiceName + "-" + oldDetail.Caption, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (Nic detail in comp.Nics)
                        {
                            if (detail.DiffStatus == Nic.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.MacAddress + " : " + detail.IpAddresses + "-" + detail.ServiceName + "-" + detail.Caption, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }

                    // OS details require an Os object on the current computer. Unlike the
                    // service-tag block, each value starts as a single space, so nothing is
                    // printed unless an old computer with an Os exists and the trimmed values
                    // differ. Unmatched computers add no OS-detail lines.
                    if (comp.Os != null)
                    {
                        if (comp.Os.Dep.Trim().Length > 0)
                        {
                            string curOS = " ";
                            string prevOS = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Dep.Trim() != comp.Os.Dep.Trim())
                                {
                                    curOS =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Dep;
                                    if(!string.IsNullOrEmpty(oldComp.Os.Dep))
                                        prevOS = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Dep;
                                    addRow = true;
                                }
                                else
                                {
                                    curOS = " ";
                                }
                            }
                            // The DEP label is fixed text, while the other OS-detail labels use
                            // keys S126 to S131.
                            var run1 = OfficeWordAPIUtil.CreateRun("DEP: ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curOS, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevOS, false, false, false);
                            if (!string.IsNullOrEmpty(prevOS))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curOS.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // Manufacturer follows the OS-detail pattern. Only a trimmed difference
                        // writes a paragraph and sets addRow.
                        if (comp.Os.Manufacturer.Trim().Length > 0)
                        {
                            string curManu = " ";
                            string prevManu = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Manufacturer.Trim() != comp.Os.Manufacturer.Trim())
                                {
                                    curManu =  IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Manufacturer;
                                    if(!string.IsNullOrEmpty(oldComp.Os.Manufacturer))
                                        prevManu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Manufacturer;
                                    addRow = true;
                                }
                                else
                                {
                                    curManu = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "OS Manufacturer") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curManu, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevManu, false, false, false);
                            if (!string.IsNullOrEmpty(prevManu))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curManu.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // OS version is compared as trimmed text. For example, "10.0.19045"
                        // against "10.0.22631" writes "Current: ..., Previous: ..." in one
                        // paragraph and keeps the row.
                        if (comp.Os.OsVersion.Trim().Length > 0)
                        {
                            string curVer = " ";
                            string prevVer = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.OsVersion.Trim() != comp.Os.OsVersion.Trim())
                                {
                                    curVer = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.OsVersion;
                                    if (!string.IsNullOrEmpty(oldComp.Os.OsVersion))
                                        prevVer = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.OsVersion;
                                    addRow = true;
                                }
                                else
                                {
                                    curVer = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S127", "OS Version") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curVer, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevVer, false, false, false);
                            if (!string.IsNullOrEmpty(prevVer))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curVer.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // The caption comparison is ordinal, so a change only in letter case still
                        // counts as a difference.
                        if (comp.Os.Caption.Trim().Length > 0)
                        {
                            string curCap = " ";
                            string prevCap = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Caption.Trim() != comp.Os.Caption.Trim())
                                {
                                    curCap = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Caption;
                                    if (!string.IsNullOrEmpty(oldComp.Os.Caption))
                                        prevCap = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Caption;
                                    addRow = true;
                                }
                                else
                                {
                                    curCap = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S128", "OS Caption") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curCap, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevCap, false, false, false);
                            if (!string.IsNullOrEmpty(prevCap))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curCap.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // Virtual memory is compared as text with no unit handling, unlike RAM,
                        // which gets an " MB" suffix in its own column.
                        if (comp.Os.VirtualMemory.Trim().Length > 0)
                        {
                            string curVMem = " ";
                            string prevVMem = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.VirtualMemory.Trim() != comp.Os.VirtualMemory.Trim())
                                {
                                    curVMem = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.VirtualMemory;
                                    if (!string.IsNullOrEmpty(oldComp.Os.VirtualMemory))
                                        prevVMem = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.VirtualMemory;
                                    addRow = true;
                                }
                                else
                                {
                                    curVMem = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S129", "OS Virtual Memory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curVMem, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevVMem, false, false, false);
                            if (!string.IsNullOrEmpty(prevVMem))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curVMem.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // System directory follows the same OS-detail pattern.
                        if (comp.Os.SystemDir.Trim().Length > 0)
                        {
                            string curSysDir = " ";
                            string prevSysDir = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.SystemDir.Trim() != comp.Os.SystemDir.Trim())
                                {
                                    curSysDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.SystemDir;
                                    if (!string.IsNullOrEmpty(oldComp.Os.SystemDir))
                                        prevSysDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.SystemDir;
                                    addRow = true;
                                }
                                else
                                {
                                    curSysDir = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S130", "OS System Directory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curSysDir, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevSysDir, false, false, false);
                            if (!string.IsNullOrEmpty(prevSysDir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curSysDir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        // Windows directory reuses the names curSysDir and prevSysDir from the
                        // block above. Each block has its own scope, so no value carries over
                        // between them.
                        if (comp.Os.WindowsDir.Trim().Length > 0)
                        {
                            string curSysDir = " ";
                            string prevSysDir = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.WindowsDir.Trim() != comp.Os.WindowsDir.Trim())
                                {
                                    curSysDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.WindowsDir;
                                    if (!string.IsNullOrEmpty(oldComp.Os.WindowsDir))
                                        prevSysDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.WindowsDir;
                                    addRow = true;
                                }
                                else
                                {
                                    curSysDir = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S131", "OS Windows Directory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curSysDir, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevSysDir, false, false, false);
                            if (!string.IsNullOrEmpty(prevSysDir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curSysDir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                    }
                    // A cell must hold at least one paragraph. A space paragraph is added when no
                    // section ran, and also when sections ran but wrote nothing because values
                    // were unchanged. Both branches add the same content.
                    if (!hasAnalysis)
                    {
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    else if (analysisCell.GetContentElements().Count == 0)
                    {
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    // Cells are added in header order. The five cells here must match the five
                    // entries in spanarray and headerarray.
                    row.Add(compCell);
                    row.Add(osCell);
                    row.Add(cpuCell);
                    row.Add(ramCell);
                    row.Add(analysisCell);
                    // Rows with no detected change are built and then discarded, so the table ends
                    // up with rows only for machines where something changed.
                    if (addRow)
                    {
                        // Rows go through the same modernization helper and table type as the
                        // header, which keeps the formatting of the table uniform.
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                    }
                }
            }
            // Computers without a domain are stored under id -1 in both assessments and are
            // handled in a second pass after all domains.
            List<Computer> noDomainComputers = networkAssessment.GetSortedComputersDataForDomainWithCache(-1).Values.ToList<Computer>();
            List<Computer> noDomainOldComputers = oldNetworkAssessment.GetSortedComputersDataForDomainWithCache(-1).Values.ToList<Computer>();
            
            // The pass runs if either list has computers, but rows come only from current
            // computers. Computers present only in the old list produce nothing.
            if (noDomainComputers.Count > 0 || noDomainOldComputers.Count > 0)
            {
                oldComp = null;
                
                //Sort and output computer information
                noDomainComputers.Sort();
                // Sorted by Computer's default comparer, so no-domain rows follow all domain rows
                // in their own order.
                for (int i = 0; i < noDomainComputers.Count; i++)
                {
                    Computer comp = noDomainComputers[i];
                    // There is no oldDomain gate here. Any current computer equal to one in the
                    // old no-domain list is matched directly.
                    if (noDomainOldComputers.IndexOf(comp) >= 0)
                    {
                        oldComp = noDomainOldComputers[noDomainOldComputers.IndexOf(comp)];
                    }
                    else
                    {
                        oldComp = null;
                    }
                    Row row = new Row();
                    bool addRow = false;
                    Cell compCell = new Cell();
                    // The domain prefix is the localized "No Domain" text. It is looked up under
                    // the "WindowsPatch" category, not the class's own category.
                    compCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("WindowsPatch", "S75", "No Domain") + "\\" + comp.Name, HorizontalAlignmentType.Center, false, false, false));
                    Cell osCell = new Cell();
                    // From here to the fill step, the row is built the same way as in the domain
                    // pass. Any change to one copy needs the same change in the other to keep the
                    // two sections consistent.
                    string curBestOS = comp.OperatingSystems;
                    string prevBestOS = string.Empty;
                    if (oldComp != null && oldComp.osBestValue != comp.osBestValue)
                    {
                        curBestOS = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.osBestValue;
                        prevBestOS = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.osBestValue;
                        addRow = true;
                    }
                    else
                    {
                        curBestOS = " ";
                    }
                    osCell.Add(OfficeWordAPIUtil.CreateParagraph(curBestOS, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevBestOS))
                        osCell.Add(OfficeWordAPIUtil.CreateParagraph(prevBestOS, HorizontalAlignmentType.Center, false, false, false));
                    Cell cpuCell = new Cell();
                    string cpu = string.Empty;
                    foreach (Cpu cp in comp.Cpus)
                    {
                        cpu = cp.Name;
                    }
                    string curCPU = cpu;
                    string prevCPU = string.Empty;
                    if (oldComp != null)//old one may be null
                    {
                        string oldCPU = string.Empty;
                        foreach (Cpu cp in oldComp.Cpus)
                        {
                            oldCPU = cp.Name;
                        }
                        // Same last-CPU comparison as in the domain pass. A machine whose only CPU
                        // changed name from "A" to "B" gets two lines and is kept.
                        if (cpu != oldCPU)
                        {
                            curCPU = IL8NHelper._getstring(category, "S107", "Current") + ": " + cpu;
                            prevCPU = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldCPU;
                            addRow = true;
                        }
                        else
                        {
                            curCPU = " ";
                        }
                    }
                    cpuCell.Add(OfficeWordAPIUtil.CreateParagraph(curCPU, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevCPU))
                        cpuCell.Add(OfficeWordAPIUtil.CreateParagraph(prevCPU, HorizontalAlignmentType.Center, false, false, false));

                    Cell ramCell = new Cell();

                    string curRAM = comp.Ram;
                    if (curRAM.Trim().Length > 0)
                    {
                        curRAM += " MB";
                    }
                    string curRAMOut = curRAM;
                    string prevRAM = string.Empty;
                    if (oldComp != null)
                    {
                        string oldRAM = oldComp.Ram;
                        if (oldRAM.Trim().Length > 0)
                        {
                            oldRAM += " MB";
                        }

                        // For example, current "16384" and old "8192" become "16384 MB" and "8192
                        // MB". The cell then shows "Current: 16384 MB" and "Previous: 8192 MB" as
                        // two paragraphs, and the row is kept.
                        if (curRAM != oldRAM)
                        {
                            curRAMOut = IL8NHelper._getstring(category, "S107", "Current") + ": " + curRAM;
                            if (!string.IsNullOrEmpty(oldRAM))
                                prevRAM = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldRAM;
                            addRow = true;
                        }
                        else
                        {
                            curRAMOut = " ";
                        }
                    }
                    ramCell.Add(OfficeWordAPIUtil.CreateParagraph(curRAMOut, HorizontalAlignmentType.Center, false, false, false));
                    if (!string.IsNullOrEmpty(prevRAM))
                        ramCell.Add(OfficeWordAPIUtil.CreateParagraph(prevRAM, HorizontalAlignmentType.Center, false, false, false));

                    Cell analysisCell = new Cell();
                    bool hasAnalysis = false;
                    // Unchanged tasks with a matched computer leave the heading and a single-space
                    // line. A changed list adds the Current lines first and the Previous lines
                    // after them.
                    if (comp.ScheduledTasks.Trim().Length > 0)
                    {
                        string curST = comp.ScheduledTasks;
                        string prevST = string.Empty;
                        if (oldComp != null)
                        {
                            if (comp.ScheduledTasks.Trim() != oldComp.ScheduledTasks.Trim())
                            {
                                curST = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.ScheduledTasks;
                                if (!string.IsNullOrEmpty(oldComp.ScheduledTasks))
                                    prevST = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.ScheduledTasks;
                                addRow = true;
                            }
                            else
                            {
                                curST = " ";
                            }
                        }
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S109", "Scheduled Tasks") + ":", HorizontalAlignmentType.Center, true, true, false));
                        string[] lines = curST.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string line in lines)
                        {
                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                        }
                        if (!string.IsNullOrEmpty(prevST))
                        {
                            string[] prevlines = prevST.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string line in prevlines)
                            {
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                        hasAnalysis = true;
                    }

                    // Same untrimmed comma split as in the domain pass. Each piece is queried in
                    // both assessments separately.
                    string[] ipAddresses = comp.IpAddresses.Split(new char[] { ',' });
                    bool hasPorts = false;
                    foreach (string ipAddress in ipAddresses)
                    {
                        List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                        if (ports != null && ports.Count > 0)
                        {
                            hasPorts = true;
                            break;
                        }
                    }
                    if (hasPorts)
                    {
                        bool hadPort = false;
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Listening Ports") + ":", HorizontalAlignmentType.Center, true, true, false));
                        foreach (string ipAddress in ipAddresses)
                        {
                            List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            List<Port> oldPorts = oldNetworkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            List<Run> runs = new List<Run>();
                            if (ports != null)
                            {
                                foreach (Port port in ports)
                                {
                                    string color = "Black";
                                    if (port.IsInsecure())
                                    {
                                        color = "Red";
                                    }
                                    if (port.GetDescription() != string.Empty)
                                    {
                                        string portVal = port.GetDescription();
                                        if (port.DiffStatus == Port.DiffStatusOptions.Added)
                                        {
                                            // Here hadPort is set before addRow, the reverse order
                                            // of the domain pass. The output is the same either
                                            // way.
                                            hadPort = true;
                                            addRow = true;
                                            portVal += " [Added] ";
                                            if (runs.Count > 0)
                                                portVal = ", " + portVal;
                                            string[] portLines = portVal.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                            foreach (string line in portLines)
                                            {
                                                Run newRun = OfficeWordAPIUtil.CreateRunColor(line, false, false, false, color);
                                                runs.Add(newRun);
                                            }
                                        }
                                    }
                                }
                                if (oldPorts != null)
                                {
                                    foreach (Port port in oldPorts)
                                    {
                                        string color = "Black";
                                        if (port.IsInsecure())
                                        {
                                            color = "Red";
                                        }
                                        if (port.GetDescription() != string.Empty)
                                        {
                                            string portVal = port.GetDescription();
                                            if (port.DiffStatus == Port.DiffStatusOptions.Deleted)
                                            {
                                                addRow = true;
                                                // The Deleted marker is localized with key S47 and
                                                // wrapped in brackets, while the Added marker above
                                                // stays fixed text.
                                                portVal += " [" + IL8NHelper._getstring(category, "S47", "Deleted") + "] ";
                                                if (runs.Count > 0)
                                                    portVal = ", " + portVal;
                                                string[] portLines = portVal.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                                foreach (string line in portLines)
                                                {
                                                    Run newRun = OfficeWordAPIUtil.CreateRunColor(line, false, false, false, color);
                                                    runs.Add(newRun);
                                                }
                                                hadPort = true;
                                            }
                                        }
                                    }
                                }
                                if (!hadPort)
                                {
                                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "No Change"), false, false, false));
                                }

                                Paragraph para = new Paragraph();
                                foreach (Run r in runs)
                                {
                                    para.Add(r);
                                }
                                analysisCell.Add(para);
                            }
                        }
                        hasAnalysis = true;
                        // A space paragraph closes the ports section, just as in the domain pass.
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    // The variables are named drive and oldDrive here, but the order is the same
                    // as the domain pass: Deleted disks from the old computer, then Added and
                    // Changed disks from the current one.
                    if (comp.Disks.Count > 0)
                    {
                        bool hasDrive = false;
                        if (oldComp != null)
                        {
                            foreach (Disk oldDrive in oldComp.Disks)
                            {
                                if (oldDrive.DiffStatus == Disk.DiffStatusOptions.Deleted)
                                {
                                    if (!hasDrive)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hasDrive = true;
                                    }
                                    addRow = true;
                                    double val1 = Convert.ToDouble(oldDrive.Avail);
                                    double val2 = Convert.ToDouble(oldDrive.Total);
                                    double val3 = 100.0 - ((val1 / val2) * 100.0);
                                    string toAdd = "[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDrive.Drive + " " + oldDrive.Total + " GB / " + oldDrive.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() +
                                                    "% " + IL8NHelper._getstring(category, "S112", "used");
                                    // For example, Avail 2 of Total 80 gives 2.5% free and 97.5%
                                    // used. Both values are below the thresholds, so the line is
                                    // red.
                                    if ((val1 < 5) && (val1 / val2) < (double).05)
                                    {
                                        Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                        Run banner = OfficeWordAPIUtil.CreateRunColor(toAdd, false, false, false, "Red");
                                        par.Add(banner);
                                        analysisCell.Add(par);
                                    }
                                    else
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(toAdd, HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    hasAnalysis = true;
                                }
                            }
                        }
                        foreach (Disk drive in comp.Disks)
                        {
                            if (drive.DiffStatus == Disk.DiffStatusOptions.Added)
                            {
                                if (!hasDrive)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hasDrive = true;
                                }
                                addRow = true;
                                double val1 = Convert.ToDouble(drive.Avail);
                                double val2 = Convert.ToDouble(drive.Total);
                                double val3 = 100.0 - ((val1 / val2) * 100.0);
                                string toAdd = "[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + drive.Drive + " " + drive.Total + " GB / " + drive.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() + 
                                                "% " + IL8NHelper._getstring(category, "S112", "used");
                                if ((val1 < 5) && (val1 / val2) < (double).05)
                                {
                                    Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner = OfficeWordAPIUtil.CreateRunColor(toAdd, false, false, false, "Red");
                                    par.Add(banner);
                                    analysisCell.Add(par);
                                }
                                else
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(toAdd, HorizontalAlignmentType.Center, false, false, false));
                                }
                                hasAnalysis = true;
                            }
                        }
                        foreach (Disk drive in comp.Disks)
                        {
                            if (drive.DiffStatus == Disk.DiffStatusOptions.Changed) //changed
                            {
                                // addRow is set before the heading in this copy. The order does
                                // not affect the output.
                                addRow = true;
                                if (!hasDrive)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hasDrive = true;
                                }
                                // Pairs the changed disk with its old counterpart through Disk
                                // equality, exactly as the domain pass does.
                                Disk oldDrive = oldComp.Disks[oldComp.Disks.IndexOf(drive)];
                                double val1 = Convert.ToDouble(drive.Avail);
                                double val2 = Convert.ToDouble(drive.Total);
                                double val3 = 100.0 - ((val1 / val2) * 100.0);
                                double oldVal1 = 100.0 - ((Convert.ToDouble(oldDrive.Avail) / Convert.ToDouble(oldDrive.Total)) * 100.0);
                                string current = "[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + drive.Drive + " " + drive.Total + " GB / " + drive.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(val3, 2).ToString() +
                                                 "% " + IL8NHelper._getstring(category, "S112", "used");
                                string previous = "[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + oldDrive.Drive + " " + oldDrive.Total + " GB / " + oldDrive.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(oldVal1, 2).ToString() +
                                                  "% " + IL8NHelper._getstring(category, "S112", "used");
                                if ((val1 < 5) && (val1 / val2) < (double).05)
                                {
                                    Paragraph par = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner = OfficeWordAPIUtil.CreateRunColor(current, false, false, false, "Red");
                                    par.Add(banner);
                                    analysisCell.Add(par);
                                    Paragraph par2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                                    Run banner2 = OfficeWordAPIUtil.CreateRunColor(previous, false, false, false, "Red");
                                    par2.Add(banner2);
                                    analysisCell.Add(par2);
                                }
                                else
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(current, HorizontalAlignmentType.Center, false, false, false));
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(previous, HorizontalAlignmentType.Center, false, false, false));
                                }
                                hasAnalysis = true;
                            }
                        }
                    }
                    // Service tag in the no-domain pass. An unmatched computer still shows its
                    // tag, but that alone does not keep the row.
                    if (comp.ServiceTag.Trim().Length > 0)
                    {
                        string curST = comp.ServiceTag;
                        string prevST = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.ServiceTag.Trim() != comp.ServiceTag.Trim())
                            {
                                curST = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.ServiceTag;
                                if (!string.IsNullOrEmpty(oldComp.ServiceTag))
                                    prevST = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.ServiceTag;
                                addRow = true;
                            }
                            else
                            {
                                curST = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S115", "Service Tag") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curST, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevST, false, false, false);
                        if (!string.IsNullOrEmpty(prevST))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curST.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // The CPU count pattern is repeated. Trimmed, ordinal text comparison decides
                    // whether the row is kept.
                    if (comp.CpuCount.Trim().Length > 0)
                    {
                        string curCpu = comp.CpuCount;
                        string prevCpu = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.CpuCount.Trim() != comp.CpuCount.Trim())
                            {
                                curCpu = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.CpuCount;
                                if (!string.IsNullOrEmpty(oldComp.CpuCount))
                                    prevCpu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.CpuCount;
                                addRow = true;
                            }
                            else
                            {
                                curCpu = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "CPU Count") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curCpu, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevCpu, false, false, false);
                        if (!string.IsNullOrEmpty(prevCpu))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curCpu.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    if (comp.CpuCoreCount.Trim().Length > 0)
                    {
                        string curCpu = comp.CpuCoreCount;
                        string prevCpu = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.CpuCoreCount.Trim() != comp.CpuCoreCount.Trim())
                            {
                                curCpu = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.CpuCoreCount;
                                if (!string.IsNullOrEmpty(oldComp.CpuCoreCount))
                                    prevCpu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.CpuCoreCount;
                                addRow = true;
                            }
                            else
                            {
                                curCpu = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "CPU Core Count") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curCpu, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevCpu, false, false, false);
                        if (!string.IsNullOrEmpty(prevCpu))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curCpu.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // Windows key repeated for no-domain machines. The Previous part appears only
                    // when the old key is non-empty.
                    if (comp.WindowsKey.Trim().Length > 0)
                    {
                        string curWinKey = comp.WindowsKey;
                        string prevWinKey = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.WindowsKey.Trim() != comp.WindowsKey.Trim())
                            {
                                curWinKey = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.WindowsKey;
                                if (!string.IsNullOrEmpty(oldComp.WindowsKey))
                                    prevWinKey = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.WindowsKey;
                                addRow = true;
                            }
                            else
                            {
                                curWinKey = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S118", "Windows Key") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curWinKey, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevWinKey, false, false, false);
                        if (!string.IsNullOrEmpty(prevWinKey))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curWinKey.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    if (comp.MakeModel.Trim().Length > 0)
                    {
                        string curModel = comp.MakeModel;
                        string prevModel = string.Empty;
                        if (oldComp != null)
                        {
                            if (oldComp.MakeModel.Trim() != comp.MakeModel.Trim())
                            {
                                curModel = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.MakeModel;
                                if (!string.IsNullOrEmpty(oldComp.MakeModel))
                                    prevModel = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.MakeModel;
                                addRow = true;
                            }
                            else
                            {
                                curModel = " ";
                            }
                        }
                        var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S119", "Make and Model") + ": ", true, true, false);
                        var run2 = OfficeWordAPIUtil.CreateRun(curModel, false, false, false);
                        var run3 = OfficeWordAPIUtil.CreateRun(prevModel, false, false, false);
                        if (!string.IsNullOrEmpty(prevModel))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            newPara.Add(run3);
                            analysisCell.Add(newPara);
                        }
                        else if (!string.IsNullOrEmpty(curModel.Trim()))
                        {
                            Paragraph newPara = new Paragraph();
                            newPara.Add(run1);
                            newPara.Add(run2);
                            analysisCell.Add(newPara);
                        }
                        hasAnalysis = true;
                    }
                    // Memory banks in the no-domain pass use the same Deleted, Added, Changed
                    // order and the same per-loop exception handling as the domain pass.
                    if (comp.MemoryBanks.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (MemoryBank oldDetail in oldComp.MemoryBanks)
                            {
                                if (oldDetail.DiffStatus == MemoryBank.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    try
                                    {
                                        bool available = Convert.ToBoolean(oldDetail.Available);
                                        if (available)
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                        else
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Form + "-" + oldDetail.Detail + "-" + oldDetail.Size + "-" + oldDetail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    catch (Exception e)
                                    {
                                        // Only this loop logs conversion failures. The two
                                        // following loops ignore them silently.
                                        ReportLogger.Log("Error adding column: " + e);
                                    }
                                    
                                }
                            }
                        }
                        foreach (MemoryBank detail in comp.MemoryBanks)
                        {
                            if (detail.DiffStatus == MemoryBank.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                try
                                {
                                    bool available = Convert.ToBoolean(detail.Available);
                                    if (available)
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S122", "[Added] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                    else
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Form + "-" + detail.Detail + "-" + detail.Size + "-" + detail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                }
                                catch (Exception ex)
                                {
                                    //Don't really care, it means were trying to show available when there isn't one listed so were done checking it.
                                }
                                
                            }
                        }
                        foreach (MemoryBank detail in comp.MemoryBanks)
                        {
                            if (detail.DiffStatus == MemoryBank.DiffStatusOptions.Changed)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                MemoryBank oldDetail = null;
                                if (oldComp != null)
                                {
                                    if (oldComp.MemoryBanks.IndexOf(detail) >= 0)
                                    {
                                        oldDetail = oldComp.MemoryBanks[oldComp.MemoryBanks.IndexOf(detail)];
                                    }
                                }
                                // As before, a failed conversion of the old bank's Available value
                                // still leaves the current line written.
                                try
                                {
                                    bool available = Convert.ToBoolean(detail.Available);
                                    if (available)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                        if (oldDetail != null)
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center, false, false, false));
                                    }
                                    else
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + detail.Name + " : " + detail.Form + "-" + detail.Detail + "-" + detail.Size + "-" + detail.Speed + " MHz", HorizontalAlignmentType.Center, false, false, false));
                                        if (oldDetail != null)
                                        {
                                            analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + (Convert.ToBoolean(oldDetail.Available) ? "<slot available>" : oldDetail.Name + " : " + oldDetail.Form + "-" + oldDetail.Detail + "-" + oldDetail.Size + "-" + oldDetail.Speed + " MHz"), HorizontalAlignmentType.Center, false, false, false));
                                        }
                                    }

                                }
                                catch (Exception e)
                                {
                                    //Don't really care, it means were trying to show available when there isn't one listed so were done checking it.
                                }

                            }
                        }
                    }
                    // CPU, system slot and NIC sections follow, each listing only Deleted and
                    // Added entries under its own heading.
                    if (comp.Cpus.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (Cpu oldDetail in oldComp.Cpus)
                            {
                                if (oldDetail.DiffStatus == Cpu.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Tag + "-" + oldDetail.Cores, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (Cpu detail in comp.Cpus)
                        {
                            if (detail.DiffStatus == Cpu.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Tag + "-" + detail.Cores, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }
                    if (comp.SystemSlots.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (SystemSlot oldDetail in oldComp.SystemSlots)
                            {
                                if (oldDetail.DiffStatus == SystemSlot.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.Name + " : " + oldDetail.Slot + "-" + oldDetail.Usage + "-" + oldDetail.Status, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (SystemSlot detail in comp.SystemSlots)
                        {
                            if (detail.DiffStatus == SystemSlot.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.Name + " : " + detail.Slot + "-" + detail.Usage + "-" + detail.Status, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }
                    if (comp.Nics.Count > 0)
                    {
                        bool hadDetail = false;
                        if (oldComp != null)
                        {
                            foreach (Nic oldDetail in oldComp.Nics)
                            {
                                if (oldDetail.DiffStatus == Nic.DiffStatusOptions.Deleted)
                                {
                                    if (!hadDetail)
                                    {
                                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                        hadDetail = true;
                                    }
                                    addRow = true;
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDetail.MacAddress + " : " + oldDetail.IpAddresses + "-" + oldDetail.ServiceName + "-" + oldDetail.Caption, HorizontalAlignmentType.Center, false, false, false));
                                }
                            }
                        }
                        foreach (Nic detail in comp.Nics)
                        {
                            if (detail.DiffStatus == Nic.DiffStatusOptions.Added)
                            {
                                if (!hadDetail)
                                {
                                    analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                    hadDetail = true;
                                }
                                addRow = true;
                                analysisCell.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + detail.MacAddress + " : " + detail.IpAddresses + "-" + detail.ServiceName + "-" + detail.Caption, HorizontalAlignmentType.Center, false, false, false));
                            }
                        }
                    }

                    // OS details again print nothing for an unmatched computer, because every
                    // current value starts as a single space.
                    if (comp.Os != null)
                    {
                        if (comp.Os.Dep.Trim().Length > 0)
                        {
                            string curOS = " ";
                            string prevOS = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Dep.Trim() != comp.Os.Dep.Trim())
                                {
                                    curOS = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Dep;
                                    if (!string.IsNullOrEmpty(oldComp.Os.Dep))
                                        prevOS = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Dep;
                                    addRow = true;
                                }
                                else
                                {
                                    curOS = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun("DEP: ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curOS, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevOS, false, false, false);
                            if (!string.IsNullOrEmpty(prevOS))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curOS.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.Manufacturer.Trim().Length > 0)
                        {
                            string curManu = " ";
                            string prevManu = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Manufacturer.Trim() != comp.Os.Manufacturer.Trim())
                                {
                                    curManu = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Manufacturer;
                                    if (!string.IsNullOrEmpty(oldComp.Os.Manufacturer))
                                        prevManu = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Manufacturer;
                                    addRow = true;
                                }
                                else
                                {
                                    curManu = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "OS Manufacturer") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curManu, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevManu, false, false, false);
                            if (!string.IsNullOrEmpty(prevManu))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curManu.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.OsVersion.Trim().Length > 0)
                        {
                            string curVer = " ";
                            string prevVer = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.OsVersion.Trim() != comp.Os.OsVersion.Trim())
                                {
                                    curVer = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.OsVersion;
                                    if (!string.IsNullOrEmpty(oldComp.Os.OsVersion))
                                        prevVer = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.OsVersion;
                                    addRow = true;
                                }
                                else
                                {
                                    curVer = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S127", "OS Version") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curVer, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevVer, false, false, false);
                            if (!string.IsNullOrEmpty(prevVer))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curVer.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.Caption.Trim().Length > 0)
                        {
                            string curCap = " ";
                            string prevCap = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.Caption.Trim() != comp.Os.Caption.Trim())
                                {
                                    curCap = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.Caption;
                                    if (!string.IsNullOrEmpty(oldComp.Os.Caption))
                                        prevCap = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.Caption;
                                    addRow = true;
                                }
                                else
                                {
                                    curCap = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S128", "OS Caption") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curCap, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevCap, false, false, false);
                            if (!string.IsNullOrEmpty(prevCap))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curCap.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.VirtualMemory.Trim().Length > 0)
                        {
                            string curVMem = " ";
                            string prevVMem = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.VirtualMemory.Trim() != comp.Os.VirtualMemory.Trim())
                                {
                                    curVMem = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.VirtualMemory;
                                    if (!string.IsNullOrEmpty(oldComp.Os.VirtualMemory))
                                        prevVMem = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.VirtualMemory;
                                    addRow = true;
                                }
                                else
                                {
                                    curVMem = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S129", "OS Virtual Memory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curVMem, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevVMem, false, false, false);
                            if (!string.IsNullOrEmpty(prevVMem))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curVMem.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.SystemDir.Trim().Length > 0)
                        {
                            string curSysDir = " ";
                            string prevSysDir = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.SystemDir.Trim() != comp.Os.SystemDir.Trim())
                                {
                                    curSysDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.SystemDir;
                                    if (!string.IsNullOrEmpty(oldComp.Os.SystemDir))
                                        prevSysDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.SystemDir;
                                    addRow = true;
                                }
                                else
                                {
                                    curSysDir = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S130", "OS System Directory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curSysDir, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevSysDir, false, false, false);
                            if (!string.IsNullOrEmpty(prevSysDir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curSysDir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                        if (comp.Os.WindowsDir.Trim().Length > 0)
                        {
                            string curSysDir = " ";
                            string prevSysDir = string.Empty;
                            if (oldComp != null && oldComp.Os != null)
                            {
                                if (oldComp.Os.WindowsDir.Trim() != comp.Os.WindowsDir.Trim())
                                {
                                    curSysDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + comp.Os.WindowsDir;
                                    if (!string.IsNullOrEmpty(oldComp.Os.WindowsDir))
                                        prevSysDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComp.Os.WindowsDir;
                                    addRow = true;
                                }
                                else
                                {
                                    curSysDir = " ";
                                }
                            }
                            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S131", "OS Windows Directory") + ": ", true, true, false);
                            var run2 = OfficeWordAPIUtil.CreateRun(curSysDir, false, false, false);
                            var run3 = OfficeWordAPIUtil.CreateRun(prevSysDir, false, false, false);
                            if (!string.IsNullOrEmpty(prevSysDir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                newPara.Add(run3);
                                analysisCell.Add(newPara);
                            }
                            else if (!string.IsNullOrEmpty(curSysDir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(run1);
                                newPara.Add(run2);
                                analysisCell.Add(newPara);
                            }
                            hasAnalysis = true;
                        }
                    }
                    // Same fill rule as the domain pass. Every Analysis cell ends with at least
                    // one paragraph.
                    if (!hasAnalysis)
                    {
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    else if (analysisCell.GetContentElements().Count == 0)
                    {
                        analysisCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, false, false, false));
                    }
                    row.Add(compCell);
                    row.Add(osCell);
                    row.Add(cpuCell);
                    row.Add(ramCell);
                    row.Add(analysisCell);
                    // Only rows that set addRow are added, so no-domain machines without changes
                    // are dropped, just as in the domain pass.
                    if (addRow)
                    {
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                    }
                }
            }
            // More than one content element means at least one data row follows the header. Only
            // then is the table sized and placed; otherwise a centered S51 "No Change" paragraph
            // takes its place in the document.
            if (table.Content.Count > 1)
            {
                // Text size is applied once, after all rows exist, so it covers every row added
                // above.
                OfficeWordAPIUtil.TableTextSize(table);
                // assessmentDoc is passed by ref, so any replacement of the document that the
                // helper makes reaches the caller. pcm is used only in this call.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            }
            else
            {
                // The fallback uses the same S51 key as the per-address "No Change" port run, with
                // a different set of formatting flags.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"),
                       HorizontalAlignmentType.Center, false, true, false);
            }
            // Closes the trace opened by the "Start" call at the top of the method.
            Profiler.Trace("End");
        }

    }


}
