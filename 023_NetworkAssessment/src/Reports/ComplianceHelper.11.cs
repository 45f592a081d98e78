/*
 * Builds the network-assessment report pieces for non-Active-Directory servers and devices, the
 * Active Directory OU outline, and the listening-services business-justification section. Scan
 * records flagged nonAd are read from SQLite, filled in, sorted and keyed by IP in
 * GetNonADScanResultsDevices. When Linux tables exist, CombineLinuxAndDevicesDicts merges them
 * with the Linux computer rows through the child-IP lookup from CreateSingleIPtoListIPLookup.
 * AddNonActiveDirectoryServersTable turns the resulting four-column rows into a Word table.
 * AddOuList builds a TreeView from OU distinguished names with AddToTree and writes it as numbered
 * list paragraphs through AddOuNodeToDoc and AddListParagraph, while BusinessJustification adds
 * survey tables and verdict paragraphs and reports issues through ref flags.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports
{
    #region Shared helper class
    public partial class ComplianceHelper
    {
        //Returns a dictionary of the non-AD scan records, keyed by IP address
        public static Dictionary<String, List<String>> GetNonADScanResultsDevices(AssessmentData data, bool forCm2)
        {
            // Each value list built below has exactly four entries: display IP, computer name,
            // port list and system type. CombineLinuxAndDevicesDicts and the table columns read
            // these entries by index 1 to 3, so their order must not change.
            DataTable dt = new DataTable();
            string q = "select id, ip, hostname, sysDescr, sysObjectId, webServerType from scanRecords where nonAd = 'True'";
            // Only when forCm2 is false, AssessmentData supplies an extra clause that is appended
            // straight onto the WHERE of q, so it must begin with its own AND.
            if (!forCm2)
            {
                q += AssessmentData.GetScanRecordsAndClauseExcludingMatchingComputers();
            }

            // The indexes used below (0 id, 1 ip, 2 hostname, 3 sysDescr, 4 sysObjectId, 5
            // webServerType) follow the column order of the select in q.
            data.db.GetDataTable(q, ref dt);
            List<SqlScanRecord> transformed = new List<SqlScanRecord>();
            foreach (DataRow rw in dt.Rows)
            {
                SqlScanRecord sr = new SqlScanRecord();
                sr.hostname = SQLiteDatabase.GetStringFromDataRow(rw, 2);
                sr.id = SQLiteDatabase.GetIntFromDataRow(rw, 0);
                sr.ip = SQLiteDatabase.GetStringFromDataRow(rw, 1);
                sr.sysDescr = SQLiteDatabase.GetStringFromDataRow(rw, 3);
                sr.sysObjectId = SQLiteDatabase.GetStringFromDataRow(rw, 4);
                sr.webServerType = SQLiteDatabase.GetStringFromDataRow(rw, 5);
                // The record is added to the list before the hostname lookup, and the lookup
                // writes into sr.hostname by ref, so any name found still reaches the listed
                // object.
                transformed.Add(sr);

                //paste for hostname
                if (String.IsNullOrEmpty(sr.hostname) && !String.IsNullOrEmpty(sr.ip))
                {
                    // Single quotes are doubled so the IP can sit inside a SQL string literal.
                    string escapedIp = sr.ip.Replace("'", "''");
                    data.db.GetStringFromDatabase("computers", "name", "ipAddresses LIKE '%," + escapedIp + ",%' OR ipAddresses LIKE '" + escapedIp + ",%' OR ipAddresses LIKE '%," + escapedIp + "' OR ipAddresses LIKE '" + escapedIp + "'", ref sr.hostname);
                }
            }

            SqlScanRecordComparerByIp comp = new SqlScanRecordComparerByIp();

            // The records are sorted with the IP comparer before the dictionary is filled. This
            // decides which record of a repeated IP keeps the plain key and which ones get the
            // Duplicate Scan keys.
            transformed.Sort(comp);
            // The rows are no longer needed once they have been copied into SqlScanRecord objects.
            dt.Clear();

            //Create the dictionary with the key being the IP Address, and the value being list of strings that is assembled before the end of this method
            Dictionary<String, List<String>> resultDict = new Dictionary<string, List<string>>();

            // GetMaxRows receives the summary-only flag and the record count and returns the row
            // cap checked at the top of the loop.
            int maxRows = GetMaxRows(data.onlySummary, transformed.Count);
            int actualRows = 1;
            foreach (SqlScanRecord k in transformed)
            {
                if (actualRows > maxRows) { break; }
                // The name stays empty when the hostname is missing or is just the IP again, so
                // the IP does not appear in two columns.
                String comp_name = "";
                try
                {
                    if (!String.IsNullOrEmpty(k.hostname) && k.hostname != k.ip)
                        comp_name = k.hostname;
                }
                catch { }
                //get the open ports on this IP.
                string ports = string.Empty;
                try
                {
                    // The port strings are turned into descriptions and joined with ", ". Any
                    // failure here is swallowed, which leaves ports empty or holding the entries
                    // joined before the error.
                    List<String> iPorts = data.db.GetList("select port from listeningPorts where scanRecordId = " + k.id.ToString());
                    for (int i = 0; i < iPorts.Count; i++)
                    {
                        string p = AssessmentData.GetPortDescription(iPorts[i]);
                        if (ports == "")
                            ports = p;
                        else
                            ports += ", " + p;
                    }
                }
                catch { }
                //lookup the type of system
                string type = AssessmentData.GetGlobalSystemType(data, k);

                if (resultDict.ContainsKey(k.Ip))
                {
                    bool dupFound = true;
                    int count = 1;
                    while (dupFound)
                    {
                        if (resultDict.ContainsKey(k.Ip + "Duplicate Scan" + count.ToString()))
                        {
                            count++;
                        }
                        else
                        {
                            List<String> string_list = new List<String> { k.Ip + " (*Duplicate Scan)", comp_name, ports, type };
                            resultDict.Add(k.Ip + "Duplicate Scan" + count.ToString(), string_list);
                            dupFound = false;
                        }
                    }
                }
                else
                {
                    List<String> string_list = new List<String> { k.Ip, comp_name, ports, type };
                    resultDict.Add(k.Ip, string_list);
                }
            }
            return resultDict;
        }

        //Creates a mapping of all the child IPs from the ip lists to one single ip. 
        //This was made to remove duplicates in the networkassessment tables(possibly others)
        private static Dictionary<String, String> CreateSingleIPtoListIPLookup
            (List<String> ipList)
        {
            // Keys are single IPs (lower-cased and trimmed when they come from a list). Values are
            // the original, possibly comma-separated key they belong to.
            Dictionary<String,String> singleIpToIpList = new Dictionary<String, String>();
            foreach(var ip in ipList)
            {
                //If the ip doesn't contain a comma we dont need to split it in the lookup table.
                if (!ip.Contains(","))
                {
                    // A key without a comma maps to itself unchanged. No trimming or lower-casing
                    // is applied here, unlike the split entries below.
                    singleIpToIpList.Add(ip, ip);
                    continue;
                }
                String[] ips = ip.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach(var x in ips)
                {
                    String ipToAdd = x.Trim().ToLower();
                    // The indexer is used rather than Add, so when two lists share a child IP, the
                    // list seen later in the input wins.
                    singleIpToIpList[ipToAdd] = ip;
                }
            }
            return singleIpToIpList;
        }

        //Combines a linux dictionary and a devices dictionary to remove duplicates across the two dictionaries
        public static List<List<String>> CombineLinuxAndDevicesDicts(Dictionary<String, List<String>> devicesNonAD, Dictionary<String, List<String>> linuxNonAD)
        {
            // The Linux keys may be comma-separated IP lists. The lookup lets a single device IP
            // find the Linux list key that contains it.
            Dictionary<String, String> singleIPtoListIPLookup = CreateSingleIPtoListIPLookup(linuxNonAD.Keys.ToList());
            
            Dictionary<String, List<String>> combinedDevicesNonAD = new Dictionary<String, List<String>>();

            foreach (var x in devicesNonAD.Keys.ToList())
            {
                if (singleIPtoListIPLookup.ContainsKey(x))
                {
                    combinedDevicesNonAD.Add(singleIPtoListIPLookup[x], devicesNonAD[x]);
                }
                else
                {
                    combinedDevicesNonAD.Add(x, devicesNonAD[x]);
                }
            }
            //Make a a hashseth with all the unique IPs
            HashSet<String> uniqueIps = new HashSet<String>();

            // The HashSet holds the union of both key sets, so each shared key produces one output
            // row. Its enumeration order is not the final order;
            // GetNonActiveDirectoryServersTableRows sorts the result afterwards.
            foreach (var x in combinedDevicesNonAD.Keys)
            {
                uniqueIps.Add(x);
            }
            foreach (var x in linuxNonAD.Keys)
            {
                uniqueIps.Add(x);
            }

            //This is the list that will be used to make the final tables
            List<List<String>> combinedDevices = new List<List<String>>();

            //For cleaner readability
            List<String> linuxListEntry = new List<String>();
            List<String> devicesListEntry = new List<String>();

            foreach (var x in uniqueIps)
            {
                var linuxHasIp = linuxNonAD.ContainsKey(x);
                var devicesHasIp = combinedDevicesNonAD.ContainsKey(x);
                //If the IP is in both dictionaries we need to combine them
                if (linuxHasIp && devicesHasIp)
                {
                    linuxListEntry = linuxNonAD[x];
                    devicesListEntry = combinedDevicesNonAD[x];
                    List<String> finalRowEntry = new List<String>();
                    finalRowEntry.Add(x); //IP address

                    if (!String.IsNullOrEmpty(linuxListEntry[1]))
                    {
                        finalRowEntry.Add(linuxListEntry[1]);
                    }
                    else
                    {
                        finalRowEntry.Add(devicesListEntry[1]);
                    }

                    if (!String.IsNullOrEmpty(devicesListEntry[2]))
                    {
                        finalRowEntry.Add(devicesListEntry[2]);
                    }
                    else
                    {
                        finalRowEntry.Add(linuxListEntry[2]);
                    }

                    if (!String.IsNullOrEmpty(linuxListEntry[3]))
                    {
                        finalRowEntry.Add(linuxListEntry[3]);
                    }
                    else
                    {
                        finalRowEntry.Add(devicesListEntry[3]);
                    }

                    combinedDevices.Add(finalRowEntry);
                    continue;
                }
                //If the IP is only in the linux dictionary (linux dict = linux non-ad servers)
                if (linuxHasIp)
                {
                    // Rows found in only one dictionary are passed through as the same list
                    // objects, not copies.
                    combinedDevices.Add(linuxNonAD[x]);
                    continue;
                }

                //If the IP is only in the devicesNonADTable (devices dict = devices scanresult table, (non-ad == true))
                if (devicesHasIp)
                {
                    combinedDevices.Add(combinedDevicesNonAD[x]);
                }
            }
            return combinedDevices;
        }

        /// <summary>
        /// Builds the non-AD servers table and returns it. Unless forCm2TechnicalAssessmentDocx
        /// finds no rows, the method also adds an empty paragraph, the table, and in summary mode a
        /// count paragraph to the document. The localized header strings default to the Full Detail
        /// Report entries, and the GDPR module swaps in its own section and string ids.
        /// </summary>
        public static Table AddNonActiveDirectoryServersTable(ref WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey.InFormModule module, PageChunkManager pcm = null, bool forCm2TechnicalAssessmentDocx = false)
        {
            string s_section = "Full Detail Report";
            string s_ipaddr = IL8NHelper._getstring(s_section, "S154", "IP Address");
            string s_compName = IL8NHelper._getstring(s_section, "S162", "Computer Name");
            string s_ports = IL8NHelper._getstring(s_section, "S184", "Listening Port(s)");
            string s_deviceType = IL8NHelper._getstring(s_section, "S185", "Device Type");
            string s_additionalNonAdServer = IL8NHelper._getstring(s_section, "S186", "additional Non-AD Server");
            string s_listNoFullReport = IL8NHelper._getstring(s_section, "S157", "with Full Report.");
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                s_section = "Full Detail Report";
                s_ipaddr = IL8NHelper._getstring(s_section, "S154", "IP Address");
                s_compName = IL8NHelper._getstring(s_section, "S162", "Computer Name");
                s_ports = IL8NHelper._getstring(s_section, "S184", "Listening Port(s)");
                s_deviceType = IL8NHelper._getstring(s_section, "S185", "Device Type");
                s_additionalNonAdServer = IL8NHelper._getstring(s_section, "S186", "additional Non-AD Server");
                s_listNoFullReport = IL8NHelper._getstring(s_section, "S157", "with Full Report.");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                s_section = "GDPR Evidence Of Compliance";
                s_ipaddr = IL8NHelper._getstring(s_section, "S298", "IP Address");
                s_compName = IL8NHelper._getstring(s_section, "S151", "Computer Name");
                s_ports = IL8NHelper._getstring(s_section, "S299", "Listening Port(s)");
                s_deviceType = IL8NHelper._getstring(s_section, "S300", "Device Type");
                s_additionalNonAdServer = IL8NHelper._getstring(s_section, "S301", "additional Non-AD Server");
                s_listNoFullReport = IL8NHelper._getstring(s_section, "S297", "with Full Report.");
            }

            //create the table
            Table t = OfficeWordAPIUtil.BasicTable();
            List<List<String>> tableRowsData;
            tableRowsData = GetNonActiveDirectoryServersTableRows(data, forCm2TechnicalAssessmentDocx);
            // In CM2 mode an empty result returns a blank table before anything is written, so no
            // empty paragraph or header-only table is added to the document.
            if (forCm2TechnicalAssessmentDocx)
            {
                if (tableRowsData.Count == 0)
                {
                    return t;
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            int[] colWidths;
            // The two column-width sets each sum to 100, giving the share of width for IP, name,
            // ports and type. With report modernization on, the table is replaced by the modern
            // styled table.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                colWidths = new int[] { 15, 25, 25, 35 };
            }
            else
            {
                colWidths = new int[] { 14, 25, 25, 36 };
            }

            Paragraph[] headerPara = new Paragraph[4];
            headerPara[0] = OfficeWordAPIUtil.CreateParagraph(s_ipaddr, OfficeWordAPIUtil.CenterAlign, true, false, false);
            headerPara[1] = OfficeWordAPIUtil.CreateParagraph(s_compName, OfficeWordAPIUtil.CenterAlign, true, false, false);
            headerPara[2] = OfficeWordAPIUtil.CreateParagraph(s_ports, OfficeWordAPIUtil.CenterAlign, true, false, false);
            headerPara[3] = OfficeWordAPIUtil.CreateParagraph(s_deviceType, OfficeWordAPIUtil.CenterAlign, true, false, false);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.CreateHeaderRowReportModernization(headerPara, colWidths, "center", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
            }
            else
            {
                OfficeWordAPIUtil.CreateHeaderRow(headerPara, colWidths, "center", t); //create the header row
            }

            //now create all the rest of the rows
            foreach (List<String> tr in tableRowsData)
            {
                // Every row returned is written. For device rows, the cap from GetMaxRows was
                // already applied inside GetNonADScanResultsDevices.
                AddRowToDocNonADServersTable(tr, colWidths, t);
            }
            int maxRows = GetMaxRows(data.onlySummary, tableRowsData.Count);
            OfficeWordAPIUtil.TableTextSize(t);
            // The page chunk manager may be null. The table is passed to the utility together with
            // the value 1.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, t, 1);
            if (data.onlySummary == true)
            {
                // In summary mode the note reports the row count minus the summary cap. For
                // example, 25 rows with a cap of 10 gives "15 additional Non-AD Server… with Full
                // Report." HasS(o, module) supplies the text placed right after the word.
                int o = tableRowsData.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, o.ToString() + " " + s_additionalNonAdServer + HasS(o, module) + " " + s_listNoFullReport, OfficeWordAPIUtil.CenterAlign, false, true, false);
            }
            return t;
        }

        //Returns a List<List<string> that can be used to create NonActiveDirectece Servers Table
        private static List<List<String>> GetNonActiveDirectoryServersTableRows(AssessmentData data, bool forCm2)
        {
            // Without Linux tables the rows are just the device values. With them, those rows are
            // replaced by the merged list from CombineLinuxAndDevicesDicts.
            Dictionary<String, List<String>> devicesDict = GetNonADScanResultsDevices(data, forCm2);
            //Transform them into a form we can use to display in the report; string lists.
            List<List<String>> combinedRows = new List<List<String>>();
            foreach (List<String> row in devicesDict.Values)
            {
                combinedRows.Add(row);
            }
            if (data.HasLinuxDataTables() == true)
            {
                Dictionary<String, List<String>> linuxDict = GetNonADLinuxComputers(data);

                combinedRows = CombineLinuxAndDevicesDicts(devicesDict, linuxDict);
            }
            // The final order is set here by IpCompareText, whatever order the dictionaries or the
            // HashSet produced.
            combinedRows.Sort(new IpCompareText());
            return combinedRows;
        }

        /// <summary>
        /// Writes the domain name as a level-0 bold list item, then every OU of the domain as
        /// nested list items indented by tree depth. Only OU entries with isOU = 'True' that are
        /// not advanced-view-only are read. The GDPR module uses its own string ids for the summary
        /// note.
        /// </summary>
        public static void AddOuList(WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, Survey.Model.Survey.InFormModule module)
        {
            string s_section = "Full Detail Report";
            string s_additionalOU = IL8NHelper._getstring(s_section, "S156", "additional OU");
            string s_listNoFullReport = IL8NHelper._getstring(s_section, "S157", "with Full Report.");
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                s_section = "Full Detail Report";
                s_additionalOU = IL8NHelper._getstring(s_section, "S156", "additional OU");
                s_listNoFullReport = IL8NHelper._getstring(s_section, "S157", "with Full Report.");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                s_section = "GDPR Evidence Of Compliance";
                s_additionalOU = IL8NHelper._getstring(s_section, "S302", "additional OU");
                s_listNoFullReport = IL8NHelper._getstring(s_section, "S297", "with Full Report.");
            }


            AddListParagraph(domain.name ?? "", 0, true, "", assessmentDoc);

            //get domain ous
            DataTable dt = new DataTable();
            data.db.GetDataTable("select name, distinguishedname, numComputer, numContact, numGroup, numUser from ous where domainId = " + domain.id.ToString() + " and isOU = 'True' and showinadvancedviewonly ='False' order by name", ref dt);
            int numOuDoc = 0;
            // The extra argument 10 is passed to GetMaxRows along with the summary flag and the OU
            // count.
            int maxRows = GetMaxRows(data.onlySummary, dt.Rows.Count, 10);
            List<String> parts = new List<String>();
            //build a tree using the distinguished names
            TreeView tr = new TreeView();
            // The root node is an unnamed placeholder at TreeView level 0. The top-level OUs under
            // it have Level 1, so they print one numbering level below the domain paragraph.
            TreeNode rootNode = new TreeNode();
            tr.Nodes.Add(rootNode);
            foreach (DataRow rw in dt.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(rw, 0);
                string distinguish_name = SQLiteDatabase.GetStringFromDataRow(rw, 1);
                int numComputers = SQLiteDatabase.GetIntFromDataRow(rw, 2);
                int numContacts = SQLiteDatabase.GetIntFromDataRow(rw, 3);
                int numGroups = SQLiteDatabase.GetIntFromDataRow(rw, 4);
                int numUsers = SQLiteDatabase.GetIntFromDataRow(rw, 5);

                parts.Clear();
                // The distinguished name is split on commas and only the CN= and OU= parts are
                // kept, with the prefix removed; DC= parts are skipped. For example,
                // "OU=Sales,OU=East,DC=corp,DC=local" gives parts ["Sales","East"].
                string[] names = distinguish_name.Split(new char[] { ',' });
                foreach (string n in names)
                {
                    if (n.StartsWith("CN=") || n.StartsWith("OU="))
                        parts.Add(n.Substring(3));
                }
                TreeNode prnt = rootNode;
                // Parts are walked from last to first, so the outermost container is added first
                // and each part becomes a child of the previous one. Only index 0, the OU itself,
                // gets the count description. In the example, East is added under the root and
                // Sales under East with its counts.
                for (int i = (parts.Count - 1); i >= 0; i--)
                {
                    string p = parts[i];
                    string desc = "";
                    if (i == 0)
                        desc = GetOuCountDescription(numComputers, numUsers, numGroups, numContacts, module);
                    prnt = AddToTree(prnt, parts[i], desc);

                }
            }
            // TreeView.Sort orders nodes alphabetically by text at every level, so the document
            // order does not depend on the query order.
            tr.Sort();
            foreach (TreeNode n in rootNode.Nodes)
                AddOuNodeToDoc(n, assessmentDoc);
            // In summary mode a closing note is added using numOuDoc minus the cap, with
            // HasS(ouNum, module) after the localized "additional OU" text.
            if (data.onlySummary == true)
            {
                int ouNum = numOuDoc - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, ouNum.ToString() + " " + s_additionalOU + HasS(ouNum, module) + " " + s_listNoFullReport, OfficeWordAPIUtil.CenterAlign, false, true, false);
            }
        }

        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            // The text goes into its own run instead of the paragraph constructor, so bold and an
            // optional color can be set on the run.
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", OfficeWordAPIUtil.CenterAlign, false, false, false);
            Run run = new Run();
            if (string.IsNullOrEmpty(color))
            {
                bool italic = false;
                run = OfficeWordAPIUtil.CreateRunColor(text, bold, italic, false, "");
            }
            else
            {
                run = OfficeWordAPIUtil.CreateRunColor(text, bold, false, false, color);
            }

            paragraph.Add(run);

            // Exact line spacing keeps every list line the same height, and the After value adds a
            // gap below each item.
            Spacing spacing = new Independentsoft.Office.Word.Spacing();
            spacing.After = 150;
            spacing.Line = 240;
            spacing.LineRule = Independentsoft.Office.Word.LineSpacingRule.Exact;
            paragraph.Spacing = spacing;

            // All list paragraphs share numbering definition 1. The level argument selects the
            // nesting depth, so tree depth becomes list indentation.
            Independentsoft.Office.Word.Numbering.NumberingReference numberingReference = new Independentsoft.Office.Word.Numbering.NumberingReference();
            numberingReference.NumberingLevelID = paragraphLevel;
            numberingReference.NumberingID = 1;
            paragraph.NumberingReference = numberingReference;

            document.Body.Add(paragraph);
        }

        /// <summary>
        /// Returns an empty string when every count is zero or negative. Otherwise it returns a
        /// parenthesized list of the positive counts in the order contacts, security groups, users,
        /// computers. For example, 0, 5, 2, 0 for computers, users, groups and contacts gives "(2
        /// Security Groups, 5 Users)".
        /// </summary>
        public static string GetOuCountDescription(int numComputers, int numUsers, int numGroups, int numContacts, Survey.Model.Survey.InFormModule module)
        {
            string s_section = "Full Detail Report";
            string s_Contacts = IL8NHelper._getstring(s_section, "S113", "Contacts");
            string s_securityGroup = IL8NHelper._getstring(s_section, "S21", "Security Groups");
            string s_users = IL8NHelper._getstring(s_section, "S17", "Users");
            string s_computers = IL8NHelper._getstring(s_section, "S22", "Computers");
            if (module == Survey.Model.Survey.InFormModule.NA)
            {
                s_section = "Full Detail Report";
                s_Contacts = IL8NHelper._getstring(s_section, "S113", "Contacts");
                s_securityGroup = IL8NHelper._getstring(s_section, "S21", "Security Groups");
                s_users = IL8NHelper._getstring(s_section, "S17", "Users");
                s_computers = IL8NHelper._getstring(s_section, "S22", "Computers");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                s_section = "GDPR Evidence Of Compliance";
                s_Contacts = IL8NHelper._getstring(s_section, "S303", "Contacts");
                s_securityGroup = IL8NHelper._getstring(s_section, "S304", "Security Groups");
                s_users = IL8NHelper._getstring(s_section, "S305", "Users");
                s_computers = IL8NHelper._getstring(s_section, "S275", "Computers");
            }


            string desc = string.Empty;
            bool needSep = false;
            // This is true when at least one of the four counts is positive.
            if (!(numComputers <= 0 && numUsers <= 0 && numGroups <= 0) || numContacts > 0)
            {
                desc += "(";
                if (numContacts > 0)
                {
                    desc += numContacts.ToString() + " " + s_Contacts;
                    needSep = true;
                }
                if (numGroups > 0)
                {
                    if (needSep)
                        desc += ", ";
                    desc += numGroups.ToString() + " " + s_securityGroup;
                    needSep = true;
                }
                if (numUsers > 0)
                {
                    if (needSep)
                        desc += ", ";
                    desc += numUsers.ToString() + " " + s_users;
                    needSep = true;
                }
                if (numComputers > 0)
                {
                    if (needSep)
                        desc += ", ";
                    desc += numComputers.ToString() + " " + s_computers;
                }
                desc += ")";
            }
            return desc;
        }

        /// <summary>
        /// Returns the child of pn whose text matches case-insensitively, creating it if missing.
        /// The caller chains the returned node as the parent for the next path part.
        /// </summary>
        public static TreeNode AddToTree(TreeNode pn, string text, string desc = "")
        {
            foreach (TreeNode n in pn.Nodes)
            {
                if (n.Text.ToLower() == text.ToLower())
                {
                    // An existing node keeps its first non-empty description. A node first created
                    // as an intermediate parent, with an empty Tag, gets its counts when its own
                    // row arrives later. Tag is assumed to be set, which holds for nodes made by
                    // this method.
                    if (n.Tag.ToString() == "")
                        n.Tag = desc;
                    return n;
                }
            }
            TreeNode nn = pn.Nodes.Add(text);
            nn.Tag = desc;
            return nn;
        }

        /// <summary>
        /// Writes the node and then its children recursively, depth first, so each OU is followed
        /// directly by its sub-OUs. Nodes with counts are bold and followed by the count text; the
        /// rest are plain.
        /// </summary>
        public static void AddOuNodeToDoc(TreeNode node, WordDocument doc)
        {
            string desc = (string)node.Tag;
            //print the node

            if (!string.IsNullOrEmpty(desc))
                AddListParagraph(node.Text + " " + desc, node.Level, true, "", doc);
            else
                AddListParagraph(node.Text, node.Level, false, "", doc);

            //add  to printing children
            foreach (TreeNode n in node.Nodes)
                AddOuNodeToDoc(n, doc);
        }

        /// <summary>
        /// Adds one table per category of the first survey titled surveyName, then adds verdict
        /// paragraphs chosen by the flags that the table builders update through ref.
        /// hasBusinessJustification starts true and the other two start false. The method returns
        /// without writing anything when no survey has that title. The default strings are the PCI
        /// ones, and GDPR swaps in its own section and ids.
        /// </summary>
        public static void BusinessJustification(WordDocument doc, List<Survey.Model.Survey> surveys, string surveyName, Survey.Model.Survey.InFormModule module, ref bool hasIssues, ref bool areMitigated, bool reduceTableTextSizeForCmmc = false)
        {
            bool hasBusinessJustification = true;
            bool hasSecurityFeatures = false;
            bool hasRiskDescriptions = false;
            string s_section = "Section1_1_6";
            string s_sec116_S10 = IL8NHelper._getstring(s_section, "S10", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately; attention is required.");
            string s_sec116_S11 = IL8NHelper._getstring(s_section, "S11", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
            string s_sec116_S12 = IL8NHelper._getstring(s_section, "S12", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately; attention is required.");
            string s_sec116_S13 = IL8NHelper._getstring(s_section, "S13", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
            if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                s_section = "Section1_1_6";
                s_sec116_S10 = IL8NHelper._getstring(s_section, "S10", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately; attention is required.");
                s_sec116_S11 = IL8NHelper._getstring(s_section, "S11", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
                s_sec116_S12 = IL8NHelper._getstring(s_section, "S12", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately; attention is required.");
                s_sec116_S13 = IL8NHelper._getstring(s_section, "S13", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                s_section = "GDPR Evidence Of Compliance";
                s_sec116_S10 = IL8NHelper._getstring(s_section, "S306", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
                s_sec116_S11 = IL8NHelper._getstring(s_section, "S307", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
                s_sec116_S12 = IL8NHelper._getstring(s_section, "S308", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
                s_sec116_S13 = IL8NHelper._getstring(s_section, "S309", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
            }


            Survey.Model.Survey listeningServices = SurveyHelper.GetFirstSurveyWithTitle(surveys, surveyName);
            if (listeningServices == null)
            {
                return;
            }

            for (int catIndex = 0; catIndex < listeningServices.Categories.Count; catIndex++)
            {
                Survey.Model.Category cat = listeningServices.Categories[catIndex];
                // An empty paragraph goes between category tables, but not before the first one.
                if (catIndex != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                // The table builder is chosen by the survey's own Module, while the localized
                // verdict strings are chosen by the module parameter.
                if (listeningServices.Module == Survey.Model.Survey.InFormModule.GDPR)
                {
                    // The GDPR builder returns its table, which is added here followed by a
                    // spacer. AddExternalIpTable receives doc and the same ref flags directly.
                    Table t = AddGDPRExternalIpTable(doc, cat, ref hasBusinessJustification, ref hasSecurityFeatures, ref hasRiskDescriptions, reduceTableTextSizeForCmmc);
                    doc.Body.Add(t);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else AddExternalIpTable(doc, cat, ref hasBusinessJustification, ref hasSecurityFeatures, ref hasRiskDescriptions, module);
            }
            // When the builders set hasSecurityFeatures, the S10 text is written in red and the
            // caller's flags are updated.
            if (hasSecurityFeatures)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph mitigatedParagraph = OfficeWordAPIUtil.CreateParagraph(s_sec116_S10, OfficeWordAPIUtil.CenterAlign, false, false, false);
                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParagraph, "red");
                doc.Body.Add(mitigatedParagraph);

                // This always leaves hasIssues true. areMitigated is only ever cleared by this
                // method, so the caller's earlier value otherwise stands.
                hasIssues = hasIssues || true;
                areMitigated = false;
            }

            // Exactly one of S11 (bold) or S12 (red, marking issues) is written, depending on
            // whether business justification is still true after all tables.
            if (hasBusinessJustification)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, s_sec116_S11, OfficeWordAPIUtil.CenterAlign, true, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph mitigatedParagraph1 = OfficeWordAPIUtil.CreateParagraph(s_sec116_S12, OfficeWordAPIUtil.CenterAlign, false, false, false);
                OfficeWordAPIUtil.SetParagraphTextColor(mitigatedParagraph1, "red");
                doc.Body.Add(mitigatedParagraph1);

                hasIssues = hasIssues || true;
                areMitigated = false;
            }

            // S13 is added only when risk descriptions were reported and business justification
            // held.
            if (hasRiskDescriptions && hasBusinessJustification)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, s_sec116_S13, OfficeWordAPIUtil.CenterAlign, true, false, false);
            }
        }
    }
    #endregion
}
