/*
 * Builds two change-report tables in a Word document, comparing listening ports recorded by an old
 * and a new assessment. One table covers web servers in a domain and the other covers hosts filed
 * under the "No Domain" key. Each method gathers scan records from both AssessmentData objects and
 * hands the old and new lists together to NetworkAssessmentDiffer.ApplyDifference. It then makes
 * separate passes that emit Deleted, Added and Changed rows, chosen by each record's DiffStatus.
 * Both methods share the same four-column layout and finishing steps, and hand the finished table
 * to the PageChunkManager for placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ionic.Zip;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// Adds the web-server change table for one domain, built from two sources. The first is
        /// port scan records stored under the domain's name; the second is Mac web servers
        /// converted to scan records. Only records listening on port 80, 8080 or 443 produce rows.
        /// When no row is written, the table is reduced to a single no-change row and its header is
        /// dropped.
        /// </summary>
        public static void AddWebServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            // A fresh table per call; every header, data and no-change row below is added to this
            // one instance.
            Table table = OfficeWordAPIUtil.BasicTable();

            // Four equal width values, one per column, passed to the header row and to every data
            // row so all rows line up.
            int[] array = new int[4] { 25, 25, 25, 25 };

            Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "Listening Port"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "Server Type"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            // The header row is created before any data row, so it is the first row of the table;
            // the no-change branch at the end relies on that when it removes row 0.
            OfficeWordAPIUtil.CreateHeaderRow(new Independentsoft.Office.Word.Paragraph[4] { paragraph, paragraph2, paragraph3, paragraph4 }, array, "", table);

            // Both dictionaries are looked up by domain name below; a domain absent from a
            // dictionary contributes no port records, only Mac entries.
            Dictionary<string, List<SqlScanRecord>> allListeningPorts         = newData.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> oldAllListeningPortsByIP = oldData.GetAllListeningPorts();

            List<macos.MacServer> macServers;
            // Mac web servers are queried only when the assessment has Mac data tables; otherwise
            // an empty list is used, so the conversion below adds nothing.
            if (newData.HasMacDataTables())
            {
                macServers = newData.GetMacWebServersForDomain(newDomain.id);
            }
            else
            {
                macServers = new List<macos.MacServer>();
            }

            List<macos.MacServer> oldMacServers;
            if (oldData.HasMacDataTables())
            {
                oldMacServers = oldData.GetMacWebServersForDomain(newDomain.id);
            }
            else
            {
                oldMacServers = new List<macos.MacServer>();
            }


            // The new-side list merges the domain's scan records with converted Mac servers, so
            // both kinds go through the same diff and row logic.
            List<SqlScanRecord> list = new List<SqlScanRecord>();
            if (allListeningPorts.ContainsKey(newDomain.name))
            {
                List<SqlScanRecord> collection = allListeningPorts[newDomain.name];
                list.AddRange(collection);
            }
            list.AddRange(macos.MacServerDataAdapter.ToScanRecordCollection(macServers, newData));


            // The old-side list is built the same way from the old assessment, using the old
            // domain's name as the dictionary key.
            List<SqlScanRecord> list2 = new List<SqlScanRecord>();
            if (oldAllListeningPortsByIP.ContainsKey(oldDomain.name))
            {
                List<SqlScanRecord> collection2 = oldAllListeningPortsByIP[oldDomain.name];
                list2.AddRange(collection2);
            }
            list2.AddRange(macos.MacServerDataAdapter.ToScanRecordCollection(oldMacServers, oldData));

            // Set whenever any data row is written; it decides between the normal table and the
            // no-change form at the end.
            bool flag = false;
            object removedObj = list2;
            object addedObj = list;
            // The lists are passed as object references, and the passes below read DiffStatus on
            // the records of these same list instances after the call.
            global::NetworkAssessment.NetworkAssessmentDiffer.ApplyDifference(ref removedObj, ref addedObj);
            // First pass: rows for records whose DiffStatus is Deleted, labelled "Deleted" and
            // named using the old assessment's computer-name lookup.
            for (int i = 0; i < list2.Count; i++)
            {
                SqlScanRecord record = list2[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    var ip = record.Ip;

                    // When no computer name is known for the IP, the IP itself fills the Computer
                    // Name column, so the cell is never left empty by a missing name.
                    var computer_name = oldData.GetComputersNameByIp(ip);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = ip;
                    }

                    // Keeps only web servers: the scan must list port 80, 8080 or 443 as an exact
                    // string. For example, ports {"22","8080"} match on the second entry and the
                    // loop stops; {"22","8443"} match nothing and the record is skipped. A record
                    // with no listening ports is always skipped.
                    bool web_port_listening = false;

                    foreach (var listening_port in record.listeningPorts)
                        if (listening_port == "80" || listening_port == "8080" || listening_port == "443")
                        {
                            web_port_listening = true;
                            break;
                        }

                    if (!web_port_listening)
                        continue;

                    string webportListeningStatus = String.Empty;
                    // The port column shows the record's web-port status text rather than every
                    // listening port.
                    webportListeningStatus = record.GetWebPortListeningStatus();

                    string webStatus = "";
                    // The record's own webServerType wins; only when it is null or empty is the
                    // type looked up in the new assessment by the record's id.
                    if (String.IsNullOrEmpty(record.webServerType))
                    {
                        webStatus = newData.GetWebServerTypeByScanRecordId(record.id);
                    }
                    else
                    {
                        webStatus = record.webServerType;
                    }

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                    {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webportListeningStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                    };
                    // Once this row is written the table is no longer empty, so the flag set next
                    // keeps the header row.
                    OfficeWordAPIUtil.CreateRow(row, array, table);
                    flag = true;
                }
            }

            // Second pass: walks list2 and writes rows labelled "Added" for records whose
            // DiffStatus is Added, naming them through the new assessment.
            for (int i = 0; i < list2.Count; i++)
            {
                SqlScanRecord record = list2[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var ip = record.Ip;

                    var computer_name = newData.GetComputersNameByIp(ip);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = ip;
                    }

                    bool web_port_listening = false;

                    foreach (var listening_port in record.listeningPorts)
                        if (listening_port == "80" || listening_port == "8080" || listening_port == "443")
                        {
                            web_port_listening = true;
                            break;
                        }

                    if (!web_port_listening)
                        continue;

                    string webportListeningStatus1 = String.Empty;
                    webportListeningStatus1 = record.GetWebPortListeningStatus();

                    string webStatus = "";
                    if (String.IsNullOrEmpty(record.webServerType))
                    {
                        webStatus = newData.GetWebServerTypeByScanRecordId(record.id);
                    }
                    else
                    {
                        webStatus = record.webServerType;
                    }

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                            {
                                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(webportListeningStatus1, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                            };
                    OfficeWordAPIUtil.CreateRow(row, array, table);
                    flag = true;
                }
            }

            // Third pass: for each Changed record in the new list, writes a Changed-New row and
            // then a Changed-Old row describing the same host as the earlier scan saw it.
            for (int i = 0; i < list.Count; i++)
            {
                SqlScanRecord record = list[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is the element of list2 that IndexOf finds for this
                    // record, so the pairing depends on how SqlScanRecord equality is defined.
                    SqlScanRecord record2 = list2[list2.IndexOf(record)];

                    string id = record.Ip;
                    string computer_name = newData.GetComputersNameByIp(id);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = id;
                    }

                    bool web_port_listening = false;

                    foreach (var listening_port in record.listeningPorts)
                        if (listening_port == "80" || listening_port == "8080" || listening_port == "443")
                        {
                            web_port_listening = true;
                            break;
                        }

                    // A changed record without a web port on the new side produces neither row.
                    if (!web_port_listening)
                        continue;

                    string webportListeningStatus = String.Empty;
                    webportListeningStatus = record.GetWebPortListeningStatus();

                    string id_old = record2.Ip;
                    string computer_name_old = oldData.GetComputersNameByIp(id_old);
                    if (string.IsNullOrEmpty(computer_name_old))
                    {
                        computer_name_old = id_old;
                    }

                    // The old counterpart must also list a web port. If it does not, both rows are
                    // skipped, even though the new side qualified. The flag is left unchanged in
                    // that case.
                    bool web_port_listening_old = false;

                    foreach (var listening_port in record2.listeningPorts)
                    {
                        if (listening_port == "80" || listening_port == "8080" || listening_port == "443")
                        {
                            web_port_listening_old = true;
                            break;
                        }
                    }

                    if (!web_port_listening_old)
                    {
                        continue;
                    }

                    string webportListeningStatusOld = String.Empty;
                    webportListeningStatusOld = record2.GetWebPortListeningStatus();

                    string webStatus = "";
                    if (String.IsNullOrEmpty(record.webServerType))
                    {
                        webStatus = newData.GetWebServerTypeByScanRecordId(record.id);
                    }
                    else
                    {
                        webStatus = record.webServerType;
                    }

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                    {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webportListeningStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                    };
                    // The Changed-New row is added before the Changed-Old row, so each pair
                    // appears new-first in the table.
                    OfficeWordAPIUtil.CreateRow(row, array, table);

                    string webStatusOld = "";
                    // Uses the old record's own webServerType when present, otherwise the old
                    // assessment's lookup.
                    if (String.IsNullOrEmpty(record2.webServerType))
                    {
                        webStatusOld = oldData.GetWebServerTypeByScanRecordId(record.id);
                    }
                    else
                    {
                        webStatusOld = record2.webServerType;
                    }

                    Independentsoft.Office.Word.Paragraph[] rowOld = new Independentsoft.Office.Word.Paragraph[4]
                    {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(computer_name_old, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webportListeningStatusOld, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webStatusOld, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                    };
                    OfficeWordAPIUtil.CreateRow(rowOld, array, table);
                    // The flag is set only after both rows of the pair exist, so skipped pairs
                    // never count as changes.
                    flag = true;
                }
            }

            // With no data rows, a no-change row is added. Row 0 is coloured white, and the first
            // content entry, the header row created at the start, is removed. That leaves only the
            // no-change row.
            if (!flag)
            {
                AddNoChangeRow(table, 5);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tableColor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // With data present, column 0 (the change status) of every non-header row is
                // shaded light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            // Text sizing is applied after all rows exist, so it covers header, data and no-change
            // rows alike.
            OfficeWordAPIUtil.TableTextSize(table);

            // The finished table is handed to the page chunk manager, which decides how it is laid
            // out in assessmentDoc.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }


        /// <summary>
        /// Adds the change table for hosts that the assessments file under the "No Domain" key. It
        /// lists every such record's listening ports, with no web-port filter, and always takes the
        /// server type from the assessment lookup rather than from the record.
        /// </summary>
        public static void AddNonActiveDirectoryServersTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] array = new int[4] { 25, 25, 25, 25 };

            Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "Listening Port"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            Independentsoft.Office.Word.Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "Server Type"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center, boldFont: true);
            OfficeWordAPIUtil.CreateHeaderRow(new Independentsoft.Office.Word.Paragraph[4] { paragraph, paragraph2, paragraph3, paragraph4 }, array, "", table);

            // Set whenever a data row is written; it decides between the normal table and the
            // no-change form at the end.
            bool flag = false;

            Dictionary<string, List<SqlScanRecord>> oldAllListeningPortsByIP = oldNetworkAssessment.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> allListeningPortsByIP    = networkAssessment.GetAllListeningPorts();


            List<SqlScanRecord> oldListeningPortsForNoDomain = new List<SqlScanRecord>();
            List<SqlScanRecord> listeningPortsForNoDomain    = new List<SqlScanRecord>();

            // If either assessment has no "No Domain" entry, that side stays an empty list, so
            // every record on the other side is compared against nothing.
            if (oldAllListeningPortsByIP.ContainsKey("No Domain"))
            {
                oldListeningPortsForNoDomain = oldAllListeningPortsByIP["No Domain"];
            }
            if (allListeningPortsByIP.ContainsKey("No Domain"))
            {
                listeningPortsForNoDomain = allListeningPortsByIP["No Domain"];
            }


            // The lists are passed as object references, and the three passes below read
            // DiffStatus on the records of these same lists after the call.
            object removedObj = oldListeningPortsForNoDomain;
            object addedObj   = listeningPortsForNoDomain;
            global::NetworkAssessment.NetworkAssessmentDiffer.ApplyDifference(ref removedObj, ref addedObj);


            // First pass writes "Deleted" rows for records in the new-side list whose DiffStatus
            // is Deleted, using the new assessment for names and server types.
            for (int i = 0; i < listeningPortsForNoDomain.Count; i++)
            {
                SqlScanRecord record = listeningPortsForNoDomain[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    var ip = record.Ip;

                    var computer_name = networkAssessment.GetComputersNameByIp(ip);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = ip;
                    }

                    // The server type here always comes from the assessment lookup by record id;
                    // the record's own webServerType is not consulted in this method.
                    var webStatus = networkAssessment.GetWebServerTypeByScanRecordId(record.id);

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                    {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(record.GetPortListeningStatus(), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                    };
                    // GetPortListeningStatus feeds the port column, so the column reflects the
                    // record's ports as a whole rather than only ports 80, 8080 and 443.
                    OfficeWordAPIUtil.CreateRow(row, array, table);
                    flag = true;
                }
            }


            // Second pass writes "Added" rows for new-side records whose DiffStatus is Added.
            for (int i = 0; i < listeningPortsForNoDomain.Count; i++)
            {
                SqlScanRecord record = listeningPortsForNoDomain[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var ip = record.Ip;

                    var computer_name = networkAssessment.GetComputersNameByIp(ip);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = ip;
                    }

                    var webStatus = networkAssessment.GetWebServerTypeByScanRecordId(record.id);

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                            {
                                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(record.GetPortListeningStatus(), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                            };
                    OfficeWordAPIUtil.CreateRow(row, array, table);
                    flag = true;
                }
            }


            // Third pass writes a Changed-New row for each Changed record and, when an old
            // counterpart is available, a Changed-Old row right after it.
            for (int i = 0; i < listeningPortsForNoDomain.Count; i++)
            {
                SqlScanRecord record = listeningPortsForNoDomain[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is the element at the position IndexOf returns for this
                    // record in the old list, matched by SqlScanRecord equality.
                    SqlScanRecord record2 = oldListeningPortsForNoDomain[oldListeningPortsForNoDomain.IndexOf(record)];

                    string id = record.Ip;
                    string computer_name = networkAssessment.GetComputersNameByIp(id);
                    if (string.IsNullOrEmpty(computer_name))
                    {
                        computer_name = id;
                    }

                    var webStatus = networkAssessment.GetWebServerTypeByScanRecordId(record.id);

                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4]
                    {
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(computer_name, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(record.GetPortListeningStatus(), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph(webStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                    };
                    OfficeWordAPIUtil.CreateRow(row, array, table);
                    // Unlike the web-server table, a Changed record counts as a change as soon as
                    // its Changed-New row exists, whether or not the old row follows.
                    flag = true;

                    // The Changed-Old row is written only when a counterpart is present; otherwise
                    // the new row stands alone.
                    if (record2 != null)
                    {
                        string id2            = record2.Ip;
                        // The old row's name comes from the old assessment, falling back to the
                        // old record's IP when no name is known.
                        string computer_name2 = oldNetworkAssessment.GetComputersNameByIp(id2);
                        if (string.IsNullOrEmpty(computer_name2))
                        {
                            computer_name2 = id2;
                        }

                        var oldWebStatus = oldNetworkAssessment.GetWebServerTypeByScanRecordId(record.id);

                        Independentsoft.Office.Word.Paragraph[] row2 = new Independentsoft.Office.Word.Paragraph[4]
                        {
                                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(computer_name2, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(record2.GetPortListeningStatus(), global::Independentsoft.Office.Word.HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(oldWebStatus, global::Independentsoft.Office.Word.HorizontalAlignmentType.Center)
                        };
                        OfficeWordAPIUtil.CreateRow(row2, array, table);
                    }
                }
            }

            // With no data rows, the table becomes a single no-change row. Row 0 is coloured
            // white, and the header row, which was created first, is removed from table.Content.
            if (!flag)
            {
                AddNoChangeRow(table, 4);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tableColor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // With data present, the change-status column of every non-header row is shaded
                // light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);

            // Text sizing has already been applied to the complete table, which is now passed to
            // the page chunk manager for placement in assessmentDoc.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }

    }
}
