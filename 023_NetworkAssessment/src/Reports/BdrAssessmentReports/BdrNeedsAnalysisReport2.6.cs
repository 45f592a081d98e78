/*
 * Builds four sections of a Word report for a backup-and-recovery assessment, plus a test routine
 * that writes a series of sample recommendation images into the same document. Each method takes
 * the shared WordDocument, appends a numbered "Heading 1" (where it writes one) and then a
 * two-column table or images. The methods take their values from the survey list, the assessment
 * data (ad) and the DiskSpaceCalculator. Text comes from IL8NHelper through the shared static
 * `category`, and the image path is chosen by the shared static `_reportStyle` chart quality.
 * Content is appended in call order, so the calling sequence decides the section order in the
 * document.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word;
using System.Drawing;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Obvenia;
using NetworkAssessment.Survey.Util;
using MindFusion.Gauges;
using NetworkAssessment.style;
using System.Linq;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Display the key findings from section 1.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="surveys"></param>
        /// <param name="cloudServices"></param>
        private static void BackupNeedsSummary(
            WordDocument doc,
            NetworkAssessment.SQLite.Data.AssessmentData ad,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            List<NetworkAssessment.SQLite.Data.CloudService> cloudServices,
            Boolean isQuick,
            int num)
        {

            // Stays null if the lookup throws, so the employee count is skipped and its table row
            // is left out.
            NetworkAssessment.Survey.Model.Survey bdrNeedsSurvey = null;
            try
            {
                // The lookup is wrapped in a try here, but the critical-systems lookup below is
                // not.
                bdrNeedsSurvey =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            }
            catch (Exception ex)
            {
            }

            // In quick mode this survey is never read, because the critical counts come from the
            // server count instead.
            NetworkAssessment.Survey.Model.Survey critSysSurvey =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);
            
            // The bookmark is placed before the heading so that it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("YourEnvironment", doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc,
            num + " - " + IL8NHelper._getstring(category, "S5", "Your Environment"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Set defaults to in case of issues or if these are spot collections
            string employees = string.Empty;
            string allActiveUsers = string.Empty;
            string totalComputers = string.Empty;
            string numServers = string.Empty;
            string numWorkstations = string.Empty;
            string numCritical = string.Empty;
            string numCriticalServers = string.Empty;
            string numCriticalWorkstations = string.Empty;
            // Any cloud service in the list gives the localized "Yes"; an empty list gives "No".
            string cloudServicesAnswer = cloudServices.Count > 0 ? IL8NHelper._getstring(category, "S166", "Yes") : IL8NHelper._getstring(category, "S167", "No");
            string sqlAnswer = string.Empty;
            string uploadSpeed = string.Empty;
            string downloadSpeed = string.Empty;
            string exchangeAnswer = string.Empty;

            // When several EMPLOYEE_COUNT topics exist, the loop keeps the last one's response.
            if (bdrNeedsSurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(bdrNeedsSurvey, "EMPLOYEE_COUNT"))
                {
                    employees = t.Response;
                }
            }
 
            // No easy way to get specifc durring spot collection
            allActiveUsers = ad.GetEnabledUsersCount().ToString() ?? "";

            // The total row counts every computer in this list, including those the OS check below
            // fails to classify.
            List<Computer> activeComputers = ad.GetActiveComputers(0);
            totalComputers = activeComputers.Count().ToString() ?? "";

            // Each computer whose OS text contains "SERVER" in any case counts as a server, and
            // every other computer counts as a workstation. A computer whose check throws, such as
            // one with no OS value, counts as neither. Servers plus workstations can therefore be
            // lower than the total.
            int numServersCalc = 0;
            int numWorkstationsCalc = 0;
            foreach (Computer acomputer in activeComputers)
            {
                try
                {
                    if (acomputer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        numServersCalc++;
                    }
                    else
                    {
                        numWorkstationsCalc++;
                    }
                }
                catch (Exception ex)
                {
                    
                }
            }

            numServers = numServersCalc.ToString() ?? "";
            numWorkstations = numWorkstationsCalc.ToString() ?? "";
            int criticalSystemsCountCalc = 0;
            int numCriticalServersCalc = 0;
            int numCriticalWorkstationsCalc = 0;
            // Quick mode treats every server as critical and no workstation as critical. For
            // example, 4 servers and 20 workstations give 4 critical systems: 4 servers and 0
            // workstations.
            if (isQuick)
            {
                criticalSystemsCountCalc = numServersCalc;
                numCriticalServersCalc = numServersCalc;
                numCriticalWorkstationsCalc = 0;
            } else
            {
                // Every SERVER_COMPUTER or WORKSTATION_COMPUTER topic answered "YES" (in any case)
                // adds one to its own counter and one to the combined critical count.
                foreach (Topic t in SurveyHelper.GetTopicWithId(critSysSurvey, "SERVER_COMPUTER"))
                {
                    if (t.Response.ToUpper() == "YES")
                    {
                        criticalSystemsCountCalc++;
                        numCriticalServersCalc++;
                    }
                }
                foreach (Topic t in SurveyHelper.GetTopicWithId(critSysSurvey, "WORKSTATION_COMPUTER"))
                {
                    if (t.Response.ToUpper() == "YES")
                    {
                        criticalSystemsCountCalc++;
                        numCriticalWorkstationsCalc++;
                    }
                }
            }
            numCriticalServers = numCriticalServersCalc.ToString() ?? "";
            numCritical = criticalSystemsCountCalc.ToString() ?? "";
            numCriticalWorkstations = numCriticalWorkstationsCalc.ToString() ?? "";
            // Yes/No is decided by whether the assessment data reports at least one SQL server or
            // Exchange server.
            sqlAnswer = ad.GetSqlServers().Count() > 0 ? IL8NHelper._getstring(category, "S166", "Yes") : IL8NHelper._getstring(category, "S167", "No");
            exchangeAnswer = ad.GetExchangeServerCount() > 0 ? IL8NHelper._getstring(category, "S166", "Yes") : IL8NHelper._getstring(category, "S167", "No");

            List<Ndt> backupSolutions = ad.GetNdtServer();

            // The speeds are shown exactly as the assessment data stores them, as text with its
            // unit.
            uploadSpeed = ad.uploadSpeed;
            downloadSpeed = ad.downloadSpeed;

            // Both columns get an equal share of the width for every row passed to AddRow.
            int[] widths = { 50, 50 };
            Table tb1 = ReportModernUtil.BasicTableReportModernization(
                OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Cell margins are 50 points on each side and the table spans 40 percent of the page
            // width.
            tb1.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            tb1.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            tb1.CellTopMargin = new Width(TableWidthUnit.Point, 50);
            tb1.CellBottomMargin = new Width(TableWidthUnit.Point, 50);
            tb1.Width = new Width(TableWidthUnit.Percent, 40);

            // The row index only advances when a row is added, so leaving out the Employees row
            // moves every later row up by one.
            int rowIndex = 0;

            Paragraph[] row = new Paragraph[2];
            // The Employees row is written only when a survey response was found. Every other row
            // is always written, even when its value is empty.
            if (!string.IsNullOrEmpty(employees))
            {
                row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Employees"), HorizontalAlignmentType.Center);
                row[1] = OfficeWordAPIUtil.CreateParagraph(employees, HorizontalAlignmentType.Center);
                AddRow(row, widths, tb1, rowIndex++);
            }
            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Active Users"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(allActiveUsers, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Total Computers"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(totalComputers, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            // The leading tab indents the server and workstation rows under the total above them.
            // The same pattern is used under Critical Systems.
            row[0] = OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S23", "Servers"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph("\t" + numServers, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S24", "Workstations"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph("\t" + numWorkstations, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Critical Systems"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(numCritical, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S23", "Servers"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph("\t" + numCriticalServers, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category, "S24", "Workstations"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph("\t" + numCriticalWorkstations, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "SQL Server"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(sqlAnswer, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Cloud Based Apps"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(cloudServicesAnswer, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "On-Premises Exchange"), HorizontalAlignmentType.Center);
            row[1] = OfficeWordAPIUtil.CreateParagraph(exchangeAnswer, HorizontalAlignmentType.Center);
            AddRow(row, widths, tb1, rowIndex++);

            // The bandwidth row holds two values in one cell. The upload paragraph goes in through
            // AddRow, and the download paragraph is then appended to the same cell.
            row[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Sample Bandwidth Speed"), HorizontalAlignmentType.Center);
            Paragraph p_uploadSpeed = OfficeWordAPIUtil.CreateParagraph(uploadSpeed, HorizontalAlignmentType.Center);
            Paragraph p_downloadSpeed = OfficeWordAPIUtil.CreateParagraph(downloadSpeed, HorizontalAlignmentType.Center);
            row[1] = p_uploadSpeed;
            // AddRow's returned row is kept so that its second cell can receive the extra
            // paragraph.
            Row rowToAdd = AddRow(row, widths, tb1, rowIndex++);
            // Add as many paragraphs as we need
            try
            {
                // If the cell cannot be reached, the row keeps only the upload speed.
                Cell cellA2 = (Cell)rowToAdd.Content[1];
                cellA2.Content.Add(p_downloadSpeed);
            }
            catch (Exception ex)
            {
            }

            // The table joins the document only after all its rows are built.
            doc.Body.Add(tb1);
        }

        /// <summary>
        /// The disk space to protect and the time the first full backup takes over the measured
        /// upload speed, for the whole environment and for the critical systems only. The time
        /// uses the same estimate as the PowerPoint slide (used GB * 1000 / Mbps seconds).
        /// </summary>
        private static void InitialBackupRequirements(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData ad,
            List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool isForObvenia, int num)
        {
            // The section heading is followed by one table for the whole environment and one for
            // the critical systems only.
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S8", "Initial Backup Requirements"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            ad.GetNdtServer();
            decimal uploadMbps = 0;
            // The stored speed is expected as "<number> <unit>". For "10 Mbps", speed[0] is "10"
            // and the unit is "MBPS". Text with no space or no number leaves the upload rate at 0.
            string[] speed = (ad.uploadSpeed ?? "").Split(' ');
            if (speed.Length > 1 && decimal.TryParse(speed[0], out decimal amount))
            {
                string unit = speed[1].ToUpper();
                // Units are matched by letter in this order: M, then G, then K. M is used as is, G
                // is multiplied by 1024 and K is divided by 1024, so "1 Gbps" gives 1024 Mbps. Any
                // other unit gives 0.
                uploadMbps = unit.Contains("M") ? amount : unit.Contains("G") ? amount * 1024 : unit.Contains("K") ? amount / 1024 : 0;
            }

            // When the flag is set, each estimated time gets an asterisk that points to the drive
            // note at the end of the section.
            string footnote = isForObvenia ? "*" : "";
            Func<decimal, string> backupTime = usedGb =>
            {
                // Seconds are used GB * 1000 / Mbps. For 500 GB at 10 Mbps that is 50,000 s, about
                // 13.9 h, which rounds up to "14 hours". An upload rate of 0 is replaced by 1 to
                // avoid division by zero, so an unknown speed shows usedGb * 1000 seconds.
                TimeSpan time = TimeSpan.FromSeconds((double)(usedGb * 1000 / (uploadMbps == 0 ? 1 : uploadMbps)));
                return (time.TotalHours < 1 ? IL8NHelper._getstring(category, "S179", "< 1 hour")
                    : Math.Ceiling(time.TotalHours) + " " + IL8NHelper._getstring(category, "S178", "hours")) + footnote;
            };

            int[] widths = { 50, 50 };
            // The first pass (false) writes the complete-environment table and the second (true)
            // writes the critical-systems table. Both use the same row layout.
            foreach (bool critical in new[] { false, true })
            {
                OfficeWordAPIUtil.AddParagraph(doc, critical ? IL8NHelper._getstring(category, "S156", "Minimal Set (Critical Systems Only)")
                    : IL8NHelper._getstring(category, "S155", "Complete Environment"), HorizontalAlignmentType.Left, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                table.Width = new Width(TableWidthUnit.Percent, 60);
                // Disk sizes are rounded up to whole GB and formatted with thousands separators.
                // The backup-time row uses the used-space figure of the same pass.
                string[,] rows =
                {
                    { IL8NHelper._getstring(category, "S175", "Total Disk Space"), string.Format("{0:n0}", Math.Ceiling(critical ? dsc.CriticalTotalDiskSpace : dsc.TotalDiskSpace)) + " GB" },
                    { IL8NHelper._getstring(category, "S176", "Total Used Disk Space"), string.Format("{0:n0}", Math.Ceiling(critical ? dsc.CriticalTotalUsedDiskSpace : dsc.TotalUsedDiskSpace)) + " GB" },
                    { IL8NHelper._getstring(category, "S23", "Servers"), (critical ? dsc.CriticalTotalServers : dsc.TotalServers).ToString() },
                    { IL8NHelper._getstring(category, "S24", "Workstations"), (critical ? dsc.CriticalTotalWorkstations : dsc.TotalWorkstations).ToString() },
                    { IL8NHelper._getstring(category, "S177", "Estimated Initial Backup Time"), backupTime(critical ? dsc.CriticalTotalUsedDiskSpace : dsc.TotalUsedDiskSpace) },
                };
                // The loop index doubles as the row index, so the rows appear in the order of the
                // array.
                for (int i = 0; i < rows.GetLength(0); i++)
                {
                    AddRow(new[] { OfficeWordAPIUtil.CreateParagraph(rows[i, 0], HorizontalAlignmentType.Center),
                        OfficeWordAPIUtil.CreateParagraph(rows[i, 1], HorizontalAlignmentType.Center) }, widths, table, i);
                }
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            // The note appears only once, after both tables, to explain the asterisks added to the
            // times.
            if (isForObvenia)
            {
                OfficeWordAPIUtil.AddParagraph(doc, "*" + IL8NHelper._getstring(category, "S180", "For the initial cloud backup, we recommend sending a removable drive."), HorizontalAlignmentType.Left);
            }
        }

        /// <summary>
        /// The backup solution in place, its last successful backup and how many servers and
        /// workstations it covers according to the Existing Backup Solution worksheet. A solution
        /// of "None" covers nothing.
        /// </summary>
        private static void ExistingBackupSolution(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData ad,
            List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S12", "Existing Backup Solution"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Every cell starts as the localized "N/A", and in quick mode the cells stay that way
            // because the surveys are not read.
            string notAvailable = IL8NHelper._getstring(category, "S185", "N/A");
            string solution = notAvailable, lastBackup = notAvailable;
            int servers = 0, coveredServers = 0, workstations = 0, coveredWorkstations = 0;
            // Only a full survey run fills the solution, last backup and coverage counts.
            if (!isQuick)
            {
                var bdrSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
                // When several CURRENT_SOLUTION topics exist, the last one's response is kept. A
                // null response becomes an empty string so the "NONE" check below can call ToUpper
                // on it.
                foreach (Topic t in SurveyHelper.GetTopicWithId(bdrSurvey, "CURRENT_SOLUTION"))
                {
                    solution = t.Response ?? "";
                }
                lastBackup = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "LAST_BACKUP");

                var existingSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_EXISTINGBACKUP);
                // A solution of "None" (in any case) still counts every listed machine in the
                // totals but marks none of them as covered.
                bool none = solution.ToUpper() == "NONE";
                // Each SERVER_COMPUTER topic adds to the total and, when answered "YES", to the
                // covered count. For example, three topics with two "YES" answers show "2 / 3", or
                // "0 / 3" when the solution is "None". Workstations follow the same rule.
                foreach (Topic t in SurveyHelper.GetTopicWithId(existingSurvey, "SERVER_COMPUTER"))
                {
                    servers++;
                    if (!none && t.Response != null && t.Response.ToUpper() == "YES") coveredServers++;
                }
                foreach (Topic t in SurveyHelper.GetTopicWithId(existingSurvey, "WORKSTATION_COMPUTER"))
                {
                    workstations++;
                    if (!none && t.Response != null && t.Response.ToUpper() == "YES") coveredWorkstations++;
                }
            }

            int[] widths = { 50, 50 };
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            table.Width = new Width(TableWidthUnit.Percent, 60);
            // The coverage cells read "covered / total" for a full run and "N/A" in quick mode.
            string[,] rows =
            {
                { IL8NHelper._getstring(category, "S181", "Backup Solution in Place"), solution },
                { IL8NHelper._getstring(category, "S182", "Last Successful Backup"), lastBackup },
                { IL8NHelper._getstring(category, "S183", "Servers Covered"), isQuick ? notAvailable : coveredServers + " / " + servers },
                { IL8NHelper._getstring(category, "S184", "Workstations Covered"), isQuick ? notAvailable : coveredWorkstations + " / " + workstations },
            };
            for (int i = 0; i < rows.GetLength(0); i++)
            {
                AddRow(new[] { OfficeWordAPIUtil.CreateParagraph(rows[i, 0], HorizontalAlignmentType.Center),
                    OfficeWordAPIUtil.CreateParagraph(rows[i, 1], HorizontalAlignmentType.Center) }, widths, table, i);
            }
            doc.Body.Add(table);
            // The page break ends this section so that the next one starts on a new page.
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }


        /// <summary>
        /// Display the legacy BDR appliance recommendation.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="surveys"></param>
        private static void RecommendedBdrSolution(WordDocument doc,
            NetworkAssessment.SQLite.Data.AssessmentData data,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            Boolean isQuick,
            DiskSpaceCalculator dsc,
           int num)
        {
            // Offsite-only virtualization is considered only for a full run. In quick mode the
            // flag stays false.
            Boolean isVirtualOffsite = false;
            Survey.Model.Survey bdrNeedsSurvey =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            Survey.Model.Survey backupSelectionSurvey =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BACKUPSELECTION);
            string model = SurveyHelper.GetSelectedChoiceForTopicWithId(backupSelectionSurvey, "PREFERENCE");
            string growthPercentage = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "BUSINESS GROWTH");

            // Only the exact choice text "Offsite Only" sets the flag.
            if (!isQuick)
            {
                string virtualizationPreference = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrNeedsSurvey, "VIRTUALIZATION_PREFERENCE");
                if (virtualizationPreference == "Offsite Only")
                {
                    isVirtualOffsite = true;
                }
            }

            // "Use suggested model" makes the recommendation from disk usage. Any other choice is
            // taken as a named model whose image is shown instead.
            if (model == "Use suggested model")
            {
                try
                {
                    decimal growthMultiplier = 1.0M;

                    // The growth choice text must match one of these labels exactly, and any other
                    // text keeps the multiplier at 1.0. For example, "Steady (+25%)" turns 400 GB
                    // used into 500 GB projected.
                    if (growthPercentage == "Stable (no significant infrastructure growth)")
                        growthMultiplier = 1.0M;
                    else if (growthPercentage == "Minor (+10%)")
                        growthMultiplier = 1.1M;
                    else if (growthPercentage == "Steady (+25%)")
                        growthMultiplier = 1.25M;
                    else if (growthPercentage == "Significant (+50%)")
                        growthMultiplier = 1.5M;
                    else if (growthPercentage == "Major (+75%)")
                        growthMultiplier = 1.75M;
                    else if (growthPercentage == "Doubling (+100%)")
                        growthMultiplier = 2.0M;
                    else if (growthPercentage == "Tripling or more (+200%)")
                        growthMultiplier = 3.0M;

                    decimal curProtectedData = dsc.TotalUsedDiskSpace;
                    decimal curCriticalProtectedData = dsc.CriticalTotalUsedDiskSpace;

                    // The current and projected used space are both passed on, first for the whole
                    // environment and then for the critical systems.
                    decimal protectedData = dsc.TotalUsedDiskSpace * growthMultiplier;
                    decimal criticalProtectedData = dsc.CriticalTotalUsedDiskSpace * growthMultiplier;

                    Paragraph completeDataImage = null;
                    bool displayCompleteSystemRecommendation = false;
                    // The helper returns an image and sets the ref flag. A paragraph is built only
                    // when the flag is true.
                    Image chartImageComplete = ObveniaUtil.GetRecommendedModelImageByStringAndByThreeValues(ref displayCompleteSystemRecommendation, isVirtualOffsite, curProtectedData, protectedData);
                    if (displayCompleteSystemRecommendation)
                    {
                        // Legacy quality resizes to 900x338 and embeds the resized copy, which is
                        // disposed once the paragraph holds it. The other two qualities scale the
                        // original image to the same size.
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            var size = new Size(900, 338);
                            Image actReport = OfficeApiUtil.resizeImage(chartImageComplete, size);
                            completeDataImage = OfficeApiUtil.GetParagraphFromImage(actReport, HorizontalAlignmentType.Center);
                            actReport.Dispose();
                        } else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            completeDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageComplete, 900, 338, HorizontalAlignmentType.Center);
                        } else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            completeDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageComplete, 900, 338, HorizontalAlignmentType.Center);
                        }
                    }
                    // The source image is disposed once its paragraph has been built.
                    chartImageComplete.Dispose();

                    Paragraph criticalDataImage = null;
                    bool displayCriticalSystemRecommendation = false;
                    Image chartImageCritical = ObveniaUtil.GetRecommendedModelImageByStringAndByThreeValues(ref displayCriticalSystemRecommendation, isVirtualOffsite, curCriticalProtectedData, criticalProtectedData);

                    if (displayCriticalSystemRecommendation)
                    {
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            var size = new Size(900, 338);
                            Image actReport = OfficeApiUtil.resizeImage(chartImageCritical, size);
                            criticalDataImage = OfficeApiUtil.GetParagraphFromImage(actReport, HorizontalAlignmentType.Center);
                            actReport.Dispose();
                        }
                        else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            criticalDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageCritical, 900, 338, HorizontalAlignmentType.Center);
                        }
                        else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            criticalDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageCritical, 900, 338, HorizontalAlignmentType.Center);
                        }
                    }
                    chartImageCritical.Dispose();

                    // The heading is written only after both images have been prepared, so an
                    // exception before this point leaves the section with no heading. The page
                    // break at the end of the method still follows.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S11", "Recommended BDR Solution"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The complete-environment image is followed by a page break, and the critical
                    // image by two empty paragraphs.
                    if (completeDataImage != null)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S155", "Complete Environment"), HorizontalAlignmentType.Center, true);
                        doc.Body.Add(completeDataImage);
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                    }
                    if (criticalDataImage != null)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S156", "Minimal Set (Critical Systems Only)"), HorizontalAlignmentType.Center, true);
                        doc.Body.Add(criticalDataImage);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }

                    // The closing note is written whenever the suggested-model path gets this far,
                    // whether or not any image was shown.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S168",
                        "Obvenia's BDR appliance recommendations are based on a 2x multiplier of used data requiring protection, while also allowing for growth beyond that. In some situations, based on the number of protected servers and their network role, a 2.5x or 3x multiplier may be required.  Please be advised and review with your Obvenia Sales Representative for additional options and suggestions."), HorizontalAlignmentType.Center);
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // This branch's heading has no section number, unlike the suggested-model heading.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S11", "Recommended Obvenia BCDR Solution"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                try
                {
                    // The choice text is split on parentheses with empty parts removed, and the
                    // last part is used as the model name. For example, "Name (X1)" splits into
                    // "Name " and "X1", giving "X1". A choice with no parentheses is used whole.
                    string[] modeler = model.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                    string modelDisplay = modeler[modeler.Length - 1];
                    Image modelImageSelected = ObveniaUtil.GetModelImage(modelDisplay);
                    Paragraph modelDataImage = new Paragraph();

                    // The quality branches follow the same pattern as in the suggested-model path.
                    // The paragraph starts empty, so an unmatched quality still adds an empty
                    // paragraph.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        var size = new System.Drawing.Size(900, 338);
                        Image actReport = OfficeApiUtil.resizeImage(modelImageSelected, size);
                        modelDataImage = OfficeApiUtil.GetParagraphFromImage(actReport, HorizontalAlignmentType.Center);
                        actReport.Dispose();
                    }
                    else
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        modelDataImage = ChartsAndGraphs.GetParagraphFromImageScale(modelImageSelected, 900, 338, HorizontalAlignmentType.Center);
                    }
                    else
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        modelDataImage = ChartsAndGraphs.GetParagraphFromImageScale(modelImageSelected, 900, 338, HorizontalAlignmentType.Center);
                    }
                    // The model image is disposed after the paragraph has been built, and the
                    // paragraph is then added to the body.
                    modelImageSelected.Dispose();
                    doc.Body.Add(modelDataImage);
                }
                catch (Exception ex)
                {
                   
                }


            }

            // Both paths end with a page break, even when an exception stopped the section early.
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Temporary DEBUG_ONLY version of the RecommendedBDRSolution comparison tool
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="surveys"></param>
        /// <param name="isQuick"></param>
        /// <param name="dsc"></param>
        /// <param name="num"></param>
        private static void DEBUG_ONLY_ALTERED_RecommendedBdrSolution(WordDocument doc,
            NetworkAssessment.SQLite.Data.AssessmentData data,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            Boolean isQuick,
            DiskSpaceCalculator dsc,
           int num)
        {
            // Test object
            List<ObveniaTestObject> testSuite = new List<ObveniaTestObject>()
            {
                new ObveniaTestObject(1,10,12,"ALTO4"),
                new ObveniaTestObject(1,300,490,"ALTO4"),
                new ObveniaTestObject(1,11,490,"ALTO4"),
                new ObveniaTestObject(1,86,490,"ALTO4"),
                new ObveniaTestObject(1,136,490,"ALTO4"),
                new ObveniaTestObject(0,2511,5990,"S5-12"),
                new ObveniaTestObject(0,4511,8990,"S5-18"),
                new ObveniaTestObject(0,10,1240,"S5-2"),
                new ObveniaTestObject(0,7511,11990,"S5-24"),
                new ObveniaTestObject(0,761,1740,"S5-3"),
                new ObveniaTestObject(0,10511,17990,"S5-36"),
                new ObveniaTestObject(0,1011,1990,"S5-4"),
                new ObveniaTestObject(0,16511,23990,"S5-48"),
                new ObveniaTestObject(0,1511,3490,"S5-6"),
                new ObveniaTestObject(0,22511,29990,"S5-60"),
                new ObveniaTestObject(0,2011,3990,"S5-8"),
                new ObveniaTestObject(0,10,990,"S5-2"),
                new ObveniaTestObject(0,30001,30001,"SIRIS 5")
            };

            // The first half writes one heading and one recommendation image for each entry in the
            // list above. Each entry gives an offsite flag, a current value, a maximum value and
            // an expected label, and the heading prints all four for comparison with the image.
            OfficeWordAPIUtil.AddH1(doc, $"Recommendation Override: Use suggested model selected START");

            foreach (var d in testSuite)
            {
                // Each case is wrapped in its own try, so a failing case leaves only its heading
                // and the loop goes on to the next case.
                OfficeWordAPIUtil.AddH3(doc, $"Offsite: {d.Offsite.ToString()} Current: {d.Current.ToString()} Max: {d.Max.ToString()} Expected: {d.ExpectedResult}");
                try
                {
                    Boolean isVirtualOffsite = false;
                    // Any offsite value above zero counts as offsite.
                    if (d.Offsite > 0)  
                    {
                        isVirtualOffsite = true;
                    } else
                    {
                        isVirtualOffsite = false;
                    }

                    decimal curProtectedData = (decimal) d.Current;
                    decimal protectedData = (decimal) d.Max;
                    Paragraph completeDataImage = null;
                    bool displayCompleteSystemRecommendation = false;

                    // The current and maximum values go straight to the helper as current and
                    // projected used space. No growth multiplier is applied.
                    Image chartImageComplete = ObveniaUtil.GetRecommendedModelImageByStringAndByThreeValues(ref displayCompleteSystemRecommendation, isVirtualOffsite, curProtectedData, protectedData);

                    if (displayCompleteSystemRecommendation)
                    {
                        // In Legacy quality this routine builds the paragraph from the original
                        // image at 900 wide and at the image's own height. The resized copy is
                        // made and then disposed.
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            var size = new Size(900, 338);
                            Image actReport = OfficeApiUtil.resizeImage(chartImageComplete, size);
                            completeDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageComplete, 900, chartImageComplete.Height, HorizontalAlignmentType.Center);
                            actReport.Dispose();
                        }
                        else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            completeDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageComplete, 900, 338, HorizontalAlignmentType.Center);
                        }
                        else
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            completeDataImage = ChartsAndGraphs.GetParagraphFromImageScale(chartImageComplete, 900, 338, HorizontalAlignmentType.Center);
                        }
                    }
                    chartImageComplete.Dispose();
                    // Each case's image goes under the critical-systems label and is followed by a
                    // page break, whether or not an image was produced.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    if (completeDataImage != null)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S156", "Minimal Set (Critical Systems Only)"), HorizontalAlignmentType.Center, true);
                        doc.Body.Add(completeDataImage);
                    }
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                catch (Exception ex)
                {

                }
            }
            OfficeWordAPIUtil.AddH1(doc, $"Recommendation Override: Use suggested model selected END");

            // The second half goes through every listed model choice, shows the image for the name
            // parsed from it, and records whether an image was found.
            OfficeWordAPIUtil.AddH1(doc, $"Recommendation Override: Use suggested model not selected START");
            // Loop through all choices
            var c = BdrConstants.GetObveniaBDRModelChoices();
            var modelChoices = c.ToArray();

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The choice text is added to mfail when the image lookup returned null and to msucc
            // otherwise. Both lists are printed after the loop.
            List<String> mfail = new List<string>();
            List<String> msucc = new List<string>();
            // The name is parsed exactly as in the named-model path of RecommendedBdrSolution, so
            // the same choice text resolves to the same image.
            foreach (string model in modelChoices)
            {
                try
                {
                    string[] modeler = model.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                    string modelDisplay = modeler[modeler.Length - 1];
                    Image modelImageSelected = ObveniaUtil.GetModelImage(modelDisplay);
                    var modelTitleDat = $"Recommendation Override: {model}";
                    // A null image is flagged in the heading so that it stands out in the output.
                    if (modelImageSelected == null) {
                        modelTitleDat = $"(Null image) RO: {model}";
                    }
                    OfficeWordAPIUtil.AddH3(doc, $"{modelTitleDat}");
                    if(modelImageSelected != null)
                    {
                       msucc.Add(model);
                    } else
                    {
                       mfail.Add(model);
                    }
                    Paragraph modelDataImage = new Paragraph();
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        var size = new System.Drawing.Size(900, 338);
                        Image actReport = OfficeApiUtil.resizeImage(modelImageSelected, size);
                        modelDataImage = OfficeApiUtil.GetParagraphFromImage(actReport, HorizontalAlignmentType.Center);
                        actReport.Dispose();
                    }
                    else
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        modelDataImage = ChartsAndGraphs.GetParagraphFromImageScale(modelImageSelected, 900, 338, HorizontalAlignmentType.Center);
                    }
                    else
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        modelDataImage = ChartsAndGraphs.GetParagraphFromImageScale(modelImageSelected, 900, 338, HorizontalAlignmentType.Center);
                    }
                    // A page break follows only when an image was found. Otherwise the next
                    // heading comes straight after.
                    doc.Body.Add(modelDataImage);                     
                    if (modelImageSelected != null)
                    {
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                    }
                    modelImageSelected.Dispose();
                }
                catch (Exception ex)
                {
                    
                }
            }

            // Print the success and failures
            OfficeWordAPIUtil.AddH1(doc, $"GetModelImage Successful Models");
            // The successful and null lists follow the order of the choices, since each choice is
            // added to its list as the loop reaches it.
            foreach (var m in msucc)
            {
                OfficeWordAPIUtil.AddPara(doc, m);
            }

            OfficeWordAPIUtil.AddH1(doc, $"GetModelImage Null Models");
            foreach (var m in mfail)
            {
                OfficeWordAPIUtil.AddPara(doc, m);
            }


            OfficeWordAPIUtil.AddH1(doc, $"Recommendation Override: Use suggested model not selected END");
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }
    }
}
