/*
 * Writes the change sections of the full-detail comparison report into a Word document, one for
 * external domains and one for a domain's DNS A records. Each method reads the same kind of list
 * from the old and new AssessmentData and passes both through
 * NetworkAssessmentDiffer.ApplyDifference, so that the items carry a DiffStatus. It then walks the
 * old list for Deleted items and the new list for Added ones. Tables are built with the
 * OfficeWordAPIUtil helpers, sized with TableTextSize and placed through the PageChunkManager. A
 * local flag named noChange becomes true once any change is written, and a No Change marker is
 * added only when it stays false.
 */
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
		/// <summary>
		/// For each external domain marked Deleted in the old data or Added in the new data, writes
		/// the domain name, a one-column Whois table and an MX record table, all appended to
		/// assessmentDoc in that order. Labels are looked up through IL8NHelper with the class's
		/// category, with the English text as the fallback argument.
		/// </summary>
		public static void AddExternalDomainsTable(ref WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            // Despite its name, this flag turns true as soon as any added or deleted domain is
            // written. Only if it is still false after both loops is the No Change paragraph
            // emitted.
            bool noChange = false;
            List<ExternalDomain> oldInternetDomains = oldData.GetExternalDomains();
            List<ExternalDomain> newInternetDomains = newData.GetExternalDomains();
            // ApplyDifference takes both lists as ref object, so they are first held in object
            // locals. The loops below read the DiffStatus values through the original typed
            // variables, not through these locals.
            object oldDomainsObject = oldInternetDomains;
            object newDomainsObject = newInternetDomains;
            NetworkAssessmentDiffer.ApplyDifference(ref oldDomainsObject, ref newDomainsObject);
            // Walks the old-data domains. The loop variable is named newDomain, but here it holds
            // an item from the old list.
            foreach (ExternalDomain newDomain in oldInternetDomains)
            {
                if (newDomain.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    noChange = true;
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    // Deleted domains get a Heading 2 title. The Added branch below writes the
                    // name as a plain paragraph through AddParagraph instead.
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, newDomain.Name, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);


                    // The Whois table has one fixed-layout column. Its header and its single cell
                    // both span 100 percent of the width.
                    Independentsoft.Office.Word.Tables.Table SummaryTableWhois = OfficeWordAPIUtil.BasicTable();
                    int[] WidthszWhois = new int[] { 100 };
                    SummaryTableWhois.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;
                    OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S97", "Old Whois Record"), HorizontalAlignmentType.Center, true, false, false) }, WidthszWhois, "", SummaryTableWhois);

                    Independentsoft.Office.Word.Tables.Row rowWhois = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell cellWhois = new Independentsoft.Office.Word.Tables.Cell
                    {
                        Width = new Independentsoft.Office.Word.Tables.Width
                        {
                            Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent,
                            Value = 100
                        }
                    };
                    string whois = newDomain.Whois;
                    // If decoding throws, the error is logged and whois keeps the stored,
                    // undecoded value, so the raw text is printed instead.
                    try
                    {
                        whois = Utility.DecodeFrom64(whois);
                    }
                    catch (Exception ex)
                    {
                        global::NetworkAssessment.Util.ReportLogger.Log("Error decoding Internet Domain Old Whois: " + ex.ToString());
                    }
                    string whoisTrimmed = string.Empty;
                    // A null whois leaves whoisTrimmed empty. Split then returns one empty string,
                    // so the cell still gets one blank paragraph.
                    if (whois != null)
                    {
                        int indexOfTerms = whois.IndexOf("TERMS OF USE:");
                        int indexOfRegistrant = whois.IndexOf("Registrant:");
                        whoisTrimmed = whois;
                        // Cuts out the block from "TERMS OF USE:" up to "Registrant:". For
                        // example, with the terms marker at index 100 and the registrant marker at
                        // 400, characters 0–99 are kept and the text resumes at 400. A marker
                        // found at index 0, or not found at all (-1), leaves the text whole.
                        if (indexOfTerms > 0 && indexOfRegistrant > 0)
                        {
                            whoisTrimmed = whois.Substring(0, indexOfTerms) + whois.Substring(indexOfRegistrant);
                        }
                    }
                    // Both line-ending forms are separators, so LF and CRLF text split the same
                    // way. StringSplitOptions.None keeps blank lines, which become empty
                    // paragraphs.
                    string[] whoisTokens = whoisTrimmed.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (string token in whoisTokens)
                    {
                        // Each line becomes its own centred paragraph inside the single cell, so
                        // the record keeps its line structure.
                        cellWhois.Add(OfficeWordAPIUtil.CreateParagraph(token,
                               HorizontalAlignmentType.Center, false, false, false));
                    }
                    rowWhois.Add(cellWhois);

                    OfficeWordAPIUtil.AddRowToTable(SummaryTableWhois, rowWhois);


                    OfficeWordAPIUtil.TableTextSize(SummaryTableWhois);
                    // The finished Whois table is handed to the page-chunk manager, which decides
                    // how it is placed in the document.
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, SummaryTableWhois);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                    // The MX table has three columns sized 20/60/20 for change status, mail server
                    // with preference, and TTL.
                    Independentsoft.Office.Word.Tables.Table SummaryTableMx = OfficeWordAPIUtil.BasicTable();
                    int[] Widthsz = new int[] { 20, 60, 20 };
                    int counterDeletedMX = 0;
                    OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] 
                           { 
                               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S58","Change Status"),HorizontalAlignmentType.Center, true, false, false),
                               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S98","MXMailServer(Preference)"), HorizontalAlignmentType.Center,true,false,false),
                               OfficeWordAPIUtil.CreateParagraph("TTL", HorizontalAlignmentType.Center,true,false,false),
                           },
                           Widthsz, "", SummaryTableMx);

                    // Only MX records whose DiffStatus is Deleted produce rows, and
                    // counterDeletedMX counts them.
                    for (int i = 0; i < newDomain.MxRecords.Count; i++)
                    {
                        DnsRecord dr = newDomain.MxRecords[i];
                        if (dr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            // The mail-server cell joins hostname and preference with no space.
                            // For example, hostname mx1 with preference 10 prints as "mx1(10)".
                            OfficeWordAPIUtil.CreateRow(new Paragraph[]
                                          {
                                              OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S47","Deleted"),
                                                  HorizontalAlignmentType.Center,false,false,false),
                                               OfficeWordAPIUtil.CreateParagraph(dr.Hostname + "(" + dr.Preference + ")",
                                                  HorizontalAlignmentType.Center,false,false,false),
                                               OfficeWordAPIUtil.CreateParagraph(dr.Ttl,
                                                  HorizontalAlignmentType.Center,false,false,false)
                                          }, Widthsz, SummaryTableMx, "", 1);
                            counterDeletedMX++;
                        }
                    }

                    OfficeWordAPIUtil.TableTextSize(SummaryTableMx);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, SummaryTableMx);
                    // When no MX row was written, AddNoChangeRow is called on the table with 3,
                    // the table's column count.
                    if (counterDeletedMX == 0)
                        AddNoChangeRow(SummaryTableMx, 3);

                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
                }
            }
            // Walks the new-data domains for those marked Added, using the same Whois and MX
            // layout as the deleted branch but with the New Whois Record header.
            foreach (ExternalDomain newDomain in newInternetDomains)
            {
                if (newDomain.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    noChange = true;
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, newDomain.Name, HorizontalAlignmentType.Center, false, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);


                    Independentsoft.Office.Word.Tables.Table SummaryTableWhois = OfficeWordAPIUtil.BasicTable();
                    int[] WidthszWhois = new int[] { 100 };
                    SummaryTableWhois.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;
                    OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S99", "New Whois Record"), HorizontalAlignmentType.Center, true, false, false) }, WidthszWhois, "", SummaryTableWhois);

                    Independentsoft.Office.Word.Tables.Row rowWhois = new Independentsoft.Office.Word.Tables.Row();

                    // Unlike the deleted branch, this cell is created without an explicit width.
                    Independentsoft.Office.Word.Tables.Cell cellWhois = new Independentsoft.Office.Word.Tables.Cell();
                    string whois = newDomain.Whois;
                    // A decoding failure here is swallowed without logging, and the undecoded
                    // value is used.
                    try
                    {
                        whois = Utility.DecodeFrom64(whois);
                    }
                    catch
                    {
                    }
                    // Applies the same null guard and TERMS OF USE / Registrant trimming as the
                    // deleted branch.
                    string whoisTrimmed = string.Empty;
                    if (whois != null)
                    {
                        int indexOfTerms = whois.IndexOf("TERMS OF USE:");
                        int indexOfRegistrant = whois.IndexOf("Registrant:");
                        whoisTrimmed = whois;
                        if (indexOfTerms > 0 && indexOfRegistrant > 0)
                        {
                            whoisTrimmed = whois.Substring(0, indexOfTerms) + whois.Substring(indexOfRegistrant);
                        }
                    }
                    string[] whoisTokens = whoisTrimmed.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (string token in whoisTokens)
                    {
                        cellWhois.Add(OfficeWordAPIUtil.CreateParagraph(token,
                               HorizontalAlignmentType.Center, false, false, false));
                    }
                    rowWhois.Add(cellWhois);

                    OfficeWordAPIUtil.AddRowToTable(SummaryTableWhois, rowWhois);


                    OfficeWordAPIUtil.TableTextSize(SummaryTableWhois);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, SummaryTableWhois);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

                    Independentsoft.Office.Word.Tables.Table SummaryTableMx = OfficeWordAPIUtil.BasicTable();
                    int[] Widthsz = new int[] { 20, 60, 20 };
                    int counterDeletedMX = 0;
                    OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] 
                           { 
                               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S58","Change Status"),HorizontalAlignmentType.Center, true, false, false),
                               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S98","MXMailServer(Preference)"), HorizontalAlignmentType.Center,true,false,false),
                               OfficeWordAPIUtil.CreateParagraph("TTL", HorizontalAlignmentType.Center,true,false,false),
                           },
                           Widthsz, "", SummaryTableMx);

                    // Rows are written for MX records whose DiffStatus is Deleted, and their
                    // status cell shows the S48 label text.
                    for (int i = 0; i < newDomain.MxRecords.Count; i++)
                    {
                        DnsRecord dr = newDomain.MxRecords[i];
                        if (dr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            OfficeWordAPIUtil.CreateRow(new Paragraph[]
                                          {
                                              OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S48","Added"),
                                                  HorizontalAlignmentType.Center,false,false,false),
                                               OfficeWordAPIUtil.CreateParagraph(dr.Hostname + "(" + dr.Preference + ")",
                                                  HorizontalAlignmentType.Center,false,false,false),
                                               OfficeWordAPIUtil.CreateParagraph(dr.Ttl,
                                                  HorizontalAlignmentType.Center,false,false,false)
                                          }, Widthsz, SummaryTableMx, "", 1);
                            counterDeletedMX++;
                        }
                    }

                    OfficeWordAPIUtil.TableTextSize(SummaryTableMx);
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, SummaryTableMx);
                    // When no MX row was written, AddNoChangeRow is called on the table with 3. No
                    // blank paragraphs follow this table, unlike in the deleted branch.
                    if (counterDeletedMX == 0)
                        AddNoChangeRow(SummaryTableMx, 3);
                }
            }
            // Reached with noChange false only if no domain was Deleted in the old list and none
            // was Added in the new list.
            if (!noChange)
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"), HorizontalAlignmentType.Center, false, true, false);
        }

        /// <summary>
        /// Builds one three-column table, holding change status, IP and host, of DNS A records
        /// deleted from or added to a domain between the two assessments. Rows whose IP matches the
        /// IP of the record just before or just after them in the sorted list are coloured red. The
        /// table is then placed through the page-chunk manager and followed by one empty paragraph.
        /// </summary>
        public static void AddDnsTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table SummaryTable = OfficeWordAPIUtil.BasicTable();

            int[] Widthsz = new int[] { 20, 40, 40 };
            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] 
               { 
                   OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S58","Change Status"),HorizontalAlignmentType.Center, true, false, false),
                   OfficeWordAPIUtil.CreateParagraph("IP", HorizontalAlignmentType.Center,true,false,false),
                   OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S191","Host"),
                       HorizontalAlignmentType.Center,true,false,false),
               },
               Widthsz, "", SummaryTable);

            // Becomes true, despite the name, once any Deleted or Added row is written. It selects
            // the styling branch at the end.
            bool noChange = false;

            // Each list is fetched with the id from its own SqlDomain, because the old and new
            // records are read from separate AssessmentData sources.
            List<DnsRecord> newDnsRecords = newData.GetDnsARecordsForDomain(newDomain.id);
            List<DnsRecord> oldDnsRecords = oldData.GetDnsARecordsForDomain(oldDomain.id);
            object oldRecordsObject = oldDnsRecords;
            object newRecordsObject = newDnsRecords;
            // Diffing happens before the sort, so the DiffStatus values are set on the records in
            // their fetched order. Sorting afterwards only changes the order in which rows are
            // written.
            NetworkAssessmentDiffer.ApplyDifference(ref oldRecordsObject, ref newRecordsObject);

            // Both lists are sorted with DnsRecordComparerByIp. The neighbour checks below can
            // flag a shared IP only when such records end up next to each other after this sort.
            DnsRecordComparerByIp byIpComparer = new DnsRecordComparerByIp();
            newDnsRecords.Sort(byIpComparer);
            oldDnsRecords.Sort(byIpComparer);


            // Holds the IP of the previous record in the sorted list, whatever its status. It
            // starts empty for the first record.
            string previousIp = "";
            for (int i = 0; i < oldDnsRecords.Count; i++)
            {
                DnsRecord dr = oldDnsRecords[i];
                if (dr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // The lookahead at i + 1 throws on the last record. The exception is caught,
                    // and nextIp stays empty.
                    string nextIp = "";
                    try
                    {
                        nextIp = oldDnsRecords[i + 1].Ip;
                    }
                    catch { }
                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell CellChangeType = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell CellIp = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell CellName = new Independentsoft.Office.Word.Tables.Cell();
                    // The cells are attached to the row, and the row is added to the table, before
                    // the cells are filled. Because they are the same cell objects, the paragraphs
                    // added afterwards still appear in the table.
                    row.Add(CellChangeType);
                    row.Add(CellIp);
                    row.Add(CellName);

                    OfficeWordAPIUtil.AddRowToTable(SummaryTable, row, 1);
                    if (dr.Ip == previousIp || dr.Ip == nextIp)
                    {
                        Paragraph Ip = new Paragraph();
                        Independentsoft.Office.Word.Run runIp = OfficeWordAPIUtil.CreateRunColor(dr.Ip, false, false, false, "red");
                        Ip.Add(runIp);

                        Paragraph ProviderAbreviation = new Paragraph();
                        Independentsoft.Office.Word.Run runAbbr = OfficeWordAPIUtil.CreateRunColor(dr.Hostname, false, false, false, "red");
                        ProviderAbreviation.Add(runAbbr);

                        CellIp.Add(Ip);
                        CellName.Add(ProviderAbreviation);
                    }
                    else
                    {
                        CellIp.Add(OfficeWordAPIUtil.CreateParagraph(dr.Ip,
                                 HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        CellName.Add(OfficeWordAPIUtil.CreateParagraph(dr.Hostname,
                                 HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    CellChangeType.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"),
                             HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    noChange = true;
                }
                // Updated for every record, not just the Deleted ones, so unchanged neighbours
                // also count when shared IPs are detected.
                previousIp = dr.Ip;
            }
            // Reset so that the first new record is not compared with the last IP of the old list.
            previousIp = String.Empty;
            for (int i = 0; i < newDnsRecords.Count; i++)
            {
                DnsRecord dr = newDnsRecords[i];
                // Mirrors the deleted loop over the new records, writing rows for those marked
                // Added with the S48 label.
                if (dr.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string nextIp = "";
                    try
                    {
                        // On the last new record the out-of-range read is caught, and nextIp stays
                        // empty.
                        nextIp = newDnsRecords[i + 1].Ip;
                    }
                    catch { }
                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell CellChangeType = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell CellIp = new Independentsoft.Office.Word.Tables.Cell();
                    Independentsoft.Office.Word.Tables.Cell CellName = new Independentsoft.Office.Word.Tables.Cell();
                    row.Add(CellChangeType);
                    row.Add(CellIp);
                    row.Add(CellName);

                    OfficeWordAPIUtil.AddRowToTable(SummaryTable, row, 1);
                    if (dr.Ip == previousIp || dr.Ip == nextIp)
                    {
                        Paragraph Ip = new Paragraph();
                        Independentsoft.Office.Word.Run runIp = OfficeWordAPIUtil.CreateRunColor(dr.Ip, false, false, false, "red");
                        Ip.Add(runIp);

                        Paragraph ProviderAbreviation = new Paragraph();
                        Independentsoft.Office.Word.Run runAbbr = OfficeWordAPIUtil.CreateRunColor(dr.Hostname, false, false, false, "red");
                        ProviderAbreviation.Add(runAbbr);

                        CellIp.Add(Ip);
                        CellName.Add(ProviderAbreviation);
                    }
                    else
                    {
                        CellIp.Add(OfficeWordAPIUtil.CreateParagraph(dr.Ip,
                                 HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        CellName.Add(OfficeWordAPIUtil.CreateParagraph(dr.Hostname,
                                 HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    CellChangeType.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"),
                             HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    noChange = true;
                }
                previousIp = dr.Ip;
            }


            // With no change, AddNoChangeRow is called on the table with 5. Row 0 is then
            // recoloured and removed from Content, which drops the header row, so the column
            // headings are not shown.
            if (!noChange)
            {
                AddNoChangeRow(SummaryTable, 5);
                OfficeWordAPIUtil.SetRowColor(SummaryTable, 0, "white", "tablecolor");
                SummaryTable.Content.RemoveAt(0);
            }
            else
            {
                // When rows were written, the status column of every non-header row is shaded
                // light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(SummaryTable, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(SummaryTable);
            // TableTextSize is applied before placement, so the table is added through the
            // page-chunk manager with its final text size in either branch.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, SummaryTable);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
        }
    }
}
