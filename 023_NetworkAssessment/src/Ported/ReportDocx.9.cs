/*
 * Adds content to a Word report through the Independentsoft Office Word library: one detailed
 * five-column table row per computer, and a MS SQL server section grouped by domain.
 * AddDetailedComputerTableRow fills four narrow cells with hostname, OS, CPU and RAM. It then
 * appends labeled blocks to a wide fifth cell, each written only when its source data is present,
 * with many blocks also requiring networkAssessment.Protocol of 2 or more. A goodpath flag records
 * whether certain blocks wrote to the fifth cell, so an empty paragraph can be added otherwise.
 * AddSqlServersSection matches SQL servers to domain computers by hostname and flags each match as
 * Processed. It then writes the unflagged rest under a "No Domain" heading, or a notice when no
 * table was written.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Ported;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Builds one row for the given computer and appends it to table. The fifth cell is filled
        /// in a fixed order: the event logs and scheduled tasks, then listening ports, then disks,
        /// then the Protocol-gated hardware, OS, security and Mac details. Moving a block changes
        /// where it appears in the report. Labels come from IL8N.IL8NHelper._getstring with an
        /// English default, and the trailing colon is added after the lookup, so translations carry
        /// no colon. The row argument only controls the background tint at the end.
        /// </summary>
        public static void AddDetailedComputerTableRow(Computer computer, Table table, NetworkAssessmentModel networkAssessment, int row)
        {
            // first define the widths of the 5 columns
            int[] colWidths = { 11, 14, 10, 6, 59 };
            // set the sizes for the first 4 columns
            Cell cell1 = new Cell
            {

                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent,colWidths[0]),
                FitText = Independentsoft.Office.ExtendedBoolean.True
            };
            // Every cell gets the same setup: a percentage width taken from colWidths and FitText
            // switched on. The five widths add up to 11 + 14 + 10 + 6 + 59 = 100 percent, so a
            // change to one width needs a matching change elsewhere to keep the row at full table
            // width.
            Cell cell2 = new Cell
            {

                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent,colWidths[1]),
                FitText = Independentsoft.Office.ExtendedBoolean.True
            };
            Cell cell3 = new Cell
            {

                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent,colWidths[2]),
                FitText = Independentsoft.Office.ExtendedBoolean.True
            };
            Cell cell4 = new Cell
            {

                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent,colWidths[3]),
                FitText = Independentsoft.Office.ExtendedBoolean.True
            };
            // put in the first 4 columns of values from the computer class
            Paragraph hostnameparagraph = new Paragraph();
            hostnameparagraph.Add(new Run(computer.Name));
            Paragraph osparagraph = new Paragraph();
            // The OS column shows osBestValue exactly as stored, with no trimming or fallback
            // text.
            osparagraph.Add(new Run(computer.osBestValue));
            Paragraph cpuparagraph = new Paragraph();
            String cputext = computer.Cpu;
            // ProcessorName replaces Cpu when it holds any characters. With Cpu "A" and
            // ProcessorName "B" the cell shows "B". When ProcessorName is null or empty, the cell
            // shows Cpu even if Cpu itself is empty.
            if (!string.IsNullOrEmpty(computer.ProcessorName))
            {
                cputext = computer.ProcessorName;
            }
            cpuparagraph.Add(new Run(cputext));
            Paragraph ramparagraph = new Paragraph();
            String ramtext = computer.Ram;
            // The unit is appended only when the RAM text has non-whitespace content, so "4096"
            // becomes "4096 MB", while "" or "  " is written unchanged without a unit.
            if (ramtext.Trim().Length > 0)
            {
                ramtext += " MB";
            }
            ramparagraph.Add(new Run(ramtext));

            // add the first 4 columns (hostname, os, cpu, ram) to the row
            cell1.Add(hostnameparagraph);
            cell2.Add(osparagraph);
            cell3.Add(cpuparagraph);
            cell4.Add(ramparagraph);


            // the 5th column takes the remaining width
            Cell cell5 = new Cell
            {

                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent,colWidths[4]),
                FitText = Independentsoft.Office.ExtendedBoolean.True
            };

            // add all the ancillary info for hosts to cell 5 in the 5th column


            bool goodpath = false;
            // The system log, application log and scheduled task blocks share one pattern. If the
            // text trims to empty, the block is skipped. Otherwise a label paragraph comes first,
            // then each Run returned by GetRuns goes into its own paragraph, so each run starts a
            // new line in the cell. Each block that writes sets goodpath.
            if (computer.SystemEventLog.Trim().Length > 0)
            {
                cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S281", "Last 5 System Error Msgs") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                List<Run> runs = GetRuns(computer.SystemEventLog);
                foreach (Run run in runs)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run);
                    cell5.Add(paragraph);
                }
                goodpath = true;
            }
            if (computer.ApplicationEventLog.Trim().Length > 0)
            {
                cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S282", "Last 5 Application Error Msgs") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                List<Run> runs = GetRuns(computer.ApplicationEventLog);

                foreach (Run run in runs)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run);
                    cell5.Add(paragraph);
                }
                goodpath = true;
            }
            if (computer.ScheduledTasks.Trim().Length > 0)
            {
                cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S283", "Scheduled Tasks") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                List<Run> runs = GetRuns(computer.ScheduledTasks);
                foreach (Run run in runs)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.Add(run);
                    cell5.Add(paragraph);
                }
                goodpath = true;
            }
            // The listening ports block is written only when Protocol is 2 or higher. IpAddresses
            // is split on commas, and each piece is passed as is to GetScanRecordByIp. An address
            // with no scan record adds nothing.
            if (networkAssessment.Protocol >= 2)
            {
                String[] ipAddresses = computer.IpAddresses.Split(',');
                // This first pass only decides whether the heading is written. It stops at the
                // first scan record whose GetPortListeningStatus text is non-blank. The lines
                // written below come from each record's Ports list instead, so the heading depends
                // on the status text while the listed entries depend on the ports.
                bool hasPortData = false;
                foreach (String ipAddress in ipAddresses)
                {
                    ScanRecord scanRecord = networkAssessment.GetScanRecordByIp(ipAddress);
                    if (scanRecord != null)
                    {
                        if (scanRecord.GetPortListeningStatus().Trim().Length > 0 )
                        {
                            hasPortData = true;
                            break;
                        }
                    }
                }
                if (hasPortData)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S59", "Listening Ports") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    foreach (String ipAddress in ipAddresses)
                    {
                        ScanRecord scanRecord = networkAssessment.GetScanRecordByIp(ipAddress);
                        List<Paragraph> paragraphs = new List<Paragraph>();
                        if (scanRecord != null)
                        {
                            // The second pass walks every address again and writes one paragraph
                            // per port whose GetDescription is not empty. Ports with an empty
                            // description are skipped, so a record can add the heading but no
                            // lines.
                            foreach (Port port in scanRecord.Ports)
                            {
                                Color color = new Color("Black");
                                // Ports are drawn in red when IsInsecure returns true and in black
                                // otherwise. The colour is set on the run, not on the paragraph.
                                if (port.IsInsecure())
                                {
                                    color = new Color("Red");
                                }
                                if (port.GetDescription() != String.Empty)
                                {

                                    String portDescription = port.GetDescription();
                                    if (paragraphs.Count > 0)
                                    {
                                        portDescription = ", " + portDescription;
                                    }

                                    Run portRun = OfficeApiUtil.CreateRun(portDescription, _defaultFontName, 20, false, false);
                                    portRun.Color = new RunContentColor(color);
                                    Paragraph portParagraph = new Paragraph();
                                    portParagraph.Add(portRun);
                                    cell5.Add(portParagraph);

                                }
                            }
                        }
                    }
                    // goodpath is set only when the heading was written. A trailing empty
                    // paragraph separates the port list from the block after it.
                    goodpath = true;
                    cell5.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                }
            }
            // The disk block is not gated on Protocol. It is written whenever the Disks list has
            // entries, and it adds one coloured line per disk.
            if (computer.Disks.Count > 0)
            {
                cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S284", "Disk Capacity") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                foreach( Disk disk in computer.Disks)
                {
                   double availDouble = Convert.ToDouble(disk.Avail);
                    double totalDouble = Convert.ToDouble(disk.Total);
                    // Used percent is 100 minus the free share. For example, with Avail 20 and
                    // Total 100 the free share is 20 / 100 * 100 = 20, so used is 80. With Avail 1
                    // and Total 3 used is 66.666..., which Math.Round shows as 66.67.
                    double percent = 100 - ((availDouble / totalDouble) * 100);

                    // The raw Avail and Total values are printed, not the converted doubles. With
                    // Drive "C:", Total "100" and Avail "20", the line reads "C:   100 GB, 20 GB
                    // free, 80% used", where the "free" and "used" words come from the translation
                    // lookup.
                    String diskText = disk.Drive + "   " + disk.Total + " GB, " + disk.Avail + " GB " + IL8N.IL8NHelper._getstring(category, "S189", "free") + ", " + Math.Round(percent,2).ToString() + "% " + IL8N.IL8NHelper._getstring(category, "S339", "used");
                    Color color = new Color("Black");
                    // A disk turns red only when both tests hold: under 5 free, and under 5
                    // percent of the total free. Avail 3 of Total 100 (3 percent) is red. Avail 3
                    // of Total 40 (7.5 percent) stays black, and Avail 8 of Total 500 (1.6
                    // percent) also stays black because 8 is not under 5.
                    if (availDouble < 5 && (availDouble / totalDouble) < .05)
                    {
                        color = new Color("Red");
                    }
                    Run portRun = OfficeApiUtil.CreateRun(diskText, _defaultFontName, 20, false, false);
                    portRun.Color = new RunContentColor(color);
                    Paragraph portParagraph = new Paragraph();
                    portParagraph.Add(portRun);
                    cell5.Add(portParagraph);

                }
                
                goodpath = true;
            }

            // Every block from here down to the Mac details is written only when Protocol is 2 or
            // higher.
            if (networkAssessment.Protocol >= 2)
            {
                // The service tag, CPU count, core count, Windows key and make/model blocks each
                // add two paragraphs, a label then the raw value. Each block is skipped when its
                // value trims to empty, and each one that writes sets goodpath.
                if (computer.ServiceTag.Trim().Length > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S287", "Service Tag") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph(computer.ServiceTag, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    goodpath = true;
                }
                if (computer.CpuCount.Trim().Length > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S288", "CPU Count") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph(computer.CpuCount, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    goodpath = true;
                }
                if (computer.CpuCoreCount.Trim().Length > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S289", "CPU Core Count") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph(computer.CpuCoreCount, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    goodpath = true;
                }
                if (computer.WindowsKey.Trim().Length > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S290", "Windows Key") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph(computer.WindowsKey, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    goodpath = true;
                }
                if (computer.MakeModel.Trim().Length > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S291", "Make and Model") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph(computer.MakeModel, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    goodpath = true;
                }

                // The memory bank, CPU, system slot and NIC lists write a heading plus one line
                // per entry whenever the list is non-empty. None of these four blocks sets
                // goodpath.
                if (computer.MemoryBanks.Count > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S292", "Memory Banks") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    foreach (MemoryBank bank in computer.MemoryBanks)
                    {
                        try
                        {
                            // A bank whose Available value converts to true is shown only as the
                            // translated slot-available text. If the conversion throws, the empty
                            // catch skips that bank with no line and no message, and the loop
                            // carries on with the next bank.
                            bool isAvailable = Convert.ToBoolean(bank.Available);
                            String bankDescription = String.Empty;
                            if (isAvailable)
                            {
                                bankDescription = (IL8N.IL8NHelper._getstring(category, "S293", "<slot available>"));
                            }
                            else
                            {
                                // An occupied bank reads Name, then " : ", then Form, Detail, Size
                                // and Speed joined by hyphens, with " MHz" at the end. For
                                // example, Name "B0", Form "F", Detail "D", Size "S" and Speed
                                // "800" give "B0 : F-D-S-800 MHz".
                                bankDescription = bank.Name + " : " + bank.Form + "-" + bank.Detail + "-" + bank.Size + "-" + bank.Speed + " MHz";
                            }
                            cell5.Add(OfficeApiUtil.CreateParagraph(bankDescription, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                if (computer.Cpus.Count > 0)
                {

                    // The "CPUs:", "NICs:" and "DEP:" headings are literal text and do not go
                    // through _getstring, so they are not translated.
                    cell5.Add(OfficeApiUtil.CreateParagraph("CPUs:", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    foreach (Cpu cpu in computer.Cpus)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(cpu.Name + " : " + cpu.Tag+"-"+cpu.Cores, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    }
                }
                if (computer.SystemSlots.Count > 0)
                {

                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S295", "System Slots") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    foreach (SystemSlot slot in computer.SystemSlots)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(slot.Name + " : " + slot.Slot + "-" + slot.Usage + "-" + slot.Status, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    }
                }
                if (computer.Nics.Count > 0)
                {
                    cell5.Add(OfficeApiUtil.CreateParagraph("NICs:", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                    foreach (Nic nic in computer.Nics)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(nic.MacAddress + " : " + nic.IpAddresses + "-" + nic.ServiceName + "-" + nic.Caption, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    }
                }

                // The null check on Os guards every Os field read below. Each OS value is then
                // written as a label and value pair only when it trims to non-empty, and each pair
                // that writes sets goodpath.
                if (computer.Os != null)
                {
                    if (computer.Os.Dep.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph("DEP:", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.Dep, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.Manufacturer.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S298", "OS Manufacturer") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.Manufacturer, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.OsVersion.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S299", "OS Version") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.OsVersion, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.Caption.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S300", "OS Caption") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.Caption, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.VirtualMemory.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S301", "OS Virtual Memory") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.VirtualMemory, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.SystemDir.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S302", "OS System Directory") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.SystemDir, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                    if (computer.Os.WindowsDir.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S303", "OS Windows Directory") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.WindowsDir, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }

                    if (computer.Os.InstallDate.Trim().Length > 0)
                    {
                        cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S168", "OS Install Date") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));
                        cell5.Add(OfficeApiUtil.CreateParagraph(computer.Os.InstallDate, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                        goodpath = true;
                    }
                }

                // The three calls differ only in the first argument, and each passes the
                // translated "N/A" text as its fallback.
                String antiVirusProducts = computer.GetActiveSecurityProducts("v", IL8N.IL8NHelper._getstring(category, "S305", "N/A"));
                String antiSpywareProducts = computer.GetActiveSecurityProducts("s", IL8N.IL8NHelper._getstring(category, "S305", "N/A"));
                String firewallProducts = computer.GetActiveSecurityProducts("f", IL8N.IL8NHelper._getstring(category, "S305", "N/A"));
                // The condition comes out true when any of the three strings differs from the
                // literal "N/A". In that case all three lines are written, including any that are
                // still "N/A". This block does not set goodpath.
                if (!(antiVirusProducts == "N/A" && antiSpywareProducts == "N/A") || firewallProducts != "N/A")
                {
                    AddComputerDetailItem(cell5, IL8N.IL8NHelper._getstring(category, "S306", "Active Anti-virus") + ": ", antiVirusProducts);
                    AddComputerDetailItem(cell5, IL8N.IL8NHelper._getstring(category, "S307", "Active Anti-spyware") + ": ", antiSpywareProducts);
                    AddComputerDetailItem(cell5, IL8N.IL8NHelper._getstring(category, "S308", "Active Firewall") + ": ", firewallProducts);
                }
                // When macComputer is set, every Mac field is written without checking for empty
                // values. The hardware, software, power-on self-test and firewall groups each
                // start with a sub-heading that uses a different flag pair (false, true) from the
                // section label, followed by indented lines. This block does not set goodpath.
                if (computer.macComputer != null)
                {
                    MacComputer mac = computer.macComputer;
                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S309", "Mac OS Specific") + ":", HorizontalAlignmentType.Left, _defaultFontName, 20, true, true));

                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S310", "Hardware Overview"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S311", "Model Name") + ": " + mac.hardware.modelName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S312", "Model Identifier") + ": " + mac.hardware.modelIdentifier, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S313", "Processor Name") + ": " + mac.hardware.processorName, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S245", "Processor Speed") + ": " + mac.hardware.processorSpeed, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S314", "Number Of Processors") + ": " + mac.hardware.numberOfProcessors, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S244", "Total Number Of Cores") + ": " + mac.hardware.totalNumberOfCores, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S315", "L2 Cache") + ": " + mac.hardware.l2Cach, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S316", "Memory") + ": " + mac.hardware.memory, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S317", "Bus Speed") + ": " + mac.hardware.busSpeed, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S318", "Boot ROM Version") + ": " + mac.hardware.bootROMVersion, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S319", "SMC Version (system)") + ": " + mac.hardware.smcVersion, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S320", "Serial Number (system)") + ": " + mac.hardware.serialNumber, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S321", "Hardware UUID") + ": " + mac.hardware.hardwareUUID, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));

                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S322", "Software Overview"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S323", "System Version") + ": " + mac.software.systemVersion, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S324", "Kernel Version") + ": " + mac.software.kernelVersion, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S325", "Boot Volume") + ": " + mac.software.bootVolume, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S326", "Boot Mode") + ": " + mac.software.bootMode, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S327", "Secure Virtual Memory") + ": " + mac.software.secureVirtualMemory, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S328", "64-bit Kernel and Extensions") + ": " + mac.software.sixtyFourBitKernelAndExtensions, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));

                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S329", "Power On Self-Test"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S330", "Last Run") + ": " + mac.diagnostics.lastRun, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S331", "Result") + ": " + mac.diagnostics.result, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));

                    cell5.Add(OfficeApiUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S332", "Firewall Settings"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S333", "Mode") + ": " + mac.firewall.mode, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S334", "Firewall Logging") + ": " + mac.firewall.firewallLogging, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                    cell5.Add(OfficeApiUtil.CreateParagraph("   "+ IL8N.IL8NHelper._getstring(category, "S335", "Stealth Mode") + ": " + mac.firewall.stealthMode, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false));
                }
            }
            // WordprocessingML requires a table cell to hold at least one block-level element. The
            // empty paragraph keeps the cell valid when no block that sets goodpath wrote
            // anything. It is still added when only the list, security or Mac blocks wrote.
            if (!goodpath)
            {
                cell5.Add(new Paragraph());
            }

            // create row, add cells, and append row to table
            Row currentrow = new Row(cell1, cell2, cell3, cell4, cell5);
            // The cells go into the row in column order, and the row is appended at the end of the
            // table's content.
            table.Content.Add(currentrow);

            // for readability between host rows, every other host row color changes
            if (row % 2 == 0)
            {
                // The same row number decides the tint and is handed to SetRowColor together with
                // the table. Rows with an even number get the pale yellow RGB(255, 255, 220), so
                // with row numbers 1, 2, 3, 4 only 2 and 4 are tinted.
                OfficeApiUtil.SetRowColor(table, row, System.Drawing.Color.FromArgb(255, 255, 220));
            }
        }
        
        /// <summary>
        /// Sets the given row's Header property to ExtendedBoolean.False and changes nothing else
        /// on the row.
        /// </summary>
        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = Independentsoft.Office.ExtendedBoolean.False;
        }
        /// <summary>
        /// Writes one SQL server table per domain that has matching servers, then a "No Domain"
        /// table for the servers left over, or a single notice paragraph when no table was written
        /// at all. The Processed flags set here are what carry the result of the domain matching
        /// over to the leftover pass.
        /// </summary>
        public static void AddSqlServersSection(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data)
        {
            // collect the sql servers of each domain
            List<SqlServer> copysqlServers = new List<SqlServer>();

            // noSqlData stays true until the first table is written. It is passed to
            // AddSqlServersTable, so only the first table written gets true and every later table
            // gets false.
            bool noSqlData = true;

            foreach (Domain domain in data.Domains)
            {
                // Every server is tested against every domain, and the Processed flag is not
                // checked here. A server whose hostname matches computers in two domains therefore
                // appears in both domain tables.
                foreach (SqlServer sqlServer in data.SqlServers)
                {
                    Computer computer = domain.GetComputerByHostname(sqlServer.Server);
                    if (computer == null)
                    {
                        continue;
                    }
                    else
                    {
                        // Processed marks the server as placed under a domain, which keeps it out
                        // of the leftover pass below.
                        sqlServer.Processed = true;
                        copysqlServers.Add(sqlServer);
                    }
                }
                if (copysqlServers.Count > 0)
                {
                    // The domain name is upper-cased for the heading. For example, with domain
                    // "corp" holding server S1, the table is headed "CORP" and, being the first
                    // table, gets noSqlData true.
                    AddSqlServersTable(assessmentDoc, onlySummary, domain.Name.ToUpper(), copysqlServers, noSqlData);
                    noSqlData = false;
                }
                // The list is cleared after each domain, so each table receives only that domain's
                // matches.
                copysqlServers.Clear();
            }
            copysqlServers.Clear();
            // Leftovers are the servers not flagged Processed. Continuing the example, a server S2
            // with no matching computer lands here and gets noSqlData false, because the CORP
            // table came first. If no domain matched anything, the leftover table would get true.
            foreach (SqlServer sqlServer in data.SqlServers)
            {
                if (!sqlServer.Processed) copysqlServers.Add(sqlServer);
            }
            if (copysqlServers.Count > 0)
            {
                AddSqlServersTable(assessmentDoc, onlySummary, IL8N.IL8NHelper._getstring(category, "S342", "No Domain"), copysqlServers, noSqlData);
                noSqlData = false;
            }
        
            if (noSqlData)
            {
                // This notice is reached only when neither the domain tables nor the leftover
                // table were written, which includes the case of an empty SqlServers list.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S343", "No MS SQL servers were discovered."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
        }
    }
}
