/*
 * Builds a landscape Word report of security policy settings from a SecurityAssessment and writes
 * it to a stream or a byte array. GenerateDocument sets the thread culture and the shared static
 * _reportStyle. It then writes a cover, a table of contents and a summary with a consistency chart
 * and a sampled-systems table. One numbered chapter per domain follows, covering default domain,
 * domain controller and password settings object policies, and a final chapter covers local
 * security settings. TableofContents walks the same domain data with the same counters and
 * bookmark names as GenerateDocument, so the two must change together. The per-category table
 * helpers pass grouped PolicySettingRow dictionaries to AddPolicyTable, which lists each policy's
 * distinct settings and the computers reporting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment;
using System.Xml.Linq;
using NetworkAssessment.SQLite.Data;
using System.Xml.XPath;
using Independentsoft.Office.Word.Fonts;
using System.Drawing;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using Ionic.Zip;


namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecurityPolicyReport2
    {
        /// <summary>
        /// Section key passed as the first argument to every IL8NHelper._getstring call in this
        /// class; each call pairs it with a string id such as S5 and an English default text.
        /// </summary>
        static string category = "SecurityPolicyAssessment";
        public static Dictionary<String, String> protocolCommonNames = new Dictionary<string, string>();
        public static Dictionary<String, String> urlCommonNames = new Dictionary<string, string>();
        public static Dictionary<string, String> urlCatagories = new Dictionary<String, string>();
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax" };
        public static string _defaultFontName = "Calibri";
        public static int defaultTableRowFontSize = 20;
        /// <summary>
        /// Style of the report being built. It is static so GetPolicyConsistencyGraph can read it,
        /// which means GenerateDocument must assign it before AddSummarySection runs. Each call
        /// replaces the value left by the previous one.
        /// </summary>
        public static IReportStyle _reportStyle = null;
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        /// <summary>
        /// Report variants accepted by GenerateDocument's reportType. They only change the header
        /// subtitle and the ReportName list. Any value other than 1, 2 or 3, including 0, produces
        /// the default Security Assessment variant.
        /// </summary>
        public const int SAMSecurityPolicyReportInt = 0;
        public const int CLSecurityPolicyReportInt = 1;
        public const int NISTSecurityPolicyReportInt = 2;
        public const int CMGRCSecurityPolicyReportInt = 3;

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument catches and
        /// prints its own exceptions, so a failure before the save step returns an empty array
        /// instead of throwing.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, int reportType = SAMSecurityPolicyReportInt)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            SecurityPolicyReport2.GenerateDocument(theme, reportStyle, stream, data, reportType);
            return stream.ToArray();
        }
        /// <summary>
        /// Produces the whole report in a fixed order: culture and style setup, page section,
        /// header and cover for the chosen reportType, table of contents, summary as chapter 1, one
        /// chapter per domain from 2 upward, then local security settings under the next number. An
        /// exception is written to the console and leaves outStream without a saved document. The
        /// thread culture is restored afterwards in both cases.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, SecurityAssessment data, int reportType = SAMSecurityPolicyReportInt)
        {
            // Captured so the caller's culture can be restored at the end. The report culture set
            // below also governs culture-sensitive string ordering, such as the SortedDictionary
            // keys in GetPolicyConsistencyGraph, while the document is built.
            System.Globalization.CultureInfo oldUseCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // A null or empty data.Culture falls back to en-US. A non-empty name that
                // CultureInfo does not accept makes the constructor throw, which ends generation
                // through the catch below.
                if (String.IsNullOrEmpty(data.Culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
                }
                // Null is replaced by an empty string, so these two properties are never null once
                // the cover table is built; an already empty value is left as it is.
                if (String.IsNullOrEmpty(_reportStyle.PreparedBy))
                {
                    _reportStyle.PreparedBy = "";
                }
                if (String.IsNullOrEmpty(_reportStyle.PreparedFor))
                {
                    _reportStyle.PreparedFor = "";
                }
                // Landscape is forced for every variant and matches the landscape page size given
                // to the document section below.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151; // padding for Security Assessment - Domain options/status/replication headers

                OfficeWordAPIUtil officeWord = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument w = new WordDocument();

                // A single section carries the shared margins and the style's landscape page size
                // for the whole document.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section docSectionZooms = new Independentsoft.Office.Word.Sections.Section();
                docSectionZooms.PageMargins = margins;
                docSectionZooms.PageSize = _reportStyle.GetLandscapePageSize();
                w.Body.Section = docSectionZooms;
                w.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The variant changes only the header subtitle and the two-entry ReportName list
                // (variant title first, then the S2 title). All later content is identical for
                // every reportType.
                if (reportType == CLSecurityPolicyReportInt)
                {
                    // Cyber Risk Assessment
                    _reportStyle.SetHeadersAndFootersReportModernization(w, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S48", "CYBER RISK ASSESSMENT"), reportStyle, theme, "");
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S47", "Cyber Risk Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else if (reportType == NISTSecurityPolicyReportInt)
                {
                    // NIST CSF Assessment
                    _reportStyle.SetHeadersAndFootersReportModernization(w, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S50", "NIST CSF ASSESSMENT"), reportStyle, theme, "");
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S49", "NIST CSF Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else if (reportType == CMGRCSecurityPolicyReportInt)
                {
                    // Technical Review
                    _reportStyle.SetHeadersAndFootersReportModernization(w, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S52", "TECHNICAL REVIEW"), reportStyle, theme, "");
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S51", "Technical Review"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                else
                {
                    // Security Assessment
                    _reportStyle.SetHeadersAndFootersReportModernization(w, IL8NHelper._getstring(category, "S2", "Security Policy Assessment"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), reportStyle, theme, "");
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Security Policy Assessment") };
                }
                // The cover table is followed by a page break, so the table of contents starts on
                // its own page.
                _reportStyle.AddCoverTable(w);

                OfficeWordAPIUtil.AddPageBreakNew(w);

                // Written before any chapter exists. It recomputes chapter numbers and bookmark
                // names from the same data instead of reading the headings produced below.
                SecurityPolicyReport2.TableofContents(w, data);

                // TableofContents calls GetDomainsWithPolicies again, so both calls must enumerate
                // the domains in the same order for chapter numbers and links to agree.
                Dictionary<string, ComputerSecurityAssessment> d = data.GetDomainsWithPolicies();
                int domanCounter = 2;
                int policySectionCounter = 1;
                int policyCounter = 1;
                IDictionaryEnumerator iter = (IDictionaryEnumerator)d.GetEnumerator();



                OfficeWordAPIUtil.AddPageBreakNew(w);
                // Summary
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S5", "Summary"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, "1 - " + IL8NHelper._getstring(category, "S5", "Summary"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                AddSummarySection(w, data);

                OfficeWordAPIUtil.AddPageBreakNew(w);
                // Domain chapters start at 2 because the summary is 1. Example: domains A and B
                // become chapters 2 and 3, and local security settings become chapter 4.
                domanCounter = 2;
                iter = (IDictionaryEnumerator)d.GetEnumerator();
                while (iter.MoveNext())
                {
                    String domimName = (String)iter.Key;
                    ComputerSecurityAssessment domainValues = (ComputerSecurityAssessment)iter.Value;
                    // Bookmark names are a prefix, an optional counter and the domain name. For
                    // example, DDP3corp is the third written default domain policy section of
                    // domain corp. TableofContents builds the same strings, so any change must be
                    // made in both places.
                    OfficeWordAPIUtil.AddSafeBookmark(domimName, w, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + " - " + IL8NHelper._getstring(category, "S6", "Domain Policies") + ": " + domimName, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                    // Block numbers restart for each domain and advance only for blocks that are
                    // written. Example: a domain with no default domain policy sections but with
                    // DC policy sections numbers the DC block 2.1, not 2.2.
                    policySectionCounter = 1;
                    // The block heading depends only on the list being non-empty. A list whose
                    // sections all lack tables still gets a heading and uses up a number.
                    if (domainValues.defaultDomainPolicySections.Count > 0)
                    {
                        OfficeWordAPIUtil.AddSafeBookmark("DDP" + domimName, w, null, null);
                        OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Default Domain Policy") + ": " + domimName, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDomainPolicySections)
                        {
                            // Sections without tables get no heading and do not advance
                            // policyCounter, which keeps the numbers consecutive; TableofContents
                            // applies the same skip.
                            if (ts.tableList.Count < 1) continue;
                            OfficeWordAPIUtil.AddSafeBookmark("DDP" + policyCounter.ToString() + domimName, w, null, null);
                            OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - " + ts.sectionName, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                            // Going to roll in the fix to Account Policies -> Account Lockout Policy
                            // here to preserve it through Passed/Failed highlighting and footnotes
                            HandleAccountPoliciesAccountLockoutPolicySpecialCases(ts);

                            // The lockout rewrite just before this call changes the section's rows
                            // in place, so zero lockout values render as "Disabled". It runs only
                            // for default domain policy sections, not for the DC sections below.
                            AddReportTableSection(w, ts);
                            OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    if (domainValues.defaultDcPolicySections.Count > 0)
                    {
                        // Each later block in a domain starts on a new page, while the first block
                        // follows the domain heading directly.
                        OfficeWordAPIUtil.AddPageBreakNew(w);

                        OfficeWordAPIUtil.AddSafeBookmark("DDCP" + domimName, w, null, null);
                        OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - " + IL8NHelper._getstring(category, "S8", "Default Domain Controllers Policy") + ": " + domimName, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDcPolicySections)
                        {
                            if (ts.tableList.Count < 1) continue;
                            OfficeWordAPIUtil.AddSafeBookmark("DDCP" + policyCounter.ToString() + domimName, w, null, null);
                            OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - " + ts.sectionName, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                            AddReportTableSection(w, ts);
                            OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    // Password settings objects are looked up by domain name in a separate map.
                    // Each entry's integer key is the id passed to AddPsoTableSection, and its
                    // string value becomes the heading text.
                    if (data.passwordSettingsObjects != null && data.passwordSettingsObjects.ContainsKey(domimName))
                    {
                        OfficeWordAPIUtil.AddPageBreakNew(w);

                        OfficeWordAPIUtil.AddSafeBookmark("PSO" + domimName, w, null, null);
                        OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - " + IL8NHelper._getstring(category, "S37", "PSO / Password Setting Objects") + ": " + domimName, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                        policyCounter = 1;
                        // Each object's heading is numbered like the other sections, for example
                        // 2.3.1, and is followed directly by its two-column settings table.
                        foreach (KeyValuePair<int, string> pair in data.passwordSettingsObjects[domimName])
                        {
                            OfficeWordAPIUtil.AddSafeBookmark("PSO" + policyCounter.ToString() + domimName, w, null, null);
                            OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - " + pair.Value, "Heading 1");
                            AddPsoTableSection(w, data.ad, pair.Key);
                            OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }

                    // After the loop, domanCounter is one past the last domain chapter, and that
                    // value numbers the local settings chapter.
                    domanCounter++;
                }
                // These bookmark names come from the S17 to S24 strings. TableofContents links to
                // literal names equal to their default texts, so the two must stay equal for the
                // links to land.
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S17", "LocalSecuritySettings"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + " - " + IL8NHelper._getstring(category, "S9", "Local Security Settings (Sampled Systems)"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S18", "AccountPolicies"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".1 - " + IL8NHelper._getstring(category, "S10", "Account Policies"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S19", "PasswordPolicy"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".1.1 - " + IL8NHelper._getstring(category, "S11", "Password Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                // The local settings tables cover all sampled computers rather than one domain.
                // Each helper gets grouped rows from data and passes them to AddPolicyTable with
                // data.ComputerList.Count.
                SecurityPolicyReport2.AddPasswordPolicyTable(w, data);
                OfficeWordAPIUtil.AddEmptyParagraph(w, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S20", "AccountLockoutPolicy"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".1.2 - " + IL8NHelper._getstring(category, "S12", "Account Lockout Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                SecurityPolicyReport2.AccountLockoutPolicyTable(w, data);
                OfficeWordAPIUtil.AddEmptyParagraph(w, 2);

                // Local Policies starts on a new page, after the two Account Policies tables.
                OfficeWordAPIUtil.AddPageBreakNew(w);
                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S21", "LocalPolicies"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".2 - " + IL8NHelper._getstring(category, "S13", "Local Policies"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S22", "AuditPolicy"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".2.1 - " + IL8NHelper._getstring(category, "S14", "Audit Policy"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                SecurityPolicyReport2.AuditPolicyTable(w, data);
                OfficeWordAPIUtil.AddEmptyParagraph(w, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S23", "UserRightsAssignment"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".2.2 - " + IL8NHelper._getstring(category, "S15", "User Rights Assignment"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                SecurityPolicyReport2.UserRightsAssignmentTable(w, data);
                OfficeWordAPIUtil.AddEmptyParagraph(w, 2);

                OfficeWordAPIUtil.AddSafeBookmark(IL8NHelper._getstring(category, "S24", "SecurityOptions"), w, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(w, domanCounter.ToString() + ".2.3 - " + IL8NHelper._getstring(category, "S16", "Security Options"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(w, 1);
                SecurityPolicyReport2.SecurityOptionsTable(w, data);

                // Runs after the last content is added and before saving; at this point the final
                // body element is the table written by SecurityOptionsTable.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(w);

                // Nothing is written to outStream before this call, so an exception at any earlier
                // step leaves the stream untouched.
                w.Save(outStream);

            }
            catch (Exception e)
            {
                // The exception is printed rather than rethrown, and execution continues to the
                // culture restore below.
                Console.WriteLine(e.ToString());
            }

            // Placed after the try/catch, so it runs both after success and after a caught
            // exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldUseCulture;

        }

        /// <summary>
        /// Row titles, compared exactly with a row's first cell, whose zero values
        /// HandleAccountPoliciesAccountLockoutPolicySpecialCases shows as "Disabled".
        /// </summary>
        private static string[] ACCOUNT_POLICIES_ACCOUNT_LOCKOUT_POLICY_TITLES = new string[] { "Account lockout duration", "Account lockout threshold", "Reset account lockout counter after" };

        /// <summary>
        /// Rewrites the second cell to "Disabled" for lockout rows whose value starts with "0 ",
        /// and only in the section named exactly "Account Policies/Account Lockout Policy".
        /// Example: ["Account lockout duration", "0 minutes"] becomes ["Account lockout duration",
        /// "Disabled"], while "10 minutes" or a bare "0" is left alone. The row lists are changed
        /// in place, so the change remains in the data. A row with fewer than two cells throws, and
        /// the empty catch then ends the rewrite for all remaining rows.
        /// </summary>
        public static void HandleAccountPoliciesAccountLockoutPolicySpecialCases(SecurityReportTableSection ts) {
            try {
                if (ts.sectionName == "Account Policies/Account Lockout Policy") {
                    foreach (SecurityReportTable table in ts.tableList) {
                        List<List<string>> rows = table.tableRows;
                        foreach (List<string> row in rows) {
                            if (ACCOUNT_POLICIES_ACCOUNT_LOCKOUT_POLICY_TITLES.Contains(row[0]) && row[1].StartsWith("0 ")) {
                                row[1] = "Disabled";
                            }
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Writes table-of-contents links to bookmarks that GenerateDocument creates later.
        /// Numbering and skip rules mirror the body: summary 1 with 1.1 Sampled Systems, domains
        /// from 2, blocks numbered only when present, sections without tables skipped, and local
        /// settings after the last domain. The modern path makes one call per top-level entry, with
        /// its children given as (bookmark, label) pairs. The legacy path makes one call per entry,
        /// with an indent argument that is omitted, 1 or 2.
        /// </summary>
        public static void TableofContents(WordDocument doc, SecurityAssessment data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Modern labels embed the number as "2.1 Title" with no dash. The legacy path instead
            // passes "2.1 - " as a separate prefix argument.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToSafeBookmarkReportModernization("Summary", IL8NHelper._getstring(category, "S5", "Summary"), 1, doc, new List<KeyValuePair<string, string>>() {
                new KeyValuePair<string, string>("Sampled Systems", "1.1 " + IL8NHelper._getstring(category, "S38", "Sampled Systems"))
                }, null);

                // Fetched again rather than passed in, so its enumeration order must match the one
                // in GenerateDocument.
                Dictionary<string, ComputerSecurityAssessment> d = data.GetDomainsWithPolicies();
                int domanCounter = 2;
                int policySectionCounter = 1;
                int policyCounter = 1;
                IDictionaryEnumerator iter = (IDictionaryEnumerator)d.GetEnumerator();
                while (iter.MoveNext())
                {
                    String domimName = (String)iter.Key;
                    ComputerSecurityAssessment domainValues = (ComputerSecurityAssessment)iter.Value;

                    policySectionCounter = 1;

                    // Child links of this domain, collected in the same order in which the body
                    // writes the headings.
                    List<KeyValuePair<string, string>> subLinks = new List<KeyValuePair<string, string>>();
                    if (domainValues.defaultDomainPolicySections.Count > 0)
                    {
                        subLinks.Add(new KeyValuePair<string, string>("DDP" + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " " + IL8NHelper._getstring(category, "S7", "Default Domain Policy") + ": " + domimName));

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDomainPolicySections)
                        {
                            // Same skip as the body: a section without tables gets no link and
                            // does not advance policyCounter.
                            if (ts.tableList.Count < 1) continue;
                            subLinks.Add(new KeyValuePair<string, string>("DDP" + policyCounter.ToString() + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " " + ts.sectionName));
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    if (domainValues.defaultDcPolicySections.Count > 0)
                    {
                        subLinks.Add(new KeyValuePair<string, string>("DDCP" + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " " + IL8NHelper._getstring(category, "S8", "Default Domain Controllers Policy") + ": " + domimName));

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDcPolicySections)
                        {
                            if (ts.tableList.Count < 1) continue;
                            subLinks.Add(new KeyValuePair<string, string>("DDCP" + policyCounter.ToString() + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " " + ts.sectionName));
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    if (data.passwordSettingsObjects != null && data.passwordSettingsObjects.ContainsKey(domimName))
                    {
                        subLinks.Add(new KeyValuePair<string, string>("PSO" + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " " + IL8NHelper._getstring(category, "S37", "PSO / Password Setting Objects") + ": " + domimName));

                        policyCounter = 1;
                        foreach (KeyValuePair<int, string> pair in data.passwordSettingsObjects[domimName])
                        {
                            subLinks.Add(new KeyValuePair<string, string>("PSO" + policyCounter.ToString() + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " " + pair.Value));
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }

                    // The domain entry is added only after its children are gathered. It uses the
                    // domain name itself as the bookmark and domanCounter as its number.
                    ReportModernUtil.AddHyperlinkToSafeBookmarkReportModernization(domimName, IL8NHelper._getstring(category, "S6", "Domain Policies") + ": " + domimName, domanCounter, doc, subLinks, null);

                    domanCounter++;
                }

                List<KeyValuePair<string, string>> policySections = new List<KeyValuePair<string, string>>();
                policySections.Add(new KeyValuePair<string, string>("AccountPolicies", domanCounter.ToString() + ".1 " + IL8NHelper._getstring(category, "S10", "Account Policies")));
                policySections.Add(new KeyValuePair<string, string>("PasswordPolicy", domanCounter.ToString() + ".1.1 " + IL8NHelper._getstring(category, "S11", "Password Policy")));
                policySections.Add(new KeyValuePair<string, string>("AccountLockoutPolicy", domanCounter.ToString() + ".1.2 " + IL8NHelper._getstring(category, "S12", "Account Lockout Policy")));
                policySections.Add(new KeyValuePair<string, string>("LocalPolicies", domanCounter.ToString() + ".2 " + IL8NHelper._getstring(category, "S13", "Local Policies")));
                policySections.Add(new KeyValuePair<string, string>("AuditPolicy", domanCounter.ToString() + ".2.1 " + IL8NHelper._getstring(category, "S14", "Audit Policy")));
                policySections.Add(new KeyValuePair<string, string>("UserRightsAssignment", domanCounter.ToString() + ".2.2 " + IL8NHelper._getstring(category, "S15", "User Rights Assignment")));
                policySections.Add(new KeyValuePair<string, string>("SecurityOptions", domanCounter.ToString() + ".2.3 " + IL8NHelper._getstring(category, "S16", "Security Options")));
                // Local settings are linked last, with domanCounter now one past the last domain.
                // The fixed keys above must equal the bookmark names that GenerateDocument derives
                // from S17 to S24.
                ReportModernUtil.AddHyperlinkToSafeBookmarkReportModernization("LocalSecuritySettings", IL8NHelper._getstring(category, "S9", "Local Security Settings (Sampled Systems)"), domanCounter, doc, policySections, null);
            } else
            {
                // In the legacy path, top-level links pass no indent argument, second-level links
                // pass 1 and third-level links pass 2.
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("Summary", IL8NHelper._getstring(category, "S5", "Summary"), "1 - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("Sampled Systems", IL8NHelper._getstring(category, "S38", "Sampled Systems"), "1.1 - ", doc, 1);

                Dictionary<string, ComputerSecurityAssessment> d = data.GetDomainsWithPolicies();
                int domanCounter = 2;
                int policySectionCounter = 1;
                int policyCounter = 1;
                IDictionaryEnumerator iter = (IDictionaryEnumerator)d.GetEnumerator();
                while (iter.MoveNext())
                {
                    String domimName = (String)iter.Key;
                    ComputerSecurityAssessment domainValues = (ComputerSecurityAssessment)iter.Value;

                    OfficeWordAPIUtil.AddHyperlinkToSafeBookmark(domimName, IL8NHelper._getstring(category, "S6", "Domain Policies") + ": " + domimName, domanCounter.ToString() + " - ", doc);

                    policySectionCounter = 1;
                    if (domainValues.defaultDomainPolicySections.Count > 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDP" + domimName, IL8NHelper._getstring(category, "S7", "Default Domain Policy") + ": " + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - ", doc, 1);

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDomainPolicySections)
                        {
                            if (ts.tableList.Count < 1) continue;
                            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDP" + policyCounter.ToString() + domimName, ts.sectionName, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - ", doc, 2);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    if (domainValues.defaultDcPolicySections.Count > 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDCP" + domimName, IL8NHelper._getstring(category, "S8", "Default Domain Controllers Policy") + ": " + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - ", doc, 1);

                        policyCounter = 1;
                        foreach (SecurityReportTableSection ts in domainValues.defaultDcPolicySections)
                        {
                            if (ts.tableList.Count < 1) continue;
                            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("DDCP" + policyCounter.ToString() + domimName, ts.sectionName, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - ", doc, 2);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }
                    if (data.passwordSettingsObjects != null && data.passwordSettingsObjects.ContainsKey(domimName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PSO" + domimName, IL8NHelper._getstring(category, "S37", "PSO / Password Setting Objects") + ": " + domimName, domanCounter.ToString() + "." + policySectionCounter.ToString() + " - ", doc, 1);

                        policyCounter = 1;
                        foreach (KeyValuePair<int, string> pair in data.passwordSettingsObjects[domimName])
                        {
                            OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PSO" + policyCounter.ToString() + domimName, pair.Value, domanCounter.ToString() + "." + policySectionCounter.ToString() + "." + policyCounter.ToString() + " - ", doc, 2);
                            policyCounter++;
                        }
                        policySectionCounter++;
                    }

                    domanCounter++;
                }
                // domanCounter is now one past the last domain, which matches the local settings
                // chapter number in the body.
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("LocalSecuritySettings", IL8NHelper._getstring(category, "S9", "Local Security Settings (Sampled Systems)"), domanCounter.ToString() + " - ", doc);

                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AccountPolicies", IL8NHelper._getstring(category, "S10", "Account Policies"), domanCounter.ToString() + ".1 - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("PasswordPolicy", IL8NHelper._getstring(category, "S11", "Password Policy"), domanCounter.ToString() + ".1.1 - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AccountLockoutPolicy", IL8NHelper._getstring(category, "S12", "Account Lockout Policy"), domanCounter.ToString() + ".1.2 - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("LocalPolicies", IL8NHelper._getstring(category, "S13", "Local Policies"), domanCounter.ToString() + ".2 - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("AuditPolicy", IL8NHelper._getstring(category, "S14", "Audit Policy"), domanCounter.ToString() + ".2.1 - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("UserRightsAssignment", IL8NHelper._getstring(category, "S15", "User Rights Assignment"), domanCounter.ToString() + ".2.2 - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToSafeBookmark("SecurityOptions", IL8NHelper._getstring(category, "S16", "Security Options"), domanCounter.ToString() + ".2.3 - ", doc, 2);
            }
        }

        /// <summary>
        /// Writes every table of the section in list order. An empty tableList writes nothing,
        /// although GenerateDocument already skips such sections before calling.
        /// </summary>
        public static void AddReportTableSection(WordDocument doc, SecurityReportTableSection ts)
        {
            foreach (SecurityReportTable srt in ts.tableList)
            {
                AddReportTable(doc, srt);
            }
        }

        /// <summary>
        /// Renders one SecurityReportTable as an optional title paragraph, a blank paragraph and a
        /// table. The headings, if any, become a header row. Each data row becomes a row of
        /// left-aligned cells, added with row index 1, and the finished table is appended to the
        /// body.
        /// </summary>
        public static void AddReportTable(WordDocument doc, SecurityReportTable srt)
        {
            // Only an empty name suppresses the title paragraph.
            if (srt.tableName != "")
            {
                OfficeWordAPIUtil.AddParagraph(doc, srt.tableName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // When there are no headings, the table holds data rows only.
            if (srt.tableHeadings.Count > 0)
            {
                Independentsoft.Office.Word.Tables.Row headings = new Independentsoft.Office.Word.Tables.Row();
                foreach (String s in srt.tableHeadings)
                {
                    // Every header cell gets 25 percent width, whatever the number of headings;
                    // four headings fill the row exactly.
                    Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell() { Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 25) };
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(s, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false));
                    headings.Add(cell);
                }
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, headings, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);
            }

            foreach (List<String> datRow in srt.tableRows)
            {
                Independentsoft.Office.Word.Tables.Row dataRow = new Independentsoft.Office.Word.Tables.Row();
                foreach (String s in datRow)
                {
                    Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(s, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    dataRow.Add(cell);
                }
                // A one-cell row gets a blank second cell so that it spans at least two columns.
                // Rows of any other length are written as they are.
                if (datRow.Count == 1)
                {
                    Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(" ", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    dataRow.Add(cell);
                }

                ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, appendAfterLastTableIfAvailable:false);
            }

            // Text size is applied once all rows exist, just before the table is appended.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Overload with no explained policies and no highlighting.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled)
        {
            return AddPolicyTable(doc, policies, totalComputersSampled, new List<string>());
        }

        /// <summary>
        /// Overload without highlighting.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, List<string> explainedPolicies)
        {
            return AddPolicyTable(doc, policies, totalComputersSampled, explainedPolicies, false);
        }

        /// <summary>
        /// Builds a three-column Policy/Setting/Computers table from policies. Each key is a policy
        /// name, and each list entry is one distinct setting with the computers reporting it. Each
        /// setting becomes one row. totalComputersSampled decides whether the computers column
        /// shows names or the localized "All Sampled". Policies named in explainedPolicies get a
        /// superscript "*" after their setting text, and highlightSetting colours the setting
        /// column red. The table is appended to doc and also returned.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPolicyTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, List<PolicySettingRow>> policies, int totalComputersSampled, List<string> explainedPolicies, bool highlightSetting)
        {
            /*
            * +------------+------------+------------+
            * |  Policy    |  Setting   | Computers  |
            * +------------|------------+------------+
            * | gpo1       | setting    | 100s       |
            * |            | setting    |            |
            * | gpo2       | setting    | all        |
            * +------------+------------+------------+
            */
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Fixed layout, with 30/40/30 percent widths given to the header row; the widths sum
            // to 100.
            table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;
            int[] tableWidths = new int[] { 30, 40, 30 };

            Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[3];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Policy"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Setting"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Computers"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            Independentsoft.Office.Word.Tables.Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, tableWidths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // row starts at 1 and is raised once per policy, not once per setting row, before
            // being passed as the starting index. Example: every row of the second policy is added
            // with 3.
            int row = 1;
            IDictionaryEnumerator iter = (IDictionaryEnumerator)policies.GetEnumerator();
            while (iter.MoveNext())
            {
                String policyName = (String)iter.Key;
                List<PolicySettingRow> settings = (List<PolicySettingRow>)iter.Value;
                ++row;
                
                for (int i = 0; i < settings.Count; i++)
                {
                    PolicySettingRow settingRow = settings[i];
                    Independentsoft.Office.Word.Tables.Row newRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[3];
                    for (int j = 0; j < cells.Length; j++) cells[j] = new Independentsoft.Office.Word.Tables.Cell();
                    for (int j = 0; j < cells.Length; j++) newRow.Add(cells[j]);

                    // Manage vertical merge cells
                    if (i == 0)
                    {
                        // The first setting row of a policy holds the name and opens a vertical
                        // merge of type First. Later rows of the same policy hold a blank
                        // paragraph marked with merge type None.
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(policyName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.First);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(" ", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                    }
                    // The setting and computers cells are marked First on every row, unlike the
                    // policy cell.
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(settingRow.setting, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.First);

                    // Example: with 5 computers sampled, a setting found on all 5 shows "All
                    // Sampled", while one found on PC1 and PC3 shows "PC1, PC3". Only the counts
                    // are compared, so an empty list with totalComputersSampled 0 also shows "All
                    // Sampled".
                    String computersList = IL8NHelper._getstring(category, "S31", "All Sampled");
                    if (totalComputersSampled != settingRow.computerList.Count) computersList = String.Join(", ", settingRow.computerList.ToArray());

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(computersList, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.First);

                    // Colours cell index 1 of this row, which is the setting column.
                    if (highlightSetting)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(newRow, 1, "red");
                    }

                    // Matching uses the exact policy name, and the marker is added to every
                    // setting row of that policy.
                    if (explainedPolicies.Contains(policyName))
                    {
                        Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                        run.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
                        // The marker is appended to the first content element of the setting cell,
                        // which is expected to be the paragraph added above. Any error here is
                        // logged, and the row is still added.
                        try
                        {
                            ((cells[1].Content[0] as Independentsoft.Office.Word.Paragraph)).Add(run);
                        }
                        catch (Exception ex)
                        {
                            NetworkAssessment.Util.ReportLogger.Log("Error adding text: " + ex);
                        }
                    }

                    ReportModernUtil.AddRowToTableReportModernization(table, newRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, startingRowIndexBasedOnPreviousTables:row);
                }
            }

            // The legacy table style is applied only when modernization is off; the modern path
            // adds no extra style here.
            if (!OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            return table;
        }

        /// <summary>
        /// Password policy rows across all sampled computers. The computer count sets the threshold
        /// for "All Sampled".
        /// </summary>
        public static void AddPasswordPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> policies = data.GetPasswordPolicyRows();
            SecurityPolicyReport2.AddPolicyTable(doc, policies, data.ComputerList.Count);
        }

        /// <summary>
        /// Before rendering, "Account lockout threshold" settings that start with "0 " are replaced
        /// by "Disabled" on the PolicySettingRow objects themselves. Lockout duration and reset
        /// counter values are left unchanged here, unlike in the domain policy rewrite. The key is
        /// matched as the literal English title, and the empty catch lets the table be written even
        /// if the rewrite fails.
        /// </summary>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> policies = data.GetAccountLockoutPolicyRows();
            try {
                var title = "Account lockout threshold";
                if (policies.ContainsKey(title)) {
                    var settings = policies[title];
                    foreach (var setting in settings) {
                        if (setting.setting.StartsWith("0 ")) setting.setting = "Disabled";
                    }
                }
            } catch {}
            SecurityPolicyReport2.AddPolicyTable(doc, policies, data.ComputerList.Count);
        }

        /// <summary>
        /// Same pattern as the other local settings helpers: audit policy rows rendered against the
        /// sampled computer count.
        /// </summary>
        public static void AuditPolicyTable(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> policies = data.GetAuditPolicyRows();
            SecurityPolicyReport2.AddPolicyTable(doc, policies, data.ComputerList.Count);
        }

        /// <summary>
        /// User rights assignment rows, rendered the same way as the other local settings tables.
        /// </summary>
        public static void UserRightsAssignmentTable(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> policies = data.GetUserRightsAssignmentRows();
            SecurityPolicyReport2.AddPolicyTable(doc, policies, data.ComputerList.Count);
        }

        /// <summary>
        /// Security options rows. This is the last table written, so it ends the document body.
        /// </summary>
        public static void SecurityOptionsTable(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, List<PolicySettingRow>> policies = data.GetSecurityOptionsRows();
            SecurityPolicyReport2.AddPolicyTable(doc, policies, data.ComputerList.Count);
        }

        /// <summary>
        /// Writes the summary content under the chapter 1 heading. The policy consistency chart
        /// comes first, then the 1.1 Sampled Systems heading and a table with IP addresses,
        /// computer name and operating system for each sampled computer. The "Sampled Systems"
        /// bookmark name is a literal and matches the link that TableofContents creates.
        /// </summary>
        public static void AddSummarySection(WordDocument doc, SecurityAssessment data)
        {
            GetPolicyConsistencyGraph(doc, data);

            OfficeWordAPIUtil.AddSafeBookmark("Sampled Systems", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1.1 - " + IL8NHelper._getstring(category, "S32", "Sampled Systems"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // 3 x 100/3
            int[] tw3 = { 33, 33, 34 };

            Independentsoft.Office.Word.Paragraph[] p3 = new Independentsoft.Office.Word.Paragraph[3];
            p3[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "IP Addresses"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            p3[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Computer Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            p3[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Operating System"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            Independentsoft.Office.Word.Tables.Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(p3, tw3, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            ComputerSecurityAssessmentComparerByIp comparer = new ComputerSecurityAssessmentComparerByIp();
            // Sorts data.ComputerList in place by IP address, so the new order stays in data for
            // any later reader of the list.
            data.ComputerList.Sort(comparer);
            foreach (ComputerSecurityAssessment csa in data.ComputerList)
            {
                // Each cell gets the matching 33/33/34 percent width, which sums to 100.
                Independentsoft.Office.Word.Tables.Cell wcell = OfficeWordAPIUtil.CreateCell(csa.ipAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, tw3[0]);
                Independentsoft.Office.Word.Tables.Cell waccounts = OfficeWordAPIUtil.CreateCell(csa.computerName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, tw3[1]);
                Independentsoft.Office.Word.Tables.Cell domain = OfficeWordAPIUtil.CreateCell(csa.os, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, tw3[2]);


                Independentsoft.Office.Word.Tables.Row dataRow = new Independentsoft.Office.Word.Tables.Row();
                dataRow.Add(wcell);
                dataRow.Add(waccounts);
                dataRow.Add(domain);
                ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, appendAfterLastTableIfAvailable:false);
            }

            if (!OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Draws the values from GetPolicyConsistency as a bar chart in the style's chart quality
        /// and adds it, centred, to the document. The integer values are copied into a
        /// SortedDictionary of doubles, so bars follow key order under the thread culture set by
        /// GenerateDocument. It reads the static _reportStyle, so GenerateDocument must have
        /// assigned it first.
        /// </summary>
        private static void GetPolicyConsistencyGraph(WordDocument doc, SecurityAssessment data)
        {
            Dictionary<string, int> consistencyResults = data.GetPolicyConsistency();
            SortedDictionary<string, double> results = new SortedDictionary<string, double>();
            foreach (KeyValuePair<string, int> kvp in consistencyResults)
            {
                results.Add(kvp.Key, kvp.Value);
            }

            ExtraChartSettingsReportModernization escrM1 = new ExtraChartSettingsReportModernization(true, true, true, -1);
            

            // Legacy uses the plain percent chart at its own size. Standard2D and Transparent3D
            // use the larger chart, differ only in the boolean passed, and are placed 640 wide at
            // a third of the bitmap height; for example, a 1200-pixel-high bitmap is placed 400
            // high. Any other quality adds no chart, only the blank paragraph that follows.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap percentBar = ChartsAndGraphs.BarChartPercent(results, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", new ChartSettings(_reportStyle.GetAlphaValue()), escrM1);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(percentBar, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                // The bitmap is disposed after its paragraph has been added to the body.
                percentBar.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap percentBar = ChartsAndGraphs.BarChartPercentBigger(results, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), escrM1);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(percentBar, 640, percentBar.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                percentBar.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap percentBar = ChartsAndGraphs.BarChartPercentBigger(results, "% " + IL8NHelper._getstring(category, "S36", "Policy Consistency"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), escrM1);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(percentBar, 640, percentBar.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                percentBar.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


        }

        /// <summary>
        /// Turns a tick count stored as a negative number into "N days". Example: "-36288000000000"
        /// becomes 36,288,000,000,000 ticks after negation, which is 42 days, so the result is "42
        /// days" with the localized word. Partial days are dropped, so any span under one day gives
        /// "0 days". Null, empty, non-numeric or out-of-range text, and long.MinValue, whose
        /// negation overflows, all return defaultVal.
        /// </summary>
        private static string GetTimeSpanStringFromString(string val, string defaultVal)
        {
            string s;
            try
            {
                long l = long.Parse(val);
                TimeSpan t = new TimeSpan(l);
                // Negation turns a negative stored value into a positive span. A positive input
                // such as "864000000000" yields "-1 days" instead.
                t = -t;
                s = t.Days + " " + IL8NHelper._getstring(category, "S39", "days");
            }
            catch
            {
                s = defaultVal;
            }
            return s;
        }

        /// <summary>
        /// Reads the passwordSettings rows with the given id and writes a two-column Policy/Setting
        /// table of six fields. The two password ages are converted from tick counts to day counts.
        /// Any age that then starts with "0", meaning zero days or less than one day, becomes the
        /// localized "(none)". The other fields are shown as stored. When no row matches, only the
        /// header row is written.
        /// </summary>
        public static void AddPsoTableSection(WordDocument doc, AssessmentData ad, int psoId)
        {        
            DataTable strp = new DataTable();
            ad.db.GetDataTable("select * from passwordSettings where id = " + psoId, ref strp);

            Dictionary<string, string> d = new Dictionary<string, string>();
            // Keys are added with Dictionary.Add, so a second matching row would repeat the same
            // keys and throw, which ends generation through GenerateDocument's catch.
            foreach (DataRow dr in strp.Rows)
            {
                d.Add(IL8NHelper._getstring(category, "S40", "Applies to"), SQLiteDatabase.GetStringFromDataRow(dr, "appliesto"));

                string sop = SQLiteDatabase.GetStringFromDataRow(dr, "maximumpasswordage");
                sop = GetTimeSpanStringFromString(sop, IL8NHelper._getstring(category, "S41", "(none)"));
                // Example: a maximum age under one day converts to "0 days" and is replaced here.
                // "(none)" from a failed parse does not start with "0" and passes through
                // unchanged.
                if (sop.StartsWith("0")) sop = IL8NHelper._getstring(category, "S41", "(none)");
                d.Add(IL8NHelper._getstring(category, "S42", "Maximum password age"), sop);

                sop = SQLiteDatabase.GetStringFromDataRow(dr, "minimumpasswordage");
                sop = GetTimeSpanStringFromString(sop, IL8NHelper._getstring(category, "S41", "(none)"));
                if (sop.StartsWith("0")) sop = IL8NHelper._getstring(category, "S41", "(none)");
                d.Add(IL8NHelper._getstring(category, "S43", "Minimum password age"), sop);

                d.Add(IL8NHelper._getstring(category, "S44", "Minimum password length"), SQLiteDatabase.GetStringFromDataRow(dr, "minimumpasswordlength"));
                d.Add(IL8NHelper._getstring(category, "S45", "Password must meet complexity requirements"), SQLiteDatabase.GetStringFromDataRow(dr, "passwordcomplexityenabled"));

                d.Add(IL8NHelper._getstring(category, "S46", "Account lockout threshold"), SQLiteDatabase.GetStringFromDataRow(dr, "lockoutthreshold"));
            }


            // Fixed layout with a 40/60 width split between the policy name and its value.
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;
            // 2 x 100/2
            int[] tw = { 40, 60 };

            Independentsoft.Office.Word.Paragraph[] p = new Independentsoft.Office.Word.Paragraph[2];
            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Policy"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Setting"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            Independentsoft.Office.Word.Tables.Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(p, tw, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Rows follow the dictionary's enumeration order. Both cells of each row are marked
            // First for vertical merging, and each row is added with index 0, unlike the index 1
            // used by the other tables in this class.
            IDictionaryEnumerator iter = (IDictionaryEnumerator)d.GetEnumerator();
            while (iter.MoveNext())
            {
                Independentsoft.Office.Word.Tables.Row newRow = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[2];
                for (int j = 0; j < cells.Length; j++) cells[j] = new Independentsoft.Office.Word.Tables.Cell();

                // A null key or value is shown as an empty cell rather than failing.
                cells[0].Add(OfficeWordAPIUtil.CreateParagraph(iter.Key?.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.First);

                cells[1].Add(OfficeWordAPIUtil.CreateParagraph(iter.Value?.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.First);

                newRow.Add(cells[0]);
                newRow.Add(cells[1]);

                ReportModernUtil.AddRowToTableReportModernization(table, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, appendAfterLastTableIfAvailable:false);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }
    }
}
