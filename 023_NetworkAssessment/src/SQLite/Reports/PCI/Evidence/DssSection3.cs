/*
 * Appends the PCI DSS requirement 3 part of the evidence report to a Word document. It adds a
 * bookmark and a "2.3" heading, then a bordered box holding the requirement text and its guidance,
 * and finally the requirement 3.2 subsection built by DssSection3_2. Everything is appended to the
 * end of the document body as it is called, so the order of calls here is the order the reader
 * sees.
 */
using Independentsoft.Office.Word;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using Utility;
using NLog;
using NetworkAssessment.Survey.Util;
using Independentsoft.Office.Word.Tables;
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
	public static class DssSection3
	{
		public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na)
		{
			// The bookmark is added just before the heading so that a link to "Section2.3" lands
			// on this heading.
			OfficeApiUtil.AddBookmark("Section2.3", doc);
			OfficeApiUtil.AddParagraph(doc, "2.3 Protection of stored cardholder data", "Heading21", PciEvidence._defaultFontName);

			List<Paragraph> paras = new List<Paragraph>();

			Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph(
				"3",
				"Protect stored cardholder data",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);
			Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
				"Protection methods such as encryption, truncation, masking, and hashing are critical components of cardholder " +
			"data protection. If an intruder circumvents other security controls and gains access to encrypted data, without the proper " +
			"cryptographic keys, the data is unreadable and unusable to that person. Other effective methods of protecting stored data should " +
			"also be considered as potential risk mitigation opportunities. For example, methods for minimizing risk include not storing cardholder " +
			"data unless absolutely necessary, truncating cardholder data if full PAN is not needed, and not sending unprotected PANs using " +
			"end-user messaging technologies, such as e-mail and instant messaging. Please refer to the PCI DSS and PA-DSS Glossary of Terms, Abbreviations, " +
			"and Acronyms for definitions of \"strong cryptography\" and other PCI DSS terms.",
				PciEvidence._defaultFontName,
				PciEvidence._reportDataFontSize);

			paras.Add(p1);
			// The empty paragraph puts a blank line between the requirement and the guidance
			// inside the box.
			paras.Add(new Paragraph());
			paras.Add(p2);

			OfficeApiUtil.AddBorderedTextBlock(doc, paras);
			// Separates the bordered box from the subsection heading that follows.
			OfficeApiUtil.AddEmptyParagraph(doc);

			// Called last so that the 2.3.1 subsection follows this box; surveys, sa and na are
			// passed through unchanged.
			DssSection3_2.AddReportSection(doc, surveys, sa, na);
		}
	}
}
