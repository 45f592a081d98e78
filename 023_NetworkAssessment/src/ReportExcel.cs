/*
 * Builds a multi-sheet Excel workbook from a network assessment model and optional external
 * vulnerability scan results, and either writes it to a stream or returns it as a byte array.
 * GenerateAssessmentExcelDocument drives the run: it rebuilds the cached CellFormat objects in
 * Init and sets the thread culture from the data. It then calls one sheet builder after another;
 * each fills a worksheet row by row through the AddToSheet overloads and appends it to the
 * workbook, so sheet order follows call order. Run settings such as summary-only mode and the run
 * date live in static fields, as do the pie-chart anchors that the users, computers, password and
 * patch builders create and the final Charts sheet places, so those builders must run before
 * CreateCharts. In summary-only mode GetMaxRows caps most sheets at two data rows.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Tables;
using NetworkAssessment.IL8N;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace NetworkAssessment
{
    /// <summary>
    /// All members are static. Every call to GenerateAssessmentExcelDocument overwrites the shared
    /// fields below: formats, flags, run date and chart anchors. Two reports built at the same time
    /// in one process would therefore read and write the same state.
    /// </summary>
    public class ReportExcel
    {
        /// <summary>
        /// Every localized lookup in this class passes this category, together with a string id
        /// such as S1 and the English fallback text, to IL8NHelper._getstring.
        /// </summary>
        private static string category = "Report Excel";
        /// <summary>
        /// Fill for every second data row. The _formatAlt* and *Alt* formats built in Init use it
        /// to stripe tables.
        /// </summary>
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Fill for header rows, used by _formatHeader, _formatHeaderCenter, _formatHeaderSub and
        /// _formatHeaderThick, and by the private AddToSheet overload when forHeading is set.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Gray text colour used by the Fade formats, which dim rows for disabled users and
        /// disabled Windows services.
        /// </summary>
        public static Color fadedColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Fill for the merged title row that opens each host's block on the Vulnerability Details
        /// sheets.
        /// </summary>
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);
        /// <summary>
        /// Glyph colour for "n/a" values in SetYesNoNaFormat, through the WingdingsGray formats.
        /// </summary>
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);
        /// <summary>
        /// Set by Users from the last-login counts. Each domain's call replaces it, so CreateCharts
        /// places the anchor from the last domain processed.
        /// </summary>
        public static TwoCellAnchor _userChart;
        /// <summary>
        /// Set by Computers from the last-login counts. Like _userChart, it is replaced per domain
        /// and positioned later by CreateCharts.
        /// </summary>
        public static TwoCellAnchor _computerChart;
        /// <summary>
        /// Set by MbsaAssessment, which GenerateAssessmentExcelDocument calls only when
        /// data.MsbaRanges is non-empty.
        /// </summary>
        public static TwoCellAnchor _mbsaChart;
        /// <summary>
        /// Set by MbsaPatches only when at least one patch issue was written. CreateCharts checks
        /// it for null before placing it.
        /// </summary>
        public static TwoCellAnchor _patchChart;
        /// <summary>
        /// When true, FsmoRoles adds an Excel table with an autofilter over its rows.
        /// GenerateAssessmentExcelDocument resets it to false before any sheet is built.
        /// </summary>
        public static bool _createTables = false;
        /// <summary>
        /// Read by GetMaxRows. When true, most sheets show at most two data rows.
        /// </summary>
        public static bool _onlySummary = false;
        /// <summary>
        /// Run date used for the 30-day last-login tests in Users and Computers. A year before 2000
        /// is treated as unset, and DateTime.Now is used instead.
        /// </summary>
        public static DateTime _runDate;
        /// <summary>
        /// Report style given to the current generation. It is stored at the start of
        /// GenerateAssessmentExcelDocument, before the try block.
        /// </summary>
        private static global::NetworkAssessment.style.IReportStyle _reportStyle = null;

        // CellFormat cache section START

        public static CellFormat _formatLeft;
        public static CellFormat _formatLeftItalic;
        public static CellFormat _formatRight;
        public static CellFormat _formatCenter;
        public static CellFormat _formatTop;
        public static CellFormat _formatCenterRed;
        public static CellFormat _formatLeftRed;
        public static CellFormat _formatLeftRedRight;
        public static CellFormat _formatLeftRedBold;
        public static CellFormat _formatRightRed;

        /// <summary>
        /// Counterparts of the formats above that use alternateRowColor as the fill. Builders pick
        /// them for odd-indexed rows to stripe tables.
        /// </summary>
        public static CellFormat _formatAlt;
        public static CellFormat _formatAltItalic;
        public static CellFormat _formatAltRight;
        public static CellFormat _formatAltTop;
        public static CellFormat _formatAltRed;
        public static CellFormat _formatAltRedBold;

        /// <summary>
        /// Gray-text formats, plain and striped, for rows describing disabled users or services.
        /// </summary>
        public static CellFormat _formatFade;
        public static CellFormat _formatAltFade;

        /// <summary>
        /// Header formats. All are bold and use headerRowColor, except _formatHeaderVuln, which
        /// uses headerVulnColor for per-host title rows.
        /// </summary>
        public static CellFormat _formatHeader;
        public static CellFormat _formatHeaderVuln;
        public static CellFormat _formatHeaderCenter;

        /// <summary>
        /// Centered Wingdings formats for glyph cells in the port and security tables, in plain and
        /// striped versions. Red marks flagged values, Green (bold) marks "true", and Gray marks
        /// "n/a".
        /// </summary>
        public static CellFormat _formatWingdings;
        public static CellFormat _formatWingdingsAlt;
        public static CellFormat _formatWingdingsRed;
        public static CellFormat _formatWingdingsAltRed;
        public static CellFormat _formatWingdingsGreen;
        public static CellFormat _formatWingdingsAltGreen;
        public static CellFormat _formatWingdingsGray;
        public static CellFormat _formatWingdingsAltGray;

        /// <summary>
        /// Header and body formats whose only difference from their plain counterparts is a medium
        /// right border. The endpoint security sheet uses them to close the computer-name column.
        /// </summary>
        public static CellFormat _formatHeaderThick;
        public static CellFormat _formatLeftThick;
        public static CellFormat _formatAltThick;

        /// <summary>
        /// Non-bold header format for the second header row of the endpoint sheet. The Thick
        /// version adds the medium right border that ends each column group.
        /// </summary>
        public static CellFormat _formatHeaderSub;
        public static CellFormat _formatHeaderSubThick;
        public static CellFormat _formatWingdingsGrayThick;
        public static CellFormat _formatWingdingsAltGrayThick;

        /// <summary>
        /// Thick Wingdings formats. Each matches its plain counterpart plus a medium right border,
        /// so the last glyph column of each group draws a heavier divider.
        /// </summary>
        public static CellFormat _formatWingdingsGreenThick;
        public static CellFormat _formatWingdingsAltGreenThick;
        public static CellFormat _formatWingdingsRedThick;
        public static CellFormat _formatWingdingsAltRedThick;

        /// <summary>
        /// Creates a new CellFormat object for every cached field. It must run before any sheet
        /// builder, because the builders assign these objects directly to cells. Since each run
        /// gets new objects, properties changed during one report, such as the font sizes
        /// SetYesNoNaFormat sets, start from BuildCellFormat's values again in the next. Every
        /// format has thin black borders, wrapped text, and either the Calibri or the Wingdings
        /// font.
        /// </summary>
        public static void Init()
        {
            // Same fill as _formatHeader but not bold. It is used for the sub-header row under
            // grouped headings.
            _formatHeaderSub = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatHeaderSubThick = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            // Only the right edge changes. BuildCellFormat gives Right its own Border object, so
            // the left, top and bottom edges stay thin.
            _formatHeaderSubThick.Border.Right.Style = BorderStyle.Medium;

            // The Thick trio shares the header, white and striped fills of the plain formats. The
            // three assignments after it switch only their right edges to medium.
            _formatHeaderThick = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatLeftThick = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatAltThick = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatHeaderThick.Border.Right.Style = BorderStyle.Medium;
            _formatLeftThick.Border.Right.Style = BorderStyle.Medium;
            _formatAltThick.Border.Right.Style = BorderStyle.Medium;

            // Body formats with a white fill. The Red versions flag problems such as stale logins,
            // duplicate DNS addresses and offline controllers, and RedBold marks the most serious
            // cases.
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            // The trailing true selects the italic overload. The same applies to _formatAltItalic
            // below.
            _formatLeftItalic = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri", true);
            _formatLeftRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatLeftRedRight = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatLeftRedBold = BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");

            // Centered formats used for the count column of the Assessment Summary. The Red
            // version highlights counts that point to problems.
            _formatCenter = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            _formatCenterRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");

            _formatRight = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatRightRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            // Top vertical alignment keeps multi-line cells readable where neighbouring cells in
            // the row are tall. ComputerDetails uses it.
            _formatTop = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatFade = BuildCellFormat(fadedColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");

            // The striped set mirrors the white set above, with alternateRowColor as the fill.
            _formatAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatAltItalic = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri", true);
            _formatAltRight = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatAltTop = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatAltRedBold = BuildCellFormat(Color.Red, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatAltFade = BuildCellFormat(fadedColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");

            // Bold header on the header fill. Most sheets use it for row 1.
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatHeaderVuln = BuildCellFormat(Color.Black, headerVulnColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatHeaderCenter = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");

            // The Wingdings formats are centered so that a single glyph sits in the middle of a
            // narrow column.
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            // The Green variants are bold, while Red and Gray are not. SetYesNoNaFormat also sets
            // Bold on the red format whenever it renders "false".
            _formatWingdingsGreen = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGray = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            // The *Thick Wingdings formats are first built exactly like their plain counterparts.
            // The six assignments after them then give each a medium right border.
            _formatWingdingsRedThick = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedThick = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGreenThick = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreenThick = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGrayThick = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick.Border.Right.Style = BorderStyle.Medium;
            _formatWingdingsAltGrayThick.Border.Right.Style = BorderStyle.Medium;
            _formatWingdingsGreenThick.Border.Right.Style = BorderStyle.Medium;
            _formatWingdingsAltGreenThick.Border.Right.Style = BorderStyle.Medium;
            _formatWingdingsRedThick.Border.Right.Style = BorderStyle.Medium;
            _formatWingdingsAltRedThick.Border.Right.Style = BorderStyle.Medium;
        }

        // CellFormat cache section END

        public static byte[] GenerateAssessmentExcelBytes(global::NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, bool onlySummary, bool makeReadOnly, bool haveSecAss)
        {
            // The document is built into this in-memory stream so that its bytes can be returned.
            var ms = new MemoryStream();

            // Arguments are passed in the parameter order of GenerateAssessmentExcelDocument,
            // which differs from this method's own order.
            GenerateAssessmentExcelDocument(reportStyle, ms, data, onlySummary, makeReadOnly, vulnData, scans, haveSecAss);

            // GenerateAssessmentExcelDocument swallows its exceptions. If one is thrown before
            // book.Save, the stream is still empty and an empty array is returned.
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the full assessment workbook to outStream. It sets up the shared state, adds
        /// sheets in a fixed order, then adds charts, optional sheet protection and page setup, and
        /// saves last. Any exception ends generation silently, and nothing reaches outStream unless
        /// book.Save was reached.
        /// </summary>
        public static void GenerateAssessmentExcelDocument(global::NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, bool onlySummary, bool makeReadOnly, VulnerabilityScan vulnData, OpenVas5Scan[] scans, bool haveSecAss)
        {
            // The caller's culture is saved here because the run switches the thread culture to
            // the report's culture. It is restored after the catch.
            CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;
            // Stored before the try block, so the field is set even when Init or a builder throws.
            _reportStyle = reportStyle;

            try
            {
                // Init has to run before any builder so that every cached format field refers to a
                // current object.
                Init();

                // The summary flag and run date are copied into static fields so that GetMaxRows
                // and the 30-day checks can read them without extra parameters.
                _onlySummary = onlySummary;
                _runDate = data.RunDate;
                // Resetting _createTables here means FsmoRoles builds no Excel table during this
                // run.
                _createTables = false;

                // The culture chosen here governs DateTime.Parse in Users and Computers,
                // Double.TryParse in AddToSheet, and every ToString of counts and dates. An empty
                // culture name falls back to en-US.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // Sheets are appended to book in call order, so the order of the calls below is
                // the tab order of the workbook.
                Workbook book = new Workbook();
                // The Discovery Tasks and Assessment Summary sheets come first. They are built for
                // every run, whatever data is present.
                DiscoveryTasks(book, data, vulnData, scans);
                AssessmentSummary(book, data, vulnData, scans);

                // Each domain adds its own set of sheets, named with the domain's short name.
                // Users and Computers also replace the chart anchors _userChart and
                // _computerChart.
                if (data != null && data.Domains != null)
                {
                    foreach (Domain domain in data.Domains)
                    {
                        // These per-domain sheets are created even when a domain has no
                        // controllers, roles, users or records. In that case the sheet holds only
                        // its header row.
                        DomainControllers(book, domain);
                        FsmoRoles(book, domain);
                        Users(book, domain, data, reportStyle);
                        SecurityGroups(book, domain);
                        Computers(book, domain, reportStyle);
                        DomainDns(book, domain);

                        // The Windows Services sheet is added only when the model says the
                        // services were collected.
                        if (data.haveWindowsServices)
                        {
                            WindowsServices(book, domain);
                        }
                    }
                }

                // Non-AD devices come from data.GetNonAdDevices, and records whose NonAd is
                // "False" are filtered out inside NonAdDevices.
                NonAdDevices(book, data);

                // Each Add*Section method groups its servers by domain and adds one sheet per
                // group, plus a "No Domain" sheet for leftovers where the method supports it.
                AddSqlServersSection(book, data);
                AddWebServersSection(book, data);

                AddTimeServersSection(book, data);
                AddExchangeServersSection(book, data);
                AddDhcpServersSection(book, data);

                // The Hyper-V sheets are skipped unless the model flags that Hyper-V data was
                // collected.
                if (data.haveHyperV)
                {
                    AddHyperVServersSection(book, data);
                }

                AddPrinterSection(book, data);
                AddNetworkSharesSection(book, data);

                // Major applications are grouped by domain and then by OS type, one sheet per
                // combination.
                AddMajorAppsSection2(book, data);

                // Both MBSA sheets depend on MBSA ranges. _mbsaChart is set only on this path, and
                // CreateCharts needs it when it builds the Charts sheet.
                if (data.MsbaRanges.Count > 0)
                {
                    MbsaAssessment(book, data);
                    MbsaPatches(book, data);
                }

                // The endpoint security sheets are built only when the model holds Security Center
                // data.
                if (data.HaveSecurityCenterInfo)
                {
                    AddEndpointSecurityAndBackupSection(book, data);
                }

                AddListeningPortsSection(book, data);

                // If the VulnerabilityScan has hosts, it wins, and the OpenVas scans are ignored.
                // Otherwise the OpenVas overload runs when any scans exist. At most one summary
                // sheet is produced.
                if (vulnData != null && vulnData.HostList.Count > 0)
                    VulnerabilitySummary(book, data, vulnData);
                else if (scans != null && scans.Length > 0)
                    VulnerabilitySummary(book, data, scans);

                // The detailed computer sheet comes after the summary sheets. Its own row cap
                // applies to the computer total across all domains.
                ComputerDetails(book, data, reportStyle);

                // The detail sheets follow the same source priority as the summary, but are built
                // only when haveSecAss is true.
                if (haveSecAss)
                {
                    if (vulnData != null && vulnData.HostList.Count > 0)
                        VulnerabilityDetails(book, data, vulnData);
                    else if (scans != null && scans.Length > 0)
                        VulnerabilityDetails(book, data, scans);
                }

                // Charts go last because they use the anchors stored by Users, Computers,
                // MbsaAssessment and MbsaPatches.
                CreateCharts(book, data);
                SummaryCharts.DiskCapacityCharts(book, data);

                // Protection is applied after every sheet, chart sheets included, has been added,
                // so that each one is locked.
                if (makeReadOnly)
                {
                    foreach (Worksheet sheet in book.Sheets)
                    {
                        // Each sheet gets its own SheetProtection object, which locks cells,
                        // drawing objects and scenarios.
                        var sp = new SheetProtection();
                        sp.SheetLocked = true;
                        sp.ObjectsLocked = true;
                        sp.ScenariosLocked = true;
                        sheet.SheetProtection = sp;
                    }
                }

                // Page setup is applied to the finished workbook before it is saved.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

                // The save is the only step that writes to outStream, so a failure in any earlier
                // step leaves the stream untouched.
                book.Save(outStream);
            }
            catch
            {
            }
            // This sits after the empty catch, so the caller's culture comes back whether
            // generation succeeded or threw.
            Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Convenience overload that builds a non-italic format.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold,
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold,
            verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Returns a new format with a solid fill in backgroundColor, text in foregroundColor using
        /// fontName, thin black borders on all four sides, the given alignments and wrapped text.
        /// Init calls it once per cached format.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold,
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            // For a solid pattern fill, the pattern's foreground colour is the colour drawn, so
            // backgroundColor is placed there.
            var wFill = new PatternFill();
            wFill.Type = PatternType.Solid;
            wFill.ForegroundColor = new ForegroundColor();
            wFill.ForegroundColor.Color = backgroundColor;

            var fill = new Fill();
            fill.Pattern = wFill;

            // The font colour object carries the text colour. Bold, italic and the font name are
            // taken straight from the arguments.
            var wFont = new Independentsoft.Office.Spreadsheet.Font();
            wFont.Color = new DataBarColor();
            wFont.Color.Color = foregroundColor;
            wFont.Bold = bold;
            wFont.Name = fontName;
            wFont.Italic = italic;

            CellFormat cellFormat = new CellFormat();
            cellFormat.Fill = fill;
            cellFormat.Font = wFont;

            // One Border object is shared by the left, top and bottom edges. Changing it through
            // any of those edges would change all three.
            var wBorder = new Border();
            wBorder.Color = new BorderColor(Color.Black);
            wBorder.Style = BorderStyle.None;
            // The style is assigned twice and the last assignment wins, so the edge ends up thin.
            wBorder.Style = BorderStyle.Thin;

            // The right edge gets a separate Border object. Init can then set Border.Right.Style
            // to Medium for the Thick formats without thickening the other three edges.
            var wBorder2 = new Border();
            wBorder2.Color = new BorderColor(Color.Black);
            wBorder2.Style = BorderStyle.None;
            wBorder2.Style = BorderStyle.Thin;

            cellFormat.Border = new CellBorder();
            cellFormat.Border.Bottom = wBorder;
            cellFormat.Border.Left = wBorder;
            cellFormat.Border.Right = wBorder2;
            cellFormat.Border.Top = wBorder;
            // Without ApplyBorder the border definitions above would not be shown.
            cellFormat.ApplyBorder = true;

            cellFormat.Alignment = new CellAlignment();
            cellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            cellFormat.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping is on for every format, so values joined with Environment.NewLine or "\n"
            // show as several lines inside one cell.
            cellFormat.Alignment.WrapText = true;

            return cellFormat;
        }

        /// <summary>
        /// Adds the FSMO Roles sheet for one domain, with one row per role giving the role, its
        /// holder and the best-practice text. Rows are striped, and GetMaxRows limits them in
        /// summary mode.
        /// </summary>
        public static void FsmoRoles(Workbook book, Domain domain)
        {
            // Sheet names join the localized title and the domain short name with "-".
            // CreateWorksheet shortens the result to a legal sheet name.
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S1", "FSMO Roles") + "-" + domain.shortName);
            int row = 1;

            // The header goes in row 1. The post-increment leaves row at 2 for the first data row.
            AddToSheet(ref sheet, row++, new string[]
                    {
                        IL8NHelper._getstring(category, "S2", "Role"),
                        IL8NHelper._getstring(category, "S3", "Domain Controller"),
                        IL8NHelper._getstring(category, "S4", "Best Practice"),
                    }, _formatHeader);

            // In summary mode at most two roles are listed. Otherwise all roles are.
            int max = GetMaxRows(domain.FsmoRoles.Count);

            for (int i = 0; i < max; i++)
            {
                // FsmoRoles is cast element by element, so every entry must be an FsmoRole.
                FsmoRole role = (FsmoRole)domain.FsmoRoles[i];
                CellFormat format = _formatLeft;

                // Odd indexes take the striped format: the first role is white, the second
                // striped, and so on.
                if (i % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[]
                        {
                            role.Role,
                            role.DomainController,
                            role.BestPractice.ToString()
                        }, format);
            }

            // After the loop, row points one past the last data row, and the decrement makes it
            // the last data row. With three roles the data sits in rows 2 to 4, row ends at 5, and
            // the range becomes A1:C4.
            row--;

            // Skipped when run through GenerateAssessmentExcelDocument, since that method clears
            // _createTables first.
            if (_createTables)
            {
                Table table = new Table();
                table.ID = 1;
                // The table covers the header and all data rows, with an autofilter over the same
                // range.
                table.Name = "FSMORoles";
                table.DisplayName = IL8NHelper._getstring(category, "S5", "FSMORoles");
                table.Reference = "A1:C" + row;
                table.AutoFilter = new AutoFilter("A1:C" + row);

                TableColumn column1 = new TableColumn(1, IL8NHelper._getstring(category, "S2", "Role"));
                TableColumn column2 = new TableColumn(2, IL8NHelper._getstring(category, "S3", "Domain Controller"));
                TableColumn column3 = new TableColumn(3, IL8NHelper._getstring(category, "S4", "Best Practice"));

                table.Columns.Add(column1);
                table.Columns.Add(column2);
                table.Columns.Add(column3);

                sheet.Tables.Add(table);
            }
            // Each of the three columns is set to width 30.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });

            // The sheet joins the workbook only after all its rows are written.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Returns a cell holding text, with a new format of its own: white fill, black text, thin
        /// borders (shown only when withBorder is true), left alignment and wrapped text. Because
        /// every cell gets its own format object, the private AddToSheet overload can recolour or
        /// re-font one cell without touching any other.
        /// </summary>
        public static Cell CreateCell(string text, bool withBorder)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(text);
            var wFill = new PatternFill();
            wFill.Type = PatternType.Solid;
            wFill.ForegroundColor = new ForegroundColor();
            wFill.ForegroundColor.Color = Color.White;

            var fill = new Fill();
            fill.Pattern = wFill;

            var wFont = new Independentsoft.Office.Spreadsheet.Font();
            wFont.Color = new DataBarColor();
            wFont.Color.Color = Color.Black;

            CellFormat cellFormat = new CellFormat();
            cellFormat.Fill = fill;
            cellFormat.Font = wFont;

            // One Border object serves all four edges here, since these per-cell formats never get
            // a thick edge.
            var wBorder = new Border();
            wBorder.Color = new BorderColor(Color.Black);
            wBorder.Style = BorderStyle.None;
            wBorder.Style = BorderStyle.Thin;

            cellFormat.Border = new CellBorder();
            cellFormat.Border.Bottom = wBorder;
            cellFormat.Border.Left = wBorder;
            cellFormat.Border.Right = wBorder;
            cellFormat.Border.Top = wBorder;
            cellFormat.ApplyBorder = withBorder;
            // The format is attached before its alignment is filled in. Because cell.Format refers
            // to this same object, the alignment set below still takes effect.
            cell.Format = cellFormat;

            cellFormat.Alignment = new CellAlignment();
            cellFormat.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            cellFormat.Alignment.WrapText = true;

            return cell;
        }

        /// <summary>
        /// Adds the Discovery Tasks sheet: a checklist of collection tasks with a check glyph in
        /// column A when that task's option was on. The vulnerability row is checked when either
        /// scan source has data.
        /// </summary>
        public static void DiscoveryTasks(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S6", "Discovery Tasks"));

            int row = 1;
            // The first header cell is blank because column A holds only the check glyph.
            AddToSheet(ref sheet, row++, new string[] {
                    "",
                    IL8NHelper._getstring(category, "S7", "Task"),
                    IL8NHelper._getstring(category, "S8", "Description") }, _formatHeader);

            // AddToSheet swaps the text for a glyph only when it is exactly "!!checkmark-True!!",
            // and empties the cell when it is "!!checkmark-False!!". Any other option text would
            // be written as is.
            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!", // list of doms
                    IL8NHelper._getstring(category, "S9", "Detect Domain Controllers"),
                    IL8NHelper._getstring(category, "S10", "Identifies Domain Controllers and Online status") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of fsmo roles
                    IL8NHelper._getstring(category, "S11", "FSMO Role Analysis"),
                    IL8NHelper._getstring(category, "S12", "Enumerates FSMO roles at the site") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of ous and sec groups
                    IL8NHelper._getstring(category, "S13", "Enumerate Organization Units and Security Groups"),
                    IL8NHelper._getstring(category, "S14", "Lists the Organizational units and Security Groups with members") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of users
                    IL8NHelper._getstring(category, "S15", "User Analysis"),
                    IL8NHelper._getstring(category, "S16", "List of users in AD, status, and last login/use, which helps identify potential security risks") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of mail servers
                    IL8NHelper._getstring(category, "S17", "Detect Local Mail Servers"),
                    IL8NHelper._getstring(category, "S18", "Mail server(s) found on the network") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of time servers
                    IL8NHelper._getstring(category, "S19", "Detect Time Servers"),
                    IL8NHelper._getstring(category, "S20", "Time server(s) found on the network") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of network shares
                    IL8NHelper._getstring(category, "S21", "Discover Network Shares"),
                    IL8NHelper._getstring(category, "S22", "Comprehensive list of Network Shares by Server") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",  // list of major apps
                    IL8NHelper._getstring(category, "S23", "Detect Major Applications"),
                    IL8NHelper._getstring(category, "S24", "Major apps / versions and count of installations") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.NetworkOption+"!!",
                    IL8NHelper._getstring(category, "S25", "Web Server Discovery and Identification"),
                    IL8NHelper._getstring(category, "S26", "List of web servers and type") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.DcOption+"!!",
                    IL8NHelper._getstring(category, "S27", "System by System Event Log Analysis"),
                    IL8NHelper._getstring(category, "S28", "Last 5 System and App Event Log errors for servers") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.EventlogOption+"!!",
                    IL8NHelper._getstring(category, "S29", "Detailed Domain Controller Event Log Analysis"),
                    IL8NHelper._getstring(category, "S30", "List of event log entries from the past 24 hours for the Directory Service, DNS Server and File Replication Service event logs") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {  // list of non-ad deivces
                    "!!checkmark-"+data.NetworkOption+"!!",
                    IL8NHelper._getstring(category, "S31", "Network Discovery for Non-A/D Devices"),
                    IL8NHelper._getstring(category, "S32", "List of Non-Active Directory devices responding to network requests") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.SqlOption+"!!",  // list of sql servers
                    IL8NHelper._getstring(category, "S33", "SQL Server Analysis"),
                    IL8NHelper._getstring(category, "S34", "List of SQL Servers and associated database(s)")}, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.WhoisOption+"!!",
                    IL8NHelper._getstring(category, "S35", "Internet Domain Analysis"),
                    IL8NHelper._getstring(category, "S36", @"""Whois"" check for company domain(s)")}, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.MbsaOption+"!!", // mbsa
                    IL8NHelper._getstring(category, "S37", "Password Strength Analysis"),
                    IL8NHelper._getstring(category, "S38", "Identifies computers with weak passwords that may pose a security risk") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.MbsaUpdatesOption+"!!", // mbsa updates
                    IL8NHelper._getstring(category, "S39", "Missing Security Updates"),
                    IL8NHelper._getstring(category, "S40", "Identifies computers missing security updates") }, _formatLeft);

            AddToSheet(ref sheet, row++, new string[] {
                    "!!checkmark-"+data.NetworkOption+"!!",
                    IL8NHelper._getstring(category, "S41", "Internet Access and Speed Test"),
                    IL8NHelper._getstring(category, "S42", "Test of internet access and performance") }, _formatLeft);

            // The external vulnerability row is checked when the VulnerabilityScan has at least
            // one host or at least one OpenVas scan exists, which is the same test
            // GenerateAssessmentExcelDocument uses.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                AddToSheet(ref sheet, row++, new string[] {
                        "!!checkmark-True!!",   // external vuln (true if vuln data for 1 or more host)
                        IL8NHelper._getstring(category, "S43", "External Security Vulnerabilities"),
                        IL8NHelper._getstring(category, "S44", "List of Security Holes and Warnings from External Vulnerability Scan") }, _formatLeft);
            }
            else if (scans != null && scans.Length > 0)
            {
                AddToSheet(ref sheet, row++, new string[] {
                        "!!checkmark-True!!",   // external vuln (true if vuln data for 1 or more host)
                        IL8NHelper._getstring(category, "S43", "External Security Vulnerabilities"),
                        IL8NHelper._getstring(category, "S44", "List of Security Holes and Warnings from External Vulnerability Scan") }, _formatLeft);
            }
            else
            {
                AddToSheet(ref sheet, row++, new string[] {
                        "!!checkmark-False!!", // external vuln (true if vuln data for 1 or more host)
                        IL8NHelper._getstring(category, "S43", "External Security Vulnerabilities"),
                        IL8NHelper._getstring(category, "S44", "List of Security Holes and Warnings from External Vulnerability Scan") }, _formatLeft);
            }

            // The check column is narrow at width 10. The task names get 50 and the descriptions
            // 90.
            Column col1 = new Column();
            col1.FirstColumn = 1;
            col1.LastColumn = 1;
            col1.Width = 10;
            sheet.Columns.Add(col1);

            Column col2 = new Column();
            col2.FirstColumn = 2;
            col2.LastColumn = 2;
            col2.Width = 50;
            sheet.Columns.Add(col2);

            Column col3 = new Column();
            col3.FirstColumn = 3;
            col3.LastColumn = 3;
            col3.Width = 90;
            sheet.Columns.Add(col3);

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Assessment Summary sheet, a two-column list of counts in sections: Domain,
        /// Users, Security Group, Computers in Domain (with one row per OS), and Miscellaneous.
        /// Each section heading is merged across both columns. Counts that point to problems, such
        /// as stale logins, insecure ports and external vulnerabilities, use red formats.
        /// </summary>
        public static void AssessmentSummary(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S45", "Assessment Summary"));

            int row = 1;

            // The section heading spans A and B. The blank second string still writes a cell, so
            // the header fill and borders cover the merged area.
            MergedCell cell1 = new MergedCell("A1" + ":B1");
            sheet.MergedCells.Add(cell1);

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S46", "Domain"),
                    ""}, _formatHeaderCenter);

            // This overload takes one format per cell: the label is left aligned and the count
            // centered.
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S47", "Domain Controllers"),
                    data.GetControllersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S48", "Number of Organizational Units"),
                    data.GetOuCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            cell1 = new MergedCell("A" + row + ":B" + row);
            sheet.MergedCells.Add(cell1);

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S49", "Users"),
                    "" }, _formatHeaderCenter);

            AddToSheet(ref sheet, row++, new string[] { "# " + IL8NHelper._getstring(category, "S50", "Enabled"),
                    data.GetEnabledUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            // Sub-rows are right aligned so they read as a breakdown of the count above them.
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S51", "Last Login within 30 days"),
                    data.GetEnabledUsersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });

            // The stale count is derived, not stored: with 120 enabled users of whom 90 logged in
            // within 30 days, the red row shows 30.
            int diff = data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S52", "Last Login older than 30 days"), diff.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });

            AddToSheet(ref sheet, row++, new string[] { "# " + IL8NHelper._getstring(category, "S53", "Disabled"),
                    data.GetDisabledUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S51", "Last Login within 30 days"),
                    data.GetDisabledUsersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });

            // The same subtraction is made for disabled users and, further down, for computers.
            diff = data.GetDisabledUsersCount() - data.GetDisabledUsersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S52", "Last Login older than 30 days"), diff.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });

            cell1 = new MergedCell("A" + row + ":B" + row);
            sheet.MergedCells.Add(cell1);

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S54", "Security Group"), "" }, _formatHeaderCenter);

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S55", "Groups with Users"),
                    data.GetGroupsWithUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { "# " + IL8NHelper._getstring(category, "S56", "Total Groups"),
                    data.GetGroupsCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            cell1 = new MergedCell("A" + row + ":B" + row);
            sheet.MergedCells.Add(cell1);

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S57", "Computers in Domain"),
                    "" }, _formatHeaderCenter);

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S58", "Total Computers"),
                    data.GetComputersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S51", "Last Login within 30 days"),
                    data.GetComputersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });

            diff = data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] {IL8NHelper._getstring(category, "S52", "Last Login older than 30 days"),
                    diff.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });

            // Operating systems are listed in name order, sorted with the current culture's string
            // comparison, one row per OS under the computer totals.
            Dictionary<string, int> foobar = data.GetOperatingSystemCounts();
            List<string> keys = new List<string>(foobar.Keys);
            keys.Sort();

            foreach (String osName in keys)
            {
                int val = foobar[osName];

                string sortedOsName = osName;

                // A blank or whitespace-only OS name is listed as the localized "Other".
                if (sortedOsName.Trim().Length == 0)
                {
                    sortedOsName = IL8NHelper._getstring(category, "S59", "Other");
                }

                AddToSheet(ref sheet, row++, new string[] { sortedOsName, val.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            }

            cell1 = new MergedCell("A" + row + ":B" + row);
            sheet.MergedCells.Add(cell1);

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S60", "Miscellaneous"),
                    "" }, _formatHeaderCenter);

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S61", "Non-A/D Systems"), data.GetNonAdServerCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S62", "MX Records"), data.GetMxRecordCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S63", "MS SQL Servers"), data.SqlServers.Count.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            int webServerCount;
            // Protocol versions below 2 count web servers, while later versions count web ports.
            // The same protocol split appears in NonAdDevices and ComputerDetails.
            if (data.Protocol < 2)
                webServerCount = data.GetWebServerCount();
            else
                webServerCount = data.GetWebPortsCount();

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S64", "Web Servers"), webServerCount.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S65", "Printers"), data.GetPrinterCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S66", "Exchange Servers"), data.GetExchangeServerCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S67", "Network Shares"), data.GetNetworkSharesCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S68", "Installed Applications"), data.GetApplicationsCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            // A non-zero insecure-port count is shown in red on both label and value. Zero keeps
            // the normal formats.
            int count = data.GetInsecurePortCount();
            if (count > 0)
                AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S70", "Potential Insecure Listening Ports"), count.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
            else
                AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S70", "Potential Insecure Listening Ports"), count.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            // The VulnerabilityScan totals are preferred. The OpenVas sums are used only when
            // there are no VulnerabilityScan hosts, matching the source priority of the other
            // vulnerability sheets.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                int secHoles = vulnData.ScanDetails.securityHoles;
                if (secHoles > 0)
                AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S71", "External Network Security Holes"), secHoles.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
                else
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S71", "External Network Security Holes"), secHoles.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

                int secWarnings = vulnData.ScanDetails.securityWarnings;
                if (secWarnings > 0)
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S72", "External Network Security Warnings"), secWarnings.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
                else
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S72", "External Network Security Warnings"), secWarnings.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            }
            else if (scans != null && scans.Length > 0)
            {
                // High and medium results are summed over all scans. For example, two scans
                // reporting 2 and 1 high results give 3.
                var secHighHolesSum = 0;
                var secMedHolesSum = 0;
                foreach(OpenVas5Scan scan in scans)
                {
                    secHighHolesSum += scan.resultHigh;
                    secMedHolesSum += scan.resultMedium;
                }

                if (secHighHolesSum > 0)
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S73", "External Network Security (High Risk)"), secHighHolesSum.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
                else
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S73", "External Network Security (High Risk)"), secHighHolesSum.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

                if (secMedHolesSum > 0)
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S74", "External Network Security (Medium Risk)"), secMedHolesSum.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
                else
                    AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S74", "External Network Security (Medium Risk)"), secMedHolesSum.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            }


            // The label column is set to width 60 and the count column to 15.
            Column col1 = new Column();
            col1.FirstColumn = 1;
            col1.LastColumn = 1;
            col1.Width = 60;
            sheet.Columns.Add(col1);

            Column col2 = new Column();
            col2.FirstColumn = 2;
            col2.LastColumn = 2;
            col2.Width = 15;
            sheet.Columns.Add(col2);

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes a row of new per-cell formats from flags. Every cell gets a border, the given
        /// bold setting and black text. The fill is the header colour when forHeading is set,
        /// otherwise the stripe colour when forAlternateRow is set, otherwise white, so forHeading
        /// wins when both are set. SecurityGroups uses it for its header.
        /// </summary>
        private static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents,
                HorizontalAlignment[] horizontalAlignment, bool forHeading, bool forAlternateRow, bool bold)
        {
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            Color[] foregroundColor = new Color[contents.Length];
            Color[] backgroundColor = new Color[contents.Length];

            for (int i = 0; i < contents.Length; i++)
            {
                withBorders[i] = true;
                withBold[i] = bold;
                foregroundColor[i] = Color.Black;

                if (forHeading)
                    backgroundColor[i] = headerRowColor;
                else if (forAlternateRow)
                    backgroundColor[i] = alternateRowColor;
                else
                    backgroundColor[i] = Color.White;
            }
            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }

        /// <summary>
        /// Writes contents into row, one cell per string starting at column 1. Each cell gets its
        /// own format from CreateCell, then takes the alignment, text colour, bold, fill and border
        /// setting from the parallel arrays. Each array must be at least as long as contents.
        /// </summary>
        private static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents,
                HorizontalAlignment[] horizontalAlignment, bool[] withBorders,
                bool[] withBold, Color[] foregroundColor, Color[] backgroundColor)
        {
            int i;

            for (i = 0; i < contents.Length; i++)
            {
                Independentsoft.Office.Spreadsheet.Cell cell = CreateCell(contents[i], true);
                double val;
                // Text that parses as a number under the current culture is typed as numeric, so
                // Excel treats counts as numbers. Under en-US, "1,234" also qualifies.
                if (Double.TryParse(contents[i], out val))
                    cell.Type = CellType.Number;

                cell.Format.Alignment.HorizontalAlignment = horizontalAlignment[i];
                cell.Format.Font.Color.Color = foregroundColor[i];
                cell.Format.Font.Bold = withBold[i];
                cell.Format.Fill.Pattern.ForegroundColor.Color = backgroundColor[i];
                cell.Format.ApplyBorder = withBorders[i];

                // The checkmark placeholders are resolved last, so they override the value but
                // keep the colours set above.
                if (contents[i] == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (contents[i] == "!!checkmark-True!!")
                {
                    // The font change lands on this cell's own format only, because CreateCell
                    // built a new one for it.
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "\uF0FC";
                }
                // The indexer takes the column first and then the row. Columns start at 1 here, so
                // contents[0] lands in column A.
                sheet[i + 1, row] = cell;
            }
        }

        /// <summary>
        /// Adds the Domain Controllers sheet for one domain, with each controller's name and
        /// status. Rows are not striped; only an offline status is highlighted.
        /// </summary>
        public static void DomainControllers(Workbook book, Domain domain)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S47", "Domain Controllers") + "-" + domain.shortName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S3", "Domain Controller"),
                    IL8NHelper._getstring(category, "S75", "Status") }, _formatHeader);

            int max = GetMaxRows(domain.Controllers.Count);

            for (int i = 0; i < max; i++)
            {
                Computer cont = (Computer)domain.Controllers[i];

                CellFormat format = _formatLeft;

                // Only the exact lower-case text "offline" turns the status cell red and bold. The
                // name cell always keeps _formatLeft.
                if (cont.Status == "offline")
                {
                    format = _formatLeftRedBold;
                }
                AddToSheet(ref sheet, row++, new string[] {
                        cont.Name,
                        cont.Status }, new CellFormat[] { _formatLeft, format });
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Users sheet for one domain and builds the pie chart of last-login age stored in
        /// _userChart. Stale logins are shown in red. Password expiry is coloured by days
        /// remaining, and disabled users are faded in every column.
        /// </summary>
        public static void Users(Workbook book, Domain domain, NetworkAssessmentModel data, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S49", "Users") + "-" + domain.shortName);
            int row = 1;

            // With password data the sheet has six columns, and without it four. The data rows
            // below must use the same choice so that cells line up with the headers.
            if (data.HavePwdLastSet)
                AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S76", "User Name"),
                    IL8NHelper._getstring(category, "S77", "Display Name"),
                    IL8NHelper._getstring(category, "S50", "Enabled"),
                    IL8NHelper._getstring(category, "S78", "Password Last Set"),
                    IL8NHelper._getstring(category, "S79", "Password Expires"),
                    IL8NHelper._getstring(category, "S80", "Last Login") }, _formatHeader);
            else
                AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S76", "User Name"),
                    IL8NHelper._getstring(category, "S77", "Display Name"),
                    IL8NHelper._getstring(category, "S50", "Enabled"),
                    IL8NHelper._getstring(category, "S80", "Last Login") }, _formatHeader);

            // Only the rows actually listed are counted for the chart, so in summary mode the
            // chart reflects at most two users.
            int max = GetMaxRows(domain.Users.Count);
            int lessThanThirty = 0;
            int greaterThanThirty = 0;
            int never = 0;

            for (int i = 0; i < max; i++)
            {
                User user = (User)domain.Users[i];
                CellFormat format = _formatLeft;
                CellFormat formatLastLogin = _formatLeft;
                CellFormat formatPwdLastSet = _formatLeft;

                // Striping and fading are chosen together: a disabled user on an odd row gets the
                // striped gray format, and on an even row the white gray format.
                if (i % 2 == 1)
                {
                    format = _formatAlt;
                    formatLastLogin = _formatAlt;
                    formatPwdLastSet = _formatAlt;
                    if (user.Enabled == "disabled")
                        format = _formatAltFade;
                }
                else
                {
                    if (user.Enabled == "disabled")
                        format = _formatFade;
                }

                try
                {
                    // A last-login text that DateTime.Parse cannot read under the current culture
                    // jumps to the catch. That user is counted as "Never" and gets the red bold
                    // format.
                    DateTime lastLogin = DateTime.Parse(user.LastLogin);

                    DateTime runDate = _runDate;
                    // A run date before the year 2000 is taken as unset, and the age test is
                    // measured against the current time instead.
                    if (runDate.Year < 2000)
                        runDate = DateTime.Now;

                    // A login 31 days before the run date passes this test, adds to the over-30
                    // count and turns red bold. A login 30 days before does not pass.
                    if (runDate > lastLogin.AddDays(30))
                    {
                        greaterThanThirty++;
                        formatLastLogin = _formatLeftRedBold;
                        if (i % 2 == 1) formatLastLogin = _formatAltRedBold;
                    }
                    else
                        lessThanThirty++;
                }
                catch
                {
                    never++;
                    formatLastLogin = _formatLeftRedBold;
                    if (i % 2 == 1) formatLastLogin = _formatAltRedBold;
                }

                // Users whose password does not expire keep this localized "<never>" text in the
                // expiry column.
                string expires = IL8NHelper._getstring(category, "S81", "<never>");
                // The flag is compared case-insensitively with "true". Any other text leaves
                // expires as "<never>".
                if (user.PwdExpires.ToLower() == "true")
                {
                    DateTime expireDate = new DateTime();

                    try
                    {
                        // The expiry is the last-set time plus the domain's maximum password age.
                        // A password set 40 days before the run date with a 42-day maximum age has
                        // 2 days left.
                        expireDate = DateTime.Parse(user.PwdLastSet);

                        TimeSpan ts = domain.MaxPwdAge;
                        expireDate = expireDate.Add(ts);

                        DateTime runDate = data.RunDate;
                        if (runDate.Year < 2000)
                        {
                            runDate = DateTime.Now;
                        }

                        // TimeSpan.Days truncates toward zero. A password that expired 12 hours
                        // before the run date gives 0, not a negative value, so it lands in the
                        // under-7-days branch.
                        TimeSpan other = expireDate - runDate;
                        // A negative day count means the password has already expired (red bold).
                        // Under seven days left means it expires soon (red). Anything else keeps
                        // the normal stripe.
                        if (other.Days < 0)
                        {
                            formatPwdLastSet = _formatLeftRedBold;
                            if (i % 2 == 1) formatPwdLastSet = _formatAltRedBold;
                        }
                        else if (other.Days < 7)
                        {
                            formatPwdLastSet = _formatLeftRed;
                            if (i % 2 == 1) formatPwdLastSet = _formatAltRed;
                        }
                        else
                        {
                            formatPwdLastSet = _formatLeft;
                            if (i % 2 == 1) formatPwdLastSet = _formatAlt;
                        }
                    }
                    catch (Exception)
                    {
                        // If the last-set text does not parse, expireDate keeps DateTime's default
                        // value, and the cell uses the normal stripe.
                        formatPwdLastSet = _formatLeft;
                        if (i % 2 == 1) formatPwdLastSet = _formatAlt;
                    }
                    // The expiry is turned into text with the current culture before reportStyle
                    // formats it for display in the row below.
                    expires = expireDate.ToString();
                }

                // Disabled users are faded in the expiry and last-login columns too, which
                // overrides any red chosen above.
                if (user.Enabled == "disabled")
                {
                    if (i % 2 == 1)
                    {
                        formatLastLogin = _formatAltFade;
                        formatPwdLastSet = _formatAltFade;
                    }
                    else
                    {
                        formatLastLogin = _formatFade;
                        formatPwdLastSet = _formatFade;
                    }
                }

                // The column order must match the header chosen earlier. Dates are passed through
                // reportStyle.GetDateFormattedWithTime before writing.
                if (data.HavePwdLastSet)
                    AddToSheet(ref sheet, row++, new string[] {
                        user.UserName,
                        user.DisplayName,
                        user.Enabled,
                        reportStyle.GetDateFormattedWithTime(user.PwdLastSet),
                        reportStyle.GetDateFormattedWithTime(expires),
                        reportStyle.GetDateFormattedWithTime(user.LastLogin)
                      }, new CellFormat[] { format, format, format, format, formatPwdLastSet, formatLastLogin });
                else
                    AddToSheet(ref sheet, row++, new string[] {
                        user.UserName,
                        user.DisplayName,
                        user.Enabled,
                        reportStyle.GetDateFormattedWithTime(user.LastLogin)
                      }, new CellFormat[] { format, format, format, formatLastLogin });
            }

            if (data.HavePwdLastSet)
                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 30, 30, 30, 30, 30, 30 });
            else
                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });

            // The three slices are logins within 30 days, older than 30 days, and unreadable. The
            // anchor is positioned later by CreateCharts.
            _userChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S82", "Users Last Login"), new string[] {
                    IL8NHelper._getstring(category, "S83", "Within 30 Days"),
                    IL8NHelper._getstring(category, "S84", "Over 30 Days"),
                    IL8NHelper._getstring(category, "S85", "Never")
                    }, new double[] { lessThanThirty, greaterThanThirty, never });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Uses the default cap of two rows.
        /// </summary>
        private static int GetMaxRows(int rowCount)
        {
            return GetMaxRows(rowCount, 2);
        }

        /// <summary>
        /// Returns rowCount unchanged unless summary mode is on. In summary mode it returns at most
        /// defaultCount: with a cap of 2, 5 rows give 2 and 1 row gives 1.
        /// </summary>
        private static int GetMaxRows(int rowCount, int defaultCount)
        {
            int max = rowCount;
            if (_onlySummary)
            {
                max = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }

            return max;
        }

        /// <summary>
        /// Adds the Security Groups sheet for one domain. Column A holds the group name, its path
        /// and member statistics; column B lists enabled and disabled members separately. A
        /// member's state is looked up among the domain's users by display name.
        /// </summary>
        public static void SecurityGroups(Workbook book, Domain domain)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S86", "Security Groups") + "-" + domain.shortName);

            int row = 1;
            // The flag overload draws this header with the header fill and bold text, on per-cell
            // formats rather than the cached _formatHeader.
            AddToSheet(ref sheet, row++,
                    new string[] { IL8NHelper._getstring(category, "S87", "Group Name"), IL8NHelper._getstring(category, "S88", "Members") },
                    new HorizontalAlignment[] { HorizontalAlignment.Left, HorizontalAlignment.Left }, true, false, true);

            int max = GetMaxRows(domain.Groups.Count);

            for (int i = 0; i < max; i++)
            {
                // Members are gathered into two comma-separated lists, one for members that are
                // not disabled and one for disabled members.
                StringBuilder enabled = new StringBuilder();
                StringBuilder disabled = new StringBuilder();

                int cntEnabled = 0;
                int cntDisabled = 0;

                Group grp = (Group)domain.Groups[i];

                foreach (User user in grp.Members)
                {
                    // Each member is looked up by display name with a linear scan of the domain's
                    // users. The cost grows with group size times user count.
                    User userInfo = GetDomainUser(domain, user.DisplayName);

                    // A member with no matching user is counted as enabled. So is any user whose
                    // Enabled text is not "disabled", compared case-insensitively.
                    if ((userInfo == null) || userInfo.Enabled.ToLower() != "disabled")
                    {
                        cntEnabled = cntEnabled + 1;

                        if (enabled.Length > 0) {
                            enabled.Append(", ");
                        }

                        enabled.Append(user.DisplayName);
                    }
                    else
                    {
                        cntDisabled = cntDisabled + 1;

                        if (disabled.Length > 0) {
                            disabled.Append(", ");
                        }

                        disabled.Append(user.DisplayName);
                    }
                }

                // The name cell shows the group name, then on a new line its path in the form
                // (domain/OU/group).
                string name = grp.Name + Environment.NewLine + "(" + domain.Name + "/" + grp.Ou + "/" + grp.Name + ")";

                if (grp.Members.Count > 0)
                {
                    // Groups with members get a third line such as "2 Total: 1 Enabled, 1
                    // Disabled".
                    string stats = grp.Members.Count.ToString() + " " + IL8NHelper._getstring(category, "S89", "Total") + ": " + cntEnabled.ToString() + " " + IL8NHelper._getstring(category, "S50", "Enabled") + ", " + cntDisabled.ToString() + " " + IL8NHelper._getstring(category, "S53", "Disabled");
                    name = name + Environment.NewLine + stats;
                }

                // The members cell shows an "Enabled:" line, a "Disabled:" line, or both in that
                // order. It stays empty for a group without members.
                string members = "";
                if (disabled.Length > 0 || enabled.Length > 0)
                {
                    if (enabled.Length > 0)
                    {
                        members = IL8NHelper._getstring(category, "S50", "Enabled") + ": " + enabled.ToString();
                    }
                    if (disabled.Length > 0)
                    {
                        if (members.Length > 0) members = members + Environment.NewLine + IL8NHelper._getstring(category, "S53", "Disabled") + ": " + disabled.ToString();
                        else members = IL8NHelper._getstring(category, "S53", "Disabled") + ": " + disabled.ToString();
                    }
                }

                CellFormat format = _formatLeft;
                if (i % 2 == 1)
                    format = _formatAlt;

                // Both cells share one stripe format, and wrapped text makes the multi-line values
                // show in full.
                AddToSheet(ref sheet, row++, new string[] { name, members }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 40, 80 });

            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// Sets the vertical alignment of column col from rowStart up to but not including rowEnd.
        /// Cells that do not exist throw, and the empty catch skips them.
        /// </summary>
        public static void SetCellVerticalAlignment(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int rowStart, int rowEnd, int col, VerticalAlignment verticalAlignment)
        {
            for (int i = rowStart; i < rowEnd; i++)
            {
                try
                {
                    sheet[col, i].Format.Alignment.VerticalAlignment = verticalAlignment;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// The two arrays run in parallel: column[i] gets width[i]. width must be at least as long
        /// as column.
        /// </summary>
        public static void SetColumnWidths(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Both ends of the range are included: columns 3 to 20 set 18 columns.
        /// </summary>
        public static void SetColumnWidths(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int startColumn, int endColumn, int width)
        {
            for (int i = startColumn; i <= endColumn; i++)
                SetColumnWidth(ref sheet, i, width);

        }

        /// <summary>
        /// Adds a column entry with the given width, and hidden when hide is true. ListeningPorts
        /// uses it for port columns that no record uses.
        /// </summary>
        public static void SetColumnHidden(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int column, bool hide, int width)
        {
            Independentsoft.Office.Spreadsheet.Column column1 = new Independentsoft.Office.Spreadsheet.Column();
            column1.FirstColumn = column;
            column1.LastColumn = column;
            column1.IsHidden = hide;
            column1.Width = (double)width;
            sheet.Columns.Add(column1);
        }

        /// <summary>
        /// Each call adds a new Column entry covering exactly one column.
        /// </summary>
        public static void SetColumnWidth(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int column, int width)
        {
            Column column1 = new Column();
            column1.FirstColumn = column;
            column1.LastColumn = column;
            column1.Width = (double)width;
            sheet.Columns.Add(column1);
        }

        /// <summary>
        /// Adds the Computers sheet for one domain, with name, addresses, DNS entries, OS, last
        /// login and service tag. Stale or unreadable last logins are shown red and bold. The
        /// last-login counts feed the pie chart stored in _computerChart.
        /// </summary>
        public static void Computers(Workbook book, Domain domain, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S90", "Computers") + "-" + domain.shortName);

            int row = 1;

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S91", "Computer Name"),
                    IL8NHelper._getstring(category, "S92", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S93", "DNS Entry"),
                    IL8NHelper._getstring(category, "S94", "Operating System"),
                    IL8NHelper._getstring(category, "S80", "Last Login"),
                    IL8NHelper._getstring(category, "S95", "Service Tag") }, _formatHeader);


            // In summary mode at most two computers are listed, and the chart counts only the
            // listed ones.
            int max = GetMaxRows(domain.Computers.Count);

            int lessThanThirty = 0;
            int greaterThanThirty = 0;
            int never = 0;

            for (int i = 0; i < max; i++)
            {
                Computer comp = (Computer)domain.Computers[i];
                Color foregroundColor = Color.Black;
                Color backgroundColor = Color.White;

                Color foregroundColorAlt = Color.Black;

                CellFormat format = _formatLeft;
                CellFormat formatLastLogin = _formatLeft;

                // greater marks the last-login cell for red. It is also set when the date does not
                // parse, so "Never" computers are highlighted as well.
                bool greater = false;
                try
                {
                    DateTime lastLogin = DateTime.Parse(comp.LastLogin);

                    DateTime runDate = _runDate;
                    if (runDate.Year < 2000) runDate = DateTime.Now;

                    // The rule is the same as in Users: more than 30 days between the last login
                    // and the run date counts as stale.
                    if (runDate > lastLogin.AddDays(30))
                    {
                        greater = true;
                        greaterThanThirty++;
                    }
                    else
                        lessThanThirty++;
                }
                catch
                {
                    never++;
                    greater = true;
                }

                // Only the last-login column changes colour. The other five columns use the plain
                // stripe.
                if (i % 2 == 1)
                {
                    format = _formatAlt;
                    if (greater)
                        formatLastLogin = _formatAltRedBold;
                    else
                        formatLastLogin = _formatAlt;
                }
                else
                {
                    if (greater)
                        formatLastLogin = _formatLeftRedBold;
                }

                AddToSheet(ref sheet, row++, new string[] {
                        comp.Name,
                        comp.IpAddresses,
                        comp.DnsEntries,
                        comp.osBestValue,
                        reportStyle.GetDateFormattedWithTime(comp.LastLogin),
                        comp.ServiceTag
                      }, new CellFormat[] { format, format, format, format, formatLastLogin, format } );
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 30, 30, 30, 30, 30, 30 });

            // The slices mirror the Users chart: within 30 days, older, and unreadable.
            _computerChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S96", "Computers Last Login"), new string[] {
                    IL8NHelper._getstring(category, "S83", "Within 30 Days"),
                    IL8NHelper._getstring(category, "S84", "Over 30 Days"),
                    IL8NHelper._getstring(category, "S85", "Never")
                    }, new double[] { lessThanThirty, greaterThanThirty, never });

            book.Sheets.Add(sheet);
        }


        /// <summary>
        /// Adds the Domain DNS sheet for one domain. Records are sorted by IP, and every record
        /// whose IP equals that of the row above or below is shown in red, which makes duplicate
        /// addresses stand out.
        /// </summary>
        public static void DomainDns(Workbook book, Domain domain)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S97", "Domain DNS") + "-" + domain.shortName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S99", "Hostname") }, _formatHeader);

            DnsRecordComparerByIp comp = new DnsRecordComparerByIp();
            // The sort reorders domain.DnsRecords itself, so later readers of that list see it
            // sorted by IP.
            domain.DnsRecords.Sort(comp);

            int max = GetMaxRows(domain.DnsRecords.Count);

            for (int i = 0; i < max; i++)
            {
                DnsRecord rec = (DnsRecord)domain.DnsRecords[i];

                bool isDup = false;

                // Because the list is sorted, equal IPs sit next to each other, so checking both
                // neighbours catches every member of a run. With three records where the first two
                // share an IP, rows one and two turn red.
                if (i > 0)
                {
                    if (rec.Ip == ((DnsRecord)domain.DnsRecords[i - 1]).Ip)
                        isDup = true;
                }

                // The next-record check stops at max, so in summary mode the last listed row is
                // not compared with a hidden one.
                if (i < max - 1)
                {
                    if (rec.Ip == ((DnsRecord)domain.DnsRecords[i + 1]).Ip)
                        isDup = true;
                }

                CellFormat format = _formatLeft;

                if (i % 2 == 1)
                {
                    if (isDup)
                        format = _formatAltRed;
                    else
                        format = _formatAlt;
                }
                else
                {
                    if (isDup)
                        format = _formatLeftRed;
                }

                AddToSheet(ref sheet, row++, new string[] {
                        rec.Ip,
                        rec.Hostname
                      }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Non AD Devices sheet listing scanned devices that are not in Active Directory.
        /// Each row gives IP, host name, listening-port summary and device type.
        /// </summary>
        public static void NonAdDevices(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S100", "Non AD Devices"));

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S91", "Computer Name"),
                    IL8NHelper._getstring(category, "S101", "Listening Port(s)"),
                    IL8NHelper._getstring(category, "S102", "Device Type")
            }, _formatHeader);

            // max is based on the full list, including records that the loop below skips.
            List<ScanRecord> idevices = data.GetNonAdDevices();
            int max = GetMaxRows(idevices.Count);

            int cntShown = 0;
            foreach (ScanRecord rec in idevices)
            {
                // Records marked NonAd "False" are skipped and do not count toward the row cap or
                // the striping.
                if (rec.NonAd == "False")
                    continue;

                // cntShown counts only written rows, so the cap applies to rows actually shown.
                if (cntShown >= max)
                    break;

                string hostName = "";
                try
                {
                    // The host name is shown only when it is set and differs from the IP, so
                    // devices that resolve to their own address get a blank name.
                    if (!string.IsNullOrEmpty(rec.Hostname) && rec.Hostname != rec.Ip)
                        hostName = rec.Hostname;
                }
                catch
                {
                }

                string portInfo = "";

                // Protocol versions below 2 use the older listening-status text. Later versions
                // describe the individual ports.
                if (data.Protocol < 2)
                {
                    portInfo = rec.GetListeningStatus();
                }
                else
                {
                    portInfo = rec.GetPortListeningStatus();
                }

                CellFormat format = _formatLeft;
                // Striping follows cntShown rather than the list index, so skipped records do not
                // break the alternation.
                if (cntShown % 2 == 1)
                    format = _formatAlt;
                cntShown++;

                string systemType = data.GetGlobalSystemType(rec);

                AddToSheet(ref sheet, row++, new string[] {
                    rec.Ip,
                    hostName,
                    portInfo,
                    systemType
                }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Password Strength Assessment sheet and builds the MBSA pie chart from Good,
        /// Potential and Severe counts. Before protocol 2 it lists data.Msbas directly. Later
        /// protocols go range by range and add one indented detail row for each account with a
        /// reported problem.
        /// </summary>
        public static void MbsaAssessment(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S103", "Password Strength Assessment"));
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S91", "Computer Name"), IL8NHelper._getstring(category, "S98", "IP Address"), IL8NHelper._getstring(category, "S104", "Assessment")
                }, _formatHeader);

            // The counters include every computer, shown or not, so the chart is not reduced by
            // the summary row cap.
            int good = 0;
            int severe = 0;
            int potential = 0;

            if (data.Protocol < 2)
            {
                int max = GetMaxRows(data.Msbas.Count);
                int shown = 0;
                int rowsAdded = 0;
                for (int i = 0; i < data.Msbas.Count; i++)
                {
                    Msba msba = (Msba)data.Msbas[i];

                    CellFormat format = _formatLeft;
                    if (i % 2 == 1) format = _formatAlt;

                    // The assessment text is searched case-insensitively. SEVERE is checked before
                    // POTENTIAL, so a text containing both counts as severe, and anything else
                    // counts as good.
                    if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        if (i % 2 == 1) format = _formatAltRedBold; else format = _formatLeftRedBold;
                        shown++;
                        severe++;
                    }
                    else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        if (i % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
                        shown++;
                        potential++;
                    }
                    else
                        good++;

                    // Once rowsAdded exceeds max, later computers are still counted above but get
                    // no row.
                    if (rowsAdded > max)
                        continue;

                    rowsAdded++;

                    AddToSheet(ref sheet, row++, new string[] {
                        msba.Computer,
                        msba.Ip,
                        msba.Assessment
                    }, format);
                }
            }
            else
            {
                foreach (MsbaRange range in data.MsbaRanges)
                {
                    // The cap and row counters restart for each range, so summary mode limits rows
                    // per range, not for the whole sheet.
                    int max = GetMaxRows(range.Msbas.Count);
                    int shown = 0;
                    int rowsAdded = 0;
                    for (int i = 0; i < range.Msbas.Count; i++)
                    {
                        Msba msba = (Msba)range.Msbas[i];

                        List<string> results = new List<string>();
                        foreach (MbsaAccount account in msba.Admin.AccountList)
                        {
                            StringBuilder problem = new StringBuilder();
                            // A "-" value, even with surrounding spaces, counts as having nothing
                            // to report, just like an empty value.
                            if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                            {
                                problem.Append(account.WeakPassword).Append(", ");
                            }

                            if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                            {
                                problem.Append(account.LockedOut).Append(", ");
                            }

                            if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                            {
                                problem.Append(account.Disabled).Append(", ");
                            }

                            if (problem.Length > 0)
                            {
                                // Removes the trailing ", ". For example, values "Weak", "-" and
                                // "Disabled" build "Weak, Disabled, " and then "Weak, Disabled".
                                problem.Length -= 2;
                                // The leading tab indents the detail text, which is shown in
                                // column C as "user - problems".
                                results.Add("\t" + account.User + " - " + problem);
                            }
                        }

                        CellFormat format = _formatLeft;
                        if (i % 2 == 1) format = _formatAlt;

                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            if (i % 2 == 1) format = _formatAltRedBold; else format = _formatLeftRedBold;
                            shown++;
                            severe++;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            if (i % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
                            shown++;
                            potential++;
                        }
                        else
                            good++;

                        // Here the computer is counted before the check, so at most max computers
                        // per range get rows.
                        rowsAdded++;

                        if (rowsAdded > max)
                            continue;

                        AddToSheet(ref sheet, row++, new string[] {
                            msba.Computer,
                            msba.Ip,
                            msba.Assessment
                        }, format);

                        // Detail rows leave columns A and B blank and always use the striped red
                        // format, whatever the computer row's stripe.
                        foreach (string s in results)
                        {
                            AddToSheet(ref sheet, row++, new string[] {
                                "",
                                "",
                                s
                            }, _formatAltRed);
                        }
                    }
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });

            // The anchor is stored for CreateCharts, which places it as the fourth chart on the
            // Charts sheet.
            _mbsaChart = Graphics.AddPieChart3D("MBSA", new string[] {
                    IL8NHelper._getstring(category, "S105", "Good"),
                    IL8NHelper._getstring(category, "S106", "Potential"),
                    IL8NHelper._getstring(category, "S107", "Severe") }, new double[] { good, potential, severe });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes contents into row starting at startColumn, giving every cell the same format. The
        /// stored text is trimmed. Numeric text is typed as a number, and the checkmark
        /// placeholders are turned into a glyph or an empty cell.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int col = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                // The value is trimmed, but the numeric test below runs on the untrimmed text.
                // Double.TryParse accepts surrounding white space anyway.
                Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(contents[i].Trim());
                double val;
                if (Double.TryParse(contents[i], out val))
                    cell.Type = CellType.Number;
                cell.Format = format;

                if (contents[i] == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (contents[i] == "!!checkmark-True!!")
                {
                    // A checked placeholder switches to the white _formatWingdings, whatever
                    // format the caller passed.
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                sheet[col++, row] = cell;
            }
        }

        /// <summary>
        /// Starts the row at column A.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Writes one row starting at column A with a separate format for each cell. format must be
        /// at least as long as contents. Numeric typing and checkmark handling match the
        /// shared-format overload.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat[] format)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(contents[i]);
                double val;
                if (Double.TryParse(contents[i], out val))
                    cell.Type = CellType.Number;
                cell.Format = format[i];

                if (contents[i] == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                sheet[i + 1, row] = cell;
            }
        }

        /// <summary>
        /// Writes the check glyph at (col, row) in a Wingdings format, red or black, striped when
        /// row % 2 equals modVal: with modVal 1, row 3 is striped and row 2 is white. When
        /// isChecked is false the value is emptied but the format stays, so fill and borders still
        /// draw.
        /// </summary>
        public static void Checkmark(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int col, int row, bool isChecked, bool isRed, int modVal)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell("\uF0FC");

            if (isRed)
            {
                if (row % 2 == modVal) cell.Format = _formatWingdingsAltRed; else cell.Format = _formatWingdingsRed;
            }
            else
            {
                if (row % 2 == modVal) cell.Format = _formatWingdingsAlt; else cell.Format = _formatWingdings;
            }
            if (!isChecked) cell.Value = "";
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Adds the Detailed Computer Analysis sheet, with one row per computer across all domains:
        /// hardware, OS, network, event-log, task, port and disk details. The hardware and OS
        /// columns after the disk column are filled only from protocol 2 on; before that they are
        /// left blank.
        /// </summary>
        public static void ComputerDetails(Workbook book, NetworkAssessmentModel data, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S108", "Detailed Computer Analysis"));

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                IL8NHelper._getstring(category, "S91", "Computer Name"),
                "O/S",
                "CPU",
                "RAM",
                IL8NHelper._getstring(category, "S109", "IP Addresses"),
                IL8NHelper._getstring(category, "S110", "DNS Entries"),
                IL8NHelper._getstring(category, "S80", "Last Login"),
                IL8NHelper._getstring(category, "S111", "Last 5 System Error Msgs"),
                IL8NHelper._getstring(category, "S112", "Last 5 Application Error Msgs"),
                IL8NHelper._getstring(category, "S113", "Scheduled Tasks"),
                IL8NHelper._getstring(category, "S114", "Listening Ports"),
                IL8NHelper._getstring(category, "S115", "Disk Capacity"),
                IL8NHelper._getstring(category, "S95", "Service Tag"),
                IL8NHelper._getstring(category, "S116", "CPU Count"),
                IL8NHelper._getstring(category, "S117", "CPU Core Count"),
                IL8NHelper._getstring(category, "S118", "Windows Key"),
                IL8NHelper._getstring(category, "S119", "Make and Model"),
                IL8NHelper._getstring(category, "S120", "Memory Banks"),
                IL8NHelper._getstring(category, "S121", "CPUs"),
                IL8NHelper._getstring(category, "S122", "System Slots"),
                IL8NHelper._getstring(category, "S123", "NICs"),
                IL8NHelper._getstring(category, "S124", "DEP"),
                IL8NHelper._getstring(category, "S125", "OS Manufacturer"),
                IL8NHelper._getstring(category, "S126", "OS Version"),
                IL8NHelper._getstring(category, "S127", "OS Caption"),
                IL8NHelper._getstring(category, "S128", "OS Virtual Memory"),
                IL8NHelper._getstring(category, "S129", "OS System Directory"),
                IL8NHelper._getstring(category, "S130", "OS Windows Directory"),
                IL8NHelper._getstring(category, "S131", "OS Install Date"),
                IL8NHelper._getstring(category, "S60", "Miscellaneous")
            }, _formatHeader);

            // The cap is worked out from the total computer count over all domains. row_shown also
            // counts across domains, so summary mode lists at most two computers in the whole
            // sheet.
            int max = GetMaxRows(data.GetComputersCount());
            int row_shown = 0;

            foreach (Domain domain in data.Domains)
            {
                List<Computer> computers_sorted = domain.Computers;
                // computers_sorted is the domain's own list, so Sort reorders domain.Computers for
                // every later reader. It also needs Computer to be comparable, or List.Sort
                // throws.
                computers_sorted.Sort();

                int c = 0;
                while (c < computers_sorted.Count)
                {
                    row_shown++;

                    // The break leaves only this domain's loop. Each later domain increments
                    // row_shown once, finds it still over max, and stops at once.
                    if (row_shown > max)
                        break;

                    List<string> columns = new List<string>();
                    Computer comp = (Computer)computers_sorted[c];

                    columns.Add(comp.Name);
                    columns.Add(comp.osBestValue);

                    // The processor name is preferred when present. Otherwise the plain Cpu text
                    // is used.
                    string cpu = comp.Cpu;
                    if (!string.IsNullOrEmpty(comp.ProcessorName)) cpu = comp.ProcessorName;
                    columns.Add(cpu);

                    String ram = comp.Ram;
                    // The " MB" suffix is added only to a non-blank RAM value, so unknown RAM
                    // stays an empty cell.
                    if (ram.Trim().Length > 0) ram += " MB";
                    columns.Add(ram);
                    columns.Add(comp.IpAddresses);

                    columns.Add(comp.DnsEntries);

                    columns.Add(reportStyle.GetDateFormattedWithTime(comp.LastLogin));

                    // Blank or whitespace-only logs and task lists become empty cells. The
                    // application log also passes through OfficeApiUtil.CleanUpString.
                    if (comp.SystemEventLog.Trim().Length > 0) columns.Add(comp.SystemEventLog); else columns.Add("");
                    if (comp.ApplicationEventLog.Trim().Length > 0) columns.Add(OfficeApiUtil.CleanUpString(comp.ApplicationEventLog)); else columns.Add("");
                    if (comp.ScheduledTasks.Trim().Length > 0) columns.Add(comp.ScheduledTasks); else columns.Add("");

                    StringBuilder ports = new StringBuilder();

                    // From protocol 2, ports are gathered from the scan record of each
                    // comma-separated IP of the computer. All port descriptions are joined with ",
                    // " in IP order.
                    if (data.Protocol >= 2)
                    {
                        string[] ips = comp.IpAddresses.Split(',');
                        foreach (string ip in ips)
                        {
                            ScanRecord sr = data.GetScanRecordByIp(ip);
                            if (sr != null)
                            {
                                foreach (Port port in sr.Ports)
                                {
                                    string pstring = port.GetDescription();
                                    if (ports.Length > 0)
                                        ports.Append(", " + pstring);
                                    else
                                        ports.Append(pstring);
                                }
                            }
                        }
                    }

                    if (ports.Length > 0) columns.Add(ports.ToString()); else columns.Add("");

                    StringBuilder disks = new StringBuilder();
                    if (comp.Disks.Count > 0)
                    {
                        foreach (Disk disk in comp.Disks)
                        {
                            // One line per disk, for example "C: 20 GB free / 100 GB total", with
                            // the words localized.
                            disks.AppendLine(disk.Drive + " " + disk.Avail + " GB " + IL8NHelper._getstring(category, "S132", "free") + " / " + disk.Total + " GB " + IL8NHelper._getstring(category, "S133", "total"));
                        }
                    }

                    if (disks.Length > 0) columns.Add(disks.ToString()); else columns.Add("");

                    // The columns added in this branch must follow the header order from Service
                    // Tag through OS Install Date.
                    if (data.Protocol >= 2)
                    {
                        if (comp.ServiceTag.Trim().Length > 0) columns.Add(comp.ServiceTag); else columns.Add("");
                        if (comp.CpuCount.Trim().Length > 0) columns.Add(comp.CpuCount); else columns.Add("");
                        if (comp.CpuCoreCount.Trim().Length > 0) columns.Add(comp.CpuCoreCount); else columns.Add("");
                        if (comp.WindowsKey.Trim().Length > 0) columns.Add(comp.WindowsKey); else columns.Add("");
                        if (comp.MakeModel.Trim().Length > 0) columns.Add(comp.MakeModel); else columns.Add("");

                        StringBuilder mem = new StringBuilder();
                        if (comp.MemoryBanks.Count > 0)
                        {
                            foreach (MemoryBank rec in comp.MemoryBanks)
                            {
                                try
                                {
                                    // Available is converted with Convert.ToBoolean. A value it
                                    // cannot read throws, and the empty catch leaves that bank out
                                    // of the list.
                                    bool val = Convert.ToBoolean(rec.Available);
                                    if (val)
                                    {
                                        mem.AppendLine(IL8NHelper._getstring(category, "S134", "<slot available>"));
                                    }
                                    else
                                    {
                                        mem.AppendLine(rec.Name + " : " + rec.Form + "-" + rec.Detail + "-" + rec.Size + "-" + rec.Speed + " MHz");
                                    }
                                } catch
                                {
                                }
                            }
                        }
                        if (mem.Length > 0) columns.Add(mem.ToString()); else columns.Add("");

                        StringBuilder cpus = new StringBuilder();
                        if (comp.Cpus.Count > 0)
                        {
                            // The list opens with a "CPUs:" line, followed by one "name :
                            // tag-cores" line per processor.
                            cpus.AppendLine("CPUs:");
                            foreach (global::NetworkAssessment.Cpu cpu1 in comp.Cpus)
                            {
                                cpus.AppendLine(cpu1.Name + " : " + cpu1.Tag + "-" + cpu1.Cores);
                            }
                        }

                        if (cpus.Length > 0) columns.Add(cpus.ToString()); else columns.Add("");

                        StringBuilder slots = new StringBuilder();
                        if (comp.SystemSlots.Count > 0)
                        {
                            foreach (SystemSlot rec in comp.SystemSlots)
                            {
                                slots.AppendLine(rec.Name + " : " + rec.Slot + "-" + rec.Usage + "-" + rec.Status);
                            }
                        }
                        if (slots.Length > 0) columns.Add(slots.ToString()); else columns.Add("");

                        StringBuilder nics = new StringBuilder();
                        if (comp.Nics.Count > 0)
                        {
                            foreach (Nic rec in comp.Nics)
                            {
                                nics.AppendLine(rec.MacAddress + " : " + rec.IpAddresses + "-" + rec.ServiceName + "-" + rec.Caption);
                            }
                        }
                        if (nics.Length > 0) columns.Add(nics.ToString()); else columns.Add("");

                        // The eight OS columns are added only when OS details exist. Blank values
                        // become empty cells, and the install date is formatted through
                        // reportStyle.
                        if (comp.Os != null) {
                            if (comp.Os.Dep.Trim().Length > 0) columns.Add(comp.Os.Dep); else columns.Add("");
                            if (comp.Os.Manufacturer.Trim().Length > 0) columns.Add(comp.Os.Manufacturer); else columns.Add("");
                            if (comp.Os.OsVersion.Trim().Length > 0) columns.Add(comp.Os.OsVersion); else columns.Add("");
                            if (comp.Os.Caption.Trim().Length > 0) columns.Add(comp.Os.Caption); else columns.Add("");
                            if (comp.Os.VirtualMemory.Trim().Length > 0) columns.Add(comp.Os.VirtualMemory); else columns.Add("");
                            if (comp.Os.SystemDir.Trim().Length > 0) columns.Add(comp.Os.SystemDir); else columns.Add("");
                            if (comp.Os.WindowsDir.Trim().Length > 0) columns.Add(comp.Os.WindowsDir); else columns.Add("");
                            if (comp.Os.InstallDate.Trim().Length > 0) columns.Add(reportStyle.GetDateFormattedWithTime(comp.Os.InstallDate)); else columns.Add("");
                        }
                    }
                    else
                    {
                        // Before protocol 2 the hardware and OS columns hold only blank cells.
                        for (int i = 0; i < 16; i++) columns.Add("");
                    }

                    // The last column holds OS-specific text from the model.
                    string osText = NetworkAssessmentModel.GetOsSpecificText(comp);
                    columns.Add(osText);

                    // Top alignment keeps the first lines of tall multi-line cells level across
                    // the row. Striping restarts with each domain because c is a per-domain index.
                    CellFormat format = _formatTop;
                    if (c % 2 == 1) format = _formatAltTop;

                    AddToSheet(ref sheet, row++, columns.ToArray(), format);
                    c++;
                }
            }

            // Columns 1 to 29 get width 30, and column 30, the Miscellaneous text, gets 60.
            SetColumnWidths(ref sheet, 1, 29, 30);
            SetColumnWidth(ref sheet, 30, 60);

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Charts sheet with six slots stacked down columns 0 to 12. The first slot
        /// holds a new OS chart, the next four hold the stored user, computer, MBSA and (if set)
        /// patch anchors, and the last holds a new security-group chart. Any exception, for example
        /// from an anchor that was never set, ends the method without adding the sheet.
        /// </summary>
        public static void CreateCharts(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data)
        {
            try
            {
                // Blank OS names are counted under the localized "Other" label, and the counts
                // come back sorted by name.
                SortedDictionary<string, int> osCounts = data.GetOperatingSystemCounts(IL8NHelper._getstring(category, "S59", "Other"));
                // Without any OS data the Charts sheet is not created at all.
                if (osCounts.Count < 1) return;

                // convert back to a dictionary so we can use the existing chart method
                Dictionary<string, int> osCountsDict = new Dictionary<string, int>(osCounts);

                Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S135", "Charts"));

                Independentsoft.Office.Spreadsheet.Drawing.DrawingObjects drawingObjects = new Independentsoft.Office.Spreadsheet.Drawing.DrawingObjects();

                // Each chart is 19 rows tall with one spare row after it. The OS chart spans rows
                // 0 to 19, users 20 to 39, computers 40 to 59, MBSA 60 to 79, patches 80 to 99,
                // and groups 100 to 119.
                int startRow = 0;
                int lengthRow = 19;
                int incRow = 1;

                Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor osChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S136", "Operating Systems"), osCountsDict);
                osChart.Start.Column = 0;
                osChart.Start.Row = startRow;
                osChart.End.Column = 12;
                osChart.End.Row = startRow + lengthRow;
                drawingObjects.Anchors.Add(osChart);
                startRow = startRow + lengthRow + incRow;

                // The stored anchors are moved here, so their positions from when they were
                // created do not matter.
                _userChart.Start.Column = 0;
                _userChart.Start.Row = startRow;
                _userChart.End.Column = 12;
                _userChart.End.Row = startRow + lengthRow;
                drawingObjects.Anchors.Add(_userChart);
                startRow = startRow + lengthRow + incRow;

                _computerChart.Start.Column = 0;
                _computerChart.Start.Row = startRow;
                _computerChart.End.Column = 12;
                _computerChart.End.Row = startRow + lengthRow;
                drawingObjects.Anchors.Add(_computerChart);
                startRow = startRow + lengthRow + incRow;

                _mbsaChart.Start.Column = 0;
                _mbsaChart.Start.Row = startRow;
                _mbsaChart.End.Column = 12;
                _mbsaChart.End.Row = startRow + lengthRow;
                drawingObjects.Anchors.Add(_mbsaChart);
                startRow = startRow + lengthRow + incRow;

                if (_patchChart != null)
                {
                    _patchChart.Start.Column = 0;
                    _patchChart.Start.Row = startRow;
                    _patchChart.End.Column = 12;
                    _patchChart.End.Row = startRow + lengthRow;
                    drawingObjects.Anchors.Add(_patchChart);
                }

                // startRow moves on even when there is no patch chart, so the group chart always
                // starts at row 100 and leaves a gap in that case.
                startRow = startRow + lengthRow + incRow;

                int groupUsersCount = data.GetGroupsWithUsersCount();
                // Groups without users are the total minus those with users. For example, 40
                // groups with 25 populated gives 15.
                int groupNoUsersCount = data.GetGroupsCount() - groupUsersCount;
                Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor groupChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S86", "Security Groups"), new string[] { IL8NHelper._getstring(category, "S137", "With Users"), IL8NHelper._getstring(category, "S138", "Without Users") }, new double[] { groupUsersCount, groupNoUsersCount });
                groupChart.Start.Column = 0;
                groupChart.Start.Row = startRow;
                groupChart.End.Column = 12;
                groupChart.End.Row = startRow + lengthRow;
                drawingObjects.Anchors.Add(groupChart);

                sheet.DrawingObjects = drawingObjects;
                book.Sheets.Add(sheet);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the Patches sheet from MBSA issue lists, with one row per issue. Columns A and B
        /// are merged over each computer's rows, and the merged cell takes the colour of that
        /// computer's worst issue. The sheet and _patchChart are produced only when at least one
        /// issue exists, and only for protocol 4 or later.
        /// </summary>
        public static void MbsaPatches(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessmentModel data)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S139", "Patches"));
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S91", "Computer Name"),
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S140", "Issue"),
                    IL8NHelper._getstring(category, "S141", "Score"),
                    IL8NHelper._getstring(category, "S104", "Assessment")
            }, _formatHeader);

            int good = 0;
            int severe = 0;
            int potential = 0;

            bool havePatches = false;
            if (data.Protocol >= 4)
            {
                foreach (MsbaRange range in data.MsbaRanges)
                {
                    // The cap and the shown counter restart for each range.
                    int max = GetMaxRows(range.Msbas.Count);
                    int shown = 0;

                    for (int i = 0; i < range.Msbas.Count; i++)
                    {
                        Msba msba = (Msba)range.Msbas[i];

                        // ppos remembers the first row of this computer's block for the merges
                        // below.
                        int ppos = row;

                        bool haveSevere = false;
                        bool havePotential = false;

                        foreach (MbsaIssue issue in msba.IssueList)
                        {
                            havePatches = true;

                            CellFormat format = _formatLeft;
                            if (i % 2 == 1) format = _formatAlt;

                            // A score containing "failed", in any case, is a problem. It counts as
                            // potential when the score also contains "non-critical" (this test is
                            // case-sensitive) and as severe otherwise. Other scores count as good.
                            if (issue.Score.ToLower().IndexOf("failed") >= 0)
                            {
                                if (issue.Score.IndexOf("non-critical") >= 0)
                                {
                                    if (i % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
                                    potential++;
                                    havePotential = true;
                                }
                                else
                                {
                                    if (i % 2 == 1) format = _formatAltRedBold; else format = _formatLeftRedBold;
                                    severe++;
                                    haveSevere = true;
                                }
                            }
                            else
                                good++;

                            // Once shown exceeds max, later issues are still classified and
                            // counted but get no row.
                            if (shown > max)
                                continue;

                            shown++;

                            AddToSheet(ref sheet, row++, new string[] {
                            msba.Computer,
                            msba.Ip,
                            issue.Issue,
                            issue.Score,
                            issue.Result
                            }, format);
                        }

                        // A merge is added only when at least one row was written for this
                        // computer. Issues written to rows 4 to 6 produce merges A4:A6 and B4:B6.
                        if (row - ppos > 0)
                        {
                            int xpos = row - 1;
                            MergedCell cell1 = new MergedCell("A" + ppos + ":" + "A" + xpos);
                            sheet.MergedCells.Add(cell1);

                            MergedCell cell2 = new MergedCell("B" + ppos + ":" + "B" + xpos);
                            sheet.MergedCells.Add(cell2);

                            CellFormat format = _formatLeft;

                            if (haveSevere)
                            {
                                if (i % 2 == 1) format = _formatAltRedBold; else format = _formatLeftRedBold;
                            }
                            else if (havePotential)
                            {
                                if (i % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
                            }
                            else
                            {
                                if (i % 2 == 1) format = _formatAlt; else format = _formatLeft;
                            }

                            // The merged area shows the top-left cell, so recolouring the first
                            // cell of A and B gives the block its severity colour: red bold if any
                            // issue is severe, red if any is non-critical.
                            sheet[1, ppos].Format = format;
                            sheet[2, ppos].Format = format;
                        }
                    }
                }
            }
            // If no computer has an issue, the sheet is dropped and _patchChart is left as it was.
            if (havePatches)
            { 
                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 50 });
                // Slice order is Good, Critical and Non-Critical, fed from the good, severe and
                // potential counts in that order.
                _patchChart = Graphics.AddPieChart3D(IL8NHelper._getstring(category, "S139", "Patches"), new string[] { IL8NHelper._getstring(category, "S105", "Good"),
                    IL8NHelper._getstring(category, "S142", "Critical"), IL8NHelper._getstring(category, "S143", "Non-Critical") }, new double[] { good, severe, potential });

                book.Sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Returns the first user in the domain whose display name matches exactly
        /// (case-sensitive), or null if none does. The search is linear.
        /// </summary>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            User user = null;

            foreach (User u in domain.Users)
            {
                if (u.DisplayName == displayName)
                {
                    user = u;
                    break;
                }
            }

            return user;
        }

        /// <summary>
        /// Adds the Vulnerability Summary sheet from a VulnerabilityScan, with one row per host:
        /// risk level, counts of vulnerabilities and warnings, and the ports involved. It returns
        /// at once without a sheet when there are no hosts.
        /// </summary>
        public static void VulnerabilitySummary(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData)
        {
            if (vulnData == null || vulnData.HostList.Count < 1)
                return;

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S144", "Vulnerability Summary"));

            // Two counters are used: row only drives striping, and count is the sheet row, which
            // starts at 1 for the header.
            int row = 0;
            int count = 1;
            AddToSheet(ref sheet, count++, new string[] {
                    IL8NHelper._getstring(category, "S145", "External IP Address"),
                    IL8NHelper._getstring(category, "S146", "Risk"),
                    "# " + IL8NHelper._getstring(category, "S147", "Security Holes"),
                    "# " + IL8NHelper._getstring(category, "S148", "Warnings"),
                    IL8NHelper._getstring(category, "S149", "Port and Protocol")}, _formatHeader);

            // HostList is enumerated as a dictionary, and each entry's value is a
            // VulnerabilityHost.
            IDictionaryEnumerator enumerator = vulnData.HostList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // A host that throws while being read is skipped, and no row is written for it.
                try
                {
                    VulnerabilityHost host = (VulnerabilityHost)enumerator.Value;

                    string risk = IL8NHelper._getstring(category, "S150", "Low");
                    string ports = "";
                    int issueCount = 0;
                    int warnCount = 0;
                    List<string> portList = new List<string>();

                    // Types are compared case-insensitively with "vulnerability" and "warning".
                    // Entries of any other type are neither counted nor used for ports.
                    foreach (IssueAndFix iaf in host.IssueList)
                    {
                        if (iaf.Type.ToLower() == "vulnerability")
                        {
                            // Each port is listed once, in the order first seen.
                            if (!portList.Contains(iaf.Port))
                                portList.Add(iaf.Port);

                            issueCount++;
                        }
                        else if (iaf.Type.ToLower() == "warning")
                        {
                            if (!portList.Contains(iaf.Port))
                                portList.Add(iaf.Port);

                            warnCount++;
                        }
                    }

                    foreach (string port in portList)
                    {
                        if (ports == "")
                            ports = port;
                        else
                            ports = ports + ", " + port;
                    }

                    CellFormat fmt1 = _formatLeft;
                    CellFormat fmt2 = _formatLeft;

                    // Any vulnerability makes the risk High (red bold), otherwise any warning
                    // makes it Medium (red), otherwise it stays Low.
                    if (issueCount > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S151", "High");
                        fmt1 = _formatLeftRedBold;
                    }
                    else if (warnCount > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S152", "Medium");
                        fmt1 = _formatLeftRed;
                    }

                    // row is tested and then incremented, so the first host is white and the
                    // second striped.
                    if (row++ % 2 == 1)
                    {
                        fmt2 = _formatAlt;

                        if (risk == "High")
                            fmt1 = _formatAltRedBold;
                        else if (risk == "Medium")
                            fmt1 = _formatAltRed;
                        else
                            fmt1 = _formatAlt;
                    }

                    // Only the risk cell carries the risk colour. The other cells use the stripe
                    // format.
                    AddToSheet(ref sheet, count++, new string[] {
                        host.Ip,
                        risk,
                        issueCount.ToString(),
                        warnCount.ToString(),
                        ports }, new CellFormat[] { fmt2, fmt1, fmt2, fmt2, fmt2 });
                }
                catch
                {
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 20, 20, 20, 20, 40 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Vulnerability Details sheet from a VulnerabilityScan. Each host gets a block: a
        /// merged title row naming the IP, a Type/Port/Issue header row, and one row per issue. It
        /// returns at once when there are no hosts.
        /// </summary>
        public static void VulnerabilityDetails(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData)
        {
            if (vulnData == null || vulnData.HostList.Count < 1)
                return;

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S153", "Vulnerability Details"));
            int count = 1;

            IDictionaryEnumerator enumerator = vulnData.HostList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Striping restarts at white for each host's issue rows.
                int row = 0;

                // Blocks after the first are pushed down two rows. A first host with three issues
                // fills rows 1 to 5, and the next title lands on row 8, leaving rows 6 and 7
                // empty.
                if (count != 1)
                    count += 2;
                try
                {
                    VulnerabilityHost host = (VulnerabilityHost)enumerator.Value;

                    // The title row is merged across A to C, and all three cells get the
                    // vulnerability header format.
                    MergedCell cell1 = new MergedCell("A" + count + ":" + "C" + count);
                    sheet.MergedCells.Add(cell1);

                    AddToSheet(ref sheet, count++, new string[] {
                            IL8NHelper._getstring(category, "S154", "Security Issues and Fixes") + ": " + host.Ip,
                            "",
                            ""}, new CellFormat[] { _formatHeaderVuln, _formatHeaderVuln, _formatHeaderVuln });

                    AddToSheet(ref sheet, count++, new string[] {
                            IL8NHelper._getstring(category, "S155", "Type"),
                            IL8NHelper._getstring(category, "S156", "Port"),
                            IL8NHelper._getstring(category, "S157", "Issue and Fix")}, _formatHeader);

                    foreach (IssueAndFix iaf in host.IssueList)
                    {
                        CellFormat fmt1 = _formatLeft;
                        CellFormat fmt2 = _formatLeft;

                        if (row % 2 == 1)
                        {
                            fmt1 = _formatAlt;
                            fmt2 = _formatAlt;
                        }

                        // Only the type cell shows severity: red bold for a vulnerability, red for
                        // a warning. Port and issue keep the stripe.
                        if (iaf.Type.ToLower() == "vulnerability")
                        {
                            if (row % 2 == 1)
                                fmt2 = _formatAltRedBold;
                            else
                                fmt2 = _formatLeftRedBold;
                        }
                        else if (iaf.Type.ToLower() == "warning")
                        {
                            if (row % 2 == 1)
                                fmt2 = _formatAltRed;
                            else
                                fmt2 = _formatLeftRed;
                        }

                        AddToSheet(ref sheet, count++, new string[] {
                                    iaf.Type,
                                    iaf.Port,
                                    iaf.Issue
                                    }, new CellFormat[] { fmt2, fmt1, fmt1 } );
                        row++;
                    }
                }
                catch
                {
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 20, 20, 100 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Picks a centered Wingdings format for a yes/no/n/a value and rewrites val to the text to
        /// show. "n/a" becomes an empty cell in gray, "true" and "false" each become a glyph (green
        /// and red), and any other text stays as it is on a red format. Even row numbers get the
        /// white fill and odd ones the striped fill. withThickRight picks the version with a medium
        /// right border.
        /// </summary>
        public static CellFormat SetYesNoNaFormat(ref string val, int row, bool withThickRight)
        {
            CellFormat fmt = _formatLeft;
            if (val.ToLower() == "n/a")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight)
                        fmt = _formatWingdingsGrayThick;
                    else
                        fmt = _formatWingdingsGray;
                }
                else
                {
                    if (withThickRight)
                        fmt = _formatWingdingsAltGrayThick;
                    else
                        fmt = _formatWingdingsAltGray;
                }
                // An "n/a" cell is left empty; only its gray format and borders show.
                val = "";
                // The size is set on the cached format object that every cell using it shares.
                // Each branch always sets the same size for its formats, so those cells stay
                // consistent.
                fmt.Font.Size = 10;
            }
            else if (val.ToLower() == "true")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight)
                        fmt = _formatWingdingsGreenThick;
                    else
                        fmt = _formatWingdingsGreen;
                }
                else
                {
                    if (withThickRight)
                        fmt = _formatWingdingsAltGreenThick;
                    else
                        fmt = _formatWingdingsAltGreen;
                }
                // The "true" value is replaced with a Wingdings glyph code, shown green and bold
                // at size 14.
                val = "\uF0FC";
                fmt.Font.Size = 14;
                fmt.Font.Bold = true;
            }
            else if (val.ToLower() == "false")
            {
                if (row % 2 == 0)
                {
                    if (withThickRight)
                        fmt = _formatWingdingsRedThick;
                    else
                        fmt = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight)
                        fmt = _formatWingdingsAltRedThick;
                    else
                        fmt = _formatWingdingsAltRed;
                }
                // The "false" value is replaced with a different Wingdings glyph code, shown red
                // and bold at size 14.
                val = "\uF0FB";
                fmt.Font.Size = 14;
                fmt.Font.Bold = true;
            }
            else
            {
                // Unrecognised text keeps its value but gets a red Wingdings format, and the font
                // size is not changed here.
                if (row % 2 == 0)
                {
                    if (withThickRight)
                        fmt = _formatWingdingsRedThick;
                    else
                        fmt = _formatWingdingsRed;
                }
                else
                {
                    if (withThickRight)
                        fmt = _formatWingdingsAltRedThick;
                    else
                        fmt = _formatWingdingsAltRed;
                }
            }
            return fmt;
        }

        /// <summary>
        /// Builds MS SQL Server sheets. For each domain, servers whose host name matches one of
        /// that domain's computers are marked Processed and appended to a list, and a sheet is
        /// written if the list is not empty. Servers never matched to any domain go to a final "No
        /// Domain" sheet.
        /// </summary>
        public static void AddSqlServersSection(Workbook book, NetworkAssessmentModel data)
        {
            List<SqlServer> ento = new List<SqlServer>();

            foreach (Domain domain in data.Domains)
            {
                foreach (SqlServer one in data.SqlServers)
                {
                    // A server belongs to the domain when GetComputerByHostname finds its Server
                    // name there. Unmatched servers are skipped for this domain.
                    Computer ent = domain.GetComputerByHostname(one.Server);
                    if (ent == null)
                        continue;

                    // The Processed flag is what keeps a server off the "No Domain" sheet. It is
                    // set on the server object itself, so it remains set after this method
                    // returns.
                    one.Processed = true;
                    ento.Add(one);
                }

                if (ento.Count > 0)
                {
                    SqlServers(book, domain.shortName, ento);
                }
            }

            // The list is reused for the leftovers: every server not marked Processed during the
            // domain passes.
            ento.Clear();
            foreach (SqlServer one in data.SqlServers)
                if (one.Processed == false)
                    ento.Add(one);

            if (ento.Count > 0)
            {
                SqlServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), ento);
            }
        }

        /// <summary>
        /// Adds one MS SQL Servers sheet listing server, instance, version, database count and
        /// enabled-job count. It lists every entry in all.
        /// </summary>
        public static void SqlServers(Workbook book, string domainName, List<SqlServer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S63", "MS SQL Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S159", "MS SQL Server Name"),
                    IL8NHelper._getstring(category, "S160", "Instance"),
                    IL8NHelper._getstring(category, "S161", "Version"),
                    "# " + IL8NHelper._getstring(category, "S162", "of Databases"),
                    IL8NHelper._getstring(category, "S163", "Active SQL Agent Jobs?") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < all.Count; i++)
            {
                SqlServer ent = (SqlServer)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                // Special characters are removed and the text trimmed. A server name left empty
                // after that is shown as the localized "unknown".
                string server = OfficeApiUtil.RemoveSpecialCharacters(ent.Server).Trim();
                if (server == "")
                    server = IL8NHelper._getstring(category, "S164", "unknown");

                string instance = OfficeApiUtil.RemoveSpecialCharacters(ent.Instance).Trim();
                string version = OfficeApiUtil.RemoveSpecialCharacters(ent.Version).Trim();
                string dbcount = OfficeApiUtil.RemoveSpecialCharacters(ent.DatabaseCount).Trim();
                string jobcount = OfficeApiUtil.RemoveSpecialCharacters(ent.EnabledJobsCount).Trim();

                AddToSheet(ref sheet, row++, new string[] {
                    server,
                    instance,
                    version,
                    dbcount,
                    jobcount
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Web Servers sheets from the model's per-domain lists. Each non-empty domain
        /// gets its own sheet; a non-empty list under a null or empty domain key is kept back and
        /// written last as "No Domain". Empty lists produce no sheet.
        /// </summary>
        public static void AddWebServersSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<String, List<WebServer>> domains = data.GetAllWebServers();

            IDictionaryEnumerator enumerator = domains.GetEnumerator();

            List<WebServer> noneList = null;

            while (enumerator.MoveNext())
            {
                List<WebServer> servers = (List<WebServer>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    // The domainless group is held back so that its sheet comes after every named
                    // domain's sheet.
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    WebServers(book, domain, servers);
                }
            }

            if (noneList != null)
                WebServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList);
        }

        /// <summary>
        /// Adds one Web Servers sheet with IP, computer name, listening ports and server type.
        /// Every entry in all is listed.
        /// </summary>
        public static void WebServers(Workbook book, string domainName, List<WebServer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S64", "Web Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S91", "Computer Name"),
                    IL8NHelper._getstring(category, "S101", "Listening Port(s)"),
                    IL8NHelper._getstring(category, "S165", "Server Type") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < all.Count; i++)
            {
                WebServer ws = (WebServer)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;
                string compName = "";
                // The computer name is left blank when it just repeats the IP address.
                if (ws.IpAddress != ws.ComputerName) compName = ws.ComputerName;
                AddToSheet(ref sheet, row++, new string[] {
                    ws.IpAddress,
                    compName,
                    ws.ListeningPorts,
                    ws.ServerType
                }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 40, 40 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Time Servers sheets in the same way as the web servers: one per non-empty
        /// domain, then "No Domain" last.
        /// </summary>
        public static void AddTimeServersSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<string, List<TimeServer>> domains = data.GetAllTimeServers();

            IDictionaryEnumerator enumerator = domains.GetEnumerator();
            List<TimeServer> noneList = null;

            while (enumerator.MoveNext())
            {
                List<TimeServer> servers = (List<TimeServer>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    TimeServers(book, domain, servers);
                }
            }

            if (noneList != null)
                TimeServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList);
        }

        /// <summary>
        /// Adds one Time Servers sheet with name and IP, capped by GetMaxRows in summary mode.
        /// </summary>
        public static void TimeServers(Workbook book, string domainName, List<TimeServer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S166", "Time Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S167", "Time Server Name"),
                    IL8NHelper._getstring(category, "S98", "IP Address") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < max; i++)
            {
                TimeServer ws = (TimeServer)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] {
                    ws.Name,
                    ws.Ipaddress
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Exchange Servers sheets in the same way as the web and time servers, with the
        /// domainless group last.
        /// </summary>
        public static void AddExchangeServersSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<String, List<ExchangeServer>> domains = data.GetAllExchangeServers();

            IDictionaryEnumerator enumerator = domains.GetEnumerator();
            List<ExchangeServer> noneList = null;

            while (enumerator.MoveNext())
            {
                List<ExchangeServer> servers = (List<ExchangeServer>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    ExchangeServers(book, domain, servers);
                }
            }

            if (noneList != null)
                ExchangeServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList);
        }

        /// <summary>
        /// Adds one Exchange Servers sheet with name and version, capped by GetMaxRows in summary
        /// mode.
        /// </summary>
        public static void ExchangeServers(Workbook book, string domainName, List<ExchangeServer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S66", "Exchange Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S168", "Exchange Server Name"),
                    IL8NHelper._getstring(category, "S155", "Type") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < max; i++)
            {
                ExchangeServer ws = (ExchangeServer)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] {
                    ws.Name,
                    ws.Version
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the printer sheets. Printer groups whose key starts with "Networked" use the
        /// networked layout, and other keys are shortened to their part before the first dot and
        /// use the standard layout. Shared-printer permission sheets come after. A failure among
        /// the shared printers stops only that part; any other failure is written to the console.
        /// </summary>
        public static void AddPrinterSection(Workbook book, NetworkAssessmentModel data)
        {
            try
            {
                Dictionary<String, List<Printer>> domains = data.GetAllPrinters();
                Dictionary<String, List<Share>> sdomains = data.GetAllSharedPrinters();

                IDictionaryEnumerator enumerator = domains.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    List<Printer> servers = (List<Printer>)enumerator.Value;

                    if (servers.Count > 0)
                    {
                        string domain = (string)enumerator.Key;

                        // The "Networked" test is case-sensitive, and those keys are used in full
                        // as the sheet suffix.
                        if (domain.StartsWith("Networked"))
                        {
                            NetworkedPrinters(book, domain, servers);
                        }
                        else
                        {
                            if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                            Printers(book, domain, servers);
                        }
                    }
                }

                try
                {
                    enumerator = sdomains.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        List<Share> servers = (List<Share>)enumerator.Value;

                        if (servers.Count > 0)
                        {
                            string domain = (string)enumerator.Key;

                            // Each non-empty shared-printer group gets a permissions sheet named
                            // from its key.
                            SharedPrinters(book, domain, servers);
                        }
                    }
                }
                catch
                {
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Returns a new worksheet whose title has been passed through
        /// OfficeApiXlsUtil.TruncateTo31Chars. Every sheet in this class is created here.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Worksheet CreateWorksheet(string title)
        {
            string sheetTitle = title;

            sheetTitle = OfficeApiXlsUtil.TruncateTo31Chars(sheetTitle);

            Independentsoft.Office.Spreadsheet.Worksheet sheet = new Independentsoft.Office.Spreadsheet.Worksheet(sheetTitle);
            return sheet;
        }

        /// <summary>
        /// Adds a Printers sheet for networked printers with IP, name, host, description and
        /// alerts. Any printer with alerts gets a red row.
        /// </summary>
        public static void NetworkedPrinters(Workbook book, string domainName, List<Printer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S65", "Printers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S169", "Printer Name"),
                    IL8NHelper._getstring(category, "S99", "Hostname"),
                    IL8NHelper._getstring(category, "S8", "Description"),
                    IL8NHelper._getstring(category, "S170", "Alerts")
            }, _formatHeader);

            int max = GetMaxRows(all.Count);
            for (int i = 0; i < max; i++)
            {
                Printer ws = (Printer)all[i];

                string ip = "";
                if (!String.IsNullOrEmpty(ws.Ip)) ip = ws.Ip;

                string alert = "";

                // Alerts are joined with line feeds, one per line, and wrapped text shows them
                // stacked in one cell.
                if (ws.AlertList != null && ws.AlertList.Count > 0)
                {
                    alert = ws.AlertList[0];
                    for (int j = 1; j < ws.AlertList.Count; j++)
                        alert = alert + "\n" + ws.AlertList[j];
                }

                CellFormat format = _formatLeft;
                if (alert != "")
                {
                    if (i % 2 == 1) format = _formatAltRed; else format = _formatLeftRed;
                }
                else
                {
                    if (i % 2 == 1) format = _formatAlt;
                }

                AddToSheet(ref sheet, row++, new string[] {
                    ip,
                    ws.Name,
                    ws.Server,
                    ws.Comment,
                    alert
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Shortens a sheet name to 31 characters or fewer. With keepParentheses, a trailing
        /// "(...)" part is kept and the text before it is cut instead. Names under 32 characters
        /// are returned as they are.
        /// </summary>
        public static string GetValidWorksheetName(string wantedName, bool keepParentheses)
        {
            int maxLen = 32;

            string newName = wantedName;
            try
            {
                if (wantedName.Length < maxLen)
                    return wantedName;

                if (keepParentheses == false)
                    return wantedName.Substring(0, maxLen);

                // Without a "(", or when keepParentheses is false, the name is simply cut to its
                // first 32 characters.
                int paren1 = wantedName.IndexOf("(");
                if (paren1 == -1)
                {
                    return wantedName.Substring(0, maxLen);
                }

                string namePart = wantedName.Substring(0, paren1);
                string parenPart = wantedName.Substring(paren1);

                // The text before the parenthesis keeps 31 minus the parenthesis length
                // characters. For a 40-character name with a 10-character "(...)" part, 21
                // characters are kept and the result is 31 long.
                int len = maxLen - (parenPart.Length) - 1;
                // When the parenthesis part is longer than 31 characters, len is negative,
                // Substring throws, and the catch makes the method return the name unchanged.
                newName = namePart.Substring(0, len) + parenPart;
            }
            catch
            {
            }
            return newName;
        }

        /// <summary>
        /// Adds a standard Printers sheet with IP, name, print server, location and comment. The
        /// title goes through GetValidWorksheetName first, so a long domain name is cut while any
        /// parenthesised part stays whole.
        /// </summary>
        public static void Printers(Workbook book, string domainName, List<Printer> all)
        {
            string title = IL8NHelper._getstring(category, "S65", "Printers") + "-" + domainName;

            string validTitle = GetValidWorksheetName(title, true);

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(validTitle);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S169", "Printer Name"),
                    IL8NHelper._getstring(category, "S171", "Printer Server"),
                    IL8NHelper._getstring(category, "S172", "Location"),
                    IL8NHelper._getstring(category, "S173", "Comment")
            }, _formatHeader);

            int max = GetMaxRows(all.Count);
            for (int i = 0; i < max; i++)
            {
                Printer ws = (Printer)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                string ip = "";
                if (!String.IsNullOrEmpty(ws.Ip)) ip = ws.Ip;

                AddToSheet(ref sheet, row++, new string[] {
                    ip,
                    ws.Name,
                    ws.Server,
                    ws.Location,
                    ws.Comment
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Network Shares sheets in the same way as the web servers: one per non-empty
        /// domain, then "No Domain" last.
        /// </summary>
        public static void AddNetworkSharesSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<String, List<NetworkShares>> domains = data.GetAllNetworkShares();

            IDictionaryEnumerator enumerator = domains.GetEnumerator();

            List<NetworkShares> noneList = null;

            while (enumerator.MoveNext())
            {
                List<NetworkShares> servers = (List<NetworkShares>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    NetworkShares(book, domain, servers);
                }
            }

            if (noneList != null)
                NetworkShares(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList);
        }

        /// <summary>
        /// Adds one Network Shares sheet with the hosting computer and its shares, capped in
        /// summary mode. Column A is then aligned to the top so host names line up with the first
        /// line of long share lists.
        /// </summary>
        public static void NetworkShares(Workbook book, string domainName, List<NetworkShares> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S67", "Network Shares") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S174", "Hosted By"), IL8NHelper._getstring(category, "S175", "Share UNC") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            int rowsShown = 0;
            int i = 0;

            while (i < all.Count)
            {
                // rowsShown is counted before the check, so at most max entries are written.
                rowsShown++;
                if (rowsShown > max)
                    break;

                NetworkShares ent = (NetworkShares)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] {
                    ent.ComputerName,
                    ent.Shares
                  }, format);
                i++;
            }

            // row is one past the last written row, and the end of the range is exclusive, so rows
            // 1 to the last data row are aligned.
            SetCellVerticalAlignment(ref sheet, 1, row, 1, VerticalAlignment.Top);

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 40 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Listening Ports sheets from the model's per-domain scan records, in the same
        /// way as the web servers: one per non-empty domain, then "No Domain" last.
        /// </summary>
        public static void AddListeningPortsSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<string, List<ScanRecord>> domains = data.GetAllListeningPorts();

            IDictionaryEnumerator enumerator = domains.GetEnumerator();
            List<ScanRecord> noneList = null;

            while (enumerator.MoveNext())
            {
                List<ScanRecord> servers = (List<ScanRecord>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    ListeningPorts(book, domain, servers, data);
                }
            }

            if (noneList != null) ListeningPorts(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList, data);
        }

        /// <summary>
        /// Adds a Listening Ports sheet with one row per unique IP, sorted, and a fixed grid of 18
        /// port columns holding a check glyph where the port is up. Port columns that no record in
        /// all uses are hidden.
        /// </summary>
        public static void ListeningPorts(Workbook book, string domainName, List<ScanRecord> all, NetworkAssessmentModel data)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S114", "Listening Ports") + "-" + domainName);

            // Entry i of this array, header i of cols and the i-th Checkmark call below refer to
            // the same port. Entry i sits in sheet column i + 3, so all three must stay in the
            // same order.
            bool[] availableColumns = new bool[18];

            foreach (ScanRecord rec in all)
            {
                foreach (Port port in rec.Ports)
                {
                    // Every record is scanned, shown or not, so a column stays visible if any
                    // record in the group uses the port.
                    if (port.Number == "21") {
                        availableColumns[0] = true;
                    }
                    else if (port.Number == "22")
                    {
                        availableColumns[1] = true;
                    }
                    else if (port.Number == "23")
                    {
                        availableColumns[2] = true;
                    }
                    else if (port.Number == "25")
                    {
                        availableColumns[3] = true;
                    }
                    else if (port.Number == "53")
                    {
                        availableColumns[4] = true;
                    }
                    else if (port.Number == "67")
                    {
                        availableColumns[5] = true;
                    }
                    else if (port.Number == "80")
                    {
                        availableColumns[6] = true;
                    }
                    else if (port.Number == "110")
                    {
                        availableColumns[7] = true;
                    }
                    else if (port.Number == "115")
                    {
                        availableColumns[8] = true;
                    }
                    else if (port.Number == "143")
                    {
                        availableColumns[9] = true;
                    }
                    else if (port.Number == "443")
                    {
                        availableColumns[10] = true;
                    }
                    else if (port.Number == "1433")
                    {
                        availableColumns[11] = true;
                    }
                    else if (port.Number == "1521")
                    {
                        availableColumns[12] = true;
                    }
                    else if (port.Number == "3306")
                    {
                        availableColumns[13] = true;
                    }
                    else if (port.Number == "3389")
                    {
                        availableColumns[14] = true;
                    }
                    else if (port.Number == "8080")
                    {
                        availableColumns[15] = true;
                    }
                    else if (port.Number == "5900")
                    {
                        availableColumns[16] = true;
                    }
                    else if (port.Number == "39720")
                    {
                        availableColumns[17] = true;
                    }
                }
            }

            // start writing the sheet

            int row = 1;

            // Each header is a service name and "(port/TCP)" on two lines, split by \r\n and shown
            // through wrapped text.
            List<string> cols = new List<string>();

            cols.Add("FTP\r\n(21/TCP)");
            cols.Add("SSH\r\n(22/TCP)");
            cols.Add("Telnet\r\n(23/TCP)");
            cols.Add("SMTP\r\n(25/TCP)");
            cols.Add("DNS\r\n(53/TCP)");
            cols.Add("DHCP\r\n(67/TCP)");
            cols.Add("HTTP\r\n(80/TCP)");
            cols.Add("POP\r\n(110/TCP)");
            cols.Add("SFTP\r\n(115/TCP)");
            cols.Add("IMAP\r\n(143/TCP)");
            cols.Add("HTTPS\r\n(443/TCP)");
            cols.Add("SQLServer\r\n(1433/TCP)");
            cols.Add("Oracle\r\n(1521/TCP)");
            cols.Add("MySQL\r\n(3306/TCP)");
            cols.Add("RDP\r\n(3389/TCP)");
            cols.Add("RDP\r\n(8080/TCP)");
            cols.Add("VNC\r\n(5900/TCP)");
            cols.Add("LimeWire\r\n(39720/TCP)");

            // IP and name headers fill A1:B1. row is not incremented here because the port headers
            // share row 1.
            AddToSheet(ref sheet, row, new string[] {
                    IL8NHelper._getstring(category, "S98", "IP Address"),
                    IL8NHelper._getstring(category, "S91", "Computer Name")}, _formatHeader);

            // Port headers start at column C on row 1, centered. After this row moves on to 2.
            AddToSheet(ref sheet, row++, cols.ToArray(), _formatHeaderCenter, 3);

            int max = GetMaxRows(all.Count);

            int rowsShown = 0;

            // Records are keyed by a sortable form of their IP, so the loop below visits them in
            // address order. A later record with the same key is dropped.
            SortedDictionary<string, ScanRecord> keypair = new SortedDictionary<string, ScanRecord>();
            for (int i = 0; i < all.Count; i++)
            {
                ScanRecord rec = (ScanRecord)all[i];

                string newIp = NetworkAssessmentModel.MakeSortableIp(rec.Ip);
                if (!keypair.ContainsKey(newIp))
                    keypair.Add(newIp, rec);
            }

            IDictionaryEnumerator enumerator = keypair.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ScanRecord rec = (ScanRecord)enumerator.Value;

                string compName = "";
                Computer comp = data.GetComputerByIp(rec.Ip);
                if (comp != null) compName = comp.Name;

                rowsShown++;
                // The cap counts rows in sorted order, so summary mode shows the two lowest
                // addresses.
                if (rowsShown > max)
                    break;

                CellFormat format = _formatLeft;
                // Odd sheet rows are striped. The Checkmark calls pass modVal 1, so the glyph
                // cells stripe on the same rows.
                if (row % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row, new string[] {
                        rec.Ip,
                        compName
                        }, format);

                int col = 3;

                // FTP, Telnet, VNC and LimeWire glyphs are drawn in red; the other ports use
                // black.
                Checkmark(ref sheet, col++, row, rec.IsPortUp("21"), true, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("22"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("23"), true, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("25"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("53"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("67"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("80"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("110"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("115"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("143"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("443"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("1433"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("1521"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("3306"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("3389"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("8080"), false, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("5900"), true, 1);
                Checkmark(ref sheet, col++, row, rec.IsPortUp("39720"), true, 1);

                row++;
            }

            SetColumnWidths(ref sheet, 1, 2, 30);
            // Columns 3 to 20 hold the 18 ports, each at width 15.
            SetColumnWidths(ref sheet, 3, 20, 15);

            for (int i = 0; i < availableColumns.Length; i++)
            {
                // A hidden entry is added for each unused port column, again at width 15.
                if (!availableColumns[i])
                    SetColumnHidden(ref sheet, i + 3, true, 15);
            }

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Windows Services sheet for one domain, with one row per service of each listed
        /// computer. Services whose start mode is "Disabled" are shown in gray.
        /// </summary>
        public static void WindowsServices(Workbook book, Domain domain)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S189", "Windows Services") + "-" + domain.shortName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S91", "Computer Name"),
                    IL8NHelper._getstring(category, "S190", "Service Name"),
                    IL8NHelper._getstring(category, "S77", "Display Name"),
                    IL8NHelper._getstring(category, "S191", "Startup Type"),
                    IL8NHelper._getstring(category, "S192", "Start Name")}, _formatHeader);

            // The summary cap limits the number of computers, not services, so each listed
            // computer still shows all of its services.
            int max = GetMaxRows(domain.Computers.Count);

            int rowsShown = 0;

            for (int i = 0; i < max; i++)
            {
                Computer comp = (Computer)domain.Computers[i];

                foreach (WindowsService credr in comp.WindowsServices)
                {
                    CellFormat format = _formatLeft;
                    // Striping runs over all service rows of the sheet and does not restart per
                    // computer.
                    if (rowsShown++ % 2 == 1)
                    {
                        format = _formatAlt;

                        // Only the exact text "Disabled" fades the row.
                        if (credr.StartMode == "Disabled")
                            format = _formatAltFade;
                    }
                    else
                    {
                        if (credr.StartMode == "Disabled")
                            format = _formatFade;
                    }

                    AddToSheet(ref sheet, row++, new string[] {
                        comp.Name,
                        credr.Name,
                        credr.DisplayName,
                        credr.StartMode,
                        credr.StartName
                    }, new CellFormat[] { format, format, format, format, format });
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Major Apps sheets: for each domain key, the applications are split by OS type
        /// into separate sheets. Null or empty domain keys are skipped, and any failure is written
        /// to the console and ends the section.
        /// </summary>
        public static void AddMajorAppsSection2(Workbook book, NetworkAssessmentModel data)
        {
            try
            {
                Dictionary<string, List<Application>> apps = data.GetAllMajorApps2();

                if (apps.Count < 1)
                    return;

                IDictionaryEnumerator enumerator = apps.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    List<Application> appsForDomain = (List<Application>)enumerator.Value;

                    string domain = (string)enumerator.Key;

                    if (string.IsNullOrEmpty(domain))
                        continue;

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    MajorApplicationsForDomain(book, domain, appsForDomain);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Splits one domain's applications by OsType, keeping the order in which each type first
        /// appears, and adds one sheet per type.
        /// </summary>
        public static void MajorApplicationsForDomain(Workbook book, string domainName, List<Application> appsForDomain)
        {
            // Get a type of OS
            List<string> osTypes = new List<string>();

            foreach (Application app in appsForDomain)
            {
                if (!(osTypes.Contains(app.OsType)))
                    osTypes.Add(app.OsType);
            }

            // Add a worksheet for a specific domain and os
            foreach (string osType in osTypes)
            {

                List<Application> appsForOs = new List<Application>();

                foreach (Application app in appsForDomain)
                {
                    if (osType == app.OsType)
                        appsForOs.Add(app);
                }

                // The check guards the call, although every type in osTypes came from at least one
                // application.
                if (appsForOs.Count > 0)
                {
                    MajorApplicationsForOS(book, domainName, appsForOs, osType);
                }
            }
        }

        /// <summary>
        /// Adds a Major Apps sheet for one domain and OS type with name, version, install count and
        /// up to three computer names. Rows are capped in summary mode.
        /// </summary>
        public static void MajorApplicationsForOS(Workbook book, string domainName, List<Application> appsForOs, string osType)
        {
            // Both the domain name and the OS type are in the title, so long combinations rely on
            // CreateWorksheet to shorten them.
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S193", "Major Apps") + "-" + domainName + "-" + osType);

            int row = 1;

            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S177", "Application Name"),
                    IL8NHelper._getstring(category, "S161", "Version"),
                    "# " + IL8NHelper._getstring(category, "S90", "Computers"),
                    IL8NHelper._getstring(category, "S90", "Computers") }, _formatHeader);

            int rowsShown = 0;
            int max = GetMaxRows(appsForOs.Count);

            foreach (Application app in appsForOs)
            {
                rowsShown++;
                if (rowsShown > max)
                    break;

                CellFormat format = _formatLeft;
                CellFormat format2 = _formatRight;
                CellFormat format3 = _formatRight;
                CellFormat format4 = _formatLeft;

                // rowsShown is 1 for the first row, so the first row is white and the second
                // striped.
                if (rowsShown % 2 == 0)
                {
                    format = _formatAlt;
                    format2 = _formatAltRight;
                    format3 = _formatAltRight;
                    format4 = _formatAlt;
                }

                string comps = "";
                // With more than three installations, only the first three names are shown,
                // followed by ", ...". A count of 5 with names a to e gives "a, b, c, ...".
                if (app.count > 3)
                {
                    comps = (string)app.computerList[0];
                    for (int x = 1; x < 3; x++)
                        comps = comps + ", " + app.computerList[x];

                    comps = comps + ", ...";
                }
                else comps = string.Join(", ", app.computerList.ToArray());

                AddToSheet(ref sheet, row++, new string[] {
                  app.Name,
                  app.Version,
                  app.count.ToString(),
                  comps }, new CellFormat[] { format, format2, format3, format4 }
                );
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 60, 20, 20, 60 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Vulnerability Summary sheet from OpenVas scans, with one row per scan: IP (plus
        /// host name), risk, high, medium and low counts, and the names of ports with a rated
        /// threat. It returns without a sheet when there are no scans.
        /// </summary>
        public static void VulnerabilitySummary(Workbook book, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            if (scans == null || scans.Length < 1)
                return;

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S144", "Vulnerability Summary"));

            int row = 0;
            int count = 1;
            AddToSheet(ref sheet, count++, new string[] {
                    IL8NHelper._getstring(category, "S145", "External IP Address"),
                    IL8NHelper._getstring(category, "S146", "Risk"),
                    IL8NHelper._getstring(category, "S194", "High Risk"),
                    IL8NHelper._getstring(category, "S195", "Medium Risk"),
                    IL8NHelper._getstring(category, "S150", "Low"),
                    IL8NHelper._getstring(category, "S149", "Port and Protocol")}, _formatHeader);

            foreach (OpenVas5Scan scan in scans)
            {
                try
                {
                    string risk = IL8NHelper._getstring(category, "S150", "Low");
                    int issueCount = scan.resultHigh;
                    int warnCount = scan.resultMedium;
                    int lowCount = scan.resultLow;
                    string ports = "";

                    CellFormat fmt1 = _formatLeft;
                    CellFormat fmt2 = _formatLeft;

                    // Any high result makes the risk High, otherwise any medium result makes it
                    // Medium, otherwise it stays Low, using the same colours as the
                    // VulnerabilityScan overload.
                    if (issueCount > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S151", "High");
                        fmt1 = _formatLeftRedBold;
                    }
                    else if (warnCount > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S152", "Medium");
                        fmt1 = _formatLeftRed;
                    }

                    bool first = true;
                    foreach (OpenVas5Port port in scan.portList)
                    {
                        // Only ports whose threat is high, medium or low (any case) are listed,
                        // joined with ", " in list order.
                        if (port.threat.ToLower() == "high" || port.threat.ToLower() == "medium" || port.threat.ToLower() == "low")
                        {
                            if (!first)
                                ports += ", ";
                            first = false;
                            ports += port.name;
                        }
                    }

                    // When a host name is known it is appended in parentheses after the IP.
                    string ipExt = scan.ip;
                    if (!string.IsNullOrEmpty(scan.hostname))
                        ipExt = ipExt + " (" + scan.hostname + ")";

                    // The first scan row is white and the second striped, as in the other summary
                    // overload.
                    if (row++ % 2 == 1)
                    {
                        fmt2 = _formatAlt;

                        if (risk == "High")
                            fmt1 = _formatAltRedBold;
                        else if (risk == "Medium")
                            fmt1 = _formatAltRed;
                        else
                            fmt1 = _formatAlt;
                    }

                    AddToSheet(ref sheet, count++, new string[] {
                        ipExt,
                        risk,
                        issueCount.ToString(),
                        warnCount.ToString(),
                        lowCount.ToString(),
                        ports }, new CellFormat[] { fmt2, fmt1, fmt2, fmt2, fmt2, fmt2 });
                }
                catch
                {
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6}, new int[] { 60, 20, 20, 20, 20, 60 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds the Vulnerability Details sheet from OpenVas scans. The block layout matches the
        /// VulnerabilityScan overload, with Threat, Port and Description columns, and a scan that
        /// throws is skipped.
        /// </summary>
        public static void VulnerabilityDetails(Workbook book, NetworkAssessmentModel data, OpenVas5Scan[] scans)
        {
            if (scans == null || scans.Length < 1)
                return;

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S153", "Vulnerability Details"));
            int count = 1;

            foreach (OpenVas5Scan scan in scans)
            {
                int row = 0;

                if (count != 1)
                    count += 2;
                try
                {

                    MergedCell cell1 = new MergedCell("A" + count + ":" + "C" + count);
                    sheet.MergedCells.Add(cell1);

                    AddToSheet(ref sheet, count++, new string[] {
                            IL8NHelper._getstring(category, "S154", "Security Issues and Fixes") + ": " + scan.ip,
                            "",
                            ""}, new CellFormat[] { _formatHeaderVuln, _formatHeaderVuln, _formatHeaderVuln });

                    AddToSheet(ref sheet, count++, new string[] {
                            IL8NHelper._getstring(category, "S196", "Threat"),
                            IL8NHelper._getstring(category, "S156", "Port"),
                            IL8NHelper._getstring(category, "S8", "Description")}, _formatHeader);

                    foreach (OpenVas5Result iaf in scan.resultList)
                    {
                        CellFormat fmt1 = _formatLeft;
                        CellFormat fmt2 = _formatLeft;

                        if (row % 2 == 1)
                        {
                            fmt1 = _formatAlt;
                            fmt2 = _formatAlt;
                        }

                        // Only the threat cell shows severity: red bold for high, red for medium.
                        // Any other threat keeps the stripe.
                        if (iaf.threat.ToLower() == "high")
                        {
                            if (row % 2 == 1)
                                fmt2 = _formatAltRedBold;
                            else
                                fmt2 = _formatLeftRedBold;
                        }
                        else if (iaf.threat.ToLower() == "medium")
                        {
                            if (row % 2 == 1)
                                fmt2 = _formatAltRed;
                            else
                                fmt2 = _formatLeftRed;
                        }

                        AddToSheet(ref sheet, count++, new string[] {
                                    iaf.threat,
                                    iaf.port,
                                    iaf.description
                                    }, new CellFormat[] { fmt2, fmt1, fmt1 });
                        row++;
                    }
                }
                catch
                {
                }
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 20, 20, 100 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the Security and Backup sheets. Computers from each domain are appended to a
        /// list, and a sheet is written whenever the list is non-empty. After that, non-AD scan
        /// records that carry a Windows computer with a registry OS version make up a "No Domain"
        /// sheet.
        /// </summary>
        public static void AddEndpointSecurityAndBackupSection(Workbook book, NetworkAssessmentModel data)
        {
            List<Computer> all = new List<Computer>();

            foreach (Domain domain in data.Domains)
            {
                foreach (Computer c in domain.Computers)
                    all.Add(c);

                if (all.Count > 0)
                    AddEndpointSecurityAndBackup(book, domain.shortName, all);
            }

            all.Clear();

            for (int i = 0; i < data.ScanRecords.Count; i++)
            {
                ScanRecord sr = (ScanRecord)data.ScanRecords[i];

                // Records without Windows computer data, and those marked NonAd "False", are left
                // out.
                if (sr.WindowsComputer == null || sr.NonAd == "False")
                    continue;

                // A Windows computer without an OS version read from the registry is not listed.
                if (string.IsNullOrEmpty(sr.WindowsComputer.OsVersionFromRegistry))
                    continue;

                all.Add(sr.WindowsComputer);
            }

            if (all.Count > 0)
                AddEndpointSecurityAndBackup(book, IL8NHelper._getstring(category, "S158", "No Domain"), all);
        }

        /// <summary>
        /// Adds a Security and Backup sheet: a two-row grouped header, then for each computer a
        /// block of rows listing its antivirus, antispyware, firewall and backup products side by
        /// side. Groups shorter than the longest list are merged down the block, and medium right
        /// borders end each group.
        /// </summary>
        public static void AddEndpointSecurityAndBackup(Workbook book, string domainName, List<Computer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S197", "Security and Backup") + "-" + domainName);
            int row = 1;

            // Group boundaries fall after columns A, D, G and I. Those header cells get the medium
            // right border, and column K, the last, gets it from the Thick glyph format in the
            // data rows.
            CellFormat[] frmt = new CellFormat[11];
            for (int i = 0; i < 11; i++) frmt[i] = _formatHeader;
            frmt[0] = _formatHeaderThick;
            frmt[3] = _formatHeaderThick;
            frmt[6] = _formatHeaderThick;
            frmt[8] = _formatHeaderThick;

            // Group titles sit in the first cell of each group, and the blank cells after them are
            // merged with them further down.
            AddToSheet(ref sheet, row++, new string[] {
                        IL8NHelper._getstring(category, "S91", "Computer Name"),
                        IL8NHelper._getstring(category, "S180", "Antivirus"),
                        "",
                        "",
                        IL8NHelper._getstring(category, "S181", "Antispyware"),
                        "",
                        "",
                        IL8NHelper._getstring(category, "S198", "Firewall"),
                        "",
                        IL8NHelper._getstring(category, "S199", "Backup"),
                        ""
                    }, frmt);

            // The sub-header row names each group's fields, using the same thick boundaries.
            for (int i = 0; i < 11; i++) frmt[i] = _formatHeaderSub;
            frmt[0] = _formatHeaderSubThick;
            frmt[3] = _formatHeaderSubThick;
            frmt[6] = _formatHeaderSubThick;
            frmt[8] = _formatHeaderSubThick;

            AddToSheet(ref sheet, row++, new string[] {
                        "",
                        IL8NHelper._getstring(category, "S183", "Name"),
                        IL8NHelper._getstring(category, "S200", "On"),
                        IL8NHelper._getstring(category, "S201", "Current"),
                        IL8NHelper._getstring(category, "S183", "Name"),
                        IL8NHelper._getstring(category, "S200", "On"),
                        IL8NHelper._getstring(category, "S201", "Current"),
                        IL8NHelper._getstring(category, "S183", "Name"),
                        IL8NHelper._getstring(category, "S200", "On"),
                        IL8NHelper._getstring(category, "S183", "Name"),
                        IL8NHelper._getstring(category, "S200", "On")
                    }, frmt);

            // rowShown starts at 1 and goes up once per computer, so the first computer is striped
            // by parity 2 (white), the next by 3 (striped). A whole block shares one stripe.
            int rowShown = 1;

            foreach (Computer comp in all)
            {
                Color foregroundColor = Color.Black;
                Color backgroundColor = Color.White;

                CellFormat format = _formatLeft;

                CellFormat format3 = _formatCenter;

                List<SecurityCenter> s_av_list = new List<SecurityCenter>();
                List<SecurityCenter> s_spy_list = new List<SecurityCenter>();
                List<SecurityCenter> s_fw_list = new List<SecurityCenter>();
                List<SecurityCenter> s_bup_list = new List<SecurityCenter>();

                // The helper sorts the computer's Security Center entries into the four lists
                // passed by reference.
                NetworkAssessmentModel.GetEndpointSoftware(comp, ref s_av_list, ref s_spy_list, ref s_fw_list, ref s_bup_list);

                // The block is as tall as the longest of the four lists, and at least one row, so
                // computers with no products still get a row.
                int rowcnt = Math.Max(s_spy_list.Count, s_av_list.Count);
                rowcnt = Math.Max(rowcnt, s_fw_list.Count);
                rowcnt = Math.Max(rowcnt, s_bup_list.Count);
                rowcnt = Math.Max(rowcnt, 1);

                if (rowcnt > 0)
                    rowShown++;

                // "None" is shown only for computers where WMI worked. Otherwise missing products
                // leave the cell blank, since absence then cannot be told apart from failed
                // collection.
                string none = string.Empty;
                if (comp.WmiWorks)
                {
                    none = IL8NHelper._getstring(category, "S202", "None");
                }

                // Every merge for this computer starts at its first row.
                int mergeRowStart = row;
                for (int i = 0; i < rowcnt; i++)
                {
                    string[] columns = new string[11];
                    CellFormat[] formats = new CellFormat[11];
                    for (int j = 0; j < columns.Length; j++)
                    {
                        columns[j] = "";
                        formats[j] = _formatLeft;
                    }

                    SecurityCenter av = null;
                    SecurityCenter spy = null;
                    SecurityCenter fw = null;
                    SecurityCenter bup = null;

                    // Indexing past the end of a shorter list throws. The empty catch leaves the
                    // entry null, which the branches below treat as no product on this row.
                    try { av = (SecurityCenter)s_av_list[i]; }
                    catch { }

                    try { spy = (SecurityCenter)s_spy_list[i]; }
                    catch { }

                    try { fw = (SecurityCenter)s_fw_list[i]; }
                    catch { }

                    try { bup = (SecurityCenter)s_bup_list[i]; }
                    catch { }

                    // The name goes on the first row only. On the last row of a taller block,
                    // column A is merged over the whole block so the name spans it.
                    if (i == 0)
                    {
                        columns[0] = comp.Name;
                    }
                    else
                    {
                        columns[0] = "";
                        if (i == (rowcnt - 1))
                        {
                            MergedCell cell1 = new MergedCell("A" + mergeRowStart + ":" + "A" + row);
                            sheet.MergedCells.Add(cell1);
                        }
                    }

                    if (rowShown % 2 == 1) formats[0] = _formatAlt;

                    // On the first row a missing antivirus shows the "None" text. On the last row
                    // of a taller block, B to D are merged from the block's first row, so the top
                    // row's values span the block.
                    if (av == null)
                    {
                        if (i == 0)
                        {
                            columns[1] = none;
                            columns[2] = "";
                            columns[3] = "";
                        }
                        else
                        {
                            columns[1] = "";
                            columns[2] = "";
                            columns[3] = "";

                            if (i == (rowcnt - 1))
                            {
                                MergedCell cell1 = new MergedCell("B" + mergeRowStart + ":" + "B" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("C" + mergeRowStart + ":" + "C" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("D" + mergeRowStart + ":" + "D" + row);
                                sheet.MergedCells.Add(cell1);
                            }
                        }
                    }
                    else
                    {
                        columns[1] = av.Name;
                        columns[2] = av.IsEnabled;
                        columns[3] = av.UpToDate;
                    }

                    // The name cell turns red only when it holds exactly "None".
                    if (columns[1] == "None")
                    {
                        if (rowShown % 2 == 1) formats[1] = _formatAltRed; else formats[1] = _formatLeftRed;
                    }
                    else
                    {
                        if (rowShown % 2 == 1) formats[1] = _formatAlt;
                    }

                    // The enabled and up-to-date cells become glyphs. The up-to-date cell uses the
                    // thick version to close the antivirus group.
                    formats[2] = SetYesNoNaFormat(ref columns[2], rowShown, false);
                    formats[3] = SetYesNoNaFormat(ref columns[3], rowShown, true);

                    if (spy == null)
                    {
                        if (i == 0)
                        {
                            columns[4] = none;
                            columns[5] = "";
                            columns[6] = "";
                        }
                        else
                        {
                            columns[4] = "";
                            columns[5] = "";
                            columns[6] = "";

                            if (i == (rowcnt - 1))
                            {
                                MergedCell cell1 = new MergedCell("E" + mergeRowStart + ":" + "E" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("F" + mergeRowStart + ":" + "F" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("G" + mergeRowStart + ":" + "G" + row);
                                sheet.MergedCells.Add(cell1);
                            }
                        }
                    }
                    else
                    {
                        columns[4] = spy.Name;
                        columns[5] = spy.IsEnabled;
                        columns[6] = spy.UpToDate;
                    }

                    if (columns[4] == "None")
                    {
                        if (rowShown % 2 == 1) formats[4] = _formatAltRed; else formats[4] = _formatLeftRed;
                    }
                    else
                    {
                        if (rowShown % 2 == 1) formats[4] = _formatAlt;
                    }

                    formats[5] = SetYesNoNaFormat(ref columns[5], rowShown, false);
                    formats[6] = SetYesNoNaFormat(ref columns[6], rowShown, true);

                    if (fw == null)
                    {
                        if (i == 0)
                        {
                            columns[7] = none;
                            columns[8] = "";
                        }
                        else
                        {
                            columns[7] = "";
                            columns[8] = "";

                            if (i == (rowcnt - 1))
                            {
                                MergedCell cell1 = new MergedCell("H" + mergeRowStart + ":" + "H" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("I" + mergeRowStart + ":" + "I" + row);
                                sheet.MergedCells.Add(cell1);
                            }
                        }
                    }
                    else
                    {
                        columns[7] = fw.Name;
                        columns[8] = fw.IsEnabled;
                    }

                    if (columns[7] == "None")
                    {
                        if (rowShown % 2 == 1) formats[7] = _formatAltRed; else formats[7] = _formatLeftRed;
                    }
                    else
                    {
                        if (rowShown % 2 == 1) formats[7] = _formatAlt;
                    }

                    // The firewall group has only an enabled column, so that column carries the
                    // thick boundary.
                    formats[8] = SetYesNoNaFormat(ref columns[8], rowShown, true);

                    if (bup == null)
                    {
                        if (i == 0)
                        {
                            columns[9] = none;
                            columns[10] = "";
                        }
                        else
                        {
                            columns[9] = "";
                            columns[10] = "";

                            if (i == (rowcnt - 1))
                            {
                                MergedCell cell1 = new MergedCell("J" + mergeRowStart + ":" + "J" + row);
                                sheet.MergedCells.Add(cell1);
                                cell1 = new MergedCell("K" + mergeRowStart + ":" + "K" + row);
                                sheet.MergedCells.Add(cell1);
                            }
                        }
                    }
                    else
                    {
                        columns[9] = bup.Name;
                        columns[10] = bup.IsEnabled;
                    }

                    if (columns[9] == "None")
                    {
                        if (rowShown % 2 == 1) formats[9] = _formatAltRed; else formats[9] = _formatLeftRed;
                    }
                    else
                    {
                        if (rowShown % 2 == 1) formats[9] = _formatAlt;
                    }

                    formats[10] = SetYesNoNaFormat(ref columns[10], rowShown, true);

                    // The name column is reset to the thick version here, which replaces the
                    // stripe chosen for it earlier.
                    if (rowShown % 2 == 1)
                    {
                        formats[0] = _formatAltThick;
                    }
                    else
                    {
                        formats[0] = _formatLeftThick;
                    }

                    AddToSheet(ref sheet, row++, columns, formats);
                }
            }

            // Header merges: each group title spans its columns, and A1:A2 joins the two header
            // rows for the name column.
            MergedCell cell = new MergedCell("B1:D1");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("E1:G1");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("H1:I1");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("J1:K1");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(cell);

            // Name columns are set to width 30 and the glyph columns to 12.
            SetColumnWidths(ref sheet, new int[] { 1,   2, 3, 4,  5, 6, 7,   8, 9, 10, 11 },
                                       new int[] { 30, 30, 12, 12, 30, 12, 12, 30, 12, 30, 12 });
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the DHCP Servers sheets with the same domain matching and Processed-flag leftover
        /// handling as AddSqlServersSection, ending with a "No Domain" sheet for unmatched servers.
        /// </summary>
        public static void AddDhcpServersSection(Workbook book, NetworkAssessmentModel data)
        {
            List<Dhcp> all = new List<Dhcp>();

            foreach (Domain domain in data.Domains)
            {
                foreach (Dhcp one in data.DhcpServers)
                {
                    Computer ent = domain.GetComputerByHostname(one.Name);
                    if (ent == null)
                        continue;

                    one.Processed = true;
                    all.Add(one);
                }

                if (all.Count > 0)
                {
                    DhcpServers(book, domain.shortName, all);
                }
            }

            all.Clear();
            foreach (Dhcp one in data.DhcpServers)
                if (one.Processed == false)
                    all.Add(one);

            if (all.Count > 0)
            {
                DhcpServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), all);
            }
        }

        /// <summary>
        /// Adds one DHCP Servers sheet with IP, name and the server's recent event-log errors, one
        /// event per line. Every entry in all is listed.
        /// </summary>
        public static void DhcpServers(Workbook book, string domainName, List<Dhcp> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet("DHCP " + IL8NHelper._getstring(category, "S203", "Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S92", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S204", "Server Name"),
                    IL8NHelper._getstring(category, "S205", "Errors (last 24 hours)") }, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < all.Count; i++)
            {
                Dhcp ent = (Dhcp)all[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                string eventStr = "";

                foreach (Event evt in ent.EventlogEntries)
                {
                    // Each event line is built as date, time, event id and message separated by
                    // spaces. Repeated spaces are then squeezed and tabs removed.
                    string evtStr = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                    evtStr = CleanUpString(evtStr);
                    evtStr = evtStr.Replace("\t", string.Empty);
                    if (eventStr == "")
                        eventStr = evtStr;
                    else
                        eventStr = eventStr + Environment.NewLine + evtStr;
                }

                if (ent.EventlogEntries.Count < 1)
                    eventStr = IL8NHelper._getstring(category, "S206", "<none>");

                AddToSheet(ref sheet, row++, new string[] {
                    ent.Ip,
                    ent.Name,
                    eventStr
                  }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 150 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Squeezes runs of two or more spaces to one space. It then turns any run of two or more
        /// carriage-return or line-feed characters into one Environment.NewLine, so "a\r\n\r\nb"
        /// becomes "a", a newline and "b", and a single "\r\n" also becomes Environment.NewLine. If
        /// either step throws, the input is returned unchanged.
        /// </summary>
        public static string CleanUpString(string inStr)
        {
            string outStr = "";
            try
            {
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[ ]{2,}", System.Text.RegularExpressions.RegexOptions.None);
                outStr = r.Replace(inStr, " ");

                outStr = System.Text.RegularExpressions.Regex.Replace(outStr, @"([\r\n|\n]{2,})", Environment.NewLine);
            }
            catch
            {
                outStr = inStr;
            }
            return outStr;
        }

        /// <summary>
        /// Flag names for a share access mask. SharedPrinters formats a parsed mask with this enum
        /// to get the list of named rights it contains.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,
            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000,
        }

        /// <summary>
        /// ACE type values. SharedPrinters compares Trustee.AceType with the string "0", which is
        /// AccessAllowed's value here.
        /// </summary>
        [Flags]
        private enum AceType
        {
            AccessAllowed = 0x00,
            AccessDenied = 0x01,
            Audit = 0x02,
        }

        /// <summary>
        /// ACE inheritance flags, each on a single distinct bit.
        /// </summary>
        [Flags]
        private enum AceFlags
        {
            ObjectInheritAce = 0x01,
            ContainerInheritAce = 0x02,
            NoPropagateInheritAce = 0x04,
            InheritOnlyAce = 0x08,
            InheritedAce = 0x10,
        }

        /// <summary>
        /// Builds the Hyper-V Servers sheets from the model's per-domain host lists, in the same
        /// way as the web servers: one per non-empty domain, then "No Domain" last.
        /// </summary>
        public static void AddHyperVServersSection(Workbook book, NetworkAssessmentModel data)
        {
            Dictionary<string, List<Computer>> all = data.GetAllHyperVServers();

            IDictionaryEnumerator enumerator = all.GetEnumerator();

            List<Computer> noneList = null;

            while (enumerator.MoveNext())
            {
                List<Computer> servers = (List<Computer>)enumerator.Value;
                if (servers.Count > 0)
                {
                    string domain = (string)enumerator.Key;
                    if (string.IsNullOrEmpty(domain))
                    {
                        noneList = servers;
                        continue;
                    }

                    if (domain.IndexOf(".") > -1) domain = Utility.GetStringBefore(domain, ".");  // allows output of shorter domain name for worksheet name

                    HyperVServers(book, domain, servers);
                }
            }

            if (noneList != null)
                HyperVServers(book, IL8NHelper._getstring(category, "S158", "No Domain"), noneList);
        }

        /// <summary>
        /// Adds a Hyper-V Servers sheet with one row per guest. The host name appears once and is
        /// merged down that host's rows, and the guest columns show name, state, OS and notes under
        /// a two-row header.
        /// </summary>
        public static void HyperVServers(Workbook book, string domainName, List<Computer> all)
        {
            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S207", "Hyper-V Servers") + "-" + domainName);

            int row = 1;
            AddToSheet(ref sheet, row++, new string[] {
                    IL8NHelper._getstring(category, "S208", "Host"),
                    IL8NHelper._getstring(category, "S209", "Hyper-V Guest Information") }, _formatHeader);

            AddToSheet(ref sheet, row++, new string[] {
                    "",
                    IL8NHelper._getstring(category, "S183", "Name"),
                    IL8NHelper._getstring(category, "S210", "State"),
                    IL8NHelper._getstring(category, "S94", "Operating System"),
                    IL8NHelper._getstring(category, "S211", "Notes")}, _formatHeader);

            // A1:A2 joins the two header rows for the host column, and B1:E1 lets the guest
            // heading span the four guest columns.
            MergedCell cell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("B1:E1");
            sheet.MergedCells.Add(cell);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < max; i++)
            {
                Computer comp = (Computer)all[i];
                HyperVHost host = comp.hyperVHost;

                // A host with no guests writes no rows at all.
                int guests = host.guestList.Count;
                int hstart = row;
                for (int j = 0; j < guests; j++)
                {
                    HyperVGuest guest = host.guestList[j];

                    CellFormat format = _formatLeft;
                    // Striping follows the host index, so all of a host's guest rows share one
                    // fill.
                    if (i % 2 == 1) format = _formatAlt;

                    string stateString = NetworkAssessmentModel.HyperVGetStateString(guest.enabledState);

                    string CompName = "";
                    if (j == 0) CompName = host.hostName;

                    // The merge is created on the last guest, before row moves on, so it includes
                    // that row: three guests starting at row 3 give A3:A5.
                    if (j == (guests - 1))
                    {
                        cell = new MergedCell("A" + hstart + ":" + "A" + row);
                        sheet.MergedCells.Add(cell);
                    }

                    AddToSheet(ref sheet, row++, new string[] {
                        CompName,
                        guest.elementName,
                        stateString,
                        guest.guestOperatingSystem,
                        guest.notes
                      }, format);
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 25, 25, 15, 40, 70 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Adds a shared-printer permissions sheet. Each share has one row per trustee, showing
        /// whether the trustee's mask grants Full Control, Change and Read, drawn as yes, no or n/a
        /// glyphs. Shares without trustees get a single row with blanks.
        /// </summary>
        public static void SharedPrinters(Workbook book, string domainName, List<Share> all)
        {
            string title = IL8NHelper._getstring(category, "S65", "Printers") + "-" + domainName;

            string validTitle = GetValidWorksheetName(title, true);

            Independentsoft.Office.Spreadsheet.Worksheet sheet = CreateWorksheet(validTitle);

            int row = 1;

            // The two-row header: "Share Permissions" spans C to E above its three sub-columns,
            // and A and B each span both header rows.
            MergedCell cell = new MergedCell("C1:E1");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("A1:A2");
            sheet.MergedCells.Add(cell);

            cell = new MergedCell("B1:B2");
            sheet.MergedCells.Add(cell);

            AddToSheet(ref sheet, row++, new string[] {
                        IL8NHelper._getstring(category, "S212", "Shared Printer"),
                        IL8NHelper._getstring(category, "S213", "User/Group"),
                        IL8NHelper._getstring(category, "S214", "Share Permissions")}, _formatHeader);

            AddToSheet(ref sheet, row++, new string[] {
                        "",
                        "",
                        IL8NHelper._getstring(category, "S215", "Full Control"),
                        IL8NHelper._getstring(category, "S216", "Change"),
                        IL8NHelper._getstring(category, "S217", "Read")}, _formatHeader);

            int max = GetMaxRows(all.Count);

            for (int i = 0; i < max; i++)
            {
                Share ws = (Share)all[i];

                CellFormat format = _formatLeft;

                string value = ws.Name;
                // The path, when present, is shown under the name on the row written for a share
                // without trustees.
                if (ws.Path != "")
                    value = value + Environment.NewLine + "(" + ws.Path + ")";

                if (i % 2 == 1) format = _formatAlt;

                if (ws.TrusteeList.Count == 0)
                {
                    AddToSheet(ref sheet, row++, new string[] {
                                value,
                                "",
                                "",
                                "",
                                "",
                              }, format);
                }
                else
                {
                    // Column A is merged over the share's trustee rows: three trustees starting at
                    // row 5 give A5:A7.
                    string cellRef = "A" + row + ":" + "A" + (row + (ws.TrusteeList.Count - 1));
                    cell = new MergedCell(cellRef);
                    sheet.MergedCells.Add(cell);

                    for (int j = 0; j < ws.TrusteeList.Count; j++)
                    {
                        Trustee trus = (Trustee)ws.TrusteeList[j];

                        // An access mask that does not parse leaves amask at 0.
                        UInt32 amask = 0; UInt32.TryParse(trus.AccessMask, out amask);

                        // With the "g" format a [Flags] value becomes its member names joined by
                        // ", ", for example "FileReadData, FileWriteData". The value 0, or a mask
                        // with bits no member covers, comes back as a number string, which gives a
                        // single part.
                        string mstring = Enum.Format(typeof(ReportExcel.Mask), amask, "g");
                        string[] parts = mstring.Replace(" ", string.Empty).Split(',');

                        List<string> perms = new List<string>(parts);

                        string[] columns = new string[5];
                        CellFormat[] formats = new CellFormat[5];
                        for (int x = 0; x < 5; x++)
                        {
                            columns[x] = "";
                            formats[x] = format;
                        }

                        if (j == 0)
                            columns[0] = ws.Name;

                        columns[1] = trus.Name;

                        // Exactly fourteen names counts as Full Control. The mask 0x001F01FF, the
                        // sum of the first fourteen members, produces that.
                        if (perms.Count == 14) // if all permissions are set then it's a Full Control
                        {
                            // For each right it holds, the cell reads the localized "true" when
                            // the ACE type is "0" and "false" for any other type. A right it does
                            // not hold reads "n/a".
                            if (trus.AceType == "0")
                                columns[2] = IL8NHelper._getstring(category, "S218", "true");
                            else
                                columns[2] = IL8NHelper._getstring(category, "S219", "false");
                        }
                        else
                            columns[2] = IL8NHelper._getstring(category, "S220", "n/a");

                        // Change is judged by the presence of FileWriteData, and Read below by
                        // FileReadData.
                        if (perms.Contains("FileWriteData"))
                        {
                            if (trus.AceType == "0")
                                columns[3] = IL8NHelper._getstring(category, "S218", "true");
                            else
                                columns[3] = IL8NHelper._getstring(category, "S219", "false");
                        }
                        else
                            columns[3] = IL8NHelper._getstring(category, "S220", "n/a");

                        if (perms.Contains("FileReadData"))
                        {
                            if (trus.AceType == "0")
                                columns[4] = IL8NHelper._getstring(category, "S218", "true");
                            else
                                columns[4] = IL8NHelper._getstring(category, "S219", "false");
                        }
                        else
                            columns[4] = IL8NHelper._getstring(category, "S220", "n/a");

                        // Striping here follows the share index i, so all of a share's trustee
                        // rows share one fill.
                        formats[2] = SetYesNoNaFormat(ref columns[2], i, false);
                        formats[3] = SetYesNoNaFormat(ref columns[3], i, false);
                        formats[4] = SetYesNoNaFormat(ref columns[4], i, false);

                        AddToSheet(ref sheet, row++, columns, formats);
                    }
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 60, 60, 15, 15, 15 });

            book.Sheets.Add(sheet);
        }
    }
}
