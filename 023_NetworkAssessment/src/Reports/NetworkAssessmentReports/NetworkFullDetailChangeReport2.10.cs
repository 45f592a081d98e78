/*
 * Builds two comparison tables for a Word assessment report: web servers in one domain, and
 * servers reported under the "No Domain" key. Each method adds a localized four-column header row
 * and gathers scan records from the old and new assessment data.
 * NetworkAssessmentDiffer.ApplyDifference then runs over both lists, and rows are written in a
 * fixed order: Deleted, then Added, then Changed. A Changed record gives a new row followed by an
 * old row. If no row was written, the header is swapped for a no-change row; otherwise the status
 * column is shaded. Each method ends by setting text size and handing the table to the page chunk
 * manager.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        // Asset Details - Web Server
        public static void AddWebServersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            // Builds the web server change table for one domain. It combines listening-port scan
            // records with Mac web servers turned into scan records, and lists only machines
            // listening on port 80, 8080 or 443.
            Profiler.Trace("Start");
            Table dt = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Four equal widths, one per header cell; every row array below also has exactly four
            // paragraphs in the same column order.
            int[] columnLayout = { 25, 25, 25, 25 };
            Paragraph[] headers = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "Listening Port"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "Server Type"), HorizontalAlignmentType.Center, true)};

            ReportModernUtil.CreateHeaderRowReportModernization(headers, columnLayout, "", dt);

            // Both dictionaries are keyed by domain name, so the lookups below use newDomain.name
            // and oldDomain.name.
            Dictionary<string, List<SqlScanRecord>> newNetworkScans = newData.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> oldNetworkScans = oldData.GetAllListeningPorts();

            // Mac web servers are read only when the assessment has Mac data tables; otherwise an
            // empty list goes to the adapter.
            var newScans = newData.HasMacDataTables() ? newData.GetMacWebServersForDomain(newDomain.id) : new List<MacServer>();
            var oldScans = oldData.HasMacDataTables() ? oldData.GetMacWebServersForDomain(oldDomain.id) : new List<MacServer>();

            // The aggregate is the domain's listening-port records followed by the converted Mac
            // records. If the domain name is not a key, only the Mac records are used.
            List<SqlScanRecord> newAggregatedData = new List<SqlScanRecord>();
            if (newNetworkScans.ContainsKey(newDomain.name))
            {
                var items = newNetworkScans[newDomain.name];
                newAggregatedData.AddRange(items);
            }
            newAggregatedData.AddRange(MacServerDataAdapter.ToScanRecordCollection(newScans, newData));

            List<SqlScanRecord> oldAggregatedData = new List<SqlScanRecord>();
            if (oldNetworkScans.ContainsKey(oldDomain.name))
            {
                var items = oldNetworkScans[oldDomain.name];
                oldAggregatedData.AddRange(items);
            }
            oldAggregatedData.AddRange(MacServerDataAdapter.ToScanRecordCollection(oldScans, oldData));

            // ApplyDifference takes ref object parameters, so the lists are passed as object
            // locals. The loops below read the original list variables, so they see only changes
            // made to these same list instances and their records, such as DiffStatus.
            object oldObj = oldAggregatedData;
            object newObj = newAggregatedData;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObj, ref newObj); // NOSONAR

            // Despite its name, noChange becomes true as soon as any change row is written, and
            // the final branch keys off that.
            bool noChange = false;
            // First pass: records marked Deleted are read from the old list, and their names come
            // from the old assessment.
            for (int i = 0; i < oldAggregatedData.Count; i++)
            {
                var sr = oldAggregatedData[i];

                if (sr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    var ip = sr.Ip;
                    string strName = oldData.GetComputersNameByIp(ip);
                    // When no computer name is known for the IP (null or empty), the IP itself is
                    // shown.
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;

                    // Only add to this section if it has PortListening 80, 8080 or 443
                    bool atLeast80Or443 = false;
                    // Ports are compared as exact strings. For example, {"22","443"} passes at
                    // "443", but {"22","8443"} is skipped because "8443" matches none of the
                    // three.
                    foreach (var sr_port in sr.listeningPorts)
                    {
                        if (sr_port == "80" || sr_port == "8080" || sr_port == "443")
                        {
                            atLeast80Or443 = true;
                            break;
                        }
                    }
                    if (!atLeast80Or443)
                        continue;

                    string portStr = string.Empty;
                    portStr = sr.GetWebPortListeningStatus();

                    string webServerType = "";
                    // A type stored on the record wins; only an empty or null value triggers the
                    // lookup by scan record id.
                    if (String.IsNullOrEmpty(sr.webServerType))
                        webServerType = newData.GetWebServerTypeByScanRecordId(sr.id);
                    else
                        webServerType = sr.webServerType;

                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(portStr, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");
                    // Marks that the table has at least one change row.
                    noChange = true;
                }
            }
            
            // Second pass: also scans oldAggregatedData, but this time takes records marked Added,
            // with names and server types resolved through newData.
            for (int i = 0; i < oldAggregatedData.Count; i++)
            {
                var sr = oldAggregatedData[i];

                if (sr.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var ip = sr.Ip;
                    string strName = newData.GetComputersNameByIp(ip);
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;

                    // Only add to this section if it has PortListening 80, 8080 or 443
                    bool atLeast80Or443 = false;
                    foreach (var sr_port in sr.listeningPorts)
                    {
                        if (sr_port == "80" || sr_port == "8080" || sr_port == "443")
                        {
                            atLeast80Or443 = true;
                            break;
                        }
                    }
                    if (!atLeast80Or443)
                        continue;

                    string portStr = string.Empty;
                    portStr = sr.GetWebPortListeningStatus();

                    string webServerType = "";
                    if (String.IsNullOrEmpty(sr.webServerType))
                        webServerType = newData.GetWebServerTypeByScanRecordId(sr.id);
                    else
                        webServerType = sr.webServerType;

                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(portStr, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");
                    noChange = true;
                }
            }

            // Third pass: Changed records are taken from the new list, and each is paired with its
            // counterpart in the old list.
            for (int i = 0; i < newAggregatedData.Count; i++)
            {
                var sr = newAggregatedData[i];

                if (sr.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // IndexOf relies on SqlScanRecord equality to find the matching old record. If
                    // none matches, IndexOf returns -1 and the indexer throws
                    // ArgumentOutOfRangeException.
                    var oldsr = oldAggregatedData[oldAggregatedData.IndexOf(sr)];
                    var ip = sr.Ip;
                    string strName = newData.GetComputersNameByIp(ip);
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;

                    // Only add to this section if it has PortListening 80, 8080 or 443
                    bool atLeast80Or443 = false;
                    foreach (var sr_port in sr.listeningPorts)
                    {
                        if (sr_port == "80" || sr_port == "8080" || sr_port == "443")
                        {
                            atLeast80Or443 = true;
                            break;
                        }
                    }
                    if (!atLeast80Or443)
                        continue;

                    // Port text for the new side; the old side's text is built separately from
                    // oldsr below.
                    string portStr = string.Empty;
                    portStr = sr.GetWebPortListeningStatus();

                    var ip2 = oldsr.Ip;
                    string strName2 = oldData.GetComputersNameByIp(ip2);
                    if (String.IsNullOrEmpty(strName2))
                        strName2 = ip2;

                    // Only add to this section if it has PortListening 80, 8080 or 443
                    bool atLeast80Or443_2 = false;
                    // The old record must also have a web port. Because the new row is only added
                    // further down, skipping here drops the whole new/old pair.
                    foreach (var oldsr_port in oldsr.listeningPorts)
                    {
                        if (oldsr_port == "80" || oldsr_port == "8080" || oldsr_port == "443")
                        {
                            atLeast80Or443_2 = true;
                            break;
                        }
                    }
                    if (!atLeast80Or443_2)
                        continue;

                    string oldportStr = oldsr.GetWebPortListeningStatus();

                    string webServerType = "";
                    if (String.IsNullOrEmpty(sr.webServerType))
                        webServerType = newData.GetWebServerTypeByScanRecordId(sr.id);
                    else
                        webServerType = sr.webServerType;

                    // The Changed-New row comes first, with new-side name, ports and type.
                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(portStr, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");

                    // The old server type falls back to a lookup in oldData, not newData, keyed by
                    // the old record's id.
                    String oldWebServerType = "";
                    if (String.IsNullOrEmpty(oldsr.webServerType))
                        oldWebServerType = oldData.GetWebServerTypeByScanRecordId(oldsr.id);
                    else
                        oldWebServerType = oldsr.webServerType;

                    // The Changed-Old row directly follows its Changed-New row, so each pair stays
                    // adjacent in the table.
                    Paragraph[] oldRow = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName2, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(oldportStr, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(oldWebServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(oldRow, columnLayout, dt, "");
                    noChange = true;
                }
            }

            // With no change rows, a no-change row is added and content row 0 is recolored and
            // then removed from dt.Content. Otherwise the first column (change status) of the
            // non-header rows is shaded light gray.
            if (!noChange)
            {
                AddNoChangeRow(dt, 5);
                OfficeWordAPIUtil.SetRowColor(dt, 0, "white", "tableColor");
                dt.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(dt, 0, Color.LightGray);
            }

            // Sizing is applied after all rows exist, so it covers every row written above.
            OfficeWordAPIUtil.TableTextSize(dt);

            // Placement through pcm is the last step; the table is complete before it goes into
            // assessmentDoc.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, dt);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Builds the change table for servers with no domain. It compares only the "No Domain"
        /// entries of the two listening-port dictionaries, with no Mac data and no web-port filter.
        /// </summary>
        public static void AddNonActiveDirectoryServersTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table dt = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] columnLayout = { 25, 25, 25, 25 };
            Paragraph[] headers = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "Listening Port"), HorizontalAlignmentType.Center, true),
            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "Server Type"), HorizontalAlignmentType.Center, true)};

            ReportModernUtil.CreateHeaderRowReportModernization(headers, columnLayout, "", dt);
            
            bool noChange = false;
            // Empty lists stand in when the "No Domain" key is missing, so the loops below simply
            // write nothing for that side.
            List<SqlScanRecord> oldAggregatedData = new List<SqlScanRecord>();
            List<SqlScanRecord> newAggregatedData = new List<SqlScanRecord>();

            Dictionary<string, List<SqlScanRecord>> oldNetworkScans = oldNetworkAssessment.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> newNetworkScans = networkAssessment.GetAllListeningPorts();


            if(oldNetworkScans.ContainsKey("No Domain"))
            {
                // Assigns the dictionary's own list rather than a copy, so whatever
                // ApplyDifference does to these lists is also seen through oldNetworkScans.
                oldAggregatedData = oldNetworkScans["No Domain"];
            }
            if(newNetworkScans.ContainsKey("No Domain"))
            {
                newAggregatedData = newNetworkScans["No Domain"];
            }

            object oldObj = oldAggregatedData;
            object newObj = newAggregatedData;
            // Same boxing pattern as the web server table: the loops read DiffStatus through the
            // original list variables after this call.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObj, ref newObj); // NOSONAR

            // All three passes here walk newAggregatedData. Names and server types come from
            // networkAssessment, the new assessment, for Deleted rows as well.
            for (int i = 0; i < newAggregatedData.Count; i++)
            {
                var sr = newAggregatedData[i];

                if (sr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                { 
                    var ip = sr.Ip;
                    string strName = networkAssessment.GetComputersNameByIp(ip);
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;
                    // Unlike the web server table, the server type is always looked up by scan
                    // record id, and the port column uses GetPortListeningStatus instead of the
                    // web-only variant.
                    String webServerType = networkAssessment.GetWebServerTypeByScanRecordId(sr.id);

                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(sr.GetPortListeningStatus(), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");
                    noChange = true;
                }
            }

            for (int i = 0; i < newAggregatedData.Count; i++)
            {
                var sr = newAggregatedData[i];

                // Added records get the same four-column layout as Deleted ones; only the
                // localized status label differs.
                if (sr.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var ip = sr.Ip;
                    string strName = networkAssessment.GetComputersNameByIp(ip);
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;
                    String webServerType = networkAssessment.GetWebServerTypeByScanRecordId(sr.id);

                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(sr.GetPortListeningStatus(), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");
                    noChange = true;
                }
            }
            for (int i = 0; i < newAggregatedData.Count; i++)
            {
                var sr = newAggregatedData[i];

                // Changed records take their counterpart from the old list through IndexOf, which
                // depends on SqlScanRecord equality just like the web server table.
                if (sr.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    var oldsr = oldAggregatedData[oldAggregatedData.IndexOf(sr)];
                    var ip = sr.Ip;
                    string strName = networkAssessment.GetComputersNameByIp(ip);
                    if (String.IsNullOrEmpty(strName))
                        strName = ip;
                    String webServerType = networkAssessment.GetWebServerTypeByScanRecordId(sr.id);

                    Paragraph[] row = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(strName, HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(sr.GetPortListeningStatus(), HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(webServerType, HorizontalAlignmentType.Center)};

                    ReportModernUtil.CreateRowReportModernization(row, columnLayout, dt, "");
                    // The flag is set once the new row is written, even if the old row below is
                    // skipped.
                    noChange = true;

                    // Get the corresponding data from the old network assessment.
                    if (oldsr != null)
                    {
                        var ip2 = oldsr.Ip;
                        string strName2 = oldNetworkAssessment.GetComputersNameByIp(ip2);
                        if (String.IsNullOrEmpty(strName2))
                            strName2 = ip2;
                        // The old type is looked up in the old assessment using sr.id, the new
                        // record's id.
                        String oldWebServerType = oldNetworkAssessment.GetWebServerTypeByScanRecordId(sr.id);

                        Paragraph[] oldRow = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center),
                        OfficeWordAPIUtil.CreateParagraph(strName2, HorizontalAlignmentType.Center),
                        OfficeWordAPIUtil.CreateParagraph(oldsr.GetPortListeningStatus(), HorizontalAlignmentType.Center),
                        OfficeWordAPIUtil.CreateParagraph(oldWebServerType, HorizontalAlignmentType.Center)};

                        ReportModernUtil.CreateRowReportModernization(oldRow, columnLayout, dt, "");
                    }
                }
            }
            // Same end-of-table handling as the web server table, except AddNoChangeRow is passed
            // 4 here instead of 5.
            if (!noChange)
            {
                AddNoChangeRow(dt, 4);
                OfficeWordAPIUtil.SetRowColor(dt, 0, "white", "tableColor");
                dt.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(dt, 0, Color.LightGray);
            }

            // Text sizing runs last, so it covers whichever rows remain, including the lone
            // no-change row.
            OfficeWordAPIUtil.TableTextSize(dt);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, dt);

            Profiler.Trace("End");
        }

    }
}
