/*
 * Writes the table-of-contents page of a Word change report that compares a new assessment with an
 * old one, then ends the page with a chunkable page break. When report modernization is enabled,
 * it adds a heading and then one hyperlink entry per included section, each pointing at a named
 * bookmark. Each domain or workgroup gets an entry carrying a numbered list of its sub-sections.
 * Otherwise the whole job is handed to TableOfContentsNonModernized. A custom report template can
 * drop a section or replace its title, and reportType, the data present and the scan results
 * decide the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Independentsoft.Office.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using ComplianceMonitor.Core;
using System.Text.RegularExpressions;
using Independentsoft.Office;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Adds the table of contents to doc. newData supplies the domains, the Linux/Mac table
        /// checks and the patch and password flags, while oldData is used to filter domains and to
        /// check internet access. vulnData and openVasBuilder only decide whether the vulnerability
        /// link appears. previousOpenVasBuilder is used only by the non-modernized path, and pcm
        /// only by the closing page break. A reportType of 0 produces the fullest list; any other
        /// value leaves out every section gated on it.
        /// </summary>
        public static void TableOfContents(ref WordDocument doc, AssessmentData newData, VulnerabilityScan vulnData, AssessmentData oldData, 
            OpenVasBuilder openVasBuilder, int reportType, OpenVasBuilder previousOpenVasBuilder, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, PageChunkManager pcm)
        {
            // The modernized branch writes every entry directly here, while the else branch
            // delegates everything except the final page break.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Adds the translated "Table of Contents" title in the "Heading 1" paragraph
                // style, followed by one empty paragraph as spacing before the first entry.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                // rownum is the top-level number shown on each entry and starts at 1. It is only
                // advanced when an entry is written, except in the domain loop, where it advances
                // for every domain that survives the old-data filter. For example, if the template
                // keeps both Discovery Tasks and Assessment Summary, the first domain is numbered
                // 3.
                int rownum = 1;

                // Each section follows the same pattern: ask the template whether the section is
                // included, fetch the custom or translated title, then add a link to a fixed
                // bookmark name. The key strings such as "Discovery Tasks" must match the
                // template's section keys exactly.
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks"))
                {
                    String sectionTitleDiscTasks = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S31", "Discovery Tasks"));
                    // The string "DiscoveryTasks" is the bookmark name the link jumps to. A Word
                    // hyperlink to a bookmark only resolves if a bookmark with that exact name
                    // exists in the document.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", sectionTitleDiscTasks, rownum, doc);
                    rownum++;
                }
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary"))
                {
                    String sectionTitleAsmtSum = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary", IL8NHelper._getstring(category, "S32", "Assessment Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssessmentSummary", sectionTitleAsmtSum, rownum, doc);
                    rownum++;
                }

                //add tables of contents
                List<SqlDomain> domainList = newData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));
                // Both lists are built with the same rename flag, so names produced for domainless
                // computers match between the new and old data when they are compared below.
                List<SqlDomain> oldDomainList = oldData.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));

                // The whole per-domain block, including every domain entry and its sub-section
                // list, is written only when a new domain list was returned.
                if (newData!=null && domainList != null)
                {
                    // domainnum counts only domains that pass the old-data check. It prefixes
                    // every bookmark name for that domain, such as "Domain0" and "0Users", so the
                    // first matched domain uses 0 even if earlier new domains were skipped.
                    int domainnum = 0;
                    foreach (SqlDomain domainName in domainList)
                    {
                        // innerrownum numbers the sub-sections inside one domain and restarts at 1
                        // for each domain, so it reflects the order in which sections are added
                        // below.
                        int innerrownum = 1;

                        //skip the domain if the corresponding domain in the old data doesn't exist
                        List<SqlDomain> domainTwoList = oldDomainList;
                        // The lookup dictionary is rebuilt from oldDomainList on every pass of the
                        // outer loop. Keys are lower-cased names, so "CORP" and "corp" count as
                        // the same domain.
                        Dictionary<String, SqlDomain> domainTwoDictionary = new Dictionary<string, SqlDomain>();
                        foreach (SqlDomain domain in domainTwoList)
                        {
                            // Dictionary.Add throws an ArgumentException if two old domains have
                            // names that differ only by case, because their lower-cased keys
                            // collide.
                            domainTwoDictionary.Add(domain.Name.ToLower(), domain);
                        }
                        // A domain present only in the new data gets no entry. It uses neither a
                        // row number nor a domainnum, so the numbering stays continuous across the
                        // domains that are listed.
                        if (!domainTwoDictionary.ContainsKey(domainName.Name.ToLower()))
                        {
                            continue;
                        }

                        //get all of the sections we are going to include ahead of time
                        List<KeyValuePair<String, String>> sectionList = new List<KeyValuePair<String, String>>();
                        // The sub-sections are collected as (bookmark name, display text) pairs
                        // before the domain entry is written, because the whole list is passed
                        // with that entry in a single call.
                        if (!domainName.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers"))
                            {
                                String sectionTitleDomainControllers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers", IL8NHelper._getstring(category, "S7", "Domain Controllers"));
                                // Each pair is built as, for example, domainnum 0, rownum 3 and
                                // innerrownum 1, which gives the key "0DomainControllers" and the
                                // text "3.1 Domain Controllers" (or the template's custom title).
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "DomainControllers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleDomainControllers));
                                innerrownum++;
                            }

                            // FSMO Roles, Organizational Units and Group Policy Objects are listed
                            // only for real domains, never workgroups, and only when reportType is
                            // 0.
                            if (reportType == 0)
                            {
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles"))
                                {
                                    String sectionTitleFSMO = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles", IL8NHelper._getstring(category, "S8", "FSMO Roles"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "FSMORoles", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleFSMO));
                                    innerrownum++;
                                }
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units"))
                                {
                                    String sectionTitleOUs = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units", IL8NHelper._getstring(category, "S9", "Organizational Units"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "OrganizationalUnits", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleOUs));
                                    innerrownum++;
                                }
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects"))
                                {
                                    String sectionTitleGPOs = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects", IL8NHelper._getstring(category, "S10", "Group Policy Objects"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "GroupPolicyObjects", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleGPOs));
                                    innerrownum++;
                                }
                            }
                        }

                        // Users is the only sub-section listed for every domain and workgroup
                        // regardless of reportType.
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Users"))
                        {
                            String sectionTitleUsers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Users", IL8NHelper._getstring(category, "S11", "Users"));
                            sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "Users", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleUsers));
                            innerrownum++;
                        }
                        // Security Groups needs both reportType 0 and a non-workgroup domain. Its
                        // position between Users and Active Directory Computers fixes its inner
                        // number.
                        if (reportType == 0)
                        {
                            if (!domainName.IsWorkgroup)
                            {
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups"))
                                {
                                    String sectionTitleSecurityGroups = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups", IL8NHelper._getstring(category, "S12", "Security Groups"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "SecurityGroups", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleSecurityGroups));
                                    innerrownum++;
                                }
                            }
                        }
                        // Active Directory Computers takes its default title from
                        // NetworkLargeFullDetail2.GetActiveDirectoryComputersString rather than
                        // from a translation key. Its bookmark suffix is "ComputersinDomain".
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers"))
                        {
                            String sectionTitleCompsInDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Active Directory Computers", NetworkLargeFullDetail2.GetActiveDirectoryComputersString());
                            sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "ComputersinDomain", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleCompsInDomain));
                            innerrownum++;
                        }
                        // Every sub-section from MS SQL Servers through Domain DNS is gated on
                        // reportType 0. Within this block they are numbered in the order written,
                        // so reordering these blocks renumbers the entries.
                        if (reportType == 0)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers"))
                            {
                                String sectionTitleMsSQLServers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers", IL8NHelper._getstring(category, "S15", "MS SQL Servers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "MSSQLServers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleMsSQLServers));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers"))
                            {
                                String sectionTitleWebServers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers", IL8NHelper._getstring(category, "S17", "Web Servers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "WebServers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleWebServers));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers"))
                            {
                                String sectionTitleTimeServers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers", IL8NHelper._getstring(category, "S16", "Time Servers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "TimeServers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleTimeServers));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Printers"))
                            {
                                String sectionTitlePrinters = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S18", "Printers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "Printers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitlePrinters));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers"))
                            {
                                String sectionTitleMsExchangeServers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers", IL8NHelper._getstring(category, "S19", "Exchange Servers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "ExchangeServers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleMsExchangeServers));
                                innerrownum++;
                            }
                            // MacOS Database Servers also requires newData.HasMacDataTables. If
                            // the template includes the section but the new data has no Mac
                            // tables, it is left out and innerrownum does not advance.
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers") && newData.HasMacDataTables())
                            {
                                String sectionTitleMacOsDBServers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers", IL8NHelper._getstring(category, "S514", "MacOS Database Servers"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "MacOSDatabaseServers", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleMacOsDBServers));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares"))
                            {
                                String sectionTitleNetworkShares = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares", IL8NHelper._getstring(category, "S20", "Network Shares"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "NetworkShares", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleNetworkShares));
                                innerrownum++;
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares"))
                            {
                                // NFS Shares is listed only when newData has Linux data tables.
                                // The check runs after the template check, so both must pass.
                                if (newData.HasLinuxDataTables())
                                {
                                    String sectionTitleLinuxShares = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares", IL8NHelper._getstring(category, "S510", "NFS Shares"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "NFSShares", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleLinuxShares));
                                    innerrownum++;
                                }
                            }
                            // MacOS Shared Folders is gated on Mac tables in the same way, and
                            // uses the bookmark suffix "MacShares".
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders"))
                            {
                                if (newData.HasMacDataTables())
                                {
                                    String sectionTitleMacShares = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders", IL8NHelper._getstring(category, "S515", "MacOS Shared Folders"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "MacShares", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleMacShares));
                                    innerrownum++;
                                }
                            }
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications"))
                            {
                                String sectionTitleMajorApplications = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications", IL8NHelper._getstring(category, "S21", "Major Applications"));
                                sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "MajorApplications", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleMajorApplications));
                                innerrownum++;
                            }
                            // Domain DNS is skipped for workgroups even when reportType is 0.
                            if (!domainName.IsWorkgroup)
                            {
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS"))
                                {
                                    String sectionTitleDomainDNS = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS", IL8NHelper._getstring(category, "S22", "Domain DNS"));
                                    sectionList.Add(new KeyValuePair<String, String>(domainnum.ToString() + "DomainDNS", rownum.ToString() + "." + innerrownum.ToString() + " " + sectionTitleDomainDNS));
                                    innerrownum++;
                                }
                            }
                        }
                        // The domain or workgroup entry is written last, after its sub-section
                        // list is complete. Both kinds of entry link to the bookmark "Domain" plus
                        // domainnum, so a workgroup shares the same naming scheme as a domain.
                        if (!domainName.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: "))
                            {
                                String sectionTitleDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": ");
                                // The displayed text is the title, including its trailing ": ",
                                // followed by domainName.name. The template key "Domain: "
                                // contains the colon and space as well.
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + domainnum.ToString(), sectionTitleDomain + domainName.name, rownum, doc, sectionList);
                            }
                        }
                        else
                        {
                            // For a workgroup,
                            // GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints
                            // builds the display text from the title and the same rename flag that
                            // was used to load the domain lists.
                            if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: "))
                            {
                                String sectionTitleWorkgroup = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ", IL8NHelper._getstring(category, "S199", "Workgroup") + ": ");
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + domainnum.ToString(), domainName.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionTitleWorkgroup, GetRenameNoDomainToOther(reportType)), rownum, doc, sectionList);
                            }
                        }
                        // These counters advance even when the template excludes the domain or
                        // workgroup entry itself. In that case neither the entry nor its collected
                        // sub-sections are written, but the row number is still used up.
                        rownum++;
                        domainnum++;
                    }
                }
                // The entries from here onward use rownum++ as an argument, so each call receives
                // the current number and the counter then moves on by one. If the entry is
                // skipped, the number is not consumed.
                if (reportType == 0)
                {
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP"))
                    {
                        String sectionTitleDomainDHCP = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP", IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"));
                        // DHCP is one entry for the whole report, not per domain, and is listed
                        // only when reportType is 0.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DomainServiceDHCP", sectionTitleDomainDHCP, rownum++, doc);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access"))
                    {
                        String sectionTitleInternetAccess = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access", IL8NHelper._getstring(category, "S23", "Internet Access"));
                        InternetAccess internetAccessNew = newData.GetInternetAccess();
                        InternetAccess internetAccessOld = oldData.GetInternetAccess();
                        // Internet Access is linked only when both the new and the old assessment
                        // return internet-access data. If either side is missing, no entry is
                        // written even though the template includes the section.
                        if (internetAccessNew != null && internetAccessOld != null)
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InternetAccess", sectionTitleInternetAccess, rownum++, doc);
                        }
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices"))
                {
                    String sectionTitleNonADDevices = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices", IL8NHelper._getstring(category, "S24", "Non A/D Devices"));
                    // The bookmark name "NonA/DDevices" contains a slash and is not gated on
                    // reportType.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("NonA/DDevices", sectionTitleNonADDevices, rownum++, doc);
                }
                if (reportType == 0)
                {
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain"))
                    {
                        String sectionTitleInternetDomain = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain", IL8NHelper._getstring(category, "S25", "Internet Domain"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InternetDomain", sectionTitleInternetDomain, rownum++, doc);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment"))
                    {
                        String sectionTitleMBSAPasswords = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment", IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"));
                        // The password-strength entry appears when the new data shows the password
                        // check ran or has stored results. The old data is not consulted.
                        if (newData.WasMBSAPasswordsRun() || newData.MBSAPasswordsHasValues())
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SystemPasswordStrengthAssessment", sectionTitleMBSAPasswords, rownum++, doc);
                        }
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary"))
                {
                    // hasApkRan becomes true only when the new data has Linux tables and the
                    // "linuxPkgsPatches" table, counted with an empty filter string, has at least
                    // one row. Without Linux tables the count is never queried.
                    bool hasApkRan = false;
                    if (newData.HasLinuxDataTables())
                    {
                        int rows = 0;
                        newData.db.GetCountFromTable("linuxPkgsPatches", "", ref rows);
                        hasApkRan = rows > 0;
                    }
                    String sectionTitlePatchSummary = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary", IL8NHelper._getstring(category, "S27", "Patch Summary"));
                    // Patch Summary is listed when any of three sources holds: the Windows update
                    // check ran, Windows update results exist, or Linux package patch rows exist.
                    if (newData.WasMBSAUpdatesRun() || newData.MbsaWindowsUpdateListHasValues() || hasApkRan)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PatchSummary", sectionTitlePatchSummary, rownum++, doc);
                    }
                }
                if (reportType == 0)
                {
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports"))
                    {
                        String sectionTitleListeningPorts = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports", IL8NHelper._getstring(category, "S28", "Listening Ports"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ListeningPorts", sectionTitleListeningPorts, rownum++, doc);
                    }
                }
                // The external vulnerability results are tested separately: hosts in vulnData, or
                // scans in openVasBuilder. Each test that holds adds its own link to the
                // "ExternalSecurityVulnerabilities" bookmark with its own row number.
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities"))
                {
                    String sectionTitleExtSecVulnerabilities = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities", IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"));
                    if (vulnData != null && vulnData.HostList.Count > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExternalSecurityVulnerabilities", sectionTitleExtSecVulnerabilities, rownum++, doc);
                    }
                    if (openVasBuilder != null && openVasBuilder.HasScans())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExternalSecurityVulnerabilities", sectionTitleExtSecVulnerabilities, rownum++, doc);
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts"))
                {
                    // Unlike the other titles, this one is looked up under the
                    // "FullDetailExcelReport" string category with key S442, not under this
                    // class's category.
                    String sectionTitleLocalAccounts = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("LocalAccounts", sectionTitleLocalAccounts, rownum++, doc);
                }
                if (reportType == 0)
                {
                    // The appendix is the last entry and appears only for reportType 0, so its
                    // number is whatever rownum has reached after every earlier entry.
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
                    {
                        String sectionTitleAppendixI = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis", IL8NHelper._getstring(category, "S30", "Appendix I: Detailed Computer Analysis"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AppendixIDetailedComputerAnalysis", sectionTitleAppendixI, rownum++, doc);
                    }
                }
            }
            else
            {
                // The non-modernized path receives doc without ref and gets no PageChunkManager.
                // It is the only place where previousOpenVasBuilder is used.
                TableOfContentsNonModernized(doc, newData, vulnData, oldData, openVasBuilder, reportType, previousOpenVasBuilder, networkFullDetailChangeReportVariables); 
            }
            // Runs after either branch, so the table of contents always ends with a page break
            // registered through pcm and the next section starts on a new page.
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc,pcm);
        }
    }
}
