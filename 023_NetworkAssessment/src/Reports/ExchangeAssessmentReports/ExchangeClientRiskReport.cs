/*
 * Renders an Exchange assessment risk report into a Word document, optionally comparing it with an
 * earlier assessment. GenerateDocumentBytes and GenerateFile only pick the output stream.
 * GenerateDocument sets the thread culture and builds the header, cover and table of contents. It
 * then computes the current and old issue lists and writes each section the custom template
 * includes, in a fixed order with page breaks between. One ExchangeClientRiskReportVariables
 * object per run carries the style, template, quota dictionaries and last-included section id into
 * every section method. The table of contents must use the same inclusion checks and bookmark
 * names as the sections, because its links point at bookmarks added further down.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Exchange2.Data;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Every method is static and keeps its per-run state in the ExchangeClientRiskReportVariables
    /// instance passed along, not in fields of this class.
    /// </summary>
    public class ExchangeClientRiskReport
    {
        /// <summary>
        /// Category passed with every IL8NHelper._getstring lookup in this class, so changing it
        /// changes the category for every report string at once.
        /// </summary>
        public const string _category = "Exchange Risk Report";

        // THIS IS THE MAIN THING THAT GENERATES THE DOCUMENT BYTES --- OTHER METHODS USE THIS
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, 
            string reportName = "Risk Report", bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // The template handed in here is the only one that reaches a run; GenerateFile leaves
            // the field at its null default.
            var exchangeClientRiskReportVariables = new ExchangeClientRiskReportVariables();
            exchangeClientRiskReportVariables.customReportTemplate = passedCustomReportTemplate;

            // The memory stream collects what doc.Save writes. GenerateDocument catches every
            // exception, so when generation fails before saving, the returned array can be empty
            // and no exception reaches the caller.
            MemoryStream stream = new MemoryStream();
            GenerateDocument(theme, reportStyle, stream, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet, exchangeClientRiskReportVariables, reportName, isBaseline);
            return stream.ToArray();

        } // End Method

        //THIS IS THE MAIN THING THAT GENERATES THE DOCUMENT FILE --- OTHER METHODS USE THIS
        public static void GenerateFile(ReportTheme theme, string fileName, IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, 
            string reportName = "Risk Report", bool isBaseline = false)
        {
            // No custom template is set here, so customReportTemplate keeps its null default for
            // the whole run.
            var exchangeClientRiskReportVariables = new ExchangeClientRiskReportVariables();
            // FileMode.Create makes or truncates the file before generation starts. Because
            // GenerateDocument swallows its own exceptions, a failed run can leave an empty file
            // behind without the caller being told.
            using (FileStream strm = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, strm, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet, exchangeClientRiskReportVariables, reportName, isBaseline);
            }

        } // End GenerateFile Method

        //THIS IS THE MAIN THING THAT GENERATES THE DOCUMENT --- NOW AND OTHER METHODS USE THIS
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables, 
            string reportName = "Risk Report", bool isBaseline = false)
        {
            // The caller's thread culture is saved here and put back after the try/catch. The
            // catch takes every exception, so the restore runs after a failure as well as after
            // success.
            var defaultCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The passed style object itself is changed: header padding 80 and portrait layout
            // stay set on it after this method returns.
            exchangeClientRiskReportVariables._reportStyle = reportStyle;
            exchangeClientRiskReportVariables._reportStyle.HeaderPadding = 80;
            exchangeClientRiskReportVariables._reportStyle.IsLandscape = false;
            try
            {
                // A null or empty data.Culture falls back to en-US. Any other value goes to the
                // CultureInfo constructor, which throws for an unknown name; that exception, like
                // a null data, ends in the catch below with nothing saved to the stream.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"); //THIS SHOULD NEVER BE NULL EMPTY
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
                OfficeWordAPIUtil UtilObj = new OfficeWordAPIUtil(theme); //USER UPDATED (2019/05/14)
                ChartsAndGraphs ChartsAndGraphs = new ChartsAndGraphs(theme); //USER UPDATED (2019/05/14)

                // Page size, margins and style definitions are put on the document before any
                // content, so the page geometry and the "Heading 1" style that section methods ask
                // for by name are already in place.
                WordDocument doc = new WordDocument(); //NEW API STARTS HERE
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Plain localized defaults. They are kept as they are for any reportName other
                // than the two matched below, and then no template text is consulted. The header
                // title and the cover title share key S2.
                string defaultHeaderText = IL8NHelper._getstring(_category, "S2", "Risk Report"); //EXCHANGE RISK REPORT
                string defaultAssessmentHeaderText = IL8NHelper._getstring(_category, "S3", "EXCHANGE ASSESSMENT"); //EXCHANGE ASSESSMENT
                string defaultCoverPageText = IL8NHelper._getstring(_category, "S2", "Risk Report"); //EXCHANGE RISK REPORT
                string defaultAssessmentCoverText = IL8NHelper._getstring(_category, "S1", "Exchange Assessment"); //EXCHANGE ASSESSMENT

                // For the two known names each text may be replaced by the template's value for
                // its named slot. The baseline variant only changes the title defaults to key S73;
                // both assessment texts keep their keys.
                if (reportName == "Risk Report")
                {
                    defaultHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(_category, "S2", "Risk Report"));
                    defaultAssessmentHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(_category, "S3", "EXCHANGE ASSESSMENT"));
                    defaultCoverPageText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(_category, "S2", "Risk Report"));
                    defaultAssessmentCoverText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(_category, "S1", "Exchange Assessment"));
                }
                else if (reportName == "Baseline Risk Report")
                {
                    defaultHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(_category, "S73", "Baseline Risk Report"));
                    defaultAssessmentHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(_category, "S3", "EXCHANGE ASSESSMENT"));
                    defaultCoverPageText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(_category, "S73", "Baseline Risk Report"));
                    defaultAssessmentCoverText = CustomReportHelperNA.GetCustomOrOriginalSectionText(exchangeClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(_category, "S1", "Exchange Assessment"));
                }

                // Headers and footers take the header pair. The cover takes ReportName, filled in
                // on the style just before AddCoverTable as a two-element list with the assessment
                // text first and the title second.
                exchangeClientRiskReportVariables._reportStyle.SetHeadersAndFooters(doc, defaultHeaderText, defaultAssessmentHeaderText);
                exchangeClientRiskReportVariables._reportStyle.ReportName = new List<string> { defaultAssessmentCoverText, defaultCoverPageText };
                exchangeClientRiskReportVariables._reportStyle.AddCoverTable(doc);


                // Fresh dictionaries are assigned for this run and filled by GetQuotaDictionaries
                // through ref; mailboxDatabaseDictionary is not reset here and relies on its field
                // initializer. The size dictionary's count later decides whether the mailbox chart
                // section and its table-of-contents line appear.
                exchangeClientRiskReportVariables.mailboxSizeDictionary = new Dictionary<string, long>();
                exchangeClientRiskReportVariables.mailboxQuotaDictionary = new Dictionary<string, long>();
                exchangeClientRiskReportVariables.usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref exchangeClientRiskReportVariables.mailboxSizeDictionary, ref exchangeClientRiskReportVariables.mailboxQuotaDictionary, ref exchangeClientRiskReportVariables.usersDictionary, ref exchangeClientRiskReportVariables.mailboxDatabaseDictionary);

                // Without oldData the old list stays null, and later steps treat that null as no
                // comparison: no second meter value, no baseline adjustment, and no earlier issue
                // matched by type. Old survey issues are appended only when old data exists.
                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    // Old issues are computed with a null prior list, so they are not compared
                    // against anything older.
                    oldIssueList = GetIssueDetails(oldData, oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }

                // Current issues are computed against the old list so each issue type can be
                // matched with its earlier counterpart. Survey issues are appended afterwards and
                // so do not go through that matching.
                List<IssueDetail> issueList = GetIssueDetails(data, issueExceptionWorksheet, oldIssueList);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // Baseline adjustment needs both the flag and an old list; with isBaseline true
                // but no oldData the current list is used unchanged.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // The table of contents gets its own page: the break before separates it from the
                // cover, the break after from the first section.
                OfficeWordAPIUtil.AddPageBreak(doc);
                TableOfCantent(doc, exchangeClientRiskReportVariables.mailboxSizeDictionary, exchangeClientRiskReportVariables);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Id of the last section the template includes. Each section below compares
                // against it and skips its trailing page break when it is that last one, so no
                // blank page follows the final section.
                exchangeClientRiskReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(exchangeClientRiskReportVariables.customReportTemplate);

                // Sections are written in a fixed order. The first three get their bookmark here,
                // before their heading; the later ones add theirs inside their own method. Every
                // name must equal the one TableOfCantent links to.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Discovery Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc, null, null);
                    DiscoveryTasks(doc, exchangeClientRiskReportVariables);

                    if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Discovery Tasks"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Risk Score"))
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
                    RiskScore(doc, issueList, oldIssueList, exchangeClientRiskReportVariables);

                    if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Risk Score"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Issues Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null, null);
                    IssuesSummary(doc, issueList, oldIssueList, exchangeClientRiskReportVariables);

                    if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Issues Summary"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // ExchangeSummary adds its own ExchangeSummary bookmark right after its heading.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Exchange Summary"))
                {
                    ExchangeSummary(doc, data, exchangeClientRiskReportVariables);

                    if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Exchange Summary"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // Two conditions: the template must include the section and at least one mailbox
                // size must have been found. TableOfCantent uses the same pair of checks, which
                // keeps the numbered entries in step with the body.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    if (exchangeClientRiskReportVariables.mailboxSizeDictionary.Count > 0)
                    {
                        MailboxSizeChart(doc, data, exchangeClientRiskReportVariables);

                        if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Mailbox Size versus Quota"))
                            OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Distribution Lists"))
                {
                    // The section is written whether or not any lists exist; DistributionLists
                    // itself writes "None Detected" for an empty set.
                    DistributionLists(doc, data, exchangeClientRiskReportVariables);

                    if (!exchangeClientRiskReportVariables.lastIncludedSectionId.Equals("Distribution Lists"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // Mobile Devices is written last and adds no page break of its own.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Mobile Devices"))
                {
                    MobileDeviceUsers(doc, data, exchangeClientRiskReportVariables);
                }

                // Trailing page breaks or empty paragraphs are stripped before saving. This
                // matters when the last section written is not the one lastIncludedSectionId
                // named, for example when the mailbox chart section is skipped for lack of sizes.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            } // End Try
            catch (Exception e)
            {
                // A failure is only printed to the console; nothing is saved to the stream and
                // callers see no exception.
                System.Console.WriteLine(e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = defaultCultureInfo;
        } // End GenerateDocument Method
      
        /// <summary>
        /// Writes one hyperlink per included section, numbered from 1 over included sections only.
        /// Example: with Discovery Tasks excluded, everything else included and sizes present, Risk
        /// Score is "1 - " and Mobile Devices "6 - ". Each link targets a bookmark that the body
        /// adds later, so names and inclusion tests here must stay identical to GenerateDocument's.
        /// </summary>
        public static void TableOfCantent(WordDocument doc, Dictionary<string, long> mailboxSizeDictionary, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            int sectionCount = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Discovery Tasks"))
            {
                // The title comes from the template when it renames the section, else from the
                // localized default; the body headings look titles up under the same section
                // names.
                string discoveryTasksSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(_category, "S6", "Discovery Tasks")); //DISCOVERY TASKS
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", discoveryTasksSectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }

            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Risk Score"))
            {
                string riskScoreSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Risk Score", IL8NHelper._getstring(_category, "S28", "Risk Score")); //RISK SCORE
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", riskScoreSectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }   
            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Issues Summary"))
            {
                string issuesSummarySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Issues Summary", IL8NHelper._getstring(_category, "S35", "Issues Summary")); //ISSUES SUMMARY
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", issuesSummarySectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }
            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Exchange Summary"))
            {
                string exchangeSummarySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Exchange Summary", IL8NHelper._getstring(_category, "S38", "Exchange Summary")); // "Exchange  Summary"
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeSummary", exchangeSummarySectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }
            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
            {
                string mailboxSizeChartSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Mailbox Size versus Quota", IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota")); // "Mailbox Size versus Quota"
                // The title is fetched even when no mailbox sizes exist, but the entry and its
                // number are used only when the dictionary is non-empty, matching the body's
                // check.
                if (mailboxSizeDictionary.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxSizeChart", mailboxSizeChartSectionTitle, sectionCount.ToString() + " - ", doc);
                    sectionCount++;
                }
            }

            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Distribution Lists"))
            {
                string distributionListsSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Distribution Lists", IL8NHelper._getstring(_category, "S20", "Distribution Lists")); // "Distribution Lists"
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DistributionLists", distributionListsSectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }

            if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReportVariables.customReportTemplate, "Mobile Devices"))
            {
                string mobileDevicesSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(exchangeClientRiskReportVariables.customReportTemplate, "Mobile Devices", IL8NHelper._getstring(_category, "S24", "Mobile Devices")); // "Mobile Devices"
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceUsers", mobileDevicesSectionTitle, sectionCount.ToString() + " - ", doc);
                sectionCount++;
            }
        } // End TableOfCantent Method

        //WORKS IN ALL
        public static void MobileDeviceUsers(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Title and text start empty and are filled by GetSectionTitleAndText from the
            // template or the defaults given. The default body text here is empty, so
            // AddSectionTextAndNewlineIfNotNullEmpty writes nothing unless a template supplies
            // text.
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Mobile Devices", IL8NHelper._getstring(_category, "S24", "Mobile Devices"), "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1"); // "Mobile Devices"

            OfficeWordAPIUtil.AddBookmark("MobileDeviceUsers", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Two tallies from the same data: device name counts for the first chart and
            // operating-system type counts for the second. The section shrinks to a centered "None
            // Detected" line only when both are empty; if just one is empty, both charts are still
            // drawn.
            Dictionary<string, int> osCounts = MobileDeviceReport2.GetMobileDeviceOsCounts(data);
            Dictionary<string, int> osTypeCounts = MobileDeviceReport2.GetMobileDeviceOsTypeCounts(data);

            if (osCounts.Count == 0 && osTypeCounts.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S5", "None Detected"), HorizontalAlignmentType.Center, false, true);
                return;
            }

            // The chart style follows the report style's chart quality. Legacy draws the smaller
            // top-five pie and inserts it at its own size. Standard2D and Transparent3D draw the
            // bigger variant, passing false or true, and scale it to 640 wide and a third of the
            // bitmap height. Any other quality value leaves the section with heading and text
            // only.
            if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bmp = ChartsAndGraphs.PieChartTopFive(osCounts, IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The legend flag is true only under Transparent3D, so inside this Legacy branch
                // it evaluates to false.
                ChartsAndGraphs.PieChartLegendTable(osCounts, doc, IL8NHelper._getstring(_category, "S64", "Mobile Device Name"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));

                // Each chart and its legend get their own page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                Bitmap bmp2 = ChartsAndGraphs.PieChartTopFive(osTypeCounts, IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ChartsAndGraphs.PieChartLegendTable(osTypeCounts, doc, IL8NHelper._getstring(_category, "S66", "Operating System"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                // The bitmaps are disposed only after both charts and both legends have been added
                // to the document.
                bmp.Dispose();
                bmp2.Dispose();
            }
            else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osCounts, IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), "", false, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Here too the legend's 3D flag evaluates to false; only the Transparent3D branch
                // below passes true to both chart and legend.
                ChartsAndGraphs.PieChartLegendTable(osCounts, doc, IL8NHelper._getstring(_category, "S64", "Mobile Device Name"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));

                OfficeWordAPIUtil.AddPageBreak(doc);

                Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeCounts, IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), "", false, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp2, 640, bmp.Height / 3, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ChartsAndGraphs.PieChartLegendTable(osTypeCounts, doc, IL8NHelper._getstring(_category, "S66", "Operating System"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                bmp.Dispose();
                bmp2.Dispose();
            }
            else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osCounts, IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), "", true, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ChartsAndGraphs.PieChartLegendTable(osCounts, doc, IL8NHelper._getstring(_category, "S64", "Mobile Device Name"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));

                OfficeWordAPIUtil.AddPageBreak(doc);

                Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeCounts, IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), "", true, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp2, 640, bmp.Height / 3, HorizontalAlignmentType.Center));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ChartsAndGraphs.PieChartLegendTable(osTypeCounts, doc, IL8NHelper._getstring(_category, "S66", "Operating System"), exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                bmp.Dispose();
                bmp2.Dispose();
            }
        } // End MobileDeviceUsers Method

        //WORKS IN ALL
        public static void DiscoveryTasks(WordDocument doc, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // A fixed checklist: the same nine rows are written whatever the data, each with a
            // check mark, a task name and a description. Only the strings and the template's title
            // and intro can change.
            string sectionTitle = "";
            string sectionText = "";

            // The default intro is the S7 string; it is written centered with its line breaks
            // preserved.
            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Discovery Tasks", IL8NHelper._getstring(_category, "S6", "Discovery Tasks"), IL8NHelper._getstring(_category, "S7", IL8NHelper._getstring(_category, "S7", "The following discovery tasks were performed:")));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1"); //DISCOVERY TASKS
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //EMPTY PARAGRAPH

            // Column widths in percent, summing to 100: a narrow check-mark column, then task and
            // description. The header's first cell stays blank above the check marks.
            int[] tableWidthPercent = { 5, 35, 60 };
            Table t = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerRow = new Paragraph[3];

            headerRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S67", "Task"), HorizontalAlignmentType.Center, true, false); // "Task"   
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S68", "Description"), HorizontalAlignmentType.Center, true, false);  // "Description"

            OfficeWordAPIUtil.CreateHeaderRow(headerRow, tableWidthPercent, "", t);
            // Each row is attached to the table before its cells get content. The cells were added
            // to the row as objects, so paragraphs added to them afterwards still show in the
            // table.
            Row dataRow1 = new Row();
            Cell dataCell1A = new Cell();
            Cell dataCell1B = new Cell();
            Cell dataCell1C = new Cell();
            dataRow1.Add(dataCell1A);
            dataRow1.Add(dataCell1B);
            dataRow1.Add(dataCell1C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow1, 1);
            dataCell1A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell1B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S10", "Exchange Properties"), HorizontalAlignmentType.Center, false, false));  // "Exchange Properties"
            dataCell1C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S11", "Document Exchange Server properties"), HorizontalAlignmentType.Center, false, false)); // "Document Exchange Server Properties"

            Row dataRow2 = new Row();
            Cell dataCell2A = new Cell();
            Cell dataCell2B = new Cell();
            Cell dataCell2C = new Cell();
            dataRow2.Add(dataCell2A);
            dataRow2.Add(dataCell2B);
            dataRow2.Add(dataCell2C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow2, 1);
            dataCell2A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell2B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S12", "Mailbox Properties"), HorizontalAlignmentType.Center, false, false));  // "Mailbox Properties"
            dataCell2C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S13", "Document all mailbox properties"), HorizontalAlignmentType.Center, false, false)); // "Document all mailbox properties"

            Row dataRow3 = new Row();
            Cell dataCell3A = new Cell();
            Cell dataCell3B = new Cell();
            Cell dataCell3C = new Cell();
            dataRow3.Add(dataCell3A);
            dataRow3.Add(dataCell3B);
            dataRow3.Add(dataCell3C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow3, 1);
            dataCell3A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell3B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S14", "User Properties"), HorizontalAlignmentType.Center, false, false));  // "User Properties"
            dataCell3C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S15", "Document all user properties"), HorizontalAlignmentType.Center, false, false)); // "Document all user properties"

            Row dataRow4 = new Row();
            Cell dataCell4A = new Cell();
            Cell dataCell4B = new Cell();
            Cell dataCell4C = new Cell();
            dataRow4.Add(dataCell4A);
            dataRow4.Add(dataCell4B);
            dataRow4.Add(dataCell4C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow4, 1);
            dataCell4A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell4B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S16", "Mailbox Permissions"), HorizontalAlignmentType.Center, false, false));  // "Mailbox Permissions"
            dataCell4C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S17", "Discover mailbox permissions by mailbox and by Active Directory user"), HorizontalAlignmentType.Center, false, false)); // "Discover mailbox permissions by mailbox and by Active Directory user"

            Row dataRow5 = new Row();
            Cell dataCell5A = new Cell();
            Cell dataCell5B = new Cell();
            Cell dataCell5C = new Cell();
            dataRow5.Add(dataCell5A);
            dataRow5.Add(dataCell5B);
            dataRow5.Add(dataCell5C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow5, 1);
            dataCell5A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell5B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S18", "Retention Policies"), HorizontalAlignmentType.Center, false, false));  // "Retention Policies"
            dataCell5C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S19", "Document all mailbox retention policies and associated mailboxes"), HorizontalAlignmentType.Center, false, false)); // "Document all mailbox retention policies and associated mailboxes"

            Row dataRow6 = new Row();
            Cell dataCell6A = new Cell();
            Cell dataCell6B = new Cell();
            Cell dataCell6C = new Cell();
            dataRow6.Add(dataCell6A);
            dataRow6.Add(dataCell6B);
            dataRow6.Add(dataCell6C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow6, 1);
            dataCell6A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell6B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S20", "Distribution Lists"), HorizontalAlignmentType.Center, false, false));    // "Distribution Lists"
            dataCell6C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S21", "Record distribution lists along with their members and associated groups"), HorizontalAlignmentType.Center, false, false));  // "Record distribution lists along with their members and associated groups"

            Row dataRow9 = new Row();
            Cell dataCell9A = new Cell();
            Cell dataCell9B = new Cell();
            Cell dataCell9C = new Cell();
            dataRow9.Add(dataCell9A);
            dataRow9.Add(dataCell9B);
            dataRow9.Add(dataCell9C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow9, 1);
            dataCell9A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell9B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S22", "Public Folders"), HorizontalAlignmentType.Center, false, false));    // "Public Folders"
            dataCell9C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S23", "Record public folders along with their members and associated groups"), HorizontalAlignmentType.Center, false, false)); // "Record public folders along with their members and associated groups" 

            Row dataRow10 = new Row();
            Cell dataCell10A = new Cell();
            Cell dataCell10B = new Cell();
            Cell dataCell10C = new Cell();
            dataRow10.Add(dataCell10A);
            dataRow10.Add(dataCell10B);
            dataRow10.Add(dataCell10C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow10, 1);
            dataCell10A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell10B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S24", "Mobile Devices"), HorizontalAlignmentType.Center, false, false));    // "Mobile Devices"
            dataCell10C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S25", "Discover and document mobile device users and devices"), HorizontalAlignmentType.Center, false, false)); // "Discover and document mobile device users and devices" 

            Row dataRow11 = new Row();
            Cell dataCell11A = new Cell();
            Cell dataCell11B = new Cell();
            Cell dataCell11C = new Cell();
            dataRow11.Add(dataCell11A);
            dataRow11.Add(dataCell11B);
            dataRow11.Add(dataCell11C);
            OfficeWordAPIUtil.AddRowToTable(t, dataRow11, 1);
            dataCell11A.Add(OfficeWordAPIUtil.Check_Mark());
            dataCell11B.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S26", "Analyze Mailbox Sizes and Quotas"), HorizontalAlignmentType.Center, false, false));   // "Analyze Mailbox Sizes and Quotas"
            dataCell11C.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S27", "Compare mailbox usage to allocated quotas."), HorizontalAlignmentType.Center, false, false));  // "Compare mailbox usage to allocated quotas."


            // The formatting passes run after every row is in place, so text size, the check-mark
            // font size of 28 and the vertical alignment cover all nine rows.
            OfficeWordAPIUtil.TableTextSize(t);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(t, 28); // Change check mark font size
            OfficeWordAPIUtil.TableAlignment(t); // Verticall align 'check mark'
            doc.Body.Add(t);
        } // End DiscoveryTasks Method

        /// <summary>
        /// Sums three checks on the data: 1 if any distribution list is empty; 2 if
        /// GetHighMailboxUtilizationCount(90) is positive, else 1 if the call with 75 is; and 1 if
        /// any mailbox lacks a quota. That gives 0 to 4 before the cap. Example: an empty list, one
        /// mailbox counted at 75 but none at 90, all quotas set gives 1 + 1 + 0 = 2, and with
        /// maxScore 1 the result is 1.
        /// </summary>
        public static int CalculateRiskScore(ExchangeAssessment2 data, int maxScore)
        {
            int returnRiskScore = 0;

            int noListMembership = data.GetEmptyDistributionListCount() > 0 ? 1 : 0;

            int largeMailboxSize = 0;
            // The 90 test comes first, so a mailbox counted at both levels adds 2, not 3.
            if (data.GetHighMailboxUtilizationCount(90) > 0)
            {
                largeMailboxSize = 2;
            }
            else if (data.GetHighMailboxUtilizationCount(75) > 0)
            {
                largeMailboxSize = 1;
            }

            int mailboxWithoutQuota = data.GetMailboxWithoutQuotaCount() > 0 ? 1 : 0;
          
            returnRiskScore = noListMembership + largeMailboxSize + mailboxWithoutQuota;
            // Math.Min caps the sum at maxScore; a negative maxScore would come back unchanged as
            // the result.
            returnRiskScore = Math.Min(returnRiskScore, maxScore);

            return returnRiskScore;
        } // End CalculateRiskScore Method

        //WORKS IN ALL
        public static List<IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList)
        {
            // Builds the current issue list. Every ExchangeIssueType value is tried once, in enum
            // order, and kept only when Issue.HasIssue returns true. Mitigation notes come from
            // the survey, and the earlier issue of the same type is passed along for comparison.
            List<IssueDetail> returnList = new List<IssueDetail>();
          
            // Maps a tag to a note from the survey category named exactly "Exchange Assessment". A
            // topic counts only with at least one tag and a non-empty note; only its first tag is
            // used, and for a repeated tag the first topic wins. Example: a topic tagged with an
            // issue type's enum name and a note sets that issue's MitigationReason to the note.
            Dictionary<string, string> exceptionDictionary = new Dictionary<string, string>();
            if (issueExceptionWorksheet != null)
            {
                foreach (Category cat in issueExceptionWorksheet.Categories)
                {
                    if (cat.Name == "Exchange Assessment")
                    {
                        foreach (Topic topic in cat.Topics)
                        {
                            if (topic.Tags.Count() > 0 && (!String.IsNullOrEmpty(topic.GetNote())))
                            {
                                string tag = topic.Tags[0];
                                if (!exceptionDictionary.ContainsKey(tag))
                                {
                                    exceptionDictionary.Add(tag, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            // Old issues indexed by type. The first detail for a type is kept and later ones are
            // ignored; a null old list leaves the index empty, so every issue gets a null old
            // issue.
            Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail> oldIssueDic = new Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail>();
            if (oldIssueList != null)
            {
                foreach (ExchangeIssueDetail oldIssue in oldIssueList)
                {
                    if (!oldIssueDic.ContainsKey(oldIssue.IssueType))
                    {
                        oldIssueDic.Add(oldIssue.IssueType, oldIssue);
                    }
                }
            }

            foreach (Issue.ExchangeIssueType issueType in Enum.GetValues(typeof(Issue.ExchangeIssueType)))
            {
                ExchangeIssueDetail issue = new ExchangeIssueDetail();
                issue.IssueType = issueType;
                // The survey tag must equal the enum name from ToString exactly, including case,
                // since the dictionary uses the default string comparer.
                if (exceptionDictionary.ContainsKey(issue.IssueType.ToString()))
                {
                    issue.MitigationReason = exceptionDictionary[issue.IssueType.ToString()];
                }

                ExchangeIssueDetail oldIssue = null;
                if (oldIssueDic.ContainsKey(issue.IssueType))
                {
                    oldIssue = oldIssueDic[issue.IssueType];
                }

                // HasIssue takes the detail by ref and may change or replace it; whatever it
                // leaves in the variable is what gets added.
                if (Issue.HasIssue(ref issue, data, oldIssue))
                {
                    returnList.Add(issue);
                }
            }
            return returnList;
        } // End GetIssueDetails Method

        //WORKS IN ALL
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Draws a risk meter from the current issues, with the old score beside it when an old
            // list exists, followed by an advisory sentence when the current score is high.
            string sectionTitle = "";
            string sectionText = "";

            // The default intro joins two localized sentences with ". "; a template may replace
            // the whole text.
            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Risk Score", IL8NHelper._getstring(_category, "S28", "Risk Score"), IL8NHelper._getstring(_category, "S59", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues") + ". " + IL8NHelper._getstring(_category, "S72", "The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1"); // RISK SCORE
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
           
            // RISK METER
            List<int> riskScoreList = new List<int>();
           
            // The order of this list is what the meter receives: current score first, old score
            // second when present.
            int riskScore = Issue.CalculateRiskScore(issueList);
            riskScoreList.Add(riskScore);
            
            string actionText = "";
            // A score of 2 or more adds the advisory sentence. Below that actionText stays empty,
            // and the closing paragraph is still added, just blank.
            if (riskScore >= 2)
                actionText = IL8NHelper._getstring(_category, "S60", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan") + ".  ";
            
            //USER UPDATED (2019/05/14)
            if (oldIssueList != null)
            {
                int oldScore = Issue.CalculateRiskScore(oldIssueList);
                riskScoreList.Add(oldScore);
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, riskScoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, actionText, HorizontalAlignmentType.Center, false, false);
        } // End RiskScore Method

        //USER UPDATED (2019/05/14)
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Groups current and old issues through IssueUtil.GetIssueList into a SortedDictionary
            // keyed by an int. It draws that as a bar graph in the chart-quality variant, then
            // explains the weighting formula and adds the matching legend table.
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Issues Summary", IL8NHelper._getstring(_category, "S35", "Issues Summary"), IL8NHelper._getstring(_category, "S36", "This section contains summary of issues detected during the Exchange Assessment. It is based on general best practices and may indicate existing issues or points of interest."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1"); // ISSUES SUMMARY
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.Center, false, false); //"This section contains summary of issues detected during the Exchange Assessment. It is based on general best practices and may indicate existing issues or points of interest.", 
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // ------------- ISSUES BAR GRAPH -------------
            SortedDictionary<int, List<IssueObj>> issuesList = IssueUtil.GetIssueList(issueList, oldIssueList);
            // Legacy inserts IssueBarGraph at its own size. The two other qualities use
            // IssueBarGraphBigger with the 3D flag false or true and scale it to 640 wide by a
            // third of the bitmap height. Each bitmap is disposed once its paragraph is in the
            // body.
            if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraph(issuesList, IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                bmp.Dispose();
            }
            else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraphBigger(issuesList, IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"), false, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));
                bmp.Dispose();
            }
            else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraphBigger(issuesList, IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"), true, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));
                bmp.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The formula line is two runs in one left-aligned paragraph: a bold label followed by
            // the plain formula text.
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S70", "Weighted Score:") + " ", true, false); //"Weighted Score: "
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S71", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false);  // "Risk Score x Number of Incidents = Total points: Total percent (%)"
            Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false);
            p1.Add(r1);
            p1.Add(r2);
            doc.Body.Add(p1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend table reads the same grouped dictionary as the graph, so its rows and the
            // bars come from one source.
            ChartsAndGraphs.IssueGraphLegendTable(issuesList, doc, exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
        } // End IssuesSummary Method

        //USER UPDATED (2019/05/14)
        public static void ExchangeSummary(WordDocument assessmentDoc, ExchangeAssessment2 data, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Builds one two-column table of labels and values. Bold header rows with a blank
            // second cell split it into groups: Exchange, mailboxes, size and quota, distribution
            // lists and retention policies.
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Exchange Summary", IL8NHelper._getstring(_category, "S38", "Exchange Summary"), "");

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionTitle, "Heading 1"); // "Exchange Summary"
            OfficeWordAPIUtil.AddBookmark("ExchangeSummary", assessmentDoc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(assessmentDoc, sectionText);

            int[] tableWidthPercent = { 50, 50 };
            Table t = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerRow = new Paragraph[2];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S58","Exchange"), HorizontalAlignmentType.Center, true, false); // "Exchange"
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, tableWidthPercent, "", t);

            //Edition
            string exchangeEdition = data.GetExchangeEditionFirstPart();
            string exchangeVersion = string.Empty;
            string license = string.Empty;
            if (data.exchangeServer.Count > 0)
            {
                exchangeVersion = ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "ExchangeVersion", "");
                exchangeEdition += " ";
                exchangeEdition += ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "Edition", "");
            }
            else
            {
                try
                {
                    if (data.users2.Count > 0)
                    {
                        ExchangeUser2 firstUser = data.users2[0];
                        if (firstUser.mailboxes.Count > 0)
                        {
                            exchangeVersion = ExchangeAssessment2.GetDictionaryValue(firstUser.mailboxes[0], "ExchangeVersion", "");
                        }
                        license = ExchangeAssessment2.GetDictionaryValue(firstUser.userDictionary, "Office 365 License", "");
                    }
                }
                catch (Exception) { }
            }

            Paragraph[] dataRow1 = new Paragraph[2];
            dataRow1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S40", "Edition"), HorizontalAlignmentType.Center, false, false);  // "Edition"
            // Indent level 1 marks a row inside a group; level 2 rows sit under the level-1 row
            // above them, as Enabled and Disabled do under Total Mailboxes.
            OfficeWordAPIUtil.ParagraphIndentation(dataRow1[0], 1);
            dataRow1[1] = OfficeWordAPIUtil.CreateParagraph(exchangeEdition, HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow1, tableWidthPercent, t);

            //Exchange version
            Paragraph[] dataRow2 = new Paragraph[2];
            dataRow2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S41", "Version Number"), HorizontalAlignmentType.Center, false, false);  // "Version Number"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow2[0], 1);
            dataRow2[1] = OfficeWordAPIUtil.CreateParagraph(exchangeVersion, HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow2, tableWidthPercent, t);

            // The license row is added only when exchangeVersion is exactly "exchange365".
            if (data.exchangeVersion == "exchange365")
            {
                Paragraph[] dataRow2b = new Paragraph[2];
                dataRow2b[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S42", "Office 365 License"), HorizontalAlignmentType.Center, false, false);  // "Office 365 License"
                OfficeWordAPIUtil.ParagraphIndentation(dataRow2b[0], 1);
                dataRow2b[1] = OfficeWordAPIUtil.CreateParagraph(license, HorizontalAlignmentType.Center, false, false);
                OfficeWordAPIUtil.CreateRow(dataRow2b, tableWidthPercent, t);
            }
            
            //Mailboxes
            Paragraph[] dataRow3 = new Paragraph[2];
            // Group headings inside the table reuse CreateHeaderRow, while value rows use
            // CreateRow.
            dataRow3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S43", "Mailboxes"), HorizontalAlignmentType.Center, true, false);   // "Mailboxes"
            dataRow3[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(dataRow3, tableWidthPercent, "", t);

            //Compute totals
            long totalUsedBytes = 0L;
            long totalQuotaBytes = 0L;
            int mailboxes = 0;
            int mailboxesEnabled = 0;
            int mailboxesDisabled = 0;

            // Only users with hasMailbox set are counted. Disabled mailboxes still add their used
            // and quota bytes to the totals and count toward mailboxes.
            foreach (var mailbox in data.users2)
            {
                if (mailbox.hasMailbox == false)
                    continue;

                totalUsedBytes += mailbox.mailboxSizeBytesUsedTotal;
                totalQuotaBytes += mailbox.mailboxSizeBytesQuota;

                if (mailbox.mailboxEnabled) mailboxesEnabled++; else mailboxesDisabled++;
                mailboxes++;
            }

            // Bytes become decimal megabytes by integer division, truncating: 2,500,000,000 bytes
            // gives 2500, and anything under 1,000,000 gives 0.
            long totalUsedMB = totalUsedBytes / 1000000L;
            long totalQuotaMB = totalQuotaBytes / 1000000L;

            //Mailboxes
            int totalWithoutQuotaCount = data.GetMailboxWithoutQuotaCount();
            // Mailboxes with quota is derived: mailboxes counted in the loop minus
            // GetMailboxWithoutQuotaCount. Example: 40 mailboxes with 3 lacking a quota shows 37.
            int totalMailboxesWithQuota = mailboxes - totalWithoutQuotaCount;

            Paragraph[] dataRow4 = new Paragraph[2];
            dataRow4[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S44", "Total Mailboxes"), HorizontalAlignmentType.Center, false, false);    // "Total Mailboxes"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow4[0], 1);
            dataRow4[1] = OfficeWordAPIUtil.CreateParagraph(mailboxes.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow4, tableWidthPercent, t);

            Paragraph[] dataRow5 = new Paragraph[2];
            dataRow5[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S45", "Enabled"), HorizontalAlignmentType.Center, false, false);  //  "# Enabled"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow5[0], 2);
            dataRow5[1] = OfficeWordAPIUtil.CreateParagraph(mailboxesEnabled.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow5, tableWidthPercent, t);

            Paragraph[] dataRow6 = new Paragraph[2];
            dataRow6[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S46", "Disabled"), HorizontalAlignmentType.Center, false, false);   // "# Disabled"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow6[0], 2);
            dataRow6[1] = OfficeWordAPIUtil.CreateParagraph(mailboxesDisabled.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow6, tableWidthPercent, t);

            Paragraph[] dataRow7 = new Paragraph[2];
            dataRow7[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S47", "Total Used Size (MB)"), HorizontalAlignmentType.Center, false, false); // "Total Used Size (MB)"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow7[0], 1);
            dataRow7[1] = OfficeWordAPIUtil.CreateParagraph(totalUsedMB.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow7, tableWidthPercent, t);

            Paragraph[] dataRow8 = new Paragraph[2];
            dataRow8[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S43", "Mailbox Size and Quota"), HorizontalAlignmentType.Center, true, false);   // "Mailbox Size and Quota"
            dataRow8[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(dataRow8, tableWidthPercent, "", t);

            Paragraph[] dataRow9 = new Paragraph[2];
            dataRow9[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S49", "Mailboxes with Quotas"), HorizontalAlignmentType.Center, false, false);   // "# Mailboxes with Quotas"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow9[0], 1);
            dataRow9[1] = OfficeWordAPIUtil.CreateParagraph(totalMailboxesWithQuota.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow9, tableWidthPercent, t);

            Paragraph[] dataRow10 = new Paragraph[2];
            dataRow10[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S50", "Total Allocated Quota Size (MB)"), HorizontalAlignmentType.Center, false, false);  // "# Total Allocated Quota Size (MB)"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow10[0], 2);
            dataRow10[1] = OfficeWordAPIUtil.CreateParagraph(totalQuotaMB.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow10, tableWidthPercent, t);

            Paragraph[] dataRow11 = new Paragraph[2];
            dataRow11[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S51", "Mailbox without Quotas"), HorizontalAlignmentType.Center, false, false);   // "# Mailbox without Quotas"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow11[0], 1);
            dataRow11[1] = OfficeWordAPIUtil.CreateParagraph(totalWithoutQuotaCount.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow11, tableWidthPercent, t);

            Paragraph[] dataRow12 = new Paragraph[2];
            dataRow12[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S20", "Distribution Lists"), HorizontalAlignmentType.Center, true, false);  // "Distribution Lists"
            dataRow12[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(dataRow12, tableWidthPercent, "", t);

            Paragraph[] dataRow13 = new Paragraph[2];
            dataRow13[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S53", "Total Lists"), HorizontalAlignmentType.Center, false, false);   // "Total Lists"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow13[0], 1);
            // Total Lists is the raw collection count, so it includes entries DistributionLists
            // leaves out of its chart, such as those with an empty name.
            dataRow13[1] = OfficeWordAPIUtil.CreateParagraph(data.distributionGroups.Count.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow13, tableWidthPercent, t);

            Paragraph[] dataRow14 = new Paragraph[2];
            dataRow14[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S54", "Lists without Members or Groups"), HorizontalAlignmentType.Center, false, false);  // "# Lists without Members or Groups"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow14[0], 2);
            dataRow14[1] = OfficeWordAPIUtil.CreateParagraph(data.GetEmptyDistributionListCount().ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow14, tableWidthPercent, t);

            Paragraph[] dataRow15 = new Paragraph[2];
            dataRow15[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S55", "Retention Policies"), HorizontalAlignmentType.Center, true, false); // "Retention Policies"
            dataRow15[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(dataRow15, tableWidthPercent, "", t);

            Paragraph[] dataRow16 = new Paragraph[2];
            dataRow16[0] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S56", "Policies"), HorizontalAlignmentType.Center, false, false);  // "# Policies"
            OfficeWordAPIUtil.ParagraphIndentation(dataRow16[0], 1);
            dataRow16[1] = OfficeWordAPIUtil.CreateParagraph(data.retentionPolicies.Count.ToString(), HorizontalAlignmentType.Right, false, false);
            OfficeWordAPIUtil.CreateRow(dataRow16, tableWidthPercent, t);
            // The table is added to the body only after every row is built.
            assessmentDoc.Body.Add(t);
        } // End ExchangeSummary Method

        //WORKS IN ALL
        public static void MailboxSizeChart(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Heading, bookmark and optional text come first. The chart itself comes from
            // TrafficAndUseReport using the size and quota dictionaries, so this method depends on
            // GetQuotaDictionaries having run in GenerateDocument.
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Mailbox Size versus Quota", IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1"); // MAILBOX SIZE VERSUS QUOTA
            OfficeWordAPIUtil.AddBookmark("MailboxSizeChart", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            try
            {
                // If the chart call throws, the section keeps its heading and text and the rest of
                // the report goes on.
                TrafficAndUseReport.AddMailboxSizeVersusQuotaBarChart(doc, data, exchangeClientRiskReportVariables.mailboxSizeDictionary, exchangeClientRiskReportVariables.mailboxQuotaDictionary, exchangeClientRiskReportVariables._reportStyle);
            }
            catch (Exception)
            {
                // Protect against bug that breaks entire report if there is no SMTP address for first user in mailbox size list
            }
        } // End MailboxSizeChart Method

        //WORKS IN ALL
        public static void DistributionLists(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReportVariables exchangeClientRiskReportVariables)
        {
            // Charts up to the twenty largest distribution lists by member count, or writes "None
            // Detected" when no named list exists.
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Distribution Lists", IL8NHelper._getstring(_category, "S20", "Distribution Lists"), ""); //DISTRIBUTION LISTS

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DistributionLists", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            try
            {
                // sort stuff
                Dictionary<string, int> distributionGroups = new Dictionary<string, int>();
                Dictionary<string, int> highestDistributionGroupsNumber = new Dictionary<string, int>();

                // The collection is walked through the non-generic IDictionary, so each key is
                // cast to string and each value to ExchangeDistributionGroup2. Entries with an
                // empty name are skipped.
                foreach (System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)data.distributionGroups)
                {
                    string dlName = (string)kvp.Key;
                    ExchangeDistributionGroup2 dlGroup = (ExchangeDistributionGroup2)kvp.Value;

                    if (dlName == "")
                        continue;

                    try
                    {
                        // Dictionary.Add throws on a repeated name; the catch keeps the first
                        // count and moves on.
                        distributionGroups.Add(dlName, dlGroup.memberList.Count);
                    }
                    catch (Exception)
                    {
                        // It is likely a duplicate key if we end up here
                    }
                }

                if (distributionGroups.Count > 0)
                {
                    // sort by size of list
                    var sortedDic =
                        from entry in distributionGroups orderby entry.Value descending select entry;

                    // The counter starts at 1 and the break follows the add, so exactly twenty
                    // entries are taken when more exist. Example: 25 lists give 20 bars; 7 lists
                    // give 7.
                    int iCounter = 1; //This will cut-off at the top 20 distribution lists
                    foreach (KeyValuePair<string, int> kvp in sortedDic.ToDictionary(x => x.Key, x => x.Value))
                    {
                        highestDistributionGroupsNumber.Add(kvp.Key, kvp.Value);

                        if (iCounter >= 20)
                            break;

                        iCounter++;
                    }

                    // Height grows with the bar count: 27 per bar plus 20, or for fewer than 10
                    // bars 30 per bar plus 55. Examples: 20 bars give 560, 10 bars give 290, 5
                    // bars give 205.
                    int chartHeight = highestDistributionGroupsNumber.Count * 27 + 20; // 27 pixels per bar plus a little extra for the axis labels and stuff
                    if (highestDistributionGroupsNumber.Count > 20)
                        chartHeight = highestDistributionGroupsNumber.Count * 27; // just make sure we don't exceed the Word page height (843 with 0.75 margins)
                    if (highestDistributionGroupsNumber.Count < 10)
                        chartHeight = highestDistributionGroupsNumber.Count * 30 + 55; // 30 pixels per bar plus a little extra for the axis labels and stuff

                    // Legacy passes the height to BarChart and inserts the image unscaled. The
                    // other two qualities use BarChartBigger with the 3D flag and scale the image
                    // to 640 wide by a third of its height.
                    if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bmp = ChartsAndGraphs.BarChart(highestDistributionGroupsNumber, IL8NHelper._getstring(_category, "S20", "Distribution Lists"), "# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"), chartHeight, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                    else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap bmp = ChartsAndGraphs.BarChartBigger(highestDistributionGroupsNumber, IL8NHelper._getstring(_category, "S20", "Distribution Lists"), "# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"), chartHeight, false, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                    else if (exchangeClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap bmp = ChartsAndGraphs.BarChartBigger(highestDistributionGroupsNumber, IL8NHelper._getstring(_category, "S20", "Distribution Lists"), "# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"), chartHeight, true, new ChartSettings(exchangeClientRiskReportVariables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S5", "None Detected"), HorizontalAlignmentType.Center, false, true);
                }
            }
            catch (Exception e)
            {
                // Any exception while building the chart is printed, and the section ends after
                // its heading and text.
                System.Console.WriteLine(e);
            }
        } //End DistributionLists Method

        /// <summary>
        /// Per-run state shared by GenerateDocument and every section method. GenerateDocument sets
        /// the style, replaces three of the dictionaries and sets lastIncludedSectionId before any
        /// section runs; only GenerateDocumentBytes sets customReportTemplate.
        /// </summary>
        public class ExchangeClientRiskReportVariables
        {
            /// <summary>
            /// Set from the caller's style in GenerateDocument; section methods read chart quality
            /// and alpha value from it.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Null unless GenerateDocumentBytes was given a template; every inclusion, title and
            /// text lookup receives it.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Filled by GetQuotaDictionaries; its Count gates both the mailbox chart section and
            /// its table-of-contents line.
            /// </summary>
            public Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
            public Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
            public Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
            /// <summary>
            /// Not reassigned in GenerateDocument; GetQuotaDictionaries receives this initialized
            /// instance by ref.
            /// </summary>
            public Dictionary<string, string> mailboxDatabaseDictionary = new Dictionary<string, string>();
            /// <summary>
            /// Empty until set from the template; compared with section names to decide whether a
            /// page break follows each section.
            /// </summary>
            public string lastIncludedSectionId = "";
        } // End ExchangeClientRiskReportVariables Class
    } // End ExchangeClientRiskReport Class
}
