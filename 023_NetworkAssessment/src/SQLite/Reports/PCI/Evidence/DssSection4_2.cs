/*
 * Writes the requirement 4.2 subsection. It adds a bordered box with the requirement and its
 * guidance, then an "Employee Training" result taken from the pre-limiter survey's NO_PAN_OVERMSG
 * answer. Last comes a "PAN Scan" result derived from the row counts of the panFiles and
 * panEntries tables. The results are appended in that order, and outcomes that need attention are
 * written with the red run color.
 */
using System;
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using Utility;
using NLog;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word.Tables;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
	public static class DssSection4_2
	{
		public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData na)
		{
			OfficeApiUtil.AddBookmark("Section2.4.1", doc);
			OfficeApiUtil.AddParagraph(doc, "2.4.1 Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies", "Heading31", PciEvidence._defaultFontName);

			List<Paragraph> paras = new List<Paragraph>();

			Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph(
				"4.2",
				"Never send unprotected PANs by end-user messaging technologies " +
				"(for example, e-mail, instant messaging, SMS, chat, etc.).",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);

			paras.Add(p1);
			paras.Add(new Paragraph());

			Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
				"E-mail, instant messaging, and chat can be easily intercepted by packet-sniffing during delivery across internal and public networks. " +
			"Do not utilize these messaging tools to send PAN unless they are configured to provide strong encryption.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);

			paras.Add(p2);

			OfficeApiUtil.AddBorderedTextBlock(doc, paras);
			OfficeApiUtil.AddEmptyParagraph(doc);

			// employee training

			OfficeApiUtil.AddParagraph(doc, "Employee Training", HorizontalAlignmentType.Left, PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, false, red: true);

			// Uses the first TITLE_PRESQ survey and its first NO_PAN_OVERMSG topic; [0] assumes
			// both exist.
			NetworkAssessment.Survey.Model.Survey preLimiter =
				SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
			NetworkAssessment.Survey.Model.Topic ppTraining =
				SurveyHelper.GetTopicWithId(preLimiter, "NO_PAN_OVERMSG")[0];

			// Only "checked", in any case, counts as trained. Anything else, including empty text,
			// prints the red sentence built from three runs.
			if (ppTraining.Response.ToUpper() == "CHECKED")
			{
				OfficeApiUtil.AddParagraph(doc, "Employees have been trained not to send unprotected PANs using end-user messaging technologies.",
					HorizontalAlignmentType.Left,
					PciEvidence._defaultFontName,
					PciEvidence._reportDataFontSize,
					blue: true, bold: false);
			}
			else
			{
				// The middle run has a different last flag from the runs around it, so only that
				// word is styled apart.
				Run r1 = OfficeApiUtil.CreateRun("Employees have not been trained ", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, false, OfficeApiUtil.redRunColor);
				Run r2 = OfficeApiUtil.CreateRun("not", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, true, OfficeApiUtil.redRunColor);
				Run r3 = OfficeApiUtil.CreateRun(" to send unprotected PANs using end-user messaging technologies", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, false, OfficeApiUtil.redRunColor);

				Paragraph p = new Paragraph();
				p.Add(r1);
				p.Add(r2);
				p.Add(r3);

				doc.Body.Add(p);
			}

			OfficeApiUtil.AddEmptyParagraph(doc);

			// pan scan

			OfficeApiUtil.AddParagraph(doc, "PAN Scan", HorizontalAlignmentType.Left, PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, false, red: true);

			// Both counts start at 0 and are filled by ref; an empty filter string is passed to
			// each count.
			int panFileRowCount = 0;
			na.db.GetCountFromTable("panFiles", "", ref panFileRowCount);
			int panRowCount = 0;
			na.db.GetCountFromTable("panEntries", "", ref panRowCount);

			// With zero panFiles rows, nothing at all is written under the PAN Scan heading.
			if (panFileRowCount > 0)
			{
				// When panFiles has rows, any panEntries rows give the red found message pointing
				// to the remediation documents; zero entries give the blue bold not-found
				// sentence.
				if (panRowCount > 0)
				{
					Paragraph p = new Paragraph();

					// Five runs are used so that the two document names, the second and fourth
					// runs, get a different last flag from the connecting text.
					Run r1 = OfficeApiUtil.CreateRun("A routine PAN scan as part of this assessment found Primary Account Numbers in the checked file systems. See the ",
						PciEvidence._defaultFontName, PciEvidence._reportDataFontSize,
						true, true, false, OfficeApiUtil.redRunColor);
					Run r2 = OfficeApiUtil.CreateRun("Compensating Control Worksheet", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, true, OfficeApiUtil.redRunColor);
					Run r3 = OfficeApiUtil.CreateRun(" and ", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, false, OfficeApiUtil.redRunColor);
					Run r4 = OfficeApiUtil.CreateRun("PCI Management Plan", PciEvidence._defaultFontName, PciEvidence._reportDataFontSize, true, true, true, OfficeApiUtil.redRunColor);
					Run r5 = OfficeApiUtil.CreateRun(" for compensating controls and required remediation actions.",
						PciEvidence._defaultFontName, PciEvidence._reportDataFontSize,
						true, true, false, OfficeApiUtil.redRunColor);

					p.Add(r1);
					p.Add(r2);
					p.Add(r3);
					p.Add(r4);
					p.Add(r5);

					doc.Body.Add(p);
				}
				else
				{
					OfficeApiUtil.AddParagraph(doc, "A routine PAN scan as part of this assessment did not find any Primary Account Numbers in the checked file systems. ",
						HorizontalAlignmentType.Left,
						PciEvidence._defaultFontName,
						PciEvidence._reportDataFontSize,
						blue: true, bold: true);
				}
			}
		}
	}
}
