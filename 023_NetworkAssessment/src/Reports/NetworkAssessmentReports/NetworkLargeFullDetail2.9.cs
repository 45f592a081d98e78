/*
 * Builds parts of a Word assessment report: a local-accounts table, active and inactive computer
 * tables, and server and workstation OS-aging tables. Each table method fetches rows from
 * AssessmentData, builds a modernized table with a styled header row, and appends one row per
 * record. Each cell gets a text style chosen per record, such as "disabled", "tabletext" or "red".
 * The finished table goes through PageChunkManager into the document passed by ref. The aging
 * helpers narrow a name-to-id dictionary first: the server list gains Linux machines, the
 * workstation list loses them, and both then drop computers that fail the inclusion test for the
 * run date.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Writes one table holding Windows local accounts first and then macOS users, with one
        /// shared row counter capping both lists together. If nothing is to be shown, a single "No
        /// Local Accounts were found." sentence is written instead.
        /// </summary>
        public static void AddLocalAccountsTable(ref WordDocument assessmentDoc, AssessmentData data,
            PageChunkManager pcm, IReportStyle reportStyle)
        {
            int maxRows = 0;
            List<LocalAccount> accounts = data.GetLocalAccounts();
            // macOS users are only queried when the Mac data tables exist; otherwise an empty list
            // keeps the later loop and the row count uniform.
            List<MacUser> macUsers = data.HasMacDataTables() ? data.GetMacUsers(-1) : new List<MacUser>();
            // The cap is computed from the combined count of both account sources, so the summary
            // limit applies to the whole table rather than to each source.
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, accounts.Count + macUsers.Count);

            if (maxRows > 0)
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                // Each width lines up with the header paragraph at the same index below, so the
                // two arrays must change together.
                var columnWidths = new int[] { 17, 15, 20, 10, 20, 23 };

                var headers = new[]
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S489","Computer Name"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S612","Account Name"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S174","Display Name"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S175","Enabled"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S487","Groups"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S166","Last Login"), HorizontalAlignmentType.Left, true,false,false),
                };

                ReportModernUtil.CreateHeaderRowReportModernization(headers, columnWidths, "", table, isColumnHeaderMerged: true, tableData: OfficeWordAPIUtil.ReportModernizationTableType);
                
                // rows is shared by both loops, so Mac users only fill whatever room the Windows
                // accounts left under maxRows.
                int rows = 0;
                // Set once any Mac row is written, so the asterisk footnote appears only when Mac
                // dates are actually in the table.
                bool addedMacUsersPara = false;
                for (int i = 0; i < accounts.Count; i++)
                {
                    if (rows > maxRows)
                    {
                        break;
                    }
                    rows++;
                    var account = accounts[i];
                    
                    var row = new Row();

                    var computerCell = new Cell();
                    var nameCell = new Cell();
                    var realNameCell = new Cell();
                    var enabledCell = new Cell();
                    var groupsCell = new Cell();
                    var lastLoginCell = new Cell();

                    row.Add(computerCell);
                    row.Add(nameCell);
                    row.Add(realNameCell);
                    row.Add(enabledCell);
                    row.Add(groupsCell);
                    row.Add(lastLoginCell);
                    // The row is attached to the table before its cells are filled; the cells are
                    // held by reference and get their paragraphs further down.
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    
                    string name = account.Name;
                    string realName = account.FullName;
                    string enabled = account.Disabled ? IL8N.IL8NHelper._getstring("Full Detail Report","S112","disabled") :
                                   IL8N.IL8NHelper._getstring("Full Detail Report","S115","enabled");
                    string groups = account.Groups;
                    string lastLogin = account.LastLogon.ToString();
                    
                    // A disabled account greys out every cell in its row; the last-login cell may
                    // override this with "red" below.
                    string styleName = "";

                    if (account.Disabled)
                    {
                        styleName = "disabled";
                    }
                    else
                    {
                        styleName = "tabletext";
                    }

                    // One lookup per account to resolve its computer id to a display name.
                    Computer computer = data.GetComputerDetails(account.ComputerId, AssessmentData.ComputerParts.Base);
                    computerCell.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    realNameCell.Add(OfficeWordAPIUtil.CreateParagraph(realName, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(enabled, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    groupsCell.Add(OfficeWordAPIUtil.CreateParagraph(groups, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));

                    string lastLoginStyleName = styleName;
                    bool bold = false;
                    // GetDateStringOrNever turns the raw logon string into either a date string or
                    // the localized never marker, and the never case is flagged red at once.
                    string lastLoginFormatted = AssessmentData.GetDateStringOrNever(lastLogin);
                    if (Utility.IsNeverDateString(lastLoginFormatted))
                    {
                        lastLoginStyleName = "red";
                        bold = true;
                    }
                    else
                    {
                        try
                        {
                            // A run date before the year 2000, such as an unset default DateTime,
                            // is swapped for the current time so the 30-day test has a usable
                            // reference.
                            DateTime rd = data.runDate;
                            if (rd.Year < 2000)
                                rd = DateTime.Now;
                            // Stale-logon check: a logon 45 days before the run date gives
                            // LastLogon+30 earlier than the run date, so the cell turns red; a
                            // logon 20 days before stays in the row's normal style.
                            if (rd > account.LastLogon.AddDays(30))
                            {
                                lastLoginStyleName = "red";
                                bold = true;
                            }
                        }
                        catch (Exception)
                        {
                            lastLoginStyleName = "red";
                            bold = true;
                        }
                    }
                    
                    // The displayed text is converted to the report's date format and time zone,
                    // while the style decision above was made on the raw DateTime.
                    lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastLoginFormatted), HorizontalAlignmentType.Left, plaintext: bold, bold: false, italic: false, textStyleName: lastLoginStyleName));
                }

                // Mac users follow the same row layout and cell order as the Windows accounts so
                // both share the header columns.
                for (int i = 0; i < macUsers.Count; i++)
                {
                    if (rows > maxRows)
                    {
                        break;
                    }
                    rows++;
                    var account = macUsers[i];

                    var row = new Row();

                    var computerCell = new Cell();
                    var nameCell = new Cell();
                    var realNameCell = new Cell();
                    var enabledCell = new Cell();
                    var groupsCell = new Cell();
                    var lastLoginCell = new Cell();

                    row.Add(computerCell);
                    row.Add(nameCell);
                    row.Add(realNameCell);
                    row.Add(enabledCell);
                    row.Add(groupsCell);
                    row.Add(lastLoginCell);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    
                    addedMacUsersPara = true;


                    // Mac users resolve their computer name directly by id instead of loading full
                    // computer details.
                    string computerName = data.GetComputerName(account.ComputerId);

                    // The sense is reversed from the Windows loop: here the flag means enabled, so
                    // the true branch gives the enabled text.
                    string enabled = account.Enabled ? IL8N.IL8NHelper._getstring("Full Detail Report","S115","enabled") : IL8N.IL8NHelper._getstring("Full Detail Report", "S112", "disabled");

                    // Groups are looked up per user and computer and joined with ", "; a user with
                    // no groups gets an empty cell.
                    string groups = string.Join(", ", data.GetMacGroupsForUser(account.UserName, account.ComputerId).Select(g => g.GroupRealName));
                    // The asterisk ties each Mac date to the footnote about missing year data.
                    // Concatenating a null or empty LastLogin yields just "*", which the next
                    // check treats as no login ever.
                    string lastLogin = account.LastLogin + "*";
                    
                    string styleName = "";

                    if (account.Enabled)
                    {
                        styleName = "tabletext";
                    }
                    else
                    {
                        styleName = "disabled";
                    }

                    string lastLoginStyleName = "";
                    bool bold = false;

                    // An unrecorded Mac login is replaced by the localized never text and shown in
                    // red, matching the Windows never case.
                    if (lastLogin == "*")
                    {
                        lastLogin = IL8N.IL8NHelper._getstring("Full Detail Report","S178","<never>");
                        lastLoginStyleName = "red";
                        bold = true;
                    }
                    else
                    {
                        lastLoginStyleName = styleName;
                    }

                    computerCell.Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    nameCell.Add(OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    realNameCell.Add(OfficeWordAPIUtil.CreateParagraph(account.RealName, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(enabled, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    groupsCell.Add(OfficeWordAPIUtil.CreateParagraph(groups, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, plaintext: bold, bold: false, italic: false, textStyleName: lastLoginStyleName));
                }
                
                // Text size is applied once all rows exist, then the table is placed through the
                // page chunk manager.
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
                if (addedMacUsersPara)
                {
                    // The footnote explains the asterisk appended to Mac last-login values.
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S607","* macOS data collection does not collect year data for Last Login"), plaintext: true);
                }
            }
            else
            {
                // The empty-table message is assembled from three separately localized pieces
                // around the section title.
                String LocalAccounts = IL8N.IL8NHelper._getstring("FullDetailExcelReport","S442","Local Accounts");
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S103","No")+" "+LocalAccounts+" "+IL8N.IL8NHelper._getstring("Full Detail Report","S117","were found."), plaintext: true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Splits a domain's computers into active and inactive lists and writes one headed table
        /// for each, active first, with an empty paragraph between them.
        /// </summary>
        public static void AddComputersActiveInactiveTables(ref WordDocument assessmentDoc, AssessmentData data,
            SqlDomain domain, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
        {
            List<Computer> computers = new List<Computer>();
            List<Computer> computersInactive = new List<Computer>();
            // Both lists are created empty here and filled through ref by the cached lookup.
            data.GetSortedComputersDataWithCache(domain.id,ref computers,ref computersInactive);

            AddComputersTableForDomain(ref assessmentDoc, data, computers, true, isHipaa, reportStyle, pcm);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            AddComputersTableForDomain(ref assessmentDoc, data, computersInactive, false, isHipaa, reportStyle, pcm);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes a heading for the active or inactive group, then either a computer table or a
        /// "none found" sentence. Rows are ordered with enabled-access machines first. The
        /// last-login style depends on the table type, the HIPAA flag and the computer's Enabled
        /// state.
        /// </summary>
        public static void AddComputersTableForDomain(ref WordDocument assessmentDoc, AssessmentData data,
            List<Computer> computers, bool forActiveComputers, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
        {

            if (forActiveComputers)
            {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc,IL8N.IL8NHelper._getstring("Full Detail Report","S457","Active Computers"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc,IL8N.IL8NHelper._getstring("Full Detail Report","S458","Inactive Computers"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }
            
            if (computers.Count > 0)
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // Eight widths, one per header below, in the same left-to-right order as the cells
                // are added to each row.
                var columnWidths = new int[] { 15, 13, 11, 10, 14, 9, 16, 12 };
                var headers = new[]
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S162","Computer Name"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S163","IP Address(es)"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S500","Netmask"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S501","CIDR"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S164","DNS Entry"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S175","Enabled"), HorizontalAlignmentType.Center, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S165","Operating System"), HorizontalAlignmentType.Left, true,false,false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report","S166","Last Login"), HorizontalAlignmentType.Left, true,false,false),
                };

                ReportModernUtil.CreateHeaderRowReportModernization(headers, columnWidths, "", table, isColumnHeaderMerged: true, tableData: OfficeWordAPIUtil.ReportModernizationTableType);
                
                // Here the cap depends only on this list's count, unlike the accounts table which
                // caps two sources together.
                int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, computers.Count);
                int rows = 0;
                // Sorting a bool descending puts true before false, and OrderByDescending is
                // stable, so machines with enabled access come first and each group keeps its
                // original order.
                var sortedComputers = computers.OrderByDescending(s => s.HasEnabledAccess);

                // Netmask and CIDR values are loaded once for all computers as id-keyed maps
                // rather than queried per row.
                Dictionary<int, string> mprNetmasks;
                Dictionary<int, string> mprCIDRs;
                data.GetNetMaskAndCIDRByComputerId(out mprNetmasks, out mprCIDRs);
                
                foreach (var computer in sortedComputers)
                {
                    if (rows > maxRows)
                    {
                        break;
                    }
                    var row = new Row();

                    // Cells are declared in a different order from how they are added below; the
                    // row.Add sequence is what must match the headers.
                    var computerNameCell = new Cell();
                    var ipAddressCell = new Cell();
                    var dnsEntryCell = new Cell();
                    var osCell = new Cell();
                    var enabledCell = new Cell();
                    var lastLoginCell = new Cell();
                    var mprNetmaskCell = new Cell();
                    var mprCIDRCell = new Cell();

                    row.Add(computerNameCell);
                    row.Add(ipAddressCell);
                    row.Add(mprNetmaskCell);
                    row.Add(mprCIDRCell);
                    row.Add(dnsEntryCell);
                    row.Add(enabledCell);
                    row.Add(osCell);
                    row.Add(lastLoginCell);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    

                    string styleName = "";

                    // HIPAA reports never grey out a row; otherwise a computer whose Enabled flag
                    // is false gets the "disabled" style throughout.
                    if (computer.Enabled == false && isHipaa == false)
                    {
                        styleName = "disabled";
                    }
                    else
                    {
                        styleName = "tabletext";
                    }

                    // lastLoginPara and the unused style string below are not attached to any
                    // cell.
                    var lastLoginPara = new Paragraph();

                    var enabledDevice = IL8N.IL8NHelper._getstring("Full Detail Report","S472","enabled");
                    var disabledDevice = IL8N.IL8NHelper._getstring("Full Detail Report","S471","disabled");

                    // BestLastLogin is formatted and converted to the report time zone before it
                    // is placed in either table type.
                    string lastLogin = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(computer.BestLastLogin);
                    
                    // Inactive table only: without HIPAA, an enabled computer that is inactive
                    // gets a red last login, while a disabled one keeps the grey row style. With
                    // HIPAA the row style is used unchanged.
                    if (!forActiveComputers)
                    {
                        if (isHipaa)
                        {
                            lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, plaintext: true, bold: false, italic: false, textStyleName: styleName));
                        }
                        else
                        {
                            string styleName2 = "red";
                            if (!computer.Enabled)
                            {
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, plaintext: true, bold: false, italic: false, textStyleName: styleName));
                            }
                            else
                            {
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, plaintext: true, bold: false, italic: false, textStyleName: styleName2));
                            }
                        }
                    }
                    else
                    {
                        lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    }

                    computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    ipAddressCell.Add(OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    dnsEntryCell.Add(OfficeWordAPIUtil.CreateParagraph(computer.DnsEntries, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    // The OS caption is preferred, falling back to osBestValue when the caption is
                    // null, empty or whitespace.
                    osCell.Add(OfficeWordAPIUtil.CreateParagraph(string.IsNullOrWhiteSpace(computer.Os.Caption) ? computer.osBestValue : computer.Os.Caption, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic:false, textStyleName: styleName));
                    
                    // The Enabled column reflects HasEnabledAccess, not the Enabled flag used for
                    // row styling, so a row can be styled normally yet show "disabled" here,
                    // always in the grey style.
                    if (computer.HasEnabledAccess)
                    {
                        enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(enabledDevice, HorizontalAlignmentType.Center, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    }                    
                    else
                    {
                        enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(disabledDevice, HorizontalAlignmentType.Center, plaintext: false, bold: false, italic: false, textStyleName: "disabled"));
                    }

                    string netmask,cidr;
                  
                    // Computers missing from either map get an empty cell rather than failing the
                    // lookup.
                    if (mprNetmasks.ContainsKey(computer.Id))
                    {
                        netmask = mprNetmasks[computer.Id];
                    } else { netmask = "";}

                    if (mprCIDRs.ContainsKey(computer.Id))
                    {
                        cidr = mprCIDRs[computer.Id];
                    } else { cidr = ""; }
                    
                    mprNetmaskCell.Add(OfficeWordAPIUtil.CreateParagraph(netmask, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));
                    mprCIDRCell.Add(OfficeWordAPIUtil.CreateParagraph(cidr, HorizontalAlignmentType.Left, plaintext: false, bold: false, italic: false, textStyleName: styleName));

                    // rows counts written rows and is checked against maxRows at the top of the
                    // next pass.
                    rows++;
                }
                
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

                // In summary mode a note states how many computers the full report would add,
                // computed as the total minus maxRows, with HasS supplying the plural suffix.
                if (data.onlySummary)
                {
                    int additionalComputers = (computers.Count - maxRows);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalComputers.ToString() + " " + IL8N.IL8NHelper._getstring("Full Detail Report","S167","additional Computer") +
                        ComplianceHelper.HasS(additionalComputers, Survey.Model.Survey.InFormModule.NA) +" "+IL8N.IL8NHelper._getstring("Full Detail Report","S157","with Full Report."),
                        plaintext: true);
                }
            }
            else
            {
                // The active and inactive "none found" sentences use the same resource key with
                // different fallback text.
                if (forActiveComputers)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S125","No Active Computers were found."), plaintext: true);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S125","No Inactive Computers were found."), plaintext: true);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
            }
        }

        /// <summary>
        /// Returns a SQL condition fragment matching Linux distributions by manufacturer; both
        /// Linux helpers below append it to a domain and install-date filter.
        /// </summary>
        public static string MakeSearchTextForLinuxComputerList()
        {
            string linuxSearchText = "manufacturer in ('Ubuntu', 'Red Hat', 'Linux Mint', 'CentOS', 'Debian', 'SuSE', 'Fedora')";
            return linuxSearchText;
        }

        /// <summary>
        /// Returns a new dictionary holding every entry of computers plus any Linux machines in the
        /// domain that have an install date, with keys added in sorted order. When a name appears
        /// in both sources, the id from computers is kept.
        /// </summary>
        public static Dictionary<string, int> AddLinuxServersToDictionaryAlphabeticallyOrdered(Dictionary<string, int> computers, 
            AssessmentData data, SqlDomain domain)
        {
            string linuxSearchText = MakeSearchTextForLinuxComputerList();
            // The domain id is an int, so the concatenated condition only ever holds digits at
            // that position; the install-date filter excludes machines with no install date.
            Dictionary<string, int> listOfComputers = data.GetComputers("domainId = " + domain.id.ToString() + " AND installDate != '' AND " + linuxSearchText + 
                " order by installDate, name COLLATE NOCASE");
            
            //so here combine the 2 dictonaries and relist
            List<string> linuxKeyList = computers.Keys.ToList();

            // Only names missing from the incoming dictionary are appended, so the combined key
            // list holds no duplicates and Dictionary.Add below cannot throw.
            foreach(string key in listOfComputers.Keys){
                if (computers.ContainsKey(key))
                {
                    
                }
                else
                {
                    linuxKeyList.Add(key);
                }
            }

            // List.Sort on strings uses the default comparer, so the order follows the current
            // culture's string comparison.
            linuxKeyList.Sort();

            Dictionary<string, int> outputCombinedList = new Dictionary<string, int>();

            // Each key is looked up first in the original dictionary, which is why an existing
            // server id wins over a Linux id with the same name.
            foreach (string key in linuxKeyList)  
            {
                if (computers.ContainsKey(key))
                {
                    outputCombinedList.Add(key, computers[key]);
                }
                else
                {
                    outputCombinedList.Add(key, listOfComputers[key]);
                }
            }
            
            return outputCombinedList;
        }

        /// <summary>
        /// Removes, in place, every entry whose computer fails Include for the run date; the
        /// caller's dictionary is changed directly.
        /// </summary>
        public static void RemoveInactiveComputersFromComputerNameIdDict(Dictionary<string, int> computers, AssessmentData data)
        {
            //This is just slow: it constitutes a separate database call for each computer. 

            List<string> toDelete = new List<string>();
            foreach (var key in computers.Keys)
            {
                int computerId = computers[key];
                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                if (!computer.Include(data.runDate))
                {
                    toDelete.Add(key);
                }
            }
            foreach (var key in toDelete)
            {
                computers.Remove(key);
            }
        }


        /// <summary>
        /// Writes the server aging table for a domain, or a "none found" sentence when no server
        /// with install-date data survives the filtering.
        /// </summary>
        public static void AddServerAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, 
            IReportStyle reportStyle, PageChunkManager pcm)
        {
           
            Dictionary<string, int> computers = data.GetServerAgingComputersForDomain(domain);
            if (data.HasLinuxDataTables())
            {
                // Linux machines are merged in before the inactive filter runs, so they are
                // filtered by the same run-date rule as other servers.
                computers = AddLinuxServersToDictionaryAlphabeticallyOrdered(computers, data, domain);
            }
            RemoveInactiveComputersFromComputerNameIdDict(computers, data);
            // The empty check comes after filtering, so a domain whose servers are all inactive
            // also gets the "none found" sentence.
            if (computers.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S171","No Servers with OS Install Date information were found."), plaintext: true);
            }
            else
            {
                AddAgingTable(ref assessmentDoc, data, computers, data.runDate, IL8N.IL8NHelper._getstring("Full Detail Report","S34","Servers"), isHipaa, reportStyle, pcm);
                Profiler.Trace("End");
            }
            
        }

        /// <summary>
        /// Removes Linux machines matching the same query used to add them to the server list, and
        /// returns the same, mutated dictionary instance.
        /// </summary>
        public static Dictionary<string, int> RemoveLinuxComputersFromComputerDomainList(Dictionary<string, int> computers, AssessmentData data, int domainId)
        {
            string linuxSearchText = "domainId = " + domainId.ToString() + " AND installDate != '' AND " + MakeSearchTextForLinuxComputerList();
            Dictionary<string, int> listOfComputersToRemove = data.GetComputers(linuxSearchText);
            foreach (string key in listOfComputersToRemove.Keys)
            {
                // Names in the Linux result that are not in the workstation list are skipped, so a
                // non-matching query changes nothing.
                if (computers.ContainsKey(key))
                {
                    computers.Remove(key);
                }
            }

            return computers;
        }

        /// <summary>
        /// Writes the workstation aging table between empty paragraphs, or a "none found" sentence
        /// when no workstations remain after filtering.
        /// </summary>
        public static void AddWorkstationAgingTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, 
            IReportStyle reportStyle, PageChunkManager pcm)
        {
            
            Dictionary<string, int> computers = data.GetWorkstationAgingComputersForDomain(domain);
            if (data.HasLinuxDataTables())
            {
                // Linux machines are removed from the workstation list because the server table
                // adds them through the same query, so each appears in only one aging table.
                computers = RemoveLinuxComputersFromComputerDomainList(computers, data, domain.id);
            }
            // The inactive filter runs after the Linux removal, leaving fewer computers to look up
            // one by one.
            RemoveInactiveComputersFromComputerNameIdDict(computers, data);
            if (computers.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring("Full Detail Report","S172","No Workstations with OS Install Date information were found."), plaintext: true);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // The run date is passed through so AddAgingTable measures age against the
                // assessment date rather than the current time.
                AddAgingTable(ref assessmentDoc, data, computers, data.runDate, IL8N.IL8NHelper._getstring("Full Detail Report","S144","Workstations"), isHipaa, reportStyle, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                Profiler.Trace("End");
            }
            
        }
    }



}
