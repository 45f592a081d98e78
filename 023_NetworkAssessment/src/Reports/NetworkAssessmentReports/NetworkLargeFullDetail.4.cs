/*
 * Builds Word report tables for local accounts, for active and inactive computers in a domain, and
 * for server and workstation aging, adding each to a shared WordDocument passed by ref. Each
 * method reads from AssessmentData, writes a localized header row, adds one row per record with a
 * text color chosen from account or computer state, and then hands the finished table to
 * OfficeWordAPIUtil with the PageChunkManager for placement. When there is nothing to show, a
 * centered "none found" paragraph is written instead. The aging methods build a name-to-int
 * dictionary of computers and pass it to AddAgingTable, and AddComputersActiveInactiveTables calls
 * AddComputersTableForDomain twice, active list first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{

    using System.Collections.Generic;
    using System.Linq;

    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;

    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.style;
    using global::NetworkAssessment.macos;
    using global::Utility;


    /// <summary>
    /// The network large full detail.
    /// </summary>
    public partial class NetworkLargeFullDetail
    {

        /// <summary>
        /// The add local accounts table.
        /// </summary>
        /// <param name="assessmentDoc">
        /// The assessment doc.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public static void AddLocalAccountsTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            global::NetworkAssessment.Util.PageChunkManager pcm,
            IReportStyle reportStyle)
        {
            // Shared row budget for the Windows and macOS loops below; it is compared against the
            // running counter in both loops.
            int rowCount = 0;

            List<LocalAccount> localAccounts = data.GetLocalAccounts();
            // macOS users are read only when the assessment holds Mac data tables, so the rest of
            // the method can treat an empty list as no Mac data.
            List<MacUser> macLocalAccounts = data.HasMacDataTables() ? data.GetMacUsers() : new List<MacUser>();
            // The cap comes from ComplianceHelper.GetMaxRows given the summary flag and the
            // combined Windows plus Mac account count, so a zero result means the table is skipped
            // and the "No Local Accounts were found." text is written.
            rowCount = ComplianceHelper.GetMaxRows(data.onlySummary, localAccounts.Count + macLocalAccounts.Count);
            if (rowCount > 0)
            {
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

                Paragraph[] cells = new Paragraph[6];
                // Column width values for the six columns, in the same order as the header cells
                // built below.
                int[] cellWidthsCore = new int[] { 17, 15, 20, 10, 20, 23 };
                cells[0] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S489", "Computer Name"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[1] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S612", "Account Name"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[2] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[3] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[4] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S487", "Groups"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[5] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"),
                    HorizontalAlignmentType.Center,
                    true);
                // The header row must be created before any data row so that it is the first row
                // of the table.
                OfficeWordAPIUtil.CreateHeaderRow(cells, cellWidthsCore, "", table);
                // Counter shared by both loops; since it is not reset between them, macOS rows
                // only use whatever budget the Windows rows left.
                int localAccountCount = 0;
                // Set by every macOS row written; decides whether the footnote about the missing
                // year in macOS Last Login values is added after the table.
                bool showMacAsteriskForLastLogin = false;
                for (int i = 0; i < localAccounts.Count(); i++)
                {
                    // Stops once the shared counter has gone past the cap; the counter is
                    // incremented after this check.
                    if (localAccountCount > rowCount)
                    {
                        break;
                    }

                    localAccountCount++;
                    LocalAccount account = localAccounts[i];

                    // All six cells are attached to the row and the row to the table first, then
                    // filled with paragraphs below, so content added later still lands in this
                    // row.
                    Independentsoft.Office.Word.Tables.Row localAccountRow = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell compNameCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell accountCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell infoCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell isEnabledCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell groupsCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell lastLoginCell = new Independentsoft.Office.Word.Tables.Cell();

                    localAccountRow.Add(compNameCell);
                    localAccountRow.Add(accountCell);
                    localAccountRow.Add(infoCell);
                    localAccountRow.Add(isEnabledCell);
                    localAccountRow.Add(groupsCell);
                    localAccountRow.Add(lastLoginCell);

                    OfficeWordAPIUtil.AddRowToTable(table, localAccountRow);

                    string name = account.Name;
                    string info = account.FullName;
                    // Disabled accounts read "disabled" and enabled ones "enabled", using
                    // localized strings.
                    string isEnabled = account.Disabled
                                           ? IL8NHelper._getstring("Full Detail Report", "S112", "disabled")
                                           : IL8NHelper._getstring("Full Detail Report", "S115", "enabled");
                    string groups = account.Groups;
                    string lastLogin = account.LastLogon.ToString();
                    // Style name applied to every cell in the row: "disabled" for disabled
                    // accounts and "tabletext" otherwise; the Last Login cell may override it with
                    // "red".
                    string color = "";
                    if (account.Disabled)
                    {
                        color = "disabled";
                    }
                    else
                    {
                        color = "tabletext";
                    }

                    // The computer name is looked up per account using only the base part of the
                    // computer record.
                    Computer computerDetails = data.GetComputerDetails(account.ComputerId, AssessmentData.ComputerParts.Base);
                    compNameCell.Add(OfficeWordAPIUtil.CreateParagraph(computerDetails.Name, HorizontalAlignmentType.Center, false, false, false, color));

                    accountCell.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false, color));

                    infoCell.Add(OfficeWordAPIUtil.CreateParagraph(info, HorizontalAlignmentType.Center, false, false, false, color));

                    isEnabledCell.Add(OfficeWordAPIUtil.CreateParagraph(isEnabled, HorizontalAlignmentType.Center, false, false, false, color));

                    groupsCell.Add(OfficeWordAPIUtil.CreateParagraph(groups, HorizontalAlignmentType.Center, false, false, false, color));

                    // Starts from the row color; switched to "red" and bold when the last login
                    // counts as never or older than 30 days.
                    string localAccountLoginCellColor = color;
                    bool isLogin30DaysInactive = false;
                    // Turns the raw LastLogon text into either a date string or the "never" form,
                    // which is then tested below.
                    string lastLoginDateStr = AssessmentData.GetDateStringOrNever(lastLogin);
                    // A "never" login is always flagged red and bold, with no date comparison.
                    if (Utility.IsNeverDateString(lastLoginDateStr))
                    {
                        localAccountLoginCellColor = "red";
                        isLogin30DaysInactive = true;
                    }
                    else
                    {
                        try
                        {
                            // The reference point is the assessment run date; a run date with a
                            // year before 2000 is replaced by the current time.
                            DateTime dt = data.runDate;
                            if (dt.Year < 2000)
                                dt = DateTime.Now;

                            // Strictly more than 30 days: a login 31 days before the reference
                            // date turns red, while one exactly 30 days before (same time of day)
                            // keeps the row color.
                            if (dt > account.LastLogon.AddDays(30))
                            {
                                localAccountLoginCellColor = "red";
                                isLogin30DaysInactive = true;
                            }
                        }
                        catch (Exception)
                        {
                            localAccountLoginCellColor = "red";
                            isLogin30DaysInactive = true;
                        }
                    }

                    // The displayed date is formatted and converted to the report's time zone by
                    // the report style; the bold flag follows the inactive flag.
                    lastLoginCell.Add(
                        OfficeWordAPIUtil.CreateParagraph(
                            reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastLoginDateStr),
                            HorizontalAlignmentType.Center,
                            isLogin30DaysInactive,
                            false,
                            false,
                            localAccountLoginCellColor));
                }
                for (int i = 0; i < macLocalAccounts.Count(); i++)
                {
                    // Same cap check as the Windows loop, on the same shared counter.
                    if (localAccountCount > rowCount)
                    {
                        break;
                    }

                    localAccountCount++;
                    MacUser account = macLocalAccounts[i];

                    Independentsoft.Office.Word.Tables.Row localAccountRow = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell compNameCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell accountCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell infoCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell isEnabledCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell groupsCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell lastLoginCell = new Independentsoft.Office.Word.Tables.Cell();

                    localAccountRow.Add(compNameCell);
                    localAccountRow.Add(accountCell);
                    localAccountRow.Add(infoCell);
                    localAccountRow.Add(isEnabledCell);
                    localAccountRow.Add(groupsCell);
                    localAccountRow.Add(lastLoginCell);

                    OfficeWordAPIUtil.AddRowToTable(table, localAccountRow);

                    // Set for every macOS row, including those whose login reads "<never>", so the
                    // footnote appears whenever at least one Mac row is written.
                    showMacAsteriskForLastLogin = true;

                    // For macOS rows the first column gets the computer name from the account's
                    // ComputerId via GetComputerName.
                    string name = data.GetComputerName(account.ComputerId);
                    string isEnabled = account.Enabled
                                           ? IL8NHelper._getstring("Full Detail Report", "S115", "enabled")
                                           : IL8NHelper._getstring("Full Detail Report", "S112", "disabled");
                    // Groups are gathered per user and computer and joined as a comma-separated
                    // list of their real names; no groups gives an empty string.
                    string groups = string.Join(", ", data.GetMacGroupsForUser(account.UserName, account.ComputerId).Select(g => g.GroupRealName));
                    string lastLogin = account.LastLogin;
                    
                    // Same color rule as Windows rows, with the test inverted because MacUser
                    // exposes Enabled rather than Disabled.
                    string color = "";
                    if (account.Enabled)
                    {
                        color = "tabletext";
                    }
                    else
                    {
                        color = "disabled";
                    }

                    string localAccountLoginCellColor = "";
                    bool isLogin30DaysInactive = false;
                    // An empty macOS last login is shown as the localized "<never>" in red and
                    // bold; no 30-day check is made for macOS values.
                    if (lastLogin == "")
                    {
                        lastLogin = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                        localAccountLoginCellColor = "red";
                        isLogin30DaysInactive = true;
                    }
                    else
                    {
                        localAccountLoginCellColor = color;
                        // A non-empty macOS login keeps the row color and gets "*" appended,
                        // pointing to the footnote written after the table.
                        lastLogin += "*";
                    }
                    compNameCell.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false, color));

                    accountCell.Add(OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Center, false, false, false, color));

                    infoCell.Add(OfficeWordAPIUtil.CreateParagraph(account.RealName, HorizontalAlignmentType.Center, false, false, false, color));

                    isEnabledCell.Add(OfficeWordAPIUtil.CreateParagraph(isEnabled, HorizontalAlignmentType.Center, false, false, false, color));

                    groupsCell.Add(OfficeWordAPIUtil.CreateParagraph(groups, HorizontalAlignmentType.Center, false, false, false, color));
                    
                    lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Center, isLogin30DaysInactive, false, false, localAccountLoginCellColor));
                }
                // Text sizing runs after all rows are in the table, so it covers every row before
                // the table is placed.
                OfficeWordAPIUtil.TableTextSize(table);
                // The finished table is placed into the document through the page chunk manager;
                // the footnote below is only added after this, so it follows the table.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
                if (showMacAsteriskForLastLogin)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S607", "* macOS data collection does not collect year data for Last Login"), HorizontalAlignmentType.Center, false, true);
                }
            }
            else
            {
                string value = IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts");
                // Built from three localized pieces, giving "No Local Accounts were found." with
                // the default strings.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + value + " " + IL8NHelper._getstring("Full Detail Report", "S117", "were found."), HorizontalAlignmentType.Center, false, true);
            }
            // Reached on both the table and the empty path.
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the active computers section and then the inactive one for a single domain,
        /// separated by an empty paragraph.
        /// </summary>
        public static void AddComputersActiveInactiveTables(ref WordDocument assessmentDoc, 
            AssessmentData data, 
            SqlDomain domain, 
            bool isHipaa, 
            IReportStyle reportStyle, 
            global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            List<Computer> activeComputersForDomain = new List<Computer>();
            List<Computer> inactiveComputersForDomain = new List<Computer>();
            // Both lists start empty and are filled by ref with the domain's computers, split into
            // active and inactive.
            data.GetSortedComputersDataWithCache(domain.id, ref activeComputersForDomain, ref inactiveComputersForDomain);

            // The boolean argument picks the heading, the empty-list message and the last-login
            // styling inside AddComputersTableForDomain.
            AddComputersTableForDomain(ref assessmentDoc, data, activeComputersForDomain, true, isHipaa, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            AddComputersTableForDomain(ref assessmentDoc, data, inactiveComputersForDomain, false, isHipaa, reportStyle, pcm);
            Profiler.Trace("End");
        }

        /// <summary>
        /// The add computers table.
        /// </summary>
        /// <param name="assessmentDoc">
        /// The assessment doc.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public static void AddComputersTableForDomain(ref WordDocument assessmentDoc,
                                     AssessmentData data,
                                     List<Computer> computers,
                                     bool forActiveComputers,
                                     bool isHipaa,
                                     IReportStyle reportStyle,
                                     global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            // The heading is written even when the list is empty, so each section always has its
            // Heading 3 title before either a table or a "none found" line.
            if (forActiveComputers)
            {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S457", "Active Computers"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }
            else {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S458", "Inactive Computers"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }
            if (computers.Count > 0)
            {
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

                // Column width values for the eight columns, matching the header order built
                // below.
                int[] cellWidthsCore = new int[] { 15, 16, 10, 10, 15, 6, 14, 14 };
                Paragraph[] cells = new Paragraph[8];
                cells[0] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[1] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S163", "IP Address(es)"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[2] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S500", "Netmask"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[3] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S501", "CIDR"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[4] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S164", "DNS Entry"),
                    HorizontalAlignmentType.Center,
                    true);
                // The Enabled header is left-aligned, like the enabled and disabled text in its
                // data cells.
                cells[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"), HorizontalAlignmentType.Left, true);
                cells[6] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"),
                    HorizontalAlignmentType.Center,
                    true);
                cells[7] = OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"),
                    HorizontalAlignmentType.Center,
                    true);
                OfficeWordAPIUtil.CreateHeaderRow(cells, cellWidthsCore, "", table);
                int computerCount = 0;
                // Row cap from ComplianceHelper.GetMaxRows for the summary flag and this list's
                // size; it is also used after the loop to count rows left out.
                int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, computers.Count);
                // Descending order on a boolean puts computers with enabled access first; LINQ
                // ordering is stable, so the incoming order is kept within each group.
                var sortedComputers = computers.OrderByDescending(s => s.HasEnabledAccess);
                Dictionary<int, string> netmaskForComputer, cidrForComputer;
                // Netmask and CIDR values are fetched once for all computers as dictionaries keyed
                // by computer Id, not per row.
                data.GetNetMaskAndCIDRByComputerId(out netmaskForComputer, out cidrForComputer);
                foreach (Computer c in sortedComputers)
                {
                    // Stops once the counter has gone past the cap; the counter is incremented
                    // after this check.
                    if (computerCount > maxRows)
                    {
                        break;
                    }

                    computerCount++;

                    Independentsoft.Office.Word.Tables.Row computerRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell nameCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell ipsCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell netmaskCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell cidrCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell dnsCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell isEnabledCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell osCell = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell lastLoginCell = new Independentsoft.Office.Word.Tables.Cell();

                    computerRow.Add(nameCell);
                    computerRow.Add(ipsCell);
                    computerRow.Add(netmaskCell);
                    computerRow.Add(cidrCell);
                    computerRow.Add(dnsCell);
                    computerRow.Add(isEnabledCell);
                    computerRow.Add(osCell);
                    computerRow.Add(lastLoginCell);
                    // The row is added to the table before its cells are filled; every cell is
                    // filled below, in an order different from the column order.
                    OfficeWordAPIUtil.AddRowToTable(table, computerRow);
                    string color;

                    // Only render disabled color if not hipaa.
                    if (!c.Enabled && !isHipaa)
                        color = "disabled";
                    else
                        color = "tabletext";
                    // Uses the computer's BestLastLogin, formatted and time-zone converted by the
                    // report style.
                    string lastLoginStr = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(c.BestLastLogin);

                    // In the inactive table the last login is always bold; in the active table it
                    // is plain and uses the row color.
                    if (!forActiveComputers)
                    {
                        // With HIPAA the row color is always "tabletext", so the bold date keeps
                        // that color.
                        if (isHipaa)
                        {
                            lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLoginStr, HorizontalAlignmentType.Center, true, false, false, color));
                        }
                        else
                        {
                            // Without HIPAA, a disabled computer's date keeps the "disabled" color
                            // and an enabled computer's date is shown in red.
                            string ccc = "red";
                            if (!c.Enabled)
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLoginStr, HorizontalAlignmentType.Center, true, false, false, color));
                            else
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLoginStr, HorizontalAlignmentType.Center, true, false, false, ccc));
                        }
                    }
                    else
                    {
                        lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLoginStr, HorizontalAlignmentType.Center, false, false, false, color));
                    }
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(c.Name, HorizontalAlignmentType.Center, false, false, false, color));
                    ipsCell.Add(OfficeWordAPIUtil.CreateParagraph(c.IpAddresses, HorizontalAlignmentType.Center, false, false, false, color));
                    
                    dnsCell.Add(OfficeWordAPIUtil.CreateParagraph(c.DnsEntries, HorizontalAlignmentType.Center, false, false, false, color));

                    // The OS column falls back to osBestValue when the OS caption is null, empty
                    // or whitespace.
                    osCell.Add(
                        OfficeWordAPIUtil.CreateParagraph(
                            string.IsNullOrWhiteSpace(c.Os.Caption) ? c.osBestValue : c.Os.Caption, HorizontalAlignmentType.Center, false, false, false, color));

                    // Add enabled/disabled
                    if (c.HasEnabledAccess)
                    {
                        isEnabledCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S472", "enabled"), HorizontalAlignmentType.Left, false, false, false, color));
                    }
                    else
                    {
                        // The "disabled" label always uses the "disabled" style, even for HIPAA
                        // reports where the rest of the row stays "tabletext".
                        isEnabledCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S471", "disabled"), HorizontalAlignmentType.Left, false, false, false, "disabled"));
                    }

                    // A computer with no entry in either dictionary gets an empty string rather
                    // than a missing-key exception.
                    var netMask = netmaskForComputer.ContainsKey(c.Id) ? netmaskForComputer[c.Id] : "";
                    var cidr = cidrForComputer.ContainsKey(c.Id) ? cidrForComputer[c.Id] : "";
                    // Only the netmask has a fallback: when it is empty and Linux data exists,
                    // GetNetMaskLinux may fill it by ref; the CIDR has no such fallback.
                    if (string.IsNullOrEmpty(netMask) && data.HasLinuxDataTables())
                    {
                        data.GetNetMaskLinux(c.Id, ref netMask);
                    }
                    netmaskCell.Add(OfficeWordAPIUtil.CreateParagraph(netMask, HorizontalAlignmentType.Center, false, false, false, color));
                    cidrCell.Add(OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Center, false, false, false, color));
                }

                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
                // In summary mode a note gives the number of computers left out, computed as the
                // list size minus the cap, with HasS adding the plural ending from that count.
                if (data.onlySummary)
                {
                    int extraRows = computers.Count() - maxRows;
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, extraRows + " " + IL8NHelper._getstring("Full Detail Report", "S167", "additional Computer") + ComplianceHelper.HasS(extraRows) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true);
                }
            }
            else
            {
                // The two empty messages share the same resource key but have different default
                // texts for active and inactive lists.
                if (forActiveComputers)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S125", "No Active Computers were found."), HorizontalAlignmentType.Center, false, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
                else {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S125", "No Inactive Computers were found."), HorizontalAlignmentType.Center, false, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// The add server aging table.
        /// </summary>
        /// <param name="assessmentDoc">
        /// The assessment doc.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public static void AddServerAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, IReportStyle reportStyle, global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            // The dictionary maps computer names to int values for the domain's server aging list.
            Dictionary<string, int> serverDict = data.GetServerAgingComputersForDomain(domain);
            if (data.HasLinuxDataTables())
            {
                // With Linux data present the dictionary is replaced by the one returned, which
                // includes the domain's Linux servers in alphabetical order.
                serverDict = NetworkLargeFullDetail2.AddLinuxServersToDictionaryAlphabeticallyOrdered(serverDict, data, domain);
            }
            // Called before the count check, so the result used for the empty test is the
            // dictionary after inactive computers are handled.
            NetworkLargeFullDetail2.RemoveInactiveComputersFromComputerNameIdDict(serverDict, data);
            // With nothing left, only a message is written and no table is built.
            if (serverDict.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S171", "No Servers with OS Install Date information were found."), HorizontalAlignmentType.Center, false, true);
            }
            else
            {
                // The run date is passed as the reference date for aging, and the localized
                // "Servers" label names the table.
                AddAgingTable(ref assessmentDoc, data, serverDict, data.runDate, IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), isHipaa, reportStyle, pcm);
                // Only traced on the table path; the empty path returns without a trace.
                Profiler.Trace("End");
            }
        }

        /// <summary>
        /// The add workstation aging table.
        /// </summary>
        /// <param name="assessmentDoc">
        /// The assessment doc.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public static void AddWorkstationAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, IReportStyle reportStyle, global::NetworkAssessment.Util.PageChunkManager pcm)
        {
            // Same flow as the server aging table, starting from the domain's workstation aging
            // dictionary.
            Dictionary<string, int> serverDict = data.GetWorkstationAgingComputersForDomain(domain);
            if (data.HasLinuxDataTables())
            {
                // With Linux data present, Linux computers are removed from the workstation list,
                // since Linux servers are added to the server aging table instead.
                serverDict = NetworkLargeFullDetail2.RemoveLinuxComputersFromComputerDomainList(serverDict, data, domain.id);
            }
            // As for servers, inactive computers are handled before the empty check.
            NetworkLargeFullDetail2.RemoveInactiveComputersFromComputerNameIdDict(serverDict, data);
            if (serverDict.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S172", "No Workstations with OS Install Date information were found."), HorizontalAlignmentType.Center, false, true);
            }
            else
            {
                // Unlike the server table, the workstation table is surrounded by empty paragraphs
                // on both sides.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                AddAgingTable(ref assessmentDoc, data, serverDict, data.runDate, IL8NHelper._getstring("Full Detail Report", "S144", "Workstations"), isHipaa, reportStyle, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // Only traced when a table was written.
                Profiler.Trace("End");
            }
        }

    }
}
