/*
 * Builds a Word health report for one SQL Server scan, optionally compared with an earlier scan of
 * the same kind. GetIssueDetails runs a fixed series of configuration and performance checks
 * against the scan data and turns each failing, non-ignored check into an issue entry.
 * GenerateAssessmentDocument then appends the cover, table of contents, overall health, resolved
 * issues (only when older data is given) and unresolved issues, in that order, each section
 * starting at a bookmark the table of contents links to. Health scores are sums of
 * IssueUtil.GetRemainingUnMitigated over the issues, and risk bands split issues by Score: above
 * 70 is high, above 50 up to 70 is medium, and 50 or below is low.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Produces the SQL Server health report document; one instance keeps the report style of the
    /// run in progress in _reportStyle, which the section methods read.
    /// </summary>
    public class SqlServerHealthReport2
    {
        /// <summary>
        /// String category for the localized text of this report's own headings and sentences; the
        /// issue titles and recommendations in GetIssueDetails are looked up under the "Routine
        /// Health Report" category instead.
        /// </summary>
        public const string category = "ReportSummary";
        #region Fields
        /// <summary>
        /// Assigned at the start of GenerateAssessmentDocument and read by OverallHealth and
        /// ResolvedIssues for the date format and chart quality, so those methods depend on that
        /// assignment having happened first; two runs on one instance share this field.
        /// </summary>
        public style.IReportStyle _reportStyle = null;
        #endregion


        /// <summary>
        /// Issue entry created by GetIssueDetails for each SQL Server check that records a finding.
        /// </summary>
        private class SQLServerIssueDetail : IssueDetail
        {
            /// <summary>
            /// Exposes the issue code as the issue type, so both always hold the same value.
            /// </summary>
            public string IssueType { get { return this.IssueCodeId; } }
                        
            /// <summary>
            /// Starts every entry with a single default category; GetIssueDetails later replaces it
            /// with the lookup for the entry's issue code.
            /// </summary>
            public SQLServerIssueDetail()
            {
                this.Categories = new List<string>() { "NDPro-Dashboard-SQL" };
            }
        }


        #region Document creation

        /// <summary>
        /// Convenience wrapper that renders the report into memory and hands back its bytes.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, SqlServer data, SqlServer oldData, string reportName = "Health Report", bool isBaseline = false)
        {
            // The stream stays open and is read with ToArray, which returns the whole buffer
            // regardless of position; if generation fails before saving, the buffer is empty and
            // an empty array comes back.
            MemoryStream output = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, output, data, oldData, reportName, isBaseline);
            byte[] outputAsBytes = output.ToArray();
            return outputAsBytes;
        }

        /// <summary>
        /// Assembles the whole report and saves it to outStream. The section order matters:
        /// bookmarks are added just before the section they mark, under the same names
        /// TableOfContent links to, so renaming one side breaks the links. Any exception is logged
        /// and swallowed, in which case nothing is written to the stream.
        /// </summary>
        public void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, SqlServer data, SqlServer oldData, string reportName = "Health Report", bool isBaseline = false)
        {
            // The thread culture is captured here and put back after the try/catch, so it is
            // restored whether or not generation threw.
            System.Globalization.CultureInfo reportGenerationCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                long startTime = DateTime.Now.Ticks;
                // The report always uses portrait layout and this header padding, whatever the
                // caller's style had set.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                // Page size follows the style's portrait size, matching the IsLandscape setting
                // above.
                section.PageSize = this._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Style definitions must be in place before headings such as "Heading 1" are added
                // by the section methods.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Only the two default English names are swapped for their localized forms; any
                // other caller-supplied name is used as given.
                if (reportName == "Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S142", "Health Report");
                }
                if (reportName == "Baseline Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
                }

                // The machine name is appended after localization, so e.g. "Health Report" for
                // machine SQL01 becomes the localized title followed by " SQL01".
                reportName = reportName + " " + data.MachineName;

                // Headers and footers are set up before any body content, so every page carries
                // the report name and assessment title.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S175", "SQL SERVER ASSESSMENT"), reportStyle, theme, "");
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S176", "SQL Server Assessment"), reportName };

                // The cover uses the ReportName list set just above, so that assignment has to
                // come first.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Issues for the current scan are always built; the previous scan is evaluated
                // with the same parameters only when it was supplied, so both lists skip the same
                // ignored codes.
                var issueList = GetIssueDetails(data, reportParameterCollection, reportStyle);
                List<IssueDetail> oldIssueList = null;
                if (oldData != null){
                    oldIssueList = GetIssueDetails(oldData, reportParameterCollection, reportStyle);
                }
                // For a baseline report the current list is adjusted against the previous one
                // before any section reads it, so every later count already reflects the baseline.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // The comparison flag is true exactly when older data exists, which decides
                // whether a "Resolved Issues" link is listed, keeping the contents in step with
                // the sections added below.
                TableOfContent(doc, oldIssueList != null);
                OfficeWordAPIUtil.AddPageBreak(doc);
                
                // Bookmark name must match the one TableOfContent links to for the overall health
                // section.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                OverallHealth(doc, issueList, oldIssueList, data, oldData);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The resolved section needs both scans, so it is emitted only when the previous
                // issue list exists, which in turn requires oldData to be non-null.
                if (oldIssueList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
                    ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
                UnresolvedIssues(doc, issueList);
                // The document is written to the stream only after every section has been added
                // successfully.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Errors end generation without rethrowing; the caller only sees an empty or
                // partly written stream.
                ReportLogger.Log("Error generating document: " + ex);
            }
            // Runs after the catch block so the original culture comes back on both the success
            // and the failure paths.
            System.Threading.Thread.CurrentThread.CurrentCulture = reportGenerationCulture;
        }

        /// <summary>
        /// Writes the numbered contents list linking to the section bookmarks; isCompare adds the
        /// resolved-issues entry between the other two.
        /// </summary>
        public void TableOfContent(Independentsoft.Office.Word.WordDocument doc, bool isCompare)
        {
            // Entries are numbered from 1 in the order written, so with a comparison the numbers
            // are 1, 2, 3 and without it 1, 2.
            int tocCounter = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The modernized layout passes the number to the library call, while the other path
            // prefixes the link text with "n - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), tocCounter, doc);
                tocCounter++;
                if (isCompare)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), tocCounter, doc);
                    tocCounter++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), tocCounter, doc);
                tocCounter++;
            }
            else
            {
                // Link target names here must match the bookmarks added in
                // GenerateAssessmentDocument.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), tocCounter + " - ", doc);
                tocCounter++;
                if (isCompare)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), tocCounter + " - ", doc);
                    tocCounter++;
                }
                OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), tocCounter + " - ", doc);
                tocCounter++;
            }
        }

        /// <summary>
        /// Writes the overall health section: an explanatory paragraph, a sentence with the scan
        /// dates and the change in score, and a bar chart of current against previous issues.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SqlServer data, SqlServer olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The health score is the total of remaining unmitigated counts across all current
            // issues; an empty list gives 0.
            int sumOfAdjust = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            List<int> comparisonSumOfAdjustSince = new List<int>();
            string paragraph = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
            paragraph += " " + data.RunDate.ToString(_reportStyle.DateFormat);
            // -1 marks "no previous scan"; a real previous score is a sum of counts and is
            // expected to be 0 or more, so the comparison below runs only when one was computed.
            int compSumOfAdjust = -1;
            // Both the previous list and the previous scan are needed, since the sentence uses the
            // old run date and the score uses the old issues.
            if ((oldIssueList != null) && (olddata != null))
            {
                paragraph += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                paragraph += " " + olddata.RunDate.ToString(_reportStyle.DateFormat) + ".";
                compSumOfAdjust = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                comparisonSumOfAdjustSince.Add(compSumOfAdjust);
            }

            if (compSumOfAdjust >= 0)
            {
                // A higher current total means the score got worse; e.g. previous 4 and current 7
                // gives "declined by 3 points".
                if (compSumOfAdjust < sumOfAdjust)
                {
                    int change = sumOfAdjust - compSumOfAdjust;
                    // The singular word is chosen only when the change is exactly 1.
                    paragraph += " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by") + " " + change.ToString() + " " + (change > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                }
                else if (compSumOfAdjust >= sumOfAdjust)
                {
                    // Equal totals give the "remains the same" sentence; otherwise e.g. previous 7
                    // and current 4 reports "improved by 3 points".
                    if ((compSumOfAdjust - sumOfAdjust) == 0)
                        paragraph += " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        int change = compSumOfAdjust - sumOfAdjust;
                        paragraph += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + change.ToString() + " " + (change > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }
                    // This empty paragraph is added ahead of the summary sentence, and only when
                    // the score did not get worse.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // The sentence is written even without a previous scan, then holding only the latest
            // run date.
            OfficeWordAPIUtil.AddParagraph(doc, paragraph, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);

            // The chart is drawn only for the three chart quality values tested here; any other
            // value leaves the section without a chart.
            if (this._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap image = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(this._reportStyle.GetAlphaValue()), extraChartSettings);
                // The image is placed at width 640 with a height of one third of its pixel height,
                // and is disposed once its paragraph has been built.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                image.Dispose();
            }
            else if (this._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap image = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(this._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                image.Dispose();
            }
            else if (this._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
            {
                // Same chart as the other branches but with the fourth argument true, the only
                // difference for this chart quality.
                Bitmap image = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(this._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Center));
                image.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        #endregion
        #region Issues
        /// <summary>
        /// Runs each SQL Server check against the scan data and returns one entry per check that
        /// records a finding. Each check is skipped entirely when its issue code is in the ignored
        /// list built from the report parameters, and each code is added at most once, so codes in
        /// the result are unique.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(SqlServer data, Issue.ReportParameterCollection reportParameterCollection, style.IReportStyle _reportStyle)
        {
            // Ignored codes are compared by exact string against the "SQLIssueType.*" codes used
            // below.
            List<String> ignoredIssueCodes = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            // Entries are collected as the derived type so the loop below can set their fields,
            // then returned as a base-type list.
            List<SQLServerIssueDetail> issueList = new List<SQLServerIssueDetail>();
            // Despite its name, this flag is true when a check finds the preferred state; every
            // block adds an entry only when it ends up false.
            bool issueDetected = false;

            if (!ignoredIssueCodes.Contains("SQLIssueType.BackupCompression"))
            {
                // Backup compression is expected to be on: the entry is added when the setting is
                // reported as not enabled.
                issueDetected = data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report", "S35", "backup compression default"));
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S36", "Backup Compression Default"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S38", "Not Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S39", "Backup compression helps save size on the target drives by compressing backups and reduces the time of the backup window.  In most cases, enabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.BackupCompression"
                    });
                }
            }

            // From here the setting checks are negated: the flag is false, and an entry is added,
            // when the named setting is enabled, as for CLR, lightweight pooling, priority boost
            // and ad hoc workload optimization.
            if (!ignoredIssueCodes.Contains("SQLIssueType.CLR"))
            {
                issueDetected = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report", "S40", "clr enabled"));
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = "CLR",
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S42", "Disabling CLR will reduce memory footprint and increase security.  In most cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.CLR"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.LightweightPooling"))
            {
                issueDetected = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report", "S43", "lightweight pooling"));
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S44", "Lightweight Pooling"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S45", "Lightweight pooling enables fiber mode scheduling which seldom improves performance or scalability.  In most cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.LightweightPooling"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.PriorityBoost"))
            {
                issueDetected = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report", "S46", "priority boost"));
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S47", "Priority Boost"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S48", "Priority boost can interfere with smooth server functioning.  In all but the most unusual cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.PriorityBoost"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AdHocWorkloads"))
            {
                issueDetected = !data.IsSettingEnabled("optimize for ad hoc workloads");
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S49", "Optimize for Ad-Hoc Workloads"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S50", "Optimize for Ad-Hoc Workloads can cause poor performance for regularly run queries.  In most cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.AdHocWorkloads"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AutoShrink"))
            {
                // Entry is added when auto shrink is reported enabled; the auto close check below
                // follows the same pattern.
                issueDetected = !data.IsAutoShrinkEnabled();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S51", "Auto Shrink"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S52", "Auto Shrink can cause fragmentation of indexes.  In most cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.AutoShrink"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AutoClose"))
            {
                issueDetected = !data.IsAutoCloseEnabled();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S53", "Auto Close"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S37", "Enabled"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S54", "Auto Close is can cause slow connection times.  In most cases, disabling this feature is desired."),
                        IssueCodeId = "SQLIssueType.AutoClose"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.DataAndLogFilePlacement"))
            {
                // Entry is added when data and log files are reported on the same drive.
                issueDetected = !data.AreDataAndLogFileOnSameDrive();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S56", "Data and Log File Placement"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S58", "On same drive"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S59", "Data and Log files should be placed on separate drives to reduce I/O congestion."),
                        IssueCodeId = "SQLIssueType.DataAndLogFilePlacement"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.FilePlacementOnOSDrive"))
            {
                // Entry is added when database files are reported on the operating system drive.
                issueDetected = !data.IsFileOnOsDrive();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S60", "File Placement"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S62", "On OS Drive"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S63", "Database files should not be placed on the Operating System drive in order to reduce the risk of Operating System failure causing database corruption."),
                        IssueCodeId = "SQLIssueType.FilePlacementOnOSDrive"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.TempDbPlacement"))
            {
                // Not negated: the entry is added when tempdb is not on an isolated drive.
                issueDetected = data.IsTempDbOnIsolatedDrive();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S64", "TempDb Placement"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S66", "Not on Isolated Drive"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S67", "TempDb should be placed on isolated drive to reduce I/O congestion"),
                        IssueCodeId = "SQLIssueType.TempDbPlacement"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AvailableDiskSpace"))
            {
                // Only this check is wrapped, so a failure while reading disk space is logged,
                // adds no entry, and the remaining checks still run.
                try
                {
                    issueDetected = !data.IsLowAvailableDiskSpace();
                    if (!issueDetected)
                    {
                        issueList.Add(new SQLServerIssueDetail
                        {
                            Title = IL8NHelper._getstring("Routine Health Report", "S68", "Available Disk Space"),
                            Issue = IL8NHelper._getstring("Routine Health Report", "S71", "Low") + " ( < 1 " + IL8NHelper._getstring("Routine Health Report", "S70", "GB Remaining") + ")",
                            Recommendation = IL8NHelper._getstring("Routine Health Report", "S72", "Sufficient disk space should be available to ensure smooth operation of database."),
                            IssueCodeId = "SQLIssueType.AvailableDiskSpace"
                        });
                    }
                }
                catch (Exception ex)
                {
                    ReportLogger.Log("Error adding slide: " + ex);
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AvailableDiskSpaceTrend"))
            {
                // Not negated: the entry is added when the projection check returns false.
                issueDetected = data.HasProjectedAvailableDiskSpace();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S75", "Available Disk Space Trend (90 Days Projection)"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S71", "Low") + " ( < 10 " + IL8NHelper._getstring("Routine Health Report", "S70", "GB Remaining") + ")",
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S77", "Linear regression of available data indicates available disk space may run low after 90 days."),
                        IssueCodeId = "SQLIssueType.AvailableDiskSpaceTrend"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.IOStalls"))
            {
                // Entry is added when I/O stalls are reported high; the signal wait, current task
                // and physical memory checks below use the same negated pattern.
                issueDetected = !data.HasHighIoStalls();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S78", "I/O Stalls"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S80", "High"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S81", "Average I/O Stalls over 100 ms can indicate inadequate I/O throughput."),
                        IssueCodeId = "SQLIssueType.IOStalls"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.SignalWaits"))
            {
                issueDetected = !data.HasHighSignalWaits();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S83", "Signal Waits"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S85", "Above") + " 10%",
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S86", "Signal Waits at a rate above 10% indicate the need for more CPU power."),
                        IssueCodeId = "SQLIssueType.SignalWaits"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.AverageCurrentTasks"))
            {
                issueDetected = !data.HasHighAverageCurrentTasks();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S87", "Average Current Tasks"),
                        Issue = "> 10",
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S88", "A high number of average waiting tasks can indicate that the server is overloaded."),
                        IssueCodeId = "SQLIssueType.AverageCurrentTasks"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.PhysicalMemoryAvailable"))
            {
                issueDetected = !data.HasLowPhysicalMemoryAvailable();
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S89", "Physical Memory Available"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S71", "Low"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S90", "Inadequate available physical memory will degrade the performance of the SQL Server"),
                        IssueCodeId = "SQLIssueType.PhysicalMemoryAvailable"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.SQLServerAgentRunning"))
            {
                // Entry is added when the agent is not running.
                issueDetected = data.IsAgentRunning;
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S92", "Running"),
                        Issue = IL8NHelper._getstring("Routine Health Report", "S94", "No"),
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S95", "The SQL Server Agent performs various automated tasks for the SQL Server, but cannot perform them if it is not running."),
                        IssueCodeId = "SQLIssueType.SQLServerAgentRunning"
                    });
                }
            }

            if (!ignoredIssueCodes.Contains("SQLIssueType.FailedJobs"))
            {
                // The count is read once and reused both for the decision and for the issue text.
                int failureCount = data.GetJobFailureCount();

                // Any count other than 0 records an entry; e.g. 3 failures gives the issue text ">
                // 0 (3 failed jobs )".
                issueDetected = failureCount == 0;
                if (!issueDetected)
                {
                    issueList.Add(new SQLServerIssueDetail
                    {
                        Title = IL8NHelper._getstring("Routine Health Report", "S96", "Failed Jobs ( past 30 days)"),
                        Issue = "> 0 (" + failureCount.ToString() + " " + IL8NHelper._getstring("Routine Health Report", "S97", "failed jobs") + " )",
                        Recommendation = IL8NHelper._getstring("Routine Health Report", "S98", "Failed jobs may include critical maintenance tasks and should be reviewed."),
                        IssueCodeId = "SQLIssueType.FailedJobs"
                    });
                }
            }

            // Second pass over the collected entries to fill in scoring, categories and the extra
            // text runs, which are the same for every check.
            foreach (SQLServerIssueDetail issue in issueList)
            {
                // Every entry starts at 100 for severity, score and probability before the report
                // parameters are applied; with no change from the override, each lands in the
                // high-risk band, since 100 is above 70.
                issue.Severity = 100;
                issue.Score = 100;
                issue.Probability = 100;

                // Replaces the single default category set in the constructor with the categories
                // looked up for this issue code.
                issue.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issue.IssueCodeId);
                // Runs after the defaults above, so any values it sets win over them.
                OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issue);

                #region - AdditionalInformationRuns
                // A fresh list is created for each entry, so no run objects are shared between
                // issues.
                issue.AdditionalInformationRuns = new List<Independentsoft.Office.Word.Run>();

                // The runs form a tab, the issue text and a line break, in that order.
                Independentsoft.Office.Word.Run tabRun = new Independentsoft.Office.Word.Run();
                tabRun.Add(new Independentsoft.Office.Word.Tab());
                issue.AdditionalInformationRuns.Add(tabRun);

                // The issue text uses the style's default font with a size argument of 22, not
                // bold and not italic.
                Run runIssue = OfficeApiUtil.CreateRun(issue.Issue, _reportStyle.GetDefaultFontName(), 22, false, false);
                issue.AdditionalInformationRuns.Add(runIssue);

                Independentsoft.Office.Word.Run runLineBreak = new Independentsoft.Office.Word.Run();
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                issue.AdditionalInformationRuns.Add(runLineBreak);
                #endregion

            }

            // A List of the derived type cannot be passed as List<IssueDetail>, so the entries are
            // cast and copied into a new base-type list.
            return issueList.Cast<IssueDetail>().ToList();
        }

        /// <summary>
        /// Writes the resolved issues section by comparing per-code remaining counts between the
        /// previous and current scans. Called only when previous data exists, since olddata's run
        /// date is used unconditionally.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SqlServer data, SqlServer olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Maps each current issue code to its remaining unmitigated count; ToDictionary throws
            // on a repeated code, which GetIssueDetails never produces.
            Dictionary<string, int> newissuesCounts = issueList.ToDictionary(iss => iss.IssueCodeId, iss => IssueUtil.GetRemainingUnMitigated(iss));


            // An old issue counts as resolved when its old count is larger than the current count
            // for the same code, where a code missing from the current scan counts as 0; e.g. old
            // 3 and current 1 qualifies, old 2 and current 2 does not.
            var resolvedIssues = oldIssueList.Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0)).ToList();

            // Total number resolved is the sum of reductions; e.g. one code going 3 to 1 and
            // another going 1 to absent gives 2 + 1 = 3.
            int diff = resolvedIssues.Sum(issue => {
                int compareCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                int baseCount = IssueUtil.GetRemainingUnMitigated(issue);
                return baseCount - compareCount;
            });
            string paragraphText;
            // Picks the wording by total: 0 gives "No issues were", 1 gives "One issue was",
            // otherwise the number followed by "issues were".
            if (diff == 0)
                paragraphText = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (diff == 1)
                paragraphText = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
            else
                paragraphText = diff.ToString() + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";

            // The sentence always names both run dates, previous first, in the style's date
            // format.
            paragraphText += IL8NHelper._getstring(category, "S162", "resolved between ") +
                " " + olddata.RunDate.ToString(_reportStyle.DateFormat) + " " + IL8NHelper._getstring(category, "S151", "and") + " " + data.RunDate.ToString(_reportStyle.DateFormat) + ".";

            OfficeWordAPIUtil.AddParagraph(doc, paragraphText, HorizontalAlignmentType.Center, false, false, false);

            // With nothing resolved only the summary sentence is shown and no risk lists follow.
            if (diff == 0) return;

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Resolved issues are split by their previous Score with the same thresholds
            // UnresolvedIssues uses: above 70, above 50 up to 70, and 50 or below.
            var highRiskResolved = resolvedIssues.Where(iss => iss.Score > 70).ToList();
            var medRiskResolved = resolvedIssues.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            var lowRiskResolved = resolvedIssues.Where(iss => iss.Score <= 50).ToList();
            // A band's heading and list appear only when it holds at least one resolved issue,
            // high first, then medium, then low.
            if (highRiskResolved.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in highRiskResolved)
                {
                    int compareCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int baseCount = IssueUtil.GetRemainingUnMitigated(issue);
                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    p.Indentation.Left = 360; // 0.25 inch = (.25*1440)
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    // Each bullet shows the title and how many were resolved, e.g. old 3 and
                    // current 1 gives " Backup Compression Default (2 resolved)".
                    p.Add(new Run(" " + issue.Title + " (" + (baseCount - compareCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
            if (medRiskResolved.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in medRiskResolved)
                {
                    int compareCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int baseCount = IssueUtil.GetRemainingUnMitigated(issue);
                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    p.Indentation.Left = 360;
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    p.Add(new Run(" " + issue.Title + " (" + (baseCount - compareCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
            if (lowRiskResolved.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in lowRiskResolved)
                {
                    int compareCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int baseCount = IssueUtil.GetRemainingUnMitigated(issue);
                    Paragraph p = new Paragraph();
                    p.Indentation = new Indentation();
                    p.Indentation.Left = 360;
                    p.Add(OfficeWordAPIUtil.GetBulletRun());
                    p.Add(new Run(" " + issue.Title + " (" + (baseCount - compareCount).ToString() + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(p);
                }
            }
        }

        /// <summary>
        /// Writes the unresolved issues section with one risk table per band, followed by that
        /// band's issue table.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // read each collection by risk
            List<IssueDetail> highRisk = issueList.Where(iss => iss.Score > 70).ToList();
            // Each band is a new list, so the in-place sort done by IssuesTable leaves the
            // caller's issueList order unchanged.
            List<IssueDetail> medRisk = issueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
            List<IssueDetail> lowRisk = issueList.Where(iss => iss.Score <= 50).ToList();

            // total the number of issues for each risk
            int highRiskIssueCount = highRisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            int medRiskIssueCount = medRisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            int lowRiskIssueCount = lowRisk.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            // A band is shown only when its summed remaining count is above 0; a band whose issues
            // all have 0 remaining is left out even though its list is not empty.
            if (highRiskIssueCount > 0)
            {
                // RiskTableHeaders builds the banner table from the band name passed in, added
                // after an empty paragraph and before the band's issue table.
                Table table = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, highRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (medRiskIssueCount > 0)
            {
                Table table = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, medRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (lowRiskIssueCount > 0)
            {
                Table table = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, lowRisk);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // When all three totals are 0, including an empty issue list, a single "No issues
            // detected." line replaces the tables.
            if (highRiskIssueCount + medRiskIssueCount + lowRiskIssueCount == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".", HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }


        }
        /// <summary>
        /// Appends a one-column table with a header row and one row per issue that still has a
        /// remaining unmitigated count.
        /// </summary>
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorting with IssueDetailComparer and then reversing lists the issues in the opposite
            // of the comparer's order; both steps change the passed list in place.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            //Fill in table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // The single header cell spans the full width, given as 100 to match the width used
            // for each data row.
            ReportModernUtil.CreateHeaderRowReportModernization(new[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center,
                    true)
            }, new[]
            {
                100
            }, "Center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            foreach (IssueDetail issue in issueList)
            {
                int compareCount = IssueUtil.GetRemainingUnMitigated(issue);
                // Issues with nothing remaining get no row, which is why a band is only drawn when
                // its total is above 0.
                if (compareCount == 0) continue;
                // Each row is one paragraph: the title, a blank line, the issue text, a blank
                // line, the recommendation, a blank line, then the affected count, with each blank
                // line made from two runs holding a break.
                Paragraph[] rowRunArr = new[] { OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Center, true, true) };
                Run runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                rowRunArr[0].Add(OfficeWordAPIUtil.CreateRun(issue.Issue));
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                rowRunArr[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true));
                // The "Recommendation:" label is always written, but the text after it only when
                // the recommendation is non-empty.
                if (!string.IsNullOrEmpty(issue.Recommendation))
                {
                    rowRunArr[0].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
                }
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);
                // The number shown is the same remaining unmitigated count that decided whether
                // the row appears at all.
                rowRunArr[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true));
                rowRunArr[0].Add(OfficeWordAPIUtil.CreateRun(compareCount.ToString() ?? ""));
                runLineBreak = OfficeWordAPIUtil.CreateRun("");
                runLineBreak.Add(new Independentsoft.Office.Word.Break());
                rowRunArr[0].Add(runLineBreak);


                // The row uses the single width of 100 so it lines up with the header cell.
                ReportModernUtil.CreateRowReportModernization(rowRunArr, new[] { 100 }, table, 0, "");
            }

            // The table is added to the document only after all rows are built, so it appears
            // right after the band header added by UnresolvedIssues.
            doc.Body.Add(table);
        }
        #endregion
    }
}
