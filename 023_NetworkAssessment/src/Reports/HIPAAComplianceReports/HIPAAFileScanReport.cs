using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.Threading;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAAFileScanReport
    {
        public const int domianHeadingSize = 28;
        public const string domianHeadingColor = "555555";
        public const bool withHyperLinks = true;

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm)
        {
            // A fresh variables object per call keeps the bookmark id dictionary from carrying
            // over between reports.
            HIPAAFileScanReport2.HIPAAFileScanReportVariables hipaaFileScanReportVariables = new HIPAAFileScanReport2.HIPAAFileScanReportVariables();

            MemoryStream ms = new MemoryStream();
            // The document is written through the page chunk manager and the stream is never
            // passed to it, so these bytes come only from whatever is written to the stream here.
            GenerateAssessmentDocument(theme, data, ms, pcm, hipaaFileScanReportVariables);
            return ms.ToArray();
        }
        /// <summary>
        /// Generates the file scan report and saves it through the page chunk manager
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm, HIPAAFileScanReport2.HIPAAFileScanReportVariables hipaaFileScanReportVariables)
        {
            //Culture Info is for setting the Currency Symbol and Currency positive and Currency negative
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // The thread culture is swapped for the report's culture below and restored after the
            // try/catch, so number and date formatting follow the report and not the host.
            hipaaFileScanReportVariables._reportStyle = data.reportStyle;

            hipaaFileScanReportVariables.alternateRowColor = hipaaFileScanReportVariables._reportStyle.GetAlternateRowColor();
            try
            {
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                if (string.IsNullOrEmpty(hipaaFileScanReportVariables._reportStyle.PreparedBy))
                    hipaaFileScanReportVariables._reportStyle.PreparedBy = "";
                if (string.IsNullOrEmpty(hipaaFileScanReportVariables._reportStyle.PreparedFor))
                    hipaaFileScanReportVariables._reportStyle.PreparedFor = "";

                // The section page size below is read after this flag is set, so the page is
                // always landscape.
                hipaaFileScanReportVariables._reportStyle.IsLandscape = true;
                hipaaFileScanReportVariables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil officeWordApiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = hipaaFileScanReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                hipaaFileScanReportVariables._reportStyle.SetHeadersAndFooters(doc, "File Scan Report", "HIPAA ASSESSMENT");
                hipaaFileScanReportVariables._reportStyle.ReportName = new List<string>() { "HIPAA Assessment", "File Scan Report" };
                hipaaFileScanReportVariables._reportStyle.AddCoverTable(doc);

                // The cover goes in its own chunk before the count check, so even an empty report
                // has a cover page.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                //get count of files with ophi. if 0, no files were found
                int numberOfFilesFound = 0;

                //check count of hipaaMedicalfiles
                data.db.GetCountFromTable("hipaaMedicalFiles", "", ref numberOfFilesFound);
                //check count of hipaaDeepMedicalFiles
                int numDeepMedicalFiles = 0;
                // The report counts as having findings when either table has rows, even if one of
                // them is empty.
                data.db.GetCountFromTable("hipaaDeepMedicalFiles", "", ref numDeepMedicalFiles);
                //add results of hipaaMedicalFiles count and hipaaDeepMedicalFiles count
                numberOfFilesFound += numDeepMedicalFiles;

                if (numberOfFilesFound > 0)
                {
                    // The table of contents walks domains and computers in the same order and with
                    // the same skip rules as the body below. Its link targets and numbers only
                    // line up with the body's bookmarks and headings while both loops stay in
                    // step.
                    AddTableOfContents(doc, data);

                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                    List<SqlDomain> domains = data.GetDomains();
                    int domainNo = 1;
                    // Reused for each domain and then for the computers with no domain.
                    Dictionary<int, string> computersWithPHI_Files = null;
                    //Each Domain
                    foreach (SqlDomain d in domains)
                    {
                        //Skip to next domain is domain does not contain any computers
                        computersWithPHI_Files = data.GetComputersWithHipaaMedicalFiles(d.id);
                        // Domains with no flagged computers are skipped without using up a number,
                        // so numbering stays gapless, such as 1, 2, 3 for three non-empty domains
                        // out of five.
                        if (computersWithPHI_Files.Count < 1)
                            continue;

                        // No break before the first domain, because a chunk break already follows
                        // the table of contents.
                        if (domainNo != 1)
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                        // The bookmark name must be identical to the one AddTableOfContents links
                        // to for this domain.
                        OfficeWordAPIUtil.AddBookmark("Domain" + domainNo.ToString(), doc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, domainNo.ToString() + " - " + d.Name, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        List<string> hostnames = computersWithPHI_Files.Values.ToList();
                        // Only this summary list is sorted. The per-computer sections below follow
                        // the dictionary's enumeration order, which matches the table of contents
                        // numbering.
                        hostnames.Sort();
                        
                        string text = "The following systems were scanned using a deep scan that looked for potential ePHI on systems marked as not having ePHI:";
                        OfficeWordAPIUtil.AddParagraph(doc, text);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (string s in hostnames)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddListParagraph(doc, s, 0, false, "black", false, false, false);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);


                        int computerNumber = 1;
                        // The key is the computer id used to query its files, and the value is the
                        // hostname shown in headings and bookmarks.
                        foreach (var kLP in computersWithPHI_Files)
                        {
                            if (computerNumber != 1)
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                            // Bookmark is "<domain name>-<hostname>", matching the link target
                            // built in AddTableOfContents.
                            OfficeWordAPIUtil.AddBookmark(d.Name + "-" + kLP.Value, doc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, domainNo.ToString() + "." + computerNumber.ToString() + " - " + kLP.Value, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            //table of files on that machine
                            AddTableForComputer(ref doc, data, kLP.Key, pcm);
                            computerNumber++;
                        }
                        domainNo++;
                    }
                    //////For machines that don't have a domain///////
                    //All of the parameters are set the same as they were for the machines with a domain in the foreach loop above
                    computersWithPHI_Files = data.GetComputersWithHipaaMedicalFiles(-1);
                    if (computersWithPHI_Files.Count > 0)
                    {
                        if (domainNo != 1)
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                        // "NoDomain" and "NoDomain-<hostname>" must match the link targets in
                        // AddTableOfContents.
                        OfficeWordAPIUtil.AddBookmark("NoDomain", doc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, domainNo.ToString() + " - No Domain", "Heading 1");
                        List<string> hostnames = computersWithPHI_Files.Values.ToList();
                        hostnames.Sort();
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        string text = "The following systems were scanned using a deep scan that looked for potential ePHI on systems marked as not having ePHI:";
                        OfficeWordAPIUtil.AddParagraph(doc, text);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (string s in hostnames)
                        {
                            OfficeWordAPIUtil.AddListParagraph(doc, s, 0, false, "black", false, false, false);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        int computerNumber = 1;
                        foreach (var kLP in computersWithPHI_Files)
                        {
                            if (computerNumber != 1)
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                            OfficeWordAPIUtil.AddBookmark("NoDomain-" + kLP.Value, doc, hipaaFileScanReportVariables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, domainNo.ToString() + "." + computerNumber.ToString() + " - " + kLP.Value, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            //table of files on that machine
                            AddTableForComputer(ref doc, data, kLP.Key, pcm);
                            computerNumber++;
                        }
                        domainNo++;
                    }
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, "No ePHI detected during file scan.");
                }

                // The last chunk must be saved before the first file's bookmarks are rewritten, so
                // that every bookmark id and target has been recorded.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(hipaaFileScanReportVariables.bookmarkidAndTargetDict);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }

            // Runs whether or not the try block threw, so the caller's culture is always put back.
            Thread.CurrentThread.CurrentCulture = ci;
        }

        public static XNamespace ns = (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };

        /// <summary>
        //  Adds a table of contents with a link to each domain and each computer that has files found during the file scan or deep scan
        ///</summary>
        public static void AddTableOfContents(WordDocument doc, AssessmentData data)
        {
            //add Table of Contents Heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //get domains
            List<SqlDomain> domains = data.GetDomains();

            int domainNo = 1;
            Dictionary<int, string> computersWithPHI_Files = null;

            //Each Domain
            foreach (SqlDomain d in domains)
            {
                computersWithPHI_Files = data.GetComputersWithHipaaMedicalFiles(d.id);
                //no computers with medical files in this domain, goto next domain
                if(computersWithPHI_Files.Count < 1)
                    continue;
                //add link to the table of contents
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domainNo.ToString(), d.Name, domainNo.ToString() + " - ", doc);
                // Numbering restarts at 1 in each domain, giving links such as "2.3 - " for the
                // third computer of the second listed domain.
                int computerNumber = 1;
                //list the computers in each domain
                foreach (var kLP in computersWithPHI_Files)
                {
                    //add link to the table of contents
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(d.Name + "-" + kLP.Value, kLP.Value, domainNo.ToString() + "." + computerNumber.ToString() + " - ", doc, 1);

                    computerNumber++;
                }

                domainNo++;
            }
            // Uses the same -1 lookup as the body, so the "No Domain" entry takes the number after
            // the last non-empty domain.
            computersWithPHI_Files = data.GetComputersWithHipaaMedicalFiles(-1);
            if(computersWithPHI_Files.Count > 0)
            {
                //add link to the table of contents
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", "No Domain", domainNo.ToString() + " - ", doc);
                int computerNumber = 1;
                //list computers with no domain
                foreach (var kLP in computersWithPHI_Files)
                {
                    //add link to the table of contents
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain-" + kLP.Value, kLP.Value, domainNo.ToString() + "." + computerNumber.ToString() + " - ", doc, 1);

                    computerNumber++;
                }

                domainNo++;
            }
        }

        /// <summary>
        //  Adds a table with a list of all the files found during the file scan/deep scan for the specified computer
        ///</summary>
        public static void AddTableForComputer(ref WordDocument assessmentDoc, AssessmentData data, int computerId, PageChunkManager pcm)
        {
            //create a word table for the computer
            Table table = OfficeWordAPIUtil.BasicTable();

            //row should have 3 columns. 
            int[] colWidths = { 25, 50, 25 };

            //cell formatting for the first header cell
            Cell firstHeaderCell = OfficeWordAPIUtil.CreateCell("Filename",
                HorizontalAlignmentType.Center, true, false, false, 25);
            //cell formatting for the second header cell
            Cell secondHeaderCell = OfficeWordAPIUtil.CreateCell("Full Path",
                HorizontalAlignmentType.Center, true, false, false, 50);
            //cell formatting for the third header cell
            Cell thirdHeaderCell = OfficeWordAPIUtil.CreateCell("Triggers",
                HorizontalAlignmentType.Center, true, false, false, 25);

            //create header row for table
            Row descriptionRow = new Row();
            descriptionRow.Add(firstHeaderCell);
            descriptionRow.Add(secondHeaderCell);
            descriptionRow.Add(thirdHeaderCell);

            //add the header row to the table
            OfficeWordAPIUtil.AddHeaderRowToTable(table, descriptionRow, 0);

            // Counted, but it has no effect on the output.
            int rowNumber = 1;

            //create an empty list of filenames to be compared against when listing {OSHA,FERPA,GLBA,HIPAA} files 
            List<string> ophiFiles = new List<string>();
            //load HIPAA files for specific computer into dataTable from database
            DataTable dt = new DataTable();
            // Rows from the standard scan come with the regex that matched. That regex is used to
            // bold the matching part of the file name.
            data.db.GetDataTable("select filename, matchingRegex from hipaaMedicalFiles where computerId = "+ computerId.ToString(), ref dt);
            foreach (DataRow dr in dt.Rows)
             {
                //fresh paragraph for each file
                Paragraph filenameParagraph = new Paragraph();
                Paragraph pathParagraph = new Paragraph();
                Paragraph detailsParagraph = new Paragraph();

                //variable to hold the current filename
                string path = SQLiteDatabase.GetStringFromDataRow(dr, "filename");

                //check if file has already been added to our list before moving on
                if (ophiFiles.Contains(path))
                    continue;

                //add filename to list
                ophiFiles.Add(path);

                string matchingRegex= SQLiteDatabase.GetStringFromDataRow(dr, "matchingRegex");
                string file = "";
                // When the path has no backslash, LastIndexOf returns -1, so the whole path
                // becomes the file name.
                int lastBackSlash = path.LastIndexOf('\\');
                file = path.Substring(lastBackSlash + 1);

                filenameParagraph = GetParagraphWithBoldedText(file, matchingRegex);

                detailsParagraph = OfficeWordAPIUtil.CreateParagraph("Medical File Indicator", HorizontalAlignmentType.Center, false, false, false);

                //create a run with the full path
                Run runB = OfficeWordAPIUtil.CreateRun(path, false, false, false);

                pathParagraph.Add(runB);

                //cell formatting for the first table cell
                Cell firstCell = OfficeWordAPIUtil.CreateCell(filenameParagraph, 25);
                //cell formatting for the second table cell
                Cell secondCell = OfficeWordAPIUtil.CreateCell(pathParagraph, 50);
                //cell formatting for the third table cell
                Cell thirdCell = OfficeWordAPIUtil.CreateCell(detailsParagraph, 25);

                //create a row with all the cells
                Row row = new Row();
                row.Add(firstCell);
                row.Add(secondCell);
                row.Add(thirdCell);

                //add the row to the table
                OfficeWordAPIUtil.AddRowToTable(table, row, 1);

                rowNumber++;

            }

            dt.Clear();
            //don't report if filename or triggers contains any of the following
            List<string> eximpCautionsToDiscard = new List<string>() { "mrn", "medical record number", "date of discharge", "date of admission", "dob", "date of birth",
            "social security number", "ssn", "last name", "first name" };

            //load hipaaDeepMedicalFiles table from database.  table contains found files matching the OPHI patterns after the deep scan was run
            //matchingExtension could be null
            //matchingTriggers is a comma separated list and could be null
            data.db.GetDataTable("select filename, matchingExtension, matchingTriggers from hipaaDeepMedicalFiles where computerId = " + computerId.ToString(), ref dt);

            // A fixed en-US TextInfo keeps title casing the same whatever culture the report runs
            // under.
            TextInfo tInfo = new CultureInfo("en-US", false).TextInfo;

            foreach (DataRow dr in dt.Rows)
            {
                //fresh paragraph for each file
                Paragraph filenameParagraph = new Paragraph();
                Paragraph pathParagraph = new Paragraph();
                Paragraph detailsParagraph = new Paragraph();

                //variable to hold the current filename
                string path = SQLiteDatabase.GetStringFromDataRow(dr, "filename");

                string ophiExtensionsFound = SQLiteDatabase.GetStringFromDataRow(dr, "matchingExtension");
                string ophiTriggersFound = SQLiteDatabase.GetStringFromDataRow(dr, "matchingTriggers");
                string file = "";
                int lastBackSlash = path.LastIndexOf('\\');
                file = path.Substring(lastBackSlash + 1);

                filenameParagraph = OfficeWordAPIUtil.CreateParagraph(file, HorizontalAlignmentType.Center, false, false, false);

                // The extension goes first, then the triggers in stored order, then "Medical
                // Terms" last if any listed term matched.
                List<string> fileIndicators = new List<string>();
                if (!string.IsNullOrEmpty(ophiExtensionsFound))
                {
                    fileIndicators.Add(ophiExtensionsFound);
                }

                bool foundMedTerm = false;
                bool foundOther = false;
                if (!string.IsNullOrEmpty(ophiTriggersFound))
                {
                    foreach (string trigger in ophiTriggersFound.Split(','))
                    {
                        if(eximpCautionsToDiscard.Contains(trigger))
                        {
                            foundMedTerm = true;
                        }
                        else
                        {
                            foundOther = true;
                            //get rid of variations of the same trigger
                            //ssn => Ssn and SSN
                            string triggerToAdd = tInfo.ToTitleCase(trigger);
                            if (!fileIndicators.Contains(triggerToAdd))
                                fileIndicators.Add(tInfo.ToTitleCase(triggerToAdd));
                        }
                    }

                    //if one or more trigger that is flagged as eximp is found for a file, don't list each separately, but rather list as Medical Terms
                    if(foundMedTerm)
                        fileIndicators.Add("Medical Terms");
                }

                //if there are no found ophi indicators for the file after discarding the eximp triggers, don't add it to the list
                if (foundMedTerm || foundOther)
                {
                    //make extensions caps
                    for (int i = 0; i < fileIndicators.Count; i++)
                    {
                        if (fileIndicators[i].Length == 3)
                            fileIndicators[i] = fileIndicators[i].ToUpper();
                    }

                    //add a comma between each file indicator and create a string
                    String matchedIndicators = String.Join(", ", fileIndicators).Trim();
                    //make sure that there isn't a comma that goes to the next line by itself
                    if (matchedIndicators.EndsWith(","))
                    {
                        StringBuilder tmpStr = new StringBuilder(matchedIndicators);
                        tmpStr.Length -= 1;
                        matchedIndicators = tmpStr.ToString();
                    }

                    //create paragraph with the indicators found
                    detailsParagraph = OfficeWordAPIUtil.CreateParagraph(matchedIndicators, HorizontalAlignmentType.Center, false, false, false);

                    //create a run with the full path
                    Run runB = OfficeWordAPIUtil.CreateRun(path, false, false, false);

                    pathParagraph.Add(runB);

                    //cell formatting for the first table cell
                    Cell firstCell = OfficeWordAPIUtil.CreateCell(filenameParagraph, 25);
                    //cell formatting for the second table cell
                    Cell secondCell = OfficeWordAPIUtil.CreateCell(pathParagraph, 50);
                    //cell formatting for the third table cell
                    Cell thirdCell = OfficeWordAPIUtil.CreateCell(detailsParagraph, 25);

                    //create a row with all the cells
                    Row row = new Row();
                    row.Add(firstCell);
                    row.Add(secondCell);
                    row.Add(thirdCell);

                    //add the row to the table
                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);

                    rowNumber++;
                }
            }

            // Text size is applied after all rows are added so that it covers every row.
            OfficeWordAPIUtil.TableTextSize(table);

            //add the table to the report
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, table, 1);
        }

        /// <summary>
        /// Returns the text with the first case-insensitive match of the regex in bold. For
        /// example, "patient_list.xls" matched by "patient" gives bold "patient" followed by plain
        /// "_list.xls".
        /// </summary>
        public static Paragraph GetParagraphWithBoldedText(string text, string matchingRegex)
        {
            Paragraph p = new Paragraph();

            try
            {
                // An invalid or null pattern throws here. The catch below then returns the
                // paragraph as it stands, which is empty at this point.
                Regex rgx = new Regex(matchingRegex, RegexOptions.IgnoreCase);

                Match match = rgx.Match(text);

                if (match.Success)
                {
                    string toBold = match.ToString();
                    
                    //if the matching regex (the MHIT) is at the start of the text, then bold the first part of the text and create the second half of text reguar
                    if (match.Index == 0)
                    {
                        Run runBoldedIndicator = OfficeWordAPIUtil.CreateRun(toBold, true);
                        p.Add(runBoldedIndicator);

                        // With a zero-length match, this adds an empty bold run followed by the
                        // full text.
                        Run runText2 = OfficeWordAPIUtil.CreateRun(text.Substring(toBold.Length));
                        p.Add(runText2);
                    }
                    else//otherwise keep the text before the match regular, bold the match and keep the rest regular
                    {
                        Run runText1 = OfficeWordAPIUtil.CreateRun(text.Substring(0, match.Index));
                        p.Add(runText1);

                        Run runBoldedIndicator = OfficeWordAPIUtil.CreateRun(toBold, true);
                        p.Add(runBoldedIndicator);

                        Run runText2 = OfficeWordAPIUtil.CreateRun(text.Substring(match.Index + toBold.Length));
                        p.Add(runText2);
                    }
                }
                else
                {
                    //no match found, add text and move on
                    Run run = new Independentsoft.Office.Word.Run(text);
                    p.Add(run);
                }
            }
            catch
            {

            }
            return p;
        }


    }
}
