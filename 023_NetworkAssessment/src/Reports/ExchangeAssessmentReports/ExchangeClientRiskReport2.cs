/*
 * Builds an Exchange risk-assessment report as a Word document and either writes it to a caller's
 * stream or returns it as bytes. GenerateDocumentBytes wraps GenerateDocument around an in-memory
 * stream. GenerateDocument sets the thread culture from the assessment and builds the page setup,
 * headers and cover. It merges computed and survey issues for the current and optional previous
 * assessment, writes a table of contents, then runs each section writer the custom template
 * includes, in a fixed order. Shared state travels in ExchangeClientRiskReport2Variables. Each
 * section's bookmark name must match the hyperlink target the table of contents writes for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util.CustomReports;
using SurveyModel = NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Every member is static, so all per-report state is carried by an
    /// ExchangeClientRiskReport2Variables instance passed into each section method rather than held
    /// in fields.
    /// </summary>
    public class ExchangeClientRiskReport2
    {
        /// <summary>
        /// Resource category used by every IL8NHelper._getstring call in this class. Each call
        /// pairs it with an S-key and the English text given as the last argument, so keys are only
        /// meaningful within this category.
        /// </summary>
        public const string _category = "Exchange Risk Report";

        /// <summary>
        /// Builds the variables object, renders into a MemoryStream and returns its contents.
        /// GenerateDocument catches its own exceptions, so a failure does not reach this caller. If
        /// it happens before the document is saved, the stream stays empty and this method returns
        /// a zero-length array.
        /// </summary>
        public static byte[] GenerateDocumentBytes(Issue.ReportParameterCollection reportParameterCollection,
                                                   Customization.ReportTheme theme,
                                                   IReportStyle reportStyle,
                                                   ExchangeAssessment2 data,
                                                   List<IssueDetail> surveyIssues,
                                                   SurveyModel.Survey issueExceptionWorksheet,
                                                   ExchangeAssessment2 oldData,
                                                   List<IssueDetail> oldSurveyIssues,
                                                   SurveyModel.Survey oldIssueExceptionWorksheet,
                                                   string reportName = "Risk Report",
                                                   bool isBaseline = false,
                                                   CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A new variables instance per call keeps the lookup dictionaries and template of one
            // report from leaking into the next.
            var exchangeClientRiskReport2Variables = new ExchangeClientRiskReport2Variables();
            exchangeClientRiskReport2Variables.customReportTemplate = passedCustomReportTemplate;

            // The whole .docx is kept in memory so it can be handed back as a single array.
            var outStream = new MemoryStream();

            GenerateDocument(reportParameterCollection, theme, 
                             reportStyle, outStream, data, surveyIssues, issueExceptionWorksheet, 
                             oldData, oldSurveyIssues, oldIssueExceptionWorksheet,exchangeClientRiskReport2Variables, reportName, isBaseline);

            // MemoryStream.ToArray copies the entire buffer regardless of the stream's current
            // position, so no seek back to the start is needed after Save.
            return outStream.ToArray();
        }

        /// <summary>
        /// Per-report state shared by GenerateDocument, TableOfCantent and every section writer.
        /// GenerateDocument fills the lookup dictionaries once, before any section runs, and the
        /// later methods only read them.
        /// </summary>
        public class ExchangeClientRiskReport2Variables
        {
            /// <summary>
            /// Assigned by GenerateDocument before any section runs. Section writers read chart
            /// quality and alpha value from it to choose and tint their charts.
            /// </summary>
            public IReportStyle _reportStyle;

            /// <summary>
            /// Null when the caller passes no template. It is handed unchanged to every
            /// CustomReportHelperNA call, which decides section inclusion, titles and section text.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Filled by ExchangeReportLogic2.GetQuotaDictionaries. Its Count decides both whether
            /// the mailbox chart section is written and whether its table-of-contents entry
            /// appears, so the two checks stay in step.
            /// </summary>
            public Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
            /// <summary>
            /// Companion to mailboxSizeDictionary, filled by the same call and passed with it to
            /// the size-versus-quota bar chart.
            /// </summary>
            public Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
            /// <summary>
            /// Filled by GetQuotaDictionaries together with the size and quota lookups.
            /// </summary>
            public Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
            /// <summary>
            /// Created with the object and then filled by GetQuotaDictionaries through a ref
            /// argument.
            /// </summary>
            public Dictionary<string, string> mailboxDatabaseDictionary = new Dictionary<string, string>();
            /// <summary>
            /// Starts empty and is set by GenerateDocument from the custom template just before the
            /// sections are written.
            /// </summary>
            public string lastIncludedSectionId = "";

        }

        /// <summary>
        /// Renders the full report into outStream. The thread culture is switched for the duration
        /// of the call and restored at the end. The caller's reportStyle is changed in place: it
        /// gets header padding 80 and portrait orientation, and the caller sees those values
        /// afterwards. Any exception is written to the console and not rethrown, so outStream may
        /// end up empty.
        /// </summary>
        public static void GenerateDocument(Issue.ReportParameterCollection reportParameterCollection,
                                            Customization.ReportTheme theme,
                                            IReportStyle reportStyle,
                                            Stream outStream,
                                            ExchangeAssessment2 data,
                                            List<IssueDetail> surveyIssues,
                                            SurveyModel.Survey issueExceptionWorksheet,
                                            ExchangeAssessment2 oldData,
                                            List<IssueDetail> oldSurveyIssues,
                                            SurveyModel.Survey oldIssueExceptionWorksheet,
                                            ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables,
                                            string reportName = "Risk Report",
                                            bool isBaseline = false)
        {
            // Captured so the culture can be put back after the try/catch. Because every exception
            // is caught inside, the restore always runs once generation ends.
            var savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The same IReportStyle object is stored for the section writers. The two property
            // assignments below therefore change the caller's instance too.
            exchangeClientRiskReport2Variables._reportStyle = reportStyle;

            exchangeClientRiskReport2Variables._reportStyle.HeaderPadding = 80;
            exchangeClientRiskReport2Variables._reportStyle.IsLandscape = false;


            try
            {
                // A null or empty culture falls back to en-US. Any other name is passed to
                // CultureInfo, and an unknown name throws. That exception is caught below, so no
                // document is saved. The chosen culture applies to all formatting done on this
                // thread until it is restored.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture =
                        new System.Globalization.CultureInfo(@"en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture =
                        new System.Globalization.CultureInfo(data.Culture);

                // Both helpers are constructed with the theme. The code below calls only static
                // members of these classes.
                var oOfficeWordAPIUtil = new OfficeWordAPIUtil(theme);
                var ofc = new ChartsAndGraphs(theme);

                // One portrait section with the shared margins carries the whole body. Styles come
                // from the modernised style set, so the "Heading 1" names used by the section
                // writers resolve against it.
                var document = new Independentsoft.Office.Word.WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = reportStyle.GetPortraitPageSize();
                document.Body.Section = section;
                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Defaults used when reportName matches neither known name. S2 supplies both the
                // header title and the cover title, so they read the same unless the template
                // overrides one of them.
                var reportNameVariable = IL8NHelper._getstring(_category, "S2", "Risk Report");
                var reportAssessmentTextVariable = IL8NHelper._getstring(_category, "S3", @"EXCHANGE ASSESSMENT");
                var reportTitleVariable = IL8NHelper._getstring(_category, "S2", "Risk Report");
                var reportAssessmentSubTitleTextVariable = IL8NHelper._getstring(_category, "S1", @"Exchange Assessment");

                // reportName only chooses which defaults and template overrides apply; it is never
                // printed itself. "Risk Report" keeps S2, "Baseline Risk Report" switches the
                // titles to S73, and any other value skips the template lookups and keeps the
                // plain defaults above.
                if (reportName == "Risk Report")
                {
                    reportNameVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Header Title",
                        IL8NHelper._getstring(_category, "S2", "Risk Report"));

                    reportAssessmentTextVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Header Assessment Text",
                        IL8NHelper._getstring(_category, "S3", @"EXCHANGE ASSESSMENT"));

                    reportTitleVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Cover Page Title",
                        IL8NHelper._getstring(_category, "S2", "Risk Report"));

                    reportAssessmentSubTitleTextVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Cover Page Assessment Text",
                        IL8NHelper._getstring(_category, "S1", @"Exchange Assessment"));
                }else if (reportName == "Baseline Risk Report")
                {
                    reportNameVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Header Title",
                        IL8NHelper._getstring(_category, "S73", "Baseline Risk Report"));

                    reportAssessmentTextVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Header Assessment Text",
                        IL8NHelper._getstring(_category, "S3", @"EXCHANGE ASSESSMENT"));

                    reportTitleVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Cover Page Title",
                        IL8NHelper._getstring(_category, "S73", "Baseline Risk Report"));

                    reportAssessmentSubTitleTextVariable = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Cover Page Assessment Text",
                        IL8NHelper._getstring(_category, "S1", @"Exchange Assessment"));
                }
                

// Header and footer take the header title and assessment text. Cover-page texts are set separately
// below.
reportStyle.SetHeadersAndFootersReportModernization(document, reportNameVariable,
                    reportAssessmentTextVariable, reportStyle, theme);

                // The cover reads ReportName as subtitle first, then title, so this must be
                // assigned before AddCoverTable runs.
                exchangeClientRiskReport2Variables._reportStyle.ReportName = new List<string>() { reportAssessmentSubTitleTextVariable, reportTitleVariable };

                // The cover table is the first content in the body; a page break then separates it
                // from the table of contents.
                exchangeClientRiskReport2Variables._reportStyle.AddCoverTable(document);

                // Data Lookup Information
                exchangeClientRiskReport2Variables.mailboxSizeDictionary = new Dictionary<string, long>();
                // The size, quota and users lookups are recreated here, so a reused variables
                // object starts this report with empty ones before they are refilled.
                exchangeClientRiskReport2Variables.mailboxQuotaDictionary = new Dictionary<string, long>();
                exchangeClientRiskReport2Variables.usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();

                // Passed by ref so the helper can fill or replace each dictionary. Both
                // TableOfCantent and MailboxSizeChart read the result, which is why this runs
                // before either of them.
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref exchangeClientRiskReport2Variables.mailboxSizeDictionary, ref exchangeClientRiskReport2Variables.mailboxQuotaDictionary,
                                                                ref exchangeClientRiskReport2Variables.usersDictionary, ref exchangeClientRiskReport2Variables.mailboxDatabaseDictionary);

                // Stays null when there is no previous assessment. Null then tells RiskScore to
                // draw a single score and IssueUtil.GetIssueList to work without a comparison
                // list.
                List<IssueDetail> oldIssues = null;

                if (oldData != null)
                {
                    // Previous issues are computed first and with no comparison list, because the
                    // current issue computation below takes them as its comparison input.
                    oldIssues = ExchangeIssueUtil.GetIssueDetails(oldData, oldIssueExceptionWorksheet, null, reportParameterCollection);

                    if (oldSurveyIssues != null)
                    {
                        // Previous survey issues are merged only when previous assessment data
                        // exists. With oldData null they are ignored.
                        oldIssues.AddRange(oldSurveyIssues);
                    }
                }

                // Current issues are computed against the previous list, which is null when there
                // was no previous assessment. Survey issues are appended after the computed ones.
                var iss = ExchangeIssueUtil.GetIssueDetails(data, issueExceptionWorksheet, oldIssues, reportParameterCollection);
                if (surveyIssues != null)
                {
                    iss.AddRange(surveyIssues);
                }

                // The baseline adjustment needs both the flag and a previous issue list; with
                // either missing, the current list is used as computed.
                if (isBaseline && oldIssues != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(iss, oldIssues);
                }
               
                // Page break, table of contents, page break. The contents page is written before
                // the sections exist and links to bookmarks that the section writers add later.
                OfficeWordAPIUtil.AddPageBreak(document);
                TableOfCantent(document, exchangeClientRiskReport2Variables.mailboxSizeDictionary, exchangeClientRiskReport2Variables);

                OfficeWordAPIUtil.AddPageBreak(document);


                // Read from the template before the section writers run.
                exchangeClientRiskReport2Variables.lastIncludedSectionId =
                    CustomReportHelperNA.GetLastIncludedSectionId(exchangeClientRiskReport2Variables.customReportTemplate);

                // Section order is fixed here and matches the order of entries in TableOfCantent.
                // For these first three sections the bookmark is added here, before the method
                // writes its own page break and heading. The later sections add their bookmark
                // inside the method, after the heading.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", document);
                    DiscoveryTasks(document, exchangeClientRiskReport2Variables);
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", document);
                    RiskScore(document, iss, oldIssues, exchangeClientRiskReport2Variables);
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark("IssueSummary", document);
                    IssuesSummary(document, iss, oldIssues, exchangeClientRiskReport2Variables);
                }

                // The table of contents links to "ExchangeSummary", the bookmark name
                // ExchangeSummary adds itself.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Exchange Summary"))
                {
                    ExchangeSummary(document, data, exchangeClientRiskReport2Variables);
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    // Same Count test as the table-of-contents entry. With no mailbox sizes the
                    // section and its link are both left out, so no link points at a missing
                    // bookmark.
                    if (exchangeClientRiskReport2Variables.mailboxSizeDictionary.Count > 0)
                    {
                        MailboxSizeChart(document, data, exchangeClientRiskReport2Variables);
                    }
                }

                
                // DistributionLists adds its own "DistributionLists" bookmark.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Distribution Lists"))
                {
                    DistributionLists(document, data, exchangeClientRiskReport2Variables);
                }

                // MobileDeviceUsers adds its own "MobileDeviceUsers" bookmark.
                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mobile Devices"))
                {
                    MobileDeviceUsers(document, data, exchangeClientRiskReport2Variables);
                }

                // Trailing page breaks or empty lines left by the last section are trimmed before
                // saving, so the document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);
                document.Save(outStream);

            }
            catch (Exception e)
            {
                // The exception is only printed. Nothing is saved to outStream if it was thrown
                // before Save.
                Console.WriteLine(e);
            }

            // Restores the caller's culture whether generation succeeded or failed.
            System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;
        }


        /// <summary>
        /// Writes a numbered list of hyperlinks to section bookmarks. Only included sections get an
        /// entry, and numbers count written entries only. For example, if the template drops Risk
        /// Score and there are no mailbox sizes, the entries are 1 Discovery Tasks, 2 Issues
        /// Summary, 3 Exchange Summary, 4 Distribution Lists, 5 Mobile Devices. Section names and
        /// bookmark names here must match those in GenerateDocument and the section writers.
        /// </summary>
        public static void TableOfCantent(WordDocument doc, Dictionary<string, long> mailboxSizeDictionary, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables)
        {
            // The two branches list the same sections. They differ only in the hyperlink helper
            // and in how the number is passed.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Running entry number, incremented only after a link is written.
                var n = 1;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Discovery Tasks",
                        IL8NHelper._getstring(_category, "S6", "Discovery Tasks"));

                    // The modernised helper takes the number as an int and formats it itself.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "DiscoveryTasks", sectionTitle, n, doc ) ;
                    n++;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Risk Score",
                        IL8NHelper._getstring(_category, "S28", "Risk Score"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "RiskScore", sectionTitle, n, doc ) ;
                    n++;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Issues Summary",
                        IL8NHelper._getstring(_category, "S35", "Issues Summary"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "IssueSummary", sectionTitle, n, doc ) ;
                    n++;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Exchange Summary"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Exchange Summary",
                        IL8NHelper._getstring(_category, "S38", "Exchange Summary"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "ExchangeSummary", sectionTitle, n, doc ) ;
                    n++;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    // The title is looked up even when the entry is skipped below; only the link
                    // and the increment depend on the size data.
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Mailbox Size versus Quota",
                        IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota"));

                    // Mirrors the check in GenerateDocument that decides whether MailboxSizeChart
                    // runs at all.
                    if (mailboxSizeDictionary.Count > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "MailboxSizeChart", sectionTitle, n, doc ) ;
                        n++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Distribution Lists"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Distribution Lists",
                        IL8NHelper._getstring(_category, "S20", "Distribution Lists"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "DistributionLists", sectionTitle, n, doc ) ;
                    n++;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mobile Devices"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Mobile Devices",
                        IL8NHelper._getstring(_category, "S24", "Mobile Devices"));

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization( "MobileDeviceUsers", sectionTitle, n, doc ) ;
                    n++;
                }
            }
            else
            {
                // Legacy layout: same order and numbering rules as the branch above.
                var n = 1;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Discovery Tasks",
                        IL8NHelper._getstring(_category, "S6", "Discovery Tasks"));

                    // The number is passed as a text prefix, for example "1 - " for the first
                    // entry.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Risk Score",
                        IL8NHelper._getstring(_category, "S28", "Risk Score"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Issues Summary",
                        IL8NHelper._getstring(_category, "S35", "Issues Summary"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Exchange Summary"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Exchange Summary",
                        IL8NHelper._getstring(_category, "S38", "Exchange Summary"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeSummary", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Mailbox Size versus Quota",
                        IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota"));

                    // Same mailbox-size gate as the modernised branch.
                    if (mailboxSizeDictionary.Count > 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxSizeChart", sectionTitle, n + " - ", doc);
                        n = n + 1;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Distribution Lists"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Distribution Lists",
                        IL8NHelper._getstring(_category, "S20", "Distribution Lists"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DistributionLists", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }

                if (CustomReportHelperNA.IncludeSection(exchangeClientRiskReport2Variables.customReportTemplate, "Mobile Devices"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        exchangeClientRiskReport2Variables.customReportTemplate, "Mobile Devices",
                        IL8NHelper._getstring(_category, "S24", "Mobile Devices"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceUsers", sectionTitle, n + " - ", doc);
                    n = n + 1;
                }
            }
        }


        /// <summary>
        /// Writes the mobile device section: title, bookmark, optional text, then two pie charts
        /// with legend tables. The first chart shows device names, the second operating system
        /// types, with a page break between them. The chart style follows the report's chart
        /// quality. headingFormatter, when given, rewrites the title before it is written.
        /// </summary>
        public static void MobileDeviceUsers(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables, Func<string, string> headingFormatter = null)
        {

            // Filled by GetSectionTitleAndText from the template, or from the S24 default title.
            var outSectionTitle = "";
            var outSectionInfo = "";
            CustomReportHelperNA.GetSectionTitleAndText(
                exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle, ref outSectionInfo,
                "Mobile Devices", IL8NHelper._getstring(_category, "S24", "Mobile Devices"));

            // Trailing breaks are removed first so the page-break heading below does not leave an
            // empty page before this section.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

            if (headingFormatter != null)
            {
                outSectionTitle = headingFormatter(outSectionTitle);
            }

            // The bookmark goes right after the heading, so the table-of-contents link lands on
            // this section's title.
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("MobileDeviceUsers", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The section text and its newline are added only when the text is neither null nor
            // empty.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, outSectionInfo);

            // Two separate count collections from MobileDeviceReport2: device names and operating
            // system types.
            var operatingSystems = MobileDeviceReport2.GetMobileDeviceOsCounts(data);
            var operatingSystemTypes = MobileDeviceReport2.GetMobileDeviceOsTypeCounts(data);

            // "None Detected" appears only when both collections are empty. If just one is empty,
            // both charts are still drawn.
            if (operatingSystems.Count == 0 && operatingSystemTypes.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S5", "None Detected"),
                    HorizontalAlignmentType.Center, false, true);
            }
            else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Legacy uses the top-five pie chart at its own size. The image lives only inside
                // the using block, after it has been added to the document.
                using (var imageOperatingSystems = ChartsAndGraphs.PieChartTopFive(
                    operatingSystems,
                    IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), ""))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(imageOperatingSystems, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // In this branch the 3D flag evaluates to false, since the quality is Legacy.
                    ReportModernUtil.PieChartLegendTableReportModernization(operatingSystems, doc,
                        IL8NHelper._getstring(_category, "S64", "Mobile Device Name"),
                        exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                        new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                        OfficeWordAPIUtil.ReportModernizationTableType);

                    // The page break keeps the second chart and its legend on a new page.
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    using (var imageOperatingSystemTypes = ChartsAndGraphs.PieChartTopFive(
                        operatingSystemTypes,
                        IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), ""))
                    {
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(imageOperatingSystemTypes, HorizontalAlignmentType.Center));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        ReportModernUtil.PieChartLegendTableReportModernization(operatingSystemTypes, doc,
                            IL8NHelper._getstring(_category, "S66", "Operating System"),
                            exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }
            }
            else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D uses the larger chart with 3D off. The image is placed 640 wide at a
                // third of its pixel height; for example, a 1500-pixel-high image is placed 500
                // high.
                using (var imageOperatingSystems = ChartsAndGraphs.PieChartTopFiveBigger(
                    operatingSystems,
                    IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), "",
                    false, new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue())))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageOperatingSystems, 640, imageOperatingSystems.Height / 3, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    ReportModernUtil.PieChartLegendTableReportModernization(operatingSystems, doc,
                        IL8NHelper._getstring(_category, "S64", "Mobile Device Name"),
                        exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                        new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                        OfficeWordAPIUtil.ReportModernizationTableType);

                    // Separates the device-name chart from the operating system chart.
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    using (var imageOperatingSystemTypes = ChartsAndGraphs.PieChartTopFiveBigger(
                        operatingSystemTypes,
                        IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), "",
                        false, new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue())))
                    {
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageOperatingSystemTypes, 640, imageOperatingSystems.Height / 3, HorizontalAlignmentType.Center));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        ReportModernUtil.PieChartLegendTableReportModernization(operatingSystemTypes, doc,
                            IL8NHelper._getstring(_category, "S66", "Operating System"),
                            exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }
            }
            else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same layout as Standard2D, but the chart builder gets true for its 3D argument.
                using (var imageOperatingSystems = ChartsAndGraphs.PieChartTopFiveBigger(
                    operatingSystems,
                    IL8NHelper._getstring(_category, "S64", "Mobile Device Names"), "",
                    true, new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue())))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(imageOperatingSystems, 640, imageOperatingSystems.Height / 3, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    ReportModernUtil.PieChartLegendTableReportModernization(operatingSystems, doc,
                        IL8NHelper._getstring(_category, "S64", "Mobile Device Name"),
                        exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                        new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                        OfficeWordAPIUtil.ReportModernizationTableType);

                    // Page break between the two Transparent3D charts.
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    using (var imageOperatingSystemTypes = ChartsAndGraphs.PieChartTopFiveBigger(
                        operatingSystemTypes,
                        IL8NHelper._getstring(_category, "S65", "Mobile Device Operating System"), "",
                        true, new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue())))
                    {
                        doc.Body.Add(
                            ChartsAndGraphs.GetParagraphFromImageScale(imageOperatingSystemTypes, 640, imageOperatingSystems.Height / 3, HorizontalAlignmentType.Center));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        ReportModernUtil.PieChartLegendTableReportModernization(operatingSystemTypes, doc,
                            IL8NHelper._getstring(_category, "S66", "Operating System"),
                            exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a fixed table of nine discovery tasks, each with a check mark, a task name and a
        /// description. No assessment data is read. The bookmark for this section is added by
        /// GenerateDocument before this call.
        /// </summary>
        public static void DiscoveryTasks(WordDocument doc, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables)
        {

            string outSectionTitle = "";
            string outSectionInfo = "";
            // Falls back to the S6 title and S7 text when the template gives no override.
            CustomReportHelperNA.GetSectionTitleAndText(
                exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle, ref outSectionInfo,
                "Discovery Tasks", IL8NHelper._getstring(_category, "S6", "Discovery Tasks"),
                IL8NHelper._getstring(_category, "S7", IL8NHelper._getstring(_category, "S7", "The following discovery tasks were performed:")));

            // Trims trailing breaks, then starts this section on a new page with a Heading 1
            // title.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The section text may span several lines; newlines are kept and the text is centred.
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, outSectionInfo, HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Relative widths for the check-mark, task and description columns; they add up to
            // 100.
            int[] columnWidth =
            {
                5,  
                35,
                60
            }; 

            // The table style follows OfficeWordAPIUtil.ReportModernizationTableType, the same
            // setting passed when each row is added.
            var Table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // The first header cell is empty because that column holds only check marks.
            Paragraph[] HeaderRowText =
            {
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S67", "Task"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S68", "Description"), HorizontalAlignmentType.Center, true)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(HeaderRowText, columnWidth, "", Table, true);




            // Each row is built from three empty cells and handed to the table helper, then filled
            // through the same Cell variables. All nine rows follow this order.
            Row tablerow1 = new Row();
            Cell cell1row1 = new Cell();
            Cell cell2row1 = new Cell();
            Cell cell3row1 = new Cell();

            tablerow1.Add(cell1row1);
            tablerow1.Add(cell2row1);
            tablerow1.Add(cell3row1);

            ReportModernUtil.AddRowToTableReportModernization(Table, tablerow1, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            // Every task row gets a check mark; no row is conditional.
            cell1row1.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S10", "Exchange Properties"),
                HorizontalAlignmentType.Center));
            cell3row1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S11", "Document Exchange Server properties"),
                HorizontalAlignmentType.Center));



            Row tablerow2 = new Row();
            Cell cell1row2 = new Cell();
            Cell cell2row2 = new Cell();
            Cell cell3row2 = new Cell();

            tablerow2.Add(cell1row2);
            tablerow2.Add(cell2row2);
            tablerow2.Add(cell3row2);

            ReportModernUtil.AddRowToTableReportModernization(Table, tablerow2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row2.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S12", "Mailbox Properties"),
                HorizontalAlignmentType.Center));
            cell3row2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S13", "Document all mailbox properties"),
                HorizontalAlignmentType.Center));



            Row tablerow3 = new Row();
            Cell cell1row3 = new Cell();
            Cell cell2row3 = new Cell();
            Cell cell3row3 = new Cell();

            tablerow3.Add(cell1row3);
            tablerow3.Add(cell2row3);
            tablerow3.Add(cell3row3);

            ReportModernUtil.AddRowToTableReportModernization(Table, tablerow3, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row3.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S14", "User Properties"),
                HorizontalAlignmentType.Center));
            cell3row3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S15", "Document all user properties"),
                HorizontalAlignmentType.Center));

            // Fourth row: mailbox permissions.
            Row tablerow4 = new Row();
            Cell cell1row4 = new Cell();
            Cell cell2row4 = new Cell();
            Cell cell3row4 = new Cell();

            tablerow4.Add(cell1row4);
            tablerow4.Add(cell2row4);
            tablerow4.Add(cell3row4);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow4, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row4.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row4.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S16", "Mailbox Permissions"),
                HorizontalAlignmentType.Center));
            cell3row4.Add(
                OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(_category, "S17", "Discover mailbox permissions by mailbox and by Active Directory user"),
                    HorizontalAlignmentType.Center));


            // Fifth row: retention policies.
            Row tablerow5 = new Row();
            Cell cell1row5 = new Cell();
            Cell cell2row5 = new Cell();
            Cell cell3row5 = new Cell();

            tablerow5.Add(cell1row5);
            tablerow5.Add(cell2row5);
            tablerow5.Add(cell3row5);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow5, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row5.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S18", "Retention Policies"),
                HorizontalAlignmentType.Center));
            cell3row5.Add(OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(_category, "S19", "Document all mailbox retention policies and associated mailboxes"), HorizontalAlignmentType.Center));


            // Sixth row reuses S20, the same key as the Distribution Lists section title.
            Row tablerow6 = new Row();
            Cell cell1row6 = new Cell();
            Cell cell2row6 = new Cell();
            Cell cell3row6 = new Cell();

            tablerow6.Add(cell1row6);
            tablerow6.Add(cell2row6);
            tablerow6.Add(cell3row6);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow6, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row6.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row6.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S20", "Distribution Lists"),
                HorizontalAlignmentType.Center));
            cell3row6.Add(
                OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(_category, "S21", "Record distribution lists along with their members and associated groups"),
                    HorizontalAlignmentType.Center));


            // Seventh row: public folders.
            Row tablerow7 = new Row();
            Cell cell1row7 = new Cell();
            Cell cell2row7 = new Cell();
            Cell cell3row7 = new Cell();

            tablerow7.Add(cell1row7);
            tablerow7.Add(cell2row7);
            tablerow7.Add(cell3row7);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow7, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row7.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row7.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S22", "Public Folders"),
                HorizontalAlignmentType.Center));
            cell3row7.Add(
                OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(_category, "S23", "Record public folders along with their members and associated groups"),
                    HorizontalAlignmentType.Center));


            // Eighth row reuses S24, the Mobile Devices section title.
            Row tablerow8 = new Row();
            Cell cell1row8 = new Cell();
            Cell cell2row8 = new Cell();
            Cell cell3row8 = new Cell();

            tablerow8.Add(cell1row8);
            tablerow8.Add(cell2row8);
            tablerow8.Add(cell3row8);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow8, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row8.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row8.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S24", "Mobile Devices"), HorizontalAlignmentType.Center));
            cell3row8.Add(
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S25", "Discover and document mobile device users and devices"), HorizontalAlignmentType.Center));


            // Ninth and last row: mailbox size and quota analysis.
            Row tablerow9 = new Row();
            Cell cell1row9 = new Cell();
            Cell cell2row9 = new Cell();
            Cell cell3row9 = new Cell();

            tablerow9.Add(cell1row9);
            tablerow9.Add(cell2row9);
            tablerow9.Add(cell3row9);

            ReportModernUtil.AddRowToTableReportModernization(
                Table, tablerow9, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            cell1row9.Add(OfficeWordAPIUtil.Check_Mark());

            cell2row9.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S26", "Analyze Mailbox Sizes and Quotas"),
                HorizontalAlignmentType.Center));
            cell3row9.Add(
                OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(_category, "S27", "Compare mailbox usage to allocated quotas."),
                    HorizontalAlignmentType.Center));


            // Text size, check-mark font size 28 and alignment are applied after all nine rows
            // exist, so they act on the complete table.
            OfficeWordAPIUtil.TableTextSize(Table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(Table, 28);
            OfficeWordAPIUtil.TableAlignment(Table);

            // The table is added to the body only once it is finished.
            doc.Body.Add(Table);



        }

        /// <summary>
        /// Writes the risk score section: title, explanatory text, a risk meter image and an
        /// optional warning sentence. The meter receives the current score and, when a previous
        /// issue list exists, the previous score as a second value.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables)
        {
            var outSectionTitle = "";
            var outSectionInfo = "";
            // The default text joins S59 and S72 with a period and space.
            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle,
                ref outSectionInfo, "Risk Score", IL8NHelper._getstring(_category, "S28", "Risk Score"),
                
                IL8NHelper._getstring(_category, "S59", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues") + @". " + IL8NHelper._getstring(_category, "S72", "The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, outSectionInfo, HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The current score always sits at index 0. The previous score, if any, is appended at
            // index 1 below, so the meter gets one or two values in that order.
            List<int> scoreList = new List<int>()
            {
                Issue.CalculateRiskScore(issueList)
            };

            var score = scoreList[0];
            var message = @"";
            // Any score of 2 or more adds the critical-issues sentence. For a score of 0 or 1 the
            // message stays empty, and the closing paragraph is written empty.
            if (score >= 2)
            {
                message = IL8NHelper._getstring(_category, "S60", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan") + @".  ";
            }

            // oldIssueList is null when there was no previous assessment, and then only one score
            // is shown.
            if (oldIssueList != null)
            {
                var i2 = Issue.CalculateRiskScore(oldIssueList);

                scoreList.Add(i2);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Both meter images are handed to the helper, which draws the score list onto the
            // document.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Written even when message is empty, so the section always ends with this paragraph.
            OfficeWordAPIUtil.AddParagraph(doc, message, HorizontalAlignmentType.Center, false, false, false);
        }

        /// <summary>
        /// Writes the issues summary: a weighted-issue bar chart, a line explaining the weighted
        /// score, and a legend table. The same issue objects feed both the chart and the legend, so
        /// they stay in step.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables)
        {
            var outSectionTitle = "";
            var outSectionInfo = "";
            CustomReportHelperNA.GetSectionTitleAndText(exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle,
                ref outSectionInfo, "Issues Summary", IL8NHelper._getstring(_category, "S35", "Issues Summary"),
                IL8NHelper._getstring(_category, "S36", "This section contains summary of issues detected during the Exchange Assessment. It is based on general best practices and may indicate existing issues or points of interest."));

            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, outSectionInfo, HorizontalAlignmentType.Center, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var riskScore = Issue.CalculateRiskScore(issueList);
            // Combines the current issues with the previous list (null when there is none) into
            // the objects used by the chart and the legend.
            var issueObjects = IssueUtil.GetIssueList(issueList, oldIssueList);
            var extraChartSettings = new ExtraChartSettingsReportModernization(true, false);


            // The chart builder depends on chart quality. Any other quality value writes no chart,
            // but the explanation and legend below still follow.
            if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Legacy bar graph, added at its own size.
                using (var image = ChartsAndGraphs.IssueBarGraph(issueObjects,
                    IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"), extraChartSettings))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image,
                        HorizontalAlignmentType.Center));
                }
            }
            else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D: larger graph, not 3D, placed 640 wide at a third of its pixel
                // height.
                using (var image = ChartsAndGraphs.IssueBarGraphBigger(issueObjects,
                    IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"),
                    false,
                    new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                    extraChartSettings))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                }
            }
            else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Transparent3D: same as Standard2D with the 3D flag set.
                using (var image = ChartsAndGraphs.IssueBarGraphBigger(issueObjects,
                    IL8NHelper._getstring(_category, "S69", "Overall Weighted Issue Score"),
                    true,
                    new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                    extraChartSettings))
                {
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // A bold label run followed by a plain run, combined into one paragraph below.
            var weightedScore_Run =  OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category, "S70", "Weighted Score:") + " ", true);
            var explanationOfTotalscore_Run = OfficeWordAPIUtil.CreateRun( 
                IL8NHelper._getstring(_category, "S71", @"Risk Score x Number of Incidents = Total points: Total percent (%)"));

            // Created with empty text so the two runs supply all of the content.
            var weightedScore_Paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            weightedScore_Paragraph.Add(weightedScore_Run);
            weightedScore_Paragraph.Add(explanationOfTotalscore_Run);
            doc.Body.Add(weightedScore_Paragraph);


            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend's 3D flag matches the chart only when the quality is Transparent3D.
            ReportModernUtil.IssueGraphLegendTableReportModernization(issueObjects, doc,
                exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()));
        }

        /// <summary>
        /// Writes a two-column summary table in five groups: Exchange edition and version (with a
        /// license row for Exchange 365), mailbox counts and sizes, quota counts, distribution list
        /// counts, and retention policy counts. Values come from the assessment data and are not
        /// cross-checked against the lookup dictionaries.
        /// </summary>
        public static void ExchangeSummary(WordDocument assessmentDoc, ExchangeAssessment2 data, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables, Func<string, string> headingFormatter = null)
        {

            var outSectionTitle = "";
            var outSectionInfo = "";
            CustomReportHelperNA.GetSectionTitleAndText(
                exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle, ref outSectionInfo,
                "Exchange Summary", IL8NHelper._getstring(_category, "S38", "Exchange Summary"));

            // The optional formatter rewrites the title before it is written and before the
            // bookmark is placed after it.
            if (headingFormatter != null)
            {
                outSectionTitle = headingFormatter(outSectionTitle);
            }

            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(assessmentDoc, outSectionTitle, "Heading 1");
            // The bookmark name must match the "ExchangeSummary" link written by TableOfCantent.
            OfficeWordAPIUtil.AddBookmark("ExchangeSummary", assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(assessmentDoc, outSectionInfo);


            // Label and value columns of equal width.
            int[] columnWidth =
            {
                50,
                50
            }; 

            var Table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Group header: bold label with an empty value cell.
            Paragraph[] HeaderRowText =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S58", "Exchange"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(HeaderRowText, columnWidth, "", Table, true);



            // Starts from the data's edition text. If a server exists, a space and that server's
            // Edition value are appended; an empty Edition leaves a trailing space.
            var editionFirstPart = data.GetExchangeEditionFirstPart();

            var version = String.Empty;
            var license = string.Empty;


            // Only the first server is read for version and edition. Without servers, version
            // comes from the first user's first mailbox and the license from that user's
            // dictionary.
            if (data.exchangeServer.Count > 0)
            {
                var es = data.exchangeServer[0];
                version = ExchangeAssessment2.GetDictionaryValue(es, "ExchangeVersion");

                editionFirstPart += " ";
                editionFirstPart += ExchangeAssessment2.GetDictionaryValue(es,"Edition");

            }
            else
            {
                // Any exception while reading user data is ignored. version and license keep
                // whatever they held when it was thrown, possibly empty.
                try
                {
                    if (data.users2.Count > 0)
                    {
                        var eu = data.users2[0];

                        if(eu.mailboxes.Count > 0)
                        {
                            version = ExchangeAssessment2.GetDictionaryValue(eu.mailboxes[0], "ExchangeVersion");
                        }

                        
                        // The license is read only on this no-server path; when servers exist it
                        // stays empty.
                        license = ExchangeAssessment2.GetDictionaryValue(eu.userDictionary, "Office 365 License");
                    }

                }
                catch (Exception)
                {

                }
            }

            Paragraph[] editionRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S40", "Edition"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(editionFirstPart, HorizontalAlignmentType.Right)
            };

            // Indentation level 1 marks a row under the group header; level 2 marks a sub-row of
            // the row above it.
            OfficeWordAPIUtil.ParagraphIndentation(editionRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(editionRow, columnWidth, Table, "", 1);




            Paragraph[] versionRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S41", "Version Number"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(version, HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(versionRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(versionRow, columnWidth, Table, "", 1);


            // The license row is added only when exchangeVersion is exactly "exchange365".
            if (data.exchangeVersion == "exchange365")
            {
                Paragraph[] licenseRow =
                {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S42", "Office 365 License"),
                        HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(license, HorizontalAlignmentType.Center)
                };
                OfficeWordAPIUtil.ParagraphIndentation(licenseRow[0], 1);
                ReportModernUtil.CreateRowReportModernization(licenseRow, columnWidth, Table, "", 1);
            }

            Paragraph[] MailboxHeaderRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S43", "Mailboxes"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(MailboxHeaderRow, columnWidth, "", Table, true);


            // Byte totals are kept in long, since summing many mailboxes can exceed the int range.
            long mailboxSizeTotal = 0;
            long mailboxQuotaTotal = 0;

            var totalMbx = 0;
            var totalDisabled = 0;
            var totalEnabled = 0;

            foreach (var user in data.users2)
            {
                // Users without a mailbox are skipped entirely, so totalEnabled + totalDisabled
                // always equals totalMbx.
                if (!user.hasMailbox)
                    continue;

                // Used bytes and quota bytes are summed over every user with a mailbox, whether it
                // is enabled or not.
                mailboxSizeTotal = mailboxSizeTotal + user.mailboxSizeBytesUsedTotal;
                mailboxQuotaTotal = mailboxQuotaTotal + user.mailboxSizeBytesQuota;

                if (user.mailboxEnabled)
                    totalEnabled++;
                else
                    totalDisabled++;

                totalMbx++;
            }

            // Integer division by 1,000,000, so the value is in decimal megabytes and truncated.
            // For example, 2,499,999 bytes shows as 2.
            var mailboxSize = mailboxSizeTotal/1000000;
            var mailboxQuota = mailboxQuotaTotal/ 1000000;

            // The count without quotas comes from the data helper rather than from the loop above;
            // hasQuotaCount is the remainder. For example, 120 mailboxes with 20 without quotas
            // gives 100.
            var withoutQuotaCount = data.GetMailboxWithoutQuotaCount();

            var hasQuotaCount = totalMbx - withoutQuotaCount;


            Paragraph[] totalMbxRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S44", "Total Mailboxes"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(totalMbx.ToString(), HorizontalAlignmentType.Right)
            };

            OfficeWordAPIUtil.ParagraphIndentation(totalMbxRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(totalMbxRow, columnWidth, Table, "", 1);




            // Enabled and disabled counts are indented one level deeper, under Total Mailboxes.
            Paragraph[] totalMbxEnabledRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S45", "Enabled"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(totalEnabled.ToString(), HorizontalAlignmentType.Right)
            };

            OfficeWordAPIUtil.ParagraphIndentation(totalMbxEnabledRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(totalMbxEnabledRow, columnWidth, Table, "", 1);




            Paragraph[] totalMbxDisabledRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S46", "Disabled"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(totalDisabled.ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(totalMbxDisabledRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(totalMbxDisabledRow, columnWidth, Table, "", 1);




            // Total used size in megabytes, from mailboxSizeTotal.
            Paragraph[] mailboxSizeRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S47", "Total Used Size (MB)"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(mailboxSize.ToString(), HorizontalAlignmentType.Right)
            };

            OfficeWordAPIUtil.ParagraphIndentation(mailboxSizeRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(mailboxSizeRow, columnWidth, Table, "", 1);


            // Starts the quota group with its own header row.
            Paragraph[] MailboxQuotaHeaderRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S43", "Mailbox Size and Quota"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(MailboxQuotaHeaderRow, columnWidth, "", Table, true);




            Paragraph[] mailboxesQuotaYesRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S49", "Mailboxes with Quotas"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(hasQuotaCount.ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(mailboxesQuotaYesRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(mailboxesQuotaYesRow, columnWidth, Table, "", 1);




            // Indented under "Mailboxes with Quotas". The value is still the quota sum over every
            // mailbox user counted in the loop.
            Paragraph[] mailboxQuotaRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S50", "Total Allocated Quota Size (MB)"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(mailboxQuota.ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(mailboxQuotaRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(mailboxQuotaRow, columnWidth, Table, "", 1);




            // Back at level 1, next to the with-quotas row.
            Paragraph[] mailboxesQuotaNoRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S51", "Mailbox without Quotas"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(withoutQuotaCount.ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(mailboxesQuotaNoRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(mailboxesQuotaNoRow, columnWidth, Table, "", 1);




            Paragraph[] dListsHeaderRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S20", "Distribution Lists"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(dListsHeaderRow, columnWidth, "", Table, true);


            // Counts every entry in distributionGroups, including any with an empty key that the
            // Distribution Lists chart skips.
            Paragraph[] dListsTotalRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S53", "Total Lists"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(data.distributionGroups.Count.ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(dListsTotalRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(dListsTotalRow, columnWidth, Table, "", 1);




            // Empty-list count comes from the data helper.
            Paragraph[] dListsEmptyRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S54", "Lists without Members or Groups"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(data.GetEmptyDistributionListCount().ToString(), HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(dListsEmptyRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(dListsEmptyRow, columnWidth, Table, "", 1);

            Paragraph[] policyHeaderRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S55", "Retention Policies"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(policyHeaderRow, columnWidth, "", Table, true);


            // Retention policy count, taken directly from the collection.
            Paragraph[] policyTotalRow =
            {
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(_category, "S56", "Policies"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(data.retentionPolicies.Count.ToString() ?? "", HorizontalAlignmentType.Right)
            };
            OfficeWordAPIUtil.ParagraphIndentation(policyTotalRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(policyTotalRow, columnWidth, Table, "", 1);


            // The finished table is added to the document in one step, after all of its rows.
            assessmentDoc.Body.Add(Table);

        }

        /// <summary>
        /// Writes the size-versus-quota section. GenerateDocument calls it only when
        /// mailboxSizeDictionary has entries. The chart itself is drawn by TrafficAndUseReport2
        /// from the two lookup dictionaries filled earlier.
        /// </summary>
        public static void MailboxSizeChart(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables, Func<string, string> headingFormatter = null)
        {
            // Mailbox Size and Quota

            var outSectionTitle = "";
            var outSectionInfo = "";
            CustomReportHelperNA.GetSectionTitleAndText(
                exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle, ref outSectionInfo,
                "Mailbox Size versus Quota", IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota"));

            if (headingFormatter != null)
            {
                outSectionTitle = headingFormatter(outSectionTitle);
            }

            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            // The bookmark matches the "MailboxSizeChart" link, which TableOfCantent writes under
            // the same size check.
            OfficeWordAPIUtil.AddBookmark("MailboxSizeChart", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, outSectionInfo);

            // If the chart fails, the exception is dropped and the section keeps its heading and
            // text without a chart.
            try
            {
                TrafficAndUseReport2.AddMailboxSizeVersusQuotaBarChartReportModernization(doc, data,
                    exchangeClientRiskReport2Variables.mailboxSizeDictionary,
                    exchangeClientRiskReport2Variables.mailboxQuotaDictionary,
                    exchangeClientRiskReport2Variables._reportStyle);
            }
            catch (Exception)
            {
                // ignored!
            }

        }

        /// <summary>
        /// Writes a horizontal bar chart of up to 20 distribution groups with the most members,
        /// largest first. The chart height grows with the number of groups shown. With no usable
        /// groups it prints "None Detected". Any exception after the heading is printed to the
        /// console, leaving the section with its heading only.
        /// </summary>
        public static void DistributionLists(WordDocument doc, ExchangeAssessment2 data, ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables, Func<string, string> headingFormatter = null)
        {
            // Top 20 Distribution Groups highest with highest User Memberships

            string outSectionTitle = "";
            string outSectionInfo = "";
            CustomReportHelperNA.GetSectionTitleAndText(
                exchangeClientRiskReport2Variables.customReportTemplate, ref outSectionTitle, ref outSectionInfo,
                "Distribution Lists", IL8NHelper._getstring(_category, "S20", "Distribution Lists"));

            if (headingFormatter != null)
            {
                outSectionTitle = headingFormatter(outSectionTitle);
            }

            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, outSectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DistributionLists", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, outSectionInfo);

            try
            {
                // groupList maps every group name to its member count; memberList holds the top 20
                // of those, in chart order.
                Dictionary<string, int> groupList = new Dictionary<string, int>();
                Dictionary<string, int> memberList = new Dictionary<string, int>();
                // distributionGroups is walked through the non-generic enumerator. Keys are cast
                // to string and values to ExchangeDistributionGroup2, and a failed cast is caught
                // by the outer handler.
                System.Collections.IDictionaryEnumerator entry2 = data.distributionGroups.GetEnumerator();
                while (entry2.MoveNext())
                {
                    String key = (string) entry2.Key;
                    ExchangeDistributionGroup2 s = (ExchangeDistributionGroup2) entry2.Value;
                    // Groups with an empty name are left out of the chart.
                    if (key == "")
                    {
                        continue;
                    }

                    try
                    {
                        // Add throws for a null member list or a key already present. The catch
                        // drops just that group and the loop carries on.
                        groupList.Add(key, s.memberList.Count);
                    }
                    catch (Exception)
                    {
                        // ignored!
                    }
                }

                // Checked after the empty-key filter, so a collection holding only unnamed groups
                // still shows "None Detected".
                if (groupList.Count > 0)
                {
                    // Sorted by member count, highest first. LINQ ordering is stable, so groups
                    // with equal counts keep their enumeration order.
                    var sortedDict = from entry in groupList orderby entry.Value descending select entry;

                    // The loop below enumerates this dictionary expecting the descending order
                    // produced by the sort.
                    Dictionary<string, int> new_memberlist = sortedDict.ToDictionary(x => x.Key, x => x.Value);

                    // i counts groups added. The break comes after the add when i reaches 20, so
                    // exactly 20 groups are kept when more exist.
                    var i = 1;
                    foreach (var pair in new_memberlist)
                    {
                        memberList.Add(pair.Key, pair.Value);
                        if (i >= 20)
                        {
                            break;
                        }

                        i++;
                    }

                    // Height in chart units: 27 per bar plus 20, or 30 per bar plus 55 for fewer
                    // than 10 bars. For example, 5 groups give 205, 15 give 425 and 20 give 560.
                    var rpt2chartHeight = memberList.Count*27 + 20;
                    if (memberList.Count > 20) rpt2chartHeight = memberList.Count*27;
                    if (memberList.Count < 10) rpt2chartHeight = memberList.Count*30 + 55;

                    // Settings shared by all three chart styles below.
                    var extraChartSettings = new ExtraChartSettingsReportModernization( true, true, true, -1 );

                    // As in the other sections, an unmatched quality value writes no chart.
                    if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        using (var image = ChartsAndGraphs.BarChart(memberList,
                            IL8NHelper._getstring(_category, "S20", "Distribution Lists"),
                            @"# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"),
                            rpt2chartHeight,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            extraChartSettings))
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Center));
                        }
                    }
                    else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        // Standard2D: larger chart, 3D off, placed 640 wide at a third of its
                        // pixel height.
                        using (var image = ChartsAndGraphs.BarChartBigger(memberList,
                            IL8NHelper._getstring(_category, "S20", "Distribution Lists"),
                            @"# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"),
                            rpt2chartHeight,
                            false,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            extraChartSettings))
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                        }
                    }
                    else if (exchangeClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        // Transparent3D: same as Standard2D with the 3D flag on.
                        using (var image = ChartsAndGraphs.BarChartBigger(memberList,
                            IL8NHelper._getstring(_category, "S20", "Distribution Lists"),
                            @"# " + IL8NHelper._getstring(_category, "S52", "of Members/Groups"),
                            rpt2chartHeight,
                            true,
                            new ChartSettings(exchangeClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                            extraChartSettings))
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                        }
                    }

                }
                else
                {
                    // Printed when no named group could be added.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S5", "None Detected"),
                        HorizontalAlignmentType.Center, false, true);
                }
            }
            catch (Exception a)
            {
                // Only printed; the section keeps its heading and any text already written.
                Console.WriteLine(a);
            }
        }
    }


}
