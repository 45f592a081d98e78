/*
 * Builds a Word report comparing the installed applications of two network assessment scans and
 * returns it as a byte array. GenerateAssessmentDocumentBytes runs GenerateAssessmentDocument into
 * a memory stream. That method sets up page style, headers and a cover page, then splits the
 * domains by name into added, removed and common groups. TableOfContent writes numbered hyperlinks
 * for those groups, and SoftwareChangeSection writes headings and application tables for them,
 * both in the same order. The report style is kept in a static field that each generation call
 * overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Charts;
using Independentsoft.Office.Drawing;

using System.IO;
using NetworkAssessment.Util;
using System.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class SoftwareChangeReport
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, so all
        /// report labels are looked up under this one category.
        /// </summary>
        private static string category = "SoftwareChangeReport";
        /// <summary>
        /// Assigned from the current scan's data at the start of each GenerateAssessmentDocument
        /// call and used by the later steps of that call; being static, it holds whatever the most
        /// recent call stored.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle;
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle doxs, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData)
        {
            // GenerateAssessmentDocument catches and logs its own exceptions, so a failure does
            // not reach the caller. Instead ToArray returns whatever the stream holds, which is
            // zero bytes if the failure came before doc.Save.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, doxs, currentNetworkScanData, previousNetworkScanData, ms);
            return ms.ToArray();
        }

        //Generates generates Assessment Document
        private static void GenerateAssessmentDocument(ReportTheme theme, object reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, MemoryStream ms)
        {
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The orientation and header settings below are written onto this object before any
            // header, footer or cover content is produced from it.
            _reportStyle = currentNetworkScanData.reportStyle;
            try
            {
                // show orientation landscape or portrait

                _reportStyle.IsLandscape = false;
                // Portrait layout is chosen here, and the section below takes its page size from
                // GetPortraitPageSize to match.
                _reportStyle.HeaderPadding = 80;
              

                // Instansiate OfficeWordAPIUtil
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartAndGraphs = new ChartsAndGraphs(theme);


                // Create Word Document
                WordDocument doc = new WordDocument();

                // show Margins
                Independentsoft.Office.Word.Sections.PageMargins word_Margins = OfficeWordAPIUtil.Margins;

                // instansiate Sections
                Section sec1 = new Section();
                // One section carries the shared margins and page size for the whole document.
                sec1.PageMargins = word_Margins;
                sec1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec1;

                // create styles
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Each label is fetched by category and key, with the English text given as the
                // third argument.
                string reportName = IL8NHelper._getstring(category, "S1", "Software Change Report");
                string categoryName = IL8NHelper._getstring(category, "S2", "Network Assessment");
                string comment = IL8NHelper._getstring(category, "S15", "NETWORK ASSESSMENT");

                // Headers and footers carry the report name and the upper-case comment string.
                _reportStyle.SetHeadersAndFooters(doc, reportName, comment);

                // The category and report names are stored on the style object just before
                // AddCoverTable runs on that same object.
                _reportStyle.ReportName = new List<string>() { categoryName, reportName };
                _reportStyle.AddCoverTable(doc);
               
                // The page break keeps the cover on its own page, so the table of contents or
                // other content starts on the next one.
                OfficeWordAPIUtil.AddPageBreak(doc);


                // Without a previous scan there is nothing to compare. No table of contents or
                // change section is written, and the document is still saved after
                // MissingPreDataSet returns.
                if (previousNetworkScanData == null)
                    MissingPreDataSet(doc);
                else
                {
                    // find domains added, removed and common to both scans
                    List<SqlDomain> oldDataDomains = previousNetworkScanData.domains;
                    List<SqlDomain> newDataDomains = currentNetworkScanData.domains;

                    // Domains are matched by exact, case-sensitive Name. For example, old {A, B}
                    // and new {B, C} give added {C}, removed {A} and common {B}.
                    List<SqlDomain> addedDomain = newDataDomains.Where(x => !oldDataDomains.Any(z => z.Name == x.Name)).ToList();
                    List<SqlDomain> removedDomain = oldDataDomains.Where(x => !newDataDomains.Any(z => z.Name == x.Name)).ToList();
                    // Common domains are taken from the new list, so their objects and ids belong
                    // to the current scan. Removed domains come from the old list and carry
                    // previous-scan ids.
                    List<SqlDomain> commonDomain = newDataDomains.Where(x => oldDataDomains.Any(z => z.Name == x.Name)).ToList();

                    // Both the table of contents and the change section receive the same three
                    // lists, so their entries appear in the same domain order. The page break
                    // separates the contents page from the section.
                    TableOfContent(doc, addedDomain, removedDomain, commonDomain, previousNetworkScanData, currentNetworkScanData);
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    SoftwareChangeSection(doc, addedDomain, removedDomain, commonDomain, previousNetworkScanData, currentNetworkScanData);

                }

                //saves the doc to the stream
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // The error is only logged. If it happens before doc.Save, nothing is written and
                // the caller receives an empty array.
                ReportLogger.Log("Error generating document: " + ex);
            }

        }

        public static void MissingPreDataSet(WordDocument doc)
        {

        }

        //creates table of contents for domains
        private static void TableOfContent(WordDocument doc, List<SqlDomain> addedDomain, List<SqlDomain> removedDomain, List<SqlDomain> commonDomain, AssessmentData previousNetworkScanData, AssessmentData currentNetworkScanData)
        {

            // domainCounter keeps running across the added, common and removed groups, while
            // cpuCounter restarts for each domain. For example, a first domain with two added
            // computers yields "1 - ", "1.1 - " and "1.2 - ", and the next domain starts at "2 -
            // ".
            int domainCounter = 1;
            int cpuCounter = 1;

            // The contents heading uses the Heading 1 style and is followed by one blank
            // paragraph.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //new domains 
            if (addedDomain.Count > 0)
            {
                foreach (SqlDomain domain in addedDomain)
                {
                    // Domain entries link to a bookmark named "Domain" plus the domain's id. Added
                    // domains come from the current scan, so this is a current-scan id.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domain.id, IL8NHelper._getstring(category, "S5", "Domain: ") + domain.name + IL8NHelper._getstring(category, "S6", " (Added)"), domainCounter + " - ", doc);

                   //cpu section benneath each domain 
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);

                    // An added domain lists only its added computers, sorted by SortComputerList
                    // before they are numbered.
                    List<Computer> addedComputer = WindowsPatchChangeReport.ComputerDeltaNew(oldComputerList, newComputerList);
                    addedComputer = WindowsPatchReport.SortComputerList(addedComputer);

                    if (addedComputer.Count > 0)
                    {
                        foreach (Computer computer in addedComputer)
                        {
                            // Computer entries link to a bookmark named domain name plus computer
                            // name. They pass the extra argument 1, which domain entries do not.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + computer.Name, computer.Name + IL8NHelper._getstring(category, "S6", " (Added)"), domainCounter + "." + cpuCounter + " - ", doc, 1);
                            cpuCounter++;
                        }
                    }
                    // The per-domain computer numbering is reset before moving to the next domain.
                    cpuCounter = 1;
                    domainCounter++;
                }
            }

            //display common between two
            if (commonDomain.Count > 0)
            {
                // A common domain has no suffix on its entry. Beneath it, its added, common and
                // removed computers are listed in that order and numbered in one run.
                foreach (SqlDomain domain in commonDomain)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domain.id, IL8NHelper._getstring(category, "S5", "Domain: ") + domain.name, domainCounter + " - ", doc);
                    
                    //cpu section benneath each domain 
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);

                    // All three computer groups come from the same pair of per-scan computer
                    // lists, and each group is sorted separately.
                    List<Computer> addedComputer = WindowsPatchChangeReport.ComputerDeltaNew(oldComputerList, newComputerList);
                    addedComputer = WindowsPatchReport.SortComputerList(addedComputer);

                    List<Computer> removedComputer = WindowsPatchChangeReport.ComputerDeltaRemoved(oldComputerList, newComputerList);
                    removedComputer = WindowsPatchReport.SortComputerList(removedComputer);

                    List<Computer> commonComputer = WindowsPatchChangeReport.ComputerDeltaCommon(oldComputerList, newComputerList);
                    commonComputer = WindowsPatchReport.SortComputerList(commonComputer);


                    // new cpu section
                    if (addedComputer.Count > 0)
                    {
                        foreach (Computer computer in addedComputer)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + computer.Name, computer.Name + IL8NHelper._getstring(category, "S6", " (Added)"), domainCounter + "." + cpuCounter + " - ", doc, 1);
                            cpuCounter++;
                        }
                    }

                    //common 
                    if (commonComputer.Count > 0)
                    {
                        foreach (Computer computer in commonComputer)
                        {
                            // Computers present in both scans are listed by name with no suffix.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + computer.Name, computer.Name, domainCounter + "." + cpuCounter + " - ", doc, 1);
                            cpuCounter++;
                        }
                    }


                    //removed
                    if (removedComputer.Count > 0)
                    {
                        foreach (Computer computer in removedComputer)
                        {
                            // Removed computers are listed under their domain with the "
                            // (Removed)" suffix.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + computer.Name, computer.Name + IL8NHelper._getstring(category, "S7", " (Removed)"), domainCounter + "." + cpuCounter + " - ", doc, 1);
                            cpuCounter++;
                        }
                    }

                    cpuCounter = 1;
                    domainCounter++;
                }
            }

            //removed domains 
            if (removedDomain.Count > 0)
            {
                foreach (SqlDomain domain in removedDomain)
                {
                    // A removed domain's id comes from the previous scan, since the domain object
                    // comes from the old list.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + domain.id, IL8NHelper._getstring(category, "S5", "Domain: ") + domain.name + IL8NHelper._getstring(category, "S7", " (Removed)"), domainCounter + " - ", doc);
                    //display cpus but they are the removed ones
                    //cpu section benneath each domain 
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);
                    // For a removed domain only the removed computers are listed, since the
                    // current scan is not expected to hold any of its computers.
                    List<Computer> removedComputer = WindowsPatchChangeReport.ComputerDeltaRemoved(oldComputerList, newComputerList);
                    removedComputer = WindowsPatchReport.SortComputerList(removedComputer);

                    if (removedComputer.Count > 0)
                    {
                        foreach (Computer computer in removedComputer)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + computer.Name, computer.Name + IL8NHelper._getstring(category, "S7", " (Removed)"), domainCounter + "." + cpuCounter + " - ", doc, 1);
                            cpuCounter++;
                        }
                    }

                    cpuCounter = 1;
                    domainCounter++;

                }
            }
        }

        //creates software change section 
        private static void SoftwareChangeSection(WordDocument doc, List<SqlDomain> addedDomain, List<SqlDomain> removedDomain, List<SqlDomain> commonDomain, AssessmentData previousNetworkScanData, AssessmentData currentNetworkScanData)
        {
            //new domains 
            if (addedDomain.Count > 0)
            {
                // The body follows the same order as the table of contents: added domains, then
                // common ones, then removed ones. Inside a common domain it goes added, common,
                // then removed computers.
                foreach (SqlDomain domain in addedDomain)
                {
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);

                    List<Computer> addedComputer = WindowsPatchChangeReport.ComputerDeltaNew(oldComputerList, newComputerList);
                    addedComputer = WindowsPatchReport.SortComputerList(addedComputer);

                    //new cpu section
                    if (addedComputer.Count > 0)
                    {
                        foreach (Computer computer in addedComputer)
                        {
                            // An added computer exists in the current scan, so its applications
                            // are read from that data set by its current id.
                            List<Application> appList = GetAppList(currentNetworkScanData, computer.Id);

                            // Each added computer gets a Heading 2 title, then a blank paragraph,
                            // its full application table, and two blank paragraphs.
                            OfficeWordAPIUtil.AddParagraphStyle(doc, computer.Name + IL8NHelper._getstring(category, "S14", " (Added)"), "Heading 2");

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            DisplayAppTable(doc, appList);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                        }
                    }

                }
            }

            //display common between two
            if (commonDomain.Count > 0)
            {
                // The domain and computer split here mirrors TableOfContent, so headings appear in
                // the same order as the contents entries.
                foreach (SqlDomain domain in commonDomain)
                {
                    //cpu section benneath each domain 
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);

                    List<Computer> addedComputer = WindowsPatchChangeReport.ComputerDeltaNew(oldComputerList, newComputerList);
                    addedComputer = WindowsPatchReport.SortComputerList(addedComputer);

                    List<Computer> removedComputer = WindowsPatchChangeReport.ComputerDeltaRemoved(oldComputerList, newComputerList);
                    removedComputer = WindowsPatchReport.SortComputerList(removedComputer);

                    List<Computer> commonComputer = WindowsPatchChangeReport.ComputerDeltaCommon(oldComputerList, newComputerList);
                    commonComputer = WindowsPatchReport.SortComputerList(commonComputer);


                    // new cpu section
                    
                    if (addedComputer.Count > 0)
                    {
                        foreach (Computer computer in addedComputer)
                        {
                            // As for added domains, the full current application list is shown for
                            // each newly seen computer.
                            List<Application> appList = GetAppList(currentNetworkScanData, computer.Id);

                            OfficeWordAPIUtil.AddParagraphStyle(doc, computer.Name + IL8NHelper._getstring(category, "S14", " (Added)"), "Heading 2");
                            

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            DisplayAppTable(doc, appList);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            
                        }
                    }
                    

                    //common 
                    if (commonComputer.Count > 0)
                    {
                        foreach (Computer computer in commonComputer)
                        {
                            //display cur network scan info

                            Computer cpuNew = currentNetworkScanData.GetComputerDetailsByDomainAndComputerName(currentDomainId, computer.Name);
                            Computer cpuOld = previousNetworkScanData.GetComputerDetailsByDomainAndComputerName(previousDomainId, computer.Name);

                            // A computer's id differs between the two scans, so each scan's record
                            // is looked up by domain id and name before its applications are read.
                            // If either lookup yields null, reading Id throws, and the catch in
                            // GenerateAssessmentDocument logs it without saving the document.
                            List<Application> appCurList = GetAppList(currentNetworkScanData, cpuNew.Id);
                            List<Application> appOldList = GetAppList(previousNetworkScanData, cpuOld.Id);

                            // Only the name is shown for a common computer. If no application was
                            // added or removed, the heading stands alone with no table.
                            OfficeWordAPIUtil.AddParagraphStyle(doc, computer.Name, "Heading 2");

                            //find what was removed or added(if anything) from old to new scan 
                            List<Application> appDeltaNew = AppDeltaNew(appOldList, appCurList);
                            // Applications are compared by name only. A version change under the
                            // same name appears in neither the added table nor the removed table.
                            if (appDeltaNew.Count > 0)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(doc, "Added", "Heading 3");
                                DisplayAppTable(doc, appDeltaNew);
                            }
                            // The removed table holds applications named in the previous scan but
                            // absent from the current one.
                            List<Application> appDeltaRemoved = AppDeltaRemoved(appOldList, appCurList);
                            if (appDeltaRemoved.Count > 0)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(doc, "Removed", "Heading 3");
                                DisplayAppTable(doc, appDeltaRemoved);
                            }
                        }

                    }


                    //removed
                    if (removedComputer.Count > 0)
                    {
                        foreach (Computer computer in removedComputer)
                        {
                            // A removed computer exists only in the previous scan, so its id and
                            // application list come from that data set.
                            List<Application> appList = GetAppList(previousNetworkScanData, computer.Id);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, computer.Name + IL8NHelper._getstring(category, "S7", " (Removed)"), "Heading 2");

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            DisplayAppTable(doc, appList);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }


                }

            }

            //removed domains 
            if (removedDomain.Count > 0)
            {
                // Removed domains list each removed computer with its last known applications from
                // the previous scan.
                foreach (SqlDomain domain in removedDomain)
                {
                    //display cpus but they are the removed ones
                    //cpu section benneath each domain 
                    int previousDomainId = previousNetworkScanData.GetDomainId(domain.Name);
                    int currentDomainId = currentNetworkScanData.GetDomainId(domain.Name);

                    List<Computer> oldComputerList = WindowsPatchReport.GetDomainCPU(previousNetworkScanData, previousDomainId);
                    List<Computer> newComputerList = WindowsPatchReport.GetDomainCPU(currentNetworkScanData, currentDomainId);

                    List<Computer> removedComputer = WindowsPatchChangeReport.ComputerDeltaRemoved(oldComputerList, newComputerList);
                    removedComputer = WindowsPatchReport.SortComputerList(removedComputer);

                    if (removedComputer.Count > 0)
                    {
                        foreach (Computer computer in removedComputer)
                        {
                            // The computer id here is a previous-scan id, matching the data set it
                            // is queried against.
                            List<Application> appList = GetAppList(previousNetworkScanData, computer.Id);

                            OfficeWordAPIUtil.AddParagraphStyle(doc, computer.Name + IL8NHelper._getstring(category, "S7", " (Removed)"), "Heading 2");

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                            DisplayAppTable(doc, appList);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reads one computer's applications from a scan's database, skipping names that match the
        /// pattern below. It returns an empty list if the query fails, and a partial list if the
        /// loop fails midway.
        /// </summary>
        private static List<Application> GetAppList(AssessmentData dataSet, int cpuId)
        {
            List<Application> cpuApps = new List<Application>();
            try
            {
                // The query returns only name and version for the given computerId, ordered by
                // name, so the list arrives already sorted.
                string sql = "select name, version from apps where computerId = " + cpuId + " order by name";

                DataTable dt = new DataTable();
                string result = dataSet.db.GetDataTable(sql, ref dt);
                
                foreach (DataRow row in dt.Rows)
                {
                    // A failure on one row is logged and that row is skipped, while the other rows
                    // are still read.
                    try
                    {
                        Application d = new Application();
                        d.Name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                        // The pattern has no anchors, so it matches anywhere in the name.
                        // "KB1234567 Update" is dropped because it contains KB123456, while
                        // "kb12345" with five digits is kept.
                        Regex rx = new Regex(@"[Kk][Bb][0-9]{6}", RegexOptions.IgnoreCase);
                        Match mt = rx.Match(d.Name);
                        if (mt.Success)
                        {
                            continue;
                        }


                        // The version column is read only after the name passes the filter, so
                        // filtered rows never touch it.
                        d.Version = SQLiteDatabase.GetStringFromDataRow(row, 1);
                        cpuApps.Add(d);
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error generating document: " + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }
            // On any outer failure this still returns a list, never null, so callers can read
            // Count without a check.
            return cpuApps;
        }

        //displays application table
        private static void DisplayAppTable(WordDocument doc, List<Application> cpuApps)
        {

            // Builds a two-column name and version table and appends it to the end of the document
            // body.
            Table table1 = OfficeWordAPIUtil.BasicTable();
            // create table headers
            int[] colWidthsTableTWO = new int[] { 50, 50 };

            Paragraph[] headerParagraphsTable2 = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "Name"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Version"), HorizontalAlignmentType.Left, true, false, false)

                };
            // The header row is built with both columns at width 50 and with the table passed in.
            Row rowTable2 = OfficeWordAPIUtil.CreateHeaderRow(headerParagraphsTable2, colWidthsTableTWO, "", table1);

            // An empty list still produces a table, holding one message row.
            if (cpuApps.Count == 0)
            {
                Cell cellTable2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "No missing patches detected."), HorizontalAlignmentType.Left, false, false, false, 50, "");
                // The single message cell spans both columns, so the row lines up with the
                // two-column header.
                cellTable2.GridSpan = 2;
                Row emptyRow = new Row();
                emptyRow.Add(cellTable2);
                OfficeWordAPIUtil.AddRowToTable(table1, emptyRow);

                doc.Body.Add(table1);
            }
            else
            {



                //iterate through the list of applications
                foreach (Application computer in cpuApps)
                {
                    Row subsectionRow = new Row();

                    int[] subsectionColWidthsTable1 = new int[] {50,50};
                    Paragraph[] tableData2 = new Paragraph[] {
                    OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(computer.Version, HorizontalAlignmentType.Left, false, false, false)
                };

                    // Each application becomes one row with its Name and Version, using the same
                    // 50 and 50 widths as the header.
                    subsectionRow = OfficeWordAPIUtil.CreateRow(tableData2, subsectionColWidthsTable1, table1, "");

                    OfficeWordAPIUtil.AddRowToTable(table1, subsectionRow);
                   
                }
                // The table is added to the body only after every row is in place. In both
                // branches this happens once per call.
                doc.Body.Add(table1);
            }
        }


        /// <summary>
        /// Returns the entries of the second list whose Name does not appear in the first, ordered
        /// by Name. For example, old {Alpha, Beta} and new {Beta, Gamma} give {Gamma}. The match is
        /// exact and case-sensitive, and a name repeated in the new list is returned once per copy.
        /// </summary>
        public static List<Application> AppDeltaNew(List<Application> computerListOld, List<Application> computerListNew)
        {
            //find what is new from the old 
            List<Application> newComputerPatches = computerListNew.Where(x => !computerListOld.Any(z => z.Name == x.Name)).ToList();
            newComputerPatches = newComputerPatches.OrderBy(x => x.Name).ToList();

            return newComputerPatches;
        }

        /// <summary>
        /// This is the mirror of AppDeltaNew: it returns the entries of the first list whose Name
        /// is absent from the second, ordered by Name. With old {Alpha, Beta} and new {Beta,
        /// Gamma}, it gives {Alpha}.
        /// </summary>
        public static List<Application> AppDeltaRemoved(List<Application> computerListOld, List<Application> computerListNew)
        {
            List<Application> oldComputerPatches = computerListOld.Where(x => !computerListNew.Any(z => z.Name == x.Name)).ToList();
            oldComputerPatches = oldComputerPatches.OrderBy(x => x.Name).ToList();
            return oldComputerPatches;
        }
        
    }


    

}
