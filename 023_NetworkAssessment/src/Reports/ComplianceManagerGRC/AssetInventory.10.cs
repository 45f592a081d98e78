/*
 * Builds worksheets and charts for a spreadsheet report from assessment data: memory-slot text for
 * one computer, a charts sheet, patch sheets from MBSA results, Windows Update results and macOS
 * update status, license-key sheets per domain, terminal-service login sessions, and server and
 * optional feature sheets per domain. Most table sheets get a localized header at row 1 and then
 * one row per item, written through the shared AddToSheet, SetColumnWidths and cell-format
 * helpers. PatchSheets stores its patch pie chart in the shared _patchMbsaChart field, and
 * CreateCharts lays that field out with the other shared chart anchors. The patch chart therefore
 * reaches the charts sheet only when PatchSheets runs before CreateCharts. Display text comes from
 * IL8NHelper by category and string id, with an English default.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        // STATIC ELEMENT
        public static List<string> GetMemoryBanks(Computer computer)
        {
            // Returns one display line per memory bank. The banks come from the MemoryBanks list
            // when it has entries, and otherwise from the Linux banks; when both are empty the
            // result is an empty list. A make/model containing "virtual" in any case marks a
            // virtual machine. On a virtual machine, free slots are counted rather than listed,
            // and the count is reported as one trailing summary line.
            List<string> list = new List<string>();

            if (computer.MemoryBanks.Count > 0)
            {
                bool isVmWare = false;
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVmWare = true;
                }

                int vms = 0;

                foreach (MemoryBank memoryBank in computer.MemoryBanks)
                {
                    try
                    {
                        // Available is converted with Convert.ToBoolean, so a value that cannot
                        // convert throws. The empty catch then drops that bank without adding a
                        // line, and the loop moves on to the next bank.
                        bool available = Convert.ToBoolean(memoryBank.Available);
                        if (available == true && isVmWare == true)
                        {
                            vms++;
                            continue;
                        }
                        if (available == true)
                        {
                            list.Add(IL8NHelper._getstring(category, "S293", "<slot available>"));
                        }
                        else
                        {
                            // An occupied bank is shown as name : form-detail-size-speed MHz,
                            // joined from the bank's fields as they stand.
                            list.Add(memoryBank.Name + " : " + memoryBank.Form + "-" + memoryBank.Detail + "-" + memoryBank.Size + "-" + memoryBank.Speed + " MHz");
                        }
                    }
                    catch { }
                }

                // Worked example: a virtual machine with three free banks gives vms = 3 and one
                // line "Additional 3 virtual memory slots". Exactly one free bank takes the
                // singular branch. Both branches use string id S440, so only their default text
                // differs.
                if (isVmWare == true && vms > 0)
                {
                    string str = "";
                    if (vms == 1)
                    {
                        str = IL8NHelper._getstring(category, "S439", "Additional") + " 1 " + IL8NHelper._getstring(category, "S440", "virtual memory slot");
                    }
                    else
                    {
                        str = IL8NHelper._getstring(category, "S439", "Additional") + " " + vms.ToString() + " " + IL8NHelper._getstring(category, "S440", "virtual memory slots");
                    }
                    list.Add(str);
                }
            }
            else if (computer.linuxComputer != null && computer.linuxComputer.memoryBanks.Count > 0)
            {
                // The Linux branch applies the same virtual-machine rule. It reads the bool field
                // directly, so there is no conversion step, and it shows only name and size for
                // occupied banks.
                bool isVmWare = false;
                if (computer.MakeModel.ToLower().Contains("virtual"))
                {
                    isVmWare = true;
                }

                int vms = 0;

                foreach (linux.LinuxMemoryBank memoryBank in computer.linuxComputer.memoryBanks)
                {
                    try
                    {
                        bool available = memoryBank.available;
                        if (available == true && isVmWare == true)
                        {
                            vms++;
                            continue;
                        }
                        if (available == true)
                        {
                            list.Add(IL8NHelper._getstring(category, "S293", "<slot available>"));
                        }
                        else
                        {
                            list.Add(memoryBank.name + " : " + memoryBank.size);
                        }
                    }
                    catch { }
                }

                if (isVmWare == true && vms > 0)
                {
                    string str = "";
                    if (vms == 1)
                    {
                        str = IL8NHelper._getstring(category, "S439", "Additional") + " 1 " + IL8NHelper._getstring(category, "S440", "virtual memory slot");
                    }
                    else
                    {
                        str = IL8NHelper._getstring(category, "S439", "Additional") + " " + vms.ToString() + " " + IL8NHelper._getstring(category, "S440", "virtual memory slots");
                    }
                    list.Add(str);
                }
            }

            return list;
        }

        // STATIC ELEMENT
        public static void CreateCharts(Workbook book, AssessmentData data)
        {
            // Builds the charts sheet by stacking charts down columns 0 to 12 in this order: the
            // operating-system pie, every anchor in the shared userCharts and computerCharts
            // lists, the MBSA and patch charts when they are set, and finally the security-group
            // pie. Any exception is swallowed, which leaves the workbook without a charts sheet.
            try
            {
                SummaryInformation summaryInformation = data.GetSummaryInformation();
                SortedDictionary<string, int> sortedDictionary = summaryInformation.osCounts;

                // With no OS counts at all, no charts sheet is made, even if user, computer or
                // patch charts exist.
                if (sortedDictionary.Count < 1)
                    return;

                Dictionary<string, int> parsedOsCounts = new Dictionary<string, int>();
                foreach (KeyValuePair<string, int> item in summaryInformation.osCounts)
                {
                    string os = item.Key;
                    // An empty OS name is shown as Other. If the counts held both an empty key and
                    // a literal Other key, Add would throw on the second one and the outer catch
                    // would drop the whole sheet.
                    if (os == "")
                        os = "Other";
                    parsedOsCounts.Add(os, item.Value);
                }

                Worksheet chartSheet = CreateWorksheet(IL8NHelper._getstring(category, "S294", "Charts"));
                
                DrawingObjects drawingObjects = new DrawingObjects();

                int position = 0;
                // Each chart spans height 19 rows, followed by an offset of 1 row. The first chart
                // covers rows 0 to 19, the next starts at 20 and ends at 39, the third starts at
                // 40, and so on.
                int height = 19;
                int offset = 1;

                TwoCellAnchor graphicFrame = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S296", "Operating Systems"), parsedOsCounts);

                graphicFrame.Start.Column = 0;
                graphicFrame.Start.Row = position;
                graphicFrame.End.Column = 12;
                graphicFrame.End.Row = position + height;

                drawingObjects.Anchors.Add(graphicFrame);
                
                position += height + offset;
                
                // These anchors are shared objects built elsewhere. Their start and end cells are
                // overwritten here, so their position depends only on the order in which this
                // method adds them.
                foreach (TwoCellAnchor cFrame in userCharts)
                {
                    cFrame.Start.Column = 0;
                    cFrame.Start.Row = position;
                    cFrame.End.Column = 12;
                    cFrame.End.Row = position + height;

                    drawingObjects.Anchors.Add(cFrame);

                    position += height + offset;
                }
                
                foreach(TwoCellAnchor cFrame in computerCharts)
                {
                    cFrame.Start.Column = 0;
                    cFrame.Start.Row = position;
                    cFrame.End.Column = 12;
                    cFrame.End.Row = position + height;

                    drawingObjects.Anchors.Add(cFrame);

                    position += height + offset;
                }

                if (_mbsaChart != null)
                {
                    _mbsaChart.Start.Column = 0;
                    _mbsaChart.Start.Row = position;
                    _mbsaChart.End.Column = 12;
                    _mbsaChart.End.Row = position + height;

                    drawingObjects.Anchors.Add(_mbsaChart);

                    position += height + offset;
                }

                if (_patchMbsaChart != null)
                {
                    _patchMbsaChart.Start.Column = 0;
                    _patchMbsaChart.Start.Row = position;
                    _patchMbsaChart.End.Column = 12;
                    _patchMbsaChart.End.Row = position + height;

                    drawingObjects.Anchors.Add(_patchMbsaChart);

                    position += height + offset;
                }
                
                // Groups without users are derived as total minus groups with users. For example,
                // 50 groups of which 35 have users give slices of 35 and 15.
                int groupsWithUsers = summaryInformation.groupsWithUsers;
                int groupsWithoutUsers = (summaryInformation.groupsTotal - summaryInformation.groupsWithUsers);

                TwoCellAnchor cFrame2 = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S21", "Security Groups"),
                    new string[] { IL8NHelper._getstring(category, "S65", "With Users"), IL8NHelper._getstring(category, "S68", "Without Users") },
                    new double[] { groupsWithUsers, groupsWithoutUsers });

                cFrame2.Start.Column = 0;
                cFrame2.Start.Row = position;
                cFrame2.End.Column = 12;
                cFrame2.End.Row = position + height;

                drawingObjects.Anchors.Add(cFrame2);

                // The drawing objects are attached, and the sheet is added to the workbook, only
                // after every anchor has been placed.
                chartSheet.DrawingObjects = drawingObjects;

                book.Sheets.Add(chartSheet);
            }
            catch { }
        }
        
        /// <summary>
        /// Adds up to three patch sheets. An MBSA sheet is built when any mbsas row has a non-empty
        /// updatesOutput. A Windows Updates sheet is built when windowsUpdates has rows; failing
        /// that, a one-line "no missing patches" sheet is built when Windows computers exist. A
        /// macOS sheet is built when any Mac status was scanned. Each MBSA or Windows Updates sheet
        /// also sets _patchMbsaChart from its good, critical and non-critical totals, so when both
        /// are built the field holds the Windows Updates chart.
        /// </summary>
        public static void PatchSheets(Workbook book, AssessmentData data)
        {
            int mbsasCount = 0;
            int windowsUpdatesCount = 0;
            // The counts only decide which sheets to build; the rows themselves are fetched
            // afterward by the GetMbsa calls.
            data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref mbsasCount);
            data.db.GetCountFromTable("windowsUpdates", "", ref windowsUpdatesCount);

            if (mbsasCount > 0)
            {
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S409", "Patches (MBSA)"));

                int goodCount = 0;
                int criticalCount = 0;
                int noncriticalCount = 0;

                List<Msba> mbsaUpdatesOutput = data.GetMbsaUpdatesOutput();
                GetPatchSheet(sheet, mbsaUpdatesOutput, ref goodCount, ref criticalCount, ref noncriticalCount);

                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 50 });

                _patchMbsaChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S409", "Patches (MBSA)"),
                    new string[] { IL8NHelper._getstring(category, "S60", "Good"), IL8NHelper._getstring(category, "S64", "Critical"), IL8NHelper._getstring(category, "S55", "Non-Critical") },
                    new double[] { goodCount, criticalCount, noncriticalCount });

                book.Sheets.Add(sheet);
            }
            if (windowsUpdatesCount > 0)
            {
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S410", "Patches (Windows Updates)"));

                int goodCount = 0;
                int criticalCount = 0;
                int noncriticalCount = 0;

                List<Msba> mbsaUpdatesOutput = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);
                GetPatchSheet(sheet, mbsaUpdatesOutput, ref goodCount, ref criticalCount, ref noncriticalCount);

                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 50 });

                _patchMbsaChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S410", "Patches (Windows Updates)"),
                    new string[] { IL8NHelper._getstring(category, "S60", "Good"), IL8NHelper._getstring(category, "S64", "Critical"), IL8NHelper._getstring(category, "S55", "Non-Critical") },
                    new double[] { goodCount, criticalCount, noncriticalCount });

                book.Sheets.Add(sheet);
            }
            else if (data.GetWindowsComputersCount() > 0)
            {
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S410", "Patches (Windows Updates)"));

                // This branch writes a single localized message row with no header. The text comes
                // from the WindowsPatch category rather than this file's category.
                AddToSheet(ref sheet, 1, new string[] { IL8NHelper._getstring("WindowsPatch", "S20", "No missing patches detected.") }, _formatLeft);

                SetColumnWidths(ref sheet, new int[] { 1 }, new int[] { 41 });

                book.Sheets.Add(sheet);
            }

            // Only statuses with WasScanned true are kept. The query is deferred, so the filter
            // runs again each time it is enumerated, once by Any() and again inside
            // GetMacPatchSheet.
            IEnumerable<macos.MacPatchStatus> patchStatus = from s in data.GetMacPatchStatuses() where s.WasScanned == true select s;
            if (patchStatus.Any())
            {
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S681", "Patches (MacOS Update)")); 
                
                GetMacPatchSheet(sheet, patchStatus);

                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });

                book.Sheets.Add(sheet);
            }
        }
        /// <summary>
        /// Writes a header, then one row per scored issue of each Msba entry. Totals are added to
        /// the caller's ref counters, which are never reset here. A Score containing "failed"
        /// counts as non-critical when it also contains "non-critical" (for example "Check failed
        /// (non-critical)"), and otherwise as critical; any other score counts as good. Entries
        /// with no issues are skipped without advancing count. Issues with a null Score write no
        /// row and are not counted.
        /// </summary>
        public static void GetPatchSheet(Worksheet sheet, List<Msba> list, ref int good, ref int critical, ref int noncritical)
        {
            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S387", "Issue"),
                IL8NHelper._getstring(category, "S411", "Result"),
                IL8NHelper._getstring(category, "S386", "Assessment")},
                _formatHeader);
            int count = 0;
            foreach (Msba m in list)
            {
                if (m.IssueList.Count < 1)
                    continue;
                int rowA = row;
                bool red = false;
                bool yellow = false;

                foreach (MbsaIssue issue in m.IssueList)
                {
                    if (issue.Score == null)
                        continue;
                    CellFormat format = _formatLeft;
                    // Shading alternates per computer, not per row. Because count changes once per
                    // entry, all of one computer's rows share either the plain or the alternate
                    // base format.
                    if (count % 2 == 1)
                        format = _formatAlt;
                    string issueL = issue.Score.ToLower();
                    if (issueL.IndexOf("failed") > -1)
                    {
                        if (issueL.IndexOf("non-critical") > -1)
                        {
                            if (count % 2 == 1)
                                format = _formatAltRed;
                            else
                                format = _formatLeftRed;
                            noncritical += 1;
                            yellow = true;
                        }
                        else
                        {
                            if (count % 2 == 1)
                                format = _formatAltRedBold;
                            else
                                format = _formatLeftRedBold;
                            critical += 1;
                            red = true;
                        }
                    }
                    else
                        good += 1;
                    AddToSheet(ref sheet, row++, new string[] { m.Computer.ToUpper(), m.Ip, issue.Issue, issue.Score, issue.Result }, format);
                }
                // When at least one row was written, columns A and B are merged over the
                // computer's rows so that name and IP show once. The first row's A and B cells are
                // then reformatted from the worst result: bold red if any issue was critical, red
                // if any was non-critical, and plain otherwise.
                if ((row - rowA) > 0)
                {
                    int rowB = row - 1;
                    MergedCell mc1 = new MergedCell("A" + rowA.ToString() + ":A" + rowB.ToString());
                    sheet.MergedCells.Add(mc1);
                    MergedCell mc2 = new MergedCell("B" + rowA.ToString() + ":B" + rowB.ToString());
                    sheet.MergedCells.Add(mc2);

                    CellFormat format = _formatLeft;
                    if (red == true)
                    {
                        if (count % 2 == 1)
                            format = _formatAltRedBold;
                        else
                            format = _formatLeftRedBold;
                    }
                    else if (yellow == true)
                    {
                        if (count % 2 == 1)
                            format = _formatAltRed;
                        else
                            format = _formatLeftRed;
                    }
                    else
                    {
                        if (count % 2 == 1)
                            format = _formatAlt;
                        else
                            format = _formatLeft;
                    }
                    sheet[1, rowA].Format = format;
                    sheet[2, rowA].Format = format;
                }

                // count rises even when every issue had a null Score and no rows were written, so
                // shading still shifts for the next computer.
                count++;
            }
        }
        /// <summary>
        /// For each scanned Mac, writes a block of rows under a header. The block holds one row per
        /// missing patch, bold red for security patches and red otherwise, or a single no-updates
        /// row; columns A and B are left empty in these rows. The computer name and first IPv4
        /// address are then written into the block's first row, bold, and also red when anything is
        /// missing. A and B are merged down the block when it has more than one row.
        /// </summary>
        public static void GetMacPatchSheet(Worksheet sheet, IEnumerable<macos.MacPatchStatus> patchStatus)
        {
            int row = 1;

            string[] headerRow = new string[]
            {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S682", "Update Name"),
                IL8NHelper._getstring(category, "S386", "Assessment")
            };
            AddToSheet(ref sheet, row++, headerRow, _formatHeader);
            int count = 0;
            foreach (macos.MacPatchStatus status in patchStatus)
            {
                int rowA = row;

                // A Mac with no missing patches still gets one row, so every scanned Mac appears
                // in the sheet.
                if(!status.MissingPatches.Any())
                {
                    string[] noPatchRow = new string[] { "", "", IL8NHelper._getstring(category, "S683", "no updates"), IL8NHelper._getstring(category, "S684", "No updates missing")};
                    AddToSheet(ref sheet, row++, noPatchRow, count % 2 == 1 ? _formatLeft : _formatAlt);
                }
                else
                {
                    foreach (macos.MacPatch patch in status.MissingPatches)
                    {
                        string[] missingPatchRow = new string[] { "", "", patch.AppName, GetMacPatchAssessment(patch) };

                        CellFormat format;

                        if(count % 2 == 1)
                        {
                            format = (patch.IsSecurityPatch()) ? _formatLeftRedBold : _formatLeftRed;
                        }
                        else
                        {
                            format = (patch.IsSecurityPatch()) ? _formatAltRedBold : _formatAltRed;
                        }

                        AddToSheet(ref sheet, row++, missingPatchRow, format);
                    }
                }

                CellFormat summaryRowFormat;
                if (count % 2 == 1)
                {
                    summaryRowFormat = (status.MissingPatches.Any()) ? _formatLeftRedBold : _formatLeftBold;
                }
                else
                {
                    summaryRowFormat = (status.MissingPatches.Any()) ? _formatAltRedBold : _formatAltBold;
                }

                string[] computerSummaryRow = new string[] { status.ComputerName, status.FirstIpV4() };
                AddToSheet(ref sheet, rowA, computerSummaryRow, summaryRowFormat);

                // Unlike GetPatchSheet, this merge needs more than one row, because a one-row
                // block has nothing to merge.
                if (row - rowA > 1)
                {
                    int rowB = row - 1;
                    MergedCell mc1 = new MergedCell("A" + rowA.ToString() + ":A" + rowB.ToString());
                    sheet.MergedCells.Add(mc1);
                    MergedCell mc2 = new MergedCell("B" + rowA.ToString() + ":B" + rowB.ToString());
                    sheet.MergedCells.Add(mc2);
                }

                count++;
            }
        }

        /// <summary>
        /// Each missing patch is its own row, so the assessment text always speaks of one update.
        /// It reads as critical when IsSecurityPatch is true.
        /// </summary>
        private static string GetMacPatchAssessment(macos.MacPatch patch)
        {
            if(patch.IsSecurityPatch())
            {
                return IL8NHelper._getstring(category, "S685", "1 critical update missing.");
            }
            else
            {
                return IL8NHelper._getstring(category, "S686", "1 update missing.");
            }
        }

        /// <summary>
        /// Emits one license-key sheet per domain that has at least one computer. When the domain
        /// query returns nothing, it falls back to GetProductSerialKeysNoDomain. The "No Domain"
        /// group is skipped in the loop and emitted last under a localized name, even with an empty
        /// list, so it follows the sorted domain sheets wherever its key would sort. When the
        /// domains table is empty, every sheet title uses ENDPOINTS_TITLE instead.
        /// </summary>
        public static void AddProductSerialKeySection(Workbook book, AssessmentData data, List<SqlDomain> domains)
        {
            SortedDictionary<string, List<SqlComputer>> sd = data.GetProductSerialKeys();
            if (sd.Count == 0)
            {
                sd = data.GetProductSerialKeysNoDomain(domains);
            }

            foreach (KeyValuePair<string, List<SqlComputer>> item in sd)
            {
                string domainName = item.Key;
                if (domainName == "No Domain")
                    continue;
                List<SqlComputer> list = item.Value;
                if (list.Count > 0)
                {
                    string name = domainName.ToUpper();
                    if (DomainsTableIsEmptyAndAssessmentDataNotNull(data))
                    {
                        name = ENDPOINTS_TITLE;
                    }
                    ProductSerialKeys(book, name, list);
                }
            }
            if (sd.ContainsKey("No Domain"))
            {
                string name = IL8NHelper._getstring(category, "S170", "No Domain");
                if(DomainsTableIsEmptyAndAssessmentDataNotNull(data))
                {
                    name = ENDPOINTS_TITLE;
                }
                ProductSerialKeys(book, name, sd["No Domain"]);
            }
        }
        /// <summary>
        /// Sorts the list in place with SqlComputerComparer, which changes the caller's list order.
        /// Each computer gets one row per product key, with its name only on the first row and
        /// column A merged across that computer's rows. At most GetMaxRows(list.Count) computers
        /// are written, because num counts computers, not rows.
        /// </summary>
        public static void ProductSerialKeys(Workbook book, string domainName, List<SqlComputer> list)
        {
            SqlComputerComparer comparer = new SqlComputerComparer();
            list.Sort(comparer);

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring("Report Excel", "S221", "License Keys") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[]{
                IL8NHelper._getstring("Report Excel", "S91", "Computer Name"),
                IL8NHelper._getstring("Report Excel", "S222", "Application Name"),
                IL8NHelper._getstring("Report Excel", "S223", "License Key")}, 
                _formatHeader);

            int maxRows = GetMaxRows(list.Count);

            int num = 0;
            int count = 0;
            while (count < list.Count)
            {
                num++;
                if (num > maxRows)
                    break;
                SqlComputer computer = list[count];
                CellFormat c;
                if (count % 2 == 1) c = _formatAlt;
                else c = _formatLeft;
                int prodRows = computer.productSerialKeys.Count;
                int first = row;
                for (int i = 0; i < computer.productSerialKeys.Count; i++)
                {
                    ProductSerialKey prod = computer.productSerialKeys[i];
                    string name = "";
                    if (i == 0) name = computer.name;
                    // The merge is added on the last key's row. With three keys starting at row 5
                    // the range is A5:A7, and a single key gives A5:A5. A computer with no keys
                    // writes no rows and adds no merge.
                    if (i == (prodRows - 1))
                    {
                        MergedCell mc1 = new MergedCell("A" + first.ToString() + ":A" + row.ToString());
                        sheet.MergedCells.Add(mc1);
                    }
                    string ser = prod.serial;
                    // A non-empty key is appended in parentheses, so serial S with key K shows as
                    // "S (K)".
                    if (prod.key != "") ser = ser + " (" + prod.key + ")";
                    AddToSheet(ref sheet, row++, new string[] { name, prod.productName, ser }, c);
                }
                SetCellVerticalAlignment(ref sheet, 1, row, 1, VerticalAlignment.Top);
                count++;
            }
            
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 40, 70 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds one row per terminal-service session for each computer returned as a name-to-id
        /// map. When no such computers exist, no sheet is made.
        /// </summary>
        public static void LoginSessions(Workbook book, AssessmentData data)
        {
            Dictionary<string, int> computerNames = data.GetComputersWithTerminalServiceUsers();
            if (computerNames.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S412", "Login Sessions"));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[]{
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S413", "Session ID"),
                IL8NHelper._getstring(category, "S173", "Username"),
                IL8NHelper._getstring(category, "S414", "Login Domain"),
                IL8NHelper._getstring(category, "S415", "Connection State"),
                IL8NHelper._getstring(category, "S416", "Station Name"),
                IL8NHelper._getstring(category, "S417", "Protocol Type"),
                IL8NHelper._getstring(category, "S418", "Remote Address") },
                 _formatHeader);
            foreach (KeyValuePair<string, int> item in computerNames)
            {
                DataTable table = new DataTable();
                // The id is an int, so concatenating it into the SQL text inserts only digits.
                // Sessions are ordered by sessionId using SQLite's NOCASE collation.
                data.db.GetDataTable("select * from terminalServiceUsers where computerId = " + item.Value.ToString() + " order by sessionId COLLATE NOCASE", ref table);
                foreach (DataRow dr in table.Rows)
                {
                    string sessionId = SQLiteDatabase.GetStringFromDataRow(dr, "sessionId");
                    string userName = SQLiteDatabase.GetStringFromDataRow(dr, "userName");
                    string domainName = SQLiteDatabase.GetStringFromDataRow(dr, "domainName");
                    string connectState = SQLiteDatabase.GetStringFromDataRow(dr, "connectState");
                    string stationName = SQLiteDatabase.GetStringFromDataRow(dr, "stationName");
                    string protocolType = SQLiteDatabase.GetStringFromDataRow(dr, "protocolType");
                    string remoteAddress = SQLiteDatabase.GetStringFromDataRow(dr, "remoteAddress");
                    // Removes every "WTS" occurrence, so a stored state such as WTSActive shows as
                    // Active.
                    connectState = connectState.Replace("WTS", "");

                    AddToSheet(ref sheet, row++, new string[] { item.Key, sessionId, userName, domainName, connectState, stationName, protocolType, remoteAddress },
                        new CellFormat[] { _formatLeft, _formatLeft, _formatLeft, _formatLeft, _formatLeft, _formatLeft, _formatLeft, _formatLeft });
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new int[] { 30, 10, 30, 30, 20, 20, 20, 20 });
            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Lists server features for each computer of the domain, in the key order of the sorted
        /// computer dictionary. Computers with no entry in the feature dictionary are skipped. The
        /// sheet is added only when at least one feature row was written, so a domain with
        /// computers but no features gets no sheet.
        /// </summary>
        public static void WindowsServerFeatures(Workbook book, AssessmentData data, SqlDomain domain)
        {
            bool added = false;

            SortedDictionary<string, Computer> computers = data.GetSortedComputersDataForDomainWithCache(domain.id);

            if (computers.Count < 1)
                return;
            
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S419", "Server Features") 
                + "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));

            int row = 1;
            AddToSheet(ref sheet, row++, new string[]{
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S420", "Feature"),
                IL8NHelper._getstring(category, "S421", "Feature ID"),
                IL8NHelper._getstring(category, "S422", "Parent ID")}, 
                _formatHeader);

            // Features for all computers are loaded in one call into a dictionary keyed by
            // computer Id, then looked up per computer.
            Dictionary<int, List<Feature>> allFeatures = data.GetServerFeaturesForComputerIdDict();

            foreach (Computer computer in computers.Values)
            {
                if (!allFeatures.ContainsKey(computer.Id))
                    continue;
                foreach (Feature feature in allFeatures[computer.Id])
                {
                    AddToSheet(ref sheet, row++, new string[] { computer.Name, feature.Name, feature.FeatureId, feature.ParentId },
                        new CellFormat[] { _formatLeft, _formatLeft, _formatRight, _formatRight });
                    added = true;
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 60, 12, 12 });

            if (added == true)
                book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Uses the same layout as WindowsServerFeatures, but for optional features. Computers are
        /// ordered by Id here, and the sheet is added whenever the domain has computers, even if
        /// only the header row was written.
        /// </summary>
        public static void WindowsOptionalFeatures(Workbook book, AssessmentData data, SqlDomain domain)
        {
            SortedDictionary<string, Computer> computers = data.GetSortedComputersDataForDomainWithCache(domain.id);

            if (computers.Count < 1)
                return;

            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S423", "Optional Features") + 
                "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[]{
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S420", "Feature"),
                IL8NHelper._getstring(category, "S424", "Caption")}, 
                _formatHeader);

            Dictionary<int, List<Feature>> allFeatures = data.GetOptionalFeaturesForComputerIdDict();

            foreach (Computer computer in (from c in computers.Values orderby c.Id select c))
            {
                if (!allFeatures.ContainsKey(computer.Id))
                    continue;
                foreach (Feature feature in allFeatures[computer.Id])
                {
                    AddToSheet(ref sheet, row++, new string[] { computer.Name, feature.Name, feature.Caption },
                        new CellFormat[] { _formatLeft, _formatLeft, _formatLeft });
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 60, 80 });

            book.Sheets.Add(sheet);
        }
    }
}
