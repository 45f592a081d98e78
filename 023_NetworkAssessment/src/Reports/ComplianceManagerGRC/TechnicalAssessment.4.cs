/*
 * Builds the hyperlinked table of contents for a Word technical assessment report, adding one
 * entry per included section in the order the sections appear in the body. A running counter gen
 * numbers the top-level entries, and local counters (sub, level3, gen2, genS) number the entries
 * nested under each heading. Every entry is a hyperlink to a named bookmark, so each link resolves
 * only if the matching section writes a bookmark with exactly that name. Whether a section is
 * listed is decided by the custom report template through IncludeSection, and its text by
 * GetCustomOrOriginalSectionTitle. Many sections also need data to be present: database row
 * counts, OpenVAS scans, cloud, VMware or Mac data. The Linux database and mail server entries
 * come from two helpers that receive gen and continue the shared genS counter by reference.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Util.CustomReports.CustomReportHelperNA;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Writes the table of contents into doc, which is passed by ref and modified in place. The
        /// template in networkLargeFullDetail2Variables.customReportTemplate controls which entries
        /// appear and what they are called. data supplies the domain list, the cloud and Azure data
        /// and the database counts, and openVasBuilder may be null. Entries are added strictly in
        /// body order, so moving a block here changes the numbers shown for every section after it.
        /// </summary>
        public static void TableOfContentNonModernized(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Number of the next top-level entry. It is incremented after each heading is written.
            // For example, if Discovery Tasks and Assessment Summary are both included they become
            // "1 - " and "2 - ", and the next heading starts at 3.
            int gen = 1;
            bool notWorkGroup = false;
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks"))
            {
                // The first argument is the template key and the third is the localized default
                // used when the template has no custom title. The same pattern is used for every
                // optional section below.
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks", _getstring(category, "S5", "Discovery Tasks"));
                // The bookmark id comes from a localized string with a fallback, while the visible
                // text is the possibly customised title prefixed with the current number.
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S70", "DiscoveryTasks"), title, gen + " - ", doc);
                gen = gen + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary", _getstring(category, "S6", "Assessment Summary"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S73", "AssessmentSummary"), title, gen + " - ", doc);
                gen = gen + 1;
            }

            // The cloud and Azure data are copied into locals only when data is non-null. This
            // keeps the check below from dereferencing a null data, and it guarantees data is
            // non-null wherever either local is set.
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
            // When this passes, data is non-null, because the locals can only be set from it.
            // data.HasCloudOrAzureData() then acts as a second gate on whether the Azure block is
            // written.
            if (cloudData != null || azureData != null)
            {
                if (data.HasCloudOrAzureData())
                {
                    if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure"))
                    {
                        // The organisation table is filled only from cloudData. With Azure-only
                        // data it stays empty, displayName stays empty and the heading gets no
                        // suffix.
                        List<KeyValuePair<string, string>> cloudOrgInfoTable = new List<KeyValuePair<string, string>>();
                        if (cloudData != null)
                        {
                            Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref cloudOrgInfoTable);
                        }
                        string displayName = "";
                        // The whole table is scanned without breaking. If more than one row has
                        // the key "Display Name", the last one wins.
                        foreach (KeyValuePair<string, string> info in cloudOrgInfoTable)
                        {
                            if (info.Key.Equals("Display Name"))
                            {
                                displayName = info.Value;
                            }
                        }
                        string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Azure", _getstring(category, "S502", "Azure"));
                        // An empty name leaves the title as it is. Otherwise the name is appended,
                        // so "Azure" with display name "Example Org" becomes "Azure: Example Org".
                        if (String.IsNullOrEmpty(displayName))
                        {
                            //do nothing
                        }
                        else
                        {
                            title = title + ": " + displayName;
                        }
                        // Second-level counter for the Azure heading. It runs across the fixed
                        // titles, the Groups entry and the identity list without resetting.
                        int sub = 1;
                        // Ten fixed second-level entries. With gen = 3 they are numbered 3.1
                        // through 3.10.
                        List<string> tableOfContentsTitles = new List<string>() { _getstring("Microsoft Cloud", "S4", "Organization"),
                    _getstring("Microsoft Cloud", "S5", "Domains"), _getstring("Microsoft Cloud", "S6", "Supported Services"), _getstring("Microsoft Cloud", "S7", "On Premise Sync"),
                    _getstring("Microsoft Cloud", "S8", "Applications"), _getstring("Microsoft Cloud", "S9", "Web URLs"), _getstring("Microsoft Cloud", "S10", "Organization Contacts"),
                    _getstring("Microsoft Cloud", "S11", "Proxy Addresses"), _getstring("Microsoft Cloud", "S12", "Service Plans"), _getstring("Microsoft Cloud", "S13", "Subscribed SKUs")};
                        string groups = _getstring("Microsoft Cloud", "S14", "Groups");
                        string cloudOnly = _getstring("Microsoft Cloud", "S15", "Cloud Only");
                        string onPremSynced = _getstring("Microsoft Cloud", "S16", "On Premise Synced");
                        List<string> identities = new List<string>();
                        identities.Add(_getstring("Microsoft Cloud", "S17", "Users"));
                        identities.Add(_getstring("Microsoft Cloud", "S505", "Guest Users"));
                        identities.Add(_getstring("Microsoft Cloud", "S18", "Devices"));
                        // The Azure infrastructure titles are appended after Users, Guest Users
                        // and Devices. They are numbered in the same second-level sequence that
                        // follows the Groups entry.
                        List<string> azureInfrastructureTitles = GetAzureInfrastructureSectionTitles();
                        identities.AddRange(azureInfrastructureTitles);
                        // The heading's bookmark id is the plain localized "Azure" string. The
                        // display-name suffix goes only into the visible text, so the bookmark
                        // stays the same across organisations.
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S502", "Azure"), title, gen + " - ", doc);
                        foreach (string cat in tableOfContentsTitles)
                        {
                            // The bookmark id is built from the dotted number (NumDots with -1 for
                            // entries that have no third level) plus the title, passed through
                            // GetBookmarkId. The body has to derive its bookmark from the same
                            // number and title, so renumbering here breaks the link unless the
                            // body changes too. The trailing 1 is the argument passed for
                            // second-level entries, and 2 is passed for third-level ones.
                            string link = Reports.Util.SurveyResults.GetBookmarkId(NumDots(gen, sub, -1) + cat);
                            string text = cat;
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(link, text, gen + "." + sub + " - ", doc, 1);
                            sub = sub + 1;
                        }

                        // sub is 11 at this point, so with gen = 3 Groups is "3.11 - ". Its two
                        // children reuse the same sub value and add level3.
                        string groupsCat = groups;
                        string groupsLink = Reports.Util.SurveyResults.GetBookmarkId(NumDots(gen, sub, -1) + groupsCat);
                        string groupsText = groupsCat;
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(groupsLink, groupsText, gen + "." + sub + " - ", doc, 1);

                        int level3 = 1;
                        string cloudOnlyCat = cloudOnly;
                        // NumDots receives level3 here instead of -1, so the id carries all three
                        // levels. Cloud Only becomes 3.11.1 and On Premise Synced becomes 3.11.2.
                        string cloudOnlyLink = Reports.Util.SurveyResults.GetBookmarkId(NumDots(gen, sub, level3) + cloudOnlyCat);
                        string cloudOnlyText = cloudOnlyCat;
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(cloudOnlyLink, cloudOnlyText, gen + "." + sub + "." + level3 + " - ", doc, 2);
                        level3 = level3 + 1;

                        string onPremSyncedCat = onPremSynced;
                        string onPremSyncedLink = Reports.Util.SurveyResults.GetBookmarkId(NumDots(gen, sub, level3) + onPremSyncedCat);
                        string onPremSyncedText = onPremSyncedCat;
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(onPremSyncedLink, onPremSyncedText, gen + "." + sub + "." + level3 + " - ", doc, 2);

                        // sub is advanced only after both Groups children are written, so they
                        // share Groups' second-level number. The identity entries then continue at
                        // 3.12.
                        sub = sub + 1;

                        foreach (string cat in identities)
                        {
                            string link = Reports.Util.SurveyResults.GetBookmarkId(NumDots(gen, sub, -1) + cat);
                            string text = cat;
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(link, text, gen + "." + sub + " - ", doc, 1);
                            sub = sub + 1;
                        }
                        // The top-level number advances only when the Azure heading was actually
                        // written.
                        gen = gen + 1;
                    }
                }
            }

            // Domains and workgroups each get their own top-level heading. A null list skips the
            // loop, and notWorkGroup then stays false.
            List<SqlDomain> domains = data.GetDomains();
            if (data != null && domains != null)
            {
                // Zero-based domain index used only inside bookmark ids, such as "Domain0" or
                // "Domain0DC" with the default strings. gen, by contrast, is the number shown. The
                // second domain, with gen at 4, links to "Domain1" and shows "4 - ".
                int count = 0;
                foreach (SqlDomain d in domains)
                {
                    // The sub-entry counter restarts for every domain, so each domain's children
                    // are numbered from gen.1.
                    int sub = 1;
                    notWorkGroup = true;
                    //Add Domain
                    if (d.IsWorkgroup)
                    {
                        // Workgroups get a heading built as title, a space and the name. The
                        // default title already ends in a colon.
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:", _getstring(category, "S71", "Workgroup:"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count, title + " " + d.name, gen + " - ", doc);
                        }
                    }
                    else
                    {
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain", _getstring(category, "S7", "Domain"));
                            // A trailing colon is trimmed before ": " is added, so a custom title
                            // with or without its own colon gives exactly one, as in "Domain:
                            // corp".
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count, title.TrimEnd(new char[] { ':' }) + ": " + d.name, gen + " - ", doc);
                        }
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers", _getstring(category, "S10", "Domain Controllers"));
                            // Sub-entries in this loop are indented with a leading tab in the
                            // prefix, not with the level argument used in the Azure block. The
                            // bookmark id is the domain id plus a fixed suffix, such as
                            // "Domain0DC".
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S9", "DC"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles", _getstring(category, "S12", "FSMO Roles"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S11", "FSMO"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units", _getstring(category, "S14", "Organizational Units"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S13", "OU"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects", _getstring(category, "S16", "Group Policy Objects"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S15", "GP"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                    }
                    // Users and Service Accounts are listed for both domains and workgroups. The
                    // domain-only entries before and after them come from the IsWorkgroup
                    // branches.
                    if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                    {
                        string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users", _getstring(category, "S17", "Users"));
                        // The bookmark suffix reuses the same S17 string as the default title.
                        // Changing that string changes both the visible default and the id.
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S17", "Users"), title, "\t" + gen + "." + sub + " - ", doc);
                        sub = sub + 1;
                    }
                    if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts"))
                    {
                        string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts", _getstring(category, "S19", "Service Accounts"));
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S18", "SA"), title, "\t" + gen + "." + sub + " - ", doc);
                        sub = sub + 1;
                    }
                    if (!d.IsWorkgroup)
                    {
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups", _getstring(category, "S21", "Security Groups"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S20", "SG"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers", _getstring(category, "S494", "Active Directory Computers"));
                            // Domains and workgroups (below) use the same "Computers" bookmark
                            // suffix and differ only in the visible title. Both branches therefore
                            // link to an id of the form DomainNComputers.
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S22", "Computers"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                    }
                    else
                    {
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup", _getstring(category, "S74", "Computers in Workgroup"));
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S22", "Computers"), title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                    }
                    if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                    {
                        string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging", _getstring(category, "S25", "Server Aging"));
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S24", "ServerAging"), title, "\t" + gen + "." + sub + " - ", doc);
                        sub = sub + 1;
                    }
                    if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                    {
                        string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging", _getstring(category, "S27", "Workstation Aging"));
                        Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + _getstring(category, "S26", "WorkstationAging"), title, "\t" + gen + "." + sub + " - ", doc);
                        sub = sub + 1;
                    }
                    if (!d.IsWorkgroup)
                    {
                        if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                        {
                            string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS", _getstring(category, "S29", "Domain DNS"));
                            // The DNS suffix is a literal rather than a localized string. The body
                            // bookmark must use "DNS" as written.
                            Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + count + "DNS", title, "\t" + gen + "." + sub + " - ", doc);
                            sub = sub + 1;
                        }
                    }
                    // gen and count advance for every domain, even when the template excluded all
                    // of that domain's entries. In that case the shown numbering skips a value.
                    gen = gen + 1;
                    count = count + 1;
                }
            }
            // Reached when the domain loop never ran, either because the list is null or because
            // it is empty. The Scanned Endpoints heading and its three children are written
            // regardless of the template.
            if (!notWorkGroup)
            {
                string title = _getstring(category, "S495002", "Scanned Endpoints");
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ScannedEndpoints", title, gen + " - ", doc);
                // Local counter for the three fixed children, which are numbered gen.1 to gen.3.
                int gen2 = 1;
                string title2 = _getstring(category, "S495004", "Computer Endpoints");
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ScannedEndpointsComputerEndpoints", title2, "\t" + gen + "." + gen2 + " - ", doc);
                gen2 = gen2 + 1;

                string title3 = _getstring(category, "S25", "Server Aging");
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ScannedEndpointsServerAging", title3, "\t" + gen + "." + gen2 + " - ", doc);
                gen2 = gen2 + 1;

                string title4 = _getstring(category, "S27", "Workstation Aging");
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ScannedEndpointsWorkstationAging", title4, "\t" + gen + "." + gen2 + " - ", doc);
                gen2 = gen2 + 1;

                gen = gen + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices", _getstring(category, "S33", "Non A/D Devices"));
                // Postfix gen++ prints the current number and then advances it in the same call.
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S32", "NonAdDevices"), title, gen++ + " - ", doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Servers", _getstring(category, "S34", "Servers"));
                // The Servers heading prints gen but does not advance it. All server-type entries
                // below are numbered gen.genS under it, and gen is advanced once afterwards
                // whether or not the heading was written.
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S34", "Servers"), title, gen + " - ", doc);
            }
            // Second-level counter shared by the server-type entries and the two Linux helpers. It
            // advances only when an entry is written, so the numbers stay contiguous. With MS SQL
            // excluded, Web Servers becomes gen.1.
            int genS = 1;
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers", _getstring(category, "S36", "MS SQL Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S35", "MsSqlServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers", _getstring(category, "S38", "Web Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S37", "WebServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers", _getstring(category, "S40", "Time Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S39", "TimeServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers", _getstring(category, "S42", "Exchange Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S41", "ExchangeServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers", _getstring(category, "S44", "DHCP Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S43", "DHCPServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers", _getstring(category, "S46", "Hyper-V Servers"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S45", "HyperVServers"), title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }
            // VMware servers are listed only when VMware data exists and the template includes the
            // section.
            if (data.HaveVMwareData())
            {
                if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                {
                    string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers", _getstring(category, "S475", "VMware Servers"));
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S474", "VMwareServers"), title, "\t" + gen + "." + genS + " - ", doc);
                    genS = genS + 1;
                }
            }

            // The Mac database server entry depends only on the Mac tables being present and is
            // not checked against the template.
            if (data.HasMacDataTables())
            {
                string title = _getstring(category, "S638", "MacOS Database Servers");
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("MacDatabaseServers", title, "\t" + gen + "." + genS + " - ", doc);
                genS = genS + 1;
            }

            // genS is passed by ref so the helpers continue the sub-numbering where the Mac entry
            // left off. gen is passed by value, so they cannot change the top-level number.
            TableOfContentNonModernizedLinuxDatabaseServers(ref doc, data, gen, ref genS);
            TableOfContentNonModernizedLinuxMailServers(ref doc, data, gen, ref genS);

            // Closes the Servers group. Later headings take the next top-level number.
            gen = gen + 1;

            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Printers", _getstring(category, "S47", "Printers"));
                // From here on the prefix comes from GetSpacingForToc rather than gen + " - ".
                // gen++ passes the current number and advances it only when the entry is actually
                // added.
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S47", "Printers"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }

            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares", _getstring(category, "S49", "Network Shares"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S48", "NetworkShares"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", _getstring(category, "S51", "Major Applications"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S50", "MajorApplications"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment", _getstring(category, "S53", "System Password Strength Assessment"));
                int count = 0;
                // Counts all rows in the mbsas table through the ref argument; the empty second
                // argument applies no filter. The entry is listed only when rows exist and
                // WasMBSAPasswordsRun() is true. Otherwise gen is left unchanged, so later
                // headings are not skipped.
                data.db.GetCountFromTable("mbsas", "", ref count);
                if (count > 0 && data.WasMBSAPasswordsRun())
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S52", "MBSA"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary", _getstring(category, "S55", "Patch Summary"));
                int count = 0;
                // Counts only mbsas rows whose updatesOutput is not empty, and all windowsUpdates
                // rows. Any one of the four conditions below is enough to list Patch Summary.
                data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref count);
                int countUpdates = 0;
                data.db.GetCountFromTable("windowsUpdates", "", ref countUpdates);
                if ((count > 0 || countUpdates > 0) || data.WasMBSAUpdatesRun() || data.HasMacPatchInfo())
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S54", "PatchSummary"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", _getstring(category, "S57", "Endpoint Security and Backup"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S56", "SecurityAndBackup"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports", _getstring(category, "S59", "Remote Listening Ports"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S58", "ListeningPorts"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access", _getstring(category, "S61", "Internet Access"));
                int count = 0;
                // Internet Access is listed only when the internetAccess table has at least one
                // row.
                data.db.GetCountFromTable("internetAccess", "", ref count);
                if (count > 0)
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S60", "InternetAccess"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test", _getstring(category, "S63", "External Speed Test"));
                int count = 0;
                // The speed test entry depends on rows in the ndts table.
                data.db.GetCountFromTable("ndts", "", ref count);
                if (count > 0)
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S62", "SpeedTest"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain", _getstring(category, "S65", "Internet Domain"));
                int count = 0;
                // Internet Domain is listed only when the externalDomains table has rows.
                data.db.GetCountFromTable("externalDomains", "", ref count);
                if (count > 0)
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S64", "InternetDomain"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities", _getstring(category, "S67", "External Security Vulnerabilities"));
                // openVasBuilder is null-checked first, so a missing builder just omits the entry.
                if (openVasBuilder != null && openVasBuilder.HasScans())
                {
                    Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S66", "ExternalScan"), title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
                }
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
            {
                // The default title is read from the "FullDetailExcelReport" category instead of
                // category. The bookmark id on the next line is a fixed literal.
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts", _getstring("FullDetailExcelReport", "S442", "Local Accounts"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalAccounts", title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Users"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Users", _getstring(category, "S596", "Additional Users"));
                // The three Additional sections use fixed literal bookmark ids and have no data
                // check, so they are listed whenever the template includes them.
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("AdditionalUsers", title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Assets"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Assets", _getstring(category, "S600", "Additional Assets"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("AdditionalAssets", title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }
            if (IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Applications"))
            {
                string title = GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Additional Applications", _getstring(category, "S608", "Additional Applications"));
                Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("AdditionalApplications", title, Reports.Util.OfficeWordAPIUtil.GetSpacingForToc(gen++), doc);
            }

            // The method's only output is the entries added to doc. The final value of gen is not
            // returned to the caller.
            return;

        }
    }
}
