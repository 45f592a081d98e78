/*
 * Builds the Network Assessment asset detail Word document with the Independentsoft Word API: a
 * cover page, a hyperlinked table of contents, one numbered section per domain or workgroup, one
 * for computers outside any domain, then printers and network devices.
 * GenerateAssetDetailDocumentBytes wraps GenerateAssetDetailDocument. That method switches the
 * thread culture for the run, fills the static exception-note dictionary and report style, and
 * writes the document to the caller's stream. TableofContents computes section numbers and
 * bookmark names separately from the section loop, so the two must agree for the contents links to
 * resolve. AddPrintersTable and GetScanRecordByIp are table and lookup helpers, and state set by
 * one run stays in static fields shared by every caller.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {
        /// <summary>
        /// Public static, so one paragraph instance is shared by all callers and keeps its value
        /// between report runs.
        /// </summary>
        public static Paragraph checkmarkParagraph;
        public static Paragraph xParagraph;

        /// <summary>
        /// Renders the report into an in-memory stream and returns its bytes, passing every
        /// argument through unchanged. GenerateAssetDetailDocument catches and logs its own
        /// exceptions, so a failure before its save step yields an empty array rather than an
        /// exception.
        /// </summary>
        public static byte[] GenerateAssetDetailDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, bool isHipaa, Survey.Model.Survey survey, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, AssessmentData oldData, Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices,
            String reportName = "Risk Report", bool isBaseline = false)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssetDetailDocument(theme, reportStyle, outStream, data, isHipaa, survey, surveyIssues, issueExceptionWorksheet, oldData, oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportName, isBaseline);
            // MemoryStream.ToArray copies the whole buffer whatever the stream position, so no
            // rewind is needed after the document is saved.
            return outStream.ToArray();
        }

        /// <summary>
        /// Order matters here: exception notes and the shared style are set first, then the
        /// culture, then document setup, cover and contents, and finally the numbered sections.
        /// Only the final Save writes to outStream.
        /// </summary>
        public static void GenerateAssetDetailDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, bool isHipaa,
            Survey.Model.Survey survey, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, AssessmentData oldData, Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices,
            String reportName = "Risk Report", bool isBaseline = false)
        {
            // Rebuilt on every call so notes from an earlier report do not carry over. Each entry
            // maps a topic's first tag to that topic's note text.
            theIssuesWithExceptions = new Dictionary<string, string>();

            if (issueExceptionWorksheet != null)
            {
                foreach (Category c in issueExceptionWorksheet.Categories)
                {
                    if (c.Name == "Network Assessment")
                    {
                        foreach (Topic t in c.Topics)
                        {
                            // Only topics with at least one tag and a non-empty note contribute.
                            // When two topics share a first tag, the first one found wins and
                            // later notes are ignored.
                            if (t.Tags.Count() > 0 && !string.IsNullOrEmpty(t.GetNote()))
                            {
                                string suplimentaryncNoteKey = t.Tags[0];
                                if (!theIssuesWithExceptions.ContainsKey(suplimentaryncNoteKey))
                                    theIssuesWithExceptions.Add(suplimentaryncNoteKey, t.GetNote());
                            }
                        }
                    }
                }
            }

            _reportStyle = reportStyle;
            // Forces portrait orientation on the shared style object, matching the portrait page
            // size the section below takes from it.
            _reportStyle.IsLandscape = false;
            // The caller's culture is saved here and restored after the try/catch, so it is put
            // back whether generation succeeds or throws.
            CultureInfo preserveCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Numbers and dates in the report follow the assessment's stored culture, falling
                // back to en-US when none is stored. An unknown culture name throws
                // CultureNotFoundException, which the catch below logs.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                OfficeWordAPIUtil reportHelper = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cgHelper = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margin = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section commonSection = new Independentsoft.Office.Word.Sections.Section();
                commonSection.PageMargins = margin;
                commonSection.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = commonSection;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Asset Detail Report"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

                _reportStyle.ReportName = new List<string>()
                    {
                        IL8NHelper._getstring(category, "S3", "Network Assessment"),
                        IL8NHelper._getstring(category, "S1", "Asset Detail Report")
                    };
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The contents page is written before any section exists. It links to bookmark
                // names that the loops below create later, so both places must use the same names
                // and the same numbering.
                TableofContents(doc, data);

                data.BuildDetectByServiceList(savedServices);

                List<IssueDetail> issues = GetIssueDetails(data, issueExceptionWorksheet, null, reportStyle, savedServices);
                int secCount = 1;
                if (data != null)
                {
                    List<SqlDomain> domains = data.GetDomains();
                    Dictionary<string, List<SqlScanRecord>> listeningPorts = data.GetAllListeningPorts();
                    // Each domain or workgroup takes the next section number even when it has no
                    // computers, keeping the numbering aligned with the contents page, which also
                    // lists every domain.
                    foreach (SqlDomain domain in domains)
                    {
                        if (!domain.IsWorkgroup)
                        {
                            // The bookmark name is the localized label followed by the domain
                            // name, exactly as TableofContents builds its link target. Changing
                            // either side breaks that contents entry.
                            OfficeWordAPIUtil.AddBookmark((IL8NHelper._getstring(category, "S5", "Domain") + domain.Name), doc, null, null);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, secCount + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.Name, "Heading 1");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddBookmark((IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name), doc, null, null);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, secCount + " - " + IL8NHelper._getstring(category, "S294", "Workgroup") + ": " + domain.Name, "Heading 1");
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        Dictionary<string, int> computers = data.GetComputersWithAssetDetailData(domain.id);
                        // An empty domain still gets its heading and a page break, with an
                        // explanatory paragraph in place of the computer table.
                        if (computers.Count < 1)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "No computers with asset information found on this domain. There may be no computer in the domain or all computers are offline or inaccessible."), HorizontalAlignmentType.Left, false, true, false);
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        }
                        else
                        {
                            List<SqlScanRecord> worksheetListeningPorts = new List<SqlScanRecord>();
                            // Listening ports are grouped by domain name. A domain with no entry
                            // gets an empty list and is not skipped.
                            if (listeningPorts.ContainsKey(domain.name))
                            {
                                worksheetListeningPorts.AddRange(listeningPorts[domain.name]);
                            }
                            AddComputersTable(doc, domain.name, computers, data, secCount, worksheetListeningPorts, isHipaa, issues, reportStyle, savedServices);
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        }
                        secCount++;
                    }

                    // Domain id -1 selects the computers reported outside any domain. This
                    // section, and its section number, appear only when there is at least one such
                    // computer.
                    Dictionary<string, int> noDomainComputers = data.GetComputersWithAssetDetailData(-1);

                    if (noDomainComputers.Count > 0)
                    {
                        string nodomainStr = IL8NHelper._getstring(category, "S162", "No Domain");
                        AddBookmark("NoDomain", doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, secCount + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + nodomainStr, "Heading 1");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        List<SqlScanRecord> worksheetListeningPorts = new List<SqlScanRecord>();
                        // The lookup key is the fixed text "No Domain", while the heading shows
                        // the localized string. The port grouping is therefore matched the same
                        // way whatever the report language.
                        if (listeningPorts.ContainsKey("No Domain"))
                        {
                            worksheetListeningPorts.AddRange(listeningPorts["No Domain"]);
                        }
                        AddComputersTable(doc, nodomainStr, noDomainComputers, data, secCount, worksheetListeningPorts, isHipaa, issues, reportStyle, savedServices);
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        secCount++;
                    }

                    AddBookmark(IL8NHelper._getstring(category, "S8", "Printers"), doc);
                    // The post-increment prints the current number and then advances it for the
                    // devices section. For example, with two domains plus no-domain computers,
                    // Printers is section 4 and Network Devices section 5.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, secCount++ + " - " + IL8NHelper._getstring(category, "S8", "Printers"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    // Printer tables come from NetworkFullDetail's section builder, using the
                    // default body and table font sizes.
                    List<Table> printerTableList = NetworkFullDetail.AddPrintersSection(doc, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize);

                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The bookmark uses the S9 "Devices" string while the heading uses S10
                    // "Network Devices". TableofContents targets the S9 name, so those keys must
                    // stay in step.
                    AddBookmark(IL8NHelper._getstring(category, "S9", "Devices"), doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, secCount + " - " + IL8NHelper._getstring(category, "S10", "Network Devices"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    AddDevicesTableNew(doc, data, secCount);
                    secCount++;
                }
                // Saving is the last step, so nothing reaches outStream unless every earlier
                // section was built without an exception.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and not rethrown, so callers see only a
                // missing or empty document.
                Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = preserveCultureInfo;
        }


        /// <summary>
        /// Writes the contents page as hyperlinks to bookmarks, repeating the section numbering of
        /// GenerateAssetDetailDocument. It lists each domain or workgroup with an indented (level
        /// 1) entry per computer, then No Domain when present, then Printers and Network Devices.
        /// </summary>
        public static void TableofContents(WordDocument doc, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            int secCount = 1;
            if (data != null)
            {
                List<SqlDomain> domains = data.GetDomains();
                foreach (SqlDomain domain in domains)
                {
                    if (!domain.IsWorkgroup)
                    {
                        // The link target uses S5 while the visible text uses S6 with the
                        // upper-cased domain name. Only the target has to match the heading's
                        // bookmark.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark((IL8NHelper._getstring(category, "S5", "Domain") + domain.Name), (IL8NHelper._getstring(category, "S6", "Domain") + ": " + domain.Name.ToUpper()), secCount + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark((IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name), (IL8NHelper._getstring(category, "S294", "Workgroup") + ": " + domain.Name.ToUpper()), secCount + " - ", doc);
                    }
                    int compCount = 1;
                    Dictionary<string, int> computers = data.GetComputersWithAssetDetailData(domain.id);
                    List<string> computerList = new List<string>(computers.Keys);
                    // Names are sorted with the default string comparer, which is
                    // culture-sensitive and runs under the culture set by the caller. A computer's
                    // position in this order gives its index: with default texts, the second
                    // computer of section 3 links to "Computers.3.2".
                    computerList.Sort();
                    foreach (string computer in computerList)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computers.") + secCount + "." + compCount, computer.ToUpper(), secCount + "." + compCount + " - ", doc, 1);
                        compCount++;
                    }
                    secCount++;
                }
            }
            Dictionary<string, int> noDomainComputers = data.GetComputersWithAssetDetailData(-1);
            // Mirrors the No Domain section: it is listed only when domain id -1 has computers and
            // links to the literal "NoDomain" bookmark.
            if (noDomainComputers.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(("NoDomain"), IL8NHelper._getstring(category, "S162", "No Domain"), secCount + " - ", doc);
                int compCount = 1;
                List<string> computerList = new List<string>(noDomainComputers.Keys);
                computerList.Sort();
                foreach (string computer in computerList)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computers.") + secCount + "." + compCount, computer.ToUpper(), secCount + "." + compCount + " - ", doc, 1);
                    compCount++;
                }
                secCount++;
            }

            // Each post-increment shows the current number and then advances it, so Printers and
            // Network Devices take the two numbers after the last domain section.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Printers"), IL8NHelper._getstring(category, "S8", "Printers"), secCount++ + " - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S9", "Devices"), IL8NHelper._getstring(category, "S10", "Network Devices"), secCount++ + " - ", doc);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Linear search that returns the first record whose ip equals the argument under ordinal
        /// string comparison, or null when no record matches. A null list throws when enumerated.
        /// </summary>
        private static SqlScanRecord GetScanRecordByIp(string ip, List<SqlScanRecord> scanRecords)
        {
            SqlScanRecord scanRecord = null;
            foreach (SqlScanRecord s in scanRecords)
            {
                if (s.ip == ip)
                {
                    scanRecord = s;
                    break;
                }
            }
            return scanRecord;
        }


        /// <summary>
        /// Adds a Heading 4 title and a five-column printer table for one domain. The returned
        /// table has already been appended to the document body.
        /// </summary>
        public static Table AddPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<SqlPrinter> printerList, bool firstTable)
        {
            // A blank paragraph separates this table from the previous one. The first table in a
            // series sits directly below its heading.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            Table printersTable = OfficeWordAPIUtil.BasicTable();
            // Five equal widths of 20, passed to both the header row and every data row so the
            // columns line up.
            int[] columnWidth = { 20, 20, 20, 20, 20 };
            Paragraph[] tableParagraphs = new Paragraph[5]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "IP Address" ), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "Printer Name" ), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "Accessed From" ), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "Location" ), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "Location" ), HorizontalAlignmentType.Left, true, false, false),
            };

            OfficeWordAPIUtil.CreateHeaderRow(tableParagraphs, columnWidth, "", printersTable);
            int rowsAdded = 0;
            // GetMaxRows decides how many printers are shown. The loop indexes printerList
            // directly, so the value must not exceed printerList.Count.
            int max_rows = GetMaxRows(onlySummary, printerList.Count);
            for (int i = 0; i < max_rows; i++)
            {
                SqlPrinter printer = printerList[i];
                string printerIp = string.Empty;
                // A null or empty IP becomes an empty string so the cell is still created.
                if (!String.IsNullOrEmpty(printer.ip))
                {
                    printerIp = printer.ip;
                }
                Paragraph[] tableParas = new Paragraph[5]
                {
                    OfficeWordAPIUtil.CreateParagraph(printerIp, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(printer.Name, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(printer.hostname, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(printer.location, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(printer.comment, HorizontalAlignmentType.Left, false, false, false),
                };

                OfficeWordAPIUtil.CreateRow(tableParas, columnWidth, printersTable, 1);
                rowsAdded++;
            }
            // Text sizing is applied once every row exists, so it covers the header and all data
            // rows.
            OfficeWordAPIUtil.TableTextSize(printersTable);
            assessmentDoc.Body.Add(printersTable);
            // In summary mode a note states how many printers were left out. For example, if
            // GetMaxRows returns 5 for 12 printers, the note starts with 7, with HasS(7) appended
            // after the word "Printer".
            if (onlySummary)
            {
                int additionalPrinters = printerList.Count - max_rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalPrinters + " " + IL8NHelper._getstring(category, "S45", "additional Printer") + HasS(additionalPrinters) + " " + IL8NHelper._getstring(category, "S46", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);

            }
            return printersTable;
        }


    }
}
