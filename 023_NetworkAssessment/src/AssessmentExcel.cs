/*
 * Builds a multi-sheet spreadsheet report from a NetworkAssessmentModel and an optional
 * VulnerabilityScan, and writes it to a stream, a byte array or a file.
 * GenerateAssessmentExcelDocument drives the build: it calls Init to rebuild the shared static
 * CellFormat objects, sets the thread culture, then calls one builder per topic. Most builders
 * write a header row, striped data rows and column widths, then append their sheet to the
 * workbook. The builders share static state: _onlySummary caps list lengths through GetMaxRows,
 * and _runDate anchors the 30-day login checks. Users, Computers, MbsaAssessment and MbsaPatches
 * store pie-chart anchors that CreateCharts later places on one Charts sheet, so those four must
 * run before CreateCharts. Most cells pass through the AddToSheet overloads, which type numeric
 * text as numbers and turn marker strings into a symbol-font character or a blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet;
using Cell=Independentsoft.Office.Spreadsheet.Cell;
using Font=Independentsoft.Office.Spreadsheet.Font;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;

namespace NetworkAssessment
{
    /// <summary>
    /// Every member is static, so a build relies on its own Init call and sheet builders to set the
    /// shared format and chart fields before they are read.
    /// </summary>
    public class AssessmentExcel
    {
        /// <summary>
        /// Background of striped rows. Sheets that alternate give it to odd data indexes (the
        /// second, fourth and later rows) through the Alt formats built in Init.
        /// </summary>
        public static System.Drawing.Color alternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Background of header rows, and also of the sub-header formats that SecurityCenter uses
        /// for its second header row.
        /// </summary>
        public static System.Drawing.Color headerRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Font color for the faded formats, which Users applies to the text cells of a user whose
        /// Enabled value is exactly the lowercase text disabled.
        /// </summary>
        public static System.Drawing.Color fadedColor = System.Drawing.Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Background of _formatHeaderVuln, the banner row that VulnerabilityDetails writes at the
        /// top of each host block.
        /// </summary>
        public static System.Drawing.Color headerVulnColor = System.Drawing.Color.FromArgb(161, 182, 205);
        
        /// <summary>
        /// Font color of the gray symbol-font formats that SetYesNoNaFormat picks for n/a values.
        /// </summary>
        public static System.Drawing.Color dotGrayColor = System.Drawing.Color.FromArgb(192, 192, 192);
        /// <summary>
        /// Pie-chart anchor that Users builds from its within/over/never login tallies.
        /// CreateCharts repositions it and adds it to the Charts sheet, so Users must run earlier
        /// in the same build.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor _userChart;
        /// <summary>
        /// Set by Computers in the same way as _userChart, and consumed by CreateCharts as the
        /// third chart.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor _computerChart;
        /// <summary>
        /// Set by MbsaAssessment from its good, potential and severe counts. CreateCharts places it
        /// fourth.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor _mbsaChart;
        /// <summary>
        /// Set by MbsaPatches only when that method finds at least one issue. CreateCharts checks
        /// it for null before placing it.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor _patchChart;
        /// <summary>
        /// When true, FsmoRoles also registers a table with an autofilter over its rows.
        /// GenerateAssessmentExcelDocument resets it to false at the start of each build.
        /// </summary>
        public static bool _createTables;
        /// <summary>
        /// Copied from the onlySummary argument. GetMaxRows reads it to cap each capped list at a
        /// couple of rows.
        /// </summary>
        public static bool _onlySummary;

        /// <summary>
        /// Run date of the assessment data. Users and Computers measure the 30-day login window
        /// from it, and use the current clock instead when its year is before 2000, which includes
        /// an unset DateTime (year 1).
        /// </summary>
        public static DateTime _runDate;

        /// <summary>
        /// Shared formats filled in by Init. The plain name means black text on white, left
        /// aligned, Calibri. Suffixes add a red font, bold, right, center or top alignment, Alt
        /// (striped background), Fade (gray text), Header (header background) or Wingdings (symbol
        /// font, centered).
        /// </summary>
        public static CellFormat _formatLeft;
        public static CellFormat _formatRight;
        public static CellFormat _formatCenter;
        public static CellFormat _formatTop;
        public static CellFormat _formatCenterRed;
        public static CellFormat _formatLeftRed;
        public static CellFormat _formatLeftRedRight;
        public static CellFormat _formatLeftRedBold;
        public static CellFormat _formatRightRed;
        public static CellFormat _formatAlt;
        public static CellFormat _formatAltTop;
        public static CellFormat _formatAltRed;
        public static CellFormat _formatAltRedBold;
        public static CellFormat _formatFade;
        public static CellFormat _formatAltFade;
        public static CellFormat _formatHeader;
        public static CellFormat _formatHeaderVuln;
        public static CellFormat _formatHeaderCenter;
        public static CellFormat _formatWingdings;
        public static CellFormat _formatWingdingsAlt;
        public static CellFormat _formatWingdingsRed;
        public static CellFormat _formatWingdingsAltRed;
        public static CellFormat _formatWingdingsGreen;
        public static CellFormat _formatWingdingsAltGreen;
        public static CellFormat _formatWingdingsGray;
        public static CellFormat _formatWingdingsAltGray;
        /// <summary>
        /// Thick variants are built like their plain counterparts, then given a medium right border
        /// in Init. SecurityCenter uses them to draw vertical separators between its column groups.
        /// </summary>
        public static CellFormat _formatHeaderThick;
        public static CellFormat _formatLeftThick;
        public static CellFormat _formatAltThick;

        /// <summary>
        /// Header background without bold, for the second header row of SecurityCenter.
        /// </summary>
        public static CellFormat _formatHeaderSub;
        public static CellFormat _formatHeaderSubThick;
        public static CellFormat _formatWingdingsGrayThick;
        public static CellFormat _formatWingdingsAltGrayThick;
        public static CellFormat _formatWingdingsGreenThick;
        public static CellFormat _formatWingdingsAltGreenThick;
        public static CellFormat _formatWingdingsRedThick;
        public static CellFormat _formatWingdingsAltRedThick;

        /// <summary>
        /// Creates every shared CellFormat. Every sheet builder reads these fields, so Init must
        /// run before any of them. GenerateAssessmentExcelDocument calls it at the start of each
        /// build.
        /// </summary>
        public static void Init()
        {
            // _formatHeaderSub and _formatHeaderSubThick are built with identical arguments; only
            // the medium right border set next tells them apart.
            _formatHeaderSub = BuildCellFormat(Color.Black, headerRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderSubThick = BuildCellFormat(Color.Black, headerRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // Only Border.Right is changed. BuildCellFormat gives the right edge its own Border
            // object, so the top, bottom and left edges stay without a line.
            _formatHeaderSubThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            
            // The header thick format is bold. The left and alt thick formats are regular weight
            // and serve the first column of SecurityCenter data rows, white and striped.
            _formatHeaderThick = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeftThick = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltThick = BuildCellFormat(Color.Black, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatLeftThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatAltThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;

            // Plain body formats on white: Calibri, vertically centered, wrapped text. They differ
            // only by font color, weight and horizontal alignment.
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeftRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeftRedRight = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatLeftRedBold = BuildCellFormat(Color.Red, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatCenter = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");
            _formatCenterRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");
            _formatRight = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatTop = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatFade = BuildCellFormat(fadedColor, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            // Striped counterparts of the formats above, using alternateRowColor so neighbouring
            // data rows can be told apart.
            _formatAlt = BuildCellFormat(Color.Black, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltTop = BuildCellFormat(Color.Black, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltRedBold = BuildCellFormat(Color.Red, alternateRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltFade = BuildCellFormat(fadedColor, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // Bold, right-aligned banner on headerVulnColor. VulnerabilityDetails merges columns A
            // to C of each host's first row with it.
            _formatHeaderVuln = BuildCellFormat(Color.Black, headerVulnColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatHeaderCenter = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");
            // Symbol-font formats, centered. The CellFormat overloads of AddToSheet switch a cell
            // to _formatWingdings when they meet the true marker, and Checkmark and
            // SetYesNoNaFormat pick among the colored ones by row parity.
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(Color.Black, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            // The green variants are bold, unlike the red and gray ones.
            _formatWingdingsGreen = BuildCellFormat(Color.Green, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(Color.Green, alternateRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGray = BuildCellFormat(dotGrayColor, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            // The Thick symbol formats start out identical to the plain ones and receive their
            // medium right border in the block below.
            _formatWingdingsRedThick = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedThick = BuildCellFormat(Color.Red, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGreenThick = BuildCellFormat(Color.Green, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreenThick = BuildCellFormat(Color.Green, alternateRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick = BuildCellFormat(dotGrayColor, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGrayThick = BuildCellFormat(dotGrayColor, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatWingdingsAltGrayThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatWingdingsGreenThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatWingdingsAltGreenThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatWingdingsRedThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
            _formatWingdingsAltRedThick.Border.Right.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Medium;
        }

        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. No vulnerability data is passed,
        /// so the Discovery Tasks row for external vulnerabilities stays unchecked and no
        /// Vulnerability Summary sheet is built. The document method swallows exceptions and
        /// nothing writes to the stream before the Save call, so a failure before saving returns an
        /// empty array.
        /// </summary>
        public static byte[] GenerateAssessmentExcelBytes(NetworkAssessmentModel data, bool onlySummary, bool makeReadOnly)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(); 
            GenerateAssessmentExcelDocument(ms, data, onlySummary, makeReadOnly, null);
            return ms.ToArray();
        }
        /// <summary>
        /// Writes the report to fileName. FileMode.Create replaces any existing file, and the using
        /// block closes it once the document method returns. A build that fails before saving
        /// leaves an empty file.
        /// </summary>
        public static void GenerateAssessmentExcelFile(string fileName, NetworkAssessmentModel data, bool onlySummary, bool makeReadOnly, VulnerabilityScan vulnData)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
            {
                GenerateAssessmentExcelDocument(fs, data, onlySummary, makeReadOnly, vulnData);
            }
        }
        /// <summary>
        /// Builds the whole workbook in a fixed order and saves it to outStream: task list,
        /// summary, per-domain sheets, network-wide sheets, vulnerability summary, then charts. Any
        /// exception inside the try block is swallowed, so callers get no error and the stream may
        /// be left empty or partly written. The thread culture is restored in either case.
        /// </summary>
        public static void GenerateAssessmentExcelDocument(System.IO.Stream outStream, NetworkAssessmentModel data, bool onlySummary, bool makeReadOnly, VulnerabilityScan vulnData)
        {
            // Captured so the culture changed below can be put back. The restore runs after the
            // catch, so it happens on success and on failure alike.
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // Rebuilds the shared formats before any sheet uses them.
                Init();

                _onlySummary = onlySummary;
                // Must be set before Users and Computers run, because their 30-day checks read
                // _runDate.
                _runDate = data.RunDate;
                _createTables = false;

                // The culture governs number-to-text conversion, DateTime.Parse of login text and
                // the double.TryParse test in AddToSheet. An empty data.Culture falls back to
                // en-US. An unknown culture name makes the CultureInfo constructor throw, which
                // ends the build through the catch below.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // Sheets appear in the workbook in the order the builders below add them.
                Workbook book = new Workbook();

                // The task list and summary are added first, so they are the leading tabs.
                DiscoveryTasks(book, data, vulnData);
                AssessmentSummary(book, data);

                if(data != null && data.Domains != null)
                {
                    // Each domain gets its own set of sheets. Every builder in this loop creates a
                    // fresh Worksheet and adds it to book.
                    foreach (Domain domain in data.Domains)
                    {
                        DomainControllers(book, domain);
                        FsmoRoles(book, domain);
                        Users(book, domain);
                        SecurityGroups(book, domain);
                        Computers(book, domain);
                        // SqlServers and WebServers read network-wide lists from data and keep
                        // only entries that match a computer in this domain.
                        SqlServers(book, domain, data);
                        WebServers(book, domain, data);
                        TimeServers(book, domain);
                        Printers(book, domain);
                        ExchangeServers(book, domain);
                        NetworkShares(book, domain);
                        MajorApplications(book, domain);
                        DomainDns(book, domain);
                    }
                }

                // Network-wide sheets follow the per-domain ones. MbsaAssessment and MbsaPatches
                // set chart anchors that CreateCharts needs.
                NonAdDevices(book, data);
                MbsaAssessment(book, data);
                MbsaPatches(book, data);
                ListeningPorts(book, data);
                ComputerDetails(book, data);
                // Returns without adding a sheet when vulnData is null or has no hosts.
                VulnerabilitySummary(book, data, vulnData);

                // Must follow Users, Computers, MbsaAssessment and MbsaPatches, because it places
                // the pie charts those builders stored in the static anchor fields.
                CreateCharts(book, data);

                SummaryCharts.DiskCapacityCharts(book, data);

                // Protection is applied after every sheet has been added, so all of them are
                // locked. A sheet added after this loop would not be covered.
                if (makeReadOnly)
                {
                    foreach (Independentsoft.Office.Spreadsheet.Worksheet sheet in book.Sheets)
                    {
                        SheetProtection sp = new SheetProtection();
                        sp.SheetLocked = true;
                        sp.ObjectsLocked = true;
                        sp.ScenariosLocked = true;
                        sheet.SheetProtection = sp;
                    }
                }

                // This is the only write to outStream.
                book.Save(outStream);
            }
            catch
            {
            }
            // Restores the caller's culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Creates a new CellFormat with a solid fill of backgroundColor, a fontName font in
        /// foregroundColor, the given weight and alignment, and wrapping on. Each call returns a
        /// distinct object, so Init can give one format a thick border without touching the others.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName)
        {
            // In the spreadsheet model a solid pattern paints with its foreground color, which is
            // why backgroundColor is stored there.
            PatternFill pattern = new PatternFill();
            pattern.Type = PatternType.Solid;
            pattern.ForegroundColor = new ForegroundColor();
            pattern.ForegroundColor.Color = backgroundColor;
            Fill fill = new Fill();
            fill.Pattern = pattern;
            

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            // Top, bottom and left share one Border object, while the right edge gets its own, so
            // setting Border.Right.Style later changes only that edge. Both objects end with style
            // None, because the second assignment replaces Thin.
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.Thin;
            border.Style = BorderStyle.None;
            Border borderRight = new Border();
            borderRight.Color = new BorderColor(Color.Black);
            borderRight.Style = BorderStyle.Thin;
            borderRight.Style = BorderStyle.None;
            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = borderRight;
            format.Border.Top = border;
            // ApplyBorder is on so the border settings, including a medium right edge added in
            // Init, are applied to the cell.
            format.ApplyBorder = true;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping lets the multi-line values built with line breaks (group members, shares,
            // disk lines, port headers) show on several lines in one cell.
            format.Alignment.WrapText = true;

            return format;
        }

        /// <summary>
        /// Lists each FSMO role with its holder and BestPractice value, striped by index and capped
        /// by GetMaxRows. When _createTables is set, it also defines a three-column table over the
        /// written range.
        /// </summary>
        public static void FsmoRoles(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("FSMO Roles");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Role", "Domain Controller", "Best Practice" }, _formatHeader);

            // With _onlySummary set, at most two roles are listed; otherwise all of them are.
            int max = GetMaxRows(domain.FsmoRoles.Count);
            for (int i = 0; i < max; i++)
            {
                FsmoRole role = domain.FsmoRoles[i];

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { role.Role, role.DomainController, role.BestPractice.ToString() }, format);
            }

            // row has moved one past the last written row, and stepping back makes it the last
            // data row. With three roles the data fills rows 2 to 4, row ends at 5 and drops to 4,
            // so the table covers A1:C4.
            row--;

            if (_createTables)
            {
                Independentsoft.Office.Spreadsheet.Tables.Table table = new Independentsoft.Office.Spreadsheet.Tables.Table();
                table.ID = 1;
                table.Name = "FSMORoles";
                table.DisplayName = "FSMORoles";

                table.Reference = "A1:C" + row.ToString();
                table.AutoFilter = new Independentsoft.Office.Spreadsheet.AutoFilter("A1:C" + row.ToString());

                // The column names given to TableColumn match the header texts written in row 1.
                Independentsoft.Office.Spreadsheet.Tables.TableColumn _sheetsTableColumnSheet = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(1, "Role");
                Independentsoft.Office.Spreadsheet.Tables.TableColumn _sheetsTableColumnHeading1 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(2, "Domain Controller");
                Independentsoft.Office.Spreadsheet.Tables.TableColumn _sheetsTableColumnHeading2 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(3, "Best Practice");

                table.Columns.Add(_sheetsTableColumnSheet);
                table.Columns.Add(_sheetsTableColumnHeading1);
                table.Columns.Add(_sheetsTableColumnHeading2);

                sheet.Tables.Add(table);
            }

            // Widths are in the spreadsheet's character units. Most columns across the builders
            // use 30.
            SetColumnWidths(ref sheet, new int[]{ 1, 2, 3 }, new int[] { 30, 30, 30 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Returns a cell holding text with a fresh format of its own: white solid fill, black
        /// font, left aligned, wrapped, borders set to None, and ApplyBorder taken from withBorder.
        /// Because each cell gets a new format, the array-based AddToSheet overload can recolor and
        /// rebold one cell without affecting the others.
        /// </summary>
        public static Cell CreateCell(string text, bool withBorder)
        {
            Cell cell1 = new Cell(text);

            PatternFill pattern = new PatternFill();
            pattern.Type = PatternType.Solid;
            pattern.ForegroundColor = new ForegroundColor();
            pattern.ForegroundColor.Color = Color.White;
            Fill fill = new Fill();
            fill.Pattern = pattern;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = Color.Black;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.Thin;
            border.Style = BorderStyle.None;
            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            format.ApplyBorder = withBorder;

            cell1.Format = format;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;

            format.Alignment.WrapText = true;

            return cell1;
        }

        /// <summary>
        /// Writes a fixed list of discovery tasks, each with a marker in column A showing whether
        /// the related option in data was enabled. The marker is !!checkmark- plus the option's
        /// ToString plus !!. AddToSheet turns the True form into a symbol-font character and the
        /// False form into a blank cell, and writes any other form as plain text.
        /// </summary>
        public static void DiscoveryTasks(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData)
        {
            Worksheet sheet = new Worksheet("Discovery Tasks");

            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "", "Task", "Description" }, _formatHeader);

            // Most rows follow DcOption. The web, non-AD and internet speed rows follow
            // NetworkOption, and the remaining rows each follow their own option.
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Detect Domain Controllers", "Identifies Domain Controllers and Online status." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "FSMO Role Analysis", "Enumerates FSMO roles at the site." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Enumerate Organization Units and Security Groups", "Lists the Organizational units and Security Groups with members." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "User Analysis", "List of users in AD, status, and last login/use. Helps identify potential security risks." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Detect Local Mail Servers", "Mail server(s) found on the network." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Detect Time Servers", "Time server(s) found on the network." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Discover Network Shares", "Comprehensive list of Network Shares by Server." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "Detect Major Applications", "Major apps / versions and count of installations." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.NetworkOption.ToString() + "!!", "Web Server Discovery and Identification", "List of web servers and type." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.DcOption.ToString() + "!!", "System by System Event Log Analysis", "Last 5 System and App Event Log errors for servers." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.EventlogOption.ToString() + "!!", "Detailed Domain Controller Event Log Analysis", "List of event log entries from the past 24 hours for the Directory Service, DNS Server and File Replication Service event logs." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.NetworkOption.ToString() + "!!", "Network Discovery for Non-A/D Devices", "List of non AD devices responding to network requests." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.SqlOption.ToString() + "!!", "SQL Server Analysis", "List of SQL Servers and associated database(s)." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.WhoisOption.ToString() + "!!", "Internet Domain Analysis", "\"Whois\" check for company domain(s)." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.MbsaOption.ToString() + "!!", "Password Strength Analysis", "Identifies computers with weak passwords that may pose a security risk." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.MbsaUpdatesOption.ToString() + "!!", "Missing Security Updates", "Identifies computers missing security updates." }, _formatLeft);
            AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + data.NetworkOption.ToString() + "!!", "Internet Access and Speed Test", "Test of internet access and performance." }, _formatLeft);

            // This row is checked only when scan data with at least one host was supplied.
            // VulnerabilitySummary uses the same condition to decide whether to build its sheet.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                AddToSheet(ref sheet, row++, new string[] { "!!checkmark-True!!", "External Security Vulnerabilities", "List of Security Holes and Warnings from External Vulnerability Scan." }, _formatLeft);
            }
            else
            {
                AddToSheet(ref sheet, row++, new string[] { "!!checkmark-False!!", "External Security Vulnerabilities", "List of Security Holes and Warnings from External Vulnerability Scan." }, _formatLeft);
            }
            // Column A is narrow because it only holds the marker. Column C is wide for the
            // descriptions, which wrap.
            Independentsoft.Office.Spreadsheet.Column columnA = new Column();
            columnA.FirstColumn = 1;
            columnA.LastColumn = 1;
            columnA.Width = 10;
            sheet.Columns.Add(columnA);

            Independentsoft.Office.Spreadsheet.Column columnB = new Column();
            columnB.FirstColumn = 2;
            columnB.LastColumn = 2;
            columnB.Width = 45;
            sheet.Columns.Add(columnB);

            Independentsoft.Office.Spreadsheet.Column columnC = new Column();
            columnC.FirstColumn = 3;
            columnC.LastColumn = 3;
            columnC.Width = 90;
            sheet.Columns.Add(columnC);

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Builds a two-column summary in sections: domain, users, security groups, computers with
        /// operating systems, and miscellaneous. Each section starts with a header row whose A and
        /// B cells are merged. The merge range is built from row before row is advanced, so it
        /// always covers the header row being written. Counts come from NetworkAssessmentModel
        /// helpers, and a few are derived here by subtraction.
        /// </summary>
        public static void AssessmentSummary(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Assessment Summary");

            int row = 1;

            // The first merge is fixed at A1:B1; later ones are built from row. Tracing it: the
            // domain section fills rows 1 to 3, so the Users header merges A4:B4. The user rows
            // run from 4 to 10, so the Security Group header merges A11:B11.
            MergedCell header = new MergedCell("A1:B1");
            sheet.MergedCells.Add(header);
            AddToSheet(ref sheet, row++, new string[] { "Domain", "" }, _formatHeaderCenter);
            // Counts are passed as text, and AddToSheet types them as numbers because integer text
            // parses as a double.
            AddToSheet(ref sheet, row++, new string[] { "Domain Controllers", data.GetControllersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Number of Organizational Units", data.GetOuCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            header = new MergedCell("A" + row.ToString() + ":B" + row.ToString());
            sheet.MergedCells.Add(header);
            AddToSheet(ref sheet, row++, new string[] { "Users", "" }, _formatHeaderCenter);
            AddToSheet(ref sheet, row++, new string[] { "# Enabled", data.GetEnabledUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            // Right-aligned labels mark sub-rows that break down the count above.
            AddToSheet(ref sheet, row++, new string[] { "Last Login within 30 days", data.GetEnabledUsersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });

            // Enabled users with an older last login are derived as enabled minus those within 30
            // days. For 50 enabled and 42 recent, the row shows 8 in red.
            int tempVal = data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] { "Last Login older than 30 days", tempVal.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });
            
            AddToSheet(ref sheet, row++, new string[] { "# Disabled", data.GetDisabledUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Last Login within 30 days", data.GetDisabledUsersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });
            
            // Same subtraction for disabled users.
            tempVal = data.GetDisabledUsersCount() - data.GetDisabledUsersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] { "Last Login older than 30 days", tempVal.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });

            header = new MergedCell("A"+row.ToString()+":B" + row.ToString());
            sheet.MergedCells.Add(header);
            AddToSheet(ref sheet, row++, new string[] { "Security Group", "" }, _formatHeaderCenter);
            AddToSheet(ref sheet, row++, new string[] { "Groups with Users", data.GetGroupsWithUsersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "# Total Groups", data.GetGroupsCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });

            header = new MergedCell("A" + row.ToString() + ":B" + row.ToString());
            sheet.MergedCells.Add(header);
            AddToSheet(ref sheet, row++, new string[] { "Computers in Domain", "" }, _formatHeaderCenter);
            AddToSheet(ref sheet, row++, new string[] { "Total Computers", data.GetComputersCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Last Login within 30 days", data.GetComputersWithinThirtyDaysCount().ToString() }, new CellFormat[] { _formatRight, _formatCenter });
            // Same subtraction for computers: total minus those seen within 30 days.
            tempVal = data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount();
            AddToSheet(ref sheet, row++, new string[] { "Last Login older than 30 days", tempVal.ToString() }, new CellFormat[] { _formatRightRed, _formatCenterRed });

            // One row per operating system, sorted by name with List.Sort's default string
            // comparison. A key that is blank after trimming is shown as Other.
            Dictionary<string, int> osCounts = data.GetOperatingSystemCounts();

            List<string> Keys = new List<string>(osCounts.Keys);
            Keys.Sort();
            foreach (string key in Keys)
            {
                int val = osCounts[key];
                string keyName = key;
                if (keyName.Trim().Length == 0)
                {
                    keyName = "Other";
                }
                AddToSheet(ref sheet, row++, new string[] { keyName, val.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            }

            header = new MergedCell("A" + row.ToString() + ":B" + row.ToString());
            sheet.MergedCells.Add(header);
            AddToSheet(ref sheet, row++, new string[] { "Miscellaneous", "" }, _formatHeaderCenter);
            AddToSheet(ref sheet, row++, new string[] { "Non-A/D Systems", data.GetNonAdServerCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "MX Records", data.GetMxRecordCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "MS SQL Servers", data.SqlServers.Count.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            int tempCount;
            // Protocol values below 2 take the web server count, and 2 and above take the web port
            // count. WebServers and ComputerDetails branch on the same threshold.
            if (data.Protocol < 2)
                tempCount = data.GetWebServerCount();
            else
                tempCount = data.GetWebPortsCount();
            AddToSheet(ref sheet, row++, new string[] { "Web Servers", tempCount.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Printers", data.GetPrinterCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Exchange Servers", data.GetExchangeServerCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Network Shares", data.GetNetworkSharesCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            AddToSheet(ref sheet, row++, new string[] { "Installed Applications", data.GetApplicationsCount().ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            
            // The label and count turn red only when at least one potentially insecure listening
            // port is counted; zero uses the normal formats.
            int numOfInsecurePorts = data.GetInsecurePortCount();
            if (numOfInsecurePorts > 0)
            {
                AddToSheet(ref sheet, row++, new string[] { "Potential Insecure Listening Ports", numOfInsecurePorts.ToString() }, new CellFormat[] { _formatLeftRed, _formatCenterRed });
            }
            else
            {
                AddToSheet(ref sheet, row++, new string[] { "Potential Insecure Listening Ports", numOfInsecurePorts.ToString() }, new CellFormat[] { _formatLeft, _formatCenter });
            }
            // Column A is wide for labels, column B narrow for the centered counts.
            Independentsoft.Office.Spreadsheet.Column columnA = new Column();
            columnA.FirstColumn = 1;
            columnA.LastColumn = 1;
            columnA.Width = 60;
            sheet.Columns.Add(columnA);

            Independentsoft.Office.Spreadsheet.Column columnB = new Column();
            columnB.FirstColumn = 2;
            columnB.LastColumn = 2;
            columnB.Width = 15;
            sheet.Columns.Add(columnB);
            
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Expands per-row settings into per-cell arrays. Every cell is bordered, black and of the
        /// given weight. The background is the header color when forHeading is set, otherwise the
        /// striped color when forAlternateRow is set, otherwise white, so forHeading wins when both
        /// flags are true. horizontalAlignment needs at least as many entries as contents.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment, bool forHeading, bool forAlternateRow, bool bold)
        {
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            System.Drawing.Color[] foregroundColor = new System.Drawing.Color[contents.Length];
            System.Drawing.Color[] backgroundColor = new System.Drawing.Color[contents.Length];

            for (int i = 0; i < contents.Length; i++)
            {
                withBorders[i] = true;
                withBold[i] = bold;
                foregroundColor[i] = System.Drawing.Color.Black;
                if (forHeading)
                    backgroundColor[i] = headerRowColor;
                else if (forAlternateRow)
                    backgroundColor[i] = alternateRowColor;
                else
                    backgroundColor[i] = System.Drawing.Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }
        /// <summary>
        /// Variant with caller-chosen font colors per cell, on white, non-bold, bordered cells.
        /// foregroundColor needs at least as many entries as contents.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment, System.Drawing.Color[] foregroundColor)
        {
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            System.Drawing.Color[] backgroundColor = new System.Drawing.Color[contents.Length];

            for (int i = 0; i < contents.Length; i++)
            {
                withBorders[i] = true;
                withBold[i] = false;
                backgroundColor[i] = System.Drawing.Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }
        /// <summary>
        /// Black, non-bold, bordered cells on white, with caller-chosen alignment.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment)
        {
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            System.Drawing.Color[] foregroundColor = new System.Drawing.Color[contents.Length];
            System.Drawing.Color[] backgroundColor = new System.Drawing.Color[contents.Length];

            for (int i = 0; i < contents.Length; i++)
            {
                withBorders[i] = true;
                withBold[i] = false;
                foregroundColor[i] = System.Drawing.Color.Black;
                backgroundColor[i] = System.Drawing.Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }
        /// <summary>
        /// Plain defaults: left aligned, black on white, bordered, not bold.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents)
        {
            HorizontalAlignment[] horizontalAlignment = new HorizontalAlignment[contents.Length];
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            System.Drawing.Color[] foregroundColor = new System.Drawing.Color[contents.Length];
            System.Drawing.Color[] backgroundColor = new System.Drawing.Color[contents.Length];

            for (int i = 0; i < contents.Length; i++)
            {
                horizontalAlignment[i] = HorizontalAlignment.Left;
                withBorders[i] = true;
                withBold[i] = false;
                foregroundColor[i] = System.Drawing.Color.Black;
                backgroundColor[i] = System.Drawing.Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }
        /// <summary>
        /// Core array-based writer. It creates each cell through CreateCell so the cell has its own
        /// format, then applies the per-index alignment, font color, weight, fill and border flag.
        /// Cells go into columns 1, 2 and onward of the given row. Every array must be at least as
        /// long as contents, or indexing throws.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment, bool[] withBorders, bool[] withBold, System.Drawing.Color[] foregroundColor, System.Drawing.Color[] backgroundColor)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                Cell cell = CreateCell(contents[i], true);
                double tempVal;
                // double.TryParse uses the thread culture set by GenerateAssessmentExcelDocument.
                // Under en-US, 80 or 12.5 is typed as a number, while text with several dots, such
                // as a dotted address, stays text. Only the type changes; the cell keeps the
                // original text as its value.
                if (double.TryParse(contents[i], out tempVal))
                {
                    //Type is a number
                    cell.Type = CellType.Number;
                }
                cell.Format.Alignment.HorizontalAlignment = horizontalAlignment[i];
                cell.Format.Font.Color.Color = foregroundColor[i];
                cell.Format.Font.Bold = withBold[i];
                cell.Format.Fill.Pattern.ForegroundColor.Color = backgroundColor[i];
                cell.Format.ApplyBorder = withBorders[i];
                if (contents[i] == "!!checkmark-False!!")
                    cell.Value = "";
                else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "\uF0FC";
                }
                // The worksheet indexer takes the column first, then the row; both start at 1 in
                // this file's calls.
                sheet[i + 1, row] = cell;
            }
        }

        /// <summary>
        /// Writes one cell at an explicit column with a given format. Number typing and marker
        /// handling match the array overloads.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int col, int row, string contents, CellFormat format)
        {
            Cell cell = CreateCell(contents, true);
            double tempVal;
            if (double.TryParse(contents, out tempVal))
            {
                //Type is a number
                cell.Type = CellType.Number;
            }
            cell.Format = format;

            if (contents == "!!checkmark-False!!")
                cell.Value = "";
            else if (contents == "!!checkmark-True!!")
            {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "\uF0FC";
            }
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Writes one row per domain controller with its name and status. The rows are not striped.
        /// </summary>
        public static void DomainControllers(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Domain Controllers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Domain Controller", "Status" }, _formatHeader);

            int max = GetMaxRows(domain.Controllers.Count);
            for (int i = 0; i < max; i++)
            {
                Computer dc = domain.Controllers[i];

                CellFormat format = _formatLeft;

                // Only the exact lowercase text offline turns the status cell red and bold; the
                // name cell always uses the plain format.
                if (dc.Status == "offline")
                {
                    format = _formatLeftRedBold;
                }

                AddToSheet(ref sheet, row++, new string[] { dc.Name, dc.Status }, new CellFormat[] { _formatLeft, format});
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Lists users with name, display name, enabled state and last login. It tallies last
        /// logins into within 30 days, over 30 days and never, and the tallies feed the pie chart
        /// stored in _userChart. Only the rows written are tallied, so with _onlySummary the chart
        /// reflects just the capped rows.
        /// </summary>
        public static void Users(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Users");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "User", "Display Name", "Enabled", "Last Login" }, _formatHeader);

            int max = GetMaxRows(domain.Users.Count);
            int withinThirty = 0;
            int outThirty = 0;
            int never = 0;
            for (int i = 0; i < max; i++)
            {
                User user = domain.Users[i];

                CellFormat formatText = _formatLeft;
                CellFormat formatDate = _formatLeft;
                // Odd indexes take the striped formats. A user whose Enabled is exactly disabled
                // gets faded text in the first three columns, while the login cell keeps its own
                // format.
                if (i % 2 == 1)
                {
                    formatText = _formatAlt;
                    formatDate = _formatAlt;
                    
                    if(user.Enabled == "disabled")
                    {
                        formatText = _formatAltFade;
                    }
                }
                else
                {
                    if(user.Enabled == "disabled")
                    {
                        formatText = _formatFade;
                    }
                }
                try
                {
                    // DateTime.Parse uses the thread culture set for this build, so the login text
                    // must follow that culture's date format. Text it cannot parse lands in the
                    // catch, counts as never and gets a red bold cell.
                    DateTime dt = DateTime.Parse(user.LastLogin);
                    DateTime runDate = _runDate;
                    if (runDate.Year < 2000) //Not using runDate for the assessment, running realtime
                        runDate = DateTime.Now;
                    // A login counts as old only when the run date is strictly later than the
                    // login plus 30 days. A login exactly 30 days before the run date still counts
                    // as within 30 days.
                    if (runDate > dt.AddDays(30))
                    {
                        outThirty++;
                        formatDate = _formatLeftRedBold;
                        if (i % 2 == 1)
                            formatDate = _formatAltRedBold;
                    }
                    else
                        withinThirty++;
                }
                catch
                {
                    never++;
                    formatDate = _formatLeftRedBold;
                    if (i % 2 == 1)
                        formatDate = _formatAltRedBold;
                }
                AddToSheet(ref sheet, row++, new string[] { user.UserName, user.DisplayName, user.Enabled, user.LastLogin }, new CellFormat[] { formatText, formatText, formatText, formatDate });
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });
            
            // Slices are passed in the order within, over, never; the labels must stay in the same
            // order as the values.
            _userChart = Graphics.AddPieChart3D("Users Last Login", new string[] { "Within 30 Days", "Over 30 Days", "Never" }, new double[] {withinThirty, outThirty, never });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Caps a list at two rows when _onlySummary is set.
        /// </summary>
        private static int GetMaxRows(int rowCount)
        {
            return GetMaxRows(rowCount, 2);
        }
        /// <summary>
        /// Returns rowCount unchanged unless _onlySummary is set, in which case it returns the
        /// smaller of rowCount and defaultCount. With the default of 2, a count of 5 gives 2, a
        /// count of 1 gives 1, and 0 gives 0.
        /// </summary>
        private static int GetMaxRows(int rowCount, int defaultCount)
        {
            int max = rowCount;
            if (_onlySummary)
            {
                max = rowCount >= defaultCount ? defaultCount : rowCount;
            }
            return max;
        }

        /// <summary>
        /// Writes one row per group. Column A holds the group name, a domain/OU/name path and, for
        /// non-empty groups, a total with enabled and disabled counts. Column B lists enabled
        /// members, then disabled members, by display name. A member's status comes from matching
        /// its display name against the domain's user list.
        /// </summary>
        public static void SecurityGroups(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Security Groups");
            int row = 1;

            // The header uses the bool-flag overload: header background, bold, left aligned.
            AddToSheet(ref sheet, row++, new string[] { "Group", "Members" }, new HorizontalAlignment[] { HorizontalAlignment.Left, HorizontalAlignment.Left }, true, false, true);

            int max = GetMaxRows(domain.Groups.Count);
            for (int i = 0; i < max; i++)
            {
                Group group = domain.Groups[i];
                StringBuilder sb = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                int enabledCount = 0;
                int disabledCount = 0;
                foreach (User user in group.Members)
                {
                    // A member is counted as enabled when no domain user has the same display
                    // name, or when that user's Enabled is anything other than disabled, compared
                    // case-insensitively. GetDomainUser takes the first match, so members with the
                    // same display name all get that user's status.
                    User dUser = GetDomainUser(domain, user.DisplayName);
                    if (dUser == null || dUser.Enabled.ToLower() != "disabled")
                    {
                        enabledCount++;
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(user.DisplayName);
                    }
                    else
                    {
                        disabledCount++;
                        if (sb2.Length > 0)
                        {
                            sb2.Append(", ");
                        }
                        sb2.Append(user.DisplayName);
                    }
                }

                // Example: group Admins in OU Staff of domain corp, with 3 members of which 1 is
                // disabled, gives Admins, then (corp/Staff/Admins), then 3 Total: 2 Enabled, 1
                // Disabled on three lines.
                string firstVal = group.Name + Environment.NewLine + "(" + domain.Name + "/" + group.Ou + "/" + group.Name + ")";
                if (group.Members.Count > 0)
                {
                    string mem = group.Members.Count.ToString() + " Total: " + enabledCount.ToString() + " Enabled, " + disabledCount.ToString() + " Disabled";
                    firstVal = firstVal + Environment.NewLine + mem;
                }
                string secondVal = "";
                // Column B stays empty when no member names were collected. Otherwise it shows an
                // Enabled list, then a Disabled list on the next line, or only the part that has
                // names.
                if (sb2.Length != 0 || sb.Length != 0)
                {
                    if (sb.Length > 0)
                    {
                        secondVal = "Enabled: " + sb.ToString();
                    }
                    if (sb2.Length > 0)
                    {
                        if (secondVal.Length > 0)
                            secondVal = secondVal + Environment.NewLine + "Disabled: " + sb2.ToString();
                        else
                            secondVal = "Disabled: " + sb2.ToString();
                    }
                }

                CellFormat format = _formatLeft;
                if (i % 2 == 1) format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { firstVal, secondVal }, format);
            }

            // Column B is twice as wide because it carries the member lists.
            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 40, 80 });
                
                
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Sets the vertical alignment of column col for rows rowStart up to but not including
        /// rowEnd. A cell that is missing or fails is skipped by the empty catch.
        /// </summary>
        public static void SetCellVerticalAlignment(ref Worksheet sheet, int rowStart, int rowEnd, int col, VerticalAlignment verticalAlignment)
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
        /// Gives column[i] the width width[i]. The loop follows column's length, so width must have
        /// at least as many entries.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }
        /// <summary>
        /// Gives every column from startColumn through endColumn, both inclusive, the same width;
        /// for example 1 to 50 sets fifty columns.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int startColumn, int endColumn, int width)
        {
            for (int i = startColumn; i <= endColumn; i++)
                SetColumnWidth(ref sheet, i, width);
        }
        /// <summary>
        /// Adds a column definition that hides or shows one column, with the given width.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide, int width)
        {
            Column columnO = new Column();
            columnO.FirstColumn = column;
            columnO.LastColumn = column;
            columnO.IsHidden = hide;
            columnO.Width = width;
            sheet.Columns.Add(columnO);
        }
        /// <summary>
        /// Uses a default width of 30.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide)
        {
            SetColumnHidden(ref sheet, column, hide, 30);
        }
        /// <summary>
        /// Adds a single-column definition whose first and last column are the same index.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column columnO = new Column();
            columnO.FirstColumn = column;
            columnO.LastColumn = column;
            columnO.Width = width;
            sheet.Columns.Add(columnO);
        }
        /// <summary>
        /// Auto-sizes each column from colStart through colEnd, inclusive.
        /// </summary>
        public static void AutoSizeColumns(ref Worksheet sheet, int rowStart, int rowEnd, int colStart, int colEnd)
        {
            for (int i = colStart; i <= colEnd; i++)
                AutoSizeColumn(ref sheet, rowStart, rowEnd, i);
        }
        /// <summary>
        /// Sets the column width to the character length of the longest value in rows rowStart up
        /// to but not including rowEnd, capped at 255. For values of 12 and 40 characters, the
        /// width becomes 40. Every cell in that range must exist and have a value, or the
        /// Value.ToString call throws.
        /// </summary>
        public static void AutoSizeColumn(ref Worksheet sheet, int rowStart, int rowEnd, int col)
        {
            int longest = 0;
            for (int i = rowStart; i < rowEnd; i++)
            {
                longest = (int)Math.Max(sheet[col, i].Value.ToString().Length, longest);
            }
            longest = (int)Math.Min(longest, 255);
            Column columnO = new Column();
            columnO.FirstColumn = col;
            columnO.LastColumn = col;
            columnO.Width = longest;
            sheet.Columns.Add(columnO);
        }
        public static void AutoSizeRows(ref Worksheet sheet, int rowStart, int rowEnd, int col)
        {
            int longest = 0;
            for (int i = rowStart; i < rowEnd; i++)
            {
                longest = (int)Math.Max(sheet[col, i].Value.ToString().Length, longest);
            }
        }

        /// <summary>
        /// Lists domain computers with their network, OS, last login and service tag fields. It
        /// tallies logins into within 30 days, over 30 days and never for the pie chart stored in
        /// _computerChart. Only the last-login cell changes color: red and bold when the login is
        /// old or cannot be parsed.
        /// </summary>
        public static void Computers(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Computers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "IP Address(es)", "DNS Entries", "Operating Systems", "Last Login", "Service Tag" }, _formatHeader);

            int max = GetMaxRows(domain.Computers.Count);

            int withinThirty = 0;
            int outThirty = 0;
            int never = 0;

            for (int i = 0; i < max; i++)
            {
                Computer comp = domain.Computers[i];

                Color backgroundColor = Color.Black;
                Color foregroundColor = Color.White;
                Color borderColor = Color.Black;

                CellFormat dFormat = _formatLeft;
                CellFormat lastFormat = _formatLeft;

                bool tempVal = false;
                // Same 30-day rule as Users: a login is old only when the run date is later than
                // the login plus 30 days. Text that cannot be parsed counts as never and is also
                // flagged.
                try
                {
                    DateTime dt = DateTime.Parse(comp.LastLogin);
                    DateTime runDate = _runDate;
                    if (runDate.Year < 2000) //Not using runDate for the assessment, running realtime
                        runDate = DateTime.Now;
                    if (runDate > dt.AddDays(30))
                    {
                        tempVal = true;
                        outThirty++;
                    }
                    else
                        withinThirty++;
                }
                catch
                {
                    never++;
                    tempVal = true;
                }

                // tempVal marks a login that needs flagging, and it is combined with the stripe to
                // pick the last-login format.
                if (i % 2 == 1)
                {
                    dFormat = _formatAlt;
                    if (tempVal)
                        lastFormat = _formatAltRedBold;
                    else
                        lastFormat = _formatAlt;
                }
                else
                {
                    if (tempVal)
                        lastFormat = _formatLeftRedBold;
                }

                // The format array lines up with the six header columns; only the fifth (Last
                // Login) differs.
                AddToSheet(ref sheet, row++, new string[] { comp.Name, comp.IpAddresses, comp.DnsEntries, comp.OperatingSystems, comp.LastLogin, comp.ServiceTag }, new CellFormat[] {dFormat,dFormat,dFormat,dFormat, lastFormat, dFormat});
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 30, 30, 30, 30, 30, 30 });

            _computerChart = Graphics.AddPieChart3D("Computers Last Login", new string[] { "Within 30 Days", "Over 30 Days", "Never" }, new double[] { withinThirty, outThirty, never });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Walks the network-wide data.SqlServers list and writes only servers whose Server value
        /// resolves to a computer in this domain, so each domain's sheet shows its own servers. The
        /// GetMaxRows cap applies to list positions, not to rows written, so in summary mode only
        /// the first two entries of the whole list are considered.
        /// </summary>
        public static void SqlServers(Workbook book, Domain domain, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("MS SQL Servers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "Instance", "Version", "# of Databases", "Active SQL Agent Jobs?" }, _formatHeader);

            int max = GetMaxRows(data.SqlServers.Count);

            for (int i = 0; i < max; i++)
            {
                SqlServer server = data.SqlServers[i];
                Computer comp = domain.GetComputerByHostname(server.Server);
                if (comp == null)
                {
                    continue;
                }
                CellFormat format = _formatLeft;

                // Striping follows the list index i, which also counts the entries that were
                // skipped.
                if (i % 2 == 1)
                    format = _formatAlt;

                // DatabaseCount and EnabledJobsCount are written as text and typed as numbers when
                // they parse.
                AddToSheet(ref sheet, row++, new string[] {comp.Name, server.Instance, server.Version, server.DatabaseCount, server.EnabledJobsCount }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 30, 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Walks every scan record and keeps those whose Ip belongs to a computer in this domain
        /// and that show a web port, writing up to max of them. Below protocol 2 a record qualifies
        /// when any of Port443up, Port8080up or Port80up is not the exact text False. From protocol
        /// 2 on, it qualifies when its Ports list contains 80, 8080 or 443.
        /// </summary>
        public static void WebServers(Workbook book, Domain domain, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Web Servers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "Listening Port", "Server Type" }, _formatHeader);

            int max = GetMaxRows(data.ScanRecords.Count);

            int rowCount = 0;
            for (int i = 0; i < data.ScanRecords.Count; i++)
            {
                ScanRecord record = data.ScanRecords[i];
                Computer comp = domain.GetComputerByIp(record.Ip);
                if (comp == null)
                {
                    continue;
                }

                if (data.Protocol < 2)
                {
                    if (record.Port443up == "False" && record.Port8080up == "False" && record.Port80up == "False")
                    {
                        continue;
                    }
                }
                else
                {
                    bool found = false;
                    foreach (Port tPort in record.Ports)
                    {
                        if (tPort.Number == "80" || tPort.Number == "8080" || tPort.Number == "443")
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        continue;
                    }
                }

                // rowCount counts qualifying records, and the loop stops once it passes max, so at
                // most max rows are written. The first written row has rowCount 1 and so gets the
                // striped format, unlike most other sheets, whose first data row is white.
                rowCount++;
                if (rowCount > max)
                {
                    break;
                }

                CellFormat format = _formatLeft;

                if (rowCount % 2 == 1)
                    format = _formatAlt;

                string name = "";
                // The listening-port text comes from a different ScanRecord helper depending on
                // the same Protocol threshold.
                if (data.Protocol < 2)
                {
                    name = record.GetListeningStatus();
                }
                else
                {
                    name = record.GetWebPortListeningStatus();
                }

                AddToSheet(ref sheet, row++, new string[] { comp.Name, name, record.WebServerType }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 40, 40 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Capped, striped list of the domain's time servers, by name and IP.
        /// </summary>
        public static void TimeServers(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Time Servers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Time Server Name", "IP Address" }, _formatHeader);

            int max = GetMaxRows(domain.TimeServers.Count);
            for (int i = 0; i < max; i++)
            {
                TimeServer ts = domain.TimeServers[i];

                CellFormat format = _formatLeft;

                if (i % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { ts.Name, ts.Ipaddress }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Capped, striped list of printers with their server, location and comment.
        /// </summary>
        public static void Printers(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Printers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Printer Name", "Printer Server", "Location", "Comment" }, _formatHeader);

            int max = GetMaxRows(domain.Printers.Count);

            for (int i = 0; i < max; i++)
            {
                Printer p = domain.Printers[i];

                CellFormat format = _formatLeft;

                if (i % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { p.Name, p.Server, p.Location, p.Comment }, format);
            }

            SetColumnWidths(ref sheet, new int[] {1,2,3,4 }, new int[] { 30, 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Capped, striped list of the domain's ExchangeServers entries, with each entry's Version
        /// written in the Server Type column.
        /// </summary>
        public static void ExchangeServers(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Exchange Servers");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "Server Type" }, _formatHeader);

            int max = GetMaxRows(domain.ExchangeServers.Count);

            for (int i = 0; i < max; i++)
            {
                ExchangeServer es = domain.ExchangeServers[i];

                CellFormat format = _formatLeft;

                if (i % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { es.Name, es.Version }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1,2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one row per computer that has at least one share, with the share names one per
        /// line in column B. Computers without shares are skipped before they count toward the cap.
        /// </summary>
        public static void NetworkShares(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Network Shares");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Hosted By", "Share UNC" }, _formatHeader);

            int max = GetMaxRows(domain.Computers.Count);
            int j = 0;

            for (int i = 0; i < domain.Computers.Count; i++)
            {
                Computer comp = domain.Computers[i];
                StringBuilder sb = new StringBuilder();
                foreach (Share share in comp.Shares)
                {
                    // Each name is followed by CR LF, so the wrapped cell shows one share per line
                    // and ends with a trailing line break.
                    sb.Append(share.Name).Append("\r\n");
                }

                // A computer whose shares all have blank names is treated like one with no shares.
                if (sb.ToString().Trim().Length == 0)
                {
                    continue;
                }
                
                j++;
                if (j > max)
                {
                    break;
                }

                CellFormat format = _formatLeft;

                // Striping follows the computer index i, which also counts the computers that were
                // skipped.
                if (i % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row++, new string[] { comp.Name, sb.ToString() }, format);
            }
            // Top-aligns column A for rows 1 up to the last written row (row is exclusive), so
            // each computer name sits level with the first share in its multi-line cell. The range
            // also includes the header cell in row 1.
            AssessmentExcel.SetCellVerticalAlignment(ref sheet, 1, row, 1, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top);

            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 40 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Counts installations of each name and version pair across the domain's computers, sorts
        /// the pairs and writes one row per pair with its count. The count is per application
        /// entry, so a computer listing the same name and version twice adds two.
        /// </summary>
        public static void MajorApplications(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Major Applications");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Application Name", "Version", "# Computers" }, _formatHeader);

            int max = 0;
            int rowCount = 0;
            Dictionary<string, int> apps = new Dictionary<string, int>();
            //Load array, counting unique name/version combos
            foreach (Computer comp in domain.Computers)
            {
                foreach(Application app in comp.Applications)
                {
                    // Name and version are joined with a pipe to form the dictionary key and split
                    // apart again below. For example, Editor version 2.1 seen on three computers
                    // yields the key Editor|2.1 with a count of 3.
                    string keyName = app.Name + "|" + app.Version;
                    if (!apps.ContainsKey(keyName))
                    {
                        apps.Add(keyName, 0);
                    }
                    int appCount = apps[keyName];
                    apps[keyName] = appCount + 1;
                }
            }

            //Build the sort list
            List<string> appNameList = new List<string>();
            foreach (string s in apps.Keys)
            {
                appNameList.Add(s);
            }
            // Sorting the joined keys orders the rows by the combined name|version text.
            appNameList.Sort();

            //Loop through and display
            max = GetMaxRows(appNameList.Count);
            int ci = 0;
            foreach (string key in appNameList)
            {
                // ci counts rows written and stops the loop at the cap.
                if(ci >= max)
                {
                    break;
                }
                ci++;

                // The split recovers the two parts. Index 1 always exists because every key was
                // built with a pipe between name and version.
                string[] names = key.Split('|');
                string name = names[0];
                string version = names[1];
                int numFound = apps[key];

                CellFormat format = _formatLeft;

                // Striping uses rowCount, which follows the written row order.
                if (rowCount % 2 == 1)
                    format = _formatAlt;
                rowCount++;

                AddToSheet(ref sheet, row++, new string[] { name, version, numFound.ToString() }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 50, 20, 20 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Sorts the domain's DNS records with DnsRecordComparerByIp and lists IP and host. A
        /// record is colored red when its Ip equals that of the record directly before or after it.
        /// The check only looks at neighbours, so it finds repeated IPs only when the comparer
        /// places equal Ip values next to each other.
        /// </summary>
        public static void DomainDns(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Domain DNS");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "IP", "Host" }, _formatHeader);
            //sort
            DnsRecordComparerByIp comparer = new DnsRecordComparerByIp();
            // The sort reorders domain.DnsRecords itself, and any later reader of that list sees
            // the new order.
            domain.DnsRecords.Sort(comparer);

            int max = GetMaxRows(domain.DnsRecords.Count);
            for (int i = 0; i < max; i++)
            {
                DnsRecord dns = domain.DnsRecords[i];
                bool duplicate = false;

                if (i > 0)
                {
                    if (dns.Ip == domain.DnsRecords[i - 1].Ip)
                        duplicate = true;
                }
                // Stopping at max - 1 keeps i + 1 inside the list. In summary mode, a repeat that
                // falls just past the cap is therefore not looked at.
                if (i < max - 1)
                {
                    if (dns.Ip == domain.DnsRecords[i + 1].Ip)
                        duplicate = true;
                }

                CellFormat format = _formatLeft;

                // Duplicates use the red formats, striped by index like other rows.
                if (i % 2 == 1)
                {
                    if (duplicate)
                        format = _formatAltRed;
                    else
                        format = _formatAlt;
                }
                else
                {
                    if (duplicate)
                        format = _formatLeftRed;
                }

                AddToSheet(ref sheet, row++, new string[] { dns.Ip, dns.Hostname }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1,2 }, new int[] { 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Lists scan records that are not marked as non-AD False. Each row shows the Ip, with the
        /// Hostname in parentheses when the two differ, then the listening-port text and the web
        /// server type. The cap comes from GetNonAdServerCount, and rowCount counts only the rows
        /// written.
        /// </summary>
        public static void NonAdDevices(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Non AD Devices");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "Listening Port", "Server Type" }, _formatHeader);

            int max = GetMaxRows(data.GetNonAdServerCount());
            int rowCount = 0;
            for (int i = 0; i < data.ScanRecords.Count; i++)
            {
                ScanRecord record = data.ScanRecords[i];
                string recordName = record.Ip;
                // The label is built before the skip test. The empty catch ignores a failure while
                // reading Hostname and keeps the bare Ip.
                try
                {
                    if(!string.IsNullOrEmpty(record.Hostname) && record.Hostname != record.Ip)
                        recordName = recordName + " (" + record.Hostname + ")";
                }
                catch
                {
                }
                // Only the exact text False excludes a record; any other value, including other
                // casings, is listed.
                if (record.NonAd == "False")
                {
                    continue;
                }

                if (rowCount >= max)
                {
                    break;
                }
                string tempVal = "";
                // Port text comes from GetListeningStatus below protocol 2 and from
                // GetPortListeningStatus from 2 on, whereas WebServers uses
                // GetWebPortListeningStatus.
                if (data.Protocol < 2)
                {
                    tempVal = record.GetListeningStatus();
                }
                else
                {
                    tempVal = record.GetPortListeningStatus();
                }

                CellFormat format = _formatLeft;

                // rowCount is tested before it is incremented, so the second, fourth and later
                // written rows get the striped format.
                if (rowCount % 2 == 1)
                    format = _formatAlt;
                rowCount++;

                AddToSheet(ref sheet, row++, new string[] { recordName, tempVal, record.WebServerType }, format);
            }

            SetColumnWidths(ref sheet, new int[] { 1,2,3 }, new int[] { 30, 30, 30 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Lists assessment results with computer, IP and assessment text: severe results in red
        /// bold, potential ones in red. It counts good, potential and severe results for the pie
        /// chart stored in _mbsaChart. Each record is counted even when the row cap keeps it off
        /// the sheet, so the chart shows the full totals while the sheet may be shortened.
        /// </summary>
        public static void MbsaAssessment(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("MBSA");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer", "IP", "Assessment" }, _formatHeader);

            int goodCount = 0;
            int severeCount = 0;
            int warningCount = 0;

            // Below protocol 2 the results come from the flat data.Msbas list. From 2 on they come
            // from each MsbaRange, each range with its own cap and row counters, while the chart
            // totals run across all ranges.
            if (data.Protocol < 2)
            {
                int max = GetMaxRows(data.Msbas.Count);
                int j = 0;
                int rowCount = 0;

                for (int i = 0; i < data.Msbas.Count; i++)
                {
                    Msba msba = data.Msbas[i];
                    CellFormat format = _formatLeft;

                    if (i % 2 == 1)
                    {
                        format = _formatAlt;
                    }

                    // Matching is case-insensitive and tests SEVERE before POTENTIAL, so text
                    // containing both counts as severe. Anything else counts as good.
                    if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        if (i % 2 == 1)
                            format = _formatAltRedBold;
                        else
                            format = _formatLeftRedBold;

                        j++;
                        severeCount++;
                    }
                    else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        if (i % 2 == 1)
                            format = _formatAltRed;
                        else
                            format = _formatLeftRed;

                        j++;
                        warningCount++;
                    }
                    else
                    {
                        goodCount++;
                    }

                    if (rowCount > max)
                    {
                        continue;
                    }
                    rowCount++;

                    AddToSheet(ref sheet, row++, new string[] { msba.Computer, msba.Ip, msba.Assessment }, format);
                }
            }
            else
            {
                foreach (MsbaRange msbaRange in data.MsbaRanges)
                {
                    int max = GetMaxRows(msbaRange.Msbas.Count);

                    int j = 0;
                    int rowCount = 0;

                    for (int i = 0; i < msbaRange.Msbas.Count; i++)
                    {
                        Msba msba = msbaRange.Msbas[i];
                        CellFormat format = _formatLeft;

                        if (i % 2 == 1)
                        {
                            format = _formatAlt;
                        }

                        if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            if (i % 2 == 1)
                                format = _formatAltRedBold;
                            else
                                format = _formatLeftRedBold;

                            j++;
                            severeCount++;
                        }
                        else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            if (i % 2 == 1)
                                format = _formatAltRed;
                            else
                                format = _formatLeftRed;

                            j++;
                            warningCount++;
                        }
                        else
                        {
                            goodCount++;
                        }

                        rowCount++;

                        if (rowCount > max)
                        {
                            continue;
                        }

                        AddToSheet(ref sheet, row++, new string[] { msba.Computer, msba.Ip, msba.Assessment }, format);
                    }
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });

            // Slices are good, potential, severe, in that order.
            _mbsaChart = Graphics.AddPieChart3D("MBSA", new string[] { "Good", "Potential", "Severe" }, new double[] { goodCount, warningCount, severeCount });

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes contents into consecutive columns from startColumn, all with the one format
        /// passed in; ListeningPorts uses startColumn 2 to put the port headers beside the Computer
        /// header. A True marker switches that cell to _formatWingdings in place of the passed
        /// format, and a False marker blanks it.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int currentColumn = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                // Unlike the color-array overloads, the cell gets no format of its own from
                // CreateCell; it uses the passed format directly.
                Cell cell = new Cell(contents[i]);
                double tempVal;
                if (double.TryParse(contents[i], out tempVal))
                {
                    //Type is a number
                    cell.Type = CellType.Number;
                }
                cell.Format = format;
                if (contents[i] == "!!checkmark-False!!")
                    cell.Value = "";
                else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                sheet[currentColumn++, row] = cell;
            }
        }
        /// <summary>
        /// Starts at column 1.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }
        /// <summary>
        /// Per-cell formats: format[i] goes to column i + 1, so format needs at least as many
        /// entries as contents.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat[] format)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                Cell cell = new Cell(contents[i]);
                double tempVal;
                if (double.TryParse(contents[i], out tempVal))
                {
                    //Type is a number
                    cell.Type = CellType.Number;
                }
                cell.Format = format[i];
                if (contents[i] == "!!checkmark-False!!")
                    cell.Value = "";
                else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                sheet[i + 1, row] = cell;
            }
        }

        public static void Checkmark(ref Worksheet sheet, int col, int row, bool isChecked, bool isRed, int modVal)
        {
            Cell cell = new Cell("\uF0FC");
            if (isRed)
            {
                if (row % 2 == modVal)
                    cell.Format = _formatWingdingsAltRed;
                else
                    cell.Format = _formatWingdingsRed;
            }
            else
            {
                if (row % 2 == modVal)
                    cell.Format = _formatWingdingsAlt;
                else
                    cell.Format = _formatWingdings;
            }
            if (!isChecked)
                cell.Value = "";
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Builds a grid with one row per scan record and one column per watched port, marking the
        /// ports each record reports as up. A first pass records which of the 17 watched ports
        /// appear on any record, and at the end the column of each port that never appeared is
        /// hidden.
        /// </summary>
        public static void ListeningPorts(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Listening Ports");

            // Index k of usedPort belongs to the k-th entry of ports below and to sheet column k +
            // 2, so the detection chain, the header array and the Checkmark calls must stay in the
            // same order.
            bool[] usedPort = new bool[17];

            foreach (ScanRecord sr in data.ScanRecords)
            {
                foreach (Port port in sr.Ports)
                {
                    //Max 17
                    if (port.Number == "21")
                    {
                        usedPort[0] = true;
                    }
                    else if (port.Number == "22")
                    {
                        usedPort[1] = true;
                    }
                    else if (port.Number == "23")
                    {
                        usedPort[2] = true;
                    }
                    else if (port.Number == "25")
                    {
                        usedPort[3] = true;
                    }
                    else if (port.Number == "53")
                    {
                        usedPort[4] = true;
                    }
                    else if (port.Number == "67")
                    {
                        usedPort[5] = true;
                    }
                    else if (port.Number == "80")
                    {
                        usedPort[6] = true;
                    }
                    else if (port.Number == "110")
                    {
                        usedPort[7] = true;
                    }
                    else if (port.Number == "115")
                    {
                        usedPort[8] = true;
                    }
                    else if (port.Number == "143")
                    {
                        usedPort[9] = true;
                    }
                    else if (port.Number == "443")
                    {
                        usedPort[10] = true;
                    }
                    else if (port.Number == "1433")
                    {
                        usedPort[11] = true;
                    }
                    else if (port.Number == "1521")
                    {
                        usedPort[12] = true;
                    }
                    else if (port.Number == "3306")
                    {
                        usedPort[13] = true;
                    }
                    else if (port.Number == "3389")
                    {
                        usedPort[14] = true;
                    }
                    else if (port.Number == "5900")
                    {
                        usedPort[15] = true;
                    }
                    else if (port.Number == "39720")
                    {
                        usedPort[16] = true;
                    }
                }
            }

            int row = 1;
            // Each header text has a line break between the service name and the port, so wrapping
            // shows it on two lines.
            string[] ports = new string[] { "FTP\r\n21/TCP",
                    "SSH\r\n22/TCP",
                    "Telnet\r\n23/TCP",
                    "SMTP\r\n25/TCP",
                    "DNS\r\n53/TCP",
                    "DHCP\r\n67/TCP",
                    "HTTP\r\n80/TCP",
                    "POP\r\n110/TCP",
                    "SFTP\r\n115/TCP",
                    "IMAP\r\n143/TCP",
                    "HTTPS\r\n443/TCP",
                    "SQLServer\r\n1433/TCP",
                    "Oracle\r\n1521/TCP",
                    "MySQL\r\n3306/TCP",
                    "RDP\r\n3389/TCP",
                    "VNC\r\n5900/TCP",
                    "LimeWire\r\n39720/TCP" };

            // Both header calls write row 1. The first fills column A and leaves row unchanged;
            // the second fills columns B onward and then advances row.
            AddToSheet(ref sheet, row, new string[] { "Computer" }, _formatHeader);
            AddToSheet(ref sheet, row++, ports, _formatHeaderCenter, 2);

            int max = GetMaxRows(data.ScanRecords.Count);
            int j = 0;
            for (int i = 0; i < data.ScanRecords.Count; i++)
            {
                ScanRecord record = data.ScanRecords[i];

                string name = record.Ip;
                // Shows the matching computer's name when data knows the Ip, and the Ip itself
                // otherwise.
                Computer comp = data.GetComputerByIp(record.Ip);
                if (comp != null)
                {
                    name = comp.Name;
                }

                // j counts records, and the loop ends once it passes the cap.
                j++;
                if (j > max)
                {
                    break;
                }

                CellFormat format = _formatLeft;

                // The stripe is chosen from the sheet row. With the header on row 1, the first
                // record on row 2 is white and the next one, on row 3, is striped.
                if (row % 2 == 1)
                    format = _formatAlt;

                AddToSheet(ref sheet, row, new string[] { name }, format);
                int cell = 2;
                // These calls must follow the order of the ports array. The fifth argument makes
                // the marks for ports 21, 23, 5900 and 39720 red, and the rest black.
                Checkmark(ref sheet, cell++, row, record.IsPortUp("21"), true, 1); //21
                Checkmark(ref sheet, cell++, row, record.IsPortUp("22"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("23"), true, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("25"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("53"), false, 1);  //53
                Checkmark(ref sheet, cell++, row, record.IsPortUp("67"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("80"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("110"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("115"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("143"), false, 1); //143
                Checkmark(ref sheet, cell++, row, record.IsPortUp("443"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("1433"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("1521"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("3306"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("3389"), false, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("5900"), true, 1);
                Checkmark(ref sheet, cell++, row, record.IsPortUp("39720"), true, 1);

                row++;
            }

            SetColumnWidth(ref sheet, 1, 30);
            SetColumnWidths(ref sheet, 2, 17, 15);
            // A port seen on no record has its column hidden: usedPort[0] maps to column 2 and
            // usedPort[16] to column 18.
            for (int i = 0; i < usedPort.Length; i++)
            {
                if (!usedPort[i])
                    SetColumnHidden(ref sheet, i + 2, true, 15);
            }

            book.Sheets.Add(sheet);
        }
        /// <summary>
        /// Writes one wide row per computer across all domains, gathering hardware, OS, event log,
        /// task, port and disk details into a list whose order must follow the header row. The
        /// extra hardware and OS columns are filled only when Protocol is 2 or higher; below that,
        /// fifteen empty entries are appended instead.
        /// </summary>
        public static void ComputerDetails(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Detailed Computer Analysis");
            int row = 1;

            // The header order defines the order of the details list built below, so a new column
            // must be added in both places at the same position.
            AddToSheet(ref sheet, row++, new string[] { "Computer Name", "O/S", "CPU", "RAM", "IP Addresses", "DNS Entries", "Last Login", "Last 5 System Error Msgs", "Last 5 Application Error Msgs", "Scheduled Tasks", "Listening Ports", "Disk Capacity", "Service Tag", "CPU Count", "CPU Core Count", "Windows Key", "Make and Model", "Memory Banks", "CPUs", "System Slots", "NICs", "DEP", "OS Manufacturer", "OS Version", "OS Caption", "OS Virtual Memory", "OS System Directory", "OS Windows Directory", }, _formatHeader);

            // The cap counts computers across all domains together through j.
            int max = GetMaxRows(data.GetComputersCount());
            int j = 0;
            foreach (Domain domain in data.Domains)
            {
                // tempList refers to domain.Computers itself, so the Sort reorders the domain's
                // list in place. It uses the default comparer for Computer, which must be
                // comparable or the call throws.
                List<Computer> tempList = domain.Computers;
                tempList.Sort();
                for (int i = 0; i < tempList.Count; i++)
                {
                    j++;
                    if (j > max)
                    {
                        break;
                    }

                    List<string> details = new List<string>();

                    Computer comp = tempList[i];
                    details.Add(comp.Name);
                    details.Add(comp.OperatingSystems);
                    string cpu = comp.Cpu;
                    // ProcessorName, when present, replaces the Cpu text.
                    if (!string.IsNullOrEmpty(comp.ProcessorName))
                        cpu = comp.ProcessorName;
                    details.Add(cpu);
                    string ram = comp.Ram;
                    // The MB unit is added only when there is a value, so a blank RAM entry stays
                    // blank.
                    if (ram.Trim().Length > 0)
                        ram = ram + " MB";
                    details.Add(ram);
                    details.Add(comp.IpAddresses);
                    details.Add(comp.DnsEntries);
                    details.Add(comp.LastLogin);
                    if (comp.SystemEventLog.Trim().Length > 0)
                        details.Add(comp.SystemEventLog);
                    else
                        details.Add("");
                    if (comp.ApplicationEventLog.Trim().Length > 0)
                        details.Add(comp.ApplicationEventLog);
                    else
                        details.Add("");
                    if (comp.ScheduledTasks.Trim().Length > 0)
                        details.Add(comp.ScheduledTasks);
                    else
                        details.Add("");
                    
                    StringBuilder sb = new StringBuilder();
                    // From protocol 2 on, IpAddresses is split on commas, and each address's scan
                    // record adds its port descriptions, joined with commas across all addresses.
                    // The split parts are passed to GetScanRecordByIp untrimmed.
                    if (data.Protocol >= 2)
                    {
                        //Changed to a string of IPs
                        string[] ipPort = comp.IpAddresses.Split(',');
                        foreach (string port in ipPort)
                        {
                            ScanRecord record = data.GetScanRecordByIp(port);
                            if (record != null)
                            {
                                foreach (Port tempPort in record.Ports)
                                {
                                    string tempString = tempPort.GetDescription();
                                    if (sb.Length > 0)
                                        sb.Append(", " + tempString);
                                    else
                                        sb.Append(tempString);
                                }
                            }
                        }
                    }
                    if (sb.Length > 0)
                        details.Add(sb.ToString());
                    else
                        details.Add("");

                    StringBuilder sbPortUsed = new StringBuilder();
                    if (comp.Disks.Count > 0)
                    {
                        foreach (Disk disk in comp.Disks)
                        {
                            // Each disk gives one line with drive, free GB and total GB, written
                            // with AppendLine, so the cell ends with a line break.
                            sbPortUsed.AppendLine(disk.Drive + " " + disk.Avail + " GB free / " + disk.Total + " GB total");
                        }
                    }
                    if (sbPortUsed.Length > 0)
                        details.Add(sbPortUsed.ToString());
                    else
                        details.Add("");
                    if (data.Protocol >= 2)
                    {
                        if (comp.ServiceTag.Trim().Length > 0)
                            details.Add(comp.ServiceTag);
                        else
                            details.Add("");
                        if (comp.CpuCount.Trim().Length > 0)
                            details.Add(comp.CpuCount);
                        else
                            details.Add("");
                        if (comp.CpuCoreCount.Trim().Length > 0)
                            details.Add(comp.CpuCoreCount);
                        else
                            details.Add("");
                        if (comp.WindowsKey.Trim().Length > 0)
                            details.Add(comp.WindowsKey);
                        else
                            details.Add("");
                        if (comp.MakeModel.Trim().Length > 0)
                            details.Add(comp.MakeModel);
                        else
                            details.Add("");

                        StringBuilder sbMemoryBanks = new StringBuilder();
                        if (comp.MemoryBanks.Count > 0)
                        {
                            foreach (MemoryBank bank in comp.MemoryBanks)
                            {
                                try
                                {
                                    // Available must convert to a bool. A bank whose value does
                                    // not convert makes Convert.ToBoolean throw and is left out by
                                    // the empty catch. A free slot prints a placeholder line in
                                    // place of its details.
                                    bool isAvailable = Convert.ToBoolean(bank.Available);
                                    if (isAvailable)
                                    {
                                        sbMemoryBanks.AppendLine("<slot available>");
                                    }
                                    else
                                    {
                                        sbMemoryBanks.AppendLine(bank.Name + " : " + bank.Form + "-" + bank.Detail + "-" + bank.Size + "-" + bank.Speed + " MHz");
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        if (sbMemoryBanks.Length > 0)
                            details.Add(sbMemoryBanks.ToString());
                        else
                            details.Add("");

                        StringBuilder sbCpus = new StringBuilder();
                        if (comp.Cpus.Count > 0)
                        {
                            sbCpus.AppendLine("CPUs:");
                            foreach (Cpu cpux in comp.Cpus)
                            {
                                sbCpus.AppendLine(cpux.Name + " : " + cpux.Tag + "-" + cpux.Cores);
                            }
                        }
                        if (sbCpus.Length > 0)
                            details.Add(sbCpus.ToString());
                        else
                            details.Add("");

                        StringBuilder sbSlots = new StringBuilder();
                        if (comp.SystemSlots.Count > 0)
                        {
                            foreach (SystemSlot slot in comp.SystemSlots)
                            {
                                sbSlots.AppendLine(slot.Name + " : " + slot.Slot + "-" + slot.Usage + "-" + slot.Status);
                            }
                        }
                        if (sbSlots.Length > 0)
                            details.Add(sbSlots.ToString());
                        else
                            details.Add("");

                        StringBuilder sbNics = new StringBuilder();
                        if (comp.Nics.Count > 0)
                        {
                            foreach (Nic nic in comp.Nics)
                            {
                                sbNics.AppendLine(nic.MacAddress + " : " + nic.IpAddresses + "-" + nic.ServiceName + "-" + nic.Caption);
                            }
                        }
                        if (sbNics.Length > 0)
                            details.Add(sbNics.ToString());
                        else
                            details.Add("");
                        // When comp.Os is null no OS columns are added, so that row is shorter
                        // than the header.
                        if (comp.Os != null)
                        {
                            if (comp.Os.Dep.Trim().Length > 0)
                                details.Add(comp.Os.Dep);
                            else
                                details.Add("");
                            if (comp.Os.Manufacturer.Trim().Length > 0)
                                details.Add(comp.Os.Manufacturer);
                            else
                                details.Add("");
                            if (comp.Os.OsVersion.Trim().Length > 0)
                                details.Add(comp.Os.OsVersion);
                            else
                                details.Add("");
                            if (comp.Os.Caption.Trim().Length > 0)
                                details.Add(comp.Os.Caption);
                            else
                                details.Add("");
                            if (comp.Os.VirtualMemory.Trim().Length > 0)
                                details.Add(comp.Os.VirtualMemory);
                            else
                                details.Add("");
                            if (comp.Os.SystemDir.Trim().Length > 0)
                                details.Add(comp.Os.SystemDir);
                            else
                                details.Add("");
                            if (comp.Os.WindowsDir.Trim().Length > 0)
                                details.Add(comp.Os.WindowsDir);
                            else
                                details.Add("");
                        }
                    }
                    else
                    {
                        // Fifteen empty entries fill the columns after the disk column.
                        for (int k = 0; k < 15; k++) details.Add("");
                    }
                    
                    CellFormat format = _formatTop;

                    // Top-aligned so the multi-line cells in a row read from the top. Striping
                    // follows the per-domain index i.
                    if (i % 2 == 1)
                        format = _formatAltTop;

                    AddToSheet(ref sheet, row++, details.ToArray(), format);
                }

            }

            // Columns 1 through 50 all get width 30, which covers every detail column.
            SetColumnWidths(ref sheet, 1, 50, 30);
                
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds a Charts sheet that stacks pie charts spanning columns 0 to 12: operating
        /// systems, user logins, computer logins, assessment results, patches when present, and
        /// security groups. Each chart spans 19 rows plus 1 row of padding, so they start at rows
        /// 0, 20, 40, 60, 80 and 100. The row advance for the patch slot happens even without a
        /// patch chart, so the group chart always starts at row 100. Any exception ends the method
        /// without adding the sheet.
        /// </summary>
        public static void CreateCharts(Workbook book, NetworkAssessmentModel data)
        {
            try
            {
                // When there are no operating system counts, no Charts sheet is built, so the
                // login and group charts are left out too.
                SortedDictionary<string, int> osCounts = data.GetOperatingSystemCounts("Other");

                if (osCounts.Count < 1)
                    return;

                Dictionary<string, int> osGraph = new Dictionary<string, int>(osCounts);

                Worksheet sheet = new Worksheet("Charts");

                Independentsoft.Office.Spreadsheet.Drawing.DrawingObjects objects = new Independentsoft.Office.Spreadsheet.Drawing.DrawingObjects();

                int row = 0;
                int height = 19;
                int pad = 1;
                Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor anchor = Graphics.AddPieChart3D("Operating Systems", osGraph);
                anchor.Start.Column = 0;
                anchor.Start.Row = row;
                anchor.End.Column = 12;
                anchor.End.Row = row + height;
                objects.Anchors.Add(anchor);
                row = row + height + pad;

                _userChart.Start.Column = 0;
                _userChart.Start.Row = row;
                _userChart.End.Column = 12;
                _userChart.End.Row = row + height;
                objects.Anchors.Add(_userChart);
                row = row + height + pad;

                _computerChart.Start.Column = 0;
                _computerChart.Start.Row = row;
                _computerChart.End.Column = 12;
                _computerChart.End.Row = row + height;
                objects.Anchors.Add(_computerChart);
                row = row + height + pad;

                _mbsaChart.Start.Column = 0;
                _mbsaChart.Start.Row = row;
                _mbsaChart.End.Column = 12;
                _mbsaChart.End.Row = row + height;
                objects.Anchors.Add(_mbsaChart);
                row = row + height + pad;

                if (_patchChart != null)
                {
                    _patchChart.Start.Column = 0;
                    _patchChart.Start.Row = row;
                    _patchChart.End.Column = 12;
                    _patchChart.End.Row = row + height;
                    objects.Anchors.Add(_patchChart);
                }
                row = row + height + pad;

                // Groups without users are derived as total groups minus groups with users; 12
                // groups of which 9 have users give slices of 9 and 3.
                int withGroup = data.GetGroupsWithUsersCount();
                int withoutGroup = data.GetGroupsCount() - withGroup;
                Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor _groupChart = Graphics.AddPieChart3D("Security Groups", new string[] { "With Users", "Without Users" }, new double[] { withGroup, withoutGroup });
                _groupChart.Start.Column = 0;
                _groupChart.Start.Row = row;
                _groupChart.End.Column = 12;
                _groupChart.End.Row = row + height;
                objects.Anchors.Add(_groupChart);

                // All anchors are attached together once the layout is done.
                sheet.DrawingObjects = objects;

                book.Sheets.Add(sheet);
            }
            catch
            {
            }
        }

        /// <summary>
        /// From protocol 4 on, writes one row per issue per assessed computer, with computer,
        /// issue, score and result, and merges each computer's name cells into one. A score
        /// containing failed counts as non-critical when it also contains non-critical, and as
        /// critical otherwise; other scores count as good. The sheet and _patchChart are produced
        /// only when at least one issue exists.
        /// </summary>
        public static void MbsaPatches(Workbook book, NetworkAssessmentModel data)
        {
            Worksheet sheet = new Worksheet("Patches");
            int row = 1;

            AddToSheet(ref sheet, row++, new string[] { "Computer", "Issue", "Score", "Assessment" }, _formatHeader);

            int goodCount = 0;
            int severeCount = 0;
            int warningCount = 0;
            bool hadIssue = false;

            if (data.Protocol >= 4)
            {
                foreach (MsbaRange msbaRange in data.MsbaRanges)
                {
                    int max = GetMaxRows(msbaRange.Msbas.Count);
                    int j = 0;

                    for (int i = 0; i < msbaRange.Msbas.Count; i++)
                    {
                        Msba msba = msbaRange.Msbas[i];

                        // startRow records where this computer's rows begin so they can be merged
                        // afterwards.
                        int startRow = row;
                        bool severeCompFound = false;
                        bool warningCompFound = false;
                        foreach (MbsaIssue issue in msba.IssueList)
                        {
                            hadIssue = true;

                            CellFormat format = _formatLeft;

                            if (i % 2 == 1)
                            {
                                format = _formatAlt;
                            }

                            // The failed test ignores case, while the non-critical test is
                            // case-sensitive.
                            if (issue.Score.ToLower().IndexOf("failed") >= 0)
                            {
                                if (issue.Score.IndexOf("non-critical") >= 0)
                                {
                                    if (i % 2 == 1)
                                        format = _formatAltRed;
                                    else
                                        format = _formatLeftRed;

                                    warningCount++;
                                    warningCompFound = true;
                                }
                                else
                                {
                                    if (i % 2 == 1)
                                        format = _formatAltRedBold;
                                    else
                                        format = _formatLeftRedBold;

                                    severeCount++;
                                    severeCompFound = true;
                                }

                            }
                            else
                            {
                                goodCount++;
                            }

                            // j caps the issue rows written per range. The counting above runs
                            // first, so the chart totals include issues beyond the cap.
                            if (j > max)
                            {
                                continue;
                            }
                            j++;

                            AddToSheet(ref sheet, row++, new string[] { msba.Computer, issue.Issue, issue.Score, issue.Result }, format);
                        }
                        // For a computer whose rows run from 5 to 7, row is 8 afterwards and the
                        // merge covers A5:A7; a single row gives A5:A5.
                        if (row - startRow > 0)
                        {
                            //Col A (computer name) needs merging
                            int endRow = row - 1;
                            MergedCell tempCell = new MergedCell("A" + startRow.ToString() + ":A" + endRow.ToString());
                            sheet.MergedCells.Add(tempCell);

                            CellFormat tCell = _formatLeft;

                            // The merged computer cell shows the worst result among its issues:
                            // red bold if any is critical, red if any is non-critical, plain
                            // otherwise, striped by the computer's index i.
                            if (severeCompFound)
                            {
                                if (i % 2 == 1)
                                    tCell = _formatAltRedBold;
                                else
                                    tCell = _formatLeftRedBold;
                            }
                            else if (warningCompFound)
                            {
                                if (i % 2 == 1)
                                    tCell = _formatAltRed;
                                else
                                    tCell = _formatLeftRed;
                            }
                            else
                            {
                                if (i % 2 == 1)
                                    tCell = _formatAlt;
                                else
                                    tCell = _formatLeft;
                            }

                            // The format goes on the first cell, which is the one a merged range
                            // displays.
                            sheet[1, startRow].Format = tCell;
                        }
                    }
                }
            }
            if (hadIssue)
            {
                SetColumnWidths(ref sheet, new int[] { 1,2,3,4 }, new int[] { 30, 30, 30, 50 });

                // Slice order is good, critical, non-critical.
                _patchChart = Graphics.AddPieChart3D("Patches", new string[] { "Good", "Critical", "Non-Critical" }, new double[] { goodCount, severeCount, warningCount });

                book.Sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Linear search for the first user whose DisplayName equals displayName exactly
        /// (case-sensitive); returns null when none matches.
        /// </summary>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            User returnValue = null;
            foreach (User user in domain.Users)
            {
                if (user.DisplayName == displayName)
                {
                    returnValue = user;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Writes one row per scanned host: its Ip, a risk level, the counts of vulnerability and
        /// warning issues, and the distinct ports involved. Risk is High when any issue has type
        /// vulnerability, Medium when any has type warning, and Low otherwise. Types are compared
        /// case-insensitively, and issues of other types are ignored.
        /// </summary>
        public static void VulnerabilitySummary(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData)
        {
            if (vulnData == null || vulnData.HostList.Count < 1)
                return;

            Worksheet sheet = new Worksheet("Vulnerability Summary");
            int row = 1;
            int sort = 0;
            
            AddToSheet(ref sheet, row++, new string[] { "External IP Address", "Risk", "# Security Holes", "# Warnings", "Port and Protocol" }, _formatHeader);

            // HostList is walked through its dictionary enumerator and each entry's Value is cast
            // to VulnerabilityHost, so rows follow the collection's enumeration order.
            System.Collections.IDictionaryEnumerator allHosts = vulnData.HostList.GetEnumerator();
            while (allHosts.MoveNext())
            {
                // A host that fails anywhere in this block, for instance on the cast, is skipped
                // by the empty catch without stopping the other hosts.
                try
                {
                    VulnerabilityHost host = (VulnerabilityHost)allHosts.Value;
                    string risk = "Low";
                    string port = "";
                    int hCount = 0;
                    int wCount = 0;

                    List<string> portNumbers = new List<string>();
                    foreach (IssueAndFix fix in host.IssueList)
                    {
                        if (fix.Type.ToLower() == "vulnerability")
                        {
                            // Each port is kept once, in first-seen order. A vulnerability on 80,
                            // a warning on 80 and a warning on 443 give 1 hole, 2 warnings, ports
                            // 80, 443 and risk High.
                            if (!portNumbers.Contains(fix.Port))
                                portNumbers.Add(fix.Port);

                            hCount++;
                        }
                        else if (fix.Type.ToLower() == "warning")
                        {
                            if (!portNumbers.Contains(fix.Port))
                                portNumbers.Add(fix.Port);

                            wCount++;
                        }
                    }

                    foreach (string num in portNumbers)
                    {
                        if (port == "")
                            port = num;
                        else
                            port = port + ", " + num;
                    }

                    CellFormat format = _formatLeft;
                    CellFormat format2 = _formatLeft;
                    if (hCount > 0)
                    {
                        risk = "High";
                        format = _formatLeftRedBold;
                    }
                    else if (wCount > 0)
                    {
                        risk = "Medium";
                        format = _formatLeftRed;
                    }

                    // sort counts the hosts written so far, so the second, fourth and later hosts
                    // take striped formats. A High or Medium risk cell keeps its red text on the
                    // striped background.
                    if (sort++ % 2 == 1)
                    {
                        format2 = _formatAlt;
                        if (risk == "High")
                            format = _formatAltRedBold;
                        else if (risk == "Medium")
                            format = _formatAltRed;
                    }

                    // Only column B uses the risk format; the other columns use the plain or
                    // striped format.
                    AddToSheet(ref sheet, row++, new string[] { host.Ip, risk, hCount.ToString(), wCount.ToString(), port }, new CellFormat[] {format2, format, format2, format2, format2 });
                }
                catch
                {
                }
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 20, 20, 20, 20, 40 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes one block per host: a merged banner row with the host Ip, a column header row,
        /// and one row per issue with its type, port and issue text. The stripe restarts for each
        /// host.
        /// </summary>
        public static void VulnerabilityDetails(Workbook book, NetworkAssessmentModel data, VulnerabilityScan vulnData)
        {
            if (vulnData == null || vulnData.HostList.Count < 1)
                return;

            Worksheet sheet = new Worksheet("Vulnerability Details");
            int row = 1;

            System.Collections.IDictionaryEnumerator allHosts = vulnData.HostList.GetEnumerator();
            while (allHosts.MoveNext())
            {
                int sort = 0;
                // Each block after the first starts two rows below where the previous one ended. A
                // first host with three issues fills rows 1 to 5, leaving row at 6, so the next
                // banner goes on row 8.
                if (row != 1)
                    row += 2;

                try
                {
                    VulnerabilityHost host = (VulnerabilityHost)allHosts.Value;
                    MergedCell header = new MergedCell("A" + row + ":C" + row);
                    sheet.MergedCells.Add(header);
                    // The banner text sits in column A; B and C are written empty with the same
                    // format and covered by the A to C merge.
                    AddToSheet(ref sheet, row++, new string[] { "Security Issues and Fixes: "+host.Ip, "", "" }, new CellFormat[] { _formatHeaderVuln, _formatHeaderVuln, _formatHeaderVuln });
                    AddToSheet(ref sheet, row++, new string[] { "Type", "Port", "Issue and Fix" }, _formatHeader);

                    foreach (IssueAndFix issue in host.IssueList)
                    {
                        CellFormat format = _formatLeft;
                        CellFormat format2 = _formatLeft;
                        if (sort % 2 == 1)
                        {
                            format = _formatAlt;
                            format2 = _formatAlt;
                        }

                        // Only the type column is colored: red bold for vulnerability and red for
                        // warning, compared case-insensitively.
                        if (issue.Type.ToLower() == "vulnerability")
                        {
                            if (sort % 2 == 1)
                                format2 = _formatAltRedBold;
                            else
                                format2 = _formatLeftRedBold;
                        }
                        else if (issue.Type.ToLower() == "warning")
                        {
                            if (sort % 2 == 1)
                                format2 = _formatAltRed;
                            else
                                format2 = _formatLeftRed;
                        }

                        AddToSheet(ref sheet, row++, new string[] { issue.Type, issue.Port, issue.Issue }, new CellFormat[] { format2, format, format });
                        sort++;
                    }

                }
                catch
                {
                }
            }

            SetColumnWidths(ref sheet, new int[] {1,2,3 }, new int[] { 20, 20, 100 });

            book.Sheets.Add(sheet);
        }

        public static CellFormat SetYesNoNaFormat(ref string val, int row, bool withThickRight)
        {
            CellFormat formatT = _formatLeft;
            if (val.ToLower() == "n/a")
            {
                if (row % 2 == 0)
                {
                    if(withThickRight)
                        formatT = _formatWingdingsGrayThick;
                    else
                        formatT = _formatWingdingsGray;
                }
                else
                {
                    if(withThickRight)
                        formatT = _formatWingdingsAltGrayThick;
                    else
                        formatT = _formatWingdingsAltGray;
                }
                val = "l";
                formatT.Font.Size = 10;
            }
            else if (val.ToLower() == "true")
            {
                if (row % 2 == 0)
                {
                    if(withThickRight)
                        formatT = _formatWingdingsGreenThick;
                    else
                        formatT = _formatWingdingsGreen;
                }
                else
                {
                    if(withThickRight)
                        formatT = _formatWingdingsAltGreenThick;
                    else
                        formatT = _formatWingdingsAltGreen;
                }
                val = "\uF0FC";
                formatT.Font.Size = 14;
                formatT.Font.Bold = true;
            }
            else
            {
                if (row % 2 == 0)
                {
                    if(withThickRight)
                        formatT = _formatWingdingsRedThick;
                    else
                        formatT = _formatWingdingsRed;
                }
                else
                {
                    if(withThickRight)
                        formatT = _formatWingdingsAltRedThick;
                    else
                        formatT = _formatWingdingsAltRed;
                }
                val = "\uF0FB";
                formatT.Font.Size = 14;
                formatT.Font.Bold = true;
            }
            return formatT;
        }

        /// <summary>
        /// Builds a grid of antivirus, antispyware and firewall status per computer under a two-row
        /// header, with the group titles merged across B to D, E to G and H to J. A computer gets
        /// as many rows as its longer product list, one row when it has no products but an
        /// installed firewall, and none otherwise. Yes/no/n-a cells go through SetYesNoNaFormat,
        /// which replaces their text with symbol characters.
        /// </summary>
        public static void SecurityCenter(Workbook book, Domain domain)
        {
            Worksheet sheet = new Worksheet("Security Center");
            int row = 1;
            
            // Thick formats at indexes 0, 3 and 6 draw a medium right border after the Computer
            // column and after each product group.
            CellFormat[] cArray = new CellFormat[10];
            for (int i = 0; i < 10; i++)
                cArray[i] = _formatHeader;
            cArray[0] = _formatHeaderThick;
            cArray[3] = _formatHeaderThick;
            cArray[6] = _formatHeaderThick;
            
            AddToSheet(ref sheet, row++, new string[] { "Computer", "Antivirus", "", "", "Antispyware", "", "", "Windows Firewall Settings", "", ""}, cArray);
            
            for (int i = 0; i < 10; i++)
                cArray[i] = _formatHeaderSub;
            cArray[0] = _formatHeaderSubThick;
            cArray[3] = _formatHeaderSubThick;
            cArray[6] = _formatHeaderSubThick;

            AddToSheet(ref sheet, row++, new string[] { "", "Name", "Enabled", "Up-to-date", "Name", "Enabled", "Up-to-date", "Domain On", "Private On", "Public On" }, cArray);

            int max = GetMaxRows(domain.Computers.Count);
            // j counts the computers that produce rows and drives the stripe. It starts at 1, so
            // the first such computer gets j = 2, an even value, and white formats.
            int j = 1;

            for (int i = 0; i < max; i++)
            {
                Computer comp = domain.Computers[i];
                Color backgroundColor = Color.Black;
                Color foregroundColor = Color.White;
                Color borderColor = Color.Black;

                CellFormat format = _formatLeft;
                CellFormat format2 = _formatCenter;

                SecurityCenter avSec = null;
                SecurityCenter spywareSec = null;

                // Example: two antivirus products and one antispyware product give this computer
                // two rows.
                int loopCount = Math.Max(comp.AntiSpywareProducts.Count, comp.AntiVirusProducts.Count);
                loopCount = Math.Max(loopCount, 0);
                if (loopCount == 0)
                {
                    // Installed is compared case-insensitively with true.
                    if (comp.windowsFirewall.Installed.ToLower() == "true")
                        loopCount = 1;
                }

                if (loopCount > 0)
                    j++;
                for (int k = 0; k < loopCount; k++)
                {
                    string[] rowArray = new string[10];
                    CellFormat[] formatArray = new CellFormat[10];
                    for (int tVal = 0; tVal < rowArray.Length; tVal++)
                    {
                        rowArray[tVal] = "";
                        formatArray[tVal] = _formatLeft;
                    }

                    // Reading past the end of a product list throws and is caught, leaving the
                    // variable unchanged. avSec and spywareSec are declared per computer, so each
                    // stays null until an entry has been read for this computer.
                    try
                    {
                        avSec = comp.AntiVirusProducts[k];
                    }
                    catch
                    {
                    }
                    try
                    {
                        spywareSec = comp.AntiSpywareProducts[k];
                    }
                    catch
                    {
                    }

                    // Rows after the first leave the name blank and merge their column A cell with
                    // the row above.
                    if (k == 0)
                    {
                        rowArray[0] = comp.Name;
                    }
                    else
                    {
                        rowArray[0] = "";
                        MergedCell tempCell = new MergedCell("A" + (row - 1) + ":A" + row);
                        sheet.MergedCells.Add(tempCell);
                    }

                    if (j % 2 == 1)
                        formatArray[0] = _formatAlt;

                    // With no antivirus entry, the first row shows N/A, which SetYesNoNaFormat
                    // turns into the gray symbol. Later rows blank those cells and merge B to D
                    // with the row above.
                    if (avSec == null)
                    {
                        if (k == 0)
                        {
                            rowArray[1] = "N/A";
                            rowArray[2] = "N/A";
                            rowArray[3] = "N/A";
                        }
                        else
                        {
                            rowArray[1] = "";
                            rowArray[2] = "";
                            rowArray[3] = "";
                            MergedCell tempCell = new MergedCell("B" + (row - 1) + ":B" + row);
                            sheet.MergedCells.Add(tempCell);
                            tempCell = new MergedCell("C" + (row - 1) + ":C" + row);
                            sheet.MergedCells.Add(tempCell);
                            tempCell = new MergedCell("D" + (row - 1) + ":D" + row);
                            sheet.MergedCells.Add(tempCell);
                        }
                    }
                    else
                    {
                        rowArray[1] = avSec.Name;
                        rowArray[2] = avSec.IsEnabled;
                        rowArray[3] = avSec.UpToDate;
                    }

                    if (j % 2 == 1)
                        formatArray[1] = _formatAlt;

                    // The enabled and up-to-date cells are converted, and the up-to-date cell gets
                    // the thick right border that closes the antivirus group.
                    formatArray[2] = SetYesNoNaFormat(ref rowArray[2], j, false);
                    formatArray[3] = SetYesNoNaFormat(ref rowArray[3], j, true);

                    if (spywareSec == null)
                    {
                        if (k == 0)
                        {
                            rowArray[4] = "N/A";
                            rowArray[5] = "N/A";
                            rowArray[6] = "N/A";
                        }
                        else
                        {
                            rowArray[4] = "";
                            rowArray[5] = "";
                            rowArray[6] = "";
                            MergedCell tempCell = new MergedCell("E" + (row - 1) + ":E" + row);
                            sheet.MergedCells.Add(tempCell);
                            tempCell = new MergedCell("F" + (row - 1) + ":F" + row);
                            sheet.MergedCells.Add(tempCell);
                            tempCell = new MergedCell("G" + (row - 1) + ":G" + row);
                            sheet.MergedCells.Add(tempCell);
                        }
                    }
                    else
                    {
                        rowArray[4] = spywareSec.Name;
                        rowArray[5] = spywareSec.IsEnabled;
                        rowArray[6] = spywareSec.UpToDate;
                    }

                    if (j % 2 == 1)
                        formatArray[4] = _formatAlt;

                    formatArray[5] = SetYesNoNaFormat(ref rowArray[5], j, false);
                    formatArray[6] = SetYesNoNaFormat(ref rowArray[6], j, true);

                    // Firewall settings appear only on a computer's first row; later rows blank
                    // them and merge H to J with the row above.
                    if (k == 0)
                    {
                        if (comp.windowsFirewall.Installed.ToLower() == "true")
                        {
                            rowArray[7] = comp.windowsFirewall.DomainSettingOn;
                            rowArray[8] = comp.windowsFirewall.PrivateSettingOn;
                            rowArray[9] = comp.windowsFirewall.PublicSettingOn;
                        }
                        else
                        {
                            rowArray[7] = "N/A";
                            rowArray[8] = "N/A";
                            rowArray[9] = "N/A";
                        }
                    }
                    else
                    {
                        rowArray[7] = "";
                        rowArray[8] = "";
                        rowArray[9] = "";
                        MergedCell tempCell = new MergedCell("H" + (row - 1) + ":H" + row);
                        sheet.MergedCells.Add(tempCell);
                        tempCell = new MergedCell("I" + (row - 1) + ":I" + row);
                        sheet.MergedCells.Add(tempCell);
                        tempCell = new MergedCell("J" + (row - 1) + ":J" + row);
                        sheet.MergedCells.Add(tempCell);
                    }
                    formatArray[7] = SetYesNoNaFormat(ref rowArray[7], j, false);
                    formatArray[8] = SetYesNoNaFormat(ref rowArray[8], j, false);
                    formatArray[9] = SetYesNoNaFormat(ref rowArray[9], j, false);

                    // Column A is finally set to a thick-border format, replacing the stripe
                    // chosen earlier, so the name column keeps its separator.
                    if (j % 2 == 1)
                    {
                        formatArray[0] = _formatAltThick;
                    }
                    else
                    {
                        formatArray[0] = _formatLeftThick;
                    }
                    AddToSheet(ref sheet, row++, rowArray, formatArray);
                }
            }

            // The header merges are added after the data rows. A1:A2 joins the Computer title
            // across both header rows.
            MergedCell header = new MergedCell("B1:D1");
            sheet.MergedCells.Add(header);
            header = new MergedCell("E1:G1");
            sheet.MergedCells.Add(header);
            header = new MergedCell("H1:J1");
            sheet.MergedCells.Add(header);
            header = new MergedCell("A1:A2");
            sheet.MergedCells.Add(header);

            // Name columns are wide and the symbol columns narrow.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 30, 30, 12, 12, 30, 12, 12, 12, 12, 12 });

            book.Sheets.Add(sheet);
       }
    }
}
