/*
 * Builds vulnerability-scan reports as Word documents through a shared base that derived report
 * types extend. A caller uses GenerateDocumentBytes, which hands a memory stream to the derived
 * GenerateDocument and returns the stream's bytes. GenerateDocument is expected to build its
 * document from the protected helpers and finish with SaveDocument. CreateDocument stores the
 * report style in ReportStyle, which AddIssuesBySeverityChart later reads, so it must run before
 * the chart helper. The other helpers add the table of contents, the severity chart, the filter
 * summary, the scanned-device table, ticket and multiline table rows, and a shaded disclaimer box.
 * GetTotals turns the statistics list into the four severity counts that the chart takes.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.VulScan.Interfaces;
using NetworkAssessment.Reports.VulScan.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using static NetworkDetectiveHelper.CvssFilters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.VulScan;

public abstract class VulScanDocxReportBase : IVulScanDocxReport
{
    /// <summary>
    /// Resource category passed to every IL8NHelper._getstring call here, so each derived report
    /// draws its labels from its own category.
    /// </summary>
    protected abstract string Category { get; }

    /// <summary>
    /// Resource key for the critical-severity chart label, supplied by each derived class instead
    /// of a fixed key like the other severities.
    /// </summary>
    protected abstract string CriticalSeverityKey { get; }

    /// <summary>
    /// Resource key for the known-exploited-vulnerabilities label in the results-filter table; it
    /// is only read when that filter is switched on.
    /// </summary>
    protected abstract string KnownExploitedVulnerabilitiesFilterKey { get; }

    /// <summary>
    /// Builds the whole report and writes it into ms; GenerateDocumentBytes reads the stream after
    /// this returns, so the document must be saved into it before then.
    /// </summary>
    protected abstract void GenerateDocument(
        ICollection<AlridexScanResult> scanResults,
        FilterSettings resultsFilter,
        ICollection<Statistics> statistics,
        MemoryStream ms,
        ReportTheme theme,
        IReportStyle reportStyle,
        string connectionTypeName);

    /// <summary>
    /// Set only by CreateDocument; the chart helper dereferences it, so calling that helper first
    /// fails on a null style.
    /// </summary>
    protected IReportStyle ReportStyle { get; private set; }

    /// <summary>
    /// Default text for the page header; derived classes may override it, while the cover-page name
    /// list in CreateDocument always uses the base lookup.
    /// </summary>
    protected virtual string HeaderLabel => IL8NHelper._getstring(Category, "S3", "VulScan");

    public byte[] GenerateDocumentBytes(
        ICollection<AlridexScanResult> scanResults,
        FilterSettings resultsFilter,
        ICollection<Statistics> statistics,
        ReportTheme theme,
        IReportStyle reportStyle,
        string connectionTypeName)
    {
        // The current thread's culture is saved so that any culture change made during generation
        // is undone even if GenerateDocument throws.
        var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        try
        {
            using var ms = new MemoryStream();
            GenerateDocument(scanResults, resultsFilter, statistics, ms, theme, reportStyle, connectionTypeName);
            // ToArray copies the stream contents before the using declaration disposes the stream
            // on leaving the try block.
            return ms.ToArray();
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }
    }

    /// <summary>
    /// Starts a portrait document with margins, styles, headers, footers and a cover table, and
    /// leaves the cursor on a fresh page after a page break.
    /// </summary>
    protected WordDocument CreateDocument(ReportTheme theme, IReportStyle reportStyle, string reportName)
    {
        // Stored for later helpers, so the chart code sees the same style object this document was
        // set up with.
        ReportStyle = reportStyle;
        ReportStyle.IsLandscape = false;

        // The constructed objects are not kept, so these two lines matter only through what their
        // constructors do with the theme; they run before the static members used below.
        new OfficeWordAPIUtil(theme);
        new ChartsAndGraphs(theme);

        var doc = new WordDocument();

        doc.Body.Section = new Section
        {
            PageMargins = OfficeWordAPIUtil.Margins,
            PageSize = ReportStyle.GetPortraitPageSize()
        };

        doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
        // Set before SetHeadersAndFootersReportModernization is called, so the header built there
        // can take this padding into account.
        ReportStyle.HeaderPadding = 80;
        ReportStyle.SetHeadersAndFootersReportModernization(doc, reportName, HeaderLabel, reportStyle, theme, "");
        // The cover name is a two-line list: the localized report family first, then the specific
        // report name.
        ReportStyle.ReportName = new List<string>
        {
            IL8NHelper._getstring(Category, "S3", "VulScan"),
            reportName
        };
        ReportStyle.AddCoverTable(doc);

        OfficeWordAPIUtil.AddPageBreak(doc);

        return doc;
    }

    protected static void SaveDocument(WordDocument doc, MemoryStream ms)
    {
        // Proofing marks are left visible, and both proof states are set to None so Word does not
        // treat the document as already checked for spelling or grammar.
        doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
        doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
        doc.Settings.ProofState = new ProofState()
        {
            GrammaticalCheckingState = ProofStateType.None,
            SpellCheckingState = ProofStateType.None
        };

        doc.Save(ms);
    }

    /// <summary>
    /// Section numbers are fixed: Summary is 1 and Details is 2, and each title in sectionTitles
    /// becomes a numbered subsection of Details, in enumeration order.
    /// </summary>
    protected void AddTableOfContent(WordDocument doc, IEnumerable<string> sectionTitles)
    {
        var sectionNumber = 1;
        var subsectionNumber = 1;

        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(Category, "S8", "Table of Contents"), "Heading 1");
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        // Both branches produce the same bookmark names and numbers and differ only in how the
        // entries are drawn.
        if (OfficeWordAPIUtil.ReportModernizationEnabled)
        {
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                "Summary", 
                IL8NHelper._getstring(Category, "S4", "Summary"), 
                sectionNumber, 
                doc);
            sectionNumber++;

            // Example: titles "Hosts" and "Issues" give bookmarks Toc.2.1 and Toc.2.2 with labels
            // "2.1 Hosts" and "2.2 Issues"; the derived report has to create bookmarks with these
            // exact names for the links to resolve.
            var subsectionList = new List<KeyValuePair<string,string>>();
            foreach (var sectionTitle in sectionTitles)
            {
                subsectionList.Add(new KeyValuePair<string, string>(
                        $"Toc.{sectionNumber}.{subsectionNumber}",
                        $"{sectionNumber}.{subsectionNumber} {sectionTitle}"
                    ));
                subsectionNumber++;
            }

            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                "Details", 
                IL8NHelper._getstring(Category, "S6", "Details"),
                sectionNumber,
                doc,
                subsectionList);
        }
        else
        {
            // The legacy layout writes the number as a "1 - " prefix, while the modern layout
            // above takes the number as a separate argument.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary", IL8NHelper._getstring(Category, "S4", "Summary"), $"{sectionNumber} - ", doc);
            sectionNumber++;

            OfficeWordAPIUtil.AddHyperlinkToBookmark("Details", IL8NHelper._getstring(Category, "S6", "Details"), $"{sectionNumber} - ", doc);

            foreach (var sectionTitle in sectionTitles)
            {
                // The trailing 1 is passed for subsection entries only, unlike the two top-level
                // links above.
                OfficeWordAPIUtil.AddHyperlinkToBookmark($"Toc.{sectionNumber}.{subsectionNumber}", sectionTitle, $"{sectionNumber}.{subsectionNumber} - ", doc, 1);
                subsectionNumber++;
            }
        }
    }

    /// <summary>
    /// The counts normally come from GetTotals; the chart receives five categories in a fixed
    /// order.
    /// </summary>
    protected void AddIssuesBySeverityChart(WordDocument doc, int totalCritical, int totalHigh, int totalMedium, int totalLow)
    {
        // Keys are the localized labels, so if two lookups returned the same text the dictionary
        // initializer would throw ArgumentException.
        var dictionary = new Dictionary<string, int>
        {
            { IL8NHelper._getstring(Category, CriticalSeverityKey, "Critical"), totalCritical },
            { IL8NHelper._getstring(Category, "S9", "High"), totalHigh },
            { IL8NHelper._getstring(Category, "S10", "Medium"), totalMedium },
            { IL8NHelper._getstring(Category, "S11", "Low"), totalLow },
            { IL8NHelper._getstring(Category, "S12", "False Positive"), 0 }
        };
        // Renders one chart chosen by ReportStyle's chart quality; if the quality matches none of
        // the three values checked, nothing is added, not even the modern heading's chart.
        if (OfficeWordAPIUtil.ReportModernizationEnabled)
        {
            var text = IL8NHelper._getstring(Category, "S13", "Issues by Severity");
            OfficeWordAPIUtil.AddH2(doc, text);
            // In the modern layout the title is written once as a heading, so the chart receives
            // an empty title to avoid repeating it inside the image.
            text = string.Empty;
            var rmsettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
            if (ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = ChartsAndGraphs.VulnerabilityChart(dictionary, text, rmsettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = ChartsAndGraphs.VulnerabilityChartBigger(
                    dictionary,
                    text,
                    false,
                    new ChartSettings(ReportStyle.GetAlphaValue()),
                    rmsettings);
                // Scaled to 640 wide with a third of the rendered height, e.g. a 570-pixel-high
                // chart is placed at 190; the bitmap is disposed after its paragraph has been
                // added.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = ChartsAndGraphs.VulnerabilityChartBigger(
                    dictionary,
                    text,
                    true,
                    new ChartSettings(this.ReportStyle.GetAlphaValue()),
                    rmsettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
        }
        else
        {
            // The legacy layout writes no heading and puts the title inside the chart image, and
            // passes null where the modern layout passes its extra chart settings.
            var text = IL8NHelper._getstring(Category, "S13", "Issues by Severity");
            if (ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var bitmap = ChartsAndGraphs.VulnerabilityChart(dictionary, text, null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (this.ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = ChartsAndGraphs.VulnerabilityChartBigger(
                    dictionary,
                    text,
                    false,
                    new ChartSettings(this.ReportStyle.GetAlphaValue()),
                    null);
                // Legacy layout uses a fixed 640 by 190 size, unlike the height-derived size in
                // the modern branch.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, 190, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (this.ReportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = ChartsAndGraphs.VulnerabilityChartBigger(
                    dictionary,
                    text,
                    true,
                    new ChartSettings(this.ReportStyle.GetAlphaValue()),
                    null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, 190, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
        }
    }

    /// <summary>
    /// Builds a two-column table summarizing the filter used for the results: label cells take 25
    /// and value cells 75 of the width.
    /// </summary>
    protected void AddResultsFilter(WordDocument doc, FilterSettings resultsFilter)
    {
        OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(Category, "S36", "Results Filter"));
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        var mainTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
        
        var scanDateCell = OfficeWordAPIUtil.CreateCell(
            IL8NHelper._getstring(Category, "S38", "Scan Date Range:"),
            HorizontalAlignmentType.Center, true, false, false, 25);
        // The dates are joined with their default string conversion, so their format follows the
        // thread's current culture.
        var scanDateDataCell = OfficeWordAPIUtil.CreateCell(
            resultsFilter.StartDate + " - " + resultsFilter.EndDate,
            HorizontalAlignmentType.Center, false, false, false, 75);
        var scanDenateRow = new Row();
        scanDenateRow.Add(scanDateCell);
        scanDenateRow.Add(scanDateDataCell);
        ReportModernUtil.AddRowToTableReportModernization(mainTable, scanDenateRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

        var severityLevelsCell = OfficeWordAPIUtil.CreateCell(
            IL8NHelper._getstring(Category, "S39", "Severity/CVSS:"),
            HorizontalAlignmentType.Center, true, false, false, 25);
        var severityLevelsDataCell = OfficeWordAPIUtil.CreateCell(
            new CvssSeverityLevelsFilter(resultsFilter.CvssSeverityLevels).ToString()!,
            HorizontalAlignmentType.Center, false, false, false, 75);
        var severityLevelsRow = new Row();
        severityLevelsRow.Add(severityLevelsCell);
        severityLevelsRow.Add(severityLevelsDataCell);
        ReportModernUtil.AddRowToTableReportModernization(mainTable, severityLevelsRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

        var scanTypesCell = OfficeWordAPIUtil.CreateCell(
            IL8NHelper._getstring(Category, "S40", "Scan Types:"),
            HorizontalAlignmentType.Center, true, false, false, 25);
        // Null or empty scan-type lists are shown as the literal "All", so an unset filter reads
        // as covering every type.
        var scanTypes = resultsFilter.ScanTypes?.Any() ?? false ? resultsFilter.ScanTypes : ["All"];
        var scanTypesDataCell = OfficeWordAPIUtil.CreateCell(
            string.Join(", ", scanTypes),
            HorizontalAlignmentType.Center, false, false, false, 75);
        var scanTypesRow = new Row();
        scanTypesRow.Add(scanTypesCell);
        scanTypesRow.Add(scanTypesDataCell);
        ReportModernUtil.AddRowToTableReportModernization(mainTable, scanTypesRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
        
        // The row appears only when the filter is on; there is no row saying "No".
        if (resultsFilter.KnownExploitedVulnerabilities)
        {
            var knownExploitedVulnerabilitiesCell = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(Category, KnownExploitedVulnerabilitiesFilterKey, "Known Exploited Vulnerabilities:"),
                HorizontalAlignmentType.Center, true, false, false, 25);
            var knownExploitedVulnerabilitiesDataCell = OfficeWordAPIUtil.CreateCell(
                "Yes", HorizontalAlignmentType.Center, false, false, false, 75);
            var knownExploitedVulnerabilitiesRow = new Row();
            knownExploitedVulnerabilitiesRow.Add(knownExploitedVulnerabilitiesCell);
            knownExploitedVulnerabilitiesRow.Add(knownExploitedVulnerabilitiesDataCell);
            ReportModernUtil.AddRowToTableReportModernization(mainTable, knownExploitedVulnerabilitiesRow, 1,
                OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
        }
        
        doc.Body.Add(mainTable);
    }

    /// <summary>
    /// Lists each distinct device across all scan results once, in IP order, in a three-column
    /// table.
    /// </summary>
    protected void AddComponentsScanned(WordDocument doc, IEnumerable<AlridexScanResult> scanResults)
    {
        OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(Category, "S37", "Components Scanned"));
        OfficeWordAPIUtil.AddEmptyParagraph(doc);

        // Devices are deduplicated through List.Contains, which uses DeviceInfo's equality, so two
        // entries differing in any compared field both appear; each check scans the list, giving
        // quadratic work for many devices.
        var deviceInfoList = new List<AlridexScanResult.DeviceInfo>();
        foreach (var scanResult in scanResults)
        {
            foreach (var deviceInfo in scanResult.DeviceInfoList)
            {
                if (!deviceInfoList.Contains(deviceInfo))
                    deviceInfoList.Add(deviceInfo);
            }
        }

        deviceInfoList = deviceInfoList.OrderBy(x => x.Ip, new IPAllVersionComparer()).ToList();

        var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

        var ipCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(Category, "S41", "IP Address"), HorizontalAlignmentType.Center, true, false, false, 33);
        var hostnameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(Category, "S42", "Hostname"), HorizontalAlignmentType.Center, true, false, false, 33);
        var macAddressCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(Category, "S43", "MAC Address"), HorizontalAlignmentType.Center, true, false, false, 33);

        var headerRow = new Row();
        headerRow.Add(ipCell);
        headerRow.Add(hostnameCell);
        headerRow.Add(macAddressCell);
        // The header row is added with index 0, the same index used for the data rows below.
        ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

        foreach (var deviceInfo in deviceInfoList)
        {
            var ipDataCell = OfficeWordAPIUtil.CreateCell(deviceInfo.Ip, HorizontalAlignmentType.Center, false, false, false, 33);
            var hostnameDataCell = OfficeWordAPIUtil.CreateCell(deviceInfo.Hostname, HorizontalAlignmentType.Center, false, false, false, 33);
            var macAddressDataCell = OfficeWordAPIUtil.CreateCell(deviceInfo.MacAddress, HorizontalAlignmentType.Center, false, false, false, 33);

            var dataRow = new Row();
            dataRow.Add(ipDataCell);
            dataRow.Add(hostnameDataCell);
            dataRow.Add(macAddressDataCell);
            ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
        }

        doc.Body.Add(table);
    }

    /// <summary>
    /// Adds one full-width row holding a bold section caption and a comma-separated list of ticket
    /// numbers; a null or empty list adds nothing.
    /// </summary>
    protected static void AddTicketsToTable(Table table, string section, List<AlridexTicket> tickets)
    {
        if (tickets is not null && tickets.Any())
        {
            var tableRow = new Row();
            var tableCell = new Cell();
            // The newline after the caption adds a line break before the ticket paragraph that
            // follows in the same cell.
            var paragraphSection = OfficeWordAPIUtil.CreateParagraph($"{section}\n", HorizontalAlignmentType.Center, true, false, false);
            var paragraphTickets = new Paragraph();
            var count = 0;

            foreach (var ticket in tickets)
            {
                var ticketRun = new Run($"#{ticket.TicketNumber}");
                
                // Only tickets with a non-blank URL become hyperlinks, shown in the link color;
                // others are plain text.
                if (!string.IsNullOrWhiteSpace(ticket.FullUrl))
                {
                    var linkColor = new Color("467886");
                    ticketRun.Color = new RunContentColor(linkColor);
                    
                    var ticketHyperlink = new Hyperlink
                    {
                        ToolTip = ticket.FullUrl,
                        Target = ticket.FullUrl
                    };
                    ticketHyperlink.Add(ticketRun);
                    paragraphTickets.Add(ticketHyperlink);
                }
                else
                {
                    paragraphTickets.Add(ticketRun);
                }
                
                // The post-increment compares the position before counting, so for three tickets
                // separators follow positions 0 and 1 only, giving "#1, #2, #3" with no trailing
                // comma.
                if (count++ < tickets.Count - 1)
                {
                    paragraphTickets.Add(new Run(", "));
                }
            }

            tableCell.Add(paragraphSection);
            tableCell.Add(paragraphTickets);
            tableRow.Add(tableCell);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

        }
    }

    /// <summary>
    /// Adds one row whose cell holds a bold caption followed by one centered paragraph per
    /// non-blank line of data; null, empty or all-blank data adds nothing.
    /// </summary>
    internal static void AddMultilineSubSectionToTable(Table table, string section, string data)
    {
        if (string.IsNullOrEmpty(data))
            return;

        // Runs of spaces collapse to one space and the ends are trimmed; tabs are not touched,
        // e.g. "  a   b \n\n c" becomes "a b \n\n c".
        string filteredData = Regex.Replace(data, @"( )+", " ").Trim();
        // Splitting on all three line-ending forms with RemoveEmptyEntries drops blank lines, so
        // the example above gives "a b " and " c".
        string[] lines = filteredData.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        // Data made only of spaces is empty after trimming and splits into no lines, so it returns
        // here without building a cell.
        if (lines.Length == 0)
        {
            return;
        }

        var tableCell = new Cell();
        var sectionParagraph = OfficeWordAPIUtil.CreateParagraph(section, HorizontalAlignmentType.Center, true, false, false);
        tableCell.Add(sectionParagraph);

        bool hasContent = false;

        foreach (var line in lines)
        {
            // Each line is trimmed again because spaces next to a line break survive the earlier
            // trim, and lines holding only tabs are skipped by the check below.
            string trimmedLine = line.Trim();
            if (string.IsNullOrWhiteSpace(trimmedLine))
            {
                continue;
            }

            var lineParagraph = OfficeWordAPIUtil.CreateParagraph(trimmedLine, HorizontalAlignmentType.Center, false, false, false);

            tableCell.Add(lineParagraph);
            hasContent = true;
        }

        // Stops before adding a caption-only row when every line was whitespace, such as tabs.
        if (!hasContent)
        {
            return;
        }

        var lineRow = new Row(new[] { tableCell });
        ReportModernUtil.AddRowToTableReportModernization(table, lineRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
    }
    /// <summary>
    /// Adds a shaded single-cell bordered table containing the given title and body plus fixed text
    /// and two hyperlinks about backported security updates, followed by an empty paragraph.
    /// </summary>
    protected static void AddZenmerioDisclaimer(WordDocument doc, string title, string bodyText)
    {
        const string redhatprogramupdateurl = "https://access.redhat.com/security/updates/backporting";
        const string backportnotes = "https://helpdesk.example/hc/en-gb/articles/5288222740753-Vul-Scan-False-Positives-on-Linux-distros-using-Backport-releases";
        
        var table = new Table(StandardBorderStyle.Inset);
        var tableRow = new Row();
        var tableCell = new Cell();

        Run run2 = new();
        var link2 = redhatprogramupdateurl;
        Text t2 = new(link2);
        run2.Add(t2);

        // One blue color object is shared by both link runs.
        Color color = new()
        {
            SystemColor = System.Drawing.Color.Blue
        };
        run2.Color = new RunContentColor(color);

        // History set to True marks the hyperlink to be added to the viewed-links list when
        // followed.
        Hyperlink hyperlink2 = new()
        {
            ToolTip = link2,
            History = ExtendedBoolean.True,
            Target = link2
        };
        hyperlink2.Add(run2);

        Run run3 = new();
        var link3 = backportnotes;
        Text t3 = new(link3);
        run3.Add(t3);
        run3.Color = new RunContentColor(color);

        Hyperlink hyperlink3 = new()
        {
            ToolTip = link3,
            History = ExtendedBoolean.True,
            Target = link3
        };
        hyperlink3.Add(run3);

        // The same blank paragraph object is added to the cell several times as spacing between
        // blocks.
        Paragraph blank = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
        Paragraph sectionParagraph1 = OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Center, true, false, false);
        Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(bodyText, HorizontalAlignmentType.Center, false, false, false);

        Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph("You can learn more about Backporting security updates at the following resources:", HorizontalAlignmentType.Center, false, false, false);
        Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph("RedHat Backporting Security Fixes - ", HorizontalAlignmentType.Center, false, false, false);
        paragraph3.Add(hyperlink2);
        Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph("VulScan KB Article - ", HorizontalAlignmentType.Center, false, false, false);
        paragraph4.Add(hyperlink3);

        tableCell.Add(sectionParagraph1);
        tableCell.Add(blank);
        tableCell.Add(paragraph1);
        tableCell.Add(blank);
        tableCell.Add(paragraph2);
        tableCell.Add(blank);
        tableCell.Add(paragraph3);
        tableCell.Add(paragraph4);
        tableCell.Add(blank);

        // The cell background comes from the fixed hex color converted through ColorTranslator.
        Color silver = new Color(System.Drawing.ColorTranslator.FromHtml("#E7F1FD"));
        ShadingPattern shadingPattern = new ShadingPattern();
        Shading shading = new Shading(shadingPattern);
        shading.BackgroundColor = silver;
        tableCell.Shading = shading;

        tableRow.Add(tableCell);
        table.Add(tableRow);
        doc.Body.Add(table);
        // The empty paragraph keeps following content from touching the table; it uses
        // OfficeApiUtil rather than OfficeWordAPIUtil.
        OfficeApiUtil.AddEmptyParagraph(doc);
    }

    /// <summary>
    /// Overwrites all four ref arguments, so their incoming values are ignored; a severity absent
    /// from statistics yields 0.
    /// </summary>
    protected static void GetTotals(ICollection<Statistics> statistics, ref int totalCritical, ref int totalHigh, ref int totalMedium, ref int totalLow)
    {
        // Matching is exact and case-sensitive on the English severity names, and only the first
        // entry with a given name is counted if duplicates exist.
        totalCritical = statistics.FirstOrDefault(x => x.Severity == "Critical")?.Count ?? 0;
        totalHigh = statistics.FirstOrDefault(x => x.Severity == "High")?.Count ?? 0;
        totalMedium = statistics.FirstOrDefault(x => x.Severity == "Medium")?.Count ?? 0;
        totalLow = statistics.FirstOrDefault(x => x.Severity == "Low")?.Count ?? 0;
    }
}
