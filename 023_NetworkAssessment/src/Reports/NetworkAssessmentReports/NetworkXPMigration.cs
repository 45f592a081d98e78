/*
 * Builds the XP migration readiness report as a Word document from collected assessment data.
 * GenerateXpmraDocument sets the thread culture from the data and lays out the page setup, headers
 * and cover through the report style. It then writes the introductory text, runs a Readiness
 * assessment and passes it to the section builders for the summary, per-computer detail,
 * application compatibility and driver compatibility, in that order. Those builders read the
 * per-rating computer lists in Readiness.ReadinessDictionary, sort them by computer name in place,
 * and turn them into tables, a pie chart and rating glyphs through OfficeWordAPIUtil and
 * ChartsAndGraphs. Every member is static, and each generation call replaces the report style held
 * in a static field.
 */
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using System;
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Sections;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.Reports.Customization;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.style;
    using NetworkAssessment.Util;
    using NetworkAssessment.SQLite.Data;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Xpmra.Data;
    using Xpmra.SQLite.Data;
    using Readiness = Xpmra.SQLite.Data.Readiness;
    using IL8N;
    using System.Threading;
    using System.Globalization;

    /// <summary>
    /// Holds only static members, so callers use GenerateXpmraDocument or
    /// GenerateXpmraDocumentBytes without creating an instance.
    /// </summary>
    public class NetworkXPMigration
    {
        /// <summary>
        /// Passed as the category in every IL8NHelper lookup in this class. Several keys are used
        /// in more than one place for repeated text, for example S1, S19, S32, S44, S47, S48 and
        /// S49.
        /// </summary>
        private static string category = "XpmraDocx";

        /// <summary>
        /// Report style of the current generation; GenerateXpmraDocument assigns it at the start of
        /// every call, and because it is static the last caller's style is the one held.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Namespace of the WordprocessingML main schema.
        /// </summary>
        public static System.Xml.Linq.XNamespace ns = (System.Xml.Linq.XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// RGB (255, 255, 220) is the same color as the hex string FFFFDC held in
        /// alternateRowColor.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Hex default for alternating rows; GenerateXpmraDocument overwrites it with the report
        /// style's alternate row color on every call, so this default only holds until the first
        /// report is generated.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Dark gray at RGB (89, 89, 89), in the Word library's color type rather than
        /// System.Drawing.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// Bitmaps read from the project's embedded resources during static initialization of the
        /// class.
        /// </summary>
        public static System.Drawing.Bitmap imageSc = global::NetworkAssessment.Properties.Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = global::NetworkAssessment.Properties.Resources.wservices2;

        public static int tableFontSize = 20;

        /// <summary>
        /// Generates the report into a memory stream and returns its bytes. Failures inside the try
        /// block of GenerateXpmraDocument are caught there, so an error before saving yields an
        /// empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateXpmraDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            var stream = new MemoryStream();
            GenerateXpmraDocument(theme, reportStyle, stream, data);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes the complete report to outStream. The stream is written only by the final Save,
        /// so on any exception inside the try block nothing reaches it, and the exception is
        /// printed to the console instead of being rethrown.
        /// </summary>
        public static void GenerateXpmraDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            // Saved so the caller's culture can be put back when generation ends; the restore sits
            // after the catch block, so it runs whether or not the report succeeded.
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Runs before the try block, so a null reportStyle throws to the caller instead of
            // being caught, and the culture has not been changed yet at that point.
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            try
            {
                // The culture drives number formatting in ToString, DateTime.Parse and
                // ToShortDateString in the driver table, and the default string sort of driver
                // names. An empty culture falls back to en-US; an unknown culture name makes the
                // CultureInfo constructor throw, which the catch below absorbs.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else 
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Orientation and header padding are fixed on the style before the header, footer
                // and cover are added.
                _reportStyle.IsLandscape = false;

                _reportStyle.HeaderPadding = 81;

                // Both helpers are constructed with the theme before any content is added; the
                // calls that follow go through static members of these classes.
                var officeWordApiUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                // Portrait page size from the style pairs with IsLandscape = false set above.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();


                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Header and footer texts come from localized strings; S1 is used again below as
                // the second report name.
                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis"),
                    IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                // Two names are set on the style before AddCoverTable is called on the next step.
                _reportStyle.ReportName = new List<string>()
                {
                    IL8NHelper._getstring(category, "S3", "Network Assessment"),
                    IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis")
                };

                _reportStyle.AddCoverTable(doc);

                // The page break and empty paragraph after the cover start the introductory
                // section on a fresh page.
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Introductory section: a heading and four localized paragraphs, each followed by
                // one empty paragraph, then a page break before the results.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "About this Report"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "On April 8, 2014, Microsoft will end its support of the Windows XP operating system.  This report is designed to help you identify and determine which systems are incompatible and must be replaced, or ready for migration from Windows XP to Windows 8.1.  The move to Windows 8.1 is the preferred upgrade path from Microsoft, but you may opt for other solutions."), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "To be ready for Windows 8.1, an XP box must meet the Minimum System Requirements for Windows 8.1.  To ensure full compatibility, application and driver compatibility should be evaluated or, at least, minimally documented.  While it is expected that Microsoft will support its drivers compatibility moving forward, there is no guarantee that any other application or device vendor will ensure the same.  The lists are provided as a convenient way to assemble the information for review and further evaluation."), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "The XP Migration Readiness Analysis is based on information gathered by the Network Detective Data Collector.  On Active Directory domains, only currently active computers that have connected to the domain at least once within the last 30 days are scanned.  Readiness is determined by comparing the collected information to the minimum system requirements for Windows 8.1 established by Microsoft.  Even when meeting the minimum requirements, other factors can lead to incompatibility.  For this reason, the report should be used as a preliminary guide in classifying computers for possible upgrade and further evaluation may be required."), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "In the report you may receive a \"?\" or \"-\" for the overall assessment or for an individual component.  A \"-\" indicates that the automated scan detected an XP computer, but was unable to read any data from the machine.  A \"?\" indicates that an accurate assessment could not be made because some information needed for the assessment was not available.  Factors preventing a full scan include personal firewalls, WMI turned off or restricted, as well as certain hardware components that are unable to provide required information.  To enrich the report output, you may want to consider checking some of these issues and making changes to system and computer settings when possible."), HorizontalAlignmentType.Left, false, false, false);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Every following section reads ReadinessDictionary, XpComputers and the counters
                // of this Readiness object, so the assessment runs once here, with data.runDate,
                // before any of them.
                Readiness readiness = new Readiness(data);
                readiness.AssessReadiness(data.runDate);

                // The summary sorts the rating lists in place, and the detail section sorts the
                // same lists again with the same comparer, so both list computers in name order
                // within each rating.
                AddReadinessSummary(doc, data, readiness);
                AddReadinessDetail(doc, data, readiness);

                OfficeWordAPIUtil.AddPageBreak(doc);

                AddApplicationCompatibility(doc, data, readiness);

                OfficeWordAPIUtil.AddPageBreak(doc);

                AddDriverCompatibility(doc, data, readiness);

                // Only point that writes to outStream; an exception before it leaves the stream
                // without a document.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are reported on the console only; the caller gets no signal apart from
                // the stream being left empty.
                Console.WriteLine(e.ToString());
            }
            // Reached after both success and failure, because the catch block swallows every
            // exception.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Four-row table of counts: upgrade candidates (Excellent plus Very Good), XP computers
        /// found, all computers found, and computers that could not be scanned. A missing Excellent
        /// or VeryGood key counts as zero, so 3 Excellent and no VeryGood entry gives a candidate
        /// total of 3.
        /// </summary>
        private static void AddReadinessSummaryTable(Independentsoft.Office.Word.WordDocument doc, Readiness readiness)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            int[] w = { 80, 20 };

            int total = 0;
            if (readiness.ReadinessDictionary.ContainsKey(ComputerReadiness.XpReadiness.Excellent))
            {
                total += readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent].Count;
            }

            if (readiness.ReadinessDictionary.ContainsKey(ComputerReadiness.XpReadiness.VeryGood))
            {
                total += readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood].Count;
            }

            //// Very Good and Excellect total
            Row row = new Row();
            // Label cell takes 80 and value cell 20 of the row width; every row of this table uses
            // the same split.
            Cell cell1 = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S9", "XP Computers Upgrade Candidates"), HorizontalAlignmentType.Left, false, false, false, 80, "");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(total.ToString(), HorizontalAlignmentType.Right, false, false, false, 20, "center");
            row.Add(cell1);
            row.Add(cell2);

            // The row is added to the table first, and its first cell is then extended with a
            // subtitle line below the label.
            OfficeWordAPIUtil.AddRowToTable(t, row, 1);

            try
            {
                // Content[0] is cell1, the first cell added to the row; any failure here is only
                // logged and leaves the row without the subtitle.
                Cell verygoodCell = (Cell)row.Content[0];
                verygoodCell.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(category, "S10", "(Very Good / Excellent Candidates)"), HorizontalAlignmentType.Center, true, false, false));
                OfficeWordAPIUtil.SetCellTextColor(verygoodCell, "tabletext");
            }
            catch (Exception xep)
            {
                ReportLogger.Log("Error adding cell: " + xep);
            }

            row = new Row();
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Total XP Computers Discovered"), HorizontalAlignmentType.Left, false, false, false, 80, "");
            // XpComputers.Count is the same figure used as the denominator in the application and
            // driver impact columns.
            Cell cell4 = OfficeWordAPIUtil.CreateCell(readiness.XpComputers.Count.ToString(), HorizontalAlignmentType.Right, false, false, false, 20, "");
            row.Add(cell3);
            row.Add(cell4);
            OfficeWordAPIUtil.AddRowToTable(t, row, 1);

            //// computers Discovered 'TOtal"
            row = new Row();
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Total Computers Discovered"), HorizontalAlignmentType.Left, false, false, false, 80, "");
            Cell cell6 = OfficeWordAPIUtil.CreateCell(readiness.TotalComputersDiscovered.ToString(), HorizontalAlignmentType.Right, false, false, false, 20, "");
            row.Add(cell5);
            row.Add(cell6);
            OfficeWordAPIUtil.AddRowToTable(t, row, 1);

            //// // Unable to Scan
            row = new Row();
            Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Unable to Scan (# computers)"), HorizontalAlignmentType.Left, false, false, false, 80, "");
            Cell cell8 = OfficeWordAPIUtil.CreateCell(readiness.UnableToScan.ToString(), HorizontalAlignmentType.Right, false, false, false, 20, "");
            row.Add(cell7);
            row.Add(cell8);
            OfficeWordAPIUtil.AddRowToTable(t, row, 1);

            // Text size is applied once all four rows are in place, as in every table built in
            // this class.
            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);

        }

        /// <summary>
        /// Two-row legend: rating names from Poor to Excellent in the header, and the matching
        /// rating logo under each name, in five equal columns.
        /// </summary>
        private static void AddLegendTable(Independentsoft.Office.Word.WordDocument doc)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            int[] w = { 20, 20, 20, 20, 20 };

            // header
            Paragraph[] paragraphs = new Paragraph[5];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Poor"), HorizontalAlignmentType.Center, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Fair"), HorizontalAlignmentType.Center, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Good"), HorizontalAlignmentType.Center, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Very Good"), HorizontalAlignmentType.Center, true, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Excellent"), HorizontalAlignmentType.Center, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, w, "", t);

            // The second row starts with empty paragraphs; the logo runs are appended further down
            // to these same paragraph objects after CreateRow has been given them.
            paragraphs = new Paragraph[5];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.CreateRow(paragraphs, w, t, 4);

            Run poorRun = OfficeWordAPIUtil.XPPoor_Logo();
            Run fairRun = OfficeWordAPIUtil.XPFair_Logo();
            Run goodRun = OfficeWordAPIUtil.XPGood_Logo();
            Run veryGoodRun = OfficeWordAPIUtil.XPVeryGood_Logo();
            Run excellentRun = OfficeWordAPIUtil.XPExcellent_Logo();

            paragraphs[0].Add(poorRun);
            paragraphs[1].Add(fairRun);
            paragraphs[2].Add(goodRun);
            paragraphs[3].Add(veryGoodRun);
            paragraphs[4].Add(excellentRun);

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }

        /// <summary>
        /// Pie chart of XP computers per rating, with a legend table below it. Every one of the six
        /// ratings must be a key in ReadinessDictionary, since each count is read with the indexer,
        /// which throws KeyNotFoundException for a missing key.
        /// </summary>
        private static void AddReadinessSummaryPieCharts(Independentsoft.Office.Word.WordDocument doc, Readiness readiness)
        {

            // Category names are passed as literal English text, not through IL8NHelper; they are
            // inserted from Excellent down to Unable to Assess.
            Dictionary<string, int> labels = new Dictionary<string, int>();

            labels.Add("Excellent", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent].Count);
            labels.Add("Very Good", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood].Count);
            labels.Add("Good", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Good].Count);
            labels.Add("Fair", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Fair].Count);
            labels.Add("Poor", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Poor].Count);
            labels.Add("Unable to Assess", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Unknown].Count);

            labels.Reverse();
            // The same localized title S19 is given to both the chart and its legend table.
            Bitmap image = ChartsAndGraphs.PieChart(labels, IL8NHelper._getstring(category, "S19", "XP Computer Upgrade Readiness"));

            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ChartsAndGraphs.PieChartLegendTableNoSort(labels, doc, IL8NHelper._getstring(category, "S19", "XP Computer Upgrade Readiness"));
        }

        /// <summary>
        /// Centered paragraph showing a rating: Unknown becomes the caller's placeholder text, and
        /// each of the five other ratings becomes its matching logo run. The summary list passes
        /// "-" and the detail tables pass "?", matching the meanings given in the introduction.
        /// </summary>
        private static Independentsoft.Office.Word.Paragraph GetReadinessGlyphParagraph(ComputerReadiness.XpReadiness xpReadiness, string unknownCharacter)
        {
            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            Run r = null;
            if (xpReadiness == ComputerReadiness.XpReadiness.Unknown)
            {
                // Replaces the empty paragraph created above, so in the Unknown case the paragraph
                // carries the placeholder text and no logo run.
                p = OfficeWordAPIUtil.CreateParagraph(unknownCharacter, HorizontalAlignmentType.Center, true, false, false);
            }
            else
            {
                if (xpReadiness == ComputerReadiness.XpReadiness.Excellent)
                {
                    r = OfficeWordAPIUtil.XPExcellent_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.VeryGood)
                {
                    r = OfficeWordAPIUtil.XPVeryGood_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Good)
                {
                    r = OfficeWordAPIUtil.XPGood_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Fair)
                {
                    r = OfficeWordAPIUtil.XPFair_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Poor)
                {
                    r = OfficeWordAPIUtil.XPPoor_Logo();
                }
                p.Add(r);
            }
            return p;
        }

        /// <summary>
        /// Run form of the same mapping, for placing a rating inline before other text; Unknown
        /// always becomes a bold "?" run, with no choice of placeholder.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetReadinessGlyphRun(ComputerReadiness.XpReadiness xpReadiness)
        {
            Run r = null;
            if (xpReadiness == ComputerReadiness.XpReadiness.Unknown)
            {
                r = OfficeWordAPIUtil.CreateRun("?", true, false, false);
            }
            else
            {
                if (xpReadiness == ComputerReadiness.XpReadiness.Excellent)
                {
                    r = OfficeWordAPIUtil.XPExcellent_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.VeryGood)
                {
                    r = OfficeWordAPIUtil.XPVeryGood_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Good)
                {
                    r = OfficeWordAPIUtil.XPGood_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Fair)
                {
                    r = OfficeWordAPIUtil.XPFair_Logo();
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Poor)
                {
                    r = OfficeWordAPIUtil.XPPoor_Logo();
                }
            }
            return r;
        }

        /// <summary>
        /// Counts a computer's applications that are not treated as Windows components and returns
        /// the count as text for a table cell. A name counts when its upper-case form contains
        /// OFFICE, or contains neither MICROSOFT nor WINDOWS: for "Office Tools", "Windows Helper"
        /// and "Photo Editor" the result is "2".
        /// </summary>
        private static string GetNonWindowsApplications(Computer c)
        {
            string sValue = string.Empty;

            int count = 0;
            foreach (Application app in c.Applications)
            {
                // Upper-casing makes the substring tests case-insensitive; the same filter is
                // repeated in AddApplicationCompatibility, and the counts here match the rows
                // listed there only while both filters agree.
                string appNameUpper = app.Name.ToUpper();
                if (!appNameUpper.Contains("OFFICE"))
                {
                    if (appNameUpper.Contains("MICROSOFT") || appNameUpper.Contains("WINDOWS"))
                    {
                        continue;
                    }
                }

                count++;
            }

            sValue = count.ToString();

            return sValue;
        }


        /// <summary>
        /// One row of the summary computer list: name, IP addresses, OS, count of non-Windows
        /// applications and readiness glyph, with "-" shown for Unknown. Column widths must match
        /// the header built in AddReadinessSummaryComputersTable.
        /// </summary>
        private static void AddReadinessSummaryComputersTableRow(Independentsoft.Office.Word.Tables.Table table, ComputerReadiness computerReadiness)
        {
            int[] w = { 29, 17, 17, 17, 20 };
            Computer computer = computerReadiness.Computer;

            Paragraph[] paragraphs = new Paragraph[5];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(computer.IpAddresses, HorizontalAlignmentType.Left, false, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(computer.osBestValue, HorizontalAlignmentType.Left, false, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(GetNonWindowsApplications(computer), HorizontalAlignmentType.Left, false, false, false);
            paragraphs[4] = GetReadinessGlyphParagraph(computerReadiness.GetXpReadiness(), "-");

            OfficeWordAPIUtil.CreateRow(paragraphs, w, table, 1);
        }

        /// <summary>
        /// Lists every assessed computer under a header row, grouped by rating from Excellent down
        /// to Unknown and ordered by name within each group.
        /// </summary>
        public static void AddReadinessSummaryComputersTable(Independentsoft.Office.Word.WordDocument doc, Readiness readiness)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Layout = TableLayout.AutoFit;

            int[] w = { 29, 17, 17, 17, 20 };

            // header
            Paragraph[] paragraphs = new Paragraph[5];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Computer Name"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "IP Address(es)"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "OS Version"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Non-Windows Applications"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Readiness"), HorizontalAlignmentType.Center, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, w, "", t);

            List<string> listXpReadiness = new List<string>();
            // Sort works on the list stored in ReadinessDictionary itself, so the name order
            // remains for the detail section that runs later.
            List<ComputerReadiness> readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent];

            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood];
            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Good];
            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Fair];
            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Poor];
            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            // Unknown comes last, so computers that could not be rated end the list.
            readinessRatings = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Unknown];
            readinessRatings.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness readiness1 in readinessRatings)
            {
                AddReadinessSummaryComputersTableRow(t, readiness1);
            }

            Cell c = null;
            Row r1 = null;
            // Only the header row exists when every rating list is empty; a single message row is
            // then added in place of computer rows.
            if (t.Content.Count == 1)
            {
                //No Computers Detected Message
                c = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "No Windows XP computers detected"), HorizontalAlignmentType.Left, false, true, false, 100, "");
                c.GridSpan = 4;
                r1 = new Row();
                r1.Content.Add(c);

                t.Content.Add(r1);
            }

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }

        /// <summary>
        /// Readiness Summary section: heading, count table, pie chart with legend, rating legend
        /// and computer list, then a page break so the detail section starts on a new page.
        /// </summary>
        public static void AddReadinessSummary(Independentsoft.Office.Word.WordDocument doc, AssessmentData data, Readiness readiness)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Readiness Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddReadinessSummaryTable(doc, readiness);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddReadinessSummaryPieCharts(doc, readiness);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddLegendTable(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            AddReadinessSummaryComputersTable(doc, readiness);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds two tables for one computer. The first holds the overall glyph with Domain\Name,
        /// the OS line, and model and IP address side by side, each falling back to the localized
        /// "unable to detect" text when empty. The second groups CPU, memory, OS drive and video
        /// under full-width header rows, shows a glyph beside each rated value, and ends with an
        /// Overall total row.
        /// </summary>
        private static void AddReadinessDetailComputer(Independentsoft.Office.Word.WordDocument doc, ComputerReadiness computerReadiness)
        {
            Computer computer = computerReadiness.Computer;
            System.Drawing.Color primaryColor = System.Drawing.Color.FromArgb(198, 217, 241);
            System.Drawing.Color color1 = System.Drawing.Color.FromArgb(219, 229, 241);

            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            int[] w = { 50, 50 };

            Cell cell1 = new Cell();
            cell1.GridSpan = 2;
            Run rOverall = GetReadinessGlyphRun(computerReadiness.GetXpReadiness());
            // Two leading spaces keep the name apart from the glyph in the same paragraph; domain
            // CORP and name PC01 give "  CORP\PC01".
            Run r2 = OfficeWordAPIUtil.CreateRun("  " + computerReadiness.Domain + "\\" + computer.Name, true, false, false);
            Paragraph p1 = new Paragraph();
            p1.Add(rOverall);
            p1.Add(r2);

            cell1.Add(p1);
            Row row1 = new Row();
            row1.Content.Add(cell1);
            OfficeWordAPIUtil.AddRowToTable(t, row1);

            // GridSpan 2 makes the OS line cover both columns of the two-column table.
            Cell cell2 = OfficeWordAPIUtil.CreateCell(computer.osBestValue, HorizontalAlignmentType.Left, false, false, false, 50, "");
            cell2.GridSpan = 2;
            Row row2 = new Row();
            row2.Content.Add(cell2);
            t.Content.Add(row2);
            ////

            Run rModel1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S31", "Model") + ": ", false, false, false);
            Run rModel2 = null;
            if (string.IsNullOrEmpty(computer.MakeModel))
            {
                rModel2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S32", "unable to detect"), false, true, false);
            }
            else
            {
                rModel2 = OfficeWordAPIUtil.CreateRun(computer.MakeModel, false, true, false);
            }
            Paragraph pModel = new Paragraph(); //// hack
            pModel.Add(rModel1);
            pModel.Add(rModel2);



            Run rIP1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S33", "IP Address") + ": ", false, false, false);
            Run rIP2 = null;
            if (string.IsNullOrEmpty(computer.IpAddresses))
            {
                rIP2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S32", "unable to detect"), false, true, false);
            }
            else
            {
                rIP2 = OfficeWordAPIUtil.CreateRun(computer.IpAddresses, false, true, false);
            }
            // Right-aligned, so the IP address sits against the right edge, opposite the
            // left-aligned model text.
            Paragraph pIP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false); //// hack
            pIP.Add(rIP1);
            pIP.Add(rIP2);

            Paragraph[] paragraphs = new Paragraph[2];
            paragraphs[0] = pModel;
            paragraphs[1] = pIP;
            // Model and IP paragraphs share one row in the 50/50 grid.
            OfficeWordAPIUtil.CreateRow(paragraphs, w, t, 0);

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Independentsoft.Office.Word.Tables.Table t2 = OfficeWordAPIUtil.BasicTable();
            // Label, value and glyph columns; every section below uses this 30/58/12 split with
            // three cells per row.
            int[] w2 = { 30, 58, 12 };

            //// CPU
            Cell cell3 = OfficeWordAPIUtil.CreateCell("CPU", HorizontalAlignmentType.Left, true, false, false, 30, "");
            // GridSpan 3 makes each section title a full-width header row.
            cell3.GridSpan = 3;
            Row row3 = new Row();
            row3.Add(cell3);
            OfficeWordAPIUtil.AddHeaderRowToTable(t2, row3, 0);
            Paragraph[] paragraphs2 = new Paragraph[3];
            paragraphs2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Processor"), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs2[0], 1);
            // Cpu, Ram and directXVersion are trimmed without a null check, so the Computer must
            // supply them as strings.
            paragraphs2[1] = OfficeWordAPIUtil.CreateParagraph(computer.Cpu.Trim(), HorizontalAlignmentType.Left, false, false, false);
            paragraphs2[2] = GetReadinessGlyphParagraph(computerReadiness.GetCpuReadiness(), "?");

            OfficeWordAPIUtil.CreateRow(paragraphs2, w2, t2, 2);

            //// Memory
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Memory"), HorizontalAlignmentType.Left, true, false, false, 30, "");
            cell4.GridSpan = 3;
            Row row4 = new Row();
            row4.Add(cell4);
            OfficeWordAPIUtil.AddHeaderRowToTable(t2, row4, 0);
            Paragraph[] paragraphs3b = new Paragraph[3];
            paragraphs3b[0] = OfficeWordAPIUtil.CreateParagraph("RAM", HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs3b[0], 1);
            paragraphs3b[1] = OfficeWordAPIUtil.CreateParagraph(computer.Ram.Trim(), HorizontalAlignmentType.Left, false, false, false);
            paragraphs3b[2] = GetReadinessGlyphParagraph(computerReadiness.GetRamReadiness(), "?");

            OfficeWordAPIUtil.CreateRow(paragraphs3b, w2, t2, 2);

            //// OS Drive
            Cell cell4b = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "OS Drive"), HorizontalAlignmentType.Left, true, false, false, 30, "");
            cell4b.GridSpan = 3;
            Row row4b = new Row();
            row4b.Add(cell4b);
            OfficeWordAPIUtil.AddHeaderRowToTable(t2, row4b, 0);


            // The drive letter comes from the first two characters of the system directory, so
            // "C:\WINDOWS" gives "C:"; with no OS data, an empty path or a one-character path it
            // stays "C:".
            string driveLetter = "C:";// default
            if (computer.Os != null)
            {
                if (!string.IsNullOrEmpty(computer.Os.SystemDir))
                {
                    if (computer.Os.SystemDir.Length > 1)
                    {
                        driveLetter = computer.Os.SystemDir.Substring(0, 2);
                    }
                }
            }

            Paragraph[] paragraphs3c = new Paragraph[3];
            paragraphs3c[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Drive Letter"), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs3c[0], 1);
            paragraphs3c[1] = OfficeWordAPIUtil.CreateParagraph(driveLetter.Trim(), HorizontalAlignmentType.Left, false, false, false);
            paragraphs3c[2] = GetReadinessGlyphParagraph(computerReadiness.GetDiskReadiness(), "?");

            OfficeWordAPIUtil.CreateRow(paragraphs3c, w2, t2, 2);

            // Free space comes from the disk whose Drive equals the drive letter exactly, by
            // case-sensitive comparison; if several disks match, the last one wins, and with none
            // the cell stays empty.
            string availableSpace = string.Empty;
            if (computer.Disks != null)
            {
                if (computer.Disks.Count > 0)
                {
                    foreach (Disk d in computer.Disks)
                    {
                        if (d.Drive == driveLetter)
                        {
                            if (computer.Disks.Count > 0)
                                availableSpace = d.Avail;
                        }
                    }
                }
            }

            Paragraph[] paragraphs3d = new Paragraph[3];
            paragraphs3d[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Available Space"), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs3d[0], 1);
            paragraphs3d[1] = OfficeWordAPIUtil.CreateParagraph(availableSpace.Trim(), HorizontalAlignmentType.Left, false, false, false);
            // Available space has no rating of its own, so its glyph cell is an empty paragraph,
            // as is the DirectX row's below.
            paragraphs3d[2] = new Paragraph();

            OfficeWordAPIUtil.CreateRow(paragraphs3d, w2, t2, 2);

            //// Video
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Video"), HorizontalAlignmentType.Left, true, false, false, 30, "");
            cell5.GridSpan = 3;
            Row row5 = new Row();
            row5.Add(cell5);
            OfficeWordAPIUtil.AddHeaderRowToTable(t2, row5, 0);

            // Only the first video controller's name is shown, while the glyph comes from
            // GetVideoReadiness.
            string videoAdapter = string.Empty;
            if (computerReadiness.Computer.videoControllers != null)
            {
                foreach (VideoController vc in computerReadiness.Computer.videoControllers)
                {
                    videoAdapter = vc.name;
                    break;
                }
            }

            Paragraph[] paragraphs4 = new Paragraph[3];
            paragraphs4[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "Video Adapter"), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs4[0], 1);
            paragraphs4[1] = OfficeWordAPIUtil.CreateParagraph(videoAdapter.Trim(), HorizontalAlignmentType.Left, false, false, false);
            paragraphs4[2] = GetReadinessGlyphParagraph(computerReadiness.GetVideoReadiness(), "?");

            OfficeWordAPIUtil.CreateRow(paragraphs4, w2, t2, 2);

            Paragraph[] paragraphs5 = new Paragraph[3];
            paragraphs5[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "DirectX Version"), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(paragraphs5[0], 1);
            paragraphs5[1] = OfficeWordAPIUtil.CreateParagraph(computer.directXVersion.Trim(), HorizontalAlignmentType.Left, false, false, false);
            paragraphs5[2] = new Paragraph();

            OfficeWordAPIUtil.CreateRow(paragraphs5, w2, t2, 2);

            //// Overall
            Paragraph[] paragraphs6 = new Paragraph[3];
            paragraphs6[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "Overall"), HorizontalAlignmentType.Left, false, false, false);
            paragraphs6[1] = OfficeWordAPIUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left, false, false, false);
            // The Overall row repeats the computer's overall rating, here with "?" for Unknown,
            // unlike the "-" used in the summary list.
            paragraphs6[2] = GetReadinessGlyphParagraph(computerReadiness.GetXpReadiness(), "?");

            OfficeWordAPIUtil.CreateTotalRow(paragraphs6, w2, "", t2);

            OfficeWordAPIUtil.TableTextSize(t2);
            doc.Body.Add(t2);
        }

        /// <summary>
        /// Upgrade Readiness Detail section: one detail block per computer, in rating order and
        /// then name order, two blocks to a page.
        /// </summary>
        public static void AddReadinessDetail(Independentsoft.Office.Word.WordDocument doc, AssessmentData data, Readiness readiness)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S43", "Upgrade Readiness Detail"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int count = 0;

            // Same rating order as the summary list, so both sections present computers in the
            // same sequence.
            List<ComputerReadiness.XpReadiness> readinessOrder = new List<ComputerReadiness.XpReadiness>()
            {
                ComputerReadiness.XpReadiness.Excellent,
                ComputerReadiness.XpReadiness.VeryGood,
                ComputerReadiness.XpReadiness.Good,
                ComputerReadiness.XpReadiness.Fair,
                ComputerReadiness.XpReadiness.Poor,
                ComputerReadiness.XpReadiness.Unknown
            };

            foreach (ComputerReadiness.XpReadiness n in readinessOrder)
            {
                // The indexer requires every rating in readinessOrder to be a key in
                // ReadinessDictionary.
                List<ComputerReadiness> l = readiness.ReadinessDictionary[n];
                l.Sort(new ComputerReadinessComputerNameComparer());

                foreach (ComputerReadiness computerReadiness in l)
                {
                    // Skips computers whose CPU, disk, RAM and video ratings are all Unknown,
                    // since none of their component rows would show a rating; such computers still
                    // appear in the summary list.
                    if (computerReadiness.GetCpuReadiness() == ComputerReadiness.XpReadiness.Unknown && computerReadiness.GetDiskReadiness() == ComputerReadiness.XpReadiness.Unknown
                        && computerReadiness.GetRamReadiness() == ComputerReadiness.XpReadiness.Unknown && computerReadiness.GetVideoReadiness() == ComputerReadiness.XpReadiness.Unknown)
                    {
                        continue;
                    }

                    AddReadinessDetailComputer(doc, computerReadiness);
                    count++;
                    // A page break follows every second block and four empty paragraphs follow
                    // every odd one; with three computers the only break comes after the second,
                    // giving one page of two blocks and one of a single block.
                    if ((count % 2) == 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);

                    }
                    else
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 4);
                    }
                }

            }



            // count covers only the blocks actually written, so the message also appears when
            // every computer was skipped.
            if (count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Table of application name, version and impact, where impact reads as occurrences over
        /// total computers with localized words; an application seen 4 times among 10 XP computers
        /// shows "4 of 10 computers".
        /// </summary>
        private static void AddApplicationCompatibilityTable(Independentsoft.Office.Word.WordDocument doc, List<Application> applications, int totalComputers)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            int[] w = { 50, 25, 25 };

            // header
            Paragraph[] paragraphs = new Paragraph[3];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S45", "Application"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S46", "Version"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Impact"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, w, "", t);

            // Sorted here because the list was built from dictionary keys, whose order is not
            // defined.
            applications.Sort(new AppComparerNameThenVersion());

            foreach (Application application in applications)
            {
                Paragraph[] paragraphs2 = new Paragraph[3];
                paragraphs2[0] = OfficeWordAPIUtil.CreateParagraph(application.Name, HorizontalAlignmentType.Left, true, false, false);
                paragraphs2[1] = OfficeWordAPIUtil.CreateParagraph(application.Version, HorizontalAlignmentType.Left, true, false, false);
                paragraphs2[2] = OfficeWordAPIUtil.CreateParagraph(application.count + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers + " " + IL8NHelper._getstring(category, "S49", "computers"), HorizontalAlignmentType.Left, true, false, false);

                OfficeWordAPIUtil.CreateRow(paragraphs2, w, t, "", 1);
            }

            Cell c = null;
            Row r1 = null;
            // A header-only table means no application passed the filter; the message row spans
            // the three columns.
            if (t.Content.Count == 1)
            {
                //No Computers Detected Message
                c = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, false, true, false, 100, "");
                c.GridSpan = 3;
                r1 = new Row();
                r1.Content.Add(c);

                t.Content.Add(r1);
            }

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }

        /// <summary>
        /// Trims a version to its first three dot-separated parts when it has more than three:
        /// "11.0.8161.0" becomes "11.0.8161", while "2.5" and "1.2.3" stay as they are. A string
        /// without dots, including an empty one, is returned unchanged.
        /// </summary>
        private static string SimplifyVersion(string version)
        {
            string sValue = version;
            string[] parts = version.Split('.');
            if (parts.Length > 3)
            {
                sValue = parts[0] + "." + parts[1] + "." + parts[2];
            }
            return sValue;
        }

        /// <summary>
        /// Application Compatibility section: collects the non-Windows applications of every XP
        /// computer, merges them by name and simplified version, and passes the merged list with
        /// the XP computer total to the table builder.
        /// </summary>
        private static void AddApplicationCompatibility(Independentsoft.Office.Word.WordDocument doc, AssessmentData data, Readiness readiness)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S50", "Application Compatibility"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S51", "The following is a list of non-Windows applications that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft applications are listed."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Key is Name|Version, and the value is how many times that pair occurs across all XP
            // computers; the same pair listed twice on one computer is counted twice.
            Dictionary<string, int> nameVersionCounts = new Dictionary<string, int>();

            foreach (ComputerReadiness computerReadiness in readiness.XpComputers)
            {
                Computer computer = computerReadiness.Computer;
                foreach (Application application in computer.Applications)
                {
                    string appNameUpper = application.Name.ToUpper();
                    // Same filter as GetNonWindowsApplications: names containing OFFICE are kept
                    // even when they also contain MICROSOFT, and other names containing MICROSOFT
                    // or WINDOWS are skipped.
                    if (!appNameUpper.Contains("OFFICE"))
                    {
                        if (appNameUpper.Contains("MICROSOFT") || appNameUpper.Contains("WINDOWS"))
                        {
                            continue;
                        }
                    }

                    application.Version = SimplifyVersion(application.Version);

                    string key = application.Name + "|" + application.Version;
                    if (!nameVersionCounts.ContainsKey(key))
                    {
                        nameVersionCounts.Add(key, 0);
                    }

                    nameVersionCounts[key] += 1;

                }

            }

            // Builds new Application objects carrying only name, version and count for the table.
            List<Application> applications = new List<Application>();
            foreach (string key in nameVersionCounts.Keys)
            {
                // Splitting on '|' recovers the two parts of the key built above.
                string[] parts = key.Split('|');
                if (parts.Length > 1)
                {
                    string name = parts[0];
                    string version = parts[1];
                    int count = nameVersionCounts[key];

                    Application application = new Application() { Name = name, Version = version, count = count };
                    applications.Add(application);
                }
            }

            // XpComputers.Count is the impact denominator, matching the XP count shown in the
            // summary table.
            AddApplicationCompatibilityTable(doc, applications, readiness.XpComputers.Count);
        }

        /// <summary>
        /// Driver table with device, class, provider, date, version and impact, one row per
        /// device-and-version key in sorted key order. Each group is represented by its first
        /// driver, and impact is the group size over the XP computer total.
        /// </summary>
        private static void AddDriverCompatibilityTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<Driver>> driverDictionary, int totalComputers)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            int[] w = { 20, 16, 16, 16, 16, 16 };

            // header
            Paragraph[] paragraphs = new Paragraph[6];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Device"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "Device Type"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "Driver Provider"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "Driver Date"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "Driver Version"), HorizontalAlignmentType.Left, true, false, false);
            paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Impact"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, w, "", t);

            List<string> driverNames = new List<string>(driverDictionary.Keys);
            // List.Sort on strings uses the current culture's comparison, so row order follows the
            // culture set in GenerateXpmraDocument.
            driverNames.Sort();

            foreach (string driverName in driverNames)
            {
                List<Driver> duplicateDrivers = driverDictionary[driverName];
                if (duplicateDrivers.Count > 0)
                {
                    Driver driver = duplicateDrivers[0];
                    // Groups whose first driver has no device name are left out of the table
                    // entirely.
                    if (string.IsNullOrEmpty(driver.DeviceName))
                    {
                        continue;
                    }

                    string dt = string.Empty;
                    try
                    {
                        // Dates are parsed and printed with the current thread culture; an
                        // unparseable or null date leaves the cell blank instead of failing the
                        // report.
                        dt = DateTime.Parse(driver.Date).ToShortDateString();
                    }
                    catch (Exception)
                    {

                    }

                    Paragraph[] paragraphs2 = new Paragraph[6];
                    paragraphs2[0] = OfficeWordAPIUtil.CreateParagraph(driver.DeviceName, HorizontalAlignmentType.Left, true, false, false);
                    paragraphs2[1] = OfficeWordAPIUtil.CreateParagraph(driver.DeviceClass, HorizontalAlignmentType.Left, false, false, false);
                    paragraphs2[2] = OfficeWordAPIUtil.CreateParagraph(driver.ProviderName, HorizontalAlignmentType.Left, false, false, false);
                    paragraphs2[3] = OfficeWordAPIUtil.CreateParagraph(dt, HorizontalAlignmentType.Left, false, false, false);
                    paragraphs2[4] = OfficeWordAPIUtil.CreateParagraph(driver.Version, HorizontalAlignmentType.Left, false, false, false);
                    paragraphs2[5] = OfficeWordAPIUtil.CreateParagraph(duplicateDrivers.Count + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers + " " + IL8NHelper._getstring(category, "S49", "computers"), HorizontalAlignmentType.Left, false, false, false);

                    OfficeWordAPIUtil.CreateRow(paragraphs2, w, t, "", 1);
                }

            }

            Cell c = null;
            Row r1 = null;
            // A header-only table means no driver was listed; the message spans all six columns.
            if (t.Content.Count == 1)
            {
                //No Computers Detected Message
                c = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, false, true, false, 100, "");
                c.GridSpan = 6;
                r1 = new Row();
                r1.Content.Add(c);

                t.Content.Add(r1);
            }

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }

        /// <summary>
        /// Driver Compatibility section: gathers the drivers of every XP computer, drops those
        /// whose provider name contains MICROSOFT or WINDOWS in any case, and groups the rest by
        /// device name and version.
        /// </summary>
        private static void AddDriverCompatibility(Independentsoft.Office.Word.WordDocument doc, AssessmentData data, Readiness readiness)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S57", "Driver Compatibility"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S58", "The following is a list of drivers that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft drivers are listed."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Dictionary<string, List<Driver>> drivers = new Dictionary<string, List<Driver>>();

            foreach (ComputerReadiness computerReadiness in readiness.XpComputers)
            {
                Computer computer = computerReadiness.Computer;
                foreach (Driver driver in computer.drivers)
                {
                    // Unlike the application filter there is no OFFICE exception, and the test is
                    // on the provider name rather than the device name.
                    string providerUpper = driver.ProviderName.ToUpper();
                    if (providerUpper.Contains("MICROSOFT") || providerUpper.Contains("WINDOWS"))
                    {
                        continue;
                    }


                    // Drivers with the same device name and version share one list, so its length
                    // is the number of occurrences across XP computers.
                    string key = driver.DeviceName + "|" + driver.Version;

                    if (!drivers.ContainsKey(key))
                    {
                        drivers.Add(key, new List<Driver>());
                    }
                    drivers[key].Add(driver);
                }
            }

            AddDriverCompatibilityTable(doc, drivers, readiness.XpComputers.Count);
        }
    }
}
