/*
 * Builds a SQL Server health report as a Word document from a collected SqlServer snapshot,
 * optionally compared with an earlier snapshot. GenerateAssessmentDocument drives the whole run.
 * It sets the page style, header, footer and cover, and turns each snapshot into an issue list
 * with GetIssueDetails. It then writes the table of contents, the overall Health Score with a
 * chart, a resolved-issues section when a previous snapshot exists, and the unresolved-issues
 * tables. Every section method reads the shared _reportStyle field, so GenerateAssessmentDocument
 * must set it before any of them run. Issues are matched across snapshots by IssueCodeId, which
 * GetIssueDetails sets to each issue's title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using System.IO;

using NetworkAssessment.style;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;
using System.Globalization;
using System.Threading;
using Independentsoft.Office.Word.Conditions;
using NetworkAssessment.Reports;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using System.Data.SqlClient;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Holds no state besides the style from the most recent GenerateAssessmentDocument call, kept
    /// in _reportStyle.
    /// </summary>
    public class SqlServerHealthReport
    {
        /// <summary>
        /// Resource category passed to IL8NHelper._getstring for this report's own strings. The
        /// issue checks look up their text under "Routine Health Report" instead, and the
        /// empty-result message under "Asset Detail".
        /// </summary>
        public const string category = "ReportSummary";

        /// <summary>
        /// Style for the current run, assigned at the start of GenerateAssessmentDocument.
        /// OverallHealth reads it for dates and chart quality, GetIssueDetails for the font name
        /// and ResolvedIssues for dates, so calling those methods on a fresh instance would
        /// dereference a null field.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Renders the report into an in-memory stream and returns its bytes.
        /// GenerateAssessmentDocument logs and swallows failures, so if a failure comes before
        /// doc.Save, which is the last step, the returned array is empty.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data, SqlServer oldData, string reportName = "Health Report",bool isBaseline=false)
        {
            // ToArray copies every byte written, whatever the stream position, so the stream needs
            // no rewind before the call below.
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, data, oldData, reportName, isBaseline);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Writes the complete .docx to outStream. Sections always come in this order: cover, table
        /// of contents, overall health, resolved issues (only with a previous snapshot) and
        /// unresolved issues, separated by page breaks. Any exception is logged rather than thrown,
        /// so the caller gets no signal that the stream was left without a document.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data, SqlServer oldData, string reportName = "Health Report", bool isBaseline=false)
        {

            // Captured so the thread culture can be put back after the report. The restore sits
            // after the try/catch, so it also runs when generation fails.
            CultureInfo origionalCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Set first because every later step, including the section methods, reads this
                // field.
                _reportStyle = reportStyle;

                long start = DateTime.Now.Ticks;

                // These writes change the caller's style object itself, forcing portrait layout
                // and the header padding for this report.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphsUtil = new ChartsAndGraphs(theme);


                // Margins, the portrait page size and the shared style definitions are attached
                // before any content is added.
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section1 = new Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Only the two default names are localized; a custom name is kept as given. The
                // comparison must happen before the machine name is appended. For example, "Health
                // Report" first becomes its localized form, and then "Health Report SQL01" for a
                // server named SQL01.
                if (reportName == "Health Report")
                    reportName = IL8NHelper._getstring(category, "S142", "Health Report");
                if (reportName == "Baseline Health Report")
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");

                reportName = reportName + " " + data.MachineName;

                // The header and footer get the name with the machine appended. ReportName holds
                // the product title and that same name as two entries.
                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S175", "SQL SERVER ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S176", "SQL Server Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Issues for the current snapshot. The previous list stays null when oldData is
                // null, and that null is what later hides the resolved-issues section and the
                // comparison sentence.
                List<IssueDetail> issueList = GetIssueDetails(data);

                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    oldIssueList = GetIssueDetails(oldData);
                }

                // The baseline adjustment runs before any section is written, so the contents, the
                // score and both issue sections all see the adjusted current list.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // This flag must match the condition that writes the resolved section below.
                // Otherwise the contents would link to a missing bookmark or leave out a section
                // that is present.
                TableOfContent(doc, oldIssueList != null);

                OfficeWordAPIUtil.AddPageBreak(doc);


                // These bookmark names must equal the names passed to AddHyperlinkToBookmark in
                // TableOfContent.
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                OverallHealth(doc, issueList, oldIssueList, data, oldData);
                
                OfficeWordAPIUtil.AddPageBreak(doc);

                // ResolvedIssues also reads oldData.RunDate, which is safe to reach here because
                // oldIssueList is only assigned when oldData is non-null.
                if (oldIssueList != null)
                {
                    OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
                    ResolvedIssues(doc, issueList, oldIssueList, data, oldData);

                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // Always written, even with no issues; in that case it shows a "No issues
                // detected" line instead of tables.
                OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
                UnresolvedIssues(doc, issueList);



                //Save As Docx
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // After a failure, outStream holds no saved document, and the error goes only to
                // the log.
                ReportLogger.Log("Error generating document: " + e);
            }

            Thread.CurrentThread.CurrentCulture = origionalCulture;
        }

        #region TOC
        /// <summary>
        /// Writes the contents heading and one numbered hyperlink per section present. With a
        /// comparison the entries are 1 Overall Health, 2 Resolved Issues, 3 Unresolved Issues;
        /// without one they are 1 and 2.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool isCompare)
        {
            int index = 1;
            //Table of Contents Start
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Link text is the index, " - " and the localized title, for example "1 - " followed
            // by "Overall Health".
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), index + " - ", doc);
            index++;

            if (isCompare)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), index + " - ", doc);
                index++;
            }
            OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), index + " - ", doc);
            index++;


            //Table of Contents End - start next chapter

        }
        #endregion
        #region Overall Health
        
        /// <summary>
        /// Writes the Health Score section: an explanation, a sentence with the scan dates and the
        /// score change, and a bar chart. The score is the sum of GetRemainingUnMitigated over all
        /// issues, so lower is better and 0 means nothing remains.
        /// </summary>
        public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SqlServer data, SqlServer olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."),HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Current score, compared below with the same sum over the previous list.
            int total = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

            List<int> issueCounts = new List<int>();            
           
            // The sentence is assembled piece by piece: the current scan date, then the previous
            // date and the change when a comparison exists. Both dates use the style's DateFormat.
            string val = IL8NHelper._getstring(category,"S160","The most recent scan was performed");
            val += " " + data.RunDate.ToString(_reportStyle.DateFormat);
         
            // Sentinel meaning "no comparison". The check below treats any value of 0 or more as a
            // real previous score.
            int oldtotal = -1;
            // Both are required: the snapshot supplies the previous date and the list supplies the
            // previous score.
            if (oldIssueList != null && olddata != null)
            {
                val += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
                val += " " + olddata.RunDate.ToString(_reportStyle.DateFormat)+"."; 
                oldtotal = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                issueCounts.Add(oldtotal);
            }
         
            // Worked cases: old 5 and new 7 gives "declined by 2 points". Old 8 and new 7 gives
            // "improved by 1 point", singular because diff is not above 1. Old 7 and new 7 gives
            // "remains the same".
            if (oldtotal >= 0)
            {
                // A rising score means more remaining issues, so it is reported as a decline.
                if (oldtotal < total)
                {
                    int diff = total - oldtotal;
                    val += " " + IL8NHelper._getstring(category,"S158", "The overall Health Score of the environment has declined by")+" " +diff+" "+ (diff>1? IL8NHelper._getstring(category,"S156","points"):IL8NHelper._getstring(category, "S174","point")) +".";
                }
                else if (oldtotal >= total)
                {
                    if (oldtotal - total == 0)
                        val += " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");
                    else
                    {
                        int diff = oldtotal - total;
                        val += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + diff + " " + (diff > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }

                    // In the unchanged or improved cases, an extra blank paragraph is added ahead
                    // of the summary sentence, which is only written after this block.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            }
            // Written whether or not a comparison exists; without one it states only the current
            // scan date.
            OfficeWordAPIUtil.AddParagraph(doc, val, HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Graph

            
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Legacy and Standard2D draw the same flat chart; only Transparent3D passes true
                // for the 3D flag. Any other chart quality adds no chart. The chart receives
                // oldIssueList, which is null without a comparison.
                Bitmap grad = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The image is placed at width 640 and a third of the bitmap's own height.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(grad, 640, grad.Height / 3, HorizontalAlignmentType.Center));
                // The bitmap is disposed right after its paragraph is added to the body.
                grad.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap grad = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(grad, 640, grad.Height / 3, HorizontalAlignmentType.Center));
                grad.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap grad = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(grad, 640, grad.Height / 3, HorizontalAlignmentType.Center));
                grad.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        //This generates the data to be included.
        protected List<IssueDetail> GetIssueDetails(SqlServer data)
        {
            // Runs a fixed series of checks against the snapshot and adds one issue per failed
            // check. SettingEnabled means "healthy on this point", and an issue is added whenever
            // it ends up false. Some checks call a method that reports the unwanted state and
            // negate it; others use a method that reports the wanted state directly. The list uses
            // the private subclass so the final loop can fill the shared fields before converting
            // it.
            List<SQLServerIssueDetail> issueList = new List<SQLServerIssueDetail>();

            // Backup compression is the one configuration setting where being off is the issue.
            // The setting name is passed through the resource lookup before reaching
            // IsSettingEnabled.
            bool SettingEnabled = data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report","S35", "backup compression default"));
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S36", "Backup Compression Default"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S38","Not Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S39", "Backup compression helps save size on the target drives by compressing backups and reduces the time of the backup window.  In most cases, enabling this feature is desired."),
                });
            }
            // From here the result is negated, so the issue is raised when the setting is on. For
            // example, "clr enabled" reported as on gives SettingEnabled false and adds the CLR
            // issue.
            SettingEnabled = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report","S40", "clr enabled"));
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = "CLR",
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S42", "Disabling CLR will reduce memory footprint and increase security.  In most cases, disabling this feature is desired."),
                });
            }
            SettingEnabled = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report","S43", "lightweight pooling"));
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S44", "Lightweight Pooling"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S45", "Lightweight pooling enables fiber mode scheduling which seldom improves performance or scalability.  In most cases, disabling this feature is desired."),
                });
            }
            SettingEnabled = !data.IsSettingEnabled(IL8NHelper._getstring("Routine Health Report","S46", "priority boost"));
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S47", "Priority Boost"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S48", "Priority boost can interfere with smooth server functioning.  In all but the most unusual cases, disabling this feature is desired."),
                });
            }
            // Same pattern as the checks above, but the setting name is passed as a literal rather
            // than through the resource lookup.
            SettingEnabled = !data.IsSettingEnabled("optimize for ad hoc workloads");
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S49", "Optimize for Ad-Hoc Workloads"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S50", "Optimize for Ad-Hoc Workloads can cause poor performance for regularly run queries.  In most cases, disabling this feature is desired."),
                });
            }
            // Auto shrink, auto close, data and log files on one drive, and files on the OS drive
            // are each reported as the unwanted state, hence the negations.
            SettingEnabled = !data.IsAutoShrinkEnabled();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S51", "Auto Shrink"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S52", "Auto Shrink can cause fragmentation of indexes.  In most cases, disabling this feature is desired."),
                });
            }
            SettingEnabled = !data.IsAutoCloseEnabled();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S53", "Auto Close"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S37", "Enabled"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S54", "Auto Close is can cause slow connection times.  In most cases, disabling this feature is desired."),
                });
            }
            SettingEnabled = !data.AreDataAndLogFileOnSameDrive();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S56", "Data and Log File Placement"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S58", "On same drive"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S59", "Data and Log files should be placed on separate drives to reduce I/O congestion."),
                });
            }
            SettingEnabled = !data.IsFileOnOsDrive();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S60", "File Placement"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S62", "On OS Drive"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S63", "Database files should not be placed on the Operating System drive in order to reduce the risk of Operating System failure causing database corruption."),
                });
            }
            // Not negated: the method reports the wanted placement, so false raises the issue.
            SettingEnabled = data.IsTempDbOnIsolatedDrive();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S64", "TempDb Placement"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S66", "Not on Isolated Drive"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S67", "TempDb should be placed on isolated drive to reduce I/O congestion"),
                });
            }
            
            // Only this check is guarded. If the disk-space query throws, the error is logged and
            // this issue is simply not added. A throw from any other check propagates to
            // GenerateAssessmentDocument and stops the whole report.
            try
            {
                SettingEnabled = !data.IsLowAvailableDiskSpace();
                if (!SettingEnabled)
                {
                    issueList.Add(new SQLServerIssueDetail()
                    {
                        Title = IL8NHelper._getstring("Routine Health Report","S68","Available Disk Space"),
                        Issue = IL8NHelper._getstring("Routine Health Report","S71", "Low") + " ( < 1 "+IL8NHelper._getstring("Routine Health Report","S70", "GB Remaining") + ")",
                        Recommendation = IL8NHelper._getstring("Routine Health Report","S72", "Sufficient disk space should be available to ensure smooth operation of database."),
                    });
                }
            }
            catch(Exception ex)
            {
                ReportLogger.Log("Error adding slide: " + ex);
            }

            // Not negated: false from the projection raises the issue, whose text states a 10 GB
            // threshold.
            SettingEnabled = data.HasProjectedAvailableDiskSpace();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S75", "Available Disk Space Trend (90 Days Projection)"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S71","Low")+" ( < 10 "+IL8NHelper._getstring("Routine Health Report","S70","GB Remaining") + ")",
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S77", "Linear regression of available data indicates available disk space may run low after 90 days."),
                });
            }

            // I/O stalls, signal waits, current tasks and physical memory each report the bad
            // condition. The figures in the issue text (100 ms, 10%, more than 10 tasks) are text
            // only; the tests themselves are made by the SqlServer methods.
            SettingEnabled = !data.HasHighIoStalls();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S78", "I/O Stalls"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S80", "High"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S81", "Average I/O Stalls over 100 ms can indicate inadequate I/O throughput."),
                });
            }
            SettingEnabled = !data.HasHighSignalWaits();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S83", "Signal Waits"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S85", "Above") + " 10%",
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S86", "Signal Waits at a rate above 10% indicate the need for more CPU power."),
                });
            }
            SettingEnabled = !data.HasHighAverageCurrentTasks();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S87", "Average Current Tasks"),
                    Issue = "> 10",
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S88", "A high number of average waiting tasks can indicate that the server is overloaded."),
                });
            }
            SettingEnabled = !data.HasLowPhysicalMemoryAvailable();
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S89", "Physical Memory Available"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S71","Low"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S90", "Inadequate available physical memory will degrade the performance of the SQL Server"),
                });
            }

            // Read from a property rather than a method; a stopped agent raises the issue.
            SettingEnabled = data.IsAgentRunning;
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S92", "Running"),
                    Issue = IL8NHelper._getstring("Routine Health Report","S94","No"),
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S95", "The SQL Server Agent performs various automated tasks for the SQL Server, but cannot perform them if it is not running."),
                });
            }

            // Any nonzero count raises the issue, and the count is embedded in its text; for
            // example, 3 gives "> 0 (3 failed jobs )".
            Int32 failedJobs = data.GetJobFailureCount();
            SettingEnabled = failedJobs == 0;
            if (!SettingEnabled)
            {
                issueList.Add(new SQLServerIssueDetail()
                {
                    Title = IL8NHelper._getstring("Routine Health Report","S96", "Failed Jobs ( past 30 days)"),
                    Issue = "> 0" + " (" + failedJobs+" "+IL8NHelper._getstring("Routine Health Report","S97", "failed jobs")+" )",
                    Recommendation = IL8NHelper._getstring("Routine Health Report","S98", "Failed jobs may include critical maintenance tasks and should be reviewed."),
                });
            }
            // Every issue gets the same fixed severity and score. Since 100 is above 75, all of
            // them fall into the High Risk group in both the resolved and unresolved sections.
            foreach (SQLServerIssueDetail issue in issueList)
            {
                issue.Severity = 100;
                issue.Score = 100;
                // The title becomes the identity used to match issues between snapshots in
                // ResolvedIssues. Both lists are built in the same run, so the same localized
                // titles line up. ResolvedIssues builds a dictionary from these ids, so two checks
                // with the same title would make that call throw.
                issue.IssueCodeId = issue.Title;
                // The additional information is a tab, the issue text in the style's default font,
                // and then a line break.
                issue.AdditionalInformationRuns = new List<Run>();
                Run run = new Run();
                run.Add(new Tab());
                issue.AdditionalInformationRuns.Add(run);
                Run run1 = OfficeApiUtil.CreateRun(issue.Issue, _reportStyle.GetDefaultFontName(), 22, false, false);
                issue.AdditionalInformationRuns.Add(run1);
                Run run2 = new Run();
                run2.Add(new Break());
                issue.AdditionalInformationRuns.Add(run2);
            }
            // Converts the list to the base type used by IssueUtil and the section methods.
            return issueList.Cast<IssueDetail>().ToList();
        }
        #endregion

        #region Resolved
        
        /// <summary>
        /// Lists what went down between the previous and current scans. An issue counts as resolved
        /// when its remaining count dropped, and the size of the drop is its resolved amount. An
        /// issue absent from the current scan counts as fully resolved.
        /// </summary>
        public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SqlServer data, SqlServer olddata)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Map from issue id to current remaining count. ToDictionary throws on a duplicate id,
            // and GenerateAssessmentDocument would then catch and log the error.
            Dictionary<String, int> newissuesCounts = issueList.ToDictionary(
                iss => iss.IssueCodeId,
                iss => IssueUtil.GetRemainingUnMitigated(iss));

            // Keeps previous issues whose count was higher before than now, treating a missing
            // current entry as 0. For example, previous 3 and current 1 is kept with 2 resolved,
            // while previous 2 and current 2, or any rise, is dropped.
            List<IssueDetail> oldIssues = oldIssueList.Where(iss => (IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0))).ToList();
            // Every kept issue contributes a positive difference, so the total is 0 exactly when
            // the filtered list is empty.
            int total = oldIssues.Select(issue =>
            {
                int newCount = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                int oldCount = IssueUtil.GetRemainingUnMitigated(issue);

                return oldCount - newCount;
            }).Sum();
            String output;
                
            // The wording depends on the count: 0 gives "No issues were", 1 gives "One issue was",
            // and for example 4 gives "4 issues were". The phrase "resolved between" and the two
            // run dates follow.
            if (total == 0)
                output = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
            else if (total == 1)
                output = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
            else
                output = total + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";

            output += IL8NHelper._getstring(category,"S162","resolved between ")+" " + olddata.RunDate.ToString(_reportStyle.DateFormat)+" "+IL8NHelper._getstring(category, "S151","and")+" " + data.RunDate.ToString(_reportStyle.DateFormat) + ".";
            
            OfficeWordAPIUtil.AddParagraph(doc, output,HorizontalAlignmentType.Center);


            // With nothing resolved, only the sentence is written and no grouped lists follow.
            if (total == 0)
                return;
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Severity groups: above 75 is high, above 40 up to 75 is medium, and 40 or below is
            // low. Each severity value lands in exactly one group.
            List<IssueDetail> highIssues = oldIssues.Where(iss => iss.Severity > 75).ToList();
            List<IssueDetail> mediumIssues = oldIssues.Where(iss => iss.Severity <= 75 && iss.Severity > 40).ToList();
            List<IssueDetail> lowIssues = oldIssues.Where(iss => iss.Severity <= 40).ToList();

            // Each group heading is written only when that group has entries.
            if (highIssues.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in highIssues)
                {
                    int newRemaining = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldRemaining = IssueUtil.GetRemainingUnMitigated(issue);

                    Paragraph paragraph = new Paragraph();
                    paragraph.Indentation = new Indentation();
                    paragraph.Indentation.Left = 360; //720 is 1/2 inch;
                    paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
                    // The bullet shows the title and the resolved amount, for example " CLR (1
                    // resolved)" when one previous instance is gone.
                    paragraph.Add(new Run(" " + issue.Title + " (" + (oldRemaining - newRemaining) + " "+IL8NHelper._getstring(category, "S161", "resolved")+")"));
                    doc.Body.Add(paragraph);
                }
            }

            if (mediumIssues.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S149","Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in mediumIssues)
                {
                    int newRemaining = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldRemaining = IssueUtil.GetRemainingUnMitigated(issue);

                    Paragraph paragraph = new Paragraph();
                    paragraph.Indentation = new Indentation();
                    paragraph.Indentation.Left = 360; //720 is 1/2 inch;
                    paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
                    paragraph.Add(new Run(" " + issue.Title + " (" + (oldRemaining - newRemaining) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(paragraph);
                }
            }

            if (lowIssues.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
                foreach (IssueDetail issue in lowIssues)
                {
                    int newRemaining = newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0;
                    int oldRemaining = IssueUtil.GetRemainingUnMitigated(issue);

                    Paragraph paragraph = new Paragraph();
                    paragraph.Indentation = new Indentation();
                    paragraph.Indentation.Left = 360; //720 is 1/2 inch;
                    paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
                    paragraph.Add(new Run(" " + issue.Title + " (" + (oldRemaining - newRemaining) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
                    doc.Body.Add(paragraph);
                }
            }
        }
        #endregion

        
        /// <summary>
        /// Writes the current issues as one table per severity group, each preceded by a header
        /// table from RiskTableHeaders. A group is shown only when its remaining counts add up to
        /// more than 0. A group whose issues all have 0 remaining is therefore hidden, just like an
        /// empty one.
        /// </summary>
        public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
        {

            //New Issues Start
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Same thresholds as in ResolvedIssues. These ToList calls make new lists, so the
            // in-place sort in IssuesTable does not reorder issueList.
            List<IssueDetail> highIssues = issueList.Where(iss => iss.Severity > 75).ToList();
            List<IssueDetail> mediumIssues = issueList.Where(iss => iss.Severity <= 75 && iss.Severity > 40).ToList();
            List<IssueDetail> lowIssues = issueList.Where(iss => iss.Severity <= 40).ToList();
            int totalHigh = highIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            if (totalHigh > 0)
            {

                // The header table is given a literal level name, not a localized one.
                Table tableh = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(tableh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                IssuesTable(doc, highIssues);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            int totalMedium = mediumIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            if (totalMedium > 0)
            {
                Table tablem = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(tablem);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, mediumIssues);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            int totalLow = lowIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            if (totalLow > 0)
            {
                Table tablel = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(tablel);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                IssuesTable(doc, lowIssues);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // When all three totals are 0, including the case of an empty issue list, the
            // no-issues message is written instead of tables.
            if (totalHigh + totalMedium + totalLow == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The text comes from the "Asset Detail" category and gets a period appended.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S147", "No issues detected") + ".", HorizontalAlignmentType.Center, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        //Table of issues
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorts the caller's list in place with IssueDetailComparer and then reverses it, so
            // rows come out in the opposite of the comparer's order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            //Detail Table
            Table table1 = OfficeWordAPIUtil.BasicTable();

            // Single-column table: the header row and every data row use one cell of width 100.
            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center, true, false) }, new int[] { 100 }, "Center", table1);

            foreach (IssueDetail issue in issueList)
            {
                int unmitcount = IssueUtil.GetRemainingUnMitigated(issue);
                // Issues with nothing remaining get no row. UnresolvedIssues calls this only when
                // the group total is above 0, so at least one row is always written.
                if (unmitcount == 0) continue;
                Paragraph[] paragraphs = new Paragraph[1];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Center, true, true);


                // Each issue is a single paragraph: title, two breaks, issue text, two breaks,
                // recommendation, two breaks, affected count, and one final break. Each break sits
                // in its own empty run.
                Run emptyLineDivider = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br = new Break();
                Run emptyLine = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br2 = new Break();

                emptyLineDivider.Add(br2);
                paragraphs[0].Add(emptyLineDivider);

                emptyLine.Add(br);
                paragraphs[0].Add(emptyLine);

                paragraphs[0].Add(OfficeWordAPIUtil.CreateRun(issue.Issue, false, false));

                Run emptyLineDivider2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br3 = new Break();
                emptyLineDivider2.Add(br3);
                paragraphs[0].Add(emptyLineDivider2);

                Run emptyLine2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br4 = new Break();
                emptyLine2.Add(br4);
                paragraphs[0].Add(emptyLine2);

                paragraphs[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true));
                // The "Recommendation:" label is written even when the recommendation is null or
                // empty; only the text after it is skipped.
                if (!String.IsNullOrEmpty(issue.Recommendation))
                {
                    paragraphs[0].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false));
                }

                Run emptyLineDivider3 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br5 = new Break();
                emptyLineDivider3.Add(br5);
                paragraphs[0].Add(emptyLineDivider3);

                Run emptyLine3 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br6 = new Break();
                emptyLine3.Add(br6);
                paragraphs[0].Add(emptyLine3);

                // The count shown is the remaining unmitigated value computed at the top of the
                // loop.
                paragraphs[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false));
                paragraphs[0].Add(OfficeWordAPIUtil.CreateRun(unmitcount + "", false, false));

                Run emptyLineDivider4 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Break br7 = new Break();
                emptyLineDivider4.Add(br7);
                paragraphs[0].Add(emptyLineDivider4);

                OfficeWordAPIUtil.CreateRow(paragraphs, new int[] { 100 }, table1, "");
            }

            // The table is appended to the body only after all rows are built.
            doc.Body.Add(table1);
        }

        /// <summary>
        /// Private issue type used only by GetIssueDetails. Its only addition is a read-only
        /// IssueType that returns IssueCodeId, which the final loop there sets to the title.
        /// </summary>
        private class SQLServerIssueDetail : IssueDetail
        {
            public string IssueType { get { return IssueCodeId; } }
        }
    }
}
