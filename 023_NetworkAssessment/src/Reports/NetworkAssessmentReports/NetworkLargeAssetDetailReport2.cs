/*
 * Builds an asset detail report as a Word document from assessment data and writes it out through
 * a page chunk manager. GenerateAssetDetailDocument sets the thread culture and lays out a
 * portrait page with styles, headers, a cover and a table of contents. It then gathers the issue
 * list and emits numbered sections: one per domain or workgroup, one for computers outside any
 * domain, then printers and network devices. A fresh NetworkLargeAssetDetailReportVariables object
 * carries the state shared across these methods, such as per-domain computer dictionaries,
 * per-computer issue lookups, chunk counters and timing stamps. A custom report template, when
 * given, decides which sections appear and supplies their titles and text. The ref section counter
 * numbers the sections, and failures are logged rather than thrown.
 */
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using MindFusion.Gauges;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Web.UI.WebControls;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup here, paired with a string id
        /// and an English fallback.
        /// </summary>
        public const string category = "Asset Detail";

        public const bool withHyperLinks = true;
        public const string _defaultFontName = "Calibri";
        public const int tableFontSize = 18;
        private const int everyTh = 100;

        /// <summary>
        /// Writes timing paragraphs into the document itself, so the figures appear in the
        /// generated report. When MEASURE_TIME is set it adds four paragraphs per call: current
        /// time, previous stamp, seconds since the previous call, and seconds since startTimeStamp.
        /// It then moves prevTimeStamp forward, so each Diff covers only the gap since the last
        /// call. Example: with the previous stamp 5 s after start and now 8 s after start, Diff is
        /// 3 and Total is 8.
        /// </summary>
        public static void ADDBENCHMARKTIMESTAMP(WordDocument doc, string eventDetails, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            if (networkLargeAssetDetailReportVariables.MEASURE_TIME)
            {

                var currTime = DateTime.Now;
                var paraCurr = OfficeWordAPIUtil.CreateParagraph(eventDetails + "    Curr: " + currTime.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, true);
                doc.Body.Add(paraCurr);
                var paraPrev = OfficeWordAPIUtil.CreateParagraph(eventDetails + "    Prev: " + networkLargeAssetDetailReportVariables.prevTimeStamp.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, true);
                doc.Body.Add(paraPrev);
                // TotalSeconds keeps the fractional part, so sub-second gaps show as decimals
                // formatted with the thread culture set by the caller.
                var timeDiff = currTime - networkLargeAssetDetailReportVariables.prevTimeStamp;
                var paraDiff = OfficeWordAPIUtil.CreateParagraph(eventDetails + "        Diff: " + timeDiff.TotalSeconds.ToString() + " seconds", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, true);
                doc.Body.Add(paraDiff);

                var timeDiffFromStart = currTime - networkLargeAssetDetailReportVariables.startTimeStamp;
                var paraTotal = OfficeWordAPIUtil.CreateParagraph(eventDetails + "            Total: " + timeDiffFromStart.TotalSeconds.ToString() + " seconds", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, true);
                doc.Body.Add(paraTotal);

                networkLargeAssetDetailReportVariables.prevTimeStamp = currTime;
            }
        }

        /// <summary>
        /// Builds the whole report in one pass and saves it at the end. Section order is fixed:
        /// cover, table of contents, domains and workgroups, no-domain computers, printers, then
        /// network devices. The template only hides sections or renames them. Nothing is returned.
        /// Success shows up as the chunk saved through pcm, and failure only as a log entry.
        /// </summary>
        public static void GenerateAssetDetailDocument(ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, bool isHipaa, Survey.Model.Survey survey, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, AssessmentData oldData, Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string reportName = "Risk Report", bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A new variables object for each call, so dictionaries, counters and timestamps never
            // carry over from one report run to another.
            var networkLargeAssetDetailReportVariables = new NetworkLargeAssetDetailReportVariables();

            networkLargeAssetDetailReportVariables.customReportTemplate = passedCustomReportTemplate;

            networkLargeAssetDetailReportVariables.theIssuesWithExceptions = new Dictionary<string, string>();
            // Counters used while computer tables are added. They start over here because the
            // object is new.
            networkLargeAssetDetailReportVariables.lastComputerCount = 1;
            networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable = 0;

            networkLargeAssetDetailReportVariables.startTimeStamp = DateTime.Now;
            networkLargeAssetDetailReportVariables.prevTimeStamp = DateTime.Now;
            // Off by default, so ADDBENCHMARKTIMESTAMP adds nothing to the report. Setting it to
            // true inserts four timing paragraphs at each benchmark call below.
            networkLargeAssetDetailReportVariables.MEASURE_TIME = false;

            networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = new Dictionary<string, int>();
            networkLargeAssetDetailReportVariables.domainNameComputersDictionary = new Dictionary<string, Dictionary<string, int>>();
            networkLargeAssetDetailReportVariables.domainNameComputerNamesDictionary = new Dictionary<string, List<string>>();
            networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary = new Dictionary<int, System.Collections.Generic.List<IssueDetail>>();
            networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary = new Dictionary<int, System.Collections.Generic.List<IssueDetail>>();

            networkLargeAssetDetailReportVariables.lastChunkNumber = 1;
            networkLargeAssetDetailReportVariables.computerNumForChunk = 1;
            networkLargeAssetDetailReportVariables.totalComputerCount = 0;

            // Lookup of issues that have exceptions, built from the exception worksheet and stored
            // for the table-writing methods.
            networkLargeAssetDetailReportVariables.theIssuesWithExceptions = NetworkIssueUtil.GetIssuesWithExceptionsDict(issueExceptionWorksheet);

            networkLargeAssetDetailReportVariables._reportStyle = reportStyle;

            // Saved before the try block and restored after the catch, so the caller's culture
            // comes back whether generation succeeds or the exception is logged.
            var oldculture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Forced to portrait before the page size is read from the same style object.
            networkLargeAssetDetailReportVariables._reportStyle.IsLandscape = false;

            try
            {
                // Culture drives how dates and numbers are formatted in the report. An empty
                // culture falls back to en-US. An unknown culture name makes the CultureInfo
                // constructor throw, and that lands in the catch below.
                if (String.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                reportStyle.SetRunDateAd(data, false);
                data.reportStyle.SetRunDateAd(data, false);
                var x = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cag = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                // Margins come from the shared OfficeWordAPIUtil setting and the page size from
                // the style, both applied to the body's single section.
                Independentsoft.Office.Word.Sections.PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = networkLargeAssetDetailReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Assigning StyleDefinitions replaces the style set, so the list style is created
                // afterwards on the same document and is not lost.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);


                var headerTitle = IL8NHelper._getstring(category, "S1", "Asset Detail Report");
                var headerAssessmentText = IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");
                var coverPageTitle = IL8NHelper._getstring(category, "S1", "Asset Detail Report");
                var coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "Network Assessment");
                // Each value is the template's text for the named key when present, otherwise the
                // localized default. So "Header Title" falls back to S1, "Asset Detail Report".
                headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Asset Detail Report"));
                headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Asset Detail Report"));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));

                // Headers and footers are set before any body content, using the possibly
                // customized title and assessment text.
                reportStyle.SetHeadersAndFootersReportModernization(doc, headerTitle, headerAssessmentText, reportStyle, theme, "");

                // Cover lines in order: assessment text first, then title. The list is assigned
                // just before AddCoverTable, which is given no title of its own.
                reportStyle.ReportName = new List<string>() { coverPageAssessmentText, coverPageTitle };
                reportStyle.AddCoverTable(doc);

                // A template with a non-empty TemplateName renames the report. A null template or
                // an empty name keeps the default.
                networkLargeAssetDetailReportVariables.nameOfReport = "Asset Detail Report";
                if (passedCustomReportTemplate != null)
                {
                    if (!String.IsNullOrEmpty(passedCustomReportTemplate.TemplateName))
                    {
                        networkLargeAssetDetailReportVariables.nameOfReport = passedCustomReportTemplate.TemplateName;
                    }
                }

                networkLargeAssetDetailReportVariables.reportName = headerTitle;
                networkLargeAssetDetailReportVariables.moduleName = headerAssessmentText;

                // The page break keeps the table of contents off the cover page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                NetworkLargeAssetDetailReport2.TableofContents(doc, data, pcm, networkLargeAssetDetailReportVariables);

                // Records the template's last included section id in the shared variables, where
                // it can be read by methods that receive them.
                networkLargeAssetDetailReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkLargeAssetDetailReportVariables.customReportTemplate);


                data.BuildDetectByServiceList(savedServices);
                ADDBENCHMARKTIMESTAMP(doc, "bef issuelist", networkLargeAssetDetailReportVariables);
                // The two per-computer issue dictionaries created above are passed in with the
                // shared variables. The returned list is then handed unchanged to every computer
                // table below.
                List<IssueDetail> issueList = GetIssueDetails(data, issueExceptionWorksheet, null, reportStyle, savedServices, reportParameterCollection, networkLargeAssetDetailReportVariables, networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary, networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary);
                ADDBENCHMARKTIMESTAMP(doc, "aft issuelist", networkLargeAssetDetailReportVariables);

                // Running section number, starting at 1 and passed by ref into the section
                // methods. Example: two included domains, some no-domain computers, printers and
                // devices give headings 1 and 2, then 3, 4 and 5. Excluded sections take no
                // number.
                int count = 1;
                // Section keys include the trailing ": " and must match the template's keys
                // exactly. The domain name is appended to the title later.
                var includeSectionDomain = CustomReportHelperNA.IncludeSection(
                                networkLargeAssetDetailReportVariables.customReportTemplate,
                                "Domain: "
                            );
                var includeSectionWorkgroup = CustomReportHelperNA.IncludeSection(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "Workgroup: "
                                );
                var includeSectionNoDomain = CustomReportHelperNA.IncludeSection(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "No Domain"
                                );

                // Default titles end in ": " so the heading reads like "1 - Domain: " followed by
                // the domain name.
                string sectionTitleDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                                                networkLargeAssetDetailReportVariables.customReportTemplate,
                                                "Domain: ",
                                                IL8NHelper._getstring(category, "S6", "Domain") + ": "
                                            );
                string sectionTitleWorkgroup = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                                        networkLargeAssetDetailReportVariables.customReportTemplate,
                                        "Workgroup: ",
                                        IL8NHelper._getstring(category, "S294", "Workgroup") + ": "
                                    );
                // The no-domain default title is the same "other" string used as the pseudo domain
                // name in AddNoDomainSection.
                string sectionTitleNoDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                                        networkLargeAssetDetailReportVariables.customReportTemplate,
                                        "No Domain",
                                        NetworkLargeFullDetail2.GetOtherString()
                                    );

                // Section body text defaults to empty. The Add...IfNotNullEmpty helpers then write
                // nothing for it.
                string sectionTextDomain = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                                networkLargeAssetDetailReportVariables.customReportTemplate,
                                "Domain: ",
                                ""
                            );
                string sectionTextWorkgroup = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "Workgroup: ",
                                    ""
                                );
                string sectionTextNoDomain = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "No Domain",
                                    ""
                                );


                if (data != null)
                {
                    ADDBENCHMARKTIMESTAMP(doc, "bef getdom", networkLargeAssetDetailReportVariables);
                    // Domains and workgroups come back together. AddDomainsSection tells them
                    // apart by IsWorkgroup.
                    List<SqlDomain> domains = data.GetDomains();
                    ADDBENCHMARKTIMESTAMP(doc, "af getdom", networkLargeAssetDetailReportVariables);

                    ADDBENCHMARKTIMESTAMP(doc, "bef getlis", networkLargeAssetDetailReportVariables);
                    ADDBENCHMARKTIMESTAMP(doc, "af getlis", networkLargeAssetDetailReportVariables);

                    // count is passed by ref, so the no-domain section numbers on from the last
                    // domain or workgroup written.
                    AddDomainsSection(ref doc, pcm, theme, domains, ref count, includeSectionDomain, sectionTitleDomain, sectionTextDomain,
                       includeSectionWorkgroup, sectionTitleWorkgroup, sectionTextWorkgroup, networkLargeAssetDetailReportVariables, data, isHipaa, issueList, reportStyle, savedServices);

                    AddNoDomainSection(ref doc, pcm, theme, includeSectionNoDomain, networkLargeAssetDetailReportVariables, ref count, sectionTitleNoDomain, sectionTextNoDomain, data, isHipaa, issueList, reportStyle, savedServices);

                    var printerIncluded = CustomReportHelperNA.IncludeSection(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "Printers"
                                );
                    if (printerIncluded)
                    {
                        string sectionTitlePrinters = "";
                        string sectionTextPrinters = "";
                        CustomReportHelperNA.GetSectionTitleAndText(
                                        networkLargeAssetDetailReportVariables.customReportTemplate,
                                        ref sectionTitlePrinters,
                                        ref sectionTextPrinters,
                                        "Printers",
                                        IL8NHelper._getstring(category, "S8", "Printers"),
                                        ""
                                    );


                        // The bookmark uses the localized "Printers" string, not the custom title,
                        // so its name does not change when the template renames the section.
                        NetworkLargeAssetDetailReport2.AddBookmark(IL8NHelper._getstring(category, "S8", "Printers"), doc, pcm);
                        // Post-increment: the heading uses the current number and count moves on
                        // for the next section.
                        OfficeWordAPIUtil.AddPageBreakH1(doc, (count++) + " - " + sectionTitlePrinters);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTextPrinters);
                        List<Table> printTables = NetworkFullDetail2.AddPrintersSection(doc, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize);
                    }

                    var devicesIncluded = CustomReportHelperNA.IncludeSection(
                                    networkLargeAssetDetailReportVariables.customReportTemplate,
                                    "Network Devices"
                                );
                    if (devicesIncluded)
                    {
                        string sectionTitleNetworkDevices = "";
                        string sectionTextNetworkDevices = "";
                        CustomReportHelperNA.GetSectionTitleAndText(
                                        networkLargeAssetDetailReportVariables.customReportTemplate,
                                        ref sectionTitleNetworkDevices,
                                        ref sectionTextNetworkDevices,
                                        "Network Devices",
                                        IL8NHelper._getstring(category, "S10", "Network Devices"),
                                        ""
                                    );

                        // The bookmark name comes from S9 "Devices" while the heading uses S10
                        // "Network Devices"; the two strings are separate.
                        NetworkLargeAssetDetailReport2.AddBookmark(IL8NHelper._getstring(category, "S9", "Devices"), doc, pcm);
                        // Unlike printers, count is not incremented here. The same number is
                        // passed to AddDevicesTableNew and count is only advanced after the table
                        // is written.
                        OfficeWordAPIUtil.AddPageBreakH1(doc, (count) + " - " + sectionTitleNetworkDevices);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTextNetworkDevices);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        AddDevicesTableNew(doc, data, count, pcm, networkLargeAssetDetailReportVariables);
                        count++;
                    }

                }
                // Trailing page breaks or newlines are removed before saving, so the document does
                // not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // Inside the try, so when an earlier step throws, this final save is skipped and
                // only the log entry remains.
                pcm.SaveChunk(doc);
            }
            catch (Exception ex)
            {
                // Swallows every exception: the caller gets no error, and the culture is still
                // restored below.
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }
            //return back to previous culture
            System.Threading.Thread.CurrentThread.CurrentCulture = oldculture;
        }



        /// <summary>
        /// Writes one numbered section for each domain or workgroup that the template includes.
        /// Excluded entries are skipped with continue before count++, so numbering stays
        /// contiguous. Each included entry gets a bookmark, a page-break heading, optional body
        /// text, and then either a computers table or a no-computers message.
        /// </summary>
        public static void AddDomainsSection(ref WordDocument doc, PageChunkManager pcm, ReportTheme theme, List<NetworkAssessment.SQLite.Data.SqlDomain> domains,
            ref int count, bool hasDomainCRS, string sectionTitleDomain, string sectionTextDomain,
            bool hasWorkgroupCRS, string sectionTitleWorkgroup, string sectionTextWorkgroup,
            NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables,
            AssessmentData data, bool isHipaa, List<NetworkAssessment.Util.IssueDetail> issueList,
            IReportStyle reportStyle, string[] savedServices)
        {
            foreach (var domain in domains)
            {
                if (!domain.IsWorkgroup)
                {
                    // Real domains depend on the "Domain: " inclusion flag and workgroups on the
                    // "Workgroup: " flag, so one kind can be hidden while the other is shown.
                    if (hasDomainCRS)
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, doc);
                        OfficeWordAPIUtil.AddPageBreakH1(doc, count + " - " + sectionTitleDomain + domain.Name);
                        OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextDomain);
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    if (hasWorkgroupCRS)
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, doc);
                        OfficeWordAPIUtil.AddPageBreakH1(doc, count + " - " + sectionTitleWorkgroup + domain.Name);
                        OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextWorkgroup);
                    }
                    else
                    {
                        continue;
                    }

                }


                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                // The indexer needs an entry keyed by domain.Name to already exist. A missing key
                // throws KeyNotFoundException, which ends the report in the caller's catch. An
                // entry with zero computers still gets its heading, followed by the message.
                if (networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name].Count < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "No computers with asset information found on this domain. There may be no computer in the domain or all computers are offline or inaccessible."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true);
                }
                else
                {
                    ADDBENCHMARKTIMESTAMP(doc, "bef AddComputersTable(ref doc, domain.name, computersDictionary, data, count, scanRecords, isHipaa, issueList, reportStyle, savedServices, pcm);", networkLargeAssetDetailReportVariables);
                    // The domain's computer dictionary and the current section number go to
                    // AddComputersTable along with the shared variables and the issue list
                    // gathered by the caller.
                    AddComputersTable(ref doc, domain.name, networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name], data, count, isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);
                    ADDBENCHMARKTIMESTAMP(doc, "af AddComputersTable(ref doc, domain.name, computersDictionary, data, count, scanRecords, isHipaa, issueList, reportStyle, savedServices, pcm);", networkLargeAssetDetailReportVariables);
                }
                // Reached only for included entries, including ones with no computers, since each
                // of them wrote a numbered heading.
                count++;
            }
        }

        /// <summary>
        /// Adds the section for computers that belong to no domain. It needs both the template's
        /// "No Domain" inclusion and a non-empty nonDomainComputerDictionary. Otherwise nothing is
        /// written and count stays unchanged. When written, it takes the next number after the
        /// domain sections.
        /// </summary>
        public static void AddNoDomainSection(ref WordDocument doc, PageChunkManager pcm, ReportTheme theme, bool hasNoDomainCRS,
            NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, ref int count,
             string sectionTitleNoDomain, string sectionTextNoDomain,
             AssessmentData data, bool isHipaa, List<NetworkAssessment.Util.IssueDetail> issueList,
            IReportStyle reportStyle, string[] savedServices)
        {
            if (hasNoDomainCRS)
            {
                if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                {
                    // This "other" string is passed as the pseudo domain name for the computers
                    // table. The same call supplies the default no-domain title in the caller.
                    string otherString = NetworkLargeFullDetail2.GetOtherString();
                    //This adds the bookmark and toc levels.
                    NetworkLargeAssetDetailReport2.AddBookmark("NoDomain", doc, pcm);
                    OfficeWordAPIUtil.AddPageBreakH1(doc, count + " - " + sectionTitleNoDomain);
                    OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextNoDomain);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    AddComputersTable(ref doc, otherString, networkLargeAssetDetailReportVariables.nonDomainComputerDictionary, data, count, isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);
                    count++;
                }
            }
        }
    }
}
