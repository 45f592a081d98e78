/*
 * Builds a Word change report that compares an older and a newer network assessment, with optional
 * vulnerability scans, and writes it to a byte array, a file or a caller's stream. Every public
 * entry point funnels into the six-argument GenerateAssessmentDocument, which sets the static
 * report style and row colour that the table helpers read, switches the thread culture, then emits
 * the cover, a hand-numbered table of contents, the discovery tasks, the summary, one block of
 * sections per domain, the network-wide sections and an appendix. The numbering counter is run
 * twice, once for the contents and once for the body, so both passes must stay in step. Errors
 * inside generation are logged to the console rather than thrown, and the thread culture is put
 * back afterwards.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Static, so it is shared by every call and by the table helpers of this class; each
        /// generation overwrites it with the style passed in before any content is built.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory buffer and returns a copy of its contents. Generation errors
        /// are caught and logged, not rethrown, so if one occurs before the document is saved the
        /// caller gets an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, memoryStream, oldData, newData);

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Same as the other byte-array overload, but passes the new and old vulnerability scans
        /// through so the contents can list the external vulnerabilities section.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, memoryStream, oldData, newData, vulnData, oldVulnData);

            return memoryStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before any content is
        /// generated. Because generation swallows its own errors, a failure can leave a zero-length
        /// file on disk while the caller sees normal completion.
        /// </summary>
        public static void GenerateAssessmentDocumentFile(string fileName, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateAssessmentDocument(reportStyle, fileStream, oldData, newData, vulnData, oldVulnData);
            }
        }

        /// <summary>
        /// File variant without vulnerability data; the stream is disposed by the using block
        /// whether or not generation succeeds.
        /// </summary>
        public static void GenerateAssessmentDocumentFile(string fileName, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateAssessmentDocument(reportStyle, fileStream, oldData, newData);
            }
        }

        /// <summary>
        /// Passing null for both scans means the contents never list the vulnerabilities entry,
        /// since that entry is guarded by a null and host-count check.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData)
        {
            GenerateAssessmentDocument(reportStyle, outStream, oldData, newData, null, null);
        }

        /// <summary>
        /// Main builder. The output is written to outStream only by the final Save call, so nothing
        /// reaches the stream unless every stage before it completes. A failure inside a single
        /// domain's sections is logged and skipped without stopping the report.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            // Captured so the caller's culture can be put back at the end; the restore sits after
            // the catch-all handler, so it runs on both success and failure.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            // These two assignments sit outside the try, so a null reportStyle throws straight to
            // the caller instead of being logged.
            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            try
            {
                // Override culture
                if (String.IsNullOrEmpty(oldData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // mostly will work
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(oldData.culture);
                // This assignment always replaces the one above, so the culture in effect for
                // formatting counts and dates is the new data's culture, or en-US when that is
                // empty. The old data's culture only matters if it is invalid, because
                // constructing it would then throw and abort the report.
                if (String.IsNullOrEmpty(newData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // mostly will work
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                // Mutates the caller's style object, and these settings persist after the call.
                // They are set before the style builds the headers, footers and cover table.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;
                var assessmentDoc = new Independentsoft.Office.Word.WordDocument();

                // A single landscape section holds the whole document, so every page shares these
                // margins and this page size.
                var margins = OfficeWordAPIUtil.Margins;
                var section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = section1;

                // Styles and the list style are registered before any paragraph is added.
                CreateStyles(assessmentDoc);
                CreateListStyle(assessmentDoc);
                // The same key S1 supplies both the header text and the second line of the report
                // name, so one translation change updates both.
                _reportStyle.SetHeadersAndFooters(assessmentDoc, IL8NHelper._getstring(category, "S1", "Change Report"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category, "S1", "Change Report") };
                _reportStyle.AddCoverTable(assessmentDoc);
                OfficeApiUtil.AddPageBreak(assessmentDoc);

                // The contents page is plain static paragraphs, not a Word field, so the numbers
                // written here must match the headings produced later in the body by hand.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                // Section 1 is always the Assessment Summary, so domains are numbered from 2. For
                // example, with two domains the domains take 2 and 3, then Internet Access is 4,
                // Non A/D Devices 5, Internet Domain 6, Password Strength 7, Patch Summary 8,
                // Listening Ports 9, and External Security Vulnerabilities 10 when a scan is
                // supplied.
                int i = 2;
                OfficeApiUtil.AddParagraph(assessmentDoc, "1.   " + IL8NHelper._getstring(category, "S5", "Assessment Summary"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                if (null != newData && null != newData.GetDomains())
                    foreach (var sqlDomain in newData.GetDomains())
                    {
                        // The domain name line carries no number of its own; only its sixteen
                        // subsections are numbered, as i.1 to i.16.
                        OfficeApiUtil.AddParagraph(assessmentDoc, ".   " + IL8NHelper._getstring(category, "S6", "Domain") + " : " + sqlDomain.name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".1   " + IL8NHelper._getstring(category, "S7", "Domain Controllers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".2   " + IL8NHelper._getstring(category, "S8", "FSMO Roles"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".3   " + IL8NHelper._getstring(category, "S9", "Organizational Units"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".4   " + IL8NHelper._getstring(category, "S10", "Group Policy Objects"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".5   " + IL8NHelper._getstring(category, "S11", "Users"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".6   " + IL8NHelper._getstring(category, "S12", "Security Groups"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".7   " + IL8NHelper._getstring(category, "S13", "Computers in Domain"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".8   " + IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".9   " + IL8NHelper._getstring(category, "S15", "MS SQL Servers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        // The resource keys are not in numeric order here: S17 (Web Servers) is
                        // i.10 and S16 (Time Servers) is i.11. The body uses the same pairing, so
                        // a key must move in both places if the order changes.
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".10   " + IL8NHelper._getstring(category, "S17", "Web Servers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".11   " + IL8NHelper._getstring(category, "S16", "Time Servers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".12   " + IL8NHelper._getstring(category, "S18", "Printers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".13   " + IL8NHelper._getstring(category, "S19", "Exchange Servers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".14   " + IL8NHelper._getstring(category, "S20", "Network Shares"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".15   " + IL8NHelper._getstring(category, "S21", "Major Applications"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + i.ToString() + ".16   " + IL8NHelper._getstring(category, "S22", "Domain DNS"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                        i++;
                    }
                // Post-increment prints the current number and then advances it, so each
                // network-wide entry takes the next number after the last domain.
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S23", "Internet Access"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S24", "Non A/D Devices"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S25", "Internet Domain"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S27", "Patch Summary"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S28", "Listening Ports"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                // Listed only when a new scan exists and has at least one host. Being last, it
                // does not shift the numbers of any earlier entry.
                if (vulnData != null && vulnData.HostList.Count > 0)
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ".   " + IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                // The appendix is unnumbered and does not consume a value of i.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "Appendix I: Detailed Computer Analysis"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddPageBreak(assessmentDoc);

                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S31", "Discovery Tasks"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                // Discovery tasks are built from the new assessment and new scan only; the old
                // data plays no part in this table.
                AddDiscoveryTasksTable(assessmentDoc, newData, vulnData);
                OfficeApiUtil.AddPageBreak(assessmentDoc);
                OfficeApiUtil.AddParagraph(assessmentDoc, "1. " + IL8NHelper._getstring(category, "S32", "Assessment Summary"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                // The summary is the one early table that receives all four inputs, so it can
                // compare both assessments and both scans.
                AddAssessmentSummaryTable(assessmentDoc, newData, oldData, vulnData, oldVulnData);

                OfficeApiUtil.AddPageBreak(assessmentDoc);
                // Reset so the body headings repeat the numbers just written in the contents.
                i = 2;
                // Everything from here to the appendix, including the network-wide sections,
                // depends on this check. When the domain list is null, the report stops after the
                // summary. An empty list skips the loop but still emits the network-wide sections
                // numbered from 2.
                if (null != newData && null != newData.GetDomains())
                {
                    foreach (var domain in newData.GetDomains())
                    {
                        // Per-domain guard: a failure is printed and the loop moves on to the next
                        // domain. Because i++ is the last statement inside the try, a domain that
                        // throws leaves its number for the next domain, and any paragraphs already
                        // added for it stay in the document.
                        try
                        {
                            // The matching old domain is found through the domain type's equality.
                            // When there is no match, IndexOf gives -1 and the lookup fails into
                            // the catch below, so a domain that exists only in the new data gets
                            // no sections.
                            var oldDomainList = oldData.GetDomains();
                            var oldDomain = oldDomainList[oldDomainList.IndexOf(domain)];
                            // The controller count in the sentence comes from the new data only;
                            // the table below shows the comparison.
                            int dcCount = newData.GetDomainControllers(domain.id).Count;

                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".1 " + IL8NHelper._getstring(category, "S7", "Domain Controllers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S33", "There are") + " " + dcCount + " " + IL8NHelper._getstring(category, "S34", "domain controllers") + ":", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The helpers take their arguments in differing orders: here old
                            // domain, new domain, old data, new data. Others use new domain, old
                            // domain, new data, old data, or new domain, new data, old domain, old
                            // data. Check each signature when editing a call.
                            AddDomainControllersTable(assessmentDoc, oldDomain, domain, oldData, newData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".2 " + IL8NHelper._getstring(category, "S8", "FSMO Roles"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S35", "There are a set of roles needed to operate a Windows domain.  These roles are called Flexible Single Master Operation (FSMO, pronounced \"Fiz-mo\") roles."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // Argument order here is new domain, old domain, new data, old data,
                            // the reverse of the controller table above.
                            AddFsmoRolesTable(assessmentDoc, domain, oldDomain, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".3 " + IL8NHelper._getstring(category, "S9", "Organizational Units"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S36", "Active Directory is organized into basic organizational units."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddOuList(assessmentDoc, domain, oldDomain, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".4 " + IL8NHelper._getstring(category, "S10", "Group Policy Objects"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S37", "Lists Organization Units (OU) and applied group policies."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddGroupPolicyList(assessmentDoc, domain, oldDomain, newData, oldData);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".5 " + IL8NHelper._getstring(category, "S11", "Users"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The headline total counts users in the new data for this domain
                            // only.
                            OfficeApiUtil.AddParagraph(assessmentDoc, newData.GetUsersForDomain(domain.id).Count + " " + IL8NHelper._getstring(category, "S38", "total users"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The order here is new domain, new data, old domain, old data.
                            AddUsersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".6 " + IL8NHelper._getstring(category, "S12", "Security Groups"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddSecurityGroupsTable(assessmentDoc, domain, oldDomain, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".7 " + IL8NHelper._getstring(category, "S13", "Computers in Domain"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddComputersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".8 " + IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // Takes no domain, so with several domains the same DHCP comparison is
                            // repeated under each domain's number.
                            AddDhcpTable(assessmentDoc, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".9 " + IL8NHelper._getstring(category, "S15", "MS SQL Servers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddSqlServersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".10 " + IL8NHelper._getstring(category, "S17", "Web Servers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddWebServersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".11 " + IL8NHelper._getstring(category, "S16", "Time Servers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddTimeServersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".12 " + IL8NHelper._getstring(category, "S18", "Printers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddPrintersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".13 " + IL8NHelper._getstring(category, "S19", "Exchange Servers"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddExchangeServersTable(assessmentDoc, domain, newData, oldDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".14 " + IL8NHelper._getstring(category, "S20", "Network Shares"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddNetworkSharesTable(assessmentDoc, domain, oldDomain, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".15 " + IL8NHelper._getstring(category, "S21", "Major Applications"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The explanatory text states that the applications table reports only
                            // changes in how many computers have each application version.
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S39", "This section only shows changes in number of computers with the particular version of the application listed."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddApplicationsTable(assessmentDoc, domain, oldDomain, newData, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, i.ToString() + ".16 " + IL8NHelper._getstring(category, "S22", "Domain DNS"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // DNS is the last subsection, .16, matching the last contents line for
                            // the domain.
                            AddDnsTable(assessmentDoc, domain, oldDomain, newData, oldData);

                            // Advancing only after all sixteen subsections succeed keeps the next
                            // domain's number consecutive.
                            i++;
                        }
                        catch (System.Exception e)
                        {
                            // Errors are written to the console only; the caller is not told that
                            // a domain was skipped.
                            Console.WriteLine(e);
                        }
                    }

                    // The network-wide sections continue from the value i reached after the loop,
                    // in the same order as the contents entries.
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S23", "Internet Access"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // This and the following network-wide tables compare the two assessments as a
                    // whole, not per domain.
                    AddInternetTable(assessmentDoc, newData, oldData);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S24", "Non A/D Devices"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    AddNonActiveDirectoryServersTable(assessmentDoc, newData, oldData);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S25", "Internet Domain"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddExternalDomainsTable(assessmentDoc, newData, oldData);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // The password strength section is filled by the table helper named for
                    // ranges, using both data sets.
                    AddMsbaRangesTable(assessmentDoc, newData, oldData);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S27", "Patch Summary"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddPatchRangesTable(assessmentDoc, newData, oldData);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddParagraph(assessmentDoc, i++ + ". " + IL8NHelper._getstring(category, "S28", "Listening Ports"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddListeningPortsTable(assessmentDoc, newData, oldData);
                    // The page break puts the appendix on a page of its own.
                    OfficeApiUtil.AddPageBreak(assessmentDoc);

                    OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S40", "Appendix I: Detailed Computer Analysis"), "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    // The appendix compares per-computer details across the two assessments.
                    AddDetailedServerTable(assessmentDoc, newData, oldData);
                }

                // Saving is the last step of the try, so the stream receives either the full
                // document, minus any skipped domains, or nothing.
                assessmentDoc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any failure outside the per-domain guard lands here, including null input data,
                // an invalid culture name or a failed save. It is printed rather than propagated.
                System.Console.WriteLine(e.ToString());
            }

            // Restored unconditionally, since the catch above swallows every exception that the
            // try can raise.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes a bulleted summary: a top line with the domain's total user count, then one
        /// indented line per group name with how many distinct members it has. When onlySummary is
        /// set, the number of group lines is capped and a closing sentence reports how many were
        /// left out.
        /// </summary>
        public static void AddActiveDirectoryList(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain)
        {
            AddListParagraph(IL8NHelper._getstring(category, "S41", "All Users") + " (" + domain.Users.Count + " " + IL8NHelper._getstring(category, "S42", "users") + ")", 0, false, "Black", assessmentDoc);
            // Keyed by group name, so groups that share a name merge into one entry. Members are
            // deduplicated by display name. For example, two groups named "Admins" with members A,
            // B and B, C become one entry with 3 users.
            var groupDic = new Dictionary<string, List<string>>();

            foreach (var group in domain.Groups)
            {
                if (!groupDic.ContainsKey(group.Name))
                {
                    groupDic.Add(group.Name, new List<string>());
                }
                List<string> userList = groupDic[group.Name];

                foreach (var user in group.Members)
                {
                    // Matching is by display name, so two distinct users who share a display name
                    // count once.
                    if (!userList.Contains(user.DisplayName))
                    {
                        userList.Add(user.DisplayName);
                    }
                }
            }

            var count = 0;
            // The cap comes from GetMaxRows, given the summary flag, the number of distinct group
            // names and 10.
            var maxAgencyRows = GetMaxRows(onlySummary, groupDic.Keys.Count, 10);

            foreach (var ou in groupDic.Keys)
            {
                // The counter rises before the test, so exactly maxAgencyRows entries are written.
                // With a cap of 3 and 5 names, entries 1 to 3 are written and the loop breaks on
                // the 4th.
                count++;
                if (count > maxAgencyRows)
                    break;

                // The plural form is used only for counts above one, so 0 and 1 both read "user".
                var userString = groupDic[ou].Count > 1 ? "users" : "user";
                AddListParagraph(ou + " (" + groupDic[ou].Count + " " + userString + ")", 1, false, "Black", assessmentDoc);
            }

            if (onlySummary)
            {
                // Names beyond the cap are reported only as a count. For example, 15 group names
                // with a cap of 10 gives "5 additional Organizational Unit..." followed by the
                // closing text.
                var remainder = groupDic.Keys.Count - maxAgencyRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remainder + " " + IL8NHelper._getstring(category, "S43", "additional Organizational Unit") + HasS(remainder) + " " + IL8NHelper._getstring(category, "S44", "with Full Report."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
        }
    }
}
