/*
 * Builds the change-report sections that compare an old and a new assessment: external domains
 * with their whois text and MX records, and the DNS A records of one domain. Each method loads the
 * matching lists from both AssessmentData objects and passes them to
 * NetworkAssessmentDiffer.ApplyDifference so that every item carries a DiffStatus. Only items
 * marked Deleted on the old side or Added on the new side are then rendered as Word tables. Each
 * table gets TableTextSize and is appended through AddTableMultiOrSingleCountingColumns with the
 * shared PageChunkManager. When nothing was rendered, a No Change marker is written instead, and
 * Profiler.Trace brackets each method.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using Independentsoft.Office.Word;
using System.Drawing;
using Utility;

using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Second ChangeReport iteration. Contains all of the old code retouched for SQLite db use.
    /// 
    /// </summary>
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Writes one block for each domain found only in the old data (heading, old whois table,
        /// MX table of deleted records) and one for each domain found only in the new data
        /// (centered name, new whois table, MX table). It ends with a No Change paragraph if
        /// neither kind occurred. Domains whose status is neither Deleted on the old side nor Added
        /// on the new side produce no output here.
        /// </summary>
        public static void AddExternalDomainsTable(ref WordDocument assessmentDoc, NetworkAssessment.SQLite.Data.AssessmentData newData, NetworkAssessment.SQLite.Data.AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // Despite its name, this flag becomes true as soon as any domain is rendered. It stays
            // false only when no domain was deleted or added, and that is the case that writes the
            // No Change paragraph at the end.
            bool noChangesNothingWasAddedOrDeleted = false;
            List<ExternalDomain> oldExternalDomains = oldData.GetExternalDomains();
            List<ExternalDomain> newExternalDomains = newData.GetExternalDomains();
            
            // ApplyDifference takes its arguments by ref as object, so the typed lists are placed
            // in object locals. The loops below read DiffStatus from the original typed lists, not
            // from these locals.
            object testObjOld = oldExternalDomains;
            object testObjNew = newExternalDomains;
            NetworkAssessmentDiffer.ApplyDifference(ref testObjOld, ref testObjNew);

            // Only old-side domains marked Deleted are rendered in this loop.
            foreach (ExternalDomain oldDomain in oldExternalDomains)
            {
                if (oldDomain.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    noChangesNothingWasAddedOrDeleted = true;

                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, oldDomain.Name, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    // Whois table: a single full-width column whose one body cell holds the whole
                    // whois text.
                    Table externalDomainsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    int[] widths = new int[1] { 100 };
                    // Fixed layout keeps the column at the width given below instead of letting
                    // Word size it to fit long whois lines.
                    externalDomainsTable.Layout = TableLayout.Fixed;
                    Paragraph[] externalDomainsHeaderParagraphs = new Paragraph[1] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S97", "Old Whois Record"), HorizontalAlignmentType.Center, true) };
                    ReportModernUtil.CreateHeaderRowReportModernization(externalDomainsHeaderParagraphs, widths, "", externalDomainsTable);
                    Row whoisRow = new Row();
                    Cell whoisCell = new Cell()
                    {
                        Width = new Width() { Type = TableWidthUnit.Percentage, Value = 100 }
                    };
                    // The whois is decoded from Base64. If decoding throws, the exception is
                    // logged and the stored string is used unchanged.
                    string whois = oldDomain.Whois;
                    try
                    {
                        whois = Utility.DecodeFrom64(whois);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error decoding Internet Domain Old Whois: " + e?.ToString());
                    }
                    string cleanedWhois = String.Empty;
                    // A null whois leaves cleanedWhois empty, so the Split below yields one empty
                    // line and the cell gets one blank paragraph.
                    if (whois != null)
                    {
                        int termsIndex = whois.IndexOf("TERMS OF USE:");
                        int registrantIndex = whois.IndexOf("Registrant:");
                        cleanedWhois = whois;
                        // Removes the text from "TERMS OF USE:" up to "Registrant:". For example,
                        // "Domain: x\nTERMS OF USE: ...\nRegistrant: y" becomes "Domain:
                        // x\nRegistrant: y". Both indexes must be above 0, so a missing marker
                        // (-1) or one at position 0 leaves the text unchanged.
                        if (termsIndex > 0 && registrantIndex > 0)
                        { 
                            //found one, so remove this disclaimer.
                            cleanedWhois = whois.Substring(0, termsIndex) + whois.Substring(registrantIndex);
                        }
                    }                                        
                    // Handles both LF and CRLF line ends. StringSplitOptions.None keeps empty
                    // lines, so each line, blank ones included, becomes its own centered paragraph
                    // and the whois keeps its line layout inside the single cell.
                    string[] whoisLines = cleanedWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);                    
                    foreach (string line in whoisLines)
                    {
                        Independentsoft.Office.Word.Paragraph whoisParagraph = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center);
                        whoisCell.Add(whoisParagraph);
                    }
                    whoisRow.Add(whoisCell);
                    ReportModernUtil.AddRowToTableReportModernization(externalDomainsTable, whoisRow, 0);

                    OfficeWordAPIUtil.TableTextSize(externalDomainsTable);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, externalDomainsTable);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                    Table mxTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    // The widths array is reused for the three MX columns (status, host with
                    // preference, TTL). Like the single 100 above, these widths sum to 100.
                    widths = new int[3] { 20, 60, 20 };
                    int mxRecordsFound = 0;
                    Paragraph[] mxHeaderParagraphs = new Paragraph[3] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S98", "MXMailServer(Preference)"), HorizontalAlignmentType.Center, true), OfficeWordAPIUtil.CreateParagraph("TTL", HorizontalAlignmentType.Center, true) };
                    ReportModernUtil.CreateHeaderRowReportModernization(mxHeaderParagraphs, widths, "", mxTable);
                    // Lists only the old domain's MX records marked Deleted. The middle column
                    // joins hostname and preference, e.g. "mail.example.com(10)".
                    for (int x = 0; x < oldDomain.MxRecords.Count; x++)
                    {
                        DnsRecord oldMxRecord = oldDomain.MxRecords[x];
                        if (oldMxRecord.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                          
                            Paragraph[] mxRowParagraphs = new Paragraph[3] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(oldMxRecord.Hostname + "(" + oldMxRecord.Preference + ")", HorizontalAlignmentType.Center), OfficeWordAPIUtil.CreateParagraph(oldMxRecord.Ttl, HorizontalAlignmentType.Center) };
                            ReportModernUtil.CreateRowReportModernization(mxRowParagraphs, widths, mxTable, "", 1);
                            // This counter decides whether the no-change row is needed below.
                            mxRecordsFound++;
                        }
                    }
                    OfficeWordAPIUtil.TableTextSize(mxTable);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, mxTable);
                    // When no MX row was written, AddNoChangeRow is called with the table's column
                    // count of 3.
                    if (mxRecordsFound == 0)
                    {
                        AddNoChangeRow(mxTable, 3);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
                }
            }
            // Covers domains that exist only in the new data. The name is written as a centered
            // paragraph rather than with the Heading 2 style used for deleted domains.
            foreach (ExternalDomain newDomain in newExternalDomains)
            {
                if (newDomain.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    noChangesNothingWasAddedOrDeleted = true;
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, newDomain.Name, HorizontalAlignmentType.Center, false, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    Table externalDomainsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    int[] widths = new int[1] { 100 };
                    externalDomainsTable.Layout = TableLayout.Fixed;
                    Paragraph[] externalDomainsHeaderParagraphs = new Paragraph[1] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S99", "New Whois Record"), HorizontalAlignmentType.Center, true) };
                    ReportModernUtil.CreateHeaderRowReportModernization(externalDomainsHeaderParagraphs, widths, "", externalDomainsTable);
                    Row whoisRow = new Row();
                    Cell whoisCell = new Cell();
                    string whois = newDomain.Whois;
                    // Unlike the deleted-domain branch, a failed Base64 decode here is ignored
                    // without logging, and the stored string is kept.
                    try
                    {
                        whois = Utility.DecodeFrom64(whois);
                    }
                    catch
                    {

                    }
                    string cleanedWhois = String.Empty;
                    if (whois != null)
                    {
                        int termsIndex = whois.IndexOf("TERMS OF USE:");
                        int registrantIndex = whois.IndexOf("Registrant:");
                        cleanedWhois = whois;
                        // Same disclaimer removal as above: it applies only when both markers are
                        // found at a position greater than 0.
                        if (termsIndex > 0 && registrantIndex > 0)
                        { 
                            //found one, so remove this disclaimer.
                            cleanedWhois = whois.Substring(0, termsIndex) + whois.Substring(registrantIndex);
                        }
                    }
                    string[] whoisLines = cleanedWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (string line in whoisLines)
                    {
                        Independentsoft.Office.Word.Paragraph whoisParagraph = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center);
                        whoisCell.Add(whoisParagraph);
                    }

                    whoisRow.Add(whoisCell);
                    ReportModernUtil.AddRowToTableReportModernization(externalDomainsTable, whoisRow, 0);
                    OfficeWordAPIUtil.TableTextSize(externalDomainsTable);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, externalDomainsTable);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                    Table mxTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    widths = new int[3] { 20, 60, 20 };
                    int mxRecordsFound = 0;
                    Paragraph[] mxHeaderParagraphs = new Paragraph[3] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S98", "MXMailServer(Preference)"), HorizontalAlignmentType.Center, true), OfficeWordAPIUtil.CreateParagraph("TTL", HorizontalAlignmentType.Center, true) };
                    ReportModernUtil.CreateHeaderRowReportModernization(mxHeaderParagraphs, widths, "", mxTable);
                    // Each MX record that passes this DiffStatus check gets a row labeled with the
                    // Added status text.
                    for (int x = 0; x < newDomain.MxRecords.Count; x++)
                    {
                        DnsRecord newMxRecord = newDomain.MxRecords[x];
                        if (newMxRecord.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                         
                            Paragraph[] mxRowParagraphs = new Paragraph[3] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center),
                                OfficeWordAPIUtil.CreateParagraph(newMxRecord.Hostname + "(" + newMxRecord.Preference + ")", HorizontalAlignmentType.Center), OfficeWordAPIUtil.CreateParagraph(newMxRecord.Ttl, HorizontalAlignmentType.Center) };
                            ReportModernUtil.CreateRowReportModernization(mxRowParagraphs, widths, mxTable, "", 1);
                            mxRecordsFound++;
                        }
                    }
                    OfficeWordAPIUtil.TableTextSize(mxTable);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, mxTable);
                    // Same no-change fallback as in the deleted-domain block, again with 3
                    // columns.
                    if (mxRecordsFound == 0)
                    {
                        AddNoChangeRow(mxTable, 3);
                    }
                }
            }

            // A plain paragraph is used rather than a table row, because no table exists when no
            // domain was rendered.
            if (!noChangesNothingWasAddedOrDeleted)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"), HorizontalAlignmentType.Center, false, true);
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Builds one three-column table of A records for a domain pair. Deleted records from the
        /// old domain come first, then added records from the new domain, each group sorted by IP.
        /// Each side's records are fetched by that domain's id from its own AssessmentData.
        /// </summary>
        public static void AddDnsTable(ref WordDocument assessmentDoc, NetworkAssessment.SQLite.Data.SqlDomain newDomain, NetworkAssessment.SQLite.Data.SqlDomain oldDomain, NetworkAssessment.SQLite.Data.AssessmentData newData, NetworkAssessment.SQLite.Data.AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            Table dnsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Columns are status, IP and host, with widths summing to 100.
            int[] widths = new int[3] { 20, 40, 40 };
            Paragraph[] dnsHeaderParagraphs = new Paragraph[3] { OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("IP", HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S191", "Host"), HorizontalAlignmentType.Center, true) };
            ReportModernUtil.CreateHeaderRowReportModernization(dnsHeaderParagraphs, widths, "", dnsTable);

            bool noChangesNothingWasAddedOrDeleted = false;
            List<DnsRecord> newDnsRecords = newData.GetDnsARecordsForDomain(newDomain.id);
            List<DnsRecord> oldDnsRecords = oldData.GetDnsARecordsForDomain(oldDomain.id);

            object testObjOld = oldDnsRecords;
            object testObjNew = newDnsRecords;
            // The diff runs on the unsorted lists. Sorting afterwards only changes row order; each
            // record keeps the DiffStatus the differ gave it.
            NetworkAssessmentDiffer.ApplyDifference(ref testObjOld, ref testObjNew);
            // Sorting by IP puts records that share an address next to each other, which the
            // previous/next IP check below relies on.
            DnsRecordComparerByIp comparer = new DnsRecordComparerByIp();
            newDnsRecords.Sort(comparer);
            oldDnsRecords.Sort(comparer);

            string previousIP = "";
            for (int i = 0; i < oldDnsRecords.Count; i++)
            {
                DnsRecord record = oldDnsRecords[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // At the last index, i + 1 is out of range. The exception is swallowed and
                    // nextIP stays empty, so the last record is compared only with its
                    // predecessor.
                    string nextIP = "";
                    try
                    {
                        nextIP = oldDnsRecords[i + 1].Ip;
                    }
                    catch
                    {
                        //end of list.
                    }
                    Row dnsRow = new Row();
                    Cell statusCell = new Cell();
                    Cell ipCell = new Cell();
                    Cell hostCell = new Cell();

                    dnsRow.Add(statusCell);
                    dnsRow.Add(ipCell);
                    dnsRow.Add(hostCell);

                    // The row is added to the table first, and its three cells are filled
                    // afterwards.
                    ReportModernUtil.AddRowToTableReportModernization(dnsTable, dnsRow, 1);
                    // An IP equal to its neighbor's in sorted order means several hostnames share
                    // one address. Such rows get red runs built directly instead of paragraphs
                    // with the tabletext style.
                    if (record.Ip == previousIP || record.Ip == nextIP)
                    {
                        Paragraph ipPara = new Paragraph();
                        Independentsoft.Office.Word.Run ipTextRun = OfficeWordAPIUtil.CreateRunColor(record.Ip, false, false, false, "red");
                        ipPara.Add(ipTextRun);
                        Paragraph hostPara = new Paragraph();
                        Independentsoft.Office.Word.Run hostTextRun = OfficeWordAPIUtil.CreateRunColor(record.Hostname, false, false, false, "red");
                        hostPara.Add(hostTextRun);
                       
                        ipCell.Add(ipPara);
                        hostCell.Add(hostPara);

                    }
                    else
                    {
                        ipCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                        hostCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                    }
                    // The status cell always uses the tabletext style, even when the IP and host
                    // cells are red.
                    statusCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                    
                    noChangesNothingWasAddedOrDeleted = true;
                }
                // Updated on every iteration, not only for deleted records, so the next record is
                // compared with its actual sorted predecessor.
                previousIP = record.Ip;
            }
            // Reset so the first new record is not compared with the last old IP.
            previousIP = String.Empty;
            for (int i = 0; i < newDnsRecords.Count; i++)
            {
               
                DnsRecord record = newDnsRecords[i];
                if (record.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string nextIP = "";
                    try
                    {
                        nextIP = newDnsRecords[i + 1].Ip;
                    }
                    catch
                    {
                        //end of list.
                    }
                    Row dnsRow = new Row();
                    Cell statusCell = new Cell();
                    Cell ipCell = new Cell();
                    Cell hostCell = new Cell();

                    dnsRow.Add(statusCell);
                    dnsRow.Add(ipCell);
                    dnsRow.Add(hostCell);

                   // Same row-first, then fill order as in the deleted loop.
                   ReportModernUtil.AddRowToTableReportModernization(dnsTable, dnsRow, 1);
                    // Same shared-IP highlighting, applied to the sorted new records.
                    if (record.Ip == previousIP || record.Ip == nextIP)
                    {
                        Paragraph ipPara = new Paragraph();
                        Independentsoft.Office.Word.Run ipTextRun = OfficeWordAPIUtil.CreateRunColor(record.Ip, false, false, false, "red");
                        ipPara.Add(ipTextRun);
                        Paragraph hostPara = new Paragraph();
                        Independentsoft.Office.Word.Run hostTextRun = OfficeWordAPIUtil.CreateRunColor(record.Hostname, false, false, false, "red");
                        hostPara.Add(hostTextRun);

                        ipCell.Add(ipPara);
                        hostCell.Add(hostPara);
                    }
                    else
                    {
                        ipCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                        hostCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                    }
                    statusCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, false, false, false, tableStyle: "tabletext"));
                    noChangesNothingWasAddedOrDeleted = true;
                }
                // As in the old loop, previousIP tracks every record, not only added ones.
                previousIP = record.Ip;

            }

            // When no record was written, AddNoChangeRow is called. Row 0 is then colored white
            // with the tablecolor style, and the first entry of the table's content is removed.
            if (!noChangesNothingWasAddedOrDeleted)
            {
                AddNoChangeRow(dnsTable, 5);
                OfficeWordAPIUtil.SetRowColor(dnsTable, 0, "white", "tablecolor");
                dnsTable.Content.RemoveAt(0);
               
               
            }
            else
            {
                // When changed rows exist, the status column of every non-header row is shaded
                // light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(dnsTable, 0, System.Drawing.Color.LightGray);
            }

            // Text size is applied only after all rows are in place so that it covers them. The
            // table is then appended through the page chunk manager, followed by one empty
            // paragraph.
            OfficeWordAPIUtil.TableTextSize(dnsTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, dnsTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Profiler.Trace("End");
        }
    }

}
