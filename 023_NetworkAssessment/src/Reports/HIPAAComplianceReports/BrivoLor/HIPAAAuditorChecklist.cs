/*
 * Builds a one-sheet HIPAA auditor checklist workbook and writes it to a stream.
 * GenerateAssessmentDocument first prepares the static cell formats and loads shared static state:
 * issueListV2 from the survey-based issue details, PnPWVIssueListV2 from the AG issue lists,
 * exceptionList from the exception worksheet, and ccwIssue built from both. The section writers
 * then fill fixed rows 5 through 67, one standard at a time. After that, the Privacy Rule and
 * Breach Notification blocks start at row 68, each continuing from the row the previous one
 * returns. Every compliance cell is Yes, No, N/A or the S99 exception text. Most are chosen by
 * checking the loaded issue lists for unmitigated issues, with some falling back to the exception
 * list. All of this state lives in static fields, so the load steps have to finish before any row
 * writer runs.
 */
#region Using Directives
using Independentsoft.Office.Spreadsheet.Charts;
using Independentsoft.Office.Spreadsheet.Drawings;
using Independentsoft.Office.Spreadsheet.Styles;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using Data = NetworkAssessment.SQLite.Data;
#endregion Using Directives

namespace NetworkAssessment.Reports.HIPAAComplianceReports.BrivoLor
{
    /// <summary>
    /// Code to generate the HIPAA Auditor Checklist Excel document
    /// </summary>	
    public class HIPAAAuditorChecklist
    {        
       #region Define Members
       /// <summary>
       /// Resource category passed to every IL8NHelper._getstring call for sheet labels and the
       /// Yes, No, N/A and S99 compliance texts. Issue titles are looked up under the separate
       /// "Issue" category instead. Those titles are the strings handed to the unmitigated-issue
       /// helpers and compared against exceptionList.
       /// </summary>
       static String category = "HIPAAAuditorChecklist";

       static List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> _internalScanList = new List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan>();

        static List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> _externalScansList = new List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan>();

        //this the issue list for HippaComplianceChecklist(BrivoLor)
        static List<NetworkAssessment.Util.IssueDetail> issueListV2 = new List<NetworkAssessment.Util.IssueDetail>();

        //This is the Issuelist for HIPAA BrivoLor version of HIPAA Complinace checklist
        static List<NetworkAssessment.Util.IssueDetail> PnPWVIssueListV2 = new List<NetworkAssessment.Util.IssueDetail>();

        /// <summary>
        /// Exception-worksheet view of the issues. It stays null until GenerateAssessmentDocument
        /// assigns it from GetHIPAACCWIssues or from the BackwardCompatibility fallback. Every
        /// unmitigated-issue check in this class passes it to HIPAAIssueUtil together with the
        /// issue list being searched, so it must be set before any section writer runs.
        /// </summary>
        static List<NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW> ccwIssue = null;
        /// <summary>
        /// Short names of issues that have a non-empty response in the exception worksheet, filled
        /// by GetAllException. The *CCW methods test membership with List.Contains, an exact,
        /// case-sensitive string comparison against localized "Issue" titles. A row only becomes
        /// the S99 text when one of those titles matches an entry character for character.
        /// </summary>
        static List<string> exceptionList = new List<string>();

        /// <summary>
        /// Style object taken from the assessment data at the start of each run. Its orientation
        /// flag and header padding are overwritten before the sheet is built. The header date
        /// format and the page setup read the reportStyle argument instead.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle;

        /// <summary>
        /// Shared cell formats, all null until SetStyles assigns them. Section bars, standard rows
        /// and compliance cells read these fields. If a writer ran before SetStyles, those cells
        /// would get null formats. GenerateAssessmentDocument therefore calls SetStyles before
        /// loading issues or writing rows.
        /// </summary>
        static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnHeaderFormat, ColumnSubHeaderFormat, ColumnHeaderCenterFormat, ColumnSubHeaderBoldFormat, ColumnSubFormat, CellYesFormat, CellNoFormat, CellNAFormat, CellCCWFormat;
        #endregion Define Members


        #region Public Class Methods


        /// <summary>
        /// Runs the whole generation into an in-memory stream and returns its contents.
        /// GenerateAssessmentDocument logs and swallows its own failures. A failure before the
        /// workbook is saved therefore leaves the stream empty, and this returns a zero-length
        /// array instead of throwing. Callers that need to detect failure must check the array
        /// length.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Data.AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder, string[] savedServices)
        {
            MemoryStream outStream = new MemoryStream();
            // Arguments are forwarded unchanged. The only difference from calling
            // GenerateAssessmentDocument directly is the stream, which is created here.
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, wifiScans, surveys,  cIssueExceptionWorksheet,currentOpenVasBuilder, outStream, savedServices);
            // ToArray returns every byte written, whatever the stream position is after the save.
            return outStream.ToArray();
        }

        /// <summary>
        /// Generates a Checklist Based Assessment Excel document using the properties of the class
        /// The Generated Excel document is filled with tables, no charts are detailed are part of this document
        /// </summary>
        /// <param name="reportStyle"></param>
        /// <param name="data"></param>
        /// <param name="wifiScans"></param>
        /// <param name="surveys"></param>
        /// <param name="outStream"></param>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Data.AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder, Stream outStream, string[] savedServices)
        {
            System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // The settings below are written to data.reportStyle. The header date and the page
            // setup use the separate reportStyle argument; these are the same object only if the
            // caller passes it that way. A null data or data.reportStyle throws here or on the
            // next use and lands in the outer catch, so nothing is saved.
            _reportStyle = data.reportStyle;
            try
            {
                // Portrait flag and an 80-unit header padding are written onto the style before
                // anything else reads it during this run.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Has to run before any row writer. The formats it assigns are the ones the group
                // bars, standard rows and compliance cells rely on. Calling it on every run
                // rebuilds them from scratch.
                SetStyles();

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);

                //Create an instance of ChartsAndGraphs class
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                //This is used to generate Spread Sheet to check for compliance
                Independentsoft.Office.Spreadsheet.Workbook workbook = new Independentsoft.Office.Spreadsheet.Workbook();

                //Create a worksheet
                Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S101", "Checklist"));                

                // Inner try. A failure while loading issues or writing rows is logged, and the
                // worksheet is still added and saved with whatever rows already exist. A loader
                // failure therefore produces a sheet with no rows at all. The fixed writers use
                // hard-coded rows 5 to 67. PrivacyRules starts at 68, and BreachNotificationRules
                // starts at the row PrivacyRules returns.
                try
                {
                    // Order matters. PnPWVIssueListV2 feeds only the Privacy and Breach rows.
                    // issueListV2 feeds the fixed rows and the ccwIssue construction.
                    // exceptionList must be filled before any *CCW method runs. The first two
                    // loaders replace their static lists on success, so an earlier run's data does
                    // not carry into these rows.
                    GetPnPVWIssues(surveys);
                    // Throws with a generic message if any required survey is missing. The throw
                    // skips ccwIssue, the header and every section writer, leaving an empty sheet
                    // to be saved.
                    GetAllIssues(data, securityData, wifiScans, surveys, cIssueExceptionWorksheet, currentOpenVasBuilder, savedServices);
                    // With a null exception worksheet this returns early and leaves exceptionList
                    // as it was. The CCW checks then see the list from an earlier run in the same
                    // process, or the empty initial list.
                    GetAllException(cIssueExceptionWorksheet);
                   
                    //populate the ccwIssue
                    try
                    {
                        // Primary source for ccwIssue. It is built from the surveys and from
                        // issueListV2, so it depends on GetAllIssues having already succeeded
                        // above.
                        ccwIssue = HIPAAIssueUtil.GetHIPAACCWIssues(surveys, issueListV2, true, false);
                    }
                    catch
                    {
                        // Fallback path: the first survey titled as the security exception
                        // worksheet is passed, together with the current exception worksheet, to
                        // BackwardCompatibility. If no survey has that title, indexing [0] throws.
                        // The exception then goes to the catch below the row writers, and no rows
                        // are written.
                        Survey.Model.Survey cIssueExceptionWorksheetOld = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                        // Whichever path succeeds, ccwIssue is the same list every later
                        // unmitigated-issue check receives.
                        ccwIssue = HIPAAIssueUtil.BackwardCompatibility(cIssueExceptionWorksheetOld, cIssueExceptionWorksheet, issueListV2);
                    }
                    

                    //Set the header of the worksheet
                    SetCheckListHeader(worksheet, data, reportStyle);

                    //Administrative Safeguards
                    AdministrativeSafeguards(worksheet);

                    //Security Management Process
                    SecurityManagementProcess(worksheet);

                    // Assigned Security Responsibility
                    AssignedSecurityResponsibility(worksheet);

                    // Workforce Security
                    WorkforceSecurity(worksheet);

                    // Information Access Management
                    InformationAccessManagement(worksheet);

                    //Security Awareness and Training
                    SecurityAwarenessTraining(worksheet);

                    // Security Incident Procedures
                    SecurityIncidentProcedures(worksheet);

                    // Contigency Plan
                    ContigencyPlan(worksheet);

                    // Evaluation
                    Evaluation(worksheet);

                    // Business Associate Contracts
                    BusinessAssociateContracts(worksheet);

                    // Physical Safeguards
                    PhysicalSafeguards(worksheet);

                    // Facility Access Controls
                    FacilityAccessControls(worksheet);

                    // Workstation Use
                    WorkstationUse(worksheet);

                    // Workstation Security
                    WorkstationSecurity(worksheet);

                    // Device Media Controls
                    DeviceMediaControls(worksheet);

                    //Technical Safeguards
                    TechnicalSafeguards(worksheet);

                    // Access Control
                    AccessControl(worksheet);

                    // Audit Controls
                    AuditControls(worksheet);

                    // Integrity
                    Integrity(worksheet);

                    // Person or Entity Authentication
                    PersonEntityAuthentication(worksheet);

                    // Transmission Security
                    TransmissionSecurity(worksheet);

                    //Privacy Rule(2019 AG)
                    int PrivacyRuleRowCount = PrivacyRules(worksheet, 68);

                    //Breach Notification Rule(2019 AG)
                    int BreachRuleRowCount = BreachNotificationRules(worksheet, PrivacyRuleRowCount);


                }
                catch (Exception ex)
                {
                    // Only the exception message is logged; the type and stack trace are dropped.
                    // Generation continues to the save below.
                    NetworkAssessment.Util.ReportLogger.Log(ex.Message);
                }

                // Runs after the inner catch as well. A checklist that stopped part way is still
                // attached to the workbook and saved.
                workbook.Sheets.Add(worksheet);

                //Set the page size, orientation and margins for the workbook sheet
                global::NetworkAssessment.OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);


