using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    /// <summary>
    /// Base class for all report renderers. Contains a pluggable architecture for outputting a report
    /// to a Word document in a consistent format.
    /// </summary>
    public abstract class GenericReportRenderer
    {
        /// <summary>
        /// Gets the report culture. First non-empty value returned is used.
        /// </summary>
        protected abstract IEnumerable<string> GetReportCulture();

        /// <summary>
        /// Gets a list of sections to render
        /// </summary>
        protected abstract IEnumerable<ReportSectionBase> GetSections();

        /// <summary>
        /// Provides the report title string
        /// </summary>
        protected abstract string GetReportTitle();

        /// <summary>
        /// Provides the assessment title string
        /// </summary>
        protected abstract string GetAssessmentTitle();

        /// <summary>
        /// Prints a customized report with attached style to memory stream
        /// </summary>
        /// <param name="theme"></param>
        /// <param name="reportStyle"></param>
        /// <param name="ms"></param>
        public void PrintReport(ReportTheme theme, IReportStyle reportStyle, MemoryStream ms)
        {
            var origCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                string reportCultureString = GetReportCulture().FirstOrDefault(c => !string.IsNullOrEmpty(c)) ?? "en-US"; // sanity guard

                Thread.CurrentThread.CurrentCulture = new CultureInfo(reportCultureString);

                // Start Initializing
                var doc = GetDoc(reportStyle);
                SetTitles(doc, reportStyle);
                SetHeadersFooters(doc, theme, reportStyle);
                reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Retrieve and initialize sections
                var sections = GetSections();
                ComputeSectionInfo(sections);

                // Render TOC and sections
                PrintToC(doc, sections);
                PrintSections(doc, sections);
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(ms);
            }
            catch(Exception e)
            {
                ReportLogger.Log(e);
            }

            Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Returns a Word doc object based on the report style requirements
        /// </summary>
        /// <param name="reportStyle"></param>
        /// <returns></returns>
        protected virtual WordDocument GetDoc(IReportStyle reportStyle)
        {
            WordDocument toReturn = new WordDocument();
            Section s = new Section();
            s.PageMargins = OfficeWordAPIUtil.Margins;
            s.PageSize = GetPageSize(reportStyle);
            toReturn.Body.Section = s;
            toReturn.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            OfficeWordAPIUtil.CreateListStyle(toReturn);
            return toReturn;
        }

        /// <summary>
        /// Gets page size specified by report style
        /// </summary>
        /// <param name="reportStyle"></param>
        /// <returns></returns>
        protected virtual PageSize GetPageSize(IReportStyle reportStyle)
        {
            if (reportStyle.IsLandscape)
            {
                return reportStyle.GetLandscapePageSize();
            }
            else
            {
                return reportStyle.GetPortraitPageSize();
            }
        }

        /// <summary>
        /// Calls style function SetReportName to set the main titles of the report
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="reportStyle"></param>
        protected virtual void SetTitles(WordDocument doc, IReportStyle reportStyle)
        {
            var reportTitle = GetReportTitle();
            var assessmentTitle = GetAssessmentTitle();
            reportStyle.ReportName = new List<string> { assessmentTitle, reportTitle };
        }

        /// <summary>
        /// Calls style function SetHeadersAndFooters to generate headers and footers for the report
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="theme"></param>
        /// <param name="reportStyle"></param>
        protected virtual void SetHeadersFooters(WordDocument doc, ReportTheme theme, IReportStyle reportStyle)
        {
            var reportTitle = GetReportTitle();
            var assessmentTitle = GetAssessmentTitle();
            reportStyle.SetHeadersAndFootersReportModernization(doc, reportTitle, assessmentTitle.ToUpper(), reportStyle, theme, "");
        }

        /// <summary>
        /// Using sections and their contents, this creates a persistent numbering scheme to provide to the
        /// report rendering methods so sections can be numbered in a logical fashion
        /// </summary>
        /// <param name="sections"></param>
        protected virtual void ComputeSectionInfo(IEnumerable<ReportSectionBase> sections)
        {
            int i = 1;
            foreach(var section in sections)
            {
                section.Info.SectionNumber = new SectionNumber(i);
                section.Info.BookmarkId = SurveyResults.GetBookmarkId(section.Info.SectionNumber?.ToString() + "_" + section.Info.SectionName.Replace(" ", ""));

                int j = 1;
                foreach(var subsection in section.GetSubsections())
                {
                    subsection.Info.SectionNumber = new SectionNumber(i, j);
                    subsection.Info.BookmarkId = SurveyResults.GetBookmarkId(subsection.Info.SectionNumber?.ToString() + "_" + subsection.Info.SectionName.Replace(" ", ""));
                    j++;
                }
                i++;
            }
        }

        /// <summary>
        /// Prints a table of contents
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sections"></param>
        protected virtual void PrintToC(WordDocument doc, IEnumerable<ReportSectionBase> sections)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Asset Detail", "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                PrintModernToC(doc, sections);
            }
            else
            {
                PrintNonModernToC(doc, sections);
            }
        }

        /// <summary>
        /// Prints table of contents in a modern style
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sections"></param>
        protected virtual void PrintModernToC(WordDocument doc, IEnumerable<ReportSectionBase> sections)
        {
            foreach (var section in sections)
            {
                var subsections = section.GetSubsections().Select(sub => new KeyValuePair<string, string>(sub.Info.BookmarkId, sub.Info.SectionNumber?.ToString() + " " + sub.Info.SectionName)).ToList();
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(section.Info.BookmarkId, section.Info.SectionName, section.Info.SectionNumber.Primary, doc, subsections);
            }
        }

        /// <summary>
        /// Prints table of contents in a standard style
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sections"></param>
        protected virtual void PrintNonModernToC(WordDocument doc, IEnumerable<ReportSectionBase> sections)
        {
            foreach (var section in sections)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(section.Info.BookmarkId, section.Info.SectionName, section.Info.SectionNumber?.ToString() + " - ", doc);
                foreach(var subsection in section.GetSubsections())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(subsection.Info.BookmarkId, subsection.Info.SectionName, subsection.Info.SectionNumber?.ToString() + " - ", doc, 1);
                }
            }
        }

        /// <summary>
        /// renders all sections
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sections"></param>
        protected virtual void PrintSections(WordDocument doc, IEnumerable<ReportSectionBase> sections)
        {
            foreach(var section in sections)
            {
                PrintMainSectionTitle(doc, section.Info);
                section.RenderSectionBody(doc);
                PrintSubsections(doc, section);
            }
        }

        /// <summary>
        /// renders all subsections havint the parent section object
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="section"></param>
        protected virtual void PrintSubsections(WordDocument doc, ReportSectionBase section)
        {
            bool skipText = true;
            foreach(var subsection in section.GetSubsections())
            {
                if (!skipText)
                {
                    section.RenderBetweenSubsections(doc);
                }

                PrintSubsectionTitle(doc, subsection.Info);
                subsection.RenderSectionBody(doc);
                skipText = false;
            }
        }

        /// <summary>
        /// Prints the title page for a section
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sectionInfo"></param>
        protected virtual void PrintMainSectionTitle(WordDocument doc, SectionInfo sectionInfo)
        {
            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionInfo.SectionNumber?.ToString() + " - " + sectionInfo.SectionName);
            OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Prints the section for a subsection
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sectionInfo"></param>
        protected virtual void PrintSubsectionTitle(WordDocument doc, SectionInfo sectionInfo)
        {
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH2Real(doc, sectionInfo.SectionNumber?.ToString() + " - " + sectionInfo.SectionName);
            OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }
    }
}
