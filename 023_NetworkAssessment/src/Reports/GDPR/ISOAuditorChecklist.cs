/*
 * Builds an ISO 27001 auditor checklist as a one-sheet spreadsheet: a title, column headers, then
 * one row per control with applicability, compliance, references and an issue pointer.
 * GenerateAssessmentDocument fills the static cell formats and scan lists, then calls fourteen
 * section writers that each write at hard-coded rows. Compliance values come from GDPRSurveyHelper
 * checks, which the CheckWithCompensating family and the CCW* methods turn into Yes, No or a
 * compensating-worksheet pointer. CreateGeneralCell colours that value and derives the issue
 * column from it. getSumOfIssue replays the section writers on a throwaway sheet and reports
 * whether any row points to the risk treatment plan.
 */
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.Customization;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;
using System.IO;
using System.Web.UI;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas.OpenVas7;
using System.Threading;
using System.Drawing;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.GDPR {
	/// <summary>
	/// Has no instance state: every member is static. The formats, style and scan lists below are
	/// therefore shared by all callers in the process, and later calls overwrite them.
	/// </summary>
	public class ISOAuditorChecklist {

		/// <summary>
		/// Resource category passed to every IL8NHelper._getstring lookup, each paired with a key
		/// and default text. SetCellFormat, SetIssueCell and GetApplicable compare cell texts
		/// against lookups made with this same category, so both sides of each comparison resolve
		/// the same way. getSumOfIssue reassigns it to the same value.
		/// </summary>
		static string category = "GDPRISOAuditorChecklist";
		/// <summary>
		/// Set from data.reportStyle at the start of GenerateAssessmentDocument and read in
		/// DisplayAccessControl when GetAccountData is called. It stays null until the first
		/// generation, and getSumOfIssue reuses whatever the most recent generation stored.
		/// </summary>
		private static IReportStyle _reportStyle;
		/// <summary>
		/// Starts as an empty list and is replaced by the caller's list in
		/// GenerateAssessmentDocument. ScanSummary reads it through DisplayOperationsSec, so
		/// getSumOfIssue sees the scans of the most recent generation, or none if no generation has
		/// run.
		/// </summary>
		private static List<Openvas.OpenVas7.OpenVas7Scan> _internalScanList = new List<OpenVas7Scan>();
		private static List<Openvas.OpenVas7.OpenVas7Scan> _externalScansList = new List<OpenVas7Scan>();
		/// <summary>
		/// These cell formats are null until SetStyles runs. A section writer called before then
		/// assigns null formats to its band cells. Each field is a single object shared by every
		/// cell it is assigned to.
		/// </summary>
		private static CellFormat ColumnHeaderFormat;
		private static CellFormat ColumnSubHeaderFormat;
		private static CellFormat ColumnHeaderCenterFormat;
		private static CellFormat ColumnSubHeaderBoldFormat;
		/// <summary>
		/// SetCellFormat hands out the Yes, No and N/A formats for column D. SetStyles builds
		/// CellCCWFormat alongside them.
		/// </summary>
		private static CellFormat CellYesFormat;
		private static CellFormat CellNoFormat;
		private static CellFormat CellNAFormat;
		private static CellFormat CellCCWFormat;

		/// <summary>
		/// Renders the checklist into memory and returns the workbook bytes.
		/// GenerateAssessmentDocument catches and logs its own exceptions, so a failure never
		/// reaches this caller. In that case the returned array holds whatever had been written,
		/// which may be nothing.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
																		IReportStyle reportStyle,
																		AssessmentData data,
																		SecurityAssessment securityData,
																		List<Survey.Model.Survey> survey,
																		List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScanList,
																		List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScansList,
																		string[] savedServices) {
			// The MemoryStream grows as the workbook is saved into it. ToArray below copies its
			// whole contents regardless of the current position, so no rewind is needed.
			var stream = new MemoryStream();
			// This method takes survey and securityData in the opposite order to
			// GenerateAssessmentDocument's signature and passes them here in that method's order.
			GenerateAssessmentDocument(theme, reportStyle, data, survey, securityData, stream, internalScanList, externalScansList, savedServices);
			return stream.ToArray();
		}

		/// <summary>
		/// Writes the complete checklist workbook to outStream. The steps run in a fixed order:
		/// style setup, static state, the title block and column headers, the fourteen sections at
		/// their fixed rows, row insertion with the introductory text, then page setup and save.
		/// Any exception stops the remaining steps and is only logged, so outStream may be left
		/// empty or incomplete.
		/// </summary>
		public static void GenerateAssessmentDocument(ReportTheme theme,
																	 IReportStyle reportStyle,
																	 AssessmentData data,
																	 List<Survey.Model.Survey> survey,
																	 SecurityAssessment securityData,
																	 Stream outStream, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, List<Openvas.OpenVas7.OpenVas7Scan> externalScansList, string[] savedServices) {

			var cultureInfo = Thread.CurrentThread.CurrentCulture;
			// The style comes from data.reportStyle rather than the reportStyle parameter. The
			// parameter is still used below for the date format and the page setup, so the two
			// sources may differ.
			_reportStyle = data.reportStyle;
			try {
				// Portrait orientation and a header padding of 80 are written onto the style
				// object held by data, so these values remain set on that object after this method
				// returns.
				_reportStyle.IsLandscape = false;
				_reportStyle.HeaderPadding = 80;
				// Must run before the column headers and section writers, which assign the static
				// formats it builds. Without it those formats would still be null when the cells
				// are written.
				SetStyles();

				OfficeWordAPIUtil word = new OfficeWordAPIUtil(theme);
				Reports.Util.ChartsAndGraphs chartsAndGraphs = new Reports.Util.ChartsAndGraphs(theme);
				Workbook workbook = new Workbook();
				Worksheet worksheet = new Worksheet("Checklist");
				// One helper instance answers every compliance query and exposes the Compensating
				// entries for all sections. It is built from the survey, the security data, the
				// assessment data and both scan lists, with the final flag passed as false.
				GDPRSurveyHelper helper = new GDPRSurveyHelper(survey, securityData, data, internalScanList, externalScansList, false);
				// Stored statically because DisplayOperationsSec calls ScanSummary without taking
				// the lists as parameters. This assignment must come before that call. It also
				// decides what a later getSumOfIssue call sees.
				_internalScanList = internalScanList;
				_externalScansList = externalScansList;
				// Rows without a height of their own use 15. No row written in this class sets its
				// own height.
				worksheet.DefaultRowHeight = 15;

				Independentsoft.Office.Spreadsheet.Font fontHeader = new Independentsoft.Office.Spreadsheet.Font();
				fontHeader.Size = 24;
				fontHeader.Name = "Calibri";
				fontHeader.Bold = true;
				// The title goes into A1 with its own 24-point bold Calibri font, built just
				// above, rather than one of the shared static formats.
				worksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S338", "ISO 27001-2013 Auditor Checklist"));
				worksheet["A1"].Format = new CellFormat();
				worksheet["A1"].Format.Font = fontHeader;
				// The run date uses the style's date pattern followed by a 12-hour clock time and
				// an AM/PM designator. DateTime.ToString takes month names and designators from
				// the current thread culture.
				worksheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

				//set up columns first
				worksheet.Columns.Add(new Column { FirstColumn = 1, LastColumn = 1, Width = 13 }); // Control
				// Columns are numbered from 1, so FirstColumn 1 to 6 map to A to F. Each width is
				// set next to its header cell in row 4. The Control, In Compliance and References
				// headers use the centred header format; Description, Applicable and Issues use
				// the left-aligned one.
				worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S1", "Control")) { Format = ColumnHeaderCenterFormat };
				worksheet.Columns.Add(new Column { FirstColumn = 2, LastColumn = 2, Width = 50 }); // Description
				worksheet["B4"] = new Cell(IL8NHelper._getstring(category, "S2", "Description")) { Format = ColumnHeaderFormat };
				worksheet.Columns.Add(new Column { FirstColumn = 3, LastColumn = 3, Width = 11 }); // Applicable								   
				worksheet["C4"] = new Cell(IL8NHelper._getstring(category, "S3", "Applicable")) { Format = ColumnHeaderFormat };
				worksheet.Columns.Add(new Column { FirstColumn = 4, LastColumn = 4, Width = 15 }); // Met
				worksheet["D4"] = new Cell(IL8NHelper._getstring(category, "S4", "In Compliance")) { Format = ColumnHeaderCenterFormat };
				worksheet.Columns.Add(new Column { FirstColumn = 5, LastColumn = 5, Width = 45 }); // Ref
				worksheet["E4"] = new Cell(IL8NHelper._getstring(category, "S5", "References")) { Format = ColumnHeaderCenterFormat };
				worksheet.Columns.Add(new Column { FirstColumn = 6, LastColumn = 6, Width = 43 }); // Issues
				worksheet["F4"] = new Cell(IL8NHelper._getstring(category, "S6", "Issues")) { Format = ColumnHeaderFormat };

				// Each section writer places its rows at absolute row numbers from 5 through 139,
				// so the call order does not change where rows land. The ranges run back to back.
				// Adding a control means renumbering every later row and the loop bounds in
				// getSumOfIssue.
				DisplayInformation(worksheet, helper);
				DisplayOrganization(worksheet, helper);
				DisplayHumanRes(worksheet, helper);
				DisplayAssetManagement(worksheet, helper);
				// DisplayAccessControl is given the reportStyle parameter, while GetAccountData
				// inside it receives the static _reportStyle taken from data.
				DisplayAccessControl(worksheet, helper, reportStyle);
				DisplayCryptography(worksheet, helper);
				DisplayPhysicalEnvironmental(worksheet, helper);
				// DisplayOperationsSec also receives savedServices for the malware checks and
				// reads the static scan lists assigned above.
				DisplayOperationsSec(worksheet, helper, savedServices);
				DisplayCommunicationsSec(worksheet, helper);
				DisplaySystemAcquisition(worksheet, helper);
				DisplaySuppliersRelationships(worksheet, helper);
				DisplayInformationSecurityIncident(worksheet, helper);
				DisplayInformationSecurityAspects(worksheet, helper);
				DisplayCompliance(worksheet, helper);

				// The four empty rows are inserted only after every section is written. The three
				// introductory sentences then go to A4, A5 and A6. Before the insertion those
				// addresses held the column headers, the A.5 band and the A.5.1 row. If the
				// insertion did not move those rows down, the introduction would overwrite them.
				worksheet.Rows.Insert(3, new Row());
				worksheet.Rows.Insert(4, new Row());
				worksheet.Rows.Insert(5, new Row());
				worksheet.Rows.Insert(6, new Row());
				// Each introductory cell gets a new format with left and vertically centred
				// alignment and no fill, so it carries none of the header or band styling.
				worksheet["A4"] = new Cell(IL8NHelper._getstring(category, "S446", "The ISO 27001 Auditor Checklist gives you a high-level overview of how well the organisation complies with ISO 27001:2013."));
				worksheet["A4"].Format = new CellFormat();
				worksheet["A4"].Format.Alignment = new CellAlignment();
				worksheet["A4"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
				worksheet["A4"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center;
				worksheet["A5"] = new Cell(IL8NHelper._getstring(category, "S447", "The checklist details specific compliance items, their status, and helpful references."));
				worksheet["A5"].Format = new CellFormat();
				worksheet["A5"].Format.Alignment = new CellAlignment();
				worksheet["A5"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
				worksheet["A5"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center;
				worksheet["A6"] = new Cell(IL8NHelper._getstring(category, "S448", "Use the checklist to quickly identify potential issues to be re-mediated in order to achieve compliance."));
				worksheet["A6"].Format = new CellFormat();
				worksheet["A6"].Format.Alignment = new CellAlignment();
				worksheet["A6"].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
				worksheet["A6"].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center;


				// The worksheet is added once, after all its content exists, so the workbook holds
				// this single sheet.
				workbook.Sheets.Add(worksheet);
				// Page setup uses the reportStyle parameter, not the static _reportStyle. The
				// workbook is passed by ref, so the helper may replace the instance that is saved
				// next.
				OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);
				// Saves into the caller's stream. This method neither closes nor rewinds it; the
				// caller owns the stream and its position afterwards.
				workbook.Save(outStream);

			}
			catch (Exception ex) {
				// Only the exception message is logged. The stack trace is dropped and nothing is
				// rethrown, so the only sign of a failure is the output itself.
				ReportLogger.Log(ex.Message);
			}
		}

		/// <summary>
		/// Writes the A.5 section into rows 5 to 8: a shaded band, a group row for A.5.1, a fixed
		/// compliant row for A.5.1.1, and a survey-driven row for A.5.1.2.
		/// </summary>
		private static void DisplayInformation(Worksheet worksheet, GDPRSurveyHelper helper) {
			// Every section band follows this pattern. Column A gets the control number and column
			// B the bold title. Columns C to F get empty strings only so the grey band fill spans
			// all six columns.
			worksheet["A5"] = new Cell(IL8NHelper._getstring(category, "S9", "A.5")) { Format = ColumnSubHeaderFormat };
			worksheet["B5"] = new Cell(IL8NHelper._getstring(category, "S144", "Information security policies")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C5"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D5"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E5"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F5"] = new Cell("") { Format = ColumnSubHeaderFormat };

			// Passing empty applicable, compliance and references strings makes CreateGeneralCell
			// treat this as a group row. The description is bold and columns C, D and F are left
			// empty.
			CreateGeneralCell(worksheet, 6, IL8NHelper._getstring(category, "S10", "A.5.1"), IL8NHelper._getstring(category, "S145", "Management direction for information security"), "", "", "", "");
			// Both applicable and compliance are fixed to the localized Yes, so this row reports
			// compliance without consulting the helper. SetIssueCell then leaves its issue cell
			// empty.
			CreateGeneralCell(worksheet, 7, IL8NHelper._getstring(category, "S11", "A.5.1.1"), IL8NHelper._getstring(category, "S146", "Policies for information security"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S279", "Information Security Policies and Procedures"), "");
			// A.5.1.2 >12 months
			bool complianceQuestionnaire_5_1_2 = helper.ISOComplianceQuestionnaire_5_1_2();
			// CheckWithCompensating turns the survey result into the column D text. A true result
			// gives Yes. A false result with a compensating entry for the given issue text gives
			// the compensating-worksheet pointer. A false result without one gives No, which
			// CreateGeneralCell turns into a red risk-treatment pointer in column F.
			string complianceQuestionnaire_5_1_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_5_1_2, "POLICY LAST REVIEWED LONGER THAN ONE YEAR AGO");
			// A.5.1.2 sits in row 8, just before the range getSumOfIssue scans, so a No here shows
			// in the sheet but is not counted there.
			CreateGeneralCell(worksheet, 8, IL8NHelper._getstring(category, "S12", "A.5.1.2"), IL8NHelper._getstring(category, "S147", "Review of the policies for information security"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_5_1_2_wCompensating, IL8NHelper._getstring(category, "S280", "Information Security Policies and Procedures - Review; ISO 27001 Compliance Questionnaire - Information Security Policy; Evidence of Compliance - Information Security Policies"), "");

		}

		/// <summary>
		/// Writes the A.6 section into rows 9 to 18: two group rows, A.6.1 and A.6.2, each followed
		/// by its controls.
		/// </summary>
		private static void DisplayOrganization(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A9"] = new Cell(IL8NHelper._getstring(category, "S13", "A.6")) { Format = ColumnSubHeaderFormat };
			worksheet["B9"] = new Cell(IL8NHelper._getstring(category, "S148", "Organization of information security")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C9"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D9"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E9"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F9"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 10, IL8NHelper._getstring(category, "S14", "A.6.1"), IL8NHelper._getstring(category, "S149", "Internal organization"), "", "", "", "");
			CreateGeneralCell(worksheet, 11, IL8NHelper._getstring(category, "S15", "A.6.1.1"), IL8NHelper._getstring(category, "S150", "Information security roles and responsibilities"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S281", "Information Security Policies and Procedures - Security Roles and Responsibilities"), "");
			CreateGeneralCell(worksheet, 12, IL8NHelper._getstring(category, "S16", "A.6.1.2"), IL8NHelper._getstring(category, "S151", "Segregation of duties"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S281", "Information Security Policies and Procedures - Security Roles and Responsibilities"), "");
			// A.6.1.3 and A.6.1.3 Attachment are supplementary, if one is answered then they are in compliance
			bool complianceQuestionnaire_6_1_3 = helper.ISOComplianceQuestionnaire_6_1_3();
			// A.6.1.3 has two sources, the questionnaire answer and its attachment, and either one
			// being true is enough.
			bool complianceQuestionnaire_6_1_3_Attachment = helper.ISOComplianceQuestionnaire_6_1_3_Attachment();
			bool sup_complianceCheck = true;
			// The flag turns false only when both sources are false. For example, questionnaire
			// false and attachment true leave the flag true, so the row shows Yes and the
			// compensating answer has no effect.
			if (!complianceQuestionnaire_6_1_3 && !complianceQuestionnaire_6_1_3_Attachment) sup_complianceCheck = false;
			string supCheck_wCompensating = CheckWithCompensating(helper, sup_complianceCheck, "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
			// The combined flag then goes through CheckWithCompensating like any single check,
			// using the contact-with-authorities issue text.
			CreateGeneralCell(worksheet, 13, IL8NHelper._getstring(category, "S17", "A.6.1.3"), IL8NHelper._getstring(category, "S152", "Contact with authorities"), IL8NHelper._getstring(category, "S337", "Yes"), supCheck_wCompensating, IL8NHelper._getstring(category, "S282", "Information Security Policies and Procedures - Contact with Authorities; ISO 27001 Compliance Questionnaire - Contact with authorities; Evidence of Compliance - Organisation of Information Security"), "");
			// A.6.1.4
			bool complianceQuestionnaire_6_1_4 = helper.ISOComplianceQuestionnaire_6_1_4();
			string complianceQuestionnaire_6_1_4_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_6_1_4, "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED");
			CreateGeneralCell(worksheet, 14, IL8NHelper._getstring(category, "S18", "A.6.1.4"), IL8NHelper._getstring(category, "S153", "Contact with special interest groups"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_6_1_4_wCompensating, IL8NHelper._getstring(category, "S283", "Information Security Policies and Procedures - Contact with special interest groups; ISO 27001 Compliance Questionnaire - Contact with special interest groups; Evidence of Compliance - Organisation of Information Security"), "");
			// A.6.1.5
			bool complianceQuestionnaire_6_1_5 = helper.ISOComplianceQuestionnaire_6_1_5();
			string complianceQuestionnaire_6_1_5_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_6_1_5, "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS");
			// A.6.1.5 follows the single-check pattern, with the project management issue text as
			// the compensating key.
			CreateGeneralCell(worksheet, 15, IL8NHelper._getstring(category, "S19", "A.6.1.5"), IL8NHelper._getstring(category, "S154", "Information security in project management"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_6_1_5_wCompensating, IL8NHelper._getstring(category, "S284", "Information Security Policies and Procedures - Information security in project management; ISO 27001 Compliance Questionnaire - Information security in project management; Evidence of Compliance - Organisation of Information Security"), "");


			CreateGeneralCell(worksheet, 16, IL8NHelper._getstring(category, "S20", "A.6.2"), IL8NHelper._getstring(category, "S155", "Mobile devices and teleworking"), "", "", "", "");
			// A.6.2.1
			bool complianceQuestionnaire_6_2_1 = helper.ISOComplianceQuestionnaire_HasMDM();
			// The mobile device and teleworking rows use the helper's MDM and remote-access checks
			// instead of numbered questionnaire methods. Each still goes through
			// CheckWithCompensating with its own issue text.
			string complianceQuestionnaire_6_2_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_6_2_1, "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED");
			CreateGeneralCell(worksheet, 17, IL8NHelper._getstring(category, "S21", "A.6.2.1"), IL8NHelper._getstring(category, "S156", "Mobile device policy"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_6_2_1_wCompensating, IL8NHelper._getstring(category, "S285", "Information Security Policies and Procedures - Mobile Device Policy; ISO 27001 Compliance Questionnaire - Mobile Device and Teleworking; Evidence of Compliance - Organisation of Information Security"), "");
			// A.6.2.2
			bool complianceQuestionnaire_6_2_2 = helper.ISOComplianceQuestionnaire_HasRemoteAccess();
			string complianceQuestionnaire_6_2_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_6_2_2, "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED");
			CreateGeneralCell(worksheet, 18, IL8NHelper._getstring(category, "S22", "A.6.2.2"), IL8NHelper._getstring(category, "S157", "Teleworking"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_6_2_2_wCompensating, IL8NHelper._getstring(category, "S286", "Information Security Policies and Procedures - Teleworking; ISO 27001 Compliance Questionnaire - Mobile Device and Teleworking; Evidence of Compliance - Organisation of Information Security"), "");
		}

		/// <summary>
		/// Writes the A.7 section into rows 19 to 28: group rows 7.1, 7.2 and 7.3, four
		/// survey-driven controls and two fixed Yes rows.
		/// </summary>
		private static void DisplayHumanRes(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A19"] = new Cell(IL8NHelper._getstring(category, "S23", "A.7")) { Format = ColumnSubHeaderFormat };
			worksheet["B19"] = new Cell(IL8NHelper._getstring(category, "S158", "Human resource security")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C19"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D19"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E19"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F19"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 20, IL8NHelper._getstring(category, "S24", "7.1"), IL8NHelper._getstring(category, "S159", "Prior to employment"), "", "", "", "");
			// A.7.1.1
			bool complianceQuestionnaire_7_1_1 = helper.ISOComplianceQuestionnaire_7_1_1();
			// Each survey-driven control pairs a helper query with a distinct issue text. That
			// text is what checkCCW is asked about when the query returns false.
			string complianceQuestionnaire_7_1_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_7_1_1, "BACKGROUND CHECKS NOT PERFORMED");
			CreateGeneralCell(worksheet, 21, IL8NHelper._getstring(category, "S25", "7.1.1"), IL8NHelper._getstring(category, "S160", "Screening"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_7_1_1_wCompensating, IL8NHelper._getstring(category, "S287", "Information Security Policies and Procedures - Human Resource Security; ISO 27001 Compliance Questionnaire - Human Resource Security"), "");
			// A.7.1.2 correlates with A.8.1.3
			bool complianceQuestionnaire_7_1_2 = helper.ISOComplianceQuestionnaire_7_1_2();
			string complianceQuestionnaire_7_1_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_7_1_2, "INADEQUATE TERMS AND CONDITIONS OF EMPLOYMENT");
			// 7.1.2 shares the human resource security references with 7.1.1. Only its helper
			// query and issue text differ.
			CreateGeneralCell(worksheet, 22, IL8NHelper._getstring(category, "S26", "7.1.2"), IL8NHelper._getstring(category, "S161", "Terms and conditions of employment"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_7_1_2_wCompensating, IL8NHelper._getstring(category, "S287", "Information Security Policies and Procedures - Human Resource Security; ISO 27001 Compliance Questionnaire - Human Resource Security"), "");

			CreateGeneralCell(worksheet, 23, IL8NHelper._getstring(category, "S27", "7.2"), IL8NHelper._getstring(category, "S162", "During employment"), "", "", "", "");
			// The 7.2.1 and 7.2.3 rows pass Yes for both columns, so no helper call feeds them and
			// their issue cells stay empty.
			CreateGeneralCell(worksheet, 24, IL8NHelper._getstring(category, "S28", "7.2.1"), IL8NHelper._getstring(category, "S163", "Management responsibilities"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), "");
			// A.7.2.2
			bool complianceQuestionnaire_7_2_2 = helper.ISOComplianceQuestionnaire_7_2_2();
			string complianceQuestionnaire_7_2_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_7_2_2, "LACK OF INFORMATION SECURITY AWARENESS TRAINING");
			CreateGeneralCell(worksheet, 25, IL8NHelper._getstring(category, "S29", "7.2.2"), IL8NHelper._getstring(category, "S164", "Information security awareness, education, and training"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_7_2_2_wCompensating, IL8NHelper._getstring(category, "S289", "Information Security Policies and Procedures - Information Security Awareness and Training; ISO 27001 Compliance Questionnaire - Information Security Awareness and Training"), "");
			CreateGeneralCell(worksheet, 26, IL8NHelper._getstring(category, "S30", "7.2.3"), IL8NHelper._getstring(category, "S165", "Disciplinary process"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), "");

			CreateGeneralCell(worksheet, 27, IL8NHelper._getstring(category, "S31", "7.3"), IL8NHelper._getstring(category, "S166", "Termination and change of employment"), "", "", "", "");
			// 7.3.1 is the only control under the 7.3 group and is driven by the survey like
			// 7.1.1.
			bool complianceQuestionnaire_7_3_1 = helper.ISOComplianceQuestionnaire_7_3_1();
			string complianceQuestionnaire_7_3_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_7_3_1, "LACK OF DOCUMENTED OFF-BOARDING FOR EMPLOYEES SECURITY RESPONSIBILITIES");
			CreateGeneralCell(worksheet, 28, IL8NHelper._getstring(category, "S32", "7.3.1"), IL8NHelper._getstring(category, "S167", "Termination or change of employment responsibilities"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_7_3_1_wCompensating, IL8NHelper._getstring(category, "S288", "Information Security Policies and Procedures - Human Resource Security"), "");
		}

		/// <summary>
		/// Writes the A.8 section into rows 29 to 42. It mixes asset-inventory checks,
		/// questionnaire checks and two walkthrough-based checks for media handling.
		/// </summary>
		private static void DisplayAssetManagement(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A29"] = new Cell(IL8NHelper._getstring(category, "S33", "A.8")) { Format = ColumnSubHeaderFormat };
			worksheet["B29"] = new Cell(IL8NHelper._getstring(category, "S168", "Asset management")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C29"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D29"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E29"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F29"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 30, IL8NHelper._getstring(category, "S34", "8.1"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"), "", "", "", "");
			//A.8.1.1
			bool complianceQuestionnaire_8_1_1 = helper.AssetInv_Authorized();
			// Inventory of assets is judged by AssetInv_Authorized. Its compensating lookup uses
			// the UNAUTHORISED USER issue text, the same text 9.2.5 passes in the access control
			// section.
			string complianceQuestionnaire_8_1_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_8_1_1, "UNAUTHORISED USER");
			CreateGeneralCell(worksheet, 31, IL8NHelper._getstring(category, "S35", "8.1.1"), IL8NHelper._getstring(category, "S170", "Inventory of assets"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_1_1_wCompensating, IL8NHelper._getstring(category, "S290", "Asset Inventory Worksheet"), "");
			//A.8.1.2
			bool complianceQuestionnaire_8_1_2 = helper.AssetInv_Not_Owned();
			// Ownership of assets takes the AssetInv_Not_Owned result as its flag as it stands:
			// true gives Yes, and false goes on to the compensating lookup for UNOWNED ASSET.
			string complianceQuestionnaire_8_1_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_8_1_2, "UNOWNED ASSET");
			CreateGeneralCell(worksheet, 32, IL8NHelper._getstring(category, "S36", "8.1.2"), IL8NHelper._getstring(category, "S171", "Ownership of assets"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_1_2_wCompensating, IL8NHelper._getstring(category, "S290", "Asset Inventory Worksheet"), "");
			CreateGeneralCell(worksheet, 33, IL8NHelper._getstring(category, "S37", "8.1.3"), IL8NHelper._getstring(category, "S172", "Acceptable use of assets"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S291", "Information Security Policies and Procedures - Asset Management"), "");
			CreateGeneralCell(worksheet, 34, IL8NHelper._getstring(category, "S38", "8.1.4"), IL8NHelper._getstring(category, "S173", "Return of assets"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S292", "Information Security Policies and Procedures - Asset Management; ISO 27001 Compliance Questionnaire - Employee Termination"), "");

			CreateGeneralCell(worksheet, 35, IL8NHelper._getstring(category, "S39", "8.2"), IL8NHelper._getstring(category, "S174", "Information classification"), "", "", "", "");
			CreateGeneralCell(worksheet, 36, IL8NHelper._getstring(category, "S40", "8.2.1"), IL8NHelper._getstring(category, "S175", "Classification of information"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S294", "Information Security Policies and Procedures - Information Classification and Labelling"), "");
			// A.8.2.2
			bool complianceQuestionnaire_8_2_2 = helper.ISOComplianceQuestionnaire_8_2_2();
			// 8.2.2 follows the single-check pattern with the labelling-process issue text. 8.2.1
			// and 8.2.3 around it are fixed Yes rows.
			string complianceQuestionnaire_8_2_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_8_2_2, "LACK OF DOCUMENTED INFORMATION LABELLING PROCESS");
			CreateGeneralCell(worksheet, 37, IL8NHelper._getstring(category, "S41", "8.2.2"), IL8NHelper._getstring(category, "S176", "Labelling of information"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_2_2_wCompensating, IL8NHelper._getstring(category, "S293", "Information Security Policies and Procedures - Information Classification and Labelling;  ISO 27001 Compliance Questionnaire - Information Classification and Labelling"), "");
			CreateGeneralCell(worksheet, 38, IL8NHelper._getstring(category, "S42", "8.2.3"), IL8NHelper._getstring(category, "S177", "Handling of assets"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S294", "Information Security Policies and Procedures - Information Classification and Labelling"), "");

			CreateGeneralCell(worksheet, 39, IL8NHelper._getstring(category, "S43", "8.3"), IL8NHelper._getstring(category, "S178", "Media handling"), "", "", "", "");
			// A.8.3.1 Generation A - due to media storages appearing in Walk-Through Section
			bool complianceQuestionnaire_8_3_1 = helper.Walkthrough_8_3_1();
			// The walkthrough rows call a CheckWithCompensating variant that asks walkthrough831
			// instead of checkCCW. 8.3.1 and 8.3.2 pass the same issue text but reach different
			// helper methods.
			string complianceQuestionnaire_8_3_1_wCompensating = CheckWithCompensatingWalkthrough831(helper, complianceQuestionnaire_8_3_1, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 40, IL8NHelper._getstring(category, "S44", "8.3.1"), IL8NHelper._getstring(category, "S179", "Media handling"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_3_1_wCompensating, IL8NHelper._getstring(category, "S295", "Information Security Policies and Procedures - Management of removable media; Site Walkthrough Checklist"), "");
			// A.8.3.2
			bool complianceQuestionnaire_8_3_2 = helper.Walkthrough_8_3_2();
			string complianceQuestionnaire_8_3_2_wCompensating = CheckWithCompensatingWalkthrough832(helper, complianceQuestionnaire_8_3_2, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 41, IL8NHelper._getstring(category, "S45", "8.3.2"), IL8NHelper._getstring(category, "S180", "Disposal of media"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_3_2_wCompensating, IL8NHelper._getstring(category, "S295", "Information Security Policies and Procedures - Management of removable media; Site Walkthrough Checklist"), "");
			// A.8.3.3
			bool complianceQuestionnaire_8_3_3 = helper.ISOComplianceQuestionnaire_8_3_3();
			// 8.3.3 returns to the plain questionnaire pattern, with the physical media transfer
			// issue text.
			string complianceQuestionnaire_8_3_3_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_8_3_3, "BEST PRACTICES NOT ADHERED TO DURING PHYSICAL MEDIA TRANSFER");
			CreateGeneralCell(worksheet, 42, IL8NHelper._getstring(category, "S46", "8.3.3"), IL8NHelper._getstring(category, "S181", "Physical media transfer"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_8_3_3_wCompensating, IL8NHelper._getstring(category, "S296", "Information Security Policies and Procedures - Management of removable media; ISO 27001 Compliance Questionnaire - Media Handling"), "");
		}

		/// <summary>
		/// Writes the A.9 section into rows 43 to 61. Besides single questionnaire checks, it
		/// combines several account and password checks, and two of the results are each reused for
		/// a pair of rows.
		/// </summary>
		private static void DisplayAccessControl(Worksheet worksheet, GDPRSurveyHelper helper, IReportStyle reportStyle) {
			worksheet["A43"] = new Cell(IL8NHelper._getstring(category, "S47", "A.9")) { Format = ColumnSubHeaderFormat };
			worksheet["B43"] = new Cell(IL8NHelper._getstring(category, "S182", "Access control")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C43"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D43"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E43"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F43"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 44, IL8NHelper._getstring(category, "S47", "9.1"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"), "", "", "", "");
			CreateGeneralCell(worksheet, 45, IL8NHelper._getstring(category, "S49", "9.1.1"), IL8NHelper._getstring(category, "S184", "Access control policy"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");
			CreateGeneralCell(worksheet, 46, IL8NHelper._getstring(category, "S50", "9.1.2"), IL8NHelper._getstring(category, "S185", "Access to networks and network services"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");

			CreateGeneralCell(worksheet, 47, IL8NHelper._getstring(category, "S51", "9.2"), IL8NHelper._getstring(category, "S169", "Responsibilities for assets"), "", "", "", "");
			//A.9.2.1
			bool complianceQuestionnaire_9_2_1 = helper.ISOComplianceQuestionnaire_9_2();
			// 9.2.1 is driven by ISOComplianceQuestionnaire_9_2 and checked against the provision
			// and deprovision issue text.
			string complianceQuestionnaire_9_2_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_9_2_1, "MISSING PROVISION DEPROVISION PROCEDURE");
			CreateGeneralCell(worksheet, 48, IL8NHelper._getstring(category, "S52", "9.2.1"), IL8NHelper._getstring(category, "S187", "User registration and de-registration"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_9_2_1_wCompensating, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");
			CreateGeneralCell(worksheet, 49, IL8NHelper._getstring(category, "S53", "9.2.2"), IL8NHelper._getstring(category, "S188", "User access provisioning"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");
			//A.9.2.3 correlates with GDPR 16G
			bool gdpr_pci_potantialOrFormerEmployee = GetAccountData(helper, _reportStyle);
			// GetAccountData, called just above with the static _reportStyle, returns true when
			// any generic, former-employee or vendor account issue is found. CCWGetAccountData
			// interprets that flag. Under getSumOfIssue, the style is whatever the last generation
			// stored.
			string gdpr_pci_potantialOrFormerEmployee_wCompensating = CCWGetAccountData(helper, gdpr_pci_potantialOrFormerEmployee);
			// The text computed above is used unchanged for both 9.2.3 and 9.2.4, so rows 50 and
			// 51 always show the same compliance status.
			CreateGeneralCell(worksheet, 50, IL8NHelper._getstring(category, "S54", "9.2.3"), IL8NHelper._getstring(category, "S189", "Management of privileged access rights"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_potantialOrFormerEmployee_wCompensating, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");
			//A.9.2.4 correlates with GDPR 16G
			CreateGeneralCell(worksheet, 51, IL8NHelper._getstring(category, "S55", "9.2.4"), IL8NHelper._getstring(category, "S190", "Management of secret authentication information of users"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_potantialOrFormerEmployee_wCompensating, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy"), "");
			//A.9.2.5
			//Ensure that no unauthorized user accounts are present
			bool anyUnauthorizedUsers = helper.Any_Unauthorized_User();
			// The Any_Unauthorized_User result is used as the flag as it stands: true yields Yes,
			// and false goes on to the compensating lookup for UNAUTHORISED USER.
			string anyUnauthorizedUsers_wCompensating = CheckWithCompensating(helper, anyUnauthorizedUsers, "UNAUTHORISED USER");
			CreateGeneralCell(worksheet, 52, IL8NHelper._getstring(category, "S56", "9.2.5"), IL8NHelper._getstring(category, "S191", "Review of user access rights"), IL8NHelper._getstring(category, "S337", "Yes"), anyUnauthorizedUsers_wCompensating, IL8NHelper._getstring(category, "S298", "Information Security Policies and Procedures - Access control policy; User Access Rights Review Worksheet; Evidence of Compliance - User Access Management"), "");
			//A.9.2.6  also related to 5.2.5 GDPR
			var ccw_gdpr_issue_cc1 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "POTENTIAL TERMINATED USERS");
			// 9.2.6 is decided only from compensating entries for two issues, terminated users and
			// unauthorised users, with no survey check.
			var ccw_gdpr_issue_cc2 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "UNAUTHORISED USER");
			// The first branch below needs a list with more than one entry. If either list has two
			// or more entries and at least one is resolved, the row gets the compensating pointer.
			// A list with exactly one resolved entry fails the Count > 1 test and does not
			// qualify.
			string complianceA926_ccw = "";
			// If a resolved ccw is found for either issue
			if ((ccw_gdpr_issue_cc1.Count > 1 && ccw_gdpr_issue_cc1.Any(x => x.resolved)) || (ccw_gdpr_issue_cc2.Count > 1 && ccw_gdpr_issue_cc2.Any(x => x.resolved)))
			{
				complianceA926_ccw = IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
			{
				// Otherwise, two or more entries with any unresolved one give Yes. Anything else,
				// including both lists empty or holding a single entry each, gives No, which
				// CreateGeneralCell turns into a risk-treatment pointer.
				if ((ccw_gdpr_issue_cc1.Count > 1 && ccw_gdpr_issue_cc1.Any(x => !x.resolved)) || (ccw_gdpr_issue_cc2.Count > 1 && ccw_gdpr_issue_cc2.Any(x => !x.resolved)))
					complianceA926_ccw = IL8NHelper._getstring(category, "S337", "Yes");
				else
					complianceA926_ccw = IL8NHelper._getstring(category, "S339", "No");
			}
			// The references join two lookups, S297 and S453; the default text of the second
			// starts with its own semicolon separator.
			CreateGeneralCell(worksheet, 53, IL8NHelper._getstring(category, "S57", "9.2.6"), IL8NHelper._getstring(category, "S192", "Removal or adjustment of access rights"), IL8NHelper._getstring(category, "S337", "Yes"), complianceA926_ccw, IL8NHelper._getstring(category, "S297", "Information Security Policies and Procedures - Access control policy") + IL8NHelper._getstring(category, "S453", "; Evidence of Compliance - User Access"), "");

			CreateGeneralCell(worksheet, 54, IL8NHelper._getstring(category, "S58", "9.3"), IL8NHelper._getstring(category, "S193", "User responsibilities"), "", "", "", "");
			CreateGeneralCell(worksheet, 55, IL8NHelper._getstring(category, "S59", "9.3.1"), IL8NHelper._getstring(category, "S194", "Use of secret authentication information"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S299", "Information Security Policies and Procedures - User responsibilities"), "");

			CreateGeneralCell(worksheet, 56, IL8NHelper._getstring(category, "S60", "9.4"), IL8NHelper._getstring(category, "S195", "System and application access control"), "", "", "", "");
			//A.9.4.1
			// Refers to Active Directory account generic accounts
			bool complianceQuestionnaire_9_4_1 = (helper.GDPR_PCI_PotentialGenericAccounts().Count > 0) ? false : true;
			// 9.4.1 is compliant only when GDPR_PCI_PotentialGenericAccounts returns an empty
			// list. Any entry makes the flag false and sends it to the compensating lookup.
			string complianceQuestionnaire_9_4_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_9_4_1, "POTENTIAL GENERIC ACCOUNTS FOUND");
			CreateGeneralCell(worksheet, 57, IL8NHelper._getstring(category, "S61", "9.4.1 "), IL8NHelper._getstring(category, "S196", "Information access restrictions"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_9_4_1_wCompensating, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), "");
			CreateGeneralCell(worksheet, 58, IL8NHelper._getstring(category, "S62", "9.4.2"), IL8NHelper._getstring(category, "S197", "Secure log-on procedures"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), "");
			// Correlates with GDPR 20b - 20i
			//Very similar to PCI
			bool gdpr_pci_passwordSystem = GetPasswordSystem(helper);
			// GetPasswordSystem is true only when all five password checks return empty lists.
			// CCWGetPasswordSystem combines that result with the five password compensating
			// issues, and the resulting text is shown for both 9.4.3 and 9.4.4.
			string gdpr_pci_passwordSystem_wCompensating = CCWGetPasswordSystem(helper, gdpr_pci_passwordSystem);
			//A.9.4.3
			CreateGeneralCell(worksheet, 59, IL8NHelper._getstring(category, "S63", "9.4.3"), IL8NHelper._getstring(category, "S198", "Password management system"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_passwordSystem_wCompensating, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), "");
			//A.9.4.4
			CreateGeneralCell(worksheet, 60, IL8NHelper._getstring(category, "S64", "9.4.4"), IL8NHelper._getstring(category, "S199", "Use of privileged utility programs"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_passwordSystem_wCompensating, IL8NHelper._getstring(category, "S300", "Information Security Policies and Procedures - Access Control Policy; Evidence of Compliance - User access management"), "");
			//A.9.4.5
			bool complianceQuestionnaire_9_4_5 = helper.ISOComplianceQuestionnaire_9_4_5();
			// 9.4.5 follows the single-check pattern with the source-code access issue text.
			string complianceQuestionnaire_9_4_5_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_9_4_5, "BEST PRACTICES NOT ADHERED TO REGARDING ACCESS TO PROGRAM SOURCE CODE");
			CreateGeneralCell(worksheet, 61, IL8NHelper._getstring(category, "S65", "9.4.5"), IL8NHelper._getstring(category, "S200", "Access control to program source code"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_9_4_5_wCompensating, IL8NHelper._getstring(category, "S301", "Information Security Policies and Procedures - Access Control Policy; ISO 27001 Compliance Questionnaire - Access control to program source; Evidence of Compliance - User access management"), "");

		}

		/// <summary>
		/// Writes the A.10 section into rows 62 to 65. Both cryptographic controls ask the same
		/// questionnaire method with the same issue text.
		/// </summary>
		private static void DisplayCryptography(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A62"] = new Cell(IL8NHelper._getstring(category, "S66", "A.10")) { Format = ColumnSubHeaderFormat };
			worksheet["B62"] = new Cell(IL8NHelper._getstring(category, "S201", "Cryptography")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C62"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D62"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E62"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F62"] = new Cell("") { Format = ColumnSubHeaderFormat };

			// If Cryptographic for questionnaire is false - assume policies and keys are not formalized.
			CreateGeneralCell(worksheet, 63, IL8NHelper._getstring(category, "S67", "10.1"), IL8NHelper._getstring(category, "S202", "Cryptographic controls"), "", "", "", "");
			//A.10.1.1
			bool complianceQuestionnaire_10 = helper.ISOComplianceQuestionnaire_10();
			string complianceQuestionnaire_10_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_10, "DOCUMENTATION OF CRYPTOGRAPHIC CONTROLS PROCEDURES NOT PROVIDED");
			CreateGeneralCell(worksheet, 64, IL8NHelper._getstring(category, "S68", "10.1.1"), IL8NHelper._getstring(category, "S203", "Policy on the use of cryptographic controls"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_10_wCompensating, IL8NHelper._getstring(category, "S302", "Information Security Policies and Procedures - Cryptography; ISO 27001 Compliance Questionnaire - Cryptography; Evidence of Compliance - Cryptography"), "");
			//A.10.1.2
			bool complianceQuestionnaire_10_1_2 = helper.ISOComplianceQuestionnaire_10();
			string complianceQuestionnaire_10_1_2_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_10_1_2, "DOCUMENTATION OF CRYPTOGRAPHIC CONTROLS PROCEDURES NOT PROVIDED");
			CreateGeneralCell(worksheet, 65, IL8NHelper._getstring(category, "S69", "10.1.2"), IL8NHelper._getstring(category, "S204", "Key management"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_10_1_2_wCompensating, IL8NHelper._getstring(category, "S302", "Information Security Policies and Procedures - Cryptography; ISO 27001 Compliance Questionnaire - Cryptography; Evidence of Compliance - Cryptography"), "");

		}

		/// <summary>
		/// Writes the A.11 section into rows 66 to 83. Six controls come from site walkthrough
		/// answers, each through its own CheckWithCompensating variant. One comes from the screen
		/// lock check, and the remaining eight are fixed Yes rows.
		/// </summary>
		private static void DisplayPhysicalEnvironmental(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A66"] = new Cell(IL8NHelper._getstring(category, "S70", "A.11")) { Format = ColumnSubHeaderFormat };
			worksheet["B66"] = new Cell(IL8NHelper._getstring(category, "S205", "Physical and environmental security")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C66"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D66"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E66"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F66"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 67, IL8NHelper._getstring(category, "S71", "11.1"), IL8NHelper._getstring(category, "S206", "Secure areas"), "", "", "", "");
			//A.11.1.1
			bool complianceQuestionnaire_11_1_1 = helper.Walkthrough_11_1_1_A_G();
			// All walkthrough rows pass the same issue text, but each variant asks a different
			// helper method, walkthrough1 to walkthrough6, so the compensating answer can differ
			// per row.
			string complianceQuestionnaire_11_1_1_wCompensating = CheckWithCompensatingWalkthrough1(helper, complianceQuestionnaire_11_1_1, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 68, IL8NHelper._getstring(category, "S72", "11.1.1"), IL8NHelper._getstring(category, "S207", "Physical security perimeter"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_1_1_wCompensating, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), "");
			//A.11.1.2
			bool complianceQuestionnaire_11_1_2 = helper.Walkthrough_11_2_1_A_E();
			// 11.1.2 takes its flag from Walkthrough_11_2_1_A_E and 11.1.3 from
			// Walkthrough_11_3_1_A_D. This class pairs helper methods with controls only at these
			// call sites.
			string complianceQuestionnaire_11_1_2_wCompensating = CheckWithCompensatingWalkthrough2(helper, complianceQuestionnaire_11_1_2, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 69, IL8NHelper._getstring(category, "S73", "11.1.2"), IL8NHelper._getstring(category, "S208", "Physical entry controls"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_1_2_wCompensating, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), "");
			//A.11.1.3
			bool complianceQuestionnaire_11_1_3 = helper.Walkthrough_11_3_1_A_D();
			string complianceQuestionnaire_11_1_3_wCompensating = CheckWithCompensatingWalkthrough3(helper, complianceQuestionnaire_11_1_3, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 70, IL8NHelper._getstring(category, "S74", "11.1.3"), IL8NHelper._getstring(category, "S209", "Securing offices, rooms and facilities"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_1_3_wCompensating, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), "");
			//A.11.1.4 policy+
			CreateGeneralCell(worksheet, 71, IL8NHelper._getstring(category, "S75", "11.1.4"), IL8NHelper._getstring(category, "S210", "Protection against external and environmental threats"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.1.5 policy
			CreateGeneralCell(worksheet, 72, IL8NHelper._getstring(category, "S76", "11.1.5"), IL8NHelper._getstring(category, "S211", "Working in secure areas"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.1.6
			CreateGeneralCell(worksheet, 73, IL8NHelper._getstring(category, "S77", "11.1.6"), IL8NHelper._getstring(category, "S212", "Delivery and loading areas"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");

			CreateGeneralCell(worksheet, 74, IL8NHelper._getstring(category, "S78", "11.2 "), IL8NHelper._getstring(category, "S213", "Equipment"), "", "", "", "");
			//A.11.2.1
			bool complianceQuestionnaire_11_2_1 = helper.Walkthrough_11_2_1_B_C();
			string complianceQuestionnaire_11_2_1_wCompensating = CheckWithCompensatingWalkthrough4(helper, complianceQuestionnaire_11_2_1, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 75, IL8NHelper._getstring(category, "S79", "11.2.1"), IL8NHelper._getstring(category, "S214", "Equipment siting and protection"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_2_1_wCompensating, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), "");
			//A.11.2.2
			CreateGeneralCell(worksheet, 76, IL8NHelper._getstring(category, "S80", "11.2.2"), IL8NHelper._getstring(category, "S215", "Supporting utilities"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.2.3
			bool complianceQuestionnaire_11_2_3 = helper.Walkthrough_11_2_3();
			string complianceQuestionnaire_11_2_3_wCompensating = CheckWithCompensatingWalkthrough5(helper, complianceQuestionnaire_11_2_3, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 77, IL8NHelper._getstring(category, "S81", "11.2.3"), IL8NHelper._getstring(category, "S216", "Cabling security"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_2_3_wCompensating, IL8NHelper._getstring(category, "S303", "Information Security Policies and Procedures - Physical and environmental security; Site Walkthrough Checklist"), "");
			//A.11.2.4
			CreateGeneralCell(worksheet, 78, IL8NHelper._getstring(category, "S82", "11.2.4"), IL8NHelper._getstring(category, "S217", "Equipment maintenance"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.2.5
			CreateGeneralCell(worksheet, 79, IL8NHelper._getstring(category, "S83", "11.2.5"), IL8NHelper._getstring(category, "S218", "Removal of assets"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.2.6
			CreateGeneralCell(worksheet, 80, IL8NHelper._getstring(category, "S84", "11.2.6"), IL8NHelper._getstring(category, "S219", "Security of equipment and assets off-premises"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.2.7
			CreateGeneralCell(worksheet, 81, IL8NHelper._getstring(category, "S85", "11.2.7"), IL8NHelper._getstring(category, "S220", "Secure disposal or re-use of equipment"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S304", "Information Security Policies and Procedures - Physical and environmental security"), "");
			//A.11.2.8
			bool complianceQuestionnaire_11_2_8 = (helper.GDPR_HIPAA_ScreenLockoutTurnedOff().Count > 0) ? false : true;
			// 11.2.8 is compliant only when GDPR_HIPAA_ScreenLockoutTurnedOff returns no entries.
			// Any entry sends the row to the compensating lookup for the screen lock issue.
			string complianceQuestionnaire_11_2_8_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_11_2_8, "AUTOMATIC SCREEN LOCK NOT TURNED ON");
			CreateGeneralCell(worksheet, 82, IL8NHelper._getstring(category, "S86", "11.2.8"), IL8NHelper._getstring(category, "S221", "Unattended user equipment"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_2_8_wCompensating, IL8NHelper._getstring(category, "S306", "Information Security Policies and Procedures - Physical and environmental security; Evidence of Compliance - Screen Lock Settings"), "");
			//A.11.2.9
			bool complianceQuestionnaire_11_2_9 = helper.Walkthrough_11_2_9();
			// 11.2.9 is the last walkthrough row and uses the sixth variant. Its references name
			// both the screen lock evidence and the walkthrough checklist.
			string complianceQuestionnaire_11_2_9_wCompensating = CheckWithCompensatingWalkthrough6(helper, complianceQuestionnaire_11_2_9, "ISSUES FOUND DURING WALK-THROUGH OF PHYSICAL ENVIRONMENT");
			CreateGeneralCell(worksheet, 83, IL8NHelper._getstring(category, "S87", "11.2.9"), IL8NHelper._getstring(category, "S222", "Clear desk and clear screen policy"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_11_2_9_wCompensating, IL8NHelper._getstring(category, "S307", "Information Security Policies and Procedures - Physical and environmental security; Evidence of Compliance - Screen Lock Settings;  Site Walkthrough Checklist"), "");

		}

		/// <summary>
		/// Writes the A.12 section into rows 84 to 105. The malware result is computed once and
		/// shown for four controls: 12.2.1, 12.4.2, 12.4.4 and 12.6.2.
		/// </summary>
		private static void DisplayOperationsSec(Worksheet worksheet, GDPRSurveyHelper helper, string[] savedServices) {
			worksheet["A84"] = new Cell(IL8NHelper._getstring(category, "S88", "A.12")) { Format = ColumnSubHeaderFormat };
			worksheet["B84"] = new Cell(IL8NHelper._getstring(category, "S223", "Operations security")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C84"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D84"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E84"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F84"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 85, IL8NHelper._getstring(category, "S89", "12.1"), IL8NHelper._getstring(category, "S224", "Operational procedures and responsibilities"), "", "", "", "");
			//A.12.1.1
			bool complianceQuestionnaire_12_1_1 = helper.ISOComplianceQuestionnaire_12_1_1();
			// 12.1.1 is the only survey-driven control under 12.1. Change management, capacity
			// management and environment separation are fixed Yes rows.
			string complianceQuestionnaire_12_1_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_12_1_1, "LACK OF DOCUMENTED OPERATING PROCEDURES");
			CreateGeneralCell(worksheet, 86, IL8NHelper._getstring(category, "S90", "12.1.1"), IL8NHelper._getstring(category, "S225", "Documented operating procedures"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_12_1_1_wCompensating, IL8NHelper._getstring(category, "S308", "Information Security Policies and Procedures - Documented operating procedures; ISO 27001 Compliance Questionnaire - Documented operating procedures"), "");
			//A.12.1.2
			CreateGeneralCell(worksheet, 87, IL8NHelper._getstring(category, "S91", "12.1.2"), IL8NHelper._getstring(category, "S226", "Change management"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S309", "Information Security Policies and Procedures - Documented operating procedures"), "");
			//A.12.1.3
			CreateGeneralCell(worksheet, 88, IL8NHelper._getstring(category, "S92", "12.1.3"), IL8NHelper._getstring(category, "S227", "Capacity management"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S309", "Information Security Policies and Procedures - Documented operating procedures"), "");
			//A.12.1.4
			CreateGeneralCell(worksheet, 89, IL8NHelper._getstring(category, "S93", "12.1.4"), IL8NHelper._getstring(category, "S228", "Separation of development, testing and operational environments"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S310", "Information Security Policies and Procedures - Documented operating procedures; Asset inventory worksheet"), "");

			CreateGeneralCell(worksheet, 90, IL8NHelper._getstring(category, "S94", "12.2"), IL8NHelper._getstring(category, "S229", "Protection from malware"), "", "", "", "");
			//A.12.2.1
			bool gdpr_pci_malwareControl = MalwareControl(helper, savedServices);
			// MalwareControl is true only when all five anti-virus and anti-spyware checks over
			// savedServices come back empty. CCWMalwareControl then produces the text reused in
			// the rows below.
			string gdpr_pci_malwareControl_wCompensating = CCWMalwareControl(helper, gdpr_pci_malwareControl);
			CreateGeneralCell(worksheet, 91, IL8NHelper._getstring(category, "S95", "12.2.1"), IL8NHelper._getstring(category, "S230", "Controls against malware"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_malwareControl_wCompensating, IL8NHelper._getstring(category, "S311", "Information Security Policies and Procedures - Protection from malware; Evidence of Compliance - Endpoint Security"), "");

			CreateGeneralCell(worksheet, 92, IL8NHelper._getstring(category, "S96", "12.3"), IL8NHelper._getstring(category, "S231", "Backup"), "", "", "", "");
			//A.12.3.1
			bool complianceQuestionnaire_12_3_1 = helper.BackupSolution();
			// Backup takes BackupSolution as its flag, with the backup policy issue text as the
			// compensating key.
			string complianceQuestionnaire_12_3_1_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_12_3_1, "LACK OF BACKUP POLICY");
			CreateGeneralCell(worksheet, 93, IL8NHelper._getstring(category, "S97", "12.3.1"), IL8NHelper._getstring(category, "S232", "Information Backup"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_12_3_1_wCompensating, IL8NHelper._getstring(category, "S312", "Information Security Policies and Procedures - Backup; Evidence of Compliance - Backup"), "");

			CreateGeneralCell(worksheet, 94, IL8NHelper._getstring(category, "S98", "12.4"), IL8NHelper._getstring(category, "S233", "Logging and Monitoring"), "", "", "", "");
			//A.12.4.1
			CreateGeneralCell(worksheet, 95, IL8NHelper._getstring(category, "S99", "12.4.1"), IL8NHelper._getstring(category, "S234", "Event logging"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), "");
			//A.12.4.2
			CreateGeneralCell(worksheet, 96, IL8NHelper._getstring(category, "S100", "12.4.2"), IL8NHelper._getstring(category, "S235", "Protection of log information"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_malwareControl_wCompensating, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), "");
			//A.12.4.3
			bool complianceQuestionnaire_12_4_3 = helper.GDPR_PCI_AdministrativeAccountAuditing();
			// 12.4.3 uses the administrative account auditing check directly as its flag.
			string complianceQuestionnaire_12_4_3_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_12_4_3, "ADMINISTRATIVE ACCOUNT AUDITING NOT ADEQUATELY ENABLED");
			CreateGeneralCell(worksheet, 97, IL8NHelper._getstring(category, "S101", "12.4.3"), IL8NHelper._getstring(category, "S236", "Administrator and operator log"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_12_4_3_wCompensating, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), "");
			//A.12.4.4
			CreateGeneralCell(worksheet, 98, IL8NHelper._getstring(category, "S102", "12.4.4"), IL8NHelper._getstring(category, "S237", "Clock synchronization"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_malwareControl_wCompensating, IL8NHelper._getstring(category, "S313", "Information Security Policies and Procedures - Logging and monitoring; Evidence of Compliance - Logging and monitoring; Login History Reports"), "");

			CreateGeneralCell(worksheet, 99, IL8NHelper._getstring(category, "S103", "12.5"), IL8NHelper._getstring(category, "S238", "Control of operational software"), "", "", "", "");
			//A.12.5.1
			CreateGeneralCell(worksheet, 100, IL8NHelper._getstring(category, "S104", "12.5.1"), IL8NHelper._getstring(category, "S239", "Installation of software on operational systems"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S314", "Information Security Policies and Procedures - Control of operational software"), "");

			CreateGeneralCell(worksheet, 101, IL8NHelper._getstring(category, "S105", "12.6"), IL8NHelper._getstring(category, "S240", "Technical vulnerability management"), "", "", "", "");
			//A.12.6.1
			bool scanCheck = ScanSummary(_internalScanList, _externalScansList);
			// ScanSummary reads the static scan lists and passes only when both are empty. Any
			// scan at all, internal or external, makes it false and leaves the row to
			// CCWScanSummary and its four vulnerability issues.
			string complianceQuestionnaire_12_6_1_wCompensating = CCWScanSummary(helper, scanCheck);
			CreateGeneralCell(worksheet, 102, IL8NHelper._getstring(category, "S106", "12.6.1"), IL8NHelper._getstring(category, "S241", "Management of technical vulnerabilities"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_12_6_1_wCompensating, IL8NHelper._getstring(category, "S315", "Information Security Policies and Procedures - Technical vulnerability management; Evidence of Compliance - Technical vulnerability management; External Vulnerability Scan summary; Internal Vulnerability Scan summary"), "");
			//A.12.6.2
			CreateGeneralCell(worksheet, 103, IL8NHelper._getstring(category, "S107", "12.6.2"), IL8NHelper._getstring(category, "S242", "Restriction on software installation"), IL8NHelper._getstring(category, "S337", "Yes"), gdpr_pci_malwareControl_wCompensating, IL8NHelper._getstring(category, "S316", "Information Security Policies and Procedures - Technical vulnerability management; Evidence of Compliance - Restriction on software installation"), "");

			CreateGeneralCell(worksheet, 104, IL8NHelper._getstring(category, "S108", "12.7"), IL8NHelper._getstring(category, "S243", "Information systems audit considerations"), "", "", "", "");
			//A.12.7.1
			CreateGeneralCell(worksheet, 105, IL8NHelper._getstring(category, "S109", "12.7.1"), IL8NHelper._getstring(category, "S244", "Information system audit control"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S317", "Information Security Policies and Procedures - Information systems audit controls"), "");
		}

		/// <summary>
		/// Writes the A.13 section into rows 106 to 115. Two controls are derived: 13.1.1 from
		/// compensating entries alone, and 13.2.2 from two survey checks combined.
		/// </summary>
		private static void DisplayCommunicationsSec(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A106"] = new Cell(IL8NHelper._getstring(category, "S110", "A.13")) { Format = ColumnSubHeaderFormat };
			worksheet["B106"] = new Cell(IL8NHelper._getstring(category, "S245", "Communications security")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C106"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D106"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E106"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F106"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 107, IL8NHelper._getstring(category, "S111", "13.1"), IL8NHelper._getstring(category, "S246", "Network security management"), "", "", "", "");
			//A.13.1.1
			var ccw_gdpr_issue_CN1 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "UNRESTRICTED WEB ACCESS FROM DPE");
			// 13.1.1 looks up compensating entries for unrestricted web access and for unknown
			// outbound communication. No survey check feeds this row.
			var ccw_gdpr_issue_CN2 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "OUTBOUND COMMUNICATION ALLOWED TO UNKNOWN SOURCE");
			string complianceCN1_ccw = "";
			// If a resolved ccw is found for either issue
			if ((ccw_gdpr_issue_CN1.Count > 1 && ccw_gdpr_issue_CN1.Any(x => x.resolved)) || (ccw_gdpr_issue_CN2.Count > 1 && ccw_gdpr_issue_CN2.Any(x => x.resolved)))
			{
				complianceCN1_ccw = IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
			{
				// There is no final No branch here. When neither list has two or more entries, the
				// text stays empty, so column D is blank with a new default format and column F
				// gets no issue pointer.
				if ((ccw_gdpr_issue_CN1.Count > 1 && ccw_gdpr_issue_CN1.Any(x => !x.resolved)) || (ccw_gdpr_issue_CN2.Count > 1 && ccw_gdpr_issue_CN2.Any(x => !x.resolved)))
					complianceCN1_ccw = IL8NHelper._getstring(category, "S337", "Yes");
			}
			CreateGeneralCell(worksheet, 108, IL8NHelper._getstring(category, "S112", "13.1.1"), IL8NHelper._getstring(category, "S247", "Network controls"), IL8NHelper._getstring(category, "S337", "Yes"), complianceCN1_ccw, IL8NHelper._getstring(category, "S318", "Information Security Policies and Procedures - Network controls; Evidence of Compliance - Network controls"), "");
			//A.13.1.2
			CreateGeneralCell(worksheet, 109, IL8NHelper._getstring(category, "S113", "13.1.2"), IL8NHelper._getstring(category, "S248", "Security of network services"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S319", "Information Security Policies and Procedures - Security of network services"), "");
			//A.13.1.3
			CreateGeneralCell(worksheet, 110, IL8NHelper._getstring(category, "S114", "13.1.3"), IL8NHelper._getstring(category, "S249", "Segregation in networks"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S320", "Information Security Policies and Procedures - Segregation in networks; Evidence of Compliance - Segregation in Networks"), "");

			CreateGeneralCell(worksheet, 111, IL8NHelper._getstring(category, "S115", "13.2"), IL8NHelper._getstring(category, "S250", "Information transfer"), "", "", "", "");
			//A.13.2.1
			CreateGeneralCell(worksheet, 112, IL8NHelper._getstring(category, "S116", "13.2.1"), IL8NHelper._getstring(category, "S251", "Information transfer policies and procedures"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S321", "Information Security Policies and Procedures - Information transfer policies"), "");
			//A.13.2.2
			bool complianceQuestionnaire_13_2_2_MR = helper.InfoTransferMR();
			// The two third-party checks, management responsibilities and security procedures,
			// each go through CheckWithCompensating separately.
			string complianceQuestionnaire_13_2_2_MR_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_13_2_2_MR, "THIRD PARTY MANAGEMENT RESPONSIBILITIES NOT DEFINED");
			bool complianceQuestionnaire_13_2_2_P = helper.InfoTransferP();
			string complianceQuestionnaire_13_2_2_P_wCompensating = CheckWithCompensating(helper, complianceQuestionnaire_13_2_2_P, "THIRD PARTY SECURITY PROCEDURES NOT DEFINED");
			string complianceQuestionnaire_13_2_2_ccw = "";
			// When the two texts are identical, that text is kept; any mismatch gives the
			// compensating pointer. For example, Yes and No differ, so the row shows the pointer
			// even if neither check had a compensating entry.
			if (complianceQuestionnaire_13_2_2_MR_wCompensating.Equals(complianceQuestionnaire_13_2_2_P_wCompensating))
			{
				complianceQuestionnaire_13_2_2_ccw = complianceQuestionnaire_13_2_2_MR_wCompensating;
			}
			else
			{
				complianceQuestionnaire_13_2_2_ccw = IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}

			CreateGeneralCell(worksheet, 113, IL8NHelper._getstring(category, "S117", "13.2.2"), IL8NHelper._getstring(category, "S252", "Agreements on information transfer"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_13_2_2_ccw, IL8NHelper._getstring(category, "S322", "Information Security Policies and Procedures - Agreements on information transfer"), "");
			//A.13.2.3
			CreateGeneralCell(worksheet, 114, IL8NHelper._getstring(category, "S118", "13.2.3"), IL8NHelper._getstring(category, "S253", "Electronic messaging"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S323", "Information Security Policies and Procedures - Electronic messaging"), "");
			//A.13.2.4
			CreateGeneralCell(worksheet, 115, IL8NHelper._getstring(category, "S119", "13.2.4"), IL8NHelper._getstring(category, "S254", "Confidentiality or non-disclosure agreements"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S324", "Information Security Policies and Procedures - Confidentiality or non-disclosure agreements"), "");
		}

		/// <summary>
		/// Writes the A.14 section into rows 116 to 121. Row 121 holds 14.2 as a single summary row
		/// rather than individual controls.
		/// </summary>
		private static void DisplaySystemAcquisition(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A116"] = new Cell(IL8NHelper._getstring(category, "S120", "A.14")) { Format = ColumnSubHeaderFormat };
			worksheet["B116"] = new Cell(IL8NHelper._getstring(category, "S255", "System acquisition, development and maintenance")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C116"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D116"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E116"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F116"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 117, IL8NHelper._getstring(category, "S121", "14.1"), IL8NHelper._getstring(category, "S256", "Security requirements of information systems"), "", "", "", "");
			//A.14.1.1
			CreateGeneralCell(worksheet, 118, IL8NHelper._getstring(category, "S122", "14.1.1"), IL8NHelper._getstring(category, "S257", "Information security requirements analysis and specification"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S325", "Information Security Policies and Procedures - Information security requirements analysis and requirements"), "");
			//A.14.1.2
			bool complianceQuestionnaire_14_1_2 = PublicNetworkSecurity(helper);
			// PublicNetworkSecurity is true only when GDPR_PCI_MissingPortJustification returns
			// true and GDPR_PCI_SecurityFeaturesNotDocumented has at least one entry. The combined
			// text is shown for both 14.1.2 and 14.1.3.
			string complianceQuestionnaire_14_1_2_wCompensating = CCWPublicNetworkSecurity(helper, complianceQuestionnaire_14_1_2);
			CreateGeneralCell(worksheet, 119, IL8NHelper._getstring(category, "S123", "14.1.2"), IL8NHelper._getstring(category, "S258", "Securing application services on public networks"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_14_1_2_wCompensating, IL8NHelper._getstring(category, "S326", "Information Security Policies and Procedures - Securing application services on public networks; Evidence of Compliance - Application Security on Public Networks"), "");
			//A.14.1.3
			CreateGeneralCell(worksheet, 120, IL8NHelper._getstring(category, "S124", "14.1.3"), IL8NHelper._getstring(category, "S259", "Protecting application service transactions"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_14_1_2_wCompensating, IL8NHelper._getstring(category, "S267", "Information Security Policies and Procedures - Protecting application services transactions; Evidence of Compliance - Application Security on Public Networks"), "");

			//A.14.2

			bool complianceQuestionnaire_14_2 = helper.Inhouse();
			string complianceQuestionnaire_14_2_text = SetInComplianceText(complianceQuestionnaire_14_2);
			// For 14.2, the helper's Inhouse answer decides the applicable column, Yes or No,
			// while compliance is fixed to N/A. N/A gets the grey N/A format and no issue pointer.
			CreateGeneralCell(worksheet, 121, IL8NHelper._getstring(category, "S125", "14.2"), IL8NHelper._getstring(category, "S260", "Security in development and support processes"), complianceQuestionnaire_14_2 ? IL8NHelper._getstring(category, "S337", "Yes") : IL8NHelper._getstring(category, "S339", "No"), IL8NHelper._getstring(category, "S340", "N/A"), IL8NHelper._getstring(category, "S449", "Information Security Policy and Procedures"), "");
			// Because applicable is non-empty, CreateGeneralCell gave B121 a non-bold format. This
			// step replaces its font with a new bold one, so the 14.2 description is styled like a
			// group row.
			worksheet["B" + 121.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
			worksheet["B" + 121.ToString()].Format.Font.Bold = true;
		}

		/// <summary>
		/// A.15 gets only its shaded band in row 122; no control rows follow it.
		/// </summary>
		private static void DisplaySuppliersRelationships(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A122"] = new Cell(IL8NHelper._getstring(category, "S126", "A.15")) { Format = ColumnSubHeaderFormat };
			worksheet["B122"] = new Cell(IL8NHelper._getstring(category, "S261", "Suppliers relationships")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C122"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D122"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E122"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F122"] = new Cell("") { Format = ColumnSubHeaderFormat };
		}

		/// <summary>
		/// Writes A.16 into rows 123 and 124: the band and a single control driven by
		/// ISOComplianceQuestionnaire_16.
		/// </summary>
		private static void DisplayInformationSecurityIncident(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A123"] = new Cell(IL8NHelper._getstring(category, "S127", "A.16")) { Format = ColumnSubHeaderFormat };
			worksheet["B123"] = new Cell(IL8NHelper._getstring(category, "S262", "Information security incident management")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C123"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D123"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E123"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F123"] = new Cell("") { Format = ColumnSubHeaderFormat };

			bool complianceQuestionnaire_16_1_1 = helper.ISOComplianceQuestionnaire_16();
			// The incident management issue text is the compensating key for 16.1.1.
			string complianceQuestionnaire_16_1_1_ccw = CheckWithCompensating(helper, complianceQuestionnaire_16_1_1, "LACK OF DOCUMENTED INFORMATION SECURITY INCIDENT MANAGEMENT");

			CreateGeneralCell(worksheet, 124, IL8NHelper._getstring(category, "S128", "16.1.1"), IL8NHelper._getstring(category, "S263", "Information security management"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_16_1_1_ccw, IL8NHelper._getstring(category, "S328", "Information Security Policies and Procedures - Information security incident management; ISO 27001 Compliance Questionnaire - Information security incident management"), "");
		}

		/// <summary>
		/// Writes A.17 into rows 125 to 128. 17.1 carries a compliance value of its own. 17.2 is a
		/// group row followed by 17.2.1.
		/// </summary>
		private static void DisplayInformationSecurityAspects(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A125"] = new Cell(IL8NHelper._getstring(category, "S129", "A.17")) { Format = ColumnSubHeaderFormat };
			worksheet["B125"] = new Cell(IL8NHelper._getstring(category, "S264", "Information security aspects of business continuity management")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C125"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D125"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E125"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F125"] = new Cell("") { Format = ColumnSubHeaderFormat };

			bool complianceQuestionnaire_17_1_1 = helper.ISOComplianceQuestionnaire_17_1();
			string complianceQuestionnaire_17_1_1_ccw = CheckWithCompensating(helper, complianceQuestionnaire_17_1_1, "LACK OF DOCUMENTED INFORMATION SECURITY CONTINUITY PLAN");
			CreateGeneralCell(worksheet, 126, IL8NHelper._getstring(category, "S130", "17.1"), IL8NHelper._getstring(category, "S265", "Information security continuity"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_17_1_1_ccw, IL8NHelper._getstring(category, "S329", "Information Security Policies and Procedures - Business Continuity Plan; ISO 27001 Compliance Questionnaire - Business Continuity Management"), "");

			CreateGeneralCell(worksheet, 127, IL8NHelper._getstring(category, "S131", "17.2"), IL8NHelper._getstring(category, "S266", "Redundancies"), "", "", "", "");
			//A.17.2.1
			bool complianceQuestionnaire_17_2_1 = helper.ISOComplianceQuestionnaire_17_2();
			// 17.2.1 uses ISOComplianceQuestionnaire_17_2 with the redundancy issue text.
			string complianceQuestionnaire_17_2_1_ccw = CheckWithCompensating(helper, complianceQuestionnaire_17_2_1, "INADEQUATE REDUNDANCY IN INFORMATION PROCESSING FACILITIES");
			CreateGeneralCell(worksheet, 128, IL8NHelper._getstring(category, "S132", "17.2.1"), IL8NHelper._getstring(category, "S267", "Availability of information processing facilities"), IL8NHelper._getstring(category, "S337", "Yes"), complianceQuestionnaire_17_2_1_ccw, IL8NHelper._getstring(category, "S330", "Information Security Policies and Procedures - Redundancies; ISO 27001 Compliance Questionnaire - Business Continuity Management"), "");

		}

		/// <summary>
		/// Writes A.18 into rows 129 to 139. Every control here is fixed to Yes for both
		/// applicability and compliance, so this section never produces an issue pointer. Rows 134
		/// to 139 also lie outside the range getSumOfIssue scans.
		/// </summary>
		private static void DisplayCompliance(Worksheet worksheet, GDPRSurveyHelper helper) {
			worksheet["A129"] = new Cell(IL8NHelper._getstring(category, "S133", "A.18")) { Format = ColumnSubHeaderFormat };
			worksheet["B129"] = new Cell(IL8NHelper._getstring(category, "S268", "Compliance")) { Format = ColumnSubHeaderBoldFormat };
			worksheet["C129"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["D129"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["E129"] = new Cell("") { Format = ColumnSubHeaderFormat };
			worksheet["F129"] = new Cell("") { Format = ColumnSubHeaderFormat };

			CreateGeneralCell(worksheet, 130, IL8NHelper._getstring(category, "S134", "18.1"), IL8NHelper._getstring(category, "S269", "Compliance with legal and contractual requirements"), "", "", "", "");
			CreateGeneralCell(worksheet, 131, IL8NHelper._getstring(category, "S135", "18.1.1"), IL8NHelper._getstring(category, "S270", "Identification of applicable legislation and contractual requirements"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S331", "Information Security Policies and Procedures - Applicable Legislation; ISO 27001 Compliance Questionnaire - Applicable Legislation; Evidence of Compliance - Applicable Legislation"), "");
			CreateGeneralCell(worksheet, 132, IL8NHelper._getstring(category, "S136", "18.1.2"), IL8NHelper._getstring(category, "S271", "Intellectual property rights"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S332", "Information Security Policies and Procedures - Intellectual property rights"), "");
			CreateGeneralCell(worksheet, 133, IL8NHelper._getstring(category, "S137", "18.1.3"), IL8NHelper._getstring(category, "S272", "Protection of records"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S333", "Information Security Policies and Procedures - Protection of records"), "");
			CreateGeneralCell(worksheet, 134, IL8NHelper._getstring(category, "S138", "18.1.4"), IL8NHelper._getstring(category, "S273", "Privacy and protection of personally identifiable information"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S334", "Information Security Policies and Procedures - Privacy and protection of personally identifiable information"), "");
			CreateGeneralCell(worksheet, 135, IL8NHelper._getstring(category, "S139", "18.1.5"), IL8NHelper._getstring(category, "S274", "Regulation of cryptographic controls"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S335", "Information Security Policies and Procedures - Regulation of cryptographic controls"), "");
			CreateGeneralCell(worksheet, 136, IL8NHelper._getstring(category, "S140", "18.2"), IL8NHelper._getstring(category, "S276", "Information security reviews"), "", "", "", "");
			CreateGeneralCell(worksheet, 137, IL8NHelper._getstring(category, "S140", "18.2.1"), IL8NHelper._getstring(category, "S276", "Independent review of information security"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), "");
			CreateGeneralCell(worksheet, 138, IL8NHelper._getstring(category, "S141", "18.2.2"), IL8NHelper._getstring(category, "S277", "Compliance with security policies and standards"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), "");
			CreateGeneralCell(worksheet, 139, IL8NHelper._getstring(category, "S142", "18.2.3"), IL8NHelper._getstring(category, "S278", "Technical compliance review"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S337", "Yes"), IL8NHelper._getstring(category, "S336", "Information Security Policies and Procedures - Information security review"), "");
		}

		/// <summary>
		/// Writes one checklist row across columns A to F. A row with empty applicable, compliance
		/// and references is a group row with a bold description; otherwise the description wraps
		/// in normal weight. Column C shows applicable normalised by GetApplicable. Column D shows
		/// the compliance text, normalised the same way and coloured by SetCellFormat. E holds the
		/// references, and F holds the issue pointer from SetIssueCell.
		/// </summary>
		private static void CreateGeneralCell(Worksheet worksheet, int rowIndex, string control, string description, string applicable, string isComp, string references, string issues) {
			// Each cell is given a new CellFormat before its alignment is set, so the A, B, C, E
			// and F cells of different rows don't share format objects.
			worksheet["A" + rowIndex.ToString()] = new Cell(control);
			worksheet["A" + rowIndex.ToString()].Format = new CellFormat();
			worksheet["A" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
			worksheet["A" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;
			worksheet["A" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
			// The group-row test requires all three strings to be empty. A row like 13.1.1, with
			// empty compliance text but non-empty references, still takes the normal branch.
			if (applicable == "" && isComp == "" && references == "") {
				worksheet["B" + rowIndex.ToString()] = new Cell(description);
				worksheet["B" + rowIndex.ToString()].Format = new CellFormat();
				worksheet["B" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
				worksheet["B" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
				worksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
				worksheet["B" + rowIndex.ToString()].Format.Alignment.WrapText = true;
				worksheet["B" + rowIndex.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
				worksheet["B" + rowIndex.ToString()].Format.Font.Bold = true;

			} else {
				worksheet["B" + rowIndex.ToString()] = new Cell(description);
				worksheet["B" + rowIndex.ToString()].Format = new CellFormat();
				worksheet["B" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
				worksheet["B" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
				worksheet["B" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
				worksheet["B" + rowIndex.ToString()].Format.Alignment.WrapText = true;
			}
			// GetApplicable maps True, any text containing Yes, and the compensating pointer to
			// Yes, and maps False or No to No. Other text, including empty and N/A, passes through
			// unchanged.
			worksheet["C" + rowIndex.ToString()] = new Cell(GetApplicable(applicable));
			worksheet["C" + rowIndex.ToString()].Format = new CellFormat();
			worksheet["C" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
			worksheet["C" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;
			worksheet["C" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
			worksheet["C" + rowIndex.ToString()].Format.Alignment.WrapText = true;

			// The D text and its colour come from the same isComp value by different rules.
			// GetApplicable displays the compensating pointer as Yes, SetCellFormat gives it the
			// Yes format, and column F below still reports the pointer.
			worksheet["D" + rowIndex.ToString()] = new Cell(GetApplicable(isComp));
			// For known values, SetCellFormat returns one of the shared static formats, so the
			// alignment assigned on the next lines is set on that shared object. For unknown text,
			// such as empty, it returns a new format.
			worksheet["D" + rowIndex.ToString()].Format = SetCellFormat(isComp);
			worksheet["D" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
			worksheet["D" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center;
			worksheet["D" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
			worksheet["D" + rowIndex.ToString()].Format.Alignment.WrapText = true;

			worksheet["E" + rowIndex.ToString()] = new Cell(references);
			worksheet["E" + rowIndex.ToString()].Format = new CellFormat();
			worksheet["E" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
			worksheet["E" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
			worksheet["E" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
			worksheet["E" + rowIndex.ToString()].Format.Alignment.WrapText = true;

			// Worked example: isComp No gives the risk-treatment pointer in red. Yes, True, N/A or
			// empty give an empty cell. The compensating pointer gives the compensating text in
			// black.
			string issue = SetIssueCell(isComp);
			worksheet["F" + rowIndex.ToString()] = new Cell(issue);
			worksheet["F" + rowIndex.ToString()].Format = new CellFormat();
			worksheet["F" + rowIndex.ToString()].Format.Alignment = new CellAlignment();
			worksheet["F" + rowIndex.ToString()].Format.Alignment.WrapText = true;
			worksheet["F" + rowIndex.ToString()].Format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
			worksheet["F" + rowIndex.ToString()].Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
			worksheet["F" + rowIndex.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
			worksheet["F" + rowIndex.ToString()].Format.Font.Name = "Calibri";
			worksheet["F" + rowIndex.ToString()].Format.Font.Size = 11;
			// The red font is chosen by comparing the issue with the same S441 lookup that
			// SetIssueCell returned, so both sides resolve to the same localized string.
			if (issue == IL8NHelper._getstring(category, "S441", "See Risk Treatment Plan")) {
				worksheet["F" + rowIndex.ToString()].Format.Font.Color = new DataBarColor(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));

			} else {
				// Every other issue text, including empty cells and the compensating text, is set
				// in opaque black.
				worksheet["F" + rowIndex.ToString()].Format.Font.Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
			}
		}

		/// <summary>
		/// Rebuilds every static format from scratch. Cells already holding the previous objects
		/// keep them, and later cells get the new ones. GenerateAssessmentDocument and
		/// getSumOfIssue both call it before writing cells.
		/// </summary>
		public static void SetStyles() {
			// Header 
			ColumnHeaderFormat = new CellFormat();
			// Header: left and bottom aligned, with a solid black fill and a white bold 11-point
			// Calibri font. ApplyFill is set so the fill takes effect.
			ColumnHeaderFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
			ColumnHeaderFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0x00, 0x00, 0x00) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0x00, 0x00, 0x00) } } };
			ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 11, Color = new DataBarColor(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF)), Name = "Calibri", Bold = true };
			ColumnHeaderFormat.ApplyFill = true;
			// The centred header starts as a clone of the left header, and only its alignment is
			// replaced afterwards.
			ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
			ColumnHeaderCenterFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
			// Subheader
			ColumnSubHeaderFormat = new CellFormat();
			// Subheader band: centred, with a solid light grey fill and 14-point non-bold black
			// Calibri. It is used for the control number and the empty C to F cells of each band.
			ColumnSubHeaderFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
			ColumnSubHeaderFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0xD9, 0xD9, 0xD9) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0xD9, 0xD9, 0xD9) } } };
			ColumnSubHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 14, Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), Name = "Calibri", Bold = false };
			ColumnSubHeaderFormat.ApplyFill = true;
			// The bold subheader clones the band format and swaps in a bold font and left
			// alignment, for the section titles in column B.
			ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
			ColumnSubHeaderBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 14, Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), Name = "Calibri", Bold = true };
			ColumnSubHeaderBoldFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
			// Yes
			CellYesFormat = new CellFormat();
			// Yes: centred, wrapping and bottom aligned, with its own fill and font colour.
			// SetCellFormat also uses it for True and for the compensating pointer.
			CellYesFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, WrapText = true };
			CellYesFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0xC6, 0xEF, 0xCE) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0xC6, 0xEF, 0xCE) } } };
			CellYesFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 11, Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x61, 0x00)), Name = "Calibri", Bold = false };
			CellYesFormat.ApplyFill = true;
			// No
			CellNoFormat = new CellFormat();
			// No: same layout as Yes with its own fill and font colours. SetCellFormat uses it for
			// No and False.
			CellNoFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, WrapText = true };
			CellNoFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0xFF, 0xC7, 0xCE) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0xFF, 0xC7, 0xCE) } } };
			CellNoFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 11, Color = new DataBarColor(Color.FromArgb(0xFF, 0x9C, 0x00, 0x06)), Name = "Calibri", Bold = false };
			CellNoFormat.ApplyFill = true;
			// N/A
			CellNAFormat = new CellFormat();
			// N/A: same layout with a very light grey fill and a black font.
			CellNAFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, WrapText = true };
			CellNAFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0xF2, 0xF2, 0xF2) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0xF2, 0xF2, 0xF2) } } };
			CellNAFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 11, Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), Name = "Calibri", Bold = false };
			CellNAFormat.ApplyFill = true;
			// CCW
			CellCCWFormat = new CellFormat();
			// CCW: the same fill as Yes, but with a black font in place of the Yes font colour.
			CellCCWFormat.Alignment = new CellAlignment { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, WrapText = true };
			CellCCWFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(0xFF, 0xC6, 0xEF, 0xCE) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(0xFF, 0xC6, 0xEF, 0xCE) } } };
			CellCCWFormat.Font = new Independentsoft.Office.Spreadsheet.Font { Size = 11, Color = new DataBarColor(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)), Name = "Calibri", Bold = false };
			CellCCWFormat.ApplyFill = true;
		}

		/// <summary>
		/// Picks the column D format by exact string match against localized lookups. Yes, True and
		/// the compensating pointer share CellYesFormat; No and False share CellNoFormat; N/A gets
		/// CellNAFormat. Any other text, such as the empty text of group rows, keeps the new empty
		/// format created on the first line.
		/// </summary>
		private static CellFormat SetCellFormat(string inComp) {
			CellFormat cellFormat = new CellFormat();
			if (inComp == IL8NHelper._getstring(category, "S337", "Yes")) {
				cellFormat = CellYesFormat;
			}
			else if (inComp == IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet")) {
				cellFormat = CellYesFormat;
			}
			else if (inComp == IL8NHelper._getstring(category, "S339", "No")) {
				cellFormat = CellNoFormat;
			}
			else if (inComp == IL8NHelper._getstring(category, "S340", "N/A")) {
				cellFormat = CellNAFormat;
			}
			else if (inComp == IL8NHelper._getstring(category, "S451", "False")) {
				cellFormat = CellNoFormat;
			}
			else if (inComp == IL8NHelper._getstring(category, "S452", "True")) {
				cellFormat = CellYesFormat;
			}
			return cellFormat;
		}

		/// <summary>
		/// Maps a flag to the localized Yes or No, the same mapping SetCompString performs.
		/// </summary>
		private static string SetInComplianceText(bool inComp) {
			string res = "";
			if (inComp) {
				res = IL8NHelper._getstring(category, "S337", "Yes");
			}
			else {
				res = IL8NHelper._getstring(category, "S339", "No");
			}
			return res;
		}

		/// <summary>
		/// Derives the issue column from the compliance text. True, Yes, empty and N/A produce an
		/// empty cell. The compensating pointer produces the compensating text. Any other value, No
		/// and False included, produces the risk-treatment pointer that getSumOfIssue counts.
		/// </summary>
		private static string SetIssueCell(string isComp) {
			string res = "";
			if (isComp == IL8NHelper._getstring(category, "S452", "True") || isComp == IL8NHelper._getstring(category, "S337", "Yes") || isComp == "" || isComp == IL8NHelper._getstring(category, "S340", "N/A")) {

			}
			else {
				if (isComp == IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet")) {
					// The same S442 key is looked up again; only its default text differs from the
					// one tested above.
					res = IL8NHelper._getstring(category, "S442", "See Compensating Control Worksheet");
				}
				else {
					res = IL8NHelper._getstring(category, "S441", "See Risk Treatment Plan");
				}

			}
			return res;
		}

		/// <summary>
		/// Normalises text for columns C and D. The Contains test uses the literal English Yes
		/// rather than a lookup, so it also matches any longer text containing Yes. A null argument
		/// would throw on Contains; every caller passes a string, at least an empty one.
		/// </summary>
		private static string GetApplicable(string applicable) {
			//if ccw used
			if (applicable == IL8NHelper._getstring(category, "S452", "True") || applicable.Contains("Yes") || applicable == IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet"))
				applicable = IL8NHelper._getstring(category, "S337", "Yes");
			else if (applicable == IL8NHelper._getstring(category, "S451", "False") || applicable == IL8NHelper._getstring(category, "S339", "No"))
				applicable = IL8NHelper._getstring(category, "S339", "No");
			// Text matching none of the tests, such as N/A or empty, is returned unchanged.
			return applicable;
		}

		/// <summary>
		/// Every CheckWithCompensating variant has this shape. checkCCW is called whatever the
		/// survey flag is, but its answer matters only when the flag is false. False with a
		/// compensating answer gives the pointer; otherwise SetCompString maps the flag to Yes or
		/// No.
		/// </summary>
		private static string CheckWithCompensating(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.checkCCW(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic as CheckWithCompensating, but asks walkthrough831 for the compensating
		/// answer. Only 8.3.1 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough831(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough831(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough832. Only 8.3.2 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough832(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough832(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough1. Only 11.1.1 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough1(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough1(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough2. Only 11.1.2 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough2(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough2(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough3. Only 11.1.3 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough3(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough3(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough4. Only 11.2.1 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough4(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough4(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough5. Only 11.2.3 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough5(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough5(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Same logic, asking walkthrough6. Only 11.2.9 uses it.
		/// </summary>
		private static string CheckWithCompensatingWalkthrough6(GDPRSurveyHelper helper, bool surveyCheck, string id) {
			var returnBool = helper.walkthrough6(id);

			if (!surveyCheck && returnBool) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}

		/// <summary>
		/// The Yes/No mapping that the CheckWithCompensating variants and several CCW methods fall
		/// back to when no pointer applies.
		/// </summary>
		private static string SetCompString(bool complianceCheck) {
			string res = "";
			if (complianceCheck) {
				res = IL8NHelper._getstring(category, "S337", "Yes");
			}
			else {
				res = IL8NHelper._getstring(category, "S339", "No");
			}
			return res;
		}

		/// <summary>
		/// Gathers six account lists from the helper into the first one with AddRange. It returns
		/// true when the combined list has any entry, that is, when any generic, former-employee or
		/// vendor account issue was found. The list returned by GDPR_PCI_PotentialGenericAccounts
		/// is extended in place.
		/// </summary>
		private static bool GetAccountData(GDPRSurveyHelper helper, IReportStyle reportStyle) {
			var passed = false;
			var potentialGenericAccounts = helper.GDPR_PCI_PotentialGenericAccounts();
			var formerEmployeeWithEnabledAccount = helper.GDPR_PCI_FormerEmployeeWithEnabledAccount();
			// Of the six queries, only this one takes the report style.
			var potentialFormerEmployeeWithEnabledAccount = helper.GDPR_PCI_PotentialFormerEmployeeWithEnabledAccount(reportStyle);
			var vendorNotInUse = helper.GDPR_PCI_VendorNotInUse();
			var FormerVendorWithEnabledAccount = helper.GDPR_PCI_FormerVendorWithEnabledAccount();
			var PotentialFormerVendorWithEnabledAccount = helper.GDPR_PCI_PotentialFormerVendorWithEnabledAccount();


			potentialGenericAccounts.AddRange(formerEmployeeWithEnabledAccount);
			potentialGenericAccounts.AddRange(potentialFormerEmployeeWithEnabledAccount);

			potentialGenericAccounts.AddRange(vendorNotInUse);
			potentialGenericAccounts.AddRange(FormerVendorWithEnabledAccount);
			potentialGenericAccounts.AddRange(PotentialFormerVendorWithEnabledAccount);

			// Worked example: two former-employee accounts and nothing else give a count of 2, so
			// the method returns true.
			if (potentialGenericAccounts.Count > 0) passed = true;

			return passed;
		}

		/// <summary>
		/// Interprets the account flag against six compensating issues. With no compensating
		/// entries at all, it returns Yes whatever the flag is. Otherwise it returns the pointer
		/// only when the flag is true and every entry is resolved, and No in every other case.
		/// </summary>
		private static string CCWGetAccountData(GDPRSurveyHelper helper, bool surveyCheck) {
			var checkPassed = true;
			var ccw_gdpr_potentialGenericAccount = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "POTENTIAL GENERIC ACCOUNTS FOUND");
			var ccw_gdpr_potentialOrFormerEmployee = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "FORMER EMPLOYEE WITH ENABLED ACCOUNTS");
			var ccw_gdpr_potentialFormerEmployeeIssue = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "POTENTIAL FORMER EMPLOYEE AND FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
			var ccw_gdpr_sixteenG_issue = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "THIRD-PARTY ACCESS SHOULD BE DISABLED WHEN NOT IN USE");
			var ccw_gdpr_sixteenhg_issue = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
			var ccw_gdpr_sixteenh_issue = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "POTENTIAL FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
			// The sum counts entries in every state and is only compared with zero.
			var sumAccessData = ccw_gdpr_potentialGenericAccount.Count +
									 ccw_gdpr_potentialOrFormerEmployee.Count +
									 ccw_gdpr_potentialFormerEmployeeIssue.Count +
									 ccw_gdpr_sixteenG_issue.Count +
									 ccw_gdpr_sixteenhg_issue.Count +
									 ccw_gdpr_sixteenh_issue.Count;

			// Worked example: no compensating entries at all give Yes, even when GetAccountData
			// found accounts.
			if (sumAccessData == 0) {
				return IL8NHelper._getstring(category, "S337", "Yes");
			}
			else {
				// Counts entries whose resolved flag is false across all six lists; one such entry
				// is enough to rule out the pointer.
				var numberOfResolvedNo = 0;
				numberOfResolvedNo += ccw_gdpr_potentialGenericAccount.Where(x => !x.resolved).ToList().Count();
				numberOfResolvedNo += ccw_gdpr_potentialOrFormerEmployee.Where(x => !x.resolved).ToList().Count();
				numberOfResolvedNo += ccw_gdpr_potentialFormerEmployeeIssue.Where(x => !x.resolved).ToList().Count();
				numberOfResolvedNo += ccw_gdpr_sixteenG_issue.Where(x => !x.resolved).ToList().Count();
				numberOfResolvedNo += ccw_gdpr_sixteenhg_issue.Where(x => !x.resolved).ToList().Count();
				numberOfResolvedNo += ccw_gdpr_sixteenh_issue.Where(x => !x.resolved).ToList().Count();
				if (numberOfResolvedNo > 0) checkPassed = false;

				// The non-short-circuit & on two bools gives the same result as &&. Example: flag
				// true and three entries, all resolved, give the pointer. Flag false with entries
				// present gives No.
				if (surveyCheck & checkPassed) {
					return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
				}
				else
					return IL8NHelper._getstring(category, "S339", "No");
			}
		}

		/// <summary>
		/// Merges five password-policy issue lists into the first and passes only when the merged
		/// list is empty. The first list is extended in place.
		/// </summary>
		private static bool GetPasswordSystem(GDPRSurveyHelper helper) {
			var allPasswordSystemPassed = true;
			var passwordLockoutIssue = helper.GDPR_PCI_PasswordLockout();
			var passwordLockoutDurationIssue = helper.GDPR_PCI_PasswordLockoutDuration();
			var passwordRequiredAuthenticationIssue = helper.GDPR_PCI_RequiredAuthentication();
			var passwordChangePolicyIssue = helper.GDPR_PCI_PasswordChangePolicy();
			var passwordRepeatPolicyIssue = helper.GDPR_PCI_PasswordRepeatPolicy();

			passwordLockoutIssue.AddRange(passwordLockoutDurationIssue);
			passwordLockoutIssue.AddRange(passwordRequiredAuthenticationIssue);
			passwordLockoutIssue.AddRange(passwordChangePolicyIssue);
			passwordLockoutIssue.AddRange(passwordRepeatPolicyIssue);

			if (passwordLockoutIssue.Count > 0) allPasswordSystemPassed = false;

			return allPasswordSystemPassed;
		}

		/// <summary>
		/// Returns the compensating pointer when the password checks failed and no entry across the
		/// five password issues is unresolved. Otherwise the result is Yes or No, following the
		/// check result.
		/// </summary>
		private static string CCWGetPasswordSystem(GDPRSurveyHelper helper, bool allPasswordSystemPassed) {
			var checkPassed = true;
			var ccw_gdpr_pcI_passwordLockout = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "PASSWORD ATTEMPT LOCKOUT NOT ENFORCED");
			var ccw_gdpr_pcI_passwordLockoutDuration = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "INADEQUATE PASSWORD LOCKOUT DURATION");
			var ccw_gdpr_pcI_passwordReqAuth = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "SYSTEMS WITHOUT REQUIRED AUTHENTICATION");
			var ccw_gdpr_pcI_passwordChangePolicy = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "PASSWORD CHANGE POLICY NOT ENFORCED");
			var ccw_gdpr_pcI_passwordRepeatPolicy = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "PASSWORD REPEAT POLICY NOT ENFORCED");
			var numberOfResolvedNo = 0;
			numberOfResolvedNo += ccw_gdpr_pcI_passwordLockout.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_pcI_passwordLockoutDuration.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_pcI_passwordReqAuth.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_pcI_passwordChangePolicy.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_pcI_passwordRepeatPolicy.Where(x => !x.resolved).ToList().Count();
			if (numberOfResolvedNo > 0) checkPassed = false;

			// Worked example: checks failed and no entries exist at all, so zero entries are
			// unresolved and the pointer is returned. Checks failed with one unresolved entry give
			// No. Checks passed give Yes regardless of entries.
			if (!allPasswordSystemPassed & checkPassed) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(allPasswordSystemPassed);
		}

		/// <summary>
		/// Merges the five anti-virus and anti-spyware lists, each computed over savedServices, and
		/// passes only when none of them reported anything.
		/// </summary>
		private static bool MalwareControl(GDPRSurveyHelper helper, string[] savedServices) {
			var passed = true;
			var antiVirusNotEnabled = helper.GDPR_PCI_AntiVirusNotEnabled(savedServices);
			var antiVirusNotUpToDate = helper.GDPR_PCI_AntiVirusNotUpToDate(savedServices);
			var antiSpywareNotEnabled = helper.GDPR_PCI_AntiSpywareNotEnabled(savedServices);
			var antiSpywareNotUpToDate = helper.GDPR_PCI_AntiSpywareNoteUpToDate(savedServices);
			var antiVirusMalwareNotInstalled = helper.AntiVirusNotInstalled(savedServices);

			antiVirusNotEnabled.AddRange(antiVirusNotUpToDate);
			antiVirusNotEnabled.AddRange(antiSpywareNotEnabled);
			antiVirusNotEnabled.AddRange(antiSpywareNotUpToDate);
			antiVirusNotEnabled.AddRange(antiVirusMalwareNotInstalled);

			if (antiVirusNotEnabled.Count > 0) passed = false;

			return passed;
		}

		/// <summary>
		/// Applies the same decision rule as CCWGetPasswordSystem to the five malware-related
		/// compensating issues. A failed check with no unresolved entries gives the pointer;
		/// otherwise the result is Yes or No from the check.
		/// </summary>
		private static string CCWMalwareControl(GDPRSurveyHelper helper, bool surveyCheck) {
			var checkPassed = true;
			var ccw_gdpr_malwareControl_antiVirusNotEnabled = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "ANTI-VIRUS NOT TURNED ON");
			var ccw_gdpr_malwareControl_antiVirusNotUpToDate = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "ANTI-VIRUS NOT UP TO DATE");
			var ccw_gdpr_malwareControl_antiSpywareNotEnabled = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "ANTI-SPYWARE NOT TURNED ON");
			var ccw_gdpr_malwareControl_antiSpywareNotUpToDate = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "ANTI-SPYWARE DEFINITIONS NOT CURRENT");
			var ccw_gdpr_malwareControl_antiVirus = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "ANTI-VIRUS NOT INSTALLED");
			var numberOfResolvedNo = 0;
			numberOfResolvedNo += ccw_gdpr_malwareControl_antiVirusNotEnabled.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_malwareControl_antiVirusNotUpToDate.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_malwareControl_antiSpywareNotEnabled.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_malwareControl_antiSpywareNotUpToDate.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_malwareControl_antiVirus.Where(x => !x.resolved).ToList().Count();
			if (numberOfResolvedNo > 0) checkPassed = false;

			// Example: a failed check with two resolved entries gives the pointer. A failed check
			// with one resolved and one unresolved entry gives No.
			if (!surveyCheck & checkPassed) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}

		/// <summary>
		/// Passes only when GDPR_PCI_MissingPortJustification returns true and
		/// GDPR_PCI_SecurityFeaturesNotDocumented returns at least one entry. Every other
		/// combination fails.
		/// </summary>
		private static bool PublicNetworkSecurity(GDPRSurveyHelper helper) {
			var passed = false;
			var doesntContain = helper.GDPR_PCI_MissingPortJustification();
			var PCI_securityFeatures = (helper.GDPR_PCI_SecurityFeaturesNotDocumented().Count > 0) ? true : false;
			if (doesntContain && PCI_securityFeatures) passed = true;
			return passed;
		}

		/// <summary>
		/// Any unresolved entry for the port-justification or security-features issues forces No
		/// before the flag is considered. With none unresolved, a failed flag gives the pointer and
		/// a passed flag gives Yes.
		/// </summary>
		private static string CCWPublicNetworkSecurity(GDPRSurveyHelper helper, bool passedWhileIgnoringCCW) {
			var ccw_gdpr_issue = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "BUSINESS JUSTIFICATION FOR EXTERNAL PORT MISSING");
			var ccw_gdpr_issue2 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "SECURITY FEATURES NOT DOCUMENTED");
			var numberOfResolvedNo = 0;
			numberOfResolvedNo += ccw_gdpr_issue.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_issue2.Where(x => !x.resolved).ToList().Count();
			if (numberOfResolvedNo > 0) return SetCompString(false);

			// By this point numberOfResolvedNo is known to be zero, so only the flag decides
			// between the pointer and Yes.
			if (!passedWhileIgnoringCCW && numberOfResolvedNo == 0) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(passedWhileIgnoringCCW);
		}

		/// <summary>
		/// Copies both scan lists into a new list and passes only when the total is zero; neither
		/// input list is modified. A null list would make AddRange throw ArgumentNullException.
		/// </summary>
		private static bool ScanSummary(List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList) {
			var scanIssues = new List<OpenVas7Scan>();
			var checkPassed = true;

			scanIssues.AddRange(internalScanList);
			scanIssues.AddRange(externalScansList);

			if (scanIssues.Count > 0) checkPassed = false;

			return checkPassed;
		}

		/// <summary>
		/// Applies the same rule as the other CCW methods to four vulnerability issues: critical
		/// and medium, external and internal.
		/// </summary>
		private static string CCWScanSummary(GDPRSurveyHelper helper, bool surveyCheck) {
			var ccw_gdpr_issue_CN1_1 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "CRITICAL EXTERNAL VULNERABILITIES DETECTED");
			var ccw_gdpr_issue_CN1_2 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "MEDIUM EXTERNAL VULNERABILITIES DETECTED");
			var ccw_gdpr_issue_CN1_3 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "CRITICAL INTERNAL VULNERABILITIES DETECTED");
			var ccw_gdpr_issue_CN1_4 = GDPRCCWHelper.GDPR_Issue(helper.Compensating, "MEDIUM INTERNAL VULNERABILITIES DETECTED");
			var numberOfResolvedNo = 0;
			var checkPassed = true;
			numberOfResolvedNo += ccw_gdpr_issue_CN1_1.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_issue_CN1_2.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_issue_CN1_3.Where(x => !x.resolved).ToList().Count();
			numberOfResolvedNo += ccw_gdpr_issue_CN1_4.Where(x => !x.resolved).ToList().Count();
			if (numberOfResolvedNo > 0) checkPassed = false;

			// Example: a scan exists, so the check fails. If every vulnerability entry is
			// resolved, or there are none at all, the pointer is returned; any unresolved entry
			// gives No.
			if (!surveyCheck & checkPassed) {
				return IL8NHelper._getstring(category, "S442", "See Compensating Controls Worksheet");
			}
			else
				return SetCompString(surveyCheck);
		}
		/// <summary>
		/// Reports whether the checklist would contain at least one risk-treatment pointer. It runs
		/// all fourteen section writers against the caller's helper on a new worksheet that is
		/// never saved, then scans column F. No rows are inserted here, so each row keeps the
		/// number its section writer uses.
		/// </summary>
		public static bool getSumOfIssue(GDPRSurveyHelper helper, IReportStyle reportStyle, string[] savedServices) {
			int count = 0;
			Worksheet worksheet0 = new Worksheet("testing");
			// category is set back to its initial value before any lookup is made.
			category = "GDPRISOAuditorChecklist";
			// As in GenerateAssessmentDocument, the formats must exist before the section writers
			// run. This call also replaces the shared format objects.
			SetStyles();
			DisplayInformation(worksheet0, helper);
			DisplayOrganization(worksheet0, helper);
			DisplayHumanRes(worksheet0, helper);
			DisplayAssetManagement(worksheet0, helper);
			DisplayAccessControl(worksheet0, helper, reportStyle);
			DisplayCryptography(worksheet0, helper);
			DisplayPhysicalEnvironmental(worksheet0, helper);
			// This pass reads the static scan lists here and the static _reportStyle through
			// DisplayAccessControl above. Both hold what the most recent
			// GenerateAssessmentDocument call left, or their initial values if none has run.
			DisplayOperationsSec(worksheet0, helper, savedServices);
			DisplayCommunicationsSec(worksheet0, helper);
			DisplaySystemAcquisition(worksheet0, helper);
			DisplaySuppliersRelationships(worksheet0, helper);
			DisplayInformationSecurityIncident(worksheet0, helper);
			DisplayInformationSecurityAspects(worksheet0, helper);
			DisplayCompliance(worksheet0, helper);
			// Rows 9 to 133 are scanned, from the A.6 band up to 18.1.3, so row 8 (A.5.1.2) and
			// rows 134 to 139 are not counted. Every row in this range has been assigned a cell in
			// column F by some section writer.
			for (int i = 9; i < 134; i++) {
				string temp = "F" + i.ToString();
				if (worksheet0[temp].Value == IL8NHelper._getstring(category, "S441", "See Risk Treatment Plan")) {
					count++;
				}

			}
			// One matching row is enough; the count itself is not returned.
			if (count > 0) return true;
			else return false;
		}
	}
}
