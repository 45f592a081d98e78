/*
 * Builds one Word table that lists the computers which differ between two assessment runs of a
 * domain, and adds it to the report document. The method loads each run's computers and its
 * netmask and CIDR lookups, runs them through the differ, and then reads each computer's
 * DiffStatus. Rows come out in three passes: deleted computers from the old list, added computers
 * from the new list, and then a new/old pair of rows for each changed computer. Each row's
 * last-login cell is coloured by the same 30-day staleness rule. If no row was written, the header
 * is dropped and a no-change row is shown. A small helper formats a local account as computer or
 * IP plus name.
 */
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using NetworkAssessment.IL8N;
using Utility.Profiling;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Writes the computer change table for one old/new domain pair into assessmentDoc through
        /// pcm. Both AssessmentData objects must already hold computer data for the given domain
        /// ids, because every lookup below is keyed by those ids and by computer Id.
        /// </summary>
        public static void AddComputersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData,
            SqlDomain oldDomain, AssessmentData oldData, IReportStyle reportStyle, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // The table is created empty; rows are appended in the order the passes below run, so
            // header, deleted, added, then changed pairs.
            Table digTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            //add header row
            int[] columnWidths = new int[] { 15, 16, 15, 10, 10, 6, 14, 14 };
            // Eight header cells line up with the eight widths above, which sum to 100. Every data
            // row below also builds exactly eight cells in this same column order.
            Independentsoft.Office.Word.Paragraph[] headers = new Independentsoft.Office.Word.Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "IP Addresses"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S500", "Netmask"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S501", "CIDR"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "DNS Entries"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "Operating Systems"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "Last Login"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                };
            // The header row goes in first, as row 0, which the no-change branch at the end
            // depends on when it removes row 0.
            ReportModernUtil.CreateHeaderRowReportModernization(headers, columnWidths, "", digTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            //Add rows with data here
            List<Computer> oldComputers = oldData.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList();
            // The computers are copied into lists so that the later IndexOf lookup and positional
            // indexing work on a fixed order.
            List<Computer> newComputers = newData.GetSortedComputersDataForDomainWithCache(newDomain.id).Values.ToList();

            Dictionary<int, string> oldNetMasksByComputerId;
            Dictionary<int, string> oldCidrsByComputerId;
            // Netmask and CIDR come from per-run lookups keyed by computer Id, not from the
            // Computer objects themselves, so old and new rows must each use their own run's
            // dictionaries.
            oldData.GetNetMaskAndCIDRByComputerId(out oldNetMasksByComputerId, out oldCidrsByComputerId);

            Dictionary<int, string> newNetMasksByComputerId, newCidrsByComputerId;
            newData.GetNetMaskAndCIDRByComputerId(out newNetMasksByComputerId, out newCidrsByComputerId);

            // Both sides get an empty Nics list before the diff, so the two lists enter
            // ApplyDifference with matching empty NIC data. The table shows no NIC column of its
            // own.
            foreach (var computer in oldComputers)
            {
                computer.Nics = new List<Nic>();
            }
            foreach (var computer in newComputers)
            {
                computer.Nics = new List<Nic>();
            }

            // ApplyDifference takes ref object parameters, so the lists are boxed as object
            // references. The element objects are shared, so any status set on them is visible
            // through oldComputers and newComputers. A reassignment of o or n inside the call
            // would not reach the typed locals.
            var o = (object) oldComputers;
            var n = (object) newComputers;
            NetworkAssessmentDiffer.ApplyDifference(ref o, ref n);
            // Set by any pass that writes a data row; it decides at the end between a coloured
            // table and a no-change placeholder.
            bool foundNonHeaderRow = false;
            //look at both lists
            foreach (var diffComputer in oldComputers)
            {
                // Deleted computers exist only in the old run, so all of their cell data comes
                // from oldData and its lookups.
                if (diffComputer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    bool highlight = false;
                    string LastLoginColor = "Black";
                    // Staleness rule: the row is highlighted in red when the run date is strictly
                    // later than last login plus 30 days. For example, a login 31 days before the
                    // run turns red, while a login exactly 30 days before stays black.
                    try
                    {
                        DateTime LastLoginTime = DateTime.Parse(diffComputer.LastLogin);
                        DateTime runDate = newData.runDate;
                        // A run date with a year below 2000 is treated as unset, and the current
                        // time is used in its place.
                        if (runDate.Year < 2000) //I'm not sure archives have a valid runtime (actually I'm 99% sure they don't)
                        {
                            runDate = DateTime.Now;
                        }
                        // The comparison is against newData.runDate even for old-run rows, so
                        // staleness is always measured from the newer assessment.
                        if (runDate > LastLoginTime.AddDays(30))
                        {
                            LastLoginColor = "Red";
                            highlight = true;
                        }
                        else
                        {
                            highlight = false;
                            LastLoginColor = "Black";
                        }
                    }
                    catch (Exception err)
                    {
                        // Any parse failure, such as an empty, null or unrecognised LastLogin
                        // string, counts as stale and also turns the row red and highlighted.
                        LastLoginColor = "Red";
                        highlight = true;
                    }

                    // Deleted and Added rows show osBestValue, while Changed rows further down
                    // show OperatingSystems.
                    string os = diffComputer.osBestValue;

                    // A computer with no entry in the lookup gets an empty netmask or CIDR instead
                    // of a KeyNotFoundException.
                    string netMask = oldNetMasksByComputerId.ContainsKey(diffComputer.Id) ? oldNetMasksByComputerId[diffComputer.Id] : "";
                    string cidr = oldCidrsByComputerId.ContainsKey(diffComputer.Id) ? oldCidrsByComputerId[diffComputer.Id] : "";
                    // Only the netmask has a Linux fallback, and only when the dictionary gave
                    // nothing and the run has Linux tables; the CIDR stays empty in that case.
                    if (string.IsNullOrEmpty(netMask) && oldData.HasLinuxDataTables())
                    {
                        oldData.GetNetMaskLinux(diffComputer.Id, ref netMask);
                    }

                    // Every cell uses the highlight flag from the last-login check, so a stale
                    // login marks the whole row, not just the date cell.
                    Independentsoft.Office.Word.Paragraph[] cells = new Independentsoft.Office.Word.Paragraph[]
                        {
                        //DIFF STATUS
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //COMPUTER NAME
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //IP ADDRESSES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.IpAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //NETMASKS
                        OfficeWordAPIUtil.CreateParagraph(netMask, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //CIDRS
                        OfficeWordAPIUtil.CreateParagraph(cidr, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //DNS ENTRIES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.DnsEntries, Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //OS
                        OfficeWordAPIUtil.CreateParagraph(os, Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //LAST LOGIN
                        OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight)
                        };
                    Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                    // The placeholder last-login cell is replaced by a coloured run, because only
                    // this cell carries LastLoginColor. The Run created on the line before is
                    // discarded by this assignment.
                    run = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(diffComputer.GetBestLastLogonLocalized()), highlight, false, false, LastLoginColor);
                    para.Add(run);
                    cells[7] = para;
                    // Each call appends one data row after the rows written so far.
                    ReportModernUtil.CreateRowReportModernization(cells, columnWidths, digTable, "", 1);
                    foundNonHeaderRow = true;
                }
            }
            foreach (var diffComputer in newComputers)
            {
                // Added computers exist only in the new run, so this pass mirrors the deleted pass
                // but reads newData and the new lookups throughout.
                if (diffComputer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    bool highlight = false;
                    string LastLoginColor = "Black";
                    try
                    {
                        // Same 30-day rule as the deleted pass. A parse failure here also falls
                        // into the red branch.
                        DateTime LastLoginTime = DateTime.Parse(diffComputer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) //I'm not sure archives have a valid runtime (actually I'm 99% sure they don't)
                        {
                            runDate = DateTime.Now;
                        }
                        if (runDate > LastLoginTime.AddDays(30))
                        {
                            LastLoginColor = "Red";
                            highlight = true;
                        }
                        else
                        {
                            LastLoginColor = "Black";
                            highlight = false;
                        }
                    }
                    catch (Exception err)
                    {
                        LastLoginColor = "Red";
                        highlight = true;
                    }

                    // As in the deleted pass, the OS cell uses osBestValue.
                    string os = diffComputer.osBestValue;

                    // The new-run netmask and CIDR are keyed by the new computer's Id.
                    string netMask = newNetMasksByComputerId.ContainsKey(diffComputer.Id) ? newNetMasksByComputerId[diffComputer.Id] : "";
                    string cidr = newCidrsByComputerId.ContainsKey(diffComputer.Id) ? newCidrsByComputerId[diffComputer.Id] : "";
                    // The Linux fallback runs against newData, so the netmask comes from the same
                    // run as the row.
                    if (string.IsNullOrEmpty(netMask) && newData.HasLinuxDataTables())
                    {
                        newData.GetNetMaskLinux(diffComputer.Id, ref netMask);
                    }

                    Independentsoft.Office.Word.Paragraph[] cells = new Independentsoft.Office.Word.Paragraph[]
                        {
                        //DIFF STATUS
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //COMPUTER NAME
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlight),
                        //IP ADDRESSES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.IpAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //NETMASKS
                        OfficeWordAPIUtil.CreateParagraph(netMask, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //CIDRS
                        OfficeWordAPIUtil.CreateParagraph(cidr, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //DNS ENTRIES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.DnsEntries, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //OS
                        OfficeWordAPIUtil.CreateParagraph(os, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight),
                        //LAST LOGIN
                        OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlight)
                        };

                    Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                    // Deleted and Added rows format GetBestLastLogonLocalized(), while Changed
                    // rows format the raw LastLogin string.
                    run = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(diffComputer.GetBestLastLogonLocalized()), highlight, false, false, LastLoginColor);
                    para.Add(run);
                    cells[7] = para;
                    ReportModernUtil.CreateRowReportModernization(cells, columnWidths, digTable, "", 1);
                    foundNonHeaderRow = true;
                }
            }
            // Changed computers are walked through the new list. Each one produces two rows, new
            // first and then old, so the pair stays adjacent in the table.
            for (int i = 0; i < newComputers.Count; i++)
            {
                Computer diffComputer = newComputers[i];
                if (diffComputer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is found with IndexOf, which depends on how Computer
                    // defines equality. A Changed computer is expected to have a match in
                    // oldComputers, because an index of -1 would make the indexer throw.
                    Computer modifiedComputer = oldComputers[oldComputers.IndexOf(diffComputer)];

                    bool highlightnew = false;
                    bool highlightold = false;

                    string LastLoginColornew = "Black";
                    string LastLoginColorold = "Black";
                    // The new and old copies get independent highlight flags and colours, so only
                    // one row of a pair may be red.
                    try
                    {
                        DateTime LastLoginTime = DateTime.Parse(diffComputer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) //I'm not sure archives have a valid runtime (actually I'm 99% sure they don't)
                        {
                            runDate = DateTime.Now;
                        }
                        if (runDate > LastLoginTime.AddDays(30))
                        {
                            LastLoginColornew = "Red";
                            highlightnew = true;
                        }
                        else
                        {
                            LastLoginColornew = "Black";
                            highlightnew = false;
                        }
                    }
                    catch (Exception err)
                    {
                        LastLoginColornew = "Red";
                        highlightnew = true;
                    }

                    // The old copy's login is also measured against newData.runDate, not against
                    // the old run's date.
                    try
                    {
                        DateTime LastLoginTime = DateTime.Parse(modifiedComputer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) //I'm not sure archives have a valid runtime (actually I'm 99% sure they don't)
                        {
                            runDate = DateTime.Now;
                        }
                        if (runDate > LastLoginTime.AddDays(30))
                        {
                            LastLoginColorold = "Red";
                            highlightold = true;
                        }
                        else
                        {
                            LastLoginColorold = "Black";
                            highlightold = false;
                        }
                    }
                    catch (Exception err)
                    {
                        LastLoginColorold = "Red";
                        highlightold = true;
                    }

                    // The new row uses the new lookups keyed by diffComputer.Id. The old row below
                    // uses the old lookups keyed by modifiedComputer.Id, since the Id may differ
                    // between runs.
                    string netMaskNew = newNetMasksByComputerId.ContainsKey(diffComputer.Id) ? newNetMasksByComputerId[diffComputer.Id] : "";
                    string cidrNew = newCidrsByComputerId.ContainsKey(diffComputer.Id) ? newCidrsByComputerId[diffComputer.Id] : "";
                    if (string.IsNullOrEmpty(netMaskNew) && newData.HasLinuxDataTables())
                    {
                        newData.GetNetMaskLinux(diffComputer.Id, ref netMaskNew);
                    }

                    // Changed rows show OperatingSystems and DnsEntries straight from each copy,
                    // so the reader can compare the two rows column by column.
                    Independentsoft.Office.Word.Paragraph[] cells = new Independentsoft.Office.Word.Paragraph[]
                        {
                        //DIFF STATUS
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, highlightnew),
                        //COMPUTER NAME
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                        //IP ADDRESSES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.IpAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                        //NETMASKS or CIDRS
                        OfficeWordAPIUtil.CreateParagraph(netMaskNew, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                        OfficeWordAPIUtil.CreateParagraph(cidrNew, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                       
                        //DNS ENTRIES
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.DnsEntries, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                        //OS
                        OfficeWordAPIUtil.CreateParagraph(diffComputer.OperatingSystems, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew),
                        //LAST LOGIN
                        OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightnew)
                        };
                    Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                    // The last-login cell is overwritten with a coloured run built from the raw
                    // LastLogin string, in the new copy's colour.
                    run = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(diffComputer.LastLogin), highlightnew, false, false, LastLoginColornew);
                    para.Add(run);
                    cells[7] = para;
                    ReportModernUtil.CreateRowReportModernization(cells, columnWidths, digTable, "", 1);

                    // The old row's netmask is resolved only after the new row is written. It uses
                    // oldData, including the Linux fallback.
                    string netMaskOld = oldNetMasksByComputerId.ContainsKey(modifiedComputer.Id) ? oldNetMasksByComputerId[modifiedComputer.Id] : "";
                    string cidrOld = oldCidrsByComputerId.ContainsKey(modifiedComputer.Id) ? oldCidrsByComputerId[modifiedComputer.Id] : "";
                    if (string.IsNullOrEmpty(netMaskOld) && oldData.HasLinuxDataTables())
                    {
                        oldData.GetNetMaskLinux(modifiedComputer.Id, ref netMaskOld);
                    }

                    // Same eight-column layout as the new row, labelled Changed-Old and driven
                    // entirely by modifiedComputer and highlightold.
                    Independentsoft.Office.Word.Paragraph[] cells2 = new Independentsoft.Office.Word.Paragraph[]
                        {
                        //DIFF STATUS
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        //COMPUTER NAME
                        OfficeWordAPIUtil.CreateParagraph(modifiedComputer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        //IP ADDRESSES
                        OfficeWordAPIUtil.CreateParagraph(modifiedComputer.IpAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        OfficeWordAPIUtil.CreateParagraph(netMaskOld, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        OfficeWordAPIUtil.CreateParagraph(cidrOld, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        //DNS ENTRIES
                        OfficeWordAPIUtil.CreateParagraph(modifiedComputer.DnsEntries, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        //OS
                        OfficeWordAPIUtil.CreateParagraph(modifiedComputer.OperatingSystems, Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold),
                        //LAST LOGIN
                        OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center,highlightold)
                        };
                    Independentsoft.Office.Word.Paragraph paraold = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run runold = new Independentsoft.Office.Word.Run();
                    // The old row's date cell is coloured by LastLoginColorold, independent of the
                    // new row's result.
                    runold = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(modifiedComputer.LastLogin), highlightold, false, false, LastLoginColorold);
                    paraold.Add(runold);
                    cells2[7] = paraold;
                    // The flag is set once per pair, after both rows are in the table.
                    ReportModernUtil.CreateRowReportModernization(cells2, columnWidths, digTable, "", 1);
                    foundNonHeaderRow = true;
                }
            }
            // No Deleted, Added or Changed computer was found, so the table holds only the header
            // row.
            if (!foundNonHeaderRow)
            {
                // A placeholder row is appended after the header, leaving the header at index 0.
                AddNoChangeRow(digTable, 6);  
                OfficeWordAPIUtil.SetRowColor(digTable, 0, "white","tablecolor");
                // Removing index 0 drops the header, so the finished table contains only the
                // placeholder row. This works only because the header was added first and nothing
                // was inserted before it.
                digTable.Content.RemoveAt(0); //remove header row
            }
            else
            {
                // With real rows present, the Change Status column of every non-header row is
                // shaded light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(digTable, 0, Color.LightGray);
            }
            // Text size is applied after all rows exist, so it covers both branches.
            OfficeWordAPIUtil.TableTextSize(digTable);
            // The finished table is handed to the page-chunk manager with the document. Layout
            // across one or more columns is decided there, not here.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, digTable);
            Profiler.Trace("End");
        }
        /// <summary>
        /// Builds the account label shown in a column. Priority goes ComputerName, then IpAddress,
        /// then the bare name, so an account on computer PC1 named admin gives "PC1\admin".
        /// </summary>
        public static string GetLocalAccountColumnString(LocalAccount user)
        {
            string str = "";
            // A null and an empty ComputerName are treated alike, so a blank name falls through to
            // the IP check.
            if (!string.IsNullOrEmpty(user.ComputerName))
            {
                str = user.ComputerName + "\\" + user.Name;
            }
            else if (!string.IsNullOrEmpty(user.IpAddress))
            {
                str = user.IpAddress + "\\" + user.Name;
            }
            else
            {
                // With neither computer name nor IP, only user.Name is returned, with no backslash
                // prefix.
                str = user.Name;
            }
            return str;
        }
    }
}
