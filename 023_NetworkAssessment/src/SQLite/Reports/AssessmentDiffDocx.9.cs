/*
 * Builds one Word table that compares a current assessment with a previous one, server by server,
 * and appends it to the document body. For each domain in the current data it finds the matching
 * previous domain. Within that domain it finds each computer's previous record through list
 * equality. It then fills five cells: name, OS, CPU, RAM and a long analysis cell. Cells show only
 * differences, either as Current/Previous pairs or as Added, Deleted or Changed tags on item
 * lists, and every difference sets one per-row flag. A row is added only when that flag is set, so
 * unchanged servers and servers present only in the previous data never appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using Utility;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Reads both assessments without changing them and builds the whole table in memory. The
        /// table is attached to the body only in the last step, after every domain and computer has
        /// been processed. The header row is always present, even when no computer changed and no
        /// server row is kept.
        /// </summary>
        public static void AddDetailedServerTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
        {

            // Dotted borders apply to the whole table. The header row is added before any server
            // row, so it is row 0 for the colour call below, and the server rows follow it in the
            // order they are kept.
            Table table = new Table(StandardBorderStyle.Dotted);
            // CELL SIZING for 5 columns. this is a % of document width. 
            int[] cellSizing = { 10, 10, 10, 10, 60 };
            // The five widths add up to 100. The analysis column gets 60 because it collects every
            // other section. The header labels follow the same order in which cells are added to
            // each server row near the end of the loop, so a maintainer adding a column must
            // change both places and the width array together.
            Row serverHeaderRow = OfficeApiUtil.AddRowToTable(table,
                new string[] { category._getstring("S59", "Computer Name"), "O/S", "CPU", "RAM", category._getstring("S106", "Analysis") },
                HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, cellSizing);

            // set cell margins.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            // Left and right cell margins are set to the same value, so cell text is padded evenly
            // on both sides in every row, header included.
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);

            AddTableHeadingRowRepeat(serverHeaderRow);

            // Index 0 is the header row added above. No server rows exist yet at this point, so
            // this colour can only reach the header.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // Both domain lists are fetched once, outside the loops. Matching below uses
            // List.IndexOf, which compares with SqlDomain's Equals, so a current domain pairs with
            // a previous one only when that equality holds.
            List<SqlDomain> networkDomainList = networkAssessment.GetDomains();
            List<SqlDomain> oldNetworkDomainList = oldNetworkAssessment.GetDomains();

            // Only current domains are walked. A domain present solely in the previous assessment
            // never produces rows, and neither do its computers.
            foreach (SqlDomain networkDomain in networkDomainList)
            {
                SqlDomain oldNetworkDomain = null;
                Computer old = null;
                // IndexOf returns -1 when there is no match; the lookup runs twice, once to test
                // and once to fetch. With no match, oldNetworkDomain stays null and every computer
                // in this domain is handled as having no previous record.
                if (oldNetworkDomainList.IndexOf(networkDomain) >= 0)
                {
                    oldNetworkDomain = oldNetworkDomainList[oldNetworkDomainList.IndexOf(networkDomain)];
                }

                // The current computer list for the domain is fetched by the domain's id from the
                // current assessment, so ids from the two assessments are never mixed.
                List<Computer> currNetworkDomainComputers = networkAssessment.GetComputerDetailsByDomain(networkDomain.id);
                // The previous list starts empty rather than null, so the per-computer IndexOf
                // further down works even when the domain had no previous match.
                List<Computer> prevNetworkDomainComputers = new List<Computer>();
                if (oldNetworkDomain != null)
                {
                    prevNetworkDomainComputers = oldNetworkAssessment.GetComputerDetailsByDomain(oldNetworkDomain.id);
                }
                // Sorting uses Computer's own comparison and fixes the order of rows in the
                // finished table. The previous list is left unsorted because it is only searched,
                // never walked for output.
                currNetworkDomainComputers.Sort();
                // Get all listening ports from the database. one memory approach is faster than sql queries
                Dictionary<string, List<SqlScanRecord>> netPorts = networkAssessment.GetAllListeningPorts();
                Dictionary<string, List<SqlScanRecord>> oldNetPorts = oldNetworkAssessment.GetAllListeningPorts();

                // Every pass of this loop builds one candidate row for one current computer, with
                // its own changed and hasData flags.
                for (int x = 0; x < currNetworkDomainComputers.Count; x++)
                {
                    Computer computer = currNetworkDomainComputers[x];
                    // old is reset on every pass, so a previous record matched for an earlier
                    // computer never carries over to this one.
                    old = null;
                    // A previous record is taken only when the domain matched and Computer's
                    // Equals finds an entry. Otherwise old stays null and every comparison below
                    // takes its no-previous branch.
                    if (oldNetworkDomain != null && prevNetworkDomainComputers.IndexOf(computer) >= 0)
                    {
                        old = prevNetworkDomainComputers[prevNetworkDomainComputers.IndexOf(computer)];
                    }

                    // The row is assembled cell by cell but joins the table only at the end, and
                    // only when changed has become true.
                    Row serverRow = new Row();

                    // changed gathers whether any section found a difference: OS, CPU, RAM, a
                    // scalar field, or an item tagged Added, Deleted or Changed. It alone decides
                    // whether this row is kept.
                    bool changed = false;
                    // add computer name
                    Cell compNameCell = new Cell();
                    // The name cell is filled whether or not anything changed, so every kept row
                    // names its computer.
                    compNameCell.Add(OfficeApiUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center,
                        _defaultFontName, 20, false, false));

                    Cell compOSCell = new Cell();

                    // OS name or service pack and capacity
                    string servVerData = computer.OperatingSystems;
                    // oldServVerData stays empty unless the OS differs. The IsNullOrEmpty check
                    // below then skips the second paragraph.
                    string oldServVerData = string.Empty;
                    // The OS cell compares osBestValue, and its text is assigned on every branch.
                    // A computer with no previous record therefore never shows an OS here.
                    if (old != null && old.osBestValue != computer.osBestValue)
                    {
                        // Example: a previous value A and a current value B give two centered
                        // paragraphs, first 'Current: B', then 'Previous: A'.
                        servVerData = category._getstring("S107", "Current") + ": " + computer.osBestValue;
                        oldServVerData = category._getstring("S108", "Previous") + ": " + old.osBestValue + "";
                        changed = true;
                    }
                    else
                    {
                        // An unchanged OS, or a computer with no previous record, leaves a single
                        // space, so the cell still holds one paragraph.
                        servVerData = " ";
                    }

                    compOSCell.Add(OfficeApiUtil.CreateParagraph(servVerData, HorizontalAlignmentType.Center,
                        _defaultFontName, 20, false, false));

                    if (!string.IsNullOrEmpty(oldServVerData))
                    {
                        compOSCell.Add(OfficeApiUtil.CreateParagraph(oldServVerData, HorizontalAlignmentType.Center,
                            _defaultFontName, 20, false, false));
                    }

                    // CPUs
                    Cell compCpuCell = new Cell();
                    string cpuName = string.Empty;
                    // The loop overwrites cpuName on every pass, so only the last CPU's name is
                    // kept. A computer with several CPUs is compared and shown by its final entry,
                    // and a computer with no CPUs keeps the empty string.
                    foreach (Cpu cpu in computer.Cpus)
                    {
                        cpuName = cpu.Name;
                    }

                    // Without a previous record this cell shows the plain current CPU name rather
                    // than a blank, unlike the OS cell.
                    string cpuData = cpuName;

                    string oldCpuName = string.Empty;
                    if (old != null)
                    {
                        string currValue = string.Empty;
                        // The same last-entry rule applies to the previous CPUs, so both sides are
                        // compared on the same terms.
                        foreach (Cpu cpu in old.Cpus)
                        {
                            currValue = cpu.Name;
                        }

                        // Example: previous last CPU X and current last CPU Y produce 'Current: Y'
                        // and 'Previous: X' as two paragraphs, and mark the row as changed.
                        if (cpuName != currValue)
                        {
                            cpuData = category._getstring("S107", "Current") + ": " + cpuName;
                            oldCpuName = category._getstring("S108", "Previous") + ": " + currValue;
                            changed = true;
                        }
                        else
                        {
                            // Equal names blank the cell, so when a previous record exists only a
                            // difference is displayed.
                            cpuData = " ";
                        }
                    }

                    compCpuCell.Add(OfficeApiUtil.CreateParagraph(cpuData, HorizontalAlignmentType.Center,
                        _defaultFontName, 20, false, false));

                    if (!string.IsNullOrEmpty(oldCpuName))
                    {
                        compCpuCell.Add(OfficeApiUtil.CreateParagraph(oldCpuName, HorizontalAlignmentType.Center,
                            _defaultFontName, 20, false, false));
                    }

                    // RAM
                    Cell compRamCell = new Cell();
                    // The MB unit is appended only to non-blank values. An empty RAM string stays
                    // empty and is compared that way.
                    string ram = computer.Ram;
                    if (ram.Trim().Length > 0)
                    {
                        ram = ram + " MB";
                    }

                    string ramData = ram;

                    string oldRam = string.Empty;
                    if (old != null)
                    {
                        string currRam = old.Ram;
                        if (currRam.Trim().Length > 0)
                        {
                            currRam = currRam + " MB";
                        }

                        // The comparison runs after both values have their unit. Example: previous
                        // 8192 and current 16384 give 'Current: 16384 MB' and 'Previous: 8192 MB'.
                        // A blank previous value still counts as a change, but no Previous line is
                        // written for it.
                        if (ram != currRam)
                        {
                            ramData = category._getstring("S107", "Current") + ": " + ram;
                            if (!string.IsNullOrEmpty(currRam))
                            {
                                oldRam = category._getstring("S108", "Previous") + ": " + currRam + "";
                            }
                            changed = true;
                        }
                        else
                        {
                            // The same RAM on both sides blanks the cell. With no previous record,
                            // the current value with its unit is shown instead.
                            ramData = " ";
                        }
                    }

                    compRamCell.Add(OfficeApiUtil.CreateParagraph(ramData, HorizontalAlignmentType.Center,
                        _defaultFontName, 20, false, false));
                    if (!string.IsNullOrEmpty(oldRam))
                    {
                        compRamCell.Add(OfficeApiUtil.CreateParagraph(oldRam, HorizontalAlignmentType.Center,
                            _defaultFontName, 20, false, false));
                    }

                    // ANALYSIS
                    Cell compAnalCell = new Cell();

                    // hasData records that a section was entered, not that text was written.
                    // Several branches set it after adding nothing, which is why the cell's
                    // content count is checked again before the row is finished.
                    bool hasData = false;
                    // schedule tasks
                    if (computer.ScheduledTasks.Trim().Length > 0)
                    {
                        string scheduleText = computer.ScheduledTasks;
                        string oldScheduleText = string.Empty;
                        if (old != null)
                        {
                            // The comparison trims both values, so differences in leading or
                            // trailing whitespace alone don't count. The untrimmed text is what
                            // gets printed.
                            if (computer.ScheduledTasks.Trim() != old.ScheduledTasks.Trim())
                            {
                                scheduleText = category._getstring("S107", "Current") + ": " + computer.ScheduledTasks;
                                // A blank previous schedule still counts as a change, but no
                                // Previous text is written for it.
                                if (!string.IsNullOrEmpty(old.ScheduledTasks))
                                {
                                    oldScheduleText = category._getstring("S108", "Previous") + ": " + old.ScheduledTasks;
                                }
                                changed = true;
                            }
                            else
                            {
                                // When nothing changed, the Scheduled Tasks heading is still
                                // written below and is followed by a single-space paragraph,
                                // because the heading is added unconditionally inside this block.
                                scheduleText = " ";
                            }
                        }

                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S109", "Scheduled Tasks") + ":",
                            HorizontalAlignmentType.Center,
                            _defaultFontName, 22, true, true));

                        // The text is split on both line-ending forms, so each task line becomes
                        // its own centered paragraph. The previous text, when present, is split
                        // the same way and follows after all current lines.
                        string[] data = scheduleText.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                        foreach (string v in data)
                        {
                            compAnalCell.Add(OfficeApiUtil.CreateParagraph(v, HorizontalAlignmentType.Center,
                                _defaultFontName, 20, false, false));
                        }

                        if (!string.IsNullOrEmpty(oldScheduleText))
                        {
                            string[] oldData = oldScheduleText.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                            foreach (string v in oldData)
                            {
                                compAnalCell.Add(OfficeApiUtil.CreateParagraph(v, HorizontalAlignmentType.Center,
                                    _defaultFontName, 20, false, false));
                            }
                        }
                        hasData = true;
                    }

                    // open ports
                    string[] ipAddresses = computer.IpAddresses.Split(new char[] { ',' });

                    // see if there are any listening ports
                    bool hasListeningPorts = false;
                    // This first pass only decides whether the Listening Ports heading is needed.
                    // It stops at the first address that has any port, and the second pass fetches
                    // the lists again.
                    foreach (string ipAddress in ipAddresses)
                    {
                        List<Port> currListeningPorts = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);

                        // no need to continue if there are any listening ports
                        if (currListeningPorts != null && currListeningPorts.Count > 0)
                        {
                            hasListeningPorts = true;
                            break;
                        }

                    }

                    if (hasListeningPorts)
                    {
                        // hasDiff is declared once per computer, not once per address. After the
                        // first address with an Added or Deleted port, any later address without a
                        // difference gets an empty paragraph instead of 'No Change'.
                        bool hasDiff = false;
                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S28", "Listening Ports") + ":",
                            HorizontalAlignmentType.Center,
                            _defaultFontName, 22, true, true));

                        foreach (string ipAddress in ipAddresses)
                        {
                            List<Port> currListeningPorts = networkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            // The previous assessment is queried with the same address string.
                            // Ports are therefore paired per address, not through the matched
                            // previous computer record.
                            List<Port> oldListeningPorts = oldNetworkAssessment.GetListeningPortsForComputerByIp(ipAddress);
                            // textRuns is kept per address. Every run for one address ends up in a
                            // single paragraph, and its count decides whether a comma separator is
                            // needed.
                            List<Run> textRuns = new List<Run>();
                            // When the current lookup returns null, this address is skipped
                            // entirely, including any Deleted ports in the previous assessment's
                            // list for it.
                            if (currListeningPorts != null)
                            {
                                // new ports
                                foreach (Port port in currListeningPorts)
                                {
                                    int sizeHalfPoints = 20;
                                    // The colour is chosen from IsInsecure before the status is
                                    // checked. Insecure ports are red and all others black,
                                    // whether they are listed as added or deleted.
                                    Independentsoft.Office.Word.Color col = new Independentsoft.Office.Word.Color("Black"); //000000
                                    if (port.IsInsecure())
                                    {
                                        col = new Independentsoft.Office.Word.Color("Red");
                                    }

                                    // Ports with an empty description are skipped, and so are
                                    // current ports whose status isn't Added. Unchanged ports are
                                    // never listed.
                                    if (port.GetDescription() != string.Empty)
                                    {
                                        string text = port.GetDescription();
                                        if (port.DiffStatus == Diffable.DiffStatusOptions.Added)
                                        {
                                            changed = true;
                                            text += " [Added] ";

                                            // A comma is prefixed only when an earlier run exists
                                            // for this address. Example: ports A and B both added
                                            // give the runs 'A [Added] ' and ', B [Added] '.
                                            if (textRuns.Count > 0)
                                            {
                                                text = ", " + text;
                                            }

                                            // The runs share one paragraph and carry no breaks. A
                                            // multi-line description is split into runs that print
                                            // end to end on the same line.
                                            string[] data = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                            foreach (string v in data)
                                            {
                                                Run newRun = OfficeApiUtil.CreateRun(v, _defaultFontName, sizeHalfPoints, false, false);
                                                newRun.Color = new RunContentColor(col);
                                                textRuns.Add(newRun);
                                            }

                                            hasDiff = true;
                                        }
                                    }
                                }

                                //check for old ports
                                if (oldListeningPorts != null)
                                {
                                    // Deleted entries come from the previous assessment's list,
                                    // because a port missing from the current scan exists only
                                    // there.
                                    foreach (Port port in oldListeningPorts)
                                    {
                                        int sizeHalfPoints = 20;
                                        Independentsoft.Office.Word.Color col = new Independentsoft.Office.Word.Color("Black"); //000000
                                        if (port.IsInsecure())
                                        {
                                            col = new Independentsoft.Office.Word.Color("Red");
                                        }

                                        if (port.GetDescription() != string.Empty)
                                        {
                                            string text = port.GetDescription();
                                            // Only the Deleted status is taken from the previous
                                            // list. Entries there with any other status are
                                            // ignored.
                                            if (port.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                            {
                                                changed = true;
                                                text = text + " [" + category._getstring("S47", "Deleted") + "] ";

                                                if (textRuns.Count > 0)
                                                {
                                                    text = ", " + text;
                                                }

                                                string[] oldData = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                                                foreach (string v in oldData)
                                                {
                                                    Run newRun = OfficeApiUtil.CreateRun(v, _defaultFontName, sizeHalfPoints, false, false);
                                                    newRun.Color = new RunContentColor(col);
                                                    textRuns.Add(newRun);
                                                }

                                                hasDiff = true;
                                            }
                                        }
                                    }
                                }

                                // When no address has shown a difference so far, 'No Change' is
                                // added in the larger font and without the red or black colour.
                                if (!hasDiff)
                                {
                                    textRuns.Add(OfficeApiUtil.CreateRun(category._getstring("S51", "No Change"), _defaultFontName, 22, false, false));
                                }

                                // concatenate runs into one paragraph

                                Paragraph paragraph = new Paragraph();
                                foreach (Run run in textRuns)
                                {
                                    paragraph.Add(run);
                                }

                                // The paragraph is added even when textRuns is empty, which leaves
                                // an empty paragraph for that address.
                                compAnalCell.Add(paragraph);
                            }
                        }
                        // A single-space paragraph closes the ports block before the next section
                        // starts.
                        hasData = true;
                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center,
                            _defaultFontName, 22, false, false));
                    }

                    // The whole disk section, including Deleted disks from the previous record, is
                    // reached only when the current computer has at least one disk.
                    if (computer.Disks.Count > 0)
                    {
                        Shading colorShading = new Shading();
                        colorShading.BackgroundColor = new Independentsoft.Office.Word.Color("Red");

                        // diskHeaderDone is shared by the Deleted, Added and Changed loops, so the
                        // Disk Capacity heading appears once, before whichever entry comes first.
                        bool diskHeaderDone = false;
                        if (old != null)
                        {
                            foreach (Disk disk in old.Disks)
                            {
                                if (disk.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!diskHeaderDone)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center,
                                            _defaultFontName, 22, true, true));
                                        diskHeaderDone = true;
                                    }

                                    changed = true;
                                    // Usage is 100 minus the free share. Example: total 200 and
                                    // avail 4 give 100 - 2 = 98 percent used, shown rounded to two
                                    // decimals. A total of 0 makes the double division return
                                    // infinity or NaN instead of throwing.
                                    double avail = Convert.ToDouble(disk.Avail);
                                    double total = Convert.ToDouble(disk.Total);
                                    double percUsed = 100 - ((avail / total) * 100);
                                    string driveData = "[" + category._getstring("S47", "Deleted") + "] " + disk.Drive + " " + disk.Total + " GB / " +
                                        disk.Avail + " " + category._getstring("S111", "GB free") + " / " + Math.Round(percUsed, 2).ToString() + "% " + category._getstring("S112", "used");

                                    // A line is red only when both limits hold: less than 5 free
                                    // and less than 5 percent free. 4 of 200 is red. 4 of 50 is 8
                                    // percent, so not red. 10 of 1000 fails the first limit, so
                                    // not red.
                                    if (avail < 5 && (avail / total) < .05)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                            _defaultFontName, 20, false, false,
                                            new Independentsoft.Office.Word.Color("Red")));
                                    }
                                    else
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                            _defaultFontName, 20, false, false));
                                    }

                                    hasData = true;
                                }
                            }
                        }

                        foreach (Disk disk in computer.Disks)
                        {
                            // Added disks are read from the current record, so they print even
                            // when the computer has no previous record.
                            if (disk.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!diskHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, true, true));

                                    diskHeaderDone = true;
                                }

                                changed = true;
                                double avail = Convert.ToDouble(disk.Avail);
                                double total = Convert.ToDouble(disk.Total);
                                double percUsed = 100 - ((avail / total) * 100);
                                string driveData = "[" + category._getstring("S48", "Added") + "] " + disk.Drive + " " + disk.Total + " GB / " +
                                    disk.Avail + " " + category._getstring("S111", "GB free") + " / " + Math.Round(percUsed, 2).ToString() + "% " + category._getstring("S112", "used");
                                if (avail < 5 && (avail / total) < .05)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false,
                                        new Independentsoft.Office.Word.Color("Red")));
                                }
                                else
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                }

                                hasData = true;
                            }
                        }

                        // disk changed
                        foreach (Disk disk in computer.Disks)
                        {
                            // A Changed disk prints a Current line and a Previous line. Both use
                            // the colour set by the current disk's limits, so the Previous line is
                            // red only when the current disk is low.
                            if (disk.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!diskHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S110", "Disk Capacity") + ":", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    diskHeaderDone = true;
                                }

                                changed = true;

                                // The previous disk is the entry in old.Disks that Disk's Equals
                                // matches. Its figures feed only the Previous line.
                                Disk oldDisk = old.Disks[old.Disks.IndexOf(disk)];
                                double avail = Convert.ToDouble(disk.Avail);
                                double total = Convert.ToDouble(disk.Total);
                                double percUsed = 100 - ((avail / total) * 100);

                                // oldPre is the previous used percentage, computed with the same
                                // formula, so the two lines show comparable figures.
                                double oldPre = 100 - ((Convert.ToDouble(oldDisk.Avail) / Convert.ToDouble(oldDisk.Total)) * 100);
                                string driveData = "[" + category._getstring("S113", "Changed-Current") + "] " + disk.Drive + " " + disk.Total + " GB / " +
                                    disk.Avail + " " + category._getstring("S111", "GB free") + " / " + Math.Round(percUsed, 2).ToString() + "% " + category._getstring("S112", "used");


                                string driveOldData = "[" + category._getstring("S114", "Changed-Previous") + "] " + oldDisk.Drive + " " + oldDisk.Total + " GB / " +
                                    oldDisk.Avail + " " + category._getstring("S111", "GB free") + " / " + Math.Round(oldPre, 2).ToString() + "% " + category._getstring("S112", "used");

                                if (avail < 5 && (avail / total) < .05)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false,
                                        new Independentsoft.Office.Word.Color("Red")));
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveOldData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false,
                                        new Independentsoft.Office.Word.Color("Red")));
                                }
                                else
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(driveOldData, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                }

                                hasData = true;
                            }
                        }
                    }

                    // Service tag, CPU count, core count, Windows key and make/model all follow
                    // one pattern. A field is skipped when its current value is blank. Without a
                    // previous record, the current value is shown plainly. When the trimmed values
                    // differ, 'Current: X' is followed in the same paragraph by ', Previous: Y'.
                    // Equal values become a single space, and no paragraph is written.
                    if (computer.ServiceTag.Trim().Length > 0)
                    {
                        string serviceTag = computer.ServiceTag;
                        string oldServiceTag = string.Empty;
                        if (old != null)
                        {
                            if (old.ServiceTag.Trim() != computer.ServiceTag.Trim())
                            {
                                // This prefix is the fixed text 'Current: ' rather than the S107
                                // lookup used by the other fields.
                                serviceTag = "Current: " + computer.ServiceTag;
                                if (!string.IsNullOrEmpty(old.ServiceTag))
                                {
                                    oldServiceTag = ", " + category._getstring("S108", "Previous") + ": " + old.ServiceTag;
                                }
                                changed = true;
                            }
                            else
                            {
                                serviceTag = " ";
                            }
                        }

                        // All three runs are built first. The third is added only when a previous
                        // value exists, and the bold label run always comes first in the
                        // paragraph.
                        Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S115", "Service Tag") + ":", _defaultFontName, 22, true, true);
                        Run newRun2 = OfficeApiUtil.CreateRun(serviceTag, _defaultFontName, 20, false, false);
                        Run newRun3 = OfficeApiUtil.CreateRun(oldServiceTag, _defaultFontName, 20, false, false);
                        // if there is old run, add all runs in a paragraph
                        if (!string.IsNullOrEmpty(oldServiceTag))
                        {
                            Paragraph newServiceTagPara = new Paragraph();
                            newServiceTagPara.Add(newRun1);
                            newServiceTagPara.Add(newRun2);
                            newServiceTagPara.Add(newRun3);
                            compAnalCell.Add(newServiceTagPara);
                        }
                        // add only current run
                        else if (!string.IsNullOrEmpty(serviceTag.Trim()))
                        {
                            Paragraph newServiceTagPara = new Paragraph();
                            newServiceTagPara.Add(newRun1);
                            newServiceTagPara.Add(newRun2);
                            compAnalCell.Add(newServiceTagPara);
                        }
                        hasData = true;
                    }

                    // CPU count
                    if (computer.CpuCount.Trim().Length > 0)
                    {
                        string cpuCount = computer.CpuCount;
                        string oldCpuCount = string.Empty;
                        if (old != null)
                        {
                            if (old.CpuCount.Trim() != computer.CpuCount.Trim())
                            {
                                cpuCount = category._getstring("S107", "Current") + ": " + computer.CpuCount;
                                // A blank previous value leaves oldCpuCount empty, so only the
                                // label and the current value appear, but changed is still set.
                                if (!string.IsNullOrEmpty(old.CpuCount))
                                {
                                    oldCpuCount = ", " + category._getstring("S108", "Previous") + ": " + old.CpuCount;
                                }
                                changed = true;
                            }
                            else
                            {
                                cpuCount = " ";
                            }
                        }

                        Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S116", "CPU Count"), _defaultFontName, 22, true, true);
                        Run newRun2 = OfficeApiUtil.CreateRun(cpuCount, _defaultFontName, 20, false, false);
                        Run newRun3 = OfficeApiUtil.CreateRun(oldCpuCount, _defaultFontName, 20, false, false);
                        // if there is old run, add all runs in a paragraph
                        if (!string.IsNullOrEmpty(oldCpuCount))
                        {
                            Paragraph newCpuCountPara = new Paragraph();
                            newCpuCountPara.Add(newRun1);
                            newCpuCountPara.Add(newRun2);
                            newCpuCountPara.Add(newRun3);
                            compAnalCell.Add(newCpuCountPara);
                        }
                        // add only current run
                        else if (!string.IsNullOrEmpty(cpuCount.Trim()))
                        {
                            Paragraph newCpuCountPara = new Paragraph();
                            newCpuCountPara.Add(newRun1);
                            newCpuCountPara.Add(newRun2);
                            compAnalCell.Add(newCpuCountPara);
                        }

                        hasData = true;
                    }

                    // The core count repeats the CPU count handling with its own label. Its
                    // paragraph comes right after the CPU count paragraph when both are written.
                    if (computer.CpuCoreCount.Trim().Length > 0)
                    {
                        string cpuCoreCount = computer.CpuCoreCount;
                        string oldCpuCoreCount = string.Empty;
                        if (old != null)
                        {
                            if (old.CpuCoreCount.Trim() != computer.CpuCoreCount.Trim())
                            {
                                cpuCoreCount = category._getstring("S107", "Current") + ": " + computer.CpuCoreCount;
                                if (!string.IsNullOrEmpty(old.CpuCoreCount))
                                {
                                    oldCpuCoreCount = ", " + category._getstring("S108", "Previous") + ": " + old.CpuCoreCount;
                                }
                                changed = true;
                            }
                            else
                            {
                                cpuCoreCount = " ";
                            }
                        }

                        Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S117", "CPU Core Count"), _defaultFontName, 22, true, true);
                        Run newRun2 = OfficeApiUtil.CreateRun(cpuCoreCount, _defaultFontName, 20, false, false);
                        Run newRun3 = OfficeApiUtil.CreateRun(oldCpuCoreCount, _defaultFontName, 20, false, false);
                        // if there is old run, add all runs in a paragraph
                        if (!string.IsNullOrEmpty(oldCpuCoreCount))
                        {
                            Paragraph newCpuCoreCountPara = new Paragraph();
                            newCpuCoreCountPara.Add(newRun1);
                            newCpuCoreCountPara.Add(newRun2);
                            newCpuCoreCountPara.Add(newRun3);
                            compAnalCell.Add(newCpuCoreCountPara);
                        }
                        // add only current run
                        else if (!string.IsNullOrEmpty(cpuCoreCount .Trim()))
                        {
                            Paragraph newCpuCoreCountPara = new Paragraph();
                            newCpuCoreCountPara.Add(newRun1);
                            newCpuCoreCountPara.Add(newRun2);
                            compAnalCell.Add(newCpuCoreCountPara);
                        }
                        hasData = true;
                    }

                    // Windows Key
                    if (computer.WindowsKey.Trim().Length > 0)
                    {
                        // The key is printed in full, both in its plain form and in the Current
                        // and Previous forms.
                        string windowsKey = computer.WindowsKey;
                        string oldWindowsKey = string.Empty;
                        if (old != null)
                        {
                            if (old.WindowsKey.Trim() != computer.WindowsKey.Trim())
                            {
                                windowsKey = category._getstring("S107", "Current") + ": " + computer.WindowsKey;
                                if (!string.IsNullOrEmpty(old.WindowsKey))
                                {
                                    oldWindowsKey = ", " + category._getstring("S108", "Previous") + ": " + old.WindowsKey;
                                }
                                changed = true;
                            }
                            else
                            {
                                windowsKey = " ";
                            }
                        }

                        Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S118", "Windows Key") + ": ", _defaultFontName, 22, true, true);
                        Run newRun2 = OfficeApiUtil.CreateRun(windowsKey, _defaultFontName, 20, false, false);
                        Run newRun3 = OfficeApiUtil.CreateRun(oldWindowsKey, _defaultFontName, 20, false, false);
                        // if there is old run, add all runs in a paragraph
                        if (!string.IsNullOrEmpty(oldWindowsKey))
                        {
                            Paragraph newWindowKeyPara = new Paragraph();
                            newWindowKeyPara.Add(newRun1);
                            newWindowKeyPara.Add(newRun2);
                            newWindowKeyPara.Add(newRun3);
                            compAnalCell.Add(newWindowKeyPara);
                        }
                        // add only current run
                        else if (!string.IsNullOrEmpty(windowsKey.Trim()))
                        {
                            Paragraph newWindowKeyPara = new Paragraph();
                            newWindowKeyPara.Add(newRun1);
                            newWindowKeyPara.Add(newRun2);
                            compAnalCell.Add(newWindowKeyPara);
                        }
                        hasData = true;
                    }

                    // Make and Model
                    if (computer.MakeModel.Trim().Length > 0)
                    {
                        // Make and model is the last computer-level scalar field. After it the
                        // cell moves on to the item lists: memory banks, CPUs, system slots and
                        // NICs.
                        string makeModel = computer.MakeModel;
                        string oldMakeModel = string.Empty;
                        if (old != null)
                        {
                            if (old.MakeModel.Trim() != computer.MakeModel.Trim())
                            {
                                makeModel = category._getstring("S107", "Current") + ": " + computer.MakeModel;
                                if (!string.IsNullOrEmpty(old.MakeModel))
                                {
                                    oldMakeModel = ", " + category._getstring("S108", "Previous") + ": " + old.MakeModel;
                                }
                                changed = true;
                            }
                            else
                            {
                                makeModel = " ";
                            }
                        }

                        Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S119", "Make and Model") + ":", _defaultFontName, 22, true, true);
                        Run newRun2 = OfficeApiUtil.CreateRun(makeModel, _defaultFontName, 20, false, false);
                        Run newRun3 = OfficeApiUtil.CreateRun(oldMakeModel, _defaultFontName, 20, false, false);
                        // if there is old run, add all runs in a paragraph
                        if (!string.IsNullOrEmpty(oldMakeModel))
                        {
                            Paragraph newMakeModelPara = new Paragraph();
                            newMakeModelPara.Add(newRun1);
                            newMakeModelPara.Add(newRun2);
                            newMakeModelPara.Add(newRun3);
                            compAnalCell.Add(newMakeModelPara);
                        }
                        // add only current run
                        else if (!string.IsNullOrEmpty(makeModel.Trim()))
                        {
                            Paragraph newMakeModelPara = new Paragraph();
                            newMakeModelPara.Add(newRun1);
                            newMakeModelPara.Add(newRun2);
                            compAnalCell.Add(newMakeModelPara);
                        }
                        hasData = true;
                    }

                    // memory banks
                    if (computer.MemoryBanks.Count > 0)
                    {
                        // As with disks, one heading flag is shared by the Deleted, Added and
                        // Changed loops. Deleted banks print only when the current computer has at
                        // least one bank.
                        bool memHeaderDone = false;

                        if (old != null)
                        {
                            foreach (MemoryBank mem in old.MemoryBanks)
                            {
                                if (mem.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!memHeaderDone)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S120", "Memory Banks") + ":", HorizontalAlignmentType.Center,
                                            _defaultFontName, 22, true, true));
                                        memHeaderDone = true;
                                    }
                                    // changed is set before the conversion below. A bank whose
                                    // Available value fails to convert still keeps the row, even
                                    // though its line is dropped.
                                    changed = true;
                                    // Any exception in this block, from Convert.ToBoolean or from
                                    // building the paragraph, is caught and ignored. The bank is
                                    // then left out of the cell with no trace.
                                    try
                                    {
                                        // A true Available value prints a fixed slot-available
                                        // label. Otherwise the bank's name, form, detail, size and
                                        // speed are joined with dashes, and ' MHz' follows the
                                        // speed.
                                        bool available = Convert.ToBoolean(mem.Available);

                                        if (available)
                                        {
                                            compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S121", "[Deleted] <slot available>"), HorizontalAlignmentType.Center,
                                                _defaultFontName, 20, false, false));
                                        }
                                        else
                                        {
                                            compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S47", "Deleted") + "] " + mem.Name + " : " + mem.Form +
                                                "-" + mem.Detail + "-" + mem.Size + "-" + mem.Speed + " MHz", HorizontalAlignmentType.Center,
                                                _defaultFontName, 20, false, false));
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }

                        // Added banks come from the current record, so a computer with no previous
                        // record can still list them.
                        foreach (MemoryBank mem in computer.MemoryBanks)
                        {
                            if (mem.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!memHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S120", "Memory Banks") + ":", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    memHeaderDone = true;
                                }
                                changed = true;
                                try
                                {
                                    bool available = Convert.ToBoolean(mem.Available);

                                    if (available)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S122", "[Added] <slot available>"), HorizontalAlignmentType.Center,
                                            _defaultFontName, 20, false, false));
                                    }
                                    else
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S48", "Added") + "] " + mem.Name + " : " + mem.Form +
                                              "-" + mem.Detail + "-" + mem.Size + "-" + mem.Speed + " MHz", HorizontalAlignmentType.Center,
                                              _defaultFontName, 20, false, false));
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }

                        // memory bank changed
                        foreach (MemoryBank mem in computer.MemoryBanks)
                        {
                            if (mem.DiffStatus == Diffable.DiffStatusOptions.Changed)
                            {
                                if (!memHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S120", "Memory Banks") + ":", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    memHeaderDone = true;
                                }

                                changed = true;
                                // The previous bank is optional here. When there is no previous
                                // record or no match by Equals, only the Changed-Current line is
                                // written.
                                MemoryBank oldMemBank = null;
                                if (old != null)
                                {
                                    if (old.MemoryBanks.IndexOf(mem) >= 0)
                                    {
                                        oldMemBank = old.MemoryBanks[old.MemoryBanks.IndexOf(mem)];
                                    }
                                }

                                try
                                {
                                    bool available = Convert.ToBoolean(mem.Available);

                                    // For an empty current slot, the Previous line is the fixed
                                    // slot-available label whenever a match exists, whatever the
                                    // previous bank held.
                                    if (available)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S123", "[Changed-Current] <slot available>"), HorizontalAlignmentType.Center,
                                            _defaultFontName, 20, false, false));
                                        if (oldMemBank != null)
                                        {
                                            compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S124", "[Changed-Previous] <slot available>"), HorizontalAlignmentType.Center,
                                                _defaultFontName, 20, false, false));
                                        }
                                    }
                                    else
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S113", "Changed-Current") + "] " + mem.Name + " : " + mem.Form +
                                              "-" + mem.Detail + "-" + mem.Size + "-" + mem.Speed + " MHz", HorizontalAlignmentType.Center,
                                              _defaultFontName, 20, false, false));
                                        if (oldMemBank != null)
                                        {
                                            // The previous bank's own Available value picks
                                            // between the slot-available text and its details. It
                                            // is converted after the Current line was added, so a
                                            // failure here loses only the Previous line.
                                            compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S114", "Changed-Previous") + "] " +
                                                  (Convert.ToBoolean(oldMemBank.Available) == true ? "<slot available>" :
                                                  (oldMemBank.Name + " : " + oldMemBank.Form +
                                                  "-" + oldMemBank.Detail + "-" + oldMemBank.Size + "-" + oldMemBank.Speed + " MHz")), HorizontalAlignmentType.Center,
                                             _defaultFontName, 20, false, false));
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }

                            }
                        }
                    }

                    // CPUs list only Deleted and Added entries. A CPU marked Changed prints
                    // nothing, and Deleted CPUs show only when the current computer has at least
                    // one CPU.
                    if (computer.Cpus.Count > 0)
                    {
                        bool cpuHeaderDone = false;
                        if (old != null)
                        {
                            foreach (Cpu cpu in old.Cpus)
                            {
                                if (cpu.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!cpuHeaderDone)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center,
                                            _defaultFontName, 22, true, true));
                                        cpuHeaderDone = true;
                                    }
                                    changed = true;
                                    // Each CPU line reads 'Name : Tag-Cores', preceded by its
                                    // status tag.
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S47", "Deleted") + "] " + cpu.Name + " : " + cpu.Tag + "-" + cpu.Cores,
                                        HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        foreach (Cpu cpu in computer.Cpus)
                        {
                            if (cpu.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!cpuHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    cpuHeaderDone = true;
                                }
                                changed = true;
                                compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S48", "Added") + "] " + cpu.Name + " : " + cpu.Tag + "-" + cpu.Cores,
                                    HorizontalAlignmentType.Center,
                                    _defaultFontName, 20, false, false));
                            }
                        }
                    }

                    // System slots use the same Deleted-then-Added order with one shared heading
                    // flag. Each line reads 'Name : Slot-Usage-Status'.
                    if (computer.SystemSlots.Count > 0)
                    {
                        bool slotHeaderDone = false;
                        if (old != null)
                        {
                            foreach (SystemSlot slot in old.SystemSlots)
                            {
                                if (slot.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!slotHeaderDone)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S125", "System Slots") + ":", HorizontalAlignmentType.Center,
                                            _defaultFontName, 22, true, true));
                                        slotHeaderDone = true;
                                    }
                                    changed = true;
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S47", "Deleted") + "] " + slot.Name + " : " + slot.Slot +
                                        "-" + slot.Usage + "-" + slot.Status, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        foreach (SystemSlot slot in computer.SystemSlots)
                        {
                            if (slot.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!slotHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph(category._getstring("S125", "System Slots") + ":", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    slotHeaderDone = true;
                                }
                                changed = true;
                                compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S48", "Added") + "] " + slot.Name + " : " + slot.Slot +
                                    "-" + slot.Usage + "-" + slot.Status, HorizontalAlignmentType.Center,
                                    _defaultFontName, 20, false, false));
                            }
                        }
                    }

                    // NICs follow the same order. A line shows the MAC address, then the IP
                    // addresses, service name and caption.
                    if (computer.Nics.Count > 0)
                    {
                        bool nicHeaderDone = false;
                        if (old != null)
                        {
                            foreach (Nic nic in old.Nics)
                            {
                                if (nic.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                {
                                    if (!nicHeaderDone)
                                    {
                                        compAnalCell.Add(OfficeApiUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center,
                                            _defaultFontName, 22, true, true));
                                        nicHeaderDone = true;
                                    }
                                    changed = true;
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S47", "Deleted") + "] " + nic.MacAddress + " : " + nic.IpAddresses +
                                        "-" + nic.ServiceName + "-" + nic.Caption, HorizontalAlignmentType.Center,
                                        _defaultFontName, 20, false, false));
                                }
                            }
                        }

                        foreach (Nic nic in computer.Nics)
                        {
                            if (nic.DiffStatus == Diffable.DiffStatusOptions.Added)
                            {
                                if (!nicHeaderDone)
                                {
                                    compAnalCell.Add(OfficeApiUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Center,
                                        _defaultFontName, 22, true, true));
                                    nicHeaderDone = true;
                                }
                                changed = true;
                                compAnalCell.Add(OfficeApiUtil.CreateParagraph("[" + category._getstring("S48", "Added") + "] " + nic.MacAddress + " : " + nic.IpAddresses +
                                    "-" + nic.ServiceName + "-" + nic.Caption, HorizontalAlignmentType.Center,
                                    _defaultFontName, 20, false, false));
                            }
                        }
                    }

                    // OS Stat
                    if (computer.Os != null)
                    {
                        // dep
                        if (computer.Os.Dep.Trim().Length > 0)
                        {
                            // OS fields start as a single space. Unlike the earlier fields,
                            // nothing is printed when there is no previous record or the previous
                            // record has no Os. A paragraph appears only when the trimmed values
                            // differ.
                            string dep = " ";
                            string old_dep = string.Empty;
                            // Both old and old.Os are checked because the enclosing block tested
                            // only the current Os for null.
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.Dep.Trim() != computer.Os.Dep.Trim())
                                {
                                    dep = category._getstring("S107", "Current") + ": " + computer.Os.Dep;
                                    if (!string.IsNullOrEmpty(old.Os.Dep))
                                    {
                                        old_dep = ", " + category._getstring("S108", "Previous") + ": " + old.Os.Dep;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    dep = " ";
                                }
                            }

                            // The DEP label is fixed text, not a lookup. The value runs that
                            // follow it use the smaller, non-bold font.
                            Run newRun1 = OfficeApiUtil.CreateRun("DEP: ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(dep, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_dep, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_dep))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(dep.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }

                            hasData = true;
                        }

                        // Manufacturer, version, caption, virtual memory, system directory and
                        // Windows directory repeat the DEP handling in that order, each with its
                        // own label.
                        if (computer.Os.Manufacturer.Trim().Length > 0)
                        {
                            string man = " ";
                            string old_man = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.Manufacturer.Trim() != computer.Os.Manufacturer.Trim())
                                {
                                    man = category._getstring("S107", "Current") + ": " + computer.Os.Manufacturer;
                                    if (!string.IsNullOrEmpty(old.Os.Manufacturer))
                                    {
                                        old_man = ", " + category._getstring("S108", "Previous") + ": " + old.Os.Manufacturer;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    man = " ";
                                }
                            }

                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S126", "OS Manufacturer") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(man, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_man, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_man))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(man.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }
                            hasData = true;
                        }

                        // The version comparison sets changed on its own, apart from the
                        // osBestValue test in the OS column. One upgrade can therefore be reported
                        // in both cells.
                        if (computer.Os.OsVersion.Trim().Length > 0)
                        {
                            string ver = " ";
                            string old_ver = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.OsVersion.Trim() != computer.Os.OsVersion.Trim())
                                {
                                    ver = category._getstring("S107", "Current") + ": " + computer.Os.OsVersion;
                                    if (!string.IsNullOrEmpty(old.Os.OsVersion))
                                    {
                                        old_ver = ", " + category._getstring("S108", "Previous") + ": " + old.Os.OsVersion;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    ver = " ";
                                }
                            }

                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S127", "OS Version") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(ver, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_ver, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_ver))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(ver.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }
                            hasData = true;
                        }

                        if (computer.Os.Caption.Trim().Length > 0)
                        {
                            string cap = " ";
                            string old_cap = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.Caption.Trim() != computer.Os.Caption.Trim())
                                {
                                    cap = category._getstring("S107", "Current") + ": " + computer.Os.Caption;
                                    if (!string.IsNullOrEmpty(old.Os.Caption))
                                    {
                                        old_cap = ", " + category._getstring("S108", "Previous") + ": " + old.Os.Caption;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    cap = " ";
                                }
                            }

                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S128", "OS Caption") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(cap, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_cap, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_cap))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(cap.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }

                            hasData = true;
                        }

                        // virtual Memory
                        if (computer.Os.VirtualMemory.Trim().Length > 0)
                        {
                            string vir = " ";
                            string old_vir = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.VirtualMemory.Trim() != computer.Os.VirtualMemory.Trim())
                                {
                                    vir = category._getstring("S107", "Current") + ": " + computer.Os.VirtualMemory;
                                    if (!string.IsNullOrEmpty(old.Os.VirtualMemory))
                                    {
                                        old_vir = ", " + category._getstring("S108", "Previous") + ": " + old.Os.VirtualMemory;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    vir = " ";
                                }
                            }

                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S129", "OS Virtual Memory") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(vir, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_vir, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_vir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(vir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }
                            hasData = true;
                        }

                        // System Dir
                        if (computer.Os.SystemDir.Trim().Length > 0)
                        {
                            string sysDir = " ";
                            string old_sysDir = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.SystemDir.Trim() != computer.Os.SystemDir.Trim())
                                {
                                    sysDir = category._getstring("S107", "Current") + ": " + computer.Os.SystemDir;
                                    if (!string.IsNullOrEmpty(old.Os.SystemDir))
                                    {
                                        old_sysDir = ", " + category._getstring("S108", "Previous") + ": " + old.Os.SystemDir;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    sysDir = " ";
                                }
                            }

                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S130", "OS System Directory") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(sysDir, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_sysDir, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_sysDir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(sysDir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }
                            hasData = true;
                        }

                        // windows Dir
                        if (computer.Os.WindowsDir.Trim().Length > 0)
                        {
                            string windir = " ";
                            string old_windir = string.Empty;
                            if (old != null && old.Os != null)
                            {
                                if (old.Os.WindowsDir.Trim() != computer.Os.WindowsDir.Trim())
                                {
                                    windir = category._getstring("S107", "Current") + ": " + computer.Os.WindowsDir;
                                    if (!string.IsNullOrEmpty(old.Os.WindowsDir))
                                    {
                                        old_windir = ", " + category._getstring("S108", "Previous") + ": " + old.Os.WindowsDir;
                                    }
                                    changed = true;
                                }
                                else
                                {
                                    windir = " ";
                                }
                            }


                            Run newRun1 = OfficeApiUtil.CreateRun(category._getstring("S131", "OS Windows Directory") + ": ", _defaultFontName, 22, true, true);
                            Run newRun2 = OfficeApiUtil.CreateRun(windir, _defaultFontName, 20, false, false);
                            Run newRun3 = OfficeApiUtil.CreateRun(old_windir, _defaultFontName, 20, false, false);
                            // if there is old run, add all runs in a paragraph
                            if (!string.IsNullOrEmpty(old_windir))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                newPara.Add(newRun3);
                                compAnalCell.Add(newPara);
                            }
                            // add only current run
                            else if (!string.IsNullOrEmpty(windir.Trim()))
                            {
                                Paragraph newPara = new Paragraph();
                                newPara.Add(newRun1);
                                newPara.Add(newRun2);
                                compAnalCell.Add(newPara);
                            }
                            hasData = true;
                        }
                    }

                    // A Word table cell must hold at least one paragraph, so a blank one is added
                    // when no section ran.
                    if (!hasData)
                    {
                        compAnalCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center,
                            _defaultFontName, 22, false, false));
                    }
                    else
                    {
                        // hasData can be true with nothing written, as happens with unchanged
                        // scalar fields. The element count is checked, and a blank paragraph is
                        // added if the cell is still empty.
                        if (compAnalCell.GetContentElements().Count == 0)
                        {
                            compAnalCell.Add(OfficeApiUtil.CreateParagraph(" ", HorizontalAlignmentType.Center,
                                _defaultFontName, 22, false, false));
                        }
                    }

                    // The cells are added in header order: name, OS, CPU, RAM, analysis.
                    serverRow.Add(compNameCell);
                    serverRow.Add(compOSCell);
                    serverRow.Add(compCpuCell);
                    serverRow.Add(compRamCell);
                    serverRow.Add(compAnalCell);

                    // only add row if there is changed info
                    if (changed)
                    {
                        // An unchanged computer's row is dropped here, after all of its cells were
                        // built.
                        table.Add(serverRow);
                    }
                }
            }

            // The finished table, the header plus the kept rows, is added after everything already
            // in the body. With no changed computer, it holds only the header.
            assessmentDoc.Body.Add(table);

        }
    }
}
