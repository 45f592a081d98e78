/*
 * Builds the comparison sections of a Word report that sets a previous network assessment against
 * a current one, writing tables straight into the body of the given WordDocument. Each method
 * creates an Independentsoft Table and adds a shaded header row through OfficeApiUtil and
 * AddTableHeadingRowRepeat. It then fills rows from the two models and appends the table to
 * assessmentDoc.Body, so the order in which callers invoke these methods sets the order of
 * sections in the document. Labels come from IL8NHelper with the shared category field, and all
 * text uses the shared _defaultFontName. The domain and DNS methods write only items whose
 * DiffStatus is Deleted (read from the old data) or Added (read from the new data), so DiffStatus
 * must already be set when they run.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Linq;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Writes a single data row with two cells, each holding the latency figures and the Google
        /// trace route of one assessment. Both model arguments must be non-null, because
        /// InternetAccess is read from them directly; InternetAccess itself may be null.
        /// </summary>
        public static void AddInternetTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment)
        {
            Table table = new Table(StandardBorderStyle.Single);
            var widths = new[] { 50, 50 };
            // The header row becomes row 0 of the table, which is the row the later SetRowColor
            // call shades.
            var headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S89", "Internet Access [Previous]")}", $"{IL8N.IL8NHelper._getstring(category, "S90", "Internet Access [Current]")}" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
            // These 50-point margins apply to every cell of the table, including the data cell
            // added below.
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);
            // Only row 0, the header just added, gets the header colour; the data row keeps the
            // default.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // When InternetAccess is null, the ?. reads below yield null, and string concatenation
            // treats null as empty, so the line reads "Retrieval time for Google.com:  ms" with no
            // number.
            var currentInternetAccess = networkAssessment.InternetAccess;
            var currentRow = new Row();
            var currentCell1 = new Cell();
            currentCell1.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S91", "Latency Tests")}: ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
            currentCell1.Add(OfficeApiUtil.CreateParagraph($"      {IL8N.IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com")}: " + currentInternetAccess?.MsToGoogle + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell1.Add(OfficeApiUtil.CreateParagraph($"      {IL8N.IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com")}: " + currentInternetAccess?.MsToYahoo + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            // These two empty paragraphs put vertical space between the latency block and the
            // trace route heading.
            currentCell1.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell1.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell1.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com")}: ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
            // Without a trace route, the cell ends at the bold heading with no hop lines under it.
            if (currentInternetAccess != null && currentInternetAccess.TracerouteToGoogle != null)
            {
                // The split handles both line-ending styles, and StringSplitOptions.None keeps
                // empty entries. For example, "hop1\r\nhop2\n" yields "hop1", "hop2" and "", which
                // become three paragraphs, the last one blank.
                string[] worksheetLines = currentInternetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                foreach (var line in worksheetLines)
                {
                    currentCell1.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                }
            }

            // The second cell repeats the same layout and the same string keys, but reads from the
            // old model.
            var oldInternetAccess = oldNetworkAssessment.InternetAccess;
            var currentCell2 = new Cell();
            currentCell2.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S91", "Latency Tests")}: ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
            currentCell2.Add(OfficeApiUtil.CreateParagraph($"      {IL8N.IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com")}: " + oldInternetAccess?.MsToGoogle + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell2.Add(OfficeApiUtil.CreateParagraph($"      {IL8N.IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com")}: " + oldInternetAccess?.MsToYahoo + " ms", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell2.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell2.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
            currentCell2.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com")}: ", HorizontalAlignmentType.Center, _defaultFontName, 20, true, true));
            if (oldInternetAccess != null && oldInternetAccess.TracerouteToGoogle != null)
            {
                string[] worksheetLines = oldInternetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                foreach (var line in worksheetLines)
                {
                    currentCell2.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                }
            }

            // Cell order fixes column order: the cell built from networkAssessment goes in the
            // first column and the one from oldNetworkAssessment goes in the second.
            currentRow.Add(currentCell1);
            currentRow.Add(currentCell2);
            table.Add(currentRow);
            // The table is appended at the current end of the body, after whatever the caller has
            // already written.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// For each domain marked Deleted in the old data and each domain marked Added in the new
        /// data, writes a bold name paragraph, a whois table and an MX table. All deleted-domain
        /// sections come before all added-domain sections. Domains with any other status produce
        /// nothing.
        /// </summary>
        public static void AddExternalDomainsTable(WordDocument assessmentDoc, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            // Despite its name, this flag becomes true as soon as any domain section is written,
            // and it decides at the end whether the "No Change" paragraph appears.
            bool nothingWasAdded = false;
            foreach (ExternalDomain externalDomain in oldData.ExternalDomains)
            {
                if (externalDomain.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    nothingWasAdded = true;
                    OfficeApiUtil.AddParagraph(assessmentDoc, externalDomain.Name , HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);
                    Table table = new Table(StandardBorderStyle.Single);
                    var widths = new[] { 100 };
                    var headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S97", "Old Whois Record")}" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
                    table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
                    AddTableHeadingRowRepeat(headerRow);
                    OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
                    var currentRow = new Row();
                    Cell currentCell = new Cell();
                    // The whois text is trimmed by cutting out everything from "TERMS OF USE:" up
                    // to, but not including, "Registrant:". For example, "Domain: x\nTERMS OF USE:
                    // long text\nRegistrant: y" becomes "Domain: x\nRegistrant: y".
                    string w = externalDomain.Whois;
                    string filteredWhois = string.Empty;
                    if (w != null)
                    {
                        int a = w.IndexOf("TERMS OF USE:");
                        int b = w.IndexOf("Registrant:");
                        filteredWhois = w;
                        // The cut happens only when both markers are found past index 0. If either
                        // marker is missing (IndexOf returns -1) or sits at the very start, the
                        // whole text is kept.
                        if (a > 0 && b > 0)
                        {
                            filteredWhois = w.Substring(0, a) + w.Substring(b);
                        }
                    }
                    // A null whois leaves filteredWhois empty, and splitting an empty string
                    // returns one empty entry, so the cell still gets one blank paragraph.
                    string[] worksheetLines = filteredWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (var line in worksheetLines)
                    {
                        currentCell.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }
                    currentRow.Add(currentCell);
                    table.Add(currentRow);
                    assessmentDoc.Body.Add(table);
                    // This empty paragraph separates the whois table from the MX table that
                    // follows.
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    Table table2 = new Table(StandardBorderStyle.Single);
                    // The widths variable is reused with three entries for the three-column MX
                    // table.
                    widths = new[] { 20, 40, 40 };
                    var headerRow2 = OfficeApiUtil.AddRowToTable(table2, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S58", "Change Status")}", $"{IL8N.IL8NHelper._getstring(category, "S98", "MXMailServer(Preference)")}", $"TTL" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
                    table2.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table2.CellRightMargin = new Width(TableWidthUnit.Point, 50);
                    AddTableHeadingRowRepeat(headerRow2);
                    OfficeApiUtil.SetRowColor(table2, 0, _colorHeaderRowColor);
                    // Only MX records that are themselves marked Deleted are listed. If none are,
                    // the table contains just its header row.
                    for (int i = 0; i < externalDomain.MxRecords.Count; i++)
                    {
                        DnsRecord mx = externalDomain.MxRecords[i];
                        // Status is left-aligned and the other cells are centred. Hostname and
                        // preference are joined into one cell, for example "mx1(10)".
                        if (mx.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                            OfficeApiUtil.AddRowToTable(table2, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S47", "Deleted")}", mx.Hostname + "(" + mx.Preference + ")", mx.Ttl }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, widths);
                    }

                    assessmentDoc.Body.Add(table2);
                }

            }

            // This second pass mirrors the first, but it reads the new data and selects the Added
            // status for both domains and MX records.
            foreach (ExternalDomain externalDomain in newData.ExternalDomains)
            {
                if (externalDomain.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    nothingWasAdded = true;
                    OfficeApiUtil.AddParagraph(assessmentDoc, externalDomain.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false);

                    Table table = new Table(StandardBorderStyle.Single);
                    var widths = new[] { 100 };
                    var headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S99", "New Whois Record")}" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
                    table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
                    AddTableHeadingRowRepeat(headerRow);
                    OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
                    var currentRow = new Row();
                    var currentCell = new Cell();
                    string w = externalDomain.Whois;
                    string filteredWhois = string.Empty;
                    if (w != null)
                    {
                        int a = w.IndexOf("TERMS OF USE:");
                        int b = w.IndexOf("Registrant:");
                        filteredWhois = w;
                        if (a > 0 && b > 0)
                        {
                            filteredWhois = w.Substring(0, a) + w.Substring(b);
                        }
                    }
                    string[] worksheetLines = filteredWhois.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (var line in worksheetLines)
                    {
                        currentCell.Add(OfficeApiUtil.CreateParagraph(line, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }
                    currentRow.Add(currentCell);
                    table.Add(currentRow);
                    assessmentDoc.Body.Add(table);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    var table2 = new Table(StandardBorderStyle.Single);
                    widths = new[] { 20, 40, 40 };
                    var headerRow2 = OfficeApiUtil.AddRowToTable(table2, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S58", "Change Status")}", $"{IL8N.IL8NHelper._getstring(category, "S98", "MXMailServer(Preference)")}", $"TTL" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
                    table2.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table2.CellRightMargin = new Width(TableWidthUnit.Point, 50);
                    AddTableHeadingRowRepeat(headerRow2);
                    OfficeApiUtil.SetRowColor(table2, 0, _colorHeaderRowColor);
                    for (int i = 0; i < externalDomain.MxRecords.Count; i++)
                    {
                        DnsRecord mx = externalDomain.MxRecords[i];
                        // Only MX records marked Added are listed, so an added domain with no such
                        // records gets a header-only MX table.
                        if (mx.DiffStatus == Diffable.DiffStatusOptions.Added)
                            OfficeApiUtil.AddRowToTable(table2, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S48", "Added")}", mx.Hostname + "(" + mx.Preference + ")", mx.Ttl }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, widths);
                    }

                    assessmentDoc.Body.Add(table2);
                }

            }

            // When no domain was deleted or added, a single "No Change" paragraph stands in for
            // all the sections.
            if (!nothingWasAdded)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, $"{IL8N.IL8NHelper._getstring(category, "S51", "No Change")}", HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);

            }
        }

        /// <summary>
        /// Lists DNS records marked Deleted in oldDomain and records marked Added in newDomain in
        /// one three-column table. A row's IP and host are drawn in red when its IP equals that of
        /// the record just before or just after it in the sorted list.
        /// </summary>
        public static void AddDnsTable(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain)
        {
            Table table = new Table(StandardBorderStyle.Single);
            var widths = new[] { 20, 40, 40 };
            var headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { $"{IL8N.IL8NHelper._getstring(category, "S58", "Change Status")}", $"IP", $"{IL8N.IL8NHelper._getstring(category, "S191", "Host")}" }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // Of the tables in these methods, only this one is set to span 100 percent of the page
            // width.
            table.Width = new Width(TableWidthUnit.Percent, 100);

            var foundError = false;
            var dnsComparer = new DnsRecordComparerByIp();
            // Both record lists are sorted in place with DnsRecordComparerByIp, which changes
            // their order for the caller too. The red marking below compares only adjacent
            // entries, so it finds shared IPs only where this sort places them next to each other.
            newDomain.DnsRecords.Sort(dnsComparer);
            oldDomain.DnsRecords.Sort(dnsComparer);

            // previousIp holds the IP of the record at the index before the current one, whatever
            // that record's status.
            var previousIp = "";
            for (int i = 0; i < oldDomain.DnsRecords.Count; i++)
            {
                DnsRecord old = oldDomain.DnsRecords[i];
                if (old.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    var nextIp = "";
                    // On the last record, reading index i + 1 throws; the empty catch swallows it
                    // and nextIp stays "", so the last record is compared only with its
                    // predecessor.
                    try { nextIp = oldDomain.DnsRecords[i + 1].Ip; } catch { }
                    var row = new Row();
                    var oldItem = new Cell();
                    var oldIpCell = new Cell();
                    var oldHostCell = new Cell();
                    // Example with sorted IPs A (Deleted), A (Unchanged), B (Deleted): the first
                    // row is red because its next IP is also A. The B row is plain because its
                    // previous IP is A and it has no next record.
                    if (old.Ip == previousIp || old.Ip == nextIp)
                    {
                        oldIpCell.Add(OfficeApiUtil.CreateParagraph(old.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                        oldHostCell.Add(OfficeApiUtil.CreateParagraph(old.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                    }
                    else
                    {
                        oldIpCell.Add(OfficeApiUtil.CreateParagraph(old.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                        oldHostCell.Add(OfficeApiUtil.CreateParagraph(old.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }
                    oldItem.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S47", "Deleted")}", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    row.Add(oldItem);
                    row.Add(oldIpCell);
                    row.Add(oldHostCell);
                    // foundError is set whenever any row is written. It selects between the "No
                    // Change" row and the status-column colouring at the end.
                    foundError = true;
                    table.Add(row);
                }
                // previousIp is updated for every record, not only for the deleted ones, so
                // unchanged neighbours also count toward the red marking.
                previousIp = old.Ip;
            }

            // The reset keeps the first new record from being compared with the last old record.
            previousIp = string.Empty;
            for (int i = 0; i < newDomain.DnsRecords.Count; i++)
            {
                DnsRecord newItem = newDomain.DnsRecords[i];
                if (newItem.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var nextIp = "";
                    try { nextIp = newDomain.DnsRecords[i + 1].Ip; } catch { }
                    var row = new Row();
                    var newCell = new Cell();
                    var newIpCell = new Cell();
                    var newHostCell = new Cell();
                    if (newItem.Ip == previousIp || newItem.Ip == nextIp)
                    {
                        newIpCell.Add(OfficeApiUtil.CreateParagraph(newItem.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                        newHostCell.Add(OfficeApiUtil.CreateParagraph(newItem.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, new Color("Red")));
                    }
                    else
                    {
                        newIpCell.Add(OfficeApiUtil.CreateParagraph(newItem.Ip, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                        newHostCell.Add(OfficeApiUtil.CreateParagraph(newItem.Hostname, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    }
                    newCell.Add(OfficeApiUtil.CreateParagraph($"{IL8N.IL8NHelper._getstring(category, "S48", "Added")}", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                    row.Add(newCell);
                    row.Add(newIpCell);
                    row.Add(newHostCell);
                    foundError = true;
                    table.Add(row);
                }
                previousIp = newItem.Ip;
            }

            // If no record was deleted or added, the table gets a "No Change" row instead of
            // colour changes.
            if (!foundError)
            {
                AddNoChangeRow(table, colSpan: 5);
            }
            else
            {
                // Order matters here: colouring column 0 yellow also recolours the header cell in
                // that column, so the header row colour is applied again afterwards to restore it.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }
    }
}
