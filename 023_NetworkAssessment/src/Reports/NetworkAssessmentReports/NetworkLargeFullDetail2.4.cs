/*
 * Writes the Table of Contents of the full detail Word report as a run of hyperlinks to bookmarks
 * in the report body, visiting sections in a fixed order. For each section, the custom report
 * template decides whether it appears, and it supplies a custom title in place of the default text
 * when it has one. A running top-level counter numbers entries such as "3 - ", and each section
 * keeps its own child counter for entries such as "3.2 - " or "3.11.1 - ". Numbers are usually
 * consumed only when an entry is actually written. The exceptions are each domain and the
 * infrastructure block, which always take a number. Several entries also depend on the assessment
 * data, on row counts in its database, or on OpenVAS scans, so sections without collected data get
 * no link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using Ionic.Zip;
using NLog;
using System.Data.SQLite;
using NetworkAssessment.Reports;
using System.Xml.XPath;
using System.Xml.Xsl;
using Newtonsoft.Json;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Appends entries to doc in place; the ref parameter is never reassigned here. The
        /// template comes from networkLargeFullDetail2Variables, and openVasBuilder may be null.
        /// data is dereferenced without a check when the domain list is fetched and when the
        /// database is counted, so a null data throws at that point even though the Azure block
        /// tolerates it.
        /// </summary>
        public static void TableOfContentNonModernized(ref WordDocument doc, AssessmentData data,
        OpenVasBuilder openVasBuilder,NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Top-level entry number, starting at 1. Child entries reuse it as their first
            // component, so the first child under entry 2 reads "2.1 - ".
            int tocNum = 1;
            // Becomes true as soon as the domain list yields any entry, even one whose heading the
            // template hides. While it stays false, the "No Domain" entry is offered in place of
            // the domain sections.
            bool bFoundDomain = false;

            // The heading and blank line are written before any template check, so they appear
            // even when the template excludes every section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Full Detail Report", "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Every section follows this pattern. IncludeSection asks the template whether the
            // section key is enabled. GetCustomOrOriginalSectionTitle returns the template's title
            // or else the looked-up default. The counter is advanced only inside the branch, so a
            // hidden section leaves no gap in the numbering.
            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring("Full Detail Report", "S5", "Discovery Tasks"));

                // The link target comes from a string lookup that is separate from the visible
                // title. A custom title from the template therefore changes only the text shown
                // and leaves the bookmark name untouched.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S70", "DiscoveryTasks"), title, tocNum.ToString() + " - ", doc);
                tocNum++;
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary", IL8NHelper._getstring("Full Detail Report", "S6", "Assessment Summary"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S73", "AssessmentSummary"), title, tocNum.ToString() + " - ", doc);
                tocNum++;
            }


            //Microsoft Cloud Assessment Azure
            CloudData cloud = null;
            // Cloud and Azure data are copied out only when data itself is non-null. With a null
            // data, both stay null and the whole Azure block is skipped.
            AzureData azureData = null;
            if (data != null)
            {
                if (data.cloudData != null)
                {
                    cloud = data.cloudData;
                }
                if (data.azureData != null)
                {
                    azureData = data.azureData;
                }
            }
            if (cloud != null || azureData != null)
            {
                // data cannot be null here, because cloud or azureData was read from it.
                // HasCloudOrAzureData then makes the final decision on whether the Azure entries
                // are written.
                if (data.HasCloudOrAzureData())
                {
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure"))
                    {
                        // Organisation info is filled only from the cloud data. With Azure data
                        // alone, the list stays empty and the title gets no display name.
                        List<KeyValuePair<string, string>> orginfo = new List<KeyValuePair<string, string>>();
                        if (cloud != null)
                        {
                            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloud, ref orginfo);
                        }
                        string displayname = "";
                        // Every pair is scanned, so if several pairs carry the "Display Name" key,
                        // the last one wins.
                        foreach (var i in orginfo)
                        {
                            if (i.Key.Equals("Display Name"))
                            {
                                displayname = i.Value;
                            }
                        }
                        string azuretitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Azure", IL8NHelper._getstring("Full Detail Report", "S502", "Azure"));

                        // A missing or empty display name leaves the plain title. A display name
                        // of Corp turns "Azure" into "Azure: Corp".
                        if (!String.IsNullOrEmpty(displayname))
                        {
                            azuretitle += ": " + displayname;
                        }

                        // Numbers the Azure children. The ten fixed subsections take 1 to 10, and
                        // Groups takes 11 with its two children 11.1 and 11.2. Users, Guest Users,
                        // Devices and the infrastructure titles then continue from 12.
                        int count = 1;
                        // These ten subsections are listed whenever the Azure entry is written;
                        // nothing here checks whether the data holds rows for them.
                        List<string> subSections = new List<string> { IL8NHelper._getstring("Microsoft Cloud", "S4", "Organization"), IL8NHelper._getstring("Microsoft Cloud", "S5", "Domains"), IL8NHelper._getstring("Microsoft Cloud", "S6", "Supported Services"), IL8NHelper._getstring("Microsoft Cloud", "S7", "On Premise Sync"), IL8NHelper._getstring("Microsoft Cloud", "S8", "Applications"), IL8NHelper._getstring("Microsoft Cloud", "S9", "Web URLs"), IL8NHelper._getstring("Microsoft Cloud", "S10", "Organization Contacts"), IL8NHelper._getstring("Microsoft Cloud", "S11", "Proxy Addresses"), IL8NHelper._getstring("Microsoft Cloud", "S12", "Service Plans"), IL8NHelper._getstring("Microsoft Cloud", "S13", "Subscribed SKUs") };
                        string groupTitle = IL8NHelper._getstring("Microsoft Cloud", "S14", "Groups");

                        string cloudOnly = IL8NHelper._getstring("Microsoft Cloud", "S15", "Cloud Only");
                        string onPremiseSync = IL8NHelper._getstring("Microsoft Cloud", "S16", "On Premise Synced");

                        List<string> userDeviceSections = new List<string>();
                        userDeviceSections.Add(IL8NHelper._getstring("Microsoft Cloud", "S17", "Users"));
                        userDeviceSections.Add(IL8NHelper._getstring("Microsoft Cloud", "S501", "Guest Users"));
                        userDeviceSections.Add(IL8NHelper._getstring("Microsoft Cloud", "S18", "Devices"));
                        // The infrastructure titles come from the helper and are appended after
                        // Devices. How far the numbering runs past 14 therefore depends on how
                        // many titles the helper returns.
                        List<string> otherSections = MicrosoftAzureReportHelperNA.GetAzureInfrastructureSectionTitles();
                        userDeviceSections.AddRange(otherSections);

                        // The heading links to the looked-up "Azure" bookmark. The visible text
                        // may carry both the template title and the display name.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S502", "Azure"), azuretitle, tocNum.ToString() + " - ", doc);

                        foreach (string subsection in subSections)
                        {
                            // A child bookmark id is built from NumDots over the top-level number
                            // and the child count, with -1 as the third argument. The subsection
                            // text is appended and the result is passed through
                            // SurveyResults.GetBookmarkId. The body must produce the same id for
                            // the link to land, so changing the order of this list changes every
                            // id after the change.
                            string bookmark = SurveyResults.GetBookmarkId(NumDots(tocNum, count, -1) + subsection);
                            string text = subsection;
                            // Azure children pass 1 as the final argument and use a number prefix
                            // without a leading tab. Domain children below are indented with a tab
                            // in the prefix instead.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmark, text, tocNum.ToString() + "." + count.ToString() + " - ", doc, 1);

                            count++;
                        }
                        bool groupsSectionItemsExist = true;
                        if (groupsSectionItemsExist)
                        {
                            string bookmark = groupTitle;
                            string text = groupTitle;
                            // The Groups id is built the same way as the other children, using
                            // count, which is 11 after the ten fixed subsections.
                            string bookmarkId = SurveyResults.GetBookmarkId(NumDots(tocNum, count, -1) + bookmark);

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, text, tocNum.ToString() + "." + count.ToString() + " - ", doc, 1);

                            // Second-level counter for the two Groups children. Each child passes
                            // its own value as the third NumDots argument, so the two ids differ
                            // in that component as well as in their text.
                            int count2 = 1;
                            {
                                string bookmark2 = cloudOnly;
                                string text2 = cloudOnly;
                                string bookmarkId2 = SurveyResults.GetBookmarkId(NumDots(tocNum, count, count2) + bookmark2);

                                // Grandchildren pass 2 as the final argument and get a three-part
                                // prefix. When tocNum is 3, this prefix is "3.11.1 - ".
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId2, text2, tocNum.ToString() + "." + count.ToString() + "." + count2.ToString() + " - ", doc, 2);
                                count2++;
                            }

                            {
                                string bookmark2 = onPremiseSync;
                                string text2 = onPremiseSync;
                                // count2 is 2 here, so this child's prefix and NumDots call use
                                // the second slot under Groups.
                                string bookmarkId2 = SurveyResults.GetBookmarkId(NumDots(tocNum, count, count2) + bookmark2);

                                OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId2, text2, tocNum.ToString() + "." + count.ToString() + "." + count2.ToString() + " - ", doc, 2);
                            }
                        }
                        // Moves past the Groups slot so that Users starts at 12, after the two
                        // Groups children.
                        count++;

                        foreach (string subsection in userDeviceSections)
                        {
                            string bookmark = SurveyResults.GetBookmarkId(NumDots(tocNum, count, -1) + subsection);
                            string text = subsection;
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmark, text, tocNum.ToString() + "." + count.ToString() + " - ", doc, 1);

                            count++;
                        }
                        // The Azure section consumes a top-level number only when its entry was
                        // actually written.
                        tocNum++;
                    }
                }
            }

            //Active Directory Domains
            List<SqlDomain> nonEmptyDomains = data.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
            if (data != null && nonEmptyDomains != null)
            {
                // Zero-based position of the domain in the list, used only to form bookmark names.
                // With the default strings, the second domain's controllers link to "Domain1DC"
                // while its visible number comes from tocNum.
                int domainCount = 0;
                foreach (var dom in nonEmptyDomains)
                {
                    // Child numbering restarts at 1 for each domain or workgroup.
                    int count = 1;

                    bFoundDomain = true;
                    // A workgroup gets a heading, Users, Service Accounts, Computers in Workgroup
                    // and the two aging entries. A real domain additionally gets controllers, FSMO
                    // roles, OUs, group policy, security groups, directory computers and DNS.
                    if (dom.IsWorkgroup)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:"))
                        {
                            string prefix = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:", IL8NHelper._getstring("Full Detail Report", "S71", "Workgroup:"));

                            // The domain object builds the workgroup heading text from the prefix
                            // plus a space and the rename setting. The bookmark uses the same
                            // "Domain" plus index form as a real domain, so both kinds share one
                            // naming scheme.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString(), dom.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(prefix + " ", GetRenameNoDomainToOther( networkLargeFullDetail2Variables)), tocNum.ToString() + " - ", doc);
                        }
                    }
                    else
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                        {
                            string prefix = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain", IL8NHelper._getstring("Full Detail Report", "S7", "Domain"));

                            // TrimEnd removes any trailing colons from the title before ": " is
                            // added. A default of "Domain" and a custom title of "Domain:"
                            // therefore both produce "Domain: name".
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString(), prefix.TrimEnd(new char[] { ':' }) + ": " + dom.name, tocNum.ToString() + " - ", doc);
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers", IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"));

                            // Child entries indent with a tab at the start of the prefix. The
                            // first child under entry 4 reads "\t4.1 - ", and its bookmark appends
                            // a looked-up suffix to the domain's bookmark.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S9", "DC"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles", IL8NHelper._getstring("Full Detail Report", "S12", "FSMO Roles"));

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S11", "FSMO"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units", IL8NHelper._getstring("Full Detail Report", "S14", "Organizational Units"));

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S13", "OU"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects", IL8NHelper._getstring("Full Detail Report", "S16", "Group Policy Objects"));

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S15", "GP"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                    }

                    // Users and Service Accounts apply to both workgroups and domains, so they sit
                    // outside the IsWorkgroup split. Their number depends on how many domain-only
                    // entries came before them.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                    {
                        string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users", IL8NHelper._getstring("Full Detail Report", "S17", "Users"));

                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S17", "Users"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts"))
                    {
                        string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts", IL8NHelper._getstring("Full Detail Report", "S19", "Service Accounts"));

                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S18", "SA"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                        count++;
                    }
                    if (!dom.IsWorkgroup)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups", IL8NHelper._getstring("Full Detail Report", "S21", "Security Groups"));

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S20", "SG"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers", IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"));

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S22", "Computers"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                    }
                    else
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup"))
                        {
                            string oriTitle=IL8NHelper._getstring("Full Detail Report", "S74", "Computers in Workgroup");
                            // The template title is computed from the looked-up original. The
                            // original is kept separately so the helper call after it can compare
                            // against or replace it for renamed workgroups.
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup", oriTitle);
                            // May rewrite title in place for the workgroup built from machines
                            // without a domain. The result is used as the visible text.
                            SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupTitle(dom, oriTitle,ref title);
                            // Uses the same "Computers" bookmark suffix as the directory computers
                            // entry. Each domain index therefore has one computers target
                            // whichever kind it is.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain")  + domainCount.ToString() +   IL8NHelper._getstring("Full Detail Report", "S22", "Computers"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                    {
                        string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging", IL8NHelper._getstring("Full Detail Report", "S25", "Server Aging"));

                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S24", "ServerAging"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                    {
                        string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging", IL8NHelper._getstring("Full Detail Report", "S27", "Workstation Aging"));

                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + IL8NHelper._getstring("Full Detail Report", "S26", "WorkstationAging"), title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                        count++;
                    }
                    if (!dom.IsWorkgroup)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                        {
                            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS", IL8NHelper._getstring("Full Detail Report", "S29", "Domain DNS"));

                            // The DNS suffix is the literal "DNS" and is not looked up, unlike the
                            // other suffixes.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainCount.ToString() + "DNS", title, "\t" + tocNum.ToString() + "." + count.ToString() + " - ", doc);
                            count++;
                        }
                    }

                    // Both counters advance for every listed domain, even when the template hides
                    // its heading. A domain therefore always takes one top-level number, and
                    // domainCount always matches its list position.
                    tocNum++;
                    domainCount++;
                }
            }

            // Reached with bFoundDomain false when the domain list is null or empty.
            if (!bFoundDomain)
            {
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain: No Domain"))
                {
                    String domainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain: No Domain", IL8NHelper._getstring("Full Detail Report", "S31", "Domain: No Domain"));

                    // The post-increment prints the current number and then advances it, so it
                    // only moves when the entry is written.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S30", "NoDomain"), domainTitle, tocNum++.ToString() + " - ", doc);
                }
            }


            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
            {
                String title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices", IL8NHelper._getstring("Full Detail Report", "S33", "Non A/D Devices"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S32", "NonAdDevices"), title, tocNum++.ToString() + " - ", doc);
            }

            #region Infrastructure
            // The Servers heading prints tocNum without advancing it, so its children share that
            // number as their first component.
            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Servers", IL8NHelper._getstring("Full Detail Report", "S34", "Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), title, tocNum.ToString() + " - ", doc);
            }
            
            // Numbers the server children from 1, counting only the ones the template includes.
            // With MS SQL hidden, Web Servers becomes ".1".
            int subHeader = 1;

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers", IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S35", "MsSqlServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers", IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S37", "WebServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers", IL8NHelper._getstring("Full Detail Report", "S40", "Time Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S39", "TimeServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers", IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S41", "ExchangeServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }
            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers", IL8NHelper._getstring("Full Detail Report", "S44", "DHCP Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S43", "DHCPServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers", IL8NHelper._getstring("Full Detail Report", "S46", "Hyper-V Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S45", "HyperVServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }

            // The VMware entry needs both VMware data and the template section. If either is
            // missing, the later children move up one slot.
            if (data.HaveVMwareData())
            {
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers", IL8NHelper._getstring("Full Detail Report", "S475", "VMware Servers"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S474", "VMwareServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                    subHeader++;
                }
            }

            // The template is checked first and && short-circuits, so HasMacDataTables runs only
            // when the section is enabled.
            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers") && data.HasMacDataTables())
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers", IL8NHelper._getstring("Full Detail Report", "S603", "MacOS Database Servers"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S602", "MacDBServers"), title, "\t" + tocNum.ToString() + "." + subHeader.ToString() + " - ", doc);
                subHeader++;
            }


            // Advanced unconditionally, so the infrastructure block always uses one top-level
            // number. This happens even when Servers and every server child are hidden.
            tocNum++;

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Printers", IL8NHelper._getstring("Full Detail Report", "S47", "Printers"));

                // From here on, each prefix comes from GetSpacingForToc applied to the current
                // number. The tocNum++ inside the argument advances the counter only when the
                // entry is written.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares", IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S48", "NetworkShares"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }



            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", IL8NHelper._getstring("Full Detail Report", "S51", "Major Applications"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S50", "MajorApplications"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }


            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment", IL8NHelper._getstring("Full Detail Report", "S53", "System Password Strength Assessment"));

                // Row count filled in by reference. It stays 0 if the table has no rows.
                int count = 0;
                // An empty filter counts every row in "mbsas". The entry needs at least one row
                // and also requires WasMBSAPasswordsRun to be true.
                data.db.GetCountFromTable("mbsas", "", ref count);
                if (count > 0 && data.WasMBSAPasswordsRun())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary", IL8NHelper._getstring("Full Detail Report", "S55", "Patch Summary"));

                int count1 = 0;
                // Counts only the rows whose updatesOutput is non-empty, unlike the unfiltered
                // count in the password step.
                data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref count1);
                int count2 = 0;
                data.db.GetCountFromTable("windowsUpdates", "", ref count2);
                int count3 = 0;
                // Linux and macOS patch tables are counted only when their tables are reported
                // present. Otherwise those counts stay 0.
                if (data.HasLinuxDataTables())
                {
                    data.db.GetCountFromTable("linuxPkgsPatches", "", ref count3);
                }
                int count4 = 0;
                if(data.HasMacDataTables())
                {
                    data.db.GetCountFromTable("macPatches", "", ref count4);
                }

                // Any source above zero, or the MBSA updates-run flag alone, is enough. With no
                // MBSA rows but five windowsUpdates rows, the entry is written.
                if ((count1 > 0 || count2 > 0 || count3>0 || count4>0) || data.WasMBSAUpdatesRun())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S54", "PatchSummary"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", IL8NHelper._getstring("Full Detail Report", "S57", "Endpoint Security and Backup"));

                // No data check here; the entry appears whenever the template includes it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S56", "SecurityAndBackup"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports", IL8NHelper._getstring("Full Detail Report", "S59", "Remote Listening Ports"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S58", "ListeningPorts"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access", IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"));

                int count = 0;
                // The entry is written only when internetAccess has at least one row. The title is
                // computed either way.
                data.db.GetCountFromTable("internetAccess", "", ref count);
                if (count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S60", "InternetAccess"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test", IL8NHelper._getstring("Full Detail Report", "S63", "External Speed Test"));

                int count = 0;
                // Speed-test results are counted in "ndts". An empty table drops the entry without
                // using a number.
                data.db.GetCountFromTable("ndts", "", ref count);
                if (count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S62", "SpeedTest"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain", IL8NHelper._getstring("Full Detail Report", "S65", "Internet Domain"));

                int count = 0;
                // Only a non-zero count of externalDomains rows adds the link.
                data.db.GetCountFromTable("externalDomains", "", ref count);
                if (count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S64", "InternetDomain"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities", IL8NHelper._getstring("Full Detail Report", "S67", "External Security Vulnerabilities"));

                // A null builder or one without scans drops the entry. The null check comes first,
                // so HasScans is never called on null.
                if (openVasBuilder != null && openVasBuilder.HasScans())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S66", "ExternalScan"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
                }
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
            {
                // The default title comes from a different string group than the rest, and the
                // bookmark name is the literal "LocalAccounts" rather than a looked-up string.
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport","S442","Local Accounts"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalAccounts", title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }

            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Appendix I: Detailed Computer Analysis", IL8NHelper._getstring("Full Detail Report", "S69", "Appendix I: Detailed Computer Analysis"));

                // The last entry. It has no data check, so it appears whenever the template
                // includes it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring("Full Detail Report", "S68", "AppendixI"), title, OfficeWordAPIUtil.GetSpacingForToc(tocNum++), doc);
            }
            #endregion
        }
    }
}
