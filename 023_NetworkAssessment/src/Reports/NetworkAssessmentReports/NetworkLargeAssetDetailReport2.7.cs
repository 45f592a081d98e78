/*
 * Builds two per-computer sections of a Word asset report and computes the network issues that
 * feed them. AddComputerRiskSection looks up the computer's issues and excepted issues in the
 * dictionaries on NetworkLargeAssetDetailReportVariables. It renders a risk meter and an
 * issue-score bar chart in a two-row table, then one coloured box per issue, struck through when
 * that issue is excepted. GetIssueDetails tests every NetworkIssueType against the assessment data
 * and, when given dictionaries, files each found issue under every computer id it affects; this is
 * the per-computer shape the risk section reads, so those lists must be filled before the section
 * is added. AddSystemProfileSection writes a label/value table of hardware and OS attributes,
 * using the AddRowIfNotEmpty overloads so that blank attributes produce no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.IO;
using NetworkAssessment.style;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util.CustomReports;
using Autofac;
using System.Drawing;
using Color = System.Drawing.Color;
using NetworkAssessment.SQLite.Data;
using MindFusion.Diagramming;
using NetworkAssessment.Util;
using static NetworkAssessment.IL8N.IL8NHelper;
using MindFusion.Diagramming.Export;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using System.Windows.Forms;
using Drawing = System.Drawing;
using System.Drawing.Printing;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        #region ADD_SECTION_METHODS

        #region SECTION2

        /// <summary>
        /// The method to add section to document.
        /// </summary>
        private static void AddComputerRiskSection(WordDocument doc,
            Computer computer,
            AssessmentData data,
            List<NetworkAssessment.Util.IssueDetail> allIssuesList,
            NetworkAssessment.Util.PageChunkManager pcm,
            NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Title and text start empty and are filled by reference from the custom report
            // template, keyed by "Risk Section", with the localized string as the default title.
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "Risk Section", _getstring("Asset Detail", "S208", "Risk Section"));

            // The heading is always written, but the section text and its newline are added only
            // when the template supplied non-empty text.
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            // Both lists default to empty, so a computer missing from either dictionary still
            // renders: the charts are built from an empty list and the "No issues detected" line
            // appears further down.
            List<NetworkAssessment.Util.IssueDetail> issueList = new List<NetworkAssessment.Util.IssueDetail>();
            List<NetworkAssessment.Util.IssueDetail> issueExceptionList = new List<NetworkAssessment.Util.IssueDetail>();
            if (networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary.ContainsKey(computer.Id))
            {
                issueList = networkLargeAssetDetailReportVariables.computerIdsIssuesDictionary[computer.Id];
            }
            if (networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary.ContainsKey(computer.Id))
            {
                issueExceptionList = networkLargeAssetDetailReportVariables.computerIdsIssueExceptionsDictionary[computer.Id];
            }
            try
            {
                // Both graphics are built before the table so they can be placed directly into the
                // right-hand cells; each is centred within its cell.
                Paragraph ms = GetRiskScoreParagraph(issueList);
                ms.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                Paragraph spo = GetSystemIssueScoreParagraph(issueList, networkLargeAssetDetailReportVariables);
                spo.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                int[] pctWidths = new int[2] { 30, 70 };
                table.Layout = Independentsoft.Office.Word.Tables.TableLayout.CustomWidth;

                // The label cell gets a dotted right border in the header colour to separate it
                // from the graphic. The meter cell gets a dotted bottom border that divides the
                // two rows.
                Cell rs = OfficeWordAPIUtil.CreateCell(_getstring("Asset Detail", "S209", "System Risk Score"),
                    HorizontalAlignmentType.Left, true, false, false, 15, "Center");
                rs.RightBorder = new RightBorder { Style = StandardBorderStyle.Dotted, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                Cell rmns = OfficeWordAPIUtil.CreateCell(ms, 85);
                rmns.BottomBorder = new BottomBorder
                {
                    Style = StandardBorderStyle.Dotted,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };

                Row tableRow = new Row();
                tableRow.Add(rs);
                tableRow.Add(rmns);

                // Both rows are added with index 0 and then coloured white with table-text
                // styling; ColorRow is given the table as well as the row.
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.ColorRow(tableRow, "white", "tabletext", table);

                Cell spos = OfficeWordAPIUtil.CreateCell(_getstring("Asset Detail", "S210", "System Issue Score"),
                    HorizontalAlignmentType.Left, true, false, false, 15, "Center");
                spos.RightBorder = new RightBorder { Style = StandardBorderStyle.Dotted, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                Cell sposs = OfficeWordAPIUtil.CreateCell(spo, 85);
                Row tableRow2 = new Row();
                tableRow2.Add(spos);
                tableRow2.Add(sposs);

                ReportModernUtil.AddRowToTableReportModernization(table, tableRow2, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.ColorRow(tableRow2, "white", "tabletext", table);
                // Text sizing runs once, after both rows exist, so it reaches every cell; the two
                // empty paragraphs space the table from the "Issues" heading.
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            catch (Exception e)
            {
                throw e;
            }
            #region CALCULATIONS_FOR_ISSUES_LIST_AND_SERVER_RISK_VARIABLES

            // The issue list goes under its own level-4 heading, one level below the section
            // title.
            OfficeWordAPIUtil.AddParagraphStyle(doc, _getstring("Asset Detail", "S211", "Issues"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // IssueUtil.IssueList turns the raw details into IssueObj entries that carry the
            // title, score and issueSum values used below.
            List<IssueObj> issueObjList = IssueUtil.IssueList(issueList);

            issueObjList.OrderByDescending(x => x.issueSum.ElementAt(0));

            // One colour is generated per issue object, with transparency taken from the report
            // style's alpha value, so the palette length matches issueObjList.Count.
            List<Color> colors = ChartsAndGraphs.BuildColorMapping(issueObjList.Count, false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()));

            #endregion

            #region LOOP_THOUGH_ISSUES_OBJ_LIST_AND_ADD_DATA_TO_WORD_SECTION

            // count2 indexes the palette and advances only for issues that are not excepted. An
            // excepted issue steps it back by one when positive. Example: A active takes colour 0
            // (count2 becomes 1), B excepted (count2 back to 0), C active takes colour 0 again.
            int count2 = 0;
            foreach (IssueObj ios in issueObjList)
            {
                bool found = false;

                // An issue counts as excepted if any entry in the exception list has the same
                // title; matching is by title text, and the whole list is scanned even after a
                // match.
                foreach (NetworkAssessment.Util.IssueDetail ion in issueExceptionList)
                {
                    if (ion.Title.Equals(ios.issueTitle))
                    {
                        found = true;
                    }
                }
                if (found)
                {
                    // Excepted issues are drawn struck through in the disabled colour, with the
                    // text "Title (score pts)", the same text format as active issues.
                    OfficeWordAPIUtil.ColorBoxStrike(ios.issueTitle + " (" + ios.issueScore.ToString() + " " + _getstring("Asset Detail", "S291", "pts") + ")", ChartsAndGraphs.Disabled.SystemColor, doc);
                    if (count2 > 0) count2--;
                }
                else
                {
                    OfficeWordAPIUtil.ColorBox(ios.issueTitle + " (" + ios.issueScore.ToString() + " " + _getstring("Asset Detail", "S291", "pts") + ")", colors.ElementAt(count2), doc);
                    count2++;
                }
            }
            #endregion
            // The empty-state message depends on the raw issueList, not on the converted objects,
            // so it appears exactly when the computer had no issue details.
            if (issueList.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, _getstring("Asset Detail", "S165", "No issues detected"),
                    HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Builds the risk meter paragraph from the score computed over the given issues. A
        /// computed score of exactly 1 is displayed as 0.
        /// </summary>
        public static Paragraph GetRiskScoreParagraph(List<NetworkAssessment.Util.IssueDetail> issueList)
        {
            int risk = Issue.CalculateRiskScore(issueList);
            if (risk == 1)
            {
                risk = 0;
            }

            // The meter utility takes a list of scores; here it always holds the single score for
            // this computer.
            List<int> l = new List<int>();
            l.Add(risk);

            Drawing.Bitmap bm = RiskMeterUtil.GetRiskMeterImage(l, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            Paragraph p;

            // For the 2020 meter the scale factor is 400 divided by the bitmap width, so the width
            // becomes 400 and the height keeps the aspect ratio. Example: 800×300 gives factor 0.5
            // and 400×150. The older meter is placed at a fixed 400×150.
            if (OfficeWordAPIUtil.Risk_Meter2020)
            {
                decimal imageScaleFactor = 400m / (decimal)bm.Width;
                decimal newWidth = imageScaleFactor * (decimal)bm.Width;
                decimal newHeight = imageScaleFactor * (decimal)bm.Height;

                p = ChartsAndGraphs.GetParagraphFromImageScale(bm, (int)newWidth, (int)newHeight, HorizontalAlignmentType.Left);
            }
            else
            {
                p = ChartsAndGraphs.GetParagraphFromImageScale(bm, 400, 150, HorizontalAlignmentType.Left);
            }

            // The bitmap is disposed only after GetParagraphFromImageScale has returned the
            // paragraph built from it.
            bm.Dispose();
            return p;
        }

        /// <summary>
        /// Builds the issue-score bar chart paragraph for one computer, grouping its issues into a
        /// SortedDictionary keyed by integer via GetIssueListSingleComputer. The chart style
        /// follows the report's chart quality. If the quality matches none of the three branches,
        /// an empty Paragraph is returned.
        /// </summary>
        public static Paragraph GetSystemIssueScoreParagraph(List<NetworkAssessment.Util.IssueDetail> issueList, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            SortedDictionary<int, List<IssueObj>> issueObjList2 = IssueUtil.GetIssueListSingleComputer(issueList);

            Paragraph spo = new Paragraph();
            var extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
            if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Drawing.Bitmap IssueBarGraphbm = ChartsAndGraphs.IssueBarGraph(issueObjList2, _getstring("Asset Detail", "S210", "System Issue Score"), extraChartSettings);
                // The legacy chart is placed 400 wide and 0.625 of its own pixel height tall.
                // Example: a 480-pixel-high bitmap is placed 300 high.
                spo = ChartsAndGraphs.GetParagraphFromImage(IssueBarGraphbm, 400, (int)(0.625 * IssueBarGraphbm.Height), HorizontalAlignmentType.Left);
                IssueBarGraphbm.Dispose();

            }
            else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Drawing.Bitmap IssueBarGraphBiggerbm = ChartsAndGraphs.IssueBarGraphBigger(issueObjList2,
                    _getstring("Asset Detail", "S210", "System Issue Score"), false, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                // The larger chart is scaled more: 0.625 of its height is truncated to int, then
                // integer-divided by 3. Example: a height of 900 gives 562.5, truncated to 562,
                // then 187.
                spo = ChartsAndGraphs.GetParagraphFromImageScale(IssueBarGraphBiggerbm, 400, (int)(0.625 * IssueBarGraphBiggerbm.Height) / 3, HorizontalAlignmentType.Left);
                IssueBarGraphBiggerbm.Dispose();
            }
            else if (networkLargeAssetDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as Standard2D except the true flag passed to IssueBarGraphBigger, which
                // selects the transparent 3D rendering.
                Drawing.Bitmap IssueBarGraphBiggerbm = ChartsAndGraphs.IssueBarGraphBigger(issueObjList2, _getstring("Asset Detail", "S210", "System Issue Score"), true, new ChartSettings(networkLargeAssetDetailReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                spo = ChartsAndGraphs.GetParagraphFromImageScale(IssueBarGraphBiggerbm, 400, (int)(0.625 * IssueBarGraphBiggerbm.Height) / 3, HorizontalAlignmentType.Left);
                IssueBarGraphBiggerbm.Dispose();
            }
            return spo;

        }

        /// <summary>
        /// Evaluates every NetworkIssueType value in enum order and returns only the issues that
        /// Issue.HasIssue reports as present, in that order. HasIssue receives the new detail by
        /// reference and can fill it, using the previous run's detail of the same type when there
        /// is one. Both dictionary parameters are optional. When present, they are appended to
        /// rather than cleared, so lists that already exist keep their entries.
        /// </summary>
        public static List<NetworkAssessment.Util.IssueDetail> GetIssueDetails(AssessmentData data, Survey.Model.Survey issueExceptionWorksheet, List<NetworkAssessment.Util.IssueDetail> oldIssueList, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables, Dictionary<int, List<NetworkAssessment.Util.IssueDetail>> computerIdsIssuesDictionary = null, Dictionary<int, List<NetworkAssessment.Util.IssueDetail>> computerIdsIssueExceptionsDictionary = null)
        {
            List<NetworkAssessment.Util.IssueDetail> ls = new List<NetworkAssessment.Util.IssueDetail>();

            // The worksheet yields issues with exceptions; the old issue list is indexed by type
            // so a previous detail can be matched to each type in the loop.
            Dictionary<string, string> issuesWithExceptionsDict = NetworkIssueUtil.GetIssuesWithExceptionsDict(issueExceptionWorksheet);
            Dictionary<Issue.NetworkIssueType, NetworkIssueDetail> issueTypeIssueDetailDict = NetworkIssueUtil.GetIssueTypeIssueDetailDict(oldIssueList);

            foreach (Issue.NetworkIssueType ot in Enum.GetValues(typeof(Issue.NetworkIssueType)))
            {
                NetworkIssueDetail issueDetail = new NetworkIssueDetail();
                NetworkIssueDetail oldIssueDetail = null;
                // For this type, the helper sets the new detail's type and mitigation reason and
                // resolves oldIssueDetail, which stays null when the old list has no entry of this
                // type.
                NetworkIssueUtil.SetNetworkIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(
                        ref issueDetail, ref oldIssueDetail, ot, issuesWithExceptionsDict, issueTypeIssueDetailDict);

                if (Issue.HasIssue(ref issueDetail, data, oldIssueDetail, savedServices, reportParameterCollection))
                {
                    ls.Add(issueDetail);

                    // When the dictionaries are given, each computer id on the issue gets this
                    // detail appended, and a list is created the first time an id is seen. An id
                    // listed twice in ComputerIds would receive the detail twice.
                    if(computerIdsIssuesDictionary != null)
                    {
                        foreach(int cmptid in issueDetail.ComputerIds)
                        {
                            if (computerIdsIssuesDictionary.ContainsKey(cmptid))
                            {
                                computerIdsIssuesDictionary[cmptid].Add(issueDetail);
                            } else
                            {
                                computerIdsIssuesDictionary[cmptid] = new List<NetworkAssessment.Util.IssueDetail>();
                                computerIdsIssuesDictionary[cmptid].Add(issueDetail);
                            }

                            if(computerIdsIssueExceptionsDictionary != null)
                            {
                                // Exception membership is checked against the report variables'
                                // theIssuesWithExceptions, keyed by the enum name from
                                // IssueType.ToString(), not against the worksheet dictionary built
                                // above. A null theIssuesWithExceptions records no exceptions.
                                if (networkLargeAssetDetailReportVariables.theIssuesWithExceptions != null
                                    && networkLargeAssetDetailReportVariables.theIssuesWithExceptions.ContainsKey(issueDetail.IssueType.ToString()))
                                {
                                    if (computerIdsIssueExceptionsDictionary.ContainsKey(cmptid))
                                    {
                                        computerIdsIssueExceptionsDictionary[cmptid].Add(issueDetail);
                                    }
                                    else
                                    {
                                        computerIdsIssueExceptionsDictionary[cmptid] = new List<NetworkAssessment.Util.IssueDetail>();
                                        computerIdsIssueExceptionsDictionary[cmptid].Add(issueDetail);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ls;
        }

        /// <summary>
        /// Adds a bold label with a plain value, or nothing at all when the value is null or empty.
        /// Callers can therefore pass optional attributes without checking them first.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, string tag, string val, int[] pctWidth)
        {
            if (string.IsNullOrEmpty(val))
            {
                return;
            }

            Paragraph[] pars = new Paragraph[2];
            pars[0] = OfficeWordAPIUtil.CreateParagraph(tag,
                HorizontalAlignmentType.Left, true, false, false);
            pars[1] = OfficeWordAPIUtil.CreateParagraph(val,
                HorizontalAlignmentType.Left, false, false, false);

            ReportModernUtil.CreateRowReportModernization(pars, pctWidth, table, "", 1);
        }

        /// <summary>
        /// List overload: skips a null or empty list. Otherwise it stacks one paragraph per value
        /// in a single value cell beside the bold label, and adds the row at index 1.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, string tag, List<string> vals, int[] pctWidth)
        {
            if (vals == null || vals.Count < 1)
            {
                return;
            }

            Row tableRow = new Row();
            Cell tableCellHeader = new Cell();
            tableCellHeader.Add(OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Left, true, false, false));
            Cell tableCellBox = new Cell();
            foreach (string s in vals)
            {
                tableCellBox.Add(OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Left, false, false, false));
            }
            tableRow.Add(tableCellHeader);
            tableRow.Add(tableCellBox);

            ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
        }


        /// <summary>
        /// The method to add section to document.
        /// </summary>
        public static void AddSystemProfileSection(WordDocument doc, Computer computer, AssessmentData data,
            IReportStyle reportStyle, NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            // Same template lookup as the risk section, keyed by "System Profile".
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeAssetDetailReportVariables.customReportTemplate,
                ref sectionTitle, ref sectionText, "System Profile", _getstring("Asset Detail", "S17", "System Profile"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The header row holds the "Profile" label and a blank second cell, with column widths
            // of 40 and 60 percent.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] pctWidths = new int[2] { 40, 60};

            Paragraph[] pars = new Paragraph[2];
            pars[0] = OfficeWordAPIUtil.CreateParagraph(_getstring("Asset Detail", "S205", "Profile"),
                HorizontalAlignmentType.Left, true, false, false);
            pars[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(pars, pctWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // The OS row uses the best OS value that AssessmentData picks for this computer id,
            // and is omitted when that value is empty.
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S274", "OS"),
                AssessmentData.GetBestComputerOs(data, computer.Id), pctWidths);
            // OS Version is shown only when Linux data tables exist and this computer's best OS
            // value is classed as Linux.
            if (data.HasLinuxDataTables())
            {
                if (computer.IsLinux(computer.osBestValue))
                {
                    AddRowIfNotEmpty(table, _getstring("Asset Detail", "S297", "OS Version"),
                    computer.Os.OsVersion, pctWidths);
                }

            }
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S275", "Windows Key"),
                computer.WindowsKey, pctWidths);
            // When Linux tables exist, the manufacturer falls back from MakeModel to Manufacturer
            // if MakeModel is empty. Otherwise only MakeModel is used, and an empty MakeModel
            // produces no row.
            if (data.HasLinuxDataTables())
            {
                string manufact = computer.MakeModel;
                if (string.IsNullOrEmpty(manufact))
                {
                    manufact = computer.Manufacturer;
                }
                AddRowIfNotEmpty(table, _getstring("Asset Detail", "S276", "Manufacturer"),
                    manufact, pctWidths);
            }
            else
            {
                AddRowIfNotEmpty(table, _getstring("Asset Detail", "S276", "Manufacturer"),
                    computer.MakeModel, pctWidths);
            }
            
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S277", "Service Tag/Serial Number"),
                computer.ServiceTag, pctWidths);
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S278", "Processor"),
                computer.processorDetails, pctWidths);
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S279", "Main Circuit Board"),
                computer.mainBoardDetails, pctWidths);
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S280", "Install Language"),
                computer.OsLanguage, pctWidths);
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S281", "System Locale"),
                computer.Locale, pctWidths);
            // The install date passes through the report style's date-with-time formatting; if
            // that returns an empty string, the row is skipped.
            AddRowIfNotEmpty(table, _getstring("Asset Detail", "S282", "OS Install Date"),
                reportStyle.GetDateFormattedWithTime(computer.Os.InstallDate), pctWidths);
            // Non-Linux computers get Enclosure and the localized last Active Directory logon.
            // Linux computers get a Yes/No Active Directory row only when Linux tables exist, so a
            // Linux computer without those tables gets neither.
            if (!computer.IsLinux(computer.osBestValue))
            {
                AddRowIfNotEmpty(table, _getstring("Asset Detail", "S283", "Enclosure"),
                    computer.Enclosure, pctWidths);
                AddRowIfNotEmpty(table, _getstring("Asset Detail", "S284", "Last Active Directory Check-in"),
                    reportStyle.GetDateFormattedWithTime(computer.GetBestLastLogonLocalized()), pctWidths);
            } else if(data.HasLinuxDataTables())
            {
                // The answer is always Yes or No, so this row, unlike the others, is never skipped
                // by AddRowIfNotEmpty.
                string isADJoined = (data.GetLinuxADInfo(computer.Id).InUse) ? _getstring("Asset Detail", "S85", "Yes") : _getstring("Asset Detail", "S86", "No");
                AddRowIfNotEmpty(table, _getstring("Asset Detail", "S298", "Is Active Directory Joined"),
                    isADJoined, pctWidths);
            }

            // Text sizing runs after every conditional row has been added, so it covers whatever
            // rows ended up in the table.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        #endregion
        #endregion
    }
}