                // Writes the workbook to the caller's stream. GenerateAssessmentDocumentBytes
                // reads the bytes back from its memory stream after this returns.
                workbook.Save(outStream);
            }
            catch (Exception ex)
            {
                // Failures outside the inner try are logged and not rethrown. Examples are a null
                // style, a page-setup error or a save error. The caller then sees an empty or
                // incomplete stream and no exception.
                NetworkAssessment.Util.ReportLogger.Log(ex.Message);
            }
        }


        /// <summary>
        /// Set the Checklist header
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="data"></param>
        /// <param name="reportStyle"></param>
        private static void SetCheckListHeader(Independentsoft.Office.Spreadsheet.Worksheet worksheet, Data.AssessmentData data, NetworkAssessment.style.IReportStyle reportStyle)
        {
            //This font style is used in the header of different reports
            //The Header is same for all the generated reports
            Independentsoft.Office.Spreadsheet.Font newFont = new Independentsoft.Office.Spreadsheet.Font();
            // 24-point bold Calibri for the title, larger than every other text on the sheet.
            // Column headers are 11 points, group bars 20 and standard rows 14.
            newFont.Size = 24;
            newFont.Name = "Calibri";
            newFont.Bold = true;

            //Set the name of the worksheet
            worksheet["A1"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "HIPAA Auditor Checklist"));
            // A1 gets its own new format, so the title font is attached only to this cell and not
            // to any shared format.
            worksheet["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["A1"].Format.Font = newFont;

            //Merge cells in worksheet
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A1:F1");
            // Merging A1:F1 lets the title span all six checklist columns, whose widths are set at
            // the end of this method.
            worksheet.MergedCells.Add(mergeCells);

            // The run date uses the report's date pattern followed by h:mm:ss tt. That gives an
            // hour without a leading zero, minutes, seconds and an AM/PM designator. The
            // designator comes from the current thread culture.
            worksheet["A2"] = new Independentsoft.Office.Spreadsheet.Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

            Independentsoft.Office.Spreadsheet.Row row = new Independentsoft.Office.Spreadsheet.Row();

            // This empty row and the header row are appended to the worksheet's Rows collection.
            // The title and date cells above are set through the cell indexer instead.
            worksheet.Rows.Add(row);

            //Administrative Safeguards Header

            Independentsoft.Office.Spreadsheet.Cell cellStandard = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Standard"));
            // Each header cell gets the centered header format, then wrap text is switched on.
            // Long labels such as the implementation text can then break within their column
            // widths.
            cellStandard.Format = ColumnHeaderCenterFormat;
            cellStandard.Format.Alignment.WrapText = true;

            Independentsoft.Office.Spreadsheet.Cell cellCFRsection = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "CFR Sections"));
            cellCFRsection.Format = ColumnHeaderCenterFormat;
            cellCFRsection.Format.Alignment.WrapText = true;

            // The (R) and (A) markers explained here are the values the section writers pass as
            // the implementation argument, and they end up in column C.
            Independentsoft.Office.Spreadsheet.Cell cellImplementation = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S4", "Implementation Specifications (R)=Required (A)=Addressable"));
            cellImplementation.Format = ColumnHeaderCenterFormat;
            cellImplementation.Format.Alignment.WrapText = true;

            // Column D. Its values come from the cell methods, pass through GetApplicable, and are
            // styled by SetCellFormatInComplianceColumn.
            Independentsoft.Office.Spreadsheet.Cell cellInCompliance = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "In Compliance"));
            cellInCompliance.Format = ColumnHeaderCenterFormat;
            cellInCompliance.Format.Alignment.WrapText = true;

            // Column E holds the supporting report or worksheet names passed to CreateGeneralCell.
            Independentsoft.Office.Spreadsheet.Cell cellReferencesWorksheet = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "References"));
            cellReferencesWorksheet.Format = ColumnHeaderCenterFormat;
            cellReferencesWorksheet.Format.Alignment.WrapText = true;

            // Column F holds the text GetIssues derives from the compliance value, not a list of
            // issues.
            Independentsoft.Office.Spreadsheet.Cell cellNoPresentIssuesorFindings = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "Issues"));
            cellNoPresentIssuesorFindings.Format = ColumnHeaderCenterFormat;
            cellNoPresentIssuesorFindings.Format.Alignment.WrapText = true;

            Independentsoft.Office.Spreadsheet.Row headerRow = new Independentsoft.Office.Spreadsheet.Row();
            // Cells are added in A-to-F order. That order decides which label sits over which
            // column CreateGeneralCell fills, so reordering these lines mislabels the columns.
            headerRow.Cells.Add(cellStandard);
            headerRow.Cells.Add(cellCFRsection);
            headerRow.Cells.Add(cellImplementation);
            headerRow.Cells.Add(cellInCompliance);
            headerRow.Cells.Add(cellReferencesWorksheet);
            headerRow.Cells.Add(cellNoPresentIssuesorFindings);

            worksheet.Rows.Add(headerRow);

            //Setting width of the columns
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 1, LastColumn = 1, Width = 60 });
            // Column widths are in character units. A is 60 for standard names. B, C and D are 20
            // each. E is 40 and F is 43 for the longer reference and issue texts.
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 2, LastColumn = 2, Width = 20 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 3, LastColumn = 3, Width = 20 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 4, LastColumn = 4, Width = 20 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 5, LastColumn = 5, Width = 40 });
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 6, LastColumn = 6, Width = 43 });
        }


        /// <summary>
        /// Generates the Administrative Safeguards data
        /// </summary>
        /// <param name="worksheet"></param>
        private static void AdministrativeSafeguards(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 5 is the bar for the administrative group. A uses the bold white-on-grey format.
            // B to F are blank cells with the plain grey bar format, so the fill covers the whole
            // width once merged.
            worksheet["A5"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S8", "Administrative Safeguards")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["B5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // Merging A5:F5 lets the label span the row. Rows 38 and 53 and the Privacy and Breach
            // bars use the same pattern.
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A5:F5");
            worksheet.MergedCells.Add(mergeCells);
        }


        /// <summary>
        /// Generate the "Security Management Process" for generated Excel Document Checklist
        /// </summary>
        /// <param name="worksheet"></param>
        private static void SecurityManagementProcess(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 6 is the standard row: the name in A and its CFR section in B. C to F are blank
            // but use the same light grey format, so the band is continuous. Rows 7 to 10 below
            // are its implementation specifications.
            worksheet["A6"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "Security Management Process")) { Format = ColumnSubFormat };
            worksheet["B6"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "164.308(a) (1)")) { Format = ColumnSubFormat };
            worksheet["C6"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D6"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E6"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F6"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            string SecurityManagementProccesscell8 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasAnyUIssueForSecurityManagementProcess = HasAnyUnmitigatedHIPAAOrHIPAABrivolorIssue(issueListV2, ccwIssue);
            if (hasAnyUIssueForSecurityManagementProcess)
                SecurityManagementProccesscell8 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            // Rows 7, 8 and 10 receive a fixed Yes; only row 9 is computed. B is left blank on
            // specification rows because the CFR section is already on the standard row above.
            CreateGeneralCell(worksheet, 7, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Risk Analysis"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes") , NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "HIPAA Risk Analysis"), "");
            CreateGeneralCell(worksheet, 8, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S12", "Risk Management"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S16", "HIPAA Management Plan"), "");
            // Row 9 becomes No only when the sanction-policy check finds an unmitigated issue. It
            // has no exception-list step, so it is Yes or No and never the S99 text.
            CreateGeneralCell(worksheet, 9, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S13", "Sanction Policy"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), SecurityManagementProcessAGCell9(), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
            CreateGeneralCell(worksheet, 10, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S14", "Information System Activity Review"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S18", "HIPAA Policy & Procedures, Login History by Computer Report"), "");
        }


        /// <summary>
        /// This method of HIPAAAuditorChecklist generates the data for "Assigned Security  Responsibility" section of Excel doc.
        /// </summary>
        /// <param name="worksheet"></param>
        private static void AssignedSecurityResponsibility(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 11 is the standard row. Row 12 is its only specification and has an empty name,
            // so A11 labels both.
            worksheet["A11"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "Assigned Security Responsibility")) { Format = ColumnSubFormat };
            worksheet["B11"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "164.308(a)(2)")) { Format = ColumnSubFormat };
            worksheet["C11"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D11"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E11"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F11"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            string AssignedSecurityResponse = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            bool hasAnyUIssueForSecurityAssignedSecurity = HasAnyUnmitigatedHIPAAOrHIPAABrivolorIssue(issueListV2, ccwIssue);
            if (hasAnyUIssueForSecurityAssignedSecurity)
              AssignedSecurityResponse = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            // Row 12 receives a fixed Yes in column D. Column F is therefore left blank by
            // GetIssues.
            CreateGeneralCell(worksheet, 12, "", "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");
        }


        /// <summary>
        /// This method generates data for "Workforce Security" of Hippas doc.
        /// </summary>
        /// <param name="worksheet"></param>
        private static void WorkforceSecurity(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 13 is the standard row. Rows 14 to 16 below are addressable specifications,
            // marked (A) in column C.
            worksheet["A13"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "Workforce Security")) { Format = ColumnSubFormat };
            worksheet["B13"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "164.308(a)(3)")) { Format = ColumnSubFormat };
            worksheet["C13"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D13"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E13"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F13"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 14 can be Yes, No or the S99 text. WorkforceSercurityCell14 checks scan-based
            // issues and then falls back to the exception list.
            string cellCompliance14 = WorkforceSercurityCell14();

            CreateGeneralCell(worksheet, 14, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Authorization and/or Supervision"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance14, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S27", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance, User Identification Worksheet, Network Share Identification Worksheet"), "");

            // Row 15 is a fixed N/A. SetCellFormatInComplianceColumn gives it the light grey N/A
            // format, and GetIssues leaves F empty.
            CreateGeneralCell(worksheet, 15, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S24", "Workforce Clearance Procedure"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S100", "N/A"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 16 follows the same three-way pattern as row 14, driven by stale, terminated and
            // unused account issues.
            string cellCompliance16 = WorkforceSercurityCell16();

            CreateGeneralCell(worksheet, 16, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Termination Procedures"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance16, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "HIPAA Policy & Procedures, Evidence of Compliance, User Identification Worksheet"), "");
        }


        /// <summary>
        /// This method generates the data for "Information Access Management"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void InformationAccessManagement(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 17 is the standard row. Row 18 is required, and rows 19 and 20 are addressable.
            worksheet["A17"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Information Access Management")) { Format = ColumnSubFormat };
            worksheet["B17"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "164.308(a)(4)")) { Format = ColumnSubFormat };
            worksheet["C17"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D17"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E17"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F17"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 18 is a fixed N/A with an empty reference column.
            CreateGeneralCell(worksheet, 18, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Isolating Health care Clearinghouse Function "), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S100", "N/A"), "", "");

          
            // Row 19 is computed inline from firewall, WiFi, share and cloud-service issues. It
            // can become the S99 text through the exception list.
            CreateGeneralCell(worksheet, 19, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "Access Authorization"),"", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), InformationAccessManagementCell19(), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance, HIPAA Compliance Questionnaire"), "");

            // Row 20 comes from one AG-type check only, so it is Yes or No.
            string cellCompliance20 = InformationAccessManagementAGCell20();

            CreateGeneralCell(worksheet, 20, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S32", "Access Establishment and Modification"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance20, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// This method generate the data of "Security Awareness and Training"
        /// </summary>
        private static void SecurityAwarenessTraining(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 21 is the standard row, with specification rows 22 to 25 below.
            worksheet["A21"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "Security Awareness and Training")) { Format = ColumnSubFormat };
            worksheet["B21"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S40", "164.308(a)(5)")) { Format = ColumnSubFormat };
            worksheet["C21"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D21"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E21"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F21"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 22 is a fixed N/A.
            CreateGeneralCell(worksheet, 22, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "Security Reminders"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S100", "N/A"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");


            // Row 23 is decided by operating-system, anti-virus, anti-spyware and patch issues,
            // with the exception-list fallback.
            string cellCompliance23 = SecurityAwarenessTrainingCell23();
            CreateGeneralCell(worksheet, 23, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S37", "Protection from Malicious Software"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance23, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");


            // Row 24 is a fixed Yes. Its reference points to the login history report.
            CreateGeneralCell(worksheet, 24, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "Log-in Monitoring"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S42", "Login History Report, HIPAA Policy and Procedures"), "");


            // Row 25 is decided by password policy and account lockout issues, with the
            // exception-list fallback.
            string cellCompliance25 = SecurityAwarenessTrainingCell25();

            CreateGeneralCell(worksheet, 25, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "Password Management"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance25, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");
        }


        /// <summary>
        /// This method generates data for "Security Incident Procedures"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void SecurityIncidentProcedures(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 26 is the standard row. Row 27 is its only specification, marked required.
            worksheet["A26"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S43", "Security Incident Procedures")) { Format = ColumnSubFormat };
            worksheet["B26"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S45", "164.308(a)(6)")) { Format = ColumnSubFormat };
            worksheet["C26"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D26"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E26"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F26"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Yes or No, from the single incident response plan check.
            string cellCompliance27 = SecurityIncidentProceduresAGCell27();

            CreateGeneralCell(worksheet, 27, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S44", "Response and Reporting"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance27, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// This method generates data for "Contigency Plan"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void ContigencyPlan(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 28 is the standard row. Rows 29 to 33 are its specifications: the first three
            // required and the last two addressable.
            worksheet["A28"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Contingency Plan")) { Format = ColumnSubFormat };
            worksheet["B28"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S52", "164.308(a)(7)")) { Format = ColumnSubFormat };
            worksheet["C28"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D28"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E28"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F28"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };


            // Row 29 is the only row in this group decided by a scan-based issue with an
            // exception-list fallback. Rows 30 to 33 each depend on one AG-type check.
            string cellCompliance29 = ContigencyPlanCell29();

            CreateGeneralCell(worksheet, 29, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S47", "Data Backup Plan"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance29, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");

            // Row 30 depends on the disaster recovery plan check.
            string cellCompliance30 = ContigencyPlanAGCell30();

            CreateGeneralCell(worksheet, 30, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Disaster Recovery Plan"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance30, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 31 depends on the emergency mode operations plan check.
            string cellCompliance31 = ContigencyPlanAGCell31();

            CreateGeneralCell(worksheet, 31, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Emergency Mode Operation Plan"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance31, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");


            // Row 32 depends on the plan testing and revision check.
            string cellCompliance32 = ContigencyPlanAGCell32();
            CreateGeneralCell(worksheet, 32, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S50", "Testing and Revision Procedure"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance32, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 33 closes the group. The next standard starts at row 34.
            string cellCompliance33 = ContigencyPlanAGCell33();

            CreateGeneralCell(worksheet, 33, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S51", "Applications and Data Criticality Analysis"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance33, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates data for "Evaluation"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void Evaluation(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 34 is the standard row. Row 35 reuses the same S53 label as its single required
            // specification.
            worksheet["A34"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "Evaluation")) { Format = ColumnSubFormat };
            worksheet["B34"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S54", "164.308(a)(8)")) { Format = ColumnSubFormat };
            worksheet["C34"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D34"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E34"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F34"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Yes or No, from the security plan evaluation check.
            string cellCompliance35 = EvaluationAGCell35();
            CreateGeneralCell(worksheet, 35, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "Evaluation"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance35, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates data for "Business Associate Contracts"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void BusinessAssociateContracts(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 36 is the standard row, with specification row 37.
            worksheet["A36"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S55", "Business Associate Contracts")) { Format = ColumnSubFormat };
            worksheet["B36"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S57", "164.308(b)(1)")) { Format = ColumnSubFormat };
            worksheet["C36"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D36"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E36"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F36"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 37 combines four scan-based checks with one AG-type check, then consults the
            // exception list when the result is No.
            string cellCompliance37 = BusinessAssociateContractsCell37();

            CreateGeneralCell(worksheet, 37, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S56", "Written Contracts or Other Arrangements"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance37, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");
        }


        /// <summary>
        ///Generates the physical safeguards for the excel document.
        /// </summary>
        /// <param name="worksheet"></param>
        private static void PhysicalSafeguards(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 38 opens the physical group with the same merged bold bar layout as row 5.
            worksheet["A38"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S58", "Physical Safeguards")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["B38"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C38"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D38"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E38"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F38"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // A38:F38 is merged so the group label spans all columns.
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A38:F38");
            worksheet.MergedCells.Add(mergeCells);
        }


        /// <summary>
        /// Generates data for "Facility Access Controls"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void FacilityAccessControls(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 39 is the standard row. Rows 40 to 43 are addressable specifications, each
            // decided by a single AG-type check.
            worksheet["A39"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S59", "Facility Access Controls")) { Format = ColumnSubFormat };
            worksheet["B39"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S64", "164.310(a)(1)")) { Format = ColumnSubFormat };
            worksheet["C39"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D39"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E39"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F39"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 40 is driven by the missing contingency plan issue, not by a facility-specific
            // one.
            string cellCompliance40 = FacilityAccessControlsAGCell40();

            CreateGeneralCell(worksheet, 40, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S60", "Contingency Operations"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance40, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 41 depends on the facility security plan check.
            string cellCompliance41 = FacilityAccessControlsAGCell41();
            CreateGeneralCell(worksheet, 41, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S61", "Facility Security Plan"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance41, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");


            // Row 42 depends on the access control and validation procedure check.
            string cellCompliance42 = FacilityAccessControlsAGCell42();
            CreateGeneralCell(worksheet, 42, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S62", "Access Control and Validation Procedures"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance42, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 43 depends on the maintenance records procedure check.
            string cellCompliance43 = FacilityAccessControlsAGCell43();
            CreateGeneralCell(worksheet, 43, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S63", "Maintenance Records"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance43, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates Data for "Work Station Use"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void WorkstationUse(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 44 is the standard row. Row 45 reuses the S65 label as its single required
            // specification.
            worksheet["A44"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S65", "Workstation Use")) { Format = ColumnSubFormat };
            worksheet["B44"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S66", "164.310(b)")) { Format = ColumnSubFormat };
            worksheet["C44"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D44"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E44"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F44"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Yes or No, from the workstation use policy check.
            string cellCompliance45 = WorkstationUseAGCell45();
            CreateGeneralCell(worksheet, 45, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S65", "Workstation Use"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance45, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates data for "Work Station Security"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void WorkstationSecurity(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 46 is the standard row. Row 47 reuses the S67 label as its required
            // specification.
            worksheet["A46"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S67", "Workstation Security")) { Format = ColumnSubFormat };
            worksheet["B46"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S68", "164.310(c)")) { Format = ColumnSubFormat };
            worksheet["C46"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D46"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E46"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F46"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Yes or No, from the workstation security procedure check.
            string cellCompliance47 = WorkstationSecurityAGCell47();
            CreateGeneralCell(worksheet, 47, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S67", "Workstation Security"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance47, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates Data for "Device and Media Controls"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void DeviceMediaControls(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 48 is the standard row, with specifications 49 to 52. Rows 49 and 50 are
            // required, and 51 and 52 are addressable.
            worksheet["A48"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S69", "Device and Media Controls")) { Format = ColumnSubFormat };
            worksheet["B48"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S74", "164.310(d)(1)")) { Format = ColumnSubFormat };
            worksheet["C48"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D48"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E48"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F48"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 49 depends on the decommissioned-computers issue and can become the S99 text
            // through the exception list.
            string cellCompliance49 = DeviceMediaControlsCell49();
            CreateGeneralCell(worksheet, 49, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S70", "Media Disposal"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance49, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance, HIPAA Compliance Questionnaire"), "");

            // Rows 50 to 52 each come from one AG-type policy check, so they are Yes or No only.
            string cellCompliance50 = DeviceMediaControlsAGCell50();
            CreateGeneralCell(worksheet, 50, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S71", "Media Re-use"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance50, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            string cellCompliance51 = DeviceMediaControlsAGCell51();
            CreateGeneralCell(worksheet, 51, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S72", "Media Accountability"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance51, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");


            string cellCompliance52 = DeviceMediaControlsAGCell52();
            CreateGeneralCell(worksheet, 52, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S73", "Data Backup and Storage (during transfer)"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance52, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates data for "Technical Safeguards"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void TechnicalSafeguards(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 53 opens the technical group with a merged bold bar, like rows 5 and 38.
            worksheet["A53"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S76", "Technical Safeguards")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["B53"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C53"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D53"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E53"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F53"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // A53:F53 is merged.
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A53:F53");
            worksheet.MergedCells.Add(mergeCells);
        }


        /// <summary>
        /// Generates data for "Access Control"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void AccessControl(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 54 is the standard row, with specifications 55 to 58.
            worksheet["A54"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S77", "Access Control")) { Format = ColumnSubFormat };
            worksheet["B54"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S82", "164.312(a)(1)")) { Format = ColumnSubFormat };
            worksheet["C54"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D54"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E54"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F54"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 55 is driven by generic logins and workgroup computers.
            // PersonEntityAuthentication calls the same method for row 64.
            string cellCompliance55 = AccessControlCell55();
            CreateGeneralCell(worksheet, 55, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S78", "Unique User Identification"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance55, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");

            // Row 56 comes from a single AG-type check.
            string cellCompliance56 = AccessControlAGCell56();
            CreateGeneralCell(worksheet, 56, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S79", "Emergency Access Procedure"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance56, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 57 reflects the automatic screen lock being off or the lockout time being too
            // long.
            string cellCompliance57 = AccessControlCell57();
            CreateGeneralCell(worksheet, 57, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S80", "Automatic Log off"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance57, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 58 reflects unencrypted USB drives. Its reference names the drive encryption
            // report.
            string cellCompliance58 = AccessControlCell58();
            CreateGeneralCell(worksheet, 58, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S81", "Encryption and Decryption (data at rest)"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance58, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S83", "HIPAA Policy & Procedures, Evidence of Compliance, Drive Encryption Report"), "");
        }


        /// <summary>
        /// Generates Data for "Audit Controls"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void AuditControls(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 59 is the standard row. Its single required specification on row 60 uses the
            // same label.
            worksheet["A59"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S84", "Audit Controls")) { Format = ColumnSubFormat };
            worksheet["B59"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S85", "164.312(b)")) { Format = ColumnSubFormat };
            worksheet["C59"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D59"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E59"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F59"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 60 checks object-level auditing, login auditing and home editions of Windows,
            // with the exception-list fallback.
            string cellCompliance60 = AuditControlsCell60();
            CreateGeneralCell(worksheet, 60, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S84", "Audit Controls"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), cellCompliance60, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");
        }


        /// <summary>
        /// Generates the data for "Integrity"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void Integrity(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 61 is the standard row, with addressable specification row 62.
            worksheet["A61"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S86", "Integrity")) { Format = ColumnSubFormat };
            worksheet["B61"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S88", "164.312(c)(1)")) { Format = ColumnSubFormat };
            worksheet["C61"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D61"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E61"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F61"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Yes or No, from the data integrity protection procedure check.
            string cellCompliance62 = IntegrityAGCell62();
            CreateGeneralCell(worksheet, 62, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S87", "Protection Against Improper Alteration or Destruction of Data"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance62, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }


        /// <summary>
        /// Generates the data for "Person or Entity Authentication"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void PersonEntityAuthentication(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 63 is the standard row, and row 64 follows it.
            worksheet["A63"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S89", "Person or Entity Authentication")) { Format = ColumnSubFormat };
            worksheet["B63"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S90", "164.312(d)")) { Format = ColumnSubFormat };
            worksheet["C63"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D63"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E63"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F63"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };


            // Row 64 takes its compliance from AccessControlCell55, so it is decided by the same
            // generic-login and workgroup issues and the same exception titles as row 55.
            CreateGeneralCell(worksheet, 64, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S89", "Person or Entity Authentication"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S95", "(R)"), AccessControlCell55(), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S41", "HIPAA Policy & Procedures, HIPAA Evidence of Compliance"), "");
        }


        /// <summary>
        /// Generates data for "Transmission Security"
        /// </summary>
        /// <param name="worksheet"></param>
        private static void TransmissionSecurity(Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // Row 65 is the standard row, with rows 66 and 67 below. Row 67 is the last fixed row,
            // which is why the Privacy Rule block is started at 68.
            worksheet["A65"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S91", "Transmission Security")) { Format = ColumnSubFormat };
            worksheet["B65"] = new Independentsoft.Office.Spreadsheet.Cell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S94", "164.312(e)(1)")) { Format = ColumnSubFormat };
            worksheet["C65"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D65"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E65"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F65"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // Row 66 depends on the transmission integrity control procedure check.
            string cellCompliance66 = TransmissionSecurityAGCell66();

            CreateGeneralCell(worksheet, 66, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S92", "Integrity Controls"), "", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)"), cellCompliance66, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");

            // Row 67 depends on the transmission encryption procedure check.
            string cellCompliance67 = TransmissionSecurityAGCell67();

            CreateGeneralCell(worksheet, 67, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S93", "Encryption (FTP and Email over Internet)"), "",  NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S96", "(A)") , cellCompliance67, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "HIPAA Policy & Procedures, HIPAA Compliance Questionnaire"), "");
        }

        /// <summary>
        /// This method adds Privacy Rule, 2019 Changes BrivoLor data to checklist worksheet
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="currentrow"></param>
        private static int PrivacyRules(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int currentrow)
        {
            //Subheading for Privacy Rule, 2019 Changes
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Privacy Rule") { Format = ColumnSubHeaderBoldFormat };
            // Row currentrow is a bold bar across A to F; it is row 68 when called from
            // GenerateAssessmentDocument. Labels and CFR citations in this block are literal
            // strings, not IL8N lookups, so they appear the same in every language.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // The merge range is built from the same number; starting at 68 it is A68:F68.
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            // Moves past the bar. From here, every subheading and every issue row takes exactly
            // one row.
            currentrow++;
            //Create a new row for Subheading Notice of Privacy Practices
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Notice of Privacy Practices") { Format = ColumnSubFormat };
            // Subheading rows keep the topic name in A and the CFR citation in B, with grey blank
            // cells through F.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.520") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            // B to F are merged so the citation spans the remaining width, unlike the A-to-F merge
            // of the bar above.
            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of subheading and corresponding sections for Notice of Privacy Practices
            currentrow++;
            // Each entry becomes one issue row through CreateHIPAAIssueRow, and array order is row
            // order. Starting the block at 68, these 13 types fill rows 70 to 82, under the
            // subheading on 69.
            Issue.AG_HipaaIssueType[] currentAGIssues = { Issue.AG_HipaaIssueType.MissingNoticeofPrivacyPracticesPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesPolicy,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesIncorrectWording,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPractices,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotGiventoallNewPatients,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesAcknowledgementReceivedfromallNewPatients,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesAcknowledgementForm,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotAvailableUponRequest,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotPostedinPatientArea,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesDisplayedinPatientAreas,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesNotProminentlyDisplayedonWebsite,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceNoticeofPrivacyPracticesProminentlyDisplayedonWebsite,
                                                        Issue.AG_HipaaIssueType.NoticeofPrivacyPracticesTraining};
            // currentrow++ passes the current row and then advances it. After the loop, currentrow
            // already points at the next free row, which the next subheading uses; that is row 83
            // here.
            foreach (Issue.AG_HipaaIssueType currentAGIssue in currentAGIssues)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Patient’s Right to Access Records
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Patient’s Right to Access Records") { Format = ColumnSubFormat };
            // Row 83 in the normal flow.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.524") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Patient’s Right to Access Records
            currentrow++;
            // 11 types fill rows 84 to 94 when the block starts at 68.
            Issue.AG_HipaaIssueType[] currentAGIssues1 = { Issue.AG_HipaaIssueType.NowrittenPatientsRighttoAccessRecordsPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidencePatientsRighttoAccessRecordsPolicyProcedures,
                                                        Issue.AG_HipaaIssueType.FeesformedicalrecordsnotconsistentwithHIPAAandotherregulations,
                                                        Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeadline,
                                                        Issue.AG_HipaaIssueType.PatientsRighttoAccessMentalHealthRecords,
                                                        Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsWhattoProvide,
                                                        Issue.AG_HipaaIssueType.PatientsRighttoAccessRecordsDeceasedIndividuals,
                                                        Issue.AG_HipaaIssueType.MissingLawEnforcementCourtOrdersandSubpoenasPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceLawEnforcementCourtOrdersandSubpoenasPolicy,
                                                        Issue.AG_HipaaIssueType.LawEnforcementCourtOrdersandSubpoenasTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceLawEnforcementCourtOrdersandSubpoenasTraining  };
            foreach (Issue.AG_HipaaIssueType currentAGIssue1 in currentAGIssues1)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue1, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Marketing
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Marketing") { Format = ColumnSubFormat };
            // Two citations share one string in B. The B-to-F merge below gives them the combined
            // width.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 C.F.R. § 164.501, 45 CFR § 164.508(a)(3)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Marketing
            currentrow++;
            // Marketing subheading on 95, then these four types on rows 96 to 99.
            Issue.AG_HipaaIssueType[] currentAGIssues2 = { Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceHIPAArelatedMarketingPolicy,
                                                        Issue.AG_HipaaIssueType.NoHIPAArelatedMarketingPolicyTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceHIPAArelatedMarketingPolicyTraining};
            foreach (Issue.AG_HipaaIssueType currentAGIssue2 in currentAGIssues2)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue2, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Minimum Necessary Access
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Minimum Necessary Access") { Format = ColumnSubFormat };
            // Minimum Necessary Access subheading on row 100 in the normal flow.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.502(b), 45 CFR § 164.514(d)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Minimum Necessary Access
            currentrow++;
            // Six types on rows 101 to 106.
            Issue.AG_HipaaIssueType[] currentAGIssues3 = { Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessPolicy,
                                                        Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessTraining,
                                                        Issue.AG_HipaaIssueType.NoMinimumNecessaryAccessInternalAuditing,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceMinimumNecessaryAccessInternalAuditing};
            foreach (Issue.AG_HipaaIssueType currentAGIssue3 in currentAGIssues3)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue3, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Confidential Communications
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Confidential Communications") { Format = ColumnSubFormat };
            // Confidential Communications subheading on row 107.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 C.F.R. § 164.502(h), 45 C.F.R. § 164.522(b)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Confidential Communications
            currentrow++;
            // Six types on rows 108 to 113.
            Issue.AG_HipaaIssueType[] currentAGIssues4 = { Issue.AG_HipaaIssueType.NoConfidentialCommunicationsPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceConfidentialCommunicationsPolicy,
                                                        Issue.AG_HipaaIssueType.NoConfidentialCommunicationsTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceConfidentialCommunicationsTraining,
                                                        Issue.AG_HipaaIssueType.NoConfidentialCommunicationsDocumentation,
                                                        Issue.AG_HipaaIssueType.NoConfidentialCommunicationsSystemsProcesses};
            foreach (Issue.AG_HipaaIssueType currentAGIssue4 in currentAGIssues4)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue4, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Business Associates
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Business Associates") { Format = ColumnSubFormat };
            // Business Associates subheading on row 114. The citation text lists several sections
            // in one cell.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.502(e), § 164.504(e), § 164.532(d) and (e)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Business Associates
            currentrow++;
            // Five types on rows 115 to 119.
            Issue.AG_HipaaIssueType[] currentAGIssues5 = { Issue.AG_HipaaIssueType.MissingBusinessAssociatesPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBusinessAssociatesPolicy,
                                                        Issue.AG_HipaaIssueType.NoTrainingonBusinessAssociates,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceTrainingonBusinessAssociates,
                                                        Issue.AG_HipaaIssueType.MissingBusinessAssociatesAgreements};
            foreach (Issue.AG_HipaaIssueType currentAGIssue5 in currentAGIssues5)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue5, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Authorizations for Uses & Disclosures
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Authorizations for Uses & Disclosures") { Format = ColumnSubFormat };
            // Authorizations subheading on row 120.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.508") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Authorizations for Uses & Disclosures
            currentrow++;
            // Five types on rows 121 to 125.
            Issue.AG_HipaaIssueType[] currentAGIssues6 = { Issue.AG_HipaaIssueType.AuthorizationsforUsesDisclosures,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceAuthorizationsforUsesDisclosures,
                                                        Issue.AG_HipaaIssueType.NoAuthorizationsforUsesDisclosuresTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceAuthorizationsforUsesDisclosuresTraining,
                                                        Issue.AG_HipaaIssueType.MissingAuthorizationsforUsesDisclosuresForms};
            foreach (Issue.AG_HipaaIssueType currentAGIssue6 in currentAGIssues6)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue6, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Uses & Disclosures – Emergencies & Disasters
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Uses & Disclosures – Emergencies & Disasters") { Format = ColumnSubFormat };
            // Emergencies and disasters subheading on row 126.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR §164.510(b)(4)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Uses & Disclosures – Emergencies & Disasters
            currentrow++;
            // Four types on rows 127 to 130.
            Issue.AG_HipaaIssueType[] currentAGIssues7 = { Issue.AG_HipaaIssueType.UsesDisclosuresEmergenciesDisasters,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceUsesDisclosuresEmergenciesDisasters,
                                                        Issue.AG_HipaaIssueType.NotrainingonUsesDisclosuresEmergenciesDisasters,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceUsesDisclosuresEmergenciesDisastersTraining};
            foreach (Issue.AG_HipaaIssueType currentAGIssue7 in currentAGIssues7)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue7, "HIPAA Privacy Rule Worksheet");

            //Create a new row for Subheading Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose") { Format = ColumnSubFormat };
            // Mental and behavioral health subheading on row 131.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR 164.510(b)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Uses & Disclosures – Mental and Behavioral Health, including Opioid Overdose
            currentrow++;
            // Two types on rows 132 and 133.
            Issue.AG_HipaaIssueType[] currentAGIssues8 = { Issue.AG_HipaaIssueType.MissingPolicyandProceduresforUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose,
                                                Issue.AG_HipaaIssueType.NotraininginUsesDisclosuresMentalandBehavioralHealthincludingOpioidOverdose};
            foreach (Issue.AG_HipaaIssueType currentAGIssue8 in currentAGIssues8)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue8, "HIPAA Privacy Rule Worksheet");
            // Returns the first unused row, which is 134 when started at 68;
            // BreachNotificationRules begins there. Adding or removing an array entry shifts every
            // later row and this return value.
            return currentrow;
        }


        /// <summary>
        /// This method adds Breach Notification Rule, 2019 Changes to checklist worksheet
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="currentrow"></param>
        private static int BreachNotificationRules(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int currentrow)
        {
            //Subheading heading for Breach Notification rule
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Breach Notification Rule") { Format = ColumnSubHeaderBoldFormat };
            // The bar row sits at the row PrivacyRules returned, 134 in the normal flow, and has
            // the same layout as the Privacy bar.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // Merged A to F, for example A134:F134.
            Independentsoft.Office.Spreadsheet.MergedCell mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("A" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            // Moves to the first subheading row, 135.
            currentrow++;
            //Create a new row for Subheading Breach Complaint & Determination
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Breach Complaint & Determination") { Format = ColumnSubFormat };
            // Two citations share one string in B.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.414(a), § 164.530(i)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Breach Notification rule Breach Complaint & Determination
            currentrow++;
            // Every subheading in this block has four types. From 134, the subheading is on 135
            // and these rows are 136 to 139.
            Issue.AG_HipaaIssueType[] currentAGIssues = { Issue.AG_HipaaIssueType.MissingBreachComplaintandDeterminationPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachComplaintandDeterminationPolicy,
                                                        Issue.AG_HipaaIssueType.BreachComplaintandDeterminationTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachComplaintandDeterminationTraining};
            // Column E on these rows names the breach worksheet instead of the privacy one.
            foreach (Issue.AG_HipaaIssueType currentAGIssue in currentAGIssues)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue, "HIPAA Breach Notification Rule Worksheet");
           

            //Create a new row for Subheading Breach Risk Assessment
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Breach Risk Assessment") { Format = ColumnSubFormat };
            // Breach Risk Assessment subheading on row 140.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.402, § 164.530(i)") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);
            
            //Generation of sections for subheading Breach Notification rule Breach Risk Assessment
            currentrow++;
            // Four types on rows 141 to 144.
            Issue.AG_HipaaIssueType[] currentAGIssues1 = { Issue.AG_HipaaIssueType.MissingBreachRiskAssessmentPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachRiskAssessmentPolicy,
                                                        Issue.AG_HipaaIssueType.BreachRiskAssessmentTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachRiskAssessmentTraining};
            foreach (Issue.AG_HipaaIssueType currentAGIssue1 in currentAGIssues1)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue1, "HIPAA Breach Notification Rule Worksheet");

            //Create a new row for Subheading Individual Notification
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Individual Notification") { Format = ColumnSubFormat };
            // Individual Notification subheading on row 145.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.404") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Breach Notification rule Individual Notification
            currentrow++;
            // Four types on rows 146 to 149.
            Issue.AG_HipaaIssueType[] currentAGIssues2 = { Issue.AG_HipaaIssueType.MissingBreachIndividualNotificationPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachIndividualNotificationPolicy,
                                                        Issue.AG_HipaaIssueType.BreachIndividualNotificationTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachIndividualNotificationTraining};
            foreach (Issue.AG_HipaaIssueType currentAGIssue2 in currentAGIssues2)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue2, "HIPAA Breach Notification Rule Worksheet");

            //Create a new row for Subheading Regulatory Reporting
            worksheet["A" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Regulatory Reporting") { Format = ColumnSubFormat };
            // Regulatory Reporting subheading on row 150.
            worksheet["B" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("45 CFR § 164.408") { Format = ColumnSubFormat };
            worksheet["C" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["D" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["E" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };
            worksheet["F" + currentrow.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubFormat };

            mergeCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + currentrow.ToString() + ":F" + currentrow.ToString());
            worksheet.MergedCells.Add(mergeCells);

            //Generation of sections for subheading Regulatory Reporting
            currentrow++;
            // Four types on rows 151 to 154.
            Issue.AG_HipaaIssueType[] currentAGIssues3 = { Issue.AG_HipaaIssueType.MissingBreachReportingPolicy,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachReportingPolicy,
                                                        Issue.AG_HipaaIssueType.BreachReportingTraining,
                                                        Issue.AG_HipaaIssueType.MissingEvidenceBreachReportingTraining};
            foreach (Issue.AG_HipaaIssueType currentAGIssue3 in currentAGIssues3)
                CreateHIPAAIssueRow(worksheet, currentrow++, currentAGIssue3, "HIPAA Breach Notification Rule Worksheet");
            // Returns 155 when started at 134. GenerateAssessmentDocument keeps the value but
            // writes nothing after it.
            return currentrow;
        }


        /// <summary>
        /// This method is used to generate checklist worksheet row named againt current issue type
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="row"></param>
        /// <param name="type"></param>
        private static void CreateHIPAAIssueRow(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int row, Issue.AG_HipaaIssueType type, string references)
        {
            string typeName = Enum.GetName(typeof(Issue.AG_HipaaIssueType), type);
            // A new detail carrying only the issue type. The two calls below receive it by ref
            // along with an empty Survey and a true flag. Its Title is read after both calls, for
            // column A and for the match.
            NetworkAssessment.Util.AGHIPAAIssueDetail aGHIPAAIssueDetail = new NetworkAssessment.Util.AGHIPAAIssueDetail();
            aGHIPAAIssueDetail.IssueType = type;
            // Both rule helpers are called for every type, whether it belongs to the privacy list
            // or the breach list.
            Issue.HasHIPAAPrivacyRuleIssue(ref aGHIPAAIssueDetail, new Survey.Model.Survey(), true);
            Issue.HasHIPAABreachNotificationRuleIssue(ref aGHIPAAIssueDetail, new Survey.Model.Survey(), true);
            // Defaults to Yes. There is no exception-list step here, so these rows are only ever
            // Yes or No.
            string isCompliant = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            //Checking for Unmitigated issue in current AG issue
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(PnPWVIssueListV2, ccwIssue, type, aGHIPAAIssueDetail.Title);
            // The match searches PnPWVIssueListV2 rather than issueListV2, using the type and the
            // title obtained above.
            if (hasUnmitigatedHIPAAIssue)
                isCompliant = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            // Column A gets the title, B and C stay empty, and E gets the worksheet name passed
            // in. F follows from the result: No produces the management plan hint, and Yes leaves
            // F empty.
            CreateGeneralCell(worksheet, row, aGHIPAAIssueDetail.Title, "", "", isCompliant, references, "");
        }

        #region Get Issues

        /// <summary>
        /// Looks up the surveys needed for issue generation and builds issueListV2, the list the
        /// fixed rows and the ccwIssue construction depend on.
        /// </summary>
        private static void GetAllIssues(Data.AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, NetworkAssessment.Openvas.OpenVasBuilder openVasScan, string[] savedServices)
        {

            Survey.Model.Survey onsiteSurvey = null;
            Survey.Model.Survey cIssueExceptionWorksheetLocal = null;
            Survey.Model.Survey UserSurvey = null;
            Survey.Model.Survey networkShareSurvey = null;
            Survey.Model.Survey computerSurvey = null;
            Survey.Model.Survey inactiveComputerSurvey = null;

            try
            {
                // Indexing with [0] throws when no survey has the title. That happens if any of
                // the onsite, security exception, user, network share or computer surveys is
                // missing.
                onsiteSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_ONSITESURVEY)[0];
                cIssueExceptionWorksheetLocal = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                UserSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_USERIDENTIFICATION)[0];
                networkShareSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
                computerSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
                // The inactive computer survey is optional. An empty result gives null instead of
                // an exception.
                List<Survey.Model.Survey> inactiveComputerSurveyList = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION);
                inactiveComputerSurvey = inactiveComputerSurveyList.Count > 0 ? inactiveComputerSurveyList[0] : null;
                // The list is built from the caller's exception worksheet argument, with a null
                // fourth argument and false as the last flag. The surveys found above are not
                // passed individually.
                issueListV2 = HIPAAIssueUtil.GetIssueDetails(data, securityData, wifiScans, null, surveys, cIssueExceptionWorksheet, openVasScan, savedServices, false);

            }
            catch (Exception)
            {
                // Every failure, including one inside GetIssueDetails, is replaced by this one
                // message, and the original exception is not kept. If the failure came before the
                // assignment, issueListV2 keeps the list from any earlier run.
                throw new Exception("Not all necessary surveys are available.");
            }
        }

        /// <summary>
        /// Fills PnPWVIssueListV2, the only list CreateHIPAAIssueRow checks for the Privacy and
        /// Breach rows. issueListV2 does not affect those rows.
        /// </summary>
        private static void GetPnPVWIssues(List<Survey.Model.Survey> surveys)
        {
            try
            {
                // Any failure building the BrivoLor issue list is reported with the same generic
                // survey message.
                PnPWVIssueListV2 = HIPAAIssueUtil.GetBrivoLorIssueDetais(surveys);
            }
            catch (Exception)
            {
                throw new Exception("Not all necessary surveys are available.");
            }
        }
        #endregion

        #region Cell texts

        /// <summary>
        /// These AG cell methods check a single BrivoLor issue type, or its localized title, in
        /// issueListV2 against ccwIssue. They have no exception-list step, so they return only
        /// "Yes" or "No".
        /// </summary>
        private static string SecurityManagementProcessAGCell9()
        {
            // Starts at Yes; only a positive check below changes it.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Row 9. The helper receives both the MissingSanctionPolicy type and its localized
            // S911 title, and searches issueListV2 with ccwIssue. A true result gives No.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingSanctionPolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S911", "Missing written Sanction Policy"));
            if (hasUnmitigatedHIPAAIssue)
               cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            // Returned text is the localized S97 or S98 string. SetCellFormatInComplianceColumn
            // matches those same strings to pick the green or red format.
            return cellCompliance;
        }


        /// <summary>
        /// Row 20, decided by the missing access policy check.
        /// </summary>
        private static string InformationAccessManagementAGCell20()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Type MissingAccessPolicy and the S914 title are both passed to the helper. An
            // unmitigated match turns row 20 to No.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingAccessPolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S914", "Missing written Access Policy"));
            if (hasUnmitigatedHIPAAIssue)
             cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 27, decided by the missing incident response and reporting plan check.
        /// </summary>
        private static string SecurityIncidentProceduresAGCell27()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingSecurityIncidentResponsePlan with the S917 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingSecurityIncidentResponsePlan, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S917", "Missing written Security Incident Response and Reporting Plan"));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 30, decided by the missing disaster recovery plan check.
        /// </summary>
        private static string ContigencyPlanAGCell30()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingDisasterRecoveryPlan with the S920 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingDisasterRecoveryPlan, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S920", "Missing written Disaster Recovery Plan"));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 31, decided by the missing emergency mode operations plan check.
        /// </summary>
        private static string ContigencyPlanAGCell31()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingEmergencyModeOperationsPlan with the S923 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingEmergencyModeOperationsPlan, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S923", "Missing written Emergency Mode Operations Plan"));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 32, decided by the missing plan testing and revision procedure check.
        /// </summary>
        private static string ContigencyPlanAGCell32()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingContingencyPlanTestingRevisionProcedure with the S929 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingContingencyPlanTestingRevisionProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S929", "Missing written Contingency Plan testing and revision procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 33, decided by the missing application data criticality analysis check.
        /// </summary>
        private static string ContigencyPlanAGCell33()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingApplicationDataCriticalityAnalysis with the S932 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingApplicationDataCriticalityAnalysis, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S932", "Missing written Application Data and Criticality Analysis."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 35, decided by the missing evaluation evidence check.
        /// </summary>
        private static string EvaluationAGCell35()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingSecurityPlanEvaluation with the S935 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingSecurityPlanEvaluation, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S935", "Missing evidence of ongoing monitoring and planning to evaluate security plans and procedures."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }


        /// <summary>
        /// Row 40, decided by the missing contingency plan check.
        /// </summary>
        private static string FacilityAccessControlsAGCell40()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingContingencyPlan with the S926 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingContingencyPlan, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S926", "Missing written Contingency Plan"));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }


        /// <summary>
        /// Row 41, decided by the missing facility security plan check.
        /// </summary>
        private static string FacilityAccessControlsAGCell41()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingFacilitySecurityPlan with the S941 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingFacilitySecurityPlan, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S941", "Missing written Facility Security Plan."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }


        /// <summary>
        /// Row 42, decided by the missing access control and validation procedure check.
        /// </summary>
        private static string FacilityAccessControlsAGCell42()
        {         
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingAccessControlValidationProcedure with the S944 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingAccessControlValidationProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S944", "Missing written Access Control and Validation Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 43, decided by the missing maintenance records procedure check.
        /// </summary>
        private static string FacilityAccessControlsAGCell43()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingFacilityAccessControlMaintenanceRecords with the S947 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingFacilityAccessControlMaintenanceRecords, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S947", "Missing written procedure for maintaining Facility Access Control maintenance records."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 45, decided by the missing workstation use policy check.
        /// </summary>
        private static string WorkstationUseAGCell45()
        {           
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingWorkstationUsePolicy with the S950 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingWorkstationUsePolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S950", "Missing written Workstation Use Policy"));
            if (hasUnmitigatedHIPAAIssue)
                 cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 47, decided by the missing workstation security procedure check.
        /// </summary>
        private static string WorkstationSecurityAGCell47()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingWorkstationSecurityProcedure with the S953 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingWorkstationSecurityProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S953", "Missing written Workstation Security Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                  cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }


        /// <summary>
        /// Row 50, decided by the missing media reuse policy check.
        /// </summary>
        private static string DeviceMediaControlsAGCell50()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingMediaReusePolicy with the S959 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingMediaReusePolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S959", "Missing written Media Reuse Policy."));
            if (hasUnmitigatedHIPAAIssue)
                 cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 51, decided by the missing media accountability policy check.
        /// </summary>
        private static string DeviceMediaControlsAGCell51()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingMediaAccountabilityPolicy with the S962 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingMediaAccountabilityPolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S962", "Missing written Media Accountability Policy."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 52, decided by the missing data backup and storage procedure check.
        /// </summary>
        private static string DeviceMediaControlsAGCell52()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingDataBackupAndStorageProcedure with the S965 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingDataBackupAndStorageProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S965", "Missing written Data Backup and Storage Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 56, decided by the missing emergency access procedure check.
        /// </summary>
        private static string AccessControlAGCell56()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingEmergencyAccessProcedure with the S968 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingEmergencyAccessProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S968", "Missing written Emergency Access Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }


        /// <summary>
        /// Row 62, decided by the missing data integrity protection procedure check.
        /// </summary>
        private static string IntegrityAGCell62()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingIntegrityOfDataProcedure with the S971 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingIntegrityOfDataProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S971", "Missing Written ePHI Data Integrity Protection Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 66, decided by the missing transmission integrity control procedure check.
        /// </summary>
        private static string TransmissionSecurityAGCell66()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingIntegrityControls with the S974 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingIntegrityControls, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S974", "Missing written ePHI transmission Integrity Control Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;            
        }


        /// <summary>
        /// Row 67, decided by the missing transmission encryption procedure check.
        /// </summary>
        private static string TransmissionSecurityAGCell67()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Uses type MissingePHITransmissionProcedure with the S977 title.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingePHITransmissionProcedure, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue","S977", "Missing written ePHI Transmission Encryption Procedure."));
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            return cellCompliance;
        }

        /// <summary>
        /// Row 14. Four scan-based issue types are checked against issueListV2 with ccwIssue, and
        /// the results are ORed. Any hit makes the value No. A No is then handed to
        /// WorkforceSercurityCell14CCW, which may replace it with the S99 text.
        /// </summary>
        private static string WorkforceSercurityCell14()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // Starts false and becomes true only when at least one of the four checks reports an
            // unmitigated issue.
            bool hasUnmitigatedHIPAAIssue = false;
            // Each check uses HipaaIssueType and the non-AG helper. The localized "Issue" title
            // passed here matches the title WorkforceSercurityCell14CCW looks for in
            // exceptionList.
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.GenericLoginEphiShare, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S133","Non-administrative generic logons have access to Network Share on system with ePHI"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.TooManyDomainAdmins, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S69", "Significantly high number of Domain Administrators"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PotentialEphiLogin, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S206", "User marked as not requiring ePHI login detected on computer containing ePHI"));
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PotentialEphiShare, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S209", "User marked as not requiring ePHI has access to network share with ePHI"));

            if (tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            // Only a positive OR result moves the value from Yes to No.
            if (hasUnmitigatedHIPAAIssue)
                 cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check the CCW
            if(cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = WorkforceSercurityCell14CCW();
            // Yes when nothing was found. Otherwise it is whatever the CCW method decided: the S99
            // text if any of the four titles is excepted, or No.
            return cellCompliance;
        }

        /// <summary>
        /// Row 16. Five account-related issue types are checked: stale logons, enabled terminated
        /// employee and vendor accounts, terminated login attempts, and 90-day inactivity. A hit
        /// gives No, which WorkforceSercurityCell16CCW may lift to the S99 text.
        /// </summary>
        private static string WorkforceSercurityCell16()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            // This first result seeds hasUnmitigatedHIPAAIssue directly, and the other results are
            // ORed into it below.
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.UserNotLoggedIn30Days, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S60",  "User has not logged on to domain in 30 days"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.TerminatedEmployeeAccount, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S215", "Terminated employee account enabled"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.TerminatedVendorAccount, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S218", "Terminated vendor account enabled"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.TerminatedLoginAttempt, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S221", "Terminated employee/vendor attempting to login (even if disabled)"));
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.UserNotLoggedIn90Days, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S224", "User not logged in in 90 days (not terminated)"));
            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3 || tempUnmitigatedHIPAAIssue3)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check CCW 
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = WorkforceSercurityCell16CCW();
            // Three possible results: Yes, No, or the S99 text from the exception-list step.
            return cellCompliance;
        }

        /// <summary>
        /// Row 19. Seven checks cover the external firewall, IPS, malware filtering and its
        /// subscription, WiFi protocols, unrestricted ePHI shares, and cloud remote access. Any hit
        /// gives No, which InformationAccessManagementCell19CCW may lift.
        /// </summary>
        private static string InformationAccessManagementCell19()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");

            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.NoExternalFirewall, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S127","No External Firewall"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.FirewallIps, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S180","Firewall does not support IPS"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.FirewallMalwareFiltering, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S183","Firewall does not have malware filtering"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.FirewallMalwareFilteringSubscription, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S186","Firewall malware filtering subscription not up-to-date"));
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.InsecureWifi, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S44","Open or insecure WiFi protocols may allow an attacker access to the company's network and resources."));
            bool tempUnmitigatedHIPAAIssue4 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.UnrestrictedNetworkShareWithEphi, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S230","Network shares containing ePHI were found as completely unrestricted (granting access to 'Everyone')."));
            bool tempUnmitigatedHIPAAIssue5 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.CloudServicesEphi, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S893","Remote Access Cloud Services could potentially expose ePHI either visually or through data transmission."));

            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3 || tempUnmitigatedHIPAAIssue4 || tempUnmitigatedHIPAAIssue5)

            {
                hasUnmitigatedHIPAAIssue = true;
            }
            // The row is No before the CCW step whenever one of the seven checks is true.
            if (hasUnmitigatedHIPAAIssue)
                 cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = InformationAccessManagementCell19CCW();
            // The CCW step only runs when the value is No, so a Yes from the checks is never
            // changed.
            return cellCompliance;            
        }


        /// <summary>
        /// Row 23. Covers unsupported operating systems, anti-virus and anti-spyware state, and
        /// missing security patches. Any of the ORed results gives No, which
        /// SecurityAwarenessTrainingCell23CCW may lift to the S99 text.
        /// </summary>
        private static string SecurityAwarenessTrainingCell23()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.UnsupportedOs, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S55","Unsupported operating systems"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiVirusNotInstalled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S73","Anti-virus not installed"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiVirusNotEnabled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S76","Anti-virus not turned on"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiVirusNotUpToDate, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S79","Anti-virus not up to date"));
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiSpywareNotInstalled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S82","Anti-spyware not installed"));
            bool tempUnmitigatedHIPAAIssue4 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiSpywareNotEnabled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S84","Anti-spyware not up to date"));
            bool tempUnmitigatedHIPAAIssue5 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AntiSpywareNotUpToDate, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S87","Anti-spyware not turned on"));
            bool tempUnmitigatedHIPAAIssue6 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.FewSecurityPatches, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S90","Few Security patches missing on computers with ePHI"));
            bool tempUnmitigatedHIPAAIssue7 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.LotsSecurityPatches, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S233","LOTS of Security patches missing on computers with ePHI"));
            bool tempUnmitigatedHIPAAIssue8 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.ExternalVulCritical, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S45","Critical External Vulnerabilities Detected"));
            bool tempUnmitigatedHIPAAIssue9 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.ExternalVulMedium, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S48","Medium External Vulnerabilities Detected"));

            // These ORed flags decide whether the row becomes No before the exception-list step.
            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3 || tempUnmitigatedHIPAAIssue4 || tempUnmitigatedHIPAAIssue5 || tempUnmitigatedHIPAAIssue6 || tempUnmitigatedHIPAAIssue7)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = SecurityAwarenessTrainingCell23CCW();
            // Result is Yes, No or the S99 text.
            return cellCompliance;
        }


        /// <summary>
        /// Row 25. Eight password and lockout policy checks are ORed, and a hit gives No.
        /// SecurityAwarenessTrainingCell25CCW then decides between No and the S99 text.
        /// </summary>
        private static string SecurityAwarenessTrainingCell25()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            // Example: if only PasswordLength is unmitigated, the OR is true and the value becomes
            // No. The CCW method then returns the S99 text if any of the eight password titles is
            // in exceptionList. Otherwise the row stays No and F shows the management plan hint.
            bool hasUnmitigatedHIPAAIssue =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordExpiration, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S64","User password set to never expire"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordComplexityNotEnabled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S15","Password complexity not enabled"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordHistoryNotEnforced, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S24","Password history not enforced"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordHistorySixPasswords, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S27","Password history not remembered for at least six passwords"));
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordLength, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S30","Passwords less than 8 characters allowed"));
            bool tempUnmitigatedHIPAAIssue4 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.PasswordAge, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S33","Maximum password age greater than 90 days"));
            bool tempUnmitigatedHIPAAIssue5 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AccountLockoutDisabled, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S36","Account lockout disabled"));
            bool tempUnmitigatedHIPAAIssue6 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.InconsistentPasswordPolicy, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S200","Inconsistent password policy / Exceptions to password policy"));

            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3 || tempUnmitigatedHIPAAIssue4 || tempUnmitigatedHIPAAIssue5 || tempUnmitigatedHIPAAIssue6)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = SecurityAwarenessTrainingCell25CCW();
            // Three possible results, as with the other exception-backed rows.
            return cellCompliance;            
        }


        /// <summary>
        /// Row 29. One check for workstations with ePHI that are not backed up. A hit gives No,
        /// which ContigencyPlanCell29CCW may lift when that one title is excepted.
        /// </summary>
        private static string ContigencyPlanCell29()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.EphiNotBackedUp, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S177","Workstations with ePHI not backed up"));
            if (hasUnmitigatedHIPAAIssue )
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98","No");
            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = ContigencyPlanCell29CCW();
            // Yes, No or the S99 text.
            return cellCompliance;            
        }


        /// <summary>
        /// Row 37. Four scan-based business associate and hosted email checks plus one AG-type
        /// agreement check. Any hit gives No before BusinessAssociateContractsCell37CCW runs.
        /// </summary>
        private static string BusinessAssociateContractsCell37()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.CloudServiceBA, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S191","Business Associate won't sign agreement for Cloud Service that could expose ePHI"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.DataCenterBA, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S194","Business Associate won't sign agreement for Data Center that could expose ePHI"));
            bool tempUnmitigatedHIPAAIssue1 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.SyncFolderBA, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S197","Business Associate won't sign agreement for Sync folder service"));
            bool tempUnmitigatedHIPAAIssue2 = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.FreeHostedEmail, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S201","Potential free hosted web-based email solution in use"));
            // This is the only security-issue cell that also checks an BrivoLor issue type. Its
            // matching method has no exception entry for that issue.
            bool tempUnmitigatedHIPAAIssue3 = HIPAAIssueUtil.HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.AG_HipaaIssueType.MissingBusinessAssociatesAgreement, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S938","Missing or inadequate Business Associates Agreements."));

            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1 || tempUnmitigatedHIPAAIssue2 || tempUnmitigatedHIPAAIssue3)
            {
                hasUnmitigatedHIPAAIssue = true;
            }
            // No when any of the five flags is set; the CCW step below can still lift it.
            if (hasUnmitigatedHIPAAIssue )
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = BusinessAssociateContractsCell37CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }


        /// <summary>
        /// Row 49. One check for inactive or decommissioned computers still listed in Active
        /// Directory, with an exception-list fallback on the same title.
        /// </summary>
        private static string DeviceMediaControlsCell49()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.DecommissionedComputers, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S908","Active Directory contains computers verified as inactive/decommissioned."));
            if (hasUnmitigatedHIPAAIssue )
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = DeviceMediaControlsCell49CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }

        /// <summary>
        /// Rows 55 and 64. Generic logins and workgroup computers are checked. A hit gives No,
        /// which AccessControlCell55CCW may lift. Calling this twice gives both rows the same
        /// inputs.
        /// </summary>
        private static string AccessControlCell55()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.GenericLogins, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S141","Use of generic logins"));
            bool tempUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.WorkstationComputers, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S151","Computers are in Workgroup Environment"));

            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue)

            {
                hasUnmitigatedHIPAAIssue = true;
            }
            // No when either check is true.
            if (hasUnmitigatedHIPAAIssue )
                 cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Check the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = AccessControlCell55CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }

        /// <summary>
        /// Row 57. The automatic screen lock being off and the lockout time over 15 minutes are
        /// checked, with exception-list fallback.
        /// </summary>
        private static string AccessControlCell57()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2,ccwIssue, Issue.HipaaIssueType.ScreenLockoutTurnedOff, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S18","Automatic screen lock not turned on."));
            bool tempUnmitigatedHIPAAIssue =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.ScreenLockoutTooLong, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S138","Lockout time is > 15 minutes"));
            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            // No when either check is true.
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Checking CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = AccessControlCell57CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }

        /// <summary>
        /// Row 58. One check for unencrypted USB drives in use, with exception-list fallback on
        /// that title.
        /// </summary>
        private static string AccessControlCell58()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue = HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.UnencryptedUsbDrives, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S169","USB drives detected in use (unencrypted)"));
            if (hasUnmitigatedHIPAAIssue )
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98","No");
            //Checking the CCW
            if (cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = AccessControlCell58CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }


        /// <summary>
        /// Row 60. Object-level auditing on ePHI computers, user login auditing, and home editions
        /// of Windows are checked. Any hit gives No before AuditControlsCell60CCW runs.
        /// </summary>
        private static string AuditControlsCell60()
        {
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            bool hasUnmitigatedHIPAAIssue =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.EphiComputerWithoutObjectLogging, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S145","Computer with ePHI does not have object level auditing on"));
            bool tempUnmitigatedHIPAAIssue =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.AuditUserLogin, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S155","Audit user login in not turned on"));
            bool tempUnmitigatedHIPAAIssue1 =HIPAAIssueUtil.HasUnmitigatedHIPAAIssueByTypeOrTitle(issueListV2, ccwIssue, Issue.HipaaIssueType.HomeEdition, NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S212","Using Home (personal) edition of Windows"));
            if (hasUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue || tempUnmitigatedHIPAAIssue1)
            {
                hasUnmitigatedHIPAAIssue = true;
            }

            // No when any of the three checks is true.
            if (hasUnmitigatedHIPAAIssue)
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            //Checking the CCW
            if(cellCompliance == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                cellCompliance = AuditControlsCell60CCW();
            // Yes, No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check the CCW for WorkForce Security Cell 14
        private static string WorkforceSercurityCell14CCW()
        {
            // Starts at No, because this is only called when row 14 is already No. An exception on
            // any of the four titles lifts the row, even if a different one of the four caused the
            // No.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S133", "Non-administrative generic logons have access to Network Share on system with ePHI")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S69","Significantly high number of Domain Administrators")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S206", "User marked as not requiring ePHI login detected on computer containing ePHI")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S209","User marked as not requiring ePHI has access to network share with ePHI")) ? true : false;

            // Any single excepted title is enough to return the S99 text.
            if (issue1 || issue2 || issue3 || issue4)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Returns the localized S98 or S99 string. CreateGeneralCell then formats it and
            // derives column F from it.
            return cellCompliance;
        }

        //This function is used to check the CCW for WorkForce Security cell 16
        private static string WorkforceSercurityCell16CCW()
        {
            // Starts at No for row 16. The five titles here are the same localized strings
            // WorkforceSercurityCell16 passed to its checks.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S60","User has not logged on to domain in 30 days")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S215", "Terminated employee account enabled")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S218","Terminated vendor account enabled")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S221","Terminated employee/vendor attempting to login (even if disabled)")) ? true : false;
            bool issue5 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S224","User not logged in in 90 days (not terminated)")) ? true : false;

            // Any excepted title among the five gives the S99 text.
            if (issue1 || issue2 || issue3 || issue4 || issue5 || issue5)
            {
               cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text; never Yes.
            return cellCompliance;
        }

        //This function is used to check for CCW for information access cell 19
        private static string InformationAccessManagementCell19CCW()
        {

            // Starts at No for row 19. Each of the seven titles below matches one check in
            // InformationAccessManagementCell19.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S127", "No External Firewall")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S180","Firewall does not support IPS")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S183", "Firewall does not have malware filtering")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S186","Firewall malware filtering subscription not up-to-date")) ? true : false;
            bool issue5 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S44","Open or insecure WiFi protocols may allow an attacker access to the company's network and resources.")) ? true : false;
            bool issue6 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S230","Network shares containing ePHI were found as completely unrestricted (granting access to 'Everyone').")) ? true : false;
            bool issue7 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S893","Remote Access Cloud Services could potentially expose ePHI either visually or through data transmission.")) ? true : false;

            // One excepted title among the seven is enough to return the S99 text.
            if (issue1 || issue2 || issue3 || issue4 || issue5 || issue6 || issue7)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is to check for CCW for Security awareness training cell 23
        private static string SecurityAwarenessTrainingCell23CCW()
        {
            // Starts at No for row 23. Nine titles cover operating system, anti-virus,
            // anti-spyware and patch issues.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S55","Unsupported operating systems")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S73", "Anti-virus not installed")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S76", "Anti-virus not turned on")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S79", "Anti-virus not up to date")) ? true : false;
            bool issue5 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S82", "Anti-spyware not installed")) ? true : false;
            bool issue6 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S84", "Anti-spyware not up to date")) ? true : false;
            bool issue7 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S87","Anti-spyware not turned on")) ? true : false;
            bool issue8 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S90","Few Security patches missing on computers with ePHI")) ? true : false;
            bool issue9 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S233", "LOTS of Security patches missing on computers with ePHI")) ? true : false;

            // Any of the nine titles found in exceptionList gives the S99 text.
            if (issue1 || issue2 || issue3 || issue4 || issue5 || issue6 || issue7 || issue8 || issue9)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Security Awareness training cell 25
        private static string SecurityAwarenessTrainingCell25CCW()
        {
            // Starts at No for row 25. The eight titles mirror the password and lockout checks in
            // SecurityAwarenessTrainingCell25.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S64","User password set to never expire")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S15", "Password complexity not enabled")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S24","Password history not enforced")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S27","Password history not remembered for at least six passwords")) ? true : false;
            bool issue5 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S30","Passwords less than 8 characters allowed")) ? true : false;
            bool issue6 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S33","Maximum password age greater than 90 days")) ? true : false;
            bool issue7 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S36","Account lockout disabled")) ? true : false;
            bool issue8 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S200","Inconsistent password policy / Exceptions to password policy")) ? true : false;

            // Any excepted password or lockout title gives the S99 text.
            if (issue1 || issue2 || issue3 || issue4 || issue5 || issue6 || issue7 || issue8)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Contigency plan cell 29
        private static string ContigencyPlanCell29CCW()
        {
            // Starts at No for row 29. Only the backup title can lift it.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S177", "Workstations with ePHI not backed up")) ? true : false;


            // Returns the S99 text when that single title is in exceptionList.
            if (issue1)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for business Associate cell 37
        private static string BusinessAssociateContractsCell37CCW()
        {
            // Starts at No for row 37. Only the four scan-based titles are listed; the AG-type
            // agreement issue has no entry here.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S191", "Business Associate won't sign agreement for Cloud Service that could expose ePHI")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S194", "Business Associate won't sign agreement for Data Center that could expose ePHI")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S197", "Business Associate won't sign agreement for Sync folder service")) ? true : false;
            bool issue4 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S201", "Potential free hosted web-based email solution in use")) ? true : false;



            // Any of the four excepted titles gives the S99 text, even when the AG-type check was
            // what made the row No.
            if (issue1 || issue2 || issue3 || issue4)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Devic or Media Control cell 49
        private static string DeviceMediaControlsCell49CCW()
        {
            // Starts at No for row 49. Only the decommissioned-computers title can lift it.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S908", "Active Directory contains computers verified as inactive/decommissioned.")) ? true : false;


            // Returns the S99 text when that title is in exceptionList.
            if (issue1)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Access Control cell 55
        private static string AccessControlCell55CCW()
        {
            // Starts at No for rows 55 and 64. Generic logins and workgroup computers are the two
            // titles checked.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S141","Use of generic logins")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S151","Computers are in Workgroup Environment")) ? true : false;

            // Either excepted title gives the S99 text, and that applies to both rows sharing this
            // result.
            if (issue1 || issue2)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Access Control cell 57
        private static string AccessControlCell57CCW()
        {
            // Starts at No for row 57. The screen lock and lockout time titles are checked.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S18","Automatic screen lock not turned on.")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S138","Lockout time is > 15 minutes")) ? true : false;

            // Either excepted title gives the S99 text.
            if (issue1 || issue2)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Access Control cell 58
        private static string AccessControlCell58CCW()
        {
            // Starts at No for row 58. Only the unencrypted USB drive title is checked.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S169","USB drives detected in use (unencrypted)")) ? true : false;


            // Returns the S99 text when that title is in exceptionList.
            if (issue1)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        //This function is used to check for CCW for Audit Control cell 60
        private static string AuditControlsCell60CCW()
        {
            // Starts at No for row 60. The object auditing, login auditing and home edition titles
            // are checked.
            string cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");

            bool issue1 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S145","Computer with ePHI does not have object level auditing on")) ? true : false;
            bool issue2 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S155","Audit user login in not turned on")) ? true : false;
            bool issue3 = exceptionList.Contains(NetworkAssessment.IL8N.IL8NHelper._getstring("Issue", "S212", "Using Home (personal) edition of Windows")) ? true : false;

            // Any of the three excepted titles gives the S99 text.
            if (issue1 || issue2 || issue3)
            {
                cellCompliance = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes/CCW");
            }
            // Either No or the S99 text.
            return cellCompliance;
        }

        #endregion

        #region New Excel Document Style functions
        /// <summary>
        /// Method to set Styles used in generating the Excel spread sheet document
        /// </summary>
        public static void SetStyles()
        {
            #region column header

            // Black fill with white bold 11-point Calibri text, left aligned. It is the base that
            // the centered column header format is cloned from.
            ColumnHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            ColumnHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center
            };
            // Solid pattern with the same ARGB for foreground and background, giving an opaque
            // black fill.
            ColumnHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 0, 0, 0) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 0, 0, 0) }
                }
            };
            // White bold text on the black fill, so the header labels are readable.
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)),
                Name = "Calibri",
                Bold = true
            };
            // ApplyFill is set on every format in this method that defines a fill.
            ColumnHeaderFormat.ApplyFill = true;

            // Cloned from the left-aligned header, then only the alignment is replaced. The six
            // column headers in SetCheckListHeader use this centered copy.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
            ColumnHeaderCenterFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center
            };
            #endregion column header

            #region column sub header

            // Mid-grey (128) fill with 20-point black text. The blank B to F cells of each group
            // bar use it.
            ColumnSubHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            ColumnSubHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center
            };
            ColumnSubHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 128, 128, 128) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 128, 128, 128) }
                }
            };
            // A 20-point font keeps the bar cells the same height as the bold label in column A.
            ColumnSubHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 20,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            ColumnSubHeaderFormat.ApplyFill = true;

            // Bold variant for column A of the group bars: white bold 20-point, left aligned, on
            // the same grey fill it was cloned from.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
            ColumnSubHeaderBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { 
                Size = 20, 
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)), 
                Name = "Calibri", 
                Bold = true
            };
            ColumnSubHeaderBoldFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center
            };
            #endregion column sub header

            #region cell yes

            // Yes cells: light green fill 198,239,206 with dark green 0,97,0 text, centered and
            // wrapped.
            CellYesFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellYesFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center,
                WrapText = true
            };
            CellYesFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }
                }
            };
            CellYesFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 97, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellYesFormat.ApplyFill = true;
            #endregion cell yes

            #region cell no

            // No cells: light red fill 255,199,206 with dark red 156,0,6 text. SetCellIssuesColumn
            // uses that same red for the management plan hint.
            CellNoFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellNoFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center,
                WrapText = true
            };
            CellNoFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 255, 199, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 255, 199, 206) }
                }
            };
            CellNoFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 156, 0, 6)),
                Name = "Calibri",
                Bold = false
            };
            CellNoFormat.ApplyFill = true;
            #endregion cell no

            #region cell N/A

            // N/A cells: very light grey 242 fill, with the same dark green text colour as the Yes
            // format.
            CellNAFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellNAFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center,
                WrapText = true
            };
            CellNAFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 242, 242, 242) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 242, 242, 242) }
                }
            };
            CellNAFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 97, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellNAFormat.ApplyFill = true;
            #endregion cell N/A

            #region cell CCW

            // S99 exception cells share the Yes fill colour and differ from Yes only in their
            // black text.
            CellCCWFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellCCWFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center,
                WrapText = true
            };
            CellCCWFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }
                }
            };
            CellCCWFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellCCWFormat.ApplyFill = true;
            #endregion cell CCW

            #region cell subheader

            // Standard rows and Privacy/Breach subheadings use this format: light grey 217 fill
            // and 14-point bold black text. It is left and top aligned with wrap, so long names
            // and citations break across lines.
            ColumnSubFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            ColumnSubFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top,
                WrapText = true
            };
            ColumnSubFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 217, 217, 217) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 217, 217, 217) }
                }
            };
            ColumnSubFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 14,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = true
            };
            ColumnSubFormat.ApplyFill = true;
            #endregion cell subheader
        }



        /// <summary>
        /// Writes one six-column requirement row at rowIndex. A, B, C and E each get a newly built
        /// format. D's text and format are chosen from isComp, and F's text and colour are also
        /// derived from isComp.
        /// </summary>
        private static void CreateGeneralCell(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int rowIndex, string standard, string CFR, string implementation, string isComp, string references, string issues)
        {
            // Every cell in A to F is replaced, so calling this twice for the same row keeps only
            // the second call.
            worksheet["A" + rowIndex.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(standard);
            worksheet["A" + rowIndex.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["A" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            worksheet["A" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
            worksheet["A" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            worksheet["A" + rowIndex.ToString()].Format.Alignment.WrapText = true;
            worksheet["A" + rowIndex.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
            // A and B are bold. C, D and E keep default fonts, while D's colours come from the
            // chosen compliance format.
            worksheet["A" + rowIndex.ToString()].Format.Font.Bold = true;

            worksheet["B" + rowIndex.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(CFR);
            worksheet["B" + rowIndex.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["B" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            worksheet["B" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
            worksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            worksheet["B" + rowIndex.ToString()].Format.Alignment.WrapText = true;
            worksheet["B" + rowIndex.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
            worksheet["B" + rowIndex.ToString()].Format.Font.Bold = true;

            worksheet["C" + rowIndex.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(implementation);
            worksheet["C" + rowIndex.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["C" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            // C is centered because it only holds the short (R) or (A) marker, or nothing.
            worksheet["C" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;
            worksheet["C" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            worksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            // D's text comes from GetApplicable, which returns text equal to what it receives.
            worksheet["D" + rowIndex.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(GetApplicable(isComp));
            // The format is picked by compliance text; unmatched text gets an empty new
            // CellFormat. The alignment lines below are then applied to whichever format object
            // was returned.
            worksheet["D" + rowIndex.ToString()].Format = SetCellFormatInComplianceColumn(isComp);
            worksheet["D" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            worksheet["D" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;
            worksheet["D" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            worksheet["D" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            worksheet["E" + rowIndex.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(references);
            worksheet["E" + rowIndex.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["E" + rowIndex.ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            worksheet["E" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
            worksheet["E" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            worksheet["E" + rowIndex.ToString()].Format.Alignment.WrapText = true;

            // F is a complete cell from SetCellIssuesColumn, with its own text and format.
            worksheet["F" + rowIndex.ToString()] = SetCellIssuesColumn(isComp);
        }

        /// <summary>
        /// Each branch assigns the same lookup it just compared equal to, so the returned text
        /// equals the argument. Text that matches none of the three, such as N/A, passes through
        /// unchanged.
        /// </summary>
        private static string GetApplicable(string applicable)
        {
            if (applicable == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"))
                applicable = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes");
            else if (applicable == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                applicable = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No");
            else if (applicable == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes w/CC"))
                applicable = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes w/CC");

            return applicable;

        }
        /// <summary>
        /// Maps compliance text to column F. No gives the management plan hint (S102). Text equal
        /// to the S99 lookup gives the exception worksheet name (S103). Yes, N/A or anything else
        /// gives an empty string.
        /// </summary>
        private static string GetIssues(string isCompText)
        {
            string value = "";
            if (isCompText == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                value = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S102","See HIPAA Management Plan");
            else if (isCompText == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes w/CC"))
                  value = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S103","Security Exception Worksheet");
            return value;
        }

        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat SetCellFormatInComplianceColumn(string isComp)
        {
            Independentsoft.Office.Spreadsheet.Styles.CellFormat tempFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            // Compared against the localized Yes, No, N/A and S99 strings in that order; the first
            // match wins.
            if (isComp == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S97", "Yes"))
                tempFormat = CellYesFormat;
            else if (isComp == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S98", "No"))
                tempFormat = CellNoFormat;
            else if (isComp == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S100", "N/A"))
                tempFormat = CellNAFormat;
            else if (isComp == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S99", "Yes w/CCW"))
                tempFormat = CellCCWFormat;
            // A value matching none of the four gets the blank format created at the top, so its
            // cell shows no fill.
            return tempFormat;
        }

        private static Independentsoft.Office.Spreadsheet.Cell SetCellIssuesColumn(string isComp)
        {
            
            // The text is the hint for No, the worksheet name for the S99 text, and empty
            // otherwise.
            string value = GetIssues(isComp);

            Independentsoft.Office.Spreadsheet.Cell returnCell = new Independentsoft.Office.Spreadsheet.Cell(value);
            Independentsoft.Office.Spreadsheet.Styles.CellFormat tempFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            tempFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment()
            {
                WrapText = true,
                HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top
            };
            // Dark red 156,0,6 only when the text is the management plan hint, matching the No
            // cell text colour; black for everything else, including empty text.
            tempFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11,
                Color = value == NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S102", "See HIPAA Management Plan") ? new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 156, 0, 6)) : new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };


            returnCell.Format = tempFormat;
            return returnCell;
        }
        /// <summary>
        /// Collects the short names of issues answered in the exception worksheet into
        /// exceptionList. The *CCW methods compare localized issue titles against these names.
        /// </summary>
        private static void GetAllException(Survey.Model.Survey exceptionWorksheet)
        {
           
            // Returns before exceptionList is reset, so a null worksheet leaves the previous
            // contents in place.
            if (exceptionWorksheet == null)
                return;
            List<string> exceptionIDList = new List<string>();
            // A new list replaces the old one, so entries from a previous run do not accumulate.
            exceptionList = new List<string>();
            // Every topic in every category is scanned. A topic is collected only when its
            // Response is neither null nor empty.
            foreach (var category in exceptionWorksheet.Categories)
            {
                foreach (var topic in category.Topics)
                {
                    if (!exceptionIDList.Contains(topic.Name) && !string.IsNullOrEmpty(topic.Response))
                    {
                       exceptionIDList.Add(topic.Id);
                    }
                }
            }
            //Get the ShortName from HipaaIssueType
            foreach(string id in exceptionIDList)
            {
                // Each id must name a HipaaIssueType member, or be a numeric value Enum.Parse
                // accepts. Otherwise Enum.Parse throws, and the exception reaches the inner catch
                // in GenerateAssessmentDocument before any row is written.
                Issue.HipaaIssueType type = (Issue.HipaaIssueType)Enum.Parse(typeof(Issue.HipaaIssueType), id);

                // The issue type is converted to its short-name text. A CCW match requires this
                // text to be identical to the localized title passed to exceptionList.Contains.
                string currentShortName = Survey.Builders.IssueExceptionWorksheetBuilder.GetIssueShortName(type);
                exceptionList.Add(currentShortName);
            }            
        }

        #endregion New Excel Document Style functions
    }
}
#endregion Public Class Methods
