/*
 * Builds an Excel workbook of technical risk issues and returns it as bytes.
 * GenerateAssessmentDocumentBytes hands a memory stream to GenerateAssessmentDocument. That method
 * sets the four has*Data flags and builds the current network, security, data security and cloud
 * issue lists with the POAM applied. It then writes an Issue Summary sheet with one row per issue
 * and one or more Issue Details sheets with one row per line item. Both sheets group issues by
 * plan type and then into High, Medium and Low bands by score. The details writers pass the
 * worksheet and row counter by reference, so a full sheet is swapped for a numbered continuation
 * sheet and later rows land there.
 */
using NetworkAssessment.Util;
using System;
using System.IO;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System.Linq;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using System.Drawing;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using System.Xml.Linq;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using System.Threading;
using System.Globalization;
using NetworkAssessment.Openvas.OpenVas7;
using Border = Independentsoft.Office.Spreadsheet.Styles.Border;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// A world excel sheet spreadsheet which gets built up
    /// </summary>
    public class TechnicalRiskTreatmentPlanDetails
    {
        /// <summary>
        /// Localization category used for the sheet names and plan type labels; the heading and
        /// band lookups pass the same text as a literal.
        /// </summary>
        private static String category = "CM2RiskTreatmentPlan";
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Holds the scan data's own style, set at the start of each GenerateAssessmentDocument
        /// run.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Returns null when there is no current network scan data, otherwise the saved workbook
        /// bytes. Failures are logged inside GenerateAssessmentDocument rather than thrown, so a
        /// non-null result can still be an empty or partial array when building or saving failed.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle
            , AssessmentData currentNetworkScanData
            , AssessmentData previousNetworkScanData
            , SecurityAssessment currentSecurityDataSet
            , SecurityAssessment previousSecurityDataSet, CloudData currentCloudData, CloudData previousCloudData, NetworkAssessment.Survey.Model.Survey currentIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, List<NetworkAssessment.Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string poam, string cmoDevicesComplianceSerialized, bool forSnapshotReport = false)
        {
            // GenerateAssessmentDocument dereferences currentNetworkScanData at once to set the
            // run date and read its style, so the null case has to stop here.
            if (currentNetworkScanData == null)
            {
                return null;
            }

            _forSnapshotReport = forSnapshotReport;
            MemoryStream tempDocStrm = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle,
            currentNetworkScanData,
            previousNetworkScanData,
            currentSecurityDataSet, previousSecurityDataSet, currentCloudData, previousCloudData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, tempDocStrm, reportStyle, savedServices, reportParameterCollection, poam, cmoDevicesComplianceSerialized);

            // ToArray returns a copy of whatever was written to the stream, including after a
            // caught failure.
            return tempDocStrm.ToArray();
        }

        /// <summary>
        /// When set, the network issues are replaced by one synthetic issue whose unresolved list
        /// is exactly ISSUE_TAB_MAX_LINEITEMS long, which drives the Issue Details writer to the
        /// last row of a sheet.
        /// </summary>
        public bool DEBUG_INSERT_FAKE_NAM_ISSUE_MAX_LINEITEMS = false;

        private void DEBUG_INSERT_FAKE_NAM_ISSUE_IF_BOOL_TRUE(List<IssueDetail> currentNetworkIssues)
        {
            if (DEBUG_INSERT_FAKE_NAM_ISSUE_MAX_LINEITEMS)
            {
                // The list is cleared in place so the caller's reference now holds only the
                // synthetic issue.
                currentNetworkIssues.Clear();
                IssueDetail testIssue = new NetworkIssueDetail();

                testIssue.Title = "test issue title";
                testIssue.Score = 100;
                testIssue.Recommendation = "test recommendation";
                testIssue.Severity = 100;
                testIssue.Probability = 100;

                int max = ISSUE_TAB_MAX_LINEITEMS;
                for (int i = 1; i <= max; ++i)
                {
                    // i + 3 makes each item's text equal the row it lands on when network issues
                    // are written first: title at row 1, blank row 2, header at row 3, so item 1
                    // goes to row 4 and item 1048573 to row 1048576.
                    testIssue.LineItemsUnresolved.Add((i + 3).ToString());
                }

                currentNetworkIssues.Add(testIssue);
            }
        }

        /// <summary>
        /// 1048573 line items plus the title row, the blank row and the header row add up to
        /// 1048576, the most rows an .xlsx worksheet can hold.
        /// </summary>
        private const int ISSUE_TAB_MAX_LINEITEMS = 1048573;
        /// <summary>
        /// A sheet counts as full when currRow reaches this value, one past the last writable row
        /// 1048576. The rollover test uses ==, so currRow must only grow by one per data row for
        /// the test to fire.
        /// </summary>
        private const int MAX_CURRROW_POSSIBLE = 1048577;

        /// <summary>
        /// Running total of line items written, used only in log messages. It grows only while
        /// Issue.OUTPUT_LOG is on and is added after an issue's rows, so each message shows the
        /// total before that issue.
        /// </summary>
        private long lineItemsOutputted = 0;

        /// <summary>
        /// Logs the unresolved line item total across network, security and data security issues
        /// when Issue.OUTPUT_LOG is set; cloud issues are not part of this total.
        /// </summary>
        private void DEBUG_LOG_TOTAL_LINE_ITEMS_IF_BOOL_TRUE(List<IssueDetail> currentNetworkIssues, List<IssueDetail> currentSecurityIssues, List<IssueDetail> currentDataSecurityIssues)
        {
            if (Issue.OUTPUT_LOG)
            {
                long totalLineItems = GetTotalNetworkSecurityDataSecurityLineItems(currentNetworkIssues, currentSecurityIssues, currentDataSecurityIssues);
                Issue.LogIssueOutput("Total Line Items: " + totalLineItems + " " + DateTime.Now + "\n");
            }
        }

        /// <summary>
        /// Deserializes the POAM and builds the current issue list for each data kind whose
        /// has*Data flag is set. The has*Data fields must therefore be set first. Lists for kinds
        /// without data keep the value passed in, which is null from GenerateAssessmentDocument.
        /// The previous lists are only passed along to the builders and never assigned here.
        /// </summary>
        private void CalculatePoamsAndIssues(string poam, ref POAM poams, ref List<IssueDetail> currentNetworkIssues, ref List<IssueDetail> previousNetworkIssues, ref List<IssueDetail> currentSecurityIssues, ref List<IssueDetail> previousSecurityIssues, ref List<IssueDetail> currentDataSecurityIssues, ref List<IssueDetail> previousDataSecurityIssues, ref List<IssueDetail> currentCloudIssues, ref List<IssueDetail> previousCloudIssues, AssessmentData currentNetworkScanData, SecurityAssessment currentSecurityDataSet, CloudData currentCloudData, List<WifiScan> currentWiFiScans, OpenVasBuilder currentOpenVasBuilder, List<OpenVas7Scan> internalScans, List<Survey.Model.Survey> currentSurveys, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, CMoDeviceComplianceData cMoDeviceCompliance)
        {
            // A null POAM string gives an empty POAM object, so the mitigation calls below receive
            // a POAM either way.
            poams = poam != null ? CMGRCUtil.DeserializePOAM(poam) : new NetworkAssessment.Reports.ComplianceManagerGRC.Util.POAM();
            if (hasNetworkData)
            {
                // The builder's result replaces the list passed by ref, so
                // GenerateAssessmentDocument sees the new list after this method returns.
                currentNetworkIssues = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData,
                             currentWiFiScans,
                             previousNetworkIssues,
                             currentSurveys, null,
                             currentOpenVasBuilder,
                             savedServices, reportParameterCollection);
                // Both POAM steps run before any sheet is written. The summary counts and the
                // Issue Details rows read LineItemsUnresolved and LineItemsResolved separately,
                // and resolved items are struck through.
                CMGRCUtil.SetIssuesPoamMitigated(currentNetworkIssues, poams);
                CMGRCIssueDetailUtil.MoveMitigatedUnresolvedToResolved(currentNetworkIssues, poams);
            }
            if (hasSecurityData)
            {
                currentSecurityIssues = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet,
                                                reportParameterCollection,
                                                currentWiFiScans,
                                                previousSecurityIssues,
                                                currentSurveys, null,
                                                currentOpenVasBuilder,
                                                internalScans,
                                                false,
                                                cMoDeviceCompliance);
                CMGRCUtil.SetIssuesPoamMitigated(currentSecurityIssues, poams);
                CMGRCIssueDetailUtil.MoveMitigatedUnresolvedToResolved(currentSecurityIssues, poams);

            }
            if (hasDataSecurityData)
            {
                currentDataSecurityIssues = DataSecurityIssueUtil.GetIssueDetails(currentNetworkScanData,
                                                currentSecurityDataSet,
                                                currentSurveys,
                                                previousDataSecurityIssues,
                                               savedServices,
                                                reportParameterCollection);
                CMGRCUtil.SetIssuesPoamMitigated(currentDataSecurityIssues, poams);
                CMGRCIssueDetailUtil.MoveMitigatedUnresolvedToResolved(currentDataSecurityIssues, poams);
                //NA-2539 CFR not using for DATA_SECURITY(DSA Issues)).
                currentDataSecurityIssues.ForEach(issue => issue.Cfr = "");
                // GenerateAssessmentDocument passes this list as null, so the null-conditional
                // call skips it on that path.
                previousDataSecurityIssues?.ForEach(issue => issue.Cfr = "");
            }
            if(hasCloudData)
            {
                currentCloudIssues = GrcCloudIssueUtil.GetIssueDetails(currentCloudData, currentSurveys, previousCloudIssues, reportParameterCollection);
                CMGRCUtil.SetIssuesPoamMitigated(currentCloudIssues, poams);
                CMGRCIssueDetailUtil.MoveMitigatedUnresolvedToResolved(currentCloudIssues, poams);
            }

        }

        /// <summary>
        /// Builds the workbook and saves it to outStream. The has*Data flags are set first because
        /// CalculatePoamsAndIssues, IssueSummary, IssueDetails and the line item total all read
        /// them. The summary sheet is added before the details sheets, so it is the first tab. Any
        /// exception is caught and logged, so nothing reaches the caller and outStream may be left
        /// empty or partial.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss
            , AssessmentData currentNetworkScanData
            , AssessmentData previousNetworkScanData
            , SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet, CloudData currentCloudData, CloudData previousCloudData, NetworkAssessment.Survey.Model.Survey currentIssueExceptionWorksheet, NetworkAssessment.Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, List<NetworkAssessment.Survey.Model.Survey> previousSurveys, NetworkAssessmentModel PassThroughNetworkAssessmentData, Stream outStream, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string poam, string cmoDevicesComplianceSerialized)
        {
            reportStyle.SetRunDateAd(currentNetworkScanData);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);

            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

            // The field takes the scan data's style, while the reportStyle argument is the one
            // used for page setup before saving.
            _reportStyle = currentNetworkScanData.reportStyle;
            try
            {
           
                Independentsoft.Office.Spreadsheet.Workbook book = new Independentsoft.Office.Spreadsheet.Workbook();

                // Device compliance data stays null when no serialized text is given. It goes to
                // the security data check and to the security issue builder.
                CMoDeviceComplianceData cMoDeviceCompliance = cmoDevicesComplianceSerialized != null ? CMGRCUtil.DeserializeCMoDeviceData(cmoDevicesComplianceSerialized) : null;

                // Each flag decides whether that plan type is built and shown on both sheets at
                // all. A plan type whose flag is set but that has no issues still gets a "No
                // issues detected" row.
                hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, cMoDeviceCompliance);
                hasDataSecurityData = ConsolidatedUtil.HasCurrentDeepScanData(currentNetworkScanData);
                hasCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentCloudData);

                // All lists start null; CalculatePoamsAndIssues fills only the current lists whose
                // flag is set.
                POAM poams = null;
                List<IssueDetail> currentNetworkIssues = null, previousNetworkIssues = null, currentSecurityIssues = null, previousSecurityIssues = null, currentDataSecurityIssues = null, previousDataSecurityIssues = null, currentCloudIssues = null, previousCloudIssues = null;

                CalculatePoamsAndIssues(poam, ref poams, ref currentNetworkIssues, ref previousNetworkIssues, ref currentSecurityIssues, ref previousSecurityIssues, ref currentDataSecurityIssues, ref previousDataSecurityIssues, ref currentCloudIssues, ref previousCloudIssues, currentNetworkScanData, currentSecurityDataSet, currentCloudData, currentWiFiScans, currentOpenVasBuilder, internalScans, currentSurveys, savedServices, reportParameterCollection, cMoDeviceCompliance);

                // The debug insertion runs after the POAM steps, so the synthetic issue is not
                // touched by them.
                DEBUG_INSERT_FAKE_NAM_ISSUE_IF_BOOL_TRUE(currentNetworkIssues);
                DEBUG_LOG_TOTAL_LINE_ITEMS_IF_BOOL_TRUE(currentNetworkIssues, currentSecurityIssues, currentDataSecurityIssues);
                IssueSummary(book, currentNetworkIssues, currentSecurityIssues, currentDataSecurityIssues, currentCloudIssues);
                IssueDetails(book, hasNetworkData, hasSecurityData, hasDataSecurityData, hasCloudData, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, poams, currentNetworkIssues, previousNetworkIssues, currentSecurityIssues, previousSecurityIssues, currentDataSecurityIssues, previousDataSecurityIssues, currentCloudIssues, previousCloudIssues);

                // Clean-up and page setup run only once every sheet exists, and Save comes last so
                // the stream holds the final workbook.
                OfficeApiXlsUtil.CleanWorkbook(book);
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);
                book.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }
        }

        /// <summary>
        /// Clamps currRow to 1048576 so the filter range never names a row past the end of the
        /// sheet, then filters columns A to E from row 3 down to currRow. currRow is passed by ref,
        /// so the caller keeps the clamped value. Example: a full sheet arrives with 1048577 and
        /// gets the range A3:E1048576.
        /// </summary>
        internal void SetIssueDetailsWorksheetAutoFilter(ref Worksheet worksheet, ref int currRow)
        {
            if (!(currRow < MAX_CURRROW_POSSIBLE))
            {
                currRow = MAX_CURRROW_POSSIBLE - 1;
            }
            worksheet.AutoFilter = new AutoFilter("A3:E" + currRow);
        }

        /// <summary>
        /// Writes one five-column row per line item of issue r: unresolved items first with
        /// rowFormat, then resolved items with rowFormatStruck. Before each row it checks whether
        /// currRow has reached MAX_CURRROW_POSSIBLE and, if so, swaps in a new numbered sheet
        /// through the ref parameters. The caller and every later issue then keep writing on that
        /// sheet. The check runs only when another item is about to be written, so a sheet that
        /// ends exactly full gets no empty continuation. currRow is left one past the last row
        /// written.
        /// </summary>
        internal void SetRowIssueSheetIssueDetails(string managementPlanType, IssueDetail r, CellFormat rowFormat, ref Worksheet worksheet, ref int currRow, ref int issueDetailsTabNumber, ref Workbook workbook, CellFormat rowFormatStruck)
        {
            Issue.LogIssueOutput("Outputting : " + managementPlanType + " "
            + r.Title
            + " Unresolved Line Items: " + r.LineItemsUnresolved.Count + " Total Unresolved Line Items Outputted: " + lineItemsOutputted + " " + DateTime.Now + "\n");

            foreach (string lineItem in r.LineItemsUnresolved)
            {
                // Example: after writing row 1048576, currRow is 1048577. The new sheet gets its
                // title at row 1, a blank row 2 and the header at row 3, and this item lands on
                // row 4.
                if (currRow == MAX_CURRROW_POSSIBLE)
                {
                    CellFormat sectionHeadingFormat = GetSectionHeadingFormat();

                    // The full sheet gets its auto filter before the reference moves to the new
                    // sheet; the filter call clamps currRow to 1048576 just before it is reset to
                    // 1.
                    SetIssueDetailsWorksheetAutoFilter(ref worksheet, ref currRow);

                    Worksheet newSheetIssDetails = new Worksheet();
                    // workbook refers to the caller's book, so the new sheet is added to the saved
                    // workbook and comes after the sheet just filled.
                    workbook.Sheets.Add(newSheetIssDetails);
                    worksheet = newSheetIssDetails;
                    currRow = 1;
                    // The first details sheet carries no number, so the first continuation is
                    // numbered 2, the next 3, and so on.
                    issueDetailsTabNumber += 1;
                    // Worksheet names are limited to 31 characters, so the localized name plus its
                    // number is truncated to fit.
                    string name = OfficeApiXlsUtil.TruncateTo31Chars(IL8NHelper._getstring(category, "S40", "Issue Details") + " " + issueDetailsTabNumber);
                    newSheetIssDetails.Name = name;
                    SetIssueDetailsColumnWidths(ref newSheetIssDetails);
                    newSheetIssDetails[1, currRow] = new Cell(name);
                    newSheetIssDetails[1, currRow].Format = sectionHeadingFormat;

                    // Rows 1 and 2 hold the title and a blank row, putting the header on row 3 as
                    // on the first sheet.
                    currRow += 1;
                    currRow += 1;

                    // Continuation sheets always get a header here; headerInserted only tracks the
                    // first sheet and is not consulted.
                    SetHeaderCellsForOutputHighMediumLowRisksToIssueDetails(ref worksheet, ref currRow);
                    currRow += 1;
                }
                // Only Environment.NewLine sequences become spaces, so each line item stays on one
                // logical line in its cell; other line break characters are left as they are.
                string lineItemValue = lineItem.Replace(Environment.NewLine, " ");

                string col1 = managementPlanType;
                string col2 = r.Title;
                // Columns 1 to 4 repeat the plan type, title, risk band and score on every line
                // item row, so each row still makes sense on its own once filtered or sorted.
                string col3 = GetHighMediumLowString(r.Score);
                int col4 = r.Score;
                string col5 = lineItemValue;

                Cell cell1 = new Cell(col1);
                Cell cell2 = new Cell(col2);
                Cell cell3 = new Cell(col3);
                Cell cell4 = new Cell(col4);
                Cell cell5 = new Cell(col5);
                cell1.Format = rowFormat;
                cell2.Format = rowFormat;
                cell3.Format = rowFormat;
                cell4.Format = rowFormat;
                cell5.Format = rowFormat;

                worksheet[1, currRow] = cell1;
                worksheet[2, currRow] = cell2;
                worksheet[3, currRow] = cell3;
                worksheet[4, currRow] = cell4;
                worksheet[5, currRow] = cell5;

                currRow++;

            }

            Issue.LogIssueOutput("Outputting : " + managementPlanType + " "
            + r.Title
            + " Resolved Line Items: " + r.LineItemsResolved.Count + " Total Resolved Line Items Outputted: " + lineItemsOutputted + " " + DateTime.Now + "\n");
            // Resolved items use the same sheet rollover as the unresolved loop; only the cell
            // format differs.
            foreach (string lineItem in r.LineItemsResolved)
            {
                if (currRow == MAX_CURRROW_POSSIBLE)
                {
                    CellFormat sectionHeadingFormat = GetSectionHeadingFormat();

                    SetIssueDetailsWorksheetAutoFilter(ref worksheet, ref currRow);

                    Worksheet newSheetIssDetails = new Worksheet();
                    workbook.Sheets.Add(newSheetIssDetails);
                    worksheet = newSheetIssDetails;
                    currRow = 1;
                    issueDetailsTabNumber += 1;
                    string name = OfficeApiXlsUtil.TruncateTo31Chars(IL8NHelper._getstring(category, "S40", "Issue Details") + " " + issueDetailsTabNumber);
                    newSheetIssDetails.Name = name;
                    SetIssueDetailsColumnWidths(ref newSheetIssDetails);
                    newSheetIssDetails[1, currRow] = new Cell(name);
                    newSheetIssDetails[1, currRow].Format = sectionHeadingFormat;

                   
                    currRow += 1;
                    currRow += 1;

                    SetHeaderCellsForOutputHighMediumLowRisksToIssueDetails(ref worksheet, ref currRow);
                    currRow += 1;
                }
                string lineItemValue = lineItem.Replace(Environment.NewLine, " ");

                string col1 = managementPlanType;
                string col2 = r.Title;
                string col3 = GetHighMediumLowString(r.Score);
                int col4 = r.Score;
                string col5 = lineItemValue;

                Cell cell1 = new Cell(col1);
                Cell cell2 = new Cell(col2);
                Cell cell3 = new Cell(col3);
                Cell cell4 = new Cell(col4);
                Cell cell5 = new Cell(col5);
                // The strikethrough format marks these rows as resolved line items.
                cell1.Format = rowFormatStruck;
                cell2.Format = rowFormatStruck;
                cell3.Format = rowFormatStruck;
                cell4.Format = rowFormatStruck;
                cell5.Format = rowFormatStruck;
              

                worksheet[1, currRow] = cell1;
                worksheet[2, currRow] = cell2;
                worksheet[3, currRow] = cell3;
                worksheet[4, currRow] = cell4;
                worksheet[5, currRow] = cell5;
                

                currRow++;

            }
            // The counter is updated after both loops, so the two log messages above show the
            // total before this issue.
            if(Issue.OUTPUT_LOG)
            {
                lineItemsOutputted += r.LineItemsUnresolved.Count;
                lineItemsOutputted += r.LineItemsResolved.Count;
            }
        }

        /// <summary>
        /// The two formats are built once per list and shared by every row it writes. An empty list
        /// writes nothing and leaves currRow unchanged.
        /// </summary>
        internal void OutputToIssueDetails(List<IssueDetail> risks, ref Worksheet worksheet, ref int currRow, string managementPlanType, ref Workbook workbook, ref int issueDetailsTabNumber)
        {
            if (risks.Count > 0)
            {
                CellFormat rowFormat = GetCmGrcRowFormatNoForegroundColor();
                CellFormat rowFormatStruck = GetCmGrcRowFormatStruckNoForegroundColor();

                foreach (IssueDetail r in risks)
                {
                    SetRowIssueSheetIssueDetails(managementPlanType, r, rowFormat, ref worksheet, ref currRow, ref issueDetailsTabNumber, ref workbook, rowFormatStruck);
                }
            }
        }

        /// <summary>
        /// Writes the five Issue Details headings at currRow without advancing it; callers add one
        /// afterwards. The column order must match SetRowIssueSheetIssueDetails and the five widths
        /// in SetIssueDetailsColumnWidths.
        /// </summary>
        internal void SetHeaderCellsForOutputHighMediumLowRisksToIssueDetails(ref Worksheet worksheet, ref int currRow)
        {
            CellFormat rowFormat = GetCmGrcBlueHeaderCellFormat();

            string headerValue1 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S39", "Management Plan Type");
            string headerValue2 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S27", "Title");
            string headerValue3 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S28", "Risk");
            string headerValue4 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S29", "Risk Score");
            string headerValue6 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S33", "Line items");

            Cell cell1 = new Cell(headerValue1);
            Cell cell2 = new Cell(headerValue2);
            Cell cell3 = new Cell(headerValue3);
            Cell cell4 = new Cell(headerValue4);
            Cell cell5 = new Cell(headerValue6);
            cell1.Format = rowFormat;
            cell2.Format = rowFormat;
            cell3.Format = rowFormat;
            cell4.Format = rowFormat;
            cell5.Format = rowFormat;

            worksheet[1, currRow] = cell1;
            worksheet[2, currRow] = cell2;
            worksheet[3, currRow] = cell3;
            worksheet[4, currRow] = cell4;
            worksheet[5, currRow] = cell5;

        }

        /// <summary>
        /// When any band has issues, writes the header once through headerInserted, then the high,
        /// medium and low lists in that order. Otherwise it writes a single "No issues detected"
        /// row for the plan type. Because the header waits for the first plan type with issues, the
        /// no-issue rows of earlier plan types sit above it. workbook is taken by value but refers
        /// to the same book, so sheets added further down still reach it.
        /// </summary>
        private void OutputHighMediumLowRisksToIssueDetails(List<IssueDetail> highRisks, List<IssueDetail> mediumRisks, List<IssueDetail> lowRisks, ref Worksheet worksheet, ref int currRow, string managementPlanType, Workbook workbook, ref bool headerInserted, ref int issueDetailsTabNumber)
        {
            bool hasRisks = (highRisks.Count + mediumRisks.Count + lowRisks.Count) > 0;

            if (hasRisks)
            {
                if (!headerInserted)
                {
                    SetHeaderCellsForOutputHighMediumLowRisksToIssueDetails(ref worksheet, ref currRow);
                    currRow += 1;
                    headerInserted = true;
                }

                OutputToIssueDetails(highRisks, ref worksheet, ref currRow, managementPlanType, ref workbook, ref issueDetailsTabNumber);
                OutputToIssueDetails(mediumRisks, ref worksheet, ref currRow, managementPlanType, ref workbook, ref issueDetailsTabNumber);
                OutputToIssueDetails(lowRisks, ref worksheet, ref currRow, managementPlanType, ref workbook, ref issueDetailsTabNumber);
            }
            else
            {
                RowWritePlanTypeNoIssuesDetected(ref worksheet, currRow, managementPlanType);
                currRow += 1;
            }
        }

        /// <summary>
        /// Splits the list into High, Medium and Low with strict comparisons against the
        /// IssueDetail thresholds, keeping the original order within each band. A score equal to
        /// HighestMediumScoreLessThanOrEqualTo lands in Medium, and one equal to
        /// HighestLowScoreLessThanOrEqualTo lands in Low. A null list gives three empty bands and
        /// so a "No issues detected" row.
        /// </summary>
        private void OutCurrentIssueToIssueDetails(ref Worksheet worksheet, ref int currRow, List<IssueDetail> issueList, POAM poam, string managementPlanType, ref Workbook workbook, ref bool headerInserted, ref int issueDetailsTabNumber)
        {
            List<IssueDetail> highRisks = new List<IssueDetail>();
            List<IssueDetail> mediumRisks = new List<IssueDetail>();
            List<IssueDetail> lowRisks = new List<IssueDetail>();
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > IssueDetail.HighestMediumScoreLessThanOrEqualTo)
                    {
                        highRisks.Add(issue);
                    }
                    else if (issue.Score > IssueDetail.HighestLowScoreLessThanOrEqualTo)
                    {
                        mediumRisks.Add(issue);
                    }
                    else
                    {
                        lowRisks.Add(issue);
                    }
                }
            }

            OutputHighMediumLowRisksToIssueDetails(highRisks, mediumRisks, lowRisks, ref worksheet, ref currRow, managementPlanType, workbook, ref headerInserted, ref issueDetailsTabNumber);
        }

        /// <summary>
        /// Sums unresolved line items for network, security and data security, each only when its
        /// has*Data flag is set; used only for logging.
        /// </summary>
        private long GetTotalNetworkSecurityDataSecurityLineItems(List<IssueDetail> currentNetworkIssues, List<IssueDetail> currentSecurityIssues, List<IssueDetail> currentDataSecurityIssues)
        {
            long totalLineItems = 0;
            long currentNetworkLineItems = GetLineItemsCountFromIssueDetailList(hasNetworkData, currentNetworkIssues);
            long currentSecurityLineItems = GetLineItemsCountFromIssueDetailList(hasSecurityData, currentSecurityIssues);
            long currentDataSecurityLineItems = GetLineItemsCountFromIssueDetailList(hasDataSecurityData, currentDataSecurityIssues);

            totalLineItems = currentNetworkLineItems + currentSecurityLineItems + currentDataSecurityLineItems;
            return totalLineItems;
        }

        /// <summary>
        /// Returns 0 when hasData is false or the list is null, and counts only
        /// LineItemsUnresolved, so resolved items never add to the total.
        /// </summary>
        private long GetLineItemsCountFromIssueDetailList(bool hasData, List<IssueDetail> issues)
        {
            long currentLineItemsCount = 0;
            if (hasData)
            {
                if (issues != null)
                {
                    foreach (IssueDetail issue in issues)
                    {
                        currentLineItemsCount += issue.LineItemsUnresolved.Count;
                    }
                }
            }
            return currentLineItemsCount;
        }

        /// <summary>
        /// Five widths for columns A to E, in the order the header and data rows fill them. Column
        /// indexes are 1-based while the list is 0-based, hence widths[i - 1].
        /// </summary>
        private void SetIssueDetailsColumnWidths(ref Worksheet issueDetailsWS)
        {
            List<int> widths = new List<int>() { 36, 54, 18, 18, 90 };
            for (int i = 1; i <= widths.Count; i++)
            {
                Column colChrt1Data = new Column();
                colChrt1Data.FirstColumn = i;
                colChrt1Data.LastColumn = i;
                colChrt1Data.Width = widths[i - 1];
                issueDetailsWS.Columns.Add(colChrt1Data);
            }
        }

        /// <summary>
        /// Creates the first "Issue Details" sheet and writes each present plan type in the fixed
        /// order network, security, data security, cloud. All plan types share one row counter,
        /// header flag and tab number. newSheet is passed by ref, so after a rollover it refers to
        /// the last continuation sheet and the closing auto filter lands there; earlier full sheets
        /// already got theirs.
        /// </summary>
        private void IssueDetails(Workbook book, bool hasNetworkData, bool hasSecurityData, bool hasDataSecurityData, bool hasCloudData, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, POAM poam, List<IssueDetail> currentNetworkIssues, List<IssueDetail> previousNetworkIssues, List<IssueDetail> currentSecurityIssues, List<IssueDetail> previousSecurityIssues, List<IssueDetail> currentDataSecurityIssues, List<IssueDetail> previousDataSecurityIssues, List<IssueDetail> currentCloudIssues, List<IssueDetail> previousCloudIssues)
        {
            CellFormat sectionHeadingFormat = GetSectionHeadingFormat();

            string name = OfficeApiXlsUtil.TruncateTo31Chars(IL8NHelper._getstring(category, "S40", "Issue Details"));

            int issueDetailsTabNumber = 1;

            bool dummyHeaderAddedFalse = true;

            Worksheet newSheet = new Worksheet();
            book.Sheets.Add(newSheet);
            int currRow = 1;
            newSheet.Name = name;
            SetIssueDetailsColumnWidths(ref newSheet);
            newSheet[1, currRow] = new Cell(name);
            newSheet[1, currRow].Format = sectionHeadingFormat;

            // Row 2 is left blank and the first header or row goes on row 3, matching the A3 start
            // of the auto filter.
            currRow++;
            currRow++;

            bool headerInserted = false;
            //Network Management Plan

            if (hasNetworkData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S6", "Network Management Plan");

                OutCurrentIssueToIssueDetails(ref newSheet, ref currRow, currentNetworkIssues, poam, managementPlanType, ref book, ref headerInserted, ref issueDetailsTabNumber);
            }

            if(hasSecurityData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S7", "Security Management Plan");

                OutCurrentIssueToIssueDetails(ref newSheet, ref currRow, currentSecurityIssues, poam, managementPlanType, ref book, ref headerInserted, ref issueDetailsTabNumber);
            }

            if (hasDataSecurityData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S18", "Data Security Management Plan");

                OutCurrentIssueToIssueDetails(ref newSheet, ref currRow, currentDataSecurityIssues, poam, managementPlanType, ref book, ref headerInserted, ref issueDetailsTabNumber);
            }

            if(hasCloudData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S41", "Azure AD Management Plan");

                OutCurrentIssueToIssueDetails(ref newSheet, ref currRow, currentCloudIssues, poam, managementPlanType, ref book, ref headerInserted, ref issueDetailsTabNumber);
            }

            // currRow points one past the last written row, so it steps back so the filter ends on
            // the last written row.
            currRow--;
           
            SetIssueDetailsWorksheetAutoFilter(ref newSheet, ref currRow);
        }

        /// <summary>
        /// Adds the "Issue Summary" sheet with one nine-column row per issue, grouped by plan type
        /// in the same order and bands as Issue Details. Must run after the has*Data fields are
        /// set, since they pick the plan types.
        /// </summary>
        internal void IssueSummary(Workbook book, List<IssueDetail> currentNetworkIssues, List<IssueDetail> currentSecurityIssues, List<IssueDetail> currentDataSecurityIssues, List<IssueDetail> currentCloudIssues)
        {
            CellFormat sectionHeadingFormat = GetSectionHeadingFormat();

            string name = OfficeApiXlsUtil.TruncateTo31Chars(IL8NHelper._getstring(category, "S38", "Issue Summary"));

            bool dummyHeaderAddedFalse = true;

            Worksheet newSheet = new Worksheet();
            book.Sheets.Add(newSheet);
            int currRow = 1;
            newSheet.Name = name;

            // Nine widths for columns A to I, matching the heading order in
            // SetHeaderCellsForOutputHighMediumLowRisksToIssueSummary and the row order in
            // SetRowIssueSheetIssueSummary.
            List<int> widths = new List<int>() { 30, 54, 13, 13, 83, 13, 13, 24, 24 };
            for (int i = 1; i <= widths.Count; i++)
            {
                Column colChrt1Data = new Column();
                colChrt1Data.FirstColumn = i;
                colChrt1Data.LastColumn = i;
                colChrt1Data.Width = widths[i - 1];
                newSheet.Columns.Add(colChrt1Data);
            }
            newSheet[1, currRow] = new Cell(name);
            newSheet[1, currRow].Format = sectionHeadingFormat;

            currRow++;
            currRow++;

            bool headerInserted = false;
            //Network Management Plan

            if (hasNetworkData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S6", "Network Management Plan");
                OutCurrentIssueLineToIssueSummary(ref newSheet, ref currRow, currentNetworkIssues, managementPlanType, ref book, ref headerInserted);
            }

            if (hasSecurityData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S7", "Security Management Plan");
                OutCurrentIssueLineToIssueSummary(ref newSheet, ref currRow, currentSecurityIssues, managementPlanType, ref book, ref headerInserted);
            }

            if (hasDataSecurityData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S18", "Data Security Management Plan");
                OutCurrentIssueLineToIssueSummary(ref newSheet, ref currRow, currentDataSecurityIssues, managementPlanType, ref book, ref headerInserted);
            }

            if (hasCloudData)
            {
                string managementPlanType = IL8NHelper._getstring(category, "S41", "Azure AD Management Plan");
                OutCurrentIssueLineToIssueSummary(ref newSheet, ref currRow, currentCloudIssues, managementPlanType, ref book, ref headerInserted);
            }

            currRow--;
           

            // After the step back above, the filter spans from the row 3 area down to the last
            // written row, across all nine columns.
            newSheet.AutoFilter = new AutoFilter("A3:I" + (currRow));
        }

        /// <summary>
        /// Uses the same banding as OutCurrentIssueToIssueDetails: strict comparisons, a score
        /// equal to a threshold falls to the lower band, and a null list gives a "No issues
        /// detected" row.
        /// </summary>
        internal void OutCurrentIssueLineToIssueSummary(ref Worksheet worksheet, ref int currRow, List<IssueDetail> issueList, string managementPlanType, ref Workbook workbook, ref bool headerInserted)
        {
            List<IssueDetail> highRisks = new List<IssueDetail>();
            List<IssueDetail> mediumRisks = new List<IssueDetail>();
            List<IssueDetail> lowRisks = new List<IssueDetail>();
            if (issueList != null)
            {
                foreach (IssueDetail issue in issueList)
                {
                    if (issue.Score > IssueDetail.HighestMediumScoreLessThanOrEqualTo)
                    {
                        highRisks.Add(issue);
                    }
                    else if (issue.Score > IssueDetail.HighestLowScoreLessThanOrEqualTo)
                    {
                        mediumRisks.Add(issue);
                    }
                    else
                    {
                        lowRisks.Add(issue);
                    }
                }
            }

            OutputHighMediumLowRisksToIssueSummary(highRisks, mediumRisks, lowRisks, ref worksheet, ref currRow, managementPlanType, ref workbook, ref headerInserted);
        }

        #region OfficeApiXlsUtil Section
        /// <summary>
        /// A thin border in one fixed color, shared by the header and data formats. Those formats
        /// apply it only to the top and bottom, so cells have no side borders.
        /// </summary>
        private Border GetCmGrcBorder()
        {
            Border border = new Border(new BorderColor(ColorTranslator.FromHtml("#8EA9DB")), BorderStyle.Thin);
            return border;
        }

        /// <summary>
        /// Header cells have bold white text on a solid fill, plus the shared top and bottom
        /// border.
        /// </summary>
        private CellFormat GetCmGrcBlueHeaderCellFormat()
        {
            Border border = GetCmGrcBorder();

            CellFormat cellFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Color = new DataBarColor(Color.White),
                    Bold = true
                },
                Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#4472C4"))
                    }
                }
            };

            return cellFormat;
        }

        /// <summary>
        /// Data row format: wrapped, top-left aligned text, so long titles, recommendations and
        /// line items grow the row height instead of spilling into the next column.
        /// </summary>
        internal CellFormat GetCmGrcRowFormatNoForegroundColor()
        {
            Border border = GetCmGrcBorder();

            CellFormat rowFormat = new CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border
                }
            };

            return rowFormat;
        }

        /// <summary>
        /// Same as the plain row format plus a strikethrough font; Issue Details uses it for
        /// resolved line items.
        /// </summary>
        internal CellFormat GetCmGrcRowFormatStruckNoForegroundColor()
        {
            Border border = GetCmGrcBorder();
            Font fontWithStrikethrough = new Font();
            fontWithStrikethrough.StrikeThrough = true;
            CellFormat rowFormat = new CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                },
                Border = new CellBorder()
                {
                    Top = border,
                    Bottom = border
                },
                Font = fontWithStrikethrough
            };

            return rowFormat;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Writes the nine summary headings at currRow without advancing it; the caller adds one
        /// afterwards.
        /// </summary>
        internal void SetHeaderCellsForOutputHighMediumLowRisksToIssueSummary(ref Worksheet worksheet, ref int currRow)
        {
            CellFormat rowFormat = GetCmGrcBlueHeaderCellFormat();        

            string headerValue1 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S39", "Management Plan Type");
            string headerValue2 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S27", "Title");
            string headerValue3 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S28", "Risk");
            string headerValue4 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S29", "Risk Score");
            string headerValue5 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S30", "Recommendation");
            string headerValue6 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S31", "Severity");
            string headerValue7 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S32", "Probability");
            string headerValue8 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S43", "Unresolved Line Items");
            string headerValue9 = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S44", "Resolved Line Items");

            Cell cell1 = new Cell(headerValue1);
            Cell cell2 = new Cell(headerValue2);
            Cell cell3 = new Cell(headerValue3);
            Cell cell4 = new Cell(headerValue4);
            Cell cell5 = new Cell(headerValue5);
            Cell cell6 = new Cell(headerValue6);
            Cell cell7 = new Cell(headerValue7);
            Cell cell8 = new Cell(headerValue8);
            Cell cell9 = new Cell(headerValue9);
            cell1.Format = rowFormat;
            cell2.Format = rowFormat;
            cell3.Format = rowFormat;
            cell4.Format = rowFormat;
            cell5.Format = rowFormat;
            cell6.Format = rowFormat;
            cell7.Format = rowFormat;
            cell8.Format = rowFormat;
            cell9.Format = rowFormat;

            worksheet[1, currRow] = cell1;
            worksheet[2, currRow] = cell2;
            worksheet[3, currRow] = cell3;
            worksheet[4, currRow] = cell4;
            worksheet[5, currRow] = cell5;
            worksheet[6, currRow] = cell6;
            worksheet[7, currRow] = cell7;
            worksheet[8, currRow] = cell8;
            worksheet[9, currRow] = cell9;

        }

        /// <summary>
        /// Same flow as the details version: the header is written once, when the first plan type
        /// with issues arrives, then the high, medium and low lists. Otherwise one "No issues
        /// detected" row is written for the plan type.
        /// </summary>
        private void OutputHighMediumLowRisksToIssueSummary(List<IssueDetail> highRisks, List<IssueDetail> mediumRisks, List<IssueDetail> lowRisks, ref Worksheet worksheet, ref int currRow, string managementPlanType, ref Workbook workbook, ref bool headerInserted)
        {
            bool hasRisks = (highRisks.Count + mediumRisks.Count + lowRisks.Count) > 0;

            if (hasRisks)
            {
                if (!headerInserted)
                {
                    SetHeaderCellsForOutputHighMediumLowRisksToIssueSummary(ref worksheet, ref currRow);
                    currRow += 1;
                    headerInserted = true;
                }

                OutputIssueDetailIssueSummary(highRisks, ref worksheet, ref currRow, managementPlanType, ref workbook);
                OutputIssueDetailIssueSummary(mediumRisks, ref worksheet, ref currRow, managementPlanType, ref workbook);
                OutputIssueDetailIssueSummary(lowRisks, ref worksheet, ref currRow, managementPlanType, ref workbook);
            }
            else
            {
                RowWritePlanTypeNoIssuesDetected(ref worksheet, currRow, managementPlanType);
                currRow += 1;
            }
        }

        /// <summary>
        /// Each issue takes exactly one row. This loop, not SetRowIssueSheetIssueSummary, advances
        /// currRow after each row.
        /// </summary>
        internal void OutputIssueDetailIssueSummary(List<IssueDetail> risks, ref Worksheet worksheet, ref int currRow, string managementPlanType, ref Workbook workbook)
        {
            if (risks.Count > 0)
            {
                CellFormat rowFormat = GetCmGrcRowFormatNoForegroundColor();

                foreach (IssueDetail r in risks)
                {
                    SetRowIssueSheetIssueSummary(managementPlanType, r, rowFormat, ref worksheet, ref currRow);
                    currRow += 1;
                }
            }
        }

        /// <summary>
        /// Writes one issue at currRow without advancing it. Score, Severity and Probability are
        /// each turned into a band by the same thresholds. Columns 4, 8 and 9 are numeric cells, so
        /// sorting and filtering treat them as numbers.
        /// </summary>
        internal void SetRowIssueSheetIssueSummary(string managementPlanType, IssueDetail issueDetail, CellFormat rowFormat, ref Worksheet worksheet, ref int currRow)
        {
            string col1 = managementPlanType;
            string col2 = issueDetail.Title;
            string col3 = GetHighMediumLowString(issueDetail.Score);
            int col4 = issueDetail.Score;
            string col5 = issueDetail.Recommendation;
            string col6 = GetHighMediumLowString(issueDetail.Severity);
            string col7 = GetHighMediumLowString(issueDetail.Probability);
            // Column 8 counts unresolved line items and column 9 resolved ones, matching the split
            // used on the Issue Details sheet.
            int col8 = issueDetail.LineItemsUnresolved.Count;
            int col9 = issueDetail.LineItemsResolved.Count;

            Cell cell1 = new Cell(col1);
            Cell cell2 = new Cell(col2);
            Cell cell3 = new Cell(col3);
            Cell cell4 = new Cell(col4);
            Cell cell5 = new Cell(col5);
            Cell cell6 = new Cell(col6);
            Cell cell7 = new Cell(col7);
            Cell cell8 = new Cell(col8);
            Cell cell9 = new Cell(col9);
            cell1.Format = rowFormat;
            cell2.Format = rowFormat;
            cell3.Format = rowFormat;
            cell4.Format = rowFormat;
            cell5.Format = rowFormat;
            cell6.Format = rowFormat;
            cell7.Format = rowFormat;
            cell8.Format = rowFormat;
            cell9.Format = rowFormat;

            worksheet[1, currRow] = cell1;
            worksheet[2, currRow] = cell2;
            worksheet[3, currRow] = cell3;
            worksheet[4, currRow] = cell4;
            worksheet[5, currRow] = cell5;
            worksheet[6, currRow] = cell6;
            worksheet[7, currRow] = cell7;
            worksheet[8, currRow] = cell8;
            worksheet[9, currRow] = cell9;

        }

        /// <summary>
        /// A 14-point bold font for the sheet title in cell A1; ApplyFont is set so the cell uses
        /// that font.
        /// </summary>
        private CellFormat GetSectionHeadingFormat()
        {
            Font font = new Font();
            font.Size = 14;
            font.Bold = true;
            CellFormat tempCF = new CellFormat();
            tempCF.Font = font;
            tempCF.ApplyFont = true;
            return tempCF;
        }

        /// <summary>
        /// Maps a value to the localized High, Medium or Low label with strict greater-than tests,
        /// so a value equal to a threshold gets the lower label. Any value at or below
        /// HighestLowScoreLessThanOrEqualTo, including zero or a negative value, is Low.
        /// </summary>
        private string GetHighMediumLowString(int value)
        {
            string high = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S35", "High");
            string medium = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S36", "Medium");
            string low = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S37", "Low");

            string retVal = "";
            if (value > IssueDetail.HighestMediumScoreLessThanOrEqualTo) //IssueDetail.HighestMediumScoreLessThanOrEqualTo = 70
            {
                retVal = high;
            }
            else if (value > IssueDetail.HighestLowScoreLessThanOrEqualTo) //IssueDetail.HighestLowScoreLessThanOrEqualTo = 50
            {
                retVal = medium;
            }
            else
            {
                retVal = low;
            }

            return retVal;
        }

        /// <summary>
        /// Writes the plan type and "No issues detected." in columns A and B with no cell format.
        /// currRow is taken by value, so the caller has to advance the row itself.
        /// </summary>
        public void RowWritePlanTypeNoIssuesDetected(ref Worksheet worksheet, int currRow, string managementPlanType)
        {
            string noIssuesDetected = IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".";
            worksheet[1, currRow] = new Cell(managementPlanType);
            worksheet[2, currRow] = new Cell(noIssuesDetected);

        }
        #endregion
        /// <summary>
        /// Set at the start of each GenerateAssessmentDocument run and read by the issue builders,
        /// both sheet writers and the line item total; together they decide which plan types
        /// appear.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasDataSecurityData = false;
        public bool hasCloudData = false;
        /// <summary>
        /// These labels are looked up once, when the instance is created.
        /// </summary>
        public string reportName = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S1", "Technical Risk Treatment Plan");
        public string reportAssessment = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S2", "Technical Review");
        public string moduleName = IL8NHelper._getstring("CM2RiskTreatmentPlan", "S3", "TECHNICAL REVIEW");
        public bool _forSnapshotReport = false;
        static int shareUserRowNum = 1;
    }
}
