/*
 * Builds a portrait Word document that shows each GDPR issue as its own two-column table.
 * GenerateAssessmentDocument sets the thread culture and prepares the page, standard styles and
 * cover from data.reportStyle. It then gets the issue list from
 * DataProtectionImpactAssessment.GetGDPRIssueDetails, built from the surveys, security data, scan
 * lists and saved services, and passes it to DisplayIssues. Failures are logged through
 * ReportLogger and swallowed, and the caller's culture is restored afterwards.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using static NetworkAssessment.Util.ReportLogger;

namespace NetworkAssessment.Reports.GDPR.testing
{
    public class GDPR_IssuesOutput
    {
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Reorders the arguments for GenerateAssessmentDocument and returns the stream's bytes,
        /// which are empty if a failure happened before Save.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, List<Openvas.OpenVas7.OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices)
        {
            MemoryStream memStream = new MemoryStream();
            GenerateAssessmentDocument( theme, data, securityData, internalScanList, externalScansList, survey, memStream, reportStyle, savedServices);
            return memStream.ToArray();
        }


        public static void GenerateAssessmentDocument( ReportTheme theme, AssessmentData data, SecurityAssessment securityData, List<Openvas.OpenVas7.OpenVas7Scan> internalScanList, List<Openvas.OpenVas7.OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, Stream outStream, IReportStyle reportStyle, string[] savedServices)
        {
            CultureInfo PreviousSystemCulture = Thread.CurrentThread.CurrentCulture;

            // Page layout and cover use the style carried on data. The reportStyle parameter is
            // used only by the issue builder.
            _reportStyle = data.reportStyle;

            try
            {
                // A missing culture falls back to en-US. An unknown name makes CultureInfo throw,
                // which skips the rest of the try.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

				// Portrait with a header padding of 80, set before the page size is read from the
				// style.
				_reportStyle.IsLandscape = false;
				_reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil w_reportUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
				PageMargins margins = OfficeWordAPIUtil.Margins;
				Section section = new Section();
				section.PageMargins = margins;
				section.PageSize = _reportStyle.GetPortraitPageSize();
				doc.Body.Section = section;
				// Uses the standard style definitions, not the report-modernization set.
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
                
                //Create GDPR issues model
                List<IssueDetail> issueList = DataProtectionImpactAssessment.GetGDPRIssueDetails(surveys, securityData, data, internalScanList, externalScansList, reportStyle, savedServices, false);
                
                //Display GDPR issues
                DisplayIssues(doc, issueList);
                
                
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and the culture restore below runs either way.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Restores the culture saved at entry, after both success and a logged failure.
            Thread.CurrentThread.CurrentCulture = PreviousSystemCulture;
        }

      
        /// <summary>
        /// Writes one table per issue with seven label and value rows in a fixed order: Title,
        /// Issue, Recommendation, Probability, Severity, Score, Cfr. The label column is 30 wide
        /// and the value column 70.
        /// </summary>
        public static void DisplayIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            
            // Sets the static Issue.DEMO_MODE flag, which stays set after this method returns.
            Issue.DEMO_MODE = true;

            int[] widths = new int[] { 30, 70 };

            // Each element is cast to GDPRIssueDetail, so an IssueDetail of any other type throws
            // InvalidCastException. An empty list leaves only the two leading empty paragraphs.
            foreach(GDPRIssueDetail detail in issueList)
            {
                //Create a table
                Table issueTable = OfficeWordAPIUtil.BasicTable();

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Title", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Title)
                    },widths,issueTable);

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Issue", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Issue)
                    },widths, issueTable);

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Recommendation", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Recommendation)
                    },widths, issueTable);

                // Probability, Severity and Score are written through ToString, so any number
                // formatting follows the thread culture set in GenerateAssessmentDocument.
                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Probability", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Probability.ToString())
                    },widths, issueTable);

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Severity", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Severity.ToString())
                    },widths, issueTable);

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Score", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Score.ToString())
                    },widths, issueTable);

                OfficeWordAPIUtil.CreateRow(
                    new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph("Cfr", HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(detail.Cfr)
                    },widths, issueTable);

                // The two empty paragraphs after each table separate it from the next one.
                doc.Body.Add(issueTable);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }       
        }
    }
}
