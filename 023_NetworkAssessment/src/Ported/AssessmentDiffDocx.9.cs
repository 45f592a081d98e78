/*
 * Builds a Word table that compares each computer in the current network assessment with its match
 * in a previous assessment, then appends the table to the document body. AddDetailedServerTable
 * walks every domain and its sorted computers, pairing each with an equal domain and computer from
 * the previous assessment. It fills five cells per computer: name, OS, CPU, RAM, and an analysis
 * cell built from scheduled tasks, listening ports and disks, plus hardware and OS details when
 * Protocol is at least 2. Every section can set one per-row changed flag, and only rows with that
 * flag set enter the table.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// The table is built in full and added to assessmentDoc.Body only after every row is done,
        /// so an exception escaping midway leaves the document without the table. Neither
        /// assessment is checked for null: oldNetworkAssessment is read for domains and scan
        /// records on every pass. A computer gets a row only when a comparison sets its changed
        /// flag, so two identical assessments yield a table holding just the header row.
        /// </summary>
        public static void AddDetailedServerTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment)
        {
            //add server by server table
            Table serverTable = new Table(StandardBorderStyle.BorderStyle2);
            // Relative widths for the five columns in header order: name, O/S, CPU and RAM take 10
            // each and Analysis takes 60, a total of 100. The array is passed only with the header
            // row. The data rows built later create plain Cell objects with no widths of their
            // own.
            int[] serverHeaders = new int[] { 10, 10, 10, 10, 60 };

            //add header row
            Row serverHeaderRow = OfficeApiUtil.AddRowToTable(serverTable,
                new string[] { IL8NHelper._getstring(category, "S59", "Computer Name"),
                                    "O/S",
                                    "CPU",
                                    "RAM",
                                    IL8NHelper._getstring(category, "S106", "Analysis")},
                HorizontalAlignmentType.Center,
                _defaultFontName,
                22, //half-point font size
                false, false, serverHeaders, ShadingPattern.Clear);

            //set document cell margins to 5 points
            serverTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            // Both margins are set on the table object itself, not on any single cell, and they
            // use the same 50-twip Width value.
            serverTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);

            // serverHeaderRow is kept from AddRowToTable so it can be handed to
            // AddTableHeadingRowRepeat; the data rows are never passed to it.
            AddTableHeadingRowRepeat(serverHeaderRow);

            // Index 0 is the header row, the only row in the table at this point, so
            // _colorHeaderRowColor is applied to it and to no data row.
            OfficeApiUtil.SetRowColor(serverTable, 0, _colorHeaderRowColor);

            // Only domains of the current assessment are walked, so a domain that exists only in
            // the previous assessment produces no rows at all.
            foreach (Domain domain in networkAssessment.Domains)
            {
                // Reset for every domain. It stays null when the previous assessment holds no
                // equal domain, and then every computer in this domain is compared against no
                // previous computer.
                Domain oldDomain = null;

                // Declared once per domain and cleared again at the top of each computer
                // iteration.
                Computer oldComputer = null;

                // List.IndexOf uses the default equality of Domain, so the pairing follows
                // Domain.Equals rather than position in either list. The search runs twice: once
                // to test for a match and once to fetch it.
                if (oldNetworkAssessment.Domains.IndexOf(domain) >= 0)
                {
                    oldDomain = oldNetworkAssessment.Domains[oldNetworkAssessment.Domains.IndexOf(domain)];
                }

                // computers refers to the same List object that domain holds, so the in-place sort
                // that follows reorders domain.Computers itself, not a copy.
                List<Computer> computers = domain.Computers;
                // The default comparer of Computer sets the row order in the table. The previous
                // assessment's lists are not sorted; that order does not matter because they are
                // only searched with IndexOf.
                computers.Sort();

                for (int i = 0; i < computers.Count; i++)
                {
                    var computer = computers[i];
                    // Without this reset, a computer missing from oldDomain would keep the
                    // previous iteration's match and be compared with the wrong machine.
                    oldComputer = null;

                    // Every section of this iteration can set this flag. It alone decides at the
                    // end whether the row is added; all five cells are built either way and
                    // discarded when it stays false.
                    bool changed = false;

                    if (oldDomain != null)
                    {
                        // Searched only when the domain matched. Computer equality decides the
                        // pair; a computer new since the previous assessment gets -1 from IndexOf
                        // and leaves oldComputer null.
                        if (oldDomain.Computers.IndexOf(computer) >= 0)
                        {
                            oldComputer = oldDomain.Computers[oldDomain.Computers.IndexOf(computer)];
                        }
                    }

                    //add row for computer name, OS, CPU, and RAM
                    Row row = new Row();

                    // The name cell shows the current name only. It takes no part in the
                    // comparison and never sets changed.
                    Cell cell = new Cell();

                    // Body text uses size 20 throughout, against 22 for the header row and for the
                    // bold headings inside the analysis cell.
                    cell.Add(OfficeApiUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

                    Cell osCell = new Cell();
                    // The OS cell has two outcomes. When a matched previous computer has a
                    // different OperatingSystems string, it gets two paragraphs: Current with the
                    // new value, then Previous with the old. In every other case, including a
                    // computer with no previous match, it holds a single space.
                    string osValue = computer.OperatingSystems;
                    string osOldValue = string.Empty;
                    // An exact, case-sensitive string comparison with no trimming, so values
                    // differing only in surrounding spaces still count as changed here. Later
                    // sections trim before comparing.
                    if (oldComputer != null && oldComputer.OperatingSystems != computer.OperatingSystems)
                    {
                        osValue = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.OperatingSystems;
                        osOldValue = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.OperatingSystems;
                        changed = true;
                    }
                    else
                    {
                        osValue = " ";
                    }
                    osCell.Add(OfficeApiUtil.CreateParagraph(osValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    // osOldValue stays empty unless the change branch ran, so the Previous
                    // paragraph appears only for a changed OS.
                    if (!string.IsNullOrEmpty(osOldValue))
                    {
                        osCell.Add(OfficeApiUtil.CreateParagraph(osOldValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }

                    // The CPU cell follows the same Current/Previous layout as the OS cell. The
                    // difference is that a computer with no previous match keeps its current CPU
                    // text instead of being blanked.
                    Cell cpuCell = new Cell();
                    string cpu = computer.Cpu;
                    // A non-empty ProcessorName replaces Cpu for both display and comparison. The
                    // previous computer gets the same substitution, so both sides are compared on
                    // the same kind of value.
                    if (!string.IsNullOrEmpty(computer.ProcessorName)) cpu = computer.ProcessorName;
                    string cpuValue = cpu;
                    string cpuOldValue = string.Empty;
                    // Only a matched computer is compared. With no match, cpuValue keeps the
                    // current CPU text and changed is left alone.
                    if (oldComputer != null)
                    {
                        string oldCpu = oldComputer.Cpu;
                        if (!string.IsNullOrEmpty(oldComputer.ProcessorName))
                        {
                            oldCpu = oldComputer.ProcessorName;
                        }

                        // Compared after the ProcessorName substitution: if Cpu changed but a
                        // non-empty ProcessorName stayed the same, the CPU counts as unchanged and
                        // the cell shows a single space.
                        if (cpu != oldCpu)
                        {
                            cpuValue = IL8NHelper._getstring(category, "S107", "Current") + ": " + cpu;
                            cpuOldValue = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldCpu;
                            changed = true;
                        }
                        else
                        {
                            cpuValue = " ";
                        }
                    }
                    // The first paragraph is always added, so the cell is never empty; the second
                    // appears only when cpuOldValue was filled by a change.
                    cpuCell.Add(OfficeApiUtil.CreateParagraph(cpuValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    if (!string.IsNullOrEmpty(cpuOldValue))
                    {
                        cpuCell.Add(OfficeApiUtil.CreateParagraph(cpuOldValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }

                    Cell ramCell = new Cell();
                    // " MB" is appended only to non-blank values and before the comparison, so
                    // both sides carry the same suffix. For example, a previous 8192 and a current
                    // 16384 become "8192 MB" and "16384 MB". They differ, so the cell shows
                    // Current with 16384 MB over Previous with 8192 MB.
                    string ram = computer.Ram;
                    if (ram.Trim().Length > 0)
                    {
                        ram += " MB";
                    }
                    string ramValue = ram;
                    string ramOldValue = string.Empty;
                    // As with the CPU, a computer with no previous match keeps its current RAM
                    // text; a matched, equal value is blanked to a single space.
                    if (oldComputer != null)
                    {
                        string oldRam = oldComputer.Ram;
                        if (oldRam.Trim().Length > 0)
                        {
                            oldRam += " MB";
                        }

                        if (ram != oldRam)
                        {
                            ramValue = IL8NHelper._getstring(category, "S107", "Current") + ": " + ram;
                            // A previous RAM that is an empty string never received the suffix. It
                            // produces no Previous line, so the cell shows only the Current label,
                            // while changed is still set.
                            if (!string.IsNullOrEmpty(oldRam))
                            {
                                ramOldValue = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldRam;
                            }
                            changed = true;
                        }
                        else
                        {
                            ramValue = " ";
                        }
                    }
                    // The first paragraph carries either the current value, the Current-labelled
                    // value, or the single space; ramOldValue adds a second one only after a
                    // change.
                    ramCell.Add(OfficeApiUtil.CreateParagraph(ramValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    if (!string.IsNullOrEmpty(ramOldValue))
                    {
                        ramCell.Add(OfficeApiUtil.CreateParagraph(ramOldValue, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }

                    // The analysis cell collects sections in a fixed order: scheduled tasks,
                    // listening ports, disks, then the Protocol-gated hardware and OS details.
                    // appendParagraphToAnalysisCell records whether any section ran; the end of
                    // the loop uses it to pad the cell.
                    Cell analysisCell = new Cell();

                    //add scheduled tasks and additional data
                    bool appendParagraphToAnalysisCell = false;
                    // Skipped whenever the current computer's scheduled tasks text is blank, even
                    // if the previous computer had tasks. With no previous match, the full current
                    // text is listed. With a match, a trimmed difference shows Current and
                    // Previous text, and equal tasks reduce the body to a single space.
                    if (computer.ScheduledTasks.Trim().Length > 0)
                    {
                        string dataTasks = computer.ScheduledTasks;
                        string oldDataTasks = string.Empty;
                        if (oldComputer != null)
                        {
                            // Both sides are trimmed before comparing, so texts that differ only
                            // in leading or trailing whitespace or line breaks count as unchanged.
                            if (computer.ScheduledTasks.Trim() != oldComputer.ScheduledTasks.Trim())
                            {
                                dataTasks = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ScheduledTasks;
                                if (!string.IsNullOrEmpty(oldComputer.ScheduledTasks))
                                {
                                    // The Previous prefix is attached only to the start of the old
                                    // text, so after splitting it appears on the first of the old
                                    // lines and not on the rest.
                                    oldDataTasks = IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ScheduledTasks;
                                }
                                changed = true;
                            }
                            else
                            {
                                dataTasks = " ";
                            }
                        }

                        // The heading is added whenever the current tasks text is non-blank,
                        // whether or not anything changed. An unchanged computer thus gets the
                        // heading followed by a single-space paragraph, yet its row is kept only
                        // if another section sets changed.
                        analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S109", "Scheduled Tasks") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                        // Each line becomes its own centred paragraph. At each position the
                        // separators are tried, so "a\r\nb" splits into "a" and "b" at the \r\n,
                        // and a bare \n splits too. With StringSplitOptions.None, blank lines and
                        // a trailing line break produce empty paragraphs.
                        string[] dataTasksArray = dataTasks.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string s in dataTasksArray)
                        {
                            analysisCell.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                        }

                        // oldDataTasks is filled only in the change branch, and only when the
                        // previous text is non-empty, so the old lines follow the current lines
                        // directly and only after a real difference.
                        if (!string.IsNullOrEmpty(oldDataTasks))
                        {
                            string[] oldDataTasksArray = oldDataTasks.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string s in oldDataTasksArray)
                            {
                                analysisCell.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                            }
                        }

                        // Set even when the tasks were unchanged and only the heading and a blank
                        // body were written.
                        appendParagraphToAnalysisCell = true;
                    }

                    //report listening ports
                    if (networkAssessment.Protocol >= 2)
                    {
                        // Reached only when the current assessment's Protocol is at least 2; the
                        // previous assessment's Protocol is not consulted. IpAddresses is split on
                        // commas without trimming, so each piece is passed exactly as is to
                        // GetScanRecordByIp on both assessments.
                        string[] ipAddresses = computer.IpAddresses.Split(new char[] { ',' });

                        //check if there is any watchable listening port
                        bool hasWatchablePort = false;
                        // This first pass decides whether the Listening Ports section appears at
                        // all. It stops at the first IP whose current scan record returns
                        // non-blank GetPortListeningStatus text. Only the current assessment's
                        // records are checked here.
                        foreach (string ip in ipAddresses)
                        {
                            ScanRecord record = networkAssessment.GetScanRecordByIp(ip);
                            if (record != null)
                            {
                                string listenPorts = record.GetPortListeningStatus().Trim();
                                if (listenPorts.Length > 0)
                                {
                                    hasWatchablePort = true;
                                    break;
                                }
                            }
                        }

                        // With a watchable port, the heading is written, followed by one paragraph
                        // for each IP that has a current scan record.
                        if (hasWatchablePort)
                        {
                            // Declared once before the IP loop, so its value carries from one IP
                            // to the next within this computer.
                            bool hasWatchablePortChange = false;

                            analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Listening Ports") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));
                            foreach (string ip in ipAddresses)
                            {
                                ScanRecord record = networkAssessment.GetScanRecordByIp(ip);
                                // Looked up with the same IP string. It is read only inside the
                                // current-record branch, so an IP that appears only in the
                                // previous scan contributes nothing.
                                ScanRecord oldRecord = oldNetworkAssessment.GetScanRecordByIp(ip);
                                // Runs for one IP accumulate here and all go into a single
                                // paragraph. Entries therefore sit side by side, separated by ",
                                // ", rather than on separate lines.
                                List<Run> rcdPortList = new List<Run>();
                                if (record != null)
                                {
                                    foreach (Port port in record.Ports)
                                    {
                                        // Each run uses size 20 and is black, or red when the port
                                        // reports itself insecure through IsInsecure.
                                        int fontSize = 20;
                                        Color fontColor = new Color("Black");
                                        if (port.IsInsecure()) fontColor = new Color("Red");

                                        // A port with an empty description is skipped entirely,
                                        // even when its DiffStatus is Added.
                                        string rcd = port.GetDescription();
                                        if (rcd != string.Empty)
                                        {
                                            // Only ports marked Added in the current record are
                                            // listed; ports with any other status produce no run.
                                            // Two added ports with descriptions D1 and D2 print as
                                            // "D1 [Added] , D2 [Added] ": the second gets a
                                            // leading ", " because rcdPortList already holds a
                                            // run.
                                            if (port.DiffStatus == Diffable.DiffStatusOptions.Added)
                                            {
                                                changed = true;
                                                rcd = rcd + " [" + IL8NHelper._getstring(category, "S48", "Added") + "] ";
                                                if (rcdPortList.Count > 0)
                                                {
                                                    rcd = ", " + rcd;
                                                }

                                                // A description that contains line breaks is split
                                                // into several runs. Because the runs share one
                                                // paragraph, the pieces follow each other with no
                                                // break between them, and each piece gets the port's
                                                // colour.
                                                string[] rcdArr = rcd.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                                                foreach (string r in rcdArr)
                                                {
                                                    var r2 = OfficeApiUtil.CreateRun(r, _defaultFontName, fontSize, false, false);
                                                    r2.Color = new RunContentColor(fontColor);
                                                    rcdPortList.Add(r2);
                                                }
                                                hasWatchablePortChange = true;
                                            }
                                        }
                                    }

                                    if (oldRecord != null)
                                    {
                                        // Deleted ports come from the previous record and follow
                                        // the additions for the same IP. The ", " separator counts
                                        // all runs already in the list, so it also comes after an
                                        // added port.
                                        foreach (Port port in oldRecord.Ports)
                                        {
                                            int fontSize = 20;
                                            Color fontColor = new Color("Black");
                                            if (port.IsInsecure()) fontColor = new Color("Red");

                                            string rcd = port.GetDescription();
                                            if (rcd != string.Empty)
                                            {
                                                // Only ports whose DiffStatus is Deleted in the
                                                // previous record are listed; they get the same
                                                // colour rule as current ports, decided by their own
                                                // IsInsecure.
                                                if (port.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                                {
                                                    changed = true;
                                                    rcd = rcd + " [" + IL8NHelper._getstring(category, "S47", "Deleted") + "] ";
                                                    if (rcdPortList.Count > 0)
                                                    {
                                                        rcd = ", " + rcd;
                                                    }

                                                    string[] rcdArr = rcd.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                                                    foreach (string r in rcdArr)
                                                    {
                                                        var r2 = OfficeApiUtil.CreateRun(r, _defaultFontName, fontSize, false, false);
                                                        r2.Color = new RunContentColor(fontColor);
                                                        rcdPortList.Add(r2);
                                                    }
                                                    hasWatchablePortChange = true;
                                                }
                                            }
                                        }
                                    }

                                    // If no Added or Deleted port has been listed so far for this
                                    // computer, a "No Change" run is appended, at 22 rather than
                                    // 20. Because the flag carries across IPs, this depends on all
                                    // IPs checked so far.
                                    if (!hasWatchablePortChange)
                                    {
                                        rcdPortList.Add(OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S51", "No Change"), _defaultFontName, 22, false, false));
                                    }

                                    // The runs collected for this IP are moved into one paragraph
                                    // in list order: added ports first, then deleted ones, or the
                                    // No Change run.
                                    Paragraph pp = new Paragraph();
                                    foreach (Run rcdRun in rcdPortList)
                                    {
                                        pp.Add(rcdRun);
                                    }
                                    analysisCell.Add(pp);
                                }
                            }
                            // The flag is set and a single-space paragraph closes the section,
                            // separating the port lines from any disk entries that follow.
                            appendParagraphToAnalysisCell = true;
                            analysisCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }

                    //disk space
                    if (computer.Disks.Count > 0)
                    {
                        Shading diskShading = new Shading();
                        diskShading.BackgroundColor = new Color("Red");

                        // hasDeletedChange is a heading flag shared by the deleted, added and
                        // changed passes: whichever pass lists the first disk writes the Disk
                        // Capacity heading, and the later passes skip it. The section runs only
                        // when the current computer lists at least one disk, so a previous
                        // computer's deleted disks are not reported when the current list is
                        // empty.
                        bool hasDeletedChange = false;
                        if (oldComputer != null)
                        {
                            // Disks come out in three groups: deleted ones from the previous
                            // computer, then added ones from the current computer, then changed
                            // ones. Each group keeps its list order.
                            foreach (Disk oldDisk in oldComputer.Disks)
                            {
                                if (oldDisk.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    // The free and total figures are converted to double and used
                                    // both for the percentage and for the red-text test; the
                                    // printed entry still shows the original Total and Avail
                                    // values unchanged.
                                    double avail = Convert.ToDouble(oldDisk.Avail);
                                    double total = Convert.ToDouble(oldDisk.Total);
                                    // Used percentage is 100 minus the free share. For example,
                                    // Avail 20 of Total 80 gives 100 - 25 = 75. Avail 1 of Total 3
                                    // gives 66.666…, which Math.Round to two places prints as
                                    // 66.67.
                                    double usedPercentage = 100 - avail / total * 100;
                                    string diskEntry = "[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldDisk.Drive + " " + oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(usedPercentage, 2) + "% " + IL8NHelper._getstring(category, "S112", "used");
                                    // A disk is printed red only when both conditions hold: fewer
                                    // than 5 free, in the GB unit the text prints, and under 5
                                    // percent free. Avail 4 of Total 100 (4 percent) is red. Avail
                                    // 4 of Total 50 (8 percent) and Avail 6 of Total 1000 (0.6
                                    // percent) stay black.
                                    if (avail < 5 && (avail / total) < .05)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                                    }
                                    else
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                    }
                                    appendParagraphToAnalysisCell = true;
                                }
                            }
                        }

                        foreach (Disk disk in computer.Disks)
                        {
                            // Added disks are read from the current computer, so they are listed
                            // even when oldComputer is null, and each one sets changed.
                            if (disk.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!hasDeletedChange)
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));

                                    hasDeletedChange = true;
                                }
                                changed = true;

                                double avail = Convert.ToDouble(disk.Avail);
                                double total = Convert.ToDouble(disk.Total);
                                double usedPercentage = 100 - avail / total * 100;
                                // The entry reads "[Added] Drive Total GB / Avail GB-free-text /
                                // percent% used-text", the same layout as deleted disks with only
                                // the tag changed.
                                string diskEntry = "[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + disk.Drive + " " + disk.Total + " GB / " + disk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(usedPercentage, 2) + "% " + IL8NHelper._getstring(category, "S112", "used");
                                if (avail < 5 && (avail / total) < .05)
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                                }
                                else
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                }

                                appendParagraphToAnalysisCell = true;
                            }
                        }

                        // A third pass over the current disks picks out those marked Changed and
                        // prints each as a Current line followed by a Previous line.
                        foreach (Disk disk in computer.Disks)
                        {
                            if (disk.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!hasDeletedChange)
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                    hasDeletedChange = true;
                                }
                                changed = true;

                                // A Changed disk must have an equal entry in oldComputer.Disks;
                                // otherwise IndexOf returns -1 and the indexer throws. The pair is
                                // matched by Disk equality, not by drive letter text.
                                Disk oldDisk = oldComputer.Disks[oldComputer.Disks.IndexOf(disk)];
                                double avail = Convert.ToDouble(disk.Avail);
                                double total = Convert.ToDouble(disk.Total);
                                double usedPercentage = 100 - avail / total * 100;
                                // The previous percentage uses the same formula on the old disk's
                                // figures. For example, Avail 30 of Total 100 gives 70.
                                double oldUsedPercentage = 100 - Convert.ToDouble(oldDisk.Avail) / Convert.ToDouble(oldDisk.Total) * 100;
                                string diskEntry = "[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + disk.Drive + " " + disk.Total + " GB / " + disk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(usedPercentage, 2) + "% " + IL8NHelper._getstring(category, "S112", "used");
                                string oldDiskEntry = "[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + oldDisk.Drive + " " + oldDisk.Total + " GB / " + oldDisk.Avail + " " + IL8NHelper._getstring(category, "S111", "GB free") + " / " + Math.Round(oldUsedPercentage, 2) + "% " + IL8NHelper._getstring(category, "S112", "used");
                                // The colour of both lines is decided by the current disk's
                                // figures alone. A disk that was low on space before but not now
                                // prints both lines in black.
                                if (avail < 5 && (avail / total) < .05)
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(oldDiskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                                }
                                else
                                {
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(diskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph(oldDiskEntry, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                }
                                appendParagraphToAnalysisCell = true;
                            }
                        }
                    }

                    // All remaining sections run only when the current assessment's Protocol is at
                    // least 2.
                    if (networkAssessment.Protocol >= 2)
                    {
                        //service tag
                        if (computer.ServiceTag.Trim().Length > 0)
                        {
                            // The single-value fields from here on share one pattern. The section
                            // runs when the current value is non-blank. With no previous computer,
                            // the value is shown bare. A trimmed difference gives a Current value
                            // plus ", Previous" text in the same paragraph. An equal value becomes
                            // a single space and no paragraph is added.
                            string dataServiceTag = computer.ServiceTag;
                            string oldDataServiceTag = string.Empty;
                            if (oldComputer != null)
                            {
                                if (oldComputer.ServiceTag.Trim() != computer.ServiceTag.Trim())
                                {
                                    dataServiceTag = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.ServiceTag;
                                    if (!string.IsNullOrEmpty(oldComputer.ServiceTag))
                                    {
                                        // The leading ", " is needed because this text becomes a
                                        // third run in the same paragraph, after the label and the
                                        // Current value. A change from A to B reads as the label,
                                        // "Current: B", then ", Previous: A".
                                        oldDataServiceTag = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.ServiceTag;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dataServiceTag = " ";
                                }
                            }

                            var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S115", "Service Tag") + ":", _defaultFontName, 22, true, true);
                            var r2 = OfficeApiUtil.CreateRun(dataServiceTag, _defaultFontName, 20, false, false);
                            var r3 = OfficeApiUtil.CreateRun(oldDataServiceTag, _defaultFontName, 20, false, false);

                            // Three runs are used when there is previous text, two when only the
                            // current value has text. For an unchanged tag, dataServiceTag is a
                            // single space, which trims to empty, so no paragraph is added.
                            if (!string.IsNullOrEmpty(oldDataServiceTag))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2); p.Add(r3);
                                analysisCell.Add(p);
                            }
                            else if (!string.IsNullOrEmpty(dataServiceTag.Trim()))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2);
                                analysisCell.Add(p);
                            }

                            // Set even when no paragraph was added, which is why the end of the
                            // loop also checks the cell's actual content.
                            appendParagraphToAnalysisCell = true;
                        }

                        //CPU count
                        if (computer.CpuCount.Trim().Length > 0)
                        {
                            // CpuCount follows the service-tag comparison exactly. Its label run
                            // has no trailing colon, unlike the service tag's, so the label and
                            // value print side by side as given.
                            string dataCPUCount = computer.CpuCount;
                            string oldDataCPUCount = string.Empty;
                            if (oldComputer != null)
                            {
                                if (oldComputer.CpuCount.Trim() != computer.CpuCount.Trim())
                                {
                                    dataCPUCount = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCount;
                                    if (!string.IsNullOrEmpty(oldComputer.CpuCount))
                                    {
                                        oldDataCPUCount = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCount;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dataCPUCount = " ";
                                }
                            }

                            // The label run is bold-sized at 22 and the value runs at 20, the same
                            // split used by every label/value paragraph in this cell.
                            var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S116", "CPU Count"), _defaultFontName, 22, true, true);
                            var r2 = OfficeApiUtil.CreateRun(dataCPUCount, _defaultFontName, 20, false, false);
                            var r3 = OfficeApiUtil.CreateRun(oldDataCPUCount, _defaultFontName, 20, false, false);

                            if (!string.IsNullOrEmpty(oldDataCPUCount))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2); p.Add(r3);
                                analysisCell.Add(p);
                            }
                            else if (!string.IsNullOrEmpty(dataCPUCount.Trim()))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2);
                                analysisCell.Add(p);
                            }

                            appendParagraphToAnalysisCell = true;
                        }

                        //CPU core count
                        if (computer.CpuCoreCount.Trim().Length > 0)
                        {
                            // CpuCoreCount follows the same comparison; a previous value that is
                            // an empty string gives a Current value with no Previous run.
                            string dataCPUCoreCount = computer.CpuCoreCount;
                            string oldDataCPUCoreCount = string.Empty;
                            if (oldComputer != null)
                            {
                                if (oldComputer.CpuCoreCount.Trim() != computer.CpuCoreCount.Trim())
                                {
                                    dataCPUCoreCount = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.CpuCoreCount;
                                    if (!string.IsNullOrEmpty(oldComputer.CpuCoreCount))
                                    {
                                        oldDataCPUCoreCount = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.CpuCoreCount;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dataCPUCoreCount = " ";
                                }
                            }

                            var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S117", "CPU Core Count"), _defaultFontName, 22, true, true);
                            var r2 = OfficeApiUtil.CreateRun(dataCPUCoreCount, _defaultFontName, 20, false, false);
                            var r3 = OfficeApiUtil.CreateRun(oldDataCPUCoreCount, _defaultFontName, 20, false, false);

                            if (!string.IsNullOrEmpty(oldDataCPUCoreCount))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2); p.Add(r3);
                                analysisCell.Add(p);
                            }
                            else if (!string.IsNullOrEmpty(dataCPUCoreCount.Trim()))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2);
                                analysisCell.Add(p);
                            }

                            appendParagraphToAnalysisCell = true;
                        }

                        //Windows key
                        if (computer.WindowsKey.Trim().Length > 0)
                        {
                            // WindowsKey is compared trimmed, like the other fields, and printed
                            // in full in both the Current and Previous runs.
                            string dataWindowsKey = computer.WindowsKey;
                            string oldDataWindowsKey = string.Empty;
                            if (oldComputer != null)
                            {
                                if (oldComputer.WindowsKey.Trim() != computer.WindowsKey.Trim())
                                {
                                    dataWindowsKey = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.WindowsKey;
                                    if (!string.IsNullOrEmpty(oldComputer.WindowsKey))
                                    {
                                        oldDataWindowsKey = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.WindowsKey;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dataWindowsKey = " ";
                                }
                            }

                            // This label ends with ": " including a space, while the service tag
                            // label ends with ":" alone; the value runs are appended directly
                            // after it.
                            var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S118", "Windows Key") + ": ", _defaultFontName, 22, true, true);
                            var r2 = OfficeApiUtil.CreateRun(dataWindowsKey, _defaultFontName, 20, false, false);
                            var r3 = OfficeApiUtil.CreateRun(oldDataWindowsKey, _defaultFontName, 20, false, false);

                            if (!string.IsNullOrEmpty(oldDataWindowsKey))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2); p.Add(r3);
                                analysisCell.Add(p);
                            }
                            else if (!string.IsNullOrEmpty(dataWindowsKey.Trim()))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2);
                                analysisCell.Add(p);
                            }

                            appendParagraphToAnalysisCell = true;
                        }

                        //Make and Model
                        if (computer.MakeModel.Trim().Length > 0)
                        {
                            // MakeModel uses the same pattern. A computer with no previous match
                            // shows the make and model text alone after the label.
                            string dataMakeModel = computer.MakeModel;
                            string oldDataMakeModel = string.Empty;
                            if (oldComputer != null)
                            {
                                if (oldComputer.MakeModel.Trim() != computer.MakeModel.Trim())
                                {
                                    dataMakeModel = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.MakeModel;
                                    if (!string.IsNullOrEmpty(oldComputer.MakeModel))
                                    {
                                        oldDataMakeModel = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.MakeModel;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dataMakeModel = " ";
                                }
                            }

                            var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S119", "Make and Model") + ":", _defaultFontName, 22, true, true);
                            var r2 = OfficeApiUtil.CreateRun(dataMakeModel, _defaultFontName, 20, false, false);
                            var r3 = OfficeApiUtil.CreateRun(oldDataMakeModel, _defaultFontName, 20, false, false);

                            if (!string.IsNullOrEmpty(oldDataMakeModel))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2); p.Add(r3);
                                analysisCell.Add(p);
                            }
                            else if (!string.IsNullOrEmpty(dataMakeModel.Trim()))
                            {
                                Paragraph p = new Paragraph();
                                p.Add(r1); p.Add(r2);
                                analysisCell.Add(p);
                            }

                            appendParagraphToAnalysisCell = true;
                        }

                        //Memory banks
                        if (computer.MemoryBanks.Count > 0)
                        {
                            // Memory banks use the same heading-flag scheme as disks: deleted
                            // banks from the previous computer, then added, then changed, all
                            // under one Memory Banks heading. The section runs only when the
                            // current computer lists at least one bank.
                            bool hasDeletedChange = false;
                            if (oldComputer != null)
                            {
                                foreach (MemoryBank oldMemoryBank in oldComputer.MemoryBanks)
                                {
                                    if (oldMemoryBank.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                    {
                                        if (!hasDeletedChange)
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                            hasDeletedChange = true;
                                        }
                                        changed = true;

                                        // Convert.ToBoolean on Available chooses between the
                                        // slot-available line and a detailed line. If the
                                        // conversion throws, the exception is swallowed and the
                                        // bank gets no line, although the heading and the changed
                                        // flag were already set.
                                        try
                                        {
                                            bool memAvail = Convert.ToBoolean(oldMemoryBank.Available);
                                            if (memAvail)
                                            {
                                                analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                            }
                                            else
                                            {
                                                // The detailed line reads "[Deleted] Name :
                                                // Form-Detail-Size-Speed MHz", with the fields
                                                // joined by hyphens exactly as stored.
                                                analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldMemoryBank.Name + " : " + oldMemoryBank.Form + "-" + oldMemoryBank.Detail + "-" + oldMemoryBank.Size + "-" + oldMemoryBank.Speed + " MHz", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            //do not want to pollute the log file with why each of these may happen
                                        }
                                    }
                                }
                            }


                            foreach (MemoryBank memoryBank in computer.MemoryBanks)
                            {
                                // Added banks are read from the current computer, so they are
                                // listed whether or not a previous computer matched.
                                if (memoryBank.DiffStatus == Diffable.DiffStatusOptions.Added)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    try
                                    {
                                        bool memAvail = Convert.ToBoolean(memoryBank.Available);
                                        if (memAvail)
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S122", "[Added] <slot available>"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                        }
                                        else
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + memoryBank.Name + " : " + memoryBank.Form + "-" + memoryBank.Detail + "-" + memoryBank.Size + "-" + memoryBank.Speed + " MHz", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        //do not want to pollute the log file with why each of these may happen
                                    }
                                }
                            }

                            //then look for changes
                            foreach (MemoryBank memoryBank in computer.MemoryBanks)
                            {
                                if (memoryBank.DiffStatus == Diffable.DiffStatusOptions.Changed)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S120", "Memory Banks") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    // For a Changed bank, the previous bank is found by equality.
                                    // When none is found, only the current line is printed, with
                                    // no Previous line.
                                    MemoryBank oldMemoryBank = null;
                                    if (oldComputer != null)
                                    {
                                        if (oldComputer.MemoryBanks.IndexOf(memoryBank) >= 0)
                                        {
                                            oldMemoryBank = oldComputer.MemoryBanks[oldComputer.MemoryBanks.IndexOf(memoryBank)];
                                        }
                                    }

                                    try
                                    {
                                        bool memAvail = Convert.ToBoolean(memoryBank.Available);
                                        if (memAvail)
                                        {
                                            // When the current bank is an available slot, the
                                            // Previous line, if a previous bank exists, is the
                                            // fixed slot-available text; the previous bank's own
                                            // details are not read.
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

                                            if (oldMemoryBank != null)
                                            {
                                                analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                            }
                                        }
                                        else
                                        {
                                            // The current line is added before the previous bank's
                                            // Available is converted. If that later conversion
                                            // throws, the current line stays and only the Previous
                                            // line is lost.
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S113", "Changed-Current") + "] " + memoryBank.Name + " : " + memoryBank.Form + "-" + memoryBank.Detail + "-" + memoryBank.Size + "-" + memoryBank.Speed + " MHz", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));

                                            if (oldMemoryBank != null)
                                            {
                                                // The Previous line shows either the slot-available
                                                // text or the full details, depending on the
                                                // previous bank's own Available value.
                                                analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S114", "Changed-Previous") + "] " + ((Convert.ToBoolean(oldMemoryBank.Available)) ? IL8NHelper._getstring(category, "S189", "<slot available>") : oldMemoryBank.Name + " : " + oldMemoryBank.Form + "-" + oldMemoryBank.Detail + "-" + oldMemoryBank.Size + "-" + oldMemoryBank.Speed + " MHz"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        //do not want to pollute the log file with why each of these may happen
                                    }
                                }
                            }
                        }

                        //CPUs
                        if (computer.Cpus.Count > 0)
                        {
                            // Only Deleted and Added CPUs are listed; CPUs marked Changed produce
                            // no line. The "CPUs:" heading is a literal string, not taken from
                            // IL8NHelper.
                            bool hasDeletedChange = false;
                            if (oldComputer != null)
                            {
                                foreach (Cpu oldCpu in oldComputer.Cpus)
                                {
                                    if (oldCpu.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                    {
                                        if (!hasDeletedChange)
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                            hasDeletedChange = true;
                                        }
                                        changed = true;

                                        // Each entry reads "[Deleted] Name : Tag-Cores" for a CPU
                                        // present only in the previous computer's list.
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldCpu.Name + " : " + oldCpu.Tag + "-" + oldCpu.Cores, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                    }
                                }
                            }


                            foreach (Cpu computerCpu in computer.Cpus)
                            {
                                if (computerCpu.DiffStatus == Diffable.DiffStatusOptions.Added)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    // Added CPUs come from the current list and print as "[Added]
                                    // Name : Tag-Cores".
                                    analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + computerCpu.Name + " : " + computerCpu.Tag + "-" + computerCpu.Cores, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        //System Slots
                        if (computer.SystemSlots.Count > 0)
                        {
                            // System slots list only Deleted and Added entries under one heading.
                            // The section runs only when the current computer has at least one
                            // slot.
                            bool hasDeletedChange = false;
                            if (oldComputer != null)
                            {
                                foreach (SystemSlot oldSlot in oldComputer.SystemSlots)
                                {
                                    if (oldSlot.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                    {
                                        if (!hasDeletedChange)
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                            hasDeletedChange = true;
                                        }
                                        changed = true;

                                        // Each slot line is "Name : Slot-Usage-Status", prefixed
                                        // with the Deleted or Added tag.
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldSlot.Name + " : " + oldSlot.Slot + "-" + oldSlot.Usage + "-" + oldSlot.Status, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                    }
                                }
                            }


                            foreach (SystemSlot systemSlot in computer.SystemSlots)
                            {
                                if (systemSlot.DiffStatus == Diffable.DiffStatusOptions.Added)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S125", "System Slots") + ":", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + systemSlot.Name + " : " + systemSlot.Slot + "-" + systemSlot.Usage + "-" + systemSlot.Status, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        //NICs
                        if (computer.Nics.Count > 0)
                        {
                            // NICs use the same two passes with a literal "NICs:" heading. Each
                            // line is "MacAddress : IpAddresses-ServiceName-Caption".
                            bool hasDeletedChange = false;
                            if (oldComputer != null)
                            {
                                foreach (Nic oldNIC in oldComputer.Nics)
                                {
                                    if (oldNIC.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                    {
                                        if (!hasDeletedChange)
                                        {
                                            analysisCell.Add(OfficeApiUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                            hasDeletedChange = true;
                                        }
                                        changed = true;

                                        // IpAddresses is printed here as the NIC's stored text,
                                        // without the comma splitting used for scan lookups.
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S47", "Deleted") + "] " + oldNIC.MacAddress + " : " + oldNIC.IpAddresses + "-" + oldNIC.ServiceName + "-" + oldNIC.Caption, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                    }
                                }
                            }


                            foreach (Nic nic in computer.Nics)
                            {
                                if (nic.DiffStatus == Diffable.DiffStatusOptions.Added)
                                {
                                    if (!hasDeletedChange)
                                    {
                                        analysisCell.Add(OfficeApiUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center, _defaultFontName, 22, true, true));

                                        hasDeletedChange = true;
                                    }
                                    changed = true;

                                    analysisCell.Add(OfficeApiUtil.CreateParagraph("[" + IL8NHelper._getstring(category, "S48", "Added") + "] " + nic.MacAddress + " : " + nic.IpAddresses + "-" + nic.ServiceName + "-" + nic.Caption, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        // OS details are read only when the current computer has an Os object. A
                        // previous computer without Os is treated like no previous computer.
                        if (computer.Os != null)
                        {
                            //OS detail
                            if (computer.Os.Dep.Trim().Length > 0)
                            {
                                // Unlike the earlier fields, each OS detail starts as a single
                                // space. With no previous Os, nothing is printed for the field;
                                // only an actual trimmed difference produces a paragraph.
                                string osDep = " ";
                                string osOldDep = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.Dep.Trim() != computer.Os.Dep.Trim())
                                    {
                                        osDep = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Dep;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.Dep))
                                        {
                                            osOldDep = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Dep;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osDep = " ";
                                    }
                                }

                                // The "DEP: " label is a literal string; the other OS labels come
                                // from IL8NHelper._getstring.
                                var r1 = OfficeApiUtil.CreateRun("DEP: ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osDep, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldDep, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldDep))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osDep.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }

                            // OS manufacturer follows the OS-detail pattern: a previous Os with an
                            // empty Manufacturer gives only a Current run, yet still sets changed.
                            if (computer.Os.Manufacturer.Trim().Length > 0)
                            {
                                string osManufacturer = " ";
                                string osOldManufacturer = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.Manufacturer.Trim() != computer.Os.Manufacturer.Trim())
                                    {
                                        osManufacturer = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Manufacturer;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.Manufacturer))
                                        {
                                            osOldManufacturer = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Manufacturer;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osManufacturer = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S126", "OS Manufacturer") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osManufacturer, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldManufacturer, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldManufacturer))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osManufacturer.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }

                            //OS version
                            if (computer.Os.OsVersion.Trim().Length > 0)
                            {
                                // The OS version starts blank, so a computer first seen in this
                                // assessment gets no OS Version paragraph even though the section
                                // runs.
                                string osVersion = " ";
                                string osOldVersion = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.OsVersion.Trim() != computer.Os.OsVersion.Trim())
                                    {
                                        osVersion = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.OsVersion;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.OsVersion))
                                        {
                                            osOldVersion = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.OsVersion;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osVersion = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S127", "OS Version") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osVersion, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldVersion, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldVersion))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osVersion.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }

                            //OS caption
                            if (computer.Os.Caption.Trim().Length > 0)
                            {
                                // The OS caption is compared trimmed, so captions differing only
                                // in surrounding spaces are treated as equal.
                                string osCaption = " ";
                                string osOldCaption = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.Caption.Trim() != computer.Os.Caption.Trim())
                                    {
                                        osCaption = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.Caption;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.Caption))
                                        {
                                            osOldCaption = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.Caption;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osCaption = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S128", "OS Caption") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osCaption, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldCaption, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldCaption))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osCaption.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }

                            //OS virtual memory
                            if (computer.Os.VirtualMemory.Trim().Length > 0)
                            {
                                // Virtual memory is compared as text, not as a number. Values that
                                // differ only in formatting, such as a thousands separator, count
                                // as changed.
                                string osVirtMem = " ";
                                string osOldVirtMem = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.VirtualMemory.Trim() != computer.Os.VirtualMemory.Trim())
                                    {
                                        osVirtMem = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.VirtualMemory;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.VirtualMemory))
                                        {
                                            osOldVirtMem = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.VirtualMemory;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osVirtMem = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S129", "OS Virtual Memory") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osVirtMem, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldVirtMem, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldVirtMem))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osVirtMem.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }


                            //OS System Directory
                            if (computer.Os.SystemDir.Trim().Length > 0)
                            {
                                // The system directory follows the same pattern; an unchanged path
                                // leaves the single space and adds no paragraph.
                                string osSysDir = " ";
                                string osOldSysDir = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.SystemDir.Trim() != computer.Os.SystemDir.Trim())
                                    {
                                        osSysDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.SystemDir;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.SystemDir))
                                        {
                                            osOldSysDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.SystemDir;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osSysDir = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S130", "OS System Directory") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osSysDir, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldSysDir, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldSysDir))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osSysDir.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }

                            //OS Windows Directory
                            if (computer.Os.WindowsDir.Trim().Length > 0)
                            {
                                // The Windows directory is the last field in the cell, so its
                                // paragraph, if any, closes the analysis text.
                                string osWinDir = " ";
                                string osOldWinDir = string.Empty;
                                if (oldComputer != null && oldComputer.Os != null)
                                {
                                    if (oldComputer.Os.WindowsDir.Trim() != computer.Os.WindowsDir.Trim())
                                    {
                                        osWinDir = IL8NHelper._getstring(category, "S107", "Current") + ": " + computer.Os.WindowsDir;
                                        if (!string.IsNullOrEmpty(oldComputer.Os.WindowsDir))
                                        {
                                            osOldWinDir = ", " + IL8NHelper._getstring(category, "S108", "Previous") + ": " + oldComputer.Os.WindowsDir;
                                        }
                                        changed = true;
                                    }
                                    else
                                    {
                                        osWinDir = " ";
                                    }
                                }

                                var r1 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S131", "OS Windows Directory") + ": ", _defaultFontName, 22, true, true);
                                var r2 = OfficeApiUtil.CreateRun(osWinDir, _defaultFontName, 20, false, false);
                                var r3 = OfficeApiUtil.CreateRun(osOldWinDir, _defaultFontName, 20, false, false);

                                if (!string.IsNullOrEmpty(osOldWinDir))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    p.Add(r3);
                                    analysisCell.Add(p);
                                }
                                else if (!string.IsNullOrEmpty(osWinDir.Trim()))
                                {
                                    Paragraph p = new Paragraph();
                                    p.Add(r1);
                                    p.Add(r2);
                                    analysisCell.Add(p);
                                }

                                appendParagraphToAnalysisCell = true;
                            }
                        }
                    }

                    // A Word table cell needs at least one paragraph, so a single-space paragraph
                    // is added when no section ran.
                    if (!appendParagraphToAnalysisCell)
                    {
                        analysisCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }
                    else if (analysisCell.GetContentElements().Count == 0)
                    {
                        analysisCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }

                    // Cells are added in header order so they line up with the five header columns
                    // and their widths.
                    row.Add(cell);
                    row.Add(osCell);
                    row.Add(cpuCell);
                    row.Add(ramCell);
                    row.Add(analysisCell);

                    // Only computers with changed set are added; otherwise the finished row is
                    // dropped and nothing for that computer reaches the table.
                    if (changed)
                        serverTable.Add(row);
                }
            }


            // The table is attached once, after all domains are processed. Rows follow domain
            // order, then the sorted computer order within each domain.
            assessmentDoc.Body.Add(serverTable);
        }
    }
}
