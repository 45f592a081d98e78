/*
 * Builds a Word report comparing two GDPR assessment data sets, the current "after" one and an
 * earlier "before" one, and returns it as bytes. GenerateDocumentBytes sets the thread culture,
 * page layout, headers and cover page, then wraps each data set in its own GDPRSurveyHelper and
 * writes five numbered sections. Each section prints the current answer and then calls a diff
 * helper with the current and earlier values. Single texts go through AddIfChangedPara, string
 * lists through AddChangedListStrings or AddChangedListParagraph (both built on GetAddedStrings
 * and GetDeletedStrings), and the personal data table through GetTableDiff, which counts rows with
 * GetRowMatchesInTable. The static fields, _reportStyle among them, are shared by the helpers and
 * reset on each generation.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.GDPR
{
	/// <summary>
	/// Stateless apart from its static fields, so every member is static and is called directly on
	/// the class.
	/// </summary>
	public class GDPREvidenceOfComplianceChange
	{

		private static bool TEST_CHANGE_FAKE_DATA = true;


		/// <summary>
		/// Passed as the first argument of every IL8NHelper._getstring call in this class, together
		/// with a key such as "S5" and an English text.
		/// </summary>
		private static string category = "GDPR Evidence Of Compliance";
		/// <summary>
		/// Null until GenerateDocumentBytes stores the caller's style here; that method configures
		/// the page, headers and cover through it.
		/// </summary>
		private static IReportStyle _reportStyle = null;

		/// <summary>
		/// Replaced with a red color on every call to GenerateDocumentBytes, before section 5
		/// assigns it to its highlighted run; the default instance set here is only in place before
		/// the first call.
		/// </summary>
		public static RunContentColor redRunContentColor = new RunContentColor();
		public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
		/// <summary>
		/// One shared Run instance, appended after the highlighted run to close the introductory
		/// sentence of the personal data section.
		/// </summary>
		public static Run periodRun = new Run(".");
		/// <summary>
		/// Given the red color and a Bold value of False each time a document is generated.
		/// </summary>
		public static Run periodRedBoldRun = new Run(".");
		/// <summary>
		/// Built once when the class is initialised; inside GenerateDocumentBytes a local variable
		/// with the same name hides this field.
		/// </summary>
		public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");

		/// <summary>
		/// Every "After" parameter has a matching "Before" parameter of the same type, and each
		/// pair goes into its own GDPRSurveyHelper. The result is the saved document; if any step
		/// throws, the part built so far is still saved and returned and the exception is logged.
		/// </summary>
		public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, string reportName, NetworkAssessmentModel networkAssessment, //
			List<global::NetworkAssessment.Survey.Model.Survey> surveysAfter, AssessmentData s3dbDataAfter, SecurityAssessment securityDataAfter, List<OpenVas7Scan> internalScanListAfter, List<OpenVas7Scan> externalScansListAfter, //
																																															 //
			List<global::NetworkAssessment.Survey.Model.Survey> surveysBefore, AssessmentData s3dbDataBefore, SecurityAssessment securityDataBefore, List<OpenVas7Scan> internalScanListBefore, List<OpenVas7Scan> externalScansListBefore)
		{
			// Both the success path and the catch block save into this stream, so the bytes
			// returned below come from whichever of the two ran.
			MemoryStream ms = new MemoryStream();
			var cultureInfo = Thread.CurrentThread.CurrentCulture;

			_reportStyle = reportStyle;

			// Change the culture for determining pass, fail and N/A.
			if (networkAssessment == null || String.IsNullOrEmpty(networkAssessment.Culture))
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			else
				Thread.CurrentThread.CurrentCulture = new CultureInfo(networkAssessment.Culture);

			// Portrait is chosen here, and the section below takes its page size from
			// GetPortraitPageSize to match.
			_reportStyle.IsLandscape = false;
			var officeWordAPIUtil = new OfficeWordAPIUtil(theme);

			var chartsAndGraphs = new ChartsAndGraphs(theme);

			WordDocument document = new WordDocument();
			PageMargins margins = OfficeWordAPIUtil.Margins;
			// Shared margins from OfficeWordAPIUtil go on the single body section that all
			// following content uses.
			document.Body.Section = new Section { PageMargins = margins, PageSize = _reportStyle.GetPortraitPageSize() };
			document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
			OfficeWordAPIUtil.CreateListStyle(document);

			// Padding is set before SetHeadersAndFooters is called on the same style object.
			_reportStyle.HeaderPadding = 80;
			_reportStyle.SetHeadersAndFooters(document, reportName, IL8NHelper._getstring(category, "S1", "GDPR ASSESSMENT"));
			// Two entries: a fixed localized title first, then the caller's report name.
			_reportStyle.ReportName = new List<string>() {
				IL8NHelper._getstring(category, "S2", "GDPR Assessment"),
				reportName
			};
			// Built at this point because section 5 assigns it to its highlighted run; this
			// happens on every call, so each document gets a fresh color object.
			redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
			periodRedBoldRun.Color = redRunContentColor;
			periodRedBoldRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

			// The cover is followed by a page break, so section 1 starts on a new page.
			_reportStyle.AddCoverTable(document);
			OfficeWordAPIUtil.AddPageBreak(document);

			// All section content is built inside this block; an exception here skips the
			// remaining sections, but the catch below still saves what was added.
			try
			{
				//Build topic and table data
				var surveyHelper = new GDPRSurveyHelper(surveysAfter, securityDataAfter, s3dbDataAfter, internalScanListAfter, externalScansListAfter, false);
				// Two helpers answer the same questions for each data set. Every comparison below
				// asks both helpers the same question and passes the current answer first and the
				// earlier answer second.
				var surveyHelperBefore = new GDPRSurveyHelper(surveysBefore, securityDataBefore, s3dbDataBefore, internalScanListBefore, externalScansListBefore, false);

				// Applicable Law
				OfficeWordAPIUtil.AddBookmark("ApplicableLaw", document);
				// Each section follows the same pattern: a bookmark, a numbered Heading 1, a
				// shaded reference box from CreateBorderParagraph, then the content.
				OfficeWordAPIUtil.AddParagraphStyle(document, "1 - " + IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), "Heading 1");

				var APPLICABLE = new List<string>() { IL8NHelper._getstring(category, "S6", "ISO 27001 (18.1.1):  Identification of applicable legislation and contractual requirements") };
				document.Body.Add(CreateBorderParagraph(APPLICABLE));
				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S7", "We have identified the following laws, regulations and standards as being applicable to our business."), HorizontalAlignmentType.Justified);
				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S8", "These include:"), HorizontalAlignmentType.Justified);
				OfficeWordAPIUtil.AddEmptyParagraph(document);

				// Can return null, which is why the GDPR entry is only inserted when a list is
				// present.
				var gdprApplies = surveyHelper.ISOComplianceQuestionnaire_18Topic();

				if (gdprApplies != null)
				{
					// The same GDPR entry goes first in both lists, so it matches itself and never
					// shows as added or deleted.
					gdprApplies.Insert(0, IL8NHelper._getstring(category, "S204", "EU General Data Protection Regulation (GDPR)"));
				}

				var gdprAppliesBefore = surveyHelperBefore.ISOComplianceQuestionnaire_18Topic();

				if (gdprAppliesBefore != null)
				{
					gdprAppliesBefore.Insert(0, IL8NHelper._getstring(category, "S204", "EU General Data Protection Regulation (GDPR)"));
				}

				if (TEST_CHANGE_FAKE_DATA)
				{
					gdprApplies.Add("a");
					gdprAppliesBefore.Add("b");
				}

				// Prints the current list as list paragraphs, tags items absent from the earlier
				// list as ADDED, then appends earlier-only items as DELETED.
				AddChangedListParagraph(document, gdprApplies, gdprAppliesBefore);

				OfficeWordAPIUtil.AddEmptyParagraph(document);


				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S10", "This document is designed to provide evidence of compliance specifically as it relates to GDPR through the implementation of controls ISO 27001-2013 where applicable.  This document should be reviewed and kept for compliance purposes."), HorizontalAlignmentType.Justified);

				OfficeWordAPIUtil.AddPageBreak(document);

				//1)  Data Protection Officer
				OfficeWordAPIUtil.AddBookmark("DataProtectionOfficer", document);
				OfficeWordAPIUtil.AddParagraphStyle(document, "2 - " + IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), "Heading 1");

				var DPO = new List<string> { IL8NHelper._getstring(category, "S12", "GDPR - Chapter 4 Article 37:  Designation of the data protection officer") };
				document.Body.Add(CreateBorderParagraph(DPO));
				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S13", "GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority."), HorizontalAlignmentType.Justified);
				OfficeWordAPIUtil.AddEmptyParagraph(document);

				// Both results are read by the keys "DPO Name" and "DPO Contact" below, for the
				// current and the earlier data.
				var dataProtectionResults = surveyHelper.GDPRComplianceQuestionnaire_Data_Protection_Officer();
				var dataProtectionResultsBefore = surveyHelperBefore.GDPRComplianceQuestionnaire_Data_Protection_Officer();

				if (TEST_CHANGE_FAKE_DATA)
				{
					dataProtectionResultsBefore["DPO Name"] = "";
				}

				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S14", "This organisation has designated: "), HorizontalAlignmentType.Justified);

				
				OfficeWordAPIUtil.AddEmptyParagraph(document);
				// An empty or missing name prints a red prompt to fill out the questionnaire in
				// place of a name.
				if (!String.IsNullOrEmpty(dataProtectionResults["DPO Name"]))
				{
					OfficeWordAPIUtil.AddParagraph(document, "\t" + dataProtectionResults["DPO Name"], HorizontalAlignmentType.Justified);
				}
				else
					OfficeWordAPIUtil.AddParagraph(document, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justified, false, false, false, "red");

				// Both names are normalised the same way, with an empty value becoming the prompt
				// text, so two unanswered questionnaires compare equal and produce no CHANGED
				// line.
				string dpoName = "";
				string dpoNameBefore = "";
				if (!String.IsNullOrEmpty(dataProtectionResults["DPO Name"]))
				{
					dpoName = dataProtectionResults["DPO Name"];
				}
				else
				{
					dpoName = IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire");
				}
				if (!String.IsNullOrEmpty(dataProtectionResultsBefore["DPO Name"]))
				{
					dpoNameBefore = dataProtectionResultsBefore["DPO Name"];
				}
				else
				{
					dpoNameBefore = IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire");
				}
				// Writes a line only when the two normalised names differ; for example, current
				// "X" and earlier empty gives a green line carrying the earlier prompt text as the
				// previous response.
				AddIfChangedPara(document, "\t", dpoName, dpoNameBefore);

				OfficeWordAPIUtil.AddEmptyParagraph(document);
				OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S15", "This person can be contacted at:"), HorizontalAlignmentType.Justified);
				OfficeWordAPIUtil.AddEmptyParagraph(document);

				// The contact text is split on '\n', so every line of a multi-line answer becomes
				// its own list entry and is compared line by line.
				if (!String.IsNullOrEmpty(dataProtectionResults["DPO Contact"]))
				{
					var DPOContacts = dataProtectionResults["DPO Contact"].Split(new char[] { '\n' }).ToList();
					var DPOContactsBefore = dataProtectionResultsBefore["DPO Contact"].Split(new char[] { '\n' }).ToList();
					if (TEST_CHANGE_FAKE_DATA)
					{
						DPOContacts.Add("a");
						DPOContactsBefore.Add("b");
					}
					// The tab prefix indents every contact line, including the ADDED and DELETED
					// lines.
					AddChangedListStrings(document, "\t", DPOContacts, DPOContactsBefore);
				}
				else
					OfficeWordAPIUtil.AddParagraph(document, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justified, false, false, false, "red");

				OfficeWordAPIUtil.AddPageBreak(document);


				OfficeWordAPIUtil.AddBookmark("RepresentativeOfController", document);
				OfficeWordAPIUtil.AddParagraphStyle(document, "3 - " + IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), "Heading 1");

				var ROC = new List<string> { IL8NHelper._getstring(category, "S17", "GDPR - Chapter 4 Article 27:  Representative of controller or processors not established in the union") };
				document.Body.Add(CreateBorderParagraph(ROC));

				// The statement text and the representative lines are first worked out for both
				// data sets, so they can be compared before anything is printed.
				string euText = "";
				string euTextBefore = "";
				var EUReps = new List<string>();
				var EURepsBefore = new List<string>();

				if (surveyHelper.Check_GDPRComplianceQuestionnaire_IsEU())
				{
					euText = IL8NHelper._getstring(category, "S18", "Our organisation is established in the European Union.");
				}
				else
				{
					euText = IL8NHelper._getstring(category, "S19", "Our organisation is not established in the European Union.  We have designated the following EU representative as required by GDPR:");
					var eur = surveyHelper.GDPRComplianceQuestionnaire_EURepresentativeTopic();

					if (eur != null)
					{
						// A tab is added to every representative line before storing it, so the
						// lists are compared with the tab included and printed without any further
						// prefix.
						var euRepLines = eur.Response.Split(new char[] { '\n' }).ToList();
						foreach (var euRepLine in euRepLines)
						{
							EUReps.Add("\t" + euRepLine);
						}
					}
				}

				if (surveyHelperBefore.Check_GDPRComplianceQuestionnaire_IsEU())
				{
					euTextBefore = IL8NHelper._getstring(category, "S18", "Our organisation is established in the European Union.");
				}
				else
				{
					euTextBefore = IL8NHelper._getstring(category, "S19", "Our organisation is not established in the European Union.  We have designated the following EU representative as required by GDPR:");
					var eurBefore = surveyHelperBefore.GDPRComplianceQuestionnaire_EURepresentativeTopic();

					if (eurBefore != null)
					{
						var euRepLinesBefore = eurBefore.Response.Split(new char[] { '\n' }).ToList();
						foreach (var euRepLine in euRepLinesBefore)
						{
							EURepsBefore.Add("\t" + euRepLine);
						}
					}
				}

				if (TEST_CHANGE_FAKE_DATA)
				{
					EUReps.Add("\ta");
					EURepsBefore.Add("\tb");
				}

				// Printing repeats the IsEU check on the current data: the statement for the
				// current answer is written, then a CHANGED line if the earlier statement text
				// differed.
				if (surveyHelper.Check_GDPRComplianceQuestionnaire_IsEU())
				{
					OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S18", "Our organisation is established in the European Union."), HorizontalAlignmentType.Justified);
					AddIfChangedPara(document, "", euText, euTextBefore);
				}

				else
				{
					OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S19", "Our organisation is not established in the European Union.  We have designated the following EU representative as required by GDPR:"), HorizontalAlignmentType.Justified);
					AddIfChangedPara(document, "", euText, euTextBefore);
					var eur = surveyHelper.GDPRComplianceQuestionnaire_EURepresentativeTopic();

					// The representative list and its diff are printed only when the current data
					// has a representative topic.
					if (eur != null)
					{
						OfficeWordAPIUtil.AddEmptyParagraph(document);
						AddChangedListStrings(document, "", EUReps, EURepsBefore);
					}
				}

				//2)  Principles relating to processing of personal data
				OfficeWordAPIUtil.AddPageBreak(document);
				OfficeWordAPIUtil.AddBookmark("PrinciplesRelating", document);
				OfficeWordAPIUtil.AddParagraphStyle(document, "4 - " + IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), "Heading 1");

				var principles = new List<string> { IL8NHelper._getstring(category, "S21", "GDPR - Chapter 2 Article 5:  Principles relating to processing of personal data") };
				document.Body.Add(CreateBorderParagraph(principles));

				string principlesText = "";
				string principlesTextBefore = "";
				var notMet = new List<string>();
				var notMetBefore = new List<string>();

				// Three outcomes: every principle agreed (S22), not all agreed but the
				// Compensating Control Worksheet fully filled (S23), or otherwise S24 followed by
				// the names of the topics answered No.
				if (surveyHelper.Check_GDPRComplianceQuestionaire_Priniciples())
				{
					principlesText = IL8NHelper._getstring(category, "S22", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5.");
				}
				else
				{
					var isCCWFilled = surveyHelper.Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled();
					if (isCCWFilled)
					{
						principlesText = IL8NHelper._getstring(category, "S23", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 with some exceptions noted in the Compensating Control Worksheet.");
					}
					else
					{
						principlesText = IL8NHelper._getstring(category, "S24", "Our organisation has reviewed the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:");
						foreach (var topicName in surveyHelper.Check_GDPRComplianceQuestionaire_PriniciplesAnsweredNoTopicNames())
						{
							notMet.Add(topicName);
						}
					}
				}

				// The earlier data goes through the same three-way choice, so its text can be
				// compared with the current one.
				if (surveyHelperBefore.Check_GDPRComplianceQuestionaire_Priniciples())
				{
					principlesTextBefore = IL8NHelper._getstring(category, "S22", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5.");
				}
				else
				{
					var isCCWFilledBefore = surveyHelperBefore.Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled();
					if (isCCWFilledBefore)
					{
						principlesTextBefore = IL8NHelper._getstring(category, "S23", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 with some exceptions noted in the Compensating Control Worksheet.");
					}
					else
					{
						principlesTextBefore = IL8NHelper._getstring(category, "S24", "Our organisation has reviewed the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:");
						foreach (var topicName in surveyHelperBefore.Check_GDPRComplianceQuestionaire_PriniciplesAnsweredNoTopicNames())
						{
							notMetBefore.Add(topicName);
						}
					}
				}

				// The same conditions are checked again to choose what to print; only the S24
				// outcome is printed red and followed by the list of topics.
				if (surveyHelper.Check_GDPRComplianceQuestionaire_Priniciples())
				{
					OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S22", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5."), HorizontalAlignmentType.Justified);
					AddIfChangedPara(document, "", principlesText, principlesTextBefore);
				}
				else
				{
					var hasCCWFilled = surveyHelper.Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled();
					if (hasCCWFilled)
					{
						OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S23", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 with some exceptions noted in the Compensating Control Worksheet."), HorizontalAlignmentType.Justified);
						AddIfChangedPara(document, "", principlesText, principlesTextBefore);
					}
					else
					{
						OfficeWordAPIUtil.AddParagraphRed(document, IL8NHelper._getstring(category, "S24", "Our organisation has reviewed the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:"), HorizontalAlignmentType.Justified, true);
						AddIfChangedPara(document, "", principlesText, principlesTextBefore);
						OfficeWordAPIUtil.AddEmptyParagraph(document);

						// notMetBefore stays empty unless the earlier data also reached the S24
						// outcome, so in that case every current topic is tagged ADDED.
						AddChangedListParagraph(document, notMet, notMetBefore);
					}
				}

				// 3)  Personal Data
				OfficeWordAPIUtil.AddPageBreak(document);
				OfficeWordAPIUtil.AddBookmark("PersonalData", document);
				OfficeWordAPIUtil.AddParagraphStyle(document, "5 - " + IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), "Heading 1");

				var PERSONAL = new List<string> { IL8NHelper._getstring(category, "S26", "GDPR - Chapter 2 Article 6:  Lawfulness of processing"), IL8NHelper._getstring(category, "S27", "GDPR - Chapter 2 Article 7:  Conditions for consent") };
				document.Body.Add(CreateBorderParagraph(PERSONAL));

				// Both tables start empty, so if a data set has no personal data topic its side of
				// the diff has no rows.
				Table personalDataTable = new Table();
				Table personalDataTableBefore = new Table();

				Paragraph toPara = new Paragraph();
				// The introduction is built from three runs, with the highlighted words using the
				// red color set earlier, so only those words stand out.
				Run toRun = new Run(IL8NHelper._getstring(category, "S28", "The following table lists personal data collected from European Union persons and whether the data collection is the minimum necessary to achieve processing goals. Further, the table indicates if consent is given and through what means. Any issues are highlighted in "));
				Run redRun = new Run(IL8NHelper._getstring(category, "S29", "RED BOLD"));
				redRun.Color = redRunContentColor;
				redRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

				toPara.Add(toRun);
				toPara.Add(redRun);
				toPara.Add(periodRun);

				document.Body.Add(toPara);

				OfficeWordAPIUtil.AddEmptyParagraph(document);

				// Null when the data set has no personal data use topic; the table then stays
				// empty.
				var PersonalDataUseTopic = surveyHelper.GDPRComplianceQuestionnaire_Personal_Data_Use_Topic();

				if (PersonalDataUseTopic != null)
				{
					// Headers of the third and fourth columns are passed on together with the
					// upper-cased localized "Yes", so the topic table needs at least four columns.
					var headerName = PersonalDataUseTopic.Table.Columns[2].Header;
					var headerName2 = PersonalDataUseTopic.Table.Columns[3].Header;

					var headerList = new List<string>();
					headerList.Add(headerName);
					headerList.Add(headerName2);

					// The call receives the document and returns the built table, which is stored
					// for the comparison below.
					personalDataTable = SurveyResults.GetTableGDPRAddInformTableRedCellIfNo(document, PersonalDataUseTopic, headerList, IL8NHelper._getstring(category, "S207", "Yes").ToUpper(), true);
				}

				var PersonalDataUseTopicBefore = surveyHelperBefore.GDPRComplianceQuestionnaire_Personal_Data_Use_Topic();

				if (PersonalDataUseTopicBefore != null)
				{
					var headerNameBefore = PersonalDataUseTopicBefore.Table.Columns[2].Header;
					var headerName2Before = PersonalDataUseTopicBefore.Table.Columns[3].Header;

					var headerListBefore = new List<string>();
					headerListBefore.Add(headerNameBefore);
					headerListBefore.Add(headerName2Before);

					personalDataTableBefore = SurveyResults.GetTableGDPRAddInformTableRedCellIfNo(document, PersonalDataUseTopicBefore, headerListBefore, IL8NHelper._getstring(category, "S207", "Yes").ToUpper(), true);
				}

				if (TEST_CHANGE_FAKE_DATA)
				{
					Cell fakeCell = new Cell();
					Paragraph fakePara = OfficeWordAPIUtil.CreateParagraph("a", HorizontalAlignmentType.Justified, false, true, false);
					fakeCell.Add(fakePara);
					Row fakeRow = new Row();
					fakeRow.Add(fakeCell);

					Cell fakeCellBefore = new Cell();
					Paragraph fakeParaBefore = OfficeWordAPIUtil.CreateParagraph("b", HorizontalAlignmentType.Justified, false, true, false);
					fakeCellBefore.Add(fakeParaBefore);
					Row fakeRowBefore = new Row();
					fakeRowBefore.Add(fakeCellBefore);

					OfficeWordAPIUtil.AddRowToTable(personalDataTable, fakeRow);
					OfficeWordAPIUtil.AddRowToTable(personalDataTableBefore, fakeRowBefore);
				}

				// Only the comparison table produced by GetTableDiff is added to the body; the two
				// tables built above are used only as its inputs.
				document.Body.Add(GetTableDiff(personalDataTable, personalDataTableBefore));

				document.Save(ms);
			}
			catch (Exception e)
			{
				// The partial document is saved before the error is logged, so the caller still
				// receives a readable file with the sections finished so far.
				document.Save(ms);
				ReportLogger.Log("Error generating document: " + e);
			}

			var byteArray = ms.ToArray();

			return byteArray;

		}
		/// <summary>
		/// Counts the rows of table2 that have the same number of cells as therow and the same
		/// ToString text. For example, if table2 holds the same two-cell row twice, the result is
		/// 2; a row whose cell count differs is never counted.
		/// </summary>
		public static int GetRowMatchesInTable(Row therow, Table table2)
		{

			int matches = 0;
			// Loop through all rows Content in the second table.
			foreach (Row rows2 in table2.Content)
			{
				if (therow.Content.Count == rows2.Content.Count)
				{
					String t1 = therow.ToString();
					String t2 = rows2.ToString();
					if (t1.Equals(t2))

					{
						matches++;
					}


				}

			}

			return matches;
		}
		/// <summary>
		/// Compares the two tables as collections of rows, with each row matched by
		/// GetRowMatchesInTable. A row found more often in table1 than in table2 is copied into the
		/// result with a red "Deleted" cell at the end. A row found more often in table2 is copied
		/// with a green "Added" cell. When nothing differs, the result is a single "No Change" row.
		/// </summary>
		public static Table GetTableDiff(Table table1, Table table2)
		{

			// The marker cells are built once, before the loops, and appended as the last cell of
			// every row they label.
			Cell deletedCell = new Cell();
			Paragraph deletedPara = new Paragraph();
			Run deletedRun = new Run(IL8NHelper._getstring(category, "S377", "Deleted"));
			deletedRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color("FF0000"));
			deletedPara.Add(deletedRun);
			deletedCell.Add(deletedPara);

			Cell addedCell = new Cell();
			Paragraph addedPara = new Paragraph();
			Run addedRun = new Run(IL8NHelper._getstring(category, "S382", "Added"));
			addedRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color("008000"));
			addedPara.Add(addedRun);
			addedCell.Add(addedPara);

			int deleteCount = 0;
			int changeCount = 0;
			// A new bordered table holds only the differing rows; neither input table is changed.
			Table changesTable = new Table(StandardBorderStyle.SolidBorderWithShading);

			// Loop through all rows Content in the first table.
			foreach (Row rows in table1.Content)
			{

				// Counting a row against its own table gives how often it occurs there. For
				// example, row R once in table1 and absent from table2 gives 1 against 0, so one
				// copy of R is added with the Deleted cell.
				int matchFirstTable = GetRowMatchesInTable(rows, table1);
				int matchSecondTable = GetRowMatchesInTable(rows, table2);

				if (matchFirstTable > matchSecondTable)
				{
					int matchesToDelete = matchFirstTable - matchSecondTable;
					deleteCount += matchesToDelete;

					// offset parameter restricts the times we add the deleteText.
					for (int offset = 0; offset < matchesToDelete; offset++)
					{
						//Add Cell to the end add delete message
						Row newRow = new Row();
						foreach (Cell cell in rows.Content)
						{
							newRow.Add(cell);
						}
						newRow.Add(deletedCell);

						changesTable.Add(newRow);
					}
				}
			}

			// The second pass mirrors the first with the tables swapped, so rows that occur more
			// often in table2 are labelled Added.
			foreach (Row rows2 in table2.Content)
			{

				int matchSecondTable = GetRowMatchesInTable(rows2, table2);
				int matchFirstTable = GetRowMatchesInTable(rows2, table1);

				if (matchSecondTable > matchFirstTable)
				{
					int matchesToAdd = matchSecondTable - matchFirstTable;
					changeCount += matchesToAdd;

					for (int offset = 0; offset < matchesToAdd; offset++)
					{

						//Add Cell to the end add added message
						Row newRow = new Row();
						foreach (Cell cell in rows2.Content)
						{
							newRow.Add(cell);
						}

						newRow.Add(addedCell);

						changesTable.Add(newRow);
					}
				}




			}
			// When neither pass found a difference, a single-cell "No Change" row is added so the
			// result is never empty.
			if (deleteCount == 0 && changeCount == 0)
			{

				Row nochangesRow = new Row();
				Cell nochangesCell = new Cell();
				Paragraph nochangesPara = new Paragraph();
				nochangesPara.Add(new Run(IL8NHelper._getstring(category, "S383", "No Change")));
				nochangesCell.Add(nochangesPara);

				nochangesRow.Add(nochangesCell);

				changesTable.Add(nochangesRow);

			}

			return changesTable;
		}

		/// <summary>
		/// Writes nothing when the two strings are equal; the comparison is exact and
		/// case-sensitive. Otherwise it adds one green paragraph of the prefix, the localized
		/// "CHANGED. Previous Response: " and the earlier value. afterString must not be null
		/// because Equals is called on it.
		/// </summary>
		public static void AddIfChangedPara(WordDocument doc, string putBeforeText, string afterString, string beforeString)
		{
			if (!afterString.Equals(beforeString))
			{
				Paragraph changedPara = OfficeWordAPIUtil.CreateParagraph(putBeforeText + IL8NHelper._getstring(category, "S376", "CHANGED. Previous Response: ") + beforeString, HorizontalAlignmentType.Justified, false, false, false);
				OfficeWordAPIUtil.ChangeParagraphTextColor(changedPara, new RunContentColor(OfficeWordAPIUtil.SetColor("green")));
				doc.Body.Add(changedPara);
			}
		}

		/// <summary>
		/// Writes the current list in its own order as plain paragraphs, tags any item missing from
		/// the earlier list as ADDED in green, then appends earlier-only items as DELETED in red.
		/// For example, current [A, C] and earlier [A, B] give A plain, C ADDED, then B DELETED.
		/// </summary>
		public static void AddChangedListStrings(WordDocument doc, string putBeforeText, List<string> afterList, List<string> beforeList)
		{
			List<string> addedStrings = GetAddedStrings(afterList, beforeList);
			List<string> deletedStrings = GetDeletedStrings(afterList, beforeList);

			foreach (var item in afterList)
			{
				if (addedStrings.Contains(item))
				{
					Paragraph addedPara = OfficeWordAPIUtil.CreateParagraph(putBeforeText + item + "\t" + IL8NHelper._getstring(category, "S373", " ADDED"), HorizontalAlignmentType.Justified, false, false, false);
					OfficeWordAPIUtil.ChangeParagraphTextColor(addedPara, new RunContentColor(OfficeWordAPIUtil.SetColor("green")));
					doc.Body.Add(addedPara);
				}
				else
				{
					AddPara(doc, putBeforeText + item);
				}
			}

			foreach (var item in deletedStrings)
			{
				Paragraph deletedPara = OfficeWordAPIUtil.CreateParagraph(putBeforeText + item + "\t" + IL8NHelper._getstring(category, "S374", " DELETED"), HorizontalAlignmentType.Justified, false, false, false);
				OfficeWordAPIUtil.ChangeParagraphTextColor(deletedPara, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
				doc.Body.Add(deletedPara);
			}
		}

		/// <summary>
		/// Same comparison and output order as AddChangedListStrings, but written as level-0 list
		/// paragraphs with the color passed as a name and without a text prefix.
		/// </summary>
		public static void AddChangedListParagraph(WordDocument doc, List<string> afterList, List<string> beforeList)
		{
			List<string> addedStrings = GetAddedStrings(afterList, beforeList);
			List<string> deletedStrings = GetDeletedStrings(afterList, beforeList);

			foreach (var item in afterList)
			{
				if (addedStrings.Contains(item))
				{
					OfficeWordAPIUtil.AddListParagraph(doc, item + "\t" + IL8NHelper._getstring(category, "S373", " ADDED"), 0, false, "green", false, false, false);
				}
				else
				{
					OfficeWordAPIUtil.AddListParagraph(doc, item, 0, false, "", false, false, false);
				}
			}

			foreach (var item in deletedStrings)
			{
				OfficeWordAPIUtil.AddListParagraph(doc, item + "\t" + IL8NHelper._getstring(category, "S374", " DELETED"), 0, false, "red", false, false, false);
			}
		}

		/// <summary>
		/// Checks each item only for presence, so counts are ignored: current [X, X] with earlier
		/// [] gives [X, X], while current [X, X] with earlier [X] gives an empty list.
		/// </summary>
		public static List<string> GetAddedStrings(List<string> afterList, List<string> beforeList)
		{
			var addedStrings = new List<string>();
			foreach (var item in afterList)
			{
				if (!beforeList.Contains(item))
				{
					addedStrings.Add(item);
				}
			}
			return addedStrings;
		}

		/// <summary>
		/// The mirror of GetAddedStrings: keeps the earlier items that have no exact match in the
		/// current list, in their earlier order.
		/// </summary>
		public static List<string> GetDeletedStrings(List<string> afterList, List<string> beforeList)
		{
			var deletedStrings = new List<string>();
			foreach (var item in beforeList)
			{
				if (!afterList.Contains(item))
				{
					deletedStrings.Add(item);
				}
			}
			return deletedStrings;
		}

		/// <summary>
		/// Writes a plain paragraph with justified alignment, used for the unchanged entries in
		/// AddChangedListStrings.
		/// </summary>
		public static void AddPara(WordDocument doc, string text)
		{
			OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false);
		}

		/// <summary>
		/// Puts all the reference texts into one shaded paragraph, one run per entry, with no entry
		/// bold.
		/// </summary>
		public static Paragraph CreateBorderParagraph(List<string> evidenceCode)
		{
			Paragraph borderPara = new Paragraph();
			int remaining = evidenceCode.Count;

			foreach (var code in evidenceCode)
			{
				// The counter is lowered before it is tested, so a line break follows every entry
				// except the last; two entries give a single break after the first.
				remaining--;
				Run codeRun = new Run(code);
				codeRun.Bold = Independentsoft.Office.ExtendedBoolean.False;
				if (remaining > 0)
					codeRun.AddCarriageReturn();
				borderPara.Add(codeRun);
			}

			OfficeWordAPIUtil.ChangeParagraphTextColor(borderPara, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

			Shading shading = new Shading(ShadingPattern.Clear);
			// The shading fills the background behind the entries with the RGB value given here.
			shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
			borderPara.Shading = shading;
			// Spacing before and after separates the reference box from the heading above and the
			// text below.
			borderPara.Spacing = new Spacing();
			borderPara.Spacing.Before = 120;
			borderPara.Spacing.After = 240;

			return borderPara;
		}
	}
}
