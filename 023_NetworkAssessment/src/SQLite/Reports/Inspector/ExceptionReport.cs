/*
 * Builds the Inspector Exception Report as a Word document. It has a cover, then an optional
 * section naming reports that could not be generated along with their missing prerequisites. A
 * second optional section lists survey categories and topics that still lack answers.
 * GenerateExceptionDocument runs the two section writers in order after the cover.
 * HasWorksheetExceptions lets callers check beforehand whether any worksheet has something to
 * report. Unlike the HIPAA report, errors here are printed to the console and rethrown.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Site.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite;

namespace NetworkAssessment.SQLite.Reports.Inspector
{
    public class ExceptionReport
    {
        /// <summary>
        /// Static state shared across calls; GenerateExceptionDocument assigns it before any
        /// section writer reads it.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Passed to CreateStyles together with _black to set the document's base text colours.
        /// </summary>
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(System.Drawing.Color.Black);

        public static void GenerateExceptionDocument(IReportStyle reportStyle, Stream outStream,
            List<ReportGenerationDetail> reportGenerationDetails, List<WorksheetResultDetail> worksheetResultDetails)
        {
            _reportStyle = reportStyle;
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section documentSection = new Section();
                documentSection.PageMargins = margins;
                documentSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = documentSection;
                // Styles and the list style are created before any content, because the headings
                // ("Heading11") and list paragraphs added later refer to them.
                OfficeApiUtil.CreateStyles(doc, _defaultFontName, _black, _gray65);
                OfficeApiUtil.CreateListStyle(doc);

                Console.WriteLine("Exception Report _reportStyle : " + _reportStyle);
                _reportStyle.SetHeadersAndFooters(doc, "Exception Report", "INSPECTOR");
                _reportStyle.ReportName = new List<string>() { "Inspector", "Exception Report" };
                _reportStyle.AddCoverTable(doc);

                ReportExceptions(doc, reportGenerationDetails);
                WorksheetExceptions(doc, worksheetResultDetails);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // The failure is rethrown after being printed, so callers see it and no partial
                // document is treated as finished.
                throw e;
            }
        }

        private static void ReportExceptions(WordDocument doc, List<ReportGenerationDetail> details)
        {
            // An empty list adds nothing, not even the page break or heading, so no empty section
            // appears.
            if (details.Count == 0)
            {
                return;
            }

            OfficeApiUtil.AddPageBreak(doc);
            OfficeApiUtil.AddParagraph(doc, "Report Exception", "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc);

            foreach (ReportGenerationDetail reportGenerationDetail in details)
            {
                // Only reports that actually lack prerequisites are listed; entries with a null or
                // empty list are skipped.
                if (reportGenerationDetail.MissingPrerequisites == null || reportGenerationDetail.MissingPrerequisites.Count == 0)
                {
                    continue;
                }

                OfficeApiUtil.AddParagraph(doc, "Unable to generate report: " + reportGenerationDetail.ReportName, HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, true);
                OfficeApiUtil.AddEmptyParagraph(doc);

                foreach (string missingPrerequisite in reportGenerationDetail.MissingPrerequisites)
                {
                    OfficeApiUtil.AddListParagraph(doc, missingPrerequisite, 0, _defaultFontName, false, "black");
                }

                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }
        
        /// <summary>
        /// Returns true as soon as one detail reports HasDetail(), and false for a null or empty
        /// list. An exception thrown by HasDetail is swallowed and the result so far is kept. For
        /// example, [false, throws, true] gives false because the scan stops at the throw.
        /// </summary>
        public static bool HasWorksheetExceptions(List<WorksheetResultDetail> details)
        {
            if (details != null && details.Count > 0)
            {
                bool hasDetail = false;
                try
                {
                    foreach (WorksheetResultDetail detail in details)
                    {
                        if (detail.HasDetail())
                        {
                            hasDetail = true;
                            break;
                        }
                    }

                }catch(Exception)
                {
                }
                if (hasDetail)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same scan as HasWorksheetExceptions but without catching, so an exception from
        /// HasDetail reaches GenerateExceptionDocument and is rethrown there.
        /// </summary>
        private static void WorksheetExceptions(WordDocument doc, List<WorksheetResultDetail> details)
        {
            bool hasDetail = false;
            foreach (WorksheetResultDetail detail in details)
            {
                if (detail.HasDetail())
                {
                    hasDetail = true;
                    break;
                }
            }

            // When no worksheet has details, the section is left out entirely, including its page
            // break and heading.
            if (!hasDetail)
            {
                return;
            }

            OfficeApiUtil.AddPageBreak(doc);
            OfficeApiUtil.AddParagraph(doc, "Worksheet Exception", "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc);

            foreach (WorksheetResultDetail worksheetResultDetail in details)
            {
                // Entries without a survey have nothing to print and are skipped even if the first
                // scan counted them.
                if (worksheetResultDetail.MissingAnswerSurvey == null)
                {
                    continue;
                }
                if (!worksheetResultDetail.HasDetail())
                {
                    continue;
                }

                OfficeApiUtil.AddParagraph(doc, worksheetResultDetail.MissingAnswerSurvey.Name, HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, true);
                OfficeApiUtil.AddEmptyParagraph(doc);

                foreach (Survey.Model.Category category in worksheetResultDetail.MissingAnswerSurvey.Categories)
                {

                    // Categories with no topics are skipped so that no heading appears without
                    // items beneath it.
                    if (category.Topics == null || category.Topics.Count == 0)
                    {
                        continue;
                    }

                    OfficeApiUtil.AddParagraph(doc, category.Name, HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
                    OfficeApiUtil.AddEmptyParagraph(doc);

                    foreach (Survey.Model.Topic topic in category.Topics)
                    {
                        // Each unanswered topic becomes a list item at level 0 under its category
                        // name.
                        OfficeApiUtil.AddListParagraph(doc, topic.Name, 0, _defaultFontName, false, "black");
                    }

                    OfficeApiUtil.AddEmptyParagraph(doc);
                }
            }
        }
        
    }
}
