/*
 * Builds Word tables for a compliance report from collected assessment data. The URL table methods
 * walk the shared urlCategories map and group the caller's Url entries by category and by a
 * display name taken from the shared urlCommonNames map. Each group becomes one row listing the
 * computers that did and did not connect, plus a verdict. LoadUrlCommonNames fills that name map,
 * so it has to run before the URL tables are built, or raw locations appear instead of names. The
 * section methods fill the assessment's detect-by-service list, add one table per domain that has
 * computers and one for computers without a domain, then clear the list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Collections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports
{
    public partial class ComplianceHelper
    {
        /// <summary>
        /// Returns a four-column table (URL, category, computers, analysis) with one row per
        /// distinct display name per category, or a single no-issues row when nothing matches.
        /// Headers and verdict words are localized for the given module, and assessmentDoc is not
        /// read here. It also overwrites commonName on every Url in urlList whose category is a key
        /// of urlCategories, and the caller's objects keep that change.
        /// </summary>
        public static Table AddUrlTable(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<Url> urlList, Survey.Model.Survey.InFormModule module)
        {
            // Each lookup below takes a section name, a string key and an English fallback. These
            // first values serve SA and any module other than GDPR or PCI.
            string URLHDR = "InternalVulnerabilitiesDetail";
            string CATEGORYHDR = "InternalVulnerabilitiesDetail";
            string ATTEMPTSHDR = "InternalVulnerabilitiesDetail";

            // The Access Attempts header is looked up only here, and no module branch reassigns
            // it, so every module uses this section and key for that column.
            string URLHeader = IL8NHelper._getstring(URLHDR, "S41", "URL");
            string CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S42", "Category");
            string AttemptsHeader = IL8NHelper._getstring(ATTEMPTSHDR, "S69", "Access Attempts");

            string ANALYSISHDR = "InternalVulnerabilitiesDetail";
            string UNRESTRICTEDHDR = "InternalVulnerabilitiesDetail";
            string RESTRICTEDHDR = "InternalVulnerabilitiesDetail";
            string NOISSUESHDR = "InternalVulnerabilitiesDetail";

            string AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S36", "Analysis");
            string Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S37", "Unrestricted");
            string Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S38", "Partially Restricted");
            string NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S34", "No issues detected");

            // The SA branch repeats the default section and keys, so its results equal the
            // defaults above.
            if (module == Survey.Model.Survey.InFormModule.SA)
            {
                URLHDR = "InternalVulnerabilitiesDetail";
                CATEGORYHDR = "InternalVulnerabilitiesDetail";
                ANALYSISHDR = "InternalVulnerabilitiesDetail";
                UNRESTRICTEDHDR = "InternalVulnerabilitiesDetail";
                RESTRICTEDHDR = "InternalVulnerabilitiesDetail";
                NOISSUESHDR = "InternalVulnerabilitiesDetail";

                URLHeader = IL8NHelper._getstring(URLHDR, "S41", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S42", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S36", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S37", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S38", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S34", "No issues detected");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                // GDPR reads all six strings from its own section under its own keys, starting at
                // S284. Only the Access Attempts header stays shared.
                URLHDR = "GDPR Evidence Of Compliance";
                CATEGORYHDR = "GDPR Evidence Of Compliance";
                ANALYSISHDR = "GDPR Evidence Of Compliance";
                UNRESTRICTEDHDR = "GDPR Evidence Of Compliance";
                RESTRICTEDHDR = "GDPR Evidence Of Compliance";
                NOISSUESHDR = "GDPR Evidence Of Compliance";

                URLHeader = IL8NHelper._getstring(URLHDR, "S284", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S285", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S287", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S288", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S289", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S290", "No issues detected");
            }
            else if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                // PCI reads the same six strings from its section under keys S11 to S17, skipping
                // S13.
                URLHDR = "Section1_3_5";
                CATEGORYHDR = "Section1_3_5";
                ANALYSISHDR = "Section1_3_5";
                UNRESTRICTEDHDR = "Section1_3_5";
                RESTRICTEDHDR = "Section1_3_5";
                NOISSUESHDR = "Section1_3_5";

                URLHeader = IL8NHelper._getstring(URLHDR, "S11", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S12", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S14", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S15", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S16", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S17", "No issues detected");
            }

            // Base table from the shared helper. The header row and all data rows are attached to
            // it.
            Table t = OfficeWordAPIUtil.BasicTable();
            
            // Column widths in header order. They add up to 100.
            int[] widths = new int[4] { 35, 16, 29, 20};

            Paragraph[] pt = new Paragraph[4];

            // Header cells are centered and created with the first flag set, unlike the category,
            // computer and analysis cells further down.
            pt[0] = OfficeWordAPIUtil.CreateParagraph(URLHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[1] = OfficeWordAPIUtil.CreateParagraph(CategoryHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[2] = OfficeWordAPIUtil.CreateParagraph(AttemptsHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[3] = OfficeWordAPIUtil.CreateParagraph(AnalysisHeader, HorizontalAlignmentType.Center, true, false, false);
            
            // The header row is built against t with these widths, and the helper then adds
            // margins to it.
            Row r = OfficeWordAPIUtil.CreateHeaderRow(pt, widths, "center", t);
            OfficeWordAPIUtil.RowAddMargin(r);
            // Tracks whether any data row was written, across all categories.
            bool hasUrl = false;
            // The outer loop runs over the keys of urlCategories. Categories therefore appear in
            // that map's enumeration order, and a Url whose category is not a key never gets a
            // row.
            IDictionaryEnumerator dic = ComplianceHelper.urlCategories.GetEnumerator();
            int attemptsCount = 1;
            while (dic.MoveNext()){
                string key = dic.Key.ToString();
                // Per-category collection keyed by display name. It removes duplicates and keeps
                // rows sorted by that name.
                var urlCommonNamesCategory = new SortedList<string, Url>();
                foreach(Url url in urlList) {
                    if (url.category == key) {
                        // commonName starts as the raw location and is replaced by the mapped
                        // display name when one exists. Example: an http entry and an https entry
                        // for the same site both map to one name, so only the first of them in
                        // urlList is kept and shown.
                        url.commonName = url.location;
                        if (ComplianceHelper.urlCommonNames.ContainsKey(url.location))
                        url.commonName = ComplianceHelper.urlCommonNames[url.location];
                        // The first Url wins for a given display name. Later ones with the same
                        // name are skipped, which also keeps SortedList.Add from throwing on a
                        // duplicate key.
                        if (!urlCommonNamesCategory.ContainsKey(url.commonName)) {
                            urlCommonNamesCategory.Add(url.commonName,url);
                        }
                    }
                }
                // Values come out in sorted key order, which sets the row order inside the
                // category.
                List<Url> urlCategoryList = urlCommonNamesCategory.Values.ToList();
                foreach(Url url in urlCategoryList) { 

                // Each row has four cells matching the header columns. The row goes into the table
                // before its cells get content, which is then written through c1 to c4 below.
                Row tr = new Row();
                Cell c1 = new Cell();
                Cell c2 = new Cell();
                Cell c3 = new Cell();
                Cell c4 = new Cell();
                tr.Add(c1);
                tr.Add(c2);
                tr.Add(c3);
                tr.Add(c4);
                OfficeWordAPIUtil.AddRowToTable(t, tr, 1);

                // The displayed URL text prefers the mapped display name over the raw location.
                // This is the same lookup already stored in commonName.
                string urlString = url.location;
                List< string > gotConnectedStringList = new List<string> ();
                List< string > gotConnectedFalseStringList = new List<string> ();
                if (ComplianceHelper.urlCommonNames.ContainsKey(url.location))
                    urlString = ComplianceHelper.urlCommonNames[url.location];
                // Each computer is checked once for this URL. A computer with no matching entry
                // joins neither list, and only the first matching entry's gotConnected flag
                // decides which list it joins.
                foreach (ComputerSecurityAssessment cs in securityAssessment.ComputerList) {
                    // The match compares each computer's stored commonName with this Url's
                    // location, not with its display name.
                    var thisUrlList = cs.urlList.Where(x => x.commonName == url.location).ToList();
                    if(thisUrlList.Count < 1) {
                        continue;
                    }
                    else if (thisUrlList.ElementAt(0).gotConnected) {
                        gotConnectedStringList.Add(cs.computerName);                                           
                    } else {
                        gotConnectedFalseStringList.Add(cs.computerName);
                    }
                }
                 string Analysis = "";
                 // Distinct drops repeated computer names, so a name that appears twice in
                 // ComputerList counts once against endPointList.
                 gotConnectedFalseStringList = gotConnectedFalseStringList.Distinct().ToList();
                 gotConnectedStringList = gotConnectedStringList.Distinct().ToList();
                 // The verdict compares the counts with url.endPointList.Count: all not connected
                 // gives an empty analysis, all connected gives Unrestricted, and anything else
                 // gives Partially Restricted. Example with 3 endpoints: 0 connected and 3 not
                 // gives empty, 3 connected gives Unrestricted, and 1 connected with 2 not gives
                 // Partially Restricted. With 0 endpoints and no matching computer, both counts
                 // are 0 and the first test wins, so the cell stays empty.
                 if(gotConnectedFalseStringList.Count == url.endPointList.Count) {
                    Analysis = "";
                 } else if(gotConnectedStringList.Count == url.endPointList.Count) {
                    Analysis = Unrestricted;
                 } else {
                    Analysis = Restricted;
                 }

                c1.Add(OfficeWordAPIUtil.CreateParagraph(urlString,HorizontalAlignmentType.Center,true,false,false));
                // Red is chosen by comparing with the literal English word. It applies only when
                // the localized Unrestricted text is exactly that word.
                OfficeWordAPIUtil.ColorCellText(c1, (Analysis == "Unrestricted" ? "red" : ""));
                
                // The category shown is the value urlCategories holds for the Url's category key,
                // falling back to the key itself.
                string urlCategory = url.category;
                if (ComplianceHelper.urlCategories.ContainsKey(urlCategory))
                    urlCategory = ComplianceHelper.urlCategories[urlCategory];
            
                c2.Add(OfficeWordAPIUtil.CreateParagraph(urlCategory,HorizontalAlignmentType.Center,false,false,false,"tabletext"));
                // Connected computers are listed first in the red style, then computers that did
                // not connect in the normal table style, one paragraph each within the same cell.
                foreach (string gotConnectedString in gotConnectedStringList)
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(gotConnectedString, HorizontalAlignmentType.Center,false,false,false,"red"));
                foreach (string gotConnectedFalseString in gotConnectedFalseStringList)
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(gotConnectedFalseString, HorizontalAlignmentType.Center,false,false,false,"tabletext"));
                
                // The analysis cell follows the same red rule as the URL cell, so a row's two
                // cells are coloured together.
                c4.Add(OfficeWordAPIUtil.CreateParagraph(Analysis,HorizontalAlignmentType.Center,false,false,false));
                OfficeWordAPIUtil.ColorCellText(c4, (Analysis == "Unrestricted" ? "red" : ""));

                // Set only once at least one data row has been written.
                hasUrl = true;
                }
            }
            // When no row was written, one cell spanning six grid columns holds the localized
            // no-issues text. That span is wider than the four columns of this table.
            if (!hasUrl) {
                Row tr = new Row();
                Cell c1 = new Cell();
                c1.Add(OfficeWordAPIUtil.CreateParagraph(NoIssues,HorizontalAlignmentType.Center,false,true,false));
                // The span is set before the cell joins its row and the row joins the table.
                c1.GridSpan = 6;
                tr.Add(c1);
                OfficeWordAPIUtil.AddRowToTable(t, tr);
            }
            // Text size is applied once, after all rows are in place.
            OfficeWordAPIUtil.TableTextSize(t);
            
            Table returnTable = t;
            return returnTable;
            
        }
        
        /// <summary>
        /// Uses the same grouping, verdicts and cell contents as AddUrlTable. The table and header
        /// row come from ReportModernUtil with the shared ReportModernizationTableType, no extra
        /// row margin is applied, and rows are added through the modernization helper.
        /// </summary>
        public static Table AddUrlTableReportModernization(WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<Url> urlList, Survey.Model.Survey.InFormModule module)
        {
            string URLHDR = "InternalVulnerabilitiesDetail";
            string CATEGORYHDR = "InternalVulnerabilitiesDetail";
            string ATTEMPTSHDR = "InternalVulnerabilitiesDetail";

            string URLHeader = IL8NHelper._getstring(URLHDR, "S41", "URL");
            string CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S42", "Category");
            string AttemptsHeader = IL8NHelper._getstring(ATTEMPTSHDR, "S69", "Access Attempts");

            string ANALYSISHDR = "InternalVulnerabilitiesDetail";
            string UNRESTRICTEDHDR = "InternalVulnerabilitiesDetail";
            string RESTRICTEDHDR = "InternalVulnerabilitiesDetail";
            string NOISSUESHDR = "InternalVulnerabilitiesDetail";

            string AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S36", "Analysis");
            string Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S37", "Unrestricted");
            string Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S38", "Partially Restricted");
            string NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S34", "No issues detected");

            if (module == Survey.Model.Survey.InFormModule.SA)
            {
                URLHDR = "InternalVulnerabilitiesDetail";
                CATEGORYHDR = "InternalVulnerabilitiesDetail";
                ANALYSISHDR = "InternalVulnerabilitiesDetail";
                UNRESTRICTEDHDR = "InternalVulnerabilitiesDetail";
                RESTRICTEDHDR = "InternalVulnerabilitiesDetail";
                NOISSUESHDR = "InternalVulnerabilitiesDetail";

                URLHeader = IL8NHelper._getstring(URLHDR, "S41", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S42", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S36", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S37", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S38", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S34", "No issues detected");
            }
            else if (module == Survey.Model.Survey.InFormModule.GDPR)
            {
                URLHDR = "GDPR Evidence Of Compliance";
                CATEGORYHDR = "GDPR Evidence Of Compliance";
                ANALYSISHDR = "GDPR Evidence Of Compliance";
                UNRESTRICTEDHDR = "GDPR Evidence Of Compliance";
                RESTRICTEDHDR = "GDPR Evidence Of Compliance";
                NOISSUESHDR = "GDPR Evidence Of Compliance";

                URLHeader = IL8NHelper._getstring(URLHDR, "S284", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S285", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S287", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S288", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S289", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S290", "No issues detected");
            }
            else if (module == Survey.Model.Survey.InFormModule.PCI)
            {
                URLHDR = "Section1_3_5";
                CATEGORYHDR = "Section1_3_5";
                ANALYSISHDR = "Section1_3_5";
                UNRESTRICTEDHDR = "Section1_3_5";
                RESTRICTEDHDR = "Section1_3_5";
                NOISSUESHDR = "Section1_3_5";

                URLHeader = IL8NHelper._getstring(URLHDR, "S11", "URL");
                CategoryHeader = IL8NHelper._getstring(CATEGORYHDR, "S12", "Category");
                AnalysisHeader = IL8NHelper._getstring(ANALYSISHDR, "S14", "Analysis");
                Unrestricted = IL8NHelper._getstring(UNRESTRICTEDHDR, "S15", "Unrestricted");
                Restricted = IL8NHelper._getstring(RESTRICTEDHDR, "S16", "Partially Restricted");
                NoIssues = IL8NHelper._getstring(NOISSUESHDR, "S17", "No issues detected");
            }

            // Modern base table. Its type value is passed again to every header and row helper
            // call below.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            
            int[] widths = new int[4] { 35, 16, 29, 20};

            Paragraph[] pt = new Paragraph[4];

            pt[0] = OfficeWordAPIUtil.CreateParagraph(URLHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[1] = OfficeWordAPIUtil.CreateParagraph(CategoryHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[2] = OfficeWordAPIUtil.CreateParagraph(AttemptsHeader, HorizontalAlignmentType.Center, true, false, false);
            pt[3] = OfficeWordAPIUtil.CreateParagraph(AnalysisHeader, HorizontalAlignmentType.Center, true, false, false);
            
            // Header row built by the modernization helper with two extra flags. Unlike
            // AddUrlTable, no RowAddMargin call follows.
            Row r = ReportModernUtil.CreateHeaderRowReportModernization(pt, widths, "center", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            bool hasUrl = false;
            IDictionaryEnumerator dic = ComplianceHelper.urlCategories.GetEnumerator();
            int attemptsCount = 1;
            while (dic.MoveNext()){
                string key = dic.Key.ToString();
                // Removes duplicates and sorts by display name exactly as in AddUrlTable, and
                // overwrites commonName on the caller's Url objects in the same way.
                var urlCommonNamesCategory = new SortedList<string, Url>();
                foreach(Url url in urlList) {
                    if (url.category == key) {
                        url.commonName = url.location;
                        if (ComplianceHelper.urlCommonNames.ContainsKey(url.location))
                        url.commonName = ComplianceHelper.urlCommonNames[url.location];
                        if (!urlCommonNamesCategory.ContainsKey(url.commonName)) {
                            urlCommonNamesCategory.Add(url.commonName,url);
                        }
                    }
                }
                List<Url> urlCategoryList = urlCommonNamesCategory.Values.ToList();
                foreach(Url url in urlCategoryList) { 

                Row tr = new Row();
                Cell c1 = new Cell();
                Cell c2 = new Cell();
                Cell c3 = new Cell();
                Cell c4 = new Cell();
                tr.Add(c1);
                tr.Add(c2);
                tr.Add(c3);
                tr.Add(c4);
                // Data rows are added with 1 as the third argument, while the no-issues row below
                // uses 0.
                ReportModernUtil.AddRowToTableReportModernization(t, tr, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                string urlString = url.location;
                List< string > gotConnectedStringList = new List<string> ();
                List< string > gotConnectedFalseStringList = new List<string> ();
                if (ComplianceHelper.urlCommonNames.ContainsKey(url.location))
                    urlString = ComplianceHelper.urlCommonNames[url.location];
                foreach (ComputerSecurityAssessment cs in securityAssessment.ComputerList) {
                    // Computer matching and the verdict rules below match AddUrlTable, including
                    // the first-entry rule and the empty analysis when nothing connected.
                    var thisUrlList = cs.urlList.Where(x => x.commonName == url.location).ToList();
                    if(thisUrlList.Count < 1) {
                        continue;
                    }
                    else if (thisUrlList.ElementAt(0).gotConnected) {
                        gotConnectedStringList.Add(cs.computerName);                                           
                    } else {
                        gotConnectedFalseStringList.Add(cs.computerName);
                    }
                }
                 string Analysis = "";
                 gotConnectedFalseStringList = gotConnectedFalseStringList.Distinct().ToList();
                 gotConnectedStringList = gotConnectedStringList.Distinct().ToList();
                 if(gotConnectedFalseStringList.Count == url.endPointList.Count) {
                    Analysis = "";
                 } else if(gotConnectedStringList.Count == url.endPointList.Count) {
                    Analysis = Unrestricted;
                 } else {
                    Analysis = Restricted;
                 }

                c1.Add(OfficeWordAPIUtil.CreateParagraph(urlString,HorizontalAlignmentType.Center,true,false,false));
                // Same literal-word colour test as in AddUrlTable.
                OfficeWordAPIUtil.ColorCellText(c1, (Analysis == "Unrestricted" ? "red" : ""));
                
                string urlCategory = url.category;
                if (ComplianceHelper.urlCategories.ContainsKey(urlCategory))
                    urlCategory = ComplianceHelper.urlCategories[urlCategory];
            
                c2.Add(OfficeWordAPIUtil.CreateParagraph(urlCategory,HorizontalAlignmentType.Center,false,false,false,"tabletext"));
                foreach (string gotConnectedString in gotConnectedStringList)
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(gotConnectedString, HorizontalAlignmentType.Center,false,false,false,"red"));
                foreach (string gotConnectedFalseString in gotConnectedFalseStringList)
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(gotConnectedFalseString, HorizontalAlignmentType.Center,false,false,false,"tabletext"));
                
                c4.Add(OfficeWordAPIUtil.CreateParagraph(Analysis,HorizontalAlignmentType.Center,false,false,false));
                OfficeWordAPIUtil.ColorCellText(c4, (Analysis == "Unrestricted" ? "red" : ""));

                hasUrl = true;
                }
            }
            // Fallback row for when no category produced a row. Its single cell also spans six
            // grid columns.
            if (!hasUrl) {
                Row tr = new Row();
                Cell c1 = new Cell();
                c1.Add(OfficeWordAPIUtil.CreateParagraph(NoIssues,HorizontalAlignmentType.Center,false,true,false));
                c1.GridSpan = 6;
                tr.Add(c1);
                ReportModernUtil.AddRowToTableReportModernization(t, tr, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            OfficeWordAPIUtil.TableTextSize(t);
            
            Table returnTable = t;
            return returnTable;
            
        }

        /// <summary>
        /// Fills the shared map from full site address to display name that both URL table methods
        /// read. Each address appears in both http and https form, and some display names cover
        /// several hosts, so those addresses merge into one row per category. Entries are only
        /// added here, never removed.
        /// </summary>
        public static void LoadUrlCommonNames() {
            // Plain http addresses come first, each mapped to its display name.
            ComplianceHelper.urlCommonNames.Add("http://www.facebook.com","Facebook");
		    ComplianceHelper.urlCommonNames.Add("https://plus.google.com","Google+");
		    ComplianceHelper.urlCommonNames.Add("http://www.myspace.com","MySpace");
		    ComplianceHelper.urlCommonNames.Add("http://www.youtube.com","YouTube");
		    ComplianceHelper.urlCommonNames.Add("http://www.hotmail.com","Hotmail");
		    ComplianceHelper.urlCommonNames.Add("http://gmail.google.com","Gmail");
		    ComplianceHelper.urlCommonNames.Add("http://mail.yahoo.com","Yahoo Mail");
		    ComplianceHelper.urlCommonNames.Add("http://www.espn.com","ESPN");
		    ComplianceHelper.urlCommonNames.Add("http://espn.go.com","ESPN");
		    ComplianceHelper.urlCommonNames.Add("http://thepiratebay.se","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("http://thepiratebay.sx","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("http://thepiratebay.org","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("http://rarbg.to","RARBG");
		    ComplianceHelper.urlCommonNames.Add("http://yts.am","YTS");
		    ComplianceHelper.urlCommonNames.Add("http://www.playboy.com","Playboy");
		    ComplianceHelper.urlCommonNames.Add("http://www.youporn.com","YouPorn");
		    ComplianceHelper.urlCommonNames.Add("http://www.download.com","Download.com");
		    ComplianceHelper.urlCommonNames.Add("http://www.cnet.com","Cnet.com");
		    ComplianceHelper.urlCommonNames.Add("http://download.cnet.com","Download.cnet.com");
		    ComplianceHelper.urlCommonNames.Add("http://www.tucows.com","Tucows.com");
		    ComplianceHelper.urlCommonNames.Add("http://isohunt.com","Isohunt.com");
		    ComplianceHelper.urlCommonNames.Add("http://isohunt.to","Isohunt.to");
            // The second block repeats the addresses with https, mapped to the same names as their
            // http forms, which lets the URL table grouping merge the two forms.
            ComplianceHelper.urlCommonNames.Add("https://www.facebook.com","Facebook");
		    ComplianceHelper.urlCommonNames.Add("https://www.myspace.com","MySpace");
		    ComplianceHelper.urlCommonNames.Add("https://www.youtube.com","YouTube");
		    ComplianceHelper.urlCommonNames.Add("https://www.hotmail.com","Hotmail");
		    ComplianceHelper.urlCommonNames.Add("https://gmail.google.com","Gmail");
		    ComplianceHelper.urlCommonNames.Add("https://mail.yahoo.com","Yahoo Mail");
		    ComplianceHelper.urlCommonNames.Add("https://www.espn.com","ESPN");
		    ComplianceHelper.urlCommonNames.Add("https://espn.go.com","ESPN");
		    ComplianceHelper.urlCommonNames.Add("https://thepiratebay.se","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("https://thepiratebay.sx","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("https://thepiratebay.org","Pirate Bay");
		    ComplianceHelper.urlCommonNames.Add("https://rarbg.to","RARBG");
		    ComplianceHelper.urlCommonNames.Add("https://yts.am","YTS");
		    ComplianceHelper.urlCommonNames.Add("https://www.playboy.com","Playboy");
		    ComplianceHelper.urlCommonNames.Add("https://www.youporn.com","YouPorn");
		    ComplianceHelper.urlCommonNames.Add("https://www.download.com","Download.com");
		    ComplianceHelper.urlCommonNames.Add("https://www.cnet.com","Cnet.com");
		    ComplianceHelper.urlCommonNames.Add("https://download.cnet.com","Download.cnet.com");
		    ComplianceHelper.urlCommonNames.Add("https://www.tucows.com","Tucows.com");
		    ComplianceHelper.urlCommonNames.Add("https://isohunt.com","Isohunt.com");
		    ComplianceHelper.urlCommonNames.Add("https://isohunt.to","Isohunt.to");
        }

        /// <summary>
        /// Returns one table per domain that has computers, followed by one for computers with no
        /// domain, all built by AddAvAndAsTable. The list is empty when neither kind has any
        /// computers. data.detectByServiceList is filled from savedServices first and cleared at
        /// the end, so it holds content only during this call.
        /// </summary>
        public static List<Table> AddSecurityAndBackupSection (WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey.InFormModule module, string[] savedServices) {
            List<Table> tables = new List<Table>();

            // Only the No Domain title is localized here. PCI uses the same section and key as the
            // default, while GDPR switches to its own section and key.
            String securitySectionTitle = "Section5_1";
            string noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S23", "No Domain");
            
            if (module == Survey.Model.Survey.InFormModule.PCI) {

                securitySectionTitle = "Section5_1";
                noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S23", "No Domain");

            } else if (module == Survey.Model.Survey.InFormModule.GDPR) {
                securitySectionTitle = "GDPR Evidence Of Compliance";
                noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S271", "No Domain");
            }

            // Must run before any table is built; the Clear at the end undoes it. If a table
            // builder throws, the Clear is skipped and the list keeps its content.
            data.BuildDetectByServiceList(savedServices);

            // Stays true until a table is actually added, since domains with no computers add
            // nothing. Example: domain A with 0 computers and domain B with 3 give one table, for
            // B, built with firstTable true.
            bool firstTable = true;

            // Domain tables follow the order of data.domains. Each domain's computers come back in
            // a sorted dictionary with string keys.
            foreach (SqlDomain dom in data.domains) {
                SortedDictionary<String, int> serverHash = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(dom.id);
                if (serverHash.Count > 0) {
                    tables.Add(AddAvAndAsTable(assessmentDoc, data, dom.name, serverHash, firstTable, module, savedServices));

                    firstTable = false;
                }
            }

            // Computers without a domain get their own table, titled with the localized No Domain
            // text. That table is flagged as first only when no domain table came before it.
            SortedDictionary<String, int> noDomainHash = data.GetSortedNoDomainComputers();

            if (noDomainHash.Count > 0) {
                tables.Add(AddAvAndAsTable(assessmentDoc, data, noDomainTitle, noDomainHash, firstTable, module, savedServices));
            }

            // Empties the list so that later calls start without leftover entries.
            data.detectByServiceList.Clear();

            return tables;
        }

        /// <summary>
        /// Same flow as AddSecurityAndBackupSection, except that each table comes from
        /// AddAvAndAsTableReportModernization.
        /// </summary>
        public static List<Table> AddSecurityAndBackupSectionReportModernization (WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey.InFormModule module, string[] savedServices, bool modernized = false) {
            List<Table> tables = new List<Table>();

            String securitySectionTitle = "Section5_1";
            string noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S23", "No Domain");
            
            if (module == Survey.Model.Survey.InFormModule.PCI) {

                securitySectionTitle = "Section5_1";
                noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S23", "No Domain");

            } else if (module == Survey.Model.Survey.InFormModule.GDPR) {
                securitySectionTitle = "GDPR Evidence Of Compliance";
                noDomainTitle = IL8NHelper._getstring(securitySectionTitle, "S271", "No Domain");
            }

            // Same order as the plain version: the list is filled before the first table and
            // cleared after the last.
            data.BuildDetectByServiceList(savedServices);

            bool firstTable = true;

            foreach (SqlDomain dom in data.domains) {
                SortedDictionary<String, int> serverHash = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(dom.id);
                if (serverHash.Count > 0) {
                    // firstTable turns false only after a table is added, as in the plain version.
                    tables.Add(AddAvAndAsTableReportModernization(assessmentDoc, data, dom.name, serverHash, firstTable, module, savedServices));

                    firstTable = false;
                }
            }

            SortedDictionary<String, int> noDomainHash = data.GetSortedNoDomainComputers();

            if (noDomainHash.Count > 0) {
                tables.Add(AddAvAndAsTableReportModernization(assessmentDoc, data, noDomainTitle, noDomainHash, firstTable, module, savedServices));
            }

            // Clearing here undoes the fill above, so the list holds content only while this call
            // runs.
            data.detectByServiceList.Clear();

            return tables;
        }
    }
}
