/*
 * Builds the Word report that gives evidence of NIST CSF compliance and writes it to outStream.
 * GenerateDocument first sets up margins, styles, headers, footers and a cover page. If required
 * inputs are missing it writes a red message and stops. Otherwise it finds each NIST worksheet
 * survey by title and walks the Identify, Protect, Detect, Respond and Recover functions in order.
 * For each category and subcategory it appends a heading, a bordered framework statement and
 * evidence drawn from topic answers, attachments, tables, domain data, antivirus results and scan
 * results. Three counters, iHeaderNumGen, colIndex and rowIndex, are shared across the whole walk
 * and feed NumDots for section numbers, so the order of the blocks fixes the numbering.
 * Compensating-control checks decide where findings are starred instead of shown in red, and the
 * document is saved only at the end, with any exception logged.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Openvas;
using Independentsoft.Office;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util.Issues;
using Independentsoft.Office.Word.Sections;
using System.Threading;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.NIST;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using Section = Independentsoft.Office.Word.Sections.Section;
using CompliancePackageReports = NetworkAssessment.Reports;

namespace NetworkAssessment.Reports.NIST
{

	public partial class EvidenceOfNistComplianceReport2
	{
		/// <summary>
		/// Entry point for the report. The caller's reportStyle object is changed in place:
		/// HeaderPadding and ReportName are assigned below. outStream receives the saved document
		/// only at the missing-input exit or after the last section. reportParameterCollection is
		/// used only by the domain-admin check under PR.AC-4. surveys is searched by exact
		/// worksheet title, so a worksheet stored under another title counts as absent. ad supplies
		/// users, domains and the Active Directory test, and sa and ovb are handed on to the
		/// checks; ovb also feeds the external scan summary under DE.CM-8.
		/// </summary>
		public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys,
			AssessmentData ad, SecurityAssessment sa, NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb)
		{
			// _reportStyle is just a second variable holding the same reportStyle reference, so
			// the HeaderPadding and ReportName assignments below are still visible to the caller
			// after this method returns.
			IReportStyle _reportStyle = reportStyle;
			// The thread culture in effect on entry is kept here and assigned back once the
			// try/catch has finished, whether the report completed or an exception was caught and
			// logged.
			System.Globalization.CultureInfo CurrentCulture = Thread.CurrentThread.CurrentCulture;
			try
			{
				OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs cgn = new ChartsAndGraphs(theme);

				// The document starts empty and every helper below appends to document.Body. The
				// order of calls is therefore the reading order of the finished report, and moving
				// a block also moves it in the output and shifts the section numbers described at
				// iHeaderNumGen.
				WordDocument document = new WordDocument();

				// A new Section gets the shared margins and replaces the body's section. The
				// portrait page size assigned after the headers are built is set on this same
				// section object.
				var marginP = OfficeWordAPIUtil.Margins;
				var sectionP = new Section();
				sectionP.PageMargins = marginP;

				document.Body.Section = sectionP;
				// The modernized style definitions are installed before any content is added, so
				// every heading, table and list created below is built against this set.
				document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

				// The list style is registered here, before any AddListParagraph call in the
				// document: the document list under ID.RA-3 and the DE.AE-1 tool and attachment
				// lists.
				OfficeWordAPIUtil.CreateListStyle(document);

				// Every visible string goes through IL8NHelper._getstring with the report's
				// category, a key and English text. Keys are reused for the same wording, for
				// example S11 for Risk Treatment Plan and S10 for " and ". Changing one key's text
				// therefore changes every sentence that uses it.
				string sTitleOfReport = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
				// ToUpper() without arguments follows the thread's current culture, so the
				// upper-case title placed in the header depends on the culture in effect at this
				// point.
				string sTitleOfReportToUpper = sTitleOfReport.ToUpper();
				string sDocSubject = IL8NHelper._getstring(category, "S1", "Evidence of NIST CSF Compliance");

				// The padding is set on the style object before the headers and footers are built
				// from that same object on the next line.
				_reportStyle.HeaderPadding = 81;

				// The subject goes in as the second argument and the upper-cased title as the
				// third. The style object passes itself in as well, and the final argument is an
				// empty string.
				_reportStyle.SetHeadersAndFootersReportModernization(document, sDocSubject, sTitleOfReportToUpper, _reportStyle, theme, "");

				IReportStyle irs = _reportStyle;
				// irs refers to the same object as _reportStyle. ReportName holds two entries: the
				// mixed-case title first and the subject second.
				irs.ReportName = new List<string> { sTitleOfReport, sDocSubject };
				document.Body.Section.PageSize = _reportStyle.GetPortraitPageSize();

				// A page break follows the cover table, so whatever comes next, the table of
				// contents or the missing-input message, starts on a fresh page.
				_reportStyle.AddCoverTable(document);

				OfficeWordAPIUtil.AddPageBreakNew(document);

				// The helper returns a message about what is missing among surveys, ad, sa and
				// ovb; an empty string means nothing is missing. On a non-empty message the
				// document is saved with only the headers, footers, cover and the red message, and
				// the method returns without writing any numbered section.
				var missingSaOvbSurveys = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
				if (missingSaOvbSurveys.Length > 0)
				{
					OfficeWordAPIUtil.AddParagraphRed(document, missingSaOvbSurveys, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
					document.Save(outStream);
					return;
				}

				// The table of contents is inserted after the cover and before the first H1, so it
				// comes before every numbered heading added below.
				TableOfContents(document, surveys, sDocSubject);

				// Each worksheet survey is found by exact title and only the first match is kept.
				// Identify answers ID000 to ID020, Protect PR001 to PR040, Detect DE001 to DE016,
				// Respond RS001 to RS010 and Recover RC001 to RC006 are all read through these
				// variables. The inventory, access review, external systems and antivirus surveys
				// supply tables and lists.
				Survey.Model.Survey surveyNistAssetInventory = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Asset Inventory Worksheet");
				Survey.Model.Survey surveyNistApplicationInventory = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Application Inventory Worksheet");
				Survey.Model.Survey surveyNistUserAccessReview = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST User Access Review Worksheet");
				Survey.Model.Survey surveyNistExternalInformationSystem = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST External Information System Worksheet");
				Survey.Model.Survey surveyNistIdentify = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Identify Worksheet");
				Survey.Model.Survey surveyNistProtect = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Protect Worksheet");
				Survey.Model.Survey surveyNistDetect = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Detect Worksheet");
				Survey.Model.Survey surveyNistRespond = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Respond Worksheet");
				Survey.Model.Survey surveyNistRecover = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST CSF Recover Worksheet");
				Survey.Model.Survey surveyNistAntivirusVerification = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "NIST Antivirus Verification Worksheet");
				// FirstOrDefault yields null when no Compensating Control Worksheet is present.
				// That null is what every isNistIssueMitigated and isNetworkIssueMitigated call
				// further down then receives.
				Survey.Model.Survey surveyCompensatingControl = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

				// iHeaderNumGen numbers the H1 sections and only grows: 1 Overview, 2 Overall
				// Risk, 3 Identify, 4 Protect, 5 Detect, 6 Respond, 7 Recover. NumDots receives it
				// together with colIndex and rowIndex, and -1 is passed for each level deeper than
				// the heading being built.
				int iHeaderNumGen = 1;

				// The Overview heading is NumDots(1, -1, -1). It goes through
				// SurveyResults.AddCategoryStringH1AndBookmark, while every later H1 goes through
				// OfficeWordAPIUtil.AddPageBreakH1.
				SurveyResults.AddCategoryStringH1AndBookmark(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S3", "Overview"));

				// ID000-1 is checked against "Yes". The failure sentence S5 ends with an asterisk,
				// which the italic footnote below explains when the same topic is not answered
				// "Yes". Both places use the same topic id and answer, and must stay in step if
				// either is changed.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify,
				"ID000-1", "Yes", IL8NHelper._getstring(category, "S4", "Our organization has adopted written Policies & Procedures that describe in detail the tasks that we have committed to undertake to adhere to the NIST Cyber Security Framework (CSF)."),
				IL8NHelper._getstring(category, "S5", "While our organization currently does not have written Policies & Procedures that describe in detail the tasks that we have committed to undertake to adhere to the NIST Cyber Security Framework (CSF), we are committed to adopting one. *"),
							false, false, false, false, false, false);

				

				// The paragraph is assembled from separate runs so that only the referenced
				// document names carry the underline. S6 ends with "(referenced in the " and S8
				// opens with ")", so the parenthesis closes around the checklist name.
				// Translations of these keys must keep that split.
				var run1 = new Run(IL8NHelper._getstring(category, "S6", "We perform a periodic assessment of our environment with regards to the principals and functions set as part of the NIST CSF. The assessment consists of automated scans in conjunction with a review by an Internal Auditor. This document contains both direct evidence of compliance along with attestations by the Internal Auditor based on a review of materials and supporting documentation. The methodology for the review and supporting documentation can be found in the various worksheets and documents (referenced in the "));

				var run2 = new Run(IL8NHelper._getstring(category, "S7", "NIST CSF Auditor Checklist"));
				// singleUnderline is the underline value shared by every underlined run in this
				// method. It is set on the document-name runs only, never on the connecting text.
				run2.Underline = singleUnderline;

				var run3 = new Run(IL8NHelper._getstring(category, "S8", "). Issues are noted in the "));

				var run4 = new Run(IL8NHelper._getstring(category, "S9", "Risk Analysis"));
				run4.Underline = singleUnderline;

				var run5 = new Run(IL8NHelper._getstring(category, "S10", " and "));

				var run6 = new Run(IL8NHelper._getstring(category, "S11", "Risk Treatment Plan"));
				run6.Underline = singleUnderline;

				// The closing period is a plain run outside the translated strings. S11 is also
				// used in the middle of other sentences, so none of these keys carries its own
				// full stop.
				var run7 = new Run(".");

				// The runs are added in sentence order. Reordering these Add calls reorders the
				// words in the printed sentence.
				var par = new Paragraph();

				par.Add(run1);
				par.Add(run2);
				par.Add(run3);
				par.Add(run4);
				par.Add(run5);
				par.Add(run6);
				par.Add(run7);

				// Empty paragraphs on both sides separate the methodology paragraph from the
				// ID000-1 finding above and from the supplement sentence below.
				AddEmptyPara(document);
				document.Body.Add(par);
				AddEmptyPara(document);

				AddPara(document, IL8NHelper._getstring(category, "S12",
					"This document supplements the Risk Analysis and Risk Treatment Plan and offers substantiation and verification of policy compliance."));

				// This branch covers the case where ID000-1 is not answered "Yes", the case that
				// the S5 text with its trailing asterisk describes. The footnote links the
				// asterisk to the Risk Treatment Plan.
				if (!TopicPassed(surveyNistIdentify, "ID000-1", "Yes"))
				{
					// All three footnote runs are italic through italicOn. Only the document name
					// is also underlined, and the trailing period is again a run of its own.
					var run8 = new Run(IL8NHelper._getstring(category, "S13", "* The issue is noted in the "));
					run8.Italic = italicOn;

					var run9 = new Run(IL8NHelper._getstring(category, "S11", "Risk Treatment Plan"));
					run9.Underline = singleUnderline;
					run9.Italic = italicOn;

					var run10 = new Run(".");
					run10.Italic = italicOn;

					var par1 = new Paragraph();

					par1.Add(run8);
                    par1.Add(run9);
                    par1.Add(run10);

					// Two empty paragraphs set the footnote apart from the supplement sentence
					// before it is appended.
					AddEmptyPara(document);
					AddEmptyPara(document);
					document.Body.Add(par1);
				}

				// These three empty paragraphs come before the Security Officer block whether or
				// not the footnote was written.
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, IL8NHelper._getstring(category, "S15", "Security Officer"));
				AddEmptyPara(document);

				// The italic label is always written. The name under it appears only when ID000-2
				// has a non-empty response. TopicResponse is called once for the test and a second
				// time for the text.
				AddParaItalics(document, IL8NHelper._getstring(category, "S16", "Name of Security Officer:"));
				if (!string.IsNullOrEmpty(TopicResponse(surveyNistIdentify, "ID000-2")))
				{
					AddEmptyPara(document);
					// The leading tab indents the response under its italic label. Alignment is
					// left and all three style flags are off, so the answer prints as plain text.
					OfficeWordAPIUtil.AddParagraph(document, "\t" + TopicResponse(surveyNistIdentify, "ID000-2"),
						Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
				}
				AddEmptyPara(document);

				AddParaItalics(document, IL8NHelper._getstring(category, "S17", "Contact Information for Security Officer:"));
				// The contact line follows the same rule as the name. The ID000-3 response is
				// written, tab-indented, only when non-empty; otherwise only the label remains.
				if (!string.IsNullOrEmpty(TopicResponse(surveyNistIdentify, "ID000-3")))
				{
					AddEmptyPara(document);
					OfficeWordAPIUtil.AddParagraph(document, "\t" + TopicResponse(surveyNistIdentify, "ID000-3"),
						Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
				}
				// The counter is now 2, so the next H1 is NumDots(2, -1, -1) for Overall Risk.
				iHeaderNumGen++;

				// AddPageBreakH1 places each of the remaining H1 headings on a new page. Its third
				// argument is an empty string at every call in this method.
				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S18", "Overall Risk"), "");
				// Three empty paragraphs follow each page-break H1 here and at every later
				// function heading.
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				// This uses the same run technique as the Overview paragraph: plain text with the
				// two document names underlined. S10 is the same " and " key used there.
				var runT1 = new Run(IL8NHelper._getstring(category, "S20", "We have performed a Risk Assessment as part of our routine NIST CSF compliance review. See the attached "));

				var runT2 = new Run(IL8NHelper._getstring(category, "S21", "NIST CSF Risk Analysis"));
				runT2.Underline = singleUnderline;

				var runT3 = new Run(IL8NHelper._getstring(category, "S10", " and "));

				var runT4 = new Run(IL8NHelper._getstring(category, "S23", "NIST CSF Risk Treatment Plan"));
				runT4.Underline = singleUnderline;

				var runT5 = new Run(".");

				var parT = new Paragraph();
				parT.Add(runT1);
				parT.Add(runT2);
				parT.Add(runT3);
				parT.Add(runT4);
				parT.Add(runT5);
				// The Overall Risk section has no survey input. It is always this one paragraph
				// pointing to the risk analysis and treatment plan documents.
				document.Body.Add(parT);

				// IDENTIFY

				iHeaderNumGen++;

				// iHeaderNumGen has just become 3, so the Identify heading is NumDots(3, -1, -1).
				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S24", "Identify (ID)"), "");
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				// ASSET MGMT

				int colIndex = 1;
				// colIndex, set to 1 just above, numbers the categories inside a function, and
				// rowIndex numbers the subcategory headings inside a category. Each new category
				// raises colIndex and resets rowIndex to 1. Each new function raises iHeaderNumGen
				// and resets both to 1.
				int rowIndex = 1;

				// Category heading: colIndex 1 with -1 for the row gives NumDots(3, 1, -1) for
				// Asset Management.
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S25", "Asset Management (ID.AM)"));
				AddEmptyPara(document);


				// At category level the bordered paragraph's label is the localized category name
				// itself. The subcategory paragraphs below use a literal framework ID such as
				// "ID.AM-1" as the label instead, and those IDs are never passed through
				// _getstring.
				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S25", "Asset Management (ID.AM)"),
					IL8NHelper._getstring(category, "S26", "The data, personnel, devices, systems, and facilities that enable the organization to achieve business purposes are identified and managed consistent with their relative importance to organizational objectives and the organization's risk."));

				// Three empty paragraphs separate each category introduction from its first
				// subcategory heading. The same spacing recurs at every category below.
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				// First Asset Management subcategory, numbered NumDots(3, 1, 1).
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S27", "Physical devices and system"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-1", IL8NHelper._getstring(category, "S28", "Physical devices and systems within the organization are inventoried"));
				AddEmptyPara(document);

				// GetSpecialFormattingParagraphAddPeriod takes the sentence as pieces, then a list
				// repeating the worksheet name, then two lists holding only an empty string. The
				// pieces carry no closing period, unlike the run-built paragraphs above, which
				// append "." themselves.
				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {IL8NHelper._getstring(category, "S29", "An automated inventory of assets in the network was performed as part of this assessment. The discovered assets can be seen in the "),
						IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet")},
					new List<string> {IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet")},
					new List<string> {""},
					new List<string> {""}
				));

				AddEmptyPara(document);

				// GetTopicWithId is called once to test the count and again to take the first
				// element. When the Identify survey has no ID001 topic, the variable stays null.
				Survey.Model.Topic topicNistAssetInventory = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID001").Count > 0)
				{ topicNistAssetInventory = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID001")[0]; }

				// The ID001 finding is written only when the topic exists and has at least one
				// attachment; otherwise the automated-inventory sentence above stands alone. The
				// failure text is empty and the flag pattern is false, true, false, false, false,
				// false.
				if (topicNistAssetInventory != null)
				{
					if (topicNistAssetInventory.Attachments != null)
					{
						if (topicNistAssetInventory.Attachments.Count > 0)
						{
							TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify,
							"ID001", "Yes", IL8NHelper._getstring(category, "S31", "Additional asset documentation can be found in the following documents:"), "", false, true,
									false, false, false, false);
						}
					}
				}

				// Row 2 of Asset Management, so the next heading is NumDots(3, 1, 2).
				rowIndex++;

				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S32", "Software platforms and applications"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-2", IL8NHelper._getstring(category, "S33", "Software platforms and applications within the organization are inventoried"));
				AddEmptyPara(document);

				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {IL8NHelper._getstring(category, "S34", "An automated inventory of installed software was performed as part of this assessment. The discovered assets can be seen in the "),
						IL8NHelper._getstring(category, "S35", "Application Inventory Worksheet")},
					new List<string> {IL8NHelper._getstring(category, "S35", "Application Inventory Worksheet")},
					new List<string> {""},
					new List<string> {""}
				));

				AddEmptyPara(document);

				// ID002 follows the same rule as ID001. Key S31 is reused, so both inventory items
				// share the same sentence about additional asset documentation, and nothing is
				// added when there are no attachments.
				Survey.Model.Topic topicNistApplicationInventory = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID002").Count > 0)
				{ topicNistApplicationInventory = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID002")[0]; }

				if (topicNistApplicationInventory != null)
				{
					if (topicNistApplicationInventory.Attachments != null)
					{
						if (topicNistApplicationInventory.Attachments.Count > 0)
						{
							TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify,
							"ID002", "Yes", IL8NHelper._getstring(category, "S31", "Additional asset documentation can be found in the following documents:"), "", false, true,
									false, false, false, false);
						}
					}
				}

				// Row 3, NumDots(3, 1, 3), for communication and data flows.
				rowIndex++;

				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S37", "Organization communication and data flows"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-3", IL8NHelper._getstring(category, "S38", "Organizational communication and data flows are mapped"));

				// This holds the ID003 attachment count. It stays 0 when the topic is missing, its
				// Attachments list is null or the list is empty.
				var surveyIdentifyResponseCount = 0;
				Survey.Model.Topic topicNistOrganizationCommunication = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID003").Count > 0)
				{ topicNistOrganizationCommunication = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID003")[0]; }


				if (topicNistOrganizationCommunication != null)
				{
					if (topicNistOrganizationCommunication.Attachments != null)
					{
						if (topicNistOrganizationCommunication.Attachments.Count > 0)
						{
							surveyIdentifyResponseCount = topicNistOrganizationCommunication.Attachments.Count;
						}
					} 
				}

				// Three cases choose the text given to the helper. With attachments and a "Yes": a
				// standalone S3900 sentence, then the helper with S3901 and its second flag set.
				// With attachments but no "Yes": the helper with the combined S39 text. With no
				// attachments: the helper with S3900 alone. All three pass S40 as the failure
				// text; two attachments with a "No" answer take the middle case.
				if (surveyIdentifyResponseCount > 0)
				{
					if (TopicPassed(surveyNistIdentify, "ID003", "Yes"))
					{
						AddEmptyPara(document);
						// The mapped statement is written here directly, so the S3901 text given
						// to the helper only introduces the file list.
						AddPara(document, IL8NHelper._getstring(category, "S3900", "Organizational communication and data flows are mapped."));
						AddEmptyPara(document);
						TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID003",
							"Yes", IL8NHelper._getstring(category, "S3901", "Documentation can be found in the following files:"), IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
							true, true, false, false, true, false);
					}
					else
					{
						AddEmptyPara(document);
						// S39 joins the mapped statement and the file-list lead-in in one string,
						// because no standalone sentence was written in this case.
						TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID003",
							"Yes", IL8NHelper._getstring(category, "S39", "Organizational communication and data flows are mapped. Documentation can be found in the following files:"), IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
							true, false, false, false, true, false);
					} 
				}
				else
				{
                    AddEmptyPara(document);
                    // With no attachments there is no file list to introduce, so S3900 is passed
                    // as the whole pass text.
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID003",
							"Yes", IL8NHelper._getstring(category, "S3900", "Organizational communication and data flows are mapped."), IL8NHelper._getstring(category, "S40", "Organizational communication and data flows are not mapped."),
							true, false, false, false, true, false);
				}

				// Row 4, NumDots(3, 1, 4), for external information systems.
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S44", "External information systems"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-4", IL8NHelper._getstring(category, "S45", "External information systems are catalogued"));

				Survey.Model.Topic topicNistExternalInformationSystem = null;

				// This topic id is looked up in the External Information System worksheet survey,
				// not in the Identify survey that the neighbouring items read.
				var nisttest = "NIST_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE";
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistExternalInformationSystem, nisttest).Count > 0)
				{ topicNistExternalInformationSystem = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistExternalInformationSystem, nisttest)[0]; }

				// The flag stays false when the topic or its table is missing. Only a table with
				// at least one row switches the output to the catalogued list.
				bool topicNistExternalInformationSystemRows = false;
				if (topicNistExternalInformationSystem != null)
				{
					if (topicNistExternalInformationSystem.Table != null)
					{
						topicNistExternalInformationSystemRows = topicNistExternalInformationSystem.Table.Rows.Count > 0;
					}
				}

				// With rows, the worksheet's own table is rendered under an introductory sentence.
				// Without rows, a single "none catalogued" sentence is written and no survey
				// helper is called.
				if (topicNistExternalInformationSystemRows)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S47", "The following information systems were catalogued as a part of this assessment:"));
					AddEmptyPara(document);
					ReportModernUtil.CLTopicDetailsInformTableOnlyReportModernization(document, topicNistExternalInformationSystem);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S46", "No external information systems were catalogued as a part of this assessment."));
					AddEmptyPara(document);
				}

				// Row 5, NumDots(3, 1, 5), for resource prioritization.
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S52", "Resource prioritization"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-5", IL8NHelper._getstring(category, "S53",
					"Resources (e.g., hardware, devices, data, time, personnel, and software) are prioritized based on their classification, criticality, and business value"));
				AddEmptyPara(document);
				// ID.AM-5 has no survey topic behind it. The same fixed sentence is written for
				// every assessment.
				AddPara(document, IL8NHelper._getstring(category, "S54", "As part of the assessment process, resources are assessed for their criticality. Prioritization is placed on critical assets over less critical assets."));
				AddEmptyPara(document);

				// Row 6, NumDots(3, 1, 6), the last Asset Management item.
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S55", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.AM-6", IL8NHelper._getstring(category, "S56", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are established"));
				AddEmptyPara(document);

				// ID004 to ID007 pass a pass text, a failure text and the flags true, false,
				// false, false, true, false.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID004",
					"Yes", IL8NHelper._getstring(category, "S57", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders are established in the organization's Policies and Procedures."), IL8NHelper._getstring(category, "S58", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders are not established in the organization's Policies and Procedures."),
					true, false, false, false, true, false);

				//===========
				// BUSINESS ENVIRONMENT
				//===========

				colIndex++;
				// Business Environment: colIndex 2 with rowIndex back at 1. The heading is
				// NumDots(3, 2, -1) and its first item NumDots(3, 2, 1).
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S62", "Business Environment (ID.BE)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S62", "Business Environment (ID.BE)"), IL8NHelper._getstring(category, "S63",
					"The organization's mission, objectives, stakeholders, and activities are understood and prioritized; this information is used to inform cybersecurity roles, responsibilities, and risk management decisions."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S64", "Role in Supply Chain"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.BE-1", IL8NHelper._getstring(category, "S65", "The organization's role in the supply chain is identified and communicated"));
				AddEmptyPara(document);

				// ID005 is the first Business Environment item, read from the Identify survey like
				// every ID topic in this function.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID005",
							"Yes", IL8NHelper._getstring(category, "S66", "The organization's role in the supply chain has been identified and communicated to key stakeholders."),
							IL8NHelper._getstring(category, "S67", "The organization's role in the supply chain has not been identified and communicated to key stakeholders."),
							true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S71", "Role in Critical Infrastructure and Industry Sector"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.BE-2", IL8NHelper._getstring(category, "S72", "The organization's place in critical infrastructure and its industry sector is identified and communicated"));
				AddEmptyPara(document);

				// Row 2 of Business Environment, NumDots(3, 2, 2), answered from ID006.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID006",
							"Yes", IL8NHelper._getstring(category, "S73", "The organization's role in critical infrastructure and its industry sector has been identified and communicated to key stakeholders."),
							IL8NHelper._getstring(category, "S74", "The organization's role in critical infrastructure and its industry sector has not been identified and communicated to key stakeholders."),
							true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S77", "Priorities for Organizational Mission, Objectives, and Activities"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.BE-3", IL8NHelper._getstring(category, "S78", "Priorities for organizational mission, objectives, and activities are established and communicated"));
				AddEmptyPara(document);

				// Row 3, NumDots(3, 2, 3), answered from ID007.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID007",
							"Yes", IL8NHelper._getstring(category, "S79", "The priorities for organizational mission, objectives, and activities are established and communicated to key stakeholders."),
							IL8NHelper._getstring(category, "S80", "The priorities for organizational mission, objectives, and activities have not been established and communicated to key stakeholders."),
							true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S83", "Delivery of Critical Services"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.BE-4", IL8NHelper._getstring(category, "S84", "Dependencies and critical functions for delivery of critical services are established"));
				AddEmptyPara(document);

				// ID008 turns the fourth flag on. ID009 to ID012, ID015, ID016, ID019 and ID020
				// use the same pattern: true, false, false, true, true, false.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID008",
							"Yes", IL8NHelper._getstring(category, "S85", "The dependencies and critical functions for delivery of critical services have been established."),
							IL8NHelper._getstring(category, "S87", "The dependencies and critical functions for delivery of critical services have not been established."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.BE-5",
							IL8NHelper._getstring(category, "S92", "Resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)"));
				AddEmptyPara(document);

				// Row 5, NumDots(3, 2, 5), from ID009, the last Business Environment item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID009",
							"Yes", IL8NHelper._getstring(category, "S93", "The resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)."),
							IL8NHelper._getstring(category, "S95", "The resilience requirements to support delivery of critical services are not established for all operating states (e.g. under duress/attack, during recovery, normal operations)."),
							true, false, false, true, true, false);

				// Governance: colIndex 3 and rowIndex 1, so the heading is NumDots(3, 3, -1).
				colIndex++;
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S99", "Governance (ID.GV)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S99", "Governance (ID.GV)"), IL8NHelper._getstring(category, "S100",
					"The policies, procedures, and processes to manage and monitor the organization's regulatory, legal, risk, environmental, and operational requirements are understood and inform the management of cybersecurity risk."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S101", "Organizational Cybersecurity Policy"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.GV-1", IL8NHelper._getstring(category, "S102", "Organizational cybersecurity policy is established and communicated"));
				AddEmptyPara(document);

				// ID010 at NumDots(3, 3, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID010",
							"Yes", IL8NHelper._getstring(category, "S103", "The organizational cybersecurity policy is established and communicated."),
							IL8NHelper._getstring(category, "S105", "The organizational cybersecurity policy has not been established and communicated."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S109", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.GV-2", IL8NHelper._getstring(category, "S110", "Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners"));
				AddEmptyPara(document);

				// ID011 at NumDots(3, 3, 2). Its pass text uses key S11000.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID011",
							"Yes", IL8NHelper._getstring(category, "S11000", "Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners."),
							IL8NHelper._getstring(category, "S112", "Cybersecurity roles and responsibilities are not coordinated and aligned with internal roles and external partners."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S116", "Legal and Regulatory Requirements Regarding Cybersecurity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.GV-3", IL8NHelper._getstring(category, "S117", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed"));
				AddEmptyPara(document);

				// ID012 at NumDots(3, 3, 3).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID012",
							"Yes", IL8NHelper._getstring(category, "S11700", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed."),
							IL8NHelper._getstring(category, "S119", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are not understood and managed."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S123", "Addressing Cybersecurity Risks"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.GV-4", IL8NHelper._getstring(category, "S124", "Governance and risk management processes address cybersecurity risks"));
				AddEmptyPara(document);
				// ID.GV-4 at NumDots(3, 3, 4) has no survey topic, so this fixed statement is
				// always written.
				AddPara(document, IL8NHelper._getstring(category, "S125", "Our governance and risk management processes are designed to address cybersecurity risks through continuous risk assessment and remediation."));
				AddEmptyPara(document);

				//===========
				// RISK ASSESSMENT
				//===========
				colIndex++;
				// Risk Assessment: colIndex 4, so the heading is NumDots(3, 4, -1).
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S126", "Risk Assessment (ID.RA)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S126", "Risk Assessment (ID.RA)"),
					IL8NHelper._getstring(category, "S127", "The organization understands the cybersecurity risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S128", "Asset Vulnerabilities"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.RA-1", IL8NHelper._getstring(category, "S129", "Asset vulnerabilities are identified and documented"));
				AddEmptyPara(document);

				// The patch summary and Risk Treatment Plan references are written whatever the
				// answers are. Only the ID013 finding below depends on the survey.
				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
						IL8NHelper._getstring(category, "S130", "As part of the Risk Assessment process, a scan for missing critical security patches on Windows assets was performed. The results are found in the "),
						IL8NHelper._getstring(category, "S131", "Windows Patch Summary Report")},
						new List<string> {IL8NHelper._getstring(category, "S131", "Windows Patch Summary Report")},
						new List<string> {""},
						new List<string> {""}
						));
				AddEmptyPara(document);

				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
						IL8NHelper._getstring(category, "S132", "Risks are noted in the "),
						IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string> {IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string> {""},
						new List<string> {""}
						));
				AddEmptyPara(document);

				// ID013 gets only a pass text. The failure text is an empty string and the flags
				// are false, false, false, true, false, false.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID013",
							"Yes", IL8NHelper._getstring(category, "S134", "Additional asset vulnerabilities identified and documented."),
							"", false, false, false, true, false, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S136", "Cyber Threat Intelligence"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.RA-2", IL8NHelper._getstring(category, "S137", "Cyber threat intelligence is received from information sharing forums and sources"));

				// ID014 on the Identify survey holds a table of threat-intelligence sources.
				Survey.Model.Topic topicNistCyberThreatIntelligence = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID014").Count > 0)
				{ topicNistCyberThreatIntelligence = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID014")[0]; }

				// The flag is set only when the topic, its table and at least one row all exist.
				var topicNistCyberThreatIntelligenceRows = false;
				if (topicNistCyberThreatIntelligence != null)
				{
					if (topicNistCyberThreatIntelligence.Table != null)
					{
						if (topicNistCyberThreatIntelligence.Table.Rows.Count > 0)
						{
							topicNistCyberThreatIntelligenceRows = true;
						}
					}
				}

				// With rows, the sources table is printed and the helper is not called. Without
				// rows, the helper receives pelmevanTextTheyllNeverEnter where other items pass
				// "Yes", plus an empty pass text and the S141 failure text.
				if (topicNistCyberThreatIntelligenceRows)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S138", "As part of our efforts to stay informed on the latest cyber threats, our organization subscribes to the following sources:"));
					AddEmptyPara(document);
					ReportModernUtil.CLTopicDetailsInformTableOnlyReportModernization(document, topicNistCyberThreatIntelligence);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID014",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S141", "Our organization currently does not subscribe to information sharing forums and sources for cyber threat intelligence."),
							true, false, false, false, true, false);
				}

				// Row 3, NumDots(3, 4, 3). One heading covers ID.RA-3 to ID.RA-6, so rowIndex
				// advances only once for all four.
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S145", "Risk Assessment"));
				AddEmptyPara(document);

				// Each pair is a framework ID and its localized statement. AddBorderParagraphsNist
				// renders them in list order as the bordered block under this single heading.
				List<KeyValuePair<string, string>> listNistIssuesHeaderNameKeyValuePairs = new List<KeyValuePair<string, string>>
						{
							new KeyValuePair<string, string>("ID.RA-3", IL8NHelper._getstring(category, "S146", "Threats, both internal and external, are identified and documented")),
							new KeyValuePair<string, string>("ID.RA-4", IL8NHelper._getstring(category, "S147", "Potential business impacts and likelihoods are identified")),
							new KeyValuePair<string, string>("ID.RA-5", IL8NHelper._getstring(category, "S148", "Threats, vulnerabilities, likelihoods, and impacts are used to determine risk")),
							new KeyValuePair<string, string>("ID.RA-6", IL8NHelper._getstring(category, "S149", "Risk responses are identified and prioritized"))
						};

				AddBorderParagraphsNist(document, listNistIssuesHeaderNameKeyValuePairs);
				AddEmptyPara(document);

				// No survey answer is read for ID.RA-3 to ID.RA-6. The evidence is always this
				// sentence, the five document names and the Risk Treatment Plan reference.
				AddPara(document, IL8NHelper._getstring(category, "S150", "As part of this assessment process, our organization performs a Risk Assessment that identifies risk both internal and external. Discovered issues are documented in the following documents:"));
				AddEmptyPara(document);
				
				// Each referenced document becomes a list item at level 0. CreateParagraph gets
				// left alignment and the flags false, false, true, the same combination for all
				// five entries.
				OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "NIST CSF Risk Analysis"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "NIST CSF Risk Treatment Plan"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "NIST CSF Full Detail Excel Export"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true), 0, "");
                OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S155", "NIST CSF Windows Patch Summary"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true), 0, "");
                AddEmptyPara(document);

                // This closing reference for impact, likelihood and prioritization is also written
                // regardless of survey data.
                document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
						IL8NHelper._getstring(category, "S156", "Business, impact, likelihood, along with prioritization, can be found in the "),
						IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string> {IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string> {""},
						new List<string> {""}
						));

				AddEmptyPara(document);

				//===========
				// RISK MANAGEMENT STRATEGY
				//===========

				colIndex++;
				// Risk Management Strategy: colIndex 5, heading NumDots(3, 5, -1). Its single item
				// NumDots(3, 5, 1) covers ID.RM-1 to ID.RM-3.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S158", "Risk Management Strategy (ID.RM)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S158", "Risk Management Strategy (ID.RM)"), IL8NHelper._getstring(category, "S159",
					"The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support operational risk decisions."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S160", "Risk Management Strategy"));
				AddEmptyPara(document);

				List<KeyValuePair<string, string>> listNistIssuesHeaderNameKeyValuePairs5 = new List<KeyValuePair<string, string>>
						{
							new KeyValuePair<string, string>("ID.RM-1", IL8NHelper._getstring(category, "S161", "Risk management processes are established, managed, and agreed to by organizational stakeholders")),
							new KeyValuePair<string, string>("ID.RM-2", IL8NHelper._getstring(category, "S162", "Organizational risk tolerance is determined and clearly expressed")),
							new KeyValuePair<string, string>("ID.RM-3", IL8NHelper._getstring(category, "S163", "The organization's determination of risk tolerance is informed by its role in critical infrastructure and sector specific risk analysis"))
						};

				// All three RM statements are shown in one bordered block, and one ID015 finding
				// below answers for all of them.
				AddBorderParagraphsNist(document, listNistIssuesHeaderNameKeyValuePairs5);
				AddEmptyPara(document);

				// The strategy counts as met only when ID015 is answered "Yes" and its topic has
				// at least one attachment. For example, "Yes" with zero attachments makes pass
				// false, so the else branch runs.
				bool attachmentHasResults = false;
				bool topicpassed = TopicPassed(surveyNistIdentify, "ID015", "Yes");
				Survey.Model.Topic topicNistRiskManagementStrategyDocument = null;

				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID015").Count > 0)
				{ topicNistRiskManagementStrategyDocument = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID015")[0]; }

				if (topicNistRiskManagementStrategyDocument != null)
				{
					if (topicNistRiskManagementStrategyDocument.Attachments.Count > 0 )
					{
						attachmentHasResults = true;
					}
				}


				bool pass = attachmentHasResults && topicpassed;

				// Both branches pass the same S164 and S166 texts and flags. They differ only in
				// the answer checked: "Yes" here and pelmevanTextTheyllNeverEnter in the else
				// branch.
				if (pass)
				{
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify,
								"ID015", "Yes", IL8NHelper._getstring(category, "S164", "The organization has a Risk Management Strategy that has been established, managed, and agreed to by organizational stakeholders. Organizational risk tolerance determined and clearly expressed and is informed by its role in critical infrastructure or sector specific risk analysis."),
								IL8NHelper._getstring(category, "S166", "Our organization currently does not have a Risk Management Strategy that meets the criteria set forth in the NIST Cybersecurity Framework."),
								true, false, false, true, true, false);
				}
				else
				{
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify,
								"ID015", pelmevanTextTheyllNeverEnter, IL8NHelper._getstring(category, "S164", "The organization has a Risk Management Strategy that has been established, managed, and agreed to by organizational stakeholders. Organizational risk tolerance determined and clearly expressed and is informed by its role in critical infrastructure or sector specific risk analysis."),
								IL8NHelper._getstring(category, "S166", "Our organization currently does not have a Risk Management Strategy that meets the criteria set forth in the NIST Cybersecurity Framework."),
								true, false, false, true, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				//===========
				// Supply chain risk management
				//===========

				colIndex++;
				// Supply Chain Risk Management: colIndex 6, heading NumDots(3, 6, -1). This is the
				// last Identify category.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S170", "Supply Chain Risk Management (ID.SC)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S170", "Supply Chain Risk Management (ID.SC)"), IL8NHelper._getstring(category, "S171",
					"The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support risk decisions associated with managing supply chain risk. The organization has established and implemented the processes to identify, assess and manage supply chain risks."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S172", "Supply Chain Risk Management"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.SC-1", IL8NHelper._getstring(category, "S173", "Cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders"));
				AddEmptyPara(document);

				// ID016 at NumDots(3, 6, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID016",
							"Yes", IL8NHelper._getstring(category, "S174", "The organization's cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders."),
							IL8NHelper._getstring(category, "S176", "Our organization currently does not have an established, assessed, and managed Supply Chain Risk Management Strategy agreed to by organizational stakeholders."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S17200", "Supply Chain Risk Assessment"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.SC-2", IL8NHelper._getstring(category, "S181", "Suppliers and third-party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process"));

				//Is Response there?
				string topicNistSupplyChainRiskAssessmentResponse = "";
				// ID017's response is a free-text description. It stays empty when the topic is
				// missing or its response is null or empty.
				Survey.Model.Topic topicNistSupplyChainRiskAssessment = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID017").Count > 0)
				{ topicNistSupplyChainRiskAssessment = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistIdentify, "ID017")[0]; }

				if (topicNistSupplyChainRiskAssessment != null)
				{
					if ((!string.IsNullOrEmpty(topicNistSupplyChainRiskAssessment.Response)))
					{
						topicNistSupplyChainRiskAssessmentResponse = topicNistSupplyChainRiskAssessment.Response;
					}
				}

				// A non-empty description is quoted in italics under a lead-in. Otherwise the
				// helper is called with pelmevanTextTheyllNeverEnter, an empty pass text and the
				// S183 "not provided" sentence.
				if (!string.IsNullOrEmpty(topicNistSupplyChainRiskAssessmentResponse))
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S182", "Cyber supply chain risk assessment process:"));
					AddEmptyPara(document);
					AddParaItalics(document, topicNistSupplyChainRiskAssessmentResponse);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID017",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S183", "A description of the cyber supply chain risk assessment process was not provided."),
									true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				// Row 3, NumDots(3, 6, 3), answered from ID018.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S17201", "Supply Chain Contracts"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.SC-3", IL8NHelper._getstring(category, "S188", "Contracts with suppliers and third-party partners are used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan."));
				AddEmptyPara(document);

				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID018",
							"Yes", IL8NHelper._getstring(category, "S189", "Our contracts with suppliers and third-party partners have been reviewed to ensure they implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan."),
							IL8NHelper._getstring(category, "S183", "A description of the cyber supply chain risk assessment process was not provided."),
							true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S194", "Assessment of Suppliers and Third-Party Partners"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.SC-4", IL8NHelper._getstring(category, "S195", "Suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations"));
				AddEmptyPara(document);

				// ID019 at NumDots(3, 6, 4).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID019",
							"Yes", IL8NHelper._getstring(category, "S196", "Our suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations."),
							IL8NHelper._getstring(category, "S197", "Our suppliers and third-party partners are not routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S202", "Response and recovery with Suppliers and Third-Party Partners"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "ID.SC-5", IL8NHelper._getstring(category, "S203", "Response and recovery planning and testing are conducted with suppliers and third-party providers"));
				AddEmptyPara(document);

				// ID020 at NumDots(3, 6, 5), the last Identify item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistIdentify, "ID020",
							"Yes", IL8NHelper._getstring(category, "S204", "Our organization includes our suppliers and third-party providers as part of our response and recovery planning and testing."),
							IL8NHelper._getstring(category, "S206", "Our organization does not include our suppliers and third-party providers as part of our response and recovery planning and testing."),
							true, false, false, true, true, false);

				rowIndex++;

				// Protect: iHeaderNumGen becomes 4 and both inner counters go back to 1 before the
				// H1.
				iHeaderNumGen++;
				colIndex = 1;
				rowIndex = 1;

				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S210", "Protect (PR)"), "");
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				//===========
				// IDENTITY MANAGEMENT, AUTHENTICATION AND ACCESS CONTROL
				//===========
				colIndex = 1;
				rowIndex = 1;

				// Identity Management, Authentication and Access Control: NumDots(4, 1, -1), with
				// PR.AC-1 to PR.AC-7 at rows 1 to 7.
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S211", "Identity Management, Authentication and Access Control (PR.AC)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S211", "Identity Management, Authentication and Access Control (PR.AC)"), IL8NHelper._getstring(category, "S212",
					"Access to physical and logical assets and associated facilities is limited to authorized users, processes, and devices, and is managed consistent with the assessed risk of unauthorized access to authorized activities and transactions."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-1", IL8NHelper._getstring(category, "S214", "Identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes"));
				AddEmptyPara(document);

				// Protect items read the Protect survey. PR001 uses the flags true, false, false,
				// true, true, false.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR001",
							"Yes", IL8NHelper._getstring(category, "S215", "Our organization has a documented process in place to issue, manage, verify, revoke and audit for authorized devices, users and processes."),
							IL8NHelper._getstring(category, "S217", "Our organization does not have a documented process in place to issue, manage, verify, revoke and audit for authorized devices, users and processes."),
							true, false, false, true, true, false);
				AddEmptyPara(document);

				// The audit sentence, the worksheet references and the results table below are
				// written whatever PR001's answer is.
				AddPara(document, IL8NHelper._getstring(category, "S221", "As part of the assessment process an audit of authorized devices and users was performed."));
				AddEmptyPara(document);

				// Two worksheet names appear in the sentence, so both are listed in the second
				// argument. The connecting " and the " piece is key S224.
				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
						IL8NHelper._getstring(category, "S222", "Details of the audit can be found in the "),
						IL8NHelper._getstring(category, "S223", "User Access Review Worksheet"),
						IL8NHelper._getstring(category, "S224", " and the "),
						IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet")},
						new List<string> {IL8NHelper._getstring(category, "S223", "User Access Review Worksheet"), IL8NHelper._getstring(category, "S30", "Asset Inventory Worksheet")},
						new List<string> {""},
						new List<string> {""}
						));
				AddEmptyPara(document);

				// The Audit Results label is a left-aligned paragraph with the flags true, false,
				// true.
				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S226",
					"Audit Results"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, true);
				AddEmptyPara(document);

				// These lists, the counter and the text are filled through ref by
				// PopulateTerminatedUsersWithEnabledAccounts from ad and the User Access Review
				// survey. Only usersWithOldAccounts and foundDisabledUsers are read afterwards, as
				// the Findings and Assessment cells of the first data row.
				var userLogin = new List<string>();
				var userDepHireDate = new List<string>();
				var userEnabled = new List<string>();
				var userLastLogon = new List<string>();
				var userOu = new List<string>();
				var userDomain = new List<string>();
				int usersWithOldAccounts = 0;
				string foundDisabledUsers = "";

				PopulateTerminatedUsersWithEnabledAccounts(ad, surveyNistUserAccessReview, ref userLogin, ref userDepHireDate, ref userEnabled, ref userLastLogon, ref userOu, ref userDomain, ref usersWithOldAccounts, ref foundDisabledUsers);

				// This list and text are filled through ref from the Asset Inventory survey. The
				// table uses the list's Count as the finding and foundUnauthorizedDevices as the
				// assessment text.
				var unauthorizedDevices = new List<string>();
				string foundUnauthorizedDevices = "";

				PopulateUnauthorizedDevices(surveyNistAssetInventory, ref unauthorizedDevices, ref foundUnauthorizedDevices);

				//TABLE
				Independentsoft.Office.Word.Tables.Table assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

				// Percentage widths for the Criteria, Findings and Assessment columns. Each cell
				// picks its width by index, so the three values must stay in column order and add
				// up to 100.
				int[] columnWidths = { 34, 33, 33 }; // Total = 100

				Cell assessmentTableCriteriaHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S227", "Criteria"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
				Cell assessmentTableFindingsHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S228", "Findings"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "center");
				Cell assessmentTableAssessmentHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S229", "Assessment"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");

				Row headerRow = new Row();
				headerRow.Add(assessmentTableCriteriaHeader);
				headerRow.Add(assessmentTableFindingsHeader);
				headerRow.Add(assessmentTableAssessmentHeader);
				// The header row is added with index 0, and both data rows that follow are added
				// with index 1.
				ReportModernUtil.AddHeaderRowToTableReportModernization(assessmentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);


				Cell assessmentTableRow1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Terminated Users with Enabled Accounts"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), columnWidths[0]);
				// The finding cell is the count as text, for example "3" when three such accounts
				// were found.
				Cell assessmentTableRow2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(usersWithOldAccounts.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), columnWidths[1]);
				Cell assessmentTableRow3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(foundDisabledUsers, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false), columnWidths[2]);

				// Assessment colour is green when the count is 0 and red for 1 or more. For
				// example, usersWithOldAccounts of 2 gives red text in the third cell.
				if (usersWithOldAccounts < 1)
				{
					OfficeWordAPIUtil.SetCellTextColor(assessmentTableRow3, "green");
				}
				else
				{
					OfficeWordAPIUtil.SetCellTextColor(assessmentTableRow3, "red");
				}

				Row dataRow = new Row();
				dataRow.Add(assessmentTableRow1);
                dataRow.Add(assessmentTableRow2);
                dataRow.Add(assessmentTableRow3);
				ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

				Cell assessmentTableRow11 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "Unauthorized Devices"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), columnWidths[0]);
				Cell assessmentTableRow22 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(unauthorizedDevices.Count.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), columnWidths[1]);
				Cell assessmentTableRow33 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(foundUnauthorizedDevices, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false), columnWidths[2]);

				// The same rule applies to devices: an empty unauthorizedDevices list gives green,
				// and any entry gives red.
				if (unauthorizedDevices.Count < 1)
				{
					OfficeWordAPIUtil.SetCellTextColor(assessmentTableRow33, "green");
				}
				else
				{
					OfficeWordAPIUtil.SetCellTextColor(assessmentTableRow33, "red");
				}

				Row dataRow1 = new Row();
				dataRow1.Add(assessmentTableRow11);
                dataRow1.Add(assessmentTableRow22);
                dataRow1.Add(assessmentTableRow33);
				ReportModernUtil.AddRowToTableReportModernization(assessmentTable, dataRow1, 1, OfficeWordAPIUtil.ReportModernizationTableType);

				// Text size is applied once, after both data rows are in the table, so it covers
				// the header and both rows.
				OfficeWordAPIUtil.TableTextSize(assessmentTable);
				document.Body.Add(assessmentTable);

				//TABLE
				AddEmptyPara(document);

				rowIndex++;
				AddEmptyPara(document);

				// Row 2, NumDots(4, 1, 2): physical access, from PR002.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S234", "Physical Access"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-2", IL8NHelper._getstring(category, "S235", "Physical access to assets is managed and protected"));

				// A "Yes" to PR002 prints the verification sentence and the topic's note in
				// italics. Any other answer goes to the helper with only the failure text.
				bool topicNistPhysicalAssetProtectionPass = TopicPassed(surveyNistProtect, "PR002", "Yes");
				if (topicNistPhysicalAssetProtectionPass)
				{
					AddEmptyPara(document);

					document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
						IL8NHelper._getstring(category, "S236", "Physical access to assets was verified to be managed and protected. See "),
						IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"),
						IL8NHelper._getstring(category, "S238", " for additional details")},
						new List<string> {IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet")},
						new List<string> {""},
						new List<string> {""}
						));
					AddEmptyPara(document);

					AddParaItalics(document, IL8NHelper._getstring(category, "S239", "Comments:"));
					// The note stays an empty string when the topic or its Note is missing. An
					// italic paragraph is still written with it, so the Comments label is always
					// followed by a paragraph.
					var topicNistPhysicalAssetProtectionNote = "";

					Survey.Model.Topic topicNistPhysicalAssetProtection = null;
					if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR002").Count > 0)
					{ topicNistPhysicalAssetProtection = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR002")[0]; }

					if (topicNistPhysicalAssetProtection != null)
					{
						if ((!string.IsNullOrEmpty(topicNistPhysicalAssetProtection.Note)))
						{
							topicNistPhysicalAssetProtectionNote = topicNistPhysicalAssetProtection.Note;
						}
					}

					AddEmptyPara(document);
					AddParaItalics(document, topicNistPhysicalAssetProtectionNote);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR002",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S240", "Physical access was not found to be managed and properly protected."),
							true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				// Row 3, NumDots(4, 1, 3): remote access, from PR003 and its follow-up PR003.A.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S244", "Remote Access"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-3", IL8NHelper._getstring(category, "S245", "Remote access is managed"));

				
				Survey.Model.Topic topicNistRemoteAccessProtection = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR003").Count > 0)
				{ topicNistRemoteAccessProtection = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR003")[0]; }

				// The follow-up id carries the ".A" suffix and is fetched with
				// GetTopicOrFollowupTopicWithId, while the parent topic uses GetTopicWithId.
				Survey.Model.Topic topicNistRemoteAccessProtectionTopic = null;
				if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR003.A").Count > 0)
				{ topicNistRemoteAccessProtectionTopic = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR003.A")[0]; }
				
				// True only when PR003.A exists, PR003 is answered "Yes" and PR003.A has a
				// non-empty response.
				bool remoteAccessRequirementMet = false;
				
				if (topicNistRemoteAccessProtectionTopic != null)
				{
					if (TopicPassed(surveyNistProtect, "PR003", "Yes"))
					{
						if (!string.IsNullOrEmpty(topicNistRemoteAccessProtectionTopic.Response))
						{
							remoteAccessRequirementMet = true;
						}
					}
				}

				// Nothing at all is written under this heading when PR003 is missing or its
				// response is empty. Otherwise the not-allowed answer is tested first, then a met
				// requirement prints the PR003.A response, and anything else goes to the helper.
				if (topicNistRemoteAccessProtection != null)
				{
					if (!string.IsNullOrEmpty(topicNistRemoteAccessProtection.Response))
					{
						// String.Equals compares ordinally and case-sensitively, so the response
						// must match this text exactly, including the dash character. Any other
						// wording is treated as an ordinary answer.
						if (topicNistRemoteAccessProtection.Response.Equals("N/A – Remote access is not allowed"))
						{
							AddEmptyPara(document);
							AddPara(document, IL8NHelper._getstring(category, "S246", "Our organization does not allow remote access."));
							AddEmptyPara(document);
						}else if (remoteAccessRequirementMet)
						{
							AddEmptyPara(document);
							AddParaItalics(document, topicNistRemoteAccessProtectionTopic.Response);
							AddEmptyPara(document);
						}
						else
						{
							AddEmptyPara(document);

							// On the failure path the helper gets pelmevanTextTheyllNeverEnter, an
							// empty pass text and the S247 sentence.
							TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR003",
								pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S247", "Remote access was not found to be managed."),
									true, false, false, false, true, false);
						}
					}
				}

				rowIndex++;
				AddEmptyPara(document);

				// Row 4, NumDots(4, 1, 4): least privilege, shown through the administrator review
				// and a security group table for each domain.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S251", "Access Permissions and Authorization"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-4", IL8NHelper._getstring(category, "S252", "Access permissions and authorizations are managed, incorporating the principles of least privilege and separation of duties"));
				AddEmptyPara(document);
				AddPara(document, IL8NHelper._getstring(category, "S253", "As part of the assessment process, an Administrator review and review of Security Groups is performed."));
				AddEmptyPara(document);

				AddEmptyPara(document);
				AddParaUnderline(document, IL8NHelper._getstring(category, "S254", "Administrator Review"));
				AddEmptyPara(document);

				// The issue detail is passed by ref, so the check may change it. The issue name is
				// given as a string spelled like the enum member.
				var netIsDomainAdmin = new NetworkIssueDetail();
				netIsDomainAdmin.IssueType = NetworkIssueType.TooManyDomainAdmins;

				var listAttachmentFileNames = new List<string>();
				var listAttachmentIors = new List<string>();
				// The result and listAttachmentIors go straight into the administrator review, so
				// whatever this check adds to that list reaches it. This is the only place
				// reportParameterCollection is used.
				var blah = isNetworkIssueMitigated("NetworkIssueType.TooManyDomainAdmins", surveyCompensatingControl, ref netIsDomainAdmin, ad, reportParameterCollection, sa,
						surveys, ovb, null, null, listAttachmentFileNames, listAttachmentIors, null);

				// The administrator review is produced by the HIPAA evidence report class, so both
				// reports share its output. Its third argument is null here.
				NetworkAssessment.Reports.HIPAAComplianceReports.EvidenceOfCompliance2.AdministratorReview(document, ad, null, blah, listAttachmentIors);

				AddEmptyPara(document);
                AddParaUnderline(document, IL8NHelper._getstring(category, "S260", "Security Groups"));
                AddEmptyPara(document);

				AddPara(document, IL8NHelper._getstring(category, "S261", "Security Groups are used to segment permissions allowing for least privilege access to resources."));
				AddEmptyPara(document);

				// One block is written per domain from ad.GetDomains(), and with no domains only
				// the introductory sentence remains. Each block is labelled Domain or Workgroup
				// according to IsWorkgroup before its table.
				foreach (SqlDomain domain in ad.GetDomains())
				{
					if (domain.IsWorkgroup == false)
						AddParaBold(document, IL8NHelper._getstring(category, "S256", "Domain: ") + domain.Name);
					else
						AddParaBold(document, IL8NHelper._getstring(category, "S25600", "Workgroup: ") + domain.Name);

					AddEmptyPara(document);

					// document is passed by ref, so the helper may replace the reference.
					// Everything appended afterwards goes to whatever object it leaves in the
					// variable.
					CompliancePackageReports.ComplianceHelper.AddSecurityGroupsTable(ref document, ad, domain);
					AddEmptyPara(document);
				}

				rowIndex++;
				AddEmptyPara(document);

				// Row 5, NumDots(4, 1, 5): network integrity, from PR005 and its follow-up
				// PR005.A.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S263", "Network Segregation and Segmentation"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-5", IL8NHelper._getstring(category, "S264", "Network integrity is protected (e.g., network segregation, network segmentation)"));

				bool topicPROrgNetworkProtectPass = TopicPassed(surveyNistProtect, "PR005", "Yes");
				if (topicPROrgNetworkProtectPass)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S265", "Our organization protects network integrity through various techniques."));
					AddEmptyPara(document);
					var topicPROrgNetworkProtectionTopicResponse = "";

					Survey.Model.Topic topicPROrgNetworkProtection = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR005.A").Count > 0)
					{ topicPROrgNetworkProtection = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR005.A")[0]; }

					if (topicPROrgNetworkProtection != null)
					{
						if (!string.IsNullOrEmpty(topicPROrgNetworkProtection.Response))
						{
							topicPROrgNetworkProtectionTopicResponse = topicPROrgNetworkProtection.Response;
						}
					}

					// On a "Yes" the follow-up response is printed in italics. When PR005.A is
					// missing or blank, this is an empty paragraph.
					AddParaItalics(document, topicPROrgNetworkProtectionTopicResponse);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR005",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S266", "Our organization does not currently protect network integrity through network segregation, network segmentation, or other means."),
									true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				// Row 6, NumDots(4, 1, 6): identity assertion, from the Active Directory test and
				// the PR006 application table.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S270", "Use of Identities in Interactions"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-6", IL8NHelper._getstring(category, "S271", "Identities are proofed and bound to credentials and asserted in interactions"));

				// The Active Directory sentence is written only when ad reports Active Directory.
				// The table below does not depend on it.
				if (ad.IsActiveDirectory()) {
                    AddEmptyPara(document);
                    AddPara(document, IL8NHelper._getstring(category, "S272",
                        "Our organization uses Active Directory for user management to assert identities and verify them against credentials. The users are used as the basis for determining access rights."));
                }

                Survey.Model.Topic topicPROrgAuthenticationMethods = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR006").Count > 0)
				{ topicPROrgAuthenticationMethods = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR006")[0]; }

				// The authentication table is built only when PR006 exists and has a table with at
				// least one row. Otherwise this item has no output beyond its heading and bordered
				// statement.
				if (topicPROrgAuthenticationMethods != null)
				{
					if (topicPROrgAuthenticationMethods.Table != null)
					{
						if (topicPROrgAuthenticationMethods.Table.Rows.Count > 0)
						{
							AddEmptyPara(document);
							AddPara(document, IL8NHelper._getstring(category, "S273", "The following applications and external systems were verified for use of authentication:"));
							AddEmptyPara(document);

							Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
							// Two equal columns of 50 percent each, chosen by index like the audit
							// table.
							int[] authColumnWidths = { 50, 50 }; // Total = 100

							Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S274", "Application"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, authColumnWidths[0], "center");
							Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S275", "Is Authentication Required"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, authColumnWidths[1], "center");

							Row tableRow1 = new();
							tableRow1.Add(cell1);
							tableRow1.Add(cell2);
							ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

							// issueExceptions collects the exception descriptions that the PR.AC-6
							// compensating-control check fills in. An application whose name
							// appears there is treated as covered.
							List<string> issueExceptions = new List<string>();

							NistIssueDetail nistIssue6 = new();
							nistIssue6.IssueType = NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6;
							var exceptionNames = new List<string>();
							var exceptionDescriptions = new List<string>();
							// When mitigatedNistIssue6 is true every row is covered at once, while
							// a match in issueExceptions covers only that one application.
							bool mitigatedNistIssue6 = isNistIssueMitigated("NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6",
                                surveyCompensatingControl, ref nistIssue6, ad, sa, surveys, ovb, null, null, exceptionNames, exceptionDescriptions, null);
							issueExceptions.AddRange(exceptionDescriptions);

							var topicPROrgAuthenticationMethodsRowHasCcw = false;
							// Each row is read by position: cell 0 is the application name and
							// cell 1 the authentication answer. A null cell value becomes an empty
							// string.
							foreach (InformTableRow row in topicPROrgAuthenticationMethods.Table.Rows)
							{
								string topicPROrgAuthenticationMethodsRowTopicApplication = row.Cells[0].Value?.ToString() ?? "";
								string topicPROrgAuthenticationMethodsRowTopicAuthentication = row.Cells[1].Value?.ToString() ?? "";

								//Custom Section for Compensating Control Worksheet Responses
								if ((issueExceptions.Contains(topicPROrgAuthenticationMethodsRowTopicApplication)) || mitigatedNistIssue6)
								{
									if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No"))
									{
										topicPROrgAuthenticationMethodsRowTopicAuthentication = "No *";
										topicPROrgAuthenticationMethodsRowHasCcw = true;
									}
								}

								// The displayed text is localized only for the three known values.
								// Any other cell value, including an empty one, gives an empty
								// response cell.
								var topicPROrgAuthenticationMethodsRowResponse = "";
								if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("Yes"))
								{
									topicPROrgAuthenticationMethodsRowResponse = IL8NHelper._getstring(category, "S276", "Yes");
								}
								else if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No *"))
								{
									topicPROrgAuthenticationMethodsRowResponse = IL8NHelper._getstring(category, "S278", "No *");
								}
								else if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No"))
								{
									topicPROrgAuthenticationMethodsRowResponse = IL8NHelper._getstring(category, "S277", "No");
								}

								Cell cellCol1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(topicPROrgAuthenticationMethodsRowTopicApplication, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), authColumnWidths[0]);
								Cell cellCol2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(topicPROrgAuthenticationMethodsRowResponse, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false), authColumnWidths[1]);
								// A starred answer is rebuilt with the first CreateParagraph flag
								// off, so it is styled differently from the plain Yes and No
								// cells.
								if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No *"))
								{
									cellCol2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(topicPROrgAuthenticationMethodsRowResponse, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), authColumnWidths[1]);
								}

								// "Yes" is green, "No" is red, and "No *" keeps its default
								// colour. Any other value gets no colour.
								if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("Yes"))
								{
									OfficeWordAPIUtil.SetCellTextColor(cellCol2, "green");
								}
								else if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No *"))
								{

								}
								else if (topicPROrgAuthenticationMethodsRowTopicAuthentication.Equals("No"))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(cellCol2, "red");
                                }

                                Row tableRow2 = new();
								tableRow2.Add(cellCol1);
								tableRow2.Add(cellCol2);
								ReportModernUtil.AddRowToTableReportModernization(table, tableRow2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

							}

                            OfficeWordAPIUtil.TableTextSize(table);
                            document.Body.Add(table);

							// The footnote appears only if at least one row was starred. The extra
							// "ccw" argument is passed through to the formatting helper.
							if (topicPROrgAuthenticationMethodsRowHasCcw)
							{
								AddEmptyPara(document);

								document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{
						IL8NHelper._getstring(category, "S279", "* See "), IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")}, 
						new List<string>{IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")},
						new List<string> {""},
						new List<string> {""}
						, "ccw"));
							}
						}
					}	
				}

				AddEmptyPara(document);

				rowIndex++;
				AddEmptyPara(document);

				// Row 7, NumDots(4, 1, 7): asset authentication, from PR007 and PR007.A, the last
				// access-control item.
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S281", "Asset Authentication"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AC-7", IL8NHelper._getstring(category, "S282", "Users, devices, and other assets are authenticated (e.g., single-factor, multi-factor) commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)"));
				AddEmptyPara(document);
				AddPara(document, IL8NHelper._getstring(category, "S283", "A review of the authentication methods used for users, devices, and other assets was performed looking for deficiencies where the method of authentication (e.g., single-factor, multi-factor) not commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)"));

				Survey.Model.Topic topicNistAssetAuthentication = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR007").Count > 0)
				{ topicNistAssetAuthentication = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistProtect, "PR007")[0]; }

				// Here the answer checked is "No": a "No" to PR007 prints "No issues were found",
				// and any other answer is treated as deficiencies found.
				if (TopicPassed(surveyNistProtect, "PR007", "No"))
				{
					AddEmptyPara(document);
					AddParaItalics(document, IL8NHelper._getstring(category, "S284", "No issues were found."));
					AddEmptyPara(document);
				}
				else
				{
					string topicNistAssetAuthenticationTopicResponse = "";
					Survey.Model.Topic topicNistAssetAuthenticationTopic = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR007.A").Count > 0)
					{ topicNistAssetAuthenticationTopic = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR007.A")[0]; }

					// The deficiency text is the PR007.A response as stored. It stays empty when
					// the follow-up topic is missing.
					if (topicNistAssetAuthenticationTopic != null)
					{
						topicNistAssetAuthenticationTopicResponse = topicNistAssetAuthenticationTopic.Response;
					}

					NistIssueDetail nistIssue6 = new();
					nistIssue6.IssueType = NistIssueType.NotCommensurate_PR_AC_7;
					var nistissueExceptionNames = new List<string>();
					var nistissueExceptionDescriptions = new List<string>();
					// Unlike the other checks in this method, the issue code comes from
					// GetNistIssueCodeIdFromTopicId("PR007") instead of a literal name.
					string topicNistAssetAuthenticationTopicNistIssueCode = GetNistIssueCodeIdFromTopicId("PR007");
					bool mitigatedNistIssue7 = isNistIssueMitigated(topicNistAssetAuthenticationTopicNistIssueCode,
                        surveyCompensatingControl, ref nistIssue6, ad, sa, surveys, ovb, null, null, nistissueExceptionNames,
                        nistissueExceptionDescriptions, null);

					// A mitigated issue prints the deficiencies with the "ccw" formatting and a
					// Compensating Control Worksheet footnote. An unmitigated issue prints the
					// lead-in in red bold and the text in red.
					if (mitigatedNistIssue7)
					{
						AddEmptyPara(document);

						Independentsoft.Office.Word.Paragraph deficienciesParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28500", "The following deficiencies* were found:"), Independentsoft.Office.Word.HorizontalAlignmentType.Left,
								true, false, false, "ccw");
						document.Body.Add(deficienciesParagraph);
						AddEmptyPara(document);

						Independentsoft.Office.Word.Paragraph par2 = OfficeWordAPIUtil.CreateParagraph(topicNistAssetAuthenticationTopicResponse, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "ccw");
						document.Body.Add(par2);

						AddEmptyPara(document);

						document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{
						IL8NHelper._getstring(category, "S279", "* See "), IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")},
						new List<string>{IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")},
						new List<string> {""},
						new List<string> {""}
						, "ccw"));
					}
					else
					{
						AddEmptyPara(document);
						AddParaRedBold(document, IL8NHelper._getstring(category, "S285", "The following deficiencies were found:"));
						AddEmptyPara(document);
						AddParaRed(document, topicNistAssetAuthenticationTopicResponse);
					}

					AddEmptyPara(document);

					// Both branches end with the Risk Treatment Plan note. In this call the third
					// list repeats the two sentence pieces, where the other reference paragraphs
					// pass a list holding only an empty string.
					document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{IL8NHelper._getstring(category, "S42", "The issue is noted in the "),
						IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string>{IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string>{IL8NHelper._getstring(category, "S42", "The issue is noted in the "),
						IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string>{""}));

					AddEmptyPara(document);
				}

				//===========
				// AWARENESS AND TRAINING
				//===========

				colIndex++;
				// Awareness and Training: colIndex 2, heading NumDots(4, 2, -1), with PR008 to
				// PR012 at rows 1 to 5.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S288", "Awareness and Training (PR.AT)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S288", "Awareness and Training (PR.AT)"), IL8NHelper._getstring(category, "S289",
					"The organization's personnel and partners are provided cybersecurity awareness education and are trained to perform their cybersecurity-related duties and responsibilities consistent with related policies, procedures, and agreements."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S290", "All Users"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AT-1", IL8NHelper._getstring(category, "S291", "All users are informed and trained"));
				AddEmptyPara(document);

				// The five training items are the only calls that set the last flag and pass the
				// Protect worksheet name as an extra argument.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR008",
					"Yes", IL8NHelper._getstring(category, "S292", "All users receive cybersecurity awareness education and training as part of their on-boarding and on a routine basis."), IL8NHelper._getstring(category, "S296", "All users have not received cybersecurity awareness education and training as part of their on-boarding and on a routine basis."),
					true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S300", "Privileged Users"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AT-2", IL8NHelper._getstring(category, "S301", "Privileged users understand their roles and responsibilities"));
				AddEmptyPara(document);

				// PR009 at NumDots(4, 2, 2), with the same flag pattern and extra argument as
				// PR008.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR009",
					"Yes", IL8NHelper._getstring(category, "S302", "Privileged users receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."), IL8NHelper._getstring(category, "S306", "Privileged users have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
					true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S310", "Third-party Stakeholders"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AT-3", IL8NHelper._getstring(category, "S311", "Third-party stakeholders (e.g., suppliers, customers, partners) understand their roles and responsibilities"));
				AddEmptyPara(document);

				// PR010 at NumDots(4, 2, 3), for third-party stakeholders.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR010",
					"Yes", IL8NHelper._getstring(category, "S312", "We communicate to third-party stakeholders their roles and responsibilities with regards to cybersecurity."), IL8NHelper._getstring(category, "S316", "We have not communicated to third-party stakeholders their roles and responsibilities with regards to cybersecurity."),
					true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S320", "Senior Executives"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AT-4", IL8NHelper._getstring(category, "S321", "Senior executives understand their roles and responsibilities"));
				AddEmptyPara(document);

				// PR011 at NumDots(4, 2, 4), for senior executives.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR011",
					"Yes", IL8NHelper._getstring(category, "S322", "Senior executives receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."), IL8NHelper._getstring(category, "S326", "Senior executives have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
					true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S330", "Physical and Cybersecurity Personnel"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.AT-5", IL8NHelper._getstring(category, "S331", "Physical and cybersecurity personnel understand their roles and responsibilities"));
				AddEmptyPara(document);

				// PR012 at NumDots(4, 2, 5), the last training item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR012",
					"Yes", IL8NHelper._getstring(category, "S332", "Physical and cybersecurity personnel receive enhanced cybersecurity awareness education and training describing their roles and responsibilities."), IL8NHelper._getstring(category, "S336", "Physical and cybersecurity personnel have not received enhanced cybersecurity awareness education and training describing their roles and responsibilities."),
					true, false, false, false, true, true, IL8NHelper._getstring(category, "S237", "NIST CSF Protect Worksheet"));

				rowIndex++;

				colIndex++;
				// Data Security: colIndex 3, heading NumDots(4, 3, -1). PR.DS-1 to PR.DS-8 are
				// read from PR013 to PR020 in order.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S340", "Data Security (PR.DS)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S340", "Data Security (PR.DS)"), IL8NHelper._getstring(category, "S341",
					"Information and records (data) are managed consistent with the organization's risk strategy to protect the confidentiality, integrity, and availability of information."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S342", "Data-at-rest"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-1", IL8NHelper._getstring(category, "S343", "Data-at-rest is protected"));

				// On a "Yes" the statement and a Methodology label are followed by the PR013.A
				// response in italics. Otherwise the helper receives only the failure text.
				bool topicNistDataSecurityPass = TopicPassed(surveyNistProtect, "PR013", "Yes");
				if (topicNistDataSecurityPass)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S344", "Our organization protects data-at-rest."));
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S345", "Methodology:"));

					AddEmptyPara(document);
					var topicNistDataSecurityDescription = "";

					Survey.Model.Topic topicNistDataSecurity = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR013.A").Count > 0)
					{ topicNistDataSecurity = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR013.A")[0]; }

					if (topicNistDataSecurity != null)
					{
						if (!string.IsNullOrEmpty(topicNistDataSecurity.Response))
						{
							topicNistDataSecurityDescription = topicNistDataSecurity.Response;
						}
					}

					// This is written even when empty, so a "Yes" without a follow-up still leaves
					// an empty paragraph under Methodology.
					AddParaItalics(document, topicNistDataSecurityDescription);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR013",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S346", "Our organization does not currently protect data-at-rest."), 
							true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S350", "Data-in-transit"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-2", IL8NHelper._getstring(category, "S343", "Data-at-rest is protected"));

				// PR014 and PR014.A follow the same pass and follow-up pattern as PR013, at
				// NumDots(4, 3, 2).
				bool topicNistDataInTransitPass = TopicPassed(surveyNistProtect, "PR014", "Yes");
				if (topicNistDataInTransitPass)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S352", "Our organization protects data-in-transit."));
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S345", "Methodology:"));

					AddEmptyPara(document);
					var topicNistDataInTransitDescription = "";

					Survey.Model.Topic topicNistDataInTransit = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR014.A").Count > 0)
					{ topicNistDataInTransit = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR014.A")[0]; }

					if (topicNistDataInTransit != null)
					{
						if (!string.IsNullOrEmpty(topicNistDataInTransit.Response))
						{
							topicNistDataInTransitDescription = topicNistDataInTransit.Response;
						}
					}

					AddParaItalics(document, topicNistDataInTransitDescription);
					AddEmptyPara(document);
				}
				else
				{
                    AddEmptyPara(document);
                    TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR014",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S354", "Our organization does not currently protect data-in-transit."),
							true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S358", "Asset Removal, Transfers, and Disposition"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-3", IL8NHelper._getstring(category, "S359", "Assets are formally managed throughout removal, transfers, and disposition"));

				// PR015 and PR015.A follow the same pattern, at NumDots(4, 3, 3).
				bool topicNistManaged = TopicPassed(surveyNistProtect, "PR015", "Yes");
				if (topicNistManaged)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S360", "Our organization formally manages assets throughout removal, transfers, and disposition."));
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S345", "Methodology:"));

					AddEmptyPara(document);
					var topicNistManagedDescription = "";

					Survey.Model.Topic topicNistManaged1 = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR015.A").Count > 0)
					{ topicNistManaged1 = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR015.A")[0]; }

					if (topicNistManaged1 != null)
					{
						if (!string.IsNullOrEmpty(topicNistManaged1.Response))
						{
							topicNistManagedDescription = topicNistManaged1.Response;
						}
					}

					AddParaItalics(document, topicNistManagedDescription);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR015",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S362", "Our organization does not formally manage assets throughout removal, transfers, and disposition."),
							true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S366", "Data Capacity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-4", IL8NHelper._getstring(category, "S367", "Adequate capacity to ensure availability is maintained"));
				AddEmptyPara(document);

				// PR016 at NumDots(4, 3, 4) uses flags with the fourth one off, and so does PR017
				// below.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR016",
					"Yes", IL8NHelper._getstring(category, "S368", "Our organization employs a monitoring system to ensure adequate disk and storage is available to ensure data availability."), IL8NHelper._getstring(category, "S369", "Our organization does not employ a monitoring system to ensure adequate disk and storage is available to ensure data availability."),
					 true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S373", "Protections Against Data Leaks"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-5", IL8NHelper._getstring(category, "S374", "Protections against data leaks are implemented"));
				AddEmptyPara(document);

				// The underlined bold Firewalls label introduces the single PR017 finding for
				// PR.DS-5.
				AddParaUnderlineBold(document, IL8NHelper._getstring(category, "S375", "Firewalls"));
				AddEmptyPara(document);

				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR017",
					"Yes", IL8NHelper._getstring(category, "S376", "Our organization deploys firewalls between the internal network and all externally facing network connections."), IL8NHelper._getstring(category, "S377", "Our organization does not deploy firewalls between the internal network and all externally facing network connections."),
					 true, false, false, false, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S400", "Software, Firmware, and Information Integrity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-6", IL8NHelper._getstring(category, "S401", "Integrity checking mechanisms are used to verify software, firmware, and information integrity"));

				// PR018 and PR018.A are at NumDots(4, 3, 6). This item labels the follow-up as
				// Description instead of Methodology.
				bool topicNistSoftwareIntegrityPass = TopicPassed(surveyNistProtect, "PR018", "Yes");
				if (topicNistSoftwareIntegrityPass)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S402", "Our organization employs integrity checking mechanisms to verify software, firmware, and information integrity."));
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S403", "Description:"));
					AddEmptyPara(document);
					var description2 = "";

					Survey.Model.Topic topicNistSoftwareIntegrity = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR018.A").Count > 0)
					{ topicNistSoftwareIntegrity = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR018.A")[0]; }

					if (topicNistSoftwareIntegrity != null)
					{
						if (!string.IsNullOrEmpty(topicNistSoftwareIntegrity.Response))
						{
							description2 = topicNistSoftwareIntegrity.Response;
						}
					}

					AddParaItalics(document, description2);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR018",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S404", "Our organization does not employ integrity checking mechanisms to verify software, firmware, and information integrity."),
							true, false, false, false, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S408", "Separation of Development/Testing from Production Environments"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-7", IL8NHelper._getstring(category, "S409", "The development and testing environment(s) are separate from the production environment"));

				AddEmptyPara(document);
				// PR019 at NumDots(4, 3, 7) is a plain pass or fail item with the fourth flag on.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR019",
							"Yes", IL8NHelper._getstring(category, "S410", "The Development and Testing Environments are separated from the production environment."),
							IL8NHelper._getstring(category, "S412", "The Development and Testing Environments are not separated from the production environment."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S416", "Hardware Integrity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.DS-8", IL8NHelper._getstring(category, "S417", "Integrity checking mechanisms are used to verify hardware integrity"));

				// PR020 and PR020.A at NumDots(4, 3, 8), the last Data Security item, follow the
				// PR018 pattern.
				bool topicNistHardwareIntegrityPass = TopicPassed(surveyNistProtect, "PR020", "Yes");
				if (topicNistHardwareIntegrityPass)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S418", "Our organization employs integrity checking mechanisms to verify hardware integrity."));
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S403", "Description:"));
					AddEmptyPara(document);
					var description3 = "";

					Survey.Model.Topic topicNistHardwareIntegrity = null;
					if (Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR020.A").Count > 0)
					{ topicNistHardwareIntegrity = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(surveyNistProtect, "PR020.A")[0]; }

					if (topicNistHardwareIntegrity != null)
					{
						if (!string.IsNullOrEmpty(topicNistHardwareIntegrity.Response))
						{
							description3 = topicNistHardwareIntegrity.Response;
						}
					}

					AddParaItalics(document, description3);
					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR020",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S420", "Our organization does not employ integrity checking mechanisms to verify hardware integrity."),
							true, false, false, false, true, false);
				}

				//===========
				// INFO PROTECTION PROCESSES
				//===========
				colIndex++;
				// Information Protection Processes: colIndex 4, heading NumDots(4, 4, -1). PR.IP-1
				// to PR.IP-12 map in order to PR021 to PR032, and all twelve pass true, false,
				// false, true, true, false.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S424", "Information Protection Processes and Procedures (PR.IP)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S424", "Information Protection Processes and Procedures (PR.IP)"), IL8NHelper._getstring(category, "S425",
					"Security policies (that address purpose, scope, roles, responsibilities, management commitment, and coordination among organizational entities), processes, and procedures are maintained and used to manage protection of information systems and assets."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S426", "Information Technology/Industrial Control Systems "));
				AddEmptyPara(document);
				AddBorderParagraphNist(document, "PR.IP-1", IL8NHelper._getstring(category, "S427",
					"A baseline configuration of information technology/industrial control systems is created and maintained incorporating security principles (e.g. concept of least functionality)"));
				AddEmptyPara(document);

				// PR021 at NumDots(4, 4, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR021",
							"Yes", IL8NHelper._getstring(category, "S428", "Our organization has created and maintains a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)."),
							IL8NHelper._getstring(category, "S430", "Our organization has not created and maintained a baseline configuration of information technology/industrial control systems incorporating security principles (e.g. concept of least functionality)."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S434", "System Development Life Cycle "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-2", IL8NHelper._getstring(category, "S435", "A System Development Life Cycle to manage systems is implemented"));
				AddEmptyPara(document);

				// PR022 at NumDots(4, 4, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR022",
							"Yes", IL8NHelper._getstring(category, "S436", "Our organization has implemented a System Development Life Cycle to manage systems."),
							IL8NHelper._getstring(category, "S438", "Our organization has not implemented a System Development Life Cycle to manage systems."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S442", "Configuration Change Control Processes "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-3", IL8NHelper._getstring(category, "S443", "Configuration change control processes are in place"));
				AddEmptyPara(document);

				// PR023 at NumDots(4, 4, 3).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR023",
							"Yes", IL8NHelper._getstring(category, "S444", "Configuration change control processes are in place in our organization."),
							IL8NHelper._getstring(category, "S446", "Configuration change control processes are not in place in our organization."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S450", "Information Backups "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-4", IL8NHelper._getstring(category, "S451", "Backups of information are conducted, maintained, and tested"));
				AddEmptyPara(document);

				// PR024 at NumDots(4, 4, 4). Its pass text uses key S45100.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR024",
							"Yes", IL8NHelper._getstring(category, "S45100", "Backups of information are conducted, maintained, and tested."),
							IL8NHelper._getstring(category, "S453", "Backups of information are not conducted, maintained, and tested."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S457", "Physical Operating Environment "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-5", IL8NHelper._getstring(category, "S458", "Policy and regulations regarding the physical operating environment for organizational assets are met"));
				AddEmptyPara(document);

				// PR025 at NumDots(4, 4, 5).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR025",
							"Yes", IL8NHelper._getstring(category, "S459", "Policy and regulations regarding the physical operating environment for organizational assets are met."),
							IL8NHelper._getstring(category, "S461", "Policy and regulations regarding the physical operating environment for organizational assets are not met."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S465", "Data Destruction"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-6", IL8NHelper._getstring(category, "S466", "Data is destroyed according to policy"));
				AddEmptyPara(document);

				// PR026 at NumDots(4, 4, 6).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR026",
							"Yes", IL8NHelper._getstring(category, "S467", "Data is destroyed according to policy."),
							IL8NHelper._getstring(category, "S469", "Data is not destroyed according to policy."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S473", "Protection Process Improvement "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-7", IL8NHelper._getstring(category, "S474", "Protection processes are improved"));
				AddEmptyPara(document);

				// PR027 at NumDots(4, 4, 7).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR027",
							"Yes", IL8NHelper._getstring(category, "S475", "Protection processes are regularly reviewed and improved."),
							IL8NHelper._getstring(category, "S477", "Protection processes are not regularly reviewed and improved."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S481", "Protection Process Effectiveness"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-8", IL8NHelper._getstring(category, "S482", "Effectiveness of protection technologies is shared"));
				AddEmptyPara(document);

				// PR028 at NumDots(4, 4, 8).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR028",
							"Yes", IL8NHelper._getstring(category, "S483", "The effectiveness of protection technologies is shared within our organization."),
							IL8NHelper._getstring(category, "S485", "The effectiveness of protection technologies is not shared within our organization."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S489", "Response and Recovery Plans "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-9", IL8NHelper._getstring(category, "S490", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed"));
				AddEmptyPara(document);

				// PR029 at NumDots(4, 4, 9).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR029",
							"Yes", IL8NHelper._getstring(category, "S491", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed."),
							IL8NHelper._getstring(category, "S493", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are not in place and managed."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S497", "Response and Recovery Plan Testing"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-10", IL8NHelper._getstring(category, "S498", "Response and recovery plans are tested"));
				AddEmptyPara(document);

				// PR030 at NumDots(4, 4, 10).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR030",
							"Yes", IL8NHelper._getstring(category, "S499", "Response and recovery plans are regularly tested."),
							IL8NHelper._getstring(category, "S501", "Response and recovery plans have not been tested."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S505", "Human Resources Practices "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-11", IL8NHelper._getstring(category, "S506", "Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening)"));
				AddEmptyPara(document);

				// PR031 at NumDots(4, 4, 11).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR031",
							"Yes", IL8NHelper._getstring(category, "S507", "Cybersecurity is included in human resources practices."),
							IL8NHelper._getstring(category, "S509", "Cybersecurity is not included in human resources practices."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S513", "Vulnerability Management Plan"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.IP-12", IL8NHelper._getstring(category, "S514", "A vulnerability management plan is developed and implemented"));
				AddEmptyPara(document);

				// PR032 at NumDots(4, 4, 12), the last Information Protection item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR032",
							"Yes", IL8NHelper._getstring(category, "S515", "Our organization has in place a vulnerability management plan."), IL8NHelper._getstring(category, "S517", "Our organization does not have in place a vulnerability management plan."),
							true, false, false, true, true, false);

				//===========
				// MAINTENANCE
				//===========
				colIndex++;
				// Maintenance: colIndex 5, heading NumDots(4, 5, -1). PR.MA-1 and PR.MA-2 come
				// from PR033 and PR034.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S521", "Maintenance (PR.MA)"));
				AddEmptyPara(document);
				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S521", "Maintenance (PR.MA)"), IL8NHelper._getstring(category, "S522",
					"Maintenance and repairs of industrial control and information system components are performed consistent with policies and procedures."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S523", "Maintenance and Repair of Organizational Assets "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.MA-1", IL8NHelper._getstring(category, "S524", "Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools"));
				AddEmptyPara(document);

				// PR033 at NumDots(4, 5, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR033",
							"Yes", IL8NHelper._getstring(category, "S525", "Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools."),
							IL8NHelper._getstring(category, "S527", "Maintenance and repair of organizational assets are not performed and logged, with approved and controlled tools."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S531", "Remote Maintenance of Organizational Assets "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.MA-2", IL8NHelper._getstring(category, "S532", "Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access"));
				AddEmptyPara(document);

				// PR034 at NumDots(4, 5, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR034",
							"Yes", IL8NHelper._getstring(category, "S533", "Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access."),
							IL8NHelper._getstring(category, "S535", "Remote maintenance of organizational assets is not approved, logged, and performed in a manner that prevents unauthorized access."),
							true, false, false, true, true, false);

				rowIndex++;

				//===========
				// PROTECTIVE TECHNOLOGY
				//===========
				colIndex++;
				// Protective Technology: colIndex 6, heading NumDots(4, 6, -1). PR.PT-1 to PR.PT-5
				// come from PR036 to PR040.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S539", "Protective Technology (PR.PT)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S539", "Protective Technology (PR.PT)"), IL8NHelper._getstring(category, "S540", "Technical security solutions are managed to ensure the security and resilience of systems and assets, consistent with related policies, procedures, and agreements."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S541", "Audit/Log Records "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.PT-1", IL8NHelper._getstring(category, "S542", "Audit/log records are determined, documented, implemented, and reviewed in accordance with policy"));
				AddEmptyPara(document);

				// PR036 at NumDots(4, 6, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR036",
							"Yes", IL8NHelper._getstring(category, "S543", "Audit/log records are determined, documented, implemented, and reviewed in accordance with policy."),
							IL8NHelper._getstring(category, "S545", "Audit/log records are not determined, documented, implemented, and reviewed in accordance with policy."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S549", "Removable Media "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.PT-2", IL8NHelper._getstring(category, "S550", "Removable media is protected and its use restricted according to policy"));
				AddEmptyPara(document);

				// PR037 at NumDots(4, 6, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR037",
							"Yes", IL8NHelper._getstring(category, "S551", "Removable media is protected and its use restricted according to policy."),
							IL8NHelper._getstring(category, "S553", "Removable media is not protected and its use restricted according to policy"),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S557", "Principle of Least Functionality"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.PT-3", IL8NHelper._getstring(category, "S558", "The principle of least functionality is incorporated by configuring systems to provide only essential capabilities"));
				AddEmptyPara(document);

				// PR038 at NumDots(4, 6, 3).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR038",
							"Yes", IL8NHelper._getstring(category, "S559", "The principle of least functionality is incorporated by configuring systems to provide only essential capabilities."),
							IL8NHelper._getstring(category, "S561", "The principle of least functionality is not incorporated by configuring systems to provide only essential capabilities."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S565", "Communication and Control Networks"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.PT-4", IL8NHelper._getstring(category, "S566", "Communications and control networks are protected"));
				AddEmptyPara(document);

				// PR039 at NumDots(4, 6, 4).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR039",
							"Yes", IL8NHelper._getstring(category, "S567", "Communications and control networks are protected."),
							IL8NHelper._getstring(category, "S569", "Communications and control networks are not protected."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				// This heading reuses key S91 from ID.BE-5, so both read the same. It is numbered
				// NumDots(4, 6, 5).
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "PR.PT-5", IL8NHelper._getstring(category, "S574", "Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations"));
				AddEmptyPara(document);

				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistProtect, "PR040",
							"Yes", IL8NHelper._getstring(category, "S575", "Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations."),
							IL8NHelper._getstring(category, "S577", "Mechanisms (e.g., failsafe, load balancing, hot swap) are not implemented to achieve resilience requirements in normal and adverse situations."),
							true, false, false, true, true, false);

				// Detect: iHeaderNumGen becomes 5 and both counters are reset.
				iHeaderNumGen++;
				colIndex = 1;
				rowIndex = 1;

				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S581", "Detect (DE)"), "");
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				//===========
				// ANOMALIES AND EVENTS
				//===========
				colIndex = 1;
				rowIndex = 1;
				// Anomalies and Events: NumDots(5, 1, -1).
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S582", "Anomalies and Events (DE.AE)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S582", "Anomalies and Events (DE.AE)"), IL8NHelper._getstring(category, "S583", "Anomalous activity is detected and the potential impact of events is understood."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"));
				AddEmptyPara(document);

				// The first Anomalies and Events item, numbered NumDots(5, 1, 1), is answered from
				// DE001 on the Detect survey.
				AddBorderParagraphNist(document, "DE.AE-1", IL8NHelper._getstring(category, "S585", "A baseline of network operations and expected data flows for users and systems is established and managed"));

				Survey.Model.Topic topicNistBaselineForNetworkOps1 = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistDetect, "DE001").Count > 0)
				{ topicNistBaselineForNetworkOps1 = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistDetect, "DE001")[0]; }

				// A non-empty DE001 response counts as the control being in place. The response is
				// expected to list the tools, one per line.
				if (topicNistBaselineForNetworkOps1 != null && !string.IsNullOrEmpty(topicNistBaselineForNetworkOps1.Response))
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S586", "A baseline of network operations and expected data flows for users and systems is established and managed using the following tools:"));
					Survey.Model.Topic topicNistBaselineForNetworkOps = topicNistBaselineForNetworkOps1;

					if (topicNistBaselineForNetworkOps != null)
					{
						if (!string.IsNullOrEmpty(topicNistBaselineForNetworkOps.Response))
						{
							// Splitting on "\n" with StringSplitOptions.None keeps empty entries,
							// so a blank line becomes an empty list item. Text with "\r\n" line
							// endings leaves a trailing "\r" on each line. For example,
							// "SIEM\nNetFlow" gives two list items.
							var responseLines = topicNistBaselineForNetworkOps.Response.Split(new[] { "\n" }, StringSplitOptions.None);
							AddEmptyPara(document);

							foreach (var responseLine in responseLines)
							{
								OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(responseLine, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), 0, "");
							}
						}
					}

					AddEmptyPara(document);
					AddParaBold(document, IL8NHelper._getstring(category, "S587", "Additional Notes:"));
					AddEmptyPara(document);

					var responseLine2 = "";
					// The notes paragraph is written even when the topic's Note is empty, in which
					// case it is an empty paragraph.
					if ((!string.IsNullOrEmpty(topicNistBaselineForNetworkOps1.Note)))
					{
						responseLine2 = topicNistBaselineForNetworkOps1.Note;
					}
					AddPara(document, responseLine2);

					AddEmptyPara(document);
					AddParaBold(document, IL8NHelper._getstring(category, "S86", "See:"));

					// The See label is always written. Attachment names follow only when
					// Attachments is not null, one list item each.
					if (topicNistBaselineForNetworkOps1.Attachments != null) {
					AddEmptyPara(document);

						foreach (var responseLine3 in topicNistBaselineForNetworkOps1.Attachments)
						{
							OfficeWordAPIUtil.AddListParagraph(document, OfficeWordAPIUtil.CreateParagraph(responseLine3.Name.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false), 0, "");
						}
					}

					AddEmptyPara(document);
				}
				else
				{
					AddEmptyPara(document);
					// With no DE001 response, the helper gets pelmevanTextTheyllNeverEnter, an
					// empty pass text, the S589 failure text and flags with the fourth one on.
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE001",
						pelmevanTextTheyllNeverEnter, "", IL8NHelper._getstring(category, "S589", "Tools are not in place to establish and manage a baseline of network operations and expected data flows for users and systems."),
							true, false, false, true, true, false);
				}

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S593", "Event Analysis"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.AE-2", IL8NHelper._getstring(category, "S594", "Detected events are analyzed to understand attack targets and methods"));
				AddEmptyPara(document);

				// DE002 at NumDots(5, 1, 2). DE002 to DE005 pass true, false, false, true, true,
				// false.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE002",
							"Yes", IL8NHelper._getstring(category, "S595", "Detected events are analyzed to understand attack targets and methods."),
							IL8NHelper._getstring(category, "S597", "Detected events are not analyzed to understand attack targets and methods."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S601", "Event Correlation"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.AE-3", IL8NHelper._getstring(category, "S602", "Event data are collected and correlated from multiple sources and sensors"));
				AddEmptyPara(document);

				// DE003 at NumDots(5, 1, 3).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE003",
							"Yes", IL8NHelper._getstring(category, "S603", "Event data are collected and correlated from multiple sources and sensors."),
							IL8NHelper._getstring(category, "S605", "Event data are not collected and correlated from multiple sources and sensors."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S609", "Event Impact"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.AE-4", IL8NHelper._getstring(category, "S610", "Impact of events is determined"));
				AddEmptyPara(document);

				// DE004 at NumDots(5, 1, 4).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE004",
							"Yes", IL8NHelper._getstring(category, "S611", "Impact of events is determined."),
							IL8NHelper._getstring(category, "S613", "Impact of events is not determined."),
							true, false, false, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S617", "Incident Alert Thresholds"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.AE-5", IL8NHelper._getstring(category, "S618", "Incident alert thresholds are established"));
				AddEmptyPara(document);

				// DE005 at NumDots(5, 1, 5), the last Anomalies and Events item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE005",
							"Yes", IL8NHelper._getstring(category, "S619", "Incident alert thresholds are established."),
							IL8NHelper._getstring(category, "S621", "Incident alert thresholds are not established."),
							true, false, false, true, true, false);

				//===========
				// SECURITY CONT MONITORING
				//===========
				colIndex++;
				// Security Continuous Monitoring: colIndex 2, heading NumDots(5, 2, -1), covering
				// DE.CM-1 to DE.CM-8.
				rowIndex = 1;

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S625", "Security Continuous Monitoring (DE.CM)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S625", "Security Continuous Monitoring (DE.CM)"), IL8NHelper._getstring(category, "S626",
					"The information system and assets are monitored to identify cybersecurity events and verify the effectiveness of protective measures."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S627", "Network Monitoring"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-1", IL8NHelper._getstring(category, "S628", "The network is monitored to detect potential cybersecurity events"));

				// DE006 goes through the List variant of the response-filled helper, with a
				// lead-in about tools. DE007 to DE011 use the OnePara variant.
				ResponseFilledMeansPassedOutputResponseListParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE006", IL8NHelper._getstring(category, "S629", "The network is monitored to detect potential cybersecurity events using the following tools:"), IL8NHelper._getstring(category, "S632", "The network is not monitored to detect potential cybersecurity events."));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S636", "Physical Environment"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-2", IL8NHelper._getstring(category, "S637", "The physical environment is monitored to detect potential cybersecurity events"));

				// The pass text is empty for DE007 to DE011, so only their failure sentences are
				// supplied.
				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE007", "", IL8NHelper._getstring(category, "S640", "The physical environment is not monitored to detect potential cybersecurity events."));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S644", "Personnel Activity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-3", IL8NHelper._getstring(category, "S645", "Personnel activity is monitored to detect potential cybersecurity events"));

				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE008", "", IL8NHelper._getstring(category, "S648", "Personnel activity is not monitored to detect potential cybersecurity events."));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S652", "Malicious Code Detection"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-4", IL8NHelper._getstring(category, "S653", "Malicious code is detected"));

				AddEmptyPara(document);

				// The sentence has three pieces with the worksheet name in the middle. Only the
				// name is listed in the second argument.
				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{IL8NHelper._getstring(category, "S654",
					"As part of this assessment process, an automated scan of the various end points was performed to ensure anti-malware applications are in place. Below is a summary of the findings. See the "),
						IL8NHelper._getstring(category, "S65400", "Antivirus Verification Worksheet"), IL8NHelper._getstring(category, "S65401", " for detailed findings")},
						new List<string> { IL8NHelper._getstring(category, "S65400", "Antivirus Verification Worksheet")},
						new List<string> {""},
						new List<string>{""} ));

				AddEmptyPara(document);

				var prevLogin = new List<string>();
				var prevDomain = new List<string>();

				// prevLogin and prevDomain are filled through ref from the antivirus survey. They
				// are then handed, together with ad, to the method that writes the malware
				// summary.
				PopulateNotDetectedMissingAv(surveyNistAntivirusVerification, ref prevLogin, ref prevDomain);

				ProtectionAgainstMaliciousSoftwareAvOutputNist(document, ad, prevLogin, prevDomain);

				AddEmptyPara(document);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S660", "Unauthorized Mobile Code"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-5", IL8NHelper._getstring(category, "S661", "Unauthorized mobile code is detected"));

				// DE009 at NumDots(5, 2, 5), for unauthorized mobile code.
				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE009", "", IL8NHelper._getstring(category, "S664", "Unauthorized mobile code is not monitored to detect potential cybersecurity events."));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S668", "External Service Provider Activity"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-6", IL8NHelper._getstring(category, "S669", "External service provider activity is monitored to detect potential cybersecurity events"));
				// DE010 at NumDots(5, 2, 6), for external service provider activity.
				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE010", "", IL8NHelper._getstring(category, "S672", "External service provider activity is not monitored to detect potential cybersecurity events."));
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S676", "Unauthorized Personnel, Connections, Devices, and Software "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-7", IL8NHelper._getstring(category, "S677", "Monitoring for unauthorized personnel, connections, devices, and software is performed"));

				// DE011 at NumDots(5, 2, 7), for unauthorized personnel, connections, devices and
				// software.
				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE011", "", IL8NHelper._getstring(category, "S680", "Our organization does not monitor for unauthorized personnel, connections, devices, and software."));
				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S684", "Vulnerability Scans "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.CM-8", IL8NHelper._getstring(category, "S685", "Vulnerability scans are performed"));
				AddEmptyPara(document);

				// The internal scan reference is always written. The external scan summary below
				// depends on ovb.
				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{IL8NHelper._getstring(category, "S686",
						"As part of the assessment process, vulnerabilities are scanned for and detected within the network. Issues are noted in the "), IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string>{IL8NHelper._getstring(category, "S11", "Risk Treatment Plan")},
						new List<string>{""},
						new List<string>{""}));

				AddEmptyPara(document);

				document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>{IL8NHelper._getstring(category, "S688",
					"Additionally, an external vulnerability scan was performed. The results are summarized below and in the "), IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report")},
						new List<string>{IL8NHelper._getstring(category, "S153", "NIST CSF External Vulnerability Scan Detail by Issue Report")},
						new List<string>{""},
						new List<string>{""}));

				// The flag stays false when ovb is null; otherwise it takes whatever
				// ovb.HasScans() reports.
				bool hasPciScanningResults = false;

				if (ovb != null)
				{
					hasPciScanningResults = ovb.HasScans();
				}

				if (hasPciScanningResults)
				{
					AddEmptyPara(document);
					AddPara(document, IL8NHelper._getstring(category, "S690", "The following external IP addresses were scanned and accessed:"));
					AddEmptyPara(document);

					AddParaBold(document, IL8NHelper._getstring(category, "S383", "Host Summary"));
					AddEmptyPara(document);

					var scans = new List<Openvas.OpenVas7.OpenVas7Scan>();
					if (ovb != null)
					{
						// The cast requires ovb to be an OpenVas7Builder. Any other OpenVasBuilder
						// here throws InvalidCastException, which the outer catch logs, and the
						// document is then never saved.
						scans = ((OpenVas7Builder) ovb).GetScans();
					}

					// The host table is built from the scans list, which has just been filled from
					// ovb.
					AddHipaaEvidenceVulnerabilityTable(document, scans);
				}
				else
				{
					AddEmptyPara(document);
					// This string comes from a different category, so key S38 here is separate
					// from S38 in this report's category.
					OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring("Vulnerability Scan Detail By Issue", "S38",
							"No vulnerability data available."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true,
									false);
				}

				rowIndex++;
				//===========
				// DETECTION PROCESS
				//===========
				colIndex++;
				// Detection Processes: colIndex 3, heading NumDots(5, 3, -1). From DE012 to RC006,
				// every call to the pass/fail helper passes true, false, true, true, true, false.
				rowIndex = 1;
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S691", "Detection Processes (DE.DP)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S691", "Detection Processes (DE.DP)"),
					IL8NHelper._getstring(category, "S692", "Detection processes and procedures are maintained and tested to ensure awareness of anomalous events."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S693", "Roles and Responsibilities "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.DP-1", IL8NHelper._getstring(category, "S694", "Roles and responsibilities for detection are well defined to ensure accountability"));
				AddEmptyPara(document);

				// DE012 at NumDots(5, 3, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE012",
							"Yes", IL8NHelper._getstring(category, "S695", "Roles and responsibilities for detection are well defined to ensure accountability."),
							IL8NHelper._getstring(category, "S697", "Roles and responsibilities for detection are not well defined to ensure accountability."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S701", "Detection Activity Requirements "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.DP-2", IL8NHelper._getstring(category, "S702", "Detection activities comply with all applicable requirements"));
				AddEmptyPara(document);

				// DE013 at NumDots(5, 3, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE013",
							"Yes", IL8NHelper._getstring(category, "S703", "Detection activities comply with all applicable requirements."),
							IL8NHelper._getstring(category, "S705", "Detection activities do not comply with all applicable requirements"),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S709", "Detection Process Testing "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.DP-3", IL8NHelper._getstring(category, "S710", "Detection processes are tested"));

				// DE014 at NumDots(5, 3, 3) supplies a pass sentence to the OnePara helper, where
				// DE007 to DE011 supply an empty one.
				ResponseFilledMeansPassedOutputResponseOneParaAddNotesOnPSeeOnPRedBoldOnFIntAudOnF(document, ad, sa, surveys, ovb, surveyNistDetect,
					"DE014", IL8NHelper._getstring(category, "S711", "As part of the assessment process, detection processes were tested."), IL8NHelper._getstring(category, "S714", "Detection processes have not recently been tested."));

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S718", "Communication of Event Detection Information "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.DP-4", IL8NHelper._getstring(category, "S719", "Event detection information is communicated"));
				AddEmptyPara(document);

				// DE015 at NumDots(5, 3, 4).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE015",
							"Yes", IL8NHelper._getstring(category, "S720", "Event detection information is communicated."),
							IL8NHelper._getstring(category, "S722", "Event detection information is not communicated."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S726", "Continuous Improvement "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "DE.DP-5", IL8NHelper._getstring(category, "S727", "Detection processes are continuously improved"));
				AddEmptyPara(document);

				// DE016 at NumDots(5, 3, 5), the last Detect item.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistDetect, "DE016",
							"Yes", IL8NHelper._getstring(category, "S728", "Detection processes are continuously improved."),
							IL8NHelper._getstring(category, "S730", "Detection processes are not continuously improved."),
							true, false, true, true, true, false);

				// Respond: iHeaderNumGen becomes 6.
				iHeaderNumGen++;
				colIndex = 1;
				rowIndex = 1;

				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S734", "Respond (RS)"), "");
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				colIndex = 1;
				rowIndex = 1;
				// Response Planning: NumDots(6, 1, -1).
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"),
					IL8NHelper._getstring(category, "S736", "Response processes and procedures are executed and maintained, to ensure response to detected cybersecurity incidents."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S737", "Response Plan"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.RP-1", IL8NHelper._getstring(category, "S738", "Response plan is executed during or after an incident"));
				AddEmptyPara(document);

				// RS001 at NumDots(6, 1, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS001",
							"Yes", IL8NHelper._getstring(category, "S739", "Our organization has a written response plan."),
							IL8NHelper._getstring(category, "S741", "Our organization does not have a written response plan."),
							true, false, true, true, true, false);

				// The follow-up RS001.A is reported only when RS001 is answered "Yes". Any other
				// answer leaves only the RS001 finding.
				if (TopicPassed(surveyNistRespond, "RS001", "Yes"))
				{
					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS001.A",
								"Yes", IL8NHelper._getstring(category, "S745", "The response plan has been or will be executed during or after an incident."),
								IL8NHelper._getstring(category, "S747", "The response plan has not been or may not be executed during or after an incident."),
								true, false, true, true, true, false);
				}

				rowIndex++;
				// Communications: colIndex 2 with rowIndex reset, heading NumDots(6, 2, -1).
				// RS.CO-1 to RS.CO-5 come from RS002 to RS006.
				colIndex++;
				rowIndex = 1;

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S751", "Communications (RS.CO)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S751", "Communications (RS.CO)"),
					IL8NHelper._getstring(category, "S752", "Response activities are coordinated with internal and external stakeholders (e.g. external support from law enforcement agencies)."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S753", "Personnel Training"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.CO-1", IL8NHelper._getstring(category, "S754", "Personnel know their roles and order of operations when a response is needed"));
				AddEmptyPara(document);

				// RS002 at NumDots(6, 2, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS002",
							"Yes", IL8NHelper._getstring(category, "S755", "Our personnel have been trained to know their roles and order of operations when a response is needed."),
							IL8NHelper._getstring(category, "S757", "Our personnel have not been trained to know their roles and order of operations when a response is needed."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S761", "Incident Reporting"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.CO-2", IL8NHelper._getstring(category, "S762", "Incidents are reported consistent with established criteria"));
				AddEmptyPara(document);

				// RS003 at NumDots(6, 2, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS003",
							"Yes", IL8NHelper._getstring(category, "S763", "Incidents are reported consistent with established criteria."),
							IL8NHelper._getstring(category, "S765", "Incidents are not reported consistent with established criteria."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S769", "Information Sharing"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.CO-3", IL8NHelper._getstring(category, "S770", "Information is shared consistent with response plans"));
				AddEmptyPara(document);

				// RS004 at NumDots(6, 2, 3).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS004",
							"Yes", IL8NHelper._getstring(category, "S771", "Information is shared consistent with response plans."),
							IL8NHelper._getstring(category, "S773", "Information is not shared consistent with response plans."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S777", "Coordination with Stakeholders"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.CO-4", IL8NHelper._getstring(category, "S778", "Coordination with stakeholders occurs consistent with response plans"));
				AddEmptyPara(document);

				// RS005 at NumDots(6, 2, 4).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS005",
							"Yes", IL8NHelper._getstring(category, "S779", "Coordination with stakeholders occurs consistent with response plans."),
							IL8NHelper._getstring(category, "S781", "Coordination with stakeholders does not occur consistent with response plans."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S785", "Information Sharing with External Stakeholders"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.CO-5", IL8NHelper._getstring(category, "S786", "Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness"));
				AddEmptyPara(document);

				// RS006 at NumDots(6, 2, 5).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS006",
							"Yes", IL8NHelper._getstring(category, "S787", "Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness."),
							IL8NHelper._getstring(category, "S789", "Voluntary information sharing does not occur with external stakeholders to achieve broader cybersecurity situational awareness."),
							true, false, true, true, true, false);

				rowIndex++;

				//===========
				// ANALYSIS
				//===========

				colIndex++;
				// Analysis: colIndex 3, heading NumDots(6, 3, -1). One heading at NumDots(6, 3, 1)
				// covers RS.AN-1 to RS.AN-5.
				rowIndex = 1;

				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S793", "Analysis (RS.AN)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S793", "Analysis (RS.AN)"),
					IL8NHelper._getstring(category, "S794", "Analysis is conducted to ensure effective response and support recovery activities."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S795", "Incident Analysis"));
				AddEmptyPara(document);

				List<KeyValuePair<string, string>> listNistIssuesHeaderNameKeyValuePairs11 = new List<KeyValuePair<string, string>>
						{
							new KeyValuePair<string, string>("RS.AN-1", IL8NHelper._getstring(category, "S796", "Notifications from detection systems are investigated ")),
							new KeyValuePair<string, string>("RS.AN-2", IL8NHelper._getstring(category, "S797", "The impact of the incident is understood")),
							new KeyValuePair<string, string>("RS.AN-3", IL8NHelper._getstring(category, "S798", "Forensics are performed")),
							new KeyValuePair<string, string>("RS.AN-4", IL8NHelper._getstring(category, "S799", "Incidents are categorized consistent with response plans")),
							new KeyValuePair<string, string>("RS.AN-5", IL8NHelper._getstring(category, "S800", "Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)"))
						};

				AddBorderParagraphsNist(document, listNistIssuesHeaderNameKeyValuePairs11);
				AddEmptyPara(document);

				AddPara(document, IL8NHelper._getstring(category, "S801", "As part of the assessment process, we reviewed our organization's response plan and recent response plan executions to ensure proper analysis has been or will be performed."));
				AddEmptyPara(document);

				// RS007 on the Respond survey holds the analysis checklist rendered below.
				Survey.Model.Topic topicNistIncidentAnalysis = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistRespond, "RS007").Count > 0)
				{ topicNistIncidentAnalysis = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistRespond, "RS007")[0]; }

				// Each flag starts false and is overwritten by the result of the matching
				// compensating-control check.
				var analysisPart1 = false;
				var analysisPart2 = false;
				var analysisPart3 = false;
				var analysisPart4 = false;
				var analysisPart5 = false;

				NistIssueDetail nistCmdNotInvestigated = new();
				nistCmdNotInvestigated.IssueType = NistIssueType.NotInvestigated_RS_AN_1;
				var nistCmdNotInvestigatedExceptionNames = new List<string>();
				var nistCmdNotInvestigatedExceptionDescriptions = new List<string>();
				// Each check gets its own issue detail by ref and its own name and description
				// lists. Only the returned flag is read afterwards.
				analysisPart1 = isNistIssueMitigated("NistIssueType.NotInvestigated_RS_AN_1", surveyCompensatingControl, ref nistCmdNotInvestigated, ad, sa, surveys, ovb, null,
					null, nistCmdNotInvestigatedExceptionNames,
						nistCmdNotInvestigatedExceptionDescriptions, null);

				NistIssueDetail nistOvbNotUnderstood = new();
				nistOvbNotUnderstood.IssueType = NistIssueType.NotUnderstood_RS_AN_2;
				var nistOvbNotUnderstoodExceptionNames = new List<string>();
				var nistOvbNotUnderstoodExceptionDescriptions = new List<string>();
				analysisPart2 = isNistIssueMitigated("NistIssueType.NotUnderstood_RS_AN_2", surveyCompensatingControl, ref nistOvbNotUnderstood, ad, sa, surveys, ovb, null,
					null, nistOvbNotUnderstoodExceptionNames,
						nistOvbNotUnderstoodExceptionDescriptions, null);

				NistIssueDetail nistAvNotPerformed = new();
				nistAvNotPerformed.IssueType = NistIssueType.NotPerformed_RS_AN_3;
				var nistAvNotPerformedExceptionNames = new List<string>();
				var nistAvNotPerformedExceptionDescriptions = new List<string>();
				analysisPart3 = isNistIssueMitigated("NistIssueType.NotPerformed_RS_AN_3", surveyCompensatingControl, ref nistAvNotPerformed, ad, sa, surveys, ovb, null,
					null, nistAvNotPerformedExceptionNames,
						nistAvNotPerformedExceptionDescriptions, null);

				NistIssueDetail nistInfoSecMissingCrit = new();
				nistInfoSecMissingCrit.IssueType = NistIssueType.NotCategorized_RS_AN_4;
				var nistInfoSecMissingCritExceptionNames = new List<string>();
				var nistInfoSecMissingCritExceptionDescriptions = new List<string>();
				analysisPart4 = isNistIssueMitigated("NistIssueType.NotCategorized_RS_AN_4", surveyCompensatingControl, ref nistInfoSecMissingCrit, ad, sa, surveys, ovb, null,
					null, nistInfoSecMissingCritExceptionNames,
						nistInfoSecMissingCritExceptionDescriptions, null);

				NistIssueDetail nistOvb = new();
				nistOvb.IssueType = NistIssueType.NoResponse_RS_AN_5;
				var nistOvbExceptionNames = new List<string>();
				var nistOvbExceptionDescriptions = new List<string>();
				// The five checks run in RS.AN order, and the flags are tested in the same order
				// below, which fixes the order of labels in the list.
				analysisPart5 = isNistIssueMitigated("NistIssueType.NoResponse_RS_AN_5", surveyCompensatingControl, ref nistOvb, ad, sa, surveys, ovb, null,
					null, nistOvbExceptionNames, nistOvbExceptionDescriptions, null);

				var listOfIncidentAnalystsAttachments = new List<string>();
				// The labels for the five subcategories come from the "NIST CSF Respond Worksheet"
				// category rather than this report's, and each is prefixed with its framework ID.
				var stringIncidentAnalystCmd = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S21", "RS.AN-1: Notifications from detection systems are investigated");
				var stringIncidentAnalystOvb = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S22", "RS.AN-2: The impact of the incident is understood");
				var stringIncidentAnalystAv = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S23", "RS.AN-3: Forensics are performed");
				var stringIncidentAnalystInfoSecReports = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S24", "RS.AN-4: Incidents are categorized consistent with response plans");
				var stringIncidentAnalystLocalCommonIssues = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S25", "RS.AN-5: Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)");

				// Only mitigated subcategories add their label. For example, if only the RS.AN-3
				// check returns true, the list holds just "RS.AN-3: Forensics are performed".
				if (analysisPart1)
				{
					listOfIncidentAnalystsAttachments.Add(stringIncidentAnalystCmd);
				}

				if (analysisPart2)
				{
					listOfIncidentAnalystsAttachments.Add(stringIncidentAnalystOvb);
				}

				if (analysisPart3)
				{
					listOfIncidentAnalystsAttachments.Add(stringIncidentAnalystAv);
				}

				if (analysisPart4)
				{
					listOfIncidentAnalystsAttachments.Add(stringIncidentAnalystInfoSecReports);
				}

				if (analysisPart5)
				{
					listOfIncidentAnalystsAttachments.Add(stringIncidentAnalystLocalCommonIssues);
				}

				AddEmptyPara(document);

				// When the Respond survey has no RS007 topic,
				// RespondWorksheetBuilder.CreateRS007() builds one, so the table is rendered in
				// both cases. The two nulls and the label list are passed the same way either way.
				if (topicNistIncidentAnalysis != null)
				{
					ReportModernUtil.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(document,
						topicNistIncidentAnalysis, null, null, listOfIncidentAnalystsAttachments);
				}
				else
				{
					ReportModernUtil.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(document,
						RespondWorksheetBuilder.CreateRS007(), null, null, listOfIncidentAnalystsAttachments);
				}
				
				AddEmptyPara(document);

				rowIndex++;

				colIndex++;
				// Mitigation: colIndex 4, heading NumDots(6, 4, -1). One heading at NumDots(6, 4,
				// 1) covers RS.MI-1 to RS.MI-3.
				rowIndex = 1;
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S802", "Mitigation (RS.MI)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S802", "Mitigation (RS.MI)"),
					IL8NHelper._getstring(category, "S803", "Activities are performed to prevent expansion of an event, mitigate its effects, and resolve the incident."));

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				//===========
				// MITIGATE INFO SEC REPORTS
				//===========
				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S804", "Incident Mitigation"));
				AddEmptyPara(document);

				List<KeyValuePair<string, string>> listNistIssuesHeaderNameKeyValuePairs12 = new List<KeyValuePair<string, string>>
						{
							new KeyValuePair<string, string>("RS.MI-1", IL8NHelper._getstring(category, "S805", "Incidents are contained")),
							new KeyValuePair<string, string>("RS.MI-2", IL8NHelper._getstring(category, "S806", "Incidents are mitigated")),
							new KeyValuePair<string, string>("RS.MI-3", IL8NHelper._getstring(category, "S807", "Newly identified vulnerabilities are mitigated or documented as accepted risks"))
						};

				AddBorderParagraphsNist(document, listNistIssuesHeaderNameKeyValuePairs12);
				AddEmptyPara(document);

				AddPara(document, IL8NHelper._getstring(category, "S808", "As part of the assessment process, we reviewed our organization's response plan and recent response plan executions to ensure proper mitigation has been or will be performed."));
				AddEmptyPara(document);

				// RS008 holds the mitigation checklist. The same pattern as Analysis follows:
				// three checks, a label list and a built topic when none exists.
				Survey.Model.Topic topicNistIncidentAnalysisMitigation = null;
				if (Survey.Util.SurveyHelper.GetTopicWithId(surveyNistRespond, "RS008").Count > 0)
				{ topicNistIncidentAnalysisMitigation = Survey.Util.SurveyHelper.GetTopicWithId(surveyNistRespond, "RS008")[0]; }

				var analysisMitigationPart1 = false;
				var analysisMitigationPart2 = false;
				var analysisMitigationPart3 = false;

				NistIssueDetail nistIssueNotContained = new();
				nistIssueNotContained.IssueType = NistIssueType.NotContained_RS_MI_1;
				var nistIssueNotContainedExceptionNames = new List<string>();
				var nistIssueNotContainedExceptionDescriptions = new List<string>();
				// The RS.MI-1 check. RS.MI-2 and RS.MI-3 follow, each with its own detail object
				// and lists.
				analysisMitigationPart1 = isNistIssueMitigated("NistIssueType.NotContained_RS_MI_1", surveyCompensatingControl, ref nistIssueNotContained, ad, sa, surveys, ovb, null,
					null, nistIssueNotContainedExceptionNames,
						nistIssueNotContainedExceptionDescriptions, null);

				NistIssueDetail nistIssueNotMitigated = new();
				nistIssueNotMitigated.IssueType = NistIssueType.NotMitigated_RS_MI_2;
				var nistIssueNotMitigatedExceptionNames = new List<string>();
				var nistIssueNotMitigatedExceptionDescriptions = new List<string>();
				analysisMitigationPart2 = isNistIssueMitigated("NistIssueType.NotMitigated_RS_MI_2", surveyCompensatingControl, ref nistIssueNotMitigated, ad, sa, surveys, ovb, null,
					null, nistIssueNotMitigatedExceptionNames,
						nistIssueNotMitigatedExceptionDescriptions, null);

				NistIssueDetail nistIssueNotDocumentedAcceptedRisks = new();
				nistIssueNotDocumentedAcceptedRisks.IssueType = NistIssueType.NotMitigated_RS_MI_3;
				var nistIssueNotDocumentedAcceptedRisksExceptionNames = new List<string>();
				var nistIssueNotDocumentedAcceptedRisksExceptionDescriptions = new List<string>();
				analysisMitigationPart3 = isNistIssueMitigated("NistIssueType.NotMitigated_RS_MI_3", surveyCompensatingControl, ref nistIssueNotDocumentedAcceptedRisks, ad, sa, surveys, ovb, null,
					null, nistIssueNotDocumentedAcceptedRisksExceptionNames,
						nistIssueNotDocumentedAcceptedRisksExceptionDescriptions, null);

				// The labels come from the respond worksheet category, keys S28 to S30. A label is
				// added only when its check returned true.
				var listOfIncidentMitigationsAttachments = new List<string>();
				var stringIncidentMitigatorAttachmentCmd = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S28", "RS.MI-1: Incidents are contained");
				var stringIncidentMitigatorAttachmentOvb = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S29", "RS.MI-2: Incidents are mitigated");
				var stringIncidentMitigatorAttachmentAv = IL8NHelper._getstring("NIST CSF Respond Worksheet", "S30", "RS.MI-3: Newly identified vulnerabilities are mitigated or documented as accepted risks");

				if (analysisMitigationPart1)
				{
					listOfIncidentMitigationsAttachments.Add(stringIncidentMitigatorAttachmentCmd);
				}

				if (analysisMitigationPart2)
				{
					listOfIncidentMitigationsAttachments.Add(stringIncidentMitigatorAttachmentOvb);
				}

				if (analysisMitigationPart3)
				{
					listOfIncidentMitigationsAttachments.Add(stringIncidentMitigatorAttachmentAv);
				}

				AddEmptyPara(document);

				// CreateRS008() builds the topic when the Respond survey has no RS008, so the
				// mitigation table always appears.
				if (topicNistIncidentAnalysisMitigation != null)
				{
					ReportModernUtil.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(document,
						topicNistIncidentAnalysisMitigation, null, null, listOfIncidentMitigationsAttachments);
				}
				else
				{
					ReportModernUtil.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(document,
						RespondWorksheetBuilder.CreateRS008(), null, null, listOfIncidentMitigationsAttachments);
				}

				AddEmptyPara(document);

				rowIndex++;

				AddEmptyPara(document);
				AddEmptyPara(document);

				colIndex++;
				// Improvements: colIndex 5, heading NumDots(6, 5, -1). RS009 and RS010 are at rows
				// 1 and 2.
				rowIndex = 1;

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S809", "Improvements (RS.IM)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S809", "Improvements (RS.IM)"), IL8NHelper._getstring(category, "S810",
					"Organizational response activities are improved by incorporating lessons learned from current and previous detection/response activities."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S811", "Lessons Learned"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.IM-1", IL8NHelper._getstring(category, "S812", "Response plans incorporate lessons learned"));
				AddEmptyPara(document);

				// RS009 at NumDots(6, 5, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS009",
							"Yes", IL8NHelper._getstring(category, "S813", "Response plans incorporate lessons learned."),
							IL8NHelper._getstring(category, "S815", "Response plans do not incorporate lessons learned."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S819", "Response Strategy Updates"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RS.IM-2", IL8NHelper._getstring(category, "S820", "Response strategies are updated"));
				AddEmptyPara(document);

				// RS010 at NumDots(6, 5, 2). Its texts mention a 90-day window; no date is
				// computed here.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRespond, "RS010",
							"Yes", IL8NHelper._getstring(category, "S821", "Our response strategies were reviewed and updated within the past 90 days."),
							IL8NHelper._getstring(category, "S823", "Our response strategies have not been reviewed and updated within the past 90 days."),
							true, false, true, true, true, false);

				rowIndex++;

				// Recover: iHeaderNumGen becomes 7, the last H1.
				iHeaderNumGen++;
				colIndex = 1;
				rowIndex = 1;

				OfficeWordAPIUtil.AddPageBreakH1(document,
					NumDots(iHeaderNumGen, -1, -1) + IL8NHelper._getstring(category, "S827", "Recover (RC)"), "");
				OfficeWordAPIUtil.AddEmptyParagraph(document, 3);

				//===========
				// RECOVERY PLANNING
				//===========
				colIndex = 1;
				rowIndex = 1;
				// Recovery Planning: NumDots(7, 1, -1).
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S828", "Recovery Planning (RC.RP)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S828", "Recovery Planning (RC.RP)"),
					IL8NHelper._getstring(category, "S829", "Recovery processes and procedures are executed and maintained to ensure restoration of systems or assets affected by cybersecurity incidents."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S830", "Recovery Plan"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.RP-1", IL8NHelper._getstring(category, "S831", "Recovery plan is executed during or after a cybersecurity incident"));
				AddEmptyPara(document);

				// RC001 at NumDots(7, 1, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC001",
							"Yes", IL8NHelper._getstring(category, "S832", "Our organization has a written recovery plan."),
							IL8NHelper._getstring(category, "S834", "Our organization does not have a written recovery plan."),
							true, false, true, true, true, false);

				// RC001.A is reported only after a "Yes" to RC001. An empty paragraph comes first,
				// which the RS001.A block does not add.
				if (TopicPassed(surveyNistRecover, "RC001", "Yes"))
				{
					AddEmptyPara(document);

					TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC001.A",
								"Yes", IL8NHelper._getstring(category, "S836", "The recovery plan has been or will be executed during or after an incident."),
								IL8NHelper._getstring(category, "S838", "The recovery plan has not been or may not be executed during or after an incident."),
								true, false, true, true, true, false);
				}

				rowIndex++;

				colIndex++;
				// Improvements: colIndex 2, heading NumDots(7, 2, -1), with RC002 and RC003. S811
				// is reused for the Lessons Learned heading.
				rowIndex = 1;

				AddEmptyPara(document);
				AddEmptyPara(document);
				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S842", "Improvements (RC.IM)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S842", "Improvements (RC.IM)"), IL8NHelper._getstring(category, "S843",
					"Recovery planning and processes are improved by incorporating lessons learned into future activities."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S811", "Lessons Learned"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.IM-1", IL8NHelper._getstring(category, "S845", "Recovery plans incorporate lessons learned"));
				AddEmptyPara(document);

				// RC002 at NumDots(7, 2, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC002",
							"Yes", IL8NHelper._getstring(category, "S846", "Recovery plans incorporate lessons learned."), IL8NHelper._getstring(category, "S848", "Recovery plans do not incorporate lessons learned."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S852", "Recovery Strategy Updates"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.IM-2", IL8NHelper._getstring(category, "S853", "Recovery strategies are updated"));
				AddEmptyPara(document);

				// RC003 at NumDots(7, 2, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC003",
							"Yes", IL8NHelper._getstring(category, "S854", "Our recovery strategies were reviewed and updated within the past 90 days."),
							IL8NHelper._getstring(category, "S856", "Our recovery strategies have not been reviewed and updated within the past 90 days."),
							true, false, true, true, true, false);

				rowIndex++;

				colIndex++;
				// Communications: colIndex 3, heading NumDots(7, 3, -1), with RC004 to RC006.
				rowIndex = 1;

				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH2(document, NumDots(iHeaderNumGen, colIndex, -1) + IL8NHelper._getstring(category, "S860", "Communications (RC.CO)"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, IL8NHelper._getstring(category, "S860", "Communications (RC.CO)"), IL8NHelper._getstring(category, "S861",
					"Restoration activities are coordinated with internal and external parties (e.g. coordinating centers, Internet Service Providers, owners of attacking systems, victims, other CSIRTs, and vendors)."));
				AddEmptyPara(document);
				AddEmptyPara(document);
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S862", "Public Relations"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.CO-1", IL8NHelper._getstring(category, "S863", "Public relations are managed"));
				AddEmptyPara(document);

				// RC004 at NumDots(7, 3, 1).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC004",
							"Yes", IL8NHelper._getstring(category, "S864", "As part of the recovery strategy, public relations are considered and managed."),
							IL8NHelper._getstring(category, "S866", "As part of the recovery strategy, public relations are not considered and managed."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);



				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S870", "Reputation Repair"));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.CO-2", IL8NHelper._getstring(category, "S871", "Reputation is repaired after an incident "));
				AddEmptyPara(document);

				// RC005 at NumDots(7, 3, 2).
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC005",
							"Yes", IL8NHelper._getstring(category, "S872", "As part of the recovery strategy, a program is in place to repair reputation both internally and externally."),
							IL8NHelper._getstring(category, "S874", "As part of the recovery strategy, a program is not in place to repair reputation both internally and externally."),
							true, false, true, true, true, false);

				rowIndex++;
				AddEmptyPara(document);

				AddH3(document, NumDots(iHeaderNumGen, colIndex, rowIndex) + IL8NHelper._getstring(category, "S878", "Recovery Activity Communication "));
				AddEmptyPara(document);

				AddBorderParagraphNist(document, "RC.CO-3", IL8NHelper._getstring(category, "S879", "Recovery activities are communicated to internal and external stakeholders as well as executive and management teams"));
				AddEmptyPara(document);

				// RC006 at NumDots(7, 3, 3), the final section of the report.
				TopicPassedFailedAdditionalNotesIncludeSeeIncludeInternalAuditorCommentsInclude(document, ad, sa, surveys, ovb, surveyNistRecover, "RC006",
							"Yes", IL8NHelper._getstring(category, "S880", "Recovery activities are communicated to internal and external stakeholders as well as executive and management teams."),
							IL8NHelper._getstring(category, "S882", "Recovery activities are not communicated to internal and external stakeholders as well as executive and management teams."),
							true, false, true, true, true, false);

				// This is the only save on the normal path. An exception anywhere above skips it,
				// so outStream then receives no document from this method.
				document.Save(outStream);
			}
			catch (Exception e)
			{
				// The exception text is logged and not rethrown, so the caller gets no exception
				// from a failed report.
				NetworkAssessment.Util.ReportLogger.Log(e.ToString());
			}
			// Assigns back the culture saved on entry once the try/catch has finished.
			Thread.CurrentThread.CurrentCulture = CurrentCulture;
		}
	}
}
