/*
 * Builds per-computer sections of a Word report. The risk section shows a risk-meter image, an
 * issue-score bar chart and a colored list of issues. The system profile section is a two-column
 * table of OS and hardware facts. GetIssueDetails checks every network issue type against the
 * assessment data and, when dictionaries are passed in, indexes each detected issue by computer
 * id, with a second index for issue types that have exceptions. The risk section reads
 * per-computer lists from dictionaries of that same shape held on the report variables. Both
 * section builders take a heading and intro text from the custom report template, then append
 * paragraphs and a table to doc.Body in order.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;

using NetworkAssessment.IL8N;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkLargeAssetDetailReport {

        /// <summary>
        /// this should be called to make the risk section for the big computer section!
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="computer"></param>
        /// <param name="data"></param>
        /// <param name="allIssuesList"></param>
        /// <param name="pcm"></param>
        private static void AddComputerRiskSection(WordDocument doc, Computer computer, AssessmentData data, 
            List<IssueDetail> allIssuesList, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables) {
            string preText = "";
            string title = "";
            // GetSectionTitleAndText fills both strings by ref from the custom template, with the
            // localized "Risk Section" text as the fallback. preText is then written as the
            // Heading 3 and title as the body text below it.
            CustomReportHelperNA.GetSectionTitleAndText(
                    networkLargeAssetDetailReportVariables.customReportTemplate,
                    ref preText,
                    ref title,
                    "Risk Section",
                    IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S208", "Risk Section"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, preText, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, title);

            // risk score
            List<IssueDetail> issueList = new List<IssueDetail>();
            // Both lists start empty, so a computer with no entry in either dictionary yields
            // empty lists rather than null. The chart builders and the loops below iterate them
            // without null checks.
            List<IssueDetail> issueExceptionsList = new List<IssueDetail>();
            if (networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary.ContainsKey(computer.Id)) {
                // This assigns the dictionary's own list object, not a copy. Changing issueList
                // here would change the shared index.
                issueList = networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary[computer.Id];
            }

            if (networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary.ContainsKey(computer.Id)) {
                issueExceptionsList = networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary[computer.Id];
            }

            // add graphics
            try {
                // Both images are built before the table so each can be placed in the second cell
                // of its row.
                Paragraph riskScorePar = GetRiskScoreParagraph(issueList);
                riskScorePar.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                Paragraph systemIssueScorePar = GetSystemIssueScoreParagraph(issueList, networkLargeAssetDetailReportVariables);
                systemIssueScorePar.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                /*          Risk score       System risk score
                 *          System issue     Pts     
                 */
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] pctWidth = { 30, 70 };

                table.Layout = TableLayout.Fixed;
                // The table has two rows, each with a bold label cell and an image cell. The
                // numbers 15 and 85 are the width arguments passed for the label cell and the
                // image cell.
                Cell risk = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S209", "System Risk Score"), HorizontalAlignmentType.Left, true, false, false, 15, "Center");
                // A double right border in the table header color separates the label column from
                // the image column. The bottom border on the risk image cell separates the two
                // rows.
                risk.RightBorder = new RightBorder() { Style = StandardBorderStyle.Double, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                Cell riskBanner = OfficeWordAPIUtil.CreateCell(riskScorePar, 85);
                riskBanner.BottomBorder = new BottomBorder() { Style = StandardBorderStyle.Double, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                Row riskRow = new Row();
                riskRow.Add(risk);
                riskRow.Add(riskBanner);
                OfficeWordAPIUtil.AddRowToTable(table, riskRow);
                // ColorRow is applied after the row is added to the table, and again for the
                // second row.
                OfficeWordAPIUtil.ColorRow(riskRow, "white", "tabletext", table);

                Cell issue = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S210", "System Issue Score"), HorizontalAlignmentType.Left, true, false, false, 15, "Center");
                issue.RightBorder = new RightBorder() { Style = StandardBorderStyle.Double, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                Cell issueBanner = OfficeWordAPIUtil.CreateCell(systemIssueScorePar, 85);
                Row issueRow = new Row();
                issueRow.Add(issue);
                issueRow.Add(issueBanner);
                OfficeWordAPIUtil.AddRowToTable(table, issueRow);
                OfficeWordAPIUtil.ColorRow(issueRow, "white", "tabletext", table);

                // Text size is set once, after both rows exist, so it covers every cell before the
                // table is appended to the body.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            } catch (Exception e) {
                throw e;
            }

            // issue list
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S211", "Issues"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Converts the detail list into display objects that carry a title, a score and an
            // issueSum sequence. The colors and boxes below follow the order of this list.
            List<IssueObj> issueObj = IssueUtil.IssueList(issueList, null);
            issueObj.OrderByDescending(x => x.issueSum.ElementAt(0));

            // Builds one color per issue object, with transparency taken from the report style's
            // alpha value.
            List<Color> colors = ChartsAndGraphs.BuildColorMapping(issueObj.Count, false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()));
            int colorMapLoc = 0;
            foreach (IssueObj obj in issueObj) {
                bool found = false;
                // Matching is by exact string equality between the exception's Title and the
                // display object's issueTitle. The loop checks every exception, even after a match
                // is found.
                foreach (IssueDetail issue in issueExceptionsList) {
                    if (issue.Title.Equals(obj.issueTitle)) {
                        found = true;
                    }
                }

                if (found) {
                    // An excepted issue is drawn struck through in the disabled color. It steps
                    // the color index back by one, but never below zero.
                    OfficeWordAPIUtil.ColorBoxStrike(obj.issueTitle + " (" + obj.issueScore + " " + IL8NHelper._getstring(category, "S291", "pts") + ")",
                        ChartsAndGraphs.Disabled.SystemColor, doc);
                    // Example: with colorMapLoc at 2, an excepted issue sets it to 1, so the next
                    // non-excepted issue is drawn with colors[1].
                    if (colorMapLoc > 0) {
                        colorMapLoc--; // next time the color is right
                    }
                } else {
                    OfficeWordAPIUtil.ColorBox(obj.issueTitle + " (" + obj.issueScore + " " + IL8NHelper._getstring(category, "S291", "pts") + ")",
                                           colors.ElementAt(colorMapLoc), doc);
                    // Each non-excepted issue moves the index forward by one. The index therefore
                    // never passes the number of issue objects, which is the size of the color
                    // list.
                    colorMapLoc++;
                }
            }

            // The empty check uses the raw detail list, so the "No issues detected" line appears
            // only when this computer has no indexed issues at all.
            if (issueList.Count < 1) {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S165", "No issues detected"), HorizontalAlignmentType.Left, false, true, false);

            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        public static Paragraph GetRiskScoreParagraph(List<IssueDetail> issueList) {
            // The score is computed from the given issues. A score of exactly 1 is the only value
            // remapped; every other score goes to the meter unchanged, as the single entry of a
            // list.
            int riskScore = Issue.CalculateRiskScore(issueList);
            if (riskScore == 1) // shift up because otherwise its hidden in the colored block
                riskScore = 0;
            List<int> values = new List<int>();
            values.Add(riskScore);
            Bitmap bm1 = RiskMeterUtil.GetRiskMeterImage(values, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            // The meter bitmap becomes a 400 by 150 paragraph and is then disposed to release its
            // GDI resources.
            Paragraph chartPar = ChartsAndGraphs.GetParagraphFromImage(bm1, 400, 150, HorizontalAlignmentType.Left);
            bm1.Dispose();

            return chartPar;
        }

        public static Paragraph GetSystemIssueScoreParagraph(List<IssueDetail> issueList, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables) {

            // Groups this computer's issues into a dictionary sorted by its integer key, which
            // every chart variant below consumes.
            SortedDictionary<int, List<IssueObj>> issues = IssueUtil.GetIssueListSingleComputer(issueList, null);

            Paragraph systemIssueScorePar = new Paragraph();
            // The chart style is chosen from the report style's chart quality. If none of the
            // three values matches, the method returns the empty paragraph created above.
            if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy) {
                Bitmap bm1 = ChartsAndGraphs.IssueBarGraph(issues, IL8NHelper._getstring(category, "S210", "System Issue Score"), null);

                // Legacy charts keep 62.5% of the bitmap height. For example, a 600 pixel bitmap
                // gives a height of 375.
                Paragraph graphPar = ChartsAndGraphs.GetParagraphFromImage(bm1, 400, (int)(.625 * bm1.Height), HorizontalAlignmentType.Left);
                bm1.Dispose();

                systemIssueScorePar = graphPar;
            } else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D) {
                Bitmap bm1 = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S210", "System Issue Score"), false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);

                // The larger 2D chart uses the scaling variant, with a height of 62.5% of the
                // bitmap divided by three in integer division. For example, 600 pixels gives
                // (int)375.0 / 3 = 125.
                Paragraph graphPar = ChartsAndGraphs.GetParagraphFromImageScale(bm1, 400, (int)(.625 * bm1.Height) / 3, HorizontalAlignmentType.Left);
                bm1.Dispose();

                systemIssueScorePar = graphPar;
            } else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D) {
                // This is the same layout as the 2D branch. Only the true flag passed to
                // IssueBarGraphBigger differs, and it is the only difference between the two
                // calls.
                Bitmap bm1 = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S210", "System Issue Score"), true, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), null);

                Paragraph graphPar = ChartsAndGraphs.GetParagraphFromImageScale(bm1, 400, (int)(.625 * bm1.Height) / 3, HorizontalAlignmentType.Left);
                bm1.Dispose();

                systemIssueScorePar = graphPar;
            }

            return systemIssueScorePar;
        }

        public static List<IssueDetail> GetIssueDetails(AssessmentData data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
            NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, Dictionary<int, List<IssueDetail>> computerIdsIssuesDictionary = null, 
            Dictionary<int, List<IssueDetail>> computerIdsIssueExceptionsDictionary = null) {
            List<IssueDetail> issueList = new List<IssueDetail>();
            // issuesWithExceptionsDict is built from the exception worksheet, and
            // issueTypeIssueDetailDict maps each issue type to its detail from oldIssueList. Both
            // feed the per-type setup below.
            Dictionary<string, string> issuesWithExceptionsDict = NetworkIssueUtil.GetIssuesWithExceptionsDict(issueExceptionWorksheet);
            Dictionary<Issue.NetworkIssueType, NetworkIssueDetail> issueTypeIssueDetailDict = NetworkIssueUtil.GetIssueTypeIssueDetailDict(oldIssueList);

            // fill out issue list
            foreach (Issue.NetworkIssueType netIssueType in Enum.GetValues(typeof(Issue.NetworkIssueType))) {
                NetworkIssueDetail netNew = new NetworkIssueDetail();
                NetworkIssueDetail netOld = null;

                // Fills netNew's issue type and mitigation reason by ref, and sets netOld to the
                // matching earlier detail when the dictionary has one.
                NetworkIssueUtil.SetNetworkIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref netNew, ref netOld, netIssueType, issuesWithExceptionsDict, issueTypeIssueDetailDict);

                // HasIssue takes netNew by ref and decides whether this issue type is present in
                // the data. Only details for which it returns true are kept.
                if (Issue.HasIssue(ref netNew, data, netOld, savedServices, reportParameterCollection, null, false)) {
                    issueList.Add(netNew);
                    if (computerIdsIssuesDictionary != null) {
                        // The same detail object is added to the list of every computer it names.
                        // A change made through one computer's list is therefore seen through all
                        // of them.
                        foreach (int compId in netNew.ComputerIds) {
                            if (computerIdsIssuesDictionary.ContainsKey(compId)) {
                                computerIdsIssuesDictionary[compId].Add(netNew);
                            } else {
                                // The first issue for a computer creates its list, and later
                                // issues append to it.
                                computerIdsIssuesDictionary[compId] = new List<IssueDetail>();
                                computerIdsIssuesDictionary[compId].Add(netNew);
                            }

                            // The exception index is filled only when that dictionary was passed,
                            // the report variables hold theIssuesWithExceptions, and it has a key
                            // equal to the issue type's enum name. The local
                            // issuesWithExceptionsDict is not consulted here.
                            if (computerIdsIssueExceptionsDictionary != null) {
                                if (networkLargeAssetDetailReportVariables.theIssuesWithExceptions != null) {
                                    if (networkLargeAssetDetailReportVariables.theIssuesWithExceptions.ContainsKey(netNew.IssueType.ToString())) {
                                        if (computerIdsIssueExceptionsDictionary.ContainsKey(compId)) {
                                            computerIdsIssueExceptionsDictionary[compId].Add(netNew);
                                        } else {
                                            computerIdsIssueExceptionsDictionary[compId] = new List<IssueDetail>();
                                            computerIdsIssueExceptionsDictionary[compId].Add(netNew);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns every detected issue, whether or not the per-computer dictionaries were
            // supplied.
            return issueList;
        }

        /// <summary>
        /// tag: count, val: value size: {%, %} which is the amount 
        /// covered by the two columns of the table
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, String tag,
           String val, int[] pctWidth) {
            // A null or empty value adds no row, so profile fields the computer lacks are left out
            // of the table.
            if (String.IsNullOrEmpty(val))
                return;

            Paragraph[] row = new Paragraph[2];
            row[0] = OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Left, true, false, false);
            row[1] = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Left, false, false, false);
            // The tag paragraph is bold and the value is plain. The two widths in pctWidth are
            // handed to CreateRow along with the table.
            OfficeWordAPIUtil.CreateRow(row, pctWidth, table, "", 1);
        }

        /// <summary>
        /// tag: count, val: value size: {%, %} which is the amount 
        /// covered by the two columns of the table
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, String tag,
           List<string> vals, int[] pctWidth) {
            // A null or empty list adds no row.
            if (vals == null || vals.Count < 1)
                return;

            Row row = new Row();
            Cell tagCell = new Cell();
            tagCell.Add(OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Left, true, false, false));
            Cell valsCell = new Cell();
            // Every value becomes its own paragraph inside one cell, so multiple values stack
            // vertically beside a single bold tag.
            foreach (String val in vals)
                valsCell.Add(OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Left, false, false, false));

            row.Add(tagCell);
            row.Add(valsCell);
            // This overload builds the row directly and adds it with AddRowToTable. pctWidth is
            // not used on this path.
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
        }

        public static void AddSystemProfileSection(WordDocument doc, Computer computer, AssessmentData data, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables) {

            string preText = "";
            string title = "";
            // Works the same way as in the risk section: the template may override the heading and
            // intro text, and the localized "System Profile" text is the fallback.
            CustomReportHelperNA.GetSectionTitleAndText(
                    networkLargeAssetDetailReportVariables.customReportTemplate,
                    ref preText,
                    ref title,
                    "System Profile",
                    IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S17", "System Profile"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, preText, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, title);

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] pctWidth = new int[] { 40, 60 };

            Paragraph[] headerRow = new Paragraph[2];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S205", "Profile"), HorizontalAlignmentType.Left, true, false, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            // The header row carries only the "Profile" label; its second cell is an empty
            // paragraph.
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, pctWidth, "", table);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S274", "OS"),
                AssessmentData.GetBestComputerOs(data, computer.Id), pctWidth);


            // An "OS Version" row is added only when the data includes Linux tables and the
            // computer's best OS value is Linux.
            if (data.HasLinuxDataTables()) {
                // linux override
                if (computer.IsLinux(computer.osBestValue)) {
                    AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S297", "OS Version"),
                          computer.Os.OsVersion, pctWidth);
                }

            }

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S275", "Windows Key"),
                computer.WindowsKey, pctWidth);

            if (data.HasLinuxDataTables()) {
                String makeModel = computer.MakeModel;
                // When Linux tables exist, an empty MakeModel falls back to Manufacturer. Without
                // them, MakeModel is used alone and an empty value drops the row.
                if (String.IsNullOrEmpty(makeModel ))
                    makeModel = computer.Manufacturer;
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S276", "Manufacturer"),
                    makeModel, pctWidth);

            }else
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S276", "Manufacturer"),
                computer.MakeModel, pctWidth);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S277", "Service Tag/Serial Number"),
                computer.ServiceTag, pctWidth);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S278", "Processor"),
                computer.processorDetails, pctWidth);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S279", "Main Circuit Board"),
                computer.mainBoardDetails, pctWidth);


            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S280", "Install Language"),
                computer.OsLanguage, pctWidth);

            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S281", "System Locale"),
                computer.Locale, pctWidth);

            // The install date is passed through the report style's date format. If that produces
            // an empty string, the row is skipped.
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S282", "OS Install Date"),
                reportStyle.GetDateFormattedWithTime(computer.Os.InstallDate), pctWidth);

            // linux specific
            if (!computer.IsLinux(computer.osBestValue)) {
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S283", "Enclosure"),
                    computer.Enclosure, pctWidth);
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S284", "Last Active Directory Check-in"),
                    reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonLocalized()), pctWidth);
            } else if (data.HasLinuxDataTables()) {
                // active directory joined?
                String adJoined = data.GetLinuxADInfo(computer.Id).InUse ? IL8NHelper._getstring(category, "S85", "Yes") : IL8NHelper._getstring(category, "S86", "No");
                AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S298", "Is Active Directory Joined"), adJoined, pctWidth);
            }


            // Text size is applied after all rows are added, then the table and two empty
            // paragraphs close the section.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }
    }

}
