/*
 * Builds the full-detail network assessment as a Word document and writes it to the given stream.
 * The one method first sets the thread culture from the assessment data and configures the shared
 * report style for landscape pages. It then creates styles, headers, footers and a cover, writes a
 * table of contents made of hyperlinks, and writes the sections those links point to, each opened
 * by a bookmark and a numbered heading. Numbering uses a single counter that runs twice: once
 * while the contents list is written and once, after a reset, while the body is written, so both
 * passes must include or skip the same optional sections under the same conditions. Section bodies
 * come from the Add...Table and Add...Section helpers of this partial class, which read the static
 * style fields set at the start. An exception is written to the console and the document is then
 * not saved, and the caller's culture is restored in either case.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Collections;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Table = Independentsoft.Office.Word.Tables.Table;
using TableRow = Independentsoft.Office.Word.Tables.TableRow;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {

        /// <summary>
        /// onlySummary is passed unchanged to every section helper. vulnData and scans are two
        /// alternative sources for the external vulnerability section, and vulnData is used
        /// whenever it has hosts. Nothing is returned: the only output is what wdDoc.Save writes to
        /// outStream, and that write happens only if every step before it succeeds.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle,
                                                      Stream outStream, NetworkAssessmentModel data,
                                                      bool onlySummary, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            //Set the thread's culture to ensure correct numeric format
            var tmpCulture = Thread.CurrentThread.CurrentCulture;
            // _reportStyle and alternateRowColor are static fields of the class, set here before
            // any helper runs so every table builder below reads the style of this run. They are
            // assigned outside the try block, so a failure here reaches the caller instead of
            // being logged, and the culture has not been changed yet.
            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // An empty or null Culture falls back to en-US. Any other value goes to
                // CultureInfo, which can throw for a name it does not recognise; that exception
                // lands in the catch below and no document is saved. Example: with Culture
                // "de-DE", a value 1.5 formatted by the helpers comes out as "1,5".
                if (string.IsNullOrEmpty(data.Culture))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                }

                // These style settings are made before the page size, headers, footers and cover
                // are requested from the same style object below, so those calls see landscape
                // mode and this header padding.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;

                //Instantiate the WordDocument object.
                WordDocument wdDoc = new WordDocument();
                //Define new section and margins to use
                PageMargins wdMargins = OfficeWordAPIUtil.Margins;
                // The single section carries the margins and the landscape page size for the whole
                // body. It is attached to the document before any content is added.
                Section wdSection = new Section();
                wdSection.PageMargins = wdMargins;
                wdSection.PageSize = _reportStyle.GetLandscapePageSize();
                wdDoc.Body.Section = wdSection;
                //Create document styles
                CreateStyles(wdDoc);
                // Styles are created before any content is added; every section heading below
                // refers to a style by the name "Heading11".
                CreateListStyle(wdDoc);
                //Add headers and footers
                _reportStyle.SetHeadersAndFooters(wdDoc, IL8NHelper._getstring(category, "S1", "Full Detail Report"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

                //Add cover page

                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Full Detail Report") };
                // ReportName is assigned on the style just before the cover is added from that
                // style. It holds the report title (S3) and the report kind (S1).
                _reportStyle.AddCoverTable(wdDoc);

                //Add table of contents
                OfficeApiUtil.AddPageBreak(wdDoc);
                // The contents page starts on a fresh page after the cover, with its heading
                // framed by empty paragraphs.
                OfficeApiUtil.AddEmptyParagraph(wdDoc);
                OfficeApiUtil.AddParagraph(wdDoc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(wdDoc);

                //Counter used to auto-number TOC entries
                int tocCounter = 3; //3 because first two sections will be Discovery Tasks and Assessment summary
                // haveDomains becomes true only when Domains yields at least one element. It
                // decides, here and again in the body, whether the single "No Domain" section is
                // written instead of per-domain sections.
                bool haveDomains = false;
                // Discovery Tasks and Assessment Summary are fixed entries 1 and 2 with literal
                // prefixes, which is why the counter starts at 3. Each AddHyperlinkToBookmark call
                // adds one contents line whose link targets the given bookmark name. The body must
                // later add a bookmark with exactly that name for the link to land.
                AddHyperlinkToBookmark("DiscoveryTasks", IL8NHelper._getstring(category, "S5", "Discovery Tasks"), "1 - ", wdDoc);
                AddHyperlinkToBookmark("AssessmentSummary", IL8NHelper._getstring(category, "S6", "Assessment Summary"), "2 - ", wdDoc);

                if (data != null && data.Domains != null)
                {
                    // i is the zero-based domain index used to build bookmark targets such as
                    // "Domain0", "Domain0DC" and "Domain1Users". The body loop rebuilds the names
                    // from its own index, so both loops must walk Domains in the same order.
                    int i = 0;
                    foreach (Domain d in data.Domains)
                    {
                        haveDomains = true;
                        // Each domain takes one top-level number and eleven tab-indented
                        // subentries numbered from that value. Example: with two domains, the
                        // first gets 3 and 3.1 to 3.11, the second gets 4 and 4.1 to 4.11, and the
                        // counter leaves the loop at 5.
                        AddHyperlinkToBookmark("Domain" + i, IL8NHelper._getstring(category, "S7", "Domain") + ": " + d.Name, tocCounter + " - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "DC", IL8NHelper._getstring(category, "S10", "Domain Controllers"), "\t" + tocCounter + ".1 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "FSMO", IL8NHelper._getstring(category, "S12", "FSMO Roles"), "\t" + tocCounter + ".2   ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "OU", IL8NHelper._getstring(category, "S14", "Organizational Units"), "\t" + tocCounter + ".3 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "GP", IL8NHelper._getstring(category, "S16", "Group Policy Objects"), "\t" + tocCounter + ".4 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "Users", IL8NHelper._getstring(category, "S17", "Users"), "\t" + tocCounter + ".5 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "SA", IL8NHelper._getstring(category, "S19", "Service Accounts"), "\t" + tocCounter + ".6 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "SG", IL8NHelper._getstring(category, "S21", "Security Groups"), "\t" + tocCounter + ".7 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "Computers", IL8NHelper._getstring(category, "S23", "Computers in Domain"), "\t" + tocCounter + ".8 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "ServerAging", IL8NHelper._getstring(category, "S25", "Server Aging"), "\t" + tocCounter + ".9 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "WorkstationAging", IL8NHelper._getstring(category, "S27", "Workstation Aging"), "\t" + tocCounter + ".10 - ", wdDoc);
                        AddHyperlinkToBookmark("Domain" + i + "DNS", IL8NHelper._getstring(category, "S29", "Domain DNS"), "\t" + tocCounter + ".11 - ", wdDoc);
                        // Advanced once per domain, so the next domain, or the first section after
                        // the loop, takes the following number.
                        tocCounter++;
                        i++;
                    }
                }

                // With no domains, one placeholder entry takes the number the first domain would
                // have had. The post-increment then moves the counter on, so Non A/D Devices
                // becomes 4.
                if (!haveDomains)
                {
                    AddHyperlinkToBookmark("NoDomain", IL8NHelper._getstring(category, "S31", "Domain: No Domain"), tocCounter++ + " - ", wdDoc);
                }

                // Non A/D Devices consumes its number with a post-increment. Servers reads the
                // counter without changing it, so its subentries share the same base number.
                AddHyperlinkToBookmark("NonAdDevices", IL8NHelper._getstring(category, "S33", "Non A/D Devices"), tocCounter++ + " - ", wdDoc);
                AddHyperlinkToBookmark("Servers", IL8NHelper._getstring(category, "S34", "Servers"), tocCounter + " - ", wdDoc);
                // Server subentries 1 to 5 are always listed. Subentry 6 is listed only when
                // haveHyperV is true, which matches the body, where the Hyper-V heading is written
                // under the same flag.
                AddHyperlinkToBookmark("MsSqlServers", IL8NHelper._getstring(category, "S36", "MS SQL Servers"), "\t" + tocCounter + ".1 - ", wdDoc);
                AddHyperlinkToBookmark("WebServers", IL8NHelper._getstring(category, "S38", "Web Servers"), "\t" + tocCounter + ".2 - ", wdDoc);
                AddHyperlinkToBookmark("TimeServers", IL8NHelper._getstring(category, "S40", "Time Servers"), "\t" + tocCounter + ".3 - ", wdDoc);
                AddHyperlinkToBookmark("ExchangeServers", IL8NHelper._getstring(category, "S42", "Exchange Servers"), "\t" + tocCounter + ".4 - ", wdDoc);
                AddHyperlinkToBookmark("DHCPServers", IL8NHelper._getstring(category, "S44", "DHCP Servers"), "\t" + tocCounter + ".5 - ", wdDoc);
                if (data.haveHyperV)
                    AddHyperlinkToBookmark("HyperVServers", IL8NHelper._getstring(category, "S46", "Hyper-V Servers"), "\t" + tocCounter + ".6 - ", wdDoc);
                // The counter is advanced only after all server subentries are listed, so the next
                // section gets the following number. Example: with one domain, Servers is 5, its
                // subentries run from 5.1 to 5.5 or 5.6, and Printers becomes 6.
                tocCounter++;
                // From here on, each entry's prefix is built by GetSpacingForToc from the current
                // number, and the post-increment hands the next number to the following entry.
                AddHyperlinkToBookmark("Printers", IL8NHelper._getstring(category, "S47", "Printers"), GetSpacingForToc(tocCounter++), wdDoc);
                AddHyperlinkToBookmark("NetworkShares", IL8NHelper._getstring(category, "S49", "Network Shares"), GetSpacingForToc(tocCounter++), wdDoc);
                AddHyperlinkToBookmark("MajorApplications", IL8NHelper._getstring(category, "S51", "Major Applications"), GetSpacingForToc(tocCounter++), wdDoc);
                // Password strength is listed only when there are MBSA ranges. Patch Summary is
                // listed only inside that case, and only when HaveMbsaPatches is also true. The
                // body applies the same nesting, so the numbers stay aligned.
                if (data.MsbaRanges.Count > 0)
                {
                    AddHyperlinkToBookmark("MBSA", IL8NHelper._getstring(category, "S53", "System Password Strength Assessment"), GetSpacingForToc(tocCounter++), wdDoc);
                    if (data.HaveMbsaPatches)
                        AddHyperlinkToBookmark("PatchSummary", IL8NHelper._getstring(category, "S55", "Patch Summary"), GetSpacingForToc(tocCounter++), wdDoc);
                }

                // Endpoint Security and Backup appears only when security center data is present;
                // skipping it does not consume a number.
                if (data.HaveSecurityCenterInfo)
                {
                    AddHyperlinkToBookmark("SecurityAndBackup", IL8NHelper._getstring(category, "S57", "Endpoint Security and Backup"), GetSpacingForToc(tocCounter++), wdDoc);
                }

                // Listening Ports and Internet Access are listed unconditionally and always take
                // the next two numbers.
                AddHyperlinkToBookmark("ListeningPorts", IL8NHelper._getstring(category, "S59", "Listening Ports"), GetSpacingForToc(tocCounter++), wdDoc);
                AddHyperlinkToBookmark("InternetAccess", IL8NHelper._getstring(category, "S61", "Internet Access"), GetSpacingForToc(tocCounter++), wdDoc);
                // Reading data.InternetAccess.DownloadSpeed throws if InternetAccess is null. The
                // empty catch then leaves out the speed test entry without using a number. The
                // body wraps the same test in its own try, so both passes skip it together.
                try
                {
                    if (!string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
                    {
                        AddHyperlinkToBookmark("SpeedTest", IL8NHelper._getstring(category, "S63", "External Speed Test"), GetSpacingForToc(tocCounter++), wdDoc);
                    }
                }
                catch (Exception) { } //in case there's no speed test

                // Internet Domain is listed only when at least one external domain was added to
                // the model.
                if (data.ExternalDomains.Count > 0)
                    AddHyperlinkToBookmark("InternetDomain", IL8NHelper._getstring(category, "S65", "Internet Domain"), GetSpacingForToc(tocCounter++), wdDoc);
                // Both branches add the same "ExternalScan" entry. vulnData with at least one host
                // takes precedence and the scans array is the fallback, so at most one entry and
                // one number are used. The body uses the identical condition to choose which table
                // to write.
                if (vulnData != null && vulnData.HostList.Count > 0)
                    AddHyperlinkToBookmark("ExternalScan", IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"), GetSpacingForToc(tocCounter++), wdDoc);
                else if (scans != null && scans.Length > 0)
                    AddHyperlinkToBookmark("ExternalScan", IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"), GetSpacingForToc(tocCounter++), wdDoc);
                // The appendix entry gets an empty prefix and no number, so it leaves the counter
                // untouched.
                AddHyperlinkToBookmark("AppendixI", IL8NHelper._getstring(category, "S69", "Appendix I: Detailed Computer Analysis"), "", wdDoc);

                //Discovery Tasks
                OfficeApiUtil.AddPageBreak(wdDoc);
                // The bookmark is placed just before the heading, so the contents link lands on
                // the heading line. Its name comes from the S8 lookup and has to equal the
                // contents target "DiscoveryTasks" for that link to resolve.
                AddBookmark(IL8NHelper._getstring(category, "S8", "DiscoveryTasks"), wdDoc);
                OfficeApiUtil.AddParagraph(wdDoc, "1 - " + IL8NHelper._getstring(category, "S5", "Discovery Tasks"), "Heading11", _defaultFontName);
                AddSectionDescription(IL8NHelper._getstring(category, "S72", "This table contains a listing of all tasks which were performed as part of this assessment.  Items which do not contain a check were not performed."), wdDoc);
                // The discovery task table receives the model together with both vulnerability
                // sources, as does the summary table below.
                AddDiscoveryTasksTable(wdDoc, data, vulnData, scans);

                //Assessment Summary
                OfficeApiUtil.AddPageBreak(wdDoc);
                // Same pattern as above: bookmark, numbered heading, then content. The bookmark
                // name has to match the contents target "AssessmentSummary".
                AddBookmark(IL8NHelper._getstring(category, "S9", "AssessmentSummary"), wdDoc);
                OfficeApiUtil.AddParagraph(wdDoc, "2 - " + IL8NHelper._getstring(category, "S6", "Assessment Summary"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(wdDoc);
                // onlySummary is passed along unchanged here and to every later section helper.
                AddAssessmentSummaryTable(wdDoc, onlySummary, data, vulnData, scans);

                //Domains
                OfficeApiUtil.AddPageBreak(wdDoc);

                // The first pass left the counter past the last contents entry. It is set back to
                // 3 so body headings are numbered in the same order as the contents list.
                tocCounter = 3; //reset counter for headings
                // Mirrors the contents pass: without domains, a single placeholder heading takes
                // number 3 and states that no domain controllers were found. The counter then
                // moves to 4 for Non A/D Devices.
                if (!haveDomains)
                {
                    AddBookmark(IL8NHelper._getstring(category, "S30", "NoDomain"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter.ToString() + " - " + IL8NHelper._getstring(category, "S31", "Domain: No Domain"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, IL8NHelper._getstring(category, "S76", "No domain controllers were discovered."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                    tocCounter++;
                }

                // Everything from here to the appendix is written only when data and its Domains
                // collection are present. With an empty collection the domain loop runs zero
                // times, and the sections after it are still written.
                if (data != null && data.Domains != null)
                {
                    int i = 0;
                    foreach (Domain d in data.Domains)
                    {
                        // A page break already precedes the first domain, so breaks are added only
                        // between domains.
                        if (i != 0)
                            OfficeApiUtil.AddPageBreak(wdDoc);

                        // Bookmark names here are built from the S7 lookup plus the index and a
                        // suffix. They must equal the contents targets, such as "Domain0" and
                        // "Domain0DC", for the links to land.
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i, wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Domain") + ": " + d.Name.ToUpper(), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S78", "This section and corresponding sub-sections contain a comprehensive view of the domain."), wdDoc);

                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "DC", wdDoc);
                        // Subsection headings reuse the domain's number with a fixed suffix from
                        // .1 to .11, matching the contents entries built in the first loop.
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".1 - " + IL8NHelper._getstring(category, "S10", "Domain Controllers"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S80", "This section contains a listing of all Domain Controllers and their corresponding status."), wdDoc);
                        AddDomainControllersTable(wdDoc, onlySummary, d);

                        // FSMO roles follow the domain controllers on the same page, separated by
                        // an empty paragraph rather than a page break.
                        OfficeApiUtil.AddEmptyParagraph(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "FSMO", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".2 - " + IL8NHelper._getstring(category, "S12", "FSMO Roles"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S82", "This section contains a listing of all FSMO (Flexible Single Master Operation) roles, which are needed to operate a Windows domain."), wdDoc);
                        AddFsmoRolesTable(wdDoc, onlySummary, d);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "OU", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".3 - " + IL8NHelper._getstring(category, "S14", "Organizational Units"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S84", "This section contains a hierarchical view of all organizational units from within Active Directory."), wdDoc);
                        // Protocol selects the builder. Above 1, the OU list comes from
                        // AddOuListNew when the domain carries an OU mapping and from AddOuList
                        // otherwise. At 1 or below, the Active Directory list builder is used
                        // instead. The group policy list below is chosen by the same mapping flag.
                        if (data.Protocol > 1)
                        {
                            if (d.haveOuMapping)
                                AddOuListNew(wdDoc, onlySummary, d);
                            else
                                AddOuList(wdDoc, onlySummary, d);
                        }
                        else
                        {
                            AddActiveDirectoryList(wdDoc, onlySummary, d);
                        }

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "GP", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".4 - " + IL8NHelper._getstring(category, "S16", "Group Policy Objects"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S86", "This section contains a hierarchical view of all group policy objects from within Active Directory. Policies highlighted in green represent enabled policies."), wdDoc);
                        if (d.haveOuMapping)
                            AddGroupPolicyListNew(wdDoc, onlySummary, d);
                        else
                            AddGroupPolicyList(wdDoc, onlySummary, d);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        // This bookmark, and the Computers, ServerAging and WorkstationAging ones
                        // below, append a looked-up word (S17, S22, S24, S26) instead of a literal
                        // suffix. Each must still equal its contents target, such as
                        // "Domain0Users".
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + IL8NHelper._getstring(category, "S17", "Users"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".5 - " + IL8NHelper._getstring(category, "S17", "Users"), "Heading11", _defaultFontName);
                        // HavePwdLastSet picks the newer users table. Without it, the older table
                        // builder is used and the description mentions the 30-day highlighting
                        // instead.
                        if (data.HavePwdLastSet)
                        {
                            AddSectionDescription(IL8NHelper._getstring(category, "S88", "This section contains a list of accounts from Active Directory with information on each account. Disabled accounts are highlighted gray."), wdDoc);
                            AddUsersTable(wdDoc, onlySummary, d, data);
                        }
                        else
                        {
                            AddSectionDescription(IL8NHelper._getstring(category, "S89", "This section contains a list of accounts from Active Directory with disabled accounts in gray, and accounts which have not logged in for over 30 days in red."), wdDoc);
                            AddUsersTableOld(wdDoc, onlySummary, d, data);
                        }

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "SA", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".6 - " + IL8NHelper._getstring(category, "S19", "Service Accounts"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S91", "This section contains a list of Service Accounts from Active Directory with information on each account. Disabled accounts are highlighted gray."), wdDoc);
                        // Service accounts reuse the users table builder, with the extra last
                        // argument set to true.
                        AddUsersTable(wdDoc, onlySummary, d, data, true);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "SG", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".7 - " + IL8NHelper._getstring(category, "S21", "Security Groups"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S93", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."), wdDoc);
                        AddSecurityGroupsTable(wdDoc, onlySummary, d);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + IL8NHelper._getstring(category, "S22", "Computers"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".8 - " + IL8NHelper._getstring(category, "S23", "Computers in Domain"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S95", "This section contains a listing of all computers from Active Directory.  Computers which have not logged in for over 30 days are highlighted in red."), wdDoc);
                        AddComputersTable(wdDoc, onlySummary, d, data);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + IL8NHelper._getstring(category, "S24", "ServerAging"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".9 - " + IL8NHelper._getstring(category, "S25", "Server Aging"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S97", "This section is an indicator of the age of the listed servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."), wdDoc);
                        AddServerAgingTable(wdDoc, onlySummary, d, data);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + IL8NHelper._getstring(category, "S26", "WorkstationAging"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".10 - " + IL8NHelper._getstring(category, "S27", "Workstation Aging"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S99", "This section is an indicator of the age of the listed workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."), wdDoc);
                        AddWorkstationAgingTable(wdDoc, onlySummary, d, data);

                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i + "DNS", wdDoc);
                        // The DNS heading is composed from the S7 lookup plus " DNS", whereas its
                        // contents entry used the S29 text.
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".11 - " + IL8NHelper._getstring(category, "S7", "Domain") + " DNS", "Heading11", _defaultFontName);

                        // An empty record list gets a single notice paragraph in place of the
                        // description and the table.
                        if (d.DnsRecords.Count < 1)
                        {
                            OfficeApiUtil.AddParagraph(wdDoc, IL8NHelper._getstring(category, "S101", "No DNS records were discovered."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
                        }
                        else
                        {
                            AddSectionDescription(IL8NHelper._getstring(category, "S102", "This section contains a listing of all IP addresses and hostnames from DNS, with conflicting entries highlighted in red."), wdDoc);
                            AddDnsTable(wdDoc, onlySummary, d);
                        }

                        // Advanced once per domain, matching the contents pass. After the loop it
                        // holds the number for Non A/D Devices.
                        tocCounter++;
                        i++;
                    }
                    // The post-increment on the next heading gives Non A/D Devices its number and
                    // leaves the counter on the Servers number. Servers and its subsections then
                    // read that number without advancing it.
                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S32", "NonAdDevices"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S33", "Non A/D Devices"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S104", "This section contains a listing of all devices which were not joined to a domain."), wdDoc);
                    AddNonActiveDirectoryServersTable(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S34", "Servers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + " - " + IL8NHelper._getstring(category, "S34", "Servers"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S106", "This section and corresponding sub-sections contain a comprehensive listing of servers by type, which are then categorized by domain membership."), wdDoc);

                    // The server subsections follow one another, separated by two empty paragraphs
                    // rather than page breaks. Each has a bookmark that must match its contents
                    // target, for example "MsSqlServers".
                    AddBookmark(IL8NHelper._getstring(category, "S35", "MsSqlServers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".1 - " + IL8NHelper._getstring(category, "S36", "MS SQL Servers"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);

                    AddSqlServersSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                    AddBookmark(IL8NHelper._getstring(category, "S37", "WebServers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".2 - " + IL8NHelper._getstring(category, "S38", "Web Servers"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    AddWebServersSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                    AddBookmark(IL8NHelper._getstring(category, "S39", "TimeServers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".3 - " + IL8NHelper._getstring(category, "S40", "Time Servers"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    AddTimeServersSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                    AddBookmark(IL8NHelper._getstring(category, "S41", "ExchangeServers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".4 - " + IL8NHelper._getstring(category, "S42", "Exchange Servers"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    AddExchangeServersSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                    AddBookmark(IL8NHelper._getstring(category, "S43", "DHCPServers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".5 - " + IL8NHelper._getstring(category, "S44", "DHCP Servers"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    AddDhcpServersSection(wdDoc, onlySummary, data);

                    // Hyper-V is written as subsection 6 only under the same haveHyperV flag that
                    // controlled its contents entry.
                    if (data.haveHyperV)
                    {
                        OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                        AddBookmark(IL8NHelper._getstring(category, "S45", "HyperVServers"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter + ".6 - " + IL8NHelper._getstring(category, "S46", "Hyper-V Servers"), "Heading11", _defaultFontName);
                        OfficeApiUtil.AddEmptyParagraph(wdDoc);
                        AddHyperVServersSection(wdDoc, onlySummary, data);
                    }
                    // Matches the increment after the server entries in the contents pass and
                    // moves on to the Printers number.
                    tocCounter++;

                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S47", "Printers"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S47", "Printers"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S114", "This section contains a listing of all printers categorized by a combination of domain membership and method of access. Alerts for SNMP-enabled printers are also displayed in red."), wdDoc);
                    AddPrintersSection(wdDoc, onlySummary, data, 28, 20);

                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S48", "NetworkShares"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S49", "Network Shares"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S116", "This section contains a listing of all network shares categorized first by domain membership, and then by machine."), wdDoc);
                    AddNetworkSharesSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S50", "MajorApplications"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S51", "Major Applications"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    // Three runs at font size 22 are joined into one paragraph so that only the
                    // middle word carries a highlight; the order of the Add calls below fixes the
                    // reading order.
                    Run tRun2 = new Run(IL8NHelper._getstring(category, "S118", "This section contains a listing of major applications with corresponding version numbers and number of computers the application was detected on.") + " " + IL8NHelper._getstring(category, "S119", "Applications that appear on more than 3 computers are") + " ");
                    tRun2.FontSize = 22;
                    Run tRun3 = new Run(IL8NHelper._getstring(category, "S87", "highlighted"));
                    tRun3.FontSize = 22;
                    // Two highlight assignments in a row; the later one, Yellow, is the value the
                    // run keeps.
                    tRun3.HighlightColor = HighlightColor.Black;
                    tRun3.HighlightColor = HighlightColor.Yellow;
                    Run trun4 = new Run(" " + IL8NHelper._getstring(category, "S120", "for easy recognition."));
                    trun4.FontSize = 22;
                    Paragraph p = new Paragraph();
                    p.Add(tRun2);
                    p.Add(tRun3);
                    p.Add(trun4);
                    // AfterLines is set to 0 for this paragraph. An empty paragraph follows to
                    // separate it from the applications table.
                    p.Spacing = new Spacing() { AfterLines = 0 };
                    wdDoc.Body.Add(p);
                    OfficeApiUtil.AddEmptyParagraph(wdDoc);
                    AddMajorAppsSection2(wdDoc, onlySummary, data);

                    // Same conditions and nesting as in the contents pass, so MBSA and Patch
                    // Summary take numbers only when they appear.
                    if (data.MsbaRanges.Count > 0)
                    {
                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark("MBSA", wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S53", "System Password Strength Assessment"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S122", "This section contains the password strength analysis using MBSA to determine risk.  Systems with security risks are highlighted in red."), wdDoc);

                        // Protocol below 2 uses the single MBSA table; any higher value uses the
                        // per-range table.
                        if (data.Protocol < 2)
                            AddMsbaTable(wdDoc, onlySummary, data);
                        else
                            AddMsbaRangesTable(wdDoc, onlySummary, data);
                        if (data.HaveMbsaPatches)
                        {
                            OfficeApiUtil.AddPageBreak(wdDoc);
                            AddBookmark(IL8NHelper._getstring(category, "S54", "PatchSummary"), wdDoc);
                            OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S55", "Patch Summary"), "Heading11", _defaultFontName);
                            AddSectionDescription(IL8NHelper._getstring(category, "S124", "This section contains the patching status of computers using MBSA to determine need.  Computers with missing patches are highlighted in red."), wdDoc);
                            AddPatchRangesTable(wdDoc, onlySummary, data);
                        }
                    }

                    if (data.HaveSecurityCenterInfo)
                    {
                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S56", "SecurityAndBackup"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S57", "Endpoint Security and Backup"), "Heading11", _defaultFontName);
                        OfficeApiUtil.AddEmptyParagraph(wdDoc);
                        // The description mixes plain text, two 15 by 15 images from imageSc and
                        // imageSv, and two styled runs. They are added to scParagraph in reading
                        // order, so reordering the Add calls changes the sentence.
                        Run r = new Run(IL8NHelper._getstring(category, "S126", "This section contains a listing of detected Antivirus, Antispyware, Firewall, and Backup information as detected through") + " ");
                        r.FontSize = 22;
                        var img = OfficeApiUtil.GetRunFromImage(imageSc, 15, 15);
                        var runSc = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S127", "Security Center"), _defaultFontName, 22, false, true, true);
                        var between = new Run(" " + IL8NHelper._getstring(category, "S90", "and/or") + " ");
                        between.FontSize = 22;
                        var img2 = OfficeApiUtil.GetRunFromImage(imageSv, 15, 15);
                        var runSv = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S128", "Installed Services"), _defaultFontName, 22, false, true, true);
                        var end = new Run(" " + IL8NHelper._getstring(category, "S129", "for major vendors. This list is categorized by domain membership."));
                        end.FontSize = 22;
                        Paragraph scParagraph = new Paragraph();
                        scParagraph.Add(r);
                        scParagraph.Add(img);
                        scParagraph.Add(runSc);
                        scParagraph.Add(between);
                        scParagraph.Add(img2);
                        scParagraph.Add(runSv);
                        scParagraph.Add(end);
                        scParagraph.Spacing = new Spacing() { AfterLines = 0 };
                        wdDoc.Body.Add(scParagraph);
                        OfficeApiUtil.AddEmptyParagraph(wdDoc);
                        // A second legend paragraph explains the Name column and the status marks.
                        // It places a red "None" run, a dark green checkmark and a red X between
                        // the text runs, again in reading order.
                        Run r2 = new Run(IL8NHelper._getstring(category, "S130", "The \"Name\" column contains either the name of the product") + ", ");
                        r2.FontSize = 22;
                        Run r3 = new Run(IL8NHelper._getstring(category, "S94", "None"));
                        r3.FontSize = 22;
                        r3.Color = new RunContentColor(new Independentsoft.Office.Word.Color(Color.Red));
                        Run r1 = new Run(" " + IL8NHelper._getstring(category, "S131", "indicating the machine returned information but no product was found, or <empty> indicating information was not obtainable. Further, a status of") + " ");
                        r1.FontSize = 22;
                        var check = OfficeApiUtil.CreateCheckmark(28, true);
                        check.Color = new RunContentColor(new Independentsoft.Office.Word.Color("DarkGreen"));
                        Run r4 = new Run(" " + IL8NHelper._getstring(category, "S132", "indicates \"yes\"") + ", ");
                        r4.FontSize = 22;
                        var x = OfficeApiUtil.CreateX(28, true);
                        x.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                        Run r5 = new Run(" " + IL8NHelper._getstring(category, "S134", "indicates \"no\", or <empty> indicates that a status was not available."));
                        r5.FontSize = 22;
                        Paragraph p2 = new Paragraph();
                        p2.Add(r2);
                        p2.Add(r3);
                        p2.Add(r1);
                        p2.Add(check);
                        p2.Add(r4);
                        p2.Add(x);
                        p2.Add(r5);
                        p2.Spacing = new Spacing() { AfterLines = 0 };
                        wdDoc.Body.Add(p2);
                        // Two empty paragraphs separate the legend from the security and backup
                        // tables.
                        OfficeApiUtil.AddEmptyParagraph(wdDoc, 2);
                        AddSecurityAndBackupSection(wdDoc, onlySummary, data);
                    }
                    OfficeApiUtil.AddPageBreak(wdDoc);
                    // Listening Ports and Internet Access are written unconditionally, matching
                    // their contents entries.
                    AddBookmark(IL8NHelper._getstring(category, "S58", "ListeningPorts"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S59", "Listening Ports"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S136", "This section contains a list of common ports/protocols assessed, and is categorized by domain membership.  Items with a red check indicate a potential risk."), wdDoc);
                    AddListeningPortsSection(wdDoc, onlySummary, data);

                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S60", "InternetAccess"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S61", "Internet Access"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S138", "This section lists of the latency between the computer and both Google and Yahoo, as well as a trace route to Google for further diagnostics if needed."), wdDoc);

                    // The latency table is always written; the speed test part that follows
                    // depends on DownloadSpeed.
                    AddInternetTable(wdDoc, onlySummary, data);
                    // Guarded like its contents entry: a null InternetAccess, or a failure in the
                    // gauge or table helpers, is logged and the rest of the report still builds. A
                    // failure after the heading has been added leaves that heading in place
                    // without its content.
                    try
                    {
                        if (!string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
                        {
                            OfficeApiUtil.AddPageBreak(wdDoc);
                            AddBookmark(IL8NHelper._getstring(category, "S62", "SpeedTest"), wdDoc);
                            OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S63", "External Speed Test"), "Heading11", _defaultFontName);
                            // If NDT servers are listed but none was reached, only a notice is
                            // written. Otherwise the gauges are drawn, and the NDT table is added
                            // on its own page only when NdtList is non-empty. Example:
                            // DownloadSpeed set with an empty NdtList gives gauges and no table.
                            if (data.NdtList.Count > 0 && !data.InternetAccess.ndtServerSuccess)
                            {
                                AddSectionDescription(IL8NHelper._getstring(category, "S140", "No NDT servers were reachable. Outbound port 7123 may be blocked."), wdDoc);
                            }
                            else
                            {
                                AddSectionDescription(IL8NHelper._getstring(category, "S141", "This section displays upload and download speed."), wdDoc);
                                AddSpeedtestGauges(wdDoc, data);
                                if (data.NdtList.Count > 0)
                                {
                                    OfficeApiUtil.AddPageBreak(wdDoc);
                                    AddSpeedtestTable(wdDoc, data);
                                }
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding ndt table: " + e.ToString());
                    }
                    // Uses the same condition as the contents pass, so the number is consumed only
                    // when the entry exists.
                    if (data.ExternalDomains.Count > 0)
                    {
                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S64", "InternetDomain"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S65", "Internet Domain"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S143", "This section contains the WHOIS and MX records for domains added to this assessment. WHOIS information helps determine domain ownership and renewal, while MX records indicate the server responsible for handling email requests (this may redirect elsewhere if acting as a spam filtering service)."), wdDoc);
                        AddExternalDomainsTable(wdDoc, onlySummary, data);
                    }
                    // Same precedence as the contents entry: vulnData with hosts is rendered by
                    // AddVulnerabilityTable, otherwise a non-empty scans array is rendered by
                    // AddOpenVas5Table. Both branches use the "ExternalScan" bookmark and one
                    // number.
                    if (vulnData != null && vulnData.HostList.Count > 0)
                    {
                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S66", "ExternalScan"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S145", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."), wdDoc);
                        AddVulnerabilityTable(wdDoc, onlySummary, vulnData);
                    }
                    else if (scans != null && scans.Length > 0)
                    {
                        OfficeApiUtil.AddPageBreak(wdDoc);
                        AddBookmark(IL8NHelper._getstring(category, "S66", "ExternalScan"), wdDoc);
                        OfficeApiUtil.AddParagraph(wdDoc, tocCounter++ + " - " + IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"), "Heading11", _defaultFontName);
                        AddSectionDescription(IL8NHelper._getstring(category, "S145", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."), wdDoc);
                        AddOpenVas5Table(wdDoc, onlySummary, scans);
                    }

                    // The appendix heading carries no number, like its contents entry, and closes
                    // the report with the detailed per-machine table.
                    OfficeApiUtil.AddPageBreak(wdDoc);
                    AddBookmark(IL8NHelper._getstring(category, "S68", "AppendixI"), wdDoc);
                    OfficeApiUtil.AddParagraph(wdDoc, IL8NHelper._getstring(category, "S69", "Appendix I: Detailed Computer Analysis"), "Heading11", _defaultFontName);
                    AddSectionDescription(IL8NHelper._getstring(category, "S147", "This section provides additional information on the servers, workstations, and devices in this report. Details are obtained via RPC, WMI or local scan."), wdDoc);
                    AddDetailedServerTable(wdDoc, onlySummary, data);
                }

                //Save the document
                wdDoc.Save(outStream);
            }
            catch (Exception e)
            {
                // A failure during building or saving is only printed to the console. The method
                // returns normally, so the caller cannot tell from the call whether outStream
                // received a document.
                System.Console.WriteLine(e.ToString());
            }
            // Restoring the saved culture after the try and catch puts the thread back as it was,
            // whether or not building succeeded.
            Thread.CurrentThread.CurrentCulture = tmpCulture;
        }

    }
}
