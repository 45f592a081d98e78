/*
 * Builds a landscape Word document that estimates the money a data breach could cost, using
 * scanned assessment data, and writes it to a stream. GenerateAssessmentDocument sets the culture
 * and page layout and adds a cover and a table of contents. It then chooses one of two paths by
 * the combined count of sensitive files and card entries. The regular path loads each computer's
 * sensitive data and prices it through DataBreachLiabilityUtil. The large-data path takes one
 * overall total and splits it across files in proportion to how many types each file holds. Both
 * paths write an introduction, a risk summary table and one detail section per computer, whose
 * numbering and "Computer"+id bookmarks must match the table of contents, while virtual members
 * let derived reports change titles, layouts, EPHI counts and wording.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class DataBreachLiabilityReport2
    {
        /// <summary>
        /// Shared by every instance because it is static. It is assigned at the start of each
        /// GenerateAssessmentDocument call and later read by ComputerDetail,
        /// AddSensitiveDataDetails and AddSensitiveDataDetailsLargeData. Those methods therefore
        /// depend on that call having run first.
        /// </summary>
        static IReportStyle _reportStyle = null;

        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup in this class. Each
        /// lookup pairs it with an "S" key and the English text shown in the code.
        /// </summary>
        protected const String category = "DataBreach";
        private const String DATA_BREACH_LIABILITY_REPORT_NAME = "Data Breach Liability Report";
        private const String DATA_BREACH_LIABILITY_REPORT_CATEGORY_NAME = "DataBreach";

        public const bool LARGE_DATA_ALTERNATE_OUTPUT = true;
        /// <summary>
        /// GenerateAssessmentDocument compares this limit against PII files plus card PAN entries.
        /// Only a sum strictly above it selects the large-data path, so exactly 2,000,000 still
        /// takes the regular per-computer path.
        /// </summary>
        public const long LARGE_DATA_ALTERNATE_THRESHOLD = 2000000;

        /// <summary>
        /// Public and static, so other report classes can read the same unit. Here
        /// GetSensitiveDataValues passes it through the theme's currency conversion.
        /// </summary>
        public static readonly decimal LIABILITY_UNIT = 233M; // Cost of a data subject breach

        // Protected properties that derived classes can optionally override.
        protected String AffectedTextCategory { get; set; }
        /// <summary>
        /// Used both as the page header title and as the second cover line in NameRows.
        /// </summary>
        protected String Title { get; set; }
        /// <summary>
        /// Module label passed alongside Title when the headers and footers are built.
        /// </summary>
        protected String Module { get; set; }
        /// <summary>
        /// Lines handed to the report style as ReportName just before the cover table is added.
        /// </summary>
        protected List<String> NameRows { get; set; }

        /// <summary>
        /// Fills the overridable properties with localized strings. A derived class can replace
        /// them after this base constructor runs, and before any document is generated.
        /// </summary>
        public DataBreachLiabilityReport2()
        {
            AffectedTextCategory = "DataBreach";
            Title = IL8NHelper._getstring(category, "S1", DATA_BREACH_LIABILITY_REPORT_NAME);
            Module = IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT");
            // Two cover lines: the generic assessment heading first, then the report title.
            NameRows = new List<String>() { IL8NHelper._getstring(category, "S3", "Security Assessment"), Title };
        }

        /// <summary>
        /// Runs the full generation into a memory stream and returns its bytes.
        /// GenerateAssessmentDocument logs and swallows its own exceptions, so a failed run does
        /// not throw here. It returns whatever was written, which can be an empty array.
        /// </summary>
        public virtual byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, String[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // ToArray copies the whole buffer no matter where the stream position ends up, so the
            // stream never needs rewinding.
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, stream, data, savedServices, reportParameterCollection);
            return stream.ToArray();
        }

        /// <summary>
        /// Produces the whole report into outStream. The caller's thread culture is changed for the
        /// duration and restored afterwards. Any exception is logged rather than rethrown, which
        /// leaves outStream with nothing or with a partial write.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, String[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Both icon dictionaries are initialized up front, because the detail tables later
            // request 24x24 and 48x48 icon runs by data type.
            DataTypeIcons.DataRunDict24x24Init();
            DataTypeIcons.DataRunDict48x48Init();

            // The thread culture is saved before it is changed. It is put back after the
            // try/catch, so it is restored on both success and failure.
            System.Globalization.CultureInfo tempCulture = Thread.CurrentThread.CurrentCulture; // save original culture

            // This must run before any helper that reads the static style, including
            // ComputerDetail's chart-quality checks and the date formatting in the detail tables.
            _reportStyle = reportStyle;

            try
            {
                // The culture drives the N0 formatting of every currency figure built with
                // String.Format below. For example, 1234567.8 becomes "1,234,568" under en-US. An
                // unrecognized culture name throws, and the catch below turns that into a logged
                // error with no document.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Orientation and header padding are set on the shared style before the page size
                // and headers are requested from it.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Create a flow document and add some elements to it.
                WordDocument doc = new WordDocument();
                // The section takes the shared margins and the landscape page size, so every page
                // uses one layout.
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                // The styles are replaced before any content is added, because the heading helpers
                // below refer to styles by name, such as "Heading 1" and "Heading 2".
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                _reportStyle.SetHeadersAndFootersReportModernization(doc, Title, Module, reportStyle, theme, "");
                _reportStyle.ReportName = NameRows;
                // The cover table is followed by a page break, so the table of contents starts on
                // its own page.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                bool largeDataMathLimitThreshold = false;
                long cardPanPotentialFilesSensitiveData = 0;

                bool getAlternate = LARGE_DATA_ALTERNATE_OUTPUT;

                // These two counts decide the path. PII files and card PAN entries are added
                // together before the threshold test.
                long piiFilesCount = data.GetPiiFilesCount();
                cardPanPotentialFilesSensitiveData = data.GetCardPanFilesEntriesCount();
                long totalPotentialSensitiveDataFilesCount = piiFilesCount + cardPanPotentialFilesSensitiveData;

                // For example, 1,500,000 PII files plus 600,000 card entries gives 2,100,000,
                // which is above 2,000,000 and selects the large-data path.
                if (totalPotentialSensitiveDataFilesCount > LARGE_DATA_ALTERNATE_THRESHOLD)
                {
                    largeDataMathLimitThreshold = true;
                }

                if (largeDataMathLimitThreshold)
                {
                    // computerIps maps a computer id to its IP strings. sortedComputers maps a
                    // display label to an id in sorted label order, so every section lists
                    // computers in the same order.
                    Dictionary<int, List<string>> computerIps = DataBreachLiabilityUtil.GetComputerIps(data);
                    SortedDictionary<String, int> sortedComputers = DataBreachLiabilityUtil.GetSortedComputers(data, computerIps);

                    TableOfContentLargeData(doc, sortedComputers, data);
                    Introduction(doc);

                    // The computer id, filename and type map is built once. It is then shared by
                    // the scoring, the risk table, the detail headings and the file tables, so all
                    // of them agree.
                    var computerIdsAndFilenamesAndPiiTypes = DataBreachGetComputerIdsAndSensitiveDataFilenamesAndTypes(data);

                    // In both paths the issue list is only used to find computers without
                    // anti-virus and anti-spyware.
                    List<IssueDetail> issueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, null, null, savedServices, reportParameterCollection);

                    long sensitiveDataCount = 0;
                    decimal potentialLiabilityTotal;
                    // Supplies potentialLiabilityTotal, the single document-wide amount that the
                    // large-data path spreads across files and computers.
                    GetSensitiveDataValues(ref sensitiveDataCount, out potentialLiabilityTotal, theme, data, cardPanPotentialFilesSensitiveData, sortedComputers);

                    // The scoring method adds onto this variable through ref, so it must start at
                    // zero.
                    long totalLiabilityScore = 0;
                    // Order matters here: the summed score must exist before the two money maps
                    // divide by it. Each money map allots the total in proportion to a file's type
                    // count over that sum.
                    var computerIdsAndSensitiveDataFileScoringDict = GetComputerIdsAndSensitiveDataFileScoringDict(ref totalLiabilityScore, computerIdsAndFilenamesAndPiiTypes);
                    var computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict = GetComputerIdsAndSensitiveDataFilePartialMoneyLiabilityDict(totalLiabilityScore, computerIdsAndFilenamesAndPiiTypes, potentialLiabilityTotal);
                    var computerIdsAndComputerPartialMoneyLiabilityDict = GetComputerIdsAndComputerPartialMoneyLiabilityDict(totalLiabilityScore, computerIdsAndFilenamesAndPiiTypes, potentialLiabilityTotal);
                    // The section order is fixed: summary, then details. The headings inside them
                    // hard-code "2 - " and "3 - " to match the table of contents numbering.
                    RiskSummaryLargeData(doc, data, theme, sortedComputers, computerIdsAndFilenamesAndPiiTypes, computerIps, issueList, potentialLiabilityTotal, computerIdsAndSensitiveDataFileScoringDict, computerIdsAndComputerPartialMoneyLiabilityDict);

                    ComputerDetailLargeData(doc, data, computerIps, sortedComputers, theme, savedServices, computerIdsAndFilenamesAndPiiTypes, computerIdsAndComputerPartialMoneyLiabilityDict, computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict);
                }
                else
                {
                    // Regular path. Each step below queries the per-computer sensitive data itself
                    // rather than sharing a precomputed map.
                    List<IssueDetail> issueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, null, null, savedServices, reportParameterCollection);
                    Dictionary<int, List<string>> computerIps = DataBreachLiabilityUtil.GetComputerIps(data);
                    SortedDictionary<String, int> sortedComputers = DataBreachLiabilityUtil.GetSortedComputers(data, computerIps);

                    TableOfContent(doc, sortedComputers, data);
                    Introduction(doc);

                    // The per-computer liabilities computed while building the summary rows are
                    // returned and reused by ComputerDetail. This keeps the detail figure for each
                    // computer equal to its summary row.
                    Dictionary<int, decimal> computerLiabilities = RiskSummary(doc, data, issueList, computerIps, sortedComputers, theme);

                    ComputerDetail(doc, data, issueList, computerIps, sortedComputers, computerLiabilities, theme, savedServices);
                }

                // This runs after all content has been added, so it sees the final body element,
                // which can be a table from the last computer section.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Output the flow document as a word document.
                OfficeDocument od = (OfficeDocument)doc;
                // The document is saved into the caller's stream. The stream is neither closed nor
                // rewound here.
                od.Save(outStream);
            }
            catch (Exception ex)
            {
                // The full exception text goes to the report log. Nothing is rethrown, so callers
                // only see the failure as missing or partial output.
                ReportLogger.Log("Error creating document: " + ex);
            }

            // This runs on both the success and the failure path, because the catch above does not
            // rethrow.
            Thread.CurrentThread.CurrentCulture = tempCulture; // restore original culture
        }

        /// <summary>
        /// Writes the table of contents for the regular path. Each computer's entry is flagged when
        /// it holds sensitive data or EPHI, which requires loading that computer's sensitive data
        /// here.
        /// </summary>
        public void TableOfContent(WordDocument doc, SortedDictionary<String, int> sortedComputers, AssessmentData data)
        {
            // Counts up to 3 for the computer list, matching the "1 - ", "2 - " and "3 - "
            // prefixes the section headings hard-code. Computer entries are numbered 3.1, 3.2 and
            // so on.
            int sectionCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S39", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // With report modernization, the computer entries are collected into lists and
            // rendered by a single call. Otherwise, each link is written directly as its own
            // paragraph.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Introduction", IL8NHelper._getstring(category, "S26", "Introduction"), sectionCount, doc);
                sectionCount++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskSummary", IL8NHelper._getstring(category, "S4", "Risk Summary"), sectionCount, doc);
                sectionCount++;

                List<KeyValuePair<string, string>> allBookmarkNames = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> badBookmarkNames = new List<KeyValuePair<string, string>>();

                int ipBookmarkCount = 1;
                // Entries follow the sorted label order, the same order ComputerDetail uses, so
                // the numbers 3.n line up with the detail headings.
                foreach (KeyValuePair<string, int> kvp in sortedComputers)
                {
                    string computer = kvp.Key;
                    int computerId = kvp.Value;
                    SortedDictionary<String, SortedDictionary<String, List<String>>> sensitiveDataFilenames = data.GetSensitiveDataForComputerId(computerId);
                    int sensitiveDataCount = 0;
                    // The helper adds this computer's sensitive values onto the ref counter, which
                    // starts at zero. EPHI is added separately because the base GetEphiCount
                    // returns zero and only derived reports supply it.
                    DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(sensitiveDataFilenames, ref sensitiveDataCount);
                    sensitiveDataCount += GetEphiCount(data, computerId);
                    // Every computer goes into allBookmarkNames. Only those with a positive count
                    // are also placed in badBookmarkNames, which the modern renderer receives as a
                    // separate list.
                    if (sensitiveDataCount > 0)
                    {
                        // The bookmark name must equal the "Computer"+id bookmark that
                        // ComputerDetail adds, or the link has no target. The label reads like
                        // "3.2 hostname".
                        allBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                        badBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                    }
                    else
                    {
                        allBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                    }
                    ipBookmarkCount++;
                }

                // A single call renders the "Computer List" entry together with every computer
                // entry under it.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ComputerList", IL8NHelper._getstring(category, "S40", "Computer List"), sectionCount, doc, allBookmarkNames, badBookmarkNames);

            }
            else
            {
                // Legacy links use a "n - " prefix, matching the headings' "1 - " style.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Introduction", IL8NHelper._getstring(category, "S26", "Introduction"), sectionCount + " - ", doc);
                sectionCount++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskSummary", IL8NHelper._getstring(category, "S4", "Risk Summary"), sectionCount + " - ", doc);
                sectionCount++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ComputerList", IL8NHelper._getstring(category, "S40", "Computer List"), sectionCount + " - ", doc);

                int ipBookmarkCount = 1;
                foreach (KeyValuePair<String, int> kvp in sortedComputers)
                {
                    string computer = kvp.Key;
                    int computerId = kvp.Value;
                    SortedDictionary<String, SortedDictionary<String, List<String>>> sensitiveDataFilenames = data.GetSensitiveDataForComputerId(computerId);
                    int sensitiveDataCount = 0;
                    DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(sensitiveDataFilenames, ref sensitiveDataCount);
                    sensitiveDataCount += GetEphiCount(data, computerId); //Need EPHI count as well
                    // A computer with any sensitive data or EPHI gets a bold label, and a clean
                    // computer gets a plain link.
                    if (sensitiveDataCount > 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmarkBoldLabel("Computer" + computerId, computer, "\t" + sectionCount + "." + ipBookmarkCount + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Computer" + computerId, computer, "\t" + sectionCount + "." + ipBookmarkCount + " - ", doc);
                    }
                    ipBookmarkCount++;
                }
            }
        }

        /// <summary>
        /// Large-data version of the table of contents. Instead of loading each computer's
        /// sensitive data, it fetches two id lists once and tests membership for each computer.
        /// </summary>
        public void TableOfContentLargeData(WordDocument doc, SortedDictionary<String, int> sortedComputers, AssessmentData data)
        {
            // Computers whose PII excludes DOB-only findings count as flagged. DOB therefore marks
            // nothing here, in line with the DOB exclusions elsewhere.
            List<int> computerIdsWithPii = data.GetComputerIdsWithPiiExceptDOB();
            List<int> computerIdsWithCardPan = data.GetComputerIdsWithCardPanEntries();

            int sectionCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S39", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Introduction", IL8NHelper._getstring(category, "S26", "Introduction"), sectionCount, doc);
                sectionCount++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskSummary", IL8NHelper._getstring(category, "S4", "Risk Summary"), sectionCount, doc);
                sectionCount++;

                List<KeyValuePair<string, string>> allBookmarkNames = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> badBookmarkNames = new List<KeyValuePair<string, string>>();

                int ipBookmarkCount = 1;
                foreach (KeyValuePair<String, int> kvp in sortedComputers)
                {
                    string computer = kvp.Key;
                    int computerId = kvp.Value;

                    // A computer is flagged when either id list holds it, or when a derived report
                    // reports EPHI for it.
                    bool badAccount = DataBreachLiabilityUtil.HasSensitiveDataFromPiiOrCard(computerId, computerIdsWithPii, computerIdsWithCardPan) || GetEphiCount(data, computerId) > 0;

                    if (badAccount)
                    {
                        allBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                        badBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                    }
                    else
                    {
                        allBookmarkNames.Add(new KeyValuePair<string, string>("Computer" + computerId, sectionCount + "." + ipBookmarkCount + " " + computer));
                    }

                    ipBookmarkCount++;
                }

                // Same bookmark names and "3.n" labels as the regular table of contents, so the
                // detail sections from ComputerDetailLargeData are linked the same way.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ComputerList", IL8NHelper._getstring(category, "S40", "Computer List"), sectionCount, doc, allBookmarkNames, badBookmarkNames);

            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Introduction", IL8NHelper._getstring(category, "S26", "Introduction"), sectionCount + " - ", doc);
                sectionCount++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskSummary", IL8NHelper._getstring(category, "S4", "Risk Summary"), sectionCount + " - ", doc);
                sectionCount++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ComputerList", IL8NHelper._getstring(category, "S40", "Computer List"), sectionCount + " - ", doc);

                int ipBookmarkCount = 1;
                foreach (KeyValuePair<String, int> kvp in sortedComputers)
                {
                    string computer = kvp.Key;
                    int computerId = kvp.Value;

                    bool badAccount = DataBreachLiabilityUtil.HasSensitiveDataFromPiiOrCard(computerId, computerIdsWithPii, computerIdsWithCardPan) || GetEphiCount(data, computerId) > 0;

                    if (badAccount)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmarkBoldLabel("Computer" + computerId, computer, "\t" + sectionCount + "." + ipBookmarkCount + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("Computer" + computerId, computer, "\t" + sectionCount + "." + ipBookmarkCount + " - ", doc);
                    }

                    ipBookmarkCount++;
                }
            }
        }

        /// <summary>
        /// Overridable closing paragraphs of the introduction. A derived report can replace the
        /// wording while keeping the shared heading and opening paragraphs.
        /// </summary>
        protected virtual void Introduction2(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S30", "Most business owners understand that personally identifiable customer information they have on their computers leaves them open to liability. To mitigate potential civil litigation and other penalties when a data loss or theft occurs, our Cyber Liability and Data Breach report is designed to expose just how vulnerable your organization is."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S31", "The report not only identifies specific and detailed instances of personal identifiable information (PII) throughout your computer network that could be the target of hackers and malicious insiders but also calculates the potential monetary liability based upon industry published research."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "Our goal is to quantify the financial impact of data breaches on your business and measure the cost trend over time. By providing this information along with an analysis identifying root causes along with recommended solutions, your organization can better determine the proper way to handle this exposure and mitigate the associated risk."), HorizontalAlignmentType.Left);
        }

        /// <summary>
        /// Starts the introduction on a new page under the hard-coded "1 - " heading. The
        /// "Introduction" bookmark is added right after the heading so the table of contents link
        /// lands on it.
        /// </summary>
        private void Introduction(WordDocument doc)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S26", "Introduction"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Introduction", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S28", "Small and midsize businesses need to manage their exposure to the financial risk that accompanies cyber threats. Data breaches come in many shapes and sizes. The average person hears \"data breach\" and probably thinks of hackers. But there are many kinds of cyber incidents, and most don't come from malware or ransomware. Instead they are the result of insider data breaches, data theft by employees, and employee mistakes."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S29", "A breach is an event in which an individual's name plus a medical, financial, debit/credit card and other personal or sensitive information is potentially put at risk in electronic form. A compromised record is one that has been lost or stolen as a result of a data breach."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Introduction2(doc);
        }

        /// <summary>
        /// Groups the missing-patch records by IP. The records come from two sources, the update
        /// output and the Windows Update patch summary, concatenated in that order.
        /// </summary>
        private Dictionary<string, List<Msba>> GetMissingCriticalPatchesDictionary(AssessmentData data)
        {
            List<Msba> msbaList = new List<Msba>();
            msbaList.AddRange(data.GetMbsaUpdatesOutput());
            msbaList.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates());
            Dictionary<string, List<Msba>> rtr = new Dictionary<string, List<Msba>>();
            foreach (Msba m in msbaList)
            {
                // A new list is created on the first record seen for an IP. Records from both
                // sources for the same IP end up in one list, and duplicates are kept.
                if (!rtr.ContainsKey(m.Ip))
                {
                    rtr.Add(m.Ip, new List<Msba>());
                }
                rtr[m.Ip].Add(m);
            }

            return rtr;
        }

        /// <summary>
        /// Seven percentages summing to 100. A derived report that changes the column count must
        /// change the header, body and footer arrays to the same length.
        /// </summary>
        protected virtual int[] GetRiskSummaryTableWidths()
        {
            return new int[] { 10, 25, 10, 10, 15, 15, 15 };
        }

        /// <summary>
        /// The first and last header cells are blank: they sit above the status icon column and the
        /// liability amount column.
        /// </summary>
        protected virtual Paragraph[] GetRiskSummaryHeaderParagraphs()
        {
            Paragraph[] heading = new Paragraph[7];
            heading[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center);
            heading[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center);
            heading[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center);
            heading[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center);
            heading[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Sensitive Data Count"), HorizontalAlignmentType.Center);
            heading[6] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            return heading;
        }

        /// <summary>
        /// Builds one summary row in the column order of the header. Index 6 shows the liability
        /// amount, which is the per-computer figure on the regular path and the proportional share
        /// on the large-data path.
        /// </summary>
        protected virtual Paragraph[] GetRiskSummaryBodyParagraphs(Paragraph icon, Paragraph ips, Paragraph virus, String computer, int missingCriticalPatches, int sensitiveDataCount, ReportTheme theme, decimal potentialLiability)
        {
            Paragraph[] body = new Paragraph[7];
            body[0] = icon;
            body[1] = OfficeWordAPIUtil.CreateParagraph(computer, HorizontalAlignmentType.Center, false);
            body[2] = ips;
            body[3] = OfficeWordAPIUtil.CreateParagraph(missingCriticalPatches + "", HorizontalAlignmentType.Center);
            body[4] = virus;
            body[5] = OfficeWordAPIUtil.CreateParagraph(sensitiveDataCount + "", HorizontalAlignmentType.Center);
            // Currency symbol followed by the amount rounded to whole units with grouping in the
            // current thread culture. For example, 699.5 formats as 700 after the symbol.
            body[6] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0}{1:N0}", theme.CurrencySymbol, potentialLiability), HorizontalAlignmentType.Center);
            return body;
        }

        /// <summary>
        /// The totals row. The IP total counts every listed address, so a computer with two IPs
        /// adds two. The anti-virus column is left blank because it has no total.
        /// </summary>
        protected virtual Paragraph[] GetRiskSummaryFooterParagraphs(int ipAddressTotal, int missingCriticalPatchTotal, int sensitiveDataTotal, ReportTheme theme, decimal potentialLiabilityTotal)
        {
            Paragraph[] footer = new Paragraph[7];
            footer[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            footer[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Total"), HorizontalAlignmentType.Center);
            footer[2] = OfficeWordAPIUtil.CreateParagraph(ipAddressTotal + "", HorizontalAlignmentType.Center);
            footer[3] = OfficeWordAPIUtil.CreateParagraph(missingCriticalPatchTotal + "", HorizontalAlignmentType.Center);
            footer[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            footer[5] = OfficeWordAPIUtil.CreateParagraph(sensitiveDataTotal + "", HorizontalAlignmentType.Center);
            footer[6] = OfficeWordAPIUtil.CreateParagraph(String.Format("{0}{1:N0}", theme.CurrencySymbol, potentialLiabilityTotal), HorizontalAlignmentType.Center);
            return footer;
        }

        /// <summary>
        /// Hook for derived reports. When it returns true, ComputerDetailLargeData prints a file
        /// count in place of a money amount.
        /// </summary>
        protected virtual bool IsPersonalDataFileScanReport()
        {
            return false;
        }

        /// <summary>
        /// Hook that supplies the map from computer id to filename to type list for the large-data
        /// path. The base version passes false to the data query.
        /// </summary>
        protected virtual SortedDictionary<int, SortedDictionary<String, List<String>>> DataBreachGetComputerIdsAndSensitiveDataFilenamesAndTypes(AssessmentData data)
        {
            var computerIdsAndFilenamesAndPiiTypes = data.GetComputerIdsAndSensitiveDataFilenamesAndTypes(false);
            return computerIdsAndFilenamesAndPiiTypes;
        }

        /// <summary>
        /// Scores each file by the number of entries in its type list and adds every score onto
        /// totalLiabilityScore. The returned map and the total feed the two proportional money
        /// maps.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<string, int>> GetComputerIdsAndSensitiveDataFileScoringDict(ref long totalLiabilityScore, SortedDictionary<int, SortedDictionary<String, List<String>>> computerIdsAndFilenamesAndPiiTypes)
        {
            SortedDictionary<int, SortedDictionary<string, int>> rtr = new SortedDictionary<int, SortedDictionary<string, int>>();
            foreach (int computerId in computerIdsAndFilenamesAndPiiTypes.Keys)
            {
                SortedDictionary<string, int> filenameAndLiabilityScoreDict = new SortedDictionary<string, int>();
                // Every key from the source map gets an entry, even a computer with no files,
                // which keeps an empty inner dictionary.
                if (!rtr.ContainsKey(computerId))
                {
                    rtr.Add(computerId, filenameAndLiabilityScoreDict);
                }
                else
                {
                    filenameAndLiabilityScoreDict = rtr[computerId];
                }
                if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                {
                    var myDict = computerIdsAndFilenamesAndPiiTypes[computerId];

                    foreach (var kvp in myDict)
                    {
                        string filename = kvp.Key;
                        List<string> piiTypes = kvp.Value;
                        // A file's score is simply how many entries its list holds. A file with
                        // SSN and a card number scores 2.
                        int count = kvp.Value.Count;
                        int scoring = count;
                        filenameAndLiabilityScoreDict[filename] = scoring;
                        // The total accumulates across all computers, so each file's later share
                        // is measured against the whole document.
                        totalLiabilityScore = totalLiabilityScore + scoring;
                    }
                }
            }
            return rtr;
        }

        /// <summary>
        /// Gives every file its money share: its score divided by the overall score, times the
        /// total liability. It returns the result in a map keyed like the input.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<string, decimal>> GetComputerIdsAndSensitiveDataFilePartialMoneyLiabilityDict(long totalLiabilityScore, SortedDictionary<int, SortedDictionary<String, List<String>>> computerIdsAndFilenamesAndPiiTypes, decimal potentialLiabilityTotal)
        {
            SortedDictionary<int, SortedDictionary<string, decimal>> rtr = new SortedDictionary<int, SortedDictionary<string, decimal>>();
            foreach (int computerId in computerIdsAndFilenamesAndPiiTypes.Keys)
            {
                SortedDictionary<string, decimal> filenameAndLiabilityScoreDict = new SortedDictionary<string, decimal>();
                if (!rtr.ContainsKey(computerId))
                {
                    rtr.Add(computerId, filenameAndLiabilityScoreDict);
                }
                else
                {
                    filenameAndLiabilityScoreDict = rtr[computerId];
                }
                if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                {
                    var myDict = computerIdsAndFilenamesAndPiiTypes[computerId];

                    foreach (var kvp in myDict)
                    {
                        string filename = kvp.Key;
                        List<string> piiTypes = kvp.Value;
                        int count = kvp.Value.Count;
                        int scoring = count;
                        // For example, with a total score of 4 and a total of 1000, a file scoring
                        // 3 gets 0.75 × 1000 = 750. A total score of zero would make this decimal
                        // division throw as soon as any file is present.
                        var lowIntensityPartialScoring = (decimal)scoring / (decimal)totalLiabilityScore;
                        var partialLiabilityScore = lowIntensityPartialScoring * potentialLiabilityTotal;
                        filenameAndLiabilityScoreDict[filename] = partialLiabilityScore;
                    }
                }
            }
            return rtr;
        }

        /// <summary>
        /// Sums the file shares for each computer. The per-computer amounts therefore add back to
        /// potentialLiabilityTotal, apart from decimal rounding, when every file is counted.
        /// </summary>
        public static SortedDictionary<int, decimal> GetComputerIdsAndComputerPartialMoneyLiabilityDict(long totalLiabilityScore, SortedDictionary<int, SortedDictionary<String, List<String>>> computerIdsAndFilenamesAndPiiTypes, decimal potentialLiabilityTotal)
        {
            SortedDictionary<int, decimal> rtr = new SortedDictionary<int, decimal>();
            foreach (int computerId in computerIdsAndFilenamesAndPiiTypes.Keys)
            {
                if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                {
                    var myDict = computerIdsAndFilenamesAndPiiTypes[computerId];
                    decimal totalPartialLiabilityScoreForComputer = 0;

                    foreach (var kvp in myDict)
                    {
                        string filename = kvp.Key;
                        List<string> piiTypes = kvp.Value;
                        int count = kvp.Value.Count;
                        int scoring = count;
                        var lowIntensityPartialScoring = (decimal)scoring / (decimal)totalLiabilityScore;
                        var partialLiabilityScore = lowIntensityPartialScoring * potentialLiabilityTotal;
                        // Continuing the example, a computer holding files that score 3 and 1 gets
                        // 750 + 250 = 1000.
                        totalPartialLiabilityScoreForComputer += partialLiabilityScore;
                    }
                    rtr[computerId] = totalPartialLiabilityScoreForComputer;
                }
            }
            return rtr;
        }

        /// <summary>
        /// Same layout as the regular header, except that column 5 is labelled as a file count,
        /// because large-data rows count files rather than individual values.
        /// </summary>
        protected virtual Paragraph[] GetRiskSummaryHeaderParagraphsLargeData()
        {
            Paragraph[] heading = new Paragraph[7];
            heading[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center);
            heading[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center);
            heading[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center);
            heading[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center);
            heading[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Sensitive Data Files"), HorizontalAlignmentType.Center);
            heading[6] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            return heading;
        }

        /// <summary>
        /// Base reports have no EPHI. Derived reports override this, and the result is added to the
        /// sensitive counts in the tables of contents, in RiskSummary and in
        /// GetSensitiveDataValues.
        /// </summary>
        protected virtual int GetEphiCount(AssessmentData ad, int computerId)
        {
            return 0;
        }

        /// <summary>
        /// Writes the regular risk summary section and returns each computer's liability, keyed by
        /// id. The money total paragraph is added to the document before the table, even though the
        /// table rows are built first.
        /// </summary>
        private Dictionary<int, decimal> RiskSummary(WordDocument doc, AssessmentData data, List<IssueDetail> issueList, Dictionary<int, List<String>> computerIps, SortedDictionary<String, int> sortedComputers, ReportTheme theme)
        {
            Dictionary<int, decimal> rtr = new Dictionary<int, decimal>();
            // The hard-coded "2 - " prefix must match the second table of contents entry, and the
            // bookmark that follows is its link target.
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S4", "Risk Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Missing critical patch counts keyed by IP. A computer's count is the sum over all of
            // its IPs.
            Dictionary<string, int> missingCriticalPatches = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(data);

            // Computers on this list get an X mark, and all others get a check mark.
            List<int> computerIdsWithoutAntiVirus = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issueList);

            int[] TABLE_WIDTHS = GetRiskSummaryTableWidths();
            // Create a table.
            {
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Adding rows to the table
                Paragraph[] heading = GetRiskSummaryHeaderParagraphs();
                ReportModernUtil.CreateHeaderRowReportModernization(heading, TABLE_WIDTHS, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


                int ipAddressTotal = 0;
                int missingCriticalPatchesTotal = 0;
                int sensitiveDataTotal = 0;
                decimal potentialLiabilityTotal = 0;

                foreach (var kvp in sortedComputers)
                {
                    var computer = kvp.Key;
                    int computerId = kvp.Value;

                    int missingCriticalPatchesCount = 0;
                    Paragraph par = new Paragraph();
                    // Each IP is followed by a line break, so a computer with several addresses
                    // lists one address per line in one cell.
                    if (computerIps.ContainsKey(computerId))
                    {
                        foreach (string ip in computerIps[computerId])
                        {
                            par.Add(OfficeWordAPIUtil.CreateRun(ip, false, false));
                            Run run2 = new Run();
                            run2.Add(new Break());
                            par.Add(run2);
                            ipAddressTotal++;
                            if (missingCriticalPatches.ContainsKey(ip))
                            {
                                missingCriticalPatchesCount += missingCriticalPatches[ip];
                            }
                        }
                    }
                    missingCriticalPatchesTotal += missingCriticalPatchesCount;
                    bool hasVirusCheckerRunning = !computerIdsWithoutAntiVirus.Contains(computerId);
                    Paragraph virusCheckerImageOrXMark = new Paragraph();
                    if (hasVirusCheckerRunning)
                    {
                        virusCheckerImageOrXMark = OfficeWordAPIUtil.Check_Mark();
                    }
                    else
                    {
                        virusCheckerImageOrXMark = OfficeWordAPIUtil.X_Mark();
                    }
                    // The sensitive data is loaded per computer, which is the cost the large-data
                    // path avoids.
                    var sensitiveDataFilenames = data.GetSensitiveDataForComputerId(computerId);
                    int sensitiveDataCount = 0;
                    DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(sensitiveDataFilenames, ref sensitiveDataCount);
                    sensitiveDataCount += GetEphiCount(data, computerId);
                    sensitiveDataTotal += sensitiveDataCount;
                    // The liability comes from this computer's count of values plus EPHI. The row
                    // total and the returned map both use this same figure.
                    decimal potentialLiability = DataBreachLiabilityUtil.ComputeLiability(sensitiveDataCount, theme);
                    potentialLiabilityTotal += potentialLiability;
                    // If the same id appears under two labels, only the first liability is kept in
                    // the returned map.
                    if (!rtr.ContainsKey(computerId))
                    {
                        rtr.Add(computerId, potentialLiability);
                    }
                    // The bad icon is shown when any of these holds: anti-virus is missing,
                    // patches are missing, the liability is above zero, or the sensitive count is
                    // above zero. A computer with anti-virus, no missing patches and no sensitive
                    // data shows the good icon.
                    System.Drawing.Image criticalPatchesCheckerImage = !(hasVirusCheckerRunning && missingCriticalPatchesCount <= 0 && potentialLiability <= 0) || sensitiveDataCount > 0 ? Resources.breach_bad_20x20 : Resources.breach_good_20x20;
                    Paragraph icon = ChartsAndGraphs.GetParagraphFromImage(criticalPatchesCheckerImage, criticalPatchesCheckerImage.Width, criticalPatchesCheckerImage.Height, HorizontalAlignmentType.Center);

                    Paragraph[] body = GetRiskSummaryBodyParagraphs(icon, par, virusCheckerImageOrXMark, computer, missingCriticalPatchesCount, sensitiveDataCount, theme, potentialLiability);
                    ReportModernUtil.CreateRowReportModernization(body, TABLE_WIDTHS, table, "", 1);
                }

                // Adding rows to the table
                Paragraph[] footer = GetRiskSummaryFooterParagraphs(ipAddressTotal, missingCriticalPatchesTotal, sensitiveDataTotal, theme, potentialLiabilityTotal);
                ReportModernUtil.CreateRowReportModernization(footer, TABLE_WIDTHS, table, "", 1);
                // The big total paragraph is added to the body before the table, so it appears
                // above the table on the page.
                PotentialLiability(doc, theme, potentialLiabilityTotal);
                doc.Body.Add(table);
            }

            return rtr;
        }

        /// <summary>
        /// Computes the document-wide sensitive count and money total for the large-data path. The
        /// count is non-DOB PII files plus card entries plus each computer's EPHI. The money total
        /// comes from DataBreachLiabilityUtil.
        /// </summary>
        private void GetSensitiveDataValues(ref long sensitiveDataCount, out decimal potentialLiabilityTotal, ReportTheme theme, AssessmentData data, long cardEntriesCount, SortedDictionary<String, int> sortedComputers)
        {
            decimal L = DataBreachLiabilityReport2.LIABILITY_UNIT; // Cost of a data subject breach

            decimal L1 = theme.GetConvertedCurrencyAmount(L);

            var sensitiveDataCountNonDOB = data.GetPiiFilesCountExceptDOB();
            long sensitiveDataCountX = sensitiveDataCountNonDOB + cardEntriesCount;

            foreach (var kvp in sortedComputers)
            {
                var computer = kvp.Key;
                int computerId = kvp.Value;

                int ephiCount = GetEphiCount(data, computerId);
                // EPHI can only be obtained per computer, so it is summed over every sorted
                // computer.
                sensitiveDataCountX += ephiCount;
            }

            sensitiveDataCount = sensitiveDataCountX;
            potentialLiabilityTotal = DataBreachLiabilityUtil.GetPotentialLiabilityTotalMonetaryValue(data, theme);
        }

        /// <summary>
        /// Writes the large-data risk summary: the heading and bookmark, then the total amount,
        /// then the table, in that order on the page.
        /// </summary>
        private void RiskSummaryLargeData(WordDocument doc, AssessmentData data, ReportTheme theme, SortedDictionary<String, int> sortedComputers, SortedDictionary<int, SortedDictionary<String, List<String>>> computerIdsAndFilenamesAndPiiTypes, Dictionary<int, List<String>> computerIps, List<IssueDetail> issueList, decimal potentialLiabilityTotal, SortedDictionary<int, SortedDictionary<string, int>> computerIdsAndSensitiveDataFileScoringDict, SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S4", "Risk Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            PotentialLiability(doc, theme, potentialLiabilityTotal);

            RiskSummaryLargeDataTable(doc, data, theme, sortedComputers, computerIdsAndFilenamesAndPiiTypes, computerIps, issueList, potentialLiabilityTotal, computerIdsAndSensitiveDataFileScoringDict, computerIdsAndComputerPartialMoneyLiabilityDict);
        }

        /// <summary>
        /// Large-data risk table. It reads per-computer file counts and money shares from the
        /// precomputed maps instead of querying each computer's sensitive data.
        /// </summary>
        private void RiskSummaryLargeDataTable(WordDocument doc, AssessmentData data, ReportTheme theme, SortedDictionary<String, int> sortedComputers, SortedDictionary<int, SortedDictionary<String, List<String>>> computerIdsAndFilenamesAndPiiTypes, Dictionary<int, List<String>> computerIps, List<IssueDetail> issueList, decimal potentialLiabilityTotal, SortedDictionary<int, SortedDictionary<string, int>> computerIdsAndSensitiveDataFileScoringDict, SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict)
        {
            Dictionary<string, int> missingCriticalPatches = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(data);

            List<int> computerIdsWithoutAntiVirus = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issueList);

            int[] TABLE_WIDTHS = GetRiskSummaryTableWidths();
            // Create a table.
            {
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Adding rows to the table
                Paragraph[] heading = GetRiskSummaryHeaderParagraphsLargeData();
                ReportModernUtil.CreateHeaderRowReportModernization(heading, TABLE_WIDTHS, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                int ipAddressTotal = 0;
                int missingCriticalPatchesTotal = 0;
                int sensitiveDataTotal = 0;

                foreach (var kvp in sortedComputers)
                {
                    var computer = kvp.Key;
                    int computerId = kvp.Value;

                    int missingCriticalPatchesCount = 0;
                    Paragraph par = new Paragraph();
                    if (computerIps.ContainsKey(computerId))
                    {
                        foreach (string ip in computerIps[computerId])
                        {
                            par.Add(OfficeWordAPIUtil.CreateRun(ip, false, false));
                            Run run2 = new Run();
                            run2.Add(new Break());
                            par.Add(run2);
                            ipAddressTotal++;
                            if (missingCriticalPatches.ContainsKey(ip))
                            {
                                missingCriticalPatchesCount += missingCriticalPatches[ip];
                            }
                        }
                    }
                    missingCriticalPatchesTotal += missingCriticalPatchesCount;
                    bool hasVirusCheckerRunning = !computerIdsWithoutAntiVirus.Contains(computerId);
                    Paragraph virusCheckerImageOrXMark = new Paragraph();
                    if (hasVirusCheckerRunning)
                    {
                        virusCheckerImageOrXMark = OfficeWordAPIUtil.Check_Mark();
                    }
                    else
                    {
                        virusCheckerImageOrXMark = OfficeWordAPIUtil.X_Mark();
                    }

                    // A computer missing from the map shows zero files. A present computer counts
                    // its files, not the values inside them.
                    var sensitiveDataFilenames = new SortedDictionary<string, List<string>>();
                    var sensitiveDataCount = 0;
                    if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                    {
                        sensitiveDataFilenames = computerIdsAndFilenamesAndPiiTypes[computerId];
                        sensitiveDataCount = sensitiveDataFilenames.Keys.Count;
                        sensitiveDataTotal += sensitiveDataCount;
                    }

                    // Unlike the regular table, liability plays no part in choosing the icon.
                    // Missing anti-virus, missing patches or any sensitive file shows the bad
                    // icon.
                    System.Drawing.Image criticalPatchesCheckerImage = !(hasVirusCheckerRunning && missingCriticalPatchesCount <= 0) || sensitiveDataCount > 0 ? Resources.breach_bad_20x20 : Resources.breach_good_20x20;
                    Paragraph icon = ChartsAndGraphs.GetParagraphFromImage(criticalPatchesCheckerImage, criticalPatchesCheckerImage.Width, criticalPatchesCheckerImage.Height, HorizontalAlignmentType.Center);

                    // Computers without an entry show zero. Otherwise the row shows the computer's
                    // proportional share of the overall total.
                    decimal computerPotentialLiabilityTotal = 0;
                    if (computerIdsAndComputerPartialMoneyLiabilityDict.ContainsKey(computerId))
                    {
                        computerPotentialLiabilityTotal = computerIdsAndComputerPartialMoneyLiabilityDict[computerId];
                    }

                    Paragraph[] body = GetRiskSummaryBodyParagraphs(icon, par, virusCheckerImageOrXMark, computer, missingCriticalPatchesCount, sensitiveDataCount, theme, computerPotentialLiabilityTotal);
                    ReportModernUtil.CreateRowReportModernization(body, TABLE_WIDTHS, table, "", 1);
                }

                // Adding rows to the table
                Paragraph[] footer = GetRiskSummaryFooterParagraphs(ipAddressTotal, missingCriticalPatchesTotal, sensitiveDataTotal, theme, potentialLiabilityTotal);
                ReportModernUtil.CreateRowReportModernization(footer, TABLE_WIDTHS, table, "", 1);
                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Adds the centered "Total Potential Liability" label and a large dark red amount below
        /// it, followed by two empty paragraphs that separate it from what comes next.
        /// </summary>
        protected virtual void PotentialLiability(WordDocument doc, ReportTheme theme, decimal potentialLiabliityTotal)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Total Potential Liability"), HorizontalAlignmentType.Center, true);
            Paragraph p = OfficeWordAPIUtil.CreateParagraph(String.Format("{0}{1:N0}", theme.CurrencySymbol, potentialLiabliityTotal), HorizontalAlignmentType.Center, true, false, color: "red");
            OfficeApiUtil.SetParagraphTextColor(p, Color.FromArgb(150, 0, 0));
            OfficeWordAPIUtil.ChangeParagraphFontSize(p, 52);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Chart cell and liability cell widths in percent, used for each computer's chart row in
        /// ComputerDetail.
        /// </summary>
        protected virtual int[] GetComputerDetailChartPctWidth()
        {
            return new int[] { 60, 40 };
        }

        /// <summary>
        /// Adds the chart and liability cells as one row and then appends the table to the body. An
        /// override has to append the table itself, or the chart is dropped.
        /// </summary>
        protected virtual void CreateComputerDetailChartRow(WordDocument doc, Table chartTable, int[] chartPctWidth, Paragraph chartParagraph, Paragraph liabilityParagraph)
        {
            Paragraph[] chartTableRowPar = new Paragraph[2];
            chartTableRowPar[0] = chartParagraph;
            chartTableRowPar[1] = liabilityParagraph;
            ReportModernUtil.CreateRowReportModernization(chartTableRowPar, chartPctWidth, chartTable, "", 1);

            doc.Body.Add(chartTable);
        }

        /// <summary>
        /// Writes one section per computer on the regular path. Each section has an OS and IP
        /// table, a liability chart with its amount, anti-virus status, critical patch issues and
        /// sensitive data details, numbered 3.n.1 through 3.n.4.
        /// </summary>
        private void ComputerDetail(WordDocument doc, AssessmentData data, List<IssueDetail> issueList, Dictionary<int, List<String>> computerIps, SortedDictionary<String, int> sortedComputers, Dictionary<int, decimal> computerLiabilities, ReportTheme theme, string[] savedServices)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "3 - " + IL8NHelper._getstring(category, "S40", "Computer List"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("ComputerList", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The patch records are grouped by IP once. Each computer then gathers the records for
            // all of its addresses.
            Dictionary<string, List<Msba>> missingCriticalPatches = GetMissingCriticalPatchesDictionary(data);
            int sectionCount = 1;
            foreach (var kvp in sortedComputers)
            {
                var computer = kvp.Key;
                int computerId = kvp.Value;
                var sensitiveDataFilenames = data.GetSensitiveDataForComputerId(computerId);
                Computer computerDetail = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);

                // The "3 - " heading above has already started a new page, so the first computer
                // follows it directly and each later computer begins on a new page.
                if (sectionCount > 1)
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "3." + sectionCount + " - " + computer, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + " - " + computer, "Heading 1");
                }
                // The bookmark has to match the "Computer"+id names used by both table of contents
                // methods.
                OfficeWordAPIUtil.AddBookmark("Computer" + computerId, doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Create a table.
                {
                    int[] computerTABLE_WIDTHS = new int[] { 75, 25 };
                    Table computerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                    // Adding rows to the table
                    Paragraph[] headerParagraphs = new Paragraph[2];
                    headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Operating System"), HorizontalAlignmentType.Left, true);
                    headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "IP Address"), HorizontalAlignmentType.Left, true);
                    Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, computerTABLE_WIDTHS, "", computerTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    Paragraph[] bodyParagraphs = new Paragraph[2];
                    // The OS value is written bold in the wider left column. The right column
                    // stacks the IPs one per line.
                    bodyParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(computerDetail.osBestValue, HorizontalAlignmentType.Left, true);

                    // add multiple IPs with break between
                    Paragraph ipPar = new Paragraph();
                    if (computerIps.ContainsKey(computerId))
                    {
                        foreach (string ip in computerIps[computerId])
                        {
                            ipPar.Add(OfficeWordAPIUtil.CreateRun(ip, false, false));
                            Run run2 = new Run();
                            run2.Add(new Break());
                            ipPar.Add(run2);
                        }
                    }
                    bodyParagraphs[1] = ipPar;
                    ReportModernUtil.CreateRowReportModernization(bodyParagraphs, computerTABLE_WIDTHS, computerTable, "", 1);

                    doc.Body.Add(computerTable);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".1 - " + IL8NHelper._getstring(category, "S33", "Potential Liability"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // INSERT COMPUTER LIABILITY CHART/GRAPH/PIE


                // to get value to see if sensitive data files found in computer?
                int piiCnt = 0;
                // filenameCnt adds up the number of types across all files. piiCnt counts how many
                // of those types are DOB.
                int filenameCnt = 0;
                foreach (var kvp2 in sensitiveDataFilenames)
                {
                    filenameCnt += kvp2.Value.Count;
                }

                foreach (var kvp2 in sensitiveDataFilenames)
                {
                    piiCnt += kvp2.Value.Where(x => x.Key == "DOB").Count();
                }

                // When every type found is DOB, or no files exist, the computer is reported as
                // clean. For example, two files holding only DOB give 2 == 2, while a file holding
                // DOB and SSN gives 1 != 2 and draws the chart.
                if (piiCnt == filenameCnt || sensitiveDataFilenames.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "No Unprotected Data Found"), alignment: HorizontalAlignmentType.Left, foldIn: true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
                else
                {
                    // Create a table.
                    {
                        Table chartTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        int[] chartTABLE_WIDTHS = GetComputerDetailChartPctWidth();

                        Paragraph chartParagraph = new Paragraph();
                        // The legacy chart is placed at its drawn size. The other two qualities
                        // draw the larger chart and scale it to 465 wide and a third of its
                        // height. Any other quality leaves the chart paragraph empty.
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            chartParagraph = ChartsAndGraphs.GetParagraphFromImage(GetSensitiveDataLiabilityChart(_reportStyle, data, sensitiveDataFilenames), HorizontalAlignmentType.Left);
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Image sensitiveDataLiabilityChart = GetSensitiveDataLiabilityChart(_reportStyle, data, sensitiveDataFilenames);
                            chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(sensitiveDataLiabilityChart, 465, (int)sensitiveDataLiabilityChart.Height / 3, HorizontalAlignmentType.Left);
                            // The scaled variants dispose of the source image once the paragraph
                            // has been built from it.
                            sensitiveDataLiabilityChart.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Image sensitiveDataLiabilityChart = GetSensitiveDataLiabilityChart(_reportStyle, data, sensitiveDataFilenames);
                            chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(sensitiveDataLiabilityChart, 465, (int)sensitiveDataLiabilityChart.Height / 3, HorizontalAlignmentType.Left);
                            sensitiveDataLiabilityChart.Dispose();
                        }

                        Paragraph liabilityParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "Potential Liability"), HorizontalAlignmentType.Center, true);
                        Run liabilityLineBreakRun = new Run();
                        Break liabilityLineBreak = new Break();
                        liabilityLineBreakRun.Add(liabilityLineBreak);
                        liabilityParagraph.Content.Add(liabilityLineBreakRun);
                        decimal potentialLiabilityTotal = 0;
                        // The amount comes from the map that RiskSummary returned, so it matches
                        // that computer's summary row. A computer missing from the map shows zero.
                        if (computerLiabilities.ContainsKey(computerId))
                        {
                            potentialLiabilityTotal = computerLiabilities[computerId];
                        }
                        // The amount is bold, set at font size 52 and coloured dark red, the same
                        // style as the document total.
                        Run potentialLiabilityRun = OfficeWordAPIUtil.CreateRun(String.Format("{0}{1:N0}", theme.CurrencySymbol, potentialLiabilityTotal), true, false, false);
                        potentialLiabilityRun.FontSize = 52;
                        potentialLiabilityRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(Color.FromArgb(150, 0, 0)));
                        liabilityParagraph.Content.Add(potentialLiabilityRun);
                        CreateComputerDetailChartRow(doc, chartTable, chartTABLE_WIDTHS, chartParagraph, liabilityParagraph);
                    }
                }

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".2 - " + IL8NHelper._getstring(category, "S13", "Anti-virus / Anti-spyware"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The anti-virus and anti-spyware table is added under the 3.n.2 heading.
                AddSecurityAndBackupTable(doc, data, computerId, computer, savedServices);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // Patch records are gathered across all of this computer's IPs. Only entries
                // marked critical are kept later by AddPatchRangesTable.
                List<Msba> patchList = new List<Msba>();
                if (computerIps.ContainsKey(computerId))
                {
                    foreach (string ip in computerIps[computerId])
                    {
                        if (missingCriticalPatches.ContainsKey(ip))
                        {
                            patchList.AddRange(missingCriticalPatches[ip]);
                        }
                    }
                }

                // Create a table.
                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".3 - " + IL8NHelper._getstring(category, "S14", "Application Vulnerabilities"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddPatchRangesTable(doc, data, patchList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".4 - " + IL8NHelper._getstring(category, "S15", "Sensitive Data Details"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The detail tables take the data already loaded for the chart decision, so the
                // computer's sensitive data is not fetched a second time.
                AddSensitiveDataDetails(doc, data, computerId, sensitiveDataFilenames);
                sectionCount++;
            }
        }

        /// <summary>
        /// Large-data version of the computer sections. It has the same headings and tables, but it
        /// shows the precomputed money share in place of a chart, and it lists files in a single
        /// table.
        /// </summary>
        private void ComputerDetailLargeData(WordDocument doc, AssessmentData data, Dictionary<int, List<String>> computerIps, SortedDictionary<String, int> sortedComputers, ReportTheme theme, string[] savedServices, SortedDictionary<int, SortedDictionary<string, List<string>>> computerIdsAndFilenamesAndPiiTypes, SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict, SortedDictionary<int, SortedDictionary<string, decimal>> computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "3 - " + IL8NHelper._getstring(category, "S40", "Computer List"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("ComputerList", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Dictionary<string, List<Msba>> missingCriticalPatches = GetMissingCriticalPatchesDictionary(data);

            int sectionCount = 1;
            foreach (var kvp in sortedComputers)
            {
                var computer = kvp.Key;
                int computerId = kvp.Value;
                Computer computerDetail = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);

                if (sectionCount > 1)
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "3." + sectionCount + " - " + computer, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + " - " + computer, "Heading 1");
                }
                OfficeWordAPIUtil.AddBookmark("Computer" + computerId, doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Create a table.
                {
                    int[] computerTABLE_WIDTHS = new int[] { 75, 25 };
                    Table computerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                    // Adding rows to the table
                    Paragraph[] headerParagraphs = new Paragraph[2];
                    headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Operating System"), HorizontalAlignmentType.Left, true);
                    headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "IP Address"), HorizontalAlignmentType.Left, true);
                    Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, computerTABLE_WIDTHS, "", computerTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    Paragraph[] bodyParagraphs = new Paragraph[2];
                    bodyParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(computerDetail.osBestValue, HorizontalAlignmentType.Left, true);

                    // add multiple IPs with break between
                    Paragraph ipPar = new Paragraph();
                    if (computerIps.ContainsKey(computerId))
                    {
                        foreach (string ip in computerIps[computerId])
                        {
                            ipPar.Add(OfficeWordAPIUtil.CreateRun(ip, false, false));
                            Run run2 = new Run();
                            run2.Add(new Break());
                            ipPar.Add(run2);
                        }
                    }
                    bodyParagraphs[1] = ipPar;
                    ReportModernUtil.CreateRowReportModernization(bodyParagraphs, computerTABLE_WIDTHS, computerTable, "", 1);

                    doc.Body.Add(computerTable);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".1 - " + IL8NHelper._getstring(category, "S33", "Potential Liability"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // INSERT COMPUTER LIABILITY CHART/GRAPH/PIE

                decimal partialComputerLiabilityScore = 0;
                // The share is looked up from the precomputed map. A computer with no entry keeps
                // zero.
                if (computerIdsAndComputerPartialMoneyLiabilityDict.ContainsKey(computerId))
                {
                    partialComputerLiabilityScore = computerIdsAndComputerPartialMoneyLiabilityDict[computerId];
                }

                // Zero covers computers with no files, and computers whose files all scored zero.
                if (partialComputerLiabilityScore == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "No Unprotected Data Found"), alignment: HorizontalAlignmentType.Left, foldIn: true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
                else
                {
                    // Personal-data scan reports replace the money figure with a count of this
                    // computer's sensitive files.
                    if (IsPersonalDataFileScanReport())
                    {
                        SortedDictionary<string, List<string>> sensitiveDataFilenames = new SortedDictionary<string, List<string>>();
                        var sensitiveDataCount = 0;
                        if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                        {
                            sensitiveDataFilenames = computerIdsAndFilenamesAndPiiTypes[computerId];
                            sensitiveDataCount = sensitiveDataFilenames.Keys.Count;
                        }

                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S52", "Sensitive Data Files") + ": " + sensitiveDataCount, alignment: HorizontalAlignmentType.Left, foldIn: true);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                    else
                    {
                        // The label and the large dark red amount are added as a single paragraph,
                        // with no chart table around them.
                        Paragraph liabilityParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "Potential Liability"), HorizontalAlignmentType.Center, true);
                        Run liabilityLineBreakRun = new Run();
                        Break liabilityLineBreak = new Break();
                        liabilityLineBreakRun.Add(liabilityLineBreak);
                        liabilityParagraph.Content.Add(liabilityLineBreakRun);
                        Run potentialLiabilityRun = OfficeWordAPIUtil.CreateRun(String.Format("{0}{1:N0}", theme.CurrencySymbol, partialComputerLiabilityScore), true, false, false);
                        potentialLiabilityRun.FontSize = 52;
                        potentialLiabilityRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(Color.FromArgb(150, 0, 0)));
                        liabilityParagraph.Content.Add(potentialLiabilityRun);
                        doc.Body.Add(liabilityParagraph);
                    }
                }

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".2 - " + IL8NHelper._getstring(category, "S13", "Anti-virus / Anti-spyware"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                AddSecurityAndBackupTable(doc, data, computerId, computer, savedServices);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                List<Msba> patchList = new List<Msba>();
                if (computerIps.ContainsKey(computerId))
                {
                    foreach (string ip in computerIps[computerId])
                    {
                        if (missingCriticalPatches.ContainsKey(ip))
                        {
                            patchList.AddRange(missingCriticalPatches[ip]);
                        }
                    }
                }

                // Create a table.
                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".3 - " + IL8NHelper._getstring(category, "S14", "Application Vulnerabilities"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddPatchRangesTable(doc, data, patchList);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                OfficeWordAPIUtil.AddParagraphStyle(doc, "3." + sectionCount + ".4 - " + IL8NHelper._getstring(category, "S15", "Sensitive Data Details"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // All the lookup maps are passed so the file table reads from the same data as the
                // summary, without querying the computer again.
                AddSensitiveDataDetailsLargeData(doc, data, computerId, computerIdsAndFilenamesAndPiiTypes, computerIdsAndComputerPartialMoneyLiabilityDict, computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict, theme);
                sectionCount++;
            }
        }

        /// <summary>
        /// Counts sensitive values per type and draws a horizontal bar chart in the style the
        /// report's chart quality asks for. For any quality other than the three handled here, it
        /// returns null.
        /// </summary>
        public static Image GetSensitiveDataLiabilityChart(IReportStyle reportStyle, AssessmentData data, SortedDictionary<String, SortedDictionary<String, List<String>>> sensitiveDataFilenames)
        {
            Dictionary<String, int> serviceCounts = DataBreachLiabilityUtil.GetSensitiveDataCounts(data, sensitiveDataFilenames);

            // A copy of the shared label order is taken, so the chart code works on its own list.
            List<String> orderedSeriesLabels = new List<string>(DataBreachLiabilityUtil.SeriesLabels);

            Bitmap bm = null;
            if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                bm = SensitiveDataChart(serviceCounts, IL8NHelper._getstring(category, "S35", "Unprotected Data"), IL8NHelper._getstring(category, "S36", "Count by Type"), orderedSeriesLabels);
            }
            else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                bm = SensitiveDataChartBigger(serviceCounts, IL8NHelper._getstring(category, "S35", "Unprotected Data"), IL8NHelper._getstring(category, "S36", "Count by Type"), orderedSeriesLabels, false, new ChartSettings(reportStyle.GetAlphaValue()));
            }
            else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                bm = SensitiveDataChartBigger(serviceCounts, IL8NHelper._getstring(category, "S35", "Unprotected Data"), IL8NHelper._getstring(category, "S36", "Count by Type"), orderedSeriesLabels, true, new ChartSettings(reportStyle.GetAlphaValue()));
            }
            return bm;
        }

        // Draw Bar Chart
        public static Bitmap SensitiveDataChartBigger(Dictionary<String, int> items, String title, String subTitle, List<String> seriesLabels, bool is3D, ChartSettings chartSettings)
        {
            // The larger bar chart used by the Standard2D and Transparent3D qualities. Colours,
            // data and labels are built in seriesLabels order and then reversed together so that
            // they stay aligned. Fixed-position type icons are painted on a 75-pixel strip to the
            // left.
            List<Color> clrSeries = ChartsAndGraphs.BuildColorMapping(items.Count, is3D, chartSettings);

            //Create a new BarChart.
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            ((System.Windows.Forms.Control)chart).BackColor = Color.White;
            // The 3D variant uses solid bars with depth 36, and the 2D variant uses cylinder bars.
            if (is3D)
            {
                chart.BarType = BarType.Solid;
                ((AxesChart)chart).Depth3D = 36;
            }
            else
            {
                chart.BarType = BarType.Cylinder;
            }

            chart.ResizeType = ResizeType.Scale;
            chart.ChartMargins = new Margins(21, 21, 9, 0);

            ((AxesChart)chart).Horizontal = true;
            ((AxesChart)chart).XAxisSettings.DataFormat = DataFormat.Single;
            ((AxesChart)chart).XAxisSettings.LabelType = AxisLabelType.Fixed;
            ((AxesChart)chart).XAxisSettings.DrawZero = true;
            ((AxesChart)chart).XAxisSettings.DivMarkerLength = 15;
            ((AxesChart)chart).YAxisSettings.DataFormat = DataFormat.Single;
            ((AxesChart)chart).YAxisSettings.LabelType = AxisLabelType.Labels;
            ((AxesChart)chart).YAxisSettings.RotationAngle = 45;
            ((AxesChart)chart).XAxisSettings.NumberFormat = NumberFormat.Auto;

            ((AxesChart)chart).GridType = GridType.ZeroFlip;

            List<int> serieData = new List<int>();
            List<string> ylbls = new List<string>();
            List<string> topLabs = new List<string>();
            int largest = 0;
            // Every label in seriesLabels must be a key in items. A missing key makes the indexer
            // throw KeyNotFoundException.
            foreach (string severity in seriesLabels)
            {
                int cnt = items[severity];
                serieData.Add(cnt);
                if (cnt > largest)
                {
                    largest = cnt;
                }
                // The Y labels are strings of spaces, so the bars carry no text. The icons drawn
                // after rendering stand in their place.
                ylbls.Add("           ");
                topLabs.Add(cnt + "");
            }

            // All three lists are reversed together, so each count stays paired with its blank
            // label and top label.
            topLabs.Reverse();
            ylbls.Reverse();
            serieData.Reverse();

            chart.Data = serieData;
            ((AxesChart)chart).XAxisSettings.AxisLength = 1200;
            ((AxesChart)chart).XAxisSettings.MaxValue = largest * 1.10;
            // The axis runs 10% past the largest count, with a floor of 10. A largest count of 50
            // gives 55, while 5 gives 5.5, which is then raised to 10.
            if (((AxesChart)chart).XAxisSettings.MaxValue < 10)
            {
                ((AxesChart)chart).XAxisSettings.MaxValue = 10;
            }

            // Each category gets 72 units of axis length, so the chart grows with the number of
            // types.
            float hgt = items.Count * 72;
            ((AxesChart)chart).YAxisSettings.AxisLength = hgt;

            BrushCollection brushes = new BrushCollection();
            // The colours are reversed to match the reversed data, so each bar keeps the colour of
            // its type.
            clrSeries.Reverse();
            foreach (Color clr in clrSeries)
                brushes.Add(new MindFusion.Drawing.SolidBrush(clr));

            ((Chart)chart).ChartBrushes = brushes;

            // The control height is 72 per category plus 450 for titles and margins. For example,
            // 9 categories give 648 + 450 = 1098.
            int tall = (items.Count * 72) + 450;
            int wid = 1320;

            ((AxesChart)chart).YLabels = ylbls;
            ((System.Windows.Forms.Control)chart).Size = new Size(wid, tall);
            // The top labels hold the raw counts, shown at the end of each bar in a rounded
            // border. The 3D bars need a larger offset to clear their depth.
            chart.TopLabelType = LabelType.Fixed;
            chart.TopLabels = topLabs;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rounded;
            if (is3D)
            {
                chart.TopLabelOffset = 30;
            }
            else
            {
                chart.TopLabelOffset = 4;
            }

            //Create the chart image.
            if (!string.IsNullOrEmpty(title))
            {
                ((Chart)chart).TitleText = title;
                ((Chart)chart).SubTitleText = subTitle;
            }

            ExtraChartSettingsReportModernization chartSettings2 = new ExtraChartSettingsReportModernization(true, true, true, -1);
            Bitmap chartBitmap = ChartsAndGraphs.GetChartImageBigger(chart, chartSettings2);

            // Stop using chart, as everything from it has been copied out
            ((Component)chart).Dispose();

            // add saved icons to a new bitmap with chart

            Bitmap newImage = new Bitmap(chartBitmap.Width + 75, chartBitmap.Height);
            // The new image is 75 pixels wider than the chart. It is filled white, and the chart
            // is drawn starting at x = 75, leaving the strip on the left for the icons.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImage);
            System.Drawing.Brush brush = System.Drawing.Brushes.White;
            g.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, newImage.Width, newImage.Height));
            g.DrawImage(chartBitmap, 75, 0);
            // The nine icons are drawn at 72×72 at x = 30, with y = 76·k + 120 for k = 1 to 9.
            // That gives 196, 272, and so on up to 804, whatever items.Count is.
            int iconY = 76;
            int offset = 120;
            int start = 30;
            g.DrawImage(Resources.ssn, start, (iconY + offset), 72, 72);
            g.DrawImage(Resources.drivers, start, (iconY * 2) + offset, 72, 72);
            g.DrawImage(Resources.ach, start, (iconY * 3) + offset, 72, 72);
            g.DrawImage(Resources.visa, start, (iconY * 4) + offset, 72, 72);
            g.DrawImage(Resources.discover, start, (iconY * 5) + offset, 72, 72);
            g.DrawImage(Resources.mastercard, start, (iconY * 6) + offset, 72, 72);
            g.DrawImage(Resources.amex, start, (iconY * 7) + offset, 72, 72);
            g.DrawImage(Resources.dinersclub, start, (iconY * 8) + offset, 72, 72);
            g.DrawImage(Resources.othercc, start, (iconY * 9) + offset, 72, 72);

            return newImage;
        }

        // Draw Bar Chart
        public static Bitmap SensitiveDataChart(Dictionary<String, int> items, String title, String subTitle, List<String> seriesLabels)
        {
            // Now, chart image should be built based upon info.
            List<Color> clrSeries = ChartsAndGraphs.BuildColorMapping(items.Count, false, new ChartSettings());

            //Create a new BarChart.
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            ((System.Windows.Forms.Control)chart).BackColor = Color.White;
            // The legacy, smaller version of the same chart. It uses 24 units per category, a
            // 440-wide control and 24×24 icons on a 25-pixel left strip, with the same reversal
            // and axis floor rules.
            chart.BarType = BarType.Cylinder;
            chart.ResizeType = ResizeType.Scale;
            chart.ChartMargins = new Margins(7, 7, 9, 0);

            ((AxesChart)chart).Horizontal = true;
            ((AxesChart)chart).XAxisSettings.DataFormat = DataFormat.Single;
            ((AxesChart)chart).XAxisSettings.LabelType = AxisLabelType.Fixed;
            ((AxesChart)chart).XAxisSettings.DrawZero = true;
            ((AxesChart)chart).XAxisSettings.DivMarkerLength = 5;
            ((AxesChart)chart).YAxisSettings.DataFormat = DataFormat.Single;
            ((AxesChart)chart).YAxisSettings.LabelType = AxisLabelType.Labels;
            ((AxesChart)chart).YAxisSettings.RotationAngle = 45;
            ((AxesChart)chart).XAxisSettings.NumberFormat = NumberFormat.Auto;

            ((AxesChart)chart).GridType = GridType.ZeroFlip;

            List<int> serieData = new List<int>();
            List<string> ylbls = new List<string>();
            List<string> topLabs = new List<string>();
            int largest = 0;
            foreach (string severity in seriesLabels)
            {
                int cnt = items[severity];
                serieData.Add(cnt);
                if (cnt > largest)
                {
                    largest = cnt;
                }
                ylbls.Add("           ");
                topLabs.Add(cnt + "");
            }

            topLabs.Reverse();
            ylbls.Reverse();
            serieData.Reverse();

            chart.Data = serieData;
            ((AxesChart)chart).XAxisSettings.AxisLength = 400;
            ((AxesChart)chart).XAxisSettings.MaxValue = largest * 1.10;
            // Same 10% headroom and floor of 10 as the larger chart.
            if (((AxesChart)chart).XAxisSettings.MaxValue < 10)
            {
                ((AxesChart)chart).XAxisSettings.MaxValue = 10;
            }

            // Each category gets 24 units, and the control height adds 150 units for titles and
            // margins.
            float hgt = items.Count * 24;
            ((AxesChart)chart).YAxisSettings.AxisLength = hgt;

            BrushCollection brushes = new BrushCollection();
            clrSeries.Reverse();
            foreach (Color clr in clrSeries)
                brushes.Add(new MindFusion.Drawing.SolidBrush(clr));

            ((Chart)chart).ChartBrushes = brushes;

            int tall = (items.Count * 24) + 150;
            int wid = 440;

            ((AxesChart)chart).YLabels = ylbls;
            ((System.Windows.Forms.Control)chart).Size = new Size(wid, tall);
            chart.TopLabelType = LabelType.Fixed;
            chart.TopLabels = topLabs;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rounded;
            chart.TopLabelOffset = 1;

            //Create the chart image.
            if (!string.IsNullOrEmpty(title))
            {
                ((Chart)chart).TitleText = title;
                ((Chart)chart).SubTitleText = subTitle;
            }

            ExtraChartSettingsReportModernization chartSettings2 = new ExtraChartSettingsReportModernization(true, true, true, -1);
            Bitmap chartBitmap = ChartsAndGraphs.GetChartImage(chart, chartSettings2);

            // Stop using chart, as everything from it has been copied out
            ((Component)chart).Dispose();

            // add saved icons to a new bitmap with chart

            Bitmap newImage = new Bitmap(chartBitmap.Width + 25, chartBitmap.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImage);
            System.Drawing.Brush brush = System.Drawing.Brushes.White;
            g.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, newImage.Width, newImage.Height));
            // The chart is shifted 25 pixels right so that the icons fit at x = 10.
            g.DrawImage(chartBitmap, 25, 0);
            // The icons are placed at y = 26·k + 45 for k = 1 to 9, giving 71, 97, and so on up to
            // 279.
            int iconY = 26;
            int offset = 45;
            int start = 10;
            g.DrawImage(Resources.ssn, start, (iconY + offset), 24, 24);
            g.DrawImage(Resources.drivers, start, (iconY * 2) + offset, 24, 24);
            g.DrawImage(Resources.ach, start, (iconY * 3) + offset, 24, 24);
            g.DrawImage(Resources.visa, start, (iconY * 4) + offset, 24, 24);
            g.DrawImage(Resources.discover, start, (iconY * 5) + offset, 24, 24);
            g.DrawImage(Resources.mastercard, start, (iconY * 6) + offset, 24, 24);
            g.DrawImage(Resources.amex, start, (iconY * 7) + offset, 24, 24);
            g.DrawImage(Resources.dinersclub, start, (iconY * 8) + offset, 24, 24);
            g.DrawImage(Resources.othercc, start, (iconY * 9) + offset, 24, 24);

            return newImage;
        }

        /// <summary>
        /// Builds the anti-virus and anti-spyware table for one computer. There is a two-level
        /// header, and then one body row per entry, up to the longest endpoint list. The table is
        /// appended to the document, followed by a footnote when any definition status came from an
        /// installed service.
        /// </summary>
        public Table AddSecurityAndBackupTable(WordDocument assessmentDoc, AssessmentData data, int computerId, String computerLabel, string[] savedServices)
        {
            bool hasDefinitionOutput = false;

            // Colour bytes passed to GetMark for both the enabled mark and the up-to-date mark.
            byte[] GREENINTXT = new byte[] { 0x53, 0x81, 0x35 };

            // Create a table with 3 rows and 2 columns.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Adding rows to the table
            var headerRow1 = new Row();
            // Borders applied after the header rows are added: a bottom border under each group
            // title, and a right border after the anti-virus "Current" column to divide the two
            // groups.
            var tableBorder = new BottomBorder();
            tableBorder.Style = StandardBorderStyle.ThinThickMedGap;
            tableBorder.Color = OfficeWordAPIUtil.WhiteTextColor;
            
            var rightVertWhiteBorder = new RightBorder();
            rightVertWhiteBorder.Style = StandardBorderStyle.ThinThickMedGap;
            rightVertWhiteBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

            // Each group title spans three grid columns, matching the Name, On and Current cells
            // beneath it.
            Cell av1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Anti-virus"), HorizontalAlignmentType.Center, true, false, false, 50.0, "center");
            av1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            av1.GridSpan = 3;
            Cell as2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Anti-spyware"), HorizontalAlignmentType.Center, true, false, false, 50.0, "center");
            as2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            as2.GridSpan = 3;

            headerRow1.Add(av1);
            headerRow1.Add(as2);

            var headerRow2 = new Row();
            Cell av2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Name"), HorizontalAlignmentType.Center, false, false, false, 21.0);
            av2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell av3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "On"), HorizontalAlignmentType.Center, false, false, false, 5.0);
            av3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell av4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Current"), HorizontalAlignmentType.Center, false, false, false, 21.0);
            av4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell as1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Name"), HorizontalAlignmentType.Center, false, false, false, 21.0);
            as1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell as32 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "On"), HorizontalAlignmentType.Center, false, false, false, 5.0);
            as32.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Cell as4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Current"), HorizontalAlignmentType.Center, false, false, false, 21.0);
            as4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);


            headerRow2.Add(av2);
            headerRow2.Add(av3);
            headerRow2.Add(av4);
            headerRow2.Add(as1);
            headerRow2.Add(as32);
            headerRow2.Add(as4);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            // Both header rows are marked to repeat when the table breaks across pages.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerRow1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerRow2);

            av1.BottomBorder = tableBorder;
            as2.BottomBorder = tableBorder;
            av4.RightBorder = rightVertWhiteBorder;

            int procCounter = 0;
            int rowCount = 1;
            String computer = computerLabel;
            int computerNum = computerId;

            procCounter++;

            List<SecurityCenter> avList = new List<SecurityCenter>();
            List<SecurityCenter> asList = new List<SecurityCenter>();
            List<SecurityCenter> fwList = new List<SecurityCenter>();
            List<SecurityCenter> bkList = new List<SecurityCenter>();

            // Fills the four lists for this computer. Only the anti-virus and anti-spyware entries
            // are drawn, while fwList and bkList only widen maxRow.
            data.GetEndpointSoftware(computerNum, ref avList, ref asList, ref fwList, ref bkList, savedServices);

            // At least one body row is always written, so an empty result still shows the "None"
            // or WMI message.
            var maxRow = Math.Max(asList.Count, avList.Count);
            maxRow = Math.Max(maxRow, fwList.Count);
            maxRow = Math.Max(maxRow, bkList.Count);
            maxRow = Math.Max(maxRow, 1);

            if (maxRow > 0) rowCount++; //one for the header

            String nullMsg = "";
            String nullMsgStyle = "tabletext";

            string wmiWorks = "";
            // If WMI worked for this computer, an empty list really means nothing was installed
            // and is shown as a red "None". Otherwise the row explains that the scan could not
            // connect.
            data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerNum, ref wmiWorks);
            if (wmiWorks.EqualsIgnoreCase("true"))
            {
                nullMsg = IL8NHelper._getstring(category, "S27", "None");
                nullMsgStyle = "red";
            }
            else
            {
                nullMsg = IL8NHelper._getstring(category, "S51", "The scan did not return results because it was unable to connect using WMI.");
                nullMsgStyle = "tabletext";
            }

            // Row T shows entry T from each list. When one list is shorter than the other, its
            // cells on the later rows continue a vertical merge from the first row.
            for (int T = 0; T < maxRow; T++)
            {
                var bodyRow = new Row();
                // Create first table cell.
                Cell[] av = new Cell[6];

                for (int f = 0; f < av.Length; f++)
                    av[f] = new Cell(); // to prevent: System.NullReferenceException: Object reference not set to an instance of an object. at Independentsoft.Office.Word.Tables.Cell.get_Content()

                for (int f = 0; f < av.Length; f++)
                    bodyRow.Add(av[f]);

                // The row is attached to the table before its cells are filled. The cells are
                // still filled afterwards through the same references.
                ReportModernUtil.AddRowToTableReportModernization(table, bodyRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                //Scan for empty antivirus. May happen because we can't catch heartbeat. Should actually organize things better.
                SecurityCenter av1m = null;
                SecurityCenter as1m = null;
                // Index access is guarded by the count check. The empty catch also absorbs a
                // failed cast, which leaves the entry null.
                try
                {
                    if (T < avList.Count) av1m = (SecurityCenter)avList[T];
                }
                catch
                {
                }

                try
                {
                    if (T < asList.Count) as1m = (SecurityCenter)asList[T];
                }
                catch
                {
                }

                if (av1m == null)
                {
                    // Only the first row carries the empty-list message. Later rows merge into it,
                    // so the message is not repeated.
                    if (T == 0)
                    {
                        // Do full output for spacing
                        Run run = OfficeWordAPIUtil.CreateRunColor(nullMsg, false, false, color: nullMsgStyle);
                        Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false);
                        p.Add(run);
                        av[0].Add(p);
                        av[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                    }
                    else
                    {
                        av[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        av[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        av[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                }
                else
                {
                    bool avRecovered = false;
                    var runAv = OfficeWordAPIUtil.SecurityCenter_Logo();
                    // An entry whose source is not "sc" gets the installed-services logo. Its
                    // Current column shows "*" because its definition state is unknown, and this
                    // turns on the footnote.
                    if (av1m.from != "sc")
                    {
                        runAv = OfficeWordAPIUtil.InstalledServices_Logo();
                        avRecovered = true;
                    }

                    runAv.AddText(" " + av1m.Name);
                    var pAV = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, color: "tabletext");
                    pAV.Add(runAv);
                    OfficeWordAPIUtil.SetParagraphTextColor(pAV, "tabletext");
                    av[0].Add(pAV);
                    // The On column is a mark drawn from IsEnabled, and the Current column is a
                    // mark drawn from UpToDate.
                    av[1].Add(OfficeWordAPIUtil.GetMark(av1m.IsEnabled, GREENINTXT, null));
                    if (avRecovered)
                    {
                        av[2].Add(OfficeWordAPIUtil.CreateParagraph("*", HorizontalAlignmentType.Center, false));
                        hasDefinitionOutput = true;
                    }
                    else
                    {
                        av[2].Add(OfficeWordAPIUtil.GetMark(av1m.UpToDate, GREENINTXT, null));
                    }
                }

                //Scan for empty antispyware.
                if (as1m == null)
                {
                    // The anti-spyware columns 3 to 5 follow the same rules as the anti-virus
                    // columns 0 to 2 above.
                    if (T == 0)
                    {
                        // Do full output for spacing
                        Run run = OfficeWordAPIUtil.CreateRunColor(nullMsg, false, false, color: nullMsgStyle);
                        Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false);
                        p.Add(run);
                        av[3].Add(p);
                        av[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                    }
                    else
                    {
                        av[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                        av[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        av[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        av[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                }
                else
                {
                    bool asRecovered = false;
                    var asAv = OfficeWordAPIUtil.SecurityCenter_Logo();
                    if (as1m.from != "sc")
                    {
                        asAv = OfficeWordAPIUtil.InstalledServices_Logo();
                        asRecovered = true;
                    }

                    asAv.AddText(" " + as1m.Name);
                    var pAS = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, color: "tabletext");
                    pAS.Add(asAv);
                    OfficeWordAPIUtil.SetParagraphTextColor(pAS, "tabletext");
                    av[3].Add(pAS);
                    av[4].Add(OfficeWordAPIUtil.GetMark(as1m.IsEnabled, GREENINTXT, null));
                    if (asRecovered)
                    {
                        av[5].Add(OfficeWordAPIUtil.CreateParagraph("*", HorizontalAlignmentType.Center, false, false, color: "tabletext"));
                        hasDefinitionOutput = true;
                    }
                    else
                    {
                        av[5].Add(OfficeWordAPIUtil.GetMark(as1m.UpToDate, GREENINTXT, null));
                    }
                }


                // Determine if endpoint is old (Y)
                DataTable dt = new DataTable();
                // The logon fields are read again on every row. When the run date is more than 30
                // days past the best logon date, the row is shown in the "disabled" colour. For
                // example, a run 40 days after the last logon greys the row.
                data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + computerNum, ref dt);
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    string lastLogon = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string lastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(row, 1);

                    String userString = "";
                    DateTime d1 = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref userString);

                    try
                    {
                        DateTime d2 = data.runDate;
                        if (d2 > d1.AddDays(30))
                            OfficeApiUtil.SetRowTextColor(bodyRow, "disabled");
                    }
                    catch
                    {
                    }
                }

                // Columns 1, 2, 4 and 5 hold the marks. The runs in their first paragraph are
                // enlarged to size 28. Any cell whose first content is not a paragraph throws, and
                // the empty catch skips it.
                List<int> cells = new List<int>() { 1, 2, 4, 5 };
                foreach (int idx in cells)
                {
                    try
                    {
                        Cell cellX = av[idx];
                        Paragraph parg = cellX.Content[0] as Paragraph;
                        foreach (Run runX in parg.Content.OfType<Run>())
                        {
                            runX.FontSize = 28;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            } // for each row in AV => insert the table

            // The table is appended only after all rows are filled, so it follows the heading and
            // the empty paragraph written before this call.
            assessmentDoc.Body.Add(table); // insert the table

            // A single footnote explains every "*" in the table, and it is added only when at
            // least one was written.
            if (hasDefinitionOutput)
            {
                // note that an "*" means recently installed and can not be accurately assessed
                Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S37", "* Definition update status could not be determined at the time of the scan."));
                run.FontSize = 16;
                Paragraph p = new Paragraph();
                p.Add(run);
                assessmentDoc.Body.Add(p); // insert the paragraph containing text with asterisk explanation
            }

            return table;
        }

        /// <summary>
        /// Lists the critical issues from the given patch records as a three-column table, or
        /// writes "None detected." when none qualify.
        /// </summary>
        public void AddPatchRangesTable(WordDocument assessmentDoc, AssessmentData data, List<Msba> list)
        {
            // Create a flow table.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] TABLE_WIDTHS = new int[] { 37, 25, 38 };

            // Adding rows to the table
            Paragraph[] heading = new Paragraph[3];
            heading[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Issue"), HorizontalAlignmentType.Left, true);
            heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Result"), HorizontalAlignmentType.Left, true);
            heading[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Assessment"), HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(heading, TABLE_WIDTHS, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (Msba msba in list)
            {
                // Records with no issues are skipped. Within a record, only issues whose Score
                // contains "(critical)" in any letter case become rows. A null Score is skipped
                // first, so the check never runs on null.
                if (msba.IssueList.Count < 1) continue;

                for (int i = 0; i < msba.IssueList.Count; i++)
                {
                    MbsaIssue mi = msba.IssueList[i];
                    if (mi.Score == null) continue;
                    if (!mi.Score.ContainsIgnoreCase("(critical)")) continue;

                    // Adding rows to the table
                    Row dataRow2 = new Row();
                    Cell d2 = new Cell();
                    Cell score = new Cell();
                    Cell result = new Cell();
                    dataRow2.Add(d2);
                    dataRow2.Add(score);
                    dataRow2.Add(result);

                    ReportModernUtil.AddRowToTableReportModernization(table, dataRow2, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    d2.Add(OfficeWordAPIUtil.CreateParagraph(mi.Issue, HorizontalAlignmentType.Left, true, false, color: "red"));
                    score.Add(OfficeWordAPIUtil.CreateParagraph(mi.Score, HorizontalAlignmentType.Left, true, false, color: "red"));
                    result.Add(OfficeWordAPIUtil.CreateParagraph(mi.Result, HorizontalAlignmentType.Left, true, false, color: "red"));
                }
            }

            // Insert table
            if (table.Content.Count > 1)
            {
                // The header row takes one content slot, so a count above 1 means at least one
                // critical row was added.
                assessmentDoc.Body.Add(table);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S38", "None detected."), alignment: HorizontalAlignmentType.Left, foldIn: true);
            }
        }

        /// <summary>
        /// Writes one table per sensitive file: the filename and modified date, per-type count
        /// icons, then one row per masked value. DOB is skipped everywhere. At most 100 files and
        /// 100 values per file are shown, and the rest are summarized as counts.
        /// </summary>
        private void AddSensitiveDataDetails(WordDocument doc, AssessmentData data, int computerId, SortedDictionary<String, SortedDictionary<String, List<String>>> sensitiveDataFilenames)
        {
            int MAX_FILES = 100; //approximately 8k per file from nested database
            int MAX_TYPES = 100;

            bool hasDetail = false;

            int fileCounter = 0;
            int fileOverflowCounter = 0;
            foreach (String filename in sensitiveDataFilenames.Keys)
            {
                fileCounter++;
                // On the 101st file the loop stops and reports the remainder. With 130 files, that
                // gives 130 − 100 = 30 more files.
                if (fileCounter > MAX_FILES)
                {
                    fileOverflowCounter = sensitiveDataFilenames.Keys.Count - MAX_FILES;
                    break;
                }

                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] TABLE_WIDTHS = new int[] { 60, 45 };

                // Adding rows to the table
                Paragraph[] heading = new Paragraph[2];
                heading[0] = OfficeWordAPIUtil.CreateParagraph(filename, HorizontalAlignmentType.Left, true);
                heading[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
                Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(heading, TABLE_WIDTHS, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                // The header row repeats on each page when a file's table breaks across pages.
                headerRow.Header = Independentsoft.Office.ExtendedBoolean.True;

                SortedDictionary<String, List<String>> fullTypes = sensitiveDataFilenames[filename];

                Cell cell = headerRow.Content[0] as Cell;
                if (cell != null)
                {
                    // The modified date is added under the filename in the header cell, and only
                    // when one is recorded. The extra spacing applies only with report
                    // modernization.
                    string modDate = data.GetSensitiveDataFileLastModified(computerId, filename);
                    if (!string.IsNullOrEmpty(modDate))
                    {
                        string label = IL8NHelper._getstring(category, "S53", "File Last Modified") + ": " + _reportStyle.GetDateFormattedWithTime(modDate);
                        Paragraph dtpar = OfficeWordAPIUtil.CreateParagraph(label, HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(dtpar, new RunContentColor(OfficeWordAPIUtil.TableHeaderTextColor));
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            dtpar.Spacing = new Independentsoft.Office.Word.Spacing() { After = 113 };
                        cell.Add(dtpar);
                    }
                }

                Cell cell2 = headerRow.Content[1] as Cell;
                Paragraph par3 = new Paragraph();
                if (cell2 != null)
                {
                    foreach (string typeX in fullTypes.Keys)
                    {
                        // DOB is left out of the header icon summary, consistent with DOB-only
                        // files being treated as clean elsewhere.
                        if (typeX == "DOB")
                            continue;
                        System.Drawing.Image ico = DataTypeIcons.GetDataTypeIcon(typeX);
                        if (ico != null)
                        {
                            Run run1 = DataTypeIcons.GetDataTypeIcon24x24Run(typeX);
                            // Each type with a known icon adds its 24x24 icon followed by its
                            // value count in white. Types without an icon are left out of this
                            // summary.
                            Run run2 = OfficeWordAPIUtil.CreateRun(" " + fullTypes[typeX].Count(), false, false, false);
                            run2.Color = new RunContentColor(new Independentsoft.Office.Word.Color("white"));
                            par3.VerticalTextAlignment = VerticalTextAlignment.Center;
                            par3.Content.Add(run1);
                            par3.Content.Add(run2);
                        }
                    }
                }

                cell2.Content.Add(par3);

                int typeCount = 0;
                int typeOverflowCount = 0;
                // typeCount starts at zero for each file and counts values across all of that
                // file's types. The 101st and later values are only counted.
                foreach (String type in fullTypes.Keys)
                {
                    if (type == "DOB")
                        continue;

                    List<String> values = fullTypes[type];
                    // The list is sorted in place, which also reorders the list held in the
                    // caller's map.
                    values.Sort();
                    foreach (string value in values)
                    {
                        typeCount++;
                        if (typeCount > MAX_TYPES)
                        {
                            typeOverflowCount++;
                            continue;
                        }

                        Paragraph[] par = new Paragraph[2];

                        Run run1 = DataTypeIcons.GetDataTypeIcon48x48Run(type);
                        Run run2 = OfficeWordAPIUtil.CreateRun(" " + type, true, false, false);
                        Paragraph par3a = new Paragraph();
                        par3a.VerticalTextAlignment = VerticalTextAlignment.Center;
                        par3a.Add(run1);
                        par3a.Add(run2);
                        par[0] = par3a;
                        // Each value is masked by type before it is written, so raw values do not
                        // go into the document.
                        string maskedValue = DataBreachLiabilityUtil.GetMaskedData(value, type);
                        par[1] = OfficeWordAPIUtil.CreateParagraph(maskedValue, HorizontalAlignmentType.Left, true);

                        Row basicRow = ReportModernUtil.CreateRowReportModernization(par, TABLE_WIDTHS, table, "", 1);
                        basicRow.Height = new RowHeight(HeightRule.Auto, 80 * 10000000);
                        Cell dataCell = (Cell)basicRow.Content[1];
                        dataCell.VerticalAlignment = VerticalAlignmentType.Center;

                    } // for each value
                } // for each type

                // A file whose only findings are DOB produces a table with just the header. That
                // table is not added, and it does not count toward hasDetail.
                if (table.Content.Count > 1)
                {
                    doc.Body.Add(table);
                    hasDetail = true;
                }

                // The per-file overflow note appears below that file's table. For example, 130
                // values leave "30 more instances."
                if (typeOverflowCount > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, typeOverflowCount.ToString() + " more instances.", alignment: HorizontalAlignmentType.Both, foldIn: true);
                }
            }

            if (fileOverflowCounter > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, fileOverflowCounter.ToString() + " more files.", alignment: HorizontalAlignmentType.Both, foldIn: true);
            }

            // The fallback appears when no file table was added, which covers no files at all and
            // files with only DOB.
            if (!hasDetail)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "None detected."), alignment: HorizontalAlignmentType.Both, foldIn: true);
            }
        }

        /// <summary>
        /// Large-data file listing for one computer: a single table with one row per file, showing
        /// location, last-modified date (without seconds) and the sorted type names joined by
        /// commas.
        /// </summary>
        private void AddSensitiveDataDetailsLargeData(WordDocument doc, AssessmentData data, int computerId, SortedDictionary<int, SortedDictionary<string, List<string>>> computerIdsAndFilenamesAndPiiTypes, SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict, SortedDictionary<int, SortedDictionary<string, decimal>> computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict, ReportTheme theme)
        {
            int MAX_FILES = 100; //approximately 8k per file from nested database
            int MAX_TYPES = 100;

            bool hasDetail = false;

            int fileCounter = 0;
            int fileOverflowCounter = 0;

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] TABLE_WIDTHS = new int[] { 55, 20, 25 };

            Paragraph[] heading = new Paragraph[3];
            heading[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "File Location"), HorizontalAlignmentType.Left, true);
            heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "File Last Modified"), HorizontalAlignmentType.Left, true);
            heading[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S44", "Detected Data Type"), HorizontalAlignmentType.Left, true);
            Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(heading, TABLE_WIDTHS, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            SortedDictionary<String, List<String>> sensitiveDataFilenames = new SortedDictionary<string, List<string>>();
            if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
            {
                sensitiveDataFilenames = computerIdsAndFilenamesAndPiiTypes[computerId];
            }

            SortedDictionary<String, decimal> sensitiveDataFilenamesDictForLiabilityAmount = new SortedDictionary<string, decimal>();
            if (computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict.ContainsKey(computerId))
            {
                sensitiveDataFilenamesDictForLiabilityAmount = computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict[computerId];
            }

            // Files come from the precomputed map, in sorted filename order. A computer missing
            // from the map yields an empty loop.
            foreach (var kvp in sensitiveDataFilenames)
            {
                fileCounter++;

                String filename = kvp.Key;
                List<String> fullTypes = kvp.Value;
                // Sorting changes the list inside the shared map. This runs after scoring, which
                // only reads list lengths.
                fullTypes.Sort();
                string typeList = string.Join(", ", fullTypes);

                string modDate = data.GetSensitiveDataFileLastModified(computerId, filename);

                Paragraph[] body = new Paragraph[3];
                body[0] = OfficeWordAPIUtil.CreateParagraph(filename, HorizontalAlignmentType.Left);
                if (!string.IsNullOrEmpty(modDate))
                {
                    // A missing date leaves that cell blank rather than skipping the row.
                    body[1] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormattedWithTimeNoSeconds(modDate), HorizontalAlignmentType.Left);
                }
                else
                {
                    body[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                }

                Paragraph par = new Paragraph();
                body[2] = OfficeWordAPIUtil.CreateParagraph(typeList, HorizontalAlignmentType.Left);
                ReportModernUtil.CreateRowReportModernization(body, TABLE_WIDTHS, table, "", 1);

                fileCounter++;
            } // for each filename

            // Any file at all adds the table. Otherwise the "None detected." fallback below is
            // written in its place.
            if (fileCounter > 0)
            {
                doc.Body.Add(table);
                hasDetail = true;
            }

            if (fileOverflowCounter > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, fileOverflowCounter.ToString() + " more files.", alignment: HorizontalAlignmentType.Both, foldIn: true);
            }

            if (!hasDetail)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "None detected."), alignment: HorizontalAlignmentType.Both, foldIn: true);
            }
        }
    }
}
