/*
 * Builds a Word quarterly business review report that compares an older and a newer network
 * assessment, then writes it to a stream or returns it as bytes.
 * GenerateQuarterlyBusinessReviewReportDocumentBytes wraps
 * GenerateQuarterlyBusinessReviewReportDocument. That method sets the page layout, styles, headers
 * and cover, then calls TableOfContents and MainSection in that order. Both walk the same optional
 * template sections and number them with the counters shared in NetworkQBRReportVariables, so
 * contents entries and body headings get matching numbers and bookmark names. MainSection hands
 * each section to a private builder that adds headings, tables, charts and numbered lists to the
 * document body.
 */
using Independentsoft.Office.Interfaces;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Qbr.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Stateless apart from the static alternateRowColor field. All per-report numbering state
    /// travels in a NetworkQBRReportVariables instance passed to every builder, so two reports
    /// never share section counters.
    /// </summary>
    public class NetworkQuarterlyBusinessReviewReport2
    {
        #region Public Methods
        /// <summary>
        /// Convenience entry point that renders the whole report into memory and hands back the
        /// finished .docx bytes. The optional custom template defaults to null and is stored in the
        /// variables object that every section builder consults.
        /// </summary>
        public static byte[] GenerateQuarterlyBusinessReviewReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // MemoryStream.ToArray copies every byte written so far, whatever the stream position
            // is, so no rewind is needed after Save.
            var stream = new MemoryStream();
            // A fresh variables object per call starts all three section counters at 1 and carries
            // the style and the optional template.
            NetworkQBRReportVariables networkQBRReportVariables = new NetworkQBRReportVariables(reportStyle, passedCustomReportTemplate);
            GenerateQuarterlyBusinessReviewReportDocument(theme, reportStyle, stream, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, survey, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet, networkQBRReportVariables);
            return stream.ToArray();
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring lookup in this class,
        /// together with an "S" key and the English text.
        /// </summary>
        public const string category = "QuarterlyBusinessReviewReport";
        /// <summary>
        /// Sets up a portrait document with modern styles, a header and footer, and a cover table.
        /// It then writes the table of contents and the body sections, trims the trailing page
        /// breaks and saves to outStream. The thread culture is switched to en-US while the
        /// document is built and restored after the save.
        /// </summary>
        public static void GenerateQuarterlyBusinessReviewReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, NetworkQBRReportVariables classVariables)
        {
            // Captures the caller's culture so it can be put back once the document has been
            // saved.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Both the passed style and the style object held by newData receive the same
            // SetRunDateAd(newData, false) call before any header, cover or date text is produced.
            reportStyle.SetRunDateAd(newData, false);
            newData.reportStyle.SetRunDateAd(newData, false);
            classVariables._reportStyle = reportStyle;
            // Being static, this value is shared by every report generated in the process and is
            // overwritten at the start of each generation.
            alternateRowColor = classVariables._reportStyle.GetAlternateRowColor();
            try
            {
                // Number formatting below runs under en-US so decimal ToString output uses a
                // period. FormatDiff compares against literal strings such as "0.00%", which only
                // match with that separator.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // Portrait orientation agrees with the portrait page size assigned to the section
                // a few lines below. HeaderPadding is fixed at 81 for this report.
                classVariables._reportStyle.IsLandscape = false;
                classVariables._reportStyle.HeaderPadding = 81;

                OfficeWordAPIUtil reportUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument document = new WordDocument();
                // One section with the shared OfficeWordAPIUtil margins and the style's portrait
                // page size becomes the document's single body section.
                var margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = classVariables._reportStyle.GetPortraitPageSize();
                document.Body.Section = section;

                // Style definitions are installed before any paragraph is added, so the "Heading
                // 1/2/3" style names used by the builders resolve against them.
                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The list style is created before any body content, including the SWOT items that
                // AddListParagraph writes with numbering ID 1.
                OfficeWordAPIUtil.CreateListStyle(document);

                // Each header and cover string comes from GetCustomOrOriginalSectionText. It
                // receives the template section id and the localized default, so a template can
                // replace the built-in wording.
                string customHeaderTitleOrOriginal = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Quarterly Business Review"));
                string customHeaderTextOrOriginal = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                // Headers and footers get the title and assessment text resolved just above, plus
                // the style and theme.
                classVariables._reportStyle.SetHeadersAndFootersReportModernization(document, customHeaderTitleOrOriginal, customHeaderTextOrOriginal, reportStyle, theme);
                string customCoverPageTitleOrOriginal = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Quarterly Business Review"));
                string customCoverPageAssessmentTextOrOriginal = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));
                // AddCoverTable reads ReportName, so it must be filled first. The assessment text
                // goes first and the title second.
                classVariables._reportStyle.ReportName = new List<string>() { customCoverPageAssessmentTextOrOriginal, customCoverPageTitleOrOriginal };
                classVariables._reportStyle.AddCoverTable(document);

                // The cover gets a page of its own before the contents page starts.
                OfficeWordAPIUtil.AddPageBreak(document);

                // TableOfContents advances the shared counters while listing sections. MainSection
                // resets them to 1 before writing the body, so both number sections the same way.
                TableOfContents(document, classVariables);

                MainSection(ref document, ref classVariables, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, survey, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);

                // Removes page breaks or newlines left at the end of the body before saving. This
                // works with MainSection, which already skips the break after the last included
                // section.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);
                document.Save(outStream);
            }
            catch (Exception e)
            {
                // Writes the full exception text to the console and rethrows it, so the caller
                // still receives the failure.
                Console.WriteLine(e.ToString());
                throw e;
            }

            // Puts back the culture captured on entry once the document has been saved.
            Thread.CurrentThread.CurrentCulture = culture;
        }
        /// <summary>
        /// Writes the five top-level body sections in a fixed order: Introduction, Previous Quarter
        /// Performance Review, Issues Review, SWOT Analysis, Action Plan. Each is written only when
        /// the template includes it. sectionCount advances only for emitted sections, so numbering
        /// stays gap-free. For example, with Introduction excluded, Previous Quarter Performance
        /// Review is headed 1.
        /// </summary>
        public static void MainSection(ref WordDocument doc, ref NetworkQBRReportVariables classVariables, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // Each section's id is compared with this value, and only sections whose id differs
            // get a trailing page break. For example, if the value is "SWOT Analysis", every
            // included section before it ends with a break and SWOT does not.
            string lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);
            //section numbering/counting
            classVariables.sectionCount = 1;
            // Counters are reset because TableOfContents has just advanced them while listing the
            // same sections.
            classVariables.sectionSubcount = 1;
            classVariables.sectionTertiaryCount = 1;

            //section 1
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Introduction"))
            {
                // A custom title from the template replaces the heading text. The bookmark below
                // keeps using the localized S5 string.
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Introduction", IL8NHelper._getstring(category, "S5", "Introduction"));

                string defaultSectionIntroTextInEnglish = "";
                string sectionIntroText = "";

                // The bookmark name is the localized S5 text, the same value TableOfContents
                // passes to its hyperlink. The two must keep the same key, or the contents link
                // loses its target.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Introduction"), doc, null, null);
                // The heading is prefixed with the section number from NumDots, e.g. "1 " under
                // modernization.
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(false, classVariables.sectionCount) + sectionTitle, "Heading 1");

                OfficeApiUtil.AddEmptyParagraph(doc);
                // The English paragraph is the default passed to the template lookup. A template
                // entry for "Introduction" replaces it.
                defaultSectionIntroTextInEnglish = IL8NHelper._getstring(category, "S14", "Understanding business requirements and aligning them with the correct Information Technology plans is critical to getting the best return on your investment. This is true whether the objective is to enhance productivity, meet regulatory compliance or just to maintain current systems and achieve lower cost of ownership.");
                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Introduction", defaultSectionIntroTextInEnglish);
                OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Paragraphs two to five are independent template switches. Each adds its text and
                // a spacer line, except the last, which adds no trailing spacer.
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P2"))
                {
                    defaultSectionIntroTextInEnglish = IL8NHelper._getstring(category, "S15", "We do not believe technology should drive your decisions. Rather, our approach to IT initiatives for your business is to focus on aligning business needs with IT. We believe the business need once identified, will drive the IT process. Through our consultative approach, IT goals and initiatives become apparent and form the basis for your IT road map.");
                    sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P2", defaultSectionIntroTextInEnglish);
                    OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P3"))
                {
                    defaultSectionIntroTextInEnglish = IL8NHelper._getstring(category, "S16", "With our combined technology and business focus, we will help you identify the right technology solutions that can deliver high value while controlling costs. We also want to ensure that we are meeting our commitments to your organization and scheduling future services to conform to agreed objectives.");
                    sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P3", defaultSectionIntroTextInEnglish);
                    OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P4"))
                {
                    defaultSectionIntroTextInEnglish = IL8NHelper._getstring(category, "S17", "On a quarterly basis your plan is reviewed and updated, as necessary, to address new business situations.  We also provide an analysis of current system health and go over the status of any open projects. Your staff and our team examine IT items in detail, one by one. Projects timelines and budgets are discussed; audit and compliance issues are addressed as well as service level items. Follow up action items are then defined and delegated.");
                    sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P4", defaultSectionIntroTextInEnglish);
                    OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P5"))
                {
                    defaultSectionIntroTextInEnglish = IL8NHelper._getstring(category, "S18", "The Quarterly Business Review helps make sure that your IT business objectives are managed more effectively and expectations properly set.");
                    sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P5", defaultSectionIntroTextInEnglish);
                    OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText);
                }

                // The counter advances only inside the included branch, so later sections keep
                // consecutive numbers.
                classVariables.sectionCount++;

                // No page break after the final included section, per the comparison with
                // lastIncludedSectionId.
                if (!lastIncludedSectionId.Equals("Introduction"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }

            //section 2
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Previous Quarter Performance Review"))
            {
                // Subsection numbering restarts at 1. Key Metrics and Documentation of Changes
                // read and advance this counter in turn.
                classVariables.sectionSubcount = 1;
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "PreviousQuarter"), doc, null, null);
                // The bookmark is added before the builder writes its Heading 1. The name matches
                // the S6 key used by the contents hyperlink.
                AddPreviousQuarterPerformanceReview(doc, oldData, newData, classVariables._reportStyle, savedServices, classVariables);
                classVariables.sectionCount++;

                if (!lastIncludedSectionId.Equals("Previous Quarter Performance Review"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }

            //section 3
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Issues Review"))
            {
                // No subcount reset is needed here because AddIssuesReview resets sectionSubcount
                // itself.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Issues"), doc, null, null);
                AddIssuesReview(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, classVariables._reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet, classVariables);
                classVariables.sectionCount++;

                if (!lastIncludedSectionId.Equals("Issues Review"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }

            //section 4
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "SWOT Analysis"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "Swot"), doc, null, null);
                // AddSwot resets sectionSubcount before numbering its four subsections.
                AddSwot(doc, survey, classVariables);
                classVariables.sectionCount++;

                if (!lastIncludedSectionId.Equals("SWOT Analysis"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }

            //section 5
            // Action Plan
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Action Plan"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "ActionPlan"), doc, null, null);
                // The Action Plan heading takes the current sectionCount, which reflects how many
                // earlier sections were emitted.
                AddActionPlan(doc, classVariables);
                classVariables.sectionCount++;

                if (!lastIncludedSectionId.Equals("Action Plan"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        //Table of Contents
        public static void TableOfContents(WordDocument doc, NetworkQBRReportVariables classVariables)
        {
            // Counters start at 1 so contents numbers match the body numbers MainSection will
            // produce after its own reset.
            classVariables.sectionCount = 1;
            classVariables.sectionSubcount = 1;
            classVariables.sectionTertiaryCount = 1;

            //Table of Contents Title
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

            // A spacer line separates the contents title from the entries.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The modernized path builds one hyperlink per top-level section with its subsections
            // attached as a list. The other path emits separate hyperlinks per entry via
            // TableOfContentsNonmodernized.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                //Introduction
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Introduction"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Introduction", IL8NHelper._getstring(category, "S5", "Introduction"));
                    // The link target is the localized S5 string, matching the bookmark
                    // MainSection adds. The visible text is the possibly customized title, and the
                    // number is passed as an int.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Introduction"), sectionTitle, classVariables.sectionCount, doc);
                    classVariables.sectionCount++;
                }

                //Previous Quarter Performance Review
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Previous Quarter Performance Review"))
                {
                    // Collects bookmark name and label pairs for the subsections. The keys
                    // ("KeyMetrics", "DocChanges", "Computers", …) must equal the AddBookmark
                    // names used in the body builders.
                    List<KeyValuePair<string, string>> subsectionInformationList = new List<KeyValuePair<string, string>>();
                    string sectionTitle;
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Key Metrics"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Key Metrics", IL8NHelper._getstring(category, "S20", "Key Metrics"));
                        // With sectionCount 2 and subcount 1 this yields "2.1 Key Metrics".
                        // NumDots(false, …) in modern mode ends with a single space.
                        subsectionInformationList.Add(new KeyValuePair<string, string>("KeyMetrics", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Documentation of Changes"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Documentation of Changes", IL8NHelper._getstring(category, "S49", "Documentation of Changes"));
                        // Documentation of Changes takes the current subcount but does not advance
                        // it yet. Its sub-subsections below share the same second-level number.
                        subsectionInformationList.Add(new KeyValuePair<string, string>("DocChanges", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Computers"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Computers", IL8NHelper._getstring(category, "S50", "Computers"));
                            // Sub-subsections use three-level numbers. For example, with Key
                            // Metrics included, Computers becomes "2.2.1 Computers" and the next
                            // included item "2.2.2 …".
                            subsectionInformationList.Add(new KeyValuePair<string, string>("Computers", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Printers"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S55", "Printers"));
                            subsectionInformationList.Add(new KeyValuePair<string, string>("Printers", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Users and Access"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Users and Access", IL8NHelper._getstring(category, "S62", "Users and Access"));
                            subsectionInformationList.Add(new KeyValuePair<string, string>("UsersNAccess", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Storage"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Storage", IL8NHelper._getstring(category, "S68", "Storage"));
                            subsectionInformationList.Add(new KeyValuePair<string, string>("Storage", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "At Risk Drives"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "At Risk Drives", IL8NHelper._getstring(category, "S71", "At Risk Drives"));
                            subsectionInformationList.Add(new KeyValuePair<string, string>("RDrives", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "External Speed Analysis"))
                        {
                            sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "External Speed Analysis", IL8NHelper._getstring(category, "S72", "External Speed Analysis"));
                            subsectionInformationList.Add(new KeyValuePair<string, string>("ESpeed", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount) + sectionTitle));
                            classVariables.sectionTertiaryCount++;
                        }
                        // The subsection counter advances only after all nested entries have been
                        // numbered.
                        classVariables.sectionSubcount++;
                    }

                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Previous Quarter Performance Review", IL8NHelper._getstring(category, "S7", "Previous Quarter Performance Review"));
                    // The whole Previous Quarter entry, with its collected subsections, becomes
                    // one contents block linked to the S6 bookmark.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S6", "PreviousQuarter"), sectionTitle, classVariables.sectionCount, doc, subsectionInformationList);

                    // The next section starts its own subsections and sub-subsections from 1.
                    classVariables.sectionCount++;
                    classVariables.sectionSubcount = 1;
                    classVariables.sectionTertiaryCount = 1;
                }

                //Issues Review
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Issues Review"))
                {
                    List<KeyValuePair<string, string>> subsectionInformationList = new List<KeyValuePair<string, string>>();
                    // Subsection numbering for Issues Review restarts at 1, so Addressed Issues is
                    // "n.1" and Current Issues follows.
                    classVariables.sectionSubcount = 1;
                    string sectionTitle;
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Addressed Issues"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Addressed Issues", IL8NHelper._getstring(category, "S81", "Addressed Issues"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("AIssues", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Current Issues"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Current Issues", IL8NHelper._getstring(category, "S82", "Current Issues"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("CIssues", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Issues Review", IL8NHelper._getstring(category, "S9", "Issues Review"));
                    // The link goes to the S8 bookmark that MainSection adds before
                    // AddIssuesReview writes its heading.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S8", "Issues"), sectionTitle, classVariables.sectionCount, doc, subsectionInformationList);

                    classVariables.sectionCount++;
                    classVariables.sectionSubcount = 1;
                }

                //SWOT Analysis
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "SWOT Analysis"))
                {
                    // SWOT subsections are numbered in Strengths, Weaknesses, Opportunities,
                    // Threats order, and only included ones take a number, matching AddSwot.
                    List<KeyValuePair<string, string>> subsectionInformationList = new List<KeyValuePair<string, string>>();
                    string sectionTitle;
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Strengths"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Strengths", IL8NHelper._getstring(category, "S84", "Strengths"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("Strengths", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Weaknesses"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Weaknesses", IL8NHelper._getstring(category, "S87", "Weaknesses"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("Weaknesses", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Opportunities"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Opportunities", IL8NHelper._getstring(category, "S90", "Opportunities"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("Opportunities", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Threats"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Threats", IL8NHelper._getstring(category, "S93", "Threats"));
                        subsectionInformationList.Add(new KeyValuePair<string, string>("Threats", NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle));
                        classVariables.sectionSubcount++;
                    }
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "SWOT Analysis", IL8NHelper._getstring(category, "S11", "SWOT Analysis"));
                    // The SWOT entry and its subsection list link to the S10 bookmark.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S10", "Swot"), sectionTitle, classVariables.sectionCount, doc, subsectionInformationList);

                    classVariables.sectionCount++;
                    classVariables.sectionSubcount = 1;
                }

                //Action Plan
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Action Plan"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Action Plan", IL8NHelper._getstring(category, "S13", "Action Plan"));

                    // Action Plan has no subsections, so no list is passed.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S12", "ActionPlan"), sectionTitle, classVariables.sectionCount, doc);

                    classVariables.sectionCount++;
                }
            }

            else
            {
                // The non-modern contents listing reuses the counters just reset to 1.
                TableOfContentsNonmodernized(doc, classVariables);
            }

            // The contents always end with a page break, so the first body section starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        /// <summary>
        /// Writes one hyperlink per entry, giving the number text separately from the title. Entry
        /// numbering advances the shared counters in the same order and under the same inclusion
        /// rules as the body.
        /// </summary>
        public static void TableOfContentsNonmodernized(WordDocument doc, NetworkQBRReportVariables classVariables)
        {
            //Introduction
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Introduction"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Introduction", IL8NHelper._getstring(category, "S5", "Introduction"));
                // In this mode NumDots always ends in " - ", e.g. "1 - ", and that string is
                // passed as the number text.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Introduction"), sectionTitle, NumDots(false, classVariables.sectionCount), doc);
                classVariables.sectionCount++;
            }

            //Previous Quarter Performance Review
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Previous Quarter Performance Review"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Previous Quarter Performance Review", IL8NHelper._getstring(category, "S7", "Previous Quarter Performance Review"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "PreviousQuarter"), sectionTitle, NumDots(false, classVariables.sectionCount), doc);

                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Key Metrics"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Key Metrics", IL8NHelper._getstring(category, "S20", "Key Metrics"));
                    // Subsection links pass a trailing 1 and sub-subsection links a trailing 2,
                    // matching the depth of the entry.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("KeyMetrics", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Documentation of Changes"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Documentation of Changes", IL8NHelper._getstring(category, "S49", "Documentation of Changes"));
                    // Documentation of Changes keeps the current subcount for its own entry and
                    // its nested entries, then advances it after them.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DocChanges", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Computers"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Computers", IL8NHelper._getstring(category, "S50", "Computers"));
                        // Computers takes the third-level number, e.g. "2.2.1 - " when Key Metrics
                        // was included.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Computers", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Printers"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S55", "Printers"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Printers", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Users and Access"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Users and Access", IL8NHelper._getstring(category, "S62", "Users and Access"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("UsersNAccess", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Storage"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Storage", IL8NHelper._getstring(category, "S68", "Storage"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Storage", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "At Risk Drives"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "At Risk Drives", IL8NHelper._getstring(category, "S71", "At Risk Drives"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("RDrives", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "External Speed Analysis"))
                    {
                        sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "External Speed Analysis", IL8NHelper._getstring(category, "S72", "External Speed Analysis"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("ESpeed", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount, classVariables.sectionTertiaryCount), doc, 2);
                        classVariables.sectionTertiaryCount++;
                    }
                    // The subsection counter advances once all nested Documentation of Changes
                    // entries are written.
                    classVariables.sectionSubcount++;
                }
                // The next top-level section gets the next number only when Previous Quarter was
                // emitted.
                classVariables.sectionCount++;
            }

            //Issues Review
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Issues Review"))
            {
                // Both lower counters are reset at the start of this section, so its subsections
                // count from 1.
                classVariables.sectionSubcount = 1;
                classVariables.sectionTertiaryCount = 1;
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Issues Review", IL8NHelper._getstring(category, "S9", "Issues Review"));
                // The top-level entry number is the current sectionCount formatted by NumDots.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Issues"), sectionTitle, NumDots(false, classVariables.sectionCount), doc);

                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Addressed Issues"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Addressed Issues", IL8NHelper._getstring(category, "S81", "Addressed Issues"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("AIssues", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Current Issues"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Current Issues", IL8NHelper._getstring(category, "S82", "Current Issues"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("CIssues", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }

                classVariables.sectionCount++;
            }

            //SWOT Analysis
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "SWOT Analysis"))
            {
                // The counters restart for the SWOT entries, as in AddSwot.
                classVariables.sectionSubcount = 1;
                classVariables.sectionTertiaryCount = 1;
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "SWOT Analysis", IL8NHelper._getstring(category, "S11", "SWOT Analysis"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "Swot"), sectionTitle, NumDots(false, classVariables.sectionCount), doc);

                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Strengths"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Strengths", IL8NHelper._getstring(category, "S84", "Strengths"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Strengths", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Weaknesses"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Weaknesses", IL8NHelper._getstring(category, "S87", "Weaknesses"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Weaknesses", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Opportunities"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Opportunities", IL8NHelper._getstring(category, "S90", "Opportunities"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Opportunities", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Threats"))
                {
                    sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Threats", IL8NHelper._getstring(category, "S93", "Threats"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Threats", sectionTitle, NumDots(false, classVariables.sectionCount, classVariables.sectionSubcount), doc, 1);
                    classVariables.sectionSubcount++;
                }

                classVariables.sectionCount++;
            }

            //Action Plan
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Action Plan"))
            {
                // The Action Plan entry number uses sectionCount after all earlier included
                // sections have advanced it.
                classVariables.sectionSubcount = 1;
                classVariables.sectionTertiaryCount = 1;
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Action Plan", IL8NHelper._getstring(category, "S13", "Action Plan"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "ActionPlan"), sectionTitle, NumDots(false, classVariables.sectionCount), doc);
                classVariables.sectionSubcount++;
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Colour string for alternate table rows. It is replaced by the style's value on every
        /// generation.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";

        /// <summary>
        /// Turns a difference string into Trend column text. Null stays null, the listed zero forms
        /// become the localized "no change", and text not starting with '-' gets a leading '+'. For
        /// example, "3" gives "+3", "-1.25%" stays unchanged and "0.00%" gives the no-change
        /// phrase.
        /// </summary>
        public static string FormatDiff(string diff)
        {
            if (diff == null) return null;
            // Only these four exact spellings count as zero. Integer differences arrive as plain
            // "0", and percentage rows arrive as the decimal's text plus "%".
            if (diff == "0" || diff == "0.00" || diff == "0%" || diff == "0.00%")
            {
                return IL8NHelper._getstring(category, "S19", "no change");
            }
            // Positive values, and anything else not starting with '-', get a '+' so
            // TrendCellColor can colour them green.
            if (!diff.StartsWith("-"))
            {
                diff = "+" + diff;
            }
            return diff;
        }
        /// <summary>
        /// Writes the Key Metrics subsection. It adds the numbered heading, bookmark and optional
        /// intro, then a four-column table comparing current and previous values with a coloured
        /// trend column. It covers active and total computers and users, plus antivirus, backup and
        /// patch coverage percentages.
        /// </summary>
        private static void AddPreviousQuarterKeyMetricsAchieved(WordDocument doc, AssessmentData oldData, AssessmentData newData, IReportStyle reportStyle, string[] savedServices, NetworkQBRReportVariables classVariables)
        {
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Key Metrics", IL8NHelper._getstring(category, "S20", "Key Metrics"));
            // The heading uses the current subsection number, e.g. "2.1 - Key Metrics", and the
            // counter advances a few lines below.
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");

            // The "KeyMetrics" bookmark is the link target of the matching contents entry.
            OfficeWordAPIUtil.AddBookmark("KeyMetrics", doc, null, null);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The default intro text is empty, so nothing is written unless the template supplies
            // text.
            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Key Metrics", "");
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

            // Advanced here so Documentation of Changes, written next by
            // AddPreviousQuarterPerformanceReview, receives the following subsection number.
            classVariables.sectionSubcount++;

            // The table is created with the same pair of 10s that the header-row calls below pass.
            Table summaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

            // Relative column widths: the label column is widest and the three value columns are
            // equal.
            int[] tableWidths = new int[] { 30, 23, 23, 23 };
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Current"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Previous"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Trend"), HorizontalAlignmentType.Center, true, false, false),
            };

            // The first header row holds the column captions: blank, Current, Previous, Trend.
            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", summaryTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, 10, 10, false);

            //Add a secondary header row with the run dates under the date headers
            columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(newData.runDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(oldData.runDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false)
            };
            // A second header row puts the run dates under their captions, formatted with the
            // style's DateFormat. The new date sits under Current and the old one under Previous.
            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", summaryTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, 10, 10, false);

            // Add the rows of data
            var newSummary = newData.GetSummaryInformation();
            // Both summaries are read once and used for every count row below.
            var oldSummary = oldData.GetSummaryInformation();

            // Active computers and users are the last-30-days login counts from each summary.
            // Totals come from computersTotal and from enabled plus disabled users.
            var newActiveComputers = newSummary.computersLoginWithinLast30Days;
            var oldActiveComputers = oldSummary.computersLoginWithinLast30Days;

            var newActiveUsers = newSummary.usersEnabledLoginWithinLast30Days;
            var oldActiveUsers = oldSummary.usersEnabledLoginWithinLast30Days;

            // Antivirus coverage depends on the saved services list, while backup and patch
            // coverage take no argument.
            decimal newAntivirus = newData.GetAntiVirusCoveragePercentage(savedServices);
            decimal oldAntivirus = oldData.GetAntiVirusCoveragePercentage(savedServices);

            decimal newBackup = newData.GetBackupCoveragePercentage();
            decimal oldBackup = oldData.GetBackupCoveragePercentage();

            decimal newPatch = newData.GetPatchCoveragePercentage();
            decimal oldPatch = oldData.GetPatchCoveragePercentage();


            // For example, 42 active now and 40 before gives "2", which becomes "+2" and is
            // coloured green. Equal counts give "0", which becomes the no-change text.
            string activeComputersDiff = FormatDiff((newActiveComputers - oldActiveComputers).ToString());
            string totalComputersDiff = FormatDiff((newSummary.computersTotal - oldSummary.computersTotal).ToString());

            string activeUsersDiff = FormatDiff((newActiveUsers - oldActiveUsers).ToString());
            // All Users counts enabled plus disabled accounts in each snapshot, and the trend is
            // their difference.
            string totalUsersDiff = FormatDiff(((newSummary.usersEnabled + newSummary.usersDisabled) - (oldSummary.usersEnabled + oldSummary.usersDisabled)).ToString());

            // The "0.00" format always shows two decimals, e.g. 87.5 becomes "87.50%".
            string newAntivirusPercent = newAntivirus.ToString("0.00") + "%";
            string oldAntivirusPercent = oldAntivirus.ToString("0.00") + "%";
            string newBackupPercent = newBackup.ToString("0.00") + "%";
            string oldBackupPercent = oldBackup.ToString("0.00") + "%";
            string newPatchPercent = newPatch.ToString("0.00") + "%";
            string oldPatchPercent = oldPatch.ToString("0.00") + "%";

            // The difference uses the decimal's own ToString, so its decimals follow the
            // subtraction. For example, 92.50 and 95.00 give "-2.50%", which stays as is and turns
            // red.
            string antivirusDiff = FormatDiff((newAntivirus - oldAntivirus).ToString() + "%");
            string backupDiff = FormatDiff((newBackup - oldBackup).ToString() + "%");
            string patchDiff = FormatDiff((newPatch - oldPatch).ToString() + "%");

            //Computer Category header
            Row computerCategoryRow = new Row();
            // Category rows carry only a bold label. The other three cells hold empty paragraphs
            // so every row has the four cells the header defines.
            Cell computerCategoryCell = new Cell();
            Cell computerCategoryCell2 = new Cell();
            Cell computerCategoryCell3 = new Cell();
            Cell computerCategoryCell4 = new Cell();
            computerCategoryCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Total Computers"), HorizontalAlignmentType.Left, true, false, false));
            computerCategoryCell2.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            computerCategoryCell3.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            computerCategoryCell4.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            computerCategoryRow.Add(computerCategoryCell);
            computerCategoryRow.Add(computerCategoryCell2);
            computerCategoryRow.Add(computerCategoryCell3);
            computerCategoryRow.Add(computerCategoryCell4);

            // Rows go through AddRowToTableReportModernization with the same table type, so
            // styling stays consistent with the header rows.
            ReportModernUtil.AddRowToTableReportModernization(summaryTable, computerCategoryRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Current/Previous/Trend Comparison
            Row activeComputersRow = new Row();
            Cell activeComputersCell = new Cell();
            Cell activeComputersCell2 = new Cell();
            Cell activeComputersCell3 = new Cell();
            Cell activeComputersCell4 = new Cell();
            // A leading tab indents the detail label under its category row.
            activeComputersCell.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S99", "Active Computers"), HorizontalAlignmentType.Left, true, false, false));
            activeComputersCell2.Add(OfficeWordAPIUtil.CreateParagraph(newActiveComputers.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            activeComputersCell3.Add(OfficeWordAPIUtil.CreateParagraph(oldActiveComputers.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            activeComputersCell4.Add(OfficeWordAPIUtil.CreateParagraph(activeComputersDiff, HorizontalAlignmentType.Center, false, false, false));
            activeComputersRow.Add(activeComputersCell);
            activeComputersRow.Add(activeComputersCell2);
            activeComputersRow.Add(activeComputersCell3);
            activeComputersRow.Add(activeComputersCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, activeComputersRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Colour is set after the row joins the table, based on the sign character in the diff
            // text.
            TrendCellColor(activeComputersCell4, activeComputersDiff);

            Row ComputersRow = new Row();
            Cell AllComputersCell = new Cell();
            Cell AllComputersCell2 = new Cell();
            Cell AllComputersCell3 = new Cell();
            Cell AllComputersCell4 = new Cell();
            AllComputersCell.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S100", "All Computers"), HorizontalAlignmentType.Left, true, false, false));
            // Total computers come straight from computersTotal for each snapshot.
            AllComputersCell2.Add(OfficeWordAPIUtil.CreateParagraph(newSummary.computersTotal.ToString(), HorizontalAlignmentType.Center, false, false, false));
            AllComputersCell3.Add(OfficeWordAPIUtil.CreateParagraph(oldSummary.computersTotal.ToString(), HorizontalAlignmentType.Center, false, false, false));
            AllComputersCell4.Add(OfficeWordAPIUtil.CreateParagraph(totalComputersDiff, HorizontalAlignmentType.Center, false, false, false));
            ComputersRow.Add(AllComputersCell);
            ComputersRow.Add(AllComputersCell2);
            ComputersRow.Add(AllComputersCell3);
            ComputersRow.Add(AllComputersCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, ComputersRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(AllComputersCell4, totalComputersDiff);

            //User Category header
            Row userCategoryRow = new Row();
            // The user category row follows the same four-cell pattern as the computer category
            // row.
            Cell usersCategoryCell = new Cell();
            Cell usersCategoryCell2 = new Cell();
            Cell usersCategoryCell3 = new Cell();
            Cell usersCategoryCell4 = new Cell();
            usersCategoryCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Total Users"), HorizontalAlignmentType.Left, true, false, false));
            usersCategoryCell2.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            usersCategoryCell3.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            usersCategoryCell4.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            userCategoryRow.Add(usersCategoryCell);
            userCategoryRow.Add(usersCategoryCell2);
            userCategoryRow.Add(usersCategoryCell3);
            userCategoryRow.Add(usersCategoryCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, userCategoryRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            //Current/Previous/Trend Comparison
            Row UsersRow = new Row();
            Cell usersCell = new Cell();
            Cell usersCell2 = new Cell();
            Cell usersCell3 = new Cell();
            Cell usersCell4 = new Cell();
            usersCell.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S101", "Active Users"), HorizontalAlignmentType.Left, true, false, false));
            usersCell2.Add(OfficeWordAPIUtil.CreateParagraph(newActiveUsers.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            usersCell3.Add(OfficeWordAPIUtil.CreateParagraph(oldActiveUsers.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            usersCell4.Add(OfficeWordAPIUtil.CreateParagraph(activeUsersDiff, HorizontalAlignmentType.Center, false, false, false));
            UsersRow.Add(usersCell);
            UsersRow.Add(usersCell2);
            UsersRow.Add(usersCell3);
            UsersRow.Add(usersCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, UsersRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(usersCell4, activeUsersDiff);

            Row allUsersRow = new Row();
            Cell allUsersCell = new Cell();
            Cell allUsersCell2 = new Cell();
            Cell allUsersCell3 = new Cell();
            Cell allUsersCell4 = new Cell();
            allUsersCell.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S102", "All Users"), HorizontalAlignmentType.Left, true, false, false));
            // All Users values are computed the same way as totalUsersDiff, so the displayed
            // counts and the trend agree.
            allUsersCell2.Add(OfficeWordAPIUtil.CreateParagraph((newSummary.usersEnabled + newSummary.usersDisabled).ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            allUsersCell3.Add(OfficeWordAPIUtil.CreateParagraph((oldSummary.usersEnabled + oldSummary.usersDisabled).ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            allUsersCell4.Add(OfficeWordAPIUtil.CreateParagraph(totalUsersDiff, HorizontalAlignmentType.Center, false, false, false));
            allUsersRow.Add(allUsersCell);
            allUsersRow.Add(allUsersCell2);
            allUsersRow.Add(allUsersCell3);
            allUsersRow.Add(allUsersCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, allUsersRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(allUsersCell4, totalUsersDiff);

            //Risks Category header
            Row RisksCategoryRow2 = new Row();
            // Coverage rows have no separate category row. The bold label row itself carries the
            // current, previous and trend values.
            Cell RisksCategoryCell = new Cell();
            Cell RisksCategoryCell2 = new Cell();
            Cell RisksCategoryCell3 = new Cell();
            Cell RisksCategoryCell4 = new Cell();
            RisksCategoryCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Total Active Anti-Virus Coverage"), HorizontalAlignmentType.Left, true, false, false));
            RisksCategoryCell2.Add(OfficeWordAPIUtil.CreateParagraph(newAntivirusPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell3.Add(OfficeWordAPIUtil.CreateParagraph(oldAntivirusPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell4.Add(OfficeWordAPIUtil.CreateParagraph(antivirusDiff, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryRow2.Add(RisksCategoryCell);
            RisksCategoryRow2.Add(RisksCategoryCell2);
            RisksCategoryRow2.Add(RisksCategoryCell3);
            RisksCategoryRow2.Add(RisksCategoryCell4);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, RisksCategoryRow2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(RisksCategoryCell4, antivirusDiff);

            Row RisksCategoryRow = new Row();
            Cell RisksCategoryCell5 = new Cell();
            Cell RisksCategoryCell6 = new Cell();
            Cell RisksCategoryCell7 = new Cell();
            Cell RisksCategoryCell8 = new Cell();
            RisksCategoryCell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Backup Coverage"), HorizontalAlignmentType.Left, true, false, false));
            RisksCategoryCell6.Add(OfficeWordAPIUtil.CreateParagraph(newBackupPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell7.Add(OfficeWordAPIUtil.CreateParagraph(oldBackupPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell8.Add(OfficeWordAPIUtil.CreateParagraph(backupDiff, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryRow.Add(RisksCategoryCell5);
            RisksCategoryRow.Add(RisksCategoryCell6);
            RisksCategoryRow.Add(RisksCategoryCell7);
            RisksCategoryRow.Add(RisksCategoryCell8);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, RisksCategoryRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(RisksCategoryCell8, backupDiff);

            Row RisksCategoryRow3 = new Row();
            Cell RisksCategoryCell9 = new Cell();
            Cell RisksCategoryCell10 = new Cell();
            Cell RisksCategoryCell11 = new Cell();
            Cell RisksCategoryCell12 = new Cell();
            RisksCategoryCell9.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Patch Coverage"), HorizontalAlignmentType.Left, true, false, false));
            RisksCategoryCell10.Add(OfficeWordAPIUtil.CreateParagraph(newPatchPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell11.Add(OfficeWordAPIUtil.CreateParagraph(oldPatchPercent, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryCell12.Add(OfficeWordAPIUtil.CreateParagraph(patchDiff, HorizontalAlignmentType.Center, false, false, false));
            RisksCategoryRow3.Add(RisksCategoryCell9);
            RisksCategoryRow3.Add(RisksCategoryCell10);
            RisksCategoryRow3.Add(RisksCategoryCell11);
            RisksCategoryRow3.Add(RisksCategoryCell12);

            ReportModernUtil.AddRowToTableReportModernization(summaryTable, RisksCategoryRow3, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            TrendCellColor(RisksCategoryCell12, patchDiff);

            // Text size is applied once all rows are present, before the table is added to the
            // body.
            OfficeWordAPIUtil.TableTextSize(summaryTable);
            doc.Body.Add(summaryTable);
        }
        /// <summary>
        /// Colours a trend cell by the sign in its text. Any '-' gives red; otherwise any '+' gives
        /// green. Text with neither sign, such as the English no-change phrase, keeps its default
        /// colour.
        /// </summary>
        public static void TrendCellColor(Cell cell, string text)
        {
            // The minus check runs first, so a value such as "-3" is red even though the '+'
            // branch is never reached.
            if (text.Contains("-"))
            {
                OfficeWordAPIUtil.SetCellTextColor(cell, "red");
            }
            else if (text.Contains("+"))
            {
                OfficeWordAPIUtil.SetCellTextColor(cell, "green");
            }
        }
        /// <summary>
        /// Writes a three-column table with one row per added computer labelled ADDED, then one per
        /// removed computer labelled REMOVED. Type shows the computer's osBestValue and Detail its
        /// Name. Empty lists leave only the header row.
        /// </summary>
        private static void AddChangedComputersTable(WordDocument doc, List<Computer> addedComputers, List<Computer> removedComputers)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Widths 25/25/50 give the Detail column half the table. The same widths are used by
            // the printer, user and at-risk drive tables.
            int[] tableWidths = new int[] { 25, 25, 50 };
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Action"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Type"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Detail"), HorizontalAlignmentType.Left, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            //Added Rows
            foreach (var computer in addedComputers)
            {
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "ADDED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(computer.osBestValue, HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false)
                };
                // Each row is built by CreateRowReportModernization from the three paragraphs and
                // the shared widths.
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            //Removed Rows
            foreach (var computer in removedComputers)
            {
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "REMOVED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(computer.osBestValue, HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Same layout and order as the computers table, but the Type column always shows the
        /// localized "Printer" and Detail shows the printer name.
        /// </summary>
        private static void AddChangedPrintersTable(WordDocument doc, List<NetworkAssessment.SQLite.Data.SqlPrinter> addedPrinters, List<NetworkAssessment.SQLite.Data.SqlPrinter> removedPrinters)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] tableWidths = new int[] { 25, 25, 50 };
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Action"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Type"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Detail"), HorizontalAlignmentType.Left, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            //Added Rows
            foreach (var printer in addedPrinters)
            {
                // ADDED rows come first, then REMOVED rows.
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "ADDED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Printer"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(printer.Name, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            //Removed Rows
            foreach (var printer in removedPrinters)
            {
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "REMOVED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Printer"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(printer.Name, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Writes user and access changes in a fixed row order: ADDED users, DISABLED users,
        /// MODIFIED security groups, DELETED users. The row order differs from the parameter order,
        /// since removedUsers is written last.
        /// </summary>
        private static void AddChangedUsersTable(WordDocument doc, List<User> addedUsers, List<User> removedUsers, List<Group> changedGroups, List<User> disabledUsers)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] tableWidths = new int[] { 25, 25, 50 };
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Action"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Type"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Detail"), HorizontalAlignmentType.Left, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            //Added Rows
            foreach (var user in addedUsers)
            {
                // Users are identified in the Detail column by DisplayName.
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "ADDED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "User"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            //Disabled Rows
            foreach (var user in disabledUsers)
            {
                // Disabled accounts are listed separately from deleted ones.
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "DISABLED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "User"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            //Security changed Rows
            foreach (var group in changedGroups)
            {
                // The group's current name starts the Detail text, and member changes are appended
                // to it in parentheses.
                string name = group.Name;
                // GetPreviousValue supplies the group's earlier state; its Members list is the
                // baseline for the membership comparison.
                var prevData = (Group)group.GetPreviousValue();
                StringBuilder addedBuilder = new StringBuilder();
                foreach (User user in group.Members)
                {
                    // Members present now but absent from the earlier list count as added;
                    // membership is tested with Members.Contains.
                    if (!prevData.Members.Contains(user))
                    { //user was added to group between assessments
                        addedBuilder.Append(user.DisplayName).Append(",");
                    }
                }
                if (addedBuilder.Length > 0)
                {
                    // Drops the trailing comma left by the loop, e.g. "Ann,Bob," becomes
                    // "Ann,Bob".
                    addedBuilder.Length -= 1;
                    // For example, a group "Admins" with current members Ann and Bob and previous
                    // members Bob and Carl becomes "Admins(Added: Ann)(Removed: Carl)". When
                    // neither list changed, the name stays alone.
                    name += "(" + IL8NHelper._getstring(category, "S37", "Added") + ": " + addedBuilder.ToString() + ")";
                }
                StringBuilder removedBuilder = new StringBuilder();

                // The reverse pass finds members in the earlier list who are no longer in the
                // group.
                foreach (User user in prevData.Members)
                {
                    if (!group.Members.Contains(user))
                    {//user was removed from group between assessments
                        removedBuilder.Append(user.DisplayName).Append(",");
                    }
                }
                if (removedBuilder.Length > 0)
                {
                    removedBuilder.Length -= 1;
                    name += "(" + IL8NHelper._getstring(category, "S38", "Removed") + ": " + removedBuilder.ToString() + ")";
                }
                // Every changed group yields exactly one MODIFIED row with type "Security Group".
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S39", "MODIFIED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "Security Group"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);

            }

            //Deleted Rows
            foreach (var user in removedUsers)
            {
                // Removed users appear last as DELETED rows.
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "DELETED"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "User"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Lists every drive, across the given computers, whose available share is below the
        /// threshold. There is one row per drive, so a computer with two such drives appears twice.
        /// </summary>
        private static void AddAtRiskDrivesTable(WordDocument doc, List<Computer> computers)
        {
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] tableWidths = new int[] { 25, 25, 50 };
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "Computer"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "Drive"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S44", "Space Available"), HorizontalAlignmentType.Left, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Flattens each computer's Disks and keeps disks whose GetPercentAvailable() is under
            // 0.1. Each result carries the computer name, drive label and available amount.
            var drives = from c in computers
                         from d in c.Disks
                         where d.GetPercentAvailable() < .1
                         select new
                         {
                             computer = c.Name,
                             drive = d.Drive,
                             space = d.Avail
                         };
            foreach (var item in drives)
            {
                // The space column appends " GB" to the drive's Avail value as it is.
                var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(item.computer, HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(item.drive, HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(item.space + " GB", HorizontalAlignmentType.Left, false, false, false)
                };
                ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);
            }
            // Runs after the loop, so it sees whether any drive row was added before the table is
            // sized and attached.
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(doc, table);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Writes a Min and Max comparison with a "This Quarter" row of new values and a "Previous
        /// Quarter" row of old values. Each new value gets an up arrow and green text when its
        /// delta is above 0, otherwise a down arrow and red text. A delta of exactly 0 therefore
        /// shows down and red.
        /// </summary>
        private static void AddExternalSpeedTable(WordDocument doc, string newMax, string newMin, string oldMax, string oldMin, double minDelta, double maxDelta)
        {
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The narrow first column holds the row label, and the two value columns share the
            // rest equally.
            int[] tableWidths = new int[] { 18, 41, 41 };
            // The first header cell is created from a null text, leaving the corner above the row
            // labels blank.
            var columnData = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S45", "Min"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S46", "Max"), HorizontalAlignmentType.Left, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(columnData, tableWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            var timeRow = new Row();

            Cell timeText = new Cell();
            Cell MinData = new Cell();
            Cell MaxData = new Cell();

            timeText.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "This Quarter"), HorizontalAlignmentType.Left, false, false, false));

            Paragraph MinDeltaPara = new Paragraph();
            // The arrow choice and the colour set after the row is added use the same delta > 0
            // test, so arrow direction and colour always agree.
            if (minDelta > 0)
            {
                MinDeltaPara = OfficeWordAPIUtil.UpArrow(newMin);
                MinData.Add(MinDeltaPara);
            }
            else
            {
                MinDeltaPara = OfficeWordAPIUtil.DownArrow(newMin);
                MinData.Add(MinDeltaPara);
            }

            Paragraph MaxDeltaPara = new Paragraph();
            if (maxDelta > 0)
            {
                MaxDeltaPara = OfficeWordAPIUtil.UpArrow(newMax);
                MaxData.Add(MaxDeltaPara);
            }
            else
            {
                MaxDeltaPara = OfficeWordAPIUtil.DownArrow(newMax);
                MaxData.Add(MaxDeltaPara);
            }



            timeRow.Add(timeText);
            timeRow.Add(MinData);
            timeRow.Add(MaxData);

            ReportModernUtil.AddRowToTableReportModernization(table, timeRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Colour is set only after the row has been added to the table, as in the Key Metrics
            // rows.
            if (minDelta > 0)
            {
                OfficeWordAPIUtil.SetCellTextColor(MinData, "green");
            }
            else
            {
                OfficeWordAPIUtil.SetCellTextColor(MinData, "red");
            }
            if (maxDelta > 0)
            {
                OfficeWordAPIUtil.SetCellTextColor(MaxData, "green");
            }
            else
            {
                OfficeWordAPIUtil.SetCellTextColor(MaxData, "red");
            }

            // Missing previous values are shown as "0"; the new values are used as passed.
            if (oldMax == null)
            {
                oldMax = "0";
            }
            if (oldMin == null)
            {
                oldMin = "0";
            }

            // Previous values are centred and padded with five spaces.
            var columnDataRow = new Paragraph[]{OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Previous Quarter"), HorizontalAlignmentType.Left, false, false, false),
            OfficeWordAPIUtil.CreateParagraph("     " + oldMin, HorizontalAlignmentType.Center, false, false, false),
            OfficeWordAPIUtil.CreateParagraph("     " + oldMax, HorizontalAlignmentType.Center, false, false, false),
            };
            ReportModernUtil.CreateRowReportModernization(columnDataRow, tableWidths, table, "", 1);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Writes Documentation of Changes. It adds the numbered heading and bookmark, then runs
        /// QuarterlyChange.DetermineChanges once. Each included sub-subsection (Computers,
        /// Printers, Users and Access, Storage, At Risk Drives, External Speed Analysis) then
        /// writes a summary sentence, chart or table from that one result.
        /// </summary>
        private static void AddPreviousQuarterChanges(WordDocument doc, AssessmentData oldData, AssessmentData newData, IReportStyle reportStyle, NetworkQBRReportVariables classVariables)
        {
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Documentation of Changes", IL8NHelper._getstring(category, "S49", "Documentation of Changes"));

            // The heading uses the subsection number left by Key Metrics. The nested Heading 3
            // titles below carry no number prefix.
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddBookmark("DocChanges", doc, null, null);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Documentation of Changes", "");
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

            // DetermineChanges must run before any sub-subsection reads the added, removed,
            // storage or speed results from quarterlyChange.
            QuarterlyChange quarterlyChange = new QuarterlyChange();
            quarterlyChange.DetermineChanges(oldData, newData);

            // The summaries supply the chart totals, while quarterlyChange supplies the per-item
            // change lists.
            SummaryInformation newSummary = newData.GetSummaryInformation();
            SummaryInformation previousSummary = oldData.GetSummaryInformation();

            //computer subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Computers"))
            {
                // Each sub-subsection writes its heading, a spacer and its bookmark. The bookmark
                // name matches the contents key for that entry.
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Computers", IL8NHelper._getstring(category, "S50", "Computers"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddBookmark("Computers", doc, null, null);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Computers", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                Paragraph para = new Paragraph();
                // The sentence is assembled from separate runs so the two counts can be formatted
                // apart from the joining text. Computers always gets the sentence, chart and
                // table, even when both counts are 0.
                Run runPrefix = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "During the previous quarter") + " ", false, false, false);
                Run run2 = OfficeWordAPIUtil.CreateRun(quarterlyChange.AddedComputers.Count.ToString() + " " + IL8NHelper._getstring(category, "S52", "computer(s) were added"), true, true, false);
                Run run3 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category, "S58", "and") + " ", false, false, false);
                Run run4 = OfficeWordAPIUtil.CreateRun(quarterlyChange.RemovedComputers.Count.ToString() + " " + IL8NHelper._getstring(category, "S53", "computer(s) were removed") + ".", true, true, false);
                para.Add(runPrefix);
                para.Add(run2);
                para.Add(run3);
                para.Add(run4);
                doc.Body.Add(para);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Bar values and category labels are paired by index: current total first,
                // previous total second.
                var barLabels = new List<int>();
                barLabels.Add(newSummary.computersTotal);
                barLabels.Add(previousSummary.computersTotal);

                var categories = new List<string>();
                // Each category label puts the caption and the run date on two lines, with the
                // date formatted by the style's DateFormat.
                categories.Add(IL8NHelper._getstring(category, "S21", "Current") + Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
                categories.Add(IL8NHelper._getstring(category, "S22", "Previous") + Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));

                // The same settings object is passed to whichever chart call runs below.
                ExtraChartSettingsReportModernization reportModerrnizationSettings = new ExtraChartSettingsReportModernization(useReportCategorySpecificWidth: true);
                // Only three chart qualities are handled; any other value adds no chart. Legacy
                // embeds the image unscaled. Standard2D and Transparent3D use the bigger chart,
                // with its bool false or true, scaled to 350 by 325.
                if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category, "S24", "Total Computers"), barLabels, categories, reportModerrnizationSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image3));
                    // The bitmap is disposed once its paragraph has been added to the body.
                    image3.Dispose();
                }
                else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S24", "Total Computers"), barLabels, categories, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModerrnizationSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                    image3.Dispose();
                }
                else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S24", "Total Computers"), barLabels, categories, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModerrnizationSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                    image3.Dispose();
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The change table follows the chart, with added computers listed before removed
                // ones.
                AddChangedComputersTable(doc, quarterlyChange.AddedComputers, quarterlyChange.RemovedComputers);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // The sub-subsection counter advances for each emitted sub-subsection, as in
                // TableOfContents.
                classVariables.sectionTertiaryCount++;
            }

            //printer subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Printers"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S55", "Printers"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddBookmark("Printers", doc, null, null);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Printers", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // The sentence, chart and table appear only when at least one printer was added or
                // removed. Otherwise a single no-changes paragraph is written.
                if ((quarterlyChange.AddedPrinters.Count > 0) || (quarterlyChange.RemovedPrinters.Count > 0))
                {
                    Paragraph para = new Paragraph();
                    Run runPrefix = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "During the previous quarter"), false, false, false);
                    // The leading space is in this run because runPrefix here has no trailing
                    // space, unlike the computers sentence.
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + quarterlyChange.AddedPrinters.Count.ToString() + " " + IL8NHelper._getstring(category, "S57", "printer(s) were added"), false, true, false);
                    Run run3 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category, "S58", "and") + " ", false, false, false);
                    Run run4 = OfficeWordAPIUtil.CreateRun(quarterlyChange.RemovedPrinters.Count.ToString() + " " + IL8NHelper._getstring(category, "S59", "printer(s) were removed") + ".", false, true, false);
                    para.Add(runPrefix);
                    para.Add(run2);
                    para.Add(run3);
                    para.Add(run4);
                    doc.Body.Add(para);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    var barLabels = new List<int>();
                    barLabels.Add(newSummary.printers);
                    barLabels.Add(previousSummary.printers);

                    var categories = new List<string>();
                    categories.Add(IL8NHelper._getstring(category, "S21", "Current") + Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
                    categories.Add(IL8NHelper._getstring(category, "S22", "Previous") + Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));

                    ExtraChartSettingsReportModernization reportModerrnizationSettings = new ExtraChartSettingsReportModernization(useReportCategorySpecificWidth: true);
                    if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category, "S60", "Total Printers"), barLabels, categories, reportModerrnizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image3));
                        image3.Dispose();
                    }
                    else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S60", "Total Printers"), barLabels, categories, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModerrnizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                        image3.Dispose();
                    }
                    else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S60", "Total Printers"), barLabels, categories, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModerrnizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                        image3.Dispose();
                    }

                    // The printer table is written only inside the changed branch, so an unchanged
                    // quarter has no empty table.
                    AddChangedPrintersTable(doc, quarterlyChange.AddedPrinters, quarterlyChange.RemovedPrinters);
                }
                else
                {
                    // Written when both printer lists are empty.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S61", "No printer changes occurred during the quarter"), HorizontalAlignmentType.Left, false, true, false);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionTertiaryCount++;
            }

            //users and access subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Users and Access"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Users and Access", IL8NHelper._getstring(category, "S62", "Users and Access"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddBookmark("UsersNAccess", doc, null, null);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Users and Access", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // The detailed block needs at least one added, disabled or removed user. Group
                // membership changes alone do not open it: 0/0/0 users with three changed groups
                // still writes the no-changes message.
                if (ShouldOutputPreviousQuarterChangesAddedDisabledRemovedUsers(quarterlyChange.AddedUsers.Count, quarterlyChange.DisabledUsers.Count, quarterlyChange.RemovedUsers.Count))
                {
                    Paragraph para = new Paragraph();
                    Run runPrefix = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "During the previous quarter"), false, false, false);
                    // The sentence names added, disabled and deleted counts in that order, joined
                    // by commas and the localized "and".
                    Run run2 = OfficeWordAPIUtil.CreateRun(" " + quarterlyChange.AddedUsers.Count.ToString() + " " + IL8NHelper._getstring(category, "S56", "user(s) were added"), true, true, false);
                    Run run3 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                    Run run4 = OfficeWordAPIUtil.CreateRun(quarterlyChange.DisabledUsers.Count.ToString() + " " + IL8NHelper._getstring(category, "S63", "user(s) were disabled"), true, true, false);
                    Run run5 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category, "S58", "and") + " ", false, false, false);
                    Run run6 = OfficeWordAPIUtil.CreateRun(quarterlyChange.RemovedUsers.Count.ToString() + " " + IL8NHelper._getstring(category, "S64", "user account(s) were deleted") + ".", true, true, false);
                    para.Add(runPrefix);
                    para.Add(run2);
                    para.Add(run3);
                    para.Add(run4);
                    para.Add(run5);
                    para.Add(run6);

                    // The security-group sentence is appended only when at least one group
                    // changed.
                    if (quarterlyChange.ChangedGroups.Count > 0)
                    {
                        Run run7 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S65", "Also") + ", ", false, false, false);
                        Run run8 = OfficeWordAPIUtil.CreateRun(quarterlyChange.ChangedGroups.Count.ToString() + " " + IL8NHelper._getstring(category, "S66", "change(s) in security group (access) occurred") + ".", true, true, false);
                        para.Add(run7);
                        para.Add(run8);
                    }

                    doc.Body.Add(para);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    var barLabels = new List<int>();
                    // Chart totals count enabled plus disabled users, matching All Users in the
                    // Key Metrics table.
                    barLabels.Add(newSummary.usersEnabled + newSummary.usersDisabled);
                    barLabels.Add(previousSummary.usersEnabled + previousSummary.usersDisabled);

                    var categories = new List<string>();
                    categories.Add(IL8NHelper._getstring(category, "S21", "Current") + Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
                    categories.Add(IL8NHelper._getstring(category, "S22", "Previous") + Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));

                    ExtraChartSettingsReportModernization reportModernizationSettings = new ExtraChartSettingsReportModernization(useReportCategorySpecificWidth: true);
                    if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category, "S25", "Total Users"), barLabels, categories, reportModernizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image3));
                        image3.Dispose();
                    }
                    else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S25", "Total Users"), barLabels, categories, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModernizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                        image3.Dispose();
                    }
                    else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image3 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category, "S25", "Total Users"), barLabels, categories, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModernizationSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 350, 325));
                        image3.Dispose();
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The table receives all four change lists and writes them in its own fixed
                    // row order.
                    AddChangedUsersTable(doc, quarterlyChange.AddedUsers, quarterlyChange.RemovedUsers, quarterlyChange.ChangedGroups, quarterlyChange.DisabledUsers);
                }
                else
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S67", "No user and access changes occurred during the quarter"), HorizontalAlignmentType.Left, false, true, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionTertiaryCount++;
            }

            //storage subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Storage"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Storage", IL8NHelper._getstring(category, "S68", "Storage"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddBookmark("Storage", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Storage", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // Four bucket labels built from the localized "Available Space" text; their order
                // must match the dictionary keys read below.
                var categories = new List<string>() { ">10% " + IL8NHelper._getstring(category, "S69", "Available Space"), "<10% " + IL8NHelper._getstring(category, "S69", "Available Space"),
                    "<5% "+ IL8NHelper._getstring(category, "S69", "Available Space"), "<1% " + IL8NHelper._getstring(category, "S69", "Available Space")};

                var barLabelsList = new List<List<int>>();
                // Keys 100, 10, 5 and 1 are read in that order to line up with the four labels.
                // The outer list holds the OldStorage counts first and the NewStorage counts
                // second.
                barLabelsList.Add(new List<int>() { quarterlyChange.OldStorageChartDictionary[100], quarterlyChange.OldStorageChartDictionary[10], quarterlyChange.OldStorageChartDictionary[5], quarterlyChange.OldStorageChartDictionary[1] });
                barLabelsList.Add(new List<int>() { quarterlyChange.NewStorageChartDictionary[100], quarterlyChange.NewStorageChartDictionary[10], quarterlyChange.NewStorageChartDictionary[5], quarterlyChange.NewStorageChartDictionary[1] });

                // The column labels name Current with the new run date and Previous with the old
                // run date.
                var columns = new List<string>() { IL8NHelper._getstring(category, "S21", "Current") + Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat), IL8NHelper._getstring(category, "S22", "Previous") + Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat) };

                // The y-axis label is "# " followed by the localized "of Drives".
                string rowYLabel = ("# " + IL8NHelper._getstring(category, "S98", "of Drives"));

                ExtraChartSettingsReportModernization reportModernizationSettings = new ExtraChartSettingsReportModernization(useReportCategorySpecificWidth: true);
                if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartInRow(IL8NHelper._getstring(category, "S70", "Available Drive Space"), barLabelsList, categories, columns, rowYLabel, reportModernizationSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image3, HorizontalAlignmentType.Left));
                    image3.Dispose();
                }
                else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartInRowBigger(IL8NHelper._getstring(category, "S70", "Available Drive Space"), barLabelsList, categories, columns, rowYLabel, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModernizationSettings);
                    // The grouped chart is scaled to 640 by 375 and left-aligned, wider than the
                    // 350 by 325 single-series charts.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, 375, HorizontalAlignmentType.Left));
                    image3.Dispose();
                }
                else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap image3 = ChartsAndGraphs.BarChartInRowBigger(IL8NHelper._getstring(category, "S70", "Available Drive Space"), barLabelsList, categories, columns, rowYLabel, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()), extraSettings: reportModernizationSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, 375, HorizontalAlignmentType.Left));
                    image3.Dispose();
                }
                // Storage always produces its chart block when included; there is no empty-data
                // branch.
                classVariables.sectionTertiaryCount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            //at risk drives subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "At Risk Drives"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "At Risk Drives", IL8NHelper._getstring(category, "S71", "At Risk Drives"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddBookmark("RDrives", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "At Risk Drives", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // ComputersWithAtRiskDrives comes from DetermineChanges, and the table filter
                // picks the individual drives.
                AddAtRiskDrivesTable(doc, quarterlyChange.ComputersWithAtRiskDrives);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionTertiaryCount++;
            }

            // External Speed Analysis subsubsection
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "External Speed Analysis"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "External Speed Analysis", IL8NHelper._getstring(category, "S72", "External Speed Analysis"));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddBookmark("ESpeed", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The default intro is a non-empty notice written with AddParagraph, so it appears
                // even without template text, unlike the empty defaults elsewhere.
                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "External Speed Analysis", IL8NHelper._getstring(category, "S73", "Please note that the external speed analysis is a point in time analysis and should only be used as a reference."));
                OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText, HorizontalAlignmentType.Left, false, false, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Arguments follow the table's parameter order: new max, new min, old max, old
                // min, then the min and max deltas.
                AddExternalSpeedTable(doc, quarterlyChange.NewNdtMax, quarterlyChange.NewNdtMin, quarterlyChange.OldNdtMax, quarterlyChange.OldNdtMin, quarterlyChange.MinNdtDelta, quarterlyChange.MaxNdtDelta);
                classVariables.sectionTertiaryCount++;
            }
        }
        /// <summary>
        /// True when any of the three user counts is positive. For example, (0, 1, 0) gives true
        /// and (0, 0, 0) gives false; group changes are not counted.
        /// </summary>
        public static bool ShouldOutputPreviousQuarterChangesAddedDisabledRemovedUsers(int addedUsersCount, int disabledUsersCount, int removedUsersCount)
        {
            return (addedUsersCount > 0 || disabledUsersCount > 0 || removedUsersCount > 0);
        }
        /// <summary>
        /// Writes the Previous Quarter Performance Review Heading 1 and intro. It then writes Key
        /// Metrics and Documentation of Changes when included. Key Metrics advances
        /// sectionSubcount, so Documentation of Changes gets the next subsection number, or the
        /// first if Key Metrics is excluded.
        /// </summary>
        private static void AddPreviousQuarterPerformanceReview(WordDocument doc, AssessmentData oldData, AssessmentData newData, IReportStyle reportStyle, string[] savedServices, NetworkQBRReportVariables classVariables)
        {
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Previous Quarter Performance Review", IL8NHelper._getstring(category, "S7", "Previous Quarter Performance Review"));
            // NumDots(true, …) gives the section separator, e.g. "2 - " under modernization.
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount) + sectionTitle, "Heading 1");


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The default intro is a fixed localized sentence that the template can replace.
            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Previous Quarter Performance Review", IL8NHelper._getstring(category, "S74", "In this section, we will review key metrics and significant changes to the network."));
            OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Two spacer lines follow the Key Metrics table before the next subsection heading.
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Key Metrics"))
            {
                AddPreviousQuarterKeyMetricsAchieved(doc, oldData, newData, reportStyle, savedServices, classVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Documentation of Changes"))
            {
                AddPreviousQuarterChanges(doc, oldData, newData, reportStyle, classVariables);
            }
        }
        /// <summary>
        /// Writes one issue paragraph, followed by a spacer, for each issue detail derived from a
        /// single assessment snapshot. An empty detail list adds nothing.
        /// </summary>
        private static void AddCurrentIssues(WordDocument doc, AssessmentData data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, Survey.Model.Survey survey, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            var issueName = IL8NHelper._getstring(category, "S80", "Issue") + ":  ";

            // Details come from NetworkIssueUtil using the assessment, the issue exception
            // worksheet, saved services and report parameters, with null for the third argument.
            List<IssueDetail> quarterlyBusinessReviewCurrentIssueDetails = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionWorksheet, null, savedServices, reportParameterCollection);
            foreach (IssueDetail quarterlyBusinessReviewCurrentIssueDetail in quarterlyBusinessReviewCurrentIssueDetails)
            {
                // Each paragraph is prefixed with the localized "Issue:" label built above.
                Issue.AddIssueParagraph(doc, quarterlyBusinessReviewCurrentIssueDetail, issueName);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }
        /// <summary>
        /// Writes the Issues Review Heading 1 and optional intro. It then adds Addressed Issues,
        /// comparing old and new snapshots, and Current Issues, from the new snapshot only. Each
        /// subsection gets its heading, bookmark and optional template text, and the subsection
        /// counter advances per emitted part.
        /// </summary>
        private static void AddIssuesReview(WordDocument doc, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, NetworkQBRReportVariables classVariables)
        {
            // Subsection numbering restarts here, matching the reset in both contents builders.
            classVariables.sectionSubcount = 1;
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Issues Review", IL8NHelper._getstring(category, "S9", "Issues Review"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount) + sectionTitle, "Heading 1");


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);

            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Issues Review", "");
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Addressed Issues"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Addressed Issues", IL8NHelper._getstring(category, "S81", "Addressed Issues"));
                // Addressed Issues takes "n.1" when included, and Current Issues then takes "n.2".
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("AIssues", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Addressed Issues", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // Addressed issues are built by
                // NetworkQuarterlyBusinessReviewReport.AddAddressedIssues with both snapshots,
                // vulnerability data and scans, passing null for two arguments.
                NetworkQuarterlyBusinessReviewReport.AddAddressedIssues(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, null, null, reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                classVariables.sectionSubcount++;
            }

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Current Issues"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Current Issues", IL8NHelper._getstring(category, "S82", "Current Issues"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddBookmark("CIssues", doc, null, null);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Current Issues", "");
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // Current issues use only the new assessment, vulnerability data and scans, with
                // null for the survey argument.
                AddCurrentIssues(doc, newData, newVulnData, newScans, null, reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionSubcount++;
            }
        }
        /// <summary>
        /// Writes the SWOT Analysis Heading 1 and intro, then sorts the survey's key points into
        /// four buckets. Each included subsection gets a numbered heading, bookmark and intro, then
        /// one numbered list item per note, or a single "No … were identified" item when its bucket
        /// is empty.
        /// </summary>
        private static void AddSwot(WordDocument doc, Survey.Model.Survey data, NetworkQBRReportVariables classVariables)
        {
            classVariables.sectionSubcount = 1;

            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "SWOT Analysis", IL8NHelper._getstring(category, "S11", "SWOT Analysis"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount) + sectionTitle, "Heading 1");


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "SWOT Analysis", IL8NHelper._getstring(category, "S83", "We've conducted a review of your current strengths, weaknesses, opportunities and potential threats.  Understanding both your strengths and weaknesses can help us formulate an action plan that will allow us to improve the reliability and performance of your network."));
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

            // Key points come from SurveyHelper.GetKeyPoints on the survey passed in as data.
            List<Swot> swots = Survey.Util.SurveyHelper.GetKeyPoints(data);
            // All four types are added up front, so the bucket lookups below never miss, even for
            // a type with no entries.
            var swotsByType = new Dictionary<Survey.Util.SurveyHelper.SwotType, List<Swot>>();
            swotsByType.Add(Survey.Util.SurveyHelper.SwotType.Opportunity, new List<Swot>());
            swotsByType.Add(Survey.Util.SurveyHelper.SwotType.Weakness, new List<Swot>());
            swotsByType.Add(Survey.Util.SurveyHelper.SwotType.Strength, new List<Swot>());
            swotsByType.Add(Survey.Util.SurveyHelper.SwotType.Threat, new List<Swot>());
            // Each point lands in the bucket matching its Type; points of any other type are not
            // stored.
            foreach (Swot swot in swots)
            {
                if (swot.Type == Survey.Util.SurveyHelper.SwotType.Strength)
                {
                    swotsByType[Survey.Util.SurveyHelper.SwotType.Strength].Add(swot);
                }
                else if (swot.Type == Survey.Util.SurveyHelper.SwotType.Opportunity)
                {
                    swotsByType[Survey.Util.SurveyHelper.SwotType.Opportunity].Add(swot);
                }

                if (swot.Type == Survey.Util.SurveyHelper.SwotType.Weakness)
                {
                    swotsByType[Survey.Util.SurveyHelper.SwotType.Weakness].Add(swot);
                }

                if (swot.Type == Survey.Util.SurveyHelper.SwotType.Threat)
                {
                    swotsByType[Survey.Util.SurveyHelper.SwotType.Threat].Add(swot);
                }
            }

            var lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Strengths"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Strengths", IL8NHelper._getstring(category, "S84", "Strengths"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("Strengths", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Strengths", IL8NHelper._getstring(category, "S85", "These are the strengths we identified in your business.  These are both administrative and technical assets you have that you can build on."));
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                // Notes are written in the order GetKeyPoints returned them, each as a level-0
                // item of numbering list 1.
                for (int i = 0; i < swotsByType[Survey.Util.SurveyHelper.SwotType.Strength].Count; i++)
                {
                    Swot swot = swotsByType[Survey.Util.SurveyHelper.SwotType.Strength][i];
                    AddListParagraph(swot.Note, 0, false, null, doc);
                }
                // An empty bucket still produces one list item so the subsection is never blank.
                if (swotsByType[Survey.Util.SurveyHelper.SwotType.Strength].Count == 0)
                {
                    AddListParagraph(IL8NHelper._getstring(category, "S86", "No strengths were identified"), 0, false, null, doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                // The counter advances only for included subsections, matching the SWOT numbering
                // in TableOfContents.
                classVariables.sectionSubcount++;
            }
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Weaknesses"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Weaknesses", IL8NHelper._getstring(category, "S87", "Weaknesses"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("Weaknesses", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Weaknesses", IL8NHelper._getstring(category, "S88", "Weaknesses are areas where we have identified room for improvement."));
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                for (int i = 0; i < swotsByType[Survey.Util.SurveyHelper.SwotType.Weakness].Count; i++)
                {
                    Swot swot = swotsByType[Survey.Util.SurveyHelper.SwotType.Weakness][i];
                    AddListParagraph(swot.Note, 0, false, null, doc);
                }
                if (swotsByType[Survey.Util.SurveyHelper.SwotType.Weakness].Count == 0)
                {
                    AddListParagraph(IL8NHelper._getstring(category, "S89", "No weaknesses were identified"), 0, false, null, doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionSubcount++;
            }
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Opportunities"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Opportunities", IL8NHelper._getstring(category, "S90", "Opportunities"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("Opportunities", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Opportunities", IL8NHelper._getstring(category, "S91", "These are potentials for improvements in your environment.  By leveraging opportunities, we can help you improve your infrastructure."));
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                for (int i = 0; i < swotsByType[Survey.Util.SurveyHelper.SwotType.Opportunity].Count; i++)
                {
                    Swot swot = swotsByType[Survey.Util.SurveyHelper.SwotType.Opportunity][i];
                    AddListParagraph(swot.Note, 0, false, null, doc);
                }
                if (swotsByType[Survey.Util.SurveyHelper.SwotType.Opportunity].Count == 0)
                {
                    AddListParagraph(IL8NHelper._getstring(category, "S92", "No opportunities were identified"), 0, false, null, doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionSubcount++;
            }
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Threats"))
            {
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Threats", IL8NHelper._getstring(category, "S93", "Threats"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("Threats", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Threats", IL8NHelper._getstring(category, "S94", "Threats are external dangers to your IT infrastructure. Some dangers are more immediate than others."));
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionIntroText);

                for (int i = 0; i < swotsByType[Survey.Util.SurveyHelper.SwotType.Threat].Count; i++)
                {
                    Swot swot = swotsByType[Survey.Util.SurveyHelper.SwotType.Threat][i];
                    AddListParagraph(swot.Note, 0, false, null, doc);
                }
                if (swotsByType[Survey.Util.SurveyHelper.SwotType.Threat].Count == 0)
                {
                    AddListParagraph(IL8NHelper._getstring(category, "S95", "No threats were identified"), 0, false, null, doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                classVariables.sectionSubcount++;
            }
        }
        /// <summary>
        /// Writes the Action Plan heading and intro, followed by a placeholder paragraph for the
        /// report author to replace.
        /// </summary>
        private static void AddActionPlan(WordDocument doc, NetworkQBRReportVariables classVariables)
        {
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Action Plan", IL8NHelper._getstring(category, "S13", "Action Plan"));
            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(true, classVariables.sectionCount) + sectionTitle, "Heading 1");


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string sectionIntroText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Action Plan", IL8NHelper._getstring(category, "S96", "We propose the following action plan to address your current weaknesses and threats."));
            OfficeWordAPIUtil.AddParagraph(doc, sectionIntroText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // The placeholder text goes into a run of its own so only that text receives the
            // highlight.
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S97", "INSERT YOUR PROPOSED ACTION PLAN"), false, false, false);
            // Yellow highlighting marks the placeholder in the finished document.
            run.HighlightColor = HighlightColor.Yellow;
            Paragraph para = new Paragraph();
            para.Add(run);
            doc.Body.Add(para);
        }

        //adds an indented paragraph (numbered list) to the document, specifying the size of indent & style
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            // The paragraph starts from an empty left-aligned base, and the text is added as a
            // separate coloured run.
            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

            Run run = new Run();
            // A null or empty color is passed on as "", and any other value is passed through
            // unchanged.
            if (string.IsNullOrEmpty(color))
                run = OfficeWordAPIUtil.CreateRunColor(text, bold, false, false, "");
            else
                run = OfficeWordAPIUtil.CreateRunColor(text, bold, false, false, color);

            para.Add(run);

            // Word spacing units are twentieths of a point: After = 150 leaves 7.5 pt below the
            // item, and Line = 240 with Auto is single line spacing.
            Spacing spacing = new Spacing();
            spacing.After = 150;
            spacing.Line = 240;
            spacing.LineRule = LineSpacingRule.Auto;

            para.Spacing = spacing;

            // The item points at numbering definition 1 at the given level, e.g. level 0 for
            // top-level bullets. CreateListStyle runs on the document before any body content.
            NumberingReference numbering = new NumberingReference();
            numbering.NumberingLevelID = paragraphLevel;
            numbering.NumberingID = 1;
            para.NumberingReference = numbering;

            document.Body.Add(para);
        }

        //To show section/subsection numbering (ex: 3.3.4 section top table of contents body number, otherwise 3.3.4 will be section header number and subheader)
        public static string NumDots(bool isSection, int count, int subCount = -1, int subCount2 = -1)
        {
            // Joins the given levels with dots and ignores any level left at -1, then adds a
            // separator. Examples: (true, 2) gives "2 - ", (true, 2, 3) gives "2.3 - ", and
            // (false, 2, 3, 1) under modernization gives "2.3.1 ".
            string numDots = count.ToString() ?? "";
            // Sub-levels of 0 or more are appended; the -1 defaults mark a level as absent.
            if (subCount > -1)
            {
                numDots = numDots + "." + subCount.ToString();
            }
            if (subCount2 > -1)
            {
                numDots = numDots + "." + subCount2.ToString();
            }

            // Under modernization, section headings get " - " and contents labels get a single
            // space. Without modernization every number ends in " - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (isSection)
                {
                    numDots = numDots + " - "; //to visually separate from the section title
                }
                else
                {
                    numDots = numDots + " "; //to have a smaller gap for subsections
                }
            }
            else
            {
                numDots = numDots + " - "; //to visually separate from the section title
            }

            return numDots;
        }

        public enum PreviousIssueStatus
        {
            NoLongerIssue,
            ImprovedIssue,
            UnimprovedIssue
        };
        #endregion

        /// <summary>
        /// Mutable state for one report run. It holds the style, the optional custom template and
        /// the three section counters that TableOfContents and MainSection advance and reset as
        /// they walk the sections.
        /// </summary>
        public class NetworkQBRReportVariables
        {
            /// <summary>
            /// All three counters start at 1, and the template is stored as given, null when no
            /// custom template was passed.
            /// </summary>
            public NetworkQBRReportVariables(IReportStyle _reportStyle, CustomReportTemplate passedCustomReportTemplate)
            {
                this._reportStyle = _reportStyle;
                customReportTemplate = passedCustomReportTemplate;
                sectionCount = 1;
                sectionSubcount = 1;
                sectionTertiaryCount = 1;
            }
            /// <summary>
            /// sectionCount numbers top-level sections, sectionSubcount the second level and
            /// sectionTertiaryCount the third. Builders read them for headings and advance them
            /// only when the matching part is emitted.
            /// </summary>
            public int sectionCount;
            public int sectionSubcount;
            public int sectionTertiaryCount;
            /// <summary>
            /// Set here and assigned again in GenerateQuarterlyBusinessReviewReportDocument before
            /// the document is built.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Passed to every CustomReportHelperNA call to decide inclusion, titles and intro
            /// texts.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }
    }
}
