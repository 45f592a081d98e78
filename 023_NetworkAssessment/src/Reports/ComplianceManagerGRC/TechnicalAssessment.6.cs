/*
 * Builds the table of contents for the technical assessment Word document. TableOfContent writes
 * the heading first. When report modernization is on, it walks a fixed order of sections, asks the
 * custom report template whether each one is included and what its title is, and checks the
 * assessment data or the OpenVAS scans where a section depends on them. Each entry that survives
 * goes to ReportModernUtil with the running section number. Sub-entries are gathered as pairs of
 * bookmark key and numbered text, then handed over together with their parent entry. When
 * modernization is off, everything after the heading goes to TableOfContentNonModernized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using MindFusion.Charting;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;
using Utility;


namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {

        /// <summary>
        /// Writes the contents entries into doc. Top-level numbers come from a local counter that
        /// starts at 1. The counter advances when a top-level entry is written, and in the domain
        /// loop it advances once per domain. networkLargeFullDetail2Variables is dereferenced for
        /// every template check on the modern path, so it must not be null there. data is
        /// dereferenced directly at several points after the cloud block, so that path also expects
        /// a non-null data with a usable db.
        /// </summary>
        public static void TableOfContent(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Start and End bracket the whole method in the profiler trace. An exception from any
            // helper skips the End mark.
            Profiler.Trace("Start");
            // This is the number of the next top-level entry. Sub-entry text is built as count, a
            // dot and a sub-number, so count must stay unchanged until a parent and all of its
            // sub-entries have been passed on. Otherwise children would carry the next section's
            // number.
            int count = 1;
            // Becomes true as soon as the domain loop sees one domain or workgroup. If it is still
            // false after the loop, the fixed Scanned Endpoints entry is written in place of
            // per-domain entries.
            bool domainToC = false;
            // The heading and the blank paragraph after it are written on both paths, before the
            // modernization check. The non-modernized helper therefore starts after them.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // This static switch picks between building the entries here and delegating to
            // TableOfContentNonModernized at the end.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The same pattern repeats for most sections below. IncludeSection is asked with
                // the fixed English section name. GetCustomOrOriginalSectionTitle receives that
                // name plus the localized default title and supplies the text that is shown. If a
                // section is excluded, nothing is written and count is not advanced, so the
                // sections that follow keep consecutive numbers.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                        "Discovery Tasks"))
                {
                    var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks",
                        IL8NHelper._getstring(category, "S5", "Discovery Tasks"));
                    // The bookmark key also comes from a localized lookup with a default, so the
                    // key depends on the active string table as well as on the code. This entry
                    // takes number count, which is 1 here when it is included.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S70", "DiscoveryTasks"), sectionTitle1, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
                {
                    var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary",
                        IL8NHelper._getstring(category, "S6", "Assessment Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S73", "AssessmentSummary"), sectionTitle1, count, doc);
                    count++;
                }

                // Both locals stay null when data is null. Because of that, the condition below
                // short-circuits before it calls data.HasCloudOrAzureData on a null reference.
                CloudData cloudData = null;
                AzureData azureData = null;
                if (data != null)
                {
                    if (data.cloudData != null)
                    {
                        cloudData = data.cloudData;
                    }
                    if (data.azureData != null)
                    {
                        azureData = data.azureData;
                    }
                }

                // The Azure entry needs two things: at least one of the cloud or Azure sources
                // present, and HasCloudOrAzureData returning true. After that, the template must
                // still include it.
                if ((cloudData != null || azureData != null) && data.HasCloudOrAzureData())
                {
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                            "Azure"))
                    {
                        // This list is only scratch space. PopulateOrgInfoTable fills it with
                        // organization info pairs, and only the "Display Name" pair is read from
                        // it. When cloudData is null, it stays empty and no name is found.
                        var listBookmarksCloud = new List<KeyValuePair<string, string>>();
                        if(cloudData != null)
                        {
                            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref listBookmarksCloud);

                        }

                        var orgName = "";
                        // The loop has no break, so if several pairs have the "Display Name" key,
                        // the last one wins. If none match, orgName stays empty.
                        foreach (var pair in listBookmarksCloud)
                        {
                            if (pair.Key.Equals("Display Name"))
                            {
                                orgName = pair.Value;
                            }
                        }

                        var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Azure",
                            IL8NHelper._getstring(category, "S502", "Azure"));
                        // An empty organization name leaves the title as configured. Otherwise the
                        // name is appended, so a default title with the name X becomes "Azure: X".
                        if (string.IsNullOrEmpty(orgName))
                        {
                        }
                        else
                        {
                            sectionTitle1 = sectionTitle1 + ": " + orgName;
                        }

                        // This is the second-level counter for the Azure sub-entries. The groups
                        // block below reads it and then advances it, so the order of the blocks
                        // fixes every number that follows.
                        var subCount3 = 1;

                        var listBookmarks = new List<KeyValuePair<string, string>>();

                        // These ten headers take sub-numbers 1 through 10 in list order. With
                        // count 3, that gives 3.1 Organization through 3.10 Subscribed SKUs.
                        var HeaderIndividaulCloudDocs = new List<string>
                        {
                            IL8NHelper._getstring("Microsoft Cloud", "S4", "Organization"),
                            IL8NHelper._getstring("Microsoft Cloud", "S5", "Domains"),
                            IL8NHelper._getstring("Microsoft Cloud", "S6", "Supported Services"),
                            IL8NHelper._getstring("Microsoft Cloud", "S7", "On Premise Sync"),
                            IL8NHelper._getstring("Microsoft Cloud", "S8", "Applications"),
                            IL8NHelper._getstring("Microsoft Cloud", "S9", "Web URLs"),
                            IL8NHelper._getstring("Microsoft Cloud", "S10", "Organization Contacts"),
                            IL8NHelper._getstring("Microsoft Cloud", "S11", "Proxy Addresses"),
                            IL8NHelper._getstring("Microsoft Cloud", "S12", "Service Plans"),
                            IL8NHelper._getstring("Microsoft Cloud", "S13", "Subscribed SKUs")
                        };

                        // These labels come from the "Microsoft Cloud" category rather than this
                        // class's own category. They become the Groups entry and its two
                        // third-level children.
                        var subTitleGroups = IL8NHelper._getstring("Microsoft Cloud", "S14", "Groups");
                        var subTitleCloudOnly = IL8NHelper._getstring("Microsoft Cloud", "S15", "Cloud Only");
                        var subTitleSynched = IL8NHelper._getstring("Microsoft Cloud", "S16", "On Premise Synced");

                        var HeaderIndividual = new List<string>();
                        HeaderIndividual.Add(IL8NHelper._getstring("Microsoft Cloud", "S17", "Users"));
                        HeaderIndividual.Add(IL8NHelper._getstring("Microsoft Cloud", "S505", "Guest Users"));
                        HeaderIndividual.Add(IL8NHelper._getstring("Microsoft Cloud", "S18", "Devices"));
                        //add subcategories
                        var azureInfrastructureTitles = MicrosoftAzureReportHelperNA.GetAzureInfrastructureSectionTitles();
                        HeaderIndividual.AddRange(azureInfrastructureTitles);

                        foreach (var title in HeaderIndividaulCloudDocs)
                        {
                            // The bookmark id is derived from the NumDots prefix joined with the
                            // title. Moving a header in the list or renaming it therefore changes
                            // its id, not just the text shown. For second-level entries, the third
                            // NumDots argument is -1.
                            var bookmarkId = SurveyResults.GetBookmarkId(NumDots(count, subCount3, -1) + title);
                            var name = title;
                            listBookmarks.Add(new KeyValuePair<string, string>(bookmarkId, count + "." + subCount3 + " " + name));
                            subCount3++;
                        }
                        var groupBk = true;
                        var groupTitle = subTitleGroups;
                        // The first loop leaves subCount3 at 11, so Groups is numbered count.11.
                        // With count 3, its text is "3.11 Groups".
                        var bookmarkIdGroup = SurveyResults.GetBookmarkId(NumDots(count, subCount3, -1) + groupTitle);
                        listBookmarks.Add(new KeyValuePair<string, string>(bookmarkIdGroup, count + "." + subCount3 + " " + groupTitle));

                        var groupCount3 = 1;
                        var groupTitleCloudOnly = subTitleCloudOnly;
                        // Third-level entries pass groupCount3 to NumDots in place of -1, and they
                        // put a second dot in the text. With count 3, this gives "3.11.1 Cloud
                        // Only" and then "3.11.2 On Premise Synced".
                        var bookmarkIdGroupCloudOnly = SurveyResults.GetBookmarkId(NumDots(count, subCount3, groupCount3) + groupTitleCloudOnly);
                        listBookmarks.Add(new KeyValuePair<string, string>(bookmarkIdGroupCloudOnly, count + "." + subCount3 + "." + groupCount3 + " " + groupTitleCloudOnly));

                        groupCount3++;
                        var groupTitleOnSynched = subTitleSynched;
                        var bookmarkIdGroupOnSynced = SurveyResults.GetBookmarkId(NumDots(count, subCount3, groupCount3) + groupTitleOnSynched);
                        listBookmarks.Add(new KeyValuePair<string, string>(bookmarkIdGroupOnSynced, count + "." + subCount3 + "." + groupCount3 + " " + groupTitleOnSynched));

                        // This steps past the Groups number, so the next list starts at 12. With
                        // count 3, that is 3.12 Users, 3.13 Guest Users, 3.14 Devices, and the
                        // infrastructure titles from 3.15 onward.
                        subCount3++;

                        foreach (string title in HeaderIndividual)
                        {
                            var bookmarkId = SurveyResults.GetBookmarkId(NumDots(count, subCount3, -1) + title);
                            var name = title;
                            listBookmarks.Add(new KeyValuePair<string, string>(bookmarkId, count + "." + subCount3 + " " + name));
                            subCount3++;
                        }


                        // The parent key reuses the localized "Azure" lookup (S502), the same
                        // lookup as the default title. The whole sub-entry list is passed with it,
                        // and only then is count advanced.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S502", "Azure"), sectionTitle1, count, doc,
                            listBookmarks);
                        count++;
                    }
                }
                // The list starts empty and is only replaced when data.db is set. With no database
                // the loop runs zero times, domainToC stays false, and the Scanned Endpoints
                // fallback is used.
                var domains = new List<SqlDomain>();
                if (data.db != null)
                    domains = data.GetDomains();
                // A null list from GetDomains also skips the loop, which leads to the same
                // fallback as an empty list.
                if (data != null && domains != null)
                {
                    // This zero-based index goes into every bookmark key for the domain. It is
                    // separate from count, so the first domain's keys use 0 whatever section
                    // number it gets.
                    var domainCount = 0;
                    foreach (var domain in domains)
                    {
                        // Sub-numbers restart at 1 for each domain. The list is also fresh per
                        // domain, so one domain's entries never appear under another.
                        var subCount = 1;
                        var listBookmarks = new List<KeyValuePair<string, string>>();
                        // The flag is set for every enumerated domain, even when the template
                        // excludes all of its entries. The fallback therefore depends only on
                        // whether any domain exists.
                        domainToC = true;
                        if (domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Workgroup:"))
                            {
                                var sectionTitle3 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:",
                                    IL8NHelper._getstring(category, "S71", "Workgroup:"));
                            }
                        }
                        else
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                            {
                                var sectionTitle3 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain",
                                    IL8NHelper._getstring(category, "S7", "Domain"));
                            }

                            // Domain-only entries come in this order: controllers, FSMO roles,
                            // organizational units, group policy objects. Each key is the
                            // localized "Domain", then domainCount, then a localized suffix. With
                            // default strings and count 3, the first domain's entry is key
                            // "Domain0DC" with text "3.1 Domain Controllers".
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Domain Controllers"))
                            {
                                var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers",
                                    IL8NHelper._getstring(category, "S10", "Domain Controllers"));
                                listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S9", "DC"),
                                                         count + "." + subCount + " " + sectionTitle));
                                subCount++;
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                            {
                                var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles",
                                    IL8NHelper._getstring(category, "S12", "FSMO Roles"));
                                listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S11", "FSMO"),
                                                           count + "." + subCount + " " + sectionTitle1));
                                subCount++;
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Organizational Units"))
                            {
                                var sectionTitle2 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units",
                                    IL8NHelper._getstring(category, "S14", "Organizational Units"));
                                listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S13", "OU"),
                                                         count + "." + subCount + " " + sectionTitle2));
                                subCount++;
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Group Policy Objects"))
                            {
                                var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects",
                                    IL8NHelper._getstring(category, "S16", "Group Policy Objects"));
                                listBookmarks.Add(new KeyValuePair<string, string>(
                                    IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S15", "GP"),
                                    count + "." + subCount + " " + sectionTitle1));
                                subCount++;
                            }
                        }

                        // Users and Service Accounts are listed for both domains and workgroups,
                        // so they continue whatever sub-number the branch above left. In a
                        // workgroup, Users is 1 because nothing came before it.
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                        {
                            var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users",
                                IL8NHelper._getstring(category, "S17", "Users"));
                            listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S17", "Users"),
                                                     count + "." + subCount + " " + sectionTitle));
                            subCount++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                "Service Accounts"))
                        {
                            var newSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts",
                                IL8NHelper._getstring(category, "S19", "Service Accounts"));
                            listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S18", "SA"),
                                                       count + "." + subCount + " " + newSectionTitle));
                            subCount++;
                        }

                        // Security groups and Active Directory computers apply to real domains
                        // only. Workgroups get the "Computers in Workgroup" entry below.
                        if (!domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Security Groups"))
                            {
                                var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups",
                                    IL8NHelper._getstring(category, "S21", "Security Groups"));
                                listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S20", "SG"),
                                                         count + "." + subCount + " " + sectionTitle));
                                subCount++;
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers"))
                            {
                                var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers",
                                    IL8NHelper._getstring(category, "S494", "Active Directory Computers"));
                                listBookmarks.Add(new KeyValuePair<string, string>(
                                    IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S22", "Computers"),
                                    count + "." + subCount + " " + sectionTitle1));
                                subCount++;
                            }
                        }
                        else
                        {
                            // This entry uses the same "Computers" key suffix (S22) as the Active
                            // Directory computers entry. Either kind of domain therefore links its
                            // computer list to Domain plus index plus Computers.
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup"))
                            {
                                var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup",
                                   IL8NHelper._getstring(category, "S74", "Computers in Workgroup"));
                                listBookmarks.Add(new KeyValuePair<string, string>(
                                    IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S22", "Computers"),
                                    count + "." + subCount + " " + sectionTitle1));
                                subCount++;
                            }
                        }

                        // Server and workstation aging are listed for both kinds. Together they
                        // add up to two more sub-numbers.
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                        {
                            var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging",
                                IL8NHelper._getstring(category, "S25", "Server Aging"));
                            listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S24", "ServerAging"),
                                                         count + "." + subCount + " " + sectionTitle1));
                            subCount++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                        {
                            var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging",
                                IL8NHelper._getstring(category, "S27", "Workstation Aging"));
                            listBookmarks.Add(new KeyValuePair<string, string>(
                                IL8NHelper._getstring(category, "S7", "Domain") + domainCount + IL8NHelper._getstring(category, "S26", "WorkstationAging"),
                                count + "." + subCount + " " + sectionTitle1));
                            subCount++;
                        }

                        // DNS is listed for domains only. Its key suffix is the literal "DNS"
                        // instead of a localized lookup.
                        if (!domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                            {
                                var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS",
                                    IL8NHelper._getstring(category, "S29", "Domain DNS"));
                                listBookmarks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "Domain") + domainCount + "DNS",
                                                         count + "." + subCount + " " + sectionTitle));
                                subCount++;
                            }
                        }

                        // The parent entry is written last because it needs the completed
                        // sub-entry list. TrimEnd(':') strips any trailing colons before ": " and
                        // the name are added. A title of "Workgroup:" with name W therefore
                        // becomes "Workgroup: W", with no doubled colon. The parent key is Domain
                        // plus the index, with no suffix.
                        if (domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                                    "Workgroup:"))
                            {
                                var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:",
                                    IL8NHelper._getstring(category, "S71", "Workgroup:"));
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "Domain") + domainCount,
                                    sectionTitle1.TrimEnd(':') + ": " + domain.name, count, doc, listBookmarks);
                            }
                        }
                        else
                        {
                            // This is the same construction for a domain. With the default title
                            // "Domain" and name D, the entry reads "Domain: D" under key Domain0
                            // for the first domain.
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                            {
                                var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain",
                                    IL8NHelper._getstring(category, "S7", "Domain"));
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "Domain") + domainCount,
                                    sectionTitle.TrimEnd(':') + ": " + domain.name, count, doc, listBookmarks);
                            }
                        }

                        // Both counters advance once per domain, whether or not the template let
                        // the parent entry through.
                        count++;
                        domainCount++;
                    }
                }


                // This runs only when no domain was enumerated. The three sub-entries have fixed
                // literal keys and are not filtered by the template. With count 3, the entries are
                // 3.1 Computer Endpoints, 3.2 Server Aging and 3.3 Workstation Aging.
                if (!domainToC)
                {
                    var sectionTitle = IL8NHelper._getstring(category, "S495002", "Scanned Endpoints");
                    var listBookmarks = new List<KeyValuePair<string, string>>();
                    var subTitle = IL8NHelper._getstring(category, "S495004", "Computer Endpoints");
                    var subTitle2 = IL8NHelper._getstring(category, "S25", "Server Aging");
                    var subTitle3 = IL8NHelper._getstring(category, "S27", "Workstation Aging");
                    var subCount = 1;
                    listBookmarks.Add(new KeyValuePair<string, string>("ScannedEndpointsComputerEndpoints",
                        count + "." + subCount + " " + subTitle));
                    subCount++;
                    listBookmarks.Add(new KeyValuePair<string, string>("ScannedEndpointsServerAging",
                        count + "." + subCount + " " + subTitle2));
                    subCount++;
                    listBookmarks.Add(new KeyValuePair<string, string>("ScannedEndpointsWorkstationAging",
                        count + "." + subCount + " " + subTitle3));
                    subCount++;

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ScannedEndpoints", sectionTitle, count, doc,
                        listBookmarks);
                    count++;
                }

                // Non A/D Devices depends only on the template. It takes the next number after the
                // domain or fallback entries.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices",
                        IL8NHelper._getstring(category, "S33", "Non A/D Devices"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S32", "NonAdDevices"), sectionTitle, count,
                        doc);
                    count++;
                }

                // Server sub-entries are gathered before their parent. They use count as it stands
                // now, which is the number the Servers entry will receive, because nothing
                // advances count between here and that call.
                var internalTitles = new List<KeyValuePair<string, string>>();
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
                {
                    var sectionTitle2 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Servers",
                        IL8NHelper._getstring(category, "S34", "Servers"));
                }

                // This sub-number is shared with the two Linux helpers, which receive it by ref.
                // Entries they may add continue the same sequence instead of restarting at 1.
                var subCount2 = 1;
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate,
                        "MS SQL Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers",
                        IL8NHelper._getstring(category, "S36", "MS SQL Servers"));
                    // With count 6, an included MS SQL entry is "6.1 MS SQL Servers". Each later
                    // server type included takes the next sub-number, so excluded types leave no
                    // gaps.
                    internalTitles.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S35", "MsSqlServers"),
                                 count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
                {
                    var sectionTitle1 = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers",
                        IL8NHelper._getstring(category, "S38", "Web Servers"));
                    internalTitles.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S37", "WebServers"),
                                 count + "." + subCount2 + " " + sectionTitle1));
                    subCount2++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers",
                        IL8NHelper._getstring(category, "S40", "Time Servers"));
                    internalTitles.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S39", "TimeServers"),
                                 count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers",
                        IL8NHelper._getstring(category, "S42", "Exchange Servers"));
                    internalTitles.Add(new KeyValuePair<string, string>(
                                 IL8NHelper._getstring(category, "S41", "ExchangeServers"), count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers",
                        IL8NHelper._getstring(category, "S44", "DHCP Servers"));
                    internalTitles.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S43", "DHCPServers"),
                                 count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers",
                        IL8NHelper._getstring(category, "S46", "Hyper-V Servers"));
                    internalTitles.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S45", "HyperVServers"),
                                 count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                // VMware needs both collected VMware data and inclusion in the template. Without
                // the data, the template setting has no effect.
                if (data.HaveVMwareData())
                {
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                    {
                        var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers",
                            IL8NHelper._getstring(category, "S475", "VMware Servers"));
                        internalTitles.Add(new KeyValuePair<string, string>(
                                     IL8NHelper._getstring(category, "S474", "VMwareServers"), count + "." + subCount2 + " " + sectionTitle));
                        subCount2++;
                    }
                }

                // The macOS database entry depends only on HasMacDataTables. The template is not
                // consulted, and its key is the literal "MacDatabaseServers".
                if (data.HasMacDataTables())
                {
                    var sectionTitle = IL8NHelper._getstring(category, "S638", "MacOS Database Servers");
                    internalTitles.Add(new KeyValuePair<string, string>("MacDatabaseServers",
                                 count + "." + subCount2 + " " + sectionTitle));
                    subCount2++;
                }

                // Both helpers receive the same list and count, and subCount2 by ref. Anything
                // they append therefore appears under Servers after the macOS entry, numbered in
                // sequence. The database helper runs before the mail helper, which fixes their
                // relative order.
                TableOfContentLinuxDatabaseServers(ref doc,data, internalTitles, count, ref subCount2);
                TableOfContentLinuxMailServers(ref doc,data, internalTitles, count, ref subCount2);

                // If the template excludes Servers, every sub-entry collected above is dropped and
                // count does not advance. The next section takes the number Servers would have
                // had.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Servers",
                        IL8NHelper._getstring(category, "S34", "Servers"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S34", "Servers"), sectionTitle,
                        count, doc, internalTitles);
                    count++;
                }

                // Printers, network shares and major applications check only the template, not the
                // data. When included, each always gets an entry and a number.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Printers",
                        IL8NHelper._getstring(category, "S47", "Printers"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S47", "Printers"), sectionTitle,
                        count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares",
                        IL8NHelper._getstring(category, "S49", "Network Shares"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S48", "NetworkShares"), sectionTitle,
                        count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications",
                        IL8NHelper._getstring(category, "S51", "Major Applications"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S50", "MajorApplications"), sectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment",
                        IL8NHelper._getstring(category, "S53", "System Password Strength Assessment"));
                    // The empty condition counts every mbsas row into mbsaCount through the ref
                    // argument. The entry is written only when rows exist and WasMBSAPasswordsRun
                    // is also true. Rows alone are not enough.
                    var mbsaCount = 0;
                    data.db.GetCountFromTable("mbsas", "", ref mbsaCount);
                    if (mbsaCount > 0 && data.WasMBSAPasswordsRun())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S52", "MBSA"), sectionTitle,
                            count, doc);
                        count++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary",
                        IL8NHelper._getstring(category, "S55", "Patch Summary"));
                    // Here the condition string restricts the count to mbsas rows whose
                    // updatesOutput is not empty.
                    var mbsaCount = 0;
                    data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref mbsaCount);
                    var updateCount = 0;
                    data.db.GetCountFromTable("windowsUpdates", "", ref updateCount);
                    // Any one of four sources is enough: MBSA rows with update output, rows in
                    // windowsUpdates, a recorded MBSA updates run, or macOS patch info. For
                    // example, zero MBSA rows with five Windows update rows still adds Patch
                    // Summary.
                    if (((mbsaCount > 0 || updateCount > 0 || data.WasMBSAUpdatesRun()))
                        || data.HasMacPatchInfo())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S54", "PatchSummary"), sectionTitle, count, doc);
                        count++;
                    }
                }

                // Endpoint security and backup, and remote listening ports, are gated only by the
                // template.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup",
                        IL8NHelper._getstring(category, "S57", "Endpoint Security and Backup"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S56", "SecurityAndBackup"), sectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports",
                        IL8NHelper._getstring(category, "S59", "Remote Listening Ports"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                        IL8NHelper._getstring(category, "S58", "ListeningPorts"), sectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access",
                        IL8NHelper._getstring(category, "S61", "Internet Access"));
                    // Internet Access is listed only when the internetAccess table has at least
                    // one row. A zero count leaves count unchanged.
                    var netAccessCount = 0;
                    data.db.GetCountFromTable("internetAccess", "", ref netAccessCount);
                    if (netAccessCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S60", "InternetAccess"), sectionTitle, count, doc);
                        count++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test",
                        IL8NHelper._getstring(category, "S63", "External Speed Test"));
                    // The speed test entry needs at least one row in the ndts table.
                    var speedTestCount = 0;
                    data.db.GetCountFromTable("ndts", "", ref speedTestCount);
                    if (speedTestCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S62", "SpeedTest"), sectionTitle, count, doc);
                        count++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain",
                        IL8NHelper._getstring(category, "S65", "Internet Domain"));
                    // Internet Domain needs at least one row in the externalDomains table.
                    var internetDomainCount = 0;
                    data.db.GetCountFromTable("externalDomains", "", ref internetDomainCount);
                    if (internetDomainCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S64", "InternetDomain"), sectionTitle, count, doc);
                        count++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
                {
                    var sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities",
                        IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"));
                    // A null builder or one with no scans produces no entry and uses no number,
                    // even when the template includes the section.
                    if (openVasBuilder != null)
                    {
                        if (openVasBuilder.HasScans())
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                                IL8NHelper._getstring(category, "S66", "ExternalScan"), sectionTitle, count, doc);
                            count++;
                        }
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
                {
                    // The default title here comes from the "FullDetailExcelReport" category
                    // instead of this class's category. This entry and the three after it use
                    // literal bookmark keys rather than localized ones.
                    var newSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts",
                        IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("LocalAccounts", newSectionTitle, count, doc);
                    count++;
                }

                // Additional users, assets and applications are gated only by the template. Each
                // one takes the next number in turn.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Users"))
                {
                    var newSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Users",
                        IL8NHelper._getstring(category, "S596", "Additional Users"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AdditionalUsers", newSectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Assets"))
                {
                    var newSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Assets",
                        IL8NHelper._getstring(category, "S600", "Additional Assets"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AdditionalAssets", newSectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Applications"))
                {
                    var newSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Applications",
                        IL8NHelper._getstring(category, "S608", "Additional Applications"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AdditionalApplications", newSectionTitle, count, doc);
                    count++;
                }
            }
            else
            {
                // The non-modernized builder receives the same inputs. It writes after the heading
                // and blank paragraph already added above, so it must not add its own heading.
                TableOfContentNonModernized(ref doc,data, openVasBuilder,networkLargeFullDetail2Variables);
            }
            // This is reached on both paths, closing the trace started at entry.
            Profiler.Trace("End");
        }

    }
}
