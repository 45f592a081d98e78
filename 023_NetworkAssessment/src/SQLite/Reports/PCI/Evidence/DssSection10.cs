/*
 * Writes the Requirement 10 (logging and monitoring) part of the PCI DSS evidence report. It adds
 * a bookmark, a heading and a bordered box with the requirement text and its guidance, then calls
 * the 10.x subsection writers. Each writer adds to the same document, so the call sequence sets
 * their place in the report. Each subsection gets only the data it reads; 10.2 and 10.6.2 get the
 * document alone.
 */
using System.Collections.Generic;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Utility;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// 2.10 Track and monitor access to network resources and cardholder data
    /// </summary>
    public class DssSection10
    {
        /// <summary>
        /// Font for the requirement and guidance paragraphs in the box. The heading uses
        /// PciEvidence._defaultFontName instead, so changing this field leaves the heading as it
        /// is.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            // =============================================================================
            // Requirement 10
            // =============================================================================
            OfficeApiUtil.AddBookmark("Section2.10", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10 Track and monitor access to network resources and cardholder data", "Heading21", PciEvidence._defaultFontName);
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("10", "Track and monitor all access to network resources and cardholder data", _defaultFontName, 22);
            // Empty paragraph placed between the requirement and the guidance inside the box,
            // giving a blank line between them.
            Paragraph para = new Paragraph();
            Paragraph p1 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Logging mechanisms and the ability to track user activities are critical in preventing, detecting, or minimizing the impact of a data compromise. The presence of logs in all environments allows thorough tracking, alerting, and analysis when something does go wrong. Determining the cause of a compromise is very difficult, if not impossible, without system activity logs.", _defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p, para, p1 });

            OfficeApiUtil.AddEmptyParagraph(doc);
            // 10.2 writes only a heading and the requirement box, as a lead-in for the 10.2.x
            // evidence sections that follow it.
            DssSection10_2.AddReportSection(doc);

            OfficeApiUtil.AddEmptyParagraph(doc);
            // These writers take (doc, ad, sa, surveys), which is a different argument sequence
            // from the Requirement 1 writers; keep that in mind when passing data.
            DssSection10_2_2.AddReportSection(doc, ad, sa, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection10_2_4.AddReportSection(doc, ad, sa, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection10_2_5.AddReportSection(doc, ad, sa, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection10_6.AddReportSection(doc, ad, sa);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection10_6_1_b.AddReportSection(doc, surveys);

            OfficeApiUtil.AddEmptyParagraph(doc);
            DssSection10_6_2.AddReportSection(doc);
        }
    }
}
