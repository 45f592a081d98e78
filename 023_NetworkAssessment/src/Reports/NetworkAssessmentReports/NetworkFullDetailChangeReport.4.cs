/*
 * Renders the computer section of a change report between two assessments as a Word table. The old
 * and new computer lists for the given domains are run through NetworkAssessmentDiffer, and each
 * computer marked Deleted, Added or Changed becomes one row, or an old-and-new pair of rows for a
 * change. Netmask and CIDR come from per-computer-id lookups built from each side's data. The
 * last-login cell is coloured by how stale the login is relative to the new assessment's run date.
 * GetLocalAccountColumnString is a separate helper that prefixes a local account name with its
 * computer name or IP.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using System.Collections.Generic;
using System.Linq;
using LocalAccount = NetworkAssessment.LocalAccount;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System;
using System.Drawing;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkFullDetailChangeReport {

        /// <summary>
        /// Appends the table to assessmentDoc through pcm. Rows are emitted in three passes: all
        /// Deleted first, then all Added, then Changed pairs. Row order therefore follows diff
        /// status first and each list's sorted order second. If no pass writes a row, the header is
        /// dropped and a single no-change row stands in its place.
        /// </summary>
        public static void AddComputersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, IReportStyle reportStyle, PageChunkManager pcm) {
            Table table = OfficeWordAPIUtil.BasicTable();

            // Relative widths for the eight columns, in header order; they sum to 100. The header
            // row and every data row reuse this array, so adding a column here also needs a header
            // paragraph and a cell in each row array below.
            int[] widths = { 15, 16, 15, 10, 10, 6, 14, 14 };

            Paragraph statusHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph computerHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph ipHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "IP Addresses"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph netmaskHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S500", "Netmask"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph cidrHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S501", "CIDR"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph dnsHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "DNS Entries"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph osHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "Operating Systems"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph lastLoginHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "Last Login"), HorizontalAlignmentType.Center, true, false, false);

            Paragraph[] headerTexts = { statusHeaderParagraph, computerHeaderParagraph,
                ipHeaderParagraph, netmaskHeaderParagraph, cidrHeaderParagraph, dnsHeaderParagraph, osHeaderParagraph, lastLoginHeaderParagraph };
            OfficeWordAPIUtil.CreateHeaderRow(headerTexts, widths, "", table);

            // Only the Values of the returned collection are kept, in their existing order. The
            // Computer objects themselves are used, so the edits below land on whatever instances
            // the call returns.
            List<Computer> oldComputers = oldData.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList();
            List<Computer> newComputers = newData.GetSortedComputersDataForDomainWithCache(newDomain.id).Values.ToList();

            // Netmask and CIDR are held outside Computer and looked up by Id; a computer without
            // an entry gets an empty string below.
            Dictionary<int, string> oldNetMaskByComputerId;
            Dictionary<int, string> oldCIDRByComputerId;
            oldData.GetNetMaskAndCIDRByComputerId(out oldNetMaskByComputerId, out oldCIDRByComputerId);

            Dictionary<int, string> newNetMaskByComputerId;
            Dictionary<int, string> newCIDRByComputerId;
            newData.GetNetMaskAndCIDRByComputerId(out newNetMaskByComputerId, out newCIDRByComputerId);

            // Each computer's Nics is replaced with a fresh empty list on both sides before
            // diffing. The two sides therefore enter ApplyDifference with equal, empty NIC lists,
            // and any NIC data these objects carried is gone afterwards.
            foreach (Computer c in oldComputers) {
                c.Nics = new List<Nic>();
            }

            foreach (Computer c in newComputers) {
                c.Nics = new List<Nic>();
            }

            // ApplyDifference takes ref object parameters, hence the casts. The loops below keep
            // reading oldComputers and newComputers, not these temporaries, so they depend on
            // DiffStatus being set on the element objects themselves.
            var oldComputerTemp = (object)oldComputers;
            var newComputerTemp = (object)newComputers;
            NetworkAssessmentDiffer.ApplyDifference(ref oldComputerTemp, ref newComputerTemp);

            // Set by every emitted row; decides between the no-change row and the normal table
            // finish at the end.
            bool anyChanges = false;
            // Deleted computers exist only in the old list, so this pass uses the old lookups and
            // oldData for netmask and CIDR.
            for (int j = 0; j < oldComputers.Count; j++) {
                Computer computer = oldComputers[j];
                if (computer.DiffStatus == Diffable.DiffStatusOptions.Deleted) {
                    // redText and lastLoginColor mark a stale login: stale means the run date is
                    // more than 30 days after the login. A login 31 days before the run date turns
                    // red, while one exactly 30 days before stays black because the comparison is
                    // strictly greater.
                    bool redText = false;
                    string lastLoginColor = "Black";
                    try {
                        DateTime lastLogin = DateTime.Parse(computer.LastLogin);
                        DateTime runDate = newData.runDate;
                        // A run date before year 2000, such as an unset DateTime.MinValue, is
                        // treated as missing, and the current clock is used instead.
                        if (runDate.Year < 2000) {
                            runDate = DateTime.Now;
                        }
                        if (runDate > lastLogin.AddDays(30)) {
                            lastLoginColor = "Red";
                            redText = true;
                        } else {
                            redText = false;
                            lastLoginColor = "Black";
                        }
                    } catch (Exception) {
                        lastLoginColor = "Red";
                        redText = true;
                    }
                    string OS = computer.osBestValue;

                    // The Linux lookup runs only when the dictionary gave no netmask, and it fills
                    // netMask by ref. The cidr value stays as the dictionary left it.
                    string netMask = (oldNetMaskByComputerId.ContainsKey(computer.Id)) ? oldNetMaskByComputerId[computer.Id] : "";
                    string cidr = (oldCIDRByComputerId.ContainsKey(computer.Id)) ? oldCIDRByComputerId[computer.Id] : "";
                    if (string.IsNullOrEmpty(netMask) && oldData.HasLinuxDataTables()) {
                        oldData.GetNetMaskLinux(computer.Id, ref netMask);
                    }

                    // The last cell is a placeholder that is replaced at index 7 below. redText is
                    // passed to every cell, so a stale login changes the formatting of the whole
                    // row, not just the date.
                    Paragraph[] row = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(netMask, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.DnsEntries, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(OS, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, redText, false, false)
                    };

                    // The date cell is built as a run so it can carry lastLoginColor. The
                    // displayed date comes from GetBestLastLogonLocalized, while staleness above
                    // was judged from the raw LastLogin string, so the two can come from different
                    // values.
                    Paragraph redTextParagraph = new Paragraph();
                    Run redTextRun = new Run();
                    redTextRun = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonLocalized()), redText, false, false, lastLoginColor);
                    redTextParagraph.Add(redTextRun);
                    row[7] = redTextParagraph;
                    OfficeWordAPIUtil.CreateRow(row, widths, table, 1);
                    anyChanges = true;
                }
            }

            // Added computers exist only in the new list, so this pass mirrors the deleted pass
            // with newData lookups. Staleness and colouring follow the same 30-day rule.
            for (int j = 0; j < newComputers.Count; j++) {
                Computer computer = newComputers[j];
                if (computer.DiffStatus == Diffable.DiffStatusOptions.Added) {
                    bool redText = false;
                    string lastLoginColor = "Black";
                    try {
                        DateTime lastLogin = DateTime.Parse(computer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) {
                            runDate = DateTime.Now;
                        }
                        if (runDate > lastLogin.AddDays(30)) {
                            lastLoginColor = "Red";
                            redText = true;
                        } else {
                            lastLoginColor = "Black";
                            redText = false;
                        }
                    } catch (Exception) {
                        lastLoginColor = "Red";
                        redText = true;
                    }
                    string OS = computer.osBestValue;

                    string netMask = (newNetMaskByComputerId.ContainsKey(computer.Id)) ? newNetMaskByComputerId[computer.Id] : "";
                    string cidr = (newCIDRByComputerId.ContainsKey(computer.Id)) ? newCIDRByComputerId[computer.Id] : "";
                    // Same netmask fallback as the deleted pass, read from newData by the new
                    // computer's Id.
                    if (string.IsNullOrEmpty(netMask) && newData.HasLinuxDataTables()) {
                        newData.GetNetMaskLinux(computer.Id, ref netMask);
                    }

                    Paragraph[] row = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(netMask, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.DnsEntries, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph(OS, HorizontalAlignmentType.Center, redText, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, redText, false, false)
                    };

                    Paragraph redTextParagraph = new Paragraph();
                    Run redTextRun = new Run();
                    redTextRun = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonLocalized()), redText, false, false, lastLoginColor);
                    redTextParagraph.Add(redTextRun);
                    row[7] = redTextParagraph;
                    OfficeWordAPIUtil.CreateRow(row, widths, table, 1);
                    anyChanges = true;
                }
            }

            // Each Changed computer produces two rows, Changed-New and then Changed-Old, each with
            // its own staleness flag and colour.
            for (int j = 0; j < newComputers.Count; j++) {
                Computer computer = newComputers[j];
                if (computer.DiffStatus == Diffable.DiffStatusOptions.Changed) {
                    // The old counterpart is found with IndexOf, which matches by Computer's
                    // equality. A Changed entry therefore needs an equal element in oldComputers
                    // for this lookup to succeed.
                    Computer oldComputer = oldComputers[oldComputers.IndexOf(computer)];

                    bool redTextAdded = false;
                    bool redTextDeleted = false;
                    string lastLoginColorAdded = "Black";
                    string lastLoginColorDeleted = "Black";
                    try {
                        DateTime lastLogin = DateTime.Parse(computer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) {
                            runDate = DateTime.Now;
                        }
                        if (runDate > lastLogin.AddDays(30)) {
                            lastLoginColorAdded = "Red";
                            redTextAdded = true;
                        } else {
                            lastLoginColorAdded = "Black";
                            redTextAdded = false;
                        }
                    } catch (Exception) {
                        lastLoginColorAdded = "Red";
                        redTextAdded = true;
                    }

                    // The old row is also measured against newData.runDate, so an old login is
                    // judged by its age at the time of the newer assessment.
                    try {
                        DateTime lastLogin = DateTime.Parse(oldComputer.LastLogin);
                        DateTime runDate = newData.runDate;
                        if (runDate.Year < 2000) {
                            runDate = DateTime.Now;
                        }
                        if (runDate > lastLogin.AddDays(30)) {
                            lastLoginColorDeleted = "Red";
                            redTextDeleted = true;
                        } else {
                            lastLoginColorDeleted = "Black";
                            redTextDeleted = false;
                        }
                    } catch (Exception) {
                        lastLoginColorDeleted = "Red";
                        redTextDeleted = true;
                    }

                    // The first row of the pair uses the new side's lookups and its Linux
                    // fallback.
                    string netMask = (newNetMaskByComputerId.ContainsKey(computer.Id)) ? newNetMaskByComputerId[computer.Id] : "";
                    string cidr = (newCIDRByComputerId.ContainsKey(computer.Id)) ? newCIDRByComputerId[computer.Id] : "";
                    if (string.IsNullOrEmpty(netMask) && newData.HasLinuxDataTables()) {
                        newData.GetNetMaskLinux(computer.Id, ref netMask);
                    }

                    // Unlike the Added and Deleted rows, these rows show OperatingSystems rather
                    // than osBestValue. Their date cell also formats the raw LastLogin rather than
                    // GetBestLastLogonLocalized.
                    Paragraph[] row1 = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(netMask, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.DnsEntries, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph(computer.OperatingSystems, HorizontalAlignmentType.Center, redTextAdded, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, redTextAdded, false, false)
                    };

                    Paragraph redTextParagraph1 = new Paragraph();
                    Run redTextRun1 = new Run();
                    redTextRun1 = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(computer.LastLogin), redTextAdded, false, false, lastLoginColorAdded);
                    redTextParagraph1.Add(redTextRun1);
                    row1[7] = redTextParagraph1;
                    OfficeWordAPIUtil.CreateRow(row1, widths, table, 1);

                    // netMask and cidr are reused for the old row. They are now read from the old
                    // side's lookups, keyed by the old computer's own Id.
                    netMask = (oldNetMaskByComputerId.ContainsKey(oldComputer.Id)) ? oldNetMaskByComputerId[oldComputer.Id] : "";
                    cidr = (oldCIDRByComputerId.ContainsKey(oldComputer.Id)) ? oldCIDRByComputerId[oldComputer.Id] : "";
                    if (string.IsNullOrEmpty(netMask) && oldData.HasLinuxDataTables()) {
                        oldData.GetNetMaskLinux(oldComputer.Id, ref netMask);
                    }

                    Paragraph[] row2 = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(oldComputer.Name, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(oldComputer.IpAddresses, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(netMask, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(oldComputer.DnsEntries, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph(oldComputer.OperatingSystems, HorizontalAlignmentType.Center, redTextDeleted, false, false),
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, redTextDeleted, false, false)
                    };

                    Paragraph redTextParagraph2 = new Paragraph();
                    Run redTextRun2 = new Run();
                    redTextRun2 = OfficeWordAPIUtil.CreateRunColor(reportStyle.GetDateFormattedWithTime(oldComputer.LastLogin), redTextDeleted, false, false, lastLoginColorDeleted);
                    redTextParagraph2.Add(redTextRun2);
                    row2[7] = redTextParagraph2;

                    OfficeWordAPIUtil.CreateRow(row2, widths, table, 1);

                    anyChanges = true;
                }
            }

            // With no rows written, a no-change row is added, and row 0, the header, is coloured
            // and then removed. Only the no-change row is left.
            if (!anyChanges) {
                AddNoChangeRow(table, 6);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            } else {
                // Otherwise the status column of every data row is shaded light gray, and the
                // header row keeps its own colouring.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }

            // Text sizing runs after all rows are added; the table is then placed in the document
            // through the page chunk manager.
            OfficeWordAPIUtil.TableTextSize(table);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }

        public static string GetLocalAccountColumnString(LocalAccount user) {
            string name = "";
            if (!string.IsNullOrEmpty(user.ComputerName)) {
                name = user.ComputerName + "\\" + user.Name;
            } else if (!string.IsNullOrEmpty(user.IpAddress)) {
                name = user.IpAddress + "\\" + user.Name;
            } else {
                name = user.Name;
            }
            return name;
        }
    }
}
