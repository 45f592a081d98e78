/*
 * Builds the asset-inventory workbook worksheets for startup programs, group policies and their
 * links, VMware hosts and guests, macOS and Linux databases, Linux mail servers, and local
 * accounts. Each method creates a sheet with CreateWorksheet, writes localized header rows through
 * IL8NHelper, appends data rows with AddToSheet using a 1-based row counter it advances itself,
 * sets column widths, and adds the sheet to the workbook as its final step. Several methods return
 * before that step when their query yields nothing, so no empty sheet is added. The Add...Section
 * methods split data by domain and handle the "No Domain" group after all named domains, so its
 * sheet comes last. The static formats and the category field used for string lookup are shared
 * with the rest of the partial class.
 */
#define NEW_AD_FOREST_TRUSTS

using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawings;
using Independentsoft.Office.Spreadsheet.Styles;
using Microsoft.Win32;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.macos;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        /// <summary>
        /// Adds one sheet listing startup entries for computers in the given domain, one row per
        /// grouped startup record. No sheet is added when the domain has no startup data.
        /// </summary>
        public static void WindowsStartupPrograms(Workbook book, AssessmentData data, SqlDomain domain)
        {
            DataTable startupProgramsTable = new DataTable();
            // Grouping by computer and startup id with min() collapses any duplicate joined rows
            // into one row per startup record. Rows are ordered by computer name, ignoring case,
            // and then by startup item, which fixes the order the sheet rows appear in.
            data.db.GetDataTable($@"select a.computerId , a.id, 
                                           min(b.name) as cname, min(a.startupItem) as startupIt, 
                                           min(a.manufacturer) as manf, 
                                           min(a.command) as cmd,min(a.location) as loc
                                   from startupPrograms as a 
                                   join computers as b on (a.computerId = b.id) 
                                   where b.domainId = {domain.id}
                                   group by a.computerId, a.id
                                   order by cname COLLATE NOCASE, startupItem", ref startupProgramsTable);

            // Returning here, before the sheet is created, keeps an empty sheet out of the
            // workbook.
            if (startupProgramsTable.Rows.Count < 1)
                return; // no startup startupPrograms table

            // The sheet title is the localized label followed by the value chosen by the helper
            // for this data and domain.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S425", "Startup Programs") +
                        "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8NHelper._getstring(category, "S426", "Startup Item"),
                IL8NHelper._getstring(category, "S427", "Manufacturer"),
                IL8NHelper._getstring(category, "S428", "Command"),
                IL8NHelper._getstring(category, "S429", "Registry Location"),
            }, _formatHeader);

            int rowCount = 0;
            foreach (DataRow dataRow in startupProgramsTable.Rows)
            {
                // The computer id drives the per-computer check below, and the name fills the
                // first column.
                int id = SQLiteDatabase.GetIntFromDataRow(dataRow, "computerId");
                string name = SQLiteDatabase.GetStringFromDataRow(dataRow, "cname");

                var itemTable = new DataTable();
                // This second query fetches every startup row for the same computer, but only its
                // row count is used, to skip computers with none; the values written come from the
                // grouped row.
                string sql = data.db.GetDataTable("select * from startupPrograms where computerId = " + id.ToString() + " order by startupItem", ref itemTable);

                if (itemTable.Rows.Count < 1)
                    continue; // no startup startupPrograms table

                string startupItem = SQLiteDatabase.GetStringFromDataRow(dataRow, "startupIt");
                string manufacturer = SQLiteDatabase.GetStringFromDataRow(dataRow, "manf");
                string command = SQLiteDatabase.GetStringFromDataRow(dataRow, "cmd");
                string location = SQLiteDatabase.GetStringFromDataRow(dataRow, "loc");

                // All five columns use the same left format, so this sheet has no alternating
                // shading.
                AddToSheet(ref sheet, row++, new string[] {
                    name,
                    startupItem,
                    manufacturer,
                    command,
                    location,
                }, new CellFormat[] { _formatLeft, _formatLeft, _formatLeft, _formatLeft, _formatLeft});

                rowCount++;
            }
            // Widths are given per 1-based column index, with Command and Registry Location the
            // widest because those values tend to be long paths.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 40, 40, 80, 80});
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds one sheet for the domain's group policies, with the policy columns A to E on the
        /// left and one row per link in columns F to I. A policy with several links spans several
        /// rows, and its policy cells are merged vertically across them.
        /// </summary>
        public static void GroupPolicies(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            /* Social Engineering Table Updates
             * Be sure to include a row in these two datatables:
             * groupPolicyLinks
             * groupPolicies
             */

            List<SqlGroupPolicy> groupPolicies = data.GetSqlGroupPolicies(domain.id);

            // With no policies the method returns before creating a sheet.
            if (groupPolicies.Count == 0)
                return; // no group policies table

            Worksheet sheet;
            sheet = CreateWorksheet(IL8NHelper._getstring(category, "S441", "Group Policies") +
                        "-" + Utility.GetComputerShortName(domain.name));

            int row = 1;
            // Only the first nine entries are set, one per column A to I. The entry at index 4,
            // column E (Status), uses a thick variant, which draws the border between the policy
            // columns and the link columns.
            CellFormat[] cellFormat = new CellFormat[11];
            for (int i = 0; i < 9; i++) cellFormat[i] = _formatHeader;
            cellFormat[4] = _formatHeaderThick;
            // The first header row holds the section titles "Group Policies" in A and "Links" in
            // F, with blanks between; the merges below stretch them over A1:E1 and F1:I1.
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S441", "Group Policies"),"","","","",IL8NHelper._getstring(category, "S451", "Links")
            }, cellFormat);
            // The second header row names each of the nine columns and reuses the same format
            // array.
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S431", "Policy Name"),
                IL8NHelper._getstring(category, "S432", "Distinguished Name"),
                IL8NHelper._getstring(category, "S433", "When Created"),
                IL8NHelper._getstring(category, "S434", "When Changed"),
                IL8NHelper._getstring(category, "S209", "Status"),
                IL8NHelper._getstring(category, "S369", "Location"),
                IL8NHelper._getstring(category, "S452", "Enforced"),
                IL8NHelper._getstring(category, "S13", "Enabled"),
                IL8NHelper._getstring(category, "S453", "Path")
            }, cellFormat);

            MergedCell mergedCell;
            mergedCell = new MergedCell("A1:E1");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("F1:I1");
            sheet.MergedCells.Add(mergedCell);

            // Starting the counter at 1 makes the first policy take the alternate format, because
            // 1 % 2 == 1. The counter advances once per policy, so every link row of one policy
            // shares the same shading.
            int rowCount = 1;
            foreach (SqlGroupPolicy policy in groupPolicies)
            {
                // The shared format array is overwritten in place for each policy, always keeping
                // the thick variant at index 4 so the column-E border continues down the sheet.
                if (rowCount++ % 2 == 1)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        cellFormat[i] = _formatAlt;
                    }
                    cellFormat[4] = _formatAltThick;
                }
                else
                {
                    for (int i = 0; i < 9; i++)
                    {
                        cellFormat[i] = _formatLeft;
                    }
                    cellFormat[4] = _formatLeftThick;
                }
                // A policy with no links gets a single row containing only the five policy
                // columns, and no merge is needed.
                if (policy.links.Count < 1)
                {
                    AddToSheet(ref sheet, row++, new string[] {
                                policy.displayName,
                                policy.distinguishedname,
                                policy.whenCreated,
                                policy.whenChanged,
                                policy.status }, cellFormat);
                    continue;
                }

                // get first record
                SqlGroupPolicyLink gpLink = policy.links[0];
                // Link flags are written as the literal strings "Yes" and "No".
                string enforce = "No";
                string enable = "No";
                if (gpLink.enabled) enable = "Yes";
                if (gpLink.enforced) enforce = "Yes";

                // The policy's first row is remembered so the policy cells can be merged downward
                // once its extra link rows are written.
                int firstRow = row;

                // The first link shares its row with the policy details.
                AddToSheet(ref sheet, row++, new string[] {
                            policy.displayName,
                            policy.distinguishedname,
                            policy.whenCreated,
                            policy.whenChanged,
                            policy.status,
                            gpLink.location,
                            enforce, enable,
                            gpLink.path }, cellFormat);

                // Each further link gets its own row with the five policy columns left blank. An
                // exception on a link is caught, so the remaining links and policies are still
                // written.
                for (int i = 1; i < policy.links.Count; i++)
                {
                    try
                    {
                        gpLink = policy.links[i];
                        enforce = "No";
                        enable = "No";
                        if (gpLink.enabled) enable = "Yes";
                        if (gpLink.enforced) enforce = "Yes";

                        AddToSheet(ref sheet, row++, new string[] {
                                    "",
                                    "",
                                    "",
                                    "",
                                    "",
                                    gpLink.location,
                                    enforce,
                                    enable,
                                    gpLink.path }, cellFormat);
                    }
                    catch { }
                }

                // The merge runs from firstRow for links.Count rows. For example, a policy with 3
                // links starting at row 5 gets A5:A7 through E5:E7.
                if (policy.links.Count > 1)
                {
                    string d;
                    // The loop steps through the character codes 'A' to 'E' to build each column
                    // letter.
                    for (int i = 'A'; i <= 'E'; i++)
                    {
                        d = ((char)i).ToString();
                        mergedCell = new MergedCell(d + firstRow.ToString() + ":" + d + (firstRow + policy.links.Count - 1).ToString());
                        sheet.MergedCells.Add(mergedCell);
                    }
                }
            }

            // Widths are set for all nine columns, with the distinguished name and link path the
            // widest.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new int[] { 60, 100, 25, 25, 20, 30, 10, 10, 100 });
            book.Sheets.Add(sheet);

        }

        /// <summary>
        /// Writes one VMware sheet per domain that has servers, taking domains in the sorted
        /// dictionary's key order. Nothing is written when there is no VMware data.
        /// </summary>
        public static void AddVMwareServersSection(Workbook book, AssessmentData data)
        {

            if (!data.HaveVMwareData())
                return;

            SortedDictionary<string, List<SqlVMwareServer>> vmwareServers = data.GetVMwareServers();

            foreach (KeyValuePair<string, List<SqlVMwareServer>> domainServers in vmwareServers)
            {
                string domainName = domainServers.Key;
                // The "No Domain" key is matched literally here and handled after the loop, so its
                // sheet is always added after every named domain.
                if ("No Domain" == domainName)
                    continue; // domain name will be "No Domain" so move on to do this one last

                List<SqlVMwareServer> serverList = domainServers.Value;

                // Domains with an empty server list get no sheet.
                if (serverList.Count > 0)
                {
                    VMwareServers(book, domainName, serverList);
                }
            }
            // The dictionary is still read through the literal "No Domain" key, while the sheet
            // title uses the localized text for that name.
            if (vmwareServers.ContainsKey("No Domain"))
            {
                // domain name will be "No Domain" so move on to do this one last
                VMwareServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), vmwareServers["No Domain"]);
            }
        }

        /// <summary>
        /// Writes one sheet for a domain with one block of rows per host and one row per guest. The
        /// host column is merged down across each host's guest rows.
        /// </summary>
        public static void VMwareServers(Workbook book, string domainName, List<SqlVMwareServer> list)
        {
            // The domain name is used as given in the title, without the shortening the other
            // sheets apply.
            Worksheet sheet = CreateWorksheet(
        "VMware-" + domainName);
            int row = 1;

            // The first header row has "Host" in A and the guest section title in B. The merges
            // below span A1:A2 and B1:E1, so "Host" covers both header rows.
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S357", "Host"),
                IL8NHelper._getstring(category, "S436", "VMware Guest Information"),
            }, _formatHeader);

            AddToSheet(ref sheet, row++, new string[] {
                "",
                IL8NHelper._getstring(category, "S359", "Name"),
                IL8NHelper._getstring(category, "S360", "State"),
                IL8NHelper._getstring(category, "S165", "Operating System"),
                IL8NHelper._getstring(category, "S361", "Notes"),
            }, _formatHeader);

            MergedCell mergedCell;
            mergedCell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(mergedCell);
            mergedCell = new MergedCell("B1:E1");
            sheet.MergedCells.Add(mergedCell);

            SqlVMwareServerComparer comparer = new SqlVMwareServerComparer();
            // Sorting changes the order of the caller's list in place before any rows are written.
            list.Sort(comparer);
            for (int i = 0; i < list.Count; i++)
            {
                SqlVMwareServer v = list[i];
                int rowCount = GetMaxRows(v.vmwareGuestRows.Count);

                /* Social Engineering Table Updates
                    * Be sure to update all cells for any datatables that are used.
                    * vmwareServers
                    * vmwareGuests
                    * These final 3 tables have been merged into 1, so include them all in one row:
                    * vmwareGuestProperties
                    * instanceProperties
                    * agentInstanceProperties
                    * 
                    */

                int rows = v.vmwareGuestRows.Count;
                // The host's first data row is kept so the merge of column A can start there.
                int firstRow = row;

                // A host without guests still gets one row, holding the literal text "No VMs
                // detected" and empty guest details.
                if (v.vmwareGuestRows.Count == 0)
                {
                    string guestName = "No VMs detected";
                    string os = "";
                    string notes = "";
                    string state = "";

                    CellFormat format = _formatLeft;
                    // Shading depends on the host index i, not on the row, so all guest rows of
                    // one host alternate together as one block.
                    if (i % 2 == 1)
                        format = _formatAlt;
                    string hostName = v.name;
                    AddToSheet(ref sheet, row++, new string[] {
                        hostName, guestName, state, os, notes,
                    }, format);
                }
                else
                {
                    for (int j = 0; j < v.vmwareGuestRows.Count; j++)
                    {
                        DataRow vmwareGuest = v.vmwareGuestRows[j];
                        string guestName = SQLiteDatabase.GetStringFromDataRow(vmwareGuest, "name");
                        string os = SQLiteDatabase.GetStringFromDataRow(vmwareGuest, "operatingSystem");
                        string notes = SQLiteDatabase.GetStringFromDataRow(vmwareGuest, "notes");
                        string state = SQLiteDatabase.GetStringFromDataRow(vmwareGuest, "state");

                        CellFormat format = _formatLeft;
                        if (i % 2 == 1)
                            format = _formatAlt;

                        // only put this on the first one
                        string hostName = "";
                        // The host name, plus the version on a new line in parentheses when a
                        // version is present, goes only on the first guest row. The later rows are
                        // covered by the column-A merge.
                        if (j == 0)
                        {
                            hostName = v.name;
                            if (v.version != "")
                            {
                                hostName += "\n(" + v.version + ")";
                            }
                        }

                        // On the last guest, row is already firstRow + rows - 1, so the merge
                        // covers exactly this host's rows. For example, 4 guests starting at row 3
                        // give A3:A6, and a single guest gives a one-cell range.
                        if (j == rows - 1)
                        {
                            // last new VM on this host so combine cells from remaining hosts for merging
                            mergedCell = new MergedCell("A" + firstRow.ToString() + ":A" + row.ToString());
                            sheet.MergedCells.Add(mergedCell);
                        }

                        // The row counter is not advanced in this call, because the alignment step
                        // below must still address this same row.
                        AddToSheet(ref sheet, row, new string[] {
                            hostName, guestName, state, os, notes,
                        }, format);

                        if (j == 0)
                        {
                            // reconfigure the hostname to align top
                            var cell = sheet.Rows[row - 1].Cells[0];
                            cell.Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
                        }
                        // The counter advances only after the row and its alignment are finished.
                        row++;
                    }
                }
            }

            // Widths are set for five columns, with Notes the widest.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 40, 25, 15, 40, 70});
            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes one macOS database sheet per domain, taking domains in ascending key order and
        /// the "No Domain" group last.
        /// </summary>
        public static void AddMacOsDatabasesSection(Workbook book, AssessmentData data)
        {
            var databasesByDomain = data.GetMacDatabasesByDomain();

            foreach (var domainDatabases in databasesByDomain.OrderBy(kvp => kvp.Key))
            {
                string domainName = domainDatabases.Key;
                // Skipped here and handled after the loop, so the "No Domain" sheet always comes
                // after the named domains.
                if ("No Domain" == domainName)
                    continue; // domain name will be "No Domain" so move on to do this one last

                var databaseList = domainDatabases.Value;
                // Domains with no databases get no sheet.
                if (databaseList.Count > 0)
                    MacOsDatabaseServers(book, domainName, databaseList);
            }

            // The lookup uses the literal key, while the sheet title receives the localized "No
            // Domain" text.
            if (databasesByDomain.ContainsKey("No Domain"))
            {
                // domain name will be "No Domain" so move on to do this one last
                MacOsDatabaseServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), databasesByDomain["No Domain"]);
            }
        }

        /// <summary>
        /// Writes a four-column sheet of macOS databases, sorted by the IP comparer, with one row
        /// per database.
        /// </summary>
        public static void MacOsDatabaseServers(Workbook book, string domainName, List<MacDatabase> macDatabases)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category,
                "S671", "MacOS Databases") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;

            string[] headerNames = new string[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S353", "Server Name"),
                IL8NHelper._getstring(category, "S672", "Database Name"),
                IL8NHelper._getstring(category, "S518", "Version")
            };
            AddToSheet(ref sheet, row++, headerNames, _formatHeader);

            MacDatabaseIpComparer comparer = new MacDatabaseIpComparer();
            // Sorting changes the order of the caller's list in place.
            macDatabases.Sort(comparer);

            for (int i = 0; i < macDatabases.Count; i++)
                {
                var db = macDatabases[i];
                // Shading alternates per row, starting with the plain left format on the first
                // data row.
                CellFormat format = (i % 2 == 0) ? _formatLeft : _formatAlt;
                // The computer name is shortened and upper-cased, so server names read
                // consistently in this column.
                string serverName = Utility.GetComputerShortName(db.ComputerName).ToUpper();

                string[] values = new string[]
                {
                db.IpAddress,
                serverName,
                db.Name,
                db.Version
                };

                AddToSheet(ref sheet, row++, values, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 40, 40 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one Linux database sheet per domain in ascending key order, with the "No Domain"
        /// group last and domains with empty lists skipped.
        /// </summary>
        public static void AddLinuxDatabasesSection(Workbook book, AssessmentData data)
        {
            var databasesByDomain = data.GetLinuxDatabasesByDomain();

            foreach (var domainDatabases in databasesByDomain.OrderBy(kvp => kvp.Key))
            {
                string domainName = domainDatabases.Key;
                if ("No Domain" == domainName)
                    continue; // domain name will be "No Domain" so move on to do this one last

                var databaseList = domainDatabases.Value;
                if (databaseList.Count > 0)
                    LinuxDatabaseServers(book, domainName, databaseList);
            }

            // The dictionary is read by the literal key, while the sheet title uses the localized
            // name.
            if (databasesByDomain.ContainsKey("No Domain"))
            {
                // domain name will be "No Domain" so move on to do this one last
                LinuxDatabaseServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), databasesByDomain["No Domain"]);
            }
        }

        /// <summary>
        /// Writes a Linux database sheet laid out the same way as the macOS one: rows sorted by the
        /// IP comparer, alternating shading, and upper-cased short server names.
        /// </summary>
        public static void LinuxDatabaseServers(Workbook book, string domainName, List<LinuxDatabase> LinuxDatabases)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category,
                "S688010", "Linux Databases") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;

            string[] headerNames = new string[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S353", "Server Name"),
                IL8NHelper._getstring(category, "S672", "Database Name"),
                IL8NHelper._getstring(category, "S518", "Version")
            };
            AddToSheet(ref sheet, row++, headerNames, _formatHeader);

            LinuxDatabaseIpComparer comparer = new LinuxDatabaseIpComparer();
            // The sort reorders the caller's list in place.
            LinuxDatabases.Sort(comparer);

            for (int i = 0; i < LinuxDatabases.Count; i++)
            {
                var db = LinuxDatabases[i];
                CellFormat format = (i % 2 == 0) ? _formatLeft : _formatAlt;
                string serverName = Utility.GetComputerShortName(db.ComputerName).ToUpper();

                string[] values = new string[]
                {
                db.IpAddress,
                serverName,
                db.DatabaseName,
                db.Version
                };

                AddToSheet(ref sheet, row++, values, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 40, 40 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one Linux mail server sheet per domain in ascending key order, with the "No
        /// Domain" group last and domains with empty lists skipped.
        /// </summary>
        public static void AddLinuxMailServersSection(Workbook book, AssessmentData data)
        {
            var databasesByDomain = data.GetLinuxMailServersByDomain();

            foreach (var domainDatabases in databasesByDomain.OrderBy(kvp => kvp.Key))
            {
                string domainName = domainDatabases.Key;
                if ("No Domain" == domainName)
                    continue; // domain name will be "No Domain" so move on to do this one last

                var databaseList = domainDatabases.Value;
                if (databaseList.Count > 0)
                    LinuxMailServers(book, domainName, databaseList);
            }

            // The literal key selects the data, and the localized text becomes part of the sheet
            // title.
            if (databasesByDomain.ContainsKey("No Domain"))
            {
                // domain name will be "No Domain" so move on to do this one last
                LinuxMailServers(book, IL8NHelper._getstring(category, "S170", "No Domain"), databasesByDomain["No Domain"]);
            }
        }

        /// <summary>
        /// Writes one row per mail server. Unlike the database sheets, no sort is applied, so rows
        /// keep the order of the list passed in.
        /// </summary>
        public static void LinuxMailServers(Workbook book, string domainName, List<LinuxMailServer> LinuxMailServers)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category,
                "S688011", "Linux Mail Servers") + "-" + Utility.GetComputerShortName(domainName));
            int row = 1;

            string[] headerNames = new string[]
            {
                IL8NHelper._getstring(category, "S154", "IP Address"),
                IL8NHelper._getstring(category, "S353", "Server Name"),
                IL8NHelper._getstring(category, "S688012", "Mail Server Name"),
                IL8NHelper._getstring(category, "S688013", "Is Active")
            };
            AddToSheet(ref sheet, row++, headerNames, _formatHeader);

            for (int i = 0; i < LinuxMailServers.Count; i++)
            {
                var server = LinuxMailServers[i];
                CellFormat format = (i % 2 == 0) ? _formatLeft : _formatAlt;
                string serverName = Utility.GetComputerShortName(server.ComputerName).ToUpper();

                string[] values = new string[]
                {
                server.IpAddress,
                serverName,
                server.MailServerName,
                TechnicalAssessment.GetYesNoStringFromBoolean(server.IsActive)
                };

                AddToSheet(ref sheet, row++, values, format);
            }

            // The four columns get the same widths as the database sheets.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 40, 40 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds a sheet of local accounts grouped by computer, with the computer name cell merged
        /// down across that computer's accounts. When the domain has no local accounts, the method
        /// returns before the sheet is added to the workbook.
        /// </summary>
        internal static void LocalAccounts(Workbook book, AssessmentData data, SqlDomain domain, IReportStyle reportStyle)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S442", "Local Accounts") +
                    "-" + IfDomainsTableIsEmptyGetEndpointsTitleElseGetDomainNameAndThenTruncate(data, domain));
            int row = 1;

            // create our dict by computer of local objects
            var accounts = new Dictionary<string, List<LocalAccount>>();
            var localAccountList = data.GetLocalAccountsForDomainWithComputers(domain.id);

            /* Social Engineering Table Updates
             * Be sure to include a new column in these database tables and code for retrieving:
             * LocalGroups
             */

            int localCount = 0;
            // Accounts are grouped by computer name, keeping their order within each computer. The
            // first account for a name creates that name's list.
            foreach (LocalAccount localAccount in localAccountList)
            {
                if (!accounts.Keys.Contains(localAccount.ComputerName))
                    accounts.Add(localAccount.ComputerName, new List<LocalAccount> { localAccount });
                else
                    accounts[localAccount.ComputerName].Add(localAccount);
                localCount++;
            }

            // The sheet was already created above, but this return leaves it out of the workbook
            // when no accounts were grouped.
            if (accounts.Count == 0)
                return;

            AddToSheet(ref sheet, row++, new string[] {
                        IL8NHelper._getstring(category, "S162", "Computer Name"),
                        IL8NHelper._getstring(category, "S443", "Account Name"),
                        IL8NHelper._getstring(category, "S16", "Disabled"),
                        IL8NHelper._getstring(category, "S444", "Lockout"),
                        IL8NHelper._getstring(category, "S445", "Account Type"),
                        IL8NHelper._getstring(category, "S446", "Password Changeable"),
                        IL8NHelper._getstring(category, "S447", "Password Expire"),
                        IL8NHelper._getstring(category, "S448", "Password Required"),
                        IL8NHelper._getstring(category, "S450", "Last Logon"),
                        IL8NHelper._getstring(category, "S449", "Groups")
            }, _formatHeader);

            // This counter advances once per computer, so shading alternates by computer block
            // rather than by row.
            int rowCount = 0;

            foreach (KeyValuePair<string, List<LocalAccount>> computerAccounts in accounts)
            {
                string computerName = computerAccounts.Key;
                int accountCount = 0;
                int accounts_cnt = computerAccounts.Value.Count;
                int firstRow = row;

                foreach (LocalAccount account in computerAccounts.Value)
                {
                    string name = account.Name;
                    bool disabled = account.Disabled;
                    bool lockout = account.Lockout;
                    string accountType = account.AccountType;
                    bool passwordChangeable = account.PasswordChangeable;
                    bool passwordExpires = account.PasswordExpires;
                    bool passwordRequired = account.PasswordRequired;
                    DateTime lastLogon = account.LastLogon;
                    string groups = account.Groups;

                    CellFormat format = _formatLeft;
                    if (rowCount % 2 == 1)
                        format = _formatAlt;
                    string computerDisplayName = "";
                    // Only the first account row carries the computer name, because the merge
                    // below covers the rows under it.
                    if (accountCount == 0)
                    {
                        // only put this on the first one
                        computerDisplayName = computerName;
                    }

                    // On the last account, row is already firstRow + accounts_cnt - 1. For
                    // example, 3 accounts starting at row 2 give the merge A2:A4.
                    if (accountCount == accounts_cnt - 1)
                    {
                        // last new account on this computer so combine cells from remaining computers for merging
                        MergedCell mergedCell = new MergedCell("A" + firstRow.ToString() + ":A" + row.ToString());
                        sheet.MergedCells.Add(mergedCell);
                    }

                    // Last logon is converted to text and passed to the shared date helper. An
                    // empty result is shown as the localized "<never>" text.
                    string computerLastLogon = AssessmentData.GetDateStringOrNever(lastLogon.ToString());
                    if (computerLastLogon == "")
                    {
                        computerLastLogon = IL8NHelper._getstring(category, "S178", "<never>");
                    }

                    // Boolean flags are written with bool.ToString(), so cells read "True" or
                    // "False" rather than localized words.
                    AddToSheet(ref sheet, row, new string[] {
                    computerDisplayName, name, disabled.ToString(), lockout.ToString(),
                    accountType, passwordChangeable.ToString(), passwordExpires.ToString(),
                    passwordRequired.ToString(), computerLastLogon, groups
                }, format);

                    if (accountCount == 0)
                    {
                        // reconfigure the hostname to align top
                        var cell = sheet.Rows[row - 1].Cells[0];
                        cell.Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
                    }
                    row++;
                    accountCount++;
                }
                rowCount++;
            }
            // Widths are set for all ten columns.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 40, 25, 15, 40, 70, 25, 15, 25, 15, 15});
            book.Sheets.Add(sheet);
        }
    }
}
