/*
 * Builds the per-computer pages of a Word assessment report and the issue list that drives their
 * risk sections. AddComputersTable walks one domain's computers in sorted name order. For each it
 * loads the full details and scan record from AssessmentData, writes a bookmark, a numbered
 * heading and an OS/IP table, then runs a macOS, Linux or Windows chain of section writers, chosen
 * by which platform object the computer carries. AddComputerRiskSection narrows the shared issue
 * list to the current computer, draws a risk meter and an issue bar chart into a two-row table,
 * and lists each issue as a colored or struck-through box. GetIssueDetails builds that issue list
 * beforehand from worksheet notes and an earlier issue list. The shared static members category,
 * _reportStyle and theIssuesWithExceptions are read here.
 */
using Ionic.Zlib;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkAssetDetailReport {

        /// <summary>
        /// This method will add a bookmark to computers section and call a few sub methods to
        /// add all the other sections.  After all the content was generated it will add the 
        /// document to the document body.
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="domainName"></param>
        /// <param name="computersDictionary"></param>
        public static void AddComputersTable(WordDocument assessmentDoc, String domainName, Dictionary<String, int> computersDictionary, AssessmentData data, int domainCount, List<SqlScanRecord> scanRecords, bool isHipaa, List<IssueDetail> issueList, IReportStyle reportStyle, String[] savedServices) {
            // Copying the keys into a list and sorting it orders the computers by the default
            // string comparison, independent of the dictionary's own key order.
            List<String> computerNames = new List<String>(computersDictionary.Keys);
            computerNames.Sort();
            int counter = 0;
            foreach (String computerName in computerNames) {
                int computerId = computersDictionary[computerName];
                // A page break goes in only before the second and later computers, so the first
                // computer starts wherever the caller's previous content ended.
                if (counter > 0) {
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }

                // counter is pre-incremented here, so numbering starts at 1, and the heading on
                // the next lines depends on this increment having already happened. Example:
                // domainCount 2 and the third computer give the bookmark suffix "2.3" and the
                // heading "2.3 - DOMAIN\PC3".
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computers.") + domainCount + "." + ++counter, assessmentDoc);

                // ComputerParts.All loads the full detail set that the section writers below read.
                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.All);

                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainCount + "." + counter + " - " + domainName.ToUpper() + "\\" + computer.Name.ToUpper(), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                // The scan record is looked up by the id converted to a string and is used only by
                // AddPortsSection at the end of each branch.
                SqlScanRecord theScanOfAsset = data.GetScanRecordForComputerId("" + computer.Id);

                // Produces a comma-separated string of IPv4 addresses, which is split on commas
                // below to fill the IP cell.
                String ipAddresses = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);

                Table ect = OfficeWordAPIUtil.BasicTable();
                // Width percentages for the two columns: 80 for the OS text and 20 for the
                // addresses.
                int[] titlePcts = new int[] { 80, 20 };

                var headers = new Paragraph[2];
                headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S206", "Computer"), HorizontalAlignmentType.Center, true, false, false);

                headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S207", "IP address"), HorizontalAlignmentType.Right, true, false, false);
                OfficeWordAPIUtil.CreateHeaderRow(headers, titlePcts, "", ect);
                String[] parts = ipAddresses.Split(new char[] { ',' });

                var items = new Paragraph[2];
                // Under the "Computer" header, the first cell shows the detailed OS value rather
                // than the computer name, which is already in the heading.
                items[0] = OfficeWordAPIUtil.CreateParagraph(computer.osDetailedValue, HorizontalAlignmentType.Center, false, false, false);
                items[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);

                // Each address becomes its own run followed by a newline run, so addresses stack
                // one per line. Parts are not trimmed. An empty address string still yields one
                // empty part, which leaves a blank line in the cell.
                for (int i = 0; i <= parts.Length - 1; i++) {
                    Run ipAddressRun = OfficeWordAPIUtil.CreateRun(parts[i]);
                    items[1].Add(ipAddressRun);

                    Run newLineRun = OfficeWordAPIUtil.CreateRun(Environment.NewLine);
                    items[1].Add(newLineRun);
                }

                OfficeWordAPIUtil.CreateRow(items, titlePcts, ect, "");

                OfficeWordAPIUtil.TableTextSize(ect);

                assessmentDoc.Body.Add(ect);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


                // The branch is chosen by which platform object is present, with macComputer
                // tested first and linuxComputer second, and everything else treated as Windows.
                // The macOS and Linux chains insert an empty paragraph between sections; the
                // Windows chain calls its sections back to back.
                if (computer != null && computer.macComputer != null) {
                    AddComputerRiskSection(assessmentDoc, computer, data, issueList);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsSystemProfileSection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsHardwareProfileSection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsSystemMemorySection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsDiskSpaceUtilizationSection(assessmentDoc, computer, isHipaa);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsSelfTestSection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddMacOsFirewallSection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddAppsSection(assessmentDoc, computer, data);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddPortsSection(assessmentDoc, computer, data, theScanOfAsset);

                } else if (computer != null && computer.linuxComputer != null) {
                    AddComputerRiskSection(assessmentDoc, computer, data, issueList);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddSystemProfileSection(assessmentDoc, computer, data, reportStyle);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddLinuxSystemMemorySection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddLinuxDiskSpaceUtilizationSection(assessmentDoc, computer, isHipaa);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddLinuxFirewallSection(assessmentDoc, computer);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddPortsSection(assessmentDoc, computer, data, theScanOfAsset);
                } else {

                    AddComputerRiskSection(assessmentDoc, computer, data, issueList);

                    AddSystemProfileSection(assessmentDoc, computer, data, reportStyle);

                    AddSystemMemorySection(assessmentDoc, computer);

                    AddDiskSpaceUtilizationSection(assessmentDoc, computer, data, isHipaa);

                    AddWindowsIpConfigurationSection(assessmentDoc, computer, reportStyle);

                    AddEndPointSecuritySection(assessmentDoc, computer, data, reportStyle, savedServices);

                    // The patch status section is written only when the update check was run or
                    // its update list has values.
                    if (data.WasMBSAUpdatesRun() || data.MbsaWindowsUpdateListHasValues()) {
                        AddPatchStatusSection(assessmentDoc, computer, data, isHipaa);
                    }

                    // The password section follows the same rule, using the password check's run
                    // flag and its values.
                    if (data.WasMBSAPasswordsRun() || data.MBSAPasswordsHasValues()) {
                        AddPasswordSection(assessmentDoc, computer, data, isHipaa);
                    }

                    AddPrintersSection(assessmentDoc, computer, data);

                    AddSharesSection(assessmentDoc, computer, data);

                    AddAppsSection(assessmentDoc, computer, data);

                    AddLicenseKeysSection(assessmentDoc, computer, data);

                    AddPortsSection(assessmentDoc, computer, data, theScanOfAsset);
                }
            }
        }





        /// <summary>
        /// A method created to add a computer risk section to an assessment report
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="computer"></param>
        /// <param name="data"></param>
        /// <param name="allIssuesList"></param>
        private static void AddComputerRiskSection(WordDocument doc, Computer computer, AssessmentData data, List<IssueDetail> allIssuesList) {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S208", "Risk Section"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // issueList collects every issue that names this computer's id. exceptionList is the
            // subset of those whose IssueType name is a key in theIssuesWithExceptions.
            List<IssueDetail> issueList = new List<IssueDetail>();
            List<IssueDetail> exceptionList = new List<IssueDetail>();
            // The foreach casts each element to NetworkIssueDetail, so the list must hold only
            // that type, or the cast throws InvalidCastException.
            foreach (NetworkIssueDetail issue in allIssuesList) {
                if (issue.ComputerIds.Contains(computer.Id))
                    issueList.Add(issue);

                if (issue.ComputerIds.Contains(computer.Id) && theIssuesWithExceptions.ContainsKey(issue.IssueType.ToString()))
                    exceptionList.Add(issue);
            }

            try {
                Paragraph riskScoreParagraph = GetRiskScoreParagraph(issueList);
                riskScoreParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                Paragraph systemIssueScoreChart = GetSystemIssueScoreParagraph(issueList);
                systemIssueScoreChart.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                // Create table
                Table table = OfficeWordAPIUtil.BasicTable();
                int[] columnPercents = new int[] { 30, 70 };
                table.Layout = TableLayout.Fixed;

                // The label cell gets width 15 and the chart cell 85. The right border, in the
                // table header color, separates the label from the chart.
                Cell firstCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S209", "System Risk Score"), HorizontalAlignmentType.Center, true, false, false, 15, align: "Center");
                firstCell.RightBorder = new RightBorder() {
                    Style = StandardBorderStyle.Single,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };

                Cell firstSecondCell = OfficeWordAPIUtil.CreateCell(riskScoreParagraph, 85);
                // The bottom border on the risk meter cell draws the dividing line between the
                // meter row and the issue chart row.
                firstSecondCell.BottomBorder = new BottomBorder() {
                    Style = StandardBorderStyle.Single,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };

                Row firstRow = new Row();
                firstRow.Add(firstCell);
                firstRow.Add(firstSecondCell);

                OfficeWordAPIUtil.AddRowToTable(table, firstRow);
                // Row coloring is applied after the row has been added to the table, and the
                // second row repeats the same order.
                OfficeWordAPIUtil.ColorRow(firstRow, "white", "tabletext", table);

                Cell secondCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S210", "System Issue Score"), HorizontalAlignmentType.Center, true, false, false, 15, align: "Center");
                secondCell.RightBorder = new RightBorder() {
                    Style = StandardBorderStyle.Single,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };
                Cell thirdTableCell = OfficeWordAPIUtil.CreateCell(systemIssueScoreChart, 85);

                Row secondRow = new Row();
                secondRow.Add(secondCell);
                secondRow.Add(thirdTableCell);

                OfficeWordAPIUtil.AddRowToTable(table, secondRow);
                OfficeWordAPIUtil.ColorRow(secondRow, "white", "tabletext", table);

                OfficeWordAPIUtil.TableTextSize(table);

                // Add table to assessment document
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            catch (Exception riskEx) {
                throw riskEx;
            }



            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S211", "Issues"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Converts this computer's issues into display entries that carry a title, a score and
            // score sums.
            List<IssueObj> returnedGraphList = IssueUtil.IssueList(issueList, null);

            returnedGraphList.OrderByDescending(x => x.issueSum.ElementAt(0));

            // Builds one color per display entry from the chart palette, using the alpha value of
            // the report style.
            List<Color> LeadershipColorsCombined = ChartsAndGraphs.BuildColorMapping(returnedGraphList.Count, false, new ChartSettings(_reportStyle.GetAlphaValue()));
            // staceCount indexes the color list. It moves forward after each normal issue and
            // steps back one after each exception issue when above zero. Example: A (normal), B
            // (exception), C (normal) gives A color 0 and the counter becomes 1; B is struck
            // through and the counter drops to 0; C then gets color 0 again. Because the counter
            // rises at most once per entry, it stays below the entry count.
            int staceCount = 0;
            foreach (IssueObj issue in returnedGraphList) {
                bool match = false;
                // An issue counts as an exception when any exception's Title equals its display
                // title exactly.
                foreach (IssueDetail exception in exceptionList) {
                    if (exception.Title.Equals(issue.issueTitle)) {
                        match = true;
                    }
                }

                if (match) {
                    // Exception issues are shown struck through in the disabled color, with their
                    // points still shown.
                    OfficeWordAPIUtil.ColorBoxStrike(issue.issueTitle + " (" + issue.issueScore + " " + IL8NHelper._getstring(category, "S291", "pts") + ")", ChartsAndGraphs.Disabled.SystemColor, doc);
                    if (staceCount > 0) {
                        staceCount--;
                    }
                } else {
                    OfficeWordAPIUtil.ColorBox(issue.issueTitle + " (" + issue.issueScore + " " + IL8NHelper._getstring(category, "S291", "pts") + ")", LeadershipColorsCombined.ElementAt(staceCount), doc);
                    staceCount++;
                }

            }

            // The "No issues detected" line is added only when this computer has no issues. The
            // risk table and charts above are still drawn in that case.
            if (issueList.Count < 1) {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S165", "No issues detected"), HorizontalAlignmentType.Center, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// A method created to get an coloered radiogauge paragraph to add to the computer risk table
        /// </summary>
        /// <param name="issueList"></param>
        /// <returns></returns>
        public static Paragraph GetRiskScoreParagraph(List<IssueDetail> issueList) {
            // The score comes from Issue.CalculateRiskScore over this computer's issues only.
            int riskScore = Issue.CalculateRiskScore(issueList);

            // A computed score of exactly 1 is drawn as 0 on the meter, and every other value
            // passes through unchanged.
            if (riskScore == 1)
                riskScore = 0;

            List<int> list = new List<int>();
            list.Add(riskScore);
            // The meter image takes a list holding the single score plus the two meter image
            // resources from OfficeWordAPIUtil.
            Bitmap image = RiskMeterUtil.GetRiskMeterImage(list, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImage(image, 400, 150, HorizontalAlignmentType.Center);
            return paragraph;
        }

        public static Paragraph GetSystemIssueScoreParagraph(List<IssueDetail> issueList) {
            // Groups the issues into a dictionary sorted by its integer key, which is the input
            // the bar graph methods take.
            SortedDictionary<int, List<IssueObj>> sortedDictionary = IssueUtil.GetIssueListSingleComputer(issueList, null);

            // If the chart quality matches none of the three branches, this empty paragraph is
            // what gets returned.
            Paragraph imageParagraph = new Paragraph();
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy) {
                Bitmap theGraça = ChartsAndGraphs.IssueBarGraph(sortedDictionary, IL8NHelper._getstring(category, "S210", "System Issue Score"), null);
                // Legacy charts are placed 400 wide at 62.5% of the bitmap height; a
                // 480-pixel-tall bitmap gives 300. The bitmap is disposed right after conversion.
                imageParagraph = ChartsAndGraphs.GetParagraphFromImage(theGraça, 400, (int)(.625 * theGraça.Height), HorizontalAlignmentType.Center);
                theGraça.Dispose();

            } else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D) {
                Bitmap theGraça = ChartsAndGraphs.IssueBarGraphBigger(sortedDictionary, IL8NHelper._getstring(category, "S210", "System Issue Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                // The larger chart is placed with the scaling variant at 400 wide, with the height
                // also divided by 3. Example: a 960-pixel-tall bitmap gives (int)600 / 3 = 200.
                imageParagraph = ChartsAndGraphs.GetParagraphFromImageScale(theGraça, 400, (int)(.625 * theGraça.Height) / 3, HorizontalAlignmentType.Center);
                theGraça.Dispose();
            } else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D) {
                // Identical to the Standard2D branch except that true is passed to
                // IssueBarGraphBigger in place of false.
                Bitmap theGraça = ChartsAndGraphs.IssueBarGraphBigger(sortedDictionary, IL8NHelper._getstring(category, "S210", "System Issue Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                imageParagraph = ChartsAndGraphs.GetParagraphFromImageScale(theGraça, 400, (int)(.625 * theGraça.Height) / 3, HorizontalAlignmentType.Center);
                theGraça.Dispose();
            }
            return imageParagraph;
        }

        /// <summary>
        /// Creates and returns a list of IssueDetail objects that show the issues present
        /// in an assessment.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="issueExceptionWorksheet"></param>
        /// <param name="oldIssueList"></param>
        /// <returns></returns>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, IReportStyle reportStyle, String[] savedServices) {
            List<IssueDetail> returnedIssueList = new List<IssueDetail>();
            Dictionary<string, string> exceptionData = new Dictionary<string, string>();

            //Create dic with issues with exceptions if worksheet is not null
            if (issueExceptionWorksheet != null) {
                // Only topics in a category named exactly "Network Assessment" are read. A topic's
                // first tag is the issue key and its note is the mitigation text. Topics with no
                // tags or an empty note are skipped, and the first topic seen for a tag wins.
                foreach (NetworkAssessment.Survey.Model.Category category in issueExceptionWorksheet.Categories) {
                    if (category.Name == "Network Assessment") {
                        foreach (var topic in category.Topics) {
                            if (topic.Tags.Count() > 0 && !String.IsNullOrEmpty(topic.GetNote())) {
                                string issue = topic.Tags[0];

                                if (!exceptionData.ContainsKey(issue)) {
                                    exceptionData.Add(issue, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            //Create a dictionary with issues from old structure if list is not null
            Dictionary<Issue.NetworkIssueType, NetworkIssueDetail> oldIssueMap = new Dictionary<Issue.NetworkIssueType, NetworkIssueDetail>();
            // From the earlier list, only NetworkIssueDetail entries are mapped, and the first
            // entry per IssueType is kept.
            if (oldIssueList != null) {
                foreach (IssueDetail issue in oldIssueList) {
                    if (issue is NetworkIssueDetail) {
                        NetworkIssueDetail newIssue = (NetworkIssueDetail)issue;
                        if (!oldIssueMap.ContainsKey(newIssue.IssueType)) {
                            oldIssueMap.Add(newIssue.IssueType, newIssue);
                        }
                    }
                }
            }

            //Loop through issue types and make a issue object for each issue type with or without exception date
            foreach (Issue.NetworkIssueType issueType in Enum.GetValues(typeof(Issue.NetworkIssueType))) {
                NetworkIssueDetail issueDetail = new NetworkIssueDetail();
                issueDetail.IssueType = issueType;
                // Worksheet tags are matched against the enum member name via ToString, with the
                // dictionary's default case-sensitive comparison, so a tag must spell the member
                // name exactly.
                if (exceptionData.ContainsKey(issueDetail.IssueType.ToString())) {
                    issueDetail.MitigationReason = exceptionData[issueDetail.IssueType.ToString()];
                }

                NetworkIssueDetail oldIssueDetail = null;
                if (oldIssueMap.ContainsKey(issueDetail.IssueType)) {
                    oldIssueDetail = oldIssueMap[issueDetail.IssueType];
                }

                // HasIssue receives the detail by ref, so it can change or replace it before it is
                // added. Only types for which it returns true end up in the result.
                if (Issue.HasIssue(ref issueDetail, data, oldIssueDetail, savedServices)) {
                    returnedIssueList.Add(issueDetail);
                }
            }

            return returnedIssueList;
        }


        /// <summary>
        /// Skips null or empty values, so the profile table shows only fields that have data. The
        /// tag cell is bold, and both cells are centered.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, String tag, String val, int[] pctWidth) {
            if (String.IsNullOrEmpty(val)) {
                return;
            }
            Paragraph[] paragraphs = new Paragraph[2];
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Center, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.CreateRow(paragraphs, pctWidth, table, "");
        }

        /// <summary>
        /// List overload: a null or empty list adds no row. Otherwise each value becomes its own
        /// paragraph in the second cell, and the row is built directly instead of through
        /// CreateRow.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, String tag, List<String> vals, int[] pctWidth) {
            if (vals == null || vals.Count < 1) {
                return;
            }
            Row row = new Row();
            Cell c1 = new Cell();
            c1.Add(OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Center, true, false, false));
            Cell c2 = new Cell();
            foreach (String val in vals) {
                c2.Add(OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Center, false, false, false));
            }

            row.Add(c1);
            row.Add(c2);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
        }

        /// <summary>
        /// Writes a heading and a two-column profile table whose header row has "Profile" and an
        /// empty second cell. Every data row goes through AddRowIfNotEmpty, so missing fields drop
        /// out. This method is also used for Linux computers.
        /// </summary>
        public static void AddSystemProfileSection(WordDocument doc, Computer computer, AssessmentData data, IReportStyle reportStyle) {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S17", "System Profile"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Table systemProfileTable = OfficeWordAPIUtil.BasicTable();
            int[] pctWidth = new int[] { 40, 60 };
            var headers = new Paragraph[2];
            headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S205", "Profile"), HorizontalAlignmentType.Center, true, false, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(headers, pctWidth, "", systemProfileTable);
            // The OS text comes from AssessmentData.GetBestComputerOs for this computer id rather
            // than from the computer's own OS fields.
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S274", "OS"), AssessmentData.GetBestComputerOs(data, computer.Id), pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S275", "Windows Key"), computer.WindowsKey, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S276", "Manufacturer"), computer.MakeModel, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S277", "Service Tag/Serial Number"), computer.ServiceTag, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S278", "Processor"), computer.processorDetails, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S279", "Main Circuit Board"), computer.mainBoardDetails, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S280", "Install Language"), computer.OsLanguage, pctWidth);
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S281", "System Locale"), computer.Locale, pctWidth);
            // The install date is formatted by the report style, and if that formatting returns an
            // empty string, the row is skipped.
            AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S282", "OS Install Date"), reportStyle.GetDateFormattedWithTime(computer.Os.InstallDate), pctWidth);
            // The Enclosure and Active Directory check-in rows are added only when osBestValue is
            // not identified as Linux, which keeps them out of Linux computers' tables.
            if (!computer.IsLinux(computer.osBestValue)) {
                AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S283", "Enclosure"), computer.Enclosure, pctWidth);
                AddRowIfNotEmpty(systemProfileTable, IL8NHelper._getstring(category, "S284", "Last Active Directory Check-in"), reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonString()), pctWidth);
            }
            OfficeWordAPIUtil.TableTextSize(systemProfileTable);
            doc.Body.Add(systemProfileTable);
            // Two empty paragraphs separate this table from the next section.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

    }
}
