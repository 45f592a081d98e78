/*
 * Builds the detailed server-change table of a Word report by comparing a current network
 * assessment with an older one, one computer per row. Computers are walked domain by domain first,
 * then those filed under domain id -1. Each computer is matched to its old counterpart through
 * List.IndexOf, which uses the element type's Equals. Five cells are filled for each computer:
 * name, OS, CPU, RAM and a long analysis cell. A row is kept only when the local flag isData shows
 * that some compared value differs or an item carries an Added, Deleted or Changed mark, which the
 * code reads rather than computes. The finished table is added to the document only if it received
 * a data row; otherwise a lone "No Change" paragraph is written.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// The document is passed by ref because it is handed on by ref to
        /// AddTableMultiOrSingleCountingColumns at the very end; pcm is used only in that call.
        /// Both assessments are dereferenced (GetDomains) without a check, so neither may be null.
        /// The method returns nothing: its only effect is the table or the "No Change" paragraph it
        /// appends. Row content depends on both inputs, because the add/delete/change marks on
        /// ports, disks and other items are read from whichever assessment owns them.
        /// </summary>
        public static void AddDetailedServerTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            // The table starts with only its header row, so the closing test on Content.Count
            // treats one entry as "header only, nothing changed".
            Table singleAggServersTable = OfficeWordAPIUtil.BasicTable();
            // The five widths add up to 100 and line up one-to-one with the five heading
            // paragraphs below and the five cells appended to each row; adding or dropping a
            // column means changing all three together.
            int[] columnWidths = new int[] { 20, 10, 10, 10, 50 };
            // Computer Name and Analysis are looked up by key in the localisation helper, with
            // English text passed alongside each key; O/S, CPU and RAM are fixed text in every
            // language.
            Paragraph[] heading = new Paragraph[5];
            heading[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Center, true, false, false); //Computer Name
            heading[1] = OfficeWordAPIUtil.CreateParagraph("O/S", HorizontalAlignmentType.Center, true, false, false);
            heading[2] = OfficeWordAPIUtil.CreateParagraph("CPU", HorizontalAlignmentType.Center, true, false, false);
            heading[3] = OfficeWordAPIUtil.CreateParagraph("RAM", HorizontalAlignmentType.Center, true, false, false);
            heading[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "Analysis"), HorizontalAlignmentType.Center, true, false, false); //Analysis
            // The header row must go in before any data row, since rows are only appended
            // afterwards and the final count assumes the header is the first entry.
            OfficeWordAPIUtil.CreateHeaderRow(heading, columnWidths, string.Empty, singleAggServersTable);

            // Both domain lists are fetched once up front; the old list is used only as a lookup
            // target, while the current list drives the loop, so a domain that exists only in the
            // old assessment never produces rows here.
            List<SqlDomain> domainsList = networkAssessment.GetDomains();
            List<SqlDomain> oldDomainsList = oldNetworkAssessment.GetDomains();
            foreach (SqlDomain domain in domainsList)
            {
                // oldDomain stays null when the current domain has no equal in the old list, which
                // switches every computer of that domain to its "no previous data" path.
                // oldComputer is declared here but is reassigned for every computer below.
                SqlDomain oldDomain = null;
                Computer oldComputer = null;
                // IndexOf relies on SqlDomain equality, so which old domain is picked depends on
                // how that type compares instances; the search runs twice, once as a guard and
                // once to fetch the match.
                if (oldDomainsList.IndexOf(domain) >= 0)
                {
                    oldDomain = oldDomainsList[oldDomainsList.IndexOf(domain)];
                }
                // The current computers come from the domain's own id, and the old ones from
                // oldDomain.id, because the matched domain in the old assessment carries the id
                // that the old data is keyed by. The cached call returns a keyed collection, so
                // only its Values are taken into a list.
                List<Computer> computersList = networkAssessment.GetSortedComputersDataForDomainWithCache(domain.id).Values.ToList();
                // An empty list stands in when there is no old domain, so later IndexOf calls on
                // it have something to search; the explicit oldDomain check at the computer lookup
                // makes that path skip it anyway.
                List<Computer> oldComputersList = new List<Computer>();
                if (oldDomain != null)
                {
                    oldComputersList = oldNetworkAssessment.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList();
                }
                // Sorting uses Computer's default comparison and decides the order in which rows
                // appear for this domain; the old list is left unsorted because it is only
                // searched.
                computersList.Sort();
                for (int j = 0; (j < computersList.Count); j++)
                {
                    Computer computer = computersList[j];
                    // oldComputer must be set on every pass, to the match or back to null; if the
                    // else branch were removed, a computer without a match would be compared
                    // against the previous computer's old data.
                    if (oldDomain != null && oldComputersList.IndexOf(computer) >= 0)
                    {
                        oldComputer = oldComputersList[oldComputersList.IndexOf(computer)];
                    }
                    else
                    {
                        oldComputer = null;
                    }
                    // Each computer gets a fresh row and a fresh isData flag; any section below
                    // that finds a difference or an Added/Deleted/Changed item sets the flag, and
                    // the row is only attached to the table when the flag is true at the end.
                    Row aggServersRow = new Row();
                    bool isData = false;

                    // Hostname and Domain name
                    Cell computerName = new Cell();
                    // The name cell is always filled, joining domain and computer with a single
                    // backslash, for example domain CORP and computer WS01 give CORP\WS01. This
                    // cell never sets isData, so a name alone never keeps a row.
                    computerName.Add(OfficeWordAPIUtil.CreateParagraph((domain.Name + "\\" + computer.Name), HorizontalAlignmentType.Center));

                    // OS
                    Cell computerOS = new Cell();
                    // osInfo is overwritten on both branches, so the OS cell never shows
                    // OperatingSystems itself. It shows two lines, "Current: x" and "Previous: y",
                    // only when an old match exists and osBestValue differs; otherwise the cell
                    // holds a single space.
                    string osInfo = computer.OperatingSystems;
                    string osOld = string.Empty;
                    if (oldComputer != null && oldComputer.osBestValue != computer.osBestValue) {
                        osInfo = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.osBestValue; // Current
                        osOld = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.osBestValue; // Previous
                        isData = true;
                    }
                    else {
                        // The blank covers both the unchanged case and computers with no old
                        // match, so unlike the CPU and RAM cells, the OS cell shows nothing for a
                        // computer that is new in this assessment.
                        osInfo = " ";
                    }
                    computerOS.Add(OfficeWordAPIUtil.CreateParagraph(osInfo, HorizontalAlignmentType.Center));
                    // A second paragraph is added only on the changed path, because osOld is left
                    // empty everywhere else.
                    if (!String.IsNullOrEmpty(osOld)) {
                        computerOS.Add(OfficeWordAPIUtil.CreateParagraph(osOld, HorizontalAlignmentType.Center));
                    }

                    // CPU
                    Cell computerCPU = new Cell();
                    string cpu = string.Empty;
                    // The loop keeps overwriting cpu, so only the last entry's name survives: with
                    // CPUs named A then B, cpu ends as B. With no CPUs it stays empty. The same
                    // last-name rule is applied to the old computer below, so two machines compare
                    // on their last CPUs only.
                    foreach (Cpu c in computer.Cpus)
                    {
                        cpu = c.Name;
                    }
                    // cpuCurrent starts as the bare current name, so a computer with no old match
                    // shows its CPU without a prefix and without setting isData; only a matched
                    // computer is rewritten to a blank or to a Current/Previous pair.
                    string cpuCurrent = cpu;
                    string cpuPrevious = string.Empty;
                    if (oldComputer != null)
                    {
                        string oldcpu = string.Empty;
                        foreach (Cpu c in oldComputer.Cpus)
                        {
                            oldcpu = c.Name;
                        }
                        // Names are compared exactly, without trimming. Example: current B, old A
                        // give "Current: B" and "Previous: A" as two paragraphs and mark the row;
                        // equal names turn the cell into a single space.
                        if (cpu != oldcpu)
                        {
                            cpuCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + cpu; // Current
                            cpuPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldcpu; // Previous
                            isData = true;
                        }
                        else
                        {
                            cpuCurrent = " ";
                        }
                    }

                    computerCPU.Add(OfficeWordAPIUtil.CreateParagraph(cpuCurrent, HorizontalAlignmentType.Center));
                    if (!String.IsNullOrEmpty(cpuPrevious))
                    {
                        computerCPU.Add(OfficeWordAPIUtil.CreateParagraph(cpuPrevious, HorizontalAlignmentType.Center));
                    }

                    // RAM
                    Cell computerRAM = new Cell();
                    // " MB" is appended only when the text is not blank, so an empty value stays
                    // empty and is not shown as " MB". Example: "8192" becomes "8192 MB", and ""
                    // stays "".
                    string ramd = computer.Ram;
                    if (ramd.Trim().Length > 0)
                    {
                        ramd = ramd + " MB";
                    }

                    // As with CPU, a computer with no old match keeps its plain RAM text in the
                    // cell and does not mark the row.
                    String ramCurrent = ramd;
                    string ramPrevious = string.Empty;
                    if (oldComputer != null)
                    {
                        string oldRam = oldComputer.Ram;
                        if (oldRam.Trim().Length > 0)
                        {
                            oldRam = oldRam + " MB";
                        }
                        // Both sides get the same suffix rule before comparing, so "8192" against
                        // "8192" compares as equal "8192 MB" strings. With current "8192" and old
                        // "4096", the cell shows "Current: 8192 MB" and then "Previous: 4096 MB".
                        // If the old value was blank, the texts still differ, so the row is
                        // marked, but no Previous line is written.
                        if (ramd != oldRam)
                        {
                            ramCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + ramd; // Current
                            if (!String.IsNullOrEmpty(oldRam))
                            {
                                ramPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldRam; // Previous
                            }
                            isData = true;
                        }
                        else
                        {
                            ramCurrent = " ";
                        }
                    }

                    computerRAM.Add(OfficeWordAPIUtil.CreateParagraph(ramCurrent, HorizontalAlignmentType.Center));
                    if (!String.IsNullOrEmpty(ramPrevious))
                    {
                        computerRAM.Add(OfficeWordAPIUtil.CreateParagraph(ramPrevious, HorizontalAlignmentType.Center));
                    }

                    // Analysis
                    Cell computerAnalysis = new Cell();
                    // hasAnalysisData records whether any analysis section ran, so a blank
                    // paragraph can be supplied if the cell would otherwise stay empty; it is
                    // separate from isData, which decides whether the row is kept.
                    bool hasAnalysisData = false;
                    // The section is entered only when the current computer has tasks; tasks that
                    // exist only on the old computer are not shown. A computer with no old match
                    // lists its current tasks in full, without a prefix and without marking the
                    // row.
                    if (computer.ScheduledTasks.Trim().Length > 0)
                    {
                        string tasksCurrent = computer.ScheduledTasks;
                        string tasksPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            // Both sides are trimmed before comparing, so differences only in
                            // leading or trailing whitespace count as unchanged and turn the text
                            // into a single space.
                            if (computer.ScheduledTasks.Trim() != oldComputer.ScheduledTasks.Trim())
                            {
                                tasksCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ScheduledTasks; // Current
                                // The Previous block is built only when the old text is non-empty.
                                // That test runs on the untrimmed value, so whitespace-only old
                                // tasks still produce a Previous block with blank content.
                                if (!String.IsNullOrEmpty(oldComputer.ScheduledTasks))
                                {
                                    tasksPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ScheduledTasks; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                tasksCurrent = " ";
                            }
                        }

                        // The bold "Scheduled Tasks:" heading is written whenever current tasks
                        // exist, even when nothing changed; in that case it is followed by one
                        // blank paragraph, and the row is still dropped unless another section
                        // sets isData.
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S109", "Scheduled Tasks") + ":", HorizontalAlignmentType.Center, true, true, false));// Scheduled Tasks:
                        // The text is split on both line-break forms and each piece becomes its
                        // own centred paragraph. The "Current:" prefix therefore lands only in
                        // front of the first line. Empty pieces are kept, so blank lines in the
                        // source show up as blank paragraphs.
                        string[] tasksCurrentArr = tasksCurrent.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string s in tasksCurrentArr)
                        {
                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center));
                        }
                        if (!String.IsNullOrEmpty(tasksPrevious))
                        {
                            // The previous tasks are split the same way and follow the current
                            // ones in the same cell, with "Previous:" only in front of their first
                            // line.
                            string[] tasksPrevArr = tasksPrevious.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string s in tasksPrevArr)
                            {
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center));
                            }
                        }
                        hasAnalysisData = true;
                    }

                    // IP addresses are split on commas and each piece is used exactly as stored,
                    // with no trimming, as the lookup key for ports in both assessments.
                    string[] ipAddresses = computer.IpAddresses.Split(',');
                    bool hasPortData = false;
                    // This first pass only probes the current assessment and stops at the first IP
                    // that has any listening port. If only the old assessment had ports for these
                    // IPs, no port section is built, and deleted ports are not reported.
                    foreach (string ipAddr in ipAddresses)
                    {
                        List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                        if (ports != null && ports.Count > 0)
                        {
                            hasPortData = true;
                            break;
                        }
                    }
                    if (hasPortData)
                    {
                        // isChanged is declared outside the per-IP loop, so once one IP reports an
                        // added or deleted port, later IPs with no change get no "No Change" run
                        // and produce a paragraph with no runs.
                        bool isChanged = false;
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Listening Ports") + ":", HorizontalAlignmentType.Center, true, true, false));// Listening Ports:
                        foreach (string ipAddr in ipAddresses)
                        {
                            // Ports are fetched again per IP from both assessments. All text for
                            // one IP is collected as runs so it can be written as a single
                            // paragraph, with per-port colouring.
                            List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                            List<Port> oldPorts = oldNetworkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                            List<Run> runs = new List<Run>();
                            // Everything for an IP, including the search of old ports for
                            // deletions, happens only when the current lookup returns a list; an
                            // IP whose current result is null gets no paragraph at all.
                            if (ports != null)
                            {
                                foreach (Port port in ports)
                                {
                                    // Each port's colour is chosen from its own IsInsecure result,
                                    // so insecure added ports appear in red and all others in
                                    // black within the same line.
                                    string desColor = "Black";
                                    if (port.IsInsecure())
                                    {
                                        desColor = "Red";
                                    }

                                    // Ports whose description is empty are skipped entirely,
                                    // whatever their mark.
                                    if (port.GetDescription() != string.Empty)
                                    {
                                        string desc = port.GetDescription();
                                        if (port.DiffStatus == Diffable.DiffStatusOptions.Added)
                                        {
                                            isData = true;
                                            // Only ports marked Added are listed from the current
                                            // side; their tag is fixed English text, unlike the
                                            // Deleted tag, which is localised. A comma is put in
                                            // front when runs already exist, so two added ports
                                            // read "desc1 [Added] , desc2 [Added] ".
                                            desc = desc + " [Added] ";
                                            if (runs.Count > 0)
                                            {
                                                desc = ", " + desc;
                                            }
                                            // A description that contains line breaks is split
                                            // into several runs. The break characters are dropped,
                                            // so the pieces run together in one paragraph rather
                                            // than starting new lines.
                                            string[] descArr = desc.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                            foreach (string s in descArr)
                                            {
                                                Run runTemp = OfficeWordAPIUtil.CreateRunColor(s, false, false, false, desColor);
                                                runs.Add(runTemp);
                                            }
                                            isChanged = true;
                                        }
                                    }
                                }
                                if (oldPorts != null)
                                {
                                    // Deleted ports can only come from the old assessment's list
                                    // for the same IP; they are appended after the added ones, in
                                    // red when the old port reports itself insecure.
                                    foreach (Port oldPort in oldPorts)
                                    {
                                        string oldDesColor = "Black";
                                        if (oldPort.IsInsecure())
                                        {
                                            oldDesColor = "Red";
                                        }

                                        if (oldPort.GetDescription() != string.Empty)
                                        {
                                            string oldDesc = oldPort.GetDescription();
                                            if (oldPort.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                            {
                                                isData = true;
                                                // The tag here is localised, and the same comma rule
                                                // applies, so a deleted port after an added one
                                                // reads ", desc [Deleted] ".
                                                oldDesc = oldDesc + " [" + IL8NHelper._getstring(category, "S47", "Deleted") + "] ";
                                                if (runs.Count > 0)
                                                {
                                                    oldDesc = ", " + oldDesc;
                                                }
                                                string[] oldDescArr = oldDesc.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                                foreach (string s in oldDescArr)
                                                {
                                                    Run runTemp = OfficeWordAPIUtil.CreateRunColor(s, false, false, false, oldDesColor);
                                                    runs.Add(runTemp);
                                                }
                                                isChanged = true;
                                            }
                                        }
                                    }
                                }
                                // When nothing has been marked Added or Deleted so far in this
                                // port section, the IP's paragraph gets a plain "No Change" run
                                // instead, so ports that are only listed without change never mark
                                // the row.
                                if (!isChanged)
                                {
                                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "No Change"), false, false, false)); // No Change
                                }
                                // The runs for one IP are gathered into one paragraph, so each IP
                                // that has a current port list adds exactly one line to the
                                // analysis cell.
                                Paragraph pTemp = new Paragraph();
                                foreach (Run r in runs)
                                {
                                    pTemp.Add(r);
                                }
                                computerAnalysis.Add(pTemp);
                            }
                        }
                        // The port section always counts as analysis data and ends with a blank
                        // spacer paragraph that separates it from the disk section.
                        hasAnalysisData = true;
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                    }
                    // The whole disk section depends on the current computer having at least one
                    // disk, so deletions from an old computer whose current counterpart has no
                    // disks are not shown. One "Disk Capacity:" heading is shared by the deleted,
                    // added and changed passes through the added flag, and it appears before the
                    // first listed disk.
                    if (computer.Disks.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (Disk d in oldComputer.Disks)
                            {
                                // Deleted disks are taken from the old computer's list, since only
                                // that side still holds them.
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                        added = true;
                                    }

                                    isData = true;
                                    // Avail and Total are parsed as doubles, and the text below
                                    // shows them as GB. Used percent is 100 minus the free share.
                                    // Example: Total 80 and Avail 3 give 3/80 = 0.0375, so 100 -
                                    // 3.75 = 96.25% used.
                                    double availDeleted = Convert.ToDouble(d.Avail);
                                    double totalDeleted = Convert.ToDouble(d.Total);
                                    double percentdeleted = 100 - ((availDeleted / totalDeleted) * 100);
                                    // The line reads "[Deleted] <drive> <total> GB / <avail> GB
                                    // free / <percent>% used"; with drive C:, total 80 and avail 3
                                    // it reads "[Deleted] C: 80 GB / 3 GB free / 96.25% used".
                                    // Math.Round to two places uses the default banker's rounding.
                                    string dsc = "[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Drive + " " +
                                                        d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                        Math.Round(percentdeleted, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                    // Red needs both conditions: under 5 free and under 5 percent
                                    // free. Total 80 with Avail 3 turns red (0.0375), Total 40
                                    // with Avail 3 stays black (0.075), and Total 500 with Avail
                                    // 25 stays black because 25 is not under 5.
                                    if (availDeleted < 5 && (availDeleted / totalDeleted) < 0.05)
                                    {
                                        Paragraph pTemp = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                        Run rTemp = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                        pTemp.Add(rTemp);
                                        computerAnalysis.Add(pTemp);
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                    }
                                    hasAnalysisData = true;
                                }
                            }
                        }
                        // Added disks are taken from the current computer and are listed after all
                        // deleted ones, under the same heading.
                        foreach (Disk d in computer.Disks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                    added = true;
                                }

                                isData = true;
                                double availAdded = Convert.ToDouble(d.Avail);
                                double totalAdded = Convert.ToDouble(d.Total);
                                double percentadded = 100 - ((availAdded / totalAdded) * 100);
                                string dsc = "[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Drive + " " +
                                                    d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(percentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                if (availAdded < 5 && (availAdded / totalAdded) < 0.05)
                                {
                                    Paragraph pTemp = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTemp = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                    pTemp.Add(rTemp);
                                    computerAnalysis.Add(pTemp);
                                }
                                else
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                }
                                hasAnalysisData = true;
                            }
                        }
                        // The changed pass runs last, so within the disk section the order is
                        // always deleted, then added, then changed, each pass keeping its list
                        // order.
                        foreach (Disk d in computer.Disks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                    added = true;
                                }

                                isData = true;
                                // The old disk is located by Disk equality in the old computer's
                                // list. This needs an old computer whose list holds an equal disk;
                                // there is no null or index guard on this path.
                                Disk oldDisk = oldComputer.Disks[oldComputer.Disks.IndexOf(d)];
                                // Current and previous usage are computed the same way. Example: a
                                // disk going from Avail 30 of 100 to Avail 10 of 100 shows 70%
                                // used on the previous line and 90% used on the current line.
                                double availAdded = Convert.ToDouble(d.Avail);
                                double totalAdded = Convert.ToDouble(d.Total);
                                double percentadded = 100 - ((availAdded / totalAdded) * 100);
                                double oldpercentadded = 100 - ((Convert.ToDouble(oldDisk.Avail) / Convert.ToDouble(oldDisk.Total)) * 100);

                                string dsc = "[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + d.Drive + " " + // Changed-Current
                                                    d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(percentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                string oldDsc = "[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + oldDisk.Drive + " " + // Changed-Previous
                                                    oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(oldpercentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                // Red is decided from the current disk alone, and when it applies,
                                // both the current and the previous line are coloured, so a disk
                                // that was nearly full before but not now shows both lines in
                                // black.
                                if (availAdded < 5 && (availAdded / totalAdded) < 0.05)
                                {
                                    Paragraph pTempCur = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTempCur = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                    pTempCur.Add(rTempCur);
                                    computerAnalysis.Add(pTempCur);

                                    Paragraph pTempPrev = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTempPrev = OfficeWordAPIUtil.CreateRunColor(oldDsc, false, false, false, "Red");
                                    pTempPrev.Add(rTempPrev);
                                    computerAnalysis.Add(pTempPrev);
                                }
                                else
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(oldDsc, HorizontalAlignmentType.Center));
                                }
                                hasAnalysisData = true;
                            }
                        }
                    }

                    // Service tag, CPU count, CPU core count, Windows key and make/model share one
                    // shape. The section runs only when the current value is not blank. With no
                    // old match, the raw value is shown and the row is not marked. With an equal
                    // trimmed old value, the text becomes a blank and nothing is written. With a
                    // different value, the text becomes "Current: x", followed by ", Previous: y"
                    // when the old value is not empty.
                    if (computer.ServiceTag.Trim().Length > 0)
                    {
                        string stCurrent = computer.ServiceTag;
                        string stPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.ServiceTag.Trim() != computer.ServiceTag.Trim())
                            {
                                // Example: current ABC123 and old XYZ789 produce one paragraph
                                // "Service Tag: Current: ABC123, Previous: XYZ789", made of a bold
                                // label run and two plain runs.
                                stCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ServiceTag; // Current
                                if (!String.IsNullOrEmpty(oldComputer.ServiceTag))
                                {
                                    // The Previous text starts with a comma because it is written
                                    // as a run in the same paragraph as the current value, not as
                                    // a separate line.
                                    stPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ServiceTag; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                stCurrent = " ";
                            }
                        }

                        Run stLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S115", "Service Tag") + ": ", true, true, false); // Service Tag:
                        Run stCur = OfficeWordAPIUtil.CreateRun(stCurrent, false, false, false);
                        Run sTPre = OfficeWordAPIUtil.CreateRun(stPrevious, false, false, false);
                        // Three outcomes: with a previous value, label, current and previous go
                        // into one paragraph; with only a non-blank current value, label and
                        // current are written; with the blank marker for "unchanged", no paragraph
                        // is added, although hasAnalysisData is still set.
                        if (!string.IsNullOrEmpty(stPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(stLabel);
                            pTemp.Add(stCur);
                            pTemp.Add(sTPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(stCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(stLabel);
                            pTemp.Add(stCur);
                            computerAnalysis.Add(pTemp);
                        }

                        // Setting hasAnalysisData even when no paragraph was added is why the
                        // empty-cell check at the end also looks at the cell's real content count.
                        hasAnalysisData = true;
                    }
                    // CPU count is compared as trimmed text, not as a number, so " 4" against "4"
                    // counts as unchanged while "04" against "4" is reported as a change.
                    if (computer.CpuCount.Trim().Length > 0)
                    {
                        string ccCurrent = computer.CpuCount;
                        string ccPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.CpuCount.Trim() != computer.CpuCount.Trim())
                            {
                                // Example: current 2 and old 1 produce "CPU Count: Current: 2,
                                // Previous: 1"; if the old value is empty, only "CPU Count:
                                // Current: 2" is written, but the row is still marked.
                                ccCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCount; // Current
                                if (!String.IsNullOrEmpty(oldComputer.CpuCount))
                                {
                                    ccPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCount; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                ccCurrent = " ";
                            }
                        }

                        Run ccLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "CPU Count") + ": ", true, true, false); // CPU Count:
                        Run ccCur = OfficeWordAPIUtil.CreateRun(ccCurrent, false, false, false);
                        Run ccPre = OfficeWordAPIUtil.CreateRun(ccPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(ccPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(ccLabel);
                            pTemp.Add(ccCur);
                            pTemp.Add(ccPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(ccCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(ccLabel);
                            pTemp.Add(ccCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Core count follows the same text comparison; a computer with no old match
                    // shows "CPU Core Count: <value>" without a prefix, which only appears in the
                    // report if another section marks the row.
                    if (computer.CpuCoreCount.Trim().Length > 0)
                    {
                        string cccCurrent = computer.CpuCoreCount;
                        string cccPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.CpuCoreCount.Trim() != computer.CpuCoreCount.Trim())
                            {
                                cccCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCoreCount; // Current
                                if (!String.IsNullOrEmpty(oldComputer.CpuCoreCount))
                                {
                                    cccPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCoreCount;// Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                cccCurrent = " ";
                            }
                        }

                        Run cccLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "CPU Core Count") + ": ", true, true, false);// CPU Core Count:
                        Run cccCur = OfficeWordAPIUtil.CreateRun(cccCurrent, false, false, false);
                        Run cccPre = OfficeWordAPIUtil.CreateRun(cccPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(cccPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(cccLabel);
                            pTemp.Add(cccCur);
                            pTemp.Add(cccPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(cccCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(cccLabel);
                            pTemp.Add(cccCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // The Windows key is printed in full in the cell whenever it is shown: as the
                    // raw value for computers with no old match, and as Current/Previous text when
                    // it differs.
                    if (computer.WindowsKey.Trim().Length > 0)
                    {
                        string wkCurrent = computer.WindowsKey;
                        string wkPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.WindowsKey.Trim() != computer.WindowsKey.Trim())
                            {
                                wkCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.WindowsKey; // Current
                                if (!String.IsNullOrEmpty(oldComputer.WindowsKey))
                                {
                                    wkPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.WindowsKey; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                wkCurrent = " ";
                            }
                        }

                        Run wkLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S118", "Windows Key") + ": ", true, true, false); // Windows Key:
                        Run wkCur = OfficeWordAPIUtil.CreateRun(wkCurrent, false, false, false);
                        Run wkPre = OfficeWordAPIUtil.CreateRun(wkPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(wkPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(wkLabel);
                            pTemp.Add(wkCur);
                            pTemp.Add(wkPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(wkCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(wkLabel);
                            pTemp.Add(wkCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Make and model uses the same pattern; since the comparison is trimmed but
                    // case-sensitive, a change only in letter case is reported as a change.
                    if (computer.MakeModel.Trim().Length > 0)
                    {
                        string mmCurrent = computer.MakeModel;
                        string mmPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.MakeModel.Trim() != computer.MakeModel.Trim())
                            {
                                mmCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.MakeModel; // Current
                                if (!String.IsNullOrEmpty(oldComputer.MakeModel))
                                {
                                    mmPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.MakeModel; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                mmCurrent = " ";
                            }
                        }

                        Run mmLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S119", "Make and Model") + ": ", true, true, false);// Make and Model:
                        Run mmCur = OfficeWordAPIUtil.CreateRun(mmCurrent, false, false, false);
                        Run mmPre = OfficeWordAPIUtil.CreateRun(mmPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(mmPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(mmLabel);
                            pTemp.Add(mmCur);
                            pTemp.Add(mmPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(mmCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(mmLabel);
                            pTemp.Add(mmCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Memory-bank reporting is gated on the current computer having banks, and one
                    // "Memory Banks:" heading is shared across the deleted, added and changed
                    // passes through hasMemoryBanks. Unlike the earlier sections, these passes set
                    // isData but not hasAnalysisData, so the blank-paragraph fallback at the end
                    // still adds a paragraph after them.
                    if (computer.MemoryBanks.Count > 0)
                    {
                        bool hasMemoryBanks = false;
                        if (oldComputer != null)
                        {
                            foreach (MemoryBank d in oldComputer.MemoryBanks)
                            {
                                // Deleted banks come from the old computer. The heading and isData
                                // are set before the conversion is attempted, so they stay in
                                // place even if the line itself cannot be built.
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!hasMemoryBanks)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                        hasMemoryBanks = true;
                                    }

                                    isData = true;
                                    try
                                    {
                                        // Available is converted with Convert.ToBoolean. True
                                        // prints the localised "[Deleted] <slot available>" text;
                                        // false prints "[Deleted] name : form-detail-size-speed
                                        // MHz", for example "[Deleted] DIMM0 : DIMM-DDR4-8192-2400
                                        // MHz".
                                        bool available = Convert.ToBoolean(d.Available);
                                        if (available)
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center)); // [Deleted] <slot available>
                                        }
                                        else
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                                    d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center)); // Deleted
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A failed conversion or build is written to the report
                                        // log, and only that one bank line is left out; the rest
                                        // of the cell carries on.
                                        ReportLogger.Log($"Error adding column: " + e);
                                    }
                                }
                            }
                        }
                        // Added banks are read from the current computer and printed after all
                        // deleted ones, in the same two formats, with the Added tag.
                        foreach (MemoryBank d in computer.MemoryBanks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!hasMemoryBanks)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                    hasMemoryBanks = true;
                                }

                                isData = true;
                                try
                                {
                                    bool available = Convert.ToBoolean(d.Available);
                                    if (available)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S122", "[Added] <slot available>"), HorizontalAlignmentType.Center)); // [Added] <slot available>
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                                d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center)); // Added
                                    }
                                }
                                catch (Exception e) { }
                            }
                        }
                        foreach (MemoryBank d in computer.MemoryBanks)
                        {
                            // Changed banks are read from the current computer and printed last;
                            // each can produce a current line and, when an equal bank is found in
                            // the old computer, a previous line.
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!hasMemoryBanks)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                    hasMemoryBanks = true;
                                }

                                isData = true;
                                MemoryBank oldMemoryBank = null;
                                if (oldComputer != null)
                                {
                                    // The old bank is found through MemoryBank equality; with no
                                    // old computer or no equal entry it stays null, and only the
                                    // current line is printed.
                                    if (oldComputer.MemoryBanks.IndexOf(d) >= 0)
                                        oldMemoryBank = oldComputer.MemoryBanks[oldComputer.MemoryBanks.IndexOf(d)];
                                }

                                try
                                {
                                    bool available = Convert.ToBoolean(d.Available);
                                    if (available)
                                    {
                                        // When the current slot is available, the previous line is
                                        // the fixed "<slot available>" text whenever an old bank
                                        // was found, without checking the old bank's own Available
                                        // value.
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center)); // [Changed-Current] <slot available>

                                        if (oldMemoryBank != null)
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center)); // [Changed-Previous] <slot available>
                                        }
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + d.Name + " : " + // Changed-Current
                                                d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center));
                                        if (oldMemoryBank != null)
                                        {
                                            // When the current slot is occupied, the previous line
                                            // reflects the old bank's own state: a fixed "<slot
                                            // available>" text if its Available converts to true,
                                            // otherwise its name, form, detail, size and speed.
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " +
                                                (Convert.ToBoolean(oldMemoryBank.Available) ? "<slot available>" : oldMemoryBank.Name + " : " + oldMemoryBank.Form + "-" + oldMemoryBank.Detail + "-" + oldMemoryBank.Size + "-" + oldMemoryBank.Speed + " MHz"), HorizontalAlignmentType.Center)); // Changed-Previous
                                        }
                                    }
                                }
                                catch (Exception e) { }
                            }
                        }
                    }
                    // CPU reporting has only deleted and added passes; a CPU marked Changed is not
                    // listed here. The heading "CPUs:" is fixed text and is written once, before
                    // the first listed CPU. Each entry reads "[tag] name : Tag-Cores".
                    if (computer.Cpus.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            // Deleted CPUs are read from the old computer, but only if the current
                            // computer still has at least one CPU, because of the outer count
                            // check.
                            foreach (Cpu d in oldComputer.Cpus)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                            d.Tag + "-" + d.Cores, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        // Added CPUs come from the current computer and follow the deleted ones
                        // under the same heading.
                        foreach (Cpu d in computer.Cpus)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                        d.Tag + "-" + d.Cores, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // System slots follow the same deleted-then-added pattern with a localised
                    // heading; each entry reads "[tag] name : slot-usage-status", and slots marked
                    // Changed are not listed.
                    if (computer.SystemSlots.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (SystemSlot d in oldComputer.SystemSlots)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));// System Slots:
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                            d.Slot + "-" + d.Usage + "-" + d.Status, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        foreach (SystemSlot d in computer.SystemSlots)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));// System Slots:
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                        d.Slot + "-" + d.Usage + "-" + d.Status, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // NICs use the same two passes under the fixed heading "NICs:". Each entry
                    // leads with the MAC address, then "IpAddresses-ServiceName-Caption"; this IP
                    // text is printed as stored and is separate from the port lookups above.
                    if (computer.Nics.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (Nic d in oldComputer.Nics)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.MacAddress + " : " +
                                            d.IpAddresses + "-" + d.ServiceName + "-" + d.Caption, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        foreach (Nic d in computer.Nics)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.MacAddress + " : " +
                                        d.IpAddresses + "-" + d.ServiceName + "-" + d.Caption, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // The OS detail block needs a current Os object. Each field inside it appears
                    // only when it differs from the old computer's Os. The old values are read
                    // only when both the old computer and its Os exist.
                    if (computer.Os != null)
                    {
                        if (computer.Os.Dep.Trim().Length > 0)
                        {
                            // Unlike the service-tag group, each OS field starts as a blank, so a
                            // computer with no old match or no old Os shows no OS details at all
                            // and does not mark the row.
                            string depCurrent = " ";
                            string depPrevious = string.Empty;
                            // Both the old computer and its Os must be present before any old
                            // field is read; otherwise the field keeps its blank default and no
                            // paragraph is written.
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Dep.Trim() != computer.Os.Dep.Trim())
                                {
                                    depCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Dep; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Dep))
                                    {
                                        depPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Dep; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    depCurrent = " ";
                                }
                            }

                            // The DEP label is fixed text; the other OS labels are localised. When
                            // DEP differs, the paragraph reads "DEP: Current: x, Previous: y", and
                            // the Previous part is dropped when the old value is empty.
                            Run dLabel = OfficeWordAPIUtil.CreateRun("DEP: ", true, true, false);
                            Run dCur = OfficeWordAPIUtil.CreateRun(depCurrent, false, false, false);
                            Run dPre = OfficeWordAPIUtil.CreateRun(depPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(depPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(dLabel);
                                pTemp.Add(dCur);
                                pTemp.Add(dPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(depCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(dLabel);
                                pTemp.Add(dCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // OS manufacturer works the same way: written only as a Current/Previous
                        // pair when the trimmed values differ, otherwise nothing, while
                        // hasAnalysisData is still set.
                        if (computer.Os.Manufacturer.Trim().Length > 0)
                        {
                            string omCurrent = " ";
                            string omPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Manufacturer.Trim() != computer.Os.Manufacturer.Trim())
                                {
                                    omCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Manufacturer; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Manufacturer))
                                    {
                                        omPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Manufacturer; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    omCurrent = " ";
                                }
                            }

                            Run omLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "OS Manufacturer") + ": ", true, true, false); // OS Manufacturer:
                            Run omCur = OfficeWordAPIUtil.CreateRun(omCurrent, false, false, false);
                            Run omPre = OfficeWordAPIUtil.CreateRun(omPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(omPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(omLabel);
                                pTemp.Add(omCur);
                                pTemp.Add(omPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(omCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(omLabel);
                                pTemp.Add(omCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // OS version uses a text comparison of the trimmed strings, so any textual
                        // difference in the version is reported, with no numeric ordering
                        // involved.
                        if (computer.Os.OsVersion.Trim().Length > 0)
                        {
                            string ovCurrent = " ";
                            string ovPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.OsVersion.Trim() != computer.Os.OsVersion.Trim())
                                {
                                    ovCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.OsVersion; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.OsVersion))
                                    {
                                        ovPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.OsVersion; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ovCurrent = " ";
                                }
                            }

                            Run ovLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S127", "OS Version") + ": ", true, true, false); // OS Version:
                            Run ovCur = OfficeWordAPIUtil.CreateRun(ovCurrent, false, false, false);
                            Run ovPre = OfficeWordAPIUtil.CreateRun(ovPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ovPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovLabel);
                                pTemp.Add(ovCur);
                                pTemp.Add(ovPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ovCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovLabel);
                                pTemp.Add(ovCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // OS caption changes are reported as one inline paragraph, for example "OS
                        // Caption: Current: x, Previous: y".
                        if (computer.Os.Caption.Trim().Length > 0)
                        {
                            string ocCurrent = " ";
                            string ocPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Caption.Trim() != computer.Os.Caption.Trim())
                                {
                                    ocCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Caption; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Caption))
                                    {
                                        ocPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Caption; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ocCurrent = " ";
                                }
                            }

                            Run ocLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S128", "OS Caption") + ": ", true, true, false); // OS Caption:
                            Run ocCur = OfficeWordAPIUtil.CreateRun(ocCurrent, false, false, false);
                            Run ocPre = OfficeWordAPIUtil.CreateRun(ocPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ocPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ocLabel);
                                pTemp.Add(ocCur);
                                pTemp.Add(ocPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ocCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ocLabel);
                                pTemp.Add(ocCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // Virtual memory is compared and printed as the stored text, with no unit
                        // added, unlike the RAM cell, which appends " MB".
                        if (computer.Os.VirtualMemory.Trim().Length > 0)
                        {
                            string ovmCurrent = " ";
                            string ovmPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.VirtualMemory.Trim() != computer.Os.VirtualMemory.Trim())
                                {
                                    ovmCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.VirtualMemory; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.VirtualMemory))
                                    {
                                        ovmPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.VirtualMemory; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ovmCurrent = " ";
                                }
                            }

                            Run ovmLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S129", "OS Virtual Memory") + ": ", true, true, false); // OS Virtual Memory:
                            Run ovmCur = OfficeWordAPIUtil.CreateRun(ovmCurrent, false, false, false);
                            Run ovmPre = OfficeWordAPIUtil.CreateRun(ovmPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ovmPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovmLabel);
                                pTemp.Add(ovmCur);
                                pTemp.Add(ovmPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ovmCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovmLabel);
                                pTemp.Add(ovmCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // The system directory is reported only when its trimmed text differs
                        // between the two assessments.
                        if (computer.Os.SystemDir.Trim().Length > 0)
                        {
                            string osdCurrent = " ";
                            string osdPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.SystemDir.Trim() != computer.Os.SystemDir.Trim())
                                {
                                    osdCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.SystemDir; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.SystemDir))
                                    {
                                        osdPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.SystemDir; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    osdCurrent = " ";
                                }
                            }

                            Run osdLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S130", "OS System Directory") + ": ", true, true, false);// OS System Directory:
                            Run osdCur = OfficeWordAPIUtil.CreateRun(osdCurrent, false, false, false);
                            Run osdPre = OfficeWordAPIUtil.CreateRun(osdPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(osdPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(osdLabel);
                                pTemp.Add(osdCur);
                                pTemp.Add(osdPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(osdCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(osdLabel);
                                pTemp.Add(osdCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        // The Windows directory is the last OS field; with the five before it, a
                        // matched computer whose OS details all changed gets seven separate
                        // paragraphs here.
                        if (computer.Os.WindowsDir.Trim().Length > 0)
                        {
                            string owdCurrent = " ";
                            string owdPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.WindowsDir.Trim() != computer.Os.WindowsDir.Trim())
                                {
                                    owdCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.WindowsDir; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.WindowsDir))
                                    {
                                        owdPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.WindowsDir; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    owdCurrent = " ";
                                }
                            }

                            Run owdLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S131", "OS Windows Directory") + ": ", true, true, false); //OS Windows Directory:
                            Run owdCur = OfficeWordAPIUtil.CreateRun(owdCurrent, false, false, false);
                            Run owdPre = OfficeWordAPIUtil.CreateRun(owdPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(owdPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(owdLabel);
                                pTemp.Add(owdCur);
                                pTemp.Add(owdPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(owdCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(owdLabel);
                                pTemp.Add(owdCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                    }
                    // A Word table cell has to contain at least one paragraph, so a blank one is
                    // added when no tracked section ran. Memory, CPU, slot and NIC sections do not
                    // set the flag, so the blank paragraph is also appended after their lines.
                    if (!hasAnalysisData)
                    {
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                    }
                    else
                    {
                        // A section can set hasAnalysisData without writing anything (an unchanged
                        // service tag, for example), so the real content count is checked as well,
                        // to avoid handing over an empty cell.
                        if (computerAnalysis.GetContentElements().Count == 0)
                        {
                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                        }
                    }

                    // Cells are appended in the same order as the header: name, OS, CPU, RAM,
                    // analysis.
                    aggServersRow.Add(computerName);
                    aggServersRow.Add(computerOS);
                    aggServersRow.Add(computerCPU);
                    aggServersRow.Add(computerRAM);
                    aggServersRow.Add(computerAnalysis);

                    // The row is attached only if some section marked a change; fully built rows
                    // for unchanged computers are discarded.
                    if (isData)
                    {
                        OfficeWordAPIUtil.AddRowToTable(singleAggServersTable, aggServersRow, 1);
                    }
                }
            }

            // Computers stored under domain id -1 have no domain object, so they are fetched
            // directly from both assessments and matched without any domain step.
            List<Computer> computersListDomainlessRetired = networkAssessment.GetSortedComputersDataForDomainWithCache(-1).Values.ToList();
            List<Computer> oldComputersListDomainlessRetired = oldNetworkAssessment.GetSortedComputersDataForDomainWithCache(-1).Values.ToList();
            // The block is entered if either list has entries, but the loop walks only the current
            // list, so computers found only in the old -1 list never get a row.
            if (computersListDomainlessRetired.Count > 0 || oldComputersListDomainlessRetired.Count > 0)
            {
                // oldComputer is declared once for the whole pass, but every iteration sets it to
                // the match or to null, so no value carries over between computers.
                Computer oldComputer = null;
                computersListDomainlessRetired.Sort();
                for (int j = 0; (j < computersListDomainlessRetired.Count); j++)
                {
                    Computer computer = computersListDomainlessRetired[j];
                    // Matching uses Computer equality against the old -1 list alone. A computer
                    // that moved into or out of a domain between the assessments finds no match
                    // here and takes the "no previous data" path.
                    if (oldComputersListDomainlessRetired.IndexOf(computer) >= 0)
                    {
                        oldComputer = oldComputersListDomainlessRetired[oldComputersListDomainlessRetired.IndexOf(computer)];
                    }
                    else
                    {
                        oldComputer = null;
                    }
                    Row aggServersRow = new Row();
                    bool isData = false;

                    // Hostname
                    Cell computerName = new Cell();
                    // The name prefix is the localised "No Domain" string, looked up under a
                    // separate "WindowsPatch" category rather than the report's own category, so
                    // changing that category's entry also changes these names.
                    computerName.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("WindowsPatch", "S75", "No Domain") + "\\" + computer.Name, HorizontalAlignmentType.Center));

                    // OS
                    Cell computerOS = new Cell();
                    string osInfo = computer.OperatingSystems;
                    string osOld = string.Empty;
                    // For computers without a domain, the OS cell likewise shows only a
                    // Current/Previous pair on a real osBestValue difference; every other case
                    // gives a single blank paragraph.
                    if (oldComputer != null && oldComputer.osBestValue != computer.osBestValue)
                    {
                        osInfo = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.osBestValue; // Current
                        osOld = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.osBestValue; // Previous
                        isData = true;
                    }
                    else
                    {
                        osInfo = " ";
                    }
                    computerOS.Add(OfficeWordAPIUtil.CreateParagraph(osInfo, HorizontalAlignmentType.Center));
                    if (!String.IsNullOrEmpty(osOld))
                    {
                        computerOS.Add(OfficeWordAPIUtil.CreateParagraph(osOld, HorizontalAlignmentType.Center));
                    }

                    // CPU
                    Cell computerCPU = new Cell();
                    string cpu = string.Empty;
                    foreach (Cpu c in computer.Cpus)
                    {
                        cpu = c.Name;
                    }
                    // The CPU cell again compares only the last CPU name on each side, so adding a
                    // second CPU that sorts first in the list leaves the cell unchanged.
                    string cpuCurrent = cpu;
                    string cpuPrevious = string.Empty;
                    if (oldComputer != null)
                    {
                        string oldcpu = string.Empty;
                        foreach (Cpu c in oldComputer.Cpus)
                        {
                            oldcpu = c.Name;
                        }
                        if (cpu != oldcpu)
                        {
                            cpuCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + cpu; // Current
                            cpuPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldcpu; // Previous
                            isData = true;
                        }
                        else
                        {
                            cpuCurrent = " ";
                        }
                    }

                    computerCPU.Add(OfficeWordAPIUtil.CreateParagraph(cpuCurrent, HorizontalAlignmentType.Center));
                    if (!String.IsNullOrEmpty(cpuPrevious))
                    {
                        computerCPU.Add(OfficeWordAPIUtil.CreateParagraph(cpuPrevious, HorizontalAlignmentType.Center));
                    }

                    // RAM
                    Cell computerRAM = new Cell();
                    string ramd = computer.Ram;
                    if (ramd.Trim().Length > 0)
                    {
                        ramd = ramd + " MB";
                    }

                    String ramCurrent = ramd;
                    string ramPrevious = string.Empty;
                    if (oldComputer != null)
                    {
                        string oldRam = oldComputer.Ram;
                        if (oldRam.Trim().Length > 0)
                        {
                            oldRam = oldRam + " MB";
                        }
                        // Example: current Ram "16384" and old "8192" give "Current: 16384 MB"
                        // above "Previous: 8192 MB". A current value that is blank becomes
                        // "Current: " with nothing after it if the old one had a value.
                        if (ramd != oldRam)
                        {
                            ramCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + ramd; // Current
                            if (!String.IsNullOrEmpty(oldRam))
                            {
                                ramPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldRam; // Previous
                            }
                            isData = true;
                        }
                        else
                        {
                            ramCurrent = " ";
                        }
                    }

                    computerRAM.Add(OfficeWordAPIUtil.CreateParagraph(ramCurrent, HorizontalAlignmentType.Center));
                    if (!String.IsNullOrEmpty(ramPrevious))
                    {
                        computerRAM.Add(OfficeWordAPIUtil.CreateParagraph(ramPrevious, HorizontalAlignmentType.Center));
                    }

                    // Analysis
                    Cell computerAnalysis = new Cell();
                    bool hasAnalysisData = false;
                    // Scheduled-task handling here mirrors the domain pass: a heading whenever
                    // current tasks exist, then the split lines, and the old lines only when the
                    // trimmed texts differ.
                    if (computer.ScheduledTasks.Trim().Length > 0)
                    {
                        string tasksCurrent = computer.ScheduledTasks;
                        string tasksPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (computer.ScheduledTasks.Trim() != oldComputer.ScheduledTasks.Trim())
                            {
                                tasksCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ScheduledTasks; // Current
                                if (!String.IsNullOrEmpty(oldComputer.ScheduledTasks))
                                {
                                    tasksPrevious = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ScheduledTasks; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                tasksCurrent = " ";
                            }
                        }

                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S109", "Scheduled Tasks") + ":", HorizontalAlignmentType.Center, true, true, false));// Scheduled Tasks:
                        string[] tasksCurrentArr = tasksCurrent.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string s in tasksCurrentArr)
                        {
                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center));
                        }
                        if (!String.IsNullOrEmpty(tasksPrevious))
                        {
                            string[] tasksPrevArr = tasksPrevious.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string s in tasksPrevArr)
                            {
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center));
                            }
                        }
                        hasAnalysisData = true;
                    }

                    // Ports are again looked up per comma-separated IP of the computer, in both
                    // assessments, by the stored address text.
                    string[] ipAddresses = computer.IpAddresses.Split(',');
                    bool hasPortData = false;
                    foreach (string ipAddr in ipAddresses)
                    {
                        List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                        if (ports != null && ports.Count > 0)
                        {
                            hasPortData = true;
                            break;
                        }
                    }
                    if (hasPortData)
                    {
                        // As in the domain pass, the change flag covers all IPs together, so the
                        // "No Change" run is written only for IPs handled before the first change.
                        bool isChanged = false;
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Listening Ports") + ":", HorizontalAlignmentType.Center, true, true, false));// Listening Ports:
                        foreach (string ipAddr in ipAddresses)
                        {
                            List<Port> ports = networkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                            List<Port> oldPorts = oldNetworkAssessment.GetListeningPortsForComputerByIp(ipAddr);
                            List<Run> runs = new List<Run>();
                            if (ports != null)
                            {
                                foreach (Port port in ports)
                                {
                                    string desColor = "Black";
                                    if (port.IsInsecure())
                                    {
                                        desColor = "Red";
                                    }

                                    if (port.GetDescription() != string.Empty)
                                    {
                                        string desc = port.GetDescription();
                                        if (port.DiffStatus == Diffable.DiffStatusOptions.Added)
                                        {
                                            isData = true;
                                            desc = desc + " [Added] ";
                                            // Example: added ports P1 then P2 give runs "P1
                                            // [Added] " and ", P2 [Added] "; a deleted P3 after
                                            // them gives ", P3 [Deleted] ".
                                            if (runs.Count > 0)
                                            {
                                                desc = ", " + desc;
                                            }
                                            string[] descArr = desc.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                            foreach (string s in descArr)
                                            {
                                                Run runTemp = OfficeWordAPIUtil.CreateRunColor(s, false, false, false, desColor);
                                                runs.Add(runTemp);
                                            }
                                            isChanged = true;
                                        }
                                    }
                                }
                                if (oldPorts != null)
                                {
                                    foreach (Port oldPort in oldPorts)
                                    {
                                        string oldDesColor = "Black";
                                        if (oldPort.IsInsecure())
                                        {
                                            oldDesColor = "Red";
                                        }

                                        if (oldPort.GetDescription() != string.Empty)
                                        {
                                            string oldDesc = oldPort.GetDescription();
                                            if (oldPort.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                            {
                                                isData = true;
                                                oldDesc = oldDesc + " [" + IL8NHelper._getstring(category, "S47", "Deleted") + "] ";
                                                if (runs.Count > 0)
                                                {
                                                    oldDesc = ", " + oldDesc;
                                                }
                                                string[] oldDescArr = oldDesc.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                                foreach (string s in oldDescArr)
                                                {
                                                    Run runTemp = OfficeWordAPIUtil.CreateRunColor(s, false, false, false, oldDesColor);
                                                    runs.Add(runTemp);
                                                }
                                                isChanged = true;
                                            }
                                        }
                                    }
                                }
                                // A "No Change" run is written for an IP only if no port so far in
                                // this section was marked Added or Deleted.
                                if (!isChanged)
                                {
                                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "No Change"), false, false, false)); // No Change
                                }
                                Paragraph pTemp = new Paragraph();
                                foreach (Run r in runs)
                                {
                                    pTemp.Add(r);
                                }
                                computerAnalysis.Add(pTemp);
                            }
                        }
                        hasAnalysisData = true;
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                    }
                    // The disk section requires current disks; deleted disks come from the old
                    // computer, then added and changed disks from the current one, under one
                    // shared heading.
                    if (computer.Disks.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (Disk d in oldComputer.Disks)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                        added = true;
                                    }

                                    isData = true;
                                    double availDeleted = Convert.ToDouble(d.Avail);
                                    double totalDeleted = Convert.ToDouble(d.Total);
                                    // Example: Avail 12 of Total 240 is a free share of 0.05, so
                                    // 95% is used; it is not red because 12 is not under 5, even
                                    // though the share is at the limit.
                                    double percentdeleted = 100 - ((availDeleted / totalDeleted) * 100);
                                    string dsc = "[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Drive + " " +
                                                        d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                        Math.Round(percentdeleted, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                    // Both conditions must hold for red: Avail 4 of Total 100
                                    // (0.04) is red, while Avail 4 of Total 60 (about 0.067) stays
                                    // black.
                                    if (availDeleted < 5 && (availDeleted / totalDeleted) < 0.05)
                                    {
                                        Paragraph pTemp = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                        Run rTemp = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                        pTemp.Add(rTemp);
                                        computerAnalysis.Add(pTemp);
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                    }
                                    hasAnalysisData = true;
                                }
                            }
                        }
                        foreach (Disk d in computer.Disks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                    added = true;
                                }

                                isData = true;
                                double availAdded = Convert.ToDouble(d.Avail);
                                double totalAdded = Convert.ToDouble(d.Total);
                                double percentadded = 100 - ((availAdded / totalAdded) * 100);
                                string dsc = "[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Drive + " " +
                                                    d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(percentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                if (availAdded < 5 && (availAdded / totalAdded) < 0.05)
                                {
                                    Paragraph pTemp = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTemp = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                    pTemp.Add(rTemp);
                                    computerAnalysis.Add(pTemp);
                                }
                                else
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                }
                                hasAnalysisData = true;
                            }
                        }
                        foreach (Disk d in computer.Disks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, true, true, false));// Disk Capacity:
                                    added = true;
                                }

                                isData = true;
                                // The previous disk is taken from the old computer by Disk
                                // equality; the current disk alone decides whether both lines are
                                // red.
                                Disk oldDisk = oldComputer.Disks[oldComputer.Disks.IndexOf(d)];
                                double availAdded = Convert.ToDouble(d.Avail);
                                double totalAdded = Convert.ToDouble(d.Total);
                                double percentadded = 100 - ((availAdded / totalAdded) * 100);
                                double oldpercentadded = 100 - ((Convert.ToDouble(oldDisk.Avail) / Convert.ToDouble(oldDisk.Total)) * 100);

                                string dsc = "[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + d.Drive + " " + // Changed-Current
                                                    d.Total + " GB / " + d.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(percentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                string oldDsc = "[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + oldDisk.Drive + " " + // Changed-Previous
                                                    oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " +
                                                    Math.Round(oldpercentadded, 2).ToString() + "% " + IL8NHelper._getstring(category, "S112", "used");
                                if (availAdded < 5 && (availAdded / totalAdded) < 0.05)
                                {
                                    Paragraph pTempCur = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTempCur = OfficeWordAPIUtil.CreateRunColor(dsc, false, false, false, "Red");
                                    pTempCur.Add(rTempCur);
                                    computerAnalysis.Add(pTempCur);

                                    Paragraph pTempPrev = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Center);
                                    Run rTempPrev = OfficeWordAPIUtil.CreateRunColor(oldDsc, false, false, false, "Red");
                                    pTempPrev.Add(rTempPrev);
                                    computerAnalysis.Add(pTempPrev);
                                }
                                else
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(dsc, HorizontalAlignmentType.Center));
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(oldDsc, HorizontalAlignmentType.Center));
                                }
                                hasAnalysisData = true;
                            }
                        }
                    }

                    // Service tag for a computer without a domain: shown raw when there is no old
                    // match, hidden when unchanged, and an inline Current/Previous pair when it
                    // differs.
                    if (computer.ServiceTag.Trim().Length > 0)
                    {
                        string stCurrent = computer.ServiceTag;
                        string stPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.ServiceTag.Trim() != computer.ServiceTag.Trim())
                            {
                                stCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ServiceTag; // Current
                                if (!String.IsNullOrEmpty(oldComputer.ServiceTag))
                                {
                                    stPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ServiceTag; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                stCurrent = " ";
                            }
                        }

                        Run stLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S115", "Service Tag") + ": ", true, true, false); // Service Tag:
                        Run stCur = OfficeWordAPIUtil.CreateRun(stCurrent, false, false, false);
                        Run sTPre = OfficeWordAPIUtil.CreateRun(stPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(stPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(stLabel);
                            pTemp.Add(stCur);
                            pTemp.Add(sTPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(stCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(stLabel);
                            pTemp.Add(stCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // CPU count compares trimmed text; a count that is the same but padded
                    // differently is treated as unchanged.
                    if (computer.CpuCount.Trim().Length > 0)
                    {
                        string ccCurrent = computer.CpuCount;
                        string ccPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.CpuCount.Trim() != computer.CpuCount.Trim())
                            {
                                ccCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCount; // Current
                                if (!String.IsNullOrEmpty(oldComputer.CpuCount))
                                {
                                    ccPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCount; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                ccCurrent = " ";
                            }
                        }

                        Run ccLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "CPU Count") + ": ", true, true, false); // CPU Count:
                        Run ccCur = OfficeWordAPIUtil.CreateRun(ccCurrent, false, false, false);
                        Run ccPre = OfficeWordAPIUtil.CreateRun(ccPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(ccPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(ccLabel);
                            pTemp.Add(ccCur);
                            pTemp.Add(ccPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(ccCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(ccLabel);
                            pTemp.Add(ccCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // CPU core count is handled in the same way; an old value that is empty yields
                    // "Current: x" with no Previous part, but still marks the row.
                    if (computer.CpuCoreCount.Trim().Length > 0)
                    {
                        string cccCurrent = computer.CpuCoreCount;
                        string cccPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.CpuCoreCount.Trim() != computer.CpuCoreCount.Trim())
                            {
                                cccCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCoreCount; // Current
                                if (!String.IsNullOrEmpty(oldComputer.CpuCoreCount))
                                {
                                    cccPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCoreCount; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                cccCurrent = " ";
                            }
                        }

                        Run cccLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "CPU Core Count") + ": ", true, true, false);// CPU Core Count:
                        Run cccCur = OfficeWordAPIUtil.CreateRun(cccCurrent, false, false, false);
                        Run cccPre = OfficeWordAPIUtil.CreateRun(cccPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(cccPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(cccLabel);
                            pTemp.Add(cccCur);
                            pTemp.Add(cccPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(cccCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(cccLabel);
                            pTemp.Add(cccCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Windows key: a changed key shows both the current and the previous value in
                    // one paragraph.
                    if (computer.WindowsKey.Trim().Length > 0)
                    {
                        string wkCurrent = computer.WindowsKey;
                        string wkPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.WindowsKey.Trim() != computer.WindowsKey.Trim())
                            {
                                wkCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.WindowsKey; // Current
                                if (!String.IsNullOrEmpty(oldComputer.WindowsKey))
                                {
                                    wkPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.WindowsKey; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                wkCurrent = " ";
                            }
                        }

                        Run wkLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S118", "Windows Key") + ": ", true, true, false); // Windows Key:
                        Run wkCur = OfficeWordAPIUtil.CreateRun(wkCurrent, false, false, false);
                        Run wkPre = OfficeWordAPIUtil.CreateRun(wkPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(wkPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(wkLabel);
                            pTemp.Add(wkCur);
                            pTemp.Add(wkPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(wkCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(wkLabel);
                            pTemp.Add(wkCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Make and model: the raw value is shown for computers with no old match, but
                    // it alone never keeps the row.
                    if (computer.MakeModel.Trim().Length > 0)
                    {
                        string mmCurrent = computer.MakeModel;
                        string mmPrevious = string.Empty;
                        if (oldComputer != null)
                        {
                            if (oldComputer.MakeModel.Trim() != computer.MakeModel.Trim())
                            {
                                mmCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.MakeModel; // Current
                                if (!String.IsNullOrEmpty(oldComputer.MakeModel))
                                {
                                    mmPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.MakeModel; // Previous
                                }
                                isData = true;
                            }
                            else
                            {
                                mmCurrent = " ";
                            }
                        }

                        Run mmLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S119", "Make and Model") + ": ", true, true, false);// Make and Model:
                        Run mmCur = OfficeWordAPIUtil.CreateRun(mmCurrent, false, false, false);
                        Run mmPre = OfficeWordAPIUtil.CreateRun(mmPrevious, false, false, false);
                        if (!string.IsNullOrEmpty(mmPrevious))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(mmLabel);
                            pTemp.Add(mmCur);
                            pTemp.Add(mmPre);
                            computerAnalysis.Add(pTemp);
                        }
                        else if (!string.IsNullOrEmpty(mmCurrent.Trim()))
                        {
                            Paragraph pTemp = new Paragraph();
                            pTemp.Add(mmLabel);
                            pTemp.Add(mmCur);
                            computerAnalysis.Add(pTemp);
                        }

                        hasAnalysisData = true;
                    }
                    // Memory banks for computers without a domain: deleted banks from the old
                    // computer, then added and changed banks from the current one, under one
                    // heading; none of these passes sets hasAnalysisData.
                    if (computer.MemoryBanks.Count > 0)
                    {
                        bool hasMemoryBanks = false;
                        if (oldComputer != null)
                        {
                            foreach (MemoryBank d in oldComputer.MemoryBanks)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!hasMemoryBanks)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                        hasMemoryBanks = true;
                                    }

                                    isData = true;
                                    try
                                    {
                                        // An available slot prints the localised slot-available
                                        // text; otherwise the bank's name, form, detail, size and
                                        // speed are joined with dashes and end in " MHz".
                                        bool available = Convert.ToBoolean(d.Available);
                                        if (available)
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center)); // [Deleted] <slot available>
                                        }
                                        else
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                                    d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center)); // Deleted
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A failure while building a deleted bank's line is
                                        // logged, and only that line is missing from the cell.
                                        ReportLogger.Log($"Error adding column: " + e);
                                    }
                                }
                            }
                        }
                        foreach (MemoryBank d in computer.MemoryBanks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!hasMemoryBanks)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                    hasMemoryBanks = true;
                                }

                                isData = true;
                                try
                                {
                                    bool available = Convert.ToBoolean(d.Available);
                                    if (available)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S122", "[Added] <slot available>"), HorizontalAlignmentType.Center)); // [Added] <slot available>
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                                d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center)); // Added
                                    }
                                }
                                catch (Exception e) { }
                            }
                        }
                        foreach (MemoryBank d in computer.MemoryBanks)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!hasMemoryBanks)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, true, true, false));// Memory Banks:
                                    hasMemoryBanks = true;
                                }

                                isData = true;
                                MemoryBank oldMemoryBank = null;
                                if (oldComputer != null)
                                {
                                    // The old bank for a Changed entry is found only if the old
                                    // computer exists and holds an equal bank; otherwise only the
                                    // current line appears.
                                    if (oldComputer.MemoryBanks.IndexOf(d) >= 0)
                                        oldMemoryBank = oldComputer.MemoryBanks[oldComputer.MemoryBanks.IndexOf(d)];
                                }

                                try
                                {
                                    bool available = Convert.ToBoolean(d.Available);
                                    if (available)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center)); // [Changed-Current] <slot available>

                                        if (oldMemoryBank != null)
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center)); // [Changed-Previous] <slot available>
                                        }
                                    }
                                    else
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + d.Name + " : " + // Changed-Current
                                                d.Form + "-" + d.Detail + "-" + d.Size + "-" + d.Speed + " MHz", HorizontalAlignmentType.Center));
                                        if (oldMemoryBank != null)
                                        {
                                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + // Changed-Previous
                                                    (Convert.ToBoolean(oldMemoryBank.Available) ? "<slot available>" : oldMemoryBank.Name + " : " + oldMemoryBank.Form + "-" + oldMemoryBank.Detail + "-" + oldMemoryBank.Size + "-" + oldMemoryBank.Speed + " MHz"), HorizontalAlignmentType.Center));
                                        }
                                    }
                                }
                                catch (Exception e) { }
                            }
                        }
                    }
                    // CPUs: deleted from the old computer, then added from the current one, under
                    // the fixed "CPUs:" heading; entries marked Changed are not printed.
                    if (computer.Cpus.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (Cpu d in oldComputer.Cpus)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                            d.Tag + "-" + d.Cores, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        foreach (Cpu d in computer.Cpus)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, true, true, false));
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                        d.Tag + "-" + d.Cores, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // System slots: the same two passes, with the localised heading written once
                    // before the first entry.
                    if (computer.SystemSlots.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (SystemSlot d in oldComputer.SystemSlots)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));// System Slots:
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.Name + " : " +
                                            d.Slot + "-" + d.Usage + "-" + d.Status, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        foreach (SystemSlot d in computer.SystemSlots)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, true, true, false));// System Slots:
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.Name + " : " +
                                        d.Slot + "-" + d.Usage + "-" + d.Status, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // NICs: deleted entries from the old computer, then added entries from the
                    // current one, each as MAC address, IP text, service name and caption.
                    if (computer.Nics.Count > 0)
                    {
                        bool added = false;
                        if (oldComputer != null)
                        {
                            foreach (Nic d in oldComputer.Nics)
                            {
                                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!added)
                                    {
                                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                        added = true;
                                    }

                                    isData = true;
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + d.MacAddress + " : " +
                                            d.IpAddresses + "-" + d.ServiceName + "-" + d.Caption, HorizontalAlignmentType.Center)); // Deleted
                                }
                            }
                        }
                        foreach (Nic d in computer.Nics)
                        {
                            if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!added)
                                {
                                    computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, true, true, false));
                                    added = true;
                                }

                                isData = true;
                                computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + d.MacAddress + " : " +
                                        d.IpAddresses + "-" + d.ServiceName + "-" + d.Caption, HorizontalAlignmentType.Center)); // Added
                            }
                        }
                    }
                    // OS details for computers without a domain appear only when both the current
                    // Os and a matched old Os exist and a field differs.
                    if (computer.Os != null)
                    {
                        if (computer.Os.Dep.Trim().Length > 0)
                        {
                            // Each OS field defaults to a blank, so nothing is written and isData
                            // stays untouched when there is no old Os to compare against.
                            string depCurrent = " ";
                            string depPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Dep.Trim() != computer.Os.Dep.Trim())
                                {
                                    depCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Dep; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Dep))
                                    {
                                        depPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Dep; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    depCurrent = " ";
                                }
                            }

                            Run dLabel = OfficeWordAPIUtil.CreateRun("DEP: ", true, true, false);
                            Run dCur = OfficeWordAPIUtil.CreateRun(depCurrent, false, false, false);
                            Run dPre = OfficeWordAPIUtil.CreateRun(depPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(depPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(dLabel);
                                pTemp.Add(dCur);
                                pTemp.Add(dPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(depCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(dLabel);
                                pTemp.Add(dCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.Manufacturer.Trim().Length > 0)
                        {
                            string omCurrent = " ";
                            string omPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Manufacturer.Trim() != computer.Os.Manufacturer.Trim())
                                {
                                    omCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Manufacturer; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Manufacturer))
                                    {
                                        omPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Manufacturer; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    omCurrent = " ";
                                }
                            }

                            Run omLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "OS Manufacturer") + ": ", true, true, false); // OS Manufacturer:
                            Run omCur = OfficeWordAPIUtil.CreateRun(omCurrent, false, false, false);
                            Run omPre = OfficeWordAPIUtil.CreateRun(omPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(omPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(omLabel);
                                pTemp.Add(omCur);
                                pTemp.Add(omPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(omCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(omLabel);
                                pTemp.Add(omCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.OsVersion.Trim().Length > 0)
                        {
                            string ovCurrent = " ";
                            string ovPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.OsVersion.Trim() != computer.Os.OsVersion.Trim())
                                {
                                    ovCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.OsVersion; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.OsVersion))
                                    {
                                        ovPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.OsVersion; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ovCurrent = " ";
                                }
                            }

                            Run ovLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S127", "OS Version") + ": ", true, true, false); // OS Version:
                            Run ovCur = OfficeWordAPIUtil.CreateRun(ovCurrent, false, false, false);
                            Run ovPre = OfficeWordAPIUtil.CreateRun(ovPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ovPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovLabel);
                                pTemp.Add(ovCur);
                                pTemp.Add(ovPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ovCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovLabel);
                                pTemp.Add(ovCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.Caption.Trim().Length > 0)
                        {
                            string ocCurrent = " ";
                            string ocPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.Caption.Trim() != computer.Os.Caption.Trim())
                                {
                                    ocCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Caption; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.Caption))
                                    {
                                        ocPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Caption; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ocCurrent = " ";
                                }
                            }

                            Run ocLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S128", "OS Caption") + ": ", true, true, false); // OS Caption:
                            Run ocCur = OfficeWordAPIUtil.CreateRun(ocCurrent, false, false, false);
                            Run ocPre = OfficeWordAPIUtil.CreateRun(ocPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ocPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ocLabel);
                                pTemp.Add(ocCur);
                                pTemp.Add(ocPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ocCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ocLabel);
                                pTemp.Add(ocCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.VirtualMemory.Trim().Length > 0)
                        {
                            string ovmCurrent = " ";
                            string ovmPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.VirtualMemory.Trim() != computer.Os.VirtualMemory.Trim())
                                {
                                    ovmCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.VirtualMemory; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.VirtualMemory))
                                    {
                                        ovmPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.VirtualMemory; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    ovmCurrent = " ";
                                }
                            }

                            Run ovmLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S129", "OS Virtual Memory") + ": ", true, true, false); // OS Virtual Memory:
                            Run ovmCur = OfficeWordAPIUtil.CreateRun(ovmCurrent, false, false, false);
                            Run ovmPre = OfficeWordAPIUtil.CreateRun(ovmPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(ovmPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovmLabel);
                                pTemp.Add(ovmCur);
                                pTemp.Add(ovmPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(ovmCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(ovmLabel);
                                pTemp.Add(ovmCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.SystemDir.Trim().Length > 0)
                        {
                            string osdCurrent = " ";
                            string osdPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.SystemDir.Trim() != computer.Os.SystemDir.Trim())
                                {
                                    osdCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.SystemDir; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.SystemDir))
                                    {
                                        osdPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.SystemDir; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    osdCurrent = " ";
                                }
                            }

                            Run osdLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S130", "OS System Directory") + ": ", true, true, false);// OS System Directory:
                            Run osdCur = OfficeWordAPIUtil.CreateRun(osdCurrent, false, false, false);
                            Run osdPre = OfficeWordAPIUtil.CreateRun(osdPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(osdPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(osdLabel);
                                pTemp.Add(osdCur);
                                pTemp.Add(osdPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(osdCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(osdLabel);
                                pTemp.Add(osdCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                        if (computer.Os.WindowsDir.Trim().Length > 0)
                        {
                            string owdCurrent = " ";
                            string owdPrevious = string.Empty;
                            if (oldComputer != null && oldComputer.Os != null)
                            {
                                if (oldComputer.Os.WindowsDir.Trim() != computer.Os.WindowsDir.Trim())
                                {
                                    owdCurrent = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.WindowsDir; // Current
                                    if (!String.IsNullOrEmpty(oldComputer.Os.WindowsDir))
                                    {
                                        owdPrevious = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.WindowsDir; // Previous
                                    }
                                    isData = true;
                                }
                                else
                                {
                                    owdCurrent = " ";
                                }
                            }

                            Run owdLabel = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S131", "OS Windows Directory") + ": ", true, true, false); //OS Windows Directory:
                            Run owdCur = OfficeWordAPIUtil.CreateRun(owdCurrent, false, false, false);
                            Run owdPre = OfficeWordAPIUtil.CreateRun(owdPrevious, false, false, false);
                            if (!string.IsNullOrEmpty(owdPrevious))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(owdLabel);
                                pTemp.Add(owdCur);
                                pTemp.Add(owdPre);
                                computerAnalysis.Add(pTemp);
                            }
                            else if (!string.IsNullOrEmpty(owdCurrent.Trim()))
                            {
                                Paragraph pTemp = new Paragraph();
                                pTemp.Add(owdLabel);
                                pTemp.Add(owdCur);
                                computerAnalysis.Add(pTemp);
                            }

                            hasAnalysisData = true;
                        }
                    }
                    // The same rule as in the domain pass: the analysis cell gets a blank
                    // paragraph when no tracked section ran.
                    if (!hasAnalysisData)
                    {
                        computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                    }
                    else
                    {
                        // And when sections ran but wrote nothing, the content count check
                        // supplies the blank paragraph instead.
                        if (computerAnalysis.GetContentElements().Count == 0)
                        {
                            computerAnalysis.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Center));
                        }
                    }

                    // The five cells go in header order, matching the column widths set at the
                    // start.
                    aggServersRow.Add(computerName);
                    aggServersRow.Add(computerOS);
                    aggServersRow.Add(computerCPU);
                    aggServersRow.Add(computerRAM);
                    aggServersRow.Add(computerAnalysis);

                    // Only rows with a recorded change reach the table, so unchanged computers
                    // without a domain leave no trace in the report.
                    if (isData)
                    {
                        OfficeWordAPIUtil.AddRowToTable(singleAggServersTable, aggServersRow, 1);
                    }
                }
            }

            // More than one entry means at least one data row was added after the header, from
            // either pass.
            if (singleAggServersTable.Content.Count > 1)
            {
                // Text size is applied to the whole table once all rows exist, so that every row
                // gets the same formatting before the table is placed in the document.
                OfficeWordAPIUtil.TableTextSize(singleAggServersTable);
                // The table is handed to the page chunk manager, which places it through the ref
                // document; this is the only place where pcm and the ref parameter are used.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, singleAggServersTable);
            }
            else
            {
                // With only the header present, the table is dropped and a single centred "No
                // Change" paragraph is added to the document instead.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"), HorizontalAlignmentType.Center, false, true, false); // No Change
            }
        }
    }
}
