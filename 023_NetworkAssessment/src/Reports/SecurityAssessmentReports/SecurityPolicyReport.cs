/*
 * Builds a landscape Word report on security policy from a SecurityAssessment and writes it to a
 * stream or to a byte array. GenerateDocument sets the thread culture and the shared static
 * _reportStyle. It then adds headers, a cover page and a table of contents, followed by a summary
 * with a consistency chart and a list of sampled systems. Next comes one numbered section per
 * domain covering default domain, domain controller and PSO policies, and last the local security
 * settings of the sampled systems. TableofContents repeats the body's numbering and bookmark-name
 * rules, so a change to one must be mirrored in the other. Most policy tables go through
 * AddPolicyTable, which merges the policy cell down across that policy's setting rows.
 */
#region using Directives

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

#endregion using Directives

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Every member is static, and _reportStyle is a single shared field, so one report's style
    /// stays in effect until the next GenerateDocument call replaces it.
    /// </summary>
    public class SecurityPolicyReport
    {
        /// <summary>
        /// Report type selectors for GenerateDocument. Each picks the header and footer wording and
        /// the two-part ReportName. Any value other than 1, 2 or 3, including 0 and unknown
        /// numbers, takes the final else branch.
        /// </summary>
        public const int SAMSecurityPolicyReportInt = 0;
        public const int CLSecurityPolicyReportInt = 1;
        public const int NISTSecurityPolicyReportInt = 2;
        public const int CMGRCSecurityPolicyReportInt = 3;

        /// <summary>
        /// Key group passed, with a string id and English text, to every IL8NHelper lookup in this
        /// class.
        /// </summary>
        private static string category = "SecurityPolicyAssessment";
        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument swallows
        /// exceptions, so if one is thrown before doc.Save, nothing reaches the stream and an empty
        /// array is returned instead of an error being raised.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, int reportType = SAMSecurityPolicyReportInt)
        {
            MemoryStream mem = new MemoryStream();
            GenerateDocument(theme, reportStyle, mem, data, reportType);
            return mem.ToArray();
        }

        // Function to generate Word Document reports
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, int reportType = SAMSecurityPolicyReportInt)
        {
            // Saved so that the culture taken from data.Culture, or en-US when that is null or
            // empty, can be undone. The restore sits after the catch, so it runs even when
            // generation fails, for example when data.Culture names an unknown culture and the
            // CultureInfo constructor throws.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // Kept in the static field because GetPolicyConsistencyGraph reads _reportStyle rather
            // than taking a parameter. The caller's style object is also changed below:
            // PreparedBy, PreparedFor, IsLandscape, HeaderPadding and ReportName are all written.
            _reportStyle = reportStyle;

            //load the infomation for the report
            try
            {
                //set culture
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                //Add Header and Footer
                if (String.IsNullOrEmpty(_reportStyle.PreparedBy))
                    _reportStyle.PreparedBy = "";

                // Null names are normalized to empty strings before the header and cover code
                // runs; the preparer text is not otherwise checked.
                if (String.IsNullOrEmpty(_reportStyle.PreparedFor))
                    _reportStyle.PreparedFor = "";


                //reportStyle specific things
                _reportStyle.IsLandscape = true;
                // Landscape is forced for this report whatever the caller set, and the section
                // below takes its page size from GetLandscapePageSize to match.
                _reportStyle.HeaderPadding = 151;

                var officeAPIUtil = new OfficeWordAPIUtil(theme);
                var charsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();


                //ADD STYLES
                PageMargins pageMarginTmp = OfficeWordAPIUtil.Margins;
                // A single section carries the shared margins and the landscape page size for the
                // whole document; the style definitions are attached before any content is added.
                Section secTmp = new Section();
                secTmp.PageMargins = pageMarginTmp;
                secTmp.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = secTmp;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Only the header and footer wording and ReportName differ between report types;
                // the body that follows is the same for all four.
                if (reportType == CLSecurityPolicyReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S48", "CYBER RISK ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S47", "Cyber Risk Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else if (reportType == NISTSecurityPolicyReportInt)
                {
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S50", "NIST CSF ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S49", "NIST CSF Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else if (reportType == CMGRCSecurityPolicyReportInt)
                {
                    // The CMGRC type uses the modernization header routine, which also receives
                    // the style, the theme and an empty string.
                    _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S52", "TECHNICAL REVIEW"), reportStyle, theme, "");
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S51", "Technical Review"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else
                {
                    // Default branch, reached by SAMSecurityPolicyReportInt and by any
                    // unrecognised reportType value.
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }

                //Add the cover Page
                _reportStyle.AddCoverTable(doc);
                // Order matters: cover, page break, contents, page break, then the summary. The
                // contents entries link to bookmarks that are only created further down, so the
                // bookmark names written below must match the ones TableofContents uses.
                OfficeWordAPIUtil.AddPageBreakNew(doc);
                //Table of contents
                TableofContents(doc, data);

                // Maps each domain name to its ComputerSecurityAssessment. The body and
                // TableofContents each call this and enumerate the result, so their section
                // numbers agree only while both enumerations return the domains in the same order.
                var dpolTableSections = data.GetDomainsWithPolicies();

                // Numbering counters. domainInd is the top-level number; Summary is 1, so domains
                // start at 2. tInd is the subsection within a domain and tSubInd the third level.
                // With two domains the sections are 2 and 3, and Local Security Settings becomes
                // 4.
                int domainInd = 2;
                int tInd = 1;
                int tSubInd = 1;

                System.Collections.IDictionaryEnumerator domainEnumerator = dpolTableSections.GetEnumerator();
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Add Initial Summary Section
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S5", "Summary"), doc);
                // Summary is hard-coded as section 1; AddSummarySection adds its 1.1 Sampled
                // Systems subsection.
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Summary"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddSummarySection(doc, data);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                domainInd = 2;
                domainEnumerator = dpolTableSections.GetEnumerator();
                while (domainEnumerator.MoveNext())
                {
                    // The enumerator is non-generic, so the key and value are cast. A value that
                    // is not a ComputerSecurityAssessment throws InvalidCastException, which ends
                    // generation in the catch below.
                    string domainName = (string)domainEnumerator.Key;
                    ComputerSecurityAssessment domainInfo = (ComputerSecurityAssessment)domainEnumerator.Value;

                    OfficeWordAPIUtil.AddSafeBookmark(domainName, doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + " - " + IL8NHelper._getstring(category, "S6", "Domain Policies") + ": " + domainName, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // tInd restarts for each domain and only advances when a subsection is
                    // actually written. A domain with no default domain policy therefore numbers
                    // its DC policy as N.1.
                    tInd = 1;
                    if (domainInfo.defaultDomainPolicySections.Count > 0)
                    {
                        // Bookmarks are named DDP plus the domain name for the subsection, and DDP
                        // plus the running sub-index plus the domain name for each table section.
                        // TableofContents builds the same names.
                        OfficeWordAPIUtil.AddSafeBookmark("DDP" + domainName, doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Default Domain Policy") + ": " + domainName, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        tSubInd = 1;
                        foreach (SecurityReportTableSection ts in domainInfo.defaultDomainPolicySections)
                        {
                            // Sections without tables are skipped before tSubInd advances, which
                            // keeps third-level numbers contiguous. For sections holding 2, 0 and
                            // 3 tables the headings become N.1.1 and N.1.2. TableofContents
                            // applies the same skip, so its entries line up.
                            if (ts.tableList.Count < 1)
                                continue;

                            OfficeWordAPIUtil.AddSafeBookmark("DDP" + tSubInd.ToString() + domainName, doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - " + ts.sectionName, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            // Special-case handling runs on default domain policy sections only;
                            // the DC policy loop below does not call it.
                            SecurityPolicyReport2.HandleAccountPoliciesAccountLockoutPolicySpecialCases(ts);

                            AddReportTableSection(doc, ts);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            tSubInd++;
                        }
                        tInd++;
                    }
                    if (domainInfo.defaultDcPolicySections.Count > 0)
                    {
                        // Each policy block after the first in a domain starts on a new page.
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                        OfficeWordAPIUtil.AddSafeBookmark("DDCP" + domainName, doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + " - " + IL8NHelper._getstring(category, "S8", "Default Domain Controllers Policy") + ": " + domainName, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        tSubInd = 1;
                        foreach (SecurityReportTableSection ts in domainInfo.defaultDcPolicySections)
                        {
                            if (ts.tableList.Count < 1)
                                continue;

                            OfficeWordAPIUtil.AddSafeBookmark("DDCP" + tSubInd.ToString() + domainName, doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - " + ts.sectionName, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            AddReportTableSection(doc, ts);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            tSubInd++;
                        }
                        tInd++;
                    }
                    // passwordSettingsObjects is optional. A null map, or a domain without an
                    // entry, skips the PSO block and leaves tInd unchanged.
                    if (data.passwordSettingsObjects != null && data.passwordSettingsObjects.ContainsKey(domainName))
                    {
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                        OfficeWordAPIUtil.AddSafeBookmark("PSO" + domainName, doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + " - " + IL8NHelper._getstring(category, "S37", "PSO / Password Setting Objects") + ": " + domainName, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        tSubInd = 1;
                        // Each entry maps a PSO id to a display name. The key is used to query
                        // that PSO's settings, and the value becomes the heading text.
                        foreach (KeyValuePair<int, string> psoSetting in data.passwordSettingsObjects[domainName])
                        {
                            OfficeWordAPIUtil.AddSafeBookmark("PSO" + tSubInd.ToString() + domainName, doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - " + psoSetting.Value, "Heading 1");
                            AddPsoTableSection(doc, data.ad, psoSetting.Key);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            tSubInd++;
                        }
                        tInd++;
                    }
                    // After the loop, domainInd holds the number that follows the last domain, and
                    // the local settings section uses it.
                    domainInd++;
                }

                //Make Local Security Policies Section1
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S17", "LocalSecuritySettings"), doc);
                // The numbers below are built from domainInd with the fixed suffixes .1, .1.1,
                // .1.2, .2, .2.1, .2.2 and .2.3, which TableofContents lists in the same way.
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + " - " + IL8NHelper._getstring(category, "S9", "Local Security Settings (Sampled Systems)"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S18", "AccountPolicies"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".1 - " + IL8NHelper._getstring(category, "S10", "Account Policies"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S19", "PasswordPolicy"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".1.1 - " + IL8NHelper._getstring(category, "S11", "Password Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Each table helper fetches its own rows from data and passes
                // data.ComputerList.Count as the sample size for the All Sampled check.
                AddPasswordPolicyTable(doc, data);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S20", "AccountLockoutPolicy"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".1.2 - " + IL8NHelper._getstring(category, "S12", "Account Lockout Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AccountLockoutPolicyTable(doc, data);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                //Make Local Policies Section
                OfficeWordAPIUtil.AddPageBreakNew(doc);
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S21", "LocalPolicies"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".2 - " + IL8NHelper._getstring(category, "S13", "Local Policies"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S22", "AuditPolicy"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".2.1 - " + IL8NHelper._getstring(category, "S14", "Audit Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AuditPolicyTable(doc, data);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S23", "UserRightsAssignment"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".2.2 - " + IL8NHelper._getstring(category, "S15", "User Rights Assignment"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                UserRightsAssignmentTable(doc, data);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S24", "SecurityOptions"), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainInd.ToString() + ".2.3 - " + IL8NHelper._getstring(category, "S16", "Security Options"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                SecurityOptionsTable(doc, data);

                // Runs last because the document ends with the security options table; saving
                // happens only after every section has been added.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Any failure is only written to the console and is not rethrown, so the output
                // stream can be left empty while the caller receives no error.
                Console.WriteLine(ex.ToString());
            }
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes the contents page as hyperlinks to bookmarks that GenerateDocument creates later.
        /// It repeats the body's traversal step for step: the same domain enumeration, the same
        /// counters, the same rule for skipping empty sections and the same DDP, DDCP and PSO
        /// bookmark names. Second- and third-level entries pass 1 or 2 as the trailing argument.
        /// </summary>
        public static void TableofContents(WordDocument doc, SecurityAssessment data)
        {
            // ----
            // --- We want a Table of Contents
            // ----

            //Add Header and statics
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Computers
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("Summary", IL8NHelper._getstring(category, "S5", "Summary"), "1 - ", doc);
            // The 1.1 entry links to the literal bookmark name Sampled Systems, which
            // AddSummarySection creates with the same text.
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("Sampled Systems", IL8NHelper._getstring(category, "S38", "Sampled Systems"), "1.1 - ", doc, 1);

            //Password Policies
            var dpolTableSections = data.GetDomainsWithPolicies();
            int domainInd = 2;
            int tInd = 1;
            int tSubInd = 1;

            System.Collections.IDictionaryEnumerator domainEnumerator = dpolTableSections.GetEnumerator();
            while (domainEnumerator.MoveNext())
            {
                string domainName = (string)domainEnumerator.Key;
                ComputerSecurityAssessment domainInfo = (ComputerSecurityAssessment)domainEnumerator.Value;
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark(domainName, IL8NHelper._getstring(category, "S6", "Domain Policies") + ": " + domainName, domainInd.ToString() + " - ", doc);
                tInd = 1;

                // Same condition as in the body. A domain with an empty default domain policy list
                // gets no N.1 entry here, and the DC policy entry takes that number.
                if (domainInfo.defaultDomainPolicySections.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDP" + domainName, IL8NHelper._getstring(category, "S7", "Default Domain Policy") + ": " + domainName, domainInd.ToString() + "." + tInd.ToString() + " - ", doc, 1);
                    tSubInd = 1;
                    foreach (SecurityReportTableSection ts in domainInfo.defaultDomainPolicySections)
                    {
                        // Must match the body's skip rule; otherwise the entry numbers and the DDP
                        // bookmark indices would no longer point at the matching headings.
                        if (ts.tableList.Count < 1)
                            continue;
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDP" + tSubInd.ToString() + domainName, ts.sectionName, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - ", doc, 2);
                        tSubInd++;
                    }
                    tInd++;
                }
                if (domainInfo.defaultDcPolicySections.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDCP" + domainName, IL8NHelper._getstring(category, "S8", "Default Domain Controllers Policy") + ": " + domainName, domainInd.ToString() + "." + tInd.ToString() + " - ", doc, 1);
                    tSubInd = 1;
                    foreach (SecurityReportTableSection ts in domainInfo.defaultDcPolicySections)
                    {
                        if (ts.tableList.Count < 1)
                            continue;
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDCP" + tSubInd.ToString() + domainName, ts.sectionName, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - ", doc, 2);
                        tSubInd++;
                    }
                    tInd++;
                }

                // Same null and key checks as the PSO block in the body, so a domain without PSOs
                // gets no entry and tInd does not advance.
                if (data.passwordSettingsObjects != null && data.passwordSettingsObjects.ContainsKey(domainName))
                {
                    OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PSO" + domainName, IL8NHelper._getstring(category, "S37", "PSO / Password Setting Objects") + ": " + domainName, domainInd.ToString() + "." + tInd.ToString() + " - ", doc, 1);
                    tSubInd = 1;
                    foreach (KeyValuePair<int, string> psoSetting in data.passwordSettingsObjects[domainName])
                    {
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PSO" + tSubInd.ToString() + domainName, psoSetting.Value, domainInd.ToString() + "." + tInd.ToString() + "." + tSubInd.ToString() + " - ", doc, 2);
                        tSubInd++;
                    }
                    tInd++;
                }
                domainInd++;
            }
            //Local Policies
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("LocalSecuritySettings", IL8NHelper._getstring(category, "S9", "Local Security Settings (Sampled Systems)"), domainInd.ToString() + " - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AccountPolicies", IL8NHelper._getstring(category, "S10", "Account Policies"), domainInd.ToString() + ".1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PasswordPolicy", IL8NHelper._getstring(category, "S11", "Password Policy"), domainInd.ToString() + ".1.1 - ", doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AccountLockoutPolicy", IL8NHelper._getstring(category, "S12", "Account Lockout Policy"), domainInd.ToString() + ".1.2 - ", doc, 2);

            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("LocalPolicies", IL8NHelper._getstring(category, "S13", "Local Policies"), domainInd.ToString() + ".2 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AuditPolicy", IL8NHelper._getstring(category, "S14", "Audit Policy"), domainInd.ToString() + ".2.1 - ", doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("UserRightsAssignment", IL8NHelper._getstring(category, "S15", "User Rights Assignment"), domainInd.ToString() + ".2.2 - ", doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("SecurityOptions", IL8NHelper._getstring(category, "S16", "Security Options"), domainInd.ToString() + ".2.3 - ", doc, 2);
        }

        /// <summary>
        /// Adds every table of a section in list order; an empty list adds nothing.
        /// </summary>
        public static void AddReportTableSection(WordDocument doc, SecurityReportTableSection ts)
        {
            foreach (SecurityReportTable srt in ts.tableList)
            {
                AddReportTable(doc, srt);
            }
        }

        /// <summary>
        /// Renders one generic table: an optional caption, a header row when headings exist, and
        /// one row per entry of tableRows with one cell per string.
        /// </summary>
        public static void AddReportTable(WordDocument doc, SecurityReportTable srt)
        {
            // An empty tableName means no caption, but the empty paragraph below is still added.
            if (srt.tableName != "")
            {
                OfficeWordAPIUtil.AddParagraph(doc, srt.tableName, HorizontalAlignmentType.Left, false, false, true);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table tempTable = OfficeWordAPIUtil.BasicTable();
            if (srt.tableHeadings.Count > 0)
            {
                Row headerRow = new Row();
                foreach (string heading in srt.tableHeadings)
                {
                    Cell tempCell = new Cell();
                    // Each heading cell is given 25 percent width whatever the number of headings;
                    // with four headings they fill the row.
                    tempCell.Width = new Width(TableWidthUnit.Pct, 25);
                    tempCell.Add(OfficeWordAPIUtil.CreateParagraph(heading, HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(tempCell);
                }
                OfficeWordAPIUtil.AddHeaderRowToTable(tempTable, headerRow, 0);
            }

            foreach (List<string> curRow in srt.tableRows)
            {
                Row tempRow = new Row();

                foreach (string celldata in curRow)
                {
                    Cell tempCell = new Cell();
                    tempCell.Add(OfficeWordAPIUtil.CreateParagraph(celldata, HorizontalAlignmentType.Left, false, false, false));
                    tempRow.Add(tempCell);
                }
                // A row holding a single value gets a blank second cell so it still spans two
                // columns; rows of any other length are added as given.
                if (curRow.Count == 1)
                {
                    Cell tempCell = new Cell();
                    tempCell.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left, false, false, false));
                    tempRow.Add(tempCell);
                }

                OfficeWordAPIUtil.AddRowToTable(tempTable, tempRow, 1);
            }


            OfficeWordAPIUtil.TableTextSize(tempTable);
            doc.Body.Add(tempTable);
        }

        /// <summary>
        /// Shortest overload: no explained policies and no highlighting.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            return AddPolicyTable(doc, policies, totalComputersSampled, new List<string>());
        }

        /// <summary>
        /// Adds no highlighting and passes the explained list through.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, List<string> explainedPolicies)
        {
            return AddPolicyTable(doc, policies, totalComputersSampled, explainedPolicies, false);
        }

        /// <summary>
        /// Builds the three-column Policy, Setting and Computers table. policies maps each policy
        /// name to its distinct settings, and each setting becomes one row. The policy name appears
        /// only in the first row, whose cell starts a vertical merge that later rows continue. A
        /// policy with the settings 8 characters and 12 characters gives two rows, the second with
        /// a blank continuing policy cell.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, List<string> explainedPolicies, bool highlightSetting)
        {
            //Make the main Table
            Table tempTable = OfficeWordAPIUtil.BasicTable();
            // Fixed layout keeps the given column sizes of 30, 40 and 30 rather than fitting the
            // columns to their content, so long computer lists wrap.
            tempTable.Layout = TableLayout.Fixed;
            //Add Header Row
            int[] colSizes = { 30, 40, 30 };
            Paragraph[] tempParagraphs = new Paragraph[3];
            tempParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Policy"), HorizontalAlignmentType.Left, true, false, false);
            tempParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Setting"), HorizontalAlignmentType.Left, true, false, false);
            tempParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Computers"), HorizontalAlignmentType.Left, true, false, false);

            Row tempHeaderRow = OfficeWordAPIUtil.CreateHeaderRow(tempParagraphs, colSizes, "", tempTable);
            OfficeWordAPIUtil.RowAddMargin(tempHeaderRow);
            OfficeWordAPIUtil.CreateRowWithAligment(tempHeaderRow, "center", "");

            int rowInd = 1;
            System.Collections.IDictionaryEnumerator polEnumerator = policies.GetEnumerator();

            while (polEnumerator.MoveNext())
            {
                string policy = (string)polEnumerator.Key;
                List<PolicySettingRow> settingRows = (List<PolicySettingRow>)polEnumerator.Value;
                rowInd++;
                for (int r = 0; r < settingRows.Count; r++)
                {
                    PolicySettingRow setting = settingRows[r];
                    Row addRow = new Row();
                    Cell[] cells = new Cell[3];
                    for (int c = 0; c < cells.Length; c++)
                        cells[c] = new Cell();
                    for (int c = 0; c < cells.Length; c++)
                        addRow.Add(cells[c]);
                    OfficeWordAPIUtil.AddRowToTable(tempTable, addRow, 1);
                    if (r == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(policy, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                    // The policy column has no right border.
                    cells[0].RightBorder = new RightBorder(StandardBorderStyle.None);
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(setting.setting, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

                    // The computers cell says All Sampled when the setting's computer count equals
                    // the sample size, and otherwise lists the names. With 5 computers sampled, a
                    // setting seen on 3 shows those 3 names joined by commas, and a setting seen
                    // on all 5 shows All Sampled.
                    string computerList = IL8NHelper._getstring(category, "S31", "All Sampled");
                    if (totalComputersSampled != setting.computerList.Count)
                        computerList = string.Join(", ", setting.computerList.ToArray());
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(computerList, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

                    // Highlighting colors column index 1, the setting text, red in every row of
                    // the table.
                    if (highlightSetting)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(addRow, 1, "red");
                    }
                    // Policies named in explainedPolicies get a superscript asterisk appended to
                    // the setting paragraph. If the cell's first content is not a Paragraph, the
                    // as-cast yields null and Add throws; the error is only logged, and the row is
                    // left without the mark.
                    if (explainedPolicies.Contains(policy))
                    {
                        Run specialNote = OfficeWordAPIUtil.CreateRun("*", false, false);
                        specialNote.VerticalAlignment = VerticalAlignment.Superscript;
                        try
                        {
                            var settingPara = cells[1].Content[0] as Independentsoft.Office.Word.Paragraph;
                            settingPara.Add(specialNote);
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log("Error adding text: " + ex);
                        }
                    }
                }

            }
            // Styling and text size are applied once every row exists. The table is also returned,
            // but the wrappers below ignore it.
            OfficeWordAPIUtil.ApplyTableStyle(tempTable, 1, true);
            OfficeWordAPIUtil.TableTextSize(tempTable);
            doc.Body.Add(tempTable);
            return tempTable;
        }

        public static void AddPasswordPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            var policyRows = data.GetPasswordPolicyRows();
            AddPolicyTable(doc, policyRows, data.ComputerList.Count);
        }

        /// <summary>
        /// Rewrites threshold settings that begin with "0 " to Disabled before building the table.
        /// "0 invalid attempts" becomes Disabled, while "10 invalid attempts" does not match
        /// because the prefix includes the space. The lookup key is the English policy name, and
        /// any exception in this step is ignored so the table is still added.
        /// </summary>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            var policyRows = data.GetAccountLockoutPolicyRows();

            try
            {
                string lockoutThresh = "Account lockout threshold";
                //Set threshold to disabled where appropriate
                if (policyRows.ContainsKey(lockoutThresh))
                {
                    var threshRows = policyRows[lockoutThresh];
                    foreach (PolicySettingRow threshRow in threshRows)
                    {
                        if (threshRow.setting.StartsWith("0 "))//Something like 0 invalid attempts
                            threshRow.setting = "Disabled";
                    }
                }
            }
            catch
            {
            }

            AddPolicyTable(doc, policyRows, data.ComputerList.Count);
        }

        public static void AuditPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            var policyRows = data.GetAuditPolicyRows();
            AddPolicyTable(doc, policyRows, data.ComputerList.Count);
        }

        public static void UserRightsAssignmentTable(WordDocument doc, SecurityAssessment data)
        {
            var policyRows = data.GetUserRightsAssignmentRows();
            AddPolicyTable(doc, policyRows, data.ComputerList.Count);
        }

        public static void SecurityOptionsTable(WordDocument doc, SecurityAssessment data)
        {
            var policyRows = data.GetSecurityOptionsRows();
            AddPolicyTable(doc, policyRows, data.ComputerList.Count);
        }

        /// <summary>
        /// Adds the consistency chart first, then the 1.1 Sampled Systems heading and a table with
        /// the IP addresses, name and operating system of each computer.
        /// </summary>
        public static void AddSummarySection(WordDocument doc, SecurityAssessment data)
        {
            //Policy Consistency Graph
            GetPolicyConsistencyGraph(doc, data);

            OfficeWordAPIUtil.AddSafeBookmark("Sampled Systems", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1.1 - " + IL8NHelper._getstring(category, "S32", "Sampled Systems"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table tempTable = OfficeWordAPIUtil.BasicTable();
            // The column sizes 33, 33 and 34 are used both for the header row and for each data
            // cell.
            int[] colSizes = { 33, 33, 34 };
            Paragraph[] tempParagraphs = new Paragraph[3];
            tempParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "IP Addresses"), HorizontalAlignmentType.Left, true, false, false);
            tempParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Computer Name"), HorizontalAlignmentType.Left, true, false, false);
            tempParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Operating System"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(tempParagraphs, colSizes, "", tempTable);


            ComputerSecurityAssessmentComparerByIp computerComparerByIp = new ComputerSecurityAssessmentComparerByIp();
            // Sorts data.ComputerList in place by IP, so later users of the list see this order;
            // the counts used by the policy tables are not affected.
            data.ComputerList.Sort(computerComparerByIp);
            foreach (ComputerSecurityAssessment row in data.ComputerList)
            {
                Cell cell1 = OfficeWordAPIUtil.CreateCell(row.ipAddresses, HorizontalAlignmentType.Left, false, false, false, colSizes[0], "");
                Cell cell2 = OfficeWordAPIUtil.CreateCell(row.computerName, HorizontalAlignmentType.Left, false, false, false, colSizes[1], "");
                Cell cell5 = OfficeWordAPIUtil.CreateCell(row.os, HorizontalAlignmentType.Left, false, false, false, colSizes[2], "");
                Row tempRow = new Row();
                tempRow.Add(cell1);
                tempRow.Add(cell2);
                tempRow.Add(cell5);
                OfficeWordAPIUtil.AddRowToTable(tempTable, tempRow, 1);
            }
            OfficeWordAPIUtil.ApplyTableStyle(tempTable, 1, true);
            OfficeWordAPIUtil.TableTextSize(tempTable);
            doc.Body.Add(tempTable);
        }

        /// <summary>
        /// Charts policy consistency as percentage bars. _reportStyle must already be set, which
        /// GenerateDocument does. The chart form follows GetChartQuality, and a quality outside the
        /// three handled values adds no chart but still adds the trailing empty paragraph.
        /// </summary>
        private static void GetPolicyConsistencyGraph(WordDocument doc, SecurityAssessment data)
        {
            //Data for Graphing
            Dictionary<string, int> polConk = data.GetPolicyConsistency();

            // The integer values are copied into a SortedDictionary of doubles, so the bars appear
            // in key order; a duplicate key cannot occur because the source is already a
            // dictionary.
            SortedDictionary<string, double> polConkGraph = new SortedDictionary<string, double>();
            foreach (KeyValuePair<string, int> entry in polConk)
            {
                polConkGraph.Add(entry.Key, entry.Value);
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Legacy charts are placed at the bitmap's own size.
                Bitmap bmp = ChartsAndGraphs.BarChartPercent(polConkGraph, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                bmp.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bmp = ChartsAndGraphs.BarChartPercentBigger(polConkGraph, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The larger charts are placed at width 640 and a third of the bitmap height, so a
                // bitmap 900 high is placed at 300. Each bitmap is disposed once its paragraph has
                // been built.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
                bmp.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as the standard branch except that the boolean passed to
                // BarChartPercentBigger is true.
                Bitmap bmp = ChartsAndGraphs.BarChartPercentBigger(polConkGraph, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
                bmp.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        public static XNamespace ns = XNamespace.Get("http://schemas.openxmlformats.org/wordprocessingml/2006/main");

        public static Dictionary<string, string> protocolCommonNames = new Dictionary<string, string>();
        public static Dictionary<string, string> urlCommonNames = new Dictionary<string, string>();
        public static Dictionary<string, string> urlCatagories = new Dictionary<string, string>();
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static String[] printerExcludes = { "xps", "document image", "snagit", "fax" };

        public static string _defaultFontName = "Calibri";
        public static int defaultTableRowFontSize = 20;
        /// <summary>
        /// Style of the report being built; null until GenerateDocument assigns it.
        /// </summary>
        public static IReportStyle _reportStyle = null;

        //Colors
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        /// <summary>
        /// Parses val as a tick count, negates it and returns the whole days with a localized
        /// suffix. For example, "-25920000000000" negates to 30 days of ticks and gives "30 days",
        /// and partial days are dropped by TimeSpan.Days. A null or non-numeric value makes
        /// long.Parse throw, and so does negating long.MinValue; in both cases the catch returns
        /// defaultVal.
        /// </summary>
        private static string GetTimeSpanStringFromString(string val, string defaultVal)
        {
            try
            {
                long time = long.Parse(val);
                TimeSpan span = new TimeSpan(time);
                span = -span;
                return span.Days.ToString() + " " + IL8NHelper._getstring(category, "S39", "days");
            }
            catch
            { }
            return defaultVal;

        }

        /// <summary>
        /// Looks up one password settings row by id in the assessment database and renders a
        /// two-column Policy and Setting table. Each row fills the same fixed keys in tempEntries,
        /// so a query returning two rows makes Dictionary.Add throw ArgumentException on the
        /// repeated key. When no row is found, the table has only its header.
        /// </summary>
        public static void AddPsoTableSection(WordDocument doc, AssessmentData ad, int psoId)
        {
            System.Data.DataTable pwSetting = new System.Data.DataTable();

            ad.db.GetDataTable("select * from passwordSettings where id = " + psoId.ToString(), ref pwSetting);
            Dictionary<string, string> tempEntries = new Dictionary<string, string>();

            foreach (System.Data.DataRow row in pwSetting.Rows)
            {
                tempEntries.Add(IL8NHelper._getstring(category, "S40", "Applies to"), SQLiteDatabase.GetStringFromDataRow(row, "appliesto"));
                var val = SQLiteDatabase.GetStringFromDataRow(row, "maximumpasswordage");
                // Both password ages go through GetTimeSpanStringFromString. A result starting
                // with 0, such as "0 days", is shown as (none), and so is an unparsable value
                // through the default argument.
                val = GetTimeSpanStringFromString(val, IL8NHelper._getstring(category, "S41", "(none)"));
                if (val.StartsWith("0"))
                    val = IL8NHelper._getstring(category, "S41", "(none)");
                tempEntries.Add(IL8NHelper._getstring(category, "S42", "Maximum password age"), val);

                val = SQLiteDatabase.GetStringFromDataRow(row, "minimumpasswordage");
                val = GetTimeSpanStringFromString(val, IL8NHelper._getstring(category, "S41", "(none)"));
                if (val.StartsWith("0"))
                    val = IL8NHelper._getstring(category, "S41", "(none)");
                tempEntries.Add(IL8NHelper._getstring(category, "S43", "Minimum password age"), val);

                // Length, complexity and lockout threshold are shown as stored, without the
                // Disabled rewrite that AccountLockoutPolicyTable applies to local lockout
                // settings.
                tempEntries.Add(IL8NHelper._getstring(category, "S44", "Minimum password length"), SQLiteDatabase.GetStringFromDataRow(row, "minimumpasswordlength"));
                tempEntries.Add(IL8NHelper._getstring(category, "S45", "Password must meet complexity requirements"), SQLiteDatabase.GetStringFromDataRow(row, "passwordcomplexityenabled"));
                tempEntries.Add(IL8NHelper._getstring(category, "S46", "Account lockout threshold"), SQLiteDatabase.GetStringFromDataRow(row, "lockoutthreshold"));
            }

            Table tempTable = OfficeWordAPIUtil.BasicTable();
            // Fixed layout with column sizes 40 and 60, narrower than the three-column policy
            // tables.
            tempTable.Layout = TableLayout.Fixed;
            //Add Header Row
            int[] colSizes = { 40, 60 };
            Paragraph[] tempParagraphs = new Paragraph[2];
            tempParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Policy"), HorizontalAlignmentType.Left, true, false, false);
            tempParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Setting"), HorizontalAlignmentType.Left, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(tempParagraphs, colSizes, "", tempTable);

            System.Collections.IDictionaryEnumerator tempEnumerator = tempEntries.GetEnumerator();
            while (tempEnumerator.MoveNext())
            {
                Row addRow = new Row();
                Cell[] cells = new Cell[2];
                for (int c = 0; c < cells.Length; c++)
                    cells[c] = new Cell();
                // Null keys or values become empty text. Each row's cells start their own vertical
                // merge and no row continues one, so every row stands alone.
                cells[0].Add(OfficeWordAPIUtil.CreateParagraph(tempEnumerator.Key?.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false));
                cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                cells[1].Add(OfficeWordAPIUtil.CreateParagraph(tempEnumerator.Value?.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false));
                cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                addRow.Add(cells[0]);
                addRow.Add(cells[1]);
                OfficeWordAPIUtil.AddRowToTable(tempTable, addRow);
            }

            OfficeWordAPIUtil.TableTextSize(tempTable);
            doc.Body.Add(tempTable);
        }
    }
}
