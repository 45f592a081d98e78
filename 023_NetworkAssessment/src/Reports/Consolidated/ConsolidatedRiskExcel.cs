/*
 * Builds a one-sheet Excel workbook of consolidated risk issues and returns it as bytes.
 * GenerateAssessmentDocumentBytes hands a MemoryStream to GenerateAssessmentDocument. That method
 * builds the cell formats with SetStyles and writes a title, a note and a header row. Then, for
 * each assessment area with current data, it fetches the issues, orders them, and writes one row
 * per issue through AddIssueToWorksheet, passing a running row number through every call. All
 * state lives in static fields: the area flags and cell formats are rewritten on each run and read
 * while rows are added, so SetStyles has to run before any row is written. The finished workbook
 * is saved into the stream and read back as a byte array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.Consolidated
{
    public class ConsolidatedRiskExcel
    {
        /// <summary>
        /// Category passed with each key to IL8NHelper._getstring when fetching the title, the note
        /// and the header texts.
        /// </summary>
        private static String category = "ConsolidatedRiskExcel";

        //audit style
        private static IReportStyle _reportStyle;

        /// <summary>
        /// One flag per assessment area, set near the start of each run from current-run data only.
        /// Each flag gates one block of issue rows, so an area with no current data adds nothing to
        /// the sheet.
        /// </summary>
        private static bool hasNetworkData = false;
        private static bool hasSecurityData = false;
        private static bool hasExchangeData = false;
        private static bool hasHIPAAData = false;
        private static bool hasPCIData = false;
        private static bool hasMsCloudData = false;

        /// <summary>
        /// Cell formats built by SetStyles and shared by every cell of their kind. They stay null
        /// until SetStyles has run once, and each run replaces them.
        /// </summary>
        private static CellFormat RiskAreaFormat;
        private static CellFormat ColumnHeaderFormat;
        private static CellFormat FirstColumnFormat;
        private static CellFormat LastColumnFormat;
        private static CellFormat IssueFormat;
        /// <summary>
        /// Base for the High, Medium and Low formats below, which start from it and swap only the
        /// fill; no cell is given this format itself.
        /// </summary>
        private static CellFormat SeverityFormat;
        private static CellFormat HighSeverity;
        private static CellFormat MediumSeverity;
        private static CellFormat LowSeverity;
        /// <summary>
        /// Used for the Risk Score, Instances and Weighted Risk Score cells (columns E to G) of
        /// every data row.
        /// </summary>
        private static CellFormat NumericalFormat;
        /// <summary>
        /// Border-only format for the blank cells in H to J. LastEmptyFormat does the same for K
        /// but adds the medium right edge that closes the table.
        /// </summary>
        private static CellFormat EmptyFormat;
        private static CellFormat LastEmptyFormat;

        /// <summary>
        /// Every member is static, so an instance carries no state; callers use the static entry
        /// point instead.
        /// </summary>
        public ConsolidatedRiskExcel()
        {

        }

        /// <summary>
        /// Entry point: forwards every argument to GenerateAssessmentDocument together with a fresh
        /// MemoryStream, then returns the stream's contents. The rows are built from the
        /// current-run arguments; of the previous-run arguments, only previousOpenVasBuilder is
        /// read, in the PCI block.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle
            , AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData
            , SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet
            , ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet
            , NetworkAssessment.Survey.Model.Survey currentIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey previousIssueExceptionWorksheet
            , List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans
            , NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder, NetworkAssessment.Openvas.OpenVasBuilder previousOpenVasBuilder
            , List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans
            , List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys
            , NetworkAssessmentModel assessmentData, String[] savedServices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection
            , CloudData currentMsCloudData = null, CloudData previousMsCloudData = null)
        {
            MemoryStream ms = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle
                , currentNetworkScanData, previousNetworkScanData
                , currentSecurityDataSet, previousSecurityDataSet
                , currentExchangeDataSet, previousExchangeDataSet
                , currentIssueExceptionWorksheet, previousIssueExceptionWorksheet
                , currentWiFiScans, previousWiFiScans
                , currentOpenVasBuilder, previousOpenVasBuilder
                , internalScans, oldInternalScans
                , currentSurveys, previousSurveys
                , assessmentData
                , ms, reportStyle
                , savedServices, reportParameterCollection
                , currentMsCloudData, previousMsCloudData);
            // ToArray copies the whole buffer whatever the stream position, so no rewind is needed
            // after Save. If the build failed before Save, this returns an empty array.
            return ms.ToArray();
        }

        /// <summary>
        /// Does the actual build and writes the saved workbook into ms. Any exception inside the
        /// try block is caught and its message written to the console, so the method returns
        /// normally and the caller sees the outcome only through what ms holds.
        /// </summary>
        private static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss
            , AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData
            , SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet
            , ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet
            , NetworkAssessment.Survey.Model.Survey currentIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey previousIssueExceptionWorksheet
            , List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans
            , NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder, NetworkAssessment.Openvas.OpenVasBuilder previousOpenVasBuilder
            , List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans
            , List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys
            , NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle
            , String[] savedServices, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection
            , CloudData currentMsCloudData, CloudData previousMsCloudData)
        {
            // Culture is appearing to move between threads
            var originalCulture = Thread.CurrentThread.CurrentCulture;

            // The style is taken from currentNetworkScanData rather than from the reportStyle
            // argument, and it is read before the try block, so currentNetworkScanData must not be
            // null. The page setup call further down still uses the reportStyle argument.
            _reportStyle = currentNetworkScanData.reportStyle;

            try
            {
                bool bIsLandscape = false;
                // Portrait is set on the shared style object here, while the workbook's own page
                // orientation is set separately by SetA4LetterLandscape before saving.
                _reportStyle.IsLandscape = bIsLandscape;
                _reportStyle.HeaderPadding = 80;

                // Define Styles
                SetStyles();

                OfficeWordAPIUtil wordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A single worksheet holds the whole report; it is added to the workbook only
                // after all issue rows are written.
                Independentsoft.Office.Spreadsheet.Workbook workbook = new Independentsoft.Office.Spreadsheet.Workbook();
                var riskWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();

                // Flags are computed from current-run data alone and stored in the static fields,
                // overwriting whatever an earlier run left there.
                hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                hasSecurityData = ConsolidatedUtil.HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(currentSecurityDataSet, currentOpenVasBuilder, internalScans, currentWiFiScans);
                hasExchangeData = ConsolidatedUtil.HasCurrentExchangeData(currentExchangeDataSet);
                hasHIPAAData = ConsolidatedUtil.HasCurrentHIPAAData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                hasPCIData = ConsolidatedUtil.HasCurrentPCIData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                hasMsCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentMsCloudData);


                // Bold 12-point title font used only for B2; every other styled cell takes one of
                // the shared formats from SetStyles.
                Independentsoft.Office.Spreadsheet.Font titleFont = new Independentsoft.Office.Spreadsheet.Font();
                titleFont.Size = 12;
                titleFont.Name = "Arial";
                titleFont.Bold = true;

                // The title goes in B2 and the note in B4, leaving column A and rows 1, 3 and 5
                // empty; the table header sits on row 6.
                riskWorksheet["B2"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S1", "Consolidated Risk Assessment"));
                riskWorksheet["B2"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                riskWorksheet["B2"].Format.Font = titleFont;

                riskWorksheet["B4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S2", "Gray cells are calculated for you. You do not need to enter anything into them."));


                // Column numbers are 1-based, so 2 is column B. Each width entry is paired with
                // the header cell written just after it.
                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 2,
                    LastColumn = 2,
                    Width = 34.71
                });
                // B6 takes FirstColumnFormat for its medium left edge, and K6 further down takes
                // LastColumnFormat for its medium right edge, so together they frame the header
                // row.
                riskWorksheet["B6"] = new Cell(IL8NHelper._getstring(category, "S3", "Risk Area")) { Format = FirstColumnFormat };
                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 3,
                    LastColumn = 3,
                    Width = 47.71
                });
                riskWorksheet["C6"] = new Cell(IL8NHelper._getstring(category, "S4", "Issue")) { Format = ColumnHeaderFormat };
                // One entry spans columns 4 and 5, so D (Severity) and E (Risk Score) share this
                // width.
                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 4,
                    LastColumn = 5,
                    Width = 13.57
                });

                riskWorksheet["D6"] = new Cell(IL8NHelper._getstring(category, "S5", "Severity")) { Format = ColumnHeaderFormat };
                riskWorksheet["E6"] = new Cell(IL8NHelper._getstring(category, "S6", "Risk Score")) { Format = ColumnHeaderFormat };


                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 6,
                    LastColumn = 6,
                    Width = 10.43
                });
                riskWorksheet["F6"] = new Cell(IL8NHelper._getstring(category, "S7", "Instances")) { Format = ColumnHeaderFormat };

                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 7,
                    LastColumn = 7,
                    Width = 16.86
                });
                riskWorksheet["G6"] = new Cell(IL8NHelper._getstring(category, "S8", "Weighted Risk Score")) { Format = ColumnHeaderFormat };

                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 8,
                    LastColumn = 8,
                    Width = 15.57
                });
                riskWorksheet["H6"] = new Cell(IL8NHelper._getstring(category, "S9", "Assigned Priority")) { Format = ColumnHeaderFormat };

                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 9,
                    LastColumn = 9,
                    Width = 12.57
                });
                riskWorksheet["I6"] = new Cell(IL8NHelper._getstring(category, "S10", "Difficulty")) { Format = ColumnHeaderFormat };

                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 10,
                    LastColumn = 10,
                    Width = 16.71
                });
                riskWorksheet["J6"] = new Cell(IL8NHelper._getstring(category, "S11", "Cost")) { Format = ColumnHeaderFormat };

                riskWorksheet.Columns.Add(new Column()
                {
                    FirstColumn = 11,
                    LastColumn = 11,
                    Width = 45.43
                });
                riskWorksheet["K6"] = new Cell(IL8NHelper._getstring(category, "S12", "Decision Summary")) { Format = LastColumnFormat };


                // Add issues to the worksheet
                int rowIndex = 7;

                // Data rows start at 7, just below the header on row 6. Each area block below
                // follows the same pattern and appends through rowIndex, so the blocks appear in
                // the order Network, Security, Exchange, HIPAA, PCI, Microsoft Cloud, with no
                // blank rows between them.
                if (hasNetworkData)
                {
                    List<IssueDetail> allsecurityIssues = null;
                    List<IssueDetail> securityIssues = null;

                    // Network issues are drawn from the current network scan, the exception
                    // worksheet and the full list of current surveys.
                    securityIssues = ConsolidatedUtil.GetNetworkIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSurveys, null, reportStyle, savedServices, reportParameterCollection);
                    // List.Sort orders ascending by IssueDetailComparer and Reverse flips the
                    // result, so rows appear in the comparer's descending order; every block
                    // repeats these two steps.
                    securityIssues.Sort(new IssueDetailComparer());
                    securityIssues.Reverse();

                    foreach (IssueDetail securityIssue in securityIssues)
                    {
                        // The area label in column B is a fixed English string, unlike the header
                        // texts, which go through IL8NHelper.
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "Network", securityIssue, rowIndex);
                    }


                }
                if (hasSecurityData)
                {
                    List<IssueDetail> allsecurityIssues = null;
                    List<IssueDetail> securityIssues = null;

                    // Security issues combine the security data set with the OpenVAS builder, the
                    // internal scans and the Wi-Fi scans.
                    securityIssues = ConsolidatedUtil.GetSecurityIssueDetails(currentIssueExceptionWorksheet, currentSecurityDataSet, reportParameterCollection, currentOpenVasBuilder, internalScans, currentWiFiScans, currentSurveys, null);
                    securityIssues.Sort(new IssueDetailComparer());
                    securityIssues.Reverse();

                    foreach (IssueDetail securityIssue in securityIssues)
                    {
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "Security", securityIssue, rowIndex);
                    }


                }

                if (hasExchangeData)
                {
                    List<IssueDetail> exchangeSecurityIssues = null;
                    List<IssueDetail> filteredexchangeSecurityIssues = null;

                    filteredexchangeSecurityIssues = ConsolidatedUtil.GetExchangeIssueDetails(currentIssueExceptionWorksheet, currentExchangeDataSet, currentSurveys, null, reportParameterCollection);
                    filteredexchangeSecurityIssues.Sort(new IssueDetailComparer());
                    filteredexchangeSecurityIssues.Reverse();

                    foreach (IssueDetail exchangeSecurityIssue in filteredexchangeSecurityIssues)
                    {
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "Exchange", exchangeSecurityIssue, rowIndex);
                    }

                }

                if (hasHIPAAData)
                {
                    List<IssueDetail> allSecurityIssues = null;
                    List<IssueDetail> hipaaIssues = null;
                    List<NetworkAssessment.Survey.Model.Survey> hipaaSurveys = new List<Survey.Model.Survey>();
                    List<NetworkAssessment.Survey.Model.Survey> hipaaPreviousSurveys = new List<Survey.Model.Survey>();

                    // Only the surveys returned by SetHIPAASurveys reach the HIPAA issue builder,
                    // while the Network, Exchange and cloud blocks receive the full currentSurveys
                    // list.
                    hipaaSurveys = ConsolidatedRiskReport.SetHIPAASurveys(currentSurveys);



                    hipaaIssues = ConsolidatedUtil.GetHIPPAIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, hipaaSurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                    hipaaIssues.Sort(new IssueDetailComparer());
                    hipaaIssues.Reverse();

                    foreach (IssueDetail hipaaIssue in hipaaIssues)
                    {
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "HIPAA", hipaaIssue, rowIndex);
                    }

                }

                if (hasPCIData)
                {
                    List<IssueDetail> allSecurityIssues = new List<IssueDetail>();
                    List<IssueDetail> pciIssues = new List<IssueDetail>();
                    List<NetworkAssessment.Survey.Model.Survey> pciSurveys = new List<Survey.Model.Survey>();
                    List<NetworkAssessment.Survey.Model.Survey> pciPreviousSurveys = new List<Survey.Model.Survey>();

                    // Both builders are cast to OpenVas7Builder, so a non-null builder of another
                    // OpenVasBuilder type throws InvalidCastException here. The outer catch
                    // handles it, and the workbook is then never saved. A null builder gives a
                    // null scan list instead.
                    var openVasScans = currentOpenVasBuilder == null ? null : ((NetworkAssessment.Openvas.OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList();
                    var previousOpenVasScans = previousOpenVasBuilder == null ? null : ((NetworkAssessment.Openvas.OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList();

                    pciSurveys = ConsolidatedRiskReport.SetPCISurveys(currentSurveys);

                    // PCI issues get the OpenVAS scans as a list rather than the builder, plus the
                    // PCI subset of surveys from SetPCISurveys and the internal scans.
                    pciIssues = ConsolidatedUtil.GetPCIIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, pciSurveys, currentWiFiScans, openVasScans, savedServices, internalScans);
                    pciIssues.Sort(new IssueDetailComparer());
                    pciIssues.Reverse();

                    foreach (IssueDetail pciIssue in pciIssues)
                    {
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "PCI", pciIssue, rowIndex);
                    }

                }

                if (hasMsCloudData)
                {
                    List<IssueDetail> pciCloudIssues = new List<IssueDetail>();

                    // Cloud issues come from MicrosoftCloudIssueUtil rather than ConsolidatedUtil,
                    // and their rows are labelled Microsoft Cloud.
                    pciCloudIssues = MicrosoftCloudIssueUtil.GetIssueDetails(currentMsCloudData, currentSurveys, null, reportParameterCollection);
                    pciCloudIssues.Sort(new IssueDetailComparer());
                    pciCloudIssues.Reverse();

                    foreach (IssueDetail pciCloudIssue in pciCloudIssues)
                    {
                        rowIndex = AddIssueToWorksheet(riskWorksheet, "Microsoft Cloud", pciCloudIssue, rowIndex);
                    }

                }

                // Add the worksheet to the workbook
                workbook.Sheets.Add(riskWorksheet);

                // Clean-up and page setup act on the whole workbook, so they run after the sheet
                // is added and before the workbook is saved into ms.
                OfficeApiXlsUtil.CleanWorkbook(workbook);
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);


                // Save the workbook as a memory stream
                workbook.Save(ms);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Runs after the try/catch, so the thread culture captured on entry is restored
            // whether the build succeeded or an exception was caught.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes one issue as a row from B to K at rowIndex and returns rowIndex + 1, the row the
        /// next call should use. It reads the static formats, so SetStyles must have run first. The
        /// columns hold the area label, the title, the severity band, the score, the instance
        /// count, the score times instances, and then four bordered blank cells.
        /// </summary>
        private static int AddIssueToWorksheet(Independentsoft.Office.Spreadsheet.Worksheet worksheet, string moduleName, IssueDetail issue, int rowIndex)
        {

            worksheet["B" + rowIndex] = new Cell(moduleName) { Format = RiskAreaFormat };
            worksheet["C" + rowIndex] = new Cell(issue.Title) { Format = IssueFormat };

            CellFormat severityFormat = new CellFormat();

            String severity = "Low";

            // Severity bands use strict comparisons: above 70 is High, above 50 up to 70 is
            // Medium, and 50 or less, including zero and negative values, is Low. For example, a
            // severity of 70 lands in Medium and 50 lands in Low.
            if (issue.Severity > 70)
            {
                severity = "High";
                worksheet["D" + rowIndex] = new Cell(severity) { Format = HighSeverity };
            }
            else if (issue.Severity > 50)
            {
                severity = "Medium";
                worksheet["D" + rowIndex] = new Cell(severity) { Format = MediumSeverity };
            }
            else
            {
                worksheet["D" + rowIndex] = new Cell(severity) { Format = LowSeverity };
            }

            // The score is passed to the cell as a string built with ToString, as are the instance
            // count and the weighted score below.
            worksheet["E" + rowIndex] = new Cell(issue.Score.ToString()) { Format = NumericalFormat };

            // The instance count is the number of AdditionalInformationRuns divided by 3 with
            // integer division, falling back to the ComputerIds count when that gives 0. For
            // example, 7 runs gives 2, while 2 runs gives 0, so the ComputerIds count is used
            // instead.
            int instances = issue.AdditionalInformationRuns.Count / 3;
            if (instances <= 0) instances = issue.ComputerIds.Count;
            // With no instances from either source, the row counts one instance and the weighted
            // score equals the score. Otherwise G is the score times the instances; for example, a
            // score of 10 with 9 runs gives 3 instances and a weighted score of 30.
            if (instances <= 0)
            {
                worksheet["F" + rowIndex] = new Cell("1") { Format = NumericalFormat };
                worksheet["G" + rowIndex] = new Cell(issue.Score.ToString()) { Format = NumericalFormat };
            }
            else
            {
                worksheet["F" + rowIndex] = new Cell(instances.ToString()) { Format = NumericalFormat };
                worksheet["G" + rowIndex] = new Cell((issue.Score * instances).ToString()) { Format = NumericalFormat };
            }
            // H to J stay blank with borders only, leaving the Assigned Priority, Difficulty and
            // Cost cells for the reader to fill in.
            worksheet["H" + rowIndex] = new Cell() { Format = EmptyFormat };

            worksheet["I" + rowIndex] = new Cell() { Format = EmptyFormat };

            worksheet["J" + rowIndex] = new Cell() { Format = EmptyFormat };

            // K takes LastEmptyFormat so each data row ends with the same medium right edge as the
            // K6 header.
            worksheet["K" + rowIndex] = new Cell() { Format = LastEmptyFormat };

            rowIndex++;
            return rowIndex;
        }

        /// <summary>
        /// Rebuilds every static cell format from scratch on each call. The derived formats start
        /// from a base format's Clone and replace only what differs: the border for the header
        /// edges and the fill for the severity colours.
        /// </summary>
        private static void SetStyles()
        {

            // A single thin border object is reused for most sides of most formats.
            Border blackBorder = new Border();
            blackBorder.Style = BorderStyle.Thin;

            RiskAreaFormat = new CellFormat();
            // Risk area cells get a medium left border, so the column B cells form the table's
            // left edge below the B6 header.
            RiskAreaFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = new Border(new BorderColor(), BorderStyle.Medium), Right = blackBorder };
            CellAlignment raAlignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, WrapText = true };
            RiskAreaFormat.Alignment = raAlignment;
            // With a solid pattern, the foreground colour is the one the cell shows; the
            // background colour is set as well but is not what is displayed.
            Fill raFill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 146, 208, 80) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 102, 102, 153) } } };
            RiskAreaFormat.Fill = raFill;
            RiskAreaFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 10, Color = new DataBarColor(Color.Black), Name = "Arial" };
            RiskAreaFormat.ApplyFill = true;

            ColumnHeaderFormat = new CellFormat();
            // Header cells get a medium top border, which gives the header row a heavier top edge.
            ColumnHeaderFormat.Border = new CellBorder() { Top = new Border() { Style = BorderStyle.Medium }, Bottom = blackBorder, Left = blackBorder, Right = blackBorder };
            CellAlignment chfAlignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, WrapText = true };
            ColumnHeaderFormat.Alignment = chfAlignment;
            Fill chfFill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 102, 102, 153) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 102, 102, 153) } } };
            ColumnHeaderFormat.Fill = chfFill;
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new DataBarColor(Color.White), Name = "Arial", Bold = true };
            ColumnHeaderFormat.ApplyFill = true;

            // Used only for B6: the header look plus a medium left border.
            FirstColumnFormat = ColumnHeaderFormat.Clone();
            FirstColumnFormat.Border = new CellBorder() { Top = new Border() { Style = BorderStyle.Medium }, Bottom = blackBorder, Left = new Border() { Style = BorderStyle.Medium }, Right = blackBorder };

            // Used only for K6: the header look plus a medium right border.
            LastColumnFormat = ColumnHeaderFormat.Clone();
            LastColumnFormat.Border = new CellBorder() { Top = new Border() { Style = BorderStyle.Medium }, Bottom = blackBorder, Left = blackBorder, Right = new Border() { Style = BorderStyle.Medium } };

            IssueFormat = new CellFormat();
            IssueFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = blackBorder, Right = blackBorder };
            CellAlignment iFAlignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, WrapText = true };
            IssueFormat.Alignment = iFAlignment;
            Fill iFFill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 146, 208, 80) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 102, 102, 153) } } };
            IssueFormat.Fill = iFFill;
            IssueFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 10, Color = new DataBarColor(Color.Black), Name = "Arial" };
            IssueFormat.ApplyFill = true;


            SeverityFormat = new CellFormat();
            SeverityFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = blackBorder, Right = blackBorder };
            CellAlignment sFAlignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Right, WrapText = true };
            SeverityFormat.Alignment = sFAlignment;
            Fill sFFill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 146, 208, 80) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 102, 102, 153) } } };
            SeverityFormat.Fill = sFFill;
            SeverityFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 10, Color = new DataBarColor(Color.Black), Name = "Arial" };
            SeverityFormat.ApplyFill = true;

            // Each severity format keeps SeverityFormat's border and font and swaps in a solid
            // fill of its own colour: red for High, orange for Medium and yellow for Low.
            HighSeverity = SeverityFormat.Clone();
            HighSeverity.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.Red }, BackgroundColor = new BackgroundColor() { Color = Color.Red } } };
            MediumSeverity = SeverityFormat.Clone();
            MediumSeverity.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.Orange }, BackgroundColor = new BackgroundColor() { Color = Color.Orange } } };
            LowSeverity = SeverityFormat.Clone();
            LowSeverity.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.Yellow }, BackgroundColor = new BackgroundColor() { Color = Color.Yellow } } };
            LowSeverity.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Right, WrapText = true };

            // Filled, left-aligned format for the computed columns, unlike H to K, which get the
            // unfilled EmptyFormat or LastEmptyFormat.
            NumericalFormat = new CellFormat();
            NumericalFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = blackBorder, Right = blackBorder };
            CellAlignment nfAlignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, WrapText = true };
            NumericalFormat.Alignment = nfAlignment;
            Fill nfFill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 191, 191, 191) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 191, 191, 191) } } };
            NumericalFormat.Fill = nfFill;
            NumericalFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 10, Color = new DataBarColor(Color.Black), Name = "Arial" };
            NumericalFormat.ApplyFill = true;

            // Only borders are set here, with no fill, font or alignment, so the blank cells for
            // the reader's input differ from the computed ones only by their missing fill.
            EmptyFormat = new CellFormat();
            EmptyFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = blackBorder, Right = blackBorder };

            LastEmptyFormat = new CellFormat();
            // Same as EmptyFormat except for the medium right side.
            LastEmptyFormat.Border = new CellBorder() { Top = blackBorder, Bottom = blackBorder, Left = blackBorder, Right = new Border() { Style = BorderStyle.Medium } };

        }


    }
}
