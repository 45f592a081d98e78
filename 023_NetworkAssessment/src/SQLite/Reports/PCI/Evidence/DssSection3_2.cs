/*
 * Writes the requirement 3.2 subsection, starting with a bordered box holding the 3.2, 3.2.2 and
 * 3.2.3 text. The evidence that follows depends on the pre-limiter survey's STORE_CARDHOLDER_DATA
 * answer. A "no" answer lists the computers that have rows in the panFiles table. If a
 * compensating controls worksheet survey also exists, it then adds one table per IP of unanswered
 * CCW_3_2 topics. Any other answer prints the business justification and the CVC and PIN answers
 * from the verification survey instead. All output is appended to the document body, so the order
 * of steps is the layout order.
 */
using System;
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using Utility;
using NLog;
using NetworkAssessment.Survey.Util;
using System.Linq;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using System.Data;
using Independentsoft.Office.Word.Tables;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
	public static class DssSection3_2
	{
		public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
		{

			OfficeApiUtil.AddBookmark("Section2.3.1", doc);
			// The "Heading31" style makes this a third-level heading under the 2.3 heading.
			OfficeApiUtil.AddParagraph(doc, "2.3.1 Do not store sensitive authentication data after authorization", "Heading31", PciEvidence._defaultFontName);

			List<Paragraph> paras = new List<Paragraph>();

			paras.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("3.2",
			  "Do not store sensitive authentication data after authorization (even if encrypted). If sensitive authentication data is received, render " +
				"all data unrecoverable upon completion of the authorization process.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize));

			paras.Add(new Paragraph());

			paras.Add(OfficeApiUtil.GetParagraph(
				"It is permissible for issuers and companies that support issuing services to store sensitive authentication data if:",
				HorizontalAlignmentType.Left,
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize,
				blue: false, bold: false));
			// The "*" characters are typed into the text and act as bullets; no list style is
			// used.
			paras.Add(OfficeApiUtil.GetParagraph(
				"* There is a business justification, and",
				HorizontalAlignmentType.Left,
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize,
				blue: false, bold: false));
			paras.Add(OfficeApiUtil.GetParagraph(
				"* The data is stored securely.",
				HorizontalAlignmentType.Left,
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize,
				blue: false, bold: false));

			paras.Add(new Paragraph());
			paras.Add(OfficeApiUtil.GetParagraph(
				"Sensitive authentication data includes the data as cited in the following Requirements 3.2.1 through 3.2.3:",
				HorizontalAlignmentType.Left,
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize,
				blue: false, bold: false));


			paras.Add(new Paragraph());
			paras.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("3.2.2",
			  "Do not store the card verification code or value (three-digit or four-digit number printed on the front or back of a payment card) used to verify card-not-present transactions.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize));

			paras.Add(new Paragraph());
			paras.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("3.2.3",
			  "Do not store the personal identification number (PIN) or the encrypted PIN block.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize));

			OfficeApiUtil.AddBorderedTextBlock(doc, paras);
			OfficeApiUtil.AddEmptyParagraph(doc);

			// Uses the first survey titled TITLE_PRESQ and its first STORE_CARDHOLDER_DATA topic;
			// indexing with [0] assumes each lookup finds at least one match.
			NetworkAssessment.Survey.Model.Survey preLimiter =
				SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
			NetworkAssessment.Survey.Model.Topic storeCHD =
				SurveyHelper.GetTopicWithId(preLimiter, "STORE_CARDHOLDER_DATA")[0];

			// The comparison ignores case, so "No" and "no" both take this branch. Every other
			// answer, including "Yes" and empty text, falls to the else branch.
			if (storeCHD.Response.ToUpper() == "NO")
			{
				Paragraph p = new Paragraph();

				// The three runs differ only in their last flag, so the middle word "not" is
				// styled apart from the text around it.
				Run r1 = OfficeApiUtil.CreateRun("Our organization does ", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, false, false);
				Run r2 = OfficeApiUtil.CreateRun("not", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, false, true);
				Run r3 = OfficeApiUtil.CreateRun(" store Cardholder Data in our environment.", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, false, false);

				p.Add(r1);
				p.Add(r2);
				p.Add(r3);

				doc.Body.Add(p);

				OfficeApiUtil.AddEmptyParagraph(doc);

				OfficeApiUtil.AddParagraph(doc,
					"We have run a PAN Scanner against the following systems to search for Cardholder Data within our environment.",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: false, bold: false, red: false);

				OfficeApiUtil.AddEmptyParagraph(doc);
				OfficeApiUtil.AddParagraph(doc, "Sampled Systems", HorizontalAlignmentType.Left, PciEvidence._defaultFontName, PciEvidence._reportDataFontSize,
					blue: true, bold: true, red: false);

				// The table spans 100 percent of the page width with auto-fit layout and 50-unit
				// left and right cell margins; the column widths 34, 33 and 33 add up to 100.
				Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Tbl_Grid_Blue);
				table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
				table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
				table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
				table.Layout = TableLayout.AutoFit;
				int[] columnWidthsPercent = { 34, 33, 33 };

				Row r = OfficeApiUtil.AddRowToTable(
					table,
					new string[] { "Computer Name", "IP Addresses", "Operating System" },
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					false,
					false,
					columnWidthsPercent,
					shadingPattern: ShadingPattern.Clear);
				// The header row goes through AddTableHeadingRowRepeat so that it is treated as
				// the table's heading row.
				OfficeApiUtil.AddTableHeadingRowRepeat(r);

				HorizontalAlignmentType[] haTypes = new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };
				string[] fontNames = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
				// Data cells use a literal size of 20, while the header row uses
				// _reportDataFontSize.
				int[] fontSizes = new int[] { 20, 20, 20 };
				bool[] boldnesses = new bool[] { false, false, false };
				bool[] reds = new bool[] { false, false, false };

				DataTable computers = new DataTable();
				Dictionary<int, string> computerIds = new Dictionary<int, string>();

				// The first query also selects osReleaseId. If it throws, for example because the
				// computers table has no such column, gotIt stays false and the same query is
				// rerun without that column. In both queries the join with panFiles keeps only
				// computers that have at least one panFiles row, distinct drops the repeats from
				// computers with several files, and the rows come back sorted by name.
				bool gotIt = false;
				try
				{
					string sql = "select distinct b.id, b.name, b.ipAddresses, b.os, b.osVersionFromRegistry, b.caption, b.osReleaseId" +
						" from panFiles as a join computers as b on (a.computerId = b.id) order by b.name";
					na.db.GetDataTable(sql, ref computers);
					gotIt = true;
				}
				catch (Exception) { }

				if (!gotIt)
				{
					string sql = "select distinct b.id, b.name, b.ipAddresses, b.os, b.osVersionFromRegistry, b.caption" +
						" from panFiles as a join computers as b on (a.computerId = b.id) order by b.name";
					na.db.GetDataTable(sql, ref computers);
				}

				foreach (DataRow dr in computers.Rows)
				{
					int id = SqliteHelper.GetIntFromDataRow(dr, "id");
					string name = SqliteHelper.GetStringFromDataRow(dr, "name");
					string ips = SqliteHelper.GetStringFromDataRow(dr, "ipAddresses");
					string os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
					string osReg = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
					string caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");

					// relId starts out empty and is read in its own try block, so a row from the
					// fallback query, which has no osReleaseId, is still written.
					string relId = "";
					try
					{
						relId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
					}
					catch (Exception) { }

					// displayVersion is read the same way and stays an empty string if the read
					// throws.
					string displayVersion = "";
					try
					{
						displayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
					}
					catch (Exception) { }

					// Only os2 and ips2 appear in the table; the raw os, osReg, caption and ips
					// values are used only to derive them.
					string os2 = AssessmentData.GetBestComputerOs(os, osReg, caption, relId, displayVersion);
					string ips2 = AssessmentData.GetOnlyIpV4Addresses(ips);

					OfficeApiUtil.AddRowToTable(table, new string[] { name, ips2, os2 }, haTypes, fontNames, fontSizes, boldnesses, reds, columnWidthsPercent, shadingPattern: ShadingPattern.Clear);
					// computerIds maps each computer id to the IP text shown in its row;
					// Dictionary.Add throws if the same id comes up twice.
					computerIds.Add(id, ips2);
				}

				// The style is applied after all rows exist, so it covers the header row and every
				// data row.
				PciEvidence.ApplyBlueTableStyle(table);

				doc.Body.Add(table);
				OfficeApiUtil.AddEmptyParagraph(doc);

				// Without a compensating controls worksheet survey the method returns here: the
				// sampled systems table is kept, and neither the PAN findings nor the "no PAN
				// found" line is written.
				NetworkAssessment.Survey.Model.Survey compSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

				if (compSurvey == null)
				{
					return;
				}

				// panFound counts listed rows across all tables. lastIp and ccwTable track the
				// current IP group, so consecutive topics with the same IP share one table.
				int panFound = 0;
				string lastIp = "";
				Independentsoft.Office.Word.Tables.Table ccwTable = null;

				string ip;
				// Only CCW_3_2 topics whose Response is null or empty become rows; a topic with
				// any response text is skipped.
				foreach (var topic in SurveyHelper.GetTopicWithId(compSurvey, "CCW_3_2"))
				{
					if (topic.Response == null || topic.Response == "")
					{
						// The red warning is written once, before the first listed topic.
						if (panFound == 0)
						{
							OfficeApiUtil.AddParagraph(doc,
								"Primary Account Numbers were found on the following systems. Immediate attention is required.",
								HorizontalAlignmentType.Left,
								PciEvidence._defaultFontName,
								PciEvidence._reportDataFontSize,
								blue: true, bold: true, red: OfficeApiUtil.redRunColor);
						}

						// Tags[2] is the group key and the caption printed above each table, so
						// every listed topic needs at least three tags.
						ip = topic.Tags[2];

						// A change of IP closes the current group: its table gets the blue style
						// and ccwTable is reset, so a new table is started. Only consecutive
						// topics are grouped, so the IPs A, A, B, A give three tables: A with two
						// rows, then B, then A alone.
						if (ip != lastIp)
						{
							lastIp = ip;

							if (ccwTable != null)
							{
								PciEvidence.ApplyBlueTableStyle(ccwTable);
							}

							ccwTable = null;
						}

						if (ccwTable == null)
						{
							string cid = topic.Tags[0];
							int icid = 0;
							// If Tags[0] is not a number, TryParse leaves icid at 0.
							int.TryParse(cid, out icid);

							ccwTable = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Tbl_Grid_Blue);
							ccwTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
							ccwTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
							ccwTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
							ccwTable.Layout = TableLayout.AutoFit;
							// columnWidthsPercent and the style arrays are reassigned for the
							// two-column table and keep these values for every later row of every
							// CCW table.
							columnWidthsPercent = new int[] { 50, 50 };
							r = OfficeApiUtil.AddRowToTable(
								ccwTable,
								new string[] { "Location", "PAN Discovered" },
								HorizontalAlignmentType.Left,
								PciEvidence._defaultFontName,
								PciEvidence._reportDataFontSize,
								false,
								false,
								columnWidthsPercent,
								shadingPattern: ShadingPattern.Clear);
							OfficeApiUtil.AddTableHeadingRowRepeat(r);

							haTypes = new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };
							fontNames = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
							fontSizes = new int[] { 20, 20 };
							boldnesses = new bool[] { false, false };
							reds = new bool[] { false, false };
							OfficeApiUtil.AddEmptyParagraph(doc);
							// The IP paragraph is added before the table is added to the body, so
							// each table sits under its own IP caption.
							OfficeApiUtil.AddParagraph(doc, ip, HorizontalAlignmentType.Left, PciEvidence._defaultFontName, PciEvidence._reportDataFontSize,
								blue: false, bold: false);
							doc.Body.Add(ccwTable);
						}

						// Line breaks in the note become comma separators; for example "x\r\ny"
						// becomes "x, y".
						string originName = topic.Note.Replace("\r", "").Replace("\n", ", ");
						OfficeApiUtil.AddRowToTable(
							ccwTable,
							new string[] { topic.Name, originName },
							haTypes,
							fontNames,
							fontSizes,
							boldnesses,
							reds,
							columnWidthsPercent,
							shadingPattern: ShadingPattern.Clear);

						// Counts rows, not tables or IPs.
						++panFound;
					}
				}

				// The last group never meets a change of IP, so its table is styled here after the
				// loop.
				if (ccwTable != null)
				{
					PciEvidence.ApplyBlueTableStyle(ccwTable);
				}

				// If no topic had an empty response, this single "none found" line takes the place
				// of the findings.
				if (panFound < 1)
				{
					OfficeApiUtil.AddParagraph(doc, "No Primary Account Numbers were found during the scan.",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: false);
				}

			}
			else
			{
				// Reached for any STORE_CARDHOLDER_DATA answer other than "no" in some case.
				OfficeApiUtil.AddParagraph(doc,
					"Our organization does store Cardholder Data in our environment.",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: true, bold: false, red: false);

				OfficeApiUtil.AddEmptyParagraph(doc);

				OfficeApiUtil.AddParagraph(doc,
					"Business Justification:",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: true, bold: false, red: false);

				// Uses the first TITLE_VERIFYQ survey. Its CHD_BIZJUST response is trimmed and
				// printed under "Business Justification:".
				NetworkAssessment.Survey.Model.Survey verifyQ = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ)[0];

				NetworkAssessment.Survey.Model.Topic tCCN = SurveyHelper.GetTopicWithId(verifyQ, "CHD_BIZJUST")[0];
				OfficeApiUtil.AddParagraph(doc, tCCN.Response.Trim(),
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: false, bold: false, red: false);

				OfficeApiUtil.AddEmptyParagraph(doc);

				NetworkAssessment.Survey.Model.Topic tCVC = SurveyHelper.GetTopicWithId(verifyQ, "CHD_CVC")[0];
				// Uses the same case-insensitive "NO" test: only "no" prints the verified line.
				// Any other answer prints the red warning, followed by the CHD_CVC_DETAILS
				// response.
				if (tCVC.Response.ToUpper() == "NO")
				{
					OfficeApiUtil.AddParagraph(doc,
						"We have verified that the Card Validation Code is not stored in our environment.",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: false);
				}
				else
				{
					OfficeApiUtil.AddParagraph(doc,
						"We have found instances where the Card Validation Code is stored in our environment. Immediate attention is required.",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: OfficeApiUtil.redRunColor);
					OfficeApiUtil.AddParagraph(doc,
						"Details:",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: false);


					// The details answer is fetched with the follow-up-aware lookup, and its first
					// match is used.
					NetworkAssessment.Survey.Model.Topic tCVCD = SurveyHelper.GetTopicOrFollowupTopicWithId(verifyQ, "CHD_CVC_DETAILS")[0];
					OfficeApiUtil.AddParagraph(doc, tCVCD.Response.Trim(),
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: false, bold: false, red: false);
				}

				OfficeApiUtil.AddEmptyParagraph(doc);

				NetworkAssessment.Survey.Model.Topic tPi = SurveyHelper.GetTopicWithId(verifyQ, "CHD_PIN")[0];
				// Mirrors the CVC check, using CHD_PIN and CHD_PIN_DETAILS.
				if (tPi.Response.ToUpper() == "NO")
				{
					OfficeApiUtil.AddParagraph(doc,
						"We have verified that the Personal Identification Number is not stored in our environment.",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: false);
				}
				else
				{
					OfficeApiUtil.AddParagraph(doc,
						"We have found instances where the Personal Identification Number is stored in our environment. Immediate attention is required.",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: OfficeApiUtil.redRunColor);
					OfficeApiUtil.AddParagraph(doc,
						"Details:",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: false, red: false);

					NetworkAssessment.Survey.Model.Topic tCVCD = SurveyHelper.GetTopicOrFollowupTopicWithId(verifyQ, "CHD_PIN_DETAILS")[0];
					OfficeApiUtil.AddParagraph(doc, tCVCD.Response.Trim(),
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: false, bold: false, red: false);
				}
			}
		}
	}
}
