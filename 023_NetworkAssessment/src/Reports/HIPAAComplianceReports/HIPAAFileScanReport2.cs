/*
 * Builds a landscape Word report that lists flagged files per computer, grouped by domain and then
 * under a final "No Domain" heading. GenerateAssessmentDocument sets culture and style, adds the
 * cover, and counts rows in hipaaMedicalFiles and hipaaDeepMedicalFiles. If either table has rows,
 * it writes a table of contents through AddTableOfContents, then one section per computer, each
 * holding an AddTableForComputer table. Bookmark names and section numbers are built separately in
 * the body and in the contents, so both must apply the same skip rule and naming. One
 * HIPAAFileScanReportVariables instance carries the style and the bookmark dictionary through a
 * run, and pages are saved through the PageChunkManager.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAAFileScanReport2
    {
        /// <summary>
        /// Per-run state handed from GenerateAssessmentDocumentBytes into
        /// GenerateAssessmentDocument, so separate runs never share a bookmark dictionary.
        /// </summary>
        public class HIPAAFileScanReportVariables
        {
            /// <summary>
            /// This default is replaced by the report style's alternate row colour at the start of
            /// GenerateAssessmentDocument.
            /// </summary>
            public string alternateRowColor ="FFFFDC";
            public IReportStyle _reportStyle = null;
            /// <summary>
            /// Filled by every AddBookmark call in the body, then passed to the PageChunkManager
            /// after the last chunk is saved so links across chunk files can be rewritten.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        }
        public const int domianHeadingSize = 28;
        public const string domianHeadingColor = "555555";
        public const bool withHyperLinks = true;
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };

        /// <summary>
        /// Creates fresh per-run variables and a MemoryStream, runs the generator and returns the
        /// stream's bytes.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, AssessmentData data, NetworkAssessment.Util.PageChunkManager pcm)
        {
            HIPAAFileScanReportVariables hipaaFileScanReportVariables = new HIPAAFileScanReportVariables();
            MemoryStream ms = new System.IO.MemoryStream();

            GenerateAssessmentDocument(theme, data, ms, pcm, hipaaFileScanReportVariables);
            return ms.ToArray();
        }
        /// <summary>
        /// Mutates the shared report style (landscape, header padding, report name) and the thread
        /// culture for the duration of the run.
        /// </summary>
        public static void GenerateAssessmentDocument(Customization.ReportTheme theme, AssessmentData data, System.IO.Stream outStream, NetworkAssessment.Util.PageChunkManager pcm, HIPAAFileScanReportVariables hipaaFileScanReportVariables)
        {
            // Saved so the culture can be restored at the end, after the catch block as well.
            System.Globalization.CultureInfo cult = System.Threading.Thread.CurrentThread.CurrentCulture;
            hipaaFileScanReportVariables._reportStyle = data.reportStyle;
            hipaaFileScanReportVariables.alternateRowColor = hipaaFileScanReportVariables._reportStyle.GetAlternateRowColor();
            try
            {
                // An empty culture falls back to en-US; an unknown culture name throws, lands in
                // the catch below and skips the whole report body.
                if (String.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                //Pass some values instead of someone doing it themselves
                if (string.IsNullOrEmpty(hipaaFileScanReportVariables._reportStyle.PreparedBy))
                    hipaaFileScanReportVariables._reportStyle.PreparedBy = "";
                if (string.IsNullOrEmpty(hipaaFileScanReportVariables._reportStyle.PreparedFor))
                    hipaaFileScanReportVariables._reportStyle.PreparedFor = "";
                // The page size below is taken from GetLandscapePageSize, so the orientation flag
                // is set to match it.
                hipaaFileScanReportVariables._reportStyle.IsLandscape = true;
                hipaaFileScanReportVariables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil owau = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument assessmentDoc = new WordDocument();
                PageMargins narrow = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = narrow;
                section.PageSize = hipaaFileScanReportVariables._reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = section;
              
                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                OfficeWordAPIUtil.CreateListStyle(assessmentDoc);
                hipaaFileScanReportVariables._reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, "File Scan Report", "HIPAA ASSESSMENT", data.reportStyle, theme, "");
                // Set before AddCoverTable is called on the same style object.
                hipaaFileScanReportVariables._reportStyle.ReportName = new List<string>() { "HIPAA Assessment", "File Scan Report" };
                hipaaFileScanReportVariables._reportStyle.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);


                // Both tables are counted and summed; for example 0 plain rows plus 3 deep rows
                // gives 3, so the contents and sections are produced.
                int numberOfMedicalFiles = 0;
                data.db.GetCountFromTable("hipaaMedicalFiles", "", ref numberOfMedicalFiles);
                int numberOfDeepMedicalFiles = 0;
                data.db.GetCountFromTable("hipaaDeepMedicalFiles", "", ref numberOfDeepMedicalFiles);
                numberOfMedicalFiles += numberOfDeepMedicalFiles;
                
                if (numberOfMedicalFiles > 0)
                {
                    AddTableOfContents(assessmentDoc, data);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                    // domainNumberIndex advances only for domains that have flagged computers.
                    // With domains A (none) and B (two computers), B is headed "1 - B", which
                    // matches the numbering in AddTableOfContents.
                    List<SqlDomain> domains = data.GetDomains();
                    int domainNumberIndex = 1;
                    Dictionary<int, string> computerIdsWithHipaaFiles = null;
                    foreach (SqlDomain domain in domains)
                    {
                        
                        computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(domain.id);
                        if (computerIdsWithHipaaFiles.Count < 1)
                            continue; // moving onto next domain
                        // A page break goes before every rendered domain except the first, so the
                        // first domain follows the contents page break directly.
                        if (domainNumberIndex!=1)
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        // "Domain" plus the number must equal the link target written in
                        // AddTableOfContents.
                        OfficeWordAPIUtil.AddBookmark("Domain" + domainNumberIndex.ToString(), assessmentDoc, hipaaFileScanReportVariables.bookmarkidAndTargetDict,pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainNumberIndex.ToString() + " - " + domain.Name, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        // The host list is sorted alphabetically, but the sections below walk the
                        // dictionary in its own order, so list order and section order can differ.
                        List<string> hostNames = null;
                        hostNames = computerIdsWithHipaaFiles.Values.ToList();
                        hostNames.Sort();
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, "The following systems were scanned using a deep scan that looked for potential ePHI on systems marked as not having ePHI:");
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        foreach (string hostName in hostNames)
                        {
                            // In this loop an empty paragraph precedes each list item; the
                            // no-domain loop further down has none.
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                            OfficeWordAPIUtil.AddListParagraph(assessmentDoc, hostName);
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        int indexOfComputer = 1;
                        // Sections are numbered domain.computer, e.g. "2.3 - host" for the third
                        // computer of the second rendered domain.
                        foreach (KeyValuePair<int, string> idandcompname in computerIdsWithHipaaFiles)
                        {
                            if (indexOfComputer != 1)
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                            // The bookmark "DomainName-HostName" must match the key built for the
                            // same computer in AddTableOfContents.
                            OfficeWordAPIUtil.AddBookmark(domain.Name + "-" + idandcompname.Value, assessmentDoc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainNumberIndex.ToString() + "." + indexOfComputer.ToString() + " - " + idandcompname.Value, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddTableForComputer(ref assessmentDoc, data, idandcompname.Key, pcm);
                            indexOfComputer++;
                        }
                        domainNumberIndex++;
                    }
                    // Computers returned for -1 are rendered under "No Domain" and take the next
                    // number after the last rendered domain.
                    computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(-1);
                    if (computerIdsWithHipaaFiles.Count > 0)
                    {
                        // A break is added only when at least one domain section was already
                        // written.
                        if (domainNumberIndex != 1)
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        OfficeWordAPIUtil.AddBookmark("NoDomain", assessmentDoc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainNumberIndex.ToString() + " - No Domain", "Heading 1");
                       
                        List <string> hostNames = null;
                        hostNames = computerIdsWithHipaaFiles.Values.ToList();
                        hostNames.Sort();

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, "The following systems were scanned using a deep scan that looked for potential ePHI on systems marked as not having ePHI:");
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        foreach (string hostName in hostNames)
                        {
                            OfficeWordAPIUtil.AddListParagraph(assessmentDoc, hostName);
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        int indexOfComputer = 1;
                        foreach (KeyValuePair<int, string> idandcompname in computerIdsWithHipaaFiles)
                        {
                            if (indexOfComputer != 1)
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                            // The "NoDomain-" prefix must match the prefix used for these entries
                            // in AddTableOfContents.
                            OfficeWordAPIUtil.AddBookmark("NoDomain-" + idandcompname.Value, assessmentDoc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainNumberIndex.ToString() + "." + indexOfComputer.ToString() + " - " + idandcompname.Value, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                            AddTableForComputer(ref assessmentDoc, data, idandcompname.Key, pcm);
                            indexOfComputer++;
                        }
                        domainNumberIndex++;
                    }
                }
                else
                {
                    // Shown instead of contents and sections when both tables are empty.
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, "No ePHI detected during file scan.");
                }
                // Saving the last chunk comes before the bookmark rewrite, and both follow every
                // AddBookmark call, so the dictionary is complete.
                pcm.SaveChunk(assessmentDoc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(hipaaFileScanReportVariables.bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Any failure is written to the console and swallowed, so the caller gets no
                // exception and the output stops where the error occurred.
                Console.WriteLine(ex.ToString());
            }
            // Runs after both the normal and the failed path, restoring the caller's culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = cult;
        }

        /// <summary>
        /// Walks the same domain list with the same skip rule as the body, so the contents numbers
        /// and bookmark targets line up with the headings. One branch is used when report
        /// modernization is enabled and another when it is not.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, AssessmentData data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            List<SqlDomain> domains = data.GetDomains();
            int domainNumber = 1;
            Dictionary<int, string> computerIdsWithHipaaFiles = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                foreach (SqlDomain domain in domains)
                {
                    computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(domain.id);
                    if (computerIdsWithHipaaFiles.Count < 1)
                        continue;
                    // Pairs of bookmark name and label, e.g. ("Corp-PC01", "1.2 PC01") for the
                    // second computer of the first listed domain.
                    List<KeyValuePair<string, string>> bookmarksAndInnerText = new List<KeyValuePair<string, string>>();
                    var index = 1;
                    foreach (KeyValuePair<int, string> pair in computerIdsWithHipaaFiles)
                    {
                        bookmarksAndInnerText.Add(new KeyValuePair<string, string>(domain.Name + "-" + pair.Value, domainNumber.ToString() + "." + index.ToString() + " " + pair.Value));
                        index++;
                    }
                    // One call writes the domain link and its nested computer links.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + domainNumber.ToString(), domain.name, domainNumber, doc, bookmarksAndInnerText);
                    domainNumber++;
                }
                // The no-domain group is listed last and numbered after the domains, matching the
                // body.
                computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(-1);
                if (computerIdsWithHipaaFiles.Count > 0)
                {
                    List<KeyValuePair<string, string>> bookmarksAndInnerText = new List<KeyValuePair<string, string>>();
                    var index = 1;
                    foreach (KeyValuePair<int, string> pair in computerIdsWithHipaaFiles)
                    {
                        bookmarksAndInnerText.Add(new KeyValuePair<string, string>("NoDomain-" + pair.Value, domainNumber.ToString() + "." + index.ToString() + " " + pair.Value));
                        index++;
                    }
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("NoDomain", "No Domain", domainNumber, doc, bookmarksAndInnerText);
                    domainNumber++;
                }
            }
            else
            {
                // Here the domain link gets the prefix "1 - " and each computer link gets "1.2 - "
                // at indent level 1.
                foreach (SqlDomain domain in domains)
                {
                    computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(domain.id);
                    if (computerIdsWithHipaaFiles.Count < 1)
                        continue;
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domainNumber.ToString(), domain.Name, domainNumber.ToString() + " - ", doc);
                    var index = 1;
                    foreach (KeyValuePair<int, string> pair in computerIdsWithHipaaFiles)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + "-" + pair.Value, pair.Value, domainNumber.ToString() + "." + index.ToString() + " - ", doc, 1);
                        index++;
                    }
                    domainNumber++;
                }
                computerIdsWithHipaaFiles = data.GetComputersWithHipaaMedicalFiles(-1);
                if (computerIdsWithHipaaFiles.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", "No Domain", domainNumber.ToString() + " - ", doc);
                    var index = 1;
                    foreach (KeyValuePair<int, string> pair in computerIdsWithHipaaFiles)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain-" + pair.Value, pair.Value, domainNumber.ToString() + "." + index.ToString() + " - ", doc, 1);
                        index++;
                    }
                    domainNumber++;
                }
            }
        }
        /// <summary>
        /// Builds a three-column table (file name, full path, triggers) for one computer. Plain
        /// matches come first, then deep-scan matches, and the table is added to the document
        /// through the PageChunkManager.
        /// </summary>
        public static void AddTableForComputer(ref WordDocument assessmentDoc, AssessmentData data, int computerId, NetworkAssessment.Util.PageChunkManager pcm)
        {
            var medicalFilesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] widths = new int[] { 25, 50, 25 };

            // Header widths 25, 50 and 25 add up to 100, and the data cells below use the same
            // widths.
            Cell cell1 = OfficeWordAPIUtil.CreateCell("Filename", HorizontalAlignmentType.Center, true, false, false, 25);

            Cell cell2 = OfficeWordAPIUtil.CreateCell("Full Path", HorizontalAlignmentType.Center, true, false, false, 50);
            Cell cell3 = OfficeWordAPIUtil.CreateCell("Triggers", HorizontalAlignmentType.Center, true, false, false, 25);

            Row row = new Row();
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);

            ReportModernUtil.AddHeaderRowToTableReportModernization(medicalFilesTable, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
            int rowsAdded = 1;
            // Used to drop repeated file names, but only among rows of the first query; deep-scan
            // rows are not checked against it.
            List<string> filenames = new List<string>();
            DataTable dt = new DataTable();

            // The integer id is concatenated into the SQL text.
            data.db.GetDataTable("select filename, matchingRegex from hipaaMedicalFiles where computerId = " + computerId.ToString(), ref dt);
            foreach (DataRow row2 in dt.Rows)
            {
                //hold on to these;
                Paragraph cell21 = new Independentsoft.Office.Word.Paragraph();
                Paragraph cell22 = new Independentsoft.Office.Word.Paragraph();
                Paragraph cell23 = new Independentsoft.Office.Word.Paragraph();

                var filename = SQLiteDatabase.GetStringFromDataRow(row2, "filename");
                if (filenames.Contains(filename))
                    continue; // to stop duplicates
                filenames.Add(filename);

                var matchingRegex = SQLiteDatabase.GetStringFromDataRow(row2, "matchingRegex");
                var filename2 = "";
                // LastIndexOf returns -1 when there is no backslash, so Substring(0) keeps the
                // whole name; "C:\a\b.txt" gives "b.txt".
                var lastSlash = filename.LastIndexOf('\\'); //add as a char
                filename2 = filename.Substring(lastSlash + 1);

                // The file name cell bolds the part that matched the stored pattern.
                cell21 = GetParagraphWithBoldedText(filename2, matchingRegex);

                // Rows from this table always show the same fixed trigger text.
                cell23 = OfficeWordAPIUtil.CreateParagraph("Medical File Indicator", HorizontalAlignmentType.Center);


                Run run = OfficeWordAPIUtil.CreateRun(filename);
                cell22.Add(run);

                Cell temp = OfficeWordAPIUtil.CreateCell(cell21, 25);

                Cell temp2 = OfficeWordAPIUtil.CreateCell(cell22, 50);
                Cell temp3 = OfficeWordAPIUtil.CreateCell(cell23, 25);

                Row row3 = new Row();
                row3.Add(temp);
                row3.Add(temp2);
                row3.Add(temp3);

                ReportModernUtil.AddRowToTableReportModernization(medicalFilesTable, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                rowsAdded++;
            }
            // Rows from the first query are cleared before the same DataTable is reused for the
            // deep-scan query.
            dt.Clear();

            var thisrowrelevantrowify = new List<string>();
            // A fixed en-US TextInfo keeps title casing the same whatever the thread culture is.
            System.Globalization.TextInfo ti = new CultureInfo("en-US", false).TextInfo;
            // Triggers that exactly equal one of these terms (same case, no trimming) collapse
            // into a single "Medical Terms" entry instead of being listed.
            thisrowrelevantrowify = new List<string>() { "mrn", "medical record number", "date of discharge", "date of admission", "dob", "date of birth", "social security number", "ssn", "last name", "first name" };

            data.db.GetDataTable("select filename, matchingExtension, matchingTriggers from hipaaDeepMedicalFiles where computerId = " + computerId.ToString(), ref dt);
            foreach (DataRow row2 in dt.Rows)
            {
                Paragraph cell21 = new Independentsoft.Office.Word.Paragraph();
                Paragraph cell22 = new Independentsoft.Office.Word.Paragraph();
                Paragraph cell23 = new Independentsoft.Office.Word.Paragraph();

                var filename = SQLiteDatabase.GetStringFromDataRow(row2, "filename");
                var matchingExtension = SQLiteDatabase.GetStringFromDataRow(row2, "matchingExtension");
                var matchingTriggers = SQLiteDatabase.GetStringFromDataRow(row2, "matchingTriggers");

                var filename2 = "";
                var lastSlash = filename.LastIndexOf('\\'); //add as a char
                filename2 = filename.Substring(lastSlash + 1);

                // Deep-scan file names are shown centred with no bold highlight.
                cell21 = OfficeWordAPIUtil.CreateParagraph(filename2, HorizontalAlignmentType.Center);

                bool hasMedRelevantString = false;
                bool hasFuzzyString = false;

                List<string> extsAndTrigs = new List<string>();

                // The extension, when present, is always the first entry in the triggers text.
                if (!String.IsNullOrEmpty(matchingExtension))
                {
                    extsAndTrigs.Add(matchingExtension);
                }
                if (!String.IsNullOrEmpty(matchingTriggers))
                {
                    // Split does not trim, so " dob" fails the exact match and is listed as "
                    // Dob".
                    foreach (var trigger in matchingTriggers.Split(','))
                    {
                        if (thisrowrelevantrowify.Contains(trigger))
                        {
                            hasMedRelevantString = true;
                        }
                        else
                        {
                            hasFuzzyString = true;
                            // "patient id" becomes "Patient Id"; the duplicate check uses the
                            // title-cased form.
                            var toTT = ti.ToTitleCase(trigger);
                            if (!extsAndTrigs.Contains(toTT))
                            {
                                extsAndTrigs.Add(ti.ToTitleCase(toTT));
                            }
                        }
                    }
                    if (hasMedRelevantString)
                    {
                        extsAndTrigs.Add("Medical Terms");
                    }
                }

                // A row is added only when at least one trigger was present, so a file with an
                // extension but no triggers gets no row.
                if (hasFuzzyString || hasMedRelevantString)
                {
                    for (var i = 0; i < extsAndTrigs.Count; i++)
                    {
                        // Any three-character entry is upper-cased, e.g. extension "pdf" gives
                        // "PDF", and a trigger "abc" gives "Abc" and then "ABC".
                        if (extsAndTrigs[i].Length == 3)
                        {
                            extsAndTrigs[i] = extsAndTrigs[i].ToUpper();
                        }
                    }
                    // ["PDF", "Patient Id", "Medical Terms"] joins to "PDF, Patient Id, Medical
                    // Terms"; a trailing comma left after Trim is removed.
                    var finalTermsIdentifiedAtPath = string.Join(", ", extsAndTrigs).Trim();
                    if (finalTermsIdentifiedAtPath.EndsWith(","))
                    {
                        var sb = new StringBuilder(finalTermsIdentifiedAtPath);
                        sb.Length -= 1;
                        finalTermsIdentifiedAtPath = sb.ToString();
                    }
                    cell23 = OfficeWordAPIUtil.CreateParagraph(finalTermsIdentifiedAtPath, HorizontalAlignmentType.Center);


                    Run run = OfficeWordAPIUtil.CreateRun(filename);
                    cell22.Add(run);

                    Cell temp = OfficeWordAPIUtil.CreateCell(cell21, 25);
                    Cell temp2 = OfficeWordAPIUtil.CreateCell(cell22, 50);
                    Cell temp3 = OfficeWordAPIUtil.CreateCell(cell23, 25);

                    Row row3 = new Row();
                    row3.Add(temp);
                    row3.Add(temp2);
                    row3.Add(temp3);

                    ReportModernUtil.AddRowToTableReportModernization(medicalFilesTable, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    rowsAdded++;
                }
            }
            // Text size is applied once all rows are in, just before the table is added to the
            // document.
            OfficeWordAPIUtil.TableTextSize(medicalFilesTable);
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, medicalFilesTable, 1);

        }
        /// <summary>
        /// Splits text around the first case-insensitive match of the pattern into up to three
        /// runs, with the matched part bold. For "patient_data.xlsx" and the pattern "patient", it
        /// gives bold "patient" followed by plain "_data.xlsx".
        /// </summary>
        public static Paragraph GetParagraphWithBoldedText(string text, string matchingRegex)
        {
            Paragraph paragraph2 = new Paragraph();
            // An invalid pattern throws while the Regex is being built, before any run is added,
            // so the paragraph comes back empty.
            try
            {
                Regex regex = new Regex(matchingRegex, RegexOptions.IgnoreCase);
                Match match = regex.Match(text);

                if (match.Success)
                {
                    var matchString = match.ToString();
                    // A match at the start needs only two runs, the bold match and the rest.
                    if (match.Index == 0)
                    {
                        Run run = OfficeWordAPIUtil.CreateRun(matchString, true);
                        paragraph2.Add(run);

                        Run run2 = OfficeWordAPIUtil.CreateRun(text.Substring(matchString.Length));
                        paragraph2.Add(run2);
                    }
                    else
                    {

                        // Text before the match, then the bold match, then the text after it.
                        Run run3 = OfficeWordAPIUtil.CreateRun(text.Substring(0, match.Index));
                        paragraph2.Add(run3);

                        Run run = OfficeWordAPIUtil.CreateRun(matchString, true);
                        paragraph2.Add(run);

                        Run run2 = OfficeWordAPIUtil.CreateRun(text.Substring(match.Index + matchString.Length));
                        paragraph2.Add(run2);
                    }

                }
                else
                {
                    // Without a match the whole text goes into one plain run.
                    Run run = new Run(text);
                    paragraph2.Add(run);
                }
            }
            catch
            {

            }
            return paragraph2;
        }

    }
}
