/*
 * Builds an ISO 27001:2013 auditor checklist as a one-sheet spreadsheet. Each Annex A control gets
 * a row showing whether it applies, whether it is in compliance, where to find references, and a
 * pointer to a follow-up document. GenerateAssessmentDocument first calls SetStyles to build the
 * static cell formats. It then writes the title, run date and column headers, and calls fourteen
 * section writers in a fixed order; each writer fills hard-coded row numbers through AddRow and
 * AddGroupRow. AddRow checks issue types through HasIssue and caches the result for each type in a
 * variables object shared by one run. getSumOfIssue replays the same writers into a scratch
 * worksheet and reports whether any row points to the risk treatment plan.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Autofac;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Color = System.Drawing.Color;
using Column = Independentsoft.Office.Spreadsheet.Column;
using Font = Independentsoft.Office.Spreadsheet.Font;
using static global::NetworkAssessment.Issue;
using static NetworkAssessment.Reports.UKGDPR.ISOAuditorChecklist;
using System.Security.Policy;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Reports.UKGDPR
{
    /// <summary>
    /// Every member is static, so the class is used without instances. The format fields and
    /// _reportStyle keep their values between calls, and the next run overwrites them.
    /// </summary>
    public class ISOAuditorChecklist
    {
        /// <summary>
        /// Category key passed with every IL8NHelper._getstring lookup in this class. getSumOfIssue
        /// assigns it the same value again before it uses it.
        /// </summary>
        private static String category = "UKGDPRISOAuditorChecklist";
        /// <summary>
        /// GenerateAssessmentDocument stores the caller's scan lists here, but the row checks in
        /// AddRow read the scans from the variables object.
        /// </summary>
        private static List<OpenVas7Scan> _internalScanList = new List<OpenVas7Scan>();
        private static List<OpenVas7Scan> _externalScansList = new List<OpenVas7Scan>();
        /// <summary>
        /// GenerateAssessmentDocument sets this from data.reportStyle. getSumOfIssue copies it into
        /// its variables without assigning it, so there it holds whatever the last generation
        /// stored, or null if no generation has run in the process.
        /// </summary>
        private static global::NetworkAssessment.style.IReportStyle _reportStyle;
        /// <summary>
        /// The header, sub-header and status formats are created by SetStyles and stay null until
        /// it runs. Cells get references to these shared instances, not copies.
        /// </summary>
        private static CellFormat ColumnHeaderFormat;
        private static CellFormat ColumnSubHeaderFormat;
        private static CellFormat ColumnHeaderCenterFormat;
        private static CellFormat ColumnSubHeaderBoldFormat;
        /// <summary>
        /// Fill formats for column D: CellYesFormat marks a compliant row, CellNoFormat a
        /// non-compliant one, and CellNAFormat the hand-built row 121.
        /// </summary>
        private static CellFormat CellYesFormat;
        private static CellFormat CellNoFormat;
        private static CellFormat CellNAFormat;
        private static CellFormat CellCCWFormat;

        //Note: this document is so complicated, we're just going to manually generate.
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, global::NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<NetworkAssessment.Survey.Model.Survey> survey, 
            List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            // The MemoryStream starts empty and grows as the workbook saves into it. If
            // GenerateAssessmentDocument logs an exception before the save, ToArray returns an
            // empty array.
            MemoryStream outStream = new MemoryStream();
            // survey goes before securityData here, which matches the callee's parameter order
            // even though this method declares them the other way round.
            GenerateAssessmentDocument(theme, reportStyle, data, survey, securityData, outStream, internalScanList, externalScansList, savedServices);

            return outStream.ToArray();
        }
        /// <summary>
        /// Writes the checklist workbook to outStream. Any exception is caught and only its message
        /// is logged, so the caller learns of a failure only from missing output.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, global::NetworkAssessment.style.IReportStyle reportStyle, AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> survey, SecurityAssessment securityData, 
            Stream outStream, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // The style used for the rest of the run comes from data, not from the reportStyle
            // parameter. The parameter is read only for the date format and the page setup, and
            // the next two lines change the object held by data.
            _reportStyle = data.reportStyle;
            try
            {
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Must come before any section writer, because those writers assign the static
                // formats to cells and the formats are null until built.
                SetStyles();
                OfficeWordAPIUtil api = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // The workbook holds one sheet, named Checklist, which is added to the workbook
                // only after every cell is written.
                Workbook workBook = new Workbook();
                Worksheet worksheet = new Worksheet("Checklist");
                // These lists are kept in the static fields; the issue checks receive the same
                // lists through the variables object built below.
                _internalScanList = internalScanList;
                _externalScansList = externalScansList;
                worksheet.DefaultRowHeight = 15;

                // A new 24-point bold Calibri font and a new CellFormat are made for the title
                // cell only, so no other cell shares them.
                Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
                font.Size = 24;
                font.Name = "Calibri";
                font.Bold = true;

                worksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S338", "ISO 27001-2013 Auditor Checklist"));
                worksheet["A1"].Format = new CellFormat();
                worksheet["A1"].Format.Font = font;

                // The report's own date pattern is extended with a 12-hour time and AM/PM
                // designator. DateTime.ToString formats it with the current thread culture.
                worksheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

                // Column widths are set one column at a time, with 1-based FirstColumn and
                // LastColumn. Row 4 holds the headers, and their order (Control, Description,
                // Applicable, In Compliance, References, Issues) matches the order AddRow fills
                // columns A to F.
                worksheet.Columns.Add(new Column() { FirstColumn = 1, LastColumn = 1, Width = 13 });
                worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S1", "Control")) { Format = ColumnHeaderCenterFormat };

                worksheet.Columns.Add(new Column() { FirstColumn = 2, LastColumn = 2, Width = 50 });
                worksheet["B4"] = new Cell(IL8NHelper._getstring(category, "S2", "Description")) { Format = ColumnHeaderFormat };

                worksheet.Columns.Add(new Column() { FirstColumn = 3, LastColumn = 3, Width = 11 });
                worksheet["C4"] = new Cell(IL8NHelper._getstring(category, "S3", "Applicable")) { Format = ColumnHeaderFormat };

                worksheet.Columns.Add(new Column() { FirstColumn = 4, LastColumn = 4, Width = 15 });
                worksheet["D4"] = new Cell(IL8NHelper._getstring(category, "S4", "In Compliance")) { Format = ColumnHeaderCenterFormat };

                worksheet.Columns.Add(new Column() { FirstColumn = 5, LastColumn = 5, Width = 45 });
                worksheet["E4"] = new Cell(IL8NHelper._getstring(category, "S5", "References")) { Format = ColumnHeaderCenterFormat };

                worksheet.Columns.Add(new Column() { FirstColumn = 6, LastColumn = 6, Width = 43 });
                worksheet["F4"] = new Cell(IL8NHelper._getstring(category, "S6", "Issues")) { Format = ColumnHeaderFormat };

                // One instance serves a whole run. Its IssueCache is shared by all fourteen
                // section writers, so each issue type is checked at most once per report even when
                // several controls list it.
                ISOAuditorChecklistVariables vars = new ISOAuditorChecklistVariables()
                {
                    AD = data,
                    SA = securityData,
                    Surveys = survey,
                    ReportStyle = _reportStyle,
                    SavedServices = savedServices,
                    InternalScans = internalScanList,
                    ExternalScans = externalScansList,
                };

                // The writers run in this order and their row numbers follow on without gaps: 5–8,
                // 9–18, 19–28, 29–42, 43–61, 62–65, 66–83, 84–105, 106–115, 116–121, 122, 123–124,
                // 125–128 and 129–139. Adding a row means renumbering every later writer and the
                // scan range in getSumOfIssue.
                DisplayInformation(worksheet, vars);
                DisplayOrganization(worksheet, vars);
                DisplayHumanRes(worksheet, vars);
                DisplayAssetManagement(worksheet, vars);
                DisplayAccessControl(worksheet, vars);
                DisplayCryptography(worksheet, vars);
                DisplayPhysicalEnvironmental(worksheet, vars);
                DisplayOperationsSec(worksheet, vars);
                DisplayCommunicationsSec(worksheet, vars);
                DisplaySystemAcquisition(worksheet, vars);
                DisplaySuppliersRelationships(worksheet, vars);
                DisplayInformationSecurityIncident(worksheet, vars);
                DisplayInformationSecurityAspects(worksheet, vars);
                DisplayCompliance(worksheet, vars);


                // These inserts run only after all sections are written, so the writers' fixed row
                // numbers do not count them. The intro text below is written after the inserts.
                worksheet.Rows.Insert(3, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(4, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(5, new Independentsoft.Office.Spreadsheet.Row());
                worksheet.Rows.Insert(6, new Independentsoft.Office.Spreadsheet.Row());

                // Each intro line gets its own left-aligned, vertically centred format with no
                // fill, unlike the shared header formats.
                worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S446", "The ISO 27001 Auditor Checklist gives you a high-level overview of how well the organisation complies with ISO 27001:2013.")) { Format = new CellFormat() { Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center } } };
                worksheet["A5"] = new Cell(IL8NHelper._getstring(category, "S447", "The checklist details specific compliance items, their status, and helpful references.")) { Format = new CellFormat() { Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center } } };
                worksheet["A6"] = new Cell(IL8NHelper._getstring(category, "S448", "Use the checklist to quickly identify potential issues to be re-mediated in order to achieve compliance.")) { Format = new CellFormat() { Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center } } };

                // The sheet joins the workbook only once all of its content, intro lines included,
                // is in place.
                workBook.Sheets.Add(worksheet);

                // Page setup goes to a shared helper. It receives the reportStyle parameter, not
                // _reportStyle, and the workbook by reference.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workBook, true);

                // Saving is the last step. If anything above throws, control jumps to the catch
                // and nothing is written to outStream.
                workBook.Save(outStream);
            }
            catch (Exception e)
            {
                // Only the message is logged and the exception is not rethrown, so a failure looks
                // like a normal return with no workbook in the stream.
                ReportLogger.Log(e.Message);
            }
        }
        /// <summary>
        /// Writes section A.5 on rows 5–8: a grey band on row 5, the A.5.1 group on row 6 and two
        /// controls on rows 7–8. Every section writer opens with the same band pattern: control
        /// code in A, bold title in B, and empty cells in C–F so the grey fill spans all six
        /// columns.
        /// </summary>
        private static void DisplayInformation(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A5"] = new Cell(IL8NHelper._getstring(category, "S9", "A.5")) { Format = ColumnSubHeaderFormat };
            worksheet["B5"] = new Cell(IL8NHelper._getstring(category, "S144", "Information security policies")) { Format = ColumnSubHeaderBoldFormat };
            // These empty-text cells exist only to carry the sub-header fill. Without them the
            // band would stop at column B.
            worksheet["C5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F5"] = new Cell("") { Format = ColumnSubHeaderFormat };
            // Group rows write columns A, B and F only. C to E stay unset, so no status or
            // reference appears for a group.
            AddGroupRow(worksheet, 6, IL8NHelper._getstring(category, "S10", "A.5.1"), IL8NHelper._getstring(category, "S145", "Management direction for information security"));
            // With a null issue list, AddRow skips all checks, so this control always shows Yes in
            // column D and nothing in column F.
            AddRow(worksheet, 7, IL8NHelper._getstring(category, "S11", "A.5.1.1"), IL8NHelper._getstring(category, "S146", "Policies for information security"), true, IL8NHelper._getstring(category, "S279", "Information Security Policies and Procedures"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 8, IL8NHelper._getstring(category, "S12", "A.5.1.2"), IL8NHelper._getstring(category, "S147", "Review of the policies for information security"), true, IL8NHelper._getstring(category, "S280", "Information Security Policies and Procedures - Review; ISO 27001 Compliance Questionnaire - Information Security Policy; Evidence of Compliance - Information Security Policies"), new ISO27001IssueDetailType[1], isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.6 on rows 9–18 with two groups. Each control on rows 13–18 is tied to a
        /// single issue type, so its status depends on that one check; rows 11–12 pass null and
        /// always read Yes.
        /// </summary>
        private static void DisplayOrganization(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A9"] = new Cell(IL8NHelper._getstring(category, "S13", "A.6")) { Format = ColumnSubHeaderFormat };
            worksheet["B9"] = new Cell(IL8NHelper._getstring(category, "S148", "Organization of information security")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C9"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D9"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E9"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F9"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 10, IL8NHelper._getstring(category, "S14", "A.6.1"), IL8NHelper._getstring(category, "S149", "Internal organization"));
            AddRow(worksheet, 11, IL8NHelper._getstring(category, "S15", "A.6.1.1"), IL8NHelper._getstring(category, "S150", "Information security roles and responsibilities"), true, IL8NHelper._getstring(category, "S281", "Information Security Policies and Procedures - Security Roles and Responsibilities"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 12, IL8NHelper._getstring(category, "S16", "A.6.1.2"), IL8NHelper._getstring(category, "S151", "Segregation of duties"), true, IL8NHelper._getstring(category, "S281", "Information Security Policies and Procedures - Security Roles and Responsibilities"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 13, IL8NHelper._getstring(category, "S17", "A.6.1.3"), IL8NHelper._getstring(category, "S152", "Contact with authorities"), true, IL8NHelper._getstring(category, "S282", "Information Security Policies and Procedures - Contact with Authorities; ISO 27001 Compliance Questionnaire - Contact with authorities; Evidence of Compliance - Organisation of Information Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001ContacrAuthorities }, isoAuditorChecklistVariables);
            AddRow(worksheet, 14, IL8NHelper._getstring(category, "S18", "A.6.1.4"), IL8NHelper._getstring(category, "S153", "Contact with special interest groups"), true, IL8NHelper._getstring(category, "S283", "Information Security Policies and Procedures - Contact with special interest groups; ISO 27001 Compliance Questionnaire - Contact with special interest groups; Evidence of Compliance - Organisation of Information Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001SpecialInterestGroups }, isoAuditorChecklistVariables);
            AddRow(worksheet, 15, IL8NHelper._getstring(category, "S19", "A.6.1.5"), IL8NHelper._getstring(category, "S154", "Information security in project management"), true, IL8NHelper._getstring(category, "S284", "Information Security Policies and Procedures - Information security in project management; ISO 27001 Compliance Questionnaire - Information security in project management; Evidence of Compliance - Organisation of Information Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001ProjectManagement }, isoAuditorChecklistVariables);
            // The A.6.2 group on row 16 splits the section; the rows after it continue the
            // numbering with no gap.
            AddGroupRow(worksheet, 16, IL8NHelper._getstring(category, "S20", "A.6.2"), IL8NHelper._getstring(category, "S155", "Mobile devices and teleworking"));
            AddRow(worksheet, 17, IL8NHelper._getstring(category, "S21", "A.6.2.1"), IL8NHelper._getstring(category, "S156", "Mobile device policy"), true, IL8NHelper._getstring(category, "S285", "Information Security Policies and Procedures - Mobile Device Policy; ISO 27001 Compliance Questionnaire - Mobile Device and Teleworking; Evidence of Compliance - Organisation of Information Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001MDM }, isoAuditorChecklistVariables);
            AddRow(worksheet, 18, IL8NHelper._getstring(category, "S22", "A.6.2.2"), IL8NHelper._getstring(category, "S157", "Teleworking"), true, IL8NHelper._getstring(category, "S286", "Information Security Policies and Procedures - Teleworking; ISO 27001 Compliance Questionnaire - Mobile Device and Teleworking; Evidence of Compliance - Organisation of Information Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001Teleworking }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.7 on rows 19–28 in three groups, at rows 20, 23 and 27. Screening and
        /// terms of employment each depend on one issue type, and rows 24 and 26 pass null.
        /// </summary>
        private static void DisplayHumanRes(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A19"] = new Cell(IL8NHelper._getstring(category, "S23", "A.7")) { Format = ColumnSubHeaderFormat };
            worksheet["B19"] = new Cell(IL8NHelper._getstring(category, "S158", "Human resource security")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C19"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D19"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E19"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F19"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 20, IL8NHelper._getstring(category, "S24", "7.1"), IL8NHelper._getstring(category, "S159", "Prior to employment"));
            AddRow(worksheet, 21, IL8NHelper._getstring(category, "S25", "7.1.1"), IL8NHelper._getstring(category, "S160", "Screening"), true, IL8NHelper._getstring(category, "S287", "Information Security Policies and Procedures - Human Resource Security; ISO 27001 Compliance Questionnaire - Human Resource Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001BackgroundCheck }, isoAuditorChecklistVariables);
            AddRow(worksheet, 22, IL8NHelper._getstring(category, "S26", "7.1.2"), IL8NHelper._getstring(category, "S161", "Terms and conditions of employment"), true, IL8NHelper._getstring(category, "S287", "Information Security Policies and Procedures - Human Resource Security; ISO 27001 Compliance Questionnaire - Human Resource Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001InadequateTerm }, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 23, IL8NHelper._getstring(category, "S27", "7.2"), IL8NHelper._getstring(category, "S162", "During employment"));
            AddRow(worksheet, 24, IL8NHelper._getstring(category, "S28", "7.2.1"), IL8NHelper._getstring(category, "S163", "Management responsibilities"), true, IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), null, isoAuditorChecklistVariables);
            // Awareness training is the only control in the "during employment" group whose status
            // comes from an issue check.
            AddRow(worksheet, 25, IL8NHelper._getstring(category, "S29", "7.2.2"), IL8NHelper._getstring(category, "S164", "Information security awareness, education, and training"), true, IL8NHelper._getstring(category, "S289", "Information Security Policies and Procedures - Information Security Awareness and Training; ISO 27001 Compliance Questionnaire - Information Security Awareness and Training"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackSecurityTranining }, isoAuditorChecklistVariables);
            AddRow(worksheet, 26, IL8NHelper._getstring(category, "S30", "7.2.3"), IL8NHelper._getstring(category, "S165", "Disciplinary process"), true, IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 27, IL8NHelper._getstring(category, "S31", "7.3"), IL8NHelper._getstring(category, "S166", "Termination and change of employment"));
            // Termination responsibilities shares its reference text with the null rows but is
            // still checked against the off-boarding issue.
            AddRow(worksheet, 28, IL8NHelper._getstring(category, "S32", "7.3.1"), IL8NHelper._getstring(category, "S167", "Termination or change of employment responsibilities"), true, IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackOffBoarding }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.8 on rows 29–42 in three groups, at rows 30, 35 and 39. Asset inventory
        /// and ownership each depend on their own issue type.
        /// </summary>
        private static void DisplayAssetManagement(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A29"] = new Cell(IL8NHelper._getstring(category, "S33", "A.8")) { Format = ColumnSubHeaderFormat };
            worksheet["B29"] = new Cell(IL8NHelper._getstring(category, "S168", "Asset management")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C29"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D29"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E29"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F29"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 30, IL8NHelper._getstring(category, "S34", "8.1"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"));
            AddRow(worksheet, 31, IL8NHelper._getstring(category, "S35", "8.1.1"), IL8NHelper._getstring(category, "S170", "Inventory of assets"), true, IL8NHelper._getstring(category, "S290", "Asset Inventory Worksheet"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001UnauthorizedAsset }, isoAuditorChecklistVariables);
            AddRow(worksheet, 32, IL8NHelper._getstring(category, "S36", "8.1.2"), IL8NHelper._getstring(category, "S171", "Ownership of assets"), true, IL8NHelper._getstring(category, "S290", "Asset Inventory Worksheet"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001UnownedAsset }, isoAuditorChecklistVariables);
            AddRow(worksheet, 33, IL8NHelper._getstring(category, "S37", "8.1.3"), IL8NHelper._getstring(category, "S172", "Acceptable use of assets"), true, IL8NHelper._getstring(category, "S291", "Information Security Policies and Procedures - Asset Management"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 34, IL8NHelper._getstring(category, "S38", "8.1.4"), IL8NHelper._getstring(category, "S173", "Return of assets"), true, IL8NHelper._getstring(category, "S292", "Information Security Policies and Procedures - Asset Management; ISO 27001 Compliance Questionnaire - Employee Termination"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 35, IL8NHelper._getstring(category, "S39", "8.2"), IL8NHelper._getstring(category, "S174", "Information classification"));
            AddRow(worksheet, 36, IL8NHelper._getstring(category, "S40", "8.2.1"), IL8NHelper._getstring(category, "S175", "Classification of information"), true, IL8NHelper._getstring(category, "S294", "Information Security Policies and Procedures - Information Classification and Labelling"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 37, IL8NHelper._getstring(category, "S41", "8.2.2"), IL8NHelper._getstring(category, "S176", "Labelling of information"), true, IL8NHelper._getstring(category, "S293", "Information Security Policies and Procedures - Information Classification and Labelling;  ISO 27001 Compliance Questionnaire - Information Classification and Labelling"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackLabelingProcess }, isoAuditorChecklistVariables);
            AddRow(worksheet, 38, IL8NHelper._getstring(category, "S42", "8.2.3"), IL8NHelper._getstring(category, "S177", "Handling of assets"), true, IL8NHelper._getstring(category, "S294", "Information Security Policies and Procedures - Information Classification and Labelling"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 39, IL8NHelper._getstring(category, "S43", "8.3"), IL8NHelper._getstring(category, "S178", "Media handling"));
            // Media handling and disposal both list the walkthrough issue. The first row checks it
            // and the second reads the cached result, so both rows always show the same status.
            AddRow(worksheet, 40, IL8NHelper._getstring(category, "S44", "8.3.1"), IL8NHelper._getstring(category, "S179", "Media handling"), true, IL8NHelper._getstring(category, "S295", "Information Security Policies and Procedures - Management of removable media; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            AddRow(worksheet, 41, IL8NHelper._getstring(category, "S45", "8.3.2"), IL8NHelper._getstring(category, "S180", "Disposal of media"), true, IL8NHelper._getstring(category, "S295", "Information Security Policies and Procedures - Management of removable media; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            // Physical media transfer uses a separate issue type, so its status can differ from
            // the two rows above.
            AddRow(worksheet, 42, IL8NHelper._getstring(category, "S46", "8.3.3"), IL8NHelper._getstring(category, "S181", "Physical media transfer"), true, IL8NHelper._getstring(category, "S296", "Information Security Policies and Procedures - Management of removable media; ISO 27001 Compliance Questionnaire - Media Handling"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackBestPractices }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.9 on rows 43–61 in four groups, at rows 44, 47, 54 and 56. It is the
        /// largest section, and several controls share issue lists declared inline.
        /// </summary>
        private static void DisplayAccessControl(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A43"] = new Cell(IL8NHelper._getstring(category, "S47", "A.9")) { Format = ColumnSubHeaderFormat };
            worksheet["B43"] = new Cell(IL8NHelper._getstring(category, "S182", "Access control")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C43"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D43"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E43"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F43"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 44, IL8NHelper._getstring(category, "S47", "9.1"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"));
            AddRow(worksheet, 45, IL8NHelper._getstring(category, "S49", "9.1.1"), IL8NHelper._getstring(category, "S184", "Access control policy"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 46, IL8NHelper._getstring(category, "S50", "9.1.2"), IL8NHelper._getstring(category, "S185", "Access to networks and network services"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 47, IL8NHelper._getstring(category, "S51", "9.2"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"));
            // User registration depends on one issue about provisioning and de-provisioning
            // procedures; user access provisioning on the next row passes null.
            AddRow(worksheet, 48, IL8NHelper._getstring(category, "S52", "9.2.1"), IL8NHelper._getstring(category, "S187", "User registration and de-registration"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001MissingProvisionDeprovisionProcedure }, isoAuditorChecklistVariables);
            AddRow(worksheet, 49, IL8NHelper._getstring(category, "S53", "9.2.2"), IL8NHelper._getstring(category, "S188", "User access provisioning"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), null, isoAuditorChecklistVariables);
            // Six account-related issue types are shared by controls 9.2.3 and 9.2.4. Either row
            // shows No if any one of the six is a non-compliance. For example, if only the
            // generic-accounts check stays reported on both calls, both rows read No and point to
            // the risk treatment plan. The second row is built entirely from the cache.
            ISO27001IssueDetailType[] userAccessIssues = new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001PotentialGenericAccounts, ISO27001IssueDetailType.ISO27001PotentialFormerVendorWithEnabledAccount, 
                ISO27001IssueDetailType.ISO27001PotentialFormerEmployeeWithEnabledAccount, ISO27001IssueDetailType.ISO27001FormerVendorWithEnabledAccount, ISO27001IssueDetailType.ISO27001FormerEmployeeWithEnabledAccount, ISO27001IssueDetailType.ISO27001VendorNotInUse };
            AddRow(worksheet, 50, IL8NHelper._getstring(category, "S54", "9.2.3"), IL8NHelper._getstring(category, "S189", "Management of privileged access rights"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), userAccessIssues, isoAuditorChecklistVariables);
            AddRow(worksheet, 51, IL8NHelper._getstring(category, "S55", "9.2.4"), IL8NHelper._getstring(category, "S190", "Management of secret authentication information of users"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), userAccessIssues, isoAuditorChecklistVariables);
            // Review of user access rights depends only on the unauthorized-user issue. The next
            // row lists that issue again and so reuses its cached result.
            AddRow(worksheet, 52, IL8NHelper._getstring(category, "S56", "9.2.5"), IL8NHelper._getstring(category, "S191", "Review of user access rights"), true, IL8NHelper._getstring(category, "S298", "Information Security Policies and Procedures - Access control policy; User Access Rights Review Worksheet; Evidence of Compliance - User Access Management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001UnauthorizedUser }, isoAuditorChecklistVariables);
            // The reference cell is built from two localized pieces joined with no separator, so
            // the second piece carries its own leading "; ".
            AddRow(worksheet, 53, IL8NHelper._getstring(category, "S57", "9.2.6"), IL8NHelper._getstring(category, "S192", "Removal or adjustment of access rights"), true, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy") + IL8NHelper._getstring(category, "S450", "; Evidence of Compliance - User Access"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001PotentialTerminatedUsers, ISO27001IssueDetailType.ISO27001UnauthorizedUser }, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 54, IL8NHelper._getstring(category, "S58", "9.3"), IL8NHelper._getstring(category, "S193", "User responsibilities"));
            AddRow(worksheet, 55, IL8NHelper._getstring(category, "S59", "9.3.1"), IL8NHelper._getstring(category, "S194", "Use of secret authentication information"), true, IL8NHelper._getstring(category, "S299", "Information Security Policies and Procedures - User responsibilities"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 56, IL8NHelper._getstring(category, "S60", "9.4"), IL8NHelper._getstring(category, "S195", "System and application access control"));
            // Information access restrictions reuses the generic-accounts type already checked for
            // 9.2.3, so its status comes straight from the cache.
            AddRow(worksheet, 57, IL8NHelper._getstring(category, "S61", "9.4.1 "), IL8NHelper._getstring(category, "S196", "Information access restrictions"), true, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001PotentialGenericAccounts }, isoAuditorChecklistVariables);
            AddRow(worksheet, 58, IL8NHelper._getstring(category, "S62", "9.4.2"), IL8NHelper._getstring(category, "S197", "Secure log-on procedures"), true, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), null, isoAuditorChecklistVariables);
            // Five password-policy issue types are shared by 9.4.3 and 9.4.4, so those two rows
            // always match. One still-reported type is enough to mark both rows No.
            ISO27001IssueDetailType[] passwordPolicyIssues = new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001PasswordChangePolicy, ISO27001IssueDetailType.ISO27001PasswordExpiration,
                ISO27001IssueDetailType.ISO27001PasswordLockout, ISO27001IssueDetailType.ISO27001PasswordLockoutDuration, ISO27001IssueDetailType.ISO27001PasswordRepeatPolicy };
            AddRow(worksheet, 59, IL8NHelper._getstring(category, "S63", "9.4.3"), IL8NHelper._getstring(category, "S198", "Password management system"), true, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), passwordPolicyIssues, isoAuditorChecklistVariables);
            AddRow(worksheet, 60, IL8NHelper._getstring(category, "S64", "9.4.4"), IL8NHelper._getstring(category, "S199", "Use of privileged utility programs"), true, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), passwordPolicyIssues, isoAuditorChecklistVariables);
            // Access control to source code depends on its own issue type and is not linked to the
            // password checks above.
            AddRow(worksheet, 61, IL8NHelper._getstring(category, "S65", "9.4.5"), IL8NHelper._getstring(category, "S200", "Access control to program source code"), true, IL8NHelper._getstring(category, "S301", "Information Security Policies and Procedures - Access Control Policy; ISO 27001 Compliance Questionnaire - Access control to program source; Evidence of Compliance - User access management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackBestPracticesSourceCode }, isoAuditorChecklistVariables);
        }

        /// <summary>
        /// Writes section A.10 on rows 62–65. Both cryptography controls list the same single
        /// issue, so the second row reuses the first row's cached result and the two always agree.
        /// </summary>
        private static void DisplayCryptography(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A62"] = new Cell(IL8NHelper._getstring(category, "S66", "A.10")) { Format = ColumnSubHeaderFormat };
            worksheet["B62"] = new Cell(IL8NHelper._getstring(category, "S201", "Cryptography")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C62"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D62"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E62"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F62"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 63, IL8NHelper._getstring(category, "S67", "10.1"), IL8NHelper._getstring(category, "S202", "Cryptographic controls"));
            AddRow(worksheet, 64, IL8NHelper._getstring(category, "S68", "10.1.1"), IL8NHelper._getstring(category, "S203", "Policy on the use of cryptographic controls"), true, IL8NHelper._getstring(category, "S302", "Information Security Policies and Procedures - Cryptography; ISO 27001 Compliance Questionnaire - Cryptography; Evidence of Compliance - Cryptography"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001Cryptographic }, isoAuditorChecklistVariables);
            AddRow(worksheet, 65, IL8NHelper._getstring(category, "S69", "10.1.2"), IL8NHelper._getstring(category, "S204", "Key management"), true, IL8NHelper._getstring(category, "S302", "Information Security Policies and Procedures - Cryptography; ISO 27001 Compliance Questionnaire - Cryptography; Evidence of Compliance - Cryptography"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001Cryptographic }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.11 on rows 66–83. The walkthrough issue was already checked for rows
        /// 40–41, so every row here that lists it reads the cached result and shows the same status
        /// as those rows.
        /// </summary>
        private static void DisplayPhysicalEnvironmental(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A66"] = new Cell(IL8NHelper._getstring(category, "S70", "A.11")) { Format = ColumnSubHeaderFormat };
            worksheet["B66"] = new Cell(IL8NHelper._getstring(category, "S205", "Physical and environmental security")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C66"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D66"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E66"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F66"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 67, IL8NHelper._getstring(category, "S71", "11.1"), IL8NHelper._getstring(category, "S206", "Secure areas"));
            AddRow(worksheet, 68, IL8NHelper._getstring(category, "S72", "11.1.1"), IL8NHelper._getstring(category, "S207", "Physical security perimeter"), true, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            AddRow(worksheet, 69, IL8NHelper._getstring(category, "S73", "11.1.2"), IL8NHelper._getstring(category, "S208", "Physical entry controls"), true, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            AddRow(worksheet, 70, IL8NHelper._getstring(category, "S74", "11.1.3"), IL8NHelper._getstring(category, "S209", "Securing offices, rooms and facilities"), true, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            // The controls here and on the other null-issue rows of this section always show Yes,
            // because no check is run for them.
            AddRow(worksheet, 71, IL8NHelper._getstring(category, "S75", "11.1.4"), IL8NHelper._getstring(category, "S210", "Protection against external and environmental threats"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 72, IL8NHelper._getstring(category, "S76", "11.1.5"), IL8NHelper._getstring(category, "S211", "Working in secure areas"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 73, IL8NHelper._getstring(category, "S77", "11.1.6"), IL8NHelper._getstring(category, "S212", "Delivery and loading areas"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 74, IL8NHelper._getstring(category, "S78", "11.2 "), IL8NHelper._getstring(category, "S213", "Equipment"));
            AddRow(worksheet, 75, IL8NHelper._getstring(category, "S79", "11.2.1"), IL8NHelper._getstring(category, "S214", "Equipment siting and protection"), true, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            AddRow(worksheet, 76, IL8NHelper._getstring(category, "S80", "11.2.2"), IL8NHelper._getstring(category, "S215", "Supporting utilities"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 77, IL8NHelper._getstring(category, "S81", "11.2.3"), IL8NHelper._getstring(category, "S216", "Cabling security"), true, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
            AddRow(worksheet, 78, IL8NHelper._getstring(category, "S82", "11.2.4"), IL8NHelper._getstring(category, "S217", "Equipment maintenance"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 79, IL8NHelper._getstring(category, "S83", "11.2.5"), IL8NHelper._getstring(category, "S218", "Removal of assets"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 80, IL8NHelper._getstring(category, "S84", "11.2.6"), IL8NHelper._getstring(category, "S219", "Security of equipment and assets off-premises"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 81, IL8NHelper._getstring(category, "S85", "11.2.7"), IL8NHelper._getstring(category, "S220", "Secure disposal or re-use of equipment"), true, IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), null, isoAuditorChecklistVariables);
            // Unattended user equipment is the only control in this section tied to a different
            // check, the screen lockout setting.
            AddRow(worksheet, 82, IL8NHelper._getstring(category, "S86", "11.2.8"), IL8NHelper._getstring(category, "S221", "Unattended user equipment"), true, IL8NHelper._getstring(category, "S306", "Information Security Policies and Procedures - Physical and environmental security; Evidence of Compliance - Screen Lock Settings"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001ScreenLockoutTurnedOff }, isoAuditorChecklistVariables);
            AddRow(worksheet, 83, IL8NHelper._getstring(category, "S87", "11.2.9"), IL8NHelper._getstring(category, "S222", "Clear desk and clear screen policy"), true, IL8NHelper._getstring(category, "S307", "Information Security Policies and Procedures - Physical and environmental security; Evidence of Compliance - Screen Lock Settings;  Site Walkthrough Checklist"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001WalkThrought }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.12 on rows 84–105 in seven groups, with rows 85, 90, 92, 94, 99, 101
        /// and 104 as group rows. Most of its checked rows share the malware issue list declared
        /// below.
        /// </summary>
        private static void DisplayOperationsSec(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A84"] = new Cell(IL8NHelper._getstring(category, "S88", "A.12")) { Format = ColumnSubHeaderFormat };
            worksheet["B84"] = new Cell(IL8NHelper._getstring(category, "S223", "Operations security")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C84"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D84"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E84"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F84"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 85, IL8NHelper._getstring(category, "S89", "12.1"), IL8NHelper._getstring(category, "S224", "Operational procedures and responsibilities"));
            // Documented operating procedures depends on a single issue type; the next three
            // controls pass null and always read Yes.
            AddRow(worksheet, 86, IL8NHelper._getstring(category, "S90", "12.1.1"), IL8NHelper._getstring(category, "S225", "Documented operating procedures"), true, IL8NHelper._getstring(category, "S308", "Information Security Policies and Procedures - Documented operating procedures; ISO 27001 Compliance Questionnaire - Documented operating procedures"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackOperatingProcedures }, isoAuditorChecklistVariables);
            AddRow(worksheet, 87, IL8NHelper._getstring(category, "S91", "12.1.2"), IL8NHelper._getstring(category, "S226", "Change management"), true, IL8NHelper._getstring(category, "S309", "Information Security Policies and Procedures - Documented operating procedures"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 88, IL8NHelper._getstring(category, "S92", "12.1.3"), IL8NHelper._getstring(category, "S227", "Capacity management"), true, IL8NHelper._getstring(category, "S309", "Information Security Policies and Procedures - Documented operating procedures"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 89, IL8NHelper._getstring(category, "S93", "12.1.4"), IL8NHelper._getstring(category, "S228", "Separation of development, testing and operational environments"), true, IL8NHelper._getstring(category, "S310", "Information Security Policies and Procedures - Documented operating procedures; Asset inventory worksheet"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 90, IL8NHelper._getstring(category, "S94", "12.2"), IL8NHelper._getstring(category, "S229", "Protection from malware"));
            // Four anti-spyware and anti-virus issue types are used by 12.2.1, 12.4.2, 12.4.4 and
            // 12.6.2. They are checked once, on row 91, and the other three rows take the same
            // status from the cache.
            ISO27001IssueDetailType[] protectionMalwareIssues = new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001AntiSpywareNotEnabled, ISO27001IssueDetailType.ISO27001AntiSpywareNoteUpToDate,
            ISO27001IssueDetailType.ISO27001AntiVirusNotEnabled, ISO27001IssueDetailType.ISO27001AntiVirusNotUpToDate};
            AddRow(worksheet, 91, IL8NHelper._getstring(category, "S95", "12.2.1"), IL8NHelper._getstring(category, "S230", "Controls against malware"), true, IL8NHelper._getstring(category, "S311", "Information Security Policies and Procedures - Protection from malware; Evidence of Compliance - Endpoint Security"), protectionMalwareIssues, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 92, IL8NHelper._getstring(category, "S96", "12.3"), IL8NHelper._getstring(category, "S231", "Backup"));
            // Information backup depends only on the backup-policy issue.
            AddRow(worksheet, 93, IL8NHelper._getstring(category, "S97", "12.3.1"), IL8NHelper._getstring(category, "S232", "Information Backup"), true, IL8NHelper._getstring(category, "S312", "Information Security Policies and Procedures - Backup; Evidence of Compliance - Backup"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackOfBackupPolicy }, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 94, IL8NHelper._getstring(category, "S98", "12.4"), IL8NHelper._getstring(category, "S233", "Logging and Monitoring"));
            AddRow(worksheet, 95, IL8NHelper._getstring(category, "S99", "12.4.1"), IL8NHelper._getstring(category, "S234", "Event logging"), true, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 96, IL8NHelper._getstring(category, "S100", "12.4.2"), IL8NHelper._getstring(category, "S235", "Protection of log information"), true, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), protectionMalwareIssues, isoAuditorChecklistVariables);
            // Administrator and operator log depends on its own auditing issue, unlike its
            // neighbours, which reuse the malware list.
            AddRow(worksheet, 97, IL8NHelper._getstring(category, "S101", "12.4.3"), IL8NHelper._getstring(category, "S236", "Administrator and operator log"), true, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001AdministrativeAccountAuditing }, isoAuditorChecklistVariables);
            AddRow(worksheet, 98, IL8NHelper._getstring(category, "S102", "12.4.4"), IL8NHelper._getstring(category, "S237", "Clock synchronization"), true, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), protectionMalwareIssues, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 99, IL8NHelper._getstring(category, "S103", "12.5"), IL8NHelper._getstring(category, "S238", "Control of operational software"));
            AddRow(worksheet, 100, IL8NHelper._getstring(category, "S104", "12.5.1"), IL8NHelper._getstring(category, "S239", "Installation of software on operational systems"), true, IL8NHelper._getstring(category, "S314", "Information Security Policies and Procedures - Control of operational software"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 101, IL8NHelper._getstring(category, "S105", "12.6"), IL8NHelper._getstring(category, "S240", "Technical vulnerability management"));
            // Vulnerability management combines external and internal scan issues. The scan lists
            // reach HasIssue through the variables object, so both the critical and the medium
            // check for each side can mark this row No.
            AddRow(worksheet, 102, IL8NHelper._getstring(category, "S106", "12.6.1"), IL8NHelper._getstring(category, "S241", "Management of technical vulnerabilities"), true, IL8NHelper._getstring(category, "S315", "Information Security Policies and Procedures - Technical vulnerability management; Evidence of Compliance - Technical vulnerability management; External Vulnerability Scan summary; Internal Vulnerability Scan summary"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001ExternalVulCritical, ISO27001IssueDetailType.ISO27001ExternalVulMedium, ISO27001IssueDetailType.ISO27001InternalVulCritical, ISO27001IssueDetailType.ISO27001InternalVulMedium }, isoAuditorChecklistVariables);
            AddRow(worksheet, 103, IL8NHelper._getstring(category, "S107", "12.6.2"), IL8NHelper._getstring(category, "S242", "Restriction on software installation"), true, IL8NHelper._getstring(category, "S316", "Information Security Policies and Procedures - Technical vulnerability management; Evidence of Compliance - Restriction on software installation"), protectionMalwareIssues, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 104, IL8NHelper._getstring(category, "S108", "12.7"), IL8NHelper._getstring(category, "S243", "Information systems audit considerations"));
            AddRow(worksheet, 105, IL8NHelper._getstring(category, "S109", "12.7.1"), IL8NHelper._getstring(category, "S244", "Information system audit control"), true, IL8NHelper._getstring(category, "S317", "Information Security Policies and Procedures - Information systems audit controls"), null, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.13 on rows 106–115 in two groups, at rows 107 and 111. Only network
        /// controls and agreements on information transfer run issue checks.
        /// </summary>
        private static void DisplayCommunicationsSec(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A106"] = new Cell(IL8NHelper._getstring(category, "S110", "A.13")) { Format = ColumnSubHeaderFormat };
            worksheet["B106"] = new Cell(IL8NHelper._getstring(category, "S245", "Communications security")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C106"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D106"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E106"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F106"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 107, IL8NHelper._getstring(category, "S111", "13.1"), IL8NHelper._getstring(category, "S246", "Network security management"));
            // Either the web-access check or the outbound-communication check staying reported is
            // enough to mark network controls No.
            AddRow(worksheet, 108, IL8NHelper._getstring(category, "S112", "13.1.1"), IL8NHelper._getstring(category, "S247", "Network controls"), true, IL8NHelper._getstring(category, "S318", "Information Security Policies and Procedures - Network controls; Evidence of Compliance - Network controls"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001UnrestrictedWebAccess, ISO27001IssueDetailType.ISO27001OutboundCommunicationAllowed }, isoAuditorChecklistVariables);
            AddRow(worksheet, 109, IL8NHelper._getstring(category, "S113", "13.1.2"), IL8NHelper._getstring(category, "S248", "Security of network services"), true, IL8NHelper._getstring(category, "S319", "Information Security Policies and Procedures - Security of network services"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 110, IL8NHelper._getstring(category, "S114", "13.1.3"), IL8NHelper._getstring(category, "S249", "Segregation in networks"), true, IL8NHelper._getstring(category, "S320", "Information Security Policies and Procedures - Segregation in networks; Evidence of Compliance - Segregation in Networks"), null, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 111, IL8NHelper._getstring(category, "S115", "13.2"), IL8NHelper._getstring(category, "S250", "Information transfer"));
            AddRow(worksheet, 112, IL8NHelper._getstring(category, "S116", "13.2.1"), IL8NHelper._getstring(category, "S251", "Information transfer policies and procedures"), true, IL8NHelper._getstring(category, "S321", "Information Security Policies and Procedures - Information transfer policies"), null, isoAuditorChecklistVariables);
            // Agreements on information transfer is marked No if either third-party definition
            // issue stays reported.
            AddRow(worksheet, 113, IL8NHelper._getstring(category, "S117", "13.2.2"), IL8NHelper._getstring(category, "S252", "Agreements on information transfer"), true, IL8NHelper._getstring(category, "S322", "Information Security Policies and Procedures - Agreements on information transfer"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001ThirdPartyManagementResponsibilitiesNotDefined, ISO27001IssueDetailType.ISO27001ThirdPartySecurityProceduresNotDefined }, isoAuditorChecklistVariables);
            AddRow(worksheet, 114, IL8NHelper._getstring(category, "S118", "13.2.3"), IL8NHelper._getstring(category, "S253", "Electronic messaging"), true, IL8NHelper._getstring(category, "S323", "Information Security Policies and Procedures - Electronic messaging"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 115, IL8NHelper._getstring(category, "S119", "13.2.4"), IL8NHelper._getstring(category, "S254", "Confidentiality or non-disclosure agreements"), true, IL8NHelper._getstring(category, "S324", "Information Security Policies and Procedures - Confidentiality or non-disclosure agreements"), null, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.14 on rows 116–121. Rows 119 and 120 list the same two issue types and
        /// therefore always match. Row 121 is built by hand, without AddRow.
        /// </summary>
        private static void DisplaySystemAcquisition(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A116"] = new Cell(IL8NHelper._getstring(category, "S120", "A.14")) { Format = ColumnSubHeaderFormat };
            worksheet["B116"] = new Cell(IL8NHelper._getstring(category, "S255", "System acquisition, development and maintenance")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C116"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D116"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E116"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F116"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 117, IL8NHelper._getstring(category, "S121", "14.1"), IL8NHelper._getstring(category, "S256", "Security requirements of information systems"));
            AddRow(worksheet, 118, IL8NHelper._getstring(category, "S122", "14.1.1"), IL8NHelper._getstring(category, "S257", "Information security requirements analysis and specification"), true, IL8NHelper._getstring(category, "S325", "Information Security Policies and Procedures - Information security requirements analysis and requirements"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 119, IL8NHelper._getstring(category, "S123", "14.1.2"), IL8NHelper._getstring(category, "S258", "Securing application services on public networks"), true, IL8NHelper._getstring(category, "S326", "Information Security Policies and Procedures - Securing application services on public networks; Evidence of Compliance - Application Security on Public Networks"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001MissingPortJustification, ISO27001IssueDetailType.ISO27001SecurityFeaturesNotDocumented }, isoAuditorChecklistVariables);
            AddRow(worksheet, 120, IL8NHelper._getstring(category, "S124", "14.1.3"), IL8NHelper._getstring(category, "S259", "Protecting application service transactions"), true, IL8NHelper._getstring(category, "S267", "Information Security Policies and Procedures - Protecting application services transactions; Evidence of Compliance - Application Security on Public Networks"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001MissingPortJustification, ISO27001IssueDetailType.ISO27001SecurityFeaturesNotDocumented }, isoAuditorChecklistVariables);
            // Reads the questionnaire answer that fills column C of row 121. The call needs the
            // compliance questionnaire to be present in Surveys (see InHouse).
            bool inHouse = InHouse(isoAuditorChecklistVariables);
            Cell cell = CreateCell(IL8NHelper._getstring(category, "S125", "14.2"), true);
            Cell cell2 = CreateCell(IL8NHelper._getstring(category, "S260", "Security in development and support processes"), false);
            // Replaces the font that came with CreateCell's fresh format. Only Bold is set, so the
            // other font properties stay at the library's defaults.
            cell2.Format.Font = new Font();
            cell2.Format.Font.Bold = true;
            // In this row, column C reflects the questionnaire answer instead of a constant, so
            // the control can show as not applicable.
            Cell cell3 = CreateCell(GetYesNo(inHouse), true);
            Cell cell4 = CreateCell(IL8NHelper._getstring(category, "S340", "N/A"), true);
            // Assigning the shared NA format replaces the whole format CreateCell built. Alignment
            // and wrapping now come from CellNAFormat, which also centres, aligns to the top and
            // wraps.
            cell4.Format = CellNAFormat;
            // Column E holds the references and column D a fixed N/A. No issue check runs for this
            // row, so column F is always empty.
            Cell cell5 = CreateCell(IL8NHelper._getstring(category, "S449", "Information Security Policy and Procedures"), false);
            worksheet["A121"] = cell;
            worksheet["B121"] = cell2;
            worksheet["C121"] = cell3;
            worksheet["D121"] = cell4;
            worksheet["E121"] = cell5;
            worksheet["F121"] = CreateCell("", true);
        }
        /// <summary>
        /// Writes only the A.15 band on row 122. No group or control rows follow, so the next
        /// section starts on row 123.
        /// </summary>
        private static void DisplaySuppliersRelationships(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A122"] = new Cell(IL8NHelper._getstring(category, "S126", "A.15")) { Format = ColumnSubHeaderFormat };
            worksheet["B122"] = new Cell(IL8NHelper._getstring(category, "S261", "Suppliers relationships")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C122"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D122"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E122"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F122"] = new Cell("") { Format = ColumnSubHeaderFormat };
        }
        /// <summary>
        /// Writes section A.16 on rows 123–124. The single control comes right after the band, with
        /// no group row in between.
        /// </summary>
        private static void DisplayInformationSecurityIncident(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A123"] = new Cell(IL8NHelper._getstring(category, "S127", "A.16")) { Format = ColumnSubHeaderFormat };
            worksheet["B123"] = new Cell(IL8NHelper._getstring(category, "S262", "Information security incident management")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C123"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D123"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E123"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F123"] = new Cell("") { Format = ColumnSubHeaderFormat };
            // Incident management status depends only on the incident-management issue.
            AddRow(worksheet, 124, IL8NHelper._getstring(category, "S128", "16.1.1"), IL8NHelper._getstring(category, "S263", "Information security management"), true, IL8NHelper._getstring(category, "S328", "Information Security Policies and Procedures - Information security incident management; ISO 27001 Compliance Questionnaire - Information security incident management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LackIncidentManagement }, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes section A.17 on rows 125–128. Row 126 is written as a full control row through
        /// AddRow, with status and references, while 17.2 on row 127 is a group row.
        /// </summary>
        private static void DisplayInformationSecurityAspects(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A125"] = new Cell(IL8NHelper._getstring(category, "S129", "A.17")) { Format = ColumnSubHeaderFormat };
            worksheet["B125"] = new Cell(IL8NHelper._getstring(category, "S264", "Information security aspects of business continuity management")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C125"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D125"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E125"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F125"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddRow(worksheet, 126, IL8NHelper._getstring(category, "S130", "17.1"), IL8NHelper._getstring(category, "S265", "Information security continuity"), true, IL8NHelper._getstring(category, "S329", "Information Security Policies and Procedures - Business Continuity Plan; ISO 27001 Compliance Questionnaire - Business Continuity Management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001LaskContinuityPlan }, isoAuditorChecklistVariables);
            AddGroupRow(worksheet, 127, IL8NHelper._getstring(category, "S131", "17.2"), IL8NHelper._getstring(category, "S266", "Redundancies"));
            // Availability of facilities depends only on its own processing-facilities issue.
            AddRow(worksheet, 128, IL8NHelper._getstring(category, "S132", "17.2.1"), IL8NHelper._getstring(category, "S267", "Availability of information processing facilities"), true, IL8NHelper._getstring(category, "S330", "Information Security Policies and Procedures - Redundancies; ISO 27001 Compliance Questionnaire - Business Continuity Management"), new ISO27001IssueDetailType[] { ISO27001IssueDetailType.ISO27001InformationProcessingFacilities }, isoAuditorChecklistVariables);
        }

        /// <summary>
        /// Writes section A.18 on rows 129–139, the last rows of the checklist. Every control here
        /// passes null, so all of them always show Yes with an empty column F.
        /// </summary>
        private static void DisplayCompliance(Worksheet worksheet, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            worksheet["A129"] = new Cell(IL8NHelper._getstring(category, "S133", "A.18")) { Format = ColumnSubHeaderFormat };
            worksheet["B129"] = new Cell(IL8NHelper._getstring(category, "S268", "Compliance")) { Format = ColumnSubHeaderBoldFormat };
            worksheet["C129"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["D129"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["E129"] = new Cell("") { Format = ColumnSubHeaderFormat };
            worksheet["F129"] = new Cell("") { Format = ColumnSubHeaderFormat };
            AddGroupRow(worksheet, 130, IL8NHelper._getstring(category, "S134", "18.1"), IL8NHelper._getstring(category, "S269", "Compliance with legal and contractual requirements"));
            AddRow(worksheet, 131, IL8NHelper._getstring(category, "S135", "18.1.1"), IL8NHelper._getstring(category, "S270", "Identification of applicable legislation and contractual requirements"), true, IL8NHelper._getstring(category, "S331", "Information Security Policies and Procedures - Applicable Legislation; ISO 27001 Compliance Questionnaire - Applicable Legislation; Evidence of Compliance - Applicable Legislation"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 132, IL8NHelper._getstring(category, "S136", "18.1.2"), IL8NHelper._getstring(category, "S271", "Intellectual property rights"), true, IL8NHelper._getstring(category, "S332", "Information Security Policies and Procedures - Intellectual property rights"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 133, IL8NHelper._getstring(category, "S137", "18.1.3"), IL8NHelper._getstring(category, "S272", "Protection of records"), true, IL8NHelper._getstring(category, "S333", "Information Security Policies and Procedures - Protection of records"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 134, IL8NHelper._getstring(category, "S138", "18.1.4"), IL8NHelper._getstring(category, "S273", "Privacy and protection of personally identifiable information"), true, IL8NHelper._getstring(category, "S334", "Information Security Policies and Procedures - Privacy and protection of personally identifiable information"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 135, IL8NHelper._getstring(category, "S139", "18.1.5"), IL8NHelper._getstring(category, "S274", "Regulation of cryptographic controls"), true, IL8NHelper._getstring(category, "S335", "Information Security Policies and Procedures - Regulation of cryptographic controls"), null, isoAuditorChecklistVariables);
            // The group on row 136 and the first control on row 137 look up the same localization
            // keys, only with different fallback texts.
            AddGroupRow(worksheet, 136, IL8NHelper._getstring(category, "S140", "18.2"), IL8NHelper._getstring(category, "S276", "Information security reviews"));
            AddRow(worksheet, 137, IL8NHelper._getstring(category, "S140", "18.2.1"), IL8NHelper._getstring(category, "S276", "Independent review of information security"), true, IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 138, IL8NHelper._getstring(category, "S141", "18.2.2"), IL8NHelper._getstring(category, "S277", "Compliance with security policies and standards"), true, IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), null, isoAuditorChecklistVariables);
            AddRow(worksheet, 139, IL8NHelper._getstring(category, "S142", "18.2.3"), IL8NHelper._getstring(category, "S278", "Technical compliance review"), true, IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), null, isoAuditorChecklistVariables);
        }
        /// <summary>
        /// Writes one control row. The status in column D and the pointer in column F come from the
        /// listed issue types, combined with OR: one non-compliant issue makes the whole row No.
        /// Every call in this class passes applicable as true.
        /// </summary>
        private static void AddRow(Worksheet worksheet, int rowIndex, string control, string description, bool applicable, string references, ISO27001IssueDetailType[] issues, ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            Cell cell = CreateCell(control, true);
            Cell cell2 = CreateCell(description, false);
            Cell cell3 = CreateCell(GetYesNo(applicable), true);
            Cell cell4 = CreateCell(references, false);
            // Both flags start false and can only turn true inside the loop, so a row with no
            // issues, or whose issues all pass, ends up compliant with no pointer.
            bool inNonCompliance = false;
            bool hasCCW = false;
            
            // A null list skips all checks, which is how rows without automated evidence always
            // read Yes.
            if (issues != null)
            {
                foreach (ISO27001IssueDetailType issue in issues)
                {
                    // A cached entry means this issue type was already checked in this run,
                    // perhaps for another row, so HasIssue is not called again.
                    if (isoAuditorChecklistVariables.IssueCache.ContainsKey(issue))
                    {
                        Tuple<bool, bool> results = isoAuditorChecklistVariables.IssueCache[issue];
                        // The cached pair feeds the OR directly: Item1 marks non-compliance and
                        // Item2 a compensating control.
                        inNonCompliance = inNonCompliance || results.Item1;
                        hasCCW = hasCCW || results.Item2;
                    }
                    else
                    {
                        // Both results default to false. When the first check finds nothing, the
                        // cache stores (false, false) and later rows skip the check entirely.
                        bool issueResult = false;
                        bool ccwResult = false;

                        // The detail object carries only the issue type into HasIssue.
                        ISO27001IssueDetail detail = new ISO27001IssueDetail() { IssueType = issue };
                        // First check, with the first boolean true; the inline comment calls this
                        // the risk treatment plan check. Fresh empty lists are passed for the two
                        // list parameters on each call.
                        if (HasIssue(ref detail, isoAuditorChecklistVariables.SA, isoAuditorChecklistVariables.AD, isoAuditorChecklistVariables.Surveys,
                            new List<string>(), new List<string>(), isoAuditorChecklistVariables.SavedServices, isoAuditorChecklistVariables.ReportStyle,
                            isoAuditorChecklistVariables.ExternalScans, isoAuditorChecklistVariables.InternalScans, null, true, false)) // checks for RTP
                        {
                            // check for CCW
                            detail = new ISO27001IssueDetail() { IssueType = issue };
                            // detail goes by ref, so the first call may have changed it; a new one
                            // gives the second check the same starting point. If the issue is not
                            // reported with the flag false, it counts as a compensating control,
                            // for example first true and second false caches (false, true). If it
                            // is still reported, it counts as non-compliance and caches (true,
                            // false).
                            if (!HasIssue(ref detail, isoAuditorChecklistVariables.SA, isoAuditorChecklistVariables.AD, isoAuditorChecklistVariables.Surveys,
                            new List<string>(), new List<string>(), isoAuditorChecklistVariables.SavedServices, isoAuditorChecklistVariables.ReportStyle,
                            isoAuditorChecklistVariables.ExternalScans, isoAuditorChecklistVariables.InternalScans, null, false, false))
                            {
                                hasCCW = true;
                                ccwResult = true;
                            }
                            else
                            {
                                inNonCompliance = true;
                                issueResult = true;
                            }
                        }

                        // Add is only reached after the ContainsKey test failed, so the key is
                        // new. A duplicate type later in the same array then takes the cache
                        // branch.
                        isoAuditorChecklistVariables.IssueCache.Add(issue, new Tuple<bool, bool>(issueResult, ccwResult));
                    }
                }
            }

            // Column D shows Yes unless some issue was a non-compliance. A row with only
            // compensating controls still reads Yes with the green format.
            Cell cell5 = CreateCell(GetYesNo(!inNonCompliance), true);
            // The shared status format replaces the one CreateCell made, bringing its own
            // centring, top alignment, wrapping and fill.
            cell5.Format = inNonCompliance ? CellNoFormat : CellYesFormat;
            // With neither flag set, column F stays empty with a default font.
            string plan = "";
            Font planFont = new Font();
            // Non-compliance outranks a compensating control. If one issue is non-compliant and
            // another has a compensating control, column F points to the risk treatment plan in
            // red.
            if (inNonCompliance)
            {
                // there's at least one issue
                plan = IL8NHelper._getstring(category, "S441", "See Risk Treatment Plan");
                // The colour is given as alpha 255, red 255, green 0, blue 0.
                planFont.Color = new DataBarColor(Color.FromArgb(255, 255, 0, 0));
            }
            else if (hasCCW)
            {
                // Reached only when no issue was non-compliant but at least one has a compensating
                // control; the text is shown in black.
                plan = IL8NHelper._getstring(category, "S442", "See Compensating Control Worksheet");
                planFont.Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0));
            }
            // getSumOfIssue later compares this column F text with the localized risk treatment
            // plan string, so the two lookups must use the same category and key.
            Cell riskPlanCell = CreateCell(plan, false);
            // Replaces the font in the cell's own format, which CreateCell made only for this
            // cell, so no other cell is affected.
            riskPlanCell.Format.Font = planFont;

            // Cells go into columns A to F in header order. Compliance (cell5) goes in D and
            // references (cell4) in E, so the variable numbering does not follow the column order.
            worksheet["A" + rowIndex.ToString()] = cell;
            worksheet["B" + rowIndex.ToString()] = cell2;
            worksheet["C" + rowIndex.ToString()] = cell3;
            worksheet["D" + rowIndex.ToString()] = cell5;
            worksheet["E" + rowIndex.ToString()] = cell4;
            worksheet["F" + rowIndex.ToString()] = riskPlanCell;
        }
        /// <summary>
        /// Builds a text cell with its own new CellFormat, aligned to the top, with wrapping, and
        /// either centred or left-aligned. Because each format is new, callers may change
        /// cell.Format.Font without affecting other cells.
        /// </summary>
        private static Cell CreateCell(string text, bool centered)
        {
            Cell cell = new Cell(text);
            cell.Format = new CellFormat();
            cell.Format.Alignment = new CellAlignment();
            cell.Format.Alignment.HorizontalAlignment = centered ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            cell.Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
            cell.Format.Alignment.WrapText = true;

            return cell;
        }
        /// <summary>
        /// Returns the localized Yes or No text; it is used for both the Applicable and In
        /// Compliance columns.
        /// </summary>
        private static string GetYesNo(bool yes)
        {
            return yes ? IL8NHelper._getstring(category, "S337", "Yes") : IL8NHelper._getstring(category, "S339", "No");
        }
        /// <summary>
        /// Writes a subsection row: the centred code in A, the bold title in B and an empty cell in
        /// F. The F cell gives every row in the scanned range a column F cell for getSumOfIssue to
        /// read.
        /// </summary>
        private static void AddGroupRow(Worksheet worksheet, int rowIndex, string control, string description)
        {
            Cell control2 = CreateCell(control, true);
            Cell description2 = CreateCell(description, false);
            // A new Font replaces the one in this cell's own format, so only this description cell
            // becomes bold.
            description2.Format.Font = new Font();
            description2.Format.Font.Bold = true;

            worksheet["A" + rowIndex.ToString()] = control2;
            worksheet["B" + rowIndex.ToString()] = description2;
            worksheet["F" + rowIndex.ToString()] = CreateCell("", true);
        }
        /// <summary>
        /// Decides the Applicable value for control 14.2 from the compliance questionnaire answers:
        /// true unless a matching topic's response is anything other than exactly "Yes".
        /// </summary>
        private static bool InHouse(ISOAuditorChecklistVariables isoAuditorChecklistVariables)
        {
            // FirstOrDefault gives null when no survey has the questionnaire title, and the call
            // on the next line would then throw NullReferenceException. In
            // GenerateAssessmentDocument that is caught and logged; in getSumOfIssue it reaches
            // the caller.
            NetworkAssessment.Survey.Model.Survey survey = isoAuditorChecklistVariables.Surveys.Where((Survey.Model.Survey s) => s.Name == GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE).FirstOrDefault();
            bool inHouse = true;
            // Takes the first category returned for the A14 id, so the questionnaire must contain
            // at least one such category.
            Category c = survey.GetCategoryWithId("ISO27001_A14")[0];
            
            // Only topics whose Id exactly matches ISO27001_A14.2 are looked at; every other topic
            // is skipped.
            foreach (var btElem in c.Topics)
            {
                if (btElem.Id != "ISO27001_A14.2")
                {
                    continue;
                }
                // The test is an exact, case-sensitive string comparison. A response of "yes", an
                // empty string or null all return false, while a category where every matching
                // topic answered "Yes" returns true.
                if (btElem.Response != "Yes")
                {
                    return inHouse = false;
                }
            }
            
            // Also returned when no topic has the A14.2 id, so a missing answer counts as Yes.
            return inHouse;
        }
        /// <summary>
        /// Rebuilds every static format with new objects on each call. Cells created earlier keep
        /// the instances they were given, and later cells get the new ones.
        /// </summary>
        public static void SetStyles()
        {
            ColumnHeaderFormat = new CellFormat();
            // Column header: solid black fill with 11-point bold white Calibri, left-aligned.
            ColumnHeaderFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Justify };
            ColumnHeaderFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 0, 0, 0) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 0, 0, 0) } } };
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = "Calibri", Bold = true };
            ColumnHeaderFormat.ApplyFill = true;
            // Clone keeps the fill and font, then only the alignment is swapped for centring; this
            // format is used for the Control, In Compliance and References headers.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
            ColumnHeaderCenterFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Justify };
            // Section band: solid grey fill (217 on each channel) with 14-point regular black
            // Calibri, centred; it is used for the code cell and the empty filler cells.
            ColumnSubHeaderFormat = new CellFormat();
            ColumnSubHeaderFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Justify };
            ColumnSubHeaderFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 217, 217, 217) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 217, 217, 217) } } };
            ColumnSubHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 14, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            ColumnSubHeaderFormat.ApplyFill = true;
            // Bold variant for the section title in column B: a clone of the band format with a
            // bold font and left alignment.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
            ColumnSubHeaderBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 14, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = true };
            ColumnSubHeaderBoldFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Justify };
            // Compliant status: light green fill with dark green text, centred, aligned to the top
            // and wrapped.
            CellYesFormat = new CellFormat();
            CellYesFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellYesFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellYesFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 97, 0)), Name = "Calibri", Bold = false };
            CellYesFormat.ApplyFill = true;
            // Non-compliant status: pink fill with dark red text, with the same alignment as the
            // Yes format.
            CellNoFormat = new CellFormat();
            CellNoFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellNoFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 255, 199, 206) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 255, 199, 206) } } };
            CellNoFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 156, 0, 6)), Name = "Calibri", Bold = false };
            CellNoFormat.ApplyFill = true;
            // Not-applicable status for row 121: very light grey fill with black text.
            CellNAFormat = new CellFormat();
            CellNAFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellNAFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 242, 242, 242) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 242, 242, 242) } } };
            CellNAFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            CellNAFormat.ApplyFill = true;
            CellCCWFormat = new CellFormat();
            CellCCWFormat.Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Justify, WrapText = true };
            CellCCWFormat.Fill = new Fill() { Pattern = new PatternFill() { Type = PatternType.Solid, ForegroundColor = new ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellCCWFormat.Font = new Independentsoft.Office.Spreadsheet.Font() { Size = 11, Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = "Calibri", Bold = false };
            CellCCWFormat.ApplyFill = true;
        }
        /// <summary>
        /// Returns true when at least one checked control would point to the risk treatment plan.
        /// It runs every section writer into a scratch worksheet that is never saved, repeating all
        /// the HasIssue checks with a fresh cache. The reportStyle parameter is not read; the
        /// checks get the static _reportStyle.
        /// </summary>
        public static bool getSumOfIssue(AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> survey, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List <OpenVas7Scan> externalScansList, global::NetworkAssessment.style.IReportStyle reportStyle, string[] savedServices)
        {
            int sumOfIssue = 0;
            // Scratch sheet only: it is never added to a workbook and is discarded when the method
            // returns.
            Worksheet worksheet = new Worksheet("testing");
            category = "UKGDPRISOAuditorChecklist";
            // The writers assign the static formats, so they must exist even though nothing is
            // saved. This call replaces the instances any earlier generation built.
            SetStyles();
            // ReportStyle is taken from the static field, which holds the style of the most recent
            // GenerateAssessmentDocument call, or null if none has run.
            ISOAuditorChecklistVariables isoAuditorChecklistVariables = new ISOAuditorChecklistVariables()
            {
                AD = data,
                SA = securityData,
                Surveys = survey,
                ReportStyle = _reportStyle,
                SavedServices = savedServices,
                InternalScans = internalScanList,
                ExternalScans = externalScansList,
            };

            // Same writers in the same order as the real report, so every cell lands on the same
            // row and the F column holds the same texts the saved checklist would.
            DisplayInformation(worksheet, isoAuditorChecklistVariables);
            DisplayOrganization(worksheet, isoAuditorChecklistVariables);
            DisplayHumanRes(worksheet, isoAuditorChecklistVariables);
            DisplayAssetManagement(worksheet, isoAuditorChecklistVariables);
            DisplayAccessControl(worksheet, isoAuditorChecklistVariables);
            DisplayCryptography(worksheet, isoAuditorChecklistVariables);
            DisplayPhysicalEnvironmental(worksheet, isoAuditorChecklistVariables);
            DisplayOperationsSec(worksheet, isoAuditorChecklistVariables);
            DisplayCommunicationsSec(worksheet, isoAuditorChecklistVariables);
            DisplaySystemAcquisition(worksheet, isoAuditorChecklistVariables);
            DisplaySuppliersRelationships(worksheet, isoAuditorChecklistVariables);
            DisplayInformationSecurityIncident(worksheet, isoAuditorChecklistVariables);
            DisplayInformationSecurityAspects(worksheet, isoAuditorChecklistVariables);
            DisplayCompliance(worksheet, isoAuditorChecklistVariables);
            
            // Scans column F of rows 9 through 133. Every row in that range has a column F cell
            // written by a band, a group row, AddRow or the hand-built row 121, so the indexer
            // finds a cell for each row.
            for (int i = 9; i < 134; i++)
            {
                string cellIndex = "F" + i.ToString();
                string text = worksheet[cellIndex].Value;
                // Only the risk treatment plan text counts; rows pointing to the compensating
                // control worksheet do not. Three such rows give sumOfIssue 3, and any value above
                // zero returns true.
                if (text == IL8NHelper._getstring(category,"S441", "See Risk Treatment Plan"))
                    sumOfIssue ++;
            }
            if (sumOfIssue > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Bundles one run's inputs so the section writers and AddRow take a single argument. The
        /// issue cache stored here lives only as long as this instance.
        /// </summary>
        private class ISOAuditorChecklistVariables
        {
            /// <summary>
            /// Assessment data, security data and surveys are passed unchanged to HasIssue; InHouse
            /// also reads the surveys.
            /// </summary>
            public AssessmentData AD;
            public SecurityAssessment SA;
            public List<NetworkAssessment.Survey.Model.Survey> Surveys;

            public string[] SavedServices;

            /// <summary>
            /// Set from the static _reportStyle by both entry points and passed on to HasIssue.
            /// </summary>
            public global::NetworkAssessment.style.IReportStyle ReportStyle;
            public List<OpenVas7Scan> InternalScans;
            public List<OpenVas7Scan> ExternalScans;

            /// <summary>
            /// Maps each checked issue type to (non-compliant, compensating control). Entries are
            /// written with at most one of the two set, and a type whose first check found nothing
            /// is stored as (false, false).
            /// </summary>
            public Dictionary<ISO27001IssueDetailType, Tuple<bool, bool>> IssueCache = new Dictionary<ISO27001IssueDetailType, Tuple<bool, bool>>();
        }
    }
}
