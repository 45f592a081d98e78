/*
 * Builds a two-sheet spreadsheet. The first sheet grades each included computer, grouped by
 * domain, in up to ten security categories plus an overall grade; the second is a rubric that
 * explains the grades. GenerateAssessmentDocument runs the steps in order. It rebuilds the shared
 * static cell formats in SetStyles and hands the exception survey, when present, to
 * ListOfAccoutException with the variables object. It then builds the report card with SetMain and
 * the rubric with SetRubrik, and saves both to the stream. SetMain writes a header row per domain
 * through SetColumnHeaders and a row per computer through AddRowToWorkSheet, and CreateScoreCell
 * colors each grade. The template and flags on the variables object decide which columns, stars
 * and rubric rows appear, so SetMain must run before SetRubrik.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Consolidated;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.Consolidated
{
    /// <summary>
    /// Every member is static, and all state lives in the static CellFormat fields. SetStyles must
    /// fill those fields before any sheet or cell method reads them.
    /// </summary>
    public class ConsolidatedSecurityReportCardReportExcel
    {
        /// <summary>
        /// Lookup category passed with every IL8NHelper._getstring call, so each S-numbered key is
        /// resolved within this group of localized strings, with the English text supplied
        /// alongside it.
        /// </summary>
        public const string category = "SecurityReportCard";

        /// <summary>
        /// Header-row format: medium top edge, thin edges elsewhere, and centered, wrapped, bold
        /// white text on a solid fill. FirstColumnFormat and LastColumnFormat are clones that
        /// thicken the left or right edge, so each domain table gets a medium outer frame.
        /// </summary>
        private static CellFormat ColumnHeaderFormat;
        private static CellFormat FirstColumnFormat;
        private static CellFormat LastColumnFormat;
        /// <summary>
        /// Name-cell formats for alternating computer rows. Both have the same border, left
        /// alignment and bold font and differ only in fill, and the rubric sheet reuses them for
        /// its row banding.
        /// </summary>
        private static CellFormat ComputerNameFormat;
        private static CellFormat ComputerNameFormatAt;

        /// <summary>
        /// One format per grade letter, chosen by CreateScoreCell from the first character of the
        /// grade text. NACellFormat covers the dash that is shown when no grade can be determined.
        /// </summary>
        private static CellFormat ACellFormat;
        private static CellFormat BCellFormat;
        private static CellFormat CCellFormat;
        private static CellFormat DCellFormat;
        private static CellFormat FCellFormat;
        private static CellFormat NACellFormat;
        private static CellFormat OverCellFormat;

        /// <summary>
        /// Returns the report as bytes. A fresh variables object carries only the optional custom
        /// template, so exception flags, row banding and applicability start from that object's
        /// defaults, and the workbook is written into a memory stream. GenerateAssessmentDocument
        /// catches and prints any exception, so a failed build returns whatever reached the stream,
        /// possibly an empty array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, Openvas.OpenVas7.OpenVas7Scan[] scans, AssessmentData data, SecurityAssessment securityData, Survey.Model.Survey exceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, CustomReportTemplate passedCustomReportTemplate = null)
        {
            ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables = new ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables();
            consolidatedSecurityReportCardReportVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream stream = new MemoryStream();
            // The variables object is filled in during this call: exception flags from the survey,
            // row banding and network vulnerability applicability all end up on it.
            GenerateAssessmentDocument(theme, data, securityData, scans, exceptionSurvey, stream, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables);
            return stream.ToArray();
        }

        /// <summary>
        /// Builds and saves the workbook to outStream. Any exception is caught, its message is
        /// printed to the console and the method returns normally, so a caller sees a failure only
        /// through what the stream holds.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, SecurityAssessment securityData, Openvas.OpenVas7.OpenVas7Scan[] scans, Survey.Model.Survey exceptionSurvey, Stream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            System.Globalization.CultureInfo orginalCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The report style from data is stored on the variables object and adjusted below, and
            // the page-layout call near the end reads it from there.
            consolidatedSecurityReportCardReportVariables._reportStyle = data.reportStyle;
            try
            {
                // Portrait orientation and a header padding of 80 are set here, before the layout
                // step reads this style.
                consolidatedSecurityReportCardReportVariables._reportStyle.IsLandscape = false;
                consolidatedSecurityReportCardReportVariables._reportStyle.HeaderPadding = 80;

                // Must precede SetMain and SetRubrik, because every header, name and grade cell
                // takes one of these static formats. They are rebuilt on every call, so report
                // builds running at the same time share and overwrite the same objects.
                SetStyles();

                // Without a survey, ListOfAccoutException is not called and the exception flags
                // keep whatever values the variables object already holds.
                if (exceptionSurvey != null)
                {
                    ConsolidatedSecurityReportCardReport.ListOfAccoutException(exceptionSurvey, consolidatedSecurityReportCardReportVariables);
                }

                OfficeWordAPIUtil ow = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                // An empty workbook; the two sheets are added below in display order.
                Workbook outputWorkbook = new Workbook();

                // DateTime.UtcNow is captured once here and passed down to SupportOS for every
                // computer, so all rows of one report use the same reference time.
                Worksheet workSheet = SetMain(data, securityData, scans, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables, exceptionSurvey, DateTime.UtcNow);
                // Runs after SetMain because SetMain is where
                // HasComputerNetworkVulnerabilitiesApplicable can become true, and the rubric
                // lists the network vulnerability row only when it is.
                Worksheet rubrikWorksheet = SetRubrik(exceptionSurvey, consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
                // Sheet order in the workbook: the report card first, then the rubric.
                outputWorkbook.Sheets.Add(workSheet);
                outputWorkbook.Sheets.Add(rubrikWorksheet);


                // Applies page setup from the adjusted report style. The workbook is passed by
                // ref, so this call could replace the instance that is saved next.
                OfficeApiXlsUtil.SetA4LetterLandscape(consolidatedSecurityReportCardReportVariables._reportStyle, ref outputWorkbook, true);

                // now save it off
                outputWorkbook.Save(outStream);
            }
            catch (Exception e)
            {
                // Failures are reported only on the console; nothing is rethrown to the caller.
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds every static cell format from scratch. One thin Border instance is shared by
        /// most of the CellBorder objects below. The first and last header formats and the
        /// alternate name format are clones, so each starts from its source's alignment, fill and
        /// font and changes only what follows.
        /// </summary>
        public static void SetStyles()
        {
            Border border = new Border();
            border.Style = BorderStyle.Thin;

            ColumnHeaderFormat = new CellFormat();
            // Medium top edge so the header row forms the top of each domain table's frame; the
            // other sides use the shared thin border.
            ColumnHeaderFormat.Border = new CellBorder()
            {
                Top = new Border() { Style = BorderStyle.Medium },
                Bottom = border,
                Left = border,
                Right = border
            };

            // Centered, top-aligned and wrapped, so long or custom header titles break onto
            // several lines inside the fixed column widths set by SetColumnHeaders.
            CellAlignment cellAlignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            ColumnHeaderFormat.Alignment = cellAlignment;

            // Foreground and background get the same color with a solid pattern, so the cell shows
            // one flat color. Every fill below follows this pattern.
            Fill fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 91, 155, 213) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 91, 155, 213) },
                },
            };
            ColumnHeaderFormat.Fill = fill;

            // Bold white Arial 11 stands out on the header fill.
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.White), Name = "Arial", Bold = true };
            ColumnHeaderFormat.ApplyFill = true;

            // The clone keeps the header fill, font and alignment; only the border is replaced,
            // adding a medium left edge for column B so the frame is closed on the left.
            FirstColumnFormat = ColumnHeaderFormat.Clone();
            FirstColumnFormat.Border = new CellBorder()
            {
                Top = new Border() { Style = BorderStyle.Medium },
                Bottom = border,
                Left = new Border() { Style = BorderStyle.Medium },
                Right = border
            };

            // Same idea for whichever header is the rightmost included column: here the right edge
            // is medium instead.
            LastColumnFormat = ColumnHeaderFormat.Clone();
            LastColumnFormat.Border = new CellBorder()
            {
                Top = new Border() { Style = BorderStyle.Medium },
                Bottom = border,
                Left = border,
                Right = new Border() { Style = BorderStyle.Medium }
            };

            // Name cells get thin borders on all sides. AddRowToWorkSheet clones this format and
            // thickens the left edge, because column B is the left side of the frame.
            ComputerNameFormat = new CellFormat();
            ComputerNameFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };

            // Left-aligned and wrapped, because the name cell text holds the computer name and,
            // after a line break, its IPv4 addresses.
            cellAlignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            ComputerNameFormat.Alignment = cellAlignment;

            fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 189, 214, 238) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255,189, 214, 238) },
                },
            };
            ComputerNameFormat.Fill = fill;

            // Bold dark text for the computer name, the same color used for the grade letters
            // below.
            ComputerNameFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = true };
            ComputerNameFormat.ApplyFill = true;

            // Alternate-row variant. It is cloned after ComputerNameFormat's fill, font and border
            // are set, so only the fill assigned below differs.
            ComputerNameFormatAt = ComputerNameFormat.Clone();
            fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 222, 234, 246) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 222, 234, 246) },
                },
            };
            ComputerNameFormatAt.Fill = fill;

            // Grade cells are centered with thin borders on all sides. AddRowToWorkSheet clones
            // these before adding medium edges for the last row or rightmost column, so the shared
            // formats keep their thin borders.
            ACellFormat = new CellFormat();
            ACellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };
            ACellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            ACellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 146, 208, 80) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 146, 208, 80) },
                },
            };
            ACellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = false };
            ACellFormat.ApplyFill = true;

            BCellFormat = new CellFormat();
            BCellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };

            BCellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };

            BCellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 197, 224, 179) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 197, 224, 179) },
                },
            };
            BCellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = false };
            BCellFormat.ApplyFill = true;

            // C and D grades use a bold font, unlike A and B.
            CCellFormat = new CellFormat();
            CCellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };
            CCellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            CCellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 255, 192, 0) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 255, 192, 0) },
                },
            };

            CCellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = true };
            CCellFormat.ApplyFill = false;

            DCellFormat = new CellFormat();
            DCellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };
            DCellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            DCellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 237, 125, 49) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 237, 125, 49) },
                },
            };
            DCellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = true };
            DCellFormat.ApplyFill = false;

            // F cells use white text on their fill. The overall grade cell repeats this for an
            // exact 'F' after it replaces the font.
            FCellFormat = new CellFormat();
            FCellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };
            FCellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            FCellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 255, 0, 0) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 255, 0, 0) },
                },
            };
            FCellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = "Arial", Bold = false };
            FCellFormat.ApplyFill = true;

            // Format for a grade that starts with '-', the dash shown when there is not enough
            // information to grade.
            NACellFormat = new CellFormat();
            NACellFormat.Border = new CellBorder()
            {
                Top = border,
                Bottom = border,
                Left = border,
                Right = border
            };
            NACellFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            NACellFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 242, 242, 242) },
                    BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 242, 242, 242) },
                },
            };
            NACellFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial", Bold = false };
            NACellFormat.ApplyFill = true;
        }

        /// <summary>
        /// Builds the 'Report Card' sheet top to bottom with a running rowIndex: intro text in rows
        /// 2 to 15, then from row 17 one block per domain that still has included computers, then
        /// the footnote. Each block holds the domain name, a blank row, a header row, one row per
        /// computer sorted by name, and a blank row. It also updates
        /// HasComputerNetworkVulnerabilitiesApplicable and rowSwitch on the variables object, and
        /// the caller and the rubric depend on those.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Worksheet SetMain(AssessmentData data, SecurityAssessment securityData, Openvas.OpenVas7.OpenVas7Scan[] scans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Survey.Model.Survey exceptionSurvey, DateTime dateTimeUtcNow)
        {
            // create Worksheet instance
            Worksheet worksheet = new Worksheet("Report Card");

            // set cells values
            Independentsoft.Office.Spreadsheet.Font title = new Independentsoft.Office.Spreadsheet.Font();
            title.Size = 14;
            title.Name = "Arial";
            title.Bold = true;

            // The title can be replaced by the text of the template's 'Title' section; otherwise
            // the localized default is used.
            string titleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Title", IL8NHelper._getstring(category, "S1", "Consolidated Security Report Card"));
            worksheet["B2"] = new Cell(titleText);
            worksheet["B2"].Format = new CellFormat();
            worksheet["B2"].Format.Font = title;

            Independentsoft.Office.Spreadsheet.Font largeText = new Independentsoft.Office.Spreadsheet.Font();
            largeText.Size = 12;
            largeText.Name = "Arial";
            largeText.Bold = true;

            // Section heading in bold 12 point Arial, with row 5 left blank beneath it.
            worksheet["B4"] = new Cell(IL8NHelper._getstring(category, "S49", "About the Report Card"));
            worksheet["B4"].Format = new CellFormat();
            worksheet["B4"].Format.Font = largeText;

            // Intro sentences go one per row in column B, without a format of their own.
            worksheet["B6"] = new Cell(IL8NHelper._getstring(category, "S71", "The Consolidated Security Report Card assesses individual computers at a high level based on various security criteria."));

            worksheet["B7"] = new Cell(IL8NHelper._getstring(category, "S72", "The report card should be viewed as a relative measure as to how well a computer complies with security best practices."));

            worksheet["B8"] = new Cell(IL8NHelper._getstring(category, "S73", "There may be specific reasons or compensating controls that may make it unnecessary to achieve an \"A\" in all categories to be considered secure."));

            Independentsoft.Office.Spreadsheet.Font regularText = new Independentsoft.Office.Spreadsheet.Font();
            regularText.Size = 12;
            regularText.Name = "Arial";
            regularText.Bold = true;

            // Rows 9 to 11 stay empty, and the grading legend starts at row 12.
            worksheet["B12"] = new Cell(IL8NHelper._getstring(category, "S74", "Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below."));

            worksheet["B13"] = new Cell(IL8NHelper._getstring(category, "S75", "The scores are represented as color-coded letter grades ('A' through 'F')."));

            worksheet["B14"] = new Cell(IL8NHelper._getstring(category, "S76", "Where there is not enough information to determine a grade, a gray box with a dash '-' appears."));

            worksheet["B15"] = new Cell(IL8NHelper._getstring(category, "S77", "The rubric at the end of this report lists the criteria used to determine the grade for each category."));

            // The first domain block starts at row 17, one blank row below the last legend line.
            int rowIndex = 17;
            // Domains are processed in the order this list returns them, which is the order in
            // which their blocks appear on the sheet.
            List <NetworkAssessment.SQLite.Data.SqlDomain> domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputersSkipLocalDomainWorkgroupCheck(true);
            foreach (NetworkAssessment.SQLite.Data.SqlDomain domain in domains)
            {
                // Maps a key to a database id for the computers in this domain. The key is used
                // only to remove excluded entries.
                Dictionary<string, int> computersInDomain = data.GetComputersWithAssetDetailData(domain.id);
                List<Computer> cpus = new List<Computer>();

                List<string> removeItems = new List<string>();

                foreach (string key in computersInDomain.Keys)
                {
                    int id = computersInDomain[key];
                    // Loads base details only to ask whether the computer counts for the
                    // assessment's run date.
                    Computer cpu = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!cpu.Include(data.runDate))
                    {
                        // Keys to drop are collected first and removed in a second loop, because
                        // removing from a Dictionary while enumerating its Keys throws
                        // InvalidOperationException.
                        removeItems.Add(key);
                    }
                }

                foreach (string key in removeItems)
                {
                    computersInDomain.Remove(key);
                }

                // A domain with no included computers gets no heading and no table, and rowIndex
                // does not move.
                if (computersInDomain.Count > 0)
                {

                    // These twelve ids, in column order, are scanned so that the last one the
                    // template includes becomes lastIncludedSectionId. It stays 'Computer' if none
                    // is included.
                    List<string> customReportWorksheetHeaders = new List<string>() { "Computer", "Overall Grade", "Anti-virus", "Anti-spyware", "Local Firewall", "Missing Critical Patches", "Insecure Listening Ports", "Failed Logins", "Network Vulnerabilities", "Screen Lock with Timeout", "System Aging", "Supported OS" };
                    string lastIncludedSectionId = "Computer";
                    foreach (string sectionId in customReportWorksheetHeaders)
                    {
                        if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, sectionId))
                        {
                            lastIncludedSectionId = sectionId;
                        }
                    }

                    Independentsoft.Office.Spreadsheet.Font pageHeader = new Independentsoft.Office.Spreadsheet.Font();
                    pageHeader.Size = 12;
                    pageHeader.Name = "Arial";
                    pageHeader.Bold = true;

                    // The domain name, in bold 12 point Arial, marks the start of the block.
                    worksheet["B" + rowIndex.ToString()] = new Cell(domain.Name);
                    worksheet["B" + rowIndex.ToString()].Format = new CellFormat();
                    worksheet["B" + rowIndex.ToString()].Format.Font = pageHeader;

                    // Two increments leave one blank row between the domain name and the header
                    // row.
                    rowIndex++;
                    rowIndex++;

                    // Reloads each remaining computer and orders the list by name. These instances
                    // are the keys of the vulnerability dictionary built next and are the ones
                    // passed to AddRowToWorkSheet, so its lookup finds them.
                    cpus = SortComputerList(data, computersInDomain);
                    Dictionary<Computer, Util.NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesValuesDict = ConsolidatedSecurityReportCardReport2.GetComputerNetworkVulnerabilitiesValuesDict(cpus, data, scans);

                    // Evaluated only while still false. Once any domain has an applicable network
                    // vulnerability result, the flag stays true for later domains, for every row
                    // builder and for the rubric sheet built afterwards.
                    if (!consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
                    {
                        consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable = ConsolidatedSecurityReportCardReport2.HasComputerNetworkVulnerabilitiesApplicable(computerNetworkVulnerabilitiesValuesDict);
                    }

                    // The header row is written at rowIndex, and computer rows start right below
                    // it.
                    SetColumnHeaders(ref worksheet, consolidatedSecurityReportCardReportVariables, rowIndex, lastIncludedSectionId);
                    rowIndex++;

                    // cpus is not empty here, because computersInDomain.Count > 0 and
                    // SortComputerList adds one computer per key. The last computer's Id lets
                    // AddRowToWorkSheet give that row a medium bottom edge that closes the frame.
                    int lastComputerId = cpus[cpus.Count - 1].Id;

                    foreach (Computer cpu in cpus)
                    {
                        // Each computer gets a fresh score dictionary. The graders called in
                        // AddRowToWorkSheet fill it, and the overall grade is derived from it.
                        Dictionary<int, string> reportCardScore = new Dictionary<int, string>();
                        AddRowToWorkSheet(worksheet, rowIndex, cpu, data, securityData, scans, ref reportCardScore, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables, lastComputerId, exceptionSurvey, computerNetworkVulnerabilitiesValuesDict, dateTimeUtcNow);
                        rowIndex++;
                        // Toggling after each row alternates the two name-cell fills. The flag is
                        // not reset between domains, so the banding carries on from where the
                        // previous domain ended.
                        consolidatedSecurityReportCardReportVariables.rowSwitch = !consolidatedSecurityReportCardReportVariables.rowSwitch;
                    }

                    // Blank row after each table. Example: a first domain with three computers
                    // puts its name at row 17, the header at 19 and the computers at 20 to 22, and
                    // the next domain name lands at 24.
                    rowIndex++;
                }
            }

            // The footnote goes right after the last block, or at row 17 when no domain produced a
            // table. Its text is empty unless an exception flag is set.
            worksheet["B" + rowIndex.ToString()] = new Cell(FootNote(consolidatedSecurityReportCardReportVariables));
            worksheet["B" + rowIndex.ToString()].Format = new CellFormat();
            worksheet["B" + rowIndex.ToString()].Format.Font = largeText;
            rowIndex++;

            return worksheet;
        }

        /// <summary>
        /// Writes one header row at rowIndex and adds column widths, walking the sections in fixed
        /// order and giving each included section the next column. rowLetter is the column letter
        /// and ind its 1-based number (B is 2); both advance only for included sections, so
        /// excluded ones leave no gap. With at most twelve columns, the letters stay within B to M.
        /// A '* ' prefix marks headers whose exception flags are set, and FootNote explains it.
        /// </summary>
        public static void SetColumnHeaders(ref Worksheet worksheet, ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, int rowIndex, string lastIncludedSectionId)
        {
            // Column B always holds the computer name; it is never excluded and always gets this
            // width.
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = 2, LastColumn = 2, Width = 34.71 });

            string computerCellText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Computer", IL8NHelper._getstring(category, "S54", "Computer"));
            // FirstColumnFormat supplies the medium left edge of the frame.
            worksheet["B" + rowIndex.ToString()] = new Cell(computerCellText) { Format = FirstColumnFormat };

            // When every other section is excluded, the computer header is also the rightmost cell
            // and gets a medium right edge.
            if (lastIncludedSectionId.Equals("Computer"))
            {
                worksheet["B" + rowIndex.ToString()].Format.Border.Right = new Border { Style = BorderStyle.Medium };
            }

            // Starting at B and 2 and advancing once puts the first optional section in column C,
            // number 3.
            char rowLetter = 'B';
            int ind = 2;
            rowLetter++;
            ind++;

            // The Overall Grade header never gets a star, because no exception flag applies to it.
            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Overall Grade"))
            {
                string overallGradeText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Overall Grade", IL8NHelper._getstring(category, "S55", "Overall Grade"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 15.86 });

                worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(overallGradeText) { Format = ColumnHeaderFormat };

                // Replaces the whole format, so the rightmost header takes LastColumnFormat's
                // medium right edge while keeping the same fill, font and alignment.
                if (lastIncludedSectionId.Equals("Overall Grade"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-virus"))
            {
                string antivirusHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-virus", IL8NHelper._getstring(category, "S56", "Anti-virus"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 13.57 });

                // Any one of the three anti-virus exception flags stars this header.
                if (consolidatedSecurityReportCardReportVariables.exceptionAntiVirus || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + antivirusHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(antivirusHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Anti-virus"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-spyware"))
            {
                string antispyHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-spyware", IL8NHelper._getstring(category, "S65", "Anti-spyware"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.29 });

                // Any one of the three anti-spyware exception flags stars this header.
                if (consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + antispyHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(antispyHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Anti-spyware"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Local Firewall"))
            {
                string localFirewallHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Local Firewall", IL8NHelper._getstring(category, "S57", "Local Firewall"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 13.71 });

                // Only exceptionFirewall stars this header.
                if (consolidatedSecurityReportCardReportVariables.exceptionFirewall)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + localFirewallHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(localFirewallHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Local Firewall"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Missing Critical Patches"))
            {
                string missingCriticalPatchesHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Missing Critical Patches", IL8NHelper._getstring(category, "S58", "Missing Critical Patches"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.14 });

                // Either patch exception flag stars this header.
                if (consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + missingCriticalPatchesHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(missingCriticalPatchesHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Missing Critical Patches"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Insecure Listening Ports"))
            {
                string insecurePortsHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Insecure Listening Ports", IL8NHelper._getstring(category, "S59", "Insecure Listening Ports"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.57 });

                // Only exceptionListeningPort stars this header.
                if (consolidatedSecurityReportCardReportVariables.exceptionListeningPort)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + insecurePortsHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(insecurePortsHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Insecure Listening Ports"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Failed Logins"))
            {
                // Failed Logins has no exception flags, so its header never gets a star.
                string failedLoginHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Failed Logins", IL8NHelper._getstring(category, "S60", "Failed Logins"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 12.57 });
                worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(failedLoginHeaderText) { Format = ColumnHeaderFormat };

                if (lastIncludedSectionId.Equals("Failed Logins"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            // This column needs both the applicability flag from SetMain and the template. When
            // the flag is false, the column is skipped and later sections shift one column left.
            if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable && CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Network Vulnerabilities"))
            {
                string networkVulHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Network Vulnerabilities", IL8NHelper._getstring(category, "S61", "Network Vulnerabilities"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.71 });
                worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(networkVulHeaderText) { Format = ColumnHeaderFormat };

                if (lastIncludedSectionId.Equals("Network Vulnerabilities"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Screen Lock with Timeout"))
            {
                string screenLockHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Screen Lock with Timeout", IL8NHelper._getstring(category, "S62", "Screen Lock with Timeout"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.57 });

                // The screen lock header is starred by either screen lockout flag or by
                // exceptionAccountLockoutOff.
                if (consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong || consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + screenLockHeaderText) { Format = ColumnHeaderFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(screenLockHeaderText) { Format = ColumnHeaderFormat };
                }

                if (lastIncludedSectionId.Equals("Screen Lock with Timeout"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "System Aging"))
            {
                // System Aging has no exception flags, so its header never gets a star.
                string systemAgingHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "System Aging", IL8NHelper._getstring(category, "S63", "System Aging"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.57 });
                worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(systemAgingHeaderText) { Format = ColumnHeaderFormat };

                if (lastIncludedSectionId.Equals("System Aging"))
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()].Format = LastColumnFormat;
                }

                rowLetter++;
                ind++;
            }

            // Supported OS is the last id in the order, so when included it is always the
            // rightmost header and takes LastColumnFormat directly, with no lastIncludedSectionId
            // check.
            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Supported OS"))
            {
                string supportedOsHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Supported OS", IL8NHelper._getstring(category, "S64", "Supported OS"));
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = ind, LastColumn = ind, Width = 16.57 });

                if (consolidatedSecurityReportCardReportVariables.exceptionOS)
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell("* " + supportedOsHeaderText) { Format = LastColumnFormat };
                }
                else
                {
                    worksheet[rowLetter.ToString() + rowIndex.ToString()] = new Cell(supportedOsHeaderText) { Format = LastColumnFormat };
                }

                rowLetter++;
                ind++;
            }
        }

        /// <summary>
        /// Writes one computer's row: the name cell in B, then a score cell for each section the
        /// template includes, in the same order and columns as SetColumnHeaders. Every grader runs
        /// first, whether or not its column is shown, and records its letter in reportCardScore for
        /// OverallGradeString to read. Cells for the domain's last computer get a medium bottom
        /// edge and the rightmost cell a medium right edge, completing the frame that the header
        /// row starts.
        /// </summary>
        public static void AddRowToWorkSheet(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int rowIndex, Computer cpu, AssessmentData data, SecurityAssessment securityData, Openvas.OpenVas7.OpenVas7Scan[] scans, ref Dictionary<int, string> reportCardScore, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, int lastComputerId, Survey.Model.Survey exceptionSurvey, Dictionary<Computer, Util.NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesValuesDict, DateTime dateTimeUtcNow)
        {
            // Recomputed for each row from GetSectionIds, which leaves out Network Vulnerabilities
            // unless the applicability flag is true.
            string lastIncludedSectionId = GetLastIncludedSectionId(consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable, consolidatedSecurityReportCardReportVariables);

            // IPv6 addresses are left out of the name cell.
            string ipAddressesWithoutIpV6 = AssessmentData.GetOnlyIpV4Addresses(cpu.IpAddresses);


            Border border = new Border();
            border.Style = BorderStyle.Thin;
            // Border for the last computer's grade cells: thin, except for a medium bottom. Those
            // cells share this one instance, which is why the right-edge step below clones the
            // border before changing it.
            CellBorder borderLastRow = new CellBorder()
            {
                Top = border,
                Bottom = new Border { Style = BorderStyle.Medium },
                Left = border,
                Right = border
            };

            // The name and the IPv4 addresses share one cell on two lines, with the addresses in
            // parentheses, and the wrapped name format shows both lines.
            Cell computerNameCell = new Cell(cpu.Name + "\r\n(" + ipAddressesWithoutIpV6 + ")");
            // rowSwitch picks this row's fill. Both branches otherwise build the same border: a
            // medium left edge, plus a medium bottom edge for the domain's last computer.
            if (consolidatedSecurityReportCardReportVariables.rowSwitch)
            {
                // Cloned so that the border changes below do not touch the shared
                // ComputerNameFormat used by other rows.
                CellFormat computerNameFormatWithBorder = ComputerNameFormat.Clone();
                computerNameFormatWithBorder.Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border,
                    Left = new Border { Style = BorderStyle.Medium },
                    Right = border
                };
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    computerNameFormatWithBorder.Border.Bottom = new Border { Style = BorderStyle.Medium };
                }

                computerNameCell.Format = computerNameFormatWithBorder;

                // Happens only when every score section is excluded. The format and its border are
                // cloned again before the right edge is thickened, so nothing shared is changed.
                if (lastIncludedSectionId.Equals("Computer"))
                {
                    // if this is the last section
                    computerNameCell.Format = computerNameCell.Format.Clone();
                    computerNameCell.Format.Border = computerNameCell.Format.Border.Clone();
                    computerNameCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet["B" + rowIndex.ToString()] = computerNameCell;
            }
            else
            {
                // Same steps as the other branch, using the alternate fill.
                CellFormat computerNameFormatAtWithBorder = ComputerNameFormatAt.Clone();
                computerNameFormatAtWithBorder.Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border,
                    Left = new Border { Style = BorderStyle.Medium },
                    Right = border
                };
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    computerNameFormatAtWithBorder.Border.Bottom = new Border { Style = BorderStyle.Medium };
                }
                computerNameCell.Format = computerNameFormatAtWithBorder;

                if (lastIncludedSectionId.Equals("Computer"))
                {
                    // if this is the last section
                    computerNameCell.Format = computerNameCell.Format.Clone();
                    computerNameCell.Format.Border = computerNameCell.Format.Border.Clone();
                    computerNameCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet["B" + rowIndex.ToString()] = computerNameCell;
            }

            // Score columns start at C. ind is the column letter and advances only for included
            // sections.
            char ind = 'B';
            ind++;

            // Each grader returns the display text for its cell and records its grade in
            // reportCardScore through the ref. The exception flags from the variables object are
            // passed in with the data and the parameter collection.
            string avResult = ConsolidatedSecurityReportCardReport.Antivirus(data, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiVirus, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate, savedServices, reportParameterCollection);
            string asResult = ConsolidatedSecurityReportCardReport.Antispyware(data, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate, savedServices, reportParameterCollection);
            string fireResult = ConsolidatedSecurityReportCardReport.LocalFirewall(data, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFirewall, savedServices);

            // The firewall text goes through the exception-survey adjustment, which returns the
            // text to show and receives reportCardScore by ref. SetRubrikCells makes the same call
            // to decide whether to list starred firewall grades.
            fireResult = ConsolidatedSecurityReportCardReport.AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, fireResult, ref reportCardScore);

            string missingCPResult = ConsolidatedSecurityReportCardReport.MissingCriticalPatch(data, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches, consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches, reportParameterCollection);
            string insecurePortResult = ConsolidatedSecurityReportCardReport.InsecureListeningPorts(data, securityData, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionListeningPort, consolidatedSecurityReportCardReportVariables, reportParameterCollection);
            string failedLoginResult = ConsolidatedSecurityReportCardReport.FailedLogins(data, cpu, ref reportCardScore);
            // The network vulnerability text and letter come from the dictionary SetMain built for
            // this domain. A computer missing from that dictionary would throw
            // KeyNotFoundException.
            string networkVulResult = computerNetworkVulnerabilitiesValuesDict[cpu].OutputGrade;
            // Key 7 is stored here directly. Dictionary.Add throws ArgumentException if a grader
            // above had already used that key.
            reportCardScore.Add(7, computerNetworkVulnerabilitiesValuesDict[cpu].LetterGrade);
            string screenLockResult = ConsolidatedSecurityReportCardReport.ScreenLockTimeout(securityData, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong, consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff, reportParameterCollection);
            string systemAgingResult = ConsolidatedSecurityReportCardReport.SystemAging(data, cpu, ref reportCardScore);
            // SupportOS is given the single time captured in GenerateAssessmentDocument.
            string supportResult = ConsolidatedSecurityReportCardReport2.SupportOS(data, cpu, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionOS, reportParameterCollection, dateTimeUtcNow);
            // Must come after every grader, because it reads the grades they placed in
            // reportCardScore.
            string overallResult = ConsolidatedSecurityReportCardReport.OverallGradeString(reportCardScore);

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Overall Grade"))
            {
                // Overall grade cell: the letter's format is cloned and given a larger font, bold
                // 16 point Arial with dark text by default.
                Cell overallResultCell = CreateScoreCell(overallResult);

                CellFormat tempOverallResultFormat = overallResultCell.Format.Clone();
                tempOverallResultFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 16, Bold = true, Color = new DataBarColor(Color.FromArgb(255, 89, 89, 89)), Name = "Arial" };
                // Only an exact 'F' switches to white text, matching FCellFormat's white-on-fill
                // look. The fill itself comes from the cloned grade format.
                if (overallResult == "F")
                {
                    tempOverallResultFormat.Font.Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255));
                    tempOverallResultFormat.Font.Name = "Arial";
                }
                overallResultCell.Format = tempOverallResultFormat;

                // Rightmost only when every section after Overall Grade is excluded.
                if (lastIncludedSectionId.Equals("Overall Grade"))
                {
                    // if this is the last section
                    overallResultCell.Format = overallResultCell.Format.Clone();
                    overallResultCell.Format.Border = overallResultCell.Format.Border.Clone();
                    overallResultCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = overallResultCell;
                // For the last computer, the cell is rebuilt from tempOverallResultFormat, which
                // lacks the right-edge change above, so that change is repeated inside this
                // branch. The bordered cell then overwrites the one just written.
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderedSummary = tempOverallResultFormat.Clone();
                    borderedSummary.Border = tempOverallResultFormat.Border.Clone();
                    borderedSummary.Border.Bottom = new Border { Style = BorderStyle.Medium };

                    Cell overallResultCellBordered = overallResultCell.Clone();
                    overallResultCellBordered.Format = borderedSummary;

                    if (lastIncludedSectionId.Equals("Overall Grade"))
                    {
                        // if this is the last section
                        overallResultCellBordered.Format = overallResultCellBordered.Format.Clone();
                        overallResultCellBordered.Format.Border = overallResultCellBordered.Format.Border.Clone();
                        overallResultCellBordered.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                    }

                    worksheet[ind.ToString() + rowIndex.ToString()] = overallResultCellBordered;
                }
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-virus"))
            {
                // Category cells all follow one pattern. The cell is created from the grade text,
                // the last computer gets borderLastRow on a cloned format, and the rightmost
                // section gets a thick right edge on a cloned format and border.
                Cell cell = CreateScoreCell(avResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                // Cloning both the format and the border matters. For the last row the border is
                // the shared borderLastRow, and otherwise it is the grade format's shared thin
                // border, so changing it in place would thicken other cells' edges too.
                if (lastIncludedSectionId.Equals("Anti-virus"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Anti-spyware"))
            {
                // Same steps for the anti-spyware grade.
                Cell cell = CreateScoreCell(asResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Anti-spyware"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Local Firewall"))
            {
                // Uses the firewall text after the exception-survey adjustment, not the raw grader
                // result.
                Cell cell = CreateScoreCell(fireResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Local Firewall"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Missing Critical Patches"))
            {
                // Same steps for the missing critical patches grade.
                Cell cell = CreateScoreCell(missingCPResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Missing Critical Patches"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Insecure Listening Ports"))
            {
                // Same steps for the insecure listening ports grade.
                Cell cell = CreateScoreCell(insecurePortResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Insecure Listening Ports"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Failed Logins"))
            {
                // Same steps for the failed logins grade.
                Cell cell = CreateScoreCell(failedLoginResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = cell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    cell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Failed Logins"))
                {
                    cell.Format = cell.Format.Clone();
                    cell.Format.Border = cell.Format.Border.Clone();
                    cell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = cell;
                ind++;
            }

            // Same two conditions as the header, so the cells line up with their header when this
            // column is skipped.
            if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable && CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Network Vulnerabilities"))
            {
                Cell networkVulCell = CreateScoreCell(networkVulResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = networkVulCell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    networkVulCell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Network Vulnerabilities"))
                {
                    networkVulCell.Format = networkVulCell.Format.Clone();
                    networkVulCell.Format.Border = networkVulCell.Format.Border.Clone();
                    networkVulCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = networkVulCell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Screen Lock with Timeout"))
            {
                // Same steps for the screen lock grade.
                Cell screenCell = CreateScoreCell(screenLockResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = screenCell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    screenCell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("Screen Lock with Timeout"))
                {
                    screenCell.Format = screenCell.Format.Clone();
                    screenCell.Format.Border = screenCell.Format.Border.Clone();
                    screenCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = screenCell;
                ind++;
            }

            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "System Aging"))
            {
                // Same steps for the system aging grade.
                Cell agingCell = CreateScoreCell(systemAgingResult);
                if (cpu.Id == lastComputerId)
                {
                    // last row
                    CellFormat borderFormat = agingCell.Format.Clone();
                    borderFormat.Border = borderLastRow;
                    agingCell.Format = borderFormat;
                }

                if (lastIncludedSectionId.Equals("System Aging"))
                {
                    agingCell.Format = agingCell.Format.Clone();
                    agingCell.Format.Border = agingCell.Format.Border.Clone();
                    agingCell.Format.Border.Right = new Border { Style = BorderStyle.Medium };
                }

                worksheet[ind.ToString() + rowIndex.ToString()] = agingCell;
                ind++;
            }

            // Supported OS is always the rightmost included section, so its cell always gets a
            // medium right edge, and the last computer also gets a medium bottom edge; no
            // lastIncludedSectionId check is needed.
            if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, "Supported OS"))
            {
                Cell supportCell = CreateScoreCell(supportResult);
                CellFormat borderFormat = supportCell.Format.Clone();
                borderFormat.Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border,
                    Left = border,
                    Right = new Border { Style = BorderStyle.Medium }
                };

                if (cpu.Id == lastComputerId)
                {
                    // last row
                    borderFormat.Border.Bottom = new Border { Style = BorderStyle.Medium };
                }

                supportCell.Format = borderFormat;

                // ind is not advanced here, because no section follows this column.
                worksheet[ind.ToString() + rowIndex.ToString()] = supportCell;
            }
        }

        /// <summary>
        /// Returns the section ids in column order: eleven ids, or twelve when 'Network
        /// Vulnerabilities' is inserted after 'Failed Logins' because it is applicable. Each call
        /// builds a new list.
        /// </summary>
        public static List<string> GetSectionIds(bool hasComputerNetworkVulnerabilitiesApplicable)
        {
            List<string> customReportWorksheetHeaders = new List<string>() { "Computer", "Overall Grade", "Anti-virus", "Anti-spyware", "Local Firewall", "Missing Critical Patches", "Insecure Listening Ports", "Failed Logins" };

            if (hasComputerNetworkVulnerabilitiesApplicable)
            {
                customReportWorksheetHeaders.Add("Network Vulnerabilities");
            }

            customReportWorksheetHeaders.Add("Screen Lock with Timeout");
            customReportWorksheetHeaders.Add("System Aging");
            customReportWorksheetHeaders.Add("Supported OS");

            return customReportWorksheetHeaders;
        }

        /// <summary>
        /// Scans the ids in order and keeps the last one the template includes, starting from
        /// 'Computer', so a template that includes none yields 'Computer'. Example: with 'System
        /// Aging' and 'Supported OS' excluded, the result is 'Screen Lock with Timeout'.
        /// </summary>
        public static string GetLastIncludedSectionId(bool hasComputerNetworkVulnerabilitiesApplicable, ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            List<string> customReportWorksheetHeaders = GetSectionIds(hasComputerNetworkVulnerabilitiesApplicable);

            string lastIncludedSectionId = "Computer";
            foreach (string sectionId in customReportWorksheetHeaders)
            {
                if (CustomReportHelperNA.IncludeSection(consolidatedSecurityReportCardReportVariables.customReportTemplate, sectionId))
                {
                    lastIncludedSectionId = sectionId;
                }
            }

            return lastIncludedSectionId;
        }

        /// <summary>
        /// Loads base details for each id and returns a new list ordered by Name. OrderBy is stable
        /// and uses the culture-sensitive default string comparer, so computers with equal names
        /// keep the dictionary's enumeration order.
        /// </summary>
        public static List<Computer> SortComputerList(AssessmentData data, Dictionary<string, int> unsortList)
        {
            List<Computer> computers = new List<Computer>();
            foreach (string key in unsortList.Keys)
            {
                int id = unsortList[key];
                computers.Add(data.GetComputerDetails(id, AssessmentData.ComputerParts.Base));
            }
            computers = computers.OrderBy(x => x.Name).ToList();
            List<Computer> returnList = computers;
            return returnList;
        }

        /// <summary>
        /// Builds the rubric sheet: a title in B2, an intro line in B4, category rows from row 6
        /// via SetRubrikCells, then widths for columns A to C, with C widest to hold the wrapped
        /// grade descriptions.
        /// </summary>
        public static Worksheet SetRubrik(Survey.Model.Survey exceptionSurvey, bool hasComputerNetworkVulnerabilitiesApplicable)
        {
            // create Worksheet instance
            Worksheet worksheet = new Worksheet(IL8NHelper._getstring(category, "S50", "Scoring Rubric"));

            // set cells values
            Independentsoft.Office.Spreadsheet.Font title = new Independentsoft.Office.Spreadsheet.Font();
            title.Size = 14;
            title.Name = "Arial";
            title.Bold = true;

            // The same localized string S50 is both the sheet name and its visible title.
            worksheet["B2"] = new Cell(IL8NHelper._getstring(category, "S50", "Scoring Rubric"));
            worksheet["B2"].Format = new CellFormat();
            worksheet["B2"].Format.Font = title;

            worksheet["B4"] = new Cell(IL8NHelper._getstring(category, "S52", "The following rubric is used to determine the grade/score achieved in each category."));

            SetRubrikCells(ref worksheet, exceptionSurvey, hasComputerNetworkVulnerabilitiesApplicable);

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = 1, LastColumn = 1, Width = 9 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = 2, LastColumn = 2, Width = 45 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column { FirstColumn = 3, LastColumn = 3, Width = 140 });

            return worksheet;
        }

        /// <summary>
        /// Writes one rubric row per category, with the label in B and the grade descriptions in C,
        /// starting at row 6. When the flag is false the Network Vulnerabilities row is left out
        /// and later rows move up one, so Screen Lock lands on row 11 instead of 12. Each C cell
        /// joins separate localized lines with CRLF. The thresholds are fixed text and are not read
        /// from the graders.
        /// </summary>
        public static void SetRubrikCells(ref Independentsoft.Office.Spreadsheet.Worksheet rubrikWorksheet, Survey.Model.Survey exceptionSurvey, bool hasComputerNetworkVulnerabilitiesApplicable)
        {
            int rowIndex = 6;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S5", "Anti-virus / Anti-spyware"));
            // Row 6 is even, so it gets ComputerNameFormat, and the banding alternates from there.
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;

            // Anti-virus and anti-spyware share one rubric row, although the report card grades
            // them in separate columns.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S14", "A – Anti-virus/Anti-spyware is installed and update to date") + " \r\n" + IL8NHelper._getstring(category, "S15", "B – Anti-virus/Anti-spyware is installed but not up to date") + " \r\n" + IL8NHelper._getstring(category, "S17", "F - Anti-virus/Anti-spyware is not installed or not enabled") + " \r\n" + IL8NHelper._getstring(category, "S88", "NOTE: If Windows Security Center cannot determine if your Anti-virus/Anti-spyware is up to date, it is counted as not up to date."));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S6", "Local Firewall"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // Base firewall grades; starred lines are appended below when the exception survey
            // adjusts the result.
            string tempStringFirewall = IL8NHelper._getstring(category, "S18", "A – Local firewall is enabled") + "\r\n" + IL8NHelper._getstring(category, "S20", "C – Local firewall is not enabled");

            Dictionary<int, string> dummyDict = new Dictionary<int, string>();
            // A throwaway dictionary and empty text are passed only to learn whether the exception
            // survey adjusts the firewall result; a '*' in the returned text means it does.
            string IssueExceptionWorksheetLocalFirewallScoreAdjustment = ConsolidatedSecurityReportCardReport.AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, "", ref dummyDict);
            if (IssueExceptionWorksheetLocalFirewallScoreAdjustment.Contains("*"))
            {
                string exceptionText = IL8NHelper._getstring(category, "S89", "See Issue Exception Worksheet \"Local Firewall Score Adjustment\" Notes");
                // When adjusted, starred forms of each grade, including the dash, point the reader
                // to the exception worksheet notes.
                tempStringFirewall += "\r\n" + "A* - " + exceptionText;
                tempStringFirewall += "\r\n" + "B* - " + exceptionText;
                tempStringFirewall += "\r\n" + "C* - " + exceptionText;
                tempStringFirewall += "\r\n" + "F* - " + exceptionText;
                tempStringFirewall += "\r\n" + "-* - " + exceptionText;
            }

            CellFormat customCommentsFormatTemp = new CellFormat();
            customCommentsFormatTemp.Alignment = new CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, WrapText = true };
            customCommentsFormatTemp.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(System.Drawing.Color.Red), Name = "Calibri", Bold = false };

            Border borderTemp = new Border { Color = new BorderColor(System.Drawing.Color.Black), Style = BorderStyle.Thin };
            CellBorder customCommentsBorderTemp = new CellBorder { Top = borderTemp, Right = borderTemp, Bottom = borderTemp, Left = borderTemp };
            customCommentsFormatTemp.Border = customCommentsBorderTemp;

            customCommentsFormatTemp.ApplyFill = false;

            // The firewall description cell uses the banded format with wrapping, so each appended
            // line shows on its own line.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(tempStringFirewall);
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S7", "Missing Critical Patches"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // Patch thresholds as text, one grade per line.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S21", "A – No missing critical patches") + "\r\n" + IL8NHelper._getstring(category, "S22", "B – Fewer than 3 missing critical patches") + "\r\n" + IL8NHelper._getstring(category, "S23", "C – Less than 5 missing critical patches") + "\r\n" + IL8NHelper._getstring(category, "S24", "F – 5 or more missing critical patches"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S8", "Insecure Listening Ports"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // Listening port grades skip B, so the description lists A, C and F only.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S25", "A – There are no insecure listening ports") + "\r\n" + IL8NHelper._getstring(category, "S26", "C – One insecure listening port detected") + "\r\n" + IL8NHelper._getstring(category, "S27", "F – More than one insecure listening port detected"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "Failed Logins"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // Failed login counts over a seven-day window, one grade per line.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S28", "A – No failed interactive logins in the past 7 days") + "\r\n" + IL8NHelper._getstring(category, "S29", "B – 7 or fewer failed interactive logins in the past 7 days") + "\r\n" + IL8NHelper._getstring(category, "S30", "C – 14 or fewer failed interactive logins in the past 7 days") + "\r\n" + IL8NHelper._getstring(category, "S31", "F – 15 or more failed interactive logins in the past 7 days"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            // Matches the report card: this row appears only when at least one domain had an
            // applicable network vulnerability result.
            if (hasComputerNetworkVulnerabilitiesApplicable)
            {
                rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Network Vulnerabilities"));
                rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
                rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

                rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S32", "A – No network vulnerabilities") + "\r\n" + IL8NHelper._getstring(category, "S33", "B – Minor network vulnerabilities found (CVSS < 4.0)") + "\r\n" + IL8NHelper._getstring(category, "S34", "C – Major network vulnerability found (CVSS >= 4.0)") + "\r\n" + IL8NHelper._getstring(category, "S35", "F – Critical network vulnerability found (CVSS >= 7.0)"));
                rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
                rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

                rowIndex++;
            }

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "Screen Lock with Timeout"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // Screen lock grades by timeout length, with F when no lock is enabled.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S36", "A – Screen lock enabled with reasonable timeout (15 minutes)") + "\r\n" + IL8NHelper._getstring(category, "S37", "B – Screen lock enabled with high timeout (30 minutes)") + "\r\n" + IL8NHelper._getstring(category, "S38", "C – Screen lock enabled with unreasonable timeout (more than 30 minutes)") + "\r\n" + IL8NHelper._getstring(category, "S39", "F – Screen lock not enabled"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S12", "System Aging"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // System aging grades as text, one grade per line.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S40", "A – All computers are less than 2 years old") + "\r\n" + IL8NHelper._getstring(category, "S41", "B – Some computers between 3 and 4 years old") + "\r\n" + IL8NHelper._getstring(category, "S42", "C – Some computers between 4 and 7 years old") + "\r\n" + IL8NHelper._getstring(category, "S43", "F – Some computers over 8 years old"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            rowIndex++;

            rubrikWorksheet["B" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S13", "Supported OS"));
            rubrikWorksheet["B" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

            // The last rubric row; rowIndex is not advanced after it.
            rubrikWorksheet["C" + rowIndex.ToString()] = new Cell(IL8NHelper._getstring(category, "S44", "A – All computers have supported Operating Systems") + "\r\n" + IL8NHelper._getstring(category, "S45", "B – Some Operating Systems are in extended supported") + "\r\n" + IL8NHelper._getstring(category, "S46", "C – Some Operating Systems are within 1 year of end of life") + "\r\n" + IL8NHelper._getstring(category, "S47", "F – Some unsupported Operating Systems"));
            rubrikWorksheet["C" + rowIndex.ToString()].Format = GetRubrikAlternatingCellFormat(rowIndex);
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            rubrikWorksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;
        }

        /// <summary>
        /// Alternates the rubric rows by parity. IEEERemainder(n, 2.0) is 0 for even n and 1 or -1
        /// for odd n, so even rows get ComputerNameFormat and odd rows ComputerNameFormatAt. The
        /// shared static instance is returned, not a clone.
        /// </summary>
        public static CellFormat GetRubrikAlternatingCellFormat(int rowIndex)
        {
            if (Math.IEEERemainder(rowIndex, 2.0) == 0)
            {
                return ComputerNameFormat;
            }
            else
            {
                return ComputerNameFormatAt;
            }
        }

        /// <summary>
        /// Picks a cell format from the first character of the grade text only, so a suffix such as
        /// '*' keeps the letter's format: 'B*' gets BCellFormat and shows 'B*'. letter must not be
        /// null, since its Length is read.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Cell CreateScoreCell(string letter)
        {
            Cell cell = new Cell();
            string start = "";
            if (letter.Length > 0)
            {
                start = letter[0].ToString();
            }

            // An empty string, or text starting with any other character (including a lowercase
            // letter), matches no case, and the new empty Cell is returned with neither text nor a
            // grade format.
            switch (start)
            {
                case "A":
                    cell = new Cell(letter) { Format = ACellFormat };
                    break;

                case "B":
                    cell = new Cell(letter) { Format = BCellFormat };
                    break;

                case "C":
                    cell = new Cell(letter) { Format = CCellFormat };
                    break;

                case "D":
                    cell = new Cell(letter) { Format = DCellFormat };
                    break;

                case "F":
                    cell = new Cell(letter) { Format = FCellFormat };
                    break;

                case "-":
                    cell = new Cell(letter) { Format = NACellFormat };
                    break;
            }

            return cell;
        }

        /// <summary>
        /// Returns the footnote for the bottom of the report card. It is '* ' plus the localized
        /// note when any of the fourteen exception flags that can star a column header is set, and
        /// an empty string otherwise.
        /// </summary>
        public static string FootNote(ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            string rightseparator = "";
            if (consolidatedSecurityReportCardReportVariables.exceptionAntiVirus || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate || consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate || consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionListeningPort || consolidatedSecurityReportCardReportVariables.exceptionFirewall || consolidatedSecurityReportCardReportVariables.exceptionOS || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong || consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff)
            {
                rightseparator = "* " + IL8NHelper._getstring(category, "S85", "See Issue Exception Worksheet.");
            }

            return rightseparator;
        }
    }
}
