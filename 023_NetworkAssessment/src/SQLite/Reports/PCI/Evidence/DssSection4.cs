/*
 * Writes the requirement 4 section. It starts with a bordered box holding the requirement and its
 * guidance. Next comes a five-column table of company wireless networks taken from the
 * post-limiter survey's SSID_COMPANY topics, each row with a derived risk level. A red note
 * follows when the pre-limiter survey says wireless keys were not changed. The section ends with a
 * page break and then appends the 4.2 subsection through DssSection4_2.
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
using Independentsoft.Office.Word.Tables;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
	public static class DssSection4
	{
		public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
		{
			OfficeApiUtil.AddBookmark("Section2.4", doc);
			OfficeApiUtil.AddParagraph(doc, "2.4 Encrypt transmission of cardholder data across open, public networks", "Heading21", PciEvidence._defaultFontName);

			List<Paragraph> paras = new List<Paragraph>();

			Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph(
				"4",
				"Encrypt transmission of cardholder data across open, public networks.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);

			paras.Add(p1);
			paras.Add(new Paragraph());

			Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
				"Sensitive information must be encrypted during transmission over networks that are easily accessed by " +
			"malicious individuals. Misconfigured wireless networks and vulnerabilities in legacy encryption and authentication protocols continue " +
			"to be targets of malicious individuals who exploit these vulnerabilities to gain privileged access to cardholder data environments.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);

			paras.Add(p2);

			OfficeApiUtil.AddBorderedTextBlock(doc, paras);
			OfficeApiUtil.AddEmptyParagraph(doc);

			NetworkAssessment.Survey.Model.Survey postLimiter =
				SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_POSTQ)[0];

			// Each SSID_COMPANY topic is one network. Name gives the SSID, Tags[0] the security
			// text, Tags[1] the value shown in the Secured column, and Response a yes/no answer.
			List<NetworkAssessment.Survey.Model.Topic> wList = SurveyHelper.GetTopicWithId(postLimiter, "SSID_COMPANY");

			Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Tbl_Grid_Blue);
			table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
			table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
			table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Auto, 50);
			table.Layout = TableLayout.AutoFit;
			// Five equal columns of 20 percent each; the arrays below hold one entry per column.
			int[] columnWidthsPercent = { 20, 20, 20, 20, 20 };

			Row r = OfficeApiUtil.AddRowToTable(
				table,
				new string[] { "SSID", "Secured", "Security", "Used in CDE", "Risk Level" },
				HorizontalAlignmentType.Left,
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize,
				false,
				false,
				columnWidthsPercent,
				shadingPattern: ShadingPattern.Clear);
			OfficeApiUtil.AddTableHeadingRowRepeat(r);

			HorizontalAlignmentType[] haTypes = new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
				HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };
			string[] fontNames = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName,
				PciEvidence._defaultFontName, PciEvidence._defaultFontName };
			int[] fontSizes = new int[] { PciEvidence._reportDataFontSize, PciEvidence._reportDataFontSize, PciEvidence._reportDataFontSize,
				PciEvidence._reportDataFontSize, PciEvidence._reportDataFontSize };
			bool[] boldnesses = new bool[] { false, false, false, false, false };
			bool[] reds = new bool[] { false, false, false, false, false };

			// With no networks, the header row is followed by a single gray bold message row
			// instead of data rows; GridSpan widens its one cell across columns.
			if (wList.Count < 1)
			{
				Row newRow = new Row();
				Cell newCell = new Cell();

				newCell.Add(OfficeApiUtil.CreateParagraph(
				"No wireless networks detected",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: false, bold: true,
					fontColor: new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153))));

				newCell.GridSpan = 4;

				newRow.Add(newCell);
				table.Add(newRow);
			}
			else
			{
				foreach (NetworkAssessment.Survey.Model.Topic topic in wList)
				{
					string ssid = topic.Name;
					string cde = "N/A";
					string sec = topic.Tags[0];
					string org = topic.Tags[1];
					string secured = topic.Response; // yes/no

					// The SSID_CDE follow-up whose tag equals the SSID supplies the "Used in CDE"
					// value; [0] assumes every SSID has such a topic.
					NetworkAssessment.Survey.Model.Topic cdeFup = SurveyHelper.GetTopicOrFollowupTopicWithIdAndTag(postLimiter, "SSID_CDE", ssid)[0];
					string cdeResp = cdeFup.Response;

					bool bold = false;
					bool red = false;

					// A risk level is set only when Response is "yes" in any case. Security text
					// containing "open" gives High and text containing "wep" gives Medium, both
					// marked red; anything else gives Low. For example, "WPA2-PSK" gives Low and
					// "WEP-64" gives Medium. Any other Response forces "No" for CDE use and "N/A"
					// for risk.
					if (secured.ToLower() == "yes")
					{
						bold = true;

						if (sec.ToLower().IndexOf("open") >= 0)
						{
							cde = "High";
							red = true;
						}
						else if (sec.ToLower().IndexOf("wep") >= 0)
						{
							cde = "Medium";
							red = true;
						}
						else
						{
							cde = "Low";
						}
					}
					else
					{
						cdeResp = "No";
						cde = "N/A";
					}

					// The row is added with plain styles and restyled afterward: rows for a "yes"
					// network become bold, and High or Medium rows also turn red.
					Row tr = OfficeApiUtil.AddRowToTable(
						table,
						new string[] { ssid, org, sec, cdeResp, cde },
						haTypes,
						fontNames,
						fontSizes,
						boldnesses,
						reds,
						columnWidthsPercent,
						shadingPattern: ShadingPattern.Clear);

					if (bold)
					{
						OfficeApiUtil.SetRowTextBoldness(tr, bold);

						if (red)
						{
							OfficeApiUtil.SetRowTextColor(tr, "Red");
						}
					}
				}
			}

			// Styled and added to the body only after every row exists.
			PciEvidence.ApplyBlueTableStyle(table);
			doc.Body.Add(table);
			OfficeApiUtil.AddEmptyParagraph(doc);

			NetworkAssessment.Survey.Model.Survey preLimiter =
				SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];

			NetworkAssessment.Survey.Model.Topic wifiKc =
				SurveyHelper.GetTopicWithId(preLimiter, "WIFI_KEYS_CHANGED")[0];

			// Only "NO", in any case, adds the red line; other answers add nothing here.
			if (wifiKc.Response.ToUpper() == "NO")
			{
				OfficeApiUtil.AddParagraph(doc, "The wireless key has not been changed since the latest high risk employee termination.",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: true, bold: false, red: OfficeApiUtil.redRunColor);
			}

			OfficeApiUtil.AddPageBreak(doc);

			// Runs after the page break, so 2.4.1 starts on a new page; sa is not passed on.
			DssSection4_2.AddReportSection(doc, surveys, na);
		}
	}
}
