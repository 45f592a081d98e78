/*
 * Builds a one-sheet Excel workbook that lists GDPR chapters and articles with columns for
 * chapter, article, description, applicability, compliance status, references and issues, and
 * either writes it to a caller's stream or returns it as bytes. GenerateAssessmentDocument first
 * fills the shared static cell formats through SetStyles, then writes the title and column header,
 * then calls the four section writers, which fill fixed sheet rows 5 to 48 through
 * CreateGeneralCell. For each checked article, a yes/no answer from GDPRSurveyHelper can be
 * swapped for a compensating-controls label by CheckWithCompensating or one of its policy
 * variants. CreateGeneralCell then maps that label again into displayed text, fill colour and an
 * issue note. Status values travel as localized strings and are recognised by comparing them with
 * fresh IL8NHelper lookups of the same keys.
 */
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Row = Independentsoft.Office.Spreadsheet.Row;
using Worksheet = Independentsoft.Office.Spreadsheet.Worksheet;
using ReportStyle = NetworkAssessment.style.IReportStyle;
using System.Threading;
using System.Globalization;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.IL8N;
using Utility;
using Newtonsoft.Json.Linq;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Output the GDPR Auditor checklist report .xlsx file.
    /// </summary>
    public class AuditorChecklist
    {
        /// <summary>
        /// Category passed to every IL8NHelper lookup in this class, together with a key such as
        /// S11 and an English text. The status helpers test labels by comparing them with lookups
        /// under this same category and key. The place that produces a label and the place that
        /// tests it must therefore use matching keys, or the comparison falls through to the
        /// default branch.
        /// </summary>
        private const string category = "GDPRAuditorChecklist";

        /// <summary>
        /// Set from data.reportStyle at the start of each generation. The orientation and header
        /// padding are written onto this object, not onto the reportStyle parameter, although that
        /// parameter also drives the date format, the ISO check and the page setup.
        /// </summary>
        private static ReportStyle _reportStyle;

        /// <summary>
        /// Header and section-row formats filled by SetStyles. They are static and many cells hold
        /// the same instance, so SetStyles must run before any cell takes one of them. Changing a
        /// property on one instance changes every cell that holds it.
        /// </summary>
        private static CellFormat ColumnHeaderFormat;
        private static CellFormat ColumnSubHeaderFormat;
        private static CellFormat ColumnHeaderCenterFormat;
        private static CellFormat ColumnSubHeaderBoldFormat;

        /// <summary>
        /// Status formats that SetCellFormat hands to the In Compliance column: a green fill for
        /// Yes and for the compensating-controls label, pink for No, and light grey for N/A.
        /// </summary>
        private static CellFormat CellYesFormat;
        private static CellFormat CellNoFormat;
        private static CellFormat CellNAFormat;
        private static CellFormat CellCCWFormat;

        /// <summary>
        /// Get the AuditorChecklist document as byte[]
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
            ReportStyle reportStyle,
            AssessmentData data, SecurityAssessment securityData,
            List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey,
            String[] savedServices)
        {
            // The workbook is saved into this in-memory stream. The inner method logs exceptions
            // instead of rethrowing them, so if it fails before saving, ToArray returns whatever
            // was written, which may be nothing.
            MemoryStream ms = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle,
                data, securityData, internalScanList, externalScansList, survey, ms, savedServices);

            // ToArray copies the whole buffer regardless of the stream's current position, so the
            // returned array holds the complete saved workbook.
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the Excel file for a GDPR assessment to the output stream.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme,
            ReportStyle reportStyle,
            AssessmentData data, SecurityAssessment securityData,
            List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, Stream outStream, string[] savedServices)
        {
            CultureInfo cultureOld = Thread.CurrentThread.CurrentCulture;
            // The shared style comes from the assessment data, while the reportStyle argument is
            // used separately below. A caller passing two different style objects gets the
            // orientation and padding changes on data.reportStyle, and the date format and page
            // setup from reportStyle.
            _reportStyle = data.reportStyle;
            try
            {
                // These assignments change the shared style object itself, so the portrait setting
                // and the padding of 80 remain on it after this call returns.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Must run before any header or section writer: those cells take their formats
                // from the static fields filled here, which stay null until the first call.
                SetStyles();
                OfficeWordAPIUtil officeWordExample = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);

                Workbook workbook = new Workbook();
                // The sheet name is the localized S118 text.
                Worksheet worksheet = new Worksheet(IL8NHelper._getstring(category, "S118", "Checklist"));

                // Built once and shared by the three section writers that evaluate survey answers.
                // DisplayGeneral uses only fixed values, so it does not receive the helper.
                GDPRSurveyHelper helper = new GDPRSurveyHelper(survey, securityData, data, internalScanList, externalScansList, false);
                _internalScanList = internalScanList;
                _externalScansList = externalScansList;

                // Rows that set no height of their own use 15.
                worksheet.DefaultRowHeight = 15;

                var titleFont = new Font();
                titleFont.Size = 24;
                titleFont.Name = "Calibri";
                titleFont.Bold = true;

                // The title in A1 gets its own new format carrying the 24-point bold Calibri font,
                // so it shares no instance with the static formats.
                worksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S19", "GDPR Auditor Checklist"));
                worksheet["A1"].Format = new CellFormat();
                worksheet["A1"].Format.Font = titleFont;

                //Run Date
                worksheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

                // Each column's width is set just before its header cell in row 4. The seven
                // headers A to G line up with the seven values CreateGeneralCell writes on every
                // article row: chapter, article, description, applicable, in compliance,
                // references and issues.
                worksheet.Columns.Add(new Column { FirstColumn = 1, LastColumn = 1, Width = 7.71 });
                worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S1", "Chapter"));
                // Chapter, Article, Applicable and In Compliance use the centered header copy,
                // while Description, References and Issues use the left-aligned header format.
                worksheet["A4"].Format = ColumnHeaderCenterFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 2, LastColumn = 2, Width = 6.57 });
                worksheet["B4"] = new Cell(IL8NHelper._getstring(category, "S2", "Article"));
                worksheet["B4"].Format = ColumnHeaderCenterFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 3, LastColumn = 3, Width = 30.43 });
                worksheet["C4"] = new Cell(IL8NHelper._getstring(category, "S3", "Description"));
                worksheet["C4"].Format = ColumnHeaderFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 4, LastColumn = 4, Width = 14.29 });
                worksheet["D4"] = new Cell(IL8NHelper._getstring(category, "S4", "Applicable"));
                worksheet["D4"].Format = ColumnHeaderCenterFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 5, LastColumn = 5, Width = 14.57 });
                worksheet["E4"] = new Cell(IL8NHelper._getstring(category, "S5", "In Compliance"));
                worksheet["E4"].Format = ColumnHeaderCenterFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 6, LastColumn = 6, Width = 44.57 });
                worksheet["F4"] = new Cell(IL8NHelper._getstring(category, "S6", "References"));
                worksheet["F4"].Format = ColumnHeaderFormat;
                worksheet.Columns.Add(new Column { FirstColumn = 7, LastColumn = 7, Width = 42.71 });
                worksheet["G4"] = new Cell(IL8NHelper._getstring(category, "S7", "Issues"));
                worksheet["G4"].Format = ColumnHeaderFormat;


                // The sections occupy fixed sheet rows: General 5–9, Principles 10–17, Rights
                // 18–30 and Controller 31–48. Each writer hard-codes its own row numbers, so
                // adding an article to one section means renumbering every later section and the
                // closing row that LastCellFormat styles.
                DisplayGeneral(worksheet);

                DisplayPrinciples(worksheet, helper);

                DisplayRightOfData(worksheet, helper);

                // Only this section needs the report style and the saved services, which it
                // forwards to the ISO 27001 issue count.
                DisplayController(worksheet, helper, reportStyle, savedServices);

                // The four empty rows are inserted only after every checklist row has been
                // written. The introduction lines are then assigned to A4, A5 and A6, the same
                // addresses the column header and General section were first written to. The
                // insertion must therefore stay between the section writers and the introduction
                // text.
                worksheet.Rows.Insert(3, new Row());
                worksheet.Rows.Insert(4, new Row());
                worksheet.Rows.Insert(5, new Row());
                worksheet.Rows.Insert(6, new Row());

                // Each introduction line gets a fresh left-aligned, vertically centered format
                // rather than a shared instance.
                worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S114", "The GDPR Auditor Checklist gives you a high-level overview of how well the organisation complies with the GDPR provisions."));
                worksheet["A4"].Format = new CellFormat();
                worksheet["A4"].Format.Alignment = new CellAlignment();
                worksheet["A4"].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
                worksheet["A4"].Format.Alignment.VerticalAlignment = VerticalAlignment.Center;

                worksheet["A5"] = new Cell(IL8NHelper._getstring(category, "S115", "The checklist details specific compliance items, their status, and helpful references."));
                worksheet["A5"].Format = new CellFormat();
                worksheet["A5"].Format.Alignment = new CellAlignment();
                worksheet["A5"].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
                worksheet["A5"].Format.Alignment.VerticalAlignment = VerticalAlignment.Center;

                worksheet["A6"] = new Cell(IL8NHelper._getstring(category, "S116", "Use the checklist to quickly identify potential issues to be re-mediated in order to achieve compliance."));
                worksheet["A6"].Format = new CellFormat();
                worksheet["A6"].Format.Alignment = new CellAlignment();
                worksheet["A6"].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
                worksheet["A6"].Format.Alignment.VerticalAlignment = VerticalAlignment.Center;



                workbook.Sheets.Add(worksheet);

                // Page setup for the whole workbook comes from the reportStyle argument, not from
                // the data.reportStyle object that was changed above.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);

                // Writes the finished workbook to the caller's stream. Nothing is written there
                // unless every step before this one succeeded.
                workbook.Save(outStream);

            }
            catch (Exception exception)
            {
                // Any exception is reduced to its message and logged, then swallowed. The caller
                // gets no signal, and the output stream may hold nothing or a partial file.
                ReportLogger.Log(exception.Message);
            }
        }

        #region Worksheet Creation

        /// <summary>
        /// Writes chapter 4 at sheet rows 31–48: a grey section row, articles 24 to 39 at rows
        /// 32–47, and a closing row 48 for the articles after 39. Several rows share one computed
        /// result: isoCheckString feeds articles 24, 25, 32 and 35, and the processor check feeds
        /// articles 28 and 30. Row 48 passes article 0, so CreateGeneralCell writes it as the
        /// catch-all row, and its B to D cells are then restyled in italic.
        /// </summary>
        private static void DisplayController(Worksheet worksheet, GDPRSurveyHelper helper, ReportStyle reportStyle, string[] savedServices)
        {
            // Section row layout: the chapter number as a numeric cell in A and the bold title in
            // C. The remaining cells are empty but carry the grey fill so the band spans columns A
            // to G.
            worksheet["A31"] = new Cell(4) { Format = ColumnSubHeaderFormat };
            worksheet["B31"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C31"] = new Cell(IL8NHelper._getstring(category, "S25", "Controller and processor")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D31"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E31"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F31"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G31"] = new Cell("") { Format = ColumnSubHeaderFormat };

            // The result of the ISO 27001 issue count is negated before SetCompString, so true is
            // shown as No and false as Yes. This single string is reused for four articles, which
            // therefore always agree.
            bool isoCheck = ISOAuditorChecklist.getSumOfIssue(helper, reportStyle, savedServices);
            string isoCheckString = SetCompString(!isoCheck);

            // Example: with isoCheck false, isoCheckString is Yes. Applicable and In Compliance
            // then both read Yes on the green fill, and GetIssusCell leaves the Issues cell empty.
            CreateGeneralCell(worksheet, 32, 4, 24, IL8NHelper._getstring(category, "S86", "Responsibility of the controller"), IL8NHelper._getstring(category, "S11", "Yes"), isoCheckString, IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), "");
            CreateGeneralCell(worksheet, 33, 4, 25, IL8NHelper._getstring(category, "S87", "Data protection by design and by default"), IL8NHelper._getstring(category, "S11", "Yes"), isoCheckString, IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), "");
            // Informational rows pass Informational and N/A. GetApplicable keeps Informational,
            // SetInCompliance keeps N/A with the grey fill, and GetIssusCell returns an empty
            // Issues cell.
            CreateGeneralCell(worksheet, 34, 4, 26, IL8NHelper._getstring(category, "S88", "Joint controllers"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            bool euCheck = helper.Check_GDPRComplianceQuestionnaire_EU();
            // The fixed English text is the id handed to helper.checkCCW. It is not passed through
            // IL8NHelper, so it does not change with the report language.
            string euCheckwComp = CheckWithCompensating(helper, euCheck, "DESIGNATED EU REPRESENTATIVE NOT PROVIDED");
            // Unlike the other checked rows, both Applicable and In Compliance depend on euCheck.
            // When it is true, both read Yes and the references include the evidence text S104.
            // When it is false, In Compliance is N/A and the references use S117 without the
            // evidence part, while Applicable reads Yes if a compensating control was found under
            // the id and No otherwise.
            CreateGeneralCell(worksheet, 35, 4, 27, IL8NHelper._getstring(category, "S89", "Representatives of controllers or processors not established in the Union"), euCheckwComp, euCheck ? euCheckwComp : IL8NHelper._getstring(category, "S13", "N/A"), euCheck ? IL8NHelper._getstring(category, "S104", "GDPR Compliance Questionnaire - Representatives of controllers or processors not established in the Union; Evidence of Compliance - Representative of Controller or Processors not Established in the Union") : IL8NHelper._getstring(category, "S117", "GDPR Compliance Questionnaire - Representatives of controllers or processors not established in the Union"), "");
            bool subProCheck = helper.Check_GDPRComplianceQuestionnaire_SubProcessor();
            string subProCheckwComp = CheckWithCompensating(helper, subProCheck, "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR");
            CreateGeneralCell(worksheet, 36, 4, 28, IL8NHelper._getstring(category, "S90", "Processor"), IL8NHelper._getstring(category, "S11", "Yes"), subProCheckwComp, IL8NHelper._getstring(category, "S105", "GDPR Compliance Questionnaire - Processor or Sub-Processor; Evidence of Compliance - Processor or Sub-processor"), "");
            CreateGeneralCell(worksheet, 37, 4, 29, IL8NHelper._getstring(category, "S91", "Processing under the authority of the controller or processor"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            // The same processor check and the same id run again for the records-of-processing
            // row. That row therefore shows the same status as article 28 unless the helper
            // answers differently on a second call.
            bool subProCheck2 = helper.Check_GDPRComplianceQuestionnaire_SubProcessor();
            string subProCheck2wComp = CheckWithCompensating(helper, subProCheck2, "PROCESSORS OR SUB-PROCESSORS NOT CONTRACTUALLY BOUND TO ABIDE BY GDPR");
            CreateGeneralCell(worksheet, 38, 4, 30, IL8NHelper._getstring(category, "S92", "Records of processing activities"), IL8NHelper._getstring(category, "S11", "Yes"), subProCheck2wComp, IL8NHelper._getstring(category, "S106", "GDPR Compliance Questionnaire - Personal Data Use; GDPR Compliance Questionaire - Processor or Sub-Processor"), "");
            // Rows that pass Yes for both Applicable and In Compliance consult no survey answer;
            // their status is fixed in code.
            CreateGeneralCell(worksheet, 39, 4, 31, IL8NHelper._getstring(category, "S93", "Cooperation with the supervisory authority"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S107", "Information Security Policies and Procedures - Applicable Law - GDPR"), "");
            CreateGeneralCell(worksheet, 40, 4, 32, IL8NHelper._getstring(category, "S94", "Security of Processing"), IL8NHelper._getstring(category, "S11", "Yes"), isoCheckString, IL8NHelper._getstring(category, "S103", "ISO 27001 Compliance Checklist; Evidence of Compliance - Implementation of Controls from ISO 27001"), "");
            CreateGeneralCell(worksheet, 41, 4, 33, IL8NHelper._getstring(category, "S95", "Notification of a personal data breach to the supervisory authority"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S108", "Information Security Policies and Procedures - Applicable Law - Breach Notification"), "");
            CreateGeneralCell(worksheet, 42, 4, 34, IL8NHelper._getstring(category, "S96", "Communication of a personal data breach to the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S108", "Information Security Policies and Procedures - Applicable Law - Breach Notification"), "");
            CreateGeneralCell(worksheet, 43, 4, 35, IL8NHelper._getstring(category, "S97", "Data protection impact assessment"), IL8NHelper._getstring(category, "S11", "Yes"), isoCheckString, IL8NHelper._getstring(category, "S109", "Data Protection Impact Assessment; Evidence of Compliance - Implementation of Controls from ISO 27001"), "");
            CreateGeneralCell(worksheet, 44, 4, 36, IL8NHelper._getstring(category, "S98", "Prior consultation"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            // The DPO row has no compensating-control lookup, so it can only show Yes or No.
            bool dpoCheck = helper.Check_DPO();
            CreateGeneralCell(worksheet, 45, 4, 37, IL8NHelper._getstring(category, "S99", "Designation of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), SetCompString(dpoCheck), IL8NHelper._getstring(category, "S110", "Information Security Policies and Procedures - Data Protection Officer;  GDPR Compliance Questionnaire - Data Protection Officer"), "");
            CreateGeneralCell(worksheet, 46, 4, 38, IL8NHelper._getstring(category, "S100", "Position of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S111", "Information Security Policies and Procedures - Data Protection Officer"), "");
            CreateGeneralCell(worksheet, 47, 4, 39, IL8NHelper._getstring(category, "S101", "Tasks of the data protection officer"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S111", "Information Security Policies and Procedures - Data Protection Officer"), "");
            // Article 0 marks the closing catch-all row. CreateGeneralCell writes a blank chapter
            // cell and 40+ as the article, forces N/A text into In Compliance, and leaves Issues
            // empty. Because the In Compliance label passed here is empty, SetCellFormat returns a
            // new unstyled format, and GetApplicable turns No into No.
            CreateGeneralCell(worksheet, 48, 0, 0, IL8NHelper._getstring(category, "S102", "Additional Regulations for Supervisory Authorities, Member States and Certification Bodies"), IL8NHelper._getstring(category, "S12", "No"), "", "", "");

            // Must run after CreateGeneralCell has given these cells their formats, because
            // LastCellFormat clones the existing format.
            LastCellFormat(worksheet["B48"]);
            LastCellFormat(worksheet["C48"]);
            LastCellFormat(worksheet["D48"]);

        }

        /// <summary>
        /// Writes chapter 3 at sheet rows 18–30: a section row, then articles 12 to 23 at rows
        /// 19–30. Only articles 13 and 14 are checked, each with its own privacy-policy survey
        /// check and matching compensating lookup. The other articles are Informational with N/A.
        /// </summary>
        private static void DisplayRightOfData(Worksheet worksheet, GDPRSurveyHelper helper)
        {
            worksheet["A18"] = new Cell(3) { Format = ColumnSubHeaderFormat };
            worksheet["B18"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C18"] = new Cell(IL8NHelper._getstring(category, "S23", "Rights of the data subject")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D18"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E18"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F18"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G18"] = new Cell("") { Format = ColumnSubHeaderFormat };

            CreateGeneralCell(worksheet, 19, 3, 12, IL8NHelper._getstring(category, "S56", "Transparent information, communication and modalities for the exercise of the rights of the data subject"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            bool policy1Check = helper.Check_GDPRComplianceQuestionaire_Privacy_Policy_1();
            // The policy rows use privacyPolicyCheck1 and privacyPolicyCheck2 instead of checkCCW
            // for the compensating lookup. Both pass the same id, so the two rows differ only in
            // which helper methods they call.
            string policy1Checkwcom = CheckWithCompensatingPolicy1(helper, policy1Check, "PRIVACY POLICY MISSING REQUIRED ELEMENTS");
            CreateGeneralCell(worksheet, 20, 3, 13, IL8NHelper._getstring(category, "S57", "Information to be provided where personal data are collected from the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), policy1Checkwcom, IL8NHelper._getstring(category, "S68", "GDPR Compliance Questionnaire - Privacy Policy Review; Evidence of Compliance - Privacy Policy"), "");
            bool policy2Check = helper.Check_GDPRComplianceQuestionaire_Privacy_Policy_2();
            string policy2Checkwcom = CheckWithCompensatingPolicy2(helper, policy2Check, "PRIVACY POLICY MISSING REQUIRED ELEMENTS");
            CreateGeneralCell(worksheet, 21, 3, 14, IL8NHelper._getstring(category, "S58", "Information to be provided where personal data have not been obtained from the data subject"), IL8NHelper._getstring(category, "S11", "Yes"), policy2Checkwcom, IL8NHelper._getstring(category, "S68", "GDPR Compliance Questionnaire - Privacy Policy Review; Evidence of Compliance - Privacy Policy"), "");
            CreateGeneralCell(worksheet, 22, 3, 15, IL8NHelper._getstring(category, "S59", "Right of access by the data subject"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 23, 3, 16, IL8NHelper._getstring(category, "S60", "Right to rectification"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 24, 3, 17, IL8NHelper._getstring(category, "S61", "Right to erasure ('right to be forgotten')"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 25, 3, 18, IL8NHelper._getstring(category, "S62", "Right to restriction of processing"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 26, 3, 19, IL8NHelper._getstring(category, "S63", "Notification obligation regarding rectification or erasure of personal data or restriction of processing"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 27, 3, 20, IL8NHelper._getstring(category, "S64", "Right to data portability"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 28, 3, 21, IL8NHelper._getstring(category, "S65", "Right to object"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 29, 3, 22, IL8NHelper._getstring(category, "S66", "Automated individual decision-making, including profiling"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 30, 3, 23, IL8NHelper._getstring(category, "S67", "Restrictions"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");

        }

        /// <summary>
        /// Writes chapter 2 at sheet rows 10–17: a section row, then articles 5 to 11 at rows
        /// 11–17. Articles 5 to 9 each pair one survey check with a helper.checkCCW lookup under
        /// their own id. Articles 10 and 11 are Informational.
        /// </summary>
        private static void DisplayPrinciples(Worksheet worksheet, GDPRSurveyHelper helper)
        {
            worksheet["A10"] = new Cell(2) { Format = ColumnSubHeaderFormat };
            worksheet["B10"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C10"] = new Cell(IL8NHelper._getstring(category, "S21", "Principles")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D10"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E10"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F10"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G10"] = new Cell("") { Format = ColumnSubHeaderFormat };

            bool princCheck = helper.Check_GDPRComplianceQuestionaire_Priniciples();
            // Example: if the principles check fails and a compensating control is found for the
            // id, the row shows Yes on green with the compensating-controls note in black under
            // Issues. If it fails with no compensating control, the row shows No on pink with See
            // Risk Treatment Plan in red.
            string princCheckwcom = CheckWithCompensating(helper, princCheck, "NON-COMPLIANCE WITH PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
            CreateGeneralCell(worksheet, 11, 2, 5, IL8NHelper._getstring(category, "S33", "Principles relating to processing of personal data"), IL8NHelper._getstring(category, "S11", "Yes"), princCheckwcom, IL8NHelper._getstring(category, "S40", "GDPR Compliance Questionnaire - Principles relating to processing of personal data; Evidence of Compliance - Principles Related to Processing of Personal Data"), "");
            bool purCheck = helper.Check_GDPRComplianceQuestionaire_Personal_Data_Purpose();
            string purCheckwcom = CheckWithCompensating(helper, purCheck, "NON-MINIMAL PROCESSING OF PERSONAL DATA");
            CreateGeneralCell(worksheet, 12, 2, 6, IL8NHelper._getstring(category, "S34", "Lawfulness of processing"), IL8NHelper._getstring(category, "S11", "Yes"), purCheckwcom, IL8NHelper._getstring(category, "S41", "GDPR Compliance Questionnaire - Personal Data Use; Evidence of Compliance - Personal Data"), "");
            bool consentCheck = helper.Check_GDPRComplianceQuestionaire_Personal_Data_Consent();
            string consentCheckwcom = CheckWithCompensating(helper, consentCheck, "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
            CreateGeneralCell(worksheet, 13, 2, 7, IL8NHelper._getstring(category, "S35", "Conditions for consent"), IL8NHelper._getstring(category, "S11", "Yes"), consentCheckwcom, IL8NHelper._getstring(category, "S41", "GDPR Compliance Questionnaire - Personal Data Use; Evidence of Compliance - Personal Data"), "");
            bool childCheck = helper.Check_GDPRComplianceQuestionaire_Child_Consent();
            string childCheckwcom = CheckWithCompensating(helper, childCheck, "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS");
            CreateGeneralCell(worksheet, 14, 2, 8, IL8NHelper._getstring(category, "S36", "Conditions applicable to child's consent in relation to information society services "), IL8NHelper._getstring(category, "S11", "Yes"), childCheckwcom, IL8NHelper._getstring(category, "S42", "GDPR Compliance Questionnaire - Child Consent; Evidence of Compliance - Child Consent"), "");
            bool specCheck = helper.Check_GDPRComplianceQuestionaire_Special_Categories();
            string specCheckwcom = CheckWithCompensating(helper, specCheck, "CONSENT NOT PROVIDED FOR THE COLLECTION OF SPECIAL CATEGORIES OF PERSONAL DATA");
            CreateGeneralCell(worksheet, 15, 2, 9, IL8NHelper._getstring(category, "S37", "Processing of special categories of personal data "), IL8NHelper._getstring(category, "S11", "Yes"), specCheckwcom, IL8NHelper._getstring(category, "S43", "GDPR Compliance Questionnaire - Special Categories of Personal Data; Evidence of Compliance - Special Categories of Personal Data"), "");
            CreateGeneralCell(worksheet, 16, 2, 10, IL8NHelper._getstring(category, "S38", "Processing of personal data relating to criminal convictions and offences"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 17, 2, 11, IL8NHelper._getstring(category, "S39", "Processing which does not require identification "), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");

        }

        /// <summary>
        /// Writes chapter 1 at sheet rows 5–9: a section row, then articles 1 to 4 at rows 6–9.
        /// Every status here is fixed, so the method needs no survey helper.
        /// </summary>
        private static void DisplayGeneral(Worksheet worksheet)
        {
            worksheet["A5"] = new Cell(1) { Format = ColumnSubHeaderFormat };
            worksheet["B5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["C5"] = new Cell(IL8NHelper._getstring(category, "S9", "General Provisions")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["D5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["G5"] = new Cell("") { Format = ColumnSubHeaderFormat };

            // Fixed Yes/Yes rows carry the applicable-law policy reference. They always show as
            // compliant, on green, with no issue.
            CreateGeneralCell(worksheet, 6, 1, 1, IL8NHelper._getstring(category, "S10", "Subject-matter and objectives"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S14", "Information Security Policies and Procedures - Applicable Law - GDPR"), "");
            CreateGeneralCell(worksheet, 7, 1, 2, IL8NHelper._getstring(category, "S15", "Material Scope"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
            CreateGeneralCell(worksheet, 8, 1, 3, IL8NHelper._getstring(category, "S17", "Territorial Scope"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S11", "Yes"), IL8NHelper._getstring(category, "S14", "Information Security Policies and Procedures - Applicable Law - GDPR"), "");
            CreateGeneralCell(worksheet, 9, 1, 4, IL8NHelper._getstring(category, "S26", "Definitions"), IL8NHelper._getstring(category, "S16", "Informational"), IL8NHelper._getstring(category, "S13", "N/A"), "", "");
        }

        #endregion Worksheet Creation

        #region Helper Methods

        /// <summary>
        /// Create a general cell
        /// </summary>
        private static void CreateGeneralCell(Worksheet worksheet, int rowIndex, int chapter, int article, string description, string applicable, string inComp, string references, string issues)
        {
            // Article 0 is the catch-all marker. It blanks the chapter cell, writes 40+ as the
            // article, forces N/A in column E and leaves G empty. Any real article row must pass a
            // non-zero article, or it is written in this catch-all form.
            if (article == 0)
                worksheet["A" + rowIndex] = new Cell("");
            else
                worksheet["A" + rowIndex] = new Cell(chapter);

            // Every cell in the row gets its own new format, except column E, which may receive a
            // shared status format.
            worksheet["A" + rowIndex].Format = new CellFormat();
            worksheet["A" + rowIndex].Format.Alignment = new CellAlignment();

            worksheet["A" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            worksheet["A" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;

            if (article == 0)
                worksheet["B" + rowIndex] = new Cell("40+");
            else
                worksheet["B" + rowIndex] = new Cell(article);

            worksheet["B" + rowIndex].Format = new CellFormat();
            worksheet["B" + rowIndex].Format.Alignment = new CellAlignment();
            worksheet["B" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            worksheet["B" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
            worksheet["C" + rowIndex] = new Cell(description);
            worksheet["C" + rowIndex].Format = new CellFormat();
            worksheet["C" + rowIndex].Format.Font = new Font();
            worksheet["C" + rowIndex].Format.Font.Bold = true;
            worksheet["C" + rowIndex].Format.Alignment = new CellAlignment();
            worksheet["C" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            worksheet["C" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
            worksheet["C" + rowIndex].Format.Alignment.WrapText = true;
            // The Applicable text is normalised by GetApplicable: a label containing Yes, or equal
            // to the compensating label, becomes Yes; No stays No; anything else, N/A included,
            // becomes Informational.
            worksheet["D" + rowIndex] = new Cell(GetApplicable(applicable));
            worksheet["D" + rowIndex].Format = new CellFormat();
            worksheet["D" + rowIndex].Format.Alignment = new CellAlignment();
            worksheet["D" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            worksheet["D" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;

            // For article 0 the N/A text is forced here, but the cell's format on the next step is
            // still chosen from inComp.
            if (article == 0)
                worksheet["E" + rowIndex] = new Cell(IL8NHelper._getstring(category, "S13", "N/A"));
            else
                worksheet["E" + rowIndex] = new Cell(SetInCompliance(inComp));
            // SetCellFormat returns one of the shared static status formats for Yes, the
            // compensating label, No or N/A, and a new empty format for anything else. The
            // alignment assigned next is therefore written onto that shared instance and applies
            // to every cell holding it. Each row sets the same Top, centered, wrapping values.
            worksheet["E" + rowIndex].Format = SetCellFormat(inComp);
            worksheet["E" + rowIndex].Format.Alignment = new CellAlignment();

            worksheet["E" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            worksheet["E" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
            worksheet["E" + rowIndex].Format.Alignment.WrapText = true;

            worksheet["F" + rowIndex] = new Cell(references);
            worksheet["F" + rowIndex].Format = new CellFormat();
            worksheet["F" + rowIndex].Format.Alignment = new CellAlignment();
            worksheet["F" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            worksheet["F" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
            worksheet["F" + rowIndex].Format.Alignment.WrapText = true;
            // The catch-all row gets an empty Issues cell with 11-point Calibri and no colour set.
            if (article == 0)
            {
                worksheet["G" + rowIndex] = new Cell("");
                worksheet["G" + rowIndex].Format = new CellFormat();
                worksheet["G" + rowIndex].Format.Alignment = new CellAlignment();
                worksheet["G" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
                worksheet["G" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                worksheet["G" + rowIndex].Format.Font = new Font();
                worksheet["G" + rowIndex].Format.Font.Name = "Calibri";
                worksheet["G" + rowIndex].Format.Font.Size = 11;
            }
            else
            {
                // The Issues text is derived from the compliance label. It is empty for Yes,
                // Informational or N/A, the compensating label is echoed unchanged, and anything
                // else, such as No or an empty label, becomes See Risk Treatment Plan.
                string issues_insert = GetIssusCell(inComp);
                worksheet["G" + rowIndex] = new Cell(issues_insert);
                worksheet["G" + rowIndex].Format = new CellFormat();
                worksheet["G" + rowIndex].Format.Alignment = new CellAlignment();
                worksheet["G" + rowIndex].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
                worksheet["G" + rowIndex].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                worksheet["G" + rowIndex].Format.Font = new Font();
                worksheet["G" + rowIndex].Format.Font.Name = "Calibri";
                worksheet["G" + rowIndex].Format.Font.Size = 11;

                // Only the risk-treatment note is coloured red. It is detected by comparing
                // against the same S112 lookup that GetIssusCell produced, and every other value,
                // empty included, gets black text.
                if (issues_insert == IL8NHelper._getstring(category, "S112", "See Risk Treatment Plan"))
                {
                    worksheet["G" + rowIndex].Format.Font.Color = new DataBarColor(Color.FromArgb(255, 255, 0, 0));
                }
                else
                    worksheet["G" + rowIndex].Format.Font.Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0));
            }
        }

        /// <summary>
        /// Turns a cell's text italic and not bold without disturbing other cells. The cell must
        /// already have a Format, or the clone call has nothing to copy; B48, C48 and D48 receive
        /// one from CreateGeneralCell.
        /// </summary>
        private static void LastCellFormat(Cell lastCell)
        {
            // Cloning first means a format shared with other cells is left untouched.
            CellFormat format = lastCell.Format.Clone();

            // The new Font sets only Bold and Italic, so the font name, size and colour of the
            // previous format are not carried over.
            format.Font = new Font()
            {
                Bold = false,
                Italic = true
            };

            lastCell.Format = format;
        }

        /// <summary>
        /// Maps a compliance label to a status format by exact comparison with fresh lookups. Yes
        /// and the compensating-controls label both get CellYesFormat, No gets CellNoFormat, and
        /// N/A gets CellNAFormat. Any other text, empty included, keeps the new unstyled format
        /// created first. A match returns the shared static instance itself, not a copy.
        /// </summary>
        private static CellFormat SetCellFormat(string inComp)
        {
            var style = new CellFormat();
            if (inComp == IL8NHelper._getstring(category, "S11", "Yes"))
            {
                style = CellYesFormat;
            }
            else if (inComp == IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet"))
            {
                style = CellYesFormat;
            }
            else if (inComp == IL8NHelper._getstring(category, "S12", "No"))
            {
                style = CellNoFormat;
            }
            else if (inComp == IL8NHelper._getstring(category, "S13", "N/A"))
            {
                style = CellNAFormat;
            }
            return style;
        }

        /// <summary>
        /// Yes is tested with Contains rather than equality, so any label whose text includes the
        /// Yes label counts as Yes. The compensating label and No are tested with equality.
        /// Example: N/A, Informational and an empty string all fall through to Informational.
        /// </summary>
        private static string GetApplicable(string applicable)
        {
            if (applicable.Contains(IL8NHelper._getstring(category, "S11", "Yes")) || applicable == IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet"))
                applicable = IL8NHelper._getstring(category, "S11", "Yes");
            else if (applicable == IL8NHelper._getstring(category, "S12", "No"))
                applicable = IL8NHelper._getstring(category, "S12", "No");
            else
                applicable = IL8NHelper._getstring(category, "S16", "Informational");

            return applicable;
        }

        /// <summary>
        /// Uses the same mapping as GetApplicable, but the fallback is N/A instead of
        /// Informational, so an empty label or Informational shows as N/A. The compensating label
        /// is displayed as Yes here, while GetIssusCell keeps it for the Issues column.
        /// </summary>
        private static string SetInCompliance(string applicable)
        {
            if (applicable.Contains(IL8NHelper._getstring(category, "S11", "Yes")) || applicable == IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet"))
            {
                applicable = IL8NHelper._getstring(category, "S11", "Yes");
            }
            else if (applicable == IL8NHelper._getstring(category, "S12", "No"))
            {
                applicable = IL8NHelper._getstring(category, "S12", "No");
            }
            else
            {
                applicable = IL8NHelper._getstring(category, "S13", "N/A");
            }


            return applicable;
        }

        /// <summary>
        /// Tests in order: a label containing Yes, or equal to Informational, returns empty; the
        /// compensating label is returned as is; N/A returns empty. Anything else returns See Risk
        /// Treatment Plan, which includes No and an empty label.
        /// </summary>
        private static string GetIssusCell(string criteria)
        {
            string issue = "";
            if (criteria.Contains(IL8NHelper._getstring(category, "S11", "Yes")) || criteria == IL8NHelper._getstring(category, "S16", "Informational"))
                return issue;
            else
            {
                if (criteria == IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet"))
                    issue = IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet");
                else if (criteria == IL8NHelper._getstring(category, "S13", "N/A"))
                    issue = "";
                else
                    issue = IL8NHelper._getstring(category, "S112", "See Risk Treatment Plan");
                return issue;
            }
        }

        /// <summary>
        /// The compensating lookup runs on every call, before the survey result is examined. Only a
        /// failed check with a recorded compensating control returns the compensating label. Truth
        /// table for survey result and lookup: true with either lookup gives Yes, false with true
        /// gives the compensating label, and false with false gives No.
        /// </summary>
        private static string CheckWithCompensating(GDPRSurveyHelper helper, bool surveyCheck, string id)
        {
            bool ccwCheck = helper.checkCCW(id);
            if (!surveyCheck & ccwCheck)
            {
                return IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet");
            }
            else
                return SetCompString(surveyCheck);
        }

        /// <summary>
        /// Same decision as CheckWithCompensating, but the compensating lookup is
        /// privacyPolicyCheck1, which is called on every invocation.
        /// </summary>
        private static string CheckWithCompensatingPolicy1(GDPRSurveyHelper helper, bool surveyCheck, string id)
        {
            bool ccwCheck = helper.privacyPolicyCheck1(id);
            if (!surveyCheck & ccwCheck)
            {
                return IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet");
            }
            else
                return SetCompString(surveyCheck);
        }

        /// <summary>
        /// Same decision as CheckWithCompensating, but the compensating lookup is
        /// privacyPolicyCheck2, which is called on every invocation.
        /// </summary>
        private static string CheckWithCompensatingPolicy2(GDPRSurveyHelper helper, bool surveyCheck, string id)
        {
            bool ccwCheck = helper.privacyPolicyCheck2(id);
            if (!surveyCheck & ccwCheck)
            {
                return IL8NHelper._getstring(category, "S113", "See Compensating Controls Worksheet");
            }
            else
                return SetCompString(surveyCheck);
        }

        /// <summary>
        /// Turns a boolean into the localized Yes or No label, which the mapping helpers later
        /// recognise by string comparison.
        /// </summary>
        private static string SetCompString(bool complianceCheck)
        {
            string surveyCheckString = "";
            if (complianceCheck)
                surveyCheckString = IL8NHelper._getstring(category, "S11", "Yes");
            else
                surveyCheckString = IL8NHelper._getstring(category, "S12", "No");
            return surveyCheckString;
        }

        /// <summary>
        /// Rebuilds all eight static formats as new objects on every call, so cells created from an
        /// earlier call keep their old instances. The centered header and bold sub-header start as
        /// clones and then receive new Alignment and Font objects. Those replacements do not reach
        /// the formats they were cloned from.
        /// </summary>
        public static void SetStyles()
        {
            ColumnHeaderFormat = new CellFormat();
            ColumnHeaderFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Bottom
            };

            // Solid black fill for the column header row, with white bold 11-point Calibri text.
            // ApplyFill is set so the fill is applied.
            ColumnHeaderFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 0, 0, 0)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 0, 0, 0)
                    }
                }
            };

            ColumnHeaderFormat.Font = new Font()
            {
                Size = 11,
                Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)),
                Name = "Calibri",
                Bold = true
            };
            ColumnHeaderFormat.ApplyFill = true;


            // The centered copy differs only in its horizontal alignment. Because it gets a new
            // CellAlignment, the left-aligned original keeps its own alignment.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
            ColumnHeaderCenterFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom
            };


            // Section rows use a light grey fill with 14-point regular black text, centered. It is
            // used for the chapter number and for the empty cells of the band.
            ColumnSubHeaderFormat = new CellFormat();
            ColumnSubHeaderFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom
            };


            ColumnSubHeaderFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 217, 217, 217)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 217, 217, 217)
                    }
                }
            };

            ColumnSubHeaderFormat.Font = new Font()
            {
                Size = 14,
                Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            ColumnSubHeaderFormat.ApplyFill = true;


            // Bold variant used for the section title in column C. It is left aligned so long
            // titles start at the cell edge.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();

            ColumnSubHeaderBoldFormat.Font = new Font()
            {
                Size = 14,
                Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = true
            };

            ColumnSubHeaderBoldFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Bottom
            };

            // Green fill with dark green text. SetCellFormat uses it for Yes and for the
            // compensating-controls label.
            CellYesFormat = new CellFormat();
            CellYesFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                WrapText = true
            };


            CellYesFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 198, 239, 206)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 198, 239, 206)
                    }
                }
            };

            CellYesFormat.Font = new Font()
            {
                Size = 11,
                Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellYesFormat.ApplyFill = true;


            // Pink fill with dark red text, used for No.
            CellNoFormat = new CellFormat();
            CellNoFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                WrapText = true
            };


            CellNoFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 255, 199, 206)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 255, 199, 206)
                    }
                }
            };

            CellNoFormat.Font = new Font()
            {
                Size = 11,
                Color = new DataBarColor(Color.FromArgb(255, 156, 0, 6)),
                Name = "Calibri",
                Bold = false
            };
            CellNoFormat.ApplyFill = true;

            // Very light grey fill with black text, used for N/A.
            CellNAFormat = new CellFormat();
            CellNAFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                WrapText = true
            };


            CellNAFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 242, 242, 242)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 242, 242, 242)
                    }
                }
            };

            CellNAFormat.Font = new Font()
            {
                Size = 11,
                Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellNAFormat.ApplyFill = true;

            // Same green fill as CellYesFormat but with black text.
            CellCCWFormat = new CellFormat();
            CellCCWFormat.Alignment = new CellAlignment()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                WrapText = true
            };


            CellCCWFormat.Fill = new Fill()
            {
                Pattern = new PatternFill()
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Color = Color.FromArgb(255, 198, 239, 206)
                    },
                    BackgroundColor = new BackgroundColor()
                    {
                        Color = Color.FromArgb(255, 198, 239, 206)
                    }
                }
            };

            CellCCWFormat.Font = new Font()
            {
                Size = 11,
                Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellCCWFormat.ApplyFill = true;
        }
        #endregion Helper Methods

        /// <summary>
        /// Reassigned from the arguments on every GenerateAssessmentDocument call, so they hold the
        /// scan lists of the latest call.
        /// </summary>
        private static List<OpenVas7Scan> _internalScanList = new List<OpenVas7Scan>();
        private static List<OpenVas7Scan> _externalScansList = new List<OpenVas7Scan>();
    }
}
