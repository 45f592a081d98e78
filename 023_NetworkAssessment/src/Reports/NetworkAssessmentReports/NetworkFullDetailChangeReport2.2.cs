/*
 * Builds a landscape Word change report that compares two assessment snapshots, oldData and
 * newData, and writes it either to a stream or to a page chunk manager. The one method sets the
 * thread culture and builds the document section. It then picks header and cover texts by report
 * type and adds a table of contents, followed by a fixed order of Heading 1 sections. Each section
 * is gated by the custom report template, and often also by report type or by what data is
 * present. Domains found in both snapshots by lower-cased name get nested Heading 2 subsections,
 * whose tables come from sibling methods of this partial class that receive old and new data side
 * by side. Two counters, helperListLevel and domainSectionListLevel, number the headings and
 * advance only when a section is written, and a per-domain id keeps bookmark names apart.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Entry point for the change report. oldData and newData are the earlier and later
        /// snapshots, and vulnData and oldVulnData reach only the assessment summary. reportType
        /// defaults to Full_Detail_Change, the only type that can get every section; the GDPR,
        /// HIPAA, Cyber Risk, NIST CSF, CMMC and UK GDPR variants share the layout with fewer
        /// sections. When pcm is null the finished document goes to outStream; otherwise it is
        /// handed to pcm and outStream is not written here. Failures are caught and written to the
        /// console rather than thrown to the caller.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData, OpenVasBuilder openVasBuilder = null, int reportType = (int)ReportType.Full_Detail_Change, OpenVasBuilder previousOpenVasBuilder = null, PageChunkManager pcm = null)
        {
            // The Start and End traces bracket the whole build, and the End trace sits after the
            // catch, so it is reached on the failure path too.
            Profiler.Trace("Start");
            // Both style objects get the same run-date setting from newData; the caller's
            // reportStyle is the one stored on the variables object below and used for headers,
            // cover and page size.
            reportStyle.SetRunDateAd(newData, true);
            newData.reportStyle.SetRunDateAd(newData, true);
            // The caller's culture is saved so it can be put back at the very end; until then,
            // every formatting and culture-sensitive call on this thread, including the ToLower
            // calls used to match domains, uses the culture chosen below.
            var prevCultureInfo = Thread.CurrentThread.CurrentCulture;
            networkFullDetailChangeReportVariables._reportStyle = reportStyle;
            // Everything from culture selection to saving sits in one try, so any failure that
            // escapes the per-domain catch ends the build at the outer catch.
            try
            {
                // Culture is set in two steps, old then new, and each assignment replaces the
                // previous one, so the culture in force for the build is newData.culture, or en-US
                // when that is null or empty. Example: oldData "de-DE" and newData empty gives
                // en-US. The CultureInfo constructor throws on an unknown culture name in either
                // snapshot, which sends control to the outer catch.
                if (String.IsNullOrEmpty(oldData.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(oldData.culture);
                }
                if (String.IsNullOrEmpty(newData.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);
                }

                // Landscape and header padding are set on the shared style object before the page
                // size, headers and cover below read it.
                networkFullDetailChangeReportVariables._reportStyle.IsLandscape = true;
                networkFullDetailChangeReportVariables._reportStyle.HeaderPadding = 151;
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);


                // A single section carries the margins and the landscape page size from the style,
                // and it is attached to the body before styles and list styles are added; every
                // later paragraph and table is appended to this document.
                WordDocument docx = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = networkFullDetailChangeReportVariables._reportStyle.GetLandscapePageSize();

                docx.Body.Section = section;
                // Headings below refer to styles by name ("Heading 1", "Heading 2"), so they
                // depend on the style definitions assigned here.
                docx.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // List styles are registered once, before any content is added.
                OfficeWordAPIUtil.CreateListStyle(docx);

                // helperListLevel is the number in front of each Heading 1. It is incremented only
                // after a section is actually written, so skipped sections leave no gaps: with
                // Discovery Tasks excluded and Assessment Summary included, the summary is "1 -
                // ..." and the first domain is "2 - ...".
                int helperListLevel = 1;

                // Header, footer and cover texts depend on reportType. Only the plain change
                // report lets the custom template override them; the compliance variants use fixed
                // translated strings. A reportType that matches none of these branches gets no
                // headers or footers from this method and keeps whatever ReportName the style
                // already held.
                if (reportType == (int)ReportType.Full_Detail_Change)
                {
                    string coverPageSummaryText = IL8NHelper._getstring(category, "S1", "Change Report");
                    string headerAssessmentText = IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");
                    string coverPageTitle = IL8NHelper._getstring(category, "S1", "Full Detail Report");
                    string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "Network Assessment");

                    // Each text is resolved against the custom template under a fixed key such as
                    // "Header Title", with the translated string passed as the original value;
                    // these resolved values are the ones passed to the header and ReportName calls
                    // below.
                    coverPageSummaryText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkFullDetailChangeReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Change Report"));
                    headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkFullDetailChangeReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkFullDetailChangeReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Change Report"));
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkFullDetailChangeReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));

                    // Headers and footers take the summary text first and the assessment text
                    // second. ReportName is a two-item list, assessment name first and report
                    // title second, and every branch below keeps that order.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, coverPageSummaryText, headerAssessmentText, reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { coverPageAssessmentText, coverPageTitle };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_GDPR)
                {
                    // GDPR variant: the summary title under key S200 is shared with the UK GDPR
                    // branch, while the assessment texts have their own keys.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S200", "Network Change Summary Report"), IL8NHelper._getstring(category, "S201", "GDPR ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S202", "GDPR Assessment"), IL8NHelper._getstring(category, "S200", "Network Change Summary Report") };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_HIPAA)
                {
                    // HIPAA variant, built the same way with keys S203 to S205.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S203", "HIPAA Change Summary Report"), IL8NHelper._getstring(category, "S204", "HIPAA ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S205", "HIPAA Assessment"), IL8NHelper._getstring(category, "S203", "HIPAA Change Summary Report") };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_CyberRisk)
                {
                    // Cyber Risk variant, keys S206 to S208.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S206", "Cyber Risk Change Summary Report"), IL8NHelper._getstring(category, "S207", "CYBER RISK ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S208", "Cyber Risk Assessment"), IL8NHelper._getstring(category, "S206", "Cyber Risk Change Summary Report") };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_NISTCSF)
                {
                    // NIST CSF variant, keys S502 to S504.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S502", "NIST CSF Change Summary Report"), IL8NHelper._getstring(category, "S503", "NIST CSF ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S504", "NIST CSF Assessment"), IL8NHelper._getstring(category, "S502", "NIST CSF Change Summary Report") };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_CMMC)
                {
                    // CMMC variant, keys S505 to S507.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S505", "CMMC Change Summary Report"), IL8NHelper._getstring(category, "S506", "CMMC ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S507", "CMMC Assessment"), IL8NHelper._getstring(category, "S505", "CMMC Change Summary Report") };
                }
                else if (reportType == (int)ReportType.Full_Detail_Change_UKGDPR)
                {
                    // UK GDPR reuses the S200 summary title of the GDPR branch, with its own
                    // assessment strings S508 and S509.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFootersReportModernization(docx, IL8NHelper._getstring(category, "S200", "Network Change Summary Report"), IL8NHelper._getstring(category, "S508", "UK GDPR ASSESSMENT"), reportStyle, theme);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S509", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S200", "Network Change Summary Report") };

                }
                // The cover table is added for every report type, after the branch above has had
                // its chance to set ReportName and headers.
                networkFullDetailChangeReportVariables._reportStyle.AddCoverTable(docx);

                // The break between cover and contents goes through the chunk-aware helper. docx
                // is passed by ref, which lets the helper replace the document instance, and every
                // later call reads the variable afresh.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref docx, pcm);
                // The table of contents is written before any section and gets the same data,
                // report type, builders and template-bearing variables. A change to which sections
                // the code below writes may need a matching change in TableOfContents.
                TableOfContents(ref docx, newData, vulnData, oldData, openVasBuilder, reportType, previousOpenVasBuilder, networkFullDetailChangeReportVariables, pcm);

                // The id of the last included template section is stored on the shared variables
                // object, which is later passed to ActiveDirectoryComputers.
                networkFullDetailChangeReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkFullDetailChangeReportVariables.customReportTemplate);
                // Numbering of body sections starts at 1.
                helperListLevel = 1;
                // Each top-level section follows one pattern. It asks the template whether to
                // include the section and fetches its title and intro text. It then writes the
                // numbered heading, a bookmark, the text and the table, and finally advances
                // helperListLevel. The English string is the lookup key into the template and is
                // used for both calls.
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Discovery Tasks", IL8NHelper._getstring(category, "S31", "Discovery Tasks"), "");
                    // This heading is a plain styled paragraph; among top-level headings only
                    // Assessment Summary and the domain headings go through the page-break helper.
                    OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                    // Bookmarks are added right after the heading paragraph. Sections that appear
                    // once use fixed names, while per-domain subsections further down prefix the
                    // name with the domain counter.
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", docx);
                    OfficeWordAPIUtil.AddEmptyParagraph(docx);
                    // Intro text is written only when it is non-empty; the default passed as the
                    // last argument of GetSectionTitleAndText is empty here, so without template
                    // text nothing is added.
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);


                    // Discovery tasks are compared across both snapshots and both OpenVAS
                    // builders; the previous builder may be null, as its parameter default allows.
                    AddDiscoveryTasksTable(ref docx, newData, oldData, vulnData, openVasBuilder, reportType, previousOpenVasBuilder, pcm);

                    helperListLevel++;
                }

                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Assessment Summary", IL8NHelper._getstring(category, "S32", "Assessment Summary"), "");

                    // Assessment Summary starts on a new page through the chunk-aware helper,
                    // which also takes docx by ref.
                    OfficeWordAPIUtil.AddChunkablePageBreakParagraphStyle(ref docx, helperListLevel + " - " + sectionTitle, "Heading 1", pcm);
                    OfficeWordAPIUtil.AddBookmark("AssessmentSummary", docx);
                    OfficeWordAPIUtil.AddEmptyParagraph(docx);
                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                    // This is the only section that is given both vulnerability scans, old and
                    // new.
                    AddAssessmentSummaryTable(ref docx, newData, oldData, vulnData, oldVulnData, pcm, openVasBuilder, reportType, previousOpenVasBuilder);

                    helperListLevel++;                    
                }

                // Both domain lists are fetched with the same flag from
                // GetRenameNoDomainToOther(reportType), so both sides are built the same way
                // before they are matched by name below.
                List<SqlDomain> domains = newData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));
                List<SqlDomain> olddomains = oldData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));

                // The domain loop and every later top-level section, DHCP through Appendix I, sit
                // inside this block; when domains is null the report ends after the assessment
                // summary.
                if (newData != null && domains != null)
                {
                    // id counts the domains actually written, starting at 0, and forms bookmark
                    // names such as "Domain0" and "0Users". Domains skipped for lack of a match,
                    // or because the template excludes domain and workgroup headings, do not
                    // advance it.
                    int id = 0;
                    foreach (SqlDomain domain in domains)
                    {
                        // Each domain has its own try, so an exception in one domain's tables is
                        // logged and the loop moves on to the next domain. Content already
                        // appended for the failing domain stays in docx, and helperListLevel and
                        // id are not advanced for it, since both increments come at the end of the
                        // block.
                        try
                        {
                            List<SqlDomain> compareDomains = olddomains;

                            // The lookup of previous domains is rebuilt for every new domain and
                            // keyed by lower-cased name. Dictionary.Add throws on a repeated key,
                            // so two previous domains whose names differ only in case raise an
                            // exception here on every pass, and the per-domain catch then logs it
                            // and skips the current domain.
                            Dictionary<string, SqlDomain> oldDomains = new Dictionary<string, SqlDomain>();
                            foreach (SqlDomain previousDomain in compareDomains)
                            {
                                // ToLower uses the thread culture set above; old and new names are
                                // lowered the same way, so the matching is consistent for
                                // whichever culture is active.
                                oldDomains.Add(previousDomain.Name.ToLower(), previousDomain);
                            }

                            // A domain present only in the new snapshot is skipped entirely: no
                            // heading, no subsections, and id is not advanced. Domains found only
                            // in the old snapshot are never visited, because the loop runs over
                            // the new list.
                            if (!oldDomains.ContainsKey(domain.Name.ToLower()))
                            {
                                continue;
                            }

                            // From here on, oldDomain supplies the ids for queries on oldData and
                            // domain supplies the ids for newData; the two are paired by name, not
                            // by id.
                            SqlDomain oldDomain = oldDomains[domain.Name.ToLower()];

                            // "Domain: " and "Workgroup: " are template keys that include the
                            // trailing colon and space. Either flag being true enables the whole
                            // block for every domain, workgroup or not; when both are false,
                            // nothing for this domain is written and the counters are left alone.
                            bool includeOrdinaryDomainSection = CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ");
                            bool includeWorkgroupSection = CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ");
                            bool firstIncludedSectionInDomain = true;
                            if (includeOrdinaryDomainSection || includeWorkgroupSection)
                            {
                                // domainSectionListLevel numbers the Heading 2 subsections of the
                                // current domain. It is declared inside the block, so it restarts
                                // at 1 for each domain, and it advances only for written
                                // subsections: under heading 3, Domain Controllers is "3.1" and
                                // the next written subsection is "3.2".
                                int domainSectionListLevel = 1;
                                if (firstIncludedSectionInDomain)
                                {
                                    firstIncludedSectionInDomain = false;
                                    // A real domain's heading is the template or translated
                                    // "Domain: " title followed by the domain name, and it starts
                                    // a new page through the chunk-aware helper.
                                    if (!domain.IsWorkgroup)
                                    {
                                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": ");
                                        OfficeWordAPIUtil.AddChunkablePageBreakParagraphStyle(
                                            ref docx, helperListLevel + " - " + sectionTitle + domain.name, "Heading 1", pcm);
                                    }
                                    else
                                    {
                                        // For a workgroup, the title text and the report type's
                                        // rename flag are passed to the domain object, which
                                        // returns the full heading text.
                                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ", IL8NHelper._getstring(category, "S199", "Workgroup") + ": ");
                                        OfficeWordAPIUtil.AddChunkablePageBreakParagraphStyle(
                                            ref docx, helperListLevel + " - " + domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionTitle, GetRenameNoDomainToOther((int)reportType)), "Heading 1", pcm);
                                    }
                                }
                                else
                                {
                                    // These headings are the same as above but use a plain styled
                                    // paragraph, with no page break.
                                    if (!domain.IsWorkgroup)
                                    {
                                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": ");
                                        OfficeWordAPIUtil.AddParagraphStyle(
                                            docx, helperListLevel + " - " + sectionTitle + domain.name, "Heading 1");
                                    }
                                    else
                                    {
                                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ", IL8NHelper._getstring(category, "S199", "Workgroup") + ": ");
                                        OfficeWordAPIUtil.AddParagraphStyle(
                                            docx, helperListLevel + " - " + domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionTitle, GetRenameNoDomainToOther((int)reportType)), "Heading 1");
                                    }

                                }
                                
                                // The domain bookmark is "Domain" + id, while its subsections use
                                // id + name; for the third written domain these are "Domain2" and
                                // "2Users".
                                OfficeWordAPIUtil.AddBookmark("Domain" + id.ToString(), docx);
                                OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                // Domain Controllers, plus FSMO roles, organizational units and
                                // group policy objects in the plain report, apply only to real
                                // domains and never to workgroups.
                                if (!domain.IsWorkgroup)
                                {
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain Controllers", IL8NHelper._getstring(category, "S7", "Domain Controllers"), "");

                                        // The count line uses only the new snapshot's controllers
                                        // for this domain, while the table below compares both
                                        // snapshots.
                                        var servers = newData.GetDomainControllers(domain.id);

                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "DomainControllers", docx);

                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        OfficeWordAPIUtil.AddParagraph(docx, 
                                            servers.Count.ToString() + " " + IL8NHelper._getstring(category, "S34", "domain controllers discovered") + ":");
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        // Each subsection ends with a plain empty paragraph and
                                        // then a chunk-aware one. The chunk-aware call takes docx
                                        // by ref and may replace it, so later calls use the
                                        // updated variable.
                                        AddDomainControllersTable(ref docx, oldDomain, domain, oldData, newData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);

                                        domainSectionListLevel++;
                                    }

                                    // FSMO roles, organizational units and group policy objects
                                    // appear only in the plain change report; the compliance
                                    // variants omit them.
                                    if (reportType == (int) ReportType.Full_Detail_Change)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles"))
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "FSMO Roles", IL8NHelper._getstring(category, "S8", "FSMO Roles"), IL8NHelper._getstring(category, "S35", "There are a set of roles needed to operate a Windows domain.  These roles are called Flexible Single Master Operation (FSMO, pronounced \"Fiz-mo\") roles."));
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "FSMORoles", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            // These subsections have a translated explanation as
                                            // their default intro, written with newlines preserved
                                            // and followed by an extra empty paragraph, instead of
                                            // going through
                                            // AddSectionTextAndNewlineIfNotNullEmpty.
                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            AddFsmoRolesTable(ref docx, domain, oldDomain, newData, oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }

                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units"))
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Organizational Units", IL8NHelper._getstring(category, "S9", "Organizational Units"), IL8NHelper._getstring(category, "S36", "Active Directory is organized into basic organizational units."));
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "OrganizationalUnits", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            // The OU and group policy lists are appended straight
                                            // to docx, without ref and without pcm, unlike the
                                            // table helpers around them.
                                            AddOuList(docx, domain, oldDomain, newData, oldData);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }

                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects"))
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Group Policy Objects", IL8NHelper._getstring(category, "S10", "Group Policy Objects"), IL8NHelper._getstring(category, "S37", "Lists Organization Units (OU) and applied group policies."));
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "GroupPolicyObjects", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            AddGroupPolicyList(docx, domain, oldDomain, newData, oldData);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }
                                }

                                // Users is written for every report type and for workgroups too;
                                // the count line shows only the new snapshot's users for the
                                // domain.
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Users"))
                                {
                                    string sectionTitle = "";
                                    string sectionText = "";
                                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Users", IL8NHelper._getstring(category, "S11", "Users"), "");
                                    OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                    OfficeWordAPIUtil.AddBookmark(id + "Users", docx);

                                    OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                    OfficeWordAPIUtil.AddParagraph(docx, newData.GetUsersForDomain(domain.id).Count.ToString() + " " + IL8NHelper._getstring(category, "S38", "total users"));
                                    OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                    // reportStyle is passed to the users table, as it is later to
                                    // the local accounts table.
                                    AddUsersTable(ref docx, domain, newData, oldDomain, oldData, reportStyle, pcm);
                                    OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                    OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                    domainSectionListLevel++;
                                }

                                // Security groups appear only in the plain change report and only
                                // for real domains.
                                if (reportType == (int) ReportType.Full_Detail_Change)
                                {
                                    if (!domain.IsWorkgroup)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups"))
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Security Groups", IL8NHelper._getstring(category, "S12", "Security Groups"), "");
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "SecurityGroups", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                            AddSecurityGroupsTable(ref docx, domain, oldDomain, newData,
                                                oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }
                                }

                                // The computer subsections are delegated to
                                // ActiveDirectoryComputers, which receives the heading numbers and
                                // id by ref, so any change it makes carries into the subsections
                                // written after it. It runs for every report type and for
                                // workgroups, and reads the template through the variables object.
                                ActiveDirectoryComputers(ref docx, newData, oldData, domain,
                                    oldDomain, ref helperListLevel, ref domainSectionListLevel, ref id, reportStyle, networkFullDetailChangeReportVariables, pcm);

                                // The server, share, application and DNS subsections that follow
                                // are all limited to the plain change report.
                                if (reportType == (int) ReportType.Full_Detail_Change)
                                {
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "MS SQL Servers", IL8NHelper._getstring(category, "S15", "MS SQL Servers"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "MSSQLServers", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        // The argument order differs between table helpers: some
                                        // take (domain, newData, oldDomain, oldData) and others
                                        // take (domain, oldDomain, newData, oldData), so follow
                                        // each helper's signature when editing.
                                        AddSqlServersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Web Servers", IL8NHelper._getstring(category, "S17", "Web Servers"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "WebServers", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        AddWebServersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Time Servers", IL8NHelper._getstring(category, "S16", "Time Servers"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "TimeServers", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        AddTimeServersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Printers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Printers", IL8NHelper._getstring(category, "S18", "Printers"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "Printers", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        AddPrintersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Exchange Servers", IL8NHelper._getstring(category, "S19", "Exchange Servers"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "ExchangeServers", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        AddExchangeServersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    // MacOS subsections need both the template entry and Mac
                                    // tables in the new snapshot; only newData is checked, not
                                    // oldData.
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers"))
                                    {
                                        if (newData.HasMacDataTables())
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "MacOS Database Servers", IL8NHelper._getstring(category, "S514", "MacOS Database Servers"), "");
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "MacOSDatabaseServers", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                            AddMacDatabaseServersTable(ref docx, domain, newData, oldDomain, oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Network Shares", IL8NHelper._getstring(category, "S20", "Network Shares"), "");
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "NetworkShares", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                        AddNetworkSharesTable(ref docx, domain, oldDomain, newData, oldData, pcm);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        domainSectionListLevel++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares"))
                                    {
                                        // NFS shares need Linux tables in the new snapshot as well
                                        // as the template entry.
                                        if (newData.HasLinuxDataTables())
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "NFS Shares", IL8NHelper._getstring(category, "S510", "NFS Shares"), "");
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "NFSShares", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                            AddNFSSharesTable(ref docx, domain, oldDomain, newData, oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders"))
                                    {
                                        if (newData.HasMacDataTables())
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "MacOS Shared Folders", IL8NHelper._getstring(category, "S515", "MacOS Shared Folders"), "");
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            // Bookmark names are independent of template keys;
                                            // here the key is "MacOS Shared Folders" and the
                                            // bookmark suffix is "MacShares".
                                            OfficeWordAPIUtil.AddBookmark(id + "MacShares", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                            AddMacSharesTable(ref docx, domain, oldDomain, newData, oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications"))
                                    {
                                        string sectionTitle = "";
                                        string sectionText = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Major Applications", IL8NHelper._getstring(category, "S21", "Major Applications"), IL8NHelper._getstring(category, "S39", "This section only shows changes in number of computers with the particular version of the application listed."));
                                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(id + "MajorApplications", docx);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                        // The default intro for this subsection states that the
                                        // tables show only changes in per-version computer counts.
                                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                                        OfficeWordAPIUtil.AddEmptyParagraph(docx);

                                        // Per-platform application counts decide which tables
                                        // appear. Windows and Mac counts are always read from both
                                        // snapshots. Linux counts stay 0, and the Linux table is
                                        // skipped, unless newData has Linux tables, in which case
                                        // oldData is queried for Linux apps as well.
                                        int previousWindowsApplications = oldData.GetWindowsMajorAppsForDomain(oldDomain.id).Count;
                                        int currentWindowsApplications = newData.GetWindowsMajorAppsForDomain(domain.id).Count;
                                        int previousMacApplications = oldData.GetMacOsMajorAppsForDomain(oldDomain.id).Count;
                                        int currentMacApplications = newData.GetMacOsMajorAppsForDomain(domain.id).Count;
                                        int previousLinuxApplications = 0;
                                        int currentLinuxApplications = 0;
                                        if(newData.HasLinuxDataTables())
                                        {
                                            previousLinuxApplications = oldData.GetLinuxOsMajorAppsForDomain(oldDomain.id).Count;
                                            currentLinuxApplications = newData.GetLinuxOsMajorAppsForDomain(domain.id).Count;
                                        }

                                        // A table is written when either side has at least one
                                        // application, so a platform that disappeared still shows:
                                        // previous 4 and current 0 gives a Windows table, while 0
                                        // and 0 gives none.
                                        if (previousWindowsApplications > 0 || currentWindowsApplications > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(docx, IL8NHelper._getstring(category,"S197","Windows Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            // One helper serves all three platforms, which are
                                            // told apart by the string argument "Windows", "Mac
                                            // OS" or "Linux OS".
                                            AddApplicationsTable(ref docx, domain, oldDomain, newData, oldData, "Windows", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        }

                                        if (previousMacApplications > 0 || currentMacApplications > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(docx, IL8NHelper._getstring(category, "S198", "Mac OS Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            AddApplicationsTable(ref docx, domain, oldDomain, newData, oldData, "Mac OS", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        }
                                        if (previousLinuxApplications > 0 || currentLinuxApplications > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(docx, IL8NHelper._getstring(category, "S512", "Linux OS Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            AddApplicationsTable(ref docx, domain, oldDomain, newData, oldData, "Linux OS", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                        }

                                        // The subsection number advances once for Major
                                        // Applications, even when none of the three tables was
                                        // written.
                                        domainSectionListLevel++;
                                    }
		
                                    // Domain DNS is written only for real domains, and only inside
                                    // the plain-report block.
                                    if (!domain.IsWorkgroup)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS"))
                                        {
                                            string sectionTitle = "";
                                            string sectionText = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain DNS", IL8NHelper._getstring(category, "S22", "Domain DNS"), "");
                                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + "." + domainSectionListLevel + " - " + sectionTitle, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(id + "DomainDNS", docx);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                            AddDnsTable(ref docx, domain, oldDomain, newData, oldData, pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                            domainSectionListLevel++;
                                        }
                                    }
                                }
                                
                                // The top-level number and the bookmark id move on only here,
                                // after all of a domain's subsections are written.
                                helperListLevel++;
                                id++;
                            }
                        }
                        catch (Exception ee)
                        {
                            // Per-domain failures are only written to the console; the loop
                            // continues with the next domain.
                            Console.WriteLine(ee);
                        }
                    }

                    if (reportType == (int)ReportType.Full_Detail_Change)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Domain Service: DHCP", IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"), "");
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("DomainServiceDHCP", docx);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                            AddDhcpTable(ref docx, newData, oldData, pcm);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                            helperListLevel++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Internet Access", IL8NHelper._getstring(category, "S23", "Internet Access"), "");

                            // Internet Access is written only when both snapshots have an
                            // InternetAccess record; if either is null, neither heading nor table
                            // appears and the number is not used.
                            InternetAccess currIA = newData.GetInternetAccess();
                            InternetAccess prevIA = oldData.GetInternetAccess();
                            if (currIA != null && prevIA != null)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                                OfficeWordAPIUtil.AddBookmark("InternetAccess", docx);
                                OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                AddInternetTable(ref docx, newData, oldData, pcm);
                                OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                helperListLevel++;
                            }

                        }
                    }

                    // Non A/D Devices appears for every report type.
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices"))
                    {
                        string sectionTitle = "";
                        string sectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Non A/D Devices", IL8NHelper._getstring(category, "S24", "Non A/D Devices"), "");
                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddBookmark("NonA/DDevices", docx);
                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                        AddNonActiveDirectoryServersTable(ref docx, newData, oldData, pcm);
                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                        helperListLevel++;
                    }

                    if (reportType == (int)ReportType.Full_Detail_Change)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Internet Domain", IL8NHelper._getstring(category, "S25", "Internet Domain"), "");
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("InternetDomain", docx);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                            AddExternalDomainsTable(ref docx, newData, oldData, pcm);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                            helperListLevel++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "System Password Strength Assessment", IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"), "");
                            // Password strength depends only on the new snapshot: the section is
                            // shown when the check ran in newData or has values there, whatever
                            // oldData holds.
                            if (newData.WasMBSAPasswordsRun() || newData.MBSAPasswordsHasValues())
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                                OfficeWordAPIUtil.AddBookmark("SystemPasswordStrengthAssessment", docx);
                                OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                                AddMsbaRangesTable(ref docx, newData, oldData, pcm);
                                OfficeWordAPIUtil.AddEmptyParagraph(docx);
                                OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                                helperListLevel++;
                            }
                        }
                    }

                    // Linux packages count only when newData has Linux tables. The row count of
                    // "linuxPkgsPatches" is read through the snapshot's database object into
                    // linuxCount, and any count above 0 qualifies.
                    bool hasLinuxPackages = false;
                    if(newData.HasLinuxDataTables())
                     {
                        int linuxCount = 0;
                        newData.db.GetCountFromTable("linuxPkgsPatches", "", ref linuxCount);
                        hasLinuxPackages = linuxCount > 0;
                    }
                    // The patch section needs a Windows update result in newData (run or values
                    // present) or at least one Linux package row, and then the template entry; it
                    // is not limited by report type.
                    if ((newData.WasMBSAUpdatesRun() || newData.MbsaWindowsUpdateListHasValues()) || hasLinuxPackages)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            // The default intro here is looked up under the "Full Detail Report"
                            // category rather than this report's category.
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Patch Summary", IL8NHelper._getstring(category, "S27", "Patch Summary"), IL8NHelper._getstring("Full Detail Report", "S453", "This section contains the patching status of computers determined through Windows Update. Windows Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Security and critical updates are bolded."));
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("PatchSummary", docx);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                            // Patch ranges come from the full detail report's helper and are given
                            // only newData, so this section shows the current snapshot rather than
                            // a comparison; the false argument is passed as it stands.
                            NetworkFullDetail2.AddPatchRangesSection(docx, newData, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                            helperListLevel++;
                        }
                    }

                    if (reportType == (int)ReportType.Full_Detail_Change)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Listening Ports", IL8NHelper._getstring(category, "S28", "Listening Ports"), "");
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("ListeningPorts", docx);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                            AddListeningPortsTable(ref docx, newData, oldData, pcm);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                            helperListLevel++;
                        }
                    }

                    // External vulnerabilities need the template entry plus a non-null builder
                    // that has scans; previousOpenVasBuilder is not used here.
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities"))
                    {
                        string sectionTitle = "";
                        string sectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "External Security Vulnerabilities", IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"), IL8NHelper._getstring(category, "S209", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."));

                        if (openVasBuilder != null && openVasBuilder.HasScans())
                        {
                            // This bookmark is added before the heading, whereas the other
                            // sections add theirs after it.
                            OfficeWordAPIUtil.AddBookmark("ExternalSecurityVulnerabilities", docx);
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(docx, sectionText);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            // The constant false is passed as the table's changes flag, and only
                            // newData is supplied, so the table is built from the current scan
                            // builder alone.
                            const bool vulnerabilitiesTableIsChanges = false;
                            openVasBuilder.AddFullDetailTableReportModernization(docx, newData, vulnerabilitiesTableIsChanges);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                            helperListLevel++;
                        }

                    }

                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts"))
                    { 
                        string sectionTitle = "";
                        string sectionText = "";
                        // The title default comes from the FullDetailExcelReport category.
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), "");
                        OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddBookmark("LocalAccounts", docx);
                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                        // The count line adds Mac users to the Windows local accounts when newData
                        // has Mac tables; 12 local accounts plus 3 Mac users prints 15. Only
                        // newData is counted, while the table compares both snapshots.
                        int count = newData.GetLocalAccounts().Count;
                        if (newData.HasMacDataTables())
                        {
                            count += newData.GetMacUsers().Count;
                        }
                        OfficeWordAPIUtil.AddParagraph(docx, count.ToString() + " " + IL8NHelper._getstring(category, "S214", "total local accounts"));
                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                        AddLocalAccountsTable(ref docx, newData, oldData, reportStyle, pcm);
                        OfficeWordAPIUtil.AddEmptyParagraph(docx);
                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref docx, pcm);
                        helperListLevel++;
                    }

                    if (reportType == (int)ReportType.Full_Detail_Change)
                    {

                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
                        {
                            string sectionTitle = "";
                            string sectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Appendix I: Detailed Computer Analysis", IL8NHelper._getstring(category, "S40", "Appendix I: Detailed Computer Analysis"), "");
                            OfficeWordAPIUtil.AddParagraphStyle(docx, helperListLevel + " - " + sectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("AppendixIDetailedComputerAnalysis", docx);
                            OfficeWordAPIUtil.AddEmptyParagraph(docx);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(docx, sectionText);
                            AddDetailedServerTable(ref docx, newData, oldData, pcm);
                        }
                    }
                }

                // Trailing page breaks or blank lines left by the last written section are trimmed
                // before output, whichever sections were included.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(docx);

                // With a chunk manager the document is handed to pcm and outStream is left
                // untouched; without one it is saved directly to outStream.
                if (pcm != null)
                {
                    pcm.SaveChunk(docx);
                }
                else
                {
                    docx.Save(outStream);
                }
            }
            catch(Exception ae)
            {
                // Any failure outside the per-domain try ends the build here. The error goes to
                // the console, nothing is saved if the save had not been reached, and the method
                // returns normally.
                Console.WriteLine(ae.ToString());
            }
            Profiler.Trace("End");
            // The saved culture is restored after the catch, so it is put back whether or not the
            // build failed.
            Thread.CurrentThread.CurrentCulture = prevCultureInfo;
        }
    }
}
