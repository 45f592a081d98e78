/*
 * Builds a Word asset detail report for a network assessment and hands it to a PageChunkManager.
 * GenerateAssetDetailDocument creates one NetworkLargeAssetDetailReportVariables object that every
 * helper reads and updates, switches the thread culture, and writes the cover, headers and table
 * of contents. It then collects issue details and writes numbered sections for domains and
 * workgroups, computers outside any domain, printers and network devices, each only if the custom
 * report template includes it. The section counter is passed by ref through AddDomainsSection and
 * AddNoDomainSection so numbering carries on between them. The document is also passed by ref, so
 * a helper may replace it and later steps write into whatever document the variable then holds.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime;
using System.Threading;
using Utility;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    public partial class NetworkLargeAssetDetailReport
    {
        /// <summary>
        /// Category used for every IL8NHelper._getstring lookup in this class, paired with string
        /// ids such as "S1".
        /// </summary>
        public const string category = "Asset Detail";
        public const bool withHyperLinks = true;
        public const string _defaultFontName = "Calibri";
        public const int tableFontSize = 18;
        const int everyTh = 100;
    


        /// <summary>
        /// Writes nothing unless MEASURE_TIME is set. When it is set, appends four centred
        /// paragraphs: the current time, the previous mark, the seconds since the previous mark and
        /// the seconds since startTimeStamp.
        /// </summary>
        public static void ADDBENCHMARKTIMESTAMP(Independentsoft.Office.Word.WordDocument doc, string eventDetails, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            if (networkLargeAssetDetailReportVariables.MEASURE_TIME)
            {
                DateTime currTimeStamp = DateTime.Now;
                var P = OfficeWordAPIUtil.CreateParagraph(eventDetails + "    Curr: " + currTimeStamp, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, true, true);
                doc.Body.Add(P);
                P = OfficeWordAPIUtil.CreateParagraph(eventDetails + "    Prev: " + networkLargeAssetDetailReportVariables.prevTimeStamp, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, true, true);
                doc.Body.Add(P);
                // Example: start 10:00:00, previous mark 10:00:05, now 10:00:08 gives Diff 3 and
                // Total 8 seconds. prevTimeStamp is updated only after both spans are computed, so
                // each Diff measures from the call before.
                TimeSpan interval = currTimeStamp - networkLargeAssetDetailReportVariables.prevTimeStamp;
                P = OfficeWordAPIUtil.CreateParagraph(eventDetails + "        Diff: " +  interval.TotalSeconds + " seconds", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, true, true);
                doc.Body.Add(P);
                TimeSpan intervalT = currTimeStamp - networkLargeAssetDetailReportVariables.startTimeStamp;
                P = OfficeWordAPIUtil.CreateParagraph(eventDetails + "            Total: " + intervalT.TotalSeconds + " seconds", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, true, true);
                doc.Body.Add(P);
                networkLargeAssetDetailReportVariables.prevTimeStamp = currTimeStamp;
            }
        }
      

        /// <summary>
        /// Entry point for the report: sets up shared state and culture, builds the document in a
        /// fixed order, and saves the final chunk. Any exception is logged and swallowed, and the
        /// thread culture is restored on both paths.
        /// </summary>
        public static void GenerateAssetDetailDocument(
       ReportTheme theme,
       IReportStyle reportStyle,
       NetworkAssessment.Util.PageChunkManager pcm,
       AssessmentData data,
       bool isHipaa,
       Survey survey,
       List<IssueDetail> surveyIssues,
       Survey issueExceptionWorksheet,
       AssessmentData oldData,
       Survey oldSurvey,
       List<IssueDetail> oldSurveyIssues,
       Survey oldIssueExceptionWorksheet,
       string[] savedServices,
       Issue.ReportParameterCollection reportParameterCollection,
       string reportName = "Risk Report",
       bool isBaseline = false,
       NetworkAssessment.Util.CustomReports.CustomReportTemplate passedCustomReportTemplate = null
   )
        {
            // Shared state for the whole run; every helper below receives this same instance.
            // Computer and chunk counters start at 1, and the total computer count starts at 0.
            NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables= new NetworkLargeAssetDetailReportVariables();
            networkLargeAssetDetailReportVariables.customReportTemplate = passedCustomReportTemplate;
            networkLargeAssetDetailReportVariables.theIssuesWithExceptions = new Dictionary<string, string>();
            networkLargeAssetDetailReportVariables.lastComputerCount = 1;
            networkLargeAssetDetailReportVariables.computerCountAddedAddComputersTable = 0;
            networkLargeAssetDetailReportVariables.startTimeStamp = DateTime.Now;
            networkLargeAssetDetailReportVariables.prevTimeStamp = DateTime.Now;
            // Starts false, so the ADDBENCHMARKTIMESTAMP calls below add nothing to the document
            // unless the flag is switched on.
            networkLargeAssetDetailReportVariables.MEASURE_TIME = false;
            networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = new Dictionary<string, int>();
            networkLargeAssetDetailReportVariables.domainNameComputersDictionary = new Dictionary<string, Dictionary<string, int>>();
            networkLargeAssetDetailReportVariables.domainNameComputerNamesDictionary = new Dictionary<string, List<String>>();
            networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
            networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();
            networkLargeAssetDetailReportVariables.lastChunkNumber = 1;
            networkLargeAssetDetailReportVariables.computerNumForChunk = 1;
            networkLargeAssetDetailReportVariables.totalComputerCount = 0;
                
            // Replaces the empty dictionary created above with the issues that have exceptions in
            // the exception worksheet.
            networkLargeAssetDetailReportVariables.theIssuesWithExceptions = NetworkIssueUtil.GetIssuesWithExceptionsDict(issueExceptionWorksheet);
            networkLargeAssetDetailReportVariables._reportStyle = reportStyle;
            // Forced to portrait to match the portrait page size given to the section below.
            networkLargeAssetDetailReportVariables._reportStyle.IsLandscape = false;
            // Kept so the thread culture can be put back after the try/catch, whether generation
            // succeeds or fails.
            CultureInfo original = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // An empty or null culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, and the catch below logs it.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                // Runs after the culture switch, so any culture-dependent work inside happens
                // under the report's culture. It is applied to both the passed style and the style
                // held on data.
                reportStyle.SetRunDateAd(data, false);
                data.reportStyle.SetRunDateAd(data, false);
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument document = new WordDocument();

                // A single portrait section with the shared margins becomes the body section for
                // everything written afterwards.
                PageMargins margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = networkLargeAssetDetailReportVariables._reportStyle.GetPortraitPageSize();

                document.Body.Section = section;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);


                string headerTitle = IL8NHelper._getstring(category, "S1", "Asset Detail Report");
                string headerAssessmentText = IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");

                string coverPageTitle = IL8NHelper._getstring(category, "S1", "Asset Detail Report");
                string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "Network Assessment");

                // A matching entry in the custom template wins. Otherwise the same localized
                // default as above is used, so without a template these values stay unchanged.
                headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Asset Detail Report"));
                headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Asset Detail Report"));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));

                networkLargeAssetDetailReportVariables._reportStyle.SetHeadersAndFooters(document, headerTitle, headerAssessmentText);
     
                // The cover table receives the assessment text first and the title second.
                networkLargeAssetDetailReportVariables._reportStyle.ReportName = new List<string> { coverPageAssessmentText, coverPageTitle };
                networkLargeAssetDetailReportVariables._reportStyle.AddCoverTable(document);

                networkLargeAssetDetailReportVariables.nameOfReport = "Asset Detail Report";
                // The report name stays "Asset Detail Report" unless a template is passed with a
                // non-empty TemplateName.
                if (passedCustomReportTemplate != null)
                {
                    if (!string.IsNullOrEmpty(passedCustomReportTemplate.TemplateName))
                    {
                        networkLargeAssetDetailReportVariables.nameOfReport = passedCustomReportTemplate.TemplateName;
                    }
                }


                networkLargeAssetDetailReportVariables.reportName = headerTitle;
                networkLargeAssetDetailReportVariables.moduleName = headerAssessmentText;


                // Page break after the cover so the table of contents starts on its own page.
                OfficeWordAPIUtil.AddPageBreak(document);
                TableofContents(document, data, pcm,networkLargeAssetDetailReportVariables);
                // Read after the table of contents is built and stored on the shared variables for
                // the helpers that follow.
                networkLargeAssetDetailReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkLargeAssetDetailReportVariables.customReportTemplate);

                // Built from the saved services before GetIssueDetails, which also receives
                // savedServices.
                data.BuildDetectByServiceList(savedServices);
                // Running section number used in every "N - Title" heading. Each section that is
                // actually written advances it by one.
                int count = 1;

                ADDBENCHMARKTIMESTAMP(document, "bef issuelist", networkLargeAssetDetailReportVariables);

                // Receives the two per-computer issue dictionaries held on the shared variables,
                // so anything it adds to them is visible later through that object.
                List<IssueDetail> issueList = GetIssueDetails(data, issueExceptionWorksheet, null, reportStyle, savedServices, reportParameterCollection, networkLargeAssetDetailReportVariables, networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary, networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary);
   
                ADDBENCHMARKTIMESTAMP(document, "aft issuelist", networkLargeAssetDetailReportVariables);

                // Template sections are keyed by these literal names, including the trailing ": "
                // on "Domain: " and "Workgroup: ".
                bool hasDomainCRS = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ");
                bool hasWorkgroupCRS = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ");
                bool hasNoDomainCRS = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain");

                // Default title is the localized label plus ": ". The domain name is appended
                // later, e.g. "CORP" becomes the heading "1 - Domain: CORP".
                string sectionTitleDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ",
                    IL8NHelper._getstring(category, "S6", "Domain") + ": ");

                string sectionTitleWorkgroup = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ",
                    IL8NHelper._getstring(category, "S294", "Workgroup") + ": ");

                string sectionTitleNoDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain",
                    NetworkLargeFullDetail2.GetOtherString());

                // An empty default means no intro text is written under the heading unless the
                // template supplies some.
                string sectionTextDomain = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ", "");
                string sectionTextWorkgroup = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ", "");
                string sectionTextNoDomain = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain", "");


                // Section order is fixed: domains and workgroups, then No Domain, then printers,
                // then network devices. Their numbers continue from each other through count.
                if (data != null)
                {
                    ADDBENCHMARKTIMESTAMP(document, "bef getdom", networkLargeAssetDetailReportVariables);
                  
                    var domains = data.GetDomains();
                    ADDBENCHMARKTIMESTAMP(document, "af getdom", networkLargeAssetDetailReportVariables);
                    ADDBENCHMARKTIMESTAMP(document, "bef getlis", networkLargeAssetDetailReportVariables);
           
                    ADDBENCHMARKTIMESTAMP(document, "af getlis", networkLargeAssetDetailReportVariables);

                    // document and count are both passed by ref, so after this call document may
                    // be a different object and count already points past the last domain heading
                    // written.
                    AddDomainsSection(ref document, pcm, theme, domains, ref count, 
                                    hasDomainCRS,  sectionTitleDomain,  sectionTextDomain,
                                    hasWorkgroupCRS, sectionTitleWorkgroup, sectionTextWorkgroup,
                                     networkLargeAssetDetailReportVariables,  data,  isHipaa,  issueList, reportStyle,   savedServices);
                  
                    AddNoDomainSection(ref document,  pcm,  theme,
                                        hasNoDomainCRS,   networkLargeAssetDetailReportVariables,
                                        ref  count,  sectionTitleNoDomain,
                                        sectionTextNoDomain,   data,   isHipaa,  issueList, reportStyle,   savedServices);

                    // Printers use post-increment inside the heading, e.g. count 3 gives "3 -
                    // Printers" and leaves count at 4.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers"))
                    {
                        string sectionTitleText = "";
                        string sectionSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitleText, ref sectionSectionText, "Printers", IL8NHelper._getstring(category, "S8", "Printers"));
                        OfficeWordAPIUtil.AddPageBreak(document);
                        // The bookmark uses the localized section name, not the template title, so
                        // its name does not change when the title is customized.
                        AddBookmark(IL8NHelper._getstring(category, "S8", "Printers"), document, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(document, (count++) + " - " + sectionTitleText, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(document);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, sectionSectionText);
                        List<Independentsoft.Office.Word.Tables.Table> chartImagesAndCaptions = NetworkFullDetail.AddPrintersSection(document, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize);
                    }

                    // Network devices pass count to AddDevicesTableNew before incrementing it, so
                    // the table receives the same number as its heading, e.g. "4 - Network
                    // Devices" and 4.
                    if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices"))
                    {
                        string sectionTitleText = "";
                        string sectionSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate, ref sectionTitleText, ref sectionSectionText, "Network Devices", IL8NHelper._getstring(category, "S10", "Network Devices"));
                        OfficeWordAPIUtil.AddPageBreak(document);
                        AddBookmark(IL8NHelper._getstring(category, "S9", "Devices"), document, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(document, (count) + " - " + sectionTitleText, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(document);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, sectionSectionText);
                        OfficeWordAPIUtil.AddEmptyParagraph(document);
                        AddDevicesTableNew(document, data, count, pcm, networkLargeAssetDetailReportVariables);
                        count++;
                    }
                }

                
                // Trailing page breaks or empty lines are removed before the last chunk is saved,
                // so the document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);
                // Hands the remaining content to the chunk manager. This is the final save in the
                // normal path.
                pcm.SaveChunk(document);
            }
            catch (Exception ex) {
                // Logs and swallows the error, so the caller sees no exception. The culture is
                // still restored on the next line.
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + ex?.ToString()); }

            // Runs after both the success and the logged-failure paths.
            System.Threading.Thread.CurrentThread.CurrentCulture = original;
        }
        /// <summary>
        /// Writes one numbered section per domain or workgroup that the template includes, each
        /// with a computer table or a "no computers" notice. A domain whose kind is excluded is
        /// skipped without using up a number, e.g. domains CORP, WG and LAB with workgroups
        /// excluded give "1 - ... CORP" and "2 - ... LAB".
        /// </summary>
        public static void AddDomainsSection(ref WordDocument doc, PageChunkManager pcm, ReportTheme theme, List<SqlDomain> domains, ref int count,
                                     bool hasDomainCRS,  string sectionTitleDomain,  string sectionTextDomain,
                                     bool hasWorkgroupCRS,  string sectionTitleWorkgroup,  string sectionTextWorkgroup,
                                     NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables,
                                     AssessmentData data,  bool isHipaa, List<IssueDetail> issueList, IReportStyle reportStyle,  string[] savedServices)
        {
            foreach (SqlDomain domain in domains)
            {
                
                // Domains and workgroups are gated separately by their own template flags and use
                // their own titles and bookmark prefixes.
                if (!domain.IsWorkgroup)
                {
                    if (hasDomainCRS)
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitleDomain + domain.Name, "Heading 1");
                        OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextDomain);
                    }
                    else continue;
                }
                else { 
                
                if (hasWorkgroupCRS)
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitleWorkgroup + domain.Name, "Heading 1");
                        OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextWorkgroup);
                    }
                    else continue;
                  }
               
                // Two empty paragraphs separate the heading block from the content below.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // The indexer requires every listed domain name to be a key in
                // domainNameComputersDictionary. A missing name throws and ends generation through
                // the catch in GenerateAssetDetailDocument.
                if (networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name].Count < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "No computers with asset information found on this domain. There may be no computer in the domain or all computers are offline or inaccessible."), Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                    // A page break is added only when computers outside any domain exist, the case
                    // in which a No Domain section can follow.
                    if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                }
                else
                {
                    ADDBENCHMARKTIMESTAMP(doc, "bef AddComputersTable(ref doc, domain.name, computersDictionary, data, count, scanRecords, isHipaa, issueList, reportStyle, savedServices, pcm);", networkLargeAssetDetailReportVariables);

                    // Gets this domain's computer dictionary and the current section number. doc
                    // is passed by ref, so the table writer may replace the document.
                    AddComputersTable(ref doc, domain.name , networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name]
                        , data, count, 
                        isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);


                    ADDBENCHMARKTIMESTAMP(doc, "af AddComputersTable(ref doc, domain.name, computersDictionary, data, count, scanRecords, isHipaa, issueList, reportStyle, savedServices, pcm);", networkLargeAssetDetailReportVariables);

                    if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                }
                // Reached only for domains whose heading was written, because the excluded ones
                // leave the loop early through continue.
                count++;
            }
        }

        /// <summary>
        /// Writes the section for computers that belong to no domain, only when the template
        /// includes it and at least one such computer is recorded. It uses the same count sequence
        /// as the domain sections.
        /// </summary>
        public static void AddNoDomainSection(
                         ref Independentsoft.Office.Word.WordDocument doc,
                        NetworkAssessment.Util.PageChunkManager pcm,
                         ReportTheme theme,
                         bool hasNoDomainCRS,
                         NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables,
                         ref int count,
                         string sectionTitleNoDomain,
                         string sectionTextNoDomain,
                         AssessmentData data,
                         bool isHipaa,
                         List<IssueDetail> issueList,
                         IReportStyle reportStyle,
                          string[] savedServices)
        {
            if (hasNoDomainCRS)
            {
                // When there are no such computers, nothing is written and count is not advanced,
                // so the printers section takes this number.
                if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                {
                    // Label passed to AddComputersTable, taken from GetOtherString, the same
                    // source as the default section title.
                    string nodomain = NetworkLargeFullDetail2.GetOtherString();
                    // A fixed bookmark name is used here, unlike the domain bookmarks, which
                    // include the localized label and domain name.
                    AddBookmark("NoDomain", doc, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitleNoDomain, "Heading 1");
                    OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionTextNoDomain);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    AddComputersTable(ref doc, nodomain, networkLargeAssetDetailReportVariables.nonDomainComputerDictionary
                        , data, count, isHipaa, issueList, reportStyle, savedServices, pcm, networkLargeAssetDetailReportVariables, theme);

                    // Advanced only after the section has been written.
                    count++;
                }
            }
        }

    }
}
