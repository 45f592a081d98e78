/*
 * Builds per-asset Word report sections for Linux computers (firewall, database, web, mail and NFS
 * shares) and for network devices found by scanning (system profile and network interfaces). Most
 * section methods start the same way: they resolve a section number and optional text from the
 * custom report template, write a "Heading 3" title, then fill a table from AssessmentData or show
 * a centered "None Detected" line. AddLinuxServerTable is the shared table writer for the
 * database, web and mail sections, and each of those sections maps its records to cell strings
 * through a lambda. AddDevicesTableNew loops over scanned devices and calls the system profile,
 * ports and interfaces sections for each one, using template switches to decide which subsections
 * appear.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Columns;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

// Shortening names
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// A color built from the name "Blue". It is public and static, so every caller shares one
        /// instance.
        /// </summary>
        public static Color hyperLinkColor = new Color("Blue");

        /// <summary>
        /// Writes the firewall section for a Linux computer as one two-column table. Each firewall
        /// adds its own name, version and enabled rows under a single header, so several firewalls
        /// stack in the same table without any separator row.
        /// </summary>
        public static void AddLinuxFirewallSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionNum = "";
            string templateText = "";
            // The English key "Firewall Settings" looks up the section in the custom template. The
            // localized title is passed as the default, and the results come back through the ref
            // variables sectionNum and templateText.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "Firewall Settings", "" + IL8NHelper._getstring(category, "S195", @"Firewall Settings") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            // Both header cells and every data row use the 30/70 widths, so the label column stays
            // narrower than the value column.
            Table table = OfficeWordAPIUtil.BasicTable();
            int[] colWidths = new int[] { 30, 70 };
            OfficeWordAPIUtil.CreateHeaderRow(new[] { OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S263", @"Firewall") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false) }, colWidths, "", table);

            LinuxComputer linux = computer.linuxComputer;
            // There is no empty check here. If linux.firewalls has no items, only the header row
            // is written to the table.
            foreach (LinuxFirewall firewall in linux.firewalls)
            {
                string enabledText = "No";
                // The comparison ignores case, so "True" and "TRUE" both give "Yes". Any other
                // value, such as "1" or "yes", gives "No".
                if (firewall.enabled.ToLower() == "true")
                {
                    enabledText = "Yes";
                }

                // Each label and value pair is handed to AddRowIfNotEmpty, which decides whether
                // the row is written.
                AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S264", @"Name") + "", firewall.name, colWidths);
                AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S265", @"Version") + "", firewall.version, colWidths);
                AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S232", @"Enabled") + "", enabledText, colWidths);
            }

            // Text sizing is applied after all rows exist, so it covers the whole table before the
            // table is attached to the body.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the database servers section. Records come from data.GetLinuxDatabases for this
        /// computer's Id, and a Type/Version/Active table is built only when at least one record
        /// exists.
        /// </summary>
        public static void AddLinuxDatabaseSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionNum = "";
            string templateText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "Database Servers", "" + IL8NHelper._getstring(category, "S301", @"Database Servers") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            // A count of zero takes the else branch, which writes a centered localized "None
            // Detected" line in place of the table.
            List<LinuxDatabase> databases = data.GetLinuxDatabases(computer.Id);
            if (databases.Count > 0)
            {
                string[] colNames = new[] { "" + IL8NHelper._getstring(category, "S172", @"Type") + "", "" + IL8NHelper._getstring(category, "S265", @"Version") + "", "" + IL8NHelper._getstring(category, "S302", @"Active") + "" };
                int[] colWidths = new int[] { 30, 40, 40 };

                // The lambda sets the cell order, which must match colNames: name, version, then a
                // localized Yes or No from IsActive.
                AddLinuxServerTable<LinuxDatabase>(doc, colWidths, colNames, databases,
                                (d) => new[] { d.DatabaseName, d.Version, d.IsActive ? "" + IL8NHelper._getstring(category, "S85", @"Yes") + "" : "" + IL8NHelper._getstring(category, "S86", @"No") + ""});
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S12", @"None Detected") + "", HorizontalAlignmentType.Center, false);

            // A trailing empty paragraph is added on both branches, so the next section always
            // starts after a gap.
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes the web servers section, with the same heading, template text and empty-list
        /// handling as the database section.
        /// </summary>
        public static void AddLinuxWebServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionNum = "";
            string templateText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "Web Servers", "" + IL8NHelper._getstring(category, "S303", @"Web Servers") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            List<LinuxWebServer> webServers = data.GetLinuxWebServers(computer.Id);
            if (webServers.Count > 0)
            {
                string[] colNames = new[] { "" + IL8NHelper._getstring(category, "S172", @"Type") + "", "" + IL8NHelper._getstring(category, "S304", @"Listening Ports") + "", "" + IL8NHelper._getstring(category, "S302", @"Active") + "" };
                int[] colWidths = new int[] { 30, 40, 40 };

                // A web server counts as active only when ProcessRunning and Serving are both
                // true. For example, a process that is running but not serving shows "No".
                AddLinuxServerTable<LinuxWebServer>(doc, colWidths, colNames, webServers,
                                (d) => new[] { d.ServiceName, d.Ports, (d.ProcessRunning && d.Serving) ? "" + IL8NHelper._getstring(category, "S85", @"Yes") + "" : "" + IL8NHelper._getstring(category, "S86", @"No") + ""});
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S12", @"None Detected") + "", HorizontalAlignmentType.Center, false);

            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes the mail servers section as a two-column Type/Active table, or "None Detected"
        /// when GetLinuxMailServers returns no entries.
        /// </summary>
        public static void AddLinuxMailServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionNum = "";
            string templateText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "Mail Servers", "" + IL8NHelper._getstring(category, "S305", @"Mail Servers") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            List<LinuxMailServer> mailServers = data.GetLinuxMailServers(computer.Id);
            if (mailServers.Count > 0)
            {
                string[] colNames = new[] { "" + IL8NHelper._getstring(category, "S172", @"Type") + "", "" + IL8NHelper._getstring(category, "S302", @"Active") + "" };
                int[] colWidths = new int[] { 30, 60 };

                AddLinuxServerTable<LinuxMailServer>(doc, colWidths, colNames, mailServers,
                                (d) => new[] { d.MailServerName, d.IsActive ? "" + IL8NHelper._getstring(category, "S85", @"Yes") + "" : "" + IL8NHelper._getstring(category, "S86", @"No") + "" });
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S12", @"None Detected") + "", HorizontalAlignmentType.Center, false);

            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Generic table writer. It builds one centered header row from headers, then one row per
        /// item from the string array that selector returns, with pctWidth applied to every row.
        /// The selector's array length should match the header count so that cells line up under
        /// their columns.
        /// </summary>
        public static void AddLinuxServerTable<T>(WordDocument doc, int[] pctWidth, string[] headers, List<T> data, Func<T, string[]> selector)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            // ToArray forces the LINQ projection right away, so CreateHeaderRow receives a
            // finished array of paragraphs.
            var headerPara = headers.Select(s => OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center, false, false)).ToArray();
            OfficeWordAPIUtil.CreateHeaderRow(headerPara, pctWidth, "", table);

            // Rows follow the order of the data list, and an empty list leaves a table with only
            // its header.
            foreach (var d in data)
            {
                var v = selector(d);
                var vPara = v.Select(s => OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center, false, false)).ToArray();
                OfficeWordAPIUtil.CreateRow(vPara, pctWidth, table, "", 1);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the NFS shares section. It loads every NFS share row from the data store, then
        /// keeps only the rows that belong to this computer.
        /// </summary>
        public static void AddNFSSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {

            string sectionNum = "";
            string templateText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "NFS Shares", "" + IL8NHelper._getstring(category, "S306", @"NFS Shares") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            // Each inner list is one share record. The code reads position 0 as the owning
            // computer Id and position 2 as the share directory, so every row needs at least three
            // entries.
            List<List<string>> nfsShares = data.GetNetworkFileSystemShareLinux();

            // The match is a string comparison against computer.Id.ToString(). The resulting list
            // can hold duplicates if the source repeats a directory.
            List<string> shares = nfsShares.Where(ls => ls[0] == computer.Id.ToString()).Select(ls => ls[2]).ToList();

            if (shares.Count > 0)
            {
                var table = OfficeWordAPIUtil.BasicTable();
                int[] colWidth = new int[] { everyTh };

                var headers = new[] { OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S307", @"Share Directory") + "", HorizontalAlignmentType.Center, true, false) };
                OfficeWordAPIUtil.CreateHeaderRow(headers, colWidth, "", table);

                foreach (var s in shares)
                {
                    var vals = new[] { OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center, false, false) };
                    OfficeWordAPIUtil.CreateRow(vals, colWidth, table, "", 1);
                }

                doc.Body.Add(table);
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S12", @"None Detected") + "", HorizontalAlignmentType.Center, false);

            // Like the Linux server sections, this adds a closing empty paragraph whether or not a
            // table was written.
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes one numbered block per scanned network device that is not matched to a computer.
        /// Each block has a heading, a description/IP table, and optional system profile, ports and
        /// interface sections. When no such devices exist, only "None Detected" is written and the
        /// method returns.
        /// </summary>
        public static void AddDevicesTableNew(WordDocument doc, AssessmentData data, int sectionNumber, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            var devices = data.GetAssetDetailSortedDeviceSqlScanRecordsExcludingMatchingComputers();
            if (devices.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S12", @"None Detected") + "", HorizontalAlignmentType.Center, false);
                return;
            }

            int j = 1;

            // Both template switches are read once before the loop, and every device uses them.
            bool systemProfileSectionEnabled = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile");
            bool commonListeningPortsSectionEnabled = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports");

            foreach (SqlScanRecord dev in devices)
            {
                string hostname = dev.hostname;

                // Page breaks go only between devices, never before the first one. They are also
                // skipped when neither optional subsection is enabled, so short device blocks can
                // share a page.
                if (j != 1)
                {
                    if (systemProfileSectionEnabled || commonListeningPortsSectionEnabled) 
                        OfficeWordAPIUtil.AddPageBreak(doc); 
                }

                // The heading joins the section number, the 1-based device counter and the
                // hostname. For example, sectionNumber 5 and the second device "web01" give "5.2 -
                // web01".
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber + "." + j.ToString() + " - " + hostname, "Heading 3");

                // The device's ip value is passed through GetOnlyIpV4Addresses, and the result
                // fills the second cell of the summary table.
                string ip = AssessmentData.GetOnlyIpV4Addresses(dev.ip);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Table table = OfficeWordAPIUtil.BasicTable();
                int[] colWidths = new int[] { 50, 50 };

                string sysDesc = dev.sysDescr;
                // The comma cut runs before the parenthesis cut, so the second test only sees
                // whatever text the first cut left. Each cut happens only when its character is
                // present.
                if (sysDesc.Contains(",")) sysDesc = Utility.GetStringBefore(sysDesc, ",");
                if (sysDesc.Contains("(")) sysDesc = Utility.GetStringBefore(sysDesc, "(");
                OfficeWordAPIUtil.CreateRow(new[] { OfficeWordAPIUtil.CreateParagraph(sysDesc, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, false, false) }, colWidths, table, "", 1);

                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The scan record is read again by id. The ports and interfaces sections use this
                // copy, while the system profile section receives dev directly.
                SqlScanRecord sr = data.GetScanRecordById(dev.id.ToString() ?? "");
                // The system profile and ports sections are each gated by the template switches
                // read above, and each is followed by a one-line spacer.
                if (systemProfileSectionEnabled)
                {
                    AddNetworkDeviceSystemProfileSection(doc, data, dev, pcm, networkLargeAssetDetailReportVariables);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); 
                }
                if (commonListeningPortsSectionEnabled) 
                { 
                    AddPortsSection(doc, null, data, sr, pcm, networkLargeAssetDetailReportVariables); 
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // The interfaces section is not gated by the template. It runs for every device
                // and decides for itself whether to write anything.
                AdNetworkInterfacesSection(doc, data, sr, pcm);

                j++;
            }
        }

        /// <summary>
        /// Writes a device's SNMP-style system profile as a two-column table. The data comes from a
        /// direct query on the scanRecords row for sr.id.
        /// </summary>
        public static void AddNetworkDeviceSystemProfileSection(WordDocument doc, AssessmentData data, SqlScanRecord sr, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            string sectionNum = "";
            string templateText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionNum, ref templateText, "System Profile", "" + IL8NHelper._getstring(category, "S17", @"System Profile") + "", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, templateText);

            Table table = OfficeWordAPIUtil.BasicTable();

            int[] colWidths = new int[] { 40, 60 };
            // The second header cell is empty on purpose, so the header spans the label column
            // only visually.
            OfficeWordAPIUtil.CreateHeaderRow(new[] { OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S205", @"Profile") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false) }, colWidths, "", table);

            try
            {
                DataTable dt = new DataTable();
                // The query selects by id, and only the first returned row is read.
                data.db.GetDataTable("select sysDescr, sysObjectId, sysServices, sysLocation, sysName, sysContact, sysUpTime, webServerType from scanRecords where id = " + sr.id.ToString(), ref dt);
                // With no matching row, the table still gets added below, holding just its header.
                if (dt.Rows.Count > 0)
                {
                    string description = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysDescr");
                    string objectId = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysObjectId");
                    string upTime = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysUpTime");
                    string contact = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysContact");
                    string name = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysName");
                    string location = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysLocation");
                    string webServer = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "webServerType");

                    string services = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysServices");
                    // A sysServices value of "0" is blanked, so it is passed to AddRowIfNotEmpty
                    // as an empty string.
                    if (services == "0")
                        services = "";

                    // If the device reports no sysName, the scan record's hostname is shown in its
                    // place.
                    if (name == "") name = sr.hostname;
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S264", @"Name") + "", name, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S266", @"IP Address") + "", sr.ip, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S267", @"Contact") + "", contact, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S268", @"Up Time") + "", upTime, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S269", @"Object ID") + "", objectId, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S270", @"Description") + "", description, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S271", @"Location") + "", location, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S272", @"Services") + "", services, colWidths);
                    AddRowIfNotEmpty(table, "" + IL8NHelper._getstring(category, "S273", @"Web Server Type") + "", webServer, colWidths);
                }

                // Any exception inside the try block is swallowed. If it happens before this line,
                // no profile table is added, but the heading and template text written earlier
                // stay in the document.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            catch { }
        }
        /// <summary>
        /// Writes a table of a device's network interfaces, built from several per-index tables
        /// keyed by scanRecordId and indexNum. Any exception after the heading is swallowed, which
        /// can leave the heading with no table or message under it.
        /// </summary>
        public static void AdNetworkInterfacesSection(WordDocument doc, AssessmentData data, SqlScanRecord sr, PageChunkManager pcm)
        {
            int interfaceCount = 0;
            // If mibIndexToAdminStatus has no rows at all for this record, the method returns
            // before writing anything, including the heading.
            data.db.GetCountFromTable("mibIndexToAdminStatus", "scanRecordId = " + sr.id.ToString(), ref interfaceCount);
            if (interfaceCount < 1) return;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "" + IL8NHelper._getstring(category, "S198", @"Network Interfaces") + "", "Heading 4");
            try
            {
                DataTable table1 = new DataTable();
                // Only indexes whose adminStatus equals 1 are listed, and the explanatory note
                // below calls these interfaces 'UP'.
                data.db.GetDataTable("select indexNum from mibIndexToAdminStatus where scanRecordId = " + sr.id.ToString() + " and adminStatus = 1", ref table1);
                if (table1.Rows.Count > 0)
                {
                    // The note and the table are written only when at least one matching index
                    // exists. Otherwise the else branch writes a "none detected" style message.
                    OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S199", @"Only interfaces with an AdminStatus of 'UP' will be shown in the table below.") + "", HorizontalAlignmentType.Center, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Table table2 = OfficeWordAPIUtil.BasicTable();

                    int[] colWidths = new int[] { 8, 20, 12, tableFontSize, 12, 30 };
                    OfficeWordAPIUtil.CreateHeaderRow(new[] { OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S200", @"Index") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S104", @"Name") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S201", @"OperStatus") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S172", @"Type") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S202", @"Speed") + "", HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph("" + IL8NHelper._getstring(category, "S189", @"Description") + "", HorizontalAlignmentType.Center, false, false) }, colWidths, "", table2);

                    // Each index needs five separate single-value lookups. Any value that is not
                    // found stays at its initial empty string.
                    foreach (DataRow r in table1.Rows)
                    {
                        string index = SqliteHelper.GetStringFromDataRow(r, "indexNum");

                        string name = "";
                        // The string from indexNum is placed directly into each filter, so every
                        // lookup targets the same scanRecordId and interface index.
                        data.db.GetStringFromDatabase("mibIndexToName", "name", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + index, ref name);

                        string operStatus = "";
                        data.db.GetStringFromDatabase("mibIndexToOperStatus", "operStatus", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + index, ref operStatus);

                        string type = "";
                        data.db.GetStringFromDatabase("mibIndexToType", "type", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + index, ref type);

                        string speed = "";
                        data.db.GetStringFromDatabase("mibIndexToSpeed", "speed", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + index, ref speed);

                        string desc = "";
                        data.db.GetStringFromDatabase("mibIndexToDescr", "descr", "scanRecordId = " + sr.id.ToString() + " and indexNum = " + index, ref desc);

                        // The raw operStatus and type codes are turned into display text by the
                        // AssessmentData lookup helpers before they are written.
                        operStatus = AssessmentData.MibOperStatusLookup(operStatus);
                        type = AssessmentData.GetMib2InterfaceType(type);
                        // Backslashes and NUL characters in the description become spaces. XML
                        // text, which Word documents are built from, cannot carry NUL characters.
                        desc = desc.Replace('\\', ' ');
                        desc = desc.Replace('\0', ' ');

                        OfficeWordAPIUtil.CreateRow(new[] { OfficeWordAPIUtil.CreateParagraph(index, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(operStatus, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(speed, HorizontalAlignmentType.Center, false, false), OfficeWordAPIUtil.CreateParagraph(desc, HorizontalAlignmentType.Center, false, false) }, colWidths, table2, "", 1);
                    }

                    OfficeWordAPIUtil.TableTextSize(table2);
                    doc.Body.Add(table2);
                }
                else
                    OfficeWordAPIUtil.AddParagraph(doc, "" + IL8NHelper._getstring(category, "S203", @"No interfaces with an AdminStatus of 'UP' were detected.") + "", HorizontalAlignmentType.Center, false);
            }
            catch { }
        }
    }
}
