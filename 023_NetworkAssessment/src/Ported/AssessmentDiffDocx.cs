/*
 * Builds a Word change report that compares two network assessment snapshots, oldData and newData,
 * with optional current and previous vulnerability scans. Both byte-array overloads and the
 * four-argument stream overload lead into the six-argument GenerateAssessmentDocument. That method
 * sets the thread culture and configures the static style, then writes a cover, a typed table of
 * contents, discovery tasks, an assessment summary, sixteen subsections per domain, several
 * network-wide sections and an appendix. Each table comes from a helper of this partial class that
 * receives the new and old data side by side. The static fields _reportStyle and alternateRowColor
 * are shared by every call, and each call overwrites them at its start. AddActiveDirectoryList is
 * the group listing used in place of the OU comparison when newData.Protocol is 1 or below.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using Exception = System.Exception;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Style of the document currently being built. Because it is static, it is one value for
        /// all callers, and each GenerateAssessmentDocument call replaces it before reading from
        /// it.
        /// </summary>
        static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into memory and returns the bytes. Failures are logged inside
        /// GenerateAssessmentDocument instead of being thrown. A failure before the save step
        /// therefore returns a zero-length array rather than an exception, so the length is the
        /// only sign of it here.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {

            MemoryStream streamout = new MemoryStream();
            // The generator writes to the stream only through its final Save call. After a
            // successful run the stream holds the whole document.
            GenerateAssessmentDocument(reportStyle, streamout, oldData, newData);
            // ToArray copies everything written to the stream, whatever its current position, so
            // the stream does not need rewinding first.
            return streamout.ToArray();
        }

        /// <summary>
        /// Same as the three-model overload, plus both vulnerability scans. Only vulnData decides
        /// whether the table of contents gains the external vulnerabilities entry; oldVulnData goes
        /// only to the summary table.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            MemoryStream streamout = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, streamout, oldData, newData, vulnData, oldVulnData);
            return streamout.ToArray();
        }

        /// <summary>
        /// Passes null for both scans, so reports built through this overload never list the
        /// vulnerability entry in the table of contents.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {
            // The null scans reach AddDiscoveryTasksTable and AddAssessmentSummaryTable unchanged.
            GenerateAssessmentDocument(reportStyle, outStream, oldData, newData, null, null);
        }

        /// <summary>
        /// Writes the full report to outStream. The whole build runs inside one try. Any exception
        /// that escapes the per-domain handling is logged, and the document is then never saved, so
        /// outStream receives nothing. The thread culture is switched for the build and put back at
        /// the end, on both success and failure.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            // Saved first so the caller's culture can be restored after the report, whether or not
            // the build succeeded.
            var culture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // Read from the style once per call and kept in the static field.
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            try
            {
                // Reading oldData.Culture means a null oldData throws here. The outer catch logs
                // that, and no document is produced. A culture name that CultureInfo does not
                // recognise also throws and ends the report here.
                if (String.IsNullOrEmpty(oldData.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(oldData.Culture);

                // This assignment overwrites the one just made from oldData, so number and date
                // formatting in the report always follow newData, or en-US when newData has no
                // culture name.
                if (String.IsNullOrEmpty(newData.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.Culture);

                // These style settings are made before the section, headers and cover are created
                // from the same style object.
                _reportStyle.IsLandscape = true;

                _reportStyle.HeaderPadding = 151;

                WordDocument assessmentDoc = new WordDocument();

                // One section covers the whole body, so every page shares these margins and the
                // landscape page size from the style.
                PageMargins margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Section previousSection = new Section();
                previousSection.PageMargins = margins;
                previousSection.PageSize = _reportStyle.GetLandscapePageSize();

                // The section is attached to the body before any paragraph is added.
                assessmentDoc.Body.Section = previousSection;

                CreateStyles(assessmentDoc);
                CreateListStyle(assessmentDoc);

                // Key S1 supplies both the header title and the second line of ReportName, so one
                // translation changes both places.
                _reportStyle.SetHeadersAndFooters(assessmentDoc, IL8NHelper._getstring(category, "S1", "Change Report"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                // ReportName is set before AddCoverTable is called on the same style.
                _reportStyle.ReportName = new List<string>() {
                IL8NHelper._getstring(category, "S3", "Network Assessment"),
                IL8NHelper._getstring(category, "S1", "Change Report")
            };
                _reportStyle.AddCoverTable(assessmentDoc);

                OfficeApiUtil.AddPageBreak(assessmentDoc);

                // The table of contents is plain text paragraphs rather than a Word field. Its
                // numbers are computed here and must match the body numbering written further
                // down, which is computed separately.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                // Section 1 is always the Assessment Summary, so domains start at 2. With two
                // domains they take 2 and 3, and the network-wide entries then run from Internet
                // Access at 4 to Listening Ports at 9, with the vulnerability entry at 10 when it
                // is present.
                int sectionNumber = 2;
                OfficeApiUtil.AddParagraph(assessmentDoc, "1.   " + IL8NHelper._getstring(category, "S5", "Assessment Summary"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                // With no newData or no domain list, no domain entries are written and the
                // network-wide entries start at 2.
                if (newData != null && newData.Domains != null)
                {
                    foreach (var domain in newData.Domains)
                    {
                        OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".   " + IL8NHelper._getstring(category, "S6", "Domain") + " : " + domain.Name, HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".1   " + IL8NHelper._getstring(category, "S7", "Domain Controllers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".2   " + IL8NHelper._getstring(category, "S8", "FSMO Roles"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".3   " + IL8NHelper._getstring(category, "S9", "Organizational Units"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".4   " + IL8NHelper._getstring(category, "S10", "Group Policy Objects"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".5   " + IL8NHelper._getstring(category, "S11", "Users"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".6   " + IL8NHelper._getstring(category, "S12", "Security Groups"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".7   " + IL8NHelper._getstring(category, "S13", "Computers in Domain"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".8   " + IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".9   " + IL8NHelper._getstring(category, "S15", "MS SQL Servers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        // Subsection 10 uses key S17 and subsection 11 uses S16. The body below
                        // uses the same pairing, so the numbers and titles agree in both lists.
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".10   " + IL8NHelper._getstring(category, "S17", "Web Servers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".11   " + IL8NHelper._getstring(category, "S16", "Time Servers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".12   " + IL8NHelper._getstring(category, "S18", "Printers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".13   " + IL8NHelper._getstring(category, "S19", "Exchange Servers"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".14   " + IL8NHelper._getstring(category, "S20", "Network Shares"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".15   " + IL8NHelper._getstring(category, "S21", "Major Applications"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        OfficeApiUtil.AddParagraph(assessmentDoc, "       " + sectionNumber + ".16   " + IL8NHelper._getstring(category, "S22", "Domain DNS"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                        // One number per domain; the sixteen subsections are suffixes of it, not
                        // separate numbers.
                        sectionNumber++;
                    }
                }
                // The postfix increment prints the current number and then advances it for the
                // next entry.
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S23", "Internet Access"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S24", "Non A/D Devices"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S25", "Internet Domain"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S27", "Patch Summary"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S28", "Listening Ports"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                // Listed only when the current scan has at least one host; oldVulnData plays no
                // part in this check.
                if (vulnData != null && vulnData.HostList.Count > 0)
                {
                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ".   " + IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                }
                // The appendix carries no number and does not advance sectionNumber.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "Appendix I: Detailed Computer Analysis"), HorizontalAlignmentType.Left, _defaultFontName, 22);

                OfficeApiUtil.AddPageBreak(assessmentDoc);

                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S31", "Discovery Tasks"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                // Only the current snapshot and scan are passed to the discovery table.
                AddDiscoveryTasksTable(assessmentDoc, newData, vulnData);

                OfficeApiUtil.AddPageBreak(assessmentDoc);

                OfficeApiUtil.AddParagraph(assessmentDoc, "1. " + IL8NHelper._getstring(category, "S32", "Assessment Summary"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                // The argument order here is new before old, the reverse of this method's own
                // parameters.
                AddAssessmentSummaryTable(assessmentDoc, newData, oldData, vulnData, oldVulnData);

                OfficeApiUtil.AddPageBreak(assessmentDoc);

                // Reset to 2 so the body repeats the numbering of the table of contents. Both
                // loops walk newData.Domains in the same order.
                sectionNumber = 2;
                if (newData != null && newData.Domains != null)
                {
                    foreach (Domain ncDomain in newData.Domains)
                    {
                        // Each domain is built inside its own try. An exception is printed and the
                        // loop moves on to the next domain. Paragraphs already added for the
                        // failed domain stay in the document. The increment at the end of the try
                        // is skipped, so the next domain receives the same number.
                        try
                        {
                            int rowNumber;
                            // Pairs the new domain with its counterpart in the old snapshot
                            // through IndexOf, which depends on Domain's equality. For a standard
                            // list, a domain missing from oldData gives -1, and the indexer throws
                            // before any heading is written, so that domain gets no body sections.
                            // A null oldData.Domains throws here as well.
                            Domain localDomain = oldData.Domains[oldData.Domains.IndexOf(ncDomain)];
                            // A null controller list is reported as 0 here instead of throwing.
                            rowNumber = ncDomain.Controllers != null ? ncDomain.Controllers.Count : 0;
                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".1 " + IL8NHelper._getstring(category, "S7", "Domain Controllers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S33", "There are") + " " + rowNumber + " " + IL8NHelper._getstring(category, "S34", "domain controllers") + ":", HorizontalAlignmentType.Left, _defaultFontName, 22);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddDomainControllersTable(assessmentDoc, ncDomain, localDomain);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".2 " + IL8NHelper._getstring(category, "S8", "FSMO Roles"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S35", "There are a set of roles needed to operate a Windows domain.  These roles are called Flexible Single Master Operation (FSMO, pronounced \"Fiz-mo\") roles."), HorizontalAlignmentType.Left, _defaultFontName, 22);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddFsmoRolesTable(assessmentDoc, ncDomain, localDomain);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".3 " + IL8NHelper._getstring(category, "S9", "Organizational Units"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S36", "Active Directory is organized into basic organizational units."), HorizontalAlignmentType.Left, _defaultFontName, 22);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            // For Protocol 2 and above, the OU section is built from both domains.
                            // At 1 or below it lists only the new domain's groups through
                            // AddActiveDirectoryList, with onlySummary false.
                            if (newData.Protocol > 1)
                            {
                                AddOuList(assessmentDoc, ncDomain, localDomain);
                            }
                            else
                            {
                                AddActiveDirectoryList(assessmentDoc, false, ncDomain);
                            }
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".4 " + IL8NHelper._getstring(category, "S10", "Group Policy Objects"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S37", "Lists Organization Units (OU) and applied group policies."), HorizontalAlignmentType.Left, _defaultFontName, 22);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddGroupPolicyList(assessmentDoc, ncDomain, localDomain);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".5 " + IL8NHelper._getstring(category, "S11", "Users"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // Users is read without a null check. A null list throws, and the
                            // per-domain catch handles it, which skips the rest of this domain.
                            OfficeApiUtil.AddParagraph(assessmentDoc, ncDomain.Users.Count + " " + IL8NHelper._getstring(category, "S38", "total users"), HorizontalAlignmentType.Left, _defaultFontName, 22);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            // Users, computers and the server tables receive both whole models as
                            // well as the domain pair.
                            AddUsersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".6 " + IL8NHelper._getstring(category, "S12", "Security Groups"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddSecurityGroupsTable(assessmentDoc, ncDomain, localDomain);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".7 " + IL8NHelper._getstring(category, "S13", "Computers in Domain"), "Heading11", _defaultFontName);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddComputersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".8 " + IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            // The DHCP table receives only the whole models, not the domain pair,
                            // so every domain passes it the same inputs.
                            AddDhcpTable(assessmentDoc, newData, oldData);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".9 " + IL8NHelper._getstring(category, "S15", "MS SQL Servers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            // The SQL, web, time, printer and Exchange tables all follow the same
                            // argument pattern as the users table.
                            AddSqlServersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".10 " + IL8NHelper._getstring(category, "S17", "Web Servers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddWebServersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".11 " + IL8NHelper._getstring(category, "S16", "Time Servers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddTimeServersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".12 " + IL8NHelper._getstring(category, "S18", "Printers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddPrintersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".13 " + IL8NHelper._getstring(category, "S19", "Exchange Servers"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddExchangeServersTable(assessmentDoc, ncDomain, newData, localDomain, oldData);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".14 " + IL8NHelper._getstring(category, "S20", "Network Shares"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // Shares, applications and DNS are compared from the domain pair
                            // alone.
                            AddNetworkSharesTable(assessmentDoc, ncDomain, localDomain);

                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".15 " + IL8NHelper._getstring(category, "S21", "Major Applications"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S39", "This section only shows changes in number of computers with the particular version of the application listed."), HorizontalAlignmentType.Left, _defaultFontName, 22); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddApplicationsTable(assessmentDoc, ncDomain, localDomain);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber + ".16 " + IL8NHelper._getstring(category, "S22", "Domain DNS"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                            AddDnsTable(assessmentDoc, ncDomain, localDomain);

                            // Advanced only after the domain's last table has been added.
                            sectionNumber++;
                        }
                        catch (Exception ex)
                        {
                            // Per-domain errors go to the console, whereas an error that reaches
                            // the outer catch goes to ReportLogger.
                            Console.WriteLine(ex);
                        }
                    }
                    // The network-wide sections and the appendix are inside the domain-list check.
                    // Without newData or its domain list, the body ends after the assessment
                    // summary.
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    // The postfix increments continue from the number after the last domain that
                    // completed.
                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S23", "Internet Access"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddInternetTable(assessmentDoc, newData, oldData);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S24", "Non A/D Devices"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddNonActiveDirectoryServersTable(assessmentDoc, newData, oldData);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S25", "Internet Domain"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    // The Internet Domain heading is always written; its table appears only for
                    // Protocol 2 and above.
                    if (newData.Protocol > 1)
                    {
                        AddExternalDomainsTable(assessmentDoc, newData, oldData);
                    }
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    // For Protocol below 2, the password section keeps its heading and gets no
                    // table.
                    if (newData.Protocol < 2)
                    {
                    }
                    else
                    {
                        AddMsbaRangesTable(assessmentDoc, newData, oldData);
                    }
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S27", "Patch Summary"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddPatchRangesTable(assessmentDoc, newData, oldData);

                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

                    OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber++ + ". " + IL8NHelper._getstring(category, "S28", "Listening Ports"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddListeningPortsTable(assessmentDoc, newData, oldData);

                    // The appendix starts on a new page.
                    OfficeApiUtil.AddPageBreak(assessmentDoc);

                    OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S40", "Appendix I: Detailed Computer Analysis"), "Heading11", _defaultFontName); OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
                    AddDetailedServerTable(assessmentDoc, newData, oldData);
                }

                // Saving is the last step in the try, and it is the only place outStream is used.
                // Any earlier exception therefore leaves the stream untouched.
                assessmentDoc.Save(outStream);
            }
            catch (Exception e)
            {
                // Logged and swallowed, so callers never see an exception and can judge success
                // only from what reached the stream.
                global::NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            // Reached after success and after a caught failure alike, returning the thread to the
            // caller's culture.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Writes a two-level list. The top line gives the domain's user count, and below it comes
        /// one line per group with its number of distinct member display names. How many group
        /// lines appear is limited by what GetMaxRows returns for onlySummary, the group count and
        /// 10. In summary mode, a closing paragraph states how many groups were left out.
        /// </summary>
        public static void AddActiveDirectoryList(WordDocument assessmentDoc, bool onlySummary, Domain domain)
        {
            // domain.Users and domain.Groups are read without null checks.
            AddListParagraph(IL8NHelper._getstring(category, "S41", "All Users") + " (" + domain.Users.Count + " " + IL8NHelper._getstring(category, "S42", "users") + ")", 0, false, "Black", assessmentDoc);

            // Keyed by group name, so groups that share a name are merged into one entry with a
            // single member list.
            Dictionary<string, List<string>> userList = new Dictionary<string, List<string>>();

            foreach (Group g in domain.Groups)
            {
                if (!userList.ContainsKey(g.Name))
                {
                    userList.Add(g.Name, new List<string>());
                }
                List<string> checkedUsers = userList[g.Name];
                // Members are deduplicated by DisplayName using a linear Contains, so two users
                // with the same display name count once. The work grows with the square of a
                // group's size.
                foreach (User u in g.Members)
                {
                    if (!checkedUsers.Contains(u.DisplayName))
                    {
                        checkedUsers.Add(u.DisplayName);
                    }
                }
            }

            // i counts the groups visited, and the loop stops at the first group beyond total.
            int i = 0, total = GetMaxRows(onlySummary, userList.Keys.Count, 10);

            foreach (string groupName in userList.Keys)
            {
                i++;
                if (i > total)
                {
                    break;
                }
                else
                {
                    // The unit word is fixed English, not localized, and is chosen by Count > 1.
                    // For example, 0 members gives "(0 user)", 1 gives "(1 user)", and 3 gives "(3
                    // users)".
                    string uTerm = userList[groupName].Count > 1 ? "users" : "user";
                    // Level 1 nests each group line under the level-0 All Users line.
                    AddListParagraph(groupName + " (" + userList[groupName].Count + " " + uTerm + ")", 1, false, "Black", assessmentDoc);
                }
            }
            if (onlySummary)
            {
                // diff is the number of groups not listed: 14 groups with a total of 10 gives 4.
                // When total is at least the group count, diff is 0 or negative and is still
                // printed.
                int diff = userList.Keys.Count - total;
                OfficeApiUtil.AddParagraph(assessmentDoc, diff + " " + IL8NHelper._getstring(category, "S43", "additional Organizational Unit") + HasS(diff) + " " + IL8NHelper._getstring(category, "S44", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
        }
    }
}
