/*
 * Builds parts of a Word (.docx) assessment report from collected network data. The main routine
 * fills a two-column summary table from a NetworkAssessmentModel and from optional external scan
 * results, then adds it to the document body. The smaller static helpers turn text into runs, add
 * numbered list paragraphs, cap row counts in summary mode, choose a plural suffix, reduce MBSA
 * issue scores to a severity level and add named bookmarks. All of them write straight into the
 * WordDocument they are given, so the order of calls is the order of content in the report.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.Data.SQLite;

using Ionic.Zip;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.GraphicsVector;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Numbering;
using BoolVal = Independentsoft.Office.ExtendedBoolean;
using AlignVal = Independentsoft.Office.Word.HorizontalAlignmentType;

using Newtonsoft.Json;


using NetworkAssessment;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Appends the summary table to the end of the document body. Rows are added top to bottom
        /// under five spanning header rows (domain, users, security groups, computers,
        /// miscellaneous). Each row is a localized label and a count taken from networkAssessment.
        /// The external-scan rows come from vulnData when it has hosts, otherwise from scans, and
        /// are left out when neither has data. The table is only attached to the body at the very
        /// end, so nothing appears in the document if a count getter throws part way through.
        /// </summary>
        public static void AddAssessmentSummaryTable(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel networkAssessment, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            // In summary mode, an explanatory paragraph and a blank spacer paragraph come before
            // the table, so they sit above it in the body.
            if (onlySummary)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S246", //S246 = This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Network Assessment Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report.
                    "This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Network Assessment Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report."), 
                    AlignVal.Left, _defaultFontName, 20, false, false);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }

            // Each data row gets these two column widths, label first and count second, so the
            // label takes most of the row.
            Table summaryTable = new Table(StandardBorderStyle.SingleColor);
            int[] columnWidths = new int[] { 80, 20 };

            // Cell margins are in dxa, twentieths of a point, so 60 means 3 pt of padding on each
            // side of the cell text; the whole table spans 60 percent of the available width.
            summaryTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 60);
            summaryTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 60);
            summaryTable.Width = new Width(TableWidthUnit.Pct, 60);

            // The five header rows are built here but added further down, in between the data
            // rows. Each one is a single centered bold cell with GridSpan 2, so it spans both data
            // columns. CantSplit False lets a row break across pages.
            Row rowDomainInfoHeader = new Row();
            rowDomainInfoHeader.CantSplit = BoolVal.False;
            Cell cellDomainInfoHeader = new Cell();
            cellDomainInfoHeader.GridSpan = 2;
            cellDomainInfoHeader.Add(OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "Domain"), AlignVal.Center, _defaultFontName, tableFontSize, true, false));
            cellDomainInfoHeader.Width = new Width(TableWidthUnit.Pct, 80);
            rowDomainInfoHeader.Add(cellDomainInfoHeader);

            Row rowUserInfoHeader = new Row();
            rowUserInfoHeader.CantSplit = BoolVal.False;
            Cell cellUserInfoHeader = new Cell();
            cellUserInfoHeader.GridSpan = 2;
            cellUserInfoHeader.Add(OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Users"), AlignVal.Center, _defaultFontName, tableFontSize, true, false));
            cellUserInfoHeader.Width = new Width(TableWidthUnit.Pct, 80);
            rowUserInfoHeader.Add(cellUserInfoHeader);

            Row rowSecGroupHeader = new Row();
            rowSecGroupHeader.CantSplit = BoolVal.False;
            Cell cellSecGroupHeader = new Cell();
            cellSecGroupHeader.GridSpan = 2;
            cellSecGroupHeader.Add(OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S248", "Security Group"), AlignVal.Center, _defaultFontName, tableFontSize, true, false));
            cellSecGroupHeader.Width = new Width(TableWidthUnit.Pct, 80);
            rowSecGroupHeader.Add(cellSecGroupHeader);

            Row rowComputerInfoHeader = new Row();
            rowComputerInfoHeader.CantSplit = BoolVal.False;
            Cell cellComputerInfoHeader = new Cell();
            cellComputerInfoHeader.GridSpan = 2;
            cellComputerInfoHeader.Add(OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Computers in Domain"), AlignVal.Center, _defaultFontName, tableFontSize, true, false));
            cellComputerInfoHeader.Width = new Width(TableWidthUnit.Pct, 80);
            rowComputerInfoHeader.Add(cellComputerInfoHeader);

            Row rowMiscHeader = new Row();
            rowMiscHeader.CantSplit = BoolVal.False;
            Cell cellMiscHeader = new Cell();
            cellMiscHeader.GridSpan = 2;
            cellMiscHeader.Add(OfficeApiUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S250", "Miscellaneous"), AlignVal.Center, _defaultFontName, tableFontSize, true, false));
            cellMiscHeader.Width = new Width(TableWidthUnit.Pct, 80);
            rowMiscHeader.Add(cellMiscHeader);

            // The order of the Add calls from here on fixes the row indices used by SetRowColor
            // below. Inserting, removing or reordering a row before the miscellaneous header means
            // those indices must change too.
            summaryTable.Add(rowDomainInfoHeader);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "Domain Controllers"), networkAssessment.GetControllersCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S252", "Number of Organizational Units"), networkAssessment.GetOuCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);

            summaryTable.Add(rowUserInfoHeader);
            // Enabled and disabled users each get a count row followed by two right-aligned
            // sub-rows, so the sub-rows read as a breakdown of the row above them.
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S175", "Enabled"), networkAssessment.GetEnabledUsersCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S254", "Last Login within 30 days"), networkAssessment.GetEnabledUsersWithinThirtyDaysCount().ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            // The "older than 30 days" value is derived, not queried: total minus recent. For
            // example, 50 enabled users with 42 recent logins gives 8, shown in red through
            // CreateRow's color argument. The same subtraction is used for disabled users and for
            // computers.
            summaryTable.Add(OfficeApiUtil.CreateRow(new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S255", "Last Login older than 30 days"), (networkAssessment.GetEnabledUsersCount() - networkAssessment.GetEnabledUsersWithinThirtyDaysCount()).ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths, new Independentsoft.Office.Word.Color("Red")));

            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S183", "Disabled"), networkAssessment.GetDisabledUsersCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S254", "Last Login within 30 days"), networkAssessment.GetDisabledUsersWithinThirtyDaysCount().ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            summaryTable.Add(OfficeApiUtil.CreateRow(new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S255", "Last Login older than 30 days"), (networkAssessment.GetDisabledUsersCount() - networkAssessment.GetDisabledUsersWithinThirtyDaysCount()).ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths, new Independentsoft.Office.Word.Color("Red")));

            summaryTable.Add(rowSecGroupHeader);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S258", "Groups with Users"), networkAssessment.GetGroupsWithUsersCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Total Groups"), networkAssessment.GetGroupsCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);

            summaryTable.Add(rowComputerInfoHeader);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S260", "Total Computers"), networkAssessment.GetComputersCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S254", "Last Login within 30 days"), networkAssessment.GetComputersWithinThirtyDaysCount().ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            summaryTable.Add(OfficeApiUtil.CreateRow(new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S255", "Last Login older than 30 days"), (networkAssessment.GetComputersCount() - networkAssessment.GetComputersWithinThirtyDaysCount()).ToString() }, new AlignVal[] { AlignVal.Right, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths, new Independentsoft.Office.Word.Color("Red")));

            // One row per operating-system key, in between the computer sub-rows and the
            // miscellaneous header. The number of these rows changes the index of that header.
            Dictionary<string, int> osList = networkAssessment.GetOperatingSystemCounts();
            List<string> osNames = new List<string>(osList.Keys);
            // Sorting the keys makes the row order independent of the dictionary's enumeration
            // order. List.Sort with no comparer uses the default culture-sensitive string
            // comparison.
            osNames.Sort();
            foreach (string osName in osNames)
            {
                int count = osList[osName];
                string osNameStr = osName;
                // Keys that are empty or only whitespace are shown as "Other". If the dictionary
                // has more than one such key, each one still gets its own "Other" row with its own
                // count.
                if (osNameStr.Trim().Length == 0)
                    osNameStr = global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S261", "Other");
                OfficeApiUtil.AddRowToTable(summaryTable, new string[] { osNameStr, count.ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            }

            // The miscellaneous header is added before the header colors are set, so that it is
            // already the last row at index 17 + osNames.Count when colored.
            summaryTable.Add(rowMiscHeader);
            // Header indices follow from the fixed layout. Rows 0 to 2 are the domain header and
            // two rows, 3 to 9 the user header and six rows, 10 to 12 the group header and two
            // rows, and 13 to 16 the computer header and three rows. The OS rows follow from 17.
            // With 3 OS names, the misc header is therefore at index 20.
            OfficeApiUtil.SetRowColor(summaryTable, 0, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(summaryTable, 3, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(summaryTable, 10, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(summaryTable, 13, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(summaryTable, 17 + osNames.Count, _colorHeaderRowColor);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S262", "Non-A/D Systems"), networkAssessment.GetNonAdServerCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S263", "MX Records"), networkAssessment.GetMxRecordCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "MS SQL Servers"), networkAssessment.SqlServers.Count.ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);

            // The web server count comes from a different model method depending on Protocol.
            // Values below 2 use GetWebServerCount and all others use GetWebPortsCount, under the
            // same label.
            if (networkAssessment.Protocol < 2)
                OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "Web Servers"), networkAssessment.GetWebServerCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            else
                OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "Web Servers"), networkAssessment.GetWebPortsCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);

            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S47", "Printers"), networkAssessment.GetPrinterCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S42", "Exchange Servers"), networkAssessment.GetExchangeServerCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Network Shares"), networkAssessment.GetNetworkSharesCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S105", "Installed Applications"), networkAssessment.GetApplicationsCount().ToString() }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);


            // A positive count is drawn with red label and value runs built by hand as paragraphs.
            // A count of zero (or below) uses the plain string overload, so only nonzero findings
            // stand out.
            int portCount = networkAssessment.GetInsecurePortCount();
            if (portCount > 0)
            {
                Paragraph labelParagraph = new Paragraph();
                labelParagraph.Add(new Run(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports")) { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                Paragraph valueParagraph = new Paragraph();
                valueParagraph.Add(new Run(portCount + "") { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                valueParagraph.HorizontalTextAlignment = AlignVal.Center;
                OfficeApiUtil.AddRowToTable(summaryTable, new Paragraph[] { labelParagraph, valueParagraph }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, true, false, columnWidths);
            }
            else
            {
                OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S266", "Potential Insecure Listening Ports"), portCount + "" }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
            }
            
            // vulnData takes priority. Its ScanDetails totals are only read when HostList has at
            // least one entry; otherwise control falls through to the scans array.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                // Holes and warnings follow the same red-if-positive pattern as the insecure ports
                // row, one row each.
                int securityHoles = vulnData.ScanDetails.securityHoles;
                if (securityHoles > 0)
                {

                    Paragraph labelParagraph = new Paragraph();
                    labelParagraph.Add(new Run(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S267", "External Network Security Holes")) { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    Paragraph valueParagraph = new Paragraph();
                    valueParagraph.Add(new Run(securityHoles + "") { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    OfficeApiUtil.AddRowToTable(summaryTable, new Paragraph[] { labelParagraph, valueParagraph }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, true, false, columnWidths);
                }
                else
                {
                    OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S267", "External Network Security Holes"), securityHoles + "" }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
                }


                int securityWarnings = vulnData.ScanDetails.securityWarnings;
                if (securityWarnings > 0)
                {
                    Paragraph labelParagraph = new Paragraph();
                    labelParagraph.Add(new Run(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S268", "External Network Security Warnings")) { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    Paragraph valueParagraph = new Paragraph();
                    valueParagraph.Add(new Run(securityWarnings + "") { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    OfficeApiUtil.AddRowToTable(summaryTable, new Paragraph[] { labelParagraph, valueParagraph }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, true, false, columnWidths);
                }
                else
                {
                    OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S268", "External Network Security Warnings"), securityWarnings + "" }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
                }
            }
            else
            if (scans != null && scans.Length > 0)
            {
                // Totals are summed over every scan in the array. high adds each scan's resultHigh
                // and low adds each scan's resultMedium; these feed the High Risk and Medium Risk
                // rows. For example, two scans with resultHigh 3 and 1 give a High Risk value of
                // 4.
                int high = 0;
                int low = 0;
                foreach (OpenVas5Scan scan in scans)
                {
                    high += scan.resultHigh;
                    low += scan.resultMedium;
                }
                if (high > 0)
                {
                    Paragraph labelParagraph = new Paragraph();
                    labelParagraph.Add(new Run(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)")) { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    Paragraph valueParagraph = new Paragraph();
                    valueParagraph.Add(new Run(high + "") { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    valueParagraph.HorizontalTextAlignment = AlignVal.Center;
                    OfficeApiUtil.AddRowToTable(summaryTable, new Paragraph[] { labelParagraph, valueParagraph }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, true, false, columnWidths);
                }
                else
                {
                    OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S269", "External Network Security (High Risk)"), high + "" }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
                }


                if (low > 0)
                {
                    Paragraph labelParagraph = new Paragraph();
                    labelParagraph.Add(new Run(global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)")) { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    Paragraph valueParagraph = new Paragraph();
                    valueParagraph.Add(new Run(low + "") { Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red")) });
                    valueParagraph.HorizontalTextAlignment = AlignVal.Center;
                    OfficeApiUtil.AddRowToTable(summaryTable, new Paragraph[] { labelParagraph, valueParagraph }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, true, false, columnWidths);
                }
                else
                {
                    OfficeApiUtil.AddRowToTable(summaryTable, new string[] { global::NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S270", "External Network Security (Medium Risk)"), low + "" }, new AlignVal[] { AlignVal.Left, AlignVal.Center }, _defaultFontName, 20, false, false, columnWidths);
                }
            }
            
            // The finished table goes at the current end of the body, after any paragraphs added
            // earlier in this method or by earlier callers.
            assessmentDoc.Body.Add(summaryTable);

        }

        /// <summary>
        /// Turns text into one Run per line, each passed through
        /// NetworkAssessmentModel.CleanUpString. A null input gives an empty list rather than
        /// throwing. The runs carry no line breaks of their own.
        /// </summary>
        public static List<Run> GetRuns(String text)
        {
            if (text == null)
                return new List<Run>();

            List<Run> runs = new List<Run>();
            // Both "\n" and "\r\n" are separators, so Windows and Unix line endings split the same
            // way; a lone "\r" is not split. StringSplitOptions.None keeps empty parts, so
            // "a\n\nb" yields three runs, the middle one empty, and a trailing newline yields an
            // empty last run.
            string[] parts = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
            foreach (string part in parts)
            {
                String newword = "";
                newword = NetworkAssessmentModel.CleanUpString(part);

                Independentsoft.Office.Word.Run wrun = new Run(newword);
                runs.Add(wrun);
            }
            return runs;
        }

        /// <summary>
        /// Appends one numbered list item at the end of the body. With no color given, the plain
        /// CreateParagraph overload is used; otherwise the color string is passed to the Word Color
        /// constructor.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            Paragraph p = null;
            if (string.IsNullOrEmpty(color))
            {
                p = OfficeApiUtil.CreateParagraph(text, AlignVal.Left, _defaultFontName, 22, bold, false);
            }
            else
            {
                p = OfficeApiUtil.CreateParagraph(text, AlignVal.Left, _defaultFontName, 22, bold, false, new Independentsoft.Office.Word.Color(color));
            }
            // After = 0 removes the space below each item, so consecutive list items sit tightly
            // together.
            p.Spacing = new Spacing { After = 0 };
            // The item always refers to numbering instance 1, with paragraphLevel choosing the
            // indent level inside it. Its bullet or number style therefore depends on how
            // numbering ID 1 is defined in the document.
            NumberingReference nr = new NumberingReference();
            nr.NumberingLevelID = paragraphLevel;
            nr.NumberingID = 1;
            p.NumberingReference = nr;
            document.Body.Add(p);
        }

        /// <summary>
        /// Uses a default cap of 2 rows when no explicit cap is given.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount)
        {
            return GetMaxRows(onlySummary, rowCount, 2);
        }

        /// <summary>
        /// In full mode rowCount is returned as is. In summary mode it is limited to defaultCount.
        /// For example, rowCount 5 with defaultCount 2 gives 2, and rowCount 1 gives 1.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int maxRows = rowCount;
            if (onlySummary)
            {
                // Values below defaultCount, including zero and negatives, pass through unchanged.
                maxRows = rowCount >= defaultCount ? defaultCount : rowCount;
            }
            return maxRows;
        }

        /// <summary>
        /// Gives the plural suffix for a count: empty only for exactly 1, so 0, 2 and negative
        /// counts all get "s".
        /// </summary>
        private static string HasS(int count)
        {
            string str = "s";
            if (count == 1)
                str = "";
            return str;
        }

        /// <summary>
        /// Reduces the list of MBSA issues to one level: 0 when no score contains "failed", 1 when
        /// every failed score is non-critical, and 2 as soon as any failed score is not marked
        /// non-critical. An empty list gives 0.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int critical = 0;
            foreach (MbsaIssue issue in list)
            {
                // The "failed" match ignores case because the score is lowercased first, for
                // example "Check Failed".
                if (issue.Score.ToLower().IndexOf("failed") >= 0)
                {
                    // The "non-critical" check runs on the score as is, so it matches only in that
                    // exact case. A score containing "Non-Critical" is therefore counted as
                    // critical. Returning 2 at once skips the rest of the list, since no later
                    // issue can lower the result.
                    if (issue.Score.IndexOf("non-critical") >= 0)
                        critical = 1;
                    else
                        return 2;
                }
            }
            return critical;
        }
        /// <summary>
        /// Adds a named bookmark at the current end of the body, so links can jump to this point.
        /// Nothing is added when withHyperLinks is false.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document)
        {
            if (!withHyperLinks)
                return;

            // The bookmark ID comes from the name's hash code, made non-negative with Math.Abs.
            // The same name always gives the same ID within one run, and that ID pairs the start
            // marker with its end marker.
            long hashCode = Math.Abs(bookmarkName.GetHashCode());

            // Start and end are added next to each other, so the bookmark marks a position rather
            // than enclosing any content.
            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkName;
            bookmarkStart.ID = hashCode;
            document.Body.Add(bookmarkStart);

            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = hashCode;
            document.Body.Add(bookmarkEnd);
        }

    }
}
