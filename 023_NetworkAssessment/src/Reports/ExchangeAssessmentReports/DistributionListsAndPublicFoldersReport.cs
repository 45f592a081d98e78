/*
 * Renders a landscape Word document describing every distribution group in an Exchange assessment:
 * a cover page, a hyperlinked table of contents, then one section per group with a members table
 * and a properties table. GenerateDocumentBytes and GenerateFile both wrap GenerateDocument, which
 * sets the thread culture from the data, adjusts the shared report style and calls MainSection.
 * MainSection empties the static hyperlinks map, and TableOfContents then fills it with each group
 * key and its "DLn" bookmark. AddDistributionListTable reads that map to link members that are
 * themselves groups. The static fields _reportStyle and hyperlinks are shared by every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using NetworkAssessment;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class DistributionListsAndPublicFoldersReport
    {
        /// <summary>
        /// Every localized string in this class is looked up under this category, using a key from
        /// S1 to S9 paired with English text.
        /// </summary>
        private static string category = "Distribution Lists And Public Folders Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();

        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;
        /// <summary>
        /// Holds the style passed to the most recent GenerateDocument call.
        /// </summary>
        private static style.IReportStyle _reportStyle;

        /// <summary>
        /// Filled by TableOfContents, emptied by MainSection and read by AddDistributionListTable;
        /// the keys are the keys of data.distributionGroups, and the values are names such as
        /// "DL3".
        /// </summary>
        public static Dictionary<string,string> hyperlinks=new Dictionary<string,string>(); // listname to hyperlink name

        private static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        #region generate Document bytes array/Generate Document stream
        /// <summary>
        /// Because GenerateDocument catches every exception, a failed render still returns an
        /// array: whatever reached the memory stream, which may be empty.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream stream = new MemoryStream();
            GenerateDocument(theme, reportStyle, stream, data);
            return stream.ToArray();
        }
        /// <summary>
        /// FileMode.Create overwrites an existing file. The using block closes the stream after
        /// GenerateDocument returns, including when it has caught and printed an error.
        /// </summary>
        public static void GenerateFile(ReportTheme theme, string fileName, style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, fileStream, data);
            }
        }

        public static void GenerateDocument(ReportTheme theme, style.IReportStyle reportStyle, 
                                            Stream outStream, ExchangeAssessment2 data)
        {
            // The caller's culture is saved here and restored after the try/catch, so it is put
            // back whether or not generation fails.
            CultureInfo orig = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // The style object is changed in place, so the caller's instance keeps HeaderPadding
            // 151 and IsLandscape true after this call.
            _reportStyle.HeaderPadding= 151;
            _reportStyle.IsLandscape = true;
            try
            { 
                // A null or empty culture falls back to en-US. An unrecognized culture name makes
                // the CultureInfo constructor throw; the catch below swallows that, and nothing is
                // saved to the stream.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture); 

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;

                // The landscape page size matches the IsLandscape flag set above.
                section.PageSize = _reportStyle.GetLandscapePageSize();
                
                doc.Body.Section = section;
                
                            
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                string part1 = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                string part2 = IL8NHelper._getstring(category, "S2", "Distribution Lists"); ;
                // The two-part report name is set on the style before the headers, footers and
                // cover table are added.
                _reportStyle.ReportName = new List<String> { part1, part2 };
                string rightReportName = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                _reportStyle.SetHeadersAndFooters(doc, part2, rightReportName);
            
                // The cover table gets its own page; MainSection appends the contents and group
                // sections after the break.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                

                MainSection(doc, data, reportStyle);

                // The document is written to the stream only once it is fully built, so an
                // exception before this point leaves the stream untouched.
                doc.Save(outStream);
            }
            catch (Exception err)
            {
                // Errors are printed to the console and not rethrown, so callers only notice a
                // failure through missing output.
                Console.WriteLine(err);
            }
            Thread.CurrentThread.CurrentCulture = orig;  
        }
      
              
        /// <summary>
        /// Writes a contents heading and a link to the "DLS" bookmark, then one link per group
        /// numbered "1.n". Each group key is registered in hyperlinks; calling this twice without
        /// MainSection's clear would make Dictionary.Add throw on the repeated key.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // top level header
            OfficeWordAPIUtil.AddHyperlinkToBookmark("DLS", IL8NHelper._getstring(category, "S2", "Distribution Lists"), "1 - ", doc);
            int dlCount = 1;
           
            IDictionaryEnumerator dictIterator = (IDictionaryEnumerator)data.distributionGroups.GetEnumerator();
            while (dictIterator.MoveNext())
            {
                string dlKey = (string)dictIterator.Key;
                ExchangeDistributionGroup2 eg = (ExchangeDistributionGroup2)dictIterator.Value;
                

                // The alias is read but not used in the entry label; only the primary SMTP address
                // changes it.
                string alias = ExchangeAssessment2.GetDictionaryValue(eg.groupDictionary, "Alias", "");
                string primarySMTP = ExchangeAssessment2.GetDictionaryValue(eg.groupDictionary, "PrimarySmtpAddress", "");

                string groupName = dlKey;
                // For example, key "Sales" with primary address A becomes "Sales (A)"; with no
                // address the label is just "Sales".
                if (primarySMTP != "")
                {
                   groupName += " (" + primarySMTP + ")";
                }

                // The third group gets bookmark "DL3" and the prefix "1.3 - ", and the final
                // argument indents the link one level below the top entry.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DL" + dlCount, groupName, "1."+dlCount+" - ", doc, 1); //tab over to next level                
                hyperlinks.Add(dlKey, "DL"+dlCount);                              
                dlCount++;
            }      
          
            OfficeWordAPIUtil.AddPageBreak(doc);

        }
        #endregion
     
        #region Main Section
        /// <summary>
        /// Adds the contents, then one section per group. When data is null or has no groups it
        /// returns before adding anything, leaving the document with only the cover page.
        /// </summary>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data, style.IReportStyle reportStyle)
        {
            // need to clear the hyperlinks because they should only apply to this report.
            hyperlinks.Clear();
            
            
            if (data == null || data.distributionGroups.Count < 1)
                return;
            TableOfContents(doc, data);
                   
            // top level header
            OfficeWordAPIUtil.AddBookmark("DLS", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S2", "Distribution Lists"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            int distListCount = 1;
            IDictionaryEnumerator dictIterator = (IDictionaryEnumerator)data.distributionGroups.GetEnumerator();
            while (dictIterator.MoveNext())
            {
                string dlKey = (string)dictIterator.Key;
                ExchangeDistributionGroup2 eg = (ExchangeDistributionGroup2)dictIterator.Value;
                

                // Every group except the first starts on a new page; the first follows the
                // top-level heading directly.
                if (distListCount!=1)
                     OfficeWordAPIUtil.AddPageBreak(doc);

                string alias = ExchangeAssessment2.GetDictionaryValue(eg.groupDictionary, "Alias", "");
                string primarySMTP = ExchangeAssessment2.GetDictionaryValue(eg.groupDictionary, "PrimarySmtpAddress", "");

                string groupName = dlKey;
                if (primarySMTP != "")
                {
                    groupName += " (" + primarySMTP + ")";
                }


                string name = alias;
                // This loop enumerates the same collection as TableOfContents with a counter that
                // also starts at 1, so the nth group gets the "DLn" bookmark its contents link
                // points to.
                OfficeWordAPIUtil.AddBookmark("DL"+distListCount, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1."+distListCount + " - " + groupName, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Distribution List Members"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                AddDistributionListTable(doc, data, eg);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // if the dictionary has a large enough count add it
                if (eg.groupDictionary.Count > 0)
                {
                  
                    // The properties section appears only when the group has at least one raw
                    // property. AddRowsToTable may still drop every row, leaving an empty table
                    // under the heading.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Distribution List Properties"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    AddDistributionListPropertiesTable(doc, data, eg, reportStyle);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }


                distListCount++;
            }          
        }
        #endregion
     
        #region AddDistributionListTable
        /// <summary>
        /// Builds a two-column table with a header row, then one row per member showing primary
        /// SMTP address and display name. A member whose address is itself a distribution list gets
        /// a display-name cell that links to that group's bookmark.
        /// </summary>
        public static void AddDistributionListTable(WordDocument doc, ExchangeAssessment2 data,  ExchangeDistributionGroup2 dg)
        {
            
            int[] pctWidth = new int[2] { 50, 50 };
          
            Table newTable = OfficeWordAPIUtil.BasicTable();
            Independentsoft.Office.Word.Tables.Cell primarySmtpAddress = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "Member Primary SMTP Address"), HorizontalAlignmentType.Center, true, false, false, pctWidth[0], "");
            Independentsoft.Office.Word.Tables.Cell displayName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Member Display Name"), HorizontalAlignmentType.Center, true, false, false, pctWidth[1], "");
            Row headerRow = new Row();
            headerRow.Add(primarySmtpAddress);
            headerRow.Add(displayName);  
            OfficeWordAPIUtil.AddHeaderRowToTable(newTable, headerRow, 0);
            int counter = 1;
            foreach(ExchangeDistributionGroupMember member in dg.memberList)
            {
                string memberPrimarySmtpAddress = member.primarySmtpAddress;
                string memberDisplayName = member.displayName;
                
                Row row = new Row();
                Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[2];
                for (int i = 0; i < cells.Length; i++) cells[i] = new Independentsoft.Office.Word.Tables.Cell();
                // Whether a member is a group is decided from its primary SMTP address alone.
                bool isDL = data.IsDistributionList(memberPrimarySmtpAddress);


                cells[0] = OfficeWordAPIUtil.CreateCell(memberPrimarySmtpAddress, HorizontalAlignmentType.Center, false, false, false, (int)pctWidth[1], "");
                if (isDL)
                {
                    // The link target is looked up by the member's display name against group
                    // keys. When no key matches, the link points to "unknown", a name this class
                    // never adds as a bookmark.
                    string linkname="unknown";
                    if (hyperlinks.ContainsKey(memberDisplayName))
                        linkname = hyperlinks[memberDisplayName];
                    cells[1] = OfficeWordAPIUtil.CreateCellWithHyperlink(linkname, memberDisplayName, pctWidth[0]);
                }
                else
                    cells[1] = OfficeWordAPIUtil.CreateCell(memberDisplayName, HorizontalAlignmentType.Center, false, false, false, (int)pctWidth[0], "");
                
                
                for (int i = 0; i < cells.Length; i++) row.Add(cells[i]);
                OfficeWordAPIUtil.AddRowToTable(newTable, row,1);
                counter++;
            }
          
            // The counter is still 1 only when memberList was empty. In that case one row with a
            // single "No members" cell is added, instead of a two-cell row.
            if(counter==1)
            {
                // add a single row if no members are in there.
                Row row = new Row();
                Independentsoft.Office.Word.Tables.Cell noneCell = new Independentsoft.Office.Word.Tables.Cell();
                noneCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "No members"), HorizontalAlignmentType.Center, false, false, false, pctWidth[1], "");
                row.Add(noneCell);
                OfficeWordAPIUtil.AddRowToTable(newTable, row);
            }
            doc.Body.Add(newTable);

        }
        #endregion

        /// <summary>
        /// Builds a property/setting table with 25/75 column widths and no header row.
        /// </summary>
        public static void AddDistributionListPropertiesTable(WordDocument doc, ExchangeAssessment2 data, ExchangeDistributionGroup2 dg, style.IReportStyle reportStyle)
        {

            Table newTable = OfficeWordAPIUtil.BasicTable();

            // Property							Setting
            int[] pctWidth = new int[2] { 25, 75 };         
            AddRowsToTable(newTable, dg.groupDictionary, pctWidth, reportStyle);
            doc.Body.Add(newTable);

        }

        /// <summary>
        /// Works in two passes. The first drops empty or "{}" values and translates each key/value
        /// pair into a display name and value, skipping pairs whose display name comes back blank.
        /// The second writes the survivors as label/value rows, sorted by display name.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, style.IReportStyle reportStyle)
        {
            SortedDictionary<string, string> orderedRows = new SortedDictionary<string, string>();
            IDictionaryEnumerator iEnumerator=(IDictionaryEnumerator)rows.GetEnumerator();
            while(iEnumerator.MoveNext())
            {
                string key=(string)iEnumerator.Key;
                string value=(string)iEnumerator.Value;
                if(value==""||value=="{}")
                    continue;
                string niceName = "";
                string niceValue = "";
                // LookupPropertyNameAndValue supplies both the display label and the display value
                // for each raw key/value pair.
                ExchangeAssessment2.LookupPropertyNameAndValue(key, value, out niceName, out niceValue);
                if (niceName == "")
                {
                    // don't add the blank attributes (these parameters are not useful).
                    continue;
                }
                // Keying by display name sorts the rows by that name. If two raw keys map to the
                // same display name, SortedDictionary.Add throws ArgumentException.
                orderedRows.Add(niceName,niceValue );                             
            }

            IDictionaryEnumerator iEnumerator2 = (IDictionaryEnumerator)orderedRows.GetEnumerator();
            while(iEnumerator2.MoveNext())
            {
                string niceName=(string)iEnumerator2.Key;
                string niceValue=(string)iEnumerator2.Value;
                Independentsoft.Office.Word.Tables.Cell labelCell = OfficeWordAPIUtil.CreateCell(niceName, HorizontalAlignmentType.Center, true, false, false, (int)pctWidth[0], "");
                // Every value, date or not, is passed through reportStyle.GetDateFormattedWithTime
                // before it is placed in the cell.
                Independentsoft.Office.Word.Tables.Cell valueCell = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(niceValue), HorizontalAlignmentType.Center, false, false, false, (int)pctWidth[1], "");

                Row row = new Row();
                row.Add(labelCell);
                row.Add(valueCell);
                OfficeWordAPIUtil.AddRowToTable(table, row, 1);
            }
        }
    }
}
