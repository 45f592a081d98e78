/*
 * Builds a one-sheet spreadsheet checklist of UK GDPR articles across four chapters and writes it
 * to a stream, or returns it as bytes. For each article it shows whether the item applies and
 * whether the assessed organisation complies. GenerateAssessmentDocument fills the shared static
 * cell formats through SetStyles, then writes the title and column headers. It then calls the four
 * Display methods, each of which writes a grey section row and a fixed block of article rows
 * through AddRow. AddRow decides compliance by calling Issue.HasIssue for each listed issue type
 * and stores each outcome in a per-run cache, so a repeated type is evaluated once. After all rows
 * are placed, four rows are inserted and introductory text is written into A4 to A6 before the
 * workbook is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Threading;

using Independentsoft.Office.Odf;
using Independentsoft.Office.Word;
using Independentsoft.Office.Excel;
using Independentsoft.Office.Excel.Charts;
using Independentsoft.Office.Word.ContentControls;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Color = System.Drawing.Color;
using Formula = Independentsoft.Office.Spreadsheet.Formula;

using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.UKGDPR
{
    public class AuditorChecklist
    {
        /// <summary>
        /// Group name passed as the first argument to every IL8NHelper._getstring lookup in this
        /// class, together with a string id such as "S11" and English text.
        /// </summary>
        private const string category = "UKGDPRAuditorChecklist";
        /// <summary>
        /// Set from data.reportStyle on each generation, not from the reportStyle parameter; it is
        /// the style handed to the issue checks and the one whose orientation and header padding
        /// GenerateAssessmentDocument changes.
        /// </summary>
        private static IReportStyle _reportStyle;

        //Styles for checklist
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnHeaderFormat;
        /// <summary>
        /// These formats stay null until SetStyles runs, so every cell writer here depends on
        /// GenerateAssessmentDocument calling SetStyles first; many cells point at the same format
        /// object, so changing one of these restyles every cell that uses it.
        /// </summary>
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnSubHeaderFormat;
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnHeaderCenterFormat;
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnSubHeaderBoldFormat;
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat CellYesFormat;
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat CellNoFormat;

        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat CellNAFormat;
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat CellCCWFormat;

        /// <summary>
        /// Static, so each GenerateAssessmentDocument call replaces the lists an earlier call
        /// stored.
        /// </summary>
        private static List<OpenVas7Scan> _internalScanList = new  List<OpenVas7Scan>() ;
        private static List<OpenVas7Scan> _externalScansList = new List<OpenVas7Scan>();

        /// <summary>
        /// Runs GenerateAssessmentDocument into an in-memory stream and returns its contents. That
        /// method catches and logs its own exceptions, so a failure does not reach this caller; the
        /// array then holds only what was saved before the failure, which is empty if the error
        /// came before workbook.Save.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, ms, savedServices);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the checklist sheet and saves it to outStream, which the caller owns and which is
        /// not closed here. The order matters: styles first, then headers, then the chapter rows,
        /// then the row insertion and intro text, then page setup and save. Any exception is logged
        /// by message and swallowed.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, Stream outStream, string[] savedServices)
        {
            var savedCulture = Thread.CurrentThread.CurrentCulture;

            // The style object comes from data, so the two assignments below change that shared
            // object for any later use of it by the caller.
            _reportStyle = data.reportStyle;
            try
            {
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                // Must come before any cell is written, because the header and section rows below
                // use the static formats it fills, which are otherwise null.
                SetStyles();

                OfficeWordAPIUtil officeWordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);

                Independentsoft.Office.Spreadsheet.Workbook workbook = new Independentsoft.Office.Spreadsheet.Workbook();
                Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet(IL8NHelper._getstring(category, "S118", "Checklist"));

                //store scan list
                _internalScanList = internalScanList;
                _externalScansList = externalScansList;

                worksheet.DefaultRowHeight = 15;

                // Title font, applied only to A1 through a new CellFormat of its own, so the
                // shared header formats are not touched.
                Independentsoft.Office.Spreadsheet.Font f = new Independentsoft.Office.Spreadsheet.Font();
                f.Size = 24;
                f.Name = "Calibri";
                f.Bold = true;

                worksheet["A1"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S19", "UK GDPR Auditor Checklist"));
                worksheet["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet["A1"].Format.Font = f;
                // Run date and time as text, using the report style's date pattern followed by a
                // 12-hour clock with an AM/PM designator; this uses the reportStyle parameter, not
                // _reportStyle.
                worksheet["A2"] = new Independentsoft.Office.Spreadsheet.Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

                // Each column spec pairs with the header cell written after it. Column numbers are
                // 1-based, so FirstColumn = LastColumn = 1 sizes column A only. The seven specs
                // cover A to G, the same seven cells that AddRow writes for each row.
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 1, LastColumn = 1, Width = 7.71 });
                // Row 4 holds the column headers; the Display methods start writing at row 5 under
                // it.
                worksheet["A4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S1", "Chapter")) { Format = ColumnHeaderCenterFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 2, LastColumn = 2, Width = 6.57 });
                worksheet["B4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S2", "Article")) { Format = ColumnHeaderCenterFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 3, LastColumn = 3, Width = 30.43 });
                worksheet["C4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S3", "Description")) { Format = ColumnHeaderFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 4, LastColumn = 4, Width = 14.29 });
                worksheet["D4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S4", "Applicable")) { Format = ColumnHeaderCenterFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 5, LastColumn = 5, Width = 14.57 });
                worksheet["E4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S5", "In Compliance")) { Format = ColumnHeaderCenterFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 6, LastColumn = 6, Width = 44.57 });
                worksheet["F4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S6", "References")) { Format = ColumnHeaderFormat };
                worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column() { FirstColumn = 7, LastColumn = 7, Width = 42.71 });
                worksheet["G4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S7", "Issues")) { Format = ColumnHeaderFormat };

                // A new bundle is created for each call, so its IssueCache starts empty for every
                // generated sheet and results never carry over between reports.
                var auditorChecklistVariables = new UKGDPRAuditorChecklistVariables()
                {
                    AD = data,
                    SA = securityData,                    
                    Surveys = survey,
                    SavedServices = savedServices,
                    ReportStyle = _reportStyle,
                    InternalScans = internalScanList,
                    ExternalScans = externalScansList
                };

                // Each Display method writes to hard-coded rows rather than appending, so the
                // blocks must not overlap: General 5–9, Principles 10–17, Rights 18–30, Controller
                // 31–48. All four share one IssueCache, so an issue type checked in an earlier
                // block is read from the cache in a later one.
                DisplayGeneral(worksheet, auditorChecklistVariables);
                DisplayPrinciples(worksheet, auditorChecklistVariables);
                DisplayRightOfData(worksheet, auditorChecklistVariables);
                DisplayController(worksheet, auditorChecklistVariables);

                // The header row and first checklist rows were written to rows 4 to 9 above, and
                // A4 to A6 are rewritten next. This insertion is what keeps that earlier content
                // from being replaced; removing it, or moving it after the intro text, would
                // overwrite the header and the first section.
                worksheet.Rows.Insert(3, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(4, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(5, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(6, new Independentsoft.Office.Spreadsheet.Row());

                // Each intro cell gets its own CellFormat with left and bottom alignment and no
                // fill, unlike the shared header formats.
                worksheet["A4"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S114", "The UK GDPR Auditor Checklist gives you a high-level overview of how well the organisation complies with the GDPR provisions."));
                worksheet["A4"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet["A4"].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                worksheet["A4"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
                worksheet["A4"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom;

                worksheet["A5"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S115", "The checklist details specific compliance items, their status, and helpful references."));
                worksheet["A5"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet["A5"].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                worksheet["A5"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
                worksheet["A5"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom;

                worksheet["A6"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S116", "Use the checklist to quickly identify potential issues to be re-mediated in order to achieve compliance."));
                worksheet["A6"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet["A6"].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                worksheet["A6"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
                worksheet["A6"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom;

                // The sheet is added only after all its cells and inserted rows are in place.
                workbook.Sheets.Add(worksheet);

                // Page setup runs on the whole workbook, passed by ref, after the sheet is in it
                // and before saving, using the reportStyle parameter.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);

                // Writes the finished workbook to the caller's stream; nothing is written to it if
                // an earlier step throws.
                workbook.Save(outStream);
            }
            catch (Exception ex)
            {
                // Only the message is logged and the exception is not rethrown, so callers get no
                // signal of failure beyond missing output.
                ReportLogger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Writes chapter 1: the grey section row at row 5 and articles 1 to 4 in rows 6 to 9. None
        /// of these rows passes issue types, so the two 'Yes' rows always show compliant and the
        /// two 'Informational' rows show N/A.
        /// </summary>
        private static void DisplayGeneral(Independentsoft.Office.Spreadsheet.Worksheet worksheet, UKGDPRAuditorChecklistVariables auditorChecklistVariables)
        {
            //General
            worksheet["A5"] = new Independentsoft.Office.Spreadsheet.Cell(1) { Format = ColumnSubHeaderFormat };
            // Every cell of the section row gets the same grey fill, so the band runs across A to
            // G; only C uses the bold, left-aligned variant for the chapter title.
            worksheet["B5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C5"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S9", "General Provisions")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G5"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // Arguments are row, chapter, article, description, applicable text, references and
            // issue types. With null issues and the default hasIssue of false, In Compliance is
            // Yes and the Issues cell is empty.
            AddRow(worksheet, 6, 1, 1, IL8NHelper._getstring(category, "S10", "Subject-matter and objectives"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S14", "Information Security Policies and Procedures - Applicable Law - UK GDPR"), null, auditorChecklistVariables);
            AddRow(worksheet, 7, 1, 2, IL8NHelper._getstring(category, "S15", "Material Scope"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 8, 1, 3, IL8NHelper._getstring(category, "S17", "Territorial Scope"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S14", "Information Security Policies and Procedures - Applicable Law - UK GDPR"), null, auditorChecklistVariables);
            AddRow(worksheet, 9, 1, 4, IL8NHelper._getstring(category, "S26", "Definitions"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);

            
        }

        /// <summary>
        /// Writes chapter 2: section row 10 and articles 5 to 11 in rows 11 to 17. Five rows are
        /// checked against one issue type each; articles 10 and 11 are informational.
        /// </summary>
        private static void DisplayPrinciples(Independentsoft.Office.Spreadsheet.Worksheet worksheet, UKGDPRAuditorChecklistVariables auditorChecklistVariables)
        {
            //Principles
            worksheet["A10"] = new Independentsoft.Office.Spreadsheet.Cell(2) { Format = ColumnSubHeaderFormat };
            worksheet["B10"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C10"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S21", "Principles")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D10"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E10"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F10"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G10"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            // new UKGDPRIssueDetailType[1] is a one-element array, so the type checked and cached
            // for article 5 is the enum's default value.
            AddRow(worksheet, 11, 2, 5, IL8NHelper._getstring(category, "S33", "Principles relating to processing of personal data"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S40", "UK GDPR Compliance Questionnaire - Principles relating to processing of personal data; Evidence of Compliance - Principles Related to Processing of Personal Data"), new Issue.UKGDPRIssueDetailType[1], auditorChecklistVariables);
            AddRow(worksheet, 12, 2, 6, IL8NHelper._getstring(category, "S34", "Lawfulness of processing"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S41", "UK GDPR Compliance Questionnaire - Personal Data Use; Evidence of Compliance - Personal Data"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKDesPersonalDataIsMin }, auditorChecklistVariables);
            AddRow(worksheet, 13, 2, 7, IL8NHelper._getstring(category, "S35", "Conditions for consent"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S41", "UK GDPR Compliance Questionnaire - Personal Data Use; Evidence of Compliance - Personal Data"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKDesPersonalDataIsCon }, auditorChecklistVariables);
            // Each issue type in this block is first seen in this run, so it is evaluated through
            // Issue.HasIssue and its result cached.
            AddRow(worksheet, 14, 2, 8, IL8NHelper._getstring(category, "S36", "Conditions applicable to child's consent in relation to information society services "), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S42", "UK GDPR Compliance Questionnaire - Child Consent; Evidence of Compliance - Child Consent"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKCollectionMinorsNo }, auditorChecklistVariables);
            AddRow(worksheet, 15, 2, 9, IL8NHelper._getstring(category, "S37", "Processing of special categories of personal data "), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S43", "UK GDPR Compliance Questionnaire - Special Categories of Personal Data; Evidence of Compliance - Special Categories of Personal Data"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKSpecialPersonalDataExpCon }, auditorChecklistVariables);
            
            AddRow(worksheet, 16, 2, 10, IL8NHelper._getstring(category, "S38", "Processing of personal data relating to criminal convictions and offences"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 17, 2, 11, IL8NHelper._getstring(category, "S39", "Processing which does not require identification "), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            
           
        }

        /// <summary>
        /// Writes chapter 3: section row 18 and articles 12 to 23 in rows 19 to 30. Only articles
        /// 13 and 14 are checked, both against UKPrivacyPolicyMissing; the rest are informational.
        /// </summary>
        private static void DisplayRightOfData(Independentsoft.Office.Spreadsheet.Worksheet worksheet, UKGDPRAuditorChecklistVariables auditorChecklistVariables)
        {
            //Rights of the data subject
            worksheet["A18"] = new Independentsoft.Office.Spreadsheet.Cell(3) { Format = ColumnSubHeaderFormat };
            worksheet["B18"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C18"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S23", "Rights of the data subject")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D18"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E18"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F18"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G18"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            AddRow(worksheet, 19, 3, 12, IL8NHelper._getstring(category, "S56", "Transparent information, communication and modalities for the exercise of the rights of the data subject"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 20, 3, 13, IL8NHelper._getstring(category, "S57", "Information to be provided where personal data are collected from the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S68", "UK GDPR Compliance Questionnaire - Privacy Policy Review; Evidence of Compliance - Privacy Policy"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKPrivacyPolicyMissing }, auditorChecklistVariables);
            // Same issue type as the previous row, so AddRow reads the cached pair and this row
            // always gets the same status and Issues text as article 13. Example: if the first
            // HasIssue call returns true and the second returns false, the cache holds (false,
            // true) and both rows show Yes with 'See Compensating Control Worksheet'.
            AddRow(worksheet, 21, 3, 14, IL8NHelper._getstring(category, "S58", "Information to be provided where personal data have not been obtained from the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S68", "UK GDPR Compliance Questionnaire - Privacy Policy Review; Evidence of Compliance - Privacy Policy"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKPrivacyPolicyMissing }, auditorChecklistVariables);
            AddRow(worksheet, 22, 3, 15, IL8NHelper._getstring(category, "S59", "Right of access by the data subject"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 23, 3, 16, IL8NHelper._getstring(category, "S60", "Right to rectification"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 24, 3, 17, IL8NHelper._getstring(category, "S61", "Right to erasure ('right to be forgotten')"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 25, 3, 18, IL8NHelper._getstring(category, "S62", "Right to restriction of processing"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 26, 3, 19, IL8NHelper._getstring(category, "S63", "Notification obligation regarding rectification or erasure of personal data or restriction of processing"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 27, 3, 20, IL8NHelper._getstring(category, "S64", "Right to data portability"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 28, 3, 21, IL8NHelper._getstring(category, "S65", "Right to object"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 29, 3, 22, IL8NHelper._getstring(category, "S66", "Automated individual decision-making, including profiling"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 30, 3, 23, IL8NHelper._getstring(category, "S67", "Restrictions"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
        }

        /// <summary>
        /// Writes chapter 4: section row 31, articles 24 to 39 in rows 32 to 47, and a closing
        /// summary row 48 that AddRow formats specially because its article is 0.
        /// </summary>
        private static void DisplayController(Independentsoft.Office.Spreadsheet.Worksheet worksheet, UKGDPRAuditorChecklistVariables auditorChecklistVariables)
        {
            //Controller and processor
            worksheet["A31"] = new Independentsoft.Office.Spreadsheet.Cell(4) { Format = ColumnSubHeaderFormat };
            worksheet["B31"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C31"] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S25", "Controller and processor")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D31"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E31"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F31"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G31"] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = ColumnSubHeaderFormat };

            //See Compensating Control Worksheet
            var hasCompensatingControl = ISOAuditorChecklist.getSumOfIssue(auditorChecklistVariables.AD, auditorChecklistVariables.Surveys, auditorChecklistVariables.SA, auditorChecklistVariables.InternalScans, auditorChecklistVariables.ExternalScans, auditorChecklistVariables.ReportStyle, auditorChecklistVariables.SavedServices);

            // The value from ISOAuditorChecklist.getSumOfIssue, computed once above, goes into
            // AddRow's hasIssue parameter. This row passes no issue types, so that value alone
            // decides it: true gives No, a red fill and 'See Risk Treatment Plan', while false
            // gives Yes with an empty Issues cell. Articles 25, 32 and 35 use the same value.
            AddRow(worksheet, 32, 4, 24, IL8NHelper._getstring(category, "S86", "Responsibility of the controller"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), null, auditorChecklistVariables, hasCompensatingControl);
            AddRow(worksheet, 33, 4, 25, IL8NHelper._getstring(category, "S87", "Data protection by design and by default"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), null, auditorChecklistVariables, hasCompensatingControl);
            AddRow(worksheet, 34, 4, 26, IL8NHelper._getstring(category, "S88", "Joint controllers"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);



            // The result only chooses which reference text article 27 shows; the row's compliance
            // still comes from the UKDesignatedUKRep check.
            var UKRepresentativeOfControllerOrProcessorsNotEstablishInUK = UKCheck(auditorChecklistVariables);

            AddRow(worksheet, 35, 4, 27, IL8NHelper._getstring(category, "S89", "Representatives of controllers or processors not established in the Union"), IL8NHelper._getstring(category, "S11", "Yes"), UKRepresentativeOfControllerOrProcessorsNotEstablishInUK ? IL8NHelper._getstring(category, "S104", "UK GDPR Compliance Questionnaire - Representatives of controllers or processors not established in the United Kingdom; Evidence of Compliance - Representative of Controller or Processors not Established in the United Kingdom") : IL8NHelper._getstring(category, "S117", "GDPR Compliance Questionnaire - Representatives of controllers or processors not established in the Union"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKDesignatedUKRep }, auditorChecklistVariables);
            // UKInfoOfProcessor is evaluated here and read from the cache for article 30 two rows
            // down.
            AddRow(worksheet, 36, 4, 28, IL8NHelper._getstring(category, "S90", "Processor"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S105", "UK GDPR Compliance Questionnaire - Processor or Sub-Processor; Evidence of Compliance - Processor or Sub-processor"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKInfoOfProcessor }, auditorChecklistVariables);
            AddRow(worksheet, 37, 4, 29, IL8NHelper._getstring(category, "S91", "Processing under the authority of the controller or processor"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 38, 4, 30, IL8NHelper._getstring(category, "S92", "Records of processing activities"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S106", "UK GDPR Compliance Questionnaire - Personal Data Use; UK GDPR Compliance Questionaire - Processor or Sub-Processor"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKInfoOfProcessor }, auditorChecklistVariables);
            AddRow(worksheet, 39, 4, 31, IL8NHelper._getstring(category, "S93", "Cooperation with the supervisory authority"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S107", "Information Security Policies and Procedures - Applicable Law - UK GDPR"), null, auditorChecklistVariables);
            AddRow(worksheet, 40, 4, 32, IL8NHelper._getstring(category, "S94", "Security of Processing"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), null, auditorChecklistVariables, hasCompensatingControl);
            AddRow(worksheet, 41, 4, 33, IL8NHelper._getstring(category, "S95", "Notification of a personal data breach to the supervisory authority"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S108", "Information Security Policies and Procedures - Applicable Law - Breach Notification"), null, auditorChecklistVariables);
            AddRow(worksheet, 42, 4, 34, IL8NHelper._getstring(category, "S96", "Communication of a personal data breach to the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S108", "Information Security Policies and Procedures - Applicable Law - Breach Notification"), null, auditorChecklistVariables);
            AddRow(worksheet, 43, 4, 35, IL8NHelper._getstring(category, "S97", "Data protection impact assessment"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S109", "Data Protection Impact Assessment; Evidence of Compliance - Implementation of Controls from ISO 27001"), null, auditorChecklistVariables, hasCompensatingControl);
            AddRow(worksheet, 44, 4, 36, IL8NHelper._getstring(category, "S98", "Prior consultation"), IL8NHelper._getstring(category, "S16", "Informational"), "", null, auditorChecklistVariables);
            AddRow(worksheet, 45, 4, 37, IL8NHelper._getstring(category, "S99", "Designation of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S110", "Information Security Policies and Procedures - Data Protection Officer;  UK GDPR Compliance Questionnaire - Data Protection Officer"), new Issue.UKGDPRIssueDetailType[] { Issue.UKGDPRIssueDetailType.UKDataProtection }, auditorChecklistVariables);
            AddRow(worksheet, 46, 4, 38, IL8NHelper._getstring(category, "S100", "Position of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S111", "Information Security Policies and Procedures - Data Protection Officer"), null, auditorChecklistVariables);
            AddRow(worksheet, 47, 4, 39, IL8NHelper._getstring(category, "S101", "Tasks of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S111", "Information Security Policies and Procedures - Data Protection Officer"), null, auditorChecklistVariables);
            // Chapter 0 and article 0 trigger AddRow's special case: A is blank, B shows '40+' and
            // E shows a plain 'N/A'. 'No' in Applicable is not the Informational text, so the
            // Yes/No branch runs first and its cell is then replaced.
            AddRow(worksheet, 48, 0, 0, IL8NHelper._getstring(category, "S102", "Additional Regulations for Supervisory Authorities, Member States and Certification Bodies"), IL8NHelper._getstring(category, "S12", "No"), "", null, auditorChecklistVariables);

            // Italicizes the summary row's article, description and applicable cells. This must
            // run after AddRow, because AddRow assigns new cells to B48 to D48.
            LastCellFormat(worksheet["B48"]);
            LastCellFormat(worksheet["C48"]);
            LastCellFormat(worksheet["D48"]);
        }

        /// <summary>
        /// Builds the seven cells A to G for one checklist row and writes them at rowIndex,
        /// replacing any cells already there. hasIssue may come in true from the caller; the
        /// computed path only ever raises it, but a cached entry overwrites it. The Issues text is
        /// derived only when issuesString is empty.
        /// </summary>
        private static void AddRow(Independentsoft.Office.Spreadsheet.Worksheet worksheet, int rowIndex, int chapter, int article, string description, string applicable, string references, Issue.UKGDPRIssueDetailType[] issues, UKGDPRAuditorChecklistVariables auditorChecklistVariables, bool hasIssue = false, string issuesString = "")
        {         
            // Chapter and article are written as numeric cells without alignment formats; the
            // article 0 case below replaces both with centered text cells.
            Independentsoft.Office.Spreadsheet.Cell cellChapter = new Independentsoft.Office.Spreadsheet.Cell(chapter);
            Independentsoft.Office.Spreadsheet.Cell cellArticle = new Independentsoft.Office.Spreadsheet.Cell(article);
            Independentsoft.Office.Spreadsheet.Cell cellDescription = CreateCell(description, false);
            Independentsoft.Office.Spreadsheet.Cell cellApplicable = CreateCell(applicable, true);
            Independentsoft.Office.Spreadsheet.Cell cellReferences = CreateCell(references, false);

            // Row-level compensating-control flag that decides the Issues text; unlike hasIssue,
            // the caller cannot preset it.
            bool hasCompensatingControl = false;

            // With null issues the loop is skipped and hasIssue keeps the caller's value; an empty
            // array has the same effect.
            if (issues != null)
            {
                foreach (var issueType in issues)
                {
                    bool hasIssueNotOveridden;
                    bool hasCompenstingControl;
                                 
                    // A type seen earlier in this run takes its stored pair: Item1 becomes
                    // hasIssue and Item2 becomes the compensating-control flag, replacing whatever
                    // the row had before.
                    if (auditorChecklistVariables.IssueCache.ContainsKey(issueType))
                    {
                        var cachedResult = auditorChecklistVariables.IssueCache[issueType];
                        hasIssue = cachedResult.Item1;
                        hasCompensatingControl = cachedResult.Item2;                        
                    }
                    else
                    {
                        // These two locals hold only this type's outcome for the cache, separate
                        // from the row-level flags, so the cached pair never includes a hasIssue
                        // value passed in by the caller.
                        hasIssueNotOveridden = false;
                        hasCompenstingControl = false;

                        // The detail is passed by ref and HasIssue may change it, so each call
                        // gets a fresh object carrying only the issue type.
                        var uKGDPRIssueDetail = new UKGDPRIssueDetail();
                        uKGDPRIssueDetail.IssueType = issueType;

                        // The check runs with empty lists for the two List<String> arguments, null
                        // after the internal scans, then true and false. A false result leaves
                        // both locals false, so the cache records (false, false) and the row stays
                        // compliant unless the caller set hasIssue.
                        var result = Issue.HasIssue(ref uKGDPRIssueDetail, auditorChecklistVariables.SA, auditorChecklistVariables.AD, auditorChecklistVariables.Surveys, new List<String>(), new List<String>(), auditorChecklistVariables.SavedServices, auditorChecklistVariables.ReportStyle, auditorChecklistVariables.ExternalScans, auditorChecklistVariables.InternalScans, null, true, false);
                        if (result)
                        {
                            // Recreated before the second call so it does not start from whatever
                            // the first call left in the detail.
                            uKGDPRIssueDetail = new UKGDPRIssueDetail();
                            uKGDPRIssueDetail.IssueType = issueType;
                            // Only check issue implementing compensating controls integration
                            bool compensatingControlFound = Issue.HasIssue(ref uKGDPRIssueDetail, auditorChecklistVariables.SA, auditorChecklistVariables.AD, auditorChecklistVariables.Surveys, new List<String>(), new List<String>(), auditorChecklistVariables.SavedServices, auditorChecklistVariables.ReportStyle, auditorChecklistVariables.ExternalScans, auditorChecklistVariables.InternalScans, null, false, false);

                            // The second call differs from the first only in passing false instead
                            // of true. Example: first true and second false gives a compensating
                            // control, cached as (false, true); first true and second true gives a
                            // standing issue, cached as (true, false).
                            if (!compensatingControlFound)
                            {
                                hasCompensatingControl = true;
                                hasCompenstingControl = true;
                            }
                            else
                            {
                                hasIssue = true;
                                hasIssueNotOveridden = true;
                            }
                        }

                        // Add cannot hit a duplicate key here, because this branch only runs when
                        // ContainsKey returned false.
                        auditorChecklistVariables.IssueCache.Add(issueType, new Tuple<bool, bool>(hasIssueNotOveridden, hasCompenstingControl));                        
                    }                    
                }     
            }            


            Independentsoft.Office.Spreadsheet.Cell cellInComplaince = new Independentsoft.Office.Spreadsheet.Cell();           

            // The comparison uses the same localized lookup as the callers, so any row built with
            // the S16 text gets a grey N/A, whatever the issue results.
            if (applicable.Equals(IL8NHelper._getstring(category, "S16", "Informational")))
            {
                cellInComplaince = CreateCell(IL8NHelper._getstring(category, "S13", "N/A"), true);
                cellInComplaince.Format = CellNAFormat;   
            }
            else
            {
                // GetYesNo(!hasIssue) gives Yes when no issue stands; the shared green or red
                // format then replaces the per-cell format CreateCell made.
                cellInComplaince = CreateCell(GetYesNo(!hasIssue), true);
                cellInComplaince.Format = hasIssue ? CellNoFormat : CellYesFormat;
            }

            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            // Issues text is derived only when the caller passed none. A standing issue wins over
            // a compensating control: hasIssue true gives red 'See Risk Treatment Plan'; otherwise
            // a compensating control gives black 'See Compensating Control Worksheet'; with
            // neither, the cell stays empty.
            if (issuesString.Length == 0)
            {
                if (hasIssue)
                {
                    issuesString = IL8NHelper._getstring(category, "S112", "See Risk Treatment Plan");
                    font.Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 255, 0, 0)); //Red
                }
                else if (hasCompensatingControl)
                {
                    issuesString = IL8NHelper._getstring(category, "S113", "See Compensating Control Worksheet");                    
                    font.Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 0, 0)); //Black
                }
            }
            

            // The Issues cell gets its own format from CreateCell, so setting its font here
            // affects no other cell; when no text was set, the font is a default Font with no
            // colour.
            Independentsoft.Office.Spreadsheet.Cell cellIssues = CreateCell(issuesString, false);
            cellIssues.Format.Font = font;
             
            // Used only by the closing summary row. These replacements come after the compliance
            // and Issues logic, so for that row the E cell is a plain centered 'N/A' without the
            // grey fill of CellNAFormat, and it is the fixed string rather than the S13 lookup.
            if (article == 0)
            {
                cellChapter = CreateCell("", true);
                cellArticle = CreateCell("40+", true);
                cellInComplaince = CreateCell("N/A", true);
            }
                       
            // Columns A to G match the seven widths and headers set in GenerateAssessmentDocument;
            // each address is the column letter followed by the row number.
            worksheet["A" + rowIndex.ToString()] = cellChapter;
            worksheet["B" + rowIndex.ToString()] = cellArticle;
            worksheet["C" + rowIndex.ToString()] = cellDescription;
            worksheet["D" + rowIndex.ToString()] = cellApplicable;
            worksheet["E" + rowIndex.ToString()] = cellInComplaince;
            worksheet["F" + rowIndex.ToString()] = cellReferences;
            worksheet["G" + rowIndex.ToString()] = cellIssues;            
        }

        /// <summary>
        /// Gives each cell its own CellFormat, top-aligned with text wrapping and either centered
        /// or left-aligned, so callers can change one cell's format without touching others.
        /// </summary>
        private static Independentsoft.Office.Spreadsheet.Cell CreateCell(string text, bool centered)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(text);
            cell.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            cell.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            cell.Format.Alignment.HorizontalAlignment = centered ? Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center : Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
            cell.Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
            cell.Format.Alignment.WrapText = true;
            return cell;
        }

        /// <summary>
        /// Localized Yes or No; the same S11 and S12 ids fill the Applicable column, so the two
        /// columns read consistently.
        /// </summary>
        private static String GetYesNo(bool yes)
        {
            return yes ? IL8NHelper._getstring(category, "S11", "Yes") : IL8NHelper._getstring(category, "S12", "No");
        }
        /// <summary>
        /// Returns true only when the 'ukgdpr7' category is found in the UK compliance worksheet
        /// survey and the first answer read from it is anything other than "Yes". A missing
        /// category, or a "Yes" first answer, returns false. Example: a first topic answered "No"
        /// gives true, so article 27 shows the S104 reference text.
        /// </summary>
        private static bool UKCheck(UKGDPRAuditorChecklistVariables auditorChecklistVariables)
        {
            // The first survey whose Name matches the worksheet title, or null when none does;
            // that result goes straight into GetCategoryWithId.
            var topLevel = auditorChecklistVariables.Surveys.Where(s => s.Name == GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();
            var hasEstablishmentInUK = false;

            //- Representatives of controllers or processors not established in the United Kingdom.Display a risk if answered 'Yes' and then. 
            //If 'No' is answered, search the Personal and Sensitive Data Sets on the survey asking where the data is stored. If any of the data sets is being stored outside the United Kingdom, display a risk.
            var categoryBuilding = SurveyHelper.GetCategoryWithId(topLevel, "ukgdpr7");
            // Without that category the method returns false.
            if (categoryBuilding.Count > 0)
            {
                // Inside this block, category is the survey category, hiding the class's
                // localization group constant of the same name.
                var category = categoryBuilding[0];
                // Topic names are the keys, so two topics with the same name, or a follow-up named
                // like a topic, make Add throw; that exception reaches the catch in
                // GenerateAssessmentDocument.
                Dictionary<string, string> questionsDict = new Dictionary<string, string>();
                foreach (var topic in category.Topics)
                {
                    questionsDict.Add(topic.Name, topic.Response);
                    // A null Response would throw here. Answers are compared with the literal
                    // "Yes", not the localized text.
                    if (topic.Response.Equals("Yes"))
                    {
                        //Add Followups
                        if (SurveyHelper.GetFollowupTopics(topic).Count > 0)
                        {
                            // Only the first follow-up of a Yes answer is added, right after its
                            // parent, which shifts the positions read below.
                            var followUpTopic = SurveyHelper.GetFollowupTopics(topic)[0];
                            questionsDict.Add(followUpTopic.Name, followUpTopic.Response);
                        }
                    }
                }

                // Entries are read by position, so this depends on the dictionary returning them
                // in the order they were added. Position 0 is the first topic's answer; an empty
                // category makes ElementAt throw.
                var hasBaseAnswer = questionsDict.ElementAt(0).Value;
                if (hasBaseAnswer == "Yes") // 'Do you employ people and/or have infrastructure outside of the United Kingdom and therefore need to comply with UK GDPR?'
                {
                    // Position 1 is the first topic's follow-up when that topic was answered Yes
                    // and has one, otherwise the second topic; ElementAt throws if there is only
                    // one entry.
                    var hasRepresentative = questionsDict.ElementAt(1).Value; // 'Have you designated a representative established in a Member State?'

                    // The flag already starts false, so on this path the result is false whether
                    // or not a representative was named.
                    if (string.IsNullOrEmpty(hasRepresentative))
                    {
                        hasEstablishmentInUK = false; //Don't have a UK representative
                    }
                }
                else
                {
                    // Any first answer other than the exact string "Yes", including an empty one,
                    // makes the result true.
                    hasEstablishmentInUK = true;
                }
            }

            return hasEstablishmentInUK;
        }

        /// <summary>
        /// Copies the cell's current format, then replaces its whole font with one that only sets
        /// not-bold and italic, so size, name and colour from the copied format are not carried
        /// over.
        /// </summary>
        private static void LastCellFormat(Independentsoft.Office.Spreadsheet.Cell lastCell)
        {
            Independentsoft.Office.Spreadsheet.Styles.CellFormat cellF = lastCell.Format.Clone();
            cellF.Font = new Independentsoft.Office.Spreadsheet.Font() { Bold = false, Italic = true };
            lastCell.Format = cellF;
        }

        #region "Styles"

        /// <summary>
        /// Creates the shared formats used by header, section and compliance cells, replacing any
        /// from an earlier run. GenerateAssessmentDocument calls it before writing any cell, and
        /// every cell given one of these formats points at the same object.
        /// </summary>
        public static void SetStyles()
        {
            #region Excel Styles

            // Column headers: black solid fill with white bold 11-point Calibri, left-aligned;
            // ApplyFill is set so the fill is used.
            ColumnHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            ColumnHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center };
            ColumnHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 0, 0, 0) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 0, 0, 0) } } };
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 255, 255, 255)), Name = "Calibri", Bold = true };
            ColumnHeaderFormat.ApplyFill = true;

            // The clone keeps the fill and font. A new CellAlignment is assigned rather than the
            // cloned one edited, so the two formats stay independent whatever Clone copies.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
            ColumnHeaderCenterFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center };

            // Section rows: light grey fill with 14-point regular Calibri, centered.
            ColumnSubHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            ColumnSubHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center };
            ColumnSubHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 217, 217, 217) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 217, 217, 217) } } };
            ColumnSubHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 14, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            ColumnSubHeaderFormat.ApplyFill = true;

            // Bold, left-aligned copy for the section title in column C; its font and alignment
            // are new objects, not edits to the clone.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
            ColumnSubHeaderBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 14, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = true };
            ColumnSubHeaderBoldFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center };

            // Compliant Yes cells: green fill with dark green text, centered and wrapped.
            CellYesFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellYesFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, WrapText = true };
            CellYesFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellYesFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 97, 0)), Name = "Calibri", Bold = false };
            CellYesFormat.ApplyFill = true;

            // Non-compliant No cells: pink fill with dark red text, centered and wrapped.
            CellNoFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellNoFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, WrapText = true };
            CellNoFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 255, 199, 206) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 255, 199, 206) } } };
            CellNoFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 156, 0, 6)), Name = "Calibri", Bold = false };
            CellNoFormat.ApplyFill = true;

            // N/A cells for informational rows: light grey fill with black text.
            CellNAFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            CellNAFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, WrapText = true };
            CellNAFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 242, 242, 242) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 242, 242, 242) } } };
            CellNAFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            CellNAFormat.ApplyFill = true;

            //Cell Compensating Controls Worksheet Format
            CellCCWFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            // Same green fill as CellYesFormat, but with black text.
            CellCCWFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, WrapText = true };
            CellCCWFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() { Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() { Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid, ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellCCWFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            CellCCWFormat.ApplyFill = true;

            #endregion
        }

        #endregion


        /// <summary>
        /// Per-generation bundle of the inputs the issue checks need, created fresh in
        /// GenerateAssessmentDocument and passed to every Display method and to AddRow.
        /// </summary>
        private class UKGDPRAuditorChecklistVariables
        {
            public AssessmentData AD;
            public SecurityAssessment SA;

            public List<Survey.Model.Survey> Surveys;
            public String[] SavedServices;
            public IReportStyle ReportStyle;

            public List<OpenVas7Scan> InternalScans;
            public List<OpenVas7Scan> ExternalScans;

            /// <summary>
            /// Per-run results keyed by issue type. Item1 is true when an issue stands after the
            /// compensating-control check, and Item2 is true when a compensating control was found.
            /// Each key is added once, on its first check.
            /// </summary>
            public Dictionary<Issue.UKGDPRIssueDetailType, Tuple<bool, bool>> IssueCache = new Dictionary<Issue.UKGDPRIssueDetailType, Tuple<bool, bool>>();
        }
    }
}
