/*
 * Builds the internal-vulnerabilities detail part of a Word assessment report with the
 * Independentsoft Word API. It writes paragraphs, tables and a chart image directly into the body
 * of the given document. A caller adds the summary table, then the system leakage, system controls
 * and user controls sections. Each section writes its intro text and passes a list of port strings
 * or URLs to a table builder. The table builders ask the SecurityAssessment which end-points
 * match, compare that count with the size of ComputerList to rate a finding, and add a single "No
 * issues detected" row when nothing matched. Static dictionaries shared by all methods map ports,
 * URL locations and category codes to display names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported
{
    public class ReportInternalVulnerabilitiesDetailReport
    {
        /// <summary>
        /// Localization category passed to every IL8NHelper._getstring call in this class, together
        /// with a key such as S15 and an English text.
        /// </summary>
        static string _category = "InternalVulnerabilitiesDetail";

#region Class Imports
        public static style.IReportStyle _reportStyle;

#endregion
        /// <summary>
        /// Maps a port string to the name printed in the Common Name column. Keys must use the
        /// exact form of the section lists, such as "445 / TCP". A port with no entry gets an empty
        /// name.
        /// </summary>
        public static Dictionary<String,String> protocolCommonNames = new Dictionary<String,String>();
        /// <summary>
        /// Maps a URL location to the name shown in the URL column, which is also the sort key
        /// within a category. A location with no entry is shown as itself.
        /// </summary>
        public static Dictionary<String,String> urlCommonNames = new Dictionary<String,String>();
        /// <summary>
        /// Maps a category code to its display name. It stays empty until LoadUrlCategories runs.
        /// Its keys decide which categories, and so which URLs, appear in the URL table.
        /// </summary>
        public static Dictionary<String,String> urlCategories = new Dictionary<String,String>();
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = new string[]{"xps", "document image", "snagit", "fax"};
        /// <summary>
        /// Font size for body rows of the detail tables. It is smaller than the 22 used for header
        /// rows and the 20 used for summary count rows.
        /// </summary>
        public static int defaultTableRowFontSize = 18;
        public static String _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89,89,89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        /// <summary>
        /// Fill colour for the first row of each table. The summary table also uses
        /// _colorHeaderRowColor2 for its three section rows.
        /// </summary>
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _colorHeaderRowColor2 = System.Drawing.Color.FromArgb(240, 240, 240);

        /// <summary>
        /// Writes an intro paragraph and a two-column summary table of counts from the assessment.
        /// When summaryText is null, the localized standard intro is used instead. An empty string
        /// is not null, so it is written as given.
        /// </summary>
        public static void AddSummaryTable(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment, string summaryText)
        {
            if (summaryText != null)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, summaryText, HorizontalAlignmentType.Justify,
                    _defaultFontName, 22, false, false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S15", "This report is designed to point out issues that were detected while performing the security assessment.  This includes issues found in the areas of system leakage, system control, and user control."), HorizontalAlignmentType.Justify,
                    _defaultFontName, 22, false, false);
            }
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Every table in this class uses this border style, a 100 percent width and 50 point
            // left and right cell margins.
            Table summaryTable = new Table((Independentsoft.Office.Word.StandardBorderStyle)139)
            {
                CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50),
                CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50),
                Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100)
            };

            // Each count row is split into two equal columns: the label and its value, with the
            // value centered.
            int[] columnWidths = new int[] { 50, 50 };
              
            // The four prebuilt rows each hold a single cell with GridSpan 2, so each spans both
            // count columns. row1 is the table heading; rows 2 to 4 head the three groups of
            // counts.
            Row row1 = new Row();
            Row row2 = new Row();
            Row row3 = new Row();
            Row row4 = new Row();

            var cell1 = new Cell { GridSpan = 2};
            cell1.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S16", "Assessment Summary"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                _defaultFontName, 22, true, false));
            row1.Add(cell1);

            var cell2 = new Cell { GridSpan = 2};
            cell2.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S7", "System Leakage"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false));
            row2.Add(cell2);

            var cell3 = new Cell { GridSpan = 2};
            cell3.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S8", "System Controls"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false));
            row3.Add(cell3);

            var cell4 = new Cell { GridSpan = 2};
            cell4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S9", "User Controls"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false));
            row4.Add(cell4);

            // Rows are appended in display order, with the prebuilt section rows placed between
            // the count rows. The colour indexes set below depend on this order.
            summaryTable.Add(row1);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S17", "End-points in Data Collection"), securityAssessment.summaryTotalEndPoints.ToString() }, new HorizontalAlignmentType[] {
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);

            summaryTable.Add(row2);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S18", "End-points with protocol leaks"), securityAssessment.summaryEndPointsWithProtocolLeaks.ToString() }, new HorizontalAlignmentType[] {
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " +  IL8NHelper._getstring(_category, "S19", "Protocols leaked by all tested end-points"), securityAssessment.summaryProtocolsLeakedByEndPoints.ToString() }, new HorizontalAlignmentType[] {
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                global::Independentsoft.Office.Word.HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);

            summaryTable.Add(row3);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S20", "Partially restricted protocols"), securityAssessment.summaryPartiallyRestrictedProtocols.ToString() }, new HorizontalAlignmentType[] {
                HorizontalAlignmentType.Justify,
                HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S21", "Unrestricted protocols"), securityAssessment.summaryUnrestrictedProtocols.ToString() }, new HorizontalAlignmentType[] {
                HorizontalAlignmentType.Justify,
                HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);

            summaryTable.Add(row4);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S22", "Partially restricted sites"), securityAssessment.summaryPartiallyRestrictedSites.ToString() }, new HorizontalAlignmentType[] {
                HorizontalAlignmentType.Justify,
                HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(summaryTable, new string[] { "# " + IL8NHelper._getstring(_category, "S23", "Unrestricted sites"), securityAssessment.summaryUnrestrictedSites.ToString() }, new HorizontalAlignmentType[] {
                HorizontalAlignmentType.Justify,
                HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, columnWidths);

            // Counting one row per AddRowToTable call, the section rows fall at indexes 0, 2, 5
            // and 8. The full order is: heading 0, end-points 1, leakage heading 2, its counts 3
            // and 4, controls heading 5, its counts 6 and 7, user controls heading 8, its counts 9
            // and 10. Adding or moving a count row means shifting these indexes.
            OfficeApiUtil.SetRowColor(summaryTable, 0, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(summaryTable, 2, _colorHeaderRowColor2);
            OfficeApiUtil.SetRowColor(summaryTable, 5, _colorHeaderRowColor2);
            OfficeApiUtil.SetRowColor(summaryTable, 8, _colorHeaderRowColor2);
            // The table becomes part of the document only here, after all its rows and colours are
            // set.
            assessmentDoc.Body.Add(summaryTable);
        }

        /// <summary>
        /// Writes three titled groups, each an intro paragraph followed by AddProtocolTable for a
        /// fixed list of ports. The same list is cleared and refilled between groups. This works
        /// because AddProtocolTable has finished reading the list before it returns.
        /// </summary>
        public static void AddSystemLeakageSection(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment)
        {
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S24", "Users inside your network are able to access and transmit to the following ports and protocols") +  ":", HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S25", "Windows Protocols"), HorizontalAlignmentType.Justify,
                _defaultFontName, 20, false, true, new Independentsoft.Office.Word.Color("Black"));
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S26", "Internal Windows protocols in most cases should not be allowed to leave the local network."), HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Port strings must match the "number / PROTOCOL" form, spacing included, that
            // GetComputersWithListeningPort and protocolCommonNames use. Otherwise the port finds
            // no computers and no name.
            List<String> wantedPorts = new List<String>();
            wantedPorts.Add("135 / TCP");
            wantedPorts.Add("135 / UDP");
            wantedPorts.Add("137 / TCP");
            wantedPorts.Add("137 / UDP");
            wantedPorts.Add("138 / TCP");
            wantedPorts.Add("138 / UDP");
            wantedPorts.Add("139 / TCP");
            wantedPorts.Add("139 / UDP");
            wantedPorts.Add("445 / TCP");
            // The table is built and appended at once, so it sits directly below this group's
            // intro.
            AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S27", "System Management Protocols"), HorizontalAlignmentType.Justify,
                _defaultFontName, 20, false, true, new Independentsoft.Office.Word.Color("Black"));
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S28", "The following protocols can be leaked externally to an unknown source on the Internet.  These protocols can convey security related information regarding network devices and be used to export configuration information."), HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            wantedPorts.Clear();
            wantedPorts.Add("69 / UDP");
            wantedPorts.Add("161 / UDP");
            wantedPorts.Add("162 / UDP");
            wantedPorts.Add("514 / UDP");
            AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S29", "Exploitable Protocols"), HorizontalAlignmentType.Justify,
                _defaultFontName, 20, false, true, new Independentsoft.Office.Word.Color("Black"));
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S30", "The following protocols have been known to leak information or can be used to create \"phone home\" scenarios that may permit access to your internal network."), HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            wantedPorts.Clear();
            wantedPorts.Add("6660 / TCP");
            wantedPorts.Add("6661 / TCP");
            wantedPorts.Add("6662 / TCP");
            wantedPorts.Add("6663 / TCP");
            wantedPorts.Add("6664 / TCP");
            wantedPorts.Add("6665 / TCP");
            wantedPorts.Add("6666 / TCP");
            wantedPorts.Add("6667 / TCP");
            wantedPorts.Add("6668 / TCP");
            wantedPorts.Add("6669 / TCP");
            AddProtocolTable(assessmentDoc, securityAssessment, wantedPorts);
        }

        /// <summary>
        /// Appends a three-column table with one row per wanted port that at least one computer
        /// listens on. Each row shows the port in red, its common name, and one paragraph per
        /// listening computer. Rows follow the order of wantedPorts, but ports with no listener add
        /// nothing. If no port qualifies, a single gray "No issues detected" row spanning all three
        /// columns is added.
        /// </summary>
        public static void AddProtocolTable(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<String> wantedPorts)
        {
            Table igTable = new Table((Independentsoft.Office.Word.StandardBorderStyle)139);
            int[] igColumnWidths = new int[] { 15, 50, 35 };
            // The header row is added first so it sits at index 0 for SetRowColor and can be
            // flagged to repeat on each page.
            Row igRow1 = OfficeApiUtil.AddRowToTable(igTable, new String[] { IL8NHelper._getstring(_category, "S31", "Protocol"), IL8NHelper._getstring(_category, "S32", "Common Name"), IL8NHelper._getstring(_category, "S33", "End Point(s)") },
                        global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false, igColumnWidths);
            igTable.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

            AddTableHeadingRowRepeat(igRow1);
            OfficeApiUtil.SetRowColor(igTable, 0, _colorHeaderRowColor);

            // Becomes true once any port row is added; it decides whether the placeholder row is
            // needed.
            bool allTested = false;
            foreach (String wantedPort in wantedPorts)
            {
                List<ComputerSecurityAssessment> listeningComputers = securityAssessment.GetComputersWithListeningPort(wantedPort);
                // A port with zero listeners is skipped entirely, so an empty result from the
                // assessment produces no row.
                if (listeningComputers.Count < 1) continue;

                Row ipRow = new Row();
                var ipCell1 = new Cell();
                ipCell1.Add(OfficeApiUtil.CreateParagraph(wantedPort, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                    ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                var ipCell2 = new Cell();

                string _cmName = "";
                // The indexer throws KeyNotFoundException for an unknown port. The empty catch
                // turns that into an empty common name so the table continues.
                try
                {
                    _cmName = protocolCommonNames[wantedPort];
                } catch { }
                ipCell2.Add(GetParagraphForRow(_cmName));
                var ipCell3 = new Cell();
                // Each computer gets its own paragraph in the same cell. A port heard by three
                // computers gives a cell with three lines.
                foreach (var s1 in listeningComputers)
                    ipCell3.Add(GetParagraphForRow(s1.computerName));

                ipRow.Add(ipCell1);
                ipRow.Add(ipCell2);
                ipRow.Add(ipCell3);
                igTable.Add(ipRow);
                allTested = true;
            }

            if (allTested == false)
            {
                Row ipRow = new Row();
                Cell ipCell1 = new Cell();
                ipCell1.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, true,
                    new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153))));
                // GridSpan 3 makes the placeholder cell cover all three columns of the header.
                ipCell1.GridSpan = 3;

                ipRow.Add(ipCell1);
                igTable.Add(ipRow);
            }
            assessmentDoc.Body.Add(igTable);
        }
        /// <summary>
        /// Fills urlCategories with six code and name pairs. Dictionary.Add throws on a repeated
        /// key, so it must run only on an empty dictionary. AddUserControlsSection calls it only
        /// while the dictionary is empty.
        /// </summary>
        public static void LoadUrlCategories()
        {
            urlCategories.Add("EN","Entertainment");
            urlCategories.Add("PN","Pornography");
            urlCategories.Add("SW","Shareware");
            urlCategories.Add("SM","Social Media");
            urlCategories.Add("WZ","Warez");
            urlCategories.Add("WM","Web Mail");
        }

        /// <summary>
        /// Writes the intro text, then a protocol table with an Analysis column for six Internet
        /// ports.
        /// </summary>
        public static void AddSystemControlsSection(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment)
        {
            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S35", "Some protocols should be highly restricted to systems which rely on them for their operation.  Granting access to more than one system (unless specifically designated to require the protocol) is not recommended.  The following table shows Internet-based protocols and highlights if these \"allow, but limit\" protocols are pervasive."), HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

            List<String> wantedPorts = new List<String>();
            wantedPorts.Add("21 / TCP");
            wantedPorts.Add("25 / TCP");
            wantedPorts.Add("53 / TCP");
            wantedPorts.Add("80 / TCP");
            wantedPorts.Add("123 / TCP");
            wantedPorts.Add("443 / TCP");
            AddProtocolWithAnalysisTable(assessmentDoc, securityAssessment, wantedPorts);
        }

        /// <summary>
        /// Works like AddProtocolTable but adds a fourth Analysis column rating how widespread each
        /// port is. A port is Unrestricted when the number of computers listening on it equals the
        /// size of ComputerList; otherwise it is Partially Restricted. For example, with 12
        /// computers, a port heard by 12 is Unrestricted and one heard by 5 is Partially
        /// Restricted. The two cases use a different formatting flag for both the port and the
        /// label.
        /// </summary>
        public static void AddProtocolWithAnalysisTable(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<String> wantedPorts)
        {
            Table igTable = new Table((Independentsoft.Office.Word.StandardBorderStyle)139);
            int[] igColumnWidths = new int[] { 15, 15, 45, 25 };
            Row igRow1 = OfficeApiUtil.AddRowToTable(igTable, new String[] { IL8NHelper._getstring(_category, "S31", "Protocol"), IL8NHelper._getstring(_category, "S32", "Common Name"), IL8NHelper._getstring(_category, "S33", "End Point(s)"), IL8NHelper._getstring(_category, "S36", "Analysis") },
                        global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false, igColumnWidths);
            igTable.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

            AddTableHeadingRowRepeat(igRow1);
            OfficeApiUtil.SetRowColor(igTable, 0, _colorHeaderRowColor);

            bool allTested = false;
            foreach (String wantedPort in wantedPorts)
            {
                List<ComputerSecurityAssessment> listeningComputers = securityAssessment.GetComputersWithListeningPort(wantedPort);
                if (listeningComputers.Count < 1) continue;

                bool unrestricted = false;
                Row ipRow = new Row();
                var ipCell1 = new Cell();
                // Equality with the full computer count is the only test. Ports with no listeners
                // were already skipped, so an empty ComputerList never yields Unrestricted here.
                if(listeningComputers.Count == securityAssessment.ComputerList.Count)
                {
                    ipCell1.Add(OfficeApiUtil.CreateParagraph(wantedPort, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                        ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, true, false, new Independentsoft.Office.Word.Color("Red")));
                    unrestricted = true;
                } else
                {
                    ipCell1.Add(OfficeApiUtil.CreateParagraph(wantedPort, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                        ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                }

                var ipCell2 = new Cell();
                String _cmName = "";
                // ContainsKey leaves an empty common name for an unknown port, the same result
                // AddProtocolTable reaches through its catch.
                if (protocolCommonNames.ContainsKey(wantedPort))
                    _cmName = protocolCommonNames[wantedPort];
                ipCell2.Add(GetParagraphForRow(_cmName));
                var ipCell3 = new Cell();
                foreach (var s1 in listeningComputers)
                    ipCell3.Add(GetParagraphForRow(s1.computerName));
                var ipCell4 = new Cell();
                if (unrestricted)
                {
                    ipCell4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S37", "Unrestricted"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                        ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, true, false, new Independentsoft.Office.Word.Color("Red")));
                } else
                {
                    ipCell4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S38", "Partially Restricted"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                        ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                }

                ipRow.Add(ipCell1);
                ipRow.Add(ipCell2);
                ipRow.Add(ipCell3);
                ipRow.Add(ipCell4);
                igTable.Add(ipRow);
                allTested = true;
            }

            if (allTested == false)
            {
                Row ipRow = new Row();
                Cell ipCell1 = new Cell();
                ipCell1.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, true,
                    new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153))));
                // The placeholder spans all four columns.
                ipCell1.GridSpan = 4;

                ipRow.Add(ipCell1);
                igTable.Add(ipRow);
            }
            assessmentDoc.Body.Add(igTable);
        }

        /// <summary>
        /// Writes the user controls text, a bar chart of restriction percentages per site category,
        /// and the URL table. It returns true when the URL table marked any URL Unrestricted.
        /// urlCategories is loaded here before AddUrlTable reads it.
        /// </summary>
        public static bool AddUserControlsSection(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment)
        {
            // Loading only when the dictionary is empty keeps a later call from adding the same
            // keys again, which would throw.
            if (urlCategories.Count < 1) LoadUrlCategories();
            bool unrestrictedFound = false;

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S39", "An analysis of user controls indicates if content-filtering and access filtering has been implemented to prevent users from accessing potentially harmful websites and other Internet resources."), HorizontalAlignmentType.Justify,
               _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S40", "The following site categories were found to be accessible from various end-points") +  ":", HorizontalAlignmentType.Justify,
                _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Chart size in the document. GetBarChart renders at twice these values, 982 by 380
            // pixels, while the image paragraph is still given 491 by 190.
            int chartWidth = 491;
            int chartHeight = 190;
            // A sorted map from category label to percentage, which GetBarChart plots as given.
            var _sitesCategoryRestrictionsPct = securityAssessment.GetSiteCategoryRestrictionPcts();

            // An empty title means GetBarChart sets no chart title.
            System.Drawing.Image barChart = ReportInternalVulnerabilitiesDetailReport.GetBarChart(_sitesCategoryRestrictionsPct, chartWidth, chartHeight, "");
            assessmentDoc.Body.Add(OfficeApiUtil.GetParagraphFromImage(barChart, chartWidth, chartHeight, HorizontalAlignmentType.Justify));
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 2);

            List<Url> _urlList = securityAssessment.GetAllUrlsTestedThatConnected();
            unrestrictedFound = AddUrlTable(assessmentDoc, securityAssessment, _urlList);
            return unrestrictedFound;
        }

        /// <summary>
        /// Appends a four-column table of connected URLs grouped by category. It returns true if
        /// any URL was reached from every computer. Categories appear in the enumeration order of
        /// urlCategories, and a URL whose category code is not a key there is never listed. Within
        /// a category, rows are sorted by common name.
        /// </summary>
        public static bool AddUrlTable(global::Independentsoft.Office.Word.WordDocument assessmentDoc, SecurityAssessment securityAssessment, List<Url> urlList)
        {
            bool unrestrictedFound = false;
            Table igTable = new Table((Independentsoft.Office.Word.StandardBorderStyle)139);
            int[] igColumnWidths = new int[] { 35, 16, 29, 20 };
            Row igRow1 = OfficeApiUtil.AddRowToTable(igTable, new String[] { IL8NHelper._getstring(_category, "S41", "URL"), IL8NHelper._getstring(_category, "S42", "Category"), IL8NHelper._getstring(_category, "S43", "Unrestricted End Point(s)"), IL8NHelper._getstring(_category, "S36", "Analysis") },
                                         global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false, igColumnWidths);
            igTable.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            igTable.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

            AddTableHeadingRowRepeat(igRow1);
            OfficeApiUtil.SetRowColor(igTable, 0, _colorHeaderRowColor);

            bool allTested = false;
            // Each pass handles one category code and writes all its rows before moving to the
            // next category.
            IDictionaryEnumerator en = (IDictionaryEnumerator)ReportInternalVulnerabilitiesDetailReport.urlCategories.GetEnumerator();
            while (en.MoveNext())
            {
                string categoryCode = en.Key.ToString();
                SortedList<string, Url> _urls = new SortedList<string, Url>();
                foreach (Url _url in urlList)
                {
                    if (_url.category == categoryCode)
                    {
                        // Sets commonName on the Url objects from the caller's list, so those
                        // objects keep the names after this method returns.
                        _url.commonName = _url.location;
                        if (urlCommonNames.ContainsKey(_url.location))
                            _url.commonName = urlCommonNames[_url.location];
                        // SortedList orders entries by key using the default string comparer, so
                        // URLs print in common-name order. SortedList.Add throws ArgumentException
                        // if two URLs in one category resolve to the same common name.
                        _urls.Add(_url.commonName, _url);
                    }
                }

                // The SortedList values come out in key order, which sets the row order for this
                // category.
                List<Url> sortedUrls = _urls.Values.ToList();
                foreach (Url _url in sortedUrls)
                {
                    bool unrestricted = false;
                    Row ipRow = new Row();

                    // Repeats the lookup made above, so the row shows the common name instead of
                    // the raw location whenever one is known.
                    String _commonName = _url.location;
                    if (urlCommonNames.ContainsKey(_url.location))
                        _commonName = urlCommonNames[_url.location];

                    var ipCell1 = new Cell();
                    // A URL is unrestricted when its end-point list is as long as ComputerList.
                    // Unlike the port tables, nothing skips an empty list. With no computers and a
                    // URL with no end-points, both counts are 0 and the URL still counts as
                    // unrestricted.
                    if (_url.endPointList.Count == securityAssessment.ComputerList.Count)
                    {
                        ipCell1.Add(OfficeApiUtil.CreateParagraph(_commonName, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                            ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, true, false, new Independentsoft.Office.Word.Color("Red")));
                        unrestricted = true;
                    }
                    else
                    {
                        ipCell1.Add(OfficeApiUtil.CreateParagraph(_commonName, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                            ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                    }

                    String _category1 = _url.category;
                    // The Category column shows the display name. Only codes taken from
                    // urlCategories reach this point, so the fallback to the raw code does not
                    // apply here.
                    if (urlCategories.ContainsKey(_category1))
                        _category1 = urlCategories[_category1];

                    var ipCell2 = new Cell();
                    ipCell2.Add(GetParagraphForRow(_category1));
                    var ipCell3 = new Cell();
                    // Lists every end-point from the URL, one paragraph each, even when the row is
                    // rated Partially Restricted.
                    foreach (String ep in _url.endPointList)
                        ipCell3.Add(GetParagraphForRow(ep));
                    var ipCell4 = new Cell();

                    if (unrestricted)
                    {
                        ipCell4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S37", "Unrestricted"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                            ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, true, false, new Independentsoft.Office.Word.Color("Red")));
                        // A single unrestricted row is enough to make the method return true.
                        unrestrictedFound = true;
                    }
                    else
                    {
                        ipCell4.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S38", "Partially Restricted"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName,
                            ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false, new Independentsoft.Office.Word.Color("Red")));
                    }
                    ipRow.Add(ipCell1);
                    ipRow.Add(ipCell2);
                    ipRow.Add(ipCell3);
                    ipRow.Add(ipCell4);
                    igTable.Add(ipRow);
                    allTested = true;
                }
            }

            if (allTested == false)
            {
                Row ipRow = new Row();
                Cell ipCell1 = new Cell();
                ipCell1.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(_category, "S34", "No issues detected"), global::Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, true,
                    new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153))));
                ipCell1.GridSpan = 4;

                ipRow.Add(ipCell1);
                igTable.Add(ipRow);
            }
            assessmentDoc.Body.Add(igTable);
            return unrestrictedFound;
        }

        /// <summary>
        /// Draws a horizontal bar chart of the given percentages with the MindFusion WinForms
        /// BarChart control and returns it as a Bitmap owned by the caller. Each key becomes a
        /// Y-axis label and each value a bar on an X axis capped at 100. Each bar's value followed
        /// by a percent sign is shown as its top label.
        /// </summary>
        public static System.Drawing.Image GetBarChart(SortedDictionary<String, double> items, int w, int h, String title)
        {
            // Sixteen fill colours, passed to the chart as a brush collection.
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { System.Drawing.Color.Green, System.Drawing.Color.Red, System.Drawing.Color.Purple, System.Drawing.Color.LightSkyBlue, System.Drawing.Color.OrangeRed, 
                System.Drawing.Color.DarkBlue, System.Drawing.Color.Orange, System.Drawing.Color.Crimson, System.Drawing.Color.Chocolate, System.Drawing.Color.Beige, System.Drawing.Color.YellowGreen, System.Drawing.Color.Violet,
                System.Drawing.Color.Cyan, System.Drawing.Color.IndianRed, System.Drawing.Color.LemonChiffon, System.Drawing.Color.LightSeaGreen};
            // The bitmap is drawn at double the requested size: with w 491 and h 190 it is 982 by
            // 380 pixels.
            int graphWidth = w * 2;
            int graphHeight = h * 2;

            MindFusion.Charting.WinForms.BarChart control1 = new MindFusion.Charting.WinForms.BarChart();
            control1.BackColor = System.Drawing.Color.White;

            control1.BarType = MindFusion.Charting.BarType.Seriated;
            control1.Horizontal = true;
            control1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.NumericAuto;
            control1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Axis;
            control1.XAxisSettings.AxisLength = 500;
            control1.DistBtwBars = 5;
            control1.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.CategoryValues;
            control1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Segment;
            control1.YAxisSettings.RotationAngle = 45;
            // The X axis stops at 100, so values are plotted as percentages.
            control1.XAxisSettings.MaxValue = 100;
            control1.BorderType = MindFusion.Charting.WinForms.BorderType.Primary;
            control1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.FixedDec;
            int _titleFontSize = 13;
            control1.XAxisSettings.TitleLabelFont = new System.Drawing.Font("Calibri", _titleFontSize);
            control1.XAxisSettings.TitleLabel = "% " + IL8NHelper._getstring(_category, "S53", "Tested Sites Unrestricted");
            control1.XAxisSettings.LabelFont = new System.Drawing.Font("Calibri", _titleFontSize);
            control1.YAxisSettings.LabelFont = new System.Drawing.Font("Calibri", _titleFontSize);
            
            List<double> itemsList = new List<double>();
            List<string> keysList = new List<string>();
            List<string> itemsListWithPct = new List<string>();
            // SortedDictionary yields keys in ascending order. The three lists are filled
            // together, so index i in each refers to the same category. A value of 37.5 gives the
            // label "37.5%", formatted with the current culture.
            foreach(string s in items.Keys)
            {
                double d = items[s];
                keysList.Add((s));
                itemsList.Add(d);
                itemsListWithPct.Add(d.ToString() + "%");
            }
            // All three lists are reversed together. This flips the ascending key order while
            // keeping labels, values and percent texts aligned.
            itemsListWithPct.Reverse();
            keysList.Reverse();
            itemsList.Reverse();

            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach(System.Drawing.Color c in colors)
                brushes.Add(new MindFusion.Drawing.SolidBrush(c));

            control1.ChartBrushes = brushes;
            control1.Data = itemsList;
            control1.YLabels = keysList;
            // The Y axis runs from 0 to the number of categories, giving one segment per bar.
            control1.YAxisSettings.MaxValue = itemsList.Count;
            control1.YAxisSettings.MinValue = 0;
            control1.Size = new System.Drawing.Size(graphWidth, graphHeight);
            control1.ChartMargins = new MindFusion.Charting.Margins(0, 0, 30, 0);

            if(String.IsNullOrEmpty(title) == false)
            {
                control1.TitleFont = new System.Drawing.Font("Calibri", 20);
                control1.TitleText = title;
                control1.TitleOffset = 10;
            }

            ArrayList arrlist1 = new ArrayList();
            foreach (string xx in itemsListWithPct)
                arrlist1.Add(" ");
            System.Drawing.Font lab_f = new System.Drawing.Font("Calibri", _titleFontSize - 2);
            control1.TopLabelType = MindFusion.Charting.LabelType.Categories;
            // TopLabels receives the percent strings, in the same reversed order as the bars.
            control1.TopLabels.Add(itemsListWithPct);
            control1.LabelFont = lab_f;

            // DrawToBitmap paints the control into the bitmap without showing it. The control is
            // then disposed, but the bitmap is returned and stays with the caller.
            Bitmap img = new Bitmap(graphWidth, graphHeight);
            control1.DrawToBitmap(img, new Rectangle(0, 0, graphWidth, graphHeight));
            control1.Dispose();
            return img;
        }

        /// <summary>
        /// Marks the row as a table header row, which Word repeats at the top of each page the
        /// table spans.
        /// </summary>
        public static void AddTableHeadingRowRepeat(Row row)
        {
            row.Header = Independentsoft.Office.ExtendedBoolean.True;
        }

        /// <summary>
        /// Builds the paragraph for a body cell: gray text at defaultTableRowFontSize. A null text
        /// gives a bare paragraph with one empty run and no font settings. An empty string takes
        /// the normal branch.
        /// </summary>
        public static Paragraph GetParagraphForRow(String text)
        {
            if (text == null)
            {
                Paragraph p1 = new Paragraph();
                Run r1 = new Run("");
                p1.Add(r1);
                return p1;
            }
            else
            {
                var p1 = OfficeApiUtil.CreateParagraph(text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, _defaultFontName, ReportInternalVulnerabilitiesDetailReport.defaultTableRowFontSize, false, false,
                    new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89)));
                return p1;
            }
        }

    }
}
