/*
 * Builds the Linux-specific and network-device sections of a Word asset detail report. Each
 * section method takes its heading and body text from the custom report template, writes the
 * heading as Heading 3, adds any body text, and then writes either a table or a centered "None
 * Detected" note. The database, web and mail server sections share AddLinuxServerTable, which
 * turns each record into one row of strings through a selector the caller supplies.
 * AddDevicesTableNew walks the device scan records and writes a numbered heading and a one-row
 * summary for each device. It then calls the system profile and listening ports sections when the
 * template includes them, and the network interfaces section every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data; // For DataRow and DataTable classes
using MindFusion.Diagramming.WinForms; // Diagram
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout; // TreeLayout	
using MindFusion.Diagramming.Export; // used to export diagram to png, jpeg, gif, bmp, tif
using Independentsoft.Office.Word; // Word
using Independentsoft.Office.Drawing; // LineStyle
using Independentsoft.Office.Word.Fields; // TitleOfTableTableField
using Independentsoft.Office.Word.Tables; // Table
using NetworkAssessment.IL8N; // Used to internationalize the report
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.Security;
using System.Reflection.Emit;
using NetworkAssessment.Util.CustomReports;
using System.Web;
using System.Security.Policy;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.linux;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Writes a firewall section for a Linux computer from computer.linuxComputer.firewalls.
        /// All firewalls share one table, one group of rows after another. There is no "None
        /// Detected" branch, so when the list is empty the table holds only its header row.
        /// </summary>
        public static void AddLinuxFirewallSection(WordDocument doc, Computer computer, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Custom headings and body
            string heading = "";
            string body = "";

            // heading and body start empty and are passed by reference so the helper can fill them
            // from the template entry keyed by the English name "Firewall Settings". The localized
            // title and an empty body are passed with it.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "Firewall Settings", IL8NHelper._getstring(category, "S195", "Firewall Settings"), "");

            // The order is heading, empty paragraph, then body text only when the body is not null
            // or empty. Every section in this class follows the same order.
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);
            // adding table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // step 1 - configure the columns `pctWidth`
            int[] pctWidth = new int[] { 30, 70 };

            // step 2 - create the header row and Add the Header Row!
            Paragraph[] firewallHeaderParams = new Paragraph[2];
            // The header row has two cells to match the two column widths; only the first is
            // labelled, and the second is left blank over the value column.
            firewallHeaderParams[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S263", "Firewall"),
                                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,false, false, false);
            firewallHeaderParams[1] = OfficeWordAPIUtil.CreateParagraph("",
                                           Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(firewallHeaderParams, pctWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Fill in the table
            LinuxComputer linuxComputer = computer.linuxComputer;

            foreach (var firewall in linuxComputer.firewalls)
            {
                // The stored enabled value is lowercased and compared with "true", so "True" and
                // "TRUE" both show as "Yes". Any other text, such as "1" or "yes", shows as "No".
                // These Yes/No strings are literal, while the server sections use the localized
                // S85/S86 strings.
                string enabled = "No";
                if (firewall.enabled.ToLower() == "true")
                {
                    enabled = "Yes";
                }

                // Each firewall adds its rows in the order Name, Version, Enabled, with the label
                // in the 30% column and the value in the 70% column.
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S264", "Name"), firewall.name, pctWidth);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S265", "Version"), firewall.version, pctWidth);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S232", "Enabled"), enabled, pctWidth);
            }
            // The text size is applied to the whole table before it is added to the document body.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Lists the databases stored for this computer, looked up by computer.Id. It writes one
        /// row per database, or the "None Detected" note when the list is empty.
        /// </summary>
        public static void AddLinuxDatabaseSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Custom headings and body
            string heading = "";
            string body = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "Database Servers", IL8NHelper._getstring(category, "S301", "Database Servers"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);

            List<LinuxDatabase> databases = data.GetLinuxDatabases(computer.Id);
            if (databases.Count > 0)
            {
                string[] headers = { IL8NHelper._getstring(category, "S172", "Type"), IL8NHelper._getstring(category, "S265", "Version"), IL8NHelper._getstring(category, "S302", "Active") };
                int[] pctWidth = { 30, 40, 40 };

                // The selector's values must line up with headers and pctWidth: database name
                // under Type, then version, then a localized Yes or No taken from IsActive.
                AddLinuxServerTable(doc, pctWidth, headers, databases, db => new[]
                {
                    db.DatabaseName,
                    db.Version,
                    db.IsActive ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No")
                });
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }

            // The trailing empty paragraph is added in both branches, so the next section is
            // spaced the same whether a table or the note came before it.
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Lists the web servers stored for this computer. It has the same layout as the database
        /// section, with listening ports in place of version.
        /// </summary>
        public static void AddLinuxWebServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Custom headings and body
            string heading = "";
            string body = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "Web Servers", IL8NHelper._getstring(category, "S303", "Web Servers"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);

            List<LinuxWebServer> webServers = data.GetLinuxWebServers(computer.Id);

            if (webServers.Count > 0)
            {
                string[] headers = { IL8NHelper._getstring(category, "S172", "Type"), IL8NHelper._getstring(category, "S304", "Listening Ports"), IL8NHelper._getstring(category, "S302", "Active") };
                int[] pctWidth = { 30, 40, 40 };

                // Active shows "Yes" only when the process is running and Serving is also true. A
                // running process that is not serving shows "No". Ports is written as the stored
                // string without any parsing.
                AddLinuxServerTable(doc, pctWidth, headers, webServers, ws => new[]
                {
                   ws.ServiceName,
                   ws.Ports,
                   (ws.ProcessRunning && ws.Serving) ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No")
                });
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }

            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Lists the mail servers stored for this computer in a two-column table of name and active
        /// state, or the "None Detected" note.
        /// </summary>
        public static void AddLinuxMailServerSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Custom headings and body
            string heading = "";
            string body = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "Mail Servers", IL8NHelper._getstring(category, "S305", "Mail Servers"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);

            List<LinuxMailServer> mailServers = data.GetLinuxMailServers(computer.Id);

            if (mailServers.Count > 0)
            {
                string[] headers = { IL8NHelper._getstring(category, "S172", "Type"), IL8NHelper._getstring(category, "S302", "Active") };
                // Two widths go with the two headers; the selector below must also return exactly
                // two values.
                int[] pctWidth = { 30, 60 };

                AddLinuxServerTable(doc, pctWidth, headers, mailServers, ms => new[]
                {
                    ms.MailServerName,
                    ms.IsActive ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No")
                });
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }

            OfficeWordAPIUtil.AddEmptyPara(doc);
        }


        /// <summary>
        /// Generic table writer shared by the server sections. It builds one centered header cell
        /// per entry in headers and then one row per item by calling selector. Callers check for an
        /// empty list first, because this method writes no fallback text and adds a header-only
        /// table for an empty list. Unlike the firewall table, it does not call TableTextSize.
        /// </summary>
        public static void AddLinuxServerTable<T>(WordDocument doc, int[] pctWidth, string[] headers, List<T> data, Func<T, string[]> selector)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // ToArray turns the header strings into paragraphs right away, so the header row gets
            // a fixed array whose length matches pctWidth.
            var headerCells = headers.Select(h => OfficeWordAPIUtil.CreateParagraph(h,
                                            Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                            false, false, false)).ToArray();

            ReportModernUtil.CreateHeaderRowReportModernization(headerCells, pctWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var item in data)
            {
                // selector runs once per item, in list order, and its array fixes the cell order
                // in that row.
                var values = selector(item);
                var paragraphs = values.Select(v => OfficeWordAPIUtil.CreateParagraph(v,
                                                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                                                false, false, false)).ToArray();

                // Rows are added with the same trailing arguments ("" and 1) as the other row
                // calls in this class.
                ReportModernUtil.CreateRowReportModernization(paragraphs, pctWidth, table, "", 1);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Lists the NFS share directories recorded for this computer in a single full-width
        /// column, or the "None Detected" note.
        /// </summary>
        public static void AddNFSSharesSection(WordDocument doc, Computer computer, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Custom headings and body
            string heading = "";
            string body = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "NFS Shares", IL8NHelper._getstring(category, "S306", "NFS Shares"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);

            // The query returns share rows for every computer. Rows are kept where column 0 equals
            // this computer's Id as text, and column 2 supplies the directory. For example, the
            // row ["42", x, "/export/home"] gives "/export/home" for computer 42 and is skipped
            // for any other Id. Duplicate rows appear twice.
            List<List<string>> shareList = data.GetNetworkFileSystemShareLinux();
            List<string> nfsShares = shareList
                                        .Where(ls => ls[0] == computer.Id.ToString())
                                        .Select(ls => ls[2])
                                        .ToList();
            if (nfsShares.Count > 0)
            {
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // A single column at 100% width, so both the header and each row have exactly one
                // paragraph.
                int[] pctWidth = { 100 };
                Paragraph[] nfsHeaderParams = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S307", "Share Directory"), Independentsoft.Office.Word.HorizontalAlignmentType.Center,true, false, false)
                };
                ReportModernUtil.CreateHeaderRowReportModernization(nfsHeaderParams, pctWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                foreach (string share in nfsShares)
                {
                    Paragraph[] paragraphs = new Paragraph[] {
                        OfficeWordAPIUtil.CreateParagraph(share, Independentsoft.Office.Word.HorizontalAlignmentType.Center,false, false, false)
                    };
                    ReportModernUtil.CreateRowReportModernization(paragraphs, pctWidth, table, "", 1);
                }
                doc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }

            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Description:Adds a section for each detected network device, with its system profile, listening ports and network interfaces
        /// </summary>
        /// <param name="doc">Word Document</param>
        /// <param name="data">The database with the details for current report</param>
        /// <param name="sectionNumber">The current section number</param>
        public static void AddDevicesTableNew(WordDocument doc, AssessmentData data, int sectionNumber, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            //=================================================================================
            // Remaining network device asset details

            List<SqlScanRecord> deviceRecords = data.GetAssetDetailSortedDeviceSqlScanRecordsExcludingMatchingComputers();

            // With no device records, only the "None Detected" note is written, and none of the
            // per-device sections are called.
            if (deviceRecords.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                // cnt is both the per-device subsection number and the test for the first device.
                // It starts at 1.
                int cnt = 1;

                // Whether to include the system profile and listening ports is read from the
                // template once, before the loop, and applies to every device.
                bool sp = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "System Profile");
                bool cp = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Common Listening Ports");

                foreach (SqlScanRecord sr in deviceRecords)
                {
                    string hostName = sr.hostname;

                    // Device Heading
                    if (cnt != 1 && (sp || cp))
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }

                    // The heading joins the section number, the device counter and the hostname.
                    // For example, section 4 and the third device "router1" give "4.3 - router1".
                    OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber.ToString() + "." + cnt + " - " + hostName, "Heading 3");

                    // Only the IPv4 addresses are kept from sr.ip for the summary row.
                    string sipv4 = AssessmentData.GetOnlyIpV4Addresses(sr.ip);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    int[] pctWidth = { 50, 50 };

                    // The device description is cut at the first comma and then at the first "("
                    // to keep a short name. For example, "OS 5.1 (build 7), rev 2" becomes "OS 5.1
                    // (build 7)" and then the text before "(".
                    string temp = sr.sysDescr;
                    if (temp.Contains(","))
                    {
                        temp = Utility.GetStringBefore(temp, ",");
                    }
                    if (temp.Contains("("))
                    {
                        temp = Utility.GetStringBefore(temp, "(");
                    }

                    // The summary table has no header row, only one row of the shortened
                    // description next to the IPv4 addresses, at 50/50 width.
                    Paragraph[] rowParams = new Paragraph[2];
                    rowParams[0] = OfficeWordAPIUtil.CreateParagraph(temp,
                                                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                    rowParams[1] = OfficeWordAPIUtil.CreateParagraph(sipv4,
                                                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                    ReportModernUtil.CreateRowReportModernization(rowParams, pctWidth, table, "", 1);

                    OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Add section for system profile
                    SqlScanRecord sr2 = data.GetScanRecordById(sr.id.ToString() ?? "");
                    // sr2 is a second copy of the record, looked up by id. The ports and
                    // interfaces sections receive sr2, while the system profile receives the
                    // original sr and runs its own query by sr.id.
                    if (sp)
                    {
                        AddNetworkDeviceSystemProfileSection(doc, data, sr, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }

                    // Add listening ports section
                    if (cp)
                    {
                        // A device has no Computer object, so null is passed for the computer
                        // argument.
                        AddPortsSection(doc, null, data, sr2, pcm, networkLargeAssetDetailReportVariables);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }

                    // Always add the network interfaces table
                    AdNetworkInterfacesSection(doc, data, sr2, pcm);

                    // The counter advances only after a device's full block is written, so
                    // subsections are numbered 1, 2, 3 in the order of the sorted records.
                    cnt++;
                }
            }
        }


        /// <summary>
        /// Description: Adds a system profile section to the word doc
        /// </summary>
        /// <param name="doc">Word Document</param>
        /// <param name="data">The database with the details for current report</param>
        /// <param name="sr">The scan record of the device</param>
        public static void AddNetworkDeviceSystemProfileSection(WordDocument doc, AssessmentData data, SqlScanRecord sr, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {

            // Add section heading
            // Custom headings and body
            string heading = "";
            string body = "";

            // Keyed by "System Profile", the same name AddDevicesTableNew checks with
            // IncludeSection before calling this method.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref heading, ref body, "System Profile", IL8NHelper._getstring(category, "S17", "System Profile"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Add custom report body text?
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, body);
           
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // step 1 - configure the columns `pctWidth`
            int[] pctWidth = new int[] { 40, 60 };

            // step 2 - create the header row and Add the Header Row!
            Paragraph[] systemProfileParams = new Paragraph[2];
            // Two header cells to match the 40/60 widths; only the first is labelled.
            systemProfileParams[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S205", "Profile"),
                                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
            systemProfileParams[1] = OfficeWordAPIUtil.CreateParagraph("",
                                           Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(systemProfileParams, pctWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // The query and the table build are inside the try. If either throws, the method
            // returns with the heading and body already written but no table added.
            try { 
                DataTable dt = new DataTable();

                // Reads the stored SNMP system fields for this one record. The id is numeric and
                // is added to the query text directly.
                data.db.GetDataTable("select sysDescr, sysObjectId, sysServices, sysLocation, sysName, sysContact, sysUpTime, webServerType from scanRecords where id = " + sr.id.ToString(), ref dt);

                // If no row matches the id, no data rows are added, but the table with only its
                // header is still added after this block.
                if (dt.Rows.Count > 0)
                {
                    string sysDescr = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysDescr");
                    string sysObjectId = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysObjectId");
                    string sysUpTime = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysUpTime");
                    string sysContact = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysContact");
                    string sysName = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysName");
                    string sysLocation = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysLocation");
                    string webServerType = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "webServerType");
                    string sysServices = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sysServices");

                    // show if there is a value
                    if (sysServices == "0")
                        sysServices = ""; // no value

                    // An empty sysName falls back to the scan record's hostname, so the Name row
                    // still has a value for devices that report no name.
                    if (sysName == "")
                        sysName = sr.hostname;

                    // tables can have empty rows... causes strangr output conversion errors...
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S264", "Name"), sysName, pctWidth);
                    // Unlike the device summary, this row uses sr.ip unfiltered, so it can show
                    // addresses that are not IPv4.
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S266", "IP Address"), sr.ip, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S267", "Contact"), sysContact, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S268", "Up Time"), sysUpTime, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S269", "Object ID"), sysObjectId, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S270", "Description"), sysDescr, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S271", "Location"), sysLocation, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S272", "Services"), sysServices, pctWidth);
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S273", "Web Server Type"), webServerType, pctWidth);

                }

                // The text size is set, and the table is added, only when the query succeeded,
                // whether or not it returned a row.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            catch
            {
                // Any exception ends the section quietly and is not passed on. The caller then
                // goes on with the next section for the same device.
                return;
            }
        }
    }
}
